// The shop: ShopWindow and CurrencyWindow with their pages, category toggles and item cards.
// A card's Cost button is renamed Buy_<item id> when the card shows its item, so a player taps Buy_WP_CROWBAR.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Shop
{
	public static void Build()
	{
		Make.Window<ShopWindow>("ShopWindow", (shop, window) =>
		{
			shop.CanClose = true;
			shop.PagePrefab = Make.Prefab("Shop/ShopPage", page);
			shop.Content = content("SHOP",
				category("MELEE_WEAPONS", "FP_PACK3", "WP_FISTS", "WP_BOXCUTTER", "WP_CROWBAR", "WP_MACHETE", "WP_CHAINSAW"),
				category("RANGE_WEAPONS", "FP_PACK1", "FP_PACK2", "WP_NAILGUN", "WP_REVOLVER", "WP_BOOMSTICK", "WP_KANDARIAN_BLADE"),
				category("LUCKY_CHARMS", GameData.LuckyCharms),
				category("UPGRADES", "UP_HEALTH_UPGRADE"));
		});
		Make.Window<CurrencyWindow>("CurrencyWindow", (currency, window) =>
		{
			currency.CanClose = true;
			currency.PagePrefab = Make.Prefab("Shop/ShopPage", page);
			currency.Content = content("CURRENCY",
				category("BLOOD", "CP_BLOOD_BAG", "CP_BLOOD_BATH", "CP_BLOOD_BUCKET"),
				category("TOKENS", "CP_TOKENS_SMALL", "CP_TOKENS_SKULL", "CP_TOKENS_MEDIUM", "CP_TOKENS_LARGE", "CP_TOKENS_CELLAR", "CP_TOKENS_XL"));
		});
	}

	public static ShopItem ItemPrefab(ItemType type)
	{
		return Make.Prefab("Shop/" + type, () => item(type));
	}

	// every card field XPrefab of a page, dialog or test gets the card of ItemType X
	public static void Cards(Component owner)
	{
		foreach (FieldInfo field in owner.GetType().GetFields().Where(f => f.FieldType == typeof(ShopItem)))
		{
			field.SetValue(owner, ItemPrefab(Enum.GetValues<ItemType>().First(t => field.Name.StartsWith(t.ToString()))));
		}
	}

	// the TestShopItems scene: the card prefabs and an item of each type
	public static void Test(TestShopItems test)
	{
		Cards(test);
		test.Identifiers = new[] { "CP_BLOOD_BAG", "CP_TOKENS_SMALL", "WP_CROWBAR", "WP_NAILGUN", "UP_HEALTH_UPGRADE", "LC_HEALTH_PACKS", "TR_REVIVE", "FP_PACK1" };
	}

	static ShopDefinition content(string title, params ShopCategoryDefinition[] categories)
	{
		var content = ScriptableObject.CreateInstance<ShopDefinition>();
		content.Pages.Add(new ShopPageDefinition { Title = title, Categories = categories.ToList() });
		return content;
	}

	static ShopCategoryDefinition category(string name, params string[] itemIds)
	{
		return new ShopCategoryDefinition { Name = name, ItemIds = itemIds.ToList() };
	}

	// the page: currency header, category toggles, scrolled item container and the card prefabs
	static ShopPage page()
	{
		var page = Make.Add<ShopPage>("ShopPage");
		Transform t = page.transform;
		var header = page.Header = Make.Add<CurrencyHeader>("Header", t);
		header.BloodButton = Make.Button("AddBloodButton", header.transform, header.OnAddBloodButton);
		header.TokenButton = Make.Button("AddTokensButton", header.transform, header.OnAddTokensButton);
		header.CurrencyButtons = new[] { header.BloodButton.gameObject, header.TokenButton.gameObject };
		Make.Fill(header, header.transform);
		page.Message = Make.Localized("Message", t, null, page.OnLocalizeMessage);
		page.CategoryContainer = Make.Add<RectTransform>("CategoryContainer", t);
		page.CategoryContainer.gameObject.AddComponent<ToggleGroup>();
		var scroll = Make.Add<ScrollRect>("ScrollRect", t);
		page.ItemContainer = scroll.content = Make.Add<RectTransform>("ItemContainer", scroll.transform);
		page.Unused = Make.Go("Unused", t, false).transform;
		page.CategoryButtonPrefab = Make.Prefab("Shop/CategoryButton", categoryButton);
		Cards(page);
		Make.Wire(page, t);
		Make.Fill(page, t);
		return page;
	}

	// a category toggle, renamed after its category (tap LUCKY_CHARMS)
	static ShopCategoryToggle categoryButton()
	{
		var button = Make.Add<ShopCategoryToggle>("CategoryButton");
		button.gameObject.AddComponent<Toggle>();
		button.Label = Make.Localized("Label", button.transform, null, button.NameAfterCategory);
		return button;
	}

	static void NameAfterCategory(this ShopCategoryToggle button)
	{
		button.name = button.Label.GetComponent<I2.Loc.Localize>().Term.Substring("ShopItems/".Length);
	}

	// a card: texts localised through the card's callbacks, level and property indicators, the Cost button that buys
	static ShopItem item(ItemType type)
	{
		var item = Make.Add<ShopItem>(type + "Item");
		Transform t = item.transform;
		item.NameText = Make.Localized("NameText", t, null, item.OnLocaliseNameText);
		item.NameText.GetComponent<I2.Loc.Localize>().LocalizeCallBack.AddListener(item.NameBuyButton);
		if (type == ItemType.Weapon)
		{
			item.NameText.GetComponent<I2.Loc.Localize>().LocalizeCallBack.AddListener(item.KeepAmmoLevel);
		}
		item.DescriptionText = Make.Localized("DescriptionText", t, null, item.OnLocaliseDescriptionText);
		item.LockedIndicatorText = Make.Localized("LockedIndicatorText", Make.Go("LockedIndicator", t).transform, null, item.OnLocaliseUnlockText);
		item.Cost = Make.Button("Cost", t, item.BuyClicked).gameObject;
		item.PriceCTA = Make.Localized("PriceCTA", item.Cost.transform, null, item.LocaliseRemoveWhitespace);
		item.PriceText = Make.Localized("PriceText", item.Cost.transform, null, item.OnLocalisePriceText);
		item.UpgradeIndicator = level("UpgradeIndicator", t);
		item.LevelIndicator = level("LevelIndicator", t);
		item.PropertyNamePrefab = Make.Prefab("Shop/PropertyName", () => Make.Localized("PropertyName", null).gameObject);
		item.PropertyIndicatorPrefab = Make.Prefab("Shop/PropertyIndicator", () => level("PropertyIndicator", null).gameObject);
		Make.Fill(item, t);
		return item;
	}

	static void NameBuyButton(this ShopItem item)
	{
		item.Cost.name = "Buy_" + item.ItemId;
	}

	// the level indicator shows the ammo an upgrade adds: a weapon card keeps it only for a weapon with ammo
	static void KeepAmmoLevel(this ShopItem item)
	{
		if (item.LevelIndicator != null && GameData.GetItem(item.ItemId).AmmoUpgrade == 0)
		{
			item.LevelIndicator.gameObject.SetActive(false);
			item.LevelIndicator = null;
		}
	}

	// the game's LevelIndicator: an Indicator row whose first child is the template level image
	static LevelIndicator level(string name, Transform parent)
	{
		var level = Make.Add<LevelIndicator>(name, parent);
		level.Indicator = Make.Add<RectTransform>("Indicator", level.transform);
		Make.Add<Image>("Level", level.Indicator);
		Make.Fill(level, level.transform);
		return level;
	}
}
