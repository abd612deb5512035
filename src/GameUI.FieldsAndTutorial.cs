/*
 * Holds the GameUI state fields and runs two popup flows: the "get way" shortcut popup and the
 * quest, skill and gacha tutorials. GetWayPopup loads a prefab from an asset bundle, stretches it
 * over Canvas2 and subscribes its shortcut events to the other Open…Popup methods.
 * CloseGetWayPopup destroys it and unsubscribes the same handlers. OpenTutorial asks CheckTutorial
 * whether the current main quest starts a tutorial, then opens either the NPC talk or the quest
 * tutorial. OpenQuestTutorial and CloseQuestTutorial wire and unwire TutorialControl in the same
 * way. m_popGetWayCtrl and m_tutorialCtrl are non-null only while their popup exists, so they
 * double as single-instance guards.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public partial class GameUI : MonoBehaviour
{
	/// <summary>
	/// Target of DisplayEventSystemMessage, which forwards every call to it unchanged.
	/// </summary>
	GameUIController _controller;

	private Transform	m_trnfPanelMenuLeftTop;
	
	/// <summary>
	/// TutorialSelectConstellation forwards only while this is non-null, that is, while the
	/// character popup is open.
	/// </summary>
	private PopupCharacterControl		m_popCharcCtrl;
	private PopupDungeonControl 		m_popDungeonCtrl;
	private PopupQuestControl			m_popQuestCtrl;
	private PopupMapControl				m_popMapCtrl;
	private PopupDailyExchangeShopControl	m_popDailyExchangeShopCtrl;
	private PopupGachaShopControl	m_popGachaShopCtrl;
	/// <summary>
	/// Non-null only between GetWayPopup and CloseGetWayPopup; GetWayPopup returns early while it
	/// is set.
	/// </summary>
	private PopupGetWayControl			m_popGetWayCtrl;
	public PopupTrainingControl			m_popTrainingCtrl;
    private PopupUltimateRefineryControl m_popUltimateRefineryCtrl;

	/// <summary>
	/// Encodes the open popup and tab as base plus tab index: 700 luxury market, 1100 dungeon, 1200
	/// training, 1800 daily exchange. For example, OpenDungeonPopup(3) stores 1103.
	/// </summary>
	private int							m_nPopup;
	/// <summary>
	/// Non-null only while the quest tutorial panel exists; OpenQuestTutorial returns early while
	/// it is set, and CloseQuestTutorial clears it.
	/// </summary>
	private TutorialControl				m_tutorialCtrl;
	private SystemMessageControl		m_systemMessageCtrl;
	
	// Extra Bottom Control (Tutorial)
	private bool						m_bDown;

	/// <summary>
	/// Written by OpenLuxuryMarketPopup(int) just before it calls the parameterless overload, which
	/// takes no tab argument.
	/// </summary>
	private int							m_nLuxuryMarketPopupToggleIndex;

	private const int					AUTO_RECON_SEC = 10;		// 자동 재접속 대기 초

	// 화면 패널
	private Transform					m_trnfCanvas;
	private Transform					m_trnfCanvas2;
	private Transform					m_trnfPanelHUD;
	private Transform					m_trnfPanelBottomMenuNotice;
	private Transform					m_trnfPanelMenuBottom;
	private Transform					m_trnfPanelMenuRight;
	private Transform					m_trnfPanelMenuRightTop;
	private Transform					m_trnfPanelMenuRightBottom1;
	private Transform					m_trnfPanelMenuRightBottom2;
	private Transform					m_trnfPanelRight;
	private Transform					m_trnfPanelCharacterInfo;
	private Transform					m_trnfPanelChat;
	private Transform					m_trnfPanelDead;
	private Transform					m_trnfPanelDeadInBattlefield;
	private Transform					m_trnfPanelGame;
	private Transform					m_trnfPanelGame2;
	private Transform					m_trnfPanelQuest;
	private Transform					m_trnfPanelMinimap;
	private Transform					m_trnfPanelPopup;
	private Transform					m_trnfPanelPvpMode;
	private Transform					m_trnfPanelSkill;
	private Transform					m_trnfPanelWarning;
	private Transform					m_trnfPanelBuff;
	private Transform					m_trPanelPotion;
	private Transform					m_trnfPopTrainingRes;
	private Transform					m_trnfFlyingGauge;
	private Transform					m_trnfJoystickImg;
	private Transform					m_trnfHelpText;
	private Transform					m_trnfStartAdventure;
	private Transform					m_trTimePopup;
	private Transform					m_trnfChatPref;
	private Transform					m_trnfHUDPref;
	private Transform					m_trnfNPCHUDPref;
	private Transform					m_trnfBuffItemPref;
	private Transform					m_trnfBuffTxtPref;
	private Slider						m_sliderGauge;
	private GameObject					m_goAutoPotionCoolTime;
	private GameObject					m_goManualPotionCoolTime;
	private Image						m_imageAutoPotionCoolTime;
	private Image						m_imageManualPotionCoolTime;
	private Text						m_textAutoPotionCoolTime;
	private Text						m_textManualPotionCoolTime;
	private Text						m_textCouponCode;

	// 미리 불러 둔 팝업 프리팹
	private GameObject					m_objPopCharc;
	private GameObject					m_objPopDgn;
	private GameObject					m_objPopTrn;
	private GameObject					m_objPopRwd;

	// 화면 컨트롤
	private LoadingControl				m_loadingCtrl;
	private ToastControl				m_toastCtrl;
	private ChatControl					m_chatCtrl;
	private ChapterOpenControl			m_chapterOpenCtrl;
	private MenuActivationControl		m_menuActivationCtrl;
	private MapViewHUD					m_minimapCtrl;
	private FlightMissionControl		m_missionTimeNoticeCtrl;
	private SlowSwipeCircularScroll		m_subQuestSwipeCtrl;
	private PanelTouch					m_panelTouch;
	private GameObjectPoolManager		m_gameUIObjectPool;
	private DungeonUI					m_DungeonUI;

	// 팝업
	private PopupAchieveControl			m_popAchieveCtrl;
	private PopupAdvanceQuest			m_popAdvanceQuest;
	private PopupAppraisalControl		m_popAppraisalCtrl;
	private PopupAssignmentControl		m_popAssignmentCtrl;
	private PopupChargeDiaControl		m_popChargeDiaCtrl;
	private PopupChatControl			m_popChatCtrl;
	private PopupCollectionControl		m_popCollectionCtrl;
	private PopupConfigControl			m_popConfigCtrl;
	private PopupCustomerService		m_popCustomerServiceCtrl;
	private PopupDealControl			m_popDealCtrl;
	private PopupDetailControl			m_popDetailCtrl;
	private PopupDungeonTalkControl		m_popDungeonTalkCtrl;
	private PopupExchangeEssenceControl	m_popExchangeEssenceCtrl;
	private PopupExchangeShopControl	m_popExchangeShopCtrl;
	private PopupFriendControl			m_popFriendCtrl;
	private PopupGameSettingControl		m_popGameSettingCtrl;
	private PopupGrowthControl			m_popGrowthCtrl;
	private PopupGuildControl			m_popGuildCtrl;
	private PopupHelpControl			m_popHelpCtrl;
	private PopupHonorControl			m_popHonorCtrl;
	private PopupIllustratedControl		m_popIllustratedCtrl;
	private PopupLuxuryShopControl		m_popLuxuryShopCtrl;
	private PopupNewServerControl		m_popNewServer;
	private PopupNewServerEventControl	m_popNewServerEventCtrl;
	private PopupNoticeControl			m_popNoticeCtrl;
	private PopupNpcTalkControl			m_popNpcTalkCtrl;
	private PopupPackageControl			m_popPackageCtrl;
	private PopupPartyControl			m_popPartyCtrl;
	private PopupPetControl				m_popPetCtrl;
	private PopupPostControl			m_popPostCtrl;
	private PopupQuestEqmtControl		m_popQuestEqmtInfoCtrl;
	private PopupQuestRewardControl		m_popQuestRewardCtrl;
	private PopupRankingControl			m_popRankingCtrl;
	private PopupRefineryControl		m_popRefineryCtrl;
	private PopupRewardControl			m_popRewardCtrl;
	private PopupServiceRelocation		m_popServiceRelocationCtrl;
	private PopupServiceTransfer		m_popServiceTransferCtrl;
	private PopupShopControl			m_popShopCtrl;
	private PopupSpecialEventControl	m_popSpecialEvent;
	private PopupStatueControl			m_popStatueCtrl;
	private PopupVarietyShopControl		m_popVarietyShopCtrl;
	private PopupVipControl				m_popVipCtrl;
	private PopupWarehouseControl		m_popWarehouseCtrl;

	// 코루틴
	private Coroutine					_buttonTimer;
	private Coroutine					_loading;
	private Coroutine					_progressFlyingCoroutine;
	private Coroutine					easterEgg1;
	private Coroutine					enchantGearCoroutine;
	private Coroutine					m_enumDur;
	private Coroutine					m_enumIntv;
	private System.Collections.IEnumerator	m_coroutine;
	private System.Collections.IEnumerator	m_coroutineMarble;
	private System.Collections.IEnumerator	m_coroutineServerLogin;
	private System.Collections.IEnumerator	m_AutoReconnectCoroutine;

	// 상태
	public bool							m_bOpenGuildPointPopup;
	private bool						m_bBottomMenuOpen;
	private bool						m_bClicked;
	private bool						m_bDirect;
	private bool						m_bEnchantable;
	private bool						m_bEqmtQst;
	private bool						m_bForcedJoin;
	private bool						m_bGoToVarietyMarket;
	private bool						m_bOpenBuff;
	private bool						m_bPotionDown;
	private bool						m_bQuest;
	private bool						m_bRecoveryChatPopup;
	private bool						m_bTrainingPopupFirstOpen;
	private bool						m_opendStartAdventure;
	private bool						isStatusLoggingDue;
	private int							m_nCostumeId;
	private int							m_nCurMask;
	private int							m_nDailyRequireQuestId;
	private int							m_nSupressRequireQuestId;
	private int							m_nOldBattlePower;
	private int							m_nRideCount;
	private int							m_nSlotNo;
	private int							m_nTempSlotNo;
	private int							m_nStoreKitGetProductCount;
	private long						m_lGold;
	private long						m_lnTargetMonsterInstanceId;
	private float						fTime;
	private float						fps2;
	private float						timeleft;
	private float						m_fRideButtonTime;
	private string						m_sFps = string.Empty;
	private string						_prevBGM;
	private string						m_sAccountHeroGearIdForDeadTip;
	private AccountHero					m_selectedAccountHero;
	private DeadTipLowLevelEntry		m_DeadTipLowLevelEntry;
	private DeadTipHighLevelEntry		m_DeadTipHighLevelEntry;
	private List<EnSubQuestType>		m_listSubQuestQueue;
	private Dictionary<int, HeroDamageRanking>		m_BossAnnihilationUserDic;
	private List<HeroDamageRanking>					m_BossAnnihilationRankingList;
	private Dictionary<long, PartyDamageRanking>	m_BossAnnihilationPartyDic;
	private List<PartyDamageRanking>				m_BossAnnihilationPartyRankingList;

    /// <summary>
    /// Opens the shortcut popup only when the player is in Town or Region. Anywhere else it shows a
    /// centred toast and returns.
    /// </summary>
    private void GetWayPopup(ShortageItem shortage)
    {
        // 마을에서는 실제 화면에서 보이는 오브젝트가 많지 않아 팝업 매칭이 어렵다
		// 따라서 마을에서는 마을 내에서 대부분의 팝업이 띄어지도록 한다
        if (InGameController.Inst.Location != PlayerLocation.Town && InGameController.Inst.Location != PlayerLocation.Region)
        {
			// A shortage of TotalGold gets message A05_TXT_220; every other shortage kind gets
			// A05_TXT_221.
			if (shortage == ShortageItem.TotalGold)
				DisplayToastMessage(Config.instance.Dic["A05_TXT_220"], 0, ToastPosition.Center);
			else
				DisplayToastMessage(Config.instance.Dic["A05_TXT_221"], 0, ToastPosition.Center);
            return;
        }

		// 중복만 차단
        if (m_popGetWayCtrl != null)
            return;

		Debug.Log("OpenGetWayPopup");
		
		// 리소스 가져오기
		GameObject obj = (GameObject)Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_getway", "PanelPopupGetWay"));
		RectTransform trnfPopupGetway = obj.transform.GetComponent<RectTransform>();
		trnfPopupGetway.name = "PanelPopupGetWay";
		
		// The parent is looked up by the name "Canvas2" on each call. Zeroing both offsets
		// stretches the panel to fill that parent. Scale and rotation are reset because SetParent
		// keeps the world transform by default.
		trnfPopupGetway.SetParent(GameObject.Find("Canvas2").transform);
		trnfPopupGetway.anchoredPosition3D = new Vector3(0.0f, 0.0f, 0.0f);
		trnfPopupGetway.offsetMax = new Vector2(0.0f, 0.0f);
		trnfPopupGetway.offsetMin = new Vector2(0.0f, 0.0f);
		trnfPopupGetway.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		trnfPopupGetway.localEulerAngles = new Vector3(0f, 0f, 0f);
		
		m_popGetWayCtrl = trnfPopupGetway.GetComponent<PopupGetWayControl>();
		
		// 팝업 이벤트 구독하기
        // GetWay -> Category Pannel, "Click_MenuChangeAbout___" -> Button, Toggle 등의 일련의 이벤트 발생
        // -> Event
        m_popGetWayCtrl.ChargeDiaEvent			+= new UnityAction<int> (OpenLuxuryMarketPopup);
        m_popGetWayCtrl.CharacterEvent 			+= new UnityAction<int> (OpenCharacterPopup);
		m_popGetWayCtrl.ExchangeEvent			+= new UnityAction<int> (OpenDailyExchangeShopPopup);
        m_popGetWayCtrl.QuestEvent				+= new UnityAction<int> (OpenQuestPopup);
        m_popGetWayCtrl.DungeonEvent			+= new UnityAction<int> (OpenDungeonPopup);
        m_popGetWayCtrl.TrainingEvent			+= new UnityAction<int> (OpenTrainingPopup);
		m_popGetWayCtrl.AchieveEvent			+= new UnityAction		(OpenAchieveAllPopup);
		m_popGetWayCtrl.AuctionEvent			+= new UnityAction		(OpenExchangeShopPopup);
		m_popGetWayCtrl.PetEvent				+= new UnityAction		(OpenPetPopup);
		// PetEvent carries two handlers that run in subscription order: OpenPetPopup first, then
		// OpenPetDisassemblePopup.
		m_popGetWayCtrl.PetEvent				+= new UnityAction		(OpenPetDisassemblePopup);
		m_popGetWayCtrl.GuildPointEvent			+= new UnityAction		(OpenGuildPopup);
		m_popGetWayCtrl.LuxuryMarketEvent		+= new UnityAction<int> (OpenLuxuryMarketPopup);
		m_popGetWayCtrl.PointChangeEvent		+= new UnityAction<int> (OpenGachaMarketPopup);
		m_popGetWayCtrl.MapPopupEvent			+= new UnityAction<bool> (OpenMapPopup);
        m_popGetWayCtrl.ExchangeEssenceEvent    += new UnityAction(OpenExchangeEssencePopup);
        m_popGetWayCtrl.UltimateRefineryEvent   += new UnityAction<int>(ShortCutRefineryEvent);
		
		// Lets the popup ask GameUI to close another popup by clicking that popup's own close
		// button; see CloseCallPopup.
		m_popGetWayCtrl.ClosePopupEvent 		+= CloseCallPopup;
		// Lets the popup ask whether the training or quest popup that a shortcut belongs to is
		// already open; see CheckPopupControl.
		m_popGetWayCtrl.CheckPopupControlEvent	+= CheckPopupControl;
		m_popGetWayCtrl.ToastingEvent			+= DisplayToastMessage;

        m_popGetWayCtrl.IsMenuActivateEvent += IsMenuActivated;
        
        // 팝업 화면 (검은 네모 박스) 에 버튼 컴포넌트 얻어옴
        Button btnCloseGetWay = trnfPopupGetway.transform.Find("PopupBackground/ButtonClose").GetComponent<Button>();
        // 연결된 모든 Event 제거
        btnCloseGetWay.onClick.RemoveAllListeners();
        // 이벤트 등록
        btnCloseGetWay.onClick.AddListener(CloseGetWayPopup);
    }

    /// <summary>
    /// The refinery popup must be opened first so that m_popUltimateRefineryCtrl refers to it
    /// before the shortcut index is applied.
    /// </summary>
    private void ShortCutRefineryEvent(int nIdx)
    {
        OpenUltimateRefineryPopup();
        m_popUltimateRefineryCtrl.ShortCutUltimateRefinery(nIdx);
    }

    /// <summary>
    /// Must only run while the popup exists, because every line dereferences m_popGetWayCtrl.
    /// Destroy takes effect at the end of the frame, so the component can still be used to
    /// unsubscribe after the call.
    /// </summary>
    public void CloseGetWayPopup()
    {
        m_popGetWayCtrl.transform.SetParent(null);
        Destroy(m_popGetWayCtrl.gameObject);

		// Removes each handler GetWayPopup added, including both PetEvent handlers, so the
		// destroyed popup keeps no delegates pointing back into GameUI.
		m_popGetWayCtrl.ClosePopupEvent 			-= CloseCallPopup;
        m_popGetWayCtrl.ChargeDiaEvent				-= OpenLuxuryMarketPopup;
        m_popGetWayCtrl.CharacterEvent 				-= OpenCharacterPopup;
		m_popGetWayCtrl.ExchangeEvent				-= OpenDailyExchangeShopPopup;
        m_popGetWayCtrl.QuestEvent					-= OpenQuestPopup;
        m_popGetWayCtrl.DungeonEvent				-= OpenDungeonPopup;
        m_popGetWayCtrl.TrainingEvent				-= OpenTrainingPopup;
		m_popGetWayCtrl.AchieveEvent				-= OpenAchieveAllPopup;
		m_popGetWayCtrl.AuctionEvent				-= OpenExchangeShopPopup;
		m_popGetWayCtrl.PetEvent					-= OpenPetPopup;
		m_popGetWayCtrl.PetEvent					-= OpenPetDisassemblePopup;
		m_popGetWayCtrl.GuildPointEvent				-= OpenGuildPopup;
		m_popGetWayCtrl.LuxuryMarketEvent			-= OpenLuxuryMarketPopup;
		m_popGetWayCtrl.PointChangeEvent			-= OpenGachaMarketPopup;
		m_popGetWayCtrl.MapPopupEvent				-= OpenMapPopup;
        m_popGetWayCtrl.ExchangeEssenceEvent        -= OpenExchangeEssencePopup;
        m_popGetWayCtrl.UltimateRefineryEvent       -= ShortCutRefineryEvent;

		m_popGetWayCtrl.CheckPopupControlEvent		-= CheckPopupControl;
		m_popGetWayCtrl.ToastingEvent				-= DisplayToastMessage;

        m_popGetWayCtrl.IsMenuActivateEvent -= IsMenuActivated;

        // Clearing the field re-enables GetWayPopup's duplicate guard.
        m_popGetWayCtrl = null;
        
		// Called after the instance is destroyed and the field cleared, so the popup's bundle
		// asset can be released.
		UnloadUnusedAssets(false);
    }

	/// <summary>
	/// For example, nType 1 shows page 1, then switches the toggle to 3, and stores 1801 in
	/// m_nPopup.
	/// </summary>
	private void OpenDailyExchangeShopPopup(int nType)
	{
        OpenDailyExchangeMarketPopup();
		m_popDailyExchangeShopCtrl.DisplayMenuPage(nType);
        if (nType == 1) // 탭이 교환권 교환인 상황에서 주의!! (탭 변경하니까 걍 바꿔버림)
            m_popDailyExchangeShopCtrl.ChangeToggle(3);
		
		m_nPopup = 1800 + nType;
	}

	/// <summary>
	/// Opens the dungeon popup before selecting its page, because DisplayMenuPage needs
	/// m_popDungeonCtrl to be set.
	/// </summary>
	private void OpenDungeonPopup(int nType)
	{
		OpenDungeonPopup();
		m_popDungeonCtrl.DisplayMenuPage(nType);
		
		m_nPopup = 1100 + nType;
	}

	/// <summary>
	/// Same pattern as the dungeon version, with base code 1200.
	/// </summary>
	public void OpenTrainingPopup(int nType)
	{
		OpenTrainingPopup();
		m_popTrainingCtrl.DisplayMenuPage(nType);
		
		m_nPopup = 1200 + nType;
	}
	
	public void OpenLuxuryMarketPopup(int nType)
	{
		m_nLuxuryMarketPopupToggleIndex = nType;
		OpenLuxuryMarketPopup();

		m_nPopup = 700 + nType;
	}

	/// <summary>
	/// Unlike the other tab openers, this one does not update m_nPopup.
	/// </summary>
	private void OpenGachaMarketPopup(int nType)
	{
		OpenGachaMarketPopup();
		m_popGachaShopCtrl.DisplayMenuPage(nType);
	}

	/// <summary>
	/// Parameterless adapter so AchieveEvent, a UnityAction with no arguments, can open the
	/// achievement popup with argument 1.
	/// </summary>
	void OpenAchieveAllPopup()
	{
		OpenAchievePopup(1);
	}
	
	/// <summary>
	/// Returns true only for a training-type shortcut while the training popup is open, or a
	/// quest-type shortcut while the quest popup is open. For example, DailyQuest with
	/// m_popQuestCtrl null reaches break and returns false. Unlisted values return false through
	/// default.
	/// </summary>
	bool CheckPopupControl(GetWay getway)
	{
		switch (getway)
		{
		// 수련장창에서 여는 경우
		case GetWay.GouthanMine:
		case GetWay.SpecialTraining:
		case GetWay.MadrigalGift:
			if (m_popTrainingCtrl != null)
				return true;
			break;
		
		// 퀘스트창에서 여는 경우
		case GetWay.SuppressionQuest:
		case GetWay.DailyQuest:
			if (m_popQuestCtrl != null)
				return true;
			break;
			
		default:
			return false;
		}
		
		return false;
	}

    void OpenTutorial()
    {        
        // Any nonzero result stops auto questing before the switch runs, so cases 2 and 3 still
        // stop it even though they open nothing.
        int nRet = CheckTutorial();

		if (nRet != 0) {
			InGameController.Inst.FindPlayer().playerControl.StopAutoQuest();
		}
		
        switch (nRet)
        {
            case 0:
                OpenNpcTalkPopup();
                break;
            case 1: // quest
                OpenQuestTutorial();
                break;
            case 2: // skill
                break;
            case 3: // quest and skill
                break;
        }
    }

    // 0 - none, 1 - quest, 2 - skill, 3 - both
    int CheckTutorial()
    {
        int nRet = 0;
        
        if (Config.instance.SelectedPlayCharacter.MainQuest == null)
			return nRet;
		
		int[] nTutorialQuestIdArray = new int[]
		{
			Config.instance.MenuActivationList.Find(ma => ma.ActivationNo == 32).RequiredMainQuestId + 1,
			72, // 퀘스트 수련장과 정복 퀘스트 2의 RequiredMainQuestId가 중복되어 43 - 33 = 10을 하드코딩 값으로 사용함
			Config.instance.MenuActivationList.Find(ma => ma.ActivationNo == 34).RequiredMainQuestId + 1,
			Config.instance.MenuActivationList.Find(ma => ma.ActivationNo == 6).RequiredMainQuestId + 1,
			160,
			Config.instance.MenuActivationList.Find(ma => ma.ActivationNo == 7).RequiredMainQuestId + 1,
		};

		for (int i = 0; i < nTutorialQuestIdArray.Length; ++i)
		{
			if (Config.instance.SelectedPlayCharacter.MainQuestId == nTutorialQuestIdArray[i])
			{
                // Index 5 is the activation 7 entry. CloseQuestTutorial sets the flag back to true
                // for the same quest id.
                if (i == 5)
					m_bIsFinishedExchangeShopTutorial = false;
				
				nRet = (nRet == 2) ? 3 : 1;
			}
		}

        return nRet;
    }

    /// <summary>
    /// Creates the tutorial panel once, wires its requests to GameUI's popup and server methods,
    /// and then starts it. StartTutorial runs last so that any event raised at start already has
    /// its handler.
    /// </summary>
    private void OpenQuestTutorial()
    {
        if (m_tutorialCtrl != null)
            return;

        Debug.Log("PanelPopupTutorial");

        GameObject obj = (GameObject)Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_tutorial", "PanelPopupTutorial"));
		RectTransform trnfPopupTutorial = obj.transform.GetComponent<RectTransform>();
        trnfPopupTutorial.name = "PanelPopupTutorial";
        trnfPopupTutorial.SetParent(GameObject.Find("Canvas2").transform);
        trnfPopupTutorial.anchoredPosition3D = new Vector3(0.0f, 0.0f, 0.0f);
        trnfPopupTutorial.offsetMax = new Vector2(0.0f, 0.0f);
        trnfPopupTutorial.offsetMin = new Vector2(0.0f, 0.0f);
        trnfPopupTutorial.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        trnfPopupTutorial.localEulerAngles = new Vector3(0f, 0f, 0f);
        // Making the panel the first child of Canvas2 draws it beneath siblings added later, such
        // as the popups the tutorial opens.
        trnfPopupTutorial.SetAsFirstSibling();

        m_tutorialCtrl = trnfPopupTutorial.GetComponent<TutorialControl>();
        
        m_tutorialCtrl.OpenCharacterPopupEvent	+= OpenCharacterPopup;
        m_tutorialCtrl.CloseCharacterPopupEvent	+= OnCloseCharacterPopup;
        m_tutorialCtrl.EnchantMountEvent		+= OnEnchantMountHandler;
        m_tutorialCtrl.SelectConstellationEvent	+= TutorialSelectConstellation;
		m_tutorialCtrl.AcquireConstellationEvent	+= OnAcquireConstellationHandler;
        m_tutorialCtrl.OpenGachaPopupEvent		+= OpenGachaMarketPopup;
		m_tutorialCtrl.CloseGachaPopupEvent		+= OnCloseGachaMarketPopup;
		m_tutorialCtrl.GachaTutorialScenarioEvent	+= GachaTutorialScenario;
		m_tutorialCtrl.OpenRefineryPopupEvent	+= OpenRefineryPopup;
		m_tutorialCtrl.CloseRefineryPopupEvent	+= OnCloseRefineryPopup;
        m_tutorialCtrl.ShortCutRefineryEvent    += ShortCutRefinery;
        m_tutorialCtrl.EnchantGearEvent         += SendEnchantGear;
        m_tutorialCtrl.ComposeGearEvent         += SendComposeGear;
        // TutorialCompleteEvent has two handlers that run in order: the panel is torn down first,
        // then the NPC talk popup opens.
        m_tutorialCtrl.TutorialCompleteEvent	+= CloseQuestTutorial;
		m_tutorialCtrl.OpenExchangeShopEvent	+= OpenExchangeShopPopup;
        m_tutorialCtrl.TutorialCompleteEvent	+= OpenNpcTalkPopup;
		m_tutorialCtrl.ToastingEvent			+= DisplayToastMessage;
		m_tutorialCtrl.PlaySound				+= PlaySound;

        // Any PopupClear raised elsewhere also tears the tutorial down; CloseQuestTutorial removes
        // this subscription first.
        PopupClear								+= CloseQuestTutorial;
        m_tutorialCtrl.StartTutorial();
    }

    /// <summary>
    /// Unsubscribes every TutorialControl handler added in OpenQuestTutorial, then destroys the
    /// panel and clears the guard field. When this runs from TutorialCompleteEvent, removing
    /// OpenNpcTalkPopup does not stop it from running, because a multicast delegate already being
    /// invoked keeps its invocation list.
    /// </summary>
    private void CloseQuestTutorial()
    {
        PopupClear								-= CloseQuestTutorial;

		m_tutorialCtrl.OpenCharacterPopupEvent	-= OpenCharacterPopup;
        m_tutorialCtrl.CloseCharacterPopupEvent	-= OnCloseCharacterPopup;
		m_tutorialCtrl.EnchantMountEvent		-= OnEnchantMountHandler;
        m_tutorialCtrl.SelectConstellationEvent	-= TutorialSelectConstellation;
		m_tutorialCtrl.AcquireConstellationEvent	-= OnAcquireConstellationHandler;
        m_tutorialCtrl.OpenGachaPopupEvent		-= OpenGachaMarketPopup;
		m_tutorialCtrl.CloseGachaPopupEvent		-= OnCloseGachaMarketPopup;
		m_tutorialCtrl.GachaTutorialScenarioEvent	-= GachaTutorialScenario;
		m_tutorialCtrl.OpenRefineryPopupEvent	-= OpenRefineryPopup;
		m_tutorialCtrl.CloseRefineryPopupEvent	-= OnCloseRefineryPopup;
        m_tutorialCtrl.ShortCutRefineryEvent    -= ShortCutRefinery;
        m_tutorialCtrl.EnchantGearEvent         -= SendEnchantGear;
        m_tutorialCtrl.ComposeGearEvent         -= SendComposeGear;
        m_tutorialCtrl.TutorialCompleteEvent	-= CloseQuestTutorial;
		m_tutorialCtrl.TutorialCompleteEvent	-= OpenNpcTalkPopup;
		m_tutorialCtrl.OpenExchangeShopEvent	-= OpenExchangeShopPopup;
		m_tutorialCtrl.ToastingEvent			-= DisplayToastMessage;
		m_tutorialCtrl.PlaySound				-= PlaySound;
		
		m_tutorialCtrl.transform.SetParent(null);
        Destroy(m_tutorialCtrl.gameObject);
        m_tutorialCtrl = null;
        
		UnloadUnusedAssets(false);
		
		// Uses the same quest id as index 5 in CheckTutorial, so finishing that tutorial marks the
		// exchange shop tutorial as done.
		if (Config.instance.SelectedPlayCharacter.MainQuestId
			== Config.instance.MenuActivationList.Find(ma => ma.ActivationNo == 7).RequiredMainQuestId + 1)
		{
			m_bIsFinishedExchangeShopTutorial = true;
		}
    }

	/// <summary>
	/// Shows a drag-to-skill hint over the HUD. isOverlap queues the quest tutorial to open right
	/// after this hint finishes.
	/// </summary>
	private void OpenSkillTutorial(bool isOverlap)
	{
		CloseBottomMenu();
		
		GameObject obj = (GameObject)Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_tutorial", "PanelPopupTutorial2"));
		RectTransform trnfTutorial = obj.transform.GetComponent<RectTransform>();
		trnfTutorial.name = "PanelPopupTutorial2";
		trnfTutorial.SetParent(GameObject.Find("Canvas2").transform);
		trnfTutorial.anchoredPosition3D = new Vector3(0.0f, 0.0f, 0.0f);
		trnfTutorial.offsetMax = new Vector2(0.0f, 0.0f);
		trnfTutorial.offsetMin = new Vector2(0.0f, 0.0f);
		trnfTutorial.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		trnfTutorial.localEulerAngles = new Vector3(0f, 0f, 0f);
		
		// Copies the icon from the live first skill button on the HUD, so the hint shows the
		// character's actual skill.
		trnfTutorial.Find("ButtonSkill1/Image").GetComponent<Image>().sprite
		= canvas.transform.Find("PanelMenuRightBottom2/ButtonSkill1/Image").GetComponent<Image>().sprite;
		
		trnfTutorial.Find("ButtonSkill1/Image").GetComponent<Image>().enabled = true;
        
        trnfTutorial.Find("ImageDesc/TextDesc").GetComponent<Text>().text = Config.instance.Dic["A02_TXT_090"];
		trnfTutorial.Find("ButtonSkill1/ImageArrow/TextDrag").GetComponent<Text>().text = Config.instance.Dic["A02_TXT_091"];

		PointerEventData pointerData = new PointerEventData(EventSystem.current);

		Transform trnfButton = trnfTutorial.Find("ButtonSkill1");

		trnfButton.gameObject.AddComponent<Button>();

		// The Drag trigger sits on the whole panel, so the handler must filter on the event
		// system's selected object to react only to the skill button.
		EventTrigger eventTrigger = trnfTutorial.gameObject.AddComponent<EventTrigger>();

		EventTrigger.Entry entry = new EventTrigger.Entry();
		entry.eventID = EventTriggerType.Drag;
		entry.callback.AddListener((eventData) => 
		{ 
			// The panel is destroyed right after the skill popup opens. m_bDown is true only while
			// OpenSkillPopup runs.
			if (eventData.selectedObject == trnfButton.gameObject)
			{
				m_bDown = true;
				OpenSkillPopup(1);
				GameObject.Destroy(trnfTutorial.gameObject);
				m_bDown = false;
				
				if (isOverlap)
					OpenQuestTutorial();
			}
		});

		eventTrigger.triggers.Add(entry);
	}
	
	/// <summary>
	/// Takes the hero skill at nSkillIndex in the selected character's list, looks up its
	/// definition by HeroSkillId, and returns that definition's RequiredHeroLevel. The index must
	/// be within the list, and the definition must exist.
	/// </summary>
	private int GetSkillRequireLevel(int nSkillIndex)
	{
		List<AccountHeroSkill> skills = Config.instance.SelectedPlayCharacter.AccountHeroSkillList;
		
		var playerSkill = Config.instance.HeroSkillList.Find(a => a.HeroSkillId == skills[nSkillIndex].HeroSkillId);
		
		return playerSkill.RequiredHeroLevel;
	}

	/// <summary>
	/// A tutorial step that arrives while the character popup is closed is ignored.
	/// </summary>
	void TutorialSelectConstellation()
	{
		if (m_popCharcCtrl != null)
			m_popCharcCtrl.TutorialSelectConstellation();
	}

	/// <summary>
	/// Steps the gacha popup through the tutorial scenario phases 0 to 6; any other value does
	/// nothing. Phases 0 to 5 need m_popGachaShopCtrl to be open. Phase 2 flips the card using the
	/// tutorial's ImageItem child and its UniqueProduct.
	/// </summary>
	void GachaTutorialScenario(int nScenarioPhase)
	{
		switch (nScenarioPhase)
		{
		case 0:
			m_popGachaShopCtrl.OnPickItem();
			break;
		case 1:
			m_popGachaShopCtrl.OnPick1xItem();
			break;
		case 2:
			m_popGachaShopCtrl.TurnOverCardFromOut(m_tutorialCtrl.transform.Find("ImageItem"), m_tutorialCtrl.UniqueProduct);
			break;
		case 3:
			m_popGachaShopCtrl.ClosePopupItemBox();
			break;
		case 4:
			// Setting isOn, rather than calling a method, raises the toggle's onValueChanged
			// listeners as a real tap would.
			m_popGachaShopCtrl.transform.Find("PopupBackground/Toggles/Toggle3").GetComponent<Toggle>().isOn = true;
			break;
		case 5:
			SendPickWarehouseWithdrawItem(m_popGachaShopCtrl.GetSelectedInventorySlotCount(), 0);
            break;
		case 6:
			OnCloseGachaMarketPopup();
			break;
		}
	}

	/// <summary>
	/// Requires the quest tutorial to be open, since m_tutorialCtrl is dereferenced without a
	/// check.
	/// </summary>
	public void UpdateGachaTutorial()
	{
		m_tutorialCtrl.UpdateGacha();
	}
	
	/// <summary>
	/// Invoking the close button's onClick runs whatever listeners that popup registered, so each
	/// popup closes through its own teardown path. The transform must have a
	/// PopupBackground/ButtonClose child.
	/// </summary>
	void CloseCallPopup(Transform trnfCallPopup)
	{		
		trnfCallPopup.transform.Find("PopupBackground/ButtonClose").GetComponent<Button>().onClick.Invoke();
	}

	/// <summary>
	/// The map and training popups are closed before the flying check, so they stay closed even
	/// when the teleport is refused with the A02_TXT_122 toast.
	/// </summary>
	public void Teleport(int nContinentId, Vector3 position, float fRotationY)
	{
		if (InGameController.Inst == null)
			return;
		
		if (m_popMapCtrl != null)
			CloseMapPopup();

		if (m_popTrainingCtrl != null)
			OnCloseTrainingPopup();

        if (Config.instance.SelectedPlayCharacter.IsFlying)
        {
            DisplayToastMessage(Config.instance.Dic["A02_TXT_122"], 0, ToastPosition.Center);
            return;
        }

		InGameController.Inst.Teleport(nContinentId, position, fRotationY);
	}

	/// <summary>
	/// Forwards to the controller; the sArgs string is passed through unchanged.
	/// </summary>
	public void DisplayEventSystemMessage(string sDescription, string sArgs)
	{
		_controller.EventSystemMessage(sDescription, sArgs);
	}

	/// <summary>
	/// Queues the text on the system message control, which must already be assigned.
	/// </summary>
	public void EventSystemMessage(string sSystemMessage)
	{
		m_systemMessageCtrl.AddMessage(sSystemMessage);
	}

	/// <summary>
	/// Shows or hides the notice mark on the dungeon menu button under the top-left menu grid.
	/// </summary>
	public void SetVisibleDungeonEnterable(bool bVisible)
	{
		m_trnfPanelMenuLeftTop.Find("Grid/ButtonMenuDungeon/ContentsNoticeMark").gameObject.SetActive(bVisible);
	}

	/// <summary>
	/// Shows or hides the notice mark on the training menu button under the top-left menu grid.
	/// </summary>
	public void SetVisibleTrainingEnterable(bool bVisible)
	{
		m_trnfPanelMenuLeftTop.Find("Grid/ButtonMenuTraining/ContentsNoticeMark").gameObject.SetActive(bVisible);
	}
}
