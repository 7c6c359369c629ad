using UnityEngine;

namespace GridEditor {
	/// <summary>
	/// A weapon's combat row: slots rolled, the skill tested, damage, its proficiencies and a bonus
	/// against one race.
	/// </summary>
	public class FTK_weaponStats2 {
		public enum DamageType { none, physical, magic }
		public enum SkillType { none, strength, vitality, intelligence, awareness, talent, quickness, luck }

		public FTK_itembase.ID m_ID;
		public int _slots;
		public SkillType _skilltest;
		public DamageType _dmgtype;
		public int _maxdmg;
		public bool m_NoRegularAttack;
		public bool m_NoFocus;
		public Sprite m_Icon;
		public string m_AttackName;
		public FTK_proficiencyTable.ID[] m_Proficiencies = new FTK_proficiencyTable.ID[0];
		public FTK_enemyCombat.RaceType m_BonusRace;
		public int m_BonusDmg;

		/// <summary>The regular attack's title, e.g. "Slash".</summary>
		public string GetAttackDisplay() {
			return m_AttackName;
		}
	}
}
