using UnityEngine;

/// <summary>
/// Moves the player to one of the level's positions, as the brush pickup and the portals ask.
/// </summary>
public class LevelManager : MonoBehaviour
{
    public Transform[] levelPositions;

    public void SetPlayerPosition(int i)
    {
        Player._player.position = levelPositions[i].position;
    }
}
