using UnityEngine;

public class RtsCamera : MonoBehaviour {
	private static RtsCamera gInstance;
	public static RtsCamera Instance { get { if (gInstance == null) gInstance = FindObjectOfType<RtsCamera>(); return gInstance; } }

	public Vector3 m_FollowPosition;
	public bool m_IsFollowing;
	public bool m_LockFollow;

	/// <summary>Sets the point the camera follows; _snap moves it there at once.</summary>
	public void FollowPosition(Vector3 _pos, bool _snap, bool _lock) {
		m_FollowPosition = _pos;
		m_IsFollowing = true;
		m_LockFollow = _lock;
		if (_snap) transform.position = _pos;
	}
}
