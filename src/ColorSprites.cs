/*
 * At start, tints every renderer in each SpriteColor group with that group's color value, once.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColorSprites : MonoBehaviour
{
    public List<SpriteColor> spritesToColor;

    void Start()
    {
        foreach(SpriteColor s in spritesToColor)
        {
            foreach(SpriteRenderer spriteRenderer in s.spritesToColor)
            {
                spriteRenderer.color = s.color.Value;
            }
        }
    }
}
