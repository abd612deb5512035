/*
 * Drives the in-dungeon UI of the gold dungeon, from setup through the result screen to leaving.
 * Awake caches child transforms, sets labels and wires the buff button. AdaptDisplay builds the
 * wave counter, the exit button and the first clock text. DungeonStart starts the time limit once
 * per setup, and the clear and fail handlers replace it with result timers. m_bIsFinish, set only
 * by those handlers, decides whether leaving raises the exit action or the abandon action.
 * LoadControllerEvent must attach both actions before any leave path runs. All limits come from
 * the first GoldDungeonList entry.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ClientCommon;
using ClientCommon.ServerEventBody;
using ClientCommon.PacketData;
using ClientCommon.CommandBody;


public class GoldDungeonUIControl : MonoBehaviour, IDungeonUI, IDungeonWaveCount, IDungeonStart, IDungeonAbandon, IDungeonScore, iDungeonExit
{
    private DungeonUI m_dungeonUI;

    private Transform m_trnfResult;
    private Transform m_trnfTime;
    private Transform m_trnfBuff;
    private Transform m_trnfInfo;
    private Transform m_trnfWaveCount;

    /// <summary>
    /// Set by AdaptDisplay and cleared by DungeonStart, so the time-limit coroutine starts only
    /// once after each setup.
    /// </summary>
    private bool m_bFirstWave = false;

    /// <summary>
    /// True after clear or fail. From then on, leaving sends exit instead of abandon.
    /// </summary>
    private bool m_bIsFinish;

    /// <summary>
    /// Reused: first for the play time limit, then, after a clear, for the reward period.
    /// </summary>
    private  DateTime m_startTime;
    private DateTime m_endTime;

    /// <summary>
    /// Multicast actions filled by LoadControllerEvent with +=. Invoking one before it is loaded
    /// throws NullReferenceException, and loading twice sends each event twice.
    /// </summary>
    public Action GoldDungeonExitEvent;

    public Action GoldDungeonAbandonEvent;



    private void Awake()
    {
        // Transforms are cached before the string and button setup, because both read the cached
        // fields.
        m_dungeonUI = GetComponent<DungeonUI>();

        InitTransform();

        InitString();

        InitButton();
    }

    private void InitTransform()
    {
        m_trnfResult = transform.Find("PanelResult");
        Transform backGround = transform.Find("PanelBackground");
        m_trnfTime = backGround.Find("ImageTimeBg");
        m_trnfBuff = backGround.Find("ButtonBuff");
        m_trnfInfo = backGround.Find("ImageInfoBg");
    }

    private void InitString()
    {
        m_trnfTime.Find("ButtonOut/Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_001"];
        m_trnfBuff.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_002"];
    }

    private void InitButton()
    {
        // Old listeners are removed first so that repeated setup leaves a single handler.
        m_trnfBuff.GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfBuff.GetComponent<Button>().onClick.AddListener(() =>
        {
            m_dungeonUI.OpenBuffPopup();
        });
    }

    public void AdaptDisplay()
    {
        m_trnfInfo.Find("TitleTextList/TextTitle").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_049"];
        m_trnfWaveCount = m_dungeonUI.CreateTextInfo(m_dungeonUI.GetInDungeonObject("TextInfo0"), m_trnfInfo.Find("ImageBg"));
        m_trnfWaveCount.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_027"];

        m_bFirstWave = true;

        // The exit button always reflects m_bIsFinish at click time. After the finish, drop items
        // trigger a confirm alert and exit; without them it exits at once. Before the finish, an
        // alert always comes first, and its text depends on drop items; confirming abandons.
        m_trnfTime.Find("ButtonOut").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfTime.Find("ButtonOut").GetComponent<Button>().onClick.AddListener(() =>
        {
            if(m_bIsFinish)
            {
                if(GoldDungeonController.Inst.IsExistDropItem())
                {
                    m_dungeonUI.OpenAlertPopup(Config.instance.Dic["A28_TXT_172"], GoldDungeonExitEvent);
                }
                else
                {
                    GoldDungeonExitEvent();
                }
            }
            else
            {
                if (GoldDungeonController.Inst.IsExistDropItem())
                {
                    m_dungeonUI.OpenAlertPopup(Config.instance.Dic["A28_TXT_172"], GoldDungeonAbandonEvent);
                }
                else
                {
                    m_dungeonUI.OpenAlertPopup(Config.instance.Dic["A28_TXT_086"], GoldDungeonAbandonEvent);
                }
                
            }
        });

        m_trnfBuff.gameObject.SetActive(true);

        // The counter starts at 0 out of the configured WaveCount.
        UpdateDungeonWaveCount(0);

        m_startTime = Config.instance.GameConfig.GetCurrentServerTime();
        // The end time is now plus LimitTime, so the first display shows the full limit. For
        // example, 600 s shows minutes 10 and seconds 00. TimeSpan.Minutes drops whole hours, so
        // 3700 s would show 01:40.
        m_endTime = m_startTime.AddSeconds(Config.instance.GoldDungeonList[0].LimitTime);

        TimeSpan remainTime = m_endTime - Config.instance.GameConfig.GetCurrentServerTime();

        m_trnfTime.Find("ImageClock/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_039"], remainTime.Minutes.ToString("00"), remainTime.Seconds.ToString("00"));

        // The pre-start countdown runs for StartDelayTime.
        StartCoroutine(m_dungeonUI.ICountDown(Config.instance.GoldDungeonList[0].StartDelayTime));
    }


    public void DisplayDungeonClear(object eventBody)
    {
        SEBGoldDungeonClearEventBody body;

        // Bodies of another type are only printed, leaving m_bIsFinish and the running timers
        // unchanged.
        if (eventBody is SEBGoldDungeonClearEventBody)
        {
            body = (SEBGoldDungeonClearEventBody)eventBody;
        }
        else
        {
            print("EventBody is Not Gold DungeonClear EventBody");
            return;
        }
        ((InGame)InGameController.Inst.ControlledView).PlayBGM("BGM_A_DungeonClear", false);

        m_dungeonUI.InitResultDisplay();

        // Stopping all coroutines ends the play time limit before the finish flag is set and the
        // result timers start.
        StopAllCoroutines();
        m_bIsFinish = true;

        m_dungeonUI.CreateObject(m_trnfResult, "DisplayBossWin");

        Transform background = m_trnfResult.Find("DisplayBossWin/PopupBackground");

        background.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_021"];


        background.Find("Button/Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_009"];

        background.Find("ItemList").gameObject.SetActive(false);

        // The close handler is added and then invoked at once below, so the win popup is dismissed
        // right away while both timers keep running.
        background.Find("Button").GetComponent<Button>().onClick.AddListener(() =>
        {
            m_dungeonUI.DestroyResultPopup();
        });

        m_startTime = Config.instance.GameConfig.GetCurrentServerTime();
        // The reward period restarts from the current server time for RewardDuration seconds.
        m_endTime = m_startTime.AddSeconds(Config.instance.GoldDungeonList[0].RewardDuration);

        StartCoroutine(m_dungeonUI.ITimeLimit(m_endTime, -3, false));

        // The boss exit count is fixed at 30 seconds rather than read from config.
        int bossExitTime = 30;
        DateTime bossExitEndTime = Config.instance.GameConfig.GetCurrentServerTime().AddSeconds(bossExitTime);

        StartCoroutine(m_dungeonUI.ITimeBossExitCount(bossExitEndTime));

        background.Find("Button").GetComponent<Button>().onClick.Invoke();
    }


    public void DisplayDungeonFail(object eventBody)
    {
        ((InGame)InGameController.Inst.ControlledView).PlayBGM("BGM_A_DungeonFail", false);

        m_dungeonUI.InitResultDisplay();

        StopAllCoroutines();
        m_bIsFinish = true;

        m_dungeonUI.CreateObject(m_trnfResult, "DisplayDungeonLose");

        Transform background = m_trnfResult.Find("DisplayDungeonLose/PopupBackground");

        background.Find("TextTitle").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_040"];
        background.Find("Button/Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_005"];

        // Clicking stops every timer, including the automatic exit count, then sends exit, since
        // m_bIsFinish is already true.
        background.Find("Button").GetComponent<Button>().onClick.RemoveAllListeners();
        background.Find("Button").GetComponent<Button>().onClick.AddListener(() =>
        {
            StopAllCoroutines();
            GoldDungeonExitEvent();
        });

        // The automatic exit happens after one sixth of RewardDuration, truncated to whole
        // seconds. For example, 100 gives 16 s.
        int loseExitTime = (int)(Config.instance.GoldDungeonList[0].RewardDuration / 6);
        DateTime loseExit = Config.instance.GameConfig.GetCurrentServerTime().AddSeconds(loseExitTime);

        StartCoroutine(m_dungeonUI.ITimeDungeonLoseExitCount(loseExit, GoldDungeonExitEvent));
    }

    public void UpdateDungeonAbandon(object responseBody)
    {
    }

    public void UpdateDungeonWaveCount(int nWaveCount)
    {
        // Shows the current wave against the configured total.
        m_trnfWaveCount.Find("Value").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_028"], nWaveCount, Config.instance.GoldDungeonList[0].WaveCount);
    }

    public void DungeonStart()
    {
        // Only the first call after AdaptDisplay does anything; later calls, or calls before
        // setup, return here.
        if (!m_bFirstWave)
            return;

        Transform imageCountBg = transform.Find("PanelBackground/ImageCountBg");

        if (imageCountBg == null)
            return;

        // Every count image except the first child is hidden.
        for (int i = 1; i < imageCountBg.childCount; ++i)
        {
            imageCountBg.GetChild(i).gameObject.SetActive(false);
        }


        m_startTime = Config.instance.GameConfig.GetCurrentServerTime();
        // The limit restarts from now, so time spent in the pre-start countdown does not count.
        m_endTime = m_startTime.AddSeconds(Config.instance.GoldDungeonList[0].LimitTime);
        StartCoroutine(m_dungeonUI.ITimeLimit(m_endTime, 0, true));

        m_bFirstWave = false;
    }

    public void UpdateDungeonScore(int nScore)
    {
    }

    public void LoadControllerEvent()
    {
        GoldDungeonExitEvent += GoldDungeonController.Inst.SendGoldDungeonExitEvent;
        GoldDungeonAbandonEvent += GoldDungeonController.Inst.SendGoldDungeonAbandonEvent;
    }

    public void AbandonDungeon()
    {
        GoldDungeonAbandonEvent();
    }

    public void DungeonExit()
    {
        // Unlike the exit button, this path asks for no confirmation.
        if(m_bIsFinish)
        {
            GoldDungeonExitEvent();
        }
        else
        {
            GoldDungeonAbandonEvent();
        }
    }
}
