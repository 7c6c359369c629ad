using System.Collections.Generic;
using GridEditor;

/// <summary>
/// A dungeon: a row of rooms the party goes through, and the kind of encounter being played in it.
/// </summary>
public class MiniHexDungeon : MiniHexInfo {
	public enum EncounterType { None, TreasureChest, MiniEncounter, Trap1, Trap2, Trap3, DungeonMiniEncounter }

	public EncounterType m_EncounterType;
	public List<FTK_miniEncounter.ID> m_Rooms = new List<FTK_miniEncounter.ID>();
	public int m_CurrentRoom;

	/// <summary>The heroes standing in the dungeon with health left.</summary>
	public List<CharacterOverworld> GetAlivePlayersInside() {
		List<CharacterOverworld> inside = new List<CharacterOverworld>();
		foreach (CharacterOverworld cow in FTKHub.Instance.m_CharacterOverworlds) {
			if (cow.GetPOI() == this && cow.m_CharacterStats.m_HealthCurrent > 0) inside.Add(cow);
		}
		return inside;
	}

	/// <summary>
	/// Moves _rooms rooms on (back when negative), staying within the dungeon, then shuffles the
	/// rooms still ahead.
	/// </summary>
	public void SkipRoomsAndShuffleDungeon(int _rooms) {
		m_CurrentRoom = System.Math.Min(m_Rooms.Count - 1, System.Math.Max(0, m_CurrentRoom + _rooms));
		List<FTK_miniEncounter.ID> ahead = m_Rooms.GetRange(m_CurrentRoom + 1, m_Rooms.Count - m_CurrentRoom - 1);
		FTKUtil.Shuffle(ahead);
		m_Rooms.RemoveRange(m_CurrentRoom + 1, ahead.Count);
		m_Rooms.AddRange(ahead);
	}

	/// <summary>The table row of the current room.</summary>
	public FTK_miniEncounter GetDBEntry() {
		return FTK_miniEncounterDB.Get(m_Rooms[m_CurrentRoom]);
	}
}
