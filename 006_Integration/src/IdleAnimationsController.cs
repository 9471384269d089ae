/*
 * While the board is not playing, this triggers idle animations on players one at a time after
 * random cooldowns. Players are drawn at random without repetition from a queue that is refilled
 * once empty, so each player plays once per round. InitializeIdleAnimations collects the players
 * and starts the first round, and CleanUp empties everything and halts the countdown by zeroing
 * playerCount.
 */
using System.Collections.Generic;
using UnityEngine;

public class IdleAnimationsController : MonoBehaviour
{
    public Vector2 cooldownRange = new Vector2(6, 12);
    private float idleAnimationCooldown;
    int playerCount;

    List<Animated3DPlayer> animated3dPlayers = new List<Animated3DPlayer>();
    List<Animated3DPlayer> animationQueue = new List<Animated3DPlayer>();

    void Update()
    {
        if (!AnimatedBoard3DManager.instance.isPlaying && playerCount > 0)
        {
            // The cooldown runs at playback speed.
            idleAnimationCooldown -= Time.deltaTime * Animated3DObject.playbackSpeed;
            if (idleAnimationCooldown <= 0)
            {
                //do idle animation!
                int playerIndex = Random.Range(0, animationQueue.Count);
                animationQueue[playerIndex].PlayIdleAnimation();
                animationQueue.RemoveAt(playerIndex);

                // More players mean a shorter base gap. With 4 players this is 6/4 = 1.5 plus a
                // random 6 to 12 seconds.
                idleAnimationCooldown = 6f / playerCount + Random.Range(cooldownRange.x, cooldownRange.y);

                if (animationQueue.Count == 0)
                {
                    PopulateAnimationQueue();
                }
            }
        }
    }

    public void CleanUp()
    {
        animated3dPlayers.Clear();
        animationQueue.Clear();
        playerCount = 0;
    }

    public void InitializeIdleAnimations()
    {
        this.idleAnimationCooldown = Random.Range(cooldownRange.x, cooldownRange.y);
        // Appends rather than replaces, and CleanUp is what empties the list.
        for (int i = 0; i < AnimatedBoard3DManager.instance.animatedObjects.Count; i++)
        {
            Animated3DPlayer animated3dPlayer = AnimatedBoard3DManager.instance.animatedObjects[i].GetComponent<Animated3DPlayer>();
            if (animated3dPlayer != null && animated3dPlayer.objectView.m_ObjectType == OBJECT_TYPE.PLAYER)
            {
                this.animated3dPlayers.Add(animated3dPlayer);
            }
        }

        PopulateAnimationQueue();
    }

    void PopulateAnimationQueue()
    {
        animationQueue.Clear();
        animationQueue.AddRange(animated3dPlayers);

        playerCount = animationQueue.Count;
    }
}
