/*
 * Shows the water surface, the blood surface or neither; Reset hides both.
 */
using UnityEngine;

public class Water : MonoBehaviour
{
	public GameObject WaterSurface;
	public GameObject BloodSurface;

	public void SetWaterType(WaterType type)
	{
		WaterSurface.SetActive(type == WaterType.Water);
		BloodSurface.SetActive(type == WaterType.Blood);
	}

	public void Reset()
	{
		SetWaterType(WaterType.None);
	}
}
