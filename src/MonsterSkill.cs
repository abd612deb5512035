/// <summary>
/// Game model: monster skill, with the members its users read.
/// </summary>
public class MonsterSkill
{
    /// <summary>
    /// Copies each argument into the property of the same name, with the int angle widened to
    /// float. Nothing is validated or looked up. RemainCooltime is not a constructor argument, so
    /// it starts at 0 and a newly built skill counts as usable at once.
    /// </summary>
    public MonsterSkill(int nMonsterSkillId, string description, float range, float castRange, float coolTime, int skillType, int anchorType, int areaType, int hitTarget, float radius, int angle, float width, float height, float factor, float duration, int hitCount, float hitDelay, string projectileEffect, float projectileRange, float projectileSpeed, string castEffect, string skillEffect, string hitEffect, int hitEffectHeight, string castSound, string hitSound, float areaDistance)
    {
        MonsterSkillId = nMonsterSkillId;
        Description = description;
        Range = range;
        CastRange = castRange;
        CoolTime = coolTime;
        SkillType = skillType;
        AnchorType = anchorType;
        AreaType = areaType;
        HitTarget = hitTarget;
        Radius = radius;
        Angle = angle;
        Width = width;
        Height = height;
        Factor = factor;
        Duration = duration;
        HitCount = hitCount;
        HitDelay = hitDelay;
        ProjectileEffect = projectileEffect;
        ProjectileRange = projectileRange;
        ProjectileSpeed = projectileSpeed;
        CastEffect = castEffect;
        SkillEffect = skillEffect;
        HitEffect = hitEffect;
        HitEffectHeight = hitEffectHeight;
        CastSound = castSound;
        HitSound = hitSound;
        AreaDistance = areaDistance;
    }

    public int AnchorType { get; set; }
    public float Angle { get; set; }
    public float AreaDistance { get; set; }
    public int AreaType { get; set; }
    public string CastEffect { get; set; }
    public float CastRange { get; set; }
    public string CastSound { get; set; }
    /// <summary>
    /// This is the full cooldown length. RemainCooltime is kept as a separate value and is not
    /// derived from this one.
    /// </summary>
    public float CoolTime { get; set; }
    public string Description { get; set; }
    public float Duration { get; set; }
    public float Factor { get; set; }
    public float Height { get; set; }
    public int HitCount { get; set; }
    public float HitDelay { get; set; }
    public string HitEffect { get; set; }
    public int HitEffectHeight { get; set; }
    public string HitSound { get; set; }
    public int HitTarget { get; set; }
    public int MonsterSkillId { get; set; }
    public string ProjectileEffect { get; set; }
    public float ProjectileRange { get; set; }
    public float ProjectileSpeed { get; set; }
    public float Radius { get; set; }
    public float Range { get; set; }
    public string SkillEffect { get; set; }
    /// <summary>
    /// Compared with MonsterSkillType, where 2 marks a projectile skill.
    /// </summary>
    public int SkillType { get; set; }

    /// <summary>
    /// 다시 쓸 수 있을 때까지 남은 시간(초). 0 이하면 쓸 수 있다.
    /// </summary>
    public float RemainCooltime { get; set; }
    public float Width { get; set; }
}
