/*
 * Saves and restores a whole game session as one gzip-compressed file. Save builds a GameInfo
 * header from the live game, adds the map through HexMapSerialize, the game states and one record
 * per in-game player, then turns the object into a FullSerializer string, encodes it as UTF-16 and
 * compresses it. Loading reverses this. It restores play time and the map seed, then hands control
 * to the map loader. Once the map is built, the game states are restored and the caller's callback
 * receives this object. DeserializeFinal is a separate later step. GetGameInfo and
 * GetGameSerialize read a file without starting a load.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using UnityEngine;
using System.Collections.Generic;

public class GameSerialize {
	[System.Serializable]
	public class GameInfo {
		public string m_Version;
		public string m_GameDefinition;
		public string m_GameRoomName;
		public GameLogic.GameMode m_GameType;
		public GridEditor.FTK_gameDifficulty.ID m_Diff;
		public GameDifficulty.DifficultyType m_DiffType = GameDifficulty.DifficultyType.None;
		public DateTime m_SaveTime;
		public int m_GameDay;
		public float m_Duration;
		/// <summary>
		/// The three m_PlayedWith arrays run in parallel: index i describes the same character in
		/// each. They default to empty arrays.
		/// </summary>
		public string[] m_PlayedWith = new string[0];
		public GridEditor.FTK_playerGameStart.ID[] m_PlayedWithClass = new GridEditor.FTK_playerGameStart.ID[0];
		public int[] m_PlayedWithLevel = new int[0];
		public TimeOfDayProperties.TimeOfDay m_TOD;
		public GameFlow.Rules m_Rules = new GameFlow.Rules();
		public GameFlow.Rules2 m_Rules2 = new GameFlow.Rules2();
		public bool m_IsAutoSave;
		public int m_MapGenSeed;

		public GameInfo() {

		}

		/// <summary>
		/// Clones the three character arrays so the copy does not share them with _gi. When _gi
		/// carries a difficulty ID, Rules2 is rebuilt from _gi.m_Rules combined with that ID, and
		/// the difficulty type is derived from the ID. Otherwise Rules2 and the type are copied as
		/// they are. Save always writes m_Diff as None, so headers it produces take the plain-copy
		/// branch.
		/// </summary>
		public GameInfo(GameInfo _gi) {
			m_GameDefinition = _gi.m_GameDefinition;
			m_GameRoomName = _gi.m_GameRoomName;
			m_GameType = _gi.m_GameType;
			m_SaveTime = _gi.m_SaveTime;
			m_Version = _gi.m_Version;
			m_TOD = _gi.m_TOD;
			m_Duration = _gi.m_Duration;
			m_GameDay = _gi.m_GameDay;
			m_PlayedWith = (string[])_gi.m_PlayedWith.Clone();
			m_PlayedWithClass = (GridEditor.FTK_playerGameStart.ID[])_gi.m_PlayedWithClass.Clone();
			m_PlayedWithLevel = (int[])_gi.m_PlayedWithLevel.Clone();
			m_IsAutoSave = _gi.m_IsAutoSave;
			m_Diff = _gi.m_Diff;
			if (m_Diff != GridEditor.FTK_gameDifficulty.ID.None) {
				m_Rules2 = new GameFlow.Rules2(_gi.m_Rules, m_Diff);
				m_DiffType = GameDifficulty.ConvertDiffType(m_Diff);
			}
			else {
				m_Rules2 = new GameFlow.Rules2(_gi.m_Rules2);
				m_DiffType = _gi.m_DiffType;
			}
			m_MapGenSeed = _gi.m_MapGenSeed;
		}
	}

	public GameInfo m_GameInfo;
	public HexMapSerialize m_Map;
	public GameStatesSerialize m_GameStates;
	public float m_Duration;

	public string[] m_OnlinePlayerIDs;
	public PlayerSerialize[] m_PlayerSerialize;

	/// <summary>
	/// Stored by DeserializeMapAndStates and invoked from OnMapDeserializeFinished after the
	/// asynchronous map load.
	/// </summary>
	uiStartGame.OnLoadGameFinishedDelegate m_LoadCallback;

	/// <summary>
	/// Builds the snapshot from the live singletons and writes it to _filename. _playerData must
	/// hold an entry for every ID in GameFlowMC.Instance.m_IngamePlayerIDs, or the dictionary
	/// lookup throws. Player records are stored in that list's order.
	/// </summary>
	public static void Save(string _filename, Dictionary<FTKPlayerID, PlayerSerialize> _playerData, bool _isAutoSave) {
		GameSerialize gs = new GameSerialize();

		// GameInfo
		GameInfo gi = new GameInfo();
		gi.m_Version = FTKVersion.Instance.GetVersion();
		gi.m_GameDefinition = GameDefinition.Instance.Name;
		gi.m_GameRoomName = PlayerPrefs.GetString("RoomMsg");
		gi.m_GameType = GameLogic.Instance.m_GameMode;
		gi.m_Diff = GridEditor.FTK_gameDifficulty.ID.None;
		gi.m_DiffType = GameFlow.Instance.m_GameDifficultyType;
		gi.m_TOD = FTKHub.Instance.m_TimeOfDayProperties.m_CurrentTOD;
		// Total play time is the current session duration plus the stats duration. It is also
		// copied to the top-level m_Duration below.
		gi.m_Duration = GameLogic.Instance.m_Duration + FTKGameStats.Inst.m_GameDuration;
		gi.m_SaveTime = DateTime.UtcNow;
		gi.m_GameDay = GameFlow.Instance.CurrentGameDay;
		gi.m_PlayedWith = new string[FTKHub.Instance.m_CharacterOverworlds.Count];
		gi.m_PlayedWithClass = new GridEditor.FTK_playerGameStart.ID[FTKHub.Instance.m_CharacterOverworlds.Count];
		gi.m_PlayedWithLevel = new int[FTKHub.Instance.m_CharacterOverworlds.Count];
		// The live rules are written as Rules2 while m_Diff stays None, which keeps the copy
		// constructor on its plain-copy branch.
		gi.m_Rules2 = new GameFlow.Rules2(GameFlow.Instance.m_Rules);
		gi.m_IsAutoSave = _isAutoSave;
		gi.m_MapGenSeed = GameLogic.Instance.m_MapGenRandomSeed;
		// The arrays were sized to the character count and are filled in enumeration order, so
		// index i always describes one character.
		int i = 0;
		foreach (CharacterOverworld co in FTKHub.Instance.m_CharacterOverworlds) {
			gi.m_PlayedWith[i] = co.m_CharacterStats.m_CharacterName;
			gi.m_PlayedWithClass[i] = co.m_CharacterStats.m_CharacterClass;
			gi.m_PlayedWithLevel[i++] = co.m_CharacterStats.m_PlayerLevel;
		}

		gs.m_GameInfo = gi;
		gs.m_Duration = gi.m_Duration;

		// map
		gs.m_Map = new HexMapSerialize();
		// Passing true also records enemy, hazard and encounter POIs and the state data of every
		// mini hex and town.
		gs.m_Map.Serialize(true);

		// gameStates
		gs.m_GameStates = new GameStatesSerialize();
		gs.m_GameStates.Serialize(_isAutoSave);

		// save player data
		gs.m_PlayerSerialize = new PlayerSerialize[GameFlowMC.Instance.m_IngamePlayerIDs.Count];
		i = 0;
		foreach (FTKPlayerID id in GameFlowMC.Instance.m_IngamePlayerIDs) {
			gs.m_PlayerSerialize[i++] = _playerData[id];
		}

		// When Compress returns null, no file is written; the failure is logged and reported as a
		// zipError stat.
		string filestring = FullInspector.SerializationHelpers.SerializeToContent<GameSerialize, FullInspector.FullSerializerSerializer>(gs);
		byte[] filezip = Compress(filestring);
		if (filezip != null)
			File.WriteAllBytes(_filename, filezip);
		else {
			Debug.Log("Save game compress failed");
			FTKGameStats.Inst.SendCustomStats("zipError", new Dictionary<string, object> {
				{ "Func", "SaveGame" },
			});
		}
	}

	/// <summary>
	/// Encodes _s as UTF-16 and gzips it into a buffer 18 bytes longer than the input. A positive
	/// result is taken as the compressed length and that prefix is copied out; any other result
	/// gives null.
	/// </summary>
	public static byte[] Compress(string _s) {
		byte[] src = Encoding.Unicode.GetBytes(_s);
		byte[] bufOut = new byte[src.Length + 18];
		int res = lzip.gzip(src, bufOut, 1, true, true);
		if (res > 0) {
			byte[] b2 = new byte[res];
			Buffer.BlockCopy(bufOut, 0, b2, 0, res);
			return b2;
		}
		return null;
	}

	/// <summary>
	/// Sizes the output from the uncompressed size lzip reads from the data, unpacks it and decodes
	/// UTF-16, matching Compress. _gzres receives the raw lzip result. On zero or a negative value
	/// the error is logged and an empty string is returned.
	/// </summary>
	public static string Decompress(byte[] _b, ref int _gzres) {
		byte[] bufOut = new byte[lzip.gzipUncompressedSize(_b)];
		_gzres = lzip.unGzip(_b, bufOut, true, true);
		if (_gzres > 0) {
			return Encoding.Unicode.GetString(bufOut);
		}
		Debug.Log("Uncompress Error " + _gzres);
		return string.Empty;
	}

	/// <summary>
	/// Restores play time and the map generation seed, syncing the seed to other clients, before
	/// starting the map rebuild. Game states are restored only after the map exists, in
	/// OnMapDeserializeFinished.
	/// </summary>
	public static void Load(GameSerialize _gs, uiStartGame.OnLoadGameFinishedDelegate _onFinished) {
		Debug.LogFormat(@"Resuming version {0}, difficulty {1}", _gs.m_GameInfo.m_Version, _gs.m_GameInfo.m_DiffType);

		GameLogic.Instance.m_Duration = _gs.m_GameInfo.m_Duration;
		GameLogic.Instance.m_MapGenRandomSeed = _gs.m_GameInfo.m_MapGenSeed;
		GameLogic.Instance.SyncMember("m_MapGenRandomSeed");

		_gs.DeserializeMapAndStates(_onFinished);
	}

	public static void Load(string _filename, uiStartGame.OnLoadGameFinishedDelegate _onFinished) {
		byte[] filezip = File.ReadAllBytes(_filename);
		int gzres = 0;
		string filestring = Decompress(filezip, ref gzres);
		if (gzres < 0) {
			FTKGameStats.Inst.SendCustomStats("loadError", new Dictionary<string, object> {
				{ "Load", gzres.ToString() },
			});
		}

		// When the header carries a difficulty ID, the game flow states hold a Rules object under
		// the key m_Rules. It is replaced by a Rules2 built from it and the ID, and the states
		// string is re-serialized before loading.
		GameSerialize gs = FullInspector.SerializationHelpers.DeserializeFromContent<GameSerialize, FullInspector.FullSerializerSerializer>(filestring);
		if (gs.m_GameInfo.m_Diff != GridEditor.FTK_gameDifficulty.ID.None) {
			var gamestates = FullInspector.SerializationHelpers.DeserializeFromContent<Dictionary<string, object>, FullInspector.FullSerializerSerializer>(gs.m_GameStates.m_GameFlowStates);
			var rules = (GameFlow.Rules)gamestates["m_Rules"];
			var rules2 = new GameFlow.Rules2(rules, gs.m_GameInfo.m_Diff);
			gamestates["m_Rules"] = rules2;
			gs.m_GameStates.m_GameFlowStates = FullInspector.SerializationHelpers.SerializeToContent<Dictionary<string, object>, FullInspector.FullSerializerSerializer>(gamestates);
		}
		GameSerialize.Load(gs, _onFinished);
	}

	/// <summary>
	/// Reads and deserializes a save without the rules conversion and without starting a load. A
	/// negative decompression result is reported as a loadError stat.
	/// </summary>
	public static GameSerialize GetGameSerialize(string _filename) {
		byte[] filezip = File.ReadAllBytes(_filename);
		int gzres = 0;
		string filestring = Decompress(filezip, ref gzres);
		if (gzres < 0) {
			FTKGameStats.Inst.SendCustomStats("loadError", new Dictionary<string, object> {
				{ "Load", gzres.ToString() },
			});
		}

		GameSerialize gs = FullInspector.SerializationHelpers.DeserializeFromContent<GameSerialize, FullInspector.FullSerializerSerializer>(filestring);
		return gs;
	}

	/// <summary>
	/// Returns a copy of the save's header, built through the copy constructor so the difficulty
	/// conversion applies. Returns null when decompression reports an error or when anything
	/// throws, such as a missing file.
	/// </summary>
	public static GameInfo GetGameInfo(string _filename) { 
		try {
			byte[] filezip = File.ReadAllBytes(_filename);
			int gzres = 0;
			string filestring = Decompress(filezip, ref gzres);
			if (gzres < 0) {
				FTKGameStats.Inst.SendCustomStats("loadError", new Dictionary<string, object> {
				{ "Load", gzres.ToString() },
			});
				return null;
			}
			GameSerialize gs = FullInspector.SerializationHelpers.DeserializeFromContent<GameSerialize, FullInspector.FullSerializerSerializer>(filestring);
			return new GameSerialize.GameInfo(gs.m_GameInfo);
		}
		catch(Exception) {
			return null;
		}
	}

	/// <summary>
	/// The callback is kept in a field because the map loader calls back with a plain Action.
	/// </summary>
	public void DeserializeMapAndStates(uiStartGame.OnLoadGameFinishedDelegate _onFinished) {
		m_LoadCallback = _onFinished;
		// map
		m_Map.Deserialize(OnMapDeserializeFinished);
	}

	/// <summary>
	/// Runs when SerializeGO finishes spawning the map. Map info is computed here and on every
	/// other client, then game states are restored, and only then does the stored callback receive
	/// this object.
	/// </summary>
	public void OnMapDeserializeFinished() {
		GameDefinition.Instance.ComputeMapInfo();
		GameEventManager.Instance.RPCAllButSelf("ComputeMapInfo", null);

		m_GameStates.Deserialize();

		m_LoadCallback(this);
	}

	/// <summary>
	/// Sends the saved current-turn player to all clients including this one, then passes the rest
	/// of the restore and _onFinished to GameLogic.
	/// </summary>
	public void DeserializeFinal(Action _onFinished) {
		GameFlowMC.Instance.RPCAllSelf("SetPlayerCurrentTurn", new object[] { m_GameStates.m_PlayerCurrentTurn });
		GameLogic.Instance.DeserializeFinal(this, _onFinished);
	}

}
