/*
 * Fills the proficiency table with four proficiencies, giving each a new sprite named after its id
 * for its battle button.
 */
using UnityEngine;

namespace GridEditor {
	public class FTK_proficiencyTableDB : FTK_DB<FTK_proficiencyTableDB, FTK_proficiencyTable.ID, FTK_proficiencyTable> {
		void Add(FTK_proficiencyTable _p) {
			_p.m_BattleButton = new Sprite();
			_p.m_BattleButton.name = _p.m_ID.ToString();
			m_Entries[_p.m_ID] = _p;
		}

		protected override void Fill() {
			// Fields left unset keep their defaults: damage multiplier 1, and a slot override of
			// 0, which keeps the weapon's own slots.
			Add(new FTK_proficiencyTable { m_ID = FTK_proficiencyTable.ID.taunt, m_Title = "STR_profTaunt", m_Harmless = true, m_PerSlotSkillRoll = 0.1f });
			Add(new FTK_proficiencyTable { m_ID = FTK_proficiencyTable.ID.sweep, m_Title = "STR_profSweep", m_Target = CharacterDummy.TargetType.Aoe, m_DmgMultiplier = 0.5f });
			// Aimed shot always rolls 3 slots instead of the gun's 2, with a per-slot chance 0.1
			// lower.
			Add(new FTK_proficiencyTable { m_ID = FTK_proficiencyTable.ID.aimedShot, m_Title = "STR_profAimedShot", m_GunShot = true, m_SlotOverride = 3, m_DmgMultiplier = 1.5f, m_PerSlotSkillRoll = -0.1f });
			// Only this entry overrides the damage type; the others keep the enum's default, none.
			Add(new FTK_proficiencyTable { m_ID = FTK_proficiencyTable.ID.healParty, m_Title = "STR_profHealParty", m_Target = CharacterDummy.TargetType.PickFriendly, m_TargetFriendly = true, m_Harmless = true,
				m_SlotOverride = 2, m_DmgTypeOverride = FTK_weaponStats2.DamageType.magic });
		}
	}
}
