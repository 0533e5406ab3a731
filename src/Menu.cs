/*
 * Drives the start, setup, settings, paused and credits menus from one window class. Each static
 * Show method fetches the named window and sets its pause flag. It then prepares the widgets for
 * that menu and shows the window. The Type chosen at show time steers Update, the reset button and
 * cancel handling. The control choice and setup completion are kept in the PlayerPrefs keys
 * "InputType" and "SetupDone", while recording and facecam settings live in GameSettings. Facecam
 * modes 1 and 2 start a coroutine chain that asks for the record-audio permission, then the camera
 * permission, then the recorder's own permission.
 */
using GameSparks.Api.Messages;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using GameSparks.Api.Responses;

public class Menu : WindowBase
{
    public Text Title;
    public GameObject BackButton;
    public GameObject Logo;
    public GameObject PlayButton;
    public GameObject ControlSettings;
    public Toggle TiltControlSelector;
    public Toggle TouchControlSelector;

    public Toggle EveryplayToggle;
    public Dropdown FacecamDropdown;

    public GameObject FacebookButton;
    public GameObject CreditsButton;
    public GameObject AchievementButton;

    public GameObject SettingsButton;
    public GameObject AudioButton;
    public GameObject MusicButton;
    public GameObject HelpButton;

    public GameObject PausedButtons;

    public GameObject SetupMessage;
    public GameObject SetupButton;
    public GameObject Languages;
    public Text UserId;
    public GameObject ResetButton;
    
    /// <summary>
    /// Set by each Show method before the window opens. Update, OnResetButton and onCancelWindow
    /// branch on it, so a window shown through ShowWindow directly keeps its previous value, which
    /// is Start by default.
    /// </summary>
    public MenuType Type = MenuType.Start;

    public static new void ShowStartMenu(Action closeAction = null)
    {
        // A null result, meaning no window is found under "StartMenu", makes this a no-op. The
        // start menu never pauses the game, unlike the paused menu.
        Menu menu = WindowBase.GetWindow("StartMenu") as Menu;
        if (menu)
        {
            menu.PauseGame = false;
            menu.showAsStartMenu();
            menu.ShowWindow(closeAction);
        }
    }

    /// <summary>
    /// Lets Update apply the reset-button visibility once. It stays true until the first start-menu
    /// frame in which the play button is interactable, and nothing sets it back.
    /// </summary>
    private bool check = true;
    protected override void Update()
    {
        base.Update();
        if(Type == MenuType.Start)
        {
            // Waiting for the play button to become interactable defers the debug check until
            // then. After that one check, the debug flag is not read again here.
            if (check && PlayButton.GetComponent<Selectable>().interactable)
            {
                if(ResetButton != null)
                {
                    ResetButton.SetActive(GameSettings.DebugMode == true);
                }

                check = false;
            }
        }
    }

    protected override void onShow()
    {

    }

    protected override void onHide(bool success)
    {
    }

    public static void ShowSetupMenu(Action closeAction = null)
    {
        Menu menu = WindowBase.GetWindow("SetupMenu") as Menu;
        if (menu)
        {
            menu.PauseGame = false;
            menu.showAsSetupMenu();
            menu.ShowWindow(closeAction);
        }
    }

    public static void ShowSettingsMenu(Action closeAction = null)
    {
        Menu menu = WindowBase.GetWindow("SettingsMenu") as Menu;
        if (menu)
        {
            menu.PauseGame = false;
            menu.showAsSettingsMenu();
            menu.ShowWindow(closeAction);
            // Unlike the start menu, which checks only once, the settings menu refreshes the reset
            // button's visibility from DebugMode on every open.
            if(menu.ResetButton != null)
            {
                menu.ResetButton.SetActive(GameSettings.DebugMode == true);
            }
        }
    }

    public static void ShowPausedMenu(Action closeAction = null)
    {
        Menu menu = WindowBase.GetWindow("PausedMenu") as Menu;
        if (menu)
        {
            menu.PauseGame = true;
            menu.showAsPausedMenu();
            menu.ShowWindow(closeAction);
        }
    }

    public static void ShowCreditsMenu(Action closeAction = null)
    {
        Menu menu = WindowBase.GetWindow("CreditsMenu") as Menu;
        if (menu)
        {
            // Unlike the other Show methods, this sets Type directly, leaves PauseGame as it was
            // and prepares no widgets.
            menu.Type = MenuType.Credits;
            menu.ShowWindow(closeAction);
        }
    }

    public static void HideStartMenu()
    {
        // Each Hide method ignores a window it can't find and passes false to HideWindow, the same
        // value OnBackButton uses.
        WindowBase window = WindowBase.GetWindow("StartMenu");
        if (window)
        {
            window.HideWindow(false);
        }
    }

    public static void HideSetupMenu()
    {
        WindowBase window = WindowBase.GetWindow("SetupMenu");
        if (window)
        {
            window.HideWindow(false);
        }
    }

    public static void HideSettingsMenu()
    {
        WindowBase window = WindowBase.GetWindow("SettingsMenu");
        if (window)
        {
            window.HideWindow(false);
        }
    }

    public static void HidePausedMenu()
    {
        WindowBase window = WindowBase.GetWindow("PausedMenu");
        if (window)
        {
            window.HideWindow(false);
        }
    }

    public static void HideCreditsMenu()
    {
        WindowBase window = WindowBase.GetWindow("CreditsMenu");
        if (window)
        {
            window.HideWindow(false);
        }
    }

    private void showAsStartMenu()
    {
        Type = MenuType.Start;
        setupFacebookButton();
    }

    private void showAsSetupMenu()
    {
        Type = MenuType.Setup;
        window.SetActive(true);
        setupControlSelection();
    }

    private void showAsSettingsMenu()
    {
        Type = MenuType.Settings;
        // The prefix depends on the build type. Test builds show "Version: <Version>.<BuildNumber>
        // (Test) - " and release builds "Version: <Version> - ". Any other build type shows only
        // the user id.
        var text = string.Empty;
        if (Build.BuildType == "Test"){            
            text = "Version: "
                + Build.Version
                + "." + Build.BuildNumber
                + " (Test) - ";
        }else if (Build.BuildType == "Release"){
            text = "Version: "
                + Build.Version
                + " - ";
        }
        UserId.text = text + GameAccount.UserIdDisplay;
        window.SetActive(true);
        setupControlSelection();
        setupFacebookButton();
        setupAudioButtons();
    }

    private void setupControlSelection()
    {
        // The input type is stored as an int. With no saved value, the touch pad is assumed.
        InputType inputType = (InputType)PlayerPrefs.GetInt("InputType", (int)InputType.TouchPad);
        // Without a gyroscope, the tilt option is locked. A saved tilt choice is rewritten to the
        // touch pad so the stored value and the UI agree.
        if (!SystemInfo.supportsGyroscope)
        {
            TiltControlSelector.interactable = false;
            if (inputType == InputType.TiltControls) 
            {
                inputType = InputType.TouchPad;
                PlayerPrefs.SetInt("InputType", (int)InputType.TouchPad);
            }
        }

        // Both toggles and their animator Blend values (1 for selected, 0 for not) are set
        // explicitly. A stored int matching neither case leaves the widgets as they were.
        switch (inputType)
        {
            case InputType.TiltControls:
                TiltControlSelector.isOn = true;
                TouchControlSelector.isOn = false;
                TiltControlSelector.GetComponent<Animator>().SetFloat("Blend", 1.0f);
                TouchControlSelector.GetComponent<Animator>().SetFloat("Blend", 0.0f);
                break;
            case InputType.TouchPad:
                TiltControlSelector.isOn = false;
                TouchControlSelector.isOn = true;
                TiltControlSelector.GetComponent<Animator>().SetFloat("Blend", 0.0f);
                TouchControlSelector.GetComponent<Animator>().SetFloat("Blend", 1.0f);
                break;
        }

        updateEveryplayControls();
    }

    private void updateEveryplayControls()
    {
        if(EveryplayToggle != null)
        {
            // The toggle is disabled where the recorder reports no support, but it still mirrors
            // the saved setting. isOn is written only when it differs.
            EveryplayToggle.interactable = Everyplay.IsSupported();
            if(EveryplayToggle.isOn != GameSettings.EveryplayEnabled)
            {
                EveryplayToggle.isOn = GameSettings.EveryplayEnabled;
            }
        }

        if(FacecamDropdown != null)
        {
            FacecamDropdown.gameObject.SetActive(true);

            // Facecam can only be changed while recording is switched on.
            FacecamDropdown.interactable = EveryplayToggle.isOn;
            if(FacecamDropdown.value != GameSettings.FacecamMode)
            {
                FacecamDropdown.value = GameSettings.FacecamMode;
            }
        }
    }

    public void OnEveryplayEnabledChanged(bool enabled)
    {
        // Calls that repeat the current setting are ignored, so only real changes are stored and
        // cause a widget refresh.
        if(GameSettings.EveryplayEnabled != enabled)
        {
            GameSettings.EveryplayEnabled = enabled;
            updateEveryplayControls();
        }
    }

    public void OnFacecamModeChanged(int mode)
    {
        // Modes 1 and 2 start the permission chain before the setting is stored. Any other mode is
        // saved without asking.
        switch(mode)
        {
            case 1:
            case 2:
                StartCoroutine(facecamPermissionsAndroid());
                break;
        }

        if(GameSettings.FacecamMode != mode)
        {
            GameSettings.FacecamMode = mode;
            updateEveryplayControls();
        }
    }

    /// <summary>
    /// These fields are shared between requestPermission and its callback. requestingPermission
    /// keeps the coroutine waiting, and permissionResult keeps the last answer for
    /// facecamPermissionsAndroid to read.
    /// </summary>
    bool requestingPermission;
    bool permissionResult;

    void androidPermissionResult
        (bool success)
    {
        permissionResult = success;
        requestingPermission = false;
        // This unsubscribe pairs with the subscription in requestPermission, so each request adds
        // and removes the handler once.
        PermissionGranter.PermissionRequestCallback -= androidPermissionResult;
    }
    IEnumerator requestPermission
        (PermissionGranter.AndroidRuntimePermission permission)
    {
        // Subscribing and raising the flag before GrantPermission means an answer delivered during
        // that call still clears the flag and ends the wait at once.
        PermissionGranter.PermissionRequestCallback += androidPermissionResult;

        requestingPermission = true;
        PermissionGranter.GrantPermission(permission);
        while (requestingPermission)
        {
            yield return null;
        }
    }
    IEnumerator facecamPermissionsAndroid()
    {
        // The camera is asked for only if record-audio was granted. The recorder's own permission
        // request runs either way.
        yield return StartCoroutine(requestPermission(PermissionGranter.AndroidRuntimePermission.RequestRecordAudio));
        if (permissionResult)
        {
            yield return StartCoroutine(requestPermission(PermissionGranter.AndroidRuntimePermission.RequestCamera));
        }

        // This handler is removed again inside OnFacecamPermissions once the answer arrives.
        Everyplay.FaceCamRecordingPermission += OnFacecamPermissions;
        Everyplay.FaceCamRequestRecordingPermission();
    }
    public void OnFacecamPermissions(bool granted)
    {
        // A refusal drops facecam back to mode 0 in both the dropdown and GameSettings. The
        // handler then unsubscribes, so a later request registers it afresh.
        if (!granted && GameSettings.FacecamMode != 0)
        {
            FacecamDropdown.value = 0;
            GameSettings.FacecamMode = 0;
        }

        Everyplay.FaceCamRecordingPermission -= OnFacecamPermissions;
    }

    private void showAsPausedMenu()
    {
        Type = MenuType.Paused;
        setupAudioButtons();
    }

    private void setupFacebookButton()
    {
    }

    private void setupAudioButtons()
    {
        // Music and sound effects are shown separately: white marks an enabled channel and gray a
        // disabled one.
        bool on = UISounds.IsMusicEnabled();
        MusicButton.GetComponent<Image>().color = on ? Color.white : Color.gray;
        on = UISounds.IsSFXEnabled();
        AudioButton.GetComponent<Image>().color = on ? Color.white : Color.gray;
    }

    public void OnBackButton()
    {
        UISounds.Back();
        HideWindow(false);
    }

    public void OnPlayButton()
    {
        UISounds.Play();
        // SetupDone is 0 until OnNextButton writes 1. So the first press leads to setup and later
        // presses go to the intro.
        if (PlayerPrefs.GetInt("SetupDone", 0) != 0)
        {
            GameLoop.ExecuteCommand(GameCommand.ShowIntro);
        }
        else
        {
            GameLoop.ExecuteCommand(GameCommand.ShowSetup);
        }
    }

    public void OnFacebookButton()
    {
        UISounds.ButtonClick();
        FacebookDialog.Show(false, () => setupFacebookButton());
    }

    public void OnCreditsButton()
    {
        UISounds.ButtonClick();
        ShowCreditsMenu();
    }

    public void OnAchievementsButton()
    {
        UISounds.ButtonClick();
        SpellBook.Show(false, null);
    }

    public void OnSettingsButton()
    {
        UISounds.ButtonClick();
        ShowSettingsMenu();
    }

    public void OnTiltControlValueChanged(Boolean on)
    {
        // The Blend value follows the toggle both ways. Only the event of the toggle being turned
        // on applies and saves the input type; turning it off only changes its animation.
        TiltControlSelector.GetComponent<Animator>().SetFloat("Blend", on ? 1.0f : 0.0f);
        if (on)
        {
            UISounds.ButtonClickLow();
            UFPSInputManager.SetControlType(InputType.TiltControls);
            PlayerPrefs.SetInt("InputType", (int)InputType.TiltControls);
        }
    }

    public void OnTouchPadValueChanged(Boolean on)
    {
        TouchControlSelector.GetComponent<Animator>().SetFloat("Blend", on ? 1.0f : 0.0f);
        if (on)
        {
            UISounds.ButtonClickLow();
            UFPSInputManager.SetControlType(InputType.TouchPad);
            PlayerPrefs.SetInt("InputType", (int)InputType.TouchPad);
        }
    }

    public void OnContinueButton()
    {
        UISounds.Back();
        GameLoop.ExecuteCommand(GameCommand.Resume);
    }

    public void OnRestartButton()
    {
        UISounds.ButtonClick();
        GameLoop.ExecuteCommand(GameCommand.EnterCabin);
    }

    public void OnMainMenuButton()
    {
        UISounds.ButtonClick();
        GameLoop.ExecuteCommand(GameCommand.ShowIntro);
    }

    public void OnNextButton()
    {
        UISounds.Back();
        // Marks setup as finished before leaving, which sends later Play presses straight to the
        // intro.
        PlayerPrefs.SetInt("SetupDone", 1);
        GameLoop.ExecuteCommand(GameCommand.ShowIntro);
    }

    public void OnResetButton()
    {
        GameAccount.ResetAccount();
        // After the account reset, each audio setting is written back with its current value,
        // which re-applies whatever state the reset left.
        UISounds.SetSFXEnabled(UISounds.IsSFXEnabled());
        UISounds.SetMusicEnabled(UISounds.IsMusicEnabled());
        // Only the settings menu shows these widgets, so other types skip the refresh. The toggles
        // are set from the saved InputType without touching the animators.
        if (Type == MenuType.Settings)
        {
            InputType inputType = (InputType)PlayerPrefs.GetInt("InputType", (int)InputType.TouchPad);
            switch (inputType)
            {
                case InputType.TiltControls:
                    TiltControlSelector.isOn = true;
                    TouchControlSelector.isOn = false;
                    break;
                case InputType.TouchPad:
                    TiltControlSelector.isOn = false;
                    TouchControlSelector.isOn = true;
                    break;
            }
            setupAudioButtons();
        }
    }

    public void OnAudioButton()
    {
        UISounds.SetSFXEnabled(!UISounds.IsSFXEnabled());
        UISounds.ButtonClick();
        setupAudioButtons();
    }

    public void OnMusicButton()
    {
        UISounds.SetMusicEnabled(!UISounds.IsMusicEnabled());
        UISounds.ButtonClick();
        setupAudioButtons();
    }

    public void OnHelpButton()
    {
        Application.OpenURL(GameSettings.HelpURL);
    }

    protected override void onCancelWindow()
    {
        // Start and Setup ignore cancel. In Settings, the first cancel closes an open Languages
        // panel and the next one goes back. Paused resumes the game and Credits goes back.
        switch (Type)
        {
            case MenuType.Start:
                break;
            case MenuType.Setup:
                break;
            case MenuType.Settings:
                if (Languages.activeSelf)
                {
                    Languages.SetActive(false);
                }
                else
                {
                    OnBackButton();
                }
                break;
            case MenuType.Paused:
                OnContinueButton();
                break;
            case MenuType.Credits:
                OnBackButton();
                break;
        }
    }
}
