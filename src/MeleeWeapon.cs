using System.Collections;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MeleeWeapon : vp_Component
{
    public string Id;
    public float Range = 2.0f; // Distance of sphere-cast along the fov
    public float Radius = 0.5f; // Radius of sphere-cast
    public float Force = 1.0f; // Physical force applied to rigidbodies when hit
    public float Damage = 1.0f; // Damage applied to the damage handled when hit
    public AnimationClip AttackAnimation;
    public AudioCollection AttackAudio;
    public AudioCollection ImpactAudio;
    public AudioCollection EnemyImpactAudio;
    public AudioCollection EnvironmentImpactAudio;
    public GameObject ImpactPrefab;
    public GameObject EnemyImpactPrefab;
    public AnimationCurve AttackCurve = AnimationCurve.Linear(0,1,1,1);
    public float AttackRate = 0.3f; // Delay between attacks, can be configured to match the events (hit/sound/particles) to the weapon animations
    public float TapAttackRate = 0.1f; // The time until attack can be pressed again after pressing attack button.
    public bool StopWhenHit = true;

    public SpawnableExtra Spawnable = new SpawnableExtra();

    protected vp_FPWeapon m_FPSWeapon = null;
    protected vp_FPCamera m_FPSCamera = null;
    protected Transform m_origin;
    protected CharacterController m_CharacterController;
    protected float m_LastAttackTime = 0;
    protected float m_NextAllowedAttackTime = 0.0f;
    vp_FPPlayerEventHandler m_Player = null;
    int EnemyLayer;
    vp_FPPlayerDamageHandler playerDamageHandler;
    public int[] BlockDamage = null;

    vp_FPPlayerEventHandler Player { get { if (m_Player == null && EventHandler != null) { m_Player = (vp_FPPlayerEventHandler)EventHandler; } return m_Player; } }

    protected override void Awake()
    {
        base.Awake();
        m_FPSCamera = transform.root.GetComponentInChildren<vp_FPCamera>();
        m_FPSWeapon = GetComponent<vp_FPWeapon>();
        m_origin = m_FPSCamera.transform;
        m_CharacterController = m_origin.root.GetComponentInChildren<CharacterController>();
        playerDamageHandler = m_origin.root.GetComponentInChildren<vp_FPPlayerDamageHandler>();
        m_NextAllowedAttackTime = Time.time;
        EnemyLayer = LayerMask.NameToLayer("Enemies");
    }

    protected override void Start()
    {
        base.Start();
        Audio.playOnAwake = false;
        Audio.dopplerLevel = 0.0f; // Do not apply doppler effects on this weapon

        RefreshDefaultState();

        if (AttackRate == 0.0f && AttackAnimation != null)
        {
            AttackRate = AttackAnimation.length;
            TapAttackRate = AttackAnimation.length;
        }
    }

    public void UpdateConfiguration()
    {
        Item item = GameData.GetItem(Id);
        Damage = item.Damage;
        BlockDamage = item.BlockDamage; 
    }

    public virtual void TryAttack()
    {
        if (Time.time < m_NextAllowedAttackTime)
            return;

        if (Player.SetWeapon.Active) // We don't attack, when setting a new weapon, so we just return
        {
            return;
        }

        if (!m_FPSWeapon.Wielded)
            return;

        Attack();
    }

    protected virtual void Attack()
    {
        m_LastAttackTime = Time.time;
        // Play the animation clip on the weapon
        if (AttackAnimation != null)
        {
            Animation animation = m_FPSWeapon.WeaponModel.GetComponent<Animation>();
            animation[AttackAnimation.name].time = 0;
            animation.Sample();
            animation.Play(AttackAnimation.name);
        }
        // Note: The used amount of ammo and consumed bullets for that used ammo is not handled in this weapon, you need to use the vp_FPWeaponShooter or vp_Shooter or vp_FPProjectileShooter or any of the events to handle that

        // Set the next allowed attack time
        m_NextAllowedAttackTime = Time.time + AttackRate;

        // Play the attack sound
        if (AttackAudio != null)
        {
            AttackAudio.Play(transform.position);
        }

        StartCoroutine(attacking());
        Spawnable.Start();
    }

    IEnumerator attacking()
    {
        // With no attack clip there is no swing to follow.
        if (AttackAnimation == null)
            yield break;

        Animation animation = m_FPSWeapon.WeaponModel.GetComponent<Animation>();
        AnimationState state = animation[AttackAnimation.name];
        bool attackHit = false;
        bool blockDamageDone = false;
        bool triggeredAudio = false;
        int skipPrefabs = 5;
        int prefabCount = skipPrefabs - 1;

        while (animation.isPlaying)
        {
            float attackProgress = AttackCurve.Evaluate(state.normalizedTime);
            Player.AttackProgress.Set(attackProgress);
            if (StopWhenHit == true && attackHit == true)
            {
                yield return new WaitForSecondsRealtime(0.05f);
                continue;
            }
            float range = attackProgress * Range;
            if (range <= 0.1)
            {
                yield return new WaitForSecondsRealtime(0.05f);
                continue;
            }
            Ray ray = new Ray(m_origin.position, m_origin.forward);
            RaycastHit hit;
            if (!Physics.SphereCast(ray,
                Radius,
                out hit,
                range,
                922648299)
            )
            {
                yield return new WaitForSecondsRealtime(0.05f);
                continue;
            }

            attackHit = true;

            if (!triggeredAudio)
            {
                triggeredAudio = true;
                // Play the impact audio
                if (hit.collider.gameObject.layer == EnemyLayer)
                {
                    if (EnemyImpactAudio != null)
                    {
                        EnemyImpactAudio.Play(transform.position);
                    }
                }
                else
                {
                    if (EnvironmentImpactAudio != null)
                    {
                        EnvironmentImpactAudio.Play(transform.position);
                    }
                }
            }

            prefabCount++;
            if (prefabCount == skipPrefabs)
            {
                if (EnemyImpactPrefab != null && hit.collider.gameObject.layer == EnemyLayer)
                {
                    SpawnPrefabAtHitPoint(EnemyImpactPrefab, hit);
                }
                else if(ImpactPrefab != null)
                {
                    SpawnPrefabAtHitPoint(ImpactPrefab, hit);
                }
                prefabCount = 0;
            }

            // Handle the damage            
            bool alive = true;
            vp_DamageHandler damageHandler = hit.collider.GetComponentInParent<vp_DamageHandler>();
            if (damageHandler != null)
            {
                alive = damageHandler.Alive();
                damageHandler.Damage(Damage, DamageType.Melee);
                if (blockDamageDone == false)
                {
                    if (damageHandler.Alive())
                    {
                        DeaditeDamageHandler ddh = damageHandler as DeaditeDamageHandler;
                        if (ddh)
                        {
                            int blockDamage = 0;

                            blockDamageDone = true;
                            switch (ddh.Type)
                            {
                                case 1: // Zombie
                                    blockDamage = BlockDamage[0];
                                    break;
                                case 2: // Fatty
                                    blockDamage = BlockDamage[1];
                                    break;
                                case 3: // Spitter
                                    blockDamage = BlockDamage[2];
                                    break;
                                case 4: // Creeper
                                    blockDamage = BlockDamage[3];
                                    break;
                            }   
                            if (blockDamage > 0)
                            {
                                playerDamageHandler.GetComponent<Player>().DoBlockDamage(blockDamage);
                            }
                        }
                    }
                }
            }

            // Handle the physical force
            Rigidbody body = hit.collider.attachedRigidbody;
            if (alive && body != null && !body.isKinematic)
                body.AddForceAtPosition(ray.direction * Force / Time.timeScale / vp_TimeUtility.AdjustedTimeScale, hit.point);

            yield return new WaitForSecondsRealtime(0.05f);
        }

        Player.AttackProgress.Set(1.0f);
    }
    /// <summary>
    /// Disable the attacking for a certain amount of time
    /// </summary>
    /// <param name="seconds"> Seconds to disable attacking for </param>
    public virtual void DisableAttacking(float seconds = 10000000)
    {
        m_NextAllowedAttackTime = Time.time + seconds;
    }

    /// <summary>
    /// Enable the attacking, in effect cancelling or settings to zero the disabled time
    /// </summary>
    public virtual void EnableAttacking()
    {
        m_NextAllowedAttackTime = Time.time;
    }

    protected override void Update()
    {
        base.Update();

        if (Player.Attack.Active)
        {
            TryAttack();
        }

        Spawnable.Update(transform);
    }

    protected virtual void OnStop_Attack()
    {
        if (AttackRate == 0.0f)
        {
            EnableAttacking();
        }
        else
        {
            DisableAttacking(TapAttackRate - (Time.time - m_LastAttackTime));
        }
    }

    void SpawnPrefabAtHitPoint(GameObject prefab, RaycastHit hit)
    {
        PoolManager.Spawn(prefab, hit.point, Quaternion.LookRotation(hit.normal), hit.transform);
    }
}
