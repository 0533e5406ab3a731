/*
 * Starts and stops the AudioSource required on the same GameObject.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundField : MonoBehaviour
{
	public void Play()
	{
		GetComponent<AudioSource>().Play();
	}

	public void Stop()
	{
		GetComponent<AudioSource>().Stop();
	}
}
