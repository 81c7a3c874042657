/*
 * Gives each listed sprite a colour drawn at random from a shared ColorList at startup: either one
 * colour for all of them or a fresh pick per sprite.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColorFromColorList : MonoBehaviour
{
    public List<SpriteRenderer> spritesToColor;
    public ColorList colorsToChooseFrom;
    public bool sameColorForEachSprite = true;

    void Start()
    {
        // Random throws on an empty colors list, since Range(0, 0) returns index 0.
        var color = colorsToChooseFrom.colors.Random();

        foreach (var sprite in spritesToColor)
        {
            sprite.color = color;

            // Independent picks can repeat, so two sprites may still share a colour.
            if (!sameColorForEachSprite)
            {
                color = colorsToChooseFrom.colors.Random();
            }
        }
    }
}
