/*
 * Marks a battle button with the combat action it stands for and holds its Button and Selectable.
 */
using UnityEngine;
using UnityEngine.UI;

public class uiBattleButton : MonoBehaviour {
	public enum BattleButtonType {
		flee,
		attack,
		shieldtaunt,
		proficiency,
		equipweapon,
		partyheal,
		reload
	}

	public BattleButtonType m_ButtonType;
	public Button m_Button;
	public Selectable m_Selectable;
}
