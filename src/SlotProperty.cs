using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One slot of a roll row, with the way it was last shown.
/// </summary>
public class SlotProperty : MonoBehaviour {
	public Image m_result;
	public string m_SlotName;
	public bool m_Passed;
	public bool m_Preview;
	public bool m_DeadSlot;
	/// <summary>Made sure of by focus, so not rolled.</summary>
	public bool m_Skipped;
	/// <summary>The sound played when shown, or null.</summary>
	public AkEventID m_SoundPlayed;

	public void Show(SlotSystemBase _owner, string _slotName, bool _passed, bool _preview, bool _deadSlot, bool _skipped, bool _failSound, bool _successSound) {
		gameObject.SetActive(true);
		m_SlotName = _slotName;
		m_Passed = _passed;
		m_Preview = _preview;
		m_DeadSlot = _deadSlot;
		m_Skipped = _skipped;
		m_SoundPlayed = _successSound ? _owner.m_SlotSuccessSoundID : (_failSound ? _owner.m_SlotFailSoundID : null);
	}
}
