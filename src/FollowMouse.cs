/*
 * Each frame, places ret at the mouse's screen pixel position, with z zero.
 */
using UnityEngine;

public class FollowMouse : MonoBehaviour
{
    public Transform ret;

    private void Update()
    {
        ret.position = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
    }
}
