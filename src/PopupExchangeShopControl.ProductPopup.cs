/*
 * Shows a read-only detail popup for a market listing and builds, opens and updates the popup used
 * to sell gold. OpenProductPopup fills one shared popup hierarchy according to the listing's type
 * (1, 2 or 4) and its payment currency (1 or 2), then locks every input so that only closing is
 * possible. The gold-sell popup is instantiated from an asset bundle on its first open, gets its
 * fixed labels once, and on every open has its values reset and its click handlers rebound. Both
 * popups are found by path under this component's transform. The quantity, price, currency, limit
 * and product-type fields are shared with the quantity and price handlers below, so whichever
 * popup opened last decides what those handlers act on.
 */
using UnityEngine;
using UnityEngine.UI;
using ClientCommon;
using ClientCommon.PacketData;

public partial class PopupExchangeShopControl : MonoBehaviour
{
    /// <summary>
    /// Saved anchored positions of the diamond and gold toggles; each call to OpenProductPopup
    /// writes them back before laying out the currency section, which undoes any centering done on
    /// the previous open.
    /// </summary>
    private Vector3 m_vToggleDiaOrigin;
    private Vector3 m_vToggleGoldOrigin;
    /// <summary>
    /// Fills the product popup from one listing and activates it. On the first call the popup is
    /// created and its labels are set, because the Find below needs the PopupProduct hierarchy to
    /// exist. Each section is rewritten in full on every call so that nothing left over from the
    /// previous listing stays visible.
    /// </summary>
    private void OpenProductPopup(PDMarketProductItem marketProduct)
    {
        Debug.Log("OpenProductPopup");
        if(!m_bCreateProductPopup)
        {
            CreateProductPopup();
            InitProductString();
        }            
        // The panel that holds the content; its parent is the object that is activated and
        // deactivated to show or hide the popup.
        Transform productPopup = base.transform.Find ("PopupProduct/PopupBackground");
        productPopup.Find ("TextTitle").GetComponent<Text>().text = Config.instance.Dic["A24_TXT_027"];        
        // Type 1 is shown as gear, 2 as an item and 4 as a pet. Any other value matches no case,
        // so the item section keeps whatever the previous open left in it.
        switch(marketProduct.type)
        {
            case 1:
                // Gear icons are named "eqmt_" followed by the gear id, loaded from the
                // gui_equipments bundle.
                productPopup.Find ("ItemSection/Item/ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + marketProduct.eq_GearId);
                productPopup.Find ("ItemSection/Item/ImageItem").gameObject.SetActive(true);
                // Identified gear shows its real grade frame, its name colour and its lock state.
                // Unidentified gear falls to the else branch, which shows a generic grade-1 look.
                if(marketProduct.identified) // 감정품
                {
                    // 등급 별 테두리, 효과
                    productPopup.Find ("ItemSection/Item/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + marketProduct.eq_GearGrade.ToString("D2"));
                    if(marketProduct.blessed)
                    {
                        // The effect sprite name uses the two-digit grade; for example, grade 5
                        // gives "opt_05", which matches the "grd_05" frame above.
                        productPopup.Find ("ItemSection/Item/ImageEffect").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "opt_" + marketProduct.eq_GearGrade.ToString("D2"));
                        productPopup.Find ("ItemSection/Item/ImageEffect").gameObject.SetActive(true);
                    }
                    else
                    {
                        productPopup.Find ("ItemSection/Item/ImageEffect").gameObject.SetActive(false);
                    }
                    productPopup.Find ("ItemSection/Item/ImageIdentified").gameObject.SetActive(false);
                    productPopup.Find ("ItemSection/Item/ImageDim").gameObject.SetActive(false);
                    // The name colour follows the gear grade, while the job and level labels below
                    // use fixed colour indices instead.
                    productPopup.Find ("ItemSection/TextName").GetComponent<Text>().color = GetColor32FromGrade(marketProduct.eq_GearGrade);
                    
                    if(marketProduct.blessed)
                    {
                        // Blessed gear gets the A24_TXT_050 prefix and a space in front of the
                        // catalogue name.
                        productPopup.Find ("ItemSection/TextName").GetComponent<Text>().text = Config.instance.Dic["A24_TXT_050"] + " " + Config.instance.GearList.Find(gear => gear.GearId == marketProduct.eq_GearId).Name;
                    }
                    else
                    {
                        productPopup.Find ("ItemSection/TextName").GetComponent<Text>().text = Config.instance.GearList.Find(gear => gear.GearId == marketProduct.eq_GearId).Name;
                    }                        
                    
                    // The lock frame is visible exactly when GetGearEquipable returns false for
                    // this gear, with the listing's equipRequirementIgnored flag passed through.
                    productPopup.Find ("ItemSection/Item/ImageLockFrame").gameObject.SetActive(!GetGearEquipable(marketProduct.eq_GearId, marketProduct.equipRequirementIgnored));
                    // TextCount is styled from the catalogue gear entry here; the unidentified
                    // branch hides it instead.
                    SetTierTextColor(productPopup.Find ("ItemSection/Item/TextCount"), Config.instance.GearList.Find(gear => gear.GearId == marketProduct.eq_GearId));
                }
                else // 미감정품
                {
                    // Unidentified gear: no effect and no lock, the grade-01 frame, the identified
                    // and dim overlays switched on, and the name colour of grade 1 whatever the
                    // real grade is.
                    productPopup.Find ("ItemSection/Item/ImageEffect").gameObject.SetActive(false);
                    productPopup.Find ("ItemSection/Item/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
                    productPopup.Find ("ItemSection/Item/ImageLockFrame").gameObject.SetActive(false);
                    productPopup.Find ("ItemSection/Item/ImageIdentified").gameObject.SetActive(true);
                    productPopup.Find ("ItemSection/Item/ImageDim").gameObject.SetActive(true);
                    productPopup.Find ("ItemSection/TextName").GetComponent<Text>().color = GetColor32FromGrade(1);
                    // The catalogue name is placed into the A03_TXT_273 format string, so the real
                    // grade and blessing are not revealed.
                    productPopup.Find ("ItemSection/TextName").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_273"], Config.instance.GearList.Find(gear => gear.GearId == marketProduct.eq_GearId).Name);
                    productPopup.Find ("ItemSection/Item/TextCount").gameObject.SetActive(false);
                }
                
                // Both gear branches hide the level badge; only the pet case shows it.
                productPopup.Find ("ItemSection/Item/TextLevel").gameObject.SetActive(false);
                
                // 착용기준
                if(Config.instance.GearList.Find(gear => gear.GearId == marketProduct.eq_GearId).CharacterId == Config.instance.SelectedPlayCharacter.CharacterId || 
                    Config.instance.GearList.Find(gear => gear.GearId == marketProduct.eq_GearId).CharacterId == Config.instance.SelectedPlayCharacter.ParentHeroId )
                {
                    // The gear's CharacterId equals the selected character's own id or its
                    // ParentHeroId, so the job text gets colour 1.
                    productPopup.Find ("ItemSection/TextJob").GetComponent<Text>().color = GetColor32(1);
                    productPopup.Find ("ItemSection/TextJob/Text").GetComponent<Text>().color = GetColor32(1);
                }
                else if(Config.instance.GearList.Find(gear => gear.GearId == marketProduct.eq_GearId).CharacterId == 0)
                {
                    // CharacterId 0 is treated like a match and also gets colour 1.
                    productPopup.Find ("ItemSection/TextJob").GetComponent<Text>().color = GetColor32(1);
                    productPopup.Find ("ItemSection/TextJob/Text").GetComponent<Text>().color = GetColor32(1);
                }
                else
                {
                    // Any other CharacterId belongs to another class, so colour 8 is used.
                    productPopup.Find ("ItemSection/TextJob").GetComponent<Text>().color = GetColor32(8);
                    productPopup.Find ("ItemSection/TextJob/Text").GetComponent<Text>().color = GetColor32(8);                    
                }                
                // The job text always shows the gear's CharacterName; only its colour depends on
                // the checks above.
                productPopup.Find ("ItemSection/TextJob/Text").GetComponent<Text>().text = Config.instance.GearList.Find(gear => gear.GearId == marketProduct.eq_GearId).CharacterName;
                // 착용조건
                if(Config.instance.GearList.Find(gear => gear.GearId == marketProduct.eq_GearId).RequiredHeroLevel > Config.instance.SelectedPlayCharacter.TotalLevel)
                {
                    // The requirement is strictly greater than TotalLevel here. For example,
                    // required 30 against total 30 takes the else branch and gets colour 1.
                    productPopup.Find ("ItemSection/TextLvl").GetComponent<Text>().color = GetColor32(8);
                    productPopup.Find ("ItemSection/TextLvl/Text").GetComponent<Text>().color = GetColor32(8);
                }
                else
                {
                    productPopup.Find ("ItemSection/TextLvl").GetComponent<Text>().color = GetColor32(1);
                    productPopup.Find ("ItemSection/TextLvl/Text").GetComponent<Text>().color = GetColor32(1);
                }
                // The A24_TXT_019 format receives the required level as its argument.
                productPopup.Find ("ItemSection/TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A24_TXT_019"], Config.instance.GearList.Find(gear => gear.GearId == marketProduct.eq_GearId).RequiredHeroLevel);
                // 수량                
                productPopup.Find ("QuantitySection/ButtonValue/TextQuantity").GetComponent<Text>().text = "1";
                break;
            case 2:
                
                // The consumable entry is looked up by cm_ItemId; its Grade picks the frame and
                // its CsRequiredHeroLevel drives the level check.
                Item item = Config.instance.ItemList.Find(a => a.ItemId == marketProduct.cm_ItemId);
                productPopup.Find ("ItemSection/Item/ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + marketProduct.cm_ItemId);
                productPopup.Find ("ItemSection/Item/ImageItem").gameObject.SetActive(true);
                // The frame follows the item grade, but the name colour below is fixed at grade 1.
                productPopup.Find ("ItemSection/Item/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + item.Grade.ToString("D2"));
                productPopup.Find ("ItemSection/Item/ImageEffect").gameObject.SetActive(false);
                productPopup.Find ("ItemSection/Item/ImageIdentified").gameObject.SetActive(false);
                productPopup.Find ("ItemSection/Item/ImageDim").gameObject.SetActive(false);
                productPopup.Find ("ItemSection/Item/ImageLockFrame").gameObject.SetActive(false);
                productPopup.Find ("ItemSection/Item/TextCount").gameObject.SetActive(false);
                productPopup.Find ("ItemSection/TextJob").GetComponent<Text>().color = GetColor32(1);
                productPopup.Find ("ItemSection/TextJob/Text").GetComponent<Text>().color = GetColor32(1);
                productPopup.Find ("ItemSection/TextName").GetComponent<Text>().color = GetColor32FromGrade(1);
                productPopup.Find ("ItemSection/TextName").GetComponent<Text>().text = item.Name;
                // Items and pets both show A03_TXT_213 as the job text, and the job text is always
                // colour 1 for items.
                productPopup.Find ("ItemSection/TextJob/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_213"];
                // This uses the same strict greater-than comparison as for gear.
                if(item.CsRequiredHeroLevel > Config.instance.SelectedPlayCharacter.TotalLevel)
                {
                    productPopup.Find ("ItemSection/TextLvl").GetComponent<Text>().color = GetColor32(8);
                    productPopup.Find ("ItemSection/TextLvl/Text").GetComponent<Text>().color = GetColor32(8);
                }
                else
                {
                    productPopup.Find ("ItemSection/TextLvl").GetComponent<Text>().color = GetColor32(1);
                    productPopup.Find ("ItemSection/TextLvl/Text").GetComponent<Text>().color = GetColor32(1);
                }
                productPopup.Find ("ItemSection/TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A24_TXT_019"], item.CsRequiredHeroLevel);
                // Unlike gear and pets, which always show "1", items show the listed stack size
                // cm_Count.
                productPopup.Find ("QuantitySection/ButtonValue/TextQuantity").GetComponent<Text>().text = marketProduct.cm_Count.ToString();
                break;
            case 4:
                // 탑승동물                        
                Pet pet = Config.instance.PetList.Find(p => p.PetId == marketProduct.petId);
                // Pet icons come from the gui_pet bundle, named "img_pet_" followed by the pet id.
                productPopup.Find ("ItemSection/Item/ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_pet", "img_pet_" + marketProduct.petId);
                productPopup.Find ("ItemSection/Item/ImageItem").gameObject.SetActive(true);
                // petGrade is offset by one for the frame: petGrade 0 gives "grd_01" and petGrade
                // 2 gives "grd_03". The coloured name below uses the same +1.
                productPopup.Find ("ItemSection/Item/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + (marketProduct.petGrade+1).ToString("D2"));
                // The pet's lock frame uses the same strict level comparison as the level text
                // colour.
                productPopup.Find ("ItemSection/Item/ImageLockFrame").gameObject.SetActive((pet.RequiredHeroLevel > Config.instance.SelectedPlayCharacter.TotalLevel));
                productPopup.Find ("ItemSection/Item/ImageDim").gameObject.SetActive(false);
                productPopup.Find ("ItemSection/Item/ImageIdentified").gameObject.SetActive(false);
                productPopup.Find ("ItemSection/Item/ImageEffect").gameObject.SetActive(false);
                // Only pets show the level badge, which holds petLevel placed into A31_TXT_014.
                productPopup.Find ("ItemSection/Item/TextLevel").GetComponent<Text>().text = string.Format(Config.instance.Dic["A31_TXT_014"], marketProduct.petLevel);
                productPopup.Find ("ItemSection/Item/TextLevel").gameObject.SetActive(true);
                productPopup.Find ("ItemSection/Item/TextCount").gameObject.SetActive(false);
                productPopup.Find ("ItemSection/TextName").GetComponent<Text>().text = ColorUtility.CoverColorToStringByGrade(marketProduct.petGrade+1, pet.Name);
                productPopup.Find ("ItemSection/TextJob/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_213"];
                if(pet.RequiredHeroLevel > Config.instance.SelectedPlayCharacter.TotalLevel)
                {
                    productPopup.Find ("ItemSection/TextLvl").GetComponent<Text>().color = GetColor32(8);
                    productPopup.Find ("ItemSection/TextLvl/Text").GetComponent<Text>().color = GetColor32(8);
                }
                else
                {
                    productPopup.Find ("ItemSection/TextLvl").GetComponent<Text>().color = GetColor32(1);
                    productPopup.Find ("ItemSection/TextLvl/Text").GetComponent<Text>().color = GetColor32(1);
                }
                // The pet level requirement uses the A03_TXT_187 format rather than the
                // A24_TXT_019 format used for gear and items.
                productPopup.Find ("ItemSection/TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_187"], pet.RequiredHeroLevel.ToString());
                productPopup.Find ("QuantitySection/ButtonValue/TextQuantity").GetComponent<Text>().text = "1";
                break;
        }
        // The quantity is display-only: its button cannot be pressed, and the plus, minus and max
        // controls are hidden.
        productPopup.Find ("QuantitySection/ButtonValue").GetComponent<Button>().interactable = false;
        productPopup.Find ("QuantitySection/ButtonValue/ButtonPlus").gameObject.SetActive(false);
        productPopup.Find ("QuantitySection/ButtonValue/ButtonMinus").gameObject.SetActive(false);
        productPopup.Find ("QuantitySection/ButtonMax").gameObject.SetActive(false);
        // The quantity button's sounds are cleared with SoundClear, and the toggles and price
        // button get the same treatment further down.
        SoundClear(productPopup.Find("QuantitySection/ButtonValue"));
        RectTransform rectDiaOrigin = productPopup.Find ("WealthSection/ToggleDia").GetComponent<RectTransform>();
        RectTransform rectGoldOrigin = productPopup.Find ("WealthSection/ToggleGold").GetComponent<RectTransform>();
        // The saved origins are restored and both toggles are reactivated, undoing the
        // hide-and-center layout that an earlier open may have applied.
        rectDiaOrigin.anchoredPosition3D = m_vToggleDiaOrigin;
        rectGoldOrigin.anchoredPosition3D = m_vToggleGoldOrigin;
        rectDiaOrigin.gameObject.SetActive(true);
        rectGoldOrigin.gameObject.SetActive(true);
        // Payment type 1 is diamonds and 2 is gold. When it equals MoneyType, the other toggle is
        // hidden and this one is moved to x = 0 with y and z kept. Otherwise both toggles stay
        // visible and the other one is switched off.
        switch(marketProduct.paymentMoneyType)
        {
            case 1:
                if(MoneyType == 1)
                {
                    productPopup.Find ("WealthSection/ToggleGold").gameObject.SetActive(false);

                    RectTransform rectTransform_ToggleDia = productPopup.Find ("WealthSection/ToggleDia").GetComponent<RectTransform>();
                    rectTransform_ToggleDia.anchoredPosition3D = new Vector3(0f, rectTransform_ToggleDia.anchoredPosition3D.y, rectTransform_ToggleDia.anchoredPosition3D.z);                    
                }
                else
                {                    
                    productPopup.Find ("WealthSection/ToggleGold").GetComponent<Toggle>().isOn = false;                    
                }
                // The paying currency's toggle is switched on and the price icon is set to match
                // it. Any other payment type changes neither.
                productPopup.Find ("WealthSection/ToggleDia").GetComponent<Toggle>().isOn = true;
                productPopup.Find ("PriceSection/TextValue/Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_exchangeshop", "ico_dia_01");
                break;
            case 2:
                if(MoneyType == 2)
                {
                    productPopup.Find ("WealthSection/ToggleDia").gameObject.SetActive(false);

                    RectTransform rectTransform_ToggleGold = productPopup.Find ("WealthSection/ToggleGold").GetComponent<RectTransform>();
                    rectTransform_ToggleGold.anchoredPosition3D = new Vector3(0f, rectTransform_ToggleGold.anchoredPosition3D.y, rectTransform_ToggleGold.anchoredPosition3D.z);
                    
                }
                else
                {
                    productPopup.Find ("WealthSection/ToggleDia").GetComponent<Toggle>().isOn = false;
                }
                productPopup.Find ("WealthSection/ToggleGold").GetComponent<Toggle>().isOn = true;
                productPopup.Find ("PriceSection/TextValue/Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_exchangeshop", "ico_gold_01");
                break;
        }
        // Both toggles are locked so that the currency shown cannot be changed from this popup.
        productPopup.Find ("WealthSection/ToggleGold").GetComponent<Toggle>().interactable = false;
        productPopup.Find ("WealthSection/ToggleDia").GetComponent<Toggle>().interactable = false;        
        
        // "#,###,##0" adds group separators and keeps one digit for zero; for example, 1234567
        // becomes "1,234,567" and 0 becomes "0".
        productPopup.Find ("PriceSection/TextValue").GetComponent<Text>().text = marketProduct.price.ToString( "#,###,##0");
        productPopup.Find ("PriceSection/ButtonInput").gameObject.SetActive(false);
        SoundClear(productPopup.Find("WealthSection/ToggleGold"));
        SoundClear(productPopup.Find("WealthSection/ToggleDia"));
        SoundClear(productPopup.Find("PriceSection/ButtonInput"));
        // HideAllButton resets the button row, then BringUpCancelButton runs with ProductType.Item
        // for every listing type.
        HideAllButton(productPopup);
        BringUpCancelButton(productPopup, ProductType.Item);
        // RemoveAllListeners runs before AddListener so that repeated opens do not stack
        // CloseProductPopup handlers on the close button.
        productPopup.Find ("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        productPopup.Find ("ButtonClose").GetComponent<Button>().onClick.AddListener(CloseProductPopup);
        InsertSoundEvent(productPopup.Find("ButtonClose"), 1);                
        // The popup is made visible only after all its content has been written.
        productPopup.parent.gameObject.SetActive(true);        
    }    
    
    
    /// <summary>
    /// Only the parent object is deactivated, so the popup stays in the hierarchy and is reused by
    /// the next OpenProductPopup call.
    /// </summary>
    private void CloseProductPopup()
    {
        Transform productPopup = base.transform.Find ("PopupProduct/PopupBackground");
        productPopup.parent.gameObject.SetActive(false);
    }
    
    // 등록품목 수량 선택
    private void PlusQuantity()
    {
        // Selling inventory type 0 caps the quantity at m_invenSlot.Count; for example, with 3
        // slots a quantity of 3 stays 3. Type 1 caps it at 1, and any other type leaves the value
        // unchanged.
        if(m_nSellingInventoryType == 0)
        {
            if(m_nQuantity<m_invenSlot.Count)
            {
                m_nQuantity++;
                base.transform.Find ("PopupProduct/PopupBackground/QuantitySection/ButtonValue/TextQuantity").GetComponent<Text>().text = m_nQuantity.ToString();
            }
        }
        else if(m_nSellingInventoryType == 1)
        {
            if(m_nQuantity<1)
            {
                m_nQuantity++;
                base.transform.Find ("PopupProduct/PopupBackground/QuantitySection/ButtonValue/TextQuantity").GetComponent<Text>().text = m_nQuantity.ToString();
            }
        }
    }
    
    private void MinusQuantity()
    {
        // The floor is 1, so pressing minus at 1 does nothing and the text is left as it is.
        if(m_nQuantity>1)
        {
            m_nQuantity--;
            base.transform.Find ("PopupProduct/PopupBackground/QuantitySection/ButtonValue/TextQuantity").GetComponent<Text>().text = m_nQuantity.ToString();
        }
    }
    
    /// <summary>
    /// Jumps straight to the cap that PlusQuantity uses for the same inventory type. For any other
    /// type, both the value and the text stay unchanged.
    /// </summary>
    private void MaximizeQuantity()
    {
        if(m_nSellingInventoryType == 0)
        {
            m_nQuantity = m_invenSlot.Count;
            base.transform.Find ("PopupProduct/PopupBackground/QuantitySection/ButtonValue/TextQuantity").GetComponent<Text>().text = m_nQuantity.ToString();
        }
        else if(m_nSellingInventoryType == 1)
        {
            m_nQuantity = 1;
            base.transform.Find ("PopupProduct/PopupBackground/QuantitySection/ButtonValue/TextQuantity").GetComponent<Text>().text = m_nQuantity.ToString();
        }
    }
    
    private void MaximizeGold()
    {
        // This writes the gold-sell popup rather than the product popup. For example, a balance of
        // 3,000,000,000 becomes 2147483647, shown as "2,147,483,647".
        long maxMoney = Config.instance.SelectedPlayCharacter.Gold;
        // The long Gold balance is capped at int.MaxValue before the cast, so the quantity
        // never wraps.
        m_nQuantity = (int)System.Math.Min(maxMoney, (long)int.MaxValue);
        base.transform.Find ("PopupGoldSell/PopupBackground/QuantitySection/TextValue").GetComponent<Text>().text = m_nQuantity.ToString("#,###,##0");
    }
    
    /// <summary>
    /// Switches the price icon and m_wealthType to the chosen currency. The price is reset to 0 on
    /// every call, including for a WealthType value that matches no case, so a price entered in one
    /// currency never carries over to the other.
    /// </summary>
    private void SelectWealth(WealthType wealthType)
    {
        switch(wealthType)
        {
            case WealthType.Gold:
                base.transform.Find ("PopupProduct/PopupBackground/PriceSection/TextValue/Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_exchangeshop", "ico_gold_01");
                m_wealthType = WealthType.Gold;
                break;
            case WealthType.Dia:
                base.transform.Find ("PopupProduct/PopupBackground/PriceSection/TextValue/Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_exchangeshop", "ico_dia_01");
                m_wealthType = WealthType.Dia;
                break;
        }
        m_nPrice = 0;
        base.transform.Find ("PopupProduct/PopupBackground/PriceSection/TextValue").GetComponent<Text>().text = m_nPrice.ToString("#,###,##0");
    }
    
    private void CreateGoldSellPopup()
    {
        // The prefab is loaded from the gui_exchangeshop bundle and instantiated under this
        // component.
        RectTransform popup = Object.Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_exchangeshop", "PopupGoldSell")).GetComponent<RectTransform>();
        // Instantiate gives the clone a "(Clone)" suffix, so it is renamed to make the
        // "PopupGoldSell/..." paths used by Find resolve.
        popup.name = "PopupGoldSell";
        popup.SetParent(base.transform);
        // After reparenting, the position and scale are reset and both offsets are set to zero, so
        // the popup fills its anchors inside this transform.
        popup.anchoredPosition3D = Vector3.zero;
        popup.localScale = Vector3.one;
        popup.offsetMin = Vector2.zero;
        popup.offsetMax = Vector2.zero;
        // Setting this flag makes OpenGoldSellPopup skip creation on later opens and reuse this
        // instance.
        m_bCreateGoldSellPopup = true;
    }
    
    /// <summary>
    /// Sets the fixed labels once after creation. The quantity label and the max button text both
    /// use A24_BTN_044.
    /// </summary>
    private void InitGoldSellString()
    {
        Transform popup = base.transform.Find("PopupGoldSell/PopupBackground");
        popup.Find ("ItemSection/TextName").GetComponent<Text>().text = Config.instance.Dic["A24_TXT_039"];
        popup.Find ("ItemSection/TextDescription").GetComponent<Text>().text = Config.instance.Dic["A24_TXT_040"];
        popup.Find ("QuantitySection/TextTitle").GetComponent<Text>().text = Config.instance.Dic["A24_TXT_041"];
        popup.Find ("QuantitySection/TextQuantity").GetComponent<Text>().text = Config.instance.Dic["A24_BTN_044"];
        popup.Find ("QuantitySection/ButtonMax/Text").GetComponent<Text>().text = Config.instance.Dic["A24_BTN_044"];
        popup.Find ("PriceSection/TextPrice").GetComponent<Text>().text = Config.instance.Dic["A24_TXT_043"];
        popup.Find ("ButtonSection/ButtonRegister/Text").GetComponent<Text>().text = Config.instance.Dic["A24_BTN_060"];
        popup.Find ("ButtonSection/ButtonCancel/Text").GetComponent<Text>().text = Config.instance.Dic["A24_BTN_061"];
    }
    
    /// <summary>
    /// Each open resets the currency to diamonds and the quantity and price to 0, then rebinds
    /// every handler after removing the old ones. Because those fields are shared, any value left
    /// by the product popup is overwritten here.
    /// </summary>
    private void OpenGoldSellPopup()
    {
        m_wealthType = WealthType.Dia;
        if(!m_bCreateGoldSellPopup)
        {
            CreateGoldSellPopup();
            InitGoldSellString();
        }
        Transform goldSellPopup = base.transform.Find("PopupGoldSell/PopupBackground");
        goldSellPopup.Find ("TextTitle").GetComponent<Text>().text = Config.instance.Dic["A24_TXT_038"];
        m_nQuantity = 0;
        goldSellPopup.Find ("QuantitySection/TextValue").GetComponent<Text>().text = m_nQuantity.ToString();
        goldSellPopup.Find ("QuantitySection/TextValue").GetComponent<Button>().onClick.RemoveAllListeners();
        // m_nLimit and m_productType are assigned inside the handler, right before
        // OpenQuantityPopup, so they hold these values at click time even if other code changed
        // them after this popup opened.
        goldSellPopup.Find ("QuantitySection/TextValue").GetComponent<Button>().onClick.AddListener(()=>
            {
                m_nLimit = 9;
                m_productType = ProductType.Gold;
                OpenQuantityPopup();
            });
        // ButtonMax is switched on explicitly and its handler runs MaximizeGold, which writes into
        // this popup's quantity text.
        goldSellPopup.Find ("QuantitySection/ButtonMax").gameObject.SetActive(true);
        goldSellPopup.Find ("QuantitySection/ButtonMax").GetComponent<Button>().onClick.RemoveAllListeners();
        goldSellPopup.Find ("QuantitySection/ButtonMax").GetComponent<Button>().onClick.AddListener(()=>
            {
                MaximizeGold();
            });
        m_nPrice = 0;
        // The price starts as plain "0" here; SelectWealth writes the price text with the grouped
        // format instead.
        goldSellPopup.Find ("PriceSection/TextValue").GetComponent<Text>().text = m_nPrice.ToString();
        goldSellPopup.Find ("PriceSection/ButtonPriceInput").gameObject.SetActive(true);
        goldSellPopup.Find ("PriceSection/ButtonPriceInput/Text").GetComponent<Text>().text = Config.instance.Dic["A24_BTN_064"];
        goldSellPopup.Find ("PriceSection/ButtonPriceInput").GetComponent<Button>().onClick.RemoveAllListeners();
        // The price button sets the same limit of 9 and the Gold product type before opening the
        // price popup.
        goldSellPopup.Find ("PriceSection/ButtonPriceInput").GetComponent<Button>().onClick.AddListener(()=>
            {
                m_nLimit = 9;
                m_productType = ProductType.Gold;
                OpenPricePopup();
            });
        // Sound events are added to both value texts, the max button and the price button.
        InsertSoundEvent(goldSellPopup.Find("QuantitySection/TextValue"), 1);
        InsertSoundEvent(goldSellPopup.Find("QuantitySection/ButtonMax"), 1);
        InsertSoundEvent(goldSellPopup.Find("PriceSection/ButtonPriceInput"), 1);
        InsertSoundEvent(goldSellPopup.Find("PriceSection/TextValue"), 1);

        // m_productType is set to Gold before BringUpProductRegisterButton runs, and the register
        // button is then activated explicitly.
        HideAllButton(goldSellPopup);
        m_productType = ProductType.Gold;
        BringUpProductRegisterButton(goldSellPopup);
        goldSellPopup.Find ("ButtonSection/ButtonRegister").gameObject.SetActive(true);
        goldSellPopup.Find ("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        goldSellPopup.Find ("ButtonClose").GetComponent<Button>().onClick.AddListener(CloseGoldSellPopup);
        InsertSoundEvent(goldSellPopup.Find("ButtonClose"), 1);                
        // The popup is shown only after its values, handlers and buttons are in place.
        goldSellPopup.parent.gameObject.SetActive(true);
    }
    
    private void CloseGoldSellPopup()
    {
        // The gold-sell popup is hidden rather than destroyed, and the next open reuses it.
        Transform goldSellPopup = base.transform.Find("PopupGoldSell/PopupBackground");
        goldSellPopup.parent.gameObject.SetActive(false);
    }
}
