// The scene's managers and its map: the manager objects with their fields set, the
// prefabs registered by name, and a small map built the way a load builds it.
using System.Collections.Generic;
using ExitGames.Client.Photon;
using GridEditor;
using UnityEngine;
using UnityEngine.UI;

public partial class Scene {
	/// <summary>Objects of the marker commands, kept between the commands of one run.</summary>
	public uiMarkerHolder m_Holder;
	public uiMarkerHolder m_OtherHolder;
	/// <summary>
	/// The quest marker test reads this after the marker command to check that it landed under
	/// m_Holder and that clicking it moves the camera's follow point to that holder.
	/// </summary>
	public uiQuestMarker m_QuestMarker;

	/// <summary>
	/// Creates an object named _name, passes it to Host.RegisterPrefab under that same name and
	/// activates it; these names are the ones SpawnHex and the saved prefab arrays use.
	/// </summary>
	static GameObject Prefab(string _name) {
		GameObject g = new GameObject(_name);
		Host.RegisterPrefab(_name, g);
		g.SetActive(true);
		return g;
	}

	/// <summary>
	/// Every hex prefab gets the same three land offsets, 3 units apart along x, and the same cloud
	/// arrays, so the prefabs differ only in realm and town id.
	/// </summary>
	static HexInfo HexPrefab(string _name, FTK_realm.ID _realm, FTK_townStats.ID _town) {
		HexInfo hi = Prefab(_name).AddComponent<HexInfo>();
		hi.m_Realm = _realm;
		hi.m_TownID = _town;
		hi.m_TownLand = 1;
		hi.m_LandOffsets = new[] { new Vector3(-3f, 0f, 0f), new Vector3(0f, 0f, 0f), new Vector3(3f, 0f, 0f) };
		hi.m_CloudReveal = new[] { 0, 0 };
		hi.m_DarkClouds = new[] { 1 };
		return hi;
	}

	/// <summary>
	/// T picks the component, so the town and airship get their subclasses and the rest plain
	/// MiniHexInfo; for every type the Model child becomes m_AttachedObject.
	/// </summary>
	static void MiniHexPrefab<T>(string _name, MiniHexInfo.MiniHexType _type, int _value, bool _character = false) where T : MiniHexInfo {
		GameObject g = Prefab(_name);
		T mhi = g.AddComponent<T>();
		mhi.m_Type = _type;
		mhi.m_DisplayValue = _value;
		mhi.m_AttachedObject = Node("Model", g.transform);
		// Only MMenemy asks for a head: a Head node 1.5 units above Model, targeted by a
		// CharacterEventListener on Model; that 1.5 is the m_TopHeadHeight the quest marker test
		// expects.
		if (_character) {
			Transform head = Node("Head", mhi.m_AttachedObject.transform).transform;
			head.localPosition = new Vector3(0f, 1.5f, 0f);
			mhi.m_AttachedObject.AddComponent<CharacterEventListener>().m_TargetTopHead = head;
		}
	}

	/// <summary>
	/// The RectTransform goes on before T, so T is added to an object that already has a UI
	/// transform; callers add a RawImage or GridLayoutGroup afterwards as each marker needs.
	/// </summary>
	static T MarkerPrefab<T>(string _name) where T : Component {
		GameObject g = Prefab(_name);
		g.AddComponent<RectTransform>();
		return g.AddComponent<T>();
	}

	/// <summary>
	/// Registers all prefabs first, then creates each manager, sets its fields and only then
	/// activates it; some take objects made earlier here: HexGenerator the border prefab, FTKHub
	/// the camera, uiSystemDialog the BugForm prefab.
	/// </summary>
	void BuildManagers() {
		// A save's info returns this as m_GameRoomName, which the info test checks.
		PlayerPrefs.SetString("RoomMsg", "Map room");
		HexPrefab("HexGrass", FTK_realm.ID.Grassland, FTK_townStats.ID.None);
		HexPrefab("HexTown", FTK_realm.ID.Grassland, FTK_townStats.ID.Village);
		HexPrefab("HexSwamp", FTK_realm.ID.Swamp, FTK_townStats.ID.None);
		HexPrefab("HexOcean", FTK_realm.ID.Ocean, FTK_townStats.ID.None);
		HexInfo border = HexPrefab("HexBorder", FTK_realm.ID.None, FTK_townStats.ID.None);
		MiniHexPrefab<MiniHexTown>("MMtown", MiniHexInfo.MiniHexType.Town, 0);
		MiniHexPrefab<MiniHexInfo>("MMenemy", MiniHexInfo.MiniHexType.Enemy, 0, true);
		MiniHexPrefab<MiniHexInfo>("MMpoison", MiniHexInfo.MiniHexType.Poison, 2);
		MiniHexPrefab<MiniHexInfo>("MMchaos", MiniHexInfo.MiniHexType.Chaos, 1);
		MiniHexPrefab<MiniHexBoat>("MMairship", MiniHexInfo.MiniHexType.Ship, 0);
		Prefab("MapMarker");
		GameObject bugForm = Prefab("BugForm");

		FTKVersion version = Make<FTKVersion>("FTKVersion");
		version.m_Version = "1.4";
		version.gameObject.SetActive(true);
		FTKGameStats stats = Make<FTKGameStats>("FTKGameStats");
		stats.gameObject.SetActive(true);
		SerializeGO sgo = Make<SerializeGO>("SerializeGO");
		sgo.gameObject.AddComponent<PhotonLagSimulationGui>();
		sgo.m_ShowLog = false;
		sgo.m_InstantiateBatch = 4;
		sgo.gameObject.SetActive(true);

		Make<GameLogic>("GameLogic").gameObject.SetActive(true);
		Make<GameFlow>("GameFlow").gameObject.SetActive(true);
		// The players of this game: the heroes of SceneParty.
		GameFlowMC mc = Make<GameFlowMC>("GameFlowMC");
		// IDs 1 and 2 are the FTKPlayerIDs MakeHero gives Hero1 and Hero2, and a save lists both
		// in m_PlayedWith.
		mc.m_IngamePlayerIDs.AddRange(new[] { new FTKPlayerID(1), new FTKPlayerID(2) });
		mc.gameObject.SetActive(true);
		GameDefinition gd = Make<GameDefinition>("GameDefinition");
		gd.m_Name = "Standard";
		gd.gameObject.SetActive(true);
		Make<GameEventManager>("GameEventManager").gameObject.SetActive(true);
		Make<uiStartGame>("uiStartGame").gameObject.SetActive(true);
		HexGenerator gen = Make<HexGenerator>("HexGenerator");
		gen.m_BorderHexPrefab = border;
		gen.gameObject.SetActive(true);
		Make<VisualParams>("VisualParams").gameObject.SetActive(true);
		Make<RtsCamera>("RtsCamera").gameObject.SetActive(true);

		Camera cam = Make<Camera>("OverworldCamera");
		cam.transform.position = new Vector3(5f, 0f, -20f);
		cam.orthographicSize = 10f;
		cam.gameObject.SetActive(true);
		FTKHub hub = Make<FTKHub>("FTKHub");
		hub.m_OverworldCamera = cam;
		hub.gameObject.SetActive(true);

		uiSystemDialog dialog = Make<uiSystemDialog>("uiSystemDialog");
		// The dialog root starts inactive; the bug form test later counts two children under the
		// dialog object, this root among them.
		dialog.m_DialogRoot = Node("DialogRoot", dialog.transform).transform;
		dialog.m_DialogRoot.gameObject.SetActive(false);
		dialog.m_BugFormPrefab = bugForm;
		dialog.gameObject.SetActive(true);

		uiQuestMarkerManager qm = Make<uiQuestMarkerManager>("uiQuestMarkerManager");
		qm.m_QuestMarkPrefab = MarkerPrefab<uiQuestMarker>("QuestMarker");
		qm.m_QuestMarkPrefab.m_RawImage = qm.m_QuestMarkPrefab.gameObject.AddComponent<RawImage>();
		qm.m_QuestMarkPrefab.m_NonEnemyHeight = 1f;
		qm.m_PingMarkerPrefab = MarkerPrefab<uiQuestMarker>("PingMarker");
		qm.m_PingMarkerPrefab.m_RawImage = qm.m_PingMarkerPrefab.gameObject.AddComponent<RawImage>();
		qm.m_PingMarkerPrefab.m_NonEnemyHeight = 0.5f;
		qm.m_MarkerHolderPrefab = MarkerPrefab<uiMarkerHolder>("MarkerHolder");
		qm.m_MarkerHolderPrefab.gameObject.AddComponent<GridLayoutGroup>().cellSize = new Vector2(32f, 32f);
		qm.m_MarkerTimerPrefab = MarkerPrefab<uiMarkerTimer>("MarkerTimer");
		qm.m_MarkerTimerPrefab.gameObject.AddComponent<GridLayoutGroup>().cellSize = new Vector2(48f, 48f);
		OnOffManager onOff = Make<OnOffManager>("OnOffManager");
		onOff.m_Singletons.Add(qm);
		qm.gameObject.SetActive(true);
		onOff.gameObject.SetActive(true);
	}

	/// <summary>
	/// Spawns a registered hex by prefab name through PhotonNetwork.InstantiateSceneObject, turned
	/// only about y, with _reveal as the second instantiation value, then calls PostAwake on its
	/// HexInfo at once.
	/// </summary>
	static void SpawnHex(string _prefab, Vector3 _pos, float _rot, int[] _reveal) {
		object[] param = new object[] { true, _reveal, new[] { 1, 0 }, FTK_realm.ID.None, null };
		PhotonNetwork.InstantiateSceneObject(_prefab, _pos, Quaternion.Euler(0f, _rot, 0f), 0, param).GetComponent<HexInfo>().PostAwake();
	}

	/// <summary>
	/// A game in progress: its game-flow state, and a map of four hexes, two border hexes, the map
	/// marker, the town and four mini hexes (an enemy, a poison hazard, a chaos hex, an airship).
	/// </summary>
	void BuildMap() {
		// The save test expects the saved duration to be these 600 plus FTKGameStats' game
		// duration.
		GameLogic.Instance.m_Duration = 600f;
		GameLogic.Instance.m_MapGenRandomSeed = 1234;
		GameFlow gf = GameFlow.Instance;
		gf.m_GameDifficultyType = GameDifficulty.DifficultyType.Hard;
		gf.m_Rules = new GameFlow.Rules2 { m_Lives = 4, m_PermaDeath = true, m_Difficulty = GameDifficulty.DifficultyType.Hard };
		gf.m_GameDay = 3;
		gf.m_Chaos = 2;
		gf.m_LifePool = 5;
		FTKHub.Instance.m_TimeOfDayProperties.m_CurrentTOD = TimeOfDayProperties.TimeOfDay.Evening;
		// Player 2 has the turn, which a load must restore into m_PlayerCurrentTurn.
		GameFlowMC.Instance.SetPlayerCurrentTurn(new FTKPlayerID(2));
		// Spawn order sets the saved hex order, HexTown, HexGrass, HexSwamp, HexOcean, so the town
		// is m_HexInfos[0] after a load, and its reveal array { 1, 1, 0 } comes back from
		// GetHexLandRevealArray.
		SpawnHex("HexTown", new Vector3(0f, 0f, 0f), 0f, new[] { 1, 1, 0 });
		SpawnHex("HexGrass", new Vector3(0f, 0f, 10f), 60f, new[] { 1, 0, 0 });
		SpawnHex("HexSwamp", new Vector3(10f, 0f, 0f), 0f, new[] { 0, 0, 1 });
		SpawnHex("HexOcean", new Vector3(10f, 0f, 10f), 0f, new[] { 0, 0, 0 });
		HexGenerator.Instance.SpawnAllBorderHex(new[] { new Vector3(-10f, 0f, 0f), new Vector3(20f, 0f, 10f) }, new[] { 0f, 180f });
		FTKHub.Instance.NetworkInstantisateMarker();
		// Only a hex with a town id gets a town, so here just HexTown, and a save holds a single
		// town instance.
		foreach (HexInfo hi in GameFlowMC.Instance.m_HexInfos) {
			if (hi.m_TownID != FTK_townStats.ID.None) hi.CreateTown(false, null);
		}
		// ResumeMiniHex reads entry i of four tables sharing that index: prefab name, a new scene
		// view id, a null state, and init data of false plus the land's x and y.
		Hashtable objects = new Hashtable(), vids = new Hashtable(), state = new Hashtable(), init = new Hashtable();
		string[] names = { "MMenemy", "MMpoison", "MMchaos", "MMairship" };
		// Lands for enemy (3,10), poison (10,0), chaos (-3,10) and airship (10,10); BuildParty
		// finds the boat at (10,10) through that land's POI.
		int[][] lands = { new[] { 3, 10 }, new[] { 10, 0 }, new[] { -3, 10 }, new[] { 10, 10 } };
		for (int i = 0; i < names.Length; i++) {
			objects[i] = names[i];
			vids[i] = PhotonNetwork.AllocateSceneViewID();
			state[i] = null;
			init[i] = new object[] { false, lands[i][0], lands[i][1] };
			GameLogic.ResumeMiniHex(i, objects, vids, state, init);
		}
		// POI data and map info are computed only after every hex, town and mini hex exists, and
		// the map is marked ready last.
		GameLogic.Instance.InitializePOIMapData();
		GameDefinition.Instance.ComputeMapInfo();
		GameFlowMC.Instance.m_IsMapReady = true;
	}
}
