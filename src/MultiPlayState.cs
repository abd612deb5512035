using UnityEngine;

/// <summary>
/// Drives the "loop" animator parameter so a looping state repeats until it has been entered Count
/// times.
/// </summary>
public class MultiPlayState : StateMachineBehaviour
{
	public int		Count;
	
	private bool	m_bIsUser;
	private int		m_nCnt		= 1;

	public int SkillCount
	{
		get
		{
			return m_nCnt;
		}
	}

	// OnStateEnter is called before OnStateEnter is called on any state inside this state machine
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (!m_bIsUser && animator.GetComponent<PlayerControl>() != null)
		{
			m_bIsUser	= true;
		}

		// Example: with Count 3, the counter goes 1, 2, 3 and then wraps; on the third entry
		// "loop" is cleared, and after the increment the count restarts at 1.
		if (m_nCnt >= Count)
		{
			animator.SetBool("loop", false);
			m_nCnt		= 0;
		}
		else
		{
			if (!animator.GetBool("loop"))
				animator.SetBool("loop", true);
		}

		m_nCnt++;
	}

	// OnStateExit is called before OnStateExit is called on any state inside this state machine
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
	}
}
