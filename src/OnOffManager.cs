/*
 * Runs the set-up of each listed singleton in list order when this scene object wakes.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>Sets up the scene's singletons when it wakes.</summary>
public class OnOffManager : MonoBehaviour {
	public interface ISingleton {
		void InitializeSingleton();
	}

	public List<MonoBehaviour> m_Singletons = new List<MonoBehaviour>();

	void Awake() {
		foreach (MonoBehaviour mb in m_Singletons) {
			// Entries that don't implement ISingleton are skipped, and so are empty entries.
			ISingleton s = mb as ISingleton;
			if (s != null) s.InitializeSingleton();
		}
	}
}
