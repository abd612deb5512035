/*
 * Spawns other players' avatars into the scene and decides, from the local character's PvP mode
 * and location, whether each one is friendly (tag "Player", layer "User") or hostile (tag "Mob",
 * layer "Mob"). CreateUserAsync and CreateUser both load an avatar prefab and place it with
 * AdjustDestinationPoint, which reads terrain height from GetMapHeight; InitializeHeightInfo must
 * have filled that height data first. Both then classify the avatar, register it in HeroManager
 * and dress it through SwitchEquipment. SetFieldPvpMode and ChangePvpEnemy later reclassify
 * avatars already in HeroManager. The remaining methods handle level-up tracking and UI refresh,
 * skill degree updates, returning to the previous scene and retargeting monsters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ClientCommon.PacketData;
using ClientCommon.ServerEventBody;
using TapjoyUnity;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/**
 * Encapsulates all methods and fields related to the in-game logic.
 */
public partial class InGameController : ViewController
{
    /*
     * Create other users asynchronously.
     */
    public IEnumerator CreateUserAsync(AccountHero accountHero, PDAccountHero hero = null)
    {
        // If this hero already has an avatar, no second one is spawned, but its DicAccountAsyn
        // entry is still removed, the same as after a successful spawn.
        if (HeroManager.ContainsKey(accountHero.AccountHeroId))
        {
            DicAccountAsyn.Remove(accountHero.AccountHeroId);
            yield break;
        }

        // The prefab path is "Avatar/Player1" followed by the id returned by GetParentHeroId.
        // Yielding on the request suspends the coroutine until the asset has loaded.
        var req = Resources.LoadAsync("Avatar/Player1" + Config.instance.GetParentHeroId(accountHero.HeroId));
        yield return req;

        // The spawn point is the server position snapped onto the nav mesh by
        // AdjustDestinationPoint, rotated only around the Y axis.
        var user = GameObject.Instantiate(req.asset as GameObject,
            AdjustDestinationPoint(new Vector3(accountHero.Position.x, accountHero.Position.y, accountHero.Position.z),
                accountHero.IsFlying),
            Quaternion.Euler(0, accountHero.RotationY, 0));
        
        Debug.Log("Create User Object");
        user.name = accountHero.AccountHeroId.ToString();

        // Every new avatar starts as hostile. The switch below can only turn it friendly, so any
        // mode or condition it does not match leaves it hostile, including mode 1.
        user.tag = "Mob";
        user.layer = LayerMask.NameToLayer("Mob");

        var playerObject = user.GetComponent<CPlayerObject>();
        // The skin stays hidden while equipment and costume are applied. It is shown again further
        // down, subject to the NotLoadingUserId preference.
        playerObject.transform.Find("Skin").gameObject.SetActive(false);

        //일반마을, 필드 필드 pk모드에 따라 유저 레이어 셋팅
        var nPvpMode = Config.instance.SelectedPlayCharacter.PvpModeId;
        // Outside a Region the mode is forced to 0, so everyone is friendly. The three PK-enabled
        // areas checked next restore the character's real mode.
        if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location != PlayerLocation.Region)
            nPvpMode = 0;

        if (Config.instance.ActualTraining.PkEnabled && Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.ActualTraining ||
            Config.instance.GouthanMine.PkEnabled && Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.GouthanMine ||
            Config.instance.TradeShip.PkEnabled && Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.TradeShip)
            nPvpMode = Config.instance.SelectedPlayCharacter.PvpModeId;

        // Inside a Region, a continent with PK disabled also forces mode 0. If no continent
        // matches ContinentId, the mode is kept.
        if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.Region)
        {
            var cur_continent = Config.instance.ContinentList.Find(delegate (Continent a)
            {
                return a.ContinentId == Config.instance.SelectedPlayCharacter.ContinentId;
            });

            if (cur_continent != null)
            {
                if (!cur_continent.PkEnabled)
                    nPvpMode = 0;
            }
        }

        // Example: in mode 4, a hero with ChaoticStepId 2 becomes friendly, while one with step 3
        // keeps the hostile default.
        switch (nPvpMode)
        {
            case 0:
                {
                    user.tag = "Player";
                    user.layer = LayerMask.NameToLayer("User");
                }
                break;
            case 2: //팀모드
                {
                    // List<int>.Find returns 0 when nothing matches, so "== 0" means the hero is
                    // not in EnemyIdList and becomes friendly. An id of 0 would also count as not
                    // found.
                    if (Config.instance.SelectedPlayCharacter.EnemyIdList.Find(delegate (int a)
                    {
                        return a == accountHero.AccountHeroId;
                    }) == 0)
                    {
                        user.tag = "Player";
                        user.layer = LayerMask.NameToLayer("User");
                    }
                }
                break;
            case 3: // 패밀리,팀모드
                {
                    // Party and guild membership are checked separately, and either one makes the
                    // avatar friendly. A null party, member list or guild only skips its own
                    // check.
                    if (Config.instance.SelectedPlayCharacter.MyParty != null)
                        if (Config.instance.SelectedPlayCharacter.MyParty.InstanceId != 0 ||
                            Config.instance.SelectedPlayCharacter.MyParty.InstanceId != -1)
                            if (Config.instance.SelectedPlayCharacter.MyParty.PartyMemberList != null)
                                if (Config.instance.SelectedPlayCharacter.MyParty.PartyMemberList.Find(
                                        delegate (PartyMember a)
                                        {
                                            return a.AccountHeroId == accountHero.AccountHeroId;
                                        }) != null)
                                {
                                    user.tag = "Player";
                                    user.layer = LayerMask.NameToLayer("User");
                                }

                    if (Config.instance.SelectedPlayCharacter.Guild != null)
                        if (Config.instance.SelectedPlayCharacter.Guild.GuildMemberList != null)
                            if (Config.instance.SelectedPlayCharacter.Guild.GuildMemberList.Find(delegate (GuildMember a)
                            {
                                return a.AccountHeroId == accountHero.AccountHeroId;
                            }) != null)
                            {
                                user.tag = "Player";
                                user.layer = LayerMask.NameToLayer("User");
                            }
                }
                break;
            case 4:
                {
                    if (accountHero.ChaoticStep.ChaoticStepId < 3)
                    {
                        user.tag = "Player";
                        user.layer = LayerMask.NameToLayer("User");
                    }
                }
                break;
        }

        // Id and InitUser are set before the avatar is registered in HeroManager, so the
        // registered object already carries its account data.
        playerObject.Id = accountHero.AccountHeroId;
        playerObject.InitUser(accountHero);

        // For HeroId above 10, the view scale comes from the DefaultCharacterList entry whose
        // CharacterId equals HeroId. Such an entry must exist, because ViewScale is read from the
        // Find result directly.
        if (accountHero.HeroId > 10)
        {
            var scale = Config.instance.DefaultCharacterList.Find(delegate (DefaultCharacter a)
            {
                return a.CharacterId == accountHero.HeroId;
            }).ViewScale;
            playerObject.ChangeScale(scale);
        }

        // HeroManager.Add rejects duplicate keys. Only the ContainsKey check at the start of the
        // coroutine stands in front of it.
        HeroManager.Add(accountHero.AccountHeroId, playerObject);

        /* Make sure users are placed correctly when creating users asynchronously. */
        HeroManager[accountHero.AccountHeroId].transform.position =
            new Vector3(accountHero.Position.x, accountHero.Position.y, accountHero.Position.z);

        // Clearing the DicAccountAsyn entry marks this hero as done, here and in the early return
        // at the top.
        DicAccountAsyn.Remove(accountHero.AccountHeroId);

        // The character index is set before the mount and gear calls, which then act on that
        // character's model.
        var switchEquipment = playerObject.GetComponent<SwitchEquipment>();
        switchEquipment.SetCharacterIdx(accountHero.HeroId);

        // 탈것 적용
        switchEquipment.SetBroom(false, accountHero.MountTier);

        // With a visible costume, only the slots handled by ChangeWeapon are applied and the
        // costume is set over them. Otherwise the full gear set is initialised, any costume is
        // removed and each gear piece is applied.
        if (accountHero.CostumeId > 0 && accountHero.CostumeVisible)
        {
            ChangeWeapon(switchEquipment, accountHero.EquippedGears);

            switchEquipment.SetCostume(accountHero.CostumeId);
        }
        else
        {
            switchEquipment.Init(accountHero.HeroId, accountHero.EquippedGears);
            switchEquipment.RemoveCostume();
            StartChangeEquipment(switchEquipment, accountHero.EquippedGears);
        }

        // The skin is shown unless the NotLoadingUserId preference equals 1. In the Arena and both
        // tournament arenas it is shown even then.
        if (PlayerPrefs.GetInt("NotLoadingUserId", 0) != 1 ||
            Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.Arena ||
            Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.TournamentArenaTrial ||
            Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.TournamentArenaFinal
            )
            playerObject.transform.Find("Skin").gameObject.SetActive(true);

        // A hero with Hp of 0 or less spawns dead. The "Dead" tag replaces the Player or Mob tag,
        // but the layer chosen above stays. The hero also stops riding its pet and collecting.
        if(accountHero.Hp <= 0)
        {
            playerObject.Dead = true;
            playerObject.GetComponent<Animator>().SetBool("dead", true);
            playerObject.tag = "Dead";

            playerObject.EndRidePet();
            playerObject.SleepCollect();
        }

        // Portal adjustment runs last, after the server position has been applied above.
        AdjustHeroPositionToPortal(playerObject);
        
        // The optional PDAccountHero restores the hero's active abnormal states. Without it, or
        // with an empty list, none are applied.
        if (hero != null)
        {
            if (hero.abnormalStateEffects != null && hero.abnormalStateEffects.Length > 0)
            {
                for (var i = 0; i < hero.abnormalStateEffects.Length; i++)
                {
                    // Each effect is matched to the first hero skill whose AbnormalState has the
                    // same id. A match must exist, because AbnormalState is read from the Find
                    // result directly.
                    var abnormalState = Config.instance.HeroSkillList.Find(x =>
                            x.AbnormalState != null &&
                            x.AbnormalState.AbnormalStateId == hero.abnormalStateEffects[i].abnormalStateId)
                        .AbnormalState;

                    // States 13, 14 and 15 each also trigger a duration effect (102, 202 and 302)
                    // before the state itself is added.
                    if (abnormalState.AbnormalStateId == 13)
                        playerObject.SkillDurationEffectEvent(102);
                    else if (abnormalState.AbnormalStateId == 14)
                        playerObject.SkillDurationEffectEvent(202);
                    else if (abnormalState.AbnormalStateId == 15)
                        playerObject.SkillDurationEffectEvent(302);

                    playerObject.AddAbnormalState(abnormalState, hero.abnormalStateEffects[i].instanceId,
                        hero.abnormalStateEffects[i].skillLevel, hero.abnormalStateEffects[i].skillId);
                }
            }
        }

    }

    /*
    * Create other users at the same time.
    */
    public virtual void CreateUser(AccountHero accountHero)
    {
        // This is the blocking counterpart of CreateUserAsync, with the same placement and PvP
        // classification. It does not touch DicAccountAsyn, does not reapply the raw position,
        // sets no mount, costume or abnormal state, and always applies the full gear set.
        if (HeroManager.ContainsKey(accountHero.AccountHeroId))
            return;

        // Resources.Load loads the prefab synchronously, so the avatar exists in HeroManager as
        // soon as this method returns.
        var asset = Resources.Load("Avatar/Player1" + Config.instance.GetParentHeroId(accountHero.HeroId))
            as GameObject;

        var user = GameObject.Instantiate(asset,
                            AdjustDestinationPoint(new Vector3(accountHero.Position.x, accountHero.Position.y, accountHero.Position.z), accountHero.IsFlying),
                            Quaternion.Euler(0, accountHero.RotationY, 0));

        user.name = accountHero.AccountHeroId.ToString();

        // The hostile default and the switch below follow the same rules as in CreateUserAsync:
        // only matched conditions make the avatar friendly.
        user.tag = "Mob";
        user.layer = LayerMask.NameToLayer("Mob");

        var playerObject = user.GetComponent<CPlayerObject>();
        playerObject.transform.Find("Skin").gameObject.SetActive(false);

        //일반마을, 필드 필드 pk모드에 따라 유저 레이어 셋팅
        var nPvpMode = Config.instance.SelectedPlayCharacter.PvpModeId;
        if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location != PlayerLocation.Region)
            nPvpMode = 0;

        if (Config.instance.ActualTraining.PkEnabled && Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.ActualTraining ||
            Config.instance.GouthanMine.PkEnabled && Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.GouthanMine ||
            Config.instance.TradeShip.PkEnabled && Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.TradeShip)
            nPvpMode = Config.instance.SelectedPlayCharacter.PvpModeId;

        if(Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.Region)
        {
            var cur_continent = Config.instance.ContinentList.Find(delegate (Continent a)
            {
                return a.ContinentId == Config.instance.SelectedPlayCharacter.ContinentId;
            });

            if(cur_continent != null)
            {
                if (!cur_continent.PkEnabled)
                    nPvpMode = 0;
            }
        }

        // Mode 0 makes the avatar friendly. Mode 2 makes it friendly unless it is in EnemyIdList,
        // mode 3 if it is a party or guild member, and mode 4 if its ChaoticStepId is below 3.
        // Every other mode stays hostile.
        switch (nPvpMode)
        {
            case 0:
                {
                    user.tag = "Player";
                    user.layer = LayerMask.NameToLayer("User");
                }
                break;
            case 2: //팀모드
                {
                    if(Config.instance.SelectedPlayCharacter.EnemyIdList.Find(delegate(int a)
                    {
                        return a == accountHero.AccountHeroId;
                    }) == 0)
                    {
                        user.tag = "Player";
                        user.layer = LayerMask.NameToLayer("User");
                    }
                }
                break;
            case 3: // 패밀리,팀모드
                {
                    if (Config.instance.SelectedPlayCharacter.MyParty != null)
                        if (Config.instance.SelectedPlayCharacter.MyParty.InstanceId != 0 || Config.instance.SelectedPlayCharacter.MyParty.InstanceId != -1)
                            if (Config.instance.SelectedPlayCharacter.MyParty.PartyMemberList != null)
                                if (Config.instance.SelectedPlayCharacter.MyParty.PartyMemberList.Find(delegate (PartyMember a)
                                {
                                    return a.AccountHeroId == accountHero.AccountHeroId;
                                }) != null)
                                {
                                    user.tag = "Player";
                                    user.layer = LayerMask.NameToLayer("User");
                                }

                    if (Config.instance.SelectedPlayCharacter.Guild != null)
                        if (Config.instance.SelectedPlayCharacter.Guild.GuildMemberList != null)
                            if (Config.instance.SelectedPlayCharacter.Guild.GuildMemberList.Find(delegate (GuildMember a)
                            {
                                return a.AccountHeroId == accountHero.AccountHeroId;
                            }) != null)
                            {
                                user.tag = "Player";
                                user.layer = LayerMask.NameToLayer("User");
                            }
                }
                break;
            case 4:
                {
                    if(accountHero.ChaoticStep.ChaoticStepId < 3)
                    {
                        user.tag = "Player";
                        user.layer = LayerMask.NameToLayer("User");
                    }
                }
                break;
        }

        playerObject.Id = accountHero.AccountHeroId;
        playerObject.InitUser(accountHero);

        if(accountHero.HeroId > 10)
        {
            var scale = Config.instance.DefaultCharacterList.Find(delegate (DefaultCharacter a) {
                return a.CharacterId == accountHero.HeroId;
            }).ViewScale;
            playerObject.ChangeScale(scale);
        }

        // Registration happens before gear is applied, so HeroManager already holds the avatar
        // while its equipment is being changed.
        HeroManager.Add(accountHero.AccountHeroId, playerObject);
        var switchEquipment = playerObject.GetComponent<SwitchEquipment>();
        switchEquipment.SetCharacterIdx(accountHero.HeroId);
        switchEquipment.Init(accountHero.HeroId, accountHero.EquippedGears);

        StartChangeEquipment(switchEquipment, accountHero.EquippedGears);

        if (PlayerPrefs.GetInt("NotLoadingUserId", 0) != 1 || 
            Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.Arena ||
            Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.TournamentArenaTrial ||
            Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.TournamentArenaFinal
            )
            playerObject.transform.Find("Skin").gameObject.SetActive(true);

        // A dead hero's tag becomes "Dead", replacing the classification made above, while its
        // layer is kept.
        if (accountHero.Hp <= 0)
        {
            playerObject.Dead = true;
            playerObject.GetComponent<Animator>().SetBool("dead",true);
            playerObject.tag = "Dead";

            playerObject.EndRidePet();
            playerObject.SleepCollect();
        }

        AdjustHeroPositionToPortal(playerObject);
    }

    /// <summary>
    /// Applies each gear entry to its own slot, in array order. A null switchEquipment skips every
    /// entry, and the array itself must not be null.
    /// </summary>
    public void StartChangeEquipment(SwitchEquipment switchEquipment, PDAccountHeroGear[] heroGear)
    {
        for (var idx = 0; idx < heroGear.Length; idx++)
        {
            if (switchEquipment != null) switchEquipment.ChangeEquipment(heroGear[idx].equippedGearSlotId, heroGear[idx].gearId, heroGear[idx].enchantLevel);
        }
    }

    /// <summary>
    /// Applies only slots 6 and 7 from the gear list. If no entry uses slot 6, slot 6 is set to
    /// gear 0 with enchant 0. Example: gear in slots 2 and 7 applies slot 7 and resets slot 6,
    /// while gear in slots 6 and 7 applies both.
    /// </summary>
    public void ChangeWeapon(SwitchEquipment switchEquipment, PDAccountHeroGear[] heroGear)
    {
        PDAccountHeroGear accountHeroGear = null;

        bool isChangedWeaponEquipment = false;

        for (var i = 0; i < heroGear.Length; i++)
        {
            accountHeroGear = heroGear[i];

            if (accountHeroGear.equippedGearSlotId == 6)
            {
                switchEquipment.ChangeEquipment(accountHeroGear.equippedGearSlotId, accountHeroGear.gearId, accountHeroGear.enchantLevel);
                isChangedWeaponEquipment = true;
            }
            if (accountHeroGear.equippedGearSlotId == 7)
            {
                switchEquipment.ChangeEquipment(accountHeroGear.equippedGearSlotId, accountHeroGear.gearId, accountHeroGear.enchantLevel);
            }
        }

        if (!isChangedWeaponEquipment)
        {
            switchEquipment.ChangeEquipment(6, 0, 0);
        }
    }

    /*
     * 특정 위치에서 높이값을 가져옴.
     */
    public float GetMapHeight(Vector3 position)
    {
        // Without loaded height data every height is 0. AdjustDestinationPoint then relies on nav
        // mesh sampling alone.
        if (_heightInfo == null)
        {
            return 0;
        }

        // World coordinates become grid cells by subtracting the map origin and rounding. Example:
        // origin X 100 and Z 50 with a position of (123.6, y, 60.2) gives cell (24, 10). With a
        // width of 256 that reads index 10 * 256 + 24 = 2584, and the result is that value plus
        // the origin Y.
        var x = Mathf.RoundToInt(position.x - m_fHeightMapZeroX);
        var z = Mathf.RoundToInt(position.z - m_fHeightMapZeroZ);

        // Cells outside the map return 0, not the origin Y, so heights off the grid are absolute
        // zero.
        if (x < 0 || z < 0 || x >= m_fHeightMapWidth || z >= m_fHeightMapHeight)
        {
            return 0;
        }

        return _heightInfo[(z * m_fHeightMapWidth) + x] + m_fHeightMapZeroY;
    }

    /*
     * 높이값 초기화. 값은 gui_map 번들의 HeightMap_[SceneName] 텍스처에 저장된 정보를 사용함.
     */
    private void InitializeHeightInfo()
    {
        // The texture is loaded from the "gui_map" bundle under "HeightMap_" plus the current
        // scene name. If it is missing, the existing height data and origin stay as they were.
        var heightMap = Config.instance.LoadBundleAsset<Texture2D>("gui_map", "HeightMap_" + _view.gameObject.scene.name);

        if (heightMap == null)
        {
            return;
        }

        m_fHeightMapWidth = heightMap.width;
        m_fHeightMapHeight = heightMap.height;

        // The grid origin is the floored position of the "HeightMap_Zero" object. If no such
        // object exists, the previous origin is kept.
        var HeightmapPositionZero = GameObject.Find("HeightMap_Zero");
        if (HeightmapPositionZero != null)
        {
            m_fHeightMapZeroX = Mathf.FloorToInt(HeightmapPositionZero.transform.position.x);
            m_fHeightMapZeroY = Mathf.FloorToInt(HeightmapPositionZero.transform.position.y);
            m_fHeightMapZeroZ = Mathf.FloorToInt(HeightmapPositionZero.transform.position.z);
        }

        // GetPixels32 returns pixels row by row from the bottom row up. That matches the z * width
        // + x lookup in GetMapHeight, with rows along Z and columns along X.
        var map = heightMap.GetPixels32();

        _heightInfo = new int[map.Length];
        for (var idx = 0; idx < map.Length; idx++)
        {
            // Only the alpha channel is used, so heights range from 0 to 255 units above the
            // origin Y.
            _heightInfo[idx] = map[idx].a;
            MaxHeight = Mathf.Max(_heightInfo[idx], MaxHeight);
        }

        // MaxHeight becomes the world-space top of the terrain. AdjustDestinationPoint uses it as
        // the sampling height for flying heroes.
        MaxHeight += m_fHeightMapZeroY;
    }

    /*
     * Checks whether the hero can go to any available portal.
     */
    public bool IsConnectedToAnyPortals(Vector3 position)
    {
        // Only Town and Region can report a portal connection. Every other location returns false.
        if (_location != PlayerLocation.Town && _location != PlayerLocation.Region)
        {
            return false;
        }

        // A continent whose id equals the character's ContinentId must exist, because PortalList
        // is read from the Find result directly. A null portal list returns false.
        var nearestPortals = Config.instance.ContinentList
            .Find(a => a.ContinentId == Config.instance.SelectedPlayCharacter.ContinentId)
            .PortalList;

        if (nearestPortals != null)
        {
            for (var idx = 0; idx < nearestPortals.Count; idx++)
            {
                var portal = new Vector3(nearestPortals[idx].StartXPosition, nearestPortals[idx].StartYPosition,
                    nearestPortals[idx].StartZPosition);

                NavMeshPath path = new NavMeshPath();
                // The path is computed only over the "Walkable" area. The first portal reached by
                // a complete path returns true, and partial or invalid paths are ignored.
                NavMesh.CalculatePath(position, portal, 1 << NavMesh.GetAreaFromName("Walkable"), path);

                if (path.status == NavMeshPathStatus.PathComplete)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /*
     * Snaps a destination point onto the nearest walkable or flightable nav mesh position.
     */
    public Vector3 AdjustDestinationPoint(Vector3 destination, bool flying)
    {
        // Nav mesh points are searched within 7.5 units of the adjusted destination.
        float sampleDistance = 7.5f;
        var navMeshHit = new NavMeshHit();

        // Flying heroes in a Region sample the "Flightable" area at MaxHeight. All other cases
        // sample the "Walkable" area at the terrain height from GetMapHeight.
        if (Location == PlayerLocation.Region && flying)
        {
            destination.y = Inst.MaxHeight;
            NavMesh.SamplePosition(destination, out navMeshHit, sampleDistance,
                1 << NavMesh.GetAreaFromName("Flightable"));
        }
        else
        {
            destination.y = Inst.GetMapHeight(destination);
            NavMesh.SamplePosition(destination, out navMeshHit, sampleDistance,
                1 << NavMesh.GetAreaFromName("Walkable"));
        }

        // Infinite or NaN coordinates in the hit are treated as no nav mesh point found. The
        // destination, with its y already replaced, is then returned unsnapped.
        if (float.IsInfinity(navMeshHit.position.x) || float.IsInfinity(navMeshHit.position.y) ||
            float.IsInfinity(navMeshHit.position.z) ||
            float.IsNaN(navMeshHit.position.x) || float.IsNaN(navMeshHit.position.y) ||
            float.IsNaN(navMeshHit.position.z))
        {
            return destination;
        }

        return navMeshHit.position;
    }

    /// <summary>
    /// Reclassifies every avatar already in HeroManager for a new PvP mode. Unlike the spawn
    /// methods, it can turn avatars hostile as well as friendly, and it always skips the local
    /// player.
    /// </summary>
    public void SetFieldPvpMode(int nPvpMode)
    {
        var enumerator = HeroManager.GetEnumerator();

        var nOriPvpMode = nPvpMode;

        // The mode passed in is kept so the three PK-enabled areas below can restore it after it
        // has been forced to 0.
        var selected_char = Config.instance.SelectedPlayCharacter;

        //타지역, 각종 필드에서는 따로 셋팅하지 않음
        if (selected_char.InDungeonInfo.Location == PlayerLocation.Arena ||
            selected_char.InDungeonInfo.Location == PlayerLocation.GuildBattleField ||
            selected_char.InDungeonInfo.Location == PlayerLocation.TeamBattleField ||
            selected_char.InDungeonInfo.Location == PlayerLocation.FieldOfHonor ||
            selected_char.InDungeonInfo.Location == PlayerLocation.TournamentArenaTrial ||
            selected_char.InDungeonInfo.Location == PlayerLocation.TournamentArenaFinal
            )
            return;

        // In a Region whose continent has PK disabled, the method returns without changing
        // anything, whereas CreateUser forces mode 0 in that case.
        if (selected_char.InDungeonInfo.Location == PlayerLocation.Region)
        {
            var cur_continent = Config.instance.ContinentList.Find(delegate (Continent a)
            {
                return a.ContinentId == Config.instance.SelectedPlayCharacter.ContinentId;
            });

            if (cur_continent != null)
            {
                if(!cur_continent.PkEnabled)
                    return;
            }
        }

        if (selected_char.InDungeonInfo.Location != PlayerLocation.Region)
            nPvpMode = 0;

        if (Config.instance.ActualTraining.PkEnabled && selected_char.InDungeonInfo.Location == PlayerLocation.ActualTraining ||
            Config.instance.GouthanMine.PkEnabled && selected_char.InDungeonInfo.Location == PlayerLocation.GouthanMine ||
            Config.instance.TradeShip.PkEnabled && selected_char.InDungeonInfo.Location == PlayerLocation.TradeShip)
            nPvpMode = nOriPvpMode;

        // Each case walks the HeroManager enumerator once. Mode 0 turns avatars friendly, mode 1
        // turns living ones hostile, and modes 2 to 4 decide per avatar.
        switch (nPvpMode)
        {
            case 0:
                {
                    while (enumerator.MoveNext())
                    {
                        // The local player and avatars already tagged "Player" are left alone.
                        // Dead avatars are not excluded, so their "Dead" tag is replaced.
                        if (enumerator.Current.Value.AccountHeroData.AccountHeroId == PlayerId ||
                            enumerator.Current.Value.CompareTag("Player"))
                            continue;

                        enumerator.Current.Value.tag = "Player";
                        enumerator.Current.Value.gameObject.layer = LayerMask.NameToLayer("User");
                    }
                }
                break;
            case 1:
                {
                    while (enumerator.MoveNext())
                    {
                        // Dead avatars are skipped here, so they keep their "Dead" tag instead of
                        // being marked hostile.
                        if (enumerator.Current.Value.AccountHeroData.AccountHeroId == PlayerId || enumerator.Current.Value.CompareTag("Mob") || enumerator.Current.Value.Dead)
                            continue;

                        enumerator.Current.Value.tag = "Mob";
                        enumerator.Current.Value.gameObject.layer = LayerMask.NameToLayer("Mob");
                    }
                }
                break;
            case 2:
                {
                    while (enumerator.MoveNext())
                    {
                        if (enumerator.Current.Value.AccountHeroData.AccountHeroId == PlayerId)
                            continue;

                        // Find returning a nonzero id means the avatar is in EnemyIdList and
                        // becomes hostile. Every other avatar becomes friendly.
                        if (Config.instance.SelectedPlayCharacter.EnemyIdList.Find(delegate (int a)
                        {
                            return a == enumerator.Current.Value.AccountHeroData.AccountHeroId;
                        }) != 0)
                        {
                            enumerator.Current.Value.tag = "Mob";
                            enumerator.Current.Value.gameObject.layer = LayerMask.NameToLayer("Mob");
                        }
                        else
                        {
                            enumerator.Current.Value.tag = "Player";
                            enumerator.Current.Value.gameObject.layer = LayerMask.NameToLayer("User");
                        }
                            
                    }
                }
                break;
            case 3:
                {
                    while (enumerator.MoveNext())
                    {
                        // Dead avatars are skipped. The others are matched by their HeroManager
                        // key against party and guild members.
                        if (enumerator.Current.Value.AccountHeroData.AccountHeroId == PlayerId || enumerator.Current.Value.Dead)
                            continue;

                        //Set Party or Guild
                        if ((selected_char.MyParty != null && selected_char.MyParty.InstanceId > 0 && selected_char.MyParty.PartyMemberList != null && selected_char.MyParty.PartyMemberList.Find(delegate (PartyMember a)
                             {
                                 return a.AccountHeroId == enumerator.Current.Key;
                             }) != null)
                            ||
                            (selected_char.Guild != null && selected_char.Guild.GuildMemberList != null && selected_char.Guild.GuildMemberList.Find(delegate (GuildMember a)
                            {
                                return a.AccountHeroId == enumerator.Current.Key;
                            }) != null))
                        {
                            enumerator.Current.Value.tag = "Player";
                            enumerator.Current.Value.gameObject.layer = LayerMask.NameToLayer("User");
                        }
                        else
                        {
                            enumerator.Current.Value.tag = "Mob";
                            enumerator.Current.Value.gameObject.layer = LayerMask.NameToLayer("Mob");                            
                        }

                    }   // end while    
                }
                break;
            case 4:
                {
                    while (enumerator.MoveNext())
                    {
                        if (enumerator.Current.Value.AccountHeroData.AccountHeroId == PlayerId)
                            continue;

                        // A ChaoticStepId of 3 or more makes an avatar hostile. Example: step 3
                        // becomes "Mob", step 2 becomes "Player".
                        if (enumerator.Current.Value.AccountHeroData.ChaoticStep.ChaoticStepId >= 3)
                        {
                            enumerator.Current.Value.tag = "Mob";
                            enumerator.Current.Value.gameObject.layer = LayerMask.NameToLayer("Mob");
                        }
                        else
                        {
                            enumerator.Current.Value.tag = "Player";
                            enumerator.Current.Value.gameObject.layer = LayerMask.NameToLayer("User");
                        }

                    }   // end while
                }
                break;
        }
    }

    /// <summary>
    /// Sets a single avatar's side directly, without checking the PvP mode or location. An id not
    /// in HeroManager is ignored.
    /// </summary>
    public void ChangePvpEnemy(int nAccountId , bool bIsEnemy)
    {
        if (HeroManager.ContainsKey(nAccountId))
        {
            if (bIsEnemy)
            {
                HeroManager[nAccountId].tag = "Mob";
			    HeroManager[nAccountId].gameObject.layer = LayerMask.NameToLayer("Mob");
            }
            else
            {
                HeroManager[nAccountId].tag = "Player";
			    HeroManager[nAccountId].gameObject.layer = LayerMask.NameToLayer("User");
            }
        }
    }

    public void PlayerLevelUp()
    {
        if (Config.instance.UseTapjoy())
        {
            Tapjoy.SetUserLevel(Config.instance.SelectedPlayCharacter.TotalLevel);

            // "Lv50" is sent on every level-up once TotalLevel reaches 50, not only when the level
            // first passes 50.
            if (Config.instance.SelectedPlayCharacter.TotalLevel >= 50) 
            {
                Config.instance.SendTrackEvent("Lv50");
                Config.instance.SendTapjoyTracking("Lv50");
            }
            // The loop runs TotalLevel / 100 times, and each time it sends the level rounded down
            // to hundreds. Example: TotalLevel 250 gives two iterations, each sending "Lv200".
            for (int level = 1; level <= Config.instance.SelectedPlayCharacter.TotalLevel / 100; level++)      // 100 단위 트래킹
                Config.instance.SendTrackEvent("Lv" + ((Config.instance.SelectedPlayCharacter.TotalLevel / 100) * 100).ToString());
            // Example: TotalLevel 250 gives 250 / 50 = 5 iterations, each sending "Lv250" through
            // SendTapjoyTracking.
            for (int level = 1; level <= Config.instance.SelectedPlayCharacter.TotalLevel / 50; level++)      // 50 단위 트래킹
                Config.instance.SendTapjoyTracking("Lv" + ((Config.instance.SelectedPlayCharacter.TotalLevel / 50) * 50).ToString());
        }

        // The level-up effect and the UI refresh run whether or not Tapjoy is in use.
        PlayLevelupEffect(PlayerId);
        _view.gameUI.UpdateMenuActivationByLevel();
        _view.gameUI.OnUpdateMainQuest();
        _view.gameUI.UpdateHeroSkills();
        _view.gameUI.UpdateSkillPopup();
        _view.gameUI.UpdateCharacterButton();

    }

    public void ReceiveHeroSkillDegreeChanged(SEBHeroSkillDegreeChangedEventBody body)
    {
        // The skill whose HeroSkillId equals body.skillId must exist in the character's skill
        // list, because UpdateSkillDegree is called on the Find result directly.
        Config.instance.SelectedPlayCharacter.AccountHeroSkillList.Find(match => match.HeroSkillId == body.skillId).UpdateSkillDegree(body.skillDegree);
    }

    public void MovePrevScene()
    {
        // Continent 0 loads "Town". Any other continent loads "Region_" plus its id padded to two
        // digits, so 3 gives "Region_03" and 12 gives "Region_12".
        var scene = Config.instance.SelectedPlayCharacter.ContinentId == 0 ? "Town" : "Region_" + Config.instance.SelectedPlayCharacter.ContinentId.ToString("0#");
        // The coroutine is started by name on gameUI, so gameUI must have a coroutine method
        // called LoadScene that takes the scene name.
        _view.gameUI.StartCoroutine("LoadScene", scene);
    }

    public void ChangeMonsterTarget()
    {
        // Each monster in MonsterManager is asked to pick a new target.
        foreach (KeyValuePair<long, CMonsterObject> item in MonsterManager)
        {
            item.Value.ChangeTarget();
        }
    }
}
