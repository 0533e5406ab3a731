/*
 * Tracks one run of the game: distance covered, game time, kills, enemy spawn weights, running
 * speed, music urgency and water type. Initialise must run first, because it fills the enemy list
 * and finds the water that Reset uses. After that, Process runs every frame to update distance and
 * spawn scheduled Facebook-friend enemies. UpdateState pulls difficulty values from Gameplay, and
 * Reset builds a new schedule of friends to spawn. The object survives scene loads, so
 * RestoreReferences reconnects it to the music player and water of a newly loaded scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class RunningGameState : UFPSBehaviour {
	public int EnemyCount;
	public List<GameFriend> ScheduledEnemies;
	public List<string> KilledEnemies;
	public int currentScheduledEnemyIndex;
	public int HighscoreAtStart;
	/// <summary>
	/// Distance at which the next scheduled friend spawns. int.MaxValue means nothing is scheduled,
	/// so the check in Process never passes.
	/// </summary>
	public int currentScheduledEnemySpawnDistance = int.MaxValue;
	public bool Active {
		get { return active; }
		set { active = value; }
	}
	public int Distance {
		// Rounds up, so a raw distance of 12.1 reports as 13.
		get { return Mathf.CeilToInt(distance); }
	}
	public int GameTime {
		get { return Mathf.CeilToInt(gameTime); }
	}
	public int GameKills { get; set; }
	public int BruteGameKills { get; set; }
	public int Blooddrops {
		get { return blooddrops; }
	}
	public int LastUsedWeapon {
		get { return lastUsedWeapon; }
	}
	public int WitchKills { get; set; }
	public float RunningSpeed {
		// The stored speed is scaled by the gameplay multiplier each time it is read.
		get { return currentSpeed * Gameplay.SpeedMultiplier(); }
	}
	public float EnemySpeed {
		get { return deaditeSpeed.FloatValue; }
	}
	public float EnemyAggressiveness {
		get { return deaditeAggressiveness.FloatValue; }
	}
	private float defaultSpeed;
	private float currentSpeed;
	private int blooddrops;
	private float distance;
	private float savedDistance;
	private float currentDistance;
	private bool countGameTime;
	private float gameTime;
	private int lastUsedWeapon;
	private bool active;
	private MusicPlayer musicPlayer;
	private Water water;
	private List<EnemyInfo> Enemies = new List<EnemyInfo>();
	private Range deaditeCount;
	private Range deaditeSpeed;
	private Range deaditeAggressiveness;
	private bool urgentMusic;
	private WaterType waterType;
	public class EnemyInfo {
		public GameObject Prefab;
		public int Frequency;
	}
	private void Awake() {
		DontDestroyOnLoad(this);
		KilledEnemies = new List<string> ();
	}
	/// <summary>
	/// Every prefab starts with weight 1. UpdateState later sets the weights of the first four, so
	/// at least four prefabs are expected.
	/// </summary>
	public void Initialise(float defaultSpeed, GameObject[] enemies) {
		for(int i = 0; i < enemies.Length; i++) {
			EnemyInfo info = new EnemyInfo();
			info.Prefab = enemies[i];
			info.Frequency = 1;
			Enemies.Add(info);
		}
		musicPlayer = FindObjectOfType<MusicPlayer>();
		this.defaultSpeed = defaultSpeed;
		water = FindObjectOfType<Water>();
		Reset();
	}
	/// <summary>
	/// Reapplies the stored music urgency and water type to the objects of the current scene.
	/// </summary>
	public void RestoreReferences() {
		musicPlayer = FindObjectOfType<MusicPlayer>();
		if(musicPlayer != null && musicPlayer.IsUrgent != urgentMusic)
			musicPlayer.Toggle();
		water = FindObjectOfType<Water>();
		if(water != null) water.SetWaterType(waterType);
	}
	/// <summary>
	/// Distance is updated only while the player is neither dead nor in a countdown. Game time runs
	/// whenever counting is enabled, even without an event handler.
	/// </summary>
	public void Process(Vector3 startPosition, Vector3 currentPosition) {
		if (eventHandler) {
			if (!eventHandler.Dead.Active && !eventHandler.Countdown.Active) {
				currentDistance = currentPosition.z - startPosition.z;
				// Adds the distance saved before the last restart point, so the total keeps
				// growing across a respawn from a new start position.
				distance = currentDistance + savedDistance;
				if (Distance > currentScheduledEnemySpawnDistance) {
					GameFriend friend = ScheduledEnemies[currentScheduledEnemyIndex];
					Debug.Log ("Spawning Scheduled Enemy (" + currentScheduledEnemyIndex + ") " + friend.DisplayName);
					ScheduledEnemies [currentScheduledEnemyIndex] = friend;
					// A friend counts as rewarded only if their distance beats the player's
					// highscore at the start of the run.
					if (ScheduledEnemies [currentScheduledEnemyIndex].Distance > HighscoreAtStart) {
						friend.Rewarded = true;
						ScheduledEnemies [currentScheduledEnemyIndex] = friend;
					}
					eventHandler.ActivateScheduledFriend.Send.Invoke(friend);
					if (RunningGame.OnSpawnFacebookDeadite != null) {
						RunningGame.OnSpawnFacebookDeadite (friend);
					}
					currentScheduledEnemyIndex++;
					// Skips empty schedule slots, which have a Distance of 0 and are left by
					// buckets that held no friend.
					while (currentScheduledEnemyIndex < ScheduledEnemies.Count && ScheduledEnemies [currentScheduledEnemyIndex].Distance == 0) {
						currentScheduledEnemyIndex++;
					}
					if (currentScheduledEnemyIndex < ScheduledEnemies.Count) {
						// Later spawns trigger a full ScheduledEnemySpawnDistance before the
						// friend's distance. The first spawn, set in Reset, uses only half of it.
						currentScheduledEnemySpawnDistance = ScheduledEnemies [currentScheduledEnemyIndex].Distance - GameSettings.ScheduledEnemySpawnDistance;
						Debug.Log ("Next Scheduled Enemy (" + currentScheduledEnemyIndex + ") at " + currentScheduledEnemySpawnDistance);
					} else {
						currentScheduledEnemySpawnDistance = int.MaxValue;
						Debug.Log ("No more Scheduled Enemies");
					}
				}
			}
		}
		if (countGameTime) {
			gameTime += Time.deltaTime;
		}
	}
	public void UpdateState() {
		int[] enemyFrequency = Gameplay.DeaditeTypes();
		// Indexes the first four entries directly, so Initialise must have supplied at least four
		// prefabs.
		Enemies[0].Frequency = enemyFrequency[0];
		Enemies[1].Frequency = enemyFrequency[1];
		Enemies[2].Frequency = enemyFrequency[2];
		Enemies[3].Frequency = enemyFrequency[3];
		EnemyCount = Gameplay.DeaditeCount().IntValue;
		deaditeSpeed = Gameplay.DeaditeSpeed();
		deaditeAggressiveness = Gameplay.DeaditeAggressiveness();
		float speedOffset = Gameplay.SpeedOffset();
		if (speedOffset != 0) {
			// The offset adds up on every call, so speed keeps changing for as long as Gameplay
			// returns a non-zero offset.
			currentSpeed = currentSpeed + speedOffset;
		}
		bool newUrgent = Gameplay.UrgentMusic();
		// Toggles the player only when urgency has changed and the player's state differs, which
		// avoids double toggles.
		if(urgentMusic != newUrgent)
		{
			urgentMusic = newUrgent;
			if(musicPlayer != null && musicPlayer.IsUrgent != urgentMusic)
				musicPlayer.Toggle();
		}
		WaterType newWater = Gameplay.Water();
		if(waterType != newWater)
		{
			waterType = newWater;
			water.SetWaterType(waterType);
		}
	}
	public void CountGameTime(bool enabled) {
		countGameTime = enabled;
	}
	/// <summary>
	/// Stores the total so far and zeroes the current segment; the next Process call measures from
	/// the new start position.
	/// </summary>
	public void SaveDistance() {
		savedDistance = distance;
		currentDistance = 0;
	}
	public void PassScheduledEnemy(ref GameFriend enemy)
	{
		eventHandler.DeactivateScheduledFriend.Send.Invoke();
	}
	public void KillScheduledEnemy(ref GameFriend enemy)
	{
		// Only friends marked rewarded in Process are recorded as killed.
		if (enemy.Rewarded) {
			KilledEnemies.Add (enemy.Id);
		}
		eventHandler.DeactivateScheduledFriend.Send.Invoke();
	}
	public void Reset() {
		distance = 0;
		savedDistance = 0;
		currentDistance = 0;
		GameKills = 0;
		BruteGameKills = 0;
		blooddrops = 0;
		gameTime = 0;
		WitchKills = 0;
		// Needs the water found in Initialise, so Reset cannot run before Initialise.
		water.Reset();
		currentSpeed = defaultSpeed;
		urgentMusic = false;
		scheduleFacebookEnemies ();
		KilledEnemies.Clear ();
		currentScheduledEnemyIndex = 0;
		currentScheduledEnemySpawnDistance = int.MaxValue;
		// In debug mode the highscore counts as 0, so every spawned friend with a positive
		// distance is rewarded.
		if (GameSettings.FacebookDeaditeDebug) {
			HighscoreAtStart = 0;
		} else {
			HighscoreAtStart = GameData.Highscore;
		}
		if (ScheduledEnemies != null) {
			while (currentScheduledEnemyIndex < ScheduledEnemies.Count && ScheduledEnemies [currentScheduledEnemyIndex].Distance == 0) {
				currentScheduledEnemyIndex++;
			}
			if (currentScheduledEnemyIndex < ScheduledEnemies.Count) {
				// Finds the first non-empty slot and triggers it half a spawn distance before the
				// friend's distance.
				currentScheduledEnemySpawnDistance = ScheduledEnemies [currentScheduledEnemyIndex].Distance - (GameSettings.ScheduledEnemySpawnDistance/2);
			}
		}
	}
	public GameObject RandomEnemyPrefab() {
		return RandomByWeight.Get<EnemyInfo>(Enemies, info => info.Frequency).Prefab;
	}
	protected virtual int OnValue_Blooddrops {
		get { return blooddrops; }
		set { blooddrops = value; }
	}
	protected virtual float OnValue_Distance {
		get { return distance; }
	}
	protected virtual void OnStart_SetWeapon() {
		if (active) {
			int id = (int)eventHandler.SetWeapon.Argument;
			if (id > 0) {
				lastUsedWeapon = id;
			}
		}
	}
	/// <summary>
	/// Splits the run into distance buckets separated by gaps, and picks one random friend from
	/// each bucket. Buckets with no friend leave a default entry. The list is built only when there
	/// are friends and the current mission set has reached the configured level; otherwise it is
	/// null.
	/// </summary>
	private void scheduleFacebookEnemies() {
		List<GameFriend> orderedFriends = GameAccount.Friends;
		if (orderedFriends != null && orderedFriends.Count > 0 && GameSettings.FacebookDeaditeLevelPlay <= (MissionManager.CurrentMissionSet+1)) {
			int bucketSize = GameSettings.ScheduledEnemyBucketSize;
			int spawnDistance = GameSettings.ScheduledEnemySpawnDistance;
			int exclusion = GameSettings.ScheduledEnemyFreeZone;
			// Takes the last friend as the farthest, so the list is expected to be sorted by
			// ascending distance.
			int maxDistance = orderedFriends [orderedFriends.Count - 1].Distance;
			// A random offset from 0 up to but not including spawnDistance shifts all buckets, so
			// runs differ.
			int from = UnityEngine.Random.Range(0, spawnDistance);
			int numScheduledEnemies = getNumScheduledEnemies(from, exclusion, spawnDistance, bucketSize, maxDistance);
			ScheduledEnemies = new List<GameFriend>(numScheduledEnemies);
			int i = 0;
			List<GameFriend> friendBucket = new List<GameFriend>(5);
			int startDistance = getStartDistance (from, exclusion, spawnDistance, bucketSize, i);
			int endDistance = getEndDistance (from, exclusion, spawnDistance, bucketSize, i);
			int j = 0;
			while (i < numScheduledEnemies && j < orderedFriends.Count) {
				GameFriend friend = orderedFriends [j];
				int distance = friend.Distance;
				// Friends before the current bucket are skipped.
				if (distance < startDistance) {
					j++;
					continue;
				} 
				if (distance >= startDistance && distance < endDistance) {
					friendBucket.Add (friend);
				} 
				// A bucket closes when a friend lies past its end or the list runs out. j is not
				// advanced here, so the same friend is checked again against the next bucket.
				if (distance >= endDistance || j == orderedFriends.Count - 1) {
					ScheduledEnemies.Add(default(GameFriend));
					if(friendBucket.Count > 0) {
						ScheduledEnemies[i] = friendBucket[UnityEngine.Random.Range(0, friendBucket.Count)];
						friendBucket.Clear();
					}
					i++;
					startDistance = getStartDistance (from, exclusion, spawnDistance, bucketSize, i);
					endDistance = getEndDistance (from, exclusion, spawnDistance, bucketSize, i);
				} else {
					j++;
				}
			}
		} else {
			ScheduledEnemies = null;
		}
	}

	/// <summary>
	/// Bucket i begins half a spawn distance past the previous bucket's end. With from 30,
	/// exclusion 200, spawnDistance 100 and bucketSize 200, bucket 0 starts at 280 and bucket 1 at
	/// 530.
	/// </summary>
	private int getStartDistance(int start, int exclusion, int spawnDistance, int bucketSize, int i) {
		int halfSpawnDistance = spawnDistance / 2;
		return start + exclusion + halfSpawnDistance + i * (bucketSize + halfSpawnDistance);
	}

	private int getEndDistance(int start, int exclusion, int spawnDistance, int bucketSize, int i) {
		int halfSpawnDistance = spawnDistance / 2;
		// Each bucket is bucketSize minus half the spawn distance wide. In the same example,
		// bucket 0 ends at 430, leaving a gap of spawnDistance (100) before bucket 1 starts at
		// 530.
		return start + exclusion + (i+1) * (bucketSize + halfSpawnDistance) - halfSpawnDistance;
	}
	/// <summary>
	/// Counts how many combined bucket widths fit between the offset start and the farthest friend,
	/// plus one. Example: maxDistance 1000 gives 770 / 250 + 1 = 4.
	/// </summary>
	private int getNumScheduledEnemies(int start, int exclusion, int spawnDistance, int bucketSize, int maxDistance) {
		int halfSpawnDistance = spawnDistance / 2;
		int combinedBucketSize = bucketSize + halfSpawnDistance;
		int deadZone = maxDistance - start - exclusion;
		Debug.LogFormat(
				"Start: {0}, Exclusion: {1}, SpawnDistance: {2}, BucketSize: {3}, MaxDistance: {4}, Total: {5}",
				start, exclusion, spawnDistance, bucketSize, maxDistance, (deadZone / combinedBucketSize) + 1);
		return deadZone / combinedBucketSize + 1;
	}
}

public class SpawnPoint : MonoBehaviour {}
