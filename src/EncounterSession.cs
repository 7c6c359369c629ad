using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The fight being played: the dummies of both sides, the current enemy, the vote and the combat log.
/// </summary>
public class EncounterSession : FTKNetworkNonMC {
	private static EncounterSession gInstance;
	public static EncounterSession Instance { get { if (gInstance == null) gInstance = FindObjectOfType<EncounterSession>(); return gInstance; } }

	public Dictionary<FTKPlayerID, EnemyDummy> m_EnemyDummies = new Dictionary<FTKPlayerID, EnemyDummy>();
	public Dictionary<FTKPlayerID, CharacterDummy> m_PlayerDummies = new Dictionary<FTKPlayerID, CharacterDummy>();
	public FTKPlayerID m_CurrentEnemy;
	public bool m_IsInCombat;
	public EncounterSessionMC.VoteType m_VoteType;
	public FTKInputFocus m_VoteInputFocus;
	/// <summary>Events of the active log entry, oldest first.</summary>
	public List<string> m_CombatLog = new List<string>();

	public EnemyDummy GetCurrentEnemy() {
		return m_EnemyDummies[m_CurrentEnemy];
	}

	/// <summary>The enemies still standing, but _enemy.</summary>
	public List<CharacterDummy> GetOtherCombatEnemyMembers(EnemyDummy _enemy) {
		return Others(m_EnemyDummies.Values, _enemy);
	}

	/// <summary>The heroes' dummies still standing, but _dummy.</summary>
	public List<CharacterDummy> GetOtherCombatPlayerMembers(CharacterDummy _dummy) {
		return Others(m_PlayerDummies.Values, _dummy);
	}

	static List<CharacterDummy> Others<T>(IEnumerable<T> _all, CharacterDummy _self) where T : CharacterDummy {
		List<CharacterDummy> others = new List<CharacterDummy>();
		foreach (T d in _all) {
			if (d != _self && d.m_IsAlive) others.Add(d);
		}
		return others;
	}

	/// <summary>Every hero not waiting to respawn is fully healed.</summary>
	public void OverworldFullPartyHeal() {
		foreach (CharacterOverworld cow in FTKHub.Instance.m_CharacterOverworlds) {
			if (!cow.m_WaitForRespawn) cow.m_CharacterStats.PlayerFullHeal4();
		}
	}

	public void AddCombatEventToActiveLogEntry(string _event) {
		m_CombatLog.Add(_event);
	}
}
