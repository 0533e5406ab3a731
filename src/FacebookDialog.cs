/*
 * Manages the social login dialog. Showing it first loads a background image from streaming assets
 * in a coroutine, then opens the window and blocks closing for CloseBlockTime seconds. updateState
 * sets the title, button labels, benefit text and login reward badge from whether the account is
 * linked. It also re-enables the buttons that login and logout disable while they run. Logging in
 * subscribes to GameAccount.OnReady, which grants any pending login reward through
 * CheckFacebookReward and then refreshes the state. Hiding destroys the loaded texture and unloads
 * unused assets.
 */
using Facebook.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class FacebookDialog : WindowBase
{
	/// <summary>
	/// Seconds after opening during which OnClose is ignored.
	/// </summary>
	public float CloseBlockTime = 1.0f;

	private float closeEnableTime = 0.0f;

	public RawImage Background;
	public Text Title;
	public Text UnlockMessage;
	public Image RewardIcon;
	public Text RewardText;
	public Button CloseButton;
	public Button FacebookButton;
    public Button LogoutButton;
	public Text FacebookButtonText;
    public GameObject Benefits;
    public GameObject Description;

    /// <summary>
    /// When true, OnClose runs the stored close action instead of hiding the window.
    /// </summary>
    private bool manual;

	public static void Show(bool manual = false, System.Action closeAction = null)
	{
		FacebookDialog window = GetWindow("FacebookDialog") as FacebookDialog;
		if (window)
		{
			window.manual = manual;
			window.StartCoroutine(window.showDialog(closeAction));
		}
	}

	public static void Hide()
	{
		WindowBase window = GetWindow("FacebookDialog");
		if (window)
		{
			window.HideWindow(false);
		}
	}

	protected override void Start()
	{
		base.Start();
	}

	protected override void onShow()
	{
		// suppress closing for a moment
		closeEnableTime = Time.realtimeSinceStartup + CloseBlockTime;

		updateState();
	}

	private void updateState()
	{
		// The unlock message shows while the configured level is more than one past the current
		// mission set. A value of 3 shows it at mission set 1 (3 > 2) but not at set 2 (3 > 3 is
		// false).
		if (GameSettings.FacebookDeaditeLevelPlay > MissionManager.CurrentMissionSet + 1)
		{
			Title.GetComponent<I2.Loc.Localize>().Term = "Facebook/POPUP_TITLE";
			UnlockMessage.gameObject.SetActive(true);
		}
		else
		{
			if (GameAccount.FacebookLinked)
				Title.GetComponent<I2.Loc.Localize>().Term = "Facebook/POPUP_INVITETITLE";
			else
				Title.GetComponent<I2.Loc.Localize>().Term = "Facebook/POPUP_TITLE";

			UnlockMessage.gameObject.SetActive(false);
		}
        
        if (GameAccount.FacebookLinked)
		{
			LogoutButton.gameObject.SetActive(true);
			FacebookButtonText.GetComponent<I2.Loc.Localize>().Term = "Facebook/POPUP_INVITE";
            Benefits.SetActive(false);
            Description.SetActive(true);
        }
        else
        {
            LogoutButton.gameObject.SetActive(false);
            FacebookButtonText.GetComponent<I2.Loc.Localize>().Term = "Facebook/POPUP_LOGIN";
            Benefits.SetActive(true);
            Description.SetActive(false);
        }

		// Same rule as the cabin's reward button: account unlinked, reward not yet granted and a
		// reward configured.
		RewardIcon.gameObject.SetActive(!GameAccount.FacebookLinked && !GameData.FacebookLinked && GameSettings.FacebookLoginReward != null);
		if (RewardIcon.gameObject.activeSelf)
		{
			RewardText.text = string.Format("+{0}", GameSettings.FacebookLoginReward.RewardParamInt);
		}

		// enable buttons
		FacebookButton.interactable = true;
		CloseButton.interactable = true;
	}

	protected override void onHide(bool success)
	{
		// The texture was created by showDialog for this showing, so it is destroyed here before
		// unused assets are released.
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

	// ======================= HANDLERS ==========================

	public void OnClose()
	{
		// Clicks before closeEnableTime are ignored. If the dialog is shown at 10.0 with
		// CloseBlockTime 1.0, closing works only after 11.0.
		if (Time.realtimeSinceStartup > closeEnableTime)
		{
			if (!manual)
			{
				Hide();
			}
			else
			{
				// process close
				Action inviteClose = onClose;
				// The action is cleared before it runs so a second click cannot invoke it again.
				onClose = null;
				inviteClose();
			}
		}
	}

	// ======================= STATIC ============================
	public static void CheckFacebookReward(Action<bool> callback)
	{
		// check if we have linked FB account but reward not attributed yet
		if (GameAccount.FacebookLinked)
		{
			// Success marks GameData.FacebookLinked so the reward is granted once, and callback
			// gets true only after the reward dialog closes. Every other path reports false, and a
			// null callback is skipped.
			if (!GameData.FacebookLinked && GameSettings.FacebookLoginReward != null)
			{
				Reward[] rewards = {GameSettings.FacebookLoginReward};

				GameTransaction transaction = GameData.GetRewardTransaction("FacebookLoginReward", rewards, -1);
				transaction.AddCustomProperty("facebookLinked", 1);
				transaction.Execute(false, (success) =>
				{
					if (success)
					{
						GameData.FacebookLinked = true;

						// show successful linked and got your reward!
						List<string> results = new List<string>();
						results.Add(Translate.Text("Facebook/LOGIN_REWARD_TEXT"));
						RewardDialog.ShowRewards(rewards, results, () =>
						{
							if (callback != null)
							{
								callback(true);
							}
						});
					}
					else
					{
						// transaction fail
						if (callback != null)
						{
							callback(false);
						}
					}
				});
			}
			else
			{
				if (callback != null)
				{
					callback(false);
				}
			}
		}
		else
		{
			if (callback != null)
			{
				callback(false);
			}
		}
	}

	// ======================= HTTP METHODS ==========================

	private void onReady()
	{
		// Removes itself first so the reward check runs once per login.
		GameAccount.OnReady -= onReady;

		CheckFacebookReward((bool success) =>
		{
			updateState();
		});
	}

	public void OnFacebookButton()
	{
		if (GameAccount.FacebookLinked)
		{
            OnInvite();
		}
		else
        {
            OnLogin();
        }
	}

    public void OnLogin()
    {
        if (!GameAccount.FacebookLinked)
        {
            GameAccount account = FindObjectOfType<GameAccount>();
            if (account)
            {
                // Both buttons stay disabled until updateState runs, either after the reward check
                // in onReady or after a failed link.
                FacebookButton.interactable = false;
                CloseButton.interactable = false;

                // begin waiting for ready after username set
                GameAccount.OnReady += onReady;

                // link facebook
                account.LinkFacebook((bool success) =>
                {
                    if (!success)
                    {
                        // On failure the OnReady handler is removed so this attempt's reward check
                        // does not run later, and updateState re-enables the buttons.
                        GameAccount.OnReady -= onReady;
                        updateState();
                    }
                });
            }
        }
    }

	public void OnLogout()
	{
        if (GameAccount.FacebookLinked)
		{
			GameAccount account = FindObjectOfType<GameAccount>();
			if (account)
			{
				FacebookButton.interactable = false;
				CloseButton.interactable = false;

				// Logout asks for confirmation first. Both answers end in updateState, which
				// re-enables the buttons.
				MessageDialog.Show("LOGOUT", (result) =>
				{
					if (result)
					{
						account.UnlinkFacebook((success) =>
						{
							updateState();
						});
					}
					else
					{
						updateState();
					}
				});
			}
		}
	}

	public void OnInvite()
	{
		Uri appLinkUrl = new Uri("https://fb.me/YOUR_APP_LINK_ID");
		Uri previewImageUrl = new Uri("http://www.studio.example/uploads/intro-cabin.png");

		FB.Mobile.AppInvite(appLinkUrl, previewImageUrl, result =>
		{
			// Only the raw invite result is logged; nothing else reacts to it.
			Debug.Log(result.RawResult);
		});
	}

	// ====================== COROUTINES ===========================

	private IEnumerator showDialog(System.Action closeAction)
	{
		string filePath = Path.Combine(Application.streamingAssetsPath, "login" + ".png");
		Texture2D texture = null;

		// This is necessary if running on Android and loading images from StreamingAssets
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
			// This is much faster than accessing the image through WWW if it is already in memory
			byte[] data = File.ReadAllBytes(filePath);
			// LoadImage replaces the 2x2 size with the image's own size. Passing true makes the
			// texture non-readable after upload.
			texture = new Texture2D(2, 2);
			texture.LoadImage(data, true);
		}

		Background.texture = texture;
		// The window opens only after the texture is assigned, so the background is in place when
		// it appears.
		ShowWindow(closeAction);
	}

	public void OnLocaliseMission()
	{
		// Replaces the {mission} placeholder in the current translation with
		// FacebookDeaditeLevelPlay; with a value of 3 the text shows 3 in its place.
		if (I2.Loc.Localize.MainTranslation.Contains("{mission}"))
		{
			I2.Loc.Localize.MainTranslation = I2.Loc.Localize.MainTranslation.Replace("{mission}", GameSettings.FacebookDeaditeLevelPlay.ToString());
		}
	}
}
