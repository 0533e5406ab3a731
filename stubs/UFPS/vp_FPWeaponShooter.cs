// Replacement for UFPS: a gun on a weapon child; while Attack is active it fires along the camera, one round from the inventory per shot.
using UnityEngine;

[RequireComponent(typeof(vp_FPWeapon))]
public class vp_FPWeaponShooter : vp_Component
{
	public float ProjectileFiringRate = 0.3f;
	public float ProjectileRange = 100f;
	public float ProjectileDamage = 1f;
	public int ProjectileCount = 1;
	public float ProjectileSpread;

	float nextAllowedFireTime;

	vp_FPPlayerEventHandler Player { get { return EventHandler as vp_FPPlayerEventHandler; } }

	// damage, pellets and spread from the game's item for this weapon's index
	public void UpdateConfiguration()
	{
		vp_FPWeaponHandler handler = transform.root.GetComponent<vp_FPWeaponHandler>();
		Item item = handler == null ? null : GameData.GetItem(GameData.WeaponIdFromInt(handler.Weapons.IndexOf(GetComponent<vp_FPWeapon>()) + 1));
		if (item == null)
			return;
		ProjectileDamage = item.ProjectileDamage;
		ProjectileCount = Mathf.Max(1, item.Projectiles);
		ProjectileSpread = item.Spread;
	}

	protected override void Update()
	{
		base.Update();
		if (Player == null || !Player.Attack.Active || Player.SetWeapon.Active || !GetComponent<vp_FPWeapon>().Wielded || Time.time < nextAllowedFireTime || Player.CurrentWeaponAmmoCount.Get() <= 0)
			return;
		nextAllowedFireTime = Time.time + ProjectileFiringRate;
		Player.CurrentWeaponAmmoCount.Set(Player.CurrentWeaponAmmoCount.Get() - 1);
		vp_FPCamera camera = Root.GetComponentInChildren<vp_FPCamera>();
		Transform origin = camera != null ? camera.transform : transform;
		for (int i = 0; i < ProjectileCount; i++)
		{
			Vector3 direction = origin.rotation * Quaternion.Euler(Random.Range(-ProjectileSpread, ProjectileSpread), Random.Range(-ProjectileSpread, ProjectileSpread), 0f) * Vector3.forward;
			RaycastHit hit;
			// Each shot is an instant raycast that deals damage directly, with no projectile
			// prefab, muzzle flash or sound as in UFPS.
			if (!Physics.Raycast(origin.position, direction, out hit, ProjectileRange, Physics.DefaultRaycastLayers, QueryTriggerInteraction.Ignore))
				continue;
			vp_DamageHandler target = hit.collider.GetComponentInParent<vp_DamageHandler>();
			if (target != null)
				target.Damage(ProjectileDamage, DamageType.Melee);
		}
	}
}
