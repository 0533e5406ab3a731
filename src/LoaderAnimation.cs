/*
 * Spins a loading icon in fixed steps. It adds DegreesPerFrame around z at FramesPerSecond steps
 * per second, which by default is 72° five times a second, one turn per second. It counts unscaled
 * time, so it keeps spinning while the game is paused or slowed.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoaderAnimation : MonoBehaviour
{
	public float DegreesPerFrame = 72;
	public float FramesPerSecond = 5;

	private RectTransform rectTransform;

	private float time;

	void Start ()
	{
		rectTransform = this.GetComponent<RectTransform>();
	}

	void Update ()
	{
		float secondsPerStep = (1 / FramesPerSecond);
		time += Time.unscaledDeltaTime;

		if (time > secondsPerStep)
		{
			// At most one step is taken per frame, and the leftover time is kept, so a long frame
			// delays steps but does not skip them.
			float degrees = rectTransform.rotation.eulerAngles.z + DegreesPerFrame;
			rectTransform.rotation = Quaternion.Euler(0, 0, degrees);
			time -= secondsPerStep;
		}
	}
}
