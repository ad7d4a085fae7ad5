/*
 * Raises one of two inspector-assigned events when a collider whose tag exactly equals triggerTag
 * enters or leaves this object's trigger volume.
 */
using UnityEngine;
using UnityEngine.Events;

public class TriggerVolume : MonoBehaviour {

    public string triggerTag;
    public UnityEvent enterTriggerEvent;
    public UnityEvent exitTriggerEvent;

    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == triggerTag)
        {
            enterTriggerEvent.Invoke();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.transform.tag == triggerTag)
        {
            exitTriggerEvent.Invoke();
        }
    }
}
