/*
 * Relays guild requests from the UI to the network controller (_controller), then passes server
 * replies and pushed guild events on to the guild popup (m_popGuildCtrl), refreshing the player
 * HUD where membership may have changed. Alongside that it builds and removes the full map popup,
 * connecting that popup's delegates to GameUI handlers on open and removing them on close. It
 * forwards minimap icon add, update and remove calls to m_minimapCtrl, and these calls do nothing
 * until InitializeMinimap has set that controller. The rest drives the auto-play toggle, the "load
 * other users" preference and the warning buttons for full inventory, tradition level and low HP,
 * whose clicks OpenWarningPopup turns into the matching popup or request.
 */
using System;
using ClientCommon;
using ClientCommon.CommandBody;
using ClientCommon.PacketData;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using DG.Tweening;

public partial class GameUI : MonoBehaviour
{
    #region Guild
    #region GuildApplyEvent
    /// <summary>
    /// Reply handlers like this one call m_popGuildCtrl directly, while the server-pushed event
    /// handlers further down first check it for null, so those events are dropped quietly when the
    /// guild popup is not open.
    /// </summary>
    public void UpdateGuildRequestApplyUserList(PDGuildApplyUser[] pdAppUsers)
    {
        m_popGuildCtrl.UpdateGuildRequestApplyUserList(pdAppUsers);
    }
    #endregion


    // Received [8.4.16    길드 가입 목록 받기]
    public void SendGuildRequestGuildInviteList()
    {
        _controller.SendGuildRequestGuildInviteList();
    }

    public void UpdateGuildRequestGuildInviteList(PDGuild[] guilds)
    {
        m_popGuildCtrl.UpdateGuildRequestGuildInviteList(guilds);
    }

    public void SendGuildApply(string sGuildId)
    {
        _controller.SendGuildApply(sGuildId);
    }

    public void UpdateGuildApply(bool bIsMember)
    {
        // The HUD refresh runs whatever bIsMember is; the flag itself is only passed on to the
        // popup.
        UpdatePlayerHUD();
        m_popGuildCtrl.UpdateGuildApply(bIsMember);
    }

    //길드 승인
    public void SendGuildApplyAccept(int nAccountHeroId)
    {
        _controller.SendGuildApplyAccept(nAccountHeroId);
    }

    public void UpdateGuildApplyAccept()
    {
        m_popGuildCtrl.UpdateGuildApplyAccept();
    }

    //길드 거부
    public void SendGuildApplyRefuse(int nAccountHeroId)
    {
        _controller.SendGuildApplyRefuse(nAccountHeroId);
    }

    public void UpdateGuildApplyRefuse()
    {
        m_popGuildCtrl.UpdateGuildApplyRefuse();
    }

    //길드 가입 신청 모두 거부
    public void SendGuildApplyRefuseAll()
    {
        _controller.SendGuildApplyRefuseAll();
    }

    public void UpdateGuildApplyRefuseAll()
    {
        m_popGuildCtrl.UpdateGuildApplyRefuseAll();
    }

    // 가입 초청 (Alliance Invite)
    public void SendGuildInvite(int nAccountHeroId)
    {
        _controller.SendGuildInvite(nAccountHeroId);
    }

    public void UpdateGuildInvite()
    {
        // The confirmation toast shows even when the guild popup is closed; only the popup update
        // depends on it existing.
        DisplayToastMessage(Config.instance.Dic["A27_TXT_199"], 0, ToastPosition.Center);
        if (m_popGuildCtrl != null)
        {
            m_popGuildCtrl.UpdateGuildInvite();
        }
    }

    // 가입 초청 캐릭터 이름 으로 초대 하기
    public void SendGuildInviteByName(string sHeroName)
    {
        _controller.SendGuildInviteByName(sHeroName);
    }

    public void UpdateGuildInviteByName()
    {
        // Same flow as UpdateGuildInvite: the toast always shows, and the popup is updated only if
        // it is open.
        DisplayToastMessage(Config.instance.Dic["A27_TXT_199"], 0, ToastPosition.Center);
        if (m_popGuildCtrl != null)
        {
            m_popGuildCtrl.UpdateGuildInviteByName();
        }
    }

    public void SendGuildInviteAccept(string sGuildId)
    {
        _controller.SendGuildInviteAccept(sGuildId);
    }

    public void UpdateGuildInviteAccept()
    {
        m_popGuildCtrl.UpdateGuildInviteAccept();
        UpdatePlayerHUD();
    }

    public void SendGuildInviteRefuse(string sGuildId)
    {
        _controller.SendGuildInviteRefuse(sGuildId);
    }

    public void UpdateGuildInviteRefuse()
    {
        m_popGuildCtrl.UpdateGuildInviteRefuse();
    }

    // [8.2.17. 길드 가입 거절(all)]
    public void SendGuildInviteRefuseAll()
    {
        _controller.SendGuildInviteRefuseAll();
    }

    public void UpdateGuildInviteRefuseAll()
    {
        m_popGuildCtrl.UpdateGuildInviteRefuseAll();
    }

    // [8.2.18. 길드 활동 일지 목록]
    public void SendGuildActiveJournal()
    {
        _controller.SendGuildActiveJournal();
    }

    public void UpdateGuildActiveJournal(PDGuildActiveLog[] activeLogs)
    {
        m_popGuildCtrl.UpdateGuildActiveJournal(activeLogs);
    }

    // [8.2.29. 길드 자동 가입 설정]
    public void SendGuildChangeAutoJoin()
    {
        _controller.SendGuildChangeAutoJoin();
    }

    public void UpdateGuildChangeAutoJoin()
    {
        m_popGuildCtrl.UpdateGuildChangeAutoJoin();
    }

    // [8.2.29. 길드 자동 가입 해제]
    public void SendGuildChangeAutoJoinRefused()
    {
        _controller.SendGuildChangeAutoJoinRefused();
    }

    public void UpdateGuildChangeAutoJoinRefused()
    {
        m_popGuildCtrl.UpdateGuildChangeAutoJoinRefused();
    }

    // [8.2.27. 길드원 직위 변경]
    public void SendGuildChangeMemberGrade(int nAccountHoerId, int nGrade)
    {
        _controller.SendGuildChangeMemberGrade(nAccountHoerId, nGrade);
    }

    public void UpdateGuildChangeMemberGrade()
    {
        m_popGuildCtrl.UpdateGuildChangeMemberGrade();
    }

    // [8.2.30. 길드원 길드장 승임]
    public void SendGuildMandate(int nAccountHeroId)
    {
        _controller.SendGuildMandate(nAccountHeroId);
    }

    public void UpdateGuildMandate()
    {
        m_popGuildCtrl.UpdateGuildMandate();
    }

    // [길드 Exception 처리]
    public void GuildException()
    {
        // A guild error is forwarded only while the popup exists; with no popup it has no visible
        // effect.
        if (m_popGuildCtrl != null)
        {
            m_popGuildCtrl.GuildException();
        }
    }

    // [8.2.32. 가입 신청 승인 Event]
    public void UpdateGuildApplicationAcceptEvent()
    {
        if (m_popGuildCtrl != null)
        {
            m_popGuildCtrl.UpdateGuildApplicationAcceptEvent();
        }
        // The HUD refresh sits outside the null check, so it runs whether or not the guild popup
        // is open.
        UpdatePlayerHUD();
        Debug.Log("길드 가입 신청 수락");
    }

    // [8.2.33. 가입 신청 받음 Event]
    public void UpdateGuildApplicationReceivedEvent()
    {
        if (m_popGuildCtrl != null)
        {
            m_popGuildCtrl.UpdateGuildApplicationReceivedEvent();
        }
    }

    // [8.2.34. 추방]
    public void UpdateGuildBanishedEvent()
    {
        if (m_popGuildCtrl != null)
        {
            m_popGuildCtrl.UpdateGuildBanishedEvent();
        }
        UpdatePlayerHUD();
    }

    // [8.2.36. 해체]
    public void UpdateGuildDisbandedEvent()
    {
        if (m_popGuildCtrl != null)
        {
            m_popGuildCtrl.UpdateGuildDisbandedEvent();
        }
        UpdatePlayerHUD();
    }

    // [8.2.37 가입 요청 Event]
    public void UpdateGuildInvitedEvent(bool bIsMember)
    {
        if (m_popGuildCtrl != null)
        {
            m_popGuildCtrl.UpdateGuildInvitedEvent();
        }

        // bIsMember picks the reaction: a member gets a HUD refresh, and a non-member gets the
        // Guild bottom-grid button switched on instead; the toast after this shows in both cases.
        if (bIsMember == true)
        {
            UpdatePlayerHUD();
        }
        else {
            TurnBottomGridButton(ContentsNotice.Guild, true);
        }

        DisplayToastMessage(Config.instance.Dic["A27_TXT_220"], 0, ToastPosition.Center);
    }

    // 길드원 직위 변경 Event
    public void UpdateGuildMemberGradeChanged(int nGrade)
    {
        if (m_popGuildCtrl != null)
        {
            m_popGuildCtrl.UpdateGuildMemberGradeChanged(nGrade);
        }
    }

    #region Hero 길드 주요 Event
    // 다른 Hero 길드 가입 Event
    public void UpdateHeroGuildJoinedEvent(int nAccountHeroId)
    {
        // A null result means the hero was not found by InGameController, and then nothing is
        // refreshed; only a found hero's HUD is redrawn.
        CPlayerObject player = InGameController.Inst.FindHero(nAccountHeroId);
        if (player != null)
        {
            player.UpdateHud();
        }
    }

    // 다른 Hero 길드 탈퇴 Event
    public void UpdateHeroGuildExitedEvent(int nAccountHeroId)
    {
        CPlayerObject player = InGameController.Inst.FindHero(nAccountHeroId);
        if (player != null)
        {
            player.UpdateHud();
        }
    }
    #endregion

    #region 길드 기부

    // 길드 기부 정보
    public void SendGuildDonationInfo()
    {
        _controller.SendGuildDonationInfo();
    }

    public void UpdateGuildDonationInfo()
    {
        m_popGuildCtrl.UpdateGuildDonationInfo();
    }

    // [8.2.27. 길드 기부 기부]
    public void SendGuildDonationWaterOfLife(int nCount)
    {
        _controller.SendGuildDonationWaterOfLife(nCount);
    }

    public void UpdateGuildDonationWaterOfLife()
    {
        m_popGuildCtrl.UpdateGuildDonationWaterOfLife();
    }

    public void SendGuildDonationUnOwnGold(int nCount)
    {
        _controller.SendGuildDonationUnOwnGold(nCount);
    }

    public void UpdateGuildDonationUnOwnGold()
    {
        m_popGuildCtrl.UpdateGuildDonationUnOwnGold();
    }

    #endregion

    #region 길드 보유 버프
    // 길드 보유 버프
    public void SendGuildOwnBuffInfo()
    {
        _controller.SendGuildOwnBuffInfo();
    }

    public void UpdateGuildOwnBuffInfo()
    {
        m_popGuildCtrl.UpdateGuildOwnBuffInfo();
    }

    // 길드 보유 버프 습득
    public void SendGuildOwnBuffReceive(int nBuffId, int nLevel)
    {
        _controller.SendGuildOwnBuffReceive(nBuffId, nLevel);
    }

    public void UpdateGuildOwnBuffReceive()
    {
        // Buffs are refreshed before the popup hears of the successful receive.
        UpdateBuffs();
        m_popGuildCtrl.UpdateGuildOwnBuffReceive();
    }

    //길드 보유 버프 레벨업
    public void SendGuildOwnBuffLevelUp(int nBuffId)
    {
        _controller.SendGuildOwnBuffLevelUp(nBuffId);
    }

    public void UpdateGuildOwnBuffLevelUp(int nLevel)
    {
        m_popGuildCtrl.UpdateGuildOwnBuffLevelUp(nLevel);
    }
    #endregion

    #region 길드 던전
    // 길드 던전 입장
    public void SendGuildDungeonEnter(int dungeonId)
    {
        _controller.SendGuildDungeonEnter(dungeonId);
    }

    // 길드 던전 정보 요청
    public void SendGuildDungeonInfo(int dungeonId)
    {
        _controller.SendGuildDungeonInfo(dungeonId);
    }

    public void UpdateGuildDungeonInfo(GuildDungeonInfoResponseBody body, int returnCode)
    {
        m_popGuildCtrl.UpdateGuildDungeonInfo(body, returnCode);
    }

    // 길드 던전 리스트 요청
    public void SendGuildDungeonList()
    {
        _controller.SendGuildDungeonList();
    }

    public void UpdateGuildDungeonList(GuildDungeonListResponseBody body, int returnCode)
    {
        m_popGuildCtrl.UpdateGuildDungeonList(body, returnCode);
    }
    #endregion

    #region 길드 상점
    // 아이템 목록 가져오기
    public void SendGuildProductList()
    {
        _controller.SendGuildProductList();
    }

    public void UpdateGuildProductList(PDAccountHeroGuildProductCount[] guildProductCounts)
    {
        m_popGuildCtrl.UpdateGuildProductList(guildProductCounts);
    }

    // 상품 구매하기
    public void SendGuildProductBuy(int nProductId)
    {
        _controller.SendGuildProductBuy(nProductId);
    }

    public void UpdateGuildProductBuy(int dailyBuyProductCount)
    {
        m_popGuildCtrl.UpdateGuildProductBuy(dailyBuyProductCount);
        // After a purchase the marble popup opens only if MarbleInventorySlotList holds at least
        // one slot; with an empty list only the popup's daily count is updated.
        if(MarbleInventorySlotList.Count > 0)
        {
            OpenMarblePopup();
        }
    }
    #endregion
    #endregion

    #region MapPopup
    public void OpenMapPopup(bool isGetWay = false)
    {
        // Only one map popup is kept; a second call while it is open returns here, so its isGetWay
        // argument is ignored.
        if (m_popMapCtrl != null)
            return;

        Debug.Log("OpenMapPopup");

        GameObject pfObj = (GameObject)GameObject.Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_map", "PanelPopupMap"));
        RectTransform rectTrnf = pfObj.transform.GetComponent<RectTransform>();
        rectTrnf.name = "PanelPopupMap";
        // SetParent with one argument keeps the world position, so the lines below reset anchored
        // position, offsets, scale and rotation to stretch the popup over the whole canvas.
        rectTrnf.SetParent(m_trnfCanvas);
        rectTrnf.anchoredPosition3D = new Vector3(0.0f, 0.0f, 0.0f);
        rectTrnf.offsetMax = new Vector2(0.0f, 0.0f);
        rectTrnf.offsetMin = new Vector2(0.0f, 0.0f);
        rectTrnf.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        rectTrnf.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);

        m_popMapCtrl = rectTrnf.GetComponent<PopupMapControl>();

        // The first tab (Toggle0) is made non-interactive anywhere except Town and Region.
        if (InGameController.Inst.Location != PlayerLocation.Town && InGameController.Inst.Location != PlayerLocation.Region)
        {
            m_popMapCtrl.transform.Find("PopupBackground/Toggles/Toggle0").GetComponent<Toggle>().interactable = false;
        }

        // The flag is only ever set to true here; passing false leaves whatever value the prefab's
        // controller already holds.
        if (isGetWay == true)
		{
			m_popMapCtrl.isGetWay = true;
		}

        // Every subscription added here has a matching removal in CloseMapPopup; keep the two
        // lists in step when adding a delegate.
        m_popMapCtrl.PlaySound += PlaySound;
        m_popMapCtrl.GetPlayerLocationName += GetPlayerLocationName;
        m_popMapCtrl.DisplayToastMessage += DisplayToastMessage;
        m_popMapCtrl.Teleport += Teleport;
        m_popMapCtrl.RequestClosePopup += CloseMapPopup;

        Button btnClose = rectTrnf.Find("PopupBackground/ButtonClose").GetComponent<Button>();
        // RemoveAllListeners clears only listeners added from script, not those set in the prefab
        // inspector; the button sound is added first so it plays before the popup is destroyed.
        btnClose.onClick.RemoveAllListeners();
        btnClose.onClick.AddListener(PlayButtonSound);
        btnClose.onClick.AddListener(CloseMapPopup);

        // Subscribing to PopupClear lets a global clear of popups close the map as well.
        PopupClear += CloseMapPopup;
    }

    /// <summary>
    /// Expects the map popup to be open; it is reached from the close button, the popup's
    /// RequestClosePopup and PopupClear, and undoes OpenMapPopup's subscriptions before destroying
    /// the object.
    /// </summary>
    public void CloseMapPopup()
    {
        PopupClear -= CloseMapPopup;

        m_popMapCtrl.PlaySound -= PlaySound;
        m_popMapCtrl.GetPlayerLocationName -= GetPlayerLocationName;
        m_popMapCtrl.DisplayToastMessage -= DisplayToastMessage;
        m_popMapCtrl.Teleport -= Teleport;
        m_popMapCtrl.RequestClosePopup -= CloseMapPopup;

        // Destroy only takes effect at the end of the frame, so the popup is detached first to
        // leave the canvas hierarchy at once.
        m_popMapCtrl.transform.SetParent(null);
        Destroy(m_popMapCtrl.gameObject);
        // Clearing the field re-opens the guard in OpenMapPopup and stops party positions from
        // being sent to the map popup.
        m_popMapCtrl = null;

        UnloadUnusedAssets(false);
    }

    public void SetContinent()
    {
        // The minimap caption uses the same name that the map popup gets through its
        // GetPlayerLocationName delegate.
        m_trnfPanelMinimap.Find("Image/Text").GetComponent<Text>().text = GetPlayerLocationName();
    }

    public string GetPlayerLocationName()
    {
        string t = null;
        // The default is the name of the continent whose id matches the selected character's
        // ContinentId; Town, Region and any location not listed in the switch keep it.
        Continent continent = Config.instance.ContinentList.Find((Continent a) => { return a.ContinentId == Config.instance.SelectedPlayCharacter.ContinentId; });
        t = continent.Name;

        switch (InGameController.Inst.Location)
        {
            case PlayerLocation.Dungeon:
                // This cast relies on InGameController.Inst being a DungeonController whenever
                // Location is Dungeon; the SkyDungeon case relies on SkyDungeonController in the
                // same way.
                t = ((DungeonController)InGameController.Inst).DungeonName;
                break;
            case PlayerLocation.ExpDungeon:
				t = Config.instance.Dic["A07_NAME_036"];
				break;
			case PlayerLocation.GoldDungeon:
				t = Config.instance.Dic["A07_NAME_037"];
				break;
			case PlayerLocation.CursedDock:
				t = Config.instance.Dic["A07_NAME_035"];
				break;
			case PlayerLocation.AnkouTomb:
				// For AnkouTomb and TradeShip the character's IsAdvanced flag chooses between two
				// text keys.
				if(Config.instance.SelectedPlayCharacter.IsAdvanced)
				{
					t = Config.instance.Dic["A10_BTN_052"];
				}
				else
				{
					t = Config.instance.Dic["A10_NAME_003"];
				}
				break;
			case PlayerLocation.BossAnnihilation:
				t = Config.instance.Dic["A10_NAME_004"];
				break;
			case PlayerLocation.TradeShip:
				t = (Config.instance.SelectedPlayCharacter.IsAdvanced == true) ? Config.instance.Dic["A10_BTN_053"] : Config.instance.Dic["A10_NAME_002"];
				break;
			case PlayerLocation.GouthanMine:
				t = Config.instance.Dic["LOCATION_NAME_012"];
				break;
            case PlayerLocation.FieldOfHonor:
                t = Config.instance.Dic["A09_NAME_001"];
                break;
            case PlayerLocation.ActualTraining:
                t = Config.instance.Dic["A10_NAME_015"];
                break;
            case PlayerLocation.Arena:
                t = Config.instance.Dic["A10_NAME_005"];
                break;
            case PlayerLocation.FallenCity:
                t = Config.instance.Dic["A07_NAME_038"];
                break;
            case PlayerLocation.SecretChamber:
                t = Config.instance.Dic["A07_NAME_039"];
                break;
            case PlayerLocation.AbyssTower:
                // The stored floor is shown plus one, so an AbyssTowerFloor of 4 is displayed as
                // floor 5 in the A28_TXT_003 format.
                t = string.Format(Config.instance.Dic["A28_TXT_003"], Config.instance.SelectedPlayCharacter.AbyssTowerFloor + 1);
                break;
            case PlayerLocation.TeamBattleField:
                t = Config.instance.Dic["A10_TXT_190"];
                break;
            case PlayerLocation.GuildBattleField:
                t = Config.instance.Dic["A10_TXT_192"];
                break;
            case PlayerLocation.SkyDungeon:
                t = ((SkyDungeonController)InGameController.Inst).DungeonName;
                break;
            case PlayerLocation.TournamentArenaTrial:
            // Both tournament stages, trial and final, share one display name.
            case PlayerLocation.TournamentArenaFinal:
                t = Config.instance.Dic["A10_NAME_019"];
                break;
			default:
				break;
		}

		return t;
    }
    #endregion

    #region Minimap
    public void InitializeMinimap()
    {
        // The minimap is set up with the scene name of the controlled view's game object; until
        // this runs, every minimap method below returns early.
        m_minimapCtrl = m_trnfPanelMinimap.GetComponentInChildren<MapViewHUD>();
        m_minimapCtrl.Initialize(InGameController.Inst.ControlledView.gameObject.scene.name);
    }

    public void CreatePlayerOnMap(Vector3 position, float fRotationY)
    {
        // Each minimap method skips its call while m_minimapCtrl is null, so entities reported
        // before InitializeMinimap never get an icon.
        if (m_minimapCtrl == null)
            return;
        
        m_minimapCtrl.AddPlayerIcon(position, fRotationY);
    }

    public void UpdatePlayerOnMap(Vector3 position, float fRotationY)
    {
        if (m_minimapCtrl == null)
            return;

        m_minimapCtrl.UpdatePlayerIcon(position, fRotationY);
    }

    public void CreateMonsterOnMap(long lnMonsterId, Vector3 position)
    {
        if (m_minimapCtrl == null)
            return;

        m_minimapCtrl.AddMonsterIcon(lnMonsterId, position);
    }

    public void UpdateMonsterOnMap(long nMonsterId, Vector3 position)
    {
        if (m_minimapCtrl == null)
            return;

        m_minimapCtrl.UpdateMonsterIcon(nMonsterId, position);
    }

    public void RemoveMonsterOnMap(long nMonsterId)
    {
        if (m_minimapCtrl == null)
            return;

        m_minimapCtrl.RemoveMonsterIcon(nMonsterId);
    }

    public void CreateNpcOnMap(int nNpcId, Vector3 position, bool bVisibleQuestMark = false)
    {
        if (m_minimapCtrl == null)
            return;

        m_minimapCtrl.AddNpcIcon(nNpcId, position, bVisibleQuestMark);
    }

    public void UpdateNpcOnMap(int nNpcId, Vector3 position, bool bVisibleQuestMark)
    {
        if (m_minimapCtrl == null)
            return;

        m_minimapCtrl.UpdateNpcIcon(nNpcId, position, bVisibleQuestMark);
    }

    public void RemoveNpcOnMap(int nNpcId)
    {
        if (m_minimapCtrl == null)
            return;

        m_minimapCtrl.RemoveNpcIcon(nNpcId);
    }

    public void CreatePartyMemberOnMap(int nAccountHeroId, Vector3 position)
    {
        if (m_minimapCtrl == null)
            return;

        m_minimapCtrl.AddPartyMemberIcon(nAccountHeroId, position);
    }

    // Map Update
    public void UpdatePartyMemberOnMap(int nAccountHeroId, Vector3 position)
    {
        // The early return here also skips the map popup update, so party positions reach the
        // popup only when the minimap exists as well.
        if (m_minimapCtrl == null)
            return;

        m_minimapCtrl.UpdatePartyMemberIcon(nAccountHeroId, position);
        
        if (m_popMapCtrl != null)
        {
            // The full map popup mirrors party positions only while it is open.
            m_popMapCtrl.UpdatePartyMemberPosition(nAccountHeroId, position);
        }
    }

    public void RemovePartyMemberOnMap(int nAccountHeroId)
    {
        if (m_minimapCtrl == null)
            return;

        m_minimapCtrl.RemovePartyMemberIcon(nAccountHeroId);
    }

    public void AllRemovePartyMemberOnMap()
    {
        if (m_minimapCtrl == null)
            return;

        m_minimapCtrl.AllRemovePartyMemberIcon();
    }

    public void UpdateUserLoadingToggleButton()
    {
        Toggle btn = m_trnfPanelMinimap.Find("Image/LoadingUserToggle").GetComponent<Toggle>();
        // A missing key reads as 0, so the toggle starts on (other users loaded); any stored value
        // other than 0 shows it off.
        btn.isOn = (PlayerPrefs.GetInt("NotLoadingUserId", 0) == 0) ? true : false;
    }
    
    public void OnValueChangedUserLoadingToggle()
    {
        Toggle btn = m_trnfPanelMinimap.Find("Image/LoadingUserToggle").GetComponent<Toggle>();
        // The stored value is the inverse of the toggle: off saves 1 ("not loading"), on saves 0.
        PlayerPrefs.SetInt("NotLoadingUserId", (btn.isOn == false) ? 1 : 0);

        // The preference is always saved, but it is applied to the game only when an in-game
        // controller exists and no scene change is in progress; UpdateNotLoadingUsers gets true
        // when the toggle is off.
        if (InGameController.Inst != null && IsSceneChanging == false)
        {
            InGameController.Inst.UpdateNotLoadingUsers(!btn.isOn);
        }
    }
    #endregion

    #region AutoPlayer
    public void ShowAutoPlayerButton(bool bVisible)
    {
        m_trnfPanelRight.Find("ToggleAuto").gameObject.SetActive(bVisible);
        // Hiding the button also forces the toggle off, so it is never left on while invisible.
        if (bVisible == false)
        {
            Toggle btn = m_trnfPanelRight.Find("ToggleAuto").GetComponent<Toggle>();
            btn.isOn = false;
        }
    }

    public void ShowAutoPlayerArrow(bool bVisible)
    {
        m_trnfPanelRight.Find("ToggleAuto/TutorialArrow").gameObject.SetActive(bVisible);
    }

    public void OnValueChangedAutoPlay()
    {
        Toggle btn = m_trnfPanelRight.Find("ToggleAuto").GetComponent<Toggle>();
        if (btn.isOn == true)
        {
            // Turning auto-play on hides both quest borders; the Background/Image child follows
            // the toggle's state in both branches.
            SetVisibleMainQuestBorder(false);
            SetVisibleSubQuestBorder(false);

            btn.transform.Find("Background/Image").gameObject.SetActive(true);
        }
        else
        {
            btn.transform.Find("Background/Image").gameObject.SetActive(false);
        }
    }

    // 임시
    public void SetAutoToggle(bool flag)
    {
        Toggle btn = m_trnfPanelRight.Find("ToggleAuto").GetComponent<Toggle>();
        btn.isOn = flag;
    }
    #endregion

    #region 이벤트 팝업
    private void OnEventClickHandler()
    {
        // Opens the URL from the "cbtEvent" system setting with the account id added as an
        // accountId query parameter.
        Application.OpenURL(Config.instance.SystemSettingList["cbtEvent"] + "?accountId=" + Config.instance.AccountId);
    }
    #endregion

    #region Character Warning
    public void ShowInventoryFullWarning()
    {
        // Warning 3 shows once the item count reaches the slot count; for example 60 slots with 60
        // items shows it, and 60 slots with 59 items hides it.
        if (Config.instance.SelectedPlayCharacter.InventorySlotCount > Config.instance.SelectedPlayCharacter.InventoryList.Count)
        {
            m_trnfPanelWarning.Find("Warnings/ButtonWarning3").gameObject.SetActive(false);
        }
        else
        {
            m_trnfPanelWarning.Find("Warnings/ButtonWarning3").gameObject.SetActive(true);
        }
    }

    public void ShowTraditionWarning()
    {
        // No warning while Tradition has reached the TraditionId of the last TraditionList entry;
        // below that, integer division gives one expected tradition per 100 total levels, so
        // TotalLevel 250 gives 2 and shows the warning for Tradition 1 but not for Tradition 2.
        if (Config.instance.SelectedPlayCharacter.Tradition < Config.instance.TraditionList[Config.instance.TraditionList.Count - 1].TraditionId)
        {
            if (Config.instance.SelectedPlayCharacter.TotalLevel / 100 > Config.instance.SelectedPlayCharacter.Tradition)
            {
                m_trnfPanelWarning.Find("Warnings/ButtonWarning1").gameObject.SetActive(true);
            }
            else
            {
                m_trnfPanelWarning.Find("Warnings/ButtonWarning1").gameObject.SetActive(false);
            }
        }
        else
        {
            m_trnfPanelWarning.Find("Warnings/ButtonWarning1").gameObject.SetActive(false);
        }
    }

    public void ShowHpWarning()
    {
        // The HP ratio is compared with HpPotionAutoRate read as a percentage; Hp 300 of
        // TotalMaxHp 1000 gives 0.3, which is below a rate of 40 (0.4), so the potion check below
        // runs.
        float fCurrentHpRate = (float)Config.instance.SelectedPlayCharacter.Hp / (float)Config.instance.SelectedPlayCharacter.TotalMaxHp;
        if (fCurrentHpRate >= (float)Config.instance.SelectedPlayCharacter.HpPotionAutoRate / 100f)
        {
            m_trnfPanelWarning.Find("Warnings/ButtonWarning2").gameObject.SetActive(false);
        }
        else
        {
            // A potion counts only if its slot is not a cash item, its count is above zero and its
            // item type is Potion; the warning shows only when HP is low and no such slot is
            // found.
            InventorySlot hpPotion = Config.instance.SelectedPlayCharacter.InventoryList.Find(a => a.SlotItemType != (int)ProductType.Cash && a.Count > 0 && ((HeroItem)a.SlotItem).Item.ItemType == (byte)HeroItem.Type.Potion);
            if (hpPotion == null)
            {
                m_trnfPanelWarning.Find("Warnings/ButtonWarning2").gameObject.SetActive(true);
            }
            else
            {
                m_trnfPanelWarning.Find("Warnings/ButtonWarning2").gameObject.SetActive(false);
            }
        }
    }

    public void OpenWarningPopup()
    {
        Debug.Log(EventSystem.current.currentSelectedGameObject.name);

        // The case comes from the last character of the clicked button's name, so "ButtonWarning2"
        // gives 2; numbers without a case below do nothing.
        int index = int.Parse(EventSystem.current.currentSelectedGameObject.name.Substring(EventSystem.current.currentSelectedGameObject.name.Length - 1));
        switch (index)
        {
            case 1:
                OpenCharacterPopup(4);
                break;
            case 2:
                // A VIP level with RemotePotionShopEnabled can request HP potions anywhere;
                // without it, or with no matching VIP entry, the request is sent only in Town, and
                // elsewhere the VIP alert opens.
                VIPLevel vip = Config.instance.VIPLevelList.Find(a => a.VipLevel == Config.instance.SelectedPlayCharacter.VIPLevel);

                if (vip != null)
                {
                    if (vip.RemotePotionShopEnabled)
                    {
                        SendVarietyMarketLimitedProduct((int)VarietyMarketLimitedProductType.HpPotion);
                    }
                    else
                    {
                        if (InGameController.Inst.Location == PlayerLocation.Town)
                        {
                            SendVarietyMarketLimitedProduct((int)VarietyMarketLimitedProductType.HpPotion);
                        }
                        else
                        {
                            openVIPPopupAlert();
                        }
                    }
                }
                else
                {
                    if (InGameController.Inst.Location == PlayerLocation.Town)
                    {
                        SendVarietyMarketLimitedProduct((int)VarietyMarketLimitedProductType.HpPotion);
                    }
                    else
                    {
                        openVIPPopupAlert();
                    }
                }
                break;
            case 3:
                OpenInventoryPopup();
                break;
            case 5:
                OpenRewardsPopup(6);
                break;
            case 6:
                OpenAdvanceQuestPopup();
                break;
        }
    }

    public void OpenInventoryPopup()
    {
        Debug.Log("OpenInventoryPopup");
        // The inventory is page 1 of the character popup; the tradition warning above opens page 4
        // of the same popup.
        OpenCharacterPopup(1);
    }
    #endregion

    public void ShowVarietyMarket(bool bShow)
    {
        // Showing needs no work here; only hiding can clear the pending go-to-market flag.
        if (bShow == true)
        {
            return;
        }

        // m_bGoToVarietyMarket is cleared only in Town or Region; in other locations it keeps its
        // value after the market is hidden.
        if (InGameController.Inst.Location == PlayerLocation.Town || InGameController.Inst.Location == PlayerLocation.Region)
        {
            m_bGoToVarietyMarket = false;
        }
    }
}
