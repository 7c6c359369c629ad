using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Decides which FTKInputFocus holds the input and which selectable is selected in it.
/// </summary>
public class FTKInput : MonoBehaviour {
	private static FTKInput gInstance;
	public static FTKInput Instance { get { if (gInstance == null) gInstance = FindObjectOfType<FTKInput>(); return gInstance; } }

	public enum InputMode {
		None,
		InCombatUI
	}

	public InputMode m_InputMode;
	public FTKInputFocus m_CurrentInputFocus;
	public Selectable m_CurrentSelected;
	/// <summary>Where LostFocus goes back to.</summary>
	public FTKInputFocus m_ReturnFocus;

	/// <summary>
	/// Gives _focus the input and selects _selected (or the focus's first selectable with
	/// _selectFirst). _rememberCurrent keeps the focus held now as the one to go back to, unless
	/// _returnFocus names another.
	/// </summary>
	public void SetFocus(FTKInputFocus _focus, Selectable _selected, bool _rememberCurrent = false, FTKInputFocus _returnFocus = null, bool _selectFirst = false) {
		FTKInputFocus previous = m_CurrentInputFocus;
		if (previous) previous.m_HasInputFocus = false;
		m_ReturnFocus = _returnFocus ? _returnFocus : (_rememberCurrent ? previous : null);
		m_CurrentInputFocus = _focus;
		m_CurrentSelected = (_selected == null && _selectFirst && _focus) ? _focus.m_FirstSelected : _selected;
		if (_focus) {
			_focus.m_HasInputFocus = true;
			m_InputMode = _focus.m_InputMode;
		}
	}

	/// <summary>
	/// _focus gives up the input; with _goBack the remembered focus takes it again.
	/// </summary>
	public void LostFocus(FTKInputFocus _focus, bool _goBack) {
		_focus.m_HasInputFocus = false;
		if (m_CurrentInputFocus != _focus) return;
		m_CurrentInputFocus = null;
		m_CurrentSelected = null;
		m_InputMode = InputMode.None;
		if (_goBack && m_ReturnFocus) SetFocus(m_ReturnFocus, m_ReturnFocus.m_FirstSelected);
	}

	public bool GetButtonDown(Rewired.Player _player, string _action) {
		return _player != null && _player.GetButtonDown(_action);
	}

	/// <summary>
	/// The hero holding the input: the one whose combat turn it is.
	/// </summary>
	public CharacterOverworld GetInputPlayer() {
		return GameLogic.Instance.GetCurrentCombatCOW();
	}
}
