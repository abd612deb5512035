/*
 * Drives the reward popup's list rows, claim buttons and roulette reward slots.
 * OnSetActivitiesAttr draws one daily-activity row under a given Transform, using
 * CheckActivitiesAttrValue for progress, and adds finished rows' points into m_nTotalActivePoint.
 * OnGetRewardItems sends one claim command per RewardType, unless the same command is already
 * listed in Config.instance.ListSendedCommands. The Update methods either rebuild a display or
 * fill roulette slots under m_trnfBg from an array of reward numbers and then start the roulette.
 * SetHeroGear and SetHeroItem build display-only gear and item objects from the Config tables.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;


public partial class PopupRewardControl : MonoBehaviour {

    /// <summary>
    /// Marks the daily-access roulette as started. It plays START_ROULETTE, sets
    /// m_bIsDailyAccessRewardRoullet, shows the image on Display6's get-reward button and locks
    /// that button. UpdateDailyAccessGetReward calls it only after every slot has been filled.
    /// </summary>
    void OnDailyAccessStartRoullet()
    {
        PlaySound("START_ROULETTE");
        m_bIsDailyAccessRewardRoullet = true;
        m_trnfBg.Find("Displays/Display6/ImageBackground/ButtonGetReward/Image").gameObject.SetActive(true);
        // A non-interactable Unity Button raises no onClick, so this button can't send another
        // claim until other code sets interactable back to true.
        m_trnfBg.Find("Displays/Display6/ImageBackground/ButtonGetReward").GetComponent<Button>().interactable = false;
    }


    /// <summary>
    /// Fills the TextPurpose, TextPoint and TextProgress children of trnf for entry attrNum of
    /// Config.instance.DailyActiveEntryList. The entry counts as finished when its target cnt is at
    /// most the progress from CheckActivitiesAttrValue. attrNum must be a valid index into that
    /// list, and trnf must have those three children.
    /// </summary>
    private void OnSetActivitiesAttr(Transform trnf, int attrNum)
    {
        // currentVal uses the same unit as cnt: whole minutes for play-time entries and a plain
        // count for the others.
        int currentVal = CheckActivitiesAttrValue(Config.instance.DailyActiveEntryList[attrNum]);
        int goal = Config.instance.DailyActiveEntryList[attrNum].ObjectValue;
        int cnt = Config.instance.DailyActiveEntryList[attrNum].ObjectCount;

        // Play-time targets are stored as seconds in ObjectValue, so they become whole minutes by
        // integer division. 1800 gives 30, and 1799 gives 29.
        if (Config.instance.DailyActiveEntryList[attrNum].ObjectType == (short)DailyActiveObjectType.PLAY_TIME_SEC)
        {
            cnt = Config.instance.DailyActiveEntryList[attrNum].ObjectValue / 60;
        }

        

        //일일활동 조건 달성 했으면
        if (cnt <= currentVal)
        {
            // Name is used as a composite format string, with the target as argument {0}. Finished
            // rows are wrapped in a green rich-text color tag, which only shows if rich text is
            // enabled on the Text.
            trnf.Find("TextPurpose").GetComponent<Text>().text = "<color=#74E521FF>" + string.Format(Config.instance.DailyActiveEntryList[attrNum].Name, cnt) + "</color>";
            // VIP characters (VIPLevel above 0) see their level's AdditionalActivePoint in
            // parentheses. ActivePoint 1500 with a bonus of 5 shows "1,500(+5)". The "#,##0"
            // format groups thousands with the current culture's separator.
            if(Config.instance.SelectedPlayCharacter.VIPLevel>0)
            {
                trnf.Find("TextPoint").GetComponent<Text>().text = "<color=#74E521FF>" + Config.instance.DailyActiveEntryList[attrNum].ActivePoint.ToString("#,##0") +
                    "(+" + Config.instance.SelectedPlayCharacter.GetMyVIPLevel().AdditionalActivePoint + ")" + "</color>";
            }
            else
            {
                trnf.Find("TextPoint").GetComponent<Text>().text = "<color=#74E521FF>" + Config.instance.DailyActiveEntryList[attrNum].ActivePoint.ToString("#,##0") + "</color>";
            }
            // A finished row shows target/target, so 40 played minutes against a 30-minute goal
            // still reads 30/30.
            trnf.Find("TextProgress").GetComponent<Text>().text = "<color=#74E521FF>" + cnt + "/" + cnt + "</color>";
            // Only finished rows add to m_nTotalActivePoint, and each adds its base points plus
            // the VIP bonus (0 without VIP), for example 1500 + 5 = 1505. This method never resets
            // the field, so the caller has to clear it before a pass over the rows. Otherwise
            // totals pile up across refreshes.
            int additionalActivePoint = 0;
            if (Config.instance.SelectedPlayCharacter.VIPLevel > 0)
            {
                additionalActivePoint = Config.instance.SelectedPlayCharacter.GetMyVIPLevel().AdditionalActivePoint;
            }

            //총 포인트
            m_nTotalActivePoint += Config.instance.DailyActiveEntryList[attrNum].ActivePoint + additionalActivePoint;
        }
        else      //미달성 상태
        {
            // Unfinished rows keep the Text's default color, but still insert the target into the
            // Name format.
            trnf.Find("TextPurpose").GetComponent<Text>().text = string.Format(Config.instance.DailyActiveEntryList[attrNum].Name, cnt);


            // In an unfinished row only the VIP bonus part is colored (yellow), so the base points
            // stay in the default color.
            if (Config.instance.SelectedPlayCharacter.VIPLevel > 0)
            {
                trnf.Find("TextPoint").GetComponent<Text>().text = Config.instance.DailyActiveEntryList[attrNum].ActivePoint.ToString("#,##0") + 
                    "<color=#FFD52CFF>(+" + Config.instance.SelectedPlayCharacter.GetMyVIPLevel().AdditionalActivePoint + ")" + "</color>";
            }
            else
            {
                trnf.Find("TextPoint").GetComponent<Text>().text = Config.instance.DailyActiveEntryList[attrNum].ActivePoint.ToString("#,##0");
            }
            // Shows real progress against the target, for example "12/30".
            trnf.Find("TextProgress").GetComponent<Text>().text = currentVal + "/" + cnt;
        }
    }


    //해당 퀘스트 조건 달성했는지
    private int CheckActivitiesAttrValue(DailyActiveEntry dailyActiveEntry)
    {
        // Returns an entry's progress in the unit OnSetActivitiesAttr compares against: minutes
        // for play time and counts for the rest. The result starts at 0 and stays 0 for any type
        // the switch below doesn't list.
        int currentVal = 0;

        // When the stored count equals the target count, the entry is treated as done and the
        // target itself is returned. For play time that target uses the same /60 conversion as
        // OnSetActivitiesAttr, so cnt <= currentVal holds there.
        if (dailyActiveEntry.CurrentObjectCount == dailyActiveEntry.ObjectCount)
        {
            // Play-time entries that are done return minutes, not ObjectCount, so they match the
            // minute target the row compares with.
            if (dailyActiveEntry.ObjectType == (short)DailyActiveObjectType.PLAY_TIME_SEC)
            {
                return dailyActiveEntry.ObjectValue / 60;
            }

            return dailyActiveEntry.ObjectCount;
        }

        // Otherwise the value depends on the objective type. Most types simply read the stored
        // count.
        switch (dailyActiveEntry.ObjectType)
        {
            case (short)DailyActiveObjectType.PLAY_TIME_SEC:
                // Play time is measured, not stored. It is the gap between the current server time
                // and the character's login time. Duration() makes the gap positive even if the
                // two clocks are reversed. The whole seconds are then divided by 60, so 5730
                // seconds gives 95 minutes.
                currentVal = (int)(((DateTime)Config.instance.GameConfig.GetCurrentServerTime() - (DateTime)m_character.StartCharacterLoginTime).Duration().TotalSeconds) / 60;
                break;
            // These count-based types (field PvE, PvP, decomposition, mana use, attribute-up,
            // ascension, dungeon clear, defense, scroll use) report CurrentObjectCount unchanged.
            case (short)DailyActiveObjectType.FIELD_PVE:
                currentVal = dailyActiveEntry.CurrentObjectCount;
                break;
            case (short)DailyActiveObjectType.PVP_RECORD:
                currentVal = dailyActiveEntry.CurrentObjectCount;
                break;
            case (short)DailyActiveObjectType.DECOMPOSITION:
                currentVal = dailyActiveEntry.CurrentObjectCount;
                break;
            case (short)DailyActiveObjectType.USE_MANA:
                currentVal = dailyActiveEntry.CurrentObjectCount;
                break;
            case (short)DailyActiveObjectType.HERO_ATTR_UP:
                currentVal = dailyActiveEntry.CurrentObjectCount;
                break;
            case (short)DailyActiveObjectType.CURRENT_ASCE_NO:
                currentVal = dailyActiveEntry.CurrentObjectCount;
                break;
            case (short)DailyActiveObjectType.DUNGEON_CLEAR:
                currentVal = dailyActiveEntry.CurrentObjectCount;
                break;
			case (short)DailyActiveObjectType.DC_DEFENSE:
				currentVal = dailyActiveEntry.CurrentObjectCount;
				break;
			case (short)DailyActiveObjectType.HERO_SCROLL_USE:
				currentVal = dailyActiveEntry.CurrentObjectCount;
				break;


            case (short)DailyActiveObjectType.KILL_MONSTER:
                // Monster kills add m_character.dailyMonsterKillCount to the stored count. For
                // example, 10 stored and 4 on the character report 14.
                currentVal = dailyActiveEntry.CurrentObjectCount + m_character.dailyMonsterKillCount;
                break;
        }

        // A type that is not listed returns 0, so its row stays unfinished unless the early
        // equality check above already ended it.
        return currentVal;
    }

    //다이아 구매하기 버튼 클릭시
    private void DisplayChargeDia()
    {
        // Opens the luxury market popup with argument 8 first, then closes this reward popup, both
        // through _gameUI.
        _gameUI.OpenLuxuryMarketPopup(8);
        _gameUI.CloseRewardPopup();
    }

    //보상받기 버튼 클릭시
    private void OnGetRewardItems(int nType, int nRewardNum = -1)
    {
        // nType picks a RewardType case, and nRewardNum identifies which reward in that category
        // to claim. Each case checks the matching command in ListSendedCommands and returns at
        // once if it is listed. That means repeated clicks send nothing while the earlier request
        // is still listed. A type with no case does nothing.
        switch (nType)
        {
            case (int)RewardType.CONTINUATION_CHARGE:
                {
                    // Listed means the command was already sent. Returning here skips both the
                    // send and the InitDisplay0 refresh.
                    if (Config.instance.ListSendedCommands.Contains((short)ClientCommon.ClientCommandName.ContinuationChargeRewardReceive))
                    {
                        return;
                    }

                    Debug.Log("연속 충전 보상 지급");
                    // The four charge and consume cases send nRewardNum + 1, turning a zero-based
                    // index into a one-based number. Index 2 sends 3, and the default -1 sends 0.
                    SendContinuationChargeRewardReceive(nRewardNum + 1);

                    // Display0 is rebuilt right after sending, before any reply is handled in this
                    // method.
                    InitDisplay0();
                }
                break;
            case (int)RewardType.DAILY_CHARGE:
                {
                    if (Config.instance.ListSendedCommands.Contains((short)ClientCommon.ClientCommandName.DailyChargeRewardReceive))
                    {
                        return;
                    }

                    Debug.Log("매일 충전 보상 지급");
                    // Daily charge follows the same pattern: guard, one-based reward number, then
                    // rebuild Display0.
                    SendDailyChargeRewardReceive(nRewardNum + 1);

                    InitDisplay0();
                }
                break;
            case (int)RewardType.CUMULATIVE_CHARGE:
                {
                    if (Config.instance.ListSendedCommands.Contains((short)ClientCommon.ClientCommandName.AccumulateChargeRewardReceive))
                    {
                        return;
                    }

                    Debug.Log("누적 충전 보상 지급");
                    // Cumulative charge also sends nRewardNum + 1 and rebuilds Display0.
                    SendAccumulateChargeRewardReceive(nRewardNum + 1);

                    InitDisplay0();
                }
                break;
            case (int)RewardType.CUMULATIVE_CONSUM:
                {
                    if (Config.instance.ListSendedCommands.Contains((short)ClientCommon.ClientCommandName.AccumulateConsumeRewardReceive))
                    {
                        return;
                    }

                    Debug.Log("누적 소비량 보상 지급");
                    // Cumulative consumption uses the same one-based conversion and Display0
                    // refresh as the charge cases.
                    SendAccumulateConsumeRewardReceive(nRewardNum + 1);

                    InitDisplay0();
                }
                break;
            case (int)RewardType.POINT30_CARD:
                {
                    if (Config.instance.ListSendedCommands.Contains((short)ClientCommon.ClientCommandName.Day30RewardReceive))
                    {
                        return;
                    }

                    Debug.Log("30플러스 카드 보상 지급");
                    // From here on, the cases pass nRewardNum unchanged to _gameUI's senders and
                    // rebuild no display themselves.
                    _gameUI.SendDay30RewardReceive(nRewardNum);
                }
                break;
            case (int)RewardType.DAILY_ACTIVE:
                {
                    if (Config.instance.ListSendedCommands.Contains((short)ClientCommon.ClientCommandName.DailyActiveGetReward))
                    {
                        return;
                    }

                    Debug.Log("일일 활약도 보상 지급");
                    // The daily active claim passes nRewardNum as given. The public
                    // UpdateDailyActiveGetReward rebuilds Display2.
                    _gameUI.SendDailyActiveGetReward(nRewardNum);
                }
                break;
            case (int)RewardType.HERO_LEVEL:
                {
                    if (Config.instance.ListSendedCommands.Contains((short)ClientCommon.ClientCommandName.HeroLevelGetReward))
                    {
                        return;
                    }

                    Debug.Log("레벨 보상 지급");
                    // Hero level claims also pass the raw number. UpdateHeroLevelGetReward
                    // rebuilds Display3.
                    _gameUI.SendHeroLevelGetReward(nRewardNum);
                }
                break;
            case (int)RewardType.CONTINUATION_LOGIN:
                {
                    if (Config.instance.ListSendedCommands.Contains((short)ClientCommon.ClientCommandName.ContinuationLoginGetReward))
                    {
                        return;
                    }

                    Debug.Log("연속 로그인 보상 지급");
                    // The continuation-login claim sends no reward number, so nRewardNum is
                    // ignored in this case.
                    _gameUI.SendContinuationLoginGetReward();
                }
                break;
            case (int)RewardType.CUMULATIVE_LOGIN:
                {
                    if (Config.instance.ListSendedCommands.Contains((short)ClientCommon.ClientCommandName.AccumulateLoginGetReward))
                    {
                        return;
                    }

                    Debug.Log("누적 로그인 보상 지급");
                    // Cumulative login claims pass the raw number. UpdateAccumulateLoginGetReward
                    // rebuilds Display5.
                    _gameUI.SendAccumulateLoginGetReward(nRewardNum);
                }
                break;
            case (int)RewardType.DAILY_ACCESS:
                {
                    if (Config.instance.ListSendedCommands.Contains((short)ClientCommon.ClientCommandName.DailyAccessGetReward))
                    {
                        return;
                    }

                    Debug.Log("매일 접속 로그인 보상 지급");
                    // Daily-access claims pass the raw number. UpdateDailyAccessGetReward fills
                    // the roulette slots from an array of reward numbers.
                    _gameUI.SendDailyAccessGetReward(nRewardNum);
                }
                break;
            case (int)RewardType.POINT30_DIA:
                {
                    if (Config.instance.ListSendedCommands.Contains((short)ClientCommon.ClientCommandName.Day30DiaRewardReceive))
                    {
                        return;
                    }

                    // This is the only case that writes no Debug.Log line. Otherwise it follows
                    // the same guard-then-send pattern.
                    _gameUI.SendDay30DiaRewardReceive(nRewardNum);
                }
                break;
        }
        
    }

    /// <summary>
    /// Public wrapper that rebuilds Display2 through InitDisplay2. The next two wrappers do the
    /// same for InitDisplay5 and InitDisplay3.
    /// </summary>
    public void UpdateDailyActiveGetReward()
    {
        InitDisplay2();
    }

    public void UpdateAccumulateLoginGetReward()
    {
        InitDisplay5();
    }

    public void UpdateHeroLevelGetReward()
    {
        InitDisplay3();
    }

    /// <summary>
    /// Fills the continuation-login roulette slots on Display4 from rewardNos, then starts that
    /// roulette. rewardNos[i] is the reward number for login day i + 1, and it fills the slot named
    /// Item followed by i.
    /// </summary>
    public void UpdateContinuationLoginGetReward(int[] rewardNos)
    {
        // The start slot is recomputed on every call, so a stale value from an earlier call is
        // never reused.
        m_nContinuationRulletStartCount = 0;
        // If some entry already has ReceivedRewardNo above 0, slots begin at the first such
        // entry's login day minus one. A first received entry with LoginCount 3 gives start index
        // 2, so Item0 and Item1 are left as they are.
        if(Config.instance.ContinuationLoginRewardItemList.Find(a => a.ReceivedRewardNo > 0) != null)
        {
            m_nContinuationRulletStartCount = Config.instance.ContinuationLoginRewardItemList.Find(a => a.ReceivedRewardNo > 0).LoginCount - 1;
        }

        // i is both the rewardNos index and the slot suffix. The loop stops at rewardNos.Length
        // whatever the slot count is, so the array length must not exceed the slots under
        // ImageItems.
        for (int i = m_nContinuationRulletStartCount; i < rewardNos.Length; ++i)
        {
            // The entry must match both the login day (i + 1) and the given reward number. When
            // none matches, the slot is skipped and keeps whatever it showed before.
            ContinuationLoginRewardItem item = Config.instance.ContinuationLoginRewardItemList.Find(a => a.LoginCount == (i + 1) && a.RewardNo == rewardNos[i]);
            if(item == null)
            {
                continue;
            }

            // The icon sprite is loaded from the gui_items bundle as "item_" plus the item id.
            // Transform.Find is case-sensitive, and this screen's slots are named with a capital
            // "Item".
            m_trnfBg.Find("Displays/Display4/ImageDisplay/ImageItems/Item" + i + "/ImageMask/ImageItems/item9/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + Config.instance.ContinuationLoginRewardItemList.Find(a => a.LoginCount == (i + 1) && a.RewardNo == rewardNos[i]).ItemId);
            // The frame sprite comes from the item's grade, written with two digits: grade 3 loads
            // "grd_03" from gui_equipments. The item id must exist in Config.instance.ItemList.
            m_trnfBg.Find("Displays/Display4/ImageDisplay/ImageItems/Item" + i + "/ImageMask/ImageItems/item9/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + Config.instance.ItemList.Find(a => a.ItemId == item.ItemId).Grade.ToString("D2"));
            m_trnfBg.Find("Displays/Display4/ImageDisplay/ImageItems/Item" + i + "/ImageMask/ImageItems/item9/TextCount").gameObject.SetActive(true);
            // The count label is switched on before its text is set, so a slot hidden earlier
            // shows the quantity.
            m_trnfBg.Find("Displays/Display4/ImageDisplay/ImageItems/Item" + i + "/ImageMask/ImageItems/item9/TextCount").GetComponent<Text>().text = item.Count.ToString();


            // The preview item is marked as owned (bOwn true) and carries only its id.
            HeroItem heroItem = SetHeroItem(item.ItemId, true);

            // RemoveAllListeners drops runtime listeners added by earlier calls, so refreshing a
            // slot doesn't stack duplicate sound and detail handlers. Listeners set in the
            // Inspector are not removed.
            m_trnfBg.Find("Displays/Display4/ImageDisplay/ImageItems/Item" + i + "/ImageMask/ImageItems/item9").GetComponent<Button>().onClick.RemoveAllListeners();
            m_trnfBg.Find("Displays/Display4/ImageDisplay/ImageItems/Item" + i + "/ImageMask/ImageItems/item9").GetComponent<Button>().onClick.AddListener(() => { OnPlaySound("BTN"); });
            // The handler captures item and heroItem, which are declared inside the loop body.
            // Each slot therefore opens its own item with its own count.
            m_trnfBg.Find("Displays/Display4/ImageDisplay/ImageItems/Item" + i + "/ImageMask/ImageItems/item9").GetComponent<Button>().onClick.AddListener(() => {
                DisplayHeroItem(heroItem, item.Count, true);
            });
        }
        // The roulette starts only after every slot from the start index onward has been filled.
        OnContinuationStartRoullet();
    }

    /// <summary>
    /// Fills the daily-access roulette slots on Display6, from m_nDailyAccessRewardRulletStartCount
    /// up to m_nDailyAccessMaxRoulletCnt, then starts the roulette. rewardNos is read in order from
    /// index 0, whatever slot the loop starts at.
    /// </summary>
    public void UpdateDailyAccessGetReward(int[] rewardNos)
    {
        int rewardNum = 0;
        // The array is kept in m_arrayRewardNos, so it stays reachable after this call returns.
        m_arrayRewardNos = rewardNos;
        // With start 2 and max 5, slots item2, item3 and item4 take rewardNos[0], [1] and [2].
        // rewardNos needs at least max minus start entries, or indexing it throws.
        for (int i = m_nDailyAccessRewardRulletStartCount; i < m_nDailyAccessMaxRoulletCnt; ++i)
        {
            // The reward is looked up by RewardNo alone and must exist, because its fields are
            // read right away with no null check.
            DailyAccessReward tempDailyAccessReward = Config.instance.DailyAccessRewardList.Find(a => a.RewardNo == rewardNos[rewardNum]);

            // These slots are named with a lowercase "item", unlike Display4. Icon and frame
            // sprites use the same bundle naming as the continuation-login slots.
            m_trnfBg.Find("Displays/Display6/ImageBackground/ImageItems/item" + i + "/ImageMask/ImageItems/item9/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + tempDailyAccessReward.ItemId);
            m_trnfBg.Find("Displays/Display6/ImageBackground/ImageItems/item" + i + "/ImageMask/ImageItems/item9/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + Config.instance.ItemList.Find(a => a.ItemId == tempDailyAccessReward.ItemId).Grade.ToString("D2"));
            // The count label is enabled and set to the reward's Count, for example "5".
            m_trnfBg.Find("Displays/Display6/ImageBackground/ImageItems/item" + i + "/ImageMask/ImageItems/item9/TextCount").gameObject.SetActive(true);
            m_trnfBg.Find("Displays/Display6/ImageBackground/ImageItems/item" + i + "/ImageMask/ImageItems/item9/TextCount").GetComponent<Text>().text = tempDailyAccessReward.Count.ToString();


            // The preview is an owned HeroItem holding just the reward's item id.
            HeroItem heroItem = SetHeroItem(tempDailyAccessReward.ItemId, true);
            
            // Clearing first stops repeated calls from stacking handlers on the same slot button.
            m_trnfBg.Find("Displays/Display6/ImageBackground/ImageItems/item" + i + "/ImageMask/ImageItems/item9").GetComponent<Button>().onClick.RemoveAllListeners();
            m_trnfBg.Find("Displays/Display6/ImageBackground/ImageItems/item" + i + "/ImageMask/ImageItems/item9").GetComponent<Button>().onClick.AddListener(() => { OnPlaySound("BTN"); });
            // tempDailyAccessReward is declared inside the loop body, so each slot's handler shows
            // its own reward's count.
            m_trnfBg.Find("Displays/Display6/ImageBackground/ImageItems/item" + i + "/ImageMask/ImageItems/item9").GetComponent<Button>().onClick.AddListener(() => {
                DisplayHeroItem(heroItem, tempDailyAccessReward.Count, true);
            });
            // rewardNum advances with i, which keeps array position and slot offset in step
            // (rewardNum = i - start).
            rewardNum++;
        }
        // Starting the roulette also locks the get-reward button until other code re-enables it.
        OnDailyAccessStartRoullet();
    }

    /// <summary>
    /// Builds an unowned, identified HeroGear for preview from the gear id and grade in setGear.
    /// Every stat is set to its table maximum, with no enchant or elemental id applied. The gear id
    /// must exist in GearList, and its tier must exist in GearTierList, because both lookups are
    /// read without null checks.
    /// </summary>
    private HeroGear SetHeroGear(AccumulateLoginRewardItem setGear)
    {
        // This list is only used to decide, stat by stat, whether a row exists for that attribute
        // and type. Each stat's value then comes from SetAttrValue's own search of the full table.
        List<GearAttr> findGearAttr = Config.instance.GearAttrList.FindAll(a => a.GearId == setGear.GearId);
        // The tier selects the GearTierList row whose MaxElementalLevel becomes the preview's
        // elemental level.
        int itemTier = Config.instance.GearList.Find(a => a.GearId == setGear.GearId).Tier;

        // ORIGINAL rows feed the base stats, POTENTIAL rows feed the Opt stats, and GRADE rows
        // feed the Bless stats. When a stat has a row, its attribute id is passed to SetAttrValue.
        // When it has none, the HARD_CODED enum value is passed as the attribute id and is looked
        // up the same way. SetAttrValue returns a float, so the int casts drop the fraction. Only
        // the two speed fields keep it.
        HeroGear hgObject = new HeroGear
        {
            AccountHeroGearId = string.Empty,
            GearId = setGear.GearId,
            Grade = setGear.GearGrade,
            Owned = false,
            Identified = true,
            EnchantLevel = 0,
            ElementalId = 0,
            ElementalLevel = Config.instance.GearTierList.Find(a => a.Tier == itemTier).MaxElementalLevel,
            SocketCount = Config.instance.GearList.Find(a => a.GearId == setGear.GearId).MaxSocketCount,
            
            Strength = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.ORIGINAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.STRENGTH && a.Type == (short)GearAttr.GearAttrType.ORIGINAL) != null ? (int)Hero.HeroAttribute.STRENGTH : (int)GearAttr.GearAttrType.HARD_CODED),

            Agility = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.ORIGINAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.AGILITY && a.Type == (short)GearAttr.GearAttrType.ORIGINAL) != null ? (int)Hero.HeroAttribute.AGILITY : (int)GearAttr.GearAttrType.HARD_CODED),

            Stamina = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.ORIGINAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.STAMINA && a.Type == (short)GearAttr.GearAttrType.ORIGINAL) != null ? (int)Hero.HeroAttribute.STAMINA : (int)GearAttr.GearAttrType.HARD_CODED),

            Intelligence = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.ORIGINAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.INTELLIGENCE && a.Type == (short)GearAttr.GearAttrType.ORIGINAL) != null ? (int)Hero.HeroAttribute.INTELLIGENCE : (int)GearAttr.GearAttrType.HARD_CODED),

            MaxHp = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.ORIGINAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.MAX_HP && a.Type == (short)GearAttr.GearAttrType.ORIGINAL) != null ? (int)Hero.HeroAttribute.MAX_HP : (int)GearAttr.GearAttrType.HARD_CODED),

            MaxMp = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.ORIGINAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.MAX_MP && a.Type == (short)GearAttr.GearAttrType.ORIGINAL) != null ? (int)Hero.HeroAttribute.MAX_MP : (int)GearAttr.GearAttrType.HARD_CODED),
            
            PhysicalOffense = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.ORIGINAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.PHYSICAL_OFFENCE && a.Type == (short)GearAttr.GearAttrType.ORIGINAL) != null ? (int)Hero.HeroAttribute.PHYSICAL_OFFENCE : (int)GearAttr.GearAttrType.HARD_CODED),
            
            MagicalOffense = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.ORIGINAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.MAGICAL_OFFENCE && a.Type == (short)GearAttr.GearAttrType.ORIGINAL) != null ? (int)Hero.HeroAttribute.MAGICAL_OFFENCE : (int)GearAttr.GearAttrType.HARD_CODED),
            
            PhysicalDefense = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.ORIGINAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.PHYSICAL_DEFENCE && a.Type == (short)GearAttr.GearAttrType.ORIGINAL) != null ? (int)Hero.HeroAttribute.PHYSICAL_DEFENCE : (int)GearAttr.GearAttrType.HARD_CODED),

            MagicalDefense = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.ORIGINAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.MAGICAL_DEFENCE && a.Type == (short)GearAttr.GearAttrType.ORIGINAL) != null ? (int)Hero.HeroAttribute.MAGICAL_DEFENCE : (int)GearAttr.GearAttrType.HARD_CODED),
            
            Accuracy = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.ORIGINAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.ACCURACY && a.Type == (short)GearAttr.GearAttrType.ORIGINAL) != null ? (int)Hero.HeroAttribute.ACCURACY : (int)GearAttr.GearAttrType.HARD_CODED),
            
            Dodge = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.ORIGINAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.DODGE && a.Type == (short)GearAttr.GearAttrType.ORIGINAL) != null ? (int)Hero.HeroAttribute.DODGE : (int)GearAttr.GearAttrType.HARD_CODED),
            
            Critical = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.ORIGINAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.CRITICAL && a.Type == (short)GearAttr.GearAttrType.ORIGINAL) != null ? (int)Hero.HeroAttribute.CRITICAL : (int)GearAttr.GearAttrType.HARD_CODED),
            
            Block = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.ORIGINAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.BLOCK && a.Type == (short)GearAttr.GearAttrType.ORIGINAL) != null ? (int)Hero.HeroAttribute.BLOCK : (int)GearAttr.GearAttrType.HARD_CODED),

            AttackSpeed = SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.ORIGINAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.ATTACK_SPEED && a.Type == (short)GearAttr.GearAttrType.ORIGINAL) != null ? (int)Hero.HeroAttribute.ATTACK_SPEED : (int)GearAttr.GearAttrType.HARD_CODED),
            
            MoveSpeed = SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.ORIGINAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.MOVE_SPEED && a.Type == (short)GearAttr.GearAttrType.ORIGINAL) != null ? (int)Hero.HeroAttribute.MOVE_SPEED : (int)GearAttr.GearAttrType.HARD_CODED),
            
            PhysicalOffenseAmp = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.ORIGINAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.PHYSICAL_OFFENCE_AMP && a.Type == (short)GearAttr.GearAttrType.ORIGINAL) != null ? (int)Hero.HeroAttribute.PHYSICAL_OFFENCE_AMP : (int)GearAttr.GearAttrType.HARD_CODED),

            MagicalOffenseAmp = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.ORIGINAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.MAGICAL_OFFENCE_AMP && a.Type == (short)GearAttr.GearAttrType.ORIGINAL) != null ? (int)Hero.HeroAttribute.MAGICAL_OFFENCE_AMP : (int)GearAttr.GearAttrType.HARD_CODED),

            PhysicalDefenseAmp = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.ORIGINAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.PHYSICAL_DEFENCE_AMP && a.Type == (short)GearAttr.GearAttrType.ORIGINAL) != null ? (int)Hero.HeroAttribute.PHYSICAL_DEFENCE_AMP : (int)GearAttr.GearAttrType.HARD_CODED),

            MagicalDefenseAmp = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.ORIGINAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.MAGICAL_DEFENCE_AMP && a.Type == (short)GearAttr.GearAttrType.ORIGINAL) != null ? (int)Hero.HeroAttribute.MAGICAL_DEFENCE_AMP : (int)GearAttr.GearAttrType.HARD_CODED),

            HpAmp = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.ORIGINAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.HP_AMP && a.Type == (short)GearAttr.GearAttrType.ORIGINAL) != null ? (int)Hero.HeroAttribute.HP_AMP : (int)GearAttr.GearAttrType.HARD_CODED),

            OptStrength = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.POTENTIAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.STRENGTH && a.Type == (short)GearAttr.GearAttrType.POTENTIAL) != null ? (int)Hero.HeroAttribute.STRENGTH : (int)GearAttr.GearAttrType.HARD_CODED),

            OptAgility = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.POTENTIAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.AGILITY && a.Type == (short)GearAttr.GearAttrType.POTENTIAL) != null ? (int)Hero.HeroAttribute.AGILITY : (int)GearAttr.GearAttrType.HARD_CODED),

            OptIntelligence = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.POTENTIAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.INTELLIGENCE && a.Type == (short)GearAttr.GearAttrType.POTENTIAL) != null ? (int)Hero.HeroAttribute.INTELLIGENCE : (int)GearAttr.GearAttrType.HARD_CODED),

            OptStamina = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.POTENTIAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.STAMINA && a.Type == (short)GearAttr.GearAttrType.POTENTIAL) != null ? (int)Hero.HeroAttribute.STAMINA : (int)GearAttr.GearAttrType.HARD_CODED),

            OptMaxHp = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.POTENTIAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.MAX_HP && a.Type == (short)GearAttr.GearAttrType.POTENTIAL) != null ? (int)Hero.HeroAttribute.MAX_HP : (int)GearAttr.GearAttrType.HARD_CODED),
            
            OptMaxMp = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.POTENTIAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.MAX_MP && a.Type == (short)GearAttr.GearAttrType.POTENTIAL) != null ? (int)Hero.HeroAttribute.MAX_MP : (int)GearAttr.GearAttrType.HARD_CODED),
            
            OptPhysicalOffense = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.POTENTIAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.PHYSICAL_OFFENCE && a.Type == (short)GearAttr.GearAttrType.POTENTIAL) != null ? (int)Hero.HeroAttribute.PHYSICAL_OFFENCE : (int)GearAttr.GearAttrType.HARD_CODED),

            OptMagicalOffense = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.POTENTIAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.MAGICAL_OFFENCE && a.Type == (short)GearAttr.GearAttrType.POTENTIAL) != null ? (int)Hero.HeroAttribute.MAGICAL_OFFENCE : (int)GearAttr.GearAttrType.HARD_CODED),

            OptPhysicalDefense = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.POTENTIAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.PHYSICAL_DEFENCE && a.Type == (short)GearAttr.GearAttrType.POTENTIAL) != null ? (int)Hero.HeroAttribute.PHYSICAL_DEFENCE : (int)GearAttr.GearAttrType.HARD_CODED),
            
            OptMagicalDefense = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.POTENTIAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.MAGICAL_DEFENCE && a.Type == (short)GearAttr.GearAttrType.POTENTIAL) != null ? (int)Hero.HeroAttribute.MAGICAL_DEFENCE : (int)GearAttr.GearAttrType.HARD_CODED),
            
            OptAccuracy = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.POTENTIAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.ACCURACY && a.Type == (short)GearAttr.GearAttrType.POTENTIAL) != null ? (int)Hero.HeroAttribute.ACCURACY : (int)GearAttr.GearAttrType.HARD_CODED),
            
            OptDodge = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.POTENTIAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.DODGE && a.Type == (short)GearAttr.GearAttrType.POTENTIAL) != null ? (int)Hero.HeroAttribute.DODGE : (int)GearAttr.GearAttrType.HARD_CODED),
            
            OptCritical = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.POTENTIAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.CRITICAL && a.Type == (short)GearAttr.GearAttrType.POTENTIAL) != null ? (int)Hero.HeroAttribute.CRITICAL : (int)GearAttr.GearAttrType.HARD_CODED),

            OptBlock = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.POTENTIAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.BLOCK && a.Type == (short)GearAttr.GearAttrType.POTENTIAL) != null ? (int)Hero.HeroAttribute.BLOCK : (int)GearAttr.GearAttrType.HARD_CODED),
            
            OptAttackSpeed = SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.POTENTIAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.ATTACK_SPEED && a.Type == (short)GearAttr.GearAttrType.POTENTIAL) != null ? (int)Hero.HeroAttribute.ATTACK_SPEED : (int)GearAttr.GearAttrType.HARD_CODED),
            
            OptMoveSpeed = SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.POTENTIAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.MOVE_SPEED && a.Type == (short)GearAttr.GearAttrType.POTENTIAL) != null ? (int)Hero.HeroAttribute.MOVE_SPEED : (int)GearAttr.GearAttrType.HARD_CODED),
            
            OptPhysicalOffenseAmp = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.POTENTIAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.PHYSICAL_OFFENCE_AMP && a.Type == (short)GearAttr.GearAttrType.POTENTIAL) != null ? (int)Hero.HeroAttribute.PHYSICAL_OFFENCE_AMP : (int)GearAttr.GearAttrType.HARD_CODED),
            
            OptMagicalOffenseAmp = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.POTENTIAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.MAGICAL_OFFENCE_AMP && a.Type == (short)GearAttr.GearAttrType.POTENTIAL) != null ? (int)Hero.HeroAttribute.MAGICAL_OFFENCE_AMP : (int)GearAttr.GearAttrType.HARD_CODED),

            OptHpAmp = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.POTENTIAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.HP_AMP && a.Type == (short)GearAttr.GearAttrType.POTENTIAL) != null ? (int)Hero.HeroAttribute.HP_AMP : (int)GearAttr.GearAttrType.HARD_CODED),

            OptMpAmp = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.POTENTIAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.MP_AMP && a.Type == (short)GearAttr.GearAttrType.POTENTIAL) != null ? (int)Hero.HeroAttribute.MP_AMP : (int)GearAttr.GearAttrType.HARD_CODED),

            OptHpPerSecond = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.POTENTIAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.HP_PER_SECOND && a.Type == (short)GearAttr.GearAttrType.POTENTIAL) != null ? (int)Hero.HeroAttribute.HP_PER_SECOND : (int)GearAttr.GearAttrType.HARD_CODED),

            OptMpPerSecond = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.POTENTIAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.MP_PER_SECOND && a.Type == (short)GearAttr.GearAttrType.POTENTIAL) != null ? (int)Hero.HeroAttribute.MP_PER_SECOND : (int)GearAttr.GearAttrType.HARD_CODED),

            OptHpPerHit = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.POTENTIAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.HP_PER_HIT && a.Type == (short)GearAttr.GearAttrType.POTENTIAL) != null ? (int)Hero.HeroAttribute.HP_PER_HIT : (int)GearAttr.GearAttrType.HARD_CODED),
            
            OptMpPerHit = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.POTENTIAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.MP_PER_HIT && a.Type == (short)GearAttr.GearAttrType.POTENTIAL) != null ? (int)Hero.HeroAttribute.MP_PER_HIT : (int)GearAttr.GearAttrType.HARD_CODED),
            
            OptAddDamage = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.POTENTIAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.ADD_DAMAGE && a.Type == (short)GearAttr.GearAttrType.POTENTIAL) != null ? (int)Hero.HeroAttribute.ADD_DAMAGE : (int)GearAttr.GearAttrType.HARD_CODED),

            OptDamageReduction = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.POTENTIAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.DAMAGE_REDUCTION && a.Type == (short)GearAttr.GearAttrType.POTENTIAL) != null ? (int)Hero.HeroAttribute.DAMAGE_REDUCTION : (int)GearAttr.GearAttrType.HARD_CODED),

            OptDamageReflex = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.POTENTIAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.DAMAGE_REFLEX && a.Type == (short)GearAttr.GearAttrType.POTENTIAL) != null ? (int)Hero.HeroAttribute.DAMAGE_REFLEX : (int)GearAttr.GearAttrType.HARD_CODED),
            
            OptAllStat = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.POTENTIAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.ALL_STATE && a.Type == (short)GearAttr.GearAttrType.POTENTIAL) != null ? (int)Hero.HeroAttribute.ALL_STATE : (int)GearAttr.GearAttrType.HARD_CODED),

            OptPhysicalDefenseAmp = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.POTENTIAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.PHYSICAL_DEFENCE_AMP && a.Type == (short)GearAttr.GearAttrType.POTENTIAL) != null ? (int)Hero.HeroAttribute.PHYSICAL_DEFENCE_AMP : (int)GearAttr.GearAttrType.HARD_CODED),

            OptMagicalDefenseAmp = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.POTENTIAL, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.MAGICAL_DEFENCE_AMP && a.Type == (short)GearAttr.GearAttrType.POTENTIAL) != null ? (int)Hero.HeroAttribute.MAGICAL_DEFENCE_AMP : (int)GearAttr.GearAttrType.HARD_CODED),

            BlessStrength = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.GRADE, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.STRENGTH && a.Type == (short)GearAttr.GearAttrType.GRADE) != null ? (int)Hero.HeroAttribute.STRENGTH : (int)GearAttr.GearAttrType.HARD_CODED),

            BlessAgility = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.GRADE, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.AGILITY && a.Type == (short)GearAttr.GearAttrType.GRADE) != null ? (int)Hero.HeroAttribute.AGILITY : (int)GearAttr.GearAttrType.HARD_CODED),

            BlessIntelligence = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.GRADE, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.INTELLIGENCE && a.Type == (short)GearAttr.GearAttrType.GRADE) != null ? (int)Hero.HeroAttribute.INTELLIGENCE : (int)GearAttr.GearAttrType.HARD_CODED),

            BlessStamina = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.GRADE, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.STAMINA && a.Type == (short)GearAttr.GearAttrType.GRADE) != null ? (int)Hero.HeroAttribute.STAMINA : (int)GearAttr.GearAttrType.HARD_CODED),

            BlessCritical = (int)SetAttrValue(setGear.GearId, (int)GearAttr.GearAttrType.GRADE, findGearAttr.Find(a => a.AttrId == (int)Hero.HeroAttribute.CRITICAL && a.Type == (short)GearAttr.GearAttrType.GRADE) != null ? (int)Hero.HeroAttribute.CRITICAL : (int)GearAttr.GearAttrType.HARD_CODED),

            AttrEnchantLevel = 0,
        };
      
        // The gear is returned without being added to any collection here.
        return hgObject;
    }

    /// <summary>
    /// Returns the MaxValue of the GearAttrList row that matches the gear id, attribute type and
    /// attribute id, or 0 when no row matches.
    /// </summary>
    private float SetAttrValue(int gearId, int type, int attrId)
    {
        // The first matching row wins, so duplicate rows for one gear, type and attribute use the
        // earliest.
        GearAttr findGearAttr = Config.instance.GearAttrList.Find(a => a.GearId == gearId && a.Type == type && a.AttrId == attrId);

        if (findGearAttr == null)
        {
            return 0;
        }

        // A row whose MaxValue is 0 gives 0, the same as a missing row.
        if (findGearAttr.MaxValue == 0)
        {
            return 0;
        }

        // The maximum is returned as stored, with no grade or enchant scaling. A row with MaxValue
        // 12.5 yields 12.5.
        return findGearAttr.MaxValue;
    }

    /// <summary>
    /// Creates a bare HeroItem that holds only ItemId and Owned. It is not owned unless bOwn is
    /// passed; both roulette fill methods pass true.
    /// </summary>
    private HeroItem SetHeroItem(int itemId, bool bOwn = false)
    {
        HeroItem heroItem = new HeroItem
        {
            ItemId = itemId,
            Owned = bOwn,
        };

        // All other HeroItem fields keep their defaults, so display code only gets the id and the
        // ownership flag.
        return heroItem;
    }
}
