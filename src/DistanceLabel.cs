/*
 * Shows the current run distance each frame through a localised format string read from the event
 * handler, and turns on the record label alongside it; disabling hides that record label again.
 */
using UnityEngine;
using UnityEngine.UI;

public class DistanceLabel : UFPSBehaviour
{

    private Text label;
    public GameObject RecordLabel;
	private string formatString;

    void Awake()
    {
        label = GetComponent<Text>();
        label.text = string.Empty;
		formatString = I2.Loc.ScriptLocalization.Get("Dialogs/HUD_DISTANCE");

    }

    public override void OnDisable()
    {
        base.OnDisable();
        RecordLabel.SetActive(false);
    }

    void Update()
    {
        if (eventHandler.Distance != null)
        {
            int distance = (int)eventHandler.Distance.Get();
            if (distance > 0)
            {
                label.text = string.Format(formatString, distance);
                if (!RecordLabel.activeSelf)
                {
                    RecordLabel.SetActive(true);
                }
                
            }
            else
            {
                // At zero or below, the text is cleared once, and the check stops it being
                // reassigned every frame; the record label is also switched on when the text is
                // cleared.
                if (label.text != string.Empty)
                {
                    label.text = string.Empty;
                    if (!RecordLabel.activeSelf)
                    {
                        RecordLabel.SetActive(true);
                    }
                }
            }
        }
    }

}
