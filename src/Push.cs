/*
 * Each physics step, casts a thin sphere forward from kickPoint out to the player's pushRange on
 * kickMask and pushes any hit Rigidbody at the contact point; needs Player._playerScript from
 * Player.Start.
 */
using UnityEngine;

public class Push : MonoBehaviour
{
    public Transform kickPoint;
    public LayerMask kickMask;

    private void FixedUpdate()
    {
        RaycastHit raycast;
        if(Physics.SphereCast(kickPoint.position, 0.1f, kickPoint.transform.forward, out raycast, Player._playerScript.pushRange, kickMask))
        {
            if (raycast.transform.GetComponent<Rigidbody>())
            {
                raycast.transform.GetComponent<Rigidbody>().AddForceAtPosition(kickPoint.forward * Player._playerScript.pushForce, raycast.point) ;
            }
        }
    }
}
