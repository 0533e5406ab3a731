/// <summary>
/// What a water area shows: nothing, water or blood.
/// </summary>
public enum WaterType
{
	None, Water, Blood
}
