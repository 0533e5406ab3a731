/*
 * Shows a timed offer for one item. showOffer loads the item, points the weapon name and message
 * at localisation terms derived from the id, and loads a background from the Offers streaming
 * assets folder. The window opens only if the item has an offer price. SetPrice picks the currency
 * icon and the quantity text, and OnLocalisePriceText substitutes that text for {0} in the
 * translated price term. Buying locks both buttons until the callback runs. Closing is ignored for
 * CloseBlockTime seconds, and hiding destroys the background texture.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.IO;

public class SpecialOfferDialog : WindowBase
{
    public float CloseBlockTime = 1.0f;
    private float closeEnableTime;
    public RawImage Background;
    public Image BloodIcon;
    public Image TokenIcon;
    public Image AdIcon;
    public Text PriceText;
    public Text WeaponText;
    public Text MessageText;
    public Button BuyButton;
    public Button CloseButton;

    private Item item;
    private Price price;
    private string localisedPriceQuantity;

    public static void Show(string itemId, System.Action closeAction = null)
    {
        SpecialOfferDialog dialog = GetWindow("SpecialOfferDialog") as SpecialOfferDialog;
        if (dialog)
        {
            dialog.StartCoroutine(dialog.showOffer(itemId, closeAction));
        }
    }

    public static void Hide()
    {
        WindowBase Dialog = GetWindow("SpecialOfferDialog");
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
        closeEnableTime = Time.realtimeSinceStartup + CloseBlockTime;
    }

    protected override void onHide(bool success)
    {

        if (Background.texture != null)
        {
            Destroy(Background.texture);
            Background.texture = null;

        }
        Resources.UnloadUnusedAssets();
    }

    protected override void onCancelWindow()
    {
        OnClose();
    }

    private void SetPrice(Price p)
    {
        price = p;
        BloodIcon.gameObject.SetActive(false);
        TokenIcon.gameObject.SetActive(false);
        AdIcon.gameObject.SetActive(false);

        // Blood, token and ad prices keep their quantity. A money price replaces it with the
        // store's localised price for the item, or with n/a when the store has none.
        localisedPriceQuantity = price.Quantity;

        switch (price.Type)
        {
            case PriceType.Blood:
                BloodIcon.gameObject.SetActive(true);
                break;
            case PriceType.Tokens:
                TokenIcon.gameObject.SetActive(true);
                break;
		    case PriceType.Money:
                if (IAPManager.Instance.SaleableItems.ContainsKey(item.Id))
                {
                    localisedPriceQuantity = IAPManager.Instance.SaleableItems[item.Id];
                }
                else
                {
                    localisedPriceQuantity = "n/a";
                }
                break;
            case PriceType.PaymentAd:
            case PriceType.SampleAd:
                AdIcon.gameObject.SetActive(true);
                break;
        }

        PriceText.GetComponent<I2.Loc.Localize>().Term = price.DisplayText();
    }

    public void OnLocalisePriceText() 
    {
		// Only translations containing {0} are changed; an empty quantity blanks the whole text
		// instead of leaving the placeholder.
		if(I2.Loc.Localize.MainTranslation.Contains("{0}"))
        {
            if (string.IsNullOrEmpty(localisedPriceQuantity))
            {
                I2.Loc.Localize.MainTranslation = string.Empty;
            }
            else
            {
                I2.Loc.Localize.MainTranslation = I2.Loc.Localize.MainTranslation.Replace("{0}", localisedPriceQuantity);
            }
		}
	}

    public void OnClose()
    {
        if (Time.realtimeSinceStartup > closeEnableTime)
        {
            AnalyticsManager.LogSpecialOffer(false, item.Id);
            Hide();
        }
    }

    public void OnBuy()
    {
        BuyButton.interactable = false;
        CloseButton.interactable = false;
        
		GameData.BuyItem(item, price, (bool success) => {
            if (success)
            {
                AnalyticsManager.LogSpecialOffer(true, item.Id);
                // The quantity is parsed as an integer for the resource sink, so the offer price's
                // Quantity must be numeric here.
                AnalyticsManager.SinkResource(ResourceType.SpecialOffer, price.CurrencyType, int.Parse(price.Quantity), item.Id);
                Hide();
            }
            // The buttons are re-enabled after a failure too, so the player can retry or close.
            BuyButton.interactable = true;
            CloseButton.interactable = true;
        }); 
    }

    private IEnumerator showOffer(string itemId, System.Action closeAction)
    {
        item = GameData.GetItem(itemId);

        // For the id WP_SHOTGUN, the root is SHOTGUN, giving ShopItems/SHOTGUN_NAME,
        // Dialogs/OFFER_SHOTGUN and Offers/WP_SHOTGUN.png.
        string root = itemId.Replace("WP_",string.Empty);
        string weaponKey = "ShopItems/" + root + "_NAME";
        string descriptionKey = "Dialogs/OFFER_" + root;

        WeaponText.GetComponent<I2.Loc.Localize>().Term = weaponKey;
        MessageText.GetComponent<I2.Loc.Localize>().Term = descriptionKey;

        string filePath = Path.Combine(Application.streamingAssetsPath, "Offers");
        filePath = Path.Combine(filePath, itemId + ".png");

        Texture2D texture = null;

        // A streaming assets path containing :// is fetched with WWW; a plain path is read from
        // disk and decoded with LoadImage.
        if (filePath.Contains("://"))
        {
            using (WWW www = new WWW(filePath))
            {
                yield return www;
                texture = www.textureNonReadable;
            }
        }
        else
        {
            byte[] data = File.ReadAllBytes(filePath);
            texture = new Texture2D(2, 2);
            texture.LoadImage(data, true);
        }

        Background.texture = texture;
        Price? offerPrice = item.OfferPrice;
        if (offerPrice != null)
        {
            SetPrice((Price)offerPrice);
        
            ShowWindow(closeAction);
        }
        else
        {
            // not shown, so onHide will not destroy it
            Destroy(texture);
        }
    }
}
