/// <summary>
/// Empty base type for a family of classes, each carrying one gameplay value in a public field, so
/// a single collection or parameter typed as GameplayChange can hold any of them.
/// </summary>
public class GameplayChange
{
}

public class EnvironmentChange : GameplayChange
{
    public string Name;
}

public class DeaditeTypesChange : GameplayChange
{
    public int[] DeaditeTypes;
}

/// <summary>
/// Range fields hold a min/max pair. Range's IntValue and FloatValue draw a random value between
/// the two bounds.
/// </summary>
public class DeaditeCountChange : GameplayChange
{
    public Range DeaditeCount;
}

public class DeaditeSpeedChange : GameplayChange
{
    public Range DeaditeSpeed;
}

public class DeaditeAggressivenessChange : GameplayChange
{
    public Range DeaditeAggressiveness;
}

public class BlooddropRangeChange : GameplayChange
{
    public Range BlooddropRange;
}

public class WeaponChanceChange : GameplayChange
{
    public Range WeaponChance;
}

public class AmmoChanceChange : GameplayChange
{
    public Range AmmoChance;
}

public class HealthChanceChange : GameplayChange
{
    public Range HealthChance;
}

public class SpellpieceChanceChange : GameplayChange
{
    public Range SpellpieceChance;
}

/// <summary>
/// Holds a bare float rather than a Range, as SpeedChange does.
/// </summary>
public class SpeedMultiplierChange : GameplayChange
{
    public float SpeedMultiplier;
}

public class SpeedChange : GameplayChange
{
    public float SpeedOffset;
}

public class UrgentMusicChange : GameplayChange
{
    public bool UrgentMusic;
}

public class WaterTypeChange : GameplayChange
{
    public WaterType Type;
}
