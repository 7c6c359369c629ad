/*
 * Maps the legacy difficulty ids of old saves onto the current difficulty types.
 */
using GridEditor;

public class GameDifficulty {
	public enum DifficultyType { None, Easy, Normal, Hard }

	/// <summary>Current difficulty type of a legacy difficulty id.</summary>
	public static DifficultyType ConvertDiffType(FTK_gameDifficulty.ID _id) {
		switch (_id) {
			case FTK_gameDifficulty.ID.Casual: return DifficultyType.Easy;
			case FTK_gameDifficulty.ID.Standard: return DifficultyType.Normal;
			case FTK_gameDifficulty.ID.Hardcore: return DifficultyType.Hard;
		}
		// None, and any id not listed above, falls back to DifficultyType.None.
		return DifficultyType.None;
	}
}
