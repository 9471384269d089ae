/*
 * A serializable pairing of a field texture and its sprite, with a flag and color for a solid
 * background.
 */
using UnityEngine;

[System.Serializable]
public struct TextureSpritePair {
  public FieldModel.FieldTexture fieldTexture;
  public Sprite fieldSprite;
  public bool solidBG;
  public Color bgColor;
}
