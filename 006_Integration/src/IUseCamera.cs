/*
 * Lets an object choose its own render camera or be handed one.
 */
using UnityEngine;

public interface IUseCamera {
    void SetCamera();
    void SetCamera(Camera c);
    Camera RenderCamera { get; set; }
}
