/*
 * Base for UI windows kept on a static stack in the order they open; the last entry is the top
 * window and the only one that reacts to escape. ShowWindow pushes the window and sets its canvas
 * sorting order to the stack size. It deactivates the window below, stopping its rendering when a
 * fullscreen window covers it, and pauses the game or disables the main camera when any open
 * window asks for it. HideWindow reverses these steps, reactivates the new top window and runs the
 * close callback. Subclasses hook in through onShow, onHide, onActivate, onDeactivate and
 * onCancelWindow.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class WindowBase : MonoBehaviour
{
	public bool Fullscreen;
	public bool PauseGame;
	public bool HideWhenCovered;
	public bool DisableGameCamera;
	public bool CanClose;
	protected GameObject window;
	protected Canvas canvas;
	protected GraphicRaycaster raycaster;

	/// <summary>
	/// Static, so a camera disabled by one window is re-enabled by whichever hide finds that no
	/// open window still needs it off.
	/// </summary>
	private static Camera cachedMainCamera;
	protected System.Action onClose;
	private bool visible;

	protected vp_FPPlayerEventHandler _eventhandler;

	protected vp_FPPlayerEventHandler eventHandler
	{
		get
		{
			if (_eventhandler == null)
			{
				_eventhandler = FindObjectOfType<vp_FPPlayerEventHandler>();
			}

			return _eventhandler;
		}
	}

	protected virtual void Awake()
	{
		canvas = GetComponent<Canvas>();
		raycaster = GetComponent<GraphicRaycaster>();
		window = transform.GetChild(0).gameObject;
		// The child named Window is the content that gets toggled; First throws if there is no
		// such child.
		window = transform.Cast<Transform>().First(t => t.name == "Window").gameObject;

		visible = canvas.enabled && window.activeInHierarchy;
		// Raycasts follow the starting visibility, so a hidden window takes no clicks.
		raycaster.enabled = visible;
	}

	protected virtual void Start()
	{
	}

	protected virtual void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape) && CanClose && IsTopLevelWindow())
		{
			// The coroutine waits one frame before calling onCancelWindow.
			StartCoroutine(triggerCancelWindow());
		}
	}

	IEnumerator triggerCancelWindow()
	{
		yield return null;
		onCancelWindow();
	}

	protected virtual void onCancelWindow()
	{
	}

	private static List<WindowBase> windows = new List<WindowBase>();

	public static int NumWindowsOpen
	{
		get
		{
			return windows.Count;
		}
	}

	public bool IsTopLevelWindow()
	{
		if (windows.Count > 0)
		{
			return windows[windows.Count - 1] == this;
		}

		return false;
	}

	public static WindowBase GetWindow(string tagName)
	{
		WindowBase window = null;

		GameObject gob = GameObject.FindGameObjectWithTag(tagName);
		if (!gob)
		{
			Debug.LogWarning("Can't find window: " + tagName);
			return window;
		}

		window = gob.GetComponent<WindowBase>();
		if (!window)
		{
			Debug.LogError(tagName + " isn't a window (" + gob.name + ")");
		}

		return window;
	}
		
	public virtual void ShowWindow(System.Action closeAction = null)
	{
		// Showing a visible window again does nothing, so it is never pushed twice.
		if (visible)
		{
			return;
		}

		if (windows.Count > 0)
		{
			if (Fullscreen && windows[windows.Count - 1].HideWhenCovered)
			{
				windows[windows.Count - 1].stopRendering();
			}

			windows[windows.Count - 1].onDeactivate();
		}

		this.onClose = closeAction;
		windows.Add(this);

		// Example: opening a third window gives it sorting order 3, which draws it over the two
		// below.
		canvas.sortingOrder = windows.Count;
		if (needsPaused() && eventHandler)
		{
			eventHandler.Pause.Set(true);
		}

		if (Camera.main && needsGameCameraDisabled())
		{
			cachedMainCamera = Camera.main;
			Camera.main.enabled = false;
		}

		window.SetActive(true);
		// onShow runs before onActivate and before the canvas is enabled.
		onShow();
		onActivate();
		startRendering();

		visible = true;
	}

	public virtual void HideWindow(bool success = false)
	{
		if (!visible)
		{
			return;
		}

		// The window is removed first, so the top-window and pause checks below see only the
		// windows still open.
		windows.Remove(this);
		onHide(success);
		onDeactivate();

		window.SetActive(false);
		visible = false;

		if (windows.Count > 0)
		{
			if (Fullscreen && windows[windows.Count - 1].HideWhenCovered)
			{
				Debug.Log("Showing window " + windows[windows.Count - 1].name + " because it is no longer covered");
				windows[windows.Count - 1].startRendering();
			}

			windows[windows.Count - 1].onActivate();
		}

		if (needsUnpaused() && eventHandler)
		{
			eventHandler.Pause.Set(false);
		}

		if (cachedMainCamera && needsGameCameraEnabled())
		{
			cachedMainCamera.enabled = true;
			cachedMainCamera = null;
		}

		// onClose runs before rendering stops and is cleared afterwards, so it fires at most once
		// per show.
		if (this.onClose != null)
		{
			this.onClose();
		}
		
		stopRendering();
		onClose = null;
	}

	protected virtual void startRendering()
	{
		canvas.enabled = true;
		raycaster.enabled = true;
	}

	protected virtual void stopRendering()
	{
		canvas.enabled = false;
		raycaster.enabled = false;
	}

	protected virtual void onShow()
	{
	}

	protected virtual void onHide(bool success)
	{
	}

	protected virtual void onActivate()
	{
	}

	protected virtual void onDeactivate()
	{
	}

	/// <summary>
	/// Returns false when the game is already paused; otherwise true if any open window, including
	/// the one just pushed, has PauseGame set.
	/// </summary>
	bool needsPaused()
	{
		if(eventHandler && eventHandler.Pause.Get() == true)
		{
			return false;
		}

		bool pause = false;

		foreach (WindowBase window in windows)
		{
			if (window.PauseGame)
			{
				pause = true;
				break;
			}
		}

		return pause;
	}

	/// <summary>
	/// Unpauses only when the game is paused and no remaining window has PauseGame set.
	/// </summary>
	bool needsUnpaused()
	{
		if(eventHandler && eventHandler.Pause.Get() == false)
		{
			return false;
		}

		bool unpause = true;

		foreach (WindowBase window in windows)
		{
			if (window.PauseGame)
			{
				unpause = false;
				break;
			}
		}

		return unpause;
	}

	bool needsGameCameraDisabled()
	{
		// A main camera that is already disabled is left alone, so cachedMainCamera is not
		// overwritten.
		if(Camera.main && !Camera.main.enabled)
		{
			return false;
		}

		bool disableCamera = false;

		foreach (WindowBase window in windows)
		{
			if (window.DisableGameCamera)
			{
				disableCamera = true;
				break;
			}
		}

		return disableCamera;
	}

	bool needsGameCameraEnabled()
	{
		if(Camera.main && Camera.main.enabled)
		{
			return false;
		}

		bool enableCamera = true;

		foreach (WindowBase window in windows)
		{
			if (window.DisableGameCamera)
			{
				enableCamera = false;
				break;
			}
		}

		return enableCamera;
	}
}
