/*
 * Heals a living player by Amount, capped at MaxHealth (9.5 of 10 plus 1 gives 10); it is refused
 * while dead or when health pickups are off.
 */
using UnityEngine;

public class HealthPickup : Pickup
{
	public float Amount = 1f;

	protected override bool TryGive(vp_FPPlayerEventHandler player)
	{
		if (!GameData.ShowHealthPickups || player.Dead.Active)
			return false;

		vp_DamageHandler damageHandler = player.GetComponent<vp_DamageHandler>();
		damageHandler.m_CurrentHealth = Mathf.Min(damageHandler.m_CurrentHealth + Amount, damageHandler.MaxHealth);
		MissionManager.NotifyHealthPickup();
		return true;
	}
}
