/*
 * Completes the mission when a collider tagged Player enters this trigger and this object is
 * tagged FinishPoint; the collision callbacks only print the other collider's name.
 */
using UnityEngine;

public class FinishPoint : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Player" && this.gameObject.tag == "FinishPoint")
        {
            GameController.Instance.OnMissionComplete();
            print("tag  ::: " + this.gameObject.tag);
        }
    }
    private void OnCollisionEnter(Collision other)
    {
        print(other.collider.name + " Collision FP");
    }
    private void OnControllerColliderHit(ControllerColliderHit hit)
    {
        print(hit.collider.name + " Controller Collider FP");
    }
}
