/*
 * Fills the right-hand gear lists and four working panels of the making popup. A toggle handler
 * sets the current gear list and board. FilterGear then shows the matching container, hides rows
 * the current display mode cannot use and wires the rest; if a direct selection is pending, it
 * also selects that row and scrolls to it. A row's Tab click stores the selection and calls
 * ActivateTabEvent, which moves the selection mark, zeroes the shared cost and resource fields and
 * refills the panel for m_nDisplayIndex. ExtraWorkMountRune completes the mount panel from
 * m_nSelectedRuneId and m_nSelectedRuneType, which must already be set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public partial class PopupMakingControl : MonoBehaviour {

    /// <summary>
    /// Child i of m_trnfNowBoard is assumed to show item i of m_nowGearList, so both must already
    /// point at the same list (OnChangeInventoryToggleValue sets them before calling here).
    /// </summary>
    void FilterGear()
    {
        // All four containers are hidden first so that at most one is left visible; an inventory
        // index outside 0 to 3 leaves none visible.
        m_trnfRightDisplay.Find("Inventory").gameObject.SetActive(false);
        m_trnfRightDisplay.Find("Equipped").gameObject.SetActive(false);
        m_trnfRightDisplay.Find("MakingList").gameObject.SetActive(false);
        m_trnfRightDisplay.Find("MarbleMakingList").gameObject.SetActive(false);

        switch (m_nInventoryIndex)
        {
            case 0:
                m_trnfRightDisplay.Find("Equipped").gameObject.SetActive(true);
                // A ScrollRect vertical position of 1 is the top, so a reopened list starts at its
                // first row.
                m_trnfRightDisplay.Find("Equipped").GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;
                break;
            case 1:
                m_trnfRightDisplay.Find("Inventory").gameObject.SetActive(true);
                m_trnfRightDisplay.Find("Inventory").GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;
                break;
            case 2:
                m_trnfRightDisplay.Find("MakingList").gameObject.SetActive(true);
                break;
            case 3:
                m_trnfRightDisplay.Find("MarbleMakingList").gameObject.SetActive(true);
                break;
        }

        // Display modes 0 and 3 leave every row's active state and listeners unchanged; only modes
        // 1 and 2 filter and rewire rows here.
        switch(m_nDisplayIndex)
        {
            case 0:
                break;
            case 1:
                for (int i = 0; i < m_nowGearList.Count; i++)
                {
                    // Mode 1 hides gear with GearType above 400 or with no free socket. For
                    // example, SocketCount 3 with two socket entries stays listed, and with three
                    // entries it is hidden.
                    if((m_nowGearList[i].GearType > 400) || (m_nowGearList[i].SocketCount == m_nowGearList[i].HeroGearSocketList.Count))
                    {
                        m_trnfNowBoard.GetChild(i).gameObject.SetActive(false);
                        continue;
                    }

                    // The index is passed by value, so each row's listeners capture their own
                    // index rather than the loop variable.
                    int tmpIndex = i;
                    DraftActiveRefineryGear(m_trnfNowBoard.GetChild(tmpIndex), tmpIndex);
                }
                break;
            case 2:
                for (int i = 0; i < m_nowGearList.Count; i++)
                {
                    // Mode 2 is the reverse of mode 1: it keeps only gear with at least one filled
                    // socket, for example one entry out of three sockets.
                    if ((m_nowGearList[i].GearType > 400) || (m_nowGearList[i].HeroGearSocketList.Count <= 0))
                    {
                        m_trnfNowBoard.GetChild(i).gameObject.SetActive(false);
                        continue;
                    }

                    int tmpIndex = i;
                    DraftActiveRefineryGear(m_trnfNowBoard.GetChild(tmpIndex), tmpIndex);
                }
                break;
            case 3:
                break;
        }

        // Filtering not-identified item
        if (m_nDisplayIndex != 0 && m_nDisplayIndex != 3)
        {
            // This runs after the per-mode pass because DraftActiveRefineryGear reactivates each
            // row it wires; unidentified rows would otherwise stay visible.
            for (int i = 0; i < m_nowGearList.Count; i++)
            {
                if (!m_nowGearList[i].Identified)
                {
                    m_trnfNowBoard.GetChild(i).gameObject.SetActive(false);
                }
            }
        }

        if(m_bIsDirect)
        {
            // A pending direct selection is dropped unless the gear is identified, has a free
            // socket and has GearType / 100 of at most 3 with integer division, so 350 keeps it
            // and 401 drops it.
            if (!m_selectedGear.Identified || (m_selectedGear.SocketCount <= m_selectedGear.HeroGearSocketList.Count) || (m_selectedGear.GearType / 100 > 3))
            {
                m_bIsDirect = false;
            }
        }

        if(m_bIsDirect)
        {
            // loc_count counts the hidden rows met while scanning, including the matching row
            // itself if it is hidden. If no gear id matches, m_nSelectedItemIndex keeps its
            // previous value.
            int loc_count = 0;

            for(int i = 0; i < m_nowGearList.Count; i++)
            {
                if (!m_trnfNowBoard.GetChild(i).gameObject.activeSelf)
                    loc_count++;

                if(m_nowGearList[i].AccountHeroGearId == m_selectedGear.AccountHeroGearId)
                {
                    m_nSelectedItemIndex = i;
                    break;
                }
            }

            // ActivateTabEvent needs m_nSelectedItemIndex from the scan above. The scroll position
            // is then taken as 1 minus the row's y offset divided by the board height less one row
            // height. For example, y = -300, board 1000 and row 100 give 1 - 300/900 ≈ 0.667.
            ActivateTabEvent();

            // Scroll to selected Gear position
            m_trnfNowBoard.parent.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = 1f - Mathf.Abs(m_trnfNowBoard.GetChild(m_nSelectedItemIndex - loc_count).GetComponent<RectTransform>().anchoredPosition.y) / (m_trnfNowBoard.GetComponent<RectTransform>().rect.height - m_trnfNowBoard.GetChild(m_nSelectedItemIndex).GetComponent<RectTransform>().rect.height);

            // Clearing the flag keeps later calls of FilterGear from selecting and scrolling
            // again.
            m_bIsDirect = false;
        }
    }

    /// <summary>
    /// Every call hides the selection mark, so after a refilter no row shows as selected until a
    /// Tab click moves the mark. RemoveAllListeners clears only listeners added from code, so
    /// repeated calls do not stack handlers.
    /// </summary>
    void DraftActiveRefineryGear(Transform trnfGear, int nListIndex)
    {
        Debug.Log(trnfGear.name);
        m_trnfSelectMark.gameObject.SetActive(false);
        trnfGear.gameObject.SetActive(true);

        trnfGear.Find("Slot").GetComponent<Button>().onClick.RemoveAllListeners();
        // The Slot button records the index but leaves m_selectedGear unchanged; it only opens the
        // gear popup for that item.
        trnfGear.Find("Slot").GetComponent<Button>().onClick.AddListener(() =>
        {
            m_nSelectedItemIndex = nListIndex;

            OpenGearPopup(m_nowGearList[nListIndex], false);

            PlaySound.Invoke("BTN");
        });
        trnfGear.Find("Tab").GetComponent<Button>().onClick.RemoveAllListeners();
        // The lambda reads m_nowGearList when clicked, so if the field has been switched to
        // another list the index refers to that list.
        trnfGear.Find("Tab").GetComponent<Button>().onClick.AddListener(() =>
        {
            m_selectedGear = m_nowGearList[nListIndex];
            m_nSelectedItemIndex = nListIndex;

            ActivateTabEvent();

            PlaySound.Invoke("BTN");
        });
    }

    /// <summary>
    /// The lookup runs only once per component because of m_bFindItem. The list order matters:
    /// ActivateCreating treats indices 0 to 3 as one kind and index 4 as another. List.Find adds
    /// null for an id with no match.
    /// </summary>
    void FindItem()
    {
        if (m_bFindItem) return;

        m_jewelList.Clear();
        m_jewelList.Add(Config.instance.ItemList.Find(item => item.ItemId == 9001));
        m_jewelList.Add(Config.instance.ItemList.Find(item => item.ItemId == 9002));
        m_jewelList.Add(Config.instance.ItemList.Find(item => item.ItemId == 9003));
        m_jewelList.Add(Config.instance.ItemList.Find(item => item.ItemId == 9004));
        m_jewelList.Add(Config.instance.ItemList.Find(item => item.ItemId == 12001));
        m_jewelList.Add(Config.instance.ItemList.Find(item => item.ItemId == 28001));

        m_bFindItem = true;
    }

    /// <summary>
    /// The item is read from the cached m_jewelList at click time, so FindItem must have run before
    /// the first click.
    /// </summary>
    void ActivateRefineryItem(Transform trnfItem, int nListIndex)
    {
        trnfItem.Find("Tab").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfItem.Find("Tab").GetComponent<Button>().onClick.AddListener(() =>
        {
            m_selectedItem = m_jewelList[nListIndex];
            m_nSelectedItemIndex = nListIndex;

            ActivateTabEvent();

            PlaySound.Invoke("BTN");
        });
    }

    /// <summary>
    /// This overload looks the item up by id at click time instead of using the cached list. The
    /// result is null if the id is absent.
    /// </summary>
    void ActivateRefineryItem(Transform trnfItem, int nListIndex, int itemId)
    {
        trnfItem.Find("Tab").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfItem.Find("Tab").GetComponent<Button>().onClick.AddListener(() =>
        {
            m_selectedItem = Config.instance.ItemList.Find(item => item.ItemId == itemId);
            m_nSelectedItemIndex = nListIndex;

            ActivateTabEvent();

            PlaySound.Invoke("BTN");
        });
    }
    # region EVENTS

    /// <summary>
    /// The toggle path is built as "Toggles" + display index + "/Toggle" + inventory index, e.g.
    /// "Toggles1/Toggle0". The label is recoloured before any state changes.
    /// </summary>
    public void OnChangeInventoryToggleValue(int nInventory)
    {
        Toggle loc_toggle = m_trnfRightDisplay.Find("Toggles" + m_nDisplayIndex + "/Toggle" + nInventory).GetComponent<Toggle>();

        ChangeInventoryToggleLabel(loc_toggle);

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
            // Cases 2 and 3 change only the board and leave m_nowGearList as it was.
            case 2:
                m_trnfNowBoard = m_trnfRightDisplay.Find("MakingList/Slots").GetComponent<RectTransform>();
                break;
            case 3:
                m_trnfNowBoard = m_trnfRightDisplay.Find("MarbleMakingList/Slots").GetComponent<RectTransform>();
                // Invoking the first slot's Tab click selects it through its listener, which runs
                // ActivateTabEvent before FilterGear below.
                m_trnfNowBoard.Find("Slot0/Tab").GetComponent<Button>().onClick.Invoke();
                break;
        }

        FilterGear();
    }
    
    /// <summary>
    /// The off handler only recolours the label; the index, list and board keep their values until
    /// another toggle turns on.
    /// </summary>
    public void OffChangeInventoryToggleValue(int nInventory)
    {
        Toggle loc_toggle = m_trnfRightDisplay.Find("Toggles" + m_nDisplayIndex + "/Toggle" + nInventory).GetComponent<Toggle>();

        ChangeInventoryToggleLabel(loc_toggle);
    }

    /// <summary>
    /// The toggle needs a "Label" child with both Text and Outline components; the outline is
    /// enabled only in the on state.
    /// </summary>
    public void ChangeInventoryToggleLabel(Toggle toggle)
    {
        Text loc_label = toggle.transform.Find("Label").GetComponent<Text>();

        if (toggle.isOn)
        {
            loc_label.color = new Color32(109, 60, 30, 255);
            loc_label.GetComponent<Outline>().enabled = true;
        }
        else
        {
            loc_label.color = new Color32(247, 215, 146, 255);
            loc_label.GetComponent<Outline>().enabled = false;
        }
    }

    /// <summary>
    /// m_trnfDisplay.Length is assumed to equal the number of "Toggles" groups. Only the group for
    /// the current display index stays visible, and it is cleared by SetAllToggleOff before the
    /// current inventory toggle is switched on.
    /// </summary>
    void ActivateInventory()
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
    /// m_nSelectedItemIndex must be a valid child index of m_trnfNowBoard. SetParent keeps the
    /// mark's world scale by default, so the local scale is reset after moving it under the new
    /// Tab.
    /// </summary>
    void ActivateTabEvent()
    {
        // Change Select Pointer Position
        m_trnfSelectMark.SetParent(m_trnfNowBoard.GetChild(m_nSelectedItemIndex).Find("Tab"));
        m_trnfSelectMark.anchoredPosition3D = Vector3.right * 6;
        m_trnfSelectMark.localScale = Vector3.one;

        if (!m_trnfSelectMark.gameObject.activeSelf)
        {
            m_trnfSelectMark.gameObject.SetActive(true);
        }

        // Counts Reset
        m_nRequireResourceCount1 = 0;
        // Every counter, flag and id is zeroed before dispatch, so a panel that sets no value
        // shows 0 and not the previous selection's figure. For example, ActivateMountRune never
        // sets m_nRequireWealth, so it shows 0 until ExtraWorkMountRune runs.
        m_nRequireResourceCount2 = 0;
        m_nRequireWealth = 0;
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

        // A display index outside 0 to 3 only resets the fields and moves the mark.
        switch (m_nDisplayIndex)
        {
            case 0:
                ActivateCreating();
                break;
            case 1:
                ActivateMountRune();
                break;
            case 2:
                ActivateRemoveRune();
                break;
            case 3:
                ActivateMarbleCreating();
                break;
        }
    }

    /// <summary>
    /// The panel is built from m_selectedItem and m_nSelectedItemIndex. Gold is compared as OwnGold
    /// plus Gold, and the shown rate is fixed at 100.
    /// </summary>
    void ActivateCreating()
    {
        Transform loc_trnfSlot;
        int loc_ownedCount = 0;
        int loc_unownedCount1 = 0;
        int loc_rate = 100;

        m_nOwnWealth = Config.instance.SelectedPlayCharacter.OwnGold;
        m_nUnownWealth = Config.instance.SelectedPlayCharacter.Gold;

        // Assemble Upper Slot
        loc_trnfSlot = m_trnfDisplay[0].Find("SlotTopCenter");
        // The sprite names come from the item id and the two-digit grade, so Grade 3 gives
        // "grd_03".
        loc_trnfSlot.Find("ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + m_selectedItem.ItemId.ToString());
        loc_trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + Config.instance.ItemList.Find(a => a.ItemId == m_selectedItem.ItemId).Grade.ToString("D2"));
        loc_trnfSlot.Find("ImageItem").gameObject.SetActive(true);
        loc_trnfSlot.Find("ImageArrow").gameObject.SetActive(false);

        // Mid part
        loc_trnfSlot = m_trnfDisplay[0].Find("ImageMidBg");
        loc_trnfSlot.Find("TextDescription").gameObject.SetActive(false);
        loc_trnfSlot.Find("Resource").gameObject.SetActive(true);

        // Resource setting
        loc_trnfSlot = m_trnfDisplay[0].Find("ImageMidBg/Resource");

        // Indices 0 to 3 use one centre resource slot, and index 4 uses left and right slots. Any
        // other index leaves the slots as they were and the cost at 0.
        switch (m_nSelectedItemIndex)
        {
            case 0:
            case 1:
            case 2:
            case 3:
                // A type 3 recipe for the item must exist; a null result would fail on the next
                // line.
                Recipe loc_recipe = Config.instance.RecipeList.Find(item => item.RecipeType == 3 && item.ItemId == m_selectedItem.ItemId);
                int loc_pieceId = loc_recipe.PieceId;
                m_nRequireWealth = loc_recipe.RequiredGold;

                // Name of Piece to create
                string loc_pieceStr = string.Empty;
                switch (m_nSelectedItemIndex)
                {
                    case 0:
                        loc_pieceStr = Config.instance.Dic["A05_TXT_137"];
                        break;
                    case 1:
                        loc_pieceStr = Config.instance.Dic["A05_TXT_138"];
                        break;
                    case 2:
                        loc_pieceStr = Config.instance.Dic["A05_TXT_139"];
                        break;
                    case 3:
                        loc_pieceStr = Config.instance.Dic["A05_TXT_140"];
                        break;
                }

                m_nResourceId1 = loc_pieceId;
                m_nResourceId2 = 0;

                m_nRequireResourceCount1 = loc_recipe.Count;
                m_nOwnResourceCount1 = CatchOwnedResourceCount(m_nResourceId1);
                m_nUnownResourceCount1 = CatchUnownedResourceCount(m_nResourceId1);
                // The shown amount adds owned and unowned pieces: 3 owned plus 2 unowned against a
                // recipe count of 4 shows 5 of 4.
                loc_ownedCount = m_nOwnResourceCount1 + m_nUnownResourceCount1;

                AssembleResourceSlot(loc_trnfSlot.Find("SlotCenter"), loc_ownedCount, loc_recipe.Count, loc_pieceStr, m_nResourceId1);

                loc_trnfSlot.Find("SlotLeft").gameObject.SetActive(false);
                loc_trnfSlot.Find("SlotRight").gameObject.SetActive(false);
                break;
            case 4:
                // The first type 4 recipe must be a ShineOrichalcumRecipe, or the cast throws
                // InvalidCastException.
                ShineOrichalcumRecipe loc_recipeO = (ShineOrichalcumRecipe)Config.instance.RecipeList.Find(item => item.RecipeType == 4);

                // Resource 1
                m_nResourceId1 = loc_recipeO.PieceId;
                m_nResourceId2 = loc_recipeO.MoonstoneId;
                m_nRequireWealth = loc_recipeO.RequiredGold;

                // Resource 1.1
                m_nRequireResourceCount1 = loc_recipeO.Count;
                m_nOwnResourceCount1 = CatchOwnedResourceCount(m_nResourceId1);
                m_nUnownResourceCount1 = CatchUnownedResourceCount(m_nResourceId1);
                loc_ownedCount = m_nOwnResourceCount1 + m_nUnownResourceCount1;

                AssembleResourceSlot(loc_trnfSlot.Find("SlotLeft"), loc_ownedCount, loc_recipeO.Count, Config.instance.Dic["A05_TXT_103"], m_nResourceId1);

                // Resource 2
                m_nRequireResourceCount2 = loc_recipeO.MoonstoneCount;
                m_nOwnResourceCount2 = CatchOwnedResourceCount(m_nResourceId2);
                m_nUnownResourceCount2 = CatchUnownedResourceCount(m_nResourceId2);
                // loc_unownedCount1 here holds the owned plus unowned count of the second
                // resource.
                loc_unownedCount1 = m_nOwnResourceCount2 + m_nUnownResourceCount2;

                AssembleResourceSlot(loc_trnfSlot.Find("SlotRight"), loc_unownedCount1, loc_recipeO.MoonstoneCount, Config.instance.Dic["A05_TXT_104"], m_nResourceId2);

                loc_trnfSlot.Find("SlotCenter").gameObject.SetActive(false);

                break;
        }

        // BotLeft Part - Upgrade Gold
        loc_trnfSlot = m_trnfDisplay[0].Find("ImageBotLeftBg");
        // The format groups digits and keeps at least one, so 1234567 shows "1,234,567" and 0
        // shows "0".
        loc_trnfSlot.Find("TextValue").GetComponent<Text>().text = m_nRequireWealth.ToString("###,###,##0");
        // The text colour compares the combined gold with the requirement.
        ChangeTextColorTroughCompare(m_nOwnWealth + m_nUnownWealth, m_nRequireWealth, loc_trnfSlot.Find("TextValue").GetComponent<Text>());

        // BotRight Part - Upgrade Rate
        loc_trnfSlot = m_trnfDisplay[0].Find("ImageBotRightBg");
        loc_trnfSlot.Find("TextValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_133"], loc_rate.ToString());
    }

    /// <summary>
    /// Only the gold fields are set here; the cost, resource ids and counts stay at the zeros from
    /// ActivateTabEvent until a rune is chosen.
    /// </summary>
    void ActivateMountRune()
    {
        m_nOwnWealth = Config.instance.SelectedPlayCharacter.OwnGold;
        m_nUnownWealth = Config.instance.SelectedPlayCharacter.Gold;

        // Upper Slot
        Transform loc_trnfSlot = m_trnfDisplay[1].Find("SlotTopCenter");
        AssembleGearSlot(loc_trnfSlot, m_selectedGear);
        loc_trnfSlot.Find("ImageArrow").gameObject.SetActive(false);

        // Mid part
        loc_trnfSlot = m_trnfDisplay[1].Find("ImageMidBg");
        loc_trnfSlot.Find("TextDescription").gameObject.SetActive(false);
        loc_trnfSlot.Find("Resource").gameObject.SetActive(true);

        loc_trnfSlot = m_trnfDisplay[1].Find("ImageMidBg/Resource/Sockets");
        // LeftList.Item Sockets comparing to heroGear.SocketCount
        for (int loc_i = 0; loc_i < 6; loc_i++)
        {
            // Six socket children exist; those past the gear's SocketCount are hidden, and the
            // rest are filled by matching SocketNo.
            if (loc_i < m_selectedGear.SocketCount)
            {
                loc_trnfSlot.GetChild(loc_i).gameObject.SetActive(true);

                // Filled
                HeroGearSocket loc_socket = m_selectedGear.HeroGearSocketList.Find(tmpSocket => tmpSocket.SocketNo == loc_i);

                if (loc_socket != null)
                {
                    int loc_imageId;

                    // The item id is mapped into 1 to 5 with a remainder of 0 shown as 5, so id
                    // 6007 uses "socket_2" and 6010 uses "socket_5".
                    loc_imageId = (loc_socket.ItemId % 5) == 0 ? 5 : (loc_socket.ItemId % 5);

                    loc_trnfSlot.Find("Socket" + loc_i + "/ImageSocket").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "socket_" + loc_imageId);
                    loc_trnfSlot.Find("Socket" + loc_i + "/TextName").GetComponent<Text>().text = loc_socket.Item.RuAttrName;
                    loc_trnfSlot.Find("Socket" + loc_i + "/TextValue").GetComponent<Text>().text = loc_socket.Item.RuAttrValue.ToString();
                }
                // None
                else
                {
                    loc_trnfSlot.Find("Socket" + loc_i + "/ImageSocket").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "socket_0");
                    loc_trnfSlot.Find("Socket" + loc_i + "/TextName").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_110"];
                    loc_trnfSlot.Find("Socket" + loc_i + "/TextValue").GetComponent<Text>().text = string.Empty;
                }
            }
            else
            {
                loc_trnfSlot.GetChild(loc_i).gameObject.SetActive(false);
            }
        }

        // Change Right button to rune image
        loc_trnfSlot = m_trnfDisplay[1].Find("ImageMidBg/Resource/SlotRight");
        // The right slot is reset to its empty state, with no item, no count and an arrow, until
        // ExtraWorkMountRune fills it.
        loc_trnfSlot.Find("TextName").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_113"];
        loc_trnfSlot.Find("ImageNoneItem").gameObject.SetActive(true);
        loc_trnfSlot.Find("ImageItem").gameObject.SetActive(false);
        loc_trnfSlot.Find("TextCount").gameObject.SetActive(false);
        loc_trnfSlot.Find("ImageArrow").gameObject.SetActive(true);

        m_trnfDisplay[1].Find("ImageMidBg/Resource/SlotRight").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfDisplay[1].Find("ImageMidBg/Resource/SlotRight").GetComponent<Button>().onClick.AddListener(() =>
        {
            // A GearType below 300 opens the rune popup with 1, and any other value with 2.
            if (m_selectedGear.GearType < 300)
            {
                OpenRunePopup(1);
            }
            else
            {
                OpenRunePopup(2);
            }
        });
        InsertSoundEvent(m_trnfDisplay[1].Find("ImageMidBg/Resource/SlotRight"), 1);

        // BotLeft Part - Total Upgrade Gold
        loc_trnfSlot = m_trnfDisplay[1].Find("ImageBotLeftBg");
        loc_trnfSlot.Find("TextValue").GetComponent<Text>().text = m_nRequireWealth.ToString("###,###,##0");
        ChangeTextColorTroughCompare(m_nOwnWealth + m_nUnownWealth, m_nRequireWealth, loc_trnfSlot.Find("TextValue").GetComponent<Text>());
    }

    /// <summary>
    /// The recipe is the first whose ItemId equals m_nSelectedRuneId, with no check on recipe type.
    /// The gold fields come from the last ActivateMountRune call.
    /// </summary>
    void ExtraWorkMountRune()
    {
        Recipe tmpRecipe = Config.instance.RecipeList.Find(item => item.ItemId == m_nSelectedRuneId);

        int loc_runeCount = 0;
        int loc_rate = 100;

        m_nRequireResourceCount1 = tmpRecipe.Count;
        m_nRequireWealth = tmpRecipe.RequiredGold;
        m_nResourceId1 = tmpRecipe.PieceId;
        m_nOwnResourceCount1 = CatchOwnedResourceCount(m_nResourceId1);
        m_nUnownResourceCount1 = CatchUnownedResourceCount(m_nResourceId1);
        loc_runeCount = m_nOwnResourceCount1 + m_nUnownResourceCount1;

        // ImageMidBg/Resource/SlotRight Part - Rune Change
        Transform loc_trnfSlot = m_trnfDisplay[1].Find("ImageMidBg/Resource/SlotRight");

        // The count template receives the owned plus unowned total and the required count.
        loc_trnfSlot.Find("TextCount").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_184"], loc_runeCount, m_nRequireResourceCount1);

        loc_trnfSlot.Find("ImageNoneItem").gameObject.SetActive(false);
        loc_trnfSlot.Find("ImageItem").gameObject.SetActive(true);
        loc_trnfSlot.Find("TextCount").gameObject.SetActive(true);
        loc_trnfSlot.Find("ImageArrow").gameObject.SetActive(false);

        // Both branches load the same sprite; only the name key differs. Its number is a base plus
        // the type modulo 1000, so type 6002 gives 113 + 2 = "A05_TXT_115" when the id is in the
        // 6000s.
        if (m_nSelectedRuneId / 1000 == 6)
        {
            loc_trnfSlot.Find("ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + m_nSelectedRuneType);
            loc_trnfSlot.Find("TextName").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_112"], Config.instance.Dic["A05_TXT_" + (113 + m_nSelectedRuneType % 1000)]);
        }
        else
        {
            loc_trnfSlot.Find("ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + m_nSelectedRuneType);
            loc_trnfSlot.Find("TextName").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_112"], Config.instance.Dic["A05_TXT_" + (118 + m_nSelectedRuneType % 1000)]);
        }

        // BotLeft Part - Total Upgrade Gold
        loc_trnfSlot = m_trnfDisplay[1].Find("ImageBotLeftBg");
        loc_trnfSlot.Find("TextValue").GetComponent<Text>().text = m_nRequireWealth.ToString("###,###,##0");
        // The comparison uses the gold read in ActivateMountRune against the recipe's gold.
        ChangeTextColorTroughCompare(m_nOwnWealth + m_nUnownWealth, m_nRequireWealth, loc_trnfSlot.Find("TextValue").GetComponent<Text>());

        // BotRight Part - Total Upgrade Rate
        loc_trnfSlot = m_trnfDisplay[1].Find("ImageBotRightBg");
        loc_trnfSlot.Find("TextValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_109"], loc_rate.ToString());
    }

    /// <summary>
    /// The removal cost is fixed at 10000, and the rate shown is fixed at 100.
    /// </summary>
    void ActivateRemoveRune()
    {
        Transform loc_trnfSlot;
        int loc_rate = 100;

        // Owned Gold
        m_nOwnWealth = Config.instance.SelectedPlayCharacter.OwnGold;
        // Unowned Gold
        m_nUnownWealth = Config.instance.SelectedPlayCharacter.Gold;

        m_nRequireWealth = 10000;

        // Setting -1 means no socket is chosen until one of the toggles selects one.
        m_nSelectedSocketNo = -1;

        // Assemble Upper Slot
        loc_trnfSlot = m_trnfDisplay[2].Find("SlotTopCenter");
        AssembleGearSlot(loc_trnfSlot, m_selectedGear);
        loc_trnfSlot.Find("ImageArrow").gameObject.SetActive(false);

        // Mid part
        loc_trnfSlot = m_trnfDisplay[2].Find("ImageMidBg");
        loc_trnfSlot.Find("TextDescription").gameObject.SetActive(false);
        loc_trnfSlot.Find("Sockets").gameObject.SetActive(true);

        loc_trnfSlot = m_trnfDisplay[2].Find("ImageMidBg/Sockets/Toggles");

        // ImageMidBg/Sockets Part - Gear Sockets of selected gear
        for (int loc_i = 0; loc_i < 6; loc_i++)
        {
            // Sockets past SocketCount are hidden. Filled sockets get interactable toggles, and
            // empty ones get non-interactable toggles so only filled sockets can be picked.
            if (loc_i < m_selectedGear.SocketCount)
            {
                loc_trnfSlot.GetChild(loc_i).gameObject.SetActive(true);

                // Filled
                HeroGearSocket loc_socket = m_selectedGear.HeroGearSocketList.Find(tmpSocket => tmpSocket.SocketNo == loc_i);

                if (loc_socket != null)
                {
                    int loc_imageId;

                    // This uses the same 1 to 5 mapping as the mount panel, so both panels show
                    // the same sprite for a rune.
                    loc_imageId = (loc_socket.ItemId % 5) == 0 ? 5 : (loc_socket.ItemId % 5);

                    loc_trnfSlot.Find("Toggle" + loc_i).GetComponent<Toggle>().interactable = true;
                    loc_trnfSlot.Find("Toggle" + loc_i + "/ImageSocket").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "socket_" + loc_imageId);
                    loc_trnfSlot.Find("Toggle" + loc_i + "/Label").GetComponent<Text>().text = loc_socket.Item.RuAttrName;
                    loc_trnfSlot.Find("Toggle" + loc_i + "/TextValue").GetComponent<Text>().text = loc_socket.Item.RuAttrValue.ToString();
                }
                // None
                else
                {
                    loc_trnfSlot.Find("Toggle" + loc_i).GetComponent<Toggle>().interactable = false;
                    loc_trnfSlot.Find("Toggle" + loc_i + "/ImageSocket").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "socket_0");
                    loc_trnfSlot.Find("Toggle" + loc_i + "/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_135"];
                    loc_trnfSlot.Find("Toggle" + loc_i + "/TextValue").GetComponent<Text>().text = string.Empty;
                }
            }
            else
            {
                loc_trnfSlot.GetChild(loc_i).gameObject.SetActive(false);
            }
        }

        // BotLeft Part - Removing Gold
        loc_trnfSlot = m_trnfDisplay[2].Find("ImageBotLeftBg");
        loc_trnfSlot.Find("TextValue").GetComponent<Text>().text = m_nRequireWealth.ToString("###,###,##0");
        // Removal gold is compared with OwnGold plus Gold, just as in the other panels.
        ChangeTextColorTroughCompare(m_nOwnWealth + m_nUnownWealth, m_nRequireWealth, loc_trnfSlot.Find("TextValue").GetComponent<Text>());

        // BotRight Part - Removing Rate
        loc_trnfSlot = m_trnfDisplay[2].Find("ImageBotRightBg");
        // The text uses the same rate template as the creating panel, with the fixed value 100.
        loc_trnfSlot.Find("TextValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_133"], loc_rate.ToString()); 
    }
    #endregion
}
