using UnityEngine;

/// <summary>
/// Drives a bike's Rigidbody2D from its racer's axes. The wheels are colliders of the bike's own
/// body, and each tells whether it touches the ground.
/// </summary>
public class CarController2D : MonoBehaviour {

	public cRacer m_racer;
	public bool m_isGroundedMy;
	public bool m_isDead;
	public float MaxSpeed = 20.0f;
	public float Acceleration = 50.0f;
	public cWheel BackWheel;
	public cWheel FrontWheel;

	const float c_brake = 2.0f;
	const float c_turnSpeed = 200.0f;

	void Awake () {
		// cGame destroys the parent to remove a bike, and cCarSorter sorts the sprites under it.
		GameObject root = new GameObject();
		root.name = "Bike";
		transform.parent = root.transform;
	}

	void Update () {
		m_racer.update(this);
		m_isGroundedMy = BackWheel.IsGrounded || FrontWheel.IsGrounded;

		if(m_racer.m_isHumanControl)
			GetComponent<cBikeEngineSoundCtrl>().playEngineSound(!m_racer.m_isActive);

		Rigidbody2D body = rigidbody2D;
		float ang = transform.eulerAngles.z * Mathf.PI / 180.0f;
		Vector2 heading = new Vector2(Mathf.Cos(ang), Mathf.Sin(ang));

		if(m_isGroundedMy)
		{
			if(m_racer.getVertAxis() > 0.0f && body.velocity.magnitude < MaxSpeed)
				body.AddForce(heading * (Acceleration * body.mass));
			else if(m_racer.getVertAxis() < 0.0f)
				body.AddForce(body.velocity * (-c_brake * body.mass));
		}

		// Above 0 turns clockwise (nose down), below 0 counter-clockwise.
		if(m_racer.getHorAxis() != 0.0f)
			body.angularVelocity = -m_racer.getHorAxis() * c_turnSpeed;

		if(m_racer.m_isNitroOn)
			body.AddForce(heading * (m_racer.m_nitroForce * Time.deltaTime));
	}
}

/// <summary>
/// A wheel is grounded while its collider touches another collider.
/// </summary>
public class cWheel : MonoBehaviour {

	public bool IsGrounded { get { return m_contacts > 0; } }
	int m_contacts;

	void OnCollisionEnter2D () {
		m_contacts++;
	}

	void OnCollisionExit2D () {
		m_contacts--;
	}
}
