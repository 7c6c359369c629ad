using System;
using UnityEngine;

/// <summary>Holds the markers shown over one hex land.</summary>
public class uiMarkerHolder : MonoBehaviour {
	[NonSerialized]
	public HexLand m_HexLand;
	[NonSerialized]
	public int m_MarkerCount;

	public Vector3 GetWorldPos() {
		return m_HexLand.m_Position;
	}
}
