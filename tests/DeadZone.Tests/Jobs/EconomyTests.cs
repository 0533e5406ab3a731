/*
 * Drives the built game through scripted taps from the cabin and checks what the shop, currency
 * window, spell book and rating screens print, and what reaches the server store file. Each test
 * runs Play.Run on a script that begins with Scripts.Cabin, sometimes on a data folder that
 * Scripts.Seeded prepared first. Scripts.Last keeps only the output from the final screen command
 * on, so later asserts look at the end state alone.
 */
using Xunit;

public class EconomyJobTests
{
	[Fact]
	public void TheShopUnlocksAnItemForItsPriceOrAsksForCurrency()
	{
		// A new player has 100 blood. The first crowbar buy is 300 short and opens the currency
		// window. The blood bag then adds 500, so the second buy leaves 100 + 500 - 400 = 200.
		string output = Play.Run(Scripts.Cabin + "; tap ShopButton; wait 2; screen; tap Buy_WP_CROWBAR; wait 2; screen; tap Buy_CP_BLOOD_BAG; wait 2; tap BackButton; wait 1; tap Buy_WP_CROWBAR; wait 2; screen");
		Assert.Contains("NameText=\"Crowbar\"  DescriptionText=\"Heavy iron for heavy heads.\"  LockedIndicatorText=\"Unlocks at mission 2\"  PriceCTA=\"Unlock now\"  PriceText=\"400\"", output);
		Assert.Contains("MELEE_WEAPONS RANGE_WEAPONS LUCKY_CHARMS UPGRADES", output);
		Assert.Contains("NameText=\"Chainsaw\"  DescriptionText=\"Loud, hungry and unstoppable.\"  LockedIndicatorText=\"Unlocks at mission 3\"", output);
		Assert.Contains("window CurrencyWindow:", output);
		// The crowbar's 400 price less the 100 blood held gives the 300 shown.
		Assert.Contains("Message=\"You need 300 more blood drops.\"", output);
		string last = Scripts.Last(output);
		Assert.Contains("state: Cabin  blood: 200  tokens: 0", last);
		Assert.Contains("NameText=\"Crowbar\"  DescriptionText=\"Heavy iron for heavy heads.\"  PriceCTA=\"Upgrade\"", last);
		Assert.Contains("Sink Blood 400 Unlock WP_CROWBAR", output);
	}

	[Fact]
	public void TokensBuyBloodAndTheStoreAnswersTokenPacksUnpaid()
	{
		// The token pack is tapped first, and its answer is dismissed with Ok before blood is
		// bought with the starting tokens.
		string output = Play.Run(Scripts.Cabin + "; tap ShopButton; wait 2; tap AddTokensButton; wait 1; tap Buy_CP_TOKENS_SMALL; wait 2; screen; tap Ok; wait 2; tap BLOOD; wait 1; tap Buy_CP_BLOOD_BAG; wait 2; screen");
		Assert.Contains("PriceText=\"£1.49\"", output);
		Assert.Contains("window MessageDialog:", output);
		Assert.Contains("TitleText=\"The purchase could not be completed.\"", output);
		// The unpaid token pack leaves the starting account of 100 blood and 5 tokens untouched.
		Assert.Contains("state: Cabin  blood: 100  tokens: 5", output);
		// The blood bag spends all 5 tokens for 500 blood: 100 + 500 = 600 with 0 tokens left.
		Assert.Contains("state: Cabin  blood: 600  tokens: 0", Scripts.Last(output));
		Assert.Contains("BloodLabel=\"600\"  TokenLabel=\"0\"", Scripts.Last(output));
		Assert.DoesNotContain("MessageDialog", Scripts.Last(output));
	}

	[Fact]
	public void MissionsSkippedForTokensCompleteTheSetWhoseRewardOpensTheNext()
	{
		// Six tokens pay for three skips: the first leaves 4, as asserted below, and the last
		// leaves 0.
		string data = Scripts.Seeded(p => p["tokens"] = 6);
		string output = Play.Run(Scripts.Cabin + "; tap SpellBook; wait 5; screen; tap Skip; wait 2; screen; tap Skip; wait 2; tap Skip; wait 2; tap CollectButton; wait 3; screen; tap Button; wait 3; screen", data);
		Assert.Contains("MissionIndicator=\"Mission 1\"", output);
		Assert.Contains("MissionText=\"Run 300 m in one run\"  Text=\"2\"  MissionText=\"Kill 10 deadites in one run\"  Text=\"2\"  MissionText=\"Collect 50 blood drops\"", output);
		Assert.Contains("tokens: 4", output);
		// The negative lookahead makes the match fail when a third Skip follows the two.
		Assert.Matches("CollectButton Skip Skip (?!Skip)", output);
		// Collecting the completed set's reward shows the nail gun.
		Assert.Contains("NameText=\"Nail gun\"", output);
		string last = Scripts.Last(output);
		Assert.Contains("tokens: 0", last);
		Assert.Contains("MissionIndicator=\"Mission 2\"", last);
		Assert.Contains("MissionText=\"Run 1500 m in total\"", last);
	}

	[Fact]
	public void AnObjectiveMetInARunIsMarkedInTheSpellBook()
	{
		// The player is seeded with three levels of the health upgrade before the 75 s run of
		// swipes.
		string data = Scripts.Seeded(p => Scripts.Own(p, "UP_HEALTH_UPGRADE", 3));
		string output = Play.Run(Scripts.Cabin + "; tap DoorTrigger; wait 8" + Scripts.Swipes(75) + "; tap PauseButton; wait 1; tap RestartButton; wait 4; tap SpellBook; wait 3; screen", data);
		Assert.Contains("Objective:1:1:Completed", output);
		Assert.Contains("MissionIndicator=\"Mission 1\"", Scripts.Last(output));
		// Once an objective is marked completed, the spell book no longer lists three Skip taps in
		// a row.
		Assert.DoesNotContain("Skip Skip Skip", Scripts.Last(output));
	}

	[Fact]
	public void RatingTheGameCompletesTheRateMissionOnTheServer()
	{
		// Two sets are collected and no daily reward is pending, so the spell book opens without a
		// reward pop-up and offers the RateButton.
		string data = Scripts.Seeded(p => { Scripts.Sets(p, 2); p["dailyRewardAvailable"] = 0; });
		string output = Play.Run(Scripts.Cabin + "; tap SpellBook; wait 3; tap RateButton; wait 3; screen", data);
		Assert.Contains("[Rating] result: RATED", output);
		Assert.DoesNotContain("RateButton", Scripts.Last(output));
		// The rating is recorded in the store file as objective 4 of set M3 being accomplished.
		Assert.Contains("\"M3\":{\"4\":{\"Accomplished\":1}", System.IO.File.ReadAllText(System.IO.Path.Combine(data, "gs.json")));
	}
}
