/*
 * Spawns PrefabToSpawn once, WaitTime seconds after Start, placed forwardOffset units ahead of the
 * transform given to Update, which must be called every frame.
 */
using UnityEngine;

[System.Serializable]
public class SpawnableExtra
{
    public GameObject PrefabToSpawn;
    public float WaitTime;
    public float forwardOffset = 1f;

    private float CurrentTime;
    private bool bUpdate;

    public void Start()
    {
        if (PrefabToSpawn != null)
        {
            bUpdate = true;
            // Calling Start again restarts the countdown.
            CurrentTime = WaitTime;
        }
    }

    public void Update(Transform trans)
    {
        if (PrefabToSpawn != null)
        {
            if (bUpdate)
            {
                // With a WaitTime of 0, the spawn happens on the first Update after Start.
                if (CurrentTime > 0)
                {
                    CurrentTime -= Time.deltaTime;
                }
                else
                {
                    PoolManager.Spawn(PrefabToSpawn, trans.position + trans.forward * forwardOffset, new Quaternion(), null);
                    bUpdate = false;
                }
            }
        }
    }
}
