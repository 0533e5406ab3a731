/*
 * Displays one mission row. Populate stores the mission, sets its description and icon, and
 * chooses which of the button, skip, completed and rate controls show, based on whether the
 * mission set is active and the mission is accomplished. The row repopulates itself on a language
 * change, subscribing only while enabled. Skip and rate presses go through
 * MissionManager.SkipMission with the parent page's buttons disabled until the callback re-enables
 * and refreshes them. MarkAsCompleteIn shows the completed state now or after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MissionEntry : MonoBehaviour {


	public Image MissionIcon;
	public Image CompletedIcon;
	public Text MissionText;
	public GameObject Button;
	public GameObject Skip;
	public GameObject Completed;
	public GameObject RateButton;
	private AudioSource audioSource;

	private Mission mission;

	public void OnEnable() {
		// Paired with the removal in OnDisable, so a disabled row is not repopulated on a language
		// change.
		I2.Loc.LocalizationManager.OnLocalizeEvent += refresh;
	}

	public void OnDisable() {
		I2.Loc.LocalizationManager.OnLocalizeEvent -= refresh;
	}

	private void refresh() {
		if(mission != null) {
			Populate(mission);
		}
	}

	public void Populate(Mission mission) {

		this.mission = mission;

		// The AudioSource is fetched here, so playing a clip in MarkAsCompleteIn relies on
		// Populate having run first.
		audioSource = GetComponent<AudioSource>();

		// get text
		MissionText.text = mission.Description;

		// get button state
		if(mission.Variable.Type == VariableType.Rate) {
		}

		// Only an unaccomplished mission in the active set gets controls. An unrated passed rate
		// mission gets the rate button; otherwise a mission with a cost gets skip; otherwise
		// nothing shows.
		if(MissionManager.CurrentMissionIsActiveMission() && !mission.Accomplished) {
			if(mission.Type == MissionType.Passed && mission.Variable.Type == VariableType.Rate && !mission.RateCalled) {
				Button.SetActive(true);
				Skip.SetActive(false);
				Completed.SetActive(false);
				RateButton.SetActive(true);
			} else if(mission.SkipCost.HasValue && MissionManager.CurrentMissionIsActiveMission()) {
				Button.SetActive(true);
				Skip.SetActive(true);
				Skip.GetComponent<SkipCost>().Populate(mission.SkipCost);
				Completed.SetActive(false);
				RateButton.SetActive(false);
			} else {
				Button.SetActive(false);
				Skip.SetActive(false);
				Completed.SetActive(false);
				RateButton.SetActive(false);
			}
		} else {
			// Only the outer Button is hidden here, and its child controls keep their previous
			// states.
			Button.SetActive(false);
		}

		if(mission.Type == MissionType.Passed && mission.Variable.Type == VariableType.Rate) {
			// The flag is cleared after the layout has been chosen from it, so the next repopulate
			// shows the rate button again unless the flag is set anew.
			mission.RateCalled = false;
		}

		// get icon
		CompletedIcon.gameObject.SetActive(false);
		setMissionIcon();
	}


	public void OnSkip() {

		var mp = GetComponentInParent<MissionPages>();
		mp.DisableButtons();


		// On failure the mission is left unchanged. Either way the page buttons come back and the
		// page refreshes.
		MissionManager.SkipMission(mission, (success) => {
			if(success) {
				mission.Skip();
			}

			if(mp != null) {
				mp.EnableButtons();
				mp.Refresh(false);
			}
		});

	}

	public void OnRate() {

		var mp = GetComponentInParent<MissionPages>();
		mp.DisableButtons();

		MissionManager.SkipMission(mission, (success) => {
			if(success) {
				// The mission is skipped only once the rate dialog reports back, whatever its
				// result.
				RateMe.Show((result) => {
					mission.Skip();
				});
			}

			if(mp != null) {
				mp.EnableButtons();
				mp.Refresh(false);
			}
		});
	}

	public void MarkAsCompleteIn(float time, AudioClip clip = null) {
		// A time of zero shows the completed state at once. Any other time goes through the
		// coroutine, which does the same steps after waiting.
		if(time == 0.0f) {
			CompletedIcon.gameObject.SetActive(mission.Accomplished);
			Button.SetActive(true);
			Skip.SetActive(false);
			Completed.SetActive(true);
			RateButton.SetActive(false);
			if(clip) {
				audioSource.clip = clip;
				audioSource.Play();
			}
		} else {
			StartCoroutine(markAsCompleteIn(time, clip));
		}
	}

	private IEnumerator markAsCompleteIn(float time, AudioClip clip = null) {
		yield return new WaitForSeconds(time);
		CompletedIcon.gameObject.SetActive(mission.Accomplished);
		Button.SetActive(true);
		Skip.SetActive(false);
		Completed.SetActive(true);
		RateButton.SetActive(false);
		if(clip) {
			audioSource.clip = clip;
			audioSource.Play();
		}
	}

	private void setMissionIcon() {
		MissionIcon.sprite = SpellBook.GetMissionSprite(mission);
	}

}
