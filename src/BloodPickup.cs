/// <summary>
/// Gives a living player Amount blood drops and counts them for missions; it is refused while the
/// player is dead.
/// </summary>
public class BloodPickup : Pickup
{
	public int Amount = 1;

	protected override bool TryGive(vp_FPPlayerEventHandler player)
	{
		if (player.Dead.Active)
			return false;

		player.Blooddrops.Set(player.Blooddrops.Get() + Amount);
		MissionManager.NotifyBloodPickup(Amount);
		return true;
	}
}
