/*
 * Plays a random clip from Clips on a pooled AudioSource at a position; a null or empty Clips
 * array plays nothing.
 */
using UnityEngine;

public class AudioCollection : ScriptableObject
{
	public AudioClip[] Clips;

	public void Play(Vector3 position)
	{
		if (Clips == null || Clips.Length == 0)
			return;

		AudioSource source = AudioPool.Get(position);
		source.clip = Clips[Random.Range(0, Clips.Length)];
		source.Play();
	}
}
