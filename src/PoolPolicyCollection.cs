/*
 * Asset listing pool policies; PoolManager.Awake reads each listed collection in order to build
 * its pools.
 */
using UnityEngine;

public class PoolPolicyCollection : ScriptableObject
{
  public PoolManager.PoolPolicy[] Policies;
}
