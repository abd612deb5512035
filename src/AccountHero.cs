/*
 * Wraps a hero packet-data object as a client object. The constructor and Update copy the packet's
 * fields into properties, turn title keys into text through Config.instance.Dic, turn the pk point
 * into a ChaoticStep and turn the position into a Unity Vector3. The packet itself is kept in
 * MyAccountHero, and the narrower Update… methods write each change both to the property and back
 * into that packet, so ToPDAccountHero returns the same object with the latest values. Computed
 * properties derive a total level, move speeds and a coloured display name from this state.
 */
using System;
using ClientCommon;
using ClientCommon.PacketData;
using UnityEngine;
using RTLService;

public class AccountHero
{
    /// <summary>
    /// This is the packet this object was built from or last updated with. The Update… methods
    /// change it in place, so any other holder of the same reference sees those changes.
    /// </summary>
    PDAccountHero MyAccountHero;

    public AccountHero(PDAccountHero accountHero)
    {
        MyAccountHero = accountHero;
        AccountHeroId = accountHero.accountHeroId;
        AchieveId = accountHero.achieveId;
        AchieveTitleKey = accountHero.achieveTitleKey;
        AchieveTitle = string.Empty;
        
        // A null or empty key leaves the title as the empty string, and the dictionary is not
        // consulted.
        if (string.IsNullOrEmpty(AchieveTitleKey) == false)
        {
            AchieveTitle = Config.instance.Dic[AchieveTitleKey];
        }
        
        AttackSpeed = accountHero.attackSpeed;
        EquippedGears = accountHero.equippedGears;
        
        FaceId = accountHero.faceId;
        FameId = accountHero.fameId;
        FameTitleKey = accountHero.fameTitleKey;
        FameTitle = string.Empty;
        
        if (string.IsNullOrEmpty(FameTitleKey) == false)
        {
            FameTitle = Config.instance.Dic[FameTitleKey];
        }
        
        HeroId = accountHero.heroId;
        Level = accountHero.level;
        MoveSpeed = accountHero.moveSpeed;
        Name = accountHero.name;
        Position = new Vector3(accountHero.position.x, accountHero.position.y, accountHero.position.z);
        RotationY = accountHero.rotationY;
        Tradition = accountHero.tradition;
        Hp = accountHero.hp;
        MaxHp = accountHero.realMaxHP;
        // HpBar starts equal to Hp. UpdateHeroHP changes only Hp, so HpBar keeps its value until
        // the next full Update.
        HpBar = accountHero.hp;
        Mp = accountHero.mp;
        MaxMp = accountHero.realMaxMP;
        IsFlying = accountHero.isFlying;
        ParticipatePetId = accountHero.participatePetId;
        IsRiding = accountHero.isRiding;
        TakingOffAndLanding = accountHero.takingOffAndLanding;
        // ChaoticStep is derived from the pk point here and in UpdatePkPoint. Update leaves the
        // existing step in place.
        ChaoticStep = Config.instance.GetChaoticStep(accountHero.pkPoint);
        GuildId = accountHero.guildId.ToString();
        GuildName = accountHero.guildName;
        IsGM = accountHero.isGM;
        CostumeId = accountHero.costumeId;
        CostumeVisible = accountHero.costumeVisible;
        MountTier = accountHero.mountTier;
    }

    public int AccountHeroId
    {
        get;
        private set;
    }

    public int AchieveId
    {
        get;
        private set;
    }

    string AchieveTitleKey
    {
        get;
        set;
    }

    public string AchieveTitle
    {
        get;
        private set;
    }

    public float AttackSpeed
    {
        get;
        set;
    }

    public PDAccountHeroGear[] EquippedGears
    {
        get;
        set;
    }

    public int FaceId
    {
        get;
        private set;
    }

    public int FameId
    {
        get;
        private set;
    }

    string FameTitleKey
    {
        get;
        set;
    }

    public string FameTitle
    {
        get;
        private set;
    }

    public int HeroId
    {
        get;
        private set;
    }

    public int Level
    {
        get;
        set;
    }

    public float MoveSpeed
    {
        get;
        set;
    }

    public string Name
    {
        get;
        private set;
    }

    public Vector3 Position
    {
        get;
        set;
    }

    public float RotationY
    {
        get;
        set;
    }

    public int Tradition
    {
        get;
        private set;
    }

    public int Hp
    {
        get;
        set;
    }

    public int MaxHp
    {
        get;
        set;
    }

    public int HpBar
    {
        get;
        set;
    } 

    public int Mp
    {
        get;
        set;
    }

    public int MaxMp
    {
        get;
        set;
    }

    public int PartyDungeonEnterNo
    {
        get;
        private set;
    }
    
    public bool PartyDungeonReady
    {
        get;
        private set;
    }

    public int PartyBattlePower
    {
        get;
        private set;
    }

    public int ParticipatePetId
    {
        get;
        set;
    }

    public bool IsRiding
    {
        get;
        private set;
    }

    public int MountId
    {
        get;
        set;
    }

    public bool IsFlying
    {
        get;
        private set;
    }

    public int TakingOffAndLanding
    {
        get;
        set;
    }

    public string GuildId
    {
        get;
        set;
    }

    public string GuildName
    {
        get;
        set;
    }

    public bool IsGM
    {
        get;
        private set;
    }

    public ChaoticStep ChaoticStep
    {
        get;
        set;
    }

    public int CostumeId
    {
        get;
        set;
    }

    public bool CostumeVisible
    {
        get;
        set;
    }

    public int MountTier
    {
        get;
        set;
    }


    #region Computed Property
    /// <summary>
    /// Folds tradition and level into one number; for example, tradition 2 at level 35 gives 235.
    /// The two parts stay distinct only while Level is below 100.
    /// </summary>
    public int TotalLevel
    {
        get
        {
            return Tradition * 100 + Level;
        }
    }

    /// <summary>
    /// Stan 자세에서 최대 이동 속도를 표현합니다.
    /// </summary>
    public float StanMoveSpeed
    {
        // Returns the MoveSpeed of the first CharacterLevel entry whose character id, level and
        // tradition all match this hero. It therefore reflects the table, not the gear changes
        // that UpdateHeroItem makes to MoveSpeed.
        get
        {
            return Config.instance.CharacterLevelList.Find
                ((CharacterLevel a) => { return a.CharacterId == HeroId && a.Level == Level && a.Trandition == Tradition; }).MoveSpeed;
        }
    }

    /// <summary>
    /// 장비 및 특성 등이 복합적으로 작용 한 이동 속도를 표현합니다.
    /// </summary>
    public float TotalMoveSpeed
    {
        get
        {
            return MoveSpeed;
        }
    }

    public string ColoredName
    {
        get
        {
            // For Arabic, the name goes through RTL.Convert before it is wrapped. In both branches
            // a name N with colour code C becomes <color=C>N</color>, and only the inner text
            // differs.
            if (Config.instance.Language == "ar")
                return string.Format("<color={0}>{1}</color>", ChaoticStep.ColorCode, RTL.Convert(Name));
            else
                return string.Format("<color={0}>{1}</color>", ChaoticStep.ColorCode, Name);
        }
    }
    #endregion

    /// <summary>
    /// Refreshes the fields from a new packet step by step, the same way the constructor does, and
    /// replaces the stored packet reference.
    /// </summary>
    public void Update(PDAccountHero accountHero)
    {
        MyAccountHero = accountHero;
        AccountHeroId = accountHero.accountHeroId;
        AchieveId = accountHero.achieveId;
        AchieveTitleKey = accountHero.achieveTitleKey;
        AchieveTitle = string.Empty;
        
        if (string.IsNullOrEmpty(AchieveTitleKey) == false)
        {
            AchieveTitle = Config.instance.Dic[AchieveTitleKey];
        }
        
        AttackSpeed = accountHero.attackSpeed;
        EquippedGears = accountHero.equippedGears;
        
        FaceId = accountHero.faceId;
        FameId = accountHero.fameId;
        FameTitleKey = accountHero.fameTitleKey;
        FameTitle = string.Empty;
        
        if (string.IsNullOrEmpty(FameTitleKey) == false)
        {
            FameTitle = Config.instance.Dic[FameTitleKey];
        }
        
        HeroId = accountHero.heroId;
        Level = accountHero.level;
        MoveSpeed = accountHero.moveSpeed;
        Name = accountHero.name;
        Position = new Vector3(accountHero.position.x, accountHero.position.y, accountHero.position.z);
        RotationY = accountHero.rotationY;
        Tradition = accountHero.tradition;
        Hp = accountHero.hp;
        MaxHp = accountHero.realMaxHP;
        HpBar = accountHero.hp;
        Mp = accountHero.mp;
        MaxMp = accountHero.realMaxMP;
        IsFlying = accountHero.isFlying;
        ParticipatePetId = accountHero.participatePetId;
        IsRiding = accountHero.isRiding;
        TakingOffAndLanding = accountHero.takingOffAndLanding;
        GuildId = accountHero.guildId.ToString();
        GuildName = accountHero.guildName;
        IsGM = accountHero.isGM;
        CostumeId = accountHero.costumeId;
        CostumeVisible = accountHero.costumeVisible;
        MountTier = accountHero.mountTier;
    }

    /// <summary>
    /// Finds the achievement whose id matches and whose character is this hero's HeroId. It then
    /// copies that achievement's key and ready-made title instead of reading Config.instance.Dic,
    /// and writes only achieveId back to the packet.
    /// </summary>
    public void UpdateAchieve(int nAchiveId)
    {
        Achieve achieve = Config.instance.AchieveList.Find((Achieve a) => { return a.AchieveId == nAchiveId && a.CharacterId == HeroId; });

        AchieveId = nAchiveId;
        AchieveTitleKey = achieve.TitleKey;
        AchieveTitle = achieve.Title;

        MyAccountHero.achieveId = nAchiveId;
    }

    public void UpdatePkPoint(int nPkPoint)
    {
        MyAccountHero.pkPoint = nPkPoint;
        ChaoticStep = Config.instance.GetChaoticStep(nPkPoint);
    }

    public void UpdateFame(int nFameId)
    {
        // Unlike UpdateAchieve, this matches on the fame id alone, and it writes only fameId back
        // to the packet.
        Fame fame = Config.instance.FameList.Find((Fame a) => { return a.FameId == nFameId; });

        FameId = nFameId;
        FameTitleKey = fame.TitleKey;
        FameTitle = fame.Title;

        MyAccountHero.fameId = nFameId;
    }

    public void UpdateTradition(int nTradition, int nLevel)
    {
        Tradition = nTradition;
        Level = nLevel;

        MyAccountHero.tradition = nTradition;
        MyAccountHero.level = nLevel;
    }

    public void UpdateHeroHP(int nHP)
    {
        Hp = nHP;
        MyAccountHero.hp = nHP;
    }

    public void UpdateHeroMaxHP(int nMaxHP)
    {
        MaxHp = nMaxHP;
        MyAccountHero.maxHP = nMaxHP;
    }

    public void UpdateHeroFP(int nFP)
    {
        MyAccountHero.fp = nFP;
    }

    public void UpdateLevel(int nLevel)
    {
        Level = nLevel;
        MyAccountHero.level = nLevel;
    }

    public void SetPartyDungeonState(int nPartyDungeonEnterNo, bool bPartyDungeonReady, int nPartyDungeonBattlePower)
    {
        PartyDungeonEnterNo = nPartyDungeonEnterNo;
        PartyDungeonReady = bPartyDungeonReady;
        PartyBattlePower = nPartyDungeonBattlePower;
    }

    /// <summary>
    /// Flips the ready flag on each call instead of setting it to true, so two calls restore the
    /// earlier value.
    /// </summary>
    public void SetPartyDungeonReady()
    {
        PartyDungeonReady = !PartyDungeonReady;
    }

    /// <summary>
    /// Holds the gear id last recorded for slot 12, or 0 when there is none. UpdateHeroItem uses it
    /// to know which bonus to remove.
    /// </summary>
    int m_nVehicleId;

    /// <summary>
    /// 장비 변경시 이동속도를 다시 계산해 줍니다.
    /// </summary>
    public void UpdateHeroItem(int nGearId, int nSlotId)
    {
        // Only slot 12 changes move speed; calls for any other slot have no effect.
        if (nSlotId == 12)
        {
            if (nGearId == 0)
            {
                // Unequipping removes the MinValue bonus of the remembered gear. With MoveSpeed 7
                // and a recorded gear worth 2, MoveSpeed returns to 5.
                MoveSpeed -= Config.instance.GearAttrList.Find((GearAttr a) => { return a.GearId == m_nVehicleId; }).MinValue;
            }
            else
            {
                // A bonus is added only when slot 12 was empty. Switching straight from one gear
                // to another therefore leaves the first gear's bonus in MoveSpeed.
                if (m_nVehicleId == 0)
                    MoveSpeed += Config.instance.GearAttrList.Find((GearAttr a) => { return a.GearId == nGearId; }).MinValue;
            }

            // The new id is recorded after the adjustment so that the subtraction above still sees
            // the previous gear.
            m_nVehicleId = nGearId;
        }
    }

    /// <summary>
    /// 자기 자신의 위치가 변경됩니다.
    /// </summary>
    public void UpdatePosition(PDVector3 vector3)
    {
        // Stores the given PDVector3 in the packet and a new Vector3 built from it in Position,
        // which keeps both representations in step.
        MyAccountHero.position = vector3;
        Position = new Vector3(vector3.x, vector3.y, vector3.z);
    }

    public void UpdatePosition(Vector3 vector3)
    {
        MyAccountHero.position = new PDVector3(vector3.x, vector3.y, vector3.z);
        Position = vector3;
    }

	public PDAccountHero ToPDAccountHero()
	{
		return MyAccountHero;
	}

	public bool CanCreateUser(Vector3 position)
	{
		// Compares the squared distance with 65 squared (4225) to avoid a square root. An offset
		// of (60, 0, 20) gives 3600 + 400 = 4000, which returns true, while a point exactly 65
		// units away returns false.
		if (Vector3.SqrMagnitude(position - Position) < Mathf.Pow(65, 2))
		{
			return true;
		}

		return false;
	}

	public void UpdateFlying(bool isFlying)
	{
		MyAccountHero.isFlying = isFlying;
		IsFlying = isFlying;
	}
	public void UpdateRiding(bool isRiding)
	{
		MyAccountHero.isRiding = isRiding;
		IsRiding = isRiding;
	}
}
