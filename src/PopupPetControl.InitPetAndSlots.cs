/*
 * Builds and refreshes the pet popup's equip panel, inventory, disassemble panel and buff panel.
 * InitPet caches the panel transforms and the character's inventory and equipped lists, fills
 * labels from the Config dictionary, and wires every button and toggle. It then starts coroutines
 * that create the slot objects and selects a starting pet. The Update methods redraw slots from
 * the shared lists, rebinding click handlers each time. The m_bDisassembleMode flag decides
 * whether tapping an inventory slot opens its info or queues it for disassembly, and it also
 * decides what the heart counter shows.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI.Extensions;
using UnityEngine.UI;
using System.Collections;

public partial class PopupPetControl : MonoBehaviour
{
    private void InitPet()
    {
        m_gameUI = GameObject.Find("GameUI").GetComponent<GameUI>();

        // All four panels are looked up under the first display root, so later Find calls depend
        // on this exact child hierarchy.
        Transform trnfDisplay = m_trnfDisplay[0];
        m_trnfEquip = trnfDisplay.Find("PetEquipe");
        m_trnfDisassemble = trnfDisplay.Find("PetDisassemble");
        m_trnfInventory = trnfDisplay.Find("PetInventory");
        m_trnfBuff = trnfDisplay.Find("PetBuff");

        m_trnfInvenContent = m_trnfInventory.Find("Inventory/Viewport/Content");
        m_trnfDisassembleInven = m_trnfDisassemble.Find("Inventory");

        m_trnfPetSelectImage = m_trnfEquip.Find("PetSlots/Slot1/ImageSelect").GetComponent<RectTransform>();
        m_trnfMenuSelectImage = m_trnfEquip.Find("Menu/ButtonGacha/ImageSelect").GetComponent<RectTransform>();

        // These lists are taken from the selected character rather than copied, so the slot
        // refresh methods always read the character's current state.
        m_petInventoryList = Config.instance.SelectedPlayCharacter.PetInventorySlotList;
        m_equippedPetList = Config.instance.SelectedPlayCharacter.EquippedPetList;

        // 데이터 설정
        m_trnfEquip.Find("TextName").GetComponent<Text>().text = string.Empty;
        // Name and level start blank and are filled only when SelectEquippedPet runs, which does
        // not happen if no pet is equipped.
        m_trnfEquip.Find("TextName/ImageLevelBg/TextLevel").GetComponent<Text>().text = string.Empty;

        m_trnfEquip.Find("Menu/ButtonGacha/Text").GetComponent<Text>().text = Config.instance.Dic["A31_BTN_003"];
        m_trnfEquip.Find("Menu/ButtonBuff/Text").GetComponent<Text>().text = Config.instance.Dic["A31_BTN_004"];
        m_trnfEquip.Find("Menu/ButtonBag/Text").GetComponent<Text>().text = Config.instance.Dic["A31_BTN_005"];
        m_trnfEquip.Find("Menu/ButtonParticipate/Text").GetComponent<Text>().text = Config.instance.Dic["A31_BTN_006"];
        m_trnfEquip.Find("Menu/ButtonReturn/Text").GetComponent<Text>().text = Config.instance.Dic["A31_BTN_007"];

        m_trnfEquip.Find("Heart/TextCost").GetComponent<Text>().text = Config.instance.Dic["A31_TXT_015"];
        m_trnfEquip.Find("Heart/ImageCostHeartBg/TextCost").GetComponent<Text>().text = string.Empty;
        m_trnfEquip.Find("Heart/TextHave").GetComponent<Text>().text = Config.instance.Dic["A31_TXT_073"];
        m_trnfEquip.Find("Heart/ImageHaveHeartBg/TextHave").GetComponent<Text>().text = string.Empty;
        m_trnfEquip.Find("ButtonLevelUp/Text").GetComponent<Text>().text = Config.instance.Dic["A31_BTN_008"];

        m_trnfDisassemble.Find("ImagePhaseBg/Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A31_TXT_016"];
        m_trnfDisassemble.Find("ImagePhaseBg/Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A31_TXT_017"];
        m_trnfDisassemble.Find("ImagePhaseBg/Toggle2/Label").GetComponent<Text>().text = Config.instance.Dic["A31_TXT_018"];
        m_trnfDisassemble.Find("ButtonDisassemble/Text").GetComponent<Text>().text = Config.instance.Dic["A31_BTN_011"];
        m_trnfDisassemble.Find("ButtonDiaDisassemble/Text").GetComponent<Text>().text = Config.instance.Dic["A31_BTN_029"];
        m_trnfDisassemble.Find("ButtonDiaDisassemble/TextDia").GetComponent<Text>().text = "0";

        m_trnfInventory.Find("ButtonDisassemble/Text").GetComponent<Text>().text = Config.instance.Dic["A31_BTN_009"];
        m_trnfInventory.Find("ButtonArrange/Text").GetComponent<Text>().text = Config.instance.Dic["A31_BTN_010"];

        m_trnfBuff.Find("ImageBaseBg/ImageBanner/Text").GetComponent<Text>().text = Config.instance.Dic["A31_NAME_002"];
        m_trnfBuff.Find("ImageBaseBg/ButtonShowBuff/Text").GetComponent<Text>().text = Config.instance.Dic["A31_BTN_026"];
        m_trnfBuff.Find("ImageRarityBg/ImageBanner/Text").GetComponent<Text>().text = Config.instance.Dic["A31_NAME_003"];
        m_trnfBuff.Find("ButtonPetCollection/Text").GetComponent<Text>().text = Config.instance.Dic["A31_TXT_084"];

        // 버튼 이벤트 등록

        Transform trnfButton;

        trnfButton = m_trnfEquip.Find("Menu/ButtonGacha");
        // Every listener is removed before it is added, so calling InitPet again does not make one
        // click fire the same handler twice.
        trnfButton.GetComponent<Button>().onClick.RemoveAllListeners();
        trnfButton.GetComponent<Button>().onClick.AddListener
        (
           
            () =>
            {
                // The gacha opens only when MainQuestId is strictly greater than the menu's
                // RequiredMainQuestId. With a requirement of 10, quest 10 still gets the toast and
                // quest 11 opens the popup.
                int heroLevel = Config.instance.SelectedPlayCharacter.MainQuestId;
                var menuInfo = Config.instance.MenuActivationList.Find(match => match.Title == Config.instance.Dic["TITLEOPEN_NAME_0035"]);

                if (heroLevel > menuInfo.RequiredMainQuestId)
                    OpenGachaPopupEvent();
                else
                    ToastingEvent(Config.instance.Dic["A03_TXT_280"], 1, ToastPosition.Center);
            }
        );
        InsertSoundEvent(trnfButton, 1);

        trnfButton = m_trnfEquip.Find("Menu/ButtonBuff");
        trnfButton.GetComponent<Button>().onClick.RemoveAllListeners();
        trnfButton.GetComponent<Button>().onClick.AddListener
        (
            () =>
            {
                OpenPetBuffDisplay();
                // The shared menu-selection marker is reparented under the pressed button and
                // offset by (10, 10), which marks that button as the active tab.
                m_trnfMenuSelectImage.SetParent(m_trnfEquip.Find("Menu/ButtonBuff"));
                m_trnfMenuSelectImage.anchoredPosition3D = new Vector3(10f, 10f, 0f);
            }
        );
        InsertSoundEvent(trnfButton, 1);

        trnfButton = m_trnfEquip.Find("Menu/ButtonBag");
        trnfButton.GetComponent<Button>().onClick.RemoveAllListeners();
        trnfButton.GetComponent<Button>().onClick.AddListener
        (
            () =>
            {
                OpenPetInventoryDisplay();
            }
        );
        InsertSoundEvent(trnfButton, 1);

        m_trnfEquip.Find("Menu/ButtonParticipate").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfEquip.Find("Menu/ButtonParticipate").GetComponent<Button>().onClick.AddListener(SendParticipatePet);

        m_trnfEquip.Find("Menu/ButtonReturn").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfEquip.Find("Menu/ButtonReturn").GetComponent<Button>().onClick.AddListener(SendUnParticipatePet);

        m_trnfEquip.Find("ButtonLevelUp").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfEquip.Find("ButtonLevelUp").GetComponent<Button>().onClick.AddListener(SendLevelUpPet);

        m_trnfDisassemble.Find("ButtonDisassemble").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfDisassemble.Find("ButtonDisassemble").GetComponent<Button>().onClick.AddListener(SendDisassemblePet);

        m_trnfDisassemble.Find("ButtonDiaDisassemble").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfDisassemble.Find("ButtonDiaDisassemble").GetComponent<Button>().onClick.AddListener(OpenPopDiaDisassemble);

        m_trnfInventory.Find("ImageHeartBg/ButtonPlus").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfInventory.Find("ImageHeartBg/ButtonPlus").GetComponent<Button>().onClick.AddListener(OpenHeartGetWayPopup);

        m_trnfInventory.Find("ButtonDisassemble").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfInventory.Find("ButtonDisassemble").GetComponent<Button>().onClick.AddListener(SwitchPetDisassembleDisplay);

        m_trnfInventory.Find("ButtonArrange").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfInventory.Find("ButtonArrange").GetComponent<Button>().onClick.AddListener(SendArrangePetInventory);

        m_trnfBuff.Find("ImageBaseBg/ButtonShowBuff").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfBuff.Find("ImageBaseBg/ButtonShowBuff").GetComponent<Button>().onClick.AddListener(OpenPetBuffPopup);

        m_trnfBuff.Find("ButtonPetCollection").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfBuff.Find("ButtonPetCollection").GetComponent<Button>().onClick.AddListener(OpenPetCollection);
        // The collection button is shown or hidden from the GameUI menu activation state on every
        // init, so unlocking that menu takes effect the next time this runs.
        if(!m_gameUI.IsMenuActivated((int)Config.MenuState.PetCollection))
        {
            m_trnfBuff.Find("ButtonPetCollection").gameObject.SetActive(false);
        }
        else
        {
            m_trnfBuff.Find("ButtonPetCollection").gameObject.SetActive(true);
        }
        // These buttons register their click sound separately here, after their listeners were
        // rebound above.
        InsertSoundEvent(m_trnfEquip.Find("Menu/ButtonParticipate"), 1);
        InsertSoundEvent(m_trnfEquip.Find("Menu/ButtonReturn"), 1);
        InsertSoundEvent(m_trnfEquip.Find("ButtonLevelUp"), 1);
        InsertSoundEvent(m_trnfDisassemble.Find("ButtonDisassemble"), 1);
        InsertSoundEvent(m_trnfInventory.Find("ImageHeartBg/ButtonPlus"), 1);
        InsertSoundEvent(m_trnfInventory.Find("ButtonDisassemble"), 1);
        InsertSoundEvent(m_trnfInventory.Find("ButtonArrange"), 1);
        InsertSoundEvent(m_trnfBuff.Find("ImageBaseBg/ButtonShowBuff"), 1);

        Toggle toggle;
        for (int i = 0; i < 3; i++)
        {
            // nIndex is a fresh copy for each pass, so every toggle's delegate keeps its own phase
            // number (1, 2 or 3). Capturing i directly would leave all three delegates reading the
            // loop variable's final value.
            int nIndex = i + 1;
            toggle = m_trnfDisassemble.Find("ImagePhaseBg").GetChild(i).GetComponent<Toggle>();
            toggle.onValueChanged.RemoveAllListeners();
            // Turning a phase toggle on adds pets for that phase to the disassemble selection, and
            // turning it off returns them.
            toggle.onValueChanged.AddListener(delegate (bool b) { if (b) InsertPetDisassembleToPhase(nIndex); else ReturnPetDisassembleToPhase(nIndex); });
            InsertSoundEvent(toggle.transform, 2);
        }

        m_scrollSnap = m_trnfInventory.Find("Inventory").GetComponent<ScrollSnap>();
        // Page changes on the inventory scroll snap are routed to OnSettingScrollSnap.
        m_scrollSnap.onPageChange += OnSettingScrollSnap;

        // 장착 및 인벤토리 슬롯 생성
        StartCoroutine(CreatePetInventory());
        // Both coroutines create one slot per frame, so the slot objects do not exist yet when the
        // lines below run. Code that needs the inventory slots can check m_bFinishCreatingPetSlot.
        StartCoroutine(CreatePetDisassembleInventory());

        // The equip slots already exist in the hierarchy, so they can be drawn immediately, unlike
        // the inventory slots.
        UpdateEquippedPetSlots();

        InitModel();

        if  (m_participatedPet != null)
        {
            // When a pet is participating, it is selected first so that the Return button and
            // model reflect it.
            SelectEquippedPet(m_participatedPet.SlotId);
        }
        else
        {
            // 첫 화면 setting -> 참여하지 않은 펫이 들어왕는 것을 방지 하기 위해서 적합한 슬롯 아이디를 추가함.
            // 첫번째 슬롯이 비어있을 가능성을 생각
            if (m_equippedPetList.Count > 0)
            {
                // Slot ids are 1-based and inclusive of PetEquipSlotCount. The loop takes the
                // lowest occupied id, so with pets only in slots 2 and 3, slot 2 is selected.
                for (int i = 1; i <= Config.instance.GameConfig.PetEquipSlotCount; i++)
                {
                    if (m_equippedPetList.Find(ep => ep.SlotId == i) != null)
                    {
                        SelectEquippedPet(i);
                        break;
                    }
                }

            }
            else
            {
                // 펫을 장착한 것이 없으면 펫 버프가 보이지 않도록
                Transform trnfStatGroup = m_trnfBuff.Find("ImageBaseBg/ScrollView/Viewport/StatGroup");
                // With no equipped pets, every stat row in both buff groups is hidden instead of
                // showing stale values.
                for (int idx = 0; idx < trnfStatGroup.childCount; idx++)
                    trnfStatGroup.GetChild(idx).gameObject.SetActive(false);

                trnfStatGroup = m_trnfBuff.Find("ImageRarityBg/ScrollView/Viewport/StatGroup");
                for (int idx = 0; idx < trnfStatGroup.childCount; idx++)
                    trnfStatGroup.GetChild(idx).gameObject.SetActive(false);

                // Nothing is selected in this case, so there is nothing that could participate.
                m_trnfEquip.Find("Menu/ButtonParticipate").gameObject.SetActive(false);
            }


        }

        // 하트 갱신
        UpdateHeart();

        // 최초는 펫 버프
        m_trnfEquip.Find("Menu/ButtonBuff").GetComponent<Button>().onClick.Invoke();
    }

    // 펫 인벤토리 생성
    private IEnumerator CreatePetInventory()
    {
        // Each content page holds 20 slots, and i / 20 picks the page. Slot 45 goes on page 2, and
        // slot 19 is the last slot on page 0.
        for (int i = 0; i < Config.instance.GameConfig.PetInventorySlotCount; i++)
        {
            // 페이지 분리
            GameObject objSlot = CreateObject(m_trnfInvenContent.GetChild(i / 20), "PetInvenSlot");
            // The slot object is named with its index, which UpdateInventoryPetSlot later uses to
            // find it with Find(nSlotId.ToString()).
            objSlot.name = i.ToString();
            if (m_petInventoryList.Find(slot => slot.SlotNo == i) != null)
            {
                HeroPet heroPet = m_petInventoryList.Find(slot => slot.SlotNo == i).HeroPet;
                AssembleInventoryPetSlot(objSlot.transform, heroPet);
                // 버튼 이벤트 추가
                objSlot.GetComponent<Button>().onClick.AddListener
                (
                    delegate
                    {
                        // This handler does not capture i. It asks SearchInventoryIndex for the
                        // slot id at click time.
                        int nSlotId = SearchInventoryIndex();
                        SelectInventoryPet(nSlotId);
            }
                );
            }
            else
            {
                // 빈슬롯으로 채우기
                AssembleInventoryPetSlot(objSlot.transform, null);
            }
            // Yielding after every slot spreads the instantiation over one frame per slot.
            yield return null;
        }
        // This flag is set only after all PetInventorySlotCount slots have been created.
        m_bFinishCreatingPetSlot = true;
    }

    private IEnumerator CreatePetDisassembleInventory()
    {
        // The disassemble tray always has 20 empty slots, independent of the inventory size.
        for (int i = 0; i < 20; i++)
        {
            GameObject objSlot = CreateObject(m_trnfDisassembleInven, "PetSlot");
            objSlot.name = i.ToString();
            AssembleDisassemblePetSlot(objSlot.transform, null);
            yield return null;

        }
    }

    /// <summary>
    /// 펫 인벤토리 슬롯 갱신
    /// </summary>
    private void UpdateInventoryPetSlots()
    {
        // Indices without an inventory entry pass null, which turns that slot back into an empty
        // slot.
        for (int i = 0; i < Config.instance.GameConfig.PetInventorySlotCount; i++)
        {
            HeroPet heroPet = null;
            if (m_petInventoryList.Find(slot => slot.SlotNo == i) != null)
            {
                heroPet = m_petInventoryList.Find(slot => slot.SlotNo == i).HeroPet;
            }
            UpdateInventoryPetSlot(i, heroPet);
        }
    }

    /// <summary>
    /// 펫 장착슬롯 갱신
    /// </summary>
    private void UpdateEquippedPetSlots()
    {
        // Equip slots run from 1 to PetEquipSlotCount, matching the "Slot" + id child names under
        // PetSlots.
        for (int i = 1; i <= Config.instance.GameConfig.PetEquipSlotCount; ++i)
        {
            HeroPet heroPet = null;
            if (m_equippedPetList.Find(ep => ep.SlotId == i) != null)
            {
                heroPet = m_equippedPetList.Find(ep => ep.SlotId == i).HeroPet;
            }
            UpdateEquippedPetSlot(i, heroPet);
        }
    }

    private void ClearDisassemblePetSlots()
    {
        // Only the first Count tray children are reset, so this relies on queued pets filling the
        // tray from child 0 upward.
        for (int i = 0; i < m_nDisassemblePetList.Count; i++)
        {
            AssembleDisassemblePetSlot(m_trnfDisassembleInven.GetChild(i).transform, null);
        }
        m_nDisassemblePetList.Clear();
    }

    /// <summary>
    /// 특정 펫 인벤토리 슬롯 갱신
    /// </summary>
    private void UpdateInventoryPetSlot(int nSlotId, HeroPet heroPet = null)
    {
        // 우선 이벤트 리스너 제거
        Transform trnfSlot = m_trnfInvenContent.GetChild(nSlotId / 20).Find(nSlotId.ToString());
        // Old listeners are cleared before redrawing, so an emptied slot loses its handler, and a
        // refilled slot ends up with exactly one handler.
        trnfSlot.GetComponent<Button>().onClick.RemoveAllListeners();
        if (heroPet == null) // 비어있으면 기본 슬롯
        {
            AssembleInventoryPetSlot(trnfSlot, null);
        }
        else
        {
            AssembleInventoryPetSlot(trnfSlot, heroPet);
            // 버튼 이벤트 추가
            trnfSlot.GetComponent<Button>().onClick.AddListener
            (
                delegate
                {
                    // Unlike the handler set at creation, this one captures the slot id directly.
                    SelectInventoryPet(nSlotId);
        }
            );
        }
    }

    /// <summary>
    /// 특정 펫슬롯 갱신
    /// </summary>
    private void UpdateEquippedPetSlot(int nSlotId, HeroPet heroPet = null)
    {
        // 우선 이벤트 리스너 제거
        Transform trnfSlot = m_trnfEquip.Find("PetSlots/Slot" + nSlotId);
        // Both the slot and its delete button drop their old listeners, so a slot can switch
        // between empty and occupied safely.
        trnfSlot.GetComponent<Button>().onClick.RemoveAllListeners();
        trnfSlot.Find("ButtonDelete").GetComponent<Button>().onClick.RemoveAllListeners();
        if (heroPet == null) // 비어있으면 기본 슬롯
        {
            AssembleEquippedPetSlot(trnfSlot, nSlotId, null);
            // 버튼 이벤트 추가
            if(Config.instance.SelectedPlayCharacter.PetEquipSlotCount < nSlotId)
            {
                trnfSlot.GetComponent<Button>().onClick.AddListener
                (
                    delegate
                    {
                        // Only the next locked slot offers the extend popup. With 2 slots
                        // unlocked, tapping slot 3 opens the popup, while tapping slot 4 shows the
                        // toast formatted with 3, the slot that must be opened first.
                        if(Config.instance.SelectedPlayCharacter.PetEquipSlotCount + 1 == nSlotId)
                        {
                            OnCreateExtendPopup(nSlotId);
                            // The click sound is attached inside the handler, so it is registered
                            // on the first tap rather than when the slot is drawn.
                            InsertSoundEvent(trnfSlot, 1);
                        }
                        else
                        {
                            int BeforeSlotopenCnt = nSlotId - 1;
                            string strToast = string.Format(Config.instance.Dic["A31_TXT_074"], BeforeSlotopenCnt);
                            ToastingEvent(strToast, 0, ToastPosition.Center);
                        }
                        
                    }
                );
            }

        }
        else
        {
            AssembleEquippedPetSlot(trnfSlot, nSlotId, heroPet);
            // The participate badge is shown only on the slot whose id matches the participating
            // pet, and it is cleared on every other slot.
            if (m_participatedPet != null)
            {
                if (nSlotId == m_participatedPet.SlotId)
                    trnfSlot.Find("ImageParticipate").gameObject.SetActive(true);
                else
                    trnfSlot.Find("ImageParticipate").gameObject.SetActive(false);
            }
            else
                trnfSlot.Find("ImageParticipate").gameObject.SetActive(false);

            trnfSlot.GetComponent<Button>().onClick.AddListener
            (
                delegate
                {
                    // A captured nSlotId keeps each slot's handler bound to its own id.
                    SelectEquippedPet(nSlotId, true);
        }
            );
            InsertSoundEvent(trnfSlot, 1);
            trnfSlot.Find("ButtonDelete").GetComponent<Button>().onClick.AddListener
            (
                delegate
                {
                    // The delete button unequips the pet by slot id, not by the pet's identity.
                    SendUnEquipPet(nSlotId);
        }
            );
            InsertSoundEvent(trnfSlot.Find("ButtonDelete"), 1);
        }
    }

    /// <summary>
    /// 하트 갱신
    /// </summary>
    private void UpdateHeart()
    {
        // The "#,###,##0" format adds grouping separators and still prints a single zero. 1234567
        // becomes "1,234,567", and 0 becomes "0".
        string strHeartText = Config.instance.SelectedPlayCharacter.Heart.ToString("#,###,##0");

        // In disassemble mode, the pending point total is appended in color after the owned
        // hearts.
        if (m_bDisassembleMode)
            m_trnfInventory.Find("ImageHeartBg/Text").GetComponent<Text>().text = string.Concat(strHeartText, 
                                                                                                     CoverColorToString(6, 
                                                                                                                        string.Format(Config.instance.Dic["A31_TXT_061"], m_nDisassemblePoint.ToString("#,###,##0"))));
        else
        {
            m_trnfInventory.Find("ImageHeartBg/Text").GetComponent<Text>().text = strHeartText;
            // Leaving disassemble mode resets the pending point total, so
            // SwitchPetDisassembleDisplay's final UpdateHeart call also clears it.
            m_nDisassemblePoint = 0;
        }
        // The equip panel's "have" counter always shows the plain total, without the pending
        // points.
        m_trnfEquip.Find("Heart/ImageHaveHeartBg/TextHave").GetComponent<Text>().text = strHeartText;

    }

    /// <summary>
    /// 펫인벤토리 활성화
    /// </summary>
    public void OpenPetInventoryDisplay()
    {
        // The inventory and buff panels share one area, so showing one hides the other.
        m_trnfBuff.gameObject.SetActive(false);
        m_trnfInventory.gameObject.SetActive(true);
        m_trnfMenuSelectImage.SetParent(m_trnfEquip.Find("Menu/ButtonBag"));
        m_trnfMenuSelectImage.anchoredPosition3D = new Vector3(10f, 10f, 0f);
    }

    /// <summary>
    /// 펫버프 인벤토리 활성화
    /// </summary>
    private void OpenPetBuffDisplay()
    {
        m_trnfInventory.gameObject.SetActive(false);
        m_trnfBuff.gameObject.SetActive(true);
        if (m_trnfBuff != null)
        {
            // Both buff lists are reset to scrollbar value 1 each time the panel opens.
            m_trnfBuff.Find("ImageBaseBg/ScrollView/Scrollbar").GetComponent<Scrollbar>().value = 1f;
            m_trnfBuff.Find("ImageRarityBg/ScrollView/Scrollbar").GetComponent<Scrollbar>().value = 1f;
        }
    }

    public void SwitchPetDisassembleDisplay()
    {
        // Each call flips the mode, so the same button both enters and leaves disassembly.
        m_bDisassembleMode = !m_bDisassembleMode;

        if (m_bDisassembleMode)
        {
            // On entry, the model camera is put to sleep and the equip panel is hidden while pets
            // are being chosen for disassembly.
            SleepModelCamera();
            m_trnfInventory.Find("ButtonDisassemble/Text").GetComponent<Text>().text = Config.instance.Dic["A31_BTN_012"];
            m_trnfEquip.gameObject.SetActive(false);
        }
        else
        {
            RevivalModelCamera();
            // On exit, the unowned-cost counters and the diamond disassemble state are reset
            // before the queued pets are released.
            DisassembleUnOwnDia = 0;
            DisassembleUnOwnHeart = 0;
            DiaDisassembleSet(null, false);
            m_trnfInventory.Find("ButtonDisassemble/Text").GetComponent<Text>().text = Config.instance.Dic["A31_BTN_009"];
            m_trnfEquip.gameObject.SetActive(true);

            for (int i = 0; i < m_nDisassemblePetList.Count; i++)
            {
                AssembleDisassemblePetSlot(m_trnfDisassembleInven.GetChild(i), null);
                // Each queued inventory index is split into page and position. Index 27 is page 1,
                // child 7, and its dim overlay is switched off.
                m_trnfInvenContent.GetChild(m_nDisassemblePetList[i] / 20).GetChild(m_nDisassemblePetList[i] % 20).Find("ImageDim").gameObject.SetActive(false);
            }
            // The list is cleared only after the loop, because the loop reads it for both the tray
            // position and the inventory index.
            m_nDisassemblePetList.Clear();
        }
        m_trnfDisassemble.gameObject.SetActive(m_bDisassembleMode);

        // UpdateHeart runs last, so it sees the new mode. When leaving, this zeroes
        // m_nDisassemblePoint.
        UpdateHeart();
    }

    private void SelectInventoryPet(int nSlotId)
    {
        Debug.Log("Pet Inventory Slot No : " + nSlotId);
        // The same tap has two meanings: in disassemble mode it queues the pet, and otherwise it
        // opens the pet's info popup.
        if (m_bDisassembleMode)
        {
            InsertPetDisassemble(nSlotId);
        }
        else
        {
            // The selected entry is stored in m_selectedInventoryPet before the popup opens.
            m_selectedInventoryPet = m_petInventoryList.Find(pi => pi.SlotNo == nSlotId);
            OpenPetInfoPopup(m_selectedInventoryPet.HeroPet, false, 9);
        }
        PlaySound("BTN");
    }

    private void SelectEquippedPet(int nSlotId, bool bShowInfo = false)
    {
        // The selected slot is stored in a field that UpdatePetLevel and other handlers read
        // later.
        m_selectedEquippedPet = m_equippedPetList.Find(pet => pet.SlotId == nSlotId);

        // The shared selection frame is reparented to the chosen slot and centered there.
        m_trnfPetSelectImage.transform.SetParent(m_trnfEquip.Find("PetSlots/Slot" + nSlotId));
        m_trnfPetSelectImage.anchoredPosition3D = Vector3.zero;
        m_trnfPetSelectImage.gameObject.SetActive(true);

        m_trnfEquip.Find("TextName").GetComponent<Text>().text = m_selectedEquippedPet.HeroPet.Pet.Name;
        m_trnfEquip.Find("TextName/ImageLevelBg/TextLevel").GetComponent<Text>().text = string.Format(Config.instance.Dic["A31_TXT_014"], m_selectedEquippedPet.HeroPet.Level);
        // The cost shown is the RequiredHeart of the pet's current level entry, printed without
        // grouping separators.
        m_trnfEquip.Find("Heart/ImageCostHeartBg/TextCost").GetComponent<Text>().text = m_selectedEquippedPet.HeroPet.PetLevel.RequiredHeart.ToString();
        DisplayModel(m_selectedEquippedPet.HeroPet.PetId);
        SetPetBuffDisplay();

        // 펫 참여 상태의 펫인 경우
        if(m_participatedPet != null)
        {
            // This is a reference comparison between list entries, so Return shows only when the
            // selected entry is the participating one.
            if(m_participatedPet == m_selectedEquippedPet)
            {
                m_trnfEquip.Find("Menu/ButtonParticipate").gameObject.SetActive(false);
                m_trnfEquip.Find("Menu/ButtonReturn").gameObject.SetActive(true);
            }
            else
            {
                m_trnfEquip.Find("Menu/ButtonParticipate").gameObject.SetActive(true);
                m_trnfEquip.Find("Menu/ButtonReturn").gameObject.SetActive(false);
            }
        }
        else
        {
            m_trnfEquip.Find("Menu/ButtonParticipate").gameObject.SetActive(true);
            m_trnfEquip.Find("Menu/ButtonReturn").gameObject.SetActive(false);
        }

        if (m_trnfBuff != null)
        {
            // As in OpenPetBuffDisplay, the buff lists are reset to value 1 so that they match the
            // newly selected pet.
            m_trnfBuff.Find("ImageBaseBg/ScrollView/Scrollbar").GetComponent<Scrollbar>().value = 1f;
            m_trnfBuff.Find("ImageRarityBg/ScrollView/Scrollbar").GetComponent<Scrollbar>().value = 1f;
        }
    }

    private void UpdatePetLevel()
    {
        PlaySound("SUCCESS");
        m_trnfEquip.Find("TextName/ImageLevelBg/TextLevel").GetComponent<Text>().text =  string.Format(Config.instance.Dic["A31_TXT_014"], m_selectedEquippedPet.HeroPet.Level.ToString());
        // The cost is looked up again from Config.PetList by PetId and then by the pet's current
        // Level, and it is formatted with grouping separators. For a RequiredHeart of 15000, the
        // text becomes "15,000".
        m_trnfEquip.Find("Heart/ImageCostHeartBg/TextCost").GetComponent<Text>().text = Config.instance.PetList.Find(pet => pet.PetId == m_selectedEquippedPet.HeroPet.PetId).PetLevelList.Find(level => level.Level == m_selectedEquippedPet.HeroPet.Level).RequiredHeart.ToString("#,###,##0");
    }
}
