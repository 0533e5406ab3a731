/// <summary>
/// Categories an item can belong to, from currency packs to feature packs.
/// </summary>
public enum ItemType
{
	CurrencyPack, Weapon, Upgrade, LuckyCharm, Transient, FeaturePack
}
