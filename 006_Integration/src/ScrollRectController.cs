/*
 * Keeps a ScrollRect's elasticity from disturbing it around enable and disable, remembering the
 * original elasticity in elasticityValue, where -1 means it has not been captured yet. On enable
 * with startOnTop, elasticity is zeroed and the view jumps to the top, and a coroutine restores
 * the elasticity at the end of the frame. OnDisable zeroes elasticity and stops movement.
 * changeStartOnTop turns startOnTop on after the first enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollRectController : MonoBehaviour
{
    private ScrollRect scrollRect;
    public bool startOnTop;
    public bool changeStartOnTop;
    float elasticityValue = -1f;

    void OnEnable()
    {
        if (this.scrollRect == null)
        {
            this.scrollRect = GetComponent<ScrollRect>();
        }
        if (this.startOnTop)
        {
            if (this.elasticityValue == -1f)
            {
                this.elasticityValue = this.scrollRect.elasticity;
            }
            this.scrollRect.elasticity = 0f;
            this.scrollRect.verticalNormalizedPosition = 1f;
        }

        try{
         if(this.scrollRect!=null){
              this.scrollRect.scrollSensitivity = 25f;
           }
        }catch{}
        StartCoroutine(ReturnElasticity());
    }

    System.Collections.IEnumerator ReturnElasticity()
    {
        yield return new WaitForEndOfFrame();

        // If nothing was captured yet, as on a first enable without startOnTop, the current value
        // is recorded instead of overwritten.
        if (this.elasticityValue == -1f)
        {
            this.elasticityValue = this.scrollRect.elasticity;
        }
        else
        {
            this.scrollRect.elasticity = this.elasticityValue;
        }

        if (!startOnTop && changeStartOnTop) {
            changeStartOnTop = false;
            startOnTop = true;
        }
    }

    void OnDisable()
    {
        // Captured before zeroing; otherwise the restore would bring back 0.
        if (this.elasticityValue == -1f)
        {
            this.elasticityValue = this.scrollRect.elasticity;
        }

        this.scrollRect.elasticity = 0f;
        this.scrollRect.StopMovement();
    }
}
