/*
 * Copies one hero's id, name, class, level, gold and current health out of its stats for a save,
 * and can write them back onto a hero later.
 */
using System;
using GridEditor;

/// <summary>What a save holds of one hero.</summary>
[Serializable]
public class PlayerSerialize {
	public FTKPlayerID m_PlayerID;
	public string m_Name;
	public FTK_playerGameStart.ID m_Class;
	public int m_Level;
	public int m_Gold;
	public int m_Health;

	/// <summary>
	/// Leaves every field at its default.
	/// </summary>
	public PlayerSerialize() {
	}

	public PlayerSerialize(CharacterOverworld _cow) {
		CharacterStats cs = _cow.m_CharacterStats;
		m_PlayerID = _cow.m_FTKPlayerID;
		m_Name = cs.m_CharacterName;
		m_Class = cs.m_CharacterClass;
		m_Level = cs.m_PlayerLevel;
		m_Gold = cs.m_Gold;
		m_Health = cs.m_HealthCurrent;
	}

	/// <summary>
	/// Writes back every saved field except m_PlayerID, which is only read out.
	/// </summary>
	public void Restore(CharacterOverworld _cow) {
		CharacterStats cs = _cow.m_CharacterStats;
		cs.m_CharacterName = m_Name;
		cs.m_CharacterClass = m_Class;
		cs.m_PlayerLevel = m_Level;
		cs.m_Gold = m_Gold;
		cs.m_HealthCurrent = m_Health;
	}
}
