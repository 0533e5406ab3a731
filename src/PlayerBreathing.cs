/*
 * Plays a looping breathing clip through the chosen mixer group while the component is enabled.
 * The AudioSource is added in Awake, so OnEnable can start it at once.
 */
using UnityEngine;
using UnityEngine.Audio;

public class PlayerBreathing : MonoBehaviour 
{
	public AudioClip Sound;
    public AudioMixerGroup Mixer;
    AudioSource audioSource;

    void Awake()
    {
        audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.clip = Sound;
        audioSource.outputAudioMixerGroup = Mixer;
        audioSource.playOnAwake = false;
        audioSource.loop = true;
    }

	void OnEnable()
	{
        audioSource.Play();     
	}

	void OnDisable()
	{
        audioSource.Stop();
	}
}
