/*
 * Holds static helpers for the field scene. MouseDown routes a click position to BoardManager
 * according to the current board mode. Each getter finds a scene object with GameObject.Find, by
 * name or by hierarchy path, and caches it in a static field. Unity's == null also reports
 * destroyed objects as null, so an object destroyed after caching is looked up again on the next
 * call. GameObject.Find returns only active objects, so an inactive or missing object yields null,
 * and the lookup is repeated on every call until it succeeds.
 */
using UnityEngine;

public class FieldController
{
    private static GameObject m_GameObject;
    private static GameObject m_BgGameObject;
    private static GameObject m_WatermarkGameObject;
    private static GameObject m_SecondBgGameObject;
    private static GameObject m_CurveControlPoint;
    private static GameObject m_GoalHome;
    private static GameObject m_GoalAway;



    public static void MouseDown(float X, float Y)
    {
        // Both fast modes close the toolbars and then add a player at X,Y. Text mode adds text.
        // Any other state ignores the click.
        if (BoardManager.m_BoardManagerState == BoardManager.BOARDMANAGER_STATE.FAST_MODE1 || BoardManager.m_BoardManagerState == BoardManager.BOARDMANAGER_STATE.FAST_MODE2)
        {
            ToolbarController.Instance.CloseToolbars();
            BoardManager.FastMode_AddPlayer(X, Y);
        }
        else if (BoardManager.m_BoardManagerState == BoardManager.BOARDMANAGER_STATE.TEXT_MODE)
        {
            BoardManager.TextMode_AddText(X, Y);
        }
    }

    public static GameObject GetFieldGameObject()
    {
        if (m_GameObject == null)
        {
            // "Campo" is matched by name anywhere in the scene, whereas the other getters use full
            // hierarchy paths under 2dView.
            m_GameObject = GameObject.Find("Campo");
        }
        return m_GameObject;
    }

    public static GameObject GetCurveControlPoint()
    {
        if (m_CurveControlPoint == null)
        {
            m_CurveControlPoint = GameObject.Find("CurveControlPoint");
        }
        return m_CurveControlPoint;
    }

    public static GameObject GetFieldBGGameObject()
    {
        if (m_BgGameObject == null)
        {
            m_BgGameObject = GameObject.Find("2dView/BackGround");
        }
        return m_BgGameObject;
    }

    public static GameObject GetFieldSecondaryBGGameObject()
    {
        if (m_SecondBgGameObject == null)
        {
            m_SecondBgGameObject = GameObject.Find("2dView/Campo/SecondBG");
        }
        return m_SecondBgGameObject;
    }

    public static GameObject GetFieldWatermarkGameObject()
    {
        if (m_WatermarkGameObject == null)
        {
            m_WatermarkGameObject = GameObject.Find("2dView/Campo/Watermark");
        }
        return m_WatermarkGameObject;
    }

    public static GameObject GetPerspectiveGoal(bool home)
    {
        // true selects GolP1 and false selects GolP2; each goal has its own cache field.
        if (home)
        {
            if (m_GoalHome == null)
            {
                m_GoalHome = GameObject.Find("2dView/Campo/GolP1");
            }
            return m_GoalHome;
        }
        else
        {
            if (m_GoalAway == null)
            {
                m_GoalAway = GameObject.Find("2dView/Campo/GolP2");
            }
            return m_GoalAway;
        }
    }
}
