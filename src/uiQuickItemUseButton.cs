/*
 * A quick-use button for one item of its owner. Selecting it shows the highlight and, for the
 * current input player only, the item card. Clicking uses the item from the backpack and clears
 * the highlight. In combat a click also drops input focus, and hands focus to the vote focus when
 * a vote is active.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class uiQuickItemUseButton : uiFTKButton, IPointerExitHandler
{
	public GridEditor.FTK_itembase.ID m_ItemId;

	public Text m_Quantity;

	public Image m_Icon;

	[NonSerialized]
	public CharacterOverworld m_Owner;

	public Button m_Button;

	public Image m_HightLight;

	public override void Awake()
	{
		base.Awake();
		m_OnSelect = OnSelect;
		m_OnDeselect = OnDeselect;
		m_HightLight.enabled = false;
	}

	public void SetQuantityDisplay(int _quantity)
	{
		// A quantity of 1 hides the count badge, while any other value, 0 included, shows it.
		if (_quantity == 1)
		{
			m_Quantity.text = string.Empty;
			m_Quantity.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			m_Quantity.text = _quantity.ToString();
			m_Quantity.transform.parent.gameObject.SetActive(true);
		}
	}

	public void OnClick()
	{
		FTKItemName.FTKItem.Get(m_ItemId).OnUse(m_Owner, m_Owner.m_PlayerInventory.m_ContainerBackpack.m_ID);
		// OnDeselect is called directly so the card closes even though selection has not changed.
		OnDeselect();
		if (EncounterSession.Instance.m_IsInCombat)
		{
			FTKInput.Instance.LostFocus(m_InputFocus, false);
			if (EncounterSession.Instance.m_VoteType != EncounterSessionMC.VoteType.None)
			{
				FTKInput.Instance.SetFocus(EncounterSession.Instance.m_VoteInputFocus, null, false, null, false);
			}
		}
	}

	public void OnSelect()
	{
		m_HightLight.enabled = true;
		if (m_Owner == FTKInput.Instance.GetInputPlayer())
		{
			FTKUI.Instance.m_ItemCardDisplay.Show(m_ItemId, transform, m_Owner, uiItemDetail.Mode.ItemDisplay, null, _PlayUpSFX: false, 0, null, _doLerp: true);
		}
	}

	public void OnDeselect()
	{
		m_HightLight.enabled = false;
		FTKUI.Instance.m_ItemCardDisplay.CloseImmediately();
	}
}
