/*
 * Death handling for the hand enemy: it triggers the Die animation, disables every child collider
 * so that no further hits register, awards one blood drop unless the kill came from a blast, and
 * logs the kill. Reset re-enables the colliders and collects them on its first call, so Die
 * expects Reset to have filled the list.
 */
using UnityEngine;

public class HandDamageHandler : vp_DamageHandler
{
    private Collider[] colliders;

    private Animator animator;

    private int die;

    protected override void Awake()
    {
        base.Awake();
        this.animator = GetComponentInChildren<Animator>();
        this.die = Animator.StringToHash("Die");
    }

    public override void Die()
    {
        if (!this.enabled || !vp_Utility.IsActive(this.gameObject))
        {
            return;
        }

        RemoveBulletHoles();

        this.animator.SetTrigger(this.die);
        foreach (Collider col in this.colliders)
        {
            col.enabled = false;
        }

        // Blast kills give no blood; every other damage type adds exactly one drop and reports it
        // to missions.
        if (DeathDamageType != DamageType.KandarianBlast && DeathDamageType != DamageType.FBombBlast)
        {
            var existingBlood = RunningGame.EventHandler.Blooddrops.Get();
            RunningGame.EventHandler.Blooddrops.Set(existingBlood + 1);
            MissionManager.NotifyBloodPickup(1);
        }


        // track analytics log
        string killType = string.Empty;
        switch (DeathDamageType)
        {
            case DamageType.KandarianBlast:
                killType = "KandarianBlast";
                break;
            case DamageType.FBombBlast:
                killType = "F-Bomb";
                break;
            default:
                var weaponIndex = RunningGame.EventHandler.CurrentWeaponIndex.Get();
                killType = GameData.WeaponIdFromInt(weaponIndex);
                break;
        }

        const string HAND = "Hand";
        AnalyticsManager.LogKill(HAND, killType);
    }

    protected override void Reset()
    {
        base.Reset();

        // Collected once, inactive children included, and reused across pooled lives.
        if (this.colliders == null)
        {
            this.colliders = GetComponentsInChildren<Collider>(true);
        }

        foreach (Collider collider in this.colliders)
        {
            collider.enabled = true;
        }
    }
}
