using System;
using UnityEngine;

[Serializable]
public class TrailView
{
    /// <summary>
    /// Bounds in seconds applied by GetDurationValue.
    /// </summary>
    public static float MIN_DURATION = 2f;
    public static float MAX_DURATION = 12f;
    /// <summary>
    /// A fixed Guid standing for the ball instead of a player.
    /// </summary>
    public static Guid BALLS_GUID = new Guid("00000000-0000-0000-0000-000000000001");

    public Guid targetObject;
    public bool isVisible;
    public Color color = Color.blue;
    /// <summary>
    /// Fraction of MAX_DURATION; 0.25 gives 3 seconds.
    /// </summary>
    public float duration = 0.250f;

    public TrailView()
    {
    }

    /// <summary>
    /// Adds an object to the trail's target object. This may be an player or a ball.
    /// </summary>
    public void AddObject(Guid guid)
    {
        targetObject = guid;
    }

    /// <summary>
    /// Adds a ball to the trail.
    /// </summary>
    public void AddBalls()
    {
        targetObject = BALLS_GUID;
    }

    public void RemovePlayer(Guid playerGuid)
    {
    }

    public void Clear()
    {
    }

    public float GetDurationValue()
    {
        // Scales the fraction by 12 and clamps to 2..12, e.g. 0.1 gives 2 and 2 gives 12.
        return Mathf.Clamp(duration * MAX_DURATION, MIN_DURATION, MAX_DURATION);
    }

}
