/*
 * Offers a free trial of a weapon in exchange for watching a sampling video, showing the weapon as
 * a shop card whose price is swapped for a sample ad. The card is built on show when Content is
 * empty and destroyed in onHide, so each showing builds it for the item passed to Show. A
 * successful OnSample purchase stores the item in GameData.SampledWeapon. Dismissing is ignored
 * for DismissBlockTime seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class SampleDialog : Dialog
{
    public float DismissBlockTime = 1.0f;

	public GameObject ShopItemPrefab;
	private Item item;

	private float dismissEnableTime;

	private ShopItem card;

	public static void Show(Item item, System.Action closeAction = null)
	{
		SampleDialog dialog = GetWindow("SampleDialog") as SampleDialog;
		if (dialog)
		{
			dialog.item = item;
			if (dialog.Dismiss != null)
			{
				dialog.Dismiss.gameObject.SetActive(dialog.CanDismiss);
			}

			dialog.ShowWindow(closeAction);
		}
		
	}
	
	public static void Hide()
	{
		WindowBase Dialog = GetWindow("SampleDialog");
		if (Dialog)
		{
			Dialog.HideWindow();
		}
	}

	protected override void Start()
	{
		base.Start();
	}
	
	protected override void onShow()
	{
		// With no sampling video available, onShow returns before building the card or re-enabling
		// the buttons.
		if (!AdManager.HasSamplingVideo())
		{
			return;
		}

		// if there are no cards populate the window.
		if (Content.transform.childCount == 0)
		{
			populateSample();
		}
		if (AdManager.HasSamplingVideo())
		{
			card.DisableCTA(true);
			card.SetTemporaryPrice(new Price() { Type = PriceType.SampleAd });
		}
		else
		{
			card.DisableCTA(false);
			card.SetTemporaryPrice(null);
		}
				     
		dismissEnableTime = Time.realtimeSinceStartup + DismissBlockTime;

		Button1.interactable = true;
		Dismiss.interactable = true;
		
	}
    
	protected override void onHide(bool success)
	{
		// remove all the shop items from our window

		for (int i = 0; i < Content.transform.childCount; i++)
		{
			Destroy(Content.transform.GetChild(i).gameObject);
		}

		Content.transform.DetachChildren();

		Button1.targetGraphic = null;

		
	}
	
	protected override void onCancelWindow()
	{
		OnDismiss();
	}
	
	public void OnSample()
	{
		Button1.interactable = false;
		Dismiss.interactable = false;
		Price gcp = card.GetDisplayPrice().Value;
		GameData.Buy(gcp, (bool success) =>
		{
			Button1.interactable = true;
			Dismiss.interactable = true;

			if (success)
			{
				AnalyticsManager.LogSample(true, item.Id);

				GameData.SampledWeapon = item;
				Hide();
			}
		});
	}

	public void OnDismiss()
	{
		if (Time.realtimeSinceStartup > dismissEnableTime)
		{
			AnalyticsManager.LogSample(false, item.Id);
			Button1.interactable = false;
			Dismiss.interactable = false;
			Hide();
		}
	}

	private void populateSample()
	{
		if (Content.transform.childCount == 0)
		{
			card = Instantiate(ShopItemPrefab).GetComponent<ShopItem>();
			card.transform.SetParent(Content.transform, false);
			card.Populate(item);
			card.UpdateCard();

			// Button1 borrows the card's cost button graphic and colours so that it looks like the
			// card's buy button.
			Button costButton = card.Cost.GetComponent<Button>();
			Button1.targetGraphic = costButton.targetGraphic;
			Button1.colors = costButton.colors;
			
		}
	}

}
