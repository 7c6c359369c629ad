/// <summary>
/// An item container, known to the item code by its id.
/// </summary>
public class Container {
	public int m_ID;
}
