/*
 * Fills the mini encounter table; each encounter's featured enemy is an FTK_enemyCombat id.
 */
namespace GridEditor {
	public class FTK_miniEncounterDB : FTK_DB<FTK_miniEncounterDB, FTK_miniEncounter.ID, FTK_miniEncounter> {
		void Add(FTK_miniEncounter.ID _id, FTK_enemyCombat.ID _featured) {
			m_Entries[_id] = new FTK_miniEncounter { m_ID = _id, m_FeaturedEnemy = _featured };
		}

		protected override void Fill() {
			// None marks an encounter with no featured enemy, as with the chest and the empty
			// hall.
			Add(FTK_miniEncounter.ID.TreasureChest, FTK_enemyCombat.ID.None);
			Add(FTK_miniEncounter.ID.goblinDen, FTK_enemyCombat.ID.goblinA);
			Add(FTK_miniEncounter.ID.emptyHall, FTK_enemyCombat.ID.None);
		}
	}
}
