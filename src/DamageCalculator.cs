using GridEditor;

/// <summary>Starts the attack steps of a fight; the last one started is kept.</summary>
public class DamageCalculator {
	public CharacterDummy m_Attacker;
	public CharacterDummy m_Victim;
	public float m_DmgMultiplier;
	public int m_BonusDmg;
	public FTK_proficiencyTable.ID m_Proficiency;

	/// <summary>A weapon-reload special attack refills the attacker's ammo instead of striking.</summary>
	public void StartEngageAttack(CharacterDummy _attacker, CharacterDummy _victim, float _dmgMultiplier, int _bonusDmg, FTK_proficiencyTable.ID _proficiency) {
		m_Attacker = _attacker;
		m_Victim = _victim;
		m_DmgMultiplier = _dmgMultiplier;
		m_BonusDmg = _bonusDmg;
		m_Proficiency = _proficiency;
		if (_attacker.m_SpecialAttack == CharacterDummy.SpecialAttack.WeaponReload) {
			_attacker.m_CurrentAmmo = _attacker.m_EventListener.m_Weapon.m_AmmoCapacity;
			_attacker.m_SpecialAttack = CharacterDummy.SpecialAttack.None;
		}
	}
}
