// Service stand-in: Mobile Native Popups; a dialog logs its texts and answers its first button.
using System;
using UnityEngine;

public enum MNDialogResult
{
	YES,
	NO,
	RATED,
	REMIND,
	DECLINED
}

public class MobileNativeDialog
{
	public event Action<MNDialogResult> OnComplete;

	public MobileNativeDialog(string title, string message, string yes = "Yes", string no = "No")
	{
		// Nothing native is shown in this stub: the texts are logged and YES is reported one frame
		// later, whereas the plugin waits for the user's choice.
		Debug.Log("MobileNativeDialog: " + title + " | " + message + " | " + yes + " | " + no);
		MNNextFrame.Run(() =>
		{
			if (OnComplete != null)
			{
				OnComplete(MNDialogResult.YES);
			}
		});
	}
}

public class MobileNativeRateUs
{
	public event Action<MNDialogResult> OnComplete;
	public string title;
	public string message;
	public string yes = "Rate";
	public string later = "Later";
	public string no = "No";
	public string url;

	public MobileNativeRateUs(string title, string message)
	{
		this.title = title;
		this.message = message;
	}

	public void SetAndroidAppUrl(string appUrl)
	{
		url = appUrl;
	}

	public void Start()
	{
		Debug.Log("MobileNativeRateUs: " + title + " | " + message + " | " + yes + " | " + later + " | " + no + " | " + url);
		if (OnComplete != null)
		{
			OnComplete(MNDialogResult.RATED);
		}
	}
}

public class MNNextFrame : MonoBehaviour
{
	Action action;

	public static void Run(Action action)
	{
		GameObject go = new GameObject("MNNextFrame");
		go.AddComponent<MNNextFrame>().action = action;
	}

	void Update()
	{
		Action a = action;
		action = null;
		Destroy(gameObject);
		if (a != null)
		{
			a();
		}
	}
}
