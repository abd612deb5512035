/*
 * Runs the HUD and the clear screen for the abyss tower mode. Awake caches the DungeonUI on the
 * same object and looks up the child panels. AdaptDisplay then sets the floor title, the monster
 * counter, the exit button and a start countdown. DungeonStart later shows the info panel and
 * starts DungeonUI's time-limit coroutine. UpdateDungeonMonsterCount writes into the counter that
 * AdaptDisplay created, and DisplayDungeonClear stops the running coroutines and builds the reward
 * panel. The exit button and DungeonExit both invoke AbyssTowerExitEvent, so LoadControllerEvent
 * has to subscribe it before either can fire.
 */
using UnityEngine;
using ClientCommon;
using ClientCommon.PacketData;
using ClientCommon.ServerEventBody;
using System;
using UnityEngine.UI;

public class AbyssTowerUIControl : MonoBehaviour, IDungeonUI, IDungeonStart, IDungeonMonsterCount, iDungeonExit
{
    DungeonUI m_dungeonUI;

    Transform m_trnfResult;
    Transform m_trnfTime;
    Transform m_trnfBuff;
    Transform m_trnfInfo;
    Transform m_trnfMonsterCount;

    bool m_bIsFinish = false;
    bool m_bIsDelay = true;

    void Awake()
    {
        m_dungeonUI = transform.GetComponent<DungeonUI>();

        // Order matters here: InitString and InitButton read the transforms that InitTransform
        // looks up.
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
        m_trnfBuff.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_002"];
    }

    void InitButton()
    {
        m_trnfBuff.GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfBuff.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            m_dungeonUI.OpenBuffPopup();
        });
    }

    public void AdaptDisplay()
    {
        // Config Transform
        m_trnfInfo.Find("TitleTextList/TextTitle").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_003"], Config.instance.SelectedPlayCharacter.AbyssTowerFloor+1);
        // The title shows the stored floor plus one, so a stored AbyssTowerFloor of 0 reads as
        // floor 1. The info panel stays hidden until DungeonStart shows it.
        m_trnfInfo.gameObject.SetActive(false);

        // 약속된 트랜스폼 = 트랜스폼 이름
        m_trnfMonsterCount = m_dungeonUI.CreateTextInfo(m_dungeonUI.GetInDungeonObject("TextInfo0"), m_trnfInfo.Find("ImageBg"));
        // The counter that CreateTextInfo builds from TextInfo0 under ImageBg is kept in
        // m_trnfMonsterCount. UpdateDungeonMonsterCount writes into its Value child, so
        // AdaptDisplay has to run before the first count update.
        m_trnfMonsterCount.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_029"];

        // Listeners are cleared before one is added, so calling AdaptDisplay again does not stack
        // exit handlers.
        m_trnfTime.Find("ButtonOut").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfTime.Find("ButtonOut").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            AbyssTowerExitEvent();
        });

        // config time With Remain Time
        m_trnfBuff.gameObject.SetActive(true);
        // 서버에서 온 StartTime에 Limit Time을 더하기 
        m_startTime = Config.instance.GameConfig.GetCurrentServerTime();
        // The end time is the current server time plus LimitTime seconds. DungeonStart computes it
        // again when play actually begins.
        m_endTime = m_startTime.AddSeconds(Config.instance.AbyssTower.LimitTime);
        double RemainTime = (m_endTime - Config.instance.GameConfig.GetCurrentServerTime()).TotalSeconds;

        // Only the minute and second parts of the span are shown: 300 s reads as 05 and 00, while
        // 3700 s reads as 01 and 40 because the hour is dropped.
        m_trnfTime.Find("ImageClock/Text").GetComponent<Text>().text
            = string.Format(Config.instance.Dic["A28_TXT_039"], TimeSpan.FromSeconds(RemainTime).Minutes.ToString("00"), TimeSpan.FromSeconds(RemainTime).Seconds.ToString("00"));

        // Only the start countdown runs here; the time-limit coroutine is started by DungeonStart.
        StartCoroutine(m_dungeonUI.ICountDown(Config.instance.AbyssTower.StartDelayTime));
    }

    public void DisplayDungeonClear(object eventBody)
    {
        // Any other body type is logged and the clear screen is not built.
        if (eventBody is SEBAbyssTowerClearEventBody)
        {
            SEBAbyssTowerClearEventBody body = (SEBAbyssTowerClearEventBody)eventBody;
        }
        else
        {
            print("EventBody is not AbyssTower Clear EventBody");
            return;
        }

        // DungeonClear Stage Music
        ((InGame)InGameController.Inst.ControlledView).PlayBGM("BGM_A_DungeonClear", false);

        m_dungeonUI.InitResultDisplay();
        // Stopping all coroutines ends the time-limit countdown from DungeonStart before the
        // result panel is built.
        StopAllCoroutines();
        m_bIsFinish = true;
        m_dungeonUI.CreateObject(m_trnfResult, "DisplayTowerClear");
        Transform trnfResultDisplay = m_trnfResult.Find("DisplayTowerClear");

        // Config Text
        trnfResultDisplay.Find("ImageVictory/TextVictory").GetComponent<Text>().text = Config.instance.Dic["A09_TXT_079"];
        trnfResultDisplay.Find("TextGold").GetComponent<Text>().text = Config.instance.Dic["A09_TXT_080"];
        trnfResultDisplay.Find("TextStarEssense").GetComponent<Text>().text = Config.instance.Dic["A09_TXT_081"];
        trnfResultDisplay.Find("ButtonClose/Text").GetComponent<Text>().text = Config.instance.Dic["A09_BTN_039"];

        // Rewards come from the floor entry whose Floor equals the stored AbyssTowerFloor, which
        // is the same value the title shows plus one.
        AbyssTowerFloor abyssTowerFloor = Config.instance.AbyssTower.AbyssTowerFloorList.Find(ATF => ATF.Floor == Config.instance.SelectedPlayCharacter.AbyssTowerFloor);
        // Config Reward Display
        trnfResultDisplay.Find("TextGold/TextValue").GetComponent<Text>().text = abyssTowerFloor.ClearOwnGold.ToString("#,###,##0");
        trnfResultDisplay.Find("TextStarEssense/TextValue").GetComponent<Text>().text = abyssTowerFloor.ClearStarEssense.ToString("#,###,##0");
        // With no clear item, the whole item slot is hidden rather than left empty.
        if (abyssTowerFloor.ClearItemCount > 0)
        {
            trnfResultDisplay.Find("Reward/ImageItemBg0/ImageItem").GetComponent<Image>().sprite
                = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + abyssTowerFloor.ClearItemId);
            trnfResultDisplay.Find("Reward/ImageItemBg0/TextCount").GetComponent<Text>().text = string.Format(Config.instance.Dic["A09_TXT_082"], abyssTowerFloor.ClearItemCount.ToString());

            trnfResultDisplay.Find("Reward/ImageItemBg0/ImageItem").gameObject.SetActive(true);
            trnfResultDisplay.Find("Reward/ImageItemBg0/TextCount").gameObject.SetActive(true);
        }
        else
        {
            trnfResultDisplay.Find("Reward/ImageItemBg0").gameObject.SetActive(false);
        }

        trnfResultDisplay.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfResultDisplay.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            m_trnfResult.gameObject.SetActive(false);
        });

        m_trnfInfo.Find("ImageBg/ButtonNext/Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_003"];
        m_trnfInfo.Find("ImageBg/ButtonNext").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfInfo.Find("ImageBg/ButtonNext").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            // The next button refuses when the stored floor is at or past the number of listed
            // floors. For example, with 50 floors listed and an AbyssTowerFloor of 50, it shows a
            // toast instead of starting a new challenge.
            if (Config.instance.SelectedPlayCharacter.AbyssTowerFloor >= Config.instance.AbyssTower.AbyssTowerFloorList.Count)
                m_dungeonUI.ToastingEventTrigger(Config.instance.Dic["A09_TXT_090"]);
            else
                m_dungeonUI.AbyssTowerChallenge();
        });

        // UI Changer
        m_trnfMonsterCount.gameObject.SetActive(false);
        m_trnfInfo.Find("ImageBg/ButtonNext").gameObject.SetActive(true);
    }

    public void DisplayDungeonFail(object eventBody) { }

    public void UpdateDungeonAbandon(object responseBody) { }

    // Controller에게 등록 대리자를 추가시키고 UI는 Controller의 등록 대리자를 호출한다.
    // 등록 대리자에 함수가 없다면 대리자이기 때문에 Null 참조 에러 발생.
    public void LoadControllerEvent()
    {
        // Both the exit button wired in AdaptDisplay and DungeonExit invoke this delegate, so this
        // call has to come before either can fire.
        AbyssTowerExitEvent += AbyssTowerController.Inst.SendAbyssTowerExit;
    }
    #region interface
    public void DungeonStart()
    {
        // Children from index 1 on are hidden, which leaves the first child of ImageCountBg
        // visible.
        Transform trnfCountBg = transform.Find("PanelBackground/ImageCountBg");
        for (int i = 1; i < trnfCountBg.childCount; i++)
        {
            trnfCountBg.GetChild(i).gameObject.SetActive(false);
        }

        m_trnfInfo.gameObject.SetActive(true);
        // 서버에서 온 StartTime에 Limit Time을 더하기 
        m_startTime = Config.instance.GameConfig.GetCurrentServerTime();
        // The limit is timed from now rather than from the value AdaptDisplay stored, so the start
        // delay is not counted against it.
        m_endTime = m_startTime.AddSeconds(Config.instance.AbyssTower.LimitTime);
        StartCoroutine(m_dungeonUI.ITimeLimit(m_endTime));
    }

    public void UpdateDungeonMonsterCount(int nMonsterCount)
    {
        m_trnfMonsterCount.Find("Value").GetComponent<Text>().text = nMonsterCount.ToString();
    }
    #endregion

    #region DungeonExit
    private DateTime m_startTime;
    private DateTime m_endTime;
    public Action AbyssTowerExitEvent;
    public void DungeonExit()
    {
        AbyssTowerExitEvent();
    }
    #endregion
}
