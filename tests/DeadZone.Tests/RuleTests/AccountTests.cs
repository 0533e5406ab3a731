/*
 * Tests the account rules in process rather than through the built game: the data read from the
 * server, the config cache, transactions, rewards, purchases, lucky charms, reset and skipping.
 * World.Done and World.Run drive the server callbacks until a result arrives. World.Reload(false)
 * reloads the same player to show what was persisted. xUnit creates a new instance for each test,
 * so the constructor runs before every fact.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using Extensions.Data;
using GameSparks.Core;
using UnityEngine;
using Xunit;

// Each test starts from a new player on the in-process server (100 blood, 5 tokens, src/Data).
public class AccountTests
{
	public AccountTests()
	{
		World.Reload(true);
	}

	static bool? Buy(string id)
	{
		// Turns the callback-style purchase into a single result the test can assert on.
		return World.Done(done => GameData.BuyItem(GameData.GetItem(id), done));
	}

	static JsonNode Data(string name)
	{
		// Reads a data file from the Data folder beside the test binaries.
		return JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", name + ".json")));
	}

	// what the server hands out is what the game holds: every item, typed by its id's prefix, every mission set, the rank rules and the settings
	[Fact]
	public void GameAccountReadsItemsMissionsGameplayAndSettings()
	{
		// The item and mission data files each have one more top-level key than the game loads as
		// items or mission sets.
		Assert.Equal(Data("items").AsObject().Count - 1, GameData.Items.Count);
		Assert.Equal(new[] { ItemType.CurrencyPack, ItemType.LuckyCharm, ItemType.Transient, ItemType.Upgrade, ItemType.FeaturePack, ItemType.Weapon },
			new[] { "CP_BLOOD_BAG", "LC_F-BOMB", "TR_REVIVE", "UP_HEALTH_UPGRADE", "FP_PACK2", "WP_NAILGUN" }.Select(id => GameData.GetItem(id).Type));
		Assert.Equal(Data("missions").AsObject().Count - 1, MissionManager.MissionSetCount);
		// Loads gameplay set 1 so that its first environment name can be compared with the data
		// file.
		Gameplay.Reset(1);
		Assert.Equal((string)Data("gameplay")["1"]["0"]["EnvironmentName"], Gameplay.Environment(0));
		Assert.Equal((string)Data("settings")["HelpURL"], GameSettings.HelpURL);
	}

	static void WriteCache(string path, uint hash, byte[] json)
	{
		// Writes the hash, the number 1, the length and then the json bytes. The first reload
		// below shows the game accepts this layout.
		using (var writer = new BinaryWriter(File.Create(path)))
		{
			writer.Write(hash);
			writer.Write(1);
			writer.Write(json.Length);
			writer.Write(json);
		}
	}

	[Fact]
	public void ConfigCacheIsUsedWhileItsHashHoldsAndDroppedWhenCorrupt()
	{
		string path = Path.Combine(Application.persistentDataPath, "items.cfg");
		// Changing the blood bag's quantity from 500 to 123 makes the cached copy distinguishable
		// from the data file.
		byte[] json = Encoding.UTF8.GetBytes(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "items.json")).Replace("\"Quantity\": 500,", "\"Quantity\": 123,"));
		WriteCache(path, XXHash.XXH32(json, 1), json);
		World.Reload(false);
		Assert.Equal(123, GameData.GetItem("CP_BLOOD_BAG").Quantity);

		// Flipping the lowest bit of the hash makes the check fail, so the cache is dropped and
		// the data file's 500 is used.
		WriteCache(path, XXHash.XXH32(json, 1) ^ 1, json);
		Assert.Contains("Failed to read file: items.cfg", World.Log(() => World.Reload(false)));
		Assert.Equal(500, GameData.GetItem("CP_BLOOD_BAG").Quantity);
	}

	[Fact]
	public void TransactionChargesWhatIsAffordableAndRefusesTheRest()
	{
		var price = new Price { Type = PriceType.Blood, Quantity = "60" };
		bool? paid = null;
		// Execute(true) charges at once, 100 - 60 = 40, with one durable request queued until the
		// server answers.
		new GameTransaction("Buy", price).Execute(true, r => paid = r);
		Assert.Equal(40, GameData.Blood);
		Assert.Equal(1, GS.DurableQueueCount);
		World.Run(() => paid != null);
		Assert.True(paid);
		// Execute(false) leaves nothing queued. After the reload the token spend is kept: 5 - 1 =
		// 4.
		new GameTransaction("Buy", new Price { Type = PriceType.Tokens, Quantity = "1" }).Execute(false);
		Assert.Equal(0, GS.DurableQueueCount);
		World.Reload(false);
		Assert.Equal(new[] { 40, 4 }, new[] { GameData.Blood, GameData.Tokens });

		// 40 blood cannot pay 60. The transaction looks for the currency window, reports false,
		// and charges nothing.
		Assert.Contains("Can't find window: CurrencyWindow", World.Log(() => new GameTransaction("Buy", price).Execute(false, r => paid = r)));
		Assert.False(paid);
		Assert.Equal(40, GameData.Blood);
	}

	[Fact]
	public void FailedUpdateRefundsAndUndoesTheChange()
	{
		Item revive = GameData.GetItem("TR_REVIVE");
		string store = Environment.GetEnvironmentVariable("GAMESPARKS_STORE");
		// Pointing the store at a file for an unknown player makes the server update fail.
		Environment.SetEnvironmentVariable("GAMESPARKS_STORE", Path.Combine(Application.persistentDataPath, "unknown-player.json"));
		try
		{
			bool? done = null;
			GameData.BuyItem(revive, r => done = r);
			// The revive is applied before the server answers: tokens go from 5 to 4 and the level
			// from 0 to 1. Both come back once the failure arrives.
			Assert.Equal(new[] { 4, 1 }, new[] { GameData.Tokens, revive.CurrentLevel });
			World.Run(() => done != null);
			Assert.False(done);
			Assert.Equal(new[] { 5, 0 }, new[] { GameData.Tokens, revive.CurrentLevel });

			// what the transaction found already done stays done: the fists at their top level, an objective already met
			Mission met = MissionManager.GetMissionSet(0).Missions[0];
			met.SetAccomplished(true);
			var transaction = new GameTransaction("Fail");
			transaction.AdjustLevel("WP_FISTS", 1);
			transaction.ObjectiveCompleteStatus(1, 1, true, 0);
			// The fists' level and the met objective are asserted only after the failing
			// transaction has reported false.
			Assert.False(World.Done(r => transaction.Execute(false, r)));
			Assert.Equal(1, GameData.GetItem("WP_FISTS").CurrentLevel);
			Assert.True(met.Accomplished);
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAMESPARKS_STORE", store);
		}
	}

	[Fact]
	public void RewardsAreCollapsedAndOwnedItemsSubstituted()
	{
		var rewards = new[]
		{
			new Reward { Type = RewardType.Blood, RewardParamInt = 10 },
			new Reward { Type = RewardType.Random, RewardParamArray = new[] { new Reward { Type = RewardType.Blood, RewardParamInt = 5 }, new Reward { Type = RewardType.Tokens, RewardParamInt = 3 } } },
			// owned: the default unlock substitute, 5 tokens
			new Reward { Type = RewardType.Unlock, RewardParamString = "WP_FISTS" },
			// at its top level: the default level substitute, 100 blood
			new Reward { Type = RewardType.UpgradeLevel, RewardParamString = "WP_FISTS", RewardParamInt = 1 },
			new Reward { Type = RewardType.Unlock, RewardParamString = "WP_NAILGUN" }
		};
		GameTransaction gift = GameData.GetRewardTransaction("Gift", rewards);
		// Gains are held as negative adjustments. Blood is 10 + 5 + 100 = 115, and tokens are 3 +
		// 5 = 8, so both entries of the Random reward are counted.
		Assert.Equal(new[] { -115, -8 }, new[] { gift.BloodAdjustment, gift.TokenAdjustment });
		Assert.True(World.Done(done => gift.Execute(false, done)));
		// 100 + 115 = 215 blood and 5 + 8 = 13 tokens.
		Assert.Equal(new[] { 215, 13 }, new[] { GameData.Blood, GameData.Tokens });
		Assert.False(GameData.GetItem("WP_NAILGUN").Locked);
		Assert.Equal(1, GameData.GetItem("WP_FISTS").CurrentLevel);
	}

	[Fact]
	public void PurchasesUnlockUpgradeAndFillUpAndArePersisted()
	{
		// The blood bag spends all 5 tokens for 500 blood.
		Assert.True(Buy("CP_BLOOD_BAG"));
		Assert.Equal(new[] { 600, 0 }, new[] { GameData.Blood, GameData.Tokens });
		Assert.True(Buy("WP_BOXCUTTER"));
		Assert.True(Buy("LC_HEALTH_PACKS"));
		Assert.False(Buy("LC_DEADITE_OFF"));
		// The box cutter and health packs together cost 200 of the 600 blood. The refused
		// deadite-off takes nothing.
		Assert.Equal(new[] { 400, 0 }, new[] { GameData.Blood, GameData.Tokens });
		World.Reload(false);
		// Buying the box cutter leaves it at level 2.
		Assert.Equal(2, GameData.GetItem("WP_BOXCUTTER").CurrentLevel);
		Assert.False(GameData.GetItem("LC_HEALTH_PACKS").Locked);
		Assert.True(GameData.GetItem("LC_DEADITE_OFF").Locked);
	}

	[Fact]
	public void LuckyCharmUseSpendsALevelAndCountsForMissions()
	{
		Item foot = GameData.GetItem("LC_RABBITS_FOOT");
		// A GiftItem reward of level 1 unlocks the foot once the server answers, which World.Run
		// waits for.
		GameData.GiftReward(false, "Gift", new Reward { Type = RewardType.GiftItem, RewardParamString = foot.Id, RewardParamInt = 1 });
		World.Run(() => !foot.Locked);
		// Starting the mission manager makes the charm use count toward the missions.
		MissionManager.Start(null);
		bool? used = null;
		GameData.UseLuckyCharm(foot, r => used = r);
		// The level drops at once, before the server confirms the use.
		Assert.Equal(0, foot.CurrentLevel);
		Assert.Equal(new[] { 1, 1 }, new[] { MissionManager.Count(VariableType.Charms), MissionManager.Tally(foot.Id) });
		World.Run(() => used != null);
		Assert.True(used);
		GameData.UseLuckyCharm(foot, r => used = r);
		// At level 0 a second use is refused and is not counted again.
		Assert.False(used);
		Assert.Equal(1, MissionManager.Count(VariableType.Charms));
		World.Reload(false);
		Assert.Equal(0, GameData.GetItem(foot.Id).CurrentLevel);
	}

	[Fact]
	public void ResetAccountStartsOver()
	{
		// Earning 5 blood makes the account differ from a new one before the reset.
		World.Done(done => GameData.EarnBlood(5, done));
		GameData old = GameAccount.Data;
		GameAccount.ResetAccount();
		// The reset replaces GameAccount.Data with a new object, so the test waits for the
		// reference to change.
		World.Run(() => GameAccount.Data != old);
		Assert.Equal(100, GameData.Blood);
	}

	static bool? Skip(Mission mission)
	{
		return World.Done(done => MissionManager.SkipMission(mission, done));
	}

	[Fact]
	public void SkippingWithTooFewTokensLeavesTheMissionOpen()
	{
		MissionSet first = MissionManager.GetMissionSet(0);
		// The non-short-circuit & makes both skips run. Two skips of 2 tokens leave 5 - 4 = 1, too
		// few for the third.
		Assert.True(Skip(first.Missions[0]) & Skip(first.Missions[1]));
		Assert.False(Skip(first.Missions[2]));
		Assert.False(first.Missions[2].Accomplished || MissionManager.RewardAvailable);
		Assert.Equal(1, GameData.Tokens);
	}
}
