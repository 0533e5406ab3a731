/// <summary>
/// Causes that a hit, or the death it brings, can be put down to.
/// </summary>
public enum DamageType
{
	Deadite, Hands, Trauma, Tree, Vine, Witch, Melee, KandarianBlast, FBombBlast
}
