/*
 * Handles the exchange shop's market requests and their results. Each private Send method checks
 * local state, such as inventory or pet slot room, the listing cap or currency balance, then
 * raises a delegate event. Each public Update method is called with the result: it refreshes
 * currency labels and lists, shows a toast and often chains another request. The methods share
 * state: m_marketProductDic keyed by product id, the purchase and selling product ids,
 * m_nSellingProductType and m_nProductCount. So the list or single-product result must arrive
 * before the buy, detail or cancel steps that read it.
 */
using System.Collections.Generic;
using ClientCommon.PacketData;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

public partial class PopupExchangeShopControl : MonoBehaviour
{
    /// <summary>
    /// One market listing as held in m_marketProductDic. Because it is a struct, reading it from
    /// the dictionary gives a copy, so changing a field on that copy does not change the stored
    /// entry.
    /// </summary>
    private struct MarketProduct
    {
        public string ProductId;
        public int Type;
        public string Name;
        public int ItemId;
        public long Count;
        public int Payment;
        public long Price;
        public int PetId;
        public int PetLevel;
        public int PetGrade;
        public int PetBattlePower;
        public bool EquipRequirementIgnored;
        /// <summary>
        /// General constructor. The pet fields are zeroed and EquipRequirementIgnored is set to
        /// false, because a struct constructor must assign every field.
        /// </summary>
        public MarketProduct(string productId, int type = 0, string name = "", int itemId = 0, long count = 0, int payment = 0, long price = 0)
        {
            ProductId = productId;
            Type = type;
            Name = name;
            ItemId = itemId;
            Count = count;
            Payment = payment;
            Price = price;
            PetId = 0;
            PetLevel = 0;
            PetGrade = 0;
            PetBattlePower = 0;
            EquipRequirementIgnored = false;
        }
        /// <summary>
        /// Pet listing constructor. Type is fixed at 4 (ProductType.Pet), ItemId at 0 and Count at
        /// 1. The int price widens into the long Price field.
        /// </summary>
        public MarketProduct(string productId, string name, int payment, int price, int petId, int petLevel, int petGrade, int petBattlePower)
        {
            ProductId = productId;
            Type = 4;
            Name = name;
            ItemId = 0;
            Count = 1;
            Payment = payment;
            Price = price;
            PetId = petId;
            PetLevel = petLevel;
            PetGrade = petGrade;
            PetBattlePower = petBattlePower;
            EquipRequirementIgnored = false;
        }
    }

    /// <summary>
    /// Payment codes. Cast to int, a value is sent as nPaymentType and compared with
    /// MarketProduct.Payment in SendBuyMarketProduct.
    /// </summary>
    public enum WealthType
    {
        Gold = 2,
        Dia = 1,
    }

    /// <summary>
    /// Pet is the only member compared by name in the type checks. In SendDetailMarketProduct and
    /// UpdateMarketProduct, the literal codes 2 and 3 lead to the item and gold displays. Otherwise
    /// these members are passed to BringUpPurchaseButton.
    /// </summary>
    private enum ProductType
    {
        Gear = 0,
        Item = 1,
        Gold = 2,
        Undefined = 3,
        Pet = 4
    }

    /// <summary>
    /// Outgoing hooks raised by the Send methods. The owner of this control performs the actual
    /// work and later calls the matching Update method.
    /// </summary>
    public delegate void OpenGetWayDelegate(ShortageItem shortage, Transform trnfCallPopup);
    public delegate void PlaySoundDelegate(string sSnd);
    /// <summary>
    /// Arguments in order: item count, inventory slot, payment code, price, product type and gold
    /// amount. The names come from the parameter list.
    /// </summary>
    public delegate void SendAddMarketProductDelegate(int nCount, int nInvenSlotNo, int nPaymentType, long nPrice, int nType, int nUnownGold);
    public delegate void SendArrangeInventoryDelegate(int nDv);
    public delegate void SendArrangePetInventoryDelegate();
    public delegate void SendBuyMarketProductDelegate(string productId);
    public delegate void SendCancelMarketProductDelegate(string productId);
    public delegate void SendGearDetailMarketProductDelegate(string productId);
    public delegate void SendMarketProductDelegate(string productId);
    public delegate void SendMarketProductLogsDelegate();
    public delegate void SendMarketProductsDelegate();
    public delegate void SendPetDetailMarketProductDelegate(string productId);
    public delegate void SendReceivedMarketProductDelegate(string productId);
    public delegate void SendSearchMarketProductsDelegate(bool bNameAsc, bool bPriceAsc, bool bTierAsc, bool bPerPriceAsc, int nCategoryId1, int nCategoryId2, int nCategoryId3, int nPage, int nPaymentType, int nRowsPerPage, int nSearchGrade, string sSearchWord);
    public delegate void ToastingDelegate(string Msg, int type, ToastPosition position);

    #region 팝업 이벤트 처리
    /// <summary>
    /// Listing requests are blocked once m_nProductCount reaches k_nSellingProductMaxCount, and the
    /// alert popup opens instead.
    /// </summary>
    void SendAddMarketProduct()
    {
        if (m_nProductCount < k_nSellingProductMaxCount)
        {
            // Only a price of exactly 1 is rejected here. A price of 0 or any price of 2 or more
            // falls through to the request.
            if (m_nPrice > 0 && m_nPrice <= 1)
            {
                Debug.Log("2다이아 이상의 가격을 입력하시오.");
                ToastingEvent.Invoke(Config.instance.Dic["A24_TXT_067"], 1, ToastPosition.Center);
            }
            else
            {
                // The arguments are read from the registration fields that the popup fills in;
                // m_wealthType is cast to its payment code.
                SendAddMarketProductEvent.Invoke(m_nRegisterItemCount, m_nSlotNo, (int)m_wealthType, m_nPrice, m_nRegisterProductType, m_nRegisterGold);
            }
        } else
        {
            OpenAlertPopup();
        }
        
    }

    /// <summary>
    /// 거래소 - 내 상품으로 등록
    /// </summary>
    public void UpdateAddMarketProduct()
    {
        // Takes the registered pet out of the local pet inventory list. When no pet was chosen,
        // the field holds null and List.Remove returns false if nothing matches.
        Config.instance.SelectedPlayCharacter.PetInventorySlotList.Remove(m_petInvenSlot);

        // Cleared so that a later registration cannot remove the same slot again.
        m_petInvenSlot = null;
        UpdateInventory();

        // Refreshes the selling list. Its result goes through UpdateMarketProducts, which also
        // refreshes m_nProductCount for the cap check.
        SendMarketProducts();

        // The format "#,###,##0" shows 1234567 as "1,234,567" and 0 as "0".
        m_trnfDisplay[0].Find("ImageGoldBg/TextValue").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.Gold.ToString("#,###,##0");

        ToastingEvent.Invoke(Config.instance.Dic["A24_TXT_053"], 1, ToastPosition.Center);
    }
    #endregion

    #region 구매 팝업 입력 완료
    void SendBuyMarketProduct()
    {
        // The hero inventory count is read up front but only compared for non-pet products.
        var heroInventorySlotCount = Config.instance.SelectedPlayCharacter.InventoryList.Count;

        // If the id is missing from the dictionary, the indexer throws KeyNotFoundException. Pet
        // products check pet slot room, and all other products check hero inventory room.
        if (m_marketProductDic[m_sPurchaseProductNumber].Type == (int)ProductType.Pet)
        {
            var petInventorySlotCount = Config.instance.SelectedPlayCharacter.PetInventorySlotList.Count;

            if (petInventorySlotCount >= Config.instance.GameConfig.PetInventorySlotCount)
            {
                // 슬롯 개수 부족
                ToastingEvent.Invoke(Config.instance.Dic["A24_TXT_028"], 1, ToastPosition.Center);
                return;
            }
        }
        else if (heroInventorySlotCount >= Config.instance.SelectedPlayCharacter.InventorySlotCount)
        {
            // 슬롯 개수 부족
            ToastingEvent.Invoke(Config.instance.Dic["A24_TXT_028"], 1, ToastPosition.Center);
            return;
        }

        // Payment codes other than Dia and Gold skip the balance check and go straight to the
        // purchase request.
        switch (m_marketProductDic[m_sPurchaseProductNumber].Payment)
        {
            case (int)WealthType.Dia:
                // The tracking event is sent before the balance check, so it fires whether or not
                // the purchase goes ahead.
                Config.instance.SendTrackEvent("Abandon Shop");
                // For example, with Dia 100 and a price of 150, the get-way popup opens for Dia
                // and no purchase request is sent.
                if (Config.instance.SelectedPlayCharacter.Dia < m_marketProductDic[m_sPurchaseProductNumber].Price)
                {
                    OpenGetWayEvent.Invoke(ShortageItem.Dia, transform);
                    return;
                }
                break;
            case (int)WealthType.Gold:
                Config.instance.SendTrackEvent("Abandon Shop");
                if (Config.instance.SelectedPlayCharacter.Gold < m_marketProductDic[m_sPurchaseProductNumber].Price)
                {
                    OpenGetWayEvent.Invoke(ShortageItem.Gold, transform);
                    return;
                }
                break;
        }

        // The balance is deducted through the request's result. This method only gates the request
        // locally.
        SendBuyMarketProductEvent.Invoke(m_sPurchaseProductNumber);
    }

    /// <summary>
    /// 거래소 - 상품 구매
    /// </summary>
    public void UpdateBuyMarketProduct()
    {
        // UpdateInventory runs only when the second display has been created.
        if (m_trnfDisplay[1] != null)
        {
            UpdateInventory();
        }

        // The name and count are read for the toast before the entry is removed below; reversing
        // that order would throw.
        ToastingEvent.Invoke(string.Format(Config.instance.Dic["A24_TXT_012"], m_marketProductDic[m_sPurchaseProductNumber].Name, m_marketProductDic[m_sPurchaseProductNumber].Count), 1, ToastPosition.Center);
        m_trnfDisplay[0].Find("ImageGoldBg/TextValue").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.Gold.ToString("#,###,##0");
        m_trnfDisplay[0].Find("ImageDiaBg/TextValue").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.Dia.ToString("#,###,##0");
        // The bought listing is dropped locally and the search is repeated to refresh the visible
        // results.
        m_marketProductDic.Remove(m_sPurchaseProductNumber);
        SendSearchMarketProducts();
    }
    #endregion

    #region 영역 터치 - 판매 상품 전체 보기
    void SendMarketProducts()
    {
        SendMarketProductsEvent.Invoke();
    }

    /// <summary>
    /// 거래소 - 판매 상품 전체 보기
    /// </summary>
    /// <param name="marketProducts">marketProducts</param>
    public void UpdateMarketProducts(PDMarketProductItem[] marketProducts)
    {
        // A listing with status 2 turns on the notice mark on the first toggle. The loop stops at
        // the first match, and an empty array turns the mark off.
        bool apprSent = false;

        for (int i = 0; i < marketProducts.Length; i++)
        {
            if (marketProducts[i].status == 2)
            {
                apprSent = true;
                break;
            }
        }

        m_trnfBg.Find("Toggles/Toggle1/ContentsNoticeMark").gameObject.SetActive(apprSent);

        // m_nProductCount changes only while the selling display exists. Otherwise
        // SendAddMarketProduct keeps the last count it saw.
        if (m_trnfDisplay[1] != null)
        {
            UpdateSellingProduct(marketProducts);
            m_nProductCount = marketProducts.Length;
        }
    }
    #endregion

    #region 판매 상품 - 단일 상품 보기
    void SendMarketProduct()
    {
        SendMarketProductEvent.Invoke(m_sSellingProductNumber);
    }

    /// <summary>
    /// 거래소 - 단일 상품 보기
    /// </summary>
    /// <param name="marketProduct">marketProduct</param>
    public void UpdateMarketProduct(PDMarketProductItem marketProduct)
    {
        // Stored here so that SendCancelMarketProduct later knows which inventory must have room.
        m_nSellingProductType = marketProduct.type;
        // Codes 1, 2 and Pet open the product popup, and code 3 opens the gold popup with the
        // unowned gold and the price. Any other code opens nothing.
        switch (marketProduct.type)
        {
            case 1:
            case 2:
            case (int)ProductType.Pet:
                OpenProductPopup(marketProduct);
                break;
            case 3:
                OpenGoldProductPopup(marketProduct.unOwnGold, marketProduct.price);
                break;
        }
    }
    #endregion

    #region 판매 상품 - 판매 상품 회수
    void SendCancelMarketProduct()
    {
        // Codes 1 and 2 need a free hero inventory slot, and Pet needs a free pet slot. Other
        // codes, including gold listings, are cancelled without a room check.
        if ((m_nSellingProductType == 1) || (m_nSellingProductType == 2))
        {
            var heroInventorySlotCount = Config.instance.SelectedPlayCharacter.InventoryList.Count;

            if (heroInventorySlotCount >= Config.instance.SelectedPlayCharacter.InventorySlotCount)
            {
                // 슬롯 개수 부족
                ToastingEvent.Invoke(Config.instance.Dic["A24_TXT_028"], 1, ToastPosition.Center);
                return;
            }
        }
        else if (m_nSellingProductType == (int)ProductType.Pet)
        {
            var petInventorySlotCount = Config.instance.SelectedPlayCharacter.PetInventorySlotList.Count;

            if (petInventorySlotCount >= Config.instance.GameConfig.PetInventorySlotCount)
            {
                // 슬롯 개수 부족
                ToastingEvent.Invoke(Config.instance.Dic["A24_TXT_028"], 1, ToastPosition.Center);
                return;
            }
        }

        // It uses m_sSellingProductNumber, the id whose details were last shown through
        // SendMarketProduct.
        SendCancelMarketProductEvent.Invoke(m_sSellingProductNumber);
    }

    /// <summary>
    /// 거래소 - 판매 상품 회수
    /// </summary>
    public void UpdateCancelMarketProduct()
    {
        // Withdrawn goods come back into the inventory, so the inventory is redrawn before the
        // list is requested again.
        UpdateInventory();

        //재화 갱신 및 판매 상품 팝업 갱신
        m_trnfDisplay[0].Find("ImageGoldBg/TextValue").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.Gold.ToString("#,###,##0");
        SendMarketProducts();
        ToastingEvent.Invoke(Config.instance.Dic["A24_TXT_054"], 1, ToastPosition.Center);
    }
    #endregion

    #region 판매 상품 - 판매 수익 수령
    void SendReceivedMarketProduct()
    {
        SendReceivedMarketProductEvent.Invoke(m_sSellingProductNumber);
    }

    /// <summary>
    /// 거래소 - 판매 수익 수령
    /// </summary>
    public void UpdateReceivedMarketProduct()
    {
        // Both labels are refreshed because the proceeds may be paid in gold or Dia.
        m_trnfDisplay[0].Find("ImageGoldBg/TextValue").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.Gold.ToString("#,###,##0");
        m_trnfDisplay[0].Find("ImageDiaBg/TextValue").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.Dia.ToString("#,###,##0");

        //재화 갱신 및 판매 상품 팝업 갱신
        SendMarketProducts();
        ToastingEvent.Invoke(Config.instance.Dic["A24_TXT_055"], 1, ToastPosition.Center);
    }
    #endregion

    #region 판매 상품 - 판매 로그 조회
    void SendMarketProductLogs()
    {
        SendMarketProductLogsEvent.Invoke();
    }

    /// <summary>
    /// 거래소 - 판매 로그 조회
    /// </summary>
    /// <param name="marketProductLogs">marketProductLogs</param>
    public void UpdateMarketProductLogs(PDMarketProductLogItem[] marketProductLogs)
    {
        UpdateProductLogs(marketProductLogs);
    }
    #endregion

    #region 판매 상품 - 인벤 정리
    void SendArrangeInventory()
    {
        // Nothing happens until the inventory has been created. Type 0 arranges the hero
        // inventory, passing 3 as nDv, and type 1 arranges the pet inventory; any other type does
        // nothing.
        if (!m_bCreateInventory) return;
        if (m_nSellingInventoryType == 0)
        {
            SendArrangeInventoryEvent.Invoke(3);
        } else if (m_nSellingInventoryType == 1)
        {
            // 펫
            SendArrangePetInventoryEvent.Invoke();
        }
    }

    /// <summary>
    /// 거래소 - 인벤 정리
    /// </summary>
    public void UpdateInventorySlotAll()
    {
        UpdateInventory();
    }
    #endregion

    #region 선택 판매 가방 아이템 제외 단계 가능 상품 조회

    /// <summary>
    /// Looks up the gear definition by GearId. If none is found, or the gear is ultimate, the text
    /// is cleared and the object's active state is left as it was.
    /// </summary>
    private void SetTierTextColor(Transform trText, HeroGear heroGear)
    {
        if (trText == null) return;

        var gear = Config.instance.GearList.Find(id => id.GearId == heroGear.GearId);
        if (gear == null || gear.IsUltimateGear)
        {
            trText.GetComponent<Text>().text = string.Empty;
            return;
        }

        Text text = trText.GetComponent<Text>();

        text.text = string.Format(Config.instance.Dic["A03_TXT_437"], heroGear.Tier);
        // White text with a dark outline. An Outline component is added on first use and then
        // reused.
        text.color = new Color32(255, 255, 255, 255);
        Outline outline = trText.GetComponent<Outline>();
        if (outline == null)
        {
            outline = trText.gameObject.AddComponent<Outline>();
            outline.effectColor = new Color32(44, 40, 37, 255);
            outline.effectDistance = new Vector2(1, -1);
            outline.useGraphicAlpha = true;
        }

        // Set again so that an Outline that already existed on the object gets the same look as a
        // newly added one.
        outline.effectColor = new Color32(44, 40, 37, 255);
        outline.effectDistance = new Vector2(1, -1);
        outline.useGraphicAlpha = true;

        trText.gameObject.SetActive(true);
    }

    /// <summary>
    /// Same as the HeroGear overload, but it takes the gear definition directly, so no list lookup
    /// is needed.
    /// </summary>
    private void SetTierTextColor(Transform trText, Gear gear)
    {
        if (trText == null) return;
        if (gear == null || gear.IsUltimateGear)
        {
            trText.GetComponent<Text>().text = string.Empty;
            return;
        }

        Text text = trText.GetComponent<Text>();

        text.text = string.Format(Config.instance.Dic["A03_TXT_437"], gear.Tier);
        text.color = new Color32(255, 255, 255, 255);
        Outline outline = trText.GetComponent<Outline>();
        if (outline == null)
        {
            outline = trText.gameObject.AddComponent<Outline>();
            outline.effectColor = new Color32(44, 40, 37, 255);
            outline.effectDistance = new Vector2(1, -1);
            outline.useGraphicAlpha = true;
        }

        outline.effectColor = new Color32(44, 40, 37, 255);
        outline.effectDistance = new Vector2(1, -1);
        outline.useGraphicAlpha = true;

        trText.gameObject.SetActive(true);
    }
    #endregion

    #region 장비 팝업 - n단계 우회
    /// <summary>
    /// Item (2) and gold (3) listings are shown from local data. Pet and every other code,
    /// including 0 and 1, ask for details, which come back through UpdatePetDetailMarketProduct or
    /// UpdateGearDetailMarketProduct.
    /// </summary>
    private void SendDetailMarketProduct()
    {
        if (m_marketProductDic[m_sPurchaseProductNumber].Type == 2)
        {
            //아이템 상세 정보 띄우기
            OpenItemPopup(Config.instance.ItemList.Find(item => item.ItemId == m_marketProductDic[m_sPurchaseProductNumber].ItemId), (int)m_marketProductDic[m_sPurchaseProductNumber].Count);

            //버튼 종류 변경
            HideAllButton(transform.Find("PopupInfo/ImageItemInfo"));
            // The buttons are reset first so that only the purchase button shows on the shared
            // item info panel.
            BringUpPurchaseButton(transform.Find("PopupInfo/ImageItemInfo"), ProductType.Item);
            SettingPriceSection(transform.Find("PopupInfo/ImageItemInfo/PriceSection/TextSellPrice"), m_marketProductDic[m_sPurchaseProductNumber].Payment, m_marketProductDic[m_sPurchaseProductNumber].Price);
        }
        else if (m_marketProductDic[m_sPurchaseProductNumber].Type == 3)
        {
            //골드 수량 팝업 띄우기
            OpenGoldItemPopup(m_marketProductDic[m_sPurchaseProductNumber].Count, m_marketProductDic[m_sPurchaseProductNumber].Price);

            //버튼 종류 변경
            HideAllButton(transform.Find("PopupInfo/ImageItemInfo"));
            // The gold popup gets no price section, because the price is already passed to
            // OpenGoldItemPopup.
            BringUpPurchaseButton(transform.Find("PopupInfo/ImageItemInfo"), ProductType.Gold);
        }
        else if (m_marketProductDic[m_sPurchaseProductNumber].Type == (int)ProductType.Pet)
        {
            SendPetDetailMarketProductEvent.Invoke(m_sPurchaseProductNumber);
        }
        else
        {
            // Gear detail requests use the purchase id; the reply is matched to the same
            // dictionary entry for the price.
            SendGearDetailMarketProductEvent.Invoke(m_sPurchaseProductNumber);
        }
    }

    /// <summary>
    /// 거래소 - 안감정품 장비의 상세 정보 요청 - 업데이트 팝업으로 정보 넘기기
    /// </summary>
    public void UpdateGearDetailMarketProduct(HeroGear heroGear)
    {
        // Identified gear gets the full equipment popup with a price. Unidentified gear gets the
        // undefined popup, where no price section is set.
        if (heroGear.Identified)
        {
            //팝업 장비 정보로 변경
            OpenGearPopup(heroGear);

            //버튼 종류 변경
            HideAllButton(transform.Find("PopupInfo/ImageEquipmentInfo"));
            BringUpPurchaseButton(transform.Find("PopupInfo/ImageEquipmentInfo"), ProductType.Gear);
            SettingPriceSection(transform.Find("PopupInfo/ImageEquipmentInfo/Sections/DisassembleSection/TextDisassemble"), m_marketProductDic[m_sPurchaseProductNumber].Payment, m_marketProductDic[m_sPurchaseProductNumber].Price);
        }
        else
        {
            //장비 미확인 정보로 변경
            OpenUndefinedPopup(heroGear);

            //버튼 미확인 장비용으로 변경
            HideAllButton(transform.Find("PopupUndefined/PopupBackground"));
            BringUpPurchaseButton(transform.Find("PopupUndefined/PopupBackground"), ProductType.Undefined);
        }
    }

    /// <summary>
    /// Shows the requested pet with a purchase button. The price comes from the listing stored
    /// under m_sPurchaseProductNumber, so that id must still be in the dictionary.
    /// </summary>
    public void UpdatePetDetailMarketProduct(HeroPet heroPet)
    {
        //팝업 펫 정보로 변경
        OpenPetInfoPopup(heroPet);

        //버튼 종류 변경
        HideAllButton(transform.Find("PopupPetInfo/BasicOption/Sections"));
        BringUpPurchaseButton(transform.Find("PopupPetInfo/BasicOption/Sections"), ProductType.Pet);
        SettingPriceSection(transform.Find("PopupPetInfo/BasicOption/Sections/PriceSection/TextPrice"), m_marketProductDic[m_sPurchaseProductNumber].Payment, m_marketProductDic[m_sPurchaseProductNumber].Price);
    }
    #endregion
}
