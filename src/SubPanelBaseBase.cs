using UnityEngine;

/// <summary>
/// Base of the panels an encounter shows; the owner goes on once the panel is done.
/// </summary>
public class SubPanelBaseBase : MonoBehaviour {
	public SubPanelOwner m_Owner;
}
