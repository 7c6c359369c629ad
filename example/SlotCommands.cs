// Commands of the slots: the slot preview, the encourage/distract/royal-droll checks and
// the three kinds of slot outcome, each printed as what changed in the scene.
using System;
using System.Collections.Generic;
using GridEditor;
using UnityEngine;

public static class SlotCommands {
	public static bool Run(Scene _scene, string _cmd, string[] _args) {
		switch (_cmd) {
			case "slots": Slots(_args); return true;
			case "encourage": Encourage(_scene, _args); return true;
			case "distract": Distract(_scene, _args); return true;
			case "droll": Droll(_args); return true;
			case "outcome": Outcome(_scene, _args); return true;
			case "event": Event(_scene, _args); return true;
			case "dungeon": Dungeon(_scene, _args); return true;
			default: return false;
		}
	}

	static bool Has(string[] _args, string _word) {
		return Array.IndexOf(_args, _word) >= 0;
	}

	static void Slots(string[] _args) {
		SlotControl ss = FTKUI.Instance.m_PlayerSlots;
		if (_args[0] == "reset") ss.ResetSlots();
		else ss.SetPreSlotRoll(int.Parse(_args[0]), int.Parse(_args[1]), "strength", Has(_args, "dead"), true);
		Console.WriteLine("slot row: " + (ss.m_SlotParent.activeSelf ? "shown" : "hidden"));
		for (int i = 0; i < ss.m_Slots.Length; i++) {
			SlotProperty sp = ss.m_Slots[i];
			string s = "slot " + i + ": " + (sp.gameObject.activeSelf ? "shown" : "hidden");
			if (sp.gameObject.activeSelf && _args[0] != "reset") {
				s += sp.m_Skipped ? ", skipped" : ", rolled";
				if (sp.m_DeadSlot) s += ", dead-slot preview";
				s += ", sound " + (sp.m_SoundPlayed == null ? "none" : sp.m_SoundPlayed == ss.m_SlotSuccessSoundID ? "success" : "fail");
			}
			else if (sp.m_result.sprite == ss.m_SlotBlank) s += ", blank";
			Console.WriteLine(s);
		}
		Console.WriteLine("legend: " + (uiSlotLegend.Instance.m_LegendOn ? "on" : "disengaged"));
	}

	static List<CharacterDummy> AllDummies(Scene _scene) {
		List<CharacterDummy> all = new List<CharacterDummy> { _scene.m_Hero1.m_CurrentDummy, _scene.m_Hero2.m_CurrentDummy };
		all.AddRange(_scene.m_Enemies);
		return all;
	}

	static void Checks(Scene _scene, string _what, int _n, Func<bool> _check) {
		List<CharacterDummy> all = AllDummies(_scene);
		int[] played = all.ConvertAll(d => d.m_AbilityEvents.Count).ToArray();
		int hits = 0;
		for (int i = 0; i < _n; i++) if (_check()) hits++;
		Console.WriteLine(_what + ": " + hits + " of " + _n);
		for (int i = 0; i < all.Count; i++) {
			int n = all[i].m_AbilityEvents.Count - played[i];
			if (n > 0) Console.WriteLine("  " + all[i].name + " played " + n + "x " + all[i].m_AbilityEvents[played[i]]);
		}
	}

	/// <summary>encourage N [enemy]: the first hero (or the goblin) attacks N times.</summary>
	static void Encourage(Scene _scene, string[] _args) {
		CharacterDummy attacker = Has(_args, "enemy") ? _scene.m_Enemies[0] : _scene.m_Hero1.m_CurrentDummy;
		Console.WriteLine("attacker: " + attacker.name);
		Checks(_scene, "encouraged", int.Parse(_args[0]), () => FTKUI.Instance.m_PlayerSlots.DidAttackerGetEncouragedSlot(attacker));
	}

	/// <summary>
	/// distract N SLOTS [focus | enemy ID]: the first hero attacks the current enemy (after focusing
	/// one slot), or the enemy ID attacks the first hero.
	/// </summary>
	static void Distract(Scene _scene, string[] _args) {
		CharacterDummy attacker = _scene.m_Hero1.m_CurrentDummy, victim = EncounterSession.Instance.GetCurrentEnemy();
		if (Has(_args, "enemy")) {
			attacker = _scene.m_Enemies.Find(e => e.m_EnemyCombat.m_ID.ToString() == _args[Array.IndexOf(_args, "enemy") + 1]);
			victim = _scene.m_Hero1.m_CurrentDummy;
		}
		if (Has(_args, "focus")) _scene.m_Hero1.m_CharacterStats.SpentFocus = 1;
		Console.WriteLine("attacker: " + attacker.name + ", victim: " + victim.name);
		int slots = int.Parse(_args[1]);
		Checks(_scene, "distracted", int.Parse(_args[0]), () => FTKUI.Instance.m_PlayerSlots.DidAttackerGetDistractedSlot(attacker, victim, slots));
	}

	/// <summary>droll [haunt] [overworld]: with the Royal Droll haunting, in or out of a fight.</summary>
	static void Droll(string[] _args) {
		HauntManager.gRoyalDrollActive = Has(_args, "haunt");
		EncounterSession.Instance.m_IsInCombat = !Has(_args, "overworld");
		Console.WriteLine("royal droll took the slot: " + (FTKUI.Instance.m_PlayerSlots.DidRoyalDrollTakeSlot() ? "yes" : "no"));
	}

	/// <summary>
	/// The scene as the words after the outcome ask: notowner, poi (the first hero in the dungeon),
	/// aboard (on the boat), respawn (the second hero waits to respawn), immune (the first hero to
	/// death), overworld (no fight shown), trap, and chaos=N, gold=N, ship=N, room=N.
	/// </summary>
	static void Setup(Scene _scene, string[] _args) {
		CharacterOverworld h = _scene.m_Hero1;
		if (Has(_args, "notowner")) h.m_OwnerID = 2;
		if (Has(_args, "poi")) h.SnapTo(_scene.m_Dungeon.m_HexLand);
		if (Has(_args, "aboard")) h.SnapTo(_scene.m_Boat.m_HexLand);
		if (Has(_args, "respawn")) _scene.m_Hero2.m_WaitForRespawn = true;
		if (Has(_args, "immune")) h.m_CharacterStats.m_Immunities.Add(ProficiencyBase.Category.Death);
		if (Has(_args, "overworld")) OverlayCamera.Instance.gameObject.SetActive(false);
		if (Has(_args, "trap")) _scene.m_Dungeon.m_EncounterType = MiniHexDungeon.EncounterType.Trap1;
		foreach (string a in _args) {
			string[] kv = a.Split('=');
			if (kv.Length != 2) continue;
			int v = int.Parse(kv[1]);
			if (kv[0] == "chaos") GameFlow.Instance.m_Chaos = v;
			else if (kv[0] == "gold") h.m_CharacterStats.m_Gold = v;
			else if (kv[0] == "ship") _scene.m_Boat.m_Health = v;
			else if (kv[0] == "room") _scene.m_Dungeon.m_CurrentRoom = v;
		}
	}

	static string List<T>(List<T> _list) {
		return _list.Count == 0 ? "-" : string.Join(",", _list);
	}

	static Dictionary<string, string> State(Scene _scene) {
		Dictionary<string, string> st = new Dictionary<string, string>();
		st["chaos"] = GameFlow.Instance.m_Chaos + " (queued chaos events " + GameLogic.Instance.m_EventQueue.Count + ")";
		st["life pool"] = GameFlow.Instance.m_LifePool.ToString();
		foreach (CharacterOverworld cow in new[] { _scene.m_Hero1, _scene.m_Hero2 }) {
			CharacterStats cs = cow.m_CharacterStats;
			string n = cow.name + " ";
			st[n + "health"] = cs.m_HealthCurrent + "/" + cs.m_HealthMax + (cow.m_WaitForRespawn ? " waiting to respawn" : "") + " (last damage " + cs.m_LastDamageType + ")";
			st[n + "level"] = cs.m_PlayerLevel + " xp " + cs.m_XP;
			st[n + "focus"] = cs.m_FocusPoints + "/" + cs.MaxFocus + " spent " + cs.SpentFocus;
			st[n + "gold"] = cs.m_Gold.ToString();
			st[n + "curses"] = List(cs.m_Curses);
			st[n + "poison"] = cs.m_Poison.ToString();
			st[n + "items"] = "belt " + List(cs.m_BeltItems) + " pack " + List(cs.m_PackItems) + " equipped " + List(cs.m_EquippedItems);
			st[n + "skip turns"] = cs.m_SkipTurns.ToString();
			st[n + "movement"] = cs.m_Movement.ToString();
			st[n + "hex"] = cow.m_HexLand.m_ID.m_X + "," + cow.m_HexLand.m_ID.m_Y + " " + cow.m_HexLand.m_HexInfo.m_Realm;
			st[n + "focus fx"] = cow.m_CurrentDummy.m_DummyFX.m_FocusFXOn ? "on" : "off";
		}
		st["ship"] = "health " + _scene.m_Boat.m_Health + (_scene.m_Boat.m_Broken ? " broken" : "");
		st["dungeon"] = "room " + _scene.m_Dungeon.m_CurrentRoom + " of " + List(_scene.m_Dungeon.m_Rooms);
		st["in combat"] = EncounterSession.Instance.m_IsInCombat.ToString();
		return st;
	}

	static int[] HudCounts(Scene _scene) {
		List<int> c = new List<int> { _scene.m_Hero1.m_HudTexts.Count, _scene.m_Hero2.m_HudTexts.Count };
		foreach (CharacterDummy d in AllDummies(_scene)) c.Add(d.m_HudTexts.Count);
		return c.ToArray();
	}

	/// <summary>Runs _apply and prints every part of the scene it changed, the HUD texts and the encounter flow it gave.</summary>
	static void Apply(Scene _scene, Action _apply) {
		Dictionary<string, string> before = State(_scene);
		int[] huds = HudCounts(_scene);
		int flow = EncounterSessionMC.Instance.m_Flow.Count;
		Host.LogEnabled = true;
		_apply();
		Host.LogEnabled = false;
		bool changed = false;
		foreach (KeyValuePair<string, string> kv in State(_scene)) {
			if (before[kv.Key] == kv.Value) continue;
			Console.WriteLine(kv.Key + ": " + before[kv.Key] + " -> " + kv.Value);
			changed = true;
		}
		if (!changed) Console.WriteLine("nothing changed");
		List<string> hud = new List<string>();
		List<List<string>> lists = new List<List<string>> { _scene.m_Hero1.m_HudTexts, _scene.m_Hero2.m_HudTexts };
		List<string> names = new List<string> { _scene.m_Hero1.name, _scene.m_Hero2.name };
		foreach (CharacterDummy d in AllDummies(_scene)) {
			lists.Add(d.m_HudTexts);
			names.Add(d.name);
		}
		for (int i = 0; i < lists.Count; i++) {
			for (int j = huds[i]; j < lists[i].Count; j++) hud.Add(names[i] + " \"" + lists[i][j] + "\"");
		}
		Console.WriteLine("HUD: " + (hud.Count == 0 ? "none" : string.Join("; ", hud)));
		List<string> steps = EncounterSessionMC.Instance.m_Flow.GetRange(flow, EncounterSessionMC.Instance.m_Flow.Count - flow);
		if (steps.Count > 0) Console.WriteLine("encounter flow: " + string.Join("; ", steps));
	}

	static uiSlotLegend.SlotOutput Output(string[] _args) {
		uiSlotLegend.SlotOutput o = new uiSlotLegend.SlotOutput { m_Meaning = (FTK_slotOutputMeaning.ID)Enum.Parse(typeof(FTK_slotOutputMeaning.ID), _args[0]) };
		int v;
		if (_args.Length > 1 && int.TryParse(_args[1], out v)) o.m_Value = v;
		return o;
	}

	/// <summary>outcome MEANING [VALUE] [setup words]: a quick slot outcome for the first hero.</summary>
	static void Outcome(Scene _scene, string[] _args) {
		Setup(_scene, _args);
		uiSlotLegend.SlotOutput o = Output(_args);
		Apply(_scene, () => FTKUI.Instance.m_PlayerSlots.ApplyQuickSlotOutputMeaning(_scene.m_Hero1, o));
	}

	/// <summary>event MEANING [setup words]: an overworld event outcome of the mini encounter for the first hero.</summary>
	static void Event(Scene _scene, string[] _args) {
		Setup(_scene, _args);
		uiSlotLegend.SlotOutput o = Output(_args);
		bool ran = false;
		int flow = _scene.m_PanelEvents.Count;
		Apply(_scene, () => FTKUI.Instance.m_PlayerSlots.ApplyOverWorldEventSlotOutputMeaning(_scene.m_Panel, _scene.m_Encounter, o, _scene.m_Hero1, new ContinueFSM(() => ran = true)));
		Console.WriteLine("panel flow: " + List(_scene.m_PanelEvents.GetRange(flow, _scene.m_PanelEvents.Count - flow)));
		Console.WriteLine("local callback ran: " + (ran ? "yes" : "no"));
	}

	/// <summary>
	/// dungeon MEANING [VALUE] [setup words]: a dungeon outcome for the first hero, both heroes inside;
	/// dungeon finished pass|fail: the roll's end.
	/// </summary>
	static void Dungeon(Scene _scene, string[] _args) {
		_scene.EnterDungeon();
		Setup(_scene, _args);
		if (_args[0] == "finished") {
			uiSlotLegend.SlotOutput f = new uiSlotLegend.SlotOutput { m_Passed = _args[1] == "pass" };
			Apply(_scene, () => FTKUI.Instance.m_PlayerSlots.FinishedDungeonEncounter(f, _scene.m_Hero1));
			return;
		}
		uiSlotLegend.SlotOutput o = Output(_args);
		Console.WriteLine("encounter: " + _scene.m_Dungeon.m_EncounterType + ", room " + _scene.m_Dungeon.GetDBEntry().m_ID);
		Apply(_scene, () => FTKUI.Instance.m_PlayerSlots.ApplyDungeonEventSlotOutputMeaning(o, _scene.m_Hero1));
		Console.WriteLine("output value now " + o.m_Value);
	}
}
