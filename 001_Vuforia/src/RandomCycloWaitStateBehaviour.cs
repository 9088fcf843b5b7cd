/*
 * On entering the state machine, picks a random WaitIndex of 0 or 1 for the animator, rerolling
 * when the same index repeats too often.
 */
using UnityEngine;

public class RandomCycloWaitStateBehaviour : StateMachineBehaviour 
{
	static readonly int WAIT_STATE_COUNT = 2;
	static readonly int MAX_LOOP_COUNT = 3;

	int mLoopCount = 0;
	int mLastStateIdx = -1;

	public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
	{
		animator.SetBool("HasWalked", true);

		int state = Random.Range(0, WAIT_STATE_COUNT);
		if(state == mLastStateIdx)
		{
			mLoopCount++;
			// With MAX_LOOP_COUNT at 3, this fires on the second repeat, so one index plays at
			// most twice in a row.
			if(mLoopCount >= MAX_LOOP_COUNT-1)
			{
				while(state == mLastStateIdx)
				{
					state = Random.Range(0, WAIT_STATE_COUNT);
				}
				mLoopCount = 0;
			}
		}
		else
		{
			mLoopCount = 0;
		}

		mLastStateIdx = state;
		animator.SetInteger("WaitIndex", state);
	}
}
