using System;
using System.Collections.Generic;
using UnityEngine;
using GridEditor;

/// <summary>
/// A big hex of the map, made of hex lands (one per offset); it may hold a town.
/// </summary>
public class HexInfo : MonoBehaviour {
	public FTK_realm.ID m_Realm;
	public FTK_townStats.ID m_TownID;
	public Vector3[] m_LandOffsets = new Vector3[0];
	/// <summary>Index of the hex land holding the town.</summary>
	public int m_TownLand;
	public string m_TownPrefab = "MMtown";
	public int[] m_CloudReveal = new int[0];
	public int[] m_DarkClouds = new int[0];
	[NonSerialized]
	public List<HexLand> m_HexLands;
	[NonSerialized]
	public HexLand m_TownHexLand;

	/// <summary>
	/// Reads the instantiation data {resume, land reveal, cloud reveal, realm, dark clouds}: the
	/// reveal arrays are applied on resume, a realm other than None replaces the prefab's, and
	/// null dark clouds keep the default ones. Registers the hex and its lands.
	/// </summary>
	public void PostAwake() {
		object[] data = GetComponent<PhotonView>().instantiationData;
		bool resume = (bool)data[0];
		if ((FTK_realm.ID)data[3] != FTK_realm.ID.None) m_Realm = (FTK_realm.ID)data[3];
		if (resume) m_CloudReveal = (int[])data[2];
		if (data[4] != null) m_DarkClouds = (int[])data[4];
		m_HexLands = new List<HexLand>();
		Vector3 p = transform.position;
		for (int i = 0; i < m_LandOffsets.Length; i++) {
			Vector3 lp = new Vector3(p.x + m_LandOffsets[i].x, p.y, p.z + m_LandOffsets[i].z);
			HexLand hl = new HexLand(this, new HexLandID((int)Math.Round(lp.x), (int)Math.Round(lp.z)), lp);
			if (resume) hl.m_Revealed = ((int[])data[1])[i] != 0;
			m_HexLands.Add(hl);
			FTKHub.Instance.m_HexLands[hl.m_ID] = hl;
		}
		if (m_TownID != FTK_townStats.ID.None) m_TownHexLand = m_HexLands[m_TownLand];
		GameFlowMC.Instance.m_HexInfos.Add(this);
	}

	public MiniHexTown CreateTown(bool _resume, string _stateData) {
		object[] data = new object[] { _resume, m_TownHexLand.m_ID.m_X, m_TownHexLand.m_ID.m_Y };
		GameObject g = PhotonNetwork.InstantiateSceneObject(m_TownPrefab, m_TownHexLand.m_Position, Quaternion.identity, 0, data);
		MiniHexTown t = g.GetComponent<MiniHexTown>();
		t.PostAwake();
		t.StateDataDeserialize(_stateData);
		return t;
	}

	public int[] GetHexLandRevealArray() {
		int[] a = new int[m_HexLands.Count];
		for (int i = 0; i < a.Length; i++) a[i] = m_HexLands[i].m_Revealed ? 1 : 0;
		return a;
	}

	public int[] GetCloudRevealArray() {
		return (int[])m_CloudReveal.Clone();
	}

	public int[] GetDarkCloudArray() {
		return (int[])m_DarkClouds.Clone();
	}
}
