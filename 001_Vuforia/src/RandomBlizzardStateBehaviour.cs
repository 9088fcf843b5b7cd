/*
 * When the animator leaves this state machine, tells the object's BlizzardRandomSize to schedule
 * its next delayed trigger.
 */
using UnityEngine;

public class RandomBlizzardStateBehaviour : StateMachineBehaviour
{
	public override void OnStateMachineExit(Animator animator, int stateMachinePathHash)
	{
		BlizzardRandomSize brs = animator.gameObject.GetComponent<BlizzardRandomSize>();
		if(brs)
		{
			brs.NotifyAnimationEnd();
		}
	}
}
