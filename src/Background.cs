/*
 * Pairs a name with a sprite, and is serializable so Unity can edit it in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class Background
{
    public string name;
    public Sprite image;
}
