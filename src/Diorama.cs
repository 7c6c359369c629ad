using System.Collections.Generic;
using UnityEngine;

/// <summary>The combat scene; objects in m_DioramaCleanup are removed with it.</summary>
public class Diorama {
	public List<GameObject> m_DioramaCleanup = new List<GameObject>();
}
