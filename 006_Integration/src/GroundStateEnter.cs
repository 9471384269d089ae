/*
 * While the animator is in the state this behaviour sits on, the PixelObject on the animator's
 * parent transform has its dispY set to offsetGround, and leaving the state puts dispY back to 0.
 */
using UnityEngine;

public class GroundStateEnter : StateMachineBehaviour
{
    public float offsetGround;
    
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);

        var go = animator.gameObject.transform.parent;

        PixelObject p = go.GetComponent<PixelObject>();

        if (p != null) {
            p.dispY = offsetGround;
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateExit(animator, stateInfo, layerIndex);

        var go = animator.gameObject.transform.parent;
        
        PixelObject p = go.GetComponent<PixelObject>();

        if (p != null)
        {
            p.dispY = 0f;
        }
    }
}
