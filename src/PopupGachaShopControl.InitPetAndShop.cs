/*
 * Fills the gacha shop popup's pet detail panel, pet inventory and warehouse pages, shop side
 * toggles, pick-point shop labels and currency readouts, and tears down the popups it spawned.
 * InitPetString accepts either an owned HeroPet or a catalog Pet and turns it into two ordered
 * value lists that InitPetOptions writes into separate sections. InitPetWarehouse loads the pet
 * withdraw flag from PlayerPrefs, builds the pages, wires the buttons and then shows page 0 of
 * each ScrollSnap. OnDestroy writes the item and pet withdraw flags back to PlayerPrefs as 0 or 1.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public partial class PopupGachaShopControl : MonoBehaviour
{
    #region Pet
    /// <summary>
    /// petObject must be a HeroPet or a Pet; any other value leaves pet and petLevel null, and the
    /// first dereference at petLevel throws. The HeroPet path shows the pet's own level and rolled
    /// options, while the Pet path shows the first level and the option values configured for its
    /// pick product.
    /// </summary>
    private void InitPetString(object petObject)
    {
        Attribute[] attributes = null;
        Attribute[] secondAttributes = null;
        HeroPet heroPet = null;
        Pet pet = null;
        PetLevel petLevel = null;
        Transform trAdditionalOpt = _panelPetInfo.Find("AdditionalOption");
        Transform trBasicOpt = _panelPetInfo.Find("BasicOption");
        Transform trOptionSection = trBasicOpt.Find("Sections/OptionSection");
        Transform trRaritySection = trAdditionalOpt.Find("RaritySection");
        float[] basicOptValues = null;
        float[] values = null;
        // The order of these 13 attributes must match the value order built in both branches
        // below, because the two arrays are handed to InitPetOptions together.
        attributes = new Attribute[] { Attribute.DamageReflex, Attribute.HpPerHit, Attribute.DamageReduction, Attribute.HpAmp,
                Attribute.Dodge, Attribute.AddDamage, Attribute.Accuracy, Attribute.Critical, Attribute.MagicalDefenseAmp,
                Attribute.MagicalOffenseAmp, Attribute.MaxHp, Attribute.PhysicalDefenseAmp, Attribute.PhysicalOffenseAmp };
        // These 11 attributes line up one-to-one with basicOptValues, built from petLevel below.
        secondAttributes = new Attribute[] { Attribute.PhysicalOffense, Attribute.MagicalOffense, Attribute.PhysicalDefense, Attribute.MagicalDefense,
                Attribute.Accuracy, Attribute.MoveSpeed, Attribute.AddDamage, Attribute.Dodge, Attribute.HpAmp, Attribute.HpPerHit, Attribute.MaxHp };

        if (petObject is HeroPet)
        {
            heroPet = petObject as HeroPet;
            pet = heroPet.Pet;
            petLevel = heroPet.PetLevel;
            values = new float[] { heroPet.OptDamageReflex, heroPet.OptHpPerHit, heroPet.OptDamageReduction, heroPet.OptHpAmp,
                heroPet.OptDodge, heroPet.OptAddDamage, heroPet.OptAccuracy, heroPet.OptCritical, heroPet.OptMagicalDefenseAmp,
                heroPet.OptMagicalOffenseAmp, heroPet.OptMaxHp, heroPet.OptPhysicalDefenseAmp, heroPet.OptPhysicalOffenseAmp };
        }
        else if (petObject is Pet)
        {
            pet = petObject as Pet;
            // A catalog pet is shown at the first entry of PetLevelList, so that list must not be
            // empty.
            petLevel = pet.PetLevelList[0];

            // Two chained lookups lead from PetId to a PickPetAvailableProduct and then to a
            // PetInstance. List.Find returns null when nothing matches, so the lambda on the next
            // line throws unless both entries exist.
            PickPetAvailableProduct pickpetAvailableProduct = Config.instance.PickPetAvailableProductList.Find(match => { return match.PetId == pet.PetId; });
            PetInstance petInstance = Config.instance.PetInstanceList.Find(match => { return match.PetInstanceId == pickpetAvailableProduct.PetInstanceId; });
            // Each attribute absent from PetInstanceAttrList becomes 0, and each Find runs twice,
            // once to test for null and once to read Value. For example, a list holding only Dodge
            // = 5 gives 0 everywhere except index 4, which is 5.
            values = new float[] { petInstance.PetInstanceAttrList.Find(match => { return match.AttrId == Convert.ToInt32(Attribute.DamageReflex); }) == null ? 0 : petInstance.PetInstanceAttrList.Find(match => { return match.AttrId == Convert.ToInt32(Attribute.DamageReflex); }).Value,
                petInstance.PetInstanceAttrList.Find(match => { return match.AttrId == Convert.ToInt32(Attribute.HpPerHit); }) == null ? 0 : petInstance.PetInstanceAttrList.Find(match => { return match.AttrId == Convert.ToInt32(Attribute.HpPerHit); }).Value,
                petInstance.PetInstanceAttrList.Find(match => { return match.AttrId == Convert.ToInt32(Attribute.DamageReduction); }) == null ? 0 : petInstance.PetInstanceAttrList.Find(match => { return match.AttrId == Convert.ToInt32(Attribute.DamageReduction); }).Value,
                petInstance.PetInstanceAttrList.Find(match => { return match.AttrId == Convert.ToInt32(Attribute.HpAmp); }) == null ? 0 : petInstance.PetInstanceAttrList.Find(match => { return match.AttrId == Convert.ToInt32(Attribute.HpAmp); }).Value,
                petInstance.PetInstanceAttrList.Find(match => { return match.AttrId == Convert.ToInt32(Attribute.Dodge); }) == null ? 0 : petInstance.PetInstanceAttrList.Find(match => { return match.AttrId == Convert.ToInt32(Attribute.Dodge); }).Value,
                petInstance.PetInstanceAttrList.Find(match => { return match.AttrId == Convert.ToInt32(Attribute.AddDamage); }) == null ? 0 : petInstance.PetInstanceAttrList.Find(match => { return match.AttrId == Convert.ToInt32(Attribute.AddDamage); }).Value,
                petInstance.PetInstanceAttrList.Find(match => { return match.AttrId == Convert.ToInt32(Attribute.Accuracy); }) == null ? 0 : petInstance.PetInstanceAttrList.Find(match => { return match.AttrId == Convert.ToInt32(Attribute.Accuracy); }).Value,
                petInstance.PetInstanceAttrList.Find(match => { return match.AttrId == Convert.ToInt32(Attribute.Critical); }) == null ? 0 : petInstance.PetInstanceAttrList.Find(match => { return match.AttrId == Convert.ToInt32(Attribute.Critical); }).Value,
                petInstance.PetInstanceAttrList.Find(match => { return match.AttrId == Convert.ToInt32(Attribute.MagicalDefenseAmp); }) == null ? 0 : petInstance.PetInstanceAttrList.Find(match => { return match.AttrId == Convert.ToInt32(Attribute.MagicalDefenseAmp); }).Value,
                petInstance.PetInstanceAttrList.Find(match => { return match.AttrId == Convert.ToInt32(Attribute.MagicalOffenseAmp); }) == null ? 0 : petInstance.PetInstanceAttrList.Find(match => { return match.AttrId == Convert.ToInt32(Attribute.MagicalOffenseAmp); }).Value,
                petInstance.PetInstanceAttrList.Find(match => { return match.AttrId == Convert.ToInt32(Attribute.MaxHp); }) == null ? 0 : petInstance.PetInstanceAttrList.Find(match => { return match.AttrId == Convert.ToInt32(Attribute.MaxHp); }).Value,
                petInstance.PetInstanceAttrList.Find(match => { return match.AttrId == Convert.ToInt32(Attribute.PhysicalDefenseAmp); }) == null ? 0 : petInstance.PetInstanceAttrList.Find(match => { return match.AttrId == Convert.ToInt32(Attribute.PhysicalDefenseAmp); }).Value,
                petInstance.PetInstanceAttrList.Find(match => { return match.AttrId == Convert.ToInt32(Attribute.PhysicalOffenseAmp); }) == null ? 0 : petInstance.PetInstanceAttrList.Find(match => { return match.AttrId == Convert.ToInt32(Attribute.PhysicalOffenseAmp); }).Value };
        }
        // The basic stats come from petLevel in both branches, so a catalog pet shows its
        // first-level stats.
        basicOptValues = new float[] { petLevel.PhysicalOffense, petLevel.MagicalOffense, petLevel.PhysicalDefense, petLevel.MagicalDefense,
                petLevel.Accuracy, petLevel.MoveSpeed, petLevel.AddDamage, petLevel.Dodge, petLevel.HpAmp, petLevel.HpPerHit, petLevel.MaxHp };

        trBasicOpt.Find("Sections/PetSection/Slot/ImagePet").gameObject.SetActive(true);
        // The battle-power line is shown only for an owned pet, and its value below falls back to
        // "0" otherwise.
        trBasicOpt.Find("Sections/PetSection/TextBP").gameObject.SetActive(heroPet != null);
        trAdditionalOpt.Find("RaritySection/TextQualification").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_109"];
        trBasicOpt.Find("Sections/ButtonSection/ButtonDisassemble/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_039"];
        trBasicOpt.Find("Sections/ButtonSection/ButtonEquip/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_038"];
        trBasicOpt.Find("Sections/OptionSection/TextOption").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"];
        // The frame sprite name is built from PhaseId + 1, padded to two digits: PhaseId 2 gives
        // "grd_03". The name colour further down uses the same grade.
        trBasicOpt.Find("Sections/PetSection/Slot/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + (pet.PhaseId + 1).ToString("D2"));
        trBasicOpt.Find("Sections/PetSection/Slot/ImagePet").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_pet", "img_pet_" + petLevel.PetId);
        trBasicOpt.Find("Sections/PetSection/Slot/TextLevel").GetComponent<Text>().text = string.Format(Config.instance.Dic["A31_TXT_014"], petLevel.Level);
        trBasicOpt.Find("Sections/PetSection/TextBP").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_181"];
        // The format "#,###,##0" prints 1234567 as "1,234,567" and 0 as "0".
        trBasicOpt.Find("Sections/PetSection/TextBP/TextValue").GetComponent<Text>().text = heroPet != null ? heroPet.BattlePower.ToString("#,###,##0") : "0";
        trBasicOpt.Find("Sections/PetSection/TextGrade").GetComponent<Text>().text = pet.TypeName;
        trBasicOpt.Find("Sections/PriceSection/TextPrice").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_053"];
        // The price is the DisassembleHeart of the PetLevelList entry whose Level equals the shown
        // level. This throws if no entry has that level; for a catalog pet it is the first entry
        // itself.
        trBasicOpt.Find("Sections/PriceSection/TextPrice/TextValue").GetComponent<Text>().text = pet.PetLevelList.Find(a => { return a.Level == petLevel.Level; }).DisassembleHeart.ToString("#,###,##0");
        trBasicOpt.Find("Sections/QualificationSection/TextQualification").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_279"];
        trBasicOpt.Find("Sections/QualificationSection/TextJob").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_189"];
        trBasicOpt.Find("Sections/QualificationSection/TextLevel").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_190"];
        trBasicOpt.Find("Sections/QualificationSection/TextLevel/TextValue").GetComponent<Text>().text = pet.RequiredHeroLevel.ToString();
        trBasicOpt.Find("Sections/QualificationSection/TextJob/TextValue").GetComponent<Text>().text = Config.instance.Dic["A31_TXT_025"];
        trBasicOpt.Find("TextName").GetComponent<Text>().text = pet.Name;
        trBasicOpt.Find("TextName").GetComponent<Text>().color = GetGradeColor32(pet.PhaseId + 1);
        // The extra options go into the rarity section of the additional panel, and the level
        // stats go into the option section of the basic panel.
        InitPetOptions(attributes, values, trRaritySection);
        InitPetOptions(secondAttributes, basicOptValues, trOptionSection);
    }

    /// <summary>
    /// Needs _panelBackground to already hold Displays/Display2 with both ScrollSnaps and all the
    /// buttons named here, because each Find result is dereferenced directly.
    /// </summary>
    private void InitPetWarehouse()
    {
        // On the first run the saved value defaults to 1.
        if (!PlayerPrefs.HasKey("UserPickPetWarehouseAuto"))
        {
            PlayerPrefs.SetInt("UserPickPetWarehouseAuto", 1);
        }
        // The flag is set to the opposite of the saved value, because it is true only when the
        // saved int is 0. ChangePetWithdrawMode is then called once at the end; OnDestroy saves
        // the flag as it stands then.
        _isPetWithdrawAuto = PlayerPrefs.GetInt("UserPickPetWarehouseAuto") == 0;

        _snapInventory = _panelBackground.Find("Displays/Display2/ImageInventory").GetComponent<ScrollSnap>();
        // The page-change handlers are attached before any page exists, so they are in place for
        // the calls at the end of this method.
        _snapInventory.onPageChange += OnPetInventoryPageChange;
        _snapWarehouse = _panelBackground.Find("Displays/Display2/ImageWarehouse").GetComponent<ScrollSnap>();
        _snapWarehouse.onPageChange += OnPetWarehousePageChange;
        // There is one page per 20 slots, rounded up: 45 slots give pages 0, 1 and 2, the last
        // holding 5 slots.
        for (int i = 0; i < (Mathf.CeilToInt(Config.instance.GameConfig.PetInventorySlotCount / 20f)); i++)
        {
            CreatePetInventoryPage(i);
        }
        for (int i = 0; i < Mathf.CeilToInt(Config.instance.GameConfig.PickPetWarehouseSlotCount / 20f); i++)
        {
            CreatePetWarehousePage(i);
        }
        // Runtime listeners are cleared before new ones are added, so calling this method again
        // does not stack duplicate handlers. Listeners set in the Inspector are not removed by
        // RemoveAllListeners.
        _panelBackground.Find("Displays/Display2/ButtonAuto").GetComponent<Button>().onClick.RemoveAllListeners();
        _panelBackground.Find("Displays/Display2/ButtonAuto").GetComponent<Button>().onClick.AddListener(ChangePetWithdrawMode);
        _panelBackground.Find("Displays/Display2/ButtonAuto/Text").GetComponent<Text>().text = Config.instance.Dic["A21_BTN_078"];
        _panelBackground.Find("Displays/Display2/ButtonInventoryArrange").GetComponent<Button>().onClick.RemoveAllListeners();
        _panelBackground.Find("Displays/Display2/ButtonInventoryArrange").GetComponent<Button>().onClick.AddListener(SendArrangePetInventory);
        // The arrange request is added before the sound listener, and listeners run in the order
        // they were added.
        _panelBackground.Find("Displays/Display2/ButtonInventoryArrange").GetComponent<Button>().onClick.AddListener(delegate { OnPlaySound("BTN"); });
        _panelBackground.Find("Displays/Display2/ButtonInventoryArrange/Text").GetComponent<Text>().text = Config.instance.Dic["A21_BTN_080"];
        _panelBackground.Find("Displays/Display2/ButtonManual").GetComponent<Button>().onClick.RemoveAllListeners();
        // The Auto and Manual buttons share one handler, ChangePetWithdrawMode.
        _panelBackground.Find("Displays/Display2/ButtonManual").GetComponent<Button>().onClick.AddListener(ChangePetWithdrawMode);
        _panelBackground.Find("Displays/Display2/ButtonManual/Text").GetComponent<Text>().text = Config.instance.Dic["A21_BTN_079"];
        _panelBackground.Find("Displays/Display2/ButtonWarehouseArrange").GetComponent<Button>().onClick.RemoveAllListeners();
        _panelBackground.Find("Displays/Display2/ButtonWarehouseArrange").GetComponent<Button>().onClick.AddListener(SendArrangePickPetWarehouse);
        _panelBackground.Find("Displays/Display2/ButtonWarehouseArrange").GetComponent<Button>().onClick.AddListener(delegate { OnPlaySound("BTN"); });
        _panelBackground.Find("Displays/Display2/ButtonWarehouseArrange/Text").GetComponent<Text>().text = Config.instance.Dic["A21_BTN_080"];
        _panelBackground.Find("Displays/Display2/ImageHeartBg/Text").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.Heart.ToString("#,##0");
        _panelBackground.Find("Displays/Display2/ImageHeartBg/ButtonPlus").GetComponent<Button>().onClick.RemoveAllListeners();
        _panelBackground.Find("Displays/Display2/ImageHeartBg/ButtonPlus").GetComponent<Button>().onClick.AddListener(OpenHeartGetWayPopup);

        // These calls come after the wiring because they read the snaps and fields set above. The
        // two page-change calls show page 0 of both lists.
        ChangePetWithdrawMode();
        InitUserProperty();
        OnPetInventoryPageChange(0);
        OnPetWarehousePageChange(0);
    }

    private void OpenHeartGetWayPopup()
    {
        // Passes this popup's transform together with the Heart shortage type to the shared
        // get-way popup.
        _gameUI.OpenGetWayPopup(ShortageItem.Heart, transform);
    }
    #endregion

    /// <summary>
    /// Builds the three left toggles only while Toggles has no children, so later calls reuse them.
    /// Each call then turns Toggle0 on.
    /// </summary>
    private void InitShopDisplay()
    {
        Transform trnfDisplays = _panelBackground.Find("Displays");

        Transform trnfToggles = _panelBackground.Find("Toggles");
        Store store = Config.instance.StoreList[3];

        if (trnfToggles.childCount == 0)
        {
            for (int i = 0; i < 3; i++)
            {
                int index = i;

                Transform newToggle = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_shop", "Gacha_LeftToggleGacha").transform);
                newToggle.GetComponent<Toggle>().group = trnfToggles.GetComponent<ToggleGroup>();
                // The label key runs from A21_BTN_104 to A21_BTN_106 for i = 0 to 2.
                newToggle.Find("Label").GetComponent<Text>().text = Config.instance.Dic["A21_BTN_" + (104 + index).ToString()];
                RectTransform rectToggle = newToggle.GetComponent<RectTransform>();
                rectToggle.SetParent(trnfToggles);
                rectToggle.name = "Toggle" + index;
                rectToggle.anchoredPosition3D = Vector3.zero;
                rectToggle.localScale = new Vector3(1, 1, 1);

                newToggle.GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
                // newToggle is declared inside the loop, so each closure keeps its own toggle. The
                // handler runs on both switching on and switching off, and the bool argument is
                // ignored.
                newToggle.GetComponent<Toggle>().onValueChanged.AddListener(delegate (bool value)
                {
                    OnShopLeftToggleValueChange(newToggle.GetComponent<Toggle>());
                });
            }
        }
        // Setting isOn fires onValueChanged only when the value actually changes, so
        // OnShopLeftToggleValueChange runs here only if Toggle0 was off.
        trnfToggles.Find("Toggle0").GetComponent<Toggle>().isOn = true;
    }

    #region 픽포인트 상점
    private void InitString()
    {                                                                                                      
        _panelBackground.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A21_NAME_010"];
    }

    /// <summary>
    /// The top readouts are always updated. The Display1 balances are written only when that child
    /// exists, since Find returns null otherwise.
    /// </summary>
    private void InitUserProperty()
    {
        _panelBackground.Find("ImageDia/Text").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.Dia.ToString("#,##0");
        _panelBackground.Find("ImagePoint/Text").GetComponent<Text>().text = _character.PickPoint.ToString("#,##0");
        if (_panelBackground.Find("Displays/Display1") != null)
        {
            _panelBackground.Find("Displays/Display1/ImageRightBg/ImageDia/Text").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.Dia.ToString("#,##0");
            _panelBackground.Find("Displays/Display1/ImageRightBg/ImageBelongDia/Text").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.OwnDia.ToString("#,##0");
            _panelBackground.Find("Displays/Display1/ImageRightBg/ImageGold/Text").GetComponent<Text>().text = _character.Gold.ToString("#,##0");
            _panelBackground.Find("Displays/Display1/ImageRightBg/ImageBelongGold/Text").GetComponent<Text>().text = _character.OwnGold.ToString("#,##0");
        }
    }

    /// <summary>
    /// Replaces every trigger on the transform's EventTrigger with a single PointerClick entry.
    /// nType 1 adds the button sound and 2 adds the toggle sound; any other value still clears the
    /// old triggers and adds an entry with no listener. The transform must have an EventTrigger
    /// component.
    /// </summary>
    private void InsertSoundEvent(Transform trnf, int nType)
    {
        EventTrigger.Entry trigger = new EventTrigger.Entry();
        trigger.callback.RemoveAllListeners();
        trigger.eventID = EventTriggerType.PointerClick;

        switch (nType)
        {
            case 1:
                trigger.callback.AddListener(PlayButtonSound);
                break;

            case 2:
                trigger.callback.AddListener(PlayToggleSound);
                break;
        }
        // Clearing first keeps repeated calls from piling up click entries.
        trnf.GetComponent<EventTrigger>().triggers.Clear();
        trnf.GetComponent<EventTrigger>().triggers.Add(trigger);
    }

    /// <summary>
    /// Creates one option line from _prefabOptionText under trnfParant. Zero and positive values
    /// use sColor1 with template A03_TXT_209. Negative values use sColor2 with template A03_TXT_210
    /// and pass the absolute value, so -3 is formatted as 3 under the negative template.
    /// </summary>
    private void MakeTextOptRare(Transform trnfParant, int attrid, float nValue, string sColor1 = "FFFFFF", string sColor2 = "FFFFFF")
    {
        Transform trnfNewItemText = Instantiate(_prefabOptionText, trnfParant.position, Quaternion.identity).transform;
        RectTransform newItemText = trnfNewItemText.GetComponent<RectTransform>();

        // The prefab is placed at the parent's world position first; the local layout values are
        // then reset after parenting so they are relative to the parent.
        newItemText.SetParent(trnfParant);
        newItemText.anchoredPosition3D = new Vector3(0f, 0f, 0f);
        newItemText.offsetMax = new Vector2(0f, 1f);
        newItemText.offsetMin = new Vector2(0f, 1f);
        newItemText.localScale = new Vector3(1f, 1f, 1f);
        newItemText.localEulerAngles = new Vector3(0f, 0f, 0f);

        if (nValue >= 0)
        {
            trnfNewItemText.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sColor1, Config.instance.GetAttrName(attrid));
            trnfNewItemText.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_209"], sColor1, Config.instance.FormatAttributeValue(attrid, nValue));
        }
        else
        {
            trnfNewItemText.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sColor2, Config.instance.GetAttrName(attrid));
            trnfNewItemText.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_210"], sColor2, Config.instance.FormatAttributeValue(attrid, Mathf.Abs(nValue)));
        }
    }

    private void OnBuyPickPointItem(Transform trnfItem)
    {
        // The product id comes from the item's name: "item12" gives 12. Any other name makes
        // Int32.Parse throw, and a product id missing from the list leaves product null for the
        // check below.
        int productId = Int32.Parse(trnfItem.name.Replace("item", string.Empty));
        PickPointExchangeProduct product = Config.instance.PickPointExchangeProductList.Find((PickPointExchangeProduct a) => { return a.ProductId == productId; });

        // When the exchange count has reached the limit, for example 3 of 3, a centered toast is
        // shown and no request is sent.
        if (product.LimitCount == product.ExchangedCount)
        {
            _gameUI.DisplayToastMessage(Config.instance.Dic["A21_TXT_056"], 0, ToastPosition.Center);
            return;
        }
        _gameUI.SendPickPointExchangeProductBuy(productId);
    }

    /// <summary>
    /// Creates one grid under the warehouse list and one page toggle per 20 warehouse slots,
    /// rounded up: 41 slots give Grid0 to Grid2 and Toggle0 to Toggle2. The matching index suffixes
    /// tie each toggle to its grid. Each call adds a new set, so this runs once per popup.
    /// </summary>
    private void OnCreateWarehousePages()
    {
        int createCount = (int)Mathf.Ceil(Config.instance.GameConfig.PickWarehouseSlotCount / 20.0f);

        Transform trnfList = _panelBackground.Find("Displays/Display1/ImageLeftBg/ImageWarehouse/List");
        Transform trnfPages = _panelBackground.Find("Displays/Display1/ImageLeftBg/Pages");

        for (int i = 0; i < createCount; i++)
        {
            Transform newGrid = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_shop", "Gacha_warehouseGrid").transform);
            newGrid.name = "Grid" + i;
            newGrid.SetParent(trnfList);
            RectTransform gridRect = newGrid.GetComponent<RectTransform>();
            // SetParent keeps the world transform by default, so the anchored position and scale
            // are reset afterwards.
            gridRect.anchoredPosition3D = Vector3.zero;
            gridRect.localScale = new Vector3(1, 1, 1);

            Transform newToggle = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_shop", "Gacha_warehouseToggle").transform);
            newToggle.name = "Toggle" + i;
            newToggle.SetParent(trnfPages);
            newToggle.GetComponent<Toggle>().group = trnfPages.GetComponent<ToggleGroup>();
            RectTransform toggleRect = newToggle.GetComponent<RectTransform>();
            toggleRect.anchoredPosition3D = Vector3.zero;
            toggleRect.localScale = new Vector3(1, 1, 1);
        }
    }
    #endregion

    /// <summary>
    /// Creates the character popup under the object named "Canvas2" (GameObject.Find returns null
    /// if it is missing, and the next call would then throw). The popup is then stretched with zero
    /// offsets and its events are subscribed. OnDestroy undoes both subscriptions and destroys the
    /// popup.
    /// </summary>
    private void OnCreatePopupCharacterPopup()
    {
        GameObject newPopup = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_popupcharacter", "PanelPopupCharacterPopup"));
        RectTransform newPopupRect = newPopup.transform.GetComponent<RectTransform>();
        newPopupRect.name = "PanelPopupCharacterPopup";
        newPopupRect.SetParent(GameObject.Find("Canvas2").transform);
        newPopupRect.anchoredPosition3D = new Vector3(0f, 0f, 0f);
        newPopupRect.offsetMax = new Vector2(0f, 0f);
        newPopupRect.offsetMin = new Vector2(0f, 0f);
        newPopupRect.localScale = new Vector3(1f, 1f, 1f);
        newPopupRect.localEulerAngles = new Vector3(0f, 0f, 0f);
        _popupCharacterCtrl = newPopup.GetComponent<PopupCharacterPopupControl>();
        _popupCharacterCtrl = newPopupRect.GetComponent<PopupCharacterPopupControl>();

        _popupCharacterCtrl.ExtendSlots += OnExtendSlots;
        // The handler added is the Invoke method of the current OnPlaySound delegate. Removing it
        // in OnDestroy matches only while OnPlaySound still refers to that same delegate instance.
        _popupCharacterCtrl.PlaySound += OnPlaySound.Invoke;
    }

    /// <summary>
    /// Stops coroutines, detaches and destroys the character popup, destroys the parent object of
    /// the gacha detail transform, and then saves both withdraw flags.
    /// </summary>
    private void OnDestroy()
    {
        StopAllCoroutines();

        if (_popupCharacterCtrl != null)
        {
            _popupCharacterCtrl.ExtendSlots -= OnExtendSlots;
            _popupCharacterCtrl.PlaySound -= OnPlaySound.Invoke;
            Destroy(_popupCharacterCtrl.gameObject);
        }

        if (m_trPopupGachaDetail != null)
        {
            Destroy(m_trPopupGachaDetail.parent.gameObject);
        }

        // Convert.ToInt32 stores true as 1 and false as 0.
        PlayerPrefs.SetInt("UserPickWarehouseAuto", Convert.ToInt32(_isItemWithdrawAuto));
        PlayerPrefs.SetInt("UserPickPetWarehouseAuto", Convert.ToInt32(_isPetWithdrawAuto));
    }

    /// <summary>
    /// Forwards the requested slot count as a type-2 extension and then closes the extend dialog of
    /// the character popup. This is only called while _popupCharacterCtrl is set, because the
    /// subscription is made in OnCreatePopupCharacterPopup.
    /// </summary>
    private void OnExtendSlots(int nSlotCnt)
    {
        ExtendSlots(2, nSlotCnt); // 창고슬롯 2
        _popupCharacterCtrl.CloseExtendSlot();
    }
}
