// Stand-in for PathologicalGames' PoolManager: pools made by the scene register themselves by
// name; Spawn reuses a despawned instance or builds the prefab Resources/<pool>/<prefab>.prefab,
// naming instances prefab name plus a running number (GunItem003); Despawn deactivates and keeps it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    public class SpawnPool : MonoBehaviour
    {
        readonly List<Transform> despawned = new List<Transform>();
        readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
        readonly Dictionary<string, int> counts = new Dictionary<string, int>();

        void Awake() { PoolManager.Pools[name] = this; }

        public Transform Spawn(string prefabName)
        {
            var inst = despawned.FirstOrDefault(t => t.name.StartsWith(prefabName) && t.name.Substring(prefabName.Length).All(char.IsDigit));
            if (inst != null) despawned.Remove(inst);
            else
            {
                if (!prefabs.TryGetValue(prefabName, out var prefab))
                    prefabs[prefabName] = prefab = Resources.Load(name + "/" + prefabName);
                inst = ((GameObject)Instantiate(prefab)).transform;
                counts[prefabName] = counts.TryGetValue(prefabName, out int n) ? n + 1 : 1;
                inst.name = prefabName + counts[prefabName].ToString("000");
            }
            inst.parent = transform;
            inst.gameObject.SetActive(true);
            return inst;
        }

        public void Despawn(Transform instance)
        {
            instance.gameObject.SetActive(false);
            instance.parent = transform;
            despawned.Add(instance);
        }
    }
}
