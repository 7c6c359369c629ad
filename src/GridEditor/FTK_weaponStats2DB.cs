/*
 * Fills the weapon stats table with three weapons keyed by item id, giving each a new sprite named
 * after its id as its icon.
 */
using UnityEngine;

namespace GridEditor {
	public class FTK_weaponStats2DB : FTK_DB<FTK_weaponStats2DB, FTK_itembase.ID, FTK_weaponStats2> {
		void Add(FTK_weaponStats2 _w) {
			_w.m_Icon = new Sprite();
			_w.m_Icon.name = _w.m_ID.ToString();
			// Keyed by item id, so FTK_proficiencyTable.GetBattleButtonInfo throws
			// KeyNotFoundException for a hero whose m_WeaponID is not one of these weapons.
			m_Entries[_w.m_ID] = _w;
		}

		protected override void Fill() {
			// The sword deals 4 extra damage against beasts; the gun and the staff set no bonus
			// race or bonus damage.
			Add(new FTK_weaponStats2 { m_ID = FTK_itembase.ID.swordA, _slots = 3, _skilltest = FTK_weaponStats2.SkillType.strength, _dmgtype = FTK_weaponStats2.DamageType.physical, _maxdmg = 10, m_AttackName = "Slash",
				m_Proficiencies = new[] { FTK_proficiencyTable.ID.sweep }, m_BonusRace = FTK_enemyCombat.RaceType.beast, m_BonusDmg = 4 });
			Add(new FTK_weaponStats2 { m_ID = FTK_itembase.ID.gunA, _slots = 2, _skilltest = FTK_weaponStats2.SkillType.awareness, _dmgtype = FTK_weaponStats2.DamageType.physical, _maxdmg = 14, m_AttackName = "Shoot",
				m_Proficiencies = new[] { FTK_proficiencyTable.ID.aimedShot } });
			Add(new FTK_weaponStats2 { m_ID = FTK_itembase.ID.staffA, _slots = 4, _skilltest = FTK_weaponStats2.SkillType.intelligence, _dmgtype = FTK_weaponStats2.DamageType.magic, _maxdmg = 8, m_AttackName = "Zap",
				m_Proficiencies = new[] { FTK_proficiencyTable.ID.healParty } });
		}
	}
}
