/// <summary>
/// The special skills a hero has learned.
/// </summary>
public class CharacterSkills {
	/// <summary>Elite flee: fleeing rolls a single slot.</summary>
	public bool m_Flee;
	/// <summary>May encourage an ally, who then gets a free slot.</summary>
	public bool m_Encourage;
	/// <summary>May distract an enemy attacking an ally.</summary>
	public bool m_Distract;
}
