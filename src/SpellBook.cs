/*
 * A window that hosts the mission and achievement tabs. Awake copies the inspector sprites into
 * static fields so SkipCost and GetMissionSprite can use them without a window reference. Show
 * finds the window by name, records whether leaving should enter the cabin, and opens it. Cancel
 * or back stops recording, then either enters the cabin or hides the window. Each activation plays
 * the next narration clip in rotation after a delay.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpellBook : WindowBase {
	/// <summary>
	/// When true, leaving runs EnterCabin instead of hiding the window.
	/// </summary>
	public bool cabinAfterwards;
	public GameObject Missions;
	public GameObject Achievements;

    public static Sprite bloodSprite;
    public static Sprite tokenSprite;
    public static Sprite adSprite;

	//MissionTypeChoices
	public static Sprite runSprite;
	public static Sprite collectBloodSprite;
	public static Sprite reviveSprite;
	public static Sprite weaponSprite;
	public static Sprite killsSprite;

	public static Sprite spellSprite;
	public static Sprite upgradeSprite;
	public static Sprite genericSprite;

	public Sprite BloodSprite;
    public Sprite TokenSprite;
    public Sprite AdSprite;
	public Sprite RunSprite;
	public Sprite CollectBloodSprite;
	public Sprite ReviveSprite;
	public Sprite WeaponSprite;
	public Sprite KillsSprite;
	public Sprite SpellSprite;
	public Sprite UpgradeSprite;
	public Sprite GenericSprite;

	public Button ScoresButton;
	public Button ShareVideoButton;
	public Button EditVideoButton;

	public AudioClip[] Narration;

	/// <summary>
	/// Index of the next narration clip; it wraps to 0 after the last one.
	/// </summary>
	int currentNarration;

	public GameObject DebugSkipButton;

	/// <summary>
	/// Cleared by DisableButtons during a reward grant, so cancel input is ignored until
	/// EnableButtons runs.
	/// </summary>
	bool backbuttonEnabled = true;

	/// <summary>
	/// The statics are shared, so the last SpellBook to wake supplies the sprites for every user.
	/// </summary>
	protected override void Awake()
	{
        bloodSprite = BloodSprite;
        tokenSprite = TokenSprite;
        adSprite = AdSprite;

		runSprite = RunSprite;
		collectBloodSprite = CollectBloodSprite;
		reviveSprite = ReviveSprite;
		weaponSprite = WeaponSprite;
		killsSprite = KillsSprite;
		spellSprite = SpellSprite;
		upgradeSprite = UpgradeSprite;
		genericSprite = GenericSprite;
		base.Awake();
	}
	
	public static void Show(bool cabinAfterwards, System.Action closeAction = null)
	{
		// If no window is found by that name, nothing happens and closeAction is not used.
		var window = GetWindow("SpellBook") as SpellBook;
		if (window)
		{
			window.cabinAfterwards = cabinAfterwards;
			window.ShowWindow(closeAction);
		}
	}
	
	public static void Hide()
	{
		var window = GetWindow("SpellBook");
		if (window)
		{
			window.HideWindow();
		}
	}
	
	protected override void onCancelWindow()
	{
		if (!backbuttonEnabled)
		{
			return;
		}
		// Cancel also activates the current mission, like the Continue path in
		// MissionPages.OnCollect.
		MissionManager.ActivateCurrentMission();
		onBackButton();
	}

	public void DisableButtons()
	{
		ScoresButton.interactable = false;
		backbuttonEnabled = false;
	}

	public void EnableButtons()
	{
		ScoresButton.interactable = true;
		backbuttonEnabled = true;
	}

	public void onBackButton()
	{
		EveryplayManager.StopRecording();

		UISounds.Back();
		if (cabinAfterwards)
		{
			GameLoop.ExecuteCommand(GameCommand.EnterCabin);
		}
		else
		{
			HideWindow();
		}
	}
	
	protected override void onShow()
	{
		// The scores tab is usable only from set index 2 on, which is the third set; index 1 gives
		// false.
		ScoresButton.interactable = MissionManager.CurrentMissionSet > 1;
		ShareVideoButton.gameObject.SetActive(Everyplay.IsRecording());
		EditVideoButton.gameObject.SetActive(Everyplay.IsRecording());
		if (DebugSkipButton != null)
		{
			DebugSkipButton.SetActive(GameSettings.DebugMode);
		}
	}
	
	protected override void onHide(bool success)
	{
		CabinHUD.ShowLikeAd = true;
	}

	protected override void onActivate()
	{
		AudioSource source = GetComponent<AudioSource>();
		source.enabled = true;
		// The clip plays 4 seconds after activation. With 3 clips the order is 0, 1, 2, 0 and so
		// on. Narration needs at least one clip.
		source.clip = Narration[currentNarration];
		source.PlayDelayed(4);
		
		currentNarration++;
		if (currentNarration >= Narration.Length)
		{
			currentNarration = 0;
		}
	}
	
	protected override void onDeactivate()
	{
		// Disabling the AudioSource stops the narration.
		AudioSource source = GetComponent<AudioSource>();
		source.enabled = false;
	}
	
	public void OnScoresClicked()
	{
		Missions.SetActive(false);
		Achievements.SetActive(true);
	}
	
	public void OnMissionsClicked()
	{
		Achievements.SetActive(false);
		Missions.SetActive(true);
	}

	/// <summary>
	/// Both video actions stop recording first and then need a connection; without one, a TIMEOUT
	/// message is shown instead.
	/// </summary>
	public void OnEdit()
	{
		EveryplayManager.StopRecording();

		if (InternetAvailability.Instance.status == InternetAvailability.Status.Connected)
		{
			EveryplayManager.OpenEditor();
		}
		else
		{
			MessageDialog.Show("TIMEOUT");
		}
	}

	public void OnShare()
	{
		EveryplayManager.StopRecording();

		if (InternetAvailability.Instance.status == InternetAvailability.Status.Connected)
		{
			EveryplayManager.Share();
		}
		else
		{
			MessageDialog.Show("TIMEOUT");
		}
	}

	/// <summary>
	/// Always and Never use the generic icon, and UpgradeLevel uses the upgrade icon. Passed
	/// missions choose an icon by the variable they track, for example distance or time gives the
	/// run icon. Any type or variable not listed returns null.
	/// </summary>
	public static Sprite GetMissionSprite(Mission mission)
	{
		Sprite sprite = null;

		switch (mission.Type)
		{
			case MissionType.Always:
			sprite = genericSprite;
			break;

			case MissionType.Never:
			sprite = genericSprite;
			break;

			case MissionType.Passed:
			switch(mission.Variable.Type)
			{
				case VariableType.MissionDistance:
				case VariableType.MissionTime:
				case VariableType.Distance:
				case VariableType.Time:
				sprite = runSprite;
				break;
				
				case VariableType.Blood:
				sprite = collectBloodSprite;
				break;
				
				case VariableType.SpellPickups:
				case VariableType.HealthPickups:
				case VariableType.Rate:
				sprite = spellSprite;
				break;
				
				case VariableType.WeaponPickups:
				case VariableType.AmmoPickups:
				case VariableType.WeaponPickupTypes:
				case VariableType.AmmoPickupTypes:
				sprite = weaponSprite;
				break;
				
				case VariableType.Revives:
				sprite = reviveSprite;
				break;
				
				// Damage shares the revive icon, and charms share the weapon icon.
				case VariableType.Damage:
				sprite = reviveSprite;
				break;
				
				case VariableType.Charms:
				case VariableType.CharmTypes:
				sprite = weaponSprite;
				break;
				
				case VariableType.MissionDeadites:
				case VariableType.Deadites:
				case VariableType.MissionBruteDeadites:
				case VariableType.BruteDeadites:
				case VariableType.WitchKills:
				sprite = killsSprite;
				break;
			}
			break;
			
			case MissionType.UpgradeLevel:
			sprite = upgradeSprite;
			break;
		}
		return sprite;
	}
}
