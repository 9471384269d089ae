/*
 * Holds the board state of one placed object on top of its ObjectModel: position, angle, pose, and
 * whether it is in the field or flying. It also keeps the linked Unity GameObject in step with
 * that state. Positions are stored in collider space, and NormPosition and SetNormPosition convert
 * them to and from 0–1 fractions of the board collider. SetNormPosition sends a point to
 * DropPlayerInField or DropPlayerOutOfField depending on whether it lands inside the collider
 * bounds; for players, these drops also refresh the connector lines.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public abstract class ObjectView
{
    public ObjectModel m_ObjectModel;

    public float m_PositionX;
    public float m_PositionY;
    public float m_PositionZ;

    public float m_Angle;

    public int poseIndex;
    public bool isPoseMirrored;

    public bool m_InField;
    public bool m_CanFly;
    public bool m_IsFlying;

    public GameObject m_AssociatedGameObject;

    public OBJECT_TYPE m_ObjectType => m_ObjectModel.type;

    /// <summary>
    /// Y is measured down from m_ColliderY, so its absolute value is used. Example: with collider X
    /// -5, width 10, Y 5 and height 10, position (0, 0) gives (0.5, 0.5).
    /// </summary>
    public Vector2 NormPosition => new Vector2(
        (m_PositionX - BoardManager.m_ColliderX) / BoardManager.m_ColliderWidth,
        Math.Abs((m_PositionY - BoardManager.m_ColliderY) / BoardManager.m_ColliderHeight)
    );

    public ObjectView(ObjectModel a_ObjectModel)
    {
        m_ObjectModel = a_ObjectModel;
        m_InField = false;
        // Only players, the shirt and short buttons and the rugby ball can fly.
        switch (m_ObjectModel.type)
        {
            case OBJECT_TYPE.PLAYER:
            case OBJECT_TYPE.BUTTON_SHIRT:
            case OBJECT_TYPE.BUTTON_SHORT:
            case OBJECT_TYPE.RUGBY_BALL:
                m_CanFly = true;
                break;
            default:
                m_CanFly = false;
                break;
        }
        m_IsFlying = false;
        m_PositionX = m_PositionY = m_Angle = 0.0f;
        // The object stays at the hidden depth until DropPlayerInField swaps in the model's
        // defaultZ.
        m_PositionZ = GameObjectManager.PLAYER_HIDDEN_Z;

        // Field initializers run before the constructor body, so these values always replace the
        // -1 set on m_Height; unlisted types get 0.
        switch (m_ObjectModel.type)
        {
            case OBJECT_TYPE.REACTION_BALL:
            case OBJECT_TYPE.AMERICAN_FOOTBALL:
                m_Height = 3;
                break;
            case OBJECT_TYPE.VOLLEY_BALL:
                m_Height = 4;
                break;
            default:
                m_Height = 0;
                break;
        }
    }

    /// <summary>
    /// This inverts NormPosition: with the collider above, (0.5, 0.5) gives x = -5 + 5 = 0 and y =
    /// 5 - 5 = 0. A point outside m_ColliderBounds takes the object out of the field and hides it.
    /// </summary>
    public void SetNormPosition(Vector2 normPosition, bool updateStrokes = true)
    {
        Vector2 unscaledPosition = new Vector2
        {
            x = BoardManager.m_ColliderX + (normPosition.x * BoardManager.m_ColliderWidth),
            y = BoardManager.m_ColliderY - (normPosition.y * BoardManager.m_ColliderHeight)
        };
        if (BoardManager.m_ColliderBounds.Contains(unscaledPosition))
        {
            DropPlayerInField(true, unscaledPosition.x, unscaledPosition.y, updateStrokes);
        }
        else
        {
            DropPlayerOutOfField(true);
        }
    }

    /// <summary>
    /// Only the field and flight flags and the coordinates are copied; the destination keeps its
    /// own model, angle, pose and GameObject.
    /// </summary>
    public virtual void CopyObjectViewTo(ObjectView l_dst)
    {
        l_dst.m_InField = m_InField;
        l_dst.m_CanFly = m_CanFly;
        l_dst.m_IsFlying = m_IsFlying;

        l_dst.m_PositionX = m_PositionX;
        l_dst.m_PositionY = m_PositionY;
        l_dst.m_PositionZ = m_PositionZ;
    }

    public virtual void DropPlayerInField(bool a_UpdateGameObject, float a_X, float a_Y, bool updateStrokes = true)
    {
        m_PositionX = a_X;
        m_PositionY = a_Y;
        // This replaces the hidden depth set by the constructor.
        m_PositionZ = m_ObjectModel.defaultZ;
        m_InField = true;

        // The first ObjectGameObject under the linked object is moved and then notified as a
        // player or a ball.
        if (a_UpdateGameObject && m_AssociatedGameObject != null)
        {
            var objectGo = m_AssociatedGameObject.GetComponentInChildren<ObjectGameObject>();
            if (objectGo != null)
            {
                objectGo.SetPosition(a_X, a_Y, m_PositionZ);
                var playerGo = objectGo as PlayerGameObject;
                if (playerGo != null)
                {
                    playerGo.OnDroppedInField();
                }
                else
                {
                    var ballGo = objectGo as BallGameObject;
                    if (ballGo != null)
                    {
                        ballGo.OnDroppedInField();
                    }
                }
            }
        }

        // The cast holds because PlayerView is built from a PlayerModel; connector lines are
        // re-enabled by the player's unique id.
        if(this is PlayerView)
        {
            Main.Instance.connectorViewer2D.EnableLinesWithPlayer(((PlayerModel)m_ObjectModel).m_UniqueId, BoardManager.m_CurrentBoardView.m_Connectors);
            Main.Instance.connectorViewer2D.UpdateConnectors();
        }
    }

    public virtual void DropPlayerOutOfField(bool a_UpdateGameObject)
    {
        m_InField = false;
        // Inactive children are searched too, so an already hidden object is still found.
        // RemoveFromField always runs; a_UpdateGameObject only decides whether the object is also
        // hidden.
        ObjectGameObject objectGameObject = m_AssociatedGameObject.GetComponentsInChildren<ObjectGameObject>(true)[0];
        objectGameObject.RemoveFromField();
        if (a_UpdateGameObject)
        {
            GameObjectManager.ShowGameObject(objectGameObject.gameObject, false);
        }
    }

    public void ReleaseGameObject()
    {
        if (m_AssociatedGameObject != null)
        {
            UnityEngine.Object.DestroyImmediate(m_AssociatedGameObject);
        }
        // A text view's input field is a separate object, so it is destroyed as well.
        if (this is TextView && ((TextView)this).associatedInputField != null)
        {
            UnityEngine.Object.DestroyImmediate(((TextView)this).associatedInputField.gameObject);
        }
    }

    public virtual bool OnStrokeStartedOver(StrokeGameObject s) { return false; }

    public float m_Height = -1;

    public bool isTeam2()
    {
        // The team model is compared by reference with the current team 2 model.
        return m_ObjectType == OBJECT_TYPE.PLAYER && ((PlayerModel)m_ObjectModel).m_TeamModel == BoardManager.m_CurrentTeam2Model;
    }

    public Vector3 GetLocalScaleWithPlayerScale()
    {
        Vector3 l_OriginalScale;
        if (m_ObjectType == OBJECT_TYPE.PLAYER)
        {
            l_OriginalScale = Resources.Load<GameObject>("Models/Player3DPrefab_Name").transform.localScale * (isTeam2() ? UserSettings.Team2Scale : UserSettings.PlayerScale);
        }
        else
        {
            // The prefab path is "Models/", then the lower-cased type name, then "Prefab"; for
            // example, RUGBY_BALL gives "Models/rugby_ballPrefab".
            l_OriginalScale = Resources.Load<GameObject>("Models/" + m_ObjectType.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture) + "Prefab").transform.localScale;
            if (m_ObjectType == OBJECT_TYPE.TEXT)
            {
                return l_OriginalScale * UserSettings.ItemScale;
            }
            else
            {
                // Any type reaching here must be an ItemView.
                ItemView i = (ItemView)this;
                l_OriginalScale = l_OriginalScale * UserSettings.ItemScale * i.GetSizeMultiplier(true);
                // Custom scale x stretches X and custom scale y stretches Z, leaving Y unchanged.
                // Example: base (1, 1, 1), ItemScale 2, multiplier 1 and custom (3, 0.5) give (6,
                // 2, 1).
                if (i.m_ObjectType == OBJECT_TYPE.CUSTOM_ITEM && i.customProp.scale.x > 0)
                {
                    Vector3 customScale = l_OriginalScale;
                    l_OriginalScale = new Vector3(customScale.x * i.customProp.scale.x, customScale.y, customScale.z * i.customProp.scale.y);
                }
            }
        }
        return l_OriginalScale;
    }
}
