/*
 * Camera that reads look input either from the input manager's tilt or touch modules or from the
 * mouse. In module mode, normalized pitch and yaw are mapped straight onto the rotation limits.
 * With the mouse, movement is smoothed over recent samples, accelerated, wrapped and clamped.
 * LateUpdate then places the camera at the controller's smoothed position plus spring offsets,
 * turns the parent by yaw only, and turns the camera by yaw, pitch and, in module mode, a roll
 * taken from the absolute yaw.
 */
using UnityEngine;

public class UFPSCamera : vp_FPCamera
{
	protected override void UpdateMouseLook()
	{
		if (EventHandler.AllowGameplayInput.Get())
		{
			if (UFPSInputManager.Enabled)
			{
				UFPSInputManager.Process();
				
				// Picks the limit on the side the input points to. For example, Yaw 0.5 with
				// RotationYawLimit.y 90 gives a yaw of 45, and Yaw -0.5 with x at -90 gives -45.
				float pitchLimit = (UFPSInputManager.Pitch > 0) ? -RotationPitchLimit.y : RotationPitchLimit.x;
				float yawLimit = (UFPSInputManager.Yaw > 0) ? RotationYawLimit.y : -RotationYawLimit.x;
				
				m_Pitch = UFPSInputManager.Pitch*pitchLimit;
				m_Yaw = UFPSInputManager.Yaw*yawLimit;
			}
			else
			{
				// get raw mouse movement
				m_MouseMove.x = Input.GetAxis("Mouse X") * Time.timeScale;
				m_MouseMove.y = Input.GetAxis("Mouse Y") * Time.timeScale;

				///////// mouse smoothing //////////
				
				// make sure sensible values are used
				MouseSmoothSteps = Mathf.Clamp(MouseSmoothSteps, 1, 20);
				MouseSmoothWeight = Mathf.Clamp01(MouseSmoothWeight);

				// qualify current sample and add it to the smoothing buffer
				while (m_MouseSmoothBuffer.Count > MouseSmoothSteps)
				{
					m_MouseSmoothBuffer.RemoveAt(0);
				}
				m_MouseSmoothBuffer.Add(m_MouseMove);
				
				// add up all the samples in buffer with their respective weights
				float weight = 1f;
				Vector2 allWeightedMouseMovement = Vector2.zero;
				float totalWeight = 0f;
				// Walks from the newest sample backwards. Each older sample's weight is multiplied
				// by MouseSmoothWeight / Delta.
				for (int i = m_MouseSmoothBuffer.Count - 1; i > 0; i--)
				{
					allWeightedMouseMovement += m_MouseSmoothBuffer[i] * weight;
					totalWeight += 1f * weight;
					weight *= MouseSmoothWeight / Delta;                    // the bigger the delta, the steeper the curve
				}
				// A floor of 1 keeps the division from blowing up when few samples were summed.
				totalWeight = Mathf.Max(1f, totalWeight);
                
                // assign final weighted average of samples to the mouse smoothed move vector
				Vector2 mouseMoveSmoothed = vp_MathUtility.NaNSafeVector2(allWeightedMouseMovement / totalWeight, Vector2.zero);

				float acceleration = 0;
				float absVelX = Mathf.Abs(mouseMoveSmoothed.x);
				float absVelY = Mathf.Abs(mouseMoveSmoothed.y);
				if (MouseAcceleration)
				{
					// Adds the smoothed speed per Delta to the sensitivity, but only once it
					// exceeds the threshold.
					acceleration = ((Mathf.Sqrt(absVelX * absVelX + absVelY * absVelY) / Delta) <= MouseAccelerationThreshold) ? 0.0F : (Mathf.Sqrt(absVelX * absVelX + absVelY * absVelY) / Delta);
				}
				m_Yaw += mouseMoveSmoothed.x * (MouseSensitivity.x + acceleration);
				m_Pitch -= mouseMoveSmoothed.y * (MouseSensitivity.y + acceleration);
				
				// Brings angles back inside one turn before clamping to the limits.
				m_Yaw = m_Yaw < -360 ? m_Yaw += 360 : m_Yaw;
				m_Yaw = m_Yaw > 360 ? m_Yaw -= 360 : m_Yaw;
				m_Yaw = Mathf.Clamp(m_Yaw, RotationYawLimit.x, RotationYawLimit.y);
				m_Pitch = m_Pitch < -360 ? m_Pitch += 360 : m_Pitch;
				m_Pitch = m_Pitch > 360 ? m_Pitch -= 360 : m_Pitch;
				m_Pitch = Mathf.Clamp(m_Pitch, -RotationPitchLimit.x, -RotationPitchLimit.y);
			}
		}
	}
	protected override void LateUpdate()
	{
		// Holds the camera still while the game is paused.
		if (Time.timeScale == 0.0F)
			return;

		// position
		m_Transform.position = FPController.SmoothPosition;
		m_Transform.localPosition += (m_PositionSpring.State +
			m_PositionSpring2.State);
		DoCameraCollision();

		// rotation
		Quaternion xQuaternion = Quaternion.AngleAxis(m_Yaw + m_InitialRotation.x, Vector3.up);
		Quaternion yQuaternion = Quaternion.AngleAxis(0, Vector3.left);
		// The parent receives yaw only, and pitch is applied to the camera itself below.
		Parent.rotation = vp_MathUtility.NaNSafeQuaternion(xQuaternion * yQuaternion, Parent.rotation);

		yQuaternion = Quaternion.AngleAxis(-m_Pitch - m_InitialRotation.y, Vector3.left);
		Quaternion zQuaternion = Quaternion.identity;
		// In module mode, the device's absolute yaw rolls the camera around its forward axis.
		if(UFPSInputManager.Enabled) { 
			zQuaternion = Quaternion.AngleAxis(-UFPSInputManager.AbsoluteYaw, Vector3.forward); 
		}
		Transform.rotation = vp_MathUtility.NaNSafeQuaternion(xQuaternion * yQuaternion * zQuaternion, Transform.rotation);
		Transform.localEulerAngles += vp_MathUtility.NaNSafeVector3(Vector3.forward * m_RotationSpring.State.z, Vector3.zero);
	}
}
