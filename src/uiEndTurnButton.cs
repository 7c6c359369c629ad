/*
 * Button that ends its owner's combat turn without a roll.
 */
using UnityEngine.UI;

public class uiEndTurnButton : Button {
	private static uiEndTurnButton gInstance;
	public static uiEndTurnButton Instance { get { if (gInstance == null) gInstance = FindObjectOfType<uiEndTurnButton>(); return gInstance; } }

	/// <summary>The hero whose turn the button ends.</summary>
	public CharacterOverworld m_Owner;

	public void OnEndTurn() {
		// The button goes off first, then the bypass resets spent focus and the slot row and ends
		// the turn.
		interactable = false;
		FTKUI.Instance.m_PlayerSlots.BypassCombatSlots(m_Owner.m_CurrentDummy, true, false, false);
	}
}
