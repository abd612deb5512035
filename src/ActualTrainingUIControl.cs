/*
 * Runs the HUD for the actual training mode, which has a countdown but no clear, fail or abandon
 * display. Awake caches DungeonUI and the child panels. AdaptDisplay hides the info and buff
 * panels, wires the exit button and starts a time-limit coroutine from ActualTraining.RemainTime.
 * When new time data arrives, UpdateRemainDungeonTime restarts that countdown. The exit button and
 * DungeonExit both call ActualTrainingExitEvent, which LoadControllerEvent subscribes.
 */
using UnityEngine;
using ClientCommon;
using ClientCommon.PacketData;
using System;
using UnityEngine.UI;

public class ActualTrainingUIControl : MonoBehaviour, IDungeonUI, IDungeonTime, iDungeonExit
{
    DungeonUI m_dungeonUI;

    Transform m_trnfResult;
    Transform m_trnfTime;
    Transform m_trnfBuff;
    Transform m_trnfInfo;

    bool m_bIsFinish = false;

    void Awake()
    {
        m_dungeonUI = transform.GetComponent<DungeonUI>();

        InitTransform();
        InitString();
        InitButton();
    }

    void InitTransform()
    {
        m_trnfResult = transform.Find("PanelResult");

        Transform panelBackground = transform.Find("PanelBackground");
        m_trnfTime = panelBackground.Find("ImageTimeBg");
        m_trnfBuff = panelBackground.Find("ButtonBuff");
        m_trnfInfo = panelBackground.Find("ImageInfoBg");
    }

    void InitString()
    {
        m_trnfTime.Find("ButtonOut/Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_001"];
    }

    void InitButton()
    {
        // The buff button gets its handler here even though AdaptDisplay hides the button.
        m_trnfBuff.GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfBuff.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            m_dungeonUI.OpenBuffPopup();
        });
    }

    public void AdaptDisplay()
    {
        m_trnfInfo.gameObject.SetActive(false);

        m_trnfTime.Find("ButtonOut").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfTime.Find("ButtonOut").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            ActualTrainingExitEvent();
        });

        // config time With Remain Time
        m_trnfBuff.gameObject.SetActive(false);
        // 서버에서 온 StartTime에 Limit Time을 더하기 
        m_startTime = Config.instance.GameConfig.GetCurrentServerTime();
        // The end time is now plus the remaining seconds held in ActualTraining; for example, 90 s
        // gives a label of 01 and 30.
        m_endTime = m_startTime.AddSeconds(Config.instance.ActualTraining.RemainTime);
        double RemainTime = (m_endTime - Config.instance.GameConfig.GetCurrentServerTime()).TotalSeconds;

        m_trnfTime.Find("ImageClock/Text").GetComponent<Text>().text
            = string.Format(Config.instance.Dic["A28_TXT_039"], TimeSpan.FromSeconds(RemainTime).Minutes.ToString("00"), TimeSpan.FromSeconds(RemainTime).Seconds.ToString("00"));

        // The timer is started with the extra arguments 0 and false, unlike the single-argument
        // call in the abyss tower HUD.
        StartCoroutine(m_dungeonUI.ITimeLimit(m_endTime, 0, false));
    }

    public void DisplayDungeonClear(object eventBody) { }

    public void DisplayDungeonFail(object eventBody) { }

    public void UpdateDungeonAbandon(object responseBody) { }

    // Controller에게 등록 대리자를 추가시키고 UI는 Controller의 등록 대리자를 호출한다.
    // 등록 대리자에 함수가 없다면 대리자이기 때문에 Null 참조 에러 발생.
    public void LoadControllerEvent()
    {
        ActualTrainingExitEvent += ActualTrainingController.Inst.SendActualTrainingExit;
    }

    #region IDungeonTime
    public void UpdateRemainDungeonTime(float remainTime, int turn, DateTime date)
    {
        // The old countdown is stopped first, so it does not keep running beside the new one.
        StopAllCoroutines();
        // The previous remaining time and turn are saved into the OfLastDate fields before they
        // are overwritten, so this order has to stay.
        Config.instance.ActualTraining.RemainingTimeOfLastDate = Config.instance.ActualTraining.RemainTime;
        Config.instance.ActualTraining.ActualTrainingTurnOfLastDate = Config.instance.ActualTraining.ActualTrainingTurn;

        Config.instance.ActualTraining.Date = date;
        // SetRemainTime feeds the RemainTime that is read back just below to build the new end
        // time.
        Config.instance.ActualTraining.SetRemainTime(remainTime);
        Config.instance.ActualTraining.ActualTrainingTurn = turn;

        m_startTime = Config.instance.GameConfig.GetCurrentServerTime();
        m_endTime = m_startTime.AddSeconds(Config.instance.ActualTraining.RemainTime);
        double RemainTime = (m_endTime - Config.instance.GameConfig.GetCurrentServerTime()).TotalSeconds;
        m_trnfTime.Find("ImageClock/Text").GetComponent<Text>().text
            = string.Format(Config.instance.Dic["A28_TXT_039"], TimeSpan.FromSeconds(RemainTime).Minutes.ToString("00"), TimeSpan.FromSeconds(RemainTime).Seconds.ToString("00"));

        StartCoroutine(m_dungeonUI.ITimeLimit(m_endTime, 0, false));
    }
    #endregion

    #region DungeonExit
    private DateTime m_startTime;
    private DateTime m_endTime;
    public Action ActualTrainingExitEvent;
    public void DungeonExit()
    {
        ActualTrainingExitEvent();
    }
    #endregion
}
