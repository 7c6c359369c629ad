using System.Collections.Generic;
using UnityEngine;
using GridEditor;

/// <summary>
/// Questions about the map's hexes.
/// </summary>
public class FTKHex : MonoBehaviour {
	private static FTKHex gInstance;
	public static FTKHex Instance { get { if (gInstance == null) gInstance = FindObjectOfType<FTKHex>(); return gInstance; } }

	/// <summary>One hex land of the realm picked at random (with _noPOI one holding no POI), or null.</summary>
	public HexLand GetRandomRealmHex(FTK_realm.ID _realm, bool _noPOI) {
		List<HexLand> lands = new List<HexLand>();
		foreach (HexLand hl in FTKHub.Instance.m_HexLands.Values) {
			if (hl.m_HexInfo.m_Realm == _realm && !(_noPOI && hl.m_POI)) lands.Add(hl);
		}
		return lands.Count == 0 ? null : lands[Random.Range(0, lands.Count)];
	}
}
