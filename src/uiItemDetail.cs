/*
 * Holds the display mode enum, whose one value is ItemDisplay.
 */
using UnityEngine;

public class uiItemDetail : MonoBehaviour {
	public enum Mode {
		ItemDisplay
	}
}
