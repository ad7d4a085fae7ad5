/*
 * Plain serializable record of an item's text, icon and behaviour flags, with no logic of its own.
 */
using System;
using UnityEngine;

[Serializable]
public class UniqueObject {

    public UniqueObjectType type;
    public string objectName = "name";
    public string description = "lorem ipsum";
    public string hiddenText = "actually a dragon";
    public bool tool;
    public bool consumable;
    public Sprite itemIcon;
    public bool invicible;
    public bool respawns;
    public bool speaks;
}
