/*
 * Serializable pairing of several sprite renderers with one color reference.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public struct SpriteColor
{
	public List<SpriteRenderer> spritesToColor;
	public ColorReference color;
}
