/*
 * Builds and wires the three left-hand panels of the reinforcement popup and the gear lists on its
 * right-hand side. Each Init method fills one LeftDisplay child and its RightDisplay toggle group
 * with text from Config.instance.Dic. It then binds slot, apply and inventory-toggle handlers, and
 * these handlers read the shared m_selectedGear and m_previewGear fields. FindGear gathers the
 * selected character's equipped gear and identified inventory gear, sorts both lists with
 * SortGearList and adds one RefineryItem row per gear. RefreshGear gathers and sorts the same way,
 * but it reuses, hides or appends rows on the boards that already exist.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class PopupReinforceControl : MonoBehaviour
{
    #region Initialize Display

    /// <summary>
    /// Sets up Display0 and the Toggles0 group on the right. Every handler bound here reads
    /// m_selectedGear when it fires, not when it is bound, so the panel follows whatever gear is
    /// selected later.
    /// </summary>
    private void InitEnchantGear()
    {
        // The Find paths here are fixed to the prefab hierarchy. A renamed child makes Find return
        // null, and the GetComponent call on that line then throws.
        Transform trnfLeft = transform.Find("LeftDisplay/Display0");
        trnfLeft.Find("SlotTopLeft/ImageTextFrame/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_001"];
        trnfLeft.Find("SlotTopRight/ImageTextFrame/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_002"];
        trnfLeft.Find("ImageMidBg/TextDescription").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_003"];
        trnfLeft.Find("ImageBotLeftBg/TextGold").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_004"];
        trnfLeft.Find("ImageBotRightBg/TextSuccess").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_005"];
        trnfLeft.Find("ImageMidBg/Resource/ResourcesSlot/SlotProtection/TextName").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_011"];
        trnfLeft.Find("ImageMidBg/Resource/Toggles/ToggleRight/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_012"];
        trnfLeft.Find("ImageMidBg/Resource/Toggles/ToggleLeft/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_178"];
        trnfLeft.Find("ButtonApply/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_008"];

        // The right side is shared by all three Init methods. Each method labels and binds only
        // its own toggle group: Toggles0, Toggles1 or Toggles2.
        Transform trnfRight = transform.Find("RightDisplay");
        trnfRight.Find("Toggles0/Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_009"];
        trnfRight.Find("Toggles0/Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_010"];

        // SlotTopCenter may be absent from this display. The reset to the empty frame runs only
        // when it exists, and so does the click binding further down.
        if (trnfLeft.Find("SlotTopCenter") != null)
        {
            Transform trnfSlotTopCenter = trnfLeft.Find("SlotTopCenter");
            trnfSlotTopCenter.Find("TextValue").gameObject.SetActive(false);
            trnfSlotTopCenter.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
            trnfSlotTopCenter.Find("ImageItem").gameObject.SetActive(false);
            trnfSlotTopCenter.Find("ImageArrow").gameObject.SetActive(false);
            trnfSlotTopCenter.Find("ImageDefault").gameObject.SetActive(true);
        }

        // RemoveAllListeners clears the runtime listeners before AddListener. Without it, a second
        // call to InitEnchantGear would stack a duplicate handler, and one click would open the
        // popup twice.
        trnfLeft.Find("SlotTopLeft").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfLeft.Find("SlotTopLeft").GetComponent<Button>().onClick.AddListener(delegate
        {
            // Clicking the left slot previews the gear at its current level. The popup opens only
            // for enchantable gear, and a click with no selection does nothing.
            if (m_selectedGear != null)
            {
                m_previewGear = m_selectedGear;

                if (m_selectedGear.IsEnchantable)
                {
                    OpenGearPopup(m_previewGear, true);
                }
            }
        });
        trnfLeft.Find("SlotTopRight").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfLeft.Find("SlotTopRight").GetComponent<Button>().onClick.AddListener(delegate
        {
            if (m_selectedGear != null)
            {
                // Ultimate gear follows its own path and does not step the level. With no material
                // chosen, it shows the gear as it is, under the same enchantable check as the left
                // slot.
                if (m_selectedGear.Gear.IsUltimateGear == true)
                {
                    if (m_gearMaterial == null)
                    {
                        if (m_selectedGear.IsEnchantable)
                        {
                            OpenGearPopup(m_selectedGear, true);
                        }
                    }
                    else
                    {
                        // SetGearVariationUltimateNormalEnchant changes the selected gear for the
                        // popup and returns a result list. RestoreGearUltimateNormalEnchant gets
                        // that list back right after OpenGearPopup, so the popup sees the changed
                        // gear and the gear is then put back.
                        List<GearUltimateNormalEnchantResult> resultList = SetGearVariationUltimateNormalEnchant();
                        OpenGearPopup(m_selectedGear, true);
                        RestoreGearUltimateNormalEnchant(resultList);
                    }
                }
                else
                {
                    // The level is raised by one only for the OpenGearPopup call and then set back
                    // to the saved value. For example, a gear at EnchantLevel 7 opens the popup as
                    // level 8 and is at 7 again afterwards, so the popup must read the level
                    // during the call.
                    int nLevel = m_selectedGear.EnchantLevel;
                    m_previewGear = m_selectedGear;
                    m_previewGear.EnchantLevel = m_selectedGear.EnchantLevel + 1;
                    OpenGearPopup(m_previewGear, true);
                    m_previewGear.EnchantLevel = nLevel;
                }
            }

        });
        if (trnfLeft.Find("SlotTopCenter") != null)
        {
            trnfLeft.Find("SlotTopCenter").GetComponent<Button>().onClick.RemoveAllListeners();
            trnfLeft.Find("SlotTopCenter").GetComponent<Button>().onClick.AddListener(delegate
            {
                if (m_selectedGear != null)
                {
                    OpenAdjuvantInsertPopup();
                }
            }
            );
        }

        // The slot buttons register with InsertSoundEvent code 1 and the middle-panel toggles with
        // code 2. The same pairing is used in the other two panels.
        InsertSoundEvent(trnfLeft.Find("SlotTopLeft"), 1);
        InsertSoundEvent(trnfLeft.Find("SlotTopRight"), 1);
        InsertSoundEvent(trnfLeft.Find("ImageMidBg/Resource/Toggles/ToggleLeft"), 2);
        InsertSoundEvent(trnfLeft.Find("ImageMidBg/Resource/Toggles/ToggleRight"), 2);

        trnfLeft.Find("ButtonApply").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfLeft.Find("ButtonApply").GetComponent<Button>().onClick.AddListener(delegate
        {
            // The adjuvant popup is destroyed before any check. It therefore closes even when the
            // press ends early with a toast.
            DestroyPopupAdjuvantInsert();

            // 강화 전 체크
            if (m_selectedGear == null)
            {
                ToastingEvent.Invoke(Config.instance.Dic["A05_TXT_176"], 0, ToastPosition.Center);
                return;
            }
            else
            {
                // Ultimate gear cannot be applied without a material. The press stops with the
                // A05_TXT_255 toast and sends nothing.
                if (m_selectedGear.Gear.IsUltimateGear == true && m_gearMaterial == null)
                {
                    ToastingEvent.Invoke(Config.instance.Dic["A05_TXT_255"], 0, ToastPosition.Center);
                    return;
                }
            }
            // The list is cleared first, so no alert codes from an earlier press are still there
            // when SetAlertCode runs.
            m_nAlertCodeList.Clear();
            SetAlertCode();

            // Only this panel calls CheckScrollAlert between SetAlertCode and ManageEventSending.
            // The other two apply buttons go straight to ManageEventSending.
            CheckScrollAlert();
            ManageEventSending();
        });
        InsertSoundEvent(trnfLeft.Find("ButtonApply"), 1);

        // Toggle index 0 and 1 each call On… when switched on and Off… when switched off. The
        // index is passed through unchanged.
        trnfRight.Find("Toggles0/Toggle0").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        trnfRight.Find("Toggles0/Toggle0").GetComponent<Toggle>().onValueChanged.AddListener(delegate (bool value)
        {
            if (value)
            {
                OnChangeInventoryToggleValue(0);
            }
            else
            {
                OffChangeInventoryToggleValue(0);
            }
        });

        trnfRight.Find("Toggles0/Toggle1").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        trnfRight.Find("Toggles0/Toggle1").GetComponent<Toggle>().onValueChanged.AddListener(delegate (bool value)
        {
            if (value)
            {
                OnChangeInventoryToggleValue(1);
            }
            else
            {
                OffChangeInventoryToggleValue(1);
            }
        }
        );

        InsertSoundEvent(trnfRight.Find("Toggles0/Toggle0"), 1);
        InsertSoundEvent(trnfRight.Find("Toggles0/Toggle1"), 1);
    }

    /// <summary>
    /// Sets up Display1 and the Toggles1 group. The structure matches InitEnchantGear, but the
    /// right slot steps AttrEnchantLevel instead of EnchantLevel, and there is no ultimate-gear
    /// branch and no centre slot.
    /// </summary>
    private void InitEnchantGearElemental()
    {
        Transform trnfLeft = transform.Find("LeftDisplay/Display1");
        trnfLeft.Find("SlotTopLeft/ImageTextFrame/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_021"];
        trnfLeft.Find("SlotTopRight/ImageTextFrame/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_022"];
        trnfLeft.Find("ImageMidBg/TextDescription").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_023"];
        trnfLeft.Find("ImageBotLeftBg/TextGold").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_024"];
        trnfLeft.Find("ImageMidBg/Resource/Toggles/ToggleLeft/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_179"];
        trnfLeft.Find("ButtonApply/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_012"];
        // The gauge text is formatted with 0 and 1 and the slider is set to 0, so the gauge starts
        // empty until other code updates it.
        trnfLeft.Find("ElimentEchantValueGage/Text_value").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_202"], 0, 1); //max
        trnfLeft.Find("ElimentEchantValueGage").GetComponent<Slider>().value = 0;

        Transform trnfRight = transform.Find("RightDisplay");
        trnfRight.Find("Toggles1/Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_013"];
        trnfRight.Find("Toggles1/Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_014"];


        // Unlike Display0, the left slot here opens the popup without checking IsEnchantable.
        trnfLeft.Find("SlotTopLeft").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfLeft.Find("SlotTopLeft").GetComponent<Button>().onClick.AddListener(delegate
        {
            if (m_selectedGear != null)
            {
                m_previewGear = m_selectedGear;
                OpenGearPopup(m_previewGear, true);
            }
        });
        trnfLeft.Find("SlotTopRight").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfLeft.Find("SlotTopRight").GetComponent<Button>().onClick.AddListener(delegate
        {
            if (m_selectedGear != null)
            {
                // The same one-level preview as in Display0, applied to AttrEnchantLevel. For
                // example, level 2 is shown as 3 in the popup and then set back to 2.
                int nLevel = m_selectedGear.AttrEnchantLevel;
                m_previewGear = m_selectedGear;
                // Both Debug.Log calls only write fields to the log. They do not change what the
                // popup shows.
                Debug.Log("Original : " + m_selectedGear.attrEnchantMaterialItemId);

                m_previewGear.AttrEnchantLevel = m_selectedGear.AttrEnchantLevel + 1;
                OpenGearPopup(m_previewGear, true);
                m_previewGear.AttrEnchantLevel = nLevel;
                Debug.Log("Original : " + m_selectedGear.ElementalId);
            }
        });
        InsertSoundEvent(trnfLeft.Find("SlotTopLeft"), 1);
        InsertSoundEvent(trnfLeft.Find("SlotTopRight"), 1);
        InsertSoundEvent(trnfLeft.Find("ImageMidBg/Resource/Toggles/ToggleLeft"), 2);

        trnfLeft.Find("ButtonApply").GetComponent<Button>().onClick.RemoveAllListeners();
        // This apply button only checks that a gear is selected. It does not destroy the adjuvant
        // popup or call CheckScrollAlert before sending.
        trnfLeft.Find("ButtonApply").GetComponent<Button>().onClick.AddListener(delegate
        {
            // 강화 전 체크
            if (m_selectedGear == null)
            {
                ToastingEvent.Invoke(Config.instance.Dic["A05_TXT_176"], 0, ToastPosition.Center);
                return;
            }
            m_nAlertCodeList.Clear();
            SetAlertCode();
            ManageEventSending();
        });
        InsertSoundEvent(trnfLeft.Find("ButtonApply"), 1);

        // Same toggle wiring as Toggles0, but on the Toggles1 group.
        trnfRight.Find("Toggles1/Toggle0").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        trnfRight.Find("Toggles1/Toggle0").GetComponent<Toggle>().onValueChanged.AddListener(delegate (bool value)
        {
            if (value)
            {
                OnChangeInventoryToggleValue(0);
            }
            else
            {
                OffChangeInventoryToggleValue(0);
            }
        });

        trnfRight.Find("Toggles1/Toggle1").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        trnfRight.Find("Toggles1/Toggle1").GetComponent<Toggle>().onValueChanged.AddListener(delegate (bool value)
        {
            if (value)
            {
                OnChangeInventoryToggleValue(1);
            }
            else
            {
                OffChangeInventoryToggleValue(1);
            }
        }
        );
        InsertSoundEvent(trnfRight.Find("Toggles1/Toggle0"), 1);
        InsertSoundEvent(trnfRight.Find("Toggles1/Toggle1"), 1);
    }

    /// <summary>
    /// Sets up Display2 and the Toggles2 group. Both top slots open the current gear unchanged.
    /// Five element toggles pick the target element through ChangeGoalElement.
    /// </summary>
    private void InitChangeGearElemental()
    {
        Transform trnfLeft = transform.Find("LeftDisplay/Display2");
        trnfLeft.Find("SlotTopLeft/ImageTextFrame/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_042"];
        trnfLeft.Find("SlotTopRight/ImageTextFrame/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_043"];
        trnfLeft.Find("ImageMidBg/TextDescription").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_044"];
        // This panel labels a TextDia field where the other two label TextGold.
        trnfLeft.Find("ImageBotLeftBg/TextDia").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_045"];
        trnfLeft.Find("ImageBotRightBg/TextSuccess").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_046"];
        trnfLeft.Find("ImageMidBg/Toggles/Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_052"];
        trnfLeft.Find("ImageMidBg/Toggles/Toggle2/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_053"];
        trnfLeft.Find("ImageMidBg/Toggles/Toggle3/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_054"];
        trnfLeft.Find("ImageMidBg/Toggles/Toggle4/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_055"];
        trnfLeft.Find("ImageMidBg/Toggles/Toggle5/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_056"];
        trnfLeft.Find("ButtonApply/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_015"];

        Transform trnfRight = transform.Find("RightDisplay");
        trnfRight.Find("Toggles2/Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_016"];
        trnfRight.Find("Toggles2/Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_017"];

        // Both slots show m_selectedGear with no level change. There is no enchantable check here.
        trnfLeft.Find("SlotTopLeft").GetComponent<Button>().onClick.AddListener(delegate
        {
            if (m_selectedGear != null)
            {
                m_previewGear = m_selectedGear;
                OpenGearPopup(m_previewGear, true);
            }
        });
        trnfLeft.Find("SlotTopRight").GetComponent<Button>().onClick.AddListener(delegate
        {
            if (m_selectedGear != null)
            {
                m_previewGear = m_selectedGear;
                OpenGearPopup(m_previewGear, true);
            }
        });
        InsertSoundEvent(trnfLeft.Find("SlotTopLeft"), 1);
        InsertSoundEvent(trnfLeft.Find("SlotTopRight"), 1);

        // The toggles are numbered 1 to 5 in the hierarchy, and that number is passed to
        // ChangeGoalElement as it is.
        for (int i = 1; i <= 5; i++)
        {
            // The loop variable is copied into tmpIndex because the lambda captures a variable,
            // not its value. A for-loop's i is a single variable shared by all iterations, so
            // without the copy every toggle would call ChangeGoalElement(6), the value i holds
            // when the loop ends.
            var tmpIndex = i;
            trnfLeft.Find("ImageMidBg/Toggles/Toggle" + tmpIndex).GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
            trnfLeft.Find("ImageMidBg/Toggles/Toggle" + tmpIndex).GetComponent<Toggle>().onValueChanged.AddListener(delegate (bool value)
            {
                if (value)
                {
                    // Only switching a toggle on changes the target element. Switching it off does
                    // nothing here.
                    ChangeGoalElement(tmpIndex);
                }
            });

            InsertSoundEvent(trnfLeft.Find("ImageMidBg/Toggles/Toggle" + tmpIndex), 2);
        }

        // The apply button follows the same order as Display1: selection check, clear the alert
        // list, SetAlertCode, then ManageEventSending.
        trnfLeft.Find("ButtonApply").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfLeft.Find("ButtonApply").GetComponent<Button>().onClick.AddListener(delegate
        {
            // 강화 전 체크
            if (m_selectedGear == null)
            {
                ToastingEvent.Invoke(Config.instance.Dic["A05_TXT_176"], 0, ToastPosition.Center);
                return;
            }
            m_nAlertCodeList.Clear();
            SetAlertCode();
            ManageEventSending();

        });
        InsertSoundEvent(trnfLeft.Find("ButtonApply"), 1);

        // Same toggle wiring as Toggles0 and Toggles1, but on the Toggles2 group.
        trnfRight.Find("Toggles2/Toggle0").GetComponent<Toggle>().onValueChanged.AddListener(delegate (bool value)
        {
            if (value)
            {
                OnChangeInventoryToggleValue(0);
            }
            else
            {
                OffChangeInventoryToggleValue(0);
            }
        }
        );

        trnfRight.Find("Toggles2/Toggle1").GetComponent<Toggle>().onValueChanged.AddListener(delegate (bool value)
        {
            if (value)
            {
                OnChangeInventoryToggleValue(1);
            }
            else
            {
                OffChangeInventoryToggleValue(1);
            }
        }
        );
        InsertSoundEvent(trnfRight.Find("Toggles2/Toggle0"), 1);
        InsertSoundEvent(trnfRight.Find("Toggles2/Toggle1"), 1);
    }

    /// <summary>
    /// Turns off every child toggle of the group so that each one's off-handler runs once, whatever
    /// its state was. Each child must carry a Toggle component, or GetComponent returns null and
    /// the call throws.
    /// </summary>
    private void SetAllToggleOff(Transform trnfToggleGroup)
    {
        for (int i = 0; i < trnfToggleGroup.childCount; i++)
        {
            int nIndex = i;

            // Setting isOn from true to false raises onValueChanged(false) through Unity's setter.
            // That covers the toggles that are on.
            if (trnfToggleGroup.GetChild(nIndex).GetComponent<Toggle>().isOn)
            {
                trnfToggleGroup.GetChild(nIndex).GetComponent<Toggle>().isOn = false;
            }
            else
            {
                // Setting isOn to false on a toggle that is already off raises no event. Invoking
                // onValueChanged(false) directly makes its listeners run anyway.
                trnfToggleGroup.GetChild(nIndex).GetComponent<Toggle>().onValueChanged.Invoke(false);
            }
        }
    }

    /// <summary>
    /// Rebuilds both gear lists from Config.instance.SelectedPlayCharacter and adds a new row per
    /// gear under the Equipped and Inventory boards. It does not remove existing rows, so calling
    /// it again adds rows next to the old ones. RefreshGear is the path that reuses them.
    /// </summary>
    private void FindGear()
    {
        // 장착 중인 아이템
        m_equippedGearList.Clear();

        for (int i = 0; i < Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Count; i++)
        {
            // Each equipped entry gives its HeroGear. The equipped list is not filtered by
            // Identified, unlike the inventory list.
            m_equippedGearList.Add(Config.instance.SelectedPlayCharacter.EquippedHeroGearList[i].HeroGear);
        }

        // 인벤토리에 있는 아이템
        m_invenGearList.Clear();
        for (int i = 0; i < Config.instance.SelectedPlayCharacter.InventoryList.Count; i++)
        {
            // SlotItem is cast to HeroGear only after SlotItemType matches ITEM_TYPE.GEAR. Other
            // item types never reach the cast.
            if (Config.instance.SelectedPlayCharacter.InventoryList[i].SlotItemType == (int)ITEM_TYPE.GEAR)
            {
                // Gear that is not identified is left out of the inventory list here. RefreshGear
                // applies the same filter.
                if (((HeroGear)Config.instance.SelectedPlayCharacter.InventoryList[i].SlotItem).Identified == true)
                {
                    m_invenGearList.Add((HeroGear)Config.instance.SelectedPlayCharacter.InventoryList[i].SlotItem);
                }
            }
        }

        // Both lists are sorted before the rows are built, so row order on each board follows
        // SortGearList.
        SortGearList(m_equippedGearList);
        SortGearList(m_invenGearList);

        // 기어 박스에 보이기
        CreateGearList(m_equippedGearList, m_trnfRightDisplay.Find("Equipped/Mask/Board"));
        CreateGearList(m_invenGearList, m_trnfRightDisplay.Find("Inventory/Mask/Board"));
    }

    /// <summary>
    /// Sorts in place. GearType is ascending. Within one type, a combined score is descending, and
    /// ties are broken by GearId descending. The comparer returns 0 only for equal GearId.
    /// </summary>
    private void SortGearList(List<HeroGear> gearList)
    {
        gearList.Sort(delegate (HeroGear gear1, HeroGear gear2)
        {
            // A lower GearType goes first (-1), and a higher one goes after (1). The score is
            // computed only when the types match.
            if (gear1.GearType < gear2.GearType)
            {
                return -1;
            }
            else if (gear1.GearType == gear2.GearType)
            {
                // The score weights Tier by 100000, Grade by 10000, EnchantAwakeningLevel by 100
                // and ElementalLevel by 1. For example, tier 3, grade 2, awakening 5 and elemental
                // 4 give 320504. Tier 3, grade 1, awakening 12 and elemental 0 give 311200, so the
                // first gear sorts ahead. The order matches tier, then grade, then awakening, then
                // elemental only while Grade stays below 10 and the two levels stay below 100.
                uint nGear1Point = 0; uint nGear2Point = 0;

                nGear1Point += (uint)(gear1.Tier * 100000);
                nGear1Point += (uint)(gear1.Grade * 10000);
                nGear1Point += (uint)(gear1.EnchantAwakeningLevel * 100);
                nGear1Point += (uint)gear1.ElementalLevel;

                nGear2Point += (uint)(gear2.Tier * 100000);
                nGear2Point += (uint)(gear2.Grade * 10000);
                nGear2Point += (uint)(gear2.EnchantAwakeningLevel * 100);
                nGear2Point += (uint)gear2.ElementalLevel;

                // Returning 1 when gear1 scores lower puts the higher score first.
                if (nGear1Point < nGear2Point)
                {
                    return 1;
                }
                else if (nGear1Point == nGear2Point)
                {
                    // The larger GearId goes first among gears with equal scores.
                    if (gear1.GearId < gear2.GearId)
                    {
                        return 1;
                    }
                    else if (gear1.GearId == gear2.GearId)
                    {
                        return 0;
                    }
                    else
                    {
                        return -1;
                    }
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                return 1;
            }
        });
    }

    /// <summary>
    /// Instantiates one RefineryItem row per gear under trnfParent and fills its Slot and Tab
    /// children. An empty list adds nothing, though the prefab is still loaded.
    /// </summary>
    private void CreateGearList(List<HeroGear> gearList, Transform trnfParent)
    {
        // The prefab is loaded from the gui_refinery bundle once and cached in m_objRefineryItem.
        // CreateGear uses the same cache.
        if (m_objRefineryItem == null)
        {
            m_objRefineryItem = Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "RefineryItem");
        }

        GameObject objRefineryItem;
        RectTransform trnfRefineryItem;

        for (int i = 0; i < gearList.Count; i++)
        {
            objRefineryItem = Instantiate<GameObject>(m_objRefineryItem);
            trnfRefineryItem = objRefineryItem.GetComponent<RectTransform>();
            // SetParent keeps the world transform by default. The lines after it therefore reset
            // the local position, offsets, scale and rotation so the row fits its parent.
            trnfRefineryItem.SetParent(trnfParent);
            trnfRefineryItem.anchoredPosition3D = Vector3.zero;
            trnfRefineryItem.offsetMin = Vector2.zero;
            trnfRefineryItem.offsetMax = Vector2.zero;
            trnfRefineryItem.localScale = Vector3.one;
            trnfRefineryItem.localRotation = Quaternion.Euler(Vector3.zero);

            // AssembleGearSlot and AssembleGearTab fill the row from the gear at the same list
            // index, so row order matches list order.
            AssembleGearSlot(objRefineryItem.transform.Find("Slot"), gearList[i]);
            AssembleGearTab(objRefineryItem.transform.Find("Tab"), gearList[i]);
        }
    }

    /// <summary>
    /// Adds one empty RefineryItem row under trnfParent and places it the same way as
    /// CreateGearList. The caller fills it afterwards.
    /// </summary>
    private void CreateGear(Transform trnfParent)
    {
        if (m_objRefineryItem == null)
        {
            m_objRefineryItem = Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "RefineryItem");
        }

        GameObject objRefineryItem = Instantiate<GameObject>(m_objRefineryItem);
        RectTransform trnfRefineryItem = objRefineryItem.GetComponent<RectTransform>();
        // SetParent makes the new row the last child. RefreshGear relies on this when it fills the
        // row through GetChild(i).
        trnfRefineryItem.SetParent(trnfParent);
        trnfRefineryItem.anchoredPosition3D = Vector3.zero;
        trnfRefineryItem.offsetMin = Vector2.zero;
        trnfRefineryItem.offsetMax = Vector2.zero;
        trnfRefineryItem.localScale = Vector3.one;
        trnfRefineryItem.localRotation = Quaternion.Euler(Vector3.zero);
    }

    /// <summary>
    /// Gathers and sorts the lists exactly as FindGear does, then brings each board's rows in line
    /// with the new lists without destroying any rows.
    /// </summary>
    private void RefreshGear()
    {
        // 장착 중인 아이템
        m_equippedGearList.Clear();

        for (int i = 0; i < Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Count; i++)
        {
            m_equippedGearList.Add(Config.instance.SelectedPlayCharacter.EquippedHeroGearList[i].HeroGear);
        }

        // 인벤토리에 있는 아이템
        m_invenGearList.Clear();
        // Inventory gear here is filtered by Identified, so the refreshed list matches the one
        // FindGear built.
        for (int i = 0; i < Config.instance.SelectedPlayCharacter.InventoryList.Count; i++)
        {
            if (Config.instance.SelectedPlayCharacter.InventoryList[i].SlotItemType == (int)ITEM_TYPE.GEAR
                && ((HeroGear)Config.instance.SelectedPlayCharacter.InventoryList[i].SlotItem).Identified == true)
            {
                m_invenGearList.Add((HeroGear)Config.instance.SelectedPlayCharacter.InventoryList[i].SlotItem);
            }
        }

        SortGearList(m_equippedGearList);
        SortGearList(m_invenGearList);

        // 기어 박스에 보이기

        // equipped
        Transform trnfBoard = m_trnfRightDisplay.Find("Equipped/Mask/Board");
        // Rows up to the list length are switched on and refilled, and the rest are hidden. For
        // example, 5 existing rows with 3 gears refill rows 0 to 2 and hide rows 3 and 4, which
        // can be reused on a later refresh.
        for (int i = 0; i < trnfBoard.childCount; i++)
        {
            if (i < m_equippedGearList.Count)
            {
                trnfBoard.GetChild(i).gameObject.SetActive(true);
                AssembleGearSlot(trnfBoard.GetChild(i).Find("Slot"), m_equippedGearList[i]);
                AssembleGearTab(trnfBoard.GetChild(i).Find("Tab"), m_equippedGearList[i]);
            }
            else
            {
                trnfBoard.GetChild(i).gameObject.SetActive(false);
            }
        }

        if (trnfBoard.childCount < m_equippedGearList.Count)
        {
            // The start value is read once, before any rows are added. With 5 rows and 7 gears,
            // the loop runs for i = 5 and 6. Each CreateGear call appends at index i, so
            // GetChild(i) is the new row.
            for (int i = trnfBoard.childCount; i < m_equippedGearList.Count; i++)
            {
                CreateGear(trnfBoard);
                AssembleGearSlot(trnfBoard.GetChild(i).Find("Slot"), m_equippedGearList[i]);
                AssembleGearTab(trnfBoard.GetChild(i).Find("Tab"), m_equippedGearList[i]);
            }
        }

        // inventory
        trnfBoard = m_trnfRightDisplay.Find("Inventory/Mask/Board");
        // The inventory board follows the same reuse, hide and append steps as the equipped board
        // above.
        for (int i = 0; i < trnfBoard.childCount; i++)
        {
            if (i < m_invenGearList.Count)
            {
                trnfBoard.GetChild(i).gameObject.SetActive(true);
                AssembleGearSlot(trnfBoard.GetChild(i).Find("Slot"), m_invenGearList[i]);
                AssembleGearTab(trnfBoard.GetChild(i).Find("Tab"), m_invenGearList[i]);
            }
            else
            {
                trnfBoard.GetChild(i).gameObject.SetActive(false);
            }
        }

        if (trnfBoard.childCount < m_invenGearList.Count)
        {
            // As with the equipped board, each appended row lands at index i, so GetChild(i) is
            // the row just created.
            for (int i = trnfBoard.childCount; i < m_invenGearList.Count; i++)
            {
                CreateGear(trnfBoard);
                AssembleGearSlot(trnfBoard.GetChild(i).Find("Slot"), m_invenGearList[i]);
                AssembleGearTab(trnfBoard.GetChild(i).Find("Tab"), m_invenGearList[i]);
            }
        }
    }

    #endregion //Initialize Display
}
