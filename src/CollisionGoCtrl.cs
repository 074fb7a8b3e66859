/*
 * Base controller for objects that react to Unity triggers and collisions. The public On* methods
 * fulfil ITriggerCtrl and ICollisionCtrl and pass each event on to a protected virtual hook that
 * is empty here, so subclasses override the hooks instead. AddTriggerComponent and
 * AddCollisionComponent attach a box component to the same GameObject. They give it the supplied
 * controller and the box and role types, and keep it in CollisionBox.
 */
using UnityEngine;

public class CollisionGoCtrl : BaseCtrl,ITriggerCtrl,ICollisionCtrl
{
    /// <summary>
    /// Holds only the most recently added box. Adding another replaces this reference but leaves
    /// the earlier component on the object.
    /// </summary>
    public BaseCollisionComponent CollisionBox;
    protected Collider collider;
    public CollisionGoCtrl(GameObject _go) : base(_go)
    {
        // Fetched once here; it stays null if the GameObject has no Collider.
        collider = gameobject.GetComponent<Collider>();
    }

    /// <summary>
    /// 增加触发组件
    /// </summary>
    public T AddTriggerComponent<T>(ITriggerCtrl _ctrl, BoxType _boxType, RoleType _roleType = RoleType.None) where T : BoxTriggerComponent
    {
        // AddComponent creates a new instance on every call, so calling twice leaves two
        // components attached.
        T component = gameobject.AddComponent<T>();
        component.SetCtrl(_ctrl);
        component.boxType = _boxType;
        component.roleType = _roleType;
        this.CollisionBox = component;
        return component;
    }

    /// <summary>
    /// 增加碰撞组件
    /// </summary>
    public T AddCollisionComponent<T>(ICollisionCtrl _ctrl,BoxType _boxType,RoleType _roleType = RoleType.None) where T : BoxCollisionComponent
    {
        T component = gameobject.AddComponent<T>();
        component.SetCtrl(_ctrl);
        component.boxType = _boxType;
        component.roleType = _roleType;
        // The returned component is the same instance now stored in CollisionBox.
        this.CollisionBox = component;
        return component;
    }
    /// <summary>
    /// 移除物体的脚本
    /// </summary>
    public void RemoveComponent<T>() where T : MonoBehaviour
    {
        // Only the first component of type T is found and destroyed. Unity's Destroy takes effect
        // at the end of the frame, not immediately.
        T t = gameobject.GetComponent<T>();
        if (t != null)
        {
            MonoBehaviour.Destroy(t);
        }
    }

    #region 继承触发器接口
    /// <summary>
    /// Not virtual. Subclasses change behaviour through TriggerEnter, which this calls.
    /// </summary>
    public void OnTriggerEnter(Collider other)
    {
       TriggerEnter(other);
    }

    public void OnTriggerExit(Collider other)
    {
        TriggerExit(other);
    }

    public void OnTriggerStay(Collider other)
    {
        TriggerStay(other);
    }

    #endregion

    #region 触发生命周期方法
    /// <summary>
    /// 进入触发器 驱动方式ITritriggerenter开始时自动调用
    /// </summary>
    protected virtual void TriggerEnter(Collider other)
    {

    }

    /// <summary>
    /// 停留在触发器中 由OnTriggerStay调用
    /// </summary>
    protected virtual void TriggerStay(Collider other)
    {

    }

    /// <summary>
    /// 离开触发器 驱动方式ITritriggerExit结束时自动调用
    /// </summary>
    protected virtual void TriggerExit(Collider other)
    {

    }
    #endregion

    #region 继承碰撞器接口
    /// <summary>
    /// 进入碰撞
    /// </summary>
    public void OnCollisionEnter(Collision collision)
    {
        // Forwards to the overridable CollisionEnter hook, matching the trigger pattern above.
        CollisionEnter(collision);
    }

    /// <summary>
    /// 碰撞中
    /// </summary>
    public void OnCollisionStay(Collision collision)
    {
        CollisionStay(collision);
    }

    /// <summary>
    /// 离开碰撞
    /// </summary>
    public void OnCollisionExit(Collision collision)
    {
        CollisionExit(collision);
    }

    #endregion
    #region 碰撞生命周期方法

    /// <summary>
    /// 进入碰撞 驱动方式ICollisionEnter开始时自动调用
    /// </summary>
    protected virtual void CollisionEnter(Collision collision)
    {

    }

    /// <summary>
    /// 碰撞中 由OnCollisionStay调用
    /// </summary>
    protected virtual void CollisionStay(Collision collision)
    {

    }

    /// <summary>
    /// Hook for leaving a collision, reached through OnCollisionExit; it does nothing by default.
    /// </summary>
    protected virtual void CollisionExit(Collision collision)
    {

    }
    #endregion
}
