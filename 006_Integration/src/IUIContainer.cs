/*
 * A UI object that also takes drag-and-drop and can add or remove child and subject GameObjects.
 */
using UnityEngine;

public interface IUIContainer : IUIObject, IEZDragDrop {
    void AddChild(GameObject go);
    void RemoveChild(GameObject go);
    void AddSubject(GameObject go);
    void RemoveSubject(GameObject go);
}
