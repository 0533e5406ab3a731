/*
 * Drives one shop card: Populate binds an Item, picks the main image by item type and, for
 * weapons, fills the property grid with name and indicator pairs; UpdateCard then refreshes texts,
 * levels, bonus, locked or sold overlays and the price block from the item's state. UpdateCard
 * also runs whenever the bound item raises OnItemChanged. The displayed price prefers a temporary
 * override over the item's own price, and reward mode hides the cost and rewrites the description.
 * The OnLocalise callbacks substitute stored quantity, mission and price strings into I2
 * translations. BuyClicked wraps the purchase in the parent ShopPage's transaction calls.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour
{
	public Text NameText;
	public Text DescriptionText;
	public LevelIndicator UpgradeIndicator;

	public GameObject BonusIndicator;
	public Text BonusText;
	public Image BonusBloodIcon;
	public Image BonusTokenIcon;

	public Image CurrencyImage;
	public Image WeaponImage;
	public Image ItemImage;
	public GameObject SoldIndicator;
	public GameObject LockedIndicator;
	public GameObject UnlockedInIndicator;
	public GameObject BuyIndicator;
	public Text LockedIndicatorText;

	public LevelIndicator LevelIndicator;
	public GameObject PropertyGrid;
	public GameObject PropertyNamePrefab;
	public GameObject PropertyIndicatorPrefab;

	public GameObject Cost;
	public Text PriceCTA;
	public Text PriceText;
	public Image BloodIcon;
	public Image TokenIcon;
	public Image AdIcon;

	public UnityEngine.Events.UnityEvent OnBuy;

	/// <summary>
	/// Set by Populate; most members dereference it, so Populate must run before UpdateCard,
	/// SetRewardMode, GetDisplayPrice or BuyClicked.
	/// </summary>
	Item item;
	/// <summary>
	/// Image chosen by item type in Populate; BuyClicked plays the purchase animation on it.
	/// </summary>
	Image mainImage;

	public string ItemId
	{
		get { return item.Id; }
	}

	void OnEnable()
	{
		// Removing before adding keeps a single subscription when the card is re-enabled after
		// Populate already subscribed.
		if (item != null)
		{
			item.OnItemChanged -= OnItemChanged;
			item.OnItemChanged += OnItemChanged;
		}
	}

	void OnDisable()
	{
		if (item != null)
		{
			item.OnItemChanged -= OnItemChanged;
		}
		// Reward mode is cleared on disable, so a re-enabled card shows its normal cost unless
		// SetRewardMode is called again.
		RewardMode = false;
	}

	bool RewardMode;
	int RewardQuantity;

	public void SetRewardMode(int newQuantity)
	{
		RewardMode = true;
		RewardQuantity = newQuantity;
		// Drops the first three characters of the id, e.g. "CP_TOKENS_AWARD" gives key
		// "ShopItems/TOKENS_AWARD_DESCRIPTION", with "_UPGRADED" appended for upgraded items.
		string path = "ShopItems/" + item.Id.Substring(3);
		string key = path + "_DESCRIPTION";
		if (item.Upgraded) key += "_UPGRADED";
		// Only the two award ids also pass the quantity to Translate.Text; both branches still
		// replace any %quantity% left in the result.
		if (item.Id == "CP_TOKENS_AWARD" || item.Id == "CP_BLOOD_AWARD")
		{
			DescriptionText.text = Translate.Text(key, newQuantity).Replace("%quantity%", newQuantity.ToString());
		}
		else
	    {
			DescriptionText.text = Translate.Text(key).Replace("%quantity%", newQuantity.ToString());
		}

		if (Cost != null)
		{
			Cost.SetActive(false);
		}
	}

	/// <summary>
	/// Temporary price override; while it is null, GetDisplayPrice falls back to the item's own
	/// price.
	/// </summary>
	Price? DisplayPrice;
	bool disableCTA;

	public void SetTemporaryPrice(Price? price)
	{
		DisplayPrice = price;
		UpdateCost();
	}

	public void DisableCTA(bool disabled)
	{
		disableCTA = disabled;
	}

	public Price? GetDisplayPrice()
	{
		// If both the override and item.GetPrice() are null, UpdateCost hides the cost and
		// UpdateCard may show the sold overlay.
		return DisplayPrice.HasValue ? DisplayPrice : item.GetPrice();
	}

	public void OnItemChanged()
	{
		UpdateCard();
	}

	public bool IsFeaturePack()
	{
		return item.Type == ItemType.FeaturePack;
	}

	/// <summary>
	/// Values kept for the OnLocalise callbacks to substitute into translations; each is stored
	/// before its Term is assigned.
	/// </summary>
	string localisedNameQuantity;
	string localisedDescriptionQuantity;
	string localisedUnlockMission;
	string localisedPriceQuantity;

	public void Populate(Item item)
	{
		this.item = item;

		if (NameText != null)
		{
			localisedNameQuantity = item.Quantity.ToString();
			NameText.GetComponent<I2.Loc.Localize>().Term = item.Name;
		}
		if (DescriptionText != null)
		{
			localisedDescriptionQuantity = item.Quantity.ToString();
			DescriptionText.GetComponent<I2.Loc.Localize>().Term = item.Description;
		}
		// Remove-then-add avoids a double subscription when the same item is populated again.
		item.OnItemChanged -= OnItemChanged;
		item.OnItemChanged += OnItemChanged;

		switch (item.Type)
		{
			case ItemType.CurrencyPack:
				mainImage = CurrencyImage;
				break;

			case ItemType.Weapon:
				mainImage = WeaponImage;

				var properties = item.Properties;
				if (properties != null && UpgradeIndicator != null)
				{
					// Rank indicator with five steps; UpdateCard sets its current value from
					// item.Rank.
					UpgradeIndicator.Populate(item.Id, string.Empty, 5);

					var limits = item.GetPropertyLimits();
					// Each property adds a name and then an indicator, so UpdateCard finds
					// property p's indicator at child p*2+1, e.g. property 1 at child 3.
					for (int p = 0; p < properties.Length; p++)
					{
						var name = Instantiate(PropertyNamePrefab).GetComponent<Text>();
						var indicator = Instantiate(PropertyIndicatorPrefab).GetComponent<LevelIndicator>();
						name.GetComponent<I2.Loc.Localize>().Term = item.GetPropertyName(p);
						indicator.Populate(item.Id, null, limits[p]);
						name.transform.SetParent(PropertyGrid.transform, false);
						indicator.transform.SetParent(PropertyGrid.transform, false);
					}
					PropertyGrid.SetActive(true);
				}
				break;

			case ItemType.Upgrade:
				mainImage = ItemImage;
				if (LevelIndicator != null)
				{
					// Items with a single level hide the indicator instead of showing one step.
					if (item.TotalLevels > 1)
					{
						LevelIndicator.Populate(item.Id, "Level", item.TotalLevels);
					}
					else
					{
						LevelIndicator.gameObject.SetActive(false);
					}
				}
				break;

			case ItemType.LuckyCharm:
				mainImage = ItemImage;
				if (LevelIndicator != null)
				{
					if (item.TotalLevels > 1)
					{
						LevelIndicator.Populate(item.Id, "X", item.TotalLevels);
					}
					else
					{
						LevelIndicator.gameObject.SetActive(false);
					}
				}
				break;

			case ItemType.Transient:
				mainImage = ItemImage;
				break;

			case ItemType.FeaturePack:
				mainImage = ItemImage;
				break;
		}

		// Only an image with no sprite gets one looked up by item id, so a sprite already set on
		// the prefab is kept.
		if (mainImage && mainImage.sprite == null)
		{
			mainImage.sprite = SpriteResolver.FindByName(item.Id);
			mainImage.gameObject.SetActive(true);
		}
	}

	public void UpdateCard()
	{
		if (NameText != null)
		{
			localisedNameQuantity = item.Quantity.ToString();
			NameText.GetComponent<I2.Loc.Localize>().Term = item.Name;
		}
		if (DescriptionText != null)
		{
			localisedDescriptionQuantity = item.Quantity.ToString();
			DescriptionText.GetComponent<I2.Loc.Localize>().Term = item.Description;
		}

		switch (item.Type)
		{
			case ItemType.Weapon:
				if (BonusIndicator != null)
				{
					// A Blood bonus of 10 shows "+10%" with the blood icon; any other bonus type
					// shows the token icon.
					var bonus = item.GetBonus();
					BonusIndicator.SetActive(bonus != null);
					if (bonus != null)
					{
						BonusText.text = "+" + bonus.Quantity + "%";
						bool isBlood = bonus.Type == "Blood";
						BonusBloodIcon.gameObject.SetActive(isBlood);
						BonusTokenIcon.gameObject.SetActive(!isBlood);
					}
				}

				if (UpgradeIndicator != null)
				{
					UpgradeIndicator.SetCurrent(item.Rank);

					if (item.Properties != null)
					{
						var values = item.GetPropertyValues();
						for (int p = 0; p < item.Properties.Length; p++)
						{
							// Relies on the name/indicator pairing built in Populate.
							var indicator = PropertyGrid.transform.GetChild(p * 2 + 1).GetComponent<LevelIndicator>();
							indicator.SetCurrent(values[p]);
						}
						PropertyGrid.SetActive(true);
					}
				}

				if (LevelIndicator != null)
				{
					if (item.TotalLevels > 0)
					{
						// The ammo indicator is populated only while it is not active and enabled;
						// otherwise just its current level moves.
						if (!LevelIndicator.isActiveAndEnabled)
						{
							LevelIndicator.Populate(item.Id, "X " + item.AmmoUpgrade, item.TotalLevels);
						}
						LevelIndicator.SetCurrent(item.CurrentLevel);
					}
					else
					{
						LevelIndicator.gameObject.SetActive(false);
					}
				}
				break;

			case ItemType.Upgrade:
			case ItemType.LuckyCharm:
				if (LevelIndicator != null && item.TotalLevels > 1)
				{
					LevelIndicator.SetCurrent(item.CurrentLevel);
				}
				break;
		}

		// All overlays are reset before one is chosen, so a card that changes state keeps no stale
		// overlay.
		if (LockedIndicator != null)
		{
			LockedIndicator.gameObject.SetActive(false);
		}
		if (BuyIndicator)
		{
			BuyIndicator.gameObject.SetActive(false);
		}
		if (SoldIndicator)
		{
			SoldIndicator.gameObject.SetActive(false);
		}
		// Sampled items show the lock overlay but hide the "unlocked in" line.
		if ((item.Locked || item.IsSampled) && LockedIndicator != null)
		{
			LockedIndicator.gameObject.SetActive(true);
			localisedUnlockMission = item.UnlockedInMission;
			LockedIndicatorText.GetComponent<I2.Loc.Localize>().Term = item.LockedDescription;
			if (UnlockedInIndicator != null)
			{
				if (item.IsSampled)
				{
					UnlockedInIndicator.SetActive(false);
				}
				else
				{
					UnlockedInIndicator.SetActive(true);
				}
			}
		}
		else if (GetDisplayPrice() == null && item.Type != ItemType.Weapon)
		{
			// Reached for unlocked, unsampled non-weapons with no display price.
			if (SoldIndicator)
			{
				SoldIndicator.gameObject.SetActive(true);
			}
		}

		UpdateCost();

		// Reapplied last so the reward description replaces the text set from the item's
		// description term above.
		if (RewardMode)
		{
			SetRewardMode(RewardQuantity);
		}
	}

	public void OnLocaliseNameText()
	{
		// Each callback edits MainTranslation in place; with no stored value the placeholder is
		// left as is.
		if (I2.Loc.Localize.MainTranslation.Contains("%quantity%") && !string.IsNullOrEmpty(localisedNameQuantity))
		{
			I2.Loc.Localize.MainTranslation = I2.Loc.Localize.MainTranslation.Replace("%quantity%", localisedNameQuantity);
		}
	}

	public void OnLocaliseDescriptionText()
	{
		if (I2.Loc.Localize.MainTranslation.Contains("%quantity%") && !string.IsNullOrEmpty(localisedDescriptionQuantity))
		{
			I2.Loc.Localize.MainTranslation = I2.Loc.Localize.MainTranslation.Replace("%quantity%", localisedDescriptionQuantity);
		}
	}

	public void OnLocaliseUnlockText()
	{
		if (I2.Loc.Localize.MainTranslation.Contains("%mission%") && !string.IsNullOrEmpty(localisedUnlockMission))
		{
			I2.Loc.Localize.MainTranslation = I2.Loc.Localize.MainTranslation.Replace("%mission%", localisedUnlockMission);
		}
	}

	void UpdateCost()
	{
		// Cards without a Cost block show no price at all.
		if (Cost == null) return;

		var displayPrice = GetDisplayPrice();
		if (displayPrice != null && !RewardMode)
		{
			Cost.SetActive(true);

			string costCTA = string.Empty;
			// Locked weapons get the fast-unlock label and other locked items the unlock label;
			// unlocked items are labelled by type, with single-level upgrades as buy and
			// multi-level ones as upgrade.
			if (item.Locked || item.IsSampled)
			{
				if (item.Type == ItemType.Weapon)
				{
					costCTA = "CTA/FASTUNLOCK";
				}
				else
				{
					costCTA = "CTA/UNLOCK";
				}
			}
			else
			{
				switch (item.Type)
				{
					case ItemType.Weapon:
						costCTA = "CTA/UPGRADE";
						break;
					case ItemType.Upgrade:
						if (item.TotalLevels == 1)
							costCTA = "CTA/BUY";
						else
							costCTA = "CTA/UPGRADE";
						break;
					case ItemType.LuckyCharm:
						costCTA = "CTA/BUY";
						break;
					case ItemType.CurrencyPack:
						costCTA = "CTA/BUY";
						break;
					case ItemType.FeaturePack:
						costCTA = "CTA/BUYNOW";
						break;
					case ItemType.Transient:
						costCTA = string.Empty;
						break;
				}
			}

			// Transient items, and any card with DisableCTA set, hide the label entirely.
			if (string.IsNullOrEmpty(costCTA) || disableCTA)
			{
				PriceCTA.gameObject.SetActive(false);
			}
			else
			{
				PriceCTA.gameObject.SetActive(true);
				PriceCTA.GetComponent<I2.Loc.Localize>().Term = costCTA;
			}

			// Icons are cleared before one is enabled; Money prices show no icon.
			BloodIcon.gameObject.SetActive(false);
			TokenIcon.gameObject.SetActive(false);
			AdIcon.gameObject.SetActive(false);

			localisedPriceQuantity = displayPrice.Value.Quantity;
			switch (displayPrice.Value.Type)
			{
				case PriceType.Blood:
					BloodIcon.gameObject.SetActive(true);
					break;

				case PriceType.Tokens:
					TokenIcon.gameObject.SetActive(true);
					break;

				case PriceType.Money:
					// Real-money prices show the IAPManager string stored for this id, or "n/a"
					// when there is none.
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

			PriceText.GetComponent<I2.Loc.Localize>().Term = displayPrice.Value.DisplayText();
		}
		else
		{
			Cost.SetActive(false);
		}
	}

	public void LocaliseRemoveWhitespace()
	{
		if (!string.IsNullOrEmpty(I2.Loc.Localize.MainTranslation))
		{
			I2.Loc.Localize.MainTranslation = I2.Loc.Localize.MainTranslation.Trim();
		}
	}

	public void OnLocalisePriceText()
	{
		if (I2.Loc.Localize.MainTranslation.Contains("{0}"))
		{
			// An empty stored price blanks the whole translation rather than leaving "{0}"
			// visible.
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

	public void BuyClicked()
	{
		BuyClicked(null);
	}

	public void BuyClicked(Action<bool> callback)
	{
		// The page's FinishTransaction is called in the callback whether or not the purchase
		// succeeds.
		ShopPage page = GetComponentInParent<ShopPage>();
		if (page != null)
		{
			page.StartTransaction();
		}

		// The displayed price is what gets charged, so a temporary override set by
		// SetTemporaryPrice applies here.
		GameData.BuyItem(item, GetDisplayPrice(), (success) =>
		{
			if (success)
			{
				Tutorials.Hide();

				// During this tutorial step the cost button is disabled before the next step
				// shows.
				if (Tutorials.NailgunTutorial2())
				{
					if (Cost != null)
					{
						Cost.GetComponentInChildren<Button>().interactable = false;
					}
					Tutorials.ShowNailgunTutorial3();
				}

				if (item.Reward != null)
				{
					GameData.GiftReward(false, "FeaturedReward", item.Reward, -1, null);
				}
				if (OnBuy != null)
				{
					OnBuy.Invoke();
				}

				UISounds.Purchase();

				if (mainImage != null)
				{
					Animator anim = mainImage.GetComponent<Animator>();
					if (anim != null)
					{
						anim.Play("ScaleImage");
					}
				}

				// The callback receives the result on both success and failure.
				if (callback != null)
				{
					callback(success);
				}
			}
			else if (callback != null)
			{
				callback(success);
			}

			if (page != null)
			{
				page.FinishTransaction();
			}
		});
	}
}
