using UnityEngine;

/// <summary>
/// The camera over the combat diorama; its object is active only while a fight is shown.
/// </summary>
public class OverlayCamera : MonoBehaviour {
	private static OverlayCamera gInstance;
	public static OverlayCamera Instance { get { if (gInstance == null) gInstance = FindObjectOfType<OverlayCamera>(); return gInstance; } }

	public Camera m_Camera;

	void Awake() {
		gInstance = this;
	}
}
