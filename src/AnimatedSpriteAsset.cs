/*
 * Asset that holds sprite frames and returns one for a phase from 0 to 1.
 */
using System;
using UnityEngine;

public class AnimatedSpriteAsset : ScriptableObject
{
  public Sprite[] Sprites;

  public Sprite Sample(float phase)
  {
    phase = Mathf.Clamp01(phase);
    // Truncation means the last frame appears only at phase 1. For example, with 5 sprites, phase
    // 0.9 gives index 3.
    int spriteIndex = (int)(phase * (Sprites.Length - 1));
    spriteIndex = Math.Max(spriteIndex, 0);
    return Sprites[spriteIndex];
  }
}
