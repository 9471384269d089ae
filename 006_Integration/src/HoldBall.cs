/*
 * Tracks the one ball this player holds and forwards hold and release requests to it. Start must
 * run before Setup, because Setup does nothing until it finds the HoldingPlayer on the same
 * object. The hold methods do nothing while no ball is set.
 */
using UnityEngine;

public class HoldBall : MonoBehaviour
{
    HoldingPlayer holdingPlayer;

    public Animated3DBall holdingBall = null;

    // Start is called before the first frame update
    public void Start()
    {
        holdingPlayer = gameObject.GetComponent<HoldingPlayer>();
    }

    public void Setup(Animated3DBall ball, int weightLeft = 0, int weightRight = 0)
    {
        // Without a HoldingPlayer, the call is ignored and the previous ball stays held.
        if (holdingPlayer != null)
        {
            if (ball != null)
                ball.SetupHold(holdingPlayer, weightLeft, weightRight);
            holdingBall = ball;
        }
    }

    public void HoldLeft()
    {
        if (holdingBall != null)
        {
            holdingBall.PlayerHoldBallLeftHand();
        }
    }

    public void HoldRight()
    {
        if (holdingBall != null)
        {
            holdingBall.PlayerHoldBallRightHand();
        }
    }

    public void HoldBoth()
    {
        if (holdingBall != null)
        {
            holdingBall.PlayerHoldBallBothHands();
        }
    }
    public void Release()
    {
        if (holdingBall != null)
        {
            holdingBall.PlayerReleaseBall(true);
        }
        // Cleared even when no ball was held.
        holdingBall = null;
    }
}
