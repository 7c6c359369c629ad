/*
 * Describes a battle action beside its button, using damage and accuracy roots and texts, two
 * description lines, and the hero, skill, damage type and proficiency being shown.
 */
using UnityEngine;
using UnityEngine.UI;
using GridEditor;

/// <summary>
/// The panel beside the battle buttons describing the action shown.
/// </summary>
public class uiBattleButtonInfoPanel : MonoBehaviour {
	public Text[] m_Description = new Text[2];
	public GameObject m_DMGRoot;
	public GameObject m_ACCRoot;
	public Text m_DamageValue;
	public Text m_ACCValue;
	public CharacterOverworld m_Cow;
	public FTK_weaponStats2.SkillType m_SkillType;
	public FTK_weaponStats2.DamageType m_DamageType;
	public FTK_proficiencyTable.ID m_Prof;
	public uiBattleButton m_Button;

	/// <summary>
	/// Only records what to describe and leaves the texts and roots as they are.
	/// </summary>
	public void SetDisplay(CharacterOverworld _cow, FTK_weaponStats2.SkillType _skill, FTK_weaponStats2.DamageType _dmgType, FTK_proficiencyTable.ID _prof, uiBattleButton _button) {
		m_Cow = _cow;
		m_SkillType = _skill;
		m_DamageType = _dmgType;
		m_Prof = _prof;
		m_Button = _button;
	}
}
