/*
 * Keeps one scene-wide set of reusable object pools keyed by prefab. Awake builds a pool per
 * configured prefab and, for policies that keep instances, spawns and recycles the preallocated
 * count up front. Spawn reuses a stored instance or instantiates one and records its prefab;
 * Recycle uses that record to pick the policy that hides, moves or destroys it. RecycleNextFrame
 * queues objects for a coroutine, and Clear or Cleanup destroy every pooled instance and empty the
 * dictionaries.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class PoolManager : MonoBehaviour
{
  /// <summary>
  /// Chooses what Recycle does: CreateAndDestroy destroys the instance, ActivateAndDeactivate
  /// deactivates and stores it, and MoveOffscreen moves it to OffscreenPosition and stores it while
  /// leaving it active.
  /// </summary>
  public enum PoolPolicyType
  {
    CreateAndDestroy,
    ActivateAndDeactivate,
    MoveOffscreen,
  }

  [Serializable]
  public class PoolPolicy
  {
    public GameObject Prefab;
    /// <summary>
    /// Number of instances warmed up in Awake and the starting capacity of the pool's stack; zero
    /// skips warm-up and gives a four-slot stack.
    /// </summary>
    public int Preallocated = 15;
    public PoolPolicyType Policy = PoolPolicyType.ActivateAndDeactivate;
    public bool ReparentOnRecycle;
    public Vector3 OffscreenPosition = new Vector3(0, 0, -128);
    public bool Notify;
  }

  public class Pool
  {
    /// <summary>
    /// Instances ready for reuse; TotalInstances counts instances created and not destroyed by
    /// Recycle, ActiveInstances those currently handed out, and MaxActive the highest
    /// ActiveInstances seen.
    /// </summary>
    public SimpleStack<GameObject> AvailableInstances;
    public int TotalInstances;
    public int ActiveInstances;
    public int MaxActive;
    public Pool(int capacity)
    {
      AvailableInstances = new SimpleStack<GameObject>(capacity);
    }
  }

  public List<PoolPolicyCollection> PolicyCollections = new List<PoolPolicyCollection>();

  private Dictionary<GameObject, Pool> poolByPrefab;
  private Dictionary<GameObject, PoolPolicy> policyByPrefab;
  /// <summary>
  /// Maps each spawned instance to its prefab; Recycle uses it to find the policy and pool, and
  /// destroys objects missing from it.
  /// </summary>
  private Dictionary<GameObject, GameObject> prefabByInstance;
  /// <summary>
  /// True while Awake warms up pools, so those spawns and recycles leave ActiveInstances and
  /// MaxActive unchanged.
  /// </summary>
  private bool preallocating;
  private List<GameObject> queuedForRecycling;

  private static PoolManager instance;

  public static PoolManager Instance
  {
    get
    {
      // With no manager yet, one is created on a new object; AddComponent runs its Awake at once,
      // which sets instance before the return.
      if (instance != null) return instance;
      Debug.LogError("Creating PoolManager");
      var go = new GameObject("PoolManager");
      return go.AddComponent<PoolManager>(); 
    }
  }

  public void Clear(bool forceRecycle)
  {
    StopAllCoroutines();

    if (queuedForRecycling.Count > 0)
    {
      for (int i = 0; i < queuedForRecycling.Count; i++)
      {
        Recycle(queuedForRecycling[i]);
      }
      queuedForRecycling.Clear();
    }

    var total = prefabByInstance.Count;
    var recycled = 0;
    var destroyed = 0;

    if (forceRecycle)
    {
      // Forced instances are gathered first because recycling a CreateAndDestroy instance removes
      // it from prefabByInstance, which would break the enumeration.
      var activeInstances = new List<GameObject>();
      foreach (var kv in prefabByInstance)
      {
        var pool = poolByPrefab[kv.Value];
        if (!pool.AvailableInstances.Contains(kv.Key))
        {
          activeInstances.Add(kv.Key);
          recycled++;
        }
      }

      foreach (var activeInstance in activeInstances)
      {
        activeInstance.Recycle();
      }
    }

    var pools = instance.poolByPrefab.Values;
    foreach (var pool in pools)
    {
      var o = pool.AvailableInstances.Pop();
      // An instance destroyed elsewhere compares equal to null, so the loop ends only when the
      // stack is empty.
      while ((object)o != null)
      {
        Destroy(o);
        o = pool.AvailableInstances.Pop();
        destroyed++;
      }
    }

    Debug.LogFormat("PoolManager Cleanup (Total:{0}, Forced:{1} Destroyed:{2})",
                    total, recycled, destroyed);

    // Once the dictionaries are cleared no policies remain, so later Spawn calls fall back to
    // default policies with a warning.
    poolByPrefab.Clear();
    policyByPrefab.Clear();
    prefabByInstance.Clear();
  }

  public static void Cleanup(bool forceRecycle)
  {
    if (instance != null)
    {
      instance.Clear(forceRecycle);
      // Forgets the destroyed manager, so the next Instance access creates a new one with no
      // policy collections.
      Destroy(instance.gameObject);
      instance = null;
    }
  }

  private void Awake()
  {
    if (instance != null)
    {
      Debug.LogError("You can only have one PoolManager!");
    }

    instance = this;
    poolByPrefab = new Dictionary<GameObject, Pool>();
    policyByPrefab = new Dictionary<GameObject, PoolPolicy>();
    prefabByInstance = new Dictionary<GameObject, GameObject>();
    queuedForRecycling = new List<GameObject>();

    var materials = new HashSet<Material>();
    foreach (var policyCollection in PolicyCollections)
    {
      foreach (var policy in policyCollection.Policies)
      {
        // If a prefab appears in two policies, the later policy replaces the earlier one here
        // while the pool made for the first is kept.
        policyByPrefab[policy.Prefab] = policy;
        if (Instance.poolByPrefab.ContainsKey(policy.Prefab))
        {
          Debug.LogError("Prefab " + policy.Prefab.name +
                          " has multiple policies specified!");
        }
        else
        {
          var pool = new Pool(policy.Preallocated);
          Instance.poolByPrefab[policy.Prefab] = pool;
        }
        if (policy.Policy != PoolPolicyType.CreateAndDestroy &&
            policy.Preallocated > 0)
        {
          preallocating = true;
          var preallocated = new List<GameObject>(policy.Preallocated);
          for (int i = 0; i < policy.Preallocated; i++)
          {
            // The extension call goes through Spawn, which adds the instance to prefabByInstance
            // so the Recycle calls below return it to this pool.
            var go = policy.Prefab.Spawn(Vector3.zero, Quaternion.identity, transform);
            if (i == 0)
            {
              // Materials come only from the first warmed-up instance, including renderers on
              // inactive children.
              var renderers = go.GetComponentsInChildren<Renderer>(true);
              for (int j = 0; j < renderers.Length; j++)
              {
                var rnd = renderers[j];
                var mats = rnd.sharedMaterials;
                for(int k = 0; k < mats.Length; k++)
                {
                  materials.Add(mats[k]);
                }
              }
            }
            preallocated.Add(go);
          }
          for (int i = 0; i < policy.Preallocated; i++)
          {
            preallocated[i].Recycle();
          }
          queuedForRecycling.Clear();
          preallocating = false;
        }
        else
        {
          Instance.poolByPrefab[policy.Prefab].TotalInstances = 0;
        }
      }
    }

    // Each gathered material, apart from the two skipped by name, sets its first pass and draws a
    // quad once with Graphics.DrawMeshNow; the temporary quad is destroyed afterwards.
    if (materials.Count > 0)
    {
      var plane = GameObject.CreatePrimitive(PrimitiveType.Quad);
      var meshCache = plane.GetComponent<MeshFilter>().mesh;

      foreach (var m in materials)
      {
        if (m != null)
        {
          if (m.name == "F-Bomb1")
            continue;
          if (m.name == "KandarianFx1")
            continue;

          m.SetPass(0);
          Graphics.DrawMeshNow(meshCache, Vector3.zero, Quaternion.identity);
        }
      }
      Destroy(plane);
    }

    // Started after warm-up, the queue coroutine runs for the manager's lifetime until Clear stops
    // all coroutines.
    StartCoroutine(recycleQueuedObjects());
  }

  public static void PrintStats()
  {
    if (instance != null) instance.printStats();
  }

  public static GameObject Spawn(GameObject prefab,
    Vector3 position = new Vector3(),
    Quaternion rotation = new Quaternion(),
    Transform parent = null)
  {
    // An omitted rotation comes as the all-zero quaternion, which is no rotation at all.
    if (rotation.Equals(new Quaternion()))
      rotation = Quaternion.identity;

    PoolPolicy policy;
    // A prefab without a policy gets a default ActivateAndDeactivate policy with no warm-up,
    // stored so the warning appears once per prefab.
    if (!Instance.policyByPrefab.ContainsKey(prefab))
    {
      Debug.LogWarning("Spawning " + prefab.name + 
                      " without setting a pooling policy");
      policy = new PoolPolicy();
      policy.Prefab = prefab;
      policy.Preallocated = 0;
      policy.Policy = PoolPolicyType.ActivateAndDeactivate;
      policy.Notify = true;
      Instance.policyByPrefab[prefab] = policy;
    }
    else
    {
      policy = Instance.policyByPrefab[prefab];
    }

    Pool pool;
    if (!Instance.poolByPrefab.ContainsKey(prefab))
    {
      pool = new Pool(policy.Preallocated);
      Instance.poolByPrefab[prefab] = pool;
    }
    else
    {
      pool = Instance.poolByPrefab[prefab];
    }

    GameObject result = null;
    if (pool.AvailableInstances.Top > 0)
    {
      result = pool.AvailableInstances.Pop();
    }

    // An instance popped after being destroyed elsewhere compares equal to null under Unity's
    // overloaded ==, so a new one is instantiated instead.
    if (result == null)
    {
      pool.TotalInstances++;
      result = Instantiate(prefab, position, rotation, parent);
      Instance.prefabByInstance[result] = prefab;
    }
    // Only differing transform values are written; the parent is set after the position, and
    // assigning transform.parent keeps the world position already set.
    if (result.transform.position != position)
      result.transform.position = position;
    if (result.transform.rotation != rotation)
      result.transform.rotation = rotation;
    if (result.transform.parent != parent)
      result.transform.parent = parent;

    // MoveOffscreen instances stay active while stored, so nothing is switched on here; they
    // reappear through the position set above.
    switch (policy.Policy)
    {
    case PoolPolicyType.ActivateAndDeactivate:
      if (!result.activeSelf)
        result.SetActive(true);
      break;
    case PoolPolicyType.MoveOffscreen:
      break;
    }

    if (!Instance.preallocating)
    {
      pool.ActiveInstances++;
      if (pool.ActiveInstances > pool.MaxActive)
      {
        pool.MaxActive = pool.ActiveInstances;
      }
    }

    return result;
  }

  public static void Recycle(GameObject o)
  {
    if (o == null) return;

    // Objects that Spawn did not create are destroyed with a warning instead of being pooled.
    if (Instance.prefabByInstance.ContainsKey(o))
    {
      var prefab = Instance.prefabByInstance[o];
      var policy = Instance.policyByPrefab[prefab];
      var pool = Instance.poolByPrefab[prefab];
      if (!Instance.preallocating)
      {
        pool.ActiveInstances--;
      }

      switch (policy.Policy)
      {
      case PoolPolicyType.CreateAndDestroy:
        Instance.prefabByInstance.Remove(o);
        Destroy(o);
        pool.TotalInstances--;
        break;
      case PoolPolicyType.ActivateAndDeactivate:
        if (o.activeSelf)
        {
          o.SetActive(false);
        }
        if (policy.ReparentOnRecycle)
          o.transform.parent = Instance.transform;
        pool.AvailableInstances.Push(o);
        break;
      case PoolPolicyType.MoveOffscreen:
        if (o.transform.position != policy.OffscreenPosition)
          o.transform.position = policy.OffscreenPosition;
        if (policy.ReparentOnRecycle)
          o.transform.parent = Instance.transform;
        pool.AvailableInstances.Push(o);
        break;
      }
    }
    else
    {
      Debug.LogWarning("Recycling " + o.name + " which was not created using Spawn");
      Destroy(o);
    }
  }

  public static void RecycleNextFrame(GameObject o)
  {
    if (instance != null)
    {
      // Queued objects are recycled by recycleQueuedObjects on a later frame, or at once by Clear;
      // with no manager the request is ignored.
      instance.queuedForRecycling.Add(o);

    }
  }

  IEnumerator recycleQueuedObjects()
  {
    yield return null;
    while(true)
    {
      if (queuedForRecycling.Count > 0)
      {
        for (int i = 0; i < queuedForRecycling.Count; i++)
        {
          Recycle(queuedForRecycling[i]);
        }
        queuedForRecycling.Clear();
      }
      yield return null;
    }
  }

  [ContextMenu("Print Stats")]
  void printStats()
  {
  }
}
