/*
 * Fills Content with shop cards once GameAccount raises OnReady, choosing a prefab per configured
 * id by item type, and by id for feature packs, then calling Populate followed by UpdateCard.
 * Feature pack ids other than the three known ones are logged and skipped.
 */
using UnityEngine;

public class TestShopItems : MonoBehaviour
{
	public RectTransform Content;
	public ShopItem CurrencyPackPrefab;
	public ShopItem WeaponPrefab;
	public ShopItem UpgradePrefab;
	public ShopItem LuckyCharmPrefab;
	public ShopItem TransientPrefab;
	public ShopItem FeaturePack1Prefab;
	public ShopItem FeaturePack2Prefab;
	public ShopItem FeaturePack3Prefab;

	public string[] Identifiers;

	void Awake()
	{
		// Subscribes before adding GameAccount, so OnReady is already attached whenever that
		// component raises the event.
		GameAccount.OnReady += OnReady;

		gameObject.AddComponent<GameAccount>();
	}

	void OnReady()
	{
		// A Content that already has children is left alone, so a repeated ready event adds no
		// duplicate cards.
		if (Content.transform.childCount != 0)
		{
			return;
		}

		for (int i = 0; i < Identifiers.Length; i++)
		{
			Item item = GameData.GetItem(Identifiers[i]);
			ShopItem element = null;

			switch (item.Type)
			{
				case ItemType.CurrencyPack:
					element = Instantiate(CurrencyPackPrefab);
					break;
				case ItemType.Weapon:
					element = Instantiate(WeaponPrefab);
					break;

				case ItemType.Upgrade:
					element = Instantiate(UpgradePrefab);
					break;

				case ItemType.LuckyCharm:
					element = Instantiate(LuckyCharmPrefab);
					break;

				case ItemType.Transient:
					element = Instantiate(TransientPrefab);
					break;

				case ItemType.FeaturePack:
					switch (item.Id)
					{
						case "FP_PACK1":
							element = Instantiate(FeaturePack1Prefab);
							break;

						case "FP_PACK2":
							element = Instantiate(FeaturePack2Prefab);
							break;

						case "FP_PACK3":
							element = Instantiate(FeaturePack3Prefab);
							break;

						default:
							Debug.LogError("Unknown FeaturePack: " + item.Id);
							break;
					}
					break;
			}

			if (element != null)
			{
				element.transform.SetParent(Content.transform, false);
				// Populate binds the item that UpdateCard reads, so the order matters.
				element.Populate(item);
				element.UpdateCard();
			}
		}
	}
}
