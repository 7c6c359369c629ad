/*
 * Captures the hex map as parallel arrays so it can be serialized and later rebuilt by
 * SerializeGO. Serialize walks the big hexes, border hexes, towns and mini hexes, recording prefab
 * names, positions, Y rotations, reveal data, and per-object instantiation and state data. Within
 * each group, index i in every array describes the same object. Save writes the result as text.
 * Deserialize passes the object to SerializeGO.Instance, which spawns everything over several
 * frames and then runs the callback.
 */
using System;
using System.Security.Cryptography;
using System.IO;
using UnityEngine;
using System.Collections.Generic;

public class HexMapSerialize {

	/// <summary>
	/// Indexed by position in GameFlowMC.Instance.m_HexInfos, like the other big-hex arrays.
	/// </summary>
	public string[] m_BigHexArray;
	public Vector3[] m_BigHexPosArray;
	public float[] m_BigHexRotArray;
	public int[][] m_HexLandRevealArray;
	public int[][] m_CloudRevealArray;

	public Vector3[] m_BorderHexPosArray;
	public float[] m_BorderHexRotArray;

	public int[][] m_DarkCloudArray;

	public string[] m_MiniHexArray;
	/// <summary>
	/// LoadCR reads elements 1 and 2 of each entry as hex land coordinates and sets element 0 to
	/// true before spawning.
	/// </summary>
	public object[][] m_MiniHexInstArray;
	public string[] m_MiniHexStateDataArray;

	/// <summary>
	/// Filled in m_HexInfos order over hexes with a town. LoadCR consumes the state strings in the
	/// same order.
	/// </summary>
	public object[][] m_TownInstArray;
	public string[] m_TownStateDataArray;

	public bool[] m_BigHexIsOceanArray;

	/// <summary>
	/// With _serialzeGameData false, enemy, enemy camp, poison, fire, volcano and mini encounter
	/// POIs are left out, and state data is stored as empty strings.
	/// </summary>
	public void Serialize(bool _serialzeGameData) {
		m_BigHexArray = new string[GameFlowMC.Instance.m_HexInfos.Count];
		m_BigHexIsOceanArray = new bool[GameFlowMC.Instance.m_HexInfos.Count];
		m_BigHexPosArray = new Vector3[GameFlowMC.Instance.m_HexInfos.Count];
		m_BigHexRotArray = new float[GameFlowMC.Instance.m_HexInfos.Count];
		m_HexLandRevealArray = new int[GameFlowMC.Instance.m_HexInfos.Count][];
		m_CloudRevealArray = new int[GameFlowMC.Instance.m_HexInfos.Count][];
		m_DarkCloudArray = new int[GameFlowMC.Instance.m_HexInfos.Count][];

		m_BorderHexPosArray = new Vector3[GameFlowMC.Instance.m_BorderHexInfos.Count];
		m_BorderHexRotArray = new float[GameFlowMC.Instance.m_BorderHexInfos.Count];

		int index = 0;
		foreach (HexInfo hi in GameFlowMC.Instance.m_HexInfos) {
			// Strips the "(Clone)" suffix so LoadCR can pass the name back to
			// PhotonNetwork.InstantiateSceneObject as a prefab name.
			m_BigHexArray[index] = hi.name.Replace("(Clone)", string.Empty);
			m_BigHexIsOceanArray[index] = GridEditor.FTK_realmDB.Get(hi.m_Realm).m_IsOcean;
			m_BigHexPosArray[index] = hi.transform.position;
			// Only the Y angle is kept; LoadCR rebuilds the rotation as Euler(0, y, 0).
			m_BigHexRotArray[index] = hi.transform.rotation.eulerAngles.y;
			m_HexLandRevealArray[index] = hi.GetHexLandRevealArray();
			m_CloudRevealArray[index] = hi.GetCloudRevealArray();
			m_DarkCloudArray[index++] = hi.GetDarkCloudArray();
		}

		index = 0;
		foreach (HexInfo hi in GameFlowMC.Instance.m_BorderHexInfos) {
			m_BorderHexPosArray[index] = hi.transform.position;
			m_BorderHexRotArray[index++] = hi.transform.rotation.eulerAngles.y;
		}

		int miniIndex = 0;
		int townIndex = 0;
		int loopTownSize = 0;
		int loopMiniSize = 0;
		// This pass only counts entries to size the arrays. Its skip rule must match the filling
		// pass below, or the mini hex indices run past the arrays or leave empty slots.
		foreach (MiniHexInfo.MiniHexType mhit in GameLogic.Instance.m_MiniHexList.Keys) {
			if (!_serialzeGameData && (mhit == MiniHexInfo.MiniHexType.Enemy || mhit == MiniHexInfo.MiniHexType.EnemyCamp || 
				mhit == MiniHexInfo.MiniHexType.Poison || mhit == MiniHexInfo.MiniHexType.Fire || mhit == MiniHexInfo.MiniHexType.Volcano || 
				mhit == MiniHexInfo.MiniHexType.MiniEncounter)) {
				continue;
			}

			List<MiniHexInfo> miniList = GameLogic.Instance.GetPOIList(mhit);
			if (mhit == MiniHexInfo.MiniHexType.Town) {
				loopTownSize += miniList.Count;
			}
			else {
				loopMiniSize += miniList.Count;
			}
		}

		// Sized from the Town POI list but filled per hex with a town ID, so the two counts must
		// agree. For example, 5 town hexes and 5 town POIs fill indices 0 to 4.
		m_TownInstArray = new object[loopTownSize][];
		m_TownStateDataArray = new string[loopTownSize];
		index = 0;
		foreach (HexInfo hi in GameFlowMC.Instance.m_HexInfos) {
			if (hi.m_TownID != GridEditor.FTK_townStats.ID.None) {
				m_TownInstArray[index] = hi.m_TownHexLand.m_POI.GetInstantiationData();
				if (_serialzeGameData) {
					m_TownStateDataArray[index] = hi.m_TownHexLand.m_POI.StateDataSerialize(true);
				}
				else {
					m_TownStateDataArray[index] = string.Empty;
				}
				index++;
			}
		}

		m_MiniHexArray = new string[loopMiniSize];
		m_MiniHexInstArray = new object[loopMiniSize][];
		m_MiniHexStateDataArray = new string[loopMiniSize];
		// Towns were stored above, so they are skipped here. miniIndex runs across all types in
		// dictionary key order.
		foreach (MiniHexInfo.MiniHexType mhit in GameLogic.Instance.m_MiniHexList.Keys) {

			if (mhit == MiniHexInfo.MiniHexType.Town ||
				((
				mhit == MiniHexInfo.MiniHexType.Enemy || 
				mhit == MiniHexInfo.MiniHexType.EnemyCamp ||
				mhit == MiniHexInfo.MiniHexType.Poison || 
				mhit == MiniHexInfo.MiniHexType.Fire ||
				mhit == MiniHexInfo.MiniHexType.Volcano ||
				mhit == MiniHexInfo.MiniHexType.MiniEncounter) 
				&& !_serialzeGameData)) {

				continue;
			}
			List<MiniHexInfo> miniList = GameLogic.Instance.GetPOIList(mhit);
			if (miniList != null) {
				foreach (MiniHexInfo mhi in miniList) {
					m_MiniHexInstArray[miniIndex] = mhi.GetInstantiationData();
					if (_serialzeGameData) {
						m_MiniHexStateDataArray[miniIndex] = mhi.StateDataSerialize(true);
					}
					else {
						m_MiniHexStateDataArray[miniIndex] = string.Empty;
					}
					m_MiniHexArray[miniIndex] = mhi.name.Replace("(Clone)", string.Empty);
					miniIndex++;
				}
			}
		}
	}

	/// <summary>
	/// Writes the map alone as uncompressed FullSerializer text.
	/// </summary>
	public static void Save(string _filename, bool _isSerializeGameData) {
		HexMapSerialize ms = new HexMapSerialize();
		ms.Serialize(_isSerializeGameData);
		string filestring = FullInspector.SerializationHelpers.SerializeToContent<HexMapSerialize, FullInspector.FullSerializerSerializer>(ms);
		File.WriteAllText(_filename, filestring);
	}

	public void Deserialize(Action _onFinished) {
		SerializeGO.Instance.Deserialize(this, _onFinished);
	}
}
