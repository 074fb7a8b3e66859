/*
 * Collision callbacks a controller takes from BoxCollisionComponent.
 */
using UnityEngine;

public interface ICollisionCtrl
{
    void OnCollisionEnter(Collision collision);
    void OnCollisionStay(Collision collision);
    void OnCollisionExit(Collision collision);
}
