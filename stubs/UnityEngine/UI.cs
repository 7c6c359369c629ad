// A plain stand-in for the Unity engine, written for this project.
namespace UnityEngine.UI {
	public class Graphic : MonoBehaviour {
	}

	public class Image : Graphic {
		public Sprite sprite { get; set; }
	}

	public class RawImage : Graphic {
	}

	public class Text : Graphic {
		public string text { get; set; } = "";
	}

	public class Selectable : MonoBehaviour {
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable {
	}

	public class GridLayoutGroup : MonoBehaviour {
		public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
	}

	public static class LayoutRebuilder {
		public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) {
			// No layout in this stand-in: nothing is placed by layout groups, so there is nothing to rebuild.
		}
	}
}

namespace UnityEngine.EventSystems {
	public interface IEventSystemHandler {
	}

	public interface IPointerExitHandler : IEventSystemHandler {
		void OnPointerExit(PointerEventData eventData);
	}

	public class PointerEventData {
	}
}

namespace UnityEngine.SceneManagement {
	// Only imported by the scripts; no scene loading in this stand-in.
	public static class SceneManager {
	}
}
