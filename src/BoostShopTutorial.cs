/*
 * On enable, hides every child except the one at the static, shared HandPosition index.
 */
using UnityEngine;

public class BoostShopTutorial : MonoBehaviour
{
	public static int HandPosition = 0;
	
	void OnEnable()
	{
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(false);
		}
		transform.GetChild(HandPosition).gameObject.SetActive(true);
	}
}
