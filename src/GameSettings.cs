/*
 * Holds game-wide tuning values as static members, so all code reads and writes one shared copy
 * without needing an instance. Only the two properties are persisted through PlayerPrefs. Every
 * other field lives in memory only and starts from its initializer, or the type default, each time
 * the program loads, until some code assigns it.
 */
using UnityEngine;

public class GameSettings
{
    public static bool DebugMode = false;

    /// <summary>
    /// PlayerPrefs has no bool API, so this is stored as an int. An absent key reads as 1, so the
    /// feature is on until it is set false. Any stored value other than 1 reads as false.
    /// </summary>
    public static bool EveryplayEnabled 
    {
        get 
        {
            return PlayerPrefs.GetInt("EveryplayEnabled", 1) == 1;
        }

        set
        {
            PlayerPrefs.SetInt("EveryplayEnabled", (value ? 1 : 0));
        }
    }

    /// <summary>
    /// Reads back 0 when the key was never saved. The setter stores the raw int with no range
    /// check.
    /// </summary>
    public static int FacecamMode
    {
        get
        {
            return PlayerPrefs.GetInt("FacecamMode", 0);
        }

        set
        {
            PlayerPrefs.SetInt("FacecamMode", value);
        }
    }

    /// <summary>
    /// These three, like the other fields without initializers, stay 0, null or false until
    /// assigned elsewhere.
    /// </summary>
    public static int SpellEnabledMission;
    public static int ReviveAdsEnabledMission;
    public static int SampleAdsEnabledMission;

    public static float ReviveAdChance = 0.1f;
    public static float SampleAdChance = 0.1f;

    public static int InterstitialFrequency = 5;

    public static int SpellPiecesRequired = 5;
    public static bool DisplayCrosshair = true;

    public static string HelpURL;

    public static bool CheckBufferSupport;

    public static bool LikeClicked = false;
    public static float LikeAdChance = 0.1f;
    public static int LikeAdCap = 2;
    public static int LikeAdEnabledMission = 3;
    public static string LikeURL = "https://social.example/gamepage";

    public static float KandarianDaggerRechargeTime = 9.5f;
    public static float KandarianDaggerDischargeTime = 0.5f;

    /// <summary>
    /// Reward references start null, so any reader must handle the unset case.
    /// </summary>
    public static Reward DefaultUnlockSubstituteReward = null;
    public static Reward DefaultLevelSubstituteReward = null;

    public static int WitchKillReward = 10;

    public static int ScheduledEnemyFreeZone = 150;
    public static int ScheduledEnemyBucketSize = 150;
    public static int ScheduledEnemySpawnDistance = 60;


    public static Reward[] DailyRewards = null;

    public static bool FacebookDeaditeDebug = false;
    public static bool ShowProfileOnUI = true;
    public static bool ShowProfileOnDeadite = true;
    public static bool ShowNameOnDeadite = true;
    public static int FacebookDeaditeLevelPlay = 10;
    public static int FacebookDeaditeLevelSee = 10;

    public static Reward FacebookLoginReward = null;
    public static Reward FacebookInviteReward = null;
    public static Reward ScheduledEnemyPassReward = null;
    public static Reward ScheduledEnemyKillReward = null;
}
