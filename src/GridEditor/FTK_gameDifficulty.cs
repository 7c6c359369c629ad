namespace GridEditor {
	/// <summary>Legacy difficulty ids, kept for old saves.</summary>
	public class FTK_gameDifficulty {
		public enum ID { None, Casual, Standard, Hardcore }
	}
}
