/*
 * Drives one shared confirmation popup found under m_trnfRefinery at "PopupAlert/PopupBackground",
 * plus small helpers that clear an item slot, map item ranks to colors, attach click sounds and
 * open a shortage dialog for a resource. Each Open method first calls CreateAlertPopupEvent, fills
 * the message from Config.instance.Dic, replaces the Apply, Close and Cancel listeners, attaches a
 * click sound and, unless it returns early, shows the popup by activating its parent. Close and
 * Cancel only hide the popup, while OnApplyAlert also removes the head of m_nAlertCodeList and
 * calls ManageEventSending. The gear variants read and reset fields shared with the rest of the
 * class: m_nFilterPhase, m_selectedGear, m_subGear1, m_subGear2 and the protection flags.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public partial class PopupUltimateEnchantControl : MonoBehaviour
{

    /// <summary>
    /// Resets a slot to its empty look by hiding its item image, value text, effect and lock and
    /// swapping the frame to the "grd_01" sprite from the "gui_equipments" bundle. Every child
    /// except TextTier must exist, because Find returns null and the chained call would throw.
    /// </summary>
    private void DisassembleItemSlot(Transform trnf)
    {
        trnf.Find("ImageItem").gameObject.SetActive(false);
        trnf.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
        trnf.Find("TextValue").gameObject.SetActive(false);
        trnf.Find("ImageEffect").gameObject.SetActive(false);
        trnf.Find("ImageLock").gameObject.SetActive(false);

        // TextTier is optional, so it is checked before use and slots without it are still reset.
        if (trnf.Find("TextTier") != null)
        {
            trnf.Find("TextTier").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Wraps sContents in a rich-text color tag for COMMON, RARE, CRAZY and EPIC; any other rank
    /// returns an empty string, not the bare text. Example: RARE with "Sword" gives
    /// "&lt;color=#DBA771FF&gt;Sword&lt;/color&gt;".
    /// </summary>
    private string CoverColorToString(int nColorType, string sContents)
    {
        string sResult = string.Empty;

        switch (nColorType)
        {
            case (int)EnumItemRank.COMMON://흰,  Normal
                sResult = "<color=#FFFFFFFF>" + sContents + "</color>";
                break;
            case (int)EnumItemRank.RARE:
                sResult = "<color=#DBA771FF>" + sContents + "</color>";
                break;
            case (int)EnumItemRank.CRAZY:// 녹색, Elite
                sResult = "<color=#74E521FF>" + sContents + "</color>";
                break;
            case (int)EnumItemRank.EPIC://붉은, Legend
                sResult = "<color=#FF0000FF>" + sContents + "</color>";
                break;
            default:
                break;
        }

        return sResult;
    }

    /// <summary>
    /// Returns the RGBA hex without a leading '#', using the same values as CoverColorToString, but
    /// only for RARE, CRAZY and EPIC. COMMON and every other rank return an empty string.
    /// </summary>
    private string GetHaxColor(int nColorType)
    {
        string sResult = string.Empty;

        switch (nColorType)
        {
            case (int)EnumItemRank.RARE:
                sResult = "DBA771FF";
                break;
            case (int)EnumItemRank.CRAZY:// 녹색, Elite
                sResult = "74E521FF";
                break;
            case (int)EnumItemRank.EPIC://붉은, Legend
                sResult = "FF0000FF";
                break;
            default:
                break;
        }

        return sResult;
    }



    /// <summary>
    /// 아이템 컬러에 따른 hex값
    /// </summary>
    private Color32 GetColor32(int nColorType)
    {
        // Starts at opaque white so ranks without a case fall back to white; the COMMON case
        // assigns the same value.
        Color32 resultColor = new Color32(255, 255, 255, 255);

        switch (nColorType)
        {
            case (int)EnumItemRank.COMMON://흰,  Normal
                resultColor = new Color32(255, 255, 255, 255);
                break;
            case (int)EnumItemRank.RARE:
                resultColor = new Color32(219, 167, 113, 255);
                break;
            case (int)EnumItemRank.PERFECT:
                resultColor = new Color32(255, 213, 44, 255);
                break;
            case (int)EnumItemRank.CRAZY:// 녹색, Elite
                resultColor = new Color32(116, 229, 33, 255);
                break;
            case (int)EnumItemRank.PARAGON:
                resultColor = new Color32(252, 41, 255, 255);
                break;
            case (int)EnumItemRank.EPIC://붉은, Legend
                resultColor = new Color32(255, 0, 0, 255);
                break;
            case (int)EnumItemRank.AWAKEN:
                resultColor = new Color32(16, 213, 255, 255);
                break;
            case (int)EnumItemRank.MYTH:
                resultColor = new Color32(255, 114, 0, 255);
                break;
            case (int)EnumItemRank.ORIGIN:
                resultColor = new Color32(255, 100, 184, 255);
                break;
            default:
                break;
        }

        return resultColor;
    }

    /// <summary>
    /// Replaces every EventTrigger entry on trnf with a single PointerClick entry. nType 1 plays
    /// the button sound and 2 plays the toggle sound; any other value adds an entry with no
    /// listener, so clicks stay silent. trnf must have an EventTrigger component.
    /// </summary>
    private void InsertSoundEvent(Transform trnf, int nType)
    {
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.callback.RemoveAllListeners();
        entry.eventID = EventTriggerType.PointerClick;

        switch (nType)
        {
            case 1:
                entry.callback.AddListener(PlayButtonSound);
                break;
            case 2:
                entry.callback.AddListener(PlayToggleSound);
                break;
            default:
                break;
        }


        // Clearing before adding means repeated calls on the same button, which happen each time a
        // popup opens, keep one sound entry instead of stacking them.
        trnf.GetComponent<EventTrigger>().triggers.Clear();
        trnf.GetComponent<EventTrigger>().triggers.Add(entry);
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
    /// Shows the generic popup for alert codes 1 to 3, each with its own Dic message. Any other
    /// code leaves the text from the previous alert. Apply goes to OnApplyAlert, which consumes the
    /// queued code.
    /// </summary>
    private void OpenAlert(int nAlertCode)
    {
        CreateAlertPopupEvent();
        Transform trnfPopup = m_trnfRefinery.Find("PopupAlert/PopupBackground");

        switch (nAlertCode)
        {
            case 1:
                trnfPopup.Find("ImageBoard/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_058"];
                break;
            case 2:
                trnfPopup.Find("ImageBoard/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_059"];
                break;
            case 3:
                trnfPopup.Find("ImageBoard/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_060"];
                break;
        }

        // The Apply button is moved to x = -200 to sit beside the other buttons.
        // OpenAlertUltimateComposeInfo centers it and hides Close and Cancel, so every two-button
        // variant has to restore the position and reactivate both.
        trnfPopup.Find("ButtonApply").GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-200, 110.0f + 0.5f, 0);
        trnfPopup.Find("ButtonClose").gameObject.SetActive(true);
        trnfPopup.Find("ButtonCancel").gameObject.SetActive(true);

        // The popup object is reused by every variant, so old listeners are removed first;
        // otherwise one click would also run handlers from earlier openings.
        trnfPopup.Find("ButtonApply").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfPopup.Find("ButtonApply").GetComponent<Button>().onClick.AddListener(() =>
        {
            OnApplyAlert();
        });
        trnfPopup.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfPopup.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() =>
        {
            OnCloseAlert();
        });
        trnfPopup.Find("ButtonCancel").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfPopup.Find("ButtonCancel").GetComponent<Button>().onClick.AddListener(() =>
        {
            OnCancelAlert();
        });

        InsertSoundEvent(trnfPopup.Find("ButtonApply"), 1);
        InsertSoundEvent(trnfPopup.Find("ButtonClose"), 1);
        InsertSoundEvent(trnfPopup.Find("ButtonCancel"), 1);

        // PopupAlert is activated only after the text, buttons and sounds are set, so it never
        // appears half configured.
        trnfPopup.parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// Asks the player to confirm a gear pick, with a message chosen by m_nFilterPhase; in other
    /// phases the previous text stays. Apply calls InsertComposeGear with the captured transform
    /// and index and does not call OnCloseAlert itself.
    /// </summary>
    private void OpenAlertInsertGear(Transform trnfGear, int nListIndex)
    {
        CreateAlertPopupEvent();
        Transform trnfPopup = m_trnfRefinery.Find("PopupAlert/PopupBackground");

        if (m_nFilterPhase == (int)EnumComposePhase.SELECT_MAIN_GEAR)
        {
            trnfPopup.Find("ImageBoard/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_258"];
        }
        else if (m_nFilterPhase == (int)EnumComposePhase.SELECT_MATERIAL_GEAR)
        {
            trnfPopup.Find("ImageBoard/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_259"];
        }

        trnfPopup.Find("ButtonApply").GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-200, 110.0f + 0.5f, 0);

        trnfPopup.Find("ButtonClose").gameObject.SetActive(true);
        trnfPopup.Find("ButtonCancel").gameObject.SetActive(true);

        trnfPopup.Find("ButtonApply").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfPopup.Find("ButtonApply").GetComponent<Button>().onClick.AddListener(() =>
        {
            InsertComposeGear(trnfGear, nListIndex);
        });
        trnfPopup.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfPopup.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() =>
        {
            OnCloseAlert();
        });
        trnfPopup.Find("ButtonCancel").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfPopup.Find("ButtonCancel").GetComponent<Button>().onClick.AddListener(() =>
        {
            OnCancelAlert();
        });

        InsertSoundEvent(trnfPopup.Find("ButtonApply"), 1);
        InsertSoundEvent(trnfPopup.Find("ButtonClose"), 1);
        InsertSoundEvent(trnfPopup.Find("ButtonCancel"), 1);

        trnfPopup.parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// The overload without parameters runs ActivateTabEvent on Apply. Close and Cancel undo the
    /// most recent pick before hiding the popup.
    /// </summary>
    private void OpenAlertInsertGear()
    {

        CreateAlertPopupEvent();
        Transform trnfPopup = m_trnfRefinery.Find("PopupAlert/PopupBackground");

        if (m_nFilterPhase == (int)EnumComposePhase.SELECT_MAIN_GEAR)
        {
            trnfPopup.Find("ImageBoard/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_258"];
        }
        else if (m_nFilterPhase == (int)EnumComposePhase.SELECT_MATERIAL_GEAR)
        {
            trnfPopup.Find("ImageBoard/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_259"];
        }

        trnfPopup.Find("ButtonApply").GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-200, 110.0f + 0.5f, 0);

        trnfPopup.Find("ButtonClose").gameObject.SetActive(true);
        trnfPopup.Find("ButtonCancel").gameObject.SetActive(true);
        trnfPopup.Find("ButtonApply").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfPopup.Find("ButtonApply").GetComponent<Button>().onClick.AddListener(() =>
        {
            ActivateTabEvent();
        });
        trnfPopup.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfPopup.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() =>
        {
            // Rollback rule: in the main-gear phase the main gear is cleared; otherwise the last
            // filled material slot is cleared. Example: m_subGear1 set and m_subGear2 null clears
            // m_subGear1; both set clears m_subGear2.
            if (m_nFilterPhase == (int)EnumComposePhase.SELECT_MAIN_GEAR)
            {
                m_selectedGear = null;
            }
            else if (m_subGear2 == null)
            {
                m_subGear1 = null;
            }
            else
            {
                m_subGear2 = null;
            }
            OnCloseAlert();
        });
        trnfPopup.Find("ButtonCancel").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfPopup.Find("ButtonCancel").GetComponent<Button>().onClick.AddListener(() =>
        {
            // Same rollback as Close, so either way of dismissing the popup drops the pending
            // pick.
            if (m_nFilterPhase == (int)EnumComposePhase.SELECT_MAIN_GEAR)
            {
                m_selectedGear = null;
            }
            else if (m_subGear2 == null)
            {
                m_subGear1 = null;
            }
            else
            {
                m_subGear2 = null;
            }
            OnCancelAlert();
        });

        InsertSoundEvent(trnfPopup.Find("ButtonApply"), 1);
        InsertSoundEvent(trnfPopup.Find("ButtonClose"), 1);
        InsertSoundEvent(trnfPopup.Find("ButtonCancel"), 1);

        trnfPopup.parent.gameObject.SetActive(true);
    }


    /// <summary>
    /// Information-only variant with a single centered Apply button that just closes the popup.
    /// </summary>
    private void OpenAlertUltimateComposeInfo()
    {
        CreateAlertPopupEvent();
        Transform trnfPopup = m_trnfRefinery.Find("PopupAlert/PopupBackground");

        trnfPopup.Find("ImageBoard/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_257"];

        trnfPopup.Find("ButtonApply").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfPopup.Find("ButtonApply").GetComponent<Button>().onClick.AddListener(() =>
        {
            OnCloseAlert();
        });

        trnfPopup.Find("ButtonApply").GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 110.0f + 0.5f, 0);

        // Hidden here; the other Open methods turn them back on.
        trnfPopup.Find("ButtonClose").gameObject.SetActive(false);
        trnfPopup.Find("ButtonCancel").gameObject.SetActive(false);

        InsertSoundEvent(trnfPopup.Find("ButtonApply"), 1);

        trnfPopup.parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// Chooses between refusing, sending straight away or confirming first. CreateAlertPopupEvent
    /// runs even on the early-return paths.
    /// </summary>
    private void OpenAlertUltimateCompose()
    {
        CreateAlertPopupEvent();

        // Protection combined with an excess success rate is refused with toast A03_TXT_503 and
        // nothing is sent.
        if (isProtectionUse && SuccessRateExcess)
        {
            m_gameUI.DisplayToastMessage(string.Format(Config.instance.Dic["A03_TXT_503"], m_gameUI.ProtectionItemName), (int)ToastType.IMAGE_AND_TEXT, ToastPosition.Center);
            return;
        }
        else if (isProtectionUse && !isAvailableProtectionItem)
        {
            m_gameUI.DisplayToastMessage(string.Format(Config.instance.Dic["A03_TXT_502"], m_gameUI.ProtectionItemName), (int)ToastType.IMAGE_AND_TEXT, ToastPosition.Center);
            return;
        }
        else if (SuccessRateExcess || isProtectionUse)
        {
            // tempisProtection is set to the flag this request is sent with, on both send paths.
            tempisProtection = isProtectionUse;
            SendUltimateComposeGearEvent(m_selectedGear.AccountHeroGearId, m_subGear1.AccountHeroGearId, m_subGear2.AccountHeroGearId, m_bUseOwned, TempAssistantItemId, isProtectionUse);
            return;
        }

        // Only when neither protection nor an excess rate applies does the player see the
        // A05_TXT_260 confirmation.
        Transform trnfPopup = m_trnfRefinery.Find("PopupAlert/PopupBackground");

        trnfPopup.Find("ImageBoard/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_260"];

        trnfPopup.Find("ButtonApply").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfPopup.Find("ButtonApply").GetComponent<Button>().onClick.AddListener(() =>
        {
            // The lambda reads isProtectionUse and the gear fields when Apply is clicked, not when
            // the popup opened, so changes made in between are sent.
            OnCloseAlert();
            tempisProtection = isProtectionUse;
            SendUltimateComposeGearEvent(m_selectedGear.AccountHeroGearId, m_subGear1.AccountHeroGearId, m_subGear2.AccountHeroGearId, m_bUseOwned, TempAssistantItemId, isProtectionUse);
        });

        trnfPopup.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfPopup.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() =>
        {
            OnCloseAlert();
        });

        trnfPopup.Find("ButtonCancel").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfPopup.Find("ButtonCancel").GetComponent<Button>().onClick.AddListener(() =>
        {
            OnCancelAlert();
        });

        InsertSoundEvent(trnfPopup.Find("ButtonApply"), 1);
        InsertSoundEvent(trnfPopup.Find("ButtonClose"), 1);
        InsertSoundEvent(trnfPopup.Find("ButtonCancel"), 1);

        trnfPopup.parent.gameObject.SetActive(true);
    }


    /// <summary>
    /// Hides the popup, removes the head of m_nAlertCodeList and then calls ManageEventSending,
    /// which sees the shortened queue. The list must not be empty, or RemoveAt(0) throws.
    /// </summary>
    private void OnApplyAlert()
    {
        Transform trnfPopup = m_trnfRefinery.Find("PopupAlert/PopupBackground");

        trnfPopup.parent.gameObject.SetActive(false);
        m_nAlertCodeList.RemoveAt(0);

        ManageEventSending();
    }

    /// <summary>
    /// Only hides the popup. The queued alert code stays at the head of m_nAlertCodeList.
    /// </summary>
    private void OnCancelAlert()
    {
        Transform trnfPopup = m_trnfRefinery.Find("PopupAlert/PopupBackground");

        trnfPopup.parent.gameObject.SetActive(false);

    }

    /// <summary>
    /// Behaves the same as OnCancelAlert; the separate method lets each button keep its own
    /// handler.
    /// </summary>
    private void OnCloseAlert()
    {
        Transform trnfPopup = m_trnfRefinery.Find("PopupAlert/PopupBackground");

        trnfPopup.parent.gameObject.SetActive(false);

    }

    /// <summary>
    /// Maps a shortage item id to its ShortageItem category and opens the matching get-way dialog
    /// over m_trnfRefinery. The four jewel colors share Jewel, and unknown ids do nothing. The case
    /// labels come from three enums but compare one int, and the compiler rejects duplicate labels,
    /// so these values must stay distinct.
    /// </summary>
    private void CallGetWay(int nItemId)
    {

        switch (nItemId)
        {
            case (int)EnumResourceItem.GOLD:
                OpenGetWayEvent(ShortageItem.TotalGold, m_trnfRefinery);
                break;
            case (int)EnumResourceItem.JEM:
                OpenGetWayEvent(ShortageItem.Dia, m_trnfRefinery);
                break;
            case (int)EnumShopItem.MAGIC_POWDER:
                OpenGetWayEvent(ShortageItem.MagicPowder, m_trnfRefinery);
                break;
            case (int)EnumItem.JEWEL_B:
            case (int)EnumItem.JEWEL_R:
            case (int)EnumItem.JEWEL_G:
            case (int)EnumItem.JEWEL_Y:
                OpenGetWayEvent(ShortageItem.Jewel, m_trnfRefinery);
                break;
            case (int)EnumResourceItem.SHINING_ORICHALCUM:
                OpenGetWayEvent(ShortageItem.ShiningOrichalcum, m_trnfRefinery);
                break;

            default:

                break;
        }

    }

}
