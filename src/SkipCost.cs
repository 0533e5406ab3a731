/*
 * Shows a price with its currency icon and hides itself when there is no price. Populate stores
 * the price's quantity and sets the Localize term to the display text. OnLocalisePriceText then
 * puts the stored quantity into the translation's {0} placeholder, or blanks the whole translation
 * when no quantity is stored.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class SkipCost : MonoBehaviour
{
    public Text Text;
    public Image CurrencyImage;
    private string localisedPriceQuantity;

    public void Populate(Price? value)
    {
        gameObject.SetActive(value.HasValue);

        if(value.HasValue)
        {
            Price price = value.Value;

            this.localisedPriceQuantity = price.Quantity;
            Text.text = price.DisplayText();

            switch (price.Type)
            {
                // Money shows no icon, and both ad kinds share the ad sprite. The sprites come
                // from SpellBook's statics, so a SpellBook must have run Awake first.
                case PriceType.Blood: CurrencyImage.sprite = SpellBook.bloodSprite; CurrencyImage.gameObject.SetActive(true); break;
                case PriceType.Tokens: CurrencyImage.sprite = SpellBook.tokenSprite; CurrencyImage.gameObject.SetActive(true); break;
                case PriceType.Money: CurrencyImage.gameObject.SetActive(false); break;
                case PriceType.PaymentAd: CurrencyImage.sprite = SpellBook.adSprite; CurrencyImage.gameObject.SetActive(true); break;
				case PriceType.SampleAd: CurrencyImage.sprite = SpellBook.adSprite; CurrencyImage.gameObject.SetActive(true); break;
			}

            Text.GetComponent<Localize>().Term = price.DisplayText();
        }
    }

	public void OnLocalisePriceText()
	{
		// Translations without a placeholder are left untouched.
		if (Localize.MainTranslation.Contains("{0}"))
		{
			if (string.IsNullOrEmpty(this.localisedPriceQuantity))
			{
				Localize.MainTranslation = string.Empty;
			}
			else
			{
				Localize.MainTranslation = Localize.MainTranslation.Replace("{0}", this.localisedPriceQuantity);
			}
		}
	}
}
