// Scene animation: moves its object by m_Step each frame, as an animated holder would.
using UnityEngine;

public class Mover : MonoBehaviour {
	public Vector3 m_Step;

	void Update() {
		transform.position = transform.position + m_Step;
	}
}
