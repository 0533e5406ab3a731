/// <summary>
/// A serializable entry holding one InfiniteTile prefab reference.
/// </summary>
[System.Serializable]
public class Tile
{
	public InfiniteTile Prefab;
}
