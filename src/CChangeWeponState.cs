/*
 * Clears the animator's change flag when the weapon-change state ends.
 */
using UnityEngine;

public class CChangeWeponState : StateMachineBehaviour
{
	public override void OnStateExit( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
	{        
        animator.SetBool("change", false);
	}

}
