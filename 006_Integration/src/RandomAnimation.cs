using UnityEngine;

public class RandomAnimation : StateMachineBehaviour {

	// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		base.OnStateEnter(animator, stateInfo, layerIndex);
		// A fresh value in [0,1] on each entry lets transitions choose between variants.
		animator.SetFloat("randomValue", Random.value);
	}
}
