/*
 * Shows a leaderboard of up to seven rows, weekly or all-time distance, global or friends-only.
 * Enabling the component starts a coroutine that waits for GameSparks authentication and sends the
 * matching request. The response handler replaces every child of Entries with a fresh row, using
 * the self prefab for the signed-in player. Each LeaderboardEntry fills its texts and, given a
 * Facebook id, loads an avatar into a texture it owns and destroys with itself.
 */
using System.Collections;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.UI;

public class Leaderboard : MonoBehaviour
{
	public bool FriendsOnly;
	public bool Weekly;
	public RectTransform Entries;
	public LeaderboardEntry EntryPrefab;
	public LeaderboardEntry SelfEntryPrefab;

	public void OnEnable()
	{
		Refresh();
	}

	public void OnDisable() {
		foreach (Transform t in Entries.transform) {
			Destroy(t.gameObject);
		}
	}

	public void Refresh()
	{
		StartCoroutine(refresh());
	}

	private IEnumerator refresh()
	{
		// Polls every 0.2 seconds until GameSparks reports authentication, so no request is sent
		// before sign-in completes.
		while (!GS.Authenticated) {
			yield return new WaitForSeconds(0.2f);
		}

		if (Weekly) {
			new LeaderboardDataRequest_distanceLastWeek()
				.SetEntryCount(7)
				.SetSocial(FriendsOnly)
				.Send(leaderBoardResponse);
		} else {
			new LeaderboardDataRequest_distanceAllTime()
				.SetEntryCount(7)
				.SetSocial(FriendsOnly)
				.Send(leaderBoardResponse);
		}
	}
	
	/// <summary>
	/// Generic so one handler serves both request types. Old rows are destroyed first so that
	/// repeated refreshes do not stack rows.
	/// </summary>
	private void leaderBoardResponse<T>(T response) where T : LeaderboardDataResponse {

		foreach (Transform t in Entries.transform) {
			Destroy(t.gameObject);
		}

		foreach (var entry in response.Data) {

			LeaderboardEntry leaderboardEntry = null;

			//show seperate entry for yourself
			if(entry.UserId == GameAccount.UserId) {
				leaderboardEntry = Instantiate(SelfEntryPrefab);
			} else {
				leaderboardEntry = Instantiate(EntryPrefab);
			}


			// Passing false keeps the prefab's local position and scale under Entries instead of
			// preserving its world placement.
			leaderboardEntry.transform.SetParent(Entries, false);
			
			var rank = entry.Rank.ToString();
			var name = entry.UserName;
			// The score text is the numeric distance with an m suffix, so 1234 becomes 1234m. When
			// ExternalIds is null, fbId is null and Populate skips the avatar.
			var score = entry.GetNumberValue("distance") + "m";
			var externalIds = entry.ExternalIds;
			var fbId = externalIds == null ? null : externalIds.GetString("FB");

			leaderboardEntry.Populate(rank, fbId, name, score);

		}

	}

}

public class LeaderboardEntry : MonoBehaviour
{

	public Text Rank;
	public Text UserName;
	public Text Score;
	public RawImage AvatarImage;

	Texture2D avatar;

	void Start()
	{
		// The avatar image stays fully transparent until a picture has loaded.
		AvatarImage.color = new Color(0f,0f,0f,0f);
	}

	void OnDestroy()
	{
		// The avatar texture is created at runtime by showAvatar, so it is destroyed here to
		// release it.
		if (avatar)
			Destroy(avatar);
	}

	public void Populate(string rank, string facebookId, string name, string score) {

		if(string.IsNullOrEmpty(name)) name = "Player";

		Rank.text = rank;
		UserName.text = name;
		Score.text = score;
		
		if (!string.IsNullOrEmpty(facebookId)) {
			// The avatar is requested at 320x320 and cached under the id plus .png. With no id, no
			// request is made and the image stays hidden.
			string avatarUrl = "https://graph.facebook.com/" + facebookId + "/picture?width=320&height=320";
			StartCoroutine(showAvatar(avatarUrl, facebookId + ".png"));
        }
	}

	public IEnumerator showAvatar(string avatarUrl, string fileName) {

		if (!string.IsNullOrEmpty(avatarUrl)) {

			using (WWW www = Utilities.getCachedWWW (avatarUrl, fileName)) {
				yield return www;
	
				if (string.IsNullOrEmpty (www.error)) {

					// The texture starts at the image rect's size, for example 100x100, and
					// LoadImageIntoTexture then replaces its size and contents with the download.
					// On a download error the image stays transparent.
					avatar = new Texture2D( (int) (AvatarImage.rectTransform.sizeDelta.x), (int) (AvatarImage.rectTransform.sizeDelta.y ) );

					www.LoadImageIntoTexture (avatar);
					
					AvatarImage.texture = avatar;
					AvatarImage.color = Color.white;
				}
			}
		}
	}
}
