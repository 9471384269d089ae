/*
 * Stops any colliding rigidbody, then pushes it downward and spins it about the left axis.
 */
using UnityEngine;

public class HandWithBall : MonoBehaviour
{
    private void OnCollisionEnter(Collision collision)
    {
        Debug.Log("Force Applied");
        // Cleared first so the incoming speed does not add to the push.
        collision.rigidbody.velocity = Vector3.zero;
        collision.rigidbody.AddForce(Vector3.down * forceDown, forceMode);
        collision.rigidbody.AddTorque(Vector3.left * torqueIntensity, torqueMode);
    }

    public float forceDown = 1;
    public float torqueIntensity = 1;
    public ForceMode forceMode;
    public ForceMode torqueMode;
}
