/*
 * Timed player power-up: enabling spawns an effect under this object, starts a Duration countdown
 * and sets Player.BoostActive; disabling clears the flag and recycles the effect. The static
 * instance lets IsActive answer for other scripts, such as enemy steering. Player death turns the
 * power-up off early.
 */
using UnityEngine;

public class DeaditeOffEffect : MonoBehaviour
{
    private static DeaditeOffEffect instance;

    public Transform Prefab;
    public float Duration = 15;

    private Transform effect;
    private float timeRemaining;

    private vp_FPPlayerEventHandler events;

    private void Awake()
    {
        instance = this;

        this.events = GameObject.FindObjectOfType<vp_FPPlayerEventHandler>();
        if (this.events != null)
        {
            this.events.Register(this);
        }
    }

    private void OnEnable()
    {
        effect = Prefab.Spawn(transform.forward * 2, default(Quaternion));
        effect.SetParent(transform, false);

        this.timeRemaining = Duration;

        Player.BoostActive = true;
    }

    private void OnDisable()
    {
        Player.BoostActive = false;

        effect.Recycle();
    }

    public static bool IsActive()
    {
        return instance == null ? false : instance.enabled;
    }

    private void OnStart_Dead()
    {
        this.enabled = false;
    }

    private void Update()
    {
        if (timeRemaining > 0)
        {
            timeRemaining -= Time.deltaTime;
        }
        else
        {
            this.enabled = false;
        }
    }
}
