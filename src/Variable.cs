/// <summary>
/// Lists the values a mission can measure, which also index MissionManager's counter array.
/// Variable pairs such a type with its numeric amount and an optional name parameter.
/// </summary>
public enum VariableType
{
	None,
	MissionDistance,
	MissionTime,
	Distance,
	Time,
	Blood,
	WeaponPickups,
	AmmoPickups,
	SpellPickups,
	HealthPickups,
	WeaponPickupTypes,
	AmmoPickupTypes,
	Revives,
	Charms,
	CharmTypes,
	MissionDeadites,
	Deadites,
	MissionBruteDeadites,
	BruteDeadites,
	WitchKills,
	Damage,
	Item,
	Rate
}

public class Variable
{
	public VariableType Type;
	public int VariableParamInt;
	public string VariableParamString;
}
