/*
 * A scene singleton holding the build's version string.
 */
using UnityEngine;

public class FTKVersion : MonoBehaviour {
	private static FTKVersion gInstance;
	public static FTKVersion Instance { get { if (gInstance == null) gInstance = FindObjectOfType<FTKVersion>(); return gInstance; } }

	public string m_Version = "1.0";
	public bool m_IsDevelopment;

	/// <summary>
	/// Development builds add "-dev", so "1.0" becomes "1.0-dev".
	/// </summary>
	public string GetVersion() {
		return m_IsDevelopment ? m_Version + "-dev" : m_Version;
	}
}
