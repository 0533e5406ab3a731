/*
 * Opens the settings menu at start, and again each time S is pressed.
 */
using UnityEngine;

public class TestSettingMenu : MonoBehaviour
{
    private void Start()
    {
        Menu.ShowSettingsMenu();
    }

    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.S))
        {
            Menu.ShowSettingsMenu();
        }
    }
}
