// Commands of save, save-slot info, load, map export, quest markers and the bug form.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Console commands for writing, inspecting and loading save files, exporting the hex map, dropping
/// quest markers and opening the bug form. Each prints its findings to the console.
/// </summary>
public static class MapCommands {
	public static bool Run(Scene _scene, string _cmd, string[] _args) {
		switch (_cmd) {
			// Saves normally; when the second argument is "legacy", the file is then rewritten in
			// the legacy form.
			case "save": Save(_args[0], _args.Length > 1 && _args[1] == "legacy"); return true;
			case "info": Info(_args[0]); return true;
			case "load": Load(_args[0]); return true;
			// Writes game data unless the second argument is "layout".
			case "map": MapExport(_args[0], !(_args.Length > 1 && _args[1] == "layout")); return true;
			case "marker": Marker(_scene, _args); return true;
			case "bugform": BugForm(); return true;
			default: return false;
		}
	}

	static string Land(HexLand _hl) {
		// A land prints as its grid ID, for example "(3,5)".
		return "(" + _hl.m_ID.m_X + "," + _hl.m_ID.m_Y + ")";
	}

	/// <summary>The save's player data, built from the heroes.</summary>
	public static Dictionary<FTKPlayerID, PlayerSerialize> PlayerData() {
		Dictionary<FTKPlayerID, PlayerSerialize> d = new Dictionary<FTKPlayerID, PlayerSerialize>();
		// Keyed by player ID, so of two heroes sharing an ID only the later one is kept.
		foreach (CharacterOverworld cow in FTKHub.Instance.m_CharacterOverworlds) d[cow.m_FTKPlayerID] = new PlayerSerialize(cow);
		return d;
	}

	/// <summary>
	/// A save as an old version wrote it: a legacy difficulty in the header and the old Rules type
	/// stored for GameFlow's m_Rules.
	/// </summary>
	public static void MakeLegacy(string _file) {
		// Reads back a save that already exists at _file and overwrites it in place, so a normal
		// save must come first.
		GameSerialize gs = GameSerialize.GetGameSerialize(_file);
		// The game-flow states are one serialized string inside the save. They are decoded into a
		// name-to-value map so a single entry can be swapped.
		var states = FullInspector.SerializationHelpers.DeserializeFromContent<Dictionary<string, object>, FullInspector.FullSerializerSerializer>(gs.m_GameStates.m_GameFlowStates);
		// The cast throws InvalidCastException unless m_Rules holds a Rules2.
		GameFlow.Rules2 r2 = (GameFlow.Rules2)states["m_Rules"];
		// Only lives and permadeath are carried into the old Rules type.
		GameFlow.Rules old = new GameFlow.Rules { m_Lives = r2.m_Lives, m_PermaDeath = r2.m_PermaDeath };
		states["m_Rules"] = old;
		gs.m_GameStates.m_GameFlowStates = FullInspector.SerializationHelpers.SerializeToContent<Dictionary<string, object>, FullInspector.FullSerializerSerializer>(states);
		// The header gets the fixed difficulty Casual, no difficulty type, the old rules and an
		// empty Rules2.
		gs.m_GameInfo.m_Diff = GridEditor.FTK_gameDifficulty.ID.Casual;
		gs.m_GameInfo.m_DiffType = GameDifficulty.DifficultyType.None;
		gs.m_GameInfo.m_Rules = old;
		gs.m_GameInfo.m_Rules2 = new GameFlow.Rules2();
		// Re-serializes the whole edited object, compresses it and writes it back to the same
		// file.
		File.WriteAllBytes(_file, GameSerialize.Compress(FullInspector.SerializationHelpers.SerializeToContent<GameSerialize, FullInspector.FullSerializerSerializer>(gs)));
	}

	static void Save(string _file, bool _legacy) {
		// Checked before saving so the line can say replaced or saved.
		bool existed = File.Exists(_file);
		GameSerialize.Save(_file, PlayerData(), false);
		if (_legacy) MakeLegacy(_file);
		byte[] b = File.ReadAllBytes(_file);
		// 0x1f followed by 0x8b is the gzip magic number, so "gzip True" means the file starts as
		// gzip data.
		Console.WriteLine((existed ? "replaced " : "saved ") + _file + (_legacy ? " (legacy)" : "") + ": " + b.Length + " bytes, gzip " + (b[0] == 0x1f && b[1] == 0x8b));
		// Reading the file back shows that it parses and what it really holds.
		GameSerialize gs = GameSerialize.GetGameSerialize(_file);
		HexMapSerialize m = gs.m_Map;
		Console.WriteLine("map: " + m.m_BigHexArray.Length + " hexes (" + string.Join(", ", m.m_BigHexArray) + "), " + m.m_BorderHexPosArray.Length + " border hexes, " + m.m_TownInstArray.Length + " towns, mini hexes " + string.Join(", ", m.m_MiniHexArray));
		Console.WriteLine("players: " + string.Join(", ", gs.m_PlayerSerialize.Select(p => p.m_Name + " level " + p.m_Level + " gold " + p.m_Gold)));
		// The game flow is reported as the length of its serialized string, plus the player whose
		// turn was saved.
		Console.WriteLine("game flow: " + gs.m_GameStates.m_GameFlowStates.Length + " chars, current turn " + (gs.m_GameStates.m_PlayerCurrentTurn == null ? "none" : "player " + gs.m_GameStates.m_PlayerCurrentTurn.m_ID));
	}

	static string Rules(GameFlow.Rules2 _r) {
		return "lives " + _r.m_Lives + ", permadeath " + _r.m_PermaDeath + ", difficulty " + _r.m_Difficulty;
	}

	static void Info(string _file) {
		// Reads the header only. Null means the header could not be read, and nothing else is
		// printed.
		GameSerialize.GameInfo gi = GameSerialize.GetGameInfo(_file);
		if (gi == null) {
			Console.WriteLine("info " + _file + ": none could be read");
			return;
		}
		Console.WriteLine("version " + gi.m_Version + ", room '" + gi.m_GameRoomName + "', game " + gi.m_GameType + ", map " + gi.m_GameDefinition);
		Console.WriteLine("legacy difficulty " + gi.m_Diff + ", difficulty type " + gi.m_DiffType);
		// "u" is the universal sortable date pattern. Duration is printed with one decimal.
		Console.WriteLine("saved " + gi.m_SaveTime.ToString("u") + ", day " + gi.m_GameDay + ", duration " + gi.m_Duration.ToString("0.0") + "s, time of day " + gi.m_TOD);
		// The three played-with arrays are read at the same index, one line per player.
		for (int i = 0; i < gi.m_PlayedWith.Length; i++)
			Console.WriteLine("played with " + gi.m_PlayedWith[i] + ", " + gi.m_PlayedWithClass[i] + ", level " + gi.m_PlayedWithLevel[i]);
		Console.WriteLine("rules: " + Rules(gi.m_Rules2));
		Console.WriteLine("autosave " + gi.m_IsAutoSave + ", seed " + gi.m_MapGenSeed);
	}

	/// <summary>Loads as the menu does: frames run until the load callback, then DeserializeFinal.</summary>
	public static GameSerialize LoadGame(string _file) {
		GameSerialize loaded = null;
		// Load reports through a callback, so frames run until it fires. The final step is started
		// next, and whether its callback has fired by the print is reported, not waited for.
		GameSerialize.Load(_file, gs => loaded = gs);
		Host.RunUntil(() => loaded != null);
		bool done = false;
		loaded.DeserializeFinal(() => done = true);
		// Time.frameCount counts frames since start, not only the frames this load took.
		Console.WriteLine("load callback after " + Time.frameCount + " frames, final step done " + done);
		return loaded;
	}

	static void Load(string _file) {
		// Printed before loading so hex count, chaos, day and seed can be compared with the lines
		// after.
		Console.WriteLine("before: " + GameFlowMC.Instance.m_HexInfos.Count + " hexes, chaos " + GameFlow.Instance.m_Chaos + ", day " + GameFlow.Instance.CurrentGameDay + ", seed " + GameLogic.Instance.m_MapGenRandomSeed);
		LoadGame(_file);
		GameFlowMC mc = GameFlowMC.Instance;
		foreach (HexInfo hi in mc.m_HexInfos)
			Console.WriteLine("hex " + hi.name + " at " + hi.transform.position + " realm " + hi.m_Realm + " revealed " + string.Join("", hi.GetHexLandRevealArray()) + (hi.m_TownHexLand == null ? "" : ", town on " + Land(hi.m_TownHexLand) + ": " + hi.m_TownHexLand.GetPOI().name));
		Console.WriteLine("border hexes: " + string.Join(", ", mc.m_BorderHexInfos.Select(b => b.transform.position + " rot " + b.transform.rotation.eulerAngles.y)));
		foreach (KeyValuePair<MiniHexInfo.MiniHexType, List<MiniHexInfo>> kv in GameLogic.Instance.m_MiniHexList)
			Console.WriteLine(kv.Key + ": " + string.Join(", ", kv.Value.Select(m => m.name + " on " + Land(m.m_HexLand) + " value " + m.GetPOIDisplayValue())));
		Console.WriteLine("map marker " + (FTKHub.Instance.m_Marker ? "spawned" : "missing") + ", map ready " + mc.m_IsMapReady + ", current turn " + (mc.m_PlayerCurrentTurn == null ? "none" : "player " + mc.m_PlayerCurrentTurn.m_ID));
		GameFlow gf = GameFlow.Instance;
		// The runtime type name shows which rules type the game flow holds once loading is done.
		Console.WriteLine("game flow: rules (" + gf.m_Rules.GetType().Name + ") " + Rules(gf.m_Rules) + "; difficulty " + gf.m_GameDifficultyType + ", day " + gf.CurrentGameDay + ", chaos " + gf.m_Chaos + ", life pool " + gf.m_LifePool);
		Console.WriteLine("duration " + GameLogic.Instance.m_Duration.ToString("0.0") + "s, seed " + GameLogic.Instance.m_MapGenRandomSeed);
		foreach (CharacterOverworld cow in FTKHub.Instance.m_CharacterOverworlds)
			Console.WriteLine("hero " + cow.m_CharacterStats.m_CharacterName + " level " + cow.m_CharacterStats.m_PlayerLevel + " gold " + cow.m_CharacterStats.m_Gold);
	}

	static string State(string _s) {
		// An empty state prints "(empty)". Any other prints its length, for example "12 chars".
		return _s == "" ? "(empty)" : _s.Length + " chars";
	}

	static void MapExport(string _file, bool _withGameData) {
		HexMapSerialize.Save(_file, _withGameData);
		// The map file is read back as plain text, with no decompression step, unlike a game save.
		HexMapSerialize m = FullInspector.SerializationHelpers.DeserializeFromContent<HexMapSerialize, FullInspector.FullSerializerSerializer>(File.ReadAllText(_file));
		Console.WriteLine("map " + _file + (_withGameData ? " with game data" : " layout only") + ": " + m.m_BigHexArray.Length + " hexes, " + m.m_BorderHexPosArray.Length + " border hexes, " + m.m_TownInstArray.Length + " towns");
		Console.WriteLine("town state: " + string.Join(", ", m.m_TownStateDataArray.Select(State)));
		for (int i = 0; i < m.m_MiniHexArray.Length; i++)
			Console.WriteLine("mini hex " + m.m_MiniHexArray[i] + " on (" + m.m_MiniHexInstArray[i][1] + "," + m.m_MiniHexInstArray[i][2] + ") state " + State(m.m_MiniHexStateDataArray[i]));
	}

	static HexLand PoiLand(MiniHexInfo.MiniHexType _type) {
		// Takes the first POI of the type; this throws when the map has none.
		return GameLogic.Instance.GetPOIList(_type)[0].m_HexLand;
	}

	/// <summary>Frames run while the marker drops; its canvas height is printed every few frames.</summary>
	public static int DropUntilLanded(uiQuestMarker _m) {
		List<string> path = new List<string>();
		int frames = 0;
		// Capped at 300 frames, so a marker that never lands still returns, and landed then prints
		// False.
		while (!_m.m_MarkerLanded && frames < 300) {
			// Samples the canvas height every fourth frame (0, 4, 8, ...) with one decimal.
			if (frames % 4 == 0) path.Add(_m.transform.localPosition.y.ToString("0.0"));
			Host.RunFrame();
			frames++;
		}
		Console.WriteLine("dropped " + frames + " frames, canvas y " + string.Join(" > ", path) + "; landed " + _m.m_MarkerLanded + " under " + _m.transform.parent.name);
		return frames;
	}

	static void Marker(Scene _s, string[] _args) {
		uiQuestMarkerManager qm = uiQuestMarkerManager.Instance;
		string sub = _args.Length > 0 ? _args[0] : "quest";
		// Subcommands that act on an existing quest marker first create one with a plain quest
		// command when none exists.
		if (_s.m_QuestMarker == null && sub != "quest" && sub != "ping" && sub != "boat") Marker(_s, new[] { "quest" });
		switch (sub) {
			case "quest":
				// The flags may follow quest in any order.
				bool timer = _args.Contains("timer"), hidden = _args.Contains("hidden"), disabled = _args.Contains("disabled");
				MiniHexInfo enemy = GameLogic.Instance.GetPOIList(MiniHexInfo.MiniHexType.Enemy)[0];
				_s.m_Holder = qm.CreateHolder(enemy.m_HexLand, timer);
				// Set before Assign, and printed after the drop to show whether it is still set.
				MessageCoordinator.gWaitForMarker = true;
				_s.m_QuestMarker = qm.Assign(enemy, _s.m_Holder, hidden, !disabled);
				Console.WriteLine("quest marker on " + Land(enemy.m_HexLand) + " (" + enemy.name + "), holder " + _s.m_Holder.GetType().Name + ", image shown " + _s.m_QuestMarker.m_RawImage.enabled + ", active " + _s.m_QuestMarker.gameObject.activeSelf + ", head height " + _s.m_QuestMarker.m_TopHeadHeight + ", cell " + _s.m_QuestMarker.GetComponent<RectTransform>().sizeDelta);
				DropUntilLanded(_s.m_QuestMarker);
				Console.WriteLine("holder count " + _s.m_Holder.m_MarkerCount + ", dialog waiting for marker " + MessageCoordinator.gWaitForMarker);
				break;
			case "ping":
				uiMarkerHolder h = qm.CreateHolder(PoiLand(MiniHexInfo.MiniHexType.Town));
				// The ping marker is not kept in the scene, so later subcommands never act on it.
				uiQuestMarker ping = qm.Assign(h);
				Console.WriteLine("ping marker on " + Land(h.m_HexLand) + ", head height " + ping.m_TopHeadHeight);
				DropUntilLanded(ping);
				Console.WriteLine("holder count " + h.m_MarkerCount);
				break;
			case "move":
			case "same":
				uiMarkerHolder to = sub == "same" ? _s.m_Holder : qm.CreateHolder(PoiLand(MiniHexInfo.MiniHexType.Poison));
				uiMarkerHolder from = _s.m_Holder;
				// Reset so DropUntilLanded waits for the new drop instead of returning at once.
				_s.m_QuestMarker.m_MarkerLanded = false;
				_s.m_QuestMarker.SetMarker(to);
				Console.WriteLine("SetMarker onto " + (sub == "same" ? "the same holder" : "holder on " + Land(to.m_HexLand)) + ", head height " + _s.m_QuestMarker.m_TopHeadHeight);
				DropUntilLanded(_s.m_QuestMarker);
				Console.WriteLine("old holder count " + from.m_MarkerCount + ", new holder count " + to.m_MarkerCount);
				// The old holder is kept as m_OtherHolder, and the new one becomes m_Holder, which
				// remove and click use later.
				_s.m_OtherHolder = from;
				_s.m_Holder = to;
				break;
			case "remove":
				_s.m_QuestMarker.RemoveFromMarkerHolder(_s.m_Holder);
				Console.WriteLine("removed: parent " + (_s.m_QuestMarker.transform.parent == null ? "none" : _s.m_QuestMarker.transform.parent.name) + ", holder count " + _s.m_Holder.m_MarkerCount);
				break;
			case "click":
				_s.m_QuestMarker.OnClick();
				Console.WriteLine("camera follows " + RtsCamera.Instance.m_FollowPosition + " (" + RtsCamera.Instance.m_IsFollowing + "), marker holder at " + _s.m_QuestMarker.m_MarkerHolder.GetWorldPos());
				break;
			case "boat":
				uiBoatHealthOW bar = Scene.Make<uiBoatHealthOW>("BoatHealth");
				// Activated before being attached, so the attach sees an active bar.
				bar.gameObject.SetActive(true);
				qm.AttachBoatHealth(bar);
				Console.WriteLine("boat health bar under " + bar.transform.parent.name + ", scale " + bar.transform.localScale);
				break;
			default:
				Console.WriteLine("marker: quest [timer] [hidden] [disabled] | ping | move | same | remove | click | boat");
				break;
		}
	}

	/// <summary>With a system dialog open the form is asked for twice; it opens once the dialog closes.</summary>
	public static int BugForm() {
		uiSystemDialog d = uiSystemDialog.Instance;
		// Opens the dialog root so both requests below are made while a system dialog is open.
		d.m_DialogRoot.gameObject.SetActive(true);
		int opened = 0;
		SerializeGO.Instance.ShowBugForm(() => opened++);
		// Asked twice, so the later counts show whether a second request adds a second form or
		// callback.
		SerializeGO.Instance.ShowBugForm(() => opened++);
		Host.RunFrames(30);
		Console.WriteLine("dialog open for 1s: form created " + (d.m_BugForm != null) + ", callbacks " + opened);
		d.m_DialogRoot.gameObject.SetActive(false);
		// Waits up to 60 frames for any callback, then 30 more before reporting.
		Host.RunUntil(() => opened > 0, 60);
		Host.RunFrames(30);
		// Forms are counted as the dialog's children less one.
		Console.WriteLine("dialog closed: form created " + (d.m_BugForm != null) + ", shown " + (d.m_BugForm != null && d.m_BugForm.activeSelf) + ", forms under dialog " + (d.transform.childCount - 1) + ", callbacks " + opened);
		return opened;
	}
}
