/*
 * Plain record of a friend's profile and game progress; AvatarUrl builds a 320 by 320 Facebook
 * Graph profile picture address from FacebookId.
 */
using UnityEngine;
using Facebook;
using MiniJSON;
using Facebook.Unity;


public struct GameFriend
{
	public string Id;
	public string FacebookId;

	public string DisplayName;
	public string Gender;
	public string Locale;
	public float Timezone;

	public int Distance;
	public int LastMission;

	public bool Rewarded;

	public string AvatarUrl
	{
		get { return "https://graph.facebook.com/" + FacebookId + "/picture?width=320&height=320"; }
	}
}
