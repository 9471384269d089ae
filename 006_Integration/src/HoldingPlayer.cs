/*
 * Bundles the hand handles, animator and player that HoldBall passes to a ball's hold setup.
 */
using UnityEngine;

public class HoldingPlayer : MonoBehaviour
{
    public Transform rightHandHandle;
    public Transform leftHandHandle;
    public Animator playerAnimator;
    public Animated3DPlayer player;
}
