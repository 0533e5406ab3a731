// Replacement for UFPS: the first-person camera (mouse look, pitch/yaw limits, springs for shakes) following the controller.
using System.Collections.Generic;
using UnityEngine;

public class vp_Spring
{
	public Vector3 State, RestState, Velocity;
	public float Stiffness = 0.1f, Damping = 0.75f;

	public void FixedUpdate()
	{
		Velocity = (Velocity + (RestState - State) * Stiffness) * Damping;
		State += Velocity;
	}

	public void AddForce(Vector3 force)
	{
		Velocity += force;
	}
}

public class vp_FPCamera : vp_Component
{
	public Vector3 PositionOffset = new Vector3(0f, 1.75f, 0f);
	public Vector2 RotationPitchLimit = new Vector2(90f, -90f);
	public Vector2 RotationYawLimit = new Vector2(-360f, 360f);
	public Vector2 MouseSensitivity = new Vector2(5f, 5f);
	public int MouseSmoothSteps = 10;
	public float MouseSmoothWeight = 0.5f;
	public bool MouseAcceleration;
	public float MouseAccelerationThreshold = 0.4f;

	protected Vector2 m_MouseMove;
	protected List<Vector2> m_MouseSmoothBuffer = new List<Vector2>();
	protected Vector2 m_InitialRotation;
	protected float m_Pitch, m_Yaw;
	protected Transform m_Transform;
	protected vp_Spring m_PositionSpring = new vp_Spring(), m_PositionSpring2 = new vp_Spring(), m_RotationSpring = new vp_Spring();

	public vp_FPController FPController { get; set; }
	public new vp_FPPlayerEventHandler EventHandler { get { return (vp_FPPlayerEventHandler)base.EventHandler; } }
	public float Pitch { get { return m_Pitch; } set { m_Pitch = value; } }
	public float Yaw { get { return m_Yaw; } set { m_Yaw = value; } }

	protected override void Awake()
	{
		base.Awake();
		m_Transform = transform;
		FPController = Root.GetComponent<vp_FPController>();
		m_InitialRotation = new Vector2(Parent != null ? Parent.eulerAngles.y : 0f, 0f);
		m_PositionSpring.State = m_PositionSpring.RestState = PositionOffset;
	}

	protected override void Update()
	{
		base.Update();
		if (Time.timeScale != 0f)
			UpdateMouseLook();
	}

	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		m_PositionSpring.FixedUpdate();
		m_PositionSpring2.FixedUpdate();
		m_RotationSpring.FixedUpdate();
	}

	protected virtual void UpdateMouseLook()
	{
		// This stub uses the raw mouse axes and ignores MouseSmoothSteps, MouseSmoothWeight and
		// the acceleration fields, whereas UFPS averages recent moves over a smoothing buffer and
		// can apply acceleration.
		m_MouseMove = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
		m_Yaw = Mathf.Clamp(m_Yaw + m_MouseMove.x * MouseSensitivity.x, RotationYawLimit.x, RotationYawLimit.y);
		m_Pitch = Mathf.Clamp(m_Pitch - m_MouseMove.y * MouseSensitivity.y, -RotationPitchLimit.x, -RotationPitchLimit.y);
	}

	protected override void LateUpdate()
	{
		base.LateUpdate();
		if (Time.timeScale == 0f || FPController == null)
			return;
		m_Transform.position = FPController.SmoothPosition;
		m_Transform.localPosition += m_PositionSpring.State + m_PositionSpring2.State;
		DoCameraCollision();
		Quaternion yaw = Quaternion.AngleAxis(m_Yaw + m_InitialRotation.x, Vector3.up);
		if (Parent != null)
			Parent.rotation = yaw;
		m_Transform.rotation = yaw * Quaternion.AngleAxis(-m_Pitch - m_InitialRotation.y, Vector3.left) * Quaternion.AngleAxis(m_RotationSpring.State.z, Vector3.forward);
	}

	// nothing is drawn, so the camera never needs pulling out of walls
	protected void DoCameraCollision()
	{
	}

	protected virtual Vector3 OnValue_Rotation
	{
		get { return new Vector3(m_Pitch, m_Yaw + m_InitialRotation.x, 0f); }
		set
		{
			m_Pitch = Mathf.DeltaAngle(0f, value.x);
			m_Yaw = Mathf.DeltaAngle(0f, value.y - m_InitialRotation.x);
		}
	}

	protected virtual void OnMessage_BombShake(float force)
	{
		m_PositionSpring2.AddForce(new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f) * force * 0.1f);
		m_RotationSpring.AddForce(Vector3.forward * Random.Range(-1f, 1f) * force * 10f);
	}

	protected virtual void OnMessage_HeadImpact(float force)
	{
		m_RotationSpring.AddForce(Vector3.forward * force * 10f);
	}

	protected virtual void OnMessage_GroundStomp(float force)
	{
		m_PositionSpring2.AddForce(Vector3.down * force * 0.1f);
	}
}
