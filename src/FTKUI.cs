using UnityEngine;

/// <summary>
/// The main game UI: the player slot row, the item card, the reward menu and text helpers.
/// </summary>
public class FTKUI : MonoBehaviour {
	private static FTKUI gInstance;
	public static FTKUI Instance { get { if (gInstance == null) gInstance = FindObjectOfType<FTKUI>(); return gInstance; } }

	public SlotControl m_PlayerSlots;
	public uiInventoryItemDisplay m_ItemCardDisplay;
	public uiChooseRewardMenu m_ChooseRewardMenu;
	public RectTransform m_MainCanvas;

	/// <summary>
	/// The hero holding the input takes the mouse; the others do not.
	/// </summary>
	public void UpdatePlayerMouseInputStatus() {
		CharacterOverworld inputCow = FTKInput.Instance.GetInputPlayer();
		foreach (CharacterOverworld cow in FTKHub.Instance.m_CharacterOverworlds) {
			cow.m_IsUseMouse = cow == inputCow;
		}
	}

	public void EnableEndTurnButton(bool _on, CharacterOverworld _cow) {
		uiEndTurnButton.Instance.interactable = _on;
		uiEndTurnButton.Instance.m_Owner = _cow;
	}

	public static bool IsMouseOverUI() {
		return uiFTKButton.gPointerOver != null;
	}

	public static string GetKeyInfoRichText(Color _color, bool _bold, string _text) {
		string hex = ((int)(_color.r * 255f)).ToString("X2") + ((int)(_color.g * 255f)).ToString("X2") + ((int)(_color.b * 255f)).ToString("X2");
		if (_bold) _text = "<b>" + _text + "</b>";
		return "<color=#" + hex + ">" + _text + "</color>";
	}

	/// <summary>
	/// The chance of a perfect roll before what it does, e.g. "Perfect 34%: Leave combat".
	/// </summary>
	public static string GetPerfectDescriptionFormatted(float _chance, string _desc) {
		return "Perfect " + FTKUtil.RoundToInt(_chance * 100f) + "%: " + _desc;
	}
}
