/*
 * Serializable drop entry: object to spawn, drop chance, launch velocity.
 */
using System;
using UnityEngine;

[Serializable]
public struct ItemDrop
{
    public GameObject objectToDrop;
    public float chanceToDrop;
    public float randomLaunchVelocity;
}
