using UnityEngine;

/// <summary>
/// Keeps finAnim on the arrosoir component false while this animator state plays and true once it
/// is left, so that script can tell the animation has ended.
/// </summary>
public class WateringCanWellBehaviour : StateMachineBehaviour {

	// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		arrosoir scriptArrosoir = animator.gameObject.GetComponent<arrosoir>();
		if (scriptArrosoir){
			scriptArrosoir.finAnim = false;
		}
	}

	// OnStateExit is called when a transition ends and the state machine finishes evaluating this state
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		arrosoir scriptArrosoir = animator.gameObject.GetComponent<arrosoir>();
		if (scriptArrosoir){
			scriptArrosoir.finAnim = true;
		}
	}
}
