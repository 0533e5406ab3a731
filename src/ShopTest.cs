/*
 * Opens the shop window once the GameAccount added in Start reports ready.
 */
using UnityEngine;

public class ShopTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GameAccount.OnReady += OnReady;
		gameObject.AddComponent<GameAccount>();

	}
	
	void OnReady()
	{
		ShopWindow.Show();
	}
}
