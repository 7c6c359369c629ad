namespace GridEditor {
	/// <summary>
	/// A mini encounter (a chest, a dungeon room): the enemy a fight there starts with.
	/// </summary>
	public class FTK_miniEncounter {
		public enum ID { None, TreasureChest, goblinDen, emptyHall }
		/// <summary>What a trainer (or an outcome acting as one) raises.</summary>
		public enum TrainerType { None, MaxFocus }

		public ID m_ID;
		public FTK_enemyCombat.ID m_FeaturedEnemy;
	}
}
