/*
 * Scene singleton that runs long coroutines: rebuilding a saved hex map on all networked clients,
 * dropping a quest marker onto the screen, and opening the bug report form. LoadCR spawns big
 * hexes, border hexes, towns and then mini hexes in three passes. During hexes and towns it yields
 * every m_InstantiateBatch spawns and waits until every unique client confirms the LoadCRSync
 * checkpoint. Mini hex data is sent to other clients in four ResumeObjectList RPCs and then
 * resumed locally ten per frame. The map is flagged ready, and the finished callback runs one
 * frame later.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SerializeGO : MonoBehaviour {

	public PhotonLagSimulationGui m_LagSim;
	/// <summary>
	/// Seconds InitializePOIMapData may take before LoadCR yields and resyncs clients; the default
	/// is one thirtieth.
	/// </summary>
	public float m_YieldTime = 1.0f / 30.0f;
	/// <summary>
	/// A value of zero would make the modulo batch checks throw.
	/// </summary>
	public int m_InstantiateBatch = 20;
	public bool m_ShowLog = true;

	private static SerializeGO gSerializeGO;
	/// <summary>
	/// Found in the scene on first use and cached. Stays null if the scene holds no instance.
	/// </summary>
	public static SerializeGO Instance {
		get {
			if(gSerializeGO == null) gSerializeGO = FindObjectOfType<SerializeGO>();
			return gSerializeGO;
		}
	}

	[NonSerialized]
	public bool m_BugFormShowing = false;

	public void Awake() {
		m_LagSim = GetComponent<PhotonLagSimulationGui>();
		// The lag simulation GUI is switched off outside development builds.
		if(m_LagSim && !FTKVersion.Instance.m_IsDevelopment) m_LagSim.enabled = false;
	}

	public void Deserialize(HexMapSerialize _mapSerialize, Action _onFinished) {
		StartCoroutine(LoadCR(_mapSerialize, _onFinished));
	}

	static string LoadCRSync = "LoadCRSync";
	/// <summary>
	/// Spawns with PhotonNetwork.InstantiateSceneObject and allocates scene view IDs. count runs
	/// across hexes, towns and mini hexes, so batch boundaries carry over between phases.
	/// </summary>
	public IEnumerator LoadCR(HexMapSerialize _map, Action _onFinished) {
		int index = 0;
		int count = 0;
		float lastTime = Time.realtimeSinceStartup;

		if (m_ShowLog)
			Debug.Log("Loading HexInfo");
		foreach (string s in _map.m_BigHexArray) {
			Vector3 pos = _map.m_BigHexPosArray[index];
			bool isOcean = _map.m_BigHexIsOceanArray[index];
			GridEditor.FTK_realm.ID realmID = GridEditor.FTK_realm.ID.None;
			if (isOcean)
				realmID = GameDefinition.Instance.m_OceanRealm;

			object dcParam = null;		// old maps wont get dark cloud
			if (_map.m_DarkCloudArray != null)
				dcParam = _map.m_DarkCloudArray[index];
			// Parameters in order: true, land reveal, cloud reveal, the ocean realm or None, and
			// the dark cloud data or null.
			object[] param = new object[] { true, _map.m_HexLandRevealArray[index], _map.m_CloudRevealArray[index], realmID, dcParam };
			GameObject g = PhotonNetwork.InstantiateSceneObject(s, pos, Quaternion.Euler(0f, _map.m_BigHexRotArray[index], 0f), 0, param);
			g.GetComponent<HexInfo>().PostAwake();
			index++;
			count++;

			// With a batch of 20, the 20th, 40th and later spawns yield a frame. Clients are then
			// asked to confirm LoadCRSync, and the loop waits until the confirmations reach the
			// number of unique clients.
			int batchCount = count % m_InstantiateBatch;
			if (batchCount == 0) {
				yield return null;
				GameLogic.Instance.WaitForClientRPCComplete(LoadCRSync, null);
				while(GameLogic.Instance.m_ClientsReady[LoadCRSync] < uiStartGame.Instance.m_UniqueClients.Count) {
					yield return null;
				}
				lastTime = Time.realtimeSinceStartup;
			}
		}

		HexGenerator.Instance.SpawnAllBorderHex(_map.m_BorderHexPosArray, _map.m_BorderHexRotArray);
		FTKHub.Instance.NetworkInstantisateMarker();

		if(m_ShowLog) Debug.Log("Loading Towns");
		index = 0;
		foreach (HexInfo hi in GameFlowMC.Instance.m_HexInfos) {
			if (hi.m_TownID != GridEditor.FTK_townStats.ID.None) {
				// State strings are consumed in m_HexInfos order, matching how
				// HexMapSerialize.Serialize stored them.
				MiniHexTown t = hi.CreateTown(true, _map.m_TownStateDataArray[index++]);
				count++;

				int batchCount = count % m_InstantiateBatch;
				if (batchCount == 0) {
					yield return null;
					GameLogic.Instance.WaitForClientRPCComplete(LoadCRSync, null);
					while(GameLogic.Instance.m_ClientsReady[LoadCRSync] < uiStartGame.Instance.m_UniqueClients.Count) {
						yield return null;
					}
					lastTime = Time.realtimeSinceStartup;
				}
			}
		}

		ExitGames.Client.Photon.Hashtable objects = new ExitGames.Client.Photon.Hashtable();
		ExitGames.Client.Photon.Hashtable vids = new ExitGames.Client.Photon.Hashtable();
		ExitGames.Client.Photon.Hashtable initParams = new ExitGames.Client.Photon.Hashtable();
		ExitGames.Client.Photon.Hashtable objectState = new ExitGames.Client.Photon.Hashtable();
		if (m_ShowLog)
			Debug.Log("Loading MiniHex");
		// to spawn all the ship pirate/marchant first
		for (int miniHexLoop = 0; miniHexLoop < 3; miniHexLoop++) {
			index = 0;
			int sizeToLoad = 0;
			foreach (string s in _map.m_MiniHexArray) {
				bool isShip = s == "MMairship";
				bool isByWater = s == "MMchaos"
					|| s == "MMpoison"
					|| s == "MMcurse"
					|| s == "MMfire"
					|| s == "MMvolcano";
				if (miniHexLoop == 0 && (isShip || isByWater)) {
					index++;
					continue;
				}
				if (miniHexLoop == 1 && !isByWater) {
					index++;
					continue;
				}
				if (miniHexLoop == 2 && !isShip) {
					index++;
					continue;
				}
				// this can be spawned twice, so check to see if the loc already has the poi inside to return.
				HexLandID fromHex = new HexLandID((int)_map.m_MiniHexInstArray[index][1], (int)_map.m_MiniHexInstArray[index][2]);
				HexLand hl1 = FTKHub.Instance.GetHexLand(fromHex);
				bool wateAlreadySpawned = false;
				if (isByWater && hl1.GetPOI()) {
					wateAlreadySpawned = true;
				}
				if (wateAlreadySpawned) {
					index++;
					continue;
				}

				// Each accepted entry gets a new scene view ID. All four tables share the key
				// sizeToLoad, which restarts at 0 each pass, so one key describes one object
				// across the tables.
				_map.m_MiniHexInstArray[index][0] = true;
				initParams[sizeToLoad] = _map.m_MiniHexInstArray[index];
				objects[sizeToLoad] = s;
				vids[sizeToLoad] = PhotonNetwork.AllocateSceneViewID();
				objectState[sizeToLoad] = _map.m_MiniHexStateDataArray[index];
				index++;
				count++;
				sizeToLoad++;
			}

			// wait for client to spawn my my the pirate ship before spawning
			if (PhotonNetwork.playerList.Length > 1) {
				bool waiting = true;
				Action ac = () => {
					waiting = false;
				};
				GameLogic.Instance.RPCAllButSelf("ResumeObjectList", GameLogic.ResumeListType.Prefab, objects, false, new ContinueFSM(ac, ContinueFSM.WaitClients.Self));
				while (waiting) {
					yield return null;
				}
				waiting = true;
				GameLogic.Instance.RPCAllButSelf("ResumeObjectList", GameLogic.ResumeListType.ViewID, vids, false, new ContinueFSM(ac, ContinueFSM.WaitClients.Self));
				while (waiting) {
					yield return null;
				}
				waiting = true;
				GameLogic.Instance.RPCAllButSelf("ResumeObjectList", GameLogic.ResumeListType.StateParams, objectState, false, new ContinueFSM(ac, ContinueFSM.WaitClients.Self));
				while (waiting) {
					yield return null;
				}
				waiting = true;
				GameLogic.Instance.RPCAllButSelf("ResumeObjectList", GameLogic.ResumeListType.InitParams, initParams, true, new ContinueFSM(ac, ContinueFSM.WaitClients.Self));
				while (waiting) {
					yield return null;
				}
			}
			// Local resumes run ten per frame. The tables are cleared after each pass so entries
			// do not carry into the next one.
			int batchSize = 10;
			int tempBatch = batchSize;
			foreach (int key in objects.Keys) {
				GameLogic.ResumeMiniHex(key, objects, vids, objectState, initParams);

				tempBatch--;
				if (tempBatch == 0) {
					tempBatch = batchSize;
					yield return null;
				}
			}
			objects.Clear();
			vids.Clear();
			objectState.Clear();
			initParams.Clear();
		}

		lastTime = Time.realtimeSinceStartup;
		GameLogic.Instance.InitializePOIMapData();
		if (m_ShowLog)
			Debug.Log("InitalizePOIMapData time " + (Time.realtimeSinceStartup - lastTime));
		// Yields and resyncs clients only when InitializePOIMapData took longer than m_YieldTime.
		if (Time.realtimeSinceStartup - lastTime > m_YieldTime) {
			yield return null;
			GameLogic.Instance.WaitForClientRPCComplete(LoadCRSync, null);
			while (GameLogic.Instance.m_ClientsReady[LoadCRSync] < uiStartGame.Instance.m_UniqueClients.Count) {
				yield return null;
			}
			lastTime = Time.realtimeSinceStartup;
		}

		GameFlowMC.Instance.m_IsMapReady = true;
		yield return null;
		_onFinished();
	}

	/// <summary>
	/// Each frame, the velocity changes by m_QuestMarkDropAcc times the frame time and moves the
	/// height, while x and z follow the marker's current world position. The loop ends once the
	/// height is at or below the marker's world y.
	/// </summary>
	public IEnumerator DropMarkerCoroutine(uiQuestMarker _marker, Vector3 _startPos) {
		float vel = VisualParams.Instance.m_QuestMarkDropStartVel;

		while (_startPos.y > _marker.m_WorldPos.y) {
			Vector3 p = _startPos;

			vel += VisualParams.Instance.m_QuestMarkDropAcc * Time.deltaTime;

			p.y += vel * Time.deltaTime;

			Vector3 _wp = _marker.m_WorldPos;

			_startPos = new Vector3(_wp.x, p.y, _wp.z);

			Vector3 _vpos = FTKHub.Instance.m_OverworldCamera.WorldToViewportPoint(_startPos);
			Vector3 pos;
			// Maps viewport 0 to 1 onto canvas-local coordinates centred on the canvas. For a
			// 1920-wide canvas, viewport x 0.75 gives 1440 - 960 = 480.
			pos.x = FTKUI.Instance.m_MainCanvas.rect.width * _vpos.x - FTKUI.Instance.m_MainCanvas.rect.width / 2f;
			pos.y = FTKUI.Instance.m_MainCanvas.rect.height * _vpos.y - FTKUI.Instance.m_MainCanvas.rect.height / 2f;
			pos.z = 0f;
			RectTransform rt = _marker.GetComponent<RectTransform>();
			rt.localPosition = pos;

			yield return null;
		}

		// landed, pass control to Dialog to close it
		_marker.transform.SetParent(_marker.m_MarkerHolder.transform, false);
		_marker.transform.localScale = Vector3.one;

		if (!_marker.m_IsPing) {
			MessageCoordinator.gWaitForMarker = false;
		}

		_marker.m_MarkerLanded = true;
	}

	/// <summary>
	/// m_BugFormShowing blocks a second request while one is pending.
	/// </summary>
	public void ShowBugForm(Action pAfterOpen = null) {
		if (m_BugFormShowing)
			return;

		m_BugFormShowing = true;

		StartCoroutine(ShowBugReport(pAfterOpen));
	}

	/// <summary>
	/// Waits 0.25 s and then until the system dialog root is inactive. It creates the report, waits
	/// another 0.25 s and shows the form, passing pAfterOpen on.
	/// </summary>
	public IEnumerator ShowBugReport(Action pAfterOpen = null) {
		// Block any action for pass over which character is done.
		{
			yield return new WaitForSeconds(0.25f);
			while (uiSystemDialog.Instance.m_DialogRoot.gameObject.activeInHierarchy) {
				yield return null;
			}
		}

		uiSystemDialog.Instance.CreateBugReport();
		yield return new WaitForSeconds(0.25f);
		uiSystemDialog.Instance.ShowBugForm(pAfterOpen);
	}
}
