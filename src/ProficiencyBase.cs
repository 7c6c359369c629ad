/// <summary>
/// Base of the proficiencies; Category is what a proficiency (or an immunity to it) is about.
/// </summary>
public class ProficiencyBase {
	public enum Category { None, Death }
}
