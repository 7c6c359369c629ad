/*
 * Play time accumulates per frame from Update, and each stats event is kept as a name-and-data
 * pair in call order; callers reach the scene's instance through Inst.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>Measures the play time of this session and sends custom stats events.</summary>
public class FTKGameStats : MonoBehaviour {
	private static FTKGameStats gInstance;
	/// <summary>
	/// Found with FindObjectOfType on first use and cached; while no instance exists it stays null
	/// and the search repeats.
	/// </summary>
	public static FTKGameStats Inst { get { if (gInstance == null) gInstance = FindObjectOfType<FTKGameStats>(); return gInstance; } }

	public float m_GameDuration;
	public List<KeyValuePair<string, Dictionary<string, object>>> m_SentStats = new List<KeyValuePair<string, Dictionary<string, object>>>();

	void Update() {
		m_GameDuration += Time.deltaTime;
	}

	public void SendCustomStats(string _event, Dictionary<string, object> _data) {
		m_SentStats.Add(new KeyValuePair<string, Dictionary<string, object>>(_event, _data));
	}
}
