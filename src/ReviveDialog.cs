/*
 * Offers a revive while a countdown runs, using one shop card for the revive item that is built
 * the first time the window shows. On each showing, the card's price becomes a rewarded video only
 * if ad revives are enabled, a payment video is available, a random roll falls within
 * ReviveAdChance and the item is at level zero. Level, price and distance are captured for
 * analytics. When the countdown runs out the game ends. Buying revives the player, dismissing ends
 * the game, and both stop the countdown.
 */
using UnityEngine.UI;

using UnityEngine;
using System.Collections;

public class ReviveDialog : Dialog
{

    public Text Countdown;
    /// <summary>
    /// Starting at 4.99, the first frame drops time to about 4.97, which floors to 4, so the shown
    /// count runs 4, 3, 2, 1 and then blanks below 1.
    /// </summary>
    public float ReviveTime = 4.99f;
	public float DismissBlockTime = 1.0f;

	public GameObject ShopItemPrefab;
	public string ItemId;

	private float time;
	private bool countdownPaused; 
	private bool backbuttonEnabled = true;

	private int level;
	private int distance;
	private Price cost;

	private ShopItem card;

	public static void Show(System.Action closeAction = null)
	{
		Dialog dialog = GetWindow("ReviveDialog") as Dialog;
		if (dialog)
		{
			if (dialog.Dismiss != null)
			{
				dialog.Dismiss.gameObject.SetActive(dialog.CanDismiss);
			}
			dialog.ShowWindow(closeAction);
		}
		
	}
	
	public static void Hide()
	{
		WindowBase Dialog = GetWindow("ReviveDialog");
		if (Dialog)
		{
			Dialog.HideWindow();
		}
	}
	
	protected override void Start()
	{
		base.Start();
		
	}
	
	protected override void onCancelWindow()
	{
		if (!backbuttonEnabled)
		{
			return;
		}

		if (Dismiss != null && Dismiss.onClick != null)
		{
			Dismiss.onClick.Invoke();
		}
	}

	protected override void onShow()
	{
		// if there are no cards populate the window.
		if (Content.transform.childCount == 0)
		{
			populateRevive();
		}

		Item item = GameData.GetItem(ItemId);
		if (GameData.EnableAdRevives &&
			AdManager.HasPaymentVideo() && 
			Random.value <= GameSettings.ReviveAdChance && 
			item.CurrentLevel == 0)
		{
            card.SetTemporaryPrice(new Price() { Type = PriceType.PaymentAd });
        }
        else
        {
            card.SetTemporaryPrice(null);
        }

		level = item.CurrentLevel;
		cost = card.GetDisplayPrice().Value;
		// Distance stays -1 when the game is not in running mode.
		distance = -1;
		if (GameManager.Instance.CurrentMode == GameMode.Running)
		{
			RunningGameState state = RunningGame.state;
			distance = state.Distance;
		}

		StartCoroutine(countDown());

		backbuttonEnabled = true;
		Button1.interactable = true;
		Dismiss.interactable = true;
	}

	private IEnumerator countDown()
	{
		// The timer is reset from the frame after onShow starts the coroutine.
		yield return null;
		time = ReviveTime;
		countdownPaused = false;
		while (time >= 0)
		{
			if (!countdownPaused)
			{
				time -= Time.unscaledDeltaTime;
				updateTitle(Mathf.FloorToInt(time));
			}
			yield return null;
		}
		updateTitle(-1);
		backbuttonEnabled = false;
		Button1.interactable = false;
		Dismiss.interactable = false;
		GameLoop.ExecuteCommand(GameCommand.EndGame);
		
	}

	private void populateRevive()
	{
		if (Content.transform.childCount == 0)
		{
			card = Instantiate(ShopItemPrefab).GetComponent<ShopItem>();
			card.transform.SetParent(Content.transform, false);
			Item item = GameData.GetItem(ItemId);
			card.Populate(item);
			card.UpdateCard();

			Button costButton = card.Cost.GetComponent<Button>();
			Button1.targetGraphic = costButton.targetGraphic;
			Button1.colors = costButton.colors;
			
			// Buying through the card stops the countdown and issues the revive. Analytics report
			// level+1 as the revive number and whether the price used no currency; a currency
			// price is also logged as a sink.
			card.OnBuy.AddListener(
				delegate () {
				StopAllCoroutines();
				updateTitle(-1);
				GameLoop.ExecuteCommand(GameCommand.Revive);
				AnalyticsManager.LogRevive(level+1, !cost.UsesCurrency, distance);
				if (cost.UsesCurrency)
				{
					AnalyticsManager.SinkResource(ResourceType.Revive, cost.CurrencyType, int.Parse(cost.Quantity), string.Format("Revive{0}", level+1));
				}
			});

			
			
			
			Button1.onClick.AddListener(
				delegate () {
					backbuttonEnabled = false;
					Button1.interactable = false;
					Dismiss.interactable = false;
					StopAllCoroutines();
					updateTitle(-1);
					// Zeroing time keeps the dismiss check satisfied if a failed purchase
					// re-enables the buttons.
					time = 0;
					card.BuyClicked((bool success) => {
						
						if (!success)
						{
							backbuttonEnabled = true;
							Button1.interactable = true;
							Dismiss.interactable = true;
						}
						
					});
				}
			);

			Dismiss.onClick.AddListener(
				delegate () {
				    // Dismiss acts only after the countdown has run for DismissBlockTime seconds;
				    // with 4.99 and 1.0, time must be below 3.99.
				    if (time < ReviveTime - DismissBlockTime)
				    {
				        backbuttonEnabled = false;
				        Button1.interactable = false;
				        Dismiss.interactable = false;
				        StopAllCoroutines();
				        updateTitle(-1);
				        GameLoop.ExecuteCommand(GameCommand.EndGame);
				    }
				}
			);

		}
	}

	private void updateTitle(int seconds)
	{
		if (seconds > 0)
		{
			Countdown.text = string.Format(" ({0})", seconds);
		}
		else
		{
			Countdown.text = string.Empty;
		}
	}

}
