/*
 * Turns pointer events on a UI area into two gestures. Dragging one finger raises OnMove with the
 * event delta. Moving while two fingers are down raises OnPinch with the scaled change in their
 * distance. Only two pointers are tracked, in fixed slots, so a third press is ignored until a
 * slot frees. Mouse-wheel scroll is also reported through OnPinch, as a zoom amount.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

public class DragAndPinchArea : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler, IScrollHandler {
    /// <summary>
    /// Per-slot pointer state; id ties later drag and up events back to the slot that took the
    /// press.
    /// </summary>
    private class Finger {
        public bool isDown;
        public int id;
        public Vector2 touchPosition;
        public Vector2 currentPosition;
        public Vector2 lastFramePosition;

        public Vector2 GetMoveDelta() {
            return currentPosition - lastFramePosition;
        }
    }

    private Finger[] fingers = new Finger[2];
    /// <summary>
    /// Set only when the second finger goes down, so pinch changes are measured from that moment,
    /// not from the previous frame.
    /// </summary>
    private float prevFingersDistance;

    public float moveThreshold = 0.25f;
    public float pinchThreshold = 10f; // in pixels
    /// <summary>
    /// Divisor that turns a pixel distance change into the small zoom amount passed to OnPinch.
    /// </summary>
    private float pinchScale = 2500f;
    public event Action<Vector2> OnMove;
    public event Action<float> OnPinch;

    private void Awake() {
        for (int i = 0; i < fingers.Length; i++) {
            fingers[i] = new Finger();
        }
    }

    public void OnPointerDown(PointerEventData eventData) {
        FingerDown(eventData);
    }

    public void OnPointerUp(PointerEventData eventData) {
        FingerUp(eventData);
    }

    public void OnDrag(PointerEventData eventData) {
        FingerMove(eventData);
    }

    public void OnScroll(PointerEventData eventData) {
        Scroll(eventData);
    }

    private void FingerDown(PointerEventData eventData) {
        // With both slots held, a further press is dropped, and its later drag and up events find
        // no slot.
        int availFinger = GetAvailableFinger();
        if (availFinger == -1) {
            return;
        }

        fingers[availFinger].isDown = true;
        fingers[availFinger].id = eventData.pointerId;
        fingers[availFinger].touchPosition = eventData.pressPosition;
        // Starting lastFramePosition at the press point makes the first move delta relative to
        // where the finger touched.
        fingers[availFinger].lastFramePosition = eventData.pressPosition;
        fingers[availFinger].currentPosition = eventData.position;

        if (IsBothFingersDown()) {
            prevFingersDistance = GetFingersDistance();
        }
    }

    private void FingerUp(PointerEventData eventData) {
        // Releases from pointers that hold no slot are ignored.
        int finger = GetFinger(eventData.pointerId);
        if (finger == -1) {
            return;
        }

        fingers[finger].isDown = false;
    }

    private void FingerMove(PointerEventData eventData) {
        int finger = GetFinger(eventData.pointerId);
        if (finger == -1) {
            return;
        }

        // Shifting the old current position into lastFramePosition keeps GetMoveDelta relative to
        // the previous drag event.
        fingers[finger].lastFramePosition = fingers[finger].currentPosition;
        fingers[finger].currentPosition = eventData.position;

        if (IsBothFingersDown()) {
            ProcessFingerPinch();
        }
        else {
            ProcessFingerMove(eventData);
        }
    }

    private void ProcessFingerMove(PointerEventData eventData) {
        // Uses the event's own delta, not the stored positions; a move at or under moveThreshold
        // on both axes raises nothing.
        if (Mathf.Abs(eventData.delta.x) > moveThreshold || Mathf.Abs(eventData.delta.y) > moveThreshold) {
            if (OnMove != null) {
                OnMove(eventData.delta);
            }
        }
    }

    private void ProcessFingerPinch() {
        float currFingersDist = GetFingersDistance();
        // Example: fingers 300 px apart when the second went down and 340 px now give dist 40,
        // over the 10 px threshold, so OnPinch gets 40 / 2500 = 0.016; spreading raises a positive
        // value and pinching together a negative one.
        float dist = currFingersDist - prevFingersDistance;
        if (Mathf.Abs(dist) > pinchThreshold) {
            if (OnPinch != null) {
                dist /= pinchScale;
                OnPinch(dist);
            }
        }
    }

    private void Scroll(PointerEventData eventData) {
        // Example: a wheel step of 6 doubles to 12, over the 10 threshold, and is sent as 12 / 150
        // = 0.08; a step of 5 doubles to exactly 10 and is dropped, since the test is <=.
        if (Mathf.Abs((eventData.scrollDelta.y * 2.0f)) <= pinchThreshold) {
            return;
        }

        if (OnPinch != null) {
            OnPinch(((eventData.scrollDelta.y * 2.0f) / 150f));
        }
    }

    /// <summary>
    /// Slot 0 is always tried first, so once it is released the next press takes it even while slot
    /// 1 is still down.
    /// </summary>
    private int GetAvailableFinger() {
        if (!fingers[0].isDown) {
            return 0;
        }
        else if (!fingers[1].isDown) {
            return 1;
        }

        return -1;
    }

    /// <summary>
    /// A slot matches only while down, so an id left in a released slot is never matched again.
    /// </summary>
    private int GetFinger(int id) {
        if (fingers[0].isDown && fingers[0].id == id) {
            return 0;
        }
        else if (fingers[1].isDown && fingers[1].id == id) {
            return 1;
        }

        return -1;
    }

    private bool IsBothFingersDown() {
        return fingers[0].isDown && fingers[1].isDown;
    }

    private float GetFingersDistance() {
        return Vector2.Distance(fingers[0].currentPosition, fingers[1].currentPosition);
    }
}
