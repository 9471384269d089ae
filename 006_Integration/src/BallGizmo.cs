/*
 * Draws a red 0.2 wire sphere radius units ahead along the object's forward axis.
 */
using UnityEngine;

public class BallGizmo : MonoBehaviour
{
	public float radius;

	public void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(base.transform.position + base.transform.TransformDirection(Vector3.forward) * radius, 0.2f);
	}
}
