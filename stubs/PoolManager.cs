// Stand-in for the PoolManager pooling package (namespace PathologicalGames): named pools that
// reuse despawned instances of registered prefabs.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    public class SpawnPool
    {
        readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        readonly Dictionary<Transform, string> instances = new Dictionary<Transform, string>();
        readonly HashSet<Transform> spawned = new HashSet<Transform>();

        /// <summary>Makes a pool and registers it under its name.</summary>
        public static SpawnPool Create(string poolName) => PoolManager.Pools[poolName] = new SpawnPool();

        /// <summary>Registers a prefab (kept inactive) under its name.</summary>
        public void AddPrefab(GameObject prefab)
        {
            prefab.SetActive(false);
            prefabs[prefab.name] = prefab;
        }

        public Transform Spawn(string prefabName, Vector3 position, Quaternion rotation) => Spawn(prefabName, position, rotation, null);

        /// <summary>Spawns under `parent`, at the prefab's local place.</summary>
        public Transform Spawn(string prefabName, Transform parent) => Spawn(prefabName, null, null, parent);

        Transform Spawn(string prefabName, Vector3? position, Quaternion? rotation, Transform parent)
        {
            var instance = instances.Where(i => i.Value == prefabName && !spawned.Contains(i.Key)).Select(i => i.Key).FirstOrDefault();
            if (instance == null)
            {
                instance = Object.Instantiate(prefabs[prefabName]).transform;
                instances[instance] = prefabName;
            }
            var prefab = prefabs[prefabName].transform;
            instance.SetParent(parent, false);
            instance.localPosition = position ?? prefab.localPosition;
            instance.localRotation = rotation ?? prefab.localRotation;
            spawned.Add(instance);
            instance.gameObject.SetActive(true);
            instance.gameObject.SendMessage("OnSpawned");
            return instance;
        }

        /// <summary>Deactivates the instance and keeps it for the next spawn.</summary>
        public void Despawn(Transform instance)
        {
            spawned.Remove(instance);
            instance.gameObject.SetActive(false);
        }

        public bool IsSpawned(Transform instance) => spawned.Contains(instance);
    }
}
