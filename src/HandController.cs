/*
 * Holds a hand enemy on its Burst animation at speed 0 until the player comes within
 * AttackDistance, then resumes playback and plays every particle system. OnEnable rebinds the
 * player and broadcasts Reset to the object's components.
 */
using UnityEngine;

public class HandController : MonoBehaviour
{
    public float AttackDistance = 10f;

    public ParticleSystem[] particles;

    private Transform player;

    private Animator animator;
    private int burst;

    private void Awake()
    {
        this.animator = GetComponentInChildren<Animator>();
        this.burst = Animator.StringToHash("Burst");
    }

    private void OnEnable()
    {
        this.player = GameManager.PlayerLocator;
        this.animator.Play(this.burst);
        this.animator.speed = 0;

        gameObject.SendMessage("Reset");
    }

    private void Update()
    {
        if ((player.transform.position - transform.position).sqrMagnitude < AttackDistance * AttackDistance)
        {
            // Speed 0 doubles as a not-yet-triggered flag, so the particles start only once per
            // enable.
            if (animator.speed == 0f)
            {
                animator.speed = 1f;
                foreach (var particle in this.particles)
                {
                    particle.Play();
                }
            }
        }
    }
}
