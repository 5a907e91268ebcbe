// Stand-in for PoolManager (PathologicalGames), the object pool: a small working replacement.
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName;
        public List<Transform> prefabs = new List<Transform>();
        readonly List<Transform> despawned = new List<Transform>();

        void Awake()
        {
            PoolManager.Pools[poolName] = this;
        }

        /// <summary>
        /// Reuses a despawned instance of the prefab, or makes one, and activates it.
        /// </summary>
        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
        {
            Transform instance = despawned.Find(trans => trans.name == prefabName);
            if (instance == null)
            {
                instance = Instantiate(prefabs.Find(trans => trans.name == prefabName).gameObject, pos, rot).transform;
            }
            despawned.Remove(instance);
            instance.position = pos;
            instance.rotation = rot;
            instance.gameObject.SetActive(true);
            return instance;
        }

        public void Despawn(Transform instance)
        {
            instance.gameObject.SetActive(false);
            despawned.Add(instance);
        }

        public void Despawn(Transform instance, float seconds) => Engine.Schedule(this, () => Despawn(instance), seconds, 0);
    }
}
