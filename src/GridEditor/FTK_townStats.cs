/*
 * Town ids only: None and two kinds of town.
 */
namespace GridEditor {
	public class FTK_townStats {
		public enum ID { None, Village, Harbor }
	}
}
