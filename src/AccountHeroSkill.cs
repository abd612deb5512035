/// <summary>
/// Tracks one hero skill's level state, upgrade requirements and runtime timers, pairing the values
/// passed in with the HeroSkill definition looked up from Config by id. Level-dependent properties
/// compute the Mp cost and formatted description text from that definition, and NextMp and
/// NextDescription show the following level. IsOpened decides availability from
/// Config.instance.SelectedPlayCharacter's level and skill list. The timer methods count
/// RemainCoolTime and AbnormalStateDurationTime down toward zero after ResetHeroSkill fills them.
/// </summary>
public class AccountHeroSkill
{
    public AccountHeroSkill(int nHeroSkillId, int nLevel, int nSkillDegree, int nSlotId, int nRequiredHeroLevel, int nRequiredGold, int nRequiredMagicPowder, int nRequiredSkillDegree, int nMaxHeroSkillLevel)
    {
        HeroSkillId = nHeroSkillId;
        // OldLevel starts equal to Level, so a newly built skill shows no level change.
        OldLevel = Level = nLevel;
        SkillDegree = nSkillDegree;
        SlotId = nSlotId;
        RequiredHeroLevel = nRequiredHeroLevel;
        RequiredGold = nRequiredGold;
        RequiredMagicPowder = nRequiredMagicPowder;
        RequiredSkillDegree = nRequiredSkillDegree;
        MaxHeroSkillLevel = nMaxHeroSkillLevel;
        // HeroSkill is the first definition with the same id. The Mp, description, cooldown and
        // IsOpened members all read through it.
        HeroSkill = Config.instance.HeroSkillList.Find((HeroSkill a) => { return a.HeroSkillId == nHeroSkillId; });

        RemainCoolTime = 0f;
    }

    public int HeroSkillId
    {
        get;
        private set;
    }

    public int Level
    {
        get;
        private set;
    }

    public int SkillDegree
    {
        get;
        private set;
    }

    public int SlotId
    {
        get;
        set;
    }

    public int RequiredHeroLevel
    {
        get;
        private set;
    }

    public int RequiredGold
    {
        get;
        private set;
    }

    public int RequiredMagicPowder
    {
        get;
        private set;
    }

    public int RequiredSkillDegree
    {
        get;
        private set;
    }

    public int MaxHeroSkillLevel
    {
        get;
        private set;
    }

    /// <summary>
    /// 특성에 따라 스킬의 최대 레벨이 정해집니다. UI를 구성 할 때 스킬 레벨의 진행바를 출력해야하는데 이 때 현재 최대 스킬 레벨을 알려줍니다.
    /// </summary>
    public int CurrentMaxHeroSkillLevel
    {
        get
        {
            // Depends only on the selected character's tradition, not on this skill: tradition 0
            // gives 10 and tradition 2 gives 30.
            return (Config.instance.SelectedPlayCharacter.Tradition + 1) * 10;
        }
    }

    public int OldLevel
    {
        get;
        set;
    }

    public HeroSkill HeroSkill
    {
        get;
        private set;
    }

    // 스킬레벨 1에 스킬 가격을 그대로 출력하기 위해서는 아래와 같이 Level-1로 해야함
    public int Mp
    {
        get
        {
            // With Mp 20 and MpPerLevel 5, level 1 costs 20 and level 3 costs 30. NextMp uses
            // Level instead of Level - 1, which gives 35 at level 3.
            return HeroSkill.Mp + HeroSkill.MpPerLevel * (Level - 1);
        }
    }

    public int NextMp
    {
        get
        {
            return HeroSkill.Mp + HeroSkill.MpPerLevel * (Level);
        }
    }

    public string Description
    {
        get
        {//스킬 설명 StringTable에 있는 텍스트에 대입해주는 함수인가...
            // The skill id decides which values fill the description's format placeholders. A
            // format string must not refer to more placeholders than its group passes, or
            // string.Format throws. The last value is the level-scaled factor as a percentage:
            // Factor 1.2 with FactorPerLevel 0.1 at level 3 gives (1.2 + 0.2) × 100 = 140.
            switch (HeroSkillId)
            {
                case 2:
                case 4:
                case 6:
                case 9:
                case 11:
                    return string.Format(HeroSkill.Description, HeroSkill.CoolTime, HeroSkill.Height, ((HeroSkill.Factor + (Level - 1) * HeroSkill.FactorPerLevel) * 100));
                case 8:
                case 14:
                case 502:
                    return string.Format(HeroSkill.Description, HeroSkill.CoolTime, HeroSkill.Radius, HeroSkill.Duration, ((HeroSkill.Factor + (Level - 1) * HeroSkill.FactorPerLevel) * 100));
                case 5:
                case 10:
                case 15:
                case 102:
                case 202:
                case 302:
                    // This group reads duration and factor from the attached AbnormalState instead
                    // of the skill, so these skills need a non-null AbnormalState.
                    return string.Format(HeroSkill.Description, HeroSkill.CoolTime, HeroSkill.Radius, HeroSkill.AbnormalState.Duration, ((HeroSkill.AbnormalState.Factor + (Level - 1) * HeroSkill.AbnormalState.FactorPerLevel) * 100));
                default:
                    return string.Format(HeroSkill.Description, HeroSkill.CoolTime, HeroSkill.Radius, ((HeroSkill.Factor + (Level - 1) * HeroSkill.FactorPerLevel) * 100));
            }
        }
    }

    public string NextDescription
    {
        get
        {
            // At the maximum level there is no next step, so an empty string is returned.
            // Otherwise each branch matches Description but uses Level where Description uses
            // Level - 1.
            if (Level == MaxHeroSkillLevel)
                return string.Empty;


            switch (HeroSkillId)
            {
                case 2:
                case 4:
                case 6:
                case 9:
                case 11:
                    return string.Format(HeroSkill.Description, HeroSkill.CoolTime, HeroSkill.Height, ((HeroSkill.Factor + (Level) * HeroSkill.FactorPerLevel) * 100));
                case 8:
                case 14:
                case 502:
                    return string.Format(HeroSkill.Description, HeroSkill.CoolTime, HeroSkill.Radius, HeroSkill.Duration, ((HeroSkill.Factor + (Level) * HeroSkill.FactorPerLevel) * 100));
                case 5:
                case 10:
                case 15:
                case 102:
                case 202:
                case 302:
                    return string.Format(HeroSkill.Description, HeroSkill.CoolTime, HeroSkill.Radius, HeroSkill.AbnormalState.Duration, ((HeroSkill.AbnormalState.Factor + (Level) * HeroSkill.AbnormalState.FactorPerLevel) * 100));
                default:
                    return string.Format(HeroSkill.Description, HeroSkill.CoolTime, HeroSkill.Radius, ((HeroSkill.Factor + (Level) * HeroSkill.FactorPerLevel) * 100));
            }
        }
    }

    /// <summary>
    /// 스킬 Cool Time에 대한 남은 시간이 됩니다.
    /// </summary>
    public float RemainCoolTime
    {
        get;
        set;
    }

    /// <summary>
    /// 스킬이 가지고 있는 Abnormal State의 존속 시간입니다.
    /// </summary>
    public float AbnormalStateDurationTime
    {
        get;
        set;
    }

    public bool IsOpened
    {
        get
        {
            if (false == HeroSkill.IsUsable)
            {
                return false;
            }
            
            // 필살기면 모든 스킬 레벨이 만족하는지 체크
            else if (true == HeroSkill.IsUltimateSkill)
            {
                // 현재 필살기보다 높은 레벨 필요 모든스킬 레벨이 충족되는지 체크
                bool isAllSkillLevelsAreSatisfied = true;
                for( int i=0 ; i<Config.instance.SelectedPlayCharacter.AccountHeroSkillList.Count ; ++i )
                {
                    AccountHeroSkill skillLevelInfo 
                        = Config.instance.SelectedPlayCharacter.AccountHeroSkillList[i];
                    
                    // Ultimates with a higher hero-level or all-skill-level requirement are
                    // skipped, so a later ultimate at a low level does not block an earlier one.
                    if( true == skillLevelInfo.HeroSkill.IsUltimateSkill
                        && ( skillLevelInfo.HeroSkill.RequiredHeroLevel    > HeroSkill.RequiredHeroLevel
                        || skillLevelInfo.HeroSkill.RequiredAllSkillLevel > HeroSkill.RequiredAllSkillLevel ) )
                    {
                        continue;
                    }
                    
                    // The skill being checked does not count toward its own requirement.
                    if ( skillLevelInfo.HeroSkillId == this.HeroSkillId )
                    {
                        continue;
                    }
                    
                    if( skillLevelInfo.Level  < HeroSkill.RequiredAllSkillLevel )
                    {
                        isAllSkillLevelsAreSatisfied = false;
                        break;
                    }
                }
                
                // 필살기는 조건에 미치지 못하면 UI 자체가 표시 되지 말아야 한다.
                return (isAllSkillLevelsAreSatisfied
                        && false == (HeroSkill.RequiredHeroLevel > Config.instance.SelectedPlayCharacter.TotalLevel) );
            }
            
            // 일반 스킬, 조건만 체크
            return ( HeroSkill.RequiredHeroLevel <= Config.instance.SelectedPlayCharacter.TotalLevel );
        }
    }
    /// <summary>
    /// 스킬 사용 할 때 남은 Cool Time을 갱신합니다.
    /// </summary>
    /// <param name="fSec">Delta Time</param>
    /// <returns>(0~1) ghost등 게임 내부 UI에서 사용할 Cool Time 비율입니다..</returns>
    public float UpdateRemainCoolTime(float fSec)
    {
        RemainCoolTime -= fSec;
        if (RemainCoolTime < 0f)
        {
            RemainCoolTime = 0f;
        }

        // Clamping to zero first keeps the ratio at 0 or above. With CoolTime 10, 4 seconds
        // remaining and a delta of 1, the result is 3 / 10 = 0.3.
        return RemainCoolTime / HeroSkill.CoolTime;
    }

    /// <summary>
    /// 스킬 사용 할 때 남은 Abnormal State Duration Time을 갱신합니다.
    /// </summary>
    /// <param name="fSec"></param>
    public void UpdateAbnormalStateDurationTime(float fSec)
    {
        // Counts down and clamps at zero like UpdateRemainCoolTime, but returns no ratio.
        AbnormalStateDurationTime -= fSec;
        if (AbnormalStateDurationTime < 0f)
        {
            AbnormalStateDurationTime = 0f;
        }
    }

    /// <summary>
    /// Local 플레이어가 스킬을 세팅 할 경우 Cool Time초기화를 위해 사용 됩니다.
    /// </summary>
    public void ResetHeroSkill()
    {
        // Refills the cooldown to its full value. AbnormalStateDurationTime is refilled only when
        // the skill has an AbnormalState; otherwise it keeps its last value.
        RemainCoolTime = HeroSkill.CoolTime;

        if (HeroSkill.AbnormalState != null)
        {
            AbnormalStateDurationTime = HeroSkill.AbnormalState.Duration;
        }
    }

    /// <summary>
    /// 용병 스킬 정보 갱신(승급)
    /// </summary>
    /// <param name="nSkillDegree">승급 차수</param>
    public void UpdateSkillDegree(int nSkillDegree)
    {
        SkillDegree = nSkillDegree;
    }

    /// <summary>
    /// 용병 스킬 정보 갱신(개량)
    /// </summary>
    /// <param name="nLevel">개량 차수</param>
    public void UpdateLevel(int nLevel)
    {
        // Unlike Update, this leaves OldLevel unchanged.
        Level = nLevel;
    }

    /// <summary>
    /// 용병 스킬 정보 갱신(용병 스킬)
    /// </summary>
    public void Update(int nLevel, int nSkillDegree, int nRequiredHeroLevel, int nRequiredGold, int nRequiredMagicPowder, int nRequiredSkillDegree)
    {
        // The previous level is saved before it is overwritten, so OldLevel and Level together
        // show the change made by this call.
        OldLevel = Level;
        Level = nLevel;
        SkillDegree = nSkillDegree;
        RequiredHeroLevel = nRequiredHeroLevel;
        RequiredGold = nRequiredGold;
        RequiredMagicPowder = nRequiredMagicPowder;
        RequiredSkillDegree = nRequiredSkillDegree;
    }
}
