/*
 * Adds a GameAccount component and opens the achievements window once it raises OnReady.
 */
using UnityEngine;

public class AchievementsTest : MonoBehaviour
{
	private void Start()
	{
		GameAccount.OnReady += delegate {
			Achievements.Show();
		};
		gameObject.AddComponent<GameAccount>();
	}
}
