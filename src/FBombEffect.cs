/*
 * Timed power-up that lasts for the shockwave's Lifetime: enabling sets Player.BoostActive, spawns
 * the prefab at the offset position and starts a wait that disables the component, and disabling
 * clears the flag. Player death stops the wait and disables the component at once.
 */
using UnityEngine;
using System.Collections;

public class FBombEffect : MonoBehaviour
{
    public Transform Prefab;
    public Vector3 Offset = Vector3.zero;

    private ShockWaveAnimator shockWave;
    private vp_FPPlayerEventHandler events;

    private void Awake()
    {
        this.shockWave = Prefab.GetComponentInChildren<ShockWaveAnimator>(true);

        this.events = GameObject.FindObjectOfType<vp_FPPlayerEventHandler>();
        if (this.events != null)
        {
            this.events.Register(this);
        }
    }

    private void OnEnable()
    {
        Player.BoostActive = true;

        Prefab.Spawn(transform.position + Offset, default(Quaternion));

        StartCoroutine(wait());
    }

    private void OnDisable()
    {
        Player.BoostActive = false;
    }

    private void OnStart_Dead()
    {
        StopAllCoroutines();

        this.enabled = false;
    }

    IEnumerator wait()
    {
        yield return new WaitForSeconds(this.shockWave.Lifetime);

        this.enabled = false;
    }
}
