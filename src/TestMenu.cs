/*
 * Shows the window assigned in the inspector when the scene starts.
 */
using UnityEngine;

public class TestMenu : MonoBehaviour
{
    public WindowBase window;

    private void Start()
    {
        window.ShowWindow();
    }
}
