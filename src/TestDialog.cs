/*
 * Adds a GameAccount component at start and, if the account is not yet available, subscribes an
 * empty handler to its OnReady event.
 */
using UnityEngine;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

public class TestDialog : MonoBehaviour 
{
	
	void Start () 
	{
        
        gameObject.AddComponent<GameAccount>();

        if (GameAccount.Available)
		{
		}
		else
		{
			GameAccount.OnReady += ()=>
            {
            };
		}
	}

}
