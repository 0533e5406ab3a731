/*
 * Makes a vine strike when the player is within AttackDistance: while it is in range, idle and
 * silent, it picks the high or low strike with even odds and plays the matching clip. OnEnable
 * rebinds the player, puts the animator in the idle state and broadcasts Reset.
 */
using UnityEngine;

public class VineController : MonoBehaviour
{
    public float AttackDistance = 10f;
    public AudioClip Vine1;
    public AudioClip Vine2;

    private AudioSource audioSource;

    private Animator animator;
    private int idleAnimation;
    private int hi;
    private int low;

    private Transform player;

    private void Awake()
    {
        this.animator = GetComponent<Animator>();
        this.audioSource = GetComponent<AudioSource>();
        // Full-path hash, because Update compares it with the fullPathHash of layer 0, which a
        // short-name hash would never match.
        this.idleAnimation = Animator.StringToHash("Base Layer.Idle_1_Big");
        this.hi = Animator.StringToHash("Strike_1_Hi");
        this.low = Animator.StringToHash("Strike_1_Lo");
    }

    private void OnEnable()
    {
        this.player = GameManager.PlayerLocator;
        this.animator.Play(this.idleAnimation);

        gameObject.SendMessage("Reset");
    }

    private void Update()
    {
        if ((player.transform.position - transform.position).sqrMagnitude < AttackDistance * AttackDistance)
        {
            var currentState = animator.GetCurrentAnimatorStateInfo(0);
            // Requiring both silence and the idle state keeps a new strike from starting while the
            // previous strike's clip still plays.
            if (!audioSource.isPlaying && currentState.fullPathHash == idleAnimation)
            {
                if (Random.value >= 0.5f)
                {
                    animator.SetTrigger(hi);
                    audioSource.clip = Vine1;
                    audioSource.Play();
                }
                else
                {
                    animator.SetTrigger(low);
                    audioSource.clip = Vine2;
                    audioSource.Play();
                }
            }
        }
    }
}
