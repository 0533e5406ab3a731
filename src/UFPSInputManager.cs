/*
 * Static access point for the active camera input module, which is either gyroscope tilt or a
 * touch pad. Awake stores this instance's modules in static fields and chooses tilt by default.
 * SetControlType switches between the modules and enables only the chosen component.
 */
using UnityEngine;

public class UFPSInputManager : MonoBehaviour
{
	private static UFPSInput currentInputModule;

	private static UFPSTiltInput tiltInput;
	public TouchPad TouchPad;
	private static TouchPad touchPad;

	private static UFPSInput tiltInputModule;
	private static UFPSInput touchPadModule;

	private void Awake()
	{
		tiltInput = GetComponent<UFPSTiltInput>(); 
		tiltInputModule = tiltInput;
		touchPad = TouchPad;
		touchPadModule = touchPad;

		currentInputModule = tiltInputModule; //Default
	}

	public static bool Enabled {
		get {
			// True once Awake has set a module.
			return !(currentInputModule == null);
		}
	}

	public static void Process()
	{
		if(Enabled) { currentInputModule.Process(); }
	}

	public static void Calibrate()
	{
		if (Enabled) { currentInputModule.Calibrate(); }
	}

	/// <summary>
	/// Reads the active module directly, so callers should check Enabled first, as UFPSCamera does.
	/// </summary>
	public static float Pitch
	{
		get { return currentInputModule.Pitch; }
	}

	public static float Yaw
	{
		get { return currentInputModule.Yaw; }
	}

	public static float AbsolutePitch {
		get { return currentInputModule.AbsolutePitch; }	
	}
	
	public static float AbsoluteYaw {
		get { return currentInputModule.AbsoluteYaw; }	
	}
	
	public static void SetControlType(InputType inputType)
	{
		// Falls back to the touch pad on devices without a gyroscope, and the analytics call
		// records the type actually used.
		if (inputType == InputType.TiltControls && !SystemInfo.supportsGyroscope) {
			inputType = InputType.TouchPad;
		}

		AnalyticsManager.LogInputType(inputType);

		switch (inputType) {
		case InputType.TiltControls:
			currentInputModule = tiltInputModule;
			tiltInput.enabled = true;
			touchPad.enabled = false;
			break;
		case InputType.TouchPad:
			currentInputModule = touchPadModule;
			tiltInput.enabled = false;
			touchPad.enabled = true;
			break;
		}
	}
}
