/*
 * Drives a two-button confirmation dialog through static state. Awake records the scene's single
 * instance and hides it, Show stores both callbacks and reveals it, and either button runs its
 * callback and hides it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyWeapon : MonoBehaviour {
	public Text textControl;
	private static System.Action successAction = null;
	private static System.Action cancelAction;
	private static BuyWeapon instance;

	public static bool Done;

	public void Awake() {
		instance = this;
		this.gameObject.SetActive (false);
	}

	public void onBuy() {
		if (successAction != null) {
			successAction();
		}
		this.gameObject.SetActive (false);
		successAction = null;
		Done = true;
	}

	public void onCancel() {
		if (cancelAction != null) {
			cancelAction();
		}
		this.gameObject.SetActive (false);
		cancelAction = null;
		Done = true;
	}

	public static void Show(string text, System.Action onSuccess, System.Action onCancel) {
		// Done stays false while the dialog is open, so callers can poll it until a button sets it
		// true.
		Done = false;
		BuyWeapon.successAction = onSuccess;
		BuyWeapon.cancelAction = onCancel;
		if (instance.textControl) {
			instance.textControl.text = text;
		}
		instance.gameObject.SetActive (true);
	}
}
