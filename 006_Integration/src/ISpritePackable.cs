/*
 * Exposes what a sprite packer reads from a sprite: its GameObject, animation states, anchor,
 * color and support for arbitrary animations.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

public interface ISpritePackable
    {
        GameObject gameObject { get; }
        TextureAnim[] States { get; set; }
        SpriteRoot.ANCHOR_METHOD Anchor { get; }
        Color Color { get; set; }
        bool SupportsArbitraryAnimations { get; }
    }
