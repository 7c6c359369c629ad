/*
 * Ids only: None plus three starting choices, with no data.
 */
namespace GridEditor {
	public class FTK_playerGameStart {
		public enum ID { None, Blacksmith, Hunter, Scholar }
	}
}
