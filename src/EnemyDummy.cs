using GridEditor;

/// <summary>
/// An enemy in a fight: its combat row, where it stands in the diorama and whether it is frozen.
/// </summary>
public class EnemyDummy : CharacterDummy {
	public FTK_enemyCombat m_EnemyCombat;
	/// <summary>Place in the diorama, from bottom left to bottom right.</summary>
	public int m_DioramaTargetIndex;

	public bool Frozen { get; set; }

	public override bool CanEncourage() {
		return m_IsAlive && m_EnemyCombat.m_CanEncourage;
	}

	public override bool CanDistract() {
		return m_IsAlive && m_EnemyCombat.m_CanDistract;
	}
}
