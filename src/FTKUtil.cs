using System.Collections.Generic;
using UnityEngine;

public static class FTKUtil {
	/// <summary>Puts the list in random order, in place.</summary>
	public static void Shuffle<T>(List<T> _list) {
		for (int i = _list.Count - 1; i > 0; i--) {
			int j = Random.Range(0, i + 1);
			T t = _list[i];
			_list[i] = _list[j];
			_list[j] = t;
		}
	}

	/// <summary>Rounds to the nearest whole number, halves away from zero (2.5 gives 3).</summary>
	public static int RoundToInt(float _f) {
		return (int)System.Math.Round(_f, System.MidpointRounding.AwayFromZero);
	}
}
