/*
 * Starts the built game on each named test scene instead of the normal start, runs a short script,
 * and checks for one printed line with no exception logged. Play.Run passes the scene name as an
 * argument after Start.dll.
 */
using Xunit;

public class TestSceneJobTests
{
	// each test scene with the commands that drive it and what its code makes it show or log
	[Theory]
	[InlineData("TestMenu", "screen", "window CreditsMenu:")]
	[InlineData("TestStartMenu", "screen", "taps: PlayButton SettingsButton")]
	[InlineData("TestPauseMenu", "tap AudioButton; tap MainMenuButton; screen", "taps: ContinueButton RestartButton MainMenuButton")]
	[InlineData("TestCreditsMenu", "screen", "window CreditsMenu:")]
	[InlineData("TestSettingMenu", "tap BackButton; wait 1; key S; wait 1; screen", "window SettingsMenu:")]
	[InlineData("TestDialog", "wait 3", "GS: Authenticated with GameSparks")]
	[InlineData("TestResultWindow", "wait 3; screen", "DeathText=\"Killed by a deadite\"  SurvivalDistance=\"0<size=80>m</size>\"")]
	[InlineData("TestShopItems", "wait 3; screen", "scene taps: Buy_CP_BLOOD_BAG Buy_CP_TOKENS_SMALL Buy_WP_CROWBAR Buy_UP_HEALTH_UPGRADE Buy_TR_REVIVE Buy_FP_PACK1")]
	[InlineData("ShopTest", "wait 3; screen", "MELEE_WEAPONS RANGE_WEAPONS LUCKY_CHARMS UPGRADES Buy_FP_PACK3")]
	[InlineData("CurrencyTest", "wait 3; key B; wait 1; screen", "Message=\"You need 20 more blood drops.\"")]
	[InlineData("SpellBookTest", "wait 3; screen", "MissionIndicator=\"Mission 1\"")]
	[InlineData("RewardDialogTest", "wait 3; screen", "blood: 1103  tokens: 1008\nwindow RewardDialog:")]
	[InlineData("AchievementsTest", "wait 3; screen", "window Achievements:")]
	[InlineData("CircularBufferTest", "key RightArrow", "[Log] -1\t36\t37\t38\t -1\t32")]
	[InlineData("GravityTest", "tilt 10 0 0; tap Calibrate; tilt 0 0 0; screen", "RotationX=\"Pitch: 10\"")]
	[InlineData("GyroTest", "tilt 10 0 0; screen", "Gravity=\"(0.0, -1.0, 0.2)\"")]
	[InlineData("TestUISounds", "tap PlayBack; screen", "BackAudio")]
	public void TheTestSceneDoesWhatItsCodeSays(string scene, string script, string shown)
	{
		// Null data and store give each case a new folder.
		string output = Play.Run(script, null, null, scene);
		Assert.Contains(shown, output);
		// A case fails on any logged exception, even when the expected line did appear.
		Assert.DoesNotContain("[Exception]", output);
	}
}
