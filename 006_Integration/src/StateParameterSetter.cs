using UnityEngine;

public class StateParameterSetter : StateMachineBehaviour {

	// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		base.OnStateEnter(animator, stateInfo, layerIndex);
		// Every listed bool is raised on entry and lowered on exit, so it stays true only while
		// this state runs.
		for(int i = 0; i < parameterNames.Length; i++) {
			animator.SetBool(parameterNames[i], true);
		}
		// Sets ignoreEvents only when enabled, so a false flag leaves another state's value
		// untouched.
		if(ignoreEvents) {
			animator.SetBool("ignoreEvents", ignoreEvents);
		}
	}

	// OnStateExit is called when a transition ends and the state machine finishes evaluating this state
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		if(ignoreEvents) {
			animator.SetBool("ignoreEvents", false);
		}
		base.OnStateExit(animator, stateInfo, layerIndex);
		for(int i = 0; i < parameterNames.Length; i++) {
			animator.SetBool(parameterNames[i], false);
		}
	}

	public string[] parameterNames;
	public bool ignoreEvents;
}
