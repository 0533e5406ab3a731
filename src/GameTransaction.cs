/*
 * Collects a batch of pending changes to the player's state, then pays for and commits them as one
 * unit. The changes are currency adjustments, item locks and levels, objective and mission
 * completion, and raw property paths, each kept in its own dictionary that is created lazily.
 * Callers record changes first and then call Execute. Execute settles any price by purchase, ad or
 * in-game currency, and then sendTransaction turns the recorded changes into parallel path/value
 * lists for GameAccount.UpdateProperties. prepareTransaction already applies item levels and
 * objective states locally before the reply arrives. When the reply comes back, applyTransaction
 * finishes a success and cancelTransaction undoes the early changes on failure.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

public class GameTransaction
{
    /// <summary>
    /// Shared by all instances. Each constructor takes the current value and then increments it, so
    /// ids run 0, 1, 2 in creation order.
    /// </summary>
    public static int nextTransactionId = 0;
    public int TransactionId;
    public string TransactionName;
    public int BloodAdjustment { get { return bloodAdjustment; } }
    public int TokenAdjustment { get { return tokenAdjustment; } }
    /// <summary>
    /// Write-only. When true, applyTransaction resets the running game state after a successful
    /// commit.
    /// </summary>
    public bool ResetGameState { set { resetGameState = value; } }
    private bool resetGameState = false;
    /// <summary>
    /// Null means there is no payment step, and Execute commits the adjustments directly.
    /// </summary>
    private Price? price;
    private int bloodAdjustment = 0;
    private int tokenAdjustment = 0;
    /// <summary>
    /// Each of these stays null until its setter is first called, and every later stage skips a
    /// dictionary that is null.
    /// </summary>
    private Dictionary<string, bool> lockStatus = null;
    private Dictionary<string, int> levelAdjustment = null;
    private Dictionary<string, bool> objectiveCompleteStatus = null;
    private Dictionary<int, bool> missionCompleteStatus = null;
    /// <summary>
    /// Holds only the objectives that prepareTransaction actually flipped, so that
    /// cancelTransaction reverts exactly those.
    /// </summary>
    private List<Mission> changedObjectives = new List<Mission>();
    private Dictionary<string, int> customIntProperties = null;
    private Dictionary<string, float> customFloatProperties = null;
    private Dictionary<string, string> customStringProperties = null;

    public GameTransaction(string name, Price? price = null)
    {
        TransactionId = nextTransactionId++;
        TransactionName = name;
        this.price = price;
    }

    /// <summary>
    /// Stores the negative of the argument and accumulates across calls. Calls with 5 and then 3
    /// leave bloodAdjustment at -8, which Execute passes on as part of the cost.
    /// </summary>
    public void DoBloodAdjustment(int blood)
    {
        bloodAdjustment -= blood;
    }

    public void DoTokenAdjustment(int tokens)
    {
        tokenAdjustment -= tokens;
    }

    /// <summary>
    /// A later call for the same item overwrites the earlier one, so the last value wins.
    /// </summary>
    public void SetLockStatus(string itemId, bool locked)
    {
        if (lockStatus == null)
        {
            lockStatus = new Dictionary<string, bool>();
        }

        if (lockStatus.ContainsKey(itemId))
        {
            lockStatus[itemId] = locked;
        }
        else
        {
            lockStatus.Add(itemId, locked);
        }
    }

    /// <summary>
    /// Unlike the other setters, amounts for the same item add up, so +1 then +2 gives +3. Clamping
    /// to the item's level range happens later, in prepareTransaction.
    /// </summary>
    public void AdjustLevel(string itemId, int amount)
    {
        if (levelAdjustment == null)
        {
            levelAdjustment = new Dictionary<string, int>();
        }

        if (levelAdjustment.ContainsKey(itemId))
        {
            levelAdjustment[itemId] += amount;
        }
        else
        {
            levelAdjustment.Add(itemId, amount);
        }
    }

    /// <summary>
    /// Builds the key "mission.objective.time"; for example (2, 3, true, 45) gives "2.3.45". The
    /// time is part of the key, so the same objective recorded with two different times makes two
    /// entries. Later stages split the key on '.' and parse the pieces back into numbers.
    /// </summary>
    public void ObjectiveCompleteStatus(int mission, int objective, bool complete, int time)
    {
        if (objectiveCompleteStatus == null)
        {
            objectiveCompleteStatus = new Dictionary<string, bool>();
        }

        string key = string.Format("{0}.{1}.{2}", mission, objective, time);

        if (objectiveCompleteStatus.ContainsKey(key))
        {
            objectiveCompleteStatus[key] = complete;
        }
        else
        {
            objectiveCompleteStatus.Add(key, complete);
        }
    }

    /// <summary>
    /// Keyed by mission number, and the last value wins.
    /// </summary>
    public void MissionCompleteStatus(int mission, bool complete)
    {
        if (missionCompleteStatus == null)
        {
            missionCompleteStatus = new Dictionary<int, bool>();
        }

        if (missionCompleteStatus.ContainsKey(mission))
        {
            missionCompleteStatus[mission] = complete;
        }
        else
        {
            missionCompleteStatus.Add(mission, complete);
        }
    }

    /// <summary>
    /// The three overloads keep separate dictionaries by value type. Each path goes to the server
    /// unchanged, so a path given to two overloads is sent twice.
    /// </summary>
    public void AddCustomProperty(string path, int value)
    {
        if (customIntProperties == null)
        {
            customIntProperties = new Dictionary<string, int>();
        }

        if (customIntProperties.ContainsKey(path))
        {
            customIntProperties[path] = value;
        }
        else
        {
            customIntProperties.Add(path, value);
        }
    }

    public void AddCustomProperty(string path, float value)
    {
        if (customFloatProperties == null)
        {
            customFloatProperties = new Dictionary<string, float>();
        }

        if (customFloatProperties.ContainsKey(path))
        {
            customFloatProperties[path] = value;
        }
        else
        {
            customFloatProperties.Add(path, value);
        }
    }

    public void AddCustomProperty(string path, string value)
    {
        if (customStringProperties == null)
        {
            customStringProperties = new Dictionary<string, string>();
        }

        if (customStringProperties.ContainsKey(path))
        {
            customStringProperties[path] = value;
        }
        else
        {
            customStringProperties.Add(path, value);
        }
    }

    /// <summary>
    /// Money prices go through the in-app purchase, and the two ad price types go through
    /// AdManager. Each of these commits only if that step succeeds and reports false otherwise. Any
    /// other price type is checked against the player's balance, and a transaction with no price
    /// commits its adjustments directly.
    /// </summary>
    public void Execute(bool durable, Action<bool> callback = null)
    {
        int bloodCost = 0;
        int tokenCost = 0;

        if (price.HasValue)
        {
            Price price = this.price.Value;
            switch (price.Type)
            {
                case PriceType.Money:
                    // On this path the commit is always sent as durable, whatever argument the
                    // caller passed.
                    IAPManager.Instance.Purchase(
                        price.Id,
                        new Action<bool>((success) =>
                        {
                            if (success)
                            {
                                sendTransaction(bloodAdjustment, tokenAdjustment, true, callback);
                            }
                            else if (callback != null)
                            {
                                callback.Invoke(false);
                            }
                        }));
                    return;
                case PriceType.PaymentAd:
                    AdManager.PurchaseWithAd(
                        price.Id,
                        new Action<bool>((success) =>
                        {
                            if (success)
                            {
                                sendTransaction(bloodAdjustment, tokenAdjustment, durable, callback);
                            }
                            else if (callback != null)
                            {
                                callback.Invoke(false);
                            }
                        }));
                    return;
                case PriceType.SampleAd:
                    AdManager.SampleWithAd(
                        price.Id,
                        new Action<bool>((success) =>
                        {
                            if (success)
                            {
                                sendTransaction(bloodAdjustment, tokenAdjustment, durable, callback);
                            }
                            else if (callback != null)
                            {
                                callback.Invoke(false);
                            }
                        }));
                    return;
                default:
                    // CanAfford receives the accumulated adjustments and outputs the costs. When
                    // the player cannot afford it, the window opens for the shortfall: with
                    // bloodCost 50 and Blood 30 it shows 20. A blood shortfall takes precedence
                    // over tokens.
                    if (!GameData.CanAfford(price, out bloodCost, out tokenCost, bloodAdjustment, tokenAdjustment))
                    {
                        if (bloodCost > 0)
                        {
                            CurrencyWindow.ShowBlood(bloodCost - GameData.Blood, null);
                        }
                        else if (tokenCost > 0)
                        {
                            CurrencyWindow.ShowTokens(tokenCost - GameData.Tokens, null);
                        }

                        if (callback != null)
                        {
                            callback.Invoke(false);
                        }
                        return;
                    }
                    // Commits with the costs that CanAfford returned, not with the raw
                    // adjustments.
                    sendTransaction(bloodCost, tokenCost, durable, callback);
                    return;
            }
        }

        // With no price both costs start at 0, so the cost is just the accumulated adjustments.
        bloodCost += bloodAdjustment;
        tokenCost += tokenAdjustment;

        sendTransaction(bloodCost, tokenCost, durable, callback);
    }

    /// <summary>
    /// Index i of properties pairs with index i of values. On success the balances returned by the
    /// server replace the local ones and the changes are finished. On failure the costs are added
    /// back to the local balances and the early local changes are undone. The callback runs after
    /// either outcome.
    /// </summary>
    private void sendTransaction(int bloodCost, int tokenCost, bool durable, Action<bool> callback)
    {
        List<string> properties = new List<string>();
        List<object> values = new List<object>();

        // This step already changes item levels and objective states locally, which is why the
        // failure branch must call cancelTransaction.
        prepareTransaction(ref properties, ref values);

        GameAccount.UpdateProperties(
            properties,
            values,
            bloodCost,
            tokenCost,
            durable,
            new Action<bool, int, int>((success, newBlood, newTokens) =>
            {
                if (success)
                {
                    GameData.Blood = newBlood;
                    GameData.Tokens = newTokens;

                    applyTransaction();
                }
                else
                {
                    GameData.Blood += bloodCost;
                    GameData.Tokens += tokenCost;

                    cancelTransaction();
                }

                if (callback != null)
                {
                    callback.Invoke(success);
                }
            })
        );
    }

    /// <summary>
    /// Only entries that differ from the current state produce a path. Lock and reward states are
    /// only compared here and are set after success, but levels and objectives are applied
    /// immediately.
    /// </summary>
    private void prepareTransaction(ref List<string> paths, ref List<object> values)
    {
        if (lockStatus != null)
        {
            foreach (string itemId in lockStatus.Keys.ToArray<string>())
            {
                bool locked = lockStatus[itemId];

                Item item = GameData.GetItem(itemId);
                if (item.Locked != locked)
                {
                    paths.Add(string.Format("itemStates.{0}.Locked", itemId));
                    values.Add(locked ? 1 : 0);
                }
            }
        }

        if (levelAdjustment != null)
        {
            foreach (string itemId in levelAdjustment.Keys.ToArray<string>())
            {
                int change = levelAdjustment[itemId];

                Item item = GameData.GetItem(itemId);
                int oldLevel = item.CurrentLevel;
                int newLevel = oldLevel + change;
                // Clamps to 0..TotalLevels. From level 3 of 5 with +4, 7 becomes 5 and the stored
                // change becomes +2. From level 3 with -5, the result is 0 and the stored change
                // becomes -3. Rewriting the change means a later cancel undoes only what was
                // actually applied.
                newLevel = Mathf.Min(newLevel, item.TotalLevels);
                newLevel = Mathf.Max(0, newLevel);
                levelAdjustment[itemId] = newLevel - oldLevel;

                if (item.CurrentLevel != newLevel)
                {
                    // Items with the "TR_" prefix change level locally but are not sent to the
                    // server.
                    if (!item.Id.StartsWith("TR_"))
                    {
                        paths.Add(string.Format("itemStates.{0}.CurrentLevel", itemId));
                        values.Add(newLevel);
                    }

                    item.CurrentLevel = newLevel;
                    item.NotifyChange();
                }
            }
        }

        if (objectiveCompleteStatus != null)
        {
            foreach (string key in objectiveCompleteStatus.Keys.ToArray<string>())
            {
                bool complete = objectiveCompleteStatus[key];
                string[] segments = key.Split('.');
                // Mission and objective numbers are 1-based in the key, hence the -1 when
                // indexing. The time segment is ignored here.
                int missionNo = int.Parse(segments[0]);
                int objectiveNo = int.Parse(segments[1]);

                MissionSet missionSet = MissionManager.GetMissionSet(missionNo - 1);
                Mission mission = missionSet.Missions[objectiveNo - 1];
                if (mission.Accomplished != complete)
                {
                    mission.SetAccomplished(complete);
                    // Only objectives whose state actually changes are recorded for a possible
                    // rollback.
                    changedObjectives.Add(mission);

                    paths.Add(string.Format("missionStates.M{0}.{1}.Accomplished", missionNo, objectiveNo));
                    values.Add(complete ? 1 : 0);
                }
            }
        }

        if (missionCompleteStatus != null)
        {
            foreach (int missionId in missionCompleteStatus.Keys.ToArray<int>())
            {
                bool complete = missionCompleteStatus[missionId];

                MissionSet missionSet = MissionManager.GetMissionSet(missionId - 1);
                // Compares only. RewardCollected itself is set in applyTransaction, after the
                // server accepts the commit.
                if (missionSet.RewardCollected != complete)
                {
                    paths.Add(string.Format("missionStates.M{0}.RewardCollected", missionId));
                    values.Add(complete ? 1 : 0);
                }
            }
        }

        // Custom properties are sent as given, without comparing them to any current state.
        if (customIntProperties != null)
        {
            foreach (string path in customIntProperties.Keys.ToArray<string>())
            {
                paths.Add(path);
                values.Add(customIntProperties[path]);
            }
        }

        if (customFloatProperties != null)
        {
            foreach (string path in customFloatProperties.Keys.ToArray<string>())
            {
                paths.Add(path);
                values.Add(customFloatProperties[path]);
            }
        }

        if (customStringProperties != null)
        {
            foreach (string path in customStringProperties.Keys.ToArray<string>())
            {
                paths.Add(path);
                values.Add(customStringProperties[path]);
            }
        }
    }

    /// <summary>
    /// Because changedObjectives holds only flipped objectives, setting each to !complete restores
    /// its previous value. Levels are reverted by subtracting the clamped change stored in
    /// prepareTransaction: an item raised by +2 from 3 to 5 goes back to 3. Locks and reward flags
    /// were never applied locally, so they need no undo.
    /// </summary>
    private void cancelTransaction()
    {
        List<Item> changedItems = new List<Item>();

        if (objectiveCompleteStatus != null)
        {
            foreach (string key in objectiveCompleteStatus.Keys.ToArray<string>())
            {
                bool complete = objectiveCompleteStatus[key];
                string[] segments = key.Split('.');
                int missionNo = int.Parse(segments[0]);
                int objectiveNo = int.Parse(segments[1]);

                MissionSet missionSet = MissionManager.GetMissionSet(missionNo - 1);
                Mission mission = missionSet.Missions[objectiveNo - 1];
                if (changedObjectives.Contains(mission))
                {
                    mission.SetAccomplished(!complete);
                }
            }
        }

        if (levelAdjustment != null)
        {
            foreach (string itemId in levelAdjustment.Keys.ToArray<string>())
            {
                int change = levelAdjustment[itemId];

                Item item = GameData.GetItem(itemId);
                int oldLevel = item.CurrentLevel;
                int newLevel = oldLevel - change;
                newLevel = Mathf.Min(newLevel, item.TotalLevels);
                newLevel = Mathf.Max(0, newLevel);

                if (item.CurrentLevel != newLevel)
                {
                    item.CurrentLevel = newLevel;

                    // Notifications are deferred until every level is reverted, so each item is
                    // notified once.
                    if (!changedItems.Contains(item))
                    {
                        changedItems.Add(item);
                    }
                }
            }
        }

        for (int i = 0; i < changedItems.Count; i++)
        {
            changedItems[i].NotifyChange();
        }
    }

    /// <summary>
    /// Runs only after the server accepts the commit. It sets locks and reward flags, confirms
    /// objective states and notifies changed items. It then triggers the follow-up processing in a
    /// fixed order.
    /// </summary>
    private void applyTransaction()
    {
        List<Item> changedItems = new List<Item>();

        bool collectedMissionReward = false;

        if (lockStatus != null)
        {
            foreach (string itemId in lockStatus.Keys.ToArray<string>())
            {
                bool locked = lockStatus[itemId];

                Item item = GameData.GetItem(itemId);
                if (item.Locked != locked)
                {
                    item.Locked = locked;

                    if (!changedItems.Contains(item))
                    {
                        changedItems.Add(item);
                    }
                }
            }
        }

        if (objectiveCompleteStatus != null)
        {
            foreach (string key in objectiveCompleteStatus.Keys.ToArray<string>())
            {
                bool complete = objectiveCompleteStatus[key];
                string[] segments = key.Split('.');
                int missionNo = int.Parse(segments[0]);
                int objectiveNo = int.Parse(segments[1]);
                int totalTime = int.Parse(segments[2]);

                MissionSet missionSet = MissionManager.GetMissionSet(missionNo - 1);
                Mission mission = missionSet.Missions[objectiveNo - 1];

                // Logged for every recorded entry, including objectives already in the requested
                // state. This is the only stage that uses the time segment.
                AnalyticsManager.LogObjectiveComplete(missionNo, objectiveNo, totalTime);

                if (mission.Accomplished != complete)
                {
                    mission.SetAccomplished(complete);
                }
            }
        }

        if (missionCompleteStatus != null)
        {
            foreach (int missionId in missionCompleteStatus.Keys.ToArray<int>())
            {
                bool complete = missionCompleteStatus[missionId];

                MissionSet missionSet = MissionManager.GetMissionSet(missionId - 1);

                // Logged for every recorded mission, whether or not its reward flag changes.
                AnalyticsManager.LogMissionComplete(missionId);

                if (missionSet.RewardCollected != complete)
                {
                    missionSet.RewardCollected = complete;
                    // This flag is needed because reward collection changes no item, so nothing
                    // else would trigger ActivateCurrentMission below.
                    collectedMissionReward = true;
                }
            }
        }

        for (int i = 0; i < changedItems.Count; i++)
        {
            changedItems[i].NotifyChange();
        }

        // Resets only when a game is actually running.
        if (resetGameState)
        {
            RunningGameState gameState = RunningGame.state;
            if (gameState != null)
            {
                gameState.Reset();
            }
        }

        // Note that equipping changes need to come after Item changes.
        GameData.ProcessWeapons();

        // Runs after the item and weapon updates, so mission processing sees the committed state.
        MissionManager.Process(false);

        if (collectedMissionReward)
        {
            // Since collecting the mission reward does not change items, this has to be 
            // called explicitly, otherwise status updates will not reflect reward collection.
            MissionManager.ActivateCurrentMission();
        }
    }
}
