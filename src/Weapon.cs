using System.Collections.Generic;
using GridEditor;

/// <summary>
/// The weapon a combat dummy holds: which item it is and how many rounds it loads.
/// </summary>
public class Weapon {
	public FTK_itembase.ID m_ID;
	/// <summary>Rounds a full magazine holds; 0 for weapons without ammo.</summary>
	public int m_AmmoCapacity;

	public List<FTK_proficiencyTable.ID> GetProficiencyIDs() {
		return new List<FTK_proficiencyTable.ID>(FTK_weaponStats2DB.GetDB().GetEntry(m_ID).m_Proficiencies);
	}
}
