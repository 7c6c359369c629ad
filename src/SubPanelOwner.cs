/// <summary>
/// What holds a panel: the flow it continues with an event ("continueMove", "fight").
/// </summary>
public class SubPanelOwner {
	public ContinueFSM m_ContinueFSM;
}
