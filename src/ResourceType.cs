/// <summary>
/// Kinds of resource change, from pickups and purchases to rewards and revives.
/// </summary>
public enum ResourceType
{
	Collected, Buy, BloodPack, TokenPack, Upgrade, Unlock, FeaturePack, Reward, Revive, SpecialOffer, Bugfix
}
