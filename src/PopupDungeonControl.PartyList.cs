/*
 * Builds and refreshes the dungeon popup: the story-dungeon page toggles, the party and sky
 * dungeon cards, open party rows and the member panel of the party the character has joined. The
 * paging handlers keep m_nConPage and m_nDunPage in step with the page toggles, and the
 * parameterless ContinentPageChange jumps the continent scroller once to the continent of a
 * cleared story dungeon. RefreshPartyList polls every REFRESH_TIMEOUT seconds and raises the list
 * event of whichever dungeon panel is open. The member-list builders read PartyInstanceId to find
 * the joined party and swap the panel from the party list to the member list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RTLService;
using ClientCommon;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public partial class PopupDungeonControl : MonoBehaviour
{
    /// <summary>
    /// Wraps sContents in a Unity rich-text color tag chosen by nColorType, e.g. 6 gives
    /// "&lt;color=#74E521FF&gt;text&lt;/color&gt;". Only types 1, 4, 6 and 8 are mapped; any other
    /// type returns string.Empty, not the plain contents.
    /// </summary>
    private string SettingFontColor(int nColorType, string sContents)
    {
        string strReturn = string.Empty;
        switch (nColorType)
        {
            case 1:
                strReturn = "<color=#FFFFFFFF>" + sContents + "</color>";
                break; // 일반 흰색
            case 4:
                strReturn = "<color=#DBA771FF>" + sContents + "</color>";
                break; // 갈색
            case 6:
                strReturn = "<color=#74E521FF>" + sContents + "</color>";
                break; // 초록
            case 8:
                strReturn = "<color=#FF0000FF>" + sContents + "</color>";
                break; // 빨강
        }
        return strReturn;
    }

    /// <summary>
    /// Page-change handler for the continent scroll snap, which OnDestroy detaches. The old toggle
    /// is switched off before m_nConPage is overwritten, because both lookups build the toggle name
    /// from that field. A repeat of the current page changes nothing.
    /// </summary>
    private void ContinentPageChange(int nPageNum)
    {
        if (this.m_nConPage != nPageNum)
        {
            m_trnfStoryDungeon.Find("Continent/Pages/Toggle" + this.m_nConPage).GetComponent<Toggle>().isOn =
                false;
            this.m_nConPage = nPageNum;
            m_trnfStoryDungeon.Find("Continent/Pages/Toggle" + this.m_nConPage).GetComponent<Toggle>().isOn =
                true;
        }
    }

    /// <summary>
    /// Same toggle hand-over as the continent pager, for the dungeon scroll snap and m_nDunPage
    /// under "Dungeon/Pages".
    /// </summary>
    private void DungeonPageChange(int nPageNum)
    {
        if (this.m_nDunPage != nPageNum)
        {
            m_trnfStoryDungeon.Find("Dungeon/Pages/Toggle" + m_nDunPage).GetComponent<Toggle>().isOn =
                false;
            this.m_nDunPage = nPageNum;
            m_trnfStoryDungeon.Find("Dungeon/Pages/Toggle" + m_nDunPage).GetComponent<Toggle>().isOn =
                true;
        }
    }

    /// <summary>
    /// Searches every continent's StoryDungeonList for SucceededStoryDungeonId, then turns on that
    /// continent's toggle and scrolls to its page.
    /// </summary>
    public void ContinentPageChange() //맵에서 다른 대륙으로 이동했을때 대륙 이동 UI 처리 함수
    {
        var storyDungeonId = Config.instance.SelectedPlayCharacter.SucceededStoryDungeonId;
        if (storyDungeonId == 0)
        {
            return; //값이 없을 경우에는 작동하지 않음.
        }

        int continetId = 0;
        var successFind = false;
        // successFind stops the outer loop after a match, because the inner break only leaves the
        // dungeon loop.
        for (var i = 0; !successFind && i < Config.instance.ContinentList.Count; i++)
        {
            // Entries with ContinentId 0 are skipped and can never be the match.
            if (Config.instance.ContinentList[i].ContinentId == 0)
            {
                continue;
            }
            for (var dungeonIndex = 0;
                dungeonIndex < Config.instance.ContinentList[i].StoryDungeonList.Count;
                dungeonIndex++)
            {
                if (Config.instance.ContinentList[i].StoryDungeonList[dungeonIndex]
                        .StoryDungeonId !=
                    storyDungeonId)
                {
                    continue;
                }
                else
                {
                    continetId = Config.instance.ContinentList[i].ContinentId;
                    successFind = true;
                    break;
                }
            }
        }

        // Toggles sit in grids of five, so continent 7 resolves to "Grid1/Cont7" and continent 5
        // to "Grid0/Cont5". If no continent matched, continetId stays 0 and (0-1)/5 truncates to
        // 0, which gives "Grid0/Cont0".
        m_ParentStoryContinent
            .Find("Grid" + ((continetId - 1)/5) + "/Cont" + continetId)
            .GetComponent<Toggle>().isOn = true;

        var contentRect = m_ParentStoryContinent.GetComponent<RectTransform>();
        // Each page is 1440 wide and the integer division happens before the multiplication.
        // Continent 7 gives (7-1)/5 = 1, then -1440*1 = -1440. That is one whole page step
        // (-1440) per grid of five.
        contentRect.anchoredPosition = new Vector2(-1440 * ((continetId - 1)/5), 0);

        Config.instance.SelectedPlayCharacter.SucceededStoryDungeonId = 0; // 스토리 던전 성공위치로 이동기능은 1회만 호출되어야 하므로 초기에 쓰임.
    }

    /// <summary>
    /// Stops the polling coroutine and removes the two page handlers from the scroll snaps. These
    /// subscriptions would otherwise still point at this destroyed component.
    /// </summary>
    void OnDestroy()
    {
        if (m_RefreshPartyList != null)
        {
            StopCoroutine(m_RefreshPartyList);
            m_RefreshPartyList = null;
        }

        m_scrollSnapCont.onPageChange -= ContinentPageChange;
        m_scrollSnapDun.onPageChange -= DungeonPageChange;
    }

    /// <summary>
    /// Seconds between passes of RefreshPartyList.
    /// </summary>
    const float REFRESH_TIMEOUT = 3;

    /// <summary>
    /// Polls party lists until hasParty is true at the top of a pass. The WaitForSeconds is built
    /// once and reused on every wait. Each pass requests a list only while the character has no
    /// party (PartyInstanceId 0) and the party popup is missing or hidden.
    /// </summary>
    IEnumerator RefreshPartyList()
    {
        WaitForSeconds delay = new WaitForSeconds(REFRESH_TIMEOUT);

        while (!hasParty)
        {
            if (Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId == 0)
            {
                // 처음 입장 if문 안 들어가면 파티 리스트 갱신
                if (m_trnfPopupParty == null || !m_trnfPopupParty.gameObject.activeSelf )
                {
                    // A null m_SkyDungeon means the party-dungeon panel is in use. Otherwise the
                    // sky-dungeon panel is.
                    if (m_SkyDungeon == null)
                    {
                        //파티던전으로 입장.
                        if (m_trnfPartyDungeon != null && m_trnfPartyDungeon.gameObject.activeSelf )
                        {
                            // Raises only the list event of the selected dungeon type, and only
                            // while the party-dungeon panel is active. A type not listed here
                            // raises nothing.
                            switch (_selectDungeon)
                            {
                                case DungeonType.CursedDock:
                                    if (CursedDockListEvent != null)
                                        CursedDockListEvent();
                                    break;
                                case DungeonType.FallenCity:
                                    if(FallenCityListEvent != null)
                                        FallenCityListEvent();
                                    break;
                                case DungeonType.SecretChamber:
                                    if(SecretChamberListEvent != null)
                                        SecretChamberListEvent();
                                    break;
                            }
                        }
                 
                    }
                    else //천공성으로 입장
                    {
                        if (m_trnfSkyDungeon != null && m_trnfSkyDungeon.gameObject.activeSelf)
                        {
                            // A sky dungeon's list is requested only while it is open, and the
                            // call passes its DungeonId.
                            if (SkyDungeonListEvent != null && m_SkyDungeon.isOpen)
                                SkyDungeonListEvent(m_SkyDungeon.DungeonId);
                        }
                    }
                    
                }
            }

            yield return delay;
        }
    }

    /// <summary>
    /// Fills one shared "PartyDungeon0" card from the config block of the given dungeon type. iType
    /// picks the banner art with two-digit padding, e.g. SecretChamber gives 3 and
    /// "img_partydg_03". A type outside the three cases keeps the defaults: iType 0, a null name,
    /// zero counts and no rewards.
    /// </summary>
    private void CreatePartyDungeonCard(DungeonType dungeonType)
    {
        GameObject prefab = Config.instance.LoadBundleAsset<GameObject>("gui_popupdungeon", "PartyDungeon0");
        RectTransform cardObject = UnityEngine.Object.Instantiate(prefab).GetComponent<RectTransform>();
        List<int> rewardList = new List<int>();


        int iType = 0;
        string strDungeonName = null;
        int nEnterCount = 0;
        int nPlayCount = 0;
        int nNeedQuestMainId = 0;
        int nNeedMountLevel = 0;
        switch (dungeonType)
        {
            case DungeonType.CursedDock:
                var cursedDock = Config.instance.CursedDock;
                iType = 1;
                strDungeonName = Config.instance.Dic["A07_NAME_035"];
                nEnterCount = cursedDock.EnterCount;
                nPlayCount = cursedDock.PlayCount;
                nNeedQuestMainId = cursedDock.RequiredMainQuestId;
                nNeedMountLevel = cursedDock.RequiredMountTier;
                cursedDock.CursedDockAvailableRewardList.ForEach(obj => rewardList.Add(obj.ItemId));
                break;
            case DungeonType.FallenCity:
                var fallenCity = Config.instance.FallenCity;
                iType = 2;
                strDungeonName = Config.instance.Dic["A07_NAME_038"];
                nEnterCount = fallenCity.EnterCount;
                nPlayCount = fallenCity.PlayCount;
                nNeedQuestMainId = fallenCity.RequiredMainQuestId;
                nNeedMountLevel = fallenCity.RequiredMountTier;
                fallenCity.FallenCityAvailableRewardList.ForEach(obj => rewardList.Add(obj.ItemId));
                break;
            case DungeonType.SecretChamber:
                var secretChamber = Config.instance.SecretChamber;
                iType = 3;
                strDungeonName = Config.instance.Dic["A07_NAME_039"];
                nEnterCount = secretChamber.EnterCount;
                nPlayCount = secretChamber.PlayCount;
                nNeedQuestMainId = secretChamber.RequiredMainQuestId;
                nNeedMountLevel = secretChamber.RequiredMountTier;
                secretChamber.SecretChamberAvailableRewardList.ForEach(obj => rewardList.Add(obj.ItemId));
                break;
        }

        // The card is parented before the toggle-group lookup below, because GetComponentInParent
        // only finds a ToggleGroup among its ancestors.
        cardObject.SetParent(m_ParentPartyDungeon);
        cardObject.Find("ImageBg/Image").GetComponent<Image>().sprite =
            Config.instance.LoadBundleAsset<Sprite>("gui_popupdungeon", "img_partydg_" + iType.ToString("00"));
        cardObject.Find("ImageBg/ImageTitle/Text").GetComponent<Text>().text = strDungeonName;
        cardObject.Find("ImageBg/Image/TextList/Text0/Text0").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_123"];
        cardObject.Find("ImageBg/Image/TextList/Text0/Text1").GetComponent<Text>().text = nNeedQuestMainId.ToString();
        cardObject.Find("ImageBg/Image/TextList/Text1/Text0").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_078"];
        // The play-count line turns red once nPlayCount reaches nEnterCount, e.g. 3 of 3 is red
        // and 2 of 3 is white.
        cardObject.Find("ImageBg/Image/TextList/Text1/Text1").GetComponent<Text>().text = (nPlayCount >= nEnterCount ? "<color=#FF0000FF>" : "<color=#FFFFFFFF>") + string.Format(Config.instance.Dic["A07_TXT_080"], nPlayCount, nEnterCount) + "</color>";
        cardObject.Find("ImageBg/Image/TextList/Text2/Text0").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_131"];
        // The mount tier is shown in red while the character's MountTierId is below the required
        // tier.
        cardObject.Find("ImageBg/Image/TextList/Text2/Text1").GetComponent<Text>().text =
            (Config.instance.SelectedPlayCharacter.MountTierId < nNeedMountLevel ? "<color=#FF0000FF>" : "<color=#FFFFFFFF>") + nNeedMountLevel + "</color>";
        cardObject.Find("ImageDim/Text").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_081"];
        cardObject.GetComponent<Toggle>().group = cardObject.GetComponentInParent<ToggleGroup>();
        // SetParent keeps the world transform, so position, rotation and scale are reset here to
        // sit the card at the parent's origin at unit scale.
        cardObject.anchoredPosition3D = new Vector3(0, 0, 0);
        cardObject.localRotation = Quaternion.identity;
        cardObject.localScale = Vector3.one;
        cardObject.name = dungeonType.ToString();

        // Reward i fills slot "ImageBg/List/Item" + i with sprite "item_" + ItemId and shows it.
        // The loop runs once per reward with no bound, so the prefab needs at least as many Item
        // slots as there are rewards.
        for (int i = 0; i < rewardList.Count; i++)
        {
            cardObject.Find("ImageBg/List/Item" + i + "/Image").GetComponent<Image>().sprite = 
                Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + rewardList[i]);
            cardObject.Find("ImageBg/List/Item" + i + "/Image").gameObject.SetActive(true);
        }

        // The dim overlay covers the card while the character's MainQuestId is below the required
        // main quest.
        cardObject.Find("ImageDim").gameObject.SetActive(Config.instance.SelectedPlayCharacter.MainQuestId < nNeedQuestMainId);
        // The lambda captures dungeonType, so each card reports its own type to OnValueChanged.
        cardObject.GetComponent<Toggle>().onValueChanged.AddListener(isOn => OnValueChanged(dungeonType, isOn));
    }

    /// <summary>
    /// Creates one card per DungeonType value, in the enum's declared order.
    /// </summary>
    private void CreatePartyDungeonCard()
    {
        foreach (DungeonType type in Enum.GetValues(typeof(DungeonType)))
        {
            CreatePartyDungeonCard(type);
        }
    }

    /// <summary>
    /// Builds a sky-dungeon card on the same "PartyDungeon0" prefab. Its art comes from a
    /// three-digit id, e.g. DungeonId 5 gives "skydungeon_005". Its third row compares the
    /// character's Fp with RequiredConsumeFp instead of showing a play count.
    /// </summary>
    private void CreateSkyDungeonCard(SkyDungeon dungeon)
    {
        GameObject sky_prefab = Config.instance.LoadBundleAsset<GameObject>("gui_popupdungeon", "PartyDungeon0");
        RectTransform cardObject = UnityEngine.Object.Instantiate(sky_prefab).GetComponent<RectTransform>();
        
        List<int> rewardList = new List<int>();

        for (int i = 0; i < dungeon.SkyDungeonAvailableRewardList.Count; i++)
        {
            rewardList.Add(dungeon.SkyDungeonAvailableRewardList[i].ItemId);
        }

        cardObject.SetParent(m_ParentSkyDungeon);
        cardObject.Find("ImageBg/Image").GetComponent<Image>().sprite =
            Config.instance.LoadBundleAsset<Sprite>("gui_popupdungeon", "skydungeon_" + dungeon.DungeonId.ToString("000"));
        cardObject.Find("ImageBg/ImageTitle/Text").GetComponent<Text>().text = dungeon.Name;
        cardObject.Find("ImageBg/Image/TextList/Text0/Text0").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_123"];
        cardObject.Find("ImageBg/Image/TextList/Text0/Text1").GetComponent<Text>().text = dungeon.RequiredMainQuestId.ToString();
        cardObject.Find("ImageBg/Image/TextList/Text1/Text0").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_131"];
        cardObject.Find("ImageBg/Image/TextList/Text1/Text1").GetComponent<Text>().text = 
            (Config.instance.SelectedPlayCharacter.MountTierId < dungeon.RequiredMountTier ? "<color=#FF0000FF>" : "<color=#FFFFFFFF>") + dungeon.RequiredMountTier + "</color>";
        cardObject.Find("ImageBg/Image/TextList/Text2/Text0").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_148"];
        cardObject.Find("ImageBg/Image/TextList/Text2/Text1").GetComponent<Text>().text =
            (Config.instance.SelectedPlayCharacter.Fp < dungeon.RequiredConsumeFp ? "<color=#FF0000FF>" : "<color=#FFFFFFFF>") + dungeon.RequiredConsumeFp + "</color>";
        // The dim text is formatted with the required main quest id.
        cardObject.Find("ImageDim/Text").GetComponent<Text>().text =
            string.Format(Config.instance.Dic["A10_TXT_115"], dungeon.RequiredMainQuestId);
        cardObject.GetComponent<Toggle>().group = cardObject.GetComponentInParent<ToggleGroup>();
        cardObject.anchoredPosition3D = new Vector3(0, 0, 0);
        cardObject.localRotation = Quaternion.identity;
        cardObject.localScale = Vector3.one;
        cardObject.name = dungeon.Name.ToString();

        for (int i = 0; i < rewardList.Count; i++)
        {
            cardObject.Find("ImageBg/List/Item" + i + "/Image").GetComponent<Image>().sprite =
                Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + rewardList[i]);
            cardObject.Find("ImageBg/List/Item" + i + "/Image").gameObject.SetActive(true);
        }
        
        // isOpen decides which of the dim overlay and the check mark is shown, so exactly one of
        // the two is active.
        cardObject.Find("ImageDim").gameObject.SetActive(!dungeon.isOpen);
        cardObject.Find("CheckMark").gameObject.SetActive(dungeon.isOpen);
        // The listener captures this card's dungeon instance for OnValueChangedSkyDungeon.
        cardObject.GetComponent<Toggle>().onValueChanged.AddListener(isOn => OnValueChangedSkyDungeon(dungeon,isOn));
        
    }

    /// <summary>
    /// Walks ContinentList in order and takes the first SkyDungeon whose ContinentId matches. A
    /// continent with no match gets no card, so there is at most one card per continent, in
    /// continent order.
    /// </summary>
    private void CreateSkyDungeonCard()
    {
        for (int i = 0; i < Config.instance.ContinentList.Count; i++)
        {
            SkyDungeon dungeon = Config.instance.SkyDungeonList.Find(a => a.ContinentId == Config.instance.ContinentList[i].ContinentId);
            if (dungeon == null)
                continue;
            CreateSkyDungeonCard(dungeon);
        }
    }

    /// <summary>
    /// Adds one row under m_ParentPartyList for an open party. The join button's lambda captures
    /// this party. The row is named "Party" plus its InstanceId.
    /// </summary>
    private void CreatePartyList(DungeonParty party)
    {
        GameObject prefab = Config.instance.LoadBundleAsset<GameObject>("gui_popupdungeon", "Party0");
        RectTransform data_object = UnityEngine.Object.Instantiate(prefab).GetComponent<RectTransform>();
        data_object.Find("Button").GetComponent<Button>().onClick.AddListener(() => OnClickPatryList(party));
        data_object.SetParent(m_ParentPartyList);
        data_object.Find("Button/Text").GetComponent<Text>().text = Config.instance.Dic["A07_BTN_077"];
        // The master name goes through RTL.Convert before it is placed in the localized format.
        data_object.Find("TextList/Text0").GetComponent<Text>().text = string.Format(Config.instance.Dic["A07_TXT_104"], RTL.Convert(party.MasterName));
        // A RequiredBattlePower of 0 leaves the line blank. Otherwise it is formatted with "n0"
        // group separators, e.g. 12345 becomes "12,345" under a culture that uses commas.
        data_object.Find("TextList/Text1").GetComponent<Text>().text = party.RequiredBattlePower == 0 ? string.Empty : string.Format(Config.instance.Dic["A07_TXT_087"], party.RequiredBattlePower.ToString("n0"));
        data_object.Find("TextList/Text2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A07_TXT_105"], party.MemberCount, party.MemberMaxCount);
        data_object.anchoredPosition3D = new Vector3(0, 0, 0);
        data_object.localScale = new Vector3(1, 1, 1);
        data_object.localEulerAngles = new Vector3(0, 0, 0);
        data_object.name = "Party" + party.InstanceId;
    }

    /// <summary>
    /// Rebuilds the member panel for the party whose InstanceId equals the character's
    /// PartyInstanceId, looked up in the selected dungeon's party list. An unlisted dungeon type
    /// returns before any UI changes.
    /// </summary>
    private void CreatePartyMemberList()
    {
        DungeonParty party = null;
        // Destroy is deferred to the end of the frame, so childCount and the indices stay stable
        // while this loop runs.
        for (int i = 0; i < m_ParentMemberList.childCount; i++)
            Destroy(m_ParentMemberList.GetChild(i).gameObject);

        switch (_selectDungeon)
        {
            case DungeonType.CursedDock:
                party =
                    Config.instance.CursedDock
                        .CursedDockDungeonParty.Find(match => match.InstanceId == Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId);
                break;
            case DungeonType.FallenCity:
                party =
                    Config.instance.FallenCity
                        .DungeonPartyList.Find(match => match.InstanceId == Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId);
                break;
            case DungeonType.SecretChamber:
                party =
                    Config.instance.SecretChamber
                        .DungeonPartyList.Find(match => match.InstanceId == Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId);
                break;
            default:
                return;
        }

        // Hides the party-list scroll view and its scrollbar and shows the member-list pair in
        // their place.
        m_trnfPartyDungeon.Find("Party/ImageBg/Scroll View0").gameObject.SetActive(false);
        m_trnfPartyDungeon.Find("Party/ImageBg/Scroll View1").gameObject.SetActive(true);
        m_trnfPartyDungeon.Find("Party/ImageBg/Scrollbar0").gameObject.SetActive(false);
        m_trnfPartyDungeon.Find("Party/ImageBg/Scrollbar1").gameObject.SetActive(true);

        // A member is flagged as master when its accountHeroId equals the party's MasterId.
        for (int i = 0; i < party.MemberList.Count; i++)
        {
            instantiateUserCard(party.MemberList[i], party.MemberList[i].accountHeroId == party.MasterId);
        }

        // Clears the popup action buttons so each rebuild adds a fresh set instead of stacking
        // them.
        for( int i = 0; i < m_trnfPartyDungeon.Find("Party/Popup/Buttons").childCount; i++ ) {
            Destroy( m_trnfPartyDungeon.Find("Party/Popup/Buttons").GetChild(i).gameObject );
        }

        // Leadership controls are chosen by comparing the first entry of MemberList with the
        // player's account id, not by checking MasterId.
        if (party.MemberList[0].accountHeroId == Config.instance.SelectedPlayCharacter.CharacterAccountId)
        {
            InstantiateButton(BUTTONTYPE.INQUIRY);
            InstantiateButton(BUTTONTYPE.BANISH);
            InstantiateButton(BUTTONTYPE.APPOINT_MASTER);

            m_trnfPartyDungeon.Find("Party/Buttons/Button0/Text").GetComponent<Text>().text = Config.instance.Dic["A07_BTN_081"];
            // Removing existing listeners before adding one keeps repeated rebuilds from stacking
            // click handlers on Button0.
            m_trnfPartyDungeon.Find("Party/Buttons/Button0").GetComponent<Button>().onClick.RemoveAllListeners();
            m_trnfPartyDungeon.Find("Party/Buttons/Button0").GetComponent<Button>().onClick.AddListener(StartPartyDungeon);
            // The advertise button is enabled only while m_GameUI.ButtonTimer is null.
            if (m_GameUI.ButtonTimer == null)
                SetPartyDungeonAdvertiseButtonActivation(true);
        }
        else
        {
            InstantiateButton(BUTTONTYPE.INQUIRY);

            // Non-leaders see a label that follows partyDungeonReady. Clicking Button0 raises the
            // ready-change event, and the lambda reads that event field at click time.
            m_trnfPartyDungeon.Find("Party/Buttons/Button0/Text").GetComponent<Text>().text =
                Config.instance.SelectedPlayCharacter.partyDungeonReady ? Config.instance.Dic["A07_BTN_079"] : Config.instance.Dic["A07_BTN_078"];
            m_trnfPartyDungeon.Find("Party/Buttons/Button0").GetComponent<Button>().onClick.RemoveAllListeners();
            m_trnfPartyDungeon.Find("Party/Buttons/Button0").GetComponent<Button>().onClick.AddListener(() =>
                {
                    PartyDungeonMemberChangeReadyEvent();
                });
            SetPartyDungeonAdvertiseButtonActivation(false);
        }
    }

    /// <summary>
    /// Sky-dungeon version of the member panel. It looks the party up in
    /// m_SkyDungeon.DungeonPartyList, so m_SkyDungeon must be set. It works on m_trnfSkyDungeon but
    /// shares m_ParentMemberList and the Button0 wiring rules with the party-dungeon version.
    /// </summary>
    private void CreateSkyPartyMemberList()
    {
        DungeonParty party = null;
        for (int i = 0; i < m_ParentMemberList.childCount; i++)
            Destroy(m_ParentMemberList.GetChild(i).gameObject);

        party =
            m_SkyDungeon.DungeonPartyList
                .Find(match => match.InstanceId == Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId);


        m_trnfSkyDungeon.Find("Party/ImageBg/Scroll View0").gameObject.SetActive(false);
        m_trnfSkyDungeon.Find("Party/ImageBg/Scroll View1").gameObject.SetActive(true);
        m_trnfSkyDungeon.Find("Party/ImageBg/Scrollbar0").gameObject.SetActive(false);
        m_trnfSkyDungeon.Find("Party/ImageBg/Scrollbar1").gameObject.SetActive(true);

        // Here the master flag goes to the first listed member, not to the member whose id matches
        // MasterId.
        for (int i = 0; i < party.MemberList.Count; i++)
        {
            instantiateUserCard(party.MemberList[i], i == 0);
        }

        for( int i = 0; i < m_trnfSkyDungeon.Find("Party/Popup/Buttons").childCount; i++ ) {
            Destroy( m_trnfSkyDungeon.Find("Party/Popup/Buttons").GetChild(i).gameObject );
        }

        // As in the party-dungeon panel, the player gets the inquiry, banish and appoint buttons
        // and the start action only when listed first. Other members get only inquiry and the
        // ready toggle.
        if (party.MemberList[0].accountHeroId == Config.instance.SelectedPlayCharacter.CharacterAccountId)
        {
            InstantiateButton(BUTTONTYPE.INQUIRY);
            InstantiateButton(BUTTONTYPE.BANISH);
            InstantiateButton(BUTTONTYPE.APPOINT_MASTER);

            m_trnfSkyDungeon.Find("Party/Buttons/Button0/Text").GetComponent<Text>().text = Config.instance.Dic["A07_BTN_081"];
            m_trnfSkyDungeon.Find("Party/Buttons/Button0").GetComponent<Button>().onClick.RemoveAllListeners();
            m_trnfSkyDungeon.Find("Party/Buttons/Button0").GetComponent<Button>().onClick.AddListener(StartPartyDungeon);
            if (m_GameUI.ButtonTimer == null)
                SetPartyDungeonAdvertiseButtonActivation(true);
        }
        else
        {
            InstantiateButton(BUTTONTYPE.INQUIRY);

            m_trnfSkyDungeon.Find("Party/Buttons/Button0/Text").GetComponent<Text>().text =
                Config.instance.SelectedPlayCharacter.partyDungeonReady ? Config.instance.Dic["A07_BTN_079"] : Config.instance.Dic["A07_BTN_078"];
            m_trnfSkyDungeon.Find("Party/Buttons/Button0").GetComponent<Button>().onClick.RemoveAllListeners();
            m_trnfSkyDungeon.Find("Party/Buttons/Button0").GetComponent<Button>().onClick.AddListener(() =>
                {
                    PartyDungeonMemberChangeReadyEvent();
                });
            SetPartyDungeonAdvertiseButtonActivation(false);
        }
    }
}
