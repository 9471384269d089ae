/*
 * Forwards DoPass, PassFinished and Footstep calls to the assigned Animated3DPlayer, doing nothing
 * while player is null.
 */
using UnityEngine;

public class PixelArtPrefabEvents : MonoBehaviour {

    public Animated3DPlayer player;

    public void DoPass()
    {
        if(player != null)
        {
            player.DoPass();
        }
    }

    public void PassFinished()
    {
        if (player != null)
        {
            player.PassFinished();
        }
    }

    public void Footstep(int step)
    {
        if (player != null)
        {
            player.Footstep(step);
        }
    }
}
