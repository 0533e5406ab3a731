/*
 * On trigger contact, this code damages Player-layer objects by 3 while the parent witch can
 * attack. It also breaks and pushes BreakableTarget-layer objects.
 */
using UnityEngine;

public class ForestWitchDamageProvider : MonoBehaviour
{
	ForestWitch witch;
	// Use this for initialization
	void Awake ()
    {
		witch = GetComponentInParent<ForestWitch>();
	}

    void OnCollisionEnter(Collision collision)
    {
        Debug.Log(collision.collider.name);
    }

    void OnTriggerEnter(Collider collider) {
        int playerLayer = LayerMask.NameToLayer("Player");

        if (collider.gameObject.layer == playerLayer && witch.CanAttack)
        {
            vp_DamageHandler damageHandler = collider.gameObject.GetComponent<vp_DamageHandler>();
            if (damageHandler != null)
            {
                damageHandler.Damage(3f, DamageType.Witch);
            }
        }

        int breakableTargetLayer = LayerMask.NameToLayer("BreakableTarget");

        if(collider.gameObject.layer == breakableTargetLayer)
        {
            // Break is sent first so a receiver such as BreakableTree can make its body
            // non-kinematic; the explosion force on the next line has no effect on a kinematic
            // body.
            collider.gameObject.SendMessage("Break", SendMessageOptions.DontRequireReceiver);
            // Force 10, radius 5, centred on this collider's object.
            collider.attachedRigidbody.AddExplosionForce(10.0f, transform.position, 5f);
        }
    }
}
