/*
 * Drives the in-game overlay in two layouts, a running layout and a witch layout. The static Show
 * methods find the shared "GameHUD" window, record the mode in runMode and switch its child
 * widgets on or off. Once the window is active it registers with the player event handler. From
 * then on the dead and countdown handlers hide and restore the pause button and lucky-charm
 * buttons. Pausing happens only through OnPause, which checks the game state before it sends the
 * pause command.
 */
using UnityEngine;

public class GameHUD : WindowBase
{
	public GameObject Progress;
	public GameObject Distance;
	public GameObject CrossHair;
	public GameObject TargetHair;
	public GameObject Spellbook;
	public GameObject LuckyCharms;
	public GameObject PauseButton;
	public GameObject CollectedBlood;
	public GameObject Kills;
	public GameObject MissionTimer;

	private bool runMode = false;


	/// <summary>
	/// Running layout: distance, kills, collected blood and the mission timer are shown, and the
	/// progress bar and target marker are hidden. Lucky charms start hidden and appear only when
	/// the countdown stops, because OnStop_Countdown checks runMode.
	/// </summary>
	static public void ShowForRunning(System.Action closeAction = null)
	{
		GameHUD window = WindowBase.GetWindow("GameHUD") as GameHUD;
		if (window)
		{
			window.runMode = true;

			window.ShowWindow(closeAction);
			window.Distance.SetActive(true);
			window.Progress.SetActive(false);
			window.TargetHair.SetActive(false);
			window.CollectedBlood.SetActive(true);
			window.Kills.SetActive(true);

			if (GameData.HasUnlockedSpellPieces)
			{
				window.Spellbook.SetActive(true);
			}
			else
			{
				window.Spellbook.SetActive(false);
			}

			window.LuckyCharms.SetActive(false);
			window.MissionTimer.SetActive(true);
			// Refreshes the timer label at once so it shows the right value, or is hidden for
			// untimed missions, before its first frame runs.
			window.MissionTimer.GetComponent<TimeLabel>().Update();
			window.CrossHair.SetActive(GameSettings.DisplayCrosshair);
		}
	}

	/// <summary>
	/// Witch layout: only the progress bar, the target marker and the optional crosshair are shown.
	/// runMode is false here, so the dead and countdown handlers never show the lucky charms.
	/// </summary>
	static public void ShowForWitch(System.Action closeAction = null)
	{
		GameHUD window = WindowBase.GetWindow("GameHUD") as GameHUD;
		if (window)
		{
			window.runMode = false;

			window.ShowWindow(closeAction);
			window.Distance.SetActive(false);
			window.Progress.SetActive(true);
			window.TargetHair.SetActive(true);
			window.Spellbook.SetActive(false);
			window.LuckyCharms.SetActive(false);
			window.CollectedBlood.SetActive(false);
			window.Kills.SetActive(false);
			window.MissionTimer.SetActive(false);
			window.CrossHair.SetActive(GameSettings.DisplayCrosshair);
		}
	}

	static public bool PauseButtonActive()
	{
		GameHUD window = WindowBase.GetWindow("GameHUD") as GameHUD;
		return window.PauseButton.activeInHierarchy;
	}

	static public void Hide()
	{
		WindowBase hud = WindowBase.GetWindow("GameHUD");
		if (hud)
			hud.HideWindow(false);
	}

	protected override void Start()
	{
		base.Start();

		// Reads the saved control scheme, using the touch pad when none has been stored, and applies
		// it once when the HUD starts.
		InputType inputType = (InputType) PlayerPrefs.GetInt("InputType", (int) InputType.TouchPad);
		UFPSInputManager.SetControlType(inputType);
	}

	/// <summary>
	/// Pauses only when the player is not dead, no countdown is running and gameplay input is
	/// allowed. Otherwise the press is ignored.
	/// </summary>
	public void OnPause()
	{
		if (RunningGame.EventHandler.Dead.Active == false &&
		   RunningGame.EventHandler.Countdown.Active == false &&
		   RunningGame.EventHandler.AllowGameplayInput.Get())
		{
			Debug.Log("OnPause");
			GameLoop.ExecuteCommand(GameCommand.Pause);
		}
	}

	protected override void onActivate()
	{
		// Registering hooks up the OnStart_/OnStop_ handlers below. Deactivating unregisters them,
		// so a hidden HUD does not react.
		if (eventHandler != null)
			eventHandler.Register(this);
	}

	protected override void onDeactivate()
	{
		if (eventHandler != null)
			eventHandler.Unregister(this);
	}

	void OnStart_Dead()
	{
		PauseButton.gameObject.SetActive(false);
		if (runMode)
			LuckyCharms.SetActive(false);
	}

	protected virtual void OnStart_Countdown()
	{
		PauseButton.gameObject.SetActive(false);
	}

	void OnStop_Countdown()
	{
		PauseButton.gameObject.SetActive(true);
		if (runMode) LuckyCharms.SetActive(true);
	}

	/// <summary>
	/// A cancel on the window acts as a pause request, but only while the pause button is showing.
	/// This means it does nothing during a countdown or after death.
	/// </summary>
	protected override void onCancelWindow()
	{
		if (PauseButton.gameObject.activeSelf)
			OnPause();
	}
}
