/*
 * Fills the tab pages of a reward popup from data on Config.instance and wires their buttons to
 * reward, purchase and share actions. The InitDisplay methods find child transforms by path under
 * m_trnfBg and set texts, sprites, active flags and click listeners each time they run;
 * InitDisplay5 and InitDisplay7 also build their list rows from bundle prefabs, but only while the
 * list container does not hold those rows yet. Before new listeners are added, RemoveAllListeners
 * is called, so repeated refreshes do not stack handlers. The left and top toggle handlers take a
 * page number from the last character of the toggle name, show that page, hide the others and
 * create a page that is not yet in the hierarchy. The share page runs a
 * FirebaseDynamicLinkNACommand and reports failures from its Finished handler.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class PopupRewardControl : MonoBehaviour
{
    /// <summary>
    /// Builds and refreshes the cumulative-login page: one row per AccumulateLoginRewardList entry,
    /// then a status and claim button per row based on m_character.AccLoginCount.
    /// </summary>
    private void InitDisplay5()
    {
        var trnfParentContent = m_trnfBg.Find("Displays/Display5/ImageItem/Scroll View/Viewport/Content");

        // Rows are created only on the first call; later calls reuse them by name, so the status
        // loop below relies on row "CumulativeAttr"+i matching list index i.
        if (trnfParentContent.childCount == 0)
        {
            for (int i = 0; i < Config.instance.AccumulateLoginRewardList.Count; i++)
            {
                var prefabCumulative = Config.instance.LoadBundleAsset<GameObject>("gui_reward", "CumulativeAttr").transform;

                Transform trnfCumulative = Object.Instantiate(prefabCumulative);
                RectTransform rtranCumulative = trnfCumulative.GetComponent<RectTransform>();
                // The status loop finds the row again by this name, e.g. list index 2 becomes
                // "CumulativeAttr2".
                trnfCumulative.name = "CumulativeAttr" + i;
                trnfCumulative.SetParent(trnfParentContent);
                // SetParent keeps the world position by default, so the local position and scale
                // are reset afterwards to place the row cleanly inside the layout content.
                rtranCumulative.anchoredPosition3D = Vector3.zero;
                rtranCumulative.localScale = new Vector3(1f, 1f, 1f);

                // idx is the next free slot ("Items/item"+idx) in this row and advances only when
                // an entry is shown, so skipped entries leave no gaps; e.g. entries of type 1 for
                // another hero, 2, 2 fill item0 and item1.
                var idx = 0;

                for (int j = 0; j < Config.instance.AccumulateLoginRewardList[i].AccumulateLoginRewardItemList.Count; j++)
                {
                    switch (Config.instance.AccumulateLoginRewardList[i].AccumulateLoginRewardItemList[j].Type)
                    {
                        // Gear entries are shown only for the selected character: HeroId is
                        // compared with CharacterId when the character is advanced, otherwise with
                        // ParentHeroId. Types other than 1 and 2 are not shown.
                        case 1:
                            int heroId = Config.instance.AccumulateLoginRewardList[i].AccumulateLoginRewardItemList[j].HeroId;
                            if(Config.instance.SelectedPlayCharacter.IsAdvanced ? heroId == m_character.CharacterId : heroId == m_character.ParentHeroId)
                            {
                                trnfCumulative.Find("Items/item" + idx + "/ImageEquipment").gameObject.SetActive(true);
                                trnfCumulative.Find("Items/item" + idx + "/ImageBelong").gameObject.SetActive(true);
                                // Sprite names are built from the entry: "eqmt_" plus GearId, and
                                // the frame uses the grade as two digits, e.g. grade 3 gives
                                // "grd_03".
                                trnfCumulative.Find("Items/item" + idx + "/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + Config.instance.AccumulateLoginRewardList[i].AccumulateLoginRewardItemList[j].GearId);
                                trnfCumulative.Find("Items/item" + idx + "/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + Config.instance.AccumulateLoginRewardList[i].AccumulateLoginRewardItemList[j].GearGrade.ToString("00"));

                                trnfCumulative.Find("Items/item" + idx).GetComponent<Button>().onClick.RemoveAllListeners();

                                // heroGear is declared inside the loop body, so each click
                                // listener captures the gear of its own entry.
                                HeroGear heroGear = SetHeroGear(Config.instance.AccumulateLoginRewardList[i].AccumulateLoginRewardItemList[j]);
                                trnfCumulative.Find("Items/item" + idx).GetComponent<Button>().onClick.AddListener(() => OnPlaySound("BTN"));
                                trnfCumulative.Find("Items/item" + idx).GetComponent<Button>().onClick.AddListener(() => DisplayHeroGear(heroGear, false));

                                idx++;
                            }
                            break;
                        // Item entries are always shown, with their icon, count and a frame whose
                        // grade is read from the ItemList entry with the same ItemId, so that
                        // ItemId is expected to exist in ItemList.
                        case 2:
                            trnfCumulative.Find("Items/item" + idx + "/ImageEquipment").gameObject.SetActive(true);
                            trnfCumulative.Find("Items/item" + idx + "/ImageBelong").gameObject.SetActive(true);
                            trnfCumulative.Find("Items/item" + idx + "/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + Config.instance.AccumulateLoginRewardList[i].AccumulateLoginRewardItemList[j].ItemId);
                            trnfCumulative.Find("Items/item" + idx + "/TextCount").GetComponent<Text>().text = Config.instance.AccumulateLoginRewardList[i].AccumulateLoginRewardItemList[j].ItemCount.ToString();
                            trnfCumulative.Find("Items/item" + idx + "/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + Config.instance.ItemList.Find(a => a.ItemId == Config.instance.AccumulateLoginRewardList[i].AccumulateLoginRewardItemList[j].ItemId).Grade.ToString("00"));

                            HeroItem heroItem = SetHeroItem(Config.instance.AccumulateLoginRewardList[i].AccumulateLoginRewardItemList[j].ItemId, true);
                            // The count is copied into a local so the listener keeps this entry's
                            // value instead of reading the list later.
                            int nCount = Config.instance.AccumulateLoginRewardList[i].AccumulateLoginRewardItemList[j].ItemCount;
                            trnfCumulative.Find("Items/item" + idx).GetComponent<Button>().onClick.RemoveAllListeners();
                            trnfCumulative.Find("Items/item" + idx).GetComponent<Button>().onClick.AddListener(() => OnPlaySound("BTN"));
                            trnfCumulative.Find("Items/item" + idx).GetComponent<Button>().onClick.AddListener(() => DisplayHeroItem(heroItem, nCount, true));

                            idx++;
                            break;
                    }
                }
            }
        }

        var nReceiveCount = 0;

        for (int i = 0; i < Config.instance.AccumulateLoginRewardList.Count; i++)
        {
            // The "#,##0" format adds group separators, e.g. 12500 shows as "12,500" under a
            // culture that uses commas.
            trnfParentContent.Find("CumulativeAttr" + i + "/ImageMagicPowder/Text").GetComponent<Text>().text = Config.instance.AccumulateLoginRewardList[i].MagicPowder.ToString("#,##0");

            if (Config.instance.AccumulateLoginRewardList[i].LoginCount <= m_character.AccLoginCount)
            {
                nReceiveCount = i;
            }            

            // The dictionary text is a format string that takes the row's required LoginCount as
            // its argument.
            trnfParentContent.Find("CumulativeAttr" + i + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A20_TXT_049"], Config.instance.AccumulateLoginRewardList[i].LoginCount);

            // Each row ends in one of three states: reached and claimed (ReceivedLoginCount not 0)
            // shows the complete badge; reached and unclaimed shows an active claim button; not
            // reached shows a disabled button with its overlay image.
            if (Config.instance.AccumulateLoginRewardList[i].LoginCount <= m_character.AccLoginCount)
            {
                if (Config.instance.AccumulateLoginRewardList[i].ReceivedLoginCount != 0)
                {
                    trnfParentContent.Find("CumulativeAttr" + i + "/ImageComplete/Text").GetComponent<Text>().text = Config.instance.Dic["A20_TXT_047"];
                    trnfParentContent.Find("CumulativeAttr" + i + "/ImageComplete").gameObject.SetActive(true);
                    trnfParentContent.Find("CumulativeAttr" + i + "/ButtonGetItem").gameObject.SetActive(false);
                }
                else
                {
                    trnfParentContent.Find("CumulativeAttr" + i + "/ButtonGetItem/Text").GetComponent<Text>().text = Config.instance.Dic["A20_BTN_026"];
                    trnfParentContent.Find("CumulativeAttr" + i + "/ImageComplete").gameObject.SetActive(false);
                    trnfParentContent.Find("CumulativeAttr" + i + "/ButtonGetItem").gameObject.SetActive(true);
                    trnfParentContent.Find("CumulativeAttr" + i + "/ButtonGetItem/Image").gameObject.SetActive(false);
                    trnfParentContent.Find("CumulativeAttr" + i + "/ButtonGetItem").GetComponent<Button>().enabled = true;

                    // num copies the loop variable; a lambda capturing i directly would read the
                    // value i has after the loop when it is clicked.
                    var num = i;

                    trnfParentContent.Find("CumulativeAttr" + i + "/ButtonGetItem").GetComponent<Button>().onClick.RemoveAllListeners();
                    trnfParentContent.Find("CumulativeAttr" + i + "/ButtonGetItem").GetComponent<Button>().onClick.AddListener(() => OnPlaySound("BTN"));
                    // The claim passes 8 and this row's LoginCount to OnGetRewardItems.
                    trnfParentContent.Find("CumulativeAttr" + i + "/ButtonGetItem").GetComponent<Button>().onClick.AddListener(() => OnGetRewardItems(8, Config.instance.AccumulateLoginRewardList[num].LoginCount));
                }
            }
            else
            {
                trnfParentContent.Find("CumulativeAttr" + i + "/ButtonGetItem/Text").GetComponent<Text>().text = Config.instance.Dic["A20_TXT_048"];
                trnfParentContent.Find("CumulativeAttr" + i + "/ImageComplete").gameObject.SetActive(false);
                trnfParentContent.Find("CumulativeAttr" + i + "/ButtonGetItem").gameObject.SetActive(true);
                trnfParentContent.Find("CumulativeAttr" + i + "/ButtonGetItem/Image").gameObject.SetActive(true);
                // Disabling the Button component stops it from handling clicks while the row is
                // still visible.
                trnfParentContent.Find("CumulativeAttr" + i + "/ButtonGetItem").GetComponent<Button>().enabled = false;

            }

        }

        // Refreshes the toggle notice marks after the row states change.
        UpdateToggleNoticeMark();
    }

    /// <summary>
    /// Marks each of four access-time slots as rewarded when DailyAccessRewardList has an entry for
    /// that slot's time with ReceivedRewardNo above 0; slots without such an entry are left as they
    /// are, then the claim button state is recomputed.
    /// </summary>
    private void InitDisplay6()
    {
        for (int i = 0; i < 4; i++)
        {
            // The slot's time is m_arrayLoginTimes[i], so the four slots line up with the first
            // four thresholds.
            if (Config.instance.DailyAccessRewardList.FindAll(a => a.AccessTime == m_arrayLoginTimes[i] && a.ReceivedRewardNo > 0).Count > 0)
            {
                m_trnfBg.Find("Displays/Display6/ImageBackground/ImageItems/item" + i + "/ImageNoInteractable").gameObject.SetActive(false);
                m_trnfBg.Find("Displays/Display6/ImageBackground/ImageItems/item" + i + "/ImageTimeGauge").gameObject.SetActive(false);
                m_trnfBg.Find("Displays/Display6/ImageBackground/ImageItems/item" + i + "/ImageRewardOk").gameObject.SetActive(true);
                m_trnfBg.Find("Displays/Display6/ImageBackground/ImageItems/item" + i + "/fx_r\u200Beward").gameObject.SetActive(true);
            }
        }

        CheckDisplay6RewardBtn();

        UpdateToggleNoticeMark();
    }

    /// <summary>
    /// Refreshes the 30-day reward page: it clears an expired event, shows today's reward and the
    /// 30 day rows, then picks the claim or the purchase layout.
    /// </summary>
    private void InitDisplay7()
    {
        // The page may not be in the hierarchy yet, since the left menu creates pages on demand;
        // then nothing is done.
        if (m_trnfBg.Find("Displays/Display7") == null)
        {
            return;
        }

        var trnfParentContentP = m_trnfBg.Find("Displays/Display7/ImageItems/Scroll View/Viewport/Content");
        // Holds only the rows created below; later lookups use the row names instead.
        Transform[] trnfAttr = new Transform[30];

        // An event whose EndDate is before today's server date is cleared, e.g. end on day 10 and
        // today day 11 gives -1, so the rest of the method treats it as not started.
        if (Config.instance.Day30DiaRewardEvent.StartDate != null)
        {
            if ((Config.instance.Day30DiaRewardEvent.EndDate.Value.Date - Config.instance.GameConfig.GetCurrentServerTime().Date).TotalDays < 0)
            {
                Config.instance.Day30DiaRewardEvent.StartDate = null;
                Config.instance.Day30DiaRewardEvent.EndDate = null;
                Config.instance.Day30DiaRewardEvent.Reset();
            }
        }

        UpdateToggleNoticeMark();

        var trnfPopUp7 = m_trnfBg.Find("Displays/Display7");
        m_trnfBg.Find("Displays/Display7/ImageTopBanner/TextBannerTitle0").GetComponent<Text>().text = Config.instance.Dic["A20_TXT_088"];
        m_trnfBg.Find("Displays/Display7/ImageTopBanner/TextBannerTitle1").GetComponent<Text>().text = Config.instance.Dic["A20_TXT_092"];
        // Days left are EndDate minus today plus one, e.g. end on day 15 and today day 10 shows 6;
        // with no StartDate it shows 0.
        m_trnfBg.Find("Displays/Display7/ImageTopBanner/TextDay").GetComponent<Text>().text = Config.instance.Dic["A20_TXT_089"] + ' ' + string.Format(Config.instance.Dic["A20_TXT_090"], (Config.instance.Day30DiaRewardEvent.StartDate == null ? "0" : ((Config.instance.Day30DiaRewardEvent.EndDate.Value.Date - Config.instance.GameConfig.GetCurrentServerTime().Date).TotalDays + 1).ToString()));
        m_trnfBg.Find("Displays/Display7/ImageReward/ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A20_TXT_025"];
        // The price comes from the first product of Type 6, which is also the product bought
        // below.
        m_trnfBg.Find("Displays/Display7/ImageReward/ButtonCharge/Text").GetComponent<Text>().text = Config.instance.PurchaseProductList.Find(match => match.Type == 6).PriceString;
        m_trnfBg.Find("Displays/Display7/ImageReward/ButtonGetReward/Text").GetComponent<Text>().text = Config.instance.Dic["A20_BTN_020"];

        // dInterval is the 1-based day of the event: today minus StartDate plus one, e.g. start on
        // day 3 and today day 5 gives 3; it is 1 when the event has no StartDate.
        var dInterval = 0d;

        if (Config.instance.Day30DiaRewardEvent.StartDate != null)
        {
            dInterval = (Config.instance.GameConfig.GetCurrentServerTime().Date - Config.instance.Day30DiaRewardEvent.StartDate.Value.Date).TotalDays + 1;
        }
        else
        {
            dInterval = 1;
        }

        // The entry whose Day equals dInterval, or null when no entry has that day.
        var day30DiaReward = Config.instance.Day30DiaRewardEvent.Day30DiaRewardList.Find(match => match.Day == dInterval);

        // Rows are built only while the content has exactly two children; after the 30 rows are
        // added the count no longer matches, so later calls skip this.
        if (trnfParentContentP.childCount == 2)
        {
            for (int i = 0; i < 30; i++)
            {
                // The prefab is loaded once per row inside the loop.
                var prefabCumulative = Config.instance.LoadBundleAsset<GameObject>("gui_reward", "itemDay30Plus").transform;

                trnfAttr[i] = Object.Instantiate(prefabCumulative);
                RectTransform rtranCumulative = trnfAttr[i].GetComponent<RectTransform>();
                // Rows are named "item0" to "item29" so the loops below can find them by index.
                trnfAttr[i].name = "item" + i;
                trnfAttr[i].SetParent(trnfParentContentP);
                rtranCumulative.anchoredPosition3D = Vector3.zero;
                rtranCumulative.localScale = new Vector3(1f, 1f, 1f);
            }
        }

        // Today's panel shows the OwnDia and UnOwnDia counts in two slots, with fixed item
        // sprites.
        if (day30DiaReward != null)
        {
            trnfPopUp7.Find("ImageReward/ImageItems/item0/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_26001");
            trnfPopUp7.Find("ImageReward/ImageItems/item0/TextCount").GetComponent<Text>().text = (day30DiaReward.OwnDia).ToString();
            trnfPopUp7.Find("ImageReward/ImageItems/item0/ImageBelong").gameObject.SetActive(false);

            trnfPopUp7.Find("ImageReward/ImageItems/item1/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_44001");
            trnfPopUp7.Find("ImageReward/ImageItems/item1/TextCount").GetComponent<Text>().text = (day30DiaReward.UnOwnDia).ToString();
            trnfPopUp7.Find("ImageReward/ImageItems/item1/ImageBelong").gameObject.SetActive(false);
        }

        // Reads Day30DiaRewardList by index 0 to 29, so the list needs at least 30 entries.
        for (int i = 0; i < 30; i++)
        {
            Day30DiaReward day30DiaRewardAttr = Config.instance.Day30DiaRewardEvent.Day30DiaRewardList[i];

            trnfParentContentP.Find("item" + i + "/ImageDayIndicate/Text").GetComponent<Text>().text = Config.instance.Dic["A20_TXT_091"];
            trnfParentContentP.Find("item" + i + "/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_26001");
            trnfParentContentP.Find("item" + i + "/TextCount").GetComponent<Text>().text = (day30DiaRewardAttr.OwnDia).ToString();
            trnfParentContentP.Find("item" + i + "/ImageBelong").gameObject.SetActive(false);
            // The day indicator is shown only for days with an UnOwnDia amount above 0.
            trnfParentContentP.Find("item" + i + "/ImageDayIndicate").gameObject.SetActive(day30DiaRewardAttr.UnOwnDia > 0 ? true : false);
            // Highlights today's row, index dInterval minus 1, e.g. day 3 highlights item2.
            trnfParentContentP.Find("item" + i + "/ImageActiveFrame").gameObject.SetActive(i == dInterval - 1 ? true : false);

        }

        // During the event window (StartDate on or before today and EndDate on or after today),
        // the claim button replaces the purchase button.
        if (Config.instance.Day30DiaRewardEvent.StartDate != null)
        {
            if ((Config.instance.Day30DiaRewardEvent.StartDate.Value.Date - Config.instance.GameConfig.GetCurrentServerTime().Date).TotalDays <= 0)
            {
                if ((Config.instance.Day30DiaRewardEvent.EndDate.Value.Date - Config.instance.GameConfig.GetCurrentServerTime().Date).TotalDays >= 0)
                {
                    m_trnfBg.Find("Displays/Display7/ImageReward/ButtonCharge").gameObject.SetActive(false);
                    m_trnfBg.Find("Displays/Display7/ImageReward/ButtonGetReward").gameObject.SetActive(true);
                    m_trnfBg.Find("Displays/Display7/ImageReward/ButtonGetReward").GetComponent<Button>().onClick.RemoveAllListeners();
                    m_trnfBg.Find("Displays/Display7/ImageReward/ButtonGetReward").GetComponent<Button>().onClick.AddListener(() => OnPlaySound("BTN"));
                    // The claim passes 10 and the current day number; dInterval is whole days plus
                    // one, so the conversion gives the day, e.g. 3.
                    m_trnfBg.Find("Displays/Display7/ImageReward/ButtonGetReward").GetComponent<Button>().onClick.AddListener(() => OnGetRewardItems(10, System.Convert.ToInt32(dInterval)));
                    // The overlay shows when today's reward is already taken; day30DiaReward is
                    // read without a null check here, so an entry for the current day is expected.
                    m_trnfBg.Find("Displays/Display7/ImageReward/ButtonGetReward/Image").gameObject.SetActive(day30DiaReward.IsRewarded);

                    // Walks the days up to today: rewarded days get a check, unrewarded past days
                    // (i below dInterval minus 1) get a lock, and today without a reward gets
                    // neither.
                    for (int i = 0; i < dInterval; i++)
                    {
                        Day30DiaReward day30DiaRewardAttr = Config.instance.Day30DiaRewardEvent.Day30DiaRewardList[i];

                        if (day30DiaRewardAttr.IsRewarded)
                        {
                            trnfParentContentP.Find("item" + i + "/ImageCheck").gameObject.SetActive(true);
                        }
                        else
                        {
                            if (i < dInterval - 1)
                            {
                                trnfParentContentP.Find("item" + i + "/ImageLock").gameObject.SetActive(true);
                            }
                        }
                    }

                    // Returning here keeps the row marks; the code below clears them when no event
                    // is active.
                    return;
                }
            }
        }

        // Outside the event window the page offers the Type 6 product for purchase instead.
        PurchaseProduct NotRewardPurchaseProduct = Config.instance.PurchaseProductList.Find(type => type.Type == 6);

        m_trnfBg.Find("Displays/Display7/ImageReward/ButtonCharge").gameObject.SetActive(true);
        m_trnfBg.Find("Displays/Display7/ImageReward/ButtonGetReward").gameObject.SetActive(false);
        

        m_trnfBg.Find("Displays/Display7/ImageReward/ButtonCharge").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfBg.Find("Displays/Display7/ImageReward/ButtonCharge").GetComponent<Button>().onClick.AddListener(() => OnPlaySound("BTN"));

        // The purchase listener is added only when the product is Saleable; otherwise the button
        // only plays the click sound.
        if (NotRewardPurchaseProduct.Saleable)
        {
            m_trnfBg.Find("Displays/Display7/ImageReward/ButtonCharge").GetComponent<Button>().onClick.AddListener(() => _gameUI.SendPurchaseProductBegin(Config.instance.PurchaseProductList.Find(id => id.Type == 6).ProductId, Config.instance.PurchaseProductList.Find(id => id.Type == 6).InAppProductId,1));
        }

        // With no active event, check, uncheck and lock marks are hidden on all 30 rows.
        for (int i = 0; i < 30; i++)
        {
            Day30DiaReward day30DiaRewardAttr = Config.instance.Day30DiaRewardEvent.Day30DiaRewardList[i];

            trnfParentContentP.Find("item" + i + "/ImageCheck").gameObject.SetActive(false);
            trnfParentContentP.Find("item" + i + "/ImageUnCheck").gameObject.SetActive(false);
            trnfParentContentP.Find("item" + i + "/ImageLock").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sets the share page image from the first SharingEventList entry and wires its button.
    /// </summary>
    private void InitDisplay8()
    {
        var img = m_trnfBg.Find("Displays/Display8/PopupBackground").GetComponent<Image>();

        Config.instance.SetImage(img, Config.instance.SharingEventList[0].ImageName);

        m_trnfBg.Find("Displays/Display8/PopupBackground/Button").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfBg.Find("Displays/Display8/PopupBackground/Button").GetComponent<Button>().onClick.AddListener(() =>
        {
            // The period is checked at click time against local DateTime.Now, inclusive at both
            // ends; outside it a toast is shown instead of sharing.
            if (System.DateTime.Now.CompareTo(Config.instance.SharingEventList[0].StartTime) >= 0 && System.DateTime.Now.CompareTo(Config.instance.SharingEventList[0].EndTime) <= 0)
            {
                FirebaseDynamicLink();
            }
            else
            {
                _gameUI.DisplayToastMessage(Config.instance.Dic["A03_TXT_512"], 0, ToastPosition.Center);
            }
        });
    }

    /// <summary>
    /// Builds the share request from the first sharing event, the selected server and the selected
    /// character's AccountHeroId, then runs it.
    /// </summary>
    private void FirebaseDynamicLink()
    {
        FirebaseDynamicLinkNACommand cmd = new FirebaseDynamicLinkNACommand();

        string sContent = string.Empty;

        // ContentType 1 uses Content as literal text and ContentType 2 uses it as a dictionary
        // key; any other type sends an empty string.
        if (Config.instance.SharingEventList[0].ContentType == 1)
        {
            sContent = Config.instance.SharingEventList[0].Content;
        }
        else if (Config.instance.SharingEventList[0].ContentType == 2)
        {
            sContent = Config.instance.Dic[Config.instance.SharingEventList[0].Content];
        }

        cmd.EventId = Config.instance.SharingEventList[0].EventId;
        cmd.GameServerId = Config.instance.SelectedServerId;
        cmd.AccountHeroId = Config.instance.SelectedPlayCharacter.MyAccountHero.AccountHeroId;
        cmd.Content = sContent;
        cmd.AppStoreId = Config.instance.SystemSettingList["appStoreId"];
        cmd.AuthUrl = Config.instance.SystemSettingList["authUrl"];
        // The handler is attached before Run so the result is reported when the command finishes.
        cmd.Finished += new System.EventHandler(FirebaseDynamicLinkNACommand_Finished);

        cmd.Run();
    }

    /// <summary>
    /// Failure is checked at two levels, first the command and then its response; each logs the
    /// trace and shows an alert. Success needs no further action here.
    /// </summary>
    private void FirebaseDynamicLinkNACommand_Finished(object sender, System.EventArgs e)
    {
        var cmd = (FirebaseDynamicLinkNACommand)sender;

        if (!cmd.isOK)
        {
            Util.LogError(cmd.Trace());
            _gameUI.Alert("FirebaseDynamicLinkNACommand Error", "Close", null);
            return;
        }

        var res = (FirebaseDynamicLinkNAResponse)cmd.response;

        if (!res.isOK)
        {
            Util.LogError(res.Trace());
            _gameUI.Alert("FirebaseDynamicLinkNAResponse Error", "Close", null);
            return;
        }
    }

    /// <summary>
    /// Sets the daily-access claim button from the login time; while m_bIsDailyAccessRewardRoullet
    /// is set, the threshold and counts computed on an earlier call are kept.
    /// </summary>
    private void CheckDisplay6RewardBtn()
    {
        if (!m_bIsDailyAccessRewardRoullet)
        {
            m_nDailyAccessRewardRulletStartCount = 0;

            // m_nLoginTime is divided by 60 and truncated to whole minutes, e.g. 1830 gives 30.
            m_nLoginTimeMin = (int)(m_nLoginTime / 60f);

            // Searches the thresholds from the highest down and snaps the minutes to the highest
            // one reached, with the slot count reached as the max roulette count; e.g. thresholds
            // 10, 20, 30, 60 and 35 minutes give 30 and 3. If none is reached, the raw minutes are
            // kept.
            for (int i = 3; i >= 0; i--)
            {
                if (m_nLoginTimeMin >= m_arrayLoginTimes[i])
                {
                    m_nLoginTimeMin = m_arrayLoginTimes[i];

                    m_nDailyAccessMaxRoulletCnt = i + 1;

                    break;
                }
            }

            // The start count is the slot after the last claimed one, found by matching the
            // AccessTime of the last claimed entry, e.g. last claimed at threshold index 1 gives
            // 2.
            if (Config.instance.DailyAccessRewardList.Find(a => a.ReceivedRewardNo > 0) != null)
            {
                for (int i = 3; i >= 0; i--)
                {
                    if (m_arrayLoginTimes[i] == Config.instance.DailyAccessRewardList.FindLast(a => a.ReceivedRewardNo > 0).AccessTime)
                    {
                        m_nDailyAccessRewardRulletStartCount = i + 1;

                        break;
                    }
                }
            }

            // The max count is kept at least 1, including when no threshold has been reached.
            if (m_nDailyAccessMaxRoulletCnt == 0)
            {
                m_nDailyAccessMaxRoulletCnt = 1;
            }
        }

        // Below the first threshold nothing can be claimed; at a reached threshold with no claim
        // yet, the button is enabled and the Toggle6 notice mark is shown; otherwise it stays
        // disabled with its overlay.
        if (m_nLoginTimeMin < m_arrayLoginTimes[0])
        {
            m_trnfBg.Find("Displays/Display6/ImageBackground/ButtonGetReward/Image").gameObject.SetActive(true);

            m_trnfBg.Find("Displays/Display6/ImageBackground/ButtonGetReward").GetComponent<Button>().interactable = false;
        }
        else if (Config.instance.DailyAccessRewardList.FindAll(a => a.AccessTime == m_nLoginTimeMin && a.ReceivedRewardNo > 0).Count == 0)
        {
            m_trnfBg.Find("Displays/Display6/ImageBackground/ButtonGetReward/Image").gameObject.SetActive(false);

            m_trnfBg.Find("Displays/Display6/ImageBackground/ButtonGetReward").GetComponent<Button>().interactable = true;
            m_trnfBg.Find("Toggles/Toggle6/ContentsNoticeMark").gameObject.SetActive(true);
        }
        else
        {
            m_trnfBg.Find("Displays/Display6/ImageBackground/ButtonGetReward/Image").gameObject.SetActive(true);

            m_trnfBg.Find("Displays/Display6/ImageBackground/ButtonGetReward").GetComponent<Button>().interactable = false;
        }
    }

    /// <summary>
    /// Reads the page number from the last character of the toggle name, e.g. "Toggle6" gives 6, so
    /// only single-digit names work. m_nToggleIndex is updated on both select and deselect.
    /// </summary>
    private void OnValueChangedLeftMenu(UnityEngine.UI.Toggle toggle)
    {
        int nPopupNum = 0;

        Text goTextBnt = toggle.transform.Find("Label").GetComponent<Text>();

        nPopupNum = int.Parse(toggle.name.Substring(toggle.name.Length - 1));
        m_nToggleIndex = nPopupNum;

        if (toggle.isOn)
        {
            goTextBnt.fontSize = 32;
            goTextBnt.resizeTextMaxSize = 32;
            goTextBnt.color = new Color32(109, 60, 30, 255);

            // Shows page nPopupNum and hides pages 0 to 8 otherwise; a selected page that does not
            // exist yet is created by OnCreateDisplay.
            for (int i = 0; i < 9; i++)
            {
                if (i == nPopupNum)
                {
                    if (m_trnfBg.Find("Displays/Display" + i) != null)
                    {
                        m_trnfBg.Find("Displays/Display" + i).gameObject.SetActive(true);
                    }
                    else
                    {
                        OnCreateDisplay(i);
                    }
                }
                else
                {
                    if (m_trnfBg.Find("Displays/Display" + i) != null)
                    {
                        m_trnfBg.Find("Displays/Display" + i).gameObject.SetActive(false);
                    }
                }
            }

            // The timer flag is on only while page 6 is selected.
            if(nPopupNum == 6)
            {
                m_bIsTimer = true;
            }
            else
            {
                m_bIsTimer = false;
            }
        }
        else
        {
            // A deselected toggle goes back to the smaller, lighter label style.
            goTextBnt.fontSize = 30;
            goTextBnt.resizeTextMaxSize = 30;
            goTextBnt.color = new Color32(219, 167, 113, 255);
        }
    }

    /// <summary>
    /// Switches the four bottom sections of page 0, numbered by the last character of the toggle
    /// name, creating a missing one through OnCreateDisplay0Bottom; deselecting does nothing here.
    /// </summary>
    private void OnValueChangedTopMenu(UnityEngine.UI.Toggle toggle)
    {
        int nPopupNum = 0;

        nPopupNum = int.Parse(toggle.name.Substring(toggle.name.Length - 1));

        if (toggle.isOn)
        {          
            for (int i = 0; i < 4; i++)
            {
                if (i == nPopupNum)
                {
                    if (m_trnfBg.Find("Displays/Display0/ImageBottom" + i) != null)
                    {
                        m_trnfBg.Find("Displays/Display0/ImageBottom" + i).gameObject.SetActive(true);
                    }
                    else
                    {
                        OnCreateDisplay0Bottom(i);
                    }
                }
                else
                {
                    if (m_trnfBg.Find("Displays/Display0/ImageBottom" + i) != null)
                    {
                        m_trnfBg.Find("Displays/Display0/ImageBottom" + i).gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Starts a continued roulette: plays its sound, sets the flag and disables the page 4 claim
    /// button with its overlay shown.
    /// </summary>
    private void OnContinuationStartRoullet()
    {
        PlaySound.Invoke("START_ROULETTE");

        m_bIsContinuationRoullet = true;

        m_trnfBg.Find("Displays/Display4/ImageDisplay/ButtonGetReward/Image").gameObject.SetActive(true);

        m_trnfBg.Find("Displays/Display4/ImageDisplay/ButtonGetReward").GetComponent<Button>().interactable = false;
    }

}
