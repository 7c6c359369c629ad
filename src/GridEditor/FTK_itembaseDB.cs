/*
 * Fills the item table with each item's object type; None has no row, so GetEntry on it throws
 * KeyNotFoundException.
 */
namespace GridEditor {
	public class FTK_itembaseDB : FTK_DB<FTK_itembaseDB, FTK_itembase.ID, FTK_itembase> {
		void Add(FTK_itembase.ID _id, FTK_itembase.ObjectType _type) {
			// Builds the row from the same id it is keyed by, so key and m_ID always agree.
			m_Entries[_id] = new FTK_itembase { m_ID = _id, m_ObjectType = _type };
		}

		protected override void Fill() {
			// These three weapons each have a row in the weapon stats table.
			Add(FTK_itembase.ID.swordA, FTK_itembase.ObjectType.weapon);
			Add(FTK_itembase.ID.gunA, FTK_itembase.ObjectType.weapon);
			Add(FTK_itembase.ID.staffA, FTK_itembase.ObjectType.weapon);
			Add(FTK_itembase.ID.shieldA, FTK_itembase.ObjectType.shield);
			Add(FTK_itembase.ID.helmetA, FTK_itembase.ObjectType.armor);
			Add(FTK_itembase.ID.godsbeard, FTK_itembase.ObjectType.consumable);
			Add(FTK_itembase.ID.herbRed, FTK_itembase.ObjectType.consumable);
			Add(FTK_itembase.ID.orbFire, FTK_itembase.ObjectType.orb);
		}
	}
}
