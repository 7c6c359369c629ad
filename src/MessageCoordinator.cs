/// <summary>Orders dialogs and markers; gWaitForMarker holds a dialog until a quest marker lands.</summary>
public class MessageCoordinator {
	public static bool gWaitForMarker;
}
