/*
 * Builds the list of mission entries for a set. Populate destroys the previous entries, sets the
 * award button from the set's completion and collection state, then creates one entry per mission
 * under EntryRoot. Accomplished missions that have not animated yet are revealed one after another
 * with a sound. DisableButtons and EnableButtons toggle each entry's Skip and Rate buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class Missionboard : MonoBehaviour 
{
	public MissionEntry EntryPrefab;
	public Text Title;
	public GameObject EntryRoot;

	public Button AwardButton;
	public GameObject AwardButtonContentReady;
	public GameObject AwardButtonContentIncomplete;

	/// <summary>
	/// Indexed by how many completions animate in a single Populate call, so it needs at least that
	/// many clips.
	/// </summary>
	public AudioClip[] Achieved;

	private MissionEntry[] existingEntries;

	public void DisableButtons()
	{
		if (existingEntries != null)
		{
			foreach (MissionEntry entry in existingEntries)
			{
				if (entry != null)
				{
					entry.Skip.GetComponent<Button>().interactable = false;
					entry.RateButton.GetComponent<Button>().interactable = false;
				}
			}
		}
	}

	public void EnableButtons()
	{
		if (existingEntries != null)
		{
			foreach (MissionEntry entry in existingEntries)
			{
				if (entry != null)
				{
					entry.Skip.GetComponent<Button>().interactable = true;
					entry.RateButton.GetComponent<Button>().interactable = true;
				}
			}
		}
	}

	public void Populate(MissionSet missionSet, bool animated = true)
	{
		if (existingEntries != null)
		{
			foreach (MissionEntry entry in existingEntries)
			{
				if (entry != null)
				{
					Destroy(entry.gameObject);
				}
			}
			existingEntries = null;
		}
		bool isAwardComplete = missionSet != null ? missionSet.IsComplete : false;
		if (AwardButton != null)
		{
			AwardButton.gameObject.SetActive(true);

			AwardButton.interactable = isAwardComplete;
			AwardButtonContentReady.SetActive(isAwardComplete);
			AwardButtonContentIncomplete.SetActive(!isAwardComplete);

			if (missionSet != null && missionSet.RewardCollected)
			{
				AwardButton.gameObject.SetActive(false);
			}

		}

		if (missionSet != null)
		{
			float delay = 0;
			int achievementCounter = 0;

			foreach (Mission mission in missionSet.Missions)
			{
				MissionEntry entry = Instantiate(EntryPrefab);
				entry.Populate(mission);
				entry.transform.SetParent(EntryRoot.transform, false);

				if (mission.Accomplished)
				{
					AudioClip clip = null;
					// Each newly animated completion adds 0.75 s, so the first is revealed after
					// 0.75 s and the second after 1.5 s. The others are marked with the running
					// delay and no clip. AnimationPlayed is stored on the mission, so each
					// animation plays once.
					if (animated && (!mission.AnimationPlayed))
					{
						mission.AnimationPlayed = true;

						delay += 0.75f;
						clip = Achieved[achievementCounter];
						achievementCounter++;
					}
					entry.MarkAsCompleteIn(delay, clip);
				}
			}
			// Destroy takes effect at frame end, so old entries may still be found here; once gone
			// they compare equal to null, which the loops' null checks skip.
			existingEntries = GetComponentsInChildren<MissionEntry>();
		}
	}
}
