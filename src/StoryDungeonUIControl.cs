/*
 * Drives the story dungeon's in-game HUD and its clear and fail result screens, handing most
 * widget work to the DungeonUI component on the same GameObject. Awake caches child transforms,
 * sets labels and wires the buff button. AdaptDisplay then builds the info row, the exit button
 * and the countdown, so it must run before UpdateDungeonState or DisplayDungeonClear, which both
 * write to that row. Server clear or fail bodies become result popups and set m_bIsFinish, which
 * decides whether leaving sends the exit event or the abandon event. Both events are null until
 * LoadControllerEvent subscribes them, and invoking them earlier throws a NullReferenceException.
 */
using ClientCommon.ServerEventBody;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class StoryDungeonUIControl : MonoBehaviour, IDungeonUI, IDungeonStateChange, IDungeonAbandon, IDungeonTutorial, iDungeonExit
{

    /// <summary>
    /// Shared DungeonUI on this GameObject; it owns the popups, timers, pick count and card-open
    /// state used below.
    /// </summary>
    private DungeonUI m_dungeonUI;

    private Transform m_trnfResult;
    private Transform m_trnfTime;
    private Transform m_trnfBuff;
    private Transform m_trnfInfo;
    /// <summary>
    /// Info row cloned in AdaptDisplay; it stays null until then, so state and clear updates must
    /// come after it.
    /// </summary>
    private Transform m_trnfDungeonInfo;

    /// <summary>
    /// False until a clear or fail screen is shown; the exit button and DungeonExit read it to
    /// choose exit over abandon.
    /// </summary>
    private bool m_bIsFinish;

    /// <summary>
    /// Set in AdaptDisplay to the dungeon time limit, and set again when the clear popup is closed,
    /// to the reward duration.
    /// </summary>
    private DateTime m_startTime;
    private DateTime m_endTime;

    /// <summary>
    /// Handle to the running reward countdown, kept so that a later paid pick can stop it and start
    /// a fresh one.
    /// </summary>
    private Coroutine _rewardCoroutine;

    /// <summary>
    /// True only while the character's main quest id is 69 and that quest's objective is not yet
    /// completed.
    /// </summary>
    private bool m_bQuestTraining
    {
        get
        {
            if(Config.instance.SelectedPlayCharacter.MainQuestId == 69)
            {
                if(Config.instance.SelectedPlayCharacter.MainQuest.ObjectiveCompleted)
                {
                    return false;
                }
                return true;
            }
            return false;
        }
    }
    public enum StoryDungeonState
    {
        OnGoing = 0,
        AppearBoss = 1,
        Clear = 2,
    }

    /// <summary>
    /// Multicast delegates filled by LoadControllerEvent; each call to it adds another subscriber,
    /// so a second call would send each event twice.
    /// </summary>
    public Action StoryDungeonExitEvent;
    public Action StoryDungeonAbandonEvent;

    /// <summary>
    /// InitTransform must run first, because InitString and InitButton read the transforms it
    /// caches.
    /// </summary>
    void Awake()
    {
        m_dungeonUI = transform.GetComponent<DungeonUI>();
        InitTransform();
        InitString();
        InitButton();
    }

    /// <summary>
    /// Transform.Find returns null for a missing child, so a missing PanelBackground makes the next
    /// three lookups throw.
    /// </summary>
    void InitTransform()
    {
        m_trnfResult = transform.Find("PanelResult");
        Transform trnfBackground = transform.Find("PanelBackground");
        m_trnfTime = trnfBackground.Find("ImageTimeBg");
        m_trnfBuff = trnfBackground.Find("ButtonBuff");
        m_trnfInfo = trnfBackground.Find("ImageInfoBg");
    }

    void InitString()
    {
        m_trnfTime.Find("ButtonOut/Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_001"];
        m_trnfBuff.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_002"];
    }

    void InitButton()
    {
        // Clearing runtime listeners first keeps a repeated init from stacking duplicate buff
        // handlers.
        m_trnfBuff.GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfBuff.GetComponent<Button>().onClick.AddListener(() =>
        {
            m_dungeonUI.OpenBuffPopup();
        });
    }

    public void AdaptDisplay()
    {
        m_trnfInfo.Find("TitleTextList/TextTitle").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_049"];
        // The cloned row is parented under ImageBg and kept, so UpdateDungeonState and the clear
        // screen can rewrite its Text.
        m_trnfDungeonInfo = m_dungeonUI.CreateTextInfo(m_dungeonUI.GetInDungeonObject("TextInfo0"), m_trnfInfo.Find("ImageBg"));
        m_trnfDungeonInfo.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_018"];

        // Only the Text column is used in this dungeon, so the value column is hidden.
        m_trnfDungeonInfo.Find("Value").gameObject.SetActive(false);

        m_trnfTime.Find("ButtonOut").GetComponent<Button>().onClick.RemoveAllListeners();
        // After finishing, the button exits, and it confirms with A28_TXT_172 first only when
        // dropped items remain. Before finishing, it always confirms, using the drop-item message
        // or A28_TXT_086, and the confirmation then sends abandon.
        m_trnfTime.Find("ButtonOut").GetComponent<Button>().onClick.AddListener(() =>
        {
            if (m_bIsFinish)
            {
                if (DungeonController.Inst.IsExistDropItem())
                    m_dungeonUI.OpenAlertPopup(Config.instance.Dic["A28_TXT_172"], StoryDungeonExitEvent);
                else
                    StoryDungeonExitEvent();

            }
            else
            {
                if (DungeonController.Inst.IsExistDropItem())
                    m_dungeonUI.OpenAlertPopup(Config.instance.Dic["A28_TXT_172"], StoryDungeonAbandonEvent);
                else
                    m_dungeonUI.OpenAlertPopup(Config.instance.Dic["A28_TXT_086"], StoryDungeonAbandonEvent);
            }
        });

        m_trnfBuff.gameObject.SetActive(true);

        m_startTime = Config.instance.GameConfig.GetCurrentServerTime();
        m_endTime = m_startTime.AddSeconds(Config.instance.GameConfig.StoryDungeonLimitTime);
        // The server time is read again for ts, so ts is just under the configured limit; a limit
        // of 600 s passes roughly "10" and "00" to the format.
        TimeSpan ts = (TimeSpan)(m_endTime - Config.instance.GameConfig.GetCurrentServerTime());

        m_trnfTime.Find("ImageClock/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_039"], ts.Minutes.ToString("00"), ts.Seconds.ToString("00"));
        StartCoroutine(m_dungeonUI.ITimeLimit(m_endTime, 0, true));

    }

    /// <summary>
    /// Casts the body, builds one reward entry per pick entry, fills the win popup and its four
    /// card slots, wires the pick and close buttons, and sets the retry button from the remaining
    /// entry count.
    /// </summary>
    public void DisplayDungeonClear(object eventBody)
    {
        SEBStoryDungeonClearEventBody body;

        // Recorded before the type check, so the success id is stored even when the body turns out
        // to be the wrong type.
        Config.instance.SelectedPlayCharacter.SucceededStoryDungeonId = Config.instance.SelectedPlayCharacter.StoryDungeonId;

        if (eventBody is SEBStoryDungeonClearEventBody)
            body = (SEBStoryDungeonClearEventBody)eventBody;
        else
        {
            print("EventBody is not DungeonClear EventBody");
            return;
        }

        List<object> items = new List<object>();
        // Each round of card picking gets a 30-second window, which restarts on every paid pick
        // after the first.
        int nRewardLimitTime = 30;
        DateTime RewardEndTime = Config.instance.GameConfig.GetCurrentServerTime().AddSeconds(nRewardLimitTime);

        // Type 1 entries become HeroGear built from rewardGear; any other type is looked up in
        // ItemList by itemId.
        for (int i = 0; i < body.pickEntries.Length; i++)
        {
            object item;
            if (body.pickEntries[i].type == 1)
            {
                item = new HeroGear(body.pickEntries[i].rewardGear);
            }
            else
            {
                Item goods = Config.instance.ItemList.Find(match => match.ItemId == body.pickEntries[i].itemId);
                item = goods;
            }
            // An id missing from ItemList is kept as null, so items stays aligned with
            // pickEntries, whose 1-based pick index the card reveal reads items by.
            items.Add(item);
        }

        ((InGame)InGameController.Inst.ControlledView).PlayBGM("BGM_A_DungeonClear");

        m_dungeonUI.InitResultDisplay();

        // Stops the dungeon countdown and every other coroutine started from this component before
        // the result timers start.
        StopAllCoroutines();
        m_bIsFinish = true;
        m_dungeonUI.CreateObject(m_trnfResult, "NewDisplayDungeonWin");

        Transform trnfDungeonWin = m_trnfResult.Find("NewDisplayDungeonWin/PopupBackground");

        trnfDungeonWin.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_021"];
        trnfDungeonWin.Find("ClearInfo/ClearTime/Text0").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_022"];
        trnfDungeonWin.Find("ClearInfo/ClearTime/Text1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_101"], TimeSpan.FromSeconds(body.playTime).Minutes.ToString("00"), TimeSpan.FromSeconds(body.playTime).Seconds.ToString("00"));
        trnfDungeonWin.Find("ClearInfo/ImageResBg/Toggles/Toggle0/TextTitle").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_025"];
        trnfDungeonWin.Find("ClearInfo/ImageResBg/Toggles/Toggle1/TextTitle").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_026"];
        trnfDungeonWin.Find("ClearInfo/ImageResBg/Toggles/Toggle0/TextValue").GetComponent<Text>().text = body.rewardExp.ToString("n0");
        trnfDungeonWin.Find("ClearInfo/ImageResBg/Toggles/Toggle1/TextValue").GetComponent<Text>().text = body.rewardOwnGold.ToString("n0");
        trnfDungeonWin.Find("Random/Text1").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_035"];
        trnfDungeonWin.Find("TimeLeft/Text0").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_034"];

        trnfDungeonWin.Find("ButtonPick/Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_012"];
        // The cost shown is needPickDia indexed by the current PickCount.
        trnfDungeonWin.Find("ButtonPick/TextBox/Text").GetComponent<Text>().text = m_dungeonUI.needPickDia[m_dungeonUI.PickCount].ToString();
        trnfDungeonWin.Find("ButtonPick").GetComponent<Button>().interactable = false;

        trnfDungeonWin.Find("ButtonPick").GetComponent<Button>().onClick.RemoveAllListeners();
        // A PickCount of 0 or less means the first paid pick, which checks Dia and reveals all
        // cards. A count of 4 or more only shows the limit toast. Counts from 1 to 3 check Dia,
        // reshuffle the cards and restart the 30-second timer.
        trnfDungeonWin.Find("ButtonPick").GetComponent<Button>().onClick.AddListener(() =>
        {
            if (m_dungeonUI.PickCount <= 0)
            {
                if (Config.instance.SelectedPlayCharacter.Dia < m_dungeonUI.needPickDia[m_dungeonUI.PickCount])
                {
                    m_dungeonUI.ToastingEventTrigger(Config.instance.Dic["A28_TXT_139"]);
                }
                else
                {
                    Transform trnfButtonPick = trnfDungeonWin.Find("ButtonPick");
                    if (trnfButtonPick != null)
                    {
                        Button buttonPick = trnfButtonPick.GetComponent<Button>();
                        if (buttonPick != null)
                        {
                            buttonPick.interactable = false;
                            m_dungeonUI.OpenRewardCardAll(items, DungeonType.StoryDungeon);
                        }
                    }
                }
            }
            else if (m_dungeonUI.PickCount >= 4)
            {
                m_dungeonUI.ToastingEventTrigger(Config.instance.Dic["A28_TXT_140"]);
            }
            else
            {
                if (Config.instance.SelectedPlayCharacter.Dia < m_dungeonUI.needPickDia[m_dungeonUI.PickCount])
                {
                    m_dungeonUI.ToastingEventTrigger(Config.instance.Dic["A28_TXT_139"]);
                }
                else
                {
                    trnfDungeonWin.Find("ButtonPick").GetComponent<Button>().interactable = false;
                    StartCoroutine(m_dungeonUI.ShuffleCards());
                    // Only one reward countdown may run, so the old one is stopped before
                    // RewardEndTime is pushed forward and a new one starts.
                    if (_rewardCoroutine != null) StopCoroutine(_rewardCoroutine);
                    RewardEndTime = Config.instance.GameConfig.GetCurrentServerTime().AddSeconds(nRewardLimitTime);
                    _rewardCoroutine = StartCoroutine(m_dungeonUI.ITimeDungeonReward(RewardEndTime));
                }
            }
        });

        trnfDungeonWin.Find("Button/Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_007"];
        // Closing the popup starts a new limit timer of StoryDungeonRewardDuration from the
        // current server time and opens the marble popup.
        trnfDungeonWin.Find("Button").GetComponent<Button>().onClick.AddListener(() =>
        {
            m_dungeonUI.DestroyResultPopup();
            m_startTime = Config.instance.GameConfig.GetCurrentServerTime();
            m_endTime = m_startTime.AddSeconds(Config.instance.GameConfig.StoryDungeonRewardDuration);
            StartCoroutine(m_dungeonUI.ITimeLimit(m_endTime, -3, false));

            ((InGame)InGameController.Inst.ControlledView).gameUI.OpenMarblePopup();
        });

        // The sprite name is built from the grade id, so grade 3 loads "ico_evaluation_03".
        trnfDungeonWin.Find("ImageRank").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_indungeon", "ico_evaluation_0" + body.clearGradeId);

        // The pool 0 to 3 is drawn without replacement, so each entry lands on a different toggle.
        // With two items, drawing index 2 puts item 0 on Toggle2 and leaves [0,1,3] for item 1.
        List<int> AddRandomNum = new List<int>();
        for (int i = 0; i < 4; i++)
            AddRandomNum.Add(i);
        for (int i = 0; i < 4; i++)
        {
            // At most four entries are shown; with fewer items, the unused slots keep their prefab
            // content.
            if (i >= items.Count)
                break;
            int nRandomNum = UnityEngine.Random.Range(0, AddRandomNum.Count);
            int nRandom = AddRandomNum[nRandomNum];
            AddRandomNum.RemoveAt(nRandomNum);

            Transform trnfSlot = trnfDungeonWin.Find("Toggles/Toggle" + nRandom + "/Toggle/ImageItem");
            // Reads items[i], which holds null for a goods entry missing from ItemList; the loop
            // stops once every pick entry has a slot.
            if (items[i] is HeroGear)
            {
                HeroGear gear = (items[i] as HeroGear);
                // Asset names come from ids, so gear id 105 at grade 3 loads "eqmt_105" and frame
                // "grd_03".
                trnfSlot.GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + gear.GearId); ;
                trnfSlot.Find("Text").GetComponent<Text>().text = (items[i] as HeroGear).ItemName;
                trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + (items[i] as HeroGear).Grade.ToString("00"));
                m_dungeonUI.AssembleItem(trnfSlot, gear);
            }
            else
            {
                Item goods = items[i] as Item;
                // The icon is loaded from itemId even when the lookup failed; the name and frame
                // are set only for a found Item.
                trnfSlot.GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + body.pickEntries[i].itemId);
                if (goods != null)
                {
                    trnfSlot.Find("Text").GetComponent<Text>().text = goods.Name;
                    trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + goods.Grade.ToString("00"));
                }
                m_dungeonUI.OffImageItemOption(trnfSlot);
                trnfSlot.Find("TextTier").gameObject.SetActive(false);
            }
            // Copying i gives each listener its own index, because a lambda in a for loop captures
            // the single shared loop variable.
            int nIndex = i;
            // Toggle i flips itself; the face it reveals is the server's pick (PickedIndex), not
            // the icon drawn into it before the shuffle.
            trnfDungeonWin.Find("Toggles/Toggle" + i + "/Toggle").GetComponent<Toggle>().onValueChanged.AddListener((value) =>
            {
                // Only the switch to on reacts; while a card is already open, a second reveal is
                // refused with a toast.
                if (value)
                {
                    if (!m_dungeonUI.m_bIsCardOpen)
                        m_dungeonUI.OpenRewardCard(nIndex, items, DungeonType.StoryDungeon);
                    else
                        m_dungeonUI.ToastingEventTrigger(Config.instance.Dic["A28_TXT_099"]);
                }
            });
        }

        StartCoroutine(m_dungeonUI.DisplayDungeonWinAnim());
        m_dungeonUI.OffAutoPlayToggleArrow();
        // The first reward countdown uses the RewardEndTime set before the slots were built; the
        // pick button may replace it later.
        _rewardCoroutine = StartCoroutine(m_dungeonUI.ITimeDungeonReward(RewardEndTime));

        // Finds the current dungeon through the character's continent; if either Find misses, it
        // returns null and the next member access throws.
        StoryDungeon storydungeon = Config.instance.ContinentList.Find((a) => a.ContinentId == Config.instance.SelectedPlayCharacter.ContinentId).StoryDungeonList.Find((a) => a.StoryDungeonId == Config.instance.SelectedPlayCharacter.StoryDungeonId);
        // Shows the play count against the allowed entries, such as 2 of 3.
        string textInfo = string.Format(Config.instance.Dic["A28_TXT_171"], storydungeon.PlayCount, Config.instance.GameConfig.StoryDungeonEnterCount);
        // Retry is offered only when entries remain and the difficulty level is not 0. In that
        // case the text stays white, the button is enabled and the dim overlay is hidden.
        if (storydungeon.PlayCount < Config.instance.GameConfig.StoryDungeonEnterCount && Config.instance.SelectedPlayCharacter.StoryDungeonDifficultyLevel != 0)
        {
            textInfo = "<color=#FFFFFFFF>" + textInfo + "</color>";
            m_trnfInfo.Find("ImageBg/ButtonNext2").GetComponent<Button>().onClick.RemoveAllListeners();
            m_trnfInfo.Find("ImageBg/ButtonNext2").GetComponent<Button>().onClick.AddListener(() =>
            {
                // Retrying with dropped items still on the ground asks for confirmation with
                // A28_TXT_174 first.
                if (DungeonController.Inst.IsExistDropItem())
                    m_dungeonUI.OpenAlertPopup(Config.instance.Dic["A28_TXT_174"], () =>
                    {
                        DungeonController.Inst.retryDungeon(storydungeon.SceneName);
                    });
                else
                    DungeonController.Inst.retryDungeon(storydungeon.SceneName);
            });
            m_trnfInfo.Find("ImageBg/ButtonNext2").GetComponent<Button>().enabled = true;
            m_trnfInfo.Find("ImageBg/Dim").gameObject.SetActive(false);
            m_trnfInfo.Find("ImageBg/ButtonNext2/ImageOutArrow").gameObject.SetActive(true);
        }
        else
        {
            // White at difficulty 0 and red when entries are used up; the button is disabled and
            // dimmed in both cases.
            if (Config.instance.SelectedPlayCharacter.StoryDungeonDifficultyLevel == 0)
                textInfo = "<color=#FFFFFFFF>" + textInfo + "</color>";
            else
                textInfo = "<color=#FF0000FF>" + textInfo + "</color>";
            m_trnfInfo.Find("ImageBg/ButtonNext2").GetComponent<Button>().enabled = false;
            m_trnfInfo.Find("ImageBg/Dim").gameObject.SetActive(true);
            m_trnfInfo.Find("ImageBg/ButtonNext2/ImageOutArrow").gameObject.SetActive(false);
        }
        m_trnfInfo.Find("ImageBg/ButtonNext2/Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_011"];
        m_trnfInfo.Find("ImageBg/ButtonNext2").gameObject.SetActive(true);
        // The row label becomes the A28_TXT_170 prefix followed by the coloured count.
        m_trnfDungeonInfo.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_170"] + textInfo;
    }


    /// <summary>
    /// Casts the body, shows the lose popup with its EXP and gold reward rows, and starts an
    /// automatic exit countdown.
    /// </summary>
    public void DisplayDungeonFail(object eventBody)
    {
        SEBStoryDungeonFailEventBody body;

        if (eventBody is SEBStoryDungeonFailEventBody)
            body = (SEBStoryDungeonFailEventBody)eventBody;
        else
        {
            print("EventBody is not DungeonFail EventBody");
            return;
        }
        ((InGame)InGameController.Inst.ControlledView).PlayBGM("BGM_A_DungeonFail");

        m_dungeonUI.InitResultDisplay();

        StopAllCoroutines();
        m_bIsFinish = true;
        m_dungeonUI.CreateObject(m_trnfResult, "DisplayDungeonLose");

        Transform trnfDungeonLose = m_trnfResult.Find("DisplayDungeonLose/PopupBackground");
        trnfDungeonLose.Find("TextTitle").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_079"];
        trnfDungeonLose.Find("Button/Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_005"];
        trnfDungeonLose.Find("Button").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfDungeonLose.Find("Button").GetComponent<Button>().onClick.AddListener(() =>
        {
            // The lose screen always sends exit, never abandon, because the run is already
            // finished.
            StoryDungeonExitEvent();
        });

        m_dungeonUI.CreateRewardText(DungeonUI.RewardType.EXP, body.rewardExp, m_trnfResult.Find("DisplayDungeonLose/PopupBackground/RewardList"));
        m_dungeonUI.CreateRewardText(DungeonUI.RewardType.OWNGOLD, body.rewardOwnGold, m_trnfResult.Find("DisplayDungeonLose/PopupBackground/RewardList"));
        // Integer division gives a sixth of the reward duration, so 60 gives 10 s and 59 gives 9
        // s.
        int nRewardLimitTime = Config.instance.GameConfig.StoryDungeonRewardDuration/6;
        DateTime RewardEndTime = Config.instance.GameConfig.GetCurrentServerTime().AddSeconds(nRewardLimitTime);
        StartCoroutine(m_dungeonUI.ITimeDungeonLoseExitCount(RewardEndTime, StoryDungeonExitEvent));
        m_dungeonUI.OffAutoPlayToggleArrow();
    }

    /// <summary>
    /// The abandon response needs no UI change here.
    /// </summary>
    public void UpdateDungeonAbandon(object responseBody)
    { }

    /// <summary>
    /// Must run before any path that invokes the events, and only once, because += appends
    /// subscribers.
    /// </summary>
    public void LoadControllerEvent()
    {
        StoryDungeonExitEvent += DungeonController.Inst.SendStoryDungeonExitEvent;
        StoryDungeonAbandonEvent += DungeonController.Inst.SendStoryDungeonAbandonEvent;
    }

    /// <summary>
    /// States 1, 2 and 3 select text keys 018, 019 and 020; any other value leaves the text
    /// unchanged.
    /// </summary>
    public void UpdateDungeonState(int nState)
    {
        switch (nState)
        {
            case 1:
                m_trnfDungeonInfo.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_018"];
                break;
            case 2:
                m_trnfDungeonInfo.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_019"];
                break;
            case 3:
                m_trnfDungeonInfo.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_020"];
                break;
        }
    }
    /// <summary>
    /// Sends abandon whatever m_bIsFinish holds, unlike DungeonExit.
    /// </summary>
    public void AbandonDungeon()
    {
        StoryDungeonAbandonEvent();
    }
    public void StartTutorial()
    {

    }
    /// <summary>
    /// Chooses the same event as the exit button would, but without the drop-item confirmation.
    /// </summary>
    public void DungeonExit()
    {
        if (m_bIsFinish)
            StoryDungeonExitEvent();
        else
            StoryDungeonAbandonEvent();
    }
}
