/*
 * Shows the pickup only while the held weapon uses nails, bullets or shells, toggling the mesh and
 * particle emission when that changes. A living player picking it up reports the ammo type, then
 * either drops an upgraded weapon 10 to 12 back to its base 6 to 8 or refills the current weapon
 * to its maximum, and sets the localized message.
 */
using UnityEngine;

public class AmmoPickup : Pickup
{
	public static string[] AmmoNames = new string[] { "Messages/PICKUP_NAILS", "Messages/PICKUP_BULLETS", "Messages/PICKUP_SHELLS" };

	public MeshRenderer meshRenderer;
	public ParticleSystem particles;

	/// <summary>
	/// Starts at -2, which getCurrentAmmoType never returns, so the first check always applies the
	/// visibility state.
	/// </summary>
	private int ammoType = -2;
	
	protected override bool TryGive(vp_FPPlayerEventHandler player)
	{
		if (player.Dead.Active)
			return false;
	
		if (ammoType != -1)
		{
			MissionManager.NotifyAmmoPickup(ammoType); // some missions require ammo pickups and not from chests etc
			
			// for upgraded versions, select original weapon - otherwise refill
			int currentWeapon = player.CurrentWeaponIndex.Get.Invoke();
			if (currentWeapon >= (int) HeroWeapon.WEAPON_NAILGUN_THROWABLE && currentWeapon <= (int) HeroWeapon.WEAPON_BOOMSTICK_THROWABLE)
			{
				// Example: weapon 11 becomes 7. If the switch cannot start, the running one is
				// stopped and restarted with the new argument.
				bool started = player.SetWeapon.TryStart<int>(currentWeapon - 4);
				if (!started)
				{
					player.SetWeapon.Stop(0.0f);
					player.SetWeapon.Argument = currentWeapon - 4;
					player.SetWeapon.Start(0.0f);
				}
			}
			else
			{
				player.CurrentWeaponAmmoCount.Set.Invoke(player.CurrentWeaponMaxAmmoCount.Get.Invoke());
			}
			
			if (ammoType >= 0 && ammoType < AmmoNames.Length)
				GiveMessage = I2.Loc.ScriptLocalization.Get(AmmoNames[ammoType]);
			else
				GiveMessage = string.Empty;
			
			return true;
		}
		
		return false;
	}

	protected void Update()
	{
		int ammoType = getCurrentAmmoType();
		if (this.ammoType != ammoType)
		{
			this.ammoType = ammoType;
			
			if (this.ammoType != -1)
			{
				var emission = particles.emission;
				emission.enabled = true;
				
				meshRenderer.enabled = true;
			}
			else
			{
				var emission = particles.emission;
				emission.enabled = false;
				
				meshRenderer.enabled = false;
			}
		}
	}

	protected override void Process()
	{
		int ammoType = getCurrentAmmoType();
		if (this.ammoType != ammoType)
		{
			this.ammoType = ammoType;
			
			if (this.ammoType != -1)
			{
				var emission = particles.emission;
				emission.enabled = true;
				
				meshRenderer.enabled = true;
			}
			else
			{
				var emission = particles.emission;
				emission.enabled = false;
				
				meshRenderer.enabled = false;
			}
		}
	}
	
	private int getCurrentAmmoType()
	{
		int ammoType = -1;
		if (eventHandler)
		{
			// Each ammo type covers a base weapon and its upgraded slot four higher. Any other
			// index leaves -1, which hides the pickup.
			int weapon = eventHandler.CurrentWeaponIndex.Get.Invoke();
			
			// nails
			if (weapon == (int) HeroWeapon.WEAPON_NAILGUN || weapon == (int) HeroWeapon.WEAPON_NAILGUN_THROWABLE)
				ammoType = 0;
			
			// pistol
			if (weapon == (int) HeroWeapon.WEAPON_REVOLVER || weapon == (int) HeroWeapon.WEAPON_REVOLVER_THROWABLE)
				ammoType = 1;
			
			// shotgun
			if (weapon == (int) HeroWeapon.WEAPON_BOOMSTICK || weapon == (int) HeroWeapon.WEAPON_BOOMSTICK_THROWABLE)
				ammoType = 2;
		}
		
		return ammoType;
	}
}
