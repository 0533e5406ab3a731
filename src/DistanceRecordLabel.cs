/*
 * Shows the best distance from GameData.Highscore in a localised format, refreshing when enabled
 * and each time the localisation manager raises its localise event, so a language change rewrites
 * the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class DistanceRecordLabel : MonoBehaviour
{

    private Text label;
    private string formatString;

    void Awake()
    {
        label = GetComponent<Text>();
        label.text = string.Empty;
    }

    void OnEnable()
    {
        UpdateText();
        I2.Loc.LocalizationManager.OnLocalizeEvent += UpdateText;
    }

    void OnDisable()
    {
        I2.Loc.LocalizationManager.OnLocalizeEvent -= UpdateText;
    }

    
    private void UpdateText()
    {
        // With no highscore above zero, the label stays blank.
        if (GameData.Highscore > 0)
        {
            formatString = I2.Loc.ScriptLocalization.Get("Dialogs/HUD_BEST_DISTANCE");
            label.text = string.Format(formatString, GameData.Highscore);
        }
        else
        {
            label.text = string.Empty;
        }
    }
    
}
