/// <summary>
/// A hero's item containers.
/// </summary>
public class PlayerInventory {
	public Container m_ContainerBackpack = new Container();
}
