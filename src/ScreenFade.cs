/*
 * Covers the screen with a tinted 1×1 texture drawn in OnGUI, through one found-or-created
 * instance, and fades its colour, optionally with an AudioSource's volume. StartFade applies the
 * target at once when no time is needed; otherwise a coroutine steps colour and volume linearly
 * each frame, then snaps to the end values.
 */
using UnityEngine;
using System;
using System.Collections;

public class ScreenFade : MonoBehaviour {
	private Texture2D texture;

    public Color currentColor = Color.clear;
	public bool UseUnscaledTime = true;
	public int depth = -1000;
	
	private static ScreenFade self;
	private static ScreenFade instance {
		get {
			if (self == null) {
				self = (ScreenFade)FindObjectOfType(typeof(ScreenFade));
				
				if (self == null)
					self = new GameObject("ScreenFade").AddComponent<ScreenFade>();
			}
			
			return self;
		}
	}

	private void Awake()
	{
		instance.texture = new Texture2D(1, 1);
		self = this;
	}

	private void OnGUI()
	{
		if(currentColor.a > 0)
		{
			GUI.depth = instance.depth;
			GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), instance.texture);
		}
	}	

	public static void StartFade(Color from, Color to = default(Color), float duration = 0f, float delay = 0f, Action onFinished = null, Action onStart = null, AudioSource audio = null, float volume = 0f) {
		// Zero duration takes this branch, which also keeps fade from dividing by zero.
		if(instance.currentColor == to || duration == 0f) {
			instance.updateScreenColour(to);
			if(audio) {
				audio.volume = volume;
				audio.enabled = volume != 0f;
			}
			if(onStart != null) onStart();
			if(onFinished != null) onFinished();
		} else {
			instance.StartCoroutine(instance.fade(from, to, duration, delay, onFinished, onStart, audio, volume));
		}
	}
	
	private IEnumerator fade(Color from, Color to, float duration, float delay, Action onFinished, Action onStart, AudioSource audio = null, float volume = 0f) {
		updateScreenColour(from);

		// Waits one frame after showing the start colour before calling onStart.
		yield return true;
		if(onStart != null) onStart();

		// Detmermine timing.
		var fadeStartTime = currentTime + delay;
		var fadeEndTime =  fadeStartTime + duration;
		// Rate per second: from opaque black to clear over 2 s changes alpha by -0.5 per second,
		// which is scaled by each frame's delta.
		var deltaColour = (to - from) / duration;

		// Music is to be fade too
		var deltaVolume = 0f;
		if(audio != null) {
			deltaVolume = (volume - audio.volume) / duration;
			audio.enabled = true;
		}

		// Start the fade
		while(currentTime < fadeEndTime) {
			// Until the delay passes, the screen holds the from colour; the end time already
			// includes the delay.
			if(currentTime > fadeStartTime) {
				from += deltaColour * currentDeltaTime;
				updateScreenColour(from);

				if(audio != null) audio.volume += deltaVolume * currentDeltaTime;
			}

			yield return true;
		}

		// Snaps to the exact targets because the summed per-frame steps can overshoot or fall
		// short.
		updateScreenColour(to);
		
		if(audio != null) {
			audio.volume = volume;
			audio.enabled = volume != 0f;
		}

		yield return true;

		if(onFinished != null) onFinished();
	}
	
	private void updateScreenColour(Color color) {
		currentColor = color;
		instance.texture.SetPixel(0, 0, color);
		instance.texture.Apply();
	}

	private float currentTime {
		get {
			// Unscaled time keeps fades running while Time.timeScale is zero.
			return UseUnscaledTime ? Time.unscaledTime : Time.time;
		}
	}

	private float currentDeltaTime {
		get {
			return UseUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
		}
	}
}
