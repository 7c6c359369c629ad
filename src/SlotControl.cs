using System.Collections.Generic;
using UnityEngine;
using GridEditor;

/// <summary>
/// The player's slot row in a fight: rolls an action's slots, shows them and acts on the result.
/// </summary>
public class SlotControl : SlotSystemBase {
	public enum AttackCheatType {
		None,
		KillSingle,
		KillAll,
		Miss
	}

	public AttackCheatType m_CheatAttack;
	public Sprite m_SlotSuccess;
	public Sprite m_SlotFail;
	/// <summary>Each slot of the last roll, passed or not.</summary>
	public List<bool> m_Results = new List<bool>();
	public int m_Successes;
	/// <summary>The dummy whose combat turn ended last.</summary>
	public CharacterDummy m_TurnEndedDummy;

	public override void SetPreSlotRoll(int _amount, int _spentFocus, string _goodSlot, bool _deadSlotPreview = false, bool _allowSound = true) {
		base.SetPreSlotRoll(_amount, _spentFocus, _goodSlot, _deadSlotPreview, _allowSound);
	}

	public bool Perfect { get { return m_Successes == m_Results.Count; } }

	/// <summary>
	/// An attack: on success the damage step starts with the share of passed slots as multiplier.
	/// The kill cheats pass every slot and kill the victim (or every enemy); Miss fails them all.
	/// </summary>
	public void ComputeAttackSlotResults(CharacterOverworld _cow, bool _showSlots, FTK_proficiencyTable.ID _prof) {
		FTK_weaponStats2 wep = FTK_weaponStats2DB.GetDB().GetEntry(_cow.m_WeaponID);
		int slots = wep._slots;
		float perSlot = 0f;
		if (_prof != FTK_proficiencyTable.ID.None) {
			FTK_proficiencyTable pt = FTK_proficiencyTableDB.Get(_prof);
			if (pt.m_SlotOverride > 0) slots = pt.m_SlotOverride;
			perSlot = pt.m_PerSlotSkillRoll;
		}
		Roll(_cow, slots, wep._skilltest, perSlot, _showSlots);
		EnemyDummy victim = EncounterSession.Instance.GetCurrentEnemy();
		if (m_CheatAttack == AttackCheatType.KillSingle) {
			victim.m_IsAlive = false;
		}
		else if (m_CheatAttack == AttackCheatType.KillAll) {
			foreach (EnemyDummy e in EncounterSession.Instance.m_EnemyDummies.Values) e.m_IsAlive = false;
		}
		else if (m_Successes > 0) {
			GameLogic.Instance.m_DamageCalculator.StartEngageAttack(_cow.m_CurrentDummy, victim, m_Successes / (float)m_Results.Count, 0, _prof);
		}
		m_CheatAttack = AttackCheatType.None;
		EndCombatTurn(_cow.m_CurrentDummy);
	}

	/// <summary>A perfect roll makes the hero's dummy draw the enemies' attacks.</summary>
	public void ComputeShieldTauntSlotResults(CharacterOverworld _cow, bool _showSlots) {
		Roll(_cow, GameFlow.Instance.m_DefaultSlots, FTK_weaponStats2.SkillType.vitality, FTK_proficiencyTableDB.Get(FTK_proficiencyTable.ID.taunt).m_PerSlotSkillRoll, _showSlots);
		if (Perfect) _cow.m_CurrentDummy.m_Taunting = true;
		EndCombatTurn(_cow.m_CurrentDummy);
	}

	/// <summary>A perfect roll takes the hero out of the fight; elite flee rolls one slot.</summary>
	public void ComputeFleeSlotResults(CharacterOverworld _cow, bool _showSlots) {
		int slots = _cow.m_CharacterStats.m_CharacterSkills.m_Flee ? 1 : GameFlow.Instance.m_DefaultSlots;
		Roll(_cow, slots, FTK_weaponStats2.SkillType.quickness, 0f, _showSlots);
		if (Perfect) {
			_cow.m_CharacterStats.m_IsInCombat = false;
			EncounterSession.Instance.AddCombatEventToActiveLogEntry(_cow.m_CurrentDummy.GameLogID + " fled");
		}
		EndCombatTurn(_cow.m_CurrentDummy);
	}

	/// <summary>
	/// The action is done without a roll. Spent focus is reset unless _keepFocus; the slot row
	/// is left for an attack that follows.
	/// </summary>
	public void BypassCombatSlots(CharacterDummy _dummy, bool _endTurn, bool _keepFocus, bool _attackFollows) {
		m_Results.Clear();
		m_Successes = 0;
		if (!_keepFocus) _dummy.m_CharacterOverworld.m_CharacterStats.ResetSpentFocus();
		if (!_attackFollows) ResetSlots();
		EncounterSession.Instance.AddCombatEventToActiveLogEntry(_dummy.GameLogID + " acts without a roll");
		if (_endTurn) EndCombatTurn(_dummy);
	}

	/// <summary>
	/// Each slot passes at the skill's chance; the first SpentFocus slots pass for sure. The
	/// focus is spent by the roll.
	/// </summary>
	void Roll(CharacterOverworld _cow, int _slots, FTK_weaponStats2.SkillType _skill, float _perSlot, bool _show) {
		CharacterStats cs = _cow.m_CharacterStats;
		float chance = cs.GetSkillValue(_skill, true, _perSlot);
		m_Results.Clear();
		m_Successes = 0;
		for (int i = 0; i < _slots; i++) {
			bool passed = i < cs.SpentFocus || Random.value < chance;
			if (m_CheatAttack == AttackCheatType.Miss) passed = false;
			else if (m_CheatAttack != AttackCheatType.None) passed = true;
			m_Results.Add(passed);
			if (passed) m_Successes++;
		}
		if (_show) {
			m_SlotParent.SetActive(true);
			for (int i = 0; i < m_Slots.Length; i++) {
				if (i < _slots) {
					m_Slots[i].Show(this, _skill.ToString(), m_Results[i], false, false, i < cs.SpentFocus, !m_Results[i], m_Results[i]);
					m_Slots[i].m_result.sprite = m_Results[i] ? m_SlotSuccess : m_SlotFail;
				}
				else m_Slots[i].gameObject.SetActive(false);
			}
		}
		cs.ResetSpentFocus();
	}

	/// <summary>The turn's buttons go off with the end-turn button.</summary>
	void EndCombatTurn(CharacterDummy _dummy) {
		m_TurnEndedDummy = _dummy;
		FTKUI.Instance.EnableEndTurnButton(false, _dummy.m_CharacterOverworld);
		uiBattleStanceButtons buttons = FindObjectOfType<uiBattleStanceButtons>();
		if (buttons && buttons.m_Initialized) buttons.BattleButtonsOff(false);
	}
}
