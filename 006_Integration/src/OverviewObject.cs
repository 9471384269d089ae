/*
 * Keeps the object at its Awake-time scale divided by Animated3DObject.modelScale, recomputed
 * every frame so it follows changes to modelScale.
 */
using UnityEngine;

public class OverviewObject : MonoBehaviour
{
    protected Vector3 originalScale;
    
    protected virtual void Awake()
    {
        this.originalScale = this.transform.localScale;
        this.transform.localScale = originalScale / Animated3DObject.modelScale;
    }

    protected virtual void Update()
    {
        this.transform.localScale = originalScale / Animated3DObject.modelScale;
    }
}
