/*
 * Runs a two-page exchange shop popup for the store whose StoreId is 3. Awake asks GameUI for the
 * current buy counts, builds one left toggle per store category, and shows page 0: rows of daily
 * exchange products, each paid in one of three money types. Page 1 is instantiated the first time
 * its category is chosen; its four top toggles switch between bottom lists of magic powder
 * products, filtered by Division and built one row per frame in coroutines. Buy clicks are checked
 * locally and sent through GameUI. The public Update… methods take buy results, redraw remaining
 * counts and balances, and zero every ExchangedCount when the result's date differs from
 * exchangedTime.
 */
using ClientCommon;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using System.Collections;

public class PopupDailyExchangeShopControl : MonoBehaviour
{
    /// <summary>
    /// Receives a sound key: "BTN" for button and row clicks, "CHK" for the toggle sound entry
    /// type.
    /// </summary>
    public delegate void PlaySoundDelegate(string sSnd);
    /// <summary>
    /// Raised directly in PlayButtonSound, PlayToggleSound and OnPlaySound with no null check, so a
    /// handler must be attached before any click sound fires.
    /// </summary>
    public event PlaySoundDelegate PlaySound;

    /// <summary>
    /// Found by object name in Awake; every server request and every toast message of this popup
    /// goes through it.
    /// </summary>
    GameUI _gameUI;
    /// <summary>
    /// Cached once in Awake; balances, Tradition and MagicPowder are read from it, while VIP level,
    /// Dia and OwnDia are read from Config.instance.SelectedPlayCharacter.
    /// </summary>
    Character m_character;

    /// <summary>
    /// Every Find path in this class starts from this transform, so renaming anything below
    /// "PopupBackground" breaks the string paths.
    /// </summary>
    Transform m_trnfBg; // 팝업 배경
    Transform m_trnfShop;
    /// <summary>
    /// Null until DisplayPopupEquipmentInfo first runs; after that the same instance is only shown
    /// and hidden.
    /// </summary>
    Transform m_trnfEqmtInfo;
    /// <summary>
    /// Page 0 row that most recently turned on; OnBuyExchangeItem turns its name
    /// "item&lt;ProductId&gt;" back into the product id. It is first set when the first row is
    /// created.
    /// </summary>
    Toggle m_selectedToggle;
    /// <summary>
    /// Page 1 top toggle that is currently on; UpdateMagicPowderExchangeProductBuy reads the digit
    /// at the end of its name to pick the DisplayBottom list. It stays null until page 1 has been
    /// built.
    /// </summary>
    Toggle m_selectedDisplay1Toggle;
    // 데일리 교환의 하루 단위 시간(PC Ver)
    public DateTime exchangedTime;

    /// <summary>
    /// Maps CategoryId to its left toggle; it is refilled in InitDisplay, where Add throws if two
    /// categories share an id.
    /// </summary>
    Dictionary<int, Toggle> m_DicToggleCategoryId;

    /// <summary>
    /// The order matters: GameUI has to be found before the two requests are sent, and m_character
    /// and m_trnfBg must be set before InitDisplay. InitDisplay creates Display0, which
    /// InitUserProperty and InitString then write into.
    /// </summary>
    private void Awake()
    {
        // GameObject.Find returns only active objects, so an active object named "GameUI" carrying
        // a GameUI component must exist.
        _gameUI = GameObject.Find("GameUI").GetComponent<GameUI>();
        _gameUI.SendDailyExchangeProductBuyCountList();
        _gameUI.SendMagicPowderExchangeProductBuyCountList();
        m_character = Config.instance.SelectedPlayCharacter;
        m_trnfBg = transform.Find("PopupBackground");
        // Creates page 0 through the left toggle callback, so the Display0 labels exist for the
        // two calls after it.
        InitDisplay();
        InitUserProperty();
        InitString();
    }

    // PopupEquipmentInfo창 출력
    private void DisplayPopupEquipmentInfo()
    {
        // On the first call this instantiates the popup and fills its fixed texts; later calls
        // only reactivate it.
        if (m_trnfEqmtInfo == null)
        {
            m_trnfEqmtInfo = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_shop", "DailyExchange_PopupEquipmentInfo").transform);
            m_trnfEqmtInfo.name = "PopupEquipmentInfo";
            RectTransform rctf = m_trnfEqmtInfo.GetComponent<RectTransform>();
            // The RectTransform is reparented with world position kept, so the lines after it
            // reset position, offsets, scale and rotation. Zero offsets put the edges on the
            // prefab's anchors. Setting the offsets rewrites only the x and y of the anchored
            // position, so the z of 1 set just above stays.
            rctf.SetParent(transform);
            rctf.anchoredPosition3D = new Vector3(1, 1, 1);
            rctf.offsetMax = new Vector2(0, 0);
            rctf.offsetMin = new Vector2(0, 0);
            rctf.localScale = new Vector3(1, 1, 1);
            rctf.localEulerAngles = new Vector3(0, 0, 0);

            // These three labels do not depend on any product, so they are written once, when the
            // popup is created.
            m_trnfEqmtInfo.Find("EquipmentInfo/ImageUndefinedItem/TextDescription").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_184"];
            m_trnfEqmtInfo.Find("EquipmentInfo/ImageUndefinedItem/Item/TextBattlePower").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_181"];
            m_trnfEqmtInfo.Find("EquipmentInfo/ImageUndefinedItem/Item/TextBattlePower/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_182"];
            m_trnfEqmtInfo.gameObject.SetActive(true);
        }
        else
        {
            m_trnfEqmtInfo.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The title uses StoreList[2] by index, while InitDisplay looks the store up by StoreId 3.
    /// Both refer to the same store only if that store sits at index 2.
    /// </summary>
    private void InitString()
    {
        // "x2" is passed as the argument of the A21_TXT_033 format string; this needs Display0 to
        // exist already.
        m_trnfBg.Find("Displays/Display0/ImageBackground/TextEvent").GetComponent<Text>().text = string.Format(Config.instance.Dic["A21_TXT_033"], "x2");
        m_trnfBg.Find("Displays/Display0/ImageBackground/TextVipExplain").GetComponent<Text>().text = Config.instance.Dic["A21_TXT_034"];
        m_trnfBg.Find("Displays/Display0/ImageBackground/ButtonChange/Text").GetComponent<Text>().text = Config.instance.Dic["A21_BTN_077"];
        m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.StoreList[2].Name;
    }

    // 지정된 점포ID와 일치하는 점포를 디스플레이 하기
    private void InitDisplay()
    {
        Transform trnfDisplay = m_trnfBg.Find("Displays");
        Transform trnfLeft = m_trnfBg.Find("Toggles");
        // List.Find returns null when no store has StoreId 3, and the loops below then throw on
        // store.StoreCategoryList.
        Store store = Config.instance.StoreList.Find(a => a.StoreId == 3);

        m_DicToggleCategoryId = new Dictionary<int, Toggle>();

        // Toggles are built only when the container is empty. Each is named "Toggle" + (CategoryId
        // − 1): CategoryId 1 becomes "Toggle0", the page index that OnShopLeftToggleValueChange
        // reads back.
        if (trnfLeft.childCount == 0)
        {
            for (int i = 0; i < store.StoreCategoryList.Count; i++)
            {
                Transform trnf = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_shop", "DailyExchange_LeftToggleDailyExchange").transform);
                // Sharing the container's ToggleGroup keeps exactly one category selected at a
                // time.
                trnf.GetComponent<Toggle>().group = trnfLeft.GetComponent<ToggleGroup>();
                trnf.Find("Label").GetComponent<Text>().text = store.StoreCategoryList[i].Name;
                RectTransform rctTrnf = trnf.GetComponent<RectTransform>();
                rctTrnf.SetParent(trnfLeft);
                rctTrnf.name = "Toggle" + (store.StoreCategoryList[i].CategoryId - 1);
                rctTrnf.anchoredPosition3D = Vector3.zero;
                rctTrnf.localScale = new Vector3(1, 1, 1);
                // trnf is declared inside the loop body, so each listener captures its own toggle
                // rather than the last one built.
                trnf.GetComponent<Toggle>().onValueChanged.AddListener((value) => OnShopLeftToggleValueChange(trnf.GetComponent<Toggle>()));
            }
        }

        // If Toggle0 was off, turning it on fires OnShopLeftToggleValueChange, which creates
        // Display0 through OnCreateDisplay(0). OnCreateDisplay0Items on the next line needs that
        // page. Setting isOn to its current value fires nothing.
        trnfLeft.Find("Toggle0").GetComponent<Toggle>().isOn = true;
        OnCreateDisplay0Items();

        // SetAsLastSibling, applied in list order, makes the child order follow StoreCategoryList.
        // For categories [2, 1] the order becomes Toggle1, Toggle0, which decides the fallback
        // pick below.
        for (int i = 0; i < store.StoreCategoryList.Count; i++)
        {
            // Find returns null for a toggle name that does not exist, and GetComponent on it then
            // throws.
            m_DicToggleCategoryId.Add(store.StoreCategoryList[i].CategoryId, trnfLeft.Find("Toggle" + (store.StoreCategoryList[i].CategoryId - 1)).GetComponent<Toggle>());
            trnfLeft.Find("Toggle" + (store.StoreCategoryList[i].CategoryId - 1) + "/Label").GetComponent<Text>().text = store.StoreCategoryList[i].Name;
            trnfLeft.Find("Toggle" + (store.StoreCategoryList[i].CategoryId - 1)).SetAsLastSibling();
        }

        // The store's default category is used only if it was registered and its toggle's own
        // active flag is set; activeSelf ignores the parents' state.
        if (m_DicToggleCategoryId.ContainsKey(store.DefaultCategoryId) && m_DicToggleCategoryId[store.DefaultCategoryId].gameObject.activeSelf)
        {
            m_DicToggleCategoryId[store.DefaultCategoryId].isOn = true;
        }
        else
        {
            bool isActive = false;
            // Falls back to the first active child in sibling order, which is StoreCategoryList
            // order after the loop above.
            for (int i = 0; i < trnfLeft.childCount; i++)
            {
                if (trnfLeft.GetChild(i).gameObject.activeSelf)
                {
                    trnfLeft.GetChild(i).GetComponent<Toggle>().isOn = true;
                    isActive = true;
                    break;
                }
            }
            // With no active child, Toggle0 is selected again; it is normally already on from the
            // earlier step, so no change event fires.
            if (!isActive)
            {
                trnfLeft.Find("Toggle0").GetComponent<Toggle>().isOn = true;
            }
        }
    }


    // 디스플레이 전환을 위한 몇 번째 디스플레이인지를 넘겨받는 메소드 입니다.
    private void OnCreateDisplay(int nDisplayNum)
    {
        // The instance is renamed "Display" + n so that the Find paths, and the existence check in
        // OnShopLeftToggleValueChange, match it.
        Transform trnfDisplay = m_trnfBg.Find("Displays");
        Transform trnf = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_shop", "DailyExchange_Display" + nDisplayNum).transform);
        trnf.SetParent(trnfDisplay);
        trnf.name = "Display" + nDisplayNum;
        RectTransform rctTrnf = trnf.GetComponent<RectTransform>();
        rctTrnf.anchoredPosition3D = Vector3.zero;
        rctTrnf.localScale = Vector3.one;

        // For page 1 this is the first moment Display1 exists, so the magic powder balance label
        // gets filled here.
        InitUserProperty();
        switch (nDisplayNum)
        {
            case 0:
                // RemoveAllListeners clears only listeners added from script, not persistent ones
                // set on the prefab; it keeps the buy and sound handlers from stacking.
                trnf.Find("ImageBackground/ButtonChange").GetComponent<Button>().onClick.RemoveAllListeners();
                trnf.Find("ImageBackground/ButtonChange").GetComponent<Button>().onClick.AddListener(() => OnBuyExchangeItem());
                trnf.Find("ImageBackground/ButtonChange").GetComponent<Button>().onClick.AddListener(() => OnPlaySound("BTN"));
                break;
            case 1:
                // The fixed count of four matches the loop in OnDisplay1ToggleValueChange and the
                // DisplayBottom0–3 objects the prefab must contain.
                for (int i = 0; i < 4; i++)
                {
                    Toggle btmToggle = trnf.Find("ImageTopToggles/Toggle" + i).GetComponent<Toggle>();
                    // btmToggle is declared inside the loop, so each listener passes its own
                    // toggle.
                    btmToggle.onValueChanged.AddListener((value) => OnDisplay1ToggleValueChange(btmToggle));
                    InsertSoundEvent(btmToggle.transform, 1);
                    // The key is built by string concatenation: i = 0 → "A21_BTN_056", up to i = 3
                    // → "A21_BTN_059".
                    btmToggle.transform.Find("Label").GetComponent<Text>().text = Config.instance.Dic["A21_BTN_05" + (i + 6)];
                }

                // The handler is also called directly, because setting isOn to a value it already
                // has fires no event. If the event did fire, the second call's coroutine finds the
                // first row already parented, since the coroutine runs up to its first yield at
                // once, and builds nothing.
                trnf.Find("ImageTopToggles/Toggle0").GetComponent<Toggle>().isOn = true;
                OnDisplay1ToggleValueChange(trnf.Find("ImageTopToggles/Toggle0").GetComponent<Toggle>());
                // Rewrites the remaining counts of the Division 1 rows in DisplayBottom0, one row
                // per frame.
                StartCoroutine(UpdateMagicPowderExchangeProductBuyListItem());

                break;
        }
    }

    /// <summary>
    /// 데일리 교환권 상점의 버튼.
    /// </summary>
    public void ChangeToggle(int index)
    {
        // Needs page 1 to exist; turning a top toggle on runs OnDisplay1ToggleValueChange through
        // its listener. index is expected to be 0–3.
        m_trnfBg.Find("Displays/Display1/ImageTopToggles/Toggle" + index)
               .GetComponent<Toggle>().isOn = true;
    }

    // 디스플레이 0상점의 아이템 생성
    private void OnCreateDisplay0Items()
    {
        // Rows are created only on the first call, while the menu is empty; the second loop
        // rewrites their texts on every call.
        Transform trnfDisplay = m_trnfBg.Find("Displays/Display0/ImageBackground/ImageExchangeMenu");

        if (trnfDisplay.childCount == 0)
        {
            for (int i = 0; i < Config.instance.DailyExchangeProductList.Count; i++)
            {
                DailyExchangeProduct product = Config.instance.DailyExchangeProductList[i];

                Transform trnfAttr = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_shop", "DailyExchange_DailyExchangeShopItem").transform);
                // The name "item" + ProductId (for example item156) is how OnBuyExchangeItem and
                // the refresh methods find the row again.
                trnfAttr.name = "item" + product.ProductId;
                trnfAttr.SetParent(trnfDisplay);
                RectTransform rctTrnf = trnfAttr.GetComponent<RectTransform>();
                rctTrnf.anchoredPosition3D = new Vector3(0, 0, 0);
                rctTrnf.localScale = new Vector3(1, 1, 1);

                // The first row is selected and passed to the handler directly, so
                // m_selectedToggle is set even before any listener is attached.
                if (i == 0)
                {
                    trnfAttr.GetComponent<Toggle>().isOn = true;
                    OnDisplay0ToggleValueChange(trnfAttr.GetComponent<Toggle>());
                }
                else
                {
                    trnfAttr.GetComponent<Toggle>().isOn = false;
                }

                // The listener is attached after isOn is set, so the isOn assignments above call
                // none of this class's handlers.
                trnfAttr.GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
                trnfAttr.GetComponent<Toggle>().onValueChanged.AddListener((value) => OnDisplay0ToggleValueChange(trnfAttr.GetComponent<Toggle>()));
                // Type 1 gives rows the "BTN" click sound, the same as buttons.
                InsertSoundEvent(trnfAttr, 1);
            }
        }

        // Child i is paired with list entry i, which holds only while rows stay in the order they
        // were created from DailyExchangeProductList.
        for (int i = 0; i < trnfDisplay.childCount; i++)
        {
            DailyExchangeProduct product = Config.instance.DailyExchangeProductList[i];
            // Each product needs a target entry for the character's Tradition; the reward checks
            // below read from it.
            DailyExchangeProductTarget target = product.DailyExchangeProductTargetList.Find(a => a.Tradition == m_character.Tradition);

            // 1. 교환
            if (product.SourceMoneyType == 1) // 55 다이아
            {
                trnfDisplay.Find("item" + product.ProductId + "/ImageInner/InnerDetail/ImageSourceDia").gameObject.SetActive(false);
                trnfDisplay.Find("item" + product.ProductId + "/ImageInner/InnerDetail/ImageSourceOwnDia").gameObject.SetActive(true);
                trnfDisplay.Find("item" + product.ProductId + "/ImageInner/InnerDetail/ImageSourceOwnGold").gameObject.SetActive(false);
                trnfDisplay.Find("item" + product.ProductId + "/ImageInner/TextTitle").GetComponent<Text>().text = Config.instance.Dic["A21_BTN_052"];
                trnfDisplay.Find("item" + product.ProductId + "/ImageInner/InnerDetail/ImageSourceOwnDia/Text").GetComponent<Text>().text = product.SourceMoneyAmount.ToString("#,##0");
            }
            else if (product.SourceMoneyType == 2) // 56 캐시
            {
                trnfDisplay.Find("item" + product.ProductId + "/ImageInner/InnerDetail/ImageSourceDia").gameObject.SetActive(true);
                trnfDisplay.Find("item" + product.ProductId + "/ImageInner/InnerDetail/ImageSourceOwnDia").gameObject.SetActive(false);
                trnfDisplay.Find("item" + product.ProductId + "/ImageInner/InnerDetail/ImageSourceOwnGold").gameObject.SetActive(false);
                trnfDisplay.Find("item" + product.ProductId + "/ImageInner/TextTitle").GetComponent<Text>().text = Config.instance.Dic["A21_BTN_053"];
                trnfDisplay.Find("item" + product.ProductId + "/ImageInner/InnerDetail/ImageSourceDia/Text").GetComponent<Text>().text = product.SourceMoneyAmount.ToString("#,##0");
            }
            else if (product.SourceMoneyType == 3)
            {
                trnfDisplay.Find("item" + product.ProductId + "/ImageInner/InnerDetail/ImageSourceDia").gameObject.SetActive(false);
                trnfDisplay.Find("item" + product.ProductId + "/ImageInner/InnerDetail/ImageSourceOwnDia").gameObject.SetActive(false);
                trnfDisplay.Find("item" + product.ProductId + "/ImageInner/InnerDetail/ImageSourceOwnGold").gameObject.SetActive(true);
                trnfDisplay.Find("item" + product.ProductId + "/ImageInner/TextTitle").GetComponent<Text>().text = Config.instance.Dic["A21_BTN_054"];
                trnfDisplay.Find("item" + product.ProductId + "/ImageInner/InnerDetail/ImageSourceOwnGold/Text").GetComponent<Text>().text = product.SourceMoneyAmount.ToString("#,##0");
            }

            // 2. 획득
            if (target.Exp > 0)
            {
                trnfDisplay.Find("item" + product.ProductId + "/ImageInner/InnerDetail/ImageExp").gameObject.SetActive(true);
                trnfDisplay.Find("item" + product.ProductId + "/ImageInner/InnerDetail/ImageExp/Text").GetComponent<Text>().text = target.Exp.ToString("#,##0");
            }
            if (target.OwnGold > 0)
            {
                trnfDisplay.Find("item" + product.ProductId + "/ImageInner/InnerDetail/ImageOwnGold").gameObject.SetActive(true);
                trnfDisplay.Find("item" + product.ProductId + "/ImageInner/InnerDetail/ImageOwnGold/Text").GetComponent<Text>().text = target.OwnGold.ToString("#,##0");
            }
            if (target.StarEssense > 0)
            {
                trnfDisplay.Find("item" + product.ProductId + "/ImageInner/InnerDetail/ImageStarEssense").gameObject.SetActive(true);
                trnfDisplay.Find("item" + product.ProductId + "/ImageInner/InnerDetail/ImageStarEssense/Text").GetComponent<Text>().text = target.StarEssense.ToString("#,##0");
            }
            if (target.Heart > 0)
            {
                trnfDisplay.Find("item" + product.ProductId + "/ImageInner/InnerDetail/ImageHeart").gameObject.SetActive(true);
                trnfDisplay.Find("item" + product.ProductId + "/ImageInner/InnerDetail/ImageHeart/Text").GetComponent<Text>().text = target.Heart.ToString("#,##0");
            }

            // The remaining count shows "-" until OnRefreshDisplay0Items or a buy-count update
            // writes the real number.
            trnfDisplay.Find("item" + product.ProductId + "/ImageInner/TextPossible").GetComponent<Text>().text = string.Format(Config.instance.Dic["A21_TXT_032"], "-");
            // Rows join the menu's ToggleGroup only after their isOn values are set, so they
            // become mutually exclusive from here on.
            trnfDisplay.Find("item" + product.ProductId).GetComponent<Toggle>().group = trnfDisplay.GetComponent<ToggleGroup>();

        }
    }

    // 디스플레이 0상점의 아이템 갱신
    private void OnRefreshDisplay0Items()
    {
        Transform trnfDisplay = m_trnfBg.Find("Displays/Display0/ImageBackground/ImageExchangeMenu");

        for (int i = 0; i < trnfDisplay.childCount; i++)
        {
            DailyExchangeProduct product = Config.instance.DailyExchangeProductList[i];
            DailyExchangeProductTarget target = product.DailyExchangeProductTargetList.Find(a => a.Tradition == m_character.Tradition);
            // VIP level 0 adds no bonus; level n reads VIPLevelList[n − 1]. Example: LimitCount 5,
            // level 2 whose AdditionalExchangeDiaCount is 3, ExchangedCount 4 → 5 + 3 − 4 = 4
            // left.
            bool isNoVip = Config.instance.SelectedPlayCharacter.VIPLevel == 0;

            // 1. 교환
            if (product.SourceMoneyType == 1) // 55 다이아
            {
                // The three money types share one formula; only the VIP bonus field differs: Dia,
                // OwnDia or OwnGold.
                trnfDisplay.Find("item" + product.ProductId + "/ImageInner/TextPossible").GetComponent<Text>().text = string.Format(Config.instance.Dic["A21_TXT_032"], product.LimitCount + (isNoVip ? 0 : Config.instance.VIPLevelList[Config.instance.SelectedPlayCharacter.VIPLevel - 1].AdditionalExchangeDiaCount) - product.ExchangedCount);
            }
            else if (product.SourceMoneyType == 2) // 56 캐시
            {
                trnfDisplay.Find("item" + product.ProductId + "/ImageInner/TextPossible").GetComponent<Text>().text = string.Format(Config.instance.Dic["A21_TXT_032"], product.LimitCount + (isNoVip ? 0 : Config.instance.VIPLevelList[Config.instance.SelectedPlayCharacter.VIPLevel - 1].AdditionalExchangeOwnDiaCount) - product.ExchangedCount);
            }
            else if (product.SourceMoneyType == 3)
            {
                trnfDisplay.Find("item" + product.ProductId + "/ImageInner/TextPossible").GetComponent<Text>().text = string.Format(Config.instance.Dic["A21_TXT_032"], product.LimitCount + (isNoVip ? 0 : Config.instance.VIPLevelList[Config.instance.SelectedPlayCharacter.VIPLevel - 1].AdditionalExchangeOwnGoldCount) - product.ExchangedCount);
            }
        }

    }

    /// <summary>
    /// bottomNum 0–3 selects DisplayBottom&lt;bottomNum&gt; and the products with Division
    /// bottomNum + 1.
    /// </summary>
    private void OnRefreshDisplay1Items(int bottomNum)
    {
        Transform trnfDisplay = m_trnfBg.Find("Displays/Display1/DisplayBottom" + bottomNum + "/Scroll View/Viewport/Content");
        List<MagicPowderExchangeProduct> products = Config.instance.MagicPowderExchangeProductList.FindAll(a => a.Division == bottomNum + 1);

        // Child i is paired with products[i], matching the FindAll order in which
        // OnCreateDisplay1Bottom built the rows.
        for (int i = 0; i < trnfDisplay.childCount; i++)
        {
            // Only the unaffordable case is handled here. Buttons are enabled only when rows are
            // built in OnCreateDisplay1Bottom.
            if (products[i].Price > m_character.MagicPowder)
            {
                trnfDisplay.Find("item" + products[i].ProductId + "/ButtonGetItem/Image").gameObject.SetActive(true);
                trnfDisplay.Find("item" + products[i].ProductId + "/ButtonGetItem").GetComponent<Button>().interactable = false;
            }

            // This shop has no VIP bonus: remaining is LimitCount − ExchangedCount, for example 3
            // − 1 = 2.
            trnfDisplay.Find("item" + products[i].ProductId + "/ButtonGetItem/ImagePossibleCnt/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A21_TXT_055"], products[i].LimitCount - products[i].ExchangedCount);
        }
    }

    /// <summary>
    /// Writes the four page 0 balances, and the magic powder balance if page 1 exists.
    /// </summary>
    private void InitUserProperty()
    {
        m_trnfBg.Find("Displays/Display0/ImageBackground/ImageGold/Text").GetComponent<Text>().text = m_character.Gold.ToString("#,##0");
        m_trnfBg.Find("Displays/Display0/ImageBackground/ImageOwnGold/Text").GetComponent<Text>().text = m_character.OwnGold.ToString("#,##0");
        m_trnfBg.Find("Displays/Display0/ImageBackground/ImageDia/Text").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.Dia.ToString("#,##0");
        m_trnfBg.Find("Displays/Display0/ImageBackground/ImageOwnDia/Text").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.OwnDia.ToString("#,##0");

        // Transform.Find returns null for a missing path, which lets this check skip page 1 until
        // it is created.
        if (m_trnfBg.Find("Displays/Display1") != null)
            m_trnfBg.Find("Displays/Display1/ImageMagicPowder/Text").GetComponent<Text>().text = m_character.MagicPowder.ToString("#,##0");
    }

    private void OnBuyExchangeItem()
    {
        // Strips "item" from the selected row's name: "item156" becomes 156. int.Parse throws if
        // anything other than digits is left.
        int productId = int.Parse(m_selectedToggle.name.Replace("item", string.Empty));
        DailyExchangeProduct foundProduct = Config.instance.DailyExchangeProductList.Find((a => a.ProductId == productId));
        DailyExchangeProductTarget target = foundProduct.DailyExchangeProductTargetList.Find(a => a.Tradition == m_character.Tradition);
        int limitCount = 0;

        // Each money type computes its limit with the same VIP rule as the labels. It checks the
        // balance first, then the limit, and returns after showing a toast if either check fails.
        if (foundProduct.SourceMoneyType == 1)
        {
            if (Config.instance.SelectedPlayCharacter.VIPLevel != 0)
                limitCount = foundProduct.LimitCount + Config.instance.VIPLevelList[Config.instance.SelectedPlayCharacter.VIPLevel - 1].AdditionalExchangeDiaCount;
            else
                limitCount = foundProduct.LimitCount;

            // The A26_NAME key passed into A21_TXT_037 names the currency that is short: 006 for
            // Dia, 005 for OwnDia, 002 for OwnGold.
            if (foundProduct.SourceMoneyAmount > Config.instance.SelectedPlayCharacter.Dia)
            {
                _gameUI.DisplayToastMessage(string.Format(Config.instance.Dic["A21_TXT_037"], Config.instance.Dic["A26_NAME_006"]), 0, ToastPosition.Center);
                return;
            }
            // The limit test is an equality: with a limit of 5, the toast shows only when
            // ExchangedCount is exactly 5.
            if (limitCount == foundProduct.ExchangedCount)
            {
                _gameUI.DisplayToastMessage(Config.instance.Dic["A21_TXT_038"], 0, ToastPosition.Center);
                return;
            }
        }
        else if (foundProduct.SourceMoneyType == 2)
        {
            if (Config.instance.SelectedPlayCharacter.VIPLevel != 0)
                limitCount = foundProduct.LimitCount + Config.instance.VIPLevelList[Config.instance.SelectedPlayCharacter.VIPLevel - 1].AdditionalExchangeOwnDiaCount;
            else
                limitCount = foundProduct.LimitCount;

            if (foundProduct.SourceMoneyAmount > Config.instance.SelectedPlayCharacter.OwnDia)
            {
                _gameUI.DisplayToastMessage(string.Format(Config.instance.Dic["A21_TXT_037"], Config.instance.Dic["A26_NAME_005"]), 0, ToastPosition.Center);
                return;
            }
            if (limitCount == foundProduct.ExchangedCount)
            {
                _gameUI.DisplayToastMessage(Config.instance.Dic["A21_TXT_038"], 0, ToastPosition.Center);
                return;
            }
        }
        else if (foundProduct.SourceMoneyType == 3)
        {
            if (Config.instance.SelectedPlayCharacter.VIPLevel != 0)
                limitCount = foundProduct.LimitCount + Config.instance.VIPLevelList[Config.instance.SelectedPlayCharacter.VIPLevel - 1].AdditionalExchangeOwnGoldCount;
            else
                limitCount = foundProduct.LimitCount;

            if (foundProduct.SourceMoneyAmount > m_character.OwnGold)
            {
                _gameUI.DisplayToastMessage(string.Format(Config.instance.Dic["A21_TXT_037"], Config.instance.Dic["A26_NAME_002"]), 0, ToastPosition.Center);
                return;
            }
            if (limitCount == foundProduct.ExchangedCount)
            {
                _gameUI.DisplayToastMessage(Config.instance.Dic["A21_TXT_038"], 0, ToastPosition.Center);
                return;
            }
        }


        // Only the request is sent here; counts and balances change when the result comes back
        // through UpdateDailyExchangeProductBuy.
        _gameUI.SendDailyExchangeProductBuy(productId);
    }// 생성될 다이얼로그의 이름=item(아이템 고유번호) e.g. item156

    /// <summary>
    /// Gets the product id from the row's name, the same way as OnBuyExchangeItem. There is no
    /// price check here, because OnCreateDisplay1Bottom and OnRefreshDisplay1Items disable the
    /// button when the price is above the balance.
    /// </summary>
    private void OnBuyExchangeMagicPowderItem(Transform trnfItem)
    {
        int productId = int.Parse(trnfItem.name.Replace("item", string.Empty));
        MagicPowderExchangeProduct foundProduct = Config.instance.MagicPowderExchangeProductList.Find((a => a.ProductId == productId));

        if (foundProduct.LimitCount == foundProduct.ExchangedCount)
            _gameUI.DisplayToastMessage(Config.instance.Dic["A21_TXT_056"], 0, ToastPosition.Center);
        else
            _gameUI.SendMagicPowderExchangeProductBuy(productId);
    }//생성될 다이얼로그의 이름=item(아이템 고유번호) e.g. item156

    /// <summary>
    /// Only the stored counts are zeroed; the labels change when a refresh method runs.
    /// </summary>
    public void ResetDailyExchangedCount()
    {
        for (int i = 0; i < Config.instance.DailyExchangeProductList.Count; i++)
        {
            Config.instance.DailyExchangeProductList[i].SetExchangedCount(0);
        }
    }

    /// <summary>
    /// As above, this zeroes every magic powder ExchangedCount without redrawing any row.
    /// </summary>
    public void ResetMagicPowderExchangedCount()
    {
        for (int i = 0; i < Config.instance.MagicPowderExchangeProductList.Count; i++)
        {
            Config.instance.MagicPowderExchangeProductList[i].SetExchangedCount(0);
        }
    }

    /// <summary>
    /// A date in a buy response that differs from the stored exchangedTime marks a new day. The
    /// daily exchange and the magic powder exchange share exchangedTime, so both counts are set to 0
    /// and the daily exchange rows are redrawn.
    /// </summary>
    void ResetExchangedCountOnNewDay(DateTime localDataTime)
    {
        // Any difference counts, whether the date is earlier or later; equal dates leave every
        // count as it is.
        if (localDataTime != exchangedTime)
        {
            ResetDailyExchangedCount();
            ResetMagicPowderExchangedCount();
            exchangedTime = localDataTime;
            // Only the page 0 rows are redrawn here; UpdateMagicPowderExchangeProductBuy redraws
            // its own list after calling this method.
            OnRefreshDisplay0Items();
        }
    }

    /// <summary>
    /// Labels are computed from the counts already stored in
    /// Config.instance.DailyExchangeProductList. Rows are found by name, so every product needs a
    /// page 0 row. Example at VIP 0: LimitCount 3, ExchangedCount 1 → 2.
    /// </summary>
    public void UpdateDailyExchangeProductBuyList(ClientCommon.CommandBody.DailyExchangeProductBuyCountListResponseBody productList)
    {
        Transform trnfItems = m_trnfBg.Find("Displays/Display0/ImageBackground/ImageExchangeMenu");
        for (int i = 0; i < Config.instance.DailyExchangeProductList.Count; i++)
        {
            // Same VIP rule as OnRefreshDisplay0Items: level 0 uses LimitCount alone; level n adds
            // the money type's bonus from VIPLevelList[n − 1].
            if (Config.instance.DailyExchangeProductList[i].SourceMoneyType == 1)
            {
                if (Config.instance.SelectedPlayCharacter.VIPLevel == 0)
                    trnfItems.Find("item" + Config.instance.DailyExchangeProductList[i].ProductId + "/ImageInner/TextPossible").GetComponent<Text>().text = string.Format(Config.instance.Dic["A21_TXT_032"], Config.instance.DailyExchangeProductList[i].LimitCount - Config.instance.DailyExchangeProductList[i].ExchangedCount);
                else
                    trnfItems.Find("item" + Config.instance.DailyExchangeProductList[i].ProductId + "/ImageInner/TextPossible").GetComponent<Text>().text = string.Format(Config.instance.Dic["A21_TXT_032"], Config.instance.DailyExchangeProductList[i].LimitCount + Config.instance.VIPLevelList[Config.instance.SelectedPlayCharacter.VIPLevel - 1].AdditionalExchangeDiaCount - Config.instance.DailyExchangeProductList[i].ExchangedCount);
            }
            else if (Config.instance.DailyExchangeProductList[i].SourceMoneyType == 2)
            {
                if (Config.instance.SelectedPlayCharacter.VIPLevel == 0)
                    trnfItems.Find("item" + Config.instance.DailyExchangeProductList[i].ProductId + "/ImageInner/TextPossible").GetComponent<Text>().text = string.Format(Config.instance.Dic["A21_TXT_032"], Config.instance.DailyExchangeProductList[i].LimitCount - Config.instance.DailyExchangeProductList[i].ExchangedCount);
                else
                    trnfItems.Find("item" + Config.instance.DailyExchangeProductList[i].ProductId + "/ImageInner/TextPossible").GetComponent<Text>().text = string.Format(Config.instance.Dic["A21_TXT_032"], Config.instance.DailyExchangeProductList[i].LimitCount + Config.instance.VIPLevelList[Config.instance.SelectedPlayCharacter.VIPLevel - 1].AdditionalExchangeOwnDiaCount - Config.instance.DailyExchangeProductList[i].ExchangedCount);
            }
            else if (Config.instance.DailyExchangeProductList[i].SourceMoneyType == 3)
            {
                if (Config.instance.SelectedPlayCharacter.VIPLevel == 0)
                    trnfItems.Find("item" + Config.instance.DailyExchangeProductList[i].ProductId + "/ImageInner/TextPossible").GetComponent<Text>().text = string.Format(Config.instance.Dic["A21_TXT_032"], Config.instance.DailyExchangeProductList[i].LimitCount - Config.instance.DailyExchangeProductList[i].ExchangedCount);
                else
                    trnfItems.Find("item" + Config.instance.DailyExchangeProductList[i].ProductId + "/ImageInner/TextPossible").GetComponent<Text>().text = string.Format(Config.instance.Dic["A21_TXT_032"], Config.instance.DailyExchangeProductList[i].LimitCount + Config.instance.VIPLevelList[Config.instance.SelectedPlayCharacter.VIPLevel - 1].AdditionalExchangeOwnGoldCount - Config.instance.DailyExchangeProductList[i].ExchangedCount);
            }
        }
    }

    /// <summary>
    /// The new count is not computed here; the label shows whatever ExchangedCount foundProduct
    /// holds when this method runs.
    /// </summary>
    public void UpdateDailyExchangeProductBuy(int productId, string date)
    {
        Transform trnfItems = m_trnfBg.Find("Displays/Display0/ImageBackground/ImageExchangeMenu");
        DailyExchangeProduct foundProduct = Config.instance.DailyExchangeProductList.Find((a => a.ProductId == productId));
        // DateTime.Parse uses the current culture and throws FormatException for text it cannot
        // read.
        DateTime localDataTime = DateTime.Parse(date);

        // A new day is handled before the bought product's row is updated.
        ResetExchangedCountOnNewDay(localDataTime);

        // After a new-day reset the count is 0, so the label shows the full limit, VIP bonus
        // included.
        if (foundProduct.SourceMoneyType == 1)
        {
            if (Config.instance.SelectedPlayCharacter.VIPLevel == 0)
                trnfItems.Find("item" + foundProduct.ProductId + "/ImageInner/TextPossible").GetComponent<Text>().text = string.Format(Config.instance.Dic["A21_TXT_032"], foundProduct.LimitCount - foundProduct.ExchangedCount);
            else
                trnfItems.Find("item" + foundProduct.ProductId + "/ImageInner/TextPossible").GetComponent<Text>().text = string.Format(Config.instance.Dic["A21_TXT_032"], foundProduct.LimitCount + Config.instance.VIPLevelList[Config.instance.SelectedPlayCharacter.VIPLevel - 1].AdditionalExchangeDiaCount - foundProduct.ExchangedCount);
        }
        else if (foundProduct.SourceMoneyType == 2)
        {
            if (Config.instance.SelectedPlayCharacter.VIPLevel == 0)
                trnfItems.Find("item" + foundProduct.ProductId + "/ImageInner/TextPossible").GetComponent<Text>().text = string.Format(Config.instance.Dic["A21_TXT_032"], foundProduct.LimitCount - foundProduct.ExchangedCount);
            else
                trnfItems.Find("item" + foundProduct.ProductId + "/ImageInner/TextPossible").GetComponent<Text>().text = string.Format(Config.instance.Dic["A21_TXT_032"], foundProduct.LimitCount + Config.instance.VIPLevelList[Config.instance.SelectedPlayCharacter.VIPLevel - 1].AdditionalExchangeOwnDiaCount - foundProduct.ExchangedCount);
        }
        else if (foundProduct.SourceMoneyType == 3)
        {
            if (Config.instance.SelectedPlayCharacter.VIPLevel == 0)
                trnfItems.Find("item" + foundProduct.ProductId + "/ImageInner/TextPossible").GetComponent<Text>().text = string.Format(Config.instance.Dic["A21_TXT_032"], foundProduct.LimitCount - foundProduct.ExchangedCount);
            else
                trnfItems.Find("item" + foundProduct.ProductId + "/ImageInner/TextPossible").GetComponent<Text>().text = string.Format(Config.instance.Dic["A21_TXT_032"], foundProduct.LimitCount + Config.instance.VIPLevelList[Config.instance.SelectedPlayCharacter.VIPLevel - 1].AdditionalExchangeOwnGoldCount - foundProduct.ExchangedCount);
        }

        // Balances are written after the row label.
        InitUserProperty();
    }

    /// <summary>
    /// Always works on DisplayBottom0, the Division 1 products, and yields once per row, so one
    /// label is written per frame.
    /// </summary>
    IEnumerator UpdateMagicPowderExchangeProductBuyListItem()
    {
        Transform trnfParent = m_trnfBg.Find("Displays/Display1/DisplayBottom0/Scroll View/Viewport/Content");
        List<MagicPowderExchangeProduct> products = Config.instance.MagicPowderExchangeProductList.FindAll(a => a.Division == (1));
        for (int i = 0; i < products.Count; i++)
        {
            trnfParent.Find("item" + products[i].ProductId + "/ButtonGetItem/ImagePossibleCnt/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A21_TXT_055"], products[i].LimitCount - products[i].ExchangedCount);
            yield return null;
        }
    }

    /// <summary>
    /// The list to update comes from the selected top toggle: "Toggle2" → DisplayBottom2. The
    /// bought product must have a row in that list.
    /// </summary>
    public void UpdateMagicPowderExchangeProductBuy(int productId, string date)
    {
        int nBottomNum = int.Parse(m_selectedDisplay1Toggle.name.Replace("Toggle", string.Empty));
        Transform trnfParent = m_trnfBg.Find("Displays/Display1/DisplayBottom" + nBottomNum + "/Scroll View/Viewport/Content");
        DateTime localDataTime = DateTime.Parse(date);

        // The new-day reset runs first, so the labels below show counts from after the reset.
        ResetExchangedCountOnNewDay(localDataTime);

        MagicPowderExchangeProduct foundProduct = Config.instance.MagicPowderExchangeProductList.Find((a => a.ProductId == productId));
        trnfParent.Find("item" + foundProduct.ProductId + "/ButtonGetItem/ImagePossibleCnt/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A21_TXT_055"], foundProduct.LimitCount - foundProduct.ExchangedCount);

        // Rewrites every row of the current list, this one included, and disables rows whose price
        // is now above the balance.
        OnRefreshDisplay1Items(nBottomNum);
        InitUserProperty();
    }

    // PopupEquipmentInfo창 DisplayEquipmentInfo 부분
    private void DisplayEquipmentInfo(MagicPowderExchangeProduct product)
    {
        // Creates the popup if needed. The close listeners are re-bound on every call, so only one
        // close handler stays attached.
        DisplayPopupEquipmentInfo();

        m_trnfEqmtInfo.Find("EquipmentInfo/ImageUndefinedItem/ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageUndefinedItem/ButtonClose").GetComponent<Button>().onClick.AddListener(() => CloseEquipmentInfo());
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/ButtonClose").GetComponent<Button>().onClick.AddListener(() => CloseEquipmentInfo());

        // 1. 장비
        if (product.Type == 1)
        {
            // Needs a matching GearId in Config.instance.GearList; the lines below read from
            // foundGear.
            Gear foundGear = Config.instance.GearList.Find(a => a.GearId == product.GearId);
            m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions").gameObject.SetActive(false);
            m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentInfo").gameObject.SetActive(false);
            m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo").gameObject.SetActive(false);
            m_trnfEqmtInfo.Find("EquipmentInfo/ImageUndefinedItem").gameObject.SetActive(true);
            m_trnfEqmtInfo.Find("EquipmentInfo/ImageUndefinedItem/ButtonValuation").gameObject.SetActive(false);
            Transform trnfUndefinedItem = m_trnfEqmtInfo.Find("EquipmentInfo/ImageUndefinedItem");
            trnfUndefinedItem.Find("ItemName").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_273"], foundGear.Name);
            Transform trnfItem = trnfUndefinedItem.Find("Item");
            trnfItem.Find("ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + foundGear.GearId);
            trnfItem.Find("ImageBelong").gameObject.SetActive(true);

            if (foundGear.IsUltimateGear)
            {
                // Ultimate gear shows the name of the grade whose GradeId is 5; other gear shows
                // its Tier number.
                Grade foundGrade = Config.instance.GradeList.Find(id => id.GradeId == 5);
                trnfItem.Find("TextTier").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_447"], foundGrade.Name);
            }
            else
            {
                trnfItem.Find("TextTier").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_183"], foundGear.Tier);
            }

            // Only GearType values below 200 show the hand, image and weapon-type parts; TwoHand
            // picks between the two hand text keys.
            if(foundGear.GearType < 200)
            {
                trnfItem.Find("TextHand").gameObject.SetActive(true);
                trnfItem.Find("Image").gameObject.SetActive(true);
                trnfItem.Find("TextWeapon").gameObject.SetActive(true);

                if(foundGear.TwoHand)
                {
                    trnfItem.Find("TextHand").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_206"];
                }
                else
                {
                    trnfItem.Find("TextHand").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_205"];
                }

                trnfItem.Find("TextWeapon").GetComponent<Text>().text = foundGear.GearTypeName;
            }
            else
            {
                trnfItem.Find("TextHand").gameObject.SetActive(false);
                trnfItem.Find("Image").gameObject.SetActive(false);
                trnfItem.Find("TextWeapon").gameObject.SetActive(false);
            }
            
        }
        // 2. 코스튬
        else if (product.Type == 2)
        {
            m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions").gameObject.SetActive(false);
            m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentInfo").gameObject.SetActive(false);
            m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo").gameObject.SetActive(true);
            m_trnfEqmtInfo.Find("EquipmentInfo/ImageUndefinedItem").gameObject.SetActive(false);
            m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv").gameObject.SetActive(false);
            // The info panel is given a fixed preferred height, with the sell area, buy button and
            // ImageSplit3 hidden.
            m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo").GetComponent<LayoutElement>().preferredHeight = 520;
            m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/Buttons/ButtonBuy").gameObject.SetActive(false);
            m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/ImageSplit3").gameObject.SetActive(false);


            Transform trnfItemInfo = m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo");
            Item foundItem = Config.instance.ItemList.Find(a => a.ItemId == product.ItemId);
            trnfItemInfo.Find("ItemName").GetComponent<Text>().text = foundItem.Name;
            trnfItemInfo.Find("Item/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + foundItem.ItemId);
            // The frame sprite name pads the item's Grade to two digits: Grade 3 → "grd_03".
            trnfItemInfo.Find("Item/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + Config.instance.ItemList.Find(a => a.ItemId == foundItem.ItemId).Grade.ToString("D2"));

            // The count label shows only for a positive ItemCount.
            if (product.ItemCount > 0)
            {
                trnfItemInfo.Find("Item/TextCount").gameObject.SetActive(true);
                trnfItemInfo.Find("Item/TextCount").GetComponent<Text>().text = product.ItemCount.ToString();
            }
            else
            {
                trnfItemInfo.Find("Item/TextCount").gameObject.SetActive(false);
            }

            trnfItemInfo.Find("Item/TextJob").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_185"];
            trnfItemInfo.Find("Item/TextJob/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_213"];
            trnfItemInfo.Find("Item/TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A02_TXT_028"], foundItem.CsRequiredHeroLevel);
            trnfItemInfo.Find("SellDiv/TextCount/Stepper/Text").GetComponent<Text>().text = "1";

            // CsRequiredHeroLevel is nullable; when set and above the character's TotalLevel, both
            // level labels are wrapped in the A03_TXT_211 format with the color string.
            if (foundItem.CsRequiredHeroLevel != null && m_character.TotalLevel < (foundItem.CsRequiredHeroLevel))
            {
                string color = "FF0000";
                trnfItemInfo.Find("Item/TextLvl").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], color, Config.instance.Dic["A03_TXT_186"]);
                trnfItemInfo.Find("Item/TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], color, string.Format(Config.instance.Dic["A03_TXT_059"], foundItem.CsRequiredHeroLevel));
            }
            else
            {
                trnfItemInfo.Find("Item/TextLvl").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_186"];
                trnfItemInfo.Find("Item/TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_059"], foundItem.CsRequiredHeroLevel);
            }

            m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/TextDescription").GetComponent<Text>().text = foundItem.Description;
            trnfItemInfo.Find("Item/TextType").GetComponent<Text>().text = foundItem.ItemTypeName;
            // SellDiv was already hidden above and is hidden again after the texts are written.
            trnfItemInfo.Find("SellDiv").gameObject.SetActive(false);
            trnfItemInfo.Find("Item/ImageBelong").gameObject.SetActive(true);

        }

    }

    /// <summary>
    /// Only the toggle that turns on is recorded; within the ToggleGroup the newly selected row
    /// wins.
    /// </summary>
    public void OnDisplay0ToggleValueChange(Toggle toggle)
    {
        if (toggle.isOn)
            m_selectedToggle = toggle;
    }

    /// <summary>
    /// Handles selection and deselection of a category: the selected one gets the larger, darker
    /// label and its page, the other page is hidden, and a deselected toggle gets the smaller,
    /// lighter label.
    /// </summary>
    public void OnShopLeftToggleValueChange(Toggle toggle)
    {
        int nCategoryId = 0;
        Text label = toggle.transform.Find("Label").GetComponent<Text>();
        // Reads only the last character of the name: "Toggle1" → 1. A two-digit name such as
        // "Toggle10" would read as 0.
        nCategoryId = int.Parse(toggle.name.Substring(toggle.name.Length - 1)); //카테고리 ID

        if (toggle.isOn)
        {
            label.fontSize = 32;
            label.resizeTextMaxSize = 32;
            label.color = new Color32(109, 60, 30, 255);

            // Only pages 0 and 1 are handled: an existing page is shown, a missing one is created,
            // and the other page is hidden if it exists.
            for (int i = 0; i < 2; i++)
            {
                if (i == nCategoryId)
                {
                    if (m_trnfBg.Find("Displays/Display" + i) != null)
                        m_trnfBg.Find("Displays/Display" + i).gameObject.SetActive(true);
                    else
                        OnCreateDisplay(i);

                    // InsertSoundEvent replaces the toggle's trigger list, so selecting the same
                    // toggle again does not stack sounds.
                    InsertSoundEvent(toggle.GetComponent<Transform>(), 1);
                }
                else
                {
                    if (m_trnfBg.Find("Displays/Display" + i) != null)
                        m_trnfBg.Find("Displays/Display" + i).gameObject.SetActive(false);
                }
            }

            switch (nCategoryId)
            {
                case 0: // 교환의 창
                    break;
                case 1: // 소중한 창
                    // Builds the Division 1 rows; the build loop checks childCount, so a repeat
                    // start after OnCreateDisplay(1) adds nothing.
                    StartCoroutine(OnCreateDisplay1Bottom(0));
                    break;
            }
        }
        else
        {
            label.fontSize = 30;
            label.resizeTextMaxSize = 30;
            label.color = new Color32(219, 167, 113, 255);
        }
    }

    /// <summary>
    /// The bottom index comes from the toggle name's last digit: "Toggle3" → DisplayBottom3,
    /// Division 4.
    /// </summary>
    public void OnDisplay1ToggleValueChange(Toggle toggle)
    {
        int nBottomNum = 0;
        Text label = toggle.transform.Find("Label").GetComponent<Text>();
        nBottomNum = int.Parse(toggle.name.Substring(toggle.name.Length - 1)); //하단 디스플레이 번호

        if (toggle.isOn)
        {
            for (int i = 0; i < 4; i++)
            {
                if (i == nBottomNum)
                {
                    m_trnfBg.Find("Displays/Display1/DisplayBottom" + i).gameObject.SetActive(true);
                    // A coroutine starts on every selection, but it builds rows only while the
                    // list is empty, so revisiting a list adds nothing.
                    StartCoroutine(OnCreateDisplay1Bottom(i));
                    m_selectedDisplay1Toggle = toggle;
                }
                else
                {
                    m_trnfBg.Find("Displays/Display1/DisplayBottom" + i).gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Runs as a nested coroutine of OnCreateDisplay1Bottom. It binds the slot to the info popup
    /// and the buy button to the purchase, each with the "BTN" sound, then waits one frame.
    /// </summary>
    IEnumerator AddItemButtonAction(MagicPowderExchangeProduct product, Transform attr)
    {
        attr.Find("ImageRightSlot").GetComponent<Button>().onClick.RemoveAllListeners();
        attr.Find("ImageRightSlot").GetComponent<Button>().onClick.AddListener(() => DisplayEquipmentInfo(product));
        attr.Find("ImageRightSlot").GetComponent<Button>().onClick.AddListener(() => OnPlaySound("BTN"));
        attr.Find("ButtonGetItem").GetComponent<Button>().onClick.RemoveAllListeners();
        attr.Find("ButtonGetItem").GetComponent<Button>().onClick.AddListener(() => OnBuyExchangeMagicPowderItem(attr));
        attr.Find("ButtonGetItem").GetComponent<Button>().onClick.AddListener(() => OnPlaySound("BTN"));

        yield return null;
    }

    /// <summary>
    /// Builds the rows of one bottom list only while it is empty. It yields through
    /// AddItemButtonAction after each row, so a long list spreads over several frames.
    /// </summary>
    IEnumerator OnCreateDisplay1Bottom(int bottomNum)
    {
        Transform trnfBottom = m_trnfBg.Find("Displays/Display1/DisplayBottom" + bottomNum + "/Scroll View/Viewport/Content");
        List<MagicPowderExchangeProduct> products = Config.instance.MagicPowderExchangeProductList.FindAll(a => a.Division == (bottomNum + 1));

        if (trnfBottom.childCount == 0)
        {
            for (int i = 0; i < products.Count; i++)
            {
                Transform attr = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_shop", "DailyExchange_ItemChangeMagicPowder").transform);
                // Rows are named "item" + ProductId, the name OnBuyExchangeMagicPowderItem parses
                // and the refresh methods look up.
                attr.name = "item" + products[i].ProductId;
                attr.SetParent(trnfBottom);
                attr.Find("ButtonGetItem").GetComponent<Button>().onClick.RemoveAllListeners();
                attr.Find("ImageRightSlot").GetComponent<Button>().GetComponent<Button>().onClick.RemoveAllListeners();
                attr.Find("ButtonGetItem/Text").GetComponent<Text>().text = Config.instance.Dic["A21_BTN_060"];

                RectTransform rctTrnf = attr.GetComponent<RectTransform>();
                rctTrnf.anchoredPosition3D = Vector3.zero;
                rctTrnf.localScale = new Vector3(1, 1, 1);

                // Type 1 uses the gear sprite and shows ImageItemDis; type 2 uses the item sprite,
                // a grade frame such as "grd_03" for Grade 3, and hides ImageItemDis.
                if (products[i].Type == 1)
                {
                    trnfBottom.Find("item" + products[i].ProductId + "/ImageRightSlot/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + products[i].GearId);
                    trnfBottom.Find("item" + products[i].ProductId + "/ImageRightSlot/ImageItemDis").gameObject.SetActive(true);
                }
                else if (products[i].Type == 2)
                {
                    trnfBottom.Find("item" + products[i].ProductId + "/ImageRightSlot/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + products[i].ItemId);
                    trnfBottom.Find("item" + products[i].ProductId + "/ImageRightSlot/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + Config.instance.ItemList.Find(a => a.ItemId == products[i].ItemId).Grade.ToString("D2"));
                    trnfBottom.Find("item" + products[i].ProductId + "/ImageRightSlot/ImageItemDis").gameObject.SetActive(false);
                    // The count label is turned on only for a positive ItemCount; otherwise the
                    // prefab's default stays.
                    if (products[i].ItemCount > 0)
                    {
                        trnfBottom.Find("item" + products[i].ProductId + "/ImageRightSlot/TextCount").gameObject.SetActive(true);
                        trnfBottom.Find("item" + products[i].ProductId + "/ImageRightSlot/TextCount").GetComponent<Text>().text = products[i].ItemCount.ToString();
                    }
                }

                trnfBottom.Find("item" + products[i].ProductId + "/ImageLeftSlot/TextName").GetComponent<Text>().text = Config.instance.Dic["A21_TXT_035"];
                trnfBottom.Find("item" + products[i].ProductId + "/ImageLeftSlot/TextName/Text").GetComponent<Text>().text = products[i].Price.ToString("#,##0");

                // A price equal to the balance counts as affordable; only a higher price disables
                // the button and shows its overlay image.
                if (products[i].Price > m_character.MagicPowder)
                {
                    trnfBottom.Find("item" + products[i].ProductId + "/ButtonGetItem/Image").gameObject.SetActive(true);
                    trnfBottom.Find("item" + products[i].ProductId + "/ButtonGetItem").GetComponent<Button>().interactable = false;
                }
                else
                {
                    trnfBottom.Find("item" + products[i].ProductId + "/ButtonGetItem/Image").gameObject.SetActive(false);
                    trnfBottom.Find("item" + products[i].ProductId + "/ButtonGetItem").GetComponent<Button>().interactable = true;
                }
                trnfBottom.Find("item" + products[i].ProductId + "/ButtonGetItem/ImagePossibleCnt/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A21_TXT_055"], products[i].LimitCount - products[i].ExchangedCount);
                // Yielding the nested coroutine makes this one wait until the row's buttons are
                // bound.
                yield return AddItemButtonAction(products[i], attr);
            }
        }
    }


    //버튼 및 토글이 click된 이벤트를 발생시키는 메소드
    private void InsertSoundEvent(Transform trnf, int nType)
    {
        // Replaces every trigger on the target's EventTrigger with one PointerClick entry, so the
        // target must carry an EventTrigger. Type 1 plays "BTN", type 2 plays "CHK", and any other
        // type adds an entry with no callback.
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.callback.RemoveAllListeners();
        entry.eventID = EventTriggerType.PointerClick;

        switch (nType)
        {
            case 1://버튼
                entry.callback.AddListener(PlayButtonSound);
                break;
            case 2://토글
                entry.callback.AddListener(PlayToggleSound);
                break;
        }


        // Clearing first keeps repeated calls on the same object down to one click entry.
        trnf.GetComponent<EventTrigger>().triggers.Clear();

        trnf.GetComponent<EventTrigger>().triggers.Add(entry);
    }

    private void PlayButtonSound(BaseEventData data)
    {
        PlaySound("BTN");
    }

    private void PlayToggleSound(BaseEventData data)
    {
        PlaySound("CHK");
    }

    /// <summary>
    /// Button listeners call this to raise PlaySound with a given key.
    /// </summary>
    public void OnPlaySound(string sSnd)
    {
        PlaySound(sSnd);
    }

    private void Update()
    {
    }

    /// <summary>
    /// num is the left toggle index, CategoryId − 1; turning it on runs
    /// OnShopLeftToggleValueChange, which switches pages.
    /// </summary>
    public void DisplayMenuPage(int num)
    {
        m_trnfBg.Find("Toggles/Toggle" + num).GetComponent<Toggle>().isOn = true;
    }


    /// <summary>
    /// The popup is only hidden and is reused by the next DisplayPopupEquipmentInfo call; it needs
    /// to have been created before.
    /// </summary>
    private void CloseEquipmentInfo()
    {
        m_trnfEqmtInfo.gameObject.SetActive(false);
    }

}
