/*
 * Shows the results window once the account reports ready.
 */
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using I2.Loc;
using UnityEngine;

public class TestResultWindow : MonoBehaviour
{
    private void Start()
    {
        GameAccount.OnReady += () =>
        {
            ResultWindow.Show();
        };
        // The OnReady handler is attached before the GameAccount component is added, so it is
        // already in place when OnReady is raised.
        gameObject.AddComponent<GameAccount>();
    }

    private void Update()
    {
    }

}
