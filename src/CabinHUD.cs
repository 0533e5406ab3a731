/*
 * Drives the cabin hub screen. On each activation it refreshes which HUD buttons are visible,
 * resets every button to interactable and starts tutorials whose checks pass. Most of those
 * tutorials start only when no other tutorial is active, and each one narrows the clickable
 * buttons. After a short delay it opens at most one pending dialog, checked in this order: login
 * reward, server message, special offer, weapon sample, daily reward, interstitial, like prompt.
 * Button handlers pause cabin sound, hide tutorials and open the matching window, and the close
 * callback restarts the sound. The witch totem is shown only when account data is ready and some
 * lucky charm item is unlocked.
 */
using System.Collections.Generic;
using System.Linq;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class CabinHUD : WindowBase
{
	/// <summary>
	/// Set outside this file. When true, an activation with no earlier dialog tries an
	/// interstitial, and the flag is cleared only if one was actually shown.
	/// </summary>
	public static bool ShowAd = false;

	public GameObject ShopButton;
	public GameObject SettingButton;
	public GameObject VideoButton;
	public GameObject EveryplayButton;

	public GameObject SpellBookButtonOpen;
	public GameObject SpellBookButtonClosed;

	public Image FacebookButton;
	public Image FacebookRewardButton;
	public Text FacebookRewardText;

	/// <summary>
	/// Each button is compared by its GameObject name against the allowed names in
	/// disableAllButtonsBut.
	/// </summary>
	public Button[] Buttons;

    public Animator WitchTotem;

    /// <summary>
    /// Set once the forced boomstick sample for mission set 3 has been offered, so this HUD
    /// instance forces it only once.
    /// </summary>
    private bool BoomStickSampled = false;

    /// <summary>
    /// Makes the like prompt a candidate on activation; it is cleared when the like dialog closes.
    /// </summary>
    public static bool ShowLikeAd = false;

    private Cabin cabin;
	/// <summary>
	/// Found with FindObjectOfType on first access and cached in the backing field.
	/// </summary>
	public Cabin Cabin
	{
		get
		{
			if (cabin == null)
			{
                cabin = FindObjectOfType<Cabin>();
			}
			return cabin;
		}
	}

	public static void Show(System.Action closeAction = null)
	{
		CabinHUD window = GetWindow("CabinHUD") as CabinHUD;
		if (window)
		{
			window.ShowWindow(closeAction);
		}
	}

	public static void Hide()
	{
		WindowBase window = GetWindow("CabinHUD");
		if (window)
		{
			window.HideWindow(false);
		}
	}

	protected override void Update()
	{
		base.Update();

		// The O key opens the special offer for a random weapon. Random.Range with int bounds
		// excludes the upper bound, so the index is 0, 1 or 2.
		if (Input.GetKeyDown(KeyCode.O))
		{
			string[] ids = {"WP_REVOLVER", "WP_BOOMSTICK", "WP_CHAINSAW"};
			SpecialOfferDialog.Show(ids[Random.Range(0, ids.Length)]);
		}
	}

	protected override void Start()
	{
		// If account data is already available the totem is updated now; otherwise showWitchTotem
		// runs when GameAccount.OnReady fires.
		if (GameAccount.Available)
		{
            showWitchTotem();
		}
		else
		{
			GameAccount.OnReady += showWitchTotem;
		}
	}

	private void OnDestroy()
	{
		// Removes the handler from the static OnReady event so the event does not keep calling
		// into this destroyed HUD.
		GameAccount.OnReady -= showWitchTotem;
	}

	protected override void onActivate()
	{
		// enable raycaster on player
		eventHandler.GetComponent<Player>().EnableRaycaster();

		// enable or disable buttons
		VideoButton.SetActive(AdManager.HasRewardVideo());
		EveryplayButton.SetActive(GameSettings.EveryplayEnabled);
        // An unclaimed mission reward shows the open spell book and plays its sound. Otherwise the
        // sound is stopped before the open book is hidden.
        if(MissionManager.RewardAvailable)
        {
            SpellBookButtonOpen.SetActive(true);
            SpellBookButtonClosed.SetActive(false);

            SpellBookButtonOpen.GetComponent<AudioSource>().Play();
        }else
        {
            SpellBookButtonOpen.GetComponent<AudioSource>().Stop();

            SpellBookButtonOpen.SetActive(false);
            SpellBookButtonClosed.SetActive(true);
        }

        FacebookButton.gameObject.SetActive(!GameAccount.FacebookLinked);
		// The reward button appears only while the account is unlinked, the reward has not been
		// granted and a reward is configured. For example, RewardParamInt 50 shows +50.
		FacebookRewardButton.gameObject.SetActive(!GameAccount.FacebookLinked && !GameData.FacebookLinked && GameSettings.FacebookLoginReward != null);
		if (FacebookRewardButton.gameObject.activeSelf)
		{
			FacebookRewardText.text = string.Format("+{0}", GameSettings.FacebookLoginReward.RewardParamInt);
		}

		// ensure all tutorials are hidden
		Tutorials.Hide();

		// Resets every cabin and HUD button to interactable before any tutorial below narrows them
		// down; it also reads the Cabin property, which fills the cached field.
		EnableAllButtons();

		// ===================
		// RUN TUTORIAL
		// ===================
		if (!Tutorials.Active() && Tutorials.RunTutorial())
		{
			// Tutorials guarded by Tutorials.Active are skipped once an earlier one has started,
			// so the first match wins. Here only the door trigger stays usable.
			DisableAllButtonsButRun();
			Tutorials.ShowRunTutorial();
		}
		// ===================
		// NAILGUN TUTORIAL 1
		// ===================
		if (!Tutorials.Active() && Tutorials.NailgunTutorial1())
		{
            DisableAllButtonsButStore();
            Tutorials.ShowNailgunTutorial1();
		}
		// ===================
		// NAILGUN TUTORIAL 4
		// ===================
		if (Tutorials.NailgunTutorial4())
		{
			// Unlike the guarded tutorials, nailgun step 4 and boost steps 3 and 4 start whenever
			// their own check passes.
			DisableAllButtonsButNailGun();
			Tutorials.ShowNailgunTutorial4();
		}
		// ===================
		// BOOST TUTORIAL 1
		// ===================
		if (!Tutorials.Active() && Tutorials.BoostTutorial1())
		{
			// Only the three lucky charm buttons on the totem remain interactive.
			DisableAllButtonsButWitchTotem();
			Tutorials.ShowBoostTutorial1();
		}
		// ===================
		// BOOST TUTORIAL 3
		// ===================
		if (Tutorials.BoostTutorial3())
		{
			Tutorials.ShowBoostTutorial3();
		}
		// ===================
		// BOOST TUTORIAL 4
		// ===================
		if (Tutorials.BoostTutorial4())
		{
			Tutorials.ShowBoostTutorial4();
		}
		// =========================
		// SPELL PIECE TUTORIAL
		// =========================
		if (!Tutorials.Active() && Tutorials.SpellPieceTutorial())
		{
            Tutorials.ShowSpellPieceTutorial();
		}

		// Handle dialog queue
		if (!Tutorials.Active())
		{
            // delay dialogs slightly so that fade in can start
            vp_Timer.In(0.1f, () =>
            {
                // only allow other dialogs if window is top level and not about to start a transition
                if (IsTopLevelWindow() && !Cabin.DoorClicked)
                {
                    // Every check below also requires dialogShown to be false, so at most one
                    // dialog opens per activation, in this priority order. Conditions that are not
                    // consumed stay set for a later activation.
                    bool dialogShown = false;
                    // check if we have linked FB but reward not attributed yet (only when not logging in)
                    if (GameAccount.FacebookLinked && !GameData.FacebookLinked && !dialogShown)
                    {
                        dialogShown = true;
                        // No callback is passed; the reward transaction and its result dialog run
                        // on their own.
                        FacebookDialog.CheckFacebookReward(null);
                    }

                    // see if any cloudcode messages are ready to be displayed
                    if (GameAccount.Messages.Count > 0 && !dialogShown)
                    {
                        dialogShown = true;
                        // Only the last queued message is shown; the rest stay in
                        // GameAccount.Messages for later activations.
                        showMessages();
                    }

                    // check too for any offered special weapons
                    if (GameData.OfferedWeapon != null && !dialogShown)
                    {
                        dialogShown = true;
                        // The player's raycaster stays off while the offer is open. The close
                        // callback clears OfferedWeapon so the same offer is not repeated, then
                        // turns the raycaster back on.
                        GameManager.PlayerLocator.GetComponent<Player>().DisableRaycaster();
                        SpecialOfferDialog.Show(GameData.OfferedWeapon.Id, () =>
                        {
                            GameData.OfferedWeapon = null;
                            GameManager.PlayerLocator.GetComponent<Player>().EnableRaycaster();
                        });
                    }

                    // On mission set 3, before the boomstick has been offered, the weapon is
                    // forced, the chance is raised to 1.0 and CanSample is set. That leaves only
                    // the sampling switch, a loaded sampling video and no earlier dialog as gates.
                    string forceSampleWeapon = null;
                    // force a boomstick sample once on mission set 3
                    if (MissionManager.CurrentMissionSet == 3 && !BoomStickSampled)
                    {
                        forceSampleWeapon = "WP_BOOMSTICK";
                    }
                    // default chance of sampling
                    float sampleAdChance = GameSettings.SampleAdChance;
                    // forced chance of sampling
                    if (!string.IsNullOrEmpty(forceSampleWeapon))
                    {
                        // 100% chance of showing
                        sampleAdChance = 1.0f;
                        // allow sampling
                        GameData.CanSample = true;
                    }
                    // check if we are allowed to sample a weapon
                    if (GameData.CanSample && GameData.EnableAdSampleWeapons && !dialogShown && AdManager.HasSamplingVideo() && Random.value <= sampleAdChance)
                    {
                        // Random.value lies in [0, 1], so a chance of 1.0 always passes, while a
                        // SampleAdChance of 0.25 passes on about one eligible activation in four.
                        dialogShown = true;
                        // the forced sample is used up only once it is offered
                        BoomStickSampled |= forceSampleWeapon != null;
                        GameManager.PlayerLocator.GetComponent<Player>().DisableRaycaster();
                        GameData.SampleWeapon(forceSampleWeapon, (bool result) =>
                        {
                            // can't sample for a bit now
                            GameData.CanSample = false;
                            // On success the sampled weapon's string id is converted to its
                            // numeric id and equipped through the event handler.
                            if (result)
                            {
                                int id = GameData.WeaponIdFromString(GameData.SampledWeapon.Id);
                                eventHandler.SetWeapon.TryStart(id);
                            }

                            GameManager.PlayerLocator.GetComponent<Player>().EnableRaycaster();
                        });
                    }

                    // check for daily reward
                    if (GameData.HasDailyReward && !dialogShown)
                    {
                        // The raycaster is restored when the daily reward flow reports back,
                        // whatever the result.
                        dialogShown = true;
                        GameManager.PlayerLocator.GetComponent<Player>().DisableRaycaster();
                        GameData.DailyReward((bool result) =>
                        {
                            GameManager.PlayerLocator.GetComponent<Player>().EnableRaycaster();
                        });
                    }

                    // check for interstitial
                    if (ShowAd && !dialogShown)
                    {
                        // The interstitial counts as the shown dialog only if
                        // ShowInterstitialBeforeCabin returns true. ShowAd is kept otherwise, so a
                        // later activation tries again.
                        dialogShown = AdManager.ShowInterstitialBeforeCabin();
                        if (dialogShown)
                        {
                            ShowAd = false;
                        }
                    }

                    // check for an ask for like dialog
                    if (ShowLikeAd && !dialogShown && !GameSettings.LikeClicked && GameData.EnableLikeAds && LikeDialog.ShowCount < GameSettings.LikeAdCap && UnityEngine.Random.value <= GameSettings.LikeAdChance)
                    {
                        // The like prompt needs ShowLikeAd, no earlier dialog, no earlier like
                        // click, like ads enabled, fewer shows than LikeAdCap and a successful
                        // LikeAdChance roll. With a cap of 3, it stops after three shows.
                        dialogShown = true;
                        GameManager.PlayerLocator.GetComponent<Player>().DisableRaycaster();
                        LikeDialog.Show(() =>
                        {
                            ShowLikeAd = false;
                            GameManager.PlayerLocator.GetComponent<Player>().EnableRaycaster();
                        });
                    }
                }
            });
        }

        // Runs on every activation, so a charm unlocked elsewhere reveals the totem when the cabin
        // comes back on top.
        showWitchTotem();
        // The backing field is filled by now because EnableAllButtons read the Cabin property
        // earlier in this method.
        cabin.CheckWeapon();
    }

	protected override void onDeactivate()
	{
        // Stops the spell book sound and hides both book variants while another window is on top;
        // onActivate picks the right variant again.
        if (SpellBookButtonOpen.GetComponent<AudioSource>().isPlaying)
        {
            SpellBookButtonOpen.GetComponent<AudioSource>().Stop();
        }

        SpellBookButtonOpen.SetActive(false);
        SpellBookButtonClosed.SetActive(false);
    }

	protected override void onCancelWindow()
	{
        // Back or cancel on the cabin screen quits the application.
        Application.Quit();
    }

	// ======================= BUTTONS ==========================

	public void OnFacebook()
	{
		Tutorials.Hide();
		FacebookDialog.Show();
	}

	public void OnVideo()
	{
		Tutorials.Hide();
        AdManager.ShowRewardVideo();
    }

	public void OnEveryplay()
	{
		Tutorials.Hide();
        // The video feed opens only when the connectivity check reports Connected; otherwise a
        // TIMEOUT message dialog is shown.
        if (InternetAvailability.Instance.status == InternetAvailability.Status.Connected)
        {
            Everyplay.ShowWithPath("/feed/game");
        }
        else
        {
            MessageDialog.Show("TIMEOUT", null);
        }
    }

	public void OnSpellBook()
	{
        // Cabin sound is paused for the spell book and resumed by its close callback.
        Cabin.StopSound();

        Tutorials.Hide();
        SpellBook.Show(false, () => {
            Cabin.StartSound();
        });
    }

	public void OnSettings()
	{
        Cabin.StopSound();

        Tutorials.Hide();
        Menu.ShowSettingsMenu(() => 
        {
            // resume sound
            Cabin.StartSound();
        });
	}

	public void OnShop()
	{
        Cabin.StopSound();

        Tutorials.Hide();

		// example of responding to a tutorial
		if (Tutorials.NailgunTutorial1())
		{
			// During the first nailgun tutorial the shop opens on the nailgun. Both branches
			// resume cabin sound on close.
			ShopWindow.ShowNailgun(() =>
			{
                // resume sound
                Cabin.StartSound();
            });
		}
		else
		{
			ShopWindow.Show(() =>
			{
                // resume sound
                Cabin.StartSound();
            });
		}
	}

	public void OnWitchTotemLuckyCharmClick(string id)
	{
		// Maps a totem charm id to a shop scroll position and a tutorial hand slot; an unknown id
		// keeps 0 and 0. For example, LC_F-BOMB scrolls to 1.0 with hand slot 2.
		float scrollPosition = 0;
		int handPosition = 0;
		switch (id)
		{
			case "LC_HEALTH_PACKS":
				scrollPosition = 0.5f;
				handPosition = 0;
				break;

			case "LC_DEADITE_OFF":
				scrollPosition = 1.0f;
				handPosition = 0;
				break;

			case "LC_RABBITS_FOOT":
				scrollPosition = 1.0f;
				handPosition = 1;
				break;

			case "LC_F-BOMB":
				scrollPosition = 1.0f;
				handPosition = 2;
				break;
		}

		bool scrollable = true;
		// During boost tutorial step 2 the hand points at the chosen charm and the lucky charm
		// list cannot scroll.
		if (Tutorials.BoostTutorial2())
		{
			BoostShopTutorial.HandPosition = handPosition;
			scrollable = false;
		}

		Tutorials.Hide();
		ShopWindow.ShowLuckyCharms(scrollPosition, scrollable);

		if (Tutorials.BoostTutorial2())
		{
			Tutorials.BoostTutorial2();
		}
	}

	// ======================== MESSAGES ==========================

	private void showMessages()
	{	
		// Reads the last entry of the list. Each handled ext code takes its text from the
		// description field, and any other code leaves the text empty, so the message is dismissed
		// at once.
		ScriptMessage scriptMessage = GameAccount.Messages[GameAccount.Messages.Count - 1];

		string message = string.Empty;
		switch (scriptMessage.ExtCode)
		{
			case "BROADCAST":
				message = scriptMessage.Data.GetString("description");
				Debug.Log("BROADCAST Message");
				break;
			case "KILL_FRIEND":
				message = scriptMessage.Data.GetString("description");
				Debug.Log("KILL_FRIEND Message");
				break;
			case "PASS_FRIEND":
				message = scriptMessage.Data.GetString("description");
				Debug.Log("PASS_FRIEND Message");
				break;
		}

		// if there is text to show, display it and let the dismiss clear our message count
		if (!string.IsNullOrEmpty(message))
		{
			InfoDialog.Show(message, (bool success) =>
			{
				dismissMessage();
			});
		}
		else
		{
			// if there is no text to show, just dismiss our message
			dismissMessage();
		}
	}

	private void dismissMessage()
	{
		// Removes the last entry again and sends a durable dismiss request for its id, with no
		// response handler attached.
		ScriptMessage scriptMessage = GameAccount.Messages[GameAccount.Messages.Count - 1];
		GameAccount.Messages.Remove(scriptMessage);

		new DismissMessageRequest().SetMessageId(scriptMessage.MessageId).SetDurable(true).Send(null);
	}

    public void DisableAllButtonsButRun()
    {
        // The same name list is applied to the cabin's own buttons and to the HUD buttons.
        disableAllButtonsBut(new string[] { "DoorTrigger" });
    }

    public void DisableAllButtonsButSpellBook()
    {
        disableAllButtonsBut(new string[] { "SpellBookClosed", "SpellBookOpen" });
    }
    public void DisableAllButtonsButStore()
    {
        disableAllButtonsBut(new string[] { "StoreSign" });
    }

    public void DisableAllButtonsButNailGun()
    {
        disableAllButtonsBut(new string[] { "Nailgun" });
    }

    public void DisableAllButtonsButWitchTotem()
    {
        disableAllButtonsBut(new string[] { "FBomb", "RabbitsFoot", "DeaditeOff" });
    }

    public void EnableAllButtons()
    {
        Cabin.EnableAllButtons();

        // hud buttons
        foreach (var button in Buttons)
        {
            button.interactable = true;
        }
    }

    public void disableAllButtonsBut(params string[] names)
    {
        // A HUD button stays interactable only if its GameObject name exactly matches one of the
        // names; the cabin receives the same list for its own buttons.
        Cabin.DisableAllButtonsBut(names);

        // hud buttons
        foreach (var button in Buttons)
        {
            if (names.Contains(button.name))
            {
                button.interactable = true;
            }
            else
            {
                button.interactable = false;
            }
        }
    }

    private void showWitchTotem()
    {
        // The totem is visible if at least one lucky charm id resolves to an unlocked item. An
        // empty list, or only locked or missing items, hides it.
        bool canSeeWitchTotem = false;
        foreach (string luckyItemId in GameData.LuckyCharms)
        {
            Item item = GameData.GetItem(luckyItemId);
            if (item != null && !item.Locked)
            {
                canSeeWitchTotem = true;
                break;
            }
        }
        WitchTotem.gameObject.SetActive(canSeeWitchTotem);
    }
}
