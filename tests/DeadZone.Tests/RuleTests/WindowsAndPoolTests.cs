/*
 * Covers the GameLoop state machine, the WindowBase stack that pauses the game and hides covered
 * windows, and PoolManager's pooling policies. Log output is captured so the tests can check
 * warnings, and Engine.Frame runs the deferred destroys and recycles. The window test wires the
 * player's pause to a local bool so it can read pause state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WindowsAndPoolTests
{
	[Fact]
	public void GameLoopRunsValidTransitionsAndRefusesInvalidOnes()
	{
		var loop = new GameObject("GameLoop");
		// Adding the loop inside Log keeps its startup output out of the console.
		World.Log(() => loop.AddComponent<GameLoop>());
		Assert.Equal(GameState.TitleScreen, GameLoop.CurrentState);
		// A refused command is logged and leaves the state unchanged.
		Assert.Contains("Invalid transition: TitleScreen -> StartGame", World.Log(() => GameLoop.ExecuteCommand(GameCommand.StartGame)));
		Assert.Equal(GameState.TitleScreen, GameLoop.CurrentState);
		GameLoop.ExecuteCommand(GameCommand.ShowSetup);
		Assert.Equal(GameState.Setup, GameLoop.CurrentState);
		// A valid command records the state it left.
		Assert.Equal(GameState.TitleScreen, GameLoop.PreviousState);
		Assert.Contains("Invalid transition: Setup -> Pause", World.Log(() => GameLoop.ExecuteCommand(GameCommand.Pause)));
		Assert.Equal(GameState.Setup, GameLoop.CurrentState);
		Object.DestroyImmediate(loop);
		// The ScreenFade found in the scene is removed along with the loop.
		Object.DestroyImmediate(Object.FindObjectOfType<ScreenFade>().gameObject);
	}

	/// <summary>
	/// Builds a window with a Canvas, a raycaster and an inactive child named "Window" as its
	/// content, with the three flags set as given.
	/// </summary>
	static WindowBase Window(bool fullscreen, bool hideWhenCovered, bool pause)
	{
		var go = new GameObject("Window" + fullscreen + hideWhenCovered + pause);
		go.AddComponent<Canvas>();
		go.AddComponent<GraphicRaycaster>();
		var content = new GameObject("Window");
		content.transform.SetParent(go.transform);
		content.SetActive(false);
		var window = go.AddComponent<WindowBase>();
		window.Fullscreen = fullscreen;
		window.HideWhenCovered = hideWhenCovered;
		window.PauseGame = pause;
		return window;
	}

	[Fact]
	public void WindowStackPausesAndHidesCoveredWindows()
	{
		var player = new GameObject("Player").AddComponent<vp_FPPlayerEventHandler>();
		bool paused = false;
		player.Pause.Get = () => paused;
		player.Pause.Set = value => paused = value;
		// The count is static, so the test compares against its starting value.
		int open = WindowBase.NumWindowsOpen;
		WindowBase below = Window(false, true, false), popup = Window(false, false, false), cover = Window(true, false, true);
		bool closed = false;

		below.ShowWindow();
		popup.ShowWindow();
		// The popup is not fullscreen, so the window below stays visible.
		Assert.True(below.GetComponent<Canvas>().enabled);
		Assert.True(popup.IsTopLevelWindow());
		popup.HideWindow();
		Assert.True(below.IsTopLevelWindow());

		cover.ShowWindow(() => closed = true);
		// Showing it a second time adds no entry: the count rises by 2, for below and cover, since
		// the popup is already hidden.
		cover.ShowWindow();
		Assert.Equal(open + 2, WindowBase.NumWindowsOpen);
		// A fullscreen window hides the windows below it that have HideWhenCovered set.
		Assert.False(below.GetComponent<Canvas>().enabled);
		Assert.True(paused);
		Assert.True(cover.IsTopLevelWindow());

		cover.HideWindow();
		// The callback given at the first show runs on hide.
		Assert.True(closed);
		Assert.False(paused);
		Assert.True(below.GetComponent<Canvas>().enabled);
		Assert.False(cover.GetComponent<Canvas>().enabled);
		Assert.True(below.IsTopLevelWindow());
		below.HideWindow();
		Assert.Equal(open, WindowBase.NumWindowsOpen);
		foreach (Component c in new Component[] { player, below, popup, cover })
		{
			Object.DestroyImmediate(c.gameObject);
		}
	}

	[Fact]
	public void PoolManagerKeepsMovesOrDestroysByPolicy()
	{
		// Loose and stray have no policy; stray is never spawned.
		GameObject keep = new GameObject("Keep"), move = new GameObject("Move"), once = new GameObject("Once"), loose = new GameObject("Loose"), stray = new GameObject("Stray");
		var policies = ScriptableObject.CreateInstance<PoolPolicyCollection>();
		policies.Policies = new[]
		{
			new PoolManager.PoolPolicy { Prefab = keep, Preallocated = 2 },
			new PoolManager.PoolPolicy { Prefab = move, Preallocated = 1, Policy = PoolManager.PoolPolicyType.MoveOffscreen },
			new PoolManager.PoolPolicy { Prefab = once, Preallocated = 0, Policy = PoolManager.PoolPolicyType.CreateAndDestroy }
		};
		var holder = new GameObject("PoolManager");
		holder.SetActive(false);
		holder.AddComponent<PoolManager>().PolicyCollections.Add(policies);
		holder.SetActive(true);

		// two warmed-up instances wait inactive; a third spawn makes a new one
		var warm = new HashSet<GameObject>(new[] { keep.Spawn(), keep.Spawn() });
		// Warm instances come back active and unparented.
		Assert.All(warm, k => Assert.True(k.activeSelf && k.transform.parent == null));
		var kept = keep.Spawn();
		Assert.DoesNotContain(kept, warm);
		// Under the default policy, recycling deactivates the instance and keeps it for reuse.
		kept.Recycle();
		Assert.False(kept.activeSelf);
		Assert.Same(kept, keep.Spawn(new Vector3(1, 2, 3)));
		Assert.Equal(new Vector3(1, 2, 3), kept.transform.position);
		// spawned with no rotation given, it stands unrotated
		Assert.Equal(Quaternion.identity, kept.transform.rotation);

		var moved = move.Spawn(new Vector3(5, 0, 0));
		moved.Recycle();
		// MoveOffscreen keeps the instance active and parks it at (0, 0, -128).
		Assert.True(moved.activeSelf);
		Assert.Equal(new Vector3(0, 0, -128), moved.transform.position);
		Assert.Same(moved, move.Spawn(new Vector3(6, 0, 0)));
		Assert.Equal(new Vector3(6, 0, 0), moved.transform.position);

		var first = once.Spawn();
		first.Recycle();
		// CreateAndDestroy makes a new instance on each spawn.
		Assert.NotSame(first, once.Spawn());

		var unpooled = loose.Spawn();
		PoolManager.RecycleNextFrame(unpooled);
		// The recycle waits until the next frame.
		Assert.True(unpooled.activeSelf);
		stray.Recycle();
		Engine.Frame();
		// Unity's == null reports the destroyed objects: the recycled CreateAndDestroy instance
		// and the never-spawned stray.
		Assert.True(first == null && stray == null);
		Assert.False(unpooled.activeSelf);
		// After its deferred recycle, the unpooled object is reused by its prefab.
		Assert.Same(unpooled, loose.Spawn());

		PoolManager.Cleanup(true);
		Engine.Frame();
		// Cleanup(true) and one frame destroy every pooled instance.
		Assert.True(kept == null && moved == null && unpooled == null);
		foreach (GameObject prefab in new[] { keep, move, once, loose })
		{
			Object.DestroyImmediate(prefab);
		}
	}
}
