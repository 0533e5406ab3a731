/*
 * Drives one consumable power-up button, chosen by the item Id. Setup waits until the game account
 * is ready, then finds the player, the button and the item. It also subscribes to item changes so
 * the badge and lock state stay current. Update enables the button according to the game state.
 * OnClick uses up one charm and applies its effect to the player.
 */
using UnityEngine;
using UnityEngine.UI;

public class LuckyCharmButtons : MonoBehaviour
{
	public string Id;
	public Text Badge;

	private Player player;
	private Button button;
	
	private Item item;

	void Start ()
	{
		if (GameAccount.Available)
		{
			initialiseButton ();
		}
		else
		{
			// If the account is not ready yet, setup runs later when OnReady fires.
			GameAccount.OnReady += initialiseButton;
		}
	}

	void OnDestroy ()
	{
		GameAccount.OnReady -= initialiseButton;
		if (item != null)
			item.OnItemChanged -= updateButton;
	}

	void Update ()
	{
		// Until the account is ready there is no button or item to update.
		if (item == null)
			return;

		// In the cabin the button is always interactable. In play it needs a positive count and no
		// effect of that kind already running.
		if (GameLoop.CurrentState == GameState.Cabin)
		{
			if (button.interactable == false)
				button.interactable = true;
		}
		else
		{
			switch (item.Id)
			{
				case "LC_HEALTH_PACKS":
				{
					// Health packs are blocked while health pickups are already being shown. Every
					// other charm is blocked while a boost is active.
					bool enabled = !GameData.ShowHealthPickups && item.CurrentLevel > 0;
					if (button.interactable != enabled)
						button.interactable = enabled;
					break;
				}
				default:
				{
					bool enabled = !Player.BoostActive && item.CurrentLevel > 0;
					if (button.interactable != enabled)
						button.interactable = enabled;
					break;
				}
			}
		}
	}

	public void OnClick()
	{
		if (item.CurrentLevel > 0)
		{
			// The charm is used up first, then the effect that matches its Id is applied. An
			// unknown Id uses up the charm and applies no effect.
			GameData.UseLuckyCharm(item, null);

			switch (item.Id)
			{
				case "LC_HEALTH_PACKS" : { player.UseHealthPacks(); break; }
				case "LC_F-BOMB" : { player.UseFBomb(); break; }
				case "LC_RABBITS_FOOT" : { player.UseRabbitsFoot(); break; }
				case "LC_DEADITE_OFF" : { player.DeaditeOff(); break; }
			}
		}
	}

	void initialiseButton()
	{
		// The null check keeps setup to one run, so the OnItemChanged handler is added only once.
		if (item == null)
		{
			player = GameManager.PlayerLocator.GetComponent<Player>();
			button = GetComponentInChildren<Button> (true);
			
			item = GameData.GetItem(Id);
			updateButton ();

			item.OnItemChanged += updateButton;
		}
	}

	void updateButton()
	{
		// A locked item hides all child objects. The badge shows the item's level as its remaining
		// count.
		foreach (Transform t in transform) {
			t.gameObject.SetActive (!item.Locked);
		}

		Badge.text = item.CurrentLevel.ToString();
	}
}
