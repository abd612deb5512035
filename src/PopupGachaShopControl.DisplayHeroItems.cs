/*
 * Fills the gacha shop popup's slots and info panels for gear, items and pets. It finds child
 * transforms by name, toggles them, sets texts from Config.instance.Dic and assigns sprites loaded
 * through Config.instance.LoadBundleAsset. Gear slots compare the gear against what _character has
 * equipped and against the selected play character's battle power to pick an up or down marker.
 * The equipment info panel and the item box popup are built from bundle prefabs under "Canvas2" on
 * first use and reused afterwards. DisplayHeroItem reads _panelEquipmentInfo without creating it,
 * so DisplayPopupEquipmentInfo must run first, while DisplayQuestHeroItemInfo creates the panel
 * itself when it is null.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;
using ClientCommon;

public partial class PopupGachaShopControl : MonoBehaviour
{
    // 인벤토리 내 장비 슬롯에서 이미지 갱신 함수
    void DisplayHeroGearImage(Transform trnfSlot, HeroGear heroGear, bool bBattlePoint = true)
    {
        // Identified gear gets the full treatment of icon, enchant value, option badge, ownership,
        // up/down marker and lock; unidentified gear falls to the reduced branch below.
        if (heroGear.Identified == true)
        {
            trnfSlot.Find("ImageEquipment").gameObject.SetActive(true);
            // The icon sprite name is built from the gear id, so GearId 1234 loads "eqmt_1234"
            // from the gui_equipments bundle.
            trnfSlot.Find("ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + heroGear.GearId);

            // Only some slot layouts have a "Value" child, so it is touched only when present.
            if (trnfSlot.Find("Value") != null)
            {
                // The label is hidden at awakening level 0, but its text is still formatted so it
                // is ready when the level is non-zero.
                trnfSlot.Find("Value").gameObject.SetActive(heroGear.EnchantAwakeningLevel != 0);
                trnfSlot.Find("Value").GetComponent<Text>().text = String.Format(Config.instance.Dic["A02_TXT_131"], heroGear.EnchantAwakeningLevel);
            }

            // Any non-zero total of the five bless stats shows the option badge, whose sprite is
            // picked by grade with two digits, so Grade 3 loads "opt_03".
            if (heroGear.BlessAgility + heroGear.BlessIntelligence +
                heroGear.BlessStamina + heroGear.BlessStrength + heroGear.BlessCritical > 0)
            {
                trnfSlot.Find("ImageOption").gameObject.SetActive(true);
                trnfSlot.Find("ImageOption").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "opt_" + heroGear.Grade.ToString("00"));
            }
            else
            {
                trnfSlot.Find("ImageOption").gameObject.SetActive(false);
            }

            if (heroGear.Owned == true)
            {
                trnfSlot.Find("ImageBelong").gameObject.SetActive(true);
            }
            else
            {
                trnfSlot.Find("ImageBelong").gameObject.SetActive(false);
            }

            // bBattlePoint defaults to true, which is what DisplayInventoryHeroGear passes; false
            // always hides the up/down marker.
            if (bBattlePoint == true)
            {
                // 소유한 캐릭터 또는 착용할 수 없는 캐릭터가 가진 아이템에 대해서는 증감 표시를 하지 않는다.
                if ((heroGear.CharacterId != 0) && (heroGear.CheckCharacterType == false))
                {
                    trnfSlot.Find("UpDown").gameObject.SetActive(false);
                }
                else
                {
                    // The gear's EquippedSlotId selects which of _character's equipped pieces the
                    // new gear is measured against.
                    int nIndex = heroGear.EquippedSlotId;
                    HeroGear temp = _character.GetEquippedHeroGear(nIndex);
                    HeroGear temp2 = null;
                    // Slots 2 and 4 are paired with slots 3 and 5. The weaker piece of the pair
                    // becomes the comparison target: slot 2 at 500 and slot 3 at 300 picks slot 3.
                    // An empty second slot makes temp null, and an empty first slot leaves temp
                    // null.
                    if ((nIndex == 2) || (nIndex == 4))
                    {
                        temp2 = _character.GetEquippedHeroGear(nIndex + 1);
                        if (temp != null)
                        {
                            if ((temp2 == null) || (temp.BattlePoint > temp2.BattlePoint))
                            {
                                temp = temp2;
                            }
                        }
                    }
                    // An empty target slot means any gear would be an upgrade, so the up arrow
                    // shows without computing battle power. Slot 7 is excluded and always goes to
                    // the battle power comparison.
                    if ((temp == null) && (heroGear.EquippedSlotId != 7))
                    {
                        trnfSlot.Find("UpDown").gameObject.SetActive(true);
                        trnfSlot.Find("UpDown/ImageUp").gameObject.SetActive(true);
                        trnfSlot.Find("UpDown/ImageDown").gameObject.SetActive(false);
                    }
                    else
                    {
                        // The expected battle power with this gear equipped is compared with the
                        // current value. Higher shows the up arrow, lower shows the down arrow,
                        // and equal hides the marker.
                        int nBattlePower = Config.instance.SelectedPlayCharacter.GetExpectBattlePower(heroGear);
                        if (nBattlePower > Config.instance.SelectedPlayCharacter.BattlePower)
                        {
                            trnfSlot.Find("UpDown").gameObject.SetActive(true);
                            trnfSlot.Find("UpDown/ImageUp").gameObject.SetActive(true);
                            trnfSlot.Find("UpDown/ImageDown").gameObject.SetActive(false);
                        }
                        else if (nBattlePower < Config.instance.SelectedPlayCharacter.BattlePower)
                        {
                            trnfSlot.Find("UpDown").gameObject.SetActive(true);
                            trnfSlot.Find("UpDown/ImageUp").gameObject.SetActive(false);
                            trnfSlot.Find("UpDown/ImageDown").gameObject.SetActive(true);
                        }
                        else
                        {
                            trnfSlot.Find("UpDown").gameObject.SetActive(false);
                        }
                    }
                }
            }
            else
            {
                trnfSlot.Find("UpDown").gameObject.SetActive(false);
            }

            // The lock overlay shows whenever the selected play character cannot wear the gear.
            if (Config.instance.SelectedPlayCharacter.IsWearable(heroGear) == true)
            {
                trnfSlot.Find("ImageItemLock").gameObject.SetActive(false);
            }
            else
            {
                trnfSlot.Find("ImageItemLock").gameObject.SetActive(true);
            }

            // The count text is styled by SetTierTextColor, and the frame sprite follows the gear
            // grade, so Grade 5 loads "grd_05".
            SetTierTextColor(trnfSlot.Find("TextCount"), heroGear);
            trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + heroGear.Grade.ToString("00"));
            // The disabled overlay is cleared only when the slot layout has one.
            if(trnfSlot.Find("ImageItemDis") != null)
            {
                trnfSlot.Find("ImageItemDis").gameObject.SetActive(false);
            }
        }
        else
        {
            // Unidentified gear hides the option badge, the up/down marker and the lock. It always
            // uses the "grd_01" frame whatever its real grade, and it shows the ImageItemDis
            // overlay with its inner image. This branch expects that overlay to exist.
            trnfSlot.Find("ImageOption").gameObject.SetActive(false);
            trnfSlot.Find("ImageEquipment").gameObject.SetActive(true);
            trnfSlot.Find("ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + heroGear.GearId);
            if (heroGear.Owned == true)
            {
                trnfSlot.Find("ImageBelong").gameObject.SetActive(true);
            }
            else
            {
                trnfSlot.Find("ImageBelong").gameObject.SetActive(false);
            }
            trnfSlot.Find("UpDown").gameObject.SetActive(false);
            trnfSlot.Find("ImageItemLock").gameObject.SetActive(false);
            SetTierTextColor(trnfSlot.Find("TextCount"), heroGear);
            trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + "01");
            trnfSlot.Find("ImageItemDis").gameObject.SetActive(true);
            trnfSlot.Find("ImageItemDis/Image").gameObject.SetActive(true);
        }
    }

    // 다수 획득 전시회 하나의 정보를 표시해주는 함수
    void DisplayHeroItem(HeroItem heroItem, int nCount, bool bOwn)
    {
        // Resets the shared _countItem to 1 each time an item's info is shown.
        _countItem = 1;
        // _panelEquipmentInfo must already exist, which DisplayPopupEquipmentInfo ensures.
        Transform trnfInfo = _panelEquipmentInfo.Find("EquipmentInfo/ImageItemInfo");

        trnfInfo.Find("ItemName").GetComponent<Text>().text = heroItem.Item.Name;

        // For item type 22 the id carries the grade in its last digit. The icon uses the id
        // rounded down to a multiple of ten and the frame uses the remainder, so ItemId 50123
        // loads "item_50120" and "grd_03".
        if (heroItem.Item.ItemType == 22)
        {
            trnfInfo.Find("Item/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + heroItem.ItemId / 10 * 10);
            trnfInfo.Find("Item/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + (heroItem.ItemId % 10).ToString("00"));
        }
        else
        {
            trnfInfo.Find("Item/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + heroItem.Item.ItemId);
            trnfInfo.Find("Item/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + heroItem.Item.Grade.ToString("D2"));
        }

        trnfInfo.Find("Item/TextJob").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_185"];
        trnfInfo.Find("Item/TextJob/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_213"];

        // A required level above _character.TotalLevel shows the lock and wraps both level texts
        // in the A03_TXT_211 format with red "FF0000". For example, a required level of 30 at
        // total level 25 takes this branch. A null requirement always takes the other branch.
        if ((heroItem.Item.CsRequiredHeroLevel != null) && (_character.TotalLevel < (int)heroItem.Item.CsRequiredHeroLevel))
        {
            string strColor = "FF0000";
            trnfInfo.Find("Item/ImageItemLock").gameObject.SetActive(true);

            trnfInfo.Find("Item/TextLvl").GetComponent<Text>().text = String.Format(Config.instance.Dic["A03_TXT_211"], strColor, Config.instance.Dic["A03_TXT_186"]);
            trnfInfo.Find("Item/TextLvl/Text").GetComponent<Text>().text = String.Format(Config.instance.Dic["A03_TXT_211"], strColor, String.Format(Config.instance.Dic["A03_TXT_059"], heroItem.Item.CsRequiredHeroLevel));
        }
        else
        {
            trnfInfo.Find("Item/ImageItemLock").gameObject.SetActive(false);

            trnfInfo.Find("Item/TextLvl").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_186"];
            // With a null requirement the level is formatted as null, which String.Format renders
            // as an empty string.
            trnfInfo.Find("Item/TextLvl/Text").GetComponent<Text>().text = String.Format(Config.instance.Dic["A03_TXT_059"], heroItem.Item.CsRequiredHeroLevel);
        }

        if (bOwn == true)
        {
            trnfInfo.Find("Item/ImageBelong").gameObject.SetActive(true);
        }
        else
        {
            trnfInfo.Find("Item/ImageBelong").gameObject.SetActive(false);
        }
        // Counts of 0 or less hide the count text instead of showing 0.
        if (nCount > 0)
        {
            trnfInfo.Find("Item/TextCount").gameObject.SetActive(true);
            trnfInfo.Find("Item/TextCount").GetComponent<Text>().text = nCount.ToString();
        }
        else
        {
            trnfInfo.Find("Item/TextCount").gameObject.SetActive(false);
        }

        // Ownership also picks which of the two gold icons sits next to the sell price, and
        // exactly one is shown.
        if (bOwn == true)
        {
            trnfInfo.Find("SellDiv/TextSellPrice/Text/ImageOwnGold").gameObject.SetActive(true);
            trnfInfo.Find("SellDiv/TextSellPrice/Text/ImageGold").gameObject.SetActive(false);
        }
        else
        {
            trnfInfo.Find("SellDiv/TextSellPrice/Text/ImageGold").gameObject.SetActive(true);
            trnfInfo.Find("SellDiv/TextSellPrice/Text/ImageOwnGold").gameObject.SetActive(false);
        }

        trnfInfo.Find("Item/TextType").GetComponent<Text>().text = heroItem.Item.ItemTypeName;
        trnfInfo.Find("TextDescription").GetComponent<Text>().text = heroItem.Item.Description;
        // The sell price shown is the total for the stack, formatted with thousands separators, so
        // SellingPrice 1500 with nCount 3 shows "4,500".
        trnfInfo.Find("SellDiv/TextSellPrice/Text").GetComponent<Text>().text = (heroItem.Item.SellingPrice * nCount).ToString("#,##0");
        // The max button and stepper are hidden because this panel only displays the item and does
        // not sell it.
        trnfInfo.Find("SellDiv/ButtonMax").gameObject.SetActive(false);
        trnfInfo.Find("SellDiv/TextCount/Stepper").gameObject.SetActive(false);
    }

    // 아이템 이미지 표시하는 함수
    void DisplayHeroItemImage(Transform trnfSlot, HeroItem heroItem, int nCnt)
    {
        // The lock is updated only for item types 1 and 2. Other types leave ImageItemLock as the
        // slot last had it.
        if(heroItem.Item.ItemType == 1 || heroItem.Item.ItemType == 2)
        {
            // A null required level, or one at or below _character.TotalLevel, clears the lock.
            if ((heroItem.Item.CsRequiredHeroLevel == null) || ((int)heroItem.Item.CsRequiredHeroLevel <= _character.TotalLevel))
            {
                trnfSlot.Find("ImageItemLock").gameObject.SetActive(false);
            }
            else
            {
                trnfSlot.Find("ImageItemLock").gameObject.SetActive(true);
            }
        }

        if (heroItem.Owned == true)
        {
            trnfSlot.Find("ImageBelong").gameObject.SetActive(true);
        }
        else
        {
            trnfSlot.Find("ImageBelong").gameObject.SetActive(false);
        }

        // Unlike DisplayHeroItem, the count is always shown here, including 0.
        trnfSlot.Find("TextCount").gameObject.SetActive(true);
        trnfSlot.Find("TextCount").GetComponent<Text>().text = nCnt.ToString();

        trnfSlot.Find("ImageEquipment").gameObject.SetActive(true);
        // Type 22 ids split into icon and grade the same way as in DisplayHeroItem: ItemId 50123
        // gives "item_50120" and "grd_03".
        if (heroItem.Item.ItemType == 22)
        {
            trnfSlot.Find("ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + heroItem.ItemId / 10 * 10);
            trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + (heroItem.ItemId % 10).ToString("00"));
        }
        else
        {
            trnfSlot.Find("ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + heroItem.ItemId);
            trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + heroItem.Item.Grade.ToString("D2"));
        }
    }

    // 펫 정보 표시하는 함수
    void DisplayHeroPet(PetInventorySlot inventory, PetInfoType type)
    {
        // A null slot shows nothing.
        if (inventory == null)
        {
            return;
        }

        // Warehouse and Inventory requests are dropped when _character's matching list no longer
        // holds a slot with that SlotNo. Gacha requests skip this check.
        if (type == PetInfoType.Warehouse)
        {
            if (_character.PickPetWarehouseSlotList.Find(match => match.SlotNo == inventory.SlotNo) == null)
            {
                return;
            }
        }
        else if (type == PetInfoType.Inventory)
        {
            if (_character.PetInventorySlotList.Find(match => match.SlotNo == inventory.SlotNo) == null)
            {
                return;
            }
        }

        // The pet popup is created and its strings filled for this pet before _panelPetInfo is
        // read below.
        CreatePopupPetInfo();
        InitPetString(inventory.HeroPet);

        Transform trnfParent = _panelPetInfo.Find("BasicOption");
        // Existing listeners are removed first so that repeated openings do not stack close
        // handlers on the reused button.
        trnfParent.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfParent.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(delegate {
            if (_panelPetInfo != null)
            {
                _panelPetInfo.gameObject.SetActive(false);
            }
        });

        // Gacha and Inventory views hide both action buttons. Warehouse relabels the equip button
        // and wires it to withdraw the pet. Any other type leaves the buttons as they were.
        switch (type)
        {
            case PetInfoType.Gacha:
            case PetInfoType.Inventory:
                trnfParent.Find("Sections/ButtonSection/ButtonDisassemble").gameObject.SetActive(false);
                trnfParent.Find("Sections/ButtonSection/ButtonEquip").gameObject.SetActive(false);
                break;
            case PetInfoType.Warehouse:
                trnfParent.Find("Sections/ButtonSection/ButtonDisassemble").gameObject.SetActive(false);
                trnfParent.Find("Sections/ButtonSection/ButtonEquip").gameObject.SetActive(true);
                // Listeners are cleared before the new handler is added, so one click sends only
                // one withdraw request for the current slot.
                trnfParent.Find("Sections/ButtonSection/ButtonEquip").GetComponent<Button>().onClick.RemoveAllListeners();
                trnfParent.Find("Sections/ButtonSection/ButtonEquip/Text").GetComponent<Text>().text = Config.instance.Dic["A06_BTN_023"];
                // The handler captures inventory, so it uses the SlotNo of the pet shown when the
                // popup was opened.
                trnfParent.Find("Sections/ButtonSection/ButtonEquip").GetComponent<Button>().onClick.AddListener(delegate {
                    // 창고에서 인벤토리로 펫을 가져온다.
                    SendPickPetWarehouseWithdraw(inventory.SlotNo);

                    if (_panelPetInfo != null)
                    {
                        _panelPetInfo.gameObject.SetActive(false);
                    }
                });
                break;
        }
    }

    void DisplayHeroPetImage(Transform slot, PetInventorySlot inventory)
    {
        // The frame grade is the pet's PhaseId plus one, so PhaseId 0 loads "grd_01" and PhaseId 2
        // loads "grd_03".
        slot.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + (inventory.HeroPet.Pet.PhaseId + 1).ToString("00"));
        slot.Find("ImagePet").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_pet", "img_pet_" + inventory.HeroPet.PetId);
        slot.Find("ImagePet").gameObject.SetActive(true);

        // The level text comes from the A31_TXT_014 format filled with the pet's level.
        slot.Find("TextLevel").GetComponent<Text>().text = String.Format(Config.instance.Dic["A31_TXT_014"], inventory.HeroPet.Level);
        slot.Find("TextLevel").gameObject.SetActive(true);
    }

    void DisplayInventoryHeroGear(Transform trnfSlot, InventorySlot inventorySlot)
    {
        HeroGear heroGear;

        // The slot must hold a HeroGear, because the `as` cast yields null for any other item.
        heroGear = inventorySlot.SlotItem as HeroGear;

        // The default bBattlePoint of true turns on the up/down comparison for inventory gear.
        DisplayHeroGearImage(trnfSlot, heroGear);
    }

    void DisplayInventoryHeroItem(Transform trnfSlot, InventorySlot inventorySlot)
    {
        HeroItem heroItem;

        // The slot must hold a HeroItem, because the `as` cast yields null for any other item.
        heroItem = inventorySlot.SlotItem as HeroItem;

        // The inventory slot's stack count becomes the displayed count.
        DisplayHeroItemImage(trnfSlot, heroItem, inventorySlot.Count);
    }

    // 장비 획득 정보창 표시해주는 함수
    void DisplayPopupEquipmentInfo()
    {
        // The panel is instantiated only once and kept in _panelEquipmentInfo. Later calls just
        // reactivate it.
        if (_panelEquipmentInfo == null)
        {
            GameObject obj = Config.instance.LoadBundleAsset<GameObject>("gui_shop", "Gacha_PopupEquipmentInfo");
            _panelEquipmentInfo = Instantiate(obj.transform);
            _panelEquipmentInfo.name = "PopupEquipmentInfo";
            RectTransform rectTransform = _panelEquipmentInfo.GetComponent<RectTransform>();
            // The parent is found by the name "Canvas2", so that object must exist in the scene
            // when this runs.
            rectTransform.SetParent(GameObject.Find("Canvas2").transform);
            rectTransform.anchoredPosition3D = new Vector3(1.0f, 1.0f, 1.0f);
            // Zero offsets make the panel's rect match its anchors inside the canvas.
            rectTransform.offsetMax = new Vector2(0.0f, 0.0f);
            rectTransform.offsetMin = new Vector2(0.0f, 0.0f);
            rectTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            rectTransform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);

            // These static labels are set only when the panel is created, because their texts do
            // not depend on the item shown.
            _panelEquipmentInfo.Find("EquipmentInfo/ImageEquipmentInfo/Buttons/ButtonOut/Text").GetComponent<Text>().text = Config.instance.Dic["A21_BTN_086"];
            _panelEquipmentInfo.Find("EquipmentInfo/ImageItemInfo/Buttons/ButtonOut/Text").GetComponent<Text>().text = Config.instance.Dic["A21_BTN_086"];

            // 미감정인 경우 텍스트들
            _panelEquipmentInfo.Find("EquipmentInfo/ImageUndefinedItem/TextDescription").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_184"];
            _panelEquipmentInfo.Find("EquipmentInfo/ImageUndefinedItem/Item/TextBattlePower").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_181"];
            _panelEquipmentInfo.Find("EquipmentInfo/ImageUndefinedItem/Item/TextBattlePower/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_182"];

            _panelEquipmentInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextSellPrice").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_188"];

            _panelEquipmentInfo.gameObject.SetActive(true);
        }
        else
        {
            _panelEquipmentInfo.gameObject.SetActive(true);
        }
    }

    // 가챠 박스 팝업창 표시해주는 함수
    void DisplayPopupItemBox()
    {
        // The item box is created once and cached in _panelItemBox. Setup and listeners below run
        // only on that first call.
        if (_panelItemBox == null)
        {
            _panelItemBox = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_shop", "Gacha_PopupItemBox")).transform;
            _panelItemBox.transform.parent = GameObject.Find("Canvas2").transform;
            _panelItemBox.name = "Gacha_PopupItemBox";
            RectTransform rectTransform = _panelItemBox.GetComponent<RectTransform>();
            rectTransform.anchorMax = Vector2.one;
            rectTransform.anchorMin = Vector2.zero;
            rectTransform.anchoredPosition3D = Vector3.zero;
            rectTransform.localScale = Vector3.one;
            rectTransform.localEulerAngles = Vector3.zero;
            rectTransform.sizeDelta = new Vector2(1920.0f, 1080.0f);

            // Listeners are cleared on the fresh instance before wiring. Button10 and Button1 are
            // left without handlers here.
            _panelItemBox.Find("ButtonOpen").GetComponent<Button>().onClick.RemoveAllListeners();
            _panelItemBox.Find("Buttons/Button10").GetComponent<Button>().onClick.RemoveAllListeners();
            _panelItemBox.Find("Buttons/Button1").GetComponent<Button>().onClick.RemoveAllListeners();
            _panelItemBox.Find("Buttons/ButtonOk").GetComponent<Button>().onClick.RemoveAllListeners();

			_panelItemBox.Find("ButtonOpen").GetComponent<Button>().onClick.AddListener(() => {
                StartCoroutine(TurnOverAllCards());
            });

            // The OK button gets two listeners that run in the order added. The first hides the
            // FakeBackground sibling of _panelBackground and closes the popup, and the second
            // plays the button sound.
            _panelItemBox.Find("Buttons/ButtonOk").GetComponent<Button>().onClick.AddListener(delegate {
                _panelBackground.parent.Find("FakeBackground").gameObject.SetActive(false);
                ClosePopupItemBox();
            });

            _panelItemBox.Find("Buttons/ButtonOk").GetComponent<Button>().onClick.AddListener(delegate {
                OnPlaySound("BTN");
            });

            _panelItemBox.Find("ButtonOpen/Text").GetComponent<Text>().text = Config.instance.Dic["A21_BTN_095"];
            _panelItemBox.Find("Buttons/Button10/Text").GetComponent<Text>().text = Config.instance.Dic["A21_BTN_068"];
            _panelItemBox.Find("Buttons/Button1/Text").GetComponent<Text>().text = Config.instance.Dic["A21_BTN_067"];
            _panelItemBox.Find("Buttons/ButtonOk/Text").GetComponent<Text>().text = Config.instance.Dic["A21_BTN_085"];

            _panelItemBox.Find("Camera").GetComponent<Camera>().farClipPlane = 10000.0f;		//iphone5에서 가챠 배경화면 안나오는 문제 수정.
            // Both animators are cached once here for the single and ten-pull reveal animations.
            _gachaAnimator1x = _panelItemBox.Find("ImageItem").GetComponent<Animator>();		//가챠 애니메이션 1x
            _gachaAnimator10x = _panelItemBox.Find("ImageItems10").GetComponent<Animator>();	//가챠 애니메이션 10x
        }

        // Moving the box to the first sibling draws it behind the other children of Canvas2.
        _panelItemBox.SetAsFirstSibling();
        _panelItemBox.gameObject.SetActive(true);
        // Both card groups are hidden on every opening, so a new pull starts with no cards
        // visible.
        _panelItemBox.Find("ImageItem").gameObject.SetActive(false);
        _panelItemBox.Find("ImageItems10").gameObject.SetActive(false);
    }

    // 가챠 이펙트 표시해주는 함수
    void DisplayPopupItemBoxEffect()
    {
        // Any previous effect is destroyed so that only one gacha effect exists at a time.
        if (_gachaEffect != null)
        {
            Destroy(_gachaEffect);
        }

        // _isPick1x chooses both the background music and the effect prefab. Only the ten-pull
        // path also starts the PlayGachaSound coroutine.
        if (_isPick1x)
        {
            ((InGame)InGameController.Inst.ControlledView).PlayBGM("BGM_A_Gacha_1", false);
        }
        else
        {
            ((InGame)InGameController.Inst.ControlledView).PlayBGM("BGM_A_Gacha10_1", false);
            StartCoroutine(PlayGachaSound());
        }

        // The effect is parented to this control's transform and named "GachaBox" whichever prefab
        // was loaded.
        _gachaEffect = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_shop", _isPick1x ? "GatchaBox" : "GatchaBox10x"));
        _gachaEffect.transform.parent = transform;
        _gachaEffect.name = "GachaBox";
    }

    void DisplayQuestHeroItemInfo(HeroItem heroItem, int nCount, bool bOwn)
    {
        // Unlike DisplayHeroItem, this method creates and shows the info panel itself when it does
        // not exist yet.
        if (_panelEquipmentInfo == null)
        {
            DisplayPopupEquipmentInfo();
        }

        // Quest items use their own ImageQuestItemInfo section of the shared equipment info panel.
        Transform trnfInfo = _panelEquipmentInfo.Find("EquipmentInfo/ImageQuestItemInfo");

        Item item = heroItem.Item;

        trnfInfo.Find("ItemName").GetComponent<Text>().text = item.Name;

        Transform panelItem = trnfInfo.Find("Item");

        panelItem.Find("TextType").GetComponent<Text>().text = item.ItemTypeName;
        panelItem.Find("ImageEquipment").gameObject.SetActive(true);
        // The icon always uses the full ItemId, without the type 22 split used by the other item
        // displays.
        panelItem.Find("ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + heroItem.ItemId);

        if (bOwn == true)
        {
            panelItem.Find("ImageBelong").gameObject.SetActive(true);
        }
        else
        {
            panelItem.Find("ImageBelong").gameObject.SetActive(false);
        }

        // The count is always written, including 0, and the count text's visibility is never
        // changed here.
        panelItem.Find("TextCount").GetComponent<Text>().text = nCount.ToString();
        trnfInfo.Find("TextDescription").GetComponent<Text>().text = item.Description;
    }
}
