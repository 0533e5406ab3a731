/*
 * Starts the player's Run activity while this component is enabled and stops it when disabled. A
 * static reference lets other code ask whether auto-run is on.
 */
using UnityEngine;

public class UFPSAutoRun : UFPSBehaviour {
    private static UFPSAutoRun instance;
    public bool DisableInEditor;

    private void Awake()
    {
		instance = this;
	}
    public override void OnEnable()
    {
        base.OnEnable();
        if (eventHandler)
        {
            eventHandler.Run.TryStart(true);
        }
    }
    public override void OnDisable()
    {
        if (eventHandler)
        {
            eventHandler.Run.TryStop(true);
        }
        base.OnDisable();
    }
    /// <summary>
    /// Reports the enabled state of the last instance that woke, or false if none has.
    /// </summary>
    public static bool Enabled()
    {
		if(instance != null) {
	        return instance.enabled;
		}
		return false;
    }
}
