/*
 * Shows a localised message window built from a dialog key. The key expands into title, OK and
 * cancel term names, and any button whose translation is empty is hidden. The chosen button sets
 * result before hiding, and onResult, which is passed to ShowWindow, hands that result to the
 * caller's callback. When CanDismiss is set, the dismiss area counts as cancel once
 * DismissIgnoreTime seconds have passed.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageDialog : WindowBase
{
    public Text TitleText;
    public Text ButtonOkText;
    public Text ButtonCancelText;
    public GameObject ButtonOk;
    public GameObject ButtonCancel;
    public GameObject DismissWindow;
    public bool CanDismiss;
    public float DismissIgnoreTime = 1.0f;

    private float showTime;

    private System.Action<bool> callback;
    private bool result;

    public static void Show(string dialogKey, System.Action<bool> closeAction = null)
    {
        MessageDialog Dialog = GetWindow("MessageDialog") as MessageDialog;
        if (Dialog && Dialog != null)
        {
            Dialog.populate(dialogKey);
            Dialog.callback = closeAction;
            Dialog.ShowWindow(Dialog.onResult);
        }

    }

    public static void Hide()
    {
        WindowBase Dialog = GetWindow("MessageDialog");
        if (Dialog != null)
        {
            Dialog.HideWindow();
        }
    }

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
        // Clicks within DismissIgnoreTime seconds of showing are ignored.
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
        // kludgey, but trigger whatever button is available
        Button cancelButton = ButtonCancel.GetComponentInChildren<Button>();
        Button okButton = ButtonOk.GetComponentInChildren<Button>();

        // Cancel is tried first, so a two-button dialog reports false and a dialog showing only OK
        // reports true, just as a click would.
        if (cancelButton.gameObject.activeInHierarchy && cancelButton.onClick != null)
        {
            cancelButton.onClick.Invoke();
        }
        else if (okButton.gameObject.activeInHierarchy && okButton.onClick != null)
        {
            okButton.onClick.Invoke();
        }
    }

    private void populate(string dialogKey)
    {
        DismissWindow.SetActive(CanDismiss);

        // For example, the key QUIT gives Dialogs/MSG_QUIT_TITLE, Dialogs/MSG_QUIT_OK and
        // Dialogs/MSG_QUIT_CANCEL.
        string titleKey = "Dialogs/MSG_" + dialogKey + "_TITLE";
		string okKey = "Dialogs/MSG_" + dialogKey + "_OK";
		string cancelKey = "Dialogs/MSG_" + dialogKey + "_CANCEL";
		string title = Translate.Text(titleKey, 1);
        string okButton = Translate.Text(okKey, 1);
		string cancelButton = Translate.Text(cancelKey, 1);

        TitleText.text = title;
		// The Localize component's term is set as well, so the label is localised from the same
		// key.
		TitleText.GetComponent<I2.Loc.Localize>().Term = titleKey;

        if (string.IsNullOrEmpty(okButton))
        {
            ButtonOk.SetActive(false);
        }
        else
        {
            ButtonOk.SetActive(true);
			ButtonOkText.GetComponent<I2.Loc.Localize>().Term = okKey;
        }

        if (string.IsNullOrEmpty(cancelButton))
        {
            ButtonCancel.SetActive(false);
        }
        else
        {
            ButtonCancel.SetActive(true);
			ButtonCancelText.GetComponent<I2.Loc.Localize>().Term = cancelKey;
        }
    }

}
