using System;
using System.Collections.Generic;
using UnityEngine;
using GridEditor;
using Random = UnityEngine.Random;

/// <summary>
/// A hero's stats and items; it sits on the hero's object next to its CharacterOverworld.
/// </summary>
public class CharacterStats : FTKNetworkNonMC {
	public enum CurseType { None, Unlucky, Feeble, Blind, Foolish, Clumsy, Unwell, Lethargic }
	public enum SecondayDamageType { Default, Trap }

	/// <summary>XP a level takes per level reached: level 2 takes 100 XP more, level 3 200 more.</summary>
	public static int gXpPerLevel = 100;

	public string m_CharacterName;
	public FTK_playerGameStart.ID m_CharacterClass;
	public int m_PlayerLevel = 1;
	/// <summary>XP gathered toward the next level.</summary>
	public int m_XP;
	public int m_Gold;
	public int m_HealthCurrent = 20;
	public int m_HealthMax = 20;
	public int m_FocusPoints;
	public int m_MaxFocus = 3;
	/// <summary>Turns of poison left.</summary>
	public int m_Poison;
	public int m_SkipTurns;
	/// <summary>Moves left this turn.</summary>
	public int m_Movement;
	public bool m_IsInCombat;
	public CharacterSkills m_CharacterSkills = new CharacterSkills();
	/// <summary>Chance of passing one slot of each skill, indexed by SkillType.</summary>
	public float[] m_Skills = new float[Enum.GetValues(typeof(FTK_weaponStats2.SkillType)).Length];
	public List<CurseType> m_Curses = new List<CurseType>();
	public List<ProficiencyBase.Category> m_Immunities = new List<ProficiencyBase.Category>();
	public List<FTK_itembase.ID> m_BeltItems = new List<FTK_itembase.ID>();
	public List<FTK_itembase.ID> m_PackItems = new List<FTK_itembase.ID>();
	public List<FTK_itembase.ID> m_EquippedItems = new List<FTK_itembase.ID>();
	/// <summary>The kind of the last non-combat damage taken.</summary>
	public SecondayDamageType m_LastDamageType;

	public int MaxFocus { get { return m_MaxFocus; } }
	/// <summary>Slots of the current action already made sure of with focus.</summary>
	public int SpentFocus { get; set; }

	CharacterOverworld Cow { get { return GetComponent<CharacterOverworld>(); } }

	public static CurseType GetRandomCurse() {
		return (CurseType)Random.Range((int)CurseType.Unlucky, (int)CurseType.Lethargic + 1);
	}

	public void SetNewCurse(CurseType _curse, bool _sync) {
		if (!m_Curses.Contains(_curse)) m_Curses.Add(_curse);
		if (_sync) SyncMember("m_Curses");
	}

	public bool HasImmunity(ProficiencyBase.Category _category) {
		return m_Immunities.Contains(_category);
	}

	public void SetPoison(int _turns) {
		m_Poison = _turns;
	}

	/// <summary>Gold never goes below 0. _showHud shows the change over the hero, _sync sends it to the others.</summary>
	public void ChangeGold(int _amount, bool _showHud, bool _sync, bool _gain) {
		m_Gold = Math.Max(0, m_Gold + _amount);
		if (_showHud) Cow.SpawnHudText((_gain ? "+" : "") + _amount + " gold", string.Empty, false);
		if (_sync) SyncMember("m_Gold");
	}

	/// <summary>Health falls to 0 at most; a hero at 0 waits to respawn.</summary>
	public void TakeSecondaryDamageNonCombat(int _damage, SecondayDamageType _type) {
		m_LastDamageType = _type;
		m_HealthCurrent = Math.Max(0, m_HealthCurrent - _damage);
		if (m_HealthCurrent == 0) Cow.m_WaitForRespawn = true;
	}

	public void TakeSecondaryDamageNonCombatRPC(int _damage, SecondayDamageType _type) {
		RPCAllSelf("TakeSecondaryDamageNonCombat", _damage, _type);
	}

	public void GainSpecificHealth(int _health) {
		m_HealthCurrent = Math.Min(m_HealthMax, m_HealthCurrent + _health);
	}

	public void PlayerFullHeal4() {
		m_HealthCurrent = m_HealthMax;
	}

	public int GetXpTillNextPlayerLevel() {
		return m_PlayerLevel * gXpPerLevel - m_XP;
	}

	/// <summary>Adds (or takes away) XP; enough XP raises the level, and XP lost never lowers it.</summary>
	public void UpdateXP(int _xp) {
		m_XP = Math.Max(0, m_XP + _xp);
		while (GetXpTillNextPlayerLevel() <= 0) {
			m_XP -= m_PlayerLevel * gXpPerLevel;
			m_PlayerLevel++;
		}
	}

	public void ResetXP() {
		m_XP = 0;
	}

	public void ResetSpentFocus() {
		SpentFocus = 0;
	}

	public bool CanFocus() {
		return m_FocusPoints > 0;
	}

	/// <summary>Focus stays between 0 and MaxFocus.</summary>
	public void UpdateFocusPoints(int _amount, bool _sync = false) {
		m_FocusPoints = Math.Min(MaxFocus, Math.Max(0, m_FocusPoints + _amount));
		if (_sync) SyncMember("m_FocusPoints");
	}

	public void AugmentCharacterOther(FTK_miniEncounter.TrainerType _type, int _amount) {
		if (_type == FTK_miniEncounter.TrainerType.MaxFocus) m_MaxFocus += _amount;
	}

	/// <summary>The per-slot chance of a skill plus _perSlotBonus; _capped keeps it between 0 and 1.</summary>
	public float GetSkillValue(FTK_weaponStats2.SkillType _skill, bool _capped, float _perSlotBonus) {
		float v = m_Skills[(int)_skill] + _perSlotBonus;
		return _capped ? Math.Min(1f, Math.Max(0f, v)) : v;
	}

	/// <summary>The chance of passing every one of _slots slots.</summary>
	public float CalculateFullSkillChance(FTK_weaponStats2.SkillType _skill, int _slots, float _perSlotBonus) {
		return (float)Math.Pow(GetSkillValue(_skill, true, _perSlotBonus), _slots);
	}

	/// <summary>The held weapon's max damage, plus its bonus when the victim is of the weapon's bonus race.</summary>
	public int GetWeaponMaxDamage(FTK_enemyCombat.RaceType[] _races) {
		FTK_weaponStats2 wep = FTK_weaponStats2DB.GetDB().GetEntry(Cow.m_WeaponID);
		int dmg = wep._maxdmg;
		if (_races != null && wep.m_BonusRace != FTK_enemyCombat.RaceType.none && Array.IndexOf(_races, wep.m_BonusRace) >= 0) dmg += wep.m_BonusDmg;
		return dmg;
	}

	/// <summary>How many of the item the belt and pack hold.</summary>
	public int GetItemCount(FTK_itembase.ID _id) {
		return m_BeltItems.FindAll(i => i == _id).Count + m_PackItems.FindAll(i => i == _id).Count;
	}

	/// <summary>The pack items of one type; with _unique each item once.</summary>
	public List<FTK_itembase.ID> GetPackItems(FTK_itembase.ObjectType _type, bool _unique) {
		List<FTK_itembase.ID> items = new List<FTK_itembase.ID>();
		foreach (FTK_itembase.ID id in m_PackItems) {
			if (FTK_itembaseDB.Get(id).m_ObjectType == _type && !(_unique && items.Contains(id))) items.Add(id);
		}
		return items;
	}

	public FTK_itembase.ID GetRandomBeltItem() {
		return m_BeltItems.Count == 0 ? FTK_itembase.ID.None : m_BeltItems[Random.Range(0, m_BeltItems.Count)];
	}

	/// <summary>With _unique every different item has the same chance, however many of it there are.</summary>
	public FTK_itembase.ID GetRandomPackItem(FTKRandom _random, bool _unique) {
		List<FTK_itembase.ID> items = _unique ? new List<FTK_itembase.ID>(new HashSet<FTK_itembase.ID>(m_PackItems)) : m_PackItems;
		return items.Count == 0 ? FTK_itembase.ID.None : items[_random.Range(0, items.Count)];
	}

	public FTK_itembase.ID GetRandomEquippedItem() {
		return m_EquippedItems.Count == 0 ? FTK_itembase.ID.None : m_EquippedItems[Random.Range(0, m_EquippedItems.Count)];
	}

	public void AddItem(FTK_itembase.ID _id) {
		m_PackItems.Add(_id);
		InventoryChanged("oncowinvadd", "m_PackItems", false);
	}

	public void StealBeltItem(FTK_itembase.ID _id, bool _sync = false) {
		if (m_BeltItems.Remove(_id)) InventoryChanged("oncowinvremove", "m_BeltItems", _sync);
	}

	public void StealPackItem(FTK_itembase.ID _id, bool _sync = false) {
		if (m_PackItems.Remove(_id)) InventoryChanged("oncowinvremove", "m_PackItems", _sync);
	}

	public void StealEquippedItem(FTK_itembase.ID _id, bool _sync = false) {
		if (m_EquippedItems.Remove(_id)) InventoryChanged("oncowinvremove", "m_EquippedItems", _sync);
	}

	void InventoryChanged(string _event, string _member, bool _sync) {
		if (_sync) SyncMember(_member);
		FTKHub.Instance.m_Events.TriggerEvent(_event, new FTKEventManager.EventPayload { m_Sender = Cow });
	}
}
