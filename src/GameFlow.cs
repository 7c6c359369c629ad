/*
 * Networked game-flow state: the rules, difficulty, day counter, chaos level and life pool.
 * GameStatesSerialize saves several of these fields by name. Rules2 replaces the older Rules, and
 * its constructors either convert a legacy Rules together with a legacy difficulty id or copy
 * another Rules2.
 */
using System;
using UnityEngine;
using GridEditor;

public class GameFlow : FTKNetworkNonMC {
	/// <summary>Rules of saves made before Rules2.</summary>
	[Serializable]
	public class Rules {
		public int m_Lives = 3;
		public bool m_PermaDeath;
	}

	[Serializable]
	public class Rules2 {
		public int m_Lives = 3;
		public bool m_PermaDeath;
		public GameDifficulty.DifficultyType m_Difficulty = GameDifficulty.DifficultyType.Normal;

		public Rules2() {
		}

		/// <summary>Rules of a legacy save: its old rules plus its converted difficulty.</summary>
		public Rules2(Rules _rules, FTK_gameDifficulty.ID _diff) {
			m_Lives = _rules.m_Lives;
			m_PermaDeath = _rules.m_PermaDeath;
			m_Difficulty = GameDifficulty.ConvertDiffType(_diff);
		}

		/// <summary>
		/// Copies each field, so later changes to the new rules leave _rules untouched.
		/// </summary>
		public Rules2(Rules2 _rules) {
			m_Lives = _rules.m_Lives;
			m_PermaDeath = _rules.m_PermaDeath;
			m_Difficulty = _rules.m_Difficulty;
		}
	}

	private static GameFlow gInstance;
	public static GameFlow Instance { get { if (gInstance == null) gInstance = FindObjectOfType<GameFlow>(); return gInstance; } }

	public Rules2 m_Rules = new Rules2();
	public GameDifficulty.DifficultyType m_GameDifficultyType = GameDifficulty.DifficultyType.Normal;
	public int m_GameDay = 1;
	public int m_Chaos;
	public int m_MaxChaos = 5;
	public int m_LifePool;
	public float m_FrozenDmgPercent = 0.5f;
	public int m_DefaultSlots = 3;

	public int CurrentGameDay { get { return m_GameDay; } }
	public int MaxChaosCounter { get { return m_MaxChaos; } }
	/// <summary>
	/// True once chaos reaches the maximum: with the default of 5, a chaos of 5 or more is full.
	/// </summary>
	public bool FullChaos { get { return m_Chaos >= m_MaxChaos; } }

	public void SetChaos(int _chaos) {
		// Stored as given, with no clamp to 0 or to m_MaxChaos.
		m_Chaos = _chaos;
	}

	public void ReduceChaos(int _amount) {
		// Clamps at zero: chaos 2 reduced by 5 gives 0, not -3.
		m_Chaos = Math.Max(0, m_Chaos - _amount);
	}

	public void SetLifePool(int _lifePool) {
		m_LifePool = _lifePool;
	}
}
