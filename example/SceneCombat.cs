// The combat UI: the main UI with the player slot row, item card, reward menu and
// end-turn button, the input manager, the battle stance buttons, each hero's HUD with its
// quick-use bar and one quick-item button, the inventory, options menu and tutorial.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class Scene {
	/// <summary>
	/// The battle stance buttons built by BuildCombatUI, which the combat commands read and drive.
	/// </summary>
	public uiBattleStanceButtons m_Stance;
	/// <summary>Each hero's quick-item button.</summary>
	public Dictionary<CharacterOverworld, uiQuickItemUseButton> m_QuickItems = new Dictionary<CharacterOverworld, uiQuickItemUseButton>();
	/// <summary>The quick-item button the last quickitem command set up.</summary>
	public uiQuickItemUseButton m_QuickItem;

	/// <summary>
	/// Each battle button gets its own Button, which also serves as its selectable, and an Image
	/// whose sprite name is how proficiency buttons are told apart.
	/// </summary>
	static uiBattleButton BattleButton(string _name, uiBattleButton.BattleButtonType _type, Transform _parent) {
		uiBattleButton b = Make<uiBattleButton>(_name, _parent);
		b.m_ButtonType = _type;
		b.m_Button = b.gameObject.AddComponent<Button>();
		b.m_Selectable = b.m_Button;
		b.gameObject.AddComponent<Image>();
		b.gameObject.SetActive(true);
		return b;
	}

	SlotControl BuildPlayerSlots(Transform _parent) {
		SlotControl sc = Make<SlotControl>("PlayerSlots", _parent);
		sc.m_SlotParent = Node("SlotRow", sc.transform, false);
		sc.m_SlotParent.AddComponent<RectTransform>();
		// Sprites named blank, success and fail. Every slot starts on blank.
		sc.m_SlotBlank = new Sprite { name = "blank" };
		sc.m_SlotSuccess = new Sprite { name = "success" };
		sc.m_SlotFail = new Sprite { name = "fail" };
		sc.m_SlotSuccessSoundID = new AkEventID();
		sc.m_SlotFailSoundID = new AkEventID();
		// The slot count comes from SlotControl's own array, and every entry is filled.
		for (int i = 0; i < sc.m_Slots.Length; i++) {
			sc.m_Slots[i] = UI<SlotProperty>("Slot" + i, sc.m_SlotParent.transform);
			sc.m_Slots[i].m_result = sc.m_Slots[i].gameObject.AddComponent<Image>();
			sc.m_Slots[i].m_result.sprite = sc.m_SlotBlank;
		}
		sc.gameObject.SetActive(true);
		return sc;
	}

	void BuildCombatUI() {
		// The input manager is created first, before the UI that uses focus.
		UI<FTKInput>("FTKInput", null);
		FTKUI ui = Make<FTKUI>("FTKUI");
		ui.m_MainCanvas = ui.gameObject.AddComponent<RectTransform>();
		ui.m_PlayerSlots = BuildPlayerSlots(ui.transform);
		ui.m_ItemCardDisplay = Make<uiInventoryItemDisplay>("ItemCard", ui.transform);
		ui.m_ChooseRewardMenu = Make<uiChooseRewardMenu>("ChooseRewardMenu", ui.transform);
		ui.gameObject.SetActive(true);
		uiEndTurnButton end = UI<uiEndTurnButton>("EndTurnButton", ui.transform);
		// The end-turn button starts non-interactable. PrintState reports it as on or off.
		end.interactable = false;
		uiPlayerInventory inv = Make<uiPlayerInventory>("uiPlayerInventory", ui.transform);
		inv.m_StatsRoot = Node("StatsRoot", inv.transform, false).transform;
		inv.gameObject.SetActive(true);
		uiOptionsMenu options = Make<uiOptionsMenu>("uiOptionsMenu", ui.transform);
		options.m_MainOptions = Node("MainOptions", options.transform, false).transform;
		options.gameObject.SetActive(true);
		UI<FTKHelp.FTKTutorial>("FTKTutorial", ui.transform);
		// A vote input focus is created only when the session has none, so an existing one is
		// kept.
		if (!EncounterSession.Instance.m_VoteInputFocus) EncounterSession.Instance.m_VoteInputFocus = UI<FTKInputFocus>("VoteInput", ui.transform);

		// Builds one HUD per hero, each with its own QuickUseBar focus and a single quick-item
		// button. The button is also stored in m_QuickItems for the quickitem command.
		foreach (CharacterOverworld cow in FTKHub.Instance.m_CharacterOverworlds) {
			uiPlayMainHud hud = Make<uiPlayMainHud>("Hud" + cow.name, ui.transform);
			hud.m_Owner = cow;
			hud.m_QuickUseInput = UI<FTKInputFocus>("QuickUseBar", hud.transform);
			uiQuickItemUseButton q = Make<uiQuickItemUseButton>("QuickItem", hud.m_QuickUseInput.transform);
			q.m_Button = q.gameObject.AddComponent<Button>();
			q.m_Icon = q.gameObject.AddComponent<Image>();
			q.m_HightLight = UI<Image>("HighLight", q.transform);
			// The quantity text sits under a Badge node, whose active state the quickitem command
			// reports as the badge.
			q.m_Quantity = UI<Text>("Quantity", Node("Badge", q.transform).transform);
			q.gameObject.SetActive(true);
			hud.m_QuickItems.Add(q);
			hud.gameObject.SetActive(true);
			// Linking the hero to its HUD lets focus interrupts and quick-item refreshes reach it.
			cow.m_UIPlayMainHud = hud;
			m_QuickItems[cow] = q;
		}

		uiBattleStanceButtons sb = Make<uiBattleStanceButtons>("uiBattleStanceButtons", ui.transform);
		// Every stance button and the info panel sit under DisplayRoot, so its single active flag
		// shows or hides the whole row.
		Transform root = (sb.m_DisplayRoot = Node("DisplayRoot", sb.transform)).transform;
		sb.m_FleeButton = BattleButton("Flee", uiBattleButton.BattleButtonType.flee, root);
		sb.m_EquipWeaponButton = BattleButton("EquipWeapon", uiBattleButton.BattleButtonType.equipweapon, root);
		sb.m_PartyHealButton = BattleButton("PartyHeal", uiBattleButton.BattleButtonType.partyheal, root);
		sb.m_AttackButton = BattleButton("Attack", uiBattleButton.BattleButtonType.attack, root);
		sb.m_ShieldTauntButton = BattleButton("ShieldTaunt", uiBattleButton.BattleButtonType.shieldtaunt, root);
		sb.m_ReloadButton = BattleButton("Reload", uiBattleButton.BattleButtonType.reload, root);
		// The proficiency master sits alone in ProficiencyRow, so ProfButtons finds the
		// proficiency buttons as its siblings there.
		sb.m_ProficiencyButtonMaster = BattleButton("Proficiency", uiBattleButton.BattleButtonType.proficiency, Node("ProficiencyRow", root).transform);
		sb.m_BattleActionDisplay = UI<Text>("ActionTitle", root);
		// The info panel holds two description lines and separate damage and accuracy roots, which
		// Hover checks before reading their values.
		uiBattleButtonInfoPanel info = sb.m_InfoPanel = Make<uiBattleButtonInfoPanel>("InfoPanel", root);
		info.m_Description[0] = UI<Text>("Description0", info.transform);
		info.m_Description[1] = UI<Text>("Description1", info.transform);
		info.m_DMGRoot = Node("DMGRoot", info.transform);
		info.m_DamageValue = UI<Text>("Damage", info.m_DMGRoot.transform);
		info.m_ACCRoot = Node("ACCRoot", info.transform);
		info.m_ACCValue = UI<Text>("Accuracy", info.m_ACCRoot.transform);
		sb.m_DebugPanel = Node("DebugPanel", sb.transform);
		sb.m_BattleStanceRoot = Node("BattleStanceRoot", sb.transform, false).transform;
		sb.m_ProficiencySoundID = new AkEventID();
		sb.gameObject.SetActive(true);
		m_Stance = sb;
	}
}
