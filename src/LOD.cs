using UnityEngine;

public class LOD : MonoBehaviour
{
	// Levels[i] holds the detail shown at level i; further levels show the last one
	public GameObject[] Levels = new GameObject[0];

	public void SetLOD(int level)
	{
		level = Mathf.Min(level, Levels.Length - 1);
		for (int i = 0; i < Levels.Length; ++i)
			Levels[i].SetActive(i == level);
	}
}
