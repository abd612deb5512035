/*
 * Builds and refreshes the character popup's inventory grid and runs the gear-disassemble
 * selection that sits on top of it. Inventory slots are instantiated 20 per page under "Grid" plus
 * the page number, named "InvenItem" plus a three-digit global slot number; click and marking code
 * later finds slots, or parses their numbers, from that name. StartSetPage builds page 0, then
 * chains to pages 1 and 2 through NextSetPage, yielding between batches. m_arrPage records which
 * pages already have slot objects, and m_isUse blocks rearranging while the later pages are still
 * being built. The disassemble selection is kept in m_invenList, capped at 20, drawn into the
 * panel's own 20 slots and mirrored by ImageItemDis marks on the inventory slots, with the magic
 * powder total recomputed after each change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class PopupCharacterControl : MonoBehaviour
{
    /// <summary>
    /// Coroutine that creates a page's 20 slot objects the first time it runs for that page, then
    /// starts the next page; on later calls it only redraws the existing slots.
    /// </summary>
    IEnumerator StartSetPage(int nPage)
    {
        // The flag is set before the loop, so a second call for the same page takes the UpdatePage
        // branch instead of instantiating a duplicate set of slots.
        if (m_arrPage[nPage] == false)
        {
            // m_isUse goes up when page 1 starts and comes down only after page 2 finishes, so
            // OnArrangeInventory returns early during the chained build.
            if (nPage == 1)
                m_isUse = true;

            m_arrPage[nPage] = true;

            var trnfList = m_trnfBg.Find("Display1/ImageInventory/List");
            var trnfGrid = trnfList.Find("Grid" + nPage);


            for (int i = 0; i < 20; i++)
            {
                // Slot numbers run across pages: page 1, index 3 gives 1 * 20 + 3 = 23.
                int nSlotNo = nPage * 20 + i;

                var trnfSlot = Instantiate(m_trnfInvenPref, trnfGrid.position, Quaternion.identity);
                var rectTrnfSlot = trnfSlot.GetComponent<RectTransform>();

                // The three-digit suffix (slot 23 gives "InvenItem023") is what ClickInventorySlot
                // parses and what CheckDisassembleInventorySlot rebuilds to find the slot.
                rectTrnfSlot.name = "InvenItem" + nSlotNo.ToString("000");

                rectTrnfSlot.SetParent(trnfGrid);
                // Instantiate placed the slot at the grid's world position; after parenting, its
                // anchored position, offsets, scale and rotation are reset relative to the grid.
                rectTrnfSlot.anchoredPosition3D = Vector3.zero;
                rectTrnfSlot.offsetMax = new Vector2(0f, 1f);
                rectTrnfSlot.offsetMin = new Vector2(0f, 1f);
                rectTrnfSlot.localScale = new Vector3(1f, 1f, 1f);
                rectTrnfSlot.localEulerAngles = Vector3.zero;

                // Yields after indices 4, 9, 14 and 19, so one page spreads over four frames; the
                // yield comes before that slot's listeners and content are set.
                if ((i + 1) % 5 == 0)
                    yield return null;

             
                var button = trnfSlot.GetComponent<Button>();
                button.onClick.RemoveAllListeners();
                // Both handlers run on each click, in the order they are added.
                button.onClick.AddListener(ClickInventorySlot);
                button.onClick.AddListener(PlayButtonSound);

                // Slots at or past InventorySlotCount have no content: the first of them shows the
                // add button and the rest show a lock. With a count of 30, slot 30 gets btn_add
                // and slots 31 to 59 get ico_lock.
                if (nSlotNo >= m_character.InventorySlotCount)
                {
                    if (nSlotNo == m_character.InventorySlotCount)
                    {
                        trnfSlot.Find("ImageEquipment").GetComponent<Image>().sprite =
                            Config.instance.LoadBundleAsset<Sprite>("gui_equipments",
                                "btn_add");
                    }
                    else
                    {
                        trnfSlot.Find("ImageEquipment").GetComponent<Image>().sprite =
                            Config.instance.LoadBundleAsset<Sprite>("gui_equipments",
                                "ico_lock");
                    }

                    trnfSlot.Find("ImageEquipment").GetComponent<Image>().SetNativeSize();
                    trnfSlot.Find("ImageEquipment").gameObject.SetActive(true);
                    continue;
                }

                // A slot with no inventory entry keeps the prefab's look. Type 1 entries are drawn
                // as HeroGear and type 2 as HeroItem; any other type draws nothing.
                var inventorySlot = m_character.InventoryList.Find(a => a.SlotNo == nSlotNo);
                if (inventorySlot != null)
                {
                    if (inventorySlot.SlotItemType == 1)
                    {
                        DisplayInventoryHeroGear(trnfSlot, inventorySlot);
                    }
                    else if (inventorySlot.SlotItemType == 2)
                    {
                        DisplayInventoryItem(trnfSlot, inventorySlot);
                    }
                }
            }

            // Runs the same VisibleAllHeroItems(true) call that OpenDisassemble makes, now that
            // this page's slots exist.
            if (m_trnfBg.Find("Display1/Disassemble").gameObject.activeSelf)
            {
                VisibleAllHeroItems(true);
            }

            if (nPage == 2)
                m_isUse = false;

            // Only a freshly built page moves the chain on, so pages 0, 1 and 2 are built one
            // after another.
            NextSetPage(nPage);
        }
        else
        {
            UpdatePage(nPage);
        }
    }

    /// <summary>
    /// Redraws equipment and the current page only while m_nDv is 1; any other value leaves the
    /// display untouched.
    /// </summary>
    public void UpdateCurrentDiaplay()
    {
        if(m_nDv == 1)
        {
            DisplayCharacterEquipments();            
            UpdatePage(m_nPage);
        }
    }

    /// <summary>
    /// Redraws only gear slots on the current page whose gear passes CheckCharacterType and has
    /// EquippedSlotId 6. Slots are looked up by name, so the page must already have been built.
    /// </summary>
    public void UpdatePageHeroGear()
    {
        var trnfList = m_trnfBg.Find("Display1/ImageInventory/List");
        var trnfGrid = trnfList.Find("Grid" + m_nPage);
        for (int i = 0; i < 20; i++)
        {
            int nSlotNo = m_nPage * 20 + i;
            var trnfSlot = trnfGrid.Find("InvenItem" + nSlotNo.ToString("000"));
            var inventorySlot = m_character.InventoryList.Find(a => a.SlotNo == nSlotNo);
            // The && stops the HeroGear cast from being reached for non-gear entries.
            if (inventorySlot != null && inventorySlot.SlotItemType == 1)
            {
                HeroGear heroGear = (HeroGear)inventorySlot.SlotItem;
                if (heroGear.CheckCharacterType && heroGear.EquippedSlotId == 6)
                {
                    DisplayInventoryHeroGear(trnfSlot, inventorySlot);
                }
            }
        }
    }

    /// <summary>
    /// Redraws the content of an already built page. Slots without an inventory entry, including
    /// the add and lock slots, are not touched.
    /// </summary>
    void UpdatePage(int nPage)
    {
        var trnfList = m_trnfBg.Find("Display1/ImageInventory/List");
        var trnfGrid = trnfList.Find("Grid" + nPage);
        for (int i = 0; i < 20; i++)
        {
            int nSlotNo = nPage * 20 + i;
            var trnfSlot = trnfGrid.Find("InvenItem" + nSlotNo.ToString("000"));
            var inventorySlot = m_character.InventoryList.Find(a => a.SlotNo == nSlotNo);
            if (inventorySlot != null)
            {
                if (inventorySlot.SlotItemType == 1)
                {
                    DisplayInventoryHeroGear(trnfSlot, inventorySlot);
                }
                else if (inventorySlot.SlotItemType == 2)
                {
                    DisplayInventoryItem(trnfSlot, inventorySlot);
                }

            }
        }
    }

    /// <summary>
    /// Page 0 leads to page 1, page 1 to page 2, and page 2 ends the chain.
    /// </summary>
    void NextSetPage(int nPage)
    {
        if (nPage == 0)
        {
            StartCoroutine(StartSetPage(1));
        }
        else if (nPage == 1)
        {
            StartCoroutine(StartSetPage(2));
        }
    }

    /// <summary>
    /// Builds a page in a single frame, with no yields, no chaining and no change to m_isUse.
    /// Unlike StartSetPage, it also restores disassemble marks on gear already selected in
    /// m_invenList.
    /// </summary>
    void SetPage(int nPage)
    {
        if (m_arrPage[nPage] == false)
        {
            m_arrPage[nPage] = true;

            Transform trnfList = m_trnfBg.Find("Display1/ImageInventory/List");
            Transform trnfGrid = trnfList.Find("Grid" + nPage);

            for (int i = 0; i < 20; i++)
            {
                int nSlotNo = nPage * 20 + i;

                var trnfSlot = Instantiate(m_trnfInvenPref, trnfGrid.position, Quaternion.identity);
                var rectTrnfSlot = trnfSlot.GetComponent<RectTransform>();
                rectTrnfSlot.name = "InvenItem" + nSlotNo.ToString("000");

                rectTrnfSlot.SetParent(trnfGrid);
                rectTrnfSlot.anchoredPosition3D = Vector3.zero;
                rectTrnfSlot.offsetMax = new Vector2(0f, 1f);
                rectTrnfSlot.offsetMin = new Vector2(0f, 1f);
                rectTrnfSlot.localScale = new Vector3(1f, 1f, 1f);
                rectTrnfSlot.localEulerAngles = Vector3.zero;

                var button = trnfSlot.GetComponent<Button>();
                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(ClickInventorySlot);
                button.onClick.AddListener(PlayButtonSound);

                if (nSlotNo >= m_character.InventorySlotCount)
                {
                    if (nSlotNo == m_character.InventorySlotCount)
                    {
                        trnfSlot.Find("ImageEquipment").GetComponent<Image>().sprite =
                            Config.instance.LoadBundleAsset<Sprite>("gui_equipments",
                                "btn_add");
                    }
                    else
                    {
                        trnfSlot.Find("ImageEquipment").GetComponent<Image>().sprite =
                            Config.instance.LoadBundleAsset<Sprite>("gui_equipments",
                                "ico_lock");
                    }

                    trnfSlot.Find("ImageEquipment").GetComponent<Image>().SetNativeSize();
                    trnfSlot.Find("ImageEquipment").gameObject.SetActive(true);
                    continue;
                }

                var inventorySlot = m_character.InventoryList.Find(a => a.SlotNo == nSlotNo);
                if (inventorySlot != null)
                {
                    if (inventorySlot.SlotItemType == 1)
                    {
                        DisplayInventoryHeroGear(trnfSlot, inventorySlot);

                        // A new slot comes from the prefab without the mark, so selected gear is
                        // marked again here.
                        var tmpList = m_invenList.Find(a => a.SlotNo == nSlotNo);
                        if (tmpList != null)
                        {
                            CheckDisassembleInventorySlot(nSlotNo, true);
                        }
                    }
                    else if (inventorySlot.SlotItemType == 2)
                    {
                        DisplayInventoryItem(trnfSlot, inventorySlot);
                    }
                }
            }

            if (m_trnfBg.Find("Display1/Disassemble").gameObject.activeSelf)
            {
                VisibleAllHeroItems(true);
            }

        }
        else
        {
            UpdatePage(nPage);
        }
    }
    
    /// <summary>
    /// Draws a stackable item slot: owned badge, stack count, icon, grade frame, cooldown overlay
    /// and level lock.
    /// </summary>
    void DisplayHeroItem(Transform trnfSlot, HeroItem heroItem, int nCnt)
    {
        if (heroItem.Owned)
            trnfSlot.Find("ImageBelong").gameObject.SetActive(true);
        else
            trnfSlot.Find("ImageBelong").gameObject.SetActive(false);

        trnfSlot.Find("TextCount").gameObject.SetActive(true);
        trnfSlot.Find("TextCount").GetComponent<Text>().text = nCnt.ToString();

        trnfSlot.Find("ImageEquipment").gameObject.SetActive(true);

        // For type 22, the icon uses ItemId rounded down to tens and the frame uses its last
        // digit. ItemId 1234 gives item_1230 and grd_04. Other types use the full id and
        // Item.Grade, so grade 3 gives grd_03.
        if (heroItem.Item.ItemType == 22)
        {
            trnfSlot.Find("ImageEquipment").GetComponent<Image>().sprite =
                Config.instance.LoadBundleAsset<Sprite>("gui_items",
                    "item_" + (heroItem.ItemId / 10 * 10).ToString());
            trnfSlot.Find("ImageEquipment").GetComponent<Image>().SetNativeSize();   
            trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite =
                Config.instance.LoadBundleAsset<Sprite>("gui_equipments",
                    "grd_" + (heroItem.ItemId % 10).ToString("00"));
        }
        else
        {
            trnfSlot.Find("ImageEquipment").GetComponent<Image>().sprite =
                Config.instance.LoadBundleAsset<Sprite>("gui_items",
                    "item_" + heroItem.ItemId);
            trnfSlot.Find("ImageEquipment").GetComponent<Image>().SetNativeSize();   
            trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite =
                Config.instance.LoadBundleAsset<Sprite>("gui_equipments",
                    "grd_" + heroItem.Item.Grade.ToString("00"));
        }

        // The CoolTime overlay is hidden only for type 1 when HpCoolTime is negative; otherwise
        // this method leaves it as it is.
        if(heroItem.Item.ItemType == 1 && HpCoolTime < 0f)
        {
            trnfSlot.Find("CoolTime").gameObject.SetActive(false);
        }

        if(heroItem.Item.ItemType == 1 || heroItem.Item.ItemType == 2)
        {
            // With a required level of 30 and a TotalLevel of 25, the lock is shown. Types other
            // than 1 and 2 never show it.
            if(heroItem.Item.CsRequiredHeroLevel > Config.instance.SelectedPlayCharacter.TotalLevel)
            {
                trnfSlot.Find("ImageItemLock").gameObject.SetActive(true);
            }
            else
            {
                trnfSlot.Find("ImageItemLock").gameObject.SetActive(false);
            }
        }
        else
        {
            trnfSlot.Find("ImageItemLock").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Loads the sprite asynchronously from a bundle held by Config and assigns it to the Image
    /// once the request completes. The "as" cast yields null if the asset is not a Sprite.
    /// </summary>
    IEnumerator LoadSpriteAsync(Transform trnf, string sBundleName, string sSpriteName)
    {
        Debug.Log(sBundleName + "    " + sSpriteName);
        AssetBundleRequest resReq = Config.instance.GetAssetBundleFromDic(sBundleName).LoadAssetAsync<Sprite>(sSpriteName);
        yield return resReq;
        Debug.Log(resReq.asset);
        trnf.GetComponent<Image>().sprite = resReq.asset as Sprite;
    }

    /// <summary>
    /// Draws a gear slot. Identified gear gets full detail, and bBattlePoint turns the up/down
    /// comparison arrow on or off. Unidentified gear gets a generic look with the disassemble
    /// overlay showing.
    /// </summary>
    void DisplayHeroGear(Transform trnfSlot, HeroGear heroGear, bool bBattlePoint = true)
    {
        if (heroGear.Identified)
        {
            // The option badge appears when the five bless stats sum above zero and is picked by
            // grade, for example opt_05.
            if (heroGear.BlessAgility + heroGear.BlessIntelligence + heroGear.BlessStamina +
                heroGear.BlessStrength + heroGear.BlessCritical > 0)
            {
                trnfSlot.Find("ImageOption").gameObject.SetActive(true);
                trnfSlot.Find("ImageOption").GetComponent<Image>().sprite =
                    Config.instance.LoadBundleAsset<Sprite>("gui_equipments",
                        "opt_" + heroGear.Grade.ToString("00"));
            }
            else
            {
                trnfSlot.Find("ImageOption").gameObject.SetActive(false);
            }
            
            trnfSlot.Find("ImageEquipment").gameObject.SetActive(true);
            trnfSlot.Find("ImageEquipment").GetComponent<Image>().sprite =
                Config.instance.LoadBundleAsset<Sprite>("gui_equipments",
                    "eqmt_" + heroGear.GearId);
            trnfSlot.Find("ImageEquipment").GetComponent<Image>().SetNativeSize();

            // Only some slot prefabs have a Value label; it is shown only when the awakening level
            // is nonzero.
            if(trnfSlot.Find("Value") != null)
            {
                trnfSlot.Find("Value").gameObject.SetActive(heroGear.EnchantAwakeningLevel != 0);
                trnfSlot.Find("Value").GetComponent<Text>().text = string.Format(Config.instance.Dic["A02_TXT_131"], heroGear.EnchantAwakeningLevel);
            }
            
            if (heroGear.Owned)
                trnfSlot.Find("ImageBelong").gameObject.SetActive(true);
            else
                trnfSlot.Find("ImageBelong").gameObject.SetActive(false);

            if (bBattlePoint)
            {               
                // Gear with a CharacterId set that fails CheckCharacterType gets no arrow.
                if (heroGear.CharacterId != 0 && heroGear.CheckCharacterType == false)
                {
                    trnfSlot.Find("UpDown").gameObject.SetActive(false);
                }
                else
                {
                    // Starts from the gear equipped in the same slot id. For ids 2 and 4, the
                    // paired slot id + 1 is also checked: an empty pair leaves no comparison, and
                    // two filled slots keep the lower one. Slot 2 at 500 and slot 3 at 300 gives
                    // 300.
                    int nSlotId = heroGear.EquippedSlotId;
                    HeroGear gearCompare = m_character.GetEquippedHeroGear(nSlotId);

                    HeroGear compareGear = null;
                    if (nSlotId == 2 || nSlotId == 4)
                    {
                        compareGear = m_character.GetEquippedHeroGear(nSlotId + 1);

                        if (gearCompare != null)
                        {
                            if (compareGear == null || gearCompare.BattlePoint > compareGear.BattlePoint)
                                gearCompare = compareGear;
                        }
                    }

                    // No comparison gear means an up arrow, except for slot id 7, which always
                    // goes through the battle power check.
                    if (gearCompare == null && heroGear.EquippedSlotId != 7)
                    {
                        trnfSlot.Find("UpDown").gameObject.SetActive(true);
                        trnfSlot.Find("UpDown/ImageUp").gameObject.SetActive(true);
                        trnfSlot.Find("UpDown/ImageDown").gameObject.SetActive(false);
                    }
                    else
                    {
                        // Compares the predicted battle power with this gear worn against the
                        // current value: higher shows up, lower shows down, and equal hides the
                        // arrow.
                        int tmpBattlePower =
                            Config.instance.SelectedPlayCharacter.GetExpectBattlePower(heroGear);
                        if (tmpBattlePower > Config.instance.SelectedPlayCharacter.BattlePower)
                        {
                            trnfSlot.Find("UpDown").gameObject.SetActive(true);
                            trnfSlot.Find("UpDown/ImageUp").gameObject.SetActive(true);
                            trnfSlot.Find("UpDown/ImageDown").gameObject.SetActive(false);
                        }
                        else if (tmpBattlePower < Config.instance.SelectedPlayCharacter.BattlePower)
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

            // The lock overlay reflects IsWearable for the selected play character.
            if (Config.instance.SelectedPlayCharacter.IsWearable(heroGear))
            {
                trnfSlot.Find("ImageItemLock").gameObject.SetActive(false);
            }
            else
            {
                trnfSlot.Find("ImageItemLock").gameObject.SetActive(true);
            }

            SetTierTextColor(trnfSlot.Find("TextCount"), heroGear);
            trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite =
                Config.instance.LoadBundleAsset<Sprite>("gui_equipments",
                    "grd_" + heroGear.Grade.ToString("00"));
            
            // Only some prefabs have ImageItemDis. Redrawing clears the disassemble mark, so
            // callers that keep a selection mark the slot again afterwards, as
            // DisplayInventoryHeroGear does.
            if(trnfSlot.Find("ImageItemDis") != null)
            {
                trnfSlot.Find("ImageItemDis").gameObject.SetActive(false);
                trnfSlot.Find("ImageItemDis/Image").gameObject.SetActive(false);
                trnfSlot.Find("ImageItemDis/ImageDis").gameObject.SetActive(false);
            }
            
        }
        else
        {
            // Unidentified gear gets no option badge, arrow, lock or count and a plain grd_01
            // frame. ImageItemDis is shown with its Image child but without the ImageDis check.
            trnfSlot.Find("ImageOption").gameObject.SetActive(false);
            trnfSlot.Find("ImageEquipment").gameObject.SetActive(true);
            trnfSlot.Find("ImageEquipment").GetComponent<Image>().sprite =
                Config.instance.LoadBundleAsset<Sprite>("gui_equipments",
                    "eqmt_" + heroGear.GearId);

            if (heroGear.Owned)
                trnfSlot.Find("ImageBelong").gameObject.SetActive(true);
            else
                trnfSlot.Find("ImageBelong").gameObject.SetActive(false);

            trnfSlot.Find("UpDown").gameObject.SetActive(false);
            trnfSlot.Find("ImageItemLock").gameObject.SetActive(false);
            trnfSlot.Find("TextCount").gameObject.SetActive(false);
            trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite =
                Config.instance.LoadBundleAsset<Sprite>("gui_equipments",
                    "grd_01");

            trnfSlot.Find("ImageItemDis").gameObject.SetActive(true);
            trnfSlot.Find("ImageItemDis/Image").gameObject.SetActive(true);
            trnfSlot.Find("ImageItemDis/ImageDis").gameObject.SetActive(false);
        }
        
    }

    void DisplayInventoryItem(Transform trnfSlot, InventorySlot inventorySlot)
    {

        // Type 2 entries are cast to HeroItem here.
        var heroItem = inventorySlot.SlotItem as HeroItem;

        DisplayHeroItem(trnfSlot, heroItem, inventorySlot.Count);
        // While the panel under ImageCenterBackground is open, this item slot gets the
        // disassemble-mode visibility.
        if (m_trnfBg.Find("Display1/ImageCenterBackground/Disassemble").gameObject.activeSelf)
        {
            VisibleAllHeroItem(inventorySlot.SlotNo, true);
        }
    }

    /// <summary>
    /// Draws the gear, then puts back the selection mark that DisplayHeroGear cleared if the slot
    /// is in m_invenList.
    /// </summary>
    void DisplayInventoryHeroGear(Transform trnfSlot, InventorySlot inventorySlot)
    {
        var heroGear = inventorySlot.SlotItem as HeroGear;

        DisplayHeroGear(trnfSlot, heroGear);

        if (m_trnfBg.Find("Display1/ImageCenterBackground/Disassemble").gameObject.activeSelf)
        {          
            var tmpList = m_invenList.Find(a => a.SlotNo == inventorySlot.SlotNo);
            if (tmpList != null)
            {
                CheckDisassembleInventorySlot(inventorySlot.SlotNo, true);
            }
        }

    }

    /// <summary>
    /// Routes an inventory click by the clicked object's name: "InvenItem045" gives slot 45. The
    /// popup controller is prepared before any branch uses it.
    /// </summary>
    public void ClickInventorySlot()
    {
        var tmpName = EventSystem.current.currentSelectedGameObject.name;
        int nSlotNo = int.Parse(tmpName.Substring(tmpName.Length - 3));

        InventorySlot inventorySlot = m_character.GetInventorySlot(nSlotNo);

        InstantiatePopCharcPopupCtrl(false);

        // An empty slot opens the extension popup only at or past InventorySlotCount; empty usable
        // slots do nothing.
        if (inventorySlot == null)
        {
            if (nSlotNo >= m_character.InventorySlotCount)
                m_popCharcPopupCtrl.OpenExtendSlot(nSlotNo);

        }
        else if (inventorySlot.SlotItemType == 1)
        {           
            // In disassemble mode, a gear click only adds identified gear to the selection and
            // never opens the info popup.
            if (m_trnfBg.Find("Display1/Disassemble").gameObject.activeSelf)
            {
                if (((HeroGear)inventorySlot.SlotItem).Identified)
                {
                    OnClickAddDisassembleGear(inventorySlot.SlotNo);
                }
                return;
            }

            m_popCharcPopupCtrl.OpenInventoryHeroGearInfo(inventorySlot);
        }
        else
        {
            var heroItem = inventorySlot.SlotItem as HeroItem;
            // Type 1 items cannot be opened while their cooldown is positive, and no item opens in
            // disassemble mode.
            if (heroItem.Item.ItemType == 1 && HpCoolTime > 0f)
                return;

            if (m_trnfBg.Find("Display1/Disassemble").gameObject.activeSelf)
                return;
                
            m_popCharcPopupCtrl.OpenInventoryHeroItemInfo(inventorySlot);
        }
    }

    /// <summary>
    /// Resets a slot to the empty look with a grd_01 frame.
    /// </summary>
    void InitiateSlot(Transform trnfSlot)
    {
        trnfSlot.Find("ImageOption").gameObject.SetActive(false);
        trnfSlot.Find("ImageEquipment").gameObject.SetActive(false);
        trnfSlot.Find("ImageBelong").gameObject.SetActive(false);
        trnfSlot.Find("UpDown").gameObject.SetActive(false);
        trnfSlot.Find("ImageItemLock").gameObject.SetActive(false);
        trnfSlot.Find("TextCount").gameObject.SetActive(false);
        trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite =
            Config.instance.LoadBundleAsset<Sprite>("gui_equipments",
                "grd_01");
    }

    /// <summary>
    /// Ignored while the chained page build is running. An open disassemble view is closed first,
    /// so its marks and list are cleared before ArrangeInventory(1) runs.
    /// </summary>
    public void OnArrangeInventory()
    {
        if(m_isUse == true)
            return;

        if (m_trnfBg.Find("Display1/Disassemble").gameObject.activeSelf)
        {
            CloseDisassemble();
        }

        ArrangeInventory(1);
    }

    /// <summary>
    /// Setting isOn raises the toggle's onValueChanged when the value changes; Toggle0 maps to
    /// grade 1 in OnValueChangedCheckGrade. The inventory then switches to disassemble visibility.
    /// </summary>
    public void OpenDisassemble()
    {
        var trnfDiassemble = m_trnfBg.Find("Display1/ImageCenterBackground/Disassemble/Image");
        trnfDiassemble.Find("Toggle0").GetComponent<Toggle>().isOn = true;
        VisibleAllHeroItems(true);
        SetInventoryVisible(false);
    }

    /// <summary>
    /// Turning the grade toggles off may fire their own removals. Marks left by entries added one
    /// at a time are then cleared, the list is emptied and normal visibility returns.
    /// </summary>
    public void CloseDisassemble()
    {
        var trnfDiassemble = m_trnfBg.Find("Display1/ImageCenterBackground/Disassemble/Image");

        trnfDiassemble.Find("Toggle0").GetComponent<Toggle>().isOn = false;
        trnfDiassemble.Find("Toggle1").GetComponent<Toggle>().isOn = false;
        trnfDiassemble.Find("Toggle2").GetComponent<Toggle>().isOn = false;
        trnfDiassemble.Find("Toggle3").GetComponent<Toggle>().isOn = false;
        trnfDiassemble.Find("Toggle4").GetComponent<Toggle>().isOn = false;

        foreach (var slot in m_invenList)
        {
            CheckDisassembleInventorySlot(slot.SlotNo, false);
        }
        m_invenList.Clear();

        VisibleAllHeroItems(false);
        SetInventoryVisible(true);
    }

    public void OnValueChangedCheckGrade(Toggle toggle)
    {
        // The grade is the toggle name's last digit plus one: Toggle0 gives 1 and Toggle4 gives 5.
        int nGrade = int.Parse(toggle.name.Substring(toggle.name.Length - 1)) + 1;
        if (toggle.isOn)
        {
            AddDisassembleList(nGrade);
        }
        else
        {
            RemoveDisassembleList(nGrade);
        }
    }

    private void AddDisassembleList(int nGrade)
    {
        // Picks identified gear of that grade from the selected play character's inventory, in
        // list order; the type check runs before either cast.
        List<InventorySlot> invenList = Config.instance.SelectedPlayCharacter.InventoryList.FindAll(a => a.SlotItemType == 1
                                       && ((HeroGear)a.SlotItem).Grade == nGrade && ((HeroGear)a.SlotItem).Identified);

        foreach (var invenSlot in invenList)
        {
            // The cap of 20 matches the 20 slots in the disassemble panel grid. Once full, further
            // gear of this grade is skipped.
            if (m_invenList.Count == 20)
                break;

            if (m_invenList.Find(a => a.SlotNo == invenSlot.SlotNo) == null)
            {
                m_invenList.Add(invenSlot);

                CheckDisassembleInventorySlot(invenSlot.SlotNo, true);
            }
        } 

        UpdateDisassembleList();
    }

    private void RemoveDisassembleList(int nGrade)
    {
        // Marks are cleared before the entries leave the list, because the slot numbers are read
        // from them.
        List<InventorySlot> invenList
            = m_invenList.FindAll(a => ((HeroGear)a.SlotItem).Grade == nGrade);

        foreach (var slot in invenList)
        {
            CheckDisassembleInventorySlot(slot.SlotNo, false);
        }

        m_invenList.RemoveAll(a => ((HeroGear)a.SlotItem).Grade == nGrade);

        UpdateDisassembleList();
    }

    /// <summary>
    /// The grid is chosen by slot / 20: slot 45 gives Grid2 and InvenItem045. Nothing happens if
    /// that slot or its ImageItemDis child is not there yet.
    /// </summary>
    public void CheckDisassembleInventorySlot(int nSlotNo, bool bCheck)
    {
        var trnfGrid = m_trnfBg.Find("Display1/ImageInventory/List" + "/Grid" + (nSlotNo / 20).ToString());
        if (trnfGrid.Find("InvenItem" + nSlotNo.ToString("000") + "/ImageItemDis") != null)
        {
            trnfGrid.Find("InvenItem" + nSlotNo.ToString("000") + "/ImageItemDis").gameObject.SetActive(bCheck);
            trnfGrid.Find("InvenItem" + nSlotNo.ToString("000") + "/ImageItemDis/ImageDis").gameObject.SetActive(bCheck);
        }
    }

    /// <summary>
    /// Rebuilds all 20 panel slots from m_invenList by index (InvenItem00 to InvenItem19). Filled
    /// slots get the gear and a remove listener; the rest are reset with no listener.
    /// </summary>
    private void UpdateDisassembleList()
    {
        var trnfGrid = m_trnfBg.Find("Display1/ImageCenterBackground/Disassemble/Grid");

        for (int i = 0; i < 20; i++)
        {
            var trnfSlot = trnfGrid.Find("InvenItem" + i.ToString("00"));
            var button = trnfSlot.GetComponent<Button>();
            button.onClick.RemoveAllListeners();

            ResetSlot(trnfSlot);

            if (i < m_invenList.Count)
            {
                DisplayHeroGear(trnfSlot, m_invenList[i].SlotItem as HeroGear);
                button.onClick.AddListener(OnRemoveDisassemble);
            }
        }

        UpdateDisassembleMagicPowder();
    }

    /// <summary>
    /// The last two characters of the name give the list index, for example InvenItem07 gives 7.
    /// Only filled slots carry this listener, so the index is inside the list. Later entries shift
    /// down one before the redraw.
    /// </summary>
    public void OnRemoveDisassemble()
    {
        Debug.Log("OnRemoveDisassemble");
        var tmpName = EventSystem.current.currentSelectedGameObject.name;
        int nGridNo = int.Parse(tmpName.Substring(tmpName.Length - 2));
        InventorySlot invenSlot = m_invenList[nGridNo];
        m_invenList.RemoveAt(nGridNo);
        UpdateDisassembleList();
        CheckDisassembleInventorySlot(invenSlot.SlotNo, false);
    }

    /// <summary>
    /// Ignored once 20 are selected, and a slot already selected is not added twice. The powder
    /// total is refreshed either way.
    /// </summary>
    public void OnClickAddDisassembleGear(int nSlotNo)
    {
        Debug.Log("OnClickAddDisassembleGear");
        if (m_invenList.Count >= 20)
            return;

        InventorySlot invenSlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(a => a.SlotNo == nSlotNo);
        if (m_invenList.Find(a => a.SlotNo == invenSlot.SlotNo) == null)
        {
            m_invenList.Add(invenSlot);

            CheckDisassembleInventorySlot(invenSlot.SlotNo, true);

            UpdateDisassembleList();
        }
        UpdateDisassembleMagicPowder();
    }

    public void OnClickRemoveDisassembleGear()
    {
        var tmpName = EventSystem.current.currentSelectedGameObject.name;
        // Same name parsing as OnRemoveDisassemble, but checked against the list length, so
        // clicking an empty panel slot changes nothing.
        int nGridNo = int.Parse(tmpName.Substring(tmpName.Length - 2));
        if (nGridNo < m_invenList.Count)
        {
            InventorySlot invenSlot = m_invenList[nGridNo];
            m_invenList.Remove(invenSlot);

            CheckDisassembleInventorySlot(invenSlot.SlotNo, false);

            UpdateDisassembleList();
        }
        UpdateDisassembleMagicPowder();
    }

    /// <summary>
    /// Sums MagicPowderCount over the selected gear. TextCur shows the character's current powder
    /// and TextAdd the gain through the localized format; 12345 renders as "12,345".
    /// </summary>
    private void UpdateDisassembleMagicPowder()
    {
        int nMagicPowder = 0;
        foreach (InventorySlot heroGear in m_invenList)
        {
            nMagicPowder += ((HeroGear)heroGear.SlotItem).MagicPowderCount;
        }

        m_trnfBg.Find("Display1/Disassemble/Image/TextCur").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.MagicPowder.ToString("#,##0");
        m_trnfBg.Find("Display1/Disassemble/Image/TextAdd").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_041"], nMagicPowder.ToString("#,##0")); ;
    }
}
