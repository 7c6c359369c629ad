// A plain stand-in for the Photon network library, written for this project: one local player who
// is the master client. An RPC to all reaches this client; an RPC to the others reaches nobody.
using System;
using System.Reflection;
using UnityEngine;

public enum PhotonTargets { All, Others, MasterClient }

public class PhotonPlayer {
	public int ID = 1;
	public bool isMasterClient = true;
}

public class PhotonView : MonoBehaviour {
	public int viewID;
	public object[] instantiationData;

	/// <summary>
	/// Invokes the named method on every component of this object that has it, when the target
	/// includes this client. A null args array means no arguments.
	/// </summary>
	public void RPC(string _methodName, PhotonTargets _target, params object[] _args) {
		if (_target == PhotonTargets.Others) return;
		object[] args = _args ?? new object[0];
		foreach (MonoBehaviour mb in gameObject.GetComponents<MonoBehaviour>()) {
			foreach (MethodInfo mi in mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
				if (mi.Name == _methodName && mi.GetParameters().Length == args.Length) {
					mi.Invoke(mb, args);
					break;
				}
			}
		}
	}
}

public static class PhotonNetwork {
	static int gLastViewID;
	static readonly PhotonPlayer[] gPlayers = { new PhotonPlayer() };

	public static bool isMasterClient { get { return true; } }
	public static PhotonPlayer[] playerList { get { return gPlayers; } }
	/// <summary>The local player.</summary>
	public static PhotonPlayer player { get { return gPlayers[0]; } }

	public static int AllocateSceneViewID() {
		return ++gLastViewID;
	}

	/// <summary>
	/// Clones the prefab registered under _prefabName and hands _data to the clone's PhotonView.
	/// </summary>
	public static GameObject InstantiateSceneObject(string _prefabName, Vector3 _pos, Quaternion _rot, byte _group, object[] _data) {
		GameObject prefab = Host.GetPrefab(_prefabName);
		if (prefab == null) throw new ArgumentException("No prefab named " + _prefabName);
		GameObject g = UnityEngine.Object.Instantiate(prefab);
		g.transform.position = _pos;
		g.transform.rotation = _rot;
		PhotonView pv = g.GetComponent<PhotonView>();
		if (!pv) pv = g.AddComponent<PhotonView>();
		pv.viewID = AllocateSceneViewID();
		pv.instantiationData = _data;
		g.SetActive(true);
		return g;
	}
}

public class PhotonLagSimulationGui : MonoBehaviour {
}
