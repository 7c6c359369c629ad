using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A character standing in a fight (a hero's stand-in here; EnemyDummy for enemies): its weapon,
/// ammo, conditions, target and the texts shown over it.
/// </summary>
public class CharacterDummy : FTKNetworkNonMC {
	public enum SpecialAttack { None, WeaponReload }
	public enum TargetType { None, PickFriendly, Aoe }

	public CharacterOverworld m_CharacterOverworld;
	public CharacterEventListener m_EventListener;
	public DummyFX m_DummyFX = new DummyFX();
	public int m_CurrentAmmo;
	public SpecialAttack m_SpecialAttack;
	public bool m_IsAlive = true;
	public TargetType m_TargetType;
	public bool m_TargetFriendly;
	/// <summary>Draws the enemies' attacks (a shield taunt succeeded).</summary>
	public bool m_Taunting;
	/// <summary>HUD texts shown over the dummy, oldest first.</summary>
	public List<string> m_HudTexts = new List<string>();
	/// <summary>Ability events played, as "trigger: text (sound)".</summary>
	public List<string> m_AbilityEvents = new List<string>();

	public bool Wet { get; set; }
	public bool Illuminated { get; set; }
	public bool Darkness { get; set; }
	public FTKPlayerID FID { get; set; }
	/// <summary>The name the combat log gives the dummy.</summary>
	public string GameLogID { get { return name + "#" + FID.m_ID; } }

	public virtual bool CanEncourage() {
		return m_IsAlive && m_CharacterOverworld.m_CharacterStats.m_CharacterSkills.m_Encourage;
	}

	public virtual bool CanDistract() {
		return m_IsAlive && m_CharacterOverworld.m_CharacterStats.m_CharacterSkills.m_Distract;
	}

	/// <summary>Plays the animation and sound and shows the text; _sync plays it on the other clients too.</summary>
	public void PlayCharacterAbilityEvent(CharacterEventListener.CombatAnimTrigger _trigger, bool _sync, string _hudText, string _sound) {
		m_AbilityEvents.Add(_trigger + ": " + _hudText + " (" + _sound + ")");
		SpawnHudText(_hudText, string.Empty, HudTextManager.HudTextID.CombatCommentary);
		if (_sync) RPCAllButSelf("PlayCharacterAbilityEvent", _trigger, false, _hudText, _sound);
	}

	public void SpawnHudText(string _text, string _icon, HudTextManager.HudTextID _id) {
		m_HudTexts.Add(_text);
	}

	public void SpawnHudTextRPC(string _text, string _icon, HudTextManager.HudTextID _id) {
		RPCAllSelf("SpawnHudText", _text, _icon, _id);
	}

	/// <summary>Aims at _victim, which becomes the fight's current enemy when it is one.</summary>
	public void SetEnemyDummy(FTKPlayerID _victim, TargetType _targetType, bool _targetFriendly) {
		m_TargetType = _targetType;
		m_TargetFriendly = _targetFriendly;
		if (EncounterSession.Instance.m_EnemyDummies.ContainsKey(_victim)) EncounterSession.Instance.m_CurrentEnemy = _victim;
	}
}
