/*
 * Damage handling for running enemies: it keeps a static set of live instances, pauses the enemy's
 * damage dealing after a non-lethal hit, and on death spawns remains, awards blood by weapon, and
 * notifies missions and analytics. Enable and disable add the instance to ActiveDeadites and
 * remove it. Die and OnDisable cancel the shared re-enable timer, so a pending callback does not
 * turn damage back on.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeaditeDamageHandler : vp_DamageHandler
{
    /// <summary>
    /// Enemy kind; values 3 and 4 count as brute for mission and analytics reporting.
    /// </summary>
    public int Type;
    public static HashSet<DeaditeDamageHandler> ActiveDeadites = new HashSet<DeaditeDamageHandler>();

    private EnemyDamageProvider damageProvider;

    private vp_Timer.Handle timerHandle = new vp_Timer.Handle();

    protected override void Awake()
    {
        base.Awake();

        this.damageProvider = GetComponent<EnemyDamageProvider>();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        ActiveDeadites.Add(this);
        this.damageProvider.enabled = true;
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        timerHandle.Cancel();

        ActiveDeadites.Remove(this);
    }

    public override void Damage(float damage, DamageType damageType)
    {
        base.Damage(damage, damageType);

        if (m_CurrentHealth > 0)
        {
            this.damageProvider.enabled = false;

            // Damage dealing resumes after 2 seconds unless death or disable cancels the timer
            // first.
            vp_Timer.In(2f, delegate
            {
                this.damageProvider.enabled = true;
            }, timerHandle);

            GetComponent<Deadite>().Hit();
        }
    }

    public override void Die()
    {
        timerHandle.Cancel();

        if (!this.enabled || !vp_Utility.IsActive(this.gameObject))
        {
            return;
        }

        this.damageProvider.enabled = false;

        RemoveBulletHoles();

        foreach (GameObject obj in DeathSpawnObjects)
        {
            if (obj != null)
            {
                PoolManager.Spawn(obj, this.transform.position, this.transform.rotation);
            }
        }

        int weaponIndex = RunningGame.EventHandler.CurrentWeaponIndex.Get();
        bool isBrute = (Type == 3) || (Type == 4);
        string weaponId = GameData.WeaponIdFromInt(weaponIndex);

        // Bomb kills report a fixed id to missions, whatever weapon is equipped.
        if (DeathDamageType == DamageType.FBombBlast)
        {
            weaponId = "LC_F-BOMB";
        }
        MissionManager.NotifyKill(weaponId, isBrute, DeathDamageType);

        // Weapons at or past the throwable nailgun index take the fists' blood reward; bomb kills
        // keep the bomb item's reward.
        if (weaponIndex >= (int) HeroWeapon.WEAPON_NAILGUN_THROWABLE && DeathDamageType != DamageType.FBombBlast)
        {
            weaponId = GameData.WeaponIdFromInt((int) HeroWeapon.WEAPON_FISTS);
        }

        Item currentWeapon = GameData.GetItem(weaponId);

        var bloodGain = currentWeapon.BloodPerKill;
        var existingBlood = RunningGame.EventHandler.Blooddrops.Get();
        RunningGame.EventHandler.Blooddrops.Set(existingBlood + bloodGain);
        MissionManager.NotifyBloodPickup(bloodGain);


        // Only enemies with death spawns are returned to the pool here; the analytics below run
        // either way.
        if (DeathSpawnObjects.Length > 0)
        {
            this.gameObject.Recycle();
        }

        // track analytics log
        string killTypeStr = string.Empty;
        switch (DeathDamageType)
        {
            case DamageType.KandarianBlast:
                killTypeStr = "KandarianBlast";
                break;
            case DamageType.FBombBlast:
                killTypeStr = "F-Bomb";
                break;
            default:
                weaponIndex = RunningGame.EventHandler.CurrentWeaponIndex.Get();
                killTypeStr = GameData.WeaponIdFromInt(weaponIndex);
                break;
        }

        string enemyName = isBrute ? "BruteDeadite" : "Deadite";
        AnalyticsManager.LogKill(enemyName, killTypeStr);
    }
}
