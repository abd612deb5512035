/*
 * Fills in and shows a reused product-registration popup for listing a gear, an item or a pet in
 * the exchange shop, and clears its handlers again on close. Both OpenRegisterPopup overloads
 * build the popup once when m_bCreateProductPopup is false, write the product's visuals into
 * ItemSection, and reset quantity to 1 and price to 0. They then attach quantity, price, currency
 * and close handlers and finally activate PopupProduct. Handlers are added on every open and
 * removed only in CloseRegisterPopup, so each open needs a matching close before the next one, or
 * every button fires its handler more than once.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public partial class PopupExchangeShopControl : MonoBehaviour
{
    //########################################################################
    //OPEN REGISTER PRODUCT FOR GEAR
    //########################################################################

    void OpenRegisterPopup(CItem item)
    {
        // Init
        if (!m_bCreateProductPopup)
        {
            // Creation and string setup run only while m_bCreateProductPopup is false; later opens
            // reuse the same PopupProduct hierarchy, which is why each field below is explicitly
            // set or reset rather than assumed to be in its default state.
            CreateProductPopup();
            InitProductString();
        }
        // All lookups are Transform.Find paths under this component; Find returns null for a
        // missing child, so renaming any node in the prefab makes the following GetComponent calls
        // throw.
        Transform section = transform.Find("PopupProduct/PopupBackground");
        section.Find("TextTitle").GetComponent<Text>().text = Config.instance.Dic["A24_TXT_016"];
        
        // Item Section
        section = section.Find("ItemSection");
        // TextLevel belongs to the pet layout only; it is hidden here because a previous pet open
        // may have left it visible on the shared popup.
        section.Find("Item/TextLevel").gameObject.SetActive(false);
        // Undefined falls through to the gear case, so an unset product type still casts the
        // argument to HeroGear and the cast throws for any other CItem.
        switch (m_productType)
        {
            case ProductType.Undefined:
            case ProductType.Gear:  // item is HeroGear
                HeroGear heroGear = (HeroGear)item;
                // Sprite names are a prefix plus the id, e.g. GearId 1203 loads "eqmt_1203" from
                // the gui_equipments bundle.
                section.Find("Item/ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + heroGear.GearId);
                section.Find("Item/ImageItem").gameObject.SetActive(true);

                // Identified gear shows its real name, grade frame and tier text; unidentified
                // gear gets the grd_01 frame, the dim and identified overlays, and no tier or lock
                // frame.
                if (heroGear.Identified)
                {
                    section.Find("TextName").GetComponent<Text>().text = heroGear.ItemName;
                    // D2 pads the grade to two digits, so grade 3 gives "grd_03".
                    section.Find("Item/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + heroGear.Grade.ToString("D2"));
                    section.Find("Item/ImageDim").gameObject.SetActive(false);
                    section.Find("Item/ImageIdentified").gameObject.SetActive(false);

                    // TextCount is reused to show the gear's tier, coloured by SetTierTextColor.
                    SetTierTextColor(section.Find("Item/TextCount"), heroGear);
                    section.Find("Item/TextCount").gameObject.SetActive(true);

                    // The lock frame appears only when GetGearEquipable returns false.
                    section.Find("Item/ImageLockFrame").gameObject.SetActive(!heroGear.GetGearEquipable());
                }
                else
                {   // For unidentified item
                    // Unidentified names are the item name inserted into the localized A03_TXT_273
                    // pattern.
                    section.Find("TextName").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_273"], heroGear.ItemName);
                    section.Find("Item/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
                    section.Find("Item/ImageDim").gameObject.SetActive(true);
                    section.Find("Item/ImageIdentified").gameObject.SetActive(true);
                    
                    section.Find("Item/ImageLockFrame").gameObject.SetActive(false);
                    section.Find("Item/TextCount").gameObject.SetActive(false);
                }

                // Blessed
                if (GetIsBlessed(heroGear))
                {
                    // The blessed overlay also follows the grade, e.g. grade 5 loads "opt_05";
                    // otherwise it is hidden so an earlier open's overlay does not linger.
                    section.Find("Item/ImageEffect").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "opt_" + heroGear.Grade.ToString("D2"));
                    section.Find("Item/ImageEffect").gameObject.SetActive(true);
                }
                else
                {
                    section.Find("Item/ImageEffect").gameObject.SetActive(false);
                }

                //Text name
                if (heroGear.Identified)
                    section.Find("TextName").GetComponent<Text>().text = heroGear.ItemName;

                //Text job
                if (heroGear.CheckCharacterType)
                {
                    // GetColor32 index 1 is used when the check passes and index 8 when it fails,
                    // the same pair used for the level label below.
                    section.Find("TextJob").GetComponent<Text>().color = GetColor32(1);
                    section.Find("TextJob/Text").GetComponent<Text>().color = GetColor32(1);
                }
                else
                {
                    section.Find("TextJob").GetComponent<Text>().color = GetColor32(8);
                    section.Find("TextJob/Text").GetComponent<Text>().color = GetColor32(8);
                }
                section.Find("TextJob/Text").GetComponent<Text>().text = heroGear.CharacterName;

                //Text level
                if (heroGear.RequiredHeroLevel > Config.instance.SelectedPlayCharacter.TotalLevel)
                {
                    // Index 8 is chosen only when the required level exceeds the selected
                    // character's TotalLevel: required 30 with total 25 gives 8, while 30 with 30
                    // gives 1.
                    section.Find("TextLvl").GetComponent<Text>().color = GetColor32(8);
                    section.Find("TextLvl/Text").GetComponent<Text>().color = GetColor32(8);
                }
                else
                {
                    section.Find("TextLvl").GetComponent<Text>().color = GetColor32(1);
                    section.Find("TextLvl/Text").GetComponent<Text>().color = GetColor32(1);
                }
                // The label always shows the required level through A03_TXT_187, whichever colour
                // was chosen.
                section.Find("TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_187"], heroGear.RequiredHeroLevel.ToString());
                break;

            case ProductType.Item:  // item is HeroItem
                HeroItem heroItem = (HeroItem)item;
                // List.Find returns null when no Item matches, so ItemList must contain
                // heroItem.ItemId or the Grade read below throws.
                Item itemInfo = Config.instance.ItemList.Find((Item a) => { return a.ItemId == heroItem.ItemId; });

                // Consumable items come from the gui_items bundle with the "Item_" prefix but
                // reuse the equipment grade frames.
                section.Find("Item/ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "Item_" + heroItem.ItemId);
                section.Find("Item/ImageItem").gameObject.SetActive(true);

                section.Find("Item/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + itemInfo.Grade.ToString("D2"));
                // Items never show the blessed overlay, lock frame or count, and these are turned
                // off because a prior gear open may have enabled them.
                section.Find("Item/ImageEffect").gameObject.SetActive(false);
                section.Find("Item/ImageLockFrame").gameObject.SetActive(false);
                section.Find("Item/TextCount").gameObject.SetActive(false);

                //Text name
                section.Find("TextName").GetComponent<Text>().text = heroItem.Item.Name;
                // The name colour is taken from the item's grade via GetColor32FromGrade instead
                // of the fixed 1/8 indices.
                section.Find("TextName").GetComponent<Text>().color = GetColor32FromGrade(heroItem.Item.Grade);

                //Text job
                section.Find("TextJob/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_213"];
                // Items use the A03_TXT_213 job text in colour 1 unconditionally.
                section.Find("TextJob").GetComponent<Text>().color = GetColor32(1);
                section.Find("TextJob/Text").GetComponent<Text>().color = GetColor32(1);

                //Text level
                if (heroItem.Item.CsRequiredHeroLevel != null && heroItem.Item.CsRequiredHeroLevel > Config.instance.SelectedPlayCharacter.TotalLevel)
                {
                    // CsRequiredHeroLevel is nullable; with no value the null check fails and the
                    // label takes colour 1.
                    section.Find("TextLvl").GetComponent<Text>().color = GetColor32(8);
                    section.Find("TextLvl/Text").GetComponent<Text>().color = GetColor32(8);
                }
                else
                {
                    section.Find("TextLvl").GetComponent<Text>().color = GetColor32(1);
                    section.Find("TextLvl/Text").GetComponent<Text>().color = GetColor32(1);
                }
                // A nullable with no value formats as an empty string, so the label then shows the
                // A03_TXT_187 pattern with nothing inserted.
                section.Find("TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_187"], heroItem.Item.CsRequiredHeroLevel.ToString());
                break;
        }

        // Quantity Section..
        section = transform.Find("PopupProduct/PopupBackground/QuantitySection");
        // Quantity restarts at 1 on every open and is shown on the value button.
        m_nQuantity = 1;
        section.Find("ButtonValue/TextQuantity").GetComponent<Text>().text = m_nQuantity.ToString();
        // m_nLimit is shared with the price button, which stores 9, so each handler assigns it
        // just before opening its own popup rather than once during setup.
        section.Find("ButtonValue").GetComponent<Button>().onClick.AddListener(() =>
        {
            m_nLimit = 2;
            OpenQuantityPopup();
        });
        section.Find("ButtonValue/ButtonPlus").GetComponent<Button>().onClick.AddListener(PlusQuantity);
        section.Find("ButtonValue/ButtonMinus").GetComponent<Button>().onClick.AddListener(MinusQuantity);
        section.Find("ButtonMax").GetComponent<Button>().onClick.AddListener(MaximizeQuantity);

        // Interactivity and visibility are restored on each open because these states persist on
        // the reused popup.
        section.Find("ButtonValue").GetComponent<Button>().interactable = true;
        section.Find("ButtonValue/ButtonPlus").gameObject.SetActive(true);
        section.Find("ButtonValue/ButtonMinus").gameObject.SetActive(true);
        section.Find("ButtonMax").gameObject.SetActive(true);

        // Buttons register sound event 1; the currency toggles further down register 2.
        InsertSoundEvent(section.Find("ButtonValue"), 1);
        InsertSoundEvent(section.Find("ButtonValue/ButtonPlus"), 1);
        InsertSoundEvent(section.Find("ButtonValue/ButtonMinus"), 1);
        InsertSoundEvent(section.Find("ButtonMax"), 1);

        // Wealth Section
        section = transform.Find("PopupProduct/PopupBackground/WealthSection");
        // Both toggles are made interactable before MoneyType decides which of them stays visible.
        section.Find("ToggleGold").GetComponent<Toggle>().interactable = true;
        section.Find("ToggleDia").GetComponent<Toggle>().interactable = true;

        // MoneyType 1 offers only Dia, 2 offers only Gold, and any other value offers both with
        // Dia preselected.
        if (MoneyType == 1)
        {
            // The handler acts only on value true, so a toggle being switched off never calls
            // SelectWealth.
            section.Find("ToggleDia").GetComponent<Toggle>().onValueChanged.AddListener((bool value) => { if (value) SelectWealth(WealthType.Dia); });
            InsertSoundEvent(section.Find("ToggleDia"), 2);

            // The listener is attached first because setting isOn raises onValueChanged when the
            // value changes, so this runs SelectWealth(Dia) unless ToggleDia was already on.
            section.Find("ToggleGold").GetComponent<Toggle>().isOn = false;
            section.Find("ToggleDia").GetComponent<Toggle>().isOn = true;

            // With one currency left, the other toggle is hidden and the remaining one is moved to
            // x 0, keeping its y and z.
            section.Find("ToggleGold").gameObject.SetActive(false);
            RectTransform rect = section.Find("ToggleDia").GetComponent<RectTransform>();
            rect.anchoredPosition3D = new Vector3(0, rect.anchoredPosition3D.y, rect.anchoredPosition3D.z);
        }
        else if (MoneyType == 2)
        {
            // Gold-only mirror of the Dia case: attach first, then set isOn so SelectWealth(Gold)
            // runs on the change.
            section.Find("ToggleGold").GetComponent<Toggle>().onValueChanged.AddListener((bool value) => { if (value) SelectWealth(WealthType.Gold); });
            InsertSoundEvent(section.Find("ToggleGold"), 2);

            section.Find("ToggleGold").GetComponent<Toggle>().isOn = true;
            section.Find("ToggleDia").GetComponent<Toggle>().isOn = false;

            section.Find("ToggleDia").gameObject.SetActive(false);
            RectTransform rect = section.Find("ToggleGold").GetComponent<RectTransform>();
            rect.anchoredPosition3D = new Vector3(0, rect.anchoredPosition3D.y, rect.anchoredPosition3D.z);
        }
        else
        {
            // Both listeners are attached before the isOn writes, so turning Dia on selects Dia
            // while Gold being turned off is ignored by its true-only check.
            section.Find("ToggleDia").GetComponent<Toggle>().onValueChanged.AddListener((bool value) => { if (value) SelectWealth(WealthType.Dia); });
            InsertSoundEvent(section.Find("ToggleDia"), 2);
            section.Find("ToggleGold").GetComponent<Toggle>().onValueChanged.AddListener((bool value) => { if (value) SelectWealth(WealthType.Gold); });
            InsertSoundEvent(section.Find("ToggleGold"), 2);

            section.Find("ToggleGold").GetComponent<Toggle>().isOn = false;
            section.Find("ToggleDia").GetComponent<Toggle>().isOn = true;
        }

        // Price
        section = transform.Find("PopupProduct/PopupBackground/PriceSection");
        // Price restarts at 0 on every open.
        m_nPrice = 0;
        section.Find("TextValue").GetComponent<Text>().text = m_nPrice.ToString();
        // The price handler stores 9 in the shared m_nLimit before OpenPricePopup.
        section.Find("ButtonInput").GetComponent<Button>().onClick.AddListener(() =>
        {
            m_nLimit = 9;
            OpenPricePopup();
        });
        section.Find("ButtonInput").gameObject.SetActive(true);
        InsertSoundEvent(section.Find("ButtonInput"), 1);

        // Register Button
        HideAllButton(transform.Find("PopupProduct/PopupBackground"));
        // HideAllButton runs first so that only the register button brought up afterwards is
        // visible.
        BringUpProductRegisterButton(transform.Find("PopupProduct/PopupBackground"));

        // Close Button
        transform.Find("PopupProduct/PopupBackground/ButtonClose").GetComponent<Button>().onClick.AddListener(CloseRegisterPopup);
        // Close is wired on each open because CloseRegisterPopup removes its own listener.
        InsertSoundEvent(transform.Find("PopupProduct/PopupBackground/ButtonClose"), 1);
        // The popup is activated last, after every section has been filled.
        transform.Find("PopupProduct").gameObject.SetActive(true);
    }

    /// <summary>
    /// Pet overload of the same flow: the quantity, currency, price and button wiring repeat the
    /// gear version, while the item section is built from HeroPet data.
    /// </summary>
    void OpenRegisterPopup(HeroPet heroPet)
    {
        // Init
        if (!m_bCreateProductPopup)
        {
            CreateProductPopup();
            InitProductString();
        }
        Transform section = transform.Find("PopupProduct/PopupBackground");
        section.Find("TextTitle").GetComponent<Text>().text = Config.instance.Dic["A24_TXT_016"];

        // Item Section
        section = section.Find("ItemSection");
        // Pet art comes from the gui_pet bundle with the "img_pet_" prefix.
        section.Find("Item/ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_pet", "img_pet_" + heroPet.PetId);
        section.Find("Item/ImageItem").gameObject.SetActive(true);
        
        // Pet grade is PhaseId + 1, so PhaseId 2 gives "grd_03"; the same grade is used to colour
        // the name below.
        section.Find("Item/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + (heroPet.Pet.PhaseId + 1).ToString("D2"));

        // The lock frame uses the same test as the level label colour: required level above the
        // character's TotalLevel.
        section.Find("Item/ImageLockFrame").gameObject.SetActive(heroPet.Pet.RequiredHeroLevel > Config.instance.SelectedPlayCharacter.TotalLevel);
        section.Find("Item/ImageDim").gameObject.SetActive(false);
        section.Find("Item/ImageIdentified").gameObject.SetActive(false);
        section.Find("Item/ImageEffect").gameObject.SetActive(false);

        section.Find("Item/TextCount").gameObject.SetActive(false);
        // Only this overload shows TextLevel, filled with the pet's level through A31_TXT_014.
        section.Find("Item/TextLevel").GetComponent<Text>().text = string.Format(Config.instance.Dic["A31_TXT_014"], heroPet.Level);
        section.Find("Item/TextLevel").gameObject.SetActive(true);
        section.Find("TextName").GetComponent<Text>().text = ColorUtility.CoverColorToStringByGrade(heroPet.Pet.PhaseId + 1, heroPet.Pet.Name);

        // Pets share the A03_TXT_213 job text with items.
        section.Find("TextJob/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_213"];
        if (heroPet.Pet.RequiredHeroLevel > Config.instance.SelectedPlayCharacter.TotalLevel)
        {
            // Colour 8 when the pet needs a higher level than the selected character has,
            // otherwise colour 1.
            section.Find("TextLvl").GetComponent<Text>().color = GetColor32(8);
            section.Find("TextLvl/Text").GetComponent<Text>().color = GetColor32(8);
        }
        else
        {
            section.Find("TextLvl").GetComponent<Text>().color = GetColor32(1);
            section.Find("TextLvl/Text").GetComponent<Text>().color = GetColor32(1);
        }
        section.Find("TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_187"], heroPet.Pet.RequiredHeroLevel.ToString());

        // Quantity Section..
        section = transform.Find("PopupProduct/PopupBackground/QuantitySection");
        // Quantity and price are reset and wired exactly as in the gear overload, including the
        // shared m_nLimit values 2 and 9.
        m_nQuantity = 1;
        section.Find("ButtonValue/TextQuantity").GetComponent<Text>().text = m_nQuantity.ToString();
        section.Find("ButtonValue").GetComponent<Button>().onClick.AddListener(() =>
        {
            m_nLimit = 2;
            OpenQuantityPopup();
        });
        section.Find("ButtonValue/ButtonPlus").GetComponent<Button>().onClick.AddListener(PlusQuantity);
        section.Find("ButtonValue/ButtonMinus").GetComponent<Button>().onClick.AddListener(MinusQuantity);
        section.Find("ButtonMax").GetComponent<Button>().onClick.AddListener(MaximizeQuantity);

        section.Find("ButtonValue").GetComponent<Button>().interactable = true;
        section.Find("ButtonValue/ButtonPlus").gameObject.SetActive(true);
        section.Find("ButtonValue/ButtonMinus").gameObject.SetActive(true);
        section.Find("ButtonMax").gameObject.SetActive(true);

        InsertSoundEvent(section.Find("ButtonValue"), 1);
        InsertSoundEvent(section.Find("ButtonValue/ButtonPlus"), 1);
        InsertSoundEvent(section.Find("ButtonValue/ButtonMinus"), 1);
        InsertSoundEvent(section.Find("ButtonMax"), 1);

        // Wealth Section
        section = transform.Find("PopupProduct/PopupBackground/WealthSection");
        section.Find("ToggleGold").GetComponent<Toggle>().interactable = true;
        section.Find("ToggleDia").GetComponent<Toggle>().interactable = true;

        // Same MoneyType rule as above: 1 keeps only Dia, 2 keeps only Gold, anything else keeps
        // both with Dia on.
        if (MoneyType == 1)
        {
            section.Find("ToggleDia").GetComponent<Toggle>().onValueChanged.AddListener((bool value) => { if (value) SelectWealth(WealthType.Dia); });
            InsertSoundEvent(section.Find("ToggleDia"), 2);

            section.Find("ToggleGold").GetComponent<Toggle>().isOn = false;
            section.Find("ToggleDia").GetComponent<Toggle>().isOn = true;

            section.Find("ToggleGold").gameObject.SetActive(false);
            RectTransform rect = section.Find("ToggleDia").GetComponent<RectTransform>();
            rect.anchoredPosition3D = new Vector3(0, rect.anchoredPosition3D.y, rect.anchoredPosition3D.z);
        }
        else if (MoneyType == 2)
        {
            section.Find("ToggleGold").GetComponent<Toggle>().onValueChanged.AddListener((bool value) => { if (value) SelectWealth(WealthType.Gold); });
            InsertSoundEvent(section.Find("ToggleGold"), 2);

            section.Find("ToggleGold").GetComponent<Toggle>().isOn = true;
            section.Find("ToggleDia").GetComponent<Toggle>().isOn = false;

            section.Find("ToggleDia").gameObject.SetActive(false);
            RectTransform rect = section.Find("ToggleGold").GetComponent<RectTransform>();
            rect.anchoredPosition3D = new Vector3(0, rect.anchoredPosition3D.y, rect.anchoredPosition3D.z);
        }
        else
        {
            section.Find("ToggleDia").GetComponent<Toggle>().onValueChanged.AddListener((bool value) => { if (value) SelectWealth(WealthType.Dia); });
            InsertSoundEvent(section.Find("ToggleDia"), 2);
            section.Find("ToggleGold").GetComponent<Toggle>().onValueChanged.AddListener((bool value) => { if (value) SelectWealth(WealthType.Gold); });
            InsertSoundEvent(section.Find("ToggleGold"), 2);

            section.Find("ToggleGold").GetComponent<Toggle>().isOn = false;
            section.Find("ToggleDia").GetComponent<Toggle>().isOn = true;
        }

        // Price
        section = transform.Find("PopupProduct/PopupBackground/PriceSection");
        m_nPrice = 0;
        section.Find("TextValue").GetComponent<Text>().text = m_nPrice.ToString();
        section.Find("ButtonInput").GetComponent<Button>().onClick.AddListener(() =>
        {
            m_nLimit = 9;
            OpenPricePopup();
        });
        section.Find("ButtonInput").gameObject.SetActive(true);
        InsertSoundEvent(section.Find("ButtonInput"), 1);

        // Register Button
        HideAllButton(transform.Find("PopupProduct/PopupBackground"));
        // Register button handling matches the other overload: hide every button, then bring up
        // only the register one.
        BringUpProductRegisterButton(transform.Find("PopupProduct/PopupBackground"));

        // Close Button
        transform.Find("PopupProduct/PopupBackground/ButtonClose").GetComponent<Button>().onClick.AddListener(CloseRegisterPopup);
        InsertSoundEvent(transform.Find("PopupProduct/PopupBackground/ButtonClose"), 1);
        transform.Find("PopupProduct").gameObject.SetActive(true);
    }

    /// <summary>
    /// Undoes the listener wiring done by either open method so the next open starts with one
    /// handler per control; RemoveAllListeners drops only listeners added at runtime, not ones set
    /// in the inspector.
    /// </summary>
    void CloseRegisterPopup()
    {
        Transform section = transform.Find("PopupProduct/PopupBackground");
        
        section = section.Find("QuantitySection");
        
        // All four quantity controls are cleared, matching the four AddListener calls made on
        // open.
        section.Find("ButtonValue").GetComponent<Button>().onClick.RemoveAllListeners();
        section.Find("ButtonValue/ButtonPlus").GetComponent<Button>().onClick.RemoveAllListeners();
        section.Find("ButtonValue/ButtonMinus").GetComponent<Button>().onClick.RemoveAllListeners();
        section.Find("ButtonMax").GetComponent<Button>().onClick.RemoveAllListeners();

        section = transform.Find("PopupProduct/PopupBackground/WealthSection");
        // Both toggles are cleared whatever MoneyType was; their isOn values stay as they are
        // until the next open sets them.
        section.Find("ToggleGold").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        section.Find("ToggleDia").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();

        section = transform.Find("PopupProduct/PopupBackground/PriceSection");
        // Clearing the price button drops its m_nLimit handler as well.
        section.Find("ButtonInput").GetComponent<Button>().onClick.RemoveAllListeners();

        // The close button's own handler is removed too, which is why each open adds it again.
        transform.Find("PopupProduct/PopupBackground/ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();

        // Deactivating comes last, after all handlers are gone.
        transform.Find("PopupProduct").gameObject.SetActive(false);
    }
}
