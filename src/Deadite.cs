/*
 * Moves a pooled enemy with root motion and reacts to what lies ahead of it. Awake caches animator
 * parameter hashes and layer masks; OnEnable rebinds the player, clears the dead flag and
 * broadcasts Reset so other components on the object restart. FixedUpdate sweeps a capsule forward
 * and fires dodge, jump or attack triggers according to the hit layer. OnAnimatorMove turns toward
 * or away from a point ahead of the player and adds a fall. LateUpdate recycles the object once it
 * is more than 2 units behind the player in z and its audio is silent.
 */
using UnityEngine;

[RequireComponent(typeof(DeaditeDamageHandler))]
[RequireComponent(typeof(Animator))]
public class Deadite : MonoBehaviour
{
    public float RotationSpeed = 22.5f;
    public float Aggressiveness;
    public GameObject FacebookIndicator;

    private Animator animator;
    private CharacterController controller;

    public bool IsGameFriend;
    private GameFriend GameFriend;

    private int JumpLayers;
    private int AvoidLayers;
    private int PlayerLayers;
    private int AllLayers;

    private int running;
    private int startJump;
    private int startDodgeLeft;
    private int startDodgeRight;
    private int startAttackRight;
    private int startAttack1;
    private int startDying;
    private int speedValue;

    private bool isDead = false;

    private Transform player;

    private void Awake()
    {
        this.animator = GetComponent<Animator>();
        this.controller = GetComponent<CharacterController>();

        this.running = Animator.StringToHash("Running");
        this.startJump = Animator.StringToHash("StartJump");
        this.startDodgeLeft = Animator.StringToHash("StartDodgeLeft");
        this.startDodgeRight = Animator.StringToHash("StartDodgeRight");
        this.startAttackRight = Animator.StringToHash("StartAttackRight");
        this.startAttack1 = Animator.StringToHash("StartAttack1");
        this.startDying = Animator.StringToHash("StartDying");
        this.speedValue = Animator.StringToHash("Speed");

        this.JumpLayers = LayerMask.GetMask("JumpableObstacles");
        this.AvoidLayers = LayerMask.GetMask("Trees", "Obstacles");
        this.PlayerLayers = LayerMask.GetMask("Player");
        this.AllLayers = JumpLayers | AvoidLayers | PlayerLayers;
    }

    public void OnEnable()
    {
        this.player = GameManager.PlayerLocator;
        this.isDead = false;
        this.animator.enabled = true;
        this.controller.enabled = true;
        this.animator.SetBool(this.running, true);

        SendMessage("Reset");
    }

    /// <summary>
    /// Stores the friend record and shows the indicator object; IsGameFriend is set separately, and
    /// it is what LateUpdate and Die check before reporting the record.
    /// </summary>
    public void SetFriend(ref GameFriend friend)
    {
        this.GameFriend = friend;
        this.FacebookIndicator.SetActive(true);
    }

    private void LateUpdate()
    {
        if (player != null)
        {
            // A negative difference means the enemy is behind the player; recycling waits until
            // the audio source is no longer playing.
            if (transform.position.z - player.transform.position.z < -2
                && !GetComponent<AudioSource>().isPlaying)
            {            
                // A friend that got past alive is reported as passed; a dead one was already
                // reported through Die.
                if (IsGameFriend && !isDead)
                {
                    RunningGame.state.PassScheduledEnemy(ref this.GameFriend);
                }

                this.gameObject.Recycle();
            }
        }
    }

    private void FixedUpdate()
    {
        if (isDead)
        {
            return;
        }

        RaycastHit hit;
        // The lower sphere centre sits 1 unit above the controller's base and the upper one at its
        // top, so with radius 1 the cast covers the base up to 1 unit above the head and looks 10
        // units ahead.
        Vector3 bottom = transform.position + controller.center + Vector3.up * (-controller.height * 0.5f + 1f);
        Vector3 top = bottom + Vector3.up * (controller.height - 1f);
        if (Physics.CapsuleCast(bottom, top, 1f, transform.forward, out hit, 10f, this.AllLayers))
        {
            if (((1 << hit.collider.gameObject.layer) & AvoidLayers) > 0)
            {
                // The dodge direction is chosen by which side of the enemy the player is on in x.
                if (player.transform.position.x < transform.position.x)
                {
                    this.animator.SetTrigger(this.startDodgeLeft);
                }
                else
                {
                    this.animator.SetTrigger(this.startDodgeRight);
                }
            }

            if (((1 << hit.collider.gameObject.layer) & JumpLayers) > 0)
            {
                this.animator.SetTrigger(this.startJump);
            }

            if (((1 << hit.collider.gameObject.layer) & PlayerLayers) > 0)
            {
                if (UnityEngine.Random.value <= 1f)
                {
                    this.animator.SetTrigger(this.startAttackRight);
                }
                else
                {
                    this.animator.SetTrigger(this.startAttack1);
                }
            }
        }
    }

    public void SetSpeed(float speed)
    {
        this.animator.SetFloat(this.speedValue, speed);
    }

    public void Hit()
    {
        this.animator.SetTrigger(this.startDying);
    }

    public void Die()
    {
        isDead = true;
        if (IsGameFriend && RunningGame.state != null)
        {
            RunningGame.state.KillScheduledEnemy(ref this.GameFriend);
        }
    }

    void OnAnimatorMove()
    {
        float aggressiveness = this.Aggressiveness;

        transform.rotation *= animator.deltaRotation;

        // Aims at a point 2 units ahead of the player; y is zeroed so that only horizontal
        // distance decides whether steering applies.
        Vector3 playerPos = player.transform.position + player.transform.forward * 2f;
        Vector3 dirToPlayer = playerPos - transform.position;
        dirToPlayer.y = 0;
        float mag = dirToPlayer.sqrMagnitude;
        if (mag < 1600f) // 40 * 40
        {
            // Within 20 units (400 squared) while the effect is active, steering is forced to full
            // strength and x is mirrored.
            if (mag < 400f && DeaditeOffEffect.IsActive())
            {
                aggressiveness = 1f;

                // runs away from player
                dirToPlayer.x = -dirToPlayer.x;
            }

            // Turning only happens while the target lies behind the enemy in z, and the rate
            // scales with aggressiveness, e.g. 22.5 degrees per second at 1; zero aggressiveness
            // disables it.
            if (dirToPlayer.z < 0 && aggressiveness > 0f)
            {
                Quaternion lookToCenter = Quaternion.LookRotation(dirToPlayer);
                transform.rotation = Quaternion.RotateTowards(
                    transform.rotation,
                    lookToCenter,
                    RotationSpeed * aggressiveness * Time.deltaTime);
            }
        }

        var deltaPosition = this.animator.deltaPosition;

        if (!controller.isGrounded)
        {
            // Root motion carries no gravity; this gives a constant fall speed of 9.8 units per
            // second while airborne, not an accelerating one.
            deltaPosition.y -= 9.8f * Time.deltaTime;
        }

        controller.Move(deltaPosition);
    }
}
