// Replacement for UFPS: the player's controller, moving its CharacterController forward while Run is active.
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class vp_FPController : vp_Component
{
	public float MotorAcceleration = 0.18f;
	public float MotorDamping = 0.17f;
	public float PhysicsForceDamping = 0.1f;

	protected CharacterController m_CharacterController;
	protected Vector3 m_MotorThrottle, m_ExternalForce;
	protected float m_FallSpeed;

	vp_FPPlayerEventHandler Player { get { return EventHandler as vp_FPPlayerEventHandler; } }

	public Vector3 SmoothPosition { get { return Transform.position; } }

	protected override void Awake()
	{
		base.Awake();
		m_CharacterController = GetComponent<CharacterController>();
	}

	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		if (Time.timeScale != 0f)
			FixedMove();
	}

	// motor, outside forces and gravity in distances per 60 fps frame, never below the ground under the player (none: no falling)
	protected virtual void FixedMove()
	{
		if (Player != null && Player.Run.Active)
			m_MotorThrottle += Transform.forward * MotorAcceleration * 0.1f * Delta;
		m_MotorThrottle /= 1f + MotorDamping * Delta;
		m_ExternalForce /= 1f + PhysicsForceDamping * Delta;
		Vector3 motion = m_MotorThrottle + m_ExternalForce;
		RaycastHit ground;
		if (Physics.Raycast(Transform.position + Vector3.up * 0.5f, Vector3.down, out ground, 100f, Physics.DefaultRaycastLayers, QueryTriggerInteraction.Ignore))
		{
			m_FallSpeed += Physics.gravity.y / 3600f * Delta;
			float floor = (ground.point.y - Transform.position.y) / Delta;
			motion.y = Mathf.Max(motion.y + m_FallSpeed, floor);
			if (motion.y == floor)
				m_FallSpeed = 0f;
		}
		else
			m_FallSpeed = 0f;
		m_CharacterController.Move(motion * Delta);
	}

	// the CharacterController already stops at what it hits; subclasses react to hits here
	protected virtual void OnControllerColliderHit(ControllerColliderHit hit)
	{
	}

	public void AddForce(Vector3 force)
	{
		m_ExternalForce += force;
	}

	protected virtual Vector3 OnValue_Position
	{
		get { return Transform.position; }
		set
		{
			Transform.position = value;
			m_FallSpeed = 0f;
		}
	}

	protected virtual void OnMessage_Stop()
	{
		m_MotorThrottle = m_ExternalForce = Vector3.zero;
		m_FallSpeed = 0f;
	}
}
