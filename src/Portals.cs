/*
 * Once activated, sends the player to a LevelManager position chosen by the paint colour of the
 * portal's parent. Entering the trigger with a Player component calls Teleport, which reads the
 * parent's PaintableObject fillColor.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class Portals : MonoBehaviour {
    public bool isActive;
    public string ifRedLevel;
    public string ifBlueLevel;
    public string ifGreenLevel;

    public int redInt;
    public int greenInt;
    public int blueInt;

    public LevelManager lvmgr;

    public UnityEvent OnPort;

    private void OnTriggerEnter(Collider other) {
        if (other.transform.GetComponent<Player>() && isActive) {
            Teleport();
        }
    }

    public void ActivatePortal() {
        isActive = true;
    }

    /// <summary>
    /// Colours other than red, green and blue move nobody, but OnPort is still invoked.
    /// </summary>
    public void Teleport() {
        if (transform.parent.GetComponent<PaintableObject>().fillColor == BrushColors.Red) {
            lvmgr.SetPlayerPosition(redInt);
        }
        else if (transform.parent.GetComponent<PaintableObject>().fillColor == BrushColors.Green) {
            lvmgr.SetPlayerPosition(greenInt);
        }
        else if (transform.parent.GetComponent<PaintableObject>().fillColor == BrushColors.Blue) {
            lvmgr.SetPlayerPosition(blueInt);
        }
        OnPort.Invoke();
    }
}
