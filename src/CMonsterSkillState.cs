/*
 * Marks a monster as attacking while a skill animation state plays, and clears its skill-use flag
 * afterwards. On entry it resets the monster's SkillCount and finds the monster's skill id in the
 * Config monster list. On exit the Attack flag is cleared only if the animator has not moved into
 * another state tagged attack.
 */
using UnityEngine;

public class CMonsterSkillState : StateMachineBehaviour
{
    #region field    
    private CMonsterObject monster;

    private int m_nSkillId;
	private InGame inGame;

    #endregion
    #region property
    #endregion
    #region Constructor
    #endregion
    #region event handler
    override public void OnStateEnter( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
    {
		// The monster is looked up again on every entry rather than cached.
		if ((monster = animator.GetComponent<CMonsterObject>()) == null)
		{
			return;
		}
        monster.SkillCount = 0;

        if (inGame == null)
		{
			inGame = FindObjectOfType<InGame>();
		}
        
        Vector3 v = (monster.Target != null) ? monster.Target.transform.position : Vector3.zero;
        Monster monsterSkillInfo = Config.instance.MonsterList.Find( a => a.MonsterId == monster.MobData.MonsterId );
        // A monster with no Config entry returns here, so Attack is not set for this state.
        if (monsterSkillInfo == null)
        {
            return;
        }

        m_nSkillId = monsterSkillInfo.MonsterSkillId;

        MonsterSkill monsterSkill = monsterSkillInfo.MonsterSkillList.Find( ms => ms.MonsterSkillId == m_nSkillId );

        monster.Attack = true;
    }
    override public void OnStateExit( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
    {
        if (monster == null)
        {
            return;
        }
        monster.m_bUseSkill = false;
        if (!animator.GetCurrentAnimatorStateInfo( layerIndex ).IsTag( "attack" ))
        {
            monster.Attack = false;
        }       
    }
    #endregion
}
