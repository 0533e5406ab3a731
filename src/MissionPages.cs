/*
 * Shows one mission set at a time on the first Missionboard child, or a coming-soon page while
 * MissionManager.ComingSoon is set. ScrollLeft and ScrollRight either toggle the coming-soon page
 * or move MissionManager's current set, then call Refresh. Refresh repopulates the board, swaps
 * the collect button's graphic, and updates the stat labels and the navigation arrows. OnCollect
 * either gifts the finished set's reward, locking the buttons until the callback, or activates the
 * current mission and leaves the spell book. The Localise methods read and overwrite the static
 * Localize.MainTranslation, filling its {0} placeholder with the current set's figures, or a blank
 * during coming soon.
 */
using I2.Loc;
using System;
using UnityEngine;
using UnityEngine.UI;

public class MissionPages : MonoBehaviour
{
	public GameObject ActiveIfCompleted;
	public GameObject ActiveIfIncomplete;
	public Text MissionIndicator;
	public Text TotalDistance;
	public Text TotalTime;
	public Text TotalKills;
	public Text TotalBruteKills;
	public Text Distance;
	public Text Time;
	public Text Kills;
	public Text BruteKills;
	public GameObject PreviousButton;
	public GameObject NextButton;
	public Button CollectButton;
	public Graphic ContinueButtonText;
	public Graphic CollectButtonText;

	/// <summary>
	/// Inactive children are included, but only element 0 is used in this class.
	/// </summary>
	private Missionboard[] missionBoards;
	/// <summary>
	/// May be null when no SpellBook is above this object; the button methods check for that.
	/// </summary>
	private SpellBook spellBook;
	/// <summary>
	/// True while the coming-soon page is the one displayed, and it only matters when
	/// MissionManager.ComingSoon is set.
	/// </summary>
	private bool showComingSoon = true;
	public GameObject ComingSoon;
	private AudioSource audioSource;

	/// <summary>
	/// Assigned only in Refresh's set branch, so it is null until a set is first shown and keeps
	/// the last shown set while coming soon is displayed.
	/// </summary>
	private MissionSet current;

	private void Awake()
	{
		missionBoards = GetComponentsInChildren<Missionboard>(true);
		spellBook = GetComponentInParent<SpellBook>();
		audioSource = GetComponent<AudioSource>();
	}

	private void OnEnable()
	{
		// Reopening the view while coming soon is available always lands on that page first.
		if (MissionManager.ComingSoon)
		{
			showComingSoon = true;
		}
		Refresh();
	}

	/// <summary>
	/// From the coming-soon page, the first step left only hides that page and shows the current
	/// set without moving; otherwise it steps to the previous set. Refresh(false) skips the
	/// completion animations.
	/// </summary>
	public void ScrollLeft()
	{
		if (MissionManager.ComingSoon && showComingSoon)
		{
			showComingSoon = false;
		}
		else
		{
			MissionManager.PreviousMissionSet();
		}
			
		Refresh(false);
	}

	/// <summary>
	/// This mirrors ScrollLeft: when coming soon exists but isn't shown, a step right opens that
	/// page instead of advancing a set.
	/// </summary>
	public void ScrollRight()
	{
		if (MissionManager.ComingSoon && !showComingSoon)
		{
			showComingSoon = true;
		}
		else
		{
			MissionManager.NextMissionSet();
		}
		Refresh(false);
	}

	/// <summary>
	/// Locks the board, the collect button, both arrows and the parent spell book while a reward
	/// grant is pending.
	/// </summary>
	public void DisableButtons()
	{
		missionBoards[0].DisableButtons();
		CollectButton.interactable = false;
		PreviousButton.GetComponent<Button>().interactable = false;
		NextButton.GetComponent<Button>().interactable = false;
		if (spellBook != null)
		{
			spellBook.DisableButtons();
		}
	}

	public void EnableButtons()
	{
		missionBoards[0].EnableButtons();
		CollectButton.interactable = true;
		if (spellBook != null)
		{
			spellBook.EnableButtons();
		}
		// The arrows are restored through updateNav, which makes them interactable again and also
		// re-evaluates which of them is visible.
		updateNav();
	}

	public void Refresh(bool animated = true)
	{
		// Populating with null clears the entries and shows the award button in its incomplete
		// state; the collect button keeps the Continue graphic because nothing can be collected.
		if (MissionManager.ComingSoon && showComingSoon)
		{
			missionBoards[0].Populate(null, false);

            ComingSoon.SetActive(true);

			if (ActiveIfCompleted)
			{
				ActiveIfCompleted.SetActive(false);
			}
			if (ActiveIfIncomplete)
			{
				ActiveIfIncomplete.SetActive(true);
            }

			CollectButton.targetGraphic = ContinueButtonText;

		}
		else
		{
			int index = MissionManager.CurrentMissionSet;

			current = MissionManager.GetMissionSet(index);
			missionBoards[0].Populate(current, animated);

            // True only when a reward is waiting. For example, a finished set whose reward was
            // already collected counts as false, so Continue is shown.
            bool isComplete = current.IsComplete && (!current.RewardCollected);

			if (ActiveIfCompleted)
			{
				ActiveIfCompleted.SetActive(isComplete);
			}
			if (ActiveIfIncomplete)
			{
				ActiveIfIncomplete.SetActive(!isComplete);
			}
			if (isComplete)
			{
				CollectButton.targetGraphic = CollectButtonText;
			}
			else
			{
				CollectButton.targetGraphic = ContinueButtonText;
			}

			ComingSoon.SetActive(false);
		}

		updateMissionIndicator();
		updateNav();
	}

	public void OnCollect()
	{
		// The reward path needs a shown set that is complete and not yet collected; in every other
		// case the button acts as Continue.
		if (current != null && current.IsComplete && !current.RewardCollected)
		{
			if (audioSource)
			{
				audioSource.Play();
			}
			DisableButtons();

			// The success flag is ignored, so the buttons are re-enabled, the missions are
			// processed and the page is refreshed whether or not the gift succeeded.
			// GetComponentInParent also searches this GameObject itself.
			GameData.GiftReward(false, "MissionReward", current.Reward, current.Set, (bool success) =>
			{
				EnableButtons();

				MissionManager.Process(true);

				if (GetComponentInParent<MissionPages>() != null)
				{
					GetComponentInParent<MissionPages>().Refresh(true);
				}
			});
		}
		else
		{
			// Continue path: activates the current set's mission, then closes through the spell
			// book's back handling.
			MissionManager.ActivateCurrentMission();

			if (GetComponentInParent<SpellBook>() != null)
            {
				GetComponentInParent<SpellBook>().onBackButton();
			}
		}
    }

	/// <summary>
	/// Debug skip for the active set when its reward is uncollected. One reward transaction marks
	/// each unaccomplished objective among the first three complete, as objectives 1 to 3, and the
	/// page refreshes only on success. Objectives and the reward come from current, while the set
	/// id and time come from MissionManager.CurrentSet. Needs at least three missions.
	/// </summary>
	public void OnDebugSkip()
	{
		if (MissionManager.CurrentMissionIsActiveMission())
		{
			var set = MissionManager.CurrentSet;

			if (!set.RewardCollected)
			{
				var transaction = GameData.GetRewardTransaction("OnDebugSkip", new [] { current.Reward }, set.Set);
				if (!current.Missions[0].Accomplished)
				{
					transaction.ObjectiveCompleteStatus(set.Set, 1, true, set.TotalTime);
				}
				if (!current.Missions[1].Accomplished)
				{
					transaction.ObjectiveCompleteStatus(set.Set, 2, true, set.TotalTime);
				}
				if (!current.Missions[2].Accomplished)
				{
					transaction.ObjectiveCompleteStatus(set.Set, 3, true, set.TotalTime);
				}

				transaction.Execute(false, (bool success) =>
				{
					if (success)
					{
						GetComponentInParent<MissionPages>().Refresh(true);
					}
				});
			}
		}
	}

	private bool displayComingSoon()
	{
		return MissionManager.ComingSoon && showComingSoon;
	}

	/// <summary>
	/// Previous hides on the first set. Next hides while coming soon is displayed, at the last set
	/// when there is no coming-soon page, or on the active set outside DebugMode. For example, with
	/// 5 sets, no coming soon and index 4, atLast is true and Next hides.
	/// </summary>
	private void updateNav()
	{
		bool atFirst = MissionManager.CurrentMissionSet == 0;
		bool atLast = MissionManager.CurrentMissionSet == MissionManager.MissionSetCount - 1;
		bool currentMissionIsActiveMission = MissionManager.CurrentMissionIsActiveMission();
		bool swapAtLast = (MissionManager.ComingSoon && showComingSoon) || (atLast && !MissionManager.ComingSoon) || (currentMissionIsActiveMission && !GameSettings.DebugMode);

		PreviousButton.SetActive(!atFirst);
		PreviousButton.GetComponent<Button>().interactable = true;
		
		NextButton.SetActive(!swapAtLast);
		NextButton.GetComponent<Button>().interactable = true;
	}

	/// <summary>
	/// All stat labels show or hide together. Re-localizing them only when a current set exists
	/// matters because most Localise callbacks read MissionManager.CurrentSet.
	/// </summary>
	void updateMissionIndicator()
	{
		MissionIndicator.gameObject.SetActive(!displayComingSoon());
		TotalDistance.gameObject.SetActive(!displayComingSoon());
		TotalTime.gameObject.SetActive(!displayComingSoon());
		TotalKills.gameObject.SetActive(!displayComingSoon());
		TotalBruteKills.gameObject.SetActive(!displayComingSoon());
		Distance.gameObject.SetActive(!displayComingSoon());
		Time.gameObject.SetActive(!displayComingSoon());
		Kills.gameObject.SetActive(!displayComingSoon());
		BruteKills.gameObject.SetActive(!displayComingSoon());

		if (MissionManager.CurrentSet != null && !displayComingSoon())
		{
			MissionIndicator.GetComponent<Localize>().OnLocalize(true);
			TotalDistance.GetComponent<Localize>().OnLocalize(true);
			TotalTime.GetComponent<Localize>().OnLocalize(true);
			TotalKills.GetComponent<Localize>().OnLocalize(true);
			TotalBruteKills.GetComponent<Localize>().OnLocalize(true);
			Distance.GetComponent<Localize>().OnLocalize(true);
			Time.GetComponent<Localize>().OnLocalize(true);
			Kills.GetComponent<Localize>().OnLocalize(true);
			BruteKills.GetComponent<Localize>().OnLocalize(true);
		}
    }

	public void LocaliseMissionTitle()
	{
		if (!displayComingSoon())
		{
			// Fills {0} with the one-based set number, so index 0 is shown as 1.
			Localize.MainTranslation = String.Format(Localize.MainTranslation, (MissionManager.CurrentMissionSet + 1));
		}
		else
		{
			Localize.MainTranslation = " ";
		}
	}

	public void LocaliseMissionDistance()
	{
		if (!displayComingSoon())
		{
			Localize.MainTranslation = String.Format(Localize.MainTranslation, MissionManager.CurrentSet.TotalDistance);
		}
		else
		{
			Localize.MainTranslation = " ";
		}
	}
	
	public void LocaliseMissionTime()
	{
		if (!displayComingSoon())
		{
			// The seconds are added to today's midnight only so DateTime formatting can be used:
			// 3725 s gives 1:02:05 with H:mm:ss, and 125 s gives 2:05 with m:ss.
			TimeSpan ts = TimeSpan.FromSeconds(MissionManager.CurrentSet.TotalTime);
			DateTime dt = DateTime.Now.Date + ts;
			string missionTime = dt.ToString(ts.TotalHours >= 1 ? "H:mm:ss" : "m:ss");
			Localize.MainTranslation = String.Format(Localize.MainTranslation, missionTime);
		}
		else
		{
			Localize.MainTranslation = " ";
		}
	}

	public void LocaliseMissionKills()
	{
		if (!displayComingSoon())
		{
			Localize.MainTranslation = String.Format(Localize.MainTranslation, MissionManager.CurrentSet.TotalKills);
		}
		else
		{
			Localize.MainTranslation = " ";
		}
	}

	public void LocaliseMissionBruteKills()
	{
		if (!displayComingSoon())
		{
			Localize.MainTranslation = String.Format(Localize.MainTranslation, MissionManager.CurrentSet.TotalBruteKills);
		}
		else
		{
			Localize.MainTranslation = " ";
		}
	}
}
