/// <summary>
/// 영웅 공통 정의.
/// </summary>
public static class Hero
{
    /// <summary>
    /// 영웅 속성 ID (Attribute와 같은 값)
    /// </summary>
    public enum HeroAttribute
    {
        /// <summary>
        /// Each member takes its number from Attribute, so a value casts between the two enums with
        /// no table; changing a value in Attribute changes it here too.
        /// </summary>
        STRENGTH = Attribute.Strength,
        AGILITY = Attribute.Agility,
        INTELLIGENCE = Attribute.Intelligence,
        STAMINA = Attribute.Stamina,
        MAX_HP = Attribute.MaxHp,
        MAX_MP = Attribute.MaxMp,
        /// <summary>
        /// Spelled OFFENCE here but mapped to Attribute's Offense members; only the spelling
        /// differs, the numbers are the same.
        /// </summary>
        PHYSICAL_OFFENCE = Attribute.PhysicalOffense,
        MAGICAL_OFFENCE = Attribute.MagicalOffense,
        /// <summary>
        /// Likewise DEFENCE maps to Attribute's Defense members with the same values.
        /// </summary>
        PHYSICAL_DEFENCE = Attribute.PhysicalDefense,
        MAGICAL_DEFENCE = Attribute.MagicalDefense,
        ACCURACY = Attribute.Accuracy,
        DODGE = Attribute.Dodge,
        CRITICAL = Attribute.Critical,
        BLOCK = Attribute.Block,
        ATTACK_SPEED = Attribute.AttackSpeed,
        MOVE_SPEED = Attribute.MoveSpeed,
        PHYSICAL_OFFENCE_AMP = Attribute.PhysicalOffenseAmp,
        MAGICAL_OFFENCE_AMP = Attribute.MagicalOffenseAmp,
        HP_AMP = Attribute.HpAmp,
        MP_AMP = Attribute.MpAmp,
        HP_PER_SECOND = Attribute.HpPerSecond,
        MP_PER_SECOND = Attribute.MpPerSecond,
        HP_PER_HIT = Attribute.HpPerHit,
        MP_PER_HIT = Attribute.MpPerHit,
        ADD_DAMAGE = Attribute.AddDamage,
        DAMAGE_REDUCTION = Attribute.DamageReduction,
        DAMAGE_REFLEX = Attribute.DamageReflex,
        /// <summary>
        /// ALL_STATE maps to Attribute.AllStat despite the different name.
        /// </summary>
        ALL_STATE = Attribute.AllStat,
        PHYSICAL_DEFENCE_AMP = Attribute.PhysicalDefenseAmp,
        MAGICAL_DEFENCE_AMP = Attribute.MagicalDefenseAmp,
    }
}
