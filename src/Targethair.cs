/*
 * Crosshair image that follows the static Target. Each LateUpdate it eases the main camera toward
 * the target and places itself over the target on the canvas. It then sets its colour and scale
 * from how far the target is from screen centre and from what a ray from the target toward the
 * camera plane hits. CanShoot reads that colour, so it reflects the last LateUpdate.
 */
using UnityEngine;
using UnityEngine.UI;

public class Targethair : UFPSBehaviour
{
	public float TrackingSpeed = 4f;
	/// <summary>
	/// Static, so every instance and other classes such as FollowTarget share one target.
	/// </summary>
	public static Transform Target;
	public Color TargetColour;
	public Color OffTargetColour;
	public Color HiddenTargetColour;
	public Color NoTargetColour;
	private Camera cam;
	private RectTransform gui;
	private Image image;
	private Vector3 currentScale = Vector3.one;
	private Vector3 targetScale = Vector3.one;
	/// <summary>
	/// Covers only the four target-related layers.
	/// </summary>
	private int layerMask;
	private bool trackTargets = true;

	// Use this for initialization
	void Start()
	{
		register = true;

		cam = Camera.main;
		image = GetComponent<Image>();
		gui = image.canvas.transform as RectTransform;
		layerMask = LayerMask.GetMask("BlockTarget", "BreakableTarget", "HideTarget", "Target");
	}

	public bool CanShoot()
	{
		if (Target && image.color == TargetColour)
		{
			return true;
		}
		return false;
	}

	protected virtual void OnStart_Dead()
	{
		trackTargets = false;
	}

	protected virtual void OnStop_Dead()
	{
		trackTargets = true;
	}

	protected virtual void OnStop_Countdown()
	{
		trackTargets = true;
	}

	// Update is called once per frame
	void LateUpdate()
	{
		if (Target)
		{
			if (trackTargets)
			{
				Vector3 dir = Target.transform.position - cam.transform.position;
				Quaternion newRot = Quaternion.LookRotation(dir);
				cam.transform.rotation = Quaternion.Slerp(cam.transform.rotation, newRot, TrackingSpeed * Time.deltaTime);
			}
			else
			{
				// With tracking off, the crosshair neither moves nor rescales, and CanShoot
				// returns false.
				image.color = NoTargetColour;
				return;
			}

			if (Target.gameObject.activeInHierarchy == false)
			{
				image.color = NoTargetColour;
				return;
			}

			Vector3 targetPosition = Target.position;
			Vector3 targetScreenPos = cam.WorldToViewportPoint(targetPosition);
			Vector3 pos;
			pos.x = (gui.rect.width * targetScreenPos.x) - (gui.rect.width / 2);
			pos.y = (gui.rect.height * targetScreenPos.y) - (gui.rect.height / 2);
			pos.z = 0.0f;
			transform.localPosition = pos;

			// Setting the screen point's depth to 0 and converting back yields a point on the
			// camera's plane, so the ray runs from the target back toward the viewer.
			Vector3 eyeLevel = cam.ViewportToScreenPoint(targetScreenPos);
			eyeLevel.z = 0;
			Vector3 eyeLevelWorld = cam.ScreenToWorldPoint(eyeLevel);
			Vector3 fromTargetToEye = eyeLevelWorld - targetPosition;
			float eyeToTargetDistance = fromTargetToEye.magnitude;
			Ray eyeRay = new Ray(targetPosition, fromTargetToEye);
			Debug.DrawRay(eyeRay.origin, eyeRay.direction * eyeToTargetDistance, Color.cyan);

			targetScale = new Vector3(1.0f, 1.0f, 1.0f);
			image.color = TargetColour;

			// More than 128 canvas units from centre counts as off target, giving half scale and
			// OffTargetColour.
			if (pos.magnitude > 128f)
			{
				targetScale = new Vector3(0.5f, 0.5f, 0.5f);
				image.color = OffTargetColour;
			}

			RaycastHit hit;
			// The first hit within ten times that distance overrides the centring result; a
			// Target-layer hit restores full size and TargetColour even when off centre.
			if (Physics.Raycast(eyeRay, out hit, fromTargetToEye.magnitude * 10, layerMask))
			{
				if (hit.collider.gameObject.layer == LayerMask.NameToLayer("BlockTarget"))
				{
					targetScale = new Vector3(0.5f, 0.5f, 0.5f);
					image.color = HiddenTargetColour;
				}
				else
				{
					if (hit.collider.gameObject.layer == LayerMask.NameToLayer("HideTarget"))
					{
						image.color = NoTargetColour;
					}
					else if (hit.collider.gameObject.layer == LayerMask.NameToLayer("BreakableTarget"))
					{
						image.color = NoTargetColour;
					}
					else if (hit.collider.gameObject.layer == LayerMask.NameToLayer("Target"))
					{
						targetScale = new Vector3(1.0f, 1.0f, 1.0f);
						image.color = TargetColour;
					}
				}
			}
			// Scale eases toward its goal at about 10 times frame time per frame.
			currentScale = Vector3.Lerp(currentScale, targetScale, 10f * Time.deltaTime);
			transform.localScale = currentScale;
		}
		else
		{
			image.color = NoTargetColour;
		}
	}
}
