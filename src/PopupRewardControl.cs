/*
 * Sets up the reward popup. Init caches the popup background, the GameUI, an option prefab and the
 * selected character, then fills the tab labels from the localized dictionary, attaches a click
 * sound to every tab and switches on the starting tab. It then reorders the tabs by service region
 * and shows or hides three of them, depending on whether the growth package, the ultimate
 * awakening package and the sharing event are running now. The per-display string setters fill
 * localized text for single panels. The equipment info popup is built from an asset bundle the
 * first time it is requested and only reshown after that.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using LitJson;
using DG.Tweening;
using UnityEngine.Events;

public partial class PopupRewardControl : MonoBehaviour
{
    // 보상받기 버튼이 OnGetRewardItems에 넘기는 번호 (0 연속 충전 ... 10 30일 다이아)
    private enum RewardType
    {
        /// <summary>
        /// Values are implicit and follow declaration order, from 0 up to 10, so inserting or
        /// reordering a member changes the number every later member maps to.
        /// </summary>
        CONTINUATION_CHARGE, DAILY_CHARGE, CUMULATIVE_CHARGE, CUMULATIVE_CONSUM, POINT30_CARD, DAILY_ACTIVE,
        HERO_LEVEL, CONTINUATION_LOGIN, CUMULATIVE_LOGIN, DAILY_ACCESS, POINT30_DIA,
    }

    public delegate void PlaySoundDelegate(string key);
    /// <summary>
    /// Subscribers receive the sound key string.
    /// </summary>
    public event PlaySoundDelegate PlaySound;

    /// <summary>
    /// Root for almost every Find path in this class and set only in Init, so the other setup
    /// methods must run after Init.
    /// </summary>
    private Transform m_trnfBg = null;
    /// <summary>
    /// Stays null until DisplayPopupEquipmentInfo instantiates the popup. InitGearString and
    /// ClosePopupEquipmentInfo dereference it, so they need that call first.
    /// </summary>
    private Transform m_trnfEqmtInfo = null;
    private Transform m_trnfOptPref = null;
    private Transform[] m_trnfCntLogin = null;
    private Transform[] m_trnfDailyLogin = null;
    private Character m_character = null;
    private GameUI _gameUI = null;
    private int m_nTotalActivePoint = 0;
    private int m_nLoginTimeMin = 0;
    private int m_nDailyAccessMaxRoulletCnt;
    private int m_nContinuationRulletStartCount;
    private int m_nDailyAccessRewardRulletStartCount;

    /// <summary>
    /// Allocated with four entries in Init.
    /// </summary>
    private int[] m_arrayLoginTimes = null;
    private int[] m_arrayRewardNos = null;
    private bool m_bIsContinuationRoullet = false;
    private bool m_bIsDailyAccessRewardRoullet = false;
    private bool m_bIsTimer = false;
    /// <summary>
    /// Total login time in seconds: the stored LoginTime plus the time since
    /// StartCharacterLoginTime, measured on the server clock. Duration() keeps the elapsed part
    /// non-negative even if the server time is earlier than the start. For example, LoginTime 120
    /// with a start 30 seconds ago gives 150.
    /// </summary>
    private float m_nLoginTime
    {
        get
        {
            double nLoginTime = TimeSpan.FromSeconds(m_character.LoginTime).TotalSeconds;
            return (float)nLoginTime + ((float)(Config.instance.GameConfig.GetCurrentServerTime() - m_character.StartCharacterLoginTime).Duration().TotalSeconds);
        }
    }

    private int m_nToggleIndex = 0;
    private Transform _popupItemInfo = null;

    /// <summary>
    /// Only stores the index. Init reads it when it switches on the starting tab, so this must be
    /// called before Init to have any effect.
    /// </summary>
    public void SetToggleIndex(int nIndex) {
        m_nToggleIndex = nIndex;
    }

    public void Init()
    {
        m_trnfBg = transform.Find("PopupBackground");
        _gameUI = GameObject.Find("GameUI").GetComponent<GameUI>();
        m_trnfOptPref = Config.instance.LoadBundleAsset<GameObject>("gui_equipments", "TextOpt").transform;
        m_character = Config.instance.SelectedPlayCharacter;
        // The array is recreated on every Init, so values from an earlier run are dropped.
        m_arrayLoginTimes = new int[4];

        InitString();
        InsertToggleSound();
        // The tab is selected by its name, not its position, so reordering it afterwards does not
        // change which tab is on.
        InitToggle(m_nToggleIndex);
        // Each SetAsLastSibling moves one tab to the end, in call order. If the children start as
        // Toggle0 to Toggle8 in order, the result is 2,3,4,5,6,8,0,1,7.
        if (Config.instance.ServiceCode == EnServiceCode.JP)
        {
            m_trnfBg.Find("Toggles/Toggle0").SetAsLastSibling();
            m_trnfBg.Find("Toggles/Toggle1").SetAsLastSibling();
            m_trnfBg.Find("Toggles/Toggle7").SetAsLastSibling();
        }
        else
        {
            // Moves Toggle7 to position 2 and then pushes 6, 4 and 5 to the end in turn. From
            // numeric order this gives 0,1,7,2,3,8,6,4,5.
            m_trnfBg.Find("Toggles/Toggle7").SetSiblingIndex(2);
            m_trnfBg.Find("Toggles/Toggle6").SetAsLastSibling();
            m_trnfBg.Find("Toggles/Toggle4").SetAsLastSibling();
            m_trnfBg.Find("Toggles/Toggle5").SetAsLastSibling();
        }

        // Find returns the first product of that type, or null if there is none, which hides the
        // tab below.
        PurchaseProduct tmpPP = Config.instance.PurchaseProductList.Find(type => type.Type == EnPurchaseProduct.GrowthPackage);
        if (tmpPP != null)
            Debug.Log(tmpPP.StartTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()));
        // A tab shows only while its product's window is open on the server clock, with the start
        // inclusive and the end exclusive, and only if its Display flag is set.
        if (tmpPP != null && tmpPP.StartTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) <= 0 && tmpPP.EndTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) > 0 && tmpPP.Display)
        {
            m_trnfBg.Find("Toggles/Toggle1").gameObject.SetActive(true);
        }
        else
        {
            m_trnfBg.Find("Toggles/Toggle1").gameObject.SetActive(false);
        }

        tmpPP = Config.instance.PurchaseProductList.Find(type => type.Type == EnPurchaseProduct.UltimateAwakeningPackage);
        if (tmpPP != null && tmpPP.StartTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) <= 0 && tmpPP.EndTime.CompareTo(Config.instance.GameConfig.GetCurrentServerTime()) > 0 && tmpPP.Display)
        {
            m_trnfBg.Find("Toggles/Toggle7").gameObject.SetActive(true);
        }
        else
        {
            m_trnfBg.Find("Toggles/Toggle7").gameObject.SetActive(false);
        }

        // Count is checked first, so the short-circuit keeps SharingEventList[0] from being read
        // on an empty list. Unlike the product checks, this window uses the device's local clock,
        // includes both endpoints and looks only at the first event.
        if (Config.instance.SharingEventList.Count > 0
            && Config.instance.SystemSettingList["SharingEventYn"].CompareTo("Y") == 0
            && DateTime.Now.CompareTo(Config.instance.SharingEventList[0].StartTime) >= 0
            && DateTime.Now.CompareTo(Config.instance.SharingEventList[0].EndTime) <= 0)
        {
            m_trnfBg.Find("Toggles/Toggle8").gameObject.SetActive(true);
        }
        else
        {
            m_trnfBg.Find("Toggles/Toggle8").gameObject.SetActive(false);
        }

        UpdateToggleNoticeMark();
    }


    private void InitString()
    {
        // Every label text is looked up by key in Config.instance.Dic. The Toggle8 label reuses
        // the key of the Display8 button.
        m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A20_NAME_001"];
        m_trnfBg.Find("Toggles/Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A20_BTN_001"];
        m_trnfBg.Find("Toggles/Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A20_BTN_002"];
        m_trnfBg.Find("Toggles/Toggle2/Label").GetComponent<Text>().text = Config.instance.Dic["A20_BTN_003"];
        m_trnfBg.Find("Toggles/Toggle3/Label").GetComponent<Text>().text = Config.instance.Dic["A20_BTN_004"];
        m_trnfBg.Find("Toggles/Toggle4/Label").GetComponent<Text>().text = Config.instance.Dic["A20_BTN_005"];
        m_trnfBg.Find("Toggles/Toggle5/Label").GetComponent<Text>().text = Config.instance.Dic["A20_BTN_006"];
        m_trnfBg.Find("Toggles/Toggle6/Label").GetComponent<Text>().text = Config.instance.Dic["A20_BTN_007"];
        m_trnfBg.Find("Toggles/Toggle7/Label").GetComponent<Text>().text = Config.instance.Dic["A20_BTN_034"];
        m_trnfBg.Find("Toggles/Toggle8/Label").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_124"];
    }

    private void InsertToggleSound()
    {
        // Assumes the children are named Toggle0 up to Toggle(count-1) with no gaps. A missing
        // name makes Find return null, and the following GetComponent then throws.
        int count = m_trnfBg.Find("Toggles").childCount;
        for (int i = 0; i < count; i++)
        {
            Toggle m_toggleBtn = m_trnfBg.Find("Toggles/Toggle" + i).GetComponent<Toggle>();
            this.InsertSoundEvent(m_toggleBtn.transform, 1);
        }
    }

    /// <summary>
    /// Builds the child name from the index. Setting isOn to true raises the Toggle's
    /// onValueChanged and, inside a ToggleGroup, switches the other tabs off.
    /// </summary>
    public void InitToggle(int nToggleNum = -1)
    {
        Toggle m_toggle = m_trnfBg.Find("Toggles/Toggle" + nToggleNum).GetComponent<Toggle>();
        m_toggle.isOn = true;
    }

    #region Display0
    private void InitDisplay0String()
    {
        m_trnfBg.Find("Displays/Display0/ToggleTop/Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A20_BTN_029"];
        m_trnfBg.Find("Displays/Display0/ToggleTop/Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A20_BTN_010"];
        m_trnfBg.Find("Displays/Display0/ToggleTop/Toggle2/Label").GetComponent<Text>().text = Config.instance.Dic["A20_BTN_011"];
        m_trnfBg.Find("Displays/Display0/ToggleTop/Toggle3/Label").GetComponent<Text>().text = Config.instance.Dic["A20_BTN_012"];

        // Adding the '\n' character splits the joined strings onto separate lines in one Text.
        m_trnfBg.Find("Displays/Display0/ToggleTop/Toggle0/Text").GetComponent<Text>().text = Config.instance.Dic["A20_TXT_082"] + '\n' + Config.instance.Dic["A20_TXT_083"];
        m_trnfBg.Find("Displays/Display0/ToggleTop/Toggle1/Text").GetComponent<Text>().text = Config.instance.Dic["A20_TXT_002"] + '\n' + Config.instance.Dic["A20_TXT_003"] + '\n' + Config.instance.Dic["A20_TXT_004"];
        m_trnfBg.Find("Displays/Display0/ToggleTop/Toggle2/Text").GetComponent<Text>().text = Config.instance.Dic["A20_TXT_005"];
        m_trnfBg.Find("Displays/Display0/ToggleTop/Toggle3/Text").GetComponent<Text>().text = Config.instance.Dic["A20_TXT_006"];
    }

    #endregion

    #region Display2

    private void InitDisplay2String()
    {
        m_trnfBg.Find("Displays/Display2/ImageLeft/ImageTitle/TextPurpose").GetComponent<Text>().text = Config.instance.Dic["A20_TXT_026"];
        m_trnfBg.Find("Displays/Display2/ImageLeft/ImageTitle/TextPoint").GetComponent<Text>().text = Config.instance.Dic["A20_TXT_027"];
        m_trnfBg.Find("Displays/Display2/ImageLeft/ImageTitle/TextProgress").GetComponent<Text>().text = Config.instance.Dic["A20_TXT_028"];        
    }

    #endregion

    #region Display3

    private void InitDisplay3String()
    {
        m_trnfBg.Find("Displays/Display3/ImageBackground/ImageTopBanner/TextBannerTitle0").GetComponent<Text>().text = Config.instance.Dic["A20_TXT_034"];
        m_trnfBg.Find("Displays/Display3/ImageBackground/ImageTopBanner/TextBannerTitle1").GetComponent<Text>().text = Config.instance.Dic["A20_TXT_035"];
    }

    #endregion

    #region Display4

    private void InitDisplay4String()
    {
        m_trnfBg.Find("Displays/Display4/ImageBanner/TextTitle").GetComponent<Text>().text = Config.instance.Dic["A20_TXT_039"];
        m_trnfBg.Find("Displays/Display4/ImageDisplay/ButtonGetReward/Text").GetComponent<Text>().text = Config.instance.Dic["A20_BTN_023"];
    }

    #endregion

    #region Display5

    private void InitDisplay5String()
    {
        m_trnfBg.Find("Displays/Display5/ImageTopBanner/TextBannerTitle0").GetComponent<Text>().text = Config.instance.Dic["A20_TXT_045"];
        m_trnfBg.Find("Displays/Display5/ImageTopBanner/TextBannerTitle1").GetComponent<Text>().text = Config.instance.Dic["A20_TXT_046"];
    }

    #endregion

    #region Display6

    private void InitDisplay6String()
    {
        m_trnfBg.Find("Displays/Display6/ImageBackground/ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A20_TXT_050"];
        m_trnfBg.Find("Displays/Display6/ImageBackground/ButtonGetReward/Text").GetComponent<Text>().text = Config.instance.Dic["A20_BTN_025"];
        // Fills the claimed-state label on the four item slots, item0 to item3.
        for (int i = 0; i < 4; i++)
        {
            m_trnfBg.Find("Displays/Display6/ImageBackground/ImageItems/item" + i + "/ImageRewardOk/Text").GetComponent<Text>().text = Config.instance.Dic["A13_TXT_043"];
        }
    }

    #endregion

    #region Display8

    private void InitDisplay8String()
    {
        m_trnfBg.Find("Displays/Display8/PopupBackground/Button/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_124"];
        m_trnfBg.Find("Displays/Display8/PopupBackground/Text1").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_509"];
        m_trnfBg.Find("Displays/Display8/PopupBackground/Text2").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_510"];
        m_trnfBg.Find("Displays/Display8/PopupBackground/Text3").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_511"];
    }

    #endregion

    #region EquipmentInfo

    /// <summary>
    /// Public, but it reads m_trnfEqmtInfo without a null check, so it only works after
    /// DisplayPopupEquipmentInfo has created the popup.
    /// </summary>
    public void InitGearString()
    {
        Transform m_trnfOptiunInfo = m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions");
        Transform m_trnfEqmtInfo_Equm = m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentInfo");
        Transform m_trnfEqmtInfo_Item = m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo");
        Transform m_trnfEqmtInfo_QI = m_trnfEqmtInfo.Find("EquipmentInfo/ImageQuestItemInfo");

        m_trnfEqmtInfo_Equm.Find("Item/TextBattlePower").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_181"];
        m_trnfEqmtInfo_Equm.Find("TextOptionCnd").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_279"];
        m_trnfEqmtInfo_Equm.Find("TextOption").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"];
        m_trnfOptiunInfo.Find("Scroll View/Viewport/Content/TextOptionRare/TextNo").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_178"];
        m_trnfOptiunInfo.Find("Scroll View/Viewport/Content/TextOptionAttr/TextNo").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_179"];

        Transform m_trnfEqmtInfo_UI = m_trnfEqmtInfo.Find("EquipmentInfo/ImageUndefinedItem");
        m_trnfEqmtInfo_UI.Find("TextDescription").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_184"];
        m_trnfEqmtInfo_UI.Find("Item/TextBattlePower").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_181"];
        m_trnfEqmtInfo_UI.Find("Item/TextBattlePower/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_182"];
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentInfo/TextDisassemble").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_053"];
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextSellPrice").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_188"];
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextCount").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_193"];
    }

    /// <summary>
    /// Builds the popup once, on the first call, and reuses it afterwards. Later calls only
    /// reactivate the existing instance.
    /// </summary>
    private void DisplayPopupEquipmentInfo()
    {
        if (m_trnfEqmtInfo == null)
        {
            m_trnfEqmtInfo = Instantiate<GameObject>(Config.instance.LoadBundleAsset<GameObject>("gui_reward", "PopupEquipmentInfo")).transform;
            m_trnfEqmtInfo.name = "PopupEquipmentInfo";
            RectTransform rectTran = m_trnfEqmtInfo.GetComponent<RectTransform>();
            // SetParent keeps the world position by default, so the position, offsets, scale and
            // rotation are reset afterwards. Zero offsets put the rect's edges on its anchors
            // inside this popup.
            rectTran.SetParent(this.transform);
            rectTran.anchoredPosition3D = new Vector3(1f, 1f, 1f);
            rectTran.offsetMax = new Vector2(0f, 0f);
            rectTran.offsetMin = new Vector2(0f, 0f);
            rectTran.localScale = new Vector3(1f, 1f, 1f);
            rectTran.localEulerAngles = new Vector3(0f, 0f, 0f);

            // These labels are written before InitGearString runs, which relies on m_trnfEqmtInfo
            // having been assigned above.
            m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextSellPrice").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_188"];
            m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextCount").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_193"];
            m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/ButtonMax/Text").GetComponent<Text>().text = Config.instance.Dic["A21_BTN_007"];
            m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/Buttons/ButtonBuy/Text").GetComponent<Text>().text = Config.instance.Dic["A21_BTN_008"];
            m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/Buttons/ButtonIn/Text").GetComponent<Text>().text = Config.instance.Dic["A21_BTN_087"];
            m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/Buttons/ButtonOut/Text").GetComponent<Text>().text = Config.instance.Dic["A21_BTN_086"];

            InitGearString();
            // RemoveAllListeners clears only listeners added from code, so the close buttons never
            // collect duplicate handlers. The sound listener is added before the close listener,
            // so the sound plays first on each click.
            m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
            m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/ButtonClose").GetComponent<Button>().onClick.AddListener(() => OnPlaySound("BTN"));
            m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/ButtonClose").GetComponent<Button>().onClick.AddListener(ClosePopupEquipmentInfo);

            m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentInfo/ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
            m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentInfo/ButtonClose").GetComponent<Button>().onClick.AddListener(() => OnPlaySound("BTN"));
            m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentInfo/ButtonClose").GetComponent<Button>().onClick.AddListener(ClosePopupEquipmentInfo);

            // Both branches end with the popup active.
            m_trnfEqmtInfo.gameObject.SetActive(true);
        }
        else
            m_trnfEqmtInfo.gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides the popup without destroying it, so the next DisplayPopupEquipmentInfo call can reuse
    /// the same instance.
    /// </summary>
    private void ClosePopupEquipmentInfo()
    {
        m_trnfEqmtInfo.gameObject.SetActive(false);
    }

    #endregion
}
