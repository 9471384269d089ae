/*
 * The contract for the mesh behind a sprite: it exposes texture, material, vertices and UVs, and
 * can rebuild, recolor and hide the mesh.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

public interface ISpriteMesh
{
    SpriteRoot sprite { get; set; }
    Texture texture { get; }
    Material  material { get; }
    Vector3[] vertices { get; }
    Vector2[] uvs { get; }
    Vector2[] uvs2 { get; }
    /// <summary>
    /// Turns the second UV set, uvs2, on or off.
    /// </summary>
    bool  UseUV2 { get; set; }

    void Init();
    void UpdateVerts();
    void UpdateUVs();
    void UpdateColors(Color color);
    void Hide(bool tf);
    bool IsHidden();
}
