// A plain stand-in for the Photon library's hashtable, written for this project.
using System.Collections.Generic;

namespace ExitGames.Client.Photon {
	public class Hashtable : Dictionary<object, object> {
		public new object this[object _key] {
			get { object v; return TryGetValue(_key, out v) ? v : null; }
			set { base[_key] = value; }
		}
	}
}
