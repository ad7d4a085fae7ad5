/*
 * Attaches a UniqueObject reference to a scene object as its only data.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
    public UniqueObject info;
}
