/*
 * Holds the gameplay rules for the current mission set and hands them to the level and spawners
 * through static getters. Initialise stores the per-mission, per-rank change lists. Reset then
 * picks the list for the current mission, restores base values and sizes the per-rank arrays.
 * Progress advances the current rank and rebuilds a lookahead window: slot 0 of each per-rank
 * array describes the current rank and slot i the rank i steps ahead, while the single-valued
 * settings change only when their rank is reached. Initialise must run before Reset, and Reset
 * before any per-rank getter.
 */
using System;
using System.Linq;
using System.Collections.Generic;

/**
 * Class used to apply a gameplay config to the game.
 * i.e. "set the rules/gravity."
 **/
public static class Gameplay
{
	/// <summary>
	/// Mission number to rank number to the changes that take effect at that rank; ranks with no
	/// entry keep the preceding values.
	/// </summary>
	private static Dictionary<int, Dictionary<int, List<GameplayChange>>> configuration;

	private static List<int> missions;
	private static List<List<int>> ranks;

	private static int[] deaditeTypes;
	private static Range deaditeCount;
	private static Range deaditeSpeed;
	private static Range deaditeAggressiveness;
	private static float speedMultiplier;
	private static float speedOffset;
	private static bool urgentMusic;
	private static WaterType water;
	private static string[] environment;
	private static Range[] blooddropRange;
	private static Range[] weaponChance;
	private static Range[] ammoChance;
	private static Range[] healthChance;
	private static Range[] spellpieceChance;

	public static int[] DeaditeTypes() { return deaditeTypes; }
	public static Range DeaditeCount() { return deaditeCount; }
	public static Range DeaditeSpeed() { return deaditeSpeed; }
	public static Range DeaditeAggressiveness() { return deaditeAggressiveness; }
	public static float SpeedMultiplier() { return speedMultiplier; }
	/// <summary>
	/// Returns the offset once and clears it, so a SpeedChange is consumed by the first caller
	/// after its rank is reached, and later calls get 0.
	/// </summary>
	public static float SpeedOffset() { float value = speedOffset; speedOffset = 0.0f; return value; }
	public static bool UrgentMusic() { return urgentMusic; }
	public static WaterType Water() { return water; }
	/// <summary>
	/// Before the first Reset the array is null and an empty name is returned; the other per-rank
	/// getters have no such guard and need rank below the count given to Reset.
	/// </summary>
	public static string Environment(int rank) { return (environment != null) ? environment[rank] : string.Empty; }
	public static Range BlooddropRange(int rank) { return blooddropRange[rank]; }
	public static Range WeaponChance(int rank) { return weaponChance[rank]; }
	public static Range AmmoChance(int rank) { return ammoChance[rank]; }
	public static Range HealthChance(int rank) { return healthChance[rank]; }
	public static Range SpellpieceChance(int rank) { return spellpieceChance[rank]; }

	public static void Initialise(Dictionary<int, Dictionary<int,List<GameplayChange>>> config)
	{
		configuration = config;

		missions = configuration.Keys.OrderBy(i => i).ToList();
		ranks = new List<List<int>>(missions.Count);
		foreach (int mission in missions)
			ranks.Add(configuration[mission].Keys.OrderBy(i => i).ToList());
	}

	private static int numRanks;
	private static int currentRank;
	private static List<List<GameplayChange>> changesForRank;
	/// <summary>
	/// rankCount sets the lookahead window size: every per-rank array gets that many slots, and
	/// Progress fills slots 1 to rankCount-1 from the ranks ahead.
	/// </summary>
	public static void Reset(int rankCount)
	{
		numRanks = rankCount;
		currentRank = -1;

		// reset properties
		deaditeTypes = new int[4];
		environment = new string[numRanks];
		blooddropRange = new Range[numRanks];
		weaponChance = new Range[numRanks];
		ammoChance = new Range[numRanks];
		healthChance = new Range[numRanks];
		spellpieceChance = new Range[numRanks];

		// base values
		deaditeTypes[0] = 1;  // basic
		deaditeTypes[1] = 1;  // quick
		deaditeTypes[2] = 0;  // ninja
		deaditeTypes[3] = 0;  // warrior

		deaditeCount = Range.Zero;
		deaditeSpeed = Range.Identity;
		deaditeAggressiveness = Range.Identity;
		speedMultiplier = 1.0f;
		speedOffset = 0.0f;
		urgentMusic = false;
		water = WaterType.None;

		// get current changes for missionset
		int mission = MissionManager.CurrentMissionSet + 1;
		// Scanning the ascending keys from the back picks the largest mission key not above the
		// current set plus one; e.g. keys 1, 3, 6 with set index 3 give mission 4, which uses key
		// 3.
		for(int i=missions.Count-1; i>=0; --i)
		{
			if(mission >= missions[i])
			{
				// get current changes for mission
				List<int> indices = configuration[missions[i]].OrderBy(p => p.Key).Select(p => p.Key).ToList();
				List<List<GameplayChange>> currentChanges = configuration[missions[i]].OrderBy(p => p.Key).Select(p => p.Value).ToList();

				// store changes per rank for quick access during the missions
				int maxIndex = indices.Last()+1;
				// Rank numbers become list indices, with null for ranks that have no changes; e.g.
				// keys 0, 2, 5 give a list of six with nulls at 1, 3 and 4.
				changesForRank = new List<List<GameplayChange>>(maxIndex);
				for(int j=0; j<maxIndex; ++j)
					changesForRank.Add(null);
				for(int j=0; j<indices.Count; ++j)
					changesForRank[indices[j]] = currentChanges[j];
				break;
			}
		}

		// initialise state
		Progress(1);
	}

	/// <summary>
	/// Each passed rank is applied in order into slot 0 without resetting it, so slot 0 accumulates
	/// the latest value of every setting up to the current rank. A count of zero or less advances
	/// nothing but still rebuilds the window.
	/// </summary>
	public static void Progress(int ranks)
	{
		// apply absolute changes
		int newRank = currentRank + ranks;
		while(currentRank < newRank)
		{
			currentRank++;

			// move changes
			if(currentRank < changesForRank.Count && changesForRank[currentRank] != null)
				applyChanges(0, changesForRank[currentRank]);
		}

		// apply relative changes
		for(int i=1; i<numRanks; ++i)
		{
			// get changes from X in the future (i.e. ranks that are hooked up to current rank)
			List<GameplayChange> changes = null;
			// Slot i starts as a copy of slot i-1 and takes rank currentRank+i's changes on top;
			// e.g. at rank 2 with an environment change only at rank 4, slots 0 and 1 keep the
			// current environment and slot 2 gets the new one. Ranks past the configured ones pass
			// null and only copy.
			if(currentRank+i < changesForRank.Count)
				changes = changesForRank[currentRank + i];

			// apply changes
			applyChanges(i, changes);
		}
	}

	/// <summary>
	/// rank is a window slot, not an absolute rank. Changes are matched on the exact runtime type
	/// name, so a subclass of one of these types matches neither switch.
	/// </summary>
	private static void applyChanges(int rank, List<GameplayChange> changes)
	{
		if(rank > 0)
		{
			// copy previous value as our starting point
			environment[rank] = environment[rank-1];
			blooddropRange[rank] = blooddropRange[rank-1];
			weaponChance[rank] = weaponChance[rank-1];
			ammoChance[rank] = ammoChance[rank-1];
			healthChance[rank] = healthChance[rank-1];
			spellpieceChance[rank] = spellpieceChance[rank-1];
		}

		if(changes != null)
		{
			foreach(GameplayChange change in changes)
			{
				string t = change.GetType().Name;

				// first rank specific values that don't move
				if(rank == 0)
				{
					// Single-valued settings are only taken when applying the reached rank; the
					// same changes seen through lookahead slots leave them untouched.
					switch(t)
					{
						case "DeaditeTypesChange":
							DeaditeTypesChange dtc = change as DeaditeTypesChange;
							deaditeTypes[0] = dtc.DeaditeTypes[0];
							deaditeTypes[1] = dtc.DeaditeTypes[1];
							deaditeTypes[2] = dtc.DeaditeTypes[2];
							deaditeTypes[3] = dtc.DeaditeTypes[3];
							break;
						case "DeaditeCountChange":
							DeaditeCountChange dcc = change as DeaditeCountChange;
							deaditeCount = dcc.DeaditeCount;
							break;
						case "DeaditeSpeedChange":
							DeaditeSpeedChange dsc = change as DeaditeSpeedChange;
							deaditeSpeed = dsc.DeaditeSpeed;
							break;
						case "DeaditeAggressivenessChange":
							DeaditeAggressivenessChange dac = change as DeaditeAggressivenessChange;
							deaditeAggressiveness = dac.DeaditeAggressiveness;
							break;
						case "SpeedMultiplierChange":
							SpeedMultiplierChange smc = change as SpeedMultiplierChange;
							speedMultiplier = smc.SpeedMultiplier;
							break;
						case "SpeedChange":
							SpeedChange sc = change as SpeedChange;
							speedOffset = sc.SpeedOffset;
							break;
						case "UrgentMusicChange":
							UrgentMusicChange umc = change as UrgentMusicChange;
							urgentMusic = umc.UrgentMusic;
							break;
						case "WaterTypeChange":
							WaterTypeChange wtc = change as WaterTypeChange;
							water = wtc.Type;
							break;
					}
				}

				// both relative and absolute values
				switch(t)
				{
					case "EnvironmentChange":
						EnvironmentChange ec = change as EnvironmentChange;
						environment[rank] = ec.Name;
						break;
					case "BlooddropRangeChange":
						BlooddropRangeChange brc = change as BlooddropRangeChange;
						blooddropRange[rank] = brc.BlooddropRange;
						break;
					case "WeaponChanceChange":
						WeaponChanceChange wpc = change as WeaponChanceChange;
						weaponChance[rank] = wpc.WeaponChance;
						break;
					case "AmmoChanceChange":
						AmmoChanceChange ac = change as AmmoChanceChange;
						ammoChance[rank] = ac.AmmoChance;
						break;
					case "HealthChanceChange":
						HealthChanceChange hcc = change as HealthChanceChange;
						healthChance[rank] = hcc.HealthChance;
						break;
					case "SpellpieceChanceChange":
						SpellpieceChanceChange spc = change as SpellpieceChanceChange;
						spellpieceChance[rank] = spc.SpellpieceChance;
						break;
				}
			}
		}
	}

	private static void printState()
	{
	}
}
