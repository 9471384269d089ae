using UnityEngine;

/// <summary>
/// Only forwards OnStateEnter to the base.
/// </summary>
public class DebugAnimationState : StateMachineBehaviour {

	// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		base.OnStateEnter(animator, stateInfo, layerIndex);
	}
}
