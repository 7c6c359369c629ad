namespace GridEditor {
	/// <summary>
	/// An item: what kind of object it is (weapon, shield, ...).
	/// </summary>
	public class FTK_itembase {
		public enum ID { None, swordA, gunA, staffA, shieldA, helmetA, godsbeard, herbRed, orbFire }
		public enum ObjectType { none, weapon, shield, armor, consumable, orb }

		public ID m_ID;
		public ObjectType m_ObjectType;
	}
}
