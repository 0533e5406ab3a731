/*
 * Shows one of several tutorial panels, chosen by child order under a Window object, on a canvas
 * found through the Tutorials tag, and decides from PlayerPrefs flags and game data which tutorial
 * is due. Every static entry point looks up the tagged object again, so that object must carry
 * this component. Show opens a stage only when none is open, and Hide must run before another
 * stage can appear; HideTemporarily and ShowIfHidden toggle visibility without ending it. Several
 * boolean checks also write progress flags, so calling them has side effects.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using System;

public class Tutorials : MonoBehaviour {

	/// <summary>
	/// Stage index most recently shown; Hide does not reset it.
	/// </summary>
	public static int LastTutorial = 0;
	protected GameObject window;
	protected Canvas canvas;
	protected GraphicRaycaster raycaster;
	/// <summary>
	/// True from Show until Hide; temporary hiding leaves it set.
	/// </summary>
	private bool tutorialActive = false;
	/// <summary>
	/// Panel children of Window in hierarchy order; a stage number is an index into this list.
	/// </summary>
	private List<GameObject> tutorials = new List<GameObject> ();
	
	protected virtual void Awake() {
		this.canvas = this.GetComponent<Canvas> ();
		this.raycaster = this.GetComponent<GraphicRaycaster> ();
		this.window = this.transform.GetChild(0).gameObject;
		// Searches only direct children for one named Window and replaces the first-child value
		// above; First throws InvalidOperationException when there is none.
		this.window = this.transform.Cast<Transform> ()
				.First(t => t.name == "Window").gameObject;
		// Starts hidden and ignoring input until Show.
		this.canvas.enabled = false;
		this.raycaster.enabled = false;
		foreach (Transform t in this.window.transform) {
			tutorials.Add(t.gameObject);
		}
	}

	public static void HideTemporarily() {
		Tutorials t = GameObject.FindGameObjectWithTag ("Tutorials").GetComponent<Tutorials> ();
		if (t.tutorialActive) {
			t.canvas.enabled = false;
			t.raycaster.enabled = false;
			t.window.SetActive (false);
		}
	}

	public static bool Active() {
		Tutorials t = GameObject.FindGameObjectWithTag ("Tutorials").GetComponent<Tutorials> ();
		return t.tutorialActive;
	}

	public static void ShowIfHidden() {
		Tutorials t = GameObject.FindGameObjectWithTag ("Tutorials").GetComponent<Tutorials> ();
		if (t.tutorialActive) {
			t.canvas.enabled = true;
			t.raycaster.enabled = true;
			t.window.SetActive (true);
		}
	}

	public static void Show(int stage, Action closeAction = null) {
		Tutorials t = GameObject.FindGameObjectWithTag ("Tutorials").GetComponent<Tutorials> ();
		if (t.tutorialActive) {
			// A request for a different stage while one is open is dropped silently; only a repeat
			// of the open stage logs a warning.
			if (stage == LastTutorial) {
				Debug.LogWarningFormat("Trying to enable tutorial {0} when tutorial {1} is still being shown.", stage, LastTutorial);
			}
			return;
		}
		LastTutorial = stage;
		t.showTutorial (stage);
		t.canvas.enabled = true;
		t.raycaster.enabled = true;
		t.window.SetActive (true);
		t.tutorialActive = true;
	}

	public static void Hide() {
		Tutorials t = GameObject.FindGameObjectWithTag ("Tutorials").GetComponent<Tutorials> ();
		t.canvas.enabled = false;
		t.raycaster.enabled = false;
		t.window.SetActive (false);
		t.tutorialActive = false;
	}

	private void showTutorial(int tutorial) {
		// Stages 3, 4 and 7 scale the canvas by width; every other stage scales by height.
		if (tutorial == 3 || tutorial == 4 || tutorial == 7) {
			this.canvas.GetComponent<CanvasScaler>().matchWidthOrHeight = 0f;
		} else {
			this.canvas.GetComponent<CanvasScaler>().matchWidthOrHeight = 1f;
		}
		// Activate only the selected tutorial
		for (int i = 0; i < tutorials.Count; i++) {
			// A stage outside 0 to Count-1 leaves every panel inactive while the canvas is still
			// shown.
			tutorials [i].SetActive (i == tutorial);
		}
	}

	/// <summary>
	/// These wrappers fix each stage index, which must match the order of Window's children.
	/// </summary>
	public static void ShowRunTutorial() {
		Show (0);
	}

	public static void ShowSpellBookTutorial() {
		Show (1);
	}

	public static void ShowNailgunTutorial1() {
		Show (2);
	}

	public static void ShowNailgunTutorial2() {
		Show (3);
	}

	public static void ShowNailgunTutorial3() {
		Show (4);
	}

	public static void ShowNailgunTutorial4() {
		Show (5);
	}

	public static void ShowBoostTutorial1() {
		Show (6);
	}

	public static void ShowBoostTutorial2() {
		Show (7);
	}

	public static void ShowBoostTutorial3() {
		Show (8);
	}

	public static void ShowBoostTutorial4() {
		Show (9);
	}

	public static void ShowSpellPieceTutorial() {
		Show (10);
	}

	public static void ShowWitchTutorial() {
		Show (11);
	}
	
	/// <summary>
	/// True on the first mission set while no mission reward is waiting; it writes no flag, so it
	/// stays true until those conditions change.
	/// </summary>
	public static bool RunTutorial() {
		if (MissionManager.CurrentMissionSet == 0
			&& MissionManager.RewardAvailable == false) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Fires once, and only after the fourth nailgun step is recorded as done; it marks itself
	/// shown as it returns true.
	/// </summary>
	public static bool SpellBookTutorial() {
		if (PlayerPrefs.GetInt ("SpellBookTutorial", 0) == 0
		    && PlayerPrefs.GetInt ("NailgunTutorial4Done", 0) == 1) {
			PlayerPrefs.SetInt ("SpellBookTutorial", 1);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Example: an unlocked nailgun at level 0 returns true and sets NailgunTutorialStarted; one
	/// unlocked above level 0 marks step 1 done without showing anything; a locked one returns
	/// false and records nothing.
	/// </summary>
	public static bool NailgunTutorial1() {
		if (PlayerPrefs.GetInt ("NailgunTutorial1Done", 0) == 0) {
			// Does the player own the nailgun
			bool ownNailgun = false;
			Item i = GameData.GetItem("WP_NAILGUN");
			if (!i.Locked) {
				ownNailgun = true;
			}
			bool upgradeNailgun = false;
			if (ownNailgun) {
				upgradeNailgun = true;
				if (!i.Locked
				    && i.CurrentLevel > 0) {
					upgradeNailgun = false;
				}
			}
			if (ownNailgun && !upgradeNailgun) {
				PlayerPrefs.SetInt("NailgunTutorial1Done", 1);
			}
			
			if (upgradeNailgun) {
				PlayerPrefs.SetInt("NailgunTutorialStarted", 1);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Keeps the nailgun sequence due once it has started, until NailgunTutorial1Done is set.
	/// </summary>
	public static bool NailgunTutorial2() {
		if (PlayerPrefs.GetInt ("NailgunTutorial1Done", 0) == 0
			&& PlayerPrefs.GetInt("NailgunTutorialStarted", 0) == 1) {
			return true;
		}
		return false;
	}

	public static bool NailgunTutorial4() {
		if (PlayerPrefs.GetInt ("NailgunTutorial4Done", 0) == 0
		    && PlayerPrefs.GetInt ("NailgunTutorial1Done", 0) == 1) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Only records completion; it returns false whether or not the flag was already set.
	/// </summary>
	public static bool NailgunTutorial4Done() {
		if (PlayerPrefs.GetInt ("NailgunTutorial4Done", 0) == 0) {
			PlayerPrefs.SetInt("NailgunTutorial4Done",1);
		}
		return false;
	}

	/// <summary>
	/// Applies the nailgun rule across every lucky charm: some charm unlocked with none above level
	/// 0 starts the sequence. Example: one charm at level 2 marks step 1 done and, if the sequence
	/// never started, also marks steps 3 and 4 done so those tutorials are skipped.
	/// </summary>
	public static bool BoostTutorial1() {
		if (PlayerPrefs.GetInt ("BoostTutorial1Done", 0) == 0) {
			// Does the player own ANY boost
			bool ownboost = false;
			foreach (string key in GameData.LuckyCharms) {
				Item i = GameData.GetItem (key);
				if (!i.Locked) {
					ownboost = true;
					break;
				}
			}
			bool upgradeboost = false;
			if (ownboost) {
				upgradeboost = true;
				foreach (string key in GameData.LuckyCharms) {
					Item i = GameData.GetItem(key);
					if (!i.Locked
					    && i.CurrentLevel > 0) {
						upgradeboost = false;
						break;
					}
				}
			}
			if (ownboost && !upgradeboost) {
				PlayerPrefs.SetInt("BoostTutorial1Done",1);
				if (PlayerPrefs.GetInt("BoostTutorialStarted", 0) == 0) {
					PlayerPrefs.SetInt("BoostTutorial3Done",1);
					PlayerPrefs.SetInt("BoostTutorial4Done",1);
				}
			}
			
			if (upgradeboost) {
				PlayerPrefs.SetInt("BoostTutorialStarted", 1);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// True while the boost sequence has started but step 1 is not yet recorded as done.
	/// </summary>
	public static bool BoostTutorial2() {
		if (PlayerPrefs.GetInt ("BoostTutorial1Done", 0) == 0
			&& PlayerPrefs.GetInt("BoostTutorialStarted", 0) == 1) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Step 3 becomes due once step 1 is done; BoostTutorial3Done checks the same condition before
	/// recording it.
	/// </summary>
	public static bool BoostTutorial3() {
		if (PlayerPrefs.GetInt ("BoostTutorial3Done", 0) == 0
		    && PlayerPrefs.GetInt ("BoostTutorial1Done", 0) == 1) {
			return true;
		}
		return false;
	}

	public static void BoostTutorial3Done() {
		if (PlayerPrefs.GetInt ("BoostTutorial3Done", 0) == 0
		    && PlayerPrefs.GetInt ("BoostTutorial1Done", 0) == 1) {
			PlayerPrefs.SetInt("BoostTutorial3Done",1);
		}
	}

	/// <summary>
	/// Step 4 becomes due only after step 3 is recorded, chaining the sequence.
	/// </summary>
	public static bool BoostTutorial4() {
		if (PlayerPrefs.GetInt ("BoostTutorial4Done", 0) == 0
		    && PlayerPrefs.GetInt ("BoostTutorial3Done", 0) == 1) {
			return true;
		}
		return false;
	}

	public static void BoostTutorial4Done() {
		if (PlayerPrefs.GetInt ("BoostTutorial4Done", 0) == 0
		    && PlayerPrefs.GetInt ("BoostTutorial3Done", 0) == 1) {
			PlayerPrefs.SetInt("BoostTutorial4Done",1);
		}
	}

	public static bool SpellPieceTutorial() {
		// Due on the mission set just before the one where spells are enabled, until its Done flag
		// is written; SpellPieceTutorialDone writes it only under that same mission condition.
		if (MissionManager.CurrentMissionSet == GameSettings.SpellEnabledMission -1
			&& PlayerPrefs.GetInt ("SpellpieceTutorialDone", 0) == 0) {
			return true;
		}
		return false;
	}

	public static void SpellPieceTutorialDone() {
		if (MissionManager.CurrentMissionSet == GameSettings.SpellEnabledMission -1
			&& PlayerPrefs.GetInt ("SpellpieceTutorialDone", 0) == 0) {
			PlayerPrefs.SetInt("SpellpieceTutorialDone",1);
		}
	}

	/// <summary>
	/// Returns true only on the first call ever, as long as the WitchTutorialDone preference is
	/// kept.
	/// </summary>
	public static bool WitchTutorial() {
		if (PlayerPrefs.GetInt ("WitchTutorialDone", 0) == 0) {
			PlayerPrefs.SetInt("WitchTutorialDone",1);
			return true;
		}
		return false;
	}
}
