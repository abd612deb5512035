using System;

using UnityEngine;
using LitJson;

/// <summary>
/// Skill settings from data. CoolTime and AbleTime are public and can be changed at run time.
/// </summary>
public class CSkillVO
{
	
    public CSkillVO(int nSkillNo, int nSkillAttributeNo, int nSkillLevel, float fCoolTime, int nMpCunsume, int nRange, string sAttribute, string sFactorAttribute, float fFactor, int nIncrease, int nCount, float fTerm, float fDelay, float fDuration, string sTargetType, string sRangeType, float fRadius, float fWidth, float fHeight, int nDegree, string sProjectie, float fProjectileSpeed, string sPenetration, float fProjectileDuration, string sProjectileEffectName, string sSkillEffectName, string sHitEffectName, string sSkillSoundName, string sHitSoundName)
    {
        SkillNo = nSkillNo;
        SkillAttributeNo = nSkillAttributeNo;
        SkillLevel = nSkillLevel;
        CoolTime = fCoolTime;
        MpCunsume = nMpCunsume;
        Range = nRange;
        Attribute = sAttribute;
        FactorAttribute = sFactorAttribute;
        Factor = fFactor;
        Increase = nIncrease;
        Count = nCount;
        Term = fTerm;
        Delay = fDelay;
        Duration = fDuration;
        TargetType = sTargetType;
        RangeType = sRangeType;
        Radius = fRadius;
        Width = fWidth;
        Height = fHeight;
        Degree = nDegree;
		// Only an exact "M" counts as a projectile; any other value, including null, gives false.
		Projectie = sProjectie == "M";
        ProjectileSpeed = fProjectileSpeed;
		// Only an exact "P" turns on penetration.
		Penetration = sPenetration == "P";
		ProjectileDuration = fProjectileDuration;
		ProjectileEffectName = sProjectileEffectName;
		SkillEffectName = sSkillEffectName;
		HitEffectName = sHitEffectName;
		SkillSoundName = sSkillSoundName;
		HitSoundName = sHitSoundName;
    }

	public float AbleTime;

    // 스킬 번호
    public int SkillNo { get; private set; }

	// 스킬 이름
	public string NameKey { get; set; }
	public string Name { get; set; }

    // 스킬 속성 번호
    public int SkillAttributeNo { get; private set; }

    // 스킬 레벨
    public int SkillLevel { get; set; }

    // 쿨타임 잔여시간
    public float CoolTime { get; set; }

    // 마법력 소비
    public int MpCunsume { get; set; }
    
    // 사거리
    public int Range { get; set; }

    // 위력 결정 변수 - 모탈-M, 아포-A, M.Def-MD
    public string Attribute { get; private set; }

    // 속성 보정 변수 = 가격개체, 가격력, 에너지, 체력
    public string FactorAttribute { get; private set; }

    // 속성 보정 배율
    public float Factor { get; private set; }

    // 데미지 증가량
    public int Increase { get; private set; }

    // 공격 반복횟수
    public int Count { get; private set; }

    // 공격 반복 상 간격
    public float Term { get; private set; }

    // 타격까지 시간
    public float Delay { get; private set; }

    // 스킬 지속시간
    public float Duration { get; private set; }

    // 스킬 범위 타겟의 종류 A-AOE, F-적Player, M-적몬스터, E-Equip, P-아군, S-자기자신
    public string TargetType { get; private set; }

    // skill range type
	// S-short, L-medium, R-long, E-extreme
    public string RangeType { get; private set; }

    // 원형 skill range
    public float Radius { get; private set; }

    // 전방 사각형 skill range width
    public float Width { get; private set; }

    // 전방 사각형 skill range height
    public float Height { get; private set; }

    // 캐릭터 skill range degree
    public int Degree { get; private set; }

	// projectiel 여부
	public bool Projectie { get; private set; }

    // projectile 이동 속도
    public float ProjectileSpeed { get; private set; }

	// penetration
	public bool Penetration { get; private set; }
	
	// Projectile Duration
	public float ProjectileDuration { get; private set; }

	public string ProjectileEffectName { get; private set; }
	/// <summary>
	/// These private Transform holders and SkillCastingEffectName are never assigned by this
	/// constructor.
	/// </summary>
	Transform trnfProjectileEffect { get; set; }

	// SkillCastingEffectName
	public string SkillCastingEffectName { get; private set; }
	Transform trnfSkillCastingEffect { get; set; }

	// SkillEffectName
	public string SkillEffectName { get; private set; }
	Transform trnfSkillEffect { get; set; }

	// HitEffectName
	public string HitEffectName { get; private set; }
	Transform trnfHitEffect { get; set; }

	public string SkillSoundName { get; private set; }
	public string HitSoundName { get; private set; }
}
