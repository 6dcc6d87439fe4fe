// Replacement for the object pool asset: prefab.Spawn(position) reuses a recycled copy or makes
// one with Instantiate; Recycle() deactivates an object and returns it to its prefab's pool.
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPool
{
    private static readonly Dictionary<GameObject, List<GameObject>> _pooled = new Dictionary<GameObject, List<GameObject>>();
    private static readonly Dictionary<GameObject, GameObject> _spawned = new Dictionary<GameObject, GameObject>();

    public static GameObject Spawn(this GameObject prefab, Vector3 position)
    {
        List<GameObject> pool;
        if (!_pooled.TryGetValue(prefab, out pool)) _pooled[prefab] = pool = new List<GameObject>();
        GameObject obj;
        if (pool.Count > 0)
        {
            obj = pool[pool.Count - 1];
            pool.RemoveAt(pool.Count - 1);
        }
        else
        {
            obj = Object.Instantiate(prefab);
        }
        _spawned[obj] = prefab;
        obj.transform.position = position;
        obj.SetActive(true);
        return obj;
    }

    public static T Spawn<T>(this T prefab, Vector3 position) where T : Component
    {
        return prefab.gameObject.Spawn(position).GetComponent<T>();
    }

    public static void Recycle(this GameObject obj)
    {
        GameObject prefab;
        if (_spawned.TryGetValue(obj, out prefab))
        {
            _spawned.Remove(obj);
            _pooled[prefab].Add(obj);
            obj.transform.SetParent(null);
        }
        obj.SetActive(false);
    }

    public static void Recycle<T>(this T component) where T : Component
    {
        component.gameObject.Recycle();
    }

    /// <summary>Recycles every spawned copy of the prefab.</summary>
    public static void RecycleAll(this GameObject prefab)
    {
        foreach (KeyValuePair<GameObject, GameObject> pair in new List<KeyValuePair<GameObject, GameObject>>(_spawned))
        {
            if (pair.Value == prefab) pair.Key.Recycle();
        }
    }
}
