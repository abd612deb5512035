using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Needs a NavMeshAgent, an Animator and a CPlayerObject on the same GameObject, because Start
/// fetches all three with GetComponent and later code uses them without null checks.
/// </summary>
public class PlayerControl : MonoBehaviour, IAnimationEventControl
{
    /// <summary>
    /// Pairs a negative main-quest TargetContinentId with the flight mission behind an air portal
    /// place. EnterAirPortal compares the quest's target with it so that a quest still in progress
    /// can enter without the mission's admission check.
    /// </summary>
    private struct LinkedPlaceEntranceInfo
    {
        public int targetContinentId;
        public IFlightMission flightMission;

        public LinkedPlaceEntranceInfo(int nTargetContinentId, IFlightMission mission)
        {
            targetContinentId = nTargetContinentId;
            flightMission = mission;
        }
    }

    /// <summary>
    /// Current attack target transform. m_monsterObject or m_targetPlayer holds the component read
    /// from it when the target panel is opened.
    /// </summary>
    private Transform m_trnfTarget;
    private CMonsterObject m_monsterObject;
    private CPlayerObject m_targetPlayer;

    /// <summary>
    /// A monster target wins when both references are set. Returns null when neither is set.
    /// </summary>
    public CObject Target
    {
        get
        {
            if (m_monsterObject != null) return m_monsterObject;
            if (m_targetPlayer != null) return m_targetPlayer;
            return null;
        }
    }

    /// <summary>
    /// Returns the monster's InstanceId, or else the player's Id. Precondition: Target is non-null.
    /// </summary>
    public long TargetInstanceId
    {
        get
        {
            if (m_monsterObject != null)
                return m_monsterObject.InstanceId;
            return m_targetPlayer.Id;
        }
    }

    /// <summary>
    /// OnSkill sets this to the HeroSkillId, not the slot, of the skill being cast. SkillSequence
    /// looks the skill up again by this id.
    /// </summary>
    public int CastingSkillIndex { get; private set; }

    /// <summary>
    /// Search radius for FindTarget callers, squared before it is passed. AutoBattle sets it from
    /// the range setting (100 for 0 and 2, 15 for 1). Range setting 0 then overwrites it with the
    /// chosen skill's cast range or the attack range.
    /// </summary>
    private int m_nTargetDistance;
    /// <summary>
    /// Copy of the AutoBattleRangeId preference taken when auto-battle starts. MoveQuestMonster
    /// reuses it to reset m_nTargetDistance.
    /// </summary>
    private int m_nAutoBattleRangeType = 2;
    /// <summary>
    /// Where auto-battle was switched on. FindTarget centres its search here, not on the hero,
    /// while auto is on and the range setting is not 2.
    /// </summary>
    private Vector3 m_vcStartAutoBattlePosition;
    /// <summary>
    /// Asks for auto-battle to resume after a manual interruption. OnAutoBattle recomputes it each
    /// tick, StopAuto leaves the toggle and HUD alone while it is true, and StopManualMove restarts
    /// auto-battle from it.
    /// </summary>
    public bool m_bAutoBattle;
    /// <summary>
    /// Latched by the attack and skill buttons. While it is set, OnSkillEvent ignores presses,
    /// OnAutoBattle skips its tick and ManualMove neither moves nor stops. StopAuto clears it when
    /// auto-battle is not kept; HeroRevive and failed casts in OnSkill also clear it.
    /// </summary>
    public bool m_bAttackButton;
    public bool m_bAutoSkill = true;
    public bool m_bAutoAttack = true;
    /// <summary>
    /// Delay in seconds before StartAutoQuest restarts itself and before an NPC dialogue opens.
    /// </summary>
    private const float kWaitQuestTime = 0.5f;
    /// <summary>
    /// NPC whose talk trigger the hero stands in. OnTriggerEnter sets it only when that NPC reports
    /// QuestComplete, and OnTriggerExit clears it.
    /// </summary>
    private NPCControl m_npcControl;

    private bool m_bInCC;
    private bool m_bIsDead;
    /// <summary>
    /// True while auto-battle runs. AutoBattleCoroutine loops on it, and while it is set Update
    /// runs neither the auto-quest check nor manual movement.
    /// </summary>
    public bool m_bAuto;
    /// <summary>
    /// True while the NavMeshAgent follows an auto-move path; Update then calls AutoMove. The
    /// target-hunting coroutines end once it clears.
    /// </summary>
    public bool m_bAutoMove;
    /// <summary>
    /// Set by OnSkill when a skill trigger fires. Until the Attack setter, StopAuto or AutoMove
    /// clears it, it blocks further OnSkill calls and auto-battle ticks.
    /// </summary>
    public bool m_bUseSkill;
    /// <summary>
    /// Backing field of Attack. While it is true, OnSkill, OnAutoBattle, AutoMove, CheckAutoQuest
    /// and StartRidePet all back off, and the quest coroutines wait for it to clear.
    /// </summary>
    public bool m_bAttack;
    private bool m_bInDialogue;
    private bool m_bTempMovable = true;
    /// <summary>
    /// Set by UseBuffSkill and cleared by ResetBuffSkill. OnAutoBattle reads the buff flags on
    /// CPlayerObject, not these.
    /// </summary>
    private bool m_bAttackBuff;
    private bool m_bDefenceBuff;
    private bool m_bCriticalBuff;
    /// <summary>
    /// List slot id of the skill auto-battle has reserved, or -1 for none. While it is set,
    /// OnAutoBattle works only on that reservation. It drops the reservation and ends the tick when
    /// the skill is missing or ready; otherwise it swaps in a random ready skill if one exists.
    /// </summary>
    private int m_nAutoSkillIdx = -1;
    /// <summary>
    /// Skill slot pressed while the target was out of range. AutoMove casts it on arrival when
    /// auto-battle is off; OnSkill and StopAuto reset it to -1. While it is set,
    /// AutoMoveTargetCoroutine does not switch the HUD to auto-move.
    /// </summary>
    private int m_nRsvSkillIdx = -1;
    /// <summary>
    /// Whether the target HP panel is showing. OpenTargetUI and CloseTargetUI test it to skip
    /// repeat calls, so clearing it makes the next open go through.
    /// </summary>
    private bool m_bOpenTargetHp;
    private Transform m_trnfAutoTarget;
    private Transform m_trnfChar;
    /// <summary>
    /// Time.time of the last position packet. ManualMove and AutoMove each send at most one every
    /// 0.125 s.
    /// </summary>
    private float m_fmoveTime;
    private CJoyStick joystick;
    public Toggle m_toggleAuto;
    private NavMeshAgent m_nav;
    private Animator m_ani;
    private Character m_character;
    private CPlayerObject m_playerObject;
    public PlayerLocation m_location = PlayerLocation.Town;
    private GameUI m_gameUI;
    private InGame m_inGame;
    private Vector3 tempDest = Vector3.zero;
    /// <summary>
    /// Set while walking to or digging a mineral. Attacks, skills and joystick movement call
    /// StopDigging first.
    /// </summary>
    private bool m_bInDigging;
    /// <summary>
    /// Index into AccountHeroSkillList of the ultimate buff skill. Start sets it to 6 for
    /// CharacterId 11, 12 and 22, and to 0, meaning none, otherwise.
    /// </summary>
    private int m_nUltimateBuffSkillIdx;
    private Transform m_trnfMapOffset;
    /// <summary>
    /// Once set, AutoMove's single recursive retry for a goal on the current continent is used up.
    /// No shown code resets it.
    /// </summary>
    private bool _isFirst;
    private bool m_bIsAriQuest;
    /// <summary>
    /// Place id that InvokedOpenLoadingPanel enters after a forced flight. Values 1 to 5 each pick
    /// a different enter request.
    /// </summary>
    private int m_nForceMovePlaceId;

    #region 애니메이션 이벤트
    /// <summary>
    /// Attack-button handler. It turns off auto normal attacks and, if any auto mode runs, stops
    /// it. m_bAutoBattle is cleared first unless the MaintainAutoBattleId preference is 1; with
    /// that preference StopAuto keeps the toggle on and StopManualMove can later resume
    /// auto-battle.
    /// </summary>
    private void OnAttackEvent()
    {
        m_bAttackButton = true;
        m_bAutoAttack = false;
        if (m_bAuto || m_bAutoMove || m_character.AutoQuest)
        {
            if (PlayerPrefs.GetInt("MaintainAutoBattleId", 0) != 1)
            {
                m_bAutoBattle = false;
                StopAuto();
            }
            else
                StopAuto();
        }
        // Runs even when auto was just stopped, so one press both cancels auto and swings.
        OnAttack();
    }

    /// <summary>
    /// Skill-button handler for slots 0 to 3. It is ignored while another press is latched, and it
    /// returns under crowd control after setting the latch. With no target, or with a target during
    /// auto-battle, it casts at once if the skill is off cooldown. With a manual target it casts
    /// when in cast range or when the skill's abnormal state has BuffType 1. Otherwise it walks
    /// toward the target, and the slot stays reserved so AutoMove can cast on arrival.
    /// </summary>
    private void OnSkillEvent(int nIdx)
    {
        if (m_bAttackButton)
            return;

        m_bAttackButton = true;
        m_bAutoSkill = false;
        if (m_playerObject.bCC)
            return;

        var accountHeroSkill = m_character.GetAccountHeroSkillBySlotId(nIdx);
        // A skill press cancels auto modes. With MaintainAutoBattleId set to 1, auto stops only if
        // this skill is ready, so pressing a skill that is still cooling leaves auto running.
        if (m_bAuto || m_bAutoMove || m_character.AutoQuest)
        {
            if (PlayerPrefs.GetInt("MaintainAutoBattleId", 0) != 1)
            {
                m_bAutoBattle = false;
                StopAuto();
            }
            else if (accountHeroSkill.RemainCoolTime <= 0)
                StopAuto();
        }

        if (m_trnfTarget == null || (m_trnfTarget != null && m_bAutoBattle))
        {
            if (accountHeroSkill.RemainCoolTime > 0)
            {
                // Releases the latch so the button works again once the cooldown ends.
                m_bAttackButton = false;
                return;
            }
            OnSkill(nIdx);
        }
        else
        {
            // Stored before the range test. OnSkill resets it to -1 as soon as it is called, so
            // the reservation only outlives this call when the hero has to walk.
            m_nRsvSkillIdx = nIdx;
            if (Vector3.Distance(m_trnfChar.position, m_trnfTarget.position)
                <= accountHeroSkill.HeroSkill.CastRange)
            {
                // Casting from these branches needs gear 6 equipped; OnSkill checks the same gear
                // again.
                if (m_character.GetEquippedHeroGear(6) != null)
                    OnSkill(nIdx);
            }
            else if (accountHeroSkill.HeroSkill.AbnormalState != null &&
                     accountHeroSkill.HeroSkill.AbnormalState.BuffType == 1)
            {
                if (m_character.GetEquippedHeroGear(6) != null)
                    OnSkill(nIdx);
            }
            else
                AutoMoveTarget(m_character.ContinentId, m_trnfTarget.position, accountHeroSkill.HeroSkill.CastRange);
        }
    }

    /// <summary>
    /// Plays a normal attack and makes sure the hero has a target and faces it. Guards run in
    /// order: crowd control, the dead flag, then the Dead tag. It interrupts digging, collecting
    /// and riding and fires attack1. When the current target is missing or dead, it searches for
    /// the nearest mob within the attack range of gear 6, or of the class default when no gear is
    /// equipped. With no mob in range it closes the target panel and returns without turning.
    /// </summary>
    private void OnAttack()
    {
        if (m_playerObject.bCC)
            return;
        if (m_bIsDead)
            return;
        if (CompareTag("Dead"))
            return;

        if (m_bInDigging)
            StopDigging();
        if (m_bInCollecting)
            StopCollectingSmoke();
        if (Config.instance.SelectedPlayCharacter.IsRiding)
            EndRidePet();

        m_ani.SetTrigger("attack1");
        float fAttackRange = 0;
        // Cleared so the OpenTargetUI calls below are not skipped by the open-panel guard.
        m_bOpenTargetHp = false;
        if (m_character.GetEquippedHeroGear(6) == null)
            fAttackRange = Config.instance.DefaultCharacterList[m_character.ParentHeroId - 1].AttackRange;
        else
            fAttackRange = Config.instance.GearList.Find(a => a.GearId == m_character.GetEquippedHeroGear(6).GearId).AttackRange;

        if (m_trnfTarget == null || m_trnfTarget.CompareTag("Dead"))
        {
            // FindTarget expects a squared distance: an attack range of 3 is passed as 9.
            m_trnfTarget = FindTarget(Mathf.Pow(fAttackRange, 2));
            if (m_trnfTarget == null)
            {
                CloseTargetUI();
                return;
            }

            // Mobs carry CMonsterObject; anything else is read as a CPlayerObject. The panel gets
            // the account id for players and the instance id for mobs, with the other argument 0,
            // and UpdateTargetHpBar matches on the same ids.
            m_monsterObject = m_trnfTarget.GetComponent<CMonsterObject>();
            if (m_monsterObject == null)
            {
                m_targetPlayer = m_trnfTarget.GetComponent<CPlayerObject>();
                var hero = m_targetPlayer.AccountHeroData;
                OpenTargetUI(hero.AccountHeroId, 0, hero.Name, hero.TotalLevel, hero.MaxHp, hero.HpBar);
            }
            else
            {
                var mob = m_monsterObject.MobData;
                OpenTargetUI(0, mob.InstanceId, mob.Name, mob.Level, mob.MaxHP, mob.HpBar);
            }
        }
        else if (!m_bOpenTargetHp)
        {
            // A live target whose panel is closed gets the panel back; mob data is read fresh from
            // monsterDataManager by instance id, not from the component.
            m_monsterObject = m_trnfTarget.GetComponent<CMonsterObject>();
            if (m_monsterObject == null)
            {
                m_targetPlayer = m_trnfTarget.GetComponent<CPlayerObject>();
                var hero = m_targetPlayer.AccountHeroData;
                OpenTargetUI(hero.AccountHeroId, 0, hero.Name, hero.TotalLevel, hero.MaxHp, hero.HpBar);
            }
            else
            {
                Mob mob = InGameController.Inst.monsterDataManager[m_monsterObject.MobData.InstanceId];
                OpenTargetUI(0, mob.InstanceId, mob.Name, mob.Level, mob.MaxHP, mob.HpBar);
            }
        }

        // Flattens the look point to the hero's height so LookAt only turns the hero about the
        // vertical axis and never tilts it.
        Vector3 lookPosition = m_trnfTarget.position;
        lookPosition.y = m_trnfChar.position.y;
        m_trnfChar.LookAt(lookPosition);
    }

    /// <summary>
    /// fDistance is already squared. During auto-battle with range setting 0 or 1, the search
    /// centres on the spot where auto started, which keeps the hero near that spot; otherwise it
    /// centres on the hero. nTargetId 0 accepts any monster.
    /// </summary>
    private Transform FindTarget(float fDistance, int nTargetId = 0)
    {
        int nRangeType = PlayerPrefs.GetInt("AutoBattleRangeId", 2);
        if (m_bAuto && nRangeType != 2)
            return FindTarget(fDistance, m_vcStartAutoBattlePosition, nTargetId);

        return FindTarget(fDistance, m_trnfChar.position, nTargetId);
    }

    /// <summary>
    /// Returns the nearest collider on the Mob layer that also carries the Mob tag and is not this
    /// object. The same value sets the overlap radius and the starting best squared distance, and
    /// each closer hit lowers that bar, so the loop ends holding the minimum. A non-zero nTargetId
    /// skips monsters whose MonsterId differs; colliders without CMonsterObject pass that filter.
    /// Returns null when nothing qualifies.
    /// </summary>
    private Transform FindTarget(float fDistance, Vector3 centerPosition, int nTargetId = 0)
    {
        int layer = LayerMask.NameToLayer("Mob");
        Collider[] cols = Physics.OverlapSphere(centerPosition, fDistance, 1 << layer);
        Transform nearest = null;
        for (int i = 0; i < cols.Length; i++)
        {
            CMonsterObject monster = cols[i].GetComponent<CMonsterObject>();
            if (nTargetId != 0 && monster != null && nTargetId != monster.MobData.MonsterId)
                continue;

            if (!cols[i].CompareTag("Mob") || cols[i].transform == transform)
                continue;

            float sqrDistance = Vector3.SqrMagnitude(centerPosition - cols[i].transform.position);
            // Example: with fDistance 9, hits at squared distances 4 and then 7 keep the first,
            // because after it the bar is 4.
            if (sqrDistance < fDistance)
            {
                fDistance = sqrDistance;
                nearest = cols[i].transform;
            }
        }
        return nearest;
    }

    /// <summary>
    /// Switches auto-battle on or off. Turning it off clears m_bAutoBattle even when a guard below
    /// returns early. Turning it on is refused under crowd control, on first play, or while the UI
    /// blocks movement. When on, it records the start position and range type, sets
    /// m_nTargetDistance, clears animator triggers, stops manual motion unless an auto-move runs,
    /// and starts the battle loop.
    /// </summary>
    public void AutoBattle(bool bAuto)
    {
        if (!bAuto)
            m_bAutoBattle = false;

        if (m_playerObject.bCC)
            return;
        if (Config.instance.SelectedPlayCharacter.IsFirstPlay)
            return;
        if (m_gameUI.IsMovable == false)
            return;

        if (m_bUseSkill)
            m_bUseSkill = false;

        if (bAuto)
        {
            m_playerObject.SetHUDAutoBattle();
            m_bAuto = true;
            m_nAutoBattleRangeType = PlayerPrefs.GetInt("AutoBattleRangeId", 2);
            m_vcStartAutoBattlePosition = transform.position;
            switch (m_nAutoBattleRangeType)
            {
                case 0:
                    m_nTargetDistance = 100;
                    break;
                case 1:
                    m_nTargetDistance = 15;
                    break;
                case 2:
                    m_nTargetDistance = 100;
                    break;
            }
            ResetAllAnimatorParameter();
            if (!m_bAutoMove)
                StopManualMove();
            // Started by name so that StopAuto, StopAutoBattle and OnAutoBattle's quest branch can
            // end it with StopCoroutine by the same name.
            StartCoroutine("AutoBattleCoroutine");
            m_inGame.FollowBackCamera(false);
        }
        else
            StopAuto();
    }

    /// <summary>
    /// One auto-battle tick. It backs off while attacking, auto-moving, crowd-controlled, casting,
    /// latched, or while an attack, move or dead animation plays, and joystick input cancels auto.
    /// It first keeps chasing a reserved skill, ends when an auto quest is complete, and replaces a
    /// dead target. It then tries the class buff, the ultimate buff, a random ready skill in range,
    /// and last a normal attack. Targets out of reach are approached with AutoMoveTarget unless the
    /// range setting is 0.
    /// </summary>
    private void OnAutoBattle()
    {
        // Recomputed every tick: true only with MaintainAutoBattleId 1 and no quest auto mode, so
        // StopAuto calls during plain auto-battle keep the toggle on.
        m_bAutoBattle = PlayerPrefs.GetInt("MaintainAutoBattleId", 0) == 1 && !m_character.AutoQuest
            && !m_character.AutoDailyQuest && !m_character.AutoSuppressionQuest;

        if (m_bAttack || m_bAutoMove || m_playerObject.bCC || m_bUseSkill)
            return;
        if (m_bAttackButton)
            return;

        if (joystick.Move)
        {
            CloseTargetUI();
            m_bUseSkill = false;
            m_bOpenTargetHp = false;
            StopAuto();
            return;
        }

        // With FieldPvpModeId 0 or 4 and no hero attacking us, a player target is swapped for the
        // nearest mob.
        int nFieldPvpMode = PlayerPrefs.GetInt("FieldPvpModeId", 0);
        if (!m_playerObject.m_bIsAttackByHero && (nFieldPvpMode == 0 || nFieldPvpMode == 4))
        {
            if (m_trnfTarget != null && m_trnfTarget.CompareTag("Player"))
                m_trnfTarget = FindTarget(Mathf.Pow(m_nTargetDistance, 2));
        }

        // Layer 0 tag check: a new action never cuts off an attack, move or death animation
        // already playing.
        AnimatorStateInfo stateInfo = m_ani.GetCurrentAnimatorStateInfo(0);
        if (stateInfo.IsTag("attack") || stateInfo.IsTag("Move") || stateInfo.IsTag("Dead"))
            return;

        // With the auto-quest base setting off and the main quest's kill count reached, hides the
        // quest border and, for Tradition 0, shows the quest arrow.
        if (!Config.instance.GameConfig.AutoQuestBaseSetting && m_character.MainQuest != null &&
            m_character.MainQuest.MonsterKilledCount >= Config.instance.SelectedPlayCharacter.MainQuest.MonsterCount)
        {
            m_gameUI.SetVisibleMainQuestBorder(false);
            if (Config.instance.SelectedPlayCharacter.Tradition == 0)
                m_gameUI.SetVisibleMainQuestArrow(true);
        }

        if (m_nAutoSkillIdx != -1)
        {
            AccountHeroSkill reservedSkill = m_character.GetAccountHeroSkillBySlotId(m_nAutoSkillIdx);
            if (reservedSkill == null || reservedSkill.RemainCoolTime <= 0)
            {
                m_nAutoSkillIdx = -1;
                return;
            }

            List<int> enableList = EnableSkillIndex();
            if (enableList.Count != 0)
            {
                // enableList holds indices into AccountHeroSkillList, not slot ids, so the index
                // is mapped back through the list.
                reservedSkill = m_character.AccountHeroSkillList[enableList[UnityEngine.Random.Range(0, enableList.Count)]];
                m_nAutoSkillIdx = reservedSkill.SlotId;
            }

            // Range setting 0 narrows the search to the skill's cast range: a CastRange of 8
            // searches a squared distance of 64.
            if (PlayerPrefs.GetInt("AutoBattleRangeId", 2) == 0)
                m_nTargetDistance = (int)reservedSkill.HeroSkill.CastRange;

            if (m_trnfTarget == null || m_trnfTarget.CompareTag("Dead"))
                m_trnfTarget = FindTarget(Mathf.Pow(m_nTargetDistance, 2));
            if (m_trnfTarget == null)
                return;

            // Distances are compared in the XZ plane only, so height differences alone never put
            // the target out of reach.
            Vector3 charPosXZ = new Vector3(m_trnfChar.position.x, 0, m_trnfChar.position.z);
            Vector3 targetPosXZ = new Vector3(m_trnfTarget.position.x, 0, m_trnfTarget.position.z);
            // The reserved-skill branch measures against HeroSkill.Range; the fresh-pick branch
            // below uses CastRange.
            if ((charPosXZ - targetPosXZ).sqrMagnitude <= Mathf.Pow(reservedSkill.HeroSkill.Range, 2))
            {
                if (m_character.GetEquippedHeroGear(6) != null)
                    OnSkill(reservedSkill.SlotId);
            }
            else if (m_playerObject.m_bIsAttackByHero && m_trnfTarget != null &&
                     m_trnfTarget.gameObject.name == m_playerObject.m_nAttackerId.ToString() &&
                     Vector3.Distance(m_trnfChar.position, m_trnfTarget.position) >= Config.instance.GameConfig.AutoCounterAttackTraceDistance)
            {
                InGameController.Inst.SendCounterAttackTraceTargetClear();
                m_playerObject.m_bIsAttackByHero = false;
                StopAuto();
            }
            else if (PlayerPrefs.GetInt("AutoBattleRangeId", 2) != 0)
                AutoMoveTarget(m_character.ContinentId, m_trnfTarget.position, reservedSkill.HeroSkill.CastRange);
            return;
        }

        // An auto quest whose objective is met under AutoQuestBaseSetting ends auto-battle here
        // without StopAuto, so the quest flags and the toggle stay as they are.
        if (m_character.AutoQuest && CompleteQuest() && Config.instance.GameConfig.AutoQuestBaseSetting)
        {
            m_nav.stoppingDistance = 0;
            ResetAllAnimatorParameter();
            StopCoroutine("AutoBattleCoroutine");
            m_bAuto = false;
            return;
        }

        if (m_trnfTarget == null)
            ResetAllAnimatorParameter();

        // Dead target: the nearest live mob takes its place and the panel is reopened for it; a
        // panel already flagged open is left as it is.
        if (m_trnfTarget != null && m_trnfTarget.CompareTag("Dead"))
        {
            m_trnfTarget = FindTarget(Mathf.Pow(m_nTargetDistance, 2));
            if (m_trnfTarget != null)
            {
                m_monsterObject = m_trnfTarget.GetComponent<CMonsterObject>();
                if (m_monsterObject == null)
                {
                    m_targetPlayer = m_trnfTarget.GetComponent<CPlayerObject>();
                    var hero = m_targetPlayer.AccountHeroData;
                    OpenTargetUI(hero.AccountHeroId, 0, hero.Name, hero.TotalLevel, hero.MaxHp, hero.HpBar);
                }
                else
                {
                    var mob = m_monsterObject.MobData;
                    OpenTargetUI(0, mob.InstanceId, mob.Name, mob.Level, mob.MaxHP, mob.HpBar);
                }
            }
            ResetAllAnimatorParameter();
        }

        List<int> enableSkills = EnableSkillIndex();
        bool bActed = false;
        if (enableSkills.Count != 0)
        {
            AccountHeroSkill skill = m_character.AccountHeroSkillList[enableSkills[UnityEngine.Random.Range(0, enableSkills.Count)]];
            m_nAutoSkillIdx = skill.SlotId;
            if (PlayerPrefs.GetInt("AutoBattleRangeId", 2) == 0)
                m_nTargetDistance = (int)skill.HeroSkill.CastRange;

            if (m_trnfTarget == null || m_trnfTarget.CompareTag("Dead"))
                m_trnfTarget = FindTarget(Mathf.Pow(m_nTargetDistance, 2));

            if (m_trnfTarget != null)
            {
                // List index 4 serves as the class buff skill, the same entry OnSkill picks for a
                // buff with nSlotIdx 0.
                AccountHeroSkill buffSkill = m_character.AccountHeroSkillList[4];
                AccountHeroSkill ultimateBuffSkill = null;
                if (m_nUltimateBuffSkillIdx != 0)
                    ultimateBuffSkill = m_character.AccountHeroSkillList[m_nUltimateBuffSkillIdx];

                bool bBuffActive = false;
                bool bUltimateBuffActive = false;
                // Which CPlayerObject flag shows the buff running depends on ParentHeroId 1, 2 or
                // 3. Other ids leave it false, so the buff is recast whenever it is castable.
                switch (m_character.ParentHeroId)
                {
                    case 1:
                        bBuffActive = m_playerObject.m_bDefenceBuff;
                        break;
                    case 2:
                        bBuffActive = m_playerObject.m_bCriticalBuff;
                        break;
                    case 3:
                        bBuffActive = m_playerObject.m_bAttackBuff;
                        break;
                }
                // Same idea for the ultimate buff, keyed by CharacterId 11, 12 or 22.
                switch (m_character.CharacterId)
                {
                    case 11:
                        bUltimateBuffActive = m_playerObject.m_bCriticalBuff2;
                        break;
                    case 12:
                        bUltimateBuffActive = m_playerObject.m_bAttackBuff2;
                        break;
                    case 22:
                        bUltimateBuffActive = m_playerObject.m_bRecoveryIncreaseBuff;
                        break;
                }
                // A zero AbnormalStateDurationTime counts as not active, so the buff is cast again
                // even if the flag is still up.
                if (buffSkill.AbnormalStateDurationTime == 0)
                    bBuffActive = false;
                if (ultimateBuffSkill != null && ultimateBuffSkill.AbnormalStateDurationTime == 0)
                    bUltimateBuffActive = false;

                Vector3 charPosXZ = new Vector3(m_trnfChar.position.x, 0, m_trnfChar.position.z);
                Vector3 targetPosXZ = new Vector3(m_trnfTarget.position.x, 0, m_trnfTarget.position.z);
                float sqrDistance = (charPosXZ - targetPosXZ).sqrMagnitude;

                // Priority: class buff, then ultimate buff, then the random skill if it is within
                // cast range. The ultimate buff also needs ultimate gear in slot 6 and every
                // non-ultimate skill at RequiredAllSkillLevel. AutoBuffSkillId defaults to 1,
                // which lets both buff branches run.
                if (buffSkill != null && !bBuffActive && buffSkill.IsOpened &&
                    PlayerPrefs.GetInt("AutoBuffSkillId", 1) == 1 && buffSkill.RemainCoolTime == 0)
                {
                    m_nAutoSkillIdx = buffSkill.SlotId;
                    // With bBuff true OnSkill takes the skill from list index 4, not from the slot
                    // lookup.
                    bActed = OnSkill(buffSkill.SlotId, 4, true);
                }
                else if (ultimateBuffSkill != null && !bUltimateBuffActive && ultimateBuffSkill.IsOpened &&
                         PlayerPrefs.GetInt("AutoBuffSkillId", 1) == 1 && ultimateBuffSkill.RemainCoolTime == 0 &&
                         m_character.GetEquippedHeroGear(6) != null &&
                         Config.instance.GearList.Find(a => a.GearId == m_character.GetEquippedHeroGear(6).GearId).IsUltimateGear &&
                         CheckRequiredAllSkillLevel(ultimateBuffSkill.HeroSkill))
                {
                    m_nAutoSkillIdx = ultimateBuffSkill.SlotId;
                    bActed = OnSkill(ultimateBuffSkill.SlotId, m_nUltimateBuffSkillIdx, true);
                }
                else if (sqrDistance <= Mathf.Pow(skill.HeroSkill.CastRange, 2))
                {
                    if (m_character.GetEquippedHeroGear(6) != null)
                        bActed = OnSkill(skill.SlotId);
                }
                else if (m_playerObject.m_bIsAttackByHero &&
                         m_trnfTarget.gameObject.name == m_playerObject.m_nAttackerId.ToString() &&
                         sqrDistance >= Mathf.Pow(Config.instance.GameConfig.AutoCounterAttackTraceDistance, 2))
                {
                    InGameController.Inst.SendCounterAttackTraceTargetClear();
                    m_playerObject.m_bIsAttackByHero = false;
                    StopAuto();
                }
                else if (PlayerPrefs.GetInt("AutoBattleRangeId", 2) != 0)
                {
                    // Skills whose abnormal state has BuffType 1 are cast from any distance
                    // instead of walking.
                    if (skill.HeroSkill.AbnormalState != null && skill.HeroSkill.AbnormalState.BuffType == 1)
                    {
                        if (m_character.GetEquippedHeroGear(6) != null)
                            bActed = OnSkill(skill.SlotId);
                    }
                    else
                    {
                        AutoMoveTarget(m_character.ContinentId, m_trnfTarget.position, skill.HeroSkill.CastRange);
                        // Counted as acted so the normal-attack fallback below does not issue a
                        // second move in the same tick.
                        bActed = true;
                    }
                }
            }
        }

        // Fallback normal attack, with the same attack-range rule as OnAttack.
        if (!bActed)
        {
            float fAttackRange = 0;
            if (m_character.GetEquippedHeroGear(6) == null)
                fAttackRange = Config.instance.DefaultCharacterList[m_character.ParentHeroId - 1].AttackRange;
            else
                fAttackRange = Config.instance.GearList.Find(a => a.GearId == m_character.GetEquippedHeroGear(6).GearId).AttackRange;

            if (PlayerPrefs.GetInt("AutoBattleRangeId", 2) == 0)
                m_nTargetDistance = (int)fAttackRange;

            if (m_trnfTarget == null || m_trnfTarget.CompareTag("Dead"))
                m_trnfTarget = FindTarget(Mathf.Pow(m_nTargetDistance, 2));

            if (m_trnfTarget != null)
            {
                Vector3 charPosXZ = new Vector3(m_trnfChar.position.x, 0, m_trnfChar.position.z);
                Vector3 targetPosXZ = new Vector3(m_trnfTarget.position.x, 0, m_trnfTarget.position.z);
                float sqrDistance = (charPosXZ - targetPosXZ).sqrMagnitude;
                // Squared XZ distance against the squared range: with range 3 and the target 2.5
                // units away, 6.25 <= 9, so it attacks.
                if (sqrDistance <= Mathf.Pow(fAttackRange, 2))
                    OnAttack();
                else if (m_playerObject.m_bIsAttackByHero &&
                         m_trnfTarget.gameObject.name == m_playerObject.m_nAttackerId.ToString() &&
                         sqrDistance >= Mathf.Pow(Config.instance.GameConfig.AutoCounterAttackTraceDistance, 2))
                {
                    InGameController.Inst.SendCounterAttackTraceTargetClear();
                    m_playerObject.m_bIsAttackByHero = false;
                    StopAuto();
                }
                else if (PlayerPrefs.GetInt("AutoBattleRangeId", 2) != 0)
                    AutoMoveTarget(m_character.ContinentId, m_trnfTarget.position, fAttackRange);
            }
        }
    }

    /// <summary>
    /// Acts only during auto-battle. It drops any target not named after m_nAttackerId. When
    /// AutoCounterAttackId is 1 (the default) and a hero attacked us, it targets the object found
    /// by that id string.
    /// </summary>
    public void CounterAttackTraceTargetSetting()
    {
        if (!m_bAuto)
            return;

        Debug.Log("AttackTraceTargetDistance ::: " + Config.instance.GameConfig.AutoCounterAttackTraceDistance);
        string attackerName = m_playerObject.m_nAttackerId.ToString();
        if (m_trnfTarget != null && m_trnfTarget.gameObject.name != attackerName)
            m_trnfTarget = null;

        if (PlayerPrefs.GetInt("AutoCounterAttackId", 1) == 1 && m_playerObject.m_bIsAttackByHero)
        {
            if (m_trnfTarget == null || (m_trnfTarget != null && m_trnfTarget.gameObject.name != attackerName))
                m_trnfTarget = GameObject.Find(attackerName).transform;
        }
    }

    /// <summary>
    /// Tries to cast the skill in slot nSkillIdx, or with bBuff the list entry at nSlotIdx (4 when
    /// nSlotIdx is 0). It returns true once the animation trigger fires, even when no target is
    /// found. It returns false when the hero is dead or busy, the skill is missing or open in the
    /// description popup, on cooldown, gear 6 is missing or not wearable, or the level is too low.
    /// On success it sets m_bUseSkill, calls ResetHeroSkill, passes the skill to
    /// CPlayerObject.SummonSkill, refreshes FP, and finds a target in cast range and faces it.
    /// </summary>
    private bool OnSkill(int nSkillIdx, int nSlotIdx = 0, bool bBuff = false)
    {
        // Every attempt clears the walk-then-cast reservation, including attempts that fail below.
        m_nRsvSkillIdx = -1;
        if (m_bIsDead || m_bAttack || m_bUseSkill)
            return false;
        if (CompareTag("Dead"))
            return false;

        if (m_bInDigging)
            StopDigging();
        if (m_bInCollecting)
            StopCollectingSmoke();
        EndRidePet();

        AccountHeroSkill accountHeroSkill = m_character.GetAccountHeroSkillBySlotId(nSkillIdx);
        if (bBuff)
        {
            if (nSlotIdx == 0)
                accountHeroSkill = m_character.AccountHeroSkillList[4];
            else
                accountHeroSkill = m_character.AccountHeroSkillList[nSlotIdx];
        }
        if (accountHeroSkill == null)
            return false;

        // When the description popup shows this slot, the press only picks a new random auto
        // skill, or none, and does not cast.
        if (m_gameUI.SkillPopup.gameObject.activeSelf && m_gameUI.DesIdx == nSkillIdx)
        {
            List<int> enableSkills = EnableSkillIndex();
            if (enableSkills.Count != 0)
                m_nAutoSkillIdx = m_character.AccountHeroSkillList[enableSkills[UnityEngine.Random.Range(0, enableSkills.Count)]].SlotId;
            else
                m_nAutoSkillIdx = -1;
            return false;
        }

        HeroGear weapon = m_character.GetEquippedHeroGear(6);
        bool bWearable = true;
        if (weapon != null)
            bWearable = m_character.IsWearable(weapon);

        // A failed check releases the button latch so the player can retry.
        if (accountHeroSkill.RemainCoolTime > 0 || weapon == null ||
            m_character.TotalLevel < accountHeroSkill.HeroSkill.RequiredHeroLevel || !bWearable)
        {
            m_bAttackButton = false;
            return false;
        }

        // The animator trigger runs from skill1 to skill10: the id modulo 5, with 0 mapped to 5,
        // plus 5 for ids of 100 and up. Example: id 103 gives 3 + 5, so skill8; id 10 gives 0,
        // then 5, so skill5.
        CastingSkillIndex = accountHeroSkill.HeroSkillId;
        int nAniIdx = accountHeroSkill.HeroSkillId % 5;
        if (nAniIdx == 0)
            nAniIdx = 5;
        if (accountHeroSkill.HeroSkillId >= 100)
            nAniIdx += 5;

        m_ani.SetTrigger("skill" + nAniIdx);
        m_bUseSkill = true;
        accountHeroSkill.ResetHeroSkill();
        m_playerObject.SummonSkill = accountHeroSkill.HeroSkill;
        m_gameUI.SetFP();
        m_bOpenTargetHp = false;

        if (m_trnfTarget == null || m_trnfTarget.CompareTag("Dead"))
        {
            m_trnfTarget = FindTarget(Mathf.Pow(accountHeroSkill.HeroSkill.CastRange, 2));
            if (m_trnfTarget == null)
            {
                CloseTargetUI();
                return true;
            }

            m_monsterObject = m_trnfTarget.GetComponent<CMonsterObject>();
            if (m_monsterObject == null)
            {
                m_targetPlayer = m_trnfTarget.GetComponent<CPlayerObject>();
                var hero = m_targetPlayer.AccountHeroData;
                OpenTargetUI(hero.AccountHeroId, 0, hero.Name, hero.TotalLevel, hero.MaxHp, hero.HpBar);
            }
            else
            {
                var mob = m_monsterObject.MobData;
                OpenTargetUI(0, mob.InstanceId, mob.Name, mob.Level, mob.MaxHP, mob.HpBar);
            }
        }
        else if (!m_bOpenTargetHp)
        {
            m_monsterObject = m_trnfTarget.GetComponent<CMonsterObject>();
            if (m_monsterObject != null)
            {
                Mob mob = InGameController.Inst.monsterDataManager[m_monsterObject.MobData.InstanceId];
                OpenTargetUI(0, mob.InstanceId, mob.Name, mob.Level, mob.MaxHP, mob.HpBar);
            }
            else
            {
                m_targetPlayer = m_trnfTarget.GetComponent<CPlayerObject>();
                var hero = m_targetPlayer.AccountHeroData;
                OpenTargetUI(hero.AccountHeroId, 0, hero.Name, hero.TotalLevel, hero.MaxHp, hero.HpBar);
            }
            m_bOpenTargetHp = true;
        }

        Vector3 lookPosition = m_trnfTarget.position;
        lookPosition.y = m_trnfChar.position.y;
        m_trnfChar.LookAt(lookPosition);
        return true;
    }

    /// <summary>
    /// Spawns a temporary GameObject for the skill in CastingSkillIndex and destroys it after 3 s.
    /// AnchorType 1 places it on the hero with the hero's facing. AnchorType 2 places it on the
    /// target; with no target it goes Range units ahead for SkillType 2, and SkillType 3 is
    /// abandoned. SkillType 1 gets nothing more; other types get a Rigidbody without gravity and a
    /// CSkillObject set up with the caster's account id and the skill.
    /// </summary>
    public void SkillSequence()
    {
        AccountHeroSkill accountHeroSkill = m_character.AccountHeroSkillList.Find(a => a.HeroSkillId == CastingSkillIndex);
        HeroSkill heroSkill = accountHeroSkill.HeroSkill;
        GameObject skillObject = new GameObject();
        if (heroSkill.AnchorType == 1)
        {
            skillObject.transform.position = transform.position;
            skillObject.transform.rotation = transform.rotation;
        }
        else if (heroSkill.AnchorType == 2)
        {
            Debug.Log("Skill Type : " + heroSkill.SkillType);
            if (m_trnfTarget != null)
                skillObject.transform.position = m_trnfTarget.position;
            else if (heroSkill.SkillType == 2)
                skillObject.transform.position = transform.position + transform.forward * heroSkill.Range;
            else if (heroSkill.SkillType == 3)
            {
                Debug.Log("Skill Type : " + heroSkill.SkillType);
                Destroy(skillObject, 3f);
                return;
            }
            skillObject.transform.rotation = transform.rotation;
        }
        Destroy(skillObject, 3f);

        if (heroSkill.SkillType == 1)
            return;

        skillObject.AddComponent<Rigidbody>().useGravity = false;
        skillObject.AddComponent<CSkillObject>().Init(m_playerObject.AccountHeroData.AccountHeroId, heroSkill, CastingSkillIndex, true);
    }

    /// <summary>
    /// Applies an HP update to the target panel. lnInstanceId must match the current monster's
    /// instance id, or the account hero id for a player target. An id of 0 matches either and, like
    /// bIsDie, closes the panel. A player target that died or was cleared also loses its references
    /// here; a monster target keeps them.
    /// </summary>
    public void UpdateTargetHpBar(bool bIsDie, int nHp, long lnInstanceId)
    {
        if (m_monsterObject != null)
        {
            if (lnInstanceId != m_monsterObject.MobData.InstanceId && lnInstanceId != 0)
                return;

            if (bIsDie || lnInstanceId == 0)
            {
                m_gameUI.CloseTargetInfo();
                m_bOpenTargetHp = false;
            }
            else
                m_gameUI.UpdateTargetHp(0, lnInstanceId, m_monsterObject.MobData.Level, nHp, m_monsterObject.MobData.MaxHP);
        }
        else if (m_targetPlayer != null)
        {
            var hero = m_targetPlayer.AccountHeroData;
            // Player ids are compared after casting lnInstanceId to int.
            if ((int)lnInstanceId != hero.AccountHeroId && lnInstanceId != 0)
                return;

            if (bIsDie || lnInstanceId == 0)
            {
                m_gameUI.CloseTargetInfo();
                m_bOpenTargetHp = false;
                m_trnfTarget = null;
                m_targetPlayer = null;
            }
            else
            {
                m_gameUI.UpdateTargetHp(hero.AccountHeroId, 0, hero.TotalLevel, nHp, hero.MaxHp);
                m_gameUI.UpdateTargetPlayerHp(hero.TotalLevel, nHp, hero.MaxHp);
            }
        }
    }

    /// <summary>
    /// Lists the indices in AccountHeroSkillList of skills auto-battle may pick, and is empty
    /// without gear 6. Ultimate skills also need ultimate gear and every other skill at
    /// RequiredAllSkillLevel. A skill qualifies when it has a slot other than -1, is off cooldown
    /// and opened, its HeroSkillId is neither a multiple of 5 nor 102, 202 or 302, and it is not
    /// shown in an open description popup. Example: ids 101, 105 and 102 yield only 101's index.
    /// </summary>
    private List<int> EnableSkillIndex()
    {
        List<int> enableList = new List<int>();
        HeroGear heroGear = m_character.GetEquippedHeroGear(6);
        if (heroGear == null)
            return enableList;

        List<AccountHeroSkill> skillList = m_character.AccountHeroSkillList;
        for (int i = 0; i < skillList.Count; i++)
        {
            AccountHeroSkill skill = skillList[i];
            if (skill.HeroSkill.IsUltimateSkill &&
                (!Config.instance.GearList.Find(a => a.GearId == heroGear.GearId).IsUltimateGear || !CheckRequiredAllSkillLevel(skill.HeroSkill)))
                continue;

            if (skill.SlotId != -1 && skill.RemainCoolTime <= 0 && skill.IsOpened && skill.HeroSkillId % 5 != 0 &&
                skill.HeroSkillId != 102 && skill.HeroSkillId != 202 && skill.HeroSkillId != 302)
            {
                if (skill.SlotId != m_gameUI.DesIdx || !m_gameUI.SkillPopup.gameObject.activeSelf)
                    enableList.Add(i);
            }
        }
        return enableList;
    }

    /// <summary>
    /// True when every non-ultimate skill's Level is at least heroSkill.RequiredAllSkillLevel.
    /// Ultimate skills are skipped, and an empty list passes.
    /// </summary>
    public bool CheckRequiredAllSkillLevel(HeroSkill heroSkill)
    {
        for (int i = 0; i < m_character.AccountHeroSkillList.Count; i++)
        {
            AccountHeroSkill skill = m_character.AccountHeroSkillList[i];
            if (skill.HeroSkill.IsUltimateSkill)
                continue;
            if (skill.Level < heroSkill.RequiredAllSkillLevel)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Clears every pending trigger so a queued attack or skill cannot fire after a state change.
    /// Bools such as run, dig and dead are left alone.
    /// </summary>
    private void ResetAllAnimatorParameter()
    {
        for (int i = 0; i < m_ani.parameterCount; i++)
        {
            if (m_ani.parameters[i].type == AnimatorControllerParameterType.Trigger)
                m_ani.ResetTrigger(m_ani.parameters[i].name);
        }
    }

    /// <summary>
    /// Opens only when the flag is clear. Callers clear m_bOpenTargetHp first when the panel must
    /// show a new target.
    /// </summary>
    public void OpenTargetUI(int nAccountId, long lnInstanceId, string sName, int nLvl, int nMaxHp, int nCurHp)
    {
        if (m_bOpenTargetHp)
            return;

        m_gameUI.OpenTargetInfo(nAccountId, lnInstanceId, sName, nLvl, nMaxHp, nCurHp);
        m_bOpenTargetHp = true;
    }

    public void CloseTargetUI()
    {
        if (!m_bOpenTargetHp)
            return;

        m_gameUI.CloseTargetInfo();
        m_bOpenTargetHp = false;
    }

    public void AttackEvent(int nIdx)
    {
    }

    public void SkillEvent(int nIdx)
    {
    }
    #endregion

    #region 구현부
    public bool IsAutoAttack
    {
        get { return m_bAuto; }
    }
    public bool IsAutoMove
    {
        get { return m_bAutoMove; }
    }

    /// <summary>
    /// StartRidePet sets this while a ride request is pending, and Start resets it. While it is set
    /// StartRidePet returns 4.
    /// </summary>
    public bool IsRidingSequence { get; set; } = false;
    /// <summary>
    /// Fly sets this once a takeoff or landing request is committed. While it is true Fly returns 8
    /// and StopAuto keeps the nav path.
    /// </summary>
    public bool IsFlyingSequence { get; set; } = false;
    public bool IsFlyCasting { get; set; } = false;
    /// <summary>
    /// Snapshots that the Dead setter takes so SetAutoBeforeDead can resume the same mode after
    /// revival.
    /// </summary>
    public bool IsAutoBeforeDead { get; set; } = false;
    public bool IsAutoQuestBeforeDead { get; set; } = false;
    public bool IsAutoDailyQuestBeforeDead { get; set; } = false;
    public bool IsAutoSuppressionQuestBeforeDead { get; set; } = false;

    /// <summary>
    /// Setting true zeroes HP and records every auto state before StopAuto clears it. It plays the
    /// dead animation and retags the object Dead, a tag that OnAttack, OnSkill and Update all test.
    /// It also puts collecting to sleep in the mine, strips goods buffs and buff skills, refreshes
    /// the buff UI and drops the target. Setting false only clears the flag.
    /// </summary>
    public bool Dead
    {
        get
        {
            return m_bIsDead;
        }
        set
        {
            m_bIsDead = value;
            if (m_bIsDead)
            {
                m_character.Hp = 0;
                m_character.HpBar = 0;
                // Must come before StopAuto, which turns the toggle off and clears every quest
                // auto flag.
                IsAutoBeforeDead = m_toggleAuto.isOn;
                IsAutoQuestBeforeDead = m_character.AutoQuest;
                IsAutoDailyQuestBeforeDead = m_character.AutoDailyQuest;
                IsAutoSuppressionQuestBeforeDead = m_character.AutoSuppressionQuest;
                StopAuto();
                m_ani.SetBool("dead", true);
                tag = "Dead";
                if (m_location == PlayerLocation.GouthanMine)
                {
                    m_playerObject.SleepCollect();
                }
                Config.instance.SelectedPlayCharacter.ClearGoodsBuffs();
                Config.instance.SelectedPlayCharacter.RemoveBuff();
                m_playerObject.ResetBuffSkill();
                ResetBuffSkill();
                m_gameUI.UpdateBuffs();
                m_trnfTarget = null;
            }
        }
    }

    /// <summary>
    /// Resumes the auto mode recorded at death, in this order: main quest, daily quest, suppression
    /// quest, then plain auto-battle. The quest coroutines receive GameUI.IsTeleport to choose
    /// between teleporting and walking.
    /// </summary>
    public void SetAutoBeforeDead()
    {
        if (IsAutoQuestBeforeDead)
            StartCoroutine("StartAutoQuest");
        else if (IsAutoDailyQuestBeforeDead)
            StartCoroutine("StartAutoDailyQuest", m_gameUI.IsTeleport);
        else if (IsAutoSuppressionQuestBeforeDead)
            StartCoroutine("StartAutoSuppressionQuest", m_gameUI.IsTeleport);
        else
        {
            m_toggleAuto.isOn = IsAutoBeforeDead;
            AutoBattle(m_toggleAuto.isOn);
        }
    }

    /// <summary>
    /// Setting false also clears the casting flag, the reserved auto skill and pending triggers, so
    /// the next auto-battle tick picks a fresh action.
    /// </summary>
    public bool Attack
    {
        get
        {
            return m_bAttack;
        }
        set
        {
            m_bAttack = value;
            if (value == false)
            {
                m_bUseSkill = false;
                m_nAutoSkillIdx = -1;
                ResetAllAnimatorParameter();
            }
        }
    }

    private void OnDestroy()
    {
        Debug.Log("PlayerControl Destory");
    }

    /// <summary>
    /// Binds the component to the selected character and the scene UI. References are fetched
    /// before any listener is added, because the button and toggle callbacks use them. Pending auto
    /// quests, cross-continent moves, forced flights and place entries left on the character by the
    /// previous scene are resumed here.
    /// </summary>
    void Start()
    {
        m_character = Config.instance.SelectedPlayCharacter;
        m_character.Teleport = false;
        m_trnfChar = transform;

        // Depends on scene objects with these exact names (JoystickImg, Canvas and its panels).
        // Find returns null for a missing name, and the chained GetComponent then throws.
        joystick = GameObject.Find("JoystickImg").GetComponent<CJoyStick>();
        m_nav = GetComponent<NavMeshAgent>();
        m_ani = GetComponent<Animator>();
        m_playerObject = GetComponent<CPlayerObject>();
        m_inGame = FindObjectOfType<InGame>();
        m_gameUI = m_inGame.gameUI;
        // Disabling and re-enabling the agent makes it attach to the navmesh again at the object's
        // current position.
        m_nav.enabled = false;
        m_nav.enabled = true;

        Transform trnfCanvas = GameObject.Find("Canvas").transform;
        Transform trnfActionUI = trnfCanvas.Find("PanelMenuRightBottom1");
        Transform trnfLeftBottomUI = trnfCanvas.Find("PanelMenuRightBottom2");
        Transform trnfRightUI = trnfCanvas.Find("PanelMenuRight");

        // Action UI
        trnfActionUI.Find("ButtonAction/Talk2").GetComponent<Button>().onClick.AddListener(OnNpcTalk);

        // Skill UI
        trnfLeftBottomUI.Find("ButtonAction").GetComponent<Button>().onClick.AddListener(OnAttackEvent);
        trnfLeftBottomUI.Find("ButtonSkill0").GetComponent<Button>().onClick.AddListener(() => OnSkillEvent(0));
        trnfLeftBottomUI.Find("ButtonSkill1").GetComponent<Button>().onClick.AddListener(() => OnSkillEvent(1));
        trnfLeftBottomUI.Find("ButtonSkill2").GetComponent<Button>().onClick.AddListener(() => OnSkillEvent(2));
        trnfLeftBottomUI.Find("ButtonSkill3").GetComponent<Button>().onClick.AddListener(() => OnSkillEvent(3));

        // Auto UI
        m_toggleAuto = trnfRightUI.Find("ToggleAuto").GetComponent<Toggle>();
        m_toggleAuto.isOn = false;
        // Any toggle change clears the quest auto modes and applies the toggle's state. On first
        // play the toggle is forced back off, which fires this listener again with false, and a
        // toast is shown if the player tried to turn auto on.
        m_toggleAuto.onValueChanged.AddListener((bAuto) =>
        {
            if (Config.instance.SelectedPlayCharacter.IsFirstPlay)
            {
                m_toggleAuto.isOn = false;
                if (bAuto)
                    m_gameUI.DisplayToastMessage(Config.instance.Dic["A07_TXT_163"], 0, ToastPosition.Center);

            }
            m_character.AutoQuest = false;
            m_character.AutoDailyQuest = false;
            m_character.AutoSuppressionQuest = false;
            m_inGame.FollowBackCamera(false);
            AutoBattle(m_toggleAuto.isOn);
        });
        // Resuming an auto quest after a scene load: shows the auto-move HUD and back camera and
        // restores the quest position.
        if(m_character.AutoQuest)
        {
            m_playerObject.SetHUDAutoMove();
            m_inGame.FollowBackCamera(true);
            m_vecAutoQuestPos = m_character.AutomovePosition;
        }
        // A move to another continent that is still pending resumes after loading through
        // StartAutoMoveEndLoadingScene.
        if (m_character.AutomoveContinentId != -1)
        {   
            m_gameUI.LoadingCtrl.OnEndLoadingScene += StartAutoMoveEndLoadingScene;
        }
        // A move that was to end in flight, outside auto quest, becomes a forced takeoff once
        // loading ends.
        if (m_character.AutoMoveEndFly && !m_character.AutoQuest)
        {
            m_character.AutoMoveEndFly = false;
            m_gameUI.LoadingCtrl.OnEndLoadingScene += ForceFlyForEnterDungeon;
        }
        m_gameUI.SetVisibleMainQuestArrow(!m_character.AutoQuest && m_character.Tradition == 0);
        IsRidingSequence = false;
        IsFlyingSequence = false;
        m_location = InGameController.Inst.Location;
        m_playerObject.OnMoveStateChanged += MoveChanged;
        // A non-zero PlaceId, left by ForceMoveToFlyDungeon before exiting training or the mine,
        // enters that place straight away.
        if (m_character.PlaceId != 0)
        {
            StopAuto();
            EnterDungeonEndLoadingScene(m_character.PlaceId);
        }
            
        switch (m_character.CharacterId)
        {
            case 11:
            case 12:
                m_nUltimateBuffSkillIdx = 6;
                break;
            case 22:
                m_nUltimateBuffSkillIdx = 6;
                break;
            default:
                m_nUltimateBuffSkillIdx = 0;
                break;
        }
        // The arena-full alert is shown once, then its flag is cleared.
        if (Config.instance.SelectedPlayCharacter.IsArenaMemberCountFull)
        {
            m_gameUI.Alert(Config.instance.Dic["A10_TXT_116"], Config.instance.Dic["A28_BTN_005"], null);
            Config.instance.SelectedPlayCharacter.IsArenaMemberCountFull = false;
        }
    }

    /// <summary>
    /// Clears PlaceId first so the request runs only once. For places 1 to 5 it loads the scene
    /// when that content reports IsEnterAdmitted, and sets Teleport. Place 1 loads the _01 variant
    /// of its scene for advanced characters. Other ids and places that are not admitted do nothing.
    /// </summary>
    public void EnterDungeonEndLoadingScene(int nPlaceId)
    {
        Config.instance.SelectedPlayCharacter.PlaceId = 0;
        switch(nPlaceId)
        {
            case 1:
                if (Config.instance.AnkouTomb.IsEnterAdmitted == true)
                {
                    m_character.Teleport = true;
                    if (Config.instance.SelectedPlayCharacter.IsAdvanced)
                        m_gameUI.StartCoroutine("LoadScene", Config.instance.AnkouTomb.SceneName + "_01");
                    else
                        m_gameUI.StartCoroutine("LoadScene", Config.instance.AnkouTomb.SceneName);
                }
                break;
            case 2:
                if (Config.instance.TradeShip.IsEnterAdmitted == true)
                {
                    m_character.Teleport = true;
                    m_gameUI.StartCoroutine("LoadScene", Config.instance.TradeShip.SceneName);
                }
                break;
            case 3:
                if (Config.instance.BossAnnihilation.IsEnterAdmitted == true)
                {
                    m_character.Teleport = true;
                    m_gameUI.StartCoroutine("LoadScene", Config.instance.BossAnnihilation.SceneName);
                }
                break;
            case 4:
                if (Config.instance.Arena.IsEnterAdmitted == true)
                {
                    m_character.Teleport = true;
                    m_gameUI.StartCoroutine("LoadScene", Config.instance.Arena.SceneName);
                }
                break;
            case 5:
                if (Config.instance.TournamentArenaTrial.IsEnterAdmitted == true)
                {
                    m_character.Teleport = true;
                    m_gameUI.StartCoroutine("LoadScene", Config.instance.TournamentArenaTrial.SceneName);
                }
                break;
        }
    }

    /// <summary>
    /// Loading-end handler that resumes the stored auto-move with stop distance 3 and removes
    /// itself so it runs once.
    /// </summary>
    private void StartAutoMoveEndLoadingScene()
    {
        Debug.Log("Continent ID :: " + m_character.ContinentId + " AutomoveContinentId :: " + m_character.AutomoveContinentId + " AutomovePosition :: " + m_character.AutomovePosition);
        // Unity's == reports a destroyed component as null, so this returns if the component was
        // destroyed before the event fired.
        if (this == null) return;
        AutoMoveTarget(m_character.AutomoveContinentId, m_character.AutomovePosition, 3.0f, m_character.AutoMoveEndFly);
        m_gameUI.LoadingCtrl.OnEndLoadingScene -= StartAutoMoveEndLoadingScene;
    }

    /// <summary>
    /// Each frame it refreshes the minimap marker and ends a counter-attack chase when the attacker
    /// escapes past AutoCounterAttackTraceDistance or dies. It clears dead or vanished targets from
    /// the panel. Unless CC, death, a UI lock or the Dead tag stops it, it then runs at most one
    /// movement path: AutoMove, the auto-quest check, auto-battle on teleport, or manual joystick
    /// movement.
    /// </summary>
    void Update()
    {
        // Until Start has set up references, nothing else here can run.
        if (joystick == null)
            return;
        m_gameUI.UpdatePlayerOnMap(transform.position, transform.eulerAngles.y);

        if (m_playerObject.m_bIsAttackByHero)
        {
            if (m_trnfTarget != null && m_trnfTarget.gameObject.name == m_playerObject.m_nAttackerId.ToString() && Vector3.Distance(m_trnfChar.position, m_trnfTarget.position) >= Config.instance.GameConfig.AutoCounterAttackTraceDistance)
            {
                StopAuto();
                InGameController.Inst.SendCounterAttackTraceTargetClear();
                m_playerObject.m_bIsAttackByHero = false;
            }

            if (m_trnfTarget != null && (m_trnfTarget.gameObject.name == m_playerObject.m_nAttackerId.ToString()) && m_trnfTarget.CompareTag("Dead"))
            {
                StopAuto();
                InGameController.Inst.SendCounterAttackTraceTargetClear();
                m_playerObject.m_bIsAttackByHero = false;
            }
        }

        if (m_trnfTarget != null && m_trnfTarget.CompareTag("Dead"))
        {
            m_gameUI.CloseTargetInfo();
            m_bOpenTargetHp = false;
            m_trnfTarget = null;
            m_monsterObject = null;
            m_targetPlayer = null;
        }
        else if (!joystick.Move && m_bOpenTargetHp && m_trnfTarget == null)
        {
            m_gameUI.CloseTargetInfo();
            m_bOpenTargetHp = false;
            m_monsterObject = null;
            m_targetPlayer = null;
        }

        if (m_bInCC || m_bIsDead || m_gameUI.IsMovable == false || m_playerObject.bCC)
            return;
        if (CompareTag("Dead"))
            return;

        if (m_bTempMovable != m_gameUI.IsMovable)
            StopAuto();

        if (m_bAutoMove)
            AutoMove();
        else
        {
            if (m_bAuto == false)
            {
                if (m_character.AutoQuest)
                    CheckAutoQuest();
                else if (m_character.IsTeleport)
                {
                    m_toggleAuto.isOn = true;
                    AutoBattle(true);
                }
                else
                    ManualMove(); 
            }

        }

        m_bTempMovable = m_gameUI.IsMovable;
    }

    /// <summary>
    /// Subscribed to CPlayerObject.OnMoveStateChanged in Start. Starting to run sends a move-start
    /// event; stopping sends the final position first, then the move-end event.
    /// </summary>
    private void MoveChanged(bool bRun)
    {
        if(bRun)
            InGameController.Inst.SendHeroMoveStartEventBody(m_playerObject.AccountHeroData.AccountHeroId);
        else
        {
            InGameController.Inst.SendPlayerMovement(m_playerObject.AccountHeroData.AccountHeroId, m_trnfChar.position, m_trnfChar.eulerAngles.y, true);
            InGameController.Inst.SendHeroMoveEndEventBody(m_playerObject.AccountHeroData.AccountHeroId);
        }
    }

    /// <summary>
    /// Ends when m_bAuto turns false or when it is stopped by name. The 0.1 s wait sets how often
    /// auto-battle decides.
    /// </summary>
    private IEnumerator AutoBattleCoroutine()
    {
        while (m_bAuto)
        {
            OnAutoBattle();
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Starts, restarts or routes the main-quest auto mode. An unfinished quest with a negative
    /// TargetContinentId is sent to a special destination: -1 story dungeon, -2 to -4 GameUI
    /// shortcuts, -5 and -6 the gold and exp dungeons while entries remain, -7 forced flight to
    /// place 1, -8 auto-move to link place 2, -9 and -10 enter requests. If auto quest is already
    /// on, it is turned off and the coroutine runs again after kWaitQuestTime, now reaching the
    /// last branch. That branch turns auto quest on and teleports (MoveType 2) or walks toward the
    /// quest's NPC, monster or point.
    /// </summary>
    public IEnumerator StartAutoQuest()
    {
        if (m_gameUI == null)
            m_gameUI = FindObjectOfType<GameUI>();

        // Leaves everything unchanged while the UI blocks movement.
        if (m_gameUI.IsMovable == false)
        {
            yield break;
        }

        if (!CompleteQuest() && m_character.MainQuest.TargetContinentId < 0)
        {
            switch (m_character.MainQuest.TargetContinentId)
            {
                case -1:
                    StoryDungeon dungeon = null;
                    // Searches every continent for the story dungeon tied to the current main
                    // quest. The first match with plays left sets the character's continent,
                    // dungeon and difficulty (0 for quest Type 6, else 1) and loads its scene. A
                    // match with no plays left shows a toast and stops auto; no match does
                    // nothing.
                    for (int i = 0; i < Config.instance.ContinentList.Count; i++)
                    {
                        dungeon = Config.instance.ContinentList[i].StoryDungeonList.Find(a => a.RequiredMainQuestId == m_character.MainQuestId);
                        if (dungeon != null)
                        {
                            if (dungeon.PlayCount < dungeon.EnterCount)
                            {
                                Config.instance.SelectedPlayCharacter.ContinentId = dungeon.ContinentId;
                                Config.instance.SelectedPlayCharacter.StoryDungeonId = dungeon.StoryDungeonId;
                                if (m_character.MainQuest.Type == 6)
                                    Config.instance.SelectedPlayCharacter.StoryDungeonDifficultyLevel = 0;
                                else
                                    Config.instance.SelectedPlayCharacter.StoryDungeonDifficultyLevel = 1;
                                m_gameUI.StartCoroutine("LoadScene", dungeon.SceneName);
                                break;
                            }

                            m_gameUI.DisplayToastMessage(Config.instance.Dic["A07_TXT_017"], 0, ToastPosition.Center);
                            StopAuto();
                            yield break;
                        }
                    }
                    break;
                case -2:
                    m_gameUI.GoToDailyDungeon();
                    break;
                case -3:
                    m_gameUI.GoToCursedDock();
                    break;
                case -4:
                    m_gameUI.GoToSpecificTraining();
                    break;
                case -5:
                    if (Config.instance.GoldDungeonList[0].PlayCount < Config.instance.GoldDungeonList[0].EnterCount)
                        m_gameUI.StartCoroutine("LoadScene", "GoldDungeon");
                    else
                    {
                        m_gameUI.DisplayToastMessage(Config.instance.Dic["A07_TXT_017"], 0, ToastPosition.Center);
                        StopAuto();
                        yield break;
                    }
                    break;
                case -6:
                    if (Config.instance.ExpDungeonList[0].PlayCount < Config.instance.ExpDungeonList[0].EnterCount)
                        m_gameUI.StartCoroutine("LoadScene", "a01_pvp_01");
                    else
                    {
                        m_gameUI.DisplayToastMessage(Config.instance.Dic["A07_TXT_017"], 0, ToastPosition.Center);
                        StopAuto();
                        yield break;
                    }
                    break;
                case -7:
                    // -7: dismounts and waits until IsRiding turns false before the forced move.
                    if (Config.instance.SelectedPlayCharacter.IsRiding)
                    {
                        InGameController.Inst.SendUnRidePet();
                        yield return new WaitUntil(() => !Config.instance.SelectedPlayCharacter.IsRiding);
                    }
                    StopAuto();
                    m_character.Teleport = true;
                    // Sets both the local place id, which InvokedOpenLoadingPanel reads, and the
                    // character's copy.
                    m_nForceMovePlaceId = 1;
                    Config.instance.SelectedPlayCharacter.ForceMovePlaceId = 1;
                    ForceMovePlay(true);
                    break;
                case -8:
                    if(m_character.IsFlying)
                    {
                        var posX = Config.instance.LinkPlaceList.Find(a => a.PlaceId == 2).XPosition;
                        var posY = Config.instance.LinkPlaceList.Find(a => a.PlaceId == 2).YPosition;
                        var posZ = Config.instance.LinkPlaceList.Find(a => a.PlaceId == 2).ZPosition;
                        AutoMoveTarget(Config.instance.LinkPlaceList.Find(a => a.PlaceId == 2).ContinentId, new Vector3(posX, posY, posZ), 0, false);
                        m_character.AutoQuest = true;
                    }
                    else
                    {
                        var posX = Config.instance.LinkPlaceList.Find(a => a.PlaceId == 2).XPosition;
                        var posY = Config.instance.LinkPlaceList.Find(a => a.PlaceId == 2).YPosition;
                        var posZ = Config.instance.LinkPlaceList.Find(a => a.PlaceId == 2).ZPosition;
                        AutoMoveTarget(Config.instance.LinkPlaceList.Find(a => a.PlaceId == 2).ContinentId, new Vector3(posX, posY, posZ), 0, false);
                        m_character.AutoQuest = true;
                    }
                    break;
                case -9:
                    m_gameUI.SendBossAnnihilationEnter();
                    break;
                case -10:
                    m_gameUI.SendCursedDockCreate();
                    break;
            }
            yield break;
        }
        else if (m_character.AutoQuest)
        {
            // Turning off: quest arrow hidden under AutoQuestBaseSetting, camera released, then a
            // restart after the delay.
            StopAuto();
            if (Config.instance.GameConfig.AutoQuestBaseSetting)
                m_gameUI.SetVisibleMainQuestArrow(false);
            m_character.AutoQuest = false;
            m_inGame.FollowBackCamera(false);
            yield return new WaitForSeconds(kWaitQuestTime);
            StartCoroutine("StartAutoQuest");
        }
        else
        {
            // Turning on: auto-battle is stopped and the toggle cleared before AutoQuest is set,
            // because StopAuto would clear it.
            StopAuto();
            m_toggleAuto.isOn = false;
            m_character.AutoQuest = true;
            m_inGame.FollowBackCamera(!m_bAuto);
            m_gameUI.SetVisibleMainQuestBorder(true);
            m_gameUI.SetVisibleMainQuestArrow(false);
            if (m_character.MainQuest.MoveType == 2)
            {
                switch (m_character.MainQuest.Type)
                {
                    case 1:
                        yield return new WaitUntil(() => !m_bAttack);
                        var continent = m_character.MainQuest.GetContinentByCompleteNpcId(m_character.MainQuest.CompleteNpcId);
                        var npc = continent.NpcList.Find(a => a.NpcId == m_character.MainQuest.CompleteNpcId);
                        Vector3 destination = new Vector3(npc.XPosition, npc.YPosition, npc.ZPosition);
                        // Puts the hero 2 units from the NPC along YRotation + 90 degrees in the
                        // XZ plane. With YRotation 0 the offset is (cos 90° × 2, 0, sin 90° × 2) =
                        // (0, 0, 2).
                        destination += new Vector3(Mathf.Cos((npc.YRotation + 90) * Mathf.Deg2Rad) * 2, 0, Mathf.Sin((npc.YRotation + 90) * Mathf.Deg2Rad) * 2);
                        ((InGameController)m_inGame.Controller).Teleport(continent.ContinentId, destination, transform.rotation.y);
                        break;
                    case 2:
                    case 3:
                        yield return new WaitUntil(() => !m_bAttack);
                        Monster monster = Config.instance.MonsterList.Find(a => a.MonsterId == m_character.MainQuest.MonsterId);
                        // Finds the spawn entry of Type 1 for the quest monster's character on the
                        // quest continent; m_vecAutoQuestPos remembers it.
                        ContinentMonster continentMonster = Config.instance.ContinentList.Find(a => a.ContinentId == m_character.MainQuest.TargetContinentId)
                            .ContinentMonsterList.Find(b => b.MonsterCharacterId == monster.MonsterCharacterId && b.Type == 1);
                        ((InGameController)m_inGame.Controller).Teleport(m_character.MainQuest.TargetContinentId, new Vector3(continentMonster.XPosition, continentMonster.YPosition, continentMonster.ZPosition), transform.rotation.y);
                        m_vecAutoQuestPos = new Vector3(continentMonster.XPosition, continentMonster.YPosition, continentMonster.ZPosition);
                        break;
                    case 4:
                        yield return new WaitUntil(() => !m_bAttack);
                        ((InGameController)m_inGame.Controller).Teleport(m_character.MainQuest.TargetContinentId,
                            new Vector3(m_character.MainQuest.TargetXPosition, m_character.MainQuest.TargetYPosition, m_character.MainQuest.TargetZPosition), transform.rotation.y);
                        break;
                }
            }
            else if (!CompleteQuest() && m_character.MainQuest != null)
            {
                switch (m_character.MainQuest.Type)
                {
                    case 2:
                    case 3:
                        yield return new WaitUntil(() => !m_bAttack);
                        Monster monster = Config.instance.MonsterList.Find(a => a.MonsterId == m_character.MainQuest.MonsterId);
                        ContinentMonster continentMonster = Config.instance.ContinentList.Find(a => a.ContinentId == m_character.MainQuest.TargetContinentId)
                            .ContinentMonsterList.Find(b => b.MonsterCharacterId == monster.MonsterCharacterId && b.Type == 1);
                        AutoMoveTarget(m_character.MainQuest.TargetContinentId, new Vector3(continentMonster.XPosition, continentMonster.YPosition, continentMonster.ZPosition), 0f);
                        m_vecAutoQuestPos = new Vector3(continentMonster.XPosition, continentMonster.YPosition, continentMonster.ZPosition);
                        m_trnfTarget = null;
                        // When a lift sequence ends on landing, FlightEndAutoBattle starts
                        // auto-battle and removes itself.
                        m_playerObject.OnEndFlyingLiftSequence += FlightEndAutoBattle;
                        break;
                    case 4:
                        yield return new WaitUntil(() => !m_bAttack);
                        AutoMoveTarget(m_character.MainQuest.TargetContinentId,
                            new Vector3(m_character.MainQuest.TargetXPosition, m_character.MainQuest.TargetYPosition, m_character.MainQuest.TargetZPosition));
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Sends the hero to the first Type 2 spawn entry of the daily quest's current monster. Only
    /// continents whose EnterRequiredMainChapterId is at most the quest's ChapterId are searched.
    /// It waits for any attack to end, resets auto, sets AutoDailyQuest, then teleports or walks
    /// there. On arrival AutoMove starts auto-battle while the quest is incomplete.
    /// </summary>
    public IEnumerator StartAutoDailyQuest(bool isTeleport)
    {
        DailyQuest quest = m_character.DailyQuest;
        Monster monster = Config.instance.MonsterList.Find(a => a.MonsterId == quest.CurrentRound.MonsterId);
        List<Continent> continentList = Config.instance.ContinentList.FindAll(a => a.EnterRequiredMainChapterId <= quest.ChapterId);
        ContinentMonster continentMonster = null;
        for (int i = 0; i < continentList.Count; i++)
        {
            continentMonster = continentList[i].ContinentMonsterList.Find(a => a.MonsterCharacterId == monster.MonsterCharacterId && a.Type == 2);
            if (continentMonster != null)
                break;
        }
        yield return new WaitUntil(() => !m_bAttack);
        // StopAuto clears AutoDailyQuest, so the flag is set after it.
        StopAuto();
        m_toggleAuto.isOn = false;
        m_character.AutoDailyQuest = true;
        m_trnfTarget = null;
        if (isTeleport)
            m_gameUI.Teleport(continentMonster.ContinentId, new Vector3(continentMonster.XPosition, continentMonster.YPosition, continentMonster.ZPosition), Config.instance.SelectedPlayCharacter.TeleportRotationY);
        else
            AutoMoveTarget(continentMonster.ContinentId, new Vector3(continentMonster.XPosition, continentMonster.YPosition, continentMonster.ZPosition));
        m_vecAutoQuestPos = new Vector3(continentMonster.XPosition, continentMonster.YPosition, continentMonster.ZPosition);
        m_gameUI.SetVisibleSubQuestBorder(true);
    }

    /// <summary>
    /// Same flow as StartAutoDailyQuest, for the suppression quest and its Type 3 spawn entries.
    /// </summary>
    public IEnumerator StartAutoSuppressionQuest(bool isTeleport)
    {
        SuppressionQuest quest = m_character.SuppressionQuest;
        Monster monster = Config.instance.MonsterList.Find(a => a.MonsterId == quest.CurrentRound.MonsterId);
        List<Continent> continentList = Config.instance.ContinentList.FindAll(a => a.EnterRequiredMainChapterId <= quest.ChapterId);
        ContinentMonster continentMonster = null;
        for (int i = 0; i < continentList.Count; i++)
        {
            continentMonster = continentList[i].ContinentMonsterList.Find(a => a.MonsterCharacterId == monster.MonsterCharacterId && a.Type == 3);
            if (continentMonster != null)
                break;
        }
        yield return new WaitUntil(() => !m_bAttack);
        // StopAuto clears AutoSuppressionQuest, so the flag is set after it.
        StopAuto();
        m_toggleAuto.isOn = false;
        m_character.AutoSuppressionQuest = true;
        m_trnfTarget = null;
        if (isTeleport)
            m_gameUI.Teleport(continentMonster.ContinentId, new Vector3(continentMonster.XPosition, continentMonster.YPosition, continentMonster.ZPosition), Config.instance.SelectedPlayCharacter.TeleportRotationY);
        else
            AutoMoveTarget(continentMonster.ContinentId, new Vector3(continentMonster.XPosition, continentMonster.YPosition, continentMonster.ZPosition));
        m_vecAutoQuestPos = new Vector3(continentMonster.XPosition, continentMonster.YPosition, continentMonster.ZPosition);
        m_gameUI.SetVisibleSubQuestBorder(true);
    }

    /// <summary>
    /// Runs each frame while auto quest is on and neither auto-move nor auto-battle is. Joystick
    /// input cancels it. Once the objective is met it walks to the quest's completion NPC and ends
    /// target hunting. It returns early when the agent's destination still equals the previous one
    /// or that one is NaN or infinite. Otherwise a flying hero subscribes FlightEndNpcTalk so the
    /// talk starts after landing.
    /// </summary>
    private void CheckAutoQuest()
    {
        if (m_bAttack)
            return;

        if (joystick.Move)
        {
            StopAuto();
            return;
        }

        if (m_character.MainQuest != null && CompleteQuest())
        {
            Continent continent = m_character.MainQuest.GetContinentByCompleteNpcId(m_character.MainQuest.CompleteNpcId);
            Npc npc = continent.NpcList.Find(a => a.NpcId == m_character.MainQuest.CompleteNpcId);
            Vector3 beforePos = m_nav.destination;
            AutoMoveTarget(continent.ContinentId, new Vector3(npc.XPosition, npc.YPosition, npc.ZPosition));
            StopCoroutine("AutoFindNewTarget");
            m_bAutoFindTarget = false;
            //완료 npc가 같은곳에 있는경우 자동으로 그대로 npc대화 진행됨
            if (m_nav.destination == beforePos || float.IsNaN(beforePos.x) || float.IsInfinity(beforePos.x))
            {
                return;
            }
            if (m_character.IsFlying)
            {
                m_playerObject.OnEndFlyingLiftSequence += FlightEndNpcTalk;
            }
        }
    }

    /// <summary>
    /// Whether the main quest's objective is met, by Type. Types 2 and 3 compare kills and held
    /// items with the quest counts, and Types 4, 5 and 6 read ObjectiveCompleted. Type 1 returns
    /// true while ObjectiveCompleted is still false. A null quest or any other type returns false.
    /// </summary>
    public bool CompleteQuest()
    {
        if (m_character.MainQuest == null)
            return false;

        bool check = false;
        switch (m_character.MainQuest.Type)
        {
            case 1:
                if (!m_character.MainQuest.ObjectiveCompleted)
                    check = true;
                break;

            case 2:
                if (m_character.MainQuest.MonsterKilledCount >= Config.instance.SelectedPlayCharacter.MainQuest.MonsterCount)
                    check = true;
                break;

            case 3:
                if (m_character.MainQuest.HoldItemCount >= Config.instance.SelectedPlayCharacter.MainQuest.ItemCount)
                    check = true;
                break;

            case 4:
                if(m_character.MainQuest.ObjectiveCompleted)
                    check = true;
                break;
            case 5:
                if (m_character.MainQuest.ObjectiveCompleted)
                    check = true;
                break;
            case 6:
                if (m_character.MainQuest.ObjectiveCompleted)
                    check = true;
                break;
        }
        return check;
    }

    /// <summary>
    /// Shared reset: stops digging, animator triggers and the battle coroutine, drops the target
    /// and attacker, and clears every auto and quest flag, the pending continent, fly-on-arrival,
    /// quest borders and the reserved skill. When m_bAutoBattle is true the toggle, HUD and button
    /// latch are left as they are so auto-battle can resume later. The nav path is kept while
    /// IsFlyingSequence is set.
    /// </summary>
    public void StopAuto(bool bShowVarietyMarket = false)
    {
        Debug.Log("Stop");
        m_bInDigging = false;
        if (m_inGame is GouthanMineView)
            ((GouthanMineView)m_inGame).ClearMiningProgress();

        m_ani.SetBool("dig", false);
        StopCoroutine("StartDigging");

        m_nav.stoppingDistance = 0;
        ResetAllAnimatorParameter();
        StopCoroutine("AutoBattleCoroutine");
        m_playerObject.Running = false;
        if (!m_bAutoBattle)
        {
            m_bAttackButton = false;
            m_toggleAuto.isOn = false;
            m_playerObject.SetHUDStopAuto();
        }
        m_playerObject.m_nAttackerId = 0;
        m_playerObject.m_bIsAttackByHero = false;
        m_trnfTarget = null;
        m_bAuto = false;
        m_bAutoMove = false;
        m_character.AutoQuest = false;
        m_character.AutoDailyQuest = false;
        m_character.AutoSuppressionQuest = false;
        m_character.IsTeleport = false;
        m_inGame.FollowBackCamera(false);
        m_bUseSkill = false;
        m_character.AutomoveContinentId = -1;
        m_character.AutoMoveEndFly = false;
        m_gameUI.SetVisibleMainQuestBorder(false);
        m_gameUI.SetVisibleSubQuestBorder(false);
        m_gameUI.SetVisibleMainQuestArrow(m_character.Tradition == 0);
        m_nRsvSkillIdx = -1;
        m_character.SelectedFlyDungeon = 0;
        // bShowVarietyMarket defaults to false, so a plain call passes false to ShowVarietyMarket.
        m_gameUI.ShowVarietyMarket(bShowVarietyMarket);

        if (IsFlyingSequence == false)
            m_nav.ResetPath();
    }

    /// <summary>
    /// Cancels a dig: clears the flag, the mine progress UI, the mineral instance id and the dig
    /// animation, and stops StartDigging so no completion is sent.
    /// </summary>
    public void StopDigging()
    {
        m_bInDigging = false;
        if (m_inGame is GouthanMineView)
            ((GouthanMineView)m_inGame).ClearMiningProgress();

        m_lnMineralInstanceId = 0;
        m_ani.SetBool("dig", false);
        StopCoroutine("StartDigging");
    }

    /// <summary>
    /// Cancels smoke collecting the same way; StartSmokeCollecting is stopped before it can report
    /// completion.
    /// </summary>
    public void StopCollectingSmoke()
    {
        m_bInCollecting = false;
        if (m_inGame is GouthanMineView)
            ((GouthanMineView)m_inGame).ClearMiningProgress();

        m_lnMineralInstanceId = 0;
        m_playerObject.IsCollecting = false;
        StopCoroutine("StartSmokeCollecting");
    }

    /// <summary>
    /// Lighter than StopAuto: it ends the nav-driven move state and its HUD, but leaves
    /// auto-battle, quests and the agent's current path alone.
    /// </summary>
    public void StopAutoMove()
    {
        m_nav.stoppingDistance = 0;
        m_playerObject.SetHUDStopAuto();
        m_bAutoMove = false;
        m_character.AutomoveContinentId = -1;
        m_ani.SetBool("run", false);
    }

    /// <summary>
    /// Ends auto-move and every quest auto flag without touching auto-battle or the agent's path.
    /// </summary>
    public void StopAutoQuest()
    {
        m_ani.SetBool("run", false);
        ResetAllAnimatorParameter();
        m_nav.stoppingDistance = 0;
        m_character.AutomoveContinentId = -1;
        m_playerObject.SetHUDStopAuto();
        m_bAutoMove = false;
        m_character.AutoQuest = false;
        m_character.AutoDailyQuest = false;
        m_character.AutoSuppressionQuest = false;
        m_character.IsTeleport = false;
        m_inGame.FollowBackCamera(false);
        m_gameUI.SetVisibleMainQuestBorder(false);
        m_gameUI.SetVisibleSubQuestBorder(false);
        m_gameUI.SetVisibleMainQuestArrow(m_character.Tradition == 0);

    }

    /// <summary>
    /// Turning the toggle off fires its listener from Start, which calls AutoBattle(false) and can
    /// run StopAuto as well.
    /// </summary>
    public void StopAutoBattle()
    {
        m_playerObject.SetHUDStopAuto();
        m_toggleAuto.isOn = false;
        m_bAuto = false;
        ResetAllAnimatorParameter();
        StopCoroutine("AutoBattleCoroutine");
    }

    /// <summary>
    /// True while a target-hunting coroutine runs; AutoMove starts a new one only while it is
    /// false.
    /// </summary>
    public bool m_bAutoFindTarget = false;
    /// <summary>
    /// Gold-dungeon hunting loop that runs once per second while auto-move lasts. Among Mob-tagged
    /// colliders within m_nTargetDistance it scores each by summing the squared lengths of its nav
    /// path's segments. The lowest score becomes the target and the move goal. When nothing is
    /// found the previous target stays.
    /// </summary>
    private IEnumerator AutoFindPath()
    {
        m_bAutoFindTarget = true;
        while (true)
        {
            if (m_bIsDead || m_bAutoMove == false)
                break;

            int layermask = LayerMask.NameToLayer("Mob");
            Collider[] cols = Physics.OverlapSphere(m_trnfChar.position, m_nTargetDistance, 1 << layermask);
            float minPathDistance = float.MaxValue;

            for (int i = 0; i < cols.Length; i++)
            {
                if (cols[i].CompareTag("Mob") == false || cols[i].transform == transform)
                    continue;

                NavMeshPath path = new NavMeshPath();
                float distance = 0;
                m_nav.CalculatePath(cols[i].transform.position, path);
                for(int j = 1; j < path.corners.Length; j++)
                {
                    distance += Vector3.SqrMagnitude(path.corners[j-1] - path.corners[j]);
                }
                if (distance < minPathDistance)
                {
                    minPathDistance = distance;
                    m_trnfTarget = cols[i].transform;
                }
            }
            if (m_trnfTarget != null)
            {
                m_character.AutomovePosition = m_trnfTarget.position;
                m_monsterObject = m_trnfTarget.GetComponent<CMonsterObject>();
                m_bOpenTargetHp = false;
            }
            yield return new WaitForSeconds(1f);
        }

        m_bAutoFindTarget = false;
    }

    /// <summary>
    /// Once per second while auto-moving, and until an auto quest completes, it picks the nearest
    /// mob, or the nearest with MonsterId nTargetId when that is non-zero. It points
    /// AutomovePosition at that mob; AutoMove then steers toward it when it moves. A search that
    /// finds nothing sets the target to null.
    /// </summary>
    private IEnumerator AutoFindNewTarget(int nTargetId)
    {
        m_bAutoFindTarget = true;
        while (true)
        {
            if (m_bIsDead || m_bAutoMove == false || (m_character.AutoQuest && CompleteQuest()))
                break;

            m_trnfTarget = FindTarget(Mathf.Pow(m_nTargetDistance, 2), nTargetId);
            if (m_trnfTarget != null)
            {
                m_character.AutomovePosition = m_trnfTarget.position;
                m_monsterObject = m_trnfTarget.GetComponent<CMonsterObject>();
                m_bOpenTargetHp = false;
            }
            yield return new WaitForSeconds(1f);
        }
        m_bAutoFindTarget = false;
    }

    /// <summary>
    /// Same loop, but the target is the object named with the attacker id; a missing object gives a
    /// null target.
    /// </summary>
    private IEnumerator FindCounterAttackTraceTarget(int nTargetId)
    {
        m_bAutoFindTarget = true;
        while (true)
        {
            if (m_bIsDead || m_bAutoMove == false || (m_character.AutoQuest && CompleteQuest()))
                break;

            GameObject attacker = GameObject.Find(m_playerObject.m_nAttackerId.ToString());
            m_trnfTarget = attacker != null ? attacker.transform : null;
            if (m_trnfTarget != null)
            {
                m_character.AutomovePosition = m_trnfTarget.position;
                m_monsterObject = m_trnfTarget.GetComponent<CMonsterObject>();
                m_bOpenTargetHp = false;
            }
            yield return new WaitForSeconds(1f);
        }
        m_bAutoFindTarget = false;
    }

    /// <summary>
    /// Talk-button handler. It does nothing unless the hero stands in the talk trigger of an NPC
    /// whose quest is complete.
    /// </summary>
    private void OnNpcTalk()
    {
        if (m_npcControl == null)
            return;

        m_npcControl.OpenNpcPopup();
    }

    /// <summary>
    /// Restores HP and the alive flag. The Dead tag and the dead animator bool are left as they
    /// are.
    /// </summary>
    public void HeroRevive(int nHp)
    {
        m_bAttackButton = false;
        m_character.Hp = nHp;
        m_character.HpBar = nHp;
        m_bIsDead = false;
    }

    /// <summary>
    /// OnEndFlyingLiftSequence handler that ignores the end of a takeoff (bFlying true). After
    /// landing within 4 units (squared 16) of the completion NPC on the same continent, it stops
    /// auto and opens the dialogue for npc_ plus the padded id, so id 12 gives npc_0012. It removes
    /// itself after any landing.
    /// </summary>
    public void FlightEndNpcTalk(bool bFlying)
    {
        if (bFlying) return;

        var continent = m_character.MainQuest.GetContinentByCompleteNpcId(m_character.MainQuest.CompleteNpcId);
        var npc = continent.NpcList.Find(a => a.NpcId == m_character.MainQuest.CompleteNpcId);
        Vector3 beforePos = new Vector3(npc.XPosition, transform.position.y, npc.ZPosition);
        if (continent.ContinentId == m_character.ContinentId && Vector3.SqrMagnitude(transform.position - beforePos) < 16.0f)
        {
            string npcName = "npc_" + m_character.MainQuest.CompleteNpcId.ToString("000#");
            StopAuto();
            StartCoroutine(StartNpcTalk(npcName));
            m_playerObject.SetHUDStopAuto();
        }
        m_playerObject.OnEndFlyingLiftSequence -= FlightEndNpcTalk;
    }

    /// <summary>
    /// Ignores takeoff. After landing it starts auto-battle and removes itself.
    /// </summary>
    public void FlightEndAutoBattle(bool bFlying)
    {
        if (bFlying) return;

        AutoBattle(true);
        m_playerObject.OnEndFlyingLiftSequence -= FlightEndAutoBattle;
    }

    private IEnumerator StartNpcTalk(string sName)
    {
        m_gameUI.SetVisibleMainQuestArrow(false);
        yield return new WaitForSeconds(kWaitQuestTime);
        m_gameUI.OnNpcDialogue(sName);
    }

    private int m_nMineralId;
    private Transform m_trnfMineral;
    private long m_lnMineralInstanceId;
    /// <summary>
    /// Starts a dig order on a mineral: dismounts, resets auto and records the mineral. If the hero
    /// is farther than MiningRange on the flat plane, it walks to MiningRange - 1; otherwise it
    /// only turns to face the mineral. Digging itself begins in StartDig.
    /// </summary>
    public void DigMineral(Transform trnf, int nMineralId, long lnInstanceId)
    {
        GouthanMineMineral mineral = Config.instance.GouthanMine.GouthanMineMineralList.Find(a => a.MineralId == nMineralId);
        EndRidePet();
        StopAuto();
        Vector3 positionWithOnlyYPosition = trnf.position;
        positionWithOnlyYPosition.y = transform.position.y;
        m_trnfMineral = trnf;
        m_lnMineralInstanceId = lnInstanceId;
        m_nMineralId = nMineralId;
        m_bInDigging = true;
        if (Vector3.Distance(transform.position, positionWithOnlyYPosition) > mineral.MiningRange)
        {
            AutoMoveTarget(m_character.ContinentId, trnf.position, mineral.MiningRange - 1);
        }
        else
        {
            transform.LookAt(positionWithOnlyYPosition);
        }
    }

    /// <summary>
    /// StopAuto clears m_bInDigging, so the flag is set again after it.
    /// </summary>
    public void StartDig()
    {
        StopAuto();
        m_bInDigging = true;
        m_ani.SetBool("dig", true);
        StartCoroutine("StartDigging", m_nMineralId);
    }

    public void CompleteDig()
    {
        m_ani.SetBool("dig", false);
        StopCoroutine("StartDigging");
        m_bInDigging = false;
    }

    /// <summary>
    /// Waits MiningDuration + 1 seconds (5 s for a duration of 4), ends the animation, and reports
    /// completion to the mine controller with the stored instance id.
    /// </summary>
    private IEnumerator StartDigging(int nMineralId)
    {
        GouthanMineMineral mineral = Config.instance.GouthanMine.GouthanMineMineralList.Find(a => a.MineralId == nMineralId);
        yield return new WaitForSeconds(mineral.MiningDuration + 1);
        m_ani.SetBool("dig", false);
        ((GouthanMineController)m_inGame.Controller).SendGouthanMineMiningComplete(m_lnMineralInstanceId);
    }

    private bool m_bInCollecting = false;
    private int m_nMineralArrangeId;
    /// <summary>
    /// Finds the mineral through its arrangement entry. Out of range, it sets m_bAutoMove and walks
    /// to MiningRange - 1, and AutoMove's collecting branch sends the start request on arrival. In
    /// range, it dismounts and sends the start request at once.
    /// </summary>
    public void CollectSmoke(Transform trnf, int nArrangeId, long lnInstanceId)
    {
        GouthanMineMineralArrange mineralArrange = Config.instance.GouthanMine.GouthanMineMineralArrangeList.Find(ma => ma.ArrangeId == nArrangeId);
        GouthanMineMineral mineral = Config.instance.GouthanMine.GouthanMineMineralList.Find(a => a.MineralId == mineralArrange.MineralId);
        if (m_bInCollecting)
            StopCollectingSmoke();
        StopAuto();
        Vector3 positionWithOnlyYPosition = trnf.position;
        positionWithOnlyYPosition.y = transform.position.y;
        m_trnfMineral = trnf;
        m_lnMineralInstanceId = lnInstanceId;
        m_nMineralArrangeId = nArrangeId;
        m_nMineralId = mineral.MineralId;
        m_bInCollecting = true;
        transform.LookAt(positionWithOnlyYPosition);
        if (Vector3.Distance(transform.position, positionWithOnlyYPosition) > mineral.MiningRange)
        {
            m_bAutoMove = true;
            AutoMoveTarget(m_character.ContinentId, trnf.position, mineral.MiningRange - 1f);
        }
        else
        {
            Debug.Log("Send From PlayerControl");
            if (m_character.IsRiding)
                EndRidePet();

            ((GouthanMineController)m_inGame.Controller).SendGouthanMineMiningStart(nArrangeId, lnInstanceId);
        }
    }

    /// <summary>
    /// StopAuto does not reset m_bInCollecting, but the flag is set again here before the collect
    /// coroutine starts.
    /// </summary>
    public void StartSmokeCollect()
    {
        StopAuto();
        m_bInCollecting = true;
        m_playerObject.IsCollecting = true;
        StartCoroutine("StartSmokeCollecting", m_nMineralId);
    }

    public void CompleteSmokeCollect()
    {
        m_playerObject.IsCollecting = false;
        StopCoroutine("StartSmokeCollecting");
        m_playerObject.PlayDurationEffect("Collector_cast02", transform);
        m_bInCollecting = false;
    }

    /// <summary>
    /// Sends completion only while IsCollecting is still set, so an interrupted collect reports
    /// nothing.
    /// </summary>
    public IEnumerator StartSmokeCollecting(int nMineralId)
    {
        GouthanMineMineral mineral = Config.instance.GouthanMine.GouthanMineMineralList.Find(a => a.MineralId == nMineralId);
        yield return new WaitForSeconds(mineral.MiningDuration + 1);
        if(m_playerObject.IsCollecting)
        {
            m_playerObject.IsCollecting = false;
            ((GouthanMineController)m_inGame.Controller).SendGouthanMineMiningComplete(m_lnMineralInstanceId);
        }
    }

    public void RefreshMoveSpeed()
    {
        m_playerObject.RefreshMoveSpeed();
    }

    /// <summary>
    /// Types 2, 9 and 11 set the attack, defence and critical flags; other types are ignored.
    /// </summary>
    public void UseBuffSkill(bool bUse, int nType)
    {
        if (nType == 2)
            m_bAttackBuff = bUse;
        else if (nType == 9)
            m_bDefenceBuff = bUse;
        else if (nType == 11)
            m_bCriticalBuff = bUse;
    }

    public void ResetBuffSkill()
    {
        m_bAttackBuff = false;
        m_bDefenceBuff = false;
        m_bCriticalBuff = false;
    }

    /// <summary>
    /// Returns a status code: 0 request sent, 1 no ridable active pet, 2 digging or collecting, 3
    /// attacking, 4 a ride request already pending. IsRidingSequence is set before sending, so a
    /// second call returns 4.
    /// </summary>
    public int StartRidePet()
    {
        EquippedPet equippedPet =
            Config.instance.SelectedPlayCharacter.EquippedPetList.Find(
                a => a.HeroPet.AccountHeroPetId == Config.instance.SelectedPlayCharacter.ActivatedAccountHeroPetId);
        if (equippedPet != null)
        {
            if (!equippedPet.HeroPet.Pet.Ridable)
                return 1;
        }
        else
        {
            return 1;
        }

        if (m_playerObject.IsDigging)
            return 2;
        if (m_playerObject.IsCollecting)
            return 2;
        if (m_bAttack)
            return 3;
        if (IsRidingSequence)
            return 4;
        IsRidingSequence = true;
        InGameController.Inst.SendRidePet();
        return 0;
    }

    /// <summary>
    /// Sends the dismount request only while riding.
    /// </summary>
    public void EndRidePet()
    {
        if (!m_character.IsRiding)
            return;

        InGameController.Inst.SendUnRidePet();
    }

    /// <summary>
    /// One second later, revives the hero at full MaxHp if still dead; Invoke calls the method by
    /// name.
    /// </summary>
    public void RevivePlayerAfterClear()
    {
        Invoke("InvokeRevivePlayerAfterClear", 1.0f);
    }
    private void InvokeRevivePlayerAfterClear()
    {
        CPlayerObject player = GetComponent<CPlayerObject>();
        if (player.Dead)
        {
            player.ReviveHero(player.AccountHeroData.MaxHp);
        }
    }
    #endregion

    #region Custom Func

    /// <summary>
    /// Joystick movement. moveVector3 snaps the stick angle to one of 16 directions, which is
    /// turned into camera space, flattened, normalised and written to the agent's velocity at full
    /// speed. A position packet goes out at most every 0.125 s. The hero turns toward the direction
    /// with a lerp factor of 20 × deltaTime, about a third of the way per frame at 60 fps. With no
    /// stick input and no latched button, it stops.
    /// </summary>
    private void ManualMove()
    {
        if (joystick.Move && !m_bAttack && !m_bAttackButton)
        {
            if (m_bInDigging)
                StopDigging();
            if (m_bInCollecting)
                StopCollectingSmoke();

            // Moving by hand drops the current target.
            if (m_trnfTarget != null)
            {
                m_trnfTarget = null;
                m_monsterObject = null;
            }

            Vector3 vc3 = moveVector3(joystick.GetAngle());
            vc3 = Camera.main.transform.TransformDirection(vc3);
            vc3.y = 0;
            vc3.Normalize();
            m_nav.velocity = vc3 * m_nav.speed;

            if (m_fmoveTime + 0.125 < Time.time)
            {
                InGameController.Inst.SendPlayerMovement(m_playerObject.AccountHeroData.AccountHeroId, m_trnfChar.position, m_trnfChar.eulerAngles.y, true);
                m_fmoveTime = Time.time;
            }

            if (vc3 != Vector3.zero)
            {
                Quaternion from = transform.rotation;
                Quaternion to = Quaternion.LookRotation(vc3);
                m_trnfChar.rotation = Quaternion.Lerp(from, to, 20.0f * Time.deltaTime);
            }
            m_playerObject.Running = true;
        }
        else if (!m_bAttackButton)
        {
            StopManualMove();
        }
    }

    /// <summary>
    /// Sends a final position once when running stops. If MaintainAutoBattleId is 1, m_bAutoBattle
    /// is set and the toggle is on, auto-battle restarts; the flag is cleared first and
    /// AutoBattle's guards decide.
    /// </summary>
    public void StopManualMove()
    {
        if (m_playerObject.Running)
        {
            InGameController.Inst.SendPlayerMovement(m_playerObject.AccountHeroData.AccountHeroId, m_trnfChar.position, m_trnfChar.eulerAngles.y, true);
            m_playerObject.Running = false;
        }

        if (PlayerPrefs.GetInt("MaintainAutoBattleId", 0) == 1 && m_bAutoBattle == true && m_toggleAuto.isOn)
        {
            m_bAutoBattle = false;
            AutoBattle(true);
        }
    }

    /// <summary>
    /// Per-frame step of nav-driven movement; joystick input or an invalid or partial path cancels
    /// it. Auto-battle uses it to chase targets, starting one hunting coroutine. Collecting sends
    /// the start request within MiningRange - 1, and quest modes keep retargeting quest monsters.
    /// Otherwise it sends positions and, once within stopping distance and 10 XZ units of
    /// AutomovePosition with no path or no velocity, ends the move. It then lands or takes off if
    /// asked, talks to the quest NPC, resumes auto-battle, casts a reserved skill, or turns auto
    /// on.
    /// </summary>
    private void AutoMove()
    {
        if (m_bAttack)
            return;

        if (joystick.Move)
        {
            m_gameUI.CloseTargetInfo();
            m_bOpenTargetHp = false;
            m_bUseSkill = false;
            // Sends the final position and move-end while the movement state is still intact,
            // before StopAuto clears it.
            MoveChanged(false);
            StopAuto();
            return;
        }
        if (m_nav.pathStatus == NavMeshPathStatus.PathInvalid || m_nav.pathStatus == NavMeshPathStatus.PathPartial)
        {
            StopAuto();
            return;
        }
        if (m_bUseSkill)
            m_bUseSkill = false;

        if (m_bAuto == false && m_bAutoBattle == false)
            m_playerObject.SetHUDAutoMove();

        if (m_bAuto)
        {
            if (m_bAutoFindTarget == false)
            {
                if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.GoldDungeon)
                {
                    StartCoroutine("AutoFindPath");
                }
                else if (m_playerObject.m_bIsAttackByHero)
                {
                    StartCoroutine(FindCounterAttackTraceTarget(m_playerObject.m_nAttackerId));
                }
                else
                {
                    StartCoroutine(AutoFindNewTarget(0));
                }       
            }

            // The destination is reset only when the target has moved, so the agent does not
            // recompute its path every frame.
            if (m_trnfTarget != null && m_oldTargetPosition != m_trnfTarget.position)
            {
                m_nav.destination = m_trnfTarget.position;
                m_oldTargetPosition = m_trnfTarget.position;
            }
                
        }
        else if (m_bInCollecting)
        {
            if (m_fmoveTime + 0.125 < Time.time)
            {
                InGameController.Inst.SendPlayerMovement(m_playerObject.AccountHeroData.AccountHeroId, m_trnfChar.position, m_trnfChar.eulerAngles.y, true);
                m_fmoveTime = Time.time;
            }

            if (m_nav.remainingDistance <= m_nav.stoppingDistance)
            {
                float fDist = m_trnfMineral != null ? Vector3.Distance(transform.position, m_trnfMineral.position) : float.MaxValue;
                if (m_trnfMineral != null && fDist <= 
                    Config.instance.GouthanMine.GouthanMineMineralList.Find(a => a.MineralId == m_nMineralId).MiningRange - 1)
                {
                    m_nav.stoppingDistance = 0;
                    m_nav.ResetPath();
                    m_playerObject.Running = false;
                    m_bAutoMove = false;
                    m_inGame.FollowBackCamera(false);
                    Debug.Log("Send From PlayerMovement");
                    if (m_character.IsRiding)
                        EndRidePet();

                    ((GouthanMineController)m_inGame.Controller).SendGouthanMineMiningStart(m_nMineralArrangeId, m_lnMineralInstanceId);
                }
            }
            return;
        }
        else if (m_character.AutoQuest && !CompleteQuest())
        {
            if (m_character.MainQuest.Type == 2 ||
                m_character.MainQuest.Type == 3)
            {
                MoveQuestMonster(m_character.MainQuest.MonsterId);
            }
        }
        
        if(m_character.AutoDailyQuest)
        {
            DailyQuest quest = m_character.DailyQuest;
            MoveQuestMonster(quest.CurrentRound.MonsterId);
        }

        if(m_character.AutoSuppressionQuest)
        {
            SuppressionQuest quest = m_character.SuppressionQuest;
            MoveQuestMonster(quest.CurrentRound.MonsterId);
        }
        

        if (m_fmoveTime + 0.125 < Time.time)
        {
            InGameController.Inst.SendPlayerMovement(m_playerObject.AccountHeroData.AccountHeroId, m_trnfChar.position, m_trnfChar.eulerAngles.y, true);
            m_fmoveTime = Time.time;
        }

        Vector3 velocity = m_nav.velocity;
        // Check if we've reached the destination
        if (!m_nav.pathPending)
        {
            Vector3 onlyXZCharPos = new Vector3(transform.position.x, 0, transform.position.z);
            Vector3 onlyXZTargetPos = new Vector3(m_character.AutomovePosition.x, 0, m_character.AutomovePosition.z);
            // 10 units squared is 100. Compared in XZ so a height gap alone does not prevent
            // arrival.
            if (m_nav.remainingDistance <= m_nav.stoppingDistance && (onlyXZCharPos - onlyXZTargetPos).sqrMagnitude < 10.0f * 10.0f)
            {
                if (!m_nav.hasPath || m_nav.velocity.sqrMagnitude == 0f)
                {
                    m_nav.stoppingDistance = 0;
                    m_nav.ResetPath();
                    m_playerObject.Running = false;
                    m_bAutoMove = false;
                    m_inGame.FollowBackCamera(false);
                    // Fly-on-arrival takes off and ends this frame. A flying hero that should not
                    // stay flying lands. If landing is refused, AutoMoveEndFly is set so a later
                    // arrival while still flying skips the landing attempt.
                    if (!m_character.IsFlying && m_character.AutoMoveEndFly)
                    {
                        Fly(true);
                        return;
                    }
                    if (m_character.IsFlying && !m_character.AutoMoveEndFly)
                    {
                        int nResult = Fly(false);
                        if (nResult != 0)
                            m_character.AutoMoveEndFly = true;
                        return;
                    }
                    if (!m_bAuto && !m_character.AutoQuest)
                        m_playerObject.SetHUDStopAuto();

                    if (m_character.AutoQuest)
                    {
                        Continent continent = m_character.MainQuest.GetContinentByCompleteNpcId(m_character.MainQuest.CompleteNpcId);
                        Npc npc = continent.NpcList.Find(a => a.NpcId == m_character.MainQuest.CompleteNpcId);
                        // Squared 20 means about 4.5 units from the completion NPC in the XZ
                        // plane.
                        Vector3 beforePos = new Vector3(npc.XPosition, transform.position.y, npc.ZPosition);

                        if (!CompleteQuest())
                            AutoBattle(true);
                        else if (continent.ContinentId == m_character.ContinentId && Vector3.SqrMagnitude(transform.position - beforePos) < 20.0f)
                        {
                            string npcName = "npc_" + m_character.MainQuest.CompleteNpcId.ToString("000#");
                            Debug.Log(npcName);
                            StopAuto();
                            StartCoroutine(StartNpcTalk(npcName));
                            m_playerObject.SetHUDStopAuto();
                        }
                    }
                    else if (((m_character.AutoDailyQuest && !m_character.DailyQuest.Completed) || (m_character.AutoSuppressionQuest && !m_character.SuppressionQuest.Completed)))
                    {
                        AutoBattle(true);
                    }
                    else if (m_bAuto == false && m_nRsvSkillIdx > -1)
                        OnSkill(m_nRsvSkillIdx);
                    else if (Config.instance.SelectedPlayCharacter.IsAutoMovingByIllust)
                    {
                        m_toggleAuto.isOn = true;
                        Config.instance.SelectedPlayCharacter.IsAutoMovingByIllust = false;
                    }
                    // The remembered goal is cleared only when the move ends on its continent.
                    if (m_character.ContinentId == m_character.AutomoveContinentId)
                    {
                        m_character.AutomoveContinentId = -1;
                        m_character.AutomovePosition = Vector3.zero;
                    }
                    return;
                }
            }
            else if (m_character.AutomoveContinentId == m_character.ContinentId)
            {
                // Runs AutoMove again once per component lifetime when the goal lies on this
                // continent but has not been reached.
                if (_isFirst == false)
                {
                    _isFirst = true;
                    AutoMove();
                }
            }
        }
    }

    /// <summary>
    /// Called each AutoMove frame during quest auto modes, and acts only while there is no target.
    /// It resets m_nTargetDistance from the range type and restarts AutoFindNewTarget for
    /// nMonsterId. A started coroutine runs up to its first yield at once, so m_trnfTarget may
    /// already be set on the next line. If so, the agent heads there with the attack range as
    /// stopping distance.
    /// </summary>
    public void MoveQuestMonster(int nMonsterId)
    {
        if (m_trnfTarget == null)
        {
            switch (m_nAutoBattleRangeType)
            {
                case 0:
                    m_nTargetDistance = 100;
                    break;
                case 1:
                    m_nTargetDistance = 15;
                    break;
                case 2:
                    m_nTargetDistance = 100;
                    break;
            }
            m_bAutoFindTarget = false;
            StopCoroutine("AutoFindNewTarget");
            StartCoroutine(AutoFindNewTarget(nMonsterId));
            if (m_trnfTarget != null)
            {
                if (m_oldTargetPosition != m_trnfTarget.position)
                {
                    m_nav.destination = m_trnfTarget.position;
                    m_oldTargetPosition = m_trnfTarget.position;
                }
                float fTargetDistance = 0;
                if (m_character.GetEquippedHeroGear(6) == null)
                    fTargetDistance = Config.instance.DefaultCharacterList[m_character.ParentHeroId - 1].AttackRange;
                else
                    fTargetDistance = Config.instance.GearList.Find(a => a.GearId == m_character.GetEquippedHeroGear(6).GearId).AttackRange;

                m_nav.stoppingDistance = fTargetDistance;
            }
        }
    }


    /// <summary>
    /// Cache of the last snapped direction sector and its vector, for moveVector3.
    /// </summary>
    private int m_DirectionIdx;
    private Vector3 m_vecDirection = Vector3.zero;
    private Vector3 m_vecAutoQuestPos = Vector3.zero;
    private Vector3 m_oldTargetPosition = Vector3.zero;
    private Vector3 m_oldAutomovePosition = Vector3.zero;
    /// <summary>
    /// Snaps a joystick angle in degrees to one of 16 sectors, each 22.5° wide and centred on a
    /// multiple of 22.5°. The loop tests i from 1 to 15 for an angle in [22.5i - 11.25, 22.5i +
    /// 11.25]; no match leaves sector 0. The vector uses tan(i × 22.5°), with x = +1 for sectors
    /// 0–3 and 12–15 and x = -1 for 4–11, then normalised. Example: 50° falls in sector 2
    /// (33.75–56.25); tan 45° = 1 gives (0.707, 0, 0.707).
    /// </summary>
    private Vector3 moveVector3(float angle)
    {
        int nIndex = 0;
        for (int i = 1; i < 16; ++i)
        {
            float fcAngle = Mathf.Clamp(angle, 22.5f * i - 11.25f, 22.5f * (i + 1) - 11.25f);
            if (fcAngle == angle)
            {
                nIndex = i;
                break;
            }
        }
        if (m_DirectionIdx == nIndex)
            return m_vecDirection;

        float tangent = Mathf.Tan(Mathf.Deg2Rad * nIndex * 22.5f);

        if (nIndex < 4)
        {
            m_vecDirection = new Vector3(1.0f, 0.0f, tangent).normalized;
        }
        else if (nIndex < 8)
        {
            m_vecDirection = new Vector3(-1.0f, 0.0f, -tangent).normalized;
        }
        else if (nIndex < 12)
        {
            m_vecDirection = new Vector3(-1.0f, 0.0f, -tangent).normalized;
        }
        else if (nIndex < 16)
        {
            m_vecDirection = new Vector3(1.0f, 0.0f, tangent).normalized;
        }
        m_DirectionIdx = nIndex;
        return m_vecDirection;
    }

    /// <summary>
    /// Set while a portal entry is in progress; OnTriggerEnter ignores portals while it is true.
    /// </summary>
    private bool m_bEntering = false;
    /// <summary>
    /// A Portal tag leads to a dungeon portal inside the secret chamber and a ground portal
    /// elsewhere. An AirPortal tag starts a flight-mission entry. An NpcTalk tag records the NPC
    /// and sets action button 2 only when its quest is complete; leaving sets button 1.
    /// </summary>
    private void OnTriggerEnter(Collider col)
    {
        if (m_bIsDead)
            return;

        if (col.CompareTag("Portal"))
        {
            if (m_bEntering)
                return;

            if (m_location == PlayerLocation.SecretChamber)
            {
                StartCoroutine(EnterDungeonPortal(col));
            }
            else
            {
                StartCoroutine(EnterGroundPortal(col));
            }
        }
        else if (col.CompareTag("AirPortal"))
        {
            if (m_bEntering)
                return;

            StartCoroutine(EnterAirPortal(col));
        }
        else if (col.CompareTag("NpcTalk"))
        {
            var npcController = col.GetComponentInParent<NPCControl>();
            if (npcController != null && col.transform.parent != null && npcController.QuestComplete)
            {
                m_npcControl = npcController;
                m_gameUI.SetActionButton(2);
            }
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("NpcTalk"))
        {
            m_npcControl = null;
            m_gameUI.SetActionButton(1);
        }
    }

    /// <summary>
    /// Maps air-portal place ids 1 to 4 to quest target ids -7 to -10 and their flight missions. It
    /// is built when the component is created, so Config.instance must exist by then.
    /// </summary>
    private Dictionary<int, LinkedPlaceEntranceInfo> m_linkedPlaceInfoDic = new Dictionary<int, LinkedPlaceEntranceInfo>
    {
        { 1, new LinkedPlaceEntranceInfo(-7, Config.instance.AnkouTomb) },
        { 2, new LinkedPlaceEntranceInfo(-8, Config.instance.TradeShip) },
        { 3, new LinkedPlaceEntranceInfo(-9, Config.instance.BossAnnihilation) },
        { 4, new LinkedPlaceEntranceInfo(-10, Config.instance.Arena) },
    };

    /// <summary>
    /// Works only while flying or in a flying sequence, then waits until IsFlying is true. The
    /// place id is the text after ':' in the collider name ("Portal:2" gives 2), and the place must
    /// be on the current continent. If the main quest targets this place and is unfinished, entry
    /// skips the admission check. Otherwise IsEnterAdmitted decides, and a refusal shows why.
    /// </summary>
    private IEnumerator EnterAirPortal(Collider col)
    {
        if (!Config.instance.SelectedPlayCharacter.IsFlying && !InGameController.Inst.FindPlayer().playerControl.IsFlyingSequence)
        {
            Debug.Log("비행중일 때에만 입장할 수 있습니다.");
            yield break;
        }

        yield return new WaitUntil(() =>
        {
            var check = true;
            return Config.instance.SelectedPlayCharacter.IsFlying == check;
        });

        var placeId = int.Parse(col.name.Split(new char[] { ':' })[1]);
        var linkPlace = Config.instance.LinkPlaceList.Find(a => a.PlaceId == placeId);
        
        if (linkPlace != null)
        {
            if (linkPlace.ContinentId != Config.instance.SelectedPlayCharacter.ContinentId)
            {
                m_bEntering = false;
                yield break;
            }
            m_bEntering = true;
            yield return null;
            m_gameUI.PlaySound("PORTAL");

            var mainQuest = Config.instance.SelectedPlayCharacter.MainQuest;
            int targetContinentId = 0;
            if (mainQuest != null)
                targetContinentId = mainQuest.TargetContinentId;

            if (m_linkedPlaceInfoDic.ContainsKey(placeId))
            {
                if (m_linkedPlaceInfoDic[placeId].flightMission == null)
                {
                    m_bEntering = false;
                    yield break;
                }
                if (targetContinentId == m_linkedPlaceInfoDic[placeId].targetContinentId && !mainQuest.ObjectiveCompleted)
                {
                    EnterAirMission(placeId);
                    yield break;
                }

                if (m_linkedPlaceInfoDic[placeId].flightMission.IsEnterAdmitted)
                {
                    EnterAirMission(placeId);
                }
                else
                {
                    HandleAirPortalRejectMessage(m_linkedPlaceInfoDic[placeId].flightMission.ConditionsOfAdmission, m_linkedPlaceInfoDic[placeId].flightMission.RequiredMainQuestId);
                }
            }
            m_bEntering = false;
        }
    }

    /// <summary>
    /// Shows one message: a clear MainQuest flag shows the required quest id, else a clear Time
    /// flag shows the time message. With both flags set nothing is shown.
    /// </summary>
    private void HandleAirPortalRejectMessage(FlightMissionConditions conditions, int requiredMainQuestId)
    {
        if ((conditions & FlightMissionConditions.MainQuest) == 0)
        {
            m_gameUI.DisplayToastMessage(string.Format(Config.instance.Dic["A10_TXT_152"], requiredMainQuestId), 0, ToastPosition.Center);
        }
        else if ((conditions & FlightMissionConditions.Time) == 0)
        {
            m_gameUI.DisplayToastMessage(Config.instance.Dic["A10_TXT_033"], 0, ToastPosition.Center);
        }
    }

    /// <summary>
    /// Ends a lift sequence that is still flying, then sends the enter request for place 1 to 4.
    /// Other ids send nothing and leave m_bEntering unchanged.
    /// </summary>
    private void EnterAirMission(int placeId)
    {
        if (m_playerObject.IsInFlyingLiftSequence && m_character.IsFlying)
            m_playerObject.EndFlyingLiftSequence(true, true);

        switch (placeId)
        {
            case 1:
                m_inGame.gameUI.SendAnkouTombEnter();
                m_bEntering = false;
                break;
            case 2:
                m_inGame.gameUI.SendTradeShipEnter();
                m_bEntering = false;
                break;
            case 3:
                m_inGame.gameUI.SendBossAnnihilationEnter();
                m_bEntering = false;
                break;
            case 4:
                m_inGame.gameUI.SendArenaEnter();
                m_bEntering = false;
                break;
        }
    }

    Collider m_colPortal = null;
    /// <summary>
    /// When a flying hero touches a ground portal during a move to another continent, the portal is
    /// kept here and entered once the lift ends and IsFlying clears.
    /// </summary>
    void LandingToPortal(bool bFlying)
    {
        if (bFlying)
            return;

        StartCoroutine("LandingToPortalCoroutine");
    }
    IEnumerator LandingToPortalCoroutine()
    {
        yield return new WaitUntil(()=> !Config.instance.SelectedPlayCharacter.IsFlying);
        StartCoroutine(EnterGroundPortal(m_colPortal));
    }

    /// <summary>
    /// Ignored in the gold dungeon. It finds the portal by the id after ':' in the collider name,
    /// then its linked portal on any continent. LinkedPotalId 0 opens the dungeon popup instead.
    /// Entry needs LastCompletedMainChapterId of at least the destination's
    /// EnterRequiredMainChapterId. The scene is Town for continent 0, otherwise Region_ plus the
    /// two-digit id, so continent 3 loads Region_03.
    /// </summary>
    private IEnumerator EnterGroundPortal(Collider col)
    {
        if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.GoldDungeon) yield break;

        if (Config.instance.SelectedPlayCharacter.IsFlying)
        {
            if (m_character.AutomoveContinentId != -1 && m_character.ContinentId != m_character.AutomoveContinentId)
            {
                m_colPortal = col;
                m_playerObject.OnEndFlyingLiftSequence += LandingToPortal;
            }
            Debug.Log("비행중에는 입장할 수 없습니다.");
            yield break;
        }
        m_bEntering = true;
        yield return null;
        m_gameUI.PlaySound("PORTAL");
        int nId = int.Parse(col.name.Split(new char[] { ':' })[1]);

        Portal portal = null;
        bool bFindPortal = false;
        for (int i = 0; i < Config.instance.ContinentList.Count; i++)
        {
            for (int j = 0; j < Config.instance.ContinentList[i].PortalList.Count; j++)
            {
                if (nId == Config.instance.ContinentList[i].PortalList[j].PotalId)
                {
                    portal = Config.instance.ContinentList[i].PortalList[j];
                    break;
                }
            }
            if (portal != null)
                break;
        }

        //던전 포탈 클릭
        if(portal.LinkedPotalId == 0)
        {
            m_bEntering = false;
            m_gameUI.OpenDungeonPopup();
            yield break;
        }

        Continent continent = null;
        for (int i = 0; i < Config.instance.ContinentList.Count; i++)
        {
            for (int j = 0; j < Config.instance.ContinentList[i].PortalList.Count; j++)
            {
                if (portal.LinkedPotalId == Config.instance.ContinentList[i].PortalList[j].PotalId)
                {
                    portal = Config.instance.ContinentList[i].PortalList[j];
                    continent = Config.instance.ContinentList[i];
                    bFindPortal = true;
                    break;
                }
            }
            if (bFindPortal)
                break;
        }

        if (continent.EnterRequiredMainChapterId > m_character.LastCompletedMainChapterId)
        {
            //입장 불가
            m_gameUI.DisplayToastMessage(string.Format(Config.instance.Dic["A02_TXT_050"], continent.EnterRequiredMainChapterId), 0, ToastPosition.Center);
            m_bEntering = false;
            yield break;
        }
        m_gameUI.CloseTargetInfo();
        m_gameUI.CloseTargetPlayerInfo();
        if (portal.ContinentId == 0)
        {
            m_gameUI.StartCoroutine("LoadScene", "Town");
        }
        else
        {
            m_gameUI.StartCoroutine("LoadScene", "Region_" + portal.ContinentId.ToString("0#"));
        }
        
        m_bEntering = false;
    }

    /// <summary>
    /// Secret-chamber portals: refused while flying; otherwise the portal id parsed from the
    /// collider name goes to SecretChamberController.
    /// </summary>
    private IEnumerator EnterDungeonPortal(Collider col)
    {
        if (Config.instance.SelectedPlayCharacter.IsFlying)
        {
            Debug.Log("비행중에는 입장할 수 없습니다.");
            yield break;
        }

        m_bEntering = true;
        yield return null;
        m_gameUI.PlaySound("PORTAL");
        int nId = int.Parse(col.name.Split(new char[] { ':' })[1]);

        m_gameUI.CloseTargetInfo();
        m_gameUI.CloseTargetPlayerInfo();
        if (m_location == PlayerLocation.SecretChamber)
            SecretChamberController.Inst.SendSecretChamberPortalEnter(nId);
        m_bEntering = false;
    }


    /// <summary>
    /// Common entry for nav moves; it does nothing during a lift sequence. In the gold dungeon the
    /// stop distance shrinks by 2, so the default 3 becomes 1 and 0 becomes -2.
    /// </summary>
    public void AutoMoveTarget(int nContinentId, Vector3 position, float fStopDistance = 3.0f, bool bEndFly = false)
    {
        if (m_playerObject.IsInFlyingLiftSequence)
            return;

        if (m_location == PlayerLocation.GoldDungeon)
            fStopDistance = fStopDistance - 2.0f;
        
        StartCoroutine(AutoMoveTargetCoroutine(nContinentId, position, fStopDistance, bEndFly));
    }

    /// <summary>
    /// Stores the goal continent, position and fly-on-arrival on the character; Start reads them
    /// back after a scene load. After one frame, if no lift has started, it either heads for a
    /// portal toward another continent or sets m_bAutoMove and the destination. InGameController
    /// adjusts that destination for the flying state, and fStopDistance is used as stopping
    /// distance.
    /// </summary>
    private IEnumerator AutoMoveTargetCoroutine(int nContinentId, Vector3 position, float fStopDistance = 3.0f, bool bEndFly = false)
    {
        Debug.Log("nContinentID ::: " + nContinentId + " ::: position ::: " + position + " ::: fStopDistance ::: " + fStopDistance);
        if (!m_bAuto)
        {
            if (m_nRsvSkillIdx == -1)
                m_playerObject.SetHUDAutoMove();

            m_inGame.FollowBackCamera(true);
        }
        m_character.AutomoveContinentId = nContinentId;
        m_character.AutomovePosition = position;
        m_character.AutoMoveEndFly = bEndFly;

        ResetAllAnimatorParameter();
        if (m_character.ContinentId != nContinentId)
        {
            yield return null;
            if (m_playerObject.IsInFlyingLiftSequence)
                yield break;
            MoveToPortal(nContinentId);
        }
        else
        {
            yield return null;
            if (m_playerObject.IsInFlyingLiftSequence)
                yield break;
            m_bAutoMove = true;
            m_playerObject.Running = true;
            m_nav.SetDestination(InGameController.Inst.AdjustDestinationPoint(position, m_character.IsFlying));
            m_inGame.FollowBackCamera(!m_bAuto);
            m_nav.stoppingDistance = fStopDistance;

            m_character.AutoMoveStoppingDistance = fStopDistance;
        }
        yield return null;
    }

    /// <summary>
    /// Routes toward another continent one hop at a time. With a single portal here it walks to the
    /// only Portal-tagged object. Otherwise fixed rules rewrite the goal to the next continent on
    /// the way: from 0 toward 9, 7, 6 or 10 the hop is 8, and from 8 toward 10, 9 or 7 it is 6. It
    /// then picks the portal linking to that continent, falling back to the one toward continent 0.
    /// </summary>
    private void MoveToPortal(int nContinentId)
    {
        Continent currentContinent = Config.instance.ContinentList.Find(a => a.ContinentId == m_character.ContinentId);
        if (currentContinent == null)
            return;
        List<Portal> portalList = currentContinent.PortalList;
        
        if (m_playerObject.IsInFlyingLiftSequence)
            return;

        if(portalList.Count == 1)
        {
            GameObject gameObjectPortal = GameObject.FindGameObjectWithTag("Portal");
            m_bAutoMove = true;
            m_character.AutoMoveEndFly = false;
            m_nav.SetDestination(InGameController.Inst.AdjustDestinationPoint(gameObjectPortal.transform.position, m_character.IsFlying));
            m_inGame.FollowBackCamera(!m_bAuto);
            m_playerObject.Running = true;
            m_nav.stoppingDistance = 0;
            return;
        }

        if (m_character.ContinentId == 10 || m_character.ContinentId == 9 || m_character.ContinentId == 7 ||
            m_character.ContinentId == 6 || m_character.ContinentId == 8)
        {
            if (nContinentId >= 1 && nContinentId <= 5)
            {
                nContinentId = 0;
            }
        }

        // In town, goals on continent 3 or 5 are routed through continent 2 or 4.
        if ((nContinentId == 3 || nContinentId == 5) && m_character.InDungeonInfo.Location == PlayerLocation.Town)
        {
            --nContinentId;
        }
        else if ((nContinentId == 9 || nContinentId == 7 || nContinentId == 6 || nContinentId == 10) && m_character.ContinentId == 0)
        {
            nContinentId = 8;
        }
        else if ((nContinentId == 10 || nContinentId == 9 || nContinentId == 7) && m_character.ContinentId == 8)
        {
            nContinentId = 6;
        }
        else if ((nContinentId == 10 || nContinentId == 9) && m_character.ContinentId == 6)
        {
            nContinentId = 7;
        }
        else if (nContinentId == 10 && m_character.ContinentId == 7)
        {
            nContinentId = 9;
        }
        else if ((nContinentId == 0 || nContinentId == 8 || nContinentId == 6) && m_character.ContinentId == 9)
        {
            nContinentId = 7;
        }
        else if ((nContinentId == 0 || nContinentId == 8) && m_character.ContinentId == 7)
        {
            nContinentId = 6;
        }
        else if (nContinentId == 0 && m_character.ContinentId == 6)
        {
            nContinentId = 8;
        }
        else if ((nContinentId == 0 || nContinentId == 6 || nContinentId == 8 || nContinentId == 7) && m_character.ContinentId == 10)
        {
            nContinentId = 9;
        }

        if (SetDestinationContinentPortal(nContinentId))
            return;
        SetDestinationContinentPortal(0);
    }

    /// <summary>
    /// Finds a portal here whose LinkedPotalId belongs to nContinentId, then the Portal-tagged
    /// scene object whose name suffix matches that portal's id. It walks there with zero stopping
    /// distance. Returns false when there is no link or no matching object.
    /// </summary>
    private bool SetDestinationContinentPortal(int nContinentId)
    {
        List<Portal> source = Config.instance.ContinentList.Find(a => a.ContinentId == m_character.ContinentId).PortalList;
        List<Portal> target = Config.instance.ContinentList.Find(a => a.ContinentId == nContinentId).PortalList;
        for (int i = 0; i < source.Count; i++)
        {
            for (int j = 0; j < target.Count; j++)
            {
                if (source[i].LinkedPotalId == target[j].PotalId)
                {
                    GameObject[] portals = GameObject.FindGameObjectsWithTag("Portal");
                    for (int k = 0; k < portals.Length; k++)
                    {
                        if (int.Parse(portals[k].name.Split(new char[] { ':' })[1]).Equals(source[i].PotalId))
                        {
                            m_nav.SetDestination(InGameController.Inst.AdjustDestinationPoint(portals[k].transform.position, m_character.IsFlying));
                            m_character.AutoMoveEndFly = false;
                            m_inGame.FollowBackCamera(!m_bAuto);
                            m_bAutoMove = true;
                            m_playerObject.Running = true;
                            m_nav.stoppingDistance = 0;
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Checks whether a fly cast may begin. It shows a toast for riding, a wrong location or empty
    /// FP, and empty FP also stops auto. It returns silently before the quest requirement is met,
    /// while casting, or when already flying or lifting.
    /// </summary>
    public void CastFly()
    {

        if (Config.instance.SelectedPlayCharacter.MainQuestId < Config.instance.GameConfig.FlyRequiredMainQuestId)
            return;

        if (Config.instance.SelectedPlayCharacter.IsRiding)
        {
            m_gameUI.DisplayToastMessage(Config.instance.Dic["A31_TXT_038"], 0, ToastPosition.Center);
            return;
        }

        if (InGameController.Inst.Location != PlayerLocation.Region && 
            InGameController.Inst.Location != PlayerLocation.AnkouTomb)
        {
            m_gameUI.DisplayToastMessage(Config.instance.Dic["A02_TXT_092"], 0, ToastPosition.Center);
            return;
        }

        if (Config.instance.SelectedPlayCharacter.Fp <= 0)
        {
            StopAuto();
            m_gameUI.DisplayToastMessage(Config.instance.Dic["A02_TXT_098"], 0, ToastPosition.Center);
            return;
        }

        if (IsFlyCasting)
            return;

        if (GetComponent<CPlayerObject>().IsInFlyingLiftSequence || Config.instance.SelectedPlayCharacter.IsFlying)
            return;
    }

    public void StartFlyCasting()
    {
        m_playerObject.PlayFlyCastingEffect(true);
        m_gameUI.StartFlyCasting();
        StartCoroutine(UpdateFlyCasting());
    }

    /// <summary>
    /// Reports progress to the UI each physics step for 3 s, then sends the full value once so the
    /// bar ends complete.
    /// </summary>
    public IEnumerator UpdateFlyCasting()
    {
        float castingDuration = 3.0f;
        for (float t = 0.0f; t < castingDuration; t += Time.deltaTime)
        {
            m_gameUI.UpdateFlyCasting(castingDuration, t);
            yield return new WaitForFixedUpdate();
        }
        m_gameUI.UpdateFlyCasting(castingDuration, castingDuration);
    }

    /// <summary>
    /// Turns off the casting effects and UI, then takes off.
    /// </summary>
    public void CompleteFlyCasting()
    {
        m_playerObject.PlayFlyCastingEffect(false);
        m_playerObject.PlayFlyCastingCompleteEffect();
        m_gameUI.EndFlyCasting();
        Fly(true);
    }


    /// <summary>
    /// Up to 30 tries: a random point inside a sphere of the given range, snapped to the nearest
    /// Walkable edge, accepted when InGameController says it connects to a portal. After 30
    /// failures it returns false with Vector3.zero.
    /// </summary>
    bool RandomPoint(Vector3 center, float range, out Vector3 result, float groundPositionY)
    {
        NavMeshHit hit = new NavMeshHit();
        for (int i = 0; i < 30; i++)
        {
            Vector3 randomPoint = center + UnityEngine.Random.insideUnitSphere * range;
            if (NavMesh.FindClosestEdge(randomPoint, out hit, 1 << NavMesh.GetAreaFromName("Walkable")))
            {
                if (InGameController.Inst.IsConnectedToAnyPortals(hit.position))
                {
                    result = hit.position;
                    return true;
                }
            }
        }
        result = Vector3.zero;
        return false;
    }

    /// <summary>
    /// Takes off when bFlying is true and lands when false, and returns a code. 0 means landing
    /// sent. 1 means in a lift, already in that state, or takeoff sent. 2 means wrong location, 4
    /// no valid landing spot, 5 quest requirement unmet (auto also stops), 7 riding, 8 sequence
    /// running, 9 no mount tier and 10 a mount that cannot fly.
    /// </summary>
    public int Fly(bool bFlying, bool isInAirQuest = false)
    {
        if (Config.instance.SelectedPlayCharacter.MainQuestId < Config.instance.GameConfig.FlyRequiredMainQuestId)
        {
            StopAuto();
            return 5;
        }
        if (Config.instance.SelectedPlayCharacter.IsRiding)
            return 7;
        if (GetComponent<CPlayerObject>().IsInFlyingLiftSequence)
            return 1;
        if (Config.instance.SelectedPlayCharacter.IsFlying == bFlying)
            return 1;
        if (InGameController.Inst.Location != PlayerLocation.Region &&
            InGameController.Inst.Location != PlayerLocation.AnkouTomb)
            return 2;
        if (IsFlyingSequence)
            return 8;

        if (Config.instance.SelectedPlayCharacter.MountTier == null)
        {
            m_gameUI.DisplayToastMessage(Config.instance.Dic["A02_TXT_106"], 0, ToastPosition.Center);
            return 9;
        }
        if(!Config.instance.SelectedPlayCharacter.MountTier.FreeFlyEnabled)
        {
            m_gameUI.DisplayToastMessage(Config.instance.Dic["A02_TXT_140"], 0, ToastPosition.Center);
            return 10;
        }

        IsFlyingSequence = true;

        // Objects named after the two-digit value of each listed location are hidden once a
        // sequence starts; a value of 3 would find the object "03".
        if (GameObject.Find(((int)(PlayerLocation.Region)).ToString("0#")) != null)
            GameObject.Find(((int)(PlayerLocation.Region)).ToString("0#")).SetActive(false);
        if (GameObject.Find(((int)(PlayerLocation.AnkouTomb)).ToString("0#")) != null)
            GameObject.Find(((int)(PlayerLocation.AnkouTomb)).ToString("0#")).SetActive(false);
        if (GameObject.Find(((int)(PlayerLocation.BossAnnihilation)).ToString("0#")) != null)
            GameObject.Find(((int)(PlayerLocation.BossAnnihilation)).ToString("0#")).SetActive(false);

        if(bFlying)
        {
            InGameController.Inst.SendStartTakeOffMotion(m_trnfChar.position);
        }
        else
        {
            Vector3 groundPosition = transform.position;
            groundPosition.y = InGameController.Inst.GetMapHeight(transform.position);
            NavMeshHit hit = new NavMeshHit();

            // Landing needs ground that connects to a portal, unchecked in AnkouTomb, and a
            // Walkable navmesh edge. Otherwise the hero walks to a random valid point within 50,
            // the sequence flag clears, and objects named after continent ids are re-activated.
            if ((InGameController.Inst.Location != PlayerLocation.AnkouTomb && !InGameController.Inst.IsConnectedToAnyPortals(groundPosition)) || !NavMesh.FindClosestEdge(groundPosition, out hit, 1 << NavMesh.GetAreaFromName("Walkable")))
            {
                Vector3 point = Vector3.zero;
                bool validPosition = RandomPoint(groundPosition, 50, out point, groundPosition.y);
                if (validPosition)
                {
                    AutoMoveTarget(m_character.ContinentId, point, 0.0f);
                }
                
                IsFlyingSequence = false;

                foreach (var continent in Config.instance.ContinentList)
                {
                    if (continent.ContinentId != 0 || continent.ContinentId != 6 || continent.ContinentId != 7 || continent.ContinentId != 8 || continent.ContinentId != 9 || continent.ContinentId != 10)
                    {
                        if (GameObject.Find(((int)(continent.ContinentId)).ToString("0#")) != null)
                            GameObject.Find(((int)(continent.ContinentId)).ToString("0#")).SetActive(true);
                    }
                }
                return 4;
            }

            // StopAuto clears the pending continent and auto quest, so both are saved and restored
            // around it to carry the route on after landing.
            int storedRegionId = Config.instance.SelectedPlayCharacter.AutomoveContinentId;
            bool storedRegionIsAutoQuest = Config.instance.SelectedPlayCharacter.AutoQuest;
            // 자동사냥 끈다
            StopAuto();
            // 지역 갈아끼우기
            Config.instance.SelectedPlayCharacter.AutomoveContinentId = storedRegionId;
            // 자동퀘스트 다시 킨다
            Config.instance.SelectedPlayCharacter.AutoQuest = storedRegionIsAutoQuest;

            InGameController.Inst.SendStartLanding(groundPosition, GetComponent<CPlayerObject>().transform.eulerAngles.y);
            return 0;
        }

        return 1;
    }

    /// <summary>
    /// Acts only when bFlying is true. It uses the same landing check as Fly without the AnkouTomb
    /// exemption, and a failed check shows a toast.
    /// </summary>
    public void Land(bool bFlying)
    {
        if (!bFlying)
            return;

        //착지 지점에 네비가 없을 시 비행 중으로 남아있는다
        Vector3 groundPosition = transform.position;
        NavMeshHit hit = new NavMeshHit();
        groundPosition.y = InGameController.Inst.GetMapHeight(transform.position);
        if (!InGameController.Inst.IsConnectedToAnyPortals(groundPosition) || !NavMesh.FindClosestEdge(groundPosition, out hit, 1 << NavMesh.GetAreaFromName("Walkable")))
        {
            m_gameUI.DisplayToastMessage(Config.instance.Dic["A02_TXT_094"], 0, ToastPosition.Center);
            IsFlyingSequence = false;
            foreach (var continent in Config.instance.ContinentList)
            {
                if (continent.ContinentId != 0 || continent.ContinentId != 6 || continent.ContinentId != 7 || continent.ContinentId != 8 || continent.ContinentId != 9 || continent.ContinentId != 10)
                {
                    if (GameObject.Find(((int)(continent.ContinentId)).ToString("0#")) != null)
                        GameObject.Find(((int)(continent.ContinentId)).ToString("0#")).SetActive(true);
                }
            }
            return;
        }

        int storedRegionId = Config.instance.SelectedPlayCharacter.AutomoveContinentId;
        bool storedRegionIsAutoQuest = Config.instance.SelectedPlayCharacter.AutoQuest;
        // 자동사냥 끈다
        StopAuto();
        // 지역 갈아끼우기
        Config.instance.SelectedPlayCharacter.AutomoveContinentId = storedRegionId;
        // 자동퀘스트 다시 킨다
        Config.instance.SelectedPlayCharacter.AutoQuest = storedRegionIsAutoQuest;

        InGameController.Inst.SendStartLanding(groundPosition, GetComponent<CPlayerObject>().transform.eulerAngles.y);
    }

    /// <summary>
    /// Auto-moves to the link place with zero stop distance and fly-on-arrival set, so AutoMove
    /// takes off on arrival.
    /// </summary>
    public void MoveFlyDungeon(int nPlaceId)
    {
        var selectedLinkPlace = Config.instance.LinkPlaceList.Find(a => a.PlaceId == nPlaceId);
        var placeX = selectedLinkPlace.XPosition;
        var placeY = selectedLinkPlace.YPosition;
        var placeZ = selectedLinkPlace.ZPosition;

        AutoMoveTarget(selectedLinkPlace.ContinentId, new Vector3(placeX, placeY, placeZ), 0.0f, true);

    }

    /// <summary>
    /// Sends the hero toward place nPlaceId according to location; a flying hero is handled as if
    /// in town. Town enters directly. Region starts a forced flight, asking for boss info first for
    /// place 3. ActualTraining and GouthanMine record PlaceId and exit, and Start in the next scene
    /// enters the place.
    /// </summary>
    public void ForceMoveToFlyDungeon(int nPlaceId)
    {
        PlayerLocation location = m_location;
        if (m_character.IsFlying)
        {
            location = PlayerLocation.Town;
        }

        switch (location)
        {
            case PlayerLocation.Town:
                StopAuto();
                EnterDungeonEndLoadingScene(nPlaceId);
                break;
            case PlayerLocation.Region:
                m_nForceMovePlaceId = nPlaceId;
                Config.instance.SelectedPlayCharacter.ForceMovePlaceId = nPlaceId;
                if (m_nForceMovePlaceId == 3)
                    m_gameUI.SendBossAnnihilationInfo(false);

                ForceMovePlay(true);
                break;
            case PlayerLocation.ActualTraining:
                Config.instance.SelectedPlayCharacter.PlaceId = nPlaceId;
                ActualTrainingController.Inst.SendActualTrainingExit();
                break;
            case PlayerLocation.GouthanMine:
                Config.instance.SelectedPlayCharacter.PlaceId = nPlaceId;
                GouthanMineController.Inst.SendGouthanMineExit();
                break;
        }
    }

    /// <summary>
    /// Disables the collider and clears the dead animation for the transition. In a Region the hero
    /// lifts off, loading shows, and the enter request follows 2 s later; elsewhere it runs at
    /// once. Its bool parameter matches the OnEndFlyingLiftSequence handler signature.
    /// </summary>
    private void ForceMovePlay(bool bFly)
    {
        GetComponent<Collider>().enabled = false;
        GetComponent<CPlayerObject>().GetComponent<Animator>().SetBool("dead", false); // 캐릭터 부활
        if (InGameController.Inst.Location == PlayerLocation.Region)
        {
            m_playerObject.UpdateFlying(true, true);
            m_gameUI.SetLoading(true);
            Invoke("InvokedOpenLoadingPanel", 2.0f);
        }
        else
        {
            InvokedOpenLoadingPanel();
        }
    }

    /// <summary>
    /// Re-enables the collider. A hero at 0 HP is refused with a toast, shown dead and grounded.
    /// Otherwise it sends the enter request for place 1 to 5 with Teleport set, then hides loading.
    /// </summary>
    private void InvokedOpenLoadingPanel()
    {
        Config.instance.SelectedPlayCharacter.SelectedFlyDungeon = 0;
        GetComponent<Collider>().enabled = true;
        if (m_character.Hp <= 0)
        {
            m_gameUI.DisplayToastMessage(Config.instance.Dic["A03_TXT_410"], 0, ToastPosition.Center);
            GetComponent<CPlayerObject>().GetComponent<Animator>().SetBool("dead", true);
            GetComponent<CPlayerObject>().UpdateFlying(false, true);
            m_gameUI.SetLoading(false);
            return;
        }

        switch (m_nForceMovePlaceId)
        {
            case 1:
                m_character.Teleport = true;
                m_gameUI.SendAnkouTombEnter();
                break;
            case 2:
                m_character.Teleport = true;
                m_gameUI.SendTradeShipEnter();
                break;
            case 3:
                m_character.Teleport = true;
                m_gameUI.SendBossAnnihilationEnter();
                break;
            case 4:
                m_character.Teleport = true;
                m_gameUI.SendArenaEnter();
                break;
            case 5:
                m_character.Teleport = true;
                m_gameUI.SendTournamentArenaTrialEnter();
                break;
        }

        m_gameUI.SetLoading(false);
    }

    /// <summary>
    /// Loading-end handler: takes off, restores the place id from the character, removes itself,
    /// and hooks ForceMovePlay to the lift end so entry starts after takeoff.
    /// </summary>
    private void ForceFlyForEnterDungeon()
    {
        Fly(true, true);
        m_nForceMovePlaceId = Config.instance.SelectedPlayCharacter.ForceMovePlaceId;
        m_gameUI.LoadingCtrl.OnEndLoadingScene -= ForceFlyForEnterDungeon;
        m_playerObject.OnEndFlyingLiftSequence += ForceMovePlay;
    }
    #endregion
}
