/*
 * Checks the scores page, Facebook linking, friends who share one server store, and push
 * registration through the built game. A facebookId passed to Play.Run or Scripts.Seeded sets
 * FACEBOOK_ID and the name "Player " plus the id, and the Link script logs in from the cabin. Two
 * players seeded on the same gs.json meet each other through it.
 */
using System.IO;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

public class SocialJobTests
{
	const string Link = "tap FacebookButton; wait 2; tap Login; wait 5";

	[Fact]
	public void TheScoresPageRanksThePostedDistance()
	{
		string data = Scripts.Seeded(p => Scripts.Sets(p, 2));
		string output = Play.Run(Scripts.Run + "; tap CabinButton; wait 3; tap ScoresClicked; wait 3; screen", data);
		string distance = Regex.Match(output, @"PostResults: d:(\d+)").Groups[1].Value;
		Assert.NotEmpty(distance);
		string last = Scripts.Last(output);
		// The posted distance must appear twice as a rank-1 line for the player.
		Assert.Equal(2, Regex.Matches(last, "Rank=\"1\"  UserName=\"Player\"  Score=\"" + distance + "m\"").Count);
		Assert.Contains("FacebookFriends", last);
	}

	[Fact]
	public void FacebookLinksRewardsOnceLogsOutAndInvites()
	{
		// The last argument gives Facebook id 111. The script links, collects the reward, opens
		// and closes the invite, logs out, and then logs in again.
		string output = Play.Run(Scripts.Cabin + "; " + Link + "; screen; tap Button; wait 2; tap Invite; wait 1; tap CloseButton; wait 2; tap Settings; wait 1; tap FacebookButton; wait 2; tap LogoutButton; wait 2; screen; tap Ok; wait 5; screen; tap FacebookButton; wait 2; tap Login; wait 5; screen", null, null, null, "111");
		Assert.Contains("GS: Logging into GameSparks using Facebook token", output);
		Assert.Contains("Thanks for connecting with Facebook!", output);
		Assert.Contains("DescriptionText=\"10 tokens\"", output);
		Assert.Contains("UnlockMessage=\"Friends appear in the forest from mission 2\"", output);
		// The starting 5 tokens plus the 10-token link reward make 15.
		Assert.Contains("state: Cabin  blood: 100  tokens: 15", output);
		Assert.Contains("[Log] {\"cancelled\":true}", output);
		Assert.Contains("TitleText=\"Log out of Facebook?\"", output);
		Assert.Contains("GS: Logging into GameSparks using Device Authentication", output);
		Assert.Contains("FacebookButtonText=\"Log in\"", output);
		string last = Scripts.Last(output);
		Assert.Contains("FacebookButtonText=\"Invite\"", last);
		// After the second login the tokens are still 15 and no reward dialog is shown, so the
		// link reward is paid only once.
		Assert.Contains("tokens: 15", last);
		Assert.DoesNotContain("RewardDialog", last);
	}

	// a rabbit's foot takes the first 5 hits, so the brutes of mission 2 do not end the run before the friend's deadite is met
	[Fact]
	public void FriendsShareTheServerMeetInTheForestAndHearWhenBeaten()
	{
		string store = Path.Combine(Play.NewFolder(), "gs.json");
		// The friend, id 111, is placed at mission 2 with an all-time distance of 250 and is
		// linked by the seeding run.
		string friend = Scripts.Seeded(p => { Scripts.Sets(p, 1); p["scores"] = new JsonObject { ["distanceAllTime"] = 250 }; p["lastMission"] = 2; }, null, store, "111", Link);
		// The player, id 222, is seeded on the same store with the health upgrade and one rabbit's
		// foot.
		string player = Scripts.Seeded(p => { Scripts.Sets(p, 1); Scripts.Own(p, "UP_HEALTH_UPGRADE", 3); Scripts.Own(p, "LC_RABBITS_FOOT", 1); }, null, store, "222", Link);
		string beating = Play.Run(Scripts.Cabin + "; tap Button; wait 2; tap DoorTrigger; wait 4; tap LC_RABBITS_FOOT; wait 4" + Scripts.Swipes(40) + "; key F; wait 1; screen; wait 70; screen", player, store, null, "222");
		Assert.Contains("Spawning Scheduled Enemy (0) Player 111", beating);
		Assert.Contains("ProfileName=\"Player 111\"", beating);
		Assert.Contains("MessageText=\"You killed Player 111's deadite!\"", beating);
		// The friend starts again on his own folder with the shared store and is told who killed
		// his deadite.
		string message = Play.Run(Scripts.Cabin + "; screen", friend, store, null, "111");
		Assert.Contains("window InfoDialog:", Scripts.Last(message));
		Assert.Contains("Player 222", Scripts.Last(message));
		Assert.Contains("KILL_FRIEND Message", message);
	}

	[Fact]
	public void TheReadyAccountSendsItsPushRegistration()
	{
		string data = Play.NewFolder();
		// A new player only waits 2 s; by then the push id has been written to the store file.
		string output = Play.Run("wait 2", data);
		Assert.Contains("Registred for push notifications", output);
		Assert.Contains("\"pushId\"", File.ReadAllText(Path.Combine(data, "gs.json")));
	}
}
