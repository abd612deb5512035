/*
 * Runs a networked monster on the client: it queues the attacks and skills announced for the
 * monster, files the server's hero hit results under them, and passes those results to the game
 * controller only when the matching animation or projectile event fires. AddAttackInfo appends
 * entries to AttackInfoQueue, up to three. AddAttackHitResult attaches each hit to the newest
 * entry, Update plays the head entry, and AttackEvent, SkillResultEvent or a projectile coroutine
 * delivers its hits and removes it. Update also moves the monster by ownership, chasing the local
 * hero when targeting it and walking home when controlled, and reports position through
 * SendMonsterMovementEvent. RemoveObject and OnDestroy flush the pending hits through
 * ClearAttackInfo.
 */
using ClientCommon;
using ClientCommon.PacketData;
using ClientCommon.ServerEventBody;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.AI;

public class CMonsterObject : CObject, IMonsterAnimationEvent
{
    /// <summary>
    /// Set when AddAttackInfo turns an attack away because the queue is full. While set, a later
    /// hit for a hero already in the newest entry is spread over the queue as extra damage instead
    /// of being added as a node. Every event that dequeues an entry clears it.
    /// </summary>
    private bool m_bOverAttackInfo;
    /// <summary>
    /// Upper bound on AttackInfoQueue length; a fourth announced attack is dropped and only raises
    /// m_bOverAttackInfo.
    /// </summary>
    private const int MAX_BEGINATTACKCOUNT = 3;
    /// <summary>
    /// One hero's hit result waiting to be shown, plus the extra damage gathered from attacks that
    /// overflowed the queue. nAddDamage is passed with the body to HandlePlayerHitResult.
    /// </summary>
    public class AttackInfoNode
    {
        public SEBHeroHitEventBody m_body;
        public int nAddDamage;
        public AttackInfoNode(SEBHeroHitEventBody body)
        {
            m_body = body;
        }
    }
    /// <summary>
    /// One queued monster attack or skill. m_nAttackNo of -1 marks a skill, which Update plays
    /// through UpdateSkill. HeroHitEventBody1 holds results for the first hit and HeroHitEventBody2
    /// those for later hits of a multi-hit skill; SkillResultEvent delivers them in that order.
    /// </summary>
    public class AttackInfo
    {
        public int m_nAttackNo;
        public int m_nSkillID;
        public Vector3 m_vecTargetPosition;
        public float m_fRotateY;

        public List<AttackInfoNode> HeroHitEventBody1 = new List<AttackInfoNode>();
        public List<AttackInfoNode> HeroHitEventBody2 = new List<AttackInfoNode>();

        /// <summary>
        /// Set by SkillResultEvent once HeroHitEventBody1 has been delivered; from then on
        /// AddDamage, GetUserIdCount and ClearAttackInfo skip that list so its results are not
        /// counted or sent twice.
        /// </summary>
        public bool m_bFirstAttackComplate;

        public AttackInfo(int nAttackNo, int nSkillId, Vector3 vecTargetPosition, float fRotateY)
        {
            m_nAttackNo = nAttackNo;
            m_nSkillID = nSkillId;
            m_vecTargetPosition = vecTargetPosition;
            m_fRotateY = fRotateY;
        }
        /// <summary>
        /// bFirstAttack picks the list: true files the body under the first hit, false under the
        /// later hits.
        /// </summary>
        public void AddAttackInfoNode(SEBHeroHitEventBody body, bool bFirstAttack)
        {
            if(bFirstAttack ==true)
            {
                HeroHitEventBody1.Add(new AttackInfoNode(body));
            }
            else
            {
                HeroHitEventBody2.Add(new AttackInfoNode(body));
            }
        }
        /// <summary>
        /// Adds nDamage to every node of that hero, in HeroHitEventBody1 only while the first hit
        /// is still pending. A hero with nodes in both lists receives the full amount in each.
        /// </summary>
        public void AddDamage(int nAccountId, int nDamage)
        {
            if(m_bFirstAttackComplate == false)
            {
                AddDamage(HeroHitEventBody1, nAccountId, nDamage);
            }
            AddDamage(HeroHitEventBody2, nAccountId, nDamage);
        }

        /// <summary>
        /// Matches on accountHeroId; a hero with no node here gets nothing.
        /// </summary>
        private void AddDamage(List<AttackInfoNode> list, int nAccountId, int nDamage)
        {
            foreach (var a in list)
            {
                if (a.m_body.accountHeroId == nAccountId)
                {
                    a.nAddDamage += nDamage;
                }
            }
        }

        private bool IsUserIdExist(List<AttackInfoNode> list, int nAccountId)
        {
            foreach (var a in list)
            {
                if (a.m_body.accountHeroId == nAccountId)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Counts lists, not nodes: a hero in both lists gives 2, in only one gives 1, with several
        /// nodes in the same list still 1. A delivered HeroHitEventBody1 no longer counts.
        /// </summary>
        public int GetUserIdCount(int nAccountId)
        {
            int nCount = 0;
            if(m_bFirstAttackComplate == false)
            {
                if(IsUserIdExist(HeroHitEventBody1, nAccountId) == true)
                {
                    nCount++;
                }
            }
            if(IsUserIdExist(HeroHitEventBody2, nAccountId) == true)
            {
                nCount++;
            }
            return nCount;
        }

        /// <summary>
        /// Walks backwards so RemoveAt does not shift an unvisited element into the current index.
        /// </summary>
        private void RemoveHeroHitEventBody(List<AttackInfoNode> list, int nAccountId)
        {
            for(int i= list.Count-1; i >= 0; i--)
            {
                if(list[i].m_body.accountHeroId == nAccountId)
                {
                    list.RemoveAt(i);
                }
            }
        }
        /// <summary>
        /// Clears the hero from both lists whether or not the first hit was already delivered.
        /// </summary>
        public void RemoveAttackInfoUserId(int nAccountId)
        {
            RemoveHeroHitEventBody(HeroHitEventBody1, nAccountId);
            RemoveHeroHitEventBody(HeroHitEventBody2, nAccountId);
        }
    }

    /// <summary>
    /// FIFO of announced attacks: index 0 is the one playing and is removed by the event that
    /// delivers it, while new hit results attach to the last entry.
    /// </summary>
    public List<AttackInfo> AttackInfoQueue = new List<AttackInfo>();

    /// <summary>
    /// Sum of GetUserIdCount over all queued entries; AddAttackHitResult uses it as the number of
    /// shares to split overflow damage into.
    /// </summary>
    private int GetAttackInfoUserIdCount(int nAccountId)
    {
        int nCount = 0;
        foreach (var a in AttackInfoQueue)
        {
            nCount += a.GetUserIdCount(nAccountId);
        }
        return nCount;
    }

    /// <summary>
    /// Strips one hero from every entry and drops any entry left with no nodes, including entries
    /// that never had any. Iterates from the end so removals do not skip entries. The result is
    /// always true.
    /// </summary>
    public bool RemoveAttackInfoUserId(int nAccountId)
    {
        for (int i = AttackInfoQueue.Count - 1; i >= 0; i--)
        {
            AttackInfoQueue[i].RemoveAttackInfoUserId(nAccountId);
            if ((AttackInfoQueue[i].HeroHitEventBody1.Count + AttackInfoQueue[i].HeroHitEventBody2.Count) <= 0)
            {
                AttackInfoQueue.RemoveAt(i);
            }
        }
        return true;
    }

    /// <summary>
    /// Sends every queued result still pending to the controller at once, each with its extra
    /// damage, then empties the queue. Called from OnDestroy and RemoveObject so results are not
    /// lost when the monster stops playing attacks.
    /// </summary>
    public void ClearAttackInfo()
    {
        for (int i = 0; i < AttackInfoQueue.Count; i++)
        {
            // The completion flag sits in the loop condition, so a first hit already delivered by
            // SkillResultEvent is not sent again.
            for (int j = 0; AttackInfoQueue[i].m_bFirstAttackComplate == false && j < AttackInfoQueue[i].HeroHitEventBody1.Count; j++)
            {
                m_inGameController.HandlePlayerHitResult(AttackInfoQueue[i].HeroHitEventBody1[j].m_body, AttackInfoQueue[i].HeroHitEventBody1[j].nAddDamage);
            }
            for (int j = 0; j < AttackInfoQueue[i].HeroHitEventBody2.Count; j++)
            {
                m_inGameController.HandlePlayerHitResult(AttackInfoQueue[i].HeroHitEventBody2[j].m_body, AttackInfoQueue[i].HeroHitEventBody2[j].nAddDamage);
            }
        }
        AttackInfoQueue.Clear();
    }

    /// <summary>
    /// With three entries already queued the new attack is not stored; its hits then reach
    /// AddAttackHitResult while m_bOverAttackInfo is set and are folded into the queued entries as
    /// damage.
    /// </summary>
    public void AddAttackInfo(int nAttackNo, int nSkillId, Vector3 vecTargetPosition, float fRotateY)
    {
        if (AttackInfoQueue.Count >= MAX_BEGINATTACKCOUNT)
        {
            m_bOverAttackInfo = true;
            return;
        }

        AttackInfo info = new AttackInfo(nAttackNo, nSkillId, vecTargetPosition, fRotateY);
        AttackInfoQueue.Add(info);
    }

    /// <summary>
    /// Files one hero hit result under the newest queued attack; with an empty queue the result is
    /// dropped.
    /// </summary>
    public void AddAttackHitResult(SEBHeroHitEventBody HeroHitEvent, bool bSkill)
    {
        if (AttackInfoQueue.Count == 0)
        {
            return;
        }

        int nIndex = AttackInfoQueue.Count - 1;
        AttackInfo list = AttackInfoQueue[nIndex];
        // How many lists of the newest entry already hold this hero; more than zero during
        // overflow means the hit belongs to an attack that was not queued.
        int nBeginAttackCount = list.GetUserIdCount(HeroHitEvent.accountHeroId);
        if (m_bOverAttackInfo == true && nBeginAttackCount > 0)
        {
            // A zero-damage overflow hit adds nothing, so it is ignored.
            if (HeroHitEvent.hitResult.hpDamage == 0)
            {
                return;
            }

            // The count is at least 1 here because the newest entry already contains the hero, so
            // the division below cannot be by zero.
            int nAttackInfoCount = GetAttackInfoUserIdCount(HeroHitEvent.accountHeroId);
            int nDevideDamage = HeroHitEvent.hitResult.hpDamage / nAttackInfoCount;
            int nLeftDemage = HeroHitEvent.hitResult.hpDamage % nAttackInfoCount;
            // Even split with the remainder on the head entry. Example: hpDamage 10 with the hero
            // in one list of each of three entries gives share 3, remainder 1, so entry 0 adds 4
            // and the other two add 3, totalling 10.
            for (int i = 0; i < AttackInfoQueue.Count; i++)
            {
                if (i == 0)
                {
                    AttackInfoQueue[i].AddDamage(HeroHitEvent.accountHeroId, nDevideDamage + nLeftDemage);
                }
                else
                {
                    AttackInfoQueue[i].AddDamage(HeroHitEvent.accountHeroId, nDevideDamage);
                }
            }
        }
        else if (!bSkill)
        {
            list.AddAttackInfoNode(HeroHitEvent, true);
        }
        else if (bSkill )
        {
            // A skill hit with hitCount 0 or 1 is the first hit; any higher count goes to the
            // later-hit list that SkillResultEvent sends on its second call.
            if(HeroHitEvent.hitResult.hitCount == 0 || HeroHitEvent.hitResult.hitCount == 1)
            {
                list.AddAttackInfoNode(HeroHitEvent, true);
            }
            else
            {
                list.AddAttackInfoNode(HeroHitEvent, false);
            }
        }
    }
    public long InstanceId { get; private set; }
    /// <summary>
    /// Set by SkillCastingEffectEvent and passed to CMonsterSkillObject.Init in SkillSequence.
    /// </summary>
    public int CastingSkillIndex { get; private set; }

    private GameUI _gameUI;
    /// <summary>
    /// Looked up by the GameObject name "GameUI" on first use and cached.
    /// </summary>
    private GameUI m_gameUI
    {
        get
        {
            if (_gameUI == null)
            {
                _gameUI = GameObject.Find("GameUI").GetComponent<GameUI>();
            }
            return _gameUI;
        }
        set
        {
            _gameUI = value;
        }
    }

    /// <summary>
    /// Depends on SetMonsterType; m_nType starts as an aggressive monster, so this is false until a
    /// boss type is set.
    /// </summary>
    public bool isBoss { get { return m_nType == (int)CHARACTER_TYPE.AGGRESSIVE_BOSS; } }

    /// <summary>
    /// Before Start assigns m_trnfDamagePos this falls back to the monster's own position; Start
    /// later uses the monster's transform when there is no "pos_damage" child.
    /// </summary>
    public Vector3 DamagePosition
    {
        get
        {
            if (this.m_trnfDamagePos == null)
            {
                return this.transform.position;
            }
            else
            {
                return m_trnfDamagePos.position;
            }
        }
    }

    public Transform Target { get { return m_trnfTarget; } }
    public bool Attack { get { return m_bAttack; } set { m_bAttack = value; } }
    public Mob MobData { get { return m_mob; } }
    public Ownership OwnerShip { get { return m_ownerShip; } }

    public bool AttackAnimationPlay
    {
        get { return m_bAttackAniPlay; }
        set { m_bAttackAniPlay = value; }
    }
    public PlayerLocation location { get { return m_location; } }
    public Ownership m_ownerShip;
    protected Ownership m_tempOwnership;
    /// <summary>
    /// Home point captured in Start; every give-up and return path sends the agent here.
    /// </summary>
    private Vector3 m_vc3OriginPos;
    /// <summary>
    /// Local player id from Awake; SetMonsterOwnership compares the announced owner with it to
    /// choose between Controller and Subcontroller, or Target and Subordination.
    /// </summary>
    public int m_nOwner;
    private int m_nTarget;
    public int m_nSkillId = 0;
    public int SkillCount = 0;

    protected Transform m_trnfOwner;
    protected Transform m_trnfTarget;
    protected Transform m_trnfDebuffEffect;
    protected Transform m_trnfDamagePos;
    protected Transform m_trnfHitEffect;

    public bool m_bUseSkill;

    /// <summary>
    /// m_fReturnTime holds the time the owner was first seen dead, 0 meaning no return is pending;
    /// m_fmoveTime is the last time a movement event was sent, used for throttling.
    /// </summary>
    protected float m_fAttackTime;
    protected float m_fReturnTime;
    protected float m_fmoveTime;

    /// <summary>
    /// Last frame's position; Update compares it with the current one to choose Idle or Move.
    /// </summary>
    private Vector3 m_vcPreUpdatePos;

    /// <summary>
    /// Hit flash strength. PlayHitShining sets it to 1 and FixedUpdate fades it to 0 while tinting
    /// every material.
    /// </summary>
    protected float m_fHitEffectValue;
    private InGameController m_inGameController;
    private bool m_bChangeOwnerShip;
    protected bool m_bAttack;
    /// <summary>
    /// True while a projectile coroutine is in flight; Update starts no queued attack until it
    /// clears.
    /// </summary>
    protected bool m_bBulletAttack;
    /// <summary>
    /// Set by a CC abnormal state and cleared in RemoveAbnormalState; while set Update returns
    /// before any movement or attack handling.
    /// </summary>
    protected bool m_bCC;
    protected Mob m_mob;
    protected Monster m_monster;
    private PlayerLocation m_location;
    /// <summary>
    /// Guard that keeps a second AttackSequence from running when Update starts it again.
    /// </summary>
    protected bool m_bInAttack;
    protected bool m_bAbleUseSkill;
    private bool m_bAttackAniPlay;
    private int m_nType = (int)CHARACTER_TYPE.AGGRESSIVE_MONSTER;
    /// <summary>
    /// Filled in Start from Renderer.materials, which gives per-renderer material instances, so the
    /// hit tint and reset change this monster only.
    /// </summary>
    List<Material> m_materialList = new List<Material>();
    Vector3 m_vcTargetPosition;
    public List<SEBHeroHitEventBody> SkillReceivedPlayerBodyList = new List<SEBHeroHitEventBody>();
    /// <summary>
    /// GetProjectileHit aims at the hero of the first body here when that hero is known, and
    /// AttackProjectileCoroutine delivers that body when no bullet effect loads.
    /// </summary>
    public List<SEBHeroHitEventBody> AttackReceiveBodyList = new List<SEBHeroHitEventBody>();
    public List<int> SkillHitEffectIndexList = new List<int>();
    /// <summary>
    /// Spawn point from Init, in packet form; boss leash checks and SetMonsterTeleport use it.
    /// </summary>
    ClientCommon.PacketData.PDVector3 m_vcSpawnedPosition;
    float m_fSpawnedRotationY;
    /// <summary>
    /// While true the Controller branch of Update returns before ReturnPosition; SearchDeley clears
    /// it after two seconds.
    /// </summary>
    private bool m_bSearchDeley;
    /// <summary>
    /// Seconds a targeting boss waits before dropping its target, read in Init from the selected
    /// character's continent.
    /// </summary>
    private float m_fBossTargetingInterval;
    /// <summary>
    /// Handle of the boss targeting coroutine so OnDestroy can stop it.
    /// </summary>
    Coroutine saveCoroutine;
    /// <summary>
    /// HP value that SyncHP copies into the mob's HpBar when it is nonzero.
    /// </summary>
    public int m_nLastHP;
    /// <summary>
    /// When false, SearchPlayer still aims at the player but leaves m_tempOwnership untouched;
    /// ResetSendFlag sets it back after half a second.
    /// </summary>
    private bool m_bSend = true;

    public void SetMonsterType(int nType)
    {
        m_nType = nType;
    }

    public Vector3 TargetPosition { get { return m_vcTargetPosition; } }

    /// <summary>
    /// Runs before Init, so m_inGameController and the local player id are ready when Init reads
    /// the pending ownership lists.
    /// </summary>
    void Awake()
    {
        m_inGameController = InGameController.Inst;
        m_nOwner = m_inGameController.PlayerId;
    }
    /// <summary>
    /// Binds the server mob to its config and prefab components, records the spawn pose and takes
    /// any ownership the controller received before this object existed.
    /// </summary>
    public void Init(Mob mob, float fSpawnedPositionX = 0.0f, float fSpawnedPositionY = 0.0f, float fSpawnedPositionZ = 0.0f, float fSpawnedRotationY = 0.0f)
    {
        m_mob = mob;
        // Looked up by MonsterId; the Scale below multiplies the prefab's own scale rather than
        // replacing it.
        m_monster = Config.instance.MonsterList.Find(a => a.MonsterId == mob.MonsterId);
        
        transform.localScale *= m_monster.Scale;

        InstanceId = mob.InstanceId;
        // The HP label is optional and is only set up when a "HpText" child exists.
        if (m_hpText == null 
            && (transform.Find("HpText") != null))
        {
            m_hpText = transform.Find("HpText").GetComponent<TextMesh>();
            m_hpText.text = m_mob.Hp.ToString() + "/" + m_mob.MaxHP.ToString();
        }
        if(m_nav == null)
        {
            m_nav = GetComponent<NavMeshAgent>();
        }
        if(m_ani == null)
        {
            m_ani = GetComponent<Animator>();
        }

        // The agent stops 1.3 units short of the attack range and the mob's AttackRange is then
        // lowered by 0.5, so a chase ends inside the range Update tests. Example: AttackRange 3
        // gives stoppingDistance 1.7 and a stored AttackRange of 2.5.
        if (m_nav != null)
        {
            m_nav.speed = m_mob.MoveSpeed;
            m_nav.stoppingDistance = m_mob.AttackRange - 1.3f;
            m_mob.AttackRange -= 0.5f;

            // The animator speed parameter is scaled to 0.3 of the move speed.
            m_ani.SetFloat("speed", m_mob.MoveSpeed * 0.3f);
        }

        m_fBossTargetingInterval = Config.instance.ContinentList.Find(match =>
            match.ContinentId == Config.instance.SelectedPlayCharacter.ContinentId).BossTargetingInterval;

        if (MobData != null && mob.InstanceType == (int)DUNGEON_INSTANCE_TYPE.BOSS_MONSTER)
        {
            Debug.Log("MonsterObject Start " + InstanceId + " " + mob.InstanceType);
        }

        // All three coordinates at zero mean no spawn point was passed, so the current position is
        // used; a real spawn at the world origin is treated the same way.
        if (fSpawnedPositionX == 0.0f && fSpawnedPositionY == 0.0f && fSpawnedPositionZ == 0.0f)
        {
            m_vcSpawnedPosition = new PDVector3(transform.position.x, transform.position.y, transform.position.z);
        }
        else
        {
            m_vcSpawnedPosition = new PDVector3(fSpawnedPositionX, fSpawnedPositionY, fSpawnedPositionZ);
        }
        m_fSpawnedRotationY = fSpawnedRotationY;

        // Ownership announced before this monster existed is kept in three controller lists by
        // instance id. Each match is applied and removed from its list; the lists are checked
        // Target, Controller, None, so a later match overrides an earlier one.
        for (int i = 0; i < m_inGameController.OwnerTypeTargetMonsterList.Count; ++i)
        {
            if (m_inGameController.OwnerTypeTargetMonsterList[i] == m_mob.InstanceId)
            {
                m_ownerShip = Ownership.Target;
                // A monster that starts as Target reports its position to the server straight
                // away.
                m_inGameController.SendMonsterMovementEvent(InstanceId, transform.position, transform.eulerAngles.y);
                m_inGameController.OwnerTypeTargetMonsterList.Remove(m_mob.InstanceId);
            }
        }

        for (int i = 0; i < m_inGameController.OwnerTypeControllerMonsterList.Count; ++i)
        {
            if (m_inGameController.OwnerTypeControllerMonsterList[i] == m_mob.InstanceId)
            {
                m_ownerShip = Ownership.Controller;
                m_inGameController.OwnerTypeControllerMonsterList.Remove(m_mob.InstanceId);
            }
        }

        for (int i = 0; i < m_inGameController.OwnerTypeNoneMonsterList.Count; ++i)
        {
            if (m_inGameController.OwnerTypeNoneMonsterList[i] == m_mob.InstanceId)
            {
                m_ownerShip = Ownership.None;
                m_inGameController.OwnerTypeNoneMonsterList.Remove(m_mob.InstanceId);
            }
        }
    }

    /// <summary>
    /// Links the monster to the local player; without a player it returns early and leaves target,
    /// damage point, material list and boss coroutine unset.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        if (_gameUI == null)
        {
            m_gameUI = GameObject.Find("GameUI").GetComponent<GameUI>();
        }
        m_vc3OriginPos = transform.position;

        var player = m_inGameController.FindPlayer();

        if (player == null)
        {
            return;
        }

        m_trnfOwner = player.transform;

        // The local player is the default target until ownership or SetUserTarget names another.
        if (m_trnfTarget == null)
        {
            m_trnfTarget = m_trnfOwner;
        }

        m_location = InGameController.Inst.Location;

        m_trnfDamagePos = transform.Find("pos_damage");
        if (m_trnfDamagePos == null)
        {
            m_trnfDamagePos = transform;
        }

        Renderer[] rendererList = GetComponentsInChildren<Renderer>();

        for (int i = 0; i < rendererList.Length; i++)
        {
            for (int j = 0; j < (rendererList[i]).materials.Length; j++)
            {
                m_materialList.Add(rendererList[i].materials[j]);
            }           
        }

        // Only boss instances run the periodic target drop in SearchFieldBossTarget.
        if (MobData != null && MobData.InstanceType == (int)DUNGEON_INSTANCE_TYPE.BOSS_MONSTER)
        {
            saveCoroutine = StartCoroutine(SearchFieldBossTarget());
        }
    }
    // 동적으로 생성된 리소스는 Detroy 될 때 DestroyObject 처리를 해줘야함.
    void OnDestroy()
    {
        // With no controller left there is no pool to return effects to, so cleanup is skipped.
        // Otherwise the hit effect is reparented to the pool container and the debuff effect
        // pushed to the pool, so neither is destroyed with the monster.
        if(InGameController.Inst == null)
        {
            return;
        }
        if(m_trnfHitEffect != null)
        {
            m_trnfHitEffect.SetParent(ResourceContainer.Instance.GameObjectPoolManager.containerTransform);
            m_trnfHitEffect = null;
        }
        if (m_trnfDebuffEffect != null)
        {
            ((InGame)(InGameController.Inst.ControlledView)).PushObjectInPool(m_trnfDebuffEffect.name, m_trnfDebuffEffect.gameObject);
            m_trnfDebuffEffect = null;
        }

        if (saveCoroutine != null)
        {
            StopCoroutine(saveCoroutine);
        }
        // Delivers queued hit results that no animation event will now play.
        ClearAttackInfo();
    }

    void FixedUpdate()
    {
        if (m_fHitEffectValue > 0.0f)
        {
            // The clamp caps the value at 0.5, so a flash from 1.0 starts at half brightness. With
            // a 0.02 fixed step it falls 0.06 per step and reaches 0 in about nine steps; the last
            // pass writes black, which removes the tint.
            m_fHitEffectValue = Mathf.Clamp(m_fHitEffectValue - Time.fixedDeltaTime * 3.0f, 0.0f, 0.5f);
            for (int i = 0; i < m_materialList.Count; ++i)
            {
                m_materialList[i].SetColor("_AddedColor", Color.Lerp(Color.black, Color.white, m_fHitEffectValue));
            }
        }
    }

    /// <summary>
    /// Monsters retagged "Dead" by RemoveObject, trade ships, monsters Init has not bound yet, and
    /// monsters under CC skip all movement and attack logic.
    /// </summary>
    void Update()
    {
        if (!CompareTag("Mob") || this is CTradeShipObject)
        {
            return;
        }

        if (m_monster == null)
        {
            return;
        }

        if (m_bCC == true)
        {
            return;
        }

        if (m_vcPreUpdatePos == transform.position)
        {

            Running = false;
            m_state = ActorState.Idle;
        }
        else
        {
            Running = true;
            m_state = ActorState.Move;
        }

        // Only Controller and Target drive the agent here; None, Subcontroller and any other value
        // leave movement to server events.
        switch (m_ownerShip)
        {
            case Ownership.None:
                break;
            case Ownership.Subcontroller:
                break;
            case Ownership.Controller:
                // Once the owner is tagged Dead the time is noted; 0.7 seconds later, outside any
                // attack animation, the monster heads home and the mark is reset.
                if(m_fReturnTime == 0 && m_trnfOwner.CompareTag("Dead"))
                {
                    m_fReturnTime = Time.time;
                }

                if (m_fReturnTime != 0 && m_fReturnTime + 0.7f < Time.time)
                {
                    if (!m_ani.GetCurrentAnimatorStateInfo(0).IsTag("attack"))
                    {
                        Running = true;                        
                        m_nav.SetDestination(m_vc3OriginPos);
                        m_fReturnTime = 0;
                    }                            
                }
                // 직후에 다시타겟으로 바뀌는 현상때문에 딜레이검색 추가
                if (m_bSearchDeley == true)
                {
                    StartCoroutine(SearchDeley());
                    return;
                }
                ReturnPosition();
                break;
            case Ownership.Target:

                if (m_trnfOwner != null && m_trnfOwner.CompareTag("Dead"))
                {
                    Running = true;                    
                    m_nav.SetDestination(m_vc3OriginPos);
                }

                // Distances are measured on the XZ plane and kept squared, so they are compared
                // with squared ranges and no square root is taken.
                Vector3 vcOrigin = new Vector3(transform.position.x, 0, transform.position.z);
                Vector3 vcTarget = m_trnfTarget == null ? vcOrigin : new Vector3(m_trnfTarget.position.x, 0, m_trnfTarget.position.z);
                float fDegree = (vcTarget - vcOrigin).sqrMagnitude;

                Vector3 vcSpawn = new Vector3(m_vcSpawnedPosition.x, 0, m_vcSpawnedPosition.z);
                float fSpawnDegree = (vcSpawn - vcOrigin).sqrMagnitude;
                
                // Bosses that stray too far from spawn ask the server to teleport them back.
                // Example: ActivityRange 20 triggers once the squared distance exceeds 400.
                if (MobData != null && MobData.InstanceType == (int)DUNGEON_INSTANCE_TYPE.BOSS_MONSTER)
                {
                    if (fSpawnDegree > Mathf.Pow(m_monster.ActivityRange, 2))
                    {
                        m_inGameController.SendMonsterTeleport(InstanceId, m_vcSpawnedPosition, m_fSpawnedRotationY);
                    }
                }
                // Gives up the chase when the target is beyond visibility plus the configured
                // return distance, when the player is flying, or when there is no target. Example:
                // visibility 10 and return distance 5 give up past a squared distance of 225.
                if (fDegree > Mathf.Pow(m_mob.VisibilityDistance + Config.instance.GameConfig.MonsterReturnDistance, 2) ||
                    Config.instance.SelectedPlayCharacter.IsFlying || m_trnfTarget == null)
                {
                    m_tempOwnership = Ownership.Controller;
                    m_ani.ResetTrigger("attack1");
                    m_nav.SetDestination(m_vc3OriginPos);
                }
                else if (fDegree > Mathf.Pow(m_mob.AttackRange, 2) && !m_bAttack && !m_bUseSkill)
                {                   
                    transform.LookAt(m_trnfTarget.position);
                    m_nav.SetDestination(m_trnfTarget.position);
                    StopCoroutine("AttackSequence");
                    m_bInAttack = false;

                    if (m_fmoveTime + 0.25f < Time.time)
                    {
                        m_inGameController?.SendMonsterMovementEvent(InstanceId, transform.position,    transform.eulerAngles.y);
                        m_fmoveTime = Time.time;
                    }
                    break;
                }
                else if (!m_bAttack)
                {
                    StartCoroutine("AttackSequence");
                    m_bInAttack = true;
                    m_nav.ResetPath();
                }
                
                break;
        }

        // Plays the head entry when no attack or projectile is running; the entry stays queued
        // until the event that delivers its hits removes it.
        if (AttackInfoQueue.Count > 0 && !m_bAttack && !m_bBulletAttack)
        {
            if (AttackInfoQueue[0].m_nAttackNo != -1)
            {
                UpdateAttack(AttackInfoQueue[0].m_nAttackNo, AttackInfoQueue[0].m_fRotateY);
            }
            else
            {
                UpdateSkill(AttackInfoQueue[0].m_fRotateY, AttackInfoQueue[0].m_nSkillID, AttackInfoQueue[0].m_vecTargetPosition);
            }
        }
        // Stored last so the next frame's Idle/Move check compares against where the monster ended
        // this frame.
        m_vcPreUpdatePos = transform.position;
    }

    /// <summary>
    /// Only a monster targeting the local hero drops it; the attack trigger is reset so a pending
    /// attack animation does not fire.
    /// </summary>
    public void ChangeTarget()
    {
        if (m_ownerShip != Ownership.Target)
        {
            return;
        }

        m_tempOwnership = Ownership.Controller;
        Running = true;
        m_ani.ResetTrigger("attack1");        
    }

    /// <summary>
    /// Runs for the life of the boss. While targeting it waits the configured interval and then
    /// drops the target when more than one hero is present; otherwise it checks again each frame.
    /// </summary>
    public IEnumerator SearchFieldBossTarget()
    {
        while (true)
        {
            if(m_ownerShip == Ownership.Target)
            {
                yield return new WaitForSeconds(m_fBossTargetingInterval);

                if(m_inGameController.heroManager.Count > 1)
                {
                    ChangeTarget();
                }
            }
            else
            {
                yield return null;
            }
        }
    }

    public IEnumerator SearchDeley()
    {        
        yield return new WaitForSeconds(2.0f);
        m_bSearchDeley = false;
    }

    /// <summary>
    /// Looks up the "Player" object lazily, then aims at the owner only while it is still tagged
    /// Player and within visibility, and never while flying.
    /// </summary>
    void SearchPlayer()
    {
		if (m_trnfOwner == null && GameObject.Find ("Player") != null) 
		{
			m_trnfOwner = GameObject.Find ("Player").transform;
			if (m_trnfTarget == null) 
			{
				m_trnfTarget = m_trnfOwner;
			}
		}

		if (m_trnfOwner == null) {
			return;
		}

        if (!m_trnfOwner.CompareTag("Player"))
        {
            return;
        }

        Vector3 vcTarget = new Vector3(m_trnfOwner.position.x, 0, m_trnfOwner.position.z);
        Vector3 vcOrigin = new Vector3(transform.position.x, 0, transform.position.z);
        float fDegree = (vcTarget - vcOrigin).sqrMagnitude;
        if(fDegree < Mathf.Pow(m_mob.VisibilityDistance, 2) && !Config.instance.SelectedPlayCharacter.IsFlying)
        {
            if(m_bSend == true)
            {
                m_tempOwnership = Ownership.Target;
            }
            
            m_trnfTarget = m_trnfOwner;
        }
    }

    /// <summary>
    /// Walks back home, looking for the player on the way and reporting position at most once per
    /// second.
    /// </summary>
    void ReturnPosition()
    {
        SearchPlayer();

        if (m_fmoveTime + 1.0f < Time.time)
        {
            m_inGameController?.SendMonsterMovementEvent(InstanceId, transform.position, transform.eulerAngles.y);
            m_fmoveTime = Time.time;
        }
       
        // Within stopping distance of the goal the monster counts as arrived and goes idle.
        if (m_nav.stoppingDistance >= m_nav.remainingDistance)
        {
            Running = false;
            m_state = ActorState.Idle;
        }
        else if (!Running)
        {
            Running = true;
        }
    }

    /// <summary>
    /// Started by name so StopCoroutine("AttackSequence") can end it. Each loop waits for the
    /// current attack to finish, then faces the target and reports position once per second, until
    /// ownership leaves Target or CC begins.
    /// </summary>
    protected IEnumerator AttackSequence()
    {
        if (m_bInAttack == true)
        {
            yield break;
        }

        while (m_ownerShip == Ownership.Target && m_bCC == false)
        {
            m_bInAttack = true;
            yield return new WaitUntil(() =>
            {
                return (m_bAttack == false);
            });
           
            // After a 0.7 second pause a dead target sends the monster home as Controller and ends
            // the loop.
            if (m_trnfTarget.CompareTag("Dead")) // 타겟이 죽었는지 검사
            {
                yield return new WaitForSeconds(0.7f);
                Running = true;
                m_ani.ResetTrigger("attack1");
                m_nav.SetDestination(m_vc3OriginPos);
                m_ownerShip = Ownership.Controller;
                break;
            }

            // The target's height is replaced with the monster's own so LookAt only turns it
            // around the vertical axis.
            Vector3 vecTarget = m_trnfTarget.position;
            vecTarget.y = transform.position.y;
            transform.LookAt(vecTarget);
            m_inGameController?.SendMonsterMovementEvent(InstanceId, transform.position, transform.eulerAngles.y);          
            yield return new WaitForSeconds(1.0f);
        }

        // Both flags are reset so Update can start a new attack loop later.
        m_bInAttack = false;
        m_bAttack = false;
        yield return null;
    }

    IEnumerator ResetSendFlag()
    {
        yield return new WaitForSeconds(0.5f);
        m_bSend = true;
    }

    /// <summary>
    /// Maps server ownership to local roles: a Controller owner that is the local player gives
    /// Controller, otherwise Subcontroller; a Hero owner that is the local player gives Target,
    /// otherwise Subordination. Hero ownership also retargets to trnfOwner except in CursedDock.
    /// </summary>
    public void SetMonsterOwnership(MonsterOwnerType ownerType, int nOwner, Transform trnfOwner)
    {
        switch (ownerType)
        {
            case MonsterOwnerType.None:
                m_ownerShip = Ownership.None;
                break;
            case MonsterOwnerType.Controller:
                if (nOwner != m_nOwner)
                {
                    m_ownerShip = Ownership.Subcontroller;
                }
                else
                {
                    m_ownerShip = Ownership.Controller;
                }
                break;
            case MonsterOwnerType.Hero:
                if (nOwner != m_nOwner)
                {
                    m_ownerShip = Ownership.Subordination;
                }
                else
                {
                    m_ownerShip = Ownership.Target;
                }
                if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location != PlayerLocation.CursedDock)
                {
                    m_trnfTarget = trnfOwner;
                }
                break;
        }
    }

    /// <summary>
    /// 강제로 보스 몬스터가 순간이동하게 만든다.
    /// </summary>
    public void SetMonsterTeleport()
    {
        // Puts the monster back on its spawn point; no rotation is passed, so its yaw is kept.
        Vector3 prevPos = new Vector3(m_vcSpawnedPosition.x, m_vcSpawnedPosition.y, m_vcSpawnedPosition.z);
        SetPositionByForce(prevPos);
    }

    /// <summary>
    /// Only a monster targeting the local hero reacts: it becomes Controller, stops its attack loop
    /// and walks home.
    /// </summary>
    public void KillHero()
    {
        if (m_ownerShip == Ownership.Target)
        {
            m_ownerShip = Ownership.Controller;
            StopCoroutine("AttackSequence");
            m_bInAttack = false;
            Running = true;
            m_nav.SetDestination(m_vc3OriginPos);
        }
    }

    /// <summary>
    /// Creates a temporary anchor for the skill that is destroyed after three seconds. AnchorType 1
    /// copies the monster's pose, AnchorType 2 uses the target or a point Range ahead, and any
    /// other type leaves the anchor at the world origin.
    /// </summary>
    public void SkillSequence(MonsterSkill monsterskill)
	{
	    GameObject SummonObject = new GameObject();

        if (monsterskill.AnchorType == 1)
        {
            SummonObject.transform.position = this.transform.position;
            SummonObject.transform.rotation = this.transform.rotation;            
        }
        else if (monsterskill.AnchorType == 2)
        {
            if(m_trnfTarget != null)
            {
                SummonObject.transform.position = m_trnfTarget.position;                            
            }
            else
            {
                SummonObject.transform.position = transform.position + transform.forward * monsterskill.Range;
            }
            SummonObject.transform.rotation = this.transform.rotation;
        }

        Destroy(SummonObject, 3.0f);

        // For SkillType 1 the anchor gets no components and simply expires.
        if (monsterskill.SkillType == 1)
        {
            Debug.Log("Server");
            return;
        }
        
 		// The kinematic setup keeps the rigidbody from falling; CMonsterSkillObject receives the
 		// last casting index from SkillCastingEffectEvent.
 		SummonObject.AddComponent<Rigidbody> ().useGravity = false;
		SummonObject.AddComponent<CMonsterSkillObject>().Init(monsterskill, CastingSkillIndex, PlayerLocation.Region, InstanceId);
	}
	  
	/// <summary>
	/// Returns list indices of skills whose cooldown has run out; an empty skill list or all skills
	/// cooling down give an empty list.
	/// </summary>
	protected List<int> EnableSkillIndex ()
	{
		List<int> indexList = new List<int> ();

        if (m_monster.MonsterSkillList.Count == 0)
		{
			return indexList;
		}

		for (int i = 0; i < m_monster.MonsterSkillList.Count; i++)
		{
			if (m_monster.MonsterSkillList [i].RemainCooltime <= 0f)
			{
				indexList.Add(i);
			}
		}
		return indexList;
	}

	// 몬스터 Animator 컨트롤 파라미터중에 Trigger 컨트롤은 전부 Reset 해줍니다.
	protected void ResetAllAnimatorParameter()
	{
		// Only Trigger parameters are reset; floats, ints and bools keep their values.
		for(int i = 0; i < m_ani.parameterCount; i++)
		{
			if(m_ani.parameters[i].type == AnimatorControllerParameterType.Trigger)
			{
				m_ani.ResetTrigger(m_ani.parameters[i].name);
			}
		}
	}
    /// <summary>
    /// Turns the monster to the server's yaw, stores the target point and skill id that
    /// SkillProjectileCoroutine looks up, and fires the skill animation. m_bUseSkill keeps Update's
    /// chase branch from running meanwhile.
    /// </summary>
    public override void UpdateSkill(float fRotationY, int nSkillId, Vector3 targetPosition)
    {
        Vector3 vecRotate = transform.eulerAngles;
        vecRotate.y = fRotationY;
        transform.eulerAngles = vecRotate;
        if (m_ani == null)
        {
            m_ani = GetComponent<Animator>();
        }
        m_vcTargetPosition = targetPosition;
        m_nSkillId = nSkillId;

		Running = false;
        m_state = ActorState.Attack;
		m_bUseSkill = true;
        m_ani.SetTrigger("skill1");
    }
    /// <summary>
    /// FixedUpdate clamps this to 0.5 before its first tint.
    /// </summary>
    public void PlayHitShining()
    {
        m_fHitEffectValue = 1.0f;
    }
    /// <summary>
    /// Turns the monster into a corpse: clears tint, ownership and attack loop, plays the death
    /// trigger, disables the agent, returns effects to the pool and flushes queued hits. The object
    /// is destroyed two seconds later, after the death animation has had time to play.
    /// </summary>
    public override void RemoveObject()
    {
        for (int i = 0; i < m_materialList.Count; ++i)
        {
            m_materialList[i].SetColor("_AddedColor", Color.black);
        }

        m_ownerShip = Ownership.None;
        StopCoroutine("AttackSequence");

        Destroy(gameObject, 2.0f);

        // The "Dead" tag makes Update skip this monster and is what the owner-dead checks
        // elsewhere in this class look for.
        tag = "Dead";      
        gameObject.layer = LayerMask.NameToLayer("Default");
       
        
        // The agent is only fetched here when the animator was also missing.
        if (m_ani == null)
        {
            m_ani = GetComponent<Animator>();
            m_nav = GetComponent<NavMeshAgent>();
        }
        if (m_ani != null)
        {
            Running = false;
            m_ani.ResetTrigger("attack1");
            m_ani.SetTrigger("dead");
        }

        if (m_nav != null)
        {
            m_nav.ResetPath();
            m_nav.enabled = false;
        }

        if (m_trnfHitEffect != null)
        {
            m_trnfHitEffect.SetParent(ResourceContainer.Instance.GameObjectPoolManager.containerTransform);
            m_trnfHitEffect = null;
        }

        if (m_trnfDebuffEffect != null)
        {
            ((InGame)(InGameController.Inst.ControlledView)).PushObjectInPool(m_trnfDebuffEffect.name, m_trnfDebuffEffect.gameObject);
            m_trnfDebuffEffect = null;
        }

        ClearAttackInfo();
    }

    /// <summary>
    /// No death sound while the loading screen is up; the this != null check uses Unity's object
    /// equality, which is false once the object is destroyed.
    /// </summary>
    public override void PlayDeadSound()
    {
        if (m_gameUI == null)
        {
            return;
        }

        if (m_gameUI.LoadingCtrl == null)
        {
            return;
        }
        if (m_gameUI.LoadingCtrl.IsLoadingActiveSelf)
        {
            return;
        }

        if (this != null)
        {
            SoundController.Instance.PlayMonsterSoundFalloff("sound_mon_die_default", transform.position, 0.5f);
        }
    }

    /// <summary>
    /// Intentionally empty here; HP on this class changes only through AddHp, AddSkillDamage and
    /// SyncHP.
    /// </summary>
    public override void AddDamage(int nDmg, int nCharIdx = 0, int nWeaponIdx = 0)
    {
    }
    /// <summary>
    /// A zero heal is skipped.
    /// </summary>
    public override void AddHp(int nHeal)
    {
        if (nHeal == 0)
        {
            return;
        }
        m_mob.Hp += nHeal;
    }
    public override void AddSkillDamage(int nDmg)
    {
		if(m_mob != null)
		{
			m_mob.Hp -= nDmg;
		}
    }
    /// <summary>
    /// Records the state for RemoveAbnormalState, then shows its effect. The monster holds one
    /// debuff effect at a time, so each new effect returns the previous one to the pool first.
    /// </summary>
    public override void AddAbnormalState(AbnormalState abnormalState, long lnAbnormalStateInstanceId, int nSkillLevel, int nSkillId, int attackerid = 0)
    {
        AbnormalStateInstance abnormalStateInstance = new AbnormalStateInstance();
        abnormalStateInstance.abnormalStateInstance = abnormalState;
        abnormalStateInstance.AbnormalStateInstanceId = lnAbnormalStateInstanceId;

        m_listAbnormalState.Add(abnormalStateInstance);

        if (m_nav == null)
        {
            m_nav = GetComponent<NavMeshAgent>();
        }
        if (m_ani == null)
        {
            m_ani = GetComponent<Animator>();
        }

        switch (abnormalState.Type)
        {
            case (int)AbnormalStateType.DECREASE_MOVE_SPEED:
                if (m_trnfDebuffEffect != null)
                {
                    ((InGame)(InGameController.Inst.ControlledView)).PushObjectInPool(m_trnfDebuffEffect.name, m_trnfDebuffEffect.gameObject);
                }
                // A skill-specific effect is tried first, named from the type plus the skill id in
                // two digits (skill 7 gives "_Skill07"); if that does not load, the plain per-type
                // effect is used.
                m_trnfDebuffEffect = ((InGame)(InGameController.Inst.ControlledView)).PlayCommonEffect
                    ("mflyff_debuff_" + abnormalState.Type + "_Skill" + nSkillId.ToString("00"), transform.position, Quaternion.identity, 0.0f);
                if (m_trnfDebuffEffect == null)
                {
                    m_trnfDebuffEffect = ((InGame)(InGameController.Inst.ControlledView)).PlayCommonEffect
                    ("mflyff_debuff_" + abnormalState.Type, transform.position, Quaternion.identity, 0.0f);
                }
                m_trnfDebuffEffect.SetParent(transform);

                // The agent speed is reset from the mob data.
                m_nav.speed = m_mob.MoveSpeed;
                break;

            case (int)AbnormalStateType.DECREASE_ALL_STATS:
                break;

            case (int)AbnormalStateType.CC:
                int nIndex = 0;
                Vector3 vcLocalPos = Vector3.zero; 
                // Stun anchors its effect at the "pos_top" child and exits before any CC handling
                // when that child is missing. SAND_OF_TIME uses the monster's feet. Any other CC
                // id keeps index 0 at the world origin.
                if (abnormalState.AbnormalStateId == (int)CONTROL_ABNORMAL_STATE_TYPE.STUN)
                {
                    nIndex = 4;
                    if (transform.Find("pos_top") == null)
                    {
                        return;
                    }
                    vcLocalPos = transform.Find("pos_top").position;
                }
                else if (abnormalState.AbnormalStateId == (int)CONTROL_ABNORMAL_STATE_TYPE.SAND_OF_TIME)
                {
                    nIndex = 8;
                    vcLocalPos = transform.position;
                }
                
                if (m_trnfDebuffEffect != null)
                {
                    ((InGame)(InGameController.Inst.ControlledView)).PushObjectInPool(m_trnfDebuffEffect.name, m_trnfDebuffEffect.gameObject);
                }
                m_trnfDebuffEffect = ((InGame)(InGameController.Inst.ControlledView)).PlayCommonEffect
                    ("mflyff_debuff_" + nIndex, vcLocalPos, Quaternion.identity, 0.0f);
                m_trnfDebuffEffect.SetParent(transform);
                // CC forces the idle animation and sets m_bCC, which halts Update until the state
                // is removed.
                m_ani.ResetTrigger("attack1");
                m_ani.SetTrigger("idle");
                Running = false;
                m_state = ActorState.Idle;

                m_bCC = true;
                break;

            // The three per-second HP and MP states share the per-type effect naming.
            case (int)AbnormalStateType.INCREASE_HP_PER_SECOND:
            case (int)AbnormalStateType.DECREASE_HP_PER_SECOND:              
            case (int)AbnormalStateType.DECREASE_MP_PER_SECOND:

                if (m_trnfDebuffEffect != null)
                {
                    ((InGame)(InGameController.Inst.ControlledView)).PushObjectInPool(m_trnfDebuffEffect.name, m_trnfDebuffEffect.gameObject);
                }
                m_trnfDebuffEffect = ((InGame)(InGameController.Inst.ControlledView)).PlayCommonEffect
                    ("mflyff_debuff_" + abnormalState.Type, transform.position, Quaternion.identity, 0.0f);
                m_trnfDebuffEffect.SetParent(transform);
                break;

            case (int)AbnormalStateType.DECREASE_HIT_RATIO:
                if (m_trnfDebuffEffect != null)
                {
                    ((InGame)(InGameController.Inst.ControlledView)).PushObjectInPool(m_trnfDebuffEffect.name, m_trnfDebuffEffect.gameObject);
                }
                m_trnfDebuffEffect = ((InGame)(InGameController.Inst.ControlledView)).PlayCommonEffect
                    ("mflyff_debuff_9", transform.position, Quaternion.identity, 0.0f);
                m_trnfDebuffEffect.SetParent(transform);
                break;

        }
    }
    /// <summary>
    /// Finds the state by the id in the finish event body when one is given, otherwise by
    /// lnAbnormalStateInstanceId. Move speed comes from the body, or 3.0 without one. An unknown id
    /// changes nothing.
    /// </summary>
    public override void RemoveAbnormalState(long lnAbnormalStateInstanceId, object body = null)
    {
		SEBMonsterAbnormalStateFinishedEventBody abnormalBody = body as SEBMonsterAbnormalStateFinishedEventBody;
		AbnormalStateInstance abnormalStateInstance;
		float fMoveSpeed = 0.0f;
        if (body != null)
        {
			abnormalStateInstance = m_listAbnormalState.Find (a => a.AbnormalStateInstanceId == abnormalBody.abnormalStateInstanceId);
			fMoveSpeed = abnormalBody.moveSpeed;
        }
        else
        {
			abnormalStateInstance = m_listAbnormalState.Find (a => a.AbnormalStateInstanceId == lnAbnormalStateInstanceId);
            fMoveSpeed = 3.0f;
        }

		if(abnormalStateInstance != null)
		{
			m_listAbnormalState.Remove (abnormalStateInstance);


        	// The single debuff effect is pooled whichever state removal arrives.
        	if (m_trnfDebuffEffect != null)
        	{
            	((InGame)(InGameController.Inst.ControlledView)).PushObjectInPool(m_trnfDebuffEffect.name, m_trnfDebuffEffect.gameObject);
           		m_trnfDebuffEffect = null;
        	}

			switch (abnormalStateInstance.abnormalStateInstance.Type)
	        {
	            case (int)AbnormalStateType.DECREASE_MOVE_SPEED:            
	                m_nav.speed = fMoveSpeed;
	                break;
	            case (int)AbnormalStateType.DECREASE_ALL_STATS:
	            // Both DECREASE_ALL_STATS and CC end the CC freeze.
	            case (int)AbnormalStateType.CC:

	                m_bCC = false;
	
	                break;
	            case (int)AbnormalStateType.INCREASE_HP_PER_SECOND:          
	                break;
	            case (int)AbnormalStateType.DECREASE_HP_PER_SECOND:
	                break;
	            case (int)AbnormalStateType.DECREASE_MP_PER_SECOND:
	                break;
	            case (int)AbnormalStateType.DECREASE_HIT_RATIO:
	                break;
	        }
		}
        
    }
    /// <summary>
    /// Calls RemoveObject by name after half a second.
    /// </summary>
    public void ReserveDead()
    {
        Invoke("RemoveObject", 0.5f);
    }

	#region IMonsterEvent implementation
    /// <summary>
    /// Animation event for the attack wind-up sound. The id is padded to four digits (12 gives
    /// "0012") and nothing plays during loading.
    /// </summary>
    public void AttackCastingEvent()
    {
        if (m_gameUI.LoadingCtrl.IsLoadingActiveSelf)
        {
            return;
        }
        SoundController.Instance.PlayMonsterSoundFalloff("sound_mon_" + m_monster.MonsterCharacterId.ToString("0000") + "_attack_cast",
            transform.position, 0.8f);   
    }
    
	/// <summary>
	/// Melee impact frame: sends the first result of the head entry's first-hit list with its extra
	/// damage, through the CursedDock controller in that dungeon. The whole entry is then removed
	/// and the overflow flag cleared.
	/// </summary>
	public void AttackEvent()
	{
        if(AttackInfoQueue.Count > 0  && AttackInfoQueue[0].HeroHitEventBody1.Count > 0)
        {
            if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.CursedDock)
            {
                CursedDockController.Inst.HandlePlayerHitResult(AttackInfoQueue[0].HeroHitEventBody1[0].m_body,
                    AttackInfoQueue[0].HeroHitEventBody1[0].nAddDamage);
                AttackInfoQueue.RemoveAt(0);
                m_bOverAttackInfo = false;
            }
            else if(m_inGameController != null)
            {
                m_inGameController.HandlePlayerHitResult(AttackInfoQueue[0].HeroHitEventBody1[0].m_body
                    , AttackInfoQueue[0].HeroHitEventBody1[0].nAddDamage);
                AttackInfoQueue.RemoveAt(0);
                m_bOverAttackInfo = false;
            }
        }
	}  

    /// <summary>
    /// Plain attacks always use bullet effect index 0, which becomes effect 1 in the coroutine.
    /// </summary>
    public void AttackProjectileEvent()
    {
        StartCoroutine(AttackProjectileCoroutine(0));
    }

    /// <summary>
    /// Animation indices start at 0 while effect numbers start at 1, hence nIdx + 1.
    /// </summary>
    public void AttackEffectEvent(int nIdx)
    {
        Transform trnfEffect = ((InGame)(InGameController.Inst.ControlledView)).PlayMonsterAttackEffect(m_mob.MonsterCharacterId, nIdx + 1, transform.position, transform.rotation, 3.0f);
    }

    public void DeadEffectEvent()
    {
        Transform trnfEffect = ((InGame)(InGameController.Inst.ControlledView))
            .PlayMonsterDeadEffect(m_mob.MonsterCharacterId, 1,
            transform.position, transform.rotation, 3.0f);
    }

	/// <summary>
	/// Only an index above 0 records CastingSkillIndex and plays a cast effect; the cast sound
	/// plays in every case.
	/// </summary>
	public void SkillCastingEffectEvent(int nIdx)
	{
        if(nIdx > 0)
        {
            CastingSkillIndex = nIdx;
            Transform trnfEffect = ((InGame)(InGameController.Inst.ControlledView)).PlayMonsterCastEffect(m_mob.MonsterCharacterId, nIdx + 1, transform.position, transform.rotation, 3.0f);
        }
        SoundController.Instance.PlayMonsterSoundFalloff("sound_mon_" + m_monster.MonsterCharacterId.ToString("0000") + "_skill01_cast", transform.position, 1.0f);       
    }

	public void SkillEffectEvent(int nIdx)
	{
        MonsterSkill skillBase = m_monster.MonsterSkillList[nIdx];
		// Projectile skills deliver damage from SkillProjectileCoroutine, so here they leave
		// their queue entry for it. Other skill types apply it right away.
		if(skillBase.SkillType != (int)MonsterSkillType.PROJECTILE)
		{
			SkillResultEvent();
		}
		// Effect parts that carry ParticleRotationY are turned to the monster's yaw so they face
		// the way it attacked.
		Transform trnfEffect = ((InGame)(InGameController.Inst.ControlledView)).PlayMonsterSkillEffect(m_mob.MonsterCharacterId, nIdx + 1, transform.position, transform.rotation, 3.0f);
        if (trnfEffect != null)
        {
            ParticleRotationY[] particlesRotationY = trnfEffect.GetComponentsInChildren<ParticleRotationY>();
            for(int i = 0; i < particlesRotationY.Length; i++)
            {
                particlesRotationY[i].SetRotationY(transform.eulerAngles.y);
            }
        }
        SoundController.Instance.PlayMonsterSoundFalloff("sound_mon_" + m_monster.MonsterCharacterId.ToString("0000") + "_skill01_hit", transform.position, 1.0f);       
    }

	/// <summary>
	/// Same as SkillEffectEvent, but the effect is placed at the target's position and rotation.
	/// </summary>
	public void SkillTargetEffectEvent(int nIdx)
	{
        MonsterSkill skillBase = m_monster.MonsterSkillList[nIdx];

		if(skillBase.SkillType != (int)MonsterSkillType.PROJECTILE)
		{
            SkillResultEvent();
		}
        Transform trnfEffect = ((InGame)(InGameController.Inst.ControlledView)).PlayMonsterSkillEffect(
			m_mob.MonsterCharacterId, nIdx + 1, m_trnfTarget.transform.position, m_trnfTarget.transform.rotation, 3.0f);

        SoundController.Instance.PlayMonsterSoundFalloff("sound_mon_" + m_monster.MonsterCharacterId.ToString("0000") + "_skill01_hit", transform.position, 1.0f);
    }

    //Damage Sequence
	public void SkillHitEvent(int nIdx)
	{
		// Effect only; no hit result is delivered here.
		Transform trnfEffect = ((InGame)(InGameController.Inst.ControlledView)).PlayMonsterHitEffect(
			m_mob.MonsterCharacterId, nIdx + 1, m_trnfTarget.transform.position, m_trnfTarget.transform.rotation, 3.0f);
	}

    /// <summary>
    /// Delivers the head skill entry in up to two calls. The first sends every first-hit result and
    /// marks the entry; it is removed at once when the monster's MonsterSkill has HitCount 1.
    /// Otherwise the next call sends the later-hit list and removes it, so a skill with HitCount 3
    /// is still cleared on the second call.
    /// </summary>
    private void SkillResultEvent()
    {
        if (AttackInfoQueue.Count == 0)
        {
            return;
        }      
        var monsterSkill = m_monster.MonsterSkill;
        if (AttackInfoQueue[0].m_bFirstAttackComplate == false)
        {
            for (int i = 0; i < AttackInfoQueue[0].HeroHitEventBody1.Count; i++)
            {
                InGameController.Inst.HandlePlayerHitResult(AttackInfoQueue[0].HeroHitEventBody1[i].m_body,
                               AttackInfoQueue[0].HeroHitEventBody1[i].nAddDamage);
            }
            AttackInfoQueue[0].m_bFirstAttackComplate = true;
            if (monsterSkill.HitCount == 1)
            {
                AttackInfoQueue.RemoveAt(0);
                m_bOverAttackInfo = false;
            }
        }
        else
        {
            for (int i = 0; i < AttackInfoQueue[0].HeroHitEventBody2.Count; i++)
            {
                InGameController.Inst.HandlePlayerHitResult(AttackInfoQueue[0].HeroHitEventBody2[i].m_body,
                                AttackInfoQueue[0].HeroHitEventBody2[i].nAddDamage);
            }
            AttackInfoQueue.RemoveAt(0);
            m_bOverAttackInfo = false;
        }
    }

    /// <summary>
    /// nIdx reaches the coroutine as its parameter, which only picks the hit effect; the skill
    /// itself is found by m_nSkillId.
    /// </summary>
    public void SkillProjectileEvent(int nIdx)
    {
        StartCoroutine(SkillProjectileCoroutine(nIdx));
    }
    #endregion IMonsterEvent implementation

    /// <summary>
    /// 유체 기본 투사형 공격 CoRoutine이다.
    /// </summary>
    /// <param name="nIdx">이펙트 인덱스</param>
    /// <returns></returns>
	public IEnumerator AttackProjectileCoroutine(int nIdx)
	{
		// Blocks Update from playing the next queued attack until the bullet lands or the
		// coroutine exits.
		m_bBulletAttack = true;
        // 로딩 옵션 oldversion check
        bool bLoadingEffect = false;
        // The "NotLoadingEffectId" preference set to 1 skips the bullet visual; flight time and
        // delivery still run.
        if (PlayerPrefs.GetInt("NotLoadingEffectId") == 1)
            bLoadingEffect = false;
        else
            bLoadingEffect = true;

        Transform trnfEff = null;
        CProjectileEffect projectile = null;
        if (bLoadingEffect == true)
        {
            //등록해 놓은 스킬이펙트 불러오기
            trnfEff = ((InGame)(InGameController.Inst.ControlledView)).PlayMonsterAttackBulletEffect(m_mob.MonsterCharacterId, nIdx + 1, transform.position, transform.rotation, 3.0f);
            // Without a bullet effect the first received body is sent straight away with no extra
            // damage and the coroutine ends.
            if (trnfEff == null)
            {
                m_inGameController.HandlePlayerHitResult(AttackReceiveBodyList[0], 0);
                AttackReceiveBodyList.RemoveAt(0);
                m_bBulletAttack = false;
                yield break;
            }

            //구체 스크립트 불러오기.
            projectile = trnfEff.GetComponent<CProjectileEffect>();

            //몬스터의 투사시작위치를 설정한다.
            if (transform.Find("pos_bullet") != null)
            {
                projectile.transform.position = transform.Find("pos_bullet").position;
            }
            else
            {
                projectile.transform.position = transform.position;
            }
        }

		// The attack range is turned into ray length inside GetProjectileHit.
		float targetDistance = m_mob.AttackRange;
		RaycastHit hit = GetProjectileHit(targetDistance);
        Debug.Log("AttackProjectile " + hit.collider);
        // When the ray hits nothing no result is sent, and the head entry stays queued.
        if (hit.collider != null)
        {
            //충돌 위치 저장 몬스터 발등쪽
            Vector3 hitPoint = hit.point + Vector3.down;

            //타겟이 될 Ray에 부딪힌 객체 가슴 위치
            if (m_trnfTarget.transform.Find("pos_damage") != null)
            {
                hitPoint = m_trnfTarget.transform.Find("pos_damage").position;
            }

            if (bLoadingEffect == true)
            {
                //(구체.Transform) 타겟을 바라보게
                projectile.transform.LookAt(hitPoint);
            }

            //(구체)(구체 Creat위치자신~타겟위치)거리/구체 이동거리 = 구체 타겟도달시간
            float time = Vector3.Distance(transform.position, hitPoint) / CProjectileEffect.FixedSpeed;

            //구체에 타겟위치와 타겟 도착시간 입력
            if (bLoadingEffect == true)
            {
                projectile.Init(hitPoint, time);
            }
            // Results are held until the bullet reaches its target, so damage shows on arrival.
            yield return new WaitForSeconds(time);

            // Same delivery as AttackEvent: first first-hit result, then the head entry is
            // removed.
            if (AttackInfoQueue.Count > 0  && AttackInfoQueue[0].HeroHitEventBody1.Count > 0)
            {
                if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.CursedDock)
                {
                    CursedDockController.Inst.HandlePlayerHitResult(AttackInfoQueue[0].HeroHitEventBody1[0].m_body,
                        AttackInfoQueue[0].HeroHitEventBody1[0].nAddDamage);
                    AttackInfoQueue.RemoveAt(0);
                    m_bOverAttackInfo = false;
                }
                else if (m_inGameController != null)
                {
                    m_inGameController.HandlePlayerHitResult(AttackInfoQueue[0].HeroHitEventBody1[0].m_body, AttackInfoQueue[0].HeroHitEventBody1[0].nAddDamage);
                    AttackInfoQueue.RemoveAt(0);
                    m_bOverAttackInfo = false;
                }
            }
        }

		m_bBulletAttack = false;
    }

    /// <summary>
    /// 스킬 사용시 투사형 공격 CoRoutine이다.
    /// </summary>
    /// <param name="nSkillId">스킬 ID</param>
    /// <returns></returns>
	public IEnumerator SkillProjectileCoroutine(int nSkillId)
	{
        // 로딩 옵션 oldversion check
        bool bLoadingEffect = false;
        if (PlayerPrefs.GetInt("NotLoadingEffectId") == 1)
            bLoadingEffect = false;
        else
            bLoadingEffect = true;

        if (bLoadingEffect == false)
            Debug.Log("Not Load Effect :: Not Load Effect:: Not Load Effect:: Not Load Effect");

        Transform trnfEff = null;
        CProjectileEffect projectile = null;
        if (bLoadingEffect == true)
        {
            //등록해 놓은 스킬이펙트 불러오기
            trnfEff =
                ((InGame)(InGameController.Inst.ControlledView)).PlayMonsterBulletEffect(
                    m_mob.MonsterCharacterId, 1, transform.position,
                    transform.rotation, 3.0f);
            //구체 스크립트 불러오기.
            if (trnfEff != null)
            {
                projectile = trnfEff.GetComponent<CProjectileEffect>();
            }

            //몬스터의 투사시작위치를 설정한다.
            if (projectile != null && transform.Find("pos_bullet") != null)
            {
                projectile.transform.position = transform.Find("pos_bullet").position;
            }
            else if (projectile != null)
            {
                projectile.transform.position = transform.position;
            }
        }


        // A missing effect or missing CProjectileEffect component switches the visual off, so the
        // projectile is never touched later.
        if (trnfEff == null || projectile == null)
        {
            bLoadingEffect = false;
        }

        //몬스터가 사용하려는 기술을 찾아낸다.
        MonsterSkill skill = null;
		// The skill comes from UpdateSkill's m_nSkillId; with no match the coroutine ends before
		// m_bBulletAttack is set.
		skill = m_monster.MonsterSkillList.Find(ms => ms.MonsterSkillId == m_nSkillId);

		if(skill == null)
		{
			yield break;
		}

		m_bBulletAttack = true;
		// The skill's own projectile range sets the ray length.
		RaycastHit hit = GetProjectileHit(skill.ProjectileRange);
		if (hit.collider != null)
		{
            //충돌 위치 저장 몬스터 발등쪽
            Vector3 hitPoint = hit.point + Vector3.down;

			//타겟이 될 Ray에 부딪힌 객체 가슴 위치
			if (m_trnfTarget.transform.Find("pos_damage") != null) 
			{
				hitPoint = m_trnfTarget.transform.Find("pos_damage").position;
                if (bLoadingEffect == true)
                {
                    projectile.transform.LookAt(hitPoint);
                }
			} 
           
            //(구체)(구체 Creat위치자신~타겟위치)거리/구체 이동거리 = 구체 타겟도달시간
            float time = Vector3.Distance(bLoadingEffect == true ? projectile.transform.position : transform.position, hitPoint) / CProjectileEffect.FixedSpeed;

            //구체에 타겟위치와 타겟 도착시간 입력
            if (bLoadingEffect == true)
            {
                projectile.Init(hitPoint, time);
            }

			yield return new WaitForSeconds(time);
			List<SEBHeroHitEventBody> receiveBody = new List<SEBHeroHitEventBody>();

			List<int> nAccountHeroIdList = new List<int>();
            if (AttackInfoQueue.Count > 0  && AttackInfoQueue[0].HeroHitEventBody1.Count > 0)
            {
                if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.CursedDock)
                {
                    CursedDockController.Inst.HandlePlayerHitResult(AttackInfoQueue[0].HeroHitEventBody1[0].m_body,
                        AttackInfoQueue[0].HeroHitEventBody1[0].nAddDamage);
                    AttackInfoQueue.RemoveAt(0);
                    m_bOverAttackInfo = false;
                }
                else if (m_inGameController != null)
                {
                    m_inGameController.HandlePlayerHitResult(AttackInfoQueue[0].HeroHitEventBody1[0].m_body, AttackInfoQueue[0].HeroHitEventBody1[0].nAddDamage);
                    AttackInfoQueue.RemoveAt(0);
                    m_bOverAttackInfo = false;
                }
            }
            if (bLoadingEffect == true)
            {
                ((InGame)(InGameController.Inst.ControlledView)).PlayMonsterBulletHitEffect(
                    m_monster.MonsterId, nSkillId, hitPoint, m_trnfTarget.transform.rotation, 3.0f);
            }
        }
        else if (AttackInfoQueue.Count > 0)
        {
            AttackInfoQueue.RemoveAt(0);
        }
        m_bBulletAttack = false;
        yield return null;
    }

	/// <summary>
	/// Aims at the hero named by the first received hit body when the controller knows that hero,
	/// otherwise at Target. The ray starts one unit above the monster's position and tests only the
	/// Player and User layers. On a miss the returned hit has a null collider.
	/// </summary>
	private RaycastHit GetProjectileHit(float distance)
	{
              
        Vector3 vecPlayerPos;

        if ((AttackReceiveBodyList.Count > 0) && (m_inGameController.heroManager.ContainsKey(AttackReceiveBodyList[0].accountHeroId)))
        {
            vecPlayerPos = m_inGameController.heroManager[AttackReceiveBodyList[0].accountHeroId].transform.position;
        }
        else
        {
            vecPlayerPos = Target.transform.position;
        }

        Vector3 dir = new Vector3();
        if (Target != null)
		{
            dir = (vecPlayerPos - transform.position).normalized;
		}
		else
		{
			dir = transform.forward;
		}

        Ray ray = new Ray(transform.position + Vector3.up , dir);
        RaycastHit hit = new RaycastHit();
        // The ray length is FixedSpeed times the given distance; the mask ORs the bits of the two
        // named layers.
        Physics.Raycast(ray, out hit, CProjectileEffect.FixedSpeed * distance, (1 << LayerMask.NameToLayer("Player")) | (1 << LayerMask.NameToLayer("User")));

		Debug.DrawRay(ray.origin, ray.direction * (hit.collider != null ? Vector3.Distance(ray.origin, hit.point) : distance), Color.red, CProjectileEffect.MaxLifeTime);
		return hit;
    }

    /// <summary>
    /// 몬스터가 사용
    /// </summary>
    /// <param name="obj"></param>
    public void SetUserTarget(CPlayerObject obj)
    {
        // Heroes that are missing or at zero HP are ignored.
        if (obj == null ||
            obj.AccountHeroData.Hp == 0)
        {
            return;
        }
        long accId = -1;
        long.TryParse(obj.transform.name, out accId);
        if (accId == -1)
        {
            return;
        }
        
        // Subordination has no case in Update's ownership switch, so the monster only keeps this
        // target and does not chase locally.
        m_trnfOwner = obj.transform;
        m_trnfTarget = obj.transform;
        m_ownerShip = Ownership.Subordination;
    }

	/// <summary>
	/// Without an agent the position is simply set. With one the monster is made idle and its path
	/// cleared first, but only while the agent is active and enabled. A rotation of -1 means keep
	/// the current yaw, so an exact -1 can't be requested.
	/// </summary>
	public override void SetPositionByForce(Vector3 position, float fRotationY = -1.0f)
	{
		if (m_nav == null)
		{
			transform.position = position;
			return;
		}

		Running = false;
		m_state = ActorState.Idle;
		if ( m_nav.isActiveAndEnabled )
		{
			m_nav.ResetPath();
		}
		transform.position = position;

		if (fRotationY != -1.0f)
		{
			Vector3 v3Rotation = transform.eulerAngles;
			v3Rotation.y = fRotationY;
			transform.eulerAngles = v3Rotation;
		}
	}

    /// <summary>
    /// Returns whether the agent holds a path right after the request.
    /// </summary>
    public override bool SetDestination(Vector3 position)
    {
        m_nav.SetDestination(position);
        return m_nav.hasPath;
    }

    /// <summary>
    /// 몬스터 체력 동기화
    /// </summary>
    public void SyncHP()
    {
        // 0 is taken as no value, so a last HP of 0 never reaches the bar. Example: last 40 with
        // bar 55 sets the bar to 40, but last 0 with bar 30 leaves 30. Only HpBar changes, not Hp.
        if(m_nLastHP != 0 &&
            m_nLastHP != m_mob.HpBar)
        {
            m_mob.HpBar = m_nLastHP;
        }
    }
}
