/*
 * Builds the reward rows for one of four bottom panels of the first display, each panel driven by
 * its own entry list in Config.instance: consecutive-day charging (0), today's charge total (1),
 * total purchased dia (2) and total consumed dia (3). For every entry it instantiates a row prefab
 * from the gui_reward bundle under the panel's scroll Content and fills up to five reward slots.
 * It then picks which of the charge button, claim button and completed mark to show by comparing
 * the selected character's counters with the entry's threshold. Claim buttons pass the panel
 * number and entry index to OnGetRewardItems, charge buttons open DisplayChargeDia, and reward
 * icons open CreateInfoPopup for their item.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public partial class PopupRewardControl : MonoBehaviour
{
    /// <summary>
    /// Fills the scroll list of bottom panel nBottomNum (0 to 3) with one row per configured entry.
    /// Rows are appended to Content without removing existing children, so calling it twice for the
    /// same panel adds a second full set of rows. Any other nBottomNum only performs the Content
    /// lookup and adds nothing.
    /// </summary>
    private void OnCreateDisplay0BottomItems(int nBottomNum)
    {
        // Content of the panel's scroll view, found by building the path from nBottomNum; every
        // row instantiated below is parented here.
        Transform transform = this.m_trnfBg.Find("Displays/Display0/ImageBottom" + nBottomNum + "/ImageItems/Scroll View/Viewport/Content");

        switch (nBottomNum)
        {
            case 0:
            {
                Transform trnfBottom0 = this.m_trnfBg.Find("Displays/Display0/ImageBottom0");
                // Banner text is two localized lines joined by a newline; cases 1 to 3 repeat this
                // pattern with their own pair of keys.
                trnfBottom0.Find("ImageBanner/Text").GetComponent<Text>().text = Config.instance.Dic["A20_TXT_084"] + "\n" + Config.instance.Dic["A20_TXT_085"];

                // One row per consecutive-charge entry, in list order. The loop index i is also
                // the entry index sent to OnGetRewardItems, and further down it is compared with
                // the streak to decide charge-button visibility.
                for (int i = 0; i < Config.instance.ContinuationChargeEntryList.Count; i++)
                {
                    ContinuationChargeEntry continuationChargeEntry = Config.instance.ContinuationChargeEntryList[i];
                    // Case 0 uses its own prefab, Bottom0ItemList. Only here is the Image/Text day
                    // label filled, whereas cases 1 to 3 fill ButtonCharge/ImageNeededDia/Text
                    // instead.
                    Transform listTrans = UnityEngine.Object.Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_reward", "Bottom0ItemList")).transform;
                    listTrans.SetParent(transform);
                    // Rows are named List0, List1 and so on by entry index, so each row can be
                    // found by name under Content.
                    listTrans.name = "List" + i;
                    RectTransform recTransform = listTrans.GetComponent<RectTransform>();
                    // SetParent keeps the world position and scale by default, so the anchored
                    // position and scale are reset afterwards to put the row at the layout origin
                    // at unit scale.
                    recTransform.anchoredPosition3D = Vector3.zero;
                    recTransform.localScale = Vector3.one;
                    listTrans.Find("ButtonCharge/Text").GetComponent<Text>().text = Config.instance.Dic["A20_BTN_015"];
                    listTrans.Find("ButtonGetItem/Text").GetComponent<Text>().text = Config.instance.Dic["A20_BTN_014"];
                    listTrans.Find("ImageComplete/Text").GetComponent<Text>().text = Config.instance.Dic["A20_TXT_009"];
                    // DayCount is the only format argument, so the A20_TXT_086 template can
                    // reference it only as {0}.
                    listTrans.Find("Image/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A20_TXT_086"], continuationChargeEntry.DayCount);

                    // Each row has exactly five slots named item0 to item4. Slots past the entry's
                    // reward count are hidden, and rewards beyond the fifth are never shown; with
                    // three rewards, item0 to item2 are filled and item3 and item4 are disabled.
                    for (int j = 0; j < 5; j++)
                    {
                        if (j < continuationChargeEntry.ContinuationChargeEntryRewardList.Count)
                        {
                            ContinuationChargeEntryReward reward = continuationChargeEntry.ContinuationChargeEntryRewardList[j];
                            listTrans.Find("item" + j).gameObject.SetActive(true);
                            listTrans.Find("item" + j + "/ImageEquipment").gameObject.SetActive(true);
                            // The icon sprite name is the item id padded to four digits: id 42
                            // gives item_0042, while id 12345 stays item_12345.
                            listTrans.Find("item" + j + "/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + reward.ItemId.ToString("0000"));
                            // The frame is chosen by the item's grade from ItemList, formatted as
                            // two digits (grade 3 gives grd_03). The reward's ItemId must exist in
                            // ItemList, because Grade is read straight from the Find result.
                            listTrans.Find("item" + j + "/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + Config.instance.ItemList.Find((Item a) => a.ItemId == reward.ItemId).Grade.ToString("D2"));
                            listTrans.Find("item" + j + "/TextCount").GetComponent<Text>().text = reward.Count.ToString();
                            // RemoveAllListeners clears only script-added listeners, so afterwards
                            // the slot carries exactly one runtime handler, the info popup added
                            // next.
                            listTrans.Find("item" + j).GetComponent<Button>().onClick.RemoveAllListeners();
                            // reward is declared inside the loop body, so each lambda captures its
                            // own reward and opens the popup for the item in that slot.
                            listTrans.Find("item" + j).GetComponent<Button>().onClick.AddListener(() =>
                            {
                                this.CreateInfoPopup(reward.ItemId);
                            });
                        }
                        else
                        {
                            listTrans.Find("item" + j).gameObject.SetActive(false);
                        }
                    }

                    // All three state widgets start hidden, so an entry whose branch below enables
                    // nothing ends up showing no button and no completed mark.
                    listTrans.Find("ButtonGetItem").gameObject.SetActive(false);
                    listTrans.Find("ButtonCharge").gameObject.SetActive(false);
                    listTrans.Find("ImageComplete").gameObject.SetActive(false);

                    // True only when the character has a recorded last charge whose calendar date
                    // equals the server's current date. A null LastChargeTime, or a charge made on
                    // an earlier day, falls through to the final else branch.
                    if (Config.instance.SelectedPlayCharacter.LastChargeTime.HasValue && Config.instance.SelectedPlayCharacter.LastChargeTime.Value.Date == Config.instance.GameConfig.GetCurrentServerTime().Date)
                    {
                        // The streak has already reached this entry's day, so the row is either
                        // claimable or done.
                        if (Config.instance.SelectedPlayCharacter.ContinuationChargeDayCount >= continuationChargeEntry.DayCount)
                        {
                            // IsRewarded is read from the config entry itself; an entry already
                            // claimed shows only the completed mark.
                            if (continuationChargeEntry.IsRewarded)
                            {
                                listTrans.Find("ButtonGetItem").gameObject.SetActive(false);
                                listTrans.Find("ButtonCharge").gameObject.SetActive(false);
                                listTrans.Find("ImageComplete").gameObject.SetActive(true);
                            }
                            else
                            {
                                // Copies i into a per-iteration local. A for-loop variable is
                                // shared by all iterations, so capturing i directly would make
                                // every claim button send the value i holds after the loop ends,
                                // which is the list count.
                                int rewardItemNum = i;
                                listTrans.Find("ButtonGetItem").gameObject.SetActive(true);
                                listTrans.Find("ButtonCharge").gameObject.SetActive(false);
                                listTrans.Find("ButtonGetItem").GetComponent<Button>().onClick.RemoveAllListeners();
                                // UnityEvent invokes listeners in the order they were added, so
                                // the click sound plays before the claim request.
                                listTrans.Find("ButtonGetItem").GetComponent<Button>().onClick.AddListener(delegate ()
                                {
                                    this.OnPlaySound("BTN");
                                });
                                listTrans.Find("ButtonGetItem").GetComponent<Button>().onClick.AddListener(delegate ()
                                {
                                    // The first argument 0 identifies this consecutive-charge
                                    // panel; the same call in cases 1 to 3 passes 1, 2 and 3.
                                    this.OnGetRewardItems(0, rewardItemNum);
                                });
                            }
                        }
                        else
                        {
                            // Charged today, but the streak is below this entry's DayCount. The
                            // charge button gets its listeners but is made non-interactable.
                            listTrans.Find("ButtonGetItem").gameObject.SetActive(false);
                            listTrans.Find("ButtonCharge").gameObject.SetActive(true);
                            listTrans.Find("ButtonCharge").GetComponent<Button>().onClick.RemoveAllListeners();
                            listTrans.Find("ButtonCharge").GetComponent<Button>().onClick.AddListener(delegate ()
                            {
                                this.OnPlaySound("BTN");
                            });
                            listTrans.Find("ButtonCharge").GetComponent<Button>().onClick.AddListener(new UnityAction(this.DisplayChargeDia));

                            listTrans.Find("ButtonCharge").GetComponent<Button>().interactable = false;
                            // Visibility here compares the row index i, not DayCount, against the
                            // streak capped at the last index. Example with DayCount values 1 to 5
                            // and streak 2: min(2, 4) = 2, so rows i = 2 to 4 (DayCount 3 to 5)
                            // show a disabled charge button.
                            listTrans.Find("ButtonCharge").gameObject.SetActive(i >= Mathf.Min(Config.instance.SelectedPlayCharacter.ContinuationChargeDayCount, Config.instance.ContinuationChargeEntryList.Count - 1));
                        }
                    }
                    else
                    {
                        // Not charged today, or never charged. Every row takes the charge-button
                        // path whether or not its day was already reached or claimed, and DayCount
                        // alone decides interactability and visibility below.
                        listTrans.Find("ButtonGetItem").gameObject.SetActive(false);
                        listTrans.Find("ButtonCharge").gameObject.SetActive(true);
                        listTrans.Find("ButtonCharge").GetComponent<Button>().onClick.RemoveAllListeners();
                        listTrans.Find("ButtonCharge").GetComponent<Button>().onClick.AddListener(delegate ()
                        {
                            this.OnPlaySound("BTN");
                        });
                        listTrans.Find("ButtonCharge").GetComponent<Button>().onClick.AddListener(new UnityAction(this.DisplayChargeDia));

                        // Only the next day of the streak is clickable, capped at the list length.
                        // With DayCount values 1 to 5 and streak 2, only the DayCount 3 row is
                        // interactable; a streak of 5 or more caps at 5, leaving the last row
                        // clickable.
                        listTrans.Find("ButtonCharge").GetComponent<Button>().interactable = continuationChargeEntry.DayCount == Mathf.Min(Config.instance.SelectedPlayCharacter.ContinuationChargeDayCount + 1, Config.instance.ContinuationChargeEntryList.Count);
                        // Rows whose DayCount is below the capped streak are hidden. With streak 2
                        // and DayCount 1 to 5, the DayCount 1 row shows nothing, DayCount 2 shows
                        // a disabled button, and DayCount 3 to 5 show buttons of which only 3 is
                        // clickable.
                        listTrans.Find("ButtonCharge").gameObject.SetActive(continuationChargeEntry.DayCount >= Mathf.Min(Config.instance.SelectedPlayCharacter.ContinuationChargeDayCount, Config.instance.ContinuationChargeEntryList.Count));
                    }
                }
                break;
            }

            case 1:
            {
                // Case 1 works from today's accumulated charge and, unlike case 0, makes no date
                // check.
                this.m_trnfBg.Find("Displays/Display0/ImageBottom" + nBottomNum + "/ImageBanner/Text").GetComponent<Text>().text = Config.instance.Dic["A20_TXT_010"] + "\n" + Config.instance.Dic["A20_TXT_011"];

                for (int k = 0; k < Config.instance.DailyChargeEntryList.Count; k++)
                {
                    DailyChargeEntry dailyChargeEntry = Config.instance.DailyChargeEntryList[k];
                    // BottomItemList is shared by cases 1 to 3. These cases do not hide
                    // ButtonGetItem, ButtonCharge and ImageComplete up front, so each row starts
                    // from the prefab's own active states and only the widgets set in the branches
                    // below change.
                    Transform listTrans = UnityEngine.Object.Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_reward", "BottomItemList")).transform;
                    listTrans.SetParent(transform);
                    listTrans.name = "List" + k;
                    RectTransform recTransform = listTrans.GetComponent<RectTransform>();
                    recTransform.anchoredPosition3D = Vector3.zero;
                    recTransform.localScale = Vector3.one;
                    listTrans.Find("ButtonCharge/Text").GetComponent<Text>().text = Config.instance.Dic["A20_BTN_015"];
                    listTrans.Find("ButtonGetItem/Text").GetComponent<Text>().text = Config.instance.Dic["A20_BTN_014"];
                    listTrans.Find("ImageComplete/Text").GetComponent<Text>().text = Config.instance.Dic["A20_TXT_009"];
                    // The needed-dia label sits inside ButtonCharge and is filled with the entry's
                    // ChargeDia threshold.
                    listTrans.Find("ButtonCharge/ImageNeededDia/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A20_TXT_012"], dailyChargeEntry.ChargeDia);

                    for (int l = 0; l < 5; l++)
                    {
                        if (l < dailyChargeEntry.DailyChargeEntryRewardList.Count)
                        {
                            DailyChargeEntryReward reward = dailyChargeEntry.DailyChargeEntryRewardList[l];
                            listTrans.Find("item" + l).gameObject.SetActive(true);
                            listTrans.Find("item" + l + "/ImageEquipment").gameObject.SetActive(true);
                            listTrans.Find("item" + l + "/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + reward.ItemId.ToString("0000"));
                            listTrans.Find("item" + l + "/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + Config.instance.ItemList.Find((Item a) => a.ItemId == reward.ItemId).Grade.ToString("D2"));
                            listTrans.Find("item" + l + "/TextCount").GetComponent<Text>().text = reward.Count.ToString();
                            listTrans.Find("item" + l).GetComponent<Button>().onClick.RemoveAllListeners();
                            listTrans.Find("item" + l).GetComponent<Button>().onClick.AddListener(() =>
                            {
                                this.CreateInfoPopup(reward.ItemId);
                            });
                        }
                        else
                        {
                            listTrans.Find("item" + l).gameObject.SetActive(false);
                        }
                    }

                    // The threshold is met when today's accumulated dia is at least the entry's
                    // ChargeDia; equality counts, so a 300 threshold is met by exactly 300.
                    if (Config.instance.SelectedPlayCharacter.DailyAccumulateChargeDia >= dailyChargeEntry.ChargeDia)
                    {
                        if (dailyChargeEntry.IsRewarded)
                        {
                            listTrans.Find("ButtonGetItem").gameObject.SetActive(false);
                            // The charge button's object stays active and only its Image and
                            // caption are switched off, so its other children, such as the
                            // needed-dia label, keep their current active state.
                            listTrans.Find("ButtonCharge").GetComponent<Image>().enabled = false;
                            listTrans.Find("ButtonCharge/Text").gameObject.SetActive(false);
                            listTrans.Find("ImageComplete").gameObject.SetActive(true);
                        }
                        else
                        {
                            // A per-iteration copy of k, so each claim button sends its own entry
                            // index.
                            int rewardItemNum = k;
                            listTrans.Find("ButtonGetItem").gameObject.SetActive(true);
                            listTrans.Find("ButtonCharge").GetComponent<Image>().enabled = false;
                            listTrans.Find("ButtonCharge/Text").gameObject.SetActive(false);
                            listTrans.Find("ButtonGetItem").GetComponent<Button>().onClick.RemoveAllListeners();
                            listTrans.Find("ButtonGetItem").GetComponent<Button>().onClick.AddListener(delegate ()
                            {
                                this.OnPlaySound("BTN");
                            });
                            listTrans.Find("ButtonGetItem").GetComponent<Button>().onClick.AddListener(delegate ()
                            {
                                this.OnGetRewardItems(1, rewardItemNum);
                            });
                        }
                    }
                    else
                    {
                        // Threshold not met: the charge button's Image and caption are re-enabled,
                        // and a click plays the sound, then opens DisplayChargeDia.
                        listTrans.Find("ButtonGetItem").gameObject.SetActive(false);
                        listTrans.Find("ButtonCharge").GetComponent<Image>().enabled = true;
                        listTrans.Find("ButtonCharge/Text").gameObject.SetActive(true);
                        listTrans.Find("ButtonCharge").GetComponent<Button>().onClick.RemoveAllListeners();
                        listTrans.Find("ButtonCharge").GetComponent<Button>().onClick.AddListener(delegate ()
                        {
                            this.OnPlaySound("BTN");
                        });
                        listTrans.Find("ButtonCharge").GetComponent<Button>().onClick.AddListener(new UnityAction(this.DisplayChargeDia));
                    }
                }
                break;
            }

            case 2:
            {
                // Case 2 compares the character's total purchased dia against each entry's
                // ChargeDia and uses A20_TXT_016 as the needed-dia template.
                this.m_trnfBg.Find("Displays/Display0/ImageBottom" + nBottomNum + "/ImageBanner/Text").GetComponent<Text>().text = Config.instance.Dic["A20_TXT_014"] + "\n" + Config.instance.Dic["A20_TXT_015"];

                for (int m = 0; m < Config.instance.AccumulateChargeEntryList.Count; m++)
                {
                    AccumulateChargeEntry accumulateChargeEntry = Config.instance.AccumulateChargeEntryList[m];
                    Transform listTrans = UnityEngine.Object.Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_reward", "BottomItemList")).transform;
                    listTrans.SetParent(transform);
                    listTrans.name = "List" + m;
                    RectTransform recTransform = listTrans.GetComponent<RectTransform>();
                    recTransform.anchoredPosition3D = Vector3.zero;
                    recTransform.localScale = Vector3.one;
                    listTrans.Find("ButtonCharge/Text").GetComponent<Text>().text = Config.instance.Dic["A20_BTN_015"];
                    listTrans.Find("ButtonGetItem/Text").GetComponent<Text>().text = Config.instance.Dic["A20_BTN_014"];
                    listTrans.Find("ImageComplete/Text").GetComponent<Text>().text = Config.instance.Dic["A20_TXT_009"];
                    listTrans.Find("ButtonCharge/ImageNeededDia/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A20_TXT_016"], accumulateChargeEntry.ChargeDia);

                    for (int n = 0; n < 5; n++)
                    {
                        if (n < accumulateChargeEntry.AccumulateChargeEntryRewardList.Count)
                        {
                            AccumulateChargeEntryReward reward = accumulateChargeEntry.AccumulateChargeEntryRewardList[n];
                            listTrans.Find("item" + n).gameObject.SetActive(true);
                            listTrans.Find("item" + n + "/ImageEquipment").gameObject.SetActive(true);
                            listTrans.Find("item" + n + "/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + reward.ItemId.ToString("0000"));
                            listTrans.Find("item" + n + "/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + Config.instance.ItemList.Find((Item a) => a.ItemId == reward.ItemId).Grade.ToString("D2"));
                            listTrans.Find("item" + n + "/TextCount").GetComponent<Text>().text = reward.Count.ToString();
                            listTrans.Find("item" + n).GetComponent<Button>().onClick.RemoveAllListeners();
                            listTrans.Find("item" + n).GetComponent<Button>().onClick.AddListener(() =>
                            {
                                this.CreateInfoPopup(reward.ItemId);
                            });
                        }
                        else
                        {
                            listTrans.Find("item" + n).gameObject.SetActive(false);
                        }
                    }

                    // TotalPurchasedDia, not the daily total, is the counter here; an entry with
                    // ChargeDia 1000 becomes claimable once total purchases reach 1000.
                    if (Config.instance.SelectedPlayCharacter.TotalPurchasedDia >= accumulateChargeEntry.ChargeDia)
                    {
                        if (accumulateChargeEntry.IsRewarded)
                        {
                            listTrans.Find("ButtonGetItem").gameObject.SetActive(false);
                            listTrans.Find("ButtonCharge").GetComponent<Image>().enabled = false;
                            listTrans.Find("ButtonCharge/Text").gameObject.SetActive(false);
                            listTrans.Find("ImageComplete").gameObject.SetActive(true);
                        }
                        else
                        {
                            listTrans.Find("ButtonGetItem").gameObject.SetActive(true);
                            listTrans.Find("ButtonCharge").GetComponent<Image>().enabled = false;
                            listTrans.Find("ButtonCharge/Text").gameObject.SetActive(false);
                            listTrans.Find("ButtonGetItem").GetComponent<Button>().onClick.RemoveAllListeners();
                            // The index copy is taken after the listeners are cleared, which makes
                            // no difference; what matters is that the lambda captures a local
                            // declared inside this iteration rather than m.
                            int rewardItemNum = m;
                            listTrans.Find("ButtonGetItem").GetComponent<Button>().onClick.AddListener(delegate ()
                            {
                                this.OnPlaySound("BTN");
                            });
                            listTrans.Find("ButtonGetItem").GetComponent<Button>().onClick.AddListener(delegate ()
                            {
                                this.OnGetRewardItems(2, rewardItemNum);
                            });
                        }
                    }
                    else
                    {
                        listTrans.Find("ButtonGetItem").gameObject.SetActive(false);
                        listTrans.Find("ButtonCharge").GetComponent<Image>().enabled = true;
                        listTrans.Find("ButtonCharge/Text").gameObject.SetActive(true);
                        listTrans.Find("ButtonCharge").GetComponent<Button>().onClick.RemoveAllListeners();
                        listTrans.Find("ButtonCharge").GetComponent<Button>().onClick.AddListener(delegate ()
                        {
                            this.OnPlaySound("BTN");
                        });
                        listTrans.Find("ButtonCharge").GetComponent<Button>().onClick.AddListener(new UnityAction(this.DisplayChargeDia));
                    }
                }
                break;
            }

            case 3:
            {
                // Case 3 tracks spending rather than purchasing: thresholds come from ConsumeDia
                // and the counter is TotalConsumedDia.
                this.m_trnfBg.Find("Displays/Display0/ImageBottom" + nBottomNum + "/ImageBanner/Text").GetComponent<Text>().text = Config.instance.Dic["A20_TXT_018"] + "\n" + Config.instance.Dic["A20_TXT_019"];

                for (int consumeIndex = 0; consumeIndex < Config.instance.AccumulateConsumeEntryList.Count; consumeIndex++)
                {
                    AccumulateConsumeEntry accumulateConsumeEntry = Config.instance.AccumulateConsumeEntryList[consumeIndex];
                    Transform listTrans = UnityEngine.Object.Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_reward", "BottomItemList")).transform;
                    listTrans.SetParent(transform);
                    listTrans.name = "List" + consumeIndex;
                    RectTransform recTransform = listTrans.GetComponent<RectTransform>();
                    recTransform.anchoredPosition3D = Vector3.zero;
                    recTransform.localScale = Vector3.one;
                    listTrans.Find("ButtonCharge/Text").GetComponent<Text>().text = Config.instance.Dic["A20_BTN_015"];
                    listTrans.Find("ButtonGetItem/Text").GetComponent<Text>().text = Config.instance.Dic["A20_BTN_014"];
                    listTrans.Find("ImageComplete/Text").GetComponent<Text>().text = Config.instance.Dic["A20_TXT_009"];
                    // A20_TXT_020 receives ConsumeDia, the spending threshold of this entry, as
                    // its only format argument.
                    listTrans.Find("ButtonCharge/ImageNeededDia/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A20_TXT_020"], accumulateConsumeEntry.ConsumeDia);

                    for (int j = 0; j < 5; j++)
                    {
                        if (j < accumulateConsumeEntry.AccumulateConsumeEntryRewardList.Count)
                        {
                            AccumulateConsumeEntryReward reward = accumulateConsumeEntry.AccumulateConsumeEntryRewardList[j];
                            listTrans.Find("item" + j).gameObject.SetActive(true);
                            listTrans.Find("item" + j + "/ImageEquipment").gameObject.SetActive(true);
                            listTrans.Find("item" + j + "/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + reward.ItemId.ToString("0000"));
                            listTrans.Find("item" + j + "/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + Config.instance.ItemList.Find((Item a) => a.ItemId == reward.ItemId).Grade.ToString("D2"));
                            listTrans.Find("item" + j + "/TextCount").GetComponent<Text>().text = reward.Count.ToString();
                            listTrans.Find("item" + j).GetComponent<Button>().onClick.RemoveAllListeners();
                            listTrans.Find("item" + j).GetComponent<Button>().onClick.AddListener(() =>
                            {
                                this.CreateInfoPopup(reward.ItemId);
                            });
                        }
                        else
                        {
                            listTrans.Find("item" + j).gameObject.SetActive(false);
                        }
                    }

                    // The threshold is met when total consumed dia is at least the entry's
                    // ConsumeDia.
                    if (Config.instance.SelectedPlayCharacter.TotalConsumedDia >= accumulateConsumeEntry.ConsumeDia)
                    {
                        if (accumulateConsumeEntry.IsRewarded)
                        {
                            listTrans.Find("ButtonGetItem").gameObject.SetActive(false);
                            listTrans.Find("ButtonCharge").GetComponent<Image>().enabled = false;
                            listTrans.Find("ButtonCharge/Text").gameObject.SetActive(false);
                            listTrans.Find("ImageComplete").gameObject.SetActive(true);
                        }
                        else
                        {
                            int rewardItemNum = consumeIndex;
                            listTrans.Find("ButtonGetItem").gameObject.SetActive(true);
                            listTrans.Find("ButtonCharge").GetComponent<Image>().enabled = false;
                            listTrans.Find("ButtonCharge/Text").gameObject.SetActive(false);
                            listTrans.Find("ButtonGetItem").GetComponent<Button>().onClick.RemoveAllListeners();
                            listTrans.Find("ButtonGetItem").GetComponent<Button>().onClick.AddListener(delegate ()
                            {
                                this.OnPlaySound("BTN");
                            });
                            listTrans.Find("ButtonGetItem").GetComponent<Button>().onClick.AddListener(delegate ()
                            {
                                // Panel number 3 with the consume entry index; all four cases call
                                // OnGetRewardItems with the same panel-and-index pair.
                                this.OnGetRewardItems(3, rewardItemNum);
                            });
                        }
                    }
                    else
                    {
                        listTrans.Find("ButtonGetItem").gameObject.SetActive(false);
                        listTrans.Find("ButtonCharge").GetComponent<Image>().enabled = true;
                        listTrans.Find("ButtonCharge/Text").gameObject.SetActive(true);
                        listTrans.Find("ButtonCharge").GetComponent<Button>().onClick.RemoveAllListeners();
                        listTrans.Find("ButtonCharge").GetComponent<Button>().onClick.AddListener(delegate ()
                        {
                            this.OnPlaySound("BTN");
                        });
                        // DisplayChargeDia is wrapped in a UnityAction; every panel wires this
                        // same handler for its charge buttons.
                        listTrans.Find("ButtonCharge").GetComponent<Button>().onClick.AddListener(new UnityAction(this.DisplayChargeDia));
                    }
                }
                break;
            }
        }
    }
}
