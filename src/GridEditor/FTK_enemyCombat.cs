namespace GridEditor {
	/// <summary>
	/// An enemy's combat row: its races, whether it can be distracted, and whether it encourages or
	/// distracts in a fight.
	/// </summary>
	public class FTK_enemyCombat {
		public enum ID { None, batA, goblinA, spiderA }
		public enum RaceType { none, beast, humanoid }

		public ID m_ID;
		public RaceType[] m_RaceTypes = new RaceType[0];
		public bool m_ImmuneDistract;
		public bool m_CanEncourage;
		public bool m_CanDistract;
	}
}
