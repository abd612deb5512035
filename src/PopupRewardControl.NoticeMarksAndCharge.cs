/*
 * Hooks click sounds onto UI elements, animates two login-reward roulettes every frame, and keeps
 * the reward popup's notice marks and charge/consume reward lists in step with the values held in
 * Config.instance and the character. Update moves roulette slots toward a fixed center height.
 * When a slot arrives, it shows a toast naming the reward, clears the running flag, redraws the
 * matching display and tells _gameUI the roulette finished. UpdateToggleNoticeMark recomputes
 * every tab mark from scratch. Each Receive*RewardReceive method calls it first, then rebuilds its
 * list's buttons from the same data. The Send methods only forward an entry ID to _gameUI.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using LitJson;
using System;

public partial class PopupRewardControl : MonoBehaviour
{    
    /// <summary>
    /// Replaces every trigger on the transform's EventTrigger with one PointerClick entry: nType 1
    /// plays the button sound, 2 the toggle sound, and any other value leaves an entry with no
    /// listener. The transform must carry an EventTrigger component.
    /// </summary>
    private void InsertSoundEvent(Transform trnf, int nType)
    {
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.callback.RemoveAllListeners();
        entry.eventID = EventTriggerType.PointerClick;

        switch (nType)
        {
            case 1: entry.callback.AddListener(data => PlayButtonSound((BaseEventData)data)); break;
            case 2: entry.callback.AddListener(data => PlayToggleSound((BaseEventData)data)); break;
            default: break;
        }
                       
        // Clearing first means repeated calls on the same element replace the sound instead of
        // stacking several click handlers.
        trnf.GetComponent<EventTrigger>().triggers.Clear();
        trnf.GetComponent<EventTrigger>().triggers.Add(entry);        
    }

    private void PlayButtonSound(BaseEventData data)
    {
        PlaySound.Invoke("BTN");
    }

    private void PlayToggleSound(BaseEventData data)
    {
        PlaySound.Invoke("CHK");
    }

    /// <summary>
    /// Public wrapper that passes any sound key to PlaySound; the list buttons below use it with
    /// "BTN" before their own action.
    /// </summary>
    public void OnPlaySound(string sSnd)
    {
        PlaySound.Invoke(sSnd);
    }

    /// <summary>
    /// Runs every frame and holds three independent parts: the continuation login roulette, the
    /// daily access roulette and the display 6 timer. Each part is gated by its own flag.
    /// </summary>
    private void Update()
    {
        if (m_bIsContinuationRoullet)
        {
            // Consecutive logins are capped at 7, so with ConLoginCount 10 only slots up to index
            // 6 are animated.
            int nConLogin = m_character.ConLoginCount > 7 ? 7 : m_character.ConLoginCount;
            // One slot step is the first child's height plus a 3-unit gap, and the target is nine
            // steps up; with a height of 50 the target y is 53 * 9 = 477.
            float height = m_trnfCntLogin[0].GetChild(0).GetComponent<RectTransform>().rect.height + 3;
            int nCenterIndex = 9;

            for (int i = m_nContinuationRulletStartCount; i < nConLogin; i++)
            {
                RectTransform rect = m_trnfCntLogin[i].GetComponent<RectTransform>();
                // The velocity is recreated each frame, so SmoothDamp always starts from 0.1 and
                // computes each step only from the current position. Time.deltaTime is multiplied
                // by 80 to speed up the motion against a smoothTime of 10 and a max speed of 100.
                var velocity = new Vector2(0, 0.1f);

                m_trnfCntLogin[i].GetComponent<RectTransform>().anchoredPosition = Vector2.SmoothDamp(rect.anchoredPosition, new Vector2(0, height * nCenterIndex), ref velocity, 10f, 100, Time.deltaTime * 80);
               
                // Arrival threshold: the target is truncated to an integer minus 0.1. A target of
                // 481.5 gives 480.9, so a slot counts as arrived slightly before it reaches the
                // exact target.
                if (rect.anchoredPosition.y >= (int)(height * nCenterIndex) - 0.1f)
                {
                    // Slot i stands for login day i + 1. The entry found is the one already marked
                    // received (ReceivedRewardNo > 0), and its item supplies the name for the
                    // toast.
                    ContinuationLoginRewardItem rewardItem = Config.instance.ContinuationLoginRewardItemList.Find(a => a.LoginCount == i + 1 && a.ReceivedRewardNo > 0);
                    Item item = Config.instance.ItemList.Find(a => a.ItemId == rewardItem.ItemId);
                                                            
                    // Clearing the flag stops the animation from the next frame on, so the toast
                    // and redraw happen once per roulette run.
                    m_bIsContinuationRoullet = false;

                    // The localized "A08_TXT_034" template is filled with the item name as the
                    // first argument and the reward count as the second.
                    _gameUI.DisplayToastMessage(string.Format(Config.instance.Dic["A08_TXT_034"], item.Name, rewardItem.Count), 0, ToastPosition.Center);                                                            
                    InitDisplay4();

                    _gameUI.FinishedRullet();
                }                
            }            
        }

        // Daily access roulette: same motion and arrival rule as above, applied to slots from the
        // start count up to m_nDailyAccessMaxRoulletCnt.
        if (m_bIsDailyAccessRewardRoullet)
        {            
            float height = m_trnfDailyLogin[0].GetChild(0).GetComponent<RectTransform>().rect.height + 3;
            int nCenterIndex = 9;
            // Index into m_arrayRewardNos. It starts at 0 each frame and advances once per arrived
            // slot, so the first slot to arrive in a frame uses element 0.
            int nRewardNum = 0;
           
            for (int i = m_nDailyAccessRewardRulletStartCount; i < m_nDailyAccessMaxRoulletCnt; i++)
            {
                RectTransform rect = m_trnfDailyLogin[i].GetComponent<RectTransform>();
                var velocity = new Vector2(0, 0.1f);

                rect.anchoredPosition = Vector2.SmoothDamp(rect.anchoredPosition, new Vector2(0, height * nCenterIndex), ref velocity, 10f, 100, Time.deltaTime * 80);
               
                if (rect.anchoredPosition.y >= (int)(height * nCenterIndex) - 0.1f)
                {
                    // Unlike the continuation roulette, the reward is chosen by reward number from
                    // m_arrayRewardNos, not by slot index.
                    DailyAccessReward rewardItem = Config.instance.DailyAccessRewardList.Find(a => a.RewardNo == m_arrayRewardNos[nRewardNum]);
                    Item item = Config.instance.ItemList.Find(a => a.ItemId == rewardItem.ItemId);
                                        
                    m_bIsDailyAccessRewardRoullet = false;

                    _gameUI.DisplayToastMessage(string.Format(Config.instance.Dic["A08_TXT_034"], item.Name, rewardItem.Count), 0, ToastPosition.Center);                    
                    InitDisplay6();

                    nRewardNum++;

                    _gameUI.FinishedRullet();
                }
            }
        }

        // While m_bIsTimer is set, display 6's timer text is refreshed every frame.
        if (m_bIsTimer)
        {
            Display6Timer();
        }
    }

    /// <summary>
    /// Rebuilds every notice mark from current data. The bottom tab marks are all switched off
    /// first and then only switched on, so a mark stays on if any matching entry qualifies. Toggle1
    /// and Toggle7 are set explicitly both ways.
    /// </summary>
    private void UpdateToggleNoticeMark()
    {
        Transform trnfToggleBottom = m_trnfBg.Find("Toggles");

        // m_nTotalActivePoint must be current before the daily active reward check further down
        // reads it.
        UpdateTotalActivePoint();

        // Assumes the "Toggles" children are named Toggle0 to ToggleN-1 in order, and each has a
        // ContentsNoticeMark child.
        for (int i = 0; i < trnfToggleBottom.childCount; i++)
        {
            trnfToggleBottom.Find("Toggle" + i + "/ContentsNoticeMark").gameObject.SetActive(false);
        }

        // Collects whether any of the four charge/consume lists has a reached but unclaimed entry;
        // the result drives the Toggle0 mark.
        bool isContinueChargeReceieveOrNot = false;

        for (int i = 0; i < Config.instance.ContinuationChargeEntryList.Count; i++)
        {
            ContinuationChargeEntry entry = Config.instance.ContinuationChargeEntryList[i];

            // A continuation charge entry counts only if the character's last charge fell on the
            // current server date and the consecutive charge day count reaches the entry's
            // DayCount. With no recorded charge, nothing counts.
            if (Config.instance.SelectedPlayCharacter.LastChargeTime.HasValue == true)
            {
                if (Config.instance.SelectedPlayCharacter.LastChargeTime.Value.Date == Config.instance.GameConfig.GetCurrentServerTime().Date)
                {
                    if (Config.instance.SelectedPlayCharacter.ContinuationChargeDayCount >= entry.DayCount)
                    {
                        isContinueChargeReceieveOrNot |= entry.IsRewarded == false;

                        // The sub-tab marks inside Display0 are touched only when that display
                        // exists; the Toggle0 summary is still computed without it.
                        if (m_trnfBg.Find("Displays/Display0") != null)
                        {
                            m_trnfBg.Find("Displays/Display0/ToggleTop/Toggle0/ContentsNoticeMark").gameObject.SetActive(entry.IsRewarded == false);
                        }
                    }
                }
            }
        }
                
        // Daily charge: today's accumulated diamonds are compared with each entry's ChargeDia
        // threshold.
        for (int i = 0; i < Config.instance.DailyChargeEntryList.Count; i++)
        {
            DailyChargeEntry entry = Config.instance.DailyChargeEntryList[i];

            if (Config.instance.SelectedPlayCharacter.DailyAccumulateChargeDia >= entry.ChargeDia)
            {
                isContinueChargeReceieveOrNot |= entry.IsRewarded == false;

                if (m_trnfBg.Find("Displays/Display0") != null)
                {
                    m_trnfBg.Find("Displays/Display0/ToggleTop/Toggle1/ContentsNoticeMark").gameObject.SetActive(entry.IsRewarded == false);
                }
            }
        }

        // Accumulated charge: total diamonds ever purchased against each threshold.
        for (int i = 0; i < Config.instance.AccumulateChargeEntryList.Count; i++)
        {
            AccumulateChargeEntry entry = Config.instance.AccumulateChargeEntryList[i];

            if (Config.instance.SelectedPlayCharacter.TotalPurchasedDia >= entry.ChargeDia)
            {
                isContinueChargeReceieveOrNot |= entry.IsRewarded == false;

                if (m_trnfBg.Find("Displays/Display0") != null)
                {
                    m_trnfBg.Find("Displays/Display0/ToggleTop/Toggle2/ContentsNoticeMark").gameObject.SetActive(entry.IsRewarded == false);
                }
            }
        }

        // Accumulated consumption: total diamonds spent against each entry's ConsumeDia.
        for (int i = 0; i < Config.instance.AccumulateConsumeEntryList.Count; i++)
        {
            AccumulateConsumeEntry entry = Config.instance.AccumulateConsumeEntryList[i];
            if (Config.instance.SelectedPlayCharacter.TotalConsumedDia >= entry.ConsumeDia)
            {
                isContinueChargeReceieveOrNot |= entry.IsRewarded == false;

                if (m_trnfBg.Find("Displays/Display0") != null)
                {
                    m_trnfBg.Find("Displays/Display0/ToggleTop/Toggle3/ContentsNoticeMark").gameObject.SetActive(entry.IsRewarded == false);
                }
            }
        }

        m_trnfBg.Find("Toggles/Toggle0/ContentsNoticeMark").gameObject.SetActive(isContinueChargeReceieveOrNot);

        // 정액제 딜
        double today = 0;
        if (Config.instance.Day30RewardEvent.StartDate.HasValue)
        {
            // One-based day number of the event, counted in calendar dates so the time of day is
            // ignored. A start date of today gives 1, and one two days ago gives 3.
            today = (Config.instance.GameConfig.GetCurrentServerTime().Date - Config.instance.Day30RewardEvent.StartDate.Value.Date).TotalDays + 1;
        }

        // Without a start date today stays 0. The HasValue test below keeps a Day 0 entry from
        // lighting the mark in that case.
        Day30Reward day30Reward = Config.instance.Day30RewardEvent.Day30RewardList.Find(match => match.Day == today);

        if (Config.instance.Day30RewardEvent.StartDate.HasValue && day30Reward != null && day30Reward.IsRewarded == false)
        {
            m_trnfBg.Find("Toggles/Toggle1/ContentsNoticeMark").gameObject.SetActive(true);
        }
        else
        {
            m_trnfBg.Find("Toggles/Toggle1/ContentsNoticeMark").gameObject.SetActive(false);
        }


        // 정액제 다이아몬드
        today = 0;
        // Same day calculation for the diamond event, which drives the Toggle7 mark instead of
        // Toggle1.
        if (Config.instance.Day30DiaRewardEvent.StartDate.HasValue)
        {
            today = (Config.instance.GameConfig.GetCurrentServerTime().Date - Config.instance.Day30DiaRewardEvent.StartDate.Value.Date).TotalDays + 1;
        }

        Day30DiaReward day30DiaReward = Config.instance.Day30DiaRewardEvent.Day30DiaRewardList.Find(match => match.Day == today);

        if (Config.instance.Day30DiaRewardEvent.StartDate.HasValue && day30DiaReward != null && day30DiaReward.IsRewarded == false)
        {
            m_trnfBg.Find("Toggles/Toggle7/ContentsNoticeMark").gameObject.SetActive(true);
        }
        else
        {
            m_trnfBg.Find("Toggles/Toggle7/ContentsNoticeMark").gameObject.SetActive(false);
        }

        // Toggle2 lights if any daily active reward whose point threshold is reached still has
        // ReceivedRewardNo 0.
        for (int i = 0; i < Config.instance.DailyActiveRewardList.Count; i++)
        {
            if (m_nTotalActivePoint >= Config.instance.DailyActiveRewardList[i].ActivePoint)
            {
                if (Config.instance.DailyActiveRewardList[i].ReceivedRewardNo == 0)
                {
                    trnfToggleBottom.Find("Toggle2/ContentsNoticeMark").gameObject.SetActive(true);
                }
            }
        }

        // Toggle3 uses the same rule with the character's TotalLevel against each hero level
        // reward.
        for (int i = 0; i < Config.instance.HeroLevelRewardList.Count; i++)
        {
            if (m_character.TotalLevel >= Config.instance.HeroLevelRewardList[i].HeroLevel)
            {
                if (Config.instance.HeroLevelRewardList[i].ReceivedRewardNo == 0)
                {
                    trnfToggleBottom.Find("Toggle3/ContentsNoticeMark").gameObject.SetActive(true);
                }
            }
        }

        int nConLogin = m_character.ConLoginCount > 7 ? 7 : m_character.ConLoginCount;

        // Toggle4 lights when no received entry exists for the capped login day. With
        // ConLoginCount 9, day 7 is checked.
        if (Config.instance.ContinuationLoginRewardItemList.FindAll(a => a.LoginCount == nConLogin && a.ReceivedRewardNo > 0).Count <= 0)
        {
            trnfToggleBottom.Find("Toggle4/ContentsNoticeMark").gameObject.SetActive(true);
        }

        // Toggle5 lights for any accumulated login reward whose LoginCount is reached and whose
        // ReceivedLoginCount is 0.
        for (int i = 0; i < Config.instance.AccumulateLoginRewardList.Count; i++)
        {
            if (Config.instance.AccumulateLoginRewardList[i].LoginCount <= m_character.AccLoginCount)
            {
                if (Config.instance.AccumulateLoginRewardList[i].ReceivedLoginCount == 0)
                {
                    trnfToggleBottom.Find("Toggle5/ContentsNoticeMark").gameObject.SetActive(true);
                }
            }
        }

        // The daily access mark is considered only while fewer than 4 rewards have been received
        // in total.
        if (Config.instance.DailyAccessRewardList.FindAll(a => a.ReceivedRewardNo > 0).Count < 4)
        {
            // Rewards are unlocked when AccessTime * 60 is at most m_nLoginTime. The count
            // received among the unlocked ones is compared with m_nLoginTime / 600 using integer
            // division. With m_nLoginTime 1500 the limit is 2, so one received reward lights
            // Toggle6.
            if (Config.instance.DailyAccessRewardList.FindAll(a => a.AccessTime * 60 <= m_nLoginTime).FindAll(a => a.ReceivedRewardNo > 0).Count < Mathf.FloorToInt(m_nLoginTime) / 600)
            {
                trnfToggleBottom.Find("Toggle6/ContentsNoticeMark").gameObject.SetActive(true);
            }
        }    
    }

    /// <summary>
    /// Forces one bottom tab mark on. The next UpdateToggleNoticeMark resets it, because that
    /// method clears every mark before re-evaluating.
    /// </summary>
    public void ActiveNoticeMark(int nToggleNo)
    {
        m_trnfBg.Find("Toggles/Toggle" + nToggleNo + "/ContentsNoticeMark").gameObject.SetActive(true);
    }

    public void SendContinuationChargeRewardReceive(int entryID)
    {
        _gameUI.SendContinuationChargeRewardReceive(entryID);
    }

    /// <summary>
    /// Called after a continuation charge reward reply. Marks are refreshed first, then each entry
    /// i is matched to slot "List" + i under ImageBottom0, so there must be a slot for every entry.
    /// </summary>
    public void ReceiveContinuationChargeRewardReceive()
    {
        UpdateToggleNoticeMark();

        for (int i = 0; i < Config.instance.ContinuationChargeEntryList.Count; i++)
        {
            ContinuationChargeEntry entry = Config.instance.ContinuationChargeEntryList[i];
            Transform trnfListSlot = m_trnfBg.Find("Displays/Display0/ImageBottom0/ImageItems/Scroll View/Viewport/Content/List" + i);

            // Reached entries show either the completed image or an active get button. Unreached
            // ones show the charge button instead.
            if (Config.instance.SelectedPlayCharacter.ContinuationChargeDayCount >= entry.DayCount)
            {
                if (entry.IsRewarded == true)
                {
                    trnfListSlot.Find("ButtonGetItem").gameObject.SetActive(false);
                    trnfListSlot.Find("ButtonCharge").GetComponent<Image>().enabled = false;
                    trnfListSlot.Find("ButtonCharge/Text").gameObject.SetActive(false);
                    trnfListSlot.Find("ImageComplete").gameObject.SetActive(true);
                }
                else
                {
                    // The loop variable is copied so each click handler keeps its own index;
                    // capturing i directly would give every handler the final loop value.
                    var rewardItemNum = i;

                    trnfListSlot.Find("ButtonGetItem").gameObject.SetActive(true);
                    trnfListSlot.Find("ButtonCharge").GetComponent<Image>().enabled = false;
                    trnfListSlot.Find("ButtonCharge/Text").gameObject.SetActive(false);
                    // Old listeners are removed because this method runs after every reply, and
                    // otherwise handlers would pile up and fire several times per click.
                    trnfListSlot.Find("ButtonGetItem").GetComponent<Button>().onClick.RemoveAllListeners();
                    trnfListSlot.Find("ButtonGetItem").GetComponent<Button>().onClick.AddListener(() => { OnPlaySound("BTN"); });
                    trnfListSlot.Find("ButtonGetItem").GetComponent<Button>().onClick.AddListener(() =>
                    {
                        // The first argument selects the list: 0 for continuation charge, 1 daily
                        // charge, 2 accumulated charge, 3 accumulated consumption, matching
                        // ImageBottom0 to ImageBottom3.
                        OnGetRewardItems(0, rewardItemNum);
                    });
                }
            }
            else
            {
                trnfListSlot.Find("ButtonGetItem").gameObject.SetActive(false);
                trnfListSlot.Find("ButtonCharge").GetComponent<Image>().enabled = true;
                trnfListSlot.Find("ButtonCharge/Text").gameObject.SetActive(true);
                trnfListSlot.Find("ButtonCharge").GetComponent<Button>().onClick.RemoveAllListeners();
                trnfListSlot.Find("ButtonCharge").GetComponent<Button>().onClick.AddListener(() => { OnPlaySound("BTN");  });
                trnfListSlot.Find("ButtonCharge").GetComponent<Button>().onClick.AddListener(DisplayChargeDia);
                // The charge button is clickable only for indexes below the smaller of the day
                // count and the entry count. With a day count of 2 and 5 entries, only slots 0 and
                // 1 can be interactable.
                trnfListSlot.Find("ButtonCharge").GetComponent<Button>().interactable = i < Mathf.Min(Config.instance.SelectedPlayCharacter.ContinuationChargeDayCount, Config.instance.ContinuationChargeEntryList.Count);
            }
        }
    }

    public void SendDailyChargeRewardReceive(int entryID)
    {
        _gameUI.SendDailyChargeRewardReceive(entryID);
    }

    /// <summary>
    /// Same slot rebuild as the continuation list, for ImageBottom1, using today's accumulated
    /// charge against ChargeDia and list index 1. Here the charge button is never made
    /// non-interactable.
    /// </summary>
    public void ReceiveDailyChargeRewardReceive()
    {
        UpdateToggleNoticeMark();

        for (int i = 0; i < Config.instance.DailyChargeEntryList.Count; i++)
        {
            DailyChargeEntry entry = Config.instance.DailyChargeEntryList[i];
            Transform trnfListSlot = m_trnfBg.Find("Displays/Display0/ImageBottom1/ImageItems/Scroll View/Viewport/Content/List" + i);

            if (Config.instance.SelectedPlayCharacter.DailyAccumulateChargeDia >= entry.ChargeDia)
            {
                if (entry.IsRewarded == true)
                {
                    trnfListSlot.Find("ButtonGetItem").gameObject.SetActive(false);
                    trnfListSlot.Find("ButtonCharge").GetComponent<Image>().enabled = false;
                    trnfListSlot.Find("ButtonCharge/Text").gameObject.SetActive(false);
                    trnfListSlot.Find("ImageComplete").gameObject.SetActive(true);
                }
                else
                {
                    var rewardItemNum = i;

                    trnfListSlot.Find("ButtonGetItem").gameObject.SetActive(true);
                    trnfListSlot.Find("ButtonCharge").GetComponent<Image>().enabled = false;
                    trnfListSlot.Find("ButtonCharge/Text").gameObject.SetActive(false);
                    trnfListSlot.Find("ButtonGetItem").GetComponent<Button>().onClick.RemoveAllListeners();
                    trnfListSlot.Find("ButtonGetItem").GetComponent<Button>().onClick.AddListener(() => { OnPlaySound("BTN"); });
                    trnfListSlot.Find("ButtonGetItem").GetComponent<Button>().onClick.AddListener(() =>
                    {
                        OnGetRewardItems(1, rewardItemNum);
                    });
                }
            }
            else
            {
                trnfListSlot.Find("ButtonGetItem").gameObject.SetActive(false);
                trnfListSlot.Find("ButtonCharge").GetComponent<Image>().enabled = true;
                trnfListSlot.Find("ButtonCharge/Text").gameObject.SetActive(true);
                trnfListSlot.Find("ButtonCharge").GetComponent<Button>().onClick.RemoveAllListeners();
                trnfListSlot.Find("ButtonCharge").GetComponent<Button>().onClick.AddListener(() => { OnPlaySound("BTN"); });
                trnfListSlot.Find("ButtonCharge").GetComponent<Button>().onClick.AddListener(DisplayChargeDia);
            }
        }
    }

    public void SendAccumulateChargeRewardReceive(int entryID)
    {
        _gameUI.SendAccumulateChargeRewardReceive(entryID);
    }

    /// <summary>
    /// Same rebuild for ImageBottom2, using the total purchased diamonds and list index 2.
    /// </summary>
    public void ReceiveAccumulateChargeRewardReceive()
    {
        UpdateToggleNoticeMark();

        for (int i = 0; i < Config.instance.AccumulateChargeEntryList.Count; i++)
        {
            AccumulateChargeEntry entry = Config.instance.AccumulateChargeEntryList[i];
            Transform trnfListSlot = m_trnfBg.Find("Displays/Display0/ImageBottom2/ImageItems/Scroll View/Viewport/Content/List" + i);

            if (Config.instance.SelectedPlayCharacter.TotalPurchasedDia >= entry.ChargeDia)
            {
                if (entry.IsRewarded == true)
                {
                    trnfListSlot.Find("ButtonGetItem").gameObject.SetActive(false);
                    trnfListSlot.Find("ButtonCharge").GetComponent<Image>().enabled = false;
                    trnfListSlot.Find("ButtonCharge/Text").gameObject.SetActive(false);
                    trnfListSlot.Find("ImageComplete").gameObject.SetActive(true);
                }
                else
                {
                    var rewardItemNum = i;

                    trnfListSlot.Find("ButtonGetItem").gameObject.SetActive(true);
                    trnfListSlot.Find("ButtonCharge").GetComponent<Image>().enabled = false;
                    trnfListSlot.Find("ButtonCharge/Text").gameObject.SetActive(false);
                    trnfListSlot.Find("ButtonGetItem").GetComponent<Button>().onClick.RemoveAllListeners();
                    trnfListSlot.Find("ButtonGetItem").GetComponent<Button>().onClick.AddListener(() => { OnPlaySound("BTN"); });
                    trnfListSlot.Find("ButtonGetItem").GetComponent<Button>().onClick.AddListener(() =>
                    {
                        OnGetRewardItems(2, rewardItemNum);
                    });
                }
            }
            else
            {
                trnfListSlot.Find("ButtonGetItem").gameObject.SetActive(false);
                trnfListSlot.Find("ButtonCharge").GetComponent<Image>().enabled = true;
                trnfListSlot.Find("ButtonCharge/Text").gameObject.SetActive(true);
                trnfListSlot.Find("ButtonCharge").GetComponent<Button>().onClick.RemoveAllListeners();
                trnfListSlot.Find("ButtonCharge").GetComponent<Button>().onClick.AddListener(() => { OnPlaySound("BTN"); });
                trnfListSlot.Find("ButtonCharge").GetComponent<Button>().onClick.AddListener(DisplayChargeDia);
            }
        }
    }

    public void SendAccumulateConsumeRewardReceive(int entryID)
    {
        _gameUI.SendAccumulateConsumeRewardReceive(entryID);
    }

    /// <summary>
    /// Same rebuild for ImageBottom3, using the total consumed diamonds against ConsumeDia and list
    /// index 3.
    /// </summary>
    public void ReceiveAccumulateConsumeRewardReceive()
    {
        UpdateToggleNoticeMark();

        for (int i = 0; i < Config.instance.AccumulateConsumeEntryList.Count; i++)
        {
            AccumulateConsumeEntry entry = Config.instance.AccumulateConsumeEntryList[i];
            Transform trnfListSlot = m_trnfBg.Find("Displays/Display0/ImageBottom3/ImageItems/Scroll View/Viewport/Content/List" + i);

            if (Config.instance.SelectedPlayCharacter.TotalConsumedDia >= entry.ConsumeDia)
            {
                if (entry.IsRewarded == true)
                {
                    trnfListSlot.Find("ButtonGetItem").gameObject.SetActive(false);
                    trnfListSlot.Find("ButtonCharge").GetComponent<Image>().enabled = false;
                    trnfListSlot.Find("ButtonCharge/Text").gameObject.SetActive(false);
                    trnfListSlot.Find("ImageComplete").gameObject.SetActive(true);
                }
                else
                {
                    var rewardItemNum = i;

                    trnfListSlot.Find("ButtonGetItem").gameObject.SetActive(true);
                    trnfListSlot.Find("ButtonCharge").GetComponent<Image>().enabled = false;
                    trnfListSlot.Find("ButtonCharge/Text").gameObject.SetActive(false);
                    trnfListSlot.Find("ButtonGetItem").GetComponent<Button>().onClick.RemoveAllListeners();
                    trnfListSlot.Find("ButtonGetItem").GetComponent<Button>().onClick.AddListener(() => { OnPlaySound("BTN"); });
                    trnfListSlot.Find("ButtonGetItem").GetComponent<Button>().onClick.AddListener(() =>
                    {
                        OnGetRewardItems(3, rewardItemNum);
                    });
                }
            }
            else
            {
                trnfListSlot.Find("ButtonGetItem").gameObject.SetActive(false);
                trnfListSlot.Find("ButtonCharge").GetComponent<Image>().enabled = true;
                trnfListSlot.Find("ButtonCharge/Text").gameObject.SetActive(true);
                trnfListSlot.Find("ButtonCharge").GetComponent<Button>().onClick.RemoveAllListeners();
                trnfListSlot.Find("ButtonCharge").GetComponent<Button>().onClick.AddListener(() => { OnPlaySound("BTN"); });
                trnfListSlot.Find("ButtonCharge").GetComponent<Button>().onClick.AddListener(DisplayChargeDia);
            }
        }
    }

    /// <summary>
    /// Redraws display 1 so the claimed day shows as received.
    /// </summary>
    public void ReceiveDay30RewardReceive(bool isSucceeded)
    {
        // 정액보상 수령 체크 표시
        InitDisplay1();
    }

    /// <summary>
    /// Redraws display 7 for the diamond event in the same way.
    /// </summary>
    public void ReceiveDay30DiaRewardReceive()
    {
        // 정액보상 수령 체크 표시
        InitDisplay7();
    }
                    
    /// <summary>
    /// Destroys the item info popup's GameObject when the reference is set; the destruction takes
    /// effect at the end of the current frame.
    /// </summary>
    private void DestroyInfoPopup()
    {
        if (_popupItemInfo != null)
        {
            Destroy(_popupItemInfo.gameObject);
        }
    }
}
