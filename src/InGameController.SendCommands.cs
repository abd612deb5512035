/*
 * Builds client-to-server commands and events for the in-game scene, and applies server events to
 * the local hero and monster registries. The hero skill-hit sender finds which listed targets
 * exist locally and, for knockback skills, computes each push on the navmesh. It then either sends
 * the hit or, with bSend false, only plays the pushes locally. The receive handlers keep two
 * layers in step: data dictionaries (HeroDataManager, MonsterDataManager) that hold every known
 * entity, and object dictionaries (HeroManager, MonsterManager) that hold only the ones with a
 * scene object. In town and region maps, hero objects are created and culled by distance to the
 * local player; dungeon-type locations refresh the hero count in the UI after each join or leave.
 */
using System;
using System.Collections.Generic;
using ClientCommon;
using ClientCommon.ClientEventBody;
using ClientCommon.CommandBody;
using ClientCommon.PacketData;
using ClientCommon.ServerEventBody;
using UnityEngine;
using UnityEngine.AI;
using Random = UnityEngine.Random;

public partial class InGameController : ViewController
{
    #region Communication Methods

    /// <summary>
    /// Builds one hit event from the given monster and hero ids. Targets not present locally are
    /// dropped. Each target's reported position is where it ends up after any knockback, clipped to
    /// the walkable navmesh.
    /// </summary>
    public void SendPlayerSkillHitEvent(int nAttackerId, long[] lnMonstersInstanceIds, int nAttackNo, int[] nAccountIds, bool bSend = true)
    {
        CEBHeroSkillHitEventBody body = new CEBHeroSkillHitEventBody();

        // First pass only counts targets, so the array below is sized exactly. Ids that are
        // not in the managers are skipped in both passes, so the second pass never writes past the
        // array. The attacker's own id is skipped in both passes as well.
        Transform firstMonster = null;
        Transform firstHero = null;
        // Counts monster and hero targets separately; the total fixes the length of body.targets,
        // monsters first, then heroes.
        int nTargetsCount = 0;
        for (int i = 0; i < lnMonstersInstanceIds.Length; i++)
        {
            if (!MonsterManager.ContainsKey(lnMonstersInstanceIds[i]))
            {
                continue;
            }
            CMonsterObject target = MonsterManager[lnMonstersInstanceIds[i]];
            if (firstMonster == null)
                firstMonster = target.transform;
            nTargetsCount++;
        }
        for (int i = 0; i < nAccountIds.Length; i++)
        {
            if (!heroManager.ContainsKey(nAccountIds[i]))
            {
                continue;
            }
            // firstHero is taken before the attacker check, so it can be the attacker itself when
            // the attacker's id comes first in nAccountIds.
            if (firstHero == null)
                firstHero = heroManager[nAccountIds[i]].transform;
            if (nAttackerId == nAccountIds[i])
                continue;
            nTargetsCount++;
        }
        // With no usable target nothing is sent and no local knockback runs.
        if (nTargetsCount == 0)
            return;
        body.targets = new PDHitTarget[nTargetsCount];
        // Looked up without a presence check, so the attacker is expected to be in heroManager
        // whenever a target is found.
        CPlayerObject attacker = heroManager[nAttackerId];

        float fX = 0.0f, fZ = 0.0f;
        HeroSkill skill = null;
        // Knockback is on only when the skill's abnormal state has id 3. A basic attack
        // (nAttackNo 0) has no skill and no push distance, so like any other skill it sends the
        // targets' current positions.
        bool bKnock = nAttackNo != 0;
        if (nAttackNo != 0)
        {
            // An unknown skill id ends the method before anything is built or sent.
            skill = Config.instance.HeroSkillList.Find(match => match.HeroSkillId == nAttackNo);
            if (skill == null)
                return;

            if (skill.AbnormalState == null ||
            skill.AbnormalState.AbnormalStateId != 3)
            {
                fX = fZ = 0.0f;
                bKnock = false;
            }
        }
        // The counter is reset to serve as the write index into body.targets during the second
        // pass.
        nTargetsCount = 0;
        for (int i = 0; i < lnMonstersInstanceIds.Length; i++)
        {
            if (!MonsterManager.ContainsKey(lnMonstersInstanceIds[i]))
            {
                continue;
            }
            CMonsterObject Targetobj = MonsterManager[lnMonstersInstanceIds[i]];

            PDMonsterHitTarget hitTrarget = new PDMonsterHitTarget();

            // The monster's config row is looked up per target, because the KnockBackImmune flag
            // used below lives there and not on the scene object.
            Monster monster = Config.instance.MonsterList.Find(match => match.MonsterId == Targetobj.MobData.MonsterId);
            // Bosses are never pushed, so the offset starts at 0 for every target.
            // Knockback-immune monsters are also reset to 0 below.
            fX = fZ = 0.0f;
            if (bKnock && !Targetobj.isBoss)
            {
                // With a caster-anchored skill each target is pushed straight away from the
                // attacker. In every other case targets are pushed away from the first listed
                // monster present locally. That monster therefore looks at itself, and its forward direction
                // is left as it was.
                if (skill != null && skill.AnchorType == SkillAnchorType.Caster)
                {
                    // An immune monster is not turned, so its facing is kept; its offset is still
                    // computed and then zeroed just below.
                    if (!monster.KnockBackImmune)
                        Targetobj.transform.LookAt(attacker.transform);
                    Vector3 knockvector = Targetobj.transform.forward * -1.0f;
                    // Forward is a unit vector after LookAt, so Value1 sets the push length.
                    // Example: attacker at (0,0,0), target at (2,0,0), Value1 3: forward is
                    // (-1,0,0), knockvector (1,0,0), so fX = 3 and fZ = 0. Only x and z are kept,
                    // so a height gap between the two shortens the horizontal push.
                    Vector3 targetVector = knockvector.normalized * skill.AbnormalState.Value1;
                    fX = targetVector.x;
                    fZ = targetVector.z;
                    if (monster.KnockBackImmune)
                    {
                        fX = 0;
                        fZ = 0;
                    }
                }
                else
                {
                    if (!monster.KnockBackImmune)
                        Targetobj.transform.LookAt(firstMonster);

                    Vector3 knockvector = Targetobj.transform.forward * -1.0f;
                    Vector3 targetVector = knockvector.normalized * skill.AbnormalState.Value1;
                    fX = targetVector.x;
                    fZ = targetVector.z;

                    if (monster.KnockBackImmune)
                    {
                        fX = 0;
                        fZ = 0;
                    }
                }
            }
            hitTrarget.monsterInstanceId = lnMonstersInstanceIds[i];
            Vector3 OriginPos = new Vector3(attacker.transform.position.x, attacker.transform.position.y, attacker.transform.position.z);
            Vector3 TargetPos = new Vector3(Targetobj.transform.position.x, Targetobj.transform.position.y, Targetobj.transform.position.z);
            NavMeshHit hit;

            // The ray runs from the target to its pushed spot over the Walkable area. hit.position
            // is where it stops, so a push into a wall or off the mesh ends at the boundary. With
            // no push, both ends match and the target's own position is sent.
            NavMesh.Raycast(TargetPos, new Vector3(TargetPos.x + fX, TargetPos.y, TargetPos.z + fZ), out hit,
                1 << NavMesh.GetAreaFromName("Walkable"));
            hitTrarget.position = new PDVector3(hit.position.x, hit.position.y, hit.position.z);
            body.targets[nTargetsCount++] = hitTrarget;

            // The local preview for monsters runs only when the local player is the attacker and
            // the monster is not immune. It animates toward the unclipped point, not hit.position.
            if (!bSend && !monster.KnockBackImmune && nAttackerId == PlayerId)
            {
                _view.StartCoroutine(Knockback(Targetobj, new Vector3(Targetobj.transform.position.x + fX, Targetobj.transform.position.y, Targetobj.transform.position.z + fZ)));
            }
        }
        // Heroes go through the same push math as monsters, but with no boss or immunity checks.
        // When bKnock is false, fX and fZ are still 0 from the monster pass or from their initial
        // value.
        for (int i = 0; i < nAccountIds.Length; i++)
        {
            if (nAttackerId == nAccountIds[i])
                continue;
            if (!heroManager.ContainsKey(nAccountIds[i]))
            {
                continue;
            }
            CPlayerObject Targetobj = heroManager[nAccountIds[i]];

            PDHeroHitTarget hitTrarget = new PDHeroHitTarget();

            if (bKnock)
            {
                if (skill != null && skill.AnchorType == SkillAnchorType.Caster)
                {
                    Targetobj.transform.LookAt(attacker.transform);
                    Vector3 knockvector = Targetobj.transform.forward * -1.0f;
                    Vector3 targetVector = knockvector.normalized * skill.AbnormalState.Value1;
                    fX = targetVector.x;
                    fZ = targetVector.z;
                }
                else
                {
                    // Non-caster anchor: heroes are pushed away from the first listed hero present
                    // locally, the same way monsters use the first monster.
                    Targetobj.transform.LookAt(firstHero);
                    Vector3 knockvector = Targetobj.transform.forward * -1.0f;
                    Vector3 targetVector = knockvector.normalized * skill.AbnormalState.Value1;
                    fX = targetVector.x;
                    fZ = targetVector.z;
                }
            }
            hitTrarget.accountHeroId = nAccountIds[i];
            Vector3 OriginPos = new Vector3(attacker.transform.position.x, attacker.transform.position.y, attacker.transform.position.z);
            Vector3 TargetPos = new Vector3(Targetobj.transform.position.x, Targetobj.transform.position.y, Targetobj.transform.position.z);
            NavMeshHit hit;

            NavMesh.Raycast(TargetPos, new Vector3(TargetPos.x + fX, TargetPos.y, TargetPos.z + fZ), out hit,
                1 << NavMesh.GetAreaFromName("Walkable"));
            hitTrarget.position = new PDVector3(hit.position.x, hit.position.y, hit.position.z);
            body.targets[nTargetsCount++] = hitTrarget;

            // Hero previews run for any attacker when bSend is false.
            if (!bSend)
            {
                _view.StartCoroutine(Knockback(Targetobj, new Vector3(Targetobj.transform.position.x + fX, Targetobj.transform.position.y, Targetobj.transform.position.z + fZ)));
            }

        }
        body.attackerId = nAttackerId;
        body.skillId = nAttackNo;
        // The auto-battle flag is copied from the local player's auto-skill setting, whoever the
        // attacker is.
        if (FindPlayer().playerControl.m_bAutoSkill)
        {
            body.isAutoBattle = true;
        }
        else
        {
            body.isAutoBattle = false;
        }
        // With bSend false the body is built but discarded; only the coroutines started above take
        // effect.
        if (bSend)
            SendGenericEvent(body, ClientEventName.HeroHitEvent);
    }

    /// <summary>
    /// Sends the monster's new position and Y rotation, then applies the same values locally
    /// through UpdateMonsterPosition, so the local copy does not wait for a server echo.
    /// </summary>
    public void SendMonsterMovementEvent(long lnMonsterInstanceId, Vector3 position, float rotationY)
    {
        CEBMonsterMoveEventBody body = new CEBMonsterMoveEventBody();
        body.monsterInstanceId = lnMonsterInstanceId;
        body.position = new PDVector3(position.x, position.y, position.z);
        body.rotationY = rotationY;

        SendGenericEvent(body, ClientEventName.MonsterMoveEvent);
        UpdateMonsterPosition(position, rotationY, lnMonsterInstanceId);
    }

    #region 부활(즉시부활 이벤트, 혜성부활권, 부활석)
    /// <summary>
    /// The revival and return senders below each send an empty command body; the command name alone
    /// tells the server which action is requested.
    /// </summary>
    public void SendHeroInstantRevival()
    {
        InstantRevivalCommandBody body = new InstantRevivalCommandBody();
        SendGenericCommand(body, ClientCommandName.InstantRevival);
    }
    
    public void SendLogOutCommand()
    {
        HeroLogoutCommandBody body = new HeroLogoutCommandBody();
        SendGenericCommand(body, ClientCommandName.HeroLogout);
    }

    public void SendDiaInstantRevival()
    {
        DiaInstantRevivalCommandBody body = new DiaInstantRevivalCommandBody();
        SendGenericCommand(body, ClientCommandName.DiaInstantRevival);
    }

    public void SendRevivalStoneInstantRevival()
    {
        RevivalStoneInstantRevivalCommandBody body = new RevivalStoneInstantRevivalCommandBody();
        SendGenericCommand(body, ClientCommandName.RevivalStoneInstantRevival);
    }

    public void SendEnterPrevPlaceCommand()
    {
        EnterPrevPlaceCommandBody body = new EnterPrevPlaceCommandBody();
        SendGenericCommand(body, ClientCommandName.EnterPrevPlace);
    }
    #endregion

    #region TeleportMethods

    /// <summary>
    /// Teleport across continents carries the target continent id. The same-continent variant below
    /// sends only position and Y rotation.
    /// </summary>
    public void SendTeleportOther(int nContinentId, Vector3 position, float fRotationY)
    {
        TeleportOtherCommandBody body = new TeleportOtherCommandBody();
        body.continentId = nContinentId;
        body.position = new PDVector3(position.x, position.y, position.z);
        body.rotationY = fRotationY;
        SendGenericCommand(body, ClientCommandName.TeleportOther);
    }

    public void SendTeleportSame(Vector3 position, float fRotationY)
    {
        TeleportSameCommandBody body = new TeleportSameCommandBody();
        body.position = new PDVector3(position.x, position.y, position.z);
        body.rotationY = fRotationY;
        SendGenericCommand(body, ClientCommandName.TeleportSame);
    }
    #endregion
    #endregion

    #region Send Ride Pet
    /// <summary>
    /// Mounting and dismounting send empty bodies; any state change is left to the server's reply.
    /// </summary>
    public void SendRidePet()
    {
        RidePetCommandBody body = new RidePetCommandBody();
        SendGenericCommand(body, ClientCommandName.RidePet);
    }

    public void SendUnRidePet()
    {
        UnRidePetCommandBody body = new UnRidePetCommandBody();
        SendGenericCommand(body, ClientCommandName.UnRidePet);
    }
    #endregion Send Ride Pet

    #region 비행 명령

    /// <summary>
    /// Of the flight commands, only the take-off motion and the landing start carry data: the
    /// take-off motion sends a position, and the landing start sends a position and rotation.
    /// </summary>
    public void SendStartTakeOffMotion(Vector3 position)
    {
        StartTakeOffMotionCommandBody body = new StartTakeOffMotionCommandBody();
        body.position = new PDVector3(position.x, position.y, position.z);
        SendGenericCommand(body, ClientCommandName.StartTakeOffMotion);
    }

    public void SendStartTakeOff()
    {
        StartTakeOffCommandBody body = new StartTakeOffCommandBody();
        SendGenericCommand(body, ClientCommandName.StartTakeOff);
    }

    public void SendCompleteTakeOff()
    {
        CompleteTakeOffCommandBody body = new CompleteTakeOffCommandBody();
        SendGenericCommand(body, ClientCommandName.CompleteTakeOff);
    }

    public void SendStartLanding(Vector3 landingPosition, float fRotationY)
    {
        Debug.Log("Landing");
        StartLandingCommandBody body = new StartLandingCommandBody();
        body.position = new PDVector3(landingPosition.x, landingPosition.y, landingPosition.z);
        body.rotationY = fRotationY;
        SendGenericCommand(body, ClientCommandName.StartLanding);
    }

    public void SendCompleteLanding()
    {
        CompleteLandingCommandBody body = new CompleteLandingCommandBody();
        SendGenericCommand(body, ClientCommandName.CompleteLanding);
    }
    #endregion

    #region 목표 타겟 지정.
    /// <summary>
    /// Sends a monster relocation.
    /// </summary>
    public void SendMonsterTeleport(long instanceId, PDVector3 position, float rotationY)
    {
        MonsterTeleportCommandBody body = new MonsterTeleportCommandBody();
        // The id is queued before the command goes out; entries leave the queue in the order the
        // teleports were sent.
        SetTeleportMonsterInstanceId.Enqueue(instanceId);
        body.instanceId = instanceId;
        body.position = position;
        body.rotationY = rotationY;
        SendGenericCommand(body, ClientCommandName.MonsterTeleport);
    }

    /// <summary>
    /// Sends the hero id chosen as the counter-attack trace target and logs it.
    /// </summary>
    public void SendCounterAttackTraceTargetSetting(int nAccountHeroId)
    {
        CounterAttackTraceTargetSettingCommandBody body = new CounterAttackTraceTargetSettingCommandBody();

        body.targetId = nAccountHeroId;

        Debug.Log("SendCounterAttackTraceTargetSetting ::: nAccountHeroId ::: " + nAccountHeroId);
        SendGenericCommand(body, ClientCommandName.CounterAttackTraceTargetSetting);
    }

    /// <summary>
    /// Start and end of a hero's movement are sent as separate events, each carrying only the hero
    /// id.
    /// </summary>
    public void SendHeroMoveStartEventBody(int nAccountHeroId)
    {
        CEBHeroMoveStartEventBody body = new CEBHeroMoveStartEventBody();
        body.accountHeroId = nAccountHeroId;

        SendGenericEvent(body, ClientEventName.HeroMoveStart);
    }

    public void SendHeroMoveEndEventBody(int nAccountHeroId)
    {
        CEBHeroMoveEndEventBody body = new CEBHeroMoveEndEventBody();
        body.accountHeroId = nAccountHeroId;

        SendGenericEvent(body, ClientEventName.HeroMoveEnd);
    }

    /// <summary>
    /// Clears the counter-attack trace target.
    /// </summary>
    public void SendCounterAttackTraceTargetClear()
    {
        // The local player's attacker id is zeroed before the clear event goes out, so the local
        // state is already cleared whatever the server does.
        FindPlayer().m_nAttackerId = 0;
        CEBCounterAttackTraceTargetClearEventBody body = new CEBCounterAttackTraceTargetClearEventBody();

        SendGenericEvent(body, ClientEventName.CounterAttackTraceTargetClear);
    }
    #endregion
    #region Event Reactions

    /// <summary>
    /// Handles the local player's entry into a map by creating the scene objects for the given
    /// heroes, monsters and drops.
    /// </summary>
    public virtual void ReceiveEnterPlayer(PDAccountHero myAccountHero, PDAccountHero[] accountHeroes = null,
        PDMonsterInstance[] monsters = null, PDDropObject[] dropObjects = null)
    {
        List<Npc> npcList = null;
        if (Location == PlayerLocation.Town || Location == PlayerLocation.Region)
        {
            // The continent id is read from the scene name split on '_'. Example: "Town_3" gives
            // 3. A name with any other number of parts, or a non-numeric second part, leaves it at
            // 0.
            var sceneDescription = _view.gameObject.scene.name.Split(new char[] { '_' });
            int continentId = 0;
            if (sceneDescription.Length == 2)
            {
                int.TryParse(sceneDescription[1], out continentId);
            }
            Continent continent = Config.instance.ContinentList.Find(a => a.ContinentId == continentId);
            npcList = continent.NpcList;
        }

        _view.CreateObjects(myAccountHero, accountHeroes, monsters, dropObjects, npcList);

        // The selected character's Teleport flag is cleared once the objects exist.
        Config.instance.SelectedPlayCharacter.Teleport = false;

        // In arena, guild dungeon and tournament maps the UI shows the hero count, taken here
        // after CreateObjects has filled HeroManager.
        if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.Arena 
            || Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.GuildDungeon 
            || Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.TournamentArenaTrial
            || Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.TournamentArenaFinal)
        {
            _view.gameUI.UpdateDungeonState(HeroManager.Count);
        }
    }

    /// <summary>
    /// Registers a hero that joined and decides whether and how its scene object is made.
    /// </summary>
    public virtual void ReceiveEnterUser(PDAccountHero hero)
    {
        var bCreateHeroObject = false;
        if (!HeroDataManager.ContainsKey(hero.accountHeroId))
        {
            CPlayerObject mainPlayerObject = FindPlayer();

            // Without a local player object, an unknown hero is not even recorded in
            // HeroDataManager.
            if (mainPlayerObject == null)
            {
                return;
            }

            AddHeroData(hero);

            if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.Region
                || Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.Town)
            {
                AccountHero gameheroData = HeroDataManager[hero.accountHeroId];
                // Only in town and region, a hero within the cull range who has no object yet is
                // created by a coroutine. DicAccountAsyn marks that creation as in progress, so
                // the move handler will not queue the same hero again.
                if (Vector3.SqrMagnitude(
                        mainPlayerObject.transform.position - gameheroData.Position) < _view.GetCullDistance(2) && !HeroManager.ContainsKey(gameheroData.AccountHeroId))
                {
                    DicAccountAsyn.Add(gameheroData.AccountHeroId, 0);
                    _view.StartCoroutine(CreateUserAsync(gameheroData, hero));
                    bCreateHeroObject = true;
                }
            }
            else
            {
                bCreateHeroObject = CreateUserObject(hero);
            }
        }

        // Any hero still without an object at this point is created synchronously. That includes a
        // hero already known to HeroDataManager and a distant hero in town or region. A hero that
        // already has an object is only moved to the reported position.
        if (!bCreateHeroObject && !HeroManager.ContainsKey(hero.accountHeroId))
        {
            bCreateHeroObject = CreateUserObject(hero);
        }
        else if (!bCreateHeroObject && HeroManager.ContainsKey(hero.accountHeroId))
        {
            HeroManager[hero.accountHeroId].transform.position =
                new Vector3(hero.position.x, hero.position.y, hero.position.z);
        }

        if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.Arena
            || Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.GuildDungeon 
            || Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.TournamentArenaTrial
            || Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.TournamentArenaFinal)
        {
            // When an object was started but is not yet in HeroManager, as with the async path,
            // the count shown is one more than HeroManager holds.
            if (bCreateHeroObject && !HeroManager.ContainsKey(hero.accountHeroId))
                _view.gameUI.UpdateDungeonState(HeroManager.Count + 1);
            else
                _view.gameUI.UpdateDungeonState(HeroManager.Count);
        }
    }

    /// <summary>
    /// Removes a departed hero from both registries; either may be missing, and each removal is
    /// skipped in that case.
    /// </summary>
    public virtual void ReceiveExitUser(int characterAccountId)
    {
        if (HeroManager.ContainsKey(characterAccountId))
        {
            var heroObject = HeroManager[characterAccountId];
            // The entry is removed from HeroManager before RemoveObject runs, so the dictionary
            // never holds a torn-down object.
            HeroManager.Remove(characterAccountId);
            heroObject.RemoveObject();
        }

        if (HeroDataManager.ContainsKey(characterAccountId))
        {
            HeroDataManager.Remove(characterAccountId);
        }

        if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.Arena ||
            Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.GuildDungeon ||
            (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.TournamentArenaFinal ||
             Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.TournamentArenaTrial))
        {
            _view.gameUI.UpdateDungeonState(HeroManager.Count);
        }
    }

    /// <summary>
    /// Applies a hero position update. In town and region it also decides whether the hero's scene
    /// object should exist, based on distance to the local player.
    /// </summary>
    public virtual void ReceiveMoveHeroEvent(int characterAccountId, Vector3 position)
    {
        if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.Region
            || Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.Town)
        {
            var mainPlayerObject = FindPlayer();
            if (mainPlayerObject == null)
            {
                return;
            }
            // Heights are dropped, so the distance is measured on the ground plane only.
            Vector3 mainPlayerPos = new Vector3(mainPlayerObject.transform.position.x,
                0f, mainPlayerObject.transform.position.z);
            Vector3 targetPosition = new Vector3(position.x, 0, position.z);
            float dist = Vector3.SqrMagnitude(mainPlayerPos - targetPosition);
            // dist is squared, so the cull distance is squared as well. The extra 5 is in squared
            // units and gives a small band where nothing changes. Example: cull distance 30 gives
            // 900, so an object is removed only past sqrt(905), about 30.08 units.
            float cullDist = Mathf.Pow(_view.GetCullDistance(2), 2);

            if (HeroManager.ContainsKey(characterAccountId))
            {
                var heroObject = HeroManager[characterAccountId];
                heroObject.UpdatePosition(position);
                // The position is updated even on the call that removes the object.
                if (dist > cullDist + 5f)
                {
                    heroObject.RemoveObject();
                    HeroManager.Remove(characterAccountId);
                }
            }

            if (HeroDataManager.ContainsKey(characterAccountId))
            {
                var heroObject = HeroDataManager[characterAccountId];
                heroObject.UpdatePosition(position);
                // A hero within range, with no object, not already queued and not being created by
                // the coroutine, is put on CreateHeroList for later creation. A queued hero that
                // moves back out past the band is taken off before it is created.
                if (dist < cullDist && !HeroManager.ContainsKey(characterAccountId) &&
                    !CreateHeroList.Contains(characterAccountId))
                {
                    if (!DicAccountAsyn.ContainsKey(characterAccountId))
                    {
                        CreateHeroList.Add(characterAccountId);
                    }
                }
                else if (dist > cullDist + 5f && CreateHeroList.Contains(characterAccountId) &&
                         !HeroManager.ContainsKey(characterAccountId))
                {
                    CreateHeroList.Remove(characterAccountId);
                }
            }
        }
        else
        {
            // Outside town and region there is no culling; data and object, whichever exist, both
            // take the new position.
            if (HeroDataManager.ContainsKey(characterAccountId))
            {
                var heroObject = HeroDataManager[characterAccountId];
                heroObject.UpdatePosition(position);
            }

            if (HeroManager.ContainsKey(characterAccountId))
            {
                var heroObject = HeroManager[characterAccountId];
                heroObject.UpdatePosition(position);
            }
        }
    }

    /// <summary>
    /// Monster positions are written to the scene object and the data record independently; either
    /// may be absent.
    /// </summary>
    public void ReceiveMoveMonsterEvent(long lnMonsterInstanceId, Vector3 position, float rotationY)
    {
        if (MonsterManager.ContainsKey(lnMonsterInstanceId))
        {
            var monsterObject = MonsterManager[lnMonsterInstanceId];
            monsterObject.UpdatePosition(position);
        }


        if (MonsterDataManager.ContainsKey(lnMonsterInstanceId))
        {
            var monsterObject = MonsterDataManager[lnMonsterInstanceId];
            monsterObject.UpdatePosition(position);
        }
    }

    /// <summary>
    /// Only heroes with a scene object play the attack; for others the event is dropped.
    /// </summary>
    public virtual void ReceiveHeroBeginAttackEvent(int characterAccountId, int nAttackNo, float fRotationY)
    {
        Debug.Log("ReceiveHeroBeginAttackEvent");
        if (HeroManager.ContainsKey(characterAccountId))
        {
            var heroObject = HeroManager[characterAccountId];
            heroObject.UpdateAttack(nAttackNo, fRotationY);
        }
    }

    /// <summary>
    /// Another hero's cast plays its skill animation toward the target point. For the local player,
    /// only the skill degree reported by the server is stored, and the skill buttons are refreshed.
    /// Both branches need the hero to have an object.
    /// </summary>
    public virtual void ReceiveHeroBeginCastEvent(SEBHeroBeginCastEventBody body)
    {
        Debug.Log("ReceiveHeroBeginCastEvent");
        if (HeroManager.ContainsKey(body.accountHeroId))
        {
            if (body.accountHeroId != PlayerId)
            {
                var targetPosition = new Vector3(body.targetPosition.x, body.targetPosition.y, body.targetPosition.z);

                var heroObject = HeroManager[body.accountHeroId];
                heroObject.UpdateSkill(body.heroRotationY, body.skillId, targetPosition);
            }
            else
            {
                // The skill is looked up without a null check, so the local player is expected to
                // own the cast skill.
                Config.instance.SelectedPlayCharacter.AccountHeroSkillList.Find(a => a.HeroSkillId == body.skillId).UpdateSkillDegree(body.skillDegree);
                _view.gameUI.UpdateCharacterButton();
            }
        }
    }

    /// <summary>
    /// Hero abnormal states are removed by instance id with no event body passed along, unlike the
    /// monster version below.
    /// </summary>
    public void ReceiveHeroAbnormalStateFinishEvent(SEBHeroAbnormalStateFinishedEventBody body)
    {
        if (HeroManager.ContainsKey(body.accountHeroId))
        {
            HeroManager[body.accountHeroId].RemoveAbnormalState(body.abnormalStateInstanceId, null);
        }
    }


    /// <summary>
    /// Records a spawned monster, shows the Fallen City hidden-boss notice when it applies, and
    /// then creates the scene object.
    /// </summary>
    public virtual void ReceiveMonsterAddEvent(PDMonsterInstance monster)
    {
        var newMonster = new Mob(monster);
        if (!MonsterDataManager.ContainsKey(monster.instanceId))
        {
            // An existing data record is kept as is; only an unseen instance id gets a new Mob.
            MonsterDataManager.Add(monster.instanceId, new Mob(monster));
        }

        if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.FallenCity)
        {
            for (int i = 0; i < Config.instance.FallenCity.FallenCityHiddenBossMonsterList.Count; i++)
            {
                // Every hidden-boss entry whose monster id matches shows a toast with the
                // monster's name. The first entry in the list sets dungeon state 2, and any later
                // entry sets 4.
                if (Config.instance.FallenCity.FallenCityHiddenBossMonsterList[i].MonsterId == monster.monsterId)
                {
                    Monster MM = Config.instance.MonsterList.Find(match => match.MonsterId == Config.instance.FallenCity.FallenCityHiddenBossMonsterList[i].MonsterId);
                    string content = string.Format(Config.instance.Dic["A28_TXT_127"], MM.Name);
                    _view.gameUI.DisplayToastMessage(content, 0, ToastPosition.Center);
                    if (i == 0)
                        _view.gameUI.UpdateDungeonState(2);
                    else
                        _view.gameUI.UpdateDungeonState(4);
                }
            }
        }

        // CreateMonster runs whether or not the data record already existed.
        CreateMonster(monster);
    }

    /// <summary>
    /// Tracks monster ownership in two ways, depending on whether the monster has a scene object.
    /// </summary>
    public void ReceiveMonsterOwnershipChangeEvent(SEBMonsterOwnershipChangeEventBody body)
    {
        // A monster with no scene object keeps its latest owner type in one of three id lists.
        // Each change takes the id out of the other two lists and adds it to the matching one.
        if (!MonsterManager.ContainsKey(body.monsterInstanceId))
        {
            if (body.ownerType == MonsterOwnerType.Hero)
            {
                if (OwnerTypeControllerMonsterList.Contains(body.monsterInstanceId))
                {
                    OwnerTypeControllerMonsterList.Remove(body.monsterInstanceId);
                }
                if (OwnerTypeNoneMonsterList.Contains(body.monsterInstanceId))
                {
                    OwnerTypeNoneMonsterList.Remove(body.monsterInstanceId);
                }
                OwnerTypeTargetMonsterList.Add(body.monsterInstanceId);
            }
            if (body.ownerType == MonsterOwnerType.Controller)
            {
                if (OwnerTypeTargetMonsterList.Contains(body.monsterInstanceId))
                {
                    OwnerTypeTargetMonsterList.Remove(body.monsterInstanceId);
                }

                if (OwnerTypeNoneMonsterList.Contains(body.monsterInstanceId))
                {
                    OwnerTypeNoneMonsterList.Remove(body.monsterInstanceId);
                }
                OwnerTypeControllerMonsterList.Add(body.monsterInstanceId);
            }
            if (body.ownerType == MonsterOwnerType.None)
            {
                if (OwnerTypeTargetMonsterList.Contains(body.monsterInstanceId))
                {
                    OwnerTypeTargetMonsterList.Remove(body.monsterInstanceId);
                }

                if (OwnerTypeControllerMonsterList.Contains(body.monsterInstanceId))
                {
                    OwnerTypeControllerMonsterList.Remove(body.monsterInstanceId);
                }
                OwnerTypeNoneMonsterList.Add(body.monsterInstanceId);
            }
        }

        // When the local player is the owner, its transform is read from HeroManager without a
        // presence check. For any other owner, the transform is null when that hero has no object.
        if (PlayerId == body.ownerId && MonsterManager.ContainsKey(body.monsterInstanceId))
        {
            var monsterObject = MonsterManager[body.monsterInstanceId];
            monsterObject.SetMonsterOwnership(body.ownerType, body.ownerId, HeroManager[body.ownerId].transform);
        }
        else if (MonsterManager.ContainsKey(body.monsterInstanceId))
        {
            var monsterObject = MonsterManager[body.monsterInstanceId];
            var targetTransform =
                HeroManager.ContainsKey(body.ownerId) ? HeroManager[body.ownerId].transform : null;
            monsterObject.SetMonsterOwnership(body.ownerType, body.ownerId, targetTransform);
        }
    }

    /// <summary>
    /// In the Cursed Dock a monster attack plays at once. Elsewhere it is queued through
    /// AddAttackInfo with a zero target and a zero second value.
    /// </summary>
    public void ReceiveMonsterBeginAttackEvent(float fRotateY, int nAttackNo, long monsterInstanceId)
    {
        if (MonsterManager.ContainsKey(monsterInstanceId))
        {
            var monsterObject = MonsterManager[monsterInstanceId];
            if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.CursedDock)
            {
                monsterObject.UpdateAttack(nAttackNo, fRotateY);
            }
            else
            {
                monsterObject.AddAttackInfo(nAttackNo, 0, new Vector3(0, 0, 0), fRotateY);
            }
        }
    }


    /// <summary>
    /// The monster version passes the event body on to RemoveAbnormalState, where the hero version
    /// passes null.
    /// </summary>
    public void ReceiveMonsterABnormalStateFinishEvent(SEBMonsterAbnormalStateFinishedEventBody body)
    {
        if (MonsterManager.ContainsKey(body.monsterInstanceId))
        {
            MonsterManager[body.monsterInstanceId].RemoveAbnormalState(body.abnormalStateInstanceId, body);
        }
    }

    /// <summary>
    /// Applies damage from an abnormal state to a monster and handles its death.
    /// </summary>
    public virtual void ReceiveMonsterAbnormalStateHitEvent(SEBMonsterAbnormalStateHitEventBody body)
    {

        if (MonsterManager.ContainsKey(body.monsterInstanceId))
        {
            MonsterManager[body.monsterInstanceId].m_nLastHP = body.hp;

            // The attacker is treated as a hero attacker; its accountHeroId decides whether the
            // local player sees the damage text.
            var attacker = body.attacker as PDHeroAttacker;
            if (attacker.accountHeroId == PlayerId)
            {
                _view.gameUI.DisplayHUDText(MonsterManager[body.monsterInstanceId].transform.position, "ATTACK", body.damage.ToString());
                // HP and the HP bar in MonsterDataManager are only updated when the hit monster is
                // the local player's current target. For other monsters only m_nLastHP on the
                // object changes.
                if (FindPlayer().playerControl.Target != null &&
                    FindPlayer().playerControl.TargetInstanceId == body.monsterInstanceId)
                {
                    MonsterDataManager[body.monsterInstanceId].Hp = body.hp;
                    MonsterDataManager[body.monsterInstanceId].HpBar -= body.hpDamage;
                    FindPlayer().playerControl.UpdateTargetHpBar( body.hp <= 0, MonsterDataManager[body.monsterInstanceId].HpBar, body.monsterInstanceId);
                }
            }
        }

        // Death handling runs even when the monster has no scene object. In that case only the
        // data record, the map marker and the monster count are updated.
        if (body.hp <= 0)
        {
            if (MonsterManager.ContainsKey(body.monsterInstanceId))
            {
                MonsterManager[body.monsterInstanceId].PlayDeadSound();
                MonsterManager[body.monsterInstanceId].RemoveObject();
                // The killer's hero id is passed along with the monster id when the monster is
                // taken out of the object registry.
                RemoveMonsterManger(((PDHeroAttacker)body.attacker).accountHeroId, body.monsterInstanceId);
            }

            if (MonsterDataManager.ContainsKey(body.monsterInstanceId))
            {
                MonsterDataManager.Remove(body.monsterInstanceId);
            }

            _view.gameUI.RemoveMonsterOnMap(body.monsterInstanceId);
            UpdateMonsterCount();
        }
    }

    #endregion

}
