/*
 * Shows only the child whose index matches the first unlocked lucky charm and hides all the
 * others; if every charm is locked, no child shows.
 */
using UnityEngine;

public class BoostCabinTutorial : MonoBehaviour
{
	void OnEnable()
	{
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(false);
		}
		for (int i = 0; i < GameData.LuckyCharms.Length; i++)
		{
			Item charm = GameData.GetItem(GameData.LuckyCharms[i]);
			if(!charm.Locked) {
				transform.GetChild(i).gameObject.SetActive(true);
				break;
			}
		}
	}
}
