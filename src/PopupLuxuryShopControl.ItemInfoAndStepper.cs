/*
 * Fills and runs the detail popup for a shop entry, with one DisplayShopItemInfo overload each for
 * limited products, regular products and mount products. The two item overloads look up the Item
 * in Config.instance.ItemList, rebind the popup's buttons, fill the labels, and set the shared
 * purchase state: unit price m_itemCost, quantity m_nItemCnt and balance userProperty. They end in
 * OnInitEqmtPrice, which computes the shown total and sets m_bIsBuyItem. StepperPlus, StepperMinus
 * and OnSetMaxNumber then change m_nItemCnt within the balance and MaxQuantity limits, and re-run
 * OnInitEqmtPrice. An item overload must run first, because those handlers read the state it sets.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ClientCommon;
using WebCommon;
public partial class PopupLuxuryShopControl : MonoBehaviour
{
    /// <summary>
    /// Shows a limited product as a single fixed bundle. The quantity stepper and max button are
    /// hidden, the quantity is the product's ItemCount, and the price is checked as one unit price,
    /// not price times count. It also reads the purchase-limit and remaining counts back out of the
    /// product's row in the Display9 list, so that row must already be built.
    /// </summary>
    void DisplayShopItemInfo(LimitedProduct limitedProduct)
    {
        DisplayPopupEquipmentInfo();
        // List.Find returns null when no item has this ItemId, and the item reads further down
        // would then throw. The catalog must therefore contain every product's ItemId.
        Item item = Config.instance.ItemList.Find(a => a.ItemId.Equals(limitedProduct.ItemId));
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo").GetComponent<LayoutElement>().preferredHeight = 765;
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo").gameObject.SetActive(true);

        // The popup object is reused on every open, so this button's old handlers are cleared
        // before new ones are added. Otherwise one click would run the handlers from earlier opens
        // as well.
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/ButtonClose").GetComponent<Button>().onClick.AddListener(CloseEquipmentInfo);
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/ButtonClose").GetComponent<Button>().onClick.AddListener(() => { OnPlaySound("BTN"); });

        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/Buttons/ButtonBuy").gameObject.SetActive(true);
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/Buttons/ButtonBuy").GetComponent<Button>().onClick.RemoveAllListeners();
        // The lambda captures this call's limitedProduct, so Buy acts on the product shown now and
        // not on one opened earlier.
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/Buttons/ButtonBuy").GetComponent<Button>().onClick.AddListener(() => { OnBuyItem(limitedProduct); });
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/Buttons/ButtonBuy").GetComponent<Button>().onClick.AddListener(() => { OnPlaySound("BTN"); });
        
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextCount").gameObject.SetActive(false);
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/ButtonMax").gameObject.SetActive(false);
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/ButtonMax").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/ButtonMax").GetComponent<Button>().onClick.AddListener(() => { OnSetMaxNumber(item); });
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/ButtonMax").GetComponent<Button>().onClick.AddListener(() => { OnPlaySound("BTN"); });

        Transform trnfContentItemInfo = m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo");
        m_sItemName = trnfContentItemInfo.Find("ItemName").GetComponent<Text>().text = item.Name;
        trnfContentItemInfo.Find("Item/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + item.ItemId);
        trnfContentItemInfo.Find("Item/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", ("grd_" + item.Grade.ToString("D2")));

        // The count badge on the icon shows only for a positive bundle size. For example,
        // ItemCount 5 shows "5", and 0 hides the badge.
        if (limitedProduct.ItemCount > 0)
        {
            trnfContentItemInfo.Find("Item/TextCount").gameObject.SetActive(true);
            trnfContentItemInfo.Find("Item/TextCount").GetComponent<Text>().text = limitedProduct.ItemCount.ToString();
        }
        else
        {
            trnfContentItemInfo.Find("Item/TextCount").gameObject.SetActive(false);
        }

        trnfContentItemInfo.Find("Item/TextJob").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_185"]; //직업
        trnfContentItemInfo.Find("Item/TextJob/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_213"]; //무관
        trnfContentItemInfo.Find("Item/TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A02_TXT_028"], item.CsRequiredHeroLevel);

        // The stepper text is reset to "1" on every open. OnSetMaxNumber later parses this text,
        // so it must stay an integer string.
        trnfContentItemInfo.Find("SellDiv/TextCount/Stepper/Text").GetComponent<Text>().text = "1";

        // CsRequiredHeroLevel is compared with null, so the lifted comparison is false when it is
        // null and the else branch runs. When the character's TotalLevel is below the requirement,
        // both level labels go through the A03_TXT_211 format with the "FF0000" hex string as its
        // first argument.
        if (item.CsRequiredHeroLevel != null && m_character.TotalLevel < item.CsRequiredHeroLevel)
        {
            string sHexLevel = "FF0000";
            trnfContentItemInfo.Find("Item/TextLvl").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sHexLevel, Config.instance.Dic["A03_TXT_186"]);
            trnfContentItemInfo.Find("Item/TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sHexLevel, string.Format(Config.instance.Dic["A03_TXT_059"], item.CsRequiredHeroLevel));
        }
        else
        {
            trnfContentItemInfo.Find("Item/TextLvl").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_186"];
            trnfContentItemInfo.Find("Item/TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_059"], item.CsRequiredHeroLevel);
        }

        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/TextDescription").GetComponent<Text>().text = item.Description;

        trnfContentItemInfo.Find("Item/TextType").GetComponent<Text>().text = item.ItemTypeName;

        if (limitedProduct.IsItemOwned == true)
        {
            trnfContentItemInfo.Find("Item/ImageBelong").gameObject.SetActive(true);
        }
        else
        {
            trnfContentItemInfo.Find("Item/ImageBelong").gameObject.SetActive(false);
        }

        // The payment type picks which currency icon shows and which balance is loaded into
        // userProperty for the affordability checks. Type 1 uses Dia and type 2 uses OwnDia. Any
        // other value changes neither the icons nor userProperty, so the balance left from the
        // previous popup stays in use.
        if (limitedProductMaster.PaymentMoneyType == 1)
        {
            trnfContentItemInfo.Find("SellDiv/TextSellPrice/Text/ImageDia").gameObject.SetActive(true);
            trnfContentItemInfo.Find("SellDiv/TextSellPrice/Text/ImageOwnDia").gameObject.SetActive(false);
            userProperty = Config.instance.SelectedPlayCharacter.Dia;
        }
        else if (limitedProductMaster.PaymentMoneyType == 2)
        {
            trnfContentItemInfo.Find("SellDiv/TextSellPrice/Text/ImageDia").gameObject.SetActive(false);
            trnfContentItemInfo.Find("SellDiv/TextSellPrice/Text/ImageOwnDia").gameObject.SetActive(true);
            userProperty = Config.instance.SelectedPlayCharacter.OwnDia;
        }

        trnfContentItemInfo.Find("SellDiv/TextSellPrice/Text").GetComponent<Text>().text = limitedProduct.Price.ToString("#,##0");
        // The unit price and quantity are stored in fields because the stepper handlers and
        // OnInitEqmtPrice run later and do not receive the product.
        m_itemCost = limitedProduct.Price;
        m_nItemCnt = limitedProduct.ItemCount;

        Transform trnfParent = m_trnfBg.Find("Displays/Display9");

        
        Transform trnfContent = trnfParent.Find("ImageItems/Scroll View/Viewport/Content");
        // Each count is recovered by stripping its dictionary label plus one space from the row
        // text and parsing the rest. If the label text differs, int.Parse throws FormatException.
        // If no child named "item" + ProductId exists, Find returns null and the call throws.
        string SrlimitTemp = trnfContent.Find("item" + limitedProduct.ProductId + "/TextNumber").GetComponent<Text>().text.Replace(Config.instance.Dic["A21_TXT_046"] + " ", string.Empty);
        m_nLimitedBuyCnt = int.Parse(SrlimitTemp);
        string sSrlimitTemp = trnfContent.Find("item" + limitedProduct.ProductId + "/TextReminingCount").GetComponent<Text>().text.Replace(Config.instance.Dic["A21_TXT_045"] + " ", string.Empty);
        m_nLimitedSellCnt = int.Parse(sSrlimitTemp);

        // Passing true makes OnInitEqmtPrice compare the single price with the balance, because a
        // limited product's quantity cannot be changed here.
        OnInitEqmtPrice(true);
    }

    /// <summary>
    /// Shows a regular product with a user-chosen quantity. The stepper and max button are visible,
    /// the quantity starts at 1, and the shown price is the unit price times the quantity.
    /// </summary>
    void DisplayShopItemInfo(Product product)
    {
        DisplayPopupEquipmentInfo();
        Item item = Config.instance.ItemList.Find(a => a.ItemId.Equals(product.ItemId));

        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo").GetComponent<LayoutElement>().preferredHeight = 765;
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo").gameObject.SetActive(true);

        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/ButtonClose").GetComponent<Button>().onClick.AddListener(CloseEquipmentInfo);
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/ButtonClose").GetComponent<Button>().onClick.AddListener(() => { OnPlaySound("BTN"); });

        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/Buttons/ButtonBuy").gameObject.SetActive(true);
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/Buttons/ButtonBuy").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/Buttons/ButtonBuy").GetComponent<Button>().onClick.AddListener(() => { OnBuyItem(product); });
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/Buttons/ButtonBuy").GetComponent<Button>().onClick.AddListener(() => { OnPlaySound("BTN"); });

        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextCount").gameObject.SetActive(true);
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/ButtonMax").gameObject.SetActive(true);
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextCount/Stepper").GetComponent<Button>().onClick.RemoveAllListeners();
        // A tap on the stepper body opens a number input for this item, besides the plus and minus
        // buttons.
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextCount/Stepper").GetComponent<Button>().onClick.AddListener(() => { DisplayNumberInput(item); });
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/ButtonMax").GetComponent<Button>().onClick.AddListener(() => { OnPlaySound("BTN"); });
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextCount/Stepper/ButtonMinus").GetComponent<RepeatButton>().OnRepeatClick.RemoveAllListeners();
        // Minus and plus are bound through RepeatButton.OnRepeatClick, so they route into
        // StepperMinus and StepperPlus(item). The plus closure captures this item so its
        // MaxQuantity can bound the count.
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextCount/Stepper/ButtonMinus").GetComponent<RepeatButton>().OnRepeatClick.AddListener(() => { this.StepperMinus(); });
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextCount/Stepper/ButtonMinus").GetComponent<Button>().onClick.AddListener(() => { OnPlaySound("BTN"); });
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextCount/Stepper/ButtonPlus").GetComponent<RepeatButton>().OnRepeatClick.RemoveAllListeners();
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextCount/Stepper/ButtonPlus").GetComponent<RepeatButton>().OnRepeatClick.AddListener(() => { this.StepperPlus(item); });
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextCount/Stepper/ButtonPlus").GetComponent<Button>().onClick.AddListener(() => { OnPlaySound("BTN"); });
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/ButtonMax").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/ButtonMax").GetComponent<Button>().onClick.AddListener(() => { OnSetMaxNumber(item); });
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/ButtonMax").GetComponent<Button>().onClick.AddListener(() => { OnPlaySound("BTN"); });

        Transform trnfContentItemInfo = m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo");
        m_sItemName = trnfContentItemInfo.Find("ItemName").GetComponent<Text>().text = item.Name;
        // Regular products never show the bundle badge, because each purchase unit is a single
        // item.
        trnfContentItemInfo.Find("Item/TextCount").gameObject.SetActive(false);
        trnfContentItemInfo.Find("Item/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + item.ItemId);
        trnfContentItemInfo.Find("Item/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", ("grd_" + item.Grade.ToString("D2")));

        trnfContentItemInfo.Find("Item/TextJob").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_185"]; //직업
        trnfContentItemInfo.Find("Item/TextJob/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_213"]; //무관
        trnfContentItemInfo.Find("Item/TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A02_TXT_028"], item.CsRequiredHeroLevel);

        // This "1" matches m_nItemCnt = 1 set below, so the text and the field agree before the
        // first stepper press.
        trnfContentItemInfo.Find("SellDiv/TextCount/Stepper/Text").GetComponent<Text>().text = "1";

        if (item.CsRequiredHeroLevel != null && m_character.TotalLevel < item.CsRequiredHeroLevel)
        {
            string sHexLevel = "FF0000";
            trnfContentItemInfo.Find("Item/TextLvl").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sHexLevel, Config.instance.Dic["A03_TXT_186"]);
            trnfContentItemInfo.Find("Item/TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sHexLevel, string.Format(Config.instance.Dic["A03_TXT_059"], item.CsRequiredHeroLevel));
        }
        else
        {
            trnfContentItemInfo.Find("Item/TextLvl").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_186"];
            trnfContentItemInfo.Find("Item/TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_059"], item.CsRequiredHeroLevel);
        }

        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/TextDescription").GetComponent<Text>().text = item.Description;

        trnfContentItemInfo.Find("Item/TextType").GetComponent<Text>().text = item.ItemTypeName;

        if (product.IsItemOwned == true)
        {
            trnfContentItemInfo.Find("Item/ImageBelong").gameObject.SetActive(true);
        }
        else
        {
            trnfContentItemInfo.Find("Item/ImageBelong").gameObject.SetActive(false);
        }

        // Here the currency comes from storeCategory, not from the product. Otherwise it follows
        // the same 1 = Dia, 2 = OwnDia rule as the limited overload.
        if (storeCategory.PaymentMoneyType == 1)
        {
            trnfContentItemInfo.Find("SellDiv/TextSellPrice/Text/ImageDia").gameObject.SetActive(true);
            trnfContentItemInfo.Find("SellDiv/TextSellPrice/Text/ImageOwnDia").gameObject.SetActive(false);
            userProperty = Config.instance.SelectedPlayCharacter.Dia;
        }
        else if (storeCategory.PaymentMoneyType == 2)
        {
            trnfContentItemInfo.Find("SellDiv/TextSellPrice/Text/ImageDia").gameObject.SetActive(false);
            trnfContentItemInfo.Find("SellDiv/TextSellPrice/Text/ImageOwnDia").gameObject.SetActive(true);
            userProperty = Config.instance.SelectedPlayCharacter.OwnDia;
        }

        trnfContentItemInfo.Find("SellDiv/TextSellPrice/Text").GetComponent<Text>().text = product.Price.ToString("#,##0");
        m_itemCost = product.Price;
        m_nItemCnt = 1;

        // Passing false makes affordability use price times quantity. With quantity 1 this starts
        // out the same as the unit price.
        OnInitEqmtPrice(false);
    }

    /// <summary>
    /// Shows a mount product in the same popup, but in its ImageMountInfo panel instead of the item
    /// panel. The popup is created from the "gui_shop" bundle the first time it is needed here,
    /// then reused.
    /// </summary>
    public void DisplayShopItemInfo(EquipmentProduct product)
    {
        //Elements
        if (m_trnfEqmtInfo == null)
        {
            m_trnfEqmtInfo = UnityEngine.Object.Instantiate<Transform>(Config.instance.LoadBundleAsset<GameObject>("gui_shop", "PopupEquipmentInfo1and2").transform);
            m_trnfEqmtInfo.name = "PopupEquipmentInfo";
            RectTransform rectTrasform = m_trnfEqmtInfo.GetComponent<RectTransform>();
            // SetParent keeps the world position by default, so position, offsets, scale and
            // rotation are all reset afterwards. Zero offsets make the popup's edges sit exactly
            // on its anchors.
            rectTrasform.SetParent(this.transform);
            rectTrasform.anchoredPosition3D = new Vector3(1.0f, 1.0f, 1.0f);
            rectTrasform.offsetMax = new Vector2(0, 0);
            rectTrasform.offsetMin = new Vector2(0, 0);
            rectTrasform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            rectTrasform.localEulerAngles = new Vector3(0f, 0f, 0f);
        }
        Transform trnfContentMountInfo = m_trnfEqmtInfo.Find("EquipmentInfo/ImageMountInfo");

        // 닫기버튼
        Button buttonClose = trnfContentMountInfo.Find("ButtonClose").GetComponent<Button>();
        buttonClose.onClick.RemoveAllListeners();
        // Listeners are cleared first for the same reason as on the item panel: the panel is
        // reused, and each open would otherwise add one more close or buy handler.
        buttonClose.onClick.AddListener(() => this.CloseMountInfo());

        // 구매버튼
        Button buttonBuy = trnfContentMountInfo.Find("ButtonBuy").GetComponent<Button>();
        buttonBuy.onClick.RemoveAllListeners();
        buttonBuy.onClick.AddListener(() => this.OnBuyMount(product));
        // Only the Buy button's caption is set here. The mount panel has no quantity stepper and
        // no affordability check.
        trnfContentMountInfo.Find("ButtonBuy/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_078"];

        // 펫이미지
        trnfContentMountInfo.Find("Item/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", ("mount_" + product.MountId.ToString()));

        // 전투력
        trnfContentMountInfo.Find("Item/TextBattlePower").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_338"];

        // 옵션
        trnfContentMountInfo.Find("TextOption").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"];
        // Fills the ten option label rows TextOpt1 through TextOpt10. Rows 1 to 9 get attribute
        // names from GetAttrName with fixed ids in the order the switch lists. Row 10 gets a
        // dictionary string. Only names are written here, no values.
        for (int i = 0; i < 10; ++i)
        {
            Transform trnfContentTextOption = trnfContentMountInfo.Find("TextOption/TextOpt" + (i + 1));

            string sValue = string.Empty;
            switch (i)
            {
                case 0:// 최대공격력
                    sValue = Config.instance.GetAttrName(7);
                    break;
                case 1:// 최소공격력
                    sValue = Config.instance.GetAttrName(8);
                    break;
                case 2:// 정확
                    sValue = Config.instance.GetAttrName(9);
                    break;
                case 3:// 치명타
                    sValue = Config.instance.GetAttrName(10);
                    break;
                case 4:// 회피
                    sValue = Config.instance.GetAttrName(11);
                    break;
                case 5:// 방어
                    sValue = Config.instance.GetAttrName(12);
                    break;
                case 6:// 최대 HP
                    sValue = Config.instance.GetAttrName(5);
                    break;
                case 7:// 경험치 보너스
                    sValue = Config.instance.GetAttrName(23);
                    break;
                case 8:// 이동 속도
                    sValue = Config.instance.GetAttrName(16);
                    break;
                case 9:            // 추가옵션
                    sValue = Config.instance.Dic["A30_TXT_001"];
                    break;

            }
            trnfContentTextOption.GetComponent<Text>().text = sValue;
        }

        // 가격
        trnfContentMountInfo.Find("TextPrice").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_341"];
        // Formats with thousands separators and no decimals. For example, 12500 shows as "12,500".
        trnfContentMountInfo.Find("TextPrice/Text").GetComponent<Text>().text = product.Price.ToString("#,##0");

        // 활성화
        m_trnfEqmtInfo.gameObject.SetActive(true);
        // The root is activated before the panel because a child only shows when its parents are
        // active.
        trnfContentMountInfo.gameObject.SetActive(true);
    }

    void CloseMountInfo()
    {
        // Hides both the root and the mount panel, so a later item popup does not open with the
        // mount panel still active underneath.
        m_trnfEqmtInfo.gameObject.SetActive(false);
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageMountInfo").gameObject.SetActive(false);
    }

    void OnBuyMount(EquipmentProduct product)
    {
        CloseMountInfo();
    }

    /// <summary>
    /// Hides the item panel and the root. Both currency icons are also turned off, so if the next
    /// product has a payment type other than 1 or 2, neither icon shows instead of a stale one.
    /// </summary>
    void CloseEquipmentInfo()
    {
        Transform trnfContent = m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo");
        trnfContent.Find("SellDiv/TextSellPrice/Text/ImageDia").gameObject.SetActive(false);
        trnfContent.Find("SellDiv/TextSellPrice/Text/ImageOwnDia").gameObject.SetActive(false);
        m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo").gameObject.SetActive(false);
        m_trnfEqmtInfo.gameObject.SetActive(false);
    }

    /// <summary>
    /// Increments the quantity by one only while it stays under both limits. The affordable count
    /// is userProperty / m_itemCost with integer division. For example, balance 1000 and price 300
    /// give 3. With MaxQuantity 2, the count goes 1 → 2 and then stops.
    /// </summary>
    public void StepperPlus(Item item)
    {
        Text stepperText = m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextCount/Stepper/Text").GetComponent<Text>();

        long itemCnt = 0;
        itemCnt = userProperty / m_itemCost;

        if (m_nItemCnt < itemCnt && m_nItemCnt < item.MaxQuantity)
        {
            m_nItemCnt++;
            stepperText.text = m_nItemCnt.ToString();
        }

        // The price and colors are refreshed even when the count did not change, so the display
        // always matches the current state.
        OnInitEqmtPrice();
    }

    /// <summary>
    /// Decrements the quantity but never goes below 1, so the total price shown is never zero.
    /// </summary>
    public void StepperMinus()
    {
        Text stepperText = m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextCount/Stepper/Text").GetComponent<Text>();

        long itemCnt = 0;
        itemCnt = userProperty / m_itemCost;

        if (m_nItemCnt > 1)
        {
            m_nItemCnt--;
            stepperText.text = m_nItemCnt.ToString();
        }

        OnInitEqmtPrice();
    }

    /// <summary>
    /// Jumps the quantity to the largest allowed value: the affordable count userProperty /
    /// m_itemCost, capped at item.MaxQuantity. For example, balance 1000, price 300 and MaxQuantity
    /// 2 give 3, which is capped to 2. If even one unit is unaffordable, it returns without
    /// changing anything.
    /// </summary>
    void OnSetMaxNumber(Item item)
    {
        Text stepperText = m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextCount/Stepper/Text").GetComponent<Text>();

        long itemCnt = 0;
        int nTemp = int.Parse(stepperText.text);
        itemCnt = userProperty / m_itemCost;

        if (itemCnt == 0)
        {
            return;
        }

        if (itemCnt > item.MaxQuantity)
        {
            itemCnt = item.MaxQuantity;
        }

        // The capped value is written to m_sInputNumValue, the stepper text and m_nItemCnt, so all
        // three hold the same number afterwards.
        m_sInputNumValue = itemCnt.ToString();
        stepperText.text = m_sInputNumValue;
        m_nItemCnt = int.Parse(m_sInputNumValue);

        OnInitEqmtPrice();
    }

    /// <summary>
    /// Recomputes the shown price and the affordability flag m_bIsBuyItem. With isLimited true the
    /// price is m_itemCost alone; otherwise it is m_itemCost × m_nItemCnt. For example, 300 × 3 =
    /// 900 against a balance of 1000 is affordable and shown white, while 300 × 4 = 1200 is not and
    /// turns red. A cost equal to the balance counts as affordable.
    /// </summary>
    void OnInitEqmtPrice(bool isLimited = false)
    {
        Transform trnfContent = m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo");
        Text countText = trnfContent.Find("SellDiv/TextCount/Stepper/Text").GetComponent<Text>();
        Text moneyText = trnfContent.Find("SellDiv/TextSellPrice/Text").GetComponent<Text>();

        if (isLimited == true)
        {
            countText.color = m_colorWhite;
            moneyText.color = m_colorWhite;
            moneyText.text = m_itemCost.ToString("#,##0");

            if (m_itemCost > userProperty) { m_bIsBuyItem = false; }
            else { m_bIsBuyItem = true; }
        }
        else
        {
            countText.color = m_colorWhite;
            moneyText.color = m_colorWhite;
            moneyText.text = (m_itemCost * m_nItemCnt).ToString("#,##0");

            if ((m_itemCost * m_nItemCnt) > userProperty) { m_bIsBuyItem = false; }
            else { m_bIsBuyItem = true; }
        }

        // This final block decides the colors: both the quantity and price texts turn red whenever
        // the current total exceeds the balance, and white otherwise.
        if (m_bIsBuyItem == false)
        {
            countText.color = m_colorRed;
            moneyText.color = m_colorRed;
        }
        else
        {
            countText.color = m_colorWhite;
            moneyText.color = m_colorWhite;
        }
    }
}
