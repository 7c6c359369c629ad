/*
 * Options menu found on first use through Instance, and m_MainOptions is the transform of its main
 * options.
 */
using UnityEngine;

public class uiOptionsMenu : MonoBehaviour {
	private static uiOptionsMenu gInstance;
	public static uiOptionsMenu Instance { get { if (gInstance == null) gInstance = FindObjectOfType<uiOptionsMenu>(); return gInstance; } }

	public Transform m_MainOptions;
}
