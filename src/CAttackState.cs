/*
 * Runs an attack animation state for a player. On entry it works out which state from attack0 to
 * attack3 is playing, reports the attack start and any hit on the current target through the
 * InGameController, and sets the attacking flags. On exit it clears those flags. A CPvpUserObject
 * reports with its own account hero id. An object with a PlayerControl reports as the local player
 * with id 0. In the GouthanMine location, collecting is paused and the weapon and shield are shown
 * for as long as the state lasts.
 */
using UnityEngine;

/// <summary>
/// 공격 state에서 버튼 누를시 state를 빠져 나가게 설정하기 
/// </summary>
public class CAttackState : StateMachineBehaviour
{
	#region field
	private PlayerControl m_playerControl;
	private CPlayerObject m_playerObject;

	private InGame inGame;
	#endregion
	#region property
	#endregion
	#region Constructor
	#endregion
	#region event handler
	override public void OnStateEnter( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
	{
		// The player object is cached across entries. If none can be found, the whole callback
		// does nothing.
		if (m_playerObject == null)
		{
			m_playerObject = animator.GetComponent<CPlayerObject>();
		}
		if (m_playerObject == null)
		{
			return;
		}
		if(InGameController.Inst.Location == PlayerLocation.GouthanMine)
        {
            m_playerObject.SleepCollect();
			m_playerObject.GetComponent<SwitchEquipment>().SetVisibleWeapon(true);
			m_playerObject.GetComponent<SwitchEquipment>().SetVisibleShield(true);
        }
		int attackIndex = 0;

		if (inGame == null)
		{
            inGame = FindObjectOfType<InGame>();
		}

		// State names attack0 to attack3 map to index 0 to 3. Any other name keeps index 0, so a
		// state named attack2 sends index 2.
		for (int i = 0; i < 4; i++)
		{
			if (stateInfo.IsName( "attack" + i ))
			{
				attackIndex = i;
				break;
			}
		}
		// PvP user objects report with their own account hero id and always send hit type 1.
		if (m_playerObject is CPvpUserObject)
		{
			((CPvpUserObject)m_playerObject).Attack = true;
			Vector3 v = (((CPvpUserObject)m_playerObject).Target != null) ? ((CPvpUserObject)m_playerObject).Target.position : Vector3.zero;
			((InGameController)inGame.Controller).SendPlayerBeginAttackEvent( m_playerObject.AccountHeroData.AccountHeroId, attackIndex, animator.transform.position, animator.transform.eulerAngles.y );
			if (((CPvpUserObject)m_playerObject).Target != null)
            {
                ((InGameController)inGame.Controller).SendPlayerAttackHitEvent( m_playerObject.AccountHeroData.AccountHeroId, ((CPvpUserObject)m_playerObject).TargetInstanceId, 1 );
			}
		}

		m_playerControl = animator.GetComponent<PlayerControl>();

		// Without a PlayerControl the object is not driven locally, so the local reporting below
		// is skipped.
		if (m_playerControl == null)
		{
			return;
		}

		m_playerObject.PredictableTarget = true;

		Vector3 v1 = (m_playerControl.Target != null) ? m_playerControl.Target.transform.position : Vector3.zero;
		((InGameController)inGame.Controller).SendPlayerBeginAttackEvent( 0, attackIndex, animator.transform.position, animator.transform.eulerAngles.y ); //현재는 0으로 보내는게 맞을듯.( RegionController.m_prevMoveDirection을 CPlayerObject.SendEvent에서 처럼 최초 셋팅해주는 부분이 있으면 될듯.)
		// The hit type is 1 when the target is another player object and 2 otherwise.
		if (m_playerControl.Target != null)
        {
			if( m_playerControl.Target is CPlayerObject )
			{
				((InGameController)inGame.Controller).SendPlayerAttackHitEvent( 0, m_playerControl.TargetInstanceId, 1 );
			}
			else
			{
				((InGameController)inGame.Controller).SendPlayerAttackHitEvent( 0, m_playerControl.TargetInstanceId, 2 );
			}
		}
		m_playerControl.Attack = true;
	}
	override public void OnStateExit( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
	{
		if (m_playerObject is CPvpUserObject)
		{
			((CPvpUserObject)m_playerObject).Attack = false;
		}

		if(InGameController.Inst.Location == PlayerLocation.GouthanMine)
        {
            m_playerObject.AwakeCollect();
			m_playerObject.GetComponent<SwitchEquipment>().SetVisibleWeapon(false);
			m_playerObject.GetComponent<SwitchEquipment>().SetVisibleShield(false);
        }

		if (m_playerControl == null)
		{
			return;
		}

		// If the animator has already moved into another state tagged attack, the flag stays set,
		// so chained attacks read as one continuous attack.
		if (!animator.GetCurrentAnimatorStateInfo( layerIndex ).IsTag( "attack" ))
		{
			m_playerControl.Attack = false;
		}
		m_playerControl.m_bAttackButton = false;
		m_playerControl.m_bAutoAttack = true;
	}
	#endregion
    #region Public Method
    #endregion
    #region Private Method
    #endregion
    #region NetWork
    #endregion

}
