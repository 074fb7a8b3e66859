using UnityEngine;

/// <summary>
/// Tags a collider's object with what it is (boxType, roleType) and the controller behind it.
/// </summary>
public class BaseCollisionComponent : MonoBehaviour
{
    public BoxType boxType;
    public RoleType roleType;
    public BaseCtrl goCtrl;
}
