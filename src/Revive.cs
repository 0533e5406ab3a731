/*
 * Shows a revive offer with a three-second countdown. Show stores the callbacks, reveals the panel
 * and starts the countdown coroutine by name, and either the player's choice or the timer ends it.
 * When the countdown runs out it calls onCancel, so doing nothing counts as declining.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Revive : MonoBehaviour {
	public Text textControl;
	public Text Countdown;
	private static System.Action successAction = null;
	private static System.Action cancelAction;
	private static Revive instance;
	
	public static bool Done;
	
	public void Awake() {
		instance = this;
		this.gameObject.SetActive (false);
	}
	
	public void onBuy() {
		// Unlike the buy dialogs, the panel is hidden before the callback runs; deactivating the
		// object also halts its running coroutines in Unity.
		this.gameObject.SetActive (false);
		if (successAction != null) {
			successAction();
		}

		successAction = null;
		Done = true;
		StopCoroutine ("countdown");
	}
	
	public void onCancel() {
		this.gameObject.SetActive (false);
		if (cancelAction != null) {
			cancelAction();
		}

		cancelAction = null;
		Done = true;
		StopCoroutine ("countdown");
	}
	
	public static void Show(string text, System.Action onSuccess, System.Action onCancel) {
		Done = false;
		Revive.successAction = onSuccess;
		Revive.cancelAction = onCancel;
		if (instance.textControl) {
			instance.textControl.text = text;
		}
		instance.gameObject.SetActive (true);
		// Started by name so the handlers' StopCoroutine("countdown") can stop it.
		instance.StartCoroutine ("countdown");
	}

	IEnumerator countdown() {
		Countdown.text = "3";
		yield return new WaitForSeconds(1);
		Countdown.text = "2";
		yield return new WaitForSeconds(1);
		Countdown.text = "1";
		yield return new WaitForSeconds(1);
		
		onCancel ();
	}
}
