// What a scene would hold, built by hand: the manager objects with their fields set, the prefabs
// registered by name, a small map, two heroes, an enemy party and the UI objects the scripts point
// at. Each part is built in its own file.
using UnityEngine;

public partial class Scene {
	public static Scene Build(bool _withMap = true) {
		Host.Reset();
		Host.LogEnabled = false;
		Random.InitState(1);
		Scene s = new Scene();
		s.BuildManagers();
		if (_withMap) s.BuildMap();
		s.BuildParty();
		s.BuildCombatUI();
		Host.RunFrame();
		return s;
	}

	/// <summary>
	/// An inactive object with one component of type T; the caller sets its fields, then activates it.
	/// </summary>
	public static T Make<T>(string _name, Transform _parent = null) where T : Component {
		GameObject g = new GameObject(_name);
		g.SetActive(false);
		if (_parent != null) g.transform.SetParent(_parent, false);
		return g.AddComponent<T>();
	}

	/// <summary>A plain object under _parent, active unless told otherwise.</summary>
	public static GameObject Node(string _name, Transform _parent, bool _active = true) {
		GameObject g = new GameObject(_name);
		g.transform.SetParent(_parent, false);
		g.SetActive(_active);
		return g;
	}

	/// <summary>An active object under _parent with one component of type T.</summary>
	public static T UI<T>(string _name, Transform _parent) where T : Component {
		return Node(_name, _parent).AddComponent<T>();
	}
}
