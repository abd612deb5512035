/*
 * Animator state behaviour that starts and ends a hero skill. On entry it reads the skill id,
 * reports the cast start to the server with facing, position and an end point, and then either
 * runs the skill sequence once per hit or sends a begin-skill event. PvP user objects read the id
 * from SkillId; objects with a PlayerControl read it from CastingSkillIndex. On exit it handles
 * the buffered monster and hero hit results whose skill id matches the id stored on entry. It also
 * undoes the GouthanMine equipment changes and clears the control's attack flags.
 */
using UnityEngine;
using ClientCommon.ServerEventBody;

public class CSkillState : StateMachineBehaviour
{
	private CPlayerObject	playerObj;
	private PlayerControl	playerControl;

	private int		m_nSkillId;

	private InGame inGame;

	// OnStateEnter is called before OnStateEnter is called on any state inside this state machine
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// The player object is looked up only once per behaviour instance and then reused by both
		// entry and exit.
		if (playerObj == null)
		{
			playerObj		= animator.GetComponent<CPlayerObject>();
		}

		// With no CPlayerObject nothing is sent, and OnStateExit also skips replaying hit results.
		if (playerObj == null)
			return;

		Debug.Log("####### CSkillState #######");

		if (InGameController.Inst.Location == PlayerLocation.GouthanMine)
		{
			playerObj.SleepCollect();	// Skill 들어가면 채굴 캔슬.
			playerObj.GetComponent<SwitchEquipment>().SetVisibleWeapon(true);
			playerObj.GetComponent<SwitchEquipment>().SetVisibleShield(true);
		}

		// Kept so OnStateExit can pick out the hit results for this skill; on the PlayerControl
		// path it is overwritten with CastingSkillIndex.
		m_nSkillId		= playerObj.SkillId;
		playerObj.SkillCount	= 0;

		if(inGame == null)
		{
			inGame = GameObject.FindObjectOfType<InGame>();
		}
		
		// PvP user objects return from this branch, so playerControl stays null for them and
		// OnStateExit stops before touching control flags.
		if (playerObj is CPvpUserObject)
		{
			((CPvpUserObject)playerObj).Attack	= true;

			HeroSkill	skill	= Config.instance.HeroSkillList.Find (a => a.HeroSkillId == m_nSkillId);

			Vector3		end;

			// Without a target the end point equals the hero's own position.
			if (((CPvpUserObject)playerObj).Target != null)
				end		= ((CPvpUserObject)playerObj).Target.position;
			else
				end		= ((CPvpUserObject)playerObj).transform.position;

			((InGameController)inGame.Controller).SendPlayerBeginCastEvent(((CPvpUserObject)playerObj).AccountHeroData.AccountHeroId ,skill.HeroSkillId , animator.transform.eulerAngles.y, animator.transform.position, end);

			// For example, a skill with HitCount 3 whose SkillType is not 1 calls SkillSequence
			// three times; SkillType 1 sends a begin-skill event instead.
			if (skill.SkillType != 1)
			{
				for (int i = 0; i < skill.HitCount; ++i)
					((CPvpUserObject)playerObj).SkillSequence();
			}
			else
			{
				((InGameController)inGame.Controller).SendPlayerBeginSkillEvent(playerObj.AccountHeroData.AccountHeroId, skill.HeroSkillId);
			}

			return;
		}

		playerControl	= animator.GetComponent<PlayerControl>();

		if (playerControl == null)
			return;

		m_nSkillId		= playerControl.CastingSkillIndex;

		HeroSkill			skill_1	= Config.instance.HeroSkillList.Find (a => a.HeroSkillId == m_nSkillId);

		Vector3				end_1;

		if (playerControl.Target != null)
			end_1	= playerControl.Target.transform.position;
		else
			end_1	= playerControl.transform.position;

		((InGameController)inGame.Controller).SendPlayerBeginCastEvent(playerObj.AccountHeroData.AccountHeroId , playerControl.CastingSkillIndex , animator.transform.eulerAngles.y, animator.transform.position, end_1);

		// If no HeroSkill matches the casting index, skill_1 is null and the begin-skill event is
		// sent.
		if (skill_1 != null && skill_1.SkillType != 1)
		{
			for (int i = 0; i < skill_1.HitCount; ++i)
				if (Config.instance.HeroSkillList.Find(a => a.HeroSkillId == playerControl.CastingSkillIndex).SkillType != 1)
					playerControl.SkillSequence();
		}
		else
		{
			((InGameController)inGame.Controller).SendPlayerBeginSkillEvent(playerObj.AccountHeroData.AccountHeroId, playerControl.CastingSkillIndex);
		}

		// Attack is set only after both server events have been sent.
		playerControl.Attack	= true;
	}

	// OnStateExit is called before OnStateExit is called on any state inside this state machine
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if(playerObj is CPvpUserObject) {
			((CPvpUserObject)playerObj).Attack = false;
		}

		if (playerObj != null)
		{
			System.Collections.Generic.List<SEBMonsterHitEventBody>	reseived					= new System.Collections.Generic.List<SEBMonsterHitEventBody>();

			// Matching monster hits are handled but left in SkillReceivedBodyList, while matching
			// hero hits below are removed after handling.
			reseived											= playerObj.SkillReceivedBodyList.FindAll(a => a.hitResult.skillId == m_nSkillId);

			if (reseived.Count != 0)
			{
				for (int i = 0; i < reseived.Count; ++i)
				{
					InGameController.Inst.HandleMonsterSkillHitResult(reseived[i]);
				}
			}

			System.Collections.Generic.List<SEBHeroHitEventBody>	receivedPlayer		= new System.Collections.Generic.List<SEBHeroHitEventBody>();
			
			receivedPlayer										= playerObj.SkillReceivedPlayerBodyList.FindAll(a => a.hitResult.skillId == m_nSkillId);
			
			if (receivedPlayer.Count != 0)
			{
				for (int i = 0; i < receivedPlayer.Count; ++i)
				{
					InGameController.Inst.HandlePlayerHitResult(receivedPlayer[i], 0);
					// Removal is from the source list while looping over the separate FindAll
					// result, so the loop index is not disturbed.
					playerObj.SkillReceivedPlayerBodyList.Remove(receivedPlayer[i]);
				}
			}
		}

		// Reverses the entry-time GouthanMine setup: collecting resumes and the weapon and shield
		// are hidden again.
		if (InGameController.Inst != null && InGameController.Inst.Location == PlayerLocation.GouthanMine && playerObj != null)
		{
			playerObj.AwakeCollect();
			playerObj.GetComponent<SwitchEquipment>().SetVisibleWeapon(false);
			playerObj.GetComponent<SwitchEquipment>().SetVisibleShield(false);
		}

		// Only the PlayerControl path of OnStateEnter sets playerControl.
		if (playerControl == null)
			return;

		// Attack stays true when the state now current on this layer is tagged "attack".
		if (!animator.GetCurrentAnimatorStateInfo(layerIndex).IsTag("attack"))
			playerControl.Attack	= false;

		playerControl.m_bAttackButton	= false;
		playerControl.m_bAutoSkill		= true;
	}
}
