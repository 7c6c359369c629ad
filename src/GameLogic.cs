using System;
using System.Collections.Generic;
using UnityEngine;
using ExitGames.Client.Photon;

public class GameLogic : FTKNetworkNonMC {
	public enum GameMode { SinglePlayer, MultiPlayer }
	public enum EventType { Chaos }
	public enum ResumeListType { Prefab, ViewID, StateParams, InitParams }

	private static GameLogic gInstance;
	public static GameLogic Instance { get { if (gInstance == null) gInstance = FindObjectOfType<GameLogic>(); return gInstance; } }

	public GameMode m_GameMode;
	/// <summary>Play time carried over from earlier sessions.</summary>
	public float m_Duration;
	public int m_MapGenRandomSeed;
	public Dictionary<MiniHexInfo.MiniHexType, List<MiniHexInfo>> m_MiniHexList = new Dictionary<MiniHexInfo.MiniHexType, List<MiniHexInfo>>();
	/// <summary>The POI on each hex land, built by InitializePOIMapData.</summary>
	public Dictionary<HexLandID, MiniHexInfo> m_POIMap = new Dictionary<HexLandID, MiniHexInfo>();
	public Dictionary<string, int> m_ClientsReady = new Dictionary<string, int>();
	Dictionary<string, Action> m_ClientsReadyDone = new Dictionary<string, Action>();
	/// <summary>Mini-hex lists received from the master while a map is resumed.</summary>
	public Dictionary<ResumeListType, Hashtable> m_ResumeLists = new Dictionary<ResumeListType, Hashtable>();
	public List<KeyValuePair<EventType, int>> m_EventQueue = new List<KeyValuePair<EventType, int>>();
	public CharacterOverworld m_CurrentCombatCOW;
	public DamageCalculator m_DamageCalculator = new DamageCalculator();

	public List<MiniHexInfo> GetPOIList(MiniHexInfo.MiniHexType _type) {
		List<MiniHexInfo> list;
		m_MiniHexList.TryGetValue(_type, out list);
		return list;
	}

	public CharacterOverworld GetCurrentCombatCOW() {
		return m_CurrentCombatCOW;
	}

	public void QueueEvent(EventType _type, int _value, object _data) {
		m_EventQueue.Add(new KeyValuePair<EventType, int>(_type, _value));
	}

	/// <summary>
	/// Starts a round in which every client answers; m_ClientsReady[_key] counts the answers and
	/// _onComplete runs once every unique client has answered.
	/// </summary>
	public void WaitForClientRPCComplete(string _key, Action _onComplete) {
		m_ClientsReady[_key] = 0;
		m_ClientsReadyDone[_key] = _onComplete;
		RPCAllSelf("ClientRPCCheck", _key);
	}

	public void ClientRPCCheck(string _key) {
		View.RPC("ClientRPCComplete", PhotonTargets.MasterClient, _key);
	}

	public void ClientRPCComplete(string _key) {
		m_ClientsReady[_key]++;
		if (m_ClientsReady[_key] == uiStartGame.Instance.m_UniqueClients.Count && m_ClientsReadyDone[_key] != null)
			m_ClientsReadyDone[_key]();
	}

	/// <summary>
	/// RPC target on the other clients: keeps each list the master sends; with the last one
	/// (_spawn) the mini hexes are spawned. Then the master is told to go on.
	/// </summary>
	public void ResumeObjectList(ResumeListType _type, Hashtable _list, bool _spawn, ContinueFSM _continue) {
		m_ResumeLists[_type] = _list;
		if (_spawn) {
			foreach (int key in _list.Keys)
				ResumeMiniHex(key, m_ResumeLists[ResumeListType.Prefab], m_ResumeLists[ResumeListType.ViewID], m_ResumeLists[ResumeListType.StateParams], _list);
		}
		_continue.Continue(null);
	}

	/// <summary>Spawns one saved mini hex on its hex land and restores its state.</summary>
	public static void ResumeMiniHex(int _key, Hashtable _objects, Hashtable _vids, Hashtable _objectState, Hashtable _initParams) {
		object[] data = (object[])_initParams[_key];
		HexLand hl = FTKHub.Instance.GetHexLand(new HexLandID((int)data[1], (int)data[2]));
		GameObject go = PhotonNetwork.InstantiateSceneObject((string)_objects[_key], hl.m_Position, Quaternion.identity, 0, data);
		go.GetComponent<PhotonView>().viewID = (int)_vids[_key];
		MiniHexInfo mhi = go.GetComponent<MiniHexInfo>();
		mhi.PostAwake();
		mhi.StateDataDeserialize((string)_objectState[_key]);
	}

	public void InitializePOIMapData() {
		m_POIMap = new Dictionary<HexLandID, MiniHexInfo>();
		foreach (List<MiniHexInfo> list in m_MiniHexList.Values) {
			foreach (MiniHexInfo mhi in list)
				m_POIMap[mhi.m_HexLand.m_ID] = mhi;
		}
	}

	/// <summary>Last step of a load: the saved heroes are restored, then _onFinished runs.</summary>
	public void DeserializeFinal(GameSerialize _gs, Action _onFinished) {
		foreach (PlayerSerialize ps in _gs.m_PlayerSerialize) {
			foreach (CharacterOverworld cow in FTKHub.Instance.m_CharacterOverworlds) {
				if (ps.m_PlayerID.Equals(cow.m_FTKPlayerID))
					ps.Restore(cow);
			}
		}
		_onFinished();
	}
}
