using System;
using System.Collections.Generic;

/// <summary>
/// What a frame of the 2D animation says about the 3D one: who holds which ball at the frame's start.
/// A struct, so AnimatedBoard3DManager's new frame array can be filled in place.
/// </summary>
public struct Board3DFrame
{
    public Dictionary<Animated3DPlayer, Guid> playerToBallPossessionFrom2D;
    public Dictionary<Guid, Animated3DBall> ballGuidTo3DBallFrom2D;
}
