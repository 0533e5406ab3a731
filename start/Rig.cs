// The main scene's gameplay objects: the UFPS player (controller, damage, weapons, charms, camera) and Configuration's pickup prefabs.
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Build puts together the player hierarchy and Configuration; Pickup, Clip and Audio are also used
/// by the mode builders.
/// </summary>
public static class Rig
{
	/// <summary>
	/// Array position plus one is the weapon index: Fists is 1 and BoomstickThrowable is 12.
	/// </summary>
	static readonly string[] weapons = { "Fists", "Boxcutter", "Crowbar", "Machete", "Chainsaw", "Nailgun", "Revolver", "Boomstick", "KandarianBlade", "NailgunThrowable", "RevolverThrowable", "BoomstickThrowable" };

	public static void Build()
	{
		GameObject player = Make.Go("Player");
		player.tag = "Player";
		player.layer = LayerMask.NameToLayer("Player");
		player.AddComponent<vp_FPPlayerEventHandler>();
		player.AddComponent<CharacterController>().center = Vector3.up;
		player.AddComponent<RunningGameController>();
		player.AddComponent<Player>();
		// The player dies after 3 health.
		player.AddComponent<vp_FPPlayerDamageHandler>().MaxHealth = 3;
		player.AddComponent<UFPSAutoRun>().enabled = false;
		player.AddComponent<vp_FPWeaponHandler>();
		player.AddComponent<vp_FPInventory>();
		player.AddComponent<vp_FootstepManager>();
		player.AddComponent<PlayerBreathing>().Sound = Clip("Breathing");
		player.AddComponent<PlayerJumpSound>().JumpAudio = Audio("Jump");
		player.AddComponent<MegaShapeFollow>().enabled = false;
		var fbomb = Make.Add<FBombEffect>("FBombEffect", player.transform);
		// Prefab yields a GameObject; the effect stores its transform.
		fbomb.Prefab = Make.Prefab("Rig/FBomb", () => shockWave("FBomb", DamageType.FBombBlast)).transform;
		fbomb.enabled = false;
		var rabbitsFoot = Make.Add<Animator>("RabbitsFootEffect", player.transform).gameObject.AddComponent<RabbitsFootEffect>();
		rabbitsFoot.enabled = false;
		var deaditeOff = Make.Add<DeaditeOffEffect>("DeaditeOffEffect", player.transform);
		deaditeOff.Prefab = Make.Prefab("Rig/DeaditeOff", () => Make.Go("DeaditeOff")).transform;
		deaditeOff.enabled = false;
		GameObject camera = Make.Go("Camera", player.transform);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		// Camera yaw is limited to ±45 degrees.
		camera.AddComponent<UFPSCamera>().RotationYawLimit = new Vector2(-45f, 45f);
		// Lets pointer events from this camera reach 3D colliders, which is how the cabin objects
		// can be tapped.
		camera.AddComponent<PhysicsRaycaster>();
		Make.Fill(camera.AddComponent<CameraBlood>(), camera.transform);
		for (int i = 0; i < weapons.Length; i++)
		{
			// Passes i + 1, so the index starts at 1.
			weapon(weapons[i], i + 1, camera.transform);
		}
		var configuration = Make.Add<Configuration>("Configuration");
		configuration.Pickups.WeaponPickupPrefab = Pickup<WeaponPickup>();
		configuration.Pickups.AmmoPickupPrefab = Pickup<AmmoPickup>();
		configuration.Pickups.BloodPickupPrefab = Pickup<BloodPickup>();
		configuration.Pickups.HealthPickupPrefab = Pickup<HealthPickup>();
		configuration.Pickups.SpellPickupPrefab = Pickup<SpellPickup>();
	}

	// weapon child number index as HeroWeapon numbers them: guns shoot, the blade sends shock waves, the rest strike
	static void weapon(string name, int index, Transform camera)
	{
		GameObject weapon = Make.Go(name, camera, false);
		weapon.AddComponent<vp_FPWeapon>();
		var model = Make.Add<Animation>("Model", weapon.transform);
		// Indexes from the nailgun value to the boomstick value get a shooter, the blade value
		// gets shock waves, and any other index becomes a melee weapon.
		if (index >= (int)HeroWeapon.WEAPON_NAILGUN && index <= (int)HeroWeapon.WEAPON_BOOMSTICK)
		{
			weapon.AddComponent<vp_FPWeaponShooter>();
		}
		else if (index == (int)HeroWeapon.WEAPON_KANDARIAN_BLADE)
		{
			var blade = weapon.AddComponent<KandarianDaggerWeapon>();
			blade.ShockWavePrefab = Make.Prefab("Rig/KandarianShockWave", () => shockWave("KandarianShockWave", DamageType.KandarianBlast));
			blade.AttackAudio = Audio("KandarianAttack");
		}
		else
		{
			var melee = weapon.AddComponent<MeleeWeapon>();
			melee.Id = GameData.WeaponIdFromInt(index);
			// One 0.5-second clip serves as both the model's clip and the attack animation, named
			// for example "CrowbarAttack".
			melee.AttackAnimation = model.clip = new AnimationClip { name = name + "Attack", length = 0.5f };
			melee.AttackAudio = Audio("Attack");
			melee.EnemyImpactAudio = Audio("EnemyImpact");
			melee.EnvironmentImpactAudio = Audio("EnvironmentImpact");
		}
	}

	// a shock wave prefab: a ring mesh under the root that grows over its lifetime and kills what it reaches
	static GameObject shockWave(string name, DamageType damage)
	{
		GameObject root = Make.Go(name);
		var wave = Make.Add<ShockWaveAnimator>("ShockWave", root.transform);
		wave.Damage = damage;
		wave.Lifetime = 2f;
		// The wave lives 2 seconds and scales out to 60 by 1 by 60.
		wave.Scaling.End = new Vector3(60f, 1f, 60f);
		// Four points at unit distance around the origin; no triangles are set.
		wave.gameObject.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { Vector3.right, Vector3.forward, Vector3.left, Vector3.back } };
		wave.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null) { name = name };
		return root;
	}

	// a pickup prefab: the game's Pickup subclass with a trigger the player's controller enters and a LOD
	public static T Pickup<T>() where T : Pickup
	{
		return Make.Prefab("Pickups/" + typeof(T).Name, () =>
		{
			T pickup = Make.Add<T>(typeof(T).Name);
			// A trigger sphere, so the player passes through and only the overlap is reported.
			pickup.gameObject.AddComponent<SphereCollider>().isTrigger = true;
			pickup.gameObject.AddComponent<LOD>().Levels = new[] { Make.Go("Model", pickup.transform) };
			Make.Fill(pickup, pickup.transform);
			return pickup;
		});
	}

	public static AudioClip Clip(string name)
	{
		// Each clip is new, has only a name and lasts 1 second.
		return new AudioClip { name = name, length = 1f };
	}

	public static AudioCollection Audio(string name)
	{
		// Each call creates a new collection holding a single clip of that name.
		var audio = ScriptableObject.CreateInstance<AudioCollection>();
		audio.Clips = new[] { Clip(name) };
		return audio;
	}
}
