/*
 * Sets up and runs the in-game HUD: Awake calls Init, which creates the GameUIController, caches
 * cameras and the chat, toast and loading controls, and applies a quality preset saved in
 * PlayerPrefs. Start then calls InitializeGameUI, which resolves the canvas panels, loads prefabs
 * and wires scene, quest and button events. After that, Start launches endless coroutines that
 * refresh a network and server-time readout, load popup prefabs from asset bundles, light a notice
 * mark, and optionally raise a status-logging flag. Ping statistics live in Config: InitPingData
 * resets them and StartTimer fills them. The coroutines and the touch subscription depend on
 * fields that InitializeGameUI assigns, so it has to run first.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ClientCommon;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public partial class GameUI : MonoBehaviour
{
	// 상위 ui component, 전체에서 사용
	#region upper region

	public System.Single updateInterval = 0.5f;
	public bool m_bOpenDeadPopup = true;		// 자동전투 중 부활 팝업 출력여부

	public Boolean DisassembleCheck { set; get; }

	/// <summary>
	/// Holds one flag per ContentsNotice value, sized from the enum's Count member.
	/// CheckContentsNotice shows the bottom-menu mark while any entry is true.
	/// </summary>
	bool[] _isShowingNotice = new bool[Convert.ToInt32(ContentsNotice.Count)];
	string[] _noticeButtonName = new string[] {
		"ButtonMenuCharacter", "ButtonMenuAchieve", "ButtonMenuIllust", 
		"___ButtonMenuHonor", "ButtonMenuPets", "ButtonMenuGuild", "ButtonMenuRefinery" };

	#endregion
	// 상위 ui component, 전체에서 사용

	private string m_previousSceneName = String.Empty;
	private bool m_bIsFinishedExchangeShopTutorial = true;

	public Boolean IsMovable { set; get; }

	public Boolean IsSceneChanging { get; private set; }

	public Canvas canvas { get; private set; }

	public Camera UICamera1{ get; private set;}
	public Camera UICamera2{ get; private set;}

	public int OldBattlePower {
		get {
			return m_nOldBattlePower;
		}
		set {
			m_nOldBattlePower = value;
		}
	}

	/// <summary>
	/// Reads through _controller, so it only works once Init has created the controller in Awake.
	/// </summary>
	public List<InventorySlot> MarbleInventorySlotList {
		get {
			return _controller.MarbleInventorySlotList;
		}
	}

	/// <summary>
	/// Instantiates the object of every gear whose CharacterId is non-zero, hides it under the
	/// canvas, and yields one frame per instantiated gear so the cost spreads over frames. Gears
	/// with CharacterId 0 are skipped without yielding. It needs m_trnfCanvas, which
	/// InitializeGameUI assigns.
	/// </summary>
	IEnumerator PreinstantiateEquipments()
	{
		for (int i = 0; i < Config.instance.GearList.Count; ++i) {
			Gear gear = Config.instance.GearList [i];
			if (gear.CharacterId == 0) {
				continue;
			}
			GameObject gm = Instantiate(Config.instance.GearList [i].GearObject);

			gm.transform.SetParent(m_trnfCanvas);
			gm.SetActive(false);
			yield return null;
		}
	}

	/// <summary>
	/// Init runs in Awake so _controller and the cached controls already exist when this object's
	/// Start and other objects' Start methods run.
	/// </summary>
	void Awake()
	{
		Init();
	}

	/// <summary>
	/// A single WaitForSeconds instance that StartTimer reuses on every tick instead of allocating
	/// a new one.
	/// </summary>
	WaitForSeconds delay = new WaitForSeconds(1.0f);
	/// <summary>
	/// -1 marks that PrintTime has not run yet.
	/// </summary>
	float m_tm = -1;

	/// <summary>
	/// Logs the seconds since the previous call; the first call logs 0. Start calls it before and
	/// after setup, so if the calls happen at 3.2 s and 3.9 s, the second log reads 0.7, which is
	/// the time the setup took.
	/// </summary>
	void PrintTime()
	{
		if (m_tm == -1) {
			Debug.Log (0);
		} else {
			Debug.Log (Time.realtimeSinceStartup - m_tm);
		}

		m_tm = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// The order matters: InitializeGameUI assigns m_trnfJoystickImg, m_trnfPanelMenuBottom and
	/// m_panelTouch, which StartTimer, CheckContentsNotice and the touch subscription below all
	/// use. The coroutines are started by name, so they can also be stopped by name.
	/// </summary>
	void Start()
	{
		Debug.Log("GameUI Start()");
		timeleft = updateInterval;

        PrintTime();

		AssignListadd ();
		InitializeGameUI();
        
        PrintTime();
		
		LoadingCtrl.StartLoading();

		UpdateIllustButton();
		NoticeAtStart();
		StartCoroutine("StartGetTime");
		StartCoroutine("StartTimer");
		StartCoroutine("StartLoadResources");
		StartCoroutine("CheckContentsNotice");
		// The setting is lower-cased before comparison, so "Y" and "y" both enable the logging
		// coroutine.
		if (Config.instance.SystemSettingList["statusLoggingYn"].ToLower().CompareTo("y") == 0)
		{
			StartCoroutine("StatusLoggingCoroutine");
		}

        // The start-adventure popup only opens while the selected character is on main quest id 1.
        if (Config.instance.SelectedPlayCharacter.MainQuestId == 1)
            OpenStartAdventurePopup();

        Config.instance.PlayerInfo(false);
        m_listSubQuestQueue = new List<EnSubQuestType>();

		UpdateAssignmentButton();
		UpdateAssignSet(false);

		InitStringGoldBar();

		Config.instance.SetGameUIFont();
		// m_panelTouch is only assigned inside InitializeGameUI, so this subscription must come
		// after that call. OnDestroy removes it again.
		m_panelTouch.OnPanelTouchClicked += OnPanelTouchClicked;
	}

	/// <summary>
	/// Only records the tap. Update does the raycasts and clears the flag on the next frame.
	/// </summary>
	private void OnPanelTouchClicked()
	{
		m_bClicked = true;
	}

	// 마을 터치: 탭한 곳에서 MapObject 레이어의 석상이면 석상 팝업을, User 레이어의 다른 유저면 대상 정보를 연다
	void Update()
	{
		// The ray comes from Camera.main at the mouse position. Any hit on the MapObject layer,
		// even on an object that is not a statue, prevents the User-layer test. m_bClicked is
		// cleared every frame, so a tap made outside the town is dropped instead of being handled
		// later.
		if (m_bClicked && InGameController.Inst is TownController)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, float.MaxValue, 1 << LayerMask.NameToLayer("MapObject")))
			{
				if (hit.collider.name == "ArenaStatue")
					OpenStatuePopup(StatueType.ARENA);
				else if (hit.collider.name == "GuildBattlefieldStatue")
					OpenStatuePopup(StatueType.GUILD);
			}
			else if (Physics.Raycast(ray, out hit, float.MaxValue, 1 << LayerMask.NameToLayer("User")))
				OpenTargetPlayerInfo(hit.collider.GetComponent<CPlayerObject>().AccountHeroData);
		}
		m_bClicked = false;
	}

	/// <summary>
	/// Each item of ItemType 20 gets the ITEM_DESC_0000 text formatted with 10 plus the VIP level's
	/// AdditionalUseGoldCount. For example, a VIP bonus of 5 gives 15, and without a VIP level the
	/// value stays 10. Every matching item receives the same number.
	/// </summary>
	void InitStringGoldBar()
	{
		var item = Config.instance.ItemList.FindAll(match => match.ItemType == 20);
		int nCnt = item.Count;
		for (int i = 0; i < nCnt; i++)
		{
			VIPLevel vip = Config.instance.SelectedPlayCharacter.GetMyVIPLevel();
			int nAddCore = 10;
			if (vip != null){
				nAddCore += vip.AdditionalUseGoldCount;
			}
			item[i].SetDescription(String.Format(Config.instance.Dic["ITEM_DESC_0000"], nAddCore));
		}
	}

	/// <summary>
	/// Each asynchronous load yields until its request completes, so these fields and pool entries
	/// fill in one at a time over several frames and stay unset until their load is done. The four
	/// popup panels get their fonts individually, while the five display prefabs share one
	/// SetGUIPoolFont call at the end.
	/// </summary>
	IEnumerator StartLoadResources()
	{
		AssetBundleRequest resReq = Config.instance.GetAssetBundleFromDic("gui_popupcharacter").LoadAssetAsync<GameObject>("PanelPopupCharacter");
		yield return resReq;
		m_objPopCharc = (GameObject)resReq.asset;
		Config.instance.SetObjectFont(m_objPopCharc);

		resReq = Config.instance.GetAssetBundleFromDic("gui_popupdungeon").LoadAssetAsync<GameObject>("PanelPopupDungeon");
		yield return resReq;
		m_objPopDgn = (GameObject)resReq.asset;
		Config.instance.SetObjectFont(m_objPopDgn);

		resReq = Config.instance.GetAssetBundleFromDic("gui_training").LoadAssetAsync<GameObject>("PanelPopupTraining");
		yield return resReq;
		m_objPopTrn = (GameObject)resReq.asset;
		Config.instance.SetObjectFont(m_objPopTrn);

		resReq = Config.instance.GetAssetBundleFromDic("gui_reward").LoadAssetAsync<GameObject>("PanelPopupReward");
		yield return resReq;
		m_objPopRwd = (GameObject)resReq.asset;
		Config.instance.SetObjectFont(m_objPopRwd);

        // The pool is emptied before the keyed Adds, so each run starts from the same five keys.
        Config.instance.GuiPoolList.Clear();

		resReq = Config.instance.GetAssetBundleFromDic("gui_popupcharacter").LoadAssetAsync<GameObject>("Display0");
		yield return resReq;
		Config.instance.GuiPoolList.Add("popChDisp0", (GameObject)resReq.asset);

		resReq = Config.instance.GetAssetBundleFromDic("gui_popupcharacter").LoadAssetAsync<GameObject>("Display1");
		yield return resReq;
		Config.instance.GuiPoolList.Add("popChDisp1", (GameObject)resReq.asset);

		resReq = Config.instance.GetAssetBundleFromDic("gui_popupcharacter").LoadAssetAsync<GameObject>("PanelPopupCharacterPopup");
		yield return resReq;
		Config.instance.GuiPoolList.Add("popChPop", (GameObject)resReq.asset);

		resReq = Config.instance.GetAssetBundleFromDic("gui_reward").LoadAssetAsync<GameObject>("Display0");
		yield return resReq;
		Config.instance.GuiPoolList.Add("popRwdDisp0", (GameObject)resReq.asset);

		resReq = Config.instance.GetAssetBundleFromDic("gui_reward").LoadAssetAsync<GameObject>("Display4");
		yield return resReq;
		Config.instance.GuiPoolList.Add("popRwdDisp4", (GameObject)resReq.asset);

		Config.instance.SetGUIPoolFont();
	}

	/// <summary>
	/// Once per second, writes "RTT I:incoming O:outgoing fps" to the joystick label and updates
	/// the min/max ping and the sample list in Config. When the list reaches 100 samples, their
	/// mean is computed (a sum of 5000 gives 50.0) and InitPingData starts a new window.
	/// </summary>
	IEnumerator StartTimer()
	{
		int nSendCount = 100;
		while (true)
		{
			string sFmt = "{0} I:{1} O:{2} {3}";
			yield return delay;
			
			int nRoundTripTime = PhotonEngine.Instance.Peer.RoundTripTime;
			m_trnfJoystickImg.Find ("Text").GetComponent<Text> ().text = string.Format (sFmt, 
				nRoundTripTime.ToString (), 
				PhotonEngine.Instance.Peer.QueuedIncomingCommands.ToString (), 
				PhotonEngine.Instance.Peer.QueuedOutgoingCommands.ToString (),
				m_sFps);
			
			if (Config.instance.MaxPingTime < nRoundTripTime) {
				Config.instance.MaxPingTime = nRoundTripTime;
			}
			
			if (Config.instance.MinPingTime > nRoundTripTime) {
				Config.instance.MinPingTime = nRoundTripTime;
			}
			
			Config.instance.PingTimeList.Add (nRoundTripTime);
			if (Config.instance.PingTimeList.Count == nSendCount) {
				
				int nTempSum = 0;
				float fTemp = 0;
				
				for (int i = 0; i < Config.instance.PingTimeList.Count; i++) {
					nTempSum += Config.instance.PingTimeList [i];
				}
				
				fTemp = (nTempSum * 1.0f) / nSendCount;
				
				InitPingData ();
			}

			// Fields are not zero-padded, so 09:05 on March 7 is shown as "3-7 9:5".
			DateTime serverTime = Config.instance.GameConfig.GetCurrentServerTime ();
			m_trnfJoystickImg.Find ("Text2").GetComponent<Text> ().text = string.Format ("{0}-{1} {2}:{3}", serverTime.Month, serverTime.Day, serverTime.Hour, serverTime.Minute);


		}
	}

	/// <summary>
	/// The setting is in milliseconds and is converted to seconds, so "30000" gives a 30 s wait.
	/// The flag is raised before the first wait, so the first report is due as soon as the
	/// coroutine starts.
	/// </summary>
	IEnumerator StatusLoggingCoroutine()
	{
		float fLogDelay = float.Parse(Config.instance.SystemSettingList["statusLoggingInterval"]);
		fLogDelay /= 1000.0f;
		
		WaitForSeconds LogDelay = new WaitForSeconds(fLogDelay);
		
		while (true)
		{
			// This coroutine only raises the isStatusLoggingDue flag once per interval. The report itself goes
			// out through StatusLogging wherever that flag is consumed.
			isStatusLoggingDue = true;
			yield return LogDelay;
		}
	}

	/// <summary>
	/// Attaches the Finished handler before Run so the completion is observed. The frame rate comes
	/// from fps2 and the ping is the peer's current round-trip time.
	/// </summary>
	void StatusLogging()
	{
		StatusLoggingNACommand cmd = new StatusLoggingNACommand();
		cmd.UserId = Config.instance.AccountId;
		cmd.HeroId = Config.instance.SelectedPlayCharacter.CharacterAccountId.ToString ();
		cmd.FrameRate = fps2.ToString();
		cmd.Ping = PhotonEngine.Instance.Peer.RoundTripTime.ToString();
		cmd.Url = Config.instance.SystemSettingList["statusLoggingUrl"];
		cmd.Finished += StatusLoggingNACommand_Finished;
		cmd.Run ();
	}

	/// <summary>
	/// Failures are checked at two levels: the command itself and then the server response. Either
	/// failure logs its trace and shows an alert; only a full success reaches the debug log.
	/// </summary>
	void StatusLoggingNACommand_Finished(object sender, EventArgs e)
	{
		var cmd = (StatusLoggingNACommand)sender;
		if (!cmd.isOK) {
			Util.LogError (cmd.Trace ());
			Alert("StatusLoggingNACommand Error", "Close");
			return;
		}
		var response = (StatusLoggingNAResponse)cmd.response;
		if (!response.isOK) {
			Util.LogError (response.Trace ());
			Alert("StatusLoggingNAResponse Error", "Close");
			return;
		}

		Debug.Log("StatusLoggingNACommand_Finished");
	}

	/// <summary>
	/// Every 2 s, scans for the first true flag. The index equals the array length only when no
	/// flag is set, so the mark is shown if at least one notice is pending. With flags [false,
	/// true, false], the loop stops at 1 and the mark turns on.
	/// </summary>
	IEnumerator CheckContentsNotice()
	{
		int index = 0;
		
		WaitForSeconds checkDelay = new WaitForSeconds(2.0f);
		while (true)
		{
			m_trnfPanelMenuBottom.Find ("Toggle/Background/ContentsNoticeMark").gameObject.SetActive(false);
			
			for (index = 0; index < _isShowingNotice.Length; index++)
				if (_isShowingNotice[index]) break;
			
			m_trnfPanelMenuBottom.Find ("Toggle/Background/ContentsNoticeMark").gameObject.SetActive((index != _isShowingNotice.Length));
			
			yield return checkDelay;
		}
	}

	/// <summary>
	/// Forwards the ping summary to the controller unchanged.
	/// </summary>
	void SendPingLogAdd(int nMax, int nMin, float fAvg)
	{
		_controller.SendPingLogAdd(nMax, nMin, fAvg);
	}

	public event UpdateQuestNpcDelegate UpdateQuestNpc;
	public event SceneChangeDelegate PopupClear;
	public event SceneChangeDelegate ExitScene;
	public event SceneChangeDelegate EnterNewScene;
	public event UpdateQuestPanelDelegate UpdateQuestPanel;
	public event UpdateMissionNoticeDelegate OnMissionNoticeUpdated;
	public event UpdateBattleFieldNoticeDelegate OnBattleFieldNoticeUpdated;

	private bool m_bCool = true;
	private int m_nDesSkillIdx = -1;
	private int m_nSrcSkillIdx = -1;
	private bool m_bFlag = true;

	private System.Text.StringBuilder _builder = new StringBuilder ();

	private List<string> selectedEntryList = new List<string>();

	/// <summary>
	/// Mirrors the subscriptions made in Start and InitializeGameUI. The main-quest handler is
	/// removed under the same null check that guarded its +=.
	/// </summary>
	void OnDestroy()
	{
		if (Config.instance.SelectedPlayCharacter.MainQuest != null)
			Config.instance.SelectedPlayCharacter.MainQuest.UpdateMainQuest -= OnUpdateMainQuest;
		
		RemoveEventChatControl();
		m_panelTouch.OnPanelTouchClicked -= OnPanelTouchClicked;
	}
	
	////////////////////////////////////////////////////////////////////////////////////
	// GameUI functions;

	public LoadingControl LoadingCtrl {
		get {
			return m_loadingCtrl;
		}
	}
	int m_nDv = -1;

    public string ProtectionItemName = string.Empty;

	int m_nShop = -1;

	/// <summary>
	/// GameObject.Find only returns active objects, so "UI Camera", "UI Camera2", Canvas/PanelChat
	/// and Canvas2/Toast Panel must be active when Awake runs. Otherwise the GetComponent calls
	/// fail.
	/// </summary>
	public void Init()
	{
		this._controller = new GameUIController(this);

		UICamera1 = GameObject.Find("UI Camera").GetComponent<Camera>();
		UICamera2 = GameObject.Find("UI Camera2").GetComponent<Camera>();
		
		m_chatCtrl = GameObject.Find("Canvas/PanelChat").GetComponent<ChatControl>();
		m_toastCtrl = GameObject.Find("Canvas2/Toast Panel").GetComponent<ToastControl>();
		m_loadingCtrl = FindObjectOfType<LoadingControl>();

		DisassembleCheck = false;
		IsMovable = true;

		// Recreates the boss-annihilation ranking collections empty on every Init.
		m_BossAnnihilationUserDic = new Dictionary<int, HeroDamageRanking> ();
		m_BossAnnihilationRankingList = new List<HeroDamageRanking>();
		m_BossAnnihilationPartyDic = new Dictionary<long, PartyDamageRanking> ();
		m_BossAnnihilationPartyRankingList = new List<PartyDamageRanking>();

		// The guard keeps a second GameUI from reinitialising the shared SoundController.
		if (!SoundController.Instance.Initialized) {
			SoundController.Instance.Initialize();
		}

		// vSync is turned off so that Application.targetFrameRate takes effect. The preset comes
		// from "QualityLevelId" and defaults to 2 (Good, 30 fps, 1280x720). Any stored value
		// outside 0–3 leaves quality, frame rate and resolution unchanged.
		QualitySettings.vSyncCount = 0;
		switch (PlayerPrefs.GetInt("QualityLevelId", 2)) {
		case 0:
			QualitySettings.SetQualityLevel ((int)QualityLevel.Fastest, true);
			Application.targetFrameRate = 24;
			Screen.SetResolution(1280, 720, true);
			break;
		case 1:
			QualitySettings.SetQualityLevel ((int)QualityLevel.Simple, true);
			Application.targetFrameRate = 24;
			Screen.SetResolution(1280, 720, true);
			break;
		case 2:
			QualitySettings.SetQualityLevel ((int)QualityLevel.Good, true);
			Application.targetFrameRate = 30;
			Screen.SetResolution(1280, 720, true);
			break;
		case 3:
			QualitySettings.SetQualityLevel ((int)QualityLevel.Good, true);
			Application.targetFrameRate = 60;
			Screen.SetResolution(1920, 1080, true);
			break;
		}

		// Resets the statistics here so that the first StartTimer sample sets both the minimum and
		// the maximum.
		InitPingData();
	}

	/// <summary>
	/// A maximum of 0 and a minimum of 9999999 guarantee that the first real round-trip time
	/// replaces both.
	/// </summary>
	void InitPingData()
	{
		Config.instance.MaxPingTime = 0;
		Config.instance.MinPingTime = 9999999;
		Config.instance.PingTimeList.Clear();
	}

	private string m_sTempHeroName = string.Empty;
	void MuteBGM(Boolean isMute)
	{
		SoundController.Instance.MuteBgm(isMute);
	}

	int m_nSpecialEventPopupToggleIndex = -1;
	int m_nCurHelpEntryId = -1;
	private bool m_bAutoReconn = true;

	private List<Boolean> PanelActivationList = new List<Boolean>();

	private int m_nDeadSec = 10;
	private string m_sKillerName = string.Empty;

	private Queue<HUDText> m_queueHUD = new Queue<HUDText>();

	private Dictionary<int, Boolean> m_RewardDic = new Dictionary<int, Boolean>();

	/// <summary>
	/// Caches panel transforms by their child names under Canvas and Canvas2. Transform.Find
	/// returns null for a missing child, so a renamed panel only fails later, where the field is
	/// used.
	/// </summary>
	void InitializeGameUI()
	{
		// UI Panel Component;
		m_trnfCanvas = GameObject.Find("Canvas").transform;

			m_trnfPanelHUD = m_trnfCanvas.Find("PanelHUD");
			m_trnfPanelBottomMenuNotice = m_trnfCanvas.Find("PanelBottomNotice");
			m_trnfPanelCharacterInfo = m_trnfCanvas.Find("PanelCharacterInfo");
			m_trnfPanelQuest = m_trnfCanvas.Find("PanelQuest");
			m_trnfPanelMenuBottom = m_trnfCanvas.Find("PanelMenuBottom");
			m_trnfPanelMenuRight = m_trnfCanvas.Find("PanelMenuRight");
			m_trnfPanelMenuRightTop = m_trnfCanvas.Find("PanelMenuRightTop");
			m_trnfPanelMenuLeftTop = m_trnfCanvas.Find("PanelMenuLeftTop");
			m_trnfPanelMenuRightBottom1 = m_trnfCanvas.Find("PanelMenuRightBottom1");
			m_trnfPanelMenuRightBottom2 = m_trnfCanvas.Find("PanelMenuRightBottom2");
			// Points at the same PanelMenuRight child as m_trnfPanelMenuRight. The potion cooldown
			// widgets below are found through it.
			m_trnfPanelRight = m_trnfCanvas.Find("PanelMenuRight");
			m_trnfPanelWarning = m_trnfCanvas.Find("PanelWarning");
			m_trnfPanelMinimap = m_trnfCanvas.Find("PanelMinimap");
			m_trnfPanelChat = m_trnfCanvas.Find("PanelChat");
			m_trnfPanelGame = m_trnfCanvas.Find("PanelGame");
			m_trnfPanelSkill = m_trnfCanvas.Find("PanelSkill");
			m_trPanelPotion = m_trnfCanvas.Find("PanelPotion");
			// The cooldown object, image and count text are cached for both the auto and the
			// manual potion buttons.
			m_goAutoPotionCoolTime = m_trnfPanelRight.Find ("ToggleAutoPotion/CoolTime").gameObject;
			m_goManualPotionCoolTime = m_trnfPanelRight.Find ("ButtonPotion/CoolTime").gameObject;
			m_imageAutoPotionCoolTime = m_goAutoPotionCoolTime.GetComponent<Image> ();
			m_imageManualPotionCoolTime = m_goManualPotionCoolTime.GetComponent<Image> ();
			m_textAutoPotionCoolTime = m_goAutoPotionCoolTime.transform.Find ("TextCount").GetComponent<Text>();
			m_textManualPotionCoolTime = m_goManualPotionCoolTime.transform.Find ("TextCount").GetComponent<Text>();
			m_trnfPanelDead = m_trnfCanvas.Find("PanelDeadPopup");
			m_trnfPanelDeadInBattlefield = m_trnfCanvas.Find("PanelDeadPopupInBattlefield");
			m_trnfPanelBuff = m_trnfCanvas.Find("PanelBuff");
			m_trnfPanelPvpMode = m_trnfCanvas.Find("PanelPvpMode");
			m_trnfJoystickImg = m_trnfCanvas.Find ("JoystickImg");
			m_trnfPopTrainingRes = m_trnfCanvas.Find ("PanelBottomNotice/Layout/PopupTrainingRes");
			m_trnfPanelPopup = m_trnfCanvas.Find("PanelPopup");

			m_trnfCanvas2 = GameObject.Find("Canvas2").transform;
			m_trnfPanelGame2 = m_trnfCanvas2.Find("PanelGame");
		
		canvas = m_trnfCanvas.gameObject.GetComponent<Canvas>();

		// Load Prefabs;
		m_trnfChatPref = Config.instance.LoadBundleAsset<GameObject>("gui_chat", "ChatItem").transform;
		m_trnfHUDPref = Config.instance.LoadBundleAsset<GameObject>("gui_game", "HUD").transform;

		m_trnfNPCHUDPref = Config.instance.LoadBundleAsset<GameObject>("gui_game", "NPCHUD").transform;
		m_trnfBuffItemPref = Config.instance.LoadBundleAsset<GameObject>("gui_game", "ToggleBuffItem").transform;
		m_trnfBuffTxtPref = Config.instance.LoadBundleAsset<GameObject>("gui_game", "TextBuff").transform;

		// Null-guarded because a character may have no main quest. OnDestroy removes the handler
		// under the same condition.
		if (Config.instance.SelectedPlayCharacter.MainQuest != null)
			Config.instance.SelectedPlayCharacter.MainQuest.UpdateMainQuest += new MainQuest.UpdateMainQuestDelegate(OnUpdateMainQuest);

		AddEventChatControl();

		m_subQuestSwipeCtrl = m_trnfPanelQuest.Find("ImageQuestScroll").GetComponent<SlowSwipeCircularScroll>();
		m_subQuestSwipeCtrl.OnChangedPage += new SlowSwipeCircularScroll.ChangedPageDelegate(OnPageChangedQuest);

		// ChapterOpen
		m_chapterOpenCtrl = GameObject.Find("PanelChapterOpen").GetComponent<ChapterOpenControl>();
		// When the battle-power event fires, its three handlers run in subscription order:
		// display, store, then clear the controller's ChapterComplete flag.
		m_chapterOpenCtrl.OnChapterOpenComplete += OpenTutorial;
		m_chapterOpenCtrl.UpdateBattlePowerEvent += DisplayBattlePower;
		m_chapterOpenCtrl.UpdateBattlePowerEvent += SetBattlePower;
		m_chapterOpenCtrl.UpdateBattlePowerEvent += () => _controller.ChapterComplete = false;

		// MenuActivation
		m_menuActivationCtrl = GameObject.Find("PanelMenuActivation").GetComponent<MenuActivationControl>();
		m_menuActivationCtrl.OnMenuActivationComplete += UpdateChapterOpen;
		m_menuActivationCtrl.OnUpdateSubQuest += UpdateSubQuest;
		// The fly and pet-ride buttons follow the flags that the activation control reports.
		m_menuActivationCtrl.OnUpdateCanFlying += (bool bCanFly) =>{ m_trnfPanelMenuBottom.Find("Default/ButtonMenuFly").gameObject.SetActive(bCanFly);};
		m_menuActivationCtrl.OnUpdatePetRiding += (bool bCanPetRide) =>{ m_trnfPanelMenuBottom.Find("Default/ButtonMenuPetRide").gameObject.SetActive(bCanPetRide);};

		m_menuActivationCtrl.PopupClearEvent += ClearPopup;
		m_trnfPanelMenuRightTop.Find("Grid/ButtonMenuSelect").gameObject.SetActive(true);
        m_trnfPanelMenuBottom.Find("Grid/ButtonMenuRefinery").gameObject.SetActive(true);
		// The ultimate refinery button is only shown for advanced characters, while select and
		// refinery are always shown.
		m_trnfPanelMenuBottom.Find("Grid/ButtonMenuUltimateRefinery").gameObject.SetActive(Config.instance.SelectedPlayCharacter.IsAdvanced);

		m_systemMessageCtrl = m_trnfCanvas.Find("SystemMessagePanel").GetComponent<SystemMessageControl>();

		// Runs after m_menuActivationCtrl is assigned, since the activation update goes through
		// that control.
		UpdateMenuActivationByQuest(false);

		// Start subscribes to this control after this method returns.
		m_panelTouch = GameObject.Find("PanelTouch").GetComponent<PanelTouch>();

		// scene event setting;
		ExitScene += new SceneChangeDelegate(ClearHUDs);
		ExitScene += new SceneChangeDelegate(LockMovement);
		ExitScene += new SceneChangeDelegate(ClearSoundControllerEvents);

		EnterNewScene += new SceneChangeDelegate(ReleaseMovement);
		EnterNewScene += ReActiveRevivalDeadPopupButton;
		EnterNewScene += new SceneChangeDelegate(UpdateDungeonNotice);
		EnterNewScene += new SceneChangeDelegate(UpdateTrainingNotice);

		// A quest-panel update refreshes both the daily and the suppression quest.
		UpdateQuestPanel += new UpdateQuestPanelDelegate(UpdateDailyQuest);
		UpdateQuestPanel += new UpdateQuestPanelDelegate(UpdateSupressionQuest);

		// The battle power is recomputed before it is saved as the current baseline.
		Config.instance.SelectedPlayCharacter.UpdateBattlePower();
		Config.instance.SelectedPlayCharacter.UpdateSetBuff(DisplayToastMessage, true);
		SaveCurrentBattlePower();

		InitString();
		UpdateHeroSkills();
		UpdateSkillPopup();

		UpdateRidePetButton(Config.instance.SelectedPlayCharacter.IsRiding);

		InitializeMissionNotice();
		
		// 이주 임무에 해당하는 퀘스트
		m_nDailyRequireQuestId = Config.instance.MenuActivationList.Find(a => a.ActivationNo == 15).RequiredMainQuestId;

		//토벌 임무에 해당하는 퀘스트
		m_nSupressRequireQuestId = Config.instance.MenuActivationList.Find(a => a.ActivationNo == 16).RequiredMainQuestId;

		// The pool component is added to this GameObject and its container is parented under
		// Canvas. It holds pools for attack, evasion and critical text from the gui_game bundle.
		m_gameUIObjectPool = gameObject.AddComponent<GameObjectPoolManager>();
		m_gameUIObjectPool.containerTransform.SetParent(m_trnfCanvas);
		m_gameUIObjectPool.AddObjectPoolByAssetBundle("gui_game", "AttackText", 3);
		m_gameUIObjectPool.AddObjectPoolByAssetBundle("gui_game", "EvasionText", 3);
		m_gameUIObjectPool.AddObjectPoolByAssetBundle("gui_game", "CriticalText", 1);

		UpdateUserLoadingToggleButton ();

		// The flying gauge gets its label text and then starts hidden.
		m_trnfFlyingGauge = m_trnfPanelBottomMenuNotice.Find ("Layout/StartFlying");
		m_trnfFlyingGauge.Find ("Text").GetComponent<Text> ().text = Config.instance.Dic ["A02_TXT_130"];
		m_sliderGauge = m_trnfFlyingGauge.Find ("Slider").GetComponent<Slider> ();
		m_trnfFlyingGauge.gameObject.SetActive (false);

		// 부활 팝업창 자동부활 설정 셋팅
		m_trnfPanelDead.transform.Find ("AutoRevive/Toggle").GetComponent<Toggle> ().onValueChanged.RemoveAllListeners ();
		// RemoveAllListeners clears only listeners added at runtime, so repeated setup does not
		// stack handlers. The toggle stores 1 or 0 under "AutoReviveId".
		m_trnfPanelDead.transform.Find ("AutoRevive/Toggle").GetComponent<Toggle> ().onValueChanged.AddListener (delegate(bool isOn) {
			PlayerPrefs.SetInt ("AutoReviveId", isOn ? 1 : 0);
		});

		m_trnfPanelDead.transform.Find ("Image2/Button").GetComponent<Button> ().onClick.RemoveAllListeners ();
		// The dead popup's button sends the player back to town.
		m_trnfPanelDead.transform.Find ("Image2/Button").GetComponent<Button> ().onClick.AddListener (() => {
			GoToTown (true);
		});

        // The time button is optional; the listener is only wired when the child exists.
        var timeBtn = m_trnfPanelMinimap.Find("Image/ButtonTime");
        if (timeBtn != null)
        {
            var btn = timeBtn.GetComponent<Button>();
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(OpenPopupTime);
        }

		// 자동 포션 토글버튼 비활성화
		m_trnfPanelMenuRight.Find ("ToggleAutoPotion").GetComponent<Toggle> ().enabled = false;

		// 수동 포션 사용 버튼
		m_trnfPanelMenuRight.Find ("ButtonPotion").GetComponent<Button> ().onClick.RemoveAllListeners ();
		// Manual potion use goes through OnClickManualPotionButton, while the auto-potion toggle
		// stays disabled.
		m_trnfPanelMenuRight.Find ("ButtonPotion").GetComponent<Button> ().onClick.AddListener (OnClickManualPotionButton);

		// 캐릭터 이미지 터치 기능
		m_trnfCanvas.Find ("PanelCharacterInfo/ImageCharacter/Button").GetComponent<Button> ().onClick.RemoveAllListeners ();
		// Tapping the character image opens the character popup at index 0.
		m_trnfCanvas.Find ("PanelCharacterInfo/ImageCharacter/Button").GetComponent<Button> ().onClick.AddListener (() => {
			OpenCharacterPopup(0);
		});
	}
}
