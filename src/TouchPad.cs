/*
 * Turns drags on this area into look input. OnDrag adds up pixel movement. Each Process call turns
 * the total into changes to pitch and yaw, clears it, and clamps both to the range -1 to 1.
 * Calibrate resets everything to neutral.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TouchPad : Selectable, IPointerDownHandler, IPointerUpHandler, IDragHandler, UFPSInput
{
	public float Sensitivity = 0.3f;

	public bool AutoCentre = false;
	public float AutoCentreDuration = 0.3f;

	public float Pitch { get { return pitch; } }
	public float Yaw { get { return yaw; } }

	public float AbsolutePitch { get { return 0f; } }
	public float AbsoluteYaw { get { return 0f; } }

	private float pitch = 0f;
	private float yaw = 0f;

	private bool pressed = false;
	/// <summary>
	/// Movement collected since the last Process call. Several drag events in between are added
	/// together.
	/// </summary>
	private Vector2 dragDelta = new Vector2();

	protected override void Awake()
	{
	}

	public void Update()
	{
		if (Application.isEditor)
			return;
	}

	public override void OnPointerDown(PointerEventData eventData)
	{
		base.OnPointerDown(eventData);
		pressed = true;
	}

	public void OnDrag(PointerEventData eventData)
	{
		dragDelta += eventData.delta;
	}

	public override void OnPointerUp(PointerEventData eventData)
	{
		base.OnPointerUp(eventData);
		pressed = false;
	}

	public void Process()
	{
		// Vertical drag is divided by screen height times Sensitivity. Horizontal drag uses half
		// of width times Sensitivity, so it turns twice as fast per pixel. With a 1000-pixel
		// height and 0.3, an upward drag of 100 pixels changes pitch by -0.33. The values add up
		// across calls until clamped.
		pitch += -dragDelta.y / (Screen.height * Sensitivity);
		yaw += dragDelta.x / ((Screen.width * Sensitivity) / 2f);
		dragDelta = Vector2.zero;
		pitch = Mathf.Clamp(pitch, -1f, 1f);
		yaw = Mathf.Clamp(yaw, -1f, 1f);
	}

	public void Calibrate()
	{
		pitch = 0f;
		yaw = 0f;
		dragDelta = Vector2.zero;
		pressed = false;
	}
}
