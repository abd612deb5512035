/*
 * Builds and fills the inventory and crafting popup's UI slots and routes the confirm action to
 * the right request. The Assemble methods look up fixed child names under a slot Transform, load
 * sprites from the "gui_equipments" and "gui_items" bundles, and toggle overlays from a HeroGear
 * or HeroItem. ManageEventSending is the confirm path: resource shortages come first, then the
 * pending alert list, then a dispatch on m_nDisplayIndex to a Send method. Those Send methods
 * check m_nAlertCode and free product slots before raising a request. The Update methods are the
 * reply side: they change the selected gear, raise battle-power and toast callbacks, and redraw
 * through OnChangeLeftToggleValue.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;

public partial class PopupMakingControl : MonoBehaviour
{
    /// <summary>
    /// Callback signatures used by this popup. The calls below pass matching arguments, such as an
    /// item id and m_bUseOwned for jewel creation, or m_bUseOwned alone for orichalcum and marble.
    /// </summary>
    public delegate void CreateSelectWeaponRuneDelegate();
    public delegate void CreateSelectArmorRuneDelegate();
    public delegate void ToastingDelegate(string Msg, int type, ToastPosition position);
    public delegate void CreateAlertPopupDelegate();
    public delegate void SendCreateJewelDelegate(int nItemId, bool bUseOwn);
    public delegate void SendCreateShiningOrichalcumDelegate(bool bUseOwn);
    public delegate void UpdateBattlePowerDelegate();
    public delegate void CreateInfoPopupDelegate();
    public delegate void SetPopupPageDelegate(int nPg);
    public delegate void OpenGetWayDelegate(ShortageItem shortage, Transform trnfCallPopup);
    public delegate void PlaySoundDelegate(string sSnd);

    public delegate void SendCreateMarbleDelegate(bool bUseOwn);

    public delegate void ShortCutRefineryDelegate(int nCombinationIndex);
    public delegate void ShortCutRefineryDetailDelegate(int nCombinationIndex, string sAccountHeroGearId);

    public delegate void GoUltimateRefineryDelegate(int nDv, string sAccountHeroGearId);

    /// <summary>
    /// Fills an equipment slot for an enchant view. Frame sprites use the grade padded to two
    /// digits, so grade 3 loads "grd_03". The awakening text stays hidden at level 0, and the lock
    /// overlay follows gear.Owned.
    /// </summary>
    private void AssembleGearSlot(Transform trnf, HeroGear gear)
    {
        trnf.Find("ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + gear.GearId);
        trnf.Find("ImageItem").gameObject.SetActive(true);
        trnf.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + gear.Grade.ToString("D2"));
        trnf.Find("TextValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A02_TXT_131"], gear.EnchantAwakeningLevel);
        if (gear.EnchantAwakeningLevel > 0)
            trnf.Find("TextValue").gameObject.SetActive(true);
        else
            trnf.Find("TextValue").gameObject.SetActive(false);

        if (GetIsBlessed(gear))
        {
            trnf.Find("ImageEffect").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "opt_" + gear.Grade.ToString("D2"));
            trnf.Find("ImageEffect").gameObject.SetActive(true);
        }
        else
            trnf.Find("ImageEffect").gameObject.SetActive(false);

        if (gear.Owned)
            trnf.Find("ImageLock").gameObject.SetActive(true);
        else
            trnf.Find("ImageLock").gameObject.SetActive(false);
    }

    /// <summary>
    /// Element variant of the gear slot. The value text shows the elemental level, and the whole
    /// text block, element icon included, is hidden when ElementalId is 0.
    /// </summary>
    private void AssembleElementGearSlot(Transform trnf, HeroGear gear)
    {
        trnf.Find("ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + gear.GearId);
        trnf.Find("ImageItem").gameObject.SetActive(true);
        trnf.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + gear.Grade.ToString("D2"));
        trnf.Find("TextValue").GetComponent<Text>().text = gear.ElementalLevel.ToString();
        if (gear.ElementalId != 0)
        {
            trnf.Find("TextValue/ImageElement").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "elem_" + gear.ElementalId);
            trnf.Find("TextValue").gameObject.SetActive(true);
        }
        else
            trnf.Find("TextValue").gameObject.SetActive(false);

        // Only the blessed case is handled here. When the gear is not blessed, ImageEffect keeps
        // whatever state the slot already had.
        if (GetIsBlessed(gear))
        {
            trnf.Find("ImageEffect").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "opt_" + gear.Grade.ToString("D2"));
            trnf.Find("ImageEffect").gameObject.SetActive(true);
        }
        
        if (gear.Owned)
            trnf.Find("ImageLock").gameObject.SetActive(true);
        else
            trnf.Find("ImageLock").gameObject.SetActive(false);
    }

    /// <summary>
    /// Fills the name and element line of a gear tab.
    /// </summary>
    private void AssembleGearTab(Transform trnf, HeroGear gear)
    {
        trnf.Find("TextName").GetComponent<Text>().text = gear.ItemName;
        // Only gear whose type has a hundreds digit of 1 (for example 105 or 150) can show element
        // info. Any other type, such as 205, always shows the "no element" text.
        if ((int)(gear.GearType / 100) == 1)
        {
            // For element-capable gear, a level of 0 falls back to the same "no element" layout as
            // the non-element branch.
            if (gear.ElementalLevel > 0)
            {
                trnf.Find("TextNoElement").gameObject.SetActive(false);
                trnf.Find("ImageElement").gameObject.SetActive(true);
                trnf.Find("TextElement").gameObject.SetActive(true);
                trnf.Find("ImageElement").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "elem_" + gear.ElementalId);
                trnf.Find("TextElement").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_041"], gear.ElementalName, gear.ElementalLevel);
            }
            else
            {
                trnf.Find("TextNoElement").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_177"];
                trnf.Find("TextNoElement").gameObject.SetActive(true);
                trnf.Find("ImageElement").gameObject.SetActive(false);
                trnf.Find("TextElement").gameObject.SetActive(false);
            }  
        }
        else
        {
            trnf.Find("TextNoElement").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_177"];
            trnf.Find("TextNoElement").gameObject.SetActive(true);
            trnf.Find("ImageElement").gameObject.SetActive(false);
            trnf.Find("TextElement").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sets an item icon from the "gui_items" bundle. ImageLock follows item.Owned. The frame and
    /// value children are left untouched.
    /// </summary>
    private void AssembleItemSlot(Transform trnf, HeroItem item)
    {
        trnf.Find("ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + item.ItemId);
        trnf.Find("ImageItem").gameObject.SetActive(true);
        if (item.Owned)
            trnf.Find("ImageLock").gameObject.SetActive(true);
        else
            trnf.Find("ImageLock").gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows one crafting ingredient as "have/need". The item id must exist in
    /// Config.instance.ItemList, because Grade is read straight from the Find result to pick the
    /// frame.
    /// </summary>
    private void AssembleResourceSlot(Transform trnf, int nResourceCount, int nRequireCount, string sName, int nItemId)
    {
        trnf.Find("ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + nItemId);
        trnf.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + Config.instance.ItemList.Find(a => { return a.ItemId == nItemId; }).Grade.ToString("D2"));
        trnf.Find("TextName").GetComponent<Text>().text = sName;
        // The count turns color 8 only when short, so have 3 and need 5 gives 8, while 5 of 5
        // gives color 1.
        if (nResourceCount < nRequireCount)
            trnf.Find("TextCount").GetComponent<Text>().color = GetColor32(8);
        else
            trnf.Find("TextCount").GetComponent<Text>().color = GetColor32(1);

        trnf.Find("TextCount").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_101"], nResourceCount, nRequireCount);
        // The slot can be reassembled many times, so old click handlers are cleared first. Without
        // this, each refresh would stack another OpenItemPopup call.
        trnf.GetComponent<Button>().onClick.RemoveAllListeners();
        trnf.GetComponent<Button>().onClick.AddListener(() =>
        {
            OpenItemPopup(Config.instance.ItemList.Find((Item item) => { return item.ItemId == nItemId; }));
        });
        trnf.gameObject.SetActive(true);
    }

    /// <summary>
    /// Resets a slot to its empty look: the item icon and all overlays are hidden and the frame
    /// returns to the grade-01 sprite.
    /// </summary>
    private void DisassembleItemSlot(Transform trnf)
    {
        trnf.Find("ImageItem").gameObject.SetActive(false);
        trnf.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
        trnf.Find("TextValue").gameObject.SetActive(false);
        trnf.Find("ImageEffect").gameObject.SetActive(false);
        trnf.Find("ImageLock").gameObject.SetActive(false);
    }

    /// <summary>
    /// Wraps text in a rich-text color tag for the codes 1, 4, 6 and 8. These use the same RGBA
    /// values as GetColor32 for those codes. Any other code returns an empty string, so the
    /// contents are dropped, not left uncolored.
    /// </summary>
    private string CoverColorToString(int nColorType, string sContents)
    {
        string sReturn = string.Empty;
        switch (nColorType)
        {
            case 1:
                sReturn = "<color=#FFFFFFFF>" + sContents + "</color>";
                break;
            case 4:
                sReturn = "<color=#DBA771FF>" + sContents + "</color>";
                break;
            case 6:
                sReturn = "<color=#74E521FF>" + sContents + "</color>";
                break;
            case 8:
                sReturn = "<color=#FF0000FF>" + sContents + "</color>";
                break;
            default:
                break;
        }
        return sReturn;
    }

    /// <summary>
    /// Returns the bare RGBA hex for codes 4, 6 and 8 only. Every other code, 1 included, gives an
    /// empty string.
    /// </summary>
    private string GetHaxColor(int nColorType)
    {
        string sReturn = string.Empty;
        switch (nColorType)
        {
            case 4:
                sReturn = "DBA771FF";
                break;
            case 6:
                sReturn = "74E521FF";
                break;
            case 8:
                sReturn = "FF0000FF";
                break;
            default:
                break;
        }
        return sReturn;
    }

    /// <summary>
    /// Maps a color code to a Color32. Unlisted codes fall through to the initial value, which is
    /// the same as code 1.
    /// </summary>
    private Color32 GetColor32(int nColorType)
    {
        Color32 color = new Color32(255,255,255,255);
        switch (nColorType)
        {
            case 1:
                color = new Color32(255, 255, 255, 255);
                break;
            case 4:
                color = new Color32(219, 167, 113, 255);
                break;
            case 5:
                color = new Color32(255, 213, 44, 255);
                break;
            case 6:
                color = new Color32(116, 229, 33, 255);
                break;
            case 7:
                color = new Color32(252, 41, 255, 255);
                break;
            case 8:
                color = new Color32(255, 0, 0, 255);
                break;
            case 9:
                color = new Color32(16, 213, 255, 255);
                break;
            case 10:
                color = new Color32(255, 114, 0, 255);
                break;
            case 17:
                color = new Color32(255, 100, 184, 255);
                break; 
            default:
                break;
        }
        return color;
    }

    /// <summary>
    /// Replaces every trigger on the Transform's EventTrigger with one PointerClick entry. Type 1
    /// plays the button sound and type 2 the toggle sound. Any other type still clears the old
    /// triggers but adds an entry with no listener, so clicks become silent.
    /// </summary>
    private void InsertSoundEvent(Transform trnf, int nType)
    {
        EventTrigger.Entry sndEvt = new EventTrigger.Entry();
        sndEvt.callback.RemoveAllListeners();

        sndEvt.eventID = EventTriggerType.PointerClick;
        switch (nType)
        {
            case 1:
                sndEvt.callback.AddListener(PlayButtonSound);
                break;
            case 2:
                sndEvt.callback.AddListener(PlayToggleSound);
                break;
        }
        
        trnf.GetComponent<EventTrigger>().triggers.Clear();
        trnf.GetComponent<EventTrigger>().triggers.Add(sndEvt);
    }

    private void PlayButtonSound(BaseEventData data)
    {
        PlaySound("BTN");
    }

    private void PlayToggleSound(BaseEventData data)
    {
        PlaySound("CHK");
    }

    /// <summary>
    /// Jumps to rune mounting for a given gear id. CheckContain(…, true) supplies the inventory
    /// toggle index to select.
    /// </summary>
    public void ShortCutMountRune(string sAccountHeroGearId)
    {
        int nIndex = CheckContain(sAccountHeroGearId, true);
        m_bIsDirect = true;
        // When the mount view is already open, setting Toggle.isOn to a value it already has
        // raises no change event. So when the index is unchanged, the handler is called directly
        // to redraw.
        if (m_nDisplayIndex == 1)
        {
            if (m_nInventoryIndex == nIndex)
                OnChangeLeftToggleValue((int)m_nInventoryIndex);
            else
            {
                m_nInventoryIndex = nIndex;
                m_trnfRightDisplay.Find("Toggles1/Toggle" + nIndex).GetComponent<Toggle>().isOn = true;
            }
        }
        else
        {
            // From another view, the index is stored first so it is already set when the main
            // Toggle1 change handler runs.
            m_nInventoryIndex = nIndex;
            transform.Find("Toggles/Toggle1").GetComponent<Toggle>().isOn = true;
        }
    }

    /// <summary>
    /// Opens the mount tab without a specific gear; isDirect is stored before the toggle fires its
    /// handler.
    /// </summary>
    public void ShortCutMountRune(bool isDirect)
    {
        m_bIsDirect = isDirect;
        transform.Find("Toggles/Toggle1").GetComponent<Toggle>().isOn = true;
    }

    public void ShortCutMarble()
    {
        transform.Find("Toggles/Toggle3").GetComponent<Toggle>().isOn = true;
    }

    /// <summary>
    /// Confirm handler. Shortages are checked in a fixed order (resource 1, resource 2, then
    /// wealth), and only the first one found opens its get-way source. No request is sent in that
    /// case.
    /// </summary>
    private void ManageEventSending()
    {
        if (m_bShortageResource1 || m_bShortageResource2 || m_bShortageWealth)
        {
            if (m_bShortageResource1)
                CallGetWay(m_nResourceId1);
            else if (m_bShortageResource2)
                CallGetWay(m_nResourceId2);
            else if(m_bShortageWealth)
            {
                // Wealth shortage maps to the WEALTH code in display 2 and to BEAD in every other
                // display.
                if (m_nDisplayIndex == 2)
                    CallGetWay((int)SHORTAGE_CODE.WEALTH);
                else
                    CallGetWay((int)SHORTAGE_CODE.BEAD);
            }

            return;
        }

        // Only the first queued alert code is checked. Codes 1 to 3 open that alert and stop here.
        // Any other code falls through without resetting m_nAlertCode, so the Send methods see its
        // current value.
        if (m_nAlertCodeList.Count > 0)
        {
            if (m_nAlertCodeList[0] == 1)
            {
                OpenAlert(1);
                return;
            }
            else if (m_nAlertCodeList[0] == 2)
            {
                OpenAlert(2);
                return;
            }
            else if (m_nAlertCodeList[0] == 3)
            {
                OpenAlert(3);
                return;
            }
        }
        else
            m_nAlertCode = 0;

        // In displays 1 and 2, the inventory toggle is moved to the index holding the selected
        // gear before sending. This requires m_selectedGear to be non-null there.
        if (m_nDisplayIndex != 0 && m_nDisplayIndex != 3 && m_nInventoryIndex != CheckContain(m_selectedGear.AccountHeroGearId, false))
            m_trnfRightDisplay.Find("Toggles" + m_nDisplayIndex + "/Toggle" + CheckContain(m_selectedGear.AccountHeroGearId, false)).GetComponent<Toggle>().isOn = true;

        switch (m_nDisplayIndex)
        {
            // Display 0 covers both recipes: the shining orichalcum item index picks that request,
            // and any other item goes to jewel creation.
            case 0:
                if (m_nSelectedItemIndex == (int)ITEMTYPE.SHININGORIC)
                    SendCreateShiningOrichalcum();
                else
                    SendCreateJewel();
                break;
            case 1:
                SendMountRune();
                break;
            case 2:
                SendRemoveRune();
                break;
            case 3:
                SendCreateMarble();
                break;
        }
    }

    /// <summary>
    /// Sends only with no pending alert and a free HOLYWATER product slot. Otherwise it shows the
    /// center toast with type 0.
    /// </summary>
    private void SendCreateJewel()
    {
        if (m_nAlertCode == 0)
        {
            if (CheckSurplusSlot((int)PRODUCT_TYPE.HOLYWATER))
                SendCreateJewelEvent(m_selectedItem.ItemId, m_bUseOwned);
            else
                ToastingEvent(Config.instance.Dic["A05_TXT_193"], 0, ToastPosition.Center);
        }
        else
            Debug.Log("Create Jewel Error");
    }

    private void SendCreateShiningOrichalcum()
    {
        if (m_nAlertCode == 0)
        {
            // Either a HOLYWATER or an OVENSTONE slot being free is enough for this recipe.
            if (CheckSurplusSlot((int)PRODUCT_TYPE.HOLYWATER) || CheckSurplusSlot((int)PRODUCT_TYPE.OVENSTONE))
                SendCreateShiningOrichalcumEvent(m_bUseOwned);
            else
                ToastingEvent(Config.instance.Dic["A05_TXT_193"], 0, ToastPosition.Center);
        }
        else
            Debug.Log("Create Shining Orichalcum Error");
    }

    private void SendMountRune()
    {
    }

    private void SendRemoveRune()
    {
    }

    /// <summary>
    /// Same gate as jewel creation: no alert, and a free HOLYWATER slot.
    /// </summary>
    private void SendCreateMarble()
    {
        if (m_nAlertCode == 0)
        {
            if (CheckSurplusSlot((int)PRODUCT_TYPE.HOLYWATER))
                 SendCreateMarbleEvent(m_bUseOwned);
            else
                ToastingEvent(Config.instance.Dic["A05_TXT_193"], 0, ToastPosition.Center);
        }
        else
            Debug.Log("Create Marble Error");
    }

    /// <summary>
    /// Server reply handler: the tab is rebuilt through ActivateTabEvent to show new counts.
    /// </summary>
    public void UpdateCreateJewel()
    {
        ActivateTabEvent();
    }

    public void UpdateCreateShiningOrichalcum()
    {
        ActivateTabEvent();
    }

    /// <summary>
    /// Reply for a successful mount. The new socket is added before BattlePoint is read, so the
    /// toast shows the change from the stored m_nCurBattlePoint. For example, a gain of 1234 shows
    /// "1,234" with toast type 2, and a loss shows "-1,234".
    /// </summary>
    public void UpdateMountRune(int nSocketNo, bool bOwned)
    {
        HeroGearSocket newSocket = new HeroGearSocket(nSocketNo, m_nSelectedRuneId);
        m_selectedGear.HeroGearSocketList.Add(newSocket);
        m_selectedGear.Owned = bOwned;
        // The battle-point toast appears only when the gear is in the selected character's
        // equipped list and the change is nonzero.
        if (Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(gear => { return gear.HeroGear.AccountHeroGearId == m_selectedGear.AccountHeroGearId; }) != null)
        {
            if (m_selectedGear.BattlePoint - m_nCurBattlePoint != 0)
                ToastingEvent((m_selectedGear.BattlePoint - m_nCurBattlePoint).ToString("#,##0"), 2, ToastPosition.Bottom);
        }

        UpdateBattlePowerEvent();
        RefreshGear();
        // Stays in direct mode while free sockets remain, for example 2 filled of SocketCount 3.
        // Once full, the gear and item selection are cleared before the view redraws.
        if (m_selectedGear.HeroGearSocketList.Count < m_selectedGear.SocketCount)
            m_bIsDirect = true;
        else
        {
            m_bIsDirect = false;
            m_selectedGear = null;
            m_nSelectedItemIndex = -1;
        }

        OnChangeLeftToggleValue(m_nDisplayIndex);
    }

    /// <summary>
    /// Reply for a removal. The socket is found by m_nSelectedSocketNo. If none matches, Remove
    /// gets null and the list is unchanged. The toast uses type 3.
    /// </summary>
    public void UpdateRemoveRune(bool bOwned)
    {
        HeroGearSocket target = m_selectedGear.HeroGearSocketList.Find((HeroGearSocket item) => { return item.SocketNo == m_nSelectedSocketNo; });
        m_selectedGear.Owned = bOwned;
        m_selectedGear.HeroGearSocketList.Remove(target);
        if (Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(gear => { return gear.HeroGear.AccountHeroGearId == m_selectedGear.AccountHeroGearId; }) != null)
        {
            if (m_selectedGear.BattlePoint - m_nCurBattlePoint != 0)
                ToastingEvent((m_selectedGear.BattlePoint - m_nCurBattlePoint).ToString("#,##0"), 3, ToastPosition.Bottom);
        }

        UpdateBattlePowerEvent();
        RefreshGear();
        // Direct mode continues while any rune is still socketed. When the last one is removed,
        // the selection is cleared.
        if (m_selectedGear.HeroGearSocketList.Count > 0)
            m_bIsDirect = true;
        else
        {
            m_bIsDirect = false;
            m_selectedGear = null;
            m_nSelectedItemIndex = -1;
        }

        OnChangeLeftToggleValue(m_nDisplayIndex);
    }

    public void UpdateCreateMarble()
    {
        ActivateTabEvent();
    }

    /// <summary>
    /// Forwards the chosen nDv with the gear id from m_SelectGear to the GoUltimateRefinery
    /// callback.
    /// </summary>
    public void OnGoUltimateRefinery(int nDv)
    {
        GoUltimateRefinery(nDv, m_SelectGear.AccountHeroGearId);
    }
}
