/*
 * Trigger callbacks a controller takes from BoxTriggerComponent.
 */
using UnityEngine;

public interface ITriggerCtrl
{
    void OnTriggerEnter(Collider other);
    void OnTriggerStay(Collider other);
    void OnTriggerExit(Collider other);
}
