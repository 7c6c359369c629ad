/*
 * Spawns the border hexes around the map and registers each one with GameFlowMC.
 */
using UnityEngine;

public class HexGenerator : MonoBehaviour {
	private static HexGenerator gInstance;
	public static HexGenerator Instance { get { if (gInstance == null) gInstance = FindObjectOfType<HexGenerator>(); return gInstance; } }

	public HexInfo m_BorderHexPrefab;

	public void SpawnAllBorderHex(Vector3[] _pos, float[] _rot) {
		// _rot must be at least as long as _pos; each entry turns its hex about the vertical axis,
		// in degrees.
		for (int i = 0; i < _pos.Length; i++) {
			HexInfo hi = Instantiate(m_BorderHexPrefab);
			hi.transform.position = _pos[i];
			hi.transform.rotation = Quaternion.Euler(0f, _rot[i], 0f);
			GameFlowMC.Instance.m_BorderHexInfos.Add(hi);
		}
	}
}
