/*
 * Drives the popups for the costume and pet collections, the illustrated book, essence exchange,
 * pets and beads, quests and NPC talk. Each Open method loads a prefab from an asset bundle,
 * stretches it over the canvas and keeps its controller in a field; a non-null field means the
 * popup is open, and it also blocks a second copy. Popup events go to Send methods, which forward
 * the request to _controller. Server replies come back through the Update and Response methods,
 * which refresh the popup and the battle power and HP. The Close methods undo every subscription,
 * destroy the panel, clear the field and restore the main camera.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using WebCommon;

public partial class GameUI : MonoBehaviour
{
    /// <summary>
    /// Adds up the counts of every inventory slot that holds a HeroItem with the shuffle item id,
    /// so several stacks count together. For example, stacks of 3 and 2 give 5; with
    /// ShuffleItemCount 5 the request is sent, and with 6 the get-way popup opens instead.
    /// </summary>
    public void SendCostumeCollectionShuffle()
    {
        // List.FindAll returns an empty list when nothing matches, so with no shuffle items the
        // total stays 0.
        List<InventorySlot> listSelected = Config.instance.SelectedPlayCharacter.InventoryList.FindAll(match => (match.SlotItem is HeroItem) && (match.SlotItem as HeroItem).ItemId == Config.instance.GameConfig.ShuffleItemId);
        int item_count = 0;
        if (null != listSelected)
        {
            for (int idx = 0; idx < listSelected.Count; idx++)
            {
                item_count += listSelected[idx].Count;
            }
        }

        if (item_count >= Config.instance.GameConfig.ShuffleItemCount)
        {
            // Records the battle power before the request goes out;
            // ResponseCostumeCollectionShuffle later calls DisplayBattlePower, SetBattlePower and
            // SetHP after the change.
            SaveCurrentBattlePower();
            _controller.SendCostumeCollectionShuffle();
        }
        else
        {
            // GameObject.Find only returns active objects, so this branch needs the collection
            // panel to be open under this exact name.
            GameObject goPanelPopupCollection = GameObject.Find("PanelPopupCollection");
            UnityEngine.Transform trnfParent = goPanelPopupCollection.transform;

            OpenGetWayPopup(ShortageItem.CostumeCollectionShuffleItem, trnfParent);
        }
    }

    /// <summary>
    /// Applies the server result to the collection popup, then recomputes battle power and HP.
    /// m_popCollectionCtrl is used without a check, so this expects the collection popup to exist.
    /// </summary>
    public void ResponseCostumeCollectionApply()
    {
        m_popCollectionCtrl.ApplyCostumeCollection();

        DisplayBattlePower();
        SetBattlePower();
        SetHP();
    }

    public void ResponseCostumeCollectionShuffle(int nCollectionId)
    {
        m_popCollectionCtrl.ShuffleCostumeCollection(nCollectionId);

        DisplayBattlePower();
        SetBattlePower();
        SetHP();
    }

    public void ResponsePetCollectionActivate()
    {
        m_popCollectionCtrl.ActivatePetCollection();

        DisplayBattlePower();
        SetBattlePower();
        SetHP();
    }

    public void OpenIllustedPopup()
    {
        // The illustrated and exchange-essence popups replace each other: the other one is closed
        // before the already-open guard is checked.
        if (m_nPopup == (int)Popup.ExchangeEssence)
            OnCloseExchangeEssencePopup();

        if (m_popIllustratedCtrl != null)
            return;

        // Toggle Camera
        ToggleMainCamera(false);

        // Illustrated Popup
        var panelPopupIllustrated = GameObject.Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_illustrated", "PanelPopupIllustrated"));
        var rectTransform = panelPopupIllustrated.transform.GetComponent<RectTransform>();
        rectTransform.name = "PanelPopupIllustrated";
        // SetParent keeps world position by default, so the position, offset, scale and rotation
        // resets that follow are needed to seat the panel in canvas space.
        rectTransform.SetParent(m_trnfCanvas);
        rectTransform.anchoredPosition3D = new Vector3(0.0f, 0.0f, 0.0f);
        // With zero offsets the rect matches its anchor area, so the panel fills the canvas when
        // the prefab's anchors stretch.
        rectTransform.offsetMax = new Vector2(0.0f, 0.0f);
        rectTransform.offsetMin = new Vector2(0.0f, 0.0f);
        rectTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        rectTransform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);

        m_popIllustratedCtrl = rectTransform.GetComponent<PopupIllustratedControl>();
        // CloseIllustratedPopup removes a delegate with the same target and method. Delegate
        // equality matches on these, so the removal works even though it uses a new delegate
        // instance.
        m_popIllustratedCtrl.SendSubmitMonsterEssenseEvent += new PopupIllustratedControl.SendSubmitMonsterEssenseDelegate(SendSubmitMonsterEssence);

        var btnPopupClose = rectTransform.transform.Find("PopupBackground/ButtonClose").GetComponent<Button>();
        // RemoveAllListeners clears only listeners added at runtime. The click sound is added
        // first, so it plays before the close handler runs.
        btnPopupClose.onClick.RemoveAllListeners();
        btnPopupClose.onClick.AddListener(PlayButtonSound);
        btnPopupClose.onClick.AddListener(OnCloseIllustratedPopup);

        // PopupClear calls CloseIllustratedPopup, not OnCloseIllustratedPopup, so a bulk clear
        // leaves m_nPopup to whoever raised it.
        PopupClear += CloseIllustratedPopup;
        m_nPopup = (int)Popup.Illustration;
    }

    public void OnCloseIllustratedPopup()
    {
        // A close from the button resets the current-popup marker before tearing down.
        m_nPopup = 0;

        CloseIllustratedPopup();
    }

    public void CloseIllustratedPopup()
    {
        // Unsubscribes from PopupClear first, so a later bulk clear does not try to close a popup
        // whose field is already null.
        PopupClear -= CloseIllustratedPopup;

        m_popIllustratedCtrl.SendSubmitMonsterEssenseEvent -= new PopupIllustratedControl.SendSubmitMonsterEssenseDelegate(SendSubmitMonsterEssence);
        // Destroy only takes effect at the end of the frame, so detaching first removes the panel
        // from the canvas hierarchy at once.
        m_popIllustratedCtrl.transform.SetParent(null);
        GameObject.Destroy(m_popIllustratedCtrl.gameObject);
        // Clearing the field is what lets OpenIllustedPopup build a new panel next time.
        m_popIllustratedCtrl = null;

        ToggleMainCamera(true);

        UnloadUnusedAssets(false);
    }

    public void SendSubmitMonsterEssence(int Id)
    {
        SaveCurrentBattlePower();

        _controller.SendSubmitMonsterEssence(Id);
    }

    /// <summary>
    /// The reply can arrive after the popup was closed, so the popup is refreshed only if it still
    /// exists, while the illustrated button is always updated.
    /// </summary>
    public void UpdateSubmitMonsterEssence(MonsterBook[] monsterbook)
    {
        if (m_popIllustratedCtrl != null)
        {
            m_popIllustratedCtrl.UpdateSubmitMonsterEssence(monsterbook);
        }

        UpdateIllustButton();
    }

    public void OpenExchangeEssencePopup()
    {
        // Returns before any other work when IsMenuActivated reports false for this menu id.
        if (IsMenuActivated(51) == false)
            return;

        if (m_nPopup == (int)Popup.Illustration)
            OnCloseIllustratedPopup();

        if (m_popExchangeEssenceCtrl != null)
            return;

        // Toggle Camera
        ToggleMainCamera(false);

        // Exchange Essence Popup
        var panelPopupExchangeEssence = GameObject.Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_illustrated", "PanelPopupExchangeEssence"));
        var rectTransform = panelPopupExchangeEssence.transform.GetComponent<RectTransform>();
        rectTransform.name = "PanelPopupExchangeEssence";
        rectTransform.SetParent(m_trnfCanvas);
        rectTransform.anchoredPosition3D = new Vector3(0.0f, 0.0f, 0.0f);
        rectTransform.offsetMax = new Vector2(0.0f, 0.0f);
        rectTransform.offsetMin = new Vector2(0.0f, 0.0f);
        rectTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        rectTransform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);

        // Only the close button is wired; this popup raises no events handled here.
        m_popExchangeEssenceCtrl = rectTransform.GetComponent<PopupExchangeEssenceControl>();

        var btnPopupClose = rectTransform.transform.Find("PopupBackground/ButtonClose").GetComponent<Button>();
        btnPopupClose.onClick.RemoveAllListeners();
        btnPopupClose.onClick.AddListener(PlayButtonSound);
        btnPopupClose.onClick.AddListener(OnCloseExchangeEssencePopup);

        PopupClear += CloseExchangeEssencePopup;
        m_nPopup = (int)Popup.ExchangeEssence;
    }

    public void OnCloseExchangeEssencePopup()
    {
        m_nPopup = 0;

        CloseExchangeEssencePopup();
    }

    public void CloseExchangeEssencePopup()
    {
        PopupClear -= CloseExchangeEssencePopup;

        m_popExchangeEssenceCtrl.transform.SetParent(null);
        GameObject.Destroy(m_popExchangeEssenceCtrl.gameObject);
        m_popExchangeEssenceCtrl = null;

        ToggleMainCamera(true);

        UnloadUnusedAssets(false);
    }

    /// <summary>
    /// If the pet popup is already open, the parameterless overload returns early, and the menu
    /// page is still switched on the existing popup.
    /// </summary>
    public void OpenPetPopup(int nDv)
    {
        OpenPetPopup();

        m_popPetCtrl.DisplayMenuPage(1);
    }

    /// <summary>
    /// Calls the pet controller directly, so the pet popup must already be open.
    /// </summary>
    public void OpenPetDisassemblePopup()
    {
        m_popPetCtrl.SwitchPetDisassembleDisplay();
        m_popPetCtrl.OpenPetInventoryDisplay();
    }

    public void OpenPetPopup()
    {
        if (m_popPetCtrl != null)
            return;

        // Toggle Camera
        ToggleMainCamera(false);

        // Pet Popup
        var panelPopupPet = GameObject.Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_pet", "PanelPopupPet"));
        var rectTransform = panelPopupPet.transform.GetComponent<RectTransform>();
        rectTransform.name = "PanelPopupPet";
        rectTransform.SetParent(m_trnfCanvas);
        rectTransform.anchoredPosition3D = new Vector3(0.0f, 0.0f, 0.0f);
        rectTransform.offsetMax = new Vector2(0.0f, 0.0f);
        rectTransform.offsetMin = new Vector2(0.0f, 0.0f);
        rectTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        rectTransform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);

        // SetBackground is applied to the pet and quest panels but not to the illustrated or
        // exchange panels.
        SetBackground(rectTransform);

        m_popPetCtrl = rectTransform.GetComponent<PopupPetControl>();
        // Each subscription from here down to OpenPetCollectionEvent has a matching removal in
        // ClosePetPopup. A new event needs both lines, or the destroyed controller stays hooked to
        // this object.
        m_popPetCtrl.EquipPetEvent += new PopupPetControl.EquipPetDelegate(SendEquipPet);
        m_popPetCtrl.UnEquipPetEvent += new PopupPetControl.UnEquipPetDelegate(SendUnEquipPet);
        m_popPetCtrl.ParticipatePetEvent += new PopupPetControl.ParticipatePetDelegate(SendParticipatePet);
        m_popPetCtrl.UnParticipatePetEvent += new PopupPetControl.UnParticipatePet(SendUnParticipatePet);
        m_popPetCtrl.ArrangePetInventoryEvent += new PopupPetControl.ArrangePetInventoryDelegate(SendArrangePetInventory);
        m_popPetCtrl.DisassemblePetEvent += new PopupPetControl.DisassemblePetDelegate(SendDisassemblePet);
        m_popPetCtrl.DiaDisassemblePetEvent += new PopupPetControl.DiaDisassemblePetDelegate(SendDiaDisassemblePet);
        m_popPetCtrl.LevelUpPetEvent += new PopupPetControl.LevelUpPetDelegate(SendLevelUpPet);

        m_popPetCtrl.BeadMakeOneEvent += new PopupPetControl.BeadMakeOneDelegate(SendBeadMakeOne);
        m_popPetCtrl.BeadMakeDozenEvent += new PopupPetControl.BeadMakeDozenDelegate(SendBeadMakeDozen);
        m_popPetCtrl.BeadEquipEvent += new PopupPetControl.BeadEquipDelegate(SendBeadEquip);
        m_popPetCtrl.BeadUnEquipEvent += new PopupPetControl.BeadUnEquipDelegate(SendBeadUnEquip);
        m_popPetCtrl.BeadArrangeInventoryEvent += new PopupPetControl.BeadArrangeInventoryDelegate(SendBeadArrangeInventory);
        m_popPetCtrl.BeadMakeStepChangeEvent += new PopupPetControl.BeadMakeStepChangeDelegate(SendBeadMakeStepChange);
        m_popPetCtrl.BeadEnchantEvent += new PopupPetControl.BeadEnchantDelegate(SendBeadEnchant);

        m_popPetCtrl.OpenGetWayPopupEvent += new PopupPetControl.OpenGetWayPopupDelegate(OpenGetWayPopup);
        m_popPetCtrl.OpenGachaPopupEvent += new PopupPetControl.OpenGachaPopupDelegate(OpenPetGachaPopup);
        m_popPetCtrl.PlaySound += new PopupPetControl.PlaySoundDelegate(PlaySound);
        m_popPetCtrl.ToastingEvent += new PopupPetControl.ToastingDelegate(DisplayToastMessage);
        m_popPetCtrl.PetSlotExtendEvent += new PopupPetControl.PetSlotExtendDelegate(SendPetSlotExtend);
        m_popPetCtrl.BeadSocketExtendEvent += new PopupPetControl.BeadSocketExtendDelegate(SendBeadSocketExtend);

        m_popPetCtrl.OpenPetCollectionEvent += OpenPetCollectionPopupFromPetPopup;

        var btnPopupClose = rectTransform.transform.Find("PopupBackground/ButtonClose").GetComponent<Button>();
        btnPopupClose.onClick.RemoveAllListeners();
        btnPopupClose.onClick.AddListener(PlayButtonSound);
        btnPopupClose.onClick.AddListener(OnClosePetPopup);

        PopupClear += ClosePetPopup;
        // EntryAction runs only after every event and the close button are wired, so anything it
        // raises already has a handler.
        m_popPetCtrl.EntryAction();

        m_nPopup = (int)Popup.PetGuard;
    }

    public void OnClosePetPopup()
    {
        m_nPopup = 0;

        ClosePetPopup();
    }

    public void ClosePetPopup()
    {
        // The teardown order is: leave PopupClear, unhook every controller event, detach and
        // destroy the panel, clear the field, then restore the camera.
        PopupClear -= ClosePetPopup;

        m_popPetCtrl.EquipPetEvent -= new PopupPetControl.EquipPetDelegate(SendEquipPet);
        m_popPetCtrl.UnEquipPetEvent -= new PopupPetControl.UnEquipPetDelegate(SendUnEquipPet);
        m_popPetCtrl.ParticipatePetEvent -= new PopupPetControl.ParticipatePetDelegate(SendParticipatePet);
        m_popPetCtrl.UnParticipatePetEvent -= new PopupPetControl.UnParticipatePet(SendUnParticipatePet);
        m_popPetCtrl.ArrangePetInventoryEvent -= new PopupPetControl.ArrangePetInventoryDelegate(SendArrangePetInventory);
        m_popPetCtrl.DisassemblePetEvent -= new PopupPetControl.DisassemblePetDelegate(SendDisassemblePet);
        m_popPetCtrl.DiaDisassemblePetEvent -= new PopupPetControl.DiaDisassemblePetDelegate(SendDiaDisassemblePet);
        m_popPetCtrl.LevelUpPetEvent -= new PopupPetControl.LevelUpPetDelegate(SendLevelUpPet);

        m_popPetCtrl.BeadMakeOneEvent -= new PopupPetControl.BeadMakeOneDelegate(SendBeadMakeOne);
        m_popPetCtrl.BeadMakeDozenEvent -= new PopupPetControl.BeadMakeDozenDelegate(SendBeadMakeDozen);
        m_popPetCtrl.BeadEquipEvent -= new PopupPetControl.BeadEquipDelegate(SendBeadEquip);
        m_popPetCtrl.BeadUnEquipEvent -= new PopupPetControl.BeadUnEquipDelegate(SendBeadUnEquip);
        m_popPetCtrl.BeadArrangeInventoryEvent -= new PopupPetControl.BeadArrangeInventoryDelegate(SendBeadArrangeInventory);
        m_popPetCtrl.BeadMakeStepChangeEvent -= new PopupPetControl.BeadMakeStepChangeDelegate(SendBeadMakeStepChange);
        m_popPetCtrl.BeadEnchantEvent -= new PopupPetControl.BeadEnchantDelegate(SendBeadEnchant);

        m_popPetCtrl.OpenGetWayPopupEvent -= new PopupPetControl.OpenGetWayPopupDelegate(OpenGetWayPopup);
        m_popPetCtrl.OpenGachaPopupEvent -= new PopupPetControl.OpenGachaPopupDelegate(OpenPetGachaPopup);
        m_popPetCtrl.PlaySound -= new PopupPetControl.PlaySoundDelegate(PlaySound);
        m_popPetCtrl.ToastingEvent -= new PopupPetControl.ToastingDelegate(DisplayToastMessage);
        m_popPetCtrl.PetSlotExtendEvent -= new PopupPetControl.PetSlotExtendDelegate(SendPetSlotExtend);
        m_popPetCtrl.BeadSocketExtendEvent -= new PopupPetControl.BeadSocketExtendDelegate(SendBeadSocketExtend);

        m_popPetCtrl.OpenPetCollectionEvent -= OpenPetCollectionPopupFromPetPopup;

        m_popPetCtrl.transform.SetParent(null);
        GameObject.Destroy(m_popPetCtrl.gameObject);
        m_popPetCtrl = null;

        ToggleMainCamera(true);

        UnloadUnusedAssets(false);
    }

    /// <summary>
    /// Runs from inside a pet controller event. The pet popup is fully closed, with m_nPopup reset,
    /// before the collection popup opens. Because Destroy is deferred, the controller can finish
    /// the call that raised the event.
    /// </summary>
    private void OpenPetCollectionPopupFromPetPopup()
    {
        OnClosePetPopup();
        OpenCollectionPopup(2);
    }

    /// <summary>
    /// Send methods for changes that can alter stats record the battle power first; their Update
    /// counterparts then recompute it.
    /// </summary>
    private void SendEquipPet(string sAccountHeroPetId)
    {
        SaveCurrentBattlePower();

        _controller.SendEquipPet(sAccountHeroPetId);
    }

    /// <summary>
    /// The pet popup is refreshed only when it is open, but battle power and HP are recomputed in
    /// either case.
    /// </summary>
    public void UpdateEquipPet(int nEquippedSlotId)
    {
        if (m_popPetCtrl != null)
        {
            m_popPetCtrl.UpdateEquipPet(nEquippedSlotId);
        }

        DisplayBattlePower();
        SetBattlePower();
        SetHP();
    }

    private void SendUnEquipPet(int nEquippedPetSlotId)
    {
        SaveCurrentBattlePower();

        _controller.SendUnEquipPet(nEquippedPetSlotId);
    }

    public void UpdateUnEquipPet(int nInventorySlotId)
    {
        if (m_popPetCtrl != null)
        {
            m_popPetCtrl.UpdateUnEquipPet(nInventorySlotId);
        }

        DisplayBattlePower();
        SetBattlePower();
        SetHP();
    }

    private void SendParticipatePet(int nEquippedPetSlotId)
    {
        SaveCurrentBattlePower();

        _controller.SendParticipatePet(nEquippedPetSlotId);
    }

    public void UpdateParticipatePet()
    {
        if (m_popPetCtrl != null)
        {
            m_popPetCtrl.UpdateParticipatePet();
        }

        DisplayBattlePower();
        SetBattlePower();
        SetHP();
    }

    private void SendUnParticipatePet()
    {
        SaveCurrentBattlePower();

        _controller.SendUnParticipatePet();
    }

    public void UpdateUnParticipatePet()
    {
        if (m_popPetCtrl != null)
        {
            m_popPetCtrl.UpdateUnParticipatePet();
        }

        DisplayBattlePower();
        SetBattlePower();
        SetHP();
    }

    /// <summary>
    /// Disassembly records no battle power, and UpdateDisassemblePet recomputes none.
    /// </summary>
    private void SendDisassemblePet(List<int> disassemblePetList)
    {
        _controller.SendDisassemblePet(disassemblePetList);
    }

    public void UpdateDisassemblePet()
    {
        // Refreshes only the pet popup, with no battle power or HP update, and needs the popup to
        // be open.
        m_popPetCtrl.UpdateDisassemblePet();
    }

    private void SendDiaDisassemblePet(List<int> disassemblePetList)
    {
        _controller.SendDiaDisassemblePet(disassemblePetList);
    }

    public void UpdateDiaDisassemblePe()
    {
        m_popPetCtrl.UpdateDiaDisassemblePet();
    }

    private void SendLevelUpPet(string accountHeroPetId)
    {
        SaveCurrentBattlePower();

        _controller.SendLevelUpPet(accountHeroPetId);
    }

    public void UpdateLevelUpPet(int nLevel)
    {
        if (m_popPetCtrl != null)
        {
            m_popPetCtrl.UpdateLevelUpPet(nLevel);
        }

        DisplayBattlePower();
        SetBattlePower();
        SetHP();
    }

    /// <summary>
    /// Making beads, sorting the bead inventory and changing the make step record no battle power;
    /// their Update methods only refresh the pet popup.
    /// </summary>
    private void SendBeadMakeOne()
    {
        _controller.SendBeadMakeOne();
    }

    public void UpdateBeadMakeOne(int nSlotNo)
    {
        m_popPetCtrl.UpdateBeadMakeOne(nSlotNo);
    }

    private void SendBeadMakeDozen()
    {
        _controller.SendBeadMakeDozen();
    }

    public void UpdateBeadMakeDozen(List<int> changedBeadInventorySlotNo)
    {
        m_popPetCtrl.UpdateBeadMakeDozen(changedBeadInventorySlotNo);
    }

    private void SendBeadEquip(int nSlotNo)
    {
        SaveCurrentBattlePower();

        _controller.SendBeadEquip(nSlotNo);
    }

    public void UpdateBeadEquip(int nSocketId)
    {
        if (m_popPetCtrl != null)
        {
            m_popPetCtrl.UpdateBeadEquip(nSocketId);
        }

        // Stats are recomputed only when the character has a HeroPet; without one, a bead change
        // refreshes only the popup.
        if (Config.instance.SelectedPlayCharacter.HeroPet != null)
        {
            DisplayBattlePower();
            SetBattlePower();
            SetHP();
        }
    }

    private void SendBeadUnEquip(int nSocketId)
    {
        SaveCurrentBattlePower();

        _controller.SendBeadUnEquip(nSocketId);
    }

    public void UpdateBeadUnEquip(int nSlotNo)
    {
        if (m_popPetCtrl != null)
        {
            m_popPetCtrl.UpdateBeadUnEquip(nSlotNo);
        }

        if (Config.instance.SelectedPlayCharacter.HeroPet != null)
        {
            DisplayBattlePower();
            SetBattlePower();
            SetHP();
        }
    }

    private void SendBeadArrangeInventory()
    {
        _controller.SendBeadArrangeInventory();
    }

    public void UpdateBeadArrangeInventory()
    {
        m_popPetCtrl.UpdateBeadArrangeInventory();
    }

    private void SendBeadMakeStepChange()
    {
        _controller.SendBeadMakeStepChange();
    }

    public void UpdateBeadMakeStepChange()
    {
        m_popPetCtrl.UpdateBeadMakeStepChange();
    }

    /// <summary>
    /// Records battle power only when the enchanted bead sits in one of the character's sockets,
    /// matched by AccountHeroBeadId. Enchanting a bead that is only in the inventory sends the
    /// request with no record.
    /// </summary>
    private void SendBeadEnchant(string accountHeroBeadId, List<int> materialList)
    {
        // Check Equipped Bead
        var beadSocket = Config.instance.SelectedPlayCharacter.BeadSocketList.Find(bs => { return (null != bs.HeroBead) && (bs.HeroBead.AccountHeroBeadId == accountHeroBeadId); });
        if (beadSocket != null)
        {
            SaveCurrentBattlePower();
        }
        
        _controller.SendBeadEnchant(accountHeroBeadId, materialList);
    }

    /// <summary>
    /// Same HeroPet condition as bead equip: stats are recomputed only when a pet exists.
    /// </summary>
    public void UpdateBeadEnchant(int nExp, int nLevel)
    {
        if (m_popPetCtrl != null)
        {
            m_popPetCtrl.UpdateBeadEnchant(nExp, nLevel);
        }

        if (Config.instance.SelectedPlayCharacter.HeroPet != null)
        {
            DisplayBattlePower();
            SetBattlePower();
            SetHP();
        }
    }

    /// <summary>
    /// The required tradition is the one whose PetEquipSlotCount equals the slot id. The request is
    /// blocked only when the tradition is too low and the Dia is also below the recipe's UnOwnDia.
    /// For example, with required tradition 3, character tradition 2, Dia 100 and UnOwnDia 200, it
    /// is blocked; with Dia 250, or with tradition 3, it is sent.
    /// </summary>
    public void SendPetSlotExtend(int nSlotId)
    {
        // Check tradition
        var tradition = Config.instance.TraditionList.Find(a => { return (a.PetEquipSlotCount == nSlotId); });

        // Because && short-circuits, the recipe lookup runs only when the tradition test has
        // already failed.
        if ((tradition.TraditionId > Config.instance.SelectedPlayCharacter.Tradition) &&
            (Config.instance.SelectedPlayCharacter.Dia < Config.instance.PetEquippedSlotExtendRecipeList.Find(a => { return (a.SlotId == nSlotId); }).UnOwnDia))
        {
            // In town or a region the Dia get-way popup opens with no callback. Elsewhere, the
            // dictionary text for this key is shown as a centered toast.
            if ((InGameController.Inst.Location == PlayerLocation.Town) || (InGameController.Inst.Location == PlayerLocation.Region))
            {
                OpenGetWayPopup(ShortageItem.Dia, (UnityEngine.Events.UnityAction)null);
            }
            else
            {
                DisplayToastMessage(Config.instance.Dic["A31_TXT_082"], 0, ToastPosition.Center);
            }

            return;
        }

        _controller.SendPetSlotExtend(nSlotId);
    }

    public void UpdatePetSlotExtend()
    {
        m_popPetCtrl.UpdatePetSlotExtend();
    }

    /// <summary>
    /// Uses the same shortage rule as SendPetSlotExtend, but the caller supplies the required
    /// tradition id instead of looking it up.
    /// </summary>
    public void SendBeadSocketExtend(int nSocketId, int nTraditionId)
    {
        // Check tradition
        if ((nTraditionId > Config.instance.SelectedPlayCharacter.Tradition) &&
            (Config.instance.SelectedPlayCharacter.Dia < Config.instance.BeadSocketExtendRecipeList.Find(a => { return (a.SocketId == nSocketId); }).UnOwnDia))
        {
            if ((InGameController.Inst.Location == PlayerLocation.Town) || (InGameController.Inst.Location == PlayerLocation.Region))
            {
                OpenGetWayPopup(ShortageItem.Dia, (UnityEngine.Events.UnityAction)null);
            }
            else
            {
                DisplayToastMessage(Config.instance.Dic["A31_TXT_082"], 0, ToastPosition.Center);
            }

            return;
        }

        _controller.SendBeadSocketExtend(nSocketId);
    }

    public void UpdateBeadSocketExtend()
    {
        m_popPetCtrl.UpdateBeadSocketExtend();
    }

    public void OpenQuestPopup(int type = 0)
    {
        if (m_popQuestCtrl != null)
            return;

        // Writes a log line every time it is called, including when the popup is already open and
        // the call returns early.
        Debug.Log("OpenQuestPopup");

        // Toggle Camera
        ToggleMainCamera(false);

        // Instantiate Quest Popup Prefab
        var popupQuest = GameObject.Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_quests", "PanelPopupQuest"));
        var rectTransform = popupQuest.transform.GetComponent<RectTransform>();
        rectTransform.name = "PanelPopupQuest";
        rectTransform.SetParent(m_trnfCanvas);
        rectTransform.anchoredPosition3D = new Vector3(0.0f, 0.0f, 0.0f);
        rectTransform.offsetMax = new Vector2(0.0f, 0.0f);
        rectTransform.offsetMin = new Vector2(0.0f, 0.0f);
        rectTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        rectTransform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);

        SetBackground(rectTransform);

        m_popQuestCtrl = rectTransform.GetComponent<PopupQuestControl>();

        var btnPopupClose = rectTransform.transform.Find("PopupBackground/ButtonClose").GetComponent<Button>();
        btnPopupClose.onClick.RemoveAllListeners();
        btnPopupClose.onClick.AddListener(PlayButtonSound);
        btnPopupClose.onClick.AddListener(OnCloseQuestPopup);

        // Unlike the other popups, PopupClear is tied to OnCloseQuestPopup, so a bulk clear also
        // resets m_nPopup; CloseQuestPopup removes the same handler.
        PopupClear += OnCloseQuestPopup;

        m_popQuestCtrl.SetPopupPageEvent += new PopupQuestControl.SetPopupPageDelegate(SetPopupPage);

        // The page type is folded into the current-popup marker, for example type 2 gives 802. Any
        // code that compares m_nPopup for the quest popup must allow for this offset.
        m_nPopup = 800 + type;
        // The page is shown only after SetPopupPageEvent is wired, so a page event raised during
        // display is handled.
        m_popQuestCtrl.DisplaySetPage(type);
    }

    /// <summary>
    /// Removes only the first queued entry of this type, and only while some popup is current and
    /// the queue is not empty. List.Remove does nothing if the type is absent, and other duplicates
    /// remain.
    /// </summary>
    public void RemoveQuestPopup(int type)
    {
        Debug.Log("RemoveQuestPopup : " + (EnSubQuestType)type);

        if (m_nPopup != 0 && m_listSubQuestQueue.Count > 0)
        {
            m_listSubQuestQueue.Remove((EnSubQuestType)type);
        }
    }

    /// <summary>
    /// Takes entries first in, first out from the front of the queue. When the queue is empty, it
    /// returns EnSubQuestType.None as an int, so callers test for that value rather than an
    /// exception.
    /// </summary>
    public int DeQueueQuestPopup()
    {
        Debug.Log("DeQueueQuestPopup");

        if (m_listSubQuestQueue.Count > 0)
        {
            EnSubQuestType type = m_listSubQuestQueue[0];
            m_listSubQuestQueue.RemoveAt(0);

            return (int)type;
        }
        else
        {
            return (int)EnSubQuestType.None;
        }
    }

    public void OnCloseQuestPopup()
    {
        m_nPopup = 0;

        CloseQuestPopup();
    }

    public void CloseQuestPopup()
    {
        PopupClear -= OnCloseQuestPopup;

        m_popQuestCtrl.SetPopupPageEvent -= new PopupQuestControl.SetPopupPageDelegate(SetPopupPage);

        m_popQuestCtrl.transform.SetParent(null);
        // This destroys the same GameObject as the other Close methods; it is reached through
        // transform.gameObject.
        GameObject.Destroy(m_popQuestCtrl.transform.gameObject);
        m_popQuestCtrl = null;

        ToggleMainCamera(true);

        UnloadUnusedAssets(false);
    }

    /// <summary>
    /// sNpcName 은 "npc_0007" 또는 "npcHUD_0007": 그 NPC 가 메인 퀘스트 완료 NPC 이고 퀘스트를 완료할 수 있으면(PlayerControl.CompleteQuest) 퀘스트 보상(완료) 팝업을 연다.
    /// </summary>
    public void OnNpcDialogue(string sNpcName)
    {
        int nNpcId;
        // If the name has no '_', LastIndexOf gives -1 and the whole string is parsed; "npc" fails
        // the parse and the method returns.
        if (!int.TryParse(sNpcName.Substring(sNpcName.LastIndexOf('_') + 1), out nNpcId))
            return;

        MainQuest mainQuest = Config.instance.SelectedPlayCharacter.MainQuest;
        // Short-circuiting means PlayerControl.CompleteQuest is called only when a main quest
        // exists and its completion NPC matches. FindObjectOfType searches the loaded scene for
        // the first PlayerControl.
        if (mainQuest == null || mainQuest.CompleteNpcId != nNpcId || !FindObjectOfType<PlayerControl>().CompleteQuest())
            return;

        OpenQuestRewardPopup(sNpcName);
    }

    public void OpenNpcTalkPopup()
    {
        if (Config.instance.SelectedPlayCharacter.MainQuest == null)
            return;

        // 대화가 없으면 연출을 바로 시작.
        if (Config.instance.SelectedPlayCharacter.MainQuest.MainQuestDialogueList.Count == 0)
        {
            // With the auto setting on, the quest step starts at once. With it off, the only
            // remaining condition is Tradition 0, which unlocks movement and shows the main quest
            // arrow.
            if (Config.instance.GameConfig.AutoQuestBaseSetting)
            {
                DoQuest1();
            }
            else
            {
                if (Config.instance.GameConfig.AutoQuestBaseSetting == false
                    && Config.instance.SelectedPlayCharacter.Tradition == 0)
                {
                    IsMovable = true;
                    SetVisibleMainQuestArrow(true);
                }
            }
            return;
        }

        // This guard comes after the dialogue check, so a quest with no dialogue never creates the
        // talk panel.
        if (m_popNpcTalkCtrl != null)
            return;

        // Movement stays locked while the talk panel exists; CloseNpcTalkPopup unlocks it again.
        IsMovable = false;

        // Instantiate NpcTalkPopup
        var panelPopupNpcTalk = GameObject.Instantiate(Config.instance.LoadBundleAsset<GameObject>("popup", "PanelPopupNpcTalk"));
        var rectTransform = panelPopupNpcTalk.transform.GetComponent<RectTransform>();
        rectTransform.name = "PanelPopupNpcTalk";
        rectTransform.SetParent(m_trnfCanvas);
        rectTransform.anchoredPosition3D = new Vector3(0.0f, 0.0f, 0.0f);
        // The Vector3 converts to a Vector2 implicitly, dropping z, so this matches the other
        // popups.
        rectTransform.offsetMax = new Vector3(0.0f, 0.0f);
        rectTransform.offsetMin = new Vector2(0.0f, 0.0f);
        rectTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        rectTransform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);

        m_popNpcTalkCtrl = rectTransform.GetComponent<PopupNpcTalkControl>();

        // Only the click sound is attached to the next button here.
        var btnPopupNext = rectTransform.transform.Find("PopupBackground/ButtonNext").GetComponent<Button>();
        btnPopupNext.onClick.RemoveAllListeners();
        btnPopupNext.onClick.AddListener(PlayButtonSound);
        // This popup leaves m_nPopup and the main camera unchanged, and CloseNpcTalkPopup does not
        // restore the camera either.
        PopupClear += CloseNpcTalkPopup;
    }

    public void CloseNpcTalkPopup()
    {
        // Movement is unlocked before teardown, including when the close comes from PopupClear.
        IsMovable = true;

        PopupClear -= CloseNpcTalkPopup;

        m_popNpcTalkCtrl.transform.SetParent(null);
        GameObject.Destroy(m_popNpcTalkCtrl.gameObject);
        m_popNpcTalkCtrl = null;

        UnloadUnusedAssets(false);
    }
}
