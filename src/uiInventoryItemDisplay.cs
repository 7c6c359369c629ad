/*
 * Keeps which item card is open, where it is anchored, whose item it is and in what mode, and
 * shows or hides its object.
 */
using System;
using UnityEngine;
using GridEditor;

/// <summary>
/// The item card shown beside an item button.
/// </summary>
public class uiInventoryItemDisplay : MonoBehaviour {
	/// <summary>
	/// Starts as None, and CloseImmediately sets it back to None, so GetCurrentItemID reports None
	/// while the card is closed.
	/// </summary>
	FTK_itembase.ID m_ItemID = FTK_itembase.ID.None;
	public Transform m_Anchor;
	public CharacterOverworld m_Owner;
	public uiItemDetail.Mode m_Mode;

	public void Show(FTK_itembase.ID _id, Transform _anchor, CharacterOverworld _owner, uiItemDetail.Mode _mode, uiPlayerInventory _inventory, bool _PlayUpSFX, int _price, Action _onClose, bool _doLerp) {
		m_ItemID = _id;
		m_Anchor = _anchor;
		m_Owner = _owner;
		m_Mode = _mode;
		gameObject.SetActive(true);
	}

	public void CloseImmediately() {
		m_ItemID = FTK_itembase.ID.None;
		gameObject.SetActive(false);
	}

	public FTK_itembase.ID GetCurrentItemID() {
		return m_ItemID;
	}
}
