/*
 * Holds the hexes registered as the map is built, since HexInfo.PostAwake and HexGenerator add to
 * its lists, plus the in-game player ids and whose turn it is.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>Master-client game flow: the map's hexes, the players and the current turn.</summary>
public class GameFlowMC : FTKNetworkNonMC {
	public static int gMaxEnemies = 5;

	private static GameFlowMC gInstance;
	public static GameFlowMC Instance { get { if (gInstance == null) gInstance = FindObjectOfType<GameFlowMC>(); return gInstance; } }

	public List<HexInfo> m_HexInfos = new List<HexInfo>();
	public List<HexInfo> m_BorderHexInfos = new List<HexInfo>();
	public List<FTKPlayerID> m_IngamePlayerIDs = new List<FTKPlayerID>();
	public bool m_IsMapReady;
	/// <summary>
	/// Compared by value through FTKPlayerID.Equals, and copied into saves by
	/// GameStatesSerialize.Serialize.
	/// </summary>
	public FTKPlayerID m_PlayerCurrentTurn;

	public void SetPlayerCurrentTurn(FTKPlayerID _id) {
		m_PlayerCurrentTurn = _id;
	}
}
