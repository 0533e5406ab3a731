/*
 * On start, ticks the toggle matching I2's current language, so LanguageToggles must hold English,
 * French, Spanish, German and Italian in that order. SelectLanguage shows or hides the Languages
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageSelector : MonoBehaviour
{
	public GameObject Languages;
	public Toggle[] LanguageToggles;

	void Start()
	{
		string language = I2.Loc.LocalizationManager.CurrentLanguage;
		
		switch (language)
		{
			case "English":	LanguageToggles[0].isOn = true; break;
			case "French":	LanguageToggles[1].isOn = true; break;
			case "Spanish":	LanguageToggles[2].isOn = true; break;
			case "German":	LanguageToggles[3].isOn = true; break;
			case "Italian":	LanguageToggles[4].isOn = true; break;
			default: Debug.LogError("Unknown language on startup: " + language); break;
		}
	}

	public void SelectLanguage()
	{
		Languages.gameObject.SetActive(!Languages.gameObject.activeSelf);
	}
}
