using UnityEngine;

public class GameEventManager : FTKNetworkNonMC {
	private static GameEventManager gInstance;
	public static GameEventManager Instance { get { if (gInstance == null) gInstance = FindObjectOfType<GameEventManager>(); return gInstance; } }

	/// <summary>RPC target: computes the map info on this client.</summary>
	public void ComputeMapInfo() {
		GameDefinition.Instance.ComputeMapInfo();
	}
}
