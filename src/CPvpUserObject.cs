/*
 * Drives the opposing hero by AI: it chases the local PlayerControl, uses skills or normal
 * attacks, and reports its movement through InGameController. Init reads the weapon from the
 * equipped gear, builds the skill list for the hero and level with a parallel cooldown list, and
 * then calls BattleStart, which lets Update act. Each frame Update tries, in order, the buff
 * skill, the ultimate buff skill, a randomly rolled ready skill, or a normal attack, and moves
 * toward the target until it is in range. Clearing the Attack flag rolls the next skill, and
 * SkillSequence spawns the effect object for the rolled skill.
 */
using ClientCommon;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CPvpUserObject : CPlayerObject
{
    private List<HeroSkill> HeroSkillList = new List<HeroSkill>();
    /// <summary>
    /// Runs parallel to HeroSkillList by index and holds the time since each skill was last used,
    /// capped at its CoolTime. A skill counts as ready once its entry has reached CoolTime.
    /// </summary>
    private List<float> HeroSkillCoolTimeList = new List<float>();

    private bool m_bBattleStart;     //대전 시작 하였는지 여부
    private bool m_bAbleBuffSkill;   //Buff 스킬이 없는 지
    private bool m_bUseBuffSkill;    //Buff 스킬을 사용 중인 지
    private bool m_bAttack;          //Call to attack or not
    /// <summary>
    /// Clearing the flag rolls a fresh RandomHeroSkill, which also sets SkillId when a ready skill
    /// is found. While the flag is true, Update makes no decisions.
    /// </summary>
    public bool Attack
    {
        get { return m_bAttack; }
        set
        {
            m_bAttack = value;

            if( m_bAttack == false ) RandomHeroSkill = RandomSkill();
        }
    }
    private float m_fmoveTime;
    private HeroSkill RandomHeroSkill;
    private Gear WeaponGear;         //장착한 무기 장비(토벌전/정령의 숲)

    private Transform m_trnfTarget;
    public Transform Target
    {
        get { return m_trnfTarget; }
    }
    private int m_nTargetInstanceId;

    public int TargetInstanceId
    {
        get { return m_nTargetInstanceId; }
    }

    private AccountHero accountHero;

    void Start()
    {
        base.Start();

        // Needs a PlayerControl in the scene. The target is the local player, and its id comes
        // from InGameController.
        m_trnfTarget = FindObjectOfType<PlayerControl>().transform;
        m_nTargetInstanceId = InGameController.Inst.PlayerId;
    }

    /// <summary>
    /// init User
    /// </summary>
    public void Init(AccountHero hero)
    {
        accountHero = hero;

        //1) 무기 설정
        int nWeaponGroupId = 0;
        // Only gear in slot 6 sets WeaponGear, and when several match, the last one wins. With
        // none, WeaponGear stays null, and Update then skips every skill branch and uses normal
        // attacks at the default character range. For example, gearId 3005 gives a group id of
        // 3005 / 1000 + 100 = 103.
        for( int a = 0; a < accountHero.EquippedGears.Length; a++ )
        {
            if( accountHero.EquippedGears[a].equippedGearSlotId == 6 )
            {
                WeaponGear = Config.instance.GearList.Find( a1 => { return a1.GearId == accountHero.EquippedGears[a].gearId; } );
                nWeaponGroupId = accountHero.EquippedGears[a].gearId / 1000;
                nWeaponGroupId += 100;
            }
        }

        //2) 스킬 설정
        HeroSkillList = Config.instance.HeroSkillList.FindAll( a => { return ( a.HeroId == hero.HeroId || a.HeroId == Config.instance.GetParentHeroId( hero.HeroId ) ) && a.RequiredHeroLevel <= accountHero.TotalLevel; } );
        // Kept skills belong to the hero or its parent hero and need no more than the total level.
        // Each entry is seeded with its full CoolTime, so every skill starts ready.
        for( int a = 0; a < HeroSkillList.Count; a++ )
        {
            HeroSkillCoolTimeList.Add( HeroSkillList[a].CoolTime );
        }

        BattleStart();
    }

    public void BattleStart()
    {
        m_bBattleStart = true;
        gameObject.tag = "Mob";
        gameObject.layer = LayerMask.NameToLayer( "Mob" );
    }

    // Update is called once per frame
    void Update()
    {
        // Nothing runs until BattleStart has set the flag.
        if( m_bBattleStart == false ) return;

        if( RandomHeroSkill == null ) { RandomHeroSkill = RandomSkill(); }

        // Cooldowns advance before the checks below, so they keep counting while attacking, under
        // crowd control or dead.
        UpdateRemainCoolTime( Time.deltaTime );

        // The target is only tested for the Dead tag when it is non-null. The distance check
        // further down still needs a target.
        if( m_bAttack == true || m_bCC == true || m_bDead == true || ( m_trnfTarget != null && m_trnfTarget.CompareTag( "Dead" ) ) )
        {
            return;
        }

        //1) ActiveBuff포함 스킬들 중 재사용 시간이 된 스킬
        bool IsBuffActive = false;
        bool IsUltimateBuffActive = false;
        int nUltimateBuffSkillId = 0;
        // The parent hero id chooses which buff flag means the regular buff is running. Specific
        // hero ids map to an ultimate buff skill id; other ids leave it at 0, which turns the
        // ultimate branch off.
        switch( Config.instance.GetParentHeroId( accountHero.HeroId ) )
        {
            case 1:
                IsBuffActive = m_bDefenceBuff;
                break;
            case 3:
                IsBuffActive = m_bAttackBuff;
                break;
            case 2:
                IsBuffActive = m_bCriticalBuff;
                break;
        }
        switch( accountHero.HeroId )
        {
            case 12:
                IsUltimateBuffActive = m_bAttackBuff2;
                nUltimateBuffSkillId = 102;
                break;
            case 11:
                IsUltimateBuffActive = m_bCriticalBuff2;
                nUltimateBuffSkillId = 202;
                break;
            case 22:
                IsUltimateBuffActive = m_bRecoveryIncreaseBuff;
                nUltimateBuffSkillId = 302;
                break;
        }

        //  1) Check Distance
        float fDistanceSquare = Vector3.Distance( transform.position, m_trnfTarget.position );

        HeroSkill BuffSkill;
        // The buff skill is the first skill whose id is a multiple of 5.
        BuffSkill = HeroSkillList.Find( a => { return a.HeroSkillId % 5 == 0; } );
        HeroSkill UltimateBuffSkill;
        UltimateBuffSkill = HeroSkillList.Find( a => { return a.HeroSkillId == nUltimateBuffSkillId; } );

        // The priority is regular buff, then ultimate buff (ultimate weapon only), then the rolled
        // skill. A buff is cast only when it is not already active, and every skill branch needs a
        // weapon.
        if( BuffSkill != null && BuffSkill.IsUsable && IsBuffActive == false && WeaponGear != null )
        {
            SkillId = BuffSkill.HeroSkillId;
            UseSkill( BuffSkill );
        }
        else if( UltimateBuffSkill != null && UltimateBuffSkill.IsUsable && IsUltimateBuffActive == false && WeaponGear != null && WeaponGear.IsUltimateGear && nUltimateBuffSkillId != 0 )
        {
            SkillId = UltimateBuffSkill.HeroSkillId;
            UseSkill( UltimateBuffSkill );
        }
        else if( RandomHeroSkill != null && WeaponGear != null )
        {
            //  2) Check Range & State
            if( fDistanceSquare > RandomHeroSkill.CastRange )
            {
                MoveChanged( true );

                //  2-1) Distance out of bounds
                m_nav.SetDestination( m_trnfTarget.position );
                // Position reports are throttled to one per 0.125 s while chasing. For example,
                // with m_fmoveTime at 10.0, the next report goes out on the first frame after
                // 10.125.
                if( m_fmoveTime + 0.125f < Time.time )
                {
                    InGameController.Inst.SendPlayerMovement( AccountHeroData.AccountHeroId, transform.position, transform.eulerAngles.y, true );
                    m_fmoveTime = Time.time;
                }
                Running = true;
            }
            else
            {
                // In range, the agent stops and casts. RandomHeroSkill itself is only replaced
                // when Attack is set back to false.
                MoveChanged( false );

                //  2-2) Distance in bounds
                Running = false;
                m_nav.ResetPath();
                UseSkill( RandomHeroSkill );
            }
        }
        else if( WeaponGear == null )
        {
            // Without a weapon, the range is the DefaultCharacterList entry at parent hero id
            // minus 1, less one unit. For example, an AttackRange of 3 starts attacks within 2.
            float fAttackableRange = Config.instance.DefaultCharacterList[Config.instance.GetParentHeroId( accountHero.HeroId ) - 1].AttackRange - 1;
            if( fAttackableRange < fDistanceSquare )
            {
                MoveChanged( true );

                //  1) Distance out of bounds
                m_nav.SetDestination( m_trnfTarget.position );
                if( m_fmoveTime + 0.125f < Time.time )
                {
                    InGameController.Inst.SendPlayerMovement( AccountHeroData.AccountHeroId, transform.position, transform.eulerAngles.y, true );
                    m_fmoveTime = Time.time;
                }
                Running = true;
            }
            else
            {
                MoveChanged( false );

                //  2) Distance in bounds
                Running = false;
                m_nav.ResetPath();
                UseNormalAttack();
            }

        }
        else if( WeaponGear.AttackRange - 1f < fDistanceSquare )
        {
            MoveChanged( true );

            //  1) Distance out of bounds
            m_nav.SetDestination( m_trnfTarget.position );
            if( m_fmoveTime + 0.125f < Time.time )
            {
                InGameController.Inst.SendPlayerMovement( AccountHeroData.AccountHeroId, transform.position, transform.eulerAngles.y, true );
                m_fmoveTime = Time.time;
            }
            Running = true;
        }
        else
        {
            MoveChanged( false );

            //  2) Distance in bounds
            Running = false;
            m_nav.ResetPath();
            UseNormalAttack();
        }
    }

    /// <summary>
    /// Picks uniformly among ready skills, leaving out the buff (ids that are multiples of 5), the
    /// three ultimate buff ids, and every id above 100 unless the weapon is ultimate. Returns null
    /// when nothing qualifies, and SkillId then stays unchanged.
    /// </summary>
    HeroSkill RandomSkill()
    {
        HeroSkill useSkill = null;
        if( HeroSkillList.Count != 0 )
        {
            List<int> usableSkill_IndexOfList = new List<int>();
            for( int a = 0; a < HeroSkillList.Count; a++ )
            {
                //Ignore buff skills, Ultimate skill, Unusable skill
                if( HeroSkillList[a].HeroSkillId % 5 == 0 || HeroSkillList[a].HeroSkillId == 102 || HeroSkillList[a].HeroSkillId == 202 || HeroSkillList[a].HeroSkillId == 302 ) continue;
                //Ignore not Ultimate Weapon-based Skills
                if( WeaponGear != null && !WeaponGear.IsUltimateGear && HeroSkillList[a].HeroSkillId > 100 ) continue;
                if( !HeroSkillList[a].IsUsable ) continue;

                if( HeroSkillCoolTimeList[a] >= HeroSkillList[a].CoolTime )
                    usableSkill_IndexOfList.Add( a );
            }
            // Random.Range with int arguments excludes the upper bound, so the chosen index stays
            // inside the list.
            if( usableSkill_IndexOfList.Count > 0 )
                useSkill = HeroSkillList[usableSkill_IndexOfList[Random.Range( 0, usableSkill_IndexOfList.Count )]];
        }

        if( useSkill != null )
        {
            SkillId = useSkill.HeroSkillId;
        }
        return useSkill;
    }

    /// <summary>
    /// The trigger number is id mod 5, with 0 read as 5, plus 5 for ids of 100 or more. For
    /// example, 3 gives skill3, 102 gives skill7 and 105 gives skill10. The method then halts the
    /// agent in place, faces the target and restarts that skill's cooldown.
    /// </summary>
    void UseSkill( HeroSkill heroSkill )
    {
        int a = heroSkill.HeroSkillId;

        int trigerNum = a % 5;
        if( trigerNum == 0 ) trigerNum = 5;

        if( a >= 100 ) trigerNum += 5;
        m_ani.SetTrigger( "skill" + trigerNum.ToString() );
        m_nav.SetDestination( transform.position );
        transform.LookAt( m_trnfTarget.position );

        int nIndexOfList = HeroSkillList.IndexOf( heroSkill );
        HeroSkillCoolTimeList[nIndexOfList] = 0;
    }

    void UseNormalAttack()
    {
        m_ani.SetTrigger( "attack1" );
        m_nav.SetDestination( transform.position );

        transform.LookAt( m_trnfTarget.position );
    }

    IEnumerator AttackSequence()
    {
        yield return null;
    }

    /// <summary>
    /// Adds the frame time to each entry until it reaches CoolTime, then clamps it there. For
    /// example, with CoolTime 5, an entry at 4.99 plus a 0.02 s frame becomes 5.01, and the next
    /// call sets it to 5.
    /// </summary>
    private void UpdateRemainCoolTime( float fDeltaTime )
    {
        for( int a = 0; a < HeroSkillCoolTimeList.Count; a++ )
        {
            if( HeroSkillCoolTimeList[a] >= HeroSkillList[a].CoolTime )
                HeroSkillCoolTimeList[a] = HeroSkillList[a].CoolTime; //Prevent overflow
            else
                HeroSkillCoolTimeList[a] += fDeltaTime;
        }
    }

    /// <summary>
    /// Spawns a temporary object for the current RandomHeroSkill, placed on this hero for anchor 1
    /// or on the target for anchor 2. Hitscan skills (type 1) stop after placement. Other types get
    /// a gravity-free Rigidbody and a CSkillObject set up with the skill and SkillId.
    /// </summary>
    public void SkillSequence()
    {
        HeroSkill useSkill = RandomHeroSkill;

        GameObject GO = new GameObject();
        if( useSkill == null ) { return; }

        if( useSkill.AnchorType == 1 )  //If anchor type self
        {
            GO.transform.position = transform.position;
            GO.transform.rotation = transform.rotation;
        }
        else if( useSkill.AnchorType == 2 ) //If anchor type target
        {
            if( m_trnfTarget != null )
            {
                GO.transform.position = m_trnfTarget.position;
            }
            else if( useSkill.SkillType == 2 )
            {
                GO.transform.position = transform.position + transform.forward * useSkill.Range;
            }
            else if( useSkill.SkillType == 3 )
            {
                Destroy( GO, 3 );
                return;
            }
            GO.transform.rotation = transform.rotation;
        }

        // Every path that reaches this line removes the object after 3 seconds.
        Destroy( GO, 3 );

        if( useSkill.SkillType == 1 )  //If Hitscan
        {
            return;
        }

        Rigidbody rb = GO.AddComponent<Rigidbody>();
        rb.useGravity = false;
        CSkillObject skillPro = GO.AddComponent<CSkillObject>();
        skillPro.Init( AccountHeroData.AccountHeroId, useSkill, SkillId, true );
    }

    /// <summary>
    /// Compares against the current Running value, so it must run before Running is assigned in the
    /// same frame. Starting sends a move-start event; stopping sends a final position and then a
    /// move-end event.
    /// </summary>
    void MoveChanged( bool bRun )
    {
        if( Running == bRun )
            return;

        if( bRun )
        {
            InGameController.Inst.SendHeroMoveStartEventBody( AccountHeroData.AccountHeroId );
        }
        else
        {
            InGameController.Inst.SendPlayerMovement( AccountHeroData.AccountHeroId, transform.position, transform.eulerAngles.y, true );
            InGameController.Inst.SendHeroMoveEndEventBody( AccountHeroData.AccountHeroId );
        }
    }
}
