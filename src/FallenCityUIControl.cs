/*
 * Drives the in-dungeon HUD and the result screens for the Fallen City dungeon: it labels the HUD,
 * tracks hidden-boss kill counts and a boss bit flag, and builds the clear, fail and abandon
 * popups. LoadControllerEvent must run first, because it caches the DungeonUI component and panel
 * transforms and sizes arrays to the hidden-boss list. AdaptDisplay then creates the boss info
 * panels that UpdateDungeonState and UpdateKilledMonster later rewrite. Each kill raises a
 * per-boss counter, and the boss state is refreshed once a requirement is met. Each end screen
 * sets _isFinish, which switches the exit paths from abandoning to leaving.
 */
using ClientCommon.CommandBody;
using ClientCommon.ServerEventBody;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary> 
/// 던전 UI 제어를 위한 컨트롤러
/// </summary>
public class FallenCityUIControl : MonoBehaviour, IDungeonUI, IDungeonKilledMonster, IDungeonStateChange, IDungeonStart, iDungeonExit
{
    #region Private editor properties

    /// <summary>
    /// DungeonUI 스크립트
    /// DungeonUI 컴포넌트 할당을 위해 참조합니다.
    /// </summary>
    private DungeonUI m_dungeonUI;

    /// <summary>
    /// 팝업백그라운드 패널 트랜스폼
    /// </summary>
    private Transform _panelBackground;

    /// <summary>
    /// 던전 보스 정보 TextInfoPanel 트랜스폼
    /// </summary>
    private Transform _panelDungeonBossInfo;

    /// <summary>
    /// 결과창 패널 트랜스폼
    /// </summary>
    private Transform _panelResult;

    /// <summary>
    /// 던전 히든 보스 정보 TextInfoPanel 트랜스폼
    /// </summary>
    private Transform[] _panelHiddenBossInfo;

    /// <summary>
    /// 던전 종료상태를 나타냅니다.
    /// 종료 후에는 포기 대신 퇴장 메시지를 보내기 위해 사용합니다.
    /// </summary>
    private bool _isFinish;

    /// <summary>
    /// 던전 클리어 조건인 보스 처치 상태를 나타내는 bit flag
    /// </summary>
    private int _bossState;

    /// <summary>
    /// 히든 보스 몬스터 수
    /// </summary>
    private int _hiddenBossMonsterCount;

    /// <summary>
    /// 히든보스 몬스터 잡은 수
    /// </summary>
    private int[] _monsterKillCount;

    /// <summary>
    /// 던전 보상 선택 코루틴
    /// </summary>
    private Coroutine _rewardCoroutine;
    #endregion

    #region Private methods

    /// <summary>
    /// 종료버튼 클릭시 호출됩니다.
    /// </summary>
    private void OnClickExitButton()
    {
        // _isFinish is set by the clear, fail and abandon screens, so once a result has been shown
        // this button leaves directly instead of asking to abandon.
        if (_isFinish)
        {
            FallenCityController.Inst.SendFallenCityExit();
        }
        else
        {
            // Before the dungeon ends the button only opens a confirmation popup, with
            // SendFallenCityAbandon handed over as its action, so abandoning happens only if the
            // player confirms there.
            m_dungeonUI.OpenAlertPopup(Config.instance.Dic["A28_TXT_086"], FallenCityController.Inst.SendFallenCityAbandon);
        }
    }

    /// <summary>
    /// 보상 아이템 선택시 Toggle의 이벤트를 호출
    /// </summary>
    /// <param name="isOn">토글 블록</param>
    /// <param name="index">선택된 보상 인덱스</param>
    /// <param name="items">보상리스트</param>
    private void OnValueChangedRewardItem(bool isOn, int index, List<System.Object> items)
    {
        // Toggles also fire with isOn false when switched off; only switching on reaches the card
        // logic, and index is the position in items that this toggle was built for in
        // DisplayDungeonClear.
        if (isOn)
        {
            // While DungeonUI reports a card already open, a second pick is refused with a
            // centered toast instead of opening another card.
            if (!m_dungeonUI.m_bIsCardOpen)
                m_dungeonUI.OpenRewardCard(index, items, DungeonType.FallenCity);
            else
                m_dungeonUI.ToastingEventTrigger(Config.instance.Dic["A28_TXT_099"], 0, ToastPosition.Center);
        }
    }
    #endregion

    #region Public methods

    /// <summary>
    /// 변경된 스크린사이즈 대응
    /// </summary>
    public void AdaptDisplay()
    {
        // TimeSpan.Minutes and Seconds are components of the span, so a LimitTime of 150 seconds
        // is shown as 02 and 30 in the clock format.
        TimeSpan clearTime = TimeSpan.FromSeconds(Config.instance.FallenCity.LimitTime);
        _panelBackground.Find("ImageInfoBg/TitleTextList/TextTitle").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_049"];
        _panelBackground.Find("ImageTimeBg/ButtonOut/Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_001"];
        _panelBackground.Find("ImageTimeBg/ImageClock/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_039"],
            clearTime.Minutes.ToString("00"), clearTime.Seconds.ToString("00"));

        // The main boss panel must exist before UpdateDungeonState(0) below, which writes its
        // text.
        _panelDungeonBossInfo = m_dungeonUI.CreateTextInfo(m_dungeonUI.GetInDungeonObject("TextInfo1"), _panelBackground.Find("ImageInfoBg/ImageBg"));
        // Hidden-boss panel i pairs with list entry i and _monsterKillCount[i], which were all
        // sized in LoadControllerEvent; the first text shows progress toward RequiredMonsterCount
        // kills of RequiredMonsterId, e.g. 0 of 5.
        for (int i = 0; i < _hiddenBossMonsterCount; i++)
        {
            FallenCityHiddenBossMonster hiddenBoss = Config.instance.FallenCity.FallenCityHiddenBossMonsterList[i];
            // List.Find returns null when nothing matches, and monster.Name is read below, so each
            // RequiredMonsterId needs an entry in MonsterList.
            Monster monster = Config.instance.MonsterList.Find(match => match.MonsterId == hiddenBoss.RequiredMonsterId);

            _panelHiddenBossInfo[i] = m_dungeonUI.CreateTextInfo(m_dungeonUI.GetInDungeonObject("TextInfo1"), _panelBackground.Find("ImageInfoBg/ImageBg"));
            _panelHiddenBossInfo[i].Find("Text").GetComponent<Text>().text
                = string.Format(Config.instance.Dic["A28_TXT_123"], monster.Name, _monsterKillCount[i], hiddenBoss.RequiredMonsterCount);
        }

        // The countdown is started on this component, so the StopAllCoroutines calls in the result
        // screens also stop it.
        StartCoroutine(m_dungeonUI.ICountDown(Config.instance.FallenCity.StartDelayTime));
        // Passing 0 adds no bit to _bossState; the call only redraws the panels from the current
        // flags and kill counts.
        UpdateDungeonState(0);

        // Listeners are removed before new ones are added, so calling AdaptDisplay again leaves
        // one handler per button instead of stacking them.
        _panelBackground.Find("ButtonBuff").GetComponent<Button>().onClick.RemoveAllListeners();
        _panelBackground.Find("ImageTimeBg/ButtonOut").GetComponent<Button>().onClick.RemoveAllListeners();
        _panelBackground.Find("ButtonBuff").GetComponent<Button>().onClick.AddListener(m_dungeonUI.OpenBuffPopup);
        _panelBackground.Find("ImageTimeBg/ButtonOut").GetComponent<Button>().onClick.AddListener(OnClickExitButton);
    }

    /// <summary>
    /// 던전 클리어시 서버와 메시지 교환 후 팝업을 누를 떄 실행되어 팝업을 보여줍니다.
    /// </summary>
    /// <param name="eventBody">보상 아이템에 대한 정보 전달이 들어있습니다.</param>
    public void DisplayDungeonClear(System.Object eventBody)
    {
        // Any other body type is ignored without touching the UI.
        if (!(eventBody is SEBFallenCityClearEventBody))
            return;

        // The win popup is created first, because every lookup below goes through
        // NewDisplayDungeonWin/PopupBackground.
        m_dungeonUI.CreateObject(_panelResult, "NewDisplayDungeonWin");
        // 보상 선택 제한 시간 시작
        DateTime time = Config.instance.GameConfig.GetCurrentServerTime().AddSeconds(Config.instance.FallenCity.RewardDuration);
        // rewardEndTime is captured by the pick button closure, which reassigns it; the first
        // reward timer, started at the end of this method, uses this 30-second deadline.
        DateTime rewardEndTime = Config.instance.GameConfig.GetCurrentServerTime().AddSeconds(30);

        SEBFallenCityClearEventBody body = eventBody as SEBFallenCityClearEventBody;
        Transform trnfDungeonWin = _panelResult.Find("NewDisplayDungeonWin/PopupBackground");

        // items keeps one entry per pickEntries element in the same order, so toggle i and
        // items[i] refer to the same reward; an id missing from ItemList adds null rather than
        // shifting the list.
        List<System.Object> items = new List<object>();
        for (int i = 0; i < body.pickEntries.Length; i++)
        {
            System.Object item;
            // Type 1 entries carry gear data that is wrapped in a HeroGear; any other type is
            // looked up in ItemList by itemId.
            if (body.pickEntries[i].type == 1)
                item = new HeroGear(body.pickEntries[i].rewardGear);
            else
                item = Config.instance.ItemList.Find(match => match.ItemId == body.pickEntries[i].itemId);

            items.Add(item);
        }

        // Set here so that, from now on, the HUD exit button and DungeonExit send exit rather than
        // abandon.
        _isFinish = true;
        trnfDungeonWin.Find("Button/Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_007"];
        trnfDungeonWin.Find("ClearInfo/ClearTime/Text0").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_022"];
        trnfDungeonWin.Find("ClearInfo/ClearTime/Text1").GetComponent<Text>().text
                = string.Format(Config.instance.Dic["A28_TXT_101"], TimeSpan.FromSeconds(body.playTime).Minutes.ToString("00"), TimeSpan.FromSeconds(body.playTime).Seconds.ToString("00"));
        trnfDungeonWin.Find("ClearInfo/ImageResBg/Toggles/Toggle0/TextTitle").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_025"];
        trnfDungeonWin.Find("ClearInfo/ImageResBg/Toggles/Toggle0/TextValue").GetComponent<Text>().text = body.rewardExp.ToString();
        trnfDungeonWin.Find("ClearInfo/ImageResBg/Toggles/Toggle1/TextTitle").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_026"];
        trnfDungeonWin.Find("ClearInfo/ImageResBg/Toggles/Toggle1/TextValue").GetComponent<Text>().text = body.rewardOwnGold.ToString();
        trnfDungeonWin.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_021"];
        trnfDungeonWin.Find("Random/Text1").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_035"];
        trnfDungeonWin.Find("TimeLeft/Text0").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_034"];
        // Stops the start countdown and the dungeon time limit; the result timers must be started
        // after this call, or it would stop them too.
        StopAllCoroutines();

        trnfDungeonWin.Find("Button").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfDungeonWin.Find("ButtonPick/Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_012"];
        // The price shown is needPickDia at the current PickCount, the same index the click
        // handler checks against the character's Dia.
        trnfDungeonWin.Find("ButtonPick/TextBox/Text").GetComponent<Text>().text = m_dungeonUI.needPickDia[m_dungeonUI.PickCount].ToString();
        // The pick button starts disabled; nothing in this method enables it.
        trnfDungeonWin.Find("ButtonPick").GetComponent<Button>().interactable = false;
        trnfDungeonWin.Find("ButtonPick").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfDungeonWin.Find("ButtonPick").GetComponent<Button>().onClick.AddListener(() =>
        {
            // The handler has three cases by PickCount: at zero or below it reveals every card
            // through OpenRewardCardAll; at four or more it refuses; otherwise it reshuffles the
            // cards and restarts the reward timer.
            if (m_dungeonUI.PickCount <= 0)
            {
                // Dia must reach needPickDia[PickCount]; for example, with a price of 10 and 9 Dia
                // the toast is shown and nothing else changes.
                if (Config.instance.SelectedPlayCharacter.Dia < m_dungeonUI.needPickDia[m_dungeonUI.PickCount])
                {
                    m_dungeonUI.ToastingEventTrigger(Config.instance.Dic["A28_TXT_139"], 0, ToastPosition.Center);
                    return;
                }

                // The button is looked up again and null-checked, so the cards are revealed only
                // when ButtonPick and its Button are present.
                Transform buttonBoxTransform = trnfDungeonWin.Find("ButtonPick");
                if (buttonBoxTransform != null)
                {
                    Button buttonBox = buttonBoxTransform.GetComponent<Button>();
                    if (buttonBox != null)
                    {
                        buttonBox.interactable = false;
                        m_dungeonUI.OpenRewardCardAll(items, DungeonType.FallenCity);
                    }
                }
                // Returns so the reshuffle path below does not also run when PickCount is zero.
                return;
            }
            else if (m_dungeonUI.PickCount >= 4)
            {
                // A PickCount of four or more is refused before needPickDia is indexed.
                m_dungeonUI.ToastingEventTrigger(Config.instance.Dic["A28_TXT_140"], 0, ToastPosition.Center);
                return;
            }

            if (Config.instance.SelectedPlayCharacter.Dia < m_dungeonUI.needPickDia[m_dungeonUI.PickCount])
            {
                m_dungeonUI.ToastingEventTrigger(Config.instance.Dic["A28_TXT_139"], 0, ToastPosition.Center);
                return;
            }

            // Disabled before shuffling, so the same button cannot start another shuffle while it
            // is off.
            trnfDungeonWin.Find("ButtonPick").GetComponent<Button>().interactable = false;
            StartCoroutine(m_dungeonUI.ShuffleCards());
            // The previous reward countdown is stopped, so that only one ITimeDungeonReward runs,
            // and it is restarted with a fresh 30-second deadline from server time.
            if (_rewardCoroutine != null)
                StopCoroutine(_rewardCoroutine);
            rewardEndTime = Config.instance.GameConfig.GetCurrentServerTime().AddSeconds(30);
            _rewardCoroutine = StartCoroutine(m_dungeonUI.ITimeDungeonReward(rewardEndTime));
        });

        ((InGame)InGameController.Inst.ControlledView).PlayBGM("BGM_A_DungeonClear");
        // The animation starts after StopAllCoroutines, so that call does not cut it off.
        StartCoroutine(m_dungeonUI.DisplayDungeonWinAnim());
        m_dungeonUI.InitResultDisplay();
        // The confirm button closes the result popup, starts ITimeLimit for RewardDuration seconds
        // and opens the marble popup from the game UI.
        trnfDungeonWin.Find("Button").GetComponent<Button>().onClick.AddListener(() =>
        {
            m_dungeonUI.DestroyResultPopup();
            StartCoroutine(m_dungeonUI.ITimeLimit(Config.instance.GameConfig.GetCurrentServerTime().AddSeconds(Config.instance.FallenCity.RewardDuration), -3));
            ((InGame)InGameController.Inst.ControlledView).gameUI.OpenMarblePopup();
        });
        trnfDungeonWin.Find("ImageRank").gameObject.SetActive(false);

        // Four reward toggles, Toggle0 to Toggle3, are filled from pickEntries[0..3] and
        // items[0..3], so pickEntries needs at least four entries.
        for (int i = 0; i < 4; i++)
        {
            // The loop variable is copied so that each listener keeps its own index; a lambda
            // capturing i would see the value after the loop ends.
            int toggleIndex = i;
            Transform src = trnfDungeonWin.Find("Toggles/Toggle" + i + "/Toggle/ImageItem");

            if (body.pickEntries[i].type == 1)
            {
                HeroGear gear = items[i] as HeroGear;
                src.GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + gear.GearId);
                src.Find("Text").GetComponent<Text>().text = gear.ItemName;
                src.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + gear.Grade.ToString("00"));
                m_dungeonUI.AssembleItem(src, gear);
            }
            else
            {
                // When the id is unknown, only the icon sprite is set, and the name and grade
                // frame are left as they were.
                Item item = Config.instance.ItemList.Find(a => a.ItemId == body.pickEntries[i].itemId);
                src.GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + body.pickEntries[i].itemId);
                if (item != null)
                {
                    src.Find("Text").GetComponent<Text>().text = item.Name;
                    src.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + item.Grade.ToString("00"));
                }
                m_dungeonUI.OffImageItemOption(src);
            }

            // Clearing the group detaches the toggles from any ToggleGroup, so switching one on
            // does not switch the others off.
            trnfDungeonWin.Find("Toggles/Toggle" + i + "/Toggle").GetComponent<Toggle>().group = null;
            trnfDungeonWin.Find("Toggles/Toggle" + i + "/Toggle").GetComponent<Toggle>().onValueChanged.AddListener((isOn) => OnValueChangedRewardItem(isOn, toggleIndex, items));
        }

        // Keeps the handle so that a later pick can stop this countdown and replace it.
        _rewardCoroutine = StartCoroutine(m_dungeonUI.ITimeDungeonReward(rewardEndTime));
    }

    /// <summary>
    /// 던전 실패시 서버와 메시지 교환후 팝업을 누를 때 실행되어 팝업을 보여줍니다.
    /// </summary>
    /// <param name="eventBody">경험치, 골드 정보가 들어있습니다.</param>
    public void DisplayDungeonFail(System.Object eventBody)
    {
        if (!(eventBody is SEBFallenCityFailEventBody))
            return;

        m_dungeonUI.CreateObject(_panelResult, "DisplayDungeonLose");
        // 던전 종료 제한 시간 시작: 보상획득시간/6
        DateTime time = Config.instance.GameConfig.GetCurrentServerTime().AddSeconds(Config.instance.FallenCity.RewardDuration / 6);
        SEBFallenCityFailEventBody body = eventBody as SEBFallenCityFailEventBody;
        Transform trnfDungeonLose = _panelResult.Find("DisplayDungeonLose/PopupBackground");
        // Marks the dungeon finished before the exit timer starts, so any later exit path sends
        // exit.
        _isFinish = true;

        trnfDungeonLose.Find("TextTitle").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_079"];
        trnfDungeonLose.Find("Button/Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_005"];
        // The automatic exit countdown below must start after this call, or it would be stopped as
        // well.
        StopAllCoroutines();
        trnfDungeonLose.Find("Button").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfDungeonLose.Find("RewardList").gameObject.SetActive(false);
        ((InGame)InGameController.Inst.ControlledView).PlayBGM("BGM_A_DungeonFail");
        // Leaves automatically after RewardDuration/6 seconds (60 gives 10), with
        // SendFallenCityExit passed as the action for ITimeDungeonLoseExitCount.
        StartCoroutine(m_dungeonUI.ITimeDungeonLoseExitCount(time, FallenCityController.Inst.SendFallenCityExit));
        // Zero experience and zero gold lines are added to a reward list that was deactivated
        // above.
        m_dungeonUI.CreateRewardText(DungeonUI.RewardType.EXP, 0, trnfDungeonLose.Find("RewardList"));
        m_dungeonUI.CreateRewardText(DungeonUI.RewardType.OWNGOLD, 0, trnfDungeonLose.Find("RewardList"));
        m_dungeonUI.InitResultDisplay();
        // The button stops the automatic countdown before sending exit itself, so exit is not sent
        // twice from here.
        trnfDungeonLose.Find("Button").GetComponent<Button>().onClick.AddListener(() => { StopAllCoroutines(); FallenCityController.Inst.SendFallenCityExit(); });
    }

    /// <summary>
    /// 타이머 및 타이틀 카운트 실행
    /// </summary>
    public void DungeonStart()
    {
        // Without an ImageCountBg the method returns before the time limit is started.
        Transform trnfImageCountBg = transform.Find("PanelBackground/ImageCountBg");
        if (trnfImageCountBg == null)
            return;

        // The loop starts at 1, so child 0 is left as it was and every later child is hidden.
        for (int i = 1; i < trnfImageCountBg.childCount; i++)
            trnfImageCountBg.GetChild(i).gameObject.SetActive(false);

        // The dungeon timer runs for LimitTime seconds from server time, the same value
        // AdaptDisplay shows on the clock.
        StartCoroutine(m_dungeonUI.ITimeLimit(Config.instance.GameConfig.GetCurrentServerTime().
            AddSeconds(Config.instance.FallenCity.LimitTime)));
    }

    /// <summary>
    /// 컨트롤러에서 사용하는 컴포넌트와 데이터를 초기화합니다.
    /// </summary>
    public void LoadControllerEvent()
    {
        // Must run before AdaptDisplay and the update methods, which index the arrays sized here
        // and use the cached transforms.
        m_dungeonUI = GetComponent<DungeonUI>();
        _hiddenBossMonsterCount = Config.instance.FallenCity.FallenCityHiddenBossMonsterList.Count;
        // Both arrays take their length from the hidden-boss list, so their indexes match that
        // list and the monsterType passed to UpdateKilledMonster.
        _monsterKillCount = new int[_hiddenBossMonsterCount];
        _panelBackground = transform.Find("PanelBackground");
        _panelHiddenBossInfo = new Transform[_hiddenBossMonsterCount];
        _panelResult = transform.Find("PanelResult");
    }

    /// <summary>
    /// 던전 포기시에 실행됨.
    /// </summary>
    /// <param name="responseBody">경험치, 골드 정보가 들어있습니다.</param>
    public void UpdateDungeonAbandon(System.Object responseBody)
    {
        if (!(responseBody is FallenCityAbandonResponseBody))
            return;

        m_dungeonUI.CreateObject(_panelResult, "DisplayDungeonLose");
        FallenCityAbandonResponseBody body = responseBody as FallenCityAbandonResponseBody;
        Transform trnfDungeonLose = _panelResult.Find("DisplayDungeonLose/PopupBackground");
        // Abandoning also counts as finished, so a later exit request sends exit.
        _isFinish = true;

        trnfDungeonLose.Find("Button/Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_005"];
        trnfDungeonLose.Find("TextTitle").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_079"];
        trnfDungeonLose.Find("Button").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfDungeonLose.Find("RewardList").gameObject.SetActive(false);
        StopAllCoroutines();

        m_dungeonUI.CreateRewardText(DungeonUI.RewardType.EXP, 0, trnfDungeonLose.Find("RewardList"));
        m_dungeonUI.CreateRewardText(DungeonUI.RewardType.OWNGOLD, 0, trnfDungeonLose.Find("RewardList"));
        m_dungeonUI.InitResultDisplay();
        // The listener finds the panel by the path Canvas/PanelResult, so it matches only when the
        // panel sits directly under an object named Canvas.
        trnfDungeonLose.Find("Button").GetComponent<Button>().onClick.AddListener(delegate {
            Destroy(GameObject.Find("Canvas/PanelResult").gameObject); });
        trnfDungeonLose.Find("Image").gameObject.SetActive(false);

        // The panel is moved to this object's parent before the invoke below, so the path lookup
        // can match when that parent is the Canvas.
        _panelResult.SetParent(transform.parent);
        // Invoking the listener at once destroys the result panel, so the abandon popup is built
        // but not left on screen.
        trnfDungeonLose.Find("Button").GetComponent<Button>().onClick.Invoke();
    }

    /// <summary>
    /// 던전 항목 중에 보스 처치 여부,에 대한 상태 업데이트
    /// </summary>
    /// <param name="state">현재 보스 상태 </param>
    public void UpdateDungeonState(int state)
    {
        // Bits are only ORed in and never cleared, so a marked boss stays marked: bit 0 is the
        // main boss, and bits i+1 and i+3 belong to hidden boss i.
        _bossState |= state;
        Monster bossMonster = Config.instance.MonsterList.Find(match => match.MonsterId == Config.instance.FallenCity.BossMonsterId);
        // Bit 0 picks the main boss text: _bossState 1 gives A28_TXT_122 and 0 gives A28_TXT_121,
        // with the boss name inserted.
        string status = (_bossState % 2) == 1 ? Config.instance.Dic["A28_TXT_122"]
            : Config.instance.Dic["A28_TXT_121"];
        _panelDungeonBossInfo.Find("Text").GetComponent<Text>().text = string.Format(status, bossMonster.Name);

        for (int i = 0; i < _hiddenBossMonsterCount; i++)
        {
            FallenCityHiddenBossMonster hiddenBoss = Config.instance.FallenCity.FallenCityHiddenBossMonsterList[i];
            // A hidden-boss line shows kill progress until the count reaches RequiredMonsterCount;
            // after that it names MonsterId's monster with a status taken from bit i+1.
            if (_monsterKillCount[i] >= hiddenBoss.RequiredMonsterCount)
            {
                Monster monster = Config.instance.MonsterList.Find(match => match.MonsterId == hiddenBoss.MonsterId);
                // For example, _bossState 6 is binary 110; for i = 0, 6 >> 1 = 3 and 3 % 2 = 1, so
                // A28_TXT_125 is used; for i = 1, 6 >> 2 = 1, so it is used again.
                string bossStatus = ((_bossState >> (i + 1)) % 2) == 1 ? Config.instance.Dic["A28_TXT_125"]
                    : Config.instance.Dic["A28_TXT_126"];
                _panelHiddenBossInfo[i].Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_124"],
                    monster.Name, bossStatus);
            }
            // Bit i+3 overrides the line even before the kill requirement is met; for example,
            // state 8 (binary 1000) replaces hidden boss 0's line with A28_TXT_144.
            if (((_bossState >> (i + 3)) % 2) == 1)
            {
                _panelHiddenBossInfo[i].Find("Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_144"];
            }
        }
    }

    /// <summary>
    /// 몬스터 죽일때마다 실행됨.
    /// </summary>
    /// <param name="monsterType">히든 보스 목록의 인덱스입니다.</param>
    public void UpdateKilledMonster(int monsterType)
    {
        FallenCityHiddenBossMonster hiddenBoss = Config.instance.FallenCity.FallenCityHiddenBossMonsterList[monsterType];
        Monster monster = Config.instance.MonsterList.Find(match =>
            match.MonsterId == hiddenBoss.RequiredMonsterId);

        // monsterType must be a valid index into the hidden-boss list; the counter is raised
        // before the comparison, so the kill being reported is already counted.
        _monsterKillCount[monsterType]++;
        // With RequiredMonsterCount 3, kills one and two redraw the progress text, and the third
        // goes to UpdateDungeonState(0), which switches the line to the boss status.
        if (_monsterKillCount[monsterType] < hiddenBoss.RequiredMonsterCount)
        {
            _panelHiddenBossInfo[monsterType].Find("Text").GetComponent<Text>().text
                = string.Format(Config.instance.Dic["A28_TXT_123"], monster.Name, _monsterKillCount[monsterType], hiddenBoss.RequiredMonsterCount);
        }
        else
        {
            UpdateDungeonState(0);
        }
    }

    /// <summary>
    /// DungeonAlert에서 중단을 눌렀을때 실행됩니다.
    /// </summary>
    public void DungeonExit()
    {
        // Unlike the HUD button, no confirmation is shown here; abandon is sent directly while the
        // dungeon is still running.
        if (_isFinish)
        {
            FallenCityController.Inst.SendFallenCityExit();
        }
        else
        {
            FallenCityController.Inst.SendFallenCityAbandon();
        }
    }
    #endregion
}
