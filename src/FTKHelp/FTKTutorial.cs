using UnityEngine;

namespace FTKHelp {
	public class FTKTutorial : MonoBehaviour {
		private static FTKTutorial gInstance;
		public static FTKTutorial Instance { get { if (gInstance == null) gInstance = FindObjectOfType<FTKTutorial>(); return gInstance; } }

		/// <summary>The tutorial hint flashing now; null while no tutorial is shown.</summary>
		public GameObject m_CurrentFlasher;
	}
}
