using UnityEngine;

/// <summary>
/// A shared int value asset.
/// </summary>
public class IntReference : ScriptableObject
{
    public int Value;
}
