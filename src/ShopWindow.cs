/*
 * Wraps a shop page in a WindowBase window, with entry points that open it on a chosen category.
 * Start builds the page from Content once the game account is available, either at once or through
 * the OnReady event, which OnDestroy unsubscribes. The lucky charm and nailgun entry points lock
 * the page to one category and its items, turn off currency buttons, set scrolling, and may start
 * a tutorial step. Hide undoes these restrictions before hiding the window.
 */
using UnityEngine;
using UnityEngine.Events;

public class ShopWindow : WindowBase {

	public ShopDefinition Content;
	public ShopPage PagePrefab;

	private ShopPage shopPage;

	public static void Show(System.Action closeAction = null)
	{
		ShopWindow window = WindowBase.GetWindow("ShopWindow") as ShopWindow;

		if (window)
		{
			window.ShowWindow(closeAction);

			// These page settings are applied after ShowWindow, so shopPage must already have been
			// built by PopulateShop.
			window.shopPage.CurrentCategory = 0;

			window.shopPage.GetComponentInChildren<UnityEngine.UI.ScrollRect>().horizontalNormalizedPosition = 0.0f;
			window.shopPage.Header.EnableCurrencyButtons(true);
		}
	}

	public static void ShowLuckyCharms(float position, bool scrollable, System.Action closeAction = null)
	{
		ShopWindow window = WindowBase.GetWindow("ShopWindow") as ShopWindow;

		if (window)
		{
			window.ShowWindow(closeAction);

			window.shopPage.CurrentCategory = 2;

			// position is a normalized horizontal scroll offset from 0 to 1 that the caller
			// chooses.
			window.shopPage.GetComponentInChildren<UnityEngine.UI.ScrollRect>().horizontalNormalizedPosition = position;
			window.shopPage.GetComponentInChildren<UnityEngine.UI.ScrollRect>().enabled = scrollable;

			window.shopPage.DisableCategoriesExcept(2);
			window.shopPage.DisableItemsExcept(GameData.LuckyCharms);
			window.shopPage.Header.EnableCurrencyButtons(false);

			if (Tutorials.BoostTutorial2())
			{
				Tutorials.ShowBoostTutorial2();
			}
		}
	}

	public static void ShowNailgun(System.Action closeAction = null)
	{
		ShopWindow window = WindowBase.GetWindow("ShopWindow") as ShopWindow;

		if (window)
		{
			window.ShowWindow(closeAction);

			window.shopPage.CurrentCategory = 1;

			window.shopPage.GetComponentInChildren<UnityEngine.UI.ScrollRect>().horizontalNormalizedPosition = 0.5f;
			window.shopPage.GetComponentInChildren<UnityEngine.UI.ScrollRect>().enabled = false;

			window.shopPage.DisableCategoriesExcept(1);
			window.shopPage.DisableItemsExcept("WP_NAILGUN");
			window.shopPage.Header.EnableCurrencyButtons(false);

			if (Tutorials.NailgunTutorial2())
			{
				Tutorials.ShowNailgunTutorial2();
			}
		}
	}

	public static void Hide()
	{
		ShopWindow window = WindowBase.GetWindow("ShopWindow") as ShopWindow;

		if (window && window.shopPage)
		{
			Tutorials.Hide();
			// Restrictions set by the limited entry points are lifted here, so the next plain Show
			// starts from a full shop.
			window.shopPage.GetComponentInChildren<UnityEngine.UI.ScrollRect>().enabled = true;
            window.shopPage.EnableCategories();
            window.shopPage.EnableItems();
            window.HideWindow();
		}
	}

	protected override void onShow()
	{
		shopPage.gameObject.SetActive(true);
	}

	protected override void onCancelWindow()
	{
		// Escape is ignored while a transaction is in progress, so the window stays open until it
		// ends.
		if (!shopPage.TransactionInProgress)
		{
			UISounds.Back();
			Hide();
		}
	}

    protected override void Start()
    {
        base.Start();

        // Builds at once when the account is already available; otherwise waits for OnReady.
        if (GameAccount.Available)
        {
            PopulateShop();
        }
        else
        {
            GameAccount.OnReady += PopulateShop;
        }
    }

    private void OnDestroy()
    {
        GameAccount.OnReady -= PopulateShop;
    }

    private void PopulateShop()
    {
        // A child already under the window object means the page was built, so a repeated call
        // adds nothing.
        if (window.transform.childCount != 0)
        {
            return;
        }

        foreach (ShopPageDefinition page in Content.Pages)
        {
            // shopPage keeps only the last page created; the listeners read the field when they
            // run, not the page they were added to.
            shopPage = Instantiate<ShopPage>(PagePrefab);
            shopPage.Content = page;
            shopPage.transform.SetParent(window.transform, false);

            shopPage.OnContinue.AddListener(delegate
            {
                Hide();
            });

            shopPage.OnBack.AddListener(delegate
            {
                if (!shopPage.TransactionInProgress)
                {
                    UISounds.Back();
                    Hide();
                }
            });

            // Pages start inactive; the onShow call below activates shopPage.
            shopPage.gameObject.SetActive(false);
        }

        onShow();
    }

}
