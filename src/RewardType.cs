/// <summary>
/// Kinds of reward that can be granted, from currency to a multiple choice.
/// </summary>
public enum RewardType
{
	Blood, Tokens, Unlock, GiftItem, UpgradeLevel, MysteryBag, Wallpaper, Random, MultipleChoice
}
