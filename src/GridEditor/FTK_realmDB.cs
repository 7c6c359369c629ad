/*
 * Fills a row for every realm id, None included; only Ocean is flagged as ocean.
 */
namespace GridEditor {
	public class FTK_realmDB : FTK_DB<FTK_realmDB, FTK_realm.ID, FTK_realm> {
		protected override void Fill() {
			m_Entries[FTK_realm.ID.None] = new FTK_realm();
			m_Entries[FTK_realm.ID.Grassland] = new FTK_realm();
			m_Entries[FTK_realm.ID.Swamp] = new FTK_realm();
			m_Entries[FTK_realm.ID.Ocean] = new FTK_realm { m_IsOcean = true };
		}
	}
}
