/*
 * Shows a localized native rate-us dialog through a static Show, which uses the most recently
 * awakened instance and does nothing if none exists. The store link depends on the BillingMode
 * text resource. The result becomes a rated flag, which is reported to MissionManager and passed
 * once to the caller's callback before it is dropped.
 */
using UnityEngine;
using System;

public class RateMe : MonoBehaviour 
{
	private static RateMe instance = null;
	private MobileNativeRateUs dialog;
	private Action<bool> callback;

	void Awake()
	{
		instance = this;
	}

	public static void Show(Action<bool> callback)
	{
		if(instance != null)
		{
			MobileNativeRateUs dialog = new MobileNativeRateUs (Translate.Text ("Rate/TITLE"), Translate.Text ("Rate/MESSAGE"));
			dialog.yes = Translate.Text ("Rate/OK");
			dialog.later = Translate.Text ("Rate/REMIND");
			dialog.no = Translate.Text ("Rate/CANCEL");

			string billingMode = Resources.Load<TextAsset>("BillingMode").text;

			// Replace url with amazon version
			if (billingMode.Contains ("GooglePlay")) {
				dialog.SetAndroidAppUrl ("market://details?id=com.example.evildead"); 
			} else if (billingMode.Contains ("AmazonAppStore")) {
				dialog.SetAndroidAppUrl ("amzn://apps/android?p=com.example.evildead"); 
			} 

			// Calling Show again before the previous dialog completes replaces the stored
			// callback.
			instance.callback = callback;

			dialog.OnComplete += instance.onResult;			
			instance.dialog = dialog;
			instance.dialog.Start();			
		}
	}

	void onResult (MNDialogResult dialogResult)
	{
		bool bRate = false;

		//parsing result
		Debug.Log ("[Rating] result: " + dialogResult);
		// Any result other than RATED, including unlisted ones, leaves bRate false.
		switch (dialogResult) {
		case (MNDialogResult.RATED):
			bRate = true;
			break;		
		case (MNDialogResult.REMIND):
		case (MNDialogResult.DECLINED):
			bRate = false;
			break;		
		}

		MissionManager.NotifyRate (bRate);

		if(callback != null)
		{
			callback(bRate);
			callback = null;
		}

		dialog = null;
	}
}
