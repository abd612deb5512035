/*
 * Sets a monster's Attack flag while its attack state plays, finding and caching the
 * CMonsterObject on first entry.
 */
using UnityEngine;

/// <summary>
/// 공격 state에서 버튼 누를시 state를 빠져 나가게 설정하기 
/// </summary>
public class CMonsterAttackState : StateMachineBehaviour
{
	#region field
	private CMonsterObject monsterObject;
	private InGame inGame;
	private PlayerLocation location;
	#endregion
	#region property
	#endregion
	#region Constructor
	#endregion
	#region event handler
	override public void OnStateEnter( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
	{
		if (monsterObject == null)
		{
			monsterObject = animator.GetComponent<CMonsterObject>();
		}

		if (monsterObject == null)
		{
			return;
		}

		monsterObject.Attack = true;
	}
	override public void OnStateExit( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
	{
		if (monsterObject == null)
		{
			return;
		}

		// If the animator moves into another state tagged attack, the flag stays set, so
		// back-to-back attacks do not drop it.
		if (!animator.GetCurrentAnimatorStateInfo( layerIndex ).IsTag( "attack" ))
		{
			monsterObject.Attack = false;
		}
	}
	#endregion
	#region Public Method
	#endregion
	#region Private Method
	#endregion
	#region NetWork
	#endregion
}
