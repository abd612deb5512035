/*
 * Drives the gear list and the enchant panels: a toggle handler picks the equipped or inventory
 * gear list with its board, and FilterGear shows or hides each board row for the current display
 * tab (enchant, element or rune) and wires the visible rows. A row's Tab button, or direct mode
 * inside FilterGear, calls ActivateTabEvent. ActivateTabEvent moves the selection mark, resets the
 * shared cost and resource fields, and hands off to one Activate* method. That method looks up a
 * recipe in Config, fills m_enchantResourceList and the gold fields, then writes them into
 * m_trnfDisplay[0] or [1]. Row i of m_trnfNowBoard is treated as showing m_nowGearList[i], so the
 * list and the board are always swapped together before filtering.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public partial class PopupReinforceControl : MonoBehaviour
{
    /// <summary>
    /// Shows a row only when its gear fits the current display tab, then hides unidentified gear,
    /// and in direct mode selects m_selectedGear and scrolls to it. Visibility is decided purely by
    /// index, so child i of the board must belong to m_nowGearList[i], and the board needs at least
    /// as many children as the list.
    /// </summary>
    private void FilterGear()
    {
        RectTransform trnGearView = null;

        // Both branches use m_trnfNowBoard. They differ only in which panel is shown and which
        // scroll view is reset to the top, where 1 is the top in ScrollRect's normalized position.
        if (m_nInventoryIndex == 0)
        {
            m_trnfRightDisplay.Find("Inventory").gameObject.SetActive(false);
            m_trnfRightDisplay.Find("Equipped").gameObject.SetActive(true);
            trnGearView = m_trnfNowBoard;
            m_trnfRightDisplay.Find("Equipped").GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;
        }
        else if (m_nInventoryIndex == 1)
        {
            m_trnfRightDisplay.Find("Equipped").gameObject.SetActive(false);
            m_trnfRightDisplay.Find("Inventory").gameObject.SetActive(true);
            trnGearView = m_trnfNowBoard;
            m_trnfRightDisplay.Find("Inventory").GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;
        }

        switch (m_nDisplayIndex)
        {
            // Enchant tab: gear passes if it is enchantable, or if its EquippedSlotId is 12,
            // whether enchantable or not.
            case 0:
                for (int i = 0; i < m_nowGearList.Count; i++)
                {
                    if (m_nowGearList[i].IsEnchantable || m_nowGearList[i].EquippedSlotId == 12)
                    {
                        int nListIndex = i;
                        // Rows that pass are activated and get their buttons rebound, while
                        // failing rows are only deactivated.
                        DraftActiveRefineryGear(trnGearView.GetChild(nListIndex), nListIndex);
                    }
                    else
                    {
                        trnGearView.GetChild(i).gameObject.SetActive(false);
                    }
                }
                break;

            // Element tab: a row is hidden when attribute enchant is disabled or already at max.
            // For example, level 10 of max 10 hides the row, while 9 of max 10 shows it.
            case 1:
                for (int i = 0; i < m_nowGearList.Count; i++)
                {
                    if (!m_nowGearList[i].attrEnchantEnabled || m_nowGearList[i].AttrEnchantLevel >= m_nowGearList[i].MaxGearAttrEnchantLevel)
                    {
                        trnGearView.GetChild(i).gameObject.SetActive(false);
                    }
                    else
                    {
                        int nListIndex = i;
                        DraftActiveRefineryGear(trnGearView.GetChild(nListIndex), nListIndex);
                    }
                }
                break;

            // Rune tab: Grade 1 gear is excluded, along with gear whose rune enchant is disabled.
            case 2:
                for (int i = 0; i < m_nowGearList.Count; i++)
                {
                    if (!m_nowGearList[i].RuneEnchantEnabled || m_nowGearList[i].Grade == 1)
                    {
                        trnGearView.GetChild(i).gameObject.SetActive(false);
                    }
                    else
                    {
                        // Gear is runeable when at least one rune type allowed for its gear type has a
                        // setting and is either absent from the gear or below that setting's
                        // MaxValue. Rune types with no setting are ignored.
                        List<GearTypeRune> list = Config.instance.GearTypeRuneList.FindAll(
                            delegate (GearTypeRune item)
                            {
                                // The delegates capture i and j. FindAll and Find run them
                                // immediately within this iteration, so they see the current
                                // values.
                                return (item.GearType == m_nowGearList[i].GearType);
                            });

                        bool bIsRuneable = false;

                        for (int j = 0; j < list.Count; j++)
                        {
                            GearRuneEnchantSetting gress = Config.instance.GearRuneEnchantSettingList.Find(
                                delegate (GearRuneEnchantSetting item)
                                {
                                    return item.RuneId == list[j].RuneId;
                                });

                            if (gress != null)
                            {
                                if (m_nowGearList[i].HeroGearRuneList.Find(
                                delegate (HeroGearRune item)
                                {
                                    return item.RuneId == list[j].RuneId;
                                }) == null)
                                {
                                    bIsRuneable = true;
                                    break;
                                }
                                else
                                {
                                    // Worked example: a setting with MaxValue 5 and a gear rune
                                    // with Value 3 makes the gear runeable. A Value of 5 does not,
                                    // so the loop moves on to the next rune type.
                                    if (gress.MaxValue > m_nowGearList[i].HeroGearRuneList.Find(
                                    delegate (HeroGearRune item)
                                    {
                                        return item.RuneId == list[j].RuneId;
                                    }).Value)
                                    {
                                        bIsRuneable = true;
                                        break;
                                    }
                                }
                            }
                        }

                        if (bIsRuneable)
                        {
                            int nListIndex = i;
                            DraftActiveRefineryGear(trnGearView.GetChild(nListIndex), nListIndex);
                        }
                        else
                        {
                            trnGearView.GetChild(i).gameObject.SetActive(false);
                        }
                    }
                }
                break;
        }

        // Runs after the tab filters and overrides them, so unidentified gear stays hidden even if
        // it passed. The direct-mode hidden count below includes these rows.
        for (int i = 0; i < m_nowGearList.Count; i++)
        {
            if (!m_nowGearList[i].Identified)
                trnGearView.GetChild(i).gameObject.SetActive(false);
        }
        // Direct mode is dropped when the preselected gear no longer fits the current tab. Case 0
        // checks IsEnchantable without the slot-12 exception that the filter allows, and tab 2 has
        // no check here.
        if (m_bIsDirect)
        {
            switch (m_nDisplayIndex)
            {
                case 0: if (!m_selectedGear.Identified || !m_selectedGear.IsEnchantable) m_bIsDirect = false; break;

                case 1:
                    // A null selection leaves here, before the scroll code runs, with m_bIsDirect
                    // still set.
                    if (m_selectedGear == null) return;
                    if (!m_selectedGear.attrEnchantEnabled || m_selectedGear.AttrEnchantLevel >= m_selectedGear.MaxGearAttrEnchantLevel) m_bIsDirect = false;
                    break;
            }
        }

        if (m_bIsDirect)
        {
            // count is the number of hidden rows up to and including the selected one. The check
            // comes before the match test, so a hidden selected row also counts.
            int count = 0;

            for (int i = 0; i < m_nowGearList.Count; i++)
            {
                if (!trnGearView.GetChild(i).gameObject.activeSelf)
                    count++;

                if (m_nowGearList[i].AccountHeroGearId == m_selectedGear.AccountHeroGearId)
                {
                    // If no row matches, m_nSelectedItemIndex keeps its previous value.
                    m_nSelectedItemIndex = i;
                    break;
                }
            }

            // ActivateTabEvent reads m_nSelectedItemIndex and m_selectedGear, so it must run after
            // the search above.
            ActivateTabEvent();
            // Maps the row's vertical offset into the scroll range. With a board 1000 high, rows
            // 100 high and a row at y -450, the position is 1 - 450 / 900 = 0.5. The offset comes
            // from the child at the selected index minus the hidden count, while the subtracted
            // height comes from the selected child.
            trnGearView.parent.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = 1f - Mathf.Abs(trnGearView.GetChild(m_nSelectedItemIndex - count).GetComponent<RectTransform>().anchoredPosition.y)
                / (trnGearView.GetComponent<RectTransform>().rect.height - trnGearView.GetChild(m_nSelectedItemIndex).GetComponent<RectTransform>().rect.height);
            // Cleared so that a later refilter, such as a toggle change, does not reselect and
            // scroll again.
            m_bIsDirect = false;
        }
    }

    /// <summary>
    /// Activates one row and rebinds its two buttons to the list entry at nListIndex.
    /// RemoveAllListeners runs first because rows are reused on every filter pass; without it, each
    /// pass would stack another handler and one click would fire several times.
    /// </summary>
    private void DraftActiveRefineryGear(Transform trnfGear, int nListIndex)
    {
        trnfGear.gameObject.SetActive(true);

        trnfGear.Find("Slot").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfGear.Find("Slot").GetComponent<Button>().onClick.AddListener(() =>
        {
            // The index is captured per call, so each row's click points at its own position in
            // whichever list was current when the row was wired.
            m_nSelectedItemIndex = nListIndex;
            OpenGearPopup(m_nowGearList[nListIndex], false);
            PlaySound("BTN");
        });

        trnfGear.Find("Tab").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfGear.Find("Tab").GetComponent<Button>().onClick.AddListener(() =>
        {
            // Both selection fields are set before ActivateTabEvent, which moves the mark to row
            // m_nSelectedItemIndex and builds the panel from m_selectedGear.
            m_selectedGear = m_nowGearList[nListIndex];
            m_nSelectedItemIndex = nListIndex;

            ActivateTabEvent();
            PlaySound("BTN");
        });
    }

    /// <summary>
    /// Handles a toggle turning on. It restyles the label, then swaps m_nowGearList and
    /// m_trnfNowBoard together before FilterGear, which reads both. An index other than 0 or 1
    /// updates m_nInventoryIndex but leaves the previous list and board in place.
    /// </summary>
    private void OnChangeInventoryToggleValue(int nInventory)
    {
        // The path combines the display tab with the inventory index; for example, display 1 and
        // inventory 0 give "Toggles1/Toggle0".
        Toggle toggle = m_trnfRightDisplay.Find("Toggles" + m_nDisplayIndex + "/Toggle" + nInventory).GetComponent<Toggle>();
        ChangeInventoryToggleLabel(toggle);

        m_nInventoryIndex = nInventory;

        switch (nInventory)
        {
            case 0:
                m_nowGearList = m_equippedGearList;
                m_trnfNowBoard = m_trnfRightDisplay.Find("Equipped/Mask/Board").GetComponent<RectTransform>();
                break;

            case 1:
                m_nowGearList = m_invenGearList;
                m_trnfNowBoard = m_trnfRightDisplay.Find("Inventory/Mask/Board").GetComponent<RectTransform>();
                break;
        }

        FilterGear();
    }

    /// <summary>
    /// Counterpart for a toggle turning off: only the label is restyled, with no list swap and no
    /// refilter.
    /// </summary>
    private void OffChangeInventoryToggleValue(int nInventory)
    {
        Toggle toggle = m_trnfRightDisplay.Find("Toggles" + m_nDisplayIndex + "/Toggle" + nInventory).GetComponent<Toggle>();
        ChangeInventoryToggleLabel(toggle);
    }

    /// <summary>
    /// Styles the label from toggle.isOn, so it must be called after the toggle state has changed.
    /// The on state gets the first colour and an enabled Outline; the off state gets the second
    /// colour with the Outline disabled.
    /// </summary>
    private void ChangeInventoryToggleLabel(Toggle toggle)
    {
        Text textLable = toggle.transform.Find("Label").GetComponent<Text>();

        if (toggle.isOn)
        {
            textLable.color = new Color32(109, 60, 30, 255);
            textLable.GetComponent<Outline>().enabled = true;
        }
        else
        {
            textLable.color = new Color32(247, 215, 146, 255);
            textLable.GetComponent<Outline>().enabled = false;
        }
    }

    /// <summary>
    /// Shows only the toggle group for the current display tab and turns on its toggle for
    /// m_nInventoryIndex after clearing the group. The loop bound is m_trnfDisplay.Length, so a
    /// "Toggles{i}" child must exist for each display.
    /// </summary>
    private void ActivateInventory()
    {
        for (int i = 0; i < m_trnfDisplay.Length; i++)
        {
            if (i == m_nDisplayIndex)
            {
                SetAllToggleOff(m_trnfRightDisplay.Find("Toggles" + i));
                m_trnfRightDisplay.Find("Toggles" + i + "/Toggle" + m_nInventoryIndex).GetComponent<Toggle>().isOn = true;
                m_trnfRightDisplay.Find("Toggles" + i).gameObject.SetActive(true);
            }
            else
            {
                m_trnfRightDisplay.Find("Toggles" + i).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Moves the selection mark onto the selected row, clears the shared cost fields, then builds
    /// the panel for the current tab. Every path here relies on m_selectedGear and
    /// m_nSelectedItemIndex pointing at the same row.
    /// </summary>
    private void ActivateTabEvent()
    {
        //선택한 장비에 선택 마크를 옮긴다
        m_trnfSelectMark.SetParent(m_trnfNowBoard.GetChild(m_nSelectedItemIndex).Find("Tab"));
        // SetParent keeps the world position by default, so the local offset and scale are set
        // explicitly. This places the mark 6 units right of the Tab's anchor at its natural size.
        m_trnfSelectMark.anchoredPosition3D = Vector3.right * 6f;
        m_trnfSelectMark.localScale = Vector3.one;

        if (!m_trnfSelectMark.gameObject.activeSelf)
        {
            m_trnfSelectMark.gameObject.SetActive(true);
        }

        // Reset before branching, so a path that returns early, such as the element popup, does
        // not leave the previous gear's costs in place.
        m_nRequireWealth = 0;
        m_nOwnWealth = 0;
        m_nUnownWealth = 0;
        m_enchantResourceList.Clear();
        m_requireProtectionScroll = new EnchantResource();

        switch (m_nDisplayIndex)
        {
            case 0:
                // The field is nulled after Destroy so later null checks treat the object as gone;
                // Unity's Destroy itself takes effect at the end of the frame.
                if (m_trPopupAdjuvantInsert != null)
                {
                    GameObject.Destroy(m_trPopupAdjuvantInsert.gameObject);
                    m_trPopupAdjuvantInsert = null;
                }

                if (m_selectedGear.Gear.IsUltimateGear)
                    ActivateEnchantUltimateGear();
                else
                    ActivateEnchantGear();
                break;

            case 1:
                // Either condition opens the element popup instead of building the element panel.
                // Nothing below runs, so the fields stay as just reset.
                if (m_selectedGear.attrEnchantMaterialItemId == 0 || m_selectedGear.AttrEnchantLevel == 0)
                {
                    OpenElementPopup();
                    return;
                }

                ActivateEnchantGearElemental();
                break;

            case 2:
                ActivateEnchantGearRune();
                break;
        }
    }

    /// <summary>
    /// Builds the normal enchant panel in m_trnfDisplay[0] from the recipe for the next level. Cost
    /// and materials go into the shared fields first, then the slots and texts that show them are
    /// filled.
    /// </summary>
    private void ActivateEnchantGear()
    {
        // Looks up the row for the next level; for example, gear at level 4 uses the recipe with
        // EnchantLevel 5.
        GearEnchantRecipe gcr = Config.instance.GearEnchantRecipeList.Find(
            delegate (GearEnchantRecipe item)
            {
                return item.EnchantLevel == m_selectedGear.EnchantLevel + 1;
            });

        // Divides the recipe rate by 100 to get the shown percentage; for example, 7500 becomes
        // 75.
        m_nSuccessProbablity = gcr.SuccessRate / 100;
        m_nRequireWealth = gcr.Gold;
        m_nOwnWealth = Config.instance.SelectedPlayCharacter.OwnGold;
        // Owned and unowned gold are kept apart here and only summed for the cost colour below.
        m_nUnownWealth = Config.instance.SelectedPlayCharacter.Gold;
        m_enchantResourceList.Clear();
        // Resources go in a fixed order, orichalcum and then two materials, because the slot loop
        // below maps list index i to slot child i.
        m_enchantResourceList.Add(new EnchantResource(gcr.OrichalcumId, CatchOwnedResourceCount(gcr.OrichalcumId), CatchUnownedResourceCount(gcr.OrichalcumId), gcr.OrichalcumCount));
        m_enchantResourceList.Add(new EnchantResource(gcr.Material1ItemId, CatchOwnedResourceCount(gcr.Material1ItemId), CatchUnownedResourceCount(gcr.Material1ItemId), gcr.Material1ItemCount));
        m_enchantResourceList.Add(new EnchantResource(gcr.Material2ItemId, CatchOwnedResourceCount(gcr.Material2ItemId), CatchUnownedResourceCount(gcr.Material2ItemId), gcr.Material2ItemCount));
        // The protection scroll is kept outside the list because it has its own slot and toggle.
        m_requireProtectionScroll = new EnchantResource(k_nProtectionScrollId, CatchOwnedResourceCount(k_nProtectionScrollId), CatchUnownedResourceCount(k_nProtectionScrollId), gcr.ProtectionScrollCount);

        // Clears any assistant item and gear material chosen for a previous enchant.
        m_nAssistantItemId = 0;
        m_gearMaterial = null;

        //상단 하단 중앙 장비 슬롯
        Transform trnfControlPannel = m_trnfDisplay[0].Find("SlotTopCenter");
        trnfControlPannel.Find("TextValue").gameObject.SetActive(false);
        // The centre slot is reset to its empty look: default frame sprite, with no item, value or
        // arrow.
        trnfControlPannel.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
        trnfControlPannel.Find("ImageItem").gameObject.SetActive(false);
        trnfControlPannel.Find("ImageArrow").gameObject.SetActive(false);
        trnfControlPannel.Find("ImageDefault").gameObject.SetActive(true);
        m_trnfDisplay[0].Find("SlotTopLeft/TextEnchantRate").gameObject.SetActive(false);
        m_trnfDisplay[0].Find("SlotTopRight/TextEnchantRate").gameObject.SetActive(false);

        Transform trnfGearSlot = m_trnfDisplay[0].Find("SlotTopLeft");
        // Both side slots are built from the same gear; the right one differs only by the
        // next-level text set below.
        AssembleGearSlot(trnfGearSlot, m_selectedGear);
        trnfGearSlot.Find("ImageArrow").gameObject.SetActive(false);
        m_trnfDisplay[0].Find("SlotTopCenter/ImageArrow").gameObject.SetActive(true);
        trnfGearSlot = m_trnfDisplay[0].Find("SlotTopRight");
        AssembleGearSlot(trnfGearSlot, m_selectedGear);
        trnfGearSlot.Find("TextValue").gameObject.SetActive(true);
        // gcr.EnchantLevel is the target level, so the right slot shows the gear as it will be
        // after the enchant.
        trnfGearSlot.Find("TextValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A02_TXT_131"], gcr.EnchantLevel);

        Transform trnfUpBP = m_trnfDisplay[0].Find("TextUpBP");
        // Shows the gain as battle points at the next enchant level minus current ones; for
        // example, 12345 formats as "12,345" and 0 as "0".
        trnfUpBP.GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_007"], (m_selectedGear.GetBattlePoint(m_selectedGear.EnchantLevel + 1, m_selectedGear.AttrEnchantLevel) - m_selectedGear.BattlePoint).ToString("#,###,##0"));
        trnfUpBP.gameObject.SetActive(true);

        //중단 가운데 재료
        Transform trnfResource = m_trnfDisplay[0].Find("ImageMidBg");
        trnfResource.Find("TextDescription").gameObject.SetActive(false);
        trnfResource.Find("Resource").gameObject.SetActive(true);
        trnfResource = m_trnfDisplay[0].Find("ImageMidBg/Resource/ResourcesSlot/MaterialSlots");
        // Fills every child except the last, taking the resource by child position, so the list
        // needs at least childCount - 1 entries.
        for (int i = 0; i < trnfResource.childCount - 1; i++)
        {
            AssembleResourceSlot(trnfResource.GetChild(i), m_enchantResourceList[i]);
        }
        // The gear-material slot is hidden on this path, while the ultimate path shows it empty
        // instead.
        trnfResource.Find("SlotGearMaterial").gameObject.SetActive(false);

        //추가 보호주문서     
        trnfResource = m_trnfDisplay[0].Find("ImageMidBg/Resource/ResourcesSlot/SlotProtection");
        AssembleResourceSlot(trnfResource, m_requireProtectionScroll);

        Transform trnfAssister = m_trnfDisplay[0].Find("ImageMidBg/Resource/Toggles/ToggleRight");
        // Outside direct mode the protection toggle is reset to off for each new selection; direct
        // mode keeps its current state.
        if (!m_bIsDirect) trnfAssister.GetComponent<Toggle>().isOn = false;
        trnfAssister.GetComponent<Toggle>().gameObject.SetActive(m_requireProtectionScroll.IsRequire);

        //하단 재화
        trnfResource = m_trnfDisplay[0].Find("ImageBotLeftBg");
        trnfResource.Find("TextValue").GetComponent<Text>().text = m_nRequireWealth.ToString("#,###,##0");
        // Colours the cost text by comparing the sum of both gold values with the required amount.
        ChangeTextColorTroughCompare(m_nOwnWealth + m_nUnownWealth, m_nRequireWealth, trnfResource.Find("TextValue").GetComponent<Text>());

        //하단 성공확률
        trnfResource = m_trnfDisplay[0].Find("ImageBotRightBg");
        trnfResource.Find("TextValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_006"], m_nSuccessProbablity.ToString());

        // VIP characters get their extra rate appended, also divided by 100; for example, 500
        // shows as 5.
        if (Config.instance.SelectedPlayCharacter.VIPLevel > 0)
        {
            int nSuccessRate = Config.instance.SelectedPlayCharacter.GetMyVIPLevel().AdditionalEnchantSuccessRate / 100;
            trnfResource.Find("TextValue").GetComponent<Text>().text += CoverColorToString(6, string.Format(Config.instance.Dic["A05_TXT_013"], nSuccessRate));
        }
    }

    /// <summary>
    /// Builds the enchant panel for ultimate gear from one fixed recipe rather than a per-level
    /// table. Success is fixed at 100, and no protection scroll or battle-point gain is shown.
    /// </summary>
    private void ActivateEnchantUltimateGear()
    {
        GearUltimateNormalEnchantRecipe gunerc = Config.instance.GearUltimateNormalEnchantRecipe;

        m_nSuccessProbablity = 100;
        m_nRequireWealth = gunerc.RequiredGold;
        m_nOwnWealth = Config.instance.SelectedPlayCharacter.OwnGold;
        m_nUnownWealth = Config.instance.SelectedPlayCharacter.Gold;
        m_enchantResourceList.Clear();
        m_enchantResourceList.Add(new EnchantResource(gunerc.Material1ItemId, CatchOwnedResourceCount(gunerc.Material1ItemId), CatchUnownedResourceCount(gunerc.Material1ItemId), gunerc.Material1ItemCount));
        m_enchantResourceList.Add(new EnchantResource(gunerc.Material2ItemId, CatchOwnedResourceCount(gunerc.Material2ItemId), CatchUnownedResourceCount(gunerc.Material2ItemId), gunerc.Material2ItemCount));
        // An empty third entry keeps the list the same length as on the normal path, so the slot
        // loop below finds an entry at index 2.
        m_enchantResourceList.Add(new EnchantResource(0, 0, 0, 0));
        // The required count is 0 on this path, unlike the recipe count used for normal gear.
        m_requireProtectionScroll = new EnchantResource(k_nProtectionScrollId, CatchOwnedResourceCount(k_nProtectionScrollId), CatchUnownedResourceCount(k_nProtectionScrollId), 0);

        m_nAssistantItemId = 0;
        m_gearMaterial = null;

        //상단 하단 중앙 장비 슬롯
        Transform trnfControlPannel = m_trnfDisplay[0].Find("SlotTopCenter");
        trnfControlPannel.Find("TextValue").gameObject.SetActive(false);
        trnfControlPannel.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
        trnfControlPannel.Find("ImageItem").gameObject.SetActive(false);
        trnfControlPannel.Find("ImageArrow").gameObject.SetActive(false);
        trnfControlPannel.Find("ImageDefault").gameObject.SetActive(true);
        m_trnfDisplay[0].Find("SlotTopLeft/TextEnchantRate").gameObject.SetActive(false);
        m_trnfDisplay[0].Find("SlotTopRight/TextEnchantRate").gameObject.SetActive(false);

        Transform trnfGearSlot = m_trnfDisplay[0].Find("SlotTopLeft");
        AssembleGearSlot(trnfGearSlot, m_selectedGear);
        // ActivateTabEvent only calls this method for ultimate gear, so this check passes from
        // there. It shows the gear's current normal enchant rate on the left slot.
        if (m_selectedGear.Gear.IsUltimateGear)
        {
            m_trnfDisplay[0].Find("SlotTopLeft/TextEnchantRate").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_249"], m_selectedGear.GetUltimateNormalEnchantRate());
            m_trnfDisplay[0].Find("SlotTopLeft/TextEnchantRate").gameObject.SetActive(true);
        }

        trnfGearSlot.Find("ImageArrow").gameObject.SetActive(false);
        m_trnfDisplay[0].Find("SlotTopCenter/ImageArrow").gameObject.SetActive(true);
        trnfGearSlot = m_trnfDisplay[0].Find("SlotTopRight");
        AssembleGearSlot(trnfGearSlot, m_selectedGear);

        // The battle-point gain line is hidden on this path.
        m_trnfDisplay[0].Find("TextUpBP").gameObject.SetActive(false);

        //중단 가운데 재료
        Transform trnfResource = m_trnfDisplay[0].Find("ImageMidBg");
        trnfResource.Find("TextDescription").gameObject.SetActive(false);
        trnfResource.Find("Resource").gameObject.SetActive(true);
        trnfResource = m_trnfDisplay[0].Find("ImageMidBg/Resource/ResourcesSlot/MaterialSlots");
        for (int i = 0; i < trnfResource.childCount - 1; i++)
        {
            AssembleResourceSlot(trnfResource.GetChild(i), m_enchantResourceList[i]);
        }
        // Passing null shows the gear-material slot empty rather than hidden.
        AssembleResourceSlot(trnfResource.Find("SlotGearMaterial"), null);

        //추가 보호주문서     
        trnfResource = m_trnfDisplay[0].Find("ImageMidBg/Resource/ResourcesSlot/SlotProtection");
        // The protection slot and its toggle are both hidden, since this path uses no protection
        // scroll.
        trnfResource.gameObject.SetActive(false);

        Transform trnfAssister = m_trnfDisplay[0].Find("ImageMidBg/Resource/Toggles/ToggleRight");
        trnfAssister.GetComponent<Toggle>().gameObject.SetActive(false);

        //하단 재화
        trnfResource = m_trnfDisplay[0].Find("ImageBotLeftBg");
        trnfResource.Find("TextValue").GetComponent<Text>().text = m_nRequireWealth.ToString("#,###,##0");
        ChangeTextColorTroughCompare(m_nOwnWealth + m_nUnownWealth, m_nRequireWealth, trnfResource.Find("TextValue").GetComponent<Text>());

        //하단 성공확률
        trnfResource = m_trnfDisplay[0].Find("ImageBotRightBg");
        // Shows the fixed 100 with no VIP addition, unlike the normal path.
        trnfResource.Find("TextValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_006"], m_nSuccessProbablity.ToString());
    }

    /// <summary>
    /// Builds the element panel in m_trnfDisplay[1] for raising AttrEnchantLevel by one. It uses
    /// the material id stored on the gear and the recipe for the next attribute level.
    /// </summary>
    private void ActivateEnchantGearElemental()
    {
        GearAttrEnchantRecipe gaer = Config.instance.GearAttrEnchantRecipeList.Find(
            delegate (GearAttrEnchantRecipe item)
            {
                return item.AttrEnchantLevel == m_selectedGear.AttrEnchantLevel + 1;
            });
        // The material comes from the gear, not the recipe, which supplies only the gold and the
        // count.
        int nMaterialItemId = m_selectedGear.attrEnchantMaterialItemId;
        m_nRequireWealth = gaer.Gold;
        m_nOwnWealth = Config.instance.SelectedPlayCharacter.OwnGold;
        m_nUnownWealth = Config.instance.SelectedPlayCharacter.Gold;
        m_enchantResourceList.Clear();
        m_enchantResourceList.Add(new EnchantResource(nMaterialItemId, CatchOwnedResourceCount(nMaterialItemId), CatchUnownedResourceCount(nMaterialItemId), gaer.MaterialItemCount));

        //상단 하단 중앙 장비 슬롯
        Transform trnfGearSlot = m_trnfDisplay[1].Find("SlotTopLeft");
        AssembleElementGearSlot(trnfGearSlot, m_selectedGear);
        trnfGearSlot.Find("ImageArrow").gameObject.SetActive(false);
        trnfGearSlot = m_trnfDisplay[1].Find("SlotTopRight");
        AssembleElementGearSlot(trnfGearSlot, m_selectedGear);
        trnfGearSlot.Find("TextValue").gameObject.SetActive(true);
        // The right slot shows the target level; for example, 4 when the gear is at 3.
        trnfGearSlot.Find("TextValue").GetComponent<Text>().text = gaer.AttrEnchantLevel.ToString();

        // Changes the gear object itself. It runs after the recipe lookup and the slot text, so
        // only the gauge, the count text and the battle points below see the clamped value.
        if (m_selectedGear.AttrEnchantLevel <= 0)
        {
            m_selectedGear.AttrEnchantLevel = 0;
        }

        Transform trnfElementAmount = m_trnfDisplay[1].Find("ElimentEchantValueGage");
        // The gauge fill is the level fraction; for example, level 3 of max 10 gives 0.3. The
        // float cast avoids integer division, which would give 0.
        trnfElementAmount.GetComponent<Slider>().value = (float)m_selectedGear.AttrEnchantLevel / m_selectedGear.MaxGearAttrEnchantLevel;
        trnfElementAmount.Find("Text_value").gameObject.SetActive(true);
        trnfElementAmount.Find("Text_value").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_202"], m_selectedGear.AttrEnchantLevel, m_selectedGear.MaxGearAttrEnchantLevel);

        Transform trnfUpBP = m_trnfDisplay[1].Find("TextUpBP");
        // The gain uses EnchantAwakeningLevel for the enchant part and the next attribute level,
        // minus the current battle points.
        trnfUpBP.GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_033"], (m_selectedGear.GetBattlePoint(m_selectedGear.EnchantAwakeningLevel, m_selectedGear.AttrEnchantLevel + 1) - m_selectedGear.BattlePoint).ToString("#,###,##0"));
        trnfUpBP.gameObject.SetActive(true);

        //중단 가운데 재료
        Transform trnfResource = m_trnfDisplay[1].Find("ImageMidBg");
        trnfResource.Find("TextDescription").gameObject.SetActive(false);
        trnfResource.Find("Resource").gameObject.SetActive(true);
        trnfResource = m_trnfDisplay[1].Find("ImageMidBg/Resource/ResourcesSlot/MaterialSlots");
        // Walks every child and indexes the list by child position, filling only slots whose
        // resource is required. Slots that are skipped keep whatever they showed before.
        for (int i = 0; i < trnfResource.childCount; i++)
        {
            if (m_enchantResourceList[i].IsRequire) AssembleResourceSlot(trnfResource.GetChild(i), m_enchantResourceList[i]);
        }

        //하단 재화
        trnfResource = m_trnfDisplay[1].Find("ImageBotLeftBg");
        trnfResource.Find("TextValue").GetComponent<Text>().text = m_nRequireWealth.ToString("#,###,##0");
        // Same cost colouring as the enchant panels, against the sum of owned and unowned gold.
        ChangeTextColorTroughCompare(m_nOwnWealth + m_nUnownWealth, m_nRequireWealth, trnfResource.Find("TextValue").GetComponent<Text>());
    }
}
