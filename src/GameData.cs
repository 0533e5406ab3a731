/*
 * Holds the game's shared static state: the blood and token balances, the score and rank values
 * with their change events, the item dictionary, and the pools of unlocked weapons used for random
 * picks. The constructor installs the items and starting balances, fires both currency events, and
 * then builds the weapon pools with ProcessWeapons. Purchases, gifts, rewards and charm use are
 * each built as a GameTransaction and executed, and analytics, dialogs and sampled-weapon cleanup
 * run in the completion callback. Reward lists first pass through filterRewards, which replaces
 * rewards for items already owned or fully upgraded and merges all blood and tokens into single
 * entries.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine.Assertions;

public class GameData {
	/// <summary>
	/// Subscribers receive the new value. Blood and Tokens raise their events only on a real
	/// change, while Highscore and the two ranks raise on every assignment.
	/// </summary>
	public static Action<int> OnBloodChanged;
	public static Action<int> OnTokensChanged;
	public static Action<int> OnHighscoreChanged;
	public static Action<int> OnGlobalRankChanged;
	public static Action<int> OnFriendRankChanged;

	/// <summary>
	/// DailyReward reads this flag and clears it when its transaction completes, whether or not the
	/// transaction succeeds.
	/// </summary>
	public static bool HasDailyReward = false;
	/// <summary>
	/// Counts from 1. DailyReward subtracts one and wraps the result over
	/// GameSettings.DailyRewards, so with 7 rewards a streak of 8 uses index 0.
	/// </summary>
	public static int ConsecutiveDailyReward = 1;
	public static bool FacebookLinked = false;

	public static int TotalDistance;
	public static int TotalTime;
	public static int TotalKills;
	public static int TotalBruteKills;
	public static int TotalBlood;

	public static bool ShowHealthPickups {
		get;
		set;
	}

	public static string[] LuckyCharms = new string[] { "LC_HEALTH_PACKS", "LC_DEADITE_OFF", "LC_RABBITS_FOOT", "LC_F-BOMB" };
    
	static int blood = 0;
	public static int Blood {
		get { return blood; }
		set {
			// The equality guard means that assigning the current balance raises no event.
			if (blood != value) {
				blood = value;
				if( OnBloodChanged != null) OnBloodChanged(Blood);
			}
			
		}
	}

	static int tokens = 0;
	public static int Tokens {
		get { return tokens; }
		set {
			if (tokens != value) {
				tokens = value;
				if (OnTokensChanged != null) OnTokensChanged(tokens);
			}
		}
	}

	static int highscore;
	public static int Highscore {
		get { return highscore; }
		// Unlike Blood and Tokens, the event below fires even when the value is unchanged, so
		// listeners are re-notified by a repeated assignment.
		set {
			if (highscore != value) {
				highscore = value;
			}
			if (OnHighscoreChanged != null) OnHighscoreChanged(highscore);
		}
	}

	static int globalRank;
	public static int GlobalRank {
		get { return globalRank; }
		set {
			if (globalRank != value) {
				globalRank = value;
			}
			if (OnGlobalRankChanged != null) OnGlobalRankChanged(globalRank);
		}
	}

	static int friendRank;
	public static int FriendRank {
		get { return friendRank; }
		set {
			if (friendRank != value) {
				friendRank = value;
			}
			if (OnFriendRankChanged != null) OnFriendRankChanged(friendRank);
		}
	}
    
    private static Item startWeapon;

    /// <summary>
    /// Stays null until the constructor runs, which is what IsAvailable reports. GetItem
    /// dereferences it without a check.
    /// </summary>
    private static Dictionary<string, Item> gameItems = null;

	/// <summary>
	/// Pairs an unlocked weapon item with its HeroWeapon id and the weight that RandomWeapon and
	/// RandomRangeWeapon pass to RandomByWeight.
	/// </summary>
	private class WeaponInfo {
        public Item weapon;
        public int weaponId;
        public int relativeFrequency;
    }
    
    /// <summary>
    /// ProcessWeapons replaces both lists. They are null only before its first run, which the
    /// HasUnlocked properties log as an error.
    /// </summary>
    private static List<WeaponInfo> unlockedWeapons = null;
    private static List<WeaponInfo> unlockedRangeWeapons = null;

	/// <summary>
	/// Writes the backing fields directly and then raises both events without a check, so listeners
	/// always receive the starting balances even when these equal the old values. ProcessWeapons
	/// has to come after gameItems is set because it enumerates Items.
	/// </summary>
	public GameData (Dictionary<string, Item> items, int initialBlood, int initialTokens) {
		gameItems = items;
        
		blood = initialBlood;
		tokens = initialTokens;

		if (OnBloodChanged != null) OnBloodChanged(Blood);
		if (OnTokensChanged != null) OnTokensChanged(Tokens);
		
		ProcessWeapons();
	}
    
    public static Dictionary<string, Item> Items {
        get { return gameItems;}
    }

	public static bool IsAvailable() {
		return (gameItems != null);
	}

	/// <summary>
	/// On a miss, logs every known key and then the requested id, and returns null.
	/// </summary>
	public static Item GetItem(string id) {
		if (gameItems.ContainsKey(id)) {
			return gameItems[id];
		} else {
			foreach (var key in gameItems.Keys) {
				Debug.LogError(key);
			}
			Debug.LogError("Requesting unknown item: " + id);
			return null;
		}
	}

	/// <summary>
	/// Deducts as well as checks. For example, with a price delta of 50 blood and 0 tokens,
	/// bloodOffset 10 and Blood at 100, costBlood is 60 and Blood drops to 40; Tokens is unchanged,
	/// so no token event fires. If either balance is short, nothing is deducted, but the out values
	/// still hold the computed costs.
	/// </summary>
	public static bool CanAfford(Price price, out int costBlood, out int costTokens, int bloodOffset, int tokenOffset) {
		
		price.DeltaCurrency(out costBlood, out costTokens);

		costBlood += bloodOffset;
		costTokens += tokenOffset;

		if (Blood >= costBlood && Tokens >= costTokens) {
			Blood = blood - costBlood;
			Tokens = tokens - costTokens;
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// GameLoop's enterCabin moves the sampled weapon into this property when the player enters the
	/// cabin.
	/// </summary>
	private static Item offeredWeapon;
	public static Item OfferedWeapon {
		get { return offeredWeapon; }
		set { offeredWeapon = value; }
	}

	private static Item sampledWeapon;
	public static Item SampledWeapon {
		get { return sampledWeapon; }
		// Re-locks the previous sample and unlocks the new one, notifying each, then rebuilds the
		// weapon pools so random picks include the sample only while it is sampled. Assigning the
		// same item again re-locks it and then unlocks it, so it ends up unlocked.
		set {
            if (sampledWeapon != null ) {
                sampledWeapon.Locked = true;
                sampledWeapon.NotifyChange();
            }
			sampledWeapon = value;
            if( sampledWeapon != null ) {
                sampledWeapon.Locked = false;
                sampledWeapon.NotifyChange();
            }
            ProcessWeapons();
		}
	}

	/// <summary>
	/// Needs at least two entries in the pool. HasUnlockedWeapons below needs three, and
	/// HasUnlockedRangeWeapon needs one.
	/// </summary>
	public static bool HasUnlockedWeapon {
		get {
			if (unlockedWeapons != null) {
				return unlockedWeapons.Count > 1;
			}
			Debug.LogError("HasUnlockedWeapon: unlockedWeapons should never be null");
			return false;
		}
	}

	public static bool HasUnlockedWeapons {
		get {
			if (unlockedWeapons != null) {
				return unlockedWeapons.Count > 2;
			}
			Debug.LogError ("HasUnlockedWeapons: unlockedWeapons should never be null");
			return false;
		}
	}

	public static bool HasUnlockedRangeWeapon {
		get {
			if (unlockedRangeWeapons != null) {
				return unlockedRangeWeapons.Count > 0;
			}
			Debug.LogError("HasUnlockedRangeWeapon: unlockedRangeWeapons should never be null");
			return false;
		}
	}

	public static bool HasUnlockedHealthPickups {
		get {
			return GameData.GetItem("UP_HEALTH_PACKS").CurrentLevel > 0;
		}
	}

	/// <summary>
	/// Each gate compares a configured mission threshold with CurrentMissionSet + 1. For example, a
	/// threshold of 3 is met once CurrentMissionSet reaches 2.
	/// </summary>
	public static bool HasUnlockedSpellPieces {
		get {
			return GameSettings.SpellEnabledMission <= (MissionManager.CurrentMissionSet + 1);
		}
	}

	public static bool EnableAdRevives {
		get {
			return GameSettings.ReviveAdsEnabledMission <= (MissionManager.CurrentMissionSet + 1);
		}
	}

	public static bool EnableAdSampleWeapons {
		get {
			return GameSettings.SampleAdsEnabledMission <= (MissionManager.CurrentMissionSet + 1);
		}
	}

	public static bool EnableLikeAds {
		get {
			return GameSettings.LikeAdEnabledMission <= (MissionManager.CurrentMissionSet + 1);
		}
	}

    /// <summary>
    /// Returns the HeroWeapon id of a weighted pick from the unlocked pool, or -1 if the items are
    /// not loaded or fewer than two weapons qualify. With only the boxcutter and crowbar unlocked,
    /// the weights passed are 8 and 4.
    /// </summary>
    public static int RandomWeapon {
		get {
			if (gameItems != null && HasUnlockedWeapon) {
				var info = RandomByWeight.Get(unlockedWeapons, w => w.relativeFrequency);
				return info.weaponId;
			}
			return -1;
		}
    }
    
    public static int RandomRangeWeapon {
		get {
			if (gameItems != null && HasUnlockedRangeWeapon) {
				var info = RandomByWeight.Get(unlockedRangeWeapons, w => w.relativeFrequency);
				return info.weaponId;
			}
			return -1;
		}
    }

	/// <summary>
	/// With a level above zero, this queues a one-level decrease and tells MissionManager and
	/// analytics, both of which run regardless of the transaction outcome. The callback receives
	/// that outcome. At level zero, only callback(false) happens.
	/// </summary>
	public static void UseLuckyCharm(Item item, Action<bool> callback = null) {
		if (item.CurrentLevel > 0) {
			GameTransaction transaction = new GameTransaction ("UseLuckyCharm");
			transaction.AdjustLevel (item.Id, -1);

			MissionManager.NotifyCharm(item.Id);
			transaction.Execute (true, callback);

			AnalyticsManager.LogBoostUse(item.Id);
		} else {
			if (callback != null) callback(false);
		}
	}

	/// <summary>
	/// Sets the revive item's level to zero directly, without a transaction.
	/// </summary>
	public static void ResetRevives() {
		var item = GetItem("TR_REVIVE");
		if (item != null) {
			item.CurrentLevel = 0;
			item.NotifyChange();
		}
	}

	/// <summary>
	/// EarnBlood and EarnTokens set ResetGameState and pass true to Execute, unlike BuyItem and
	/// Buy, which pass false.
	/// </summary>
	public static void EarnBlood(int earnedBlood, Action<bool> callback = null) {
		GameTransaction transaction = new GameTransaction("EarnBlood");
		transaction.ResetGameState = true;
		transaction.DoBloodAdjustment(earnedBlood);
		transaction.Execute(true, callback);
	}

	public static void EarnTokens (int earnedTokens, Action<bool> callback = null) {
		GameTransaction transaction = new GameTransaction("EarnTokens");
		transaction.ResetGameState = true;
		transaction.DoTokenAdjustment(earnedTokens);
		transaction.Execute(true, callback);
	}

	public static void BuyItem (Item item, Action<bool> callback = null) {
        BuyItem(item, item.GetPrice(), callback);
	}
    
	/// <summary>
	/// A locked or sampled item becomes an unlock. Otherwise a currency pack adds its Quantity to
	/// blood (if its id contains "BLOOD") or to tokens, and any other item gains one level. A
	/// sampled item is first set back to Locked; the completion callback unlocks it again on
	/// failure, and on success clears sampledWeapon without re-locking the item.
	/// </summary>
	public static void BuyItem (Item item, Price? price, Action<bool> callback = null) {
		GameTransaction transaction = new GameTransaction("BuyItem", price);
		bool wasSampled = item.IsSampled;
		bool wasLocked = false;
		if (item.Locked || item.IsSampled) {
			wasLocked = true;
			if (item.IsSampled) {
				item.Locked = true;
			}
			transaction.SetLockStatus(item.Id, false);
		} else {
			switch (item.Type) {
			case ItemType.CurrencyPack:
				if (item.Id.Contains("BLOOD")) {
					transaction.DoBloodAdjustment(item.Quantity);
				} else {
					transaction.DoTokenAdjustment(item.Quantity);
				}
				break;
			default:
				transaction.AdjustLevel (item.Id, 1);
				break;
			}
		}

		transaction.Execute(false, (bool result) => {
			if (result) {
				if (price.HasValue) {
					if (price.Value.UsesCurrency) {
						CurrencyType currency = price.Value.CurrencyType;
						// Quantity is a string on Price and is parsed here as the cost that
						// analytics records.
						int cost = int.Parse(price.Value.Quantity);

						switch (item.Type) {
						case ItemType.CurrencyPack:
							// A blood pack logs both the spend and the blood gained. A token pack
							// logs only the tokens gained, here for currency prices and below for
							// money prices.
							if (item.Id.Contains("BLOOD")) {
								AnalyticsManager.SinkResource(ResourceType.Buy, currency, cost, item.Id);
								AnalyticsManager.SourceResource(ResourceType.BloodPack, CurrencyType.Blood, item.Quantity, item.Id);
							} else {
								AnalyticsManager.SourceResource(ResourceType.TokenPack, CurrencyType.Tokens, item.Quantity, item.Id);
							}
							break;
						case ItemType.Weapon:
						case ItemType.Upgrade:
						{
							ResourceType resourceType = ResourceType.Upgrade;
							// Records the purchase as an Unlock if the item was locked or sampled
							// beforehand, and otherwise as an Upgrade. Lucky charms below choose
							// between Unlock and Buy in the same way.
							if (wasLocked) {
								resourceType = ResourceType.Unlock;
							}
							AnalyticsManager.SinkResource(resourceType, currency, cost, item.Id);
						}
							break;
						case ItemType.LuckyCharm: {
							ResourceType resourceType = ResourceType.Buy;
							if (wasLocked) {
								resourceType = ResourceType.Unlock;
							}
							AnalyticsManager.SinkResource(resourceType, currency, cost, item.Id);
						}
							break;
						case ItemType.FeaturePack:
						{
							ResourceType resourceType = ResourceType.FeaturePack;
							AnalyticsManager.SinkResource(resourceType, currency, cost, item.Id);
						}
							break;
						default:
							break;
						}
					}
				}
				if (price.HasValue && price.Value.Type == PriceType.Money) {
					switch (item.Type) {
					case ItemType.CurrencyPack:
						if (item.Id.Contains("TOKENS")) {
							AnalyticsManager.SourceResource(ResourceType.TokenPack, CurrencyType.Tokens, item.Quantity, item.Id);
						}
						break;
					}
				}
			}

			if (wasSampled) {
				if (result) {
                    //clear sampled weapon
					Item weapon = sampledWeapon;
                    sampledWeapon = null;
                    weapon.NotifyChange();
				} else {
					item.Locked = false;
				}
			}

			if (callback != null) callback(result);
		});
	}

	/// <summary>
	/// The transaction carries only the price and no item changes; the result is passed straight to
	/// the callback.
	/// </summary>
	public static void Buy(Price price, Action<bool> callback = null) {
		GameTransaction transaction = new GameTransaction("Buy", price);

		transaction.Execute(false, (bool result) => {
			if (callback != null) callback(result);
		});
	}
    
	public static void DailyReward(Action<bool> callback = null) {
		if (HasDailyReward) {
			// Converts the 1-based streak to a 0-based index. For example, a streak of 9 with 7
			// configured rewards gives index 1.
			int streakDay = ConsecutiveDailyReward - 1;

			int index = streakDay % GameSettings.DailyRewards.Length;
			var reward = GameSettings.DailyRewards[index];

			// A mission of -1 leaves the mission status untouched.
			var transaction = GetRewardTransaction ("DailyReward", new Reward[]{reward}, -1);
			transaction.AddCustomProperty ("dailyRewardAvailable", 0);
			transaction.Execute(false, (bool success) => {
				HasDailyReward = false;

				if (success) {
					// Only negative adjustments are logged, as their negation. For example, a
					// TokenAdjustment of -50 logs 50 tokens.
					if (transaction.TokenAdjustment < 0) {
						AnalyticsManager.SourceResource(ResourceType.Reward, CurrencyType.Tokens, -transaction.TokenAdjustment, "DailyReward");
					}

					if (transaction.BloodAdjustment < 0) {
						AnalyticsManager.SourceResource(ResourceType.Reward, CurrencyType.Blood, -transaction.BloodAdjustment, "DailyReward");
					}

					// On success, the callback runs only after the reward dialog has been
					// dismissed.
					RewardDialog.ShowDailyReward(ConsecutiveDailyReward, reward, () => {
						if (callback != null) {
							callback(success);
						}
					});
				} else {
					if (callback != null) {
						callback(success);
					}
				}
			});
		} else if (callback != null) {
			callback (false);
		}
	}

	public static void GiftReward (bool durable, string rewardType, Reward reward, int mission = -1, Action<bool> callback = null) {
		var rewards = new Reward[] { reward };
		// A single reward is always collapsed through filterRewards.
		GiftRewards (durable, rewardType, rewards, null, true, mission, callback);
	}

	/// <summary>
	/// With collapse set to false, rewards reach processRewards as given: owned items are not
	/// substituted, and Random or MysteryBag entries are not expanded, so they add nothing to the
	/// transaction. A mission other than -1 is also marked complete, with ResetGameState set.
	/// </summary>
	public static void GiftRewards(bool durable, string rewardType, IEnumerable<Reward> rewards, List<string> rewardDescriptions = null, bool collapse = true, int mission = -1, Action<bool> callback = null) {
		IEnumerable<Reward> filteredRewards = rewards;
		if (collapse) {
			filteredRewards = filterRewards (rewards);
		}

		GameTransaction transaction = processRewards("GiftReward", filteredRewards);
		if (mission != -1) {
			transaction.ResetGameState = true;
			transaction.MissionCompleteStatus(mission, true);
		}

		transaction.Execute(durable, (bool success) => {
			if (success) {
				if (transaction.TokenAdjustment < 0) {
					AnalyticsManager.SourceResource(ResourceType.Reward, CurrencyType.Tokens, -transaction.TokenAdjustment, rewardType);
				}

				if (transaction.BloodAdjustment < 0) {
					AnalyticsManager.SourceResource(ResourceType.Reward, CurrencyType.Blood, -transaction.BloodAdjustment, rewardType);
				}

				RewardDialog.ShowRewards(filteredRewards, rewardDescriptions, () => {
					if (callback != null) {
						callback(true);
					}
				});
			} else {
				if (callback != null) {
					callback(false);
				}
			}
		});
	}

	/// <summary>
	/// Prepares the same transaction that GiftRewards builds, but always filters and returns it
	/// unexecuted, leaving Execute to the caller.
	/// </summary>
	public static GameTransaction GetRewardTransaction(string name, IEnumerable<Reward> rewards, int mission = -1) {
		var filteredRewards = filterRewards (rewards);
		var transaction = processRewards(name, filteredRewards);
		if (mission != -1) {
			transaction.ResetGameState = true;
			transaction.MissionCompleteStatus(mission, true);
		}
		return transaction;
	}

	/// <summary>
	/// Expands Random and MysteryBag rewards by one level only, since a nested one reaches the
	/// default case and is kept as it is. It then substitutes redundant rewards and appends the
	/// summed currency at the end. For example, Blood 100, Tokens 5, Blood 50, plus an Unlock of an
	/// owned item whose substitute is 20 blood, yields [Tokens 5?]. Correction: it yields [Blood
	/// 170, Tokens 5].
	/// </summary>
	private static IEnumerable<Reward> filterRewards(IEnumerable<Reward> rewards) {
		int totalBlood = 0;
		int totalTokens = 0;

		var expandedRewards = new List<Reward>();
		foreach (var reward in rewards) {
			if (reward.Type == RewardType.Random || reward.Type == RewardType.MysteryBag) {
				expandedRewards.AddRange (reward.RewardParamArray);
			} else {
				expandedRewards.Add (reward);
			}
		}
		var substitutedRewards = new List<Reward>();

		foreach (var reward in expandedRewards) {
			switch (reward.Type) {
			case RewardType.Unlock: {
				string itemId = reward.RewardParamString;
				var item = GameData.GetItem(itemId);
				// A sampled weapon looks unlocked but is not owned, so an unlock reward for it is
				// kept rather than substituted.
				bool resampled = SampledWeapon != null && SampledWeapon.Id == itemId;
				if (!item.Locked && !resampled) {
					substituteReward(reward, item, substitutedRewards, ref totalBlood, ref totalTokens);
				} else {
					substitutedRewards.Add(reward);
				}
			}
				break;
			case RewardType.GiftItem:
			case RewardType.UpgradeLevel: {
				string itemId = reward.RewardParamString;
				var item = GameData.GetItem(itemId);
				// Substitutes only when the item is unlocked and already at or beyond its last
				// level.
				if (!item.Locked && item.CurrentLevel >= item.TotalLevels) {
					substituteReward(reward, item, substitutedRewards, ref totalBlood, ref totalTokens);
				} else {
					substitutedRewards.Add(reward);
				}
			}
				break;
			case RewardType.Blood:
				totalBlood += reward.RewardParamInt;
				break;
			case RewardType.Tokens:
				totalTokens += reward.RewardParamInt;
				break;
			default:
				substitutedRewards.Add(reward);
				break;
			}
		}

		// A total of zero or less adds no entry, so currency rewards that sum to zero or below
		// disappear from the list.
		if (totalBlood > 0) {
			var blood = new Reward();
			blood.Type = RewardType.Blood;
			blood.RewardParamInt = totalBlood;
			substitutedRewards.Add(blood);
		}

		if (totalTokens > 0) {
			var tokens = new Reward();
			tokens.Type = RewardType.Tokens;
			tokens.RewardParamInt = totalTokens;
			substitutedRewards.Add(tokens);
		}

		return substitutedRewards;
	}

	/// <summary>
	/// Uses the item's own substitute if it has one and the GameSettings default otherwise: the
	/// unlock substitute for Unlock, and for GiftItem on a locked item; the level substitute in all
	/// other cases. Blood and token substitutes go into the running totals so they merge with the
	/// other currency. Any other substitute is appended without being filtered again.
	/// </summary>
	private static void substituteReward(Reward reward, Item item, List<Reward> substitutedRewards, ref int totalBlood, ref int totalTokens) {
		Reward substitute = null;
		switch (reward.Type) {
		case RewardType.Unlock:
			substitute = item.UnlockSubstituteReward;
			if (substitute == null) {
				substitute = GameSettings.DefaultUnlockSubstituteReward;
			}
			break;
		case RewardType.UpgradeLevel:
			substitute = item.LevelSubstituteReward;
			if (substitute == null) {
				substitute = GameSettings.DefaultLevelSubstituteReward;
			}
			break;
		case RewardType.GiftItem:
			if (item.Locked) {
				substitute = item.UnlockSubstituteReward;
				if (substitute == null) {
					substitute = GameSettings.DefaultUnlockSubstituteReward;
				}
			} else {
				substitute = item.LevelSubstituteReward;
				if (substitute == null) {
					substitute = GameSettings.DefaultLevelSubstituteReward;
				}
			}
			break;
		default:
			substitute = item.LevelSubstituteReward;
			if (substitute == null) {
				substitute = GameSettings.DefaultLevelSubstituteReward;
			}
			break;
		}

		// With no substitute at all, the original reward is dropped rather than kept.
		if (substitute == null) {
			Debug.LogWarningFormat ("No substitute reward for {0} {1} ({2}) ", reward.Type, reward.RewardParamString, reward.RewardParamInt);
			return;
		}

		switch (substitute.Type) {
		case RewardType.Blood:
			Debug.LogFormat("Replaced reward {0} {1} ({2}) with {3} blood", reward.Type, reward.RewardParamString, reward.RewardParamInt, substitute.RewardParamInt);
			totalBlood += substitute.RewardParamInt;
			break;
		case RewardType.Tokens:
			Debug.LogFormat("Replaced reward {0} {1} ({2}) with {3} tokens", reward.Type, reward.RewardParamString, reward.RewardParamInt, substitute.RewardParamInt);
			totalTokens += substitute.RewardParamInt;
			break;
		default:
			Debug.LogFormat("Replaced reward {0} {1} ({2}) with {3} {4} ({5})", reward.Type, reward.RewardParamString, reward.RewardParamInt, substitute.Type, substitute.RewardParamString, substitute.RewardParamInt);
			substitutedRewards.Add(substitute);
			break;
		}
	}

	/// <summary>
	/// Turns each reward into transaction steps. Types other than the five listed add nothing. An
	/// unlock or gift of the sampled weapon re-locks it and clears sampledWeapon while the
	/// transaction is being built, before Execute, and without the setter's notification or pool
	/// rebuild.
	/// </summary>
	private static GameTransaction processRewards(string name, IEnumerable<Reward> rewards) {
		
		var transaction = new GameTransaction(name);

		foreach (var reward in rewards) {
			switch (reward.Type) {
			case RewardType.Unlock:
				transaction.SetLockStatus(reward.RewardParamString, false);
				if( sampledWeapon != null && reward.RewardParamString == sampledWeapon.Id) {
					sampledWeapon.Locked = true;
					sampledWeapon = null;
				}
				break;
			case RewardType.GiftItem:
				transaction.SetLockStatus(reward.RewardParamString, false);
				transaction.AdjustLevel(reward.RewardParamString, reward.RewardParamInt);
				if( sampledWeapon != null && reward.RewardParamString == sampledWeapon.Id) {
					sampledWeapon.Locked = true;
					sampledWeapon = null;
				}
				break;
			case RewardType.UpgradeLevel:
				transaction.AdjustLevel(reward.RewardParamString, reward.RewardParamInt);
				break;
			case RewardType.Blood:
				transaction.DoBloodAdjustment(reward.RewardParamInt);
				break;
			case RewardType.Tokens:
				transaction.DoTokenAdjustment(reward.RewardParamInt);
				break;
			}
		}
		return transaction;
	}

	/// <summary>
	/// Rebuilds both pools from every unlocked Weapon item with a positive weight, so any id
	/// missing from frequencyForWeapon is left out. The range pool takes only these three ids,
	/// fewer than IsRangeWeapon accepts.
	/// </summary>
	public static void ProcessWeapons() {
		unlockedWeapons = new List<WeaponInfo>();
		unlockedRangeWeapons = new List<WeaponInfo>();
				
        foreach (var item in GameData.Items.Values.Where(item => item.Type == ItemType.Weapon)) {
			if (!item.Locked) {
				var info = new WeaponInfo();
                info.weapon = item;
                info.weaponId = GameData.WeaponIdFromString(item.Id);
                info.relativeFrequency = frequencyForWeapon(item.Id);

                if( info.relativeFrequency > 0 ) {
					unlockedWeapons.Add(info);
					switch (item.Id) {
						case "WP_NAILGUN":
						case "WP_REVOLVER":
						case "WP_BOOMSTICK":
							unlockedRangeWeapons.Add(info);
						break;
					}
                }
			}
		}
	}

	public static bool CanSample { get; set; }

	/// <summary>
	/// Uses preferWeapon only if it is locked; otherwise it picks from the weighted list below. For
	/// example, if only the boomstick and chainsaw are locked, the list has three entries and the
	/// boomstick gets 2 of them. The callback reports whether a weapon is sampled once the dialog
	/// closes, or false at once if nothing is locked.
	/// </summary>
	public static void SampleWeapon (string preferWeapon = null, Action<bool> callback = null) {
		bool result = false;

		var weapons = new List<Item>();
		if (!string.IsNullOrEmpty(preferWeapon)) {
			var weapon = GetItem(preferWeapon);
			if (weapon.Locked) {
				weapons.Add (weapon);
			}
		}

		if (weapons.Count == 0) {

			// Build list of lockeds (weighted 3x revolver, 2x boomstick, 1x chainsaw)
			var revolver = GetItem("WP_REVOLVER");
			if (revolver.Locked) {
				weapons.Add(revolver);
				weapons.Add(revolver);
				weapons.Add(revolver);
			}
			var  boomstick = GetItem("WP_BOOMSTICK");
			if (boomstick.Locked) {
				weapons.Add(boomstick);
				weapons.Add(boomstick);
			}
			var chainsaw = GetItem("WP_CHAINSAW");
			if (chainsaw.Locked) {
				weapons.Add(chainsaw);
			}
		}

		Item sample = null;
		if (weapons.Count > 0) {
			// The integer overload of Random.Range excludes the upper bound, so the index stays
			// within the list.
			sample = weapons [UnityEngine.Random.Range (0, weapons.Count)];
		}

		if (sample != null) {
			result = true;
			SampleDialog.Show(sample, () => {
				if (callback != null) {
					callback (sampledWeapon != null);
				}
			});
		}

		// If something goes wrong...
		if (!result && callback != null) {
			callback (false);
		}
	}

	public static bool IsMeleeWeapon(string id) {
		switch (id) {
			case "WP_FISTS":
			case "WP_BOXCUTTER":
			case "WP_CROWBAR":
			case "WP_MACHETE":
			case "WP_CHAINSAW":
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// Includes the Kandarian blade and the lucky charm id "LC_F-BOMB", which the range pool in
	/// ProcessWeapons does not.
	/// </summary>
	public static bool IsRangeWeapon(string id) {
		switch (id) {
			case "WP_NAILGUN":
			case "WP_REVOLVER":
			case "WP_BOOMSTICK":
            case "WP_KANDARIAN_BLADE":
			case "LC_F-BOMB":
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// Any id not listed, such as WP_SPOON, maps to WEAPON_FISTS.
	/// </summary>
	public static int WeaponIdFromString(string id) {
		switch (id) {
			case "WP_FISTS":
				return (int) HeroWeapon.WEAPON_FISTS;
			case "WP_BOXCUTTER":
				return (int) HeroWeapon.WEAPON_BOXCUTTER;
			case "WP_CROWBAR":
				return (int) HeroWeapon.WEAPON_CROWBAR;
			case "WP_MACHETE":
				return (int) HeroWeapon.WEAPON_MACHETE;
			case "WP_CHAINSAW":
				return (int) HeroWeapon.WEAPON_CHAINSAW;
			case "WP_NAILGUN":
				return (int) HeroWeapon.WEAPON_NAILGUN;
			case "WP_REVOLVER":
				return (int) HeroWeapon.WEAPON_REVOLVER;
			case "WP_BOOMSTICK":
				return (int) HeroWeapon.WEAPON_BOOMSTICK;
            case "WP_KANDARIAN_BLADE":
                return (int) HeroWeapon.WEAPON_KANDARIAN_BLADE;
			default:
				return (int) HeroWeapon.WEAPON_FISTS;
		}
	}

	/// <summary>
	/// Maps each throwable variant back to its base item id, so this is not an exact inverse of
	/// WeaponIdFromString. Unknown numbers give an empty string.
	/// </summary>
	public static string WeaponIdFromInt(int id) {
		switch (id) {
			case (int) HeroWeapon.WEAPON_FISTS:
				return "WP_FISTS";
			case (int) HeroWeapon.WEAPON_BOXCUTTER:
				return "WP_BOXCUTTER";
			case (int) HeroWeapon.WEAPON_CROWBAR:
				return "WP_CROWBAR";
			case (int) HeroWeapon.WEAPON_MACHETE:
				return "WP_MACHETE";
			case (int) HeroWeapon.WEAPON_CHAINSAW:
				return "WP_CHAINSAW";
			case (int) HeroWeapon.WEAPON_NAILGUN:
				return "WP_NAILGUN";
			case (int) HeroWeapon.WEAPON_REVOLVER:
				return "WP_REVOLVER";
			case (int) HeroWeapon.WEAPON_BOOMSTICK:
				return "WP_BOOMSTICK";
            case (int) HeroWeapon.WEAPON_KANDARIAN_BLADE:
                return "WP_KANDARIAN_BLADE";
			case (int) HeroWeapon.WEAPON_NAILGUN_THROWABLE:
				return "WP_NAILGUN";
			case (int) HeroWeapon.WEAPON_REVOLVER_THROWABLE:
				return "WP_REVOLVER";
			case (int) HeroWeapon.WEAPON_BOOMSTICK_THROWABLE:
				return "WP_BOOMSTICK";
			default:
				return string.Empty;
		}
	}

	/// <summary>
	/// Gives the weights for the random pools, and zero keeps a weapon out of both. For example, a
	/// full range pool of nailgun, revolver and boomstick has weights 8, 4 and 2, so the nailgun
	/// holds 8 of 14.
	/// </summary>
	private static int frequencyForWeapon(string id) {
		switch (id) {
			case "WP_SPOON":
                return 8;
			case "WP_BOXCUTTER":
                return 8;
			case "WP_CROWBAR":
                return 4;
			case "WP_MACHETE":
                return 4;
			case "WP_CHAINSAW":
                return 2;
			case "WP_NAILGUN":
				return 8;
			case "WP_REVOLVER":
                return 4;
			case "WP_BOOMSTICK":
                return 2;
            case "WP_KANDARIAN_BLADE":
                return 1;
			default:
				return 0;
		}
	}
}
