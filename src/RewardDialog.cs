/*
 * Shows one or more rewards one at a time in a dialog, each as a message, a slogan and a shop card
 * built from the rewarded item. The static entry points fill the shared window's reward list and
 * open it. WindowBase then calls onShow, which goes back to the first reward. Each button press,
 * and each cancel, advances to the next reward; on the last one it hides the window, which runs
 * the close action. Daily mode hides the message text and shows a mystery bag's contents as
 * separate rewards.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class RewardDialog : WindowBase
{
	public Text Slogan;
	public Text MessageText;
	public Text ButtonText;
	public Button Button;
	public Transform CardArea;

	public ShopItem CurrencyPackPrefab;
	public ShopItem WeaponPrefab;
	public ShopItem UpgradePrefab;
	public ShopItem LuckyCharmPrefab;
	public ShopItem TransientPrefab;

	/// <summary>
	/// Index into rewards of the card being shown; onShow resets it to 0 on every show.
	/// </summary>
	int currentReward = 0;
	List<Reward> rewards;
	List<string> rewardDescriptions;
	bool dailyRewardMode = false;
	/// <summary>
	/// The number OnLocalizeMessage puts in place of {0}. It is set only for lucky charm rewards,
	/// so other rewards keep the last value.
	/// </summary>
	int localiseParameter = 0;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void onCancelWindow()
    {
        onButton();
    }

    public static void ShowRewards(IEnumerable<Reward> rewards, List<string> rewardDescriptions, Action closeAction = null )
	{
		// With empty input the window is never opened, but closeAction still runs so the caller
		// can go on.
		if (rewards == null || rewards.Count() == 0)
		{
			Debug.LogWarning("trying to show an empty list of rewards");
			if (closeAction != null)
			{
				closeAction();
			}
			return;
		}

		RewardDialog window = WindowBase.GetWindow("RewardDialog") as RewardDialog;

		if (window)
		{
			window.dailyRewardMode = false;
			window.rewards = rewards.ToList();
			window.rewardDescriptions = rewardDescriptions;
			window.ShowWindow(closeAction);
		}
	}

	public static void ShowDailyReward(int day, Reward reward, Action closeAction = null)
	{
		RewardDialog window = WindowBase.GetWindow("RewardDialog") as RewardDialog;

		if (window)
		{
			window.dailyRewardMode = true;

			if (reward.Type == RewardType.MysteryBag)
			{
				// A mystery bag is unpacked into its contents, so each one gets its own card and
				// button press.
				window.rewards = reward.RewardParamArray.ToList();
			}
			else
			{
				window.rewards = new Reward[] { reward }.ToList();
			}

			window.ShowWindow(closeAction);
		}
	}

	public static void Hide()
	{
		WindowBase window = WindowBase.GetWindow("RewardDialog");
		if (window)
		{
			window.HideWindow();
		}
	}

	public void onButton()
	{
		// Example: with three rewards, presses at indices 0 and 1 advance, and the press at index
		// 2 hides the window.
		if (currentReward < rewards.Count -1)
		{
			currentReward++;
			showReward();
		}
		else
		{
			HideWindow();
		}

		// The sound plays in both branches, including the press that closes the dialog.
		GetComponent<AudioSource>().Play();
	}

	protected override void onShow()
	{
        currentReward = 0;
        showReward();
	}

    protected override void onHide(bool success)
    {
        Resources.UnloadUnusedAssets();
    }

    private void showReward()
	{
		string itemName = string.Empty;

		// Cards from the previous reward are destroyed before the next one is built.
		if (CardArea.childCount > 0)
		{
			foreach (Transform t in CardArea)
			{
				Destroy(t.gameObject);
			}
		}

		if (rewards.Count == 0)
		{
			return;
		}

		Reward r = rewards[currentReward];

		string description = null;

		// Descriptions are matched by index and may be fewer than the rewards; rewards without one
		// keep the localized message.
		if (rewardDescriptions != null && rewardDescriptions.Count > currentReward)
		{
			description = rewardDescriptions[currentReward];
		}

		MessageText.gameObject.SetActive(!dailyRewardMode);

		if (dailyRewardMode)
		{
			// Every reward type handled below sets the slogan again, so this daily term stays only
			// for types without a case.
			Slogan.GetComponent<I2.Loc.Localize>().Term = "Dialogs/REWARD_DAILY";
		}

		switch (r.Type)
		{
			case RewardType.Unlock:
				{
					MessageText.GetComponent<I2.Loc.Localize>().Term = "Dialogs/REWARD_MESSAGE1";
					itemName = r.RewardParamString;
					Slogan.GetComponent<I2.Loc.Localize>().Term = "Dialogs/REWARD_SLOGAN1";

					// These item ids get the second slogan instead of the first.
					switch (itemName)
					{
						case "WP_CHAINSAW":
						case "WP_REVOLVER":
						case "WP_BOOMSTICK":
						case "WP_KANDARIAN_BLADE":
							Slogan.GetComponent<I2.Loc.Localize>().Term = "Dialogs/REWARD_SLOGAN2";
							break;
					}
					break;
				}

			case RewardType.GiftItem:
				{
					MessageText.GetComponent<I2.Loc.Localize>().Term = "Dialogs/REWARD_MESSAGE2";
					itemName = r.RewardParamString;
					Slogan.GetComponent<I2.Loc.Localize>().Term = "Dialogs/REWARD_SLOGAN2";

					Item item = GameData.GetItem(itemName);

					switch (item.Type)
					{
						case ItemType.LuckyCharm:
							// Lucky charms use the plural message, whose placeholder is filled
							// with RewardParamInt through OnLocalizeMessage.
							localiseParameter = r.RewardParamInt;
							MessageText.GetComponent<I2.Loc.Localize>().Term = "Dialogs/REWARD_MESSAGE_MULTIPLE";
							Slogan.GetComponent<I2.Loc.Localize>().Term = "Dialogs/REWARD_SLOGAN3";
							break;
					}
					break;
				}

			case RewardType.UpgradeLevel:
				{
					MessageText.GetComponent<I2.Loc.Localize>().Term = "Dialogs/REWARD_MESSAGE3";
					itemName = r.RewardParamString;
					Slogan.GetComponent<I2.Loc.Localize>().Term = "Dialogs/REWARD_SLOGAN1";

					Item item = GameData.GetItem(itemName);

					switch (item.Type)
					{
						case ItemType.LuckyCharm:
							localiseParameter = r.RewardParamInt;
							MessageText.GetComponent<I2.Loc.Localize>().Term = "Dialogs/REWARD_MESSAGE_MULTIPLE";
							Slogan.GetComponent<I2.Loc.Localize>().Term = "Dialogs/REWARD_SLOGAN3";
							break;
					} 

					break;
                }

			case RewardType.Blood:
				MessageText.GetComponent<I2.Loc.Localize>().Term = "Dialogs/REWARD_MESSAGE2";
				// Blood and tokens rewards show the fixed item named here; RewardParamInt still
				// reaches the card through SetRewardMode.
				itemName = "CP_BLOOD_AWARD";
				Slogan.GetComponent<I2.Loc.Localize>().Term = "Dialogs/REWARD_SLOGAN3";
				break;

			case RewardType.Tokens:
				MessageText.GetComponent<I2.Loc.Localize>().Term = "Dialogs/REWARD_MESSAGE2";
				itemName = "CP_TOKENS_AWARD";
				Slogan.GetComponent<I2.Loc.Localize>().Term = "Dialogs/REWARD_SLOGAN3";
				break;
		}

		if(!string.IsNullOrEmpty(description))
		{
			MessageText.GetComponent<I2.Loc.Localize>().Term = "<none>";
			MessageText.GetComponent<Text>().text = description;
		}

		// The button reads next while more rewards follow and done on the last one.
		if (rewards.Count > currentReward + 1)
		{
			ButtonText.GetComponent<I2.Loc.Localize>().Term = "Dialogs/REWARD_NEXT";
		}
		else
		{
			ButtonText.GetComponent<I2.Loc.Localize>().Term = "Dialogs/REWARD_DONE";
		}

		ShopItem card = null;
		Item cardItem = null;

		if (!string.IsNullOrEmpty(itemName))
		{
			cardItem = GameData.GetItem(itemName);

			// Item types without a prefab here leave card null, so that reward shows no card.
			switch (cardItem.Type)
			{
				case ItemType.CurrencyPack:
					card = Instantiate<ShopItem>(CurrencyPackPrefab);
					break;
				case ItemType.Weapon:
					card = Instantiate<ShopItem>(WeaponPrefab);
					break;
				case ItemType.Upgrade:
					card = Instantiate<ShopItem>(UpgradePrefab);
					break;
				case ItemType.LuckyCharm:
					card = Instantiate<ShopItem>(LuckyCharmPrefab);
					break;
				case ItemType.Transient:
					card = Instantiate<ShopItem>(TransientPrefab);
					break;
			}
		}

		if (card != null)
		{
			card.transform.SetParent(CardArea, false);
			card.Populate(cardItem);
			card.UpdateCard();
			// Every reward type passes RewardParamInt to the card here.
			card.SetRewardMode(r.RewardParamInt);
		}
	}

	public void OnLocalizeMessage()
	{
		// Edits the shared translation text in place, putting the last stored localiseParameter
		// into the {0} placeholder.
		if (I2.Loc.Localize.MainTranslation.Contains("{0}"))
		{
			I2.Loc.Localize.MainTranslation = I2.Loc.Localize.MainTranslation.Replace("{0}", localiseParameter.ToString());
		}
	}
}
