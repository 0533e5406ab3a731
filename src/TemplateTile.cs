/// <summary>
/// A placement in a template: X, Y and the index of the prefab to use.
/// </summary>
[System.Serializable]
public class TemplateTile
{
	public int X;
	public int Y;
	public int PrefabIndex;
}
