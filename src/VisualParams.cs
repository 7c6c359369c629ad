/*
 * Holds scene-wide tuning values for the quest marker drop and the focus cursor flag, and Instance
 * finds the object on first use.
 */
using UnityEngine;

public class VisualParams : MonoBehaviour {
	private static VisualParams gInstance;
	public static VisualParams Instance { get { if (gInstance == null) gInstance = FindObjectOfType<VisualParams>(); return gInstance; } }

	public float m_QuestMarkDropStartVel = 0f;
	public float m_QuestMarkDropAcc = -20f;
	public float m_QuestMarkDropHeight = 2f;
	/// <summary>Whether the focus cursor is shown.</summary>
	public bool m_FocusCursor = true;

	/// <summary>
	/// Only stores the flag.
	/// </summary>
	public void SetCursor(bool _on) {
		m_FocusCursor = _on;
	}
}
