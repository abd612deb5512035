/*
 * Runs the variety shop popup for the first store in Config.instance.StoreList. On Awake it builds
 * a column of tab toggles: toggle 0 is the time-limited sale and one toggle follows for each
 * category. Selecting a tab creates or shows the matching Display object and fills its item rows.
 * Clicking a row opens one shared detail popup, which stores the unit cost in m_itemCost and the
 * balance of the paying currency in userProperty, and lets the quantity change by stepper, max
 * button or number pad. Every change reruns OnInitEqmtPrice, whose m_bIsBuyItem decides whether
 * Buy sends a purchase through GameUI or opens the popup for getting more currency. Current server
 * time is estimated from the recorded ServerTime plus the realtime elapsed since then; that
 * estimate filters products and drives a per-frame countdown that rebuilds the tabs when the
 * limited sale ends.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System;
using System.Collections;
using System.Collections.Generic;
using ClientCommon;

/// <summary>
/// Every UI lookup goes through transform paths under a child named PopupBackground, which must
/// hold Toggles, Displays, ImageTopBanner, ImageTitle, ImageGold and ImageOwnGold.
/// </summary>
public class PopupVarietyShopControl : MonoBehaviour
{
    public delegate void PlaySoundDelegate(string sSnd);             // 델리게이트 선언
    /// <summary>
    /// Raised directly with "BTN" or "CHK" by PlayButtonSound, PlayToggleSound and OnPlaySound.
    /// Invoking an event with no subscriber throws, so a listener must be attached before any click
    /// sound can play.
    /// </summary>
    public event PlaySoundDelegate PlaySound;                        // 이벤트 생성

    /// <summary>
    /// Found by object name in Awake and used for toasts, purchase requests and the currency
    /// acquisition popup.
    /// </summary>
    private GameUI _gameUI;                                    // GameUI 스크립트
    /// <summary>
    /// Captured once in Awake. Its Gold, OwnGold, Dia and OwnDia are read again each time a detail
    /// popup opens or the header balances refresh, so the values shown follow the character object.
    /// </summary>
    private Character m_character;                             // 캐릭터 데이터
    private Transform m_trnfBg;                                // popupBg(팝업 백그라운드)
    private Transform m_trnfShop;                              // 상점 창
    /// <summary>
    /// Created on the first row click by DisplayPopupEquipmentInfo and then reused for every item.
    /// It stays null until then, which is why DisplayShopTimer checks it before hiding it.
    /// </summary>
    private Transform m_trnfEqmtInfo;                          // 아이템 상세 팝업
    /// <summary>
    /// Created on the first tap of the quantity text by DisplayPopupNumberInput, then only shown
    /// and hidden.
    /// </summary>
    private Transform m_trnfNumInput;                          // 상점 숫자 입력 패드 팝업

    /// <summary>
    /// Reassigned on every OnCreateShopItemList call, whichever tab is opened, to the first master
    /// whose time window contains curTime, or null. The banner, the countdown, the limited detail
    /// popup and the purchase refresh all read it.
    /// </summary>
    private LimitedProductMaster limitedProductMaster = null;  // 한정판매 마스터 데이터
    /// <summary>
    /// Set only when a category tab's list is built. The non-limited detail popup and purchase
    /// therefore use the payment type of the category whose list was built last.
    /// </summary>
    private StoreCategory storeCategory = null;                // 상점 카테고리 데이터
    /// <summary>
    /// Seconds elapsed since Config recorded ServerTime; kept as a field only to feed curTime.
    /// </summary>
    private TimeSpan timespan;                                 // 시간 체크용 변수
    /// <summary>
    /// Estimated current server time, recomputed by InitShopDisplay, OnBuyItem(Product),
    /// DisplayShopTimer and OnDisplayBanner. For example, ServerTime 12:00:00 recorded at a
    /// realtime of 100 s and read at a realtime of 160 s gives 12:01:00.
    /// </summary>
    private DateTime curTime;                                  // 현재 시간 체크용 변수
    /// <summary>
    /// Set by InitShopDisplay when an active limited offer exists and cleared when the countdown
    /// reaches the end. Update calls DisplayShopTimer only while it is true.
    /// </summary>
    private bool m_bIsTimer = false;

    /// <summary>
    /// Written by both DisplayShopItemInfo overloads and formatted into the purchase-complete
    /// toast.
    /// </summary>
    public string m_sItemName = string.Empty;                  // 아이템 이름
    
    /// <summary>
    /// Unit price of the item in the open popup. StepperPlus and OnSetMaxNumber divide userProperty
    /// by it, and OnInitEqmtPrice multiplies it by the quantity.
    /// </summary>
    private long m_itemCost;                                   // 아이템 비용
    /// <summary>
    /// Balance of the currency the open item is paid in, copied from m_character when the popup
    /// opens; all affordability checks compare against this copy.
    /// </summary>
    private long userProperty;                                 // 유저 보유 머니
    /// <summary>
    /// Remaining personal purchase allowance for the open limited item, parsed back from its row's
    /// label. OnBuyItem sends a request only when this and m_nLimitedSellCnt are both nonzero.
    /// </summary>
    int m_nLimitedBuyCnt;                                      // 한정판매 구매제한 수
    /// <summary>
    /// Remaining stock for the open limited item, parsed back from the row's remaining-count label.
    /// </summary>
    int m_nLimitedSellCnt;                                     // 한정판매 판매 수량
    /// <summary>
    /// Quantity for the pending purchase. A limited item sets it to its bundle ItemCount; other
    /// items start it at 1 and change it with the stepper, max button or number pad. The purchase
    /// toast also shows it.
    /// </summary>
    public int m_nItemCnt;                                     // 스테퍼 수량

    /// <summary>
    /// Last affordability result from OnInitEqmtPrice. OnBuyItem reads it without recomputing, so
    /// the price must be recalculated after every change to quantity, cost or balance.
    /// </summary>
    private bool m_bIsBuyItem;                                 // 아이템 구매 가능 여부
    /// <summary>
    /// Digits typed on the number pad, held as a string. "0" stands for empty and is replaced by
    /// the first digit typed.
    /// </summary>
    private string m_sInputNumValue;                           // 숫자패드 에디트 텍스트 값

    private Color32 m_colorRed;                                // 머니 부족 붉은색 텍스트 컬러
    private Color32 m_colorWhite;                              // 머니 충분 하얀색 텍스트 컬러

    /// <summary>
    /// Maps category id to its toggle. It is filled only while the toggles are being created, so
    /// each later InitShopDisplay call replaces it with an empty dictionary.
    /// </summary>
    private Dictionary<int, Toggle> m_DicToggleCategoryId;     // 서버에서 받아온 카테고리 아이디(key값) , 생성된 토글들(value값)
    /// <summary>
    /// Store id sent with limited-sale purchase requests.
    /// </summary>
    private int m_nStoreId;                                    // 상점 아이디

    void Awake()
    {
        // A missing GameUI object or PopupBackground child makes these lookups fail with a null
        // reference. Every later method depends on m_trnfBg.
        _gameUI = GameObject.Find("GameUI").GetComponent<GameUI>();
        m_trnfBg = transform.Find("PopupBackground");
        m_character = Config.instance.SelectedPlayCharacter;

        m_colorRed = new Color32(255, 0, 0, 255);
        m_colorWhite = new Color32(255, 255, 255, 255);

        // The countdown title stays hidden until InitShopDisplay finds an active limited offer.
        m_trnfBg.Find("ImageTopBanner/TextTitle").gameObject.SetActive(false);

        // Must run before OnDisplayBanner. Selecting the first tab builds a list, and building a
        // list is what assigns limitedProductMaster, which the banner reads.
        InitShopDisplay();                 // 탭메뉴, 아이템리스트 초기화
        OnDisplayBanner();                 // 배너
        InitPlayerProperty();              // 유저 보유재화 초기화
        InitString();                      // 텍스트 초기화
    }

    //--------------------------------------------------------
    // 구입창 초기화
    //--------------------------------------------------------
    void DisplayPopupEquipmentInfo()
    {
        // Built from the gui_shop bundle on first use and parented under this object. Later calls
        // only reactivate it, so the labels localized below are set once for the popup's lifetime.
        if (m_trnfEqmtInfo == null)
        {
            m_trnfEqmtInfo = Instantiate(
                Config.instance.LoadBundleAsset<GameObject>("gui_shop", "PopupEquipmentInfo1and2")).transform;
            m_trnfEqmtInfo.name = "PopupEquipmentInfo";

            RectTransform rtrfEqmtInfo = m_trnfEqmtInfo.GetComponent<RectTransform>();
            rtrfEqmtInfo.SetParent(this.transform);
            rtrfEqmtInfo.anchoredPosition3D = new Vector3(1, 1, 1);
            // With the offsets zeroed, the rect matches its anchor area within this object.
            rtrfEqmtInfo.offsetMax = new Vector2(0f, 0f);
            rtrfEqmtInfo.offsetMin = new Vector2(0f, 0f);
            rtrfEqmtInfo.localScale = new Vector3(1, 1, 1);
            rtrfEqmtInfo.localEulerAngles = new Vector3(0f, 0f, 0f);

            // These labels are static across items, so they are filled only in this creation
            // branch and are not touched again.
            m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextSellPrice").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_188"];
            m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextCount").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_193"];
            m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/ButtonMax/Text").GetComponent<Text>().text = Config.instance.Dic["A21_BTN_007"];
            m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/Buttons/ButtonBuy/Text").GetComponent<Text>().text = Config.instance.Dic["A21_BTN_008"];
            m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/Buttons/ButtonIn/Text").GetComponent<Text>().text = Config.instance.Dic["A21_BTN_087"];
            m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/Buttons/ButtonOut/Text").GetComponent<Text>().text = Config.instance.Dic["A21_BTN_086"];

            m_trnfEqmtInfo.gameObject.SetActive(true);
        }
        else
        {
            m_trnfEqmtInfo.gameObject.SetActive(true);
        }
    }

    void DisplayPopupNumberInput()
    {
        // Same lazy create-once pattern as the detail popup: instantiated and localized on first
        // use, then only reactivated.
        if (m_trnfNumInput == null)
        {
            m_trnfNumInput = Instantiate(
                Config.instance.LoadBundleAsset<GameObject>("gui_shop", "PopupNumberInput")).transform;
            m_trnfNumInput.name = "PopupNumberInput";

            RectTransform rtrfNumInput = m_trnfNumInput.GetComponent<RectTransform>();
            rtrfNumInput.SetParent(this.transform);
            rtrfNumInput.anchoredPosition3D = new Vector3(1, 1, 1);
            rtrfNumInput.offsetMax = new Vector2(1f, 1f);
            rtrfNumInput.offsetMin = new Vector2(0f, 0f);
            rtrfNumInput.localScale = new Vector3(1, 1, 1);
            rtrfNumInput.localEulerAngles = new Vector3(0f, 0f, 0f);

            m_trnfNumInput.gameObject.SetActive(true);

            m_trnfNumInput.Find("PopupBackground/ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A21_TXT_006"];
            m_trnfNumInput.Find("PopupBackground/ImageDialNumberPlate/DialNumberList/ButtonOk/Text").GetComponent<Text>().text = Config.instance.Dic["A22_BTN_030"];
        }
        else
        {
            m_trnfNumInput.gameObject.SetActive(true);
        }
    }

    //--------------------------------------------------------
    // 스트링 초기화
    //--------------------------------------------------------
    void InitString()
    {
        // This text under Display0 is the message that InitShopDisplay and DisplayShopTimer show
        // or hide depending on whether a limited offer is active.
        m_trnfBg.Find("Displays/Display0/ImageItems/Scroll View/Viewport/Text").GetComponent<Text>().text = Config.instance.Dic["A21_TXT_004"] + "\n" + Config.instance.Dic["A21_TXT_005"];
        m_trnfBg.Find("ImageTopBanner/TextTitle").GetComponent<Text>().text = Config.instance.Dic["A21_TXT_001"] + " " + Config.instance.Dic["A21_TXT_002"];
        // The title uses the first store's name; every method here works only with StoreList[0].
        m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.StoreList[0].Name;
    }

    //--------------------------------------------------------
    // 왼쪽 상점 토글 생성
    //--------------------------------------------------------
    void InitShopDisplay(int toggleNum = -1)
    {
        // Looks up the containers fresh on each call, because this method runs both from Awake and
        // again from DisplayShopTimer when the sale ends.
        Transform trnfDisplays = m_trnfBg.Find("Displays");
        Transform trnfToggle = m_trnfBg.Find("Toggles");
        Store myStore = Config.instance.StoreList[0];

        m_nStoreId = myStore.StoreId;
        // Recreated on every call; only the creation loop below fills it.
        m_DicToggleCategoryId = new Dictionary<int, Toggle>();

        // Toggles are created only while the container is empty, so repeated calls keep the same
        // objects and listeners. One toggle precedes the categories: 3 categories give Toggle0
        // through Toggle3.
        if (trnfToggle.childCount == 0)
        {
            for (int i = 0; i < myStore.StoreCategoryList.Count + 1; i++)
            {
                Transform toggle = Instantiate(
                    Config.instance.LoadBundleAsset<GameObject>("gui_shop", "LeftToggleVariety")).transform;
                // All tabs share the container's ToggleGroup, so turning one on turns the previous
                // one off, which fires that toggle's own listener with isOn false.
                toggle.GetComponent<Toggle>().group = trnfToggle.GetComponent<ToggleGroup>();

                if (i == 0) // 품절 방지 에 우선 하드코딩 - 한정판매 토글
                {
                    toggle.Find("Label").GetComponent<Text>().text = Config.instance.Dic["A21_BTN_001"];
                }
                else  // 나머지는 서버에서 온 카테고리 ID 및 카테고리 명칭 넣기
                {
                    toggle.Find("Label").GetComponent<Text>().text = myStore.StoreCategoryList[i-1].Name;
                    // The index shift by one lines category i-1 up with toggle i, which
                    // OnCreateShopItemList reverses with nDisplayNum - 1.
                    m_DicToggleCategoryId.Add(myStore.StoreCategoryList[i-1].CategoryId, toggle.GetComponent<Toggle>()); // key : 카테고리 ID, value: 생성된 토글
                }

                RectTransform rtrfToggle = toggle.GetComponent<RectTransform>();
                rtrfToggle.SetParent(trnfToggle);
                // The numeric suffix is the display index that OnShopLeftToggleValueChange parses
                // back from the name.
                rtrfToggle.name = "Toggle" + i;
                rtrfToggle.anchoredPosition3D = Vector3.zero;
                rtrfToggle.localScale = new Vector3(1f, 1f, 1f);

                toggle.GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
                // Each listener captures its own toggle, so both on and off changes route to
                // OnShopLeftToggleValueChange with the toggle that fired.
                toggle.GetComponent<Toggle>().onValueChanged.AddListener(
                    (value) =>
                    {
                        OnShopLeftToggleValueChange(toggle.GetComponent<Toggle>());
                    });
            }
        }

        // 한정판매 체크 - 기간이 지나면 토글,타이머 숨기기
        timespan = TimeSpan.FromSeconds(Time.realtimeSinceStartup - Config.instance.GameConfig.RealtimeSinceStartup);
        // Same estimate as elsewhere: recorded server time plus realtime elapsed since it was
        // recorded.
        curTime = Config.instance.GameConfig.ServerTime + timespan;

        int limitedProductCnt = 0;
        // Counts products across all masters, so the sale tab can be hidden even when masters
        // exist but none hold products.
        for (int i = 0; i < myStore.LimitedProductMasterList.Count; i++)
            limitedProductCnt += myStore.LimitedProductMasterList[i].LimitedProductList.Count;
        
        // Both bounds are strict: at exactly StartTime or EndTime no master matches, and the sale
        // tab is hidden.
        if ((limitedProductCnt <= 0) || // 한정판매 목록이 없고
            (myStore.LimitedProductMasterList.Find(                               // 한정판매 목록의 시간이 종료되면
                    (a) => ((a.StartTime.CompareTo(curTime) < 0) && (a.EndTime.CompareTo(curTime) > 0))) == null)) // 또는 한정판매 목록 자체가 없다면
        {
            trnfToggle.Find("Toggle0").gameObject.SetActive(false);                                                              // 한정판매 토글을 숨기고
            trnfDisplays.Find("Display0/ImageItems/Scroll View/Viewport/Text").gameObject.SetActive(true);                       // 한정판매 품절로 만들기.
            m_trnfBg.Find("ImageTopBanner/TextTitle").gameObject.SetActive(false);

            m_bIsTimer = false;  // 타이머 비활성화
        }
        else // 한정판매 목록의 시간이 진행중이면 한정판매 토글 및 타이머 보여주기
        {
            trnfDisplays.Find("Display0/ImageItems/Scroll View/Viewport/Text").gameObject.SetActive(false);
            m_trnfBg.Find("ImageTopBanner/TextTitle").gameObject.SetActive(true);

            m_bIsTimer = true; // 타이머 보이기
        }

        // 받아온 카테고리의 아이템 수에 따라 토글 숨기기
        for (int i = 0; i < myStore.StoreCategoryList.Count; i++)
            trnfToggle.GetChild(i + 1).gameObject.SetActive(myStore.StoreCategoryList[i].ProductList.Count > 0);

        // 토글 초기 설정
        if (m_DicToggleCategoryId.ContainsKey(myStore.DefaultCategoryId) &&           // 서버에서 받아온 DefaultCategoryId 값이 dictionary 배열안에 있고
            m_DicToggleCategoryId[myStore.DefaultCategoryId].gameObject.activeSelf)   // 그 값에 해당하는 토글이 활성화가 되어있다면
        {
            // When this changes isOn, the toggle's listener builds or shows its display, and the
            // ToggleGroup switches off the previously selected tab. A category toggle hidden for
            // lack of products fails the activeSelf check and is not chosen here.
            m_DicToggleCategoryId[myStore.DefaultCategoryId].isOn = true;              // 해당 토글 활성화
        }
        else      // 서버에서 받아온 DefaultCategoryId가 카테고리 id 중 없는 값이라면
        {
            // Reached on every repeated call, because the dictionary is empty once the toggles
            // already exist. The scan goes in child order, so Toggle0 wins whenever the limited
            // sale is visible.
            bool bToggleIsOn = false;

            // 한정판매가 존재하면 한정판매를 우선적으로 보여줌
            for ( int i = 0; i < trnfToggle.childCount; i++ )
            {
                if( trnfToggle.GetChild(i).gameObject.activeSelf )
                {
                    trnfToggle.GetChild(i).GetComponent<Toggle>().isOn = true;
                    bToggleIsOn = true;
                    break;
                }
            }

            // 한정판매가 없으면 서버에서 받아온 데이터중 첫번째 카테고리를 활성화
            if( !bToggleIsOn )
                trnfToggle.Find("Toggle1").GetComponent<Toggle>().isOn = true;
        }
    }

    public void InitToggle(int nToggleNum = -1)
    {
        // -1 leaves the selection unchanged. Setting isOn already runs the handler if the value
        // changes, so the explicit call can run it a second time; that run finds the display built
        // and only refreshes it.
        if (nToggleNum != -1)
        {
            Toggle toggle = m_trnfBg.Find("Toggles/Toggle" + nToggleNum).GetComponent<Toggle>();
            toggle.isOn = true;
            OnShopLeftToggleValueChange(toggle);
        }
    }

    //--------------------------------------------------------
    // 왼쪽 상점 토글 선택 / 해제 시
    //--------------------------------------------------------
    public void OnShopLeftToggleValueChange(Toggle toggle)
    {
        int nDisplayNum = 0;
        Text textLabel = toggle.transform.Find("Label").GetComponent<Text>();
        // The display index is the last character of the toggle name, for example Toggle3 gives 3,
        // so this mapping covers indices 0 to 9.
        nDisplayNum = int.Parse(toggle.name.Substring(toggle.name.Length - 1));

        if (toggle.isOn)
        {
            /* ShopLeftToggleOn - Function */
            textLabel.fontSize = 32;
            // The selected tab gets a 32-point label in a darker colour. The off branch restores
            // 30 points and the lighter colour.
            textLabel.resizeTextMaxSize = 32;
            textLabel.color = new Color32(109, 60, 30, 255);

            // Walks every display from Display0 to the last category, showing the selected one and
            // hiding the rest.
            for (int i = 0; i < Config.instance.StoreList[0].StoreCategoryList.Count + 1; i++)
            {
                if (i == nDisplayNum)
                {
                    if (m_trnfBg.Find("Displays/Display" + i) != null)
                    {
                        m_trnfBg.Find("Displays/Display" + i).gameObject.SetActive(true);
                    }
                    else
                    {
                        // A display is instantiated on its tab's first selection and afterwards
                        // only toggled active.
                        OnCreateShopDisplay(i);
                    }

                    // Called on every selection, not only on creation. The limited list is checked
                    // for stale rows and its labels are rewritten; a category list is built only
                    // while it is empty.
                    OnCreateShopItemList(i);
                    // Replaces the toggle's EventTrigger entries with a single click-sound entry,
                    // so reselecting a tab does not stack entries.
                    InsertSoundEvent(toggle.GetComponent<Transform>(), 1);
                }
                else
                {
                    if (m_trnfBg.Find("Displays/Display" + i) != null)
                        m_trnfBg.Find("Displays/Display" + i).gameObject.SetActive(false);
                }
            }
        }
        else
        {
            /* ShopLeftToggleOff - Function */
            textLabel.fontSize = 30;
            textLabel.resizeTextMaxSize = 30;
            textLabel.color = new Color32(219, 167, 113, 255);
        }
    }

    void OnCreateShopDisplay(int nDisplayNum)
    {
        Transform trnfDisplays = m_trnfBg.Find("Displays");
        // Each display is a fresh instance named Display plus its index, so later path lookups
        // such as Displays/Display2 find it. Displays are hidden, never destroyed.
        Transform display = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_shop", "VarietyShopProductDisplay")).transform;
        RectTransform rtrfDisplay = display.GetComponent<RectTransform>();

        rtrfDisplay.SetParent(trnfDisplays);
        rtrfDisplay.name = "Display" + nDisplayNum;
        rtrfDisplay.anchoredPosition3D = Vector3.zero;
        rtrfDisplay.localScale = new Vector3(1f, 1f, 1f);
    }
    
    void OnCreateShopItemList(int nDisplayNum)
    {
        // The display must already exist; OnShopLeftToggleValueChange creates it just before
        // calling here.
        Transform trnfDisplay = m_trnfBg.Find("Displays/Display" + nDisplayNum);
        Transform trnfContent = trnfDisplay.Find("ImageItems/Scroll View/Viewport/Content");
        Store myStore = Config.instance.StoreList[0];

        // 한정판매 목록 중 해당 시간에 맞는 한정판매 목록의 마스터데이터를 찾음
        limitedProductMaster = myStore.LimitedProductMasterList.Find(
            (a) => ((a.StartTime.CompareTo(curTime) < 0) && (a.EndTime.CompareTo(curTime) > 0)));

        // limitedProductMaster was reassigned above even for a category tab. For example, a window
        // from 10:00 to 18:00 matches at 12:00 but not at exactly 18:00, and if windows overlap
        // the first match in list order wins.
        if (nDisplayNum == 0)   // 한정판매 
        {
            // Rows left from a closed or different offer are removed, so the list is built anew.
            bool bStaleRows = limitedProductMaster == null || trnfContent.childCount != limitedProductMaster.LimitedProductList.Count;
            for (int i = 0; !bStaleRows && i < trnfContent.childCount; i++)
                bStaleRows = trnfContent.GetChild(i).name != "item" + limitedProductMaster.LimitedProductList[i].ProductId;
            // Each child is detached before Destroy because Destroy takes effect only at the end
            // of the frame. Without SetParent(null), childCount would not drop and this loop would
            // not end.
            while (bStaleRows && trnfContent.childCount > 0)
            {
                Transform trnfChild = trnfContent.GetChild(0);
                trnfChild.SetParent(null);
                Destroy(trnfChild.gameObject);
            }

            // 한정판매 목록이 없으면 만들어줌
            if (trnfContent.childCount == 0)
            {
                // With no active master nothing is built, and the info loop below sees zero rows.
                if (limitedProductMaster != null)
                {
                    for (int i = 0; i < limitedProductMaster.LimitedProductList.Count; i++)
                    {
                        LimitedProduct limitedProduct = limitedProductMaster.LimitedProductList[i];

                        Transform trnfItem = Instantiate(
                            Config.instance.LoadBundleAsset<GameObject>("gui_shop", "ItemLimitedVariety").transform);

                        RectTransform rtrfItem = trnfItem.GetComponent<RectTransform>();
                        rtrfItem.SetParent(trnfContent);
                        rtrfItem.name = "item" + limitedProductMaster.LimitedProductList[i].ProductId;

                        rtrfItem.anchoredPosition3D = Vector3.zero;
                        rtrfItem.localScale = new Vector3(1f, 1f, 1f);

                        trnfContent.Find("item" + limitedProduct.ProductId).GetComponent<Button>().onClick.RemoveAllListeners();
                        // limitedProduct is declared inside the loop body, so each click lambda
                        // keeps its own product rather than the last one.
                        trnfContent.Find("item" + limitedProduct.ProductId).GetComponent<Button>().onClick.AddListener(
                            () =>
                            {
                                DisplayShopItemInfo(limitedProduct);
                            });
                    }
                }
            }
            
            // 한정판매 목록의 정보 세팅
            for (int i = 0; i < trnfContent.childCount; i++)
            {
                // Rows and products are matched by index. This holds because the rows either
                // passed the name check or were just rebuilt from this same list. The loop runs on
                // every selection, so the counts follow the current product objects.
                LimitedProduct limitedProduct = limitedProductMaster.LimitedProductList[i];
                Item myItem = Config.instance.ItemList.Find((a) => a.ItemId == limitedProduct.ItemId);

                trnfContent.Find("item" + limitedProduct.ProductId + "/TextName").GetComponent<Text>().text = myItem.Name;
                trnfContent.Find("item" + limitedProduct.ProductId + "/ImageCostPrice/Text1").GetComponent<Text>().text = Config.instance.Dic["A21_TXT_043"];
                trnfContent.Find("item" + limitedProduct.ProductId + "/ImageNowCostPrice/Text1").GetComponent<Text>().text = Config.instance.Dic["A21_TXT_044"];
                trnfContent.Find("item" + limitedProduct.ProductId + "/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + limitedProduct.ItemId);
                trnfContent.Find("item" + limitedProduct.ProductId + "/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + myItem.Grade.ToString("D2"));
                trnfContent.Find("item" + limitedProduct.ProductId + "/ImageCostPrice/Text0").GetComponent<Text>().text = limitedProduct.OriginalPrice.ToString("#,##0");
                trnfContent.Find("item" + limitedProduct.ProductId + "/ImageNowCostPrice/Text0").GetComponent<Text>().text = limitedProduct.Price.ToString("#,##0");

                // Each price line has one icon per currency; the pair for this payment type is
                // switched on and the other icons are left as they are.
                if (limitedProductMaster.PaymentMoneyType == 1)   // 다이아
                {
                    trnfContent.Find("item" + limitedProduct.ProductId + "/ImageCostPrice/ImageDia").gameObject.SetActive(true);
                    trnfContent.Find("item" + limitedProduct.ProductId + "/ImageNowCostPrice/ImageDia").gameObject.SetActive(true);
                }
                else if (limitedProductMaster.PaymentMoneyType == 2)  // 귀속다이아
                {
                    trnfContent.Find("item" + limitedProduct.ProductId + "/ImageCostPrice/ImageOwnDia").gameObject.SetActive(true);
                    trnfContent.Find("item" + limitedProduct.ProductId + "/ImageNowCostPrice/ImageOwnDia").gameObject.SetActive(true);
                }
                else if (limitedProductMaster.PaymentMoneyType == 3) // 골드
                {
                    trnfContent.Find("item" + limitedProduct.ProductId + "/ImageCostPrice/ImageGold").gameObject.SetActive(true);
                    trnfContent.Find("item" + limitedProduct.ProductId + "/ImageNowCostPrice/ImageGold").gameObject.SetActive(true);
                }
                else if (limitedProductMaster.PaymentMoneyType == 4) // 귀속골드
                {
                    trnfContent.Find("item" + limitedProduct.ProductId + "/ImageCostPrice/ImageOwnGold").gameObject.SetActive(true);
                    trnfContent.Find("item" + limitedProduct.ProductId + "/ImageNowCostPrice/ImageOwnGold").gameObject.SetActive(true);
                }

                // The owned mark is set explicitly both ways because rows are reused across
                // selections.
                if (limitedProduct.IsItemOwned)  // 소유중이면 소유 마크
                {
                    trnfContent.Find("item" + limitedProduct.ProductId + "/ImageBelong").gameObject.SetActive(true);
                }
                else
                {
                    trnfContent.Find("item" + limitedProduct.ProductId + "/ImageBelong").gameObject.SetActive(false);
                }

                // A positive ItemCount is the bundle size shown on the row; zero hides the badge.
                if (limitedProduct.ItemCount > 0)
                {
                    trnfContent.Find("item" + limitedProduct.ProductId + "/TextCount").gameObject.SetActive(true);
                    trnfContent.Find("item" + limitedProduct.ProductId + "/TextCount").GetComponent<Text>().text = limitedProduct.ItemCount.ToString();
                }
                else
                {
                    trnfContent.Find("item" + limitedProduct.ProductId + "/TextCount").gameObject.SetActive(false);
                }

                if (limitedProduct.TotalCount == 0)  // totalCount : 0 - 구매수량제한없음 , 1이상 - 판매수량
                {
                    trnfContent.Find("item" + limitedProduct.ProductId + "/TextReminingCount").gameObject.SetActive(false);
                }
                else
                {
                    trnfContent.Find("item" + limitedProduct.ProductId + "/TextReminingCount").gameObject.SetActive(true);
                    // The label is the localized prefix, a space and RemainCount.
                    // DisplayShopItemInfo strips exactly that prefix and space to parse the number
                    // back.
                    trnfContent.Find("item" + limitedProduct.ProductId + "/TextReminingCount").GetComponent<Text>().text = Config.instance.Dic["A21_TXT_045"] + " " + limitedProduct.RemainCount;
                }

                if (limitedProductMaster.LimitedProductList[i].LimitCount == 0)   // limitCount : 0 - 구매수량제한없음, 1이상 - 구매가능수량
                {
                    trnfContent.Find("item" + limitedProduct.ProductId + "/TextNumber").gameObject.SetActive(false);
                }
                else
                {
                    trnfContent.Find("item" + limitedProduct.ProductId + "/TextNumber").gameObject.SetActive(true);
                    // Shows the remaining allowance, LimitCount minus BuyCount: 5 and 2 give 3. It
                    // is read back the same way as the stock label.
                    trnfContent.Find("item" + limitedProduct.ProductId + "/TextNumber").GetComponent<Text>().text = Config.instance.Dic["A21_TXT_046"] + " " + (limitedProduct.LimitCount - limitedProduct.BuyCount);
                }
            }
        }
        else  // 한정판매 이외
        {
            // 타입 별로 카테고리별 구성목록이 만들어지기 때문에(서버에서 int값으로 온다) 전체 카테고리에서 선택된 카테고리만 확인한다. 즉, dictionary에서 가져오지 않고 전체 카테고리 목록에서 DisplayNum으로 조정
            storeCategory = myStore.StoreCategoryList[nDisplayNum - 1];

            // 해당 카테고리 목록이 없으면 만들어줌
            if (trnfContent.childCount == 0)  // 한정판매가 아니면 해당 카테고리의 아이템 목록들을 생성
            {
                // Category rows are built only while the content is empty. Products are filtered
                // against curTime at that moment, and later visits reuse the rows as built.
                int countLoop = storeCategory.ProductList.Count;

                for (int i = 0; i < countLoop; i++)
                {
                    Product product = storeCategory.ProductList[i];

                    // 시간 검사하여 해당 상품이 보이는지 안보이는지 결정
                    if (product == null)
                        continue;
                    // A product is shown when StartTime <= curTime <= EndTime. One starting at
                    // 12:00 is skipped at 11:59 and shown from 12:00 exactly.
                    if (product.StartTime.CompareTo(curTime) > 0)
                        continue;
                    if (product.EndTime.CompareTo(curTime) < 0)
                        continue;

                    Transform trnfItem = Instantiate(
                        Config.instance.LoadBundleAsset<GameObject>("gui_shop", "ItemVariety").transform);

                    RectTransform rtrfItem = trnfItem.GetComponent<RectTransform>();
                    rtrfItem.SetParent(trnfContent);
                    // Rows are named by ProductList index, not product id, so skipped products
                    // leave gaps in the names, such as item0 followed by item2.
                    rtrfItem.name = "item" + i;
                    rtrfItem.anchoredPosition3D = Vector3.zero;
                    rtrfItem.localScale = new Vector3(1f, 1f, 1f);

                    // Item data is looked up by ItemId in the global item list for the name, icon
                    // and grade frame.
                    Item myItem = Config.instance.ItemList.Find((a) => (a.ItemId == product.ItemId));
                    trnfContent.Find("item" + i + "/TextName").GetComponent<Text>().text = myItem.Name;
                    trnfContent.Find("item" + i + "/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + myItem.ItemId);
                    trnfContent.Find("item" + i + "/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + myItem.Grade.ToString("D2"));
                    trnfContent.Find("item" + i).GetComponent<Button>().onClick.RemoveAllListeners();
                    // product is declared inside the loop body, so each row's lambda opens the
                    // detail popup for its own product.
                    trnfContent.Find("item" + i).GetComponent<Button>().onClick.AddListener(
                        () =>
                        {
                            DisplayShopItemInfo(product);
                        });
                    trnfContent.Find("item" + i).GetComponent<Button>().onClick.AddListener(
                        () =>
                        {
                            OnPlaySound("BTN");
                        });

                    // Index i still points at the same product as the product variable, because
                    // skipped rows do not shift the index.
                    if (storeCategory.ProductList[i].IsItemOwned)
                    {
                        trnfContent.Find("item" + i + "/ImageBelong").gameObject.SetActive(true);
                    }
                    else
                    {
                        trnfContent.Find("item" + i + "/ImageBelong").gameObject.SetActive(false);
                    }

                    // Only payment types 3 and 4 get a price badge on category rows.
                    if (storeCategory.PaymentMoneyType == 3)
                    {
                        trnfContent.Find("item" + i + "/ImageNeedGold").gameObject.SetActive(true);
                        trnfContent.Find("item" + i + "/ImageNeedGold/Text").GetComponent<Text>().text = storeCategory.ProductList[i].Price.ToString("#,##0");
                    }
                    else if (storeCategory.PaymentMoneyType == 4)
                    {
                        trnfContent.Find("item" + i + "/ImageNeedOwnGold").gameObject.SetActive(true);
                        trnfContent.Find("item" + i + "/ImageNeedOwnGold/Text").GetComponent<Text>().text = myStore.StoreCategoryList[nDisplayNum - 1].ProductList[i].Price.ToString("#,##0");
                    }
                }
            }
        }
    }

    //--------------------------------------------------------
    // 한정판매 목록 갱신
    //--------------------------------------------------------
    public void UpdateLimitedProductMasterInfo( ClientCommon.CommandBody.LimitedProductMasterInfoResponseBody limitedMasterInfo )
    {
        Transform trnfDisplays = m_trnfBg.Find("Displays/Display0");
        Transform trnfContent = trnfDisplays.Find("ImageItems/Scroll View/Viewport/Content");
    }
    //--------------------------------------------------------
    // 한정판매 구입 완료시 리프레시
    //--------------------------------------------------------
    public void UpdateBuyLimitedProduct(int productId) 
    {
        // Refreshes only this row's stock and allowance labels, using the product with this id in
        // the current limitedProductMaster. The Display0 row and the master entry must both exist.
        Transform trnfDisplays = m_trnfBg.Find("Displays/Display0");
        Transform trnfContent = trnfDisplays.Find("ImageItems/Scroll View/Viewport/Content");

        LimitedProduct limitedProduct = limitedProductMaster.LimitedProductList.Find(
                    (a) => a.ProductId == productId);

        trnfContent.Find("item" + productId + "/TextReminingCount").GetComponent<Text>().text = Config.instance.Dic["A21_TXT_045"] + " " + limitedProduct.RemainCount;

        string originCnt = trnfContent.Find("item" + productId + "/TextNumber").GetComponent<Text>().text.Replace(Config.instance.Dic["A21_TXT_046"] + " ", string.Empty);
        trnfContent.Find("item" + productId + "/TextNumber").GetComponent<Text>().text = Config.instance.Dic["A21_TXT_046"] + " " + (limitedProduct.LimitCount - limitedProduct.BuyCount);

        
        // Balances are refreshed before the toast, which uses the item name and count stored by
        // the last opened detail popup.
        InitPlayerProperty();
        _gameUI.DisplayToastMessage(string.Format(Config.instance.Dic["A21_TXT_030"], m_sItemName, m_nItemCnt), 0, ToastPosition.Center);
    }

    //--------------------------------------------------------
    // 한정판매 이외 구입 완료시 리프레시
    //--------------------------------------------------------
    public void UpdateBuyProduct()
    {
        // Same refresh and toast as the limited path, without touching any row.
        InitPlayerProperty();
        _gameUI.DisplayToastMessage(string.Format(Config.instance.Dic["A21_TXT_030"], m_sItemName, m_nItemCnt), 0, ToastPosition.Center);
    }

    //--------------------------------------------------------
    // 팝업 띄워서 아이템 정보 업데이트 - 한정판매
    //--------------------------------------------------------
    void DisplayShopItemInfo(LimitedProduct limitedProduct)
    {
        // The popup is shared with the non-limited overload, so every button listener below is
        // cleared and rebound before use.
        DisplayPopupEquipmentInfo();                         // 상점 아이템 팝업 띄우기
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo").GetComponent<LayoutElement>().preferredHeight = 765;
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo").gameObject.SetActive(true);

        // 닫기버튼 클릭시
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        // Close hides the popup and switches off both currency icons, so the next item starts with
        // neither shown.
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/ButtonClose").GetComponent<Button>().onClick.AddListener(CloseEquipmentInfo);
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/ButtonClose").GetComponent<Button>().onClick.AddListener(
            () =>
            {
                OnPlaySound("BTN");
            });

        // 구입버튼 보이기
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/Buttons/ButtonBuy").gameObject.SetActive(true);
        
        // 구입버튼 클릭시
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/Buttons/ButtonBuy").GetComponent<Button>().onClick.RemoveAllListeners();
        // The buy lambda captures this product. Affordability and counts come from the fields at
        // click time, so they reflect whatever ran last.
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/Buttons/ButtonBuy").GetComponent<Button>().onClick.AddListener(
            () =>
            {
                OnBuyItem(limitedProduct);
            });
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/Buttons/ButtonBuy").GetComponent<Button>().onClick.AddListener(
            () =>
            {
                OnPlaySound("BTN");
            });

        // A limited item is bought as one fixed bundle, so the quantity stepper and the max button
        // are hidden.
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextCount").gameObject.SetActive(false);
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/ButtonMax").gameObject.SetActive(false);

        Item myItem = Config.instance.ItemList.Find((a) => a.ItemId == limitedProduct.ItemId);

        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/ButtonMax").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/ButtonMax").GetComponent<Button>().onClick.AddListener(
            () =>
            {
                OnSetMaxNumber(myItem);
            });
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/ButtonMax").GetComponent<Button>().onClick.AddListener(
            () =>
            {
                OnPlaySound("BTN");
            });
        
        Transform trnfItemInfo = m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo");
        // The chained assignment also stores the name for the purchase toast.
        trnfItemInfo.Find("ItemName").GetComponent<Text>().text = m_sItemName = myItem.Name;
        trnfItemInfo.Find("Item/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + myItem.ItemId);

        if (limitedProduct.ItemCount > 0)
        {
            trnfItemInfo.Find("Item/TextCount").gameObject.SetActive(true);
            trnfItemInfo.Find("Item/TextCount").GetComponent<Text>().text = limitedProduct.ItemCount.ToString();
        }
        else
        {
            trnfItemInfo.Find("Item/TextCount").gameObject.SetActive(false);
        }

        trnfItemInfo.Find("Item/TextJob").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_185"];
        trnfItemInfo.Find("Item/TextJob/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_213"];
        trnfItemInfo.Find("Item/TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A02_TXT_028"], myItem.CsRequiredHeroLevel);
        // Resets the stepper text left by a previous item.
        trnfItemInfo.Find("SellDiv/TextCount/Stepper/Text").GetComponent<Text>().text = "1";

        // CsRequiredHeroLevel may be null. The red branch runs only when a level is set and
        // TotalLevel is below it, for example 30 required at level 25.
        if (myItem.CsRequiredHeroLevel != null && m_character.TotalLevel < myItem.CsRequiredHeroLevel)
        {
            // Colour code passed into the formatted level text for the unmet-requirement case.
            string color = "FF0000";
            trnfItemInfo.Find("Item/TextLvl").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], color, Config.instance.Dic["A03_TXT_186"]);
            trnfItemInfo.Find("Item/TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], color, string.Format(Config.instance.Dic["A03_TXT_059"], myItem.CsRequiredHeroLevel));
        }
        else
        {
            trnfItemInfo.Find("Item/TextLvl").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_186"];
            trnfItemInfo.Find("Item/TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_059"], myItem.CsRequiredHeroLevel);
        }

        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/TextDescription").GetComponent<Text>().text = myItem.Description;

        trnfItemInfo.Find("Item/TextType").GetComponent<Text>().text = myItem.ItemTypeName;

        if (limitedProduct.IsItemOwned)
        {
            trnfItemInfo.Find("Item/ImageBelong").gameObject.SetActive(true);
        }
        else
        {
            trnfItemInfo.Find("Item/ImageBelong").gameObject.SetActive(false);
        }


        // 돈 종류에 따라 초기화
        if (limitedProductMaster.PaymentMoneyType == 3)     // 골드인 경우
        {
            // Each branch copies the balance for the sale's currency into userProperty;
            // StepperPlus, OnSetMaxNumber and OnInitEqmtPrice all compare costs against it.
            trnfItemInfo.Find("SellDiv/TextSellPrice/Text/ImageGold").gameObject.SetActive(true);
            trnfItemInfo.Find("SellDiv/TextSellPrice/Text/ImageOwnGold").gameObject.SetActive(false);
            userProperty = m_character.Gold;
        }
        else if (limitedProductMaster.PaymentMoneyType == 4)    // 귀속골드인 경우
        {
            trnfItemInfo.Find("SellDiv/TextSellPrice/Text/ImageGold").gameObject.SetActive(false);
            trnfItemInfo.Find("SellDiv/TextSellPrice/Text/ImageOwnGold").gameObject.SetActive(true);
            userProperty = m_character.OwnGold;
        }
        else if (limitedProductMaster.PaymentMoneyType == 1)    // 다이아인 경우
        {
            // Diamond payment types only set the balance; the popup has no price icon toggled for
            // them here.
            userProperty = m_character.Dia;
        }
        else if (limitedProductMaster.PaymentMoneyType == 2)    // 귀속다이아인 경우
        {
            userProperty = m_character.OwnDia;
        }

        trnfItemInfo.Find("SellDiv/TextSellPrice/Text").GetComponent<Text>().text = limitedProduct.Price.ToString("#,##0");

        m_itemCost = limitedProduct.Price; // 달러표시 없는 아이템 원가
        // For a limited item m_nItemCnt holds the bundle size, not a multiplier;
        // OnInitEqmtPrice(true) prices a single unit and ignores it.
        m_nItemCnt = limitedProduct.ItemCount;  // 묶음수량 - 받아오기
        
        Transform trnfDisplays = m_trnfBg.Find("Displays/Display0");
        Transform trnfContent = trnfDisplays.Find("ImageItems/Scroll View/Viewport/Content");

        // Allowance and stock are parsed from the row labels rather than taken from the product.
        // int.Parse needs the text to be exactly prefix, space and number: prefix plus " 3" gives
        // 3.
        string sCnt = trnfContent.Find("item" + limitedProduct.ProductId + "/TextNumber").GetComponent<Text>().text.Replace(Config.instance.Dic["A21_TXT_046"] + " ", string.Empty);
        m_nLimitedBuyCnt = int.Parse(sCnt);
        string sCnt2 = trnfContent.Find("item" + limitedProduct.ProductId + "/TextReminingCount").GetComponent<Text>().text.Replace(Config.instance.Dic["A21_TXT_045"] + " ", string.Empty);
        m_nLimitedSellCnt = int.Parse(sCnt2);
        // The limited flag prices one unit against userProperty and sets m_bIsBuyItem for
        // OnBuyItem.
        OnInitEqmtPrice(true);
    }

    //--------------------------------------------------------
    // 팝업 띄워서 아이템 정보 업데이트 - 한정판매 이외
    //--------------------------------------------------------
    void DisplayShopItemInfo(Product product)
    {
        // Same shared popup as the limited overload. Here the stepper, plus, minus and max
        // controls are shown and bound to this item's MaxQuantity.
        DisplayPopupEquipmentInfo();                         // 상점 아이템 팝업 띄우기
        Item myItem = Config.instance.ItemList.Find((a) => a.ItemId == product.ItemId);
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo").GetComponent<LayoutElement>().preferredHeight = 765;
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo").gameObject.SetActive(true);

        // 닫기버튼 클릭시
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/ButtonClose").GetComponent<Button>().onClick.AddListener(CloseEquipmentInfo);
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/ButtonClose").GetComponent<Button>().onClick.AddListener(
            () =>
            {
                OnPlaySound("BTN");
            });

        // 구입버튼 보이기
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/Buttons/ButtonBuy").gameObject.SetActive(true);

        // 구입버튼 클릭시
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/Buttons/ButtonBuy").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/Buttons/ButtonBuy").GetComponent<Button>().onClick.AddListener(
            () =>
            {
                OnBuyItem(product);
            });
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/Buttons/ButtonBuy").GetComponent<Button>().onClick.AddListener(
            () =>
            {
                OnPlaySound("BTN");
            });

        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextCount").gameObject.SetActive(true);
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/ButtonMax").gameObject.SetActive(true);

        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextCount/Stepper").GetComponent<Button>().onClick.RemoveAllListeners();
        // Tapping the quantity text opens the number pad capped by this item's MaxQuantity.
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextCount/Stepper").GetComponent<Button>().onClick.AddListener(
            () =>
            {
                DisplayNumberInput(myItem);
            });
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/ButtonMax").GetComponent<Button>().onClick.AddListener(
            () =>
            {
                OnPlaySound("BTN");
            });

        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextCount/Stepper/ButtonMinus").GetComponent<RepeatButton>().OnRepeatClick.RemoveAllListeners();
        // Minus and plus listen on RepeatButton.OnRepeatClick, so holding the button keeps
        // stepping; the click sound is on the plain Button onClick.
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextCount/Stepper/ButtonMinus").GetComponent<RepeatButton>().OnRepeatClick.AddListener(StepperMinus);
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextCount/Stepper/ButtonMinus").GetComponent<Button>().onClick.AddListener(
            () =>
            {
                OnPlaySound("BTN");
            });

        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextCount/Stepper/ButtonPlus").GetComponent<RepeatButton>().OnRepeatClick.RemoveAllListeners();
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextCount/Stepper/ButtonPlus").GetComponent<RepeatButton>().OnRepeatClick.AddListener(
            () =>
            {
                StepperPlus(myItem);
            });
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextCount/Stepper/ButtonPlus").GetComponent<Button>().onClick.AddListener(
            () =>
            {
                OnPlaySound("BTN");
            });

        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/ButtonMax").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/ButtonMax").GetComponent<Button>().onClick.AddListener(
            () =>
            {
                OnSetMaxNumber(myItem);
            });
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/ButtonMax").GetComponent<Button>().onClick.AddListener(
            () =>
            {
                OnPlaySound("BTN");
            });

        Transform trnfItemInfo = m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo");
        trnfItemInfo.Find("ItemName").GetComponent<Text>().text = m_sItemName = myItem.Name;
        // Non-limited items have no bundle count, so the count badge is hidden.
        trnfItemInfo.Find("Item/TextCount").gameObject.SetActive(false);
        trnfItemInfo.Find("Item/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + myItem.ItemId);
        trnfItemInfo.Find("Item/TextJob").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_185"];
        trnfItemInfo.Find("Item/TextJob/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_213"];
        trnfItemInfo.Find("Item/TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A02_TXT_028"], myItem.CsRequiredHeroLevel);
        trnfItemInfo.Find("SellDiv/TextCount/Stepper/Text").GetComponent<Text>().text = "1";

        if (myItem.CsRequiredHeroLevel != null && m_character.TotalLevel < myItem.CsRequiredHeroLevel)
        {
            string color = "FF0000";
            trnfItemInfo.Find("Item/TextLvl").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], color, Config.instance.Dic["A03_TXT_186"]);
            trnfItemInfo.Find("Item/TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], color, string.Format(Config.instance.Dic["A03_TXT_059"], myItem.CsRequiredHeroLevel));
        }
        else
        {
            trnfItemInfo.Find("Item/TextLvl").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_186"];
            trnfItemInfo.Find("Item/TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_059"], myItem.CsRequiredHeroLevel);
        }

        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/TextDescription").GetComponent<Text>().text = myItem.Description;

        trnfItemInfo.Find("Item/TextType").GetComponent<Text>().text = myItem.ItemTypeName;

        if (product.IsItemOwned)
        {
            trnfItemInfo.Find("Item/ImageBelong").gameObject.SetActive(true);
        }
        else
        {
            trnfItemInfo.Find("Item/ImageBelong").gameObject.SetActive(false);
        }

        // 돈 종류에 따라 초기화
        if (storeCategory.PaymentMoneyType == 3)     // 골드인 경우
        {
            trnfItemInfo.Find("SellDiv/TextSellPrice/Text/ImageGold").gameObject.SetActive(true);
            trnfItemInfo.Find("SellDiv/TextSellPrice/Text/ImageOwnGold").gameObject.SetActive(false);
            // Only gold and bound gold set userProperty on this path.
            userProperty = m_character.Gold;
        }
        else if (storeCategory.PaymentMoneyType == 4)    // 귀속골드인 경우
        {
            trnfItemInfo.Find("SellDiv/TextSellPrice/Text/ImageGold").gameObject.SetActive(false);
            trnfItemInfo.Find("SellDiv/TextSellPrice/Text/ImageOwnGold").gameObject.SetActive(true);
            userProperty = m_character.OwnGold;
        }

        trnfItemInfo.Find("SellDiv/TextSellPrice/Text").GetComponent<Text>().text = product.Price.ToString("#,##0");

        m_itemCost = product.Price;              // 달러표기 없는 아이템 원가
        // The quantity restarts at 1 for each item, matching the stepper text set above.
        m_nItemCnt = 1;
        OnInitEqmtPrice();
    }

    //--------------------------------------------------------
    // 팝업 닫기
    //--------------------------------------------------------
    private void CloseEquipmentInfo()
    {
        // The popup is hidden, not destroyed, so the next row click reuses it.
        Transform trnfItemInfo = m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo");
        trnfItemInfo.Find("SellDiv/TextSellPrice/Text/ImageGold").gameObject.SetActive(false);
        trnfItemInfo.Find("SellDiv/TextSellPrice/Text/ImageOwnGold").gameObject.SetActive(false);

        m_trnfEqmtInfo.gameObject.SetActive(false);
    }

    //--------------------------------------------------------
    // 스테퍼 추가, 최대값 검사하여 값 조정, 가격계산
    //--------------------------------------------------------
    public void StepperPlus(Item item)
    {
        Text label = m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextCount/Stepper/Text").GetComponent<Text>();
        long canBuyCount = 0;

        // Integer division gives the affordable count: a balance of 10,000 at 3,000 each gives 3.
        // The count rises only while it is below both that and MaxQuantity.
        canBuyCount = userProperty / m_itemCost;

        if (m_nItemCnt < canBuyCount  && m_nItemCnt < item.MaxQuantity)
        {
            m_nItemCnt++;
            label.text = m_nItemCnt.ToString();
        }

        // The price is recomputed even when the count did not change, which keeps the colours in
        // step with userProperty.
        OnInitEqmtPrice();
    }

    //--------------------------------------------------------
    // 스테퍼 감소, 최소값 검사하여 값 조정, 가격계산
    //--------------------------------------------------------
    public void StepperMinus()
    {
        Text label = m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextCount/Stepper/Text").GetComponent<Text>();
        long canBuyCount = 0;

        canBuyCount = userProperty / m_itemCost;
        // The lower bound is 1, so the quantity never drops to zero through the stepper.
        if( m_nItemCnt > 1 )
        {
            m_nItemCnt--;
            label.text = m_nItemCnt.ToString();
        }

        OnInitEqmtPrice();
    }

    //--------------------------------------------------------
    // 숫자패드이용시 최대값 검사
    //--------------------------------------------------------
    void OnSetMaxNumber(Item item)
    {
        Text label = m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextCount/Stepper/Text").GetComponent<Text>();
        long canBuyCount = 0;

        int getNum = int.Parse(label.text);
        // A balance of 10,000 at 3,000 each gives 3, and a MaxQuantity of 2 lowers that to 2. When
        // nothing is affordable the method returns and leaves the count and label unchanged.
        canBuyCount = userProperty / m_itemCost;

        if (canBuyCount == 0)
        { 
            return;
        }

        if (canBuyCount > item.MaxQuantity )
        {
            canBuyCount = item.MaxQuantity;
        }

        m_sInputNumValue = canBuyCount.ToString();
        label.text = m_sInputNumValue;
        // The count and the label are set from the same string, so they stay equal.
        m_nItemCnt = int.Parse(m_sInputNumValue);

        OnInitEqmtPrice();
    }

    //--------------------------------------------------------
    // 가격계산, 문구색상변경, 구입가능 여부
    //--------------------------------------------------------
    void OnInitEqmtPrice(bool isLimited = false)  // 판매가격
    {
        // Sets the price text and colours and computes m_bIsBuyItem, which OnBuyItem relies on.
        Transform trnfContentInfo = m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo");

        if (isLimited)
        {
            trnfContentInfo.Find("SellDiv/TextCount/Stepper/Text").GetComponent<Text>().color = m_colorWhite;
            trnfContentInfo.Find("SellDiv/TextSellPrice/Text").GetComponent<Text>().color = m_colorWhite;
            trnfContentInfo.Find("SellDiv/TextSellPrice/Text").GetComponent<Text>().text = m_itemCost.ToString("#,##0");
         
            // Limited items cost one unit regardless of m_nItemCnt.
            m_bIsBuyItem = m_itemCost <= userProperty ? true : false;
        }
        else
        {
            trnfContentInfo.Find("SellDiv/TextCount/Stepper/Text").GetComponent<Text>().color = m_colorWhite;
            trnfContentInfo.Find("SellDiv/TextSellPrice/Text").GetComponent<Text>().color = m_colorWhite;
            // The total is unit cost times count: 1,500 × 3 shows 4,500, and the item is buyable
            // when userProperty is at least 4,500.
            trnfContentInfo.Find("SellDiv/TextSellPrice/Text").GetComponent<Text>().text = (m_itemCost * m_nItemCnt).ToString("#,##0");
         
            m_bIsBuyItem = (m_itemCost * m_nItemCnt) <= userProperty ? true : false;
        }

        // The white set in either branch above is overwritten here according to the affordability
        // result.
        if (!m_bIsBuyItem)
        {
            trnfContentInfo.Find("SellDiv/TextCount/Stepper/Text").GetComponent<Text>().color = m_colorRed;
            trnfContentInfo.Find("SellDiv/TextSellPrice/Text").GetComponent<Text>().color = m_colorRed;
        } else {
            trnfContentInfo.Find("SellDiv/TextCount/Stepper/Text").GetComponent<Text>().color = m_colorWhite;
            trnfContentInfo.Find("SellDiv/TextSellPrice/Text").GetComponent<Text>().color = m_colorWhite;
        }
    }

    //--------------------------------------------------------
    // 숫자패드 팝업 띄우기
    //--------------------------------------------------------
    void DisplayNumberInput(Item item)
    {
        // The digit buttons are found by the names Button0 to Button9. Only digit presses pass the
        // item, so OK and Del skip the MaxQuantity check.
        DisplayPopupNumberInput();
        
        // 닫기버튼 클릭시
        m_trnfNumInput.Find("PopupBackground/ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfNumInput.Find("PopupBackground/ButtonClose").GetComponent<Button>().onClick.AddListener(CloseNumberInput);

        // 숫자패드 버튼들 클릭시
        for (int i = 0; i < 10; i++)
        {
            Transform trnfButton = m_trnfNumInput.Find("PopupBackground/ImageDialNumberPlate/DialNumberList/Button" + i);
            trnfButton.GetComponent<Button>().onClick.RemoveAllListeners();
            trnfButton.GetComponent<Button>().onClick.AddListener(
                () =>
                {
                    // trnfButton is declared inside the loop body, so each lambda passes its own
                    // button.
                    OnInputNumber(trnfButton, item);
                });
        }

        // 확인버튼 클릭시
        Transform trnfButtonOk = m_trnfNumInput.Find("PopupBackground/ImageDialNumberPlate/DialNumberList/ButtonOk");
        trnfButtonOk.GetComponent<Button>().onClick.RemoveAllListeners();
        trnfButtonOk.GetComponent<Button>().onClick.AddListener(
            () =>
            {
                OnInputNumber(trnfButtonOk);
            });

        // 취소버튼 클릭시
        Transform trnfButtonDel = m_trnfNumInput.Find("PopupBackground/ImageDialNumberPlate/DialNumberList/ButtonDel");
        trnfButtonDel.GetComponent<Button>().onClick.RemoveAllListeners();
        trnfButtonDel.GetComponent<Button>().onClick.AddListener(
            () =>
            {
                OnInputNumber(trnfButtonDel);
            });

        // Typing starts from the empty placeholder "0".
        m_sInputNumValue = "0";
    }

    //--------------------------------------------------------
    // 스테퍼 숫자 팝업 닫기
    //--------------------------------------------------------
    void CloseNumberInput()
    {
        // Closing without OK keeps the previous quantity; only OK writes the typed value back.
        m_trnfNumInput.gameObject.SetActive(false);
    }

    //--------------------------------------------------------
    // 숫자패드에서 숫자 입력시
    //--------------------------------------------------------
    public void OnInputNumber(Transform button, Item item = null)
    {
        // The key comes from the button name minus "Button": Button7 gives "7", ButtonOk gives
        // "Ok" and ButtonDel gives "Del".
        string value = button.name.Replace("Button", string.Empty);

        if (value == "Del")    // 취소버튼
        {
            // Del drops the last digit: "42" becomes "4", then "" which becomes "0". Pressing it
            // again on "0" leaves "0".
            if (m_sInputNumValue.Length > 0 && m_sInputNumValue != "0")
                m_sInputNumValue = m_sInputNumValue.Remove(m_sInputNumValue.Length - 1);

            if (m_sInputNumValue == string.Empty)
                m_sInputNumValue = "0";
        }
        else if (value == "Ok")    // 확인버튼
        {
            // OK copies the typed string to the stepper label and into m_nItemCnt, then hides the
            // pad.
            m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextCount/Stepper/Text").GetComponent<Text>().text = m_sInputNumValue;
            m_trnfNumInput.gameObject.SetActive(false);

            m_nItemCnt = int.Parse(m_sInputNumValue);
        }
        else   // 숫자
        {
            // The placeholder "0" is cleared before appending, so "0" then 4 then 2 gives "42".
            if (m_sInputNumValue == "0")
                m_sInputNumValue = string.Empty;

            int num = int.Parse(value);
            m_sInputNumValue += num.ToString();

            // Over the cap, the entry resets to "0" and a toast is shown. With a MaxQuantity of
            // 30, typing 4 then 2 gives 42, which resets.
            if (item != null && Convert.ToInt32(m_sInputNumValue) > item.MaxQuantity)
            {
                m_sInputNumValue = "0";
                _gameUI.DisplayToastMessage(Config.instance.Dic["A21_TXT_029"], 0, ToastPosition.Center);  // 0: 최대구매가능수량이 숫자이상입니다.
            }
        }

        // The pad display refreshes after every key. The price uses m_nItemCnt, which only OK
        // changes.
        m_trnfNumInput.Find("PopupBackground/ImageNumQuantity/Text").GetComponent<Text>().text = m_sInputNumValue;
        OnInitEqmtPrice();
    }

    //--------------------------------------------------------
    // 구매버튼 이벤트 - 한정판매
    //--------------------------------------------------------
    void OnBuyItem(LimitedProduct limitedProduct)
    {
        // Relies on m_bIsBuyItem from the last OnInitEqmtPrice. When the item is affordable the
        // popup closes, and the request goes out only if both stock and allowance are nonzero;
        // otherwise a toast reports the shortfall, with stock checked first.
        if (m_bIsBuyItem)
        {
            m_trnfEqmtInfo.gameObject.SetActive(false);

            if( m_nLimitedSellCnt != 0 && m_nLimitedBuyCnt != 0 )
            {
                _gameUI.SendBuyLimitedProduct(m_nStoreId, limitedProduct.MasterId, limitedProduct.ProductId);
            }
            else
            {
                if (m_nLimitedSellCnt == 0)
                {
                    _gameUI.DisplayToastMessage(Config.instance.Dic["A21_TXT_047"], 0, ToastPosition.Center);
                }
                else if(m_nLimitedBuyCnt == 0)
                {
                    _gameUI.DisplayToastMessage(Config.instance.Dic["A21_TXT_060"], 0, ToastPosition.Center);
                }

            }
        }
        else
        {
            // When the item is not affordable, opens the acquisition popup for the sale's
            // currency, chosen by payment type.
            DisplayAcqPath(limitedProductMaster.PaymentMoneyType);
        }

        // Header balances refresh in every case, including when nothing was bought.
        InitPlayerProperty();
    }

    void OnBuyItem(Product product)
    {
        timespan = TimeSpan.FromSeconds(Time.realtimeSinceStartup - Config.instance.GameConfig.RealtimeSinceStartup);
        // Time is recomputed at click time, so a product that ended while the popup was open is
        // refused: an EndTime of 18:00 clicked at 18:00:01 shows a toast and closes the popup.
        curTime = Config.instance.GameConfig.ServerTime + timespan;

        if (product.EndTime.CompareTo(curTime) < 0)
        {
            _gameUI.DisplayToastMessage(Config.instance.Dic["A21_TXT_059"], 0, ToastPosition.Center);
            m_trnfEqmtInfo.gameObject.SetActive(false);
            return;
        }

        if (m_bIsBuyItem)
        {
            m_trnfEqmtInfo.gameObject.SetActive(false);
            // Sends the product id with the chosen quantity.
            _gameUI.SendBuyProduct(0, product.ProductId, m_nItemCnt);
        }
        else
        {
            DisplayAcqPath(storeCategory.PaymentMoneyType);
        }

        InitPlayerProperty();
    }

    //--------------------------------------------------------
    // 유저 최신 재화로 갱신
    //--------------------------------------------------------
    void InitPlayerProperty()
    {
        // The header shows only gold and bound gold.
        m_trnfBg.Find("ImageGold/Text").GetComponent<Text>().text = m_character.Gold.ToString("#,##0");
        m_trnfBg.Find("ImageOwnGold/Text").GetComponent<Text>().text = m_character.OwnGold.ToString("#,##0");
    }

    //--------------------------------------------------------
    // 획득경로 띄우기
    //--------------------------------------------------------
    void DisplayAcqPath(int nType)
    {
        // Records a tracking event, then maps payment types 1 to 4 to ShortageItem Dia, OwnDia,
        // Gold and OwnGold. Each passes the variety market close action as the callback. Any other
        // value opens nothing.
        Config.instance.SendTrackEvent("Abandon Shop", null);

        if (nType == 1)  // 다이아 추가
        {
            _gameUI.OpenGetWayPopup(ShortageItem.Dia, _gameUI.CloseVarietyMarketPopup);
        }
        else if (nType == 2)  // 귀속다이아 추가
        {
            _gameUI.OpenGetWayPopup(ShortageItem.OwnDia, _gameUI.CloseVarietyMarketPopup);
        }
        else if (nType == 3)  // 골드 추가
        {
            _gameUI.OpenGetWayPopup(ShortageItem.Gold, _gameUI.CloseVarietyMarketPopup);
        }
        else if (nType == 4)  // 귀속골드 추가
        {
            _gameUI.OpenGetWayPopup(ShortageItem.OwnGold, _gameUI.CloseVarietyMarketPopup);
        }
    }

    //--------------------------------------------------------
    // 상점 타이머 표시
    //--------------------------------------------------------
    void DisplayShopTimer()
    {
        // Runs every frame while m_bIsTimer is true and needs limitedProductMaster to be assigned.
        Transform trnfDisplays = m_trnfBg.Find("Displays");
        timespan = TimeSpan.FromSeconds(Time.realtimeSinceStartup - Config.instance.GameConfig.RealtimeSinceStartup);
        curTime = Config.instance.GameConfig.ServerTime + timespan;

        // Remaining time until the offer's EndTime, formatted below.
        TimeSpan endTimeSpan = limitedProductMaster.EndTime.Subtract(curTime);

        if (limitedProductMaster.EndTime.CompareTo(curTime) > 0)
        {
            trnfDisplays.Find("Display0/ImageItems/Scroll View/Viewport/Text").gameObject.SetActive(false);
            
            // Days are folded into hours: 1 day, 3 h, 5 min and 9 s show as "27", "05" and "09".
            if (endTimeSpan.Days > 0)
            {
                m_trnfBg.Find("ImageTopBanner/TextTitle/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A21_TXT_003"], ((endTimeSpan.Days * 24) + endTimeSpan.Hours).ToString("00"), endTimeSpan.Minutes.ToString("00"), endTimeSpan.Seconds.ToString("00"));
            }
            else
            {
                m_trnfBg.Find("ImageTopBanner/TextTitle/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A21_TXT_003"], endTimeSpan.Hours.ToString("00"), endTimeSpan.Minutes.ToString("00"), endTimeSpan.Seconds.ToString("00"));
            }
        }
        else
        {
            // The offer has ended: any open detail popup is closed, the timer stops and the tabs
            // are rebuilt, which hides the limited toggle because no window contains curTime any
            // more.
            if (m_trnfEqmtInfo != null)
                m_trnfEqmtInfo.gameObject.SetActive(false);
            m_bIsTimer = false;                         // 타이머 비활성화
            OnDisplayBanner();              // 한정배너 기간종료이므로 일반배너
            InitShopDisplay();              // 한정판매 기간이 종료되므로 탭메뉴, 아이템리스트 초기화
        }
    }

    //--------------------------------------------------------
    // 배너 띄우기 (한정판매 목록 시간확인 및 배너 이미지 받아오기)
    //--------------------------------------------------------
    void OnDisplayBanner()
    {
        // An assigned master's banner loads asynchronously. With no master, a bundled default
        // banner is set and the countdown title is hidden.
        Store myStore = Config.instance.StoreList[0];
        timespan = TimeSpan.FromSeconds(Time.realtimeSinceStartup - Config.instance.GameConfig.RealtimeSinceStartup);
        curTime = Config.instance.GameConfig.ServerTime + timespan;

        // 한정판매 영역 표시(한정판매 영역의 상품이 끝나지 않을 경우에만)
        if (limitedProductMaster != null)
        {
            StartCoroutine(LoadingBannerImage(limitedProductMaster.BannerImage, myStore.StoreId));
        }
        else
        {
            m_trnfBg.Find("ImageTopBanner").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_shop", "banner_img_0003");
            m_trnfBg.Find("ImageTopBanner/TextTitle").gameObject.SetActive(false);
        }
    }

    void InsertSoundEvent(Transform trnf, int nType)
    {
        // Builds one PointerClick entry with the button sound for nType 1 or the toggle sound for
        // nType 2; any other value adds an entry with no listener. The target needs an
        // EventTrigger component, whose existing entries are cleared first.
        EventTrigger.Entry eventTrigger = new EventTrigger.Entry();
        eventTrigger.callback.RemoveAllListeners();
        eventTrigger.eventID = EventTriggerType.PointerClick;

        switch (nType)
        {
            case 1 : eventTrigger.callback.AddListener(PlayButtonSound); break;
            case 2 : eventTrigger.callback.AddListener(PlayToggleSound); break;
        }
        
        trnf.GetComponent<EventTrigger>().triggers.Clear();
        trnf.GetComponent<EventTrigger>().triggers.Add(eventTrigger);
    }

    /// <summary>
    /// Callback for click entries added by InsertSoundEvent; the event data is not used.
    /// </summary>
    void PlayButtonSound(BaseEventData data)
    {
        PlaySound("BTN");
    }

    void PlayToggleSound(BaseEventData data)
    {
        PlaySound("CHK");
    }

    /// <summary>
    /// Public wrapper so button lambdas and other scripts can raise PlaySound with any sound key.
    /// </summary>
    public void OnPlaySound(string sSnd)
    {
        PlaySound(sSnd);
    }

    private IEnumerator LoadingBannerImage(string url, int storeId)
    {
        // Waits for the download. On error, the same string is used as the asset name of a
        // gui_shop bundle sprite.
        WWW www = new WWW(url);
        yield return www;

        if (www.error != null)
        {
            m_trnfBg.Find("ImageTopBanner").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_shop", url);
        }
        else
        { 
            Debug.Log("NOT ERROR : " + url);

            Sprite sp = new Sprite();
            // The sprite covers the whole downloaded texture, with its pivot at the bottom-left
            // and 100 pixels per unit.
            sp = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0), 100);
            m_trnfBg.Find("ImageTopBanner").GetComponent<Image>().sprite = sp;
        }
    }

    void Update()
    {
        // The countdown and expiry check run only while a limited offer is active.
        if (m_bIsTimer)
        {
            DisplayShopTimer();
        }
    }
}
