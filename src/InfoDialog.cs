/*
 * A message dialog. Show fills in the text, stores the caller's callback and opens the window with
 * onResult as its close action. That way the callback receives the result set by OnOk or OnCancel
 * once the window hides.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class InfoDialog : WindowBase
{
	public float DismissIgnoreTime = 1.0f;

	public Text TitleText;
	public Text ButtonOkText;
	public Text ButtonCancelText;
	public GameObject ButtonOk;
	public GameObject ButtonCancel;
	public GameObject DismissWindow;

	/// <summary>
	/// Copied onto the background dismiss area each time populate runs.
	/// </summary>
	public bool CanDismiss;

	private float showTime = 0.0f;

	private Action<bool> callback = null;
	/// <summary>
	/// Set by OnOk or OnCancel just before hiding and passed to the callback by onResult.
	/// </summary>
	private bool result = false;

	public static void Show(string message, System.Action <bool> closeAction = null)
	{
		InfoDialog window = GetWindow("InfoDialog") as InfoDialog;

		// GetWindow may return a destroyed Unity object, which throws an exception
		// when accessed
		if (window && window != null)
		{
			window.populate(message);
			window.callback = closeAction;
			window.ShowWindow(window.onResult);
		}
	}

	public static void Hide()
	{
		WindowBase window = GetWindow("InfoDialog");
		if (window)
		{
			window.HideWindow(false);
		}
	}

	// ================================ HANDLERS ==================================

	public void OnOk()
	{
		result = true;
		Hide();
	}

	public void OnCancel()
	{
		result = false;
		Hide();
	}

	public void OnDismiss()
	{
		// Taps on the dismiss area count as cancel, but only after DismissIgnoreTime. With 1.0, a
		// tap 0.5 s after opening is ignored.
		if (Time.realtimeSinceStartup > showTime + DismissIgnoreTime)
		{
			OnCancel();
		}
	}

	protected override void onShow()
	{
		showTime = Time.realtimeSinceStartup;
	}

	private void onResult()
	{
		if (callback != null)
		{
			callback(result);
		}
	}

	protected override void onCancelWindow()
	{
		// first find cancel button
		Button cancel = ButtonCancel.GetComponentInChildren<Button>();
		Button ok = ButtonOk.GetComponentInChildren<Button>();

		// Back presses the visible cancel button first, else the OK button. Since populate hides
		// cancel, back normally acts as OK and reports true.
		if (cancel.gameObject.activeInHierarchy && cancel.onClick != null)
		{
			cancel.onClick.Invoke();
		}
		else if (ok.gameObject.activeInHierarchy && ok.onClick != null)
		{
			ok.onClick.Invoke();
		}
	}

	// ================================ FUNCTIONS ==================================

	private void populate(string message)
	{
		DismissWindow.SetActive(CanDismiss);

		TitleText.text = message;
		// Only OK is shown, so the callback normally gets true unless the dismiss area is used.
		ButtonOk.SetActive(true);
		ButtonCancel.SetActive(false);
	}
}
