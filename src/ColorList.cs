using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A shared list of colours to pick from.
/// </summary>
public class ColorList : ScriptableObject
{
    public List<Color> colors;
}
