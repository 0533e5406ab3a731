/*
 * Covers single-mission sets that are driven through MissionManager notifications and
 * MissionSet.Process, checking Met after each processing step, and then mission types, item levels
 * and ratings. Each test passes its sets to World.WithMissions, which swaps them into
 * MissionManager and restores the player's sets afterwards. MissionManager.Start is called before
 * any notification, and again when a test expects counts to be read back. Run values are handed to
 * Process directly, while the events go through the Notify methods.
 */
using System;
using System.Linq;
using Xunit;

public class MissionTests
{
	// variable "Type quantity [item]"; constraint "Type value"; steps: events b blood, pX weapon WP_X
	// picked up, aN ammo type N, s spell, h health, r revive, cX charm LC_X, kX / uX kill / brute kill
	// with WP_X, w witch, g one damage; run values D distance, T time, K kills, U brute kills; then
	// "." processes, "-" processes and expects the mission unmet, "+" met. The set's totals are all 1.
	[Theory]
	[InlineData("MissionDistance 3", "", "D1 - D2 +")]
	[InlineData("MissionTime 3", "", "T1 - T2 +")]
	[InlineData("Distance 3", "", "D2 - D3 +")]
	[InlineData("Time 3", "", "T2 - T3 +")]
	[InlineData("Blood 3", "", "b b - b +")]
	[InlineData("WeaponPickups 3", "", "pA pA - pB +")]
	[InlineData("AmmoPickups 3", "", "a1 a1 - a2 +")]
	[InlineData("SpellPickups 2", "", "s - s +")]
	[InlineData("HealthPickups 2", "", "h - h +")]
	[InlineData("WeaponPickupTypes 2", "", "pA pA - pB +")]
	[InlineData("AmmoPickupTypes 2", "", "a1 a1 - a2 +")]
	[InlineData("Revives 2", "", "r - r +")]
	[InlineData("Charms 2", "", "cA - cA +")]
	[InlineData("CharmTypes 2", "", "cA cA - cB +")]
	[InlineData("CharmTypes 2 LC_A", "", "cA cB - cA +")]
	[InlineData("MissionDeadites 3", "", "K1 - K2 +")]
	[InlineData("Deadites 3", "", "K2 - K3 +")]
	[InlineData("MissionBruteDeadites 3", "", "U1 - U2 +")]
	[InlineData("BruteDeadites 3", "", "U2 - U3 +")]
	[InlineData("WitchKills 2", "", "w - w +")]
	[InlineData("Damage 3", "", "g g - g +")]
	[InlineData("Deadites 2", "Weapon WP_A", "kB kB K2 - kA kA K4 +")]
	[InlineData("BruteDeadites 1", "Weapon WP_A", "uB U1 - uA U2 +")]
	[InlineData("Deadites 2", "WeaponStreak WP_A", ". kA kB K2 - kA kA K4 +")]
	[InlineData("Deadites 2", "WeaponTypes 2", "kA kA K2 - kB K3 +")]
	[InlineData("Distance 10", "NoKillStreak 0", ". kA D12 - D22 +")]
	[InlineData("Distance 10", "NoReviveStreak 0", ". r D12 - D22 +")]
	[InlineData("Distance 10", "NoDamageStreak 0", ". g D12 - D22 +")]
	[InlineData("Distance 10", "WithinTime 10", "D10 T11 - T10 +")]
	[InlineData("Deadites 2", "WithinDistance 10", "K2 D11 - D10 +")]
	public void MissionIsMetOnlyWhenItsVariableAndConstraintAre(string variable, string constraint, string steps)
	{
		string[] v = variable.Split(' '), c = constraint.Split(' ');
		int parsed;
		// The int falls back to 0 for named parameters, and the string is always set: "Weapon
		// WP_A" gives 0 and "WP_A", and "WithinTime 10" gives 10 and "10".
		var constraints = constraint == "" ? null : new[] { new Constraint { Type = Enum.Parse<ConstraintType>(c[0]), ConstraintParamInt = int.TryParse(c[1], out parsed) ? parsed : 0, ConstraintParamString = c[1] } };
		// The string parameter exists only when there is a third word, as in "CharmTypes 2 LC_A".
		var mission = new Mission(1, 1, MissionType.Passed, null, new Variable { Type = Enum.Parse<VariableType>(v[0]), VariableParamInt = int.Parse(v[1]), VariableParamString = v.Length > 2 ? v[2] : null }, constraints);
		var set = new MissionSet { Set = 1, Missions = new[] { mission }, TotalDistance = 1, TotalTime = 1, TotalKills = 1, TotalBruteKills = 1 };
		World.WithMissions(() =>
		{
			MissionManager.Start(null);
			// Run values are overwritten, not added, so "D1 - D2 +" processes with distance 1 and
			// then 2. The Mission* rows are expected to be met one unit sooner than the per-run
			// rows, for example MissionDistance 3 at D2 but Distance 3 at D3.
			int distance = 0, time = 0, kills = 0, brutes = 0;
			foreach (string step in steps.Split(' '))
			{
				// The first character picks the step and the rest is its argument; for ".", "-"
				// and "+" it is empty.
				string arg = step.Substring(1);
				// Letter arguments such as "A" give 0, and only the ammo, D, T, K and U steps use
				// n.
				int n = int.TryParse(arg, out parsed) ? parsed : 0;
				switch (step[0])
				{
					case 'b': MissionManager.NotifyBloodPickup(1); break;
					case 'p': MissionManager.NotifyWeaponPickup("WP_" + arg); break;
					case 'a': MissionManager.NotifyAmmoPickup(n); break;
					case 's': MissionManager.NotifySpellPickup(); break;
					case 'h': MissionManager.NotifyHealthPickup(); break;
					case 'r': MissionManager.NotifyRevive(); break;
					case 'c': MissionManager.NotifyCharm("LC_" + arg); break;
					// The bool is false for a plain kill and true for a brute kill, and every kill
					// in this test is melee.
					case 'k': MissionManager.NotifyKill("WP_" + arg, false, DamageType.Melee); break;
					case 'u': MissionManager.NotifyKill("WP_" + arg, true, DamageType.Melee); break;
					case 'w': MissionManager.NotifyWitchKill(); break;
					case 'g': MissionManager.NotifyDamage(1); break;
					case 'D': distance = n; break;
					case 'T': time = n; break;
					case 'K': kills = n; break;
					case 'U': brutes = n; break;
					// Every character without its own case lands here, so "." also processes.
					default:
						set.Process(distance, time, kills, brutes, false);
						// A "." step only processes and checks nothing. The message names the
						// failing step and the whole sequence.
						Assert.True(step == "." || mission.Met == (step == "+"), step + " at " + steps);
						break;
				}
			}
		}, set);
	}

	[Fact]
	public void MissionTypesItemLevelsAndRatingAreMet()
	{
		World.Reload(true);
		Item cutter = GameData.GetItem("WP_BOXCUTTER");
		// The baseline is read first, so mission 5 needs exactly one rating more than the player
		// already has.
		int rated = MissionManager.Count(VariableType.Rate);
		// Level 2 of the box cutter serves both the UpgradeLevel and the Passed item missions.
		var item = new Variable { Type = VariableType.Item, VariableParamInt = 2, VariableParamString = cutter.Id };
		var missions = new[]
		{
			new Mission(1, 1, MissionType.Always, null, new Variable(), null),
			new Mission(1, 2, MissionType.Never, null, new Variable(), null),
			new Mission(1, 3, MissionType.UpgradeLevel, null, item, null),
			new Mission(1, 4, MissionType.Passed, null, item, null),
			new Mission(1, 5, MissionType.Passed, null, new Variable { Type = VariableType.Rate, VariableParamInt = rated + 1 }, null)
		};
		var set = new MissionSet { Set = 1, Missions = missions };
		World.WithMissions(() =>
		{
			MissionManager.Start(null);
			// Even the Always mission is not met after this first call with true.
			set.Process(0, 0, 0, 0, true);
			Assert.DoesNotContain(missions, m => m.Met);
			// Raising the level meets missions 3 and 4, and the Always mission is met on the next
			// Process.
			cutter.CurrentLevel = 2;
			MissionManager.NotifyRate(false);
			set.Process(0, 0, 0, 0, false);
			Assert.Equal(new[] { true, false, true, true, false }, missions.Select(m => m.Met));
			// a rating counts, is processed at once and is kept into the next run
			MissionManager.NotifyRate(true);
			// These assertions read Accomplished rather than Met, with no Process call in between.
			Assert.Equal(new[] { true, false, true, true, true }, missions.Select(m => m.Accomplished));
			// Waits up to 500 frames until no durable GameSparks requests remain queued, before
			// Start reads the counts again.
			World.Run(() => GameSparks.Core.GS.DurableQueueCount == 0);
			MissionManager.Start(null);
			Assert.Equal(rated + 1, MissionManager.Count(VariableType.Rate));
		}, set);
		// Restores the shared item level for later tests.
		cutter.CurrentLevel = 1;
	}
}
