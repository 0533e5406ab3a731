using UnityEngine;

public class BoostCabinTutorial : MonoBehaviour
{
	void OnEnable()
	{
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(false);
		}
		for (int i = 0; i < DeadZone.GameData.GameData.LuckyCharms.Length; i++)
		{
			DeadZone.GameData.Item charm = DeadZone.GameData.GameData.GetItem(DeadZone.GameData.GameData.LuckyCharms[i]);
			if(!charm.Locked) {
				transform.GetChild(i).gameObject.SetActive(true);
				break;
			}
		}
	}
}
