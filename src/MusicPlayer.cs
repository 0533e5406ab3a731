/*
 * Switches between a normal and an urgent track. Toggle flips the choice and swaps tracks only if
 * music is already playing, and the end of the countdown starts the chosen track.
 */
using UnityEngine;

public class MusicPlayer : UFPSBehaviour
{
	public AudioSource Normal;
	public AudioSource Urgent;

	public bool IsUrgent { get; private set; }

	public void Toggle()
	{
		bool playing = Normal.isPlaying || Urgent.isPlaying;
		IsUrgent = !IsUrgent;
		if (playing)
			play();
	}

	public void StopMusic()
	{
		Normal.Stop();
		Urgent.Stop();
	}

	protected virtual void OnStop_Countdown()
	{
		play();
	}

	void play()
	{
		(IsUrgent ? Normal : Urgent).Stop();
		(IsUrgent ? Urgent : Normal).Play();
	}
}
