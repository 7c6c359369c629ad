using System.Collections.Generic;
using UnityEngine;
using GridEditor;

/// <summary>
/// A menu offering items to choose from; in a fight, the weapons to swap in.
/// </summary>
public class uiChooseRewardMenu : MonoBehaviour {
	public CharacterOverworld m_Owner;
	public List<FTK_itembase.ID> m_Choices = new List<FTK_itembase.ID>();
	ContinueFSM m_OnChosen;

	/// <summary>Offers the weapons in _cow's pack; the one chosen is handed to _onChosen.</summary>
	public void InitializeEquipWeaponCombat(CharacterOverworld _cow, ContinueFSM _onChosen) {
		m_Owner = _cow;
		m_Choices = _cow.m_CharacterStats.GetPackItems(FTK_itembase.ObjectType.weapon, true);
		m_OnChosen = _onChosen;
		gameObject.SetActive(true);
	}

	public void OnChoose(int _index) {
		gameObject.SetActive(false);
		m_OnChosen.Continue(m_Choices[_index]);
	}

	/// <summary>
	/// The chosen weapon goes from the pack into the owner's hand, the one held into the pack;
	/// then _continue goes on.
	/// </summary>
	public static void AcceptChooseReward(object _choice, ContinueFSM _continue) {
		CharacterOverworld cow = FTKUI.Instance.m_ChooseRewardMenu.m_Owner;
		FTK_itembase.ID weapon = (FTK_itembase.ID)_choice;
		cow.m_CharacterStats.StealPackItem(weapon, true);
		cow.m_CharacterStats.AddItem(cow.m_WeaponID);
		cow.m_WeaponID = weapon;
		cow.m_CurrentDummy.m_EventListener.m_Weapon.m_ID = weapon;
		_continue.Continue(null);
	}
}
