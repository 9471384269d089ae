/*
 * Binds a scene object to an AnimatedObjectView and keeps the two in step. SetObjectView has to
 * run first: it stores the view, places the transform and looks up the outline and highlight
 * components. The position setters write into both the transform and the view, then show or hide
 * the object from the view's in-field flag. Editing commands branch on whether the view is an
 * ItemView or a TextView and delegate to it. Dragging is checked against the bounds of
 * BoardManager's field collider, and dropping or deleting hands the view to
 * BoardManager.DropPlayer.
 */
using System;
using UnityEngine;
using EPOOutline;

public class ObjectGameObject : SelectableObjectBehaviour {

    public AnimatedObjectView m_CurrentObjectView;

    public virtual void SetObjectView(AnimatedObjectView a_ObjectView) {

        m_CurrentObjectView = a_ObjectView;
        // In-field views get their full stored position and are shown; off-field views keep their
        // stored X and Y but are pushed to the hidden Z and hidden.
        if (m_CurrentObjectView.m_InField) {

            this.transform.position = new Vector3(a_ObjectView.m_PositionX, a_ObjectView.m_PositionY, a_ObjectView.m_PositionZ);
            Show(true);
        }

        else {

            transform.position = new Vector3(m_CurrentObjectView.m_PositionX, m_CurrentObjectView.m_PositionY, GameObjectManager.PLAYER_HIDDEN_Z);
            Hide();
        }

        // The components are looked up only here, after positioning, and the outline then starts
        // switched off.
        outlineObject = GetComponent<Outlinable>();

        highlightEffect = GetComponent<MyHighlightEffect>();

        ShowOutline(false);
    }
    
    /// <summary>
    /// The view's stored position is overwritten too, so the model follows the transform, and
    /// visibility comes from the view's m_InField flag rather than from the coordinates.
    /// </summary>
    public virtual void SetPosition(float a_X, float a_Y, float a_Z) {

        transform.position = new Vector3(a_X, a_Y, a_Z);
        m_CurrentObjectView.m_PositionX = a_X;
        m_CurrentObjectView.m_PositionY = a_Y;
        m_CurrentObjectView.m_PositionZ = a_Z;
        Show(m_CurrentObjectView.m_InField);
    }
    
    public void SetPosition(float a_X, float a_Y) {

        // Keeps the current Z, so an object sitting at the hidden Z stays there when it is moved
        // in 2D.
        SetPosition(a_X, a_Y, this.transform.position.z);
    }
    
    public void SetPosition(Vector3 position) {

        SetPosition(position.x, position.y, position.z);
    }
    
    public virtual void SetPosition(AnimatedPlayerPlayBuffer a_AnimBuffer) {

        // Unlike the other overloads, this one changes only the transform, leaves the stored view
        // untouched, and takes visibility from the buffer.
        transform.position = new Vector3(a_AnimBuffer.m_PlayerPosition.x, a_AnimBuffer.m_PlayerPosition.y, a_AnimBuffer.m_PlayerPosition.z);
        Show(a_AnimBuffer.m_InField);
    }
    
    public virtual void SetRotation(Vector3 eulerAngles) {

        transform.localEulerAngles = eulerAngles;
    }
    
    public virtual void MultiplyLocalScale(float value) {

        // All three axes are multiplied and calls compound, e.g. a scale of (1,1,1) after two
        // calls with 2 becomes (4,4,4).
        transform.localScale = transform.localScale * value;

    }

    public virtual void SetLocalScale(Vector3 localScale) {

        transform.localScale = localScale;
    }
    
    public Guid GetGuid() {

        // Dereferences the view, so it needs SetObjectView to have run.
        return m_CurrentObjectView.m_ObjectModel.m_UniqueId;

    }
    
    public virtual void RemoveFromField() {

        // Goes through the virtual SetPosition, so the view's stored position becomes (0, 0,
        // hidden Z), while visibility still follows m_InField.
        SetPosition(0, 0, GameObjectManager.PLAYER_HIDDEN_Z);
    }
    
    private void Show(bool show) {

        GameObjectManager.ShowGameObject(gameObject, show);

    }
    
    public virtual void Hide() {

        Show(false);
    }
    
    protected bool IsUserInputPresent() {
        
        // True while the left mouse button is held on a device with a mouse, or while any touch is
        // active.
        return ((Input.mousePresent && Input.GetMouseButton(0)) || (Input.touchCount > 0));

    }


    public override void Rotate() {

        if (m_CurrentObjectView != null) {

            if (canRotate()) {

                if (m_CurrentObjectView is ItemView) {

                    ItemView itemView = (m_CurrentObjectView as ItemView);

                    // Item rotation is a step index from 0 to 7 that wraps at 8, with each step
                    // matching the 45-degree turn below; e.g. step 7 becomes 0 after a full 360
                    // degrees.
                    itemView.rotation = (itemView.rotation + 1) % 8;

                    transform.Rotate(0f, 45f, 0);

                }
                else if (m_CurrentObjectView is TextView) {

                    (m_CurrentObjectView as TextView).Rotate();
                }

            }


        }



    }

    public override void SetColor(Color a_Color) {

        if (m_CurrentObjectView != null)
        {

            if (canChangeColor()) {

                if (m_CurrentObjectView is ItemView) {

                    (m_CurrentObjectView as ItemView).SetCustomColor(a_Color);

                }
                else if (m_CurrentObjectView is TextView) {

                    (m_CurrentObjectView as TextView).SetFontColor(a_Color);

                }

            }
        }



    }

    public override bool ScaleUp() {

        if (m_CurrentObjectView != null) {

            if (canScale()) {

                if (m_CurrentObjectView is ItemView) {

                    // Items and text report the view's own result; with no view, with scaling
                    // refused, or with another view type, the method falls through to true.
                    return (m_CurrentObjectView as ItemView).ChangeItemScale(true);

                }
                else if (m_CurrentObjectView is TextView) {

                    return (m_CurrentObjectView as TextView).IncreaseFontSize();

                }


            }

        }

        return true;
    }

    public override bool ScaleDown() {

        if (m_CurrentObjectView != null) {

            if (canScale()) {

                if (m_CurrentObjectView is ItemView) {

                    // Mirrors ScaleUp, passing false to shrink items and lowering font size for
                    // text.
                    return (m_CurrentObjectView as ItemView).ChangeItemScale(false);

                }
                else if (m_CurrentObjectView is TextView) {

                    return (m_CurrentObjectView as TextView).DecreaseFontSize();

                }


            }

        }

        return true;
    }

    public override void Duplicate()
    {

        if (m_CurrentObjectView != null) {

            if (canDuplicate()) {

                // The copy is made through the current board's training items, so a board view
                // must be loaded.
                BoardManager.m_CurrentBoardView.m_TrainningItems.CopyItem(m_CurrentObjectView, true);

            }

        }


    }

    public override object GetAssociatedObject() {

        return m_CurrentObjectView;
    }



    /// <summary>
    /// Desplaza el objeto por el campo dado y desplaza
    /// el objeto a una posición nueva.
    /// </summary>
    public override void Move(Vector3 disp) {

        Vector3 newPos = disp + transform.position;

        var fieldCollider2D = BoardManager.Field2DCollider;

        // The bounds tests are inclusive at min and max, and only X and Y are checked, so Z never
        // affects them.
        bool NTinXBounds = newPos.x >= fieldCollider2D.bounds.min.x && newPos.x <= fieldCollider2D.bounds.max.x;

        bool NTinYBounds = newPos.y >= fieldCollider2D.bounds.min.y && newPos.y <= fieldCollider2D.bounds.max.y;

        bool NTinBounds = NTinXBounds && NTinYBounds;

        // When the remote setting PROTECT_MULTIPLE_MOVE is on (default false), each axis that
        // would leave the field is held at its current value, so the object slides along the edge;
        // e.g. with field X in [-5, 5], x = 4 and a displacement of 2, newPos.x = 6 fails and
        // stays 4 while Y still moves. With the setting off, the object can move outside.
        if (RemoteSettings.GetBool("PROTECT_MULTIPLE_MOVE", false)) {

            if (!NTinXBounds) {

                newPos.x = transform.position.x;

            }

            if (!NTinYBounds) {

                newPos.y = transform.position.y;

            }

        }


        // Routed through SetPosition so the view's stored position follows the drag.
        SetPosition(newPos);


    }

    /// <summary>
    /// Calculates if a Move in a given delta will remove
    /// the object from the more outer zone (field minus foreground)
    /// </summary>
    /// <param name="desiredDelta"></param>
    /// <returns></returns>
    public override bool WouldMoveRemoveObject(Vector3 desiredDelta) {

        Vector3 newPos = desiredDelta + transform.position;

        var fieldCollider2D = BoardManager.Field2DCollider;

        bool NTinXBounds = newPos.x >= fieldCollider2D.bounds.min.x && newPos.x <= fieldCollider2D.bounds.max.x;

        bool NTinYBounds = newPos.y >= fieldCollider2D.bounds.min.y && newPos.y <= fieldCollider2D.bounds.max.y;

        // True when either axis falls outside, using the same inclusive test as Move, so the two
        // agree on where the field ends.
        return !NTinXBounds || !NTinYBounds;
        
        
    }

    /// <summary>
    /// Posiciona el objeto en el board
    /// </summary>
    public override void FinishDragAndReleaseObject(bool inField, Vector3 totalDisp) {

        var objectView = m_CurrentObjectView;

        if (objectView != null) {

            // The drop uses the transform's current X and Y, which Move has already updated during
            // the drag.
            BoardManager.DropPlayer(transform.position.x, transform.position.y, inField, objectView);

        }


    }


    public override Color GetCurrentColor() {

        if (m_CurrentObjectView != null && m_CurrentObjectView is ItemView) {

            ItemView currentItem = (m_CurrentObjectView as ItemView);

            // An item reports its custom color only while overrideColor is set, otherwise its
            // default color; text reports its font color; anything else gives black.
            return currentItem.overrideColor ? currentItem.customColor : currentItem.defaultColor;

        }

        else if (m_CurrentObjectView != null && m_CurrentObjectView is TextView) {

            TextView currentText = (m_CurrentObjectView as TextView);

            return currentText.GetFontColor();
        }

        return Color.black;
    }

    public override void SetShowIn3D(bool showIn3D) {

        if (m_CurrentObjectView != null && m_CurrentObjectView is ItemView) {

            ItemView currentItem = (m_CurrentObjectView as ItemView);

            currentItem.customProp.showIn3D = showIn3D;

        }

        if (m_CurrentObjectView != null && m_CurrentObjectView is TextView) {

            TextView currentText = (m_CurrentObjectView as TextView);

            currentText.SetShowsIn3D(showIn3D);
        }

    }

    public override bool GetCurrentShowIn3D() {

        if (m_CurrentObjectView != null && m_CurrentObjectView is ItemView) {

            ItemView currentItem = (m_CurrentObjectView as ItemView);

            // Reads the same flag that SetShowIn3D writes for items; text delegates, and other
            // views report false.
            return currentItem.customProp.showIn3D;

        }

        if (m_CurrentObjectView != null && m_CurrentObjectView is TextView) {

            TextView currentText = (m_CurrentObjectView as TextView);

            return currentText.ShowsIn3D();

        }

        return false;
    }

    public override Sprite GetPreviewSprite() {

        if (m_CurrentObjectView != null && m_CurrentObjectView is ItemView) {

            ItemView itemView = (m_CurrentObjectView as ItemView);

            // The preview prefers the custom property's sprite and falls back to a sprite built
            // from the object's renderer texture.
            if (itemView.customProp != null) {

                return itemView.customProp.GetItemSprite();

            }

            return MakeSpriteForRegularObject(itemView);

        }

        return null;

        

    }

    public override void Delete() {


        if (m_CurrentObjectView != null) {

            // Deleting is a drop out of the field at the origin, so BoardManager handles it the
            // same way as a drag released off the field.
            BoardManager.DropPlayer(0f, 0f,a_InField:false, l_OverrideObjectView: m_CurrentObjectView);

        }

    }

    public override string GetObjectDebugName() {

        // Reports the view's runtime type name, or "Unknown" when no view is set.
        return m_CurrentObjectView == null ? "Unknown" : m_CurrentObjectView.GetType().ToString();

    }


    public static Sprite MakeSpriteForRegularObject(ItemView editingItemView) {

        // Takes the first Renderer on the item's object or its children, inactive ones included.
        var editedMesh = editingItemView.m_AssociatedGameObject.GetComponentInChildren<Renderer>(true);

        if (editedMesh.material != null && editedMesh.material.HasProperty("_MainTex")) {

            Texture2D tex = editedMesh.material.mainTexture as Texture2D;

            if (tex != null) {

                // The sprite covers the whole texture with a centred pivot; null is returned
                // unless the material has _MainTex and its main texture is a Texture2D.
                return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(.5f, .5f));

            }
        }

        return null;
    }

    public override GameObject GetRootGameObject() {
        return this.gameObject;
    }
}
