using System;
using GARDETEC.FW;
using UnityEngine;

/// <summary>
/// A UI page: its prefab is loaded and instantiated under UIManager's normal root the first time
/// it is shown; every show activates it, then calls Refresh and Start, then hands it to UIManager.
/// </summary>
public class BaseUIPage
{
    public UIPageType type;
    public UIPageMode mode;
    public UIPageCollider collider;
    public object data;
    public GameObject gameobject;
    public Transform transform;
    public bool isAsyncUI = false;

    public BaseUIPage(UIPageType _type, UIPageMode _mode, UIPageCollider _collider)
    {
        type = _type;
        mode = _mode;
        collider = _collider;
    }

    protected virtual string PrefabPathName()
    {
        return null;
    }

    protected virtual void Awake()
    {
    }

    protected virtual void Start()
    {
    }

    protected virtual void Refresh()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void Hide()
    {
        gameobject.SetActive(false);
    }

    protected virtual void OnDestroy()
    {
    }

    public void Show()
    {
        if (gameobject == null)
        {
            GameObject prefab = MUJIUIPage.delegateSyncLoadUI(PrefabPathName()) as GameObject;
            gameobject = GameObject.Instantiate(prefab, UIManager.Instance.normalRoot);
            transform = gameobject.transform;
            Awake();
        }
        gameobject.SetActive(true);
        Refresh();
        Start();
        UIManager.Instance.PopNode(this);
    }

    public void Show(Action callback)
    {
        Show();
        if (callback != null)
        {
            callback();
        }
    }

    public bool isActive()
    {
        return gameobject != null && gameobject.activeSelf;
    }

    public bool CheckIfNeedBack()
    {
        return mode == UIPageMode.NeedBack;
    }
}
