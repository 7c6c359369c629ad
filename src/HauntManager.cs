/// <summary>
/// The haunts of the game; the Royal Droll takes a slot of each roll while it haunts.
/// </summary>
public class HauntManager {
	public static bool gRoyalDrollActive;

	/// <summary>Whether the Royal Droll haunts now; with _inCombat only while a fight is on.</summary>
	public static bool IsRoyalDrollActive(bool _inCombat) {
		return gRoyalDrollActive && (!_inCombat || EncounterSession.Instance.m_IsInCombat);
	}
}
