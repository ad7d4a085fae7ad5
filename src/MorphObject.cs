using UnityEngine;

/// <summary>
/// An object that SendBackPlayer puts back at its start point when it falls.
/// </summary>
public class MorphObject : MonoBehaviour
{
    public Transform startPos;
}
