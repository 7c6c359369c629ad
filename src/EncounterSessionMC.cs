using System.Collections.Generic;
using UnityEngine;
using GridEditor;

/// <summary>
/// The master client's side of an encounter: who takes part (the vote queue) and how it goes on.
/// </summary>
public class EncounterSessionMC : MonoBehaviour {
	private static EncounterSessionMC gInstance;
	public static EncounterSessionMC Instance { get { if (gInstance == null) gInstance = FindObjectOfType<EncounterSessionMC>(); return gInstance; } }

	public enum VoteType { None, Fight }

	public List<FTKPlayerID> m_VoteQueue = new List<FTKPlayerID>();
	/// <summary>Steps the encounter took, oldest first: "finished 1", "battle 1 batA".</summary>
	public List<string> m_Flow = new List<string>();

	/// <summary>The player's mini encounter is over.</summary>
	public void CommenceMiniEncounterFinished(FTKPlayerID _player) {
		m_Flow.Add("finished " + _player.m_ID);
	}

	/// <summary>The player's mini encounter turns into a fight against _enemy.</summary>
	public void CommenceMiniEncounterBattle(FTKPlayerID _player, FTK_enemyCombat.ID _enemy) {
		m_Flow.Add("battle " + _player.m_ID + " " + _enemy);
		EncounterSession.Instance.m_IsInCombat = true;
	}
}
