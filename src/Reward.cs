/// <summary>
/// Data holder for a reward type with int, string and nested-reward parameters.
/// </summary>
public class Reward
{
	public RewardType Type;
	public int RewardParamInt;
	public string RewardParamString;
	public Reward[] RewardParamArray;
}
