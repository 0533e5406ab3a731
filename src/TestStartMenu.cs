/*
 * Opens the start menu as soon as the scene starts.
 */
using UnityEngine;

public class TestStartMenu : MonoBehaviour
{
    private void Start()
    {
        Menu.ShowStartMenu();
    }
}
