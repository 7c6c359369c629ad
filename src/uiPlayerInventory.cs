/*
 * Inventory screen showing the hero at an index into the hub's hero list, which steps left or
 * right with wrap-around.
 */
using UnityEngine;

/// <summary>
/// The inventory and stats screen; the cycle buttons step through the heroes.
/// </summary>
public class uiPlayerInventory : MonoBehaviour {
	private static uiPlayerInventory gInstance;
	public static uiPlayerInventory Instance { get { if (gInstance == null) gInstance = FindObjectOfType<uiPlayerInventory>(); return gInstance; } }

	public Transform m_StatsRoot;
	public int m_ShownIndex;

	public CharacterOverworld ShownCow {
		get { return FTKHub.Instance.m_CharacterOverworlds[m_ShownIndex]; }
	}

	public void OnClose() {
		m_StatsRoot.gameObject.SetActive(false);
	}

	public void OnLeftCycle(bool _fromMouse) {
		Cycle(-1);
	}

	public void OnRightCycle(bool _fromMouse) {
		Cycle(1);
	}

	void Cycle(int _dir) {
		int count = FTKHub.Instance.m_CharacterOverworlds.Count;
		// Adding count keeps the sum non-negative before the modulo, so with three heroes 0 - 1 +
		// 3 = 2, and stepping left from the first hero shows the last.
		m_ShownIndex = (m_ShownIndex + _dir + count) % count;
	}
}
