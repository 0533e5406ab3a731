/*
 * Shows a countdown number on a TextMesh that slides along local Z from ZStart to ZStop once per
 * second. It is started directly or by the player event handler's Countdown activity, and it stops
 * that activity on reaching zero.
 */
using UnityEngine;

public class Countdown : MonoBehaviour
{
	public int CountDownFrom = 3;
	public float SecondLength = 1;

	private vp_FPPlayerEventHandler events;
	private TextMesh textMesh;
	private MeshRenderer textRenderer;
	private int current = 0;
	private float currentTime;
	public float ZStart = 90;
	public float ZStop = 18.7f;
	public AnimationCurve Curve;
	public AudioCollection Audio;

	void Awake()
	{
		textMesh = this.GetComponent<TextMesh>();
		textRenderer = GetComponent<MeshRenderer>();
	}

	void OnEnable()
	{
		events = FindObjectOfType<vp_FPPlayerEventHandler>();

		if (events != null)
		{
			events.Register(this);
		}
	}
	
	void OnDisable()
	{
		if (events != null)
			events.Unregister(this);
	}
	
	/// <summary>
	/// Invoked through the event handler registration when the Countdown activity starts.
	/// </summary>
	void OnStart_Countdown()
	{
		StartCountdown();
	}

	public void StartCountdown()
	{
		// Starting one above CountDownFrom with a full second already elapsed makes the first
		// Update drop straight to CountDownFrom, so with 3 the text shows 3, 2 and 1, then hides
		// on reaching 0.
		current = CountDownFrom + 1;
		currentTime = SecondLength;

		updatePosition(0);
		
		textRenderer.enabled = true;

		if(Audio != null)
		{
			Audio.Play(Vector3.zero);
		}
	}

	void Update()
	{
		// The object is forced back onto the default layer every frame.
		if(this.gameObject.layer != 0)
		{
			this.gameObject.layer = 0;
		}

		if(current != 0)
		{
			currentTime += Time.deltaTime;

			if(currentTime >= SecondLength)
			{
				// Whole seconds are subtracted and the remainder kept, so a long frame does not
				// delay the next second; only one number is dropped per frame.
				while(currentTime > SecondLength)
					currentTime -= SecondLength;

				current--;

				textMesh.text = current.ToString ();
			}

			updatePosition(currentTime / SecondLength);

			if(current == 0)
			{
				textRenderer.enabled = false;

				events.Countdown.Stop(0);
			}

		}
	}

	private void updatePosition(float t)
	{
		var pos = textMesh.transform.localPosition;
		// With ZStart 90, ZStop 18.7 and a curve value of 0.5, z becomes 90 - 71.3 × 0.5 = 54.35.
		pos.z = ZStart + (ZStop - ZStart) * Curve.Evaluate(t);

		textMesh.transform.localPosition = pos;
	}
}
