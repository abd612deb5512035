/*
 * Fills the in-game HUD with localized text looked up by key in Config.instance.Dic, attaches
 * click handlers, and sets which menu buttons are shown based on config flags and server time. It
 * also connects the flight mission notice control's events to actions that enter flight dungeons
 * or send mode info requests. It handles the fly/descend toggle and drives two bottom-notice
 * gauges: a casting bar sized from progress the caller passes in, and a five-second falling
 * countdown run as a coroutine. Everything works on panel transform fields set elsewhere in the
 * class, so InitString and InitializeMissionNotice dereference them and must run only after they
 * are assigned.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public partial class GameUI
{
	/// <summary>
	/// Each label is reached by a child path relative to a panel transform. Transform.Find returns
	/// null for a path that does not exist, so a renamed or moved child makes the chained
	/// GetComponent call throw, and the setup below that point never runs.
	/// </summary>
	private void InitString()
	{
		// Bottom Menu 
		m_trnfPanelMenuBottom.Find("Grid/ButtonMenuCharacter/Menu/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_010"];// 캐릭터
		m_trnfPanelMenuBottom.Find("Grid/ButtonMenuAchieve/Menu/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_011"];// 업적 
        m_trnfPanelMenuBottom.Find("Grid/ButtonMenuFriends/Menu/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_014"];// 친구 
        m_trnfPanelMenuBottom.Find("Grid/ButtonMenuGuild/Menu/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_007"];// 길드 
		m_trnfPanelMenuBottom.Find("Grid/ButtonMenuRanking/Menu/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_013"];// 순위 
		m_trnfPanelMenuBottom.Find("Grid/ButtonMenuIllust/Menu/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_015"];// 도감 
        m_trnfPanelMenuBottom.Find("Grid/ButtonMenuEssense/Menu/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_077"];// 정수추출
		m_trnfPanelMenuBottom.Find("Grid/ButtonMenuPets/Menu/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_016"];// 펫 
        m_trnfPanelMenuBottom.Find("Grid/ButtonMenuGameSetting/Menu/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_025"];// 설정 
        m_trnfPanelMenuBottom.Find("Grid/ButtonMenuRefinery/Menu/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_006"];// 아이템 강화 
		m_trnfPanelMenuBottom.Find("Grid/ButtonMenuUltimateRefinery/Menu/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_452"];// 어빌리티 연마
        m_trnfPanelMenuBottom.Find("Default/ButtonMenuInventory/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_009"];// 가방
		m_trnfPanelMenuBottom.Find("Default/ButtonMenuMarket/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_019"];// 상점
        m_trnfPanelMenuBottom.Find("Default/ButtonMenuFly/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_055"];// 비행
		m_trnfPanelMenuBottom.Find("Grid/ButtonMenuCostume/Menu/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_076"];// 코스튬
        m_trnfPanelMenuBottom.Find("Grid/ButtonMenuCollection/Menu/Text").GetComponent<Text>().text = Config.instance.Dic["A41_TXT_001"]; // 도감
        // 구글플레이게임 버튼
        if (Config.instance.ServiceMode == EnServiceMode.Calraro && Config.instance.PlatformID != EnPlatformID.IOS)
        {
            // The Google Play Games button is only switched on when the service mode is Calraro
            // and the platform is not iOS. In any other case this method leaves its active state
            // as the scene defines it.
            m_trnfPanelMenuBottom.Find("Grid/ButtonGooglePlayGame").gameObject.SetActive(true);
            m_trnfPanelMenuBottom.Find("Grid/ButtonGooglePlayGame/Menu/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_073"];// 구글플레이게임
            Button googleButton = m_trnfPanelMenuBottom.Find("Grid/ButtonGooglePlayGame/Menu").GetComponent<Button>();
            // Listeners are cleared before one is added here and at every button below, so calling
            // InitString again replaces the handler rather than stacking a second call per click.
            googleButton.onClick.RemoveAllListeners();
            googleButton.onClick.AddListener(ShowAchievement);
        }

		// Player
		m_trnfPanelCharacterInfo.transform.Find("SliderHp/TextHP").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_362"];
		m_trnfPanelCharacterInfo.transform.Find("SliderMp/TextMP").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_363"];
		
		// Left Top Menu
		m_trnfPanelMenuLeftTop.Find("Grid/ButtonMenuArena/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_022"];// PVP
		m_trnfPanelMenuLeftTop.Find("Grid/ButtonMenuTraining/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_023"];// 전투
        m_trnfPanelMenuLeftTop.Find("Grid/ButtonMenuDungeon/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_021"];// 던전
        m_trnfPanelMenuLeftTop.Find("Grid/ButtonMenuServiceRelocation/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_084"]; // 서비스 이전
        // Only the exact string "Y" shows the relocation button; any other value, including
        // lowercase, hides it.
        SetVisibleServiceRelocationButton(Config.instance.SystemSettingList["serviceRelocationRequestBtnYn"] == "Y");
        SendServiceRelocationInfo();

		// Right Top Menu
        m_trnfPanelMenuRightTop.Find("Grid/ButtonMenuRewards/Text").GetComponent<Text>().text	= Config.instance.Dic["A02_BTN_018"];// 보상
        m_trnfPanelMenuRightTop.Find("Grid/ButtonMenuSwap/Text").GetComponent<Text>().text		= Config.instance.Dic["A02_BTN_041"];// 교환 & 강화
        m_trnfPanelMenuRightTop.Find("Grid/ButtonMenuSelect/Text").GetComponent<Text>().text	= Config.instance.Dic["A02_BTN_042"];// 선택 상자
        m_trnfPanelMenuRightTop.Find("Grid/ButtonMenuGrowth/Text").GetComponent<Text>().text	= Config.instance.Dic["A25_NAME_001"];// 핵 마석
        m_trnfPanelMenuRightTop.Find("Grid/ButtonMenuAssignment/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_050"];// 과제
        m_trnfPanelMenuRightTop.Find("Grid/ButtonMenuQuests/Menu/Text").GetComponent<Text>().text	= Config.instance.Dic["A02_BTN_017"];// 퀘스트
        m_trnfPanelMenuRightTop.Find("Grid/ButtonMenuSpecialEvent/Text").GetComponent<Text>().text	= Config.instance.Dic["A02_BTN_064"];// 이벤트
        m_trnfPanelMenuRightTop.Find("Grid/ButtonNewServerEvent/Text").GetComponent<Text>().text	= Config.instance.Dic["A02_BTN_053"];// 신서버 기념 이벤트

        m_trnfPanelMenuRightTop.Find("Grid/ButtonMenuExchange/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_005"];// 교환
        // This branch can only turn the exchange button on. When IsMenuActivated returns false,
        // the button keeps whatever active state it already had.
        if (IsMenuActivated(7))
            m_trnfPanelMenuRightTop.Find("Grid/ButtonMenuExchange").gameObject.SetActive(true);
        
        // 쿠폰
        Transform trsfPopup = GameObject.Find("Canvas2").transform.Find("PanelCoupon/PopupBackground");
        // GameObject.Find only returns active objects, so "Canvas2" must be active when this runs.
        // The later transform.Find calls also reach inactive children, so the coupon and
        // name-change panels may be hidden at this point.
        trsfPopup.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A33_NAME_001"];

        ArabicSwitcher.SetDummyText(m_textCouponCode, trsfPopup.Find("ImageBg/ImageInput").GetComponent<InputField>());
        trsfPopup.Find("ImageBg/TextContent").GetComponent<Text>().text = Config.instance.Dic["A33_TXT_001"];

        trsfPopup.Find("Buttons/Button0/Text").GetComponent<Text>().text = Config.instance.Dic["A33_BTN_001"];// 확인
        Button button = trsfPopup.Find("Buttons/Button0").GetComponent<Button>();
        button.onClick.RemoveAllListeners();
        // Confirm sends the coupon. Cancel and the close button below both call CloseCouponPopup.
        button.onClick.AddListener(SendCoupon);

        trsfPopup.Find("Buttons/Button1/Text").GetComponent<Text>().text = Config.instance.Dic["A33_BTN_002"];// 취소
        button = trsfPopup.Find("Buttons/Button1").GetComponent<Button>();
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(CloseCouponPopup);

        button = trsfPopup.Find("ButtonClose").GetComponent<Button>();
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(CloseCouponPopup);
        
        // 캐릭터 이름 변경
        Transform trsfPopupChangeHeroName = GameObject.Find("Canvas2").transform.Find("PanelChangeHeroName/PopupBackground");
        trsfPopupChangeHeroName.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_444"];
        trsfPopupChangeHeroName.Find("ImageBg/TextContent").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_443"];
       
        trsfPopupChangeHeroName.Find("ImageBg/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_446"];
        
        // Both button labels are set here, but this method only attaches a click listener to
        // Button1 and the close button, not to Button0.
        trsfPopupChangeHeroName.Find("Buttons/Button0/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_074"];// 결 제
        trsfPopupChangeHeroName.Find("Buttons/Button1/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_075"];// 취 소
        button = trsfPopupChangeHeroName.Find("Buttons/Button1").GetComponent<Button>();
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(CloseChangeHeroNamePopup);

        button = trsfPopupChangeHeroName.Find("ButtonClose").GetComponent<Button>();
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(CloseChangeHeroNamePopup);

        // The notice button's visibility follows the IsVisibleFriend flag.
        m_trnfPanelMenuRight.Find("ImageSubMenu/ButtonMenuNotice").gameObject.SetActive(Config.instance.IsVisibleFriend);// 공지사항
		// Because && binds tighter than ||, each pair of comparisons forms one inclusive window
		// StartTime <= now <= RewardEndTime. The flag is true if any of the four event windows
		// contains the server time, or if any cashback entry falls on today's server date.
		// Example: start 10:00, reward end 18:00, now 12:00 gives a start comparison <= 0 and an
		// end comparison >= 0, so the result is true. The server time is read separately for each
		// comparison.
		bool isActiveSpecialEvent = 
			Config.instance.LevelUpMasterEvent.StartTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) <= 0 &&
			Config.instance.LevelUpMasterEvent.RewardEndTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) >= 0 ||
			Config.instance.BossSlayerEvent.StartTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) <= 0 &&
			Config.instance.BossSlayerEvent.RewardEndTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) >= 0 ||
			Config.instance.ChargeMasterEvent.StartTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) <= 0 &&
			Config.instance.ChargeMasterEvent.RewardEndTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) >= 0 ||
			Config.instance.ConsumeMasterEvent.StartTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) <= 0 &&
			Config.instance.ConsumeMasterEvent.RewardEndTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) >= 0 ||
			Config.instance.SuperCashbackEvent.SuperCashbackEventEntryList.Find(match => match.EventDate.Date == Config.instance.GameConfig.GetCurrentServerTime().Date) != null;
        // 슈퍼레벨업마스터, 슈퍼 보스 슬레이어, 슈퍼 충전 마스터, 슈퍼 소비 마스터, 슈퍼캐시백 이벤트가 시작되지 않았거나 끝났다면 비활성시킴
        m_trnfPanelMenuRightTop.Find("Grid/ButtonNewServerEvent").gameObject.SetActive(isActiveSpecialEvent);
		// Unlike the new-server event button above, the special event button is always activated
		// here, whatever the event windows say.
		m_trnfPanelMenuRightTop.Find("Grid/ButtonMenuSpecialEvent").gameObject.SetActive(true);

        // 진행 퀘스트
        m_trnfPanelMenuRightTop.Find("Grid/ButtonMenuAdvanceQuest/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_463"];// 주간이벤트
        // The button's label is set first, then UpdateAdvanceQuestButton refreshes the rest of its
        // state before the click handler is replaced.
        UpdateAdvanceQuestButton();
        m_trnfPanelMenuRightTop.Find("Grid/ButtonMenuAdvanceQuest").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfPanelMenuRightTop.Find("Grid/ButtonMenuAdvanceQuest").GetComponent<Button>().onClick.AddListener(() => OpenAdvanceQuestPopup());

        m_trnfPanelMenuRightTop.Find("Grid/ButtonMenuNewServerEvent/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_090"];// 신서버이벤트
        m_trnfPanelMenuRightTop.Find("Grid/ButtonMenuNewServerEvent").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfPanelMenuRightTop.Find("Grid/ButtonMenuNewServerEvent").GetComponent<Button>().onClick.AddListener(() => OpenNewServerEventPopup());

        // These quest panel strings are the completion and new-quest banners shown inside
        // ImageQuest1.
        m_trnfPanelQuest.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A02_TXT_002"];// 퀘스트
        m_trnfPanelQuest.Find("ImageQuest1/QuestCompleteText/Image/Text").GetComponent<Text>().text = Config.instance.Dic["A02_TXT_065"];// 퀘스트가 완성되었어요
        m_trnfPanelQuest.Find("ImageQuest1/NewQuestText/Image/Text").GetComponent<Text>().text = Config.instance.Dic["A02_TXT_066"];// 새로운 퀘스트가 생겼어요
        OnValueChangedAutoPlay();

		// Right Bottom Menu 1
		m_trnfPanelMenuRightBottom1.Find("Grid/ButtonMenuExchange/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_005"];// 교환
		m_trnfPanelMenuRightBottom1.Find("Grid/ButtonMenuWarehouse/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_008"];// 창고
		m_trnfPanelMenuRightBottom1.Find("Grid/ButtonMenuMarket/Text").GetComponent<Text>().text = Config.instance.Dic["A23_BTN_011"];// 마켓

		// Warning Button
		m_trnfPanelWarning.Find("Warnings/ButtonWarning1/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_030"];// 장착 
		m_trnfPanelWarning.Find("Warnings/ButtonWarning2/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_031"];// 취소
		m_trnfPanelWarning.Find("Warnings/ButtonWarning3/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_032"];// 전시 
		m_trnfPanelWarning.Find("Warnings/ButtonWarning4/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_033"];// 진행 
		m_trnfPanelWarning.Find("Warnings/ButtonWarning5/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_082"];// 찜하기 
		m_trnfPanelWarning.Find("Warnings/ButtonWarning6/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_083"];// 찜취소 
		
		// Touched Other player
		m_trnfPanelGame.Find("TargetPlayer/ImageMenu/ImageBg/ButtonCharInfo/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_044"];// 캐릭터정보
		m_trnfPanelGame.Find("TargetPlayer/ImageMenu/ImageBg/ButtonWhisper/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_045"];// 귓속말
		m_trnfPanelGame.Find("TargetPlayer/ImageMenu/ImageBg/ButtonInvite/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_046"];// 파티초대
		m_trnfPanelGame.Find("TargetPlayer/ImageMenu/ImageBg/ButtonTrade/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_047"];// 교환
		// The trade entry in the other-player menu is shown only when GameConfig.IsTradeAvailable
		// is true.
		m_trnfPanelGame.Find("TargetPlayer/ImageMenu/ImageBg/ButtonTrade").gameObject.SetActive(Config.instance.GameConfig.IsTradeAvailable);// 비행 중 거래 가능/불가 세팅

		// PanelGame2
		m_trnfPanelGame2.Find("ImageEqmpt/Button/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_029"];// 착용아이템
		m_trnfPanelGame2.Find("ImageEqmpt/BattlePower/Text0").GetComponent<Text>().text = Config.instance.Dic["A02_TXT_006"];// 전투력	
		m_trnfPanelGame2.Find("ImageMarble/Button/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_063"];// 마 석
        m_trnfPanelGame2.Find("ImageMarble/Button").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfPanelGame2.Find("ImageMarble/Button").GetComponent<Button>().onClick.AddListener(OnUseOneMarbleHandler);

		// Bottom Menu Notice
		m_trnfPanelBottomMenuNotice.Find("Layout/PanelFallingGauge/Background/GaugeText").GetComponent<Text>().text = Config.instance.Dic["A02_TXT_112"];// 낙하 게이지 합체중 바닥에 닿지마세요! 

        // Dead Panel
        m_trnfPanelDead.Find("ButtonHp/Text").GetComponent<Text>().text = Config.instance.Dic["A02_TXT_029"];// 치유와 부활
        m_trnfPanelDead.Find("ButtonSafe/Text").GetComponent<Text>().text = Config.instance.Dic["A02_TXT_030"];// 안전한 곳에서 부활
        m_trnfPanelDead.Find("Title/Text1").GetComponent<Text>().text = Config.instance.Dic["A02_TXT_031"];//  당신은
        m_trnfPanelDead.Find("Title/Text2").GetComponent<Text>().text = Config.instance.Dic["A02_TXT_032"];// 사망하셨습니다
        m_trnfPanelDead.Find("Text01").GetComponent<Text>().text = Config.instance.Dic["A02_TXT_096"];
        m_trnfPanelDead.Find("AutoRevive/Text0").GetComponent<Text>().text = Config.instance.Dic["A02_TXT_158"];
        m_trnfPanelDead.Find("AutoRevive/Text1").GetComponent<Text>().text = Config.instance.Dic["A02_TXT_165"];
        m_trnfPanelDead.Find("Image2/Text1").GetComponent<Text>().text = Config.instance.Dic["A02_TXT_163"];// 적에게 빼앗긴 아이템
        m_trnfPanelDead.Find("Image2/TextNone").GetComponent<Text>().text = Config.instance.Dic["A02_TXT_164"];// 장비 력 아 템 입 없 음

        // Dead Panel in Battle Ground Map
        m_trnfPanelDeadInBattlefield.Find("Title/Text1").GetComponent<Text>().text = Config.instance.Dic["A02_TXT_031"];//  당신은
        m_trnfPanelDeadInBattlefield.Find("Title/Text2").GetComponent<Text>().text = Config.instance.Dic["A02_TXT_032"];// 사망하셨습니다

		// Potion Popup
		m_trPanelPotion.Find("Background/TextTitle").GetComponent<Text>().text = Config.instance.Dic["A02_TXT_177"];//자동 물약 설정
		m_trPanelPotion.Find("Background/ScrollView/TextNoPotion").GetComponent<Text>().text = Config.instance.Dic["A02_TXT_180"];//보유하고 있는 물약이 없습니다.

        // TransferBattleField Popup
        for (int index = 0; index < Config.instance.PvpModeList.Count; index++)
        {
            // The {0} placeholder appears twice, so index 1 resolves to
            // "PvpModeList/PvpMode1/PvpButton1/Text". The scene needs one PvpMode child per entry
            // in PvpModeList; an extra entry makes Find return null and the call throw.
            m_trnfPanelPvpMode.Find(string.Format("PvpModeList/PvpMode{0}/Text", index)).GetComponent<Text>().text = Config.instance.PvpModeList[index].Description;
            m_trnfPanelPvpMode.Find(string.Format("PvpModeList/PvpMode{0}/PvpButton{0}/Text", index)).GetComponent<Text>().text = Config.instance.PvpModeList[index].Name;
        }

        // PvpMode2 is hidden after the loop, even if the loop just filled in its text.
        m_trnfPanelPvpMode.Find("PvpModeList/PvpMode2").gameObject.SetActive(false);
        
        // InfoPeng is looked up as a child of HelpMessage. Both the parent and the child get a
        // Button whose click opens the same help popup.
        Transform trsfHelpMessage = m_trnfPanelGame.Find("HelpMessage");
        Transform trsfDeactivatedplayer = trsfHelpMessage.Find("InfoPeng");
        Button helpPopupBtn = trsfHelpMessage.GetComponent<Button>();
        Button playerDisplayPopupBtn = trsfDeactivatedplayer.GetComponent<Button>();

        helpPopupBtn.onClick.RemoveAllListeners();
        helpPopupBtn.onClick.AddListener(DisplayHelpPopup);

        playerDisplayPopupBtn.onClick.RemoveAllListeners();
        playerDisplayPopupBtn.onClick.AddListener(DisplayHelpPopup);
	}

	#region Mission Notice

	/// <summary>
	/// The control's events are subscribed with +=, which does not remove duplicates. Calling this
	/// method twice would run each handler twice per event, so it is meant to be called once per
	/// control.
	/// </summary>
	void InitializeMissionNotice()
	{
		m_missionTimeNoticeCtrl 	 = m_trnfCanvas.Find("PanelBottomNotice/Layout/PanelMissionTimeNotice").GetComponent<FlightMissionControl>();
		m_missionTimeNoticeCtrl.transform.Find("Message/Button/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_071"];	// Go!
		m_missionTimeNoticeCtrl.OnClickNotice += OpenClickMissionNotice;
        m_missionTimeNoticeCtrl.OnMissionUpdated += UpdateTrainingNotice;
	}

	/// <summary>
	/// Maps the clicked notice type to an action. AnkouTomb and TradeShip enter a flight dungeon
	/// with different ids; the other handled types send an info request with true. A type with no
	/// case does nothing.
	/// </summary>
	void OpenClickMissionNotice(FlightMissionControl.MissionNoticeType missionType)
	{
		switch(missionType)
		{
		case FlightMissionControl.MissionNoticeType.AnkouTomb:
            EnterFlightDungeon(1);
            break;
		case FlightMissionControl.MissionNoticeType.BossAnnihilation:
            SendBossAnnihilationInfo(true);
            break;
		case FlightMissionControl.MissionNoticeType.TradeShip:
            EnterFlightDungeon(2);
            break;
		case FlightMissionControl.MissionNoticeType.Arena:
            SendArenaInfo(true);
            break;
		case FlightMissionControl.MissionNoticeType.TeamBattleField:
            SendTeamBattlefieldInfo(true);
            break;
		case FlightMissionControl.MissionNoticeType.GuildBattleField:
            SendGuildBattlefieldInfo(true);
            break;
        case FlightMissionControl.MissionNoticeType.TournamentArenaTrial:
            SendTournamentArenaInfo(true);
            break;
		}
	}
    #endregion

    /// <summary>
    /// When flying, the "Off" child is shown and "On" is hidden, and the label switches to the
    /// descend key. When not flying, it reverts to A02_BTN_055, the same key InitString uses.
    /// </summary>
    public void ChangeFlyingButton(bool isFlying)
    {
        m_trnfPanelMenuBottom.Find("Default/ButtonMenuFly/On").gameObject.SetActive(!isFlying);
        m_trnfPanelMenuBottom.Find("Default/ButtonMenuFly/Off").gameObject.SetActive(isFlying);
        m_trnfPanelMenuBottom.Find("Default/ButtonMenuFly/Text").GetComponent<Text>().text = isFlying ? Config.instance.Dic["A02_BTN_068"] : Config.instance.Dic["A02_BTN_055"];// 하강 : 비행
    }

    public void OnClickFlyingButton()
    {
        // Nothing happens without an in-game controller, or when SelectedFlyDungeon holds any
        // nonzero value.
        if (InGameController.Inst == null || Config.instance.SelectedPlayCharacter.SelectedFlyDungeon != 0)
            return;

        // 비행
        CPlayerObject player = InGameController.Inst.FindPlayer();
        // Auto play is stopped before the toggle, so it does not keep steering the character
        // during the flight change.
        player.playerControl.StopAuto(false);
        // Asks for the opposite of the current IsFlying state and casts the returned integer to
        // the result enum. Success, SuccessBoss and Cooltime show no message, and neither does any
        // value without a case below. Each other case shows a top toast with its own string.
        EnPlayerFlyResultType result = (EnPlayerFlyResultType)player.playerControl.Fly(!Config.instance.SelectedPlayCharacter.IsFlying, false);
        switch(result)
        {
            case EnPlayerFlyResultType.Success:
            case EnPlayerFlyResultType.SuccessBoss:
                break;

            case EnPlayerFlyResultType.NotValidMap:
                DisplayToastMessage(Config.instance.Dic["A02_TXT_092"], ToastType.Normal, ToastPosition.Top);// 비행지역이 아닙니다.
                break;

            case EnPlayerFlyResultType.MonsterNearBy:
                DisplayToastMessage(Config.instance.Dic["A02_TXT_093"], ToastType.Normal, ToastPosition.Top);// 전투 중에는 비행을 사용할 수 없습니다.
                break;

            case EnPlayerFlyResultType.DeadState:
                DisplayToastMessage(Config.instance.Dic["A02_TXT_094"], ToastType.Normal, ToastPosition.Top);// 사망 중인 상태에서는 비행이 불가합니다.
                break;

            case EnPlayerFlyResultType.Cooltime:
                break;

            case EnPlayerFlyResultType.CastingFail:
                DisplayToastMessage(Config.instance.Dic["A02_TXT_098"], ToastType.Normal, ToastPosition.Top);// 몬스터, 유저, 오브젝트를 터치해 합체 시도 해주세요!
                break;

			case EnPlayerFlyResultType.AbyssDungeon:
				DisplayToastMessage(Config.instance.Dic["A31_TXT_038"], ToastType.Normal, ToastPosition.Top);// 심연의 던전에서는 비행을 사용할 수 없습니다
				break;
        }
    }

   #region FlyCastingCountDown

    /// <summary>
    /// Shows the casting gauge panel. UpdateFlyCasting resizes the bar while it is visible, and
    /// EndFlyCasting hides the panel again.
    /// </summary>
    public void StartFlyCasting()
    {
        Transform trsfGauge = m_trnfPanelBottomMenuNotice.Find("Layout/PanelCastingGauge");
        trsfGauge.gameObject.SetActive(true);
    }

    /// <summary>
    /// Bar width is current divided by max, times 472, and the height is kept. Example: nMax 2 and
    /// nCurrent 0.5 give 0.25 × 472 = 118. The ratio is not clamped, so nMax must be nonzero, and
    /// nCurrent above nMax widens the bar past 472.
    /// </summary>
    public void UpdateFlyCasting(float nMax, float nCurrent)
    {
        RectTransform rtImage = m_trnfPanelBottomMenuNotice.Find("Layout/PanelCastingGauge/Background/Image").GetComponent<RectTransform>();
        Vector2 newSize = new Vector2((nCurrent / nMax) * 472, rtImage.rect.height);
        rtImage.sizeDelta = newSize;
    }

    /// <summary>
    /// Hides the casting panel. The bar's last sizeDelta stays until the next UpdateFlyCasting
    /// call.
    /// </summary>
    public void EndFlyCasting()
    {
        Transform trsfGauge = m_trnfPanelBottomMenuNotice.Find("Layout/PanelCastingGauge");
        trsfGauge.gameObject.SetActive(false);
    }
    #endregion

    /// <summary>
    /// Each call starts an independent coroutine. Overlapping runs write to the same gauge, text
    /// and background objects.
    /// </summary>
    public void StartCountDownEndFly()
    {
        StartCoroutine(CountDownEndFlyCoroutine());
    }

    /// <summary>
    /// Counts down five seconds. Each frame it writes the rounded-up seconds into the localized
    /// format string, sets the fill to remain / 5, and jitters the background. Example: with 3.2
    /// seconds left the text shows 4 and the fill is 0.64.
    /// </summary>
    IEnumerator CountDownEndFlyCoroutine()
    {
        float maxTime = 5f;
        Transform trsfPanelGauge = m_trnfPanelBottomMenuNotice.Find("Layout/PanelFallingGauge");
        trsfPanelGauge.gameObject.SetActive(true);
        RectTransform rtrnfShake = trsfPanelGauge.Find("Background").GetComponent<RectTransform>();
        Vector2 originalAnchordPos = rtrnfShake.anchoredPosition;
        Image gauge = trsfPanelGauge.Find("Background/Image").GetComponent<Image>();
        Text mainText = trsfPanelGauge.Find("Background/MainText").GetComponent<Text>();
        // The gauge starts full so the first frame shows the whole bar before any time passes.
        gauge.fillAmount = 1f;

        float remainTime = maxTime;
        while (remainTime >= 0f)
        {
            mainText.text = string.Format(Config.instance.Dic["A02_TXT_101"], Mathf.Ceil(remainTime).ToString()); //"낙하 중입니다.\n{0}초 뒤 합체가 풀립니다";
            gauge.fillAmount = remainTime / maxTime;

            // The offset is a random point within radius 2 and is assigned directly, not added to
            // the saved position. The saved position is restored after the loop.
            rtrnfShake.anchoredPosition = UnityEngine.Random.insideUnitCircle * 2f;

            yield return null;
            // Time is subtracted after the yield, so the first frame shows the full 5 seconds.
            // Time.deltaTime follows Time.timeScale, so the countdown stretches or pauses with it.
            remainTime -= Time.deltaTime;
        }
        // Once the remaining time drops below zero, the background returns to its original
        // anchored position and the panel is hidden.
        rtrnfShake.anchoredPosition = originalAnchordPos;
        trsfPanelGauge.gameObject.SetActive(false);
    }
}
