/*
 * Drives the client side of a boss annihilation dungeon. The constructor registers operation and
 * event handlers, stores itself as the static Inst, writes the dungeon location into the selected
 * character and sends the enter command. The enter reply then loads the players, the boss, the
 * damage rankings and the UI. Later server events update per-hero and per-party damage, spawn
 * summoned monsters, and end the run as clear or fail, with rewards applied to Config. Exit clears
 * the rankings, can restore hp and auto-quest, and loads the town or region scene for the given
 * continent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BossAnnihilationController : InGameController
{
    /// <summary>
    /// Maps accountHeroId to attacker name and is filled from monsterDamages in the enter reply.
    /// Dictionary.Add throws if an id is already present, including one added by an earlier enter
    /// reply on the same instance.
    /// </summary>
    public Dictionary<int, string> AttackerDic = new Dictionary<int, string>();

    private BossAnnihilationView _view;
    /// <summary>
    /// Static handle set by the constructor, so the newest controller replaces any earlier one.
    /// BossAnnihilationExitEventHandler reaches the controller through it.
    /// </summary>
    private static BossAnnihilationController _instance;
    private BossAnnihilation m_bossAnnihilation;

    /// <summary>
    /// Current boss hp, set from the enter reply and from the start event; BossHp reads and writes
    /// this same field.
    /// </summary>
    private float m_fCurrentBossHp;

    public float BossHp
    {
        get { return m_fCurrentBossHp; }
        set { m_fCurrentBossHp = value; }
    }

    /// <summary>
    /// BossMaxHp and BossMonsterId come from the same monster record as the current hp and can be
    /// set only inside this class.
    /// </summary>
    public float BossMaxHp { get; private set; }
    public long BossMonsterId { get; private set; }

    public static BossAnnihilationController Inst
    {
        get { return _instance; }
        set { _instance = value; }
    }

    /// <summary>
    /// subOperationCode defaults to 1 and is passed straight to the base constructor. All handlers
    /// are added before the enter command is sent at the end, so the handler tables already hold
    /// the enter and event entries when the server answers.
    /// </summary>
    public BossAnnihilationController(View controlledView, byte subOperationCode = 1)
        : base(controlledView, subOperationCode)
    {
        _view = (BossAnnihilationView)controlledView;
        _location = PlayerLocation.BossAnnihilation;
        _instance = this;

        OperationHandlers.Add((short)ClientCommon.ClientCommandName.BossAnnihilationExit, new BossAnnihilationExitHandler(this));
        OperationHandlers.Add((short)ClientCommon.ClientCommandName.BossAnnihilationEnter, new BossAnnihilationEnterHandler(this));
        EventSubCodeHandlers.Add((short)ClientCommon.EventSubCode.BossAnnihilationStart, new BossAnnihilationStartEventHandler(this));
        EventSubCodeHandlers.Add((short)ClientCommon.EventSubCode.BossAnnihilationClear, new BossAnnihilationClearEventHandler(this));
        EventSubCodeHandlers.Add((short)ClientCommon.EventSubCode.BossAnnihilationFail, new BossAnnihilationFailEventHandler(this));
        EventSubCodeHandlers.Add((short)ClientCommon.EventSubCode.BossAnnihilationExit, new BossAnnihilationExitEventHandler(this));
        EventSubCodeHandlers.Add((short)ClientCommon.EventSubCode.BossAnnihilationDamageChange, new BossAnnihilationDamageChangeEventHandler(this));
        EventSubCodeHandlers.Add((short)ClientCommon.EventSubCode.BossAnnihilationPartyDamageChange, new BossAnnihilationPartyDamageChangeEventHandler(this));
        EventSubCodeHandlers.Add((short)ClientCommon.EventSubCode.BossAnnihilationSummoned, new BossAnnihilationSummonedEventHandler(this));

        // Marks the character as being in boss annihilation with DungeonId 1 and difficulty 0,
        // turns auto-quest off and sets AutomoveContinentId to -1. HandleBossAnnihilationExit can
        // turn auto-quest back on.
        Config.instance.SelectedPlayCharacter.InDungeonInfo.Location = PlayerLocation.BossAnnihilation;
        Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonId = 1;
        Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonDifficultyLevel = 0;
        Config.instance.SelectedPlayCharacter.AutoQuest = false;
        Config.instance.SelectedPlayCharacter.AutomoveContinentId = -1;

        _view.FollowBackCamera(false);

        m_bossAnnihilation = Config.instance.BossAnnihilation;

        this.SendBossAnnihilationEnter();
    }

    /// <summary>
    /// Sends an empty BossAnnihilationEnterCommandBody. The reply is dispatched under the
    /// BossAnnihilationEnter command code registered in the constructor.
    /// </summary>
    public void SendBossAnnihilationEnter()
    {
        DateTime time = Config.instance.GameConfig.ServerTime;
        time.AddSeconds(Time.realtimeSinceStartup - Config.instance.GameConfig.RealtimeSinceStartup);
        time = time.Date;

        var body = new ClientCommon.CommandBody.BossAnnihilationEnterCommandBody();
        SendGenericCommand(body, ClientCommon.ClientCommandName.BossAnnihilationEnter);
    }

    /// <summary>
    /// The local player's auto play is stopped before the exit command is sent.
    /// </summary>
    public void SendBossAnnihilationExit()
    {
        var body = new ClientCommon.CommandBody.BossAnnihilationExitCommandBody();
        FindPlayer().GetComponent<PlayerControl>().StopAuto(false);

        SendGenericCommand(body, ClientCommon.ClientCommandName.BossAnnihilationExit);
    }

    /// <summary>
    /// Builds the dungeon from the enter reply. The four ranking lists are cleared first so that
    /// entries from an earlier session are not mixed in. The local hero is then updated, and all
    /// players and monsters are spawned through the base ReceiveEnterPlayer. Boss stats, the user
    /// and party damage tables, FP and the view layout follow, and the ranking is drawn last from
    /// the boss hp.
    /// </summary>
    public void ReceiveBossAnnihilationEnter(ClientCommon.CommandBody.BossAnnihilationEnterResponseBody body)
    {
        _view.gameUI.ClearBossAnnihilationUserDic();
        _view.gameUI.ClearBossAnnihilationRankingList();
        _view.gameUI.ClearBossAnnihilationPartyDic();
        _view.gameUI.ClearBossAnnihilationPartyRankingList();

        Config.instance.SelectedPlayCharacter.MyAccountHero.Update(body.myAccountHero);

        // The base implementation is called explicitly because this class overrides
        // ReceiveEnterPlayer with an empty body.
        base.ReceiveEnterPlayer(body.myAccountHero, body.accountHeroes, body.monsters);

        // The first monster whose instanceType is not 81 is taken as the boss, and the loop stops
        // there; for types [81, 5, 7], index 1 is used. With no such monster, or a null array, the
        // boss fields keep their previous values.
        for (int i = 0; body.monsters != null && i < body.monsters.Length; i++)
        {
            if (body.monsters[i].instanceType != 81)
            {
                m_fCurrentBossHp = body.monsters[i].hp;
                BossMaxHp = body.monsters[i].maxHP;
                BossHp = body.monsters[i].hp;
                BossMonsterId = body.monsters[i].instanceId;
                break;
            }
        }

        // The local hero is added first and skipped in the loop, so its id is added only once.
        _view.gameUI.AddBossAnnihilationUserDic(body.myAccountHero.accountHeroId);
        for (int i = 0; i < body.accountHeroes.Length; i++)
        {
            if (body.accountHeroes[i].accountHeroId != body.myAccountHero.accountHeroId)
            {
                _view.gameUI.AddBossAnnihilationUserDic(body.accountHeroes[i].accountHeroId);
            }
        }
        
        // Each damage entry both names the attacker in AttackerDic and sets that hero's damage and
        // update time in the UI table.
        for (int i = 0; i < body.monsterDamages.Length; i++)
        {
            AttackerDic.Add(body.monsterDamages[i].accountHeroId, body.monsterDamages[i].name);
            _view.gameUI.UpdateBossAnnihilationUserDic(body.monsterDamages[i].accountHeroId, body.monsterDamages[i].damage, body.monsterDamages[i].updateTime);
        }

        for (int i = 0; i < body.monsterPartyDamages.Length; i++)
        {
            _view.gameUI.UpdateBossAnnihilationPartyDic(body.monsterPartyDamages[i].partyInstanceId, body.monsterPartyDamages[i].partyDamage, body.monsterPartyDamages[i].updateTime);
        }

        // FP from the reply replaces the character's stored value before SetFP redraws it.
        Config.instance.SelectedPlayCharacter.Fp = body.myAccountHero.fp;
        _view.gameUI.SetFP();

        _view.Initialize();

        // The ranking receives the boss hp truncated to int; for example, 1234.9 becomes 1234.
        if (body.monsters != null)
        {
            _view.gameUI.UpdateBossAnnihilationRanking((int)BossHp);
        }

        // With auto-battle on, the character is flagged to teleport, as the arena enter reply also
        // does.
        if (Config.instance.GameConfig.AutoBattleBaseSetting == true)
        {
            Config.instance.SelectedPlayCharacter.IsTeleport = true;
        }
    }

    /// <summary>
    /// Left empty, so a virtual call to ReceiveEnterPlayer on this controller does nothing.
    /// ReceiveBossAnnihilationEnter reaches the base method directly instead.
    /// </summary>
    public override void ReceiveEnterPlayer(ClientCommon.PacketData.PDAccountHero myAccountHero, ClientCommon.PacketData.PDAccountHero[] accountHeroes, ClientCommon.PacketData.PDMonsterInstance[] monsters = null, ClientCommon.PacketData.PDDropObject[] dropObjects = null)
    {
    }

    /// <summary>
    /// A late joiner is spawned by the base method and then given an entry in the user damage
    /// table.
    /// </summary>
    public override void ReceiveEnterUser(ClientCommon.PacketData.PDAccountHero hero)
    {
        base.ReceiveEnterUser(hero);

        _view.gameUI.AddBossAnnihilationUserDic(hero.accountHeroId);
    }

    /// <summary>
    /// Resets all four ranking lists, spawns the boss from the event, takes its hp, max hp and id,
    /// and starts the dungeon UI. BossHp changes as well, because it shares m_fCurrentBossHp.
    /// </summary>
    public void ReceiveBossAnnihilationStartEvent(ClientCommon.ServerEventBody.SEBBossAnnihilationStartEventBody body)
    {
        _view.gameUI.ClearBossAnnihilationUserDic();
        _view.gameUI.ClearBossAnnihilationRankingList();
        _view.gameUI.ClearBossAnnihilationPartyDic();
        _view.gameUI.ClearBossAnnihilationPartyRankingList();

        CreateMonster(body.monster);

        m_fCurrentBossHp = body.monster.hp;
        BossMaxHp = body.monster.maxHP;
        BossMonsterId = body.monster.instanceId;

        Debug.Log("보스 섬멸전 보스 체력 : " + body.monster.hp);
        _view.gameUI.DungeonStart();
    }

    /// <summary>
    /// Ends a cleared run. Dead heroes are revived, the camera focuses on the local player and the
    /// clear sequence starts on the view. Popups close and auto play stops. Rewards are applied
    /// only when the body lists changed inventory slots.
    /// </summary>
    public void ReceiveBossAnnihilationClearEvent(ClientCommon.ServerEventBody.SEBBossAnnihilationClearEventBody body)
    {
        //// 죽 어 있 을 경 우에 도
        foreach (var c in HeroManager)
        {
            CPlayerObject obj = c.Value;
            // Every dead hero is revived at its own MaxHp, not only the local player.
            if (obj.Dead)
            {
                obj.ReviveHero(obj.AccountHeroData.MaxHp);
            }
        }
        
        _view.cameraControl.FocusAction(HeroManager[PlayerId].transform, 3.0f);
        // StartCoroutine by name looks up BossAnnihilationView.DungeonClear at run time, so
        // renaming that method breaks the clear screen without a compile error.
        _view.StartCoroutine("DungeonClear", body);

        _view.gameUI.CloseDeadPopup();
        this.HeroManager[PlayerId].playerControl.StopAuto(false);
        
        // Fame points, gold and reward gear are applied only inside this block, so a body with
        // null changedInventorySlots grants nothing on the client.
        if (body.changedInventorySlots != null)
        {
            List<HeroGear> addedGearList = new List<HeroGear>();

            //지급 보상 장비 처리
            if (body.rewardGear != null)
            {
                var rewardGear = body.rewardGear;
                // The reward gear's numeric id becomes the string AccountHeroGearId that the slot
                // loop below matches against, and SocketCount is the length of the sockets array.
                var gear = new HeroGear()
                {
                    AccountHeroGearId = rewardGear.id.ToString(),
                    GearId = rewardGear.gearId,
                    Grade = rewardGear.grade,
                    Owned = rewardGear.owned,
                    Identified = rewardGear.identified,
                    EnchantLevel = rewardGear.enchantLevel,
                    ElementalId = rewardGear.elemental,
                    ElementalLevel = rewardGear.elementalLevel,
                    SocketCount = rewardGear.sockets.Length,
                    Strength = rewardGear.strength,
                    Agility = rewardGear.agility,
                    Stamina = rewardGear.stamina,
                    Intelligence = rewardGear.intelligence,
                    MaxHp = rewardGear.maxHP,
                    MaxMp = rewardGear.maxMP,
                    PhysicalOffense = rewardGear.physicalOffense,
                    MagicalOffense = rewardGear.magicalOffense,
                    PhysicalDefense = rewardGear.physicalDefense,
                    MagicalDefense = rewardGear.magicalDefense,
                    Accuracy = rewardGear.accuracy,
                    Dodge = rewardGear.dodge,
                    Critical = rewardGear.critical,
                    Block = rewardGear.block,
                    AttackSpeed = rewardGear.attackSpeed,
                    MoveSpeed = rewardGear.moveSpeed,
                    OptStrength = rewardGear.optStrength,
                    OptAgility = rewardGear.optAgility,
                    OptIntelligence = rewardGear.optIntelligence,
                    OptStamina = rewardGear.optStamina,
                    OptMaxHp = rewardGear.optMaxHP,
                    OptMaxMp = rewardGear.optMaxMP,
                    OptPhysicalOffense = rewardGear.optPhysicalOffense,
                    OptMagicalOffense = rewardGear.optMagicalOffense,
                    OptPhysicalDefense = rewardGear.optPhysicalDefense,
                    OptMagicalDefense = rewardGear.optMagicalDefense,
                    OptAccuracy = rewardGear.optAccuracy,
                    OptDodge = rewardGear.optDodge,
                    OptCritical = rewardGear.optCritical,
                    OptBlock = rewardGear.optBlock,
                    OptAttackSpeed = rewardGear.optAttackSpeed,
                    OptMoveSpeed = rewardGear.optMoveSpeed,
                    OptPhysicalOffenseAmp = rewardGear.optPhysicalOffenseAmp,
                    OptMagicalOffenseAmp = rewardGear.optMagicalOffenseAmp,
                    OptHpAmp = rewardGear.optHPAmp,
                    OptMpAmp = rewardGear.optMPAmp,
                    OptHpPerSecond = rewardGear.optHPPerSecond,
                    OptMpPerSecond = rewardGear.optMPPerSecond,
                    OptHpPerHit = rewardGear.optHPPerHit,
                    OptMpPerHit = rewardGear.optMPPerHit,
                    OptAddDamage = rewardGear.optAdditionalDamage,
                    OptDamageReduction = rewardGear.optDamageReduction,
                    OptDamageReflex = rewardGear.optDamageReflection,
                    OptAllStat = rewardGear.optAllStat,
                    BlessStrength = rewardGear.blessingStrength,
                    BlessAgility = rewardGear.blessingAgility,
                    BlessIntelligence = rewardGear.blessingIntelligence,
                    BlessStamina = rewardGear.blessingStamina,
                    BlessCritical = rewardGear.blessingCritical,
                    SkillDegree = rewardGear.skillDegree,
                    AttrEnchantLevel = rewardGear.attrEnchantLevel,
                };

                addedGearList.Add(gear);

                // Runes are stored under the same string id that was used for AccountHeroGearId.
                for (int j = 0; j < rewardGear.runes.Length; j++)
                {
                    gear.HeroGearRuneList.Add(new HeroGearRune(rewardGear.id.ToString(), rewardGear.runes[j].id, rewardGear.runes[j].value));
                }
            }

            Config.instance.SelectedPlayCharacter.FamePoint += body.rewardFamePoint;
            Config.instance.SelectedPlayCharacter.OwnGold += body.rewardOwnGold;
            _view.gameUI.UpdateTrainingNotice();

            // Each changed slot is handled by its item type; types other than Gear and Item are
            // skipped.
            for (int i = 0; i < body.changedInventorySlots.Length; i++)
            {
                var inventorySlot = body.changedInventorySlots[i];
                if (inventorySlot.inventoryItemType == (byte)InventoryItemType.Gear)
                {
                    // The slot's eq_accountHeroGearId, as a string, is matched against the gear
                    // built above, and that list holds only the reward gear.
                    var gear = addedGearList.Find(a => a.AccountHeroGearId == inventorySlot.eq_accountHeroGearId.ToString());
                    InventorySlot slot = new InventorySlot()
                    {
                        SlotNo = inventorySlot.slotNo,
                        SlotItemType = (int)InventoryItemType.Gear,
                        SlotItem = gear,
                        Count = 1,
                    };

                    // The slot is always stored in the inventory. It appears in the UI gear list
                    // only when the character type fits and RequiredHeroLevel is at most
                    // TotalLevel, so level 30 gear on a level 28 character stays hidden.
                    Config.instance.SelectedPlayCharacter.InventoryList.Add(slot);

                    if (gear.CheckCharacterType && gear.RequiredHeroLevel <= Config.instance.SelectedPlayCharacter.TotalLevel)
                    {
                        _view.gameUI.AddInventoryGear(slot);
                    }
                }
                else if (inventorySlot.inventoryItemType == (byte)InventoryItemType.Item)
                {
                    // An existing slot with the same number takes the server count as an absolute
                    // value, so 3 becomes 5 when cm_count is 5. Otherwise a new HeroItem slot is
                    // created and added.
                    InventorySlot ownedSlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(a => a.SlotNo == inventorySlot.slotNo);
                    if (ownedSlot != null)
                    {
                        ownedSlot.Count = inventorySlot.cm_count;
                    }
                    else
                    {
                        ownedSlot = new InventorySlot()
                        {
                            SlotNo = inventorySlot.slotNo,
                            SlotItemType = inventorySlot.inventoryItemType,
                            SlotItem = new HeroItem()
                            {
                                ItemId = inventorySlot.cm_itemId,
                                Owned = inventorySlot.cm_owned,
                            },
                            Count = inventorySlot.cm_count,
                        };

                        Config.instance.SelectedPlayCharacter.InventoryList.Add(ownedSlot);
                    }

                    HeroItem heroItem = ownedSlot.SlotItem as HeroItem;

                    // Items whose type opens a use popup are queued in MarbleInventorySlotList,
                    // whether their slot was new or updated.
                    if (_view.gameUI.IsItemUsePopup(heroItem.Item.ItemType))
                    {
                        _view.gameUI.MarbleInventorySlotList.Add(ownedSlot);
                    }
                }
            }
        }        
    }

    /// <summary>
    /// Ends a failed run. All dead heroes are revived, fame and gold rewards are added without any
    /// condition, the fail result is shown, and the local player's auto play stops.
    /// </summary>
    public void ReceiveBossAnnihilationFailEvent(ClientCommon.ServerEventBody.SEBBossAnnihilationFailEventBody body)
    {
        //// 죽 어 있 을 경 우에 도 
        foreach (var c in HeroManager)
        {
            CPlayerObject obj = c.Value;
            if (obj.Dead)
            {
                obj.ReviveHero(obj.AccountHeroData.MaxHp);
            }
        }        

        Config.instance.SelectedPlayCharacter.FamePoint += body.rewardFamePoint;
        Config.instance.SelectedPlayCharacter.OwnGold += body.rewardOwnGold;

        _view.gameUI.DisplayDungeonFail(body, false, 0);

        _view.gameUI.UpdateTrainingNotice();

        this.HeroManager[PlayerId].playerControl.StopAuto(false);
    }

    /// <summary>
    /// Sets one hero's damage and update time, then redraws the ranking with the boss hp sent in
    /// the event; BossHp itself is not changed here.
    /// </summary>
    public void ReceiveBossAnnihilationDamageChangeEvent(ClientCommon.ServerEventBody.SEBBossAnnihilationDamageChangeEventBody body)
    {
        _view.gameUI.UpdateBossAnnihilationUserDic(body.accountHeroId, body.damage, body.updateTime);
        _view.gameUI.UpdateBossAnnihilationRanking(body.currentBossMonsterHp);
    }

    /// <summary>
    /// Unlike the per-hero damage event, no boss hp is passed on here.
    /// </summary>
    public void ReceiveBossAnnihilationPartyDamageChangeEvent(ClientCommon.ServerEventBody.SEBBossAnnihilationPartyDamageChangeEventBody body)
    {
        _view.gameUI.UpdateBossAnnihilationPartyDic(body.partyInstanceId, body.damage, body.updateTime);
    }

    /// <summary>
    /// Each summoned monster goes through CreateMonster, which registers a Mob for an instanceId
    /// only the first time that id is seen.
    /// </summary>
    public void ReceiveBossAnnihilationSummonedEvent(ClientCommon.ServerEventBody.SEBBossAnnihilationSummonedEventBody body)
    {
        for (int i = 0; i < body.monsters.Length; i++)
        {
            CreateMonster(body.monsters[i]);
        }
    }

    /// <summary>
    /// Leaves the dungeon. It clears all four ranking lists, applies hp when one is given, may
    /// restore auto-quest, and loads the next scene. The default hp of -1 leaves the character's hp
    /// unchanged, which is what the exit event path uses.
    /// </summary>
    public void HandleBossAnnihilationExit(int continentId, int hp = -1)
    {
        _view.gameUI.ClearBossAnnihilationUserDic();
        _view.gameUI.ClearBossAnnihilationRankingList();
        _view.gameUI.ClearBossAnnihilationPartyDic();
        _view.gameUI.ClearBossAnnihilationPartyRankingList();
        
        if (hp != -1)
        {
            Config.instance.SelectedPlayCharacter.Hp = hp;

            Config.instance.SelectedPlayCharacter.HpBar = hp;
        }

        // Auto-quest, which the constructor turned off, is switched back on only when the
        // auto-quest setting is on and the main quest targets continent -9.
        if (Config.instance.GameConfig.AutoQuestBaseSetting &&
            Config.instance.SelectedPlayCharacter.MainQuest != null &&
            Config.instance.SelectedPlayCharacter.MainQuest.TargetContinentId == -9)
        {
            Config.instance.SelectedPlayCharacter.AutoQuest = true;
        }

        // Continent 0 loads "Town". Any other id loads "Region_" followed by at least two digits,
        // so 3 gives "Region_03" and 12 gives "Region_12".
        string strSceneName = continentId == 0 ? "Town" : "Region_" + continentId.ToString("0#");
        string strIconName = continentId == 0 ? "Town" : "Region";

        // LoadScene is started by name on the game UI, so a method with exactly that name must
        // exist there.
        _view.gameUI.StartCoroutine("LoadScene", strSceneName);
    }

    /// <summary>
    /// Returns false for a null monster. Otherwise it registers a Mob for a new instanceId, keeping
    /// any Mob already stored under that id, calls the base method and returns true whatever the
    /// base returns.
    /// </summary>
    public override bool CreateMonster(ClientCommon.PacketData.PDMonsterInstance monster)
    {
        if (monster == null) return false;

        if (MonsterDataManager.ContainsKey(monster.instanceId) == false)
        {
            this.MonsterDataManager.Add(monster.instanceId, new Mob(monster));
        }

        base.CreateMonster(monster);

        return true;
    }
}
