// The game modes in Resources: "Intro/Game", "Running/Game", "Witch/Game" (a root whose child "Game" holds the GameImplementation) and their skyboxes.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Modes
{
	public static void Register()
	{
		foreach (string mode in new[] { "Intro", "Running", "Witch" })
		{
			// The name is computed once per mode outside the lambda, so the "Running/Skybox"
			// factory, for example, names its material "RunningSkybox".
			string name = mode + "Skybox";
			Engine.RegisterResource(mode + "/Skybox", () => new Material((Shader)null) { name = name });
		}
		// Each builder returns the mode's root object, not its "Game" child.
		Engine.RegisterResource("Intro/Game", intro);
		Engine.RegisterResource("Running/Game", running);
		Engine.RegisterResource("Witch/Game", witch);
	}

	// the opening: the demon and the fog over the forest until Fire1, and the cabin door that closes behind the player
	static Object intro()
	{
		GameObject root = Make.Go("Intro");
		var game = Make.Add<IntroGame>("Game", root.transform);
		game.gameObject.AddComponent<AudioSource>().clip = Rig.Clip("Intro");
		game.Demon = Make.Add<Animator>("Demon", game.transform).gameObject;
		game.Fog = Make.Add<Animator>("Fog", game.transform).gameObject;
		var cabin = Make.Add<IntroCabin>("IntroCabin", game.transform);
		cabin.Door = Make.Add<Animator>("Door", cabin.transform);
		cabin.Welcome = Rig.Audio("Welcome");
		// The intro's pool manager gets only the three tile prefabs that level returns.
		pools(root.transform, level(game.transform));
		return root;
	}

	// the run: deadites, the infinite level, water, music, the cabin hub and the pools of everything spawned
	static Object running()
	{
		GameObject root = Make.Go("Running");
		var game = Make.Add<RunningGame>("Game", root.transform);
		// Builds Deadite1 to Deadite4 with type equal to the number, so in deadite types 3 and 4
		// get MaxHealth 2 while 1 and 2 get 1; none of them are friends.
		game.enemyPrefabs = new[] { 1, 2, 3, 4 }.Select(type => deadite("Deadite" + type, type, false)).ToArray();
		// Both friend variants use type 1 and pass true, which sets IsGameFriend on their Deadite.
		game.FacebookDeaditeMale = deadite("FacebookDeaditeMale", 1, true).GetComponent<Deadite>();
		game.FacebookDeaditeFemale = deadite("FacebookDeaditeFemale", 1, true).GetComponent<Deadite>();
		game.killedPrefab = Make.Prefab("Running/Killed", () => Make.Add<Animator>("Killed").gameObject);
		// A wide, thin box (100 by 10 by 1) placed on the root rather than under Game, handed to
		// the game as Blocker.
		var blocker = Make.Add<BoxCollider>("Blocker", root.transform);
		blocker.size = new Vector3(100f, 10f, 1f);
		game.Blocker = blocker.gameObject;
		// The tile prefabs are kept so they can head the pool list at the end.
		GameObject[] tiles = level(game.transform);
		Make.Add<SoundField>("SoundField", game.transform).GetComponent<AudioSource>().clip = Rig.Clip("Forest");
		Make.Filled<Water>("Water", root.transform);
		var music = Make.Add<MusicPlayer>("MusicPlayer", root.transform);
		music.Normal = Make.Add<AudioSource>("Normal", music.transform);
		music.Urgent = Make.Add<AudioSource>("Urgent", music.transform);
		// Both sources get the same clip object.
		music.Normal.clip = music.Urgent.clip = Rig.Clip("Music");
		var cabin = Make.Add<Cabin>("Cabin", root.transform);
		// These children are empty: no components are added to them here.
		foreach (string name in new[] { "DoorTrigger", "SpellBookClosed", "SpellBookOpen", "StoreSign" })
		{
			Make.Go(name, cabin.transform);
		}
		// Weapon1 to Weapon12 use the same numbering, 1 to 12, as the weapon indexes Rig builds.
		cabin.Weapons = Enumerable.Range(1, 12).Select(i => Make.Go("Weapon" + i, cabin.transform, false)).ToArray();
		// Pool order: 3 tiles, 4 deadites, 2 friend variants, the killed prefab, the death prefab,
		// 5 pickups and 3 objects loaded from Resources by path, which gives 19 policies.
		pools(root.transform, tiles.Concat(game.enemyPrefabs).Concat(new[] { game.FacebookDeaditeMale.gameObject, game.FacebookDeaditeFemale.gameObject, game.killedPrefab, deaditeDeath() })
			.Concat(new Pickup[] { Rig.Pickup<WeaponPickup>(), Rig.Pickup<AmmoPickup>(), Rig.Pickup<BloodPickup>(), Rig.Pickup<HealthPickup>(), Rig.Pickup<SpellPickup>() }.Select(p => p.gameObject))
			.Concat(new[] { "Rig/FBomb", "Rig/KandarianShockWave", "Rig/DeaditeOff" }.Select(path => Resources.Load<GameObject>(path))).ToArray());
		return root;
	}

	// the boss: the forest witch with her targets, the path the player moves along, music and the range pickups
	static Object witch()
	{
		GameObject root = Make.Go("Witch");
		var game = Make.Add<WitchGame>("Game", root.transform);
		game.Path = Make.Add<MegaShape>("Path", root.transform);
		// A straight two-knot path running 20 units along x at height 0.5.
		game.Path.Knots = new List<Vector3> { new Vector3(0f, 0.5f, 0f), new Vector3(20f, 0.5f, 0f) };
		game.Music = Make.Add<AudioSource>("Music", root.transform);
		game.Music.clip = Rig.Clip("WitchMusic");
		game.AmmoPickupPrefab = Rig.Pickup<AmmoPickup>();
		game.WeaponPickupPrefab = Rig.Pickup<WeaponPickup>();
		game.NormalMaterial = new Material((Shader)null) { name = "Normal" };
		game.DamageMaterial = new Material((Shader)null) { name = "Damage" };
		game.Witch = Make.Add<Animator>("ForestWitch", game.transform);
		// With no rotation, the witch sits at z −20, so the claws at her local z 19 end up at z −1
		// in the game's space.
		game.Witch.transform.localPosition = new Vector3(0f, 0f, -20f);
		game.Witch.gameObject.AddComponent<AudioSource>();
		var forestWitch = game.Witch.gameObject.AddComponent<ForestWitch>();
		// Five hit sounds, Hit0 to Hit4.
		forestWitch.SndHits = Enumerable.Range(0, 5).Select(i => Rig.Clip("Hit" + i)).ToArray();
		Make.Fill(forestWitch, game.Witch.transform);
		// Five material slots, all Normal at start; target i uses slot i through its
		// materialIndex.
		Make.Add<SkinnedMeshRenderer>("Mesh_ForestWitch_GEOM", game.Witch.transform).sharedMaterials = Enumerable.Repeat(game.NormalMaterial, 5).ToArray();
		game.Witch.runtimeAnimatorController = witchStates();
		var claws = Make.Add<SphereCollider>("Claws", game.Witch.transform);
		claws.transform.localPosition = new Vector3(0f, 1f, 19f);
		claws.radius = 2f;
		claws.isTrigger = true;
		// The claws are a trigger and start inactive, so they register overlaps only while
		// something switches them on.
		claws.gameObject.SetActive(false);
		claws.gameObject.AddComponent<ForestWitchDamageProvider>();
		// Five targets, all at the same local point (0, 1.75, 1) on the witch; target i maps to
		// blendshape i and material slot i.
		game.Targets = Enumerable.Range(0, 5).Select(i =>
		{
			var target = Make.Add<TargetDamageHandler>("Target" + i, game.Witch.transform);
			target.gameObject.layer = LayerMask.NameToLayer("Target");
			target.transform.localPosition = new Vector3(0f, 1.75f, 1f);
			target.gameObject.AddComponent<SphereCollider>();
			// The DynamicBone is stored as the target's EnableComponentOnDestroy and disabled from
			// the start.
			target.EnableComponentOnDestroy = target.gameObject.AddComponent<DynamicBone>();
			target.EnableComponentOnDestroy.enabled = false;
			return new WitchGame.Target { target = target.gameObject, blendshapeIndex = i, materialIndex = i };
		}).ToList();
		// Identity order 0, 1, 2, 3, 4.
		game.TargetOrder = Enumerable.Range(0, 5).ToArray();
		// The boss mode pools only the ammo and weapon pickups.
		pools(root.transform, game.AmmoPickupPrefab.gameObject, game.WeaponPickupPrefab.gameObject);
		return root;
	}

	// the witch's states: she climbs in to idle, and goes back to idle after an attack, a turn or a hit; her claws reach out in front of her while she attacks
	static RuntimeAnimatorController witchStates()
	{
		var states = new RuntimeAnimatorController();
		// die can fire from any state and leads to exit.
		states.Transitions.Add(("Any", "die", "exit"));
		// This step has no trigger, and climb_fast is given a length of 4.
		states.Transitions.Add(("climb_fast", null, "idle"));
		states.Lengths["climb_fast"] = 4f;
		foreach (string hit in new[] { "hit_chest", "hit_back", "hit_hand", "hit_stomach", "hit_arse", "hit_head" })
		{
			// Any state can jump to a hit through a trigger of the same name; no length is set for
			// hits.
			states.Transitions.Add(("Any", hit, hit));
			states.Transitions.Add((hit, null, "idle"));
		}
		// Moves start only from idle, each has length 2, and each carries a turn in degrees: 0 for
		// attacks, ±45 and ±90 for turns, and 180 for the one half turn.
		foreach (var (move, turn) in new[] { ("attack01", 0f), ("attack02", 0f), ("turnRight_45", 45f), ("turnLeft_45", -45f), ("turnRight_90", 90f), ("turnLeft_90", -90f), ("turnRight_180", 180f) })
		{
			states.Transitions.Add(("idle", move, move));
			states.Transitions.Add((move, null, "idle"));
			states.Lengths[move] = 2f;
			states.Turns[move] = turn;
		}
		states.Shows["attack01"] = states.Shows["attack02"] = "Claws";
		return states;
	}

	// the infinite level under a game: start, forest and swamp tiles, a frequency group per environment and the "Start" template; returns the tile prefabs
	static GameObject[] level(Transform game)
	{
		var level = Make.Add<InfiniteLevel>("Level", game);
		// A 3 by 6 visible area inside a 5 by 6 virtual grid of 20 by 20 tiles, matching the 20 by
		// 20 ground box in tile.
		level.VisibleSize = new Vector2i(3, 6);
		level.VirtualSize = new Vector2i(5, 6);
		level.TileSize = new Vector2(20f, 20f);
		// Tile indexes: 0 Start, 1 Forest, 2 Swamp.
		level.Tiles = new[] { "Start", "Forest", "Swamp" }.Select(name => new Tile { Prefab = tile(name) }).ToList();
		// Group i points at tile i + 1, so Forest (i = 0) picks index 1 and Swamp (i = 1) picks
		// index 2; Start belongs to no frequency group.
		level.TileFrequencyGroups = new[] { "Forest", "Swamp" }.Select((name, i) => new TileFrequencyGroup { Name = name, TileFrequencies = new List<TileFrequency> { new TileFrequency { PrefabIndex = i + 1, Frequency = 1f } } }).ToList();
		level.TemplateTileGroups.Add(new TemplateTileGroup { Name = "Start", TemplateTiles = new List<TemplateTile> { new TemplateTile() } });
		// Returns the three tile objects in tile-index order.
		return level.Tiles.Select(t => t.Prefab.gameObject).ToArray();
	}

	// a tile: terrain ground, the spawn point, a row of pickup slots along the player's path and a tree that may stand aside
	static InfiniteTile tile(string name)
	{
		return Make.Prefab("Tiles/" + name, () =>
		{
			var tile = Make.Add<InfiniteTile>(name);
			tile.gameObject.AddComponent<LOD>().Levels = new[] { Make.Go("Detail", tile.transform) };
			var ground = Make.Add<BoxCollider>("Ground", tile.transform);
			ground.gameObject.layer = LayerMask.NameToLayer("Terrain");
			// A box 1 high centred 0.5 down puts the ground's top face at y 0, the tile's origin.
			ground.center = Vector3.down * 0.5f;
			ground.size = new Vector3(20f, 1f, 20f);
			Make.Add<SpawnPoint>("SpawnPoint", tile.transform).transform.localPosition = Vector3.up * 0.5f;
			GameObject slots = Make.Go("PickupLocation", tile.transform);
			for (int i = 0; i < 8; i++)
			{
				// z = 2i − 7 gives −7, −5, …, 7: eight slots two units apart, centred on the tile
				// and 1 unit up.
				Make.Go("Slot" + i, slots.transform).transform.localPosition = new Vector3(0f, 1f, 2f * i - 7f);
			}
			tile.PickupLocations = new List<GameObject> { slots };
			var tree = Make.Add<BoxCollider>("Tree", tile.transform);
			tree.gameObject.layer = LayerMask.NameToLayer("Trees");
			// A 4-high box centred 2 up, so it stands on the ground 7 units to the side of the
			// path.
			tree.transform.localPosition = new Vector3(7f, 2f, 0f);
			tree.size = new Vector3(1f, 4f, 1f);
			tree.gameObject.AddComponent<EnableRandomly>();
			return tile;
		});
	}

	// a deadite prefab: root motion toward the player, a controller on layer Enemies, touch damage and a bite
	static GameObject deadite(string name, int type, bool friend)
	{
		return Make.Prefab("Running/" + name, () =>
		{
			GameObject go = Make.Go(name);
			go.layer = LayerMask.NameToLayer("Enemies");
			go.AddComponent<CharacterController>().center = Vector3.up * 1.1f;
			var deadite = go.AddComponent<Deadite>();
			deadite.IsGameFriend = friend;
			deadite.FacebookIndicator = Make.Go("FacebookIndicator", go.transform, false);
			// This method never adds an Animator or a DeaditeDamageHandler, so these lookups rely
			// on both being present on go once Deadite is added.
			go.GetComponent<Animator>().RootVelocity = Vector3.forward * 3f;
			var handler = go.GetComponent<DeaditeDamageHandler>();
			handler.Type = type;
			// Types above 2 take 2 health; the rest take 1.
			handler.MaxHealth = type > 2 ? 2f : 1f;
			handler.DeathSpawnObjects = new[] { deaditeDeath() };
			var provider = go.AddComponent<EnemyDamageProvider>();
			provider.DamageType = DamageType.Deadite;
			provider.DamageInflicted = 1f;
			provider.ImpactAudio = Rig.Audio("Impact");
			go.AddComponent<DeaditeBite>().Audio = Rig.Audio("Bite");
			// Each deadite gets its own clip, named after its prefab.
			go.AddComponent<AudioSource>().clip = Rig.Clip(name);
			return go;
		});
	}

	/// <summary>
	/// The deadites and the Running pool list both call this, so both name the same
	/// "Running/DeaditeDeath" path; its Duration is 1.
	/// </summary>
	static GameObject deaditeDeath()
	{
		return Make.Prefab("Running/DeaditeDeath", () =>
		{
			var death = Make.Add<RecycleAfter>("DeaditeDeath");
			death.Duration = 1f;
			return death.gameObject;
		});
	}

	// the mode's pool manager, with a policy for each prefab it spawns
	static void pools(Transform root, params GameObject[] prefabs)
	{
		var collection = ScriptableObject.CreateInstance<PoolPolicyCollection>();
		// Each prefab gets its own policy with Preallocated 0, and all policies go into one
		// collection created as a ScriptableObject instance.
		collection.Policies = prefabs.Select(prefab => new PoolManager.PoolPolicy { Prefab = prefab, Preallocated = 0 }).ToArray();
		Make.Add<PoolManager>("PoolManager", root).PolicyCollections.Add(collection);
	}
}
