/*
 * Switches I2 Localization to this toggle's Language when it is ticked, then hides the parent
 * panel. SetLanguage applies only languages I2 reports as available, updates the account locale
 * and returns false otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageToggle : MonoBehaviour
{
	public string Language;

	private Toggle toggle;

	public void ValueChanged(bool value)
	{
		if (value)
		{
			SetLanguage(Language);
			
			transform.parent.gameObject.SetActive(false);
		}
	}
	
	public static bool SetLanguage(string language)
	{
		if (I2.Loc.LocalizationManager.HasLanguage(language, true, true))
		{
			// Set language
			I2.Loc.LocalizationManager.CurrentLanguage = language;
			
			Debug.Log("Switched to language: " + language);
			GameAccount.UpdateLocale(); // updates OS setting and user's selected language
			return true;
		}
		
		Debug.LogError("Language not available: " + language);
		return false;
	}
}
