using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A group of selectables that can hold the input; FTKInput gives the input to one at a time.
/// </summary>
public class FTKInputFocus : MonoBehaviour {
	public FTKInput.InputMode m_InputMode;
	public List<Selectable> m_Selectables = new List<Selectable>();
	public Selectable m_FirstSelected;
	public bool m_HasInputFocus;

	public void AddSelectables(Selectable _selectable) {
		m_Selectables.Add(_selectable);
	}

	/// <summary>
	/// True only while this focus holds the input and the action was pressed this frame.
	/// </summary>
	public bool GetButtonDown(string _action) {
		return m_HasInputFocus && Input.GetButtonDown(_action);
	}
}
