using UnityEngine;

/// <summary>
/// A shared bool value asset.
/// </summary>
public class BoolReference : ScriptableObject
{
    public bool Value;
}
