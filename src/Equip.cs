/*
 * Serializable record pairing an integer id with an integer price.
 */
using UnityEngine;

[System.Serializable]
public class Equip
{
    public int id { get; set; }
    public int price { get; set; }
}
