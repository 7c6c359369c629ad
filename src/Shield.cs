using UnityEngine;

public class Shield : MonoBehaviour {

	public Rigidbody m_Rigidbody;

	public string m_ShieldHolderName = "SHIELD_HOLDER";
	public AkShieldID m_ShieldID = new AkShieldID();

	private Vector3 m_Vel;
	private Vector3 m_PrevPos;

	public float m_DetachVelScale = 1f;

	// Use this for initialization
	void Start () {
		m_PrevPos = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		// Velocity comes from the position change over the last frame (since Start on the first).
		m_Vel = (transform.position - m_PrevPos) / Time.deltaTime;
		m_PrevPos = transform.position;
	}

	public void Detach() {
		transform.SetParent(null);
		// Adding the shield to the diorama cleanup list means it gets removed with the diorama
		// even though it is now unparented.
		FTKHub.Instance.m_ActiveDiorama.m_DioramaCleanup.Add(gameObject);
		m_Rigidbody.isKinematic = false;
		m_Rigidbody.velocity = m_Vel * m_DetachVelScale;
	}
}
