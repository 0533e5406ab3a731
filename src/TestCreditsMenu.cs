/*
 * Opens the credits menu as soon as the scene starts.
 */
using UnityEngine;

public class TestCreditsMenu : MonoBehaviour
{
    private void Start()
    {
        Menu.ShowCreditsMenu();
    }
}
