using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using ClientCommon;
using ClientCommon.PacketData;
using ClientCommon.ServerEventBody;
using UnityEngine.AI;

//--------------------------------------------------------------------------------------------------
public partial class InGameController : ViewController
{
    //--------------------------------------------------------------------------
    public virtual void HandlePlayerHitResult(SEBHeroHitEventBody body, int nAddDamage = 0)
    {
        // The optional nAddDamage is added to the server's hpDamage, and this sum is what the HP
        // bar loses further down, while Hp itself is taken from body.hp; e.g. hpDamage 120 with
        // nAddDamage 30 lowers HpBar by 150.
        int hpDamage = body.hitResult.hpDamage + nAddDamage;
        // When the local player is the target, text is shown with PlayerDisplayHUDText. Every
        // other target takes the else branch, where text appears only when the local player dealt
        // the hit.
        if (body.accountHeroId == PlayerId)
        {
            // An unregistered or dead local player gets no text, effect or HP change from this
            // event.
            if (HeroManager.ContainsKey(body.accountHeroId) && !HeroManager[body.accountHeroId].Dead)
            {
                CPlayerObject playerObject = HeroManager[body.accountHeroId];
                // Dodges and zero damage are both shown as EVASION and return here, so Hp, HpBar
                // and AddDamage are left as they were for that event.
                if (body.hitResult.isDodged || body.hitResult.damage == 0)
                {
                    _view.gameUI.PlayerDisplayHUDText(playerObject.transform.position, "EVASION", string.Empty);
                    return;
                }
                // BLOCK is shown as an extra line and the code falls through, so a blocked hit
                // still shows its damage number and still lowers HP.
                if (body.hitResult.isBlocked)
                {
                    _view.gameUI.PlayerDisplayHUDText(playerObject.transform.position, "BLOCK", string.Empty);
                }
                _view.gameUI.PlayerDisplayHUDText(playerObject.transform.position, (body.hitResult.isCritical) ? "CRITICAL" : "ATTACKED", body.hitResult.damage.ToString());
               
                
                // Sound and effect depend on the attacker type. A monster attacker needs its
                // instance in monsterDataManager and the target in heroDataManager, otherwise
                // nothing plays. A skill attacker gets the default skill effect.
                if (body.hitResult.attacker.type == AttackerType.MONSTER)
                {                    
                    PDMonsterAttacker monsterAttacker = (PDMonsterAttacker)body.hitResult.attacker;
                    if (monsterDataManager.ContainsKey(monsterAttacker.monsterInstanceId) && heroDataManager.ContainsKey(body.accountHeroId))
                    {
                        Mob mob = monsterDataManager[monsterAttacker.monsterInstanceId];
                        // The sound name pads the monster character id to four digits, e.g. id 86
                        // gives "sound_mon_0086_attack_hit". The sound falls off from the target's
                        // position as stored in heroDataManager.
                        SoundController.Instance.PlayMonsterSoundFalloff("sound_mon_" + mob.MonsterCharacterId.ToString("0000") +
                            "_attack_hit", heroDataManager[body.accountHeroId].Position, 0.5f);

                        // These three character ids have their own hit effect, named with the same
                        // four-digit padding; every other monster uses the default effect. Both
                        // are placed one unit above the player and passed 3.0f.
                        if (mob.MonsterCharacterId == 86 || mob.MonsterCharacterId == 105 || mob.MonsterCharacterId == 188)
                        {
                            ((InGame)Inst.ControlledView).PlayCommonEffect(("mflyff_PlayerHit_mon" + mob.MonsterCharacterId.ToString("0000")), playerObject.transform.position + Vector3.up, Quaternion.identity, 3.0f);
                        }
                        else
                        {
                            ((InGame)Inst.ControlledView).PlayCommonEffect(("mflyff_PlayerHitDefault"), playerObject.transform.position + Vector3.up, Quaternion.identity, 3.0f);
                        }
                    }
                }
                else if (body.hitResult.attacker.type == AttackerType.SKILL)
                {
                    ((InGame)Inst.ControlledView).PlayCommonEffect(("mflyff_SkillHitDefault"), playerObject.transform.position + Vector3.up, Quaternion.identity, 3.0f);
                }

                // A skill id of 0 skips the lookup. The knockback path runs only when the skill is
                // found in HeroSkillList and has an abnormal state of Type 3.
                if(body.hitResult.skillId != 0){
                    HeroSkill skill = Config.instance.HeroSkillList.Find(a => a.HeroSkillId == body.hitResult.skillId);
                    if(skill != null)
{
                        AbnormalState abnormalState = skill.AbnormalState;
                        if(abnormalState != null)
                        {
                            if(abnormalState.Type == 3) //넉백
                            {
                                // The server's hit position is copied into a Vector3 and handed to
                                // the Knockback coroutine.
                                Vector3 hitPoint = new Vector3(body.hitResult.position.x, body.hitResult.position.y, body.hitResult.position.z);
                                if(body.hitResult.attacker.type == AttackerType.MONSTER)
                                {
                                    PDMonsterAttacker monsterAttacker = (PDMonsterAttacker)body.hitResult.attacker;
                                    // The attacking monster is looked up with the indexer, so this
                                    // depends on it still being registered in its manager. A hero
                                    // attacker with no scene object here is not faced.
                                    playerObject.transform.LookAt(MonsterManager[monsterAttacker.monsterInstanceId].transform);
                                }
                                else
                                {
                                    PDHeroAttacker attacker = body.hitResult.attacker as PDHeroAttacker;
                                    if (HeroManager.ContainsKey(attacker.accountHeroId))
                                        playerObject.transform.LookAt(HeroManager[attacker.accountHeroId].transform);
                                }
                                // AniResetTrigger is called before the knockback starts. The
                                // coroutine runs on _view, so it lives only as long as that
                                // component keeps running.
                                playerObject.AniResetTrigger();
                                _view.StartCoroutine(Knockback(playerObject, hitPoint));                                
                            }
                        }
                    }   
                }
                // Hp takes the server value directly, while HpBar is reduced by the summed damage;
                // e.g. HpBar 1000 with a summed damage of 150 becomes 850. SetHP runs only after
                // both are written.
                Config.instance.SelectedPlayCharacter.Hp = body.hp;
                Config.instance.SelectedPlayCharacter.HpBar -= hpDamage;
                _view.gameUI.SetHP();
                 playerObject.AddDamage(0, 0, 0);
            }
        }
        else
        {
            //몬스터이면 호출되지 말아야 한다.
            if (HeroManager.ContainsKey(body.accountHeroId) && !HeroManager[body.accountHeroId].Dead)
            {
                // The registered-and-alive check applies only to text and effects; the HP writes
                // below run for this target even when it is dead or has no scene object.
                CPlayerObject playerObject = HeroManager[body.accountHeroId];

                // Only hero attackers get text, camera action and the attacker-made hit effect.
                // Monster attackers get just the default hit effect, and other attacker types get
                // nothing here.
                if (body.hitResult.attacker is PDHeroAttacker)
                {
                    PDHeroAttacker attackerObject = body.hitResult.attacker as PDHeroAttacker;
                    if (HeroManager.ContainsKey(attackerObject.accountHeroId))
                    {
                        CPlayerObject myPlayerObject = HeroManager[attackerObject.accountHeroId];
                        // Text and camera action are shown only when the local player dealt the
                        // hit. A dodge or zero damage shows EVASION and returns before the HP
                        // writes for this target.
                        if (attackerObject.accountHeroId == PlayerId)
                        {
                            if (body.hitResult.isDodged || body.hitResult.damage == 0)
                            {
                                _view.gameUI.DisplayHUDText(playerObject.transform.position, "EVASION", string.Empty);
                                return;
                            }
                            if (body.hitResult.isBlocked)
                            {
                                _view.gameUI.DisplayHUDText(playerObject.transform.position, "BLOCK", string.Empty);
                            }
                            else
                            {
                                _view.CameraDamageAction();
                            }
                            
                            _view.gameUI.DisplayHUDText(playerObject.transform.position, (body.hitResult.isCritical) ? "CRITICAL" : "ATTACK", body.hitResult.damage.ToString());
                            _view.CameraDamageAction();
                        }
                        // The hit effect is created by the attacker's object. It is shown for the
                        // local player's own hits or when the NotLoadingEffectId preference is 0,
                        // which is also what GetInt returns when the key was never set.
                        if (attackerObject.accountHeroId == PlayerId || PlayerPrefs.GetInt("NotLoadingEffectId") == 0)
                        {
                            Vector3 effectPos;
                            // The effect goes to the target's child transform named pos_damage
                            // when there is one, and otherwise to the target's root position.
                            if(playerObject.transform.Find("pos_damage") == null)
                                effectPos = playerObject.transform.position;
                            else
                                effectPos = playerObject.transform.Find("pos_damage").position;
                                
                            myPlayerObject.CreateDefaultHitEffect(effectPos);
                        }
                    }
                    
                    // Knockback of another hero uses the server hit position but, unlike the
                    // local-player path, neither turns the hero toward the attacker nor resets
                    // animation triggers.
                    if(body.hitResult.skillId != 0){
                        HeroSkill skill = null;
                        skill = Config.instance.HeroSkillList.Find(a => a.HeroSkillId == body.hitResult.skillId);
                        if(skill == null) return;
                        AbnormalState abnormalState = skill.AbnormalState;
                        Vector3 hitPoint = new Vector3(body.hitResult.position.x, body.hitResult.position.y, body.hitResult.position.z);
                        if(abnormalState != null)
                        {
                            if(abnormalState.Type == 3)//넉백
                            {
                                Vector3 position = new Vector3(body.hitResult.position.x, body.hitResult.position.y, body.hitResult.position.z);
                                _view.StartCoroutine(Knockback(playerObject, position));
                            }
                        }
                        
                    }
                }
                else if (body.hitResult.attacker is PDMonsterAttacker)
                {
                     ((InGame)Inst.ControlledView).PlayCommonEffect(("mflyff_PlayerHitDefault"), playerObject.transform.position + Vector3.up, Quaternion.identity, 3.0f);
                }
            }

            // Where the HP is stored depends on _location. On FieldOfHonor it goes into the scene
            // object's AccountHeroData, so a hero with no scene object is skipped. Elsewhere it
            // goes into the HeroDataManager entry.
            if (_location == PlayerLocation.FieldOfHonor)
            {
                if (HeroManager.ContainsKey(body.accountHeroId))
                {
                    CPlayerObject playerObject = HeroManager[body.accountHeroId];
                    playerObject.AccountHeroData.UpdateHeroHP(body.hp);
                    playerObject.AccountHeroData.UpdateHeroMaxHP(body.maxHP);
                    playerObject.AccountHeroData.HpBar -= hpDamage;
                    // The target HP widget receives 0L, the hero's TotalLevel, the reduced HpBar
                    // and the server maxHP.
                    _view.gameUI.UpdateTargetHp(body.accountHeroId, 0L, playerObject.AccountHeroData.TotalLevel, playerObject.AccountHeroData.HpBar, body.maxHP);
                }
            }
            else
            {
                if(HeroDataManager.ContainsKey(body.accountHeroId))
                {
                    HeroDataManager[body.accountHeroId].UpdateHeroHP(body.hp);
                    HeroDataManager[body.accountHeroId].UpdateHeroMaxHP(body.maxHP);

                    HeroDataManager[body.accountHeroId].HpBar -= hpDamage;

                    if(body.accountHeroId != PlayerId)
                    {
                        // Both the target widget and the target-player widget are fed the same
                        // level, reduced bar and maxHP.
                        _view.gameUI.UpdateTargetHp(body.accountHeroId, 0L, HeroDataManager[body.accountHeroId].TotalLevel, HeroDataManager[body.accountHeroId].HpBar, body.maxHP);
                        _view.gameUI.UpdateTargetPlayerHp(HeroDataManager[body.accountHeroId].TotalLevel, HeroDataManager[body.accountHeroId].HpBar, body.maxHP);
                    }
                        
                }
            }
        }
    }

    /// <summary>
    /// Does the same HP bookkeeping as HandlePlayerHitResult but shows no text, sounds or effects
    /// and starts no knockback. It subtracts hitResult.hpDamage with no extra damage added.
    /// </summary>
    public virtual void HandleHidePlayerHitResult(SEBHeroHitEventBody body)
    {
        // Death is handled first when hp is zero or below, and the HP writes below still run
        // afterwards.
        if (body.hp <= 0)
        {
            PlayerDeadProcess(body);
        }

        if (body.accountHeroId == PlayerId)
        {
            // This uses the indexer without a ContainsKey check, so the local player must already
            // be registered in HeroManager.
            CPlayerObject playerObject = HeroManager[body.accountHeroId];


            if(body.hitResult.skillId != 0){
                    HeroSkill skill = Config.instance.HeroSkillList.Find(a => a.HeroSkillId == body.hitResult.skillId);
                    if(skill != null)
{
                        AbnormalState abnormalState = skill.AbnormalState;
                        if(abnormalState != null)
                        {
                            // For a Type 3 abnormal state this path only resets animation
                            // triggers; no Knockback coroutine is started.
                            if(abnormalState.Type == 3) //넉백
                            {
                                Vector3 hitPoint = new Vector3(body.hitResult.position.x, body.hitResult.position.y, body.hitResult.position.z);
                                playerObject.AniResetTrigger();
                            }
                        }
                    }   
                }
                
            // Hp is set from the server, and HpBar loses the raw hpDamage; e.g. HpBar 900 with
            // hpDamage 200 becomes 700.
            Config.instance.SelectedPlayCharacter.Hp = body.hp;
            Config.instance.SelectedPlayCharacter.HpBar -= body.hitResult.hpDamage;
            _view.gameUI.SetHP();
            playerObject.AddDamage(0, 0, 0);
        }
        else
        {
            if (HeroManager.ContainsKey(body.accountHeroId))
            {
                CPlayerObject playerObject = HeroManager[body.accountHeroId];

                if(body.hitResult.skillId != 0){
                    HeroSkill skill = null;
                    skill = Config.instance.HeroSkillList.Find(a => a.HeroSkillId == body.hitResult.skillId);
                    if(skill == null) return;
                    AbnormalState abnormalState = skill.AbnormalState;
                    Vector3 hitPoint = new Vector3(body.hitResult.position.x, body.hitResult.position.y, body.hitResult.position.z);
                    if(abnormalState != null)
                    {
                        if(abnormalState.Type == 3)//넉백
                        {
                            Vector3 position = new Vector3(body.hitResult.position.x, body.hitResult.position.y, body.hitResult.position.z);
                        }
                    }                    
                }
            }   
            
            

            // As in the visible handler, FieldOfHonor writes go to the scene object's data and
            // other locations go to HeroDataManager.
            if (_location == PlayerLocation.FieldOfHonor)
            {
                if (HeroManager.ContainsKey(body.accountHeroId))
                {
                    CPlayerObject playerObject = HeroManager[body.accountHeroId];
                    playerObject.AccountHeroData.UpdateHeroHP(body.hp);
                    playerObject.AccountHeroData.UpdateHeroMaxHP(body.maxHP);
                    playerObject.AccountHeroData.HpBar -= body.hitResult.hpDamage;
                    _view.gameUI.UpdateTargetHp(body.accountHeroId, 0L, playerObject.AccountHeroData.TotalLevel, playerObject.AccountHeroData.HpBar, body.maxHP);
                }
            }
            else
            {
                if(HeroDataManager.ContainsKey(body.accountHeroId))
                {
                    HeroDataManager[body.accountHeroId].UpdateHeroHP(body.hp);
                    HeroDataManager[body.accountHeroId].UpdateHeroMaxHP(body.maxHP);

                    HeroDataManager[body.accountHeroId].HpBar -= body.hitResult.hpDamage;

                    if(body.accountHeroId != PlayerId)
                    {
                        _view.gameUI.UpdateTargetHp(body.accountHeroId, 0L, HeroDataManager[body.accountHeroId].TotalLevel, HeroDataManager[body.accountHeroId].HpBar, body.maxHP);
                        _view.gameUI.UpdateTargetPlayerHp(HeroDataManager[body.accountHeroId].TotalLevel, HeroDataManager[body.accountHeroId].HpBar, body.maxHP);
                    }
                        
                }
            }
        }
    }
    //--------------------------------------------------------------------------
    public void HandleTeleportSameEvent(int nAccountHeroId, PDVector3 position, float fRotationY)
    {
        // The loading display is ended on every call, even when the teleported hero is not in
        // HeroManager.
        _view.gameUI.EndLoadingDisplay();
        if(HeroManager.ContainsKey(nAccountHeroId))
        {
            Debug.Log("Teleported AccountId : " + nAccountHeroId + " Position : " + String.Format("({0}, {1}, {2})", position.x, position.y, position.z));
            // The flying flag comes from the selected character for the local player and from the
            // hero's AccountHeroData otherwise. It is passed to AdjustDestinationPoint together
            // with the server position.
            bool flying = (nAccountHeroId == PlayerId) ? Config.instance.SelectedPlayCharacter.IsFlying : HeroManager[nAccountHeroId].AccountHeroData.IsFlying;
            NavMeshAgent navMeshAgent = HeroManager[nAccountHeroId].GetComponent<NavMeshAgent>();
            // The agent is turned off while the transform is written directly, so it does not
            // override the new position. It is turned back on only after the rotation and pet
            // update.
            navMeshAgent.enabled = false;
            HeroManager[nAccountHeroId].transform.position = (AdjustDestinationPoint(new Vector3(position.x, position.y, position.z), flying));
            Vector3 heroRotation = HeroManager[nAccountHeroId].transform.eulerAngles;
            // Only the yaw is replaced; the current pitch and roll of the hero are kept.
            heroRotation.y = fRotationY;
            HeroManager[nAccountHeroId].transform.eulerAngles = heroRotation;
            // The pet is moved after the hero has been placed, so it is positioned relative to the
            // new spot.
            HeroManager[nAccountHeroId].UpdatePetPosition();
            navMeshAgent.enabled = true;
        }
    }

    public void UpdateMonsterPosition(Vector3 position, float fRotationY, long lnInstanceId)
    {
        // The minimap marker is updated for any instance id, but the stored position and rotation
        // change only when monsterDataManager has that instance.
        _view.gameUI.UpdateMonsterOnMap(lnInstanceId, position);
        if(monsterDataManager.ContainsKey(lnInstanceId))
        {
            monsterDataManager[lnInstanceId].Position = position;
            monsterDataManager[lnInstanceId].RotationY = fRotationY;
        }
    }

    public void RemoveMonsterMinimap(long lnInstanceId)
    {
        // Only the minimap marker is removed; both monster dictionaries keep their entries.
        _view.gameUI.RemoveMonsterOnMap(lnInstanceId);
    }
    //--------------------------------------------------------------------------
    protected void UpdateCharacter(PDAccountHero accountHero, bool bChangeBattlePower = true)
    {
        // The level is read before the update so that a rise can be detected; e.g. 9 before and 10
        // after calls PlayerLevelUp once.
        int nBeforeLevel = Config.instance.SelectedPlayCharacter.TotalLevel;
        Config.instance.SelectedPlayCharacter.MyAccountHero.Update(accountHero);

        // Slot counts and the HP/MP update times are kept from the current character rather than
        // taken from the packet. The times are formatted as "yyyy-MM-dd HH:mm:ss" strings for
        // Update.
        Config.instance.SelectedPlayCharacter.Update(accountHero.accountHeroId, accountHero.heroId, accountHero.faceId, accountHero.name, accountHero.level,
            accountHero.exp, accountHero.achievePoint, accountHero.famePoint, accountHero.tradition, accountHero.gold, accountHero.owndGold,
            Config.instance.SelectedPlayCharacter.InventorySlotCount, accountHero.hp, accountHero.mp,
            Config.instance.SelectedPlayCharacter.HpUpdateTime.ToString("yyyy-MM-dd HH:mm:ss"), Config.instance.SelectedPlayCharacter.MpUpdateTime.ToString("yyyy-MM-dd HH:mm:ss"),
            accountHero.strength, accountHero.stamina, accountHero.agility, accountHero.intelligence, accountHero.maxHP, accountHero.maxMP,
            accountHero.hpRecovery, accountHero.mpRecovery, accountHero.physicalOffense, accountHero.magicalOffense, accountHero.physicalDefense,
            accountHero.magicalDefense, accountHero.accuracy, accountHero.dodge, accountHero.critical, accountHero.block, accountHero.attackSpeed,
            accountHero.moveSpeed, accountHero.statStrength, accountHero.statStamina, accountHero.statAgility, accountHero.statIntelligence,
            accountHero.statPoint, accountHero.statAutoDistribution, accountHero.magicPowder, accountHero.fameId, accountHero.fameTitleKey,
            accountHero.achieveId, accountHero.achieveTitleKey, Config.instance.SelectedPlayCharacter.WarehouseSlotCount,
            accountHero.starEssense, accountHero.ownDia, accountHero.beadPowder, accountHero.pkPoint, accountHero.heart);

        _view.gameUI.SetLevel();

        if(nBeforeLevel < Config.instance.SelectedPlayCharacter.TotalLevel)
            PlayerLevelUp();
            
        
        // Passing false skips all three battle power calls. When they run, the current power is
        // saved before it is displayed and set.
        if (bChangeBattlePower)
        {
            _view.gameUI.SaveCurrentBattlePower();
            _view.gameUI.DisplayBattlePower();
            _view.gameUI.SetBattlePower();
        }

        // Status Reset
        _view.gameUI.SetHP();
        // FP and experience are refreshed, together with HP, whether or not battle power changed.
        _view.gameUI.SetFP();
        _view.gameUI.SetExperience();
    }

    /// <summary>
    /// Does nothing when the hero id has no scene object.
    /// </summary>
    public void PlayLevelupEffect(int nHeroId)
    {
        if (!HeroManager.ContainsKey(nHeroId))
            return;

        HeroManager[nHeroId].PlayLevelUpEffect();
    }

    /// <summary>
    /// Writes the level and stat fields directly, plays the effect on the local player and
    /// refreshes the UI, then restores HP to full.
    /// </summary>
    public void CharacterLevelUp(int nLevel, int nStatPoint, int nStatStamina, int nStatStrength, int nStatAgility, int nStatIntelligence)
    {
        Config.instance.SelectedPlayCharacter.Level = nLevel;
        Config.instance.SelectedPlayCharacter.StatPoint = nStatPoint;
        Config.instance.SelectedPlayCharacter.StatStamina = nStatStamina;
        Config.instance.SelectedPlayCharacter.StatStrength = nStatStrength;
        Config.instance.SelectedPlayCharacter.StatAgility = nStatAgility;
        Config.instance.SelectedPlayCharacter.StatIntelligence = nStatIntelligence;

        PlayLevelupEffect(PlayerId);
        _view.gameUI.SetLevel();
        _view.gameUI.SaveCurrentBattlePower();
        _view.gameUI.DisplayBattlePower();
        _view.gameUI.SetBattlePower();
        _view.gameUI.OnUpdateMainQuest();

        // Both Hp and HpBar are set to TotalMaxHp cast to int, so any fractional part is dropped;
        // e.g. 2500.7 becomes 2500.
        Config.instance.SelectedPlayCharacter.Hp = (int)Config.instance.SelectedPlayCharacter.TotalMaxHp;
        Config.instance.SelectedPlayCharacter.HpBar = (int)Config.instance.SelectedPlayCharacter.TotalMaxHp;
        _view.gameUI.SetHP();
    }

    protected void UpdateCollectQuest(int nItemId, int nCnt)
    {
        // The item count is updated only when a main quest exists, is of the Collect type and asks
        // for this same item id.
        if (Config.instance.SelectedPlayCharacter.MainQuest != null && Config.instance.SelectedPlayCharacter.MainQuest.Type == QuestType.Collect && Config.instance.SelectedPlayCharacter.MainQuest.ItemId == nItemId)
        {
            Config.instance.SelectedPlayCharacter.MainQuest.UpdateQuestItem(nItemId, nCnt);
        }
    }

    public void ResetObjects()
    {
        // Dictionaries are cleared before the scene objects are removed. FindObjectsOfType returns
        // active objects only, so inactive ones stay in the scene. Monsters are destroyed, heroes
        // go through RemoveObject and items through Kill.
        MonsterManager.Clear();
        MonsterDataManager.Clear();
        CMonsterObject[] monsterObjects = GameObject.FindObjectsOfType<CMonsterObject>();
        for (int i = 0; i < monsterObjects.Length; i++ )
            GameObject.Destroy(monsterObjects[i].gameObject);

        HeroManager.Clear();
        HeroDataManager.Clear();
        CPlayerObject[] heroObjects = GameObject.FindObjectsOfType<CPlayerObject>();
        for (int i = 0; i < heroObjects.Length; i++ )
            heroObjects[i].RemoveObject();

        ItemManager.Clear();
        ItemObject[] itemObjects = GameObject.FindObjectsOfType<ItemObject>();
        for (int i = 0; i < itemObjects.Length; i++)
            itemObjects[i].Kill();

    }

    protected void ResetInstanceController()
    {
        // Only the static Inst references of these six controllers are cleared; no other state is
        // reset.
        TownController.Inst = null;
        RegionController.Inst = null;
        DungeonController.Inst = null;
        ExpDungeonController.Inst = null;
        GoldDungeonController.Inst = null;
        CursedDockController.Inst = null;
    }


    /// <summary>
    /// Returns null for an unknown id instead of throwing, as FindMonsterData, FindHero and
    /// FindHeroData do for their own dictionaries.
    /// </summary>
    public CMonsterObject FindMonster(long lnInstanceId)
    {
        CMonsterObject monsterObject = null;
        if (MonsterManager.ContainsKey(lnInstanceId))
        {
            monsterObject = MonsterManager[lnInstanceId];
        }

        return monsterObject;
    }

    public Mob FindMonsterData(long lnInstanceId)
    {
        Mob mob = null;
        if (MonsterDataManager.ContainsKey(lnInstanceId))
        {
            mob = MonsterDataManager[lnInstanceId];
        }

        return mob;
    }

    /// <summary>
    /// Removes the instance from both dictionaries without destroying its scene object; missing
    /// keys are ignored.
    /// </summary>
    public virtual void RemoveMonsterManger(int nKillerId, long lnInstanceId)
    {
        if (MonsterManager.ContainsKey(lnInstanceId))
            MonsterManager.Remove(lnInstanceId);

        if (MonsterDataManager.ContainsKey(lnInstanceId))
            MonsterDataManager.Remove(lnInstanceId);
    }

    public CPlayerObject FindHero(int nUserId)
    {
        if (HeroManager.ContainsKey(nUserId))
            return HeroManager[nUserId];
        return null;
    }

    public CPlayerObject FindPlayer()
    {
        // Besides the lookup, this points the static _instance at this controller whenever Inst is
        // something else.
        if (Inst != this)
        {
           _instance = this;
        }
        if (HeroManager.ContainsKey(PlayerId))
            return HeroManager[PlayerId];
        return null;
    }

    public AccountHero FindHeroData(int nAccountheroId)
    {
        AccountHero myAccountHero = null;
        if (HeroDataManager.ContainsKey(nAccountheroId))
        {
            myAccountHero = HeroDataManager[nAccountheroId];
        }

        return myAccountHero;
    }

    public int MonstersCount()
    {
        // Counts scene objects in MonsterManager, not entries in MonsterDataManager.
        return MonsterManager.Count;
    }

    public void UpdateMonsterCount()
    {
        // The dungeon counter is updated only in CursedDock, while OnUpdateMonsterCount
        // subscribers get the count in every location.
        if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.CursedDock)
        {
            _view.gameUI.UpdateDungeonMonsterCount(MonsterManager.Count);
        }

        if (OnUpdateMonsterCount != null)
        {
            OnUpdateMonsterCount(MonsterManager.Count);
        }
    }

    public void Teleport(int nContinentId, Vector3 position, float fRotationY)
    {
        // Teleports are accepted only from Town or Region; monster targets are changed before
        // anything else.
        if (Location != PlayerLocation.Town && Location != PlayerLocation.Region)
            return;

        ChangeMonsterTarget();

        // In both paths the Teleport flag, continent, position and rotation are stored on the
        // selected character. On the same continent a request is sent, and HandleTeleportSameEvent
        // moves the hero once it arrives.
        if (Config.instance.SelectedPlayCharacter.ContinentId == nContinentId)
        {
            Config.instance.SelectedPlayCharacter.Teleport = true;
            Config.instance.SelectedPlayCharacter.TeleportContinentID = nContinentId;
            Config.instance.SelectedPlayCharacter.TeleportPosition = position;
            Config.instance.SelectedPlayCharacter.TeleportRotationY = fRotationY;
            SendTeleportSame(position, fRotationY);
        }
        else
        {
            string strSceneName = string.Empty;
            // Continent 0 loads "Town"; any other id loads "Region_" plus two digits, e.g. 3 gives
            // "Region_03" and 12 gives "Region_12".
            if (nContinentId == 0) // Town
            {
                strSceneName = "Town";
            }
            else // Region
            {
                strSceneName = "Region_" + nContinentId.ToString("00");
            }
            
            Config.instance.SelectedPlayCharacter.Teleport = true;
            Config.instance.SelectedPlayCharacter.TeleportContinentID = nContinentId;
            Config.instance.SelectedPlayCharacter.TeleportPosition = position;
            Config.instance.SelectedPlayCharacter.TeleportRotationY = fRotationY;
            
            // The string form of StartCoroutine looks LoadScene up by name on gameUI and passes
            // the scene name as its single argument.
            _view.gameUI.StartCoroutine("LoadScene", strSceneName);
        }
    }

    public void UpdateNotLoadingUsers(bool value)
    {
        // Arena, FieldOfHonor and both tournament locations ignore the toggle completely,
        // including the toggle button refresh.
        if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.Arena
            || Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.FieldOfHonor
            || Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.TournamentArenaFinal
            || Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.TournamentArenaTrial)
        {
            return;
        }

        var enumerator = HeroManager.GetEnumerator();

        _view.gameUI.UpdateUserLoadingToggleButton();

        // A true value hides every other hero's Skin child and removes its pet. A false value
        // shows the Skin again, re-applies equipment and rebuilds the pet. The local player is
        // skipped.
        while (enumerator.MoveNext())
        {
            var hero = enumerator.Current;
            CPlayerObject playerObject = hero.Value;
            if (playerObject.AccountHeroData.AccountHeroId == PlayerId)
            {
                continue;
            }

            Transform heroTransform = playerObject.transform;
            // Each hero object must have a child named Skin, since Find returns null otherwise.
            heroTransform.Find("Skin").gameObject.SetActive(!value);
            // The ride and the pet are torn down in both cases; when showing, they are rebuilt
            // below from AccountHeroData.
            playerObject.EndRidePet();
            playerObject.RemovePet();
            if (!value)
            {
                AccountHero accountHero = playerObject.AccountHeroData;
                SwitchEquipment switchEquipment = playerObject.GetComponent<SwitchEquipment>();
                // The character index is set from HeroId before each equipped gear is re-applied
                // with its slot, gear id and enchant level.
                switchEquipment.SetCharacterIdx(accountHero.HeroId);
                for (int i = 0; i < accountHero.EquippedGears.Length; i++)
                {
                    switchEquipment.ChangeEquipment(accountHero.EquippedGears[i].equippedGearSlotId, accountHero.EquippedGears[i].gearId, accountHero.EquippedGears[i].enchantLevel);
                }
                // A pet is rebuilt only when a participating pet id is set and the hero is not
                // flying. Riding heroes get the ride pet back, and the others get the following
                // pet.
                if (accountHero.ParticipatePetId != 0 && !accountHero.IsFlying)
                {
                    if (accountHero.IsRiding)
                    {
                        playerObject.UpdateRidePet();
                    }
                    else
                    {
                        playerObject.UpdateParticipatePet();
                    }
                }
            }
        }
    }

    public void UpdateNotLoadingMyPet(bool value)
    {
        // The local player must be registered, because FindPlayer returns null otherwise. A true
        // value ends the ride through playerControl when riding and otherwise removes the pet.
        CPlayerObject playerObject = FindPlayer();
        if (value)
        {
            if (Config.instance.SelectedPlayCharacter.IsRiding)
            {
                playerObject.playerControl.EndRidePet();
            }
            else
            {
                playerObject.RemovePet();
            }
        }
        else
        {
            playerObject.UpdateParticipatePet();
        }
    }

    public void AddHeroData(PDAccountHero hero)
    {
        // Null packets are logged and ignored. An id that is already present keeps its existing
        // AccountHero and is not replaced.
        if(hero == null)
        {
            Debug.LogWarning("PDAccountHero is Null");
            return;
        }

        if(!HeroDataManager.ContainsKey(hero.accountHeroId))
            HeroDataManager.Add(hero.accountHeroId, new AccountHero(hero));
    }

    public void AddMonsterData(PDMonsterInstance monster)
    {
        if(monster == null)
        {
            Debug.LogWarning("PDMonsterInstance is Null");
            return;
        }

        // Repeated instance ids keep their first Mob. m_listMonId records each distinct monster
        // character id once.
        if(!MonsterDataManager.ContainsKey(monster.instanceId))
            MonsterDataManager.Add(monster.instanceId, new Mob(monster));

        if(!m_listMonId.Contains(monster.monsterCharacterId))
            m_listMonId.Add(monster.monsterCharacterId);

    }
    public void AdjustHeroPositionToPortal(CPlayerObject playerObject)
    {
        // Runs only in Region or Town. Flying heroes are not moved and only get UpdateFlying(true,
        // false, true).
        if(Location != PlayerLocation.Region && Location != PlayerLocation.Town)
        {
            Debug.Log(Location);
            return;
        }
        if (playerObject.AccountHeroData.IsFlying)
        {
            Debug.Log("Flying");
            playerObject.UpdateFlying(true, false, true);
            return;
        }

        string sceneName = _view.gameObject.scene.name;
        string[] words = sceneName.Split('_');
        GameObject[] portals = GameObject.FindGameObjectsWithTag("Portal");
        bool isPortalOnNavMesh = false;
        float closetDistance = float.MaxValue;
        int closetIndex = 0;
        if (portals != null)
        {
            // A single pass over the portals both finds the nearest one by straight distance and
            // checks whether any portal has a complete NavMesh path from the hero.
            for (int i = 0; i < portals.Length; i++)
            {
                Vector3 portalLocation = portals[i].transform.position;
                float distance = Vector3.Distance(portalLocation, playerObject.transform.position);
                if(distance < closetDistance)
                {
                    closetDistance = distance;
                    closetIndex = i;
                }
                NavMeshPath path = new NavMeshPath();
                // The area mask sets one bit per named area; e.g. if Walkable were area 0 and
                // Flightable area 3, the mask would be 1 + 8 = 9.
                NavMesh.CalculatePath(playerObject.transform.position, portalLocation, (1 << NavMesh.GetAreaFromName("Walkable")) + (1 << NavMesh.GetAreaFromName("Flightable")), path);
                if(path.status == NavMeshPathStatus.PathComplete)
                {
                    isPortalOnNavMesh = true;
                }
            }

            // If any portal can be reached, the hero stays where it is.
            if(isPortalOnNavMesh) return;
            Vector3 before = playerObject.transform.position;
            Vector3 destination = portals[closetIndex].transform.position;
            // The hero is placed 3 units in front of the nearest portal; forward is normalized so
            // the offset stays 3 units whatever the portal's scale.
            destination += portals[closetIndex].transform.forward.normalized * 3.0f;
            
            playerObject.SetPositionByForce(destination, -1f);

            // The new position is sent to the server only when the object has a playerControl,
            // with the final flag set to true.
            if (playerObject.playerControl != null)
                SendPlayerMovement(playerObject.AccountHeroData.AccountHeroId, playerObject.transform.position, playerObject.transform.eulerAngles.y, true);
        }
    }



}
