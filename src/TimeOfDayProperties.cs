/// <summary>
/// Holds the current time of day as one of four phases.
/// </summary>
public class TimeOfDayProperties {
	public enum TimeOfDay { Morning, Afternoon, Evening, Night }

	public TimeOfDay m_CurrentTOD;
}
