/*
 * Resets and wires up the panels of a multi-tab gear upgrade popup, with m_nDisplayIndex choosing
 * which tab (0, 1 or 2) is active. InitDisplay clears the shared cost, selection and preview state
 * and blanks the active tab's slots. InitUlitmateAwake and InitUltimateEnchant fill the Display0
 * and Display1 labels from Config.instance.Dic and attach button and toggle listeners. Those
 * listeners read m_selectedGear and m_bUseGold and end in SetAlertCode followed by
 * ManageEventSending. FindGear gathers equipped and identified inventory gear, orders each list
 * with SortGearList and builds the right-hand selection boards from them.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public partial class PopupUltimateReinforceControl : MonoBehaviour
{
    /// <summary>
    /// Returns the active tab to its empty state; trnf is the tab root. Tabs 1 and 2 reassign trnf
    /// partway through, so the shared checks after them search under that new node rather than the
    /// root. Most lookups are guarded by a null check, so a missing child is skipped, but the
    /// tab-specific blocks for tabs 1 and 2 call Find directly and expect their children to exist.
    /// </summary>
    private void InitDisplay(Transform trnf)
    {
        // Required, owned and unowned amounts go back to zero, so a cost worked out for an earlier
        // gear is not reused. ButtonTry reloads all three before any new request.
        m_nRequireWealth = 0;
        m_nOwnWealth = 0;
        m_nUnownWealth = 0;

        //Display0 재료 장착 슬롯 초기화
        m_nAssistantItemId = 0;

        //Display2 잠 초기화
        m_selectedGemId = -1;
        // The gem tab has exactly five toggles and five sockets (Toggle0..Toggle4,
        // GemSocket0..GemSocket4), which is why the loop bound is the literal 5. Each toggle is
        // unticked and each socket image hidden.
        if (m_nDisplayIndex == 2)
        {
            for (int i = 0; i < 5; i++)
            {
                trnf.Find("ImageMidBg/Gems/Toggles/Toggle" + i).GetComponent<Toggle>().isOn = false;
                trnf.Find("SlotTopCenter/GemSockets/GemSocket" + i + "/Image").gameObject.SetActive(false);
            }
        }

        //Equipment Default 슬롯리스트 위에 Mark 비활성화, 프리뷰 기어 null
        if (!m_bIsDirect)
        {
            // The selection is cleared only when m_bIsDirect is false. A popup opened with a gear
            // already chosen keeps m_selectedGear and its list index across the reset.
            m_selectedGear = null;
            m_nSelectedItemIndex = -1;
        }
        // The preview gear is cleared on every reset, direct or not, because the slot click
        // handlers set it again just before opening the gear popup.
        m_previewGear = null;

        // Hides the mark that highlights the selected entry in the right-hand gear list.
        m_trnfSelectMark.gameObject.SetActive(false);

        //Display0 장비 슬롯 초기화
        if (m_nDisplayIndex == 0) // 재련
        {
            // Tab 0: the centre slot goes back to its placeholder. The item, arrow and value are
            // hidden, the default image is shown and the frame gets the base grd_01 sprite.
            if (trnf.Find("SlotTopCenter") != null)
            {
                var slotTopCenter = trnf.Find("SlotTopCenter");

                if (slotTopCenter.Find("ImageArrow") != null)
                {
                    slotTopCenter.Find("ImageArrow").gameObject.SetActive(false);
                }

                if (slotTopCenter.Find("ImageItem") != null)
                {
                    slotTopCenter.Find("ImageItem").gameObject.SetActive(false);
                }

                if (slotTopCenter.Find("ImageFrame") != null)
                {
                    // Every slot reset in this class uses the same grd_01 sprite from the
                    // gui_equipments bundle as the empty-slot frame.
                    slotTopCenter.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
                }

                if (slotTopCenter.Find("TextValue") != null)
                {
                    slotTopCenter.Find("TextValue").gameObject.SetActive(false);
                }

                if (slotTopCenter.Find("ImageDefault") != null)
                {
                    slotTopCenter.Find("ImageDefault").gameObject.SetActive(true);
                }
            }
        }

        //Display1 궁극재련석 초기화
        if (m_nDisplayIndex == 1)
        {
            // Clearing m_bTryUltimateEnchant makes ButtonSave refuse to send (toast A05_TXT_243)
            // until ButtonTry runs again. Nulling m_changedAttributes drops the result of the
            // previous try.
            m_bTryUltimateEnchant = false;
            m_nRequiredDia = 0;
            m_changedAttributes = null;

            trnf.Find("SlotTopCenter/TextAwake").GetComponent<Text>().text = string.Empty;
            trnf.Find("Bottom/ImageBotLeftBg/TextValue").GetComponent<Text>().text = string.Empty;
            trnf.Find("Bottom/ImageBotRightBg/TextValue").GetComponent<Text>().text = string.Empty;

            // Both currency toggles are switched off, so ButtonTry shows A03_TXT_486 until one is
            // chosen again. m_bUseGold keeps its last value, because its listeners only act when a
            // toggle turns on.
            trnf.Find("Bottom/ImageBotLeftBg").GetComponent<Toggle>().isOn = false;
            trnf.Find("Bottom/ImageBotRightBg").GetComponent<Toggle>().isOn = false;

            if (trnf.Find("SlotTopCenter") != null)
            {
                var slotTopCenter = trnf.Find("SlotTopCenter");

                slotTopCenter.Find("TextValue").gameObject.SetActive(false);
                slotTopCenter.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
                slotTopCenter.Find("ImageItem").gameObject.SetActive(false);
                slotTopCenter.Find("ImageEffect").gameObject.SetActive(false);
                slotTopCenter.Find("ImageLock").gameObject.SetActive(false);
                slotTopCenter.Find("ImageArrow").gameObject.SetActive(true);

                //현재 옵션
                var trnfCurrent = slotTopCenter.Find("Options");
                // Every option row under Options is blanked: label, value and change text emptied,
                // up/down arrows hidden. The loop follows childCount, so it adapts to however many
                // rows the layout has.
                for (int j = 0; j < trnfCurrent.childCount; j++)
                {
                    var trnfOption = trnfCurrent.GetChild(j);
                    trnfOption.Find("Label").GetComponent<Text>().text = string.Empty;
                    trnfOption.Find("TextValue").GetComponent<Text>().text = string.Empty;
                    trnfOption.Find("TextChange").GetComponent<Text>().text = string.Empty;
                    trnfOption.Find("ImageUp").gameObject.SetActive(false);
                    trnfOption.Find("ImageDown").gameObject.SetActive(false);
                }
            }
            // From here on trnf points at ImageMidBg of the ENCHANT_ELEMENT display. The
            // description is shown and the resource panel hidden there, and the generic checks
            // below run against this node.
            trnf = m_trnfDisplay[ENCHANT_ELEMENT].Find("ImageMidBg");
            trnf.Find("TextDescription").gameObject.SetActive(true);
            trnf.Find("Resource").gameObject.SetActive(false);
        }

        //Display2 잠시련 초기화
        if (m_nDisplayIndex == 2)
        {
            if (trnf.Find("SlotTopCenter") != null)
            {
                var slotTopCenter = trnf.Find("SlotTopCenter");

                slotTopCenter.Find("TextValue").gameObject.SetActive(false);
                slotTopCenter.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
                slotTopCenter.Find("ImageItem").gameObject.SetActive(false);
                slotTopCenter.Find("ImageEffect").gameObject.SetActive(false);
                slotTopCenter.Find("GemSockets").gameObject.SetActive(false);
                slotTopCenter.Find("ImageLock").gameObject.SetActive(false);
                slotTopCenter.Find("ImageArrow").gameObject.SetActive(true);

                slotTopCenter.Find("TextTier").gameObject.SetActive(false);
            }
            // As in tab 1, trnf now points at ImageMidBg of the ENCHANT_RUNE display. Its
            // bottom-left cost text is emptied through m_trnfDisplay directly, because trnf no
            // longer refers to the tab root.
            trnf = m_trnfDisplay[ENCHANT_RUNE].Find("ImageMidBg");
            trnf.Find("TextDescription").gameObject.SetActive(true);
            trnf.Find("Gems").gameObject.SetActive(false);
            m_trnfDisplay[ENCHANT_RUNE].Find("ImageBotLeftBg/TextValue").GetComponent<Text>().text = string.Empty;
        }

        //SocketOpen Left, Right 초기화
        if (trnf.Find("SlotTopLeft") != null)
        {
            // Left slot reset, run only if a SlotTopLeft exists under the current trnf. Its arrow
            // is shown, and item, value, effect, lock and tier are hidden.
            var slotTopLeft = trnf.Find("SlotTopLeft");

            slotTopLeft.Find("TextValue").gameObject.SetActive(false);
            slotTopLeft.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
            slotTopLeft.Find("ImageItem").gameObject.SetActive(false);
            slotTopLeft.Find("ImageEffect").gameObject.SetActive(false);
            slotTopLeft.Find("ImageArrow").gameObject.SetActive(true);
            slotTopLeft.Find("ImageLock").gameObject.SetActive(false);
            slotTopLeft.Find("TextTier").gameObject.SetActive(false);
            // ButtonDelete is optional and hidden only where the layout has one.
            if (slotTopLeft.Find("ButtonDelete") != null)
            {
                slotTopLeft.Find("ButtonDelete").gameObject.SetActive(false);
            }
        }

        if (trnf.Find("SlotTopRight") != null)
        {
            var slotTopRight = trnf.Find("SlotTopRight");

            slotTopRight.Find("TextValue").gameObject.SetActive(false);
            slotTopRight.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
            slotTopRight.Find("ImageItem").gameObject.SetActive(false);
            slotTopRight.Find("ImageEffect").gameObject.SetActive(false);
            slotTopRight.Find("ImageLock").gameObject.SetActive(false);
            slotTopRight.Find("TextTier").gameObject.SetActive(false);
            // Unlike the left slot, the right slot's arrow is hidden on reset, and only when that
            // child exists.
            if (slotTopRight.Find("ImageArrow") != null)
            {
                slotTopRight.Find("ImageArrow").gameObject.SetActive(false);
            }
            if (slotTopRight.Find("ButtonDelete") != null)
            {
                slotTopRight.Find("ButtonDelete").gameObject.SetActive(false);
            }
        }

        if (trnf.Find("TextUpBP") != null)
        {
            trnf.Find("TextUpBP").gameObject.SetActive(false);
        }

        if (trnf.Find("ImageIconArrow") != null)
        {
            trnf.Find("ImageIconArrow").gameObject.SetActive(false);
        }

        if (trnf.Find("ImageMidBg") != null)
        {
            trnf.Find("ImageMidBg/TextDescription").gameObject.SetActive(true);

            if (trnf.Find("ImageMidBg/Resource") != null)
            {
                trnf.Find("ImageMidBg/Resource").gameObject.SetActive(false);
            }

            if (trnf.Find("ImageMidBg/Gems") != null)
            {
                trnf.Find("ImageMidBg/Gems").gameObject.SetActive(false);
            }

            // 재료 토글
            if (trnf.Find("ImageMidBg/Resource/Toggles/ToggleLeft") != null)
            {
                // The owned-material toggle is cached in m_toggleUseOwned for other code. It is
                // forced on only in the non-direct case, the same condition that clears the gear
                // selection above.
                m_toggleUseOwned = trnf.Find("ImageMidBg/Resource/Toggles/ToggleLeft").GetComponent<Toggle>();
                if (!m_bIsDirect)
                {
                    m_toggleUseOwned.isOn = true;
                }
            }

            // 잠 토글
            if (trnf.Find("ImageMidBg/Toggles") != null)
            {
                // All toggles in the group are switched off before the group is hidden, so none
                // stays selected for the next gear.
                trnf.Find("ImageMidBg/Toggles").gameObject.GetComponent<ToggleGroup>().SetAllTogglesOff();
                trnf.Find("ImageMidBg/Toggles").gameObject.SetActive(false);
            }
        }

        if (trnf.Find("ImageBotLeftBg") != null)
        {
            // Both cost counters show "0". The left one is also recoloured with GetColor32(1),
            // which clears any colour set for an earlier cost.
            trnf.Find("ImageBotLeftBg/TextValue").GetComponent<Text>().text = "0";
            trnf.Find("ImageBotLeftBg/TextValue").GetComponent<Text>().color = GetColor32(1);
        }

        if (trnf.Find("ImageBotRightBg") != null)
        {
            trnf.Find("ImageBotRightBg/TextValue").GetComponent<Text>().text = "0";
        }
    }

    /// <summary>
    /// Sets up tab Display0. Texts come from Config.instance.Dic keys, and each button or toggle
    /// has its listeners removed before one is added. Calling this method again therefore replaces
    /// the handlers instead of stacking duplicates that would fire twice.
    /// </summary>
    private void InitUlitmateAwake()
    {
        // ~AWAKEN tap initilize
        Transform trnf = transform.Find("LeftDisplay/Display0");
        trnf.Find("SlotTopLeft/ImageTextFrame/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_001"];
        trnf.Find("SlotTopRight/ImageTextFrame/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_002"];
        trnf.Find("ImageMidBg/TextDescription").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_240"];
        trnf.Find("ImageBotLeftBg/TextGold").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_004"];
        trnf.Find("ImageBotRightBg/TextSuccess").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_005"];
        trnf.Find("ImageMidBg/Resource/ResourcesSlot/SlotProtection/TextName").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_011"];
        trnf.Find("ImageMidBg/Resource/Toggles/ToggleRight/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_012"];
        trnf.Find("ImageMidBg/Resource/Toggles/ToggleLeft/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_178"];
        trnf.Find("ButtonApply/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_106"];

        // 선택 장비 리스트
        Transform trnfGearList = transform.Find("RightDisplay");
        trnfGearList.Find("Toggles0/Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_009"];
        trnfGearList.Find("Toggles0/Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_010"];

        // Initial display
        if (trnf.Find("SlotTopCenter") != null)
        {
            var slotTopCenter = trnf.Find("SlotTopCenter");

            slotTopCenter.Find("TextValue").gameObject.SetActive(false);
            slotTopCenter.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
            slotTopCenter.Find("ImageItem").gameObject.SetActive(false);
            slotTopCenter.Find("ImageArrow").gameObject.SetActive(false);
            slotTopCenter.Find("ImageDefault").gameObject.SetActive(true);
        }

        // The left slot previews the selected gear as it is now. Nothing happens while no gear is
        // selected.
        trnf.Find("SlotTopLeft").GetComponent<Button>().onClick.RemoveAllListeners();
        trnf.Find("SlotTopLeft").GetComponent<Button>().onClick.AddListener(() =>
            {
                if (m_selectedGear != null)
                {
                    m_previewGear = m_selectedGear;
                    OpenGearPopup(m_previewGear, true);
                }
            });

        trnf.Find("SlotTopRight").GetComponent<Button>().onClick.RemoveAllListeners();
        trnf.Find("SlotTopRight").GetComponent<Button>().onClick.AddListener(() =>
            {
                if (m_selectedGear != null)
                {
                    // The right slot previews the next awakening level. m_previewGear is the same
                    // object as m_selectedGear, so the level is raised on that object, the popup
                    // opens, and the level is restored. For example, level 3 is shown as 4 and
                    // then set back to 3. Anything the popup reads from the gear must be read
                    // during the OpenGearPopup call.
                    int awakeLevel = m_selectedGear.AwakeningLevel;
                    m_previewGear = m_selectedGear;
                    m_previewGear.AwakeningLevel = m_selectedGear.AwakeningLevel + 1;
                    OpenGearPopup(m_previewGear, true);
                    m_previewGear.AwakeningLevel = awakeLevel;
                }
            });

        trnf.Find("SlotTopCenter").GetComponent<Button>().onClick.RemoveAllListeners();
        // The centre slot opens the adjuvant insert popup, but only once a gear is selected.
        trnf.Find("SlotTopCenter").GetComponent<Button>().onClick.AddListener(() =>
            {
                if (m_selectedGear != null)
                {
                    OpenAdjuvantInsertPopup();
                }
            });

        InsertSoundEvent(trnf.Find("SlotTopLeft"), 1);
        InsertSoundEvent(trnf.Find("SlotTopRight"), 1);
        InsertSoundEvent(trnf.Find("ImageMidBg/Resource/Toggles/ToggleLeft"), 2);
        InsertSoundEvent(trnf.Find("ImageMidBg/Resource/Toggles/ToggleRight"), 2);
        trnf.Find("ButtonApply").GetComponent<Button>().onClick.RemoveAllListeners();
        // Any open adjuvant insert popup is destroyed first, so it is gone whether or not a gear
        // is selected. Without a gear the A05_TXT_176 toast is shown. Otherwise the alert code
        // list is emptied before SetAlertCode refills it, so codes from an earlier click are not
        // carried into ManageEventSending.
        trnf.Find("ButtonApply").GetComponent<Button>().onClick.AddListener(() =>
            {
                DestroyPopupAdjuvantInsert();

                if (m_selectedGear == null)
                {
                    ToastingEvent(Config.instance.Dic["A05_TXT_176"], 0, ToastPosition.Center);
                }
                else
                {
                    m_nAlertCodeList.Clear();
                    SetAlertCode();
                    ManageEventSending();            
                }
            });

        InsertSoundEvent(trnf.Find("ButtonApply"), 1);

        // 장비 선택 리스트를 정렬하는 토글값 변경 시 분류(장착) 변경
        Toggle toggleTemp = trnfGearList.Find("Toggles0/Toggle0").GetComponent<Toggle>();
        // Per the tab's comments, index 0 is the equipped category and 1 the inventory category.
        // Turning the toggle on calls OnChangeInventoryToggleValue and turning it off calls
        // OffChangeInventoryToggleValue with the same index.
        toggleTemp.onValueChanged.RemoveAllListeners();
        toggleTemp.onValueChanged.AddListener((value) =>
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

        // 장비 선택 리스트를 정렬하는 토글값 변경 시 분류(인벤토리) 변경
        toggleTemp = trnfGearList.Find("Toggles0/Toggle1").GetComponent<Toggle>();
        toggleTemp.onValueChanged.RemoveAllListeners();
        toggleTemp.onValueChanged.AddListener((value) =>
            {
                if (value)
                {
                    OnChangeInventoryToggleValue(1);
                }
                else
                {
                    OffChangeInventoryToggleValue(1);
                }
            });
        InsertSoundEvent(trnfGearList.Find("Toggles0/Toggle0"), 1);
        InsertSoundEvent(trnfGearList.Find("Toggles0/Toggle1"), 1);
    }

    /// <summary>
    /// Sets up tab Display1 in the same way as Display0. The gold and diamond toggles choose the
    /// currency through m_bUseGold, ButtonTry checks and prepares a new attempt, and ButtonSave
    /// sends the result of a finished attempt.
    /// </summary>
    private void InitUltimateEnchant()
    {
        // ~ENCHANT tap initilize
        Transform trnf = transform.Find("LeftDisplay/Display1");
        trnf.Find("SlotTopCenter/ImageTextFrame/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_021"];
        trnf.Find("ImageMidBg/Resource/Toggles/ToggleLeft/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_179"];
        trnf.Find("ButtonSave/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_107"];
        trnf.Find("ButtonTry/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_108"];
        trnf.Find("Bottom/ImageBotLeftBg/TextGold").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_481"];
        trnf.Find("Bottom/ImageBotRightBg/TextDia").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_482"];
        trnf.Find("ImageMidBg/TextDescription").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_241"];
        trnf.Find("ImageMidBg/Resource/Toggles/ToggleLeft/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_178"];

        // 선택 장비 리스트
        Transform trnfGearList = transform.Find("RightDisplay");
        trnfGearList.Find("Toggles1/Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_013"];
        trnfGearList.Find("Toggles1/Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_014"];

        trnf.Find("SlotTopCenter").GetComponent<Button>().onClick.RemoveAllListeners();
        trnf.Find("SlotTopCenter").GetComponent<Button>().onClick.AddListener(() =>
            {
                if (m_selectedGear != null)
                {
                    m_previewGear = m_selectedGear;
                    OpenGearPopup(m_previewGear, true);
                }
            });
        InsertSoundEvent(trnf.Find("SlotTopCenter"), 1);
        InsertSoundEvent(trnf.Find("ImageMidBg/Resource/Toggles/ToggleLeft"), 2);

        // Gold
        Toggle toggleTemp = trnf.Find("Bottom/ImageBotLeftBg").GetComponent<Toggle>();
        toggleTemp.onValueChanged.RemoveAllListeners();
        // The gold and diamond toggles only write m_bUseGold when turned on: gold sets it true,
        // diamonds set it false. Turning one off changes nothing, so the flag reflects whichever
        // toggle was switched on last.
        toggleTemp.onValueChanged.AddListener((isOn) =>
            {
                if (isOn)
                {
                    m_bUseGold = true;
                }
            });      

        // Dia
        toggleTemp = trnf.Find("Bottom/ImageBotRightBg").GetComponent<Toggle>();
        toggleTemp.onValueChanged.RemoveAllListeners();
        toggleTemp.onValueChanged.AddListener((isOn) =>
            {
                if (isOn)
                {
                    m_bUseGold = false;
                }
            });

        // 서버로 패킷 전송, 성공 시 초기화
        trnf.Find("ButtonSave").GetComponent<Button>().onClick.RemoveAllListeners();
        // Save needs a selected gear and m_bTryUltimateEnchant set. It then sends the gear's
        // AccountHeroGearId together with m_changedAttributes.
        trnf.Find("ButtonSave").GetComponent<Button>().onClick.AddListener(() =>
            {
                if (m_selectedGear == null)
                {
                    ToastingEvent(Config.instance.Dic["A05_TXT_176"], 0, ToastPosition.Center);
                }
                else
                {
                    if (!m_bTryUltimateEnchant)
                    {
                        ToastingEvent(Config.instance.Dic["A05_TXT_243"], 0, ToastPosition.Center);
                        return;
                    }
                    SendUltimateGearEnchantResultSaveEvent(m_selectedGear.AccountHeroGearId, m_changedAttributes);
                }
            });
        InsertSoundEvent(trnf.Find("ButtonSave"), 1);

        // 옵션 확정할 것인지에 대한 질의
        // 재료 체크
        trnf.Find("ButtonTry").GetComponent<Button>().onClick.RemoveAllListeners();
        // The checks run in order: a gear must be selected, then at least one currency toggle must
        // be on. Each failure shows its own toast and returns before any cost fields change.
        trnf.Find("ButtonTry").GetComponent<Button>().onClick.AddListener(() =>
            {
                if (m_selectedGear == null)
                {
                    ToastingEvent(Config.instance.Dic["A05_TXT_176"], 0, ToastPosition.Center);
                    return;
                }
                else if (!m_trnfDisplay[m_nDisplayIndex].Find("Bottom/ImageBotLeftBg").GetComponent<Toggle>().isOn
                         && !m_trnfDisplay[m_nDisplayIndex].Find("Bottom/ImageBotRightBg").GetComponent<Toggle>().isOn)
                {
                    ToastingEvent(Config.instance.Dic["A03_TXT_486"], 0, ToastPosition.Center);
                    return;
                }

                // 성공을 원할 시 비용 계산
                if (m_bUseGold)
                {
                    // Gold
                    m_nUnownWealth = Config.instance.SelectedPlayCharacter.Gold;
                    // With gold, the unowned amount comes from Gold, the owned amount from OwnGold
                    // and the requirement from m_nRequiredGold. With diamonds, the owned amount is
                    // fixed at 0 and the requirement is m_nRequiredDia.
                    m_nOwnWealth = Config.instance.SelectedPlayCharacter.OwnGold;
                    m_nRequireWealth = m_nRequiredGold;
                }
                else
                {
                    // Dia
                    m_nUnownWealth = Config.instance.SelectedPlayCharacter.Dia;
                    m_nOwnWealth = 0;
                    m_nRequireWealth = m_nRequiredDia;
                }

                // 최대값 개수가 궁극 옵션 종류 개수와 같을 시 경고 메시지 남김
                int nOptionMaxCount = 0;
                // Collects the type 4 attribute entries for this gear's GearId at its current
                // awakening level. It then counts how many of the gear's ultimate options already
                // reach AttrMaxValue.
                List<UltimateAwakeLevelAttr> ultimateOption =
                    Config.instance.UltimateAwakeLevelAttrList.FindAll(delegate(UltimateAwakeLevelAttr level)
                        {
                            return (level.AwakeLevel == m_selectedGear.AwakeningLevel) && (level.GearId == m_selectedGear.GearId) && (level.Type == 4);
                        });
                
                for (int i = 0; i < ultimateOption.Count; i++)
                {
                    if (ultimateOption[i].AttrMaxValue <= m_selectedGear.GetUltimateOption(ultimateOption[i].AttrId))
                    {
                        nOptionMaxCount++;
                    }
                }

                // The attempt is blocked when every listed option is at its maximum. With 3
                // entries and 2 maxed, 2 != 3 and the code goes on. If no entries match, 0 == 0,
                // so the toast is shown as well.
                if (nOptionMaxCount == ultimateOption.Count)
                {
                    ToastingEvent(Config.instance.Dic["A03_TXT_459"], 1, ToastPosition.Center);
                    return;
                }
                                    
                // Takes the first enchant recipe whose UltimateAwakeningLevel equals the gear's
                // awakening level. That recipe supplies the material id and the required count.
                UltimateEnchantRecipe recipe = Config.instance.UltimateEnchantRecipeList.Find(delegate(UltimateEnchantRecipe id)
                        {
                            return id.UltimateAwakeningLevel == m_selectedGear.AwakeningLevel;  
                        });

                // 재료 표시 목록에 추가
                m_enchantResourceList.Clear();
                // The material list is rebuilt with a single entry each time. It holds the recipe
                // material's id, its owned and unowned counts from the two Catch helpers, and the
                // recipe's required count.
                m_enchantResourceList.Add(new EnchantResource(recipe.MaterialItemId,
                        CatchOwnedResourceCount(recipe.MaterialItemId),
                        CatchUnownedResourceCount(recipe.MaterialItemId),
                        recipe.MaterialItemCount));

                // As with Apply on Display0, stale alert codes are cleared before SetAlertCode and
                // ManageEventSending run for this attempt.
                m_nAlertCodeList.Clear();
                SetAlertCode();
                ManageEventSending();
            });
        InsertSoundEvent(trnf.Find("ButtonTry"), 1);

        // 장비 선택 리스트를 정렬하는 토글값 변경 시 분류(장착) 변경
        toggleTemp = trnfGearList.Find("Toggles1/Toggle0").GetComponent<Toggle>();
        toggleTemp.onValueChanged.RemoveAllListeners();
        toggleTemp.onValueChanged.AddListener((value) =>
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

        // 장비 선택 리스트를 정렬하는 토글값 변경 시 분류(인벤토리) 변경
        toggleTemp = trnfGearList.Find("Toggles1/Toggle1").GetComponent<Toggle>();
        toggleTemp.onValueChanged.RemoveAllListeners();
        toggleTemp.onValueChanged.AddListener((value) =>
            {
                if (value)
                {
                    OnChangeInventoryToggleValue(1);
                }
                else
                {
                    OffChangeInventoryToggleValue(1);
                }
            });
        InsertSoundEvent(trnfGearList.Find("Toggles1/Toggle0"), 1);
        InsertSoundEvent(trnfGearList.Find("Toggles1/Toggle1"), 1);
    }

    /// <summary>
    /// Makes every child toggle's off handler run exactly once. A toggle that is on is set off, and
    /// Unity's isOn setter raises onValueChanged(false) because the value changes. A toggle already
    /// off would raise nothing from that setter, so its onValueChanged is invoked with false
    /// directly.
    /// </summary>
    private void SetAllToggleOff(Transform trnfToggleGroup)
    {
        for (int i = 0; i < trnfToggleGroup.childCount; i++)
        {
            int k = i;

            if (trnfToggleGroup.GetChild(k).GetComponent<Toggle>().isOn)
            {
                trnfToggleGroup.GetChild(k).GetComponent<Toggle>().isOn = false;
            }
            else
            {
                trnfToggleGroup.GetChild(k).GetComponent<Toggle>().onValueChanged.Invoke(false);
            }
        }
    }

    // 장비 팝업 탭의 장착 착용 장비들
    private void FindGear()
    {
        // Rebuilds both selection lists from the current character. Equipped gear is taken as-is
        // from EquippedHeroGearList.
        m_equippedGearList.Clear();

        //착용 장비
        for (int i = 0; i < Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Count; i++)
        {
            m_equippedGearList.Add(Config.instance.SelectedPlayCharacter.EquippedHeroGearList[i].HeroGear);
        }

        m_invenGearList.Clear();

        //인벤토리
        for (int i = 0; i < Config.instance.SelectedPlayCharacter.InventoryList.Count; i++)
        {
            // Only inventory slots with SlotItemType 1 are cast to HeroGear, and because &&
            // short-circuits, the cast runs only for those slots. Of these, only gear with
            // Identified set is listed.
            if (Config.instance.SelectedPlayCharacter.InventoryList[i].SlotItemType == 1 &&
                ((HeroGear)Config.instance.SelectedPlayCharacter.InventoryList[i].SlotItem).Identified)
            {
                m_invenGearList.Add((HeroGear)Config.instance.SelectedPlayCharacter.InventoryList[i].SlotItem);
            }
        }

        // Both lists are sorted before the boards are built, so the list order on screen follows
        // SortGearList.
        SortGearList(m_equippedGearList);
        SortGearList(m_invenGearList);

        CreateGearList(m_equippedGearList, m_trnfRightDisplay.Find("Equipped/Mask/Board"));
        CreateGearList(m_invenGearList, m_trnfRightDisplay.Find("Inventory/Mask/Board"));
    }

    //장비분류 - 유일-각성 순
    private void SortGearList(List<HeroGear> gearList)
    {
        // Orders by GearType ascending. Within a type, AwakeningLevel comes first in descending
        // order, then GearId descending. For example, among type 1 gear, level 5 (500000) comes
        // before level 2 (200000), and at equal level GearId 20 comes before GearId 10.
        gearList.Sort(delegate(HeroGear gear1, HeroGear gear2)
            {
                if (gear1.GearType < gear2.GearType)
                {
                    return -1;
                }
                else if (gear1.GearType == gear2.GearType)
                {
                    uint subVal1 = 0;
                    uint subVal2 = 0;
                    subVal1 += (uint)(gear1.AwakeningLevel * 100000);
                    subVal2 += (uint)(gear2.AwakeningLevel * 100000);
                    if (subVal1 < subVal2)
                    {
                        return 1;
                    }
                    else if (subVal1 == subVal2)
                    {
                        if (gear1.GearId < gear2.GearId)
                        {
                            return 1;
                        }
                        else if (gear1.GearId == gear2.GearId)
                        {
                            return 0;
                        }
                        return -1;
                    }
                    return -1;
                }
                return 1;
            });
    }
}
