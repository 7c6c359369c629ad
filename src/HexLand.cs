using UnityEngine;

/// <summary>One tile of a hex; it may hold one POI.</summary>
public class HexLand {
	public HexLandID m_ID;
	public HexInfo m_HexInfo;
	public Vector3 m_Position;
	public bool m_Revealed;
	public MiniHexInfo m_POI;

	public HexLand(HexInfo _hexInfo, HexLandID _id, Vector3 _pos) {
		m_HexInfo = _hexInfo;
		m_ID = _id;
		m_Position = _pos;
	}

	public MiniHexInfo GetPOI() {
		return m_POI;
	}
}
