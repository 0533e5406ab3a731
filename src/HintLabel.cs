/*
 * Shows a hint text sent as the HUDText message. The text appears at once and fades out after
 * DisplayTime seconds. Enabling or disabling the label clears it.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintLabel : UFPSBehaviour
{
	public float DisplayTime = 1f;

	private Text label;
	/// <summary>
	/// Zero means no fade is pending. Any other value is the Time.time at which the fade starts.
	/// </summary>
	private float fadeOutTime = 0f;

	void Awake()
	{
		label = GetComponent<Text>();
		label.text = string.Empty;
	}

	override public void OnEnable()
	{
		base.OnEnable();
		label.text = string.Empty;
	}

	override public void OnDisable()
	{
		base.OnDisable();
		label.text = string.Empty;
	}

	protected void OnMessage_HUDText(string message)
	{
		if (label)
		{
			label.text = message;
			fadeOutTime = Time.time + DisplayTime;
			// The fade ignores time scale, so it still runs while the game is slowed.
			label.CrossFadeAlpha(1f, 0.1f, true);
		}
	}

	void Update()
	{
		if (fadeOutTime != 0f && Time.time > fadeOutTime)
		{
			label.CrossFadeAlpha(0f, 0.5f, true);
			fadeOutTime = 0f;
		}
	}
}
