/*
 * Keeps two static maps that outlive scene loads: for each prefab, its list of idle copies, and
 * for each spawned object, the prefab it came from. Spawn takes the first idle copy or makes a new
 * one, places and activates it and records its prefab. Recycle uses that record to put the object
 * back in its prefab's list, and destroys any object it has no record for.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps inactive copies of each prefab for reuse; a pool is made on first use.
/// </summary>
public static class ObjectPool
{
    private static Dictionary<GameObject, List<GameObject>> pooledObjects = new Dictionary<GameObject, List<GameObject>>();
    private static Dictionary<GameObject, GameObject> spawnedObjects = new Dictionary<GameObject, GameObject>();

    public static void CreatePool(GameObject prefab, int initialPoolSize)
    {
        // A second call for a known prefab does nothing, so only the first requested size takes
        // effect.
        if (prefab == null || pooledObjects.ContainsKey(prefab)) return;
        List<GameObject> list = new List<GameObject>();
        pooledObjects.Add(prefab, list);
        for (int i = 0; i < initialPoolSize; i++)
        {
            GameObject obj = Object.Instantiate(prefab);
            obj.SetActive(false);
            list.Add(obj);
        }
    }

    public static GameObject Spawn(GameObject prefab, Transform parent, Vector3 position, Quaternion rotation)
    {
        CreatePool(prefab, 0);
        List<GameObject> list = pooledObjects[prefab];
        // 씬이 바뀌며 파괴된 오브젝트는 버림
        list.RemoveAll(o => o == null);
        GameObject obj;
        if (list.Count > 0)
        {
            // Takes from the front, so copies are reused in the order they were returned.
            obj = list[0];
            list.RemoveAt(0);
        }
        else
        {
            obj = Object.Instantiate(prefab);
            obj.SetActive(false);
        }
        obj.transform.SetParent(parent);
        obj.transform.position = position;
        obj.transform.rotation = rotation;
        // This record is what lets Recycle send the object back to its prefab's list instead of
        // destroying it.
        spawnedObjects[obj] = prefab;
        obj.SetActive(true);
        return obj;
    }

    public static void Recycle(GameObject obj)
    {
        GameObject prefab;
        // The record is removed here, so recycling the same object a second time destroys it
        // rather than adding it to the list twice.
        if (spawnedObjects.TryGetValue(obj, out prefab))
        {
            spawnedObjects.Remove(obj);
            pooledObjects[prefab].Add(obj);
            obj.SetActive(false);
        }
        else
        {
            Object.Destroy(obj);
        }
    }
}
