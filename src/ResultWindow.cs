/*
 * Fills the end-of-run results window from RunningGame.state. Each statistic counts up on screen
 * in its own coroutine while a shared looping sound plays. The cause of death picks a localisation
 * term and an illustration loaded from Resources. Highscore and rank texts also refresh whenever
 * GameData raises its change events; the handlers are subscribed in Start and removed in
 * OnDestroy. Meanwhile, processRewards keeps Continue disabled while, for Facebook-linked players,
 * it notifies overtaken friends through GameSparks requests, gifts rewards and refreshes friend
 * info, retrying after timeout dialogs. Only then is the run's blood credited and Continue enabled
 * again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

//This controls the results window for the Cabin, containing Survival Distance, Highscore, Survival Time, Globalrank, 
//friend rank, blood collected, deadites killed, and catered to the usage and repeat of those stats in social media as set by facebook settings

public class ResultWindow : WindowBase
{
    public Text SurvivalDistance;
    public Text Highscore;
    public Text GlobalRank;
    public Text FriendRank;
    public Text SurvivalTime;
    public Text BloodCollected;
    public Text DeaditesKilled;

    public Button ContinueButton;
    public Button FacebookButton;
    public GameObject FacebookImage;

    public Text DeathText;
    public RawImage DeathImage;

    private AudioSource audioSource;
    /// <summary>
    /// Counts how many counter coroutines are running. The sound plays while it is above 0, and
    /// processRewards waits for it to reach 0 before gifting.
    /// </summary>
    private int counters = 0;

    public static new void Show(Action closeAction = null)
    {
        WindowBase window = WindowBase.GetWindow("ResultWindow");
        if (window)
        {
            window.ShowWindow(closeAction);
        }
    }

    public static new void Hide()
    {
        WindowBase window = WindowBase.GetWindow("ResultWindow");
        if (window)
        {
            window.HideWindow(false);
        }
    }

    protected override void Start()
    {
        base.Start();

        GameData.OnHighscoreChanged += onHighscoreChanged;
        GameData.OnGlobalRankChanged += onGlobalRankChanged;
        GameData.OnFriendRankChanged += onFriendRankChanged;

        audioSource = GetComponent<AudioSource>();
    }

    private void OnDestroy()
    {
        GameData.OnHighscoreChanged -= onHighscoreChanged;
        GameData.OnGlobalRankChanged -= onGlobalRankChanged;
        GameData.OnFriendRankChanged -= onFriendRankChanged;
    }

    private void onHighscoreChanged(int score)
    {
        // Scores and distances share one format: the number followed by a smaller "m".
        Highscore.text = string.Format("{0}<size=80>m</size>", score);
    }

    private void onGlobalRankChanged(int rank)
    {
        GlobalRank.text = rank.ToString();
    }

    private void onFriendRankChanged(int rank)
    {
        FriendRank.text = rank.ToString();
    }

    protected override void onShow()
    {
        RunningGameState state = RunningGame.state;

        // With no running state, only the Facebook button and the death cause are set up. The stat
        // texts keep their old values and no rewards are processed.
        if (state)
        {

            Dictionary<string, object> metadata = new Dictionary<string, object>();
            // The run's figures also go to the recorder as metadata. The highscore flag is true
            // only when the distance beats the highscore held at the start of the run, and mission
            // is CurrentMissionSet plus one.
            metadata.Add("distance", state.Distance);
            metadata.Add("time", state.GameTime);
            metadata.Add("blood", state.Blooddrops);
            metadata.Add("highscore", state.Distance > state.HighscoreAtStart);
            metadata.Add("mission", MissionManager.CurrentMissionSet + 1);
            metadata.Add("deadites", state.GameKills);
            Everyplay.SetMetadata(metadata);

            StartCoroutine(incrementCounter(SurvivalDistance, "{0}<size=80>m</size>", state.Distance));
            StartCoroutine(incrementCounter(GlobalRank, "{0}", GameData.GlobalRank));
            // Friend rank is counted only for linked accounts, matching updateFacebookButton,
            // which hides that text otherwise.
            if (GameAccount.FacebookLinked)
            {
                StartCoroutine(incrementCounter(FriendRank, "{0}", GameData.FriendRank));
            }
            StartCoroutine(incrementTime(SurvivalTime, state.GameTime));
            StartCoroutine(incrementCounter(BloodCollected, "{0}", state.Blooddrops));
            StartCoroutine(incrementCounter(DeaditesKilled, "{0}", state.GameKills));
            // processRewards runs alongside the counters and waits for them itself before gifting.
            StartCoroutine(processRewards(state));
        }

        updateFacebookButton();

        // Damage types without a case leave the text term and texture from the previous showing.
        switch (RunningGame.EventHandler.GetComponent<vp_FPPlayerDamageHandler>().DeathDamageType)
        {
            case DamageType.Deadite:
                DeathText.GetComponent<Localize>().Term = "ResultWindow/DEADITE";
                DeathImage.texture = Resources.Load<Texture2D>("DeathIllustrations/DeathByDeadite");

                break;
            case DamageType.Hands:
                DeathText.GetComponent<Localize>().Term = "ResultWindow/HANDS";
                DeathImage.texture = Resources.Load<Texture2D>("DeathIllustrations/DeathByHands");
                break;
            case DamageType.Trauma:
                DeathText.GetComponent<Localize>().Term = "ResultWindow/TRAUMA";
                DeathImage.texture = Resources.Load<Texture2D>("DeathIllustrations/DeathByTrauma");
                break;
            case DamageType.Tree:
                DeathText.GetComponent<Localize>().Term = "ResultWindow/TREE";
                DeathImage.texture = Resources.Load<Texture2D>("DeathIllustrations/DeathByVTree");
                break;
            case DamageType.Vine:
                DeathText.GetComponent<Localize>().Term = "ResultWindow/VINE";
                DeathImage.texture = Resources.Load<Texture2D>("DeathIllustrations/DeathByVine");
                break;
            case DamageType.Witch:
                DeathText.GetComponent<Localize>().Term = "ResultWindow/WITCH";
                DeathImage.texture = Resources.Load<Texture2D>("DeathIllustrations/DeathByAbombination");
                break;
        }
    }

    private void updateFacebookButton()
    {
        bool linked = GameAccount.FacebookLinked;
        FriendRank.gameObject.SetActive(linked);
        FacebookImage.SetActive(!linked);
        FacebookButton.interactable = !linked;
    }

    protected override void onHide(bool success)
    {
        // The image reference is cleared before the texture is unloaded, so the RawImage never
        // holds an unloaded asset. UnloadUnusedAssets then frees anything else left unreferenced.
        if (DeathImage.texture != null)
        {
            Texture tex = DeathImage.texture;
            DeathImage.texture = null;
            Resources.UnloadAsset(tex);
        }


        Resources.UnloadUnusedAssets();
    }

    public void OnCabinButton()
    {
        UISounds.ButtonClick();
        // Fades to black over one second, opens the spell book while the screen is black, then
        // fades back in over another second.
        ScreenFade.StartFade(Color.clear, Color.black, 1.0f, 0, () =>
        {
            SpellBook.Show(true);

            ScreenFade.StartFade(Color.black, Color.clear, 1.0f, 0);
        });
    }

    public void OnSpellBookButton()
    {

    }

    /// <summary>
    /// Counts from 0 to finalValue over log10(finalValue) seconds of unscaled time, so it runs even
    /// while the game is paused. For example, 100 takes 2 s at 50 per second, and 10000 takes 4 s
    /// at 2500 per second. For 1 or less, the duration is 0, negative infinity or NaN, so the loop
    /// is skipped and the final value appears at once.
    /// </summary>
    private IEnumerator incrementCounter(Text text, string formatString, int finalValue)
    {
        beginSound();
        float duration = Mathf.Log10(finalValue);
        float time = 0;
        float step = ((float)finalValue) / duration;
        float value = 0;
        while (time < duration)
        {
            value += step * Time.unscaledDeltaTime;
            time += Time.unscaledDeltaTime;
            text.text = string.Format(formatString, (int)value);
            yield return null;
        }
        // The last frame can step past finalValue, so the exact value is written after the loop.
        text.text = string.Format(formatString, finalValue);
        endSound();
    }

    /// <summary>
    /// Uses the same timing as incrementCounter but reads the value as seconds and shows whole
    /// minutes and the remainder. For example, 125 becomes 2m 5s after about 2.1 s of counting.
    /// </summary>
    private IEnumerator incrementTime(Text text, int finalValue)
    {
        beginSound();
        float duration = Mathf.Log10(finalValue);
        float time = 0;
        float step = ((float)finalValue) / duration;
        float value = 0;
        int minutes = 0;
        int seconds = 0;
        while (time < duration)
        {
            value += step * Time.unscaledDeltaTime;
            time += Time.unscaledDeltaTime;
            minutes = (int)value / 60;
            seconds = (int)value - minutes * 60;
            text.text = string.Format("{0}<size=80>m</size>{1}<size=80>s</size>", minutes, seconds);
            yield return null;
        }
        minutes = finalValue / 60;
        seconds = finalValue - minutes * 60;
        text.text = string.Format("{0}<size=80>m</size>{1}<size=80>s</size>", minutes, seconds);
        endSound();
    }

    private IEnumerator processRewards(RunningGameState state)
    {
        // Continue stays disabled until the blood is credited at the end, so it can't be pressed
        // partway through this sequence.
        ContinueButton.interactable = false;

        bool done = false;
        bool processed = false;
        // Unlinked players skip straight to the blood credit.
        if (GameAccount.FacebookLinked)
        {
            if (state.Distance > state.HighscoreAtStart)
            {
                List<Reward> rewards = new List<Reward>();
                List<string> rewardDescriptions = new List<string>();
                foreach (var friend in GameAccount.Friends)
                {
                    Debug.LogError("Friend: " + friend.DisplayName + " Distance: " + friend.Distance);
                    // A friend counts as overtaken when their distance lies strictly between the
                    // old highscore and this run's distance. With an old best of 500 and a run of
                    // 800, a friend at 650 counts, but one at 500 or 800 does not.
                    if ((friend.Distance > state.HighscoreAtStart && friend.Distance < state.Distance) == true)
                    {
                        string message = "Facebook/PUSH_MESSAGE_PASSED";
                        string text = "Facebook/DIALOG_MESSAGE_PASSED";
                        string notificationtype = "PASS_FRIEND";
                        // Friends whose id is in KilledEnemies get the kill variant of the
                        // message, text and type; the rest get the pass variant. Each variant adds
                        // its reward and localised description only when GameSettings holds one.
                        if (state.KilledEnemies.Contains(friend.Id))
                        {
                            message = "Facebook/PUSH_MESSAGE_KILLED";
                            text = "Facebook/DIALOG_MESSAGE_KILLED";
                            notificationtype = "KILL_FRIEND";
                            if (GameSettings.ScheduledEnemyKillReward != null)
                            {
                                rewards.Add(GameSettings.ScheduledEnemyKillReward);
                                rewardDescriptions.Add(Translate.Text("Facebook/DIALOG_RESULT_KILLED", 1, false).Replace("{player}", friend.DisplayName));
                            }
                        }
                        else
                        {
                            if (GameSettings.ScheduledEnemyPassReward != null)
                            {
                                rewards.Add(GameSettings.ScheduledEnemyPassReward);
                                rewardDescriptions.Add(Translate.Text("Facebook/DIALOG_RESULT_PASSED", 1, false).Replace("{player}", friend.DisplayName));
                            }
                        }

                        Debug.LogError("SendLevelRequired: " + GameSettings.FacebookDeaditeLevelSee + " FriendLevel: " + friend.LastMission + " sent: " + (GameSettings.FacebookDeaditeLevelSee <= friend.LastMission));
                        // The friend is notified only when their LastMission is at least
                        // FacebookDeaditeLevelSee. Texts are translated into the friend's locale,
                        // or English when none is stored.
                        if (GameSettings.FacebookDeaditeLevelSee <= friend.LastMission)
                        {
                            string language = friend.Locale;
                            if (string.IsNullOrEmpty(language))
                            {
                                language = "English";
                            }

                            message = Translate.Text(language, message, 1, false).Replace("{player}", GameAccount.DisplayName);
                            text = Translate.Text(language, text, 1, false);
                            text = text.Replace("{old_distance}", friend.Distance.ToString());
                            text = text.Replace("{new_distance}", state.Distance.ToString());
                            text = text.Replace("{player}", GameAccount.DisplayName);

                            LogEventRequest_NotifyPlayer request = new LogEventRequest_NotifyPlayer();
                            request.Set_targetPlayer(friend.Id);
                            request.Set_notificationType(notificationtype);
                            request.Set_title("Evil Dead");
                            request.Set_message(message);
                            request.Set_description(text);
                            request.Set_distance(state.Distance.ToString());
                            // The time is sent as milliseconds since the Unix epoch in UTC,
                            // written as a decimal string.
                            request.Set_time((((long)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalMilliseconds).ToString()));
                            // Requests go out one at a time. Each must finish, including any
                            // timeout retries, before the next friend is handled.
                            yield return StartCoroutine(TryRequest(request));
                        }
                    }
                }

                // Rewards are gifted only when the player's mission number (CurrentMissionSet plus
                // one) reaches FacebookDeaditeLevelPlay and at least one reward was collected.
                if (GameSettings.FacebookDeaditeLevelPlay <= MissionManager.CurrentMissionSet + 1 && rewards.Count > 0)
                {
                    // Waits until every counter animation and its sound have finished, so gifting
                    // starts after the count-up.
                    while (counters > 0)
                    {
                        yield return null;
                    }

                    if (rewards.Count > 0)
                    {
                        done = false;

                        // GiftRewards is repeated until its callback reports success. processed
                        // makes the coroutine wait for each answer before deciding.
                        while (!done)
                        {
                            processed = false;
                            GameData.GiftRewards(false, "FacebookEnemies", rewards, rewardDescriptions, false, -1, (bool success) =>
                            {
                                processed = true;
                                if (success)
                                {
                                    done = true;
                                }
                            });

                            while (!processed)
                            {
                                yield return null;
                            }
                        }

                    }

                }
            }

            // Friend info is refreshed for every linked player. A failure shows the TIMEOUT
            // dialog, and the request is repeated once that dialog's callback runs.
            done = false;
            while (!done)
            {
                processed = false;
                GameAccount.UpdateFriendInfo((bool success) =>
                {
                    if (!success)
                    {
                        MessageDialog.Show("TIMEOUT", (bool result) =>
                        {
                            processed = true;
                        });
                    }
                    else
                    {
                        processed = true;
                        done = true;
                    }
                });
                while (!processed)
                {
                    yield return null;
                }
            }
        }
        // Blood is logged to analytics and credited only after all the steps above have completed.
        AnalyticsManager.SourceResource(ResourceType.Collected, CurrencyType.Blood, state.Blooddrops, "EndRun");
        GameData.EarnBlood(state.Blooddrops);
        ContinueButton.interactable = true;
    }

    /// <summary>
    /// Sends the request and waits for its answer. If the errors hold "error" set to "timeout", it
    /// shows the TIMEOUT dialog and resends after the dialog's callback. Success or any other error
    /// ends the coroutine without retrying.
    /// </summary>
    private IEnumerator TryRequest<IN, OUT>(GSTypedRequest<IN, OUT> request) where IN : GSTypedRequest<IN, OUT> where OUT : GSTypedResponse
    {
        bool done = false;
        bool processed;
        while (!done)
        {
            processed = false;
            request.Send((OUT response) =>
            {
                if (!response.HasErrors == true)
                {
                    processed = true;
                    done = true;
                }
                else if (response.Errors.ContainsKey("error") && response.Errors.GetString("error") == "timeout")
                {
                    MessageDialog.Show("TIMEOUT", (bool result) =>
                    {
                        processed = true;
                    });
                }
                else
                {
                    processed = true;
                    done = true;
                }
            });
            while (!processed)
            {
                yield return null;
            }
            
        }
    }

    /// <summary>
    /// beginSound and endSound reference-count the shared looping sound: the first counter to start
    /// plays it and the last to finish stops it.
    /// </summary>
    private void beginSound()
    {
        if (counters == 0)
        {
            audioSource.Play();
        }
        counters++;
    }

    private void endSound()
    {
        counters--;
        if (counters == 0)
        {
            audioSource.Stop();
        }
    }

    protected override void onCancelWindow()
    {
        // Cancelling the window acts like the cabin button.
        OnCabinButton();
    }

    public void OnFacebookButton()
    {
        // The button and friend-rank visibility are redrawn from the link state once the dialog's
        // callback runs.
        FacebookDialog.Show(false, () =>updateFacebookButton());
    }

    
}
