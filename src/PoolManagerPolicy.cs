/*
 * Overridable hooks: OnSpawn does nothing and OnRecycle returns true unless a subclass overrides
 * them.
 */
using UnityEngine;

public class PoolManagerPolicy : MonoBehaviour
{
  public virtual void OnSpawn ()
  {
  }

  public virtual bool OnRecycle()
  {
    return true;
  }
}
