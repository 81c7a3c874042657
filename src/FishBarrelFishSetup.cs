/*
 * Tints the fish: body sprites take the player color, and fin sprites take the same color with its
 * hue moved forward by 0.1 of the color wheel, keeping saturation and value.
 */
using System.Collections.Generic;
using UnityEngine;

public class FishBarrelFishSetup: MonoBehaviour {

    public ColorReference playerColor;

    public List<SpriteRenderer> bodySprites, finSprites;


// MonoBehaviour methods
    void Start() {
        foreach (SpriteRenderer bodySprite in bodySprites) {
            bodySprite.color = playerColor.Value;
        }

        float h, s, v;
        Color.RGBToHSV(playerColor.Value, out h, out s, out v);
        h += 0.1f;
        Color newColor = Color.HSVToRGB(h, s, v);
        foreach (SpriteRenderer sprite in finSprites) {
            sprite.color = newColor;
        }
    }
}
