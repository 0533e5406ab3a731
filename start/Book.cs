// The spell book (missions and scores) and the Achievements window with their leaderboards.
using UnityEngine;
using UnityEngine.UI;

public static class Book
{
	/// <summary>
	/// Registers two windows: the spell book, with its missions page shown and scores page hidden,
	/// and the Achievements window with its friends toggle and boards. Make.Window fills and wires
	/// each window after its setup runs.
	/// </summary>
	public static void Build()
	{
		Make.Window<SpellBook>("SpellBook", (book, window) =>
		{
			book.CanClose = true;
			book.gameObject.AddComponent<AudioSource>();
			book.Narration = new[] { Rig.Clip("Narration") };
			book.Missions = missions(window).gameObject;
			book.Achievements = scores(window).gameObject;
			// These are plain Buttons with no listener added here, placed on the missions page.
			book.ScoresButton = Make.Add<Button>("ScoresClicked", book.Missions.transform);
			book.ShareVideoButton = Make.Add<Button>("Share", book.Missions.transform);
			book.EditVideoButton = Make.Add<Button>("Edit", book.Missions.transform);
			// This is null when no DebugSkip object exists yet, and the window's Fill then makes
			// an empty object named after the field under Window.
			book.DebugSkipButton = Make.Find(book.Missions.transform, "DebugSkip");
			Make.Add<Button>("MissionsClicked", book.Achievements.transform);
		});
		Make.Window<Achievements>("Achievements", (achievements, window) =>
		{
			// Unlike the scores page's toggle, this one gets no listener here.
			achievements.FriendsOnly = Make.Go("FriendsOnly", window);
			Make.Add<Toggle>("ToggleFriends", achievements.FriendsOnly.transform);
			leaderboards(window);
		});
	}

	// the missions page: the set's totals, navigation, collect and one Missionboard
	static MissionPages missions(Transform parent)
	{
		// Fields assigned by hand below are not null, so the later Fill leaves them alone and
		// supplies only the rest.
		var pages = Make.Add<MissionPages>("Missions", parent);
		Transform t = pages.transform;
		pages.MissionIndicator = Make.Localized("MissionIndicator", t, "Missions/MISSION", pages.LocaliseMissionTitle);
		pages.TotalDistance = Make.Localized("TotalDistance", t, "Missions/TOTAL_DISTANCE", pages.LocaliseMissionDistance);
		pages.TotalTime = Make.Localized("TotalTime", t, "Missions/TOTAL_TIME", pages.LocaliseMissionTime);
		pages.TotalKills = Make.Localized("TotalKills", t, "Missions/TOTAL_KILLS", pages.LocaliseMissionKills);
		pages.TotalBruteKills = Make.Localized("TotalBruteKills", t, "Missions/TOTAL_BRUTE_KILLS", pages.LocaliseMissionBruteKills);
		pages.Distance = Make.Localized("Distance", t, "Missions/DISTANCE");
		pages.Time = Make.Localized("Time", t, "Missions/TIME");
		pages.Kills = Make.Localized("Kills", t, "Missions/KILLS");
		pages.BruteKills = Make.Localized("BruteKills", t, "Missions/BRUTE_KILLS");
		pages.PreviousButton = Make.Button("ScrollLeft", t, pages.ScrollLeft).gameObject;
		pages.NextButton = Make.Button("ScrollRight", t, pages.ScrollRight).gameObject;
		// Wire and Fill both look objects up by name before making one, so a button or field named
		// CollectButton lands on this object.
		Transform collect = Make.Go("CollectButton", t).transform;
		pages.ContinueButtonText = Make.Text("ContinueButtonText", collect);
		pages.CollectButtonText = Make.Text("CollectButtonText", collect);
		Make.Wire(pages, t);
		Make.Fill(pages, t);
		var board = Make.Add<Missionboard>("Missionboard", t);
		// The entry prefab is registered under this Resources path and built once by entry().
		board.EntryPrefab = Make.Prefab("SpellBook/MissionEntry", entry);
		// The award button collects through the pages' OnCollect.
		board.AwardButton = Make.Button("AwardButton", board.transform, pages.OnCollect);
		board.AwardButtonContentReady = Make.Go("AwardButtonContentReady", board.AwardButton.transform);
		board.AwardButtonContentIncomplete = Make.Go("AwardButtonContentIncomplete", board.AwardButton.transform);
		// Three clips the board holds as its Achieved sounds.
		board.Achieved = new[] { Rig.Clip("Achieved1"), Rig.Clip("Achieved2"), Rig.Clip("Achieved3") };
		// The board is filled under itself, so its missing fields become its own children.
		Make.Fill(board, board.transform);
		return pages;
	}

	// a mission line: icon, text, and the Skip (SkipCost) and RateButton buttons under Button
	static MissionEntry entry()
	{
		var entry = Make.Add<MissionEntry>("MissionEntry");
		entry.gameObject.AddComponent<AudioSource>();
		entry.Button = Make.Go("Button", entry.transform);
		var skip = Make.Add<SkipCost>("Skip", entry.Button.transform);
		skip.Text = Make.Localized("Text", skip.transform, null, skip.OnLocalisePriceText);
		Make.Fill(skip, skip.transform);
		entry.Skip = Make.Button("Skip", entry.Button.transform, entry.OnSkip).gameObject;
		entry.RateButton = Make.Button("RateButton", entry.Button.transform, entry.OnRate).gameObject;
		entry.Completed = Make.Go("Completed", entry.Button.transform);
		Make.Fill(entry, entry.transform);
		return entry;
	}

	// the scores page: friends toggle (or the Facebook button) over the two distance boards
	static ScorePages scores(Transform parent)
	{
		var scores = Make.Add<ScorePages>("Scores", parent);
		scores.FriendsOnly = Make.Go("FriendsOnly", scores.transform);
		// The listener ignores the new value and calls OnToggleFriends on every change.
		Make.Toggle("ToggleFriends", scores.FriendsOnly.transform, on => scores.OnToggleFriends());
		scores.FriendsFacebook = Make.Button("FacebookFriends", scores.transform, scores.OnFacebookFriends).gameObject;
		leaderboards(scores.transform);
		// It starts hidden, so only the missions page shows at first.
		scores.gameObject.SetActive(false);
		return scores;
	}

	static void leaderboards(Transform parent)
	{
		// Builds an all-time board and then a weekly one, each with an Entries container and entry
		// and self-entry prefabs. The scores page and the Achievements window each get their own
		// pair.
		foreach (bool weekly in new[] { false, true })
		{
			var board = Make.Add<Leaderboard>(weekly ? "Weekly" : "AllTime", parent);
			board.Weekly = weekly;
			board.Entries = Make.Add<RectTransform>("Entries", board.transform);
			board.EntryPrefab = Make.Prefab("SpellBook/LeaderboardEntry", () => leaderboardEntry("LeaderboardEntry"));
			board.SelfEntryPrefab = Make.Prefab("SpellBook/SelfEntry", () => leaderboardEntry("SelfEntry"));
		}
	}

	static LeaderboardEntry leaderboardEntry(string name)
	{
		var entry = Make.Add<LeaderboardEntry>(name);
		// Adding a RectTransform replaces the new object's Transform, giving a UI child that holds
		// the avatar RawImage.
		Make.Add<RectTransform>("AvatarImage", entry.transform).gameObject.AddComponent<RawImage>();
		Make.Fill(entry, entry.transform);
		return entry;
	}
}
