/*
 * Runs the boss encounter: the player's position along a fixed path is steered by yaw input, and
 * weak-spot targets are shown one at a time until all are destroyed. Initialise wires the player's
 * controller, camera and path follower and reorders Targets by TargetOrder. Prepare resets the
 * player, weapon and HUD, and Begin starts the countdown. When the Countdown activity stops,
 * OnStop_Countdown starts the SwitchTargets and SpawnPickups coroutines. DestroyTarget marks hits
 * on the boss mesh and updates progress; once no target remains, SwitchTargets calls OnWitchDie,
 * which grants the token reward and switches level. Reset stops both coroutines, and Cleanup
 * undoes the player setup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class WitchGame : GameImplementation, GameInterface
{
    public Animator Witch;
    public MegaShape Path;
    public AudioSource Music;
    public Pickup AmmoPickupPrefab;
    public Pickup WeaponPickupPrefab;

    public Material NormalMaterial;
    public Material DamageMaterial;

    /// <summary>
    /// Seconds between spawn steps. Ammo and weapon pickups alternate, so each kind appears every 2
    /// × PickupSpawnTime, which is 30 s at the default.
    /// </summary>
    public float PickupSpawnTime = 15f;

    public ProgressIndicator Progress;

    [Serializable]
    public class Target
    {
        public GameObject target;
        public int blendshapeIndex;
        public int materialIndex;
        public bool destroyed = false;
        public void Destroy() { destroyed = true; }
    }

    public List<Target> Targets;
    /// <summary>
    /// Initialise puts Targets[TargetOrder[i]] at position i, so this needs at least Targets.Count
    /// entries. A repeated index places the same Target object twice.
    /// </summary>
    public int[] TargetOrder;

    public float MoveSpeed = 0.2f;

	// distance travelling along the path
	protected float distance;
	protected int blooddrops;

    private SkinnedMeshRenderer mesh;

    /// <summary>
    /// Index into the reordered Targets list. SwitchTargets starts its search at currentTarget + 1.
    /// </summary>
    private int currentTarget;

    private GameObject player;
    private WitchGameController playerController;
    private WitchGameCamera playerCamera;
    private MegaShapeFollow pathFollow;
    private WitchGameState state;
    private Pickup pickupInstance;

    private void Update()
    {
        if (eventHandler.AllowGameplayInput.Get())
        {
            UFPSInputManager.Process();
            // Alpha moves against yaw input. With MoveSpeed 0.2 and yaw 1 held for one second,
            // Alpha drops by 0.2.
            pathFollow.Alpha -= MoveSpeed * Time.deltaTime * UFPSInputManager.Yaw;
        }
    }

    public MonoBehaviour State()
    {
        return state;
    }

    public bool ShowPickups()
    { 
        return false;
    }

    public Transform GetPlayerLocator()
    {
        return player.transform;
    }

    public void Initialise()
    {
        WeaponPickup.RangeOnly = true;

        player = eventHandler.gameObject;
        playerController = player.GetComponent<WitchGameController>();

        if (playerController == null)
        {
            playerController = player.AddComponent<WitchGameController>();
        }

        playerController.enabled = true;

        var ufpsCamera = player.GetComponentInChildren<UFPSCamera>();
        playerCamera = ufpsCamera.GetComponent<WitchGameCamera>();
        if (playerCamera == null)
        {
            playerCamera = ufpsCamera.gameObject.AddComponent<WitchGameCamera>();
        }
        playerCamera.enabled = true;

        pathFollow = player.GetComponent<MegaShapeFollow>();
        pathFollow.GetTarget(0).shape = Path;
        pathFollow.enabled = true;

        state = FindObjectOfType<WitchGameState>();

        if (state == null)
        {
            state = new GameObject("WitchGameState").AddComponent<WitchGameState>();
        }

        // First throws if no child renderer has this exact name.
        mesh = GetComponentsInChildren<SkinnedMeshRenderer>().Where(r => r.name == "Mesh_ForestWitch_GEOM").First();

        Witch.gameObject.SetActive(false);

        var newList = new Target[Targets.Count];
        for (var i = 0; i < Targets.Count; i++)
        {
            newList[i] = Targets[TargetOrder[i]];
            // TargetId is the new position i, so DestroyTarget receives indexes into the reordered
            // list, not the inspector order.
            newList[i].target.GetComponent<TargetDamageHandler>().TargetId = i;
        }
        Targets = newList.ToList();

        // Count - 1 makes the first SwitchTargets search wrap round to index 0.
        currentTarget = Targets.Count - 1;
        Reset(false);
    }

    public void Prepare(bool revive)
    {
        enablePlayer(true);
        // DontRequireReceiver keeps SendMessage from logging an error when no component on the
        // player has a Reset method.
        player.SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
        eventHandler.AllowGameplayInput.Set(false);
        eventHandler.SetWeapon.TryStart(GameData.RandomRangeWeapon);
        eventHandler.CurrentWeaponAmmoCount.Set(eventHandler.CurrentWeaponMaxAmmoCount.Get());
        eventHandler.SpellPieces.Set(0);

        player.transform.localRotation = Quaternion.AngleAxis(180f, Vector3.up);

        GameHUD.ShowForWitch();

        if (Tutorials.WitchTutorial())
        {
            Tutorials.ShowWitchTutorial();
        }

        Progress = FindObjectOfType<ProgressIndicator>();

        // Already destroyed targets are subtracted, so after a revive the progress display
        // continues from where it was.
        var remaining = Targets.Count;
        for (var i = 0; i < Targets.Count; i++)
        {
            if (Targets[i].destroyed)
            {
                remaining--;
            }
        }

        playerCamera.Pitch = 0;
        playerCamera.Yaw = 0;

        Progress.SetRemaining(remaining);

        MissionManager.Process();
    }

    public void Begin(bool revive)
    {
        eventHandler.Countdown.Start(0);
        
        Witch.gameObject.SetActive(true);
    }

    public void Pause()
    {
        eventHandler.AllowGameplayInput.Set(false);
        eventHandler.GetComponent<PlayerBreathing>().enabled = false;
    }

    public void Resume()
    {
        eventHandler.AllowGameplayInput.Set(true);
        eventHandler.GetComponent<PlayerBreathing>().enabled = true;
    }

    public void Die()
    {
        Witch.GetComponent<ForestWitch>().CanAttack = false;
        Music.Stop();

        playerCamera.Pitch = -90f;

        ReviveDialog.Show();
    }

    public void Reset(bool revive)
    {
        // Alpha 0 puts the player back at the start of the path.
        pathFollow.Alpha = 0;

        enablePlayer(false);

        playerCamera.Target = null;

        // Only an active pickup is recycled, since a pooled instance may already have been
        // returned to the pool.
        if (pickupInstance && pickupInstance.gameObject.activeSelf)
        {
            pickupInstance.Recycle();
        }

        // This ends SwitchTargets and SpawnPickups; OnStop_Countdown starts them again.
        StopAllCoroutines();
    }

    public void Cleanup()
    {
        playerCamera.enabled = false;
        playerCamera.Target = null;
        player.GetComponent<WitchGameController>().enabled = false;
        pathFollow.GetTarget(0).shape = null;
        pathFollow.enabled = false;

        WeaponPickup.RangeOnly = false;

        PoolManager.PrintStats();
        PoolManager.Cleanup(true);
        Resources.UnloadUnusedAssets();
    }

    private void enablePlayer(bool enable)
    {
        playerCamera.GetComponent<Camera>().enabled = enable;
        playerCamera.enabled = enable;
        eventHandler.GetComponent<CharacterController>().enabled = enable;
        playerController.enabled = enable;
        eventHandler.GetComponent<vp_FootstepManager>().enabled = enable;
    }

    private IEnumerator SwitchTargets()
    {
		while(true)
		{
			// The search scans from currentTarget + 1 and wraps round. For example, with 4
			// targets, currentTarget 1 and target 2 destroyed, it checks 2 (skipped), then 3,
			// which is chosen. The last index checked is currentTarget itself, so a sole survivor
			// stays shown.
			var newTarget = -1;
			var numTargets = Targets.Count;
			for (var i = 0; i < numTargets; i++)
			{
				var index = currentTarget + 1 + i;
				index %= numTargets;
				if (Targets[index].destroyed)
				{
					continue;
				}
				newTarget = index;
				break;
			}

			// -1 means every target is destroyed, so the coroutine ends the fight and stops.
			if (newTarget == -1)
			{
				OnWitchDie();
				yield break;
			}

			currentTarget = newTarget;

			// Only the chosen target is active, and the camera and Targethair are pointed at it.
			for (var i = 0; i < Targets.Count; ++i)
			{
				if (i == currentTarget)
				{
					Targets[i].target.SetActive(true);
					playerCamera.Target = Targets[i].target;
                    Targethair.Target = Targets[i].target.transform;
				}
				else
				{
					Targets[i].target.SetActive(false);
				}
			}
			
			// show for 5 seconds
			yield return new WaitForSeconds(5f);
		}
    }

    // spawn ammo/weapon every n seconds
	private IEnumerator SpawnPickups()
    {
		while(true)
		{
			// delay
			yield return new WaitForSeconds(PickupSpawnTime);

			// cleanup any previous pickups
			if (pickupInstance && pickupInstance.gameObject.activeSelf)
			{
				pickupInstance.Recycle();
			}

			// spawn ammo pickup
			var position = UnityEngine.Random.Range(0.2f, 0.8f);
			// pickupInstance holds only the latest spawn, and the previous one is recycled first,
			// so at most one spawned pickup is active.
			pickupInstance = AmmoPickupPrefab.Spawn(pathFollow.GetPos(position));
            pickupInstance.GetComponent<LOD>().SetLOD(0);

			yield return new WaitForSeconds(PickupSpawnTime);

			// cleanup any previous pickups
			if (pickupInstance && pickupInstance.gameObject.activeSelf)
			{
				pickupInstance.Recycle();
			}

            // spawn weapon pickup
			position = UnityEngine.Random.Range(0.2f, 0.8f);
			pickupInstance = WeaponPickupPrefab.Spawn(pathFollow.GetPos(position));
            pickupInstance.GetComponent<LOD>().SetLOD(0);
		}
    }

    public void DestroyTarget(int target)
    {
        // A mismatch only logs a warning; the target is still destroyed.
        if (target != currentTarget)
        {
            Debug.LogWarning("Better check this out");
        }

        // The guard applies the blend shape and damage material only once per target, but the
        // remaining count below is always refreshed.
        if (Targets[target].destroyed == false)
        {
            Targets[target].target.SetActive(false);
            Targets[target].destroyed = true;
            mesh.SetBlendShapeWeight(Targets[target].blendshapeIndex, 100);
            // Renderer.sharedMaterials returns an array copy, so the edited array must be assigned
            // back to take effect.
            var materials = mesh.sharedMaterials;
            var materialIndex = Targets[target].materialIndex;
            materials[materialIndex] = DamageMaterial;
            mesh.sharedMaterials = materials;
        }

        var remaining = Targets.Count;
        for (var i = 0; i < Targets.Count; i++)
        {
            if (Targets[i].destroyed)
            {
                remaining--;
            }
        }

        Progress.SetRemaining(remaining);

        // At zero the witch's death is triggered here. OnWitchDie follows from SwitchTargets on
        // its next cycle, up to five seconds later.
        if (remaining == 0)
        {
            Witch.GetComponent<ForestWitch>().OnWitchDeath();
        }
    }

    public void OnWitchDie()
    {
        Music.Stop();
        eventHandler.AllowGameplayInput.Set(false);            
        MissionManager.NotifyWitchKill();
        
        RunningGame.state.WitchKills += 1;

        AnalyticsManager.LogWitchWon();

        // The reward is granted two seconds later. The GiftReward callback ignores success and
        // switches level either way.
        vp_Timer.In(2.0f, () => {      
            Reward reward = new Reward();           
            reward.Type = RewardType.Tokens;
            reward.RewardParamInt = GameSettings.WitchKillReward;
            GameData.GiftReward(false, "WitchReward", reward, -1, (success) => {
                eventHandler.AllowGameplayInput.Set(false);
                GameLoop.ExecuteCommand(GameCommand.SwitchLevel);   
            });
        });
    }

    protected virtual void OnStop_Countdown()
    {
        // The coroutines begin only after the countdown, and input is enabled and calibrated at
        // the same moment.
        StartCoroutine(SwitchTargets());
        StartCoroutine(SpawnPickups());
        eventHandler.AllowGameplayInput.Set(true);
        UFPSInputManager.Calibrate();
        Witch.GetComponent<ForestWitch>().ResetWitch();
        Music.Play();
        Tutorials.Hide();
    }
}
