// The start: plays the part of the Unity player. It registers the scenes and prefabs (built in code),
// loads the first scene, runs the frame loop and takes the player's taps and keys as typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Main boots the first scene frame by frame, then reads commands from standard input until quit,
/// the end of input or an engine quit request.
/// </summary>
public static class Program
{
	/// <summary>
	/// One Engine.Frame counts as 0.02 seconds, so one second of waiting is 50 frames.
	/// </summary>
	const float FrameStep = 0.02f;

	public static int Main(string[] args)
	{
		// With an argument, Register returns the named test scene, or null if no scene has that
		// name.
		string first = Scenes.Register(args.Length > 0 ? args[0] : null);
		if (first == null)
		{
			Console.WriteLine("No test scene named " + args[0]);
			return 1;
		}
		UnityEngine.SceneManagement.SceneManager.LoadScene(first);
		// boot: until the title screen has had two seconds of frames (a test scene: one frame)
		for (int i = 0; i < 3000 && !Engine.QuitRequested; i++)
		{
			Engine.Frame();
			// With an argument, the boot stops after one frame. Otherwise it stops once a GameLoop
			// exists and the title-screen state has lasted more than 100 frames (2 seconds); &&
			// short-circuits, so the counter only rises on those frames. The cap is 3000 frames
			// (60 seconds).
			if (args.Length > 0 || (GameLoop.CurrentState == GameState.TitleScreen && UnityEngine.Object.FindObjectOfType<GameLoop>() != null && ++titleScreenFrames > 100))
			{
				break;
			}
		}
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			if (!Run(line.Trim()))
			{
				break;
			}
		}
		return 0;
	}

	static int titleScreenFrames;

	static void Frames(float seconds)
	{
		// Rounds seconds to frames, with at least one: 0.5 gives 25 frames and 0.001 gives 1.
		for (int i = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameStep)); i > 0 && !Engine.QuitRequested; i--)
		{
			Engine.Frame();
		}
	}

	static bool Run(string line)
	{
		// Repeated spaces produce no empty words; a line that is blank or starts with # is skipped
		// without being echoed.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
		{
			return true;
		}
		Console.WriteLine("> " + line);
		switch (words[0])
		{
			case "quit":
				return false;
			case "wait":
				// Invariant culture makes "0.5" parse the same in any locale; with no argument,
				// the wait is 1 second.
				Frames(words.Length > 1 ? float.Parse(words[1], CultureInfo.InvariantCulture) : 1f);
				break;
			case "key":
				KeyCode key;
				// A word that parses as a KeyCode name is pressed as a key, and any other word is
				// pressed as a named button; both then run two frames.
				if (Enum.TryParse(words[1], out key))
				{
					Engine.PressKey(key);
				}
				else
				{
					Engine.PressButton(words[1]);
				}
				Frames(2 * FrameStep);
				break;
			case "tap":
			case "drag":
				// Find takes the first name match in Tappables order, so a child of the top window
				// wins over a scene object with the same name.
				GameObject target = Find(words.Length > 1 ? words[1] : "");
				if (target == null)
				{
					Console.WriteLine("Nothing to tap named " + (words.Length > 1 ? words[1] : ""));
					break;
				}
				// One PointerEventData serves the whole gesture: pointer-down, one frame, then
				// click or drag, then pointer-up and one more frame.
				var data = new PointerEventData(EventSystem.current);
				ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler);
				Frames(FrameStep);
				if (words[0] == "drag")
				{
					// The delta is set before begin, drag and end are all sent within the same
					// frame.
					data.delta = new Vector2(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture));
					ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.beginDragHandler);
					ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.dragHandler);
					ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.endDragHandler);
				}
				else
				{
					ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerClickHandler);
				}
				ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerUpHandler);
				Frames(FrameStep);
				break;
			case "tilt":
				Input.gyro.attitude = Quaternion.Euler(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture));
				// Gravity follows from the attitude as world down rotated by its inverse: tilt 0 0
				// 0 gives (0, −1, 0).
				Input.gyro.gravity = Quaternion.Inverse(Input.gyro.attitude) * Vector3.down;
				Frames(FrameStep);
				break;
			case "screen":
				PrintScreen();
				break;
			default:
				Console.WriteLine("Commands: wait SECONDS, tap NAME, drag NAME DX DY, key KEY, tilt X Y Z, screen, quit");
				break;
		}
		return true;
	}

	// the open windows first (top first), then the rest of the live scene
	static IEnumerable<GameObject> Tappables()
	{
		// Open windows come first, then every parentless Transform without a WindowBase;
		// GetComponentsInChildren also includes each root itself.
		var roots = OpenWindows().Select(w => w.gameObject).ToList();
		roots.AddRange(UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null && t.GetComponent<WindowBase>() == null).Select(t => t.gameObject));
		foreach (GameObject root in roots)
		{
			foreach (Transform t in root.GetComponentsInChildren<Transform>())
			{
				if (IsTappable(t.gameObject))
				{
					yield return t.gameObject;
				}
			}
		}
	}

	static bool IsTappable(GameObject go)
	{
		// Tappable means active in the hierarchy, with an enabled behaviour that handles pointer
		// click or down, and not blocked by a non-interactable Selectable.
		if (!go.activeInHierarchy || !go.GetComponents<MonoBehaviour>().Any(b => b.enabled && (b is IPointerClickHandler || b is IPointerDownHandler)))
		{
			return false;
		}
		var selectable = go.GetComponent<Selectable>();
		return selectable == null || selectable.interactable;
	}

	static GameObject Find(string name)
	{
		return Tappables().FirstOrDefault(go => go.name == name);
	}

	static List<WindowBase> OpenWindows()
	{
		// Reads WindowBase's private static windows list by reflection; destroyed entries compare
		// equal to null under Unity's ==, so they are dropped, and the list is reversed so its
		// last entry comes first.
		var windows = (List<WindowBase>)typeof(WindowBase).GetField("windows", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		return windows.Where(w => w != null).Reverse().ToList();
	}

	static void PrintScreen()
	{
		// The state is printed only while a GameLoop exists.
		Console.WriteLine("scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + (UnityEngine.Object.FindObjectOfType<GameLoop>() != null ? "  state: " + GameLoop.CurrentState : "") + "  blood: " + GameData.Blood + "  tokens: " + GameData.Tokens);
		if (GameObject.FindGameObjectWithTag("Tutorials") != null && Tutorials.Active())
		{
			Console.WriteLine("tutorial: " + Tutorials.LastTutorial);
		}
		var windows = OpenWindows();
		foreach (WindowBase window in windows)
		{
			Console.WriteLine("window " + window.tag + ":");
			Console.WriteLine("  texts: " + Texts(window.GetComponentsInChildren<Text>()));
			var taps = window.GetComponentsInChildren<Transform>().Where(t => IsTappable(t.gameObject)).Select(t => t.name);
			Console.WriteLine("  taps: " + string.Join(" ", taps));
		}
		string texts = Texts(UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.GetComponentInParent<WindowBase>() == null));
		if (texts.Length > 0)
		{
			Console.WriteLine("scene texts: " + texts);
		}
		// Objects under an open window are left out here, since they are already listed under that
		// window's taps.
		var scene = Tappables().Where(go => !windows.Any(w => go.transform.IsChildOf(w.transform))).Select(go => go.name);
		Console.WriteLine("scene taps: " + string.Join(" ", scene));
		// A source with no clip shows its own name, and duplicate names are printed once.
		var playing = UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying).Select(a => a.clip != null ? a.clip.name : a.name).Distinct();
		if (playing.Any())
		{
			Console.WriteLine("playing: " + string.Join(" ", playing));
		}
	}

	// the texts a player sees: enabled, not faded out, on a canvas that renders
	static string Texts(IEnumerable<Text> texts)
	{
		// Newlines become spaces so each text stays on one output line; a text with no canvas
		// counts as shown.
		return string.Join("  ", texts.Where(t => t.enabled && !string.IsNullOrEmpty(t.text) && t.canvasRenderer.GetAlpha() > 0f && (t.canvas == null || t.canvas.enabled)).Select(t => t.name + "=\"" + t.text.Replace("\n", " ") + "\""));
	}
}
