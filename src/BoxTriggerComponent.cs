/*
 * Forwards Unity's trigger enter, stay and exit messages to the controller given to SetCtrl, which
 * also stores it as goCtrl, or null when it is no BaseCtrl.
 */
using UnityEngine;

/// <summary>
/// Hands the object's trigger events to its controller.
/// </summary>
public class BoxTriggerComponent : BaseCollisionComponent
{
    private ITriggerCtrl ctrl;

    public void SetCtrl(ITriggerCtrl _ctrl)
    {
        ctrl = _ctrl;
        goCtrl = _ctrl as BaseCtrl;
    }

    private void OnTriggerEnter(Collider other)
    {
        ctrl.OnTriggerEnter(other);
    }

    private void OnTriggerStay(Collider other)
    {
        ctrl.OnTriggerStay(other);
    }

    private void OnTriggerExit(Collider other)
    {
        ctrl.OnTriggerExit(other);
    }
}
