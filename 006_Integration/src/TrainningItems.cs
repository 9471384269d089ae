/*
 * Keeps the items placed on a board as AnimatedObjectView entries, creating each one through the
 * game object manager and releasing its game object on removal. CopyItem builds a duplicate with
 * AddNewItem, copies the view state, puts back the item-specific values, and on animated boards
 * fills in its frames. AddNewItem also applies black-and-white coloring rules that depend on the
 * field and the sport.
 */
using System.Collections.Generic;
using TaldeLin.Prancheta.TPInk;
using UnityEngine;
using Color = UnityEngine.Color;

public class TrainningItems
{
    public List<AnimatedObjectView> m_ObjectList;

    public TrainningItems()
    {
        m_ObjectList = new List<AnimatedObjectView>();
    }

    public void CopyItem(ObjectView a_ItemView, bool place = false)
    {
        // Only ItemView instances can be copied, since anything else throws InvalidCastException;
        // custom properties are copied so the duplicate doesn't share them with the source.
        ItemView itemView = (ItemView)a_ItemView;
        ItemView.CustomProperties customProp = itemView.customProp != null ? 
            new ItemView.CustomProperties(itemView.customProp) : null;

        ObjectView new_ItemView = AddNewItem(new ObjectModel(a_ItemView.m_ObjectType), customProp);
        new_ItemView.m_AssociatedGameObject.transform.localScale = a_ItemView.m_AssociatedGameObject.transform.localScale;

        a_ItemView.CopyObjectViewTo(new_ItemView);

        //The copy will override any colors we already had set.
        ItemView new_ItemViewCasted = ((ItemView)new_ItemView);
        new_ItemViewCasted.size = itemView.size;
        new_ItemViewCasted.previousSize = itemView.previousSize;
        new_ItemViewCasted.rotation = itemView.rotation;
        new_ItemViewCasted.customColor = itemView.customColor;
        new_ItemViewCasted.overrideColor = itemView.overrideColor;

        // Placing the copy moves it half a unit right and down and rebinds the view to its game
        // object component.
        if (place)
        {
            new_ItemViewCasted.m_PositionX += 0.5f;
            new_ItemViewCasted.m_PositionY -= 0.5f;
            new_ItemViewCasted.m_AssociatedGameObject.GetComponentInChildren<ObjectGameObject>().SetObjectView(new_ItemViewCasted);
        }
        
        // Items that rotate with the camera take the camera's rotation plus their own; other items
        // copy the source's angles.
        if(new_ItemViewCasted.m_ObjectModel.RotatesWithCamera)
        {
            new_ItemViewCasted.m_AssociatedGameObject.transform.localEulerAngles = 
                BoardManager.m_CurrentBoardView.m_Camera.GetObjectRotation();

            new_ItemViewCasted.m_AssociatedGameObject.transform.Rotate(new_ItemViewCasted.GetRotationVector());
        }
        else
        {
            new_ItemViewCasted.m_AssociatedGameObject.transform.localEulerAngles = 
                a_ItemView.m_AssociatedGameObject.transform.localEulerAngles;
        }

        new_ItemViewCasted.ApplyCustomColor();

        // The copy gets as many frames as the source, each at the source's current-frame position
        // shifted by (0.5, -0.5) with the same angle and in-field flag, so a 5-frame source gives
        // 5 identical frames.
        if (BoardManager.m_CurrentBoardView is AnimatedBoardView)
        {
            int frameCount = itemView.m_FrameList.Count;
            AnimatedPlayerFrameModel lastFrameModel = itemView.m_FrameList[BoardManager.GetCurrentBoardAsAnimated().CurrentFrame];
            Vector3 frameCenter = lastFrameModel.Position + new Vector3(0.5f, -0.5f, 0f);

            for (int j = 0; j < frameCount; ++j)
            {
                new_ItemViewCasted.AddFrameFromFile(frameCenter, lastFrameModel.m_Angle,
                    lastFrameModel.InField, null, BoardManager.GetCurrentBoardAsAnimated(), false,
                        AnimatedObjectView.BodyOrientation.Front);
            }
        }
    }

    public AnimatedObjectView AddNewItem(ObjectModel a_ItemModel, BoardView a_BoardView, 
        ItemView.CustomProperties customProp = null)
    {
        GameObject itemObject = null;
        ObjectGameObject itemGameObject = null;

        ItemView itemView = null;

        // The view is animated only on animation boards, and custom properties are set before the
        // game object is created.
        itemView =new ItemView(a_ItemModel, (a_BoardView.m_BoardType == BoardView.BOARD_TYPE.ANIMATION));
        if (customProp != null)
        {
            itemView.SetCustomProperties(customProp);
        }

        itemObject = BoardManager.m_GameObjectManager.AddItemGameObject(itemView);


        if (itemObject != null) { itemGameObject = itemObject.GetComponentInChildren<ObjectGameObject>(); }

        // The view joins the list even when no game object was created.
        m_ObjectList.Add(itemView);

        if (itemObject != null && itemGameObject != null)
        {
            itemGameObject.SetObjectView(itemView);
            itemView.m_AssociatedGameObject = itemObject;
            GameObjectManager.UpdateObjectScale(itemView.m_AssociatedGameObject, true);

            bool isBlacked = false;
            // A black-and-white field whose background brightness is above 0.8 counts as blacked.
            if (BoardManager.m_CurrentBoardView.m_FieldModel.isBlackWhite &&
                GameObjectManager.GetBrightness(BoardManager.m_CurrentBoardView.m_FieldModel.backgroundColor) > 0.8f)
            {
                isBlacked = true;
            }

            itemView.ApplyCustomColor();

            //Black and whitified ignores any default color we set.
            if (ObjectModel.APPLY_BW[(int)itemView.m_ObjectType])
            {
                // For types flagged in APPLY_BW, blacked fields and ice hockey turn every renderer
                // black, inactive ones included, and set _Brightness to 0.38 where the material
                // has it; exceptions in that step are ignored.
                if (isBlacked || BoardManager.m_CurrentSport == BoardManager.SPORTID.ICE_HOCKEY)
                {
                    List<Renderer> rendererList = new List<Renderer>();
                    itemView.m_AssociatedGameObject.GetComponentsInChildren<Renderer>(true, rendererList);

                    foreach (Renderer renderer in rendererList)
                    {
                        renderer.material.color = Color.black;
                        try
                        {
                            if (renderer.material.HasProperty("_Brightness"))
                            {
                                renderer.material.SetFloat("_Brightness", 0.38f);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }
        // Hides the renderer only when a game object was created.
        if (itemObject != null) { itemObject.GetComponentInChildren<Renderer>().enabled = false; }
        return itemView;
    }

    public AnimatedObjectView AddNewItem(ObjectModel a_ItemModel, ItemView.CustomProperties customProp = null)
    {
        return AddNewItem(a_ItemModel, BoardManager.m_CurrentBoardView, customProp);
    }

    /// <summary>
    /// Matches by reference; an item not in the list is left alone.
    /// </summary>
    public void RemoveItem(ObjectView a_ItemView)
    {
        foreach (ObjectView objectView in m_ObjectList)
        {
            if (objectView != a_ItemView)
            {
                continue;
            }
            // Releases the game object and removes the view from m_ObjectList.
            objectView.ReleaseGameObject();
            m_ObjectList.Remove((AnimatedObjectView)objectView);
            // Leaving right after Remove is required, because continuing the foreach over the
            // changed list would throw InvalidOperationException.
            return;
        }
    }

    /// <summary>
    /// Releases every game object before emptying the list.
    /// </summary>
    public void Clear()
    {
        foreach (AnimatedObjectView objectView in m_ObjectList)
        {
            objectView.ReleaseGameObject();
        }

        m_ObjectList.Clear();
    }
}
