/// <summary>
/// The effects shown on a combat dummy.
/// </summary>
public class DummyFX {
	public bool m_FocusFXOn;

	public void FocusFXOn() {
		m_FocusFXOn = true;
	}
}
