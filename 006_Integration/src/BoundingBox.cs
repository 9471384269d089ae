/*
 * Each GUI pass draws the world-space bounds of the target collider through Drawing.DrawLine, or
 * those of the target renderer when no collider is set, using the assigned camera or else the main
 * camera; SetActive flips the component's enabled flag, which starts or stops this drawing.
 */
using UnityEngine;

public class BoundingBox : MonoBehaviour {
    public Collider targetCollider;
    public Renderer targetRenderer;
    public Color lineColor;
    public bool dashedLine;
    public float width = 5f;
    public Rect rect;
    public float dispZ; // The displacement of drawing the boxes through the model in Z
    public Camera cam; // another camera to draw to?


    public void OnEnable() {
    }

    public void OnDisable() {
    }

    public void SetActive(bool active) {
        enabled = active;
    }

    void Update() {
    }

    void OnGUI() {
        Bounds bounds;
        if (targetCollider != null) {
            bounds = targetCollider.bounds;
        } else if (targetRenderer) {
            bounds = targetRenderer.bounds;
        } else {
            return;
        }

        Drawing.DrawLine(bounds, lineColor, width, cam != null ? cam : Camera.main);
    }
}
