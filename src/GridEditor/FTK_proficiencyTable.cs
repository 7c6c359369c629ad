using UnityEngine;

namespace GridEditor {
	/// <summary>
	/// A proficiency (a weapon's special attack, or the shield taunt): its targets, slots and damage.
	/// </summary>
	public class FTK_proficiencyTable {
		public enum ID { None, taunt, sweep, aimedShot, healParty }

		public ID m_ID;
		/// <summary>TextMisc key of the title; the description is under the same key + "Desc".</summary>
		public string m_Title;
		public Sprite m_BattleButton;
		public bool m_GunShot;
		public CharacterDummy.TargetType m_Target;
		public bool m_TargetFriendly;
		public bool m_Harmless;
		/// <summary>Slots rolled instead of the weapon's; 0 or less keeps the weapon's own.</summary>
		public int m_SlotOverride;
		public float m_DmgMultiplier = 1f;
		public FTK_weaponStats2.DamageType m_DmgTypeOverride;
		/// <summary>Added to the per-slot chance of the skill roll.</summary>
		public float m_PerSlotSkillRoll;

		public string GetDisplayTitle() {
			return FTKHub.Localized<Google2u.TextMisc>(m_Title);
		}

		/// <summary>
		/// Who it targets, and the chance of a perfect roll with _cow's weapon before what it does.
		/// </summary>
		public string[] GetBattleButtonInfo(CharacterOverworld _cow) {
			string target = "STR_battleButtonsSingleTarget";
			if (m_TargetFriendly) target = "STR_battleButtonsTargetParty";
			else if (m_Target == CharacterDummy.TargetType.Aoe) target = "STR_battleButtonsTargetAll";
			FTK_weaponStats2 wep = FTK_weaponStats2DB.GetDB().GetEntry(_cow.m_WeaponID);
			int slots = m_SlotOverride > 0 ? m_SlotOverride : wep._slots;
			float chance = _cow.m_CharacterStats.CalculateFullSkillChance(wep._skilltest, slots, m_PerSlotSkillRoll);
			return new string[] {
				FTKHub.Localized<Google2u.TextMenu>(target),
				FTKUI.GetPerfectDescriptionFormatted(chance, FTKHub.Localized<Google2u.TextMisc>(m_Title + "Desc"))
			};
		}
	}
}
