/*
 * Turns the gyroscope attitude into pitch and yaw relative to a calibrated rest pose. Each value
 * is reported both as an absolute angle in degrees and as a value normalized by a dead zone and a
 * range. All values read 0 while gameplay input is disallowed.
 */
using UnityEngine;

public class UFPSTiltInput : UFPSBehaviour, UFPSInput {

	public Vector2 Range = new Vector2(25, 25);
	public Vector2 DeadZone = new Vector2(0, 0);
	
	private Quaternion calibrationOrientation = Quaternion.identity;
	
	private float pitch;
	private float yaw;

	private float absolutePitch;
	private float absoluteYaw;

	private Quaternion currentOrientation;
	
	private Quaternion finalOrientation;

	public float Pitch
	{
		get { return pitch; }
	}
	
	public float Yaw
	{
		get { return yaw; }
	}

	public float AbsolutePitch
	{
		get { return absolutePitch; }
	}
	
	public float AbsoluteYaw
	{
		get { return absoluteYaw; }
	}
	
	private void Awake()
	{
		// Asks for gyroscope updates every 0.01 seconds.
		Input.gyro.updateInterval = 0.01F;
		Input.gyro.enabled = true;
	}
	
	public void Process()
	{
		if (!eventHandler.AllowGameplayInput.Get()) 
		{
			pitch = absolutePitch = 0.0F;
			yaw = absoluteYaw = 0.0F;
			return;
		}

		currentOrientation = Input.gyro.attitude;
		
		// Multiplying by the inverse of the calibration attitude makes the calibrated pose read as
		// no rotation.
		finalOrientation = calibrationOrientation * currentOrientation;
		
		Vector3 euler = finalOrientation.eulerAngles;

		// Pitch comes from the X Euler angle and yaw from the Z (roll) angle, both mapped into
		// -180..180 and negated. An X angle of 350 becomes -10 and then 10.
		absolutePitch = -convert(euler.x);
		absoluteYaw = -convert(euler.z);

		//Pitch
		if(Mathf.Abs(absolutePitch) < DeadZone.x) { 
			pitch = 0;
		} else {
			absolutePitch = Mathf.Clamp(absolutePitch, -Range.x, Range.x);
			float deadZoneSignAppliedPitch = Mathf.Sign(absolutePitch)*DeadZone.x;
			// Scales from the dead-zone edge to the range limit. With Range 25 and DeadZone 5, an
			// angle of 15 gives (15 - 5) / 20 = 0.5, and 40 is clamped to 25, giving 1.
			pitch = (absolutePitch-deadZoneSignAppliedPitch)/(Range.x-DeadZone.x);
		}

		//Yaw
		if(Mathf.Abs(absoluteYaw) < DeadZone.y) { 
			yaw = 0;
		} else {
			absoluteYaw = Mathf.Clamp(absoluteYaw, -Range.y, Range.y);
			float deadZoneSignAppliedYaw = Mathf.Sign(absoluteYaw)*DeadZone.y;
			yaw = (absoluteYaw-deadZoneSignAppliedYaw)/(Range.y-DeadZone.y);
		}
	}
	
	public void Calibrate()
	{
		// Stores the inverse of the current attitude so this pose becomes the new zero.
		calibrationOrientation = Quaternion.Inverse(Input.gyro.attitude);
		pitch = absolutePitch = 0.0F;
		yaw = absoluteYaw = 0.0F;
	}
	
	private float convert(float v)
	{
		if(v > 180)
			v -= 360;
		return v;
	}
}
