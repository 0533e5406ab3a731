/*
 * Opens the paused menu as soon as the scene starts.
 */
using UnityEngine;

public class TestPauseMenu : MonoBehaviour
{
    private void Start()
    {
        Menu.ShowPausedMenu();
    }
}
