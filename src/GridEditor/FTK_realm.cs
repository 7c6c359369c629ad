/*
 * A realm id plus whether the realm is ocean.
 */
namespace GridEditor {
	public class FTK_realm {
		public enum ID { None, Grassland, Swamp, Ocean }

		public bool m_IsOcean;
	}
}
