/*
 * A trigger that sends a player back through SetBackLoc, or stops a MorphObject's parent Rigidbody
 * and moves the object to its startPos.
 */
using UnityEngine;

public class SendBackPlayer : MonoBehaviour
{
    private void OnTriggerEnter(Collider other) {
        if(other.transform.tag == "Player") {
            other.transform.GetComponent<Player>().SetBackLoc();
        }
        else if(other.transform.tag == "MorphObject") {
            other.transform.parent.GetComponent<Rigidbody>().velocity = Vector3.zero;
            other.transform.position = other.transform.GetComponent<MorphObject>().startPos.position;
        }
    }
}
