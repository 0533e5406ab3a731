/*
 * Runs a witch's Animator from its idle state. Each time the base layer enters idle, Update makes
 * one decision from the flat angle between the witch's forward and the direction from the player
 * to the witch. If she faces the player closely enough, she attacks; otherwise she turns toward
 * the player. Each choice plays a matching sound. OnTargetHit plays hit reactions outside attacks,
 * OnWitchDeath stops attacks and triggers death, and ResetWitch re-arms the decision.
 */
using UnityEngine;

public class ForestWitch : MonoBehaviour
{
    public AudioClip SndAttack01;
    public AudioClip SndAttack02;
    public AudioClip[] SndHits;
    public AudioClip SndExit;
    public AudioClip SndTurnRight_45;
    public AudioClip SndTurnLeft_45;
    public AudioClip SndTurnRight_90;
    public AudioClip SndTurnLeft_90;
    public AudioClip SndTurnRight_180;
    public AudioClip SndEnter;
    public float AmpScale;

    int idle = Animator.StringToHash("idle");
    int climb = Animator.StringToHash("climb_fast");
    int attack01 = Animator.StringToHash("attack01");
    int attack02 = Animator.StringToHash("attack02");
    /// <summary>
    /// Indexed by the target number passed to OnTargetHit, in parallel with SndHits, so valid
    /// targets are 0 to 5.
    /// </summary>
    int[] HitAnimations = new int[6] { Animator.StringToHash("hit_chest"), Animator.StringToHash("hit_back"), Animator.StringToHash("hit_hand"), Animator.StringToHash("hit_stomach"), Animator.StringToHash("hit_arse"), Animator.StringToHash("hit_head") };
    int exit = Animator.StringToHash("exit");
    int turn45_right = Animator.StringToHash("turnRight_45");
    int turn45_left = Animator.StringToHash("turnLeft_45");
    int turn90_right = Animator.StringToHash("turnRight_90");
    int turn90_left = Animator.StringToHash("turnLeft_90");
    int turn180 = Animator.StringToHash("turnRight_180");


    AudioSource audioSource;
    public Animator Witch;
    public bool Attacking = false;
    public bool CanAttack = true;
    /// <summary>
    /// Makes the idle decision happen once per visit to idle; it is cleared when the state leaves
    /// idle or by ResetWitch.
    /// </summary>
    bool triggered = false;
    Transform player;

    // Use this for initialization
    void Start()
    {
        Witch = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();

        player = GameManager.PlayerLocator;

        Witch.Play(climb);
        audioSource.PlayOneShot(SndEnter, AmpScale);
    }

    void Update()
    {
        AnimatorStateInfo currentAnimatorStateInfo = Witch.GetCurrentAnimatorStateInfo(0);
        if (currentAnimatorStateInfo.shortNameHash != idle)
        {
            triggered = false;
        }
        if (currentAnimatorStateInfo.shortNameHash == idle && triggered == false)
        {
            triggered = true;
            // Reaching idle means any earlier attack has finished.
            Attacking = false;
            // This vector points from the player to the witch. When the witch faces the player,
            // her forward points the opposite way and the angle is near 180.
            Vector3 playerDirection = transform.position - player.position;
            // Height is zeroed on both vectors so only the horizontal bearing counts.
            playerDirection.y = 0f;
            playerDirection.Normalize();
            Vector3 witchForward = transform.forward;
            witchForward.y = 0f;
            witchForward.Normalize();

            float angleBetween = Vector3.Angle(playerDirection, witchForward);
            // The sign of the cross product's y picks the turn side; negative selects the left
            // turns below.
            float direction = Mathf.Sign(Vector3.Cross(playerDirection, witchForward).y);

            // Bands: above 157.5 means facing, so she attacks; 112.5 to 157.5 gives a 45° turn (an
            // angle of 130 falls here); 45 to 112.5 gives a 90° turn; at 45 or below she faces
            // away and turns 180.
            if (angleBetween > 157.5f)
            {
                // If attacks are disabled, nothing is triggered and triggered stays true, so she
                // waits in idle until ResetWitch clears it.
                if (CanAttack)
                {
                    Attacking = true;
                    if (Random.value > 0.5)
                    {
                        Witch.SetTrigger(attack01);
                        audioSource.PlayOneShot(SndAttack01, AmpScale);
                    }
                    else
                    {
                        Witch.SetTrigger(attack02);
                        audioSource.PlayOneShot(SndAttack02, AmpScale);
                    }
                }
            }
            else if (angleBetween > 112.5f)
            {
                if (direction < 0)
                {
                    Witch.SetTrigger(turn45_left);
                    audioSource.PlayOneShot(SndTurnLeft_45, AmpScale);
                }
                else
                {
                    Witch.SetTrigger(turn45_right);
                    audioSource.PlayOneShot(SndTurnRight_45, AmpScale);
                }
            }
            else if (angleBetween > 45f)
            {
                if (direction < 0)
                {
                    Witch.SetTrigger(turn90_left);
                    audioSource.PlayOneShot(SndTurnLeft_90, AmpScale);
                }
                else
                {
                    Witch.SetTrigger(turn90_right);
                    audioSource.PlayOneShot(SndTurnRight_90, AmpScale);
                }
            }
            else
            {
                Witch.SetTrigger(turn180);
                audioSource.PlayOneShot(SndTurnRight_180, AmpScale);
            }

        }
    }

    public void OnTargetHit(int target)
    {
        AnimatorStateInfo currentAnimatorStateInfo = Witch.GetCurrentAnimatorStateInfo(0);
        // Hits landing during either attack state get no reaction.
        if (currentAnimatorStateInfo.shortNameHash != attack01 && currentAnimatorStateInfo.shortNameHash != attack02)
        {
            Witch.SetTrigger(HitAnimations[target]);
            // Hit sounds use a fixed volume of 2 instead of AmpScale.
            audioSource.PlayOneShot(SndHits[target], 2.0f);
        }
    }

    public void OnWitchDeath()
    {
        CanAttack = false;
        Witch.SetTrigger("die");
        audioSource.PlayOneShot(SndExit, AmpScale);
    }

    public void ResetWitch()
    {
        // Clearing triggered lets the next Update decide again even if the witch never left idle.
        triggered = false;
        CanAttack = true;
    }
}
