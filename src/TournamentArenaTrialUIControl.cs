/*
 * Drives the arena trial's in-dungeon HUD through waiting, combat and result phases. Awake caches
 * the panels, labels the buttons and builds five ranking rows through DungeonUI. AdaptDisplay
 * hides the info panel, adds a score row, wires the out button and starts waiting coroutines.
 * Their end time is derived from the trial's open schedule entry that opened most recently today,
 * plus the start delay. DungeonStart subscribes to player kills, starts the combat time limit and
 * clears m_bIsFinish, which decides between exit and abandon. The clear, fail and abandon handlers
 * unsubscribe, stop coroutines, set the flag again and open the result popup.
 */
using ClientCommon;
using ClientCommon.CommandBody;
using ClientCommon.ServerEventBody;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TournamentArenaTrialUIControl : MonoBehaviour, IDungeonUI, IDungeonStart, IDungeonKillCount, IDungeonStateChange, ICheckTrainingReward, ITournamentArenaTrialMember, iDungeonExit
{
    /// <summary>
    /// Sets both the number of rows InitTextInfoList creates and the cap used by
    /// UpdateTournamentArenaTrialMember, so indexes into m_textInfoList stay valid.
    /// </summary>
    private const int TEXT_INFO_MAX_COUNT = 5;

    private DungeonUI m_dungeonUI;

    private Transform m_trnfResult;
    private Transform m_trnfTime;
    private Transform m_trnfBuff;
    private Transform m_trnfInfo;
    private Transform m_trnfScore;

    private Text m_txtRemainPlayer;

    private int m_nMyAccountHeroId;
    private int m_nRemainPlayer;
    private int m_nScore;
    private int m_nKillCount;
    private int m_nMyRanking;


    /// <summary>
    /// True before DungeonStart and after any result, so leaving in those phases sends exit; false
    /// only during combat, when leaving sends abandon.
    /// </summary>
    private bool m_bIsFinish = true;

    private TournamentArenaTrialMember m_myData;

    private DateTime m_startTime;
    private DateTime m_endTime;

    /// <summary>
    /// The out button and DungeonExit invoke these directly, so LoadControllerEvent has to run
    /// first.
    /// </summary>
    public Action TournamentArenaTrialExitEvent;
    public Action TournamentArenaTrialAbandonEvent;

    private List<Text> m_textInfoList = new List<Text>();

    void Awake()
    {
        m_dungeonUI = transform.GetComponent<DungeonUI>();
        m_nMyRanking = 0;
        // Used to pick the local player's entry out of member list updates.
        m_nMyAccountHeroId = Config.instance.SelectedPlayCharacter.CharacterAccountId;
        InitTransform();
        InitString();
        InitButton();
        InitTextInfoList();
    }

    private void InitTransform()
    {
        m_trnfResult = transform.Find("PanelResult");
        Transform trnfPanelBackground = transform.Find("PanelBackground");
        m_trnfTime = trnfPanelBackground.Find("ImageTimeBg");
        m_trnfBuff = trnfPanelBackground.Find("ButtonBuff");
        m_trnfInfo = trnfPanelBackground.Find("ImageInfoBg");
    }

    private void InitString()
    {
        m_trnfTime.Find("ButtonOut/Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_001"];
        m_trnfBuff.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_002"];
    }

    private void InitButton()
    {
        m_trnfBuff.GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfBuff.GetComponent<Button>().onClick.AddListener(() => { m_dungeonUI.OpenBuffPopup(); });
    }

    private void InitTextInfoList()
    {
        for (int nLoopCount = 0; nLoopCount < TEXT_INFO_MAX_COUNT; ++nLoopCount)
        {
            // Builds one ranking row from the TextInfo0 template under ImageBg and keeps only its
            // Value text; the row's Text label is found later through transform.parent.
            Text textInfo = m_dungeonUI.CreateTextInfo(m_dungeonUI.GetInDungeonObject("TextInfo0"), m_trnfInfo.Find("ImageBg")).Find("Value").GetComponent<Text>();
            textInfo.text = string.Empty;
            textInfo.color = ColorUtility.GetColor32(1);
            m_textInfoList.Add(textInfo);
        }
    }

    public void AdaptDisplay()
    {
        // Hidden during waiting; AdaptToCombatTime reactivates it.
        m_trnfInfo.gameObject.SetActive(false);
        m_trnfInfo.Find("TitleTextList/TextTitle").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_062"] + " :";
        m_txtRemainPlayer = m_trnfInfo.Find("TitleTextList/TextValue").GetComponent<Text>();
        // Adds the score row from the same template; its Value text changes on each kill and again
        // when a result arrives.
        m_trnfScore = m_dungeonUI.CreateTextInfo(m_dungeonUI.GetInDungeonObject("TextInfo0"), m_trnfInfo.Find("ImageBg"));
        m_trnfScore.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_054"];

        m_nRemainPlayer = 0;
        m_nScore = 0;
        m_nKillCount = 0;

        // Removing old listeners first keeps one click from firing several times if AdaptDisplay
        // runs again.
        m_trnfTime.Find("ButtonOut").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfTime.Find("ButtonOut").GetComponent<Button>().onClick.AddListener(() =>
        {
            // While m_bIsFinish is true the click sends exit; during combat an alert popup asks
            // first and passes the abandon action as its callback.
            if (m_bIsFinish == true)
                TournamentArenaTrialExitEvent();
            else
                m_dungeonUI.OpenAlertPopup(Config.instance.Dic["A28_TXT_086"], TournamentArenaTrialAbandonEvent);
        });

        m_trnfBuff.gameObject.SetActive(false);

        CalculateTournamentArenaTrialWaitingDuration();
    }

    /// <summary>
    /// Any body that is not the trial complete event is logged and ignored, with no state changed.
    /// </summary>
    public void DisplayDungeonClear(object eventBody)
    {
        SEBTournamentArenaTrialCompleteEventBody seb;

        if (eventBody is SEBTournamentArenaTrialCompleteEventBody)
            seb = (SEBTournamentArenaTrialCompleteEventBody)eventBody;
        else
        {
            print("EventBody is not TournamentArenaTrial Complete EventBody");
            return;
        }

        // The score shown under the result is the server's point value, not the kill-based count.
        m_nScore = seb.point;
        m_trnfScore.Find("Value").GetComponent<Text>().text = m_nScore.ToString("n0");

        ((InGame)InGameController.Inst.ControlledView).PlayBGM("BGM_A_DungeonClear");
        // Stops kill events from changing the score once the result is on screen.
        InGameController.Inst.OnPlayerKillUser -= UpdateDungeonKillCount;

        m_dungeonUI.InitResultDisplay();

        StopAllCoroutines();

        m_bIsFinish = true;

        m_nMyRanking = seb.ranking;

        m_dungeonUI.OpenTournamentArenaTrialResultPopup(m_nScore, m_nMyRanking, seb.rewardExp, seb.rewardFamePoint, seb.rewardAchievePoint);
    }

    /// <summary>
    /// Handled exactly like DisplayDungeonClear, including the same BGM and result popup.
    /// </summary>
    public void DisplayDungeonFail(object eventBody)
    {
        SEBTournamentArenaTrialCompleteEventBody seb;

        if (eventBody is SEBTournamentArenaTrialCompleteEventBody)
            seb = (SEBTournamentArenaTrialCompleteEventBody)eventBody;
        else
        {
            print("EventBody is not TournamentArenaTrial Complete EventBody");
            return;
        }

        m_nScore = seb.point;
        m_trnfScore.Find("Value").GetComponent<Text>().text = m_nScore.ToString("n0");

        ((InGame)InGameController.Inst.ControlledView).PlayBGM("BGM_A_DungeonClear");
        InGameController.Inst.OnPlayerKillUser -= UpdateDungeonKillCount;

        m_dungeonUI.InitResultDisplay();

        StopAllCoroutines();

        m_bIsFinish = true;

        m_nMyRanking = seb.ranking;

        m_dungeonUI.OpenTournamentArenaTrialResultPopup(m_nScore, m_nMyRanking, seb.rewardExp, seb.rewardFamePoint, seb.rewardAchievePoint);
    }

    public void UpdateDungeonAbandon(object responseBody)
    {
        TournamentArenaTrialAbandonResponseBody crb;

        if (responseBody is TournamentArenaTrialAbandonResponseBody)
            crb = (TournamentArenaTrialAbandonResponseBody)responseBody;
        else
        {
            print("EventBody is not TournamentArenaTrial Abandon ResponseBody");
            return;
        }

        InGameController.Inst.OnPlayerKillUser -= UpdateDungeonKillCount;

        m_dungeonUI.InitResultDisplay();

        StopAllCoroutines();

        m_bIsFinish = true;

        // The abandon response has no ranking, so m_nMyRanking is reused; it stays 0 unless a
        // complete event arrived earlier.
        TournamentArenaTrialResult tournamentArenaTrialResult = new TournamentArenaTrialResult(crb.point, m_nMyRanking, crb.rewardExp, crb.rewardFamePoint, crb.rewardAchievePoint);

        m_dungeonUI.OpenTournamentArenaTrialResultPopup(tournamentArenaTrialResult);
    }

    /// <summary>
    /// Each call adds the send methods again, so a second call would make every exit or abandon
    /// send twice.
    /// </summary>
    public void LoadControllerEvent()
    {
        TournamentArenaTrialExitEvent += TournamentArenaTrialController.Inst.SendTournamentArenaTrialExit;
        TournamentArenaTrialAbandonEvent += TournamentArenaTrialController.Inst.SendTournamentArenaTrialAbandon;
    }

    public void DungeonStart()
    {
        AdaptToCombatTime();
        // Set after combat setup so the out button switches to abandon confirmation.
        m_bIsFinish = false;
    }

    public void UpdateDungeonKillCount()
    {
        m_nKillCount++;
        // E.g. 4 kills at 25 points per kill gives 100; a complete event later overwrites this
        // with the server's point.
        m_nScore = m_nKillCount * Config.instance.TournamentArenaTrial.PointPerKill;
        m_trnfScore.Find("Value").GetComponent<Text>().text = m_nScore.ToString("n0");
    }

    /// <summary>
    /// The state value is displayed directly as the remaining-player count.
    /// </summary>
    public void UpdateDungeonState(int nState)
    {
        m_txtRemainPlayer.text = nState.ToString();
    }

    /// <summary>
    /// Hides the HUD, swaps the result button's DestroyResultPopup listener for CloseSelf, and
    /// reparents the result panel to the object named Canvas so it is no longer under this object.
    /// </summary>
    public void CheckTrainingReward()
    {
        transform.Find("PanelBackground").gameObject.SetActive(false);
        m_trnfResult.Find("PopupTournamentArenaResult/Button").GetComponent<Button>().onClick.RemoveListener(m_dungeonUI.DestroyResultPopup);
        m_trnfResult.Find("PopupTournamentArenaResult/Button").GetComponent<Button>().onClick.AddListener(m_dungeonUI.CloseSelf);
        StopAllCoroutines();
        m_trnfResult.SetParent(GameObject.Find("Canvas").transform);
    }

    /// <summary>
    /// Picks the schedule whose OpenTime (seconds after midnight) passed most recently, within less
    /// than 43200 seconds; if none qualifies, the first entry is kept. E.g. at 14:30 with opens at
    /// 10:00 and 14:00, the differences are 16200 s and 1800 s, so 14:00 wins. The waiting end is
    /// then 14:00 plus the start delay.
    /// </summary>
    private void CalculateTournamentArenaTrialWaitingDuration()
    {
        DateTime currentServerTime = Config.instance.GameConfig.GetCurrentServerTime();
        // The schedule list must hold at least one entry, or this index throws.
        OpenSchedule currentOpenSchedule = Config.instance.TournamentArenaTrial.OpenScheduleList[0];
        double dMinTime = 43200;

        for (int nIndex = 0; nIndex < Config.instance.TournamentArenaTrial.OpenScheduleList.Count; nIndex++)
        {
            // Schedules later in the day give a negative difference and are skipped.
            double dTotalTime = (currentServerTime.TimeOfDay - TimeSpan.FromSeconds(Config.instance.TournamentArenaTrial.OpenScheduleList[nIndex].OpenTime)).TotalSeconds;

            if (dTotalTime >= 0 && dTotalTime < dMinTime)
            {
                dMinTime = dTotalTime;
                currentOpenSchedule = Config.instance.TournamentArenaTrial.OpenScheduleList[nIndex];
            }
        }
        // Building from year, month and day only gives midnight of the current server day, the
        // base that OpenTime is measured from.
        DateTime startTime = new DateTime(currentServerTime.Year, currentServerTime.Month, currentServerTime.Day);
        m_endTime = startTime.Add(TimeSpan.FromSeconds(currentOpenSchedule.OpenTime + Config.instance.TournamentArenaTrial.StartDelayTime));
        StartCoroutine(m_dungeonUI.DisplayWaitingMessage(m_endTime));
        StartCoroutine(m_dungeonUI.ITimeLimit(m_endTime, 0, false));
        StartCoroutine(m_dungeonUI.ICountDown(m_endTime));
    }

    /// <summary>
    /// Entries are ranked by list position, with index 0 shown as rank 1, and only the first five
    /// are used. Members with zero or negative points are skipped, and their row keeps whatever it
    /// showed before.
    /// </summary>
    public void UpdateTournamentArenaTrialMember(List<TournamentArenaTrialMember> tournamentArenaTrialMemberList)
    {
        int nCount = tournamentArenaTrialMemberList.Count;

        if (nCount > TEXT_INFO_MAX_COUNT)
            nCount = TEXT_INFO_MAX_COUNT;

        // Returns null if the local hero is absent from the list.
        m_myData = tournamentArenaTrialMemberList.Find((data) => { return data.AccountHeroId == m_nMyAccountHeroId; });

        for (int nLoopCount = 0; nLoopCount < nCount; nLoopCount++)
        {
            if (tournamentArenaTrialMemberList[nLoopCount].Point <= 0)
                continue;

            m_textInfoList[nLoopCount].transform.parent.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_106"], nLoopCount + 1, tournamentArenaTrialMemberList[nLoopCount].Name);
            m_textInfoList[nLoopCount].text = string.Format(Config.instance.Dic["A28_TXT_149"], tournamentArenaTrialMemberList[nLoopCount].Point);
        }
    }

    /// <summary>
    /// Same choice as the out button, but abandon is sent without a confirmation popup.
    /// </summary>
    public void DungeonExit()
    {
        if (m_bIsFinish == true)
            TournamentArenaTrialExitEvent();
        else
            TournamentArenaTrialAbandonEvent();
    }

    private void AdaptToCombatTime()
    {
        InGameController.Inst.OnPlayerKillUser += UpdateDungeonKillCount;

        m_trnfInfo.gameObject.SetActive(true);
        m_trnfScore.Find("Value").GetComponent<Text>().text = "0";
        m_trnfBuff.gameObject.SetActive(false);

        m_startTime = Config.instance.GameConfig.GetCurrentServerTime();
        // Remaining time is about LimitTime, since the end is now plus LimitTime; e.g. 180 s
        // renders "03" and "00" into the clock format.
        m_endTime = m_startTime.AddSeconds(Config.instance.TournamentArenaTrial.LimitTime);
        double dRemainedTime = (m_endTime - Config.instance.GameConfig.GetCurrentServerTime()).TotalSeconds;
        m_trnfTime.Find("ImageClock/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_039"], TimeSpan.FromSeconds(dRemainedTime).Minutes.ToString("00"), TimeSpan.FromSeconds(dRemainedTime).Seconds.ToString("00"));

        // The combat time limit coroutine runs until the end time or until a result handler stops
        // all coroutines.
        StartCoroutine(m_dungeonUI.ITimeLimit(m_endTime, -1, true));
    }
}
