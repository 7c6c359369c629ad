using UnityEngine;

/// <summary>
/// Base of the networked game objects: RPCs by method name through the object's PhotonView.
/// </summary>
public class FTKNetworkNonMC : MonoBehaviour {

	protected PhotonView View {
		get {
			PhotonView pv = GetComponent<PhotonView>();
			if (pv == null) pv = gameObject.AddComponent<PhotonView>();
			return pv;
		}
	}

	/// <summary>Sent to every client, this one included.</summary>
	public void RPCAllSelf(string _method, params object[] _args) {
		View.RPC(_method, PhotonTargets.All, _args);
	}

	/// <summary>Sent to every other client.</summary>
	public void RPCAllButSelf(string _method, params object[] _args) {
		View.RPC(_method, PhotonTargets.Others, _args);
	}

	/// <summary>Sends the current value of the named field to the other clients.</summary>
	public void SyncMember(string _member) {
		RPCAllButSelf("SetMember", _member, GetType().GetField(_member).GetValue(this));
	}

	public void SetMember(string _member, object _value) {
		GetType().GetField(_member).SetValue(this, _value);
	}
}
