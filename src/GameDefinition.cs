/*
 * A scene singleton holding the game's name, its ocean realm and an index of the map's hexes
 * grouped by realm.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GridEditor;

public class GameDefinition : MonoBehaviour {
	private static GameDefinition gInstance;
	public static GameDefinition Instance { get { if (gInstance == null) gInstance = FindObjectOfType<GameDefinition>(); return gInstance; } }

	public string m_Name;
	public FTK_realm.ID m_OceanRealm = FTK_realm.ID.Ocean;

	/// <summary>Hexes of the map by realm.</summary>
	[NonSerialized]
	public Dictionary<FTK_realm.ID, List<HexInfo>> m_RealmHexes = new Dictionary<FTK_realm.ID, List<HexInfo>>();

	public string Name { get { return m_Name; } }

	/// <summary>
	/// Rebuilds the index from scratch out of GameFlowMC's hex list, so it only sees hexes already
	/// registered there; a realm with no hexes gets no key.
	/// </summary>
	public void ComputeMapInfo() {
		m_RealmHexes = new Dictionary<FTK_realm.ID, List<HexInfo>>();
		foreach (HexInfo hi in GameFlowMC.Instance.m_HexInfos) {
			if (!m_RealmHexes.ContainsKey(hi.m_Realm)) m_RealmHexes[hi.m_Realm] = new List<HexInfo>();
			m_RealmHexes[hi.m_Realm].Add(hi);
		}
	}
}
