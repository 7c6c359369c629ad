using System;
using System.Collections.Generic;
using UnityEngine;
using GridEditor;

/// <summary>Scene hub: heroes, cameras, the map's hex lands and shared lookups.</summary>
public class FTKHub : MonoBehaviour {
	private static FTKHub gInstance;
	public static FTKHub Instance { get { if (gInstance == null) gInstance = FindObjectOfType<FTKHub>(); return gInstance; } }

	public Diorama m_ActiveDiorama = new Diorama();
	public List<CharacterOverworld> m_CharacterOverworlds = new List<CharacterOverworld>();
	public TimeOfDayProperties m_TimeOfDayProperties = new TimeOfDayProperties();
	public Camera m_OverworldCamera;
	public FTKEventManager m_Events = new FTKEventManager();
	public string m_MarkerPrefab = "MapMarker";
	[NonSerialized]
	public GameObject m_Marker;
	public Dictionary<HexLandID, HexLand> m_HexLands = new Dictionary<HexLandID, HexLand>();

	/// <summary>Text of _key in table T.</summary>
	public static string Localized<T>(string _key) {
		return (string)typeof(T).GetMethod("GetText").Invoke(null, new object[] { _key });
	}

	public HexLand GetHexLand(HexLandID _id) {
		HexLand hl;
		m_HexLands.TryGetValue(_id, out hl);
		return hl;
	}

	/// <summary>Spawns the map marker as a scene object for every client.</summary>
	public void NetworkInstantisateMarker() {
		m_Marker = PhotonNetwork.InstantiateSceneObject(m_MarkerPrefab, Vector3.zero, Quaternion.identity, 0, null);
	}

	public string GetItemDisplayName(FTK_itembase.ID _id) {
		return _id.ToString();
	}
}
