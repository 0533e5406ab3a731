/*
 * Plays runs from the cabin door in the built game and compares the HUD values that successive
 * screen commands print: distance, kills, blood, ammo, charm badges, the death hint and the
 * dialogs shown on death. value reads the number after a label, repeat builds a repeated block of
 * commands, and CabinTests.Screens splits the output so that tests can compare screens in order.
 * Some tests first seed a mission-2 player with items through Scripts.Seeded.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

// jobs 8-17: a run from the cabin door to death, pause and revive
public class RunningTests
{
	const string Door = Scripts.Cabin + "; tap DoorTrigger";

	/// <summary>
	/// The \b stops a label such as Distance from matching inside SurvivalDistance or
	/// TotalDistance. Only the first match is used, and a missing label leaves an empty group that
	/// int.Parse rejects.
	/// </summary>
	static int value(string screen, string label)
	{
		return int.Parse(Regex.Match(screen, @"\b" + label + @"=""(\d+)").Groups[1].Value);
	}

	static string repeat(int times, string commands)
	{
		// Each copy starts with "; " so the result can be appended straight to a script. For
		// example, repeat(2, "wait 1") gives "; wait 1; wait 1", and zero times gives "".
		return string.Concat(Enumerable.Repeat("; " + commands, times));
	}

	[Fact]
	public void DoorCountsDownThenTheRunStarts()
	{
		// At 1 s the door countdown is still running: the state is already Started, but there is
		// no pause button and no distance. By 6 s the game HUD is up, and 1 s later the distance
		// has grown.
		List<string> s = CabinTests.Screens(Play.Run(Door + "; wait 1; screen; wait 5; screen; wait 1; screen"));
		Assert.Contains("state: Started", s[0]);
		Assert.DoesNotContain("PauseButton", s[0]);
		Assert.DoesNotContain(" Distance=", s[0]);
		Assert.Equal("GameHUD", CabinTests.Top(s[1]));
		Assert.Contains("PauseButton", s[1]);
		Assert.True(value(s[2], "Distance") > value(s[1], "Distance"));
	}

	[Fact]
	public void RunningGrowsDistanceBeyondTheFirstTiles()
	{
		// a drag of a tenth of the screen steers the runner aside, and he still runs ahead
		List<string> s = CabinTests.Screens(Play.Run(Door + "; wait 3; drag TouchPad 100 0" + repeat(15, "tap SwipePad; wait 1; tap SwipePad; wait 1; screen")));
		List<int> distances = s.Select(x => value(x, "Distance")).ToList();
		// Every pair of consecutive screens must show a distance that never goes down.
		Assert.True(distances.Zip(distances.Skip(1)).All(pair => pair.Second >= pair.First), string.Join(" ", distances));
		// the level loads 6 rows of 20 m: running past 150 m needs rows recycled ahead
		Assert.True(distances.Last() > 150, string.Join(" ", distances));
	}

	[Fact]
	public void SwipingKillsADeaditeInReachForBloodAndMissions()
	{
		string output = Play.Run(Door + "; wait 3" + repeat(4, "tap SwipePad; wait 1; tap SwipePad; wait 1") + "; screen; wait 20");
		Assert.Matches(@"Kill:\w*Deadite:WP_FISTS", output);
		Assert.True(value(CabinTests.Screens(output)[0], "Kills") > 0);
		Assert.Matches(@"PostResults: .* ek:[1-9]", output);
	}

	[Fact]
	public void PickedUpWeaponShowsItsNameAndAGunSpendsItsAmmo()
	{
		// Each of five rounds uses a deadite-off charm and then swipes six times, taking a screen
		// twice per swipe, so the ammo can be compared screen by screen.
		string data = Scripts.Seeded(p => { Scripts.Mission2(p); p["tokens"] = 30; Scripts.Own(p, "WP_REVOLVER", 1); Scripts.Own(p, "WP_BOOMSTICK", 1); Scripts.Own(p, "LC_DEADITE_OFF", 5); });
		string output = Play.Run(Door + "; wait 3.5" + repeat(5, "tap LC_DEADITE_OFF; wait 1" + repeat(6, "tap SwipePad; wait 1; screen; wait 1; screen")), data);
		// Only the first number of each AmmoLabel is kept, which is the count that drops as shots
		// are fired.
		List<int> ammo = Regex.Matches(output, @"AmmoLabel=""(\d+)/(\d+)").Select(m => int.Parse(m.Groups[1].Value)).ToList();
		Assert.True(ammo.Count > 1, output);
		// At least one screen must show fewer shots than the screen before it.
		Assert.Contains(ammo.Zip(ammo.Skip(1)), pair => pair.Second < pair.First);
		Assert.Matches("HintLabel=\"(Box cutter|Revolver|Boomstick)\"", output);
	}

	[Fact]
	public void RunningOverBloodDropsCountsThemOnTheHUD()
	{
		List<string> s = CabinTests.Screens(Play.Run(Door + "; wait 4; screen; wait 3; screen"));
		Assert.True(value(s[1], "CollectedBlood") > value(s[0], "CollectedBlood"));
		Assert.Contains("Kills=\"0\"", s[1]);
	}

	[Fact]
	public void FBombKillsTheDeaditesAndSpendsACharmOnTheServer()
	{
		string data = Scripts.Seeded(p => { Scripts.Mission2(p); Scripts.Own(p, "LC_F-BOMB", 2); });
		string output = Play.Run(Door + "; wait 5; screen; tap LC_F-BOMB; wait 3; screen", data);
		List<string> s = CabinTests.Screens(output);
		// Two owned charms show a badge of 2, and one use leaves 1, which is also the level now
		// stored on the server.
		Assert.Contains("Badge=\"2\"", s[0]);
		Assert.Contains("Badge=\"1\"", s[1]);
		Assert.Contains("Kill:Deadite:F-Bomb", output);
		JsonNode store = JsonNode.Parse(File.ReadAllText(Path.Combine(data, "gs.json")));
		// The test reads the first player in the store's players object.
		Assert.Equal(1, (int)store["players"].AsObject().First().Value["itemStates"]["LC_F-BOMB"]["CurrentLevel"]);
	}

	// debug key P: the spent shockwave grows again from where the bomb went off and kills the deadites it reaches
	[Fact]
	public void PRestartsASpentShockwave()
	{
		string data = Scripts.Seeded(p => { Scripts.Mission2(p); Scripts.Own(p, "LC_F-BOMB", 2); });
		string output = Play.Run(Door + "; wait 5; tap LC_F-BOMB; wait 2.5; key P; wait 2", data);
		Assert.Contains("Deadite:F-Bomb", output.Substring(output.IndexOf("> key P")));
	}

	[Fact]
	public void DeaditeHitsWearTheHealthDownThenThePlayerDies()
	{
		// Takes fifteen screens, one second apart, from the moment the door is tapped.
		List<string> s = CabinTests.Screens(Play.Run(Door + repeat(15, "wait 1; screen")));
		int died = s.FindIndex(x => x.Contains("state: Died"));
		// Death must come no earlier than the fourth screen, so both s[died - 2] and s[died - 1]
		// exist.
		Assert.True(died > 2, string.Join("\n", s));
		Assert.Contains("HintLabel=\"Killed by a deadite\"", s[died]);
		// held by the deadite for seconds before dying: more than one hit was taken
		Assert.Contains("state: Started", s[died - 2]);
		// Equal distances on the two screens before death show that the runner was held in place.
		Assert.Equal(value(s[died - 2], "Distance"), value(s[died - 1], "Distance"));
	}

	// a deadite at his side neither holds nor hurts the runner: on the second unswiped run he passes one near 97 m and runs on until one in front kills him
	[Fact]
	public void ADeaditeBesideTheRunnerIsPassed()
	{
		// The first run waits 30 s until it ends, then goes to the cabin and back. The second run
		// is screened every 5 s for 40 s.
		List<string> s = CabinTests.Screens(Play.Run(Door + "; wait 30; tap CabinButton; wait 3; tap BackButton; wait 3; tap DoorTrigger" + repeat(8, "wait 5; screen")));
		Assert.Contains(s, x => x.Contains("state: Started") && value(x, "Distance") > 100);
		Assert.Contains("state: GameOver", s.Last());
	}

	[Fact]
	public void PauseFreezesTimeContinueResumesRestartReturnsToTheCabin()
	{
		string output = Play.Run(Door + "; wait 5; tap PauseButton; wait 1; screen; wait 2; screen; tap ContinueButton; wait 1; screen; tap PauseButton; wait 1; tap RestartButton; wait 4; screen");
		List<string> s = CabinTests.Screens(output);
		Assert.Contains("state: Paused", s[0]);
		Assert.Equal("PausedMenu", CabinTests.Top(s[0]));
		// While paused, the distance stays the same over 2 s.
		Assert.Equal(value(s[0], "Distance"), value(s[1], "Distance"));
		Assert.Contains("state: Started", s[2]);
		Assert.True(value(s[2], "Distance") > value(s[1], "Distance"));
		Assert.Contains("state: Cabin", s[3]);
		// Restarting from the pause menu still posts the run's results.
		Assert.Contains("PostResults:", output);
	}

	[Fact]
	public void ReviveWithTokensThenTooFewOpensTheCurrencyWindowAndDismissEndsTheGame()
	{
		// One token is enough for exactly one revive: the revived screen shows 0 tokens.
		string data = Scripts.Seeded(p => { Scripts.Mission2(p); p["tokens"] = 1; });
		List<string> s = CabinTests.Screens(Play.Run(Door + "; wait 20; screen; tap Button1; wait 4; screen", data));
		Assert.Equal("ReviveDialog", CabinTests.Top(s[0]));
		Assert.Contains("state: Died", s[0]);
		Assert.Contains("state: Started  blood: 100  tokens: 0", s[1]);
		// The runner is revived at the distance where he died.
		Assert.Equal(value(s[0], "Distance"), value(s[1], "Distance"));
		// the next start has no tokens left
		s = CabinTests.Screens(Play.Run(Door + "; wait 20; tap Button1; wait 1; screen; key Escape; wait 1; tap Dismiss; wait 3; screen", data));
		Assert.Equal("CurrencyWindow", CabinTests.Top(s[0]));
		Assert.Contains("state: Died", s[0]);
		Assert.Contains("state: GameOver", s[1]);
	}
}
