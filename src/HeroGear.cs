/*
 * Holds one piece of hero equipment on the client. It is filled from an account packet or a
 * pick-entry packet, and GearId resolves the static Gear row in Config.instance.GearList that many
 * derived properties read. Base stats are stored raw; their getters add an awakening bonus for
 * ultimate gear or an enchant-level table bonus otherwise, while the Default* getters return the
 * raw values used by GetOption, SetOption and the option totals. The Total* properties add rare
 * options, blessings, sockets, runes, attribute enchants, ultimate and gem values on top.
 * BattlePoint and GetBattlePoint weight those totals with Config tables into one score. Display
 * strings, equip checks against Config.instance.SelectedPlayCharacter and upgrade lookups also
 * read the resolved Gear, so GearId must match a row in that table before any of them is used.
 */
using System;
using System.Collections.Generic;
using ClientCommon.PacketData;
using UnityEngine;
using ClientCommon;

/// <summary>
/// Per-item state for one gear instance, layered over a shared Gear definition held in m_gear. Stat
/// getters compute their bonus on each read from Config tables and the current levels, so changing
/// EnchantLevel, AwakeningLevel, AttrEnchantLevel or GearId changes the reported values
/// immediately, with no recalculation step.
/// </summary>
public class HeroGear : CItem
{
	/// <summary>
	/// Leaves m_gear null and every stat at zero. GearId must be assigned before any stat getter,
	/// name or requirement property is read, because those dereference the resolved Gear.
	/// </summary>
	public HeroGear()
	{
		HeroGearSocketList = new List<HeroGearSocket>();
		HeroGearRuneList = new List<HeroGearRune>();
	}
			
	/// <summary>
	/// Builds a fully owned gear from the account packet by copying every field, then rebuilding
	/// the socket and rune lists. UpdateHeroGear repeats the same steps on an existing instance, so
	/// a field added here also belongs there.
	/// </summary>
	public HeroGear(PDAccountHeroGearEx heroGearEx)
	{
		// The numeric packet id is kept as a string; rune entries built below receive the same
		// string.
		AccountHeroGearId = heroGearEx.id.ToString();
		// Assigning GearId runs its setter, which looks up the matching Gear definition, so m_gear
		// is already set before the stat fields below are filled.
		GearId = heroGearEx.gearId;
		Grade = heroGearEx.grade;
		Owned = heroGearEx.owned;
		Identified = heroGearEx.identified;
		EnchantLevel = heroGearEx.enchantLevel;
		ElementalId = heroGearEx.elemental;
		ElementalLevel = heroGearEx.elementalLevel;
		// Counts every slot in the packet, including empty ones; the socket list built later keeps
		// only filled slots, so SocketCount can be larger than HeroGearSocketList.Count.
		SocketCount = heroGearEx.sockets.Length;
		// These setters store raw values only; the enchant or awakening bonus is added later, when
		// each getter is read.
		Strength = heroGearEx.strength;
		Agility = heroGearEx.agility;
		Stamina = heroGearEx.stamina;
		Intelligence = heroGearEx.intelligence;
		MaxHp = heroGearEx.maxHP;
		MaxMp = heroGearEx.maxMP;
		PhysicalOffense = heroGearEx.physicalOffense;
		MagicalOffense = heroGearEx.magicalOffense;
		PhysicalDefense = heroGearEx.physicalDefense;
		MagicalDefense = heroGearEx.magicalDefense;
		Accuracy = heroGearEx.accuracy;
		Dodge = heroGearEx.dodge;
		Critical = heroGearEx.critical;
		Block = heroGearEx.block;
		AttackSpeed = heroGearEx.attackSpeed;
		MoveSpeed = heroGearEx.moveSpeed;
		
		// AwakeningLevel selects the UltimateAwakeLevel row used by the ultimate-gear bonus and by
		// EnchantAwakeningLevel.
		AwakeningLevel = heroGearEx.awakeningLevel;
		PhysicalOffenseAmp = heroGearEx.physicalOffenseAmp;
		MagicalOffenseAmp = heroGearEx.magicalOffenseAmp;
		PhysicalDefenseAmp = heroGearEx.physicalDefenseAmp;
		MagicalDefenseAmp = heroGearEx.magicalDefenseAmp;
		HpAmp = heroGearEx.hpAmp;
		
		OptStrength = heroGearEx.optStrength;
		OptAgility = heroGearEx.optAgility;
		OptIntelligence = heroGearEx.optIntelligence;
		OptStamina = heroGearEx.optStamina;
		OptMaxHp = heroGearEx.optMaxHP;
		OptMaxMp = heroGearEx.optMaxMP;
		OptPhysicalOffense = heroGearEx.optPhysicalOffense;
		OptMagicalOffense = heroGearEx.optMagicalOffense;
		OptPhysicalDefense = heroGearEx.optPhysicalDefense;
		OptMagicalDefense = heroGearEx.optMagicalDefense;
		OptAccuracy = heroGearEx.optAccuracy;
		OptDodge = heroGearEx.optDodge;
		OptCritical = heroGearEx.optCritical;
		OptBlock = heroGearEx.optBlock;
		OptAttackSpeed = heroGearEx.optAttackSpeed;
		OptMoveSpeed = heroGearEx.optMoveSpeed;
		OptPhysicalOffenseAmp = heroGearEx.optPhysicalOffenseAmp;
		OptMagicalOffenseAmp = heroGearEx.optMagicalOffenseAmp;
		OptHpAmp =  heroGearEx.optHPAmp;
		OptMpAmp = heroGearEx.optMPAmp;
		OptHpPerSecond = heroGearEx.optHPPerSecond;
		OptMpPerSecond = heroGearEx.optMPPerSecond;
		OptHpPerHit = heroGearEx.optHPPerHit;
		OptMpPerHit = heroGearEx.optMPPerHit;
		OptAddDamage = heroGearEx.optAdditionalDamage;
		OptDamageReduction = heroGearEx.optDamageReduction;
		OptDamageReflex = heroGearEx.optDamageReflection;
		OptAllStat = heroGearEx.optAllStat;
		OptPhysicalDefenseAmp = heroGearEx.optPhysicalDefenseAmp;
		OptMagicalDefenseAmp = heroGearEx.optMagicalDefenseAmp;
		
		BlessStrength = heroGearEx.blessingStrength;
		BlessAgility = heroGearEx.blessingAgility;
		BlessIntelligence = heroGearEx.blessingIntelligence;
		BlessStamina = heroGearEx.blessingStamina;
		BlessCritical = heroGearEx.blessingCritical;
		SkillDegree = heroGearEx.skillDegree;
		
		UltimateAccuracy = heroGearEx.ultAccuracy;
		UltimateAddDamage = heroGearEx.ultAddDamage;
		UltimateDamageReduction = heroGearEx.ultDamageReduction;
		UltimateDamageReflex = heroGearEx.ultDamageReflex;
		UltimateDodge = heroGearEx.ultDodge; 
		UltimateHpAmp = heroGearEx.ultHpAmp;
		UltimateHpPerHit = heroGearEx.ultHpPerHit;
		UltimateMaxHp = heroGearEx.ultMaxHp;
		UltimatePhysicalOffence = heroGearEx.ultPhysicalOffense;
		UltimatePhysicalOffenceAmp = heroGearEx.ultPhysicalOffenseAmp;
		UltimateMagicalOffence = heroGearEx.ultMagicalOffense;
		UltimateMagicalOffenceAmp = heroGearEx.ultMagicalOffenseAmp;
		UltimatePhysicalDefense = heroGearEx.ultPhysicalDefense;
		UltimatePhysicalDefenseAmp = heroGearEx.ultPhysicalDefenseAmp;
		UltimateMagicalDefense = heroGearEx.ultMagicalDefense;
		UltimateMagicalDefenseAmp = heroGearEx.ultMagicalDefenseAmp;
		
		GemAccuracy = heroGearEx.gemAccuracy;
		GemAddDamage = heroGearEx.gemAddDamage;
		GemBlock = heroGearEx.gemBlock;
		GemDamageReduction = heroGearEx.gemDamageReduction;
		GemDamageReflex = heroGearEx.gemDamageReflex;
		GemDodge = heroGearEx.gemDodge;
		GemHpPerHit = heroGearEx.gemHpPerHit;
		GemMaxHp = heroGearEx.gemMaxHp;
		AttrEnchantLevel = heroGearEx.attrEnchantLevel;
		
		// Fresh lists are created here so the loops below start from empty.
		HeroGearSocketList = new List<HeroGearSocket>();
		HeroGearRuneList = new List<HeroGearRune>();
		// Ends as the first Gear in Config.instance.GearList whose GearId matches, or null when no
		// row matches.
		m_gear = Config.instance.GearList.Find(id => id.GearId == GearId);
			
		// Empty sockets, those with itemId of zero or below, are skipped, so only socketed items
		// contribute to GetSocketAttrValue.
		for (int i = 0; i < heroGearEx.sockets.Length; i++) {
			PDSocket p = heroGearEx.sockets[i];
			if (p.itemId > 0) 
				HeroGearSocketList.Add(new HeroGearSocket(p.no, p.itemId));
		}
		
		// Every rune is kept, tagged with this gear's id string together with the rune's attribute
		// id and value.
		for (int i = 0; i < heroGearEx.runes.Length; i++) {
			HeroGearRuneList.Add(new HeroGearRune(heroGearEx.id.ToString(), heroGearEx.runes[i].id, heroGearEx.runes[i].value));
		}
	}
	
	/// <summary>
	/// Builds a preview gear from a pick-entry packet. Only grade, base stats, amp stats, rare
	/// options and blessings are copied, so AccountHeroGearId stays null and enchant, awakening,
	/// skill degree, ultimate, gem and attribute-enchant values all stay zero. With EnchantLevel at
	/// zero, non-ultimate bonuses come from the level-zero enchant rows.
	/// </summary>
	public HeroGear(PDPickEntryGear entryGear)
	{
		GearId = entryGear.gearId;
		Grade = entryGear.grade;
		Strength = entryGear.strength;
		Agility = entryGear.agility;
		Stamina = entryGear.stamina;
		Intelligence = entryGear.intelligence;
		MaxHp = entryGear.maxHP;
		MaxMp = entryGear.maxMP;
		PhysicalOffense = entryGear.physicalOffense;
		MagicalOffense = entryGear.magicalOffense;
		PhysicalDefense = entryGear.physicalDefense;
		MagicalDefense = entryGear.magicalDefense;
		Accuracy = entryGear.accuracy;
		Dodge = entryGear.dodge;
		Critical = entryGear.critical;
		Block = entryGear.block;
		AttackSpeed = entryGear.attackSpeed;
		MoveSpeed = entryGear.moveSpeed;
		
		PhysicalOffenseAmp = entryGear.physicalOffenseAmp;
		MagicalOffenseAmp = entryGear.magicalOffenseAmp;
		PhysicalDefenseAmp = entryGear.physicalDefenseAmp;
		MagicalDefenseAmp = entryGear.magicalDefenseAmp;
		HpAmp = entryGear.hpAmp;	
		
		OptStrength = entryGear.optStrength;
		OptAgility = entryGear.optAgility;
		OptIntelligence = entryGear.optIntelligence;
		OptStamina = entryGear.optStamina;
		OptMaxHp = entryGear.optMaxHP;
		OptMaxMp = entryGear.optMaxMP;
		OptPhysicalOffense = entryGear.optPhysicalOffense;
		OptMagicalOffense = entryGear.optMagicalOffense;
		OptPhysicalDefense = entryGear.optPhysicalDefense;
		OptMagicalDefense = entryGear.optMagicalDefense;
		OptAccuracy = entryGear.optAccuracy;
		OptDodge = entryGear.optDodge;
		OptCritical = entryGear.optCritical;
		OptBlock = entryGear.optBlock;
		OptAttackSpeed = entryGear.optAttackSpeed;
		OptMoveSpeed = entryGear.optMoveSpeed;
		OptPhysicalOffenseAmp = entryGear.optPhysicalOffenseAmp;
		OptMagicalOffenseAmp = entryGear.optMagicalOffenseAmp;
		OptHpAmp = entryGear.optHPAmp;
		OptMpAmp = entryGear.optMPAmp;
		OptHpPerSecond = entryGear.optHPPerSecond;
		OptMpPerSecond = entryGear.optMPPerSecond;
		OptHpPerHit = entryGear.optHPPerHit;
		OptMpPerHit = entryGear.optMPPerHit;
		OptAddDamage = entryGear.optAdditionalDamage;
		OptDamageReduction = entryGear.optDamageReduction;
		OptDamageReflex = entryGear.optDamageReflection;
		OptAllStat = entryGear.optAllStat;
		OptPhysicalDefenseAmp = entryGear.optPhysicalDefenseAmp;
		OptMagicalDefenseAmp = entryGear.optMagicalDefenseAmp;
				
		BlessStrength = entryGear.blessingStrength;
		BlessAgility = entryGear.blessingAgility;
		BlessIntelligence = entryGear.blessingIntelligence;
		BlessStamina = entryGear.blessingStamina;
		BlessCritical = entryGear.blessingCritical;

		// No sockets or runes come with a pick entry, so both lists stay empty and socket and rune
		// terms add nothing to the totals.
		HeroGearSocketList = new List<HeroGearSocket>();
		HeroGearRuneList = new List<HeroGearRune>();
		m_gear = Config.instance.GearList.Find(id => id.GearId == GearId);
	}
	
	/// <summary>
	/// Backing stores for the five amp properties below; their getters add the enchant or awakening
	/// bonus on top of these raw values.
	/// </summary>
	public int m_nPhysicalOffenseAmp { get; set; }
	public int m_nMagicalOffenseAmp { get; set; }
	public int m_nPhysicalDefenseAmp { get; set; }
	public int m_nMagicalDefenseAmp { get; set; }
	public int m_nHpAmp { get; set; }
	
	/// <summary>
	/// Server-side id of this owned gear, stored as text; null on gear built from a pick entry or
	/// with the default constructor.
	/// </summary>
	public string AccountHeroGearId { get; set; }
	
	private int m_nGearId;
	/// <summary>
	/// The setter resolves m_gear each time the id changes, so the definition cannot drift from the
	/// id. If the id has no row, m_gear becomes null.
	/// </summary>
	public int GearId
	{
		get { return m_nGearId; }
		set { 
			m_nGearId = value; 
			m_gear = Config.instance.GearList.Find(a => a.GearId == m_nGearId);
		}
	}
	
	public int Grade { get; set; }
	public bool Owned { get; set; }
	public bool Identified { get; set; }
	public int EnchantLevel { get; set; }
	/// <summary>
	/// The level shown in ItemName: the awakening level for ultimate gear, the enchant level
	/// otherwise. For example, an ultimate item with EnchantLevel 7 and AwakeningLevel 2 shows +2.
	/// </summary>
	public int EnchantAwakeningLevel { 
		get {
			if (m_gear.IsUltimateGear)
				return AwakeningLevel;
			else 
				return EnchantLevel;
		}
	}
	public int ElementalId { get; set; }
	public int ElementalLevel { get; set; }
	/// <summary>
	/// Number of socket slots reported by the server, filled or not.
	/// </summary>
	public int SocketCount { get; set; }
	public int SkillDegree { get; set; }

	/// <summary>
	/// Shared definition row for this GearId. It is read for requirements, names, slot, character,
	/// tier and ultimate status.
	/// </summary>
	private Gear m_gear;
	public Gear Gear { get { return m_gear; } }
	
	/// <summary>
	/// When true, the five Required* properties report zero, so GetGearEquipable then checks only
	/// the character type.
	/// </summary>
	private bool m_bEquipRequirementIgnored;
	public bool EquipRequirementIgnored {
		get { return m_bEquipRequirementIgnored; }
		set { m_bEquipRequirementIgnored = value; }
	}
	
	private int m_nStrength;
	/// <summary>
	/// A raw value of zero or below reads as zero, so a stat the gear lacks never gains an enchant
	/// or awakening bonus. Ultimate gear adds raw times the awakening weighting; for example, raw
	/// 200 with WeightingFactor 1500 gives 200 + 30 = 230. Other gear adds the enchant table value
	/// for the current EnchantLevel.
	/// </summary>
	public int Strength {
		get {
			if (m_nStrength <= 0)
				return 0;
			if (this.Gear.IsUltimateGear) {
				return m_nStrength + (int)GetDefaultAttrAwakeAddValue((int)Attribute.Strength);
													
			}else { 
				return m_nStrength + (int)GetEnchantLevelAttrValue((int)Attribute.Strength);
			}
		}
		set { m_nStrength = value; }
	}
	
	/// <summary>
	/// Raw Strength without any bonus; GetOption, the option totals and the awakening bonus read
	/// this value.
	/// </summary>
	public int DefaultStrength { get { return m_nStrength; } }
	
	private int m_nAgility;
	/// <summary>
	/// Same pattern as Strength: zero below one, otherwise raw plus the truncated awakening or
	/// enchant bonus.
	/// </summary>
	public int Agility {
		get {
			if (m_nAgility <= 0)
				return 0;
			if (this.Gear.IsUltimateGear) {
				return m_nAgility + (int)GetDefaultAttrAwakeAddValue((int)Attribute.Agility);												
			}else { 
				return m_nAgility + (int)GetEnchantLevelAttrValue((int)Attribute.Agility);
			}
		}
		set { m_nAgility = value; }
	}
	
	public int DefaultAgility { get { return m_nAgility; } }
	
	private int m_nStamina;
	/// <summary>
	/// Same pattern as Strength; TotalStamina built from this feeds the stamina share of
	/// TotalMaxHp.
	/// </summary>
	public int Stamina {
		get {
			if (m_nStamina <= 0)
				return 0;
			
			if (this.Gear.IsUltimateGear) {
				return m_nStamina + (int)GetDefaultAttrAwakeAddValue((int)Attribute.Stamina);												
			}else { 
				return m_nStamina + (int)GetEnchantLevelAttrValue((int)Attribute.Stamina);
			}
			
		}
		set { m_nStamina = value; }		
	}
	
	public int DefaultStamina { get { return m_nStamina; } }
	
	private int m_Intelligence;
	/// <summary>
	/// Same pattern as Strength; TotalIntelligence built from this feeds TotalMagicalOffense and
	/// TotalMagicalDefense.
	/// </summary>
	public int Intelligence {
		get {
			if (m_Intelligence <= 0)
				return 0;
			if (this.Gear.IsUltimateGear) {
				return m_Intelligence + (int)GetDefaultAttrAwakeAddValue((int)Attribute.Intelligence);												
			}else { 
				return m_Intelligence + (int)GetEnchantLevelAttrValue((int)Attribute.Intelligence);
			}
		}
		set { m_Intelligence = value; }				
	}
	
	public int DefaultIntelligence { get { return m_Intelligence; } }
	
	private int m_nMaxHp;
	/// <summary>
	/// Same pattern as Strength. TotalMaxHp adds the attribute enchant, rune, socket, ultimate and
	/// gem terms on top of this value.
	/// </summary>
	public int MaxHp {
		get {
			if (m_nMaxHp <= 0)
				return 0;
			if (this.Gear.IsUltimateGear) {
				return m_nMaxHp + (int)GetDefaultAttrAwakeAddValue((int)Attribute.MaxHp);												
			}else { 
				return m_nMaxHp + (int)GetEnchantLevelAttrValue((int)Attribute.MaxHp); 
			}
		}
		set { m_nMaxHp = value; }				
	}
	public int DefaultMaxHp { get { return m_nMaxHp; } }
	
		
	private int m_nMaxMp;
	public int MaxMp {
		get {
			if (m_nMaxMp <= 0)
				return 0;
			
			if (this.Gear.IsUltimateGear) {
				return m_nMaxMp + (int)GetDefaultAttrAwakeAddValue((int)Attribute.MaxMp);												
			}else { 
				return m_nMaxMp + (int)GetEnchantLevelAttrValue((int)Attribute.MaxMp);
			}
		}
		set { m_nMaxMp = value; }						
	}
	
	public int DefaultMaxMp { get { return m_nMaxMp; } }
	
	private int m_nPhysicalOffense;
	/// <summary>
	/// For a weapon-slot gear, raw plus bonus is multiplied by the Gear's offense factor for the
	/// current Grade and SkillDegree, then truncated. For example, raw 100, bonus 20 and a factor
	/// of 1.5 give 180. Other slots skip the factor.
	/// </summary>
	public int PhysicalOffense {
		get {
			if (m_nPhysicalOffense <= 0)
				return 0;
			if (this.Gear.IsUltimateGear) {
				if(m_gear.EquippedSlotId == (int)UserEquipSlot.Weapon)
					return (int)((m_nPhysicalOffense + (int)GetDefaultAttrAwakeAddValue((int)Attribute.PhysicalOffense)) * m_gear.GetOffenseFactor(Grade, SkillDegree));
				else
					return m_nPhysicalOffense + (int)GetDefaultAttrAwakeAddValue((int)Attribute.PhysicalOffense);
			}else{
				if(m_gear.EquippedSlotId == (int)UserEquipSlot.Weapon) {
					return (int)((m_nPhysicalOffense + (int)GetEnchantLevelAttrValue((int)Attribute.PhysicalOffense)) * m_gear.GetOffenseFactor(Grade, SkillDegree));
				}
				else {
					return m_nPhysicalOffense + (int)GetEnchantLevelAttrValue((int)Attribute.PhysicalOffense);
				}
			}			
		}
		set { m_nPhysicalOffense = value; }	
	}
	
	/// <summary>
	/// Raw offense before the bonus and before the weapon offense factor.
	/// </summary>
	public int DefaultPhysicalOffense { get { return m_nPhysicalOffense; } }
	
	private int m_nMagicalOffense;
	/// <summary>
	/// Mirrors PhysicalOffense, including the weapon-slot offense factor from Grade and
	/// SkillDegree.
	/// </summary>
	public int MagicalOffense {
		get {
			if (m_nMagicalOffense <= 0)
				return 0;
			if (this.Gear.IsUltimateGear) {
				if(m_gear.EquippedSlotId == (int)UserEquipSlot.Weapon)
					return (int)((m_nMagicalOffense + (int)GetDefaultAttrAwakeAddValue((int)Attribute.MagicalOffense)) * m_gear.GetOffenseFactor(Grade, SkillDegree));
				else
					return m_nMagicalOffense + (int)GetDefaultAttrAwakeAddValue((int)Attribute.MagicalOffense);
			}else{
				if(m_gear.EquippedSlotId == (int)UserEquipSlot.Weapon) {
					return (int)((m_nMagicalOffense + (int)GetEnchantLevelAttrValue((int)Attribute.MagicalOffense)) * m_gear.GetOffenseFactor(Grade, SkillDegree));
				}
				else {
					return m_nMagicalOffense + (int)GetEnchantLevelAttrValue((int)Attribute.MagicalOffense);
				}
			}	
		}		
		set { m_nMagicalOffense = value; }
	}
	
	public int DefaultMagicalOffense { get { return m_nMagicalOffense; } }
	
	private int m_nPhysicalDefense;
	/// <summary>
	/// Same pattern as Strength, with no slot factor.
	/// </summary>
	public int PhysicalDefense {
		get {
			if (m_nPhysicalDefense <= 0)
				return 0;
			if (this.Gear.IsUltimateGear) {
				return m_nPhysicalDefense + (int)GetDefaultAttrAwakeAddValue((int)Attribute.PhysicalDefense);
			}else{
				return m_nPhysicalDefense + (int)GetEnchantLevelAttrValue((int)Attribute.PhysicalDefense);
			}
		}
			
		set { m_nPhysicalDefense = value; }				
	}
	public int DefaultPhysicalDefense { get { return m_nPhysicalDefense; } }
	
	private int m_nMagicalDefense;
	public int MagicalDefense {
		get {
			if (m_nMagicalDefense <= 0)
				return 0;
			if (this.Gear.IsUltimateGear) {
				return m_nMagicalDefense + (int)GetDefaultAttrAwakeAddValue((int)Attribute.MagicalDefense);
			}else {
				return m_nMagicalDefense + (int)GetEnchantLevelAttrValue((int)Attribute.MagicalDefense);
			}
		}			
		set { m_nMagicalDefense = value; }				
	}
	public int DefaultMagicalDefense { get { return m_nMagicalDefense; } }
	
	
	private int m_nAccuracy;
	/// <summary>
	/// Same pattern as Strength; TotalAccuracy adds the agility share and the extra sources.
	/// </summary>
	public int Accuracy {
		get {
			if (m_nAccuracy <= 0)
				return 0;
			if (this.Gear.IsUltimateGear) {
				return m_nAccuracy + (int)GetDefaultAttrAwakeAddValue((int)Attribute.Accuracy);
			}else{
				return m_nAccuracy + (int)GetEnchantLevelAttrValue((int)Attribute.Accuracy);
			}
		}			
		set { m_nAccuracy = value; }				
	}
	
	public int DefaultAccuracy { get { return m_nAccuracy; } }
	
	private int m_nDodge;
	public int Dodge {
		get {
			if (m_nDodge <= 0)
				return 0;
			
			if (this.Gear.IsUltimateGear) {
				return m_nDodge + (int)GetDefaultAttrAwakeAddValue((int)Attribute.Dodge);
			}else {
				return m_nDodge + (int)GetEnchantLevelAttrValue((int)Attribute.Dodge);
			}
			
		}			
		set { m_nDodge = value; }				
	}
	
	public int DefaultDodge { get { return m_nDodge; } }
	
	private int m_nCritical;
	/// <summary>
	/// Same pattern as Strength; TotalCritical adds only the rare option and the blessing to this
	/// value.
	/// </summary>
	public int Critical {
		get {
			if (m_nCritical <= 0)
				return 0;
			
			if (this.Gear.IsUltimateGear) {
				return m_nCritical + (int)GetDefaultAttrAwakeAddValue((int)Attribute.Critical) ;
			}else {
				return m_nCritical + (int)GetEnchantLevelAttrValue((int)Attribute.Critical) ;
			}
		}			
		set { m_nCritical = value; }						
	}
	
	public int DefaultCritical { get { return m_nCritical; } }
	
	private int m_nBlock;
	/// <summary>
	/// Same pattern as Strength; TotalBlock adds the rare option, attribute enchant and gem values.
	/// </summary>
	public int Block {
		get { 
			if (m_nBlock <= 0)
				return 0;
			
			if (this.Gear.IsUltimateGear) {
				return m_nBlock + (int)GetDefaultAttrAwakeAddValue((int)Attribute.Block) ;
			}else {
				return m_nBlock + (int)GetEnchantLevelAttrValue((int)Attribute.Block) ;
			}			
		}			
		set { m_nBlock = value; }				
	}	
	
	public int DefaultBlock { get { return m_nBlock; } }
	
	private float m_fAttackSpeed;
	/// <summary>
	/// The bonus is cast to int before being added to the float, so a fractional bonus loses its
	/// fraction; a bonus of 0.7 adds nothing.
	/// </summary>
	public float AttackSpeed {
		get {
			if (m_fAttackSpeed <= 0)
				return 0;
			
			if (this.Gear.IsUltimateGear) {
				return m_fAttackSpeed + (int)GetDefaultAttrAwakeAddValue((int)Attribute.AttackSpeed);
			}else { 
				return m_fAttackSpeed + (int)GetEnchantLevelAttrValue((int)Attribute.AttackSpeed);
			}
		}			
		set { m_fAttackSpeed = value; }				
	}
	
	public float DefaultAttackSpeed { get { return m_fAttackSpeed; } }
	
	private float m_fMoveSpeed;
	/// <summary>
	/// Same truncation as AttackSpeed: only the whole part of the bonus is added.
	/// </summary>
	public float MoveSpeed {
		get {
			if (m_fMoveSpeed <= 0)
				return 0;
			if (this.Gear.IsUltimateGear) {
				return m_fMoveSpeed + (int)GetDefaultAttrAwakeAddValue((int)Attribute.MoveSpeed);
			}else { 
				return m_fMoveSpeed + (int)GetEnchantLevelAttrValue((int)Attribute.MoveSpeed);
			}
		}			
		set { m_fMoveSpeed = value; }				
	}
	
	public float DefaultMoveSpeed { get { return m_fMoveSpeed; } }
	
	/// <summary>
	/// Backed by the public m_nPhysicalOffenseAmp property, so writing either one changes what this
	/// getter reads. The Total amp properties treat the result as parts of 10000.
	/// </summary>
	public int PhysicalOffenseAmp {
		get {
			if (m_nPhysicalOffenseAmp <= 0)
				return 0;
			if (this.Gear.IsUltimateGear) {
				return m_nPhysicalOffenseAmp + (int)GetDefaultAttrAwakeAddValue((int)Attribute.PhysicalOffenseAmp);
			}else {
				return m_nPhysicalOffenseAmp + (int)GetEnchantLevelAttrValue((int)Attribute.PhysicalOffenseAmp);			
			}
		}			
		set { m_nPhysicalOffenseAmp = value; }	
	}
	
	
	
	public int DefaultPhysicalOffenseAmp { get { return m_nPhysicalOffenseAmp; } }

	/// <summary>
	/// Same pattern as PhysicalOffenseAmp, backed by m_nMagicalOffenseAmp.
	/// </summary>
	public int MagicalOffenseAmp {
		get {
			if (m_nMagicalOffenseAmp <= 0)
				return 0;
			if (this.Gear.IsUltimateGear) {
				return m_nMagicalOffenseAmp + (int)GetDefaultAttrAwakeAddValue((int)Attribute.MagicalOffenseAmp);
			}else {
				return m_nMagicalOffenseAmp + (int)GetEnchantLevelAttrValue((int)Attribute.MagicalOffenseAmp);			
			}
		}			
		set {m_nMagicalOffenseAmp = value; }	
	}
	
	
	
	public int DefaultMagicalOffenseAmp { get { return m_nMagicalOffenseAmp; } }
	
	/// <summary>
	/// Same pattern, backed by m_nPhysicalDefenseAmp.
	/// </summary>
	public int PhysicalDefenseAmp {
		get {
			if (m_nPhysicalDefenseAmp <= 0)
				return 0;
			if (this.Gear.IsUltimateGear) {
				return m_nPhysicalDefenseAmp + (int)GetDefaultAttrAwakeAddValue((int)Attribute.PhysicalDefenseAmp);
			}else {
				return m_nPhysicalDefenseAmp + (int)GetEnchantLevelAttrValue((int)Attribute.PhysicalDefenseAmp);			
			}
			
			
		}			
		set { m_nPhysicalDefenseAmp = value; }				
	}
	
	public int DefaultPhysicalDefenseAmp { get { return m_nPhysicalDefenseAmp; } }
	
	/// <summary>
	/// Same pattern, backed by m_nMagicalDefenseAmp.
	/// </summary>
	public int MagicalDefenseAmp {
		get {
			if (m_nMagicalDefenseAmp <= 0)
				return 0;
			
			if (this.Gear.IsUltimateGear) {
				return m_nMagicalDefenseAmp + (int)GetDefaultAttrAwakeAddValue((int)Attribute.MagicalDefenseAmp);
			}else {
				return m_nMagicalDefenseAmp + (int)GetEnchantLevelAttrValue((int)Attribute.MagicalDefenseAmp);			
			}
		}			
		set { m_nMagicalDefenseAmp = value; }				
	}
	
	public int DefaultMagicalDefenseAmp { get { return m_nMagicalDefenseAmp; } }
	
	/// <summary>
	/// Same pattern, backed by m_nHpAmp; TotalHpAmp scales it into the multiplier used for max HP
	/// in BattlePoint.
	/// </summary>
	public int HpAmp {
		get {
			if (m_nHpAmp <= 0)
				return 0;
			
			if (this.Gear.IsUltimateGear) {
				return m_nHpAmp + (int)GetDefaultAttrAwakeAddValue((int)Attribute.HpAmp);
			}else {
				return m_nHpAmp + (int)GetEnchantLevelAttrValue((int)Attribute.HpAmp);
			}
		}			
		set { m_nHpAmp = value; }				
	}
	
	public int DefaultHpAmp { get { return m_nHpAmp; } }
	

	/// <summary>
	/// Percentage of the ultimate normal-enchant cap reached, averaged over the default and rare
	/// option groups; non-ultimate gear returns 0.
	/// </summary>
	public float GetUltimateNormalEnchantRate() {
		if (!this.Gear.IsUltimateGear)
			return 0.0f;
		// Caps are the summed UltimateNormalEnchantMaxValue of this gear's default attribute rows
		// and of its rare option rows for the current grade.
		float f1_total = GetTotalMaxValueUltimateNormalEnchant((int)GearDefaultOptionType.Default);
		float f2_total = GetTotalMaxValueUltimateNormalEnchant((int)GearDefaultOptionType.Rare);
		float f1_rate = 0f;
		float f2_rate = 0f;
		// A group whose cap is zero counts as 0 percent instead of dividing by zero. The int total
		// is divided by a float, so the ratio keeps its fraction.
		if (f1_total > 0)
			f1_rate = GetTotalDefaultOption((int)GearDefaultOptionType.Default) / f1_total * 100;
		if (f2_total > 0)
			f2_rate = GetTotalDefaultOption((int)GearDefaultOptionType.Rare) / f2_total * 100;
		// Both rates are always halved, even when one group has no cap. Default options at 150 of
		// 300 give 50, and an uncapped rare group gives 0, so the result is 25.
		return (f1_rate + f2_rate) * 0.5f;
	}
	/// <summary>
	/// Ultimate gear stays enchantable while any default option or any rare option is below its
	/// ultimate normal-enchant cap. Other gear is enchantable until EnchantLevel reaches the level
	/// of the last entry in GearEnchantRecipeList.
	/// </summary>
	public bool IsEnchantable {
		get {
			if (m_gear.IsUltimateGear) {
				bool isMax = true;
				// Only rows of the default option type for this gear are checked, and each is
				// compared against the raw value from GetOption.
				List<GearAttr> listGearAttr = Config.instance.GearAttrList.FindAll(attr => attr.GearId == this.GearId && attr.Type == (int)GearDefaultOptionType.Default );
				for ( int i=0; i< listGearAttr.Count; i++) {
					GearAttr attr = listGearAttr[i];
					if (this.GetOption((Attribute)attr.AttrId, attr.Type) < attr.UltimateNormalEnchantMaxValue) {
						isMax = false;
						break;
					}
				}
				// Rare caps depend on both gear and grade, so a grade change can make capped gear
				// enchantable again.
				List<GearOptionAttr> listGearOptionAttr = Config.instance.GearOptionAttrList.FindAll(attr => attr.GearId == this.GearId && attr.Grade == this.Grade );
				for ( int i=0; i< listGearOptionAttr.Count; i++) {
					GearOptionAttr attr = listGearOptionAttr[i];
					if (this.GetOption((Attribute)attr.AttrId, (int)GearDefaultOptionType.Rare) < attr.UltimateNormalEnchantMaxValue) {
						isMax = false;
						break;
					}
				}
				// If neither table has rows for this gear, isMax stays true and ultimate gear
				// reports not enchantable.
				return !isMax;
			}else {
				// Relies on the recipe list being non-empty and ordered with the highest enchant
				// level last.
				return this.EnchantLevel < Config.instance.GearEnchantRecipeList[Config.instance.GearEnchantRecipeList.Count-1].EnchantLevel;
			}			
		}
	}
	
	/// <summary>
	/// Sums the raw default stats without enchant or awakening bonuses; the speeds are truncated to
	/// whole numbers before they are added. GetUltimateNormalEnchantRate divides this by the
	/// default cap.
	/// </summary>
	public int TotalNormalDefaultOption {
		get {
			return 	DefaultStrength + 
				DefaultAgility + 
				DefaultStamina +
				DefaultIntelligence + 
				DefaultMaxHp + 
				DefaultMaxMp +
				DefaultPhysicalOffense +
				DefaultMagicalOffense + 
				DefaultPhysicalDefense +
				DefaultMagicalDefense + 
				DefaultAccuracy + 
				DefaultDodge +
				DefaultCritical + 
				DefaultBlock +
				(int)DefaultAttackSpeed + 
				(int)DefaultMoveSpeed + 
				DefaultPhysicalOffenseAmp +
				DefaultMagicalOffenseAmp +
				DefaultPhysicalDefenseAmp +
				DefaultMagicalDefenseAmp +
				DefaultHpAmp;
		}
	}
	
	/// <summary>
	/// Sums every rare option field, including the amp, per-second, per-hit and all-stat options,
	/// with the speeds truncated to whole numbers.
	/// </summary>
	public int TotalRareDefaultOption {
		get {
			return 	OptStrength + 
				OptAgility + 
				OptIntelligence +
				OptStamina + 
				OptMaxHp + 
				OptMaxMp +
				OptPhysicalOffense +
				OptMagicalOffense + 
				OptPhysicalDefense +
				OptMagicalDefense + 
				OptAccuracy + 
				OptDodge +
				OptCritical + 
				OptBlock +
				(int)OptAttackSpeed + 
				(int)OptMoveSpeed + 
				OptPhysicalOffenseAmp +
				OptMagicalOffenseAmp +
				OptHpAmp +
				OptMpAmp +
				OptHpPerSecond +
				OptMpPerSecond +
				OptHpPerHit +
				OptMpPerHit +
				OptAddDamage +
				OptDamageReduction +
				OptDamageReflex +
				OptAllStat +
				OptPhysicalDefenseAmp +
				OptMagicalDefenseAmp;
		}
	}
	
	/// <summary>
	/// Maps the option type to the matching total; any type other than default or rare returns 0.
	/// </summary>
	public int GetTotalDefaultOption(int nType) {
		
		switch ((GearDefaultOptionType)nType) {
			case GearDefaultOptionType.Default :
				return TotalNormalDefaultOption;
			case GearDefaultOptionType.Rare :
				return TotalRareDefaultOption;
			default : return 0;
		}
	}
	
	/// <summary>
	/// Reads one raw option by attribute and option type. Default reads the unbonused Default*
	/// values and rare reads the Opt* fields. Blessing, ultimate and gem types, and any attribute
	/// not listed for a type, all fall through to 0.
	/// </summary>
	public float GetOption(Attribute AttrId,int nType)
	{
		switch ((GearDefaultOptionType)nType)
		{
			case GearDefaultOptionType.Default : 
				switch (AttrId) {
					case Attribute.Strength: return DefaultStrength;
					case Attribute.Agility : return DefaultAgility;
					case Attribute.Stamina : return DefaultStamina;
					case Attribute.Intelligence : return DefaultIntelligence;
					case Attribute.MaxHp : return DefaultMaxHp;
					case Attribute.MaxMp : return DefaultMaxMp;
					case Attribute.PhysicalOffense : return DefaultPhysicalOffense;
					case Attribute.MagicalOffense : return DefaultMagicalOffense;
					case Attribute.PhysicalDefense : return DefaultPhysicalDefense;
					case Attribute.MagicalDefense : return DefaultMagicalDefense;
					case Attribute.Accuracy : return DefaultAccuracy;
					case Attribute.Dodge : return DefaultDodge;
					case Attribute.Critical : return DefaultCritical;
					case Attribute.Block : return DefaultBlock;
					case Attribute.AttackSpeed : return DefaultAttackSpeed;
					case Attribute.MoveSpeed : return DefaultMoveSpeed;
					case Attribute.PhysicalOffenseAmp : return DefaultPhysicalOffenseAmp;
					case Attribute.MagicalOffenseAmp : return DefaultMagicalOffenseAmp;
					case Attribute.PhysicalDefenseAmp : return DefaultPhysicalDefenseAmp;
					case Attribute.MagicalDefenseAmp : return DefaultMagicalDefenseAmp;
					case Attribute.HpAmp : return DefaultHpAmp;
				}
				// Attributes missing from the default list, such as MpAmp or AllStat, break out
				// here and return 0.
				break;
			case GearDefaultOptionType.Rare : 
				switch (AttrId) {
					case Attribute.Strength: return OptStrength;
					case Attribute.Agility : return OptAgility;
					case Attribute.Stamina : return OptStamina;
					case Attribute.Intelligence : return OptIntelligence;
					case Attribute.MaxHp : return OptMaxHp;
					case Attribute.MaxMp : return OptMaxMp;
					case Attribute.PhysicalOffense : return OptPhysicalOffense;
					case Attribute.MagicalOffense : return OptMagicalOffense;
					case Attribute.PhysicalDefense : return OptPhysicalDefense;
					case Attribute.MagicalDefense : return OptMagicalDefense;
					case Attribute.Accuracy : return OptAccuracy;
					case Attribute.Dodge : return OptDodge;
					case Attribute.Critical : return OptCritical;
					case Attribute.Block : return OptBlock;
					case Attribute.AttackSpeed : return OptAttackSpeed;
					case Attribute.MoveSpeed : return OptMoveSpeed;
					case Attribute.PhysicalOffenseAmp : return OptPhysicalOffenseAmp;
					case Attribute.MagicalOffenseAmp : return OptMagicalOffenseAmp;
					case Attribute.PhysicalDefenseAmp : return OptPhysicalDefenseAmp;
					case Attribute.MagicalDefenseAmp : return OptMagicalDefenseAmp;
					case Attribute.HpAmp : return OptHpAmp;
					case Attribute.MpAmp : return OptMpAmp;
					case Attribute.HpPerSecond : return OptHpPerSecond;
					case Attribute.MpPerSecond : return OptMpPerSecond;
					case Attribute.HpPerHit : return OptHpPerHit;
					case Attribute.MpPerHit : return OptMpPerHit;
					case Attribute.AddDamage : return OptAddDamage;
					case Attribute.DamageReduction : return OptDamageReduction;
					case Attribute.DamageReflex : return OptDamageReflex;
					case Attribute.AllStat : return OptAllStat;
				}
				break;

		}
		return 0;
	}
	/// <summary>
	/// Writes one option by attribute and type, truncating fValue toward zero first. Ultimate and
	/// gem types are handed to SetUltimateOption and SetGemOption. An attribute not listed under
	/// its type is ignored.
	/// </summary>
	public void SetOption(Attribute AttrId,int nType, float fValue)
	{
		switch ((GearDefaultOptionType)nType)
		{
			
			case GearDefaultOptionType.Default :
				
				switch (AttrId) {
					// The property setter stores the raw value, so a later GetOption with the
					// default type returns exactly this number, and the getter adds the bonus on
					// top.
					case Attribute.Strength: Strength = (int)fValue; break;
					case Attribute.Agility : Agility = (int)fValue; break;
					case Attribute.Stamina : Stamina = (int)fValue; break;
					case Attribute.Intelligence : Intelligence = (int)fValue; break;
					case Attribute.MaxHp : MaxHp = (int)fValue; break;
					case Attribute.MaxMp : MaxMp = (int)fValue; break;
					case Attribute.PhysicalOffense : PhysicalOffense = (int)fValue; break;
					case Attribute.MagicalOffense : MagicalOffense = (int)fValue; break;
					case Attribute.PhysicalDefense : PhysicalDefense = (int)fValue; break;
					case Attribute.MagicalDefense : MagicalDefense = (int)fValue; break;
					case Attribute.Accuracy : Accuracy = (int)fValue; break;
					case Attribute.Dodge : Dodge = (int)fValue; break;
					case Attribute.Critical : Critical = (int)fValue; break;
					case Attribute.Block : Block = (int)fValue; break;
					// The int cast drops any fraction before storing into the float speed; 1.5 is
					// stored as 1.
					case Attribute.AttackSpeed : AttackSpeed = (int)fValue; break;
					case Attribute.MoveSpeed : MoveSpeed = (int)fValue; break;
					case Attribute.PhysicalOffenseAmp : PhysicalOffenseAmp = (int)fValue; break;
					case Attribute.MagicalOffenseAmp : MagicalOffenseAmp = (int)fValue; break;
					case Attribute.PhysicalDefenseAmp : PhysicalDefenseAmp = (int)fValue; break;
					case Attribute.MagicalDefenseAmp : MagicalDefenseAmp = (int)fValue; break;
					case Attribute.HpAmp : HpAmp = (int)fValue; break;
				}
				break;
			case GearDefaultOptionType.Rare :
				switch (AttrId) {
					case Attribute.Strength: OptStrength = (int)fValue; break;
					case Attribute.Agility : OptAgility = (int)fValue; break;
					case Attribute.Stamina : OptStamina = (int)fValue; break;
					case Attribute.Intelligence : OptIntelligence = (int)fValue; break;
					case Attribute.MaxHp : OptMaxHp = (int)fValue; break;
					case Attribute.MaxMp : OptMaxMp = (int)fValue; break;
					case Attribute.PhysicalOffense : OptPhysicalOffense = (int)fValue; break;
					case Attribute.MagicalOffense : OptMagicalOffense = (int)fValue; break;
					case Attribute.PhysicalDefense : OptPhysicalDefense = (int)fValue; break;
					case Attribute.MagicalDefense : OptMagicalDefense = (int)fValue; break;
					case Attribute.Accuracy : OptAccuracy = (int)fValue; break;
					case Attribute.Dodge : OptDodge = (int)fValue; break;
					case Attribute.Critical : OptCritical = (int)fValue; break;
					case Attribute.Block : OptBlock = (int)fValue; break;
					case Attribute.AttackSpeed : OptAttackSpeed = (int)fValue; break;
					case Attribute.MoveSpeed : OptMoveSpeed = (int)fValue; break; 
					case Attribute.PhysicalOffenseAmp : OptPhysicalOffenseAmp = (int)fValue; break;
					case Attribute.MagicalOffenseAmp : OptMagicalOffenseAmp = (int)fValue; break;
					case Attribute.PhysicalDefenseAmp : OptPhysicalDefenseAmp = (int)fValue; break;
					case Attribute.MagicalDefenseAmp : OptMagicalDefenseAmp = (int)fValue; break;
					case Attribute.HpAmp : OptHpAmp = (int)fValue; break;
					case Attribute.MpAmp : OptMpAmp = (int)fValue; break;
					case Attribute.HpPerSecond : OptHpPerSecond = (int)fValue; break;
					case Attribute.MpPerSecond : OptMpPerSecond = (int)fValue; break;
					case Attribute.HpPerHit : OptHpPerHit = (int)fValue; break;
					case Attribute.MpPerHit : OptMpPerHit = (int)fValue; break;
					case Attribute.AddDamage : OptAddDamage = (int)fValue; break;
					case Attribute.DamageReduction : OptDamageReduction = (int)fValue; break;
					case Attribute.DamageReflex : OptDamageReflex = (int)fValue; break;
					case Attribute.AllStat : OptAllStat = (int)fValue; break;
				}
				break;
			// Only the five blessing fields can be written; any other attribute does nothing.
			case GearDefaultOptionType.Blessing :
				switch (AttrId) {
					case Attribute.Strength: BlessStrength = (int)fValue; break;
					case Attribute.Agility : BlessAgility = (int)fValue; break;
					case Attribute.Intelligence : BlessIntelligence = (int)fValue; break;
					case Attribute.Stamina : BlessStamina = (int)fValue; break;
					case Attribute.Critical : BlessCritical = (int)fValue; break;
				}
				break;
			// Ultimate values are stored in the Ultimate* fields, which feed the Total* sums
			// directly.
			case GearDefaultOptionType.Ultimate :
				this.SetUltimateOption((int)AttrId, (int)fValue);
				break;
			// Gem values are stored in the Gem* fields, which feed the Total* sums directly.
			case GearDefaultOptionType.Gem :
				this.SetGemOption((int)AttrId,(int)fValue);
				break;
		}
	}
	
	/// <summary>
	/// Sums UltimateNormalEnchantMaxValue over the default attribute rows for this gear, or over
	/// the rare option rows for this gear and grade. Any other type returns 0.
	/// </summary>
	public int GetTotalMaxValueUltimateNormalEnchant(int nType)
	{
		int Result = 0;
		if (nType == (int)GearDefaultOptionType.Default)
		{
			List<GearAttr> listGearAttr = Config.instance.GearAttrList.FindAll(a => a.GearId == this.GearId && a.Type == nType);
			for (int i = 0; i < listGearAttr.Count; i++)
			{
				Result += listGearAttr[i].UltimateNormalEnchantMaxValue;
			}
		}
		else if (nType == (int)GearDefaultOptionType.Rare)
		{
			List<GearOptionAttr> listGearOptionAttr = Config.instance.GearOptionAttrList.FindAll(a => a.GearId == this.GearId && a.Grade == this.Grade);
			for (int i = 0; i < listGearOptionAttr.Count; i++)
			{
				Result += listGearOptionAttr[i].UltimateNormalEnchantMaxValue;
			}
		}
		return Result;
	}
	/// <summary>
	/// Rare option fields follow; they are copied from the packets and read by GetOption and the
	/// Total* properties without any bonus.
	/// </summary>
	public int OptStrength { get; set; }
	
	public int OptAgility { get; set; }
	
	public int OptIntelligence { get; set; }
	
	public int OptStamina { get; set; }
	
	public int OptMaxHp { get; set; }
	
	public int OptMaxMp { get; set; }
	
	public int OptPhysicalOffense { get; set; }
	
	public int OptMagicalOffense { get; set; }
	
	public int OptPhysicalDefense { get; set; }
	
	public int OptMagicalDefense { get; set; }
	
	public int OptAccuracy { get; set; }
	
	public int OptDodge { get; set; }
	
	public int OptCritical { get; set; }
	
	public int OptBlock { get; set; }
	
	public float OptAttackSpeed { get; set; }
	
	public float OptMoveSpeed { get; set; }
	
	public int OptPhysicalOffenseAmp { get; set; }
	
	public int OptMagicalOffenseAmp { get; set; }
	
	public int OptHpAmp { get; set; }
	
	public int OptMpAmp { get; set; }
	
	public int OptHpPerSecond { get; set; }
	
	public int OptMpPerSecond { get; set; }
	
	public int OptHpPerHit { get; set; }
	
	public int OptMpPerHit { get; set; }
	
	public int OptAddDamage { get; set; }
	
	public int OptDamageReduction { get; set; }
	
	public int OptDamageReflex { get; set; }
	
	public int OptAllStat { get; set; }
	
	public int OptPhysicalDefenseAmp { get; set; }
	
	public int OptMagicalDefenseAmp { get; set; }
	
	/// <summary>
	/// True when the five blessing values add up to more than zero. Name, ItemName and the chat
	/// link names then prepend the dictionary prefix.
	/// </summary>
	public bool IsBlessed {
		get { return BlessStrength + BlessAgility + BlessIntelligence + BlessStamina + BlessCritical > 0; }
	}
	
	public int BlessStrength { get; set; }
	
	public int BlessAgility { get; set; }
	
	public int BlessIntelligence { get; set; }
	
	public int BlessStamina { get; set; }
	
	public int BlessCritical { get; set; }
	
	/// <summary>
	/// Ultimate option fields are added unscaled into the matching Total* properties, and the amp
	/// fields are divided by 10000 there.
	/// </summary>
	public int UltimateAccuracy { get; set; }
	
	public int UltimateAddDamage { get; set; }
	
	public int UltimateDamageReduction { get; set; }
	
	public int UltimateDamageReflex { get; set; }
	
	public int UltimateDodge { get; set; }
	
	public int UltimateHpAmp { get; set; }
	
	public int UltimateHpPerHit { get; set; }
	
	public int UltimateMaxHp { get; set; }
	
	public int UltimatePhysicalOffence { get; set; }
	
	public int UltimatePhysicalOffenceAmp { get; set; }
	
	public int UltimateMagicalOffence { get; set; }
	
	public int UltimateMagicalOffenceAmp { get; set; }
	
	public int UltimatePhysicalDefense { get; set; }
	public int UltimatePhysicalDefenseAmp { get; set; }
	public int UltimateMagicalDefense { get; set; }
	public int UltimateMagicalDefenseAmp { get; set; }
	/// <summary>
	/// Gem option fields are added into TotalMaxHp, TotalAccuracy, TotalDodge, TotalBlock,
	/// TotalHpPerHit, TotalAddDamage, TotalDamageReduction and TotalOptDamageReflex.
	/// </summary>
	public int GemAccuracy { get; set; }
	
	public int GemAddDamage { get; set; }
	
	public int GemBlock { get; set; }
	
	public int GemDamageReduction { get; set; }
	
	public int GemDamageReflex { get; set; }
	
	public int GemDodge { get; set; }
	
	public int GemHpPerHit { get; set; }
	
	public int GemMaxHp { get; set; }
	
	/// <summary>
	/// Attribute enchant level; 0 turns off every GetGearAttrEnchantLevelAttr lookup.
	/// </summary>
	public int AttrEnchantLevel { get; set; }
	public int AwakeningLevel { get; set; }
	
	/// <summary>
	/// Filled sockets only; replaced with a new list by UpdateHeroGear, so callers holding the old
	/// reference keep the previous contents.
	/// </summary>
	public List<HeroGearSocket> HeroGearSocketList { get; set; }

	/// <summary>
	/// One entry per rune from the packet; GetRuneEnchantValue reads only the first entry for an
	/// attribute.
	/// </summary>
	public List<HeroGearRune> HeroGearRuneList { get; set; }
	
	/// <summary>
	/// Bonused strength plus the rare option, the blessing and the all-stat option; feeds the
	/// strength share of physical offense and defense.
	/// </summary>
	public int TotalStrength {
		get {			
            return (int)(Strength + OptStrength + BlessStrength + TotalAllStat);
		}
	}
	
	/// <summary>
	/// Agility total, which feeds the agility shares of TotalAccuracy and TotalDodge.
	/// </summary>
	public int TotalAgility {
		get {
			return (int)(Agility + OptAgility + BlessAgility + TotalAllStat);
		}
	}
	
	public int TotalIntelligence {
		get {
			return (int)(Intelligence + OptIntelligence + BlessIntelligence + TotalAllStat);
		}
	}
	
	
	/// <summary>
	/// Stamina total, which feeds the stamina share of TotalMaxHp.
	/// </summary>
	public int TotalStamina {
		get {
			return (int)(Stamina + OptStamina + BlessStamina + TotalAllStat);
		}		
	}
	
	/// <summary>
	/// Stamina is converted through this gear character's stat weighting, then flat HP sources are
	/// added. For example, TotalStamina 50 with factor 10 gives 500, plus MaxHp 1000 and OptMaxHp
	/// 100, makes 1600 before socket, attribute enchant, rune, ultimate and gem terms.
	/// </summary>
	public float TotalMaxHp {
		get {
			return 	TotalStamina * GetStatWeightingFactor( (int)Attribute.MaxHp ) + 
				MaxHp + OptMaxHp + GetSocketAttrValue((int)Attribute.MaxHp) + GetGearAttrEnchantLevelAttr(Attribute.MaxHp) + GetRuneEnchantValue(Attribute.MaxHp) +
                UltimateMaxHp + 
				GemMaxHp;
		}
	}
	
	/// <summary>
	/// Amp values are in parts of 10000, so a combined 1500 becomes 0.15, which BattlePoint uses as
	/// a 1.15 multiplier.
	/// </summary>
	public float TotalHpAmp {
		get {
            return (HpAmp + OptHpAmp + GetSocketAttrValue((int)Attribute.HpAmp) +  UltimateHpAmp) / 10000f;
		}
	}
		
	public float TotalAccuracy {
		get {
			return 	TotalAgility * GetStatWeightingFactor( (int)Attribute.Accuracy ) + 
				Accuracy + OptAccuracy + GetSocketAttrValue((int)Attribute.Accuracy) + GetGearAttrEnchantLevelAttr(Attribute.Accuracy) + GetRuneEnchantValue(Attribute.Accuracy) + 
				UltimateAccuracy + GemAccuracy;
		}
	}
	
	public float TotalDodge {
		get {
			return 	TotalAgility * GetStatWeightingFactor( (int)Attribute.Dodge ) + 
				Dodge + OptDodge + GetSocketAttrValue((int)Attribute.Dodge) + GetGearAttrEnchantLevelAttr(Attribute.Dodge) + GetRuneEnchantValue(Attribute.Dodge) +
				UltimateDodge + GemDodge;
		}
	}
	
	/// <summary>
	/// Critical has no stat share, socket, rune, attribute enchant or gem term, only the bonused
	/// base plus the rare option and the blessing.
	/// </summary>
	public float TotalCritical {
		get {
			return 	Critical + OptCritical + BlessCritical;
		}
	}
	
	/// <summary>
	/// Block adds the attribute enchant and gem values but no socket or rune value.
	/// </summary>
	public float TotalBlock {
		get {
			return Block + OptBlock + GetGearAttrEnchantLevelAttr(Attribute.Block) + GemBlock;
		}
	}
	
	/// <summary>
	/// Strength converted through the physical offense weighting, plus flat sources. The weapon
	/// offense factor is already inside PhysicalOffense and does not apply to the other terms.
	/// </summary>
	public float TotalPhysicalOffense {
		get {
			return 	TotalStrength * GetStatWeightingFactor((int)Attribute.PhysicalOffense) +
				PhysicalOffense + OptPhysicalOffense + GetSocketAttrValue((int)Attribute.PhysicalOffense) + GetGearAttrEnchantLevelAttr(Attribute.PhysicalOffense) + GetRuneEnchantValue(Attribute.PhysicalOffense) +
				UltimatePhysicalOffence;
		}
	}
	
	/// <summary>
	/// Same basis-point scaling as TotalHpAmp.
	/// </summary>
	public float TotalPhysicalOffenseAmp {
		get {
			return (PhysicalOffenseAmp + OptPhysicalOffenseAmp + GetSocketAttrValue((int)Attribute.PhysicalOffenseAmp) + UltimatePhysicalOffenceAmp ) / 10000f;
		}
	}
	
	public float TotalMagicalOffense {
		get {
			return 	TotalIntelligence * GetStatWeightingFactor((int)Attribute.MagicalOffense) +
				MagicalOffense + OptMagicalOffense + GetSocketAttrValue((int)Attribute.MagicalOffense) + GetGearAttrEnchantLevelAttr(Attribute.MagicalOffense) + GetRuneEnchantValue(Attribute.MagicalOffense) +
				UltimateMagicalOffence;
		}
	}
	
	public float TotalMagicalOffenseAmp {
		get {
			return (MagicalOffenseAmp + OptMagicalOffenseAmp + GetSocketAttrValue((int)Attribute.MagicalOffenseAmp)+ UltimateMagicalOffenceAmp ) / 10000f;
		}
	}
	
	public float TotalPhysicalDefense {
		get {
			return 	TotalStrength * GetStatWeightingFactor((int)Attribute.PhysicalDefense) +
				PhysicalDefense + OptPhysicalDefense + GetSocketAttrValue((int)Attribute.PhysicalDefense) + GetGearAttrEnchantLevelAttr(Attribute.PhysicalDefense) + GetRuneEnchantValue(Attribute.PhysicalDefense) +
				UltimatePhysicalDefense;
		}
	}
	
	public float TotalPhysicalDefenseAmp {
		get {
			return (PhysicalDefenseAmp + OptPhysicalDefenseAmp + GetSocketAttrValue((int)Attribute.PhysicalDefenseAmp) + UltimatePhysicalDefenseAmp ) / 10000f;
		}
	}
	
	public float TotalMagicalDefense {
		get {
			return 	TotalIntelligence * GetStatWeightingFactor((int)Attribute.MagicalDefense) +
				MagicalDefense + OptMagicalDefense + GetSocketAttrValue((int)Attribute.MagicalDefense)+ GetGearAttrEnchantLevelAttr(Attribute.MagicalDefense) + GetRuneEnchantValue(Attribute.MagicalDefense) + 
				UltimateMagicalDefense;
		}
	}
	
	public float TotalMagicalDefenseAmp {
		get {
			return (MagicalDefenseAmp + OptMagicalDefenseAmp + GetSocketAttrValue((int)Attribute.MagicalDefenseAmp)+ UltimateMagicalDefenseAmp) / 10000f;
		}
	}
	
	/// <summary>
	/// Fixed at zero; ElementalLevel does not affect any total here.
	/// </summary>
	public int TotalElementalLevelValue {
		get {
			return 0;
		}
	}
	
	public int TotalHpPerHit {
		get {
			return OptHpPerHit + GetSocketAttrValue((int)Attribute.HpPerHit) + (int)GetRuneEnchantValue(Attribute.HpPerHit) +
                UltimateHpPerHit + GemHpPerHit;
		}
	}
	
	public int TotalAddDamage {
		get {
			return OptAddDamage + (int)GetRuneEnchantValue(Attribute.AddDamage) + 
                UltimateAddDamage + GemAddDamage;
		}
	}	
	
	public int TotalDamageReduction {
		get {
			return OptDamageReduction + (int)GetRuneEnchantValue(Attribute.DamageReduction) + 
                UltimateDamageReduction + GemDamageReduction;
		}
	}	
	
	public int TotalOptDamageReflex {
		get {
            return OptDamageReflex + UltimateDamageReflex + GemDamageReflex;
		}
	}
	
	/// <summary>
	/// No enchant-table or awakening fraction survives in AttackSpeed beyond its whole part, so
	/// this is the raw speed plus a whole bonus plus the rare option.
	/// </summary>
	public float TotalAttackSpeed {
		get {					
			return AttackSpeed + OptAttackSpeed;
		}
	}
	
	
	
	public int TotalHpPerSecond {
		get {
			return OptHpPerSecond;
		}
	}
	
	/// <summary>
	/// Max MP has no stat share or rune term and is not part of BattlePoint.
	/// </summary>
	public float TotalMaxMp {
		get {
			return MaxMp + OptMaxMp + GetSocketAttrValue((int)Attribute.MaxMp);
		}
	}
	
	public int TotalMpPerSecond {
		get {
			return OptMpPerSecond;
		}
	}
	
	public int TotalMpPerHit {
		get {
			return OptMpPerHit + GetSocketAttrValue((int)Attribute.MpPerHit);
		}
	}
	
	public int TotalMpAmp {
		get {
			return OptMpAmp;
		}
	}
	
	/// <summary>
	/// The all-stat option is added once into each of the four primary stat totals.
	/// </summary>
	public int TotalAllStat {
		get {
			return OptAllStat;
		}
	}
	
	public float TotalMoveSpeed {
		get {
			return MoveSpeed + OptMoveSpeed;
		}
	}
	
	/// <summary>
	/// Each stat is weighted by its AttrList factor over 10000 and floored separately before
	/// summing. For example, TotalMaxHp 2000 with TotalHpAmp 0.1 and weighting 5000 gives
	/// floor(2000 * 1.1 * 0.5) = 1100. Only offense and max HP use their amp multipliers; MP,
	/// speeds and per-second values are not counted.
	/// </summary>
	public int BattlePoint {
		get {	
		
			return 
				(int)Mathf.Floor(TotalMaxHp * (1 + TotalHpAmp) * GetAttrWeightingFactor((int)Attribute.MaxHp)) +
				(int)Mathf.Floor(TotalAccuracy * GetAttrWeightingFactor((int)Attribute.Accuracy)) + 
				(int)Mathf.Floor(TotalDodge * GetAttrWeightingFactor((int)Attribute.Dodge)) + 
				(int)Mathf.Floor(TotalCritical * GetAttrWeightingFactor((int)Attribute.Critical)) +
				(int)Mathf.Floor(TotalBlock * GetAttrWeightingFactor((int)Attribute.Block)) +
				(int)Mathf.Floor(TotalMagicalOffense * (1+TotalMagicalOffenseAmp) * GetAttrWeightingFactor((int)Attribute.MagicalOffense)) +
				(int)Mathf.Floor(TotalPhysicalOffense * (1+TotalPhysicalOffenseAmp) * GetAttrWeightingFactor((int)Attribute.PhysicalOffense)) +
				(int)Mathf.Floor(TotalPhysicalDefense * GetAttrWeightingFactor((int)Attribute.PhysicalDefense)) +
				(int)Mathf.Floor(TotalMagicalDefense * GetAttrWeightingFactor((int)Attribute.MagicalDefense)) +
				(int)Mathf.Floor(TotalHpPerHit * GetAttrWeightingFactor((int)Attribute.HpPerHit)) +
				(int)Mathf.Floor(TotalAddDamage * GetAttrWeightingFactor((int)Attribute.AddDamage)) +
				(int)Mathf.Floor(TotalDamageReduction * GetAttrWeightingFactor((int)Attribute.DamageReduction)) +
				(int)Mathf.Floor(TotalOptDamageReflex * GetAttrWeightingFactor((int)Attribute.DamageReflex)) ;
		}
	}
	
	public int GearType
	{
		get { return m_gear.GearType; }
	}
			
	public int EquippedSlotId
	{
		get { return m_gear.EquippedSlotId; }
	}
	
	/// <summary>
	/// For gear usable by all characters, ultimate gear also requires the selected character's id
	/// to be above CharacterType.end. Character-specific ultimate gear must match the exact
	/// CharacterId; other gear is matched against the selected character's ParentHeroId.
	/// </summary>
	public bool CheckCharacterType
	{
		get {
			if (CharacterId == (int)CharacterType.all) {
				if (m_gear.IsUltimateGear)
					return Config.instance.SelectedPlayCharacter.CharacterId > (int)CharacterType.end;
				return true;
			} else {
				if (m_gear.IsUltimateGear)
					return CharacterId == Config.instance.SelectedPlayCharacter.CharacterId;			
				else 
					return CharacterId == Config.instance.SelectedPlayCharacter.ParentHeroId;			
			}
		}		
	}
	
	public int CharacterId {
		get { return m_gear.CharacterId; }
	}
	
	public int Tier{
		get { return m_gear.Tier; }
	}
	
	/// <summary>
	/// Compares the five requirements against the selected character's total level and stats. Gear
	/// for all characters skips the character match but keeps the ultimate rule from
	/// CheckCharacterType; other gear must also pass CheckCharacterType.
	/// </summary>
	public bool GetGearEquipable()
	{
		if (CharacterId == (int)CharacterType.all) {
			bool _bResult = RequiredHeroLevel <= Config.instance.SelectedPlayCharacter.TotalLevel &&
				RequiredStrength <= Config.instance.SelectedPlayCharacter.Strength &&
				RequiredAgility <= Config.instance.SelectedPlayCharacter.Agility && 
				RequiredStamina <= Config.instance.SelectedPlayCharacter.Stamina &&
				RequiredIntelligence <= Config.instance.SelectedPlayCharacter.Intelligence;
			if (m_gear.IsUltimateGear) 	{	
				return Config.instance.SelectedPlayCharacter.CharacterId > (int)CharacterType.end && _bResult;
			}else { 
				return _bResult;
			}						
		}else {
			return CheckCharacterType &&
				RequiredHeroLevel <= Config.instance.SelectedPlayCharacter.TotalLevel &&
				RequiredStrength <= Config.instance.SelectedPlayCharacter.Strength &&
				RequiredAgility <= Config.instance.SelectedPlayCharacter.Agility && 
				RequiredStamina <= Config.instance.SelectedPlayCharacter.Stamina &&
				RequiredIntelligence <= Config.instance.SelectedPlayCharacter.Intelligence;
		}
	}
	
	/// <summary>
	/// Returns 0 while EquipRequirementIgnored is set, which makes the comparison in
	/// GetGearEquipable always pass.
	/// </summary>
	public int RequiredStrength
	{
		get { return m_bEquipRequirementIgnored ? 0 : m_gear.RequiredStrength; }
	}
		
	public int RequiredAgility
	{
		get { return m_bEquipRequirementIgnored ? 0 :m_gear.RequiredAgility; }
	}
		
	public int RequiredIntelligence
	{
		get { return m_bEquipRequirementIgnored ? 0 :m_gear.RequiredIntelligence; }
	}
	
	public int RequiredStamina
	{
		get { return m_bEquipRequirementIgnored ? 0 : m_gear.RequiredStamina; }
	}
	
	/// <summary>
	/// Hex color for the rich-text tag in ItemName and ChatLinkName. Grades 0 and 1 share one
	/// color; a grade outside 0 to 5 yields an empty string, leaving the tag without a color value.
	/// </summary>
	public string ItemColor
	{
		get {					
			string strColor = string.Empty;
			switch(Grade)
			{
				case 0 :
				case 1 :
					strColor = "FFFFFF";
					break;
				case 2 :
					strColor = "74E521";
					break;
				case 3 :
					strColor = "10D5FF";
					break;
				case 4 :
					strColor = "FC29FF";
					break;
				case 5 :
					strColor = "FF7200";
					break;
			}
			return strColor;
		}			
	}	
	
	/// <summary>
	/// Grade 0 has no name and returns empty; any other grade must exist in GradeList, since the
	/// found row is dereferenced.
	/// </summary>
	public string GradeName
	{
		get {
			if (Grade != 0)
				return Config.instance.GradeList.Find(a => a.GradeId == Grade).Name;
			
			return string.Empty;
		}
	}
	
	/// <summary>
	/// The current grade must exist in GradeList, since the found row is dereferenced.
	/// </summary>
	public int MaxGearAttrEnchantLevel
	{
		get { return Config.instance.GradeList.Find(a => a.GradeId == Grade).MaxGearAttrEnchantLevel; }
	}
	
	/// <summary>
	/// Looks up the material item by the gear's type; the type must exist in GearTypeList.
	/// </summary>
	public int attrEnchantMaterialItemId
	{
		get { return Config.instance.GearTypeList.Find(a => a.GearTypeId == GearType).AttrEnchantMaterialItemId; }
	}
	
	public bool attrEnchantEnabled
	{
		get { return m_gear.AttrEnchantEnabled; }
	}
	
	public bool RuneEnchantEnabled
	{
		get { return m_gear.RuneEnchantEnabled; }
	}
	
	public string GearTypeName {
		get { return m_gear.GearTypeName; }
	}
	
	/// <summary>
	/// Blessed gear gets the localized prefix from the dictionary key, separated from the base name
	/// by a space.
	/// </summary>
	public string Name{
		get{ 
			if(IsBlessed) {
				return Config.instance.Dic ["A03_TXT_049"] + " " + m_gear.Name;
			}
			return m_gear.Name;
		}		
	}
	
	/// <summary>
	/// Hides the base ItemName. Formats as color tag, optional blessing prefix, name and " +level",
	/// then removes "+0". For example, a level-0 item becomes the name followed by a trailing space
	/// inside the tag, while +10 is kept because it has no "+0" substring.
	/// </summary>
	public new string ItemName {
		get {
			string itemName = "<color=#{0}>{1}{2} +{3}</color>";
			if(IsBlessed) {
				return string.Format(itemName, ItemColor, Config.instance.Dic["A03_TXT_049"] + " ", m_gear.Name, EnchantAwakeningLevel).Replace("+0", string.Empty);
			} else {
				return string.Format(itemName, ItemColor, string.Empty, m_gear.Name, EnchantAwakeningLevel).Replace("+0", string.Empty);
			}
		}
	}
	
	/// <summary>
	/// Same format wrapped in brackets, but using EnchantLevel even for ultimate gear, so it can
	/// differ from the +level shown by ItemName.
	/// </summary>
	public string ChatLinkName {
		get {
			string itemName = "<color=#{0}>[{1}{2} +{3}]</color>";
			if(IsBlessed) {
				return string.Format(itemName, ItemColor, Config.instance.Dic["A03_TXT_049"] + " ", m_gear.Name, EnchantLevel).Replace("+0", string.Empty);
			} else {
				return string.Format(itemName, ItemColor, string.Empty, m_gear.Name, EnchantLevel).Replace("+0", string.Empty);
			}
		}
	}
	
	/// <summary>
	/// Bracketed name without a color tag, with the same blessing prefix, EnchantLevel and "+0"
	/// removal as ChatLinkName.
	/// </summary>
	public string ChatLinkNameReciver {
		get {
			string itemName = "[{0}{1} +{2}]";
			if(IsBlessed) {
				return string.Format(itemName, Config.instance.Dic["A03_TXT_049"] + " ", m_gear.Name, EnchantLevel).Replace("+0", string.Empty);
			} else {
				return string.Format(itemName, string.Empty, m_gear.Name, EnchantLevel).Replace("+0", string.Empty);
			}
		}
	}

	public bool TwoHand { get { return m_gear.TwoHand; } }
	public string CharacterName { get { return m_gear.CharacterName; } }
	

	/// <summary>
	/// Returns 0 while EquipRequirementIgnored is set.
	/// </summary>
	public int RequiredHeroLevel
	{
		get { return m_bEquipRequirementIgnored ? 0 :m_gear.RequiredHeroLevel; } 
	}
	
	/// <summary>
	/// Count comes from the Gear definition for the current grade.
	/// </summary>
	public int MagicPowderCount
	{
		get { return m_gear.GetMagicPowderCount(Grade); }
	}
	
	/// <summary>
	/// ElementalId must exist in ElementalList, since the found row is dereferenced.
	/// </summary>
	public string ElementalName
	{
		get { return Config.instance.ElementalList.Find(a => a.ElementalId == ElementalId).Name; }
	}
	
	public int NextTierGearId
	{
		get { return m_gear.NextTierGearId; }
	}
	
	/// <summary>
	/// Tries the first ultimate compose result, accepting it when its gear type is below 300,
	/// between 400 and 500 exclusive, or when it belongs to the selected character. Otherwise it
	/// tries the second result, which must belong to the selected character, and returns 0 if
	/// neither qualifies.
	/// </summary>
	public int NextUltimateGearId
	{
		get {
			Gear _gear = Config.instance.GearList.Find(gear1 => gear1.GearId == m_gear.UltimateComposeResultGearId1);
			if (_gear != null && _gear.GearType < 300) {
				return _gear.GearId;
			}else if (_gear != null && _gear.GearType > 400 && _gear.GearType < 500){
				return _gear.GearId;
			} else if (_gear != null && _gear.CharacterId == Config.instance.SelectedPlayCharacter.CharacterId) {
				return _gear.GearId;
			}
			
			_gear = Config.instance.GearList.Find(gear2 => gear2.GearId == m_gear.UltimateComposeResultGearId2);
			if (_gear != null && _gear.CharacterId == Config.instance.SelectedPlayCharacter.CharacterId)
				return _gear.GearId;			
			
			return 0;
		}
	}
	
	/// <summary>
	/// Refreshes this instance in place from a new account packet with the same steps as the
	/// account constructor, so references to the object stay valid while its values change.
	/// </summary>
	public void UpdateHeroGear(PDAccountHeroGearEx heroGearEx)
	{
		AccountHeroGearId = heroGearEx.id.ToString();
		GearId = heroGearEx.gearId;
		Grade = heroGearEx.grade;
		Owned = heroGearEx.owned;
		Identified = heroGearEx.identified;
		EnchantLevel = heroGearEx.enchantLevel;
		ElementalId = heroGearEx.elemental;
		ElementalLevel = heroGearEx.elementalLevel;
		SocketCount = heroGearEx.sockets.Length;
		Strength = heroGearEx.strength;
		Agility = heroGearEx.agility;
		Stamina = heroGearEx.stamina;
		Intelligence = heroGearEx.intelligence;
		MaxHp = heroGearEx.maxHP;
		MaxMp = heroGearEx.maxMP;
		PhysicalOffense = heroGearEx.physicalOffense;
		MagicalOffense = heroGearEx.magicalOffense;
		PhysicalDefense = heroGearEx.physicalDefense;
		MagicalDefense = heroGearEx.magicalDefense;
		Accuracy = heroGearEx.accuracy;
		Dodge = heroGearEx.dodge;
		Critical = heroGearEx.critical;
		Block = heroGearEx.block;
		AttackSpeed = heroGearEx.attackSpeed;
		MoveSpeed = heroGearEx.moveSpeed;
		
		AwakeningLevel = heroGearEx.awakeningLevel;
		PhysicalOffenseAmp = heroGearEx.physicalOffenseAmp;
		MagicalOffenseAmp = heroGearEx.magicalOffenseAmp;
		PhysicalDefenseAmp = heroGearEx.physicalDefenseAmp;
		MagicalDefenseAmp = heroGearEx.magicalDefenseAmp;
		HpAmp = heroGearEx.hpAmp;
		
		OptStrength = heroGearEx.optStrength;
		OptAgility = heroGearEx.optAgility;
		OptIntelligence = heroGearEx.optIntelligence;
		OptStamina = heroGearEx.optStamina;
		OptMaxHp = heroGearEx.optMaxHP;
		OptMaxMp = heroGearEx.optMaxMP;
		OptPhysicalOffense = heroGearEx.optPhysicalOffense;
		OptMagicalOffense = heroGearEx.optMagicalOffense;
		OptPhysicalDefense = heroGearEx.optPhysicalDefense;
		OptMagicalDefense = heroGearEx.optMagicalDefense;
		OptAccuracy = heroGearEx.optAccuracy;
		OptDodge = heroGearEx.optDodge;
		OptCritical = heroGearEx.optCritical;
		OptBlock = heroGearEx.optBlock;
		OptAttackSpeed = heroGearEx.optAttackSpeed;
		OptMoveSpeed = heroGearEx.optMoveSpeed;
		OptPhysicalOffenseAmp = heroGearEx.optPhysicalOffenseAmp;
		OptMagicalOffenseAmp = heroGearEx.optMagicalOffenseAmp;
		OptHpAmp =  heroGearEx.optHPAmp;
		OptMpAmp = heroGearEx.optMPAmp;
		OptHpPerSecond = heroGearEx.optHPPerSecond;
		OptMpPerSecond = heroGearEx.optMPPerSecond;
		OptHpPerHit = heroGearEx.optHPPerHit;
		OptMpPerHit = heroGearEx.optMPPerHit;
		OptAddDamage = heroGearEx.optAdditionalDamage;
		OptDamageReduction = heroGearEx.optDamageReduction;
		OptDamageReflex = heroGearEx.optDamageReflection;
		OptAllStat = heroGearEx.optAllStat;
		OptPhysicalDefenseAmp = heroGearEx.optPhysicalDefenseAmp;
		OptMagicalDefenseAmp = heroGearEx.optMagicalDefenseAmp;
		
		BlessStrength = heroGearEx.blessingStrength;
		BlessAgility = heroGearEx.blessingAgility;
		BlessIntelligence = heroGearEx.blessingIntelligence;
		BlessStamina = heroGearEx.blessingStamina;
		BlessCritical = heroGearEx.blessingCritical;
		SkillDegree = heroGearEx.skillDegree;
		
		UltimateAccuracy = heroGearEx.ultAccuracy;
		UltimateAddDamage = heroGearEx.ultAddDamage;
		UltimateDamageReduction = heroGearEx.ultDamageReduction;
		UltimateDamageReflex = heroGearEx.ultDamageReflex;
		UltimateDodge = heroGearEx.ultDodge; 
		UltimateHpAmp = heroGearEx.ultHpAmp;
		UltimateHpPerHit = heroGearEx.ultHpPerHit;
		UltimateMaxHp = heroGearEx.ultMaxHp;
		UltimatePhysicalOffence = heroGearEx.ultPhysicalOffense;
		UltimatePhysicalOffenceAmp = heroGearEx.ultPhysicalOffenseAmp;
		UltimateMagicalOffence = heroGearEx.ultMagicalOffense;
		UltimateMagicalOffenceAmp = heroGearEx.ultMagicalOffenseAmp;
		UltimatePhysicalDefense = heroGearEx.ultPhysicalDefense;
		UltimatePhysicalDefenseAmp = heroGearEx.ultPhysicalDefenseAmp;
		UltimateMagicalDefense = heroGearEx.ultMagicalDefense;
		UltimateMagicalDefenseAmp = heroGearEx.ultMagicalDefenseAmp;
		
		GemAccuracy = heroGearEx.gemAccuracy;
		GemAddDamage = heroGearEx.gemAddDamage;
		GemBlock = heroGearEx.gemBlock;
		GemDamageReduction = heroGearEx.gemDamageReduction;
		GemDamageReflex = heroGearEx.gemDamageReflex;
		GemDodge = heroGearEx.gemDodge;
		GemHpPerHit = heroGearEx.gemHpPerHit;
		GemMaxHp = heroGearEx.gemMaxHp;
		AttrEnchantLevel = heroGearEx.attrEnchantLevel;
		
		// The lists are replaced, not cleared, so sockets and runes absent from the new packet
		// disappear.
		HeroGearSocketList = new List<HeroGearSocket>();
		HeroGearRuneList = new List<HeroGearRune>();
		m_gear = Config.instance.GearList.Find(id => id.GearId == GearId);
			
		for (int i = 0; i < heroGearEx.sockets.Length; i++) {
			PDSocket p = heroGearEx.sockets[i];
			if (p.itemId > 0) 
				HeroGearSocketList.Add(new HeroGearSocket(p.no, p.itemId));
		}
		
		for (int i = 0; i < heroGearEx.runes.Length; i++) {
			HeroGearRuneList.Add(new HeroGearRune(heroGearEx.id.ToString(), heroGearEx.runes[i].id, heroGearEx.runes[i].value));
		}
	}
	
	/// <summary>
	/// Sums RuAttrValue of every socketed item whose RuAttrId matches, so two sockets with the same
	/// attribute add together; an empty list gives 0.
	/// </summary>
	private int GetSocketAttrValue(int nAttrId) {
		int nValue = 0;
		
		HeroGearSocketList.ForEach(a => {
			if (a.Item.RuAttrId == nAttrId)
				nValue += a.Item.RuAttrValue;
		});
		
		return nValue;
	}
	
	/// <summary>
	/// WeightingFactor is stored in parts of 10000, so 5000 becomes 0.5. The attribute must exist
	/// in AttrList, since the found row is dereferenced.
	/// </summary>
	private float GetAttrWeightingFactor(int nAttrId) {
		return Config.instance.AttrList.Find(a => a.AttrId == nAttrId).WeightingFactor / 10000f;
	}	
		
		
				
	/// <summary>
	/// Scans the enchant table for the first row matching this gear, the attribute and the current
	/// EnchantLevel; no match gives 0. The overload below takes an explicit level.
	/// </summary>
	public float GetEnchantLevelAttrValue(int nAttrId) {
		for (int i = 0; i < Config.instance.GearEnchantLevelAttrList.Count; i++) {
			GearEnchantLevelAttr gelAttr = Config.instance.GearEnchantLevelAttrList[i];
			if (gelAttr.GearId == m_nGearId && gelAttr.AttrId == nAttrId && gelAttr.EnchantLevel == EnchantLevel ) 
				return gelAttr.Value;
		}
		return 0.0f;
	}	
	
	
	/// <summary>
	/// Bonus for ultimate gear at its current awakening level: the raw default value times the
	/// level's WeightingFactor over 10000. For example, raw 200 with factor 1500 gives 30. No
	/// matching level row gives 0.
	/// </summary>
	public float GetDefaultAttrAwakeAddValue(int nAttrId) {
		UltimateAwakeLevel ual = Config.instance.UltimateAwakeLevelList.Find (level => level.AwakeLevel == AwakeningLevel && level.GearId == GearId);
		if (ual == null)
			return 0.0f;
		else 
			return GetOption((Attribute) nAttrId, (int)GearDefaultOptionType.Default) * ual.WeightingFactor/10000f;
	}
	
	/// <summary>
	/// Same table lookup for a given enchant level, used by GetBattlePoint to price another level.
	/// </summary>
	public float GetEnchantLevelAttrValue(int nAttrId, int nEnchLvl) {
		GearEnchantLevelAttr gelAttr = Config.instance.GearEnchantLevelAttrList.Find(a => a.GearId== m_nGearId && a.AttrId == nAttrId && a.EnchantLevel == nEnchLvl);
		if (gelAttr == null)
			return 0.0f;
		return gelAttr.Value;
	}
	
	/// <summary>
	/// Gear for all characters uses the hideon character's weighting rows. A matching row for the
	/// hero and attribute must exist, since its Value is dereferenced.
	/// </summary>
	public int GetStatWeightingFactor(int nAttrId) {
		int nHeroId = m_gear.CharacterId;
		if (nHeroId == (int)CharacterType.all)
		{
			nHeroId = (int)CharacterType.hideon;
		}

		return Config.instance.StatWeightingFactorList.Find(a => a.HeroId == nHeroId && a.AttrId == nAttrId).Value;
	}
	
	/// <summary>
	/// Looks up by elemental level only; a missing level gives 0.
	/// </summary>
	public int GetElementLevelValue(int nElemtLvl) {
		GearElementalLevel gel = Config.instance.GearElementalLevelList.Find(a => a.ElementalLevel == nElemtLvl);
		
		if (gel == null)
			return 0;
		return gel.Value;
	}
	
		
	/// <summary>
	/// Battle point if the gear were at enchant level nEnchLvl and attribute enchant level
	/// nAttrEnchLvl. Each stat total has its current enchant and attribute-enchant values swapped
	/// for the target levels. For example, TotalAccuracy 500 with current enchant 40 and target 60
	/// becomes 520 before weighting.
	/// </summary>
	public int GetBattlePoint(int nEnchLvl, int nAttrEnchLvl) {
		float nBattlePoint = 0;
		
		nBattlePoint +=  (TotalMaxHp - GetEnchantLevelAttrValue((int)Attribute.MaxHp) + GetEnchantLevelAttrValue((int)Attribute.MaxHp, nEnchLvl) - GetGearAttrEnchantLevelAttr(Attribute.MaxHp) + GetGearAttrEnchantLevelAttr(Attribute.MaxHp, nAttrEnchLvl) ) * (1+TotalHpAmp) * GetAttrWeightingFactor((int)Attribute.MaxHp);
		
		nBattlePoint +=  (TotalPhysicalOffense - GetEnchantLevelAttrValue((int)Attribute.PhysicalOffense) + GetEnchantLevelAttrValue((int)Attribute.PhysicalOffense, nEnchLvl)- GetGearAttrEnchantLevelAttr(Attribute.PhysicalOffense) + GetGearAttrEnchantLevelAttr(Attribute.PhysicalOffense, nAttrEnchLvl) ) * (1+TotalPhysicalOffenseAmp) * GetAttrWeightingFactor((int)Attribute.PhysicalOffense);
		
		nBattlePoint +=  (TotalMagicalOffense - GetEnchantLevelAttrValue((int)Attribute.MagicalOffense) + GetEnchantLevelAttrValue((int)Attribute.MagicalOffense, nEnchLvl)- GetGearAttrEnchantLevelAttr(Attribute.MagicalOffense) + GetGearAttrEnchantLevelAttr(Attribute.MagicalOffense, nAttrEnchLvl)) * (1+TotalMagicalOffenseAmp) * GetAttrWeightingFactor((int)Attribute.MagicalOffense);
		
		nBattlePoint +=  (TotalPhysicalDefense - GetEnchantLevelAttrValue((int)Attribute.PhysicalDefense) + GetEnchantLevelAttrValue((int)Attribute.PhysicalDefense, nEnchLvl)- GetGearAttrEnchantLevelAttr(Attribute.PhysicalDefense) + GetGearAttrEnchantLevelAttr(Attribute.PhysicalDefense, nAttrEnchLvl)) * GetAttrWeightingFactor((int)Attribute.PhysicalDefense);
		
		nBattlePoint +=  (TotalMagicalDefense - GetEnchantLevelAttrValue((int)Attribute.MagicalDefense) + GetEnchantLevelAttrValue((int)Attribute.MagicalDefense, nEnchLvl)- GetGearAttrEnchantLevelAttr(Attribute.MagicalDefense) + GetGearAttrEnchantLevelAttr(Attribute.MagicalDefense, nAttrEnchLvl) ) * GetAttrWeightingFactor((int)Attribute.MagicalDefense);
		
		nBattlePoint +=  (TotalAccuracy - GetEnchantLevelAttrValue((int)Attribute.Accuracy) + GetEnchantLevelAttrValue((int)Attribute.Accuracy, nEnchLvl)- GetGearAttrEnchantLevelAttr(Attribute.Accuracy) + GetGearAttrEnchantLevelAttr(Attribute.Accuracy, nAttrEnchLvl) ) * GetAttrWeightingFactor((int)Attribute.Accuracy);
		
		nBattlePoint +=  (TotalDodge - GetEnchantLevelAttrValue((int)Attribute.Dodge) + GetEnchantLevelAttrValue((int)Attribute.Dodge, nEnchLvl)- GetGearAttrEnchantLevelAttr(Attribute.Dodge) + GetGearAttrEnchantLevelAttr(Attribute.Dodge, nAttrEnchLvl)) * GetAttrWeightingFactor((int)Attribute.Dodge);
		
		// Critical, HpPerHit, AddDamage, DamageReduction and DamageReflex swap only the enchant
		// value; their totals carry no attribute enchant term.
		nBattlePoint +=  (TotalCritical - GetEnchantLevelAttrValue((int)Attribute.Critical) + GetEnchantLevelAttrValue((int)Attribute.Critical, nEnchLvl)) * GetAttrWeightingFactor((int)Attribute.Critical);
		
		nBattlePoint +=  (TotalBlock - GetEnchantLevelAttrValue((int)Attribute.Block) + GetEnchantLevelAttrValue((int)Attribute.Block, nEnchLvl)- GetGearAttrEnchantLevelAttr(Attribute.Block) + GetGearAttrEnchantLevelAttr(Attribute.Block, nAttrEnchLvl)) * GetAttrWeightingFactor((int)Attribute.Block);
		
		nBattlePoint +=  (TotalHpPerHit - GetEnchantLevelAttrValue((int)Attribute.HpPerHit) + GetEnchantLevelAttrValue((int)Attribute.HpPerHit, nEnchLvl)) * GetAttrWeightingFactor((int)Attribute.HpPerHit);
		
		nBattlePoint +=  (TotalAddDamage - GetEnchantLevelAttrValue((int)Attribute.AddDamage) + GetEnchantLevelAttrValue((int)Attribute.AddDamage, nEnchLvl))* GetAttrWeightingFactor((int)Attribute.AddDamage);
		
		nBattlePoint +=  (TotalDamageReduction - GetEnchantLevelAttrValue((int)Attribute.DamageReduction) + GetEnchantLevelAttrValue((int)Attribute.DamageReduction, nEnchLvl))* GetAttrWeightingFactor((int)Attribute.DamageReduction);
		
		nBattlePoint +=  (TotalOptDamageReflex - GetEnchantLevelAttrValue((int)Attribute.DamageReflex) + GetEnchantLevelAttrValue((int)Attribute.DamageReflex, nEnchLvl))* GetAttrWeightingFactor((int)Attribute.DamageReflex);
				
		// Terms are summed as floats and floored once, unlike BattlePoint, which floors each term,
		// so the two can differ by a few points even at the current levels.
		return (int)Mathf.Floor(nBattlePoint);
	}
	
	public int GetSkillDegreeStep() {
		return m_gear.GetSkillDegreeStep(Grade, SkillDegree);
	}
	
	public GearGrade GetGearGrade()
	{
		return m_gear.GetGearGrade(Grade);
	}
	
	public GearSkillDegreeStep GetGearSkillDegreeStepByStep(int nStep)
	{
		return m_gear.GetGearSkillDegreeStepByStep(Grade, nStep);
	}
	
	/// <summary>
	/// AttrEnchantLevel 0 returns 0 without a lookup; otherwise it returns the Gear's value for
	/// this attribute at the current level, or 0 if none exists.
	/// </summary>
	public float GetGearAttrEnchantLevelAttr(Attribute attr) {
		if (AttrEnchantLevel == 0)
			return 0.0f;
		
		GearAttrEnchantLevelAttr gearAttrEnchantLevelAttr = 
			m_gear.GearAttrEnchantLevelAttrList.Find(a => a.AttrId == (int)attr && a.AttrEnchantLevel == AttrEnchantLevel);
			
		if ( gearAttrEnchantLevelAttr != null )
			return gearAttrEnchantLevelAttr.Value;
		else 
			return 0.0f;
	}	
	
	/// <summary>
	/// Same lookup at an explicit attribute enchant level, used by GetBattlePoint.
	/// </summary>
	public float GetGearAttrEnchantLevelAttr(Attribute attr, int nAttrEnchLvl) {
		if (nAttrEnchLvl == 0)
			return 0.0f;
		
		GearAttrEnchantLevelAttr gearAttrEnchantLevelAttr = 
			m_gear.GearAttrEnchantLevelAttrList.Find(a => a.AttrId == (int)attr && a.AttrEnchantLevel == nAttrEnchLvl);
			
		if ( gearAttrEnchantLevelAttr != null )
			return gearAttrEnchantLevelAttr.Value;
		else 
			return 0.0f;
	}
	
	/// <summary>
	/// Only the first rune with a matching attribute counts; further runes with the same attribute
	/// are not added, unlike sockets.
	/// </summary>
	public float GetRuneEnchantValue(Attribute attr) {

		HeroGearRune heroGearRune = 
			HeroGearRuneList.Find(a => a.AttrId == (int)attr);

		if ( heroGearRune != null )
			return heroGearRune.Value;
		else 				
			return 0.0f;
	}
	
	/// <summary>
	/// Delegates to the Gear definition with the current attribute enchant level.
	/// </summary>
	public List<GearAttrEnchantLevelAttr> GetGearAttrEnchantLevelAttrList()
	{
		return m_gear.GetGearAttrEnchantLevelAttrList(AttrEnchantLevel);
	}
	/// <summary>
	/// Reads the ultimate field for one of 16 attributes; any other attribute returns 0.
	/// </summary>
	public int GetUltimateOption(int nAttrID) {
		
		switch ((Attribute)nAttrID) {
			case Attribute.Accuracy : return UltimateAccuracy ;
			case Attribute.AddDamage : return UltimateAddDamage;
			case Attribute.DamageReduction : return UltimateDamageReduction;
			case Attribute.DamageReflex : return UltimateDamageReflex;
			case Attribute.Dodge : return UltimateDodge;
			case Attribute.HpAmp : return UltimateHpAmp;
			case Attribute.HpPerHit : return UltimateHpPerHit;
			case Attribute.MaxHp : return UltimateMaxHp;
			case Attribute.PhysicalOffense: return UltimatePhysicalOffence;
			case Attribute.PhysicalOffenseAmp : return UltimatePhysicalOffenceAmp;
			case Attribute.MagicalOffense :  return UltimateMagicalOffence;
			case Attribute.MagicalOffenseAmp :  return UltimateMagicalOffenceAmp;
			case Attribute.PhysicalDefense : return UltimatePhysicalDefense;
			case Attribute.PhysicalDefenseAmp : return UltimatePhysicalDefenseAmp;
			case Attribute.MagicalDefense : return UltimateMagicalDefense;
			case Attribute.MagicalDefenseAmp : return UltimateMagicalDefenseAmp;
		}
		return 0;
	}
	
	/// <summary>
	/// Writes the ultimate field for the same 16 attributes; any other attribute is ignored.
	/// </summary>
	public void SetUltimateOption(int nAttrID,int nValue) {
		switch ((Attribute)nAttrID) {
			case Attribute.Accuracy :  UltimateAccuracy = nValue ; break;
			case Attribute.AddDamage : UltimateAddDamage = nValue; break;
			case Attribute.DamageReduction : UltimateDamageReduction = nValue; break;
			case Attribute.DamageReflex : UltimateDamageReflex = nValue; break;
			case Attribute.Dodge : UltimateDodge = nValue; break;
			case Attribute.HpAmp : UltimateHpAmp = nValue; break;
			case Attribute.HpPerHit : UltimateHpPerHit = nValue; break;
			case Attribute.MaxHp: UltimateMaxHp = nValue; break;
			case Attribute.PhysicalOffense: UltimatePhysicalOffence = nValue; break;
			case Attribute.PhysicalOffenseAmp: UltimatePhysicalOffenceAmp = nValue; break;
			case Attribute.MagicalOffense: UltimateMagicalOffence = nValue; break;
			case Attribute.MagicalOffenseAmp: UltimateMagicalOffenceAmp = nValue; break;
			case Attribute.PhysicalDefense: UltimatePhysicalDefense = nValue; break;
			case Attribute.PhysicalDefenseAmp: UltimatePhysicalDefenseAmp = nValue; break;
			case Attribute.MagicalDefense: UltimateMagicalDefense = nValue; break;
			case Attribute.MagicalDefenseAmp: UltimateMagicalDefenseAmp = nValue; break;
		}
	}
	
	/// <summary>
	/// Reads one of eight gem fields; any other attribute returns 0.
	/// </summary>
	public int GetGemOption(int nAttrId)
	{
		switch ((Attribute)nAttrId)
		{
			case Attribute.Accuracy : return GemAccuracy;  
			case Attribute.AddDamage : return GemAddDamage; 
			case Attribute.Block : return  GemBlock; 
			case Attribute.DamageReduction : return  GemDamageReduction; 
			case Attribute.DamageReflex : return GemDamageReflex;
			case Attribute.Dodge : return GemDodge; 
			case Attribute.HpPerHit : return GemHpPerHit; 
			case Attribute.MaxHp : return GemMaxHp; 
		}
		return 0;
	}
	
	/// <summary>
	/// Writes one of the same eight gem fields; any other attribute is ignored.
	/// </summary>
	public void SetGemOption(int nAttrId, int nValue)
	{
		switch ((Attribute)nAttrId)
		{
			case Attribute.Accuracy : GemAccuracy = nValue; break;
			case Attribute.AddDamage : GemAddDamage = nValue; break;
			case Attribute.Block : GemBlock = nValue; break;
			case Attribute.DamageReduction : GemDamageReduction = nValue; break;
			case Attribute.DamageReflex : GemDamageReflex = nValue; break;
			case Attribute.Dodge : GemDodge = nValue; break;
			case Attribute.HpPerHit : GemHpPerHit = nValue; break;
			case Attribute.MaxHp : GemMaxHp = nValue; break;
		}	
	}
}
