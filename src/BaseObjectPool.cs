using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of copies of one prefab: CreateObject hands out an active copy, making reallocSize more
/// when the pool is empty; DestroyObject deactivates a copy and keeps it, up to maxSize kept.
/// </summary>
public class BaseObjectPool
{
    private GameObject prefab;
    private int reallocSize;
    private int maxSize;
    private List<GameObject> pool = new List<GameObject>();

    public BaseObjectPool(GameObject _prefab, int _initSize, int _reallocSize, int _maxSize)
    {
        prefab = _prefab;
        reallocSize = _reallocSize;
        maxSize = _maxSize;
        Realloc(_initSize);
    }

    private void Realloc(int _size)
    {
        for (int i = 0; i < _size; i++)
        {
            GameObject go = Object.Instantiate(prefab);
            go.SetActive(false);
            pool.Add(go);
        }
    }

    public GameObject CreateObject()
    {
        if (pool.Count <= 0)
        {
            Realloc(reallocSize);
        }
        GameObject go = pool[pool.Count - 1];
        pool.RemoveAt(pool.Count - 1);
        go.SetActive(true);
        return go;
    }

    public void DestroyObject(GameObject _go)
    {
        if (pool.Count >= maxSize)
        {
            Object.Destroy(_go);
            return;
        }
        _go.SetActive(false);
        pool.Add(_go);
    }

    public void ClearPool()
    {
        for (int i = 0; i < pool.Count; i++)
        {
            Object.Destroy(pool[i]);
        }
        pool.Clear();
    }
}
