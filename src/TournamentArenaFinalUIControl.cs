/*
 * Drives the arena final's in-dungeon HUD through a waiting phase, a combat phase and a result
 * phase. Awake caches the child panels, labels the buttons and builds five ranking rows through
 * DungeonUI. AdaptDisplay hides the info panel, adds a score row, wires the out button and starts
 * waiting coroutines that run until the trial end time plus the configured start delay.
 * DungeonStart subscribes to player kills, starts the combat time limit and clears m_bIsFinish, so
 * leaving now counts as abandoning. The clear, fail and abandon handlers undo the subscription,
 * stop coroutines, set the flag again and open the result popup.
 */
using ClientCommon;
using ClientCommon.CommandBody;
using ClientCommon.ServerEventBody;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TournamentArenaFinalUIControl : MonoBehaviour, IDungeonUI, IDungeonStart, IDungeonKillCount, IDungeonStateChange, ICheckTrainingReward, ITournamentArenaFinalMember, iDungeonExit
{
    /// <summary>
    /// Sets how many ranking rows InitTextInfoList builds and caps the loop in
    /// UpdateTournamentArenaFinalMember, so m_textInfoList indexing stays in range.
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
    /// Starts true so leaving before DungeonStart sends exit rather than abandon; DungeonStart sets
    /// it false and every result handler sets it back.
    /// </summary>
    private bool m_bIsFinish = true;

    private TournamentArenaFinalMember m_myData;

    private DateTime m_startTime;
    private DateTime m_endTime;

    /// <summary>
    /// Both actions are invoked directly by the out button and DungeonExit, so LoadControllerEvent
    /// must fill them before either can fire.
    /// </summary>
    public Action TournamentArenaFinalExitEvent;
    public Action TournamentArenaFinalAbandonEvent;

    private List<Text> m_textInfoList = new List<Text>();

    void Awake()
    {
        m_dungeonUI = transform.GetComponent<DungeonUI>();
        m_nMyRanking = 0;
        // Matched against AccountHeroId when member updates arrive.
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
            // Each row is cloned from the TextInfo0 template under ImageBg; only its Value text is
            // kept, and the sibling Text label is reached later through transform.parent.
            Text textInfo = m_dungeonUI.CreateTextInfo(m_dungeonUI.GetInDungeonObject("TextInfo0"), m_trnfInfo.Find("ImageBg")).Find("Value").GetComponent<Text>();
            textInfo.text = string.Empty;
            textInfo.color = ColorUtility.GetColor32(1);
            m_textInfoList.Add(textInfo);
        }
    }

    public void AdaptDisplay()
    {
        // The info panel stays hidden while waiting; AdaptToCombatTime shows it again.
        m_trnfInfo.gameObject.SetActive(false);
        m_trnfInfo.Find("TitleTextList/TextTitle").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_062"] + " :";
        m_txtRemainPlayer = m_trnfInfo.Find("TitleTextList/TextValue").GetComponent<Text>();
        // The score row uses the same template as the ranking rows; kill updates and the result
        // handlers rewrite its Value text.
        m_trnfScore = m_dungeonUI.CreateTextInfo(m_dungeonUI.GetInDungeonObject("TextInfo0"), m_trnfInfo.Find("ImageBg"));
        m_trnfScore.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_054"];

        m_nRemainPlayer = 0;
        m_nScore = 0;
        m_nKillCount = 0;

        // Clearing first keeps repeated AdaptDisplay calls from stacking several handlers on one
        // click.
        m_trnfTime.Find("ButtonOut").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfTime.Find("ButtonOut").GetComponent<Button>().onClick.AddListener(() =>
        {
            // Outside combat the click exits at once; during combat it asks for confirmation and
            // only the alert's callback sends abandon.
            if (m_bIsFinish == true)
                TournamentArenaFinalExitEvent();
            else
                m_dungeonUI.OpenAlertPopup(Config.instance.Dic["A28_TXT_086"], TournamentArenaFinalAbandonEvent);
        });

        m_trnfBuff.gameObject.SetActive(false);

        // These coroutines run on this component, so StopAllCoroutines in the result handlers ends
        // them.
        CalculateTournamentArenaFinalWaitingDuration();
    }

    /// <summary>
    /// Only the final complete event body is accepted; any other object is logged and ignored, with
    /// no state changed.
    /// </summary>
    public void DisplayDungeonClear(object eventBody)
    {
        SEBTournamentArenaFinalCompleteEventBody seb;

        if (eventBody is SEBTournamentArenaFinalCompleteEventBody)
            seb = (SEBTournamentArenaFinalCompleteEventBody)eventBody;
        else
        {
            print("EventBody is not TournamentArenaFinal Complete EventBody");
            return;
        }

        // The server's point value replaces the score counted locally from kills.
        m_nScore = seb.point;
        m_trnfScore.Find("Value").GetComponent<Text>().text = m_nScore.ToString("n0");

        ((InGame)InGameController.Inst.ControlledView).PlayBGM("BGM_A_DungeonClear");
        // Unsubscribing keeps later kills from changing the score shown under the result.
        InGameController.Inst.OnPlayerKillUser -= UpdateDungeonKillCount;

        m_dungeonUI.InitResultDisplay();

        StopAllCoroutines();

        m_bIsFinish = true;

        m_nMyRanking = seb.ranking;

        m_dungeonUI.OpenTournamentArenaFinalResultPopup(m_nScore, m_nMyRanking, seb.rewardExp, seb.rewardFamePoint, seb.rewardAchievePoint);
    }

    /// <summary>
    /// Takes the same steps as DisplayDungeonClear, including the clear BGM and the same result
    /// popup.
    /// </summary>
    public void DisplayDungeonFail(object eventBody)
    {
        SEBTournamentArenaFinalCompleteEventBody seb;

        if (eventBody is SEBTournamentArenaFinalCompleteEventBody)
            seb = (SEBTournamentArenaFinalCompleteEventBody)eventBody;
        else
        {
            print("EventBody is not TournamentArenaFinal Complete EventBody");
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

        m_dungeonUI.OpenTournamentArenaFinalResultPopup(m_nScore, m_nMyRanking, seb.rewardExp, seb.rewardFamePoint, seb.rewardAchievePoint);
    }

    public void UpdateDungeonAbandon(object responseBody)
    {
        TournamentArenaFinalAbandonResponseBody crb;

        if (responseBody is TournamentArenaFinalAbandonResponseBody)
            crb = (TournamentArenaFinalAbandonResponseBody)responseBody;
        else
        {
            print("EventBody is not TournamentArenaFinal Abandon ResponseBody");
            return;
        }

        InGameController.Inst.OnPlayerKillUser -= UpdateDungeonKillCount;

        m_dungeonUI.InitResultDisplay();

        StopAllCoroutines();

        m_bIsFinish = true;

        // The abandon response carries no ranking, so m_nMyRanking is used; it is still 0 from
        // Awake unless a complete event set it before.
        TournamentArenaFinalResult tournamentArenaFinalResult = new TournamentArenaFinalResult(crb.point, m_nMyRanking, crb.rewardExp, crb.rewardFamePoint, crb.rewardAchievePoint);

        m_dungeonUI.OpenTournamentArenaFinalResultPopup(tournamentArenaFinalResult);
    }

    /// <summary>
    /// Delegates are multicast, so calling this twice adds each send method twice and one click
    /// would send twice.
    /// </summary>
    public void LoadControllerEvent()
    {
        TournamentArenaFinalExitEvent += TournamentArenaFinalController.Inst.SendTournamentArenaFinalExit;
        TournamentArenaFinalAbandonEvent += TournamentArenaFinalController.Inst.SendTournamentArenaFinalAbandon;
    }

    public void DungeonStart()
    {
        AdaptToCombatTime();
        // Cleared after combat setup so the out button and DungeonExit switch to abandon.
        m_bIsFinish = false;
    }

    public void UpdateDungeonKillCount()
    {
        m_nKillCount++;
        // The score is rebuilt from the kill count each time, e.g. 3 kills at 10 points per kill
        // shows "30"; "n0" adds group separators such as 1,200.
        m_nScore = m_nKillCount * Config.instance.TournamentArenaFinal.PointPerKill;
        m_trnfScore.Find("Value").GetComponent<Text>().text = m_nScore.ToString("n0");
    }

    public void UpdateDungeonState(int nState)
    {
        m_txtRemainPlayer.text = nState.ToString();
    }

    /// <summary>
    /// Hides the HUD, makes the result button close this UI instead of destroying the popup, and
    /// moves the result panel under the object named Canvas so it is no longer under this object.
    /// </summary>
    public void CheckTrainingReward()
    {
        transform.Find("PanelBackground").gameObject.SetActive(false);
        m_trnfResult.Find("PopupTournamentArenaResult/Button").GetComponent<Button>().onClick.RemoveListener(m_dungeonUI.DestroyResultPopup);
        m_trnfResult.Find("PopupTournamentArenaResult/Button").GetComponent<Button>().onClick.AddListener(m_dungeonUI.CloseSelf);
        StopAllCoroutines();
        m_trnfResult.SetParent(GameObject.Find("Canvas").transform);
    }

    private void CalculateTournamentArenaFinalWaitingDuration()
    {
        // For example, a trial end of 20:00:00 with a StartDelayTime of 60 gives a waiting end of
        // 20:01:00.
        m_endTime = Config.instance.TournamentArenaTrialEndTime.Add(TimeSpan.FromSeconds(Config.instance.TournamentArenaFinal.StartDelayTime));
        StartCoroutine(m_dungeonUI.DisplayWaitingMessage(m_endTime));
        StartCoroutine(m_dungeonUI.ITimeLimit(m_endTime, 0, false));
        StartCoroutine(m_dungeonUI.ICountDown(m_endTime));
    }

    /// <summary>
    /// List order is taken as the ranking: index 0 is labelled rank 1. Only the first five entries
    /// are shown, e.g. 8 members fill five rows. Entries with zero or fewer points are skipped and
    /// their row keeps its previous text.
    /// </summary>
    public void UpdateTournamentArenaFinalMember(List<TournamentArenaFinalMember> tournamentArenaFinalMemberList)
    {
        int nCount = tournamentArenaFinalMemberList.Count;

        if (nCount > TEXT_INFO_MAX_COUNT)
            nCount = TEXT_INFO_MAX_COUNT;

        // Find returns null when the local hero is not in the list.
        m_myData = tournamentArenaFinalMemberList.Find((data) => { return data.AccountHeroId == m_nMyAccountHeroId; });

        for (int nLoopCount = 0; nLoopCount < nCount; nLoopCount++)
        {
            if (tournamentArenaFinalMemberList[nLoopCount].Point <= 0)
                continue;

            m_textInfoList[nLoopCount].transform.parent.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_106"], nLoopCount + 1, tournamentArenaFinalMemberList[nLoopCount].Name);
            m_textInfoList[nLoopCount].text = string.Format(Config.instance.Dic["A28_TXT_149"], tournamentArenaFinalMemberList[nLoopCount].Point);
        }
    }

    /// <summary>
    /// Uses the same branch as the out button but sends abandon without a confirmation popup.
    /// </summary>
    public void DungeonExit()
    {
        if (m_bIsFinish == true)
            TournamentArenaFinalExitEvent();
        else
            TournamentArenaFinalAbandonEvent();
    }

    private void AdaptToCombatTime()
    {
        InGameController.Inst.OnPlayerKillUser += UpdateDungeonKillCount;

        m_trnfInfo.gameObject.SetActive(true);
        m_trnfScore.Find("Value").GetComponent<Text>().text = "0";
        m_trnfBuff.gameObject.SetActive(false);

        m_startTime = Config.instance.GameConfig.GetCurrentServerTime();
        // The end time is now plus LimitTime, so the remaining time is about LimitTime; e.g. 300 s
        // fills the placeholders with "05" and "00".
        m_endTime = m_startTime.AddSeconds(Config.instance.TournamentArenaFinal.LimitTime);
        double dRemainedTime = (m_endTime - Config.instance.GameConfig.GetCurrentServerTime()).TotalSeconds;
        m_trnfTime.Find("ImageClock/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_039"], TimeSpan.FromSeconds(dRemainedTime).Minutes.ToString("00"), TimeSpan.FromSeconds(dRemainedTime).Seconds.ToString("00"));

        // Starts the combat countdown toward the new end time; the result handlers stop it.
        StartCoroutine(m_dungeonUI.ITimeLimit(m_endTime, -1, true));
    }
}
