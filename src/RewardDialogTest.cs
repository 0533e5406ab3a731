/*
 * Once GameAccount reports ready, builds a mystery bag holding an unlock, a blood reward, a tokens
 * reward and an upgrade, and passes it to GameData.GiftReward. OnReady is subscribed before the
 * GameAccount component is added in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardDialogTest : MonoBehaviour {

	void Start () {
		GameAccount.OnReady += OnReady;
		gameObject.AddComponent<GameAccount>();
	}

	void OnReady ()
	{

		Reward EntireBag = new Reward();
		EntireBag.Type = RewardType.MysteryBag;

		Reward BloodReward = new Reward();
		BloodReward.Type = RewardType.Blood;
		BloodReward.RewardParamInt = 1003;

		Reward TokenReward = new Reward();
		TokenReward.Type = RewardType.Tokens;
		TokenReward.RewardParamInt = 1003;

		Reward UnlockReward = new Reward();
		UnlockReward.Type = RewardType.Unlock;
		UnlockReward.RewardParamString = "WP_KANDARIAN_BLADE";

		Reward Upgrade = new Reward();
		Upgrade.Type = RewardType.UpgradeLevel;
		Upgrade.RewardParamString = "WP_KANDARIAN_BLADE";

		EntireBag.RewardParamArray = new Reward[]
		{
			UnlockReward, 
			BloodReward,
			TokenReward,
			Upgrade
		};

		GameData.GiftReward(false, "Test", EntireBag, -1, null);
	}
}
