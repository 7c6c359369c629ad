using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A hero's main HUD: the quick-use item bar and the focus animation.
/// </summary>
public class uiPlayMainHud : MonoBehaviour {
	public CharacterOverworld m_Owner;
	public FTKInputFocus m_QuickUseInput;
	public List<uiQuickItemUseButton> m_QuickItems = new List<uiQuickItemUseButton>();
	/// <summary>Frames the focus animation runs before it calls back.</summary>
	public int m_FocusAnimFrames = 3;
	IFocusSlotCallBack m_FocusCallBack;

	/// <summary>
	/// Plays the focus animation on the slots, then calls _callBack.FocusSlotAnimateFinish.
	/// </summary>
	public void AnimateUseFocus(SlotSystemBase _slots, IFocusSlotCallBack _callBack) {
		m_FocusCallBack = _callBack;
		StartCoroutine(FocusAnim(_slots, _callBack));
	}

	IEnumerator FocusAnim(SlotSystemBase _slots, IFocusSlotCallBack _callBack) {
		for (int i = 0; i < m_FocusAnimFrames; i++) yield return null;
		if (m_FocusCallBack == _callBack) m_FocusCallBack = null;
		_callBack.FocusSlotAnimateFinish(_slots);
	}

	/// <summary>
	/// Tells the one waiting on a running focus animation that it was interrupted.
	/// </summary>
	public void InterruptFocusAnim() {
		if (m_FocusCallBack != null) m_FocusCallBack.FocusSlotAnimateInterrupt();
	}

	/// <summary>
	/// Each quick-use button shows how many of its item the hero's backpack holds.
	/// </summary>
	public void RefreshQuickItems() {
		foreach (uiQuickItemUseButton b in m_QuickItems) {
			b.m_Owner = m_Owner;
			b.SetQuantityDisplay(m_Owner.m_CharacterStats.GetItemCount(b.m_ItemId));
		}
	}
}
