/// <summary>
/// Floating HUD texts over characters; HudTextID says which kind of text it is.
/// </summary>
public class HudTextManager {
	public enum HudTextID { None, CombatCommentary }
}
