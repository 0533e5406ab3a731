/*
 * Holds one mission goal of a set and its progress. Process decides when the goal is met,
 * measuring Passed missions from MissionManager's run or set-wide counters and checking the
 * constraints. MissionManager turns met missions into completion transactions, and BreakStreak
 * moves the point that streak missions measure from.
 */
using System;

public enum MissionType
{
	Always,
	Never,
	Passed,
	UpgradeLevel
}

public class Mission
{
	/// <summary>
	/// A 1-based set number; measure reads set Set - 1.
	/// </summary>
	public int Set;
	public int Index;
	public MissionType Type;
	public Price? SkipCost;
	public Variable Variable;
	public Constraint[] Constraints;
	public bool AnimationPlayed { get; set; }
	public bool RateCalled { get; set; }
	public bool Accomplished { get { return accomplished; } }
	// Met during play, waiting for MissionManager to commit it
	public bool Met { get { return met; } }

	private bool accomplished;
	private bool met;
	private bool streakBroken;
	/// <summary>
	/// The measured value when the streak last broke; progress counts from here.
	/// </summary>
	private int streakBase;

	public Mission(int set, int index, MissionType type, Price? skipCost, Variable variable, Constraint[] constraints)
	{
		Set = set;
		Index = index;
		Type = type;
		SkipCost = skipCost;
		Variable = variable;
		Constraints = constraints ?? new Constraint[0];
	}

	public string Description
	{
		get
		{
			// The text comes from the translated term Missions/<variable type>, or the mission
			// type when there is no variable. In it, {0} is the quantity and {1} is the item's
			// translated name when one is found.
			int quantity = Variable.VariableParamInt;
			string term = "Missions/" + (Variable.Type != VariableType.None ? Variable.Type.ToString() : Type.ToString());
			string name = Variable.VariableParamString;
			if (!string.IsNullOrEmpty(name))
			{
				Item item = GameData.GetItem(name);
				name = item != null ? Translate.Text(item.Name) : name;
			}
			return string.Format(Translate.Text(term, quantity), quantity, name);
		}
	}

	public void SetAccomplished(bool accomplished)
	{
		this.accomplished = accomplished;
	}

	/// <summary>
	/// Marking it both met and accomplished makes Process ignore it from then on.
	/// </summary>
	public void Skip()
	{
		met = true;
		accomplished = true;
	}

	public Constraint GetConstraint(ConstraintType type)
	{
		return Array.Find(Constraints, c => c.Type == type);
	}

	// Called at the start of a run and when a streak breaks
	public void BreakStreak(ConstraintType type, string weaponId = null)
	{
		Constraint constraint = GetConstraint(type);
		// A WeaponStreak breaks only for a weapon other than its own; any other streak type breaks
		// whenever the mission has it.
		if (constraint != null && (type != ConstraintType.WeaponStreak || constraint.ConstraintParamString != weaponId))
		{
			streakBroken = true;
		}
	}

	public void Process(int distance, int time, int kills, int bruteKills)
	{
		if (accomplished || met)
			return;

		// Never has no case here, so it is never met.
		switch (Type)
		{
			case MissionType.Always:
				met = true;
				break;
			case MissionType.UpgradeLevel:
				met = itemLevel() >= Variable.VariableParamInt;
				break;
			case MissionType.Passed:
				int value = measure(distance, time, kills, bruteKills);
				if (streakBroken)
				{
					streakBroken = false;
					streakBase = value;
				}
				// For example, a need of 5 with a streak broken at 12 kills is met at 17 kills,
				// provided the constraints hold.
				met = value - streakBase >= Variable.VariableParamInt && constraintsMet(distance, time);
				break;
		}
	}

	private bool constraintsMet(int distance, int time)
	{
		foreach (Constraint constraint in Constraints)
		{
			switch (constraint.Type)
			{
				case ConstraintType.WeaponTypes:
					// KillWeapons counts distinct weapons that have scored a kill this run.
					if (MissionManager.KillWeapons < constraint.ConstraintParamInt)
						return false;
					break;
				case ConstraintType.WithinTime:
					if (time > constraint.ConstraintParamInt)
						return false;
					break;
				case ConstraintType.WithinDistance:
					if (distance > constraint.ConstraintParamInt)
						return false;
					break;
			}
		}
		return true;
	}

	private int measure(int distance, int time, int kills, int bruteKills)
	{
		MissionSet set = MissionManager.GetMissionSet(Set - 1);
		Constraint weapon = GetConstraint(ConstraintType.Weapon);
		// Mission-wide variables add the set's totals from earlier runs to this run's numbers.
		switch (Variable.Type)
		{
			case VariableType.MissionDistance:
				return set.TotalDistance + distance;
			case VariableType.MissionTime:
				return set.TotalTime + time;
			case VariableType.Distance:
				return distance;
			case VariableType.Time:
				return time;
			case VariableType.MissionDeadites:
				// A Weapon constraint replaces the count with that weapon's tally for this run.
				return weapon != null ? MissionManager.Tally("Kill" + weapon.ConstraintParamString) : set.TotalKills + kills;
			case VariableType.Deadites:
				return weapon != null ? MissionManager.Tally("Kill" + weapon.ConstraintParamString) : kills;
			case VariableType.MissionBruteDeadites:
				return weapon != null ? MissionManager.Tally("Brute" + weapon.ConstraintParamString) : set.TotalBruteKills + bruteKills;
			case VariableType.BruteDeadites:
				return weapon != null ? MissionManager.Tally("Brute" + weapon.ConstraintParamString) : bruteKills;
			case VariableType.CharmTypes:
				if (!string.IsNullOrEmpty(Variable.VariableParamString))
					return MissionManager.Tally(Variable.VariableParamString);
				// An empty item name falls through to the general CharmTypes counter.
				break;
			case VariableType.Item:
				return itemLevel();
		}
		// Every other type reads MissionManager's per-run counter.
		return MissionManager.Count(Variable.Type);
	}

	private int itemLevel()
	{
		Item item = GameData.GetItem(Variable.VariableParamString);
		return item != null ? item.CurrentLevel : 0;
	}
}
