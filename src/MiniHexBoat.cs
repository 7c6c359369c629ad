/// <summary>
/// A ship on the map; it breaks once its health falls below zero.
/// </summary>
public class MiniHexBoat : MiniHexInfo {
	public int m_Health = 3;
	public bool m_Broken;

	public void BreakShip() {
		m_Broken = true;
	}
}
