/*
 * Shows a single currency shop page built from the first page of Content. The page switches
 * between blood and tokens and can show how much of either is required. The page is created once
 * account data is ready, either in Start or through GameAccount.OnReady; a ShowBlood or ShowTokens
 * call before then opens the window without configuring a page. Closing is refused while the page
 * has a transaction in progress, and tutorials are hidden while the window is up and restored when
 * it closes.
 */
using UnityEngine;

public class CurrencyWindow : WindowBase
{
	public ShopDefinition Content;
	public ShopPage PagePrefab;

	private ShopPage currencyPage;

	public static void ShowBlood(int required = 0, System.Action closeAction = null)
	{
		CurrencyWindow window = GetWindow("CurrencyWindow") as CurrencyWindow;
		if (window)
		{
			window.ShowWindow(closeAction);

			if (window.currencyPage)
			{
				// Category 0 is the blood list. A positive required value, for example 20, becomes
				// the localization parameter of the required-blood message; zero or less hides the
				// message.
				if (required > 0)
				{
					window.currencyPage.LocalizeParameter = required;
					window.currencyPage.Message.GetComponent<I2.Loc.Localize>().Term = "Dialogs/CURRENCY_REQUIRED_BLOOD";
					window.currencyPage.Message.gameObject.SetActive(true);
				}
				else
				{
					window.currencyPage.Message.gameObject.SetActive(false);
				}

				window.currencyPage.CurrentCategory = 0;
			}
		}
	}

	public static void ShowTokens(int required = 0, System.Action closeAction = null)
	{
		CurrencyWindow window = GetWindow("CurrencyWindow") as CurrencyWindow;
		if (window)
		{
			window.ShowWindow(closeAction);

			if (window.currencyPage)
			{
				if (required > 0)
				{
					window.currencyPage.LocalizeParameter = required;
					window.currencyPage.Message.GetComponent<I2.Loc.Localize>().Term = "Dialogs/CURRENCY_REQUIRED_TOKENS";
					window.currencyPage.Message.gameObject.SetActive(true);
				}
				else
				{
					window.currencyPage.Message.gameObject.SetActive(false);
				}

				// Category 1 is the token list; the message handling above mirrors ShowBlood with
				// the tokens term.
				window.currencyPage.CurrentCategory = 1;
			}
		}
	}

	public static void Hide()
	{
		WindowBase window = GetWindow("CurrencyWindow");
		if (window)
		{
			window.HideWindow(false);
		}
	}

	protected override void Start()
	{
		base.Start();

		if (GameAccount.Available)
		{
			populateCurrencyWindow();
		}
		else
		{
			GameAccount.OnReady += onReady;
		}
	}

	private void OnDestroy()
	{
		GameAccount.OnReady -= onReady;
	}

	private void onReady()
	{
		// Creates the page only while the window holds no child, so a second page is not added if
		// one already exists.
		if (window.transform.childCount == 0)
		{
			populateCurrencyWindow();
		}
	}

	// ============================ HANDLERS ==============================

	protected override void onActivate()
	{
		// ensure all tutorials are hidden first
		Tutorials.HideTemporarily();
	}

	protected override void onDeactivate()
	{
		Tutorials.ShowIfHidden();
	}

	protected override void onCancelWindow()
	{
		// Closing is allowed when no page exists yet or its transaction has finished.
		if (!currencyPage || !currencyPage.TransactionInProgress)
		{
			UISounds.Back();
			HideWindow(false);
		}
	}

	// ============================ FUNCTIONS ==============================

	private void populateCurrencyWindow()
	{
		currencyPage = Instantiate(PagePrefab);
		currencyPage.Content = Content.Pages[0];
		// Passing false keeps the page's local layout under the window. The header's currency
		// buttons are turned off inside this page.
		currencyPage.transform.SetParent(window.transform, false);
		currencyPage.Header.EnableCurrencyButtons(false);
		currencyPage.OnBack.AddListener(() =>
		{
			// ensure we are not mid transaction
			if (!currencyPage.TransactionInProgress)
			{
				UISounds.Back();
				HideWindow(false);
			}
		});
		currencyPage.gameObject.SetActive(true);
	}
}
