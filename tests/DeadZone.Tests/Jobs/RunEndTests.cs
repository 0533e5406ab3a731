using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

// scripts and server seeds shared by the job tests
static class Scripts
{
	public const string Cabin = "tap PlayButton; wait 3; tap CloseButton; wait 3; tap NextButton; wait 3; key Fire1; wait 6";
	public const string Run = Cabin + "; tap DoorTrigger; wait 40";

	// swipes every half second for the given seconds
	public static string Swipes(int seconds)
	{
		return string.Concat(Enumerable.Repeat("; tap SwipePad; wait 0.5", seconds * 2));
	}

	// a player who has started once, with his server record changed
	public static string Seeded(Action<JsonNode> change, string data = null, string store = null, string facebookId = null, string script = "screen")
	{
		data = data ?? Play.NewFolder();
		store = store ?? Path.Combine(data, "gs.json");
		Play.Run(script, data, store, null, facebookId);
		JsonNode root = JsonNode.Parse(File.ReadAllText(store));
		foreach (var player in root["players"].AsObject().Where(p => facebookId == null || (string)p.Value["facebookId"] == facebookId))
		{
			change(player.Value);
		}
		File.WriteAllText(store, root.ToJsonString());
		return data;
	}

	public static void Sets(JsonNode player, int collected)
	{
		for (int i = 1; i <= collected; i++)
		{
			player["missionStates"]["M" + i] = new JsonObject { ["RewardCollected"] = 1 };
		}
	}

	// past mission 1, today's daily reward taken: the cabin opens without tutorial or pop-up
	public static void Mission2(JsonNode player)
	{
		Sets(player, 1);
		player["dailyRewardAvailable"] = 0;
	}

	public static void Own(JsonNode player, string id, int level)
	{
		player["itemStates"][id] = new JsonObject { ["Locked"] = 0, ["CurrentLevel"] = level };
	}

	// a player at mission 3 (a spell piece on every tile) with the health upgrade's 3 levels, the nailgun and a Deadite Off charm, who has seen the nailgun's tutorial
	public static string WitchLevel()
	{
		string data = Seeded(p =>
		{
			Sets(p, 2);
			Own(p, "UP_HEALTH_UPGRADE", 3);
			Own(p, "WP_NAILGUN", 3);
			Own(p, "LC_DEADITE_OFF", 1);
		});
		string prefs = Path.Combine(data, "PlayerPrefs");
		JsonNode done = JsonNode.Parse(File.ReadAllText(prefs));
		done["NailgunTutorial4Done"] = "i1";
		File.WriteAllText(prefs, done.ToJsonString());
		return data;
	}

	// runs from the cabin with the deadites kept off, swiping about once a second: on the way, then at the witch's targets
	public static string ToTheWitch(int swipes)
	{
		return Cabin + "; tap DoorTrigger; wait 4; tap LC_DEADITE_OFF; wait 4" + string.Join("; wait 0.98", Enumerable.Repeat("; tap SwipePad", swipes));
	}

	// what the start printed from the last screen command on
	public static string Last(string output)
	{
		return output.Substring(output.LastIndexOf("> screen"));
	}
}

public class RunEndJobTests
{
	[Fact]
	public void GameOverShowsAndCreditsTheResultsThenTheSpellBookLeadsToTheCabin()
	{
		string output = Play.Run(Scripts.Run + "; screen; tap CabinButton; wait 3; screen; key Escape; wait 3; screen");
		Match posted = Regex.Match(output, @"PostResults: d:(\d+) t:\d+ ek:(\d+) bek:\d+ bc:(\d+)");
		Assert.True(posted.Success, "results posted");
		int blood = int.Parse(posted.Groups[3].Value);
		Assert.Contains("state: GameOver  blood: " + (100 + blood), output);
		Assert.Contains("SurvivalDistance=\"" + posted.Groups[1].Value + "<size=80>m</size>\"", output);
		Assert.Contains("BloodCollected=\"" + blood + "\"  DeaditesKilled=\"" + posted.Groups[2].Value + "\"", output);
		Assert.Contains("GlobalRank=\"1\"", output);
		Assert.Contains("window SpellBook:", output);
		Assert.Contains("state: Cabin", Scripts.Last(output));
		Assert.Contains("window CabinHUD:", Scripts.Last(output));
	}

	// a spell piece on every mission-3 tile; the witch level hands the one ranged weapon, a nailgun of 30 nails, for her 5 targets of 5 hits each, one shown at a time for 5 s;
	// a hit staggers her for 1 s unless her claws are out, so a nail a second from the end of her climb on keeps them in
	[Fact]
	public void EnoughSpellPiecesFadeToTheWitchLevelAndHerTargetsDownGiveTheTokenReward()
	{
		string output = Play.Run(Scripts.ToTheWitch(60) + "; screen; tap Button; wait 3; screen", Scripts.WitchLevel());
		Assert.Contains("Witch:Started", output);
		Assert.Contains("Witch:Completed", output);
		Assert.Contains("NewResourceEvent Source Tokens 10 Reward WitchReward", output);
		Assert.Contains("tokens: 15", Scripts.Last(output));
		Assert.Contains("Distance=", Scripts.Last(output));
	}

	// unstaggered she claws every 2 s, 3 damage, 19 m before her: a player who stops shooting and steps along the path out of her reach lives, and back before her is slain
	[Fact]
	public void TheWitchSlaysAPlayerInHerReachNotOneWhoStepsAside()
	{
		string output = Play.Run(Scripts.ToTheWitch(25) + "; drag TouchPad -400 0; wait 8; screen; drag TouchPad 800 0; wait 20; screen", Scripts.WitchLevel());
		string aside = output.Substring(0, output.LastIndexOf("> drag"));
		Assert.Contains("state: Started", Scripts.Last(aside));
		Assert.DoesNotContain("Death:Cause", aside);
		Assert.Contains("Death:Cause:Witch", output);
		Assert.Contains("Witch:Failed", output);
		Assert.Contains("DeathText=\"Slain by the witch\"", Scripts.Last(output));
	}

	[Fact]
	public void TheRunIsRecordedAndTheSpellBookSharesAndEditsIt()
	{
		string output = Play.Run(Scripts.Run + "; tap CabinButton; wait 3; screen; tap Share; wait 1; tap Edit; wait 1; tap BackButton; wait 3; tap SpellBook; wait 2; screen");
		Assert.Contains("Share Edit BackButton", output);
		Assert.Contains("Everyplay: ShowSharingModal", output);
		Assert.Contains("Everyplay: PlayLastRecording", output);
		Assert.DoesNotContain("Share", Scripts.Last(output));
	}

	[Fact]
	public void AnalyticsLogTheRunFromStartToDeath()
	{
		string output = Play.Run(Scripts.Run);
		foreach (string logged in new[] { "SetCustomDimension01 TouchPad", "NewProgressionEvent Start Missions 1", "NewDesignEvent Objective:1:1:Started", "NewProgressionEvent Fail Missions 1", "NewDesignEvent Death:Cause:Deadite", "NewResourceEvent Source Blood" })
		{
			Assert.Contains("[Log] GameAnalytics: " + logged, output);
		}
	}
}
