/*
 * Each physics step, pushes an awake Rigidbody against its velocity with a force of speed squared
 * times QuadDragConstant; at 3 m/s and a constant of 1, the force is 9.
 */
using UnityEngine;

public class QuadDrag : MonoBehaviour
{
    public bool UseQuadDrag = true;
    public float QuadDragConstant = 1f;

    private void FixedUpdate()
    {
        if (GetComponent<Rigidbody>() && !GetComponent<Rigidbody>().IsSleeping() && UseQuadDrag)
        {
            Rigidbody rigidBod = GetComponent<Rigidbody>();
            float quadDrag = Mathf.Pow(rigidBod.velocity.magnitude, 2) * QuadDragConstant;

            Vector3 dragDir = -(rigidBod.velocity.normalized);
            Vector3 addedDrag = quadDrag * dragDir;
            rigidBod.AddForce(addedDrag);
        }
    }
}
