/*
 * Draws editor gizmos: four yellow spheres of the given radius at the corners of the rectangle
 * spanned by m_Min and m_Max. When heightIsZ is set, the rectangle lies in the XY plane at the
 * object's z; otherwise it lies in the XZ plane at the object's y.
 */
using UnityEngine;

public class ColliderDebug : MonoBehaviour
{
    private Collider m_Collider;
    public Vector3 m_Center;
    public Vector3 m_Size;
    public Vector3 m_Min;
    public Vector3 m_Max;
    public float radius = 1f;
    public bool heightIsZ = true;

    void OnDrawGizmos()
    {
        // Nothing is drawn while m_Collider is null; the corners come only from the m_Min and
        // m_Max fields, not from the collider itself.
        if (m_Collider != null)
        {
            Gizmos.color = Color.yellow;
            if (heightIsZ)
            {
                Gizmos.DrawSphere(new Vector3(m_Min.x, m_Min.y, gameObject.transform.position.z), radius);
                Gizmos.DrawSphere(new Vector3(m_Min.x, m_Max.y, gameObject.transform.position.z), radius);

                Gizmos.DrawSphere(new Vector3(m_Max.x, m_Min.y, gameObject.transform.position.z), radius);
                Gizmos.DrawSphere(new Vector3(m_Max.x, m_Max.y, gameObject.transform.position.z), radius);
            }
            else
            {
                Gizmos.DrawSphere(new Vector3(m_Min.x, gameObject.transform.position.y, m_Min.z), radius);
                Gizmos.DrawSphere(new Vector3(m_Min.x, gameObject.transform.position.y, m_Max.z), radius);

                Gizmos.DrawSphere(new Vector3(m_Max.x, gameObject.transform.position.y, m_Min.z), radius);
                Gizmos.DrawSphere(new Vector3(m_Max.x, gameObject.transform.position.y, m_Max.z), radius);
            }
        }
    }
    void Update()
    {
    }
}
