using UnityEngine;

/// <summary>
/// Base of the scene's controllers: the GameObject it drives and the hooks that
/// GameEntityManager calls each frame, on pause and on continue.
/// </summary>
public class BaseCtrl
{
    public GameObject gameobject;
    public Transform transform;

    public BaseCtrl(GameObject _go)
    {
        gameobject = _go;
        transform = _go.transform;
    }

    public virtual void Update()
    {
    }

    public virtual void FixedUpdate()
    {
    }

    public virtual void LateUpdate()
    {
    }

    public virtual void OnPause()
    {
    }

    public virtual void OnContinue()
    {
    }

    public void Destroy()
    {
        OnDestroy();
    }

    protected virtual void OnDestroy()
    {
    }
}
