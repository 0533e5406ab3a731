/// <summary>
/// Equips a random weapon, ranged only when RangeOnly is set, with its ammo at maximum and puts its
/// localized name in the message. It is refused when no weapon is available or the player is dead.
/// </summary>
public class WeaponPickup : Pickup
{
	public static bool RangeOnly;

	protected override bool TryGive(vp_FPPlayerEventHandler player)
	{
		int weapon = RangeOnly ? GameData.RandomRangeWeapon : GameData.RandomWeapon;
		if (weapon < 0 || player.Dead.Active)
			return false;

		string id = GameData.WeaponIdFromInt(weapon);
		MissionManager.NotifyWeaponPickup(id);
		player.SetWeapon.TryStart(weapon);
		player.CurrentWeaponAmmoCount.Set(player.CurrentWeaponMaxAmmoCount.Get());
		GiveMessage = I2.Loc.ScriptLocalization.Get("ShopItems/" + id.Substring(3) + "_NAME");
		return true;
	}
}
