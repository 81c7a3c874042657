/*
 * Serializable pair keeping a normal sprite and a shadow sprite together.
 */
using System;
using UnityEngine;

[Serializable]
public struct SpriteShadowPair
{
	public Sprite _normal;
	public Sprite _shadow;
}
