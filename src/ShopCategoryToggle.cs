/*
 * Only exposes a Text reference, Label, for assignment in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopCategoryToggle : MonoBehaviour
{
	public Text Label;
}
