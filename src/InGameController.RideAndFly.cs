/*
 * Applies server responses and broadcast events to the local client for pet riding, flying
 * (take-off, landing, forced end of flight, flight points), monster teleports and casts, PK
 * points, enemies, party member positions, arena winners, gear and costume changes, and it builds
 * the local player object. Most handlers that take an account hero id first update the cached hero
 * data (heroDataManager / HeroDataManager) and then, if that hero has a scene object in
 * HeroManager, refresh the object. Handlers without an SEB event body act on the local player and
 * on Config.instance.SelectedPlayCharacter. Across the local flight handlers, IsFlying is false
 * during take-off, true once it completes, and stays true with IsLanding set until landing
 * completes. playerControl.IsFlyingSequence is cleared when take-off or landing completes and when
 * a take-off motion is cancelled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using ClientCommon;
using Random = UnityEngine.Random;
using ClientCommon.PacketData;
using ClientCommon.CommandBody;
using ClientCommon.ServerEventBody;
using Object = UnityEngine.Object;
using RTLService;
using DG.Tweening;

public partial class InGameController : ViewController
{
    #region Methods

    /// <summary>
    /// Marks the hero as riding in the cached data and stores the pet id and speed, then updates
    /// the scene object if there is one. A hero object whose SkinCharacter is still null is not
    /// updated in place: it is removed from the scene and from HeroManager, and its id is queued on
    /// CreateHeroList instead.
    /// </summary>
    public void ReceiveRidePetEvent(SEBRidePetEventBody body)
    {
        Debug.Log("ReceiveRidePetEvent :: " + body.accountHeroId + " : " + body.moveSpeed);
        if(heroDataManager.ContainsKey(body.accountHeroId))
        {
            heroDataManager[body.accountHeroId].UpdateRiding(true);
            heroDataManager[body.accountHeroId].ParticipatePetId = body.petId;
            heroDataManager[body.accountHeroId].MoveSpeed = body.moveSpeed;
        }

        if(HeroManager.ContainsKey(body.accountHeroId))
        {
            if (FindHero(body.accountHeroId).SkinCharacter == null)
            {
                HeroManager[body.accountHeroId].RemoveObject();
                HeroManager.Remove(body.accountHeroId);
                CreateHeroList.Add(body.accountHeroId);
            }
            else
            {
                FindHero(body.accountHeroId).UpdateRidePet();
                FindHero(body.accountHeroId).NavAgentMoveSpeed = body.moveSpeed;
            }
        }
    }

    /// <summary>
    /// Clears the riding flag and speed in the cached data but leaves ParticipatePetId as it is.
    /// The scene object takes its speed through RefreshMoveSpeed rather than having
    /// NavAgentMoveSpeed set directly, as the ride handler does.
    /// </summary>
    public void ReceiveUnRidePetEvent(SEBUnRidePetEventBody body)
    {
        if(heroDataManager.ContainsKey(body.accountHeroId))
        {
            heroDataManager[body.accountHeroId].UpdateRiding(false);
            heroDataManager[body.accountHeroId].MoveSpeed = body.moveSpeed;
        }

        if(HeroManager.ContainsKey(body.accountHeroId))
        {
            FindHero(body.accountHeroId).UpdateRidePet();
            FindHero(body.accountHeroId).RefreshMoveSpeed();
        }
    }

    /// <summary>
    /// Stores the activated pet id on the selected character in every case; the player object is
    /// touched only when FindPlayer returns one. A null or empty id means no pet (ParticipatePetId
    /// 0). Otherwise the id is matched against AccountHeroPetId in EquippedPetList: a match with
    /// PetId 7 gives ParticipatePetId 7, and no match gives 0.
    /// </summary>
    public void UpdatePlayerParticipatePet(string sActivateAccountHeroPetId)
    {
        Config.instance.SelectedPlayCharacter.ActivatedAccountHeroPetId = sActivateAccountHeroPetId;

        var myPlayer = FindPlayer();
        if (myPlayer != null)
        {
            var player = myPlayer;

            if (string.IsNullOrEmpty(sActivateAccountHeroPetId) == true)
            {
                player.AccountHeroData.ParticipatePetId = 0;
            }
            else
            {
                var pet = Config.instance.SelectedPlayCharacter.EquippedPetList.Find(a => a.HeroPet.AccountHeroPetId == sActivateAccountHeroPetId);
                if (pet != null)
                {
                    player.AccountHeroData.ParticipatePetId = pet.HeroPet.PetId;
                }
                else
                {
                    player.AccountHeroData.ParticipatePetId = 0;
                }

                // Runs only in the non-empty branch, so clearing the pet through an empty id
                // leaves this packet field untouched here.
                Config.instance.SelectedPlayCharacter.MyAccountHero.ToPDAccountHero().participatePetId = player.AccountHeroData.ParticipatePetId;
            }

            player.UpdateParticipatePet();
        }
    }

    /// <summary>
    /// Writes only the packet-data pet id; the player object and ActivatedAccountHeroPetId are left
    /// unchanged.
    /// </summary>
    public void UpdatePlayerUnParticipatePet()
    {
        Config.instance.SelectedPlayCharacter.MyAccountHero.ToPDAccountHero().participatePetId = 0;
    }

    /// <summary>
    /// Applies another hero's participating pet to the cached data and, if that hero is in the
    /// scene, to its object.
    /// </summary>
    public void UpdateUserParticipatePet(int nAccountHeroId, int nPetId)
    {
        if (heroDataManager.ContainsKey(nAccountHeroId))
        {
            heroDataManager[nAccountHeroId].ParticipatePetId = nPetId;
        }

        if (HeroManager.ContainsKey(nAccountHeroId))
        {
            HeroManager[nAccountHeroId].UpdateParticipatePet();
        }
    }

    /// <summary>
    /// Starts the local player's fly-casting through its player control.
    /// </summary>
    public void ReceiveFlyCastingStart()
    {
        FindPlayer().playerControl.StartFlyCasting();
    }

    public void ReceiveFlyCastingComplete()
    {
    }

    /// <summary>
    /// Applies the take-off response. IsFlying stays false until ReceiveCompleteTakeOff sets it. FP
    /// is stored and shown even when no player object exists. With a player, the pet is removed
    /// before flying visuals are applied, and the nav speed comes from FlightMoveSpeed rather than
    /// from the body.
    /// </summary>
    public void ReceiveStartTakeOff(StartTakeOffResponseBody body)
    {
        Debug.Log("ReceiveStartTakeOff");

        var myPlayer = FindPlayer();
        Config.instance.SelectedPlayCharacter.IsFlying = false;
        Config.instance.SelectedPlayCharacter.Fp = body.fp;

        _view.gameUI.SetFP();
        
        if (myPlayer != null)
        {       
            myPlayer.RemovePet();
            myPlayer.UpdateFlying(true, true, true);
            myPlayer.NavAgentMoveSpeed = Config.instance.SelectedPlayCharacter.FlightMoveSpeed;
            _view.gameUI.CloseRightBottomMenu();
            // Switches off the looping casting effect begun in ReceiveStartTakeOffMotion and plays
            // the completion effect.
            myPlayer.PlayFlyCastingEffect(false);
            myPlayer.PlayFlyCastingCompleteEffect();
        }
    }

    /// <summary>
    /// A failed take-off only stops the casting effect. Flags and UI set earlier are left as they
    /// are.
    /// </summary>
    public void ReceiveStartTakeOffFail()
    {
        CPlayerObject player = FindPlayer();
        player.PlayFlyCastingEffect(false);
    }

    /// <summary>
    /// Take-off is finished. Marks the character as flying, swaps the flying button if the game UI
    /// exists, and releases the local flight sequence lock.
    /// </summary>
    public void ReceiveCompleteTakeOff(CompleteTakeOffResponseBody body)
    {
        Debug.Log("ReceiveCompleteTakeOff");

        Config.instance.SelectedPlayCharacter.IsFlying = true;

        if (_view.gameUI != null)
        {
            _view.gameUI.ChangeFlyingButton(true);
        }

        if (HeroManager.ContainsKey(PlayerId))
        {
            CPlayerObject player = HeroManager[PlayerId];
            player.playerControl.IsFlyingSequence = false;
        }

    }

    /// <summary>
    /// Landing in progress. IsFlying stays true alongside IsLanding until ReceiveCompleteLanding
    /// clears both.
    /// </summary>
    public void ReceiveStartLanding(StartLandingResponseBody body)
    {
        Debug.Log("ReceiveStartLanding");

        var myPlayer = FindPlayer();

        Config.instance.SelectedPlayCharacter.IsFlying = true;
        Config.instance.SelectedPlayCharacter.IsLanding = true;

        if (myPlayer != null)
        {
            myPlayer.UpdateFlying(false, true, true);
        }
    }

    /// <summary>
    /// Finishes landing. Clears both flight flags, restores the flying button and the town or
    /// battle menu by Location, brings back the pet, and reports the position to the server before
    /// releasing the flight sequence lock. body.realMoveSpeed is only logged; speed comes from
    /// RefreshMoveSpeed.
    /// </summary>
    public void ReceiveCompleteLanding(CompleteLandingResponseBody body)
    {
        Debug.Log("ReceiveCompleteLanding :: " + body.realMoveSpeed);

        var myPlayer = FindPlayer();

        Config.instance.SelectedPlayCharacter.IsFlying = false;
        Config.instance.SelectedPlayCharacter.IsLanding = false;

        if (_view.gameUI != null)
        {
            _view.gameUI.ChangeFlyingButton(false);
        }

        if (myPlayer != null)
        {
            myPlayer.RefreshMoveSpeed();
            myPlayer.AccountHeroData.UpdateFlying(false);

            if (Location == PlayerLocation.Town)
            {
                _view.gameUI.ShowRightBottomTownMenu(true);
            }
            else
            {
                _view.gameUI.ShowRightBottomBattleMenu(true);
            }

            myPlayer.UpdateParticipatePet();

            // Sends the position stored on MyAccountHero, not the transform position, together
            // with the object's current yaw.
            SendPlayerMovement(PlayerId, Config.instance.SelectedPlayCharacter.MyAccountHero.Position,
        FindPlayer().transform.eulerAngles.y, false);

            myPlayer.playerControl.IsFlyingSequence = false;
        }
    }

    /// <summary>
    /// Starts the take-off motion locally. The casting effect is turned on and the progress bar
    /// runs for TakeoffMotionDuration from the game config.
    /// </summary>
    public void ReceiveStartTakeOffMotion()
    {
        CPlayerObject player = FindPlayer();
        player.PlayFlyCastingEffect(true);

        _view.gameUI.StartFlyingProgress(Config.instance.GameConfig.TakeoffMotionDuration);
    }

    /// <summary>
    /// Teleport responses carry no instance id, so each one consumes the oldest id in
    /// SetTeleportMonsterInstanceId (first in, first out). If the queue is empty, the response is
    /// ignored. A dequeued id whose monster is no longer in MonsterManager is still used up.
    /// </summary>
    public void ReceiveMonsterTeleport(MonsterTeleportResponseBody body)
    {
        if(SetTeleportMonsterInstanceId.Count == 0)
        {
            return;
        }

        long nInstanceId = SetTeleportMonsterInstanceId.Dequeue();

        if(MonsterManager.ContainsKey(nInstanceId))
        {
            CMonsterObject monster = MonsterManager[nInstanceId];
            monster.SetMonsterTeleport();
        }
    }

    /// <summary>
    /// Handles the local player's forced end of flight. Finds the current continent by ContinentId,
    /// and if its PortalList is null, returns before anything changes. Otherwise, behind a loading
    /// display, it clears flying state, moves the player to the body's position, restores the pet,
    /// replaces the heroes, monsters and drop objects listed in the body, and then restores the
    /// menus and flying button.
    /// </summary>
    public void ReceiveMyEndFlyEvent(SEBMyEndFlyEventBody body)
    {
        Debug.Log("[" + Time.realtimeSinceStartup + "] ReceiveMyEndFlyEvent");

        List<Portal> PortalList = Config.instance.ContinentList.Find(a => a.ContinentId == Config.instance.SelectedPlayCharacter.ContinentId).PortalList;
        if (PortalList == null)
            return;

        Vector3 portalPosition = new Vector3(body.position.x, body.position.y, body.position.z);

        _view.gameUI.StartLoadingDisplay();

        Config.instance.SelectedPlayCharacter.IsFlying = false;
        CPlayerObject player = FindPlayer();
        player.AccountHeroData.UpdateFlying(false);
        player.RefreshMoveSpeed();
        player.UpdateFlying(false, false, true);

        player.SetPositionByForce(portalPosition, -1);

        player.UpdateParticipatePet();

        // All three removal loops run before any creation loop, so an id that is already in the
        // scene and also listed in the body is torn down first and then built once from the body's
        // data.
        foreach (PDAccountHero hero in body.addedAccountHeroes)
        {
            if (HeroManager.ContainsKey(hero.accountHeroId))
                HeroManager[hero.accountHeroId].RemoveObject();
        }

        foreach (PDMonsterInstance monster in body.addedMonsters)
        {
            if (MonsterManager.ContainsKey(monster.instanceId))
                RemoveMonsterInScene(monster.instanceId);
        }

        // A dropped item is killed and dropped from both ItemManager and AcquiredItemManager, so
        // neither keeps a stale entry before CreateDropItem rebuilds it.
        foreach (PDDropObject item in body.addedDropObjects)
        {
            if (ItemManager.ContainsKey(item.id))
            {
                ItemManager[item.id].Kill();
                ItemManager.Remove(item.id);
                AcquiredItemManager.Remove(item.id);
            }
        }
        
        // Creation runs for every listed entry, including ones that were not in the scene before.
        foreach (PDAccountHero hero in body.addedAccountHeroes)
        {
            CreateUserObject(hero);
        }

        foreach (PDMonsterInstance monster in body.addedMonsters)
        {
            CreateMonster(monster);
        }

        foreach (PDDropObject item in body.addedDropObjects)
        {
            CreateDropItem(item);
        }

        _view.gameUI.EndLoadingDisplay();

        if (Location == PlayerLocation.Town)
        {
            _view.gameUI.ShowRightBottomTownMenu(true);
        }
        else
        {
            _view.gameUI.ShowRightBottomBattleMenu(true);
        }

        _view.gameUI.ChangeFlyingButton(false);
    }

    /// <summary>
    /// Another hero's flight ended. The cached data gets the new position and yaw and falls back to
    /// StanMoveSpeed. The scene object is taken out of flying, placed by force, turned to the
    /// body's yaw and given refreshed speed.
    /// </summary>
    public void ReceiveEndFlyEvent(SEBEndFlyEventBody body)
    {
        Debug.Log("ReceiveEndFlyEvent");
        int heroId = body.accountHeroId;

        if (heroDataManager.ContainsKey(heroId))
        {
            heroDataManager[heroId].Position = new Vector3(body.position.x, body.position.y, body.position.z);
            heroDataManager[heroId].RotationY = body.rotationY;
            heroDataManager[heroId].MoveSpeed = HeroDataManager[heroId].StanMoveSpeed;
        }

        if (HeroManager.ContainsKey(heroId))
        {
            HeroManager[heroId].UpdateFlying(false, false, true);
            HeroManager[heroId].SetPositionByForce(new Vector3(body.position.x, body.position.y, body.position.z), -1);
            HeroManager[heroId].transform.eulerAngles = new Vector3(0, body.rotationY, 0);
            HeroManager[heroId].RefreshMoveSpeed();
        }
    }

    /// <summary>
    /// Updates flight points. At zero or below, the end-of-flight countdown starts. A toast warns
    /// when the floored percentage is 10, 5 or 3 and below. With MaxFp 1000, fp 50 gives 5 and
    /// warns once. fp 49 floors to 4, which is outside the thresholds, so the marker resets to 0.
    /// </summary>
    public void ReceiveConsumeMountFPEvent(SEBConsumeMountFPEventBody body)
    {
        Config.instance.SelectedPlayCharacter.Fp = body.fp;

        _view.gameUI.SetFP();

        if (body.fp <= 0)
        {
            _view.gameUI.StartCountDownEndFly();
        }

        int nPercent = Mathf.FloorToInt((float)body.fp / (float)Config.instance.SelectedPlayCharacter.MaxFp * 100);
        if (nPercent == 10 || nPercent == 5 || nPercent <= 3)
        {
            // m_lastWarnedFPPercent stops repeat toasts for the same percentage: fp 30 gives 3 and
            // warns, then fp 20 gives 2 and warns again. Because the reset value is 0, reaching 0%
            // straight after a non-warning percentage shows no toast.
            if (nPercent != m_lastWarnedFPPercent)
            {
                m_lastWarnedFPPercent = nPercent;
                _view.gameUI.DisplayToastMessage(Config.instance.Dic["A02_TXT_100"], ToastType.Normal, ToastPosition.Top);
            }
        }
        else
        {
            m_lastWarnedFPPercent = 0;
        }
    }

    /// <summary>
    /// Another hero started take-off. The cached data gets the flight speed and flying flag, and
    /// the scene object gets speed, flying visuals and the casting-complete effect, and its pet is
    /// removed.
    /// </summary>
    public void ReceiveStartTakeOffEvent(SEBStartTakeOffEventBody body)
    {
        Debug.Log("ReceiveStartTakeOffEvent :: " + body.moveSpeed);

        int heroId = body.accountHeroId;

        if (heroDataManager.ContainsKey(heroId))
        {
            heroDataManager[heroId].MoveSpeed = body.moveSpeed;
            heroDataManager[heroId].UpdateFlying(true);
        }

        if (HeroManager.ContainsKey(heroId))
        {
            HeroManager[heroId].RefreshMoveSpeed();
            HeroManager[heroId].UpdateFlying(true, true, true);
            HeroManager[heroId].PlayFlyCastingEffect(false);
            HeroManager[heroId].PlayFlyCastingCompleteEffect();
            HeroManager[heroId].RemovePet();
        }
    }

    public void ReceiveCompleteTakeOffEvent(SEBCompleteTakeOffEventBody body)
    {
        Debug.Log("ReceiveCompleteTakeOffEvent");
    }

    /// <summary>
    /// Another hero began landing. Only the speed changes in the cached data; its flying flag stays
    /// set until ReceiveCompleteLandingEvent clears it.
    /// </summary>
    public void ReceiveStartLandingEvent(SEBStartLandingEventBody body)
    {
        Debug.Log("ReceiveStartLandingEvent");

        int heroId = body.accountHeroId;

        if (heroDataManager.ContainsKey(heroId))
        {
            heroDataManager[heroId].MoveSpeed = body.moveSpeed;
        }

        if (HeroManager.ContainsKey(heroId))
        {
            HeroManager[heroId].RefreshMoveSpeed();
            HeroManager[heroId].UpdateFlying(false, true, true);
        }
    }

    /// <summary>
    /// Another hero landed. The flying flag is cleared in the cached data, and its object gets
    /// refreshed speed and its pet back.
    /// </summary>
    public void ReceiveCompleteLandingEvent(SEBCompleteLandingEventBody body)
    {
        Debug.Log("ReceiveCompleteLandingEvent");
        int heroId = body.accountHeroId;

        if (heroDataManager.ContainsKey(heroId))
        {
            heroDataManager[heroId].MoveSpeed = body.moveSpeed;
            heroDataManager[heroId].UpdateFlying(false);
        }

        if (HeroManager.ContainsKey(heroId))
        {
            HeroManager[heroId].RefreshMoveSpeed();
            HeroManager[heroId].UpdateParticipatePet();
        }
    }

    /// <summary>
    /// Another hero began the take-off motion, so its casting effect is turned on.
    /// </summary>
    public void ReceiveStartTakeOffMotionEvent(SEBStartTakeOffMotionEventBody body)
    {
        Debug.Log("ReceiveStartTakeOffEvent");

        int heroId = body.accountHeroId;

        if (HeroManager.ContainsKey(heroId))
        {
            HeroManager[heroId].PlayFlyCastingEffect(true);
        }
    }

    /// <summary>
    /// When the cancelled hero is the local player, the progress bar is cleared and the flight
    /// sequence lock is released. For any hero in the scene, the casting effect is turned off.
    /// </summary>
    public void ReceiveHeroTakeOffMotionCanceledEvent(SEBHeroTakeOffMotionCanceledEventBody body)
    {
        int heroId = body.accountHeroId;

        if (PlayerId == heroId)
        {
            _view.gameUI.ClearFlyingProgress();
            CPlayerObject player = HeroManager[PlayerId];
            player.playerControl.IsFlyingSequence = false;
        }

        if (HeroManager.ContainsKey(heroId))
        {
            HeroManager[heroId].PlayFlyCastingEffect(false);
        }
    }

    /// <summary>
    /// Redraws the hero's broom for the new mount tier.
    /// </summary>
    public void ReceiveHeroMountTierChangeEvent(SEBHeroMountTierChangeEventBody body)
    {
        int heroId = body.accountHeroId;

        if (HeroManager.ContainsKey(heroId))
        {
            HeroManager[heroId].GetComponent<SwitchEquipment>().SetBroom(false, body.tier);
        }
    }

    /// <summary>
    /// A cast is applied only when the monster exists both in MonsterDataManager and in the scene.
    /// In the CursedDock location the skill goes through UpdateSkill; elsewhere it is queued
    /// through AddAttackInfo with the same target and yaw.
    /// </summary>
    public virtual void ReceiveMonsterBeginCastEvent(SEBMonsterBeginCastEventBody body)
    {
        if (MonsterDataManager.ContainsKey(body.monsterInstanceId))
        {
            Vector3 targetPosition = new Vector3(body.targetPosition.x, body.targetPosition.y, body.targetPosition.z);

            if (MonsterManager.ContainsKey(body.monsterInstanceId))
            {
                if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.CursedDock)
                {
                    MonsterManager[body.monsterInstanceId].UpdateSkill(body.rotationY, 1, targetPosition);
                }
                else
                {
                    MonsterManager[body.monsterInstanceId].AddAttackInfo(-1, 1, targetPosition, body.rotationY);
                }
            }
        }
    }

    /// <summary>
    /// Updates a hero's PK points in the cached data and its HUD. When the id is the selected
    /// character's CharacterAccountId, the local stats are also refreshed.
    /// </summary>
    public void ReceivePKPointChange(SEBPKPointChangeEventBody body)
    {
        int nAccountHeroId = body.accountHeroId;

        if (heroDataManager.ContainsKey(nAccountHeroId))
        {
            heroDataManager[nAccountHeroId].UpdatePkPoint(body.pkPoint);
        }

        if (HeroManager.ContainsKey(nAccountHeroId))
        {
            HeroManager[nAccountHeroId].UpdateHud();
        }

        if (Config.instance.SelectedPlayCharacter.CharacterAccountId == nAccountHeroId)
        {
            // The current battle power is saved before PkPoint changes and UpdateBattlePower
            // recomputes it, so DisplayBattlePower can compare the old value with the new one.
            _view.gameUI.SaveCurrentBattlePower();
            Config.instance.SelectedPlayCharacter.PkPoint = body.pkPoint;
            Config.instance.SelectedPlayCharacter.UpdateBattlePower();
            _view.gameUI.DisplayBattlePower();
            _view.gameUI.UpdatePlayerHUD();
            _view.gameUI.SetBattlePower();
        }
    }

    /// <summary>
    /// A duplicate added id is not added twice. removedEnemyId is applied only when greater than 0,
    /// so 0 means nothing is removed.
    /// </summary>
    public void ReceiveEnemyAdd(SEBEnemyAddEventBody body)
    {
        if (!Config.instance.SelectedPlayCharacter.EnemyIdList.Contains(body.addedEnemyId))
        {
            Config.instance.SelectedPlayCharacter.EnemyIdList.Add(body.addedEnemyId);
        }

        if (body.removedEnemyId > 0)
        {
            Config.instance.SelectedPlayCharacter.EnemyIdList.Remove(body.removedEnemyId);
        }
    }

    /// <summary>
    /// Marks a party member as being in the same place, stores its position, and adds its marker to
    /// the map.
    /// </summary>
    public void ReceivePartyMemberPlaceEnterEvent(SEBPartyMemberPlaceEnterEventBody body)
    {
        PartyMember member = Config.instance.SelectedPlayCharacter.MyParty.PartyMemberList.Find(pm => pm.AccountHeroId == body.memberId);
        member.IsSamePlace = true;
        member.SetPosition(body.position);
        Debug.Log("Party Member Enter");
        _view.gameUI.CreatePartyMemberOnMap(member.AccountHeroId, member.position);
    }

    /// <summary>
    /// Marks the party member as gone from this place and removes its map marker.
    /// </summary>
    public void ReceivePartyMemberPlaceExitEvent(SEBPartyMemberPlaceExitEventBody body)
    {
        PartyMember member = Config.instance.SelectedPlayCharacter.MyParty.PartyMemberList.Find(pm => pm.AccountHeroId == body.memberId);
        member.IsSamePlace = false;
        Debug.Log("Party Member Exit");
        _view.gameUI.RemovePartyMemberOnMap(member.AccountHeroId);
    }

    /// <summary>
    /// Moves an existing party member's stored position and its map marker.
    /// </summary>
    public void ReceivePartyMemberPositionChangedEvent(SEBPartyMemberPositionChangedEventBody body)
    {
        PartyMember member = Config.instance.SelectedPlayCharacter.MyParty.PartyMemberList.Find(pm => pm.AccountHeroId == body.memberId);
        member.SetPosition(body.position);
        _view.gameUI.UpdatePartyMemberOnMap(member.AccountHeroId, member.position);
    }

    /// <summary>
    /// Stores the new arena winner before refreshing any HUD. The previous winner's HUD is
    /// refreshed by key, and the new winner's by scanning every object for a matching
    /// AccountHeroData id. If the winner is not the local player, the arena buff end time is
    /// cleared and the buff UI refreshed.
    /// </summary>
    public void ReceiveArenaWinnerChangeEvent(SEBArenaWinnerChangeEventBody body)
    {
        int nPreviousWinnerId = Config.instance.SelectedPlayCharacter.ArenaWinnerId;
        Config.instance.SelectedPlayCharacter.ArenaWinnerId = body.winnerId;

        if (HeroManager.ContainsKey(nPreviousWinnerId))
        {
            HeroManager[nPreviousWinnerId].UpdateHud();
        }

        foreach (KeyValuePair<int, CPlayerObject> temp in heroManager)
        {
            if (temp.Value != null)
            {
                if (temp.Value.AccountHeroData.AccountHeroId == body.winnerId)
                {
                    temp.Value.UpdateHud();
                }
            }
        }

        if (body.winnerId != PlayerId)
        {
            Config.instance.Arena.ClearBuffEndTime();
            _view.gameUI.UpdateBuffs();
        }
    }

    /// <summary>
    /// Follows the same steps as the arena handler, using the tournament winner id and
    /// TournamentArenaFinal's buff timer.
    /// </summary>
    public void ReceiveTournamentArenaWinnerChangeEvent(SEBTournamentArenaWinnerChangeEventBody body)
    {
        int nPreviousWinnerId = Config.instance.SelectedPlayCharacter.TournamentArenaWinnerId;
        Config.instance.SelectedPlayCharacter.TournamentArenaWinnerId = body.winnerId;

        if (HeroManager.ContainsKey(nPreviousWinnerId))
        {
            HeroManager[nPreviousWinnerId].UpdateHud();
        }

        foreach (KeyValuePair<int, CPlayerObject> temp in heroManager)
        {
            if (temp.Value != null)
            {
                if (temp.Value.AccountHeroData.AccountHeroId == body.winnerId)
                {
                    temp.Value.UpdateHud();
                }
            }
        }

        if (body.winnerId != PlayerId)
        {
            Config.instance.TournamentArenaFinal.ClearBuffEndTime();
            _view.gameUI.UpdateBuffs();
        }
    }

    public void DisplayWinner(string sDescription, string sArgs)
    {
        _view.gameUI.DisplayEventSystemMessage(sDescription, sArgs);
    }

    public void ReceiveGuildBattlefieldWinnerChangeEvent(SEBGuildBattlefieldWinnerChangeEventBody body)
    {
    }

    /// <summary>
    /// Looks up system message id 31. If it is present, its description is formatted with the guild
    /// name after RTL.Convert; if it is absent, nothing is shown.
    /// </summary>
    public void DisplayBattlefieldWinner(string sGuildName)
    {
        SystemMessage battleMessage = Config.instance.SystemMessageList.Find(id => id.MessageId == 31);

        if (battleMessage != null)
        {
            _view.gameUI.EventSystemMessage(string.Format(battleMessage.Description, RTL.Convert(sGuildName, RTL.NumberFormat.English, false)));
        }
    }

    public void ReceiveBossAnnihilationFinishedEvent(SEBBossAnnihilationFinishedEventBody body)
    {
        Config.instance.BossAnnihilation.SetFinished(true);
    }

    /// <summary>
    /// Sets the new enchant level on the first cached gear whose slot matches, then stops. If no
    /// slot matches, the data is unchanged. The scene object's material is updated whenever the
    /// hero is present, even if no cached slot matched.
    /// </summary>
    public void ReceiveHeroGearEnchantLevelChangedEvent(SEBHeroGearEnchantLevelChangedEventBody body)
    {
        if (HeroDataManager.ContainsKey(body.accountHeroId))
        {
            var HeroGear = HeroDataManager[body.accountHeroId].EquippedGears;
            for (int i = 0; i < HeroGear.Length; i++)
            {
                if (HeroGear[i].equippedGearSlotId == body.gearSlotId)
                {
                    HeroGear[i].enchantLevel = body.enchantLevel;
                    break;
                }
            }
        }

        if (HeroManager.ContainsKey(body.accountHeroId))
        {
            HeroManager[body.accountHeroId].GetComponent<SwitchEquipment>().SetEquipmentMaterial(body.gearSlotId, body.enchantLevel);
        }
    }

    /// <summary>
    /// Places a monster by force at the broadcast position and yaw.
    /// </summary>
    public void ReceiveMonsterTeleportEvent(SEBMonsterTeleportEventBody body)
    {
        if(MonsterManager.ContainsKey(body.monsterInstanceId))
        {
            CMonsterObject monster = MonsterManager[body.monsterInstanceId];
            Vector3 positionTel = new Vector3(body.position.x, body.position.y, body.position.z);
            monster.SetPositionByForce(positionTel, body.rotationY);
        }
    }

    /// <summary>
    /// Needs both the scene object and the cached data. A visible costume with id above 0 sets the
    /// character index, applies the weapon from equipped gears, and then the costume. A hidden
    /// costume or id 0 re-initialises equipment, removes the costume and re-applies gear.
    /// </summary>
    public void ReceiveCostumeChangedEvent(SEBCostumeChangedEventBody body)
    {
        if (HeroManager.ContainsKey(body.accountHeroId) && HeroDataManager.ContainsKey(body.accountHeroId) == true)
        {
            var switchEquip = HeroManager[body.accountHeroId].GetComponent<SwitchEquipment>();
            if (body.costumeId > 0 && body.costumeVisible)
            {
                switchEquip.SetCharacterIdx(HeroManager[body.accountHeroId].CharacterId);
                ChangeWeapon(switchEquip,HeroDataManager[body.accountHeroId].EquippedGears);
                switchEquip.SetCostume(body.costumeId, null);
            }
            else
            {
                switchEquip.Init(HeroManager[body.accountHeroId].CharacterId, HeroDataManager[body.accountHeroId].EquippedGears);
                switchEquip.RemoveCostume();
                StartChangeEquipment(switchEquip, HeroDataManager[body.accountHeroId].EquippedGears);
            }
        }
    }

    /// <summary>
    /// Rescales the hero for its new hero id.
    /// </summary>
    public void ReceiveHeroAdvanceEvent(SEBHeroAdvanceEventBody body)
    {
        AdvanceCharacterScale(body.accountHeroId, body.heroId);

    }

    /// <summary>
    /// Builds the local player. Any existing object named "Player" is destroyed first. The prefab
    /// path joins "Avatar/Player0" with ParentHeroId, so ParentHeroId 2 gives "Avatar/Player02".
    /// The object stays "Untagged" until it is registered and placed, and only then is tagged
    /// "Player".
    /// </summary>
    public virtual void CreatePlayerObject(PDAccountHero myAccountHero)
    {
        Debug.Log("Create Player :: " + myAccountHero.accountHeroId);

        if(GameObject.Find("Player") != null)
        {
            Debug.Log("Remove");
            GameObject.Destroy(GameObject.Find("Player"));
        }

        Config.instance.FieldOfHonor.MyAccountHero = myAccountHero;

        GameObject player = Resources.Load<GameObject>("Avatar/Player0" + Config.instance.SelectedPlayCharacter.ParentHeroId);

        Debug.Log("Create Position :: " + new Vector3(myAccountHero.position.x, myAccountHero.position.y, myAccountHero.position.z));

        // The spawn point goes through AdjustDestinationPoint with the current flying flag before
        // the object is created at the hero's yaw.
        player = GameObject.Instantiate(player, AdjustDestinationPoint(new Vector3(myAccountHero.position.x, myAccountHero.position.y, myAccountHero.position.z), Config.instance.SelectedPlayCharacter.IsFlying), Quaternion.Euler(0, myAccountHero.rotationY, 0));
        player.name = "Player";
        player.tag = "Untagged";

        Character selectedCharacter = Config.instance.SelectedPlayCharacter;
        selectedCharacter.ClearGoodsBuffs();
        _view.gameUI.SaveCurrentBattlePower();
        _view.gameUI.UpdateBuffs();


        if(selectedCharacter.InDungeonInfo.Location == PlayerLocation.Region)
        {
            // In a Region, the difficulty is read from the second underscore-separated part of the
            // scene name; a scene named X_3 gives 3. A missing or non-numeric part makes this line
            // throw.
            Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonDifficultyLevel = int.Parse(_view.gameObject.scene.name.Split('_')[1]);
        }


        selectedCharacter.Hp = myAccountHero.hp;
        selectedCharacter.HpBar = myAccountHero.hp;
        selectedCharacter.Fp = myAccountHero.fp;
        _view.gameUI.SetFP();

        PlayerId = Config.instance.SelectedPlayCharacter.CharacterAccountId;

        if (_view != null && _view.gameObject != null)
        {
            // The continent id also comes from the scene name: one part gives 0, two parts give
            // the parsed second part, and any other count leaves ContinentId unchanged.
            string[] continentName = _view.gameObject.scene.name.Split('_');

            if (continentName.Length == 1)
                selectedCharacter.ContinentId = 0;
            else if (continentName.Length == 2)
                selectedCharacter.ContinentId = Int32.Parse(continentName[1]);
        }

        // The opened continent is only ever raised, never lowered.
        if (selectedCharacter.OpenedContinentId < selectedCharacter.ContinentId)
        {
            selectedCharacter.UpdateOpenContinent(selectedCharacter.ContinentId);
        }

        CPlayerObject playerObject = player.GetComponent<CPlayerObject>();
        playerObject.Id = selectedCharacter.CharacterAccountId;
        playerObject.SetPlayer(new AccountHero(myAccountHero));
        // Heroes with heroId above 10 take the ViewScale of the matching DefaultCharacterList
        // entry.
        if(myAccountHero.heroId > 10)
        {
            float scale = Config.instance.DefaultCharacterList.Find(a=> a.CharacterId == myAccountHero.heroId).ViewScale;
            playerObject.ChangeScale(scale);
        }

        playerObject.RemoveEffect();

        // Replays abnormal states that are already active. Each id is resolved through
        // HeroSkillList, and ids 13, 14 and 15 start duration effects 102, 202 and 302; other ids
        // only log.
        if(myAccountHero.abnormalStateEffects != null && myAccountHero.abnormalStateEffects.Length != 0)
        {
            for (int i = 0; i < myAccountHero.abnormalStateEffects.Length; ++i)
            {
                AbnormalState state = Config.instance.HeroSkillList.Find(a => a.AbnormalState != null && a.AbnormalState.AbnormalStateId == myAccountHero.abnormalStateEffects[i].abnormalStateId).AbnormalState;
                Debug.Log("Abnormal State :: " + state.AbnormalStateId);
                if (state.AbnormalStateId == 13)
                {
                    playerObject.SkillDurationEffectEvent(102);
                }
                else if (state.AbnormalStateId == 14)
                {
                    playerObject.SkillDurationEffectEvent(202);
                }
                else if (state.AbnormalStateId == 15)
                {
                    playerObject.SkillDurationEffectEvent(302);
                }
            }
        }


        // The broom is set from mountTier first. A visible costume with id above 0 is applied
        // together with the gear list. Otherwise equipment is re-initialised, any costume removed,
        // and each equipped slot changed with its gear id and enchant level.
        var switchEquipment = player.GetComponent<SwitchEquipment>();
        switchEquipment.SetBroom(false, myAccountHero.mountTier);
        if (Config.instance.SelectedPlayCharacter.CostumeId > 0 && Config.instance.SelectedPlayCharacter.CostumeVisible)
        {
            switchEquipment.SetCharacterIdx(selectedCharacter.CharacterId);
            switchEquipment.SetCostume(Config.instance.SelectedPlayCharacter.CostumeId, Config.instance.SelectedPlayCharacter.EquippedHeroGearList);
        }
        else
        {
            switchEquipment.Init(selectedCharacter.CharacterId, Config.instance.SelectedPlayCharacter.EquippedHeroGearList);
            switchEquipment.RemoveCostume();
            for (int i = 0; i < Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Count; i++)
            {
                EquippedHeroGear temp = Config.instance.SelectedPlayCharacter.EquippedHeroGearList[i];
                switchEquipment.ChangeEquipment(temp.SlotId, temp.HeroGear.GearId, temp.HeroGear.EnchantLevel);
            }
        }

        // The object is registered before AdjustHeroPositionToPortal runs. The cached data entry
        // is always replaced with a fresh AccountHero built from the same packet.
        HeroManager.Add(myAccountHero.accountHeroId, playerObject);

        if (!HeroDataManager.ContainsKey(myAccountHero.accountHeroId))
        {
            HeroDataManager.Add(myAccountHero.accountHeroId, new AccountHero(myAccountHero));
        }
        else 
        {
            HeroDataManager[myAccountHero.accountHeroId] = new AccountHero(myAccountHero);
        }

        AdjustHeroPositionToPortal(playerObject);

        player.tag = "Player";

        // A character without a guild shows an empty guild name on the HUD.
        string guildName = selectedCharacter.Guild != null ? selectedCharacter.Guild.Name : string.Empty;

        playerObject.SetHUD(selectedCharacter.ColoredName, selectedCharacter.FameId, selectedCharacter.FameTitle,
            selectedCharacter.Tradition, guildName, selectedCharacter.AchieveId, selectedCharacter.AchieveTitle, selectedCharacter.FullMoonBuffId);

        _view.gameUI.SetHP();
        _view.gameUI.SetFP();

        // The minimap marker uses the final transform, after any portal adjustment.
        _view.gameUI.CreatePlayerOnMap(playerObject.transform.position, playerObject.transform.eulerAngles.y);
    }
    #endregion
}
