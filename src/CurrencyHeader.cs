/*
 * Shows the player's blood and token totals, seeding the labels from GameData in Start and then
 * updating them through GameData's change events until OnDestroy unsubscribes. Its add buttons
 * open the currency window on the blood or token view, and EnableCurrencyButtons toggles them all
 * together.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrencyHeader : MonoBehaviour
{
	public Text Title;
	public Text BloodLabel;
	public Text TokenLabel;
	public Button BloodButton;
	public Button TokenButton;
	public GameObject[] CurrencyButtons;

	void Start()
	{
		BloodLabel.text = GameData.Blood.ToString();
		TokenLabel.text = GameData.Tokens.ToString();

		// Handlers stay attached until OnDestroy, which must remove both so GameData stops calling
		// into a destroyed header.
		GameData.OnBloodChanged += onBloodChanged;
		GameData.OnTokensChanged += onTokensChanged;
	}

	void OnDestroy()
	{
		GameData.OnBloodChanged -= onBloodChanged;
		GameData.OnTokensChanged -= onTokensChanged;
	}

	void onBloodChanged(int newBlood)
	{
		BloodLabel.text = newBlood.ToString();
	}

	void onTokensChanged(int newTokens)
	{
		TokenLabel.text = newTokens.ToString();
	}
	
	public void EnableCurrencyButtons(bool enable)
	{
		BloodButton.interactable = enable;
		TokenButton.interactable = enable;
		foreach (var button in CurrencyButtons)
		{
			button.SetActive(enable);
		}
	}

	public void OnAddBloodButton()
	{
		UISounds.ButtonClickLow();
		CurrencyWindow.ShowBlood();
	}

	public void OnAddTokensButton()
	{
		UISounds.ButtonClickLow();
		CurrencyWindow.ShowTokens();
	}
}
