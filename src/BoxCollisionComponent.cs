/*
 * Forwards Unity's collision enter, stay and exit messages to the controller given to SetCtrl,
 * which also stores it as goCtrl, or null there when it is no BaseCtrl.
 */
using UnityEngine;

/// <summary>
/// Hands the object's collision events to its controller.
/// </summary>
public class BoxCollisionComponent : BaseCollisionComponent
{
    private ICollisionCtrl ctrl;

    public void SetCtrl(ICollisionCtrl _ctrl)
    {
        ctrl = _ctrl;
        goCtrl = _ctrl as BaseCtrl;
    }

    private void OnCollisionEnter(Collision collision)
    {
        ctrl.OnCollisionEnter(collision);
    }

    private void OnCollisionStay(Collision collision)
    {
        ctrl.OnCollisionStay(collision);
    }

    private void OnCollisionExit(Collision collision)
    {
        ctrl.OnCollisionExit(collision);
    }
}
