using UnityEngine;

/// <summary>
/// A shared Color value asset.
/// </summary>
public class ColorReference : ScriptableObject
{
    public Color Value;
}
