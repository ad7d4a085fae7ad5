/*
 * When any collider enters this trigger, it fires endEvent at once and shows endMessage 1.5
 * seconds later through a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActivateEnd : MonoBehaviour
{
    public UnityEngine.Events.UnityEvent endEvent;
    public GameObject endMessage;

    private void Start() 
    {
        
    }

    private void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        endEvent.Invoke();
        StartCoroutine(ActivateMessageAfterDelay());
    }

    IEnumerator ActivateMessageAfterDelay()
    {
        // WaitForSeconds counts scaled game time, so pausing time scale delays the message.
        yield return new WaitForSeconds(1.5f);

        endMessage.SetActive(true);
    }
}
