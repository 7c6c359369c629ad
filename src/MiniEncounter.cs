using UnityEngine;
using GridEditor;

/// <summary>
/// A mini encounter on the map (a shrine, a chest...): which one it is and where it stands.
/// </summary>
public class MiniEncounter : MonoBehaviour {
	public FTK_miniEncounter.ID m_Type;
	public HexLand m_HexLand;
}
