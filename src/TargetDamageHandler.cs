/*
 * Counts hits on one witch target. Each accepted Damage call, whatever its amount, decrements
 * NumHits and tells the parent ForestWitch which target was hit. At zero hits, Die enables the
 * configured component and object, fires an animator trigger and reports TargetId to the parent
 * WitchGame.
 */
using UnityEngine;

public class TargetDamageHandler : vp_DamageHandler
{
    public int TargetId;
    public int NumHits = 5;
    public DynamicBone EnableComponentOnDestroy;
    public GameObject EnableGameObjectOnDestroy;
    public Animator TriggerAnimatorOnDestroyed;
    public string TriggerAnimatorCondition;
    WitchGame level;
    ForestWitch witch;
    Targethair targetHair;

    public void Start()
    {
        level = GetComponentInParent<WitchGame>();
        witch = GetComponentInParent<ForestWitch>();
        targetHair = FindObjectOfType<Targethair>();
    }

    public override void Damage(float damage, DamageType damageType)
    {
        if (enabled == false || vp_Utility.IsActive(gameObject) == false)
            return;

        // A hit counts only when the crosshair reports CanShoot. If the scene has no Targethair,
        // every hit counts.
        if (!!targetHair && !targetHair.CanShoot())
            return;

        NumHits--;
        // TargetId doubles as the index into the witch's hit animations and sounds.
        witch.OnTargetHit(TargetId);
        // With the default of 5, the fifth accepted hit calls Die.
        if (NumHits <= 0)
        {
            Die();
        }
    }

    public override void Die()
    {
        if (!!EnableComponentOnDestroy)
        {
            EnableComponentOnDestroy.enabled = true;
        }
        if (!!EnableGameObjectOnDestroy)
        {
            EnableGameObjectOnDestroy.SetActive(true);
        }
        if (!!TriggerAnimatorOnDestroyed)
        {
            TriggerAnimatorOnDestroyed.SetTrigger(TriggerAnimatorCondition);
        }

        level.DestroyTarget(TargetId);
    }
}
