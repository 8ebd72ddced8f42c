using PathologicalGames;
using UnityEngine;

/// <summary>
/// Returns its object to the named pool after DespawnDelay seconds, counted from each spawn.
/// </summary>
public class PoolDespawn : MonoBehaviour
{
    //Set this if you don't know if the PoolManager has spawned this object
    public bool checkSpawned = false;

    //Cached transform
    Transform cTransform;
    public float DespawnDelay = 0.1f;
    public string PoolName = "GamePool";

    void Awake()
    {
        cTransform = GetComponent<Transform>();
    }

    /// <summary>
    /// Called by PoolManager when spawned
    /// </summary>
    public void OnSpawned()
    {
        NQTime.time.AddTimer(DespawnDelay, 1, DespawnOnTimer);
    }

    public void DespawnOnTimer()
    {
        // Without checkSpawned, Despawn is called even if the object is no longer spawned.
        if (checkSpawned)
        {
            // Skips the despawn when the pool no longer counts this transform as spawned.
            if (PoolManager.Pools[PoolName].IsSpawned(cTransform))
                PoolManager.Pools[PoolName].Despawn(cTransform);
        }
        else
        {
            PoolManager.Pools[PoolName].Despawn(cTransform);
        }
    }
}
