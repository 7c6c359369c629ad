// Commands of a fight: the battle buttons of a turn, the action info, focus, the
// actions and cheats, keys and mouse in a turn, and the quick-item button. `set` arranges the
// fight the way play would have left it (a wet hero, a frozen enemy, spent focus, ...).
using System;
using System.Collections.Generic;
using System.Linq;
using GridEditor;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Routes the combat console commands to handlers that drive the battle UI and print what changed.
/// Every handler acts on the hero returned by Cow.
/// </summary>
public static class CombatCommands {
	/// <summary>
	/// Returns true when _cmd belongs here and was run, and false so the caller can try another
	/// command table. Arguments are indexed without checks, so a command such as give with no
	/// argument throws IndexOutOfRangeException.
	/// </summary>
	public static bool Run(Scene _scene, string _cmd, string[] _args) {
		switch (_cmd) {
			case "combat": Combat(_scene, _args); return true;
			case "give": Give(_scene, _args[0]); return true;
			case "set": Set(_scene, _args); return true;
			case "hover": Hover(_scene, _args[0]); return true;
			// The focus command interrupts only when the first argument is exactly "interrupt".
			// Any other argument, or none, lets the animation play out.
			case "focus": Focus(_scene, _args.Length > 0 && _args[0] == "interrupt"); return true;
			// With no arguments this presses the quick-item button that the last quickitem command
			// set up. With arguments it presses the named battle button.
			case "click": if (_args.Length == 0) QuickClick(_scene); else Click(_scene, _args); return true;
			case "cheat": Cheat(_scene, _args[0]); return true;
			// Presses the named input, runs one frame so the press is handled, then prints focus,
			// turn and inventory state.
			case "key": Host.PressButton(_args[0]); Host.RunFrame(); PrintState(_scene); return true;
			case "mouse": Mouse(_scene, float.Parse(_args[0]), float.Parse(_args[1])); return true;
			case "quickitem": QuickItem(_scene, _args); return true;
			// Select and deselect hand the quick-item button fresh pointer events directly, then
			// print its highlight and item card.
			case "select": _scene.m_QuickItem.OnPointerEnter(new PointerEventData()); PrintQuick(_scene); return true;
			case "deselect": _scene.m_QuickItem.OnPointerExit(new PointerEventData()); PrintQuick(_scene); return true;
			default: return false;
		}
	}

	/// <summary>
	/// Read anew from GameLogic on every access, so a hero chosen by the combat command takes
	/// effect at once.
	/// </summary>
	static CharacterOverworld Cow { get { return GameLogic.Instance.GetCurrentCombatCOW(); } }

	static CharacterOverworld Hero(Scene _scene, string _name) {
		// Matches the hero by object name, ignoring case. First throws InvalidOperationException
		// when no hero matches, so a misspelt name aborts the command.
		return FTKHub.Instance.m_CharacterOverworlds.First(c => c.name.Equals(_name, StringComparison.OrdinalIgnoreCase));
	}

	/// <summary>The proficiency buttons made from the template for the weapon held.</summary>
	public static List<uiBattleButton> ProfButtons(Scene _scene) {
		// Every uiBattleButton beside the master template in its parent row counts, except the
		// master itself.
		Transform row = _scene.m_Stance.m_ProficiencyButtonMaster.transform.parent;
		List<uiBattleButton> l = new List<uiBattleButton>();
		for (int i = 0; i < row.childCount; i++) {
			uiBattleButton b = row.GetChild(i).GetComponent<uiBattleButton>();
			// The Unity bool test also drops children whose component is missing or destroyed.
			if (b && b != _scene.m_Stance.m_ProficiencyButtonMaster) l.Add(b);
		}
		return l;
	}

	static List<uiBattleButton> Buttons(Scene _scene) {
		uiBattleStanceButtons sb = _scene.m_Stance;
		// The fixed buttons come first in a set order, then the proficiency buttons in row order.
		// Both PrintButtons and Find walk this list.
		return new List<uiBattleButton> { sb.m_FleeButton, sb.m_EquipWeaponButton, sb.m_PartyHealButton, sb.m_AttackButton, sb.m_ShieldTauntButton, sb.m_ReloadButton }.Concat(ProfButtons(_scene)).ToList();
	}

	/// <summary>A proficiency button goes by its proficiency (its image), the others by their type.</summary>
	static string Name(Component _c) {
		if (_c == null) return "none";
		uiBattleButton b = _c.GetComponent<uiBattleButton>();
		if (!b) return _c.name;
		// All proficiency buttons share one type, so the sprite name tells them apart. Find
		// compares against this same string, so click and hover take a sprite name for a
		// proficiency button and a type name such as attack for the others.
		return b.m_ButtonType == uiBattleButton.BattleButtonType.proficiency ? b.GetComponent<Image>().sprite.name : b.m_ButtonType.ToString();
	}

	static uiBattleButton Find(Scene _scene, string _name) {
		// First match wins. Of two proficiency buttons with the same sprite name, only the first
		// can be reached.
		uiBattleButton b = Buttons(_scene).FirstOrDefault(x => Name(x) == _name);
		if (b == null) throw new ArgumentException("no button " + _name);
		return b;
	}

	static void Combat(Scene _scene, string[] _args) {
		// Without an argument the current combat hero is kept. With one, the hero is replaced
		// before Initialize, so the buttons are built for that hero.
		if (_args.Length > 0) GameLogic.Instance.m_CurrentCombatCOW = Hero(_scene, _args[0]);
		_scene.m_Stance.Initialize();
		Console.WriteLine("turn of " + Cow.name + " holding " + Cow.m_WeaponID);
		PrintButtons(_scene);
	}

	static void PrintButtons(Scene _scene) {
		uiBattleStanceButtons sb = _scene.m_Stance;
		// An inactive m_DisplayRoot hides the whole row, whatever each button's own activeSelf
		// says below.
		Console.WriteLine("buttons: " + (sb.m_DisplayRoot.activeSelf ? "on" : "off"));
		foreach (uiBattleButton b in Buttons(_scene)) {
			string kind = b.m_ButtonType == uiBattleButton.BattleButtonType.proficiency ? " (proficiency)" : "";
			// Each button has three states: hidden when its own object is inactive, shown, or
			// shown while its Button is not interactable.
			Console.WriteLine("  " + Name(b) + kind + ": " + (!b.gameObject.activeSelf ? "hidden" : b.m_Button.interactable ? "shown" : "shown, not interactable"));
		}
		// Lists the gamepad navigation order and the first selection. Name prints "none" for a
		// null entry.
		Console.WriteLine("gamepad: " + string.Join(", ", sb.m_InputFocus.m_Selectables.Select(Name)));
		Console.WriteLine("first selected: " + Name(sb.m_InputFocus.m_FirstSelected));
	}

	/// <summary>The item goes into the pack during the turn; the buttons are rebuilt on the next frame.</summary>
	static void Give(Scene _scene, string _item) {
		// Enum.Parse here is case-sensitive and throws ArgumentException for an unknown item name.
		Cow.m_CharacterStats.AddItem((FTK_itembase.ID)Enum.Parse(typeof(FTK_itembase.ID), _item));
		// Read before any frame has run, so this line shows the button as it was before the item
		// arrived.
		Console.WriteLine("same frame, equipweapon: " + (_scene.m_Stance.m_EquipWeaponButton.gameObject.activeSelf ? "shown" : "hidden"));
		Host.RunFrame();
		Console.WriteLine("next frame:");
		PrintButtons(_scene);
	}

	static void Set(Scene _scene, string[] _args) {
		// The optional second argument is the number used by spent, focus, ammo, skill, health,
		// dead and target. It defaults to 0, and the other keys ignore it.
		int n = _args.Length > 1 ? int.Parse(_args[1]) : 0;
		switch (_args[0]) {
			case "wet": Cow.GetCombatDummy().Wet = true; break;
			case "frozen": EncounterSession.Instance.GetCurrentEnemy().Frozen = true; break;
			case "elite": Cow.m_CharacterStats.m_CharacterSkills.m_Flee = true; break;
			case "spent": Cow.m_CharacterStats.SpentFocus = n; break;
			case "focus": Cow.m_CharacterStats.m_FocusPoints = n; break;
			case "ammo": Cow.GetCurrentDummy().m_CurrentAmmo = n; break;
			// Takes a percentage: 75 gives 75/100f = 0.75 for every skill from index 1 up. Index 0
			// is left as it was.
			case "skill": for (int i = 1; i < Cow.m_CharacterStats.m_Skills.Length; i++) Cow.m_CharacterStats.m_Skills[i] = n / 100f; break;
			// Sets the health of every hero, not only the current one.
			case "health": foreach (CharacterOverworld c in FTKHub.Instance.m_CharacterOverworlds) c.m_CharacterStats.m_HealthCurrent = n; break;
			// Leaves only the current hero marked in combat and takes every other hero out.
			case "solo": foreach (CharacterOverworld c in FTKHub.Instance.m_CharacterOverworlds) c.m_CharacterStats.m_IsInCombat = c == Cow; break;
			// Indexes m_Enemies directly, so an n past the last enemy throws.
			case "dead": _scene.m_Enemies[n].m_IsAlive = false; break;
			case "target": _scene.m_Stance.SelectEnemyDummy(_scene.m_Enemies[n].FID); break;
			case "vote": EncounterSession.Instance.m_VoteType = EncounterSessionMC.VoteType.Fight; break;
			case "inventory": uiPlayerInventory.Instance.m_StatsRoot.gameObject.SetActive(true); break;
			case "options": uiOptionsMenu.Instance.m_MainOptions.gameObject.SetActive(true); break;
			case "tutorial": FTKHelp.FTKTutorial.Instance.m_CurrentFlasher = new GameObject("Flasher"); break;
			// Unknown keys throw before the confirmation line, so "set ..." is printed only when
			// something was set.
			default: throw new ArgumentException("nothing to set: " + _args[0]);
		}
		Console.WriteLine("set " + string.Join(" ", _args));
	}

	static void PrintPreview() {
		SlotControl ss = FTKUI.Instance.m_PlayerSlots;
		// Only slots whose objects are active count as the preview. Among them, m_Skipped marks
		// the ones reported as focused.
		List<SlotProperty> shown = ss.m_Slots.Where(s => s.gameObject.activeSelf).ToList();
		// Reports no preview when the slot row itself is inactive, even if slots inside it are
		// still active.
		if (!ss.m_SlotParent.activeSelf || shown.Count == 0) Console.WriteLine("preview: none");
		else Console.WriteLine("preview: " + shown.Count + " slots of " + shown[0].m_SlotName + ", " + shown.Count(s => s.m_Skipped) + " focused");
		Console.WriteLine("focus offered: " + (uiToolTipFocusable.gCanFocus ? "yes" : "no"));
	}

	static void Hover(Scene _scene, string _button) {
		uiBattleStanceButtons sb = _scene.m_Stance;
		// Fills the title, info panel and slot preview for the found button. These are read
		// straight after, with no frame in between.
		sb.DisplayBattleActionInfo(Find(_scene, _button), true);
		uiBattleButtonInfoPanel p = sb.m_InfoPanel;
		Console.WriteLine("title: " + sb.m_BattleActionDisplay.text);
		Console.WriteLine("description: " + p.m_Description[0].text + " | " + p.m_Description[1].text);
		// A hidden damage or accuracy root prints "-" instead of whatever text is left in it.
		Console.WriteLine("damage: " + (p.m_DMGRoot.activeSelf ? p.m_DamageValue.text : "-"));
		Console.WriteLine("accuracy: " + (p.m_ACCRoot.activeSelf ? p.m_ACCValue.text : "-"));
		PrintPreview();
		Console.WriteLine("target: " + EncounterSession.Instance.GetCurrentEnemy().name + " (" + Cow.m_CurrentDummy.m_TargetType + ")");
	}

	static void Focus(Scene _scene, bool _interrupt) {
		uiBattleStanceButtons sb = _scene.m_Stance;
		CharacterStats cs = Cow.m_CharacterStats;
		// Requests focus on the action profile's button. If the stance refuses, m_Focusing stays
		// false and no frame runs.
		sb.FocusSlot(sb.m_CombatActionProfile.m_Button);
		if (!sb.m_Focusing) Console.WriteLine("focus refused");
		else {
			// The interrupt comes right after the request, before any frame has run.
			if (_interrupt) Cow.m_UIPlayMainHud.InterruptFocusAnim();
			int frames = 0;
			// Counts frames until the stance clears m_Focusing, so the printed number is the
			// animation's length in frames.
			while (sb.m_Focusing) {
				Host.RunFrame();
				frames++;
			}
			Console.WriteLine("focus animation: " + frames + " frames" + (_interrupt ? ", interrupted" : ""));
		}
		// Printed even when focus was refused, in which case it shows the unchanged values.
		Console.WriteLine("spent focus: " + cs.SpentFocus + ", focus points: " + cs.m_FocusPoints);
		Console.WriteLine("accuracy: " + sb.m_InfoPanel.m_ACCValue.text);
		PrintPreview();
	}

	static string Damage() {
		DamageCalculator dc = GameLogic.Instance.m_DamageCalculator;
		// A damage step is identified by attacker, victim, multiplier and proficiency. Act and
		// QuickClick compare this string before and after, so only a new step is printed. The
		// "0.##" format turns 1.5 into "1.5" and 2 into "2".
		return dc.m_Attacker == null ? "none" : dc.m_Attacker.name + " -> " + dc.m_Victim.name + " x" + dc.m_DmgMultiplier.ToString("0.##") + " " + dc.m_Proficiency;
	}

	/// <summary>Runs the action and prints what came of it: slots, log, damage step, heroes, turn.</summary>
	static void Act(Scene _scene, Action _action) {
		// The hero is captured before the action so the lines after still describe the one who
		// acted, even if the current combat hero changes.
		CharacterOverworld cow = Cow;
		SlotControl ss = FTKUI.Instance.m_PlayerSlots;
		// The log length is remembered so only the entries this action added are printed.
		int log = EncounterSession.Instance.m_CombatLog.Count;
		string damage = Damage();
		// Cleared first so the slot line shows only this action's rolls. When the action rolls
		// nothing, no slot line is printed.
		ss.m_Results.Clear();
		_action();
		// For example, results pass, fail, pass with m_Successes 2 print "slots: pass fail pass
		// (2/3)".
		if (ss.m_Results.Count > 0) Console.WriteLine("slots: " + string.Join(" ", ss.m_Results.Select(r => r ? "pass" : "fail")) + " (" + ss.m_Successes + "/" + ss.m_Results.Count + ")");
		foreach (string e in EncounterSession.Instance.m_CombatLog.Skip(log)) Console.WriteLine("log: " + e);
		if (Damage() != damage) Console.WriteLine("damage step: " + Damage());
		Console.WriteLine("ammo: " + cow.GetCurrentDummy().m_CurrentAmmo + ", taunting: " + cow.m_CurrentDummy.m_Taunting + ", in combat: " + cow.m_CharacterStats.m_IsInCombat);
		Console.WriteLine("heroes: " + string.Join(", ", FTKHub.Instance.m_CharacterOverworlds.Select(c => c.name + " " + c.m_CharacterStats.m_HealthCurrent + " hp")));
		Console.WriteLine("enemies alive: " + string.Join(", ", _scene.m_Enemies.Where(e => e.m_IsAlive).Select(e => e.name)));
		Console.WriteLine("turn ended: " + (ss.m_TurnEndedDummy ? ss.m_TurnEndedDummy.name : "no") + ", buttons: " + (_scene.m_Stance.m_DisplayRoot.activeSelf ? "on" : "off"));
	}

	static void Click(Scene _scene, string[] _args) {
		uiBattleStanceButtons sb = _scene.m_Stance;
		uiBattleButton b = Find(_scene, _args[0]);
		// A button is clickable only when the row is active in the hierarchy, its own object is
		// active and its Button is interactable. Otherwise nothing runs.
		if (!sb.m_DisplayRoot.activeInHierarchy || !b.gameObject.activeSelf || !b.m_Button.interactable) {
			Console.WriteLine(_args[0] + " cannot be clicked now");
			return;
		}
		switch (b.m_ButtonType) {
			case uiBattleButton.BattleButtonType.flee: Act(_scene, sb.EngageFlee); break;
			case uiBattleButton.BattleButtonType.attack: Act(_scene, sb.Attack); break;
			case uiBattleButton.BattleButtonType.shieldtaunt: Act(_scene, sb.EngageShieldTaunt); break;
			// Only the proficiency action is given the clicked button itself.
			case uiBattleButton.BattleButtonType.proficiency: Act(_scene, () => sb.AttackProficiency(b)); break;
			case uiBattleButton.BattleButtonType.partyheal: Act(_scene, sb.EngagePartyHeal); break;
			case uiBattleButton.BattleButtonType.reload: Act(_scene, sb.EngageReload); break;
			case uiBattleButton.BattleButtonType.equipweapon:
				// The menu is fetched first so the choice is made inside the same Act, and its
				// log, slots and damage are reported with the swap.
				uiChooseRewardMenu menu = FTKUI.Instance.m_ChooseRewardMenu;
				Act(_scene, () => {
					sb.EngageEquipWeapon();
					Console.WriteLine("offered: " + string.Join(", ", menu.m_Choices));
					// The optional second argument picks an offered choice by index. It defaults
					// to 0, the first one offered.
					menu.OnChoose(_args.Length > 1 ? int.Parse(_args[1]) : 0);
				});
				// Printed after Act, so the weapon in hand and the pack show the result of the
				// choice.
				Console.WriteLine("weapon: " + Cow.m_WeaponID + " in hand, pack " + string.Join(", ", Cow.m_CharacterStats.m_PackItems));
				break;
		}
	}

	static void Cheat(Scene _scene, string _cheat) {
		uiBattleStanceButtons sb = _scene.m_Stance;
		// Any word other than killsingle or killall runs CheatMiss.
		if (_cheat == "killsingle") Act(_scene, sb.CheatKillSingle);
		else if (_cheat == "killall") Act(_scene, sb.CheatKillAll);
		else Act(_scene, sb.CheatMiss);
	}

	static void PrintState(Scene _scene) {
		FTKInputFocus f = FTKInput.Instance.m_CurrentInputFocus;
		// Printed as parent/name because several focuses share a name, such as each hero's
		// QuickUseBar.
		Console.WriteLine("input focus: " + (f ? f.transform.parent.name + "/" + f.name : "none"));
		Console.WriteLine("turn ended: " + (FTKUI.Instance.m_PlayerSlots.m_TurnEndedDummy ? FTKUI.Instance.m_PlayerSlots.m_TurnEndedDummy.name : "no") + ", end turn button: " + (uiEndTurnButton.Instance.interactable ? "on" : "off") + ", buttons: " + (_scene.m_Stance.m_DisplayRoot.activeSelf ? "on" : "off"));
		// ShownCow is read only while the stats root is open.
		Console.WriteLine("inventory: " + (uiPlayerInventory.Instance.m_StatsRoot.gameObject.activeSelf ? "open, showing " + uiPlayerInventory.Instance.ShownCow.name : "closed"));
		uiInventoryItemDisplay card = FTKUI.Instance.m_ItemCardDisplay;
		Console.WriteLine("item card: " + (card.gameObject.activeSelf ? card.GetCurrentItemID().ToString() : "closed"));
		Console.WriteLine("target: " + EncounterSession.Instance.GetCurrentEnemy().name + " (" + Cow.m_CurrentDummy.m_TargetType + ")");
	}

	static void Mouse(Scene _scene, float _x, float _y) {
		// Sets the mouse at the point with the flag true for one frame, then sets it false at the
		// same point. No frame runs after the second call.
		Host.SetMouse(new Vector3(_x, _y, 0f), true);
		Host.RunFrame();
		Host.SetMouse(new Vector3(_x, _y, 0f), false);
		PrintState(_scene);
	}

	/// <summary>The hero's pack holds _count of the item, which its quick-item button shows.</summary>
	static void QuickItem(Scene _scene, string[] _args) {
		FTK_itembase.ID id = (FTK_itembase.ID)Enum.Parse(typeof(FTK_itembase.ID), _args[0]);
		// The optional third argument names the hero. Otherwise the current combat hero is used.
		CharacterOverworld cow = _args.Length > 2 ? Hero(_scene, _args[2]) : Cow;
		// Every copy is removed from belt and pack first, so the pack ends up holding exactly the
		// count given. A count of 0 leaves none.
		cow.m_CharacterStats.m_BeltItems.RemoveAll(i => i == id);
		cow.m_CharacterStats.m_PackItems.RemoveAll(i => i == id);
		for (int i = 0; i < int.Parse(_args[1]); i++) cow.m_CharacterStats.m_PackItems.Add(id);
		// This also becomes the button that click, select and deselect act on.
		uiQuickItemUseButton q = _scene.m_QuickItem = _scene.m_QuickItems[cow];
		q.m_ItemId = id;
		cow.m_UIPlayMainHud.RefreshQuickItems();
		// Read after the HUD refresh, so the badge shows what that refresh left: its text, or
		// hidden.
		GameObject badge = q.m_Quantity.transform.parent.gameObject;
		Console.WriteLine("quick item " + id + " of " + cow.name + ": badge " + (badge.activeSelf ? "'" + q.m_Quantity.text + "'" : "hidden"));
	}

	static void PrintQuick(Scene _scene) {
		uiQuickItemUseButton q = _scene.m_QuickItem;
		uiInventoryItemDisplay card = FTKUI.Instance.m_ItemCardDisplay;
		// The input player is the current combat hero, which may differ from the button's owner.
		Console.WriteLine("highlight: " + (q.m_HightLight.enabled ? "on" : "off") + ", input player: " + Cow.name);
		Console.WriteLine("item card: " + (card.gameObject.activeSelf ? card.GetCurrentItemID() + " of " + card.m_Owner.name : "closed"));
	}

	static void QuickClick(Scene _scene) {
		uiQuickItemUseButton q = _scene.m_QuickItem;
		// Uses the owner's stats rather than Cow's, because the button may belong to another hero.
		CharacterStats cs = q.m_Owner.m_CharacterStats;
		// Health and count are taken before the click so the change the click made can be printed.
		int hp = cs.m_HealthCurrent, count = cs.GetItemCount(q.m_ItemId);
		string damage = Damage();
		q.OnClick();
		Console.WriteLine(q.m_Owner.name + " used " + q.m_ItemId + ": " + count + " -> " + cs.GetItemCount(q.m_ItemId) + " in the pack, health " + hp + " -> " + cs.m_HealthCurrent);
		if (Damage() != damage) Console.WriteLine("damage step: " + Damage());
		FTKInputFocus f = FTKInput.Instance.m_CurrentInputFocus;
		Console.WriteLine("input focus: " + (f ? f.name : "none"));
		PrintQuick(_scene);
	}
}
