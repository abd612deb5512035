/*
 * Builds, sorts and filters the gear rows in the right-hand panel of the ultimate enchant popup,
 * and moves the gear the player picks into the compose slots on the left. FindGear and RefreshGear
 * copy the selected character's equipped gear and inventory gear into two member lists and sort
 * them. They then build or reuse one RefineryItem row per gear, so list index i and board child i
 * always name the same gear. The toggle handlers choose the current list and board and then run
 * FirstFilterGear in phase 1 (main gear) or SecondFilterGear in phase 2 (two materials); these
 * hide rows that fail and wire the rest. A pick goes through InsertComposeGear into
 * ActivateTabEvent, which clears the resource counters and dispatches on the display index.
 * ActivateCompose moves the phase to 2, and ExtraWorkCompose returns it to 1 when both material
 * slots are empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;

public partial class PopupUltimateEnchantControl : MonoBehaviour
{
    /// <summary>
    /// Turns every Toggle under the group off. A toggle that is already off gets its
    /// onValueChanged(false) invoked by hand, because setting isOn to the value it already holds
    /// raises no event; this way every toggle's off-listeners run exactly once.
    /// </summary>
    private void SetAllToggleOff(Transform trnfToggleGroup)
    {
        for (int i = 0; i < trnfToggleGroup.childCount; i++)
        {
            var tempIdx = i;
            if (trnfToggleGroup.GetChild(tempIdx).GetComponent<Toggle>().isOn)
            {
                trnfToggleGroup.GetChild(tempIdx).GetComponent<Toggle>().isOn = false;
            }
            else
            {
                trnfToggleGroup.GetChild(tempIdx).GetComponent<Toggle>().onValueChanged.Invoke(false);
            }
        }
    }

    #region Find, Sort, Create, Destroy, Refresh Gear

    /// <summary>
    /// Builds the boards from scratch, so it must run on empty boards. New rows are appended after
    /// any existing children; none are removed here.
    /// </summary>
    private void FindGear()
    {
        m_equippedGearList.Clear();
        for (int i = 0; i < Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Count; i++)
        {
            m_equippedGearList.Add(Config.instance.SelectedPlayCharacter.EquippedHeroGearList[i].HeroGear);
        }
        m_invenGearList.Clear();
        for (int i = 0; i < Config.instance.SelectedPlayCharacter.InventoryList.Count; i++)
        {
            // Only inventory slots holding gear are kept, and only gear that is already
            // identified. RefreshGear applies no identified check.
            if (Config.instance.SelectedPlayCharacter.InventoryList[i].SlotItemType == HeroSlotType.Gear)
            {
                if (((HeroGear)Config.instance.SelectedPlayCharacter.InventoryList[i].SlotItem).Identified)
                {
                    m_invenGearList.Add((HeroGear)Config.instance.SelectedPlayCharacter.InventoryList[i].SlotItem);
                }
            }
        }

        // Sorting happens before the rows are created, so that row i on a board shows list entry
        // i. The filters and click handlers index both by the same i.
        SortGearList(m_equippedGearList);
        SortGearList(m_invenGearList);

        CreateGearList(m_equippedGearList, m_trnfRightDisplay.Find("Equipped/Mask/Board"));
        CreateGearList(m_invenGearList, m_trnfRightDisplay.Find("Inventory/Mask/Board"));
    }

    /// <summary>
    /// Orders gear by GearType ascending. Within a type it orders by a combined key, largest first,
    /// and breaks ties by GearId, largest first. Equal type, key and id compare as 0.
    /// </summary>
    private void SortGearList(List<HeroGear> gearList)
    {
        gearList.Sort((HeroGear gear1, HeroGear gear2) =>
        {
            if (gear1.GearType < gear2.GearType)
            {
                return -1;
            }
            else if (gear1.GearType == gear2.GearType)
            {
                // The key is Tier*100000 + Grade*10000 + EnchantAwakeningLevel*100 +
                // ElementalLevel. For example, Tier 6, Grade 4, level 3, elemental 2 gives 640302,
                // and Tier 6, Grade 5 with no levels gives 650000, which sorts first. The fields
                // only stay apart in the key while Grade is under 10 and the two levels are under
                // 100.
                uint gear1_sortNumber = 0;
                uint gear2_sortNumber = 0;
                gear1_sortNumber += (uint)(gear1.Tier * 100000);
                gear1_sortNumber += (uint)(gear1.Grade * 10000);
                gear1_sortNumber += (uint)(gear1.EnchantAwakeningLevel * 100);
                gear1_sortNumber += (uint)gear1.ElementalLevel;
                gear2_sortNumber += (uint)(gear2.Tier * 100000);
                gear2_sortNumber += (uint)(gear2.Grade * 10000);
                gear2_sortNumber += (uint)(gear2.EnchantAwakeningLevel * 100);
                gear2_sortNumber += (uint)gear2.ElementalLevel;

                // Returning 1 when gear1 has the smaller key places gear1 after gear2, which makes
                // this order descending.
                if (gear1_sortNumber < gear2_sortNumber)
                {
                    return 1;
                }
                else if (gear1_sortNumber == gear2_sortNumber)
                {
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
                // A larger GearType places gear1 after gear2, so types run in ascending order.
                return 1;
            }
        });
    }

    /// <summary>
    /// Loads the RefineryItem prefab from the gui_refinery bundle on first use and caches it for
    /// all later calls. It then creates one row per gear in list order and fills that row's Slot
    /// and Tab parts.
    /// </summary>
    private void CreateGearList(List<HeroGear> gearList, Transform trnfParent)
    {
        if (m_objRefineryItem == null)
        {
            m_objRefineryItem = Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "RefineryItem");
        }

        for (int i = 0; i < gearList.Count; i++)
        {
            GameObject tempGear = Instantiate(m_objRefineryItem);
            RectTransform tempGearTransform = tempGear.GetComponent<RectTransform>();
            // SetParent keeps the world transform by default, so the anchored position, offsets,
            // scale and rotation are reset afterwards. This makes the row fill its layout cell
            // under the board.
            tempGearTransform.SetParent(trnfParent);
            tempGearTransform.anchoredPosition3D = Vector3.zero;
            tempGearTransform.offsetMin = Vector2.zero;
            tempGearTransform.offsetMax = Vector2.zero;
            tempGearTransform.localScale = Vector3.one;
            tempGearTransform.localRotation = Quaternion.Euler(Vector3.zero);
            AssembleGearSlot(tempGear.transform.Find("Slot"), gearList[i]);
            AssembleGearTab(tempGear.transform.Find("Tab"), gearList[i]);
        }
    }

    /// <summary>
    /// Appends one empty row in the same way CreateGearList does but leaves it unfilled.
    /// RefreshGear fills the row afterwards through GetChild(i), which relies on the new row
    /// becoming the last child.
    /// </summary>
    private void CreateGear(Transform trnfParent)
    {
        if (m_objRefineryItem == null)
        {
            m_objRefineryItem = Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "RefineryItem");
        }

        GameObject tempGear = Instantiate(m_objRefineryItem);
        RectTransform tempGearTransform = tempGear.GetComponent<RectTransform>();
        tempGearTransform.SetParent(trnfParent);
        tempGearTransform.anchoredPosition3D = Vector3.zero;
        tempGearTransform.offsetMin = Vector2.zero;
        tempGearTransform.offsetMax = Vector2.zero;
        tempGearTransform.localScale = Vector3.one;
        tempGearTransform.localRotation = Quaternion.Euler(Vector3.zero);
    }

    /// <summary>
    /// Clears every row from a board.
    /// </summary>
    private void DestroyGear(Transform trnfBoard)
    {
        // The select mark can be parented under a row's Tab by ActivateTabEvent. It is moved back
        // to the panel first so it is not destroyed with the row.
        m_trnfSelectMark.gameObject.SetActive(false);
        m_trnfSelectMark.SetParent(m_trnfRightDisplay);

        // Destroy takes effect at the end of the frame, so childCount stays the same during the
        // loop and every child is reached. Until then the board still reports these children.
        for (int i = 0; i < trnfBoard.childCount; i++)
        {
            Destroy(trnfBoard.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Rebuilds both lists and reuses the rows that already exist. Rows past the list length are
    /// hidden, and missing rows are appended. Reused rows are refilled but not reactivated; the
    /// filters turn shown rows back on through DraftActiveRefineryGear.
    /// </summary>
    private void RefreshGear()
    {
        m_equippedGearList.Clear();
        for (int i = 0; i < Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Count; i++)
        {
            m_equippedGearList.Add(Config.instance.SelectedPlayCharacter.EquippedHeroGearList[i].HeroGear);
        }
        m_invenGearList.Clear();
        for (int i = 0; i < Config.instance.SelectedPlayCharacter.InventoryList.Count; i++)
        {
            // Unidentified gear is kept here. Both filters later hide its rows in their identified
            // pass.
            if (Config.instance.SelectedPlayCharacter.InventoryList[i].SlotItemType == HeroSlotType.Gear)
            {
                m_invenGearList.Add((HeroGear)Config.instance.SelectedPlayCharacter.InventoryList[i].SlotItem);
            }
        }

        SortGearList(m_equippedGearList);
        SortGearList(m_invenGearList);

        Transform trnfContents = null;

        trnfContents = m_trnfRightDisplay.Find("Equipped/Mask/Board");
        for (int i = 0; i < trnfContents.childCount; i++)
        {
            if (i < m_equippedGearList.Count)
            {
                AssembleGearSlot(trnfContents.GetChild(i).Find("Slot"), m_equippedGearList[i]);
                AssembleGearTab(trnfContents.GetChild(i).Find("Tab"), m_equippedGearList[i]);
            }
            else
            {
                trnfContents.GetChild(i).gameObject.SetActive(false);
            }
        }
        // Example: the board has 5 rows and the list has 7 entries. Rows 0 to 4 are refilled
        // above, and two CreateGear calls add children 5 and 6, which are then filled from entries
        // 5 and 6.
        if (trnfContents.childCount < m_equippedGearList.Count)
        {
            for (int i = trnfContents.childCount; i < m_equippedGearList.Count; i++)
            {
                CreateGear(trnfContents);
                AssembleGearSlot(trnfContents.GetChild(i).Find("Slot"), m_equippedGearList[i]);
                AssembleGearTab(trnfContents.GetChild(i).Find("Tab"), m_equippedGearList[i]);
            }
        }

        trnfContents = m_trnfRightDisplay.Find("Inventory/Mask/Board");
        for (int i = 0; i < trnfContents.childCount; i++)
        {
            if (i < m_invenGearList.Count)
            {
                AssembleGearSlot(trnfContents.GetChild(i).Find("Slot"), m_invenGearList[i]);
                AssembleGearTab(trnfContents.GetChild(i).Find("Tab"), m_invenGearList[i]);
            }
            else
            {
                trnfContents.GetChild(i).gameObject.SetActive(false);
            }
        }
        if (trnfContents.childCount < m_invenGearList.Count)
        {
            for (int i = trnfContents.childCount; i < m_invenGearList.Count; i++)
            {
                CreateGear(trnfContents);
                AssembleGearSlot(trnfContents.GetChild(i).Find("Slot"), m_invenGearList[i]);
                AssembleGearTab(trnfContents.GetChild(i).Find("Tab"), m_invenGearList[i]);
            }
        }
    }
    #endregion

    #region Filter Gear
    /// <summary>
    /// Phase 1 filter. It shows the board that matches m_nInventoryIndex and scrolls it to the top.
    /// It then hides every row whose gear cannot be the main gear for the current display and wires
    /// the rows that can. trnfContents is m_trnfNowBoard, so the current list and board must
    /// already match the tab.
    /// </summary>
    private void FirstFilterGear()
    {
        RectTransform trnfContents = null;
        if (m_nInventoryIndex == 0)
        {
            m_trnfRightDisplay.Find("Inventory").gameObject.SetActive(false);
            m_trnfRightDisplay.Find("Equipped").gameObject.SetActive(true);
            trnfContents = m_trnfNowBoard;
            m_trnfRightDisplay.Find("Equipped").GetComponent<ScrollRect>().verticalNormalizedPosition = 1.0f;
        }
        else if (m_nInventoryIndex == 1)
        {
            m_trnfRightDisplay.Find("Equipped").gameObject.SetActive(false);
            m_trnfRightDisplay.Find("Inventory").gameObject.SetActive(true);
            trnfContents = m_trnfNowBoard;
            m_trnfRightDisplay.Find("Inventory").GetComponent<ScrollRect>().verticalNormalizedPosition = 1.0f;
        }
        switch (m_nDisplayIndex)
        {
            case 0:
                // On the compose display the main gear comes only from the inventory. On the
                // equipped tab, the call switches the list and board to the inventory and runs
                // again; the second pass takes the inventory branch, so it does not recurse
                // further. The toggle states are not changed here.
                if (m_nInventoryIndex == 0)//equip
                {
                    m_nInventoryIndex = 1;
                    m_nowGearList = m_invenGearList;
                    m_trnfNowBoard = m_trnfRightDisplay.Find("Inventory/Mask/Board").GetComponent<RectTransform>();
                    FirstFilterGear();
                    return;
                }
                else//inven
                {
                    for (int i = 0; i < m_nowGearList.Count; i++)
                    {
                        // Compose keeps gear with GearType up to 500, Tier 6 or higher, Grade
                        // exactly 4, and not already ultimate. For example, a Tier 6 Grade 4 gear
                        // of type 300 is kept, and the same gear at Grade 5 is hidden.
                        if (m_nowGearList[i].GearType > 500 || m_nowGearList[i].Tier < 6 || m_nowGearList[i].Gear.IsUltimateGear || m_nowGearList[i].Grade != 4)
                        {
                            trnfContents.GetChild(i).gameObject.SetActive(false);
                        }
                        else
                        {
                            var idx0 = i;
                            DraftActiveRefineryGear(trnfContents.GetChild(idx0), idx0);
                        }
                    }
                }
                // A pending tempHeroGear is placed straight into the main slot from the first row
                // with the same GearId, and then cleared so this happens only once. tempIdx
                // records that row so SecondFilterGear can skip it when it matches materials by
                // GearId.
                for (int i = 0; i < m_nowGearList.Count; i++)
                {
                    if (tempHeroGear != null && m_nowGearList[i].GearId == tempHeroGear.GearId)
                    {
                        var idx0 = i;
                        tempIdx = idx0;
                        tempHeroGear = null;
                        InsertComposeGear(trnfContents.GetChild(idx0), idx0);
                        transform.Find("LeftDisplay/Display0/SlotTopCenter/ButtonDelete").GetComponent<Button>().onClick.RemoveAllListeners();
                        transform.Find("LeftDisplay/Display0/SlotTopCenter/ButtonDelete").GetComponent<Button>().onClick.AddListener(() => OnCancelSlot(0));
                        break;
                    }
                }
                break;
            case 1:
                for (int i = 0; i < m_nowGearList.Count; i++)
                {
                    // Transcend keeps gear with GearType up to 400 and Grade below 5, from
                    // whichever tab is current.
                    if (m_nowGearList[i].GearType > 400 || m_nowGearList[i].Grade >= 5)
                    {
                        trnfContents.GetChild(i).gameObject.SetActive(false);
                    }
                    else
                    {
                        var idx0 = i;
                        DraftActiveRefineryGear(trnfContents.GetChild(idx0), idx0);
                    }
                }
                break;
        }
        // This pass runs after the branches above, so an unidentified row ends up hidden even if
        // it was activated earlier.
        for (int i = 0; i < m_nowGearList.Count; i++)
        {
            if (!m_nowGearList[i].Identified)
            {
                trnfContents.GetChild(i).gameObject.SetActive(false);
            }
        }

        // Direct entry stays on only if m_selectedGear passes the same rules as the row filter for
        // the current display.
        if (m_bIsDirect)
        {
            if (m_nDisplayIndex == 0)
            {
                if (!m_selectedGear.Identified || m_selectedGear.Tier < 6 || m_selectedGear.Gear.IsUltimateGear || m_selectedGear.Grade != 4)
                {
                    m_bIsDirect = false;
                }
            }
            else if (m_nDisplayIndex == 1)
            {
                // GearType / 100 is integer division. Type 350 gives 3 and passes; type 420 gives
                // 4 and ends direct mode.
                if (!m_selectedGear.Identified || m_selectedGear.Grade >= 5 || m_selectedGear.GearType / 100 > 3)
                {
                    m_bIsDirect = false;
                }
            }
        }

        // In direct mode the row whose AccountHeroGearId matches the selected gear becomes the
        // current pick. gnum counts the hidden rows met up to and including that match.
        // ActivateTabEvent then marks the row and runs the compose or transcend setup.
        if (m_bIsDirect)
        {
            int gnum = 0;
            for (int i = 0; i < m_nowGearList.Count; i++)
            {
                if (!trnfContents.GetChild(i).gameObject.activeSelf)
                {
                    gnum += 1;
                }
                if (m_nowGearList[i].AccountHeroGearId == m_selectedGear.AccountHeroGearId)
                {
                    m_nSelectedItemIndex = i;
                    break;
                }
            }
            ActivateTabEvent();
            // The scroll position is 1 minus the row's |y| divided by (board height minus row
            // height). For example, with y = -450, a board height of 1000 and a row height of 100,
            // the result is 1 - 450/900 = 0.5. The y is read from child m_nSelectedItemIndex -
            // gnum.
            trnfContents.parent.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = 1.0f - Mathf.Abs(trnfContents.GetChild(m_nSelectedItemIndex - gnum).GetComponent<RectTransform>().anchoredPosition.y) / (trnfContents.GetComponent<RectTransform>().rect.height - trnfContents.GetChild(m_nSelectedItemIndex).GetComponent<RectTransform>().rect.height);

            m_bIsDirect = false;
        }
    }

    /// <summary>
    /// Phase 2 filter, which picks materials for the main gear. It always shows the inventory view
    /// and scrolls it to the top, but it reads rows from m_trnfNowBoard. Each row is then hidden or
    /// wired according to how it compares with m_selectedGear.
    /// </summary>
    private void SecondFilterGear()
    {
        RectTransform trnfContents = null;
        m_trnfRightDisplay.Find("Equipped").gameObject.SetActive(false);
        m_trnfRightDisplay.Find("Inventory").gameObject.SetActive(true);
        trnfContents = m_trnfNowBoard;
        m_trnfRightDisplay.Find("Inventory").GetComponent<ScrollRect>().verticalNormalizedPosition = 1.0f;
        for (int i = 0; i < m_nowGearList.Count; i++)
        {
            // Gear with a CharacterId must share both GearType and CharacterId with the main gear.
            // Other gear must share GearType and UltimateComposeResultGearId1. Both kinds also
            // need Tier 6 or higher, Grade 4 and the identified flag.
            if (m_nowGearList[i].CharacterId > 0)
            {
                if (m_nowGearList[i].Tier < 6 || m_nowGearList[i].Grade != 4 || m_nowGearList[i].GearType != m_selectedGear.GearType || m_nowGearList[i].CharacterId != m_selectedGear.CharacterId || !m_nowGearList[i].Identified)
                {
                    trnfContents.GetChild(i).gameObject.SetActive(false);
                }
                else if (m_nowGearList[i] == m_selectedGear || m_nowGearList[i] == m_subGear1 || m_nowGearList[i] == m_subGear2)
                {
                    trnfContents.GetChild(i).gameObject.SetActive(false);
                }
                else
                {
                    var idx0 = i;
                    DraftActiveRefineryGear(trnfContents.GetChild(idx0), idx0);
                }
            }
            else
            {
                // The gear already placed as main or as a material is hidden by reference, so the
                // same object cannot fill two slots.
                if (m_nowGearList[i].Tier < 6 || m_nowGearList[i].Grade != 4 || m_nowGearList[i].GearType != m_selectedGear.GearType || m_nowGearList[i].Gear.UltimateComposeResultGearId1 != m_selectedGear.Gear.UltimateComposeResultGearId1 || !m_nowGearList[i].Identified)
                {
                    trnfContents.GetChild(i).gameObject.SetActive(false);
                }
                else if (m_nowGearList[i] == m_selectedGear || m_nowGearList[i] == m_subGear1 || m_nowGearList[i] == m_subGear2)
                {
                    trnfContents.GetChild(i).gameObject.SetActive(false);
                }
                else
                {
                    var idx0 = i;
                    DraftActiveRefineryGear(trnfContents.GetChild(idx0), idx0);
                }
            }
        }

        for (int i = 0; i < m_nowGearList.Count; i++)
        {
            if (!m_nowGearList[i].Identified)
            {
                trnfContents.GetChild(i).gameObject.SetActive(false);
            }
        }

        //보호 부적으로 넘어 왔을 때
        for (int i = 0; i < m_nowGearList.Count; i++)
        {
            // Pending materials are matched by GearId, so several rows can match. The row used for
            // the main gear (tempIdx) is skipped, and the row taken here is stored in tempIdx2.
            if (tempisProtection && tempSubGear1 != null && m_nowGearList[i].GearId == tempSubGear1.GearId)
            {
                // Skipping tempIdx keeps a gear with the same GearId as the main gear from being
                // placed again as the first material.
                if (i == tempIdx)
                {
                    continue;
                }
                var idx0 = i;
                tempIdx2 = idx0;
                tempSubGear1 = null;
                InsertComposeGear(trnfContents.GetChild(idx0), idx0);
                transform.Find("LeftDisplay/Display0/SlotBotLeft/ButtonDelete").GetComponent<Button>().onClick.RemoveAllListeners();
                transform.Find("LeftDisplay/Display0/SlotBotLeft/ButtonDelete").GetComponent<Button>().onClick.AddListener(() => OnCancelSlot(1));
                break;
            }
        }

        // The second pending material skips both rows already used. InsertComposeGear fills
        // m_subGear1 first, so this insert lands in m_subGear2 when the first material is set.
        for (int i = 0; i < m_nowGearList.Count; i++)
        {
            if (tempisProtection && tempSubGear2 != null && m_nowGearList[i].GearId == tempSubGear2.GearId)
            {
                if (i == tempIdx || i == tempIdx2)
                {
                    continue;
                }
                var idx0 = i;
                tempSubGear2 = null;
                InsertComposeGear(trnfContents.GetChild(idx0), idx0);
                transform.Find("LeftDisplay/Display0/SlotBotRight/ButtonDelete").GetComponent<Button>().onClick.RemoveAllListeners();
                transform.Find("LeftDisplay/Display0/SlotBotRight/ButtonDelete").GetComponent<Button>().onClick.AddListener(() => OnCancelSlot(2));
                break;
            }
        }
    }

    /// <summary>
    /// Shows a row and rewires both of its buttons. The old listeners are removed first, so
    /// repeated filter passes do not stack handlers. The handlers capture nListIndex and read
    /// m_nowGearList when clicked, so they depend on the list that is current at click time.
    /// </summary>
    private void DraftActiveRefineryGear(Transform trnfGear, int nListIndex)
    {
        m_trnfSelectMark.gameObject.SetActive(false);
        trnfGear.gameObject.SetActive(true);

        trnfGear.Find("Slot").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfGear.Find("Slot").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            m_nSelectedItemIndex = nListIndex;
            OpenGearPopup(m_nowGearList[nListIndex], false);
            PlaySound("BTN");
        });

        trnfGear.Find("Tab").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfGear.Find("Tab").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            // Looks up the definition of the gear this one becomes, by NextUltimateGearId. If
            // nothing matches, gear is null.
            var gear = Config.instance.GearList.Find(a => a.GearId == m_nowGearList[nListIndex].NextUltimateGearId);

            // In phase 2 every pick goes through the alert. In phase 1 the alert appears when
            // there is no next gear or the next gear belongs to another character. Otherwise the
            // gear is inserted at once; for example, a next gear with CharacterId 0 is inserted
            // directly.
            if (m_nFilterPhase == 2 || (m_nFilterPhase == 1 && (gear == null || (gear.CharacterId != 0 && gear.CharacterId != Config.instance.SelectedPlayCharacter.CharacterId))))
                OpenAlertInsertGear(trnfGear, nListIndex);
            else
                InsertComposeGear(trnfGear, nListIndex);

            PlaySound("BTN");
        });
    }

    /// <summary>
    /// Closes the alert if one exists, then stores the pick. Phase 1 sets the main gear. Phase 2
    /// fills m_subGear1 first and m_subGear2 after that, and a later pick overwrites m_subGear2.
    /// ActivateTabEvent then marks the row and runs the setup.
    /// </summary>
    private void InsertComposeGear(Transform trnfGear, int nListIndex)
    {
        if (m_trnfRefinery.Find("PopupAlert/PopupBackground") != null)
        {
            m_trnfRefinery.Find("PopupAlert/PopupBackground").parent.gameObject.SetActive(false);
        }
        if (m_nFilterPhase == 1)
        {
            m_selectedGear = m_nowGearList[nListIndex];
        }
        else if (m_nFilterPhase == 2)
        {
            if (m_subGear1 == null)
            {
                m_subGear1 = m_nowGearList[nListIndex];
            }
            else
            {
                m_subGear2 = m_nowGearList[nListIndex];
            }
        }

        m_nSelectedItemIndex = nListIndex;

        ActivateTabEvent();
    }

    /// <summary>
    /// Handles a tab being turned on. The toggle path comes from the display and tab indexes; for
    /// example, display 0 and tab 1 give "Toggles0/Toggle1". It sets the current list and board,
    /// then reruns the filter for the current phase. Any phase other than 1 or 2 runs no filter.
    /// </summary>
    public void OnChangeInventoryToggleValue(int nInventory)
    {
        var trnfToggle = m_trnfRightDisplay.Find("Toggles" + m_nDisplayIndex + "/Toggle" + nInventory).GetComponent<Toggle>();
        ChangeInventoryToggleLabel(trnfToggle);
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
        switch (m_nFilterPhase)
        {
            case 1:
                FirstFilterGear();
                break;
            case 2:
                SecondFilterGear();
                break;
        }
    }

    /// <summary>
    /// Handles a tab being turned off. It only restyles that tab's label and leaves the current
    /// list, board and filter as they are.
    /// </summary>
    public void OffChangeInventoryToggleValue(int nInventory)
    {
        var trnfToggle = m_trnfRightDisplay.Find("Toggles" + m_nDisplayIndex + "/Toggle" + nInventory).GetComponent<Toggle>();
        ChangeInventoryToggleLabel(trnfToggle);
    }

    /// <summary>
    /// An active tab gets one label color with its Outline enabled, and an inactive tab gets the
    /// other color with the Outline disabled.
    /// </summary>
    public void ChangeInventoryToggleLabel(Toggle toggle)
    {
        var Label = toggle.transform.Find("Label").GetComponent<Text>();
        if (toggle.isOn)
        {
            Label.color = new Color32(0x6d, 0x3c, 0x1e, 0xff);
            Label.GetComponent<Outline>().enabled = true;
        }
        else
        {
            Label.color = new Color32(0xf7, 0xd7, 0x92, 0xff);
            Label.GetComponent<Outline>().enabled = false;
        }
    }

    /// <summary>
    /// Each display has its own toggle group, and only the current display's group stays visible.
    /// </summary>
    private void ActivateInventory()
    {
        for (int i = 0; i < m_trnfDisplay.Length; i++)
        {
            if (i == m_nDisplayIndex)
            {
                // All toggles are turned off first, so turning the current tab on is a real change
                // of value and its onValueChanged listeners fire.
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
    /// Requires m_nSelectedItemIndex to be a valid child of m_trnfNowBoard. The select mark is
    /// parented to that row's Tab at an offset of (6, 0, 0).
    /// </summary>
    private void ActivateTabEvent()
    {
        if (m_trnfRefinery.Find("PopupAlert/PopupBackground") != null)
        {
            m_trnfRefinery.Find("PopupAlert/PopupBackground").parent.gameObject.SetActive(false);
        }
        m_trnfSelectMark.SetParent(m_trnfNowBoard.GetChild(m_nSelectedItemIndex).Find("Tab"));
        m_trnfSelectMark.anchoredPosition3D = Vector3.right * 6f;
        m_trnfSelectMark.localScale = Vector3.one;
        if (!m_trnfSelectMark.gameObject.activeSelf)
        {
            m_trnfSelectMark.gameObject.SetActive(true);
        }
        // The resource, wealth and shortage values are all cleared here, so the compose or
        // transcend setup below starts from zero for each pick.
        m_nRequireResourceCount1 = 0;
        m_nRequireResourceCount2 = 0;
        m_nOwnResourceCount1 = 0;
        m_nOwnResourceCount2 = 0;
        m_nOwnWealth = 0;
        m_nUnownResourceCount1 = 0;
        m_nUnownResourceCount2 = 0;
        m_nUnownWealth = 0;
        m_bShortageResource1 = false;
        m_bShortageResource2 = false;
        m_bShortageWealth = false;
        m_nResourceId1 = 0;
        m_nResourceId2 = 0;

        // On the compose display, phase 1 means the main gear was just chosen and phase 2 means a
        // material was. The transcend display has no phase split.
        switch (m_nDisplayIndex)
        {
            case 0:
                if (m_nFilterPhase == 1)
                    ActivateCompose();
                else if (m_nFilterPhase == 2)
                    ExtraWorkCompose();
                break;
            case 1:
                ActivateTranscend();
                break;
        }
    }
    #endregion

    #region Compose Gear
    /// <summary>
    /// Sets up the compose view after the main gear is chosen. It shows the bless and protection
    /// parts, shows the main gear in the top slot and resets both material slots to empty.
    /// </summary>
    private void ActivateCompose()
    {
        m_trnfDisplay[0].Find("TextBackground/TextNotUseBlessScroll").gameObject.SetActive(false);
        m_trnfDisplay[0].Find("SlotBlessed").gameObject.SetActive(true);
        m_trnfDisplay[0].Find("SlotComposeProtectionItem").gameObject.SetActive(true);
        m_trnfDisplay[0].Find("Image").gameObject.SetActive(true);
        m_trnfDisplay[0].Find("Image (1)").gameObject.SetActive(true);

        // The protection toggle's listener is replaced on every call, so only one listener writes
        // isProtectionUse.
        m_trnfDisplay[0].Find("SlotComposeProtectionItem/Toggle").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        m_trnfDisplay[0].Find("SlotComposeProtectionItem/Toggle").GetComponent<Toggle>().onValueChanged.AddListener(value =>
        {
            if (value)
            {
                isProtectionUse = true;
                // The check sound plays only when a main gear is set; turning the toggle off plays
                // no sound.
                if (m_selectedGear != null) PlaySound("CHK");
            }
            else
            {
                isProtectionUse = false;
            }
        });

        UpdateRecipe();
        InitComposeBotSlot();

        m_nUnownWealth = 0;

        Transform slot = null;
        slot = m_trnfDisplay[0].Find("SlotTopCenter");
        AssembleGearSlot(slot, m_selectedGear);
        slot.Find("ImageArrow").gameObject.SetActive(false);
        slot.Find("ButtonDelete").gameObject.SetActive(true);
        slot.Find("TextMain").gameObject.SetActive(false);
        slot = m_trnfDisplay[0].Find("SlotBotLeft");
        slot.Find("ImageNoItem").gameObject.SetActive(true);
        slot.Find("TextSub").gameObject.SetActive(false);
        slot.Find("ButtonDelete").gameObject.SetActive(false);
        slot.Find("ImageArrow").gameObject.SetActive(true);
        slot = m_trnfDisplay[0].Find("SlotBotRight");
        slot.Find("ImageNoItem").gameObject.SetActive(true);
        slot.Find("TextSub").gameObject.SetActive(false);
        slot.Find("ButtonDelete").gameObject.SetActive(false);

        // The phase is set to 2 before ActivateInventory, so any filter run from the toggles it
        // switches uses the material rules.
        m_nFilterPhase = 2;
        ActivateInventory();
    }

    /// <summary>
    /// Refreshes the material slots after a material pick. With no materials it goes back to phase
    /// 1. With one material it fills the left slot and points the arrow at the right slot. With two
    /// it fills both slots and previews the result.
    /// </summary>
    private void ExtraWorkCompose()
    {
        if (m_subGear1 == null && m_subGear2 == null)
        {
            m_nFilterPhase = 1;
            ActivateInventory();
            return;
        }

        Transform slot = null;

        // The case with only m_subGear2 set matches none of the branches, so nothing is drawn for
        // it.
        if (m_subGear1 != null && m_subGear2 == null)
        {
            slot = m_trnfDisplay[0].Find("SlotBotLeft");
            AssembleGearSlot(slot, m_subGear1);
            UpdateRecipe();
            slot.Find("ImageArrow").gameObject.SetActive(false);
            slot.Find("ButtonDelete").gameObject.SetActive(true);
            slot.Find("TextSub").gameObject.SetActive(false);
            slot.Find("ImageNoItem").gameObject.SetActive(false);
            m_trnfDisplay[0].Find("SlotBotRight/ImageArrow").gameObject.SetActive(true);
            ActivateInventory();
            UpdateAddValue();
        }
        else if (m_subGear1 != null && m_subGear2 != null)
        {
            m_bAutoFusion = false;
            slot = m_trnfDisplay[0].Find("SlotBotLeft");
            AssembleGearSlot(slot, m_subGear1);
            slot.Find("ImageArrow").gameObject.SetActive(false);
            slot.Find("ButtonDelete").gameObject.SetActive(true);
            slot.Find("TextSub").gameObject.SetActive(false);
            slot.Find("ImageNoItem").gameObject.SetActive(false);
            slot = m_trnfDisplay[0].Find("SlotBotRight");
            AssembleGearSlot(slot, m_subGear2);
            slot.Find("ImageArrow").gameObject.SetActive(false);
            slot.Find("ButtonDelete").gameObject.SetActive(true);
            slot.Find("TextSub").gameObject.SetActive(false);
            slot.Find("ImageNoItem").gameObject.SetActive(false);
            ActivateInventory();

            UpdateRecipe();
            UpdateAddValue();

            // For the preview, the main gear's GearId becomes NextUltimateGearId and its Grade
            // becomes 5. The saved values are written back afterwards, so m_selectedGear keeps its
            // own id and grade once the preview is drawn.
            int tempGearId = m_selectedGear.GearId;
            int tempGearGrade = m_selectedGear.Grade;

            slot = m_trnfDisplay[0].Find("SlotMidCenter");
            // A NextUltimateGearId of 0 means there is no result gear, so the unchecked icon is
            // shown at its native size.
            if (m_selectedGear.NextUltimateGearId == 0)
            {
                slot.Find("ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "ico_uncheck_01");
                slot.Find("ImageItem").gameObject.SetActive(true);
                slot.Find("ImageItem").GetComponent<Image>().SetNativeSize();
            }
            else
            {
                HeroGear nextGear = m_selectedGear;
                nextGear.GearId = m_selectedGear.NextUltimateGearId;
                nextGear.Grade = 5;
                AssembleGearSlot(slot, nextGear);
                m_selectedGear.GearId = tempGearId;
                m_selectedGear.Grade = tempGearGrade;

                slot.Find("ImageItem").GetComponent<RectTransform>().sizeDelta = new Vector2(119f, 120f);
            }

            // The lock image is shown when either material reports Owned. It is only turned on
            // here, never off.
            if (m_subGear1.Owned || m_subGear2.Owned)
            {
                slot.Find("ImageLock").gameObject.SetActive(true);
            }
        }
    }
    #endregion
}
