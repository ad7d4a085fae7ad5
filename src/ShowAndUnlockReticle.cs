using UnityEngine;

public class ShowAndUnlockReticle : MonoBehaviour {
	// Use this for initialization
	void Start () {
        // Confined keeps the pointer inside the game window but visible, unlike the locked, hidden
        // state ReticleManager sets on start.
        Cursor.lockState = CursorLockMode.Confined;
        Cursor.visible = true;
	}
}
