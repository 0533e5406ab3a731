using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RunningGame : GameImplementation, GameInterface
{
    public static RunningGame instance;
    public static vp_FPPlayerEventHandler EventHandler { get { return instance.eventHandler; } }

    public static System.Action<GameFriend> OnSpawnFacebookDeadite;

    public GameObject[] enemyPrefabs;
    public Deadite FacebookDeaditeMale, FacebookDeaditeFemale;
    public GameObject killedPrefab;

    public GameObject Blocker;
    private InfiniteLevel level;

    private SoundField[] soundFields;
    
    private GameObject player;
    private Vector3 startPosition = Vector3.zero;
    private RunningGameController playerController;
    private UFPSAutoRun autorun;
    private bool inCabin;
    private UFPSCamera playerCamera;

    public static RunningGameState state;

    public bool ShowPickups() { return true; }

    public Transform GetPlayerLocator() { return player.transform; }

    public void Initialise()
    {
        player = eventHandler.gameObject;
        playerController = player.GetComponentInChildren<RunningGameController>();
        playerCamera = FindObjectOfType<UFPSCamera>();
        playerController.enabled = true;
        playerCamera.enabled = true;
        autorun = FindObjectOfType<UFPSAutoRun>();

        level = GetComponentInChildren<InfiniteLevel>();
        level.OnWrapRows += updateRows;

        soundFields = GetComponentsInChildren<SoundField>();

        state = FindObjectOfType<RunningGameState>();
        if (state == null)
        {
            state = new GameObject("RunningGameState").AddComponent<RunningGameState>();
            state.Initialise(playerController.MotorAcceleration, enemyPrefabs);
        }  
        else
        {
            state.RestoreReferences();
        }
        state.Active = true;

        Reset(false);

        instance = this;
        MissionManager.OnMissionChanged += OnMissionChange;
        OnSpawnFacebookDeadite += spawnFacebookEnemy;
    }

    public MonoBehaviour State() { return state; }

    void OnMissionChange()
    {
        if (inCabin)
        {
            Gameplay.Reset(level.VisibleSize.y);
            state.Reset();
            level.LoadLevel(true);
        }
    }

    public void Prepare(bool revive)
    {
        Blocker.SetActive(false);
        enablePlayer(true);
        player.SendMessage("Reset", SendMessageOptions.DontRequireReceiver);

        if (revive)
        {
            if (state.LastUsedWeapon >= (int) HeroWeapon.WEAPON_NAILGUN_THROWABLE && state.LastUsedWeapon <= (int) HeroWeapon.WEAPON_BOOMSTICK_THROWABLE)
                eventHandler.SetWeapon.TryStart(state.LastUsedWeapon - 4);
            else
                eventHandler.SetWeapon.TryStart(state.LastUsedWeapon);
            state.SaveDistance();
        }
        else
        {
            eventHandler.SetWeapon.TryStart((int) HeroWeapon.WEAPON_FISTS);
            eventHandler.SpellPieces.Set(0);
            Gameplay.Reset(level.VisibleSize.y);
            state.Reset();
            MissionManager.Start(state);
        }

        //Restore the running speed player had. The speed can change because of the airplane and acceleration
        playerController.MotorAcceleration = state.RunningSpeed;
        level.LoadLevel(!revive);

        var spawnPoint = level.GetSpawnPoint();
        eventHandler.Position.Set(spawnPoint.position);
        eventHandler.Rotation.Set(spawnPoint.rotation.eulerAngles); 

        eventHandler.Stop.Send();

        var enablers = level.GetComponentsInChildren<EnabledBasedOnCameraDistance>();
        for (int i = 0; i < enablers.Length; i++)
            enablers[i].CheckTargets();

        //Calibrate Mobile Inputs
        UFPSInputManager.Calibrate();

        startPosition = player.transform.position;
        
        eventHandler.AllowGameplayInput.Set(false);

        if (!revive)
            CabinHUD.Show(null);
    }

    public void Begin(bool revive)
    {
        player.GetComponent<Player>().UpdateWeapons();
        eventHandler.CurrentWeaponAmmoCount.Set(eventHandler.CurrentWeaponMaxAmmoCount.Get());

        CabinHUD.Hide();
        GameHUD.ShowForRunning(null);

        eventHandler.Countdown.Start(0F);
        eventHandler.AttackProgress.Set(1F);
        if (!revive)
        {
            Gameplay.Reset(level.VisibleSize.y);
            state.UpdateState();
            MissionManager.AnalyticsStart();
            EveryplayManager.StartRecording();
        }
        StartCoroutine(updateGame());
    }


    public void Pause()
    {
        state.CountGameTime (false);
        autorun.enabled = false;
        eventHandler.AllowGameplayInput.Set(false);
        eventHandler.GetComponent <PlayerBreathing>().enabled = false;
    }

    public void Resume()
    {
        state.CountGameTime (true);
        autorun.enabled = true;
        eventHandler.AllowGameplayInput.Set(true);
        eventHandler.GetComponent <PlayerBreathing>().enabled = true;
    }

    public void Die()
    {
        playerController.AddForce(new Vector3(0.0F, 0.1F, -0.5F));
        StartCoroutine(deathSequence());
    }

    public void Reset(bool revive)
    {
        StopAllCoroutines();
        MusicPlayer[] players = FindObjectsOfType<MusicPlayer>();
        foreach (MusicPlayer musicPlayer in players)
        {
            musicPlayer.StopMusic();
        }

        Deadite[] existingDeadites = FindObjectsOfType<Deadite>();
        foreach (Deadite deadite in existingDeadites)
        {
            deadite.Recycle();
        }

        AutoDestroy.Cleanup();

        if (soundFields != null)
        {
            foreach (SoundField sound in soundFields)
                sound.Stop();
        }

        enablePlayer(false);

        if (!revive)
        {
            inCabin = true;
            level.DeleteLevel();
        }
    }

    public void Cleanup()
    {
        OnSpawnFacebookDeadite -= spawnFacebookEnemy;
        MissionManager.OnMissionChanged -= OnMissionChange;
        state.Active = false;

        if (soundFields != null)
        {
            soundFields = null;
        }
        
        playerController.enabled = false;
        playerCamera.enabled = false;
        level.OnWrapRows -= updateRows;

        PoolManager.PrintStats();
        PoolManager.Cleanup(true);

        Resources.UnloadUnusedAssets();
    }

    void enablePlayer(bool enable)
    {
        playerCamera.GetComponent<Camera>().enabled = enable;
        playerCamera.enabled = enable;
        eventHandler.GetComponent<CharacterController>().enabled = enable;
        playerController.enabled = enable;
        eventHandler.GetComponent<vp_FootstepManager>().enabled = enable;
    }


    void updateRows(int rows)
    {
        Blocker.SetActive(true);
        Blocker.transform.position = level.GetTilePosition(-1, 2);

        Gameplay.Progress(rows);
        state.UpdateState();
    }

    IEnumerator updateGame()
    {
        while (true)
        {
            if (eventHandler && !eventHandler.Dead.Active && !eventHandler.Countdown.Active)
            {
                level.UpdateLevel(player.transform.position, false);

                //Set the acceleration according to the state
                playerController.MotorAcceleration = state.RunningSpeed;

                //Process the state
                state.Process(startPosition, player.transform.position);

                MissionManager.Process(false);
            }
                yield return null;
        }
    }

    IEnumerator deathSequence()
    {
        float duration = 0.20F;
        float pitch = playerCamera.Pitch;
        float time = 0F;

        while (time < duration)
        {
            playerCamera.Pitch = Mathf.Lerp(pitch, -90F, time/duration);
            time += Time.deltaTime;
            yield return null;
        }

        yield return new WaitForSeconds(1F);
        
        var killDeadite = killedPrefab.Spawn(Vector3.zero, Quaternion.identity, playerCamera.transform);
        killDeadite.transform.localPosition = new Vector3 (0.0F, 0.0F, -0.4F);
        killDeadite.transform.localRotation = Quaternion.Euler(90.0F, 0.0F, 0.0F); 

        #if UNITY_ANDROID || UNITY_IPHONE
                if (SystemInfo.supportsVibration)
                    Handheld.Vibrate();
        #endif
		// we notify motor about the end of play session
		if (MissionManager.CurrentMissionSet == 0)
			GameLoop.ExecuteCommand(GameCommand.EndGame);
		else
			vp_Timer.In(3F, delegate () { ReviveDialog.Show(null); }, null);
    }

    IEnumerator spawnEnemies()
    {
        while (true)
        {
            if (DeaditeDamageHandler.ActiveDeadites.Count < state.EnemyCount)
            {
                spawnEnemy(state.EnemySpeed, state.EnemyAggressiveness);
            }
            yield return new WaitForSeconds(0.25F);
        }
    }

    Vector3 projectPointOnWorld(Vector3 point)
    {
        point += Vector3.up * 100F;
        Ray ray = new Ray(point, -Vector3.up);

        RaycastHit hitInfo;
        if (Physics.Raycast(ray, out hitInfo, 20000F, LayerMask.GetMask(new string[]{"Terrain"})))
        {
            return hitInfo.point;
        }
        return Vector3.zero;
    }

    void spawnEnemy(float speed, float aggressiveness)
    {
        int distanceForward = 40;
        int distanceLeft = UnityEngine.Random.Range(-25, 25);

        Deadite prefab = state.RandomEnemyPrefab().GetComponent <Deadite>();
        Vector3 pos = player.transform.position + Vector3.forward * distanceForward + Vector3.right * distanceLeft;
        pos = projectPointOnWorld(pos);

        Quaternion rot = Quaternion.LookRotation(-Vector3.forward, Vector3.up);

        Deadite deadite = prefab.Spawn(pos, rot, null);

        deadite.Aggressiveness = aggressiveness;
        deadite.SetSpeed(speed);
    }

    void spawnFacebookEnemy(GameFriend friend)
    {
        spawnFacebookEnemy(0.9F, 0.3F, friend);
    }

    void spawnFacebookEnemy(float speed, float aggressiveness, GameFriend friend)
    {
        Deadite prefab = Random.value > 0.5F ? FacebookDeaditeMale : FacebookDeaditeFemale;

        if (!string.IsNullOrEmpty(friend.Gender))
        {
            switch(friend.Gender)
            {
                case "male":
                    prefab = FacebookDeaditeMale;
                    break;
                case "female":
                    prefab = FacebookDeaditeFemale;
                    break;
            }
        }

        int distanceForward = GameSettings.ScheduledEnemySpawnDistance;

        Vector3 pos = player.transform.position + Vector3.forward * distanceForward;

        pos = projectPointOnWorld(pos);

        Quaternion rot = Quaternion.LookRotation(-Vector3.forward, Vector3.up);

        Deadite deadite = prefab.Spawn(pos, rot, null);
        deadite.Aggressiveness = aggressiveness;
        deadite.SetSpeed(speed);
        deadite.SetFriend(ref friend);
    }

    protected virtual void OnStop_Countdown()
    {
        StartCoroutine(spawnEnemies());
        autorun.enabled = true;
        state.CountGameTime (true);
        if (inCabin)
        {
            inCabin = false;
            vp_Timer.In(1.5F, delegate () { eventHandler.AllowGameplayInput.Set(true); }, null);
        }
        else
        {
            eventHandler.AllowGameplayInput.Set(true);
        }
        UFPSInputManager.Calibrate();
        if (soundFields != null)
        {
            foreach (SoundField sound in soundFields)
                sound.Play();
        }
    }
}
