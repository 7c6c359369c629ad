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
}
