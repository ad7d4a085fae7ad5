/*
 * Polls each frame and invokes AllActiveEvent once checking and all three flags are true, then
 * clears checking so it fires once per ActivateChecking; the three flags are never cleared here.
 */
using UnityEngine;
using UnityEngine.Events;

public class YibYingYir : MonoBehaviour {

    public UnityEvent AllActiveEvent;

    private void Update()
    {
        if (checking && yib && ying && yir)
        {
            AllActiveEvent.Invoke();
            checking = false;
        }
    }

    public bool checking;
    public bool yib;
    public bool ying;
    public bool yir;
    public void ActivateChecking()
    {
        checking = true;
    }

    public void ActivateYib()
    {
        yib = true;
    }

    public void ActivateYing()
    {
        ying = true;
    }

    public void ActivateYir()
    {
        yir = true;
    }
}
