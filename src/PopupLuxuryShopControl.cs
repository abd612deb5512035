/*
 * Sets up and runs a shop popup with a column of category toggles, an event-banner tab and a paged
 * buy-back list. Init reads the server time, drops store banners whose end time has passed, and
 * calls InitShopDisplay. InitShopDisplay builds the toggles and the category map that Init then
 * uses to pick the starting tab, so it has to run first. The page and date handlers share the
 * buy-back page number and day, and send each change to GameUI as a new list request. The
 * equipment-info and number-input popups are built from bundle assets on first use and simply
 * reactivated afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public partial class PopupLuxuryShopControl : MonoBehaviour
{
    private const int PurchaseEventBannerCount = 9;
    
    public event PlaySoundDelegate PlaySound;
    
    private GameUI _gameUI;
    
    Character m_character;
    
    Transform m_trnfBg;
    
    Transform m_trnfEqmtInfo;
    
    Transform m_trnfNumInput;
    
    Transform m_trnfOptPref;
    
    LimitedProductMaster limitedProductMaster;
    
    StoreCategory storeCategory;
    
    /// <summary>
    /// Time elapsed on the local clock since the stored server sync; InitShopDisplay recomputes it
    /// on every call.
    /// </summary>
    TimeSpan timespan;
    
    /// <summary>
    /// Estimated current server time, used to test whether limited-product windows are open; it is
    /// only as fresh as the last InitShopDisplay call.
    /// </summary>
    DateTime curTime;
    
    /// <summary>
    /// Set to true only when the limited tab (Toggle9) is shown, meaning at least one limited
    /// master is inside its time window.
    /// </summary>
    bool m_bIsTimer;
    
    public string m_sItemName;
    
    long m_itemCost;
    
    long userProperty;
    
    int m_nSelServiceId = -1;
    
    int m_nLimitedBuyCnt;
    
    int m_nLimitedSellCnt;
    
    public int m_nItemCnt;
    
    bool m_bIsBuyItem;
    
    string m_sInputNumValue;

    Color32 m_colorRed;
    Color32 m_colorWhite;
    
    List<Sprite> PurchaseBannerImageList = new List<Sprite>();
    /// <summary>
    /// Maps a store CategoryId to its toggle. InitShopDisplay replaces it with a new dictionary on
    /// every call but fills it only on the pass that creates the toggles.
    /// </summary>
    Dictionary<int, Toggle> m_DicToggleCategoryId;

    /// <summary>
    /// The day whose buy-back list is requested. It starts at the current server time and the date
    /// buttons move it one day at a time.
    /// </summary>
    DateTime buyBackDateTime;
    /// <summary>
    /// Server time minus BuyBackListSettingDay. For example, a setting of 7 places it seven days
    /// before the moment Init ran.
    /// </summary>
    DateTime buyBackLimitedDateTime;
    int nSelectedBannerIdx = 0;
    private ScrollSnap m_scrollSnapFree;
    int m_nPrevToggleIndex;
    /// <summary>
    /// Total buy-back entries; the paging buttons do nothing while it is below 1.
    /// </summary>
    int m_nBuyBackProductTotalCount = 0;
    /// <summary>
    /// One-based page index of the buy-back list; the date buttons reset it to 1.
    /// </summary>
    int m_nBuyBackProductPage = 1;

    // Charge
    private int m_nStoreId = 0;
    private Guid tmpProductId;
    private Transform m_trnfChargeDisplay;
    TimeSpan chargeTimeSpan;
    DateTime chargeCurTime;
    
    int productId = 0;
    int m_nInAppProductId = 0;
    
    private Toggle _selectedSdk;
    
    private Transform m_trnfPopupBuyDia;
    
    public void Init()
    {
        // Takes the buy-back anchor date from the server clock, not the device clock, so the
        // requested day follows the server's calendar.
        buyBackDateTime = Config.instance.GameConfig.GetCurrentServerTime();
        buyBackLimitedDateTime = buyBackDateTime.AddDays(-Config.instance.GameConfig.BuyBackListSettingDay);

        m_trnfOptPref = Config.instance.LoadBundleAsset<GameObject>("gui_equipments", "TextOpt").transform;
        _gameUI = GameObject.Find("GameUI").GetComponent<GameUI>();

        m_trnfBg = transform.Find("PopupBackground");

        //StoreCategoryList
        Store storeRecord = Config.instance.StoreList[1];

        m_character = Config.instance.SelectedPlayCharacter;

        m_colorRed = new Color32(0xFF, 0x00, 0x00, 0xFF);
        m_colorWhite = new Color32(0xFF, 0xFF, 0xFF, 0xFF);

        // 오늘이 지난 이벤트 제외

        DateTimeOffset banner_end_time;
        // Index-based loop because entries are removed while iterating.
        for (int i = 0; i < Config.instance.StoreBannersList.Count; i++)
        {
            // An unparsable EndTime is treated as ending now. The later Now read in the check
            // below is then normally past it, so such a banner is dropped.
            if (!DateTimeOffset.TryParse(Config.instance.StoreBannersList[i].EndTime, out banner_end_time))
            {
                Debug.Log("TryParse Fail");
                banner_end_time = DateTimeOffset.Now;
            }
            if (DateTimeOffset.Now.CompareTo(banner_end_time) > 0)
            {
                // The image entry is removed by BannerId before RemoveAt, while index i still
                // points at this banner.
                Config.instance.PurchaseEventBannerImageList.Remove(Config.instance.StoreBannersList[i].BannerId);
                Config.instance.StoreBannersList.RemoveAt(i);
                // Steps back because RemoveAt shifts the next banner into slot i; without this,
                // that banner would be skipped.
                i--;
            }
        }

        // 상품 표시 초기화
        InitShopDisplay();

        // Depends on curTime, which InitShopDisplay has just set. Both bounds are strict, so a
        // master that starts or ends exactly at curTime does not match.
        limitedProductMaster = storeRecord.LimitedProductMasterList.Find(delegate(LimitedProductMaster a) { return a.StartTime.CompareTo(curTime) < 0 && a.EndTime.CompareTo(curTime) > 0; });

        InitPlayerProperty();

        InitString();

        // Tapjoy Additions
        Config.instance.ShowTapjoyPlacement(Config.instance.PlacementShop);

        Transform trnfToggles = m_trnfBg.Find("Toggles");        
        
        // The store's default category is used only when it has a toggle and that toggle is
        // active. Otherwise the first active toggle in sibling order is chosen: event, charge,
        // limited, then the categories.
        if(m_DicToggleCategoryId.ContainsKey(storeRecord.DefaultCategoryId) && m_DicToggleCategoryId[storeRecord.DefaultCategoryId].gameObject.activeSelf)
        {
            // Category 4 is shown only when the system setting tapjoyVirtualCurrencyYn equals "y"
            // in any letter case. Without it, focus falls through to the first active toggle.
            if(storeRecord.DefaultCategoryId == 4) // 탭조이 버튼
            {
                if(!Config.instance.SystemSettingList.ContainsKey("tapjoyVirtualCurrencyYn") || Config.instance.SystemSettingList["tapjoyVirtualCurrencyYn"].ToLower().CompareTo("y") != 0)
                {
                    bool bIsFocus = false;
                    for(int i = 0; i < trnfToggles.childCount; i++)
                    {
                        if(trnfToggles.GetChild(i).gameObject.activeSelf)
                        {
                            trnfToggles.GetChild(i).GetComponent<Toggle>().isOn = true;
                            bIsFocus = true;
                            break;
                        }
                    }
                    
                    // No child was active, so the charge toggle, Toggle8, is switched on as a
                    // fallback.
                    if(!bIsFocus)
                    {
                        //화폐던지기 버튼으로 대체
                        trnfToggles.Find("Toggle8").GetComponent<Toggle>().isOn = true;
                    }
                }
                else
                    m_DicToggleCategoryId[storeRecord.DefaultCategoryId].isOn = true;
            }
            else
                m_DicToggleCategoryId[storeRecord.DefaultCategoryId].isOn = true;
        }
        else
        {
            // Same fallback as in the Tapjoy branch: the first active toggle in sibling order,
            // then Toggle8.
            bool bIsFocus = false;
            for(int i = 0; i < trnfToggles.childCount; i++)
            {
                if(trnfToggles.GetChild(i).gameObject.activeSelf)
                {
                    trnfToggles.GetChild(i).GetComponent<Toggle>().isOn = true;
                    bIsFocus = true;
                    break;
                }
            }
            
            if(!bIsFocus)
            {
                //화폐던지기 버튼으로 대체
                trnfToggles.Find("Toggle8").GetComponent<Toggle>().isOn = true;
            }
        }

        //중앙만 남겨 놨습니다.
        m_trnfBg.Find("ImagePageBg").gameObject.SetActive(false);
        
    }
    
    /// <summary>
    /// Opens the equipment detail popup. On first use it instantiates it under this panel,
    /// stretches it to fill the panel and writes its localized labels; later calls only reactivate
    /// the existing instance.
    /// </summary>
    void DisplayPopupEquipmentInfo()
    {
        //Popup Equipment Info
        if (m_trnfEqmtInfo == null)
        {
            m_trnfEqmtInfo = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_shop", "PopupEquipmentInfo1and2").transform);
            m_trnfEqmtInfo.name = "PopupEquipmentInfo";
            RectTransform rt = m_trnfEqmtInfo.GetComponent<RectTransform>();
            rt.SetParent(this.transform);
            // Zero offsetMin and offsetMax make the popup fill its parent's rect whatever its
            // anchors are.
            rt.anchoredPosition3D = new Vector3(1f, 1f, 1f);
            rt.offsetMax = new Vector2(0, 0);
            rt.offsetMin = new Vector2(0, 0);
            rt.localScale = new Vector3(1f, 1f, 1f);
            rt.localEulerAngles = new Vector3(0f, 0f, 0f);

            m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextSellPrice").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_188"];
            m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextCount").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_193"];
            m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/ButtonMax/Text").GetComponent<Text>().text = Config.instance.Dic["A21_BTN_007"];
            m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/Buttons/ButtonBuy/Text").GetComponent<Text>().text = Config.instance.Dic["A21_BTN_008"];
            m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/Buttons/ButtonIn/Text").GetComponent<Text>().text = Config.instance.Dic["A21_BTN_087"];
            m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/Buttons/ButtonOut/Text").GetComponent<Text>().text = Config.instance.Dic["A21_BTN_086"];

            Transform trnfParent = m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentInfo/Item");
            trnfParent.Find("TextBattlePower").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_050"];
            trnfParent = m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentInfo/TextOptionCnd");
            trnfParent.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_279"];
            trnfParent = m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentInfo/TextOption");
            trnfParent.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"];
            m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentInfo/TextDisassemble").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_188"];
            m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentInfo/Buttons/ButtonBuy/Text").GetComponent<Text>().text = Config.instance.Dic["A21_BTN_008"];

            Transform trnfContent = m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content");
            // The option-change row and its divider are hidden because this shop view does not use
            // them.
            trnfContent.Find("TextOptionChange").gameObject.SetActive(false);
            trnfContent.Find("ImageSplit1").gameObject.SetActive(false);
            trnfContent.Find("TextOptionRare").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_109"];
            trnfContent.Find("TextOptionRare/TextNo").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_178"];
            trnfContent.Find("TextOptionAttr/TextNo").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_179"];
            trnfContent.Find("TextOptionBless").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_173"];

            m_trnfEqmtInfo.gameObject.SetActive(true);
        }
        else
        {
            m_trnfEqmtInfo.gameObject.SetActive(true);
        }

        // Every content section and both wealth labels are hidden each time the popup opens, so
        // content from an earlier item does not carry over. The caller has to enable the section
        // it needs.
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentInfo").gameObject.SetActive(false);
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentInfo/TextDisassemble/TextWealth").gameObject.SetActive(false);
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions").gameObject.SetActive(false);
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo").gameObject.SetActive(false);
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextSellPrice/TextWealth").gameObject.SetActive(false);
    }

    /// <summary>
    /// Opens the quantity dial popup. It is instantiated and labelled once, and reactivated on
    /// later calls.
    /// </summary>
    void DisplayPopupNumberInput()
    {
        if (m_trnfNumInput == null)
        {
            m_trnfNumInput = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_shop", "PopupNumberInput").transform);
            m_trnfNumInput.name = "PopupNumberInput";
            RectTransform rt = m_trnfNumInput.GetComponent<RectTransform>();
            rt.SetParent(this.transform);
            rt.anchoredPosition3D = new Vector3(1f, 1f, 1f);
            rt.offsetMax = new Vector2(1f, 1f);
            rt.offsetMin = new Vector2(0f, 0f);
            rt.localScale = new Vector3(1f, 1f, 1f);
            rt.localEulerAngles = new Vector3(0f, 0f, 0f);
            m_trnfNumInput.gameObject.SetActive(true);

            m_trnfNumInput.Find("PopupBackground/ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A21_TXT_006"];
            m_trnfNumInput.Find("PopupBackground/ImageDialNumberPlate/DialNumberList/ButtonOk/Text").GetComponent<Text>().text = Config.instance.Dic["A22_BTN_030"]; 
        }
        else
        {
            m_trnfNumInput.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Writes localized text into the display, banner and title. It assumes the Display9,
    /// ImageTopBanner and ImageTitle paths exist under the background.
    /// </summary>
    void InitString()
    {
        m_trnfBg.Find("Displays/Display9/ImageItems/Scroll View/Viewport/Text").GetComponent<Text>().text = Config.instance.Dic["A21_TXT_004"] + "\n" + Config.instance.Dic["A21_TXT_005"];
        m_trnfBg.Find("ImageTopBanner/TextTitle").GetComponent<Text>().text = Config.instance.Dic["A21_TXT_001"] + " " + Config.instance.Dic["A21_TXT_002"];
        m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.StoreList[1].Name;
    }

    /// <summary>
    /// Refreshes curTime, builds the left toggle column if it is empty, and rewires the page
    /// arrows. It can be called again without duplicating toggles or click handlers.
    /// </summary>
    void InitShopDisplay(int toggleNum = -1)
    {
        // Example: if the server time was stored when realtimeSinceStartup was 100 s and the clock
        // now reads 160 s, timespan is 60 s and curTime is the stored server time plus one minute.
        timespan = TimeSpan.FromSeconds(Time.realtimeSinceStartup - Config.instance.GameConfig.RealtimeSinceStartup);
        curTime = Config.instance.GameConfig.ServerTime + timespan;
        
        Transform trnfDisplays = m_trnfBg.Find("Displays");

        Transform trnfToggles = m_trnfBg.Find("Toggles");

        Store storeRecord = Config.instance.StoreList[1];

        m_DicToggleCategoryId = new Dictionary<int, Toggle>();

        GameObject goLeftToggle = Config.instance.LoadBundleAsset<GameObject>("gui_shop", "LeftToggleLuxury");

        // Toggles are created only when the container is empty. Sibling order follows creation
        // order: Toggle7, Toggle8, Toggle9, then one per store category.
        if (trnfToggles.childCount == 0)
        {
            #region 좌측 이벤트 Toggle
            Transform trToggleEvent = Instantiate(goLeftToggle).transform;
            trToggleEvent.GetComponent<Toggle>().group = trnfToggles.GetComponent<ToggleGroup>();
            trToggleEvent.Find("Label").GetComponent<Text>().text = Config.instance.Dic["A33_TXT_011"];
            
            RectTransform rt = trToggleEvent.GetComponent<RectTransform>();
            rt.SetParent(trnfToggles);
            rt.name = "Toggle7";
            rt.anchoredPosition3D = Vector3.zero;
            rt.localScale = new Vector3(1, 1, 1);

            trToggleEvent.GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
            // The lambda ignores the new bool value and passes the toggle itself, so the handler
            // runs on both select and deselect.
            trToggleEvent.GetComponent<Toggle>().onValueChanged.AddListener((bool value) => { OnShopLeftToggleValueChange(trToggleEvent.GetComponent<Toggle>()); });


            // 이벤트 배너 없을 시 이벤트 탭 비활성화
            if (Config.instance.StoreBannersList.Count <= 0)
                trnfToggles.Find("Toggle7").gameObject.SetActive(false);
            else
                trnfToggles.Find("Toggle7").gameObject.SetActive(true);

            #endregion

            #region 좌측 충전 Toggle

            Transform trToggleCharge = Instantiate(goLeftToggle).transform;
            trToggleCharge.GetComponent<Toggle>().group = trnfToggles.GetComponent<ToggleGroup>();
            trToggleCharge.Find("Label").GetComponent<Text>().text = Config.instance.Dic["A21_BTN_096"];

            RectTransform rt_t = trToggleCharge.GetComponent<RectTransform>();
            rt_t.SetParent(trnfToggles);
            rt_t.name = "Toggle8";
            rt_t.anchoredPosition3D = Vector3.zero;
            rt_t.localScale = new Vector3(1, 1, 1);

            trToggleCharge.GetComponent<Toggle>().onValueChanged.RemoveAllListeners();

            // The charge toggle is never deactivated here, which lets Init use it as its final
            // fallback.
            trToggleCharge.GetComponent<Toggle>().onValueChanged.AddListener((bool value) => { OnShopLeftToggleValueChange(trToggleCharge.GetComponent<Toggle>()); });

            #endregion

            #region 좌측 한정 Toggle

            Transform trToggleLimit = Instantiate(goLeftToggle).transform;
            trToggleLimit.GetComponent<Toggle>().group = trnfToggles.GetComponent<ToggleGroup>();
            trToggleLimit.Find("Label").GetComponent<Text>().text = Config.instance.Dic["A21_BTN_001"];

            rt = trToggleLimit.GetComponent<RectTransform>();
            rt.SetParent(trnfToggles);
            rt.name = "Toggle9";
            rt.anchoredPosition3D = Vector3.zero;
            rt.localScale = new Vector3(1, 1, 1);
            trToggleLimit.GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
            trToggleLimit.GetComponent<Toggle>().onValueChanged.AddListener((bool value) => { OnShopLeftToggleValueChange(trToggleLimit.GetComponent<Toggle>()); });

            // 한정 상품 없을 시 한정 탭 비활성화
            int LimitedProductCount = 0;
            // Adds up the limited products across all masters. The tab needs both a nonzero total
            // and a master whose window contains curTime.
            for (int i = 0; i < storeRecord.LimitedProductMasterList.Count; i++)
                LimitedProductCount += storeRecord.LimitedProductMasterList[i].LimitedProductList.Count;

            // Example: masters exist but all have ended before curTime, so Find returns null and
            // the limited tab and timer flag stay off.
            if (LimitedProductCount <= 0 || storeRecord.LimitedProductMasterList.Find(delegate(LimitedProductMaster a) { return a.StartTime.CompareTo(curTime) < 0 && a.EndTime.CompareTo(curTime) > 0; }) == null)
            {
                trnfToggles.Find("Toggle9").gameObject.SetActive(false);
                m_bIsTimer = false;
            }
            else
            {
                trnfToggles.Find("Toggle9").gameObject.SetActive(true);
                m_bIsTimer = true;
            }
            #endregion

            for (int i = 0; i < storeRecord.StoreCategoryList.Count; i++)
            {
                Transform toggle = Instantiate(goLeftToggle).transform;
                toggle.GetComponent<Toggle>().group = trnfToggles.GetComponent<ToggleGroup>();

                // Visibility rules by category: 4 depends on the Tapjoy setting, 5 is always
                // shown, and any other category is hidden when its ProductList is empty.
                if(storeRecord.StoreCategoryList[i].CategoryId == 4)
                {
                    if(!Config.instance.SystemSettingList.ContainsKey("tapjoyVirtualCurrencyYn") || Config.instance.SystemSettingList["tapjoyVirtualCurrencyYn"].ToLower().CompareTo("y") != 0)
                        toggle.gameObject.SetActive(false);
                }
                else if(storeRecord.StoreCategoryList[i].CategoryId == 5)
                {
                    //강제 출력
                }
                else
                {
                    if (storeRecord.StoreCategoryList[i].ProductList.Count <= 0)
                        toggle.gameObject.SetActive(false);
                }
                
                toggle.Find("Label").GetComponent<Text>().text = storeRecord.StoreCategoryList[i].Name;

                // Dictionary.Add throws on a repeated CategoryId, so category ids in the store
                // record must be distinct.
                m_DicToggleCategoryId.Add(storeRecord.StoreCategoryList[i].CategoryId, ((Toggle)toggle.GetComponent<Toggle>()));

                rt = toggle.GetComponent<RectTransform>();
                rt.SetParent(trnfToggles);
                // The toggle name includes the category id. The buy-back handlers look up
                // "Toggles/Toggle5", so category 5's toggle is the one that enables paging.
                rt.name = "Toggle" + storeRecord.StoreCategoryList[i].CategoryId;
                rt.anchoredPosition3D = Vector3.zero;
                rt.localScale = new Vector3(1, 1, 1);
                toggle.GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
                toggle.GetComponent<Toggle>().onValueChanged.AddListener((bool value) => { OnShopLeftToggleValueChange(toggle.GetComponent<Toggle>()); });
            }
        }


        //이벤트 배너에서 넘어갈 경우 방지
        m_trnfBg.Find("ImagePageBg/ButtonLeft").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfBg.Find("ImagePageBg/ButtonLeft").GetComponent<Button>().onClick.AddListener(OnClickPrevPageButton);
        InsertSoundEvent(m_trnfBg.Find("ImagePageBg/ButtonLeft"), 1);

        m_trnfBg.Find("ImagePageBg/ButtonRight").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfBg.Find("ImagePageBg/ButtonRight").GetComponent<Button>().onClick.AddListener(OnClickNextPageButton);
        InsertSoundEvent(m_trnfBg.Find("ImagePageBg/ButtonRight"), 1);



    }

    /// <summary>
    /// Requests the previous buy-back page. It acts only while category 5's toggle exists and is
    /// active and at least one entry is known.
    /// </summary>
    private void OnClickPrevPageButton()
    {
        if (m_trnfBg.Find("Toggles/Toggle5") == null)
            return;

        if (!m_trnfBg.Find("Toggles/Toggle5").gameObject.activeSelf)
            return;

        if (m_nBuyBackProductTotalCount < 1)
            return;

        // On page 1 it shows a toast instead of a request. Otherwise the page is decremented
        // before the request, so the stored page matches what was asked for.
        if (m_nBuyBackProductPage < 2)
            _gameUI.DisplayToastMessage(Config.instance.Dic["A24_TXT_006"], 0, ToastPosition.Center);
        else
            _gameUI.SendBuyBackProductList(--m_nBuyBackProductPage, buyBackDateTime);
    }

    private void OnClickNextPageButton()
    {
        if (m_trnfBg.Find("Toggles/Toggle5") == null)
            return;

        if (!m_trnfBg.Find("Toggles/Toggle5").gameObject.activeSelf)
            return;

        if (m_nBuyBackProductTotalCount < 1)
            return;

        // Ceiling division of entries by rows per page. For example, 25 entries at 10 rows gives
        // (25 - 1) / 10 + 1 = 3 pages.
        int nMaxPageNumber = (m_nBuyBackProductTotalCount - 1) / Config.instance.GameConfig.BuybackListRowsPerPage + 1;

        // Keeps the last page at 1 or more so the comparison below always has at least one page.
        if (nMaxPageNumber < 1)
            nMaxPageNumber = 1;


        // On the last page it shows a toast. Otherwise the page is incremented and then requested.
        if (m_nBuyBackProductPage >= nMaxPageNumber)
            _gameUI.DisplayToastMessage(Config.instance.Dic["A24_TXT_007"], 0, ToastPosition.Center);
        else
            _gameUI.SendBuyBackProductList(++m_nBuyBackProductPage, buyBackDateTime);
    }


    /// <summary>
    /// Moves the buy-back day back by one. The page is reset to 1 first because the new day's list
    /// starts at its first page.
    /// </summary>
    private void OnClickPrevDateButton()
    {
        if (m_trnfBg.Find("Toggles/Toggle5") == null)
            return;

        if (!m_trnfBg.Find("Toggles/Toggle5").gameObject.activeSelf)
            return;

        m_nBuyBackProductPage = 1;
        buyBackDateTime = buyBackDateTime.AddDays(-1);
        _gameUI.SendBuyBackProductList(m_nBuyBackProductPage, buyBackDateTime);
    }

    /// <summary>
    /// Moves the buy-back day forward by one and requests its first page, under the same Toggle5
    /// guard as the paging buttons.
    /// </summary>
    private void OnClickNextDateButton()
    {
        if (m_trnfBg.Find("Toggles/Toggle5") == null)
            return;

        if (!m_trnfBg.Find("Toggles/Toggle5").gameObject.activeSelf)
            return;

        m_nBuyBackProductPage = 1;
        buyBackDateTime = buyBackDateTime.AddDays(1);
        _gameUI.SendBuyBackProductList(m_nBuyBackProductPage, buyBackDateTime);
    }
}
