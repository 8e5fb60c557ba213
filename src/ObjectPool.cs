/*
 * Restore only deactivates an object and moves it under the pool, so it stays listed and GetObject
 * hands it out again, reparented and activated.
 */
using System.Collections.Generic;
using UnityEngine;

// Keeps the copies made of each prefab; an inactive copy is handed out again before a new one is made.
public class ObjectPool : MonoBehaviour
{
    public static ObjectPool Instance;

    Dictionary<GameObject, List<GameObject>> m_Pool = new Dictionary<GameObject, List<GameObject>>();

    void Awake()
    {
        Instance = this;
    }

    List<GameObject> GetList(GameObject prefab)
    {
        List<GameObject> list;
        if (!m_Pool.TryGetValue(prefab, out list))
            m_Pool[prefab] = list = new List<GameObject>();
        // Drops copies destroyed elsewhere, which Unity's == reports as null, so Find never
        // touches a dead object.
        list.RemoveAll(o => o == null);
        return list;
    }

    GameObject Make(GameObject prefab, Transform parent)
    {
        GameObject go = Instantiate(prefab);
        go.transform.parent = parent;
        GetList(prefab).Add(go);
        return go;
    }

    public void CreatePool(GameObject prefab, int count)
    {
        // Counts copies already made, active or not: with 3 made and count 5, two inactive ones
        // are added.
        for (int i = GetList(prefab).Count; i < count; i++)
            Make(prefab, transform).SetActive(false);
    }

    public GameObject GetObject(GameObject prefab, Transform parent)
    {
        // Without a free copy, a new one is instantiated under parent and added to the list.
        GameObject go = GetList(prefab).Find(o => !o.activeSelf);
        if (go == null)
            go = Make(prefab, parent);
        else
            go.transform.parent = parent;
        go.SetActive(true);
        return go;
    }

    public T GetObject<T>(GameObject prefab, Transform parent) where T : Component
    {
        return GetObject(prefab, parent).GetComponent<T>();
    }

    public void Restore(GameObject obj)
    {
        obj.SetActive(false);
        obj.transform.SetParent(transform);
    }
}
