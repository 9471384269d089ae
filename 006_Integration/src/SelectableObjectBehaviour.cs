/*
 * Base component for objects the user can select. Capability flags set in the inspector are
 * reported through virtual can* queries. The action methods are empty or fixed-result defaults
 * that subclasses override. Highlighting goes through the MyHighlightEffect on the same
 * GameObject.
 */
using UnityEngine;
using EPOOutline;

/// <summary>
/// Unity adds an Outlinable when this component is attached, so the lookup in Start finds one.
/// </summary>
[RequireComponent(typeof(Outlinable))]
public class SelectableObjectBehaviour : MonoBehaviour
{
    [SerializeField]
    protected bool movable = false;
    [SerializeField]
    protected bool colorChangeable = false;
    [SerializeField]
    protected bool rotatable = false;
    /// <summary>
    /// Scaling and duplication are allowed by default, while the other options start off.
    /// </summary>
    [SerializeField]
    protected bool scalable = true;
    [SerializeField]
    protected bool duplicatable = true;
    [SerializeField]
    protected bool showIn3DOption = false;
    /// <summary>
    /// This is not serialized, so it stays false unless a subclass sets it.
    /// </summary>
    protected bool movableOrFixedOption = false;

    public Outlinable outlineObject;

    public MyHighlightEffect highlightEffect;

    /// <summary>
    /// Only references left empty in the inspector are looked up.
    /// </summary>
    public void Start()
    {
        if (outlineObject == null)
        {
            outlineObject = gameObject.GetComponent<Outlinable>();
        }
        if (highlightEffect == null)
        {
            highlightEffect = gameObject.GetComponent<MyHighlightEffect>();
        }
    }

    public virtual bool canMove()
    {
        return movable;
    }
    public virtual bool canChangeColor()
    {
        return colorChangeable;
    }
    public virtual bool canRotate()
    {
        return rotatable;
    }
    public virtual bool canScale()
    {
        return scalable;
    }
    public virtual bool canDuplicate()
    {
        return duplicatable;
    }
    public virtual bool canSetShowIn3D()
    {
        return showIn3DOption;
    }
    public virtual bool canShowMovableOption()
    {
        return movableOrFixedOption;
    }
    public void SelectObject(bool select)
    {
    }

    /// <summary>
    /// This uses highlightEffect rather than outlineObject, and does nothing when no
    /// MyHighlightEffect was found.
    /// </summary>
    public virtual void ShowOutline(bool show)
    {
        if (highlightEffect != null)
        {
            highlightEffect.SetHighlighted(show);
        }
    }
    public virtual object GetAssociatedObject()
    {
        return null;
    }
    public virtual void Rotate()
    {
    }
    public virtual void Duplicate()
    {
    }
    public virtual void SetColor(Color a_Color)
    {
    }
    public virtual void Move(Vector3 disp)
    {
    }
    public virtual void SetShowIn3D(bool showIn3D)
    {
    }
    public virtual void SetMovable(bool movable)
    {
    }
    public virtual bool WouldMoveRemoveObject(Vector3 desiredDelta)
    {
        return false;
    }
    public virtual void FinishDragAndReleaseObject(bool infield, Vector3 totalDisplacement)
    {
    }
    public virtual string GetObjectDebugName()
    {
        return "Unknown";
    }

    public virtual GameObject GetRootGameObject()
    {
        return null;
    }

    /// <summary>
    /// Both scale defaults return true without changing anything.
    /// </summary>
    public virtual bool ScaleUp()
    {
        return true;
    }
    public virtual bool ScaleDown()
    {
        return true;
    }
    public virtual void Delete()
    {
    }
    public virtual Color GetCurrentColor()
    {
        return Color.black;
    }

    public virtual bool GetCurrentShowIn3D()
    {
        return false;
    }

    public virtual bool GetCurrentIsMovable()
    {
        return false;
    }

    public virtual Sprite GetPreviewSprite()
    {
        return null;
    }
}
