/*
 * Tracks mission progress for the active set, which is the first set whose reward is still
 * uncollected. Start resets the per-run counters, tallies and streaks, and the Notify methods feed
 * them during play. Process has the set evaluate its missions and commits the newly met ones in
 * one transaction. Stop processes a last time and adds the run into the set's totals.
 * CurrentMissionSet moves with Next/Previous and may differ from the active set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class MissionManager
{
	public static event Action OnMissionChanged;
	public static int CurrentMissionSet { get; private set; }

	private static List<MissionSet> sets = new List<MissionSet>();
	/// <summary>
	/// The index of the set whose missions are tracked; it is -1 while there are no sets.
	/// </summary>
	private static int active = -1;
	private static RunningGameState state;
	private static bool processing;
	/// <summary>
	/// One counter per VariableType, indexed by the enum's value.
	/// </summary>
	private static int[] counts = new int[Enum.GetValues(typeof(VariableType)).Length];
	/// <summary>
	/// Per-run counts keyed by "Kill" or "Brute" plus a weapon id, or by a charm's item id.
	/// </summary>
	private static Dictionary<string, int> tally = new Dictionary<string, int>();
	/// <summary>
	/// Kind keys already counted this run, so each kind is counted once.
	/// </summary>
	private static HashSet<string> kinds = new HashSet<string>();
	private static readonly ConstraintType[] streaks = { ConstraintType.NoKillStreak, ConstraintType.NoReviveStreak, ConstraintType.NoDamageStreak, ConstraintType.WeaponStreak };

	public static MissionSet CurrentSet { get { return GetMissionSet(CurrentMissionSet); } }
	public static int MissionSetCount { get { return sets.Count; } }
	public static bool ComingSoon { get { return sets.Count > 0 && sets[sets.Count - 1].RewardCollected; } }
	public static bool RewardAvailable { get { MissionSet set = GetMissionSet(active); return set != null && set.IsComplete && !set.RewardCollected; } }
	public static int KillWeapons { get { return tally.Keys.Count(k => k.StartsWith("Kill")); } }

	public static void Populate(List<MissionSet> missionSets)
	{
		sets = missionSets;
		ActivateCurrentMission();
	}

	public static MissionSet GetMissionSet(int index)
	{
		return index >= 0 && index < sets.Count ? sets[index] : null;
	}

	public static void NextMissionSet()
	{
		CurrentMissionSet = Mathf.Min(CurrentMissionSet + 1, sets.Count - 1);
	}

	public static void PreviousMissionSet()
	{
		CurrentMissionSet = Mathf.Max(CurrentMissionSet - 1, 0);
	}

	public static bool CurrentMissionIsActiveMission()
	{
		return CurrentMissionSet == active;
	}

	public static void ActivateCurrentMission()
	{
		// With rewards collected for sets 0 and 1 of 4, set 2 becomes active; with all of them
		// collected, the last set stays active; with no sets, active is -1 and browsing sits at 0.
		int index = sets.FindIndex(s => !s.RewardCollected);
		if (index < 0)
			index = sets.Count - 1;
		CurrentMissionSet = Mathf.Max(index, 0);
		if (index != active)
		{
			active = index;
			if (OnMissionChanged != null)
				OnMissionChanged();
		}
	}

	public static void Start(RunningGameState runState)
	{
		state = runState;
		// The Rate counter carries over into the new run, and every other counter restarts at
		// zero.
		int rated = Count(VariableType.Rate);
		counts = new int[counts.Length];
		counts[(int)VariableType.Rate] = rated;
		tally.Clear();
		kinds.Clear();
		// Breaking every streak makes each streak mission measure from this run's starting values.
		foreach (ConstraintType type in streaks)
			breakStreak(type);
	}

	public static void AnalyticsStart()
	{
		MissionSet set = GetMissionSet(active);
		if (set == null)
			return;
		AnalyticsManager.LogMissionStarted(set.Set);
		foreach (Mission mission in set.Missions)
		{
			if (!mission.Accomplished)
				AnalyticsManager.LogObjectiveStarted(set.Set, mission.Index);
		}
	}

	public static void Stop(bool restarted)
	{
		MissionSet set = GetMissionSet(active);
		if (set == null || state == null)
			return;
		// Processing must come before the totals are added, because mission-wide measures add the
		// run's numbers to those totals and would count this run twice.
		Process();
		// Taken before the totals change: the earlier runs' time plus this run's time.
		int time = missionTime();
		set.TotalDistance += state.Distance;
		set.TotalTime += state.GameTime;
		set.TotalKills += state.GameKills;
		set.TotalBruteKills += state.BruteGameKills;
		set.TotalBlood += state.Blooddrops;
		if (!set.IsComplete)
		{
			foreach (Mission mission in set.Missions)
			{
				if (!mission.Accomplished)
					AnalyticsManager.LogObjectiveFailed(set.Set, mission.Index, time);
			}
			AnalyticsManager.LogMissionFailed(set.Set);
		}
		// With the state cleared, later Process calls use zero run values.
		state = null;
	}

	public static void Process(bool ignoreAlways = false)
	{
		MissionSet set = GetMissionSet(active);
		if (set == null || processing)
			return;
		// A call made while this one is running returns at once.
		processing = true;
		if (state != null)
			set.Process(state.Distance, state.GameTime, state.GameKills, state.BruteGameKills, ignoreAlways);
		else
			set.Process(0, 0, 0, 0, ignoreAlways);
		// The transaction is made only when a mission is newly met, and every newly met mission
		// goes into it.
		GameTransaction transaction = null;
		foreach (Mission mission in set.Missions)
		{
			if (mission.Met && !mission.Accomplished)
			{
				if (transaction == null)
					transaction = new GameTransaction("ObjectiveComplete");
				transaction.ObjectiveCompleteStatus(set.Set, mission.Index, true, missionTime());
			}
		}
		if (transaction != null)
			transaction.Execute(true);
		processing = false;
	}

	public static bool TimedMission()
	{
		return timedMission() != null;
	}

	public static int MissionTime()
	{
		Mission mission = timedMission();
		if (mission == null)
			return 0;
		int time = state != null ? state.GameTime : 0;
		Constraint limit = mission.GetConstraint(ConstraintType.WithinTime);
		// With a time limit it returns what is left: a limit of 120 and a game time of 45 give 75,
		// and the result never goes below 0.
		if (limit != null)
			return Mathf.Max(0, limit.ConstraintParamInt - time);
		// Without a limit it returns elapsed time, including earlier runs for MissionTime goals.
		return mission.Variable.Type == VariableType.MissionTime ? GetMissionSet(active).TotalTime + time : time;
	}

	public static void SkipMission(Mission mission, Action<bool> callback)
	{
		GameTransaction transaction = new GameTransaction("SkipMission", mission.SkipCost);
		transaction.ObjectiveCompleteStatus(mission.Set, mission.Index, true, missionTime());
		transaction.Execute(true, callback);
	}

	public static int Count(VariableType type)
	{
		return counts[(int)type];
	}

	public static int Tally(string key)
	{
		int value;
		tally.TryGetValue(key, out value);
		return value;
	}

	public static void NotifyKill(string weaponId, bool isBrute, DamageType cause)
	{
		// Run counters change only during a run, while the per-weapon tallies always change.
		if (state != null)
		{
			state.GameKills++;
			if (isBrute)
				state.BruteGameKills++;
		}
		tally["Kill" + weaponId] = Tally("Kill" + weaponId) + 1;
		if (isBrute)
			tally["Brute" + weaponId] = Tally("Brute" + weaponId) + 1;
		breakStreak(ConstraintType.NoKillStreak);
		// This breaks weapon streaks bound to any other weapon.
		breakStreak(ConstraintType.WeaponStreak, weaponId);
	}

	public static void NotifyBloodPickup(int amount)
	{
		count(VariableType.Blood, amount);
	}

	public static void NotifyAmmoPickup(int ammoType)
	{
		// The ammo type number serves as the kind name.
		count(VariableType.AmmoPickups, 1, VariableType.AmmoPickupTypes, ammoType.ToString());
	}

	public static void NotifyWeaponPickup(string weaponId)
	{
		count(VariableType.WeaponPickups, 1, VariableType.WeaponPickupTypes, weaponId);
	}

	public static void NotifyHealthPickup()
	{
		count(VariableType.HealthPickups, 1);
	}

	public static void NotifySpellPickup()
	{
		count(VariableType.SpellPickups, 1);
	}

	public static void NotifyCharm(string itemId)
	{
		count(VariableType.Charms, 1, VariableType.CharmTypes, itemId);
		// The charm's own tally feeds CharmTypes missions that name it.
		tally[itemId] = Tally(itemId) + 1;
		Tutorials.BoostTutorial3Done();
	}

	public static void NotifyDamage(int damage)
	{
		count(VariableType.Damage, damage);
		breakStreak(ConstraintType.NoDamageStreak);
	}

	public static void NotifyRevive()
	{
		count(VariableType.Revives, 1);
		breakStreak(ConstraintType.NoReviveStreak);
	}

	public static void NotifyWitchKill()
	{
		count(VariableType.WitchKills, 1);
	}

	public static void NotifyRate(bool rated)
	{
		if (rated)
		{
			count(VariableType.Rate, 1);
			// It is processed straight away, so a rate mission can complete outside a run.
			Process();
		}
	}

	private static void count(VariableType type, int amount, VariableType kindType = VariableType.None, string kind = null)
	{
		counts[(int)type] += amount;
		// Picking up weapon W twice adds 2 to WeaponPickups but only 1 to WeaponPickupTypes, since
		// the key joins the kind type's name and the kind.
		if (kind != null && kinds.Add(kindType + kind))
			counts[(int)kindType]++;
	}

	private static void breakStreak(ConstraintType type, string weaponId = null)
	{
		MissionSet set = GetMissionSet(active);
		if (set == null)
			return;
		foreach (Mission mission in set.Missions)
			mission.BreakStreak(type, weaponId);
	}

	private static Mission timedMission()
	{
		MissionSet set = GetMissionSet(active);
		if (set == null)
			return null;
		// Finds the first unaccomplished mission with a time variable or a time limit; MissionTime
		// reads it.
		return Array.Find(set.Missions, m => !m.Accomplished && (m.Variable.Type == VariableType.Time || m.Variable.Type == VariableType.MissionTime || m.GetConstraint(ConstraintType.WithinTime) != null));
	}

	private static int missionTime()
	{
		MissionSet set = GetMissionSet(active);
		return (set != null ? set.TotalTime : 0) + (state != null ? state.GameTime : 0);
	}
}
