/*
 * Callbacks for 3D pointer input: press, release, long press and right click receive positions,
 * while drag receives a delta.
 */
using UnityEngine;

public interface IInputReceiver3D {
    void OnInputDown(Vector3 inputPosition);
    void OnInputDrag(Vector3 deltaPosition);
    void OnInputUp(Vector3 inputPosition);
    void OnInputLongPress(Vector3 inputPosition);
    void OnInputRightClick(Vector3 inputPosition);
}
