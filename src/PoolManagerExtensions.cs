/*
 * Extension methods that route Spawn and Recycle on game objects and components to PoolManager;
 * the component form spawns the component's whole object and returns the matching component from
 * the instance, and recycling a component recycles its whole object.
 */
using UnityEngine;

public static class PoolManagerExtensions
{
  public static GameObject Spawn(this GameObject prefab,
    Vector3 position = new Vector3(),
    Quaternion rotation = new Quaternion(),
    Transform parent = null)
  {
    return PoolManager.Spawn(prefab, position, rotation, parent);
  }

  public static T Spawn<T>(this T prefab,
    Vector3 position = new Vector3(),
    Quaternion rotation = new Quaternion(),
    Transform parent = null) where T : Component
  {
    return PoolManager.Spawn(prefab.gameObject,
      position, rotation, parent).GetComponent<T>();
  }

  public static void Recycle(this GameObject o)
  {
    PoolManager.Recycle(o);
  }

  public static void Recycle<T>(this T c) where T : Component
  {
    PoolManager.Recycle(c.gameObject);
  }
}
