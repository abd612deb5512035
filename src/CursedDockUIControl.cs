/*
 * Drives the in-dungeon screen for one dungeon mode through the DungeonUI component on the same
 * object. Awake finds the panels and fills the fixed labels. AdaptDisplay then builds the info
 * rows, out button and timer text, and DungeonStart starts the limit timer for the first wave
 * only. Clear, fail and abandon each stop the coroutines started here, build a popup under
 * PanelResult and set m_bIsFinish, which turns the out button and DungeonExit from abandon into
 * exit. Exit and abandon requests go through two Action fields that LoadControllerEvent must fill
 * before any of these handlers run.
 */
using ClientCommon;
using ClientCommon.CommandBody;
using ClientCommon.ServerEventBody;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CursedDockUIControl : MonoBehaviour, IDungeonUI, IDungeonMonsterCount, IDungeonNPCHP, IDungeonStart, IDungeonAbandon, iDungeonExit
{

    private DungeonUI m_dungeonUI;

    #region 오브젝트 경로
    private Transform m_trnfResult;                 // 패널 Result
    #endregion

    #region 임시
    private Transform m_trnfTime;                   // 패널 Background/Time
    private Transform m_trnfBuff;                   // 패널 Background/Buff
    private Transform m_trnfInfo;                   // 패널 Background/Info
    #endregion

    #region 동적으로 생성되는 오브젝트
    private Transform m_trnfNPCHP;                  // 오브젝트 TextInfo_ 의 A
    private Transform m_trnfMonsterCount;           // 오브젝트 TextInfo_ 의 B
    #endregion

    #region 변수
    private bool m_bFirstWave;          // 맨 처음 웨이브인지 아닌지 판단하는 불값
    private bool m_bIsFinish;           // 보상창 나타난 이후에 나가기 or 포기 버튼 동작을 다르게 주기 위함

    private int m_nMonsterCount;        // 마석 몬스터 카운트

    private DateTime m_startTime;       // 남은 시간의 시작 시간
    private DateTime m_endTime;         // 남은 시간의 끝나는 시간
    #endregion

    #region 코루틴
    /// <summary>
    /// Kept so a shuffle can stop and restart only the reward countdown, while every other
    /// coroutine here is stopped with StopAllCoroutines.
    /// </summary>
    private Coroutine _rewardCoroutine; // 밑에 TimeLeft에 쓰이는 코루틴
    #endregion

    #region 이벤트
    /// <summary>
    /// Both Actions are null until LoadControllerEvent subscribes, and they are invoked without a
    /// null check.
    /// </summary>
    public Action CursedDockExitEvent;              // 던전 나갈 때 무조건 발생되는 이벤트
    public Action CursedDockAbandonEvent;           // 던전 포기 버튼을 눌렀을 때 동작
    #endregion

    /// <summary>
    /// InitString needs the transforms that InitTransform finds, so this order must hold.
    /// </summary>
    private void Awake()
    {
        m_dungeonUI = transform.GetComponent<DungeonUI>();
        InitTransform();
        InitString();
        InitButton();
    }

    #region 오브젝트 초기화
    /// <summary>
    /// These paths must match the prefab, because a failed Find returns null and every later Find
    /// on it throws.
    /// </summary>
    private void InitTransform()
    {
        m_trnfResult = transform.Find("PanelResult");

        Transform trnfBackground = transform.Find("PanelBackground");
        m_trnfTime = trnfBackground.Find("ImageTimeBg");
        m_trnfBuff = trnfBackground.Find("ButtonBuff");
        m_trnfInfo = trnfBackground.Find("ImageInfoBg");
    }

    private void InitString()
    {
        // ImageClock은 따로 계산, 아마 A28_TXT_039
        m_trnfTime.Find("ButtonOut/Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_001"];
        m_trnfBuff.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_002"];
    }

    /// <summary>
    /// RemoveAllListeners first, so repeated setup leaves a single listener on the buff button.
    /// </summary>
    private void InitButton()
    {
        m_trnfBuff.GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfBuff.GetComponent<Button>().onClick.AddListener(
            () =>
            {
                m_dungeonUI.OpenBuffPopup();
            }
        );
    }
    #endregion

    #region IDungeonUI
    /// <summary>
    /// Must run before the Update methods, which write into the rows created here.
    /// </summary>
    public void AdaptDisplay()
    {
        // 마석 몬스터 처치 Text
        m_trnfInfo.Find("TitleTextList/TextTitle").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_049"];

        // Both rows are cloned from the same "TextInfo0" template under the same parent. Which row
        // is HP and which is the count depends only on the field that receives each clone.
        m_trnfNPCHP = m_dungeonUI.CreateTextInfo(
            m_dungeonUI.GetInDungeonObject("TextInfo0"), m_trnfInfo.Find("ImageBg")
        );
        m_trnfMonsterCount = m_dungeonUI.CreateTextInfo(
            m_dungeonUI.GetInDungeonObject("TextInfo0"), m_trnfInfo.Find("ImageBg")
        );

        m_trnfNPCHP.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_102"];          // 차원수비대 체력
        m_trnfMonsterCount.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_104"];   // 마석몬스터 처치

        m_nMonsterCount = 0;
        // Arms DungeonStart so the limit timer starts once, on the first wave.
        m_bFirstWave = true;

        // 누르면 던전을 포기하거나 나갈 수 있는 버튼
        m_trnfTime.Find("ButtonOut").GetComponent<Button>().onClick.RemoveAllListeners();
        // The branch is decided at click time. Before a result popup it asks for confirmation and
        // hands the abandon Action to the alert; after one it sends exit directly.
        m_trnfTime.Find("ButtonOut").GetComponent<Button>().onClick.AddListener(
            () =>
            {
                if (m_bIsFinish)
                {
                    CursedDockExitEvent();
                }
                else
                {
                    m_dungeonUI.OpenAlertPopup(Config.instance.Dic["A28_TXT_086"], CursedDockAbandonEvent);
                }
            }
        );

        m_trnfBuff.gameObject.SetActive(true);

        // Seeds both rows before any server update arrives.
        UpdateDungeonNPCHP(100);
        UpdateDungeonMonsterCount(0);

        // 타이머
        {
            m_startTime = Config.instance.GameConfig.GetCurrentServerTime();
            m_endTime = m_startTime.AddSeconds(Config.instance.CursedDock.LimitTime);
            // Server time is read a second time, so diffTime is LimitTime minus the gap between
            // the two reads. For example, 95 seconds shows "01" and "35".
            double diffTime = (m_endTime - Config.instance.GameConfig.GetCurrentServerTime()).TotalSeconds;
            m_trnfTime.Find("ImageClock/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_039"], TimeSpan.FromSeconds(diffTime).Minutes.ToString("00"), TimeSpan.FromSeconds(diffTime).Seconds.ToString("00"));
        }

        // 던전 시작 카운트
        StartCoroutine(m_dungeonUI.ICountDown(Config.instance.CursedDock.StartDelayTime));
    }

    /// <summary>
    /// A body of the wrong type logs and returns, leaving no popup and m_bIsFinish unchanged.
    /// </summary>
    public void DisplayDungeonClear(object eventBody)
    {
        SEBCursedDockClearEventBody ebBody;
        if (eventBody is SEBCursedDockClearEventBody)
        {
            ebBody = (SEBCursedDockClearEventBody)eventBody;
        }
        else
        {
            print("EventBody is Not Party DungeonClear EventBody");
            return;
        }

        // 파티 던전 보상 카드에 뜨는 리스트 보상들(하나만 보상으로 고를 수 있다)
        List<object> itemList = new List<object>();

        // RewardEndTime is a local captured by the shuffle listener, which resets it to a fresh 30
        // seconds on each shuffle.
        int nRewardLimitTime = 30;                  // 클리어하고 난 후의 보상 상자 고르는 제한 시간
        DateTime RewardEndTime = Config.instance.GameConfig.GetCurrentServerTime().AddSeconds(nRewardLimitTime);

        #region 보상 리스트 만들기
        // Builds itemList parallel to pickEntries: type 1 becomes a HeroGear from rewardGear, and
        // any other type is an Item looked up by itemId.
        for (int i = 0; i < ebBody.pickEntries.Length; i++)
        {
            object item = null;

            // type: 1 = equipment, 그 외 = item

            // Item일 경우 itemId로, 장비는 rewardGear
            if (ebBody.pickEntries[i].type == 1)
            {
                item = new HeroGear(ebBody.pickEntries[i].rewardGear);
            }
            else
            {
                Item tmpItem = Config.instance.ItemList.Find(match => match.ItemId == ebBody.pickEntries[i].itemId);
                item = tmpItem;
            }

            // A failed lookup still adds null, so the indices stay aligned with pickEntries for
            // the toggles and card calls below.
            itemList.Add(item);
        }
        #endregion

        InGameController gameController = InGameController.Inst;
        // 실제로 던전 보상창이 나왔습니다! (배경음 변경)
        (gameController.ControlledView as InGame).PlayBGM("BGM_A_DungeonClear", false);

        #region 화면 보여주기
        m_dungeonUI.InitResultDisplay();
        // Stops the limit timer and countdown started on this component before the result timers
        // below are started.
        StopAllCoroutines();

        // Set before the popup exists, so the out button now sends exit instead of asking to
        // abandon.
        m_bIsFinish = true;

        m_dungeonUI.CreateObject(m_trnfResult, "NewDisplayDungeonWin");

        Transform trnfDungeonWin = m_trnfResult.Find("NewDisplayDungeonWin/PopupBackground");

        trnfDungeonWin.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_021"];                // 보상카드를 선택해주세요

        trnfDungeonWin.Find("ClearInfo/ClearTime/Text0").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_022"];      // 클리어 타임
        trnfDungeonWin.Find("ClearInfo/ClearTime/Text1").GetComponent<Text>().text =
            string.Format(Config.instance.Dic["A28_TXT_101"],
                TimeSpan.FromSeconds(ebBody.playTime).Minutes.ToString("00"),
                TimeSpan.FromSeconds(ebBody.playTime).Seconds.ToString("00"));                                                  // {0}분 {1}초 걸린 거임

        trnfDungeonWin.Find("ClearInfo/ImageResBg/Toggles/Toggle0/TextTitle").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_025"];         // 획득 경험치
        trnfDungeonWin.Find("ClearInfo/ImageResBg/Toggles/Toggle1/TextTitle").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_026"];         // 획득 골드

        trnfDungeonWin.Find("ClearInfo/ImageResBg/Toggles/Toggle0/TextValue").GetComponent<Text>().text = ebBody.rewardExp.ToString("n0");             // 획득 경험치값
        trnfDungeonWin.Find("ClearInfo/ImageResBg/Toggles/Toggle1/TextValue").GetComponent<Text>().text = ebBody.rewardOwnGold.ToString("n0");          // 획득 골드값

        trnfDungeonWin.Find("Random/Text1").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_035"];         // 카드를 섞읍시다!
        trnfDungeonWin.Find("TimeLeft/Text0").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_034"];       // 남은 시간

        // The sprite name is built from the grade id. For example, grade 2 loads
        // "ico_evaluation_02".
        trnfDungeonWin.Find("ImageRank").GetComponent<Image>().sprite =
            Config.instance.LoadBundleAsset<Sprite>("gui_indungeon", "ico_evaluation_0" + ebBody.clearGradeId);

        trnfDungeonWin.Find("ButtonPick/Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_012"];                       // 셔플하기
        // Shows the diamond cost for the current PickCount, read once when the popup is built.
        trnfDungeonWin.Find("ButtonPick/TextBox/Text").GetComponent<Text>().text = m_dungeonUI.needPickDia[m_dungeonUI.PickCount].ToString();                                      // 다이아 몬드 개수
        // Starts non-interactable, and nothing in this method enables it.
        trnfDungeonWin.Find("ButtonPick").GetComponent<Button>().interactable = false;

        trnfDungeonWin.Find("ButtonPick").GetComponent<Button>().onClick.RemoveAllListeners();
        // PickCount is read at click time. At 0 it reveals all cards if diamonds suffice; at 1 to
        // 3 it reshuffles if diamonds suffice; at 4 or more it only shows a toast. For example,
        // PickCount 2 needs Dia at least needPickDia[2].
        trnfDungeonWin.Find("ButtonPick").GetComponent<Button>().onClick.AddListener(
            () =>
            {
                if (m_dungeonUI.PickCount > 0)
                {
                    if (m_dungeonUI.PickCount >= 4)
                    {
                        // 더이상 보상을 고칠 수 없습니다.
                        m_dungeonUI.ToastingEventTrigger(Config.instance.Dic["A28_TXT_140"], 0, ToastPosition.Center);
                    }
                    else
                    {
                        if (Config.instance.SelectedPlayCharacter.Dia < m_dungeonUI.needPickDia[m_dungeonUI.PickCount])
                        {
                            // 다이아가 부족합니다.
                            m_dungeonUI.ToastingEventTrigger(Config.instance.Dic["A28_TXT_139"], 0, ToastPosition.Center);
                        }
                        else
                        {
                            trnfDungeonWin.Find("ButtonPick").GetComponent<Button>().interactable = false;

                            StartCoroutine(m_dungeonUI.ShuffleCards());
                            // The running countdown is stopped before a new one starts, so only
                            // one reward timer is live after a shuffle.
                            if (_rewardCoroutine != null)
                            {
                                StopCoroutine(_rewardCoroutine);
                            }
                            RewardEndTime = Config.instance.GameConfig.GetCurrentServerTime().AddSeconds(nRewardLimitTime);
                            _rewardCoroutine = StartCoroutine(m_dungeonUI.ITimeDungeonReward(RewardEndTime));
                        }
                    }
                }
                else
                {
                    if (Config.instance.SelectedPlayCharacter.Dia < m_dungeonUI.needPickDia[m_dungeonUI.PickCount])
                    {
                        // 다이아가 부족합니다.
                        m_dungeonUI.ToastingEventTrigger(Config.instance.Dic["A28_TXT_139"], 0, ToastPosition.Center);
                    }
                    else
                    {
                        // Null-checked path used only for the first reveal; the button is disabled
                        // before OpenRewardCardAll so a second click cannot repeat it.
                        Transform trnfBtnPick = trnfDungeonWin.Find("ButtonPick");
                        if (trnfBtnPick != null)
                        {
                            Button btnPick = trnfBtnPick.GetComponent<Button>();
                            if (btnPick != null)
                            {
                                btnPick.interactable = false;
                                m_dungeonUI.OpenRewardCardAll(itemList, DungeonType.CursedDock);
                            }
                        }
                    }
                }
            }
        );
        trnfDungeonWin.Find("Button/Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_007"];           // 보상

        // Closes the popup and reuses m_startTime and m_endTime for a RewardDuration window before
        // the marble popup opens.
        trnfDungeonWin.Find("Button").GetComponent<Button>().onClick.AddListener(
            () =>
            {
                m_dungeonUI.DestroyResultPopup();

                m_startTime = Config.instance.GameConfig.GetCurrentServerTime();
                m_endTime = m_startTime.AddSeconds(Config.instance.CursedDock.RewardDuration);
                StartCoroutine(m_dungeonUI.ITimeLimit(m_endTime, -3, false));

                // 보상 나오기
                (InGameController.Inst.ControlledView as InGame).gameUI.OpenMarblePopup();
            }
        );
        #endregion
        #region 클리어 보상 리스트(기어,줄 조각)
        // Assumes exactly 4 pick entries; itemList lines up with them by index, holding null for
        // an item missing from ItemList.
        for (int i = 0; i < 4; i++)
        {
            // The toggle path is built from the index. For example, i = 2 gives
            // "Toggles/Toggle2/Toggle/ImageItem".
            Transform tr = trnfDungeonWin.Find("Toggles/Toggle" + i + "/Toggle/ImageItem");

            if (ebBody.pickEntries[i].type == 1)
            {
                HeroGear heroGear = itemList[i] as HeroGear;
                tr.GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + heroGear.GearId);
                tr.Find("Text").GetComponent<Text>().text = heroGear.ItemName;
                // The grade is formatted to two digits. For example, grade 3 loads "grd_03".
                tr.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + heroGear.Grade.ToString("00"));

                m_dungeonUI.AssembleItem(tr, heroGear);
            }
            else
            {
                // Looks the item up again instead of reading itemList[i]. The icon uses itemId
                // even when the lookup fails, while the name and frame are set only for a found
                // item.
                Item item = Config.instance.ItemList.Find(a => a.ItemId == ebBody.pickEntries[i].itemId);
                tr.GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + ebBody.pickEntries[i].itemId);
                if (item != null)
                {
                    tr.Find("Text").GetComponent<Text>().text = item.Name;
                    tr.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + item.Grade.ToString("00"));
                }

                m_dungeonUI.OffImageItemOption(tr);
            }

            // Removing the group lets each toggle switch on independently of the others.
            trnfDungeonWin.Find("Toggles/Toggle" + i + "/Toggle").GetComponent<Toggle>().group = null;

            // A per-iteration copy is needed because the loop variable is shared. Capturing i
            // directly would leave every listener seeing 4.
            int nIndex = i;
            trnfDungeonWin.Find("Toggles/Toggle" + i + "/Toggle").GetComponent<Toggle>().onValueChanged.AddListener(
                (bool value) =>
                {
                    // Only turning a toggle on reacts. While a card is already open, a toast is
                    // shown instead of opening another.
                    if (value)
                    {
                        if (!m_dungeonUI.m_bIsCardOpen)
                        {
                            m_dungeonUI.OpenRewardCard(nIndex, itemList, DungeonType.CursedDock);
                        }
                        else
                        {
                            m_dungeonUI.ToastingEventTrigger(Config.instance.Dic["A28_TXT_099"], 0, ToastPosition.Center);
                        }
                    }
                }
            );
        }
        #endregion

        StartCoroutine(m_dungeonUI.DisplayDungeonWinAnim());

        // 카운트 다운이 있는..
        _rewardCoroutine = StartCoroutine(m_dungeonUI.ITimeDungeonReward(RewardEndTime));
    }

    /// <summary>
    /// Shows the fail popup; exit is sent when its confirm button is pressed or, failing that, by
    /// the timed auto-exit below.
    /// </summary>
    public void DisplayDungeonFail(object eventBody)
    {
        // 실제로 던전 보상창이 나왔습니다! (배경음 변경)
        InGameController gameController = InGameController.Inst;
        (gameController.ControlledView as InGame).PlayBGM("BGM_A_DungeonFail", false);

        // 보상 초기화
        m_dungeonUI.InitResultDisplay();
        // Stops the limit timer before the fail popup's own exit countdown starts.
        StopAllCoroutines();

        // From here the out button and DungeonExit send exit, not abandon.
        m_bIsFinish = true;

        m_dungeonUI.CreateObject(m_trnfResult, "DisplayDungeonLose");

        Transform trnfDungeonLose = m_trnfResult.Find("DisplayDungeonLose/PopupBackground");

        trnfDungeonLose.Find("TextTitle").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_079"];               // 던전 실패
        trnfDungeonLose.Find("Button/Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_005"];             // 확인

        trnfDungeonLose.Find("Button").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfDungeonLose.Find("Button").GetComponent<Button>().onClick.AddListener(
            () =>
            {
                // Stopping coroutines first keeps the auto-exit countdown from sending exit a
                // second time after the button has.
                StopAllCoroutines();
                CursedDockExitEvent();
            }
        );

        // 보상리스트 0으로(이렇게 한 이유는 딱히 없다.)
        m_dungeonUI.CreateRewardText(DungeonUI.RewardType.EXP, 0, trnfDungeonLose.Find("RewardList"));
        m_dungeonUI.CreateRewardText(DungeonUI.RewardType.OWNGOLD, 0, trnfDungeonLose.Find("RewardList"));

        // 화면 닫히는 카운트
        int nTime = Config.instance.CursedDock.RewardDuration / 6;
        DateTime endTime = Config.instance.GameConfig.GetCurrentServerTime().AddSeconds(nTime);

        // When the countdown ends it calls the exit Action itself, covering a player who never
        // presses the button.
        StartCoroutine(m_dungeonUI.ITimeDungeonLoseExitCount(endTime, CursedDockExitEvent));
    }

    /// <summary>
    /// Requires AdaptDisplay to have created the row, otherwise m_trnfMonsterCount is null.
    /// </summary>
    public void UpdateDungeonMonsterCount(int nMonsterCount)
    {
        m_trnfMonsterCount.Find("Value").GetComponent<Text>().text = nMonsterCount.ToString();
    }
    #endregion

    #region IDungeonNPCHP
    /// <summary>
    /// The value is inserted into the localized format string; this also requires AdaptDisplay to
    /// have run first.
    /// </summary>
    public void UpdateDungeonNPCHP(int value)
    {
        m_trnfNPCHP.Find("Value").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_103"], value);
    }
    #endregion

    #region Photon.ResponseHandler
    /// <summary>
    /// Builds the same lose popup as a fail, then clicks its button at once, so the popup is torn
    /// down within this call.
    /// </summary>
    public void UpdateDungeonAbandon(object responseBody)
    {
        CursedDockAbandonResponseBody cdResBody;
        if (responseBody is CursedDockAbandonResponseBody)
        {
            cdResBody = (CursedDockAbandonResponseBody)responseBody;
        }
        else
        {
            print("ResponseBody is Not CursedDockAbandonResponseBody!");
            return;
        }

        #region 버튼 생성, 이벤트 설정
        m_dungeonUI.InitResultDisplay();
        StopAllCoroutines();

        // Set so any later out-button press or DungeonExit sends exit, not abandon again.
        m_bIsFinish = true;

        m_dungeonUI.CreateObject(m_trnfResult, "DisplayDungeonLose");

        Transform trnfDungeonLose = m_trnfResult.Find("DisplayDungeonLose/PopupBackground");

        trnfDungeonLose.Find("TextTitle").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_079"];               // 던전 실패
        trnfDungeonLose.Find("Button/Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_005"];             // 확인

        // 보상리스트 0으로
        m_dungeonUI.CreateRewardText(DungeonUI.RewardType.EXP, 0, trnfDungeonLose.Find("RewardList"));
        m_dungeonUI.CreateRewardText(DungeonUI.RewardType.OWNGOLD, 0, trnfDungeonLose.Find("RewardList"));

        trnfDungeonLose.Find("Button").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfDungeonLose.Find("Button").GetComponent<Button>().onClick.AddListener(
            () =>
            {
                // Looks the panel up by scene path rather than through m_trnfResult, which is
                // reparented below.
                Destroy(GameObject.Find("Canvas/PanelResult").gameObject);
            }
        );
        // 포기하면 이 이미지 필요 없음
        trnfDungeonLose.Find("Image").gameObject.SetActive(false);

        // 여기서 Result를 날리면 안된다. 포기버튼을 누르고 다음 응답이 돌아오지 못해서 버튼이 먹통이된다.
        m_trnfResult.SetParent(transform.parent);
        #endregion

        // Runs the destroy listener immediately; Unity performs the Destroy at the end of the
        // frame.
        trnfDungeonLose.Find("Button").GetComponent<Button>().onClick.Invoke();
    }
    #endregion

    #region iDungeonUI.LoadControllerEvent
    /// <summary>
    /// Uses +=, so calling this twice subscribes each controller method twice, and each exit or
    /// abandon would then be sent twice.
    /// </summary>
    public void LoadControllerEvent()
    {
        CursedDockExitEvent += CursedDockController.Inst.SendCursedDockExit;
        CursedDockAbandonEvent += CursedDockController.Inst.SendCursedDockAbandon;
    }
    #endregion

    #region IDungeonStart
    /// <summary>
    /// Only the first call after AdaptDisplay does anything. A missing count background returns
    /// before the flag is cleared, so a later call retries.
    /// </summary>
    public void DungeonStart()
    {
        if (!m_bFirstWave)
        {
            return;
        }

        Transform trnfCount = transform.Find("PanelBackground/ImageCountBg");
        if (trnfCount == null)
        {
            return;
        }

        // Hides every child of the count background except the first one.
        for (int i = 1; i < trnfCount.childCount; i++)
        {
            trnfCount.GetChild(i).gameObject.SetActive(false);
        }

        #region 던전 리미트 타임
        // Replaces the start time set in AdaptDisplay, so the limit is measured from when the
        // dungeon actually starts.
        m_startTime = Config.instance.GameConfig.GetCurrentServerTime();
        m_endTime = m_startTime.AddSeconds(Config.instance.CursedDock.LimitTime);
        StartCoroutine(m_dungeonUI.ITimeLimit(m_endTime, 0, false));
        #endregion

        m_bFirstWave = false;
    }
    #endregion

    #region IDungeonAbandon
    /// <summary>
    /// Sends abandon unconditionally, unlike DungeonExit, which checks m_bIsFinish.
    /// </summary>
    public void AbandonDungeon()
    {
        CursedDockAbandonEvent();
    }
    #endregion

    #region iDungeonExit
    /// <summary>
    /// Makes the same choice as the out button, but without the confirmation popup.
    /// </summary>
    public void DungeonExit()
    {
        if (m_bIsFinish)
        {
            CursedDockExitEvent();
        }
        else
        {
            CursedDockAbandonEvent();
        }
    }
    #endregion

}
