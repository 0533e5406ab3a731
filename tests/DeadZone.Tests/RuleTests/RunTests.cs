/*
 * Covers how Gameplay applies per-rank changes for the current mission, how RunningGameState picks
 * enemies and speed from them, how InfiniteLevel ranks, and how a hit deadite's damage pauses.
 * WithGameplay saves Gameplay's private configuration by reflection, installs Config(), and swaps
 * in three empty mission sets. With n sets collected, the tests expect mission n+1's changes, or
 * those of the nearest configured mission below it. Unity objects built in a test are destroyed at
 * its end.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RunTests
{
	// missions 1 and 3 configure the run; mission 1 changes at ranks 0 and 2
	static Dictionary<int, Dictionary<int, List<GameplayChange>>> Config()
	{
		// DeaditeTypes act as weights by prefab index: { 0, 0, 1, 0 } allows only enemy 2, and {
		// 1, 0, 0, 3 } allows enemies 0 and 3. The BlooddropRange set at rank 0 is still reported
		// after moving to rank 2.
		return new Dictionary<int, Dictionary<int, List<GameplayChange>>>
		{
			{ 1, new Dictionary<int, List<GameplayChange>>
				{
					{ 0, new List<GameplayChange> { new EnvironmentChange { Name = "A" }, new BlooddropRangeChange { BlooddropRange = new Range(1, 2) }, new DeaditeTypesChange { DeaditeTypes = new[] { 0, 0, 1, 0 } }, new SpeedChange { SpeedOffset = 2 } } },
					{ 2, new List<GameplayChange> { new EnvironmentChange { Name = "B" }, new DeaditeTypesChange { DeaditeTypes = new[] { 1, 0, 0, 3 } } } }
				}
			},
			{ 3, new Dictionary<int, List<GameplayChange>> { { 0, new List<GameplayChange> { new EnvironmentChange { Name = "C" } } } } }
		};
	}

	static void WithGameplay(int missionSet, System.Action body)
	{
		FieldInfo field = typeof(Gameplay).GetField("configuration", BindingFlags.NonPublic | BindingFlags.Static);
		// When the field was never set, it is left with the test config.
		object saved = field.GetValue(null);
		// For example, missionSet 1 marks set 1 collected, and 0 marks none.
		var sets = Enumerable.Range(1, 3).Select(i => new MissionSet { Set = i, Missions = new Mission[0], RewardCollected = i <= missionSet }).ToArray();
		Gameplay.Initialise(Config());
		try
		{
			World.WithMissions(body, sets);
		}
		finally
		{
			if (saved != null)
			{
				Gameplay.Initialise((Dictionary<int, Dictionary<int, List<GameplayChange>>>)saved);
			}
		}
	}

	[Fact]
	public void GameplayAppliesRanksAndPreviewsComingOnes()
	{
		WithGameplay(1, () =>
		{
			Gameplay.Reset(3);
			// Environment(i) looks i ranks ahead: rank 1 has no entry and keeps A, and rank 2
			// switches to B.
			Assert.Equal(new[] { "A", "A", "B" }, Enumerable.Range(0, 3).Select(Gameplay.Environment));
			Assert.Equal(new[] { 0, 0, 1, 0 }, Gameplay.DeaditeTypes());
			Assert.Equal(2f, Gameplay.SpeedOffset());
			// The offset is handed out once; a second read gives 0.
			Assert.Equal(0f, Gameplay.SpeedOffset());
			// At rank 2, every preview shows B because no later rank is configured.
			Gameplay.Progress(2);
			Assert.Equal(new[] { "B", "B", "B" }, Enumerable.Range(0, 3).Select(Gameplay.Environment));
			Assert.Equal(new[] { 1, 0, 0, 3 }, Gameplay.DeaditeTypes());
			Assert.Equal(new Range(1, 2), Gameplay.BlooddropRange(2));
		});
		// the latest configured mission at or below the current one applies
		WithGameplay(2, () =>
		{
			Gameplay.Reset(1);
			Assert.Equal("C", Gameplay.Environment(0));
		});
	}

	[Fact]
	public void RunningGameStateSpawnsOnlyTheRanksEnemyTypes()
	{
		var water = new GameObject("Water").AddComponent<Water>();
		water.WaterSurface = new GameObject("WaterSurface");
		water.BloodSurface = new GameObject("BloodSurface");
		var state = new GameObject("State").AddComponent<RunningGameState>();
		var enemies = Enumerable.Range(0, 4).Select(i => new GameObject("Enemy" + i)).ToArray();
		WithGameplay(0, () =>
		{
			// The base speed of 5 plus the offset of 2 gives the 7 asserted below.
			state.Initialise(5, enemies);
			Gameplay.Reset(2);
			state.UpdateState();
			// Fifty draws must all return enemy 2, the only one with a nonzero weight.
			Assert.All(Enumerable.Range(0, 50), i => Assert.Same(enemies[2], state.RandomEnemyPrefab()));
			Assert.Equal(7f, state.RunningSpeed);
			Gameplay.Progress(2);
			state.UpdateState();
			// Two hundred draws with weights 1 and 3 should reach both allowed enemies and no
			// others; sorting by name makes the order fixed.
			var picked = Enumerable.Range(0, 200).Select(i => state.RandomEnemyPrefab()).Distinct().ToList();
			Assert.Equal(new[] { enemies[0], enemies[3] }, picked.OrderBy(e => e.name));
		});
		foreach (GameObject go in enemies.Concat(new[] { water.gameObject, water.WaterSurface, water.BloodSurface, state.gameObject }))
		{
			Object.DestroyImmediate(go);
		}
	}

	// with backwards not allowed, a step back a row and aside shifts the columns only, so stepping ahead again ranks nothing up
	[Fact]
	public void LevelStaysOnItsRowWhenAStepBackIsNotAllowed()
	{
		var tile = new GameObject("Tile").AddComponent<InfiniteTile>();
		var go = new GameObject("Level");
		// The object is kept inactive while its tiles and sizes are set, so Awake runs only on
		// activation and sees them.
		go.SetActive(false);
		var level = go.AddComponent<InfiniteLevel>();
		level.Tiles.Add(new Tile { Prefab = tile });
		level.VisibleSize = level.VirtualSize = new Vector2i(3, 3);
		level.TileSize = new Vector2(20, 20);
		go.SetActive(true);
		WithGameplay(1, () =>
		{
			Gameplay.Reset(3);
			level.SpawnPlayer(Vector3.zero);
			level.LoadLevel(false);
			// With 20-unit tiles, this is one tile aside and one row back (negative z). The next
			// update steps forward again.
			level.UpdateLevel(new Vector3(20, 0, -20), false);
			level.UpdateLevel(new Vector3(20, 0, 0), false);
			Assert.Equal(0, level.CurrentRank);
		});
		PoolManager.Cleanup(true);
		Object.DestroyImmediate(go);
		Object.DestroyImmediate(tile.gameObject);
	}

	// a deadite that survives a hit stops hurting for two seconds, then hurts again
	[Fact]
	public void AHitDeaditeHurtsAgainTwoSecondsLater()
	{
		var go = new GameObject("Deadite");
		go.AddComponent<Animator>();
		go.AddComponent<CharacterController>();
		go.AddComponent<Deadite>().enabled = false;
		var provider = go.AddComponent<EnemyDamageProvider>();
		var handler = go.AddComponent<DeaditeDamageHandler>();
		// With 2 health, a hit of 1 leaves it alive.
		handler.MaxHealth = handler.m_CurrentHealth = 2;
		float hit = Time.time;
		handler.Damage(1, DamageType.Melee);
		Assert.False(provider.enabled);
		// Runs at most 150 frames, stopping as soon as the provider is enabled again.
		World.Run(() => provider.enabled, 150);
		Assert.True(provider.enabled);
		// Allows a little under two seconds for frame timing.
		Assert.True(Time.time - hit > 1.9f);
		Object.DestroyImmediate(go);
	}
}
