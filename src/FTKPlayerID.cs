/*
 * A player identity made of one number: two ids compare equal, and hash alike, when their m_ID
 * values match.
 */
using System;

[Serializable]
public class FTKPlayerID {
	public int m_ID;

	public FTKPlayerID() {
	}

	public FTKPlayerID(int _id) {
		m_ID = _id;
	}

	public override bool Equals(object _o) {
		FTKPlayerID o = _o as FTKPlayerID;
		return o != null && o.m_ID == m_ID;
	}

	public override int GetHashCode() {
		return m_ID;
	}
}
