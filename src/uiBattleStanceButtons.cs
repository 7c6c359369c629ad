/*
 * Runs the combat action button panel for the character whose combat turn it is. Initialize
 * chooses which buttons show and which can be pressed, based on weapon, ammo, pack, wetness and
 * party state. It clones one button per weapon proficiency from a hidden template and registers
 * the usable buttons with an input focus. DisplayBattleActionInfo fills the info panel and stores
 * the chosen action in m_CombatActionProfile, which then governs focus spending, enemy targeting
 * and re-display after a target change. The Attack/Engage methods hand the action to the player
 * slot system and hide the panel through BattleButtonsOff, after which Update does nothing;
 * inventory events only raise a flag that Update turns into a rebuild.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GridEditor;

/// <summary>
/// Implements IFocusSlotCallBack so that FocusSlot can pass itself to the HUD focus animation,
/// which later reports back through FocusSlotAnimateFinish.
/// </summary>
public class uiBattleStanceButtons : MonoBehaviour, IFocusSlotCallBack
{
    public GameObject m_DisplayRoot;
    /// <summary>
    /// True from Initialize until BattleButtonsOff. While false, Update returns at once and refresh
    /// requests are dropped.
    /// </summary>
    public bool m_Initialized;
    /// <summary>
    /// Pending rebuild request, set by the inventory event handlers and consumed by Update, which
    /// reruns Initialize(true).
    /// </summary>
    bool m_Refresh = false;
    public uiBattleButton m_FleeButton;
    public uiBattleButton m_EquipWeaponButton;
    public uiBattleButton m_PartyHealButton;
    public uiBattleButton m_AttackButton;
    public uiBattleButton m_ShieldTauntButton;
    public uiBattleButton m_ReloadButton;
    /// <summary>
    /// Template for proficiency buttons. It is hidden in Awake, and each clone is parented to the
    /// template's parent, so the clones sit beside it in the layout.
    /// </summary>
    public uiBattleButton m_ProficiencyButtonMaster;
    public Text m_BattleActionDisplay;
    public float m_ButtonScaleValue;
	public uiBattleButtonInfoPanel m_InfoPanel;
    public GameObject m_DebugPanel;
    public Transform m_BattleStanceRoot;

    public AkEventID m_ProficiencySoundID;

    [UnityEngine.HideInInspector]
    public CombatActionProfile m_CombatActionProfile = new CombatActionProfile();
    public struct CombatActionProfile
    {
        public uiBattleButton m_Button;
        public string m_ShowSlot;
        public int m_Slots;
        public bool m_NoFocus;
    }
    /// <summary>
    /// One entry per cloned proficiency button for the current weapon, kept in the order returned
    /// by GetProficiencyIDs. The first entry is the fallback first-selected button.
    /// </summary>
    List<ProfValues> m_Proficiencies = new List<ProfValues>();
    public struct ProfValues
    {
        public uiBattleButton m_Button;
        public FTK_proficiencyTable.ID m_Prof;
    }
    /// <summary>
    /// m_Focusing is true while a focus animation runs; it blocks a second FocusSlot and the
    /// Attack/Engage entry points that check it. m_FocusInterrupt tells the finish callback to drop
    /// that animation's focus.
    /// </summary>
    public bool m_CanFocus;
    PlayMakerFSM m_CombatAnimsFSM;
    public bool m_Focusing;
    public bool m_FocusInterrupt;
    [System.NonSerialized]
    public FTKInputFocus m_InputFocus;
    /// <summary>
    /// The value -1 means no event was registered, so OnDestroy skips the unregister call.
    /// </summary>
    int m_AddEventID = -1;
    int m_RemoveEventID = -1;
    /// <summary>
    /// Looked up from GameLogic on every access and never cached, so each use reflects whichever
    /// character GameLogic currently reports as in combat.
    /// </summary>
    public CharacterOverworld CombatCow
    {
        get { return GameLogic.Instance.GetCurrentCombatCOW(); }
    }
    /// <summary>
    /// Shows the stance root, hides the template and hides the panel. BattleButtonsOff(false) does
    /// not touch CombatCow, because only the HUD refresh path reads it.
    /// </summary>
    void Awake()
    {
        m_BattleStanceRoot.gameObject.SetActive(true);
        m_ProficiencyButtonMaster.gameObject.SetActive(false);
        BattleButtonsOff(false);
        // Creates an input focus in combat UI mode only when none is set yet.
        if (!m_InputFocus)
        {
            m_InputFocus = gameObject.AddComponent<FTKInputFocus>();
            m_InputFocus.m_InputMode = FTKInput.InputMode.InCombatUI;
        }
        m_DebugPanel.SetActive(false);

        // Both inventory events route to the same handler, which only raises m_Refresh; the
        // rebuild itself happens in Update.
        m_AddEventID = FTKHub.Instance.m_Events.RegisterEvent("oncowinvadd", RefreshBattleButtons);
        m_RemoveEventID = FTKHub.Instance.m_Events.RegisterEvent("oncowinvremove", RefreshBattleButtons);
    }
    void OnDestroy()
    {
        // Unregistering is skipped when FTKHub.Instance is not available.
        if (FTKHub.Instance)
        {
            if (m_AddEventID != -1) FTKHub.Instance.m_Events.UnregisterEventById(m_AddEventID);
            if (m_RemoveEventID != -1) FTKHub.Instance.m_Events.UnregisterEventById(m_RemoveEventID);
        }
    }
    /// <summary>
    /// Rebuilds the whole panel for the current combat character. With _refresh true (the call from
    /// Update after an inventory change), it skips the mouse status update, the end-turn enable and
    /// the vibration, so a refresh does not repeat them.
    /// </summary>
    public void Initialize(bool _refresh = false)
    {
        m_Initialized = true;
        m_Focusing = false;
        m_DisplayRoot.SetActive(true);
        m_FleeButton.m_Button.interactable = CombatCow.CanFlee();
        // Re-targets the encounter's current enemy before the buttons are rebuilt.
        this.SelectEnemyDummy(EncounterSession.Instance.GetCurrentEnemy().FID);
        
        Weapon curWep = CombatCow.m_CurrentDummy.m_EventListener.m_Weapon;

        FTK_weaponStats2 wepStats = FTK_weaponStats2DB.GetDB().GetEntry(CombatCow.m_WeaponID);

        // A reload is needed only for a weapon with ammo capacity whose current dummy has zero
        // ammo. For example, capacity 1 and ammo 0 shows Reload, hides Attack and disables gunshot
        // proficiencies.
        bool needsReload = false;
        if (curWep.m_AmmoCapacity > 0 && CombatCow.GetCurrentDummy().m_CurrentAmmo == 0)
        {
            needsReload = true;
        }

        m_ReloadButton.gameObject.SetActive(needsReload);
        CreateWeaponProficiencyButtons(CombatCow.m_CurrentDummy.m_EventListener.m_Weapon, needsReload, CombatCow.GetCombatDummy().Wet);
        // The plain attack button appears only when no reload is pending and the weapon allows a
        // regular attack; it takes the weapon's icon from the weapon table.
        if (!needsReload && !wepStats.m_NoRegularAttack)
        {
            m_AttackButton.gameObject.SetActive(true);
            m_AttackButton.gameObject.GetComponent<Image>().sprite = FTK_weaponStats2DB.GetDB().GetEntry(CombatCow.m_WeaponID).m_Icon;
		}
        else
        {
            m_AttackButton.gameObject.SetActive(false);
        }

        bool hasOffhand = true;

        // The equip button shows only if the pack query for weapons returns at least one item.
        if (CombatCow.m_CharacterStats.GetPackItems(FTK_itembase.ObjectType.weapon, true).Count == 0) hasOffhand = false;
        m_EquipWeaponButton.gameObject.SetActive(hasOffhand);

        // Partyheal ( has other party member )
        bool hasPartyMember = false;
        // Looks for any other character flagged as in combat. Party heal and shield taunt both
        // require one.
        foreach (CharacterOverworld cow in FTKHub.Instance.m_CharacterOverworlds)
        {
            if (cow.m_CharacterStats.m_IsInCombat && (cow != CombatCow))
            {
                hasPartyMember = true;
                break;
            }
        }
        m_PartyHealButton.gameObject.SetActive(CombatCow.CanPartyHeal() && hasPartyMember);
        // Party heal stays visible but cannot be pressed while the combat dummy is wet.
        if (m_PartyHealButton.gameObject.activeSelf)
        {
            m_PartyHealButton.m_Button.interactable = !CombatCow.GetCombatDummy().Wet;
        }
        m_ShieldTauntButton.gameObject.SetActive(CombatCow.CanTaunt() && hasPartyMember);

        // The navigation list is rebuilt from scratch. Flee and party heal join only when visible
        // and interactable; the other buttons join whenever visible, even if not interactable.
        m_InputFocus.m_Selectables.Clear();

        if (m_FleeButton.m_Button.interactable && m_FleeButton.gameObject.activeSelf)
        {
            m_InputFocus.AddSelectables(m_FleeButton.m_Selectable);
        }
        if (m_PartyHealButton.m_Button.interactable && m_PartyHealButton.gameObject.activeSelf)
        {
            m_InputFocus.AddSelectables(m_PartyHealButton.m_Selectable);
        }
		if(m_EquipWeaponButton.gameObject.activeSelf)m_InputFocus.AddSelectables(m_EquipWeaponButton.m_Selectable);
		if(m_AttackButton.gameObject.activeSelf)m_InputFocus.AddSelectables(m_AttackButton.m_Selectable);

		if(m_ShieldTauntButton.gameObject.activeSelf)m_InputFocus.AddSelectables(m_ShieldTauntButton.m_Selectable);
		if(m_ReloadButton.gameObject.activeSelf)m_InputFocus.AddSelectables(m_ReloadButton.m_Selectable);
        
		foreach (ProfValues pv in m_Proficiencies)
		{
			if(pv.m_Button.gameObject.activeSelf)m_InputFocus.AddSelectables(pv.m_Button.m_Selectable);
		}

		// Initial selection priority is Reload, then Attack, then the first proficiency. If none
		// exists, an error is logged and m_FirstSelected keeps its previous value.
		if (m_ReloadButton.gameObject.activeSelf)
		{
			m_InputFocus.m_FirstSelected = m_ReloadButton.m_Selectable;
		}
		else if (m_AttackButton.gameObject.activeSelf)
		{
			m_InputFocus.m_FirstSelected = m_AttackButton.m_Selectable;
		}
		else if (m_Proficiencies.Count > 0)
		{
			m_InputFocus.m_FirstSelected = m_Proficiencies[0].m_Button.m_Selectable;
		}
		else
		{
			Debug.LogError("Bad Weapon Attack Assignment");
		}

        FTKInput.Instance.SetFocus(m_InputFocus, m_InputFocus.m_FirstSelected);

        // Mouse status, the end-turn button and vibration are applied only on a full initialize,
        // not on a refresh.
        if (!_refresh)
        {
            FTKUI.Instance.UpdatePlayerMouseInputStatus();
            FTKUI.Instance.EnableEndTurnButton(true, CombatCow);
            CombatCow.Vibrate();
        }
    }
    /// <summary>
    /// Records the action and its roll preview settings. The attacker's state can replace the shown
    /// slot name: "illuminate" when Illuminated (this wins if both apply), otherwise "darkness"
    /// when in Darkness.
    /// </summary>
    void SetCombatActionProfile(CharacterDummy _attacker, uiBattleButton _button, string _showSlot, int _slots, bool _noFocus)
    {
        m_CombatActionProfile.m_Button = _button;
        m_CombatActionProfile.m_ShowSlot = _showSlot;
        m_CombatActionProfile.m_Slots = _slots;
        m_CombatActionProfile.m_NoFocus = _noFocus;
        if (_attacker.Illuminated)
        {
            m_CombatActionProfile.m_ShowSlot = "illuminate";
        }
        else if (_attacker.Darkness)
        {
            m_CombatActionProfile.m_ShowSlot = "darkness";
        }
    }
    /// <summary>
    /// Destroys the previous clones and clears the list, then clones the template once per
    /// proficiency ID of the weapon. The null check skips buttons already destroyed. Each clone
    /// gets its table sprite. Gunshot proficiencies are disabled while the dummy is wet or a reload
    /// is needed; all other proficiencies can be pressed.
    /// </summary>
    void CreateWeaponProficiencyButtons(Weapon _weapon, bool _needsReload, bool _dummyIsWet)
    {
        foreach (ProfValues pv in m_Proficiencies)
        {
            if (pv.m_Button) Destroy(pv.m_Button.gameObject);
        }
        m_Proficiencies.Clear();

        List<FTK_proficiencyTable.ID> profList = _weapon.GetProficiencyIDs();
        for (int i = 0; i < profList.Count; i++)
        {
            ProfValues pv = new ProfValues();
            pv.m_Prof = profList[i];
            pv.m_Button = GameObject.Instantiate(m_ProficiencyButtonMaster);
            // Passing false keeps the template's local position, rotation and scale under the
            // shared parent.
            pv.m_Button.transform.SetParent(m_ProficiencyButtonMaster.transform.parent, false);
            pv.m_Button.gameObject.SetActive(true);
            pv.m_Button.gameObject.GetComponent<Image>().sprite = FTK_proficiencyTableDB.GetDB().GetEntry(profList[i]).m_BattleButton;
            if (FTK_proficiencyTableDB.GetDB().GetEntry(profList[i]).m_GunShot)
            {
                if (_dummyIsWet || _needsReload)
                {
                    pv.m_Button.m_Button.interactable = false;
                }
                else
                {
                    pv.m_Button.m_Button.interactable = true;
                }
            }
            else
            {
                pv.m_Button.m_Button.interactable = true;
            }
            m_Proficiencies.Add(pv);
        }
    }
    /// <summary>
    /// Starts one focus spend when no animation is running, the character can focus, SpentFocus is
    /// below the action's slot count, and the action allows focus. For example, with 3 slots,
    /// SpentFocus 2 starts the animation, while SpentFocus 3 instead turns off the focus cursor and
    /// the tooltip focus flag.
    /// </summary>
    public void FocusSlot(uiBattleButton _button)
    {
        if (!m_Focusing)
        {
            if (CombatCow.m_CharacterStats.CanFocus() && CombatCow.m_CharacterStats.SpentFocus < m_CombatActionProfile.m_Slots && !m_CombatActionProfile.m_NoFocus)
            {
                m_Focusing = true;
                CombatCow.m_UIPlayMainHud.AnimateUseFocus(FTKUI.Instance.m_PlayerSlots, this);
            }
            else
            {
                VisualParams.Instance.SetCursor(false);
                uiToolTipFocusable.gCanFocus = false;
            }        
        }
    }
    /// <summary>
    /// Called when the HUD focus animation ends. It clears m_Focusing first so the next spend is
    /// allowed even on the interrupt path.
    /// </summary>
    public void FocusSlotAnimateFinish(SlotSystemBase _slotSystem)
    {
        m_Focusing = false;
        // An interrupted animation is dropped without spending focus, and the flag is reset for
        // the next one.
        if (m_FocusInterrupt)
        {
            m_FocusInterrupt = false;
            return;
        }
        // Spends one focus point, then previews the slots again with the new spent count and
        // redraws the info panel. Once spent equals slots, the shown chance becomes 100%.
        CombatCow.m_CharacterStats.SpentFocus += 1;
        CombatCow.m_CharacterStats.UpdateFocusPoints(-1, true);
        _slotSystem.SetPreSlotRoll(m_CombatActionProfile.m_Slots, CombatCow.m_CharacterStats.SpentFocus, m_CombatActionProfile.m_ShowSlot, false, true);

        DisplayBattleActionInfo(m_CombatActionProfile.m_Button, true);

        // Further focus is switched off when points run out or every slot of the action is
        // focused.
        if (CombatCow.m_CharacterStats.m_FocusPoints == 0 || CombatCow.m_CharacterStats.SpentFocus == m_CombatActionProfile.m_Slots)
        {
            VisualParams.Instance.SetCursor(false);
            uiToolTipFocusable.gCanFocus = false;
        }
    }
    public void FocusSlotAnimateInterrupt()
    {
        // Flags an interrupt only while an animation runs and none is already pending;
        // FocusSlotAnimateFinish consumes it.
        if (m_Focusing && !m_FocusInterrupt)
        {
            m_FocusInterrupt = true;
        }
    }
    public void RefreshBattleButtons()
    {
        RefreshBattleButtons(null);
    }
    /// <summary>
    /// A request while the panel is hidden clears any pending one instead of setting it, since
    /// Initialize rebuilds everything when the panel is shown again.
    /// </summary>
    public void RefreshBattleButtons(FTKEventManager.EventPayload _payload)
    {
        if (m_Initialized) m_Refresh = true;
        else m_Refresh = false;
    }
    /// <summary>
    /// When _on is true, works out the title, two description lines, damage, accuracy and whether
    /// focus is possible for the button type. It stores the action profile and previews the slots,
    /// then fills the info panel and reapplies targeting. When _on is false, it only disables
    /// tooltip focus.
    /// </summary>
    public void DisplayBattleActionInfo(uiBattleButton _button, bool _on)
    {
        SlotSystemBase ss = FTKUI.Instance.m_PlayerSlots;
        if (_on)
        {
            EnemyDummy victim = EncounterSession.Instance.GetCurrentEnemy();
            // Base damage is the weapon maximum against the victim's race types. A frozen victim
            // scales it by m_FrozenDmgPercent with rounding; for example, 10 with a factor of 1.5
            // shows 15.
            int dmgBase = CombatCow.m_CharacterStats.GetWeaponMaxDamage(victim.m_EnemyCombat.m_RaceTypes);
            if(victim.Frozen)dmgBase = FTKUtil.RoundToInt( dmgBase * GameFlow.Instance.m_FrozenDmgPercent);
            float chance = 0f;
            int slots = 0;
            string title = string.Empty;
            string[] desc = new string[2];
            // The second description line defaults to the grey standard-attack text, and each
            // branch may overwrite it. The proficiency branch replaces the whole array.
            desc[1] = FTKUI.GetKeyInfoRichText(Color.gray,false,FTKHub.Localized<Google2u.TextMenu>("STR_battleButtonsStandardAttack"));
            bool showDmg = false;
            bool showAcc = false;
            FTK_weaponStats2 wepStats = FTK_weaponStats2DB.GetDB().GetEntry(CombatCow.m_WeaponID);
            FTK_weaponStats2.DamageType dmgType = wepStats._dmgtype;
            FTK_weaponStats2.SkillType skillType = wepStats._skilltest;
            FTK_proficiencyTable.ID profID = FTK_proficiencyTable.ID.None;
            // The weapon's no-focus flag sets the default. Flee and taunt force focus on, while
            // equip, party heal and reload force it off.
            bool focus = !wepStats.m_NoFocus;
            switch (_button.m_ButtonType)
            {
                case uiBattleButton.BattleButtonType.flee:
                    showAcc = true;
                    focus = true;
                    // Flee always tests quickness over the default slot count. The elite flee
                    // skill cuts this to a single slot and changes the title.
                    skillType = FTK_weaponStats2.SkillType.quickness;
                    slots = GameFlow.Instance.m_DefaultSlots;
                    desc[0] = FTKHub.Localized<Google2u.TextMenu>("STR_battleButtonsTargetSelf");
                    if (CombatCow.m_CharacterStats.m_CharacterSkills.m_Flee)
                    {
                        slots = 1;
                        title = FTKHub.Localized<Google2u.TextMenu>("STR_battleButtonsEliteFlee");
                    }
                    else
                    {
                        title = FTKHub.Localized<Google2u.TextMenu>("STR_battleButtonsFlee");
                    }
                    // The perfect-roll description is shown only when fleeing is allowed;
                    // otherwise the standard-attack default stays.
                    if (CombatCow.CanFlee())
                    {
                        float bestchance = CombatCow.m_CharacterStats.CalculateFullSkillChance(skillType, slots, 0f); 
                        string bestDesc = FTKHub.Localized<Google2u.TextMenu>("STR_battleButtonsLeaveCombat");
                        desc[1] = FTKUI.GetPerfectDescriptionFormatted(bestchance, bestDesc);
                    }
                    chance = CombatCow.m_CharacterStats.GetSkillValue(skillType, true, 0f);
                    // When every slot is already focused, the roll is certain, so accuracy shows
                    // 100%. For example, slots 3 and SpentFocus 3 give chance 1.
                    if (slots == CombatCow.m_CharacterStats.SpentFocus)
                    {
                        chance = 1f;
                    }
                    SetCombatActionProfile(CombatCow.GetCombatDummy(), _button, skillType.ToString(), slots, false);
                    ss.SetPreSlotRoll(slots, CombatCow.m_CharacterStats.SpentFocus, m_CombatActionProfile.m_ShowSlot, false, true);
                    break;
                case uiBattleButton.BattleButtonType.attack:
                    {
                        // A plain attack uses the weapon's own slot count, skill test and no-focus
                        // flag.
                        slots = wepStats._slots;
                        showDmg = true;
                        showAcc = true;
                        title = wepStats.GetAttackDisplay();
                        desc[0] = FTKHub.Localized<Google2u.TextMenu>("STR_battleButtonsSingleTarget");
                        chance = CombatCow.m_CharacterStats.GetSkillValue(wepStats._skilltest, true, 0f);
                        if (slots == CombatCow.m_CharacterStats.SpentFocus)
                        {
                            chance = 1f;
                        }
                        SetCombatActionProfile(CombatCow.GetCombatDummy(), _button, wepStats._skilltest.ToString(), slots, wepStats.m_NoFocus);
                        FTKUI.Instance.m_PlayerSlots.SetPreSlotRoll(slots, CombatCow.m_CharacterStats.SpentFocus, m_CombatActionProfile.m_ShowSlot);
                    }
                    break;
                case uiBattleButton.BattleButtonType.shieldtaunt:
                    {
                        // Taunt always rolls vitality over the default slot count, adding the
                        // taunt table entry's per-slot skill bonus to the displayed chance.
                        focus = true;
                        profID = FTK_proficiencyTable.ID.taunt;
                        FTK_proficiencyTable pt = FTK_proficiencyTableDB.GetDB().GetEntry(profID);
                        slots = GameFlow.Instance.m_DefaultSlots;
                        skillType = FTK_weaponStats2.SkillType.vitality;
                        showAcc = true;
                        chance = CombatCow.m_CharacterStats.GetSkillValue(skillType, true, pt.m_PerSlotSkillRoll);
                        if (slots == CombatCow.m_CharacterStats.SpentFocus)
                        {
                            chance = 1f;
                        }
                        title = FTKHub.Localized<Google2u.TextMisc>("STR_profTaunt");
                        float bestchance = CombatCow.m_CharacterStats.CalculateFullSkillChance(skillType, slots, 0f);
                        desc[0] = FTKHub.Localized<Google2u.TextMenu>("STR_battleButtonsTargetSelf");   
                        desc[1] = FTKUI.GetPerfectDescriptionFormatted(bestchance, FTKHub.Localized<Google2u.TextMenu>("STR_battleButtonsDrawAttention"));
                        SetCombatActionProfile(CombatCow.GetCombatDummy(), _button, skillType.ToString(), slots, false);
                        FTKUI.Instance.m_PlayerSlots.SetPreSlotRoll(slots, CombatCow.m_CharacterStats.SpentFocus, m_CombatActionProfile.m_ShowSlot);
                    }
                    break;
                case uiBattleButton.BattleButtonType.proficiency:
                    {
                        showAcc = true;
                        // Finds which proficiency this cloned button stands for.
                        foreach (ProfValues pv in m_Proficiencies)
                        {
                            if (pv.m_Button == _button)
                            {
                                profID = pv.m_Prof;
                                break;
                            }
                        }
                        {
                            FTK_proficiencyTable pt = FTK_proficiencyTableDB.GetDB().GetEntry(profID);
                            if (!pt.m_Harmless)
                            {
                                showDmg = true;
                            }
                            // A positive slot override from the table replaces the weapon's slot
                            // count; for example, an override of 1 previews a single slot.
                            if (pt.m_SlotOverride > 0)
                            {
                                slots = pt.m_SlotOverride;
                            }
                            else
                            {
                                slots = wepStats._slots;
                            }
                            title = pt.GetDisplayTitle();
                            desc = pt.GetBattleButtonInfo(CombatCow);
                            chance = CombatCow.m_CharacterStats.GetSkillValue(wepStats._skilltest, true, pt.m_PerSlotSkillRoll);
                            if (slots == CombatCow.m_CharacterStats.SpentFocus)
                            {
                                chance = 1f;
                            }
                            // The proficiency multiplier applies after any frozen scaling; for
                            // example, 15 with a multiplier of 2 shows 30. A damage type override
                            // other than none replaces the weapon's type.
                            dmgBase = FTKUtil.RoundToInt(dmgBase * pt.m_DmgMultiplier);
                            if (pt.m_DmgTypeOverride != FTK_weaponStats2.DamageType.none) dmgType = pt.m_DmgTypeOverride;
                            SetCombatActionProfile(CombatCow.GetCombatDummy(), _button, wepStats._skilltest.ToString(), slots, wepStats.m_NoFocus);
                            FTKUI.Instance.m_PlayerSlots.SetPreSlotRoll(slots, CombatCow.m_CharacterStats.SpentFocus, m_CombatActionProfile.m_ShowSlot);
                        }
                    }
                    break;
                case uiBattleButton.BattleButtonType.equipweapon:
                    {
                        // Equip, party heal and reload clear the slot preview and never call
                        // SetCombatActionProfile, so m_CombatActionProfile keeps the previous
                        // action.
                        ss.ResetSlots();
                        title = FTKHub.Localized<Google2u.TextMenu>("STR_battleButtonsEquipWeapon"); 
                        desc[0] = FTKHub.Localized<Google2u.TextMenu>("STR_battleButtonsTargetSelf");   
                        desc[1] = FTKHub.Localized<Google2u.TextMenu>("STR_equipWeaponDescription"); 
                        focus = false;
                    }
                    break;
                case uiBattleButton.BattleButtonType.partyheal:
                    {
                        showDmg = false;
                        showAcc = false;
                        focus = false;
                        title = FTKHub.Localized<Google2u.TextMenu>("STR_battleButtonsPartyHeal");
                        desc[0] = FTKHub.Localized<Google2u.TextMenu>("STR_battleButtonsTargetParty"); 
                        desc[1] = FTKHub.Localized<Google2u.TextMenu>("STR_battleButtonsPartyHealGodsbeard");
                        ss.ResetSlots();
                    }
                    break;
                case uiBattleButton.BattleButtonType.reload:
                    {
                        ss.ResetSlots();
                        title = FTKHub.Localized<Google2u.TextMenu>("STR_battleButtonsReloadWeapon");
                        desc[0] = FTKHub.Localized<Google2u.TextMenu>("STR_battleButtonsTargetSelf");
                        desc[1] = FTKHub.Localized<Google2u.TextMenu>("STR_battleButtonsYouMustReloadWeapon");
                        focus = false;
                    }
                    break;
                default:
                    break;
            }
            m_InfoPanel.gameObject.SetActive(true);
            // The title is always shown upper-cased.
            m_BattleActionDisplay.text = title.ToUpper();
            m_InfoPanel.m_Description[0].text = desc[0];
            m_InfoPanel.m_Description[1].text = desc[1];
            m_InfoPanel.SetDisplay(CombatCow, skillType, dmgType, profID, _button);
            m_InfoPanel.m_DMGRoot.SetActive(showDmg);
            m_InfoPanel.m_ACCRoot.SetActive(showAcc);

            if (showDmg)
            {
                m_InfoPanel.m_DamageValue.gameObject.SetActive(true);
                m_InfoPanel.m_DamageValue.text = dmgBase.ToString();
            }
            if (showAcc)
            {
                m_InfoPanel.m_ACCValue.gameObject.SetActive(true);
                m_InfoPanel.m_ACCValue.text = FTKUtil.RoundToInt(chance * 100f).ToString() + "%";
            }
            // Focus is allowed only if the character can focus and unfocused slots remain.
            // Equip-style actions already set it to false here.
            if (focus)
            {
                if (!CombatCow.m_CharacterStats.CanFocus() || CombatCow.m_CharacterStats.SpentFocus >= slots)
                {
                    focus = false;
                }

            }
            uiToolTipFocusable.gCanFocus = focus;
            // Re-selecting the current enemy applies the target type of the newly stored action.
            SelectEnemyDummy(EncounterSession.Instance.GetCurrentEnemy().FID);
        }
        else
        {
            uiToolTipFocusable.gCanFocus = false;
        }

    }
	/// <summary>
	/// Ignored while a focus animation runs. Otherwise it resolves a plain attack through the slot
	/// system, logs it and hides the panel with a quick-item refresh.
	/// </summary>
	public void Attack()
	{
        if (!m_Focusing)
        {
			FTKUI.Instance.m_PlayerSlots.ComputeAttackSlotResults(CombatCow, true,FTK_proficiencyTable.ID.None);
			EncounterSession.Instance.AddCombatEventToActiveLogEntry(CombatCow.m_CurrentDummy.GameLogID + " is attempting normal attack");
			BattleButtonsOff(true);
		}
	}
    public void AttackProficiency(uiBattleButton _button)
    {
        if (!m_Focusing)
        {
            // GetProfValue logs an error when the button is not in m_Proficiencies.
            FTK_proficiencyTable.ID id = GetProfValue(_button).m_Prof;
			FTKUI.Instance.m_PlayerSlots.ComputeAttackSlotResults(CombatCow, true, id);
			EncounterSession.Instance.AddCombatEventToActiveLogEntry(CombatCow.m_CurrentDummy.GameLogID + " is attempting prof attack(" + id.ToString() + ")");
			BattleButtonsOff(true);
        }
    }
    public void EngageShieldTaunt()
    {
        if (!m_Focusing)
        {
			EncounterSession.Instance.AddCombatEventToActiveLogEntry(CombatCow.m_CurrentDummy.GameLogID + " is attempting shield taunt");
            FTKUI.Instance.m_PlayerSlots.ComputeShieldTauntSlotResults(CombatCow, true);
            BattleButtonsOff(true);
        }
    }
    public void EngageFlee()
    {
        if (!m_Focusing)
        {
			EncounterSession.Instance.AddCombatEventToActiveLogEntry(CombatCow.m_CurrentDummy.GameLogID + " is attempting to flee");
            FTKUI.Instance.m_PlayerSlots.ComputeFleeSlotResults(CombatCow, true);
            BattleButtonsOff(true);
        }
    }
    /// <summary>
    /// Linear search over the cloned buttons. On a miss it logs an error and returns a default
    /// struct with a null button.
    /// </summary>
    ProfValues GetProfValue(uiBattleButton _button)
    {
        foreach(ProfValues pv in m_Proficiencies)
        {
            if(pv.m_Button == _button)
            {
                return pv;
            }
        }
        Debug.LogError("No prof values");
        return new ProfValues();
    }
    /// <summary>
    /// Sets the slot control's cheat mode, then resolves a plain attack. Unlike Attack, it does not
    /// check m_Focusing and does not refresh quick items.
    /// </summary>
    public void CheatKillSingle()
    {
        FTKUI.Instance.m_PlayerSlots.m_CheatAttack = SlotControl.AttackCheatType.KillSingle;
		FTKUI.Instance.m_PlayerSlots.ComputeAttackSlotResults(CombatCow, true,FTK_proficiencyTable.ID.None);
        BattleButtonsOff(false);
    }
    public void CheatKillAll()
    {
        FTKUI.Instance.m_PlayerSlots.m_CheatAttack = SlotControl.AttackCheatType.KillAll;
		FTKUI.Instance.m_PlayerSlots.ComputeAttackSlotResults(CombatCow, true,FTK_proficiencyTable.ID.None);
        BattleButtonsOff(false);
    }
    public void CheatMiss()
    {
        FTKUI.Instance.m_PlayerSlots.m_CheatAttack = SlotControl.AttackCheatType.Miss;
		FTKUI.Instance.m_PlayerSlots.ComputeAttackSlotResults(CombatCow, true,FTK_proficiencyTable.ID.None);
        BattleButtonsOff(false);
    }
    /// <summary>
    /// Clearing m_Initialized stops Update and makes later refresh requests clear instead of queue.
    /// The inventory stats view is closed if it is open.
    /// </summary>
    public void BattleButtonsOff(bool _refreshHud)
    {
        m_Initialized = false;

        if (_refreshHud)
        {
            CombatCow.m_UIPlayMainHud.RefreshQuickItems();
        }
        m_DisplayRoot.SetActive(false);
        if (uiPlayerInventory.Instance.m_StatsRoot.gameObject.activeSelf)
        {
            uiPlayerInventory.Instance.OnClose();
        }
    }

    /// <summary>
    /// Opens the weapon choice menu. When a choice is made, ChooseRewardComplete accepts it and
    /// then DoSkipCombatTurn bypasses the combat slots for this dummy.
    /// </summary>
    public void EngageEquipWeapon()
    {
        FTKUI.Instance.m_ChooseRewardMenu.InitializeEquipWeaponCombat(CombatCow, new ContinueFSM(ChooseRewardComplete));
        BattleButtonsOff(true);
    }
    void ChooseRewardComplete(object _v)
    {
        uiChooseRewardMenu.AcceptChooseReward(_v, new ContinueFSM(DoSkipCombatTurn));
    }
    public void DoSkipCombatTurn()
    {
        FTKUI.Instance.m_PlayerSlots.BypassCombatSlots(CombatCow.m_CurrentDummy,true,false,false);
    }
    public void EngagePartyHeal()
    {
        // The heal is applied at once, and the slot roll is bypassed rather than computed.
        CombatCow.DoPartyHeal();
        EncounterSession.Instance.AddCombatEventToActiveLogEntry(CombatCow.m_CurrentDummy.GameLogID + " is attempting to party heal");
        FTKUI.Instance.m_PlayerSlots.BypassCombatSlots(CombatCow.m_CurrentDummy, true, false, false);
    }
    /// <summary>
    /// Bypasses the slot roll, marks the attacker's special attack as WeaponReload, then starts an
    /// engage against the current enemy through the damage calculator.
    /// </summary>
    public void EngageReload()
    {
        CharacterDummy attacker = CombatCow.GetCurrentDummy();
        CharacterDummy victim = EncounterSession.Instance.GetCurrentEnemy();
        FTKUI.Instance.m_PlayerSlots.BypassCombatSlots(CombatCow.m_CurrentDummy, true, false, true);
        attacker.m_SpecialAttack = CharacterDummy.SpecialAttack.WeaponReload;
        GameLogic.Instance.m_DamageCalculator.StartEngageAttack(attacker, victim, 1f, 0, FTK_proficiencyTable.ID.None);
    }

    /// <summary>
    /// Runs only while the panel is initialized. A pending refresh is applied before any input
    /// handling.
    /// </summary>
    void Update()
    {
        if (!m_Initialized) return;

        if (m_Refresh)
        {
            m_Refresh = false;
            Initialize(true);
        }

        // Takes input focus back when it is lost, unless the options menu, a tutorial flasher or
        // the quick-use input currently holds it.
        if (!m_InputFocus.m_HasInputFocus)
        {
            bool optionsMenuActive = uiOptionsMenu.Instance.m_MainOptions.gameObject.activeInHierarchy;
            bool tutActive = FTKHelp.FTKTutorial.Instance.m_CurrentFlasher != null;
			if (!tutActive && !optionsMenuActive && !CombatCow.m_UIPlayMainHud.m_QuickUseInput.m_HasInputFocus)
			{
				FTKInput.Instance.SetFocus(m_InputFocus, m_InputFocus.m_FirstSelected);
			}

        }
        // While this panel holds focus, any open item card is closed at once.
        if(FTKInput.Instance.m_CurrentInputFocus == m_InputFocus)
        {
            uiInventoryItemDisplay id = FTKUI.Instance.m_ItemCardDisplay;
            if (id.gameObject.activeInHierarchy)
            {
                id.CloseImmediately();
            }
        }
        if (m_InputFocus.GetButtonDown("UICancel") && uiPlayerInventory.Instance.m_StatsRoot.gameObject.activeSelf)
        {
            uiPlayerInventory.Instance.OnClose();
        }

		// The inventory button hands focus to the quick-use input in combat UI mode. End turn
		// works only when its button is interactable.
		if (m_InputFocus.GetButtonDown("Inventory"))
		{
			CombatCow.m_UIPlayMainHud.m_QuickUseInput.m_InputMode = FTKInput.InputMode.InCombatUI;
			FTKInput.Instance.SetFocus(CombatCow.m_UIPlayMainHud.m_QuickUseInput, null);
		}
		else if (m_InputFocus.GetButtonDown("EndTurn") && uiEndTurnButton.Instance.interactable)
		{
            uiEndTurnButton.Instance.OnEndTurn();
		}
		//mouse target
		if (!FTKUI.IsMouseOverUI())
        {
			if (CombatCow.m_IsUseMouse)
            {
                {
                    if (Input.GetMouseButton(0))
                    {
                        Ray ray = OverlayCamera.Instance.m_Camera.ScreenPointToRay(Input.mousePosition);
                        RaycastHit hit = new RaycastHit();
                        if (Physics.Raycast(ray, out hit, 100, 1 << LayerMask.NameToLayer("DummyCapsule")))
                        {
                            EnemyDummy enemy = hit.collider.transform.parent.GetComponent<EnemyDummy>();
                            if (enemy && CanSelectEnemy())
                            {
                                SelectEnemyDummy(enemy.FID);
                                if (m_CombatActionProfile.m_Button)
                                {
                                    // Redraws the stored action's info, because damage depends on
                                    // the new victim's race types and frozen state.
                                    DisplayBattleActionInfo(m_CombatActionProfile.m_Button, true);
                                }
                            }
                        }
                    }
                }
            }
        }

        //keyboard gamepad
        # region shortcut targets

        if (uiPlayerInventory.Instance.m_StatsRoot.gameObject.activeInHierarchy)
        {
            if (FTKInput.Instance.GetButtonDown(CombatCow.m_RewiredPlayer, "EnemyPrev"))
            {
                uiPlayerInventory.Instance.OnLeftCycle(false);
            }
            else if (FTKInput.Instance.GetButtonDown(CombatCow.m_RewiredPlayer, "EnemyNext"))
            {
                uiPlayerInventory.Instance.OnRightCycle(false);
            }
        }
        else
        {
            int dir = 0;
            //ftk cycles the diorama, diorama is from bottom left to bottom right
            if(FTKInput.Instance.GetButtonDown(CombatCow.m_RewiredPlayer, "EnemyPrev"))
            {
                dir = 1;
            }
            else if(FTKInput.Instance.GetButtonDown(CombatCow.m_RewiredPlayer, "EnemyNext"))
            {
                dir = -1;
            }
            if(dir != 0)
            {
                EnemyDummy curEnemy = EncounterSession.Instance.GetCurrentEnemy();
                int curTargetLocation = curEnemy.m_DioramaTargetIndex;

                // No search happens when the current action cannot target an enemy.
                bool foundNewTarget = (!CanSelectEnemy());
                int searchLocation = curTargetLocation;
                while (!foundNewTarget)
                {

                    // Steps the diorama index with wrap-around; adding gMaxEnemies keeps the sum
                    // non-negative. For example, with gMaxEnemies 3, index 0 and dir -1, (0 - 1 +
                    // 3) % 3 gives 2.
                    searchLocation = (searchLocation + dir + GameFlowMC.gMaxEnemies) % GameFlowMC.gMaxEnemies;
                    foreach (KeyValuePair<FTKPlayerID, EnemyDummy> curDummy in EncounterSession.Instance.m_EnemyDummies)
                    {
                        EnemyDummy scannedDummy = curDummy.Value;
                        // The first living enemy at the searched index ends the loop. If that is
                        // the current enemy again, the target stays unchanged.
                        if (scannedDummy.m_IsAlive && scannedDummy.m_DioramaTargetIndex == searchLocation)
                        {
                            if (scannedDummy != curEnemy)
                            {
                                SelectEnemyDummy(scannedDummy.FID);
                                if (m_CombatActionProfile.m_Button)
                                {
                                    DisplayBattleActionInfo(m_CombatActionProfile.m_Button, true);
                                }
                            }
                            foundNewTarget = true;
                            break;
                        }
                    }
                }
            }
        }
        # endregion
    }
    /// <summary>
    /// Returns true when no proficiency is selected. It returns false when the selected proficiency
    /// picks friendlies, is area-of-effect, or targets friendly.
    /// </summary>
    bool CanSelectEnemy()
    {
        FTK_proficiencyTable pt = null;
        bool canTargetEnemy = true;
        if (GetCurrentSelectedProf() != FTK_proficiencyTable.ID.None)
        {
            pt = FTK_proficiencyTableDB.GetDB().GetEntry(GetCurrentSelectedProf());
            if (pt.m_Target == CharacterDummy.TargetType.PickFriendly || pt.m_Target == CharacterDummy.TargetType.Aoe || pt.m_TargetFriendly)
            {
                canTargetEnemy = false;
            }
        }
        return canTargetEnemy;
    }

	/// <summary>
	/// Target type and friendliness come from an open orb item card whose proficiency is not
	/// friendly, which forces area-of-effect. Otherwise they come from the selected proficiency.
	/// The result is applied locally first, then sent by RPC to every other client.
	/// </summary>
	public void SelectEnemyDummy(FTKPlayerID _victim)
	{
		CharacterDummy.TargetType tt = CharacterDummy.TargetType.None;
		bool tf = false;
        bool useItemCard = false;
        if (FTKUI.Instance.m_ItemCardDisplay.gameObject.activeInHierarchy)
        {
            FTK_itembase.ID id = FTKUI.Instance.m_ItemCardDisplay.GetCurrentItemID();
            if (id != FTK_itembase.ID.None)
            {
                FTKItemName.FTKItem itemInstance = FTKItemName.FTKItem.Get(id);
                if (itemInstance is FTKItemName.OrbItemBase)
                {
                    FTKItemName.OrbItemBase orbItem = (FTKItemName.OrbItemBase)itemInstance;
                    if (orbItem.ProficiencyToUse != FTK_proficiencyTable.ID.None)
                    {
                        FTK_proficiencyTable orbPt = FTK_proficiencyTableDB.Get(orbItem.ProficiencyToUse);
                        if (!orbPt.m_TargetFriendly)
                        {
                            tf = false;
                            tt = CharacterDummy.TargetType.Aoe;
                            useItemCard = true;
                        }
                    }
                }
            }
        }

        if (!useItemCard)
        {
            FTK_proficiencyTable.ID pid = this.GetCurrentSelectedProf();
            this.GetTargetInfo(pid, out tt, out tf);
        }
		CombatCow.m_CurrentDummy.SetEnemyDummy(_victim,tt,tf);
		CombatCow.m_CurrentDummy.RPCAllButSelf("SetEnemyDummy",_victim,tt,tf);
	}
    /// <summary>
    /// Returns None when the stored button is not a cloned proficiency button, for example Attack,
    /// Flee or Shield Taunt.
    /// </summary>
    public FTK_proficiencyTable.ID GetCurrentSelectedProf()
    {
        foreach (ProfValues pv in m_Proficiencies)
        {
            if (m_CombatActionProfile.m_Button == pv.m_Button)
            {
                return pv.m_Prof;
            }
        }
        return FTK_proficiencyTable.ID.None;
    }
	/// <summary>
	/// With no proficiency, it reports TargetType.None and not friendly.
	/// </summary>
	public void GetTargetInfo(FTK_proficiencyTable.ID pid,out CharacterDummy.TargetType _targetType, out bool _targetFriendly)
	{
		if (pid != FTK_proficiencyTable.ID.None)
		{
			FTK_proficiencyTable pt = FTK_proficiencyTableDB.Get(pid);
			_targetFriendly = pt.m_TargetFriendly;
			_targetType = pt.m_Target;
		}
		else
		{
			_targetType = CharacterDummy.TargetType.None;
			_targetFriendly = false;
		}
	}
}
