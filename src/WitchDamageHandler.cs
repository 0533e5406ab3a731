/*
 * Turns a hit on an active, enabled witch into an OnBossHit message sent up the hierarchy, then
 * disables itself so that later hits return early; Die does nothing.
 */
using UnityEngine;

public class WitchDamageHandler : vp_DamageHandler
{
    public override void Damage(float damage, DamageType damageType)
    {
        if (!this.enabled || !vp_Utility.IsActive(this.gameObject))
        {
            return;
        }

        this.SendMessageUpwards("OnBossHit", SendMessageOptions.DontRequireReceiver);
        this.enabled = false;
    }

    public override void Die()
    {
    }
}
