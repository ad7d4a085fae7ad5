/*
 * Rotates the object to targetAngle over about timeToMove seconds, and back again. RotToTarget
 * records the current rotation as the return point, and RotFromTarget heads back to it. Both stop
 * any running rotation first, so only one coroutine moves the transform.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RotateToAngle : MonoBehaviour {

    public float timeToMove = 1;

    public Vector3 targetAngle;
    Vector3 originalRotation;
    public float rotPercent;

    public bool hasRotated;
    
    public void RotToTarget() {
        StopAllCoroutines();
        StartCoroutine(RotTo());
        hasRotated = true;
    }

    public void RotFromTarget() {
        StopAllCoroutines();
        StartCoroutine(RotBack());
    }

    IEnumerator RotTo() {
        float timeElapsed = 0;
        originalRotation = transform.eulerAngles;
        // The rate in degrees per second comes from the z difference alone: z from 0 to 90 with
        // timeToMove 1 gives 90 degrees per second, and RotateTowards caps each frame's step at
        // that rate.
        float turningRate = Mathf.Abs(Mathf.DeltaAngle(targetAngle.z,originalRotation.z) / timeToMove);
        while(timeElapsed < timeToMove) {
            timeElapsed += Time.deltaTime;
            // Not clamped, so it can pass 1 on the last frame.
            rotPercent = timeElapsed / timeToMove;
            transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(targetAngle), turningRate * Time.deltaTime);
            yield return null;
        }
    }

    IEnumerator RotBack() {
        Debug.Log(transform.name + "moving");
        float timeElapsed = 0;
        // Before any RotTo has run, originalRotation is the zero vector.
        float turningRate = Mathf.Abs(Mathf.DeltaAngle(targetAngle.z, originalRotation.z) / timeToMove);
        while (timeElapsed < timeToMove) {
            timeElapsed += Time.deltaTime;
            rotPercent = timeElapsed / timeToMove;
            transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(originalRotation), turningRate * Time.deltaTime);
            yield return null;
        }
    }
}
