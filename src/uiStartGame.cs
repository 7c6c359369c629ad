/*
 * Start screen, found through Instance, that keeps a copy of the network player list taken when it
 * wakes.
 */
using System.Collections.Generic;
using UnityEngine;

public class uiStartGame : MonoBehaviour {
	public delegate void OnLoadGameFinishedDelegate(GameSerialize _gs);

	private static uiStartGame gInstance;
	public static uiStartGame Instance { get { if (gInstance == null) gInstance = FindObjectOfType<uiStartGame>(); return gInstance; } }

	/// <summary>One entry per client machine in the game.</summary>
	public List<PhotonPlayer> m_UniqueClients = new List<PhotonPlayer>();

	void Awake() {
		// Players who join later are not added by this code.
		m_UniqueClients = new List<PhotonPlayer>(PhotonNetwork.playerList);
	}
}
