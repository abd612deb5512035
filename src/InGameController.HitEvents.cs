/*
 * Handles server-pushed and response events for the in-game scene: interest-area changes, hero and
 * monster hits, reflected damage, HP restoration, experience, kill tallies, same-map teleport,
 * drops and pet riding. The handlers keep keyed registries in step by instance id, with
 * HeroManager, MonsterManager and ItemManager holding scene objects and HeroDataManager and
 * MonsterDataManager holding data. Either kind can exist without the other, so each is checked
 * separately. A basic hit from a hero that is both known and spawned is held on that hero's
 * object, and the previously held hit is resolved when the next arrives. Non-melee skill hits are
 * queued on the attacker's lists, and hits from attackers that are not present are resolved at
 * once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RTLService;
using ClientCommon;
using ClientCommon.PacketData;
using System.Linq;
using PD = ClientCommon.PacketData;

public partial class InGameController : ViewController
{
    #region 시스템 이벤트(WS)

    //관심대상이 변경 되었을 때
    public void ReceiveInterestTargetChagneEvent
        (PDAccountHero[] addedAccountHeroes, PDDropObject[] addedDropObjects, PDMonsterInstance[] addedMonsters, int[] removedAccountHeroes, long[] removedDropObjects, long[] removedMonsters)
    {
        Debug.Log("====================================================================================");
        // Reading Length here requires the added-hero, added-monster and both removed arrays to be
        // non-null.
        Debug.Log("Change Interest Target :: " + "addedAccountHeroes :: " + addedAccountHeroes.Length + " addedMonsters :: " + addedMonsters.Length + " removedAccountHeroes :: " + removedAccountHeroes.Length + " removedMonsters :: " + removedMonsters.Length);


        //추가된 사람 처리
        //삭제된 사람 처리

        {
            // Removals run before additions, so an id that appears in both a removed and an added
            // array ends up freshly registered rather than deleted.
            int i = 0;
            if (removedAccountHeroes.Length > 0)
            {
                for (i = 0; i < removedAccountHeroes.Length; i++)
                {
                    // The scene object and the data entry are cleared independently, so a hero
                    // known only as data is still dropped.
                    if (HeroManager.ContainsKey(removedAccountHeroes[i]))
                    {
                        // The object is told to remove itself before its registry entry goes,
                        // because after Remove there is no handle left to reach it.
                        HeroManager[removedAccountHeroes[i]].RemoveObject();
                        HeroManager.Remove(removedAccountHeroes[i]);
                    }

                    if (HeroDataManager.ContainsKey(removedAccountHeroes[i]))
                    {
                        HeroDataManager.Remove(removedAccountHeroes[i]);
                    }
                }
            }

            if (removedMonsters.Length > 0)
            {
                for (i = 0; i < removedMonsters.Length; i++)
                {
                    if (MonsterManager.ContainsKey(removedMonsters[i]))
                    {
                        // A departing monster loses its GameObject, its map marker, its data entry
                        // and any CreateMonsterList entry, each checked on its own.
                        GameObject.Destroy(MonsterManager[removedMonsters[i]].gameObject);
                        MonsterManager.Remove(removedMonsters[i]);
                        _view.gameUI.RemoveMonsterOnMap(removedMonsters[i]);
                    }

                    if (MonsterDataManager.ContainsKey(removedMonsters[i]))
                    {
                        MonsterDataManager.Remove(removedMonsters[i]);
                    }

                    // CreateMonsterList is a list, so Remove takes out only the first matching id.
                    if (CreateMonsterList.Contains(removedMonsters[i]))
                        CreateMonsterList.Remove(removedMonsters[i]);
                }
            }

            if (removedDropObjects.Length > 0)
            {
                for (i = 0; i < removedDropObjects.Length; i++)
                {
                    if (ItemManager.ContainsKey(removedDropObjects[i]))
                    {
                        // Drop objects are killed and unregistered, and the id is also taken out
                        // of AcquiredItemManager.
                        ItemManager[removedDropObjects[i]].Kill();
                        ItemManager.Remove(removedDropObjects[i]);
                    }

                    if (AcquiredItemManager.Contains(removedDropObjects[i]))
                    {
                        AcquiredItemManager.Remove(removedDropObjects[i]);
                    }
                }
            }
        }


        {
            int i = 0;
            // Only hero and monster data are registered here; building their scene objects is left
            // to the coroutine started below, which receives the same arrays.
            if (addedAccountHeroes != null && addedAccountHeroes.Length > 0)
            {
                for (i = 0; i < addedAccountHeroes.Length; i++)
                {
                    AddHeroData(addedAccountHeroes[i]);
                }
            }

            if (addedMonsters != null && addedMonsters.Length > 0)
            {
                for (i = 0; i < addedMonsters.Length; i++)
                {
                    AddMonsterData(addedMonsters[i]);
                }
            }
        }

        // Object creation runs as a coroutine on the view, so spawning completes over later
        // frames. Added drop objects are handled only through this call.
        _view.StartCoroutine(_view.CreateObjectsCoroutine(null, addedAccountHeroes, addedMonsters, addedDropObjects));
    }

    /// <summary>
    /// Creates one drop item per frame by yielding null after each, so five drops are created over
    /// five consecutive frames.
    /// </summary>
    IEnumerator CreateDropItemCoroutine(PDDropObject[] addedDropObjects)
    {
        for (int i = 0; i < addedDropObjects.Length; i++)
        {
            CreateDropItem(addedDropObjects[i]);
            yield return null;
        }
    }

    //캐릭터 히트 이벤트 처리
    public virtual void ReceiveHeroHitEvent(ClientCommon.ServerEventBody.SEBHeroHitEventBody body)
    {
        // The last known HP is cached before branching, so both the death path and the hit path
        // see the new value.
        if (HeroManager.ContainsKey(body.accountHeroId))
        {
            HeroManager[body.accountHeroId].m_nLastHP = body.hp;
            
        }

        // Death path: it shows damage text for the local player, runs PlayerDeadProcess, replays
        // the killing monster's front queued action and clears the hero from every monster's
        // attack bookkeeping. It then returns early, so no hit result or abnormal state is
        // processed for a lethal hit.
        if (body.hp <= 0)
        {
            // Damage text appears only when the local player took the lethal hit with damage above
            // zero; a damage of 0 shows nothing.
            if (body.accountHeroId == PlayerId && body.hitResult.damage > 0)
            {
                if (HeroManager.ContainsKey(body.accountHeroId))
                {
                    CPlayerObject player = HeroManager[body.accountHeroId];
                    _view.gameUI.PlayerDisplayHUDText(player.transform.position, "ATTACKED", body.hitResult.damage.ToString());
                }
            }

            PlayerDeadProcess(body);

            //맞은 객체가 나일경우
            if (body.accountHeroId == PlayerId && body.hitResult.attacker is PD.PDMonsterAttacker)
            {
                PD.PDMonsterAttacker attacker = (body.hitResult.attacker as PD.PDMonsterAttacker);
                if (MonsterManager.ContainsKey(attacker.monsterInstanceId))
                {
                    CMonsterObject stMonData = MonsterManager[attacker.monsterInstanceId];
                    // Only the head of AttackInfoQueue is replayed. An m_nAttackNo of -1 marks a
                    // skill entry, which is played from its skill id and target position instead
                    // of an attack number.
                    if(stMonData.AttackInfoQueue.Count > 0)                    
                    {
                        if (stMonData.AttackInfoQueue[0].m_nAttackNo != -1)
                        {
                            stMonData.UpdateAttack(stMonData.AttackInfoQueue[0].m_nAttackNo, stMonData.AttackInfoQueue[0].m_fRotateY);
                        }
                        else
                        {
                            stMonData.UpdateSkill(stMonData.AttackInfoQueue[0].m_fRotateY, stMonData.AttackInfoQueue[0].m_nSkillID, stMonData.AttackInfoQueue[0].m_vecTargetPosition);
                        }
                    }                    
                }
            }
            // Every monster is told to drop attack info aimed at the dead hero, whether or not it
            // was the killer.
            foreach(KeyValuePair<long, CMonsterObject> stMonKey in MonsterManager)
            {                
                stMonKey.Value.RemoveAttackInfoUserId(body.accountHeroId);               
            }     
            return;
        }

        // An abnormal state is applied only when both the skill id and the abnormal state id are
        // nonzero. The skill id must be present in HeroSkillList because the found entry is
        // dereferenced, and listed effects are removed before the new state is added.
        if (body.hitResult.skillId != 0 && body.hitResult.abnormalStateId != 0)
        {
            AbnormalState stAbnormalState = Config.instance.HeroSkillList.Find(a => a.HeroSkillId == body.hitResult.skillId).AbnormalState;
            if (HeroManager.ContainsKey(body.accountHeroId))
            {
                for (int i = 0; i < body.hitResult.removedAbnormalStateEffects.Length; i++)
                {
                    HeroManager[body.accountHeroId].RemoveAbnormalState(body.hitResult.removedAbnormalStateEffects[i]);
                }
                HeroManager[body.accountHeroId].AddAbnormalState(stAbnormalState, body.hitResult.abnormalStateInstanceId, body.hitResult.skillLevel, body.hitResult.skillId);
            }
        }

        // A skill id of 0 marks a basic attack; any other value takes the skill branch further
        // down.
        if (body.hitResult.skillId == 0)
        {
            if (body.hitResult.attacker is PD.PDHeroAttacker)
            {
                PD.PDHeroAttacker attacker = (body.hitResult.attacker as PD.PDHeroAttacker);
                // For a hero attacker with both data and a spawned object, hits are resolved one
                // behind. For example, with hits A then B, A is stored, then B arrives, A is
                // handled and B is stored in its place.
                if (HeroDataManager.ContainsKey(attacker.accountHeroId))
                {
                    if (HeroManager.ContainsKey(attacker.accountHeroId))
                    {
                        if (HeroManager[attacker.accountHeroId].AttackReceiveHeroHitBody == null)
                        {
                            HeroManager[attacker.accountHeroId].AttackReceiveHeroHitBody = body;
                        }
                        else
                        {
                            HandlePlayerHitResult(HeroManager[attacker.accountHeroId].AttackReceiveHeroHitBody);
                            HeroManager[attacker.accountHeroId].AttackReceiveHeroHitBody = body;
                        }
                    }
                    else
                    {
                        // The attacker has data but no scene object, so there is no attack to sync
                        // with and the hit is resolved immediately.
                        HandlePlayerHitResult(body);
                    }
                }
                else
                {
                    HandlePlayerHitResult(body);
                }
            }
            else
            {
                // Any attacker that is not a hero is cast to PDMonsterAttacker and its instance id
                // is read, so it must be that type.
                PD.PDMonsterAttacker monsterAttacker = (body.hitResult.attacker as PD.PDMonsterAttacker);
                if (MonsterDataManager.ContainsKey(monsterAttacker.monsterInstanceId))
                {
                    if (MonsterManager.ContainsKey(monsterAttacker.monsterInstanceId))
                    {
                        // A spawned monster attacker queues the basic hit on itself with false,
                        // while projectile skill hits further down pass true.
                        MonsterManager[monsterAttacker.monsterInstanceId].AddAttackHitResult(body, false);
                    }
                    else
                    {
                        HandlePlayerHitResult(body);
                    }
                }
                else
                {
                    HandlePlayerHitResult(body);
                }
            }
        }
        else
        {
            if (body.hitResult.attacker is PD.PDHeroAttacker)
            {
                int skillInstanceId = body.hitResult.skillInstanceId;
                {
                    PD.PDHeroAttacker attacker = (body.hitResult.attacker as PD.PDHeroAttacker);
                    HeroSkill skill = Config.instance.HeroSkillList.Find(a => a.HeroSkillId == body.hitResult.skillId);
                    // A melee hero skill is resolved at once, but only when its damage is nonzero;
                    // a zero-damage melee hit is skipped. Other skill types, or a skill id not
                    // found, are queued on a spawned attacker's SkillReceivedPlayerBodyList or
                    // resolved immediately when the attacker is absent.
                    if (skill != null && skill.SkillType == (int)ObjectSkillType.Melee)
                    {
                        if (body.hitResult.damage != 0)
                        {
                            HandlePlayerHitResult(body);
                        }
                    }
                    else if (HeroManager.ContainsKey(attacker.accountHeroId))
                    {
                        HeroManager[attacker.accountHeroId].SkillReceivedPlayerBodyList.Add(body);
                    }
                    else
                    {
                        HandlePlayerHitResult(body);
                    }
                }
            }
            else
            {
                PD.PDMonsterAttacker monsterAttacker = (body.hitResult.attacker as PD.PDMonsterAttacker);
                if (MonsterManager.ContainsKey(monsterAttacker.monsterInstanceId))
                {
                    // The monster's skill type comes from the monster table, keyed by the spawned
                    // object's MobData id. Melee resolves now and projectile queues on the
                    // monster; any other type, or an attacker not in MonsterManager, leaves the
                    // hit unprocessed here.
                    Monster monster = Config.instance.MonsterList.Find(ml => ml.MonsterId == MonsterManager[monsterAttacker.monsterInstanceId].MobData.MonsterId);
                    if (monster.MonsterSkill.SkillType == (int)ObjectSkillType.Melee)
                    {
                        HandlePlayerHitResult(body);
                    }
                    else if (monster.MonsterSkill.SkillType == (int)ObjectSkillType.Projectile)
                    {
                        MonsterManager[monsterAttacker.monsterInstanceId].AddAttackHitResult(body, true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The data entry and the scene object are removed independently, so either may already be
    /// missing.
    /// </summary>
    public void ReceiveMonsterExitEvent(long lnMonsterInstanceID)
    {
        if (MonsterDataManager.ContainsKey(lnMonsterInstanceID))
        {
            MonsterDataManager.Remove(lnMonsterInstanceID);
        }
        if (MonsterManager.ContainsKey(lnMonsterInstanceID))
        {
            GameObject.Destroy(MonsterManager[lnMonsterInstanceID].gameObject);
            MonsterManager.Remove(lnMonsterInstanceID);
            _view.gameUI.RemoveMonsterOnMap(lnMonsterInstanceID);
        }
    }

    //몬스터가 캐릭터에게 공격 했을때 몬스터 히트 이벤트 처리
    public virtual void ReceiveMonsterHitEvent(ClientCommon.ServerEventBody.SEBMonsterHitEventBody body)
    {
        // These checks only log; execution continues past them.
        if (_view == null)
        {
            Debug.LogError("ReceiveMonsterHitEvent _view NULL ");
        }
        if (body == null)
        {
            Debug.LogError("ReceiveMonsterHitEvent body NULL");
        }
        if (body.hitResult == null)
        {
            Debug.LogError("ReceiveMonsterHitEvent body.hitResult NULL");
        }
        if (body.hitResult.attacker == null)
        {
            Debug.LogError("ReceiveMonsterHitEvent body.hitResult.attacker NULL");
        }


        if (MonsterManager.ContainsKey(body.monsterInstanceId))
        {
            // The last HP is cached on the spawned monster before any other handling.
            MonsterManager[body.monsterInstanceId].m_nLastHP = body.hp;
        }
        
		// Removal runs as a view coroutine given the attacker cast to PDHeroAttacker, so a lethal
		// hit must come from a hero. The hit processing below still runs for the same event.
		if (body.hp <= 0)
		{
            _view.StartCoroutine(_view.RemoveObject((body.hitResult.attacker as PD.PDHeroAttacker).accountHeroId, body.monsterInstanceId));
		}
        

        // A monster gets an abnormal state only when the skill id and abnormal state id are
        // nonzero and the monster is spawned; the state definition is taken from HeroSkillList.
        if (body.hitResult.skillId != 0)
        {
            if (MonsterManager.ContainsKey(body.monsterInstanceId))
            {
                CMonsterObject monster = MonsterManager[body.monsterInstanceId];
                if (body.hitResult.abnormalStateId != 0)
                {
                    AbnormalState stAbnormalState = Config.instance.HeroSkillList.Find(a => a.HeroSkillId == body.hitResult.skillId).AbnormalState;
                    if (MonsterManager.ContainsKey(body.monsterInstanceId))
                    {
                        for (int i = 0; i < body.hitResult.removedAbnormalStateEffects.Length; i++)
                        {
                            MonsterManager[body.monsterInstanceId].RemoveAbnormalState(body.hitResult.removedAbnormalStateEffects[i]);
                        }
                        MonsterManager[body.monsterInstanceId].AddAbnormalState(stAbnormalState, body.hitResult.abnormalStateInstanceId, body.hitResult.skillLevel, body.hitResult.skillId);
                    }
                }
            }
        }

        // The same one-behind holding scheme as for hero hits applies, using AttackReceiveBody and
        // HandleMonsterHitResult. The attacker is always read as a hero here.
        if (body.hitResult.skillId == 0)
        {
            PD.PDHeroAttacker attacker = (body.hitResult.attacker as PD.PDHeroAttacker);
            if (HeroDataManager.ContainsKey(attacker.accountHeroId))
            {
                if (HeroManager.ContainsKey(attacker.accountHeroId))
                {   
                    if (HeroManager[attacker.accountHeroId].AttackReceiveBody == null)
                    {
                        HeroManager[attacker.accountHeroId].AttackReceiveBody = body;
                    }
                    else
                    {
                        HandleMonsterHitResult(HeroManager[attacker.accountHeroId].AttackReceiveBody);
                        HeroManager[attacker.accountHeroId].AttackReceiveBody = body;
                    }
                }
                else
                {
                    HandleMonsterHitResult(body);
                }
            }
            else
            {
                HandleMonsterHitResult(body);
            }
        }
        else
        {
            PD.PDHeroAttacker attacker = (body.hitResult.attacker as PD.PDHeroAttacker);
            if (HeroDataManager.ContainsKey(attacker.accountHeroId))
            {
                if (HeroManager.ContainsKey(attacker.accountHeroId))
                {
                    // For a spawned attacker, melee skills are resolved immediately and all other
                    // types are queued on SkillReceivedBodyList. The skill must exist in
                    // HeroSkillList, because its type is read without a null check.
                    HeroSkill skill = Config.instance.HeroSkillList.Find(a => a.HeroSkillId == body.hitResult.skillId);
                    if (skill.SkillType == (int)ObjectSkillType.Melee)
                    {
                        HandleMonsterSkillHitResult(body);
                    }
                    else
                    {
                        HeroManager[attacker.accountHeroId].SkillReceivedBodyList.Add(body);
                    }
                }
                else
                {
                    HandleMonsterSkillHitResult(body);
                }
            }
            else
            {
                HandleMonsterSkillHitResult(body);
            }
        }
    }

    /// <summary>
    /// Stores the new total experience, toasts the gained amount through a localized format string
    /// and refreshes the bar. A level-up runs only when the reported level differs from the cached
    /// one.
    /// </summary>
    public void ReceivePlayerExpAcquisitionEvent(ClientCommon.ServerEventBody.SEBExpAcquisitionEventBody body)
    {
        Config.instance.SelectedPlayCharacter.Experience = body.exp;
        _view.gameUI.DisplayToastMessage(string.Format(Config.instance.Dic["A02_TXT_021"], body.acquiredExp), ToastType.EXP);
        _view.gameUI.SetExperience();
        if (body.level != Config.instance.SelectedPlayCharacter.Level)
        {
            CharacterLevelUp(body.level, body.statPoint, body.statStamina, body.statStrength, body.statAgility, body.statIntelligence);
        }
    }

    /// <summary>
    /// Advances the main quest if one is active, then the daily quest round, and refreshes quest
    /// UI. Boss and normal kills go to separate counters, and the daily kill count is increased for
    /// every kill.
    /// </summary>
    public virtual void ReceivePlayerMonsterKillEvent(ClientCommon.ServerEventBody.SEBMonsterKillEventBody body)
    {
        if (Config.instance.SelectedPlayCharacter.MainQuest != null)
        {
            Config.instance.SelectedPlayCharacter.MainQuest.UpdateQuestMonster(body.monsterId);
        }

        Config.instance.SelectedPlayCharacter.UpdateDailyQuestRound(body.date, body.monsterId);
        _view.gameUI.UpdateDailyQuest();
        _view.gameUI.UpdateSupressionQuest();

        if(body.isBoss == true)
        {
            Config.instance.SelectedPlayCharacter.AddBossMonsterKillCount();
        }
        else
        {
            Config.instance.SelectedPlayCharacter.AddMonsterkillCount();
        }
        Config.instance.SelectedPlayCharacter.AddDailyMonsterKillCount();
    }

    /// <summary>
    /// A party member's kill advances quests only; no kill counters change, and the daily round
    /// update is made without a date.
    /// </summary>
    public virtual void ReceivePartyMemberMonsterKillEvent(ClientCommon.ServerEventBody.SEBPartyMemberMonsterKillEventBody body)
    {
        if (Config.instance.SelectedPlayCharacter.MainQuest != null)
        {
            Config.instance.SelectedPlayCharacter.MainQuest.UpdateQuestMonster(body.monsterid);
        }

        Config.instance.SelectedPlayCharacter.UpdateDailyQuestRound(body.monsterid);
        _view.gameUI.UpdateDailyQuest();
        _view.gameUI.UpdateSupressionQuest();
    }

    //버프 리액션 데미지 이벤트
    public void ReceiveHeroReflectionHitEvent(ClientCommon.ServerEventBody.SEBHeroReflectionDamageHitEventBody body)
    {
        // The cached HP is updated only for a registered hero, but the local-player branch below
        // indexes HeroManager directly, so the player must be registered.
        if (HeroManager.ContainsKey(body.accountHeroId))
        {
            HeroManager[body.accountHeroId].m_nLastHP = body.hp;
        }
        if (body.accountHeroId == PlayerId)
        {
            CPlayerObject CObj = HeroManager[body.accountHeroId];
            _view.gameUI.PlayerDisplayHUDText(CObj.transform.position, "ATTACKED", body.damage.ToString());
            ((InGame)Inst.ControlledView).PlayCommonEffect("mflyff_PlayerHitDefault", CObj.transform.position + Vector3.up);

            // On death, HP and bar are zeroed and riding is ended in both the character data and
            // the scene object. The UI is refreshed before the object is marked dead, its sound
            // played and its effects removed.
            if (body.hp <= 0)
            {
                Config.instance.SelectedPlayCharacter.Hp = 0;
                Config.instance.SelectedPlayCharacter.HpBar = 0;
                Config.instance.SelectedPlayCharacter.IsRiding = false;
                Config.instance.SelectedPlayCharacter.MyAccountHero.UpdateRiding(false);
                FindPlayer().AccountHeroData.UpdateRiding(false);
                FindPlayer().EndRidePet();
                _view.gameUI.UpdateRidePetButton(false);
                _view.gameUI.SetHP();

                CObj.GetComponent<PlayerControl>().Dead = true;
                CObj.PlayDeadSound();
                CObj.Dead = true;
                CObj.RemoveEffect();

                string attackerName = string.Empty;

                // A hero killer's name is passed through RTL.Convert for display. In PvP locations
                // the killer's streak goes up and every tenth kill announces system message 39, so
                // a streak going from 19 to 20 announces and one going from 20 to 21 does not; the
                // victim's streak resets to 0.
                if (body.killer.type == (int)EKiller.Player)
                {
                    PD.PDHeroKiller stPDAttacker = (body.killer as PD.PDHeroKiller);
                    attackerName = RTL.Convert(stPDAttacker.name, RTL.NumberFormat.Arabic, false);
                    // The killer is indexed directly in HeroManager, so it must be registered.
                    // Both location groups run the same streak logic.
                    if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.Arena || Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.TeamBattleField || Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.GuildBattleField)
                    {
                        CPlayerObject killerObject = HeroManager[stPDAttacker.accountHeroId];
                        killerObject.ContinuousKillCount++;
                        if (killerObject.ContinuousKillCount % 10 == 0)
                        {
                            SystemMessage systemMessageTable = Config.instance.SystemMessageList.Find(id => id.MessageId == 39);
                            if (systemMessageTable != null)
                            {
                                _view.gameUI.EventSystemMessage(string.Format(systemMessageTable.Description, RTL.Convert(stPDAttacker.name, RTL.NumberFormat.Arabic, false), killerObject.ContinuousKillCount));
                            }
                        }
                        CObj.ContinuousKillCount = 0;
                    }
                    else if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.TournamentArenaTrial || Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.TournamentArenaFinal)
                    {
                        CPlayerObject killerObject = HeroManager[stPDAttacker.accountHeroId];
                        killerObject.ContinuousKillCount++;
                        if (killerObject.ContinuousKillCount % 10 == 0)
                        {
                            SystemMessage systemMessageTable = Config.instance.SystemMessageList.Find(id => id.MessageId == 39);
                            if (systemMessageTable != null)
                            {
                                _view.gameUI.EventSystemMessage(string.Format(systemMessageTable.Description, RTL.Convert(stPDAttacker.name, RTL.NumberFormat.Arabic, false), killerObject.ContinuousKillCount));
                            }
                        }
                        CObj.ContinuousKillCount = 0;
                    }
                }
                else
                {
                    // A monster killer's name comes from the spawned monster's MobData; if the
                    // monster is not spawned the name stays empty.
                    PD.PDMonsterKiller stPDAttacker = (body.killer as PD.PDMonsterKiller);
                    if (stPDAttacker != null)
                    {
                        if (MonsterManager.ContainsKey(stPDAttacker.instanceId))
                        {
                            attackerName = MonsterManager[stPDAttacker.instanceId].MobData.Name;
                        }
                    }
                }
                // The "Dead" tag is set before the popup opens with the killer's name.
                CObj.tag = "Dead";
                _view.gameUI.OpenDeadPopup(attackerName);
            }
            else
            {
                // A survivor stores the exact HP, while the bar is reduced by hpDamage; for
                // example, a bar of 500 with hpDamage 120 becomes 380.
                Config.instance.SelectedPlayCharacter.Hp = body.hp;
                Config.instance.SelectedPlayCharacter.HpBar -= body.hpDamage;
                _view.gameUI.SetHP();

                CObj.AddDamage(0, 0, 0);
            }
        }
        else
        {
            // Another hero hit by reflected damage gets the hit effect. Damage text appears only
            // when the local player is the attacker.
            if (HeroManager.ContainsKey(body.accountHeroId))
            {
                CPlayerObject monsterObject = HeroManager[body.accountHeroId];
                ((InGame)Inst.ControlledView).PlayCommonEffect("mflyff_PlayerHitDefault", monsterObject.transform.position + Vector3.up);

                if (body.attacker.type == (int)EKiller.Player)
                {
                    // The attacker is compared by type code and then cast to PDHeroAttacker to
                    // read its id.
                    if ((body.attacker as PD.PDHeroAttacker).accountHeroId == PlayerId)
                    {                        
                        _view.gameUI.DisplayHUDText(monsterObject.transform.position, "ATTACK", body.damage.ToString());
                    }
                }

                // A lethal hit on another hero ends its riding, plays the dead sound, sets the
                // animator's "dead" flag and tags it "Dead". In GouthanMine it also calls
                // SleepCollect.
                if (body.hp <= 0)
                {
                    monsterObject.EndRidePet();
                    
                    monsterObject.PlayDeadSound();

                    monsterObject.Dead = true;
                    monsterObject.GetComponent<Animator>().SetBool("dead", true);
                   
                    monsterObject.tag = "Dead";
                    monsterObject.RemoveEffect();

                    if(Location == PlayerLocation.GouthanMine)
                    {
                        monsterObject.SleepCollect();
                    }

                    // Streak handling mirrors the local-player path, but here the victim is the
                    // other hero whose streak resets.
                    if (body.killer.type == (int)EKiller.Player)
                    {
                        PD.PDHeroKiller stPDAttacker = (body.killer as PD.PDHeroKiller);
                        if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.Arena || Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.TeamBattleField || Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.GuildBattleField)
                        {
                            CPlayerObject CObj =  HeroManager[stPDAttacker.accountHeroId];
                            CObj.ContinuousKillCount++;
                            if (CObj.ContinuousKillCount % 10 == 0)
                            {
                                SystemMessage systemMessageTable = Config.instance.SystemMessageList.Find(id => id.MessageId == 39);
                                if (systemMessageTable != null)
                                {
                                    _view.gameUI.EventSystemMessage(string.Format(systemMessageTable.Description, RTL.Convert(stPDAttacker.name, RTL.NumberFormat.Arabic, false), CObj.ContinuousKillCount));
                                }
                            }

                            monsterObject.ContinuousKillCount = 0;
                        }
                        else if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.TournamentArenaTrial || Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.TournamentArenaFinal)
                        {
                            CPlayerObject CObj = HeroManager[stPDAttacker.accountHeroId];
                            CObj.ContinuousKillCount++;
                            if (CObj.ContinuousKillCount % 10 == 0)
                            {                                    
                                SystemMessage systemMessageTable = Config.instance.SystemMessageList.Find(id => id.MessageId == 39);
                                if (systemMessageTable != null)
                                {
                                    _view.gameUI.EventSystemMessage(string.Format(systemMessageTable.Description, RTL.Convert(stPDAttacker.name, RTL.NumberFormat.Arabic, false), CObj.ContinuousKillCount));
                                }
                            }

                            monsterObject.ContinuousKillCount = 0;
                        }
                        // The OnPlayerKillUser callback fires only when the local player is the
                        // killer and a handler is attached.
                        if ((body.killer as PD.PDHeroKiller).accountHeroId == PlayerId)
                        {
                            if (OnPlayerKillUser != null)
                            {
                                Debug.Log("플레이어 킬");
                                OnPlayerKillUser();
                            }
                        }
                    }
                }
                else
                {
                    monsterObject.AddDamage(0, 0, 0);
                }
            }
            // HP bookkeeping runs whether or not the hero is spawned. In FieldOfHonor the spawned
            // object's data is updated; elsewhere the HeroDataManager entry is updated, and both
            // target HP displays refresh for anyone but the local player.
            if (_location == PlayerLocation.FieldOfHonor)
            {
                if (HeroManager.ContainsKey(body.accountHeroId))
                {
                    CPlayerObject player = HeroManager[body.accountHeroId];
                    player.AccountHeroData.UpdateHeroHP(body.hp);
                    player.AccountHeroData.HpBar -= body.hpDamage;

                    _view.gameUI.UpdateTargetHp(body.accountHeroId, 0, player.AccountHeroData.TotalLevel, player.AccountHeroData.HpBar, player.AccountHeroData.MaxHp);
                }
            }
            else
            {
                if (HeroDataManager.ContainsKey(body.accountHeroId))
                {
                    HeroDataManager[body.accountHeroId].UpdateHeroHP(body.hp);
                    HeroDataManager[body.accountHeroId].HpBar -= body.hpDamage;
                    
                    if (body.accountHeroId != PlayerId)
                    {
                        _view.gameUI.UpdateTargetHp(body.accountHeroId, 0, HeroDataManager[body.accountHeroId].TotalLevel, HeroDataManager[body.accountHeroId].HpBar, HeroDataManager[body.accountHeroId].MaxHp);
                        _view.gameUI.UpdateTargetPlayerHp(HeroDataManager[body.accountHeroId].TotalLevel, HeroDataManager[body.accountHeroId].HpBar, HeroDataManager[body.accountHeroId].MaxHp);
                    }
                }
            }
        }
    }

    //몬스터 버프 리액션 데미지 이벤트
    public virtual void ReceiveMonsterReflectionHitEvent(ClientCommon.ServerEventBody.SEBMonsterReflectionDamageHitEventBody body)
    {
        // The attacker is read as a hero. When it is the local player, damage text is shown, and
        // the monster's data HP changes only if that monster is the player's current target;
        // otherwise the data changes and the generic target HP display updates.
        if (MonsterManager.ContainsKey(body.monsterInstanceId))
        {
            MonsterManager[body.monsterInstanceId].m_nLastHP = body.hp;
            PD.PDHeroAttacker heroAttacker = (body.attacker as PD.PDHeroAttacker);
            if (heroAttacker.accountHeroId == PlayerId)
            {
                _view.gameUI.DisplayHUDText(MonsterManager[body.monsterInstanceId].transform.position, "ATTACK", body.damage.ToString());
                if (FindPlayer().playerControl.Target != null && FindPlayer().playerControl.TargetInstanceId == body.monsterInstanceId)
                {
                    MonsterDataManager[body.monsterInstanceId].UpdateHp(body.hp);
                    MonsterDataManager[body.monsterInstanceId].HpBar -= body.hpDamage;
                    // The first argument tells the target bar whether the monster died, so it is
                    // true for an hp of 0 or below.
                    FindPlayer().playerControl.UpdateTargetHpBar((body.hp <= 0), MonsterDataManager[body.monsterInstanceId].HpBar, body.monsterInstanceId);
                }
            }
            else
            {
                MonsterDataManager[body.monsterInstanceId].UpdateHp(body.hp);
                MonsterDataManager[body.monsterInstanceId].HpBar -= body.hpDamage;
                _view.gameUI.UpdateTargetHp(0, body.monsterInstanceId, MonsterDataManager[body.monsterInstanceId].Level, MonsterDataManager[body.monsterInstanceId].HpBar, MonsterDataManager[body.monsterInstanceId].MaxHP);
            }
        }
        // On death the spawned monster plays its sound and removes itself, then
        // RemoveMonsterManger gets the killing hero's id. The map marker removal and monster count
        // update run even when the monster was not spawned.
        if (body.hp <= 0)
        {
            if (MonsterManager.ContainsKey(body.monsterInstanceId))
            {
                MonsterManager[body.monsterInstanceId].PlayDeadSound();
                MonsterManager[body.monsterInstanceId].RemoveObject();

                RemoveMonsterManger(((PD.PDHeroAttacker)body.attacker).accountHeroId, body.monsterInstanceId);
            }

            if (MonsterDataManager.ContainsKey(body.monsterInstanceId))
            {
                MonsterDataManager.Remove(body.monsterInstanceId);
            }

            _view.gameUI.RemoveMonsterOnMap(body.monsterInstanceId);
            
            UpdateMonsterCount();
        }
    }

    //몬스터 체력 회복 이벤트
    public void ReceiveMonsterHPRestorationEvent(long lnMonsterInstanceId, int nHp, int nRestoredHP)
    {
        // UpdateHp receives the absolute HP, while HpBar is raised by the restored amount; for
        // example, a bar of 300 with 50 restored becomes 350.
        if (MonsterManager.ContainsKey(lnMonsterInstanceId))
        {
            MonsterManager[lnMonsterInstanceId].m_nLastHP = nHp;
        }
        if (MonsterDataManager.ContainsKey(lnMonsterInstanceId))
        {
            MonsterDataManager[lnMonsterInstanceId].UpdateHp(nHp);
            MonsterDataManager[lnMonsterInstanceId].HpBar += nRestoredHP;
            _view.gameUI.UpdateTargetHp(0, lnMonsterInstanceId, MonsterDataManager[lnMonsterInstanceId].Level, MonsterDataManager[lnMonsterInstanceId].HpBar, MonsterDataManager[lnMonsterInstanceId].MaxHP);
        }
    }

    //텔레포트 처리
    public void ReceiveTeleportSame(ClientCommon.CommandBody.TeleportSameResponseBody body)
    {       
        // Teleport within the same map: the player is forced to the stored teleport position, its
        // data and pet follow, and then the response's interest changes are applied for the new
        // surroundings.
        CPlayerObject player = FindPlayer();
        UnityEngine.AI.NavMeshAgent navMeshAgent = player.GetComponent<UnityEngine.AI.NavMeshAgent>();

        player.SetPositionByForce(Config.instance.SelectedPlayCharacter.TeleportPosition);
        HeroDataManager[PlayerId].UpdatePosition(Config.instance.SelectedPlayCharacter.TeleportPosition);
        player.UpdatePetPosition();

        ReceiveInterestTargetChagneEvent(body.addedAccountHeroes, body.addedDropObjects, body.addedMonsters, body.removedAccountHeroes, body.removedDropObjects, body.removedMonsters);
        // IsTeleport is set only when the auto-battle base setting is on. Teleport is cleared and
        // the loading display is closed in every case.
        if (Config.instance.GameConfig.AutoBattleBaseSetting)
        {
            Config.instance.SelectedPlayCharacter.IsTeleport = true;
        }
        Config.instance.SelectedPlayCharacter.Teleport = false;
        _view.gameUI.EndLoadingDisplay();
    }

    public void ReceiveMonsterDrop(ClientCommon.ServerEventBody.SEBMonsterDropEventBody body)
    {
        // Drop creation is handed to the view together with the monster instance id.
        _view.CreateDelayedDrop(body.dropObject, body.monsterInstanceId);
    }    

    /// <summary>
    /// Riding flags and the button are set first. When the "NotLoadingMyPetId" preference is 1 the
    /// pet is created asynchronously in the riding state; otherwise the existing pet is switched to
    /// riding, the riding sequence is cleared and the ride speed is applied.
    /// </summary>
    public void ReceiveRidePet(ClientCommon.CommandBody.RidePetResponseBody body)
    {
        _view.gameUI.UpdateRidePetButton(true);
        Config.instance.SelectedPlayCharacter.MyAccountHero.UpdateRiding(true);
        Config.instance.SelectedPlayCharacter.IsRiding = true;
        CPlayerObject player = FindPlayer();
        player.AccountHeroData.UpdateRiding(true);

        if (PlayerPrefs.GetInt("NotLoadingMyPetId", 0) == 1)
        {
            _view.StartCoroutine(player.CreatePetAsync(player.AccountHeroData.ParticipatePetId, (int)PetState.RIDING));
        }
        else
        {
            player.UpdateRidePet();
            player.playerControl.IsRidingSequence = false;
            player.NavAgentMoveSpeed = Config.instance.SelectedPlayCharacter.RidePetMoveSpeed;
        }
    }

    public void ReceiveCounterAttackTraceSetting(ClientCommon.CommandBody.CounterAttackTraceTargetSettingResponseBody body)
    {
        Debug.Log("ReceiveCounterAttackTraceSetting");
        CPlayerObject player = FindPlayer();
        // The trace target setting is applied to the local player's PlayerControl.
        player.GetComponent<PlayerControl>().CounterAttackTraceTargetSetting();
    }

    public void ReceiveRidePetError(int returnCode)
    {
        // Codes 101 and 102 show nothing, while 103 and 104 show a top toast; any other code shows
        // nothing either.
        switch (returnCode)
        {
            case 101:
                break;
            case 102:
                break;
            case 103:
                _view.gameUI.DisplayToastMessage(Config.instance.Dic["A31_TXT_030"], ToastType.Normal, ToastPosition.Top);
                break;
            case 104:
                _view.gameUI.DisplayToastMessage(Config.instance.Dic["A31_TXT_028"], ToastType.Normal, ToastPosition.Top);
                break;
        }
        // The riding sequence is cleared for every code, including ones not in the switch.
        FindPlayer().playerControl.IsRidingSequence = false;
    }

    public void ReceiveUnRidePet(ClientCommon.CommandBody.UnRidePetResponseBody body)
    {
        {
            // Riding is cleared in the UI, the character data and the player object before the pet
            // is updated. The pet is removed only when the "NotLoadingMyPetId" preference is 1.
            _view.gameUI.UpdateRidePetButton(false);
            Config.instance.SelectedPlayCharacter.IsRiding = false;
            Config.instance.SelectedPlayCharacter.MyAccountHero.UpdateRiding(false);
            FindPlayer().AccountHeroData.UpdateRiding(false);
            FindPlayer().UpdateRidePet();

            if (PlayerPrefs.GetInt("NotLoadingMyPetId", 0) == 1)
            {
                FindPlayer().RemovePet();
            }

            // A selected fly dungeon id above 0 sends the player moving toward it once dismounted.
            if (Config.instance.SelectedPlayCharacter.SelectedFlyDungeon > 0)
            {
                FindPlayer().playerControl.ForceMoveToFlyDungeon(Config.instance.SelectedPlayCharacter.SelectedFlyDungeon);
            }
        }
    }
    #endregion
}
