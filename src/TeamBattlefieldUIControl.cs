/*
 * Drives the in-dungeon display for a team battlefield match, from the wait before the start
 * through the result panel. Awake caches panel transforms, sets the localized labels and builds
 * six score rows. AdaptDisplay sets up the waiting phase with a countdown to the scheduled start,
 * DungeonStart switches to the combat countdown, and BattlefieldBattleStart sets the match time
 * limit. Each member-list update recomputes the team totals, this player's rank and the top-three
 * rows. A clear, fail or abandon result stops the timer coroutines and opens the result panel.
 * m_bIsFinish is false only between DungeonStart and a result, and it decides whether leaving
 * sends an exit or an abandon.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using RTLService;

/// <summary>
/// 팀배틀필드 UI 컨트롤러.
/// </summary>
public class TeamBattlefieldUIControl : MonoBehaviour, IDungeonUI, IDungeonStart, IBattleFieldMember, iBattleFieldBattleStart, iDungeonExit
{
    /// <summary>
    /// DungeonUI on the same GameObject, taken in Awake. It supplies the popups, the score-row
    /// factory and the timer coroutines that this class starts with its own StartCoroutine.
    /// </summary>
    private DungeonUI m_dungeonUI;

    #region variables
    private Transform m_trnfTime;
    private Transform m_trnfBuff;
    private Transform m_trnfInfo;
    private Transform panelResult;
    /// <summary>
    /// Read once in Awake and compared with each member's AccountHeroId to find this player's entry
    /// in a member list.
    /// </summary>
    private int m_nMyAccountHeroId;

    /// <summary>
    /// Copied from the controller at DungeonStart. The abandon result uses it to pick this player's
    /// team total and team label.
    /// </summary>
    private int m_nMyTeamNo;
    /// <summary>
    /// 1-based position of this player in the last member list that contained them. It stays 0
    /// until then.
    /// </summary>
    private int m_nMyRanking;

    private int m_nRemainPlayer;
    private int m_nScore;
    private int m_nKillCount;
    /// <summary>
    /// Per-team point sums, rebuilt from zero on every member-list update. Any TeamNo other than 1
    /// counts toward team 2.
    /// </summary>
    private int totalPointTeam1;
    private int totalPointTeam2;

    /// <summary>
    /// Set to 1 or 2 by whichever total is higher. A tie keeps the previous value.
    /// </summary>
    private int m_nTeamWinner;
    /// <summary>
    /// The entry matching this player in the latest list that contained them. Its Point fills score
    /// row 4.
    /// </summary>
    private BattleFieldMember m_myData;

    /// <summary>
    /// Starts true, so leaving before DungeonStart sends a plain exit. DungeonStart sets it false,
    /// and every result handler sets it back to true.
    /// </summary>
    private bool m_bIsFinish = true;

    /// <summary>
    /// Value Text of each score row. Indexes 0–2 show the top three members, 4 shows this player's
    /// score, and 5's label carries the win condition.
    /// </summary>
    private List<Text> m_textInfoList = new List<Text>();

    /// <summary>
    /// Reused across phases: first the end of the wait, then the end of the combat delay, then the
    /// end of the match. Each value is handed to the timer coroutines.
    /// </summary>
    private DateTime m_startTime;
    private DateTime m_endTime;
    #endregion variables

    #region delegate Obj
    /// <summary>
    /// Filled by LoadControllerEvent with the controller's send methods and invoked without a null
    /// check. LoadControllerEvent must therefore run before the exit button or DungeonExit is used.
    /// </summary>
    public Action TeamBattleFieldExitEvent;
    public Action TeamBattleFieldAbandonEvent;
    #endregion delegate Obj

    #region init
    /// <summary>
    /// InitTransform must run first, because the other init steps look up children of the
    /// transforms it caches.
    /// </summary>
    void Awake()
    {
        m_dungeonUI = transform.GetComponent<DungeonUI>();
        m_nMyAccountHeroId = Config.instance.SelectedPlayCharacter.CharacterAccountId;
        totalPointTeam1 = 0;
        totalPointTeam2 = 0;
        m_nMyRanking = 0;

        InitTransform();
        InitString();
        InitButton();
        InitTextInfoList();
    }

    private void InitTransform()
    {
        Transform trnfPanelBg = transform.Find("PanelBackground");
        m_trnfTime = trnfPanelBg.Find("ImageTimeBg");
        m_trnfBuff = trnfPanelBg.Find("ButtonBuff");
        m_trnfInfo = trnfPanelBg.Find("ImageInfoBg");
    }

    private void InitString()
    {
        m_trnfTime.Find("ButtonOut/Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_001"];
        m_trnfBuff.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_002"];
    }

    private void InitButton()
    {
        // Clearing first means a repeated init leaves one buff-popup handler rather than stacking
        // them.
        m_trnfBuff.GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfBuff.GetComponent<Button>().onClick.AddListener(() => { m_dungeonUI.OpenBuffPopup(); });
    }

    private void InitTextInfoList()
    {
        // idx 5 UI 형태에 맞추기 위한 행
        for (int i = 0; i < 6; i++)
        {
            // Each row is cloned from the TextInfo0 template under ImageInfoBg/ImageBg. The row's
            // "Value" Text is kept here; its sibling "Text" is later reached through
            // transform.parent and used as the label.
            Text textInfo = m_dungeonUI.CreateTextInfo(m_dungeonUI.GetInDungeonObject("TextInfo0"), m_trnfInfo.Find("ImageBg")).Find("Value").GetComponent<Text>();
            textInfo.text = string.Empty;
            textInfo.color = ColorUtility.GetColor32(1);
            m_textInfoList.Add(textInfo);
        }
        // Row 4 is this player's row: its label uses color 1 while its value uses color 9.
        m_textInfoList[4].transform.parent.Find("Text").GetComponent<Text>().color = ColorUtility.GetColor32(1); //MyRanking
        m_textInfoList[4].color = ColorUtility.GetColor32(9);                                                    //내 점수
        m_textInfoList[4].transform.parent.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_150"];                    //MyRanking
        // Row 5's label is the win-condition text formatted with WinPoint, and its value stays
        // empty.
        m_textInfoList[5].transform.parent.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_169"], Config.instance.TeamBattlefield.WinPoint); //승리조건
    }
    #endregion init

    #region interface IDungeonUI Method
    /// <summary>
    /// Sets up the waiting phase: hides the info panel and buff button, zeroes the counters, binds
    /// the exit button and starts the countdown to the scheduled start.
    /// </summary>
    public void AdaptDisplay()
    {
        m_trnfInfo.gameObject.SetActive(false);
        m_trnfInfo.Find("TitleTextList/TextTitle").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_049"];

        m_nRemainPlayer = 0;
        m_nScore = 0;
        m_nKillCount = 0;
        m_trnfTime.Find("ButtonOut").GetComponent<Button>().onClick.RemoveAllListeners();
        // The handler reads m_bIsFinish at click time, not when it is bound. After a result, a
        // click sends an exit at once. During a match, it opens an alert whose confirmation raises
        // the abandon event.
        m_trnfTime.Find("ButtonOut").GetComponent<Button>().onClick.AddListener(() =>
         {
             if (m_bIsFinish)
                 TeamBattleFieldExitEvent();
             else
                 m_dungeonUI.OpenAlertPopup(Config.instance.Dic["A28_TXT_086"], TeamBattleFieldAbandonEvent);
         });
        m_trnfBuff.gameObject.SetActive(false);

        CalculateTeamBattlefieldWaitingDuration();
    }

    /// <summary>
    /// A body of any other type is only logged. The method then returns with the timers still
    /// running and m_bIsFinish unchanged.
    /// </summary>
    public void DisplayDungeonClear(object eventBody)
    {
        ClientCommon.ServerEventBody.SEBTeamBattlefieldCompletedEventBody clearInfo;

        if (eventBody is ClientCommon.ServerEventBody.SEBTeamBattlefieldCompletedEventBody)
            clearInfo = (ClientCommon.ServerEventBody.SEBTeamBattlefieldCompletedEventBody)eventBody;
        else
        {
            print("EventBody is not TeamBattleField Clear EventBody");
            return;
        }

        m_nScore = clearInfo.point;

        ((InGame)InGameController.Inst.ControlledView).PlayBGM("BGM_A_DungeonClear", false);
        m_dungeonUI.InitResultDisplay();

        // Ends every coroutine started on this behaviour, including the time-limit, countdown and
        // waiting coroutines from DungeonUI, so they stop updating the display behind the result
        // panel.
        StopAllCoroutines();

        m_bIsFinish = true;

        // The label depends only on the winning team number: 1 gives A28_TXT_156, any other value
        // gives A28_TXT_157. The leading true marks a clear; otherwise the call matches the fail
        // path.
        if (clearInfo.winnerTeamNo == 1)
        {
            m_dungeonUI.OpenTeamBattleFieldResult(true,
                                                                           Config.instance.Dic["A28_TXT_156"],
                                                                            clearInfo.rewardExp, clearInfo.point,
                                                                            clearInfo.rewardAchievePoint,
                                                                            clearInfo.ranking,
                                                                            clearInfo.rewardMagicPowder,
                                                                            false);
        }
        else
        {
            m_dungeonUI.OpenTeamBattleFieldResult(true,
                                                 Config.instance.Dic["A28_TXT_157"],
                                                 clearInfo.rewardExp, clearInfo.point,
                                                 clearInfo.rewardAchievePoint,
                                                 clearInfo.ranking,
                                                 clearInfo.rewardMagicPowder,
                                                 false);
        }
    }

    /// <summary>
    /// Same flow as DisplayDungeonClear, but with the fail BGM and false as the first result
    /// argument. The label still follows the winning team, not this player's team.
    /// </summary>
    public void DisplayDungeonFail(object eventBody)
    {
        ClientCommon.ServerEventBody.SEBTeamBattlefieldCompletedEventBody clearInfo;

        if (eventBody is ClientCommon.ServerEventBody.SEBTeamBattlefieldCompletedEventBody)
            clearInfo = (ClientCommon.ServerEventBody.SEBTeamBattlefieldCompletedEventBody)eventBody;
        else
        {
            print("EventBody is not TeamBattleField Clear EventBody");
            return;
        }

        m_nScore = clearInfo.point;

        ((InGame)InGameController.Inst.ControlledView).PlayBGM("BGM_A_DungeonFail", false);
        m_dungeonUI.InitResultDisplay();

        StopAllCoroutines();

        m_bIsFinish = true;

        if (clearInfo.winnerTeamNo == 1)
        {
            m_dungeonUI.OpenTeamBattleFieldResult(false,
                                                Config.instance.Dic["A28_TXT_156"],
                                                clearInfo.rewardExp, clearInfo.point,
                                                clearInfo.rewardAchievePoint,
                                                clearInfo.ranking,
                                                clearInfo.rewardMagicPowder,
                                                false);
        }
        else
        {
            m_dungeonUI.OpenTeamBattleFieldResult(false,
                                                 Config.instance.Dic["A28_TXT_157"],
                                                 clearInfo.rewardExp, clearInfo.point,
                                                 clearInfo.rewardAchievePoint,
                                                 clearInfo.ranking,
                                                 clearInfo.rewardMagicPowder,
                                                 false);
        }
    }

    /// <summary>
    /// Builds the result from the abandon reply plus cached state. A reply of any other type is
    /// only logged, leaving the timers running.
    /// </summary>
    public void UpdateDungeonAbandon(object responseBody)
    {
        ClientCommon.CommandBody.TeamBattlefieldAbandonResponseBody abandonInfo;

        if (responseBody is ClientCommon.CommandBody.TeamBattlefieldAbandonResponseBody)
            abandonInfo = (ClientCommon.CommandBody.TeamBattlefieldAbandonResponseBody)responseBody;
        else
        {
            print("EventBody is not TeamBattleField Fail ResponseBody");
            return;
        }

        m_dungeonUI.InitResultDisplay();

        StopAllCoroutines();

        m_bIsFinish = true;

        // The abandon reply carries no team total or rank, so the last values seen in
        // UpdateBattleFieldMember are used; the team comes from m_nMyTeamNo, set at DungeonStart,
        // as m_myData stays null until a member list containing this player has arrived.
        TeamBattleFieldResult trbi = new TeamBattleFieldResult(m_nMyTeamNo == 1 ? totalPointTeam1 : totalPointTeam2,
                                                                                        abandonInfo.point,
                                                                                        m_nMyRanking,
                                                                                        abandonInfo.rewardExp,
                                                                                        abandonInfo.rewardAchievePoint,
                                                                                        abandonInfo.rewardMagicPowder,
                                                                                        m_nMyTeamNo == 1 ? Config.instance.Dic["A28_TXT_156"] : Config.instance.Dic["A28_TXT_157"]);

        m_dungeonUI.OpenTeamBattleFieldResult(trbi);
    }
    #endregion DungeonResult Method

    #region interface IDungeonStart Method
    /// <summary>
    /// Uses +=, so each call adds another subscription, and every later invocation then sends once
    /// per subscription.
    /// </summary>
    public void LoadControllerEvent()
    {
        TeamBattleFieldExitEvent += TeamBattlefieldController.Inst.SendTeamBattlefieldExit;
        TeamBattleFieldAbandonEvent += TeamBattlefieldController.Inst.SendTeamBattlefieldAbandon;
    }

    /// <summary>
    /// Caches the team number, marks the match as running and starts the combat-delay countdown. It
    /// also increments PlayCount on the shared config on every call.
    /// </summary>
    public void DungeonStart()
    {
        m_nMyTeamNo = TeamBattlefieldController.Inst.MyTeamNo;

        m_bIsFinish = false;

        AdaptToCombatTime();

        Config.instance.TeamBattlefield.PlayCount++;
    }
    #endregion IDungeonStart Method

    #region interface IBattleFieldBattleStart Method
    /// <summary>
    /// Sets the match window to LimitTime seconds from the current server time and writes the
    /// starting clock value before the time-limit coroutine takes over.
    /// </summary>
    public void BattlefieldBattleStart()
    {
        m_startTime = Config.instance.GameConfig.GetCurrentServerTime();
        m_endTime = m_startTime.AddSeconds(Config.instance.TeamBattlefield.LimitTime);

        var leftTime = (m_endTime - Config.instance.GameConfig.GetCurrentServerTime()).TotalSeconds;
        // Only the Minutes and Seconds components are shown. For example, 600 s shows 10:00, but
        // 3700 s (1 h 1 min 40 s) shows 01:40 because the hour is dropped.
        m_trnfTime.Find("ImageClock/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_039"], TimeSpan.FromSeconds(leftTime).Minutes.ToString("00"), TimeSpan.FromSeconds(leftTime).Seconds.ToString("00"));

        StartCoroutine(m_dungeonUI.ITimeLimit(m_endTime, -1, true));
    }

    /// <summary>
    /// Picks the schedule that opened most recently today, within the last 12 hours, and counts
    /// down to its OpenTime plus StartDelayTime. Example: with now at 51000 s into the day and
    /// OpenTimes of 36000 and 50400, the differences are 15000 and 600, so 50400 wins. If no
    /// schedule qualifies, the first entry is kept even if it opens later. An empty list throws at
    /// index 0.
    /// </summary>
    private void CalculateTeamBattlefieldWaitingDuration()
    {
        DateTime now = Config.instance.GameConfig.GetCurrentServerTime();

        OpenSchedule minSchedule = Config.instance.TeamBattlefield.OpenScheduleList[0];
        double minimalTimeSpan = 12 * 60 * 60;
        for (int i = 0; i < Config.instance.TeamBattlefield.OpenScheduleList.Count; i++)
        {
            // OpenTime is compared as seconds since midnight using the time of day only. A
            // schedule later today gives a negative span and is skipped, and so does one that
            // opened before midnight when now is after midnight.
            double timeSpan = (now.TimeOfDay - TimeSpan.FromSeconds(Config.instance.TeamBattlefield.OpenScheduleList[i].OpenTime)).TotalSeconds;
            if (timeSpan >= 0 && timeSpan < minimalTimeSpan)
            {
                minimalTimeSpan = timeSpan;
                minSchedule = Config.instance.TeamBattlefield.OpenScheduleList[i];
            }
        }

        // Midnight of the server-time date. The countdown target is that midnight plus the chosen
        // schedule's offset.
        DateTime midnight = new DateTime(now.Year, now.Month, now.Day);
        m_endTime = midnight.Add(TimeSpan.FromSeconds(minSchedule.OpenTime + Config.instance.TeamBattlefield.StartDelayTime));

        // 대기 문구 / 몬스터 아지트 진입 불가 문구 동시 사용
        StartCoroutine(m_dungeonUI.DisplayWaitingMessage(m_endTime));
        // The delay message gets the remaining seconds truncated to an int, plus BattleDelayTime +
        // 3.
        StartCoroutine(m_dungeonUI.DisplayDelayMessage(Config.instance.Dic["A38_TXT_101"], (int)(m_endTime - Config.instance.GameConfig.GetCurrentServerTime()).TotalSeconds, Config.instance.TeamBattlefield.BattleDelayTime + 3));

        StartCoroutine(m_dungeonUI.ITimeLimit(m_endTime, 0, false));
    }

    private void AdaptToWaitTime()
    {
        m_trnfInfo.gameObject.SetActive(false);
        m_trnfInfo.Find("TitleTextList/BossTitle").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_059"]; //boss Title to WaitTime
        m_trnfInfo.Find("TitleTextList/TextValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_060"], 100);
        m_trnfBuff.gameObject.SetActive(false);
    }

    /// <summary>
    /// Switches the info panel to combat mode with the header set and the title and value cleared
    /// for member updates to fill. It counts down BattleDelayTime seconds from now, with the
    /// time-limit and countdown coroutines both aimed at the same end time.
    /// </summary>
    private void AdaptToCombatTime()
    {
        m_trnfInfo.gameObject.SetActive(true);
        m_trnfInfo.Find("TitleTextList/BossTitle").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_146"];
        m_trnfInfo.Find("TitleTextList/TextTitle").GetComponent<Text>().text = string.Empty;
        m_trnfInfo.Find("TitleTextList/TextValue").GetComponent<Text>().text = string.Empty;
        m_trnfBuff.gameObject.SetActive(false);

        m_startTime = Config.instance.GameConfig.GetCurrentServerTime();
        m_endTime = m_startTime.AddSeconds(Config.instance.TeamBattlefield.BattleDelayTime);

        var leftTime = (m_endTime - Config.instance.GameConfig.GetCurrentServerTime()).TotalSeconds;
        m_trnfTime.Find("ImageClock/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_039"], TimeSpan.FromSeconds(leftTime).Minutes.ToString("00"), TimeSpan.FromSeconds(leftTime).Seconds.ToString("00"));

        StartCoroutine(m_dungeonUI.ITimeLimit(m_endTime, 0, true));
        StartCoroutine(m_dungeonUI.ICountDown(m_endTime));
    }
    #endregion IBattleFieldBattleStart Method

    #region interface IBattleFieldMember Method
    /// <summary>
    /// The rank is list position + 1, and rows 0–2 take the first three entries, so the order of
    /// the incoming list is the ranking. Row 4 is filled from m_myData at the end, so this player
    /// must have appeared in some list by then.
    /// </summary>
    public void UpdateBattleFieldMember(List<BattleFieldMember> battleFieldMemberList)
    {
        // Both totals are zeroed so they reflect only this list and not the earlier ones.
        totalPointTeam2 = totalPointTeam1 = 0;

        Debug.Log("battleFieldMemberList.Count : " + battleFieldMemberList.Count);
        for (int i = 0; i < battleFieldMemberList.Count; i++)
        {
            if (battleFieldMemberList[i].TeamNo == 1)
                totalPointTeam1 += battleFieldMemberList[i].Point;
            else
                totalPointTeam2 += battleFieldMemberList[i].Point;

            // If this player is missing from the list, m_myData and m_nMyRanking keep their values
            // from an earlier call.
            if (battleFieldMemberList[i].AccountHeroId == m_nMyAccountHeroId)
            {
                m_myData = battleFieldMemberList[i];
                m_nMyRanking = i + 1;
            }
        }

        // On a tie, neither branch runs, so the header text and m_nTeamWinner stay as the last
        // update left them.
        if (totalPointTeam1 > totalPointTeam2)
        {
            m_nTeamWinner = 1;
            m_trnfInfo.Find("TitleTextList/BossTitle").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_146"];
            m_trnfInfo.Find("TitleTextList/TextTitle").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_156"]);
            m_trnfInfo.Find("TitleTextList/TextValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_148"], totalPointTeam1);
        }
        else if (totalPointTeam1 < totalPointTeam2)
        {
            m_nTeamWinner = 2;
            m_trnfInfo.Find("TitleTextList/BossTitle").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_146"];
            m_trnfInfo.Find("TitleTextList/TextTitle").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_157"]);
            m_trnfInfo.Find("TitleTextList/TextValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_148"], totalPointTeam2);
        }

        // Caps the rows at three. For example, a two-member list fills rows 0 and 1 only.
        int min = Mathf.Clamp(battleFieldMemberList.Count, 0, 3);

        // For Arabic, each name goes through RTLService's RTL.Convert before formatting; otherwise
        // the two loops are the same.
        if(Config.instance.Language == "ar")
        {
            for (var i = 0; i < min; i++)
            {
                // Members with zero or fewer points are skipped, and their row keeps whatever text
                // it showed before.
                if (battleFieldMemberList[i].Point > 0)
                {
                    // Team 1 names use color 8 and any other team uses color 0.
                    int teamColor = battleFieldMemberList[i].TeamNo == 1 ? 8 : 0;
                    m_textInfoList[i].transform.parent.Find("Text").GetComponent<Text>().color = ColorUtility.GetColor32(teamColor);
                    m_textInfoList[i].transform.parent.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_106"], i + 1, RTLService.RTL.Convert(battleFieldMemberList[i].Name, RTL.NumberFormat.English, false));
                    m_textInfoList[i].text = string.Format(Config.instance.Dic["A28_TXT_149"], battleFieldMemberList[i].Point);
                }
            }
        }
        else
        {
            // TitleTextList의 MemberScore 0-2
            for (var i = 0; i < min; i++)
            {
                if (battleFieldMemberList[i].Point > 0)
                {
                    int teamColor = battleFieldMemberList[i].TeamNo == 1 ? 8 : 0;
                    m_textInfoList[i].transform.parent.Find("Text").GetComponent<Text>().color = ColorUtility.GetColor32(teamColor);
                    m_textInfoList[i].transform.parent.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_106"], i + 1, battleFieldMemberList[i].Name);
                    m_textInfoList[i].text = string.Format(Config.instance.Dic["A28_TXT_149"], battleFieldMemberList[i].Point);
                }
            }
        }
        // 내 점수
        m_textInfoList[4].text = m_myData.Point.ToString();
    }
    #endregion

    #region interface iDungeonExit Method
    /// <summary>
    /// Makes the same choice as the exit button, but an unfinished match is abandoned directly,
    /// without the confirmation alert.
    /// </summary>
    public void DungeonExit()
    {
        if (m_bIsFinish)
            TeamBattleFieldExitEvent();
        else
            TeamBattleFieldAbandonEvent();
    }
    #endregion interface iDungeonExit Method

}
