using UnityEngine;

/// <summary>Overworld health bar of a boat.</summary>
public class uiBoatHealthOW : MonoBehaviour {
}
