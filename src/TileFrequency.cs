/// <summary>
/// Pairs a tile prefab index with its frequency value.
/// </summary>
[System.Serializable]
public class TileFrequency
{
	public int PrefabIndex;
	public float Frequency;
}
