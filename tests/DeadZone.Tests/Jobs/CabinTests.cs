/*
 * Drives the game with scripted command strings and checks the printed screens, from first launch
 * to the cabin. Screens cuts a run's output into one block per screen command, and Top reads a
 * block's first window name, so tests compare windows by their screen's position. Runs that share
 * a data folder carry choices across runs. Seeded folders start a test with prepared player data.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

// jobs 3-7: first-run setup, intro, entering the cabin, the cabin hub and its pop-ups
public class CabinTests
{
	// each "screen" the start printed, from its state line to the next command
	public static List<string> Screens(string output)
	{
		// For "boot\n> screen\nstate: Cabin\n> tap X", splitting gives "boot" and "state: Cabin\n>
		// tap X". Skip drops the part before the first screen, and the cut at "\n> " leaves
		// "state: Cabin".
		return output.Split("> screen\n").Skip(1).Select(s => s.Split("\n> ")[0]).ToList();
	}

	public static string Top(string screen)
	{
		// A screen with no window line gives an empty string, because a failed Match has an empty
		// group value.
		return Regex.Match(screen, @"window (\w+):").Groups[1].Value;
	}

	[Fact]
	public void FirstRunAsksFacebookThenControlsAndRemembersThem()
	{
		string data = Play.NewFolder();
		List<string> screens = Screens(Play.Run("tap PlayButton; wait 3; screen; tap CloseButton; wait 3; screen; tap TiltControlSelector; tap NextButton; wait 3; screen", data));
		Assert.Equal("FacebookDialog", Top(screens[0]));
		Assert.Equal("SetupMenu", Top(screens[1]));
		Assert.Contains("state: Intro", screens[2]);
		string again = Play.Run("tap PlayButton; wait 3; screen", data);
		// Element 0 is the text printed before the first command prompt, so the saved control
		// choice must show up before any tap.
		Assert.Contains("SetCustomDimension01 TiltControls", again.Split("\n> ")[0]);
		Assert.Contains("state: Intro", Screens(again)[0]);
	}

	[Fact]
	public void IntroPlaysUntilFire1EntersTheCabin()
	{
		List<string> screens = Screens(Play.Run("tap PlayButton; wait 3; tap CloseButton; wait 3; tap NextButton; wait 12; screen; key Fire1; wait 6; screen"));
		Assert.Contains("state: Intro", screens[0]);
		Assert.Contains("state: Cabin", screens[1]);
	}

	[Fact]
	public void EnteringTheCabinBuildsTheLevelAndShowsTheCabinHUD()
	{
		string screen = Screens(Play.Run(Scripts.Cabin + "; screen"))[0];
		Assert.Contains("state: Cabin", screen);
		Assert.Equal("CabinHUD", Top(screen));
		Assert.Matches(@"scene taps: .*DoorTrigger", screen);
	}

	[Fact]
	public void CabinButtonsAndObjectsOpenWhatTheyNameAndEscapeQuits()
	{
		string data = Scripts.Seeded(p => { Scripts.Mission2(p); Scripts.Own(p, "LC_F-BOMB", 1); });
		string output = Play.Run(Scripts.Cabin + "; tap ShopButton; wait 1; screen; key Escape; wait 1; tap StoreSign; wait 1; screen; key Escape; wait 1; tap Settings; wait 1; screen; key Escape; wait 1; "
			+ "tap FacebookButton; wait 1; screen; key Escape; wait 1; tap FBomb; wait 1; screen; key Escape; wait 1; tap EveryplayButton; wait 1; tap SpellBookClosed; wait 1; screen; key Escape; wait 1; key Escape; wait 1; screen", data);
		List<string> screens = Screens(output);
		// six windows, and no seventh screen: Escape in the cabin quit
		Assert.Equal(new[] { "ShopWindow", "ShopWindow", "SettingsMenu", "FacebookDialog", "ShopWindow", "SpellBook" }, screens.Select(Top));
		Assert.Contains("Buy_LC_F-BOMB", screens[4]);
		Assert.DoesNotContain("Buy_WP_BOXCUTTER", screens[4]);
		Assert.Contains("Everyplay: ShowWithPath /feed/game", output);
	}

	[Fact]
	public void CabinShowsOnePopUpPerVisit()
	{
		string data = Scripts.Seeded(p => { Scripts.Sets(p, 1); p["messages"] = JsonNode.Parse("[{\"messageId\":\"m1\",\"extCode\":\"BROADCAST\",\"data\":{\"description\":\"Hello from the server\"}}]"); });
		List<string> screens = Screens(Play.Run(Scripts.Cabin + "; screen; tap Ok; wait 2; screen", data));
		Assert.Equal("InfoDialog", Top(screens[0]));
		Assert.Contains("Hello from the server", screens[0]);
		// Exactly two window lines means only one pop-up is open at a time. The reward dialog
		// comes only after Ok, and blood rises from 100 to 150.
		Assert.Equal(2, Regex.Matches(screens[0], "window ").Count);
		Assert.Contains("blood: 100 ", screens[0]);
		Assert.Equal("RewardDialog", Top(screens[1]));
		Assert.Contains("blood: 150 ", screens[1]);
	}
}
