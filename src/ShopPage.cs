/*
 * Builds a tabbed shop page from a ShopPageDefinition. Setup runs once, on Start or on the first
 * CurrentCategory set, creating one toggle per category and one card per unfiltered item, all
 * cached by item id. Turning a toggle on calls showCategory, which parks the old cards under
 * Unused, moves the category's cards into ItemContainer (creating any that are missing), then sets
 * the arrows and scroll position. StartTransaction records and disables the back button, category
 * toggles, visible card buttons and header buttons, and FinishTransaction restores the recorded
 * states.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ShopPage : MonoBehaviour {

	public ShopPageDefinition Content;
	public CurrencyHeader Header;
	public Button BackButton;
	public Text Message;
	public RectTransform CategoryContainer;
	public RectTransform ItemContainer;
	public ShopCategoryToggle CategoryButtonPrefab;
	/// <summary>
	/// Holds cards that are not shown; cards are parked here rather than destroyed, so they can be
	/// reused.
	/// </summary>
	public Transform Unused;
	public ShopItem CurrencyPackPrefab;
	public ShopItem WeaponPrefab;
	public ShopItem UpgradePrefab;
	public ShopItem LuckyCharmPrefab;
	public ShopItem TransientPrefab;
	public ShopItem FeaturePack1Prefab;
	public ShopItem FeaturePack2Prefab;
	public ShopItem FeaturePack3Prefab;

	public UnityEvent OnContinue;
	public UnityEvent OnBack;

	public GameObject LeftArrow;
	public GameObject RightArrow;

	/// <summary>
	/// True between StartTransaction and FinishTransaction.
	/// </summary>
	public bool TransactionInProgress;

	// Used to localize {0} messages
	public int LocalizeParameter; // for now we use just one parameter
	
	private bool initialised = false;
	private int currentCategory = -1;
	/// <summary>
	/// Interactable states captured by StartTransaction, keyed by control and restored by
	/// FinishTransaction.
	/// </summary>
	private Dictionary<Selectable, bool> restoreState = new Dictionary<Selectable, bool>();

	/// <summary>
	/// Created cards keyed by item id. Callers check ContainsKey first, so each id gets at most one
	/// card.
	/// </summary>
	private Dictionary<string, ShopItem> cards = new Dictionary<string, ShopItem>();

	public int CurrentCategory {
		get {
			return currentCategory;
		}

		set {

			// Builds the toggles first if Start has not run yet, so a category can be chosen right
			// after creation.
			initialise();

			if (CategoryContainer.transform.childCount > 0) {

				// value is a child index of CategoryContainer, matching the order of
				// Content.Categories.
				Toggle button = CategoryContainer.transform.GetChild(value).GetComponent<Toggle>();

				// make sure if the category was changed programatically the button will be updated
				if (!button.isOn) {
					// Turning the toggle on fires its listener, which calls showCategory. An
					// already-on toggle fires no event, so its visible cards are updated directly.
					button.isOn = true;
				} else {
					// update the items in the already visible category

					List<string> itemIds = Content.Categories[value].ItemIds;
					foreach (string itemId in itemIds) {
						if (cards.ContainsKey(itemId)) {
							ShopItem card = cards[itemId];
							card.UpdateCard();
						}
					}
				}
			}
		}
	}
	
	public void EnableCategories() {
		foreach (Transform button in CategoryContainer.transform) {
			button.GetComponent<Toggle>().interactable = true;
		}
	}

	public void DisableCategoriesExcept(params int[] categories) {
		int n = 0;
		foreach (Transform button in CategoryContainer.transform) {
			// Toggles are matched by position, so DisableCategoriesExcept(0, 2) leaves the first
			// and third interactable.
			button.GetComponent<Toggle>().interactable = categories.Contains(n);
			n++;
		}
	}

	public void EnableItems() {
		foreach (Transform t in ItemContainer.transform) {
			var card = t.GetComponent<ShopItem>();
			card.Cost.GetComponentInChildren<Button>().interactable = true;
		}
	}

	public void DisableItemsExcept(params string[] names) {
		foreach (Transform t in ItemContainer.transform) {
			var card = t.GetComponent<ShopItem>();
			// Only cards under ItemContainer are affected; parked cards keep their state.
			card.Cost.GetComponentInChildren<Button>().interactable = names.Contains(card.ItemId);
		}
	}

	public void Start () {
		initialise();
	}

	#region SUPPORT AND LOCALIZE
	public void OnLocalizeMessage() {
		// Fills the placeholder in the current translation, so "Buy {0}" with LocalizeParameter 5
		// becomes "Buy 5".
		if(I2.Loc.Localize.MainTranslation.Contains("{0}")) {
			I2.Loc.Localize.MainTranslation = I2.Loc.Localize.MainTranslation.Replace("{0}", LocalizeParameter.ToString());
		}
	}


	public void StartTransaction() {

		TransactionInProgress = true;

		// Clearing first lets each call record afresh, since Dictionary.Add throws on a control
		// already recorded.
		restoreState.Clear();

		restoreState.Add(BackButton, BackButton.interactable);
		BackButton.interactable = false;

		// disable all categories
		foreach (Transform button in CategoryContainer.transform) {
			var toggle = button.GetComponent<Toggle>();
			restoreState.Add(toggle, toggle.interactable);
			toggle.interactable = false;
		}

		// disable all visible items
		foreach (Transform t in ItemContainer.transform) {
			var card = t.GetComponent<ShopItem>();
			var button = card.Cost.GetComponentInChildren<Button>();
			restoreState.Add(button, button.interactable);
			button.interactable = false;
		}

		restoreState.Add(Header.BloodButton, Header.BloodButton.interactable);
		Header.BloodButton.interactable = false;

		restoreState.Add(Header.TokenButton, Header.TokenButton.interactable);
		Header.TokenButton.interactable = false;
	}

	public void FinishTransaction() {

		TransactionInProgress = false;

		// Restores the exact prior states rather than enabling everything, so controls that were
		// disabled before the transaction stay disabled.
		foreach (var item in restoreState) {
			item.Key.interactable = item.Value;
		}
	}
	#endregion

	#region PRIVATE METHODS

	private void initialise() {

		if (!initialised) {

			ToggleGroup group = CategoryContainer.GetComponent<ToggleGroup>();

			if (!string.IsNullOrEmpty(Content.Title)) {
				Header.Title.text = Translate.Text("General/" + Content.Title);
			}

			// Setup categories
			int c = 0;
			foreach (var category in Content.Categories) {
				var button = Instantiate(CategoryButtonPrefab);
				// Category labels are localized through the ShopItems/ prefix plus the category
				// name.
				button.Label.GetComponent<I2.Loc.Localize>().Term = "ShopItems/" + category.Name;
				button.transform.SetParent(CategoryContainer.transform, false);
				var toggle = button.GetComponent<Toggle>();
				toggle.group = group;
				// Copied into a local so each listener captures its own index instead of the
				// shared counter c.
				var categoryId = c;
				toggle.onValueChanged.AddListener((on) => {
					// Only the toggle being turned on acts; the group turning the old one off is
					// ignored.
					if(on) showCategory(categoryId);
				});

				foreach (string itemId in category.ItemIds) {

					// check if the item should be shown or not
					if(!cards.ContainsKey(itemId) && !filterItem(itemId)) {
						addShopItem(itemId);
					}
				}
			
				c++;
			}

			initialised = true;
		}
	}

	private void showCategory(int index) {

		// Reselecting the shown category does nothing. With no cards, nothing is shown and
		// currentCategory stays unchanged.
		if (currentCategory == index)
			return;

		if (cards.Count == 0)
			return;


		// recycle items from old category
		List<Transform> childrenItems = new List<Transform>();
		// Children are copied into a list first, because reparenting them while iterating the
		// transform would change the collection being enumerated.
		foreach(Transform t in ItemContainer.transform) {
			childrenItems.Add(t);
		}
		foreach(Transform item in childrenItems) {
			item.gameObject.SetActive(false);
			item.transform.SetParent(Unused, false);
		}

		// create cards for new category only if they haven't been already created
		int fpCount = 0;
		List<string> itemIds = Content.Categories[index].ItemIds;
		foreach (string itemId in itemIds) {

			// Filtered items are skipped. A card created before its item became filtered stays
			// cached but parked.
			if(filterItem(itemId)) continue;

			if(!cards.ContainsKey(itemId)) {
				addShopItem(itemId);
			}

			ShopItem card = cards[itemId];
			if(card.IsFeaturePack()) fpCount++;
			card.transform.SetParent(ItemContainer, false);
			card.gameObject.SetActive(true);
			card.UpdateCard();
		}

		// turn arrows on or off depending on the number of items
		if(ItemContainer.childCount > 3 || (fpCount > 0 && ItemContainer.childCount > 1)) {
			LeftArrow.SetActive(true);
			RightArrow.SetActive(true);
		} else {
			LeftArrow.SetActive(false);
			RightArrow.SetActive(false);
		}

		//scroll position is on the extreme left of the start of scroll rectangle and not overall extreme left components
		var scrollRect = ItemContainer.GetComponentInParent<ScrollRect>();
		// Resets scrolling to the leftmost position for the newly shown category.
		scrollRect.horizontalNormalizedPosition = 0f;

		currentCategory = index;
	}

	private void addShopItem(string id) {
		var itemData = GameData.GetItem(id);
		ShopItem itemCard = null;
		// Item types not listed here, and unknown feature pack ids, leave itemCard null, so no
		// card is created or cached.
		switch (itemData.Type) {
			case ItemType.CurrencyPack:
				itemCard = Instantiate(CurrencyPackPrefab);
				break;

			case ItemType.Weapon:
				itemCard = Instantiate(WeaponPrefab);
				break;

			case ItemType.Upgrade:
				itemCard = Instantiate(UpgradePrefab);
				break;

			case ItemType.LuckyCharm:
				itemCard = Instantiate(LuckyCharmPrefab);
				break;

			case ItemType.Transient:
				itemCard = Instantiate(TransientPrefab);
				break;

			case ItemType.FeaturePack:
                switch(itemData.Id) {
					case "FP_PACK1":
						itemCard = Instantiate(FeaturePack1Prefab);
						break;
					
					case "FP_PACK2":
						itemCard = Instantiate(FeaturePack2Prefab);
						break;

					case "FP_PACK3":
						itemCard = Instantiate(FeaturePack3Prefab);
						break;

					default:
						Debug.LogError("Unknown FeaturePack: " + itemData.Id);
						break;
				}
				break;
		}
		
		if (itemCard != null) {
			cards.Add(id, itemCard);
			// New cards start parked under Unused, and showCategory moves them into view.
			itemCard.transform.SetParent(Unused, false);
			itemCard.Populate(itemData);
			itemCard.UpdateCard();
		}

	}

	private bool filterItem(string itemId) {
		
		// Owned feature packs are never filtered. For the three pack ids, an unowned pack is
		// hidden when its reward holds an owned weapon, and other ids are never hidden.
		if(checkOwnedFeaturePack(itemId)) return false;
		
		switch(itemId) {
			case "FP_PACK1":
			case "FP_PACK2":
			case "FP_PACK3":
				return checkRewardOwnedWeapons(itemId);

			default:
				return false;
		}
	}

	private bool checkOwnedFeaturePack(string id) {
		var item = GameData.GetItem(id);
		// A pack counts as owned once its level is above zero.
		if(item.CurrentLevel > 0) return true;
		return false;
	}

	private bool checkRewardOwnedWeapons(string id) {

		var item = GameData.GetItem(id);
		var reward = item.Reward;

		switch(reward.Type) {
			// For a multiple-choice reward, any one owned WP_ weapon among the choices is enough;
			// other reward types check their single parameter string.
			case RewardType.MultipleChoice:
				foreach(var choice in reward.RewardParamArray) {
					var weaponId = choice.RewardParamString;
					if(weaponId.StartsWith("WP_") && weaponOwned(weaponId)) {
						return true;
					}
				}
				break;
			
			default:
				var weapon = reward.RewardParamString;
				if(weapon.StartsWith("WP_") && weaponOwned(weapon)) {
					return true;
				}
				break;
		}

		return false;
	}

	private bool weaponOwned(string id) {
		var item = GameData.GetItem(id);

		// The currently sampled weapon counts as not owned even when unlocked, the same as a
		// locked weapon.
		var isSampledWeapon = GameData.SampledWeapon == null ? false : GameData.SampledWeapon.Id == id;

		if(item.Locked || isSampledWeapon) {
			return false;
		} else {
			return true;
		}
	}

	#endregion

	public void OnContinueButton() {
		OnContinue.Invoke();
	}

	/// <summary>
	/// Calls the shop page delegate back
	/// </summary>
	public void OnBackButton() {
		OnBack.Invoke();
	}



}
