/*
 * Checks cabin features through the built game: settings written to the PlayerPrefs file, tutorial
 * steps and their saved flags, what a second start restores from the same data folder, and the
 * offer shown by the O key. Several tests call Play.Run twice on one data folder, so the later run
 * sees what the earlier one saved to PlayerPrefs and gs.json. CabinTests.Screens splits the output
 * into screens, and CabinTests.Top names the topmost window of a screen.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

public class HubJobTests
{
	[Fact]
	public void SettingsSaveControlsSoundAndLanguageAndOpenHelpAndCredits()
	{
		string data = Play.NewFolder();
		// Each of the three toggles turns a setting off, and that off state is what the prefs file
		// is expected to hold afterwards.
		string output = Play.Run(Scripts.Cabin + "; tap Settings; wait 1; tap TiltControlSelector; tap MusicButton; tap AudioButton; tap HelpButton; tap LanguageSelector; wait 1; screen; tap Spanish; wait 1; tap CreditsButton; wait 1; screen; tap BackButton; tap BackButton; wait 1; tap SpellBook; wait 2; screen", data);
		Assert.Contains("UserId=\"Version: 1.0 - UserId: ", output);
		Assert.Contains("English French Spanish German Italian", output);
		Assert.Contains("[Log] OpenURL: https://help.example/deadzone", output);
		Assert.Contains("Switched to language: Spanish", output);
		Assert.Contains("window CreditsMenu:", output);
		Assert.Contains("MissionIndicator=\"Misión 1\"", Scripts.Last(output));
		// PlayerPrefs entries carry a type letter before the value, i for numbers and s for text,
		// as the expected strings show.
		string prefs = File.ReadAllText(Path.Combine(data, "PlayerPrefs"));
		foreach (string pref in new[] { "\"MusicEnabled\":\"i0\"", "\"SFXEnabled\":\"i0\"", "\"InputType\":\"i0\"", "\"I2 Language\":\"sSpanish\"" })
		{
			Assert.Contains(pref, prefs);
		}
	}

	// nailgun 2-5 and boost 6-9 at mission 2, the spell piece 10 at mission 3 (the runs pick up what lies on the path and end by the pause menu): each ends with its step and stays done after a restart, then the daily reward shows
	[Fact]
	public void TutorialsShowOnceAndSaveTheirFlags()
	{
		// One collected set puts the player at mission 2. The nailgun is unlocked, the F-bomb is
		// owned at level 0, and 1000 blood pays for the shop steps.
		string data = Scripts.Seeded(p => { Scripts.Sets(p, 1); p["itemStates"]["WP_NAILGUN"]["Locked"] = 0; Scripts.Own(p, "LC_F-BOMB", 0); p["blood"] = 1000; });
		string output = Play.Run(Scripts.Cabin + "; screen; tap StoreSign; wait 2; screen; tap Buy_WP_NAILGUN; wait 2; screen; tap ContinueButton; wait 2; screen; tap Nailgun; wait 2; tap ContinueButton; wait 2; screen; tap FBomb; wait 2; screen; "
			+ "tap Buy_LC_F-BOMB; wait 2; tap ContinueButton; wait 2; screen; tap DoorTrigger; wait 8; tap LC_F-BOMB; wait 2; tap PauseButton; wait 1; tap RestartButton; wait 4; screen; tap FBomb; wait 2; tap ContinueButton; wait 2; screen", data);
		List<string> s = CabinTests.Screens(output);
		// There are nine screen commands. The first eight show tutorial steps 2 to 9 in order, and
		// the ninth shows no tutorial because the reward dialog is on top.
		Assert.Equal(new[] { "2", "3", "4", "5", "6", "7", "8", "9", "" }, s.Select(x => Regex.Match(x, @"tutorial: (\d+)").Groups[1].Value));
		Assert.Equal("RewardDialog", CabinTests.Top(s[8]));
		// The same folder is reseeded with an empty script, so the start only quits. This moves
		// the player to mission 3 with a daily reward pending, while PlayerPrefs keeps the flags
		// saved by the first run.
		Scripts.Seeded(p => { Scripts.Sets(p, 2); p["dailyRewardAvailable"] = 1; }, data, script: "");
		s = CabinTests.Screens(Play.Run(Scripts.Cabin + "; screen; tap DoorTrigger; wait 8; tap PauseButton; wait 1; tap RestartButton; wait 4; screen", data));
		Assert.Contains("tutorial: 10", s[0]);
		Assert.DoesNotContain("tutorial:", s[1]);
		Assert.Equal("RewardDialog", CabinTests.Top(s[1]));
		Assert.Contains("\"SpellpieceTutorialDone\":\"i1\"", File.ReadAllText(Path.Combine(data, "PlayerPrefs")));
	}

	[Fact]
	public void QuittingAndStartingAgainBringsBackTheAccountAndSettings()
	{
		string data = Play.NewFolder();
		string first = Play.Run(Scripts.Run + "; tap CabinButton; wait 3; key Escape; wait 3; tap ShopButton; wait 2; tap AddBloodButton; wait 1; tap Buy_CP_BLOOD_BAG; wait 2; key Escape; wait 1; key Escape; wait 1; tap Settings; wait 1; tap LanguageSelector; wait 1; tap Spanish; wait 1; screen", data);
		// Group 1 holds the run's distance and group 2 the blood collected in the run.
		Match posted = Regex.Match(first, @"PostResults: d:(\d+) t:\d+ ek:\d+ bek:\d+ bc:(\d+)");
		Assert.True(posted.Success, "results posted");
		// The 100 starting blood plus the bag's 500 gives 600, and the run's blood is added on
		// top; the bag's 5 tokens leave 0.
		string account = "blood: " + (600 + int.Parse(posted.Groups[2].Value)) + "  tokens: 0";
		Assert.Contains(account, Scripts.Last(first));
		// This start runs no cabin script, so the title screen's account and the Spanish mission
		// label can only come from what the first run left in the folder.
		string again = Play.Run("screen; tap PlayButton; wait 3; key Fire1; wait 6; screen; tap SpellBook; wait 3; screen", data);
		Assert.Contains("state: TitleScreen  " + account, again);
		Assert.Contains("state: Cabin  " + account, again);
		Assert.Contains("MissionIndicator=\"Misión 1\"  TotalDistance=\"" + posted.Groups[1].Value + " m\"", again);
	}

	[Fact]
	public void TheOKeyOffersAWeaponInTheCabinAndCloseDismissesIt()
	{
		string output = Play.Run(Scripts.Cabin + "; screen; key O; wait 2; screen; tap CloseButton; wait 2");
		// No output before the key O command may contain the offer dialog.
		Assert.DoesNotContain("SpecialOfferDialog", output.Substring(0, output.IndexOf("> key O")));
		Assert.Contains("window SpecialOfferDialog:", Scripts.Last(output));
		Assert.Matches("WeaponText=\"(Revolver|Boomstick|Chainsaw)\"  MessageText=\"Special offer: the ", Scripts.Last(output));
		Assert.Contains("taps: BuyButton CloseButton", Scripts.Last(output));
		Assert.Contains("SpecialOffer:Dismissed:", output);
	}
}
