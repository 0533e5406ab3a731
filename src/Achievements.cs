/*
 * Provides a leaderboard window that static helpers open and close by looking it up by name. A
 * friends-only toggle is applied to every child leaderboard, and the friends-only control is shown
 * only when the account is linked to Facebook.
 */
using UnityEngine;
using System;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using GameSparks.Api.Responses;
using GameSparks.Core;
using Facebook.Unity;

public class Achievements : WindowBase
{
	private Toggle toggle;
	private Leaderboard[] leaderBoards;
	public GameObject FriendsOnly;

	protected override void Awake()
	{
		base.Awake();

		// Takes the first Toggle among the children, inactive ones included, so the window needs
		// at least one.
		toggle = GetComponentsInChildren<Toggle>(true)[0];

		leaderBoards = GetComponentsInChildren<Leaderboard>(true);
	}

	public static void Show(Action closeAction = null)
	{
		var window = WindowBase.GetWindow("Achievements");
		if (window)
		{
			window.ShowWindow(closeAction);
		}
	}
	
	public static void Hide()
	{
		var window = WindowBase.GetWindow("Achievements");
		if (window)
		{
			window.HideWindow();
		}
	}

	public void OnToggleFriends()
	{
		foreach (var l in leaderBoards)
		{
			l.FriendsOnly = toggle.isOn;
			l.Refresh();
		}
	}

    public void onBackButton()
    {
		UISounds.Back();

		HideWindow();
    }
	
	protected override void onShow()
	{
		if (FriendsOnly)
		{
			FriendsOnly.SetActive(GameAccount.FacebookLinked);
		}
	}
}
