/*
 * Holds the UI references for a dialog window: title text, content area, a dismiss button, and two
 * labelled buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dialog : WindowBase
{

    public UnityEngine.UI.Text Title;
    public bool CanDismiss;
    public RectTransform Content;

    public Button Dismiss;

    public Button Button1;
    public Button Button2;
    public Text Button1Label;
    public Text Button2Label;

}
