/*
 * Tints the crosshair image while a ray from the centre of the screen hits something on the enemy
 * layers, and fades it back when nothing is hit. OnEnable finds the player's camera through the
 * event handler, and Update casts the ray from that camera each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class Crosshair : UFPSBehaviour
{

	private Image image;
	public vp_FPCamera PlayerCamera;
	public Color Colour;
	public Color EnemyColour;
	/// <summary>
	/// Only bit 14 is set, so by default only layer 14 counts as an enemy.
	/// </summary>
	public LayerMask EnemyMask = 1 << 14;

	private Camera cam;

	private bool tracking;

	void Awake()
	{
		image = GetComponent<Image>();
	}

	public override void OnEnable()
	{
		base.OnEnable();
		if (eventHandler)
		{
			PlayerCamera = eventHandler.GetComponentInChildren<vp_FPCamera>();
			cam = PlayerCamera.GetComponent<Camera>();
		}
	}

	public string OnValue_CrosshairSprite
	{
		get { return image.sprite.name; }
		set { image.sprite = SpriteResolver.FindByName(value);  }
	}
	public Texture OnValue_Crosshair
	{
		get { return null; }
		set {  }
	}

	void Update()
	{
		if (!cam.enabled)
		{
			return;
		}

		bool hit = false;
		if (Physics.Raycast(cam.ScreenPointToRay(new Vector3(Screen.width / 2f, Screen.height / 2f, 0)), 100, EnemyMask))
		{
			hit =  true;
		}

		if (hit)
		{
			// The tracking flag starts a 0.3 second fade only when the hit state changes, so the
			// fade is not restarted every frame.
			if (!tracking)
			{
				tracking = true;
				image.CrossFadeColor(EnemyColour, 0.3f, true, false);
			}
		} 
		else if (tracking)
		{
			tracking = false;
			image.CrossFadeColor(Colour, 0.3f, true, false);
		}

	}
}
