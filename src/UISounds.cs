using UnityEngine;
using UnityEngine.Audio;

public class TestUISounds : MonoBehaviour {

	public void PlayButtonClick()
	{
		UISounds.ButtonClick();
	}

	public void PlayButtonClickLow()
	{
		UISounds.ButtonClickLow();
	}

	public void PlayBack()
	{
		UISounds.Back();
	}


	public void PlayPurchase()
	{
		UISounds.Purchase();
	}

	public void PlayPlay()
	{
		UISounds.Play();
	}

}

public class UISounds : MonoBehaviour
{
	public AudioSource ButtonClickAudio;
	public AudioSource ButtonClickLowAudio;
	public AudioSource BackAudio;
	public AudioSource PurchaseAudio;
	public AudioSource PlayAudio;

	public AudioMixer GlobalMixer;

	private static UISounds instance;

	void Awake()
	{
		instance = this;

	}

	void Start() {
		SetMusicEnabled(IsMusicEnabled());
		SetSFXEnabled(IsSFXEnabled());
	}

	public static void ButtonClick()
	{
		if (instance) {
			instance.ButtonClickAudio.Play();
		}
	}

	public static void ButtonClickLow()
	{
		if (instance) {
			instance.ButtonClickLowAudio.Play();
		}
	}

	public static void Back()
	{
		if (instance) {
			instance.BackAudio.Play();
		}
	}

	public static void Purchase()
	{
		if (instance) {
			instance.PurchaseAudio.Play();
		}
	}

	public static void Play()
	{
		if (instance) {
			instance.PlayAudio.Play();
		}
	}

	public static void SetMusicEnabled(bool enabled)
	{
		if (instance.GlobalMixer) {
			instance.GlobalMixer.SetFloat("MusicVolume", enabled ? 0 : -80);
		}

		PlayerPrefs.SetInt("MusicEnabled", enabled ? 1 : 0);
	}

	public static void SetSFXEnabled(bool enabled)
	{
		if (instance.GlobalMixer) {
			instance.GlobalMixer.SetFloat("SFXVolume", enabled ? 0 : -80);
		}

		PlayerPrefs.SetInt("SFXEnabled", enabled ? 1 : 0);
	}

	public static bool IsMusicEnabled()
	{
		return PlayerPrefs.GetInt("MusicEnabled", 1) != 0;
	}

	public static bool IsSFXEnabled()
	{
		return PlayerPrefs.GetInt("SFXEnabled", 1) != 0;
	}

	public static void Mute(bool mute)
	{
		// Note: We want to preserve the state of the music and fx buttons here
		// Music and fx buttons change the MusicVolume and SFXVolume variables in the mixer
		// Unmuting after doesn't re-set their states
		// By testing how the buttons are set we can preserve their state
		
		if (IsMusicEnabled()) {
			instance.GlobalMixer.SetFloat("MusicVolume", mute ? -80 : 0);
		}
		
		if (IsSFXEnabled()) {
			instance.GlobalMixer.SetFloat("SFXVolume", mute ? -80 : 0);
		}
	}

}
