using UnityEngine;

public class PauseManager : MonoBehaviour
{
    // Cleared while a canvas group fades.
    public static bool canPause = true;
}
