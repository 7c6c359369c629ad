using System.Text;
using UnityEngine;
using GridEditor;

/// <summary>
/// The legend explaining what a roll's outcomes mean.
/// </summary>
public class uiSlotLegend : MonoBehaviour {
	private static uiSlotLegend gInstance;
	public static uiSlotLegend Instance { get { if (gInstance == null) gInstance = FindObjectOfType<uiSlotLegend>(); return gInstance; } }

	/// <summary>One outcome of a roll: what it means, its amount and whether the roll passed.</summary>
	public class SlotOutput {
		public FTK_slotOutputMeaning.ID m_Meaning;
		public int m_Value;
		public bool m_Passed;

		/// <summary>The meaning in words ("Gain Gold"); _withValue adds a value other than 0 ("Gain Gold +5").</summary>
		public string GetDisplayName(bool _withValue) {
			string id = m_Meaning.ToString();
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < id.Length; i++) {
				if (i > 0 && char.IsUpper(id[i]) && char.IsLower(id[i - 1])) sb.Append(' ');
				sb.Append(id[i]);
			}
			if (_withValue && m_Value != 0) sb.Append(m_Value > 0 ? " +" : " ").Append(m_Value);
			return sb.ToString();
		}
	}

	public bool m_LegendOn;

	public void DisengageSlotLegend() {
		m_LegendOn = false;
	}
}
