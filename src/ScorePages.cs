/*
 * Switches every child leaderboard between friends-only and global from a toggle. It shows either
 * the friends toggle or a Facebook prompt, depending on whether the account is linked.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScorePages : MonoBehaviour {
	public UnityEngine.GameObject FriendsOnly;
	public UnityEngine.GameObject FriendsFacebook;

	Toggle toggle;
	Leaderboard[] leaderBoards;

	void Awake() {
		// Takes the first Toggle among the children, inactive ones included.
		toggle = GetComponentsInChildren<Toggle>(true)[0];
		leaderBoards = GetComponentsInChildren<Leaderboard>(true);
	}

	public void OnToggleFriends() {
		foreach (var leaderBoard in leaderBoards) {
			leaderBoard.FriendsOnly = toggle.isOn;
			leaderBoard.Refresh();
		}
	}

	public void OnFacebookFriends() {
		FacebookDialog.Show(false, () => { 
			updateFacebook();
			if (GameAccount.FacebookLinked) {
				toggle.isOn = true;
			}
		});
	}

	void OnEnable() {
		updateFacebook();
	}

	void updateFacebook() {
		FriendsOnly.SetActive(GameAccount.FacebookLinked);
		FriendsFacebook.SetActive(!GameAccount.FacebookLinked);
	}
}
