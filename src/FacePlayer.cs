/*
 * While a collider tagged Player is inside this trigger, this object turns each frame to look at
 * the camera taken from that collider's Player component. On entry and exit it switches
 * activeForPlayer on element, or on dialogueElement when element is unset, but only if that
 * target's isOn is true.
 */
using UnityEngine;

public class FacePlayer: MonoBehaviour
{
    public Transform playerCam;
    public WorldUIElement element;
    public DialogueUI dialogueElement;

    private void OnTriggerEnter(Collider other)
    {
        if(other.transform.tag == "Player")
        {
            playerCam = other.transform.GetComponent<Player>().playerCam;

            if(element != null)
            {
                if (element.isOn)
                {
                    element.activeForPlayer = true;
                }
            }
            else if(dialogueElement != null)
            {
                if (dialogueElement.isOn)
                {
                    dialogueElement.activeForPlayer = true;
                }
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if(other.transform.tag == "Player")
        {
            playerCam = null;

            if(element != null)
            {
                if(element.isOn)
                {
                    element.activeForPlayer = false;
                }

                // Coroutines on element are stopped on exit whether or not isOn was set.
                element.StopAllCoroutines();
            }
            else if(dialogueElement != null)
            {
                if (dialogueElement.isOn)
                {
                    dialogueElement.activeForPlayer = false;
                }
            }
        }
    }

    void Update()
    {
        if(playerCam != null)
        {
            transform.LookAt(playerCam);
        }
    }
}
