using System.Collections.Generic;
using GridEditor;

namespace FTKItemName {
	/// <summary>
	/// What using an item does; one instance per item id.
	/// </summary>
	public class FTKItem {
		static Dictionary<FTK_itembase.ID, FTKItem> gItems;
		public FTK_itembase.ID m_ID;
		/// <summary>Health the item gives back when used.</summary>
		public int m_Heal;

		public static FTKItem Get(FTK_itembase.ID _id) {
			if (gItems == null) {
				gItems = new Dictionary<FTK_itembase.ID, FTKItem>();
				Add(new FTKItem { m_ID = FTK_itembase.ID.herbRed, m_Heal = 5 });
				Add(new OrbItemBase { m_ID = FTK_itembase.ID.orbFire, ProficiencyToUse = FTK_proficiencyTable.ID.sweep });
			}
			return gItems[_id];
		}

		static void Add(FTKItem _item) {
			gItems[_item.m_ID] = _item;
		}

		/// <summary>
		/// Heals _cow by m_Heal; the item is used up from the container it was taken from.
		/// </summary>
		public virtual void OnUse(CharacterOverworld _cow, int _containerID) {
			_cow.m_CharacterStats.GainSpecificHealth(m_Heal);
			if (_containerID == _cow.m_PlayerInventory.m_ContainerBackpack.m_ID) _cow.m_CharacterStats.StealPackItem(m_ID, true);
		}
	}
}
