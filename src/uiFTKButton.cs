using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Base of the game's buttons: calls m_OnSelect when the pointer enters and m_OnDeselect when
/// it leaves; IsMouseOverUI reads the button under the pointer.
/// </summary>
public class uiFTKButton : MonoBehaviour {
	public static uiFTKButton gPointerOver;
	public FTKInputFocus m_InputFocus;
	public Action m_OnSelect;
	public Action m_OnDeselect;

	/// <summary>
	/// A button without a focus set takes the one of the bar it sits in.
	/// </summary>
	public virtual void Awake() {
		if (!m_InputFocus && transform.parent) m_InputFocus = transform.parent.GetComponent<FTKInputFocus>();
	}

	public void OnPointerEnter(PointerEventData _data) {
		gPointerOver = this;
		if (m_OnSelect != null) m_OnSelect();
	}

	public void OnPointerExit(PointerEventData _data) {
		if (gPointerOver == this) gPointerOver = null;
		if (m_OnDeselect != null) m_OnDeselect();
	}
}
