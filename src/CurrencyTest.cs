/*
 * Test harness that adds a GameAccount, opens the token page, and lets B or T reopen the blood or
 * token page with 20 required.
 */
using UnityEngine;

public class CurrencyTest : MonoBehaviour
{
	void Start ()
	{
		gameObject.AddComponent<GameAccount>();
		CurrencyWindow.ShowTokens();
	}
	
	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.B))
		{
			CurrencyWindow.ShowBlood(20);
		}
		
		if (Input.GetKeyDown(KeyCode.T))
		{
			CurrencyWindow.ShowTokens(20);
		}
	}
}
