using UnityEngine;

public class uiToolTipFocusable : MonoBehaviour {
	/// <summary>Whether the action shown can take focus now.</summary>
	public static bool gCanFocus;
}
