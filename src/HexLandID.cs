using System;

/// <summary>Map coordinates of a hex land.</summary>
[Serializable]
public struct HexLandID {
	public int m_X;
	public int m_Y;

	public HexLandID(int _x, int _y) {
		m_X = _x;
		m_Y = _y;
	}
}
