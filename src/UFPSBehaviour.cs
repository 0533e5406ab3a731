/*
 * Base behaviour that caches the player's event handler and registers itself with it while
 * enabled, then unregisters when disabled.
 */
using UnityEngine;

public class UFPSBehaviour : MonoBehaviour
{
    private vp_FPPlayerEventHandler _eventhandler;
    protected vp_FPPlayerEventHandler eventHandler
    {
        get
        {
            // Stays null until GameManager provides a handler, and the lookup is retried on each
            // access until then.
            if (_eventhandler == null)
            {
                _eventhandler = GameManager.EventHandler;
            }
            return _eventhandler;
        }
    }
    protected bool register;

    public virtual void OnEnable()
    {
        if (eventHandler || register)
        {
            if (eventHandler)
            {
                eventHandler.Register(this);
            }
        }
    }
    public virtual void OnDisable()
    {
        if (eventHandler || register)
        {
            if (eventHandler)
            {
                eventHandler.Unregister(this);
            }
        }
    }
}
