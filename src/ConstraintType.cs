/// <summary>
/// Kinds of restriction a mission can put on how its goal is reached.
/// </summary>
public enum ConstraintType
{
	Weapon,
	WeaponStreak,
	WeaponTypes,
	NoKillStreak,
	NoReviveStreak,
	NoDamageStreak,
	WithinTime,
	WithinDistance
}
