/*
 * Shows the kill count of the running game, polled every frame from the game state once that state
 * exists.
 */
using UnityEngine.UI;

public class KillsLabel : UFPSBehaviour
{
	private Text label;

	RunningGameState state;
	/// <summary>
	/// Keeps asking RunningGame.state until it returns a value, then keeps using that object.
	/// </summary>
	RunningGameState gameState
	{
		get
		{
			if (state == null)
				state = RunningGame.state;

			return state;
		}
	}

	void Awake()
	{
		label = GetComponent<Text>();
		label.text = "0";
	}

	void Update()
	{
		if (gameState != null)
		{
			label.text = gameState.GameKills.ToString();
		}
	}
}
