using System;
using System.Linq;

/// <summary>
/// The model behind anything placed on the board: its type, its unique id (saved with the board and
/// referenced by trails, connectors and ball possession) and the type's fixed traits. A player is a
/// PlayerModel, which adds the team data.
/// </summary>
public class ObjectModel
{
    public const float DEFAULT_COLLIDER_Y = 1f;

    /// <summary>
    /// Indexed by type. A black and white field dims every item but players, texts and custom images.
    /// </summary>
    public static readonly bool[] APPLY_BW = ForEveryType(t => t != OBJECT_TYPE.PLAYER && t != OBJECT_TYPE.TEXT && t != OBJECT_TYPE.CUSTOM_ITEM);

    /// <summary>
    /// Indexed by type: the box collider's height while the 3D model stands up in a perspective view;
    /// tall items get twice the flat height.
    /// </summary>
    public static readonly float[] PERSPECTIVE_COLLIDER_SIZE_Y = ForEveryType(t => IsTall(t) ? 2 * DEFAULT_COLLIDER_Y : DEFAULT_COLLIDER_Y);

    public OBJECT_TYPE type;
    public Guid m_UniqueId = Guid.NewGuid();
    public TeamModel m_TeamModel;

    public ObjectModel(OBJECT_TYPE a_Type)
    {
        type = a_Type;
    }

    public float defaultZ => DefaultZForType(type);

    /// <summary>
    /// The full-size goals stand where they are put; they do not move between animation frames.
    /// </summary>
    public bool movable => !IsFixedGoal(type);

    /// <summary>
    /// Items that look different from each side turn with the camera in 45 degree steps; round items,
    /// and kinds whose type already names their orientation, do not.
    /// </summary>
    public bool RotatesWithCamera
    {
        get
        {
            switch (type)
            {
                case OBJECT_TYPE.HURDLE:
                case OBJECT_TYPE.MINIGOAL_SMALL:
                case OBJECT_TYPE.MINIGOAL_LARGE:
                case OBJECT_TYPE.GYM_MAT:
                case OBJECT_TYPE.REBOUNDER:
                case OBJECT_TYPE.TRAMPOLINE:
                case OBJECT_TYPE.QUAD:
                case OBJECT_TYPE.WEIGHT:
                case OBJECT_TYPE.HPOLE:
                case OBJECT_TYPE.COACH_BLACK:
                case OBJECT_TYPE.COACH_BROWN:
                case OBJECT_TYPE.COACH_YELLOW:
                    return true;
                default:
                    return false;
            }
        }
    }

    /// <summary>
    /// Items follow the player scale when the camera changes; the full-size goals keep the field's.
    /// </summary>
    public bool KeepSizeWithcamera => !IsFixedGoal(type);

    /// <summary>
    /// The kinds ItemView gives a default colour to can be recoloured.
    /// </summary>
    public bool HasCustomColor
    {
        get
        {
            switch (type)
            {
                case OBJECT_TYPE.STICK:
                case OBJECT_TYPE.STICK_FLAG:
                case OBJECT_TYPE.MINIGOAL_SMALL:
                case OBJECT_TYPE.MINIGOAL_LARGE:
                case OBJECT_TYPE.COACH_BLACK:
                case OBJECT_TYPE.COACH_BROWN:
                case OBJECT_TYPE.COACH_YELLOW:
                case OBJECT_TYPE.DISC_BLUE:
                case OBJECT_TYPE.DISC_RED:
                case OBJECT_TYPE.DISC_YELLOW:
                case OBJECT_TYPE.RING_BLUE:
                case OBJECT_TYPE.RING_RED:
                case OBJECT_TYPE.RING_YELLOW:
                    return true;
                default:
                    return false;
            }
        }
    }

    /// <summary>
    /// Depth on the board, toward the camera as it gets more negative: items, then players, balls
    /// and texts on top.
    /// </summary>
    public static float DefaultZForType(OBJECT_TYPE a_Type)
    {
        switch (a_Type)
        {
            case OBJECT_TYPE.TEXT:
                return -0.4f;
            case OBJECT_TYPE.BALL:
            case OBJECT_TYPE.SMALL_BALL:
            case OBJECT_TYPE.LARGE_BALL:
            case OBJECT_TYPE.REACTION_BALL:
            case OBJECT_TYPE.RUGBY_BALL:
            case OBJECT_TYPE.TENNIS_BALL:
            case OBJECT_TYPE.VOLLEY_BALL:
            case OBJECT_TYPE.AMERICAN_FOOTBALL:
                return -0.3f;
            case OBJECT_TYPE.PLAYER:
            case OBJECT_TYPE.BUTTON_SHIRT:
            case OBJECT_TYPE.BUTTON_SHORT:
                return -0.2f;
            default:
                return -0.1f;
        }
    }

    static bool IsFixedGoal(OBJECT_TYPE t)
    {
        return t >= OBJECT_TYPE.GOAL_FRONT && t <= OBJECT_TYPE.GOAL_315;
    }

    static bool IsTall(OBJECT_TYPE t)
    {
        return t == OBJECT_TYPE.STICK || t == OBJECT_TYPE.STICK_FLAG || t == OBJECT_TYPE.HPOLE || t == OBJECT_TYPE.REBOUNDER
            || t == OBJECT_TYPE.COACH_BLACK || t == OBJECT_TYPE.COACH_BROWN || t == OBJECT_TYPE.COACH_YELLOW
            || t == OBJECT_TYPE.MARKER_MANNEQUIN || t == OBJECT_TYPE.MARKER_STICK;
    }

    static T[] ForEveryType<T>(Func<OBJECT_TYPE, T> value)
    {
        return Enumerable.Range(0, (int)OBJECT_TYPE.NUM_OF_ITEMS).Select(i => value((OBJECT_TYPE)i)).ToArray();
    }
}
