/*
 * Builds and refreshes the exchange shop's inventory grid, sell board rows and trade log rows from
 * the selected character's data and from server product lists. The inventory grid is 100 slot
 * objects, created a few per frame under five page children of 20 each and named "Slot" plus the
 * index. Click handlers recover the slot number from the clicked object's name and look it up
 * again in the character's lists. Sell board rows are created one per frame up to a fixed count,
 * filled from market product data, and reset to a waiting placeholder when unused. Log rows are
 * reused, hidden or created to match the number of log entries. Click handlers set shared fields
 * such as m_sSellingProductNumber, m_invenSlot and m_petInvenSlot before they send requests or
 * open popups.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ClientCommon;
using ClientCommon.PacketData;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public partial class PopupExchangeShopControl : MonoBehaviour
{
    /// <summary>
    /// Fills one reused sell-board row from a market product in three steps: the item area by
    /// product type, then the price area, then the status overlay. Rows are refilled on refresh, so
    /// most branches switch the shared child objects on or off explicitly rather than relying on
    /// prefab defaults.
    /// </summary>
    private void AssembleSellingProduct(Transform trnfProduct, PDMarketProductItem marketProduct)
    {
        // The row's name is set to the product id as text, so the row object itself carries which
        // product it shows.
        trnfProduct.name = marketProduct.productId.ToString();
        // type holds a SellingType value as an int; a type not matched here leaves the item area
        // as the previous fill left it.
        switch (marketProduct.type)
        {
            case (int)SellingType.Gear:
                trnfProduct.Find("ImageItemBg/ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + marketProduct.eq_GearId);
                trnfProduct.Find("ImageItemBg/ImageItem").gameObject.SetActive(true);
                // Identified gear shows its real grade frame and name. Unidentified gear takes the
                // else branch and shows a generic name with the dim and identified markers.
                if (marketProduct.identified == true)
                {
                    // The grade is zero-padded to two digits, so grade 3 loads "grd_03"; the same
                    // grade also picks the name color.
                    trnfProduct.Find("ImageItemBg/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + marketProduct.eq_GearGrade.ToString("D2"));
                    trnfProduct.Find("TextName").GetComponent<Text>().color = GetColor32FromGrade(marketProduct.eq_GearGrade);

                    if (marketProduct.blessed == true) //축복된 장비일 때
                    {
                        // The plus value is enchant and awakening summed: enchant 5 and awakening
                        // 2 show "+7", and a sum of 0 adds no suffix. Blessed gear also puts a
                        // dictionary label before the gear name.
                        if (marketProduct.eq_GearEnchantLevel + marketProduct.eq_GearAwakeningLevel > 0)
                        {
                            trnfProduct.Find("TextName").GetComponent<Text>().text = string.Format("{0} {1} +{2}", Config.instance.Dic["A24_TXT_050"], Config.instance.GearList.Find(gear => gear.GearId == marketProduct.eq_GearId).Name, marketProduct.eq_GearEnchantLevel + marketProduct.eq_GearAwakeningLevel);
                        }
                        else
                        {
                            trnfProduct.Find("TextName").GetComponent<Text>().text = string.Format("{0} {1}", Config.instance.Dic["A24_TXT_050"], Config.instance.GearList.Find(gear => gear.GearId == marketProduct.eq_GearId).Name);
                        }
                        // Only blessed gear shows the grade-matched effect overlay ("opt_" plus
                        // the padded grade); the non-blessed branch hides it.
                        trnfProduct.Find("ImageItemBg/ImageEffect").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "opt_" + marketProduct.eq_GearGrade.ToString("D2"));
                        trnfProduct.Find("ImageItemBg/ImageEffect").gameObject.SetActive(true);
                    }
                    else
                    {
                        if (marketProduct.eq_GearEnchantLevel + marketProduct.eq_GearAwakeningLevel > 0)
                        {
                            trnfProduct.Find("TextName").GetComponent<Text>().text = string.Format("{0} +{1}", Config.instance.GearList.Find(gear => gear.GearId == marketProduct.eq_GearId).Name, marketProduct.eq_GearEnchantLevel + marketProduct.eq_GearAwakeningLevel);
                        }
                        else
                        {
                            trnfProduct.Find("TextName").GetComponent<Text>().text = Config.instance.GearList.Find(gear => gear.GearId == marketProduct.eq_GearId).Name;
                        }
                        trnfProduct.Find("ImageItemBg/ImageEffect").gameObject.SetActive(false);
                    }
                    // The lock frame is shown when GetGearEquipable returns false for this gear id
                    // and the product's equipRequirementIgnored flag.
                    trnfProduct.Find("ImageItemBg/ImageLockFrame").gameObject.SetActive(!GetGearEquipable(marketProduct.eq_GearId, marketProduct.equipRequirementIgnored));
                    trnfProduct.Find("ImageItemBg/ImageDim").gameObject.SetActive(false);
                    trnfProduct.Find("ImageItemBg/ImageIdentified").gameObject.SetActive(false);
                    // The gear definition is looked up again by GearId and handed to
                    // SetTierTextColor for the count text.
                    SetTierTextColor(trnfProduct.Find("ImageItemBg/TextCount"), Config.instance.GearList.Find(gear => gear.GearId == marketProduct.eq_GearId));
                    trnfProduct.Find("ImageItemBg/TextLevel").gameObject.SetActive(false);
                }
                else
                {
                    // Unidentified gear always uses the grade-01 frame, yet its name color still
                    // follows the product's real grade.
                    trnfProduct.Find("ImageItemBg/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
                    // The dictionary entry is a format string whose {0} is filled with the gear
                    // name.
                    trnfProduct.Find("TextName").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_273"], Config.instance.GearList.Find(gear => gear.GearId == marketProduct.eq_GearId).Name);
                    trnfProduct.Find("TextName").GetComponent<Text>().color = GetColor32FromGrade(marketProduct.eq_GearGrade);
                    trnfProduct.Find("ImageItemBg/ImageDim").gameObject.SetActive(true);
                    trnfProduct.Find("ImageItemBg/ImageIdentified").gameObject.SetActive(true);
                    trnfProduct.Find("ImageItemBg/ImageEffect").gameObject.SetActive(false);
                    trnfProduct.Find("ImageItemBg/TextCount").gameObject.SetActive(false);
                    trnfProduct.Find("ImageItemBg/ImageLockFrame").gameObject.SetActive(false);
                    trnfProduct.Find("ImageItemBg/TextLevel").gameObject.SetActive(false);
                }
                break;

            case (int)SellingType.Item:
                // The item definition is fetched first because its grade and name are both needed
                // to draw the row.
                Item item = Config.instance.ItemList.Find(a => a.ItemId == marketProduct.cm_ItemId);
                if (item == null)
                {
                    Debug.Log("Item is null");
                    // Returning here also skips the price section and the status overlay, so those
                    // parts of the row keep whatever state they had before.
                    return;
                }
                trnfProduct.Find("ImageItemBg/ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + marketProduct.cm_ItemId);
                trnfProduct.Find("ImageItemBg/ImageItem").gameObject.SetActive(true);
                // The frame uses the item's own grade, but the name color below is fixed to grade
                // 1.
                trnfProduct.Find("ImageItemBg/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + item.Grade.ToString("D2"));
                trnfProduct.Find("ImageItemBg/TextCount").GetComponent<Text>().text = marketProduct.cm_Count.ToString();
                trnfProduct.Find("ImageItemBg/TextCount").gameObject.SetActive(true);
                trnfProduct.Find("TextName").GetComponent<Text>().text = item.Name;
                trnfProduct.Find("TextName").GetComponent<Text>().color = GetColor32FromGrade(1);
                trnfProduct.Find("ImageItemBg/ImageDim").gameObject.SetActive(false);
                trnfProduct.Find("ImageItemBg/ImageIdentified").gameObject.SetActive(false);
                trnfProduct.Find("ImageItemBg/ImageEffect").gameObject.SetActive(false);
                trnfProduct.Find("ImageItemBg/ImageLockFrame").gameObject.SetActive(false);
                trnfProduct.Find("ImageItemBg/TextLevel").gameObject.SetActive(false);
                break;

            case (int)SellingType.Gold:
                trnfProduct.Find("ImageItemBg/ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_25001");
                trnfProduct.Find("ImageItemBg/ImageItem").gameObject.SetActive(true);
                trnfProduct.Find("ImageItemBg/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
                // The gold amount goes into the name through a dictionary format. "#,###,##0"
                // groups thousands, so 1234567 shows "1,234,567" and 0 shows "0".
                trnfProduct.Find("TextName").GetComponent<Text>().text = string.Format(Config.instance.Dic["A24_TXT_048"], marketProduct.unOwnGold.ToString("#,###,##0"));
                trnfProduct.Find("TextName").GetComponent<Text>().color = GetColor32FromGrade(1);
                trnfProduct.Find("ImageItemBg/ImageDim").gameObject.SetActive(false);
                trnfProduct.Find("ImageItemBg/ImageIdentified").gameObject.SetActive(false);
                trnfProduct.Find("ImageItemBg/ImageEffect").gameObject.SetActive(false);
                trnfProduct.Find("ImageItemBg/TextCount").gameObject.SetActive(false);
                trnfProduct.Find("ImageItemBg/ImageLockFrame").gameObject.SetActive(false);
                trnfProduct.Find("ImageItemBg/TextLevel").gameObject.SetActive(false);
                break;

            case (int)SellingType.Pet:
                Pet pet = Config.instance.PetList.Find(petItem => petItem.PetId == marketProduct.petId);
                trnfProduct.Find("ImageItemBg/ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_pet", "img_pet_" + marketProduct.petId);
                trnfProduct.Find("ImageItemBg/ImageItem").gameObject.SetActive(true);
                // petGrade is offset by one for both the frame and the name color: petGrade 0 uses
                // "grd_01" and color grade 1, and petGrade 2 uses "grd_03".
                trnfProduct.Find("ImageItemBg/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + (marketProduct.petGrade + 1).ToString("D2"));
                trnfProduct.Find("ImageItemBg/TextLevel").GetComponent<Text>().text = string.Format(Config.instance.Dic["A31_TXT_014"], marketProduct.petLevel);
                trnfProduct.Find("ImageItemBg/TextLevel").gameObject.SetActive(true);
                // The lock is shown when the pet needs a higher level than the selected
                // character's TotalLevel: a requirement of 30 against 25 locks, while 25 against
                // 25 does not.
                trnfProduct.Find("ImageItemBg/ImageLockFrame").gameObject.SetActive(pet.RequiredHeroLevel > Config.instance.SelectedPlayCharacter.TotalLevel);
                trnfProduct.Find("TextName").GetComponent<Text>().text = pet.Name;
                trnfProduct.Find("TextName").GetComponent<Text>().color = GetColor32FromGrade(marketProduct.petGrade + 1);
                trnfProduct.Find("ImageItemBg/ImageDim").gameObject.SetActive(false);
                trnfProduct.Find("ImageItemBg/ImageIdentified").gameObject.SetActive(false);
                trnfProduct.Find("ImageItemBg/ImageEffect").gameObject.SetActive(false);
                trnfProduct.Find("ImageItemBg/TextCount").gameObject.SetActive(false);
                break;
        }


        // Only Dia and Gold choose a currency icon; any other payment type leaves the icon sprite
        // unchanged.
        switch (marketProduct.paymentMoneyType)
        {
            case (int)PaymentMoneyType.Dia:
                trnfProduct.Find("ImagePriceBg/ImageWealth").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_exchangeshop", "ico_dia_01");
                break;

            case (int)PaymentMoneyType.Gold:
                trnfProduct.Find("ImagePriceBg/ImageWealth").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_exchangeshop", "ico_gold_01");
                break;
        }
        trnfProduct.Find("ImagePriceBg/TextTotal").GetComponent<Text>().text = marketProduct.price.ToString("#,###,##0");
        // The unit price uses the same thousands grouping and is inserted into a dictionary format
        // string.
        trnfProduct.Find("ImagePriceBg/TextTotal/TextEach").GetComponent<Text>().text = string.Format(Config.instance.Dic["A24_TXT_049"], marketProduct.unitPrice.ToString("#,###,##0"));
        // These four lines undo RollBackSellingProduct: the content parts are turned on and the
        // placeholder text is turned off.
        trnfProduct.Find("ImageItemBg").gameObject.SetActive(true);
        trnfProduct.Find("TextName").gameObject.SetActive(true);
        trnfProduct.Find("ImagePriceBg").gameObject.SetActive(true);
        trnfProduct.Find("TextWait").gameObject.SetActive(false);

        // Sold rows get a receive button, waiting rows show a waiting label, and any other status
        // hides the dim overlay. The waiting case leaves ImageDim as it was.
        switch (marketProduct.status)
        {
            case (int)SellingStatus.Sold:
                trnfProduct.Find("ImageDim").gameObject.SetActive(true);
                trnfProduct.Find("ImageDim/ButtonReceive/Text").GetComponent<Text>().text = Config.instance.Dic["A24_BTN_065"];

                // Listeners are cleared before one is added because the same row is filled again
                // on every refresh; without this, one click would fire one request per past fill.
                trnfProduct.Find("ImageDim/ButtonReceive").GetComponent<Button>().onClick.RemoveAllListeners();
                trnfProduct.Find("ImageDim/ButtonReceive").GetComponent<Button>().onClick.AddListener(() =>
                {
                    // The lambda captures this product's id, so the receive request targets this
                    // row's product. The id is written to the shared field just before
                    // SendReceivedMarketProduct is called.
                    m_sSellingProductNumber = marketProduct.productId.ToString();
                    SendReceivedMarketProduct();
                });
                break;

            case (int)SellingStatus.Wating:
                trnfProduct.Find("TextWaiting").GetComponent<Text>().text = Config.instance.Dic["A24_TXT_063"];
                trnfProduct.Find("TextWaiting").gameObject.SetActive(true);
                break;

            default:
                trnfProduct.Find("ImageDim").gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Turns a row into an empty placeholder: content is hidden, TextWait is shown, and the row's
    /// own click listeners are removed so tapping it does nothing.
    /// </summary>
    private void RollBackSellingProduct(Transform trnfProduct)
    {
        trnfProduct.Find("ImageItemBg").gameObject.SetActive(false);
        trnfProduct.Find("TextName").gameObject.SetActive(false);
        trnfProduct.Find("ImagePriceBg").gameObject.SetActive(false);
        trnfProduct.Find("ImageDim").gameObject.SetActive(false);
        trnfProduct.Find("TextWaiting").gameObject.SetActive(false);
        trnfProduct.Find("TextWait").gameObject.SetActive(true);

        trnfProduct.GetComponent<Button>().onClick.RemoveAllListeners();
    }

    /// <summary>
    /// Creates one inventory slot under a page. SetParent keeps the world transform by default, so
    /// position, offsets, scale and rotation are reset afterward. SearchInventoryIndex parses the
    /// "Slot" plus index name, so renaming breaks slot clicks.
    /// </summary>
    private RectTransform CreateInvenSlot(Transform trnfParent, int nIndex)
    {
        GameObject newInvenSlot = Instantiate(m_objInventorySlot);
        RectTransform rectInvenSlot = newInvenSlot.GetComponent<RectTransform>();
        rectInvenSlot.SetParent(trnfParent);
        rectInvenSlot.name = "Slot" + nIndex;
        rectInvenSlot.anchoredPosition3D = Vector3.zero;
        rectInvenSlot.offsetMin = Vector2.zero;
        rectInvenSlot.offsetMax = Vector2.zero;
        rectInvenSlot.localScale = Vector3.one;
        rectInvenSlot.localRotation = Quaternion.Euler(Vector3.zero);
        return rectInvenSlot;
    }

    /// <summary>
    /// Uses the same setup as CreateInvenSlot for a sell-board row. Every row starts named
    /// "SellingProduct" until AssembleSellingProduct renames filled rows to their product id.
    /// </summary>
    private Transform CreateSellingProduct(Transform trnfParent)
    {
        GameObject newSellingProduct = Instantiate(m_objSellingProduct);
        RectTransform rectSellingProduct = newSellingProduct.GetComponent<RectTransform>();
        rectSellingProduct.SetParent(trnfParent);
        rectSellingProduct.name = "SellingProduct";
        rectSellingProduct.anchoredPosition3D = Vector3.zero;
        rectSellingProduct.offsetMin = Vector2.zero;
        rectSellingProduct.offsetMax = Vector2.zero;
        rectSellingProduct.localScale = Vector3.one;
        rectSellingProduct.localRotation = Quaternion.Euler(Vector3.zero);
        return rectSellingProduct.transform; 
    }

    /// <summary>
    /// Coroutine that builds the 100 inventory slots once. Slot i goes under page child i / 20
    /// (slot 47 goes to page 2). A frame is yielded after every fifth slot (i = 4, 9, ...), which
    /// spreads the work over 20 frames.
    /// </summary>
    private IEnumerator CreateInventory()
    {
        Transform trnfInventory = m_trnfDisplay[(int)Display.Inventory].Find("Inventory/Viewport/Content");
        List<InventorySlot> invenSlotList = Config.instance.SelectedPlayCharacter.InventoryList;
        int nOpenSlotCount = Config.instance.SelectedPlayCharacter.InventorySlotCount;

        for (int i = 0; i < 100; i++)
        {
            RectTransform trnfSlot = CreateInvenSlot(trnfInventory.GetChild(i / 20), i);
            if (i % 5 == 4) yield return null;
        }
        // The flag is raised only after all 100 slots exist.
        m_bCreateInventory = true;

        // SwitchDropdown flips the dropdown viewport's visibility, and then the first toggle in
        // the dropdown is switched on.
        SwitchDropdown();
        m_trnfDisplay[(int)Display.Inventory].Find("Inventory/ImageTopBg/Dropdown/Viewport/Content").GetChild(0).GetComponent<Toggle>().isOn = true;
    }

    /// <summary>
    /// Coroutine that creates k_nSellingProductMaxCount rows, one per frame. Rows below
    /// marketProducts.Length are filled in order and the rest become placeholders; products past
    /// the max count are not shown. GetChild(i) is the row just created only if Content starts
    /// empty.
    /// </summary>
    private IEnumerator CreateSellBoard(PDMarketProductItem[] marketProducts)
    {
        Transform trnfParent = m_trnfDisplay[(int)Display.Inventory].Find("SellBoard/Viewport/Content");

        for (int i = 0; i < k_nSellingProductMaxCount; i++)
        {
            Transform sellingProduct = CreateSellingProduct(trnfParent);
            if(i < marketProducts.Length)
            {
                AssembleSellingProduct(sellingProduct, marketProducts[i]);
                // The handler captures neither i nor the product. It resolves the product number
                // through SearchProductNumber at click time and then sends the market product
                // request.
                trnfParent.GetChild(i).GetComponent<Button>().onClick.RemoveAllListeners();
                trnfParent.GetChild(i).GetComponent<Button>().onClick.AddListener(() =>
                {
                    m_sSellingProductNumber = SearchProductNumber();
                    SendMarketProduct();
                    PlaySound.Invoke("BTN");
                });
            }
            else
            {
                RollBackSellingProduct(sellingProduct);
            }

            // Every row, filled or not, gets the placeholder label text, so a filled row that is
            // later rolled back already has it.
            sellingProduct.Find("TextWait").GetComponent<Text>().text = Config.instance.Dic["A24_TXT_014"];
            yield return null;
        }
        // After the last row, the completion flag is raised and the stored coroutine handle is
        // cleared.
        m_bCreateSellBoard = true;
        m_coroutineSelling = null;
    }

    /// <summary>
    /// Refreshes the 100 prebuilt slots for the inventory type in m_nSellingInventoryType. Slots
    /// are reached by GetChild, so CreateInventory must have finished first.
    /// </summary>
    private void UpdateInventory()
    {
        Transform trnfInventory = m_trnfDisplay[(int)Display.Inventory].Find("Inventory/Viewport/Content");
        RectTransform rectSlot;

        // Hero mode uses all five pages and their toggles; pet mode hides pages 4 and 5 and
        // toggles 3 and 4.
        if (m_nSellingInventoryType == (int)InventoryType.Hero)
        {
            List<InventorySlot> invenSlotList = Config.instance.SelectedPlayCharacter.InventoryList;
            int nInventorySlotCount = Config.instance.SelectedPlayCharacter.InventorySlotCount;

            m_trnfDisplay[(int)Display.Inventory].Find("Inventory/Toggles/Toggle3").gameObject.SetActive(true);
            m_trnfDisplay[(int)Display.Inventory].Find("Inventory/Toggles/Toggle4").gameObject.SetActive(true);
            trnfInventory.Find("Page4").gameObject.SetActive(true);
            trnfInventory.Find("Page5").gameObject.SetActive(true);

            // Slot i sits at page i / 20, child i % 20, the same mapping CreateInventory used, so
            // the object there is named "Slot" plus i. For example, slot 47 is page 2, child 7.
            for (int i = 0; i < nInventorySlotCount; i++)
            {
                rectSlot = trnfInventory.GetChild(i / 20).GetChild(i % 20).GetComponent<RectTransform>();
                // The list holds only occupied slots, matched by SlotNo; when no entry matches,
                // the slot stays empty after the rollback.
                InventorySlot invenSlot = invenSlotList.Find(slot => slot.SlotNo == i);

                // Every slot is cleared and reset before it is filled, since the same objects
                // serve both inventory types.
                rectSlot.GetComponent<Button>().onClick.RemoveAllListeners();
                RollBackInventorySlot(rectSlot);

                if(invenSlot != null)
                {
                    switch (invenSlot.SlotItemType)
                    {
                        case (int)InventoryType.Gear:
                            AssembleGear((HeroGear)invenSlot.SlotItem, rectSlot);
                            // Owned gear is dimmed and gets no click handler, so tapping it opens
                            // nothing.
                            if (((HeroGear)invenSlot.SlotItem).Owned)
                            {
                                rectSlot.Find("ImageDim").gameObject.SetActive(true);
                            }
                            else
                            {
                                rectSlot.GetComponent<Button>().onClick.AddListener(() =>
                                {
                                    // The handler ignores the loop's slot. It rereads the index
                                    // from the clicked object's name, looks the slot up again, and
                                    // stores it in the shared field m_invenSlot.
                                    int nInvenIndex = SearchInventoryIndex();
                                    m_invenSlot = invenSlotList.Find(slot => slot.SlotNo == nInvenIndex);

                                    // Identified gear opens the full gear popup with a register
                                    // button and a disassemble price in magic powder. Unidentified
                                    // gear opens the undefined popup with only the register button
                                    // and no price.
                                    if (((HeroGear)m_invenSlot.SlotItem).Identified)
                                    {
                                        OpenGearPopup((HeroGear)m_invenSlot.SlotItem);
                                        HideAllButton(transform.Find("PopupInfo/ImageEquipmentInfo"));
                                        BringUpInfoRegisterButton(transform.Find("PopupInfo/ImageEquipmentInfo"), ProductType.Gear);
                                        SettingPriceSection(transform.Find("PopupInfo/ImageEquipmentInfo/Sections/DisassembleSection/TextDisassemble"), (int)PaymentMoneyType.MagicPowder, ((HeroGear)m_invenSlot.SlotItem).MagicPowderCount);
                                    }
                                    else
                                    {
                                        OpenUndefinedPopup((HeroGear)m_invenSlot.SlotItem);
                                        HideAllButton(transform.Find("PopupUndefined/PopupBackground"));
                                        BringUpInfoRegisterButton(transform.Find("PopupUndefined/PopupBackground"), ProductType.Undefined);
                                    }

                                    PlaySound.Invoke("BTN");
                                });
                            }
                            break;

                        case (int)InventoryType.Item:
                            AssembleItem((HeroItem)invenSlot.SlotItem, rectSlot, invenSlot.Count);

                            if (((HeroItem)invenSlot.SlotItem).Owned)
                            {
                                rectSlot.Find("ImageDim").gameObject.SetActive(true);
                            }
                            else
                            {
                                rectSlot.GetComponent<Button>().onClick.AddListener(() =>
                                {
                                    int nInvenIndex = SearchInventoryIndex();
                                    m_invenSlot = invenSlotList.Find(slot => slot.SlotNo == nInvenIndex);

                                    // Items open the item popup with the stack count, and the
                                    // item's SellingPrice is shown as a gold price.
                                    OpenItemPopup(((HeroItem)m_invenSlot.SlotItem).Item, m_invenSlot.Count);
                                    HideAllButton(transform.Find("PopupInfo/ImageItemInfo"));
                                    BringUpInfoRegisterButton(transform.Find("PopupInfo/ImageItemInfo"), ProductType.Item);
                                    SettingPriceSection(transform.Find("PopupInfo/ImageItemInfo/PriceSection/TextSellPrice"), (int)PaymentMoneyType.Gold, ((HeroItem)m_invenSlot.SlotItem).Item.SellingPrice);

                                    PlaySound.Invoke("BTN");
                                });
                            }
                            break;
                    }
                }
            }

            // Slots from the open count up to 99 are only marked locked: with 60 open slots,
            // indices 60 to 99 show the lock.
            for (int i = nInventorySlotCount; i < 100; i++)
            {
                rectSlot = trnfInventory.GetChild(i / 20).GetChild(i % 20).GetComponent<RectTransform>();
                rectSlot.Find("ImageLock").gameObject.SetActive(true);
            }
        }
        else if (m_nSellingInventoryType == (int)InventoryType.Pet)
        {
            Debug.Log("PetInventoryPetInventoryPetInventoryPetInventoryPetInventory");
            // In pet mode the number of slots comes from the game config rather than from the
            // character.
            List<PetInventorySlot> petInventorySlotList = Config.instance.SelectedPlayCharacter.PetInventorySlotList;

            m_trnfDisplay[(int)Display.Inventory].Find("Inventory/Toggles/Toggle3").gameObject.SetActive(false);
            m_trnfDisplay[(int)Display.Inventory].Find("Inventory/Toggles/Toggle4").gameObject.SetActive(false);
            trnfInventory.Find("Page4").gameObject.SetActive(false);
            trnfInventory.Find("Page5").gameObject.SetActive(false);

            // Pet slots use the same page and child mapping. Only indices below
            // PetInventorySlotCount are reset or filled, so other slots are left as they were.
            for (int i = 0; i < Config.instance.GameConfig.PetInventorySlotCount; i++)
            {
                PetInventorySlot petInvenSlot = petInventorySlotList.Find(match => match.SlotNo == i);

                rectSlot = trnfInventory.GetChild(i / 20).GetChild(i % 20).GetComponent<RectTransform>();
                rectSlot.GetComponent<Button>().onClick.RemoveAllListeners();
                RollBackInventorySlot(rectSlot);

                if(petInvenSlot != null)
                {
                    AssemblePet(petInvenSlot.HeroPet, rectSlot);

                    if (petInvenSlot.HeroPet.Owned)
                    {
                        rectSlot.Find("ImageDim").gameObject.SetActive(true);
                    }
                    else
                    {
                        // This handler uses the same name-based lookup and stores the result in
                        // m_petInvenSlot. It opens the pet popup with a register button and shows
                        // the level's DisassembleHeart as a Heart price.
                        rectSlot.GetComponent<Button>().onClick.AddListener(() =>
                        {
                            int nInvenIndex = SearchInventoryIndex();
                            m_petInvenSlot = petInventorySlotList.Find(slot => slot.SlotNo == nInvenIndex);

                            OpenPetInfoPopup(m_petInvenSlot.HeroPet);
                            HideAllButton(transform.Find("PopupPetInfo/BasicOption/Sections"));
                            BringUpInfoRegisterButton(transform.Find("PopupPetInfo/BasicOption/Sections"), ProductType.Pet);
                            SettingPriceSection(transform.Find("PopupPetInfo/BasicOption/Sections/PriceSection/TextPrice"), (int)PaymentMoneyType.Heart, m_petInvenSlot.HeroPet.PetLevel.DisassembleHeart);

                            PlaySound.Invoke("BTN");
                        });
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reads the slot number back from the selected UI object's name, so "Slot47" becomes 47.
    /// int.Parse throws if the selected object's name is not "Slot" followed by digits.
    /// </summary>
    private int SearchInventoryIndex()
    {
        int nInvenIndex = int.Parse(EventSystem.current.currentSelectedGameObject.name.Replace("Slot", string.Empty));
        return nInvenIndex;
    }

    /// <summary>
    /// Each call flips the dropdown viewport's visibility, so two calls restore the original state.
    /// </summary>
    private void SwitchDropdown()
    {
        Transform trnfToggle = m_trnfDisplay[(int)Display.Inventory].Find("Inventory/ImageTopBg/Dropdown");
        bool bCheck = trnfToggle.Find("Viewport").gameObject.activeSelf;
        trnfToggle.Find("Viewport").gameObject.SetActive(!bCheck);
    }

    /// <summary>
    /// Loads the log row prefab, writes the column header labels, and then requests the logs.
    /// UpdateProductLogs builds new rows from m_objProductLog, so the prefab is assigned before the
    /// request is sent.
    /// </summary>
    private void InitExchangeReport()
    {
        m_objProductLog = Config.instance.LoadBundleAsset<GameObject>("gui_exchangeshop", "ExchangeLog");
        Transform trnfMiddleTag = m_trnfDisplay[(int)Display.Report].Find("ImageTagBg");
        trnfMiddleTag.Find("TextItem").GetComponent<Text>().text = Config.instance.Dic["A24_TXT_029"];
        trnfMiddleTag.Find("TextName").GetComponent<Text>().text = Config.instance.Dic["A24_TXT_030"];
        trnfMiddleTag.Find("TextBuyer").GetComponent<Text>().text = Config.instance.Dic["A24_TXT_031"];
        trnfMiddleTag.Find("TextDate").GetComponent<Text>().text = Config.instance.Dic["A24_TXT_032"];
        trnfMiddleTag.Find("TextPrice").GetComponent<Text>().text = Config.instance.Dic["A24_TXT_033"];

        SendMarketProductLogs();
    }

    /// <summary>
    /// Matches the log list to a pool of row objects under Content: existing rows are refilled and
    /// shown, surplus rows are hidden, and missing rows are created. With 3 rows and 5 logs, rows 0
    /// to 2 are refilled and 2 are created; with 5 rows and 2 logs, rows 2 to 4 are hidden.
    /// </summary>
    private void UpdateProductLogs(PDMarketProductLogItem[] marketProductLogs)
    {
        Debug.Log(marketProductLogs.Length);
        Transform trnfContent = m_trnfDisplay[(int)Display.Report].Find("ScrollView/Viewport/Content");
        RectTransform rect;

        // Surplus rows are hidden first so entries from a longer previous list do not stay
        // visible.
        if (marketProductLogs.Length < trnfContent.childCount)
        {
            for (int i = marketProductLogs.Length; i < trnfContent.childCount; i++)
            {
                trnfContent.GetChild(i).gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < marketProductLogs.Length; i++)
        {
            if (i < trnfContent.childCount)
            {
                AssembleProductLog(trnfContent.GetChild(i), marketProductLogs[i]);
                trnfContent.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                // A missing row is created from the prefab under Content and then filled.
                rect = CreateObject(m_objProductLog, trnfContent);
                AssembleProductLog(rect, marketProductLogs[i]);
            }
        }
    }
}
