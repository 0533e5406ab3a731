// Engine stand-in: audio sources, clips and mixers keep their state and play nothing; a clip "plays" for its length in game time.
using UnityEngine.Audio;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, dopplerLevel = 1f;
		public bool loop, mute, playOnAwake = true;
		public AudioMixerGroup outputAudioMixerGroup;
		bool playing;
		float start, offset, oneShotEnd;

		public float time
		{
			get { return playing ? Mathf.Max(0f, Time.time - start) * pitch : offset; }
			set
			{
				offset = value;
				start = Time.time - value / (pitch == 0f ? 1f : pitch);
			}
		}

		public bool isPlaying
		{
			get
			{
				if (Time.time < oneShotEnd)
					return true;
				if (playing && !loop && clip != null && clip.length > 0f && time >= clip.length)
					playing = false;
				return playing;
			}
		}

		public void Play()
		{
			PlayDelayed(0f);
		}

		public void PlayDelayed(float delay)
		{
			if (clip == null)
				return;
			playing = true;
			start = Time.time + delay - offset / (pitch == 0f ? 1f : pitch);
			offset = 0f;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			if (clip != null)
				oneShotEnd = Mathf.Max(oneShotEnd, Time.time + clip.length);
		}

		public void Stop()
		{
			playing = false;
			oneShotEnd = 0f;
			offset = 0f;
		}
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixerGroup : Object
	{
	}

	public class AudioMixerSnapshot : Object
	{
		public AudioMixer audioMixer;

		/// <summary>
		/// Switches at once; timeToReach is ignored, where Unity blends over that time.
		/// </summary>
		public void TransitionTo(float timeToReach)
		{
			if (audioMixer != null)
				audioMixer.current = this;
		}
	}

	public class AudioMixer : Object
	{
		internal AudioMixerSnapshot current;

		public bool SetFloat(string name, float value)
		{
			// Stores nothing and always returns true; Unity returns false when no exposed
			// parameter has that name.
			return true;
		}
	}
}
