/*
 * Declares delegates for looking up asset paths and GUIDs and for loading assets. It also declares
 * the interface an object implements so its sprite frames can be gathered from source textures
 * into one packed material.
 */
using UnityEngine;
using System;

    public delegate string PathFromGUIDDelegate(string path);

    public delegate UnityEngine.Object LoadAssetDelegate(string path, Type type);

    public interface ISpriteAggregator
    {
        void Aggregate(PathFromGUIDDelegate guid2Path, LoadAssetDelegate load, GUIDFromPathDelegate path2Guid);
        Texture2D[] SourceTextures { get; }
        CSpriteFrame[] SpriteFrames { get; }
        /// <summary>
        /// The out parameter lets a failure reason come back alongside the material.
        /// </summary>
        Material GetPackedMaterial(out string errString);
        CSpriteFrame DefaultFrame { get; }
        void SetUVs(Rect uvs);
        GameObject gameObject { get; }
        bool DoNotTrimImages { get; }
    }
