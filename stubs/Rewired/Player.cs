// A plain stand-in for the input library's player, written for this project: only what
// FTKInput.GetButtonDown(player, action) needs. Actions are read from the engine stand-in's Input.
namespace Rewired {
	public class Player {
		public int id;

		public Player(int _id) {
			id = _id;
		}

		public bool GetButtonDown(string _actionName) {
			return UnityEngine.Input.GetButtonDown(_actionName);
		}
	}
}
