/// <summary>
/// A random number source of its own, apart from the engine's shared one.
/// </summary>
public class FTKRandom {
	System.Random m_Random = new System.Random();

	/// <summary>A whole number from _min up to but not including _max.</summary>
	public int Range(int _min, int _max) {
		return m_Random.Next(_min, _max);
	}
}
