/*
 * Singleton that runs the game's screen flow: it loads and unloads mode content and swaps menus,
 * HUD and dialogs. Most public transitions first pause the current game and fade to black. They
 * then reset, load or prepare content inside the fade-out callback, and fade back in, sometimes
 * beginning the game as the fade starts or ends. Mode content comes from Resources folders named
 * after the GameMode value, and updateGameMode always unloads the previous mode before loading the
 * next. The OnValue_ and OnStart_ members at the end hold player-event state such as pause, spell
 * pieces and attack progress.
 */
using UnityEngine;
using System;
using UnityEngine.Audio;
using System.Linq;

/// <summary>
/// Values other than None are used as Resources folder names in loadGameMode, so renaming one
/// changes which prefab and skybox get loaded.
/// </summary>
public enum GameMode {
	None,
	Running,
	Witch,
	Intro
}

public class GameManager : UFPSBehaviour {

	/// <summary>
	/// Set from game.ShowPickups each time a mode loads, and keeps the last loaded mode's value
	/// after that mode is unloaded.
	/// </summary>
	public static bool SpawnPickups = true;

	public GameMode Mode;

	public GameInterface CurrentGame {
		get {
			return game;
		}
	}

    private GameMode currentMode = GameMode.None;

	public GameMode CurrentMode {
		get {
			return currentMode;
		}
	}

	private GameInterface game = null;
	private GameObject gameContent = null;
	private Material skybox = null;

    public ShaderVariantCollection Shaders;

	public AudioMixerSnapshot[] AudioSnapshotOnPause;
	public AudioMixerSnapshot[] AudioSnapshotOnResume;
	public static vp_FPPlayerEventHandler EventHandler;
	public static Transform PlayerCamera;
	public static Transform PlayerLocator;


	/// <summary>
	/// Assigned in Awake, so the most recently awakened GameManager is the one returned.
	/// </summary>
	static GameManager instance = null;

	public static GameManager Instance {
		get {
			return instance;
		}
	}

	/// <summary>
	/// A vp_FPPlayerEventHandler must exist in the scene; the camera lookup passes true so it also
	/// finds an inactive UFPSCamera child.
	/// </summary>
	void Awake()
	{
		instance = this;
        EventHandler = FindObjectOfType<vp_FPPlayerEventHandler>();
        PlayerCamera = EventHandler.GetComponentInChildren<UFPSCamera>(true).transform;
		PlayerLocator = EventHandler.transform;
		// don't turn off screen when game plays
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// A zero-duration fade to black covers the scene from the first frame until MainMenu in
		// Start fades back in.
		ScreenFade.StartFade(Color.clear, Color.black, 0f, 0f, null, null, null, 0f);

        // warm shader up, so the game doesn't stutter when it starts
        if (Shaders != null) {
            Shaders.WarmUp();
        }
    }
	
	/// <summary>
	/// Counts finished runs in EndGame; with InterstitialFrequency 3, CabinHUD.ShowAd is set on
	/// runs 3, 6, 9 and the counter returns to 0 each time.
	/// </summary>
	private int gameCount = 0;

    // Use this for initialization
    void Start()
    {
        bool isLimited = Utilities.IsAdTrackingLimited();
        Debug.Log("Limit Ad Tracking: " + isLimited);
        MainMenu();
    }
     

    public void ShowSetup() {
        fadeOut(() => {

            Menu.HideStartMenu();

			// When Facebook is not linked, the dialog is revealed by the outer fadeIn, and its
			// callback does a second fade-out before swapping to the setup menu.
			if (GameAccount.FacebookLinked == false) {
				FacebookDialog.Show(true, () => {
					fadeOut(() => {

						FacebookDialog.Hide();

						Menu.ShowSetupMenu();

						fadeIn();

					});
				});
				fadeIn();
			}
			else {

				Menu.ShowSetupMenu();

				fadeIn();

			}

        });
    }

    public void ShowIntro() {
        
        if (game != null) {
            game.Pause();
        }

        // The start menu's AudioSource is handed to the fade so its sound plays with the
        // transition.
        var buttonSound = WindowBase.GetWindow("StartMenu").GetComponent<AudioSource>();

        fadeOut(() => {
            if (game != null) {
                game.Reset();
            }
            // After this call game refers to the Intro mode's game, so the following Prepare acts
            // on the new content.
            updateGameMode(GameMode.Intro);

			GameHUD.Hide();
			Menu.HideStartMenu();
			Menu.HideSetupMenu();
			ResultWindow.Hide();

            game.Prepare();

                // Begin is passed as the onStart action, so the intro starts while the screen is
                // still clearing.
                fadeIn(null, () => {
                    if (game != null) {
                        game.Begin();
                    }
                });
        }, null, buttonSound);

    }

    public void EnterCabin() {

        if (game != null) {
            game.Pause();
        }

        fadeOut(() => {

            // Leaving a paused run still posts its results and credits its blood drops before the
            // game is reset.
            if (GameLoop.PreviousState == GameState.Paused) {
                Debug.Log("Restarted game");

                MissionManager.Stop(true);

                var state = RunningGame.state;
                if (state) {
                    GameAccount.PostResults(state.Distance, state.GameTime, state.GameKills, state.BruteGameKills, state.Blooddrops);

                    GameData.EarnBlood(state.Blooddrops);

					AnalyticsManager.SourceResource(ResourceType.Collected, CurrencyType.Blood, state.Blooddrops, "RestartRun");
                }

            }

            if (game != null) {
                game.Reset();
            }

            // If the mode is already Running nothing reloads and the reset content is reused;
            // Begin is left to StartGame.
            updateGameMode(GameMode.Running);

			GameHUD.Hide();
			ResultWindow.Hide();
			SpellBook.Hide();
			Menu.HideStartMenu();
			ResultWindow.Hide();
			Menu.HidePausedMenu();

            GameData.ShowHealthPickups = false;

            GameData.ResetRevives();

            game.Prepare();

            fadeIn();
        }, null, null, 0.5f);

    }

    public void MainMenu() {

        if (game != null) {
            game.Pause();
        }

        fadeOut(() => {

            if (game != null) {
                game.Reset();
            }

            GameHUD.Hide();
			ShopWindow.Hide();
            ResultWindow.Hide();

			Menu.ShowStartMenu();

            fadeIn();
        });

    }

    /// <summary>
    /// Starts the prepared game with no fade, for use after EnterCabin has prepared it.
    /// </summary>
    public void StartGame() {

        if (game != null) {
            game.Begin();
        }



    }

    public void Pause() {

        Menu.ShowPausedMenu();

        if (game != null) {
            game.Pause();
        }

    }

    public void Resume() {

		Menu.HidePausedMenu();


        if (game != null) {
            game.Resume();
        }

    }


    public void SwitchLevel() {

		// The player stays invincible from here until the fade-in ends, so nothing can hurt them
		// while modes swap.
		PlayerLocator.GetComponent<Player>().Invincible = true;

        if (game != null) {
            game.Pause();
        }

        fadeOut(() => {

            eventHandler.DeactivateScheduledFriend.Send();

            // Health is read before the mode swap and written back after Prepare(true), so it
            // carries across from Running to Witch and back.
            float health = PlayerLocator.GetComponent<vp_FPPlayerDamageHandler>().m_CurrentHealth;

            if (currentMode == GameMode.Running) {
				AnalyticsManager.LogWitchStart();
                updateGameMode(GameMode.Witch);
            }
            else {
                updateGameMode(GameMode.Running);
            }
            
            if (game != null) {
                game.Prepare(true);
            }
            PlayerLocator.GetComponent<vp_FPPlayerDamageHandler>().m_CurrentHealth = health;

            fadeIn(()=> {
                PlayerLocator.GetComponent<Player>().Invincible = false;
                // once fade is over
                if (game != null) {
                    game.Begin(true);
                }
            });
        });
    }

    public void Die() {
        if (game != null) {
            game.Pause();
            game.Die();
        }
    }

    /// <summary>
    /// Keeps the current mode; Reset(true) and Prepare(true) are paired like SwitchLevel's
    /// Prepare(true) and Begin(true), over a one-second fade-out.
    /// </summary>
    public void Revive() {

        fadeOut(() => {

            eventHandler.DeactivateScheduledFriend.Send();

            ReviveDialog.Hide();

            if (game != null) {

                MissionManager.NotifyRevive();
                game.Reset(true);
                game.Prepare(true);
            }

            fadeIn(()=> {
                if (game != null) {
                    game.Begin(true);
                }
            });

        }, null, null, 1f);
        


    }

    public void EndGame() {

        GameData.CanSample = true;

        gameCount++;
        if (gameCount >= GameSettings.InterstitialFrequency) {
            gameCount = 0;
            CabinHUD.ShowAd = true;
        }

        MissionManager.Stop(false);

        // Results and death analytics are sent here, before the fade, because game.Reset only runs
        // in the fade-out callback.
        var state = RunningGame.state;
        if (state) {

			DamageType deathDamageType = RunningGame.EventHandler.GetComponent<vp_FPPlayerDamageHandler>().DeathDamageType;
			AnalyticsManager.LogDeath(deathDamageType, state.GameTime, state.Distance, state.Blooddrops, state.GameKills, state.BruteGameKills);

            GameAccount.PostResults(state.Distance, state.GameTime, state.GameKills, state.BruteGameKills, state.Blooddrops);
        }

		if (Instance.CurrentMode == GameMode.Witch) {
			AnalyticsManager.LogWitchFailed();
		}

        GameData.ShowHealthPickups = false;

        fadeOut(() => {

            if (game != null) {
                game.Reset();
            }

            GameHUD.Hide();
            ReviveDialog.Hide();
            ResultWindow.Show();

            fadeIn();
        });

    }


    // fades the screen from clear to black
    private void fadeOut(Action onFinished = null, Action onStart = null, AudioSource audio = null, float duration = 1) {
        // Default duration is one second; EnterCabin passes 0.5 and Revive passes 1.
        ScreenFade.StartFade(
         Color.clear,
         Color.black,
         duration,
         0f, //delay
         onFinished, //callback when fade is done
         onStart, //callback when the fade starts
         audio, //audio source for sound effects
		    0f
     );
    }

    // fades the screen from black to clear
    private void fadeIn(Action onFinished = null, Action onStart = null, AudioSource audio = null, float duration = 1) {

        ScreenFade.StartFade(
           Color.black,
         Color.clear,
         duration,
         0f, //delay
         onFinished, //callback when fade is done
         onStart, //callback when the fade starts
         audio, //audio source for sound effects
		    1f
     );
    }

	/// <summary>
	/// Repeated calls with the current mode do nothing, so existing content is kept.
	/// </summary>
	void updateGameMode (GameMode mode) {
		if (currentMode != mode) {
			unloadGameMode ();
			loadGameMode (mode);
		}
	}

    void loadGameMode(GameMode gameMode) {

        if (gameMode != GameMode.None) {
            String mode = gameMode.ToString();

            // For Witch this loads "Witch/Game" and "Witch/Skybox" and names the instance
            // "ModeWitch".
            gameContent = Instantiate(Resources.Load<GameObject>(mode + "/Game"));

            game = gameContent.GetComponentInChildren<GameImplementation>() as GameInterface;

            gameContent.name = "Mode" + mode;

            // The skybox is an instantiated copy, so unloadGameMode can destroy it without
            // touching the loaded asset.
            skybox = GameObject.Instantiate(Resources.Load<Material>(mode + "/Skybox"));
            RenderSettings.skybox = skybox;


            if (game != null) {

                SpawnPickups = game.ShowPickups();

                game.Initialise();
            }

            // The player locator is replaced by the one the loaded game reports, overriding the
            // value cached in Awake.
            PlayerLocator = game.GetPlayerLocator();

            currentMode = gameMode;
        }

    }

    /// <summary>
    /// Reset runs while the mode's objects still exist and Cleanup after they are destroyed; then
    /// pools are cleared, unused assets unloaded and a collection forced before the next mode
    /// loads.
    /// </summary>
    private void unloadGameMode() {

        if (game != null) {
            game.Reset();
        }

        if (skybox) {
            UnityEngine.Object.Destroy(skybox);
            skybox = null;
            RenderSettings.skybox = null;
        }

        if (gameContent) {
            UnityEngine.Object.Destroy(gameContent);
            gameContent = null;
        }

        if (game != null) {
            game.Cleanup();
        }

        game = null;


        // cleanup enemies and weapons
        PoolManager.PrintStats();
        PoolManager.Cleanup(true);

        Resources.UnloadUnusedAssets();

        // run GC
        System.GC.Collect();

        currentMode = GameMode.None;

    }



    // ------- FIELDS
    protected virtual bool OnValue_AllowGameplayInput {
        get {
            return m_AllowGameplayInput;
        }
        set {
            m_AllowGameplayInput = value;
        }
    }

    protected bool m_AllowGameplayInput = false;  // cache for the property above

    ///////////// re-pause when alt-tabbed /////////////
    protected virtual void OnApplicationPause(bool paused) {
        if (paused) {

            if(eventHandler.Pause.Get()) {
                // already paused
            }else if (GameHUD.PauseButtonActive()) {
                GameLoop.ExecuteCommand(GameCommand.Pause);
            }
        }
    }


    protected virtual bool OnValue_Pause {

        get {
            return vp_TimeUtility.Paused;
        }
        // Both snapshot arrays must be assigned, because the loops do not check for null; each
        // snapshot transitions instantly with a zero time.
        set {
            vp_TimeUtility.Paused = value;

            if (value) {
                AudioPool.Pause();
                foreach (var snap in AudioSnapshotOnPause) {
                    snap.TransitionTo(0);
                }
            }else {
                AudioPool.Unpause();
                foreach (var snap in AudioSnapshotOnResume) {
                    snap.TransitionTo(0);
                }

            }
        }
    }

    private int spellpieces = 0;
    protected virtual int OnValue_SpellPieces {
        get {
            return spellpieces;
        }
        set {
            spellpieces = value;
        }
    }

    /// <summary>
    /// Starts at 1.0 and is only changed through the property setter.
    /// </summary>
    protected float attackProgress = 1.0f;
    protected virtual float OnValue_AttackProgress {
        get {
            return attackProgress;
        }
        set {
            attackProgress = value;
        }
    }

    protected virtual void OnStart_Dead () {

        // Death from the player event is routed through GameLoop's Die command rather than by
        // calling Die directly.
        GameLoop.ExecuteCommand(GameCommand.Die);
    }

    protected virtual bool OnValue_CanInteract {
        get {
            return false;  // return 'false' to not be able to interact with anything
        }
        // Assigned values are discarded, so CanInteract always reads false.
        set {
        }
    }
}
