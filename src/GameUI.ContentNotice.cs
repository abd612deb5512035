/*
 * Works out which menu buttons should show a red notice mark, using the shared Config.instance
 * game data, and turns the matching ContentsNoticeMark objects on or off. The Update methods scan
 * the selected character's dungeons, quests, fame, hero skills, mount and task entries. They
 * reduce that data to booleans and pass them to the Turn and SetVisible methods, to the training
 * popup, or to the notice events. GetAssignmentCount and GetPastAssignmentCount turn each task
 * entry into a count of remaining plays, for today and for the last played date, and neither
 * returns less than zero. EndSceneChange runs after a scene load: it restarts the notice
 * coroutines, refreshes the marks and sends refresh requests, while a separate coroutine asks for
 * the time every 60 seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public partial class GameUI : MonoBehaviour
{
    #region ButtonServiceRelocation

    /// <summary>
    /// Shows or hides the whole relocation button under the left-top menu grid, looking it up by
    /// path on every call, so that child path must exist for the call to succeed.
    /// </summary>
    public void SetVisibleServiceRelocationButton(bool bVisible)
    {
        m_trnfPanelMenuLeftTop.Find("Grid/ButtonMenuServiceRelocation").gameObject.SetActive(bVisible);
    }

    #endregion ButtonServiceRelocation

    #region NewServerEvent

    /// <summary>
    /// Same pattern as the relocation button, but under the right-top grid; the child path must
    /// exist, since .gameObject is read from the Find result directly.
    /// </summary>
    public void SetVisibleNewServerEventButton(bool bVisible)
    {
        m_trnfPanelMenuRightTop.Find("Grid/ButtonMenuNewServerEvent").gameObject.SetActive(bVisible);
    }

    public void SetVisibleNewServerEventRewardable()
    {
        // With no event start date the mark is simply shown, and no day comparison is made.
        if (!Config.instance.NewServerEvent.NewServerEventStartDate.HasValue)
        {
            m_trnfPanelMenuRightTop.Find("Grid/ButtonMenuNewServerEvent/ContentsNoticeMark").gameObject.SetActive(true);
        }
        else
        {
            DateTime currentTime = Config.instance.GameConfig.GetCurrentServerTime();
            DateTime startTime = Config.instance.NewServerEvent.NewServerEventStartDate.Value;

            // The day count starts at 1: whole days between the server time and the start,
            // truncated, plus one, e.g. start on the 1st at 00:00 and now the 3rd at 12:00 gives 2
            // + 1 = 3.
            int tempDay = (currentTime - startTime).Days + 1;

            // Only a day equal to the last entry of NewServerEventRewardReceiveDays hides the
            // mark; any earlier or later day shows it. The list must hold at least one entry,
            // because its element at Count - 1 is read.
            if (tempDay != Config.instance.NewServerEvent.NewServerEventRewardReceiveDays[Config.instance.NewServerEvent.NewServerEventRewardReceiveDays.Count - 1])
            {
                m_trnfPanelMenuRightTop.Find("Grid/ButtonMenuNewServerEvent/ContentsNoticeMark").gameObject.SetActive(true);
            }
            else
            {
                m_trnfPanelMenuRightTop.Find("Grid/ButtonMenuNewServerEvent/ContentsNoticeMark").gameObject.SetActive(false);
            }
        }
    }

    #endregion NewServerEvent

    #region ContentNotice(콘텐츠 알림)

    // 미션 Notice
    public void UpdateDungeonNotice()
    {
        // With no main quest the id becomes int.MaxValue, so the quest checks below pass for any
        // lower required id. The dungeon mark goes on if a story, gold or exp dungeon, or the
        // cursed dock, has plays left and a required quest below the current one. A sky dungeon
        // that meets its quest, mount tier and Fp requirements also turns it on.
        int mainQuestId = Config.instance.SelectedPlayCharacter.MainQuest == null ? int.MaxValue : Config.instance.SelectedPlayCharacter.MainQuestId;
        // The loops never break or reset this flag, so any single match keeps it true until
        // SetVisibleDungeonEnterable is called.
        bool bIsDungeon = false;

        List<Continent> continentList = Config.instance.ContinentList;
        for (int nIdx = 0; nIdx < continentList.Count; nIdx++)
        {
            List<StoryDungeon> storyDungeonList = continentList[nIdx].StoryDungeonList;
            for (int nStoryDungeonIdx = 0; nStoryDungeonIdx < storyDungeonList.Count; nStoryDungeonIdx++)
            {
                // Equal counts mean today's entries are used up, e.g. PlayCount 3 with EnterCount
                // 3 skips the dungeon, while PlayCount 2 lets the quest check run.
                if (storyDungeonList[nStoryDungeonIdx].PlayCount < storyDungeonList[nStoryDungeonIdx].EnterCount)
                {
                    // The comparison is strict: a dungeon whose required quest id equals the
                    // current main quest id does not count yet.
                    if (mainQuestId > storyDungeonList[nStoryDungeonIdx].RequiredMainQuestId)
                    {
                        bIsDungeon = true;
                    }
                }
            }
        }
        List<GoldDungeon> goldDungeonList = Config.instance.GoldDungeonList;
        for (int nIdx = 0; nIdx < goldDungeonList.Count; nIdx++)
        {
            if (goldDungeonList[nIdx].PlayCount < goldDungeonList[nIdx].EnterCount)
            {
                if (mainQuestId > goldDungeonList[nIdx].RequiredMainQuestId)
                {
                    bIsDungeon = true;
                }
            }
        }
        List<ExpDungeon> expDungeonList = Config.instance.ExpDungeonList;
        for (int nIdx = 0; nIdx < expDungeonList.Count; nIdx++)
        {
            if (expDungeonList[nIdx].PlayCount < expDungeonList[nIdx].EnterCount)
            {
                if (mainQuestId > expDungeonList[nIdx].RequiredMainQuestId)
                {
                    bIsDungeon = true;
                }
            }
        }
        // The cursed dock is a single object rather than a list, checked with the same play-count
        // and quest rules as the lists above.
        if (Config.instance.CursedDock.PlayCount < Config.instance.CursedDock.EnterCount)
        {
            if (mainQuestId > Config.instance.CursedDock.RequiredMainQuestId)
            {
                bIsDungeon = true;
            }
        }

        // Sky dungeons have no play-count check. Each one counts once the quest id is passed,
        // RequiredMountTier is at or below MountTierId, and RequiredConsumeFp is at or below Fp,
        // e.g. a requirement of 10 Fp with 9 held is skipped, and with 10 held it counts.
        List<SkyDungeon> skyDungeonList = Config.instance.SkyDungeonList;
        for (int nIdx = 0; nIdx < skyDungeonList.Count; nIdx++)
        {
            if ((skyDungeonList[nIdx].RequiredMainQuestId >= mainQuestId) ||
                (skyDungeonList[nIdx].RequiredMountTier > Config.instance.SelectedPlayCharacter.MountTierId) ||
                (skyDungeonList[nIdx].RequiredConsumeFp > Config.instance.SelectedPlayCharacter.Fp))
            {
                continue;
            }
            else
            {
                bIsDungeon = true;
            }
        }

        SetVisibleDungeonEnterable(bIsDungeon);
        bIsDungeon = false;
    }

    // 훈련 Notice
    public void UpdateTrainingNotice()
    {
        // Unlike UpdateDungeonNotice, MainQuestId is read directly here. Each flag below is
        // computed on its own. Two go to OnMissionNoticeUpdated, one to
        // OnBattleFieldNoticeUpdated, several to the training popup, and the OR of all of them
        // lights the training button.
        int mainQuestId = Config.instance.SelectedPlayCharacter.MainQuestId;
        bool bIsArenaEnterable = false;
        bool bIsBossScroll = false;
        bool bIsAbyssTower = false;
        bool bIsBattlefieldEnterable = false;
        bool bIsFallenCityEnterable = false;
        bool bOpenNewContinet = false;
        // Training counts as ready once the accumulated time reaches the configured maximum, with
        // equality included.
        bool bIsTrainableEnterable = Config.instance.SelectedPlayCharacter.CurrentTrainingTime >= Config.instance.GameConfig.TrainingTimeMaxAmount;
        // Any one of these four contents admitted for real entry is enough to set the first flag.
        if (Config.instance.AnkouTomb.IsRealEnterAdmitted || Config.instance.TradeShip.IsRealEnterAdmitted ||
            Config.instance.BossAnnihilation.IsRealEnterAdmitted || Config.instance.Arena.IsRealEnterAdmitted)
        {
            bIsArenaEnterable = true;
        }

        if (Config.instance.TeamBattlefield.IsRealEnterAdmitted || Config.instance.GuildBattlefield.IsRealEnterAdmitted)
        {
            bIsBattlefieldEnterable = true;
        }

        // The boss-scroll flag needs at least one mining count left and a main quest strictly past
        // the mine's required quest.
        if (Config.instance.GameConfig.GouthanMineMiningCount > 0)
        {
            if (mainQuestId > Config.instance.GouthanMine.RequiredMainQuestId)
            {
                bIsBossScroll = true;
            }
        }
        // The abyss tower is noticed only after some floor is reached and while the sweep count is
        // exactly zero.
        if (Config.instance.SelectedPlayCharacter.AbyssTowerFloor > 0)
        {
            if (Config.instance.SelectedPlayCharacter.AbyssTowerSweepCount == 0)
            {
                bIsAbyssTower = true;
            }
        }

        // Each event is invoked only when it has subscribers; with none, these flags reach only
        // the training button below.
        if (OnMissionNoticeUpdated != null)
        {
            OnMissionNoticeUpdated(bIsArenaEnterable, bIsBossScroll);
        }

        if (OnBattleFieldNoticeUpdated != null)
        {
            OnBattleFieldNoticeUpdated(bIsBattlefieldEnterable);
        }

        // Find gives null when the character's FameId matches no entry; then any entry whose Point
        // is covered by FamePoint triggers the notice. Otherwise only a higher FameId already
        // covered does, e.g. FameId 2 with 500 points: FameId 3 at 400 points triggers, FameId 1
        // at 100 does not.
        Fame tempFame = Config.instance.FameList.Find(fame => fame.FameId == Config.instance.SelectedPlayCharacter.FameId);
        bool bNoticeFame = false;
        // Fame is checked only while menu 8 is activated, the same gate used for the hero reward
        // below; otherwise bNoticeFame stays false.
        if (IsMenuActivated(8))
        {
            if (tempFame == null)
            {
                for (int idx = 0; idx < Config.instance.FameList.Count; idx++)
                {
                    if (Config.instance.FameList[idx].Point <= Config.instance.SelectedPlayCharacter.FamePoint)
                    {
                        bNoticeFame = true;
                        break;
                    }
                }
            }
            else
            {
                for (int idx = 0; idx < Config.instance.FameList.Count; idx++)
                {
                    if (Config.instance.FameList[idx].Point <= Config.instance.SelectedPlayCharacter.FamePoint && Config.instance.FameList[idx].FameId > tempFame.FameId)
                    {
                        bNoticeFame = true;
                        break;
                    }
                }
            }
        }

        bool bIsHonorEnterable = false;
        FameTrophy curTrophyInfo = null;
        // The last element of ActivateFameTrophy is taken as the trophy in progress, so the order
        // of that list decides which trophy is checked.
        if (Config.instance.SelectedPlayCharacter.ActivateFameTrophy == null || Config.instance.SelectedPlayCharacter.ActivateFameTrophy.Count <= 0)
        {
            curTrophyInfo = Config.instance.FameTrophyList.Find(a => a.TrophyId == 1); //시작 트로피 찾기
        }
        else
        {
            curTrophyInfo = Config.instance.FameTrophyList.Find(a => a.TrophyId == Config.instance.SelectedPlayCharacter.ActivateFameTrophy[Config.instance.SelectedPlayCharacter.ActivateFameTrophy.Count - 1].FameTrophyId); //진행중인 트로피 찾기
        }

        // Honor is enterable when free enchants remain (the configured count is above the used
        // count), FameId reaches the trophy's RequiredFameId, and CompleteFameTrophyId is below
        // the number of trophies. The trophy lookup above must succeed, because RequiredFameId is
        // read from it directly.
        if (Config.instance.GameConfig.FameTrophyFreeEnchantCount > Config.instance.SelectedPlayCharacter.TotalEnchantCountFameTrophy && Config.instance.SelectedPlayCharacter.FameId >= curTrophyInfo.RequiredFameId && Config.instance.SelectedPlayCharacter.CompleteFameTrophyId < Config.instance.FameTrophyList.Count)
        {
            bIsHonorEnterable = true;
        }

        // 명예의 전당 랭킹 보상
        bool bIsHeroReward = false;
        if (IsMenuActivated(8)) // 명예의 전당 메뉴 활성화 확인
        {
            if (Config.instance.SelectedPlayCharacter.CurrentFieldOfHonorRankingRewardRemainTime <= 0) // 보상이 남아있는 시간이 0초 이하일 경우에만 true
            {
                bIsHeroReward = true;
            }
        }

        // Fallen City
        for (int nIdx = 0; nIdx < Config.instance.ContinentList.Count; nIdx++)
        {
            // Any continent with IsSpawned set turns the fallen-city flag on, and the loop stops
            // at the first one.
            Continent continentInfo = Config.instance.ContinentList[nIdx];
            if (continentInfo.IsSpawned)
            {
                bIsFallenCityEnterable = true;
                break;
            }
        }

        // The popup is updated only when it exists. CheckHonorSymbolCount runs only when
        // bIsHonorEnterable is true, because && short-circuits, so the inventory scan is skipped
        // in the common case.
        if (m_popTrainingCtrl != null)
        {
            m_popTrainingCtrl.SetMarkButtonMenu(bNoticeFame || (bIsHonorEnterable && CheckHonorSymbolCount()), 4, 0);
            m_popTrainingCtrl.SetMarkButtonMenu(bIsHeroReward, 4, 3);
            m_popTrainingCtrl.SetMarkButtonMenu(bIsAbyssTower, 5, -1);
            m_popTrainingCtrl.SetMark(bNoticeFame || bIsHeroReward || (bIsHonorEnterable && CheckHonorSymbolCount()), 4);
            m_popTrainingCtrl.SetMark(bIsAbyssTower, 5);
            m_popTrainingCtrl.SetMark(bIsFallenCityEnterable, 6);
            m_popTrainingCtrl.SetMark(bIsBattlefieldEnterable, 7);
        }

        // A single true flag is enough to light the training button; the honor part needs both the
        // enterable flag and enough symbols.
        SetVisibleTrainingEnterable(bIsArenaEnterable || bIsBossScroll || bIsAbyssTower || bIsTrainableEnterable || bNoticeFame || bIsHeroReward || bIsFallenCityEnterable || bIsBattlefieldEnterable || (bIsHonorEnterable && CheckHonorSymbolCount()));
    }

    // 명예의 전당 상급 재료 뽑기 가능 여부
    private bool CheckHonorSymbolCount()
    {
        // 보유 하고 있는 명예의 상징
        List<InventorySlot> listhonorSymbol = Config.instance.SelectedPlayCharacter.InventoryList.FindAll(match => (match.SlotItem is HeroItem) && (match.SlotItem as HeroItem).ItemId == Config.instance.GameConfig.FameTrophyEnchantItemId);
        // Returns whether the held honor symbols plus replacement items cover the
        // RequiredItemCount of the current trophy switch entry. Replacement items are counted
        // separately because the item-type cap below applies only to the normal symbols.
        List<InventorySlot> listReplacementhonorSymbol = Config.instance.SelectedPlayCharacter.InventoryList.FindAll(match => (match.SlotItem is HeroItem) && (match.SlotItem as HeroItem).ItemId == Config.instance.GameConfig.FameTrophyEnchantReplacementItemId);
        // This item must exist in ItemList, since its ItemType is read for the cap without a
        // check.
        Item normalEnchantItem = Config.instance.ItemList.Find(a => a.ItemId == Config.instance.GameConfig.FameTrophyEnchantItemId);
        ItemType honorSymbolType_temp = Config.instance.ItemTypeList.Find(a => a.ItemTypeId == normalEnchantItem.ItemType);

        FameTrophy trophyInfo = null;
        FameTrophySwitch traphySwitchInfo = null;
        ActivateFameTrophy currentTrophy = null;

        int holdingHonorSymbolCount = 0, holdingCount_temp = 0, holdingCount_temp2 = 0;
        // List.FindAll returns an empty list when nothing matches, so in that case these loops add
        // nothing and the counts stay 0.
        if (listhonorSymbol != null)
        {
            for (int idx = 0; idx < listhonorSymbol.Count; idx++)
            {
                holdingCount_temp += listhonorSymbol[idx].Count;
            }
        }

        if (listReplacementhonorSymbol != null)
        {
            for (int idx = 0; idx < listReplacementhonorSymbol.Count; idx++)
            {
                holdingCount_temp2 += listReplacementhonorSymbol[idx].Count;
            }
        }

        // Normal symbols count only up to the remaining count for their item type, while
        // replacements are added in full later, e.g. 12 held with 10 remaining and 3 replacements
        // gives min(12, 10) + 3 = 13.
        holdingHonorSymbolCount = Math.Min(holdingCount_temp, Config.instance.GetItemTypeRemainCount(normalEnchantItem.ItemType));
        // 가지고 있는 명예의 상징
        if (Config.instance.SelectedPlayCharacter.ActivateFameTrophy.Count > 0)
        {
            // 트로피 Switch에 필요한 명예의 상징 찾아서 개수에 대고 비교

            int Idx = Config.instance.SelectedPlayCharacter.ActivateFameTrophy.Count - 1;
            // The last activated trophy is the current one; Find then returns the first entry with
            // that id, which is that element unless ids repeat in the list.
            int trophyId_temp = Config.instance.SelectedPlayCharacter.ActivateFameTrophy[Idx].FameTrophyId;
            currentTrophy = Config.instance.SelectedPlayCharacter.ActivateFameTrophy.Find(a => a.FameTrophyId == trophyId_temp);
            // The switch id and the entry index together mark how far the current trophy has
            // progressed.
            int SwitchId = currentTrophy.FameTrophySwitchId;
            // 진행 상황을 알기 위해 idx값 가져오기
            int switchEntryId = currentTrophy.FameTrophySwitchEntryId;
            // 해당 트로피 정보
            trophyInfo = Config.instance.FameTrophyList.Find(a => a.TrophyId == trophyId_temp);
            traphySwitchInfo = trophyInfo.TrophySwitchList.Find(a => a.SwitchId == SwitchId);
            int maxSwitchEntry_temp = traphySwitchInfo.SwitchEntryList.Count;
            // An entry index at or past the end of the switch's entries moves to switch SwitchId +
            // 1 at entry 0, e.g. 4 entries with index 4. That next switch must exist, because its
            // entry list is indexed directly.
            if (maxSwitchEntry_temp <= switchEntryId)//switch가 변경되었으면.
            {
                traphySwitchInfo = trophyInfo.TrophySwitchList.Find(a => a.SwitchId == (SwitchId + 1));
                switchEntryId = 0;
            }
            // Equality already passes: 13 symbols against a requirement of 13 returns true, and 12
            // returns false.
            if (holdingHonorSymbolCount + holdingCount_temp2 >= traphySwitchInfo.SwitchEntryList[switchEntryId].RequiredItemCount)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            // With no activated trophy, the requirement comes from the first entry of switch 1 of
            // trophy 1, so both of these lookups must succeed.
            trophyInfo = Config.instance.FameTrophyList.Find(a => a.TrophyId == 1);
            traphySwitchInfo = trophyInfo.TrophySwitchList.Find(a => a.SwitchId == 1);
            if (holdingHonorSymbolCount + holdingCount_temp2 >= traphySwitchInfo.SwitchEntryList[0].RequiredItemCount)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    #region Get Time
    /// <summary>
    /// An endless coroutine: it waits 60 seconds and then sends a time request, so the first
    /// request leaves only after the first wait. It runs until it is stopped or its GameObject is
    /// deactivated or destroyed.
    /// </summary>
    private IEnumerator StartGetTime()
    {
        while (true)
        {
            yield return new WaitForSeconds(60f); // 60초마다 시간 체크
            SendGetTime();
        }
    }

    /// <summary>
    /// Forwards the request to the controller; this class changes no state here.
    /// </summary>
    public void SendGetTime()
    {
        _controller.SendGetTime();
    }

    /// <summary>
    /// Stores the engine's seconds since startup in GameConfig.RealtimeSinceStartup, then logs the
    /// server time that GameConfig reports.
    /// </summary>
    public void UpdateGetTime()
    {
        Config.instance.GameConfig.RealtimeSinceStartup = Time.realtimeSinceStartup;
        Debug.Log("Current Time : " + Config.instance.GameConfig.GetCurrentServerTime());
    }
    #endregion

    //게시물 New 표시
    public void TurnPostButton(bool bVisible)
    {
        // SetActive is called only when the state actually changes. Unlike the character and
        // illust buttons, nothing is recorded in _isShowingNotice here.
        GameObject buttonMenuPostNoticeMark = m_trnfPanelRight.Find("ImageSubMenu/ButtonMenuPost/ContentsNoticeMark").gameObject;
        if (buttonMenuPostNoticeMark.activeSelf != bVisible)
        {
            buttonMenuPostNoticeMark.SetActive(bVisible);
        }
    }

    // 캐릭터 정보 통합으로 인해 Notice 변경
    private void TurnCharacterButton(bool bVisible)
    {
        // The character mark sits under the bottom grid's Menu child, and its state is also stored
        // in _isShowingNotice.
        GameObject buttonMenuPostNoticeMark = m_trnfPanelMenuBottom.Find("Grid/ButtonMenuCharacter/Menu/ContentsNoticeMark").gameObject;
        if (buttonMenuPostNoticeMark.activeSelf != bVisible)
        {
            buttonMenuPostNoticeMark.SetActive(bVisible);
        }

        // The requested state is recorded even when the object already matched it, so the array
        // always holds the last request.
        _isShowingNotice[(int)ContentsNotice.Character] = bVisible;
    }

    // 일러스트(몬스터북) 마크 추가
    public void TurnIllustButton(bool bVisible)
    {
        // Same pattern as the character button, using the Illust slot of _isShowingNotice.
        GameObject buttonMenuPostNoticeMark = m_trnfPanelMenuBottom.Find("Grid/ButtonMenuIllust/Menu/ContentsNoticeMark").gameObject;
        if (buttonMenuPostNoticeMark.activeSelf != bVisible)
        {
            buttonMenuPostNoticeMark.SetActive(bVisible);
        }

        _isShowingNotice[(int)ContentsNotice.Illust] = bVisible;
    }

    private void TurnBottomGridButton(ContentsNotice noticeTarget, bool bVisible)
    {
        // _noticeButtonName is indexed by the enum value. A null or empty name means that notice
        // has no bottom-grid button, so the method returns before touching the UI or
        // _isShowingNotice.
        string buttonName = _noticeButtonName[(int)noticeTarget];
        GameObject buttonMenuPostNoticeMark = null;

        if (string.IsNullOrEmpty(buttonName))
        {
            return;
        }

        // The path is built as Grid/<buttonName>/Menu/ContentsNoticeMark, so every non-empty name
        // must match a child of the bottom grid.
        buttonMenuPostNoticeMark = m_trnfPanelMenuBottom.Find("Grid/" + buttonName + "/Menu/ContentsNoticeMark").gameObject;

        if (buttonMenuPostNoticeMark.activeSelf != bVisible)
        {
            buttonMenuPostNoticeMark.SetActive(bVisible);
        }

        _isShowingNotice[(int)noticeTarget] = bVisible;
    }

    public void UpdateIllustButton()
    {
        // A new card exists when, on an opened continent, a monster book entry has essence items
        // in the inventory and a Count below its EssenceCount. The first continent in
        // ContinentList is always skipped by nIdx > 0, whatever its id is.
        bool bNewCardExist = false;

        for (int nIdx = 0; nIdx < Config.instance.ContinentList.Count; nIdx++)
        {
            Continent tempContinent = Config.instance.ContinentList[nIdx];
            if (nIdx > 0 && tempContinent.ContinentId <= Config.instance.SelectedPlayCharacter.OpenedContinentId)
            {
                for (int j = 0; j < tempContinent.MonsterBookList.Count; j++)
                {
                    int EssenceCount = Config.instance.SelectedPlayCharacter.GetInventoryItemCount(tempContinent.MonsterBookList[j].EssenceItemId);
                    if (EssenceCount > 0 && tempContinent.MonsterBookList[j].Count < tempContinent.MonsterBookList[j].EssenceCount)
                    {
                        bNewCardExist = true;
                        // The break leaves only the inner loop, so the remaining continents are
                        // still scanned, but the flag can no longer turn false.
                        break;
                    }
                }
            }
        }

        // The mark is updated only after the main quest passes the required quest of the menu
        // titled by the TITLEOPEN_NAME_0036 text; before that it is left as it was. That menu
        // entry must be found, since its RequiredMainQuestId is read directly.
        if (Config.instance.SelectedPlayCharacter.MainQuestId > Config.instance.MenuActivationList.Find(match => match.Title == Config.instance.Dic["TITLEOPEN_NAME_0036"]).RequiredMainQuestId)
        {
            this.TurnIllustButton(bNewCardExist);
        }
    }

    // 캐릭터 정보 통합으로 인한 Character Notice 변경
    public void UpdateCharacterButton()
    {
        // The character button is noticed when an opened hero skill can be raised.
        // RequiredHeroLevel must be within TotalLevel, and Level must be below both
        // MaxHeroSkillLevel and CurrentMaxHeroSkillLevel. The skill must also have reached its
        // required degree or be affordable in gold and magic powder.
        bool bNewCardExist = false;

        for (int nIdx = 0; nIdx < Config.instance.SelectedPlayCharacter.AccountHeroSkillList.Count; nIdx++)
        {
            AccountHeroSkill hero = Config.instance.SelectedPlayCharacter.AccountHeroSkillList[nIdx];
            if (hero.IsOpened == false)
            {
                continue;
            }

            if (hero.RequiredHeroLevel <= Config.instance.SelectedPlayCharacter.TotalLevel &&
                hero.Level < hero.MaxHeroSkillLevel)
            {
                // Once the degree requirement is met, no gold or powder is checked; below it,
                // enough gold and powder let the skill count instead.
                if (hero.SkillDegree >= hero.RequiredSkillDegree)
                {
                    if (hero.Level < hero.CurrentMaxHeroSkillLevel)
                    {
                        bNewCardExist = true;
                        break;
                    }
                }
                else if (hero.RequiredGold <= Config.instance.SelectedPlayCharacter.TotalGold &&
                         hero.RequiredMagicPowder <= Config.instance.SelectedPlayCharacter.MagicPowder &&
                         hero.Level < hero.CurrentMaxHeroSkillLevel)
                {
                    bNewCardExist = true;
                    break;
                }
            }
        }

        // Mount readiness is checked only when no hero skill qualified.
        if (!bNewCardExist)
        {
            bNewCardExist = CheckMountUpgrade();
        }

        TurnCharacterButton(bNewCardExist);
    }

    /// <summary>
    /// 탈것 강화 가능 여부 체크
    /// </summary>
    /// <returns> true:가능, false:불가능 </returns>
    public bool CheckMountUpgrade()
    {
        // Returns true when the next level of the current tier exists and enough enchant material
        // is held. At the tier's last level, it returns true when tier MountTierId + 1 exists and
        // enough evolution material is held. Material ids and counts come from
        // SelectedPlayCharacter.MountTier, while tier existence comes from MountTierList.
        MountTier curMountInfo = Config.instance.SelectedPlayCharacter.MountTier;

        if (curMountInfo == null)
        {
            return false;
        }

        MountTier curMountTierInfo = Config.instance.MountTierList.Find(tier => tier.Tier == Config.instance.SelectedPlayCharacter.MountTierId);
        MountTier curMountTierInfoPlusEvo = Config.instance.MountTierList.Find(tier => tier.Tier == Config.instance.SelectedPlayCharacter.MountTierId + 1);

        MountTierLevel curMountTierLevelInfo = curMountInfo.MountTierLevelList.Find(level => level.Level == Config.instance.SelectedPlayCharacter.MountLevel);
        MountTierLevel curMountTierLevelInfoPlusOne = curMountInfo.MountTierLevelList.Find(level => level.Level == Config.instance.SelectedPlayCharacter.MountLevel + 1);

        // Both the current tier and the current level must be found in the data; otherwise the
        // method falls through to false.
        if (curMountTierInfo != null && curMountTierLevelInfo != null)
        {
            // Example: MountLevel 4 with a level 5 entry needs EnchantMaterialItemCount of
            // EnchantMaterialItemId; with no level 5 entry, evolution is checked instead.
            if (curMountTierLevelInfoPlusOne != null)
            {
                if (Config.instance.SelectedPlayCharacter.GetInventoryItemCount(curMountInfo.EnchantMaterialItemId) >= curMountInfo.EnchantMaterialItemCount)
                {
                    return true;
                }
            }
            else
            {
                if (curMountTierInfoPlusEvo != null)
                {
                    if (Config.instance.SelectedPlayCharacter.GetInventoryItemCount(curMountInfo.EvolutionMaterialItemId) >= curMountInfo.EvolutionMaterialItemCount)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    public void TurnAssignmentButton(bool bVisible)
    {
        // Same compare-then-set pattern as the post button; the state is not recorded in
        // _isShowingNotice.
        GameObject buttonMenuPostNoticeMark = m_trnfPanelMenuRightTop.Find("Grid/ButtonMenuAssignment/ContentsNoticeMark").gameObject;
        if (buttonMenuPostNoticeMark.activeSelf != bVisible)
        {
            buttonMenuPostNoticeMark.SetActive(bVisible);
        }
    }

    public void UpdateAssignmentButton()
    {
        // While menu 9 is not activated, this returns early and leaves the mark as it was.
        if (IsMenuActivated(9) == false)
            return;

        bool bAssignmentExist = false;
        for (int nIdx = 0; nIdx < Config.instance.TaskEntryList.Count; nIdx++)
        {
            // Stops at the first entry with plays left today. An entry at zero that is marked
            // IsLastTask is then checked against its last played date.
            int cnt = GetAssignmentCount(Config.instance.TaskEntryList[nIdx]);
            if (cnt > 0)
            {
                bAssignmentExist = true;
                break;
            }
            else if (cnt == 0 && Config.instance.TaskEntryList[nIdx].IsLastTask)//오늘 완료되고 날짜 넘어간 경우. 보상을 안받았으면 갯수 확인해서 마크 띄워야함.
            {
                // Only a count of exactly zero reaches here, since GetAssignmentCount never
                // returns a negative value.
                cnt = GetPastAssignmentCount(Config.instance.TaskEntryList[nIdx]);
                if (cnt > 0)
                {
                    bAssignmentExist = true;
                    break;
                }
            }
        }

        TurnAssignmentButton(bAssignmentExist);
    }

    public int GetAssignmentCount(TaskEntry assignment)
    {
        // Maps the entry's EntryId to the plays left today. The result is 0 when the entry's menu
        // is not activated, the quest has not been created, or the id has no case. Any negative
        // result is raised to 0 before returning.
        int temp_cnt = 0;
        switch (assignment.EntryId)
        {
            case 1:// Exp Dungeon
                if (IsMenuActivated(24) == false)
                {
                    temp_cnt = 0;
                }
                else
                {
                    // Only the first exp dungeon in the list counts, so the list must not be empty
                    // once the menu is active.
                    temp_cnt = Config.instance.ExpDungeonList[0].EnterCount - Config.instance.ExpDungeonList[0].PlayCount;
                }
                break;
            case 2:// Daily Quest
                if (Config.instance.SelectedPlayCharacter.DailyQuest == null)//아직 생성되지 않았음.
                {
                    temp_cnt = 0;
                }
                else
                {
                    // A null CurrentRound gives 0. Otherwise, e.g. with 10 rounds and round 4 in
                    // progress, 10 - (4 - 1) = 7 rounds are left, the current one included.
                    if (Config.instance.SelectedPlayCharacter.DailyQuest.CurrentRound == null || IsMenuActivated(15) == false)
                    {
                        temp_cnt = 0;
                    }
                    else
                    {
                        // 퀘스트 수주 횟수-(현재 진행중인 퀘스트 회차수 -1) 
                        temp_cnt = Config.instance.GameConfig.DailyQuestRoundCount - (Config.instance.SelectedPlayCharacter.DailyQuest.CurrentRound.No - 1);
                    }
                }
                break;
            case 3:// Ankou Tomb
                if (IsMenuActivated(13) == false)
                {
                    temp_cnt = 0;
                }
                else
                {
                    // Characters with VIPLevel above 0 add their level's AdditionalTombEnterCount
                    // to the base count, e.g. 2 base + 1 VIP - 1 played = 2.
                    int vipEnterCount = 0;
                    if (Config.instance.SelectedPlayCharacter.VIPLevel > 0)
                    {
                        vipEnterCount = Config.instance.SelectedPlayCharacter.GetMyVIPLevel().AdditionalTombEnterCount;
                    }
                    temp_cnt = Config.instance.AnkouTomb.EnterCount + vipEnterCount - Config.instance.AnkouTomb.PlayCount;
                }
                break;
            case 4:// Trade Ship
                if (IsMenuActivated(14) == false)
                {
                    temp_cnt = 0;
                }
                else
                {
                    // Trade ship entries get the same VIP addition, using
                    // AdditionalTradeShipEnterCount.
                    int vipEnterCount = 0;
                    if (Config.instance.SelectedPlayCharacter.VIPLevel > 0)
                    {
                        vipEnterCount = Config.instance.SelectedPlayCharacter.GetMyVIPLevel().AdditionalTradeShipEnterCount;
                    }
                    temp_cnt = Config.instance.TradeShip.EnterCount + vipEnterCount - Config.instance.TradeShip.PlayCount;
                }
                break;
            case 5:// Suppression Quest
                if (Config.instance.SelectedPlayCharacter.SuppressionQuest == null)//아직 생성되지 않았음.
                {
                    temp_cnt = 0;
                }
                else
                {
                    // Suppression quests follow the same round rule as daily quests, with their
                    // own round count and menu.
                    if (Config.instance.SelectedPlayCharacter.SuppressionQuest.CurrentRound == null || IsMenuActivated(16) == false)
                    {
                        temp_cnt = 0;
                    }
                    else
                    {
                        // 퀘스트 수주 횟수-(현재 진행중인 퀘스트 회차수 -1) 
                        temp_cnt = Config.instance.GameConfig.SuppressionQuestRoundCount - (Config.instance.SelectedPlayCharacter.SuppressionQuest.CurrentRound.No - 1);
                    }
                }
                break;
            case 6:// Gold Dungeon
                if (IsMenuActivated(25) == false)
                {
                    temp_cnt = 0;
                }
                else
                {
                    // As with exp dungeons, only the first gold dungeon is counted.
                    temp_cnt = Config.instance.GoldDungeonList[0].EnterCount - Config.instance.GoldDungeonList[0].PlayCount;
                }
                break;
            case 7:// Cursed Dock
                if (IsMenuActivated(26) == false)
                {
                    temp_cnt = 0;
                }
                else
                {
                    temp_cnt = Config.instance.CursedDock.EnterCount - Config.instance.CursedDock.PlayCount;
                }
                break;
            case 8:// Dimensional Walls
                if (IsMenuActivated(27) == false)
                {
                    temp_cnt = 0;
                }
                else
                {
                    temp_cnt = 0;
                }
                break;
            case 9:// Dimensional Citadel
                if (IsMenuActivated(28) == false)
                {
                    temp_cnt = 0;
                }
                else
                {
                    temp_cnt = 0;
                }
                break;
            case 10://Normal Path 
            case 11://Challenger Path    
            case 12://Hero Path   
                if (IsMenuActivated(1) == false)
                {
                    temp_cnt = 0;
                }
                else
                {
                    // Entries 10 to 12 share this computation. Each story dungeon whose required
                    // quest is below the main quest adds 3 possible plays and its PlayCount capped
                    // at 3, e.g. plays of 1 and 5 give 6 - (1 + 3) = 2.
                    StoryDungeon storyDun = null;
                    int totalCnt_temp = 0;

                    int passCount_temp = 0;

                    for (int nIdx = 0; nIdx < Config.instance.ContinentList.Count; nIdx++)
                    {
                        for (int nStoryIdx = 0; nStoryIdx < Config.instance.ContinentList[nIdx].StoryDungeonList.Count; nStoryIdx++)
                        {
                            storyDun = Config.instance.ContinentList[nIdx].StoryDungeonList[nStoryIdx];
                            if (storyDun.RequiredMainQuestId < Config.instance.SelectedPlayCharacter.MainQuestId)//이전 던젼만.
                            {
                                totalCnt_temp += 3;//전체 갯수 구하기. 기본,도전,전설모드는 하루 3회 제한.
                                passCount_temp += (storyDun.PlayCount < 3 ? storyDun.PlayCount : 3);// 하루 3회제한을 넘기지 않으면서, 오늘 3회 넘김 안 하고 통과했으면 더해줌.
                            }
                        }
                        // This is recomputed after each continent from the running totals, so
                        // after the last continent it holds the total over all of them; with no
                        // continents it stays 0.
                        temp_cnt = totalCnt_temp - passCount_temp;
                    }

                }
                break;
            case 13:// BossAnnihilation

                if (IsMenuActivated(20) == false)
                {
                    temp_cnt = 0;
                }
                else
                {
                    // These contents use MaxPlayCount rather than EnterCount as their daily limit.
                    temp_cnt = Config.instance.BossAnnihilation.MaxPlayCount - Config.instance.BossAnnihilation.PlayCount;
                }
                break;
            case 14:// Actual Training
                if (IsMenuActivated(23) == false)
                {
                    temp_cnt = 0;
                }
                else
                {
                    // Remaining time is divided by 60 and truncated toward zero, e.g. 150 gives 2
                    // and anything under 60 gives 0.
                    temp_cnt = (int)(Config.instance.ActualTraining.RemainTime / 60f);
                }
                break;
            case 15:// Arena
                if (IsMenuActivated(21) == false)
                {
                    temp_cnt = 0;
                }
                else
                {
                    temp_cnt = Config.instance.Arena.MaxPlayCount - Config.instance.Arena.PlayCount;
                }
                break;
            case 16:// SecretChamber
                if (IsMenuActivated(45) == false)
                {
                    temp_cnt = 0;
                }
                else
                {
                    temp_cnt = Config.instance.SecretChamber.EnterCount - Config.instance.SecretChamber.PlayCount;
                }
                break;
            case 17:// Fallen City
                if (IsMenuActivated(44) == false)
                {
                    temp_cnt = 0;
                }
                else
                {
                    temp_cnt = Config.instance.FallenCity.EnterCount - Config.instance.FallenCity.PlayCount;
                }
                break;
            case 18:// FieldOfHonor
                if (IsMenuActivated(8) == false)
                {
                    temp_cnt = 0;
                }
                else
                {
                    int vipEnterCount = 0;
                    if (Config.instance.SelectedPlayCharacter.VIPLevel > 0)
                    {
                        vipEnterCount = Config.instance.SelectedPlayCharacter.GetMyVIPLevel().FieldOfHonorBuyLimitCount;
                    }
                    // The VIP bonus here is FieldOfHonorBuyLimitCount, added to the free challenge
                    // count before the free plays are subtracted.
                    temp_cnt = Config.instance.FOH.FreeChallengeCount + vipEnterCount - Config.instance.FOH.FreePlayCount;
                }
                break;
            case 19:// GouthanMine
                if (IsMenuActivated(22) == false)
                {
                    temp_cnt = 0;
                }
                else
                {
                    // The mine reports its raw mining count, with no subtraction.
                    temp_cnt = Config.instance.GameConfig.GouthanMineMiningCount;
                }
                break;
            case 20:// 팀 전장
                // Team and guild battlefields are gated by the same menu id as the arena.
                if (IsMenuActivated(21) == false)
                {
                    temp_cnt = 0;
                }
                else
                {
                    temp_cnt = Config.instance.TeamBattlefield.MaxPlayCount - Config.instance.TeamBattlefield.PlayCount;
                }
                break;
            case 21:// 단장 전장
                if (IsMenuActivated(21) == false)
                {
                    temp_cnt = 0;
                }
                else if (Config.instance.SelectedPlayCharacter.Guild == null)
                {
                    temp_cnt = 0;
                }
                else
                {
                    temp_cnt = Config.instance.GuildBattlefield.MaxPlayCount - Config.instance.GuildBattlefield.PlayCount;
                }
                break;
            case 22: // ArenaTrial
                if (IsMenuActivated(53) == false)
                {
                    temp_cnt = 0;
                }
                else
                {
                    temp_cnt = Config.instance.TournamentArenaTrial.MaxPlayCount - Config.instance.TournamentArenaTrial.PlayCount;
                }
                break;
        }
        // Example: 3 entries with 5 plays gives -2, which is returned as 0.
        if (temp_cnt < 0)
        {
            temp_cnt = 0;
        }
        return temp_cnt;
    }

    /// <summary>
    /// 지난 날짜의 과제가 있는지 확인
    /// </summary>
    public int GetPastAssignmentCount(TaskEntry assignment)
    {
        // Applies the same id mapping to the counters of the last played date (the OfLastDate
        // fields). Each case counts only while the entry's reward is unclaimed, meaning
        // ReceivedEntryId is 0. No VIP bonus is added in any case.
        int temp_cnt = 0;
        DateTime currentTime = Config.instance.GameConfig.GetCurrentServerTime();
        // Dates are compared as yyyy-MM-dd strings, so the time of day is ignored: opened
        // yesterday at 23:50 with the time now 00:10 counts as a past date.
        if (!assignment.OpenDate.HasValue || currentTime.ToString("yyyy-MM-dd").CompareTo(assignment.OpenDate.Value.ToString("yyyy-MM-dd")) == 0)//Entry가 열린 적 없음, 오늘 열림
        {
            return 0;
        }

        // Entries 8 to 12 have no case here, so they always return 0.
        switch (assignment.EntryId)
        {
            case 1://EXP
                if (IsMenuActivated(24) == false)
                {
                    temp_cnt = 0;
                }
                else if (assignment.ReceivedEntryId == 0)
                {
                    // (수행 가능 횟수) - (마지막으로 실행한 날의 수행횟수)
                    temp_cnt = Config.instance.ExpDungeonList[0].EnterCount - Config.instance.ExpDungeonList[0].PlayCountOfLastDate;
                }
                else
                {
                    temp_cnt = 0;
                }
                break;
            case 2:// Daily Quest
                if (IsMenuActivated(15) == false)
                {
                    temp_cnt = 0;
                }
                else if (assignment.ReceivedEntryId == 0)//보상을 아직 안받았음.
                {
                    if (Config.instance.SelectedPlayCharacter.DailyQuestOfLastDate == null)//마지막 날 한번도 안만들었음
                    {
                        // A quest never created on the last date counts as every round left over.
                        temp_cnt = Config.instance.GameConfig.DailyQuestRoundCount;
                    }
                    else if (Config.instance.SelectedPlayCharacter.DailyQuestOfLastDate.CurrentRound == null)//모든 회차 완료
                    {
                        temp_cnt = 0;
                    }
                    else
                    {
                        // 퀘스트 수주 횟수-(현재 진행중인 퀘스트 회차수 -1) 
                        temp_cnt = Config.instance.GameConfig.DailyQuestRoundCount - (Config.instance.SelectedPlayCharacter.DailyQuestOfLastDate.CurrentRound.No - 1);
                    }
                }
                else
                {
                    temp_cnt = 0;
                }
                break;
            case 3:// Ankou Tomb
                if (IsMenuActivated(13) == false)
                {
                    temp_cnt = 0;
                }
                else if (assignment.ReceivedEntryId == 0)
                {
                    temp_cnt = Config.instance.AnkouTomb.EnterCount - Config.instance.AnkouTomb.PlayCountOfLastDate;
                }
                else
                {
                    temp_cnt = 0;
                }
                break;
            case 4:// Trade Ship
                if (IsMenuActivated(14) == false)
                {
                    temp_cnt = 0;
                }
                else if (assignment.ReceivedEntryId == 0)
                {
                    temp_cnt = Config.instance.TradeShip.EnterCount - Config.instance.TradeShip.PlayCountOfLastDate;
                }
                else
                {
                    temp_cnt = 0;
                }
                break;
            case 5:// Suppression Quest
                if (IsMenuActivated(16) == false)
                {
                    temp_cnt = 0;
                }
                else if (assignment.ReceivedEntryId == 0)//보상을 아직 안받았음.
                {
                    if (Config.instance.SelectedPlayCharacter.SuppressionQuestOfLastDate == null)//마지막 날 한번도 안만들었음
                    {
                        temp_cnt = Config.instance.GameConfig.SuppressionQuestRoundCount;
                    }
                    else if (Config.instance.SelectedPlayCharacter.SuppressionQuestOfLastDate.CurrentRound == null)//모든 회차 완료
                    {
                        temp_cnt = 0;
                    }
                    else
                    {
                        // 퀘스트 수주 횟수-(현재 진행중인 퀘스트 회차수 -1) 
                        temp_cnt = Config.instance.GameConfig.SuppressionQuestRoundCount - (Config.instance.SelectedPlayCharacter.SuppressionQuestOfLastDate.CurrentRound.No - 1);
                    }
                }
                else
                {
                    temp_cnt = 0;
                }
                break;
            case 6:// Gold Dungeon
                if (IsMenuActivated(25) == false)
                {
                    temp_cnt = 0;
                }
                else if (assignment.ReceivedEntryId == 0)
                {
                    temp_cnt = Config.instance.GoldDungeonList[0].EnterCount - Config.instance.GoldDungeonList[0].PlayCountOfLastDate;
                }
                else
                {
                    temp_cnt = 0;
                }
                break;
            case 7:// Cursed Dock
                if (IsMenuActivated(26) == false)
                {
                    temp_cnt = 0;
                }
                else if (assignment.ReceivedEntryId == 0)
                {
                    temp_cnt = Config.instance.CursedDock.EnterCount - Config.instance.CursedDock.PlayCountOfLastDate;
                }
                else
                {
                    temp_cnt = 0;
                }
                break;

            case 13:// BossAnnihilation
                if (IsMenuActivated(20) == false)
                {
                    temp_cnt = 0;
                }
                else if (assignment.ReceivedEntryId == 0)
                {
                    temp_cnt = Config.instance.BossAnnihilation.MaxPlayCount - Config.instance.BossAnnihilation.PlayCountOfLastDate;
                }
                else
                {
                    temp_cnt = 0;
                }
                break;
            case 14:// Actual Training
                if (IsMenuActivated(23) == false)
                {
                    temp_cnt = 0;
                }
                else if (assignment.ReceivedEntryId == 0)
                {
                    // Only a last date with no training started counts: turn 0 and remaining time
                    // equal to AvailableTime give 1. Anything else leaves the count at 0.
                    if (Config.instance.ActualTraining.ActualTrainingTurnOfLastDate == 0 && Config.instance.ActualTraining.RemainingTimeOfLastDate == Config.instance.ActualTraining.AvailableTime)//마지막 날에 실제 훈련을 시작 안 함.
                    {
                        temp_cnt = 1;
                    }
                }
                else
                {
                    temp_cnt = 0;
                }
                break;

            case 15:// Arena
                if (IsMenuActivated(21) == false)
                {
                    temp_cnt = 0;
                }
                else if (assignment.ReceivedEntryId == 0)
                {
                    temp_cnt = Config.instance.Arena.MaxPlayCount - Config.instance.Arena.PlayCountOfLastDate;
                }
                else
                {
                    temp_cnt = 0;
                }
                break;
            case 16:// SecretChamber
                if (IsMenuActivated(45) == false)
                {
                    temp_cnt = 0;
                }
                else if (assignment.ReceivedEntryId == 0)
                {
                    temp_cnt = Config.instance.SecretChamber.EnterCount - Config.instance.SecretChamber.PlayCountOfLastDate;
                }
                else
                {
                    temp_cnt = 0;
                }
                break;
            case 17:// Fallen City
                if (IsMenuActivated(44) == false)
                {
                    temp_cnt = 0;
                }
                else if (assignment.ReceivedEntryId == 0)
                {
                    temp_cnt = Config.instance.FallenCity.EnterCount - Config.instance.FallenCity.PlayCountOfLastDate;
                }
                else
                {
                    temp_cnt = 0;
                }
                break;
            case 18:// FieldOfHonor
                if (IsMenuActivated(8) == false)
                {
                    temp_cnt = 0;
                }
                else if (assignment.ReceivedEntryId == 0)
                {
                    temp_cnt = Config.instance.FOH.FreeChallengeCount - Config.instance.FOH.FreePlayCountOfLastDate;
                }
                else
                {
                    temp_cnt = 0;
                }
                break;
            case 19:// GouthanMine
                if (IsMenuActivated(22) == false)
                {
                    temp_cnt = 0;
                }
                else if (assignment.ReceivedEntryId == 0)
                {
                    // The past mine count uses GouthanMine.MiningCount, not the GameConfig count
                    // used for today's entry.
                    temp_cnt = Config.instance.GouthanMine.MiningCount - Config.instance.GouthanMine.MiningCountOfLastDate;
                }
                else
                {
                    temp_cnt = 0;
                }
                break;
            case 20:// 팀 전장
                if (IsMenuActivated(21) == false)
                {
                    temp_cnt = 0;
                }
                else if (assignment.ReceivedEntryId == 0)
                {
                    temp_cnt = Config.instance.TeamBattlefield.MaxPlayCount - Config.instance.TeamBattlefield.PlayCountOfLastDate;
                }
                else
                {
                    temp_cnt = 0;
                }
                break;
            case 21:// 단장 전장
                if (IsMenuActivated(21) == false)
                {
                    temp_cnt = 0;
                }
                else if (Config.instance.SelectedPlayCharacter.Guild == null)
                {
                    temp_cnt = 0;
                }
                else if (assignment.ReceivedEntryId == 0)
                {
                    temp_cnt = Config.instance.GuildBattlefield.MaxPlayCount - Config.instance.GuildBattlefield.PlayCountOfLastDate;
                }
                else
                {
                    temp_cnt = 0;
                }
                break;
            case 22: // ArenaTrial
                if (IsMenuActivated(53) == false)
                {
                    temp_cnt = 0;
                }
                else if (assignment.ReceivedEntryId == 0)
                {
                    temp_cnt = Config.instance.TournamentArenaTrial.MaxPlayCount - Config.instance.TournamentArenaTrial.PlayCountOfLastDate;
                }
                else
                {
                    temp_cnt = 0;
                }
                break;
        }
        // As with the same-day count, a negative difference is returned as 0.
        if (temp_cnt < 0)
        {
            temp_cnt = 0;
        }

        return temp_cnt;
    }

    /// <summary>
    /// 씬 변경이 끝난 후 Update로직
    /// </summary>
    public void EndSceneChange()
    {
        // EndLoadingDisplay runs first. BGM, scene notification, the notice coroutines, the mark
        // refreshes and the market, mail and boss requests follow in that order, and
        // ListSendedCommands is cleared last.
        EndLoadingDisplay();

        //BGM 재생
        if (InGameController.Inst != null)
        {
            ((InGame)InGameController.Inst.ControlledView).PlayStartBGM();
        }

        if (EnterNewScene != null)//코어매니저에 새로운 씬이 입장 했음을 알림.
        {
            EnterNewScene();
            // The quest panel is refreshed only when EnterNewScene has subscribers.
            UpdateQuestPanel();
        }

        //무료상자 미니게임 무료 보상 확인
        StopCoroutine("NoticeFreeGacha");
        // The string form is used for both the stop and the start, because StopCoroutine with a
        // name stops only coroutines started by that name; stopping first keeps one instance
        // running.
        StartCoroutine("NoticeFreeGacha");

        // 특전 메뉴 활성화 확인
        if (enchantGearCoroutine != null)
        {
            // The handle kept in enchantGearCoroutine lets the previous run be stopped before a
            // new one starts on each scene change.
            StopCoroutine(enchantGearCoroutine);
        }
        enchantGearCoroutine = StartCoroutine(NoticeEnchantGear());

        //플레이타임 리워드 안내
        StartCoroutine(NoticePlayTimeReward());

        //액티브 리워드 안내
        NoticeActiveReward();

        //로그인 리워드 안내
        NoticeLoginReward();

        //레벨 리워드 안내
        NoticeLevelReward();
        //이벤트 디바이스/마켓 동의 여부에 따른 체크
        CheckEventNotice();

        // Train, Adventure 토클 뱃지 set
        UpdateTogglesMark();
        // 플라이트 버튼 활성화 확인
        ChangeFlyingButton(Config.instance.SelectedPlayCharacter.IsFlying);

        // 상품표 갱신
        SendMarketProducts();
        // 메일 내용 확인
        this.SendMailList();
        GetContinentBossInfo();
        // The list is cleared only after every request above has been issued.
        Config.instance.ListSendedCommands.Clear();
    }
    #endregion ContentNotice(콘텐츠 알림)
}
