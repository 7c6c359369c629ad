using UnityEngine;

/// <summary>
/// Sits on a character's model: where its head is and the weapon in its hand.
/// </summary>
public class CharacterEventListener : MonoBehaviour {
	public enum CombatAnimTrigger { None, ItemUse }

	public Transform m_TargetTopHead;
	public Weapon m_Weapon;
}
