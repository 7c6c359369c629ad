/*
 * Fills the enemy combat table with three enemies, each row stored under its own m_ID.
 */
namespace GridEditor {
	public class FTK_enemyCombatDB : FTK_DB<FTK_enemyCombatDB, FTK_enemyCombat.ID, FTK_enemyCombat> {
		void Add(FTK_enemyCombat _e) {
			// A second row with the same m_ID replaces the first rather than throwing.
			m_Entries[_e.m_ID] = _e;
		}

		protected override void Fill() {
			Add(new FTK_enemyCombat { m_ID = FTK_enemyCombat.ID.batA, m_RaceTypes = new[] { FTK_enemyCombat.RaceType.beast }, m_CanDistract = true });
			Add(new FTK_enemyCombat { m_ID = FTK_enemyCombat.ID.goblinA, m_RaceTypes = new[] { FTK_enemyCombat.RaceType.humanoid }, m_CanEncourage = true, m_CanDistract = true });
			// The spider is the only enemy here that is immune to distraction.
			Add(new FTK_enemyCombat { m_ID = FTK_enemyCombat.ID.spiderA, m_RaceTypes = new[] { FTK_enemyCombat.RaceType.beast }, m_ImmuneDistract = true, m_CanEncourage = true });
		}
	}
}
