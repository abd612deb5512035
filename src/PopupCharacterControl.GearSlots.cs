/*
 * Refreshes the character popup's gear, inventory and skill views after equipment and item
 * actions. Equip and unequip results go through UpdateEquipGear or UpdateUnequipGear. These push
 * gear to the models via SwitchEquipment, redraw the equipment slot and the affected inventory
 * cells, and recompute the arrows that compare inventory gear with the current battle power.
 * Inventory cell n sits under Grid(n / 20) and is named InvenItem followed by n as three digits.
 * Action handlers forward to the matching operation and close the popup held in
 * m_popCharcPopupCtrl; disassembling high-grade or awakened gear asks for confirmation unless the
 * player opted out. The skill tab builds one toggle per account skill and shows its current and
 * next-level values.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

public partial class PopupCharacterControl : MonoBehaviour
{
	/// <summary>
	/// Returns an inventory cell to its blank look: the overlays it may carry are hidden and the
	/// frame goes back to the grd_01 sprite, while the sprite of ImageEquipment itself is left as
	/// it is. UpdateInventorySlot calls this before every redraw, so a cell whose item has left
	/// keeps no stale badges.
	/// </summary>
	private void ResetSlot(Transform trnfSlot)
	{
		trnfSlot.Find("ImageOption").gameObject.SetActive(false);
		trnfSlot.Find("ImageEquipment").gameObject.SetActive(false);
		trnfSlot.Find("ImageBelong").gameObject.SetActive(false);
		trnfSlot.Find("UpDown").gameObject.SetActive(false);
		trnfSlot.Find("ImageItemLock").gameObject.SetActive(false);
		trnfSlot.Find("TextCount").gameObject.SetActive(false);
		// Value is looked up at two depths, under InvenItem or directly on the cell; either one
		// may be absent and is then skipped.
		if (trnfSlot.Find("InvenItem/Value") != null) {
			trnfSlot.Find("InvenItem/Value").gameObject.SetActive(false);
		}
		if (trnfSlot.Find("Value") != null) {
			trnfSlot.Find("Value").gameObject.SetActive(false);
		}
		trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");

		// The ImageItemDis overlay is optional, so it is only hidden when the cell has one.
		Transform disableNoGear = trnfSlot.Find("ImageItemDis");
		if (disableNoGear != null) {
			disableNoGear.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// 비활성화 덮개 보이거나 숨기거나 하기
	/// </summary>
	private void VisibleAllHeroItems(bool Visible)
	{
		// Gear entries are skipped, so only other items are toggled. Slot n maps to Grid(n / 20)
		// and InvenItem with n padded to three digits; for example, slot 47 is Grid2/InvenItem047.
		// Cells without an ImageItemDis child are left alone.
		foreach (InventorySlot slot in Config.instance.SelectedPlayCharacter.InventoryList)
		{
			if (slot.SlotItemType == 1)//기어면
			{
				continue;
			}
			Transform trnfSlot = m_trnfBg.Find("Display1/ImageInventory/List/Grid" + (slot.SlotNo / 20));
			if(trnfSlot.Find("InvenItem" + slot.SlotNo.ToString("000") + "/ImageItemDis") != null)
			{
				trnfSlot.Find("InvenItem" + slot.SlotNo.ToString("000") + "/ImageItemDis").gameObject.SetActive(Visible);
			}
		}
	}
	/// <summary>
	/// Single-slot form of VisibleAllHeroItems: it uses the same cell lookup but applies to nSlotNo
	/// whatever item that slot holds.
	/// </summary>
	private void VisibleAllHeroItem(int nSlotNo, bool Visible)
	{
		Transform trnfSlot = m_trnfBg.Find("Display1/ImageInventory/List/Grid" + (nSlotNo / 20));
		if (trnfSlot.Find("InvenItem" + nSlotNo.ToString("000") + "/ImageItemDis") != null)
		{
			trnfSlot.Find("InvenItem" + nSlotNo.ToString("000") + "/ImageItemDis").gameObject.SetActive(Visible);
		}
	}



	/// <summary>
	/// Forwards the equip request, then closes the gear info popup.
	/// </summary>
	private void OnPutOnGear(int nSlotId, string sAccountHeroGearId)
	{
        PutOnGear(nSlotId, sAccountHeroGearId);
		this.m_popCharcPopupCtrl.CloseHeroGearInfo();
	}

	private void OnTakeOffGear(int nSlotId)
	{
        TakeOffGear(nSlotId);
		this.m_popCharcPopupCtrl.CloseHeroGearInfo();
	}

	/// <summary>
	/// Refresh order after an unequip: player model, the emptied equipment slot, the inventory cell
	/// that received the gear, then the gear buff display.
	/// </summary>
	public void UpdateUnequipGear(int nEquipSlotId, int nInvenSlotNo)
	{
		UpdatePlayerEquipment(nEquipSlotId);
		UpdateEquippedSlot(nEquipSlotId);
		UpdateInventorySlot(nInvenSlotNo);
		UpdateGearBuff();
	}

	/// <summary>
	/// When m_nDv is 1, the whole popup UI is refreshed: models, the equipment slot, slot 7 as well
	/// when bRemoveShield is set, cell nRemoveSlotNo, every cell in nAddSlots, then the buff. For
	/// any other m_nDv, only the scene Player model is updated, for nEquipSlotId and, if flagged,
	/// slot 7. nAddSlots is read only in the first branch.
	/// </summary>
	public void UpdateEquipGear(int nEquipSlotId, bool bRemoveShield, int nRemoveSlotNo, int[] nAddSlots)
	{
		if (m_nDv == 1)
		{
			UpdatePlayerEquipment(nEquipSlotId);
			UpdateEquippedSlot(nEquipSlotId);
			if (bRemoveShield)
			{
				UpdatePlayerEquipment(7);
				UpdateEquippedSlot(7);
			}
			UpdateInventorySlot(nRemoveSlotNo);
			for (int i = 0; i < nAddSlots.Length; i++)
			{
				UpdateInventorySlot(nAddSlots[i]);
			}
			UpdateGearBuff();
		}
		else
		{
			UpdatePlayerEquipment(nEquipSlotId);
			if (bRemoveShield)
			{
				UpdatePlayerEquipment(7);
			}
		}
	}

	/// <summary>
	/// Updates the scene object named Player and does nothing if no such object exists. The gear
	/// for nSlotId is looked up in EquippedHeroGearList and passed as gear id and enchant level, or
	/// as 0 and 0 when the slot is empty.
	/// </summary>
	private void UpdatePlayerEquipment(int nSlotId)
	{
		GameObject goPlayer = GameObject.Find("Player");
		if (goPlayer != null)
		{
            SwitchEquipment switchEquipment = goPlayer.GetComponent<SwitchEquipment>();

			EquippedHeroGear equippedHeroGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(delegate (EquippedHeroGear equippedHeroGear_) { return equippedHeroGear_.SlotId == nSlotId; });
			if (equippedHeroGear == null)
			{
                if (switchEquipment != null)
                    switchEquipment.ChangeEquipment(nSlotId, 0, 0);
            }
			else {
                if (switchEquipment != null)
                    switchEquipment.ChangeEquipment(nSlotId, equippedHeroGear.HeroGear.GearId, equippedHeroGear.HeroGear.EnchantLevel);
			}
		}
	}

	/// <summary>
	/// Redraws one equipment slot in the center panel and the preview model on m_trnfMdl's second
	/// child. An empty slot hides its item. A filled slot is drawn and its button listeners are
	/// replaced, so repeated refreshes do not stack click handlers.
	/// </summary>
	private void UpdateEquippedSlot(int nSlotId)
	{
		Transform trnfInventory = m_trnfBg.Find("Display1/ImageCenterBackground/Inventory/Equipments");
		Transform trnfSlot = trnfInventory.Find("Eqmt" + nSlotId.ToString("00") + "/InvenItem");
        SwitchEquipment switchEquipment = m_trnfMdl.GetChild(1).GetComponent<SwitchEquipment>();
        EquippedHeroGear equippedHeroGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(delegate (EquippedHeroGear equippedHeroGear_) { return equippedHeroGear_.SlotId == nSlotId; });
		if (equippedHeroGear == null)
		{
			trnfSlot.gameObject.SetActive(false);
			if (switchEquipment != null)
				switchEquipment.ChangeEquipment(nSlotId, 0, 0);
		}
		else
		{
			trnfSlot.gameObject.SetActive(true);

			DisplayHeroGear(trnfSlot, equippedHeroGear.HeroGear, false);

			Button btnSlot = trnfSlot.GetComponent<Button>();
			btnSlot.onClick.RemoveAllListeners();
			btnSlot.onClick.AddListener(ClickEquippedSlot);
			btnSlot.onClick.AddListener(PlayButtonSound);

			if (switchEquipment != null)
				switchEquipment.ChangeEquipment(nSlotId, equippedHeroGear.HeroGear.GearId,equippedHeroGear.HeroGear.EnchantLevel);
		}

		// Slots 3 and 5 are folded onto 2 and 4, which the indicator handles as pairs. For
		// example, a change in slot 5 recomputes arrows for inventory gear whose EquippedSlotId is
		// 4.
		int nIdx = nSlotId;
		if(nSlotId == 3 || nSlotId == 5)
		{
			nIdx = nSlotId - 1;
		}

		// The battle point text is rewritten from the character's BattlePower on every slot
		// refresh.
		m_trnfBg.Find("Display1/ImageCenterBackground/Inventory/ImageBattlePoint/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_030"], Config.instance.SelectedPlayCharacter.BattlePower);
		UpdateBattlePointIndicator(nIdx);
	}

	/// <summary>
	/// Sets the up/down arrow on each inventory gear whose EquippedSlotId equals nSlotId. It
	/// compares GetExpectBattlePower for that gear with the current BattlePower: higher shows the
	/// up image, lower shows the down image, and equal hides the arrow.
	/// </summary>
	public void UpdateBattlePointIndicator(int nSlotId)
	{
		List<InventorySlot> invenList = Config.instance.SelectedPlayCharacter.InventoryList.FindAll(delegate (InventorySlot invenSlot_) { return invenSlot_.SlotItemType == 1 && ((HeroGear)(invenSlot_.SlotItem)).EquippedSlotId == nSlotId; });

		foreach (InventorySlot invenSlot in invenList)
		{
			Transform trnfSlot = m_trnfBg.Find("Display1/ImageInventory/List/Grid" + (invenSlot.SlotNo / 20));
			if (trnfSlot.childCount > 0)
			{
				Transform slotInfo = trnfSlot.Find("InvenItem" + invenSlot.SlotNo.ToString("000"));
				if (slotInfo != null)
				{
					HeroGear heroGear = invenSlot.SlotItem as HeroGear;

					// Gear tied to a character (CharacterId not 0) that fails CheckCharacterType
					// gets no arrow.
					if(heroGear.CharacterId != 0 && !heroGear.CheckCharacterType)
					{
						slotInfo.Find("UpDown").gameObject.SetActive(false);
						continue;
					}

					HeroGear calcHeroGear = m_character.GetEquippedHeroGear(nSlotId);
					// For slots 2 and 4, the lower-BattlePoint gear of the pair becomes the
					// reference: slot 2 at 500 and slot 3 at 300 picks slot 3. If slot 3 is empty,
					// calcHeroGear becomes null. If slot 2 is empty, it stays null.
					if (nSlotId == 2 || nSlotId == 4)
					{
						HeroGear calcHeroGear2 = m_character.GetEquippedHeroGear(nSlotId + 1);

						if (calcHeroGear != null)
						{
							if (calcHeroGear2 == null || calcHeroGear.BattlePoint > calcHeroGear2.BattlePoint)
							{
								calcHeroGear = calcHeroGear2;
							}
						}
					}

					// A null reference shows the up arrow directly, except for gear with
					// EquippedSlotId 7, which goes to the battle power comparison instead.
					if (calcHeroGear == null && heroGear.EquippedSlotId != 7)
					{
						slotInfo.Find("UpDown").gameObject.SetActive(true);
						slotInfo.Find("UpDown/ImageUp").gameObject.SetActive(true);
						slotInfo.Find("UpDown/ImageDown").gameObject.SetActive(false);
					}
					else
					{
						int nBp = Config.instance.SelectedPlayCharacter.GetExpectBattlePower(heroGear);
						if (nBp > Config.instance.SelectedPlayCharacter.BattlePower)
						{
							slotInfo.Find("UpDown").gameObject.SetActive(true);
							slotInfo.Find("UpDown/ImageUp").gameObject.SetActive(true);
							slotInfo.Find("UpDown/ImageDown").gameObject.SetActive(false);
						}
						else if (nBp < Config.instance.SelectedPlayCharacter.BattlePower)
						{
							slotInfo.Find("UpDown").gameObject.SetActive(true);
							slotInfo.Find("UpDown/ImageUp").gameObject.SetActive(false);
							slotInfo.Find("UpDown/ImageDown").gameObject.SetActive(true);
						}
						else
						{
							slotInfo.Find("UpDown").gameObject.SetActive(false);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Redraws one inventory cell from InventoryList. The cell is always reset first, then drawn as
	/// gear when SlotItemType is 1 or as a regular item otherwise; an empty slot stays reset. A
	/// missing grid, or one with no children yet, is skipped, but UpdateFlightToggle still runs.
	/// </summary>
	public void UpdateInventorySlot(int nSlotNo)
	{
		Transform trnfSlot = m_trnfBg.Find("Display1/ImageInventory/List/Grid" + (nSlotNo / 20));
		if (trnfSlot != null && trnfSlot.childCount > 0)
		{
			Transform slotInfo = trnfSlot.Find("InvenItem" + nSlotNo.ToString("000"));

			InventorySlot invenSlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(delegate (InventorySlot invenSlot_) { return invenSlot_.SlotNo == nSlotNo; });

			if (invenSlot == null)
			{
				ResetSlot(slotInfo);
			}
			else
			{
				ResetSlot(slotInfo);
				if (invenSlot.SlotItemType == 1)	// gear
				{
					DisplayInventoryHeroGear(slotInfo, invenSlot);
				}
				else
				{
					DisplayInventoryItem(slotInfo, invenSlot);
				}
			}
		}

		UpdateFlightToggle();
	}

	/// <summary>
	/// Clears the cooldown fill and text on cells listed in m_hpList and empties that list. It then
	/// redraws cells 0 to InventorySlotCount - 1.
	/// </summary>
	public void UpdateInventorySlotAll()
	{
		for (int i = 0; i < m_hpList.Count; i++)
		{
			Transform trnfSlot = m_trnfBg.Find("Display1/ImageInventory/List/Grid" + (m_hpList[i].SlotNo / 20).ToString());
			Transform slotInfo = trnfSlot.Find("InvenItem" + m_hpList[i].SlotNo.ToString("000"));
			if (slotInfo != null)
			{
				slotInfo.Find("CoolTime").GetComponent<Image>().fillAmount = 0f;
				slotInfo.Find("CoolTime/Text").GetComponent<Text>().text = string.Empty;
				slotInfo.Find("CoolTime").gameObject.SetActive(false);
			}
		}

		m_hpList.Clear();

		for (int i = 0; i < Config.instance.SelectedPlayCharacter.InventorySlotCount; i++)
		{
			UpdateInventorySlot(i);
		}
	}

	/// <summary>
	/// Disassembles every gear in m_invenList as one request, with ids joined by backticks; three
	/// gears give a`b`c. If any has Grade above 3 or an awakening level, and DisassembleCheck is
	/// not set, the ids are parked in m_sAccountHeroGearIds and a confirm popup opens instead.
	/// Otherwise DisassembleGear is invoked at once with false.
	/// </summary>
	public void OnDisassembleGear()
	{
		InstantiatePopCharcPopupCtrl(false);

		if (m_invenList.Count > 0)
		{
			string sAccountHeroGearIds = string.Empty;
			bool bMagicGear = false;

			foreach (InventorySlot invenSlot in m_invenList)
			{
				if (sAccountHeroGearIds == string.Empty)
				{
					sAccountHeroGearIds = ((HeroGear)invenSlot.SlotItem).AccountHeroGearId;
				}
				else
				{
					sAccountHeroGearIds += '`' + ((HeroGear)invenSlot.SlotItem).AccountHeroGearId;
				}

				if (((HeroGear)invenSlot.SlotItem).Grade > 3 || ((HeroGear)invenSlot.SlotItem).EnchantAwakeningLevel > 0)
				{
					bMagicGear = true;
				}
			}

			if (bMagicGear && DisassembleCheck == false)
			{
				m_sAccountHeroGearIds = sAccountHeroGearIds;
				m_popCharcPopupCtrl.OpenDisassembleCoinfirm(DisassembleGearAfterConfirm, m_popCharcPopupCtrl.CloseDisassembleConfirmWithPopup);
			}
			else
			{
				DisassembleGear.Invoke(sAccountHeroGearIds, false);
			}
		}
	}

	/// <summary>
	/// Single-gear variant using the same grade and enchant rule and the same parked id. It cancels
	/// through CloseDisassembleConfirm and, when no confirmation is needed, also closes the gear
	/// info popup.
	/// </summary>
	void OnDisassembleGear(string sAccountHeroGearId, int nGrade, int enchantLevel)
	{
		InstantiatePopCharcPopupCtrl(false);

		if (DisassembleCheck == false)
		{
			if (nGrade > 3 || enchantLevel > 0)
			{
				m_sAccountHeroGearIds = sAccountHeroGearId;
				m_popCharcPopupCtrl.OpenDisassembleCoinfirm(DisassembleGearAfterConfirm, m_popCharcPopupCtrl.CloseDisassembleConfirm);
				return;
			}
		}
		DisassembleGear(sAccountHeroGearId, false);
		m_popCharcPopupCtrl.CloseHeroGearInfo();
	}

	/// <summary>
	/// Confirm callback. It copies the popup's DisassembleCheck first, so later high-grade
	/// disassembles skip the prompt if the player ticked it. It then sends the parked ids with true
	/// and closes both popups.
	/// </summary>
	public void DisassembleGearAfterConfirm()
	{
		DisassembleCheck = m_popCharcPopupCtrl.DisassembleCheck;
		DisassembleGear(m_sAccountHeroGearIds, true);
		m_popCharcPopupCtrl.CloseDisassembleConfirm();
		m_popCharcPopupCtrl.CloseHeroGearInfo();
	}

	public void OpenDisassembleGearResult(int nMagicCnt, ClientCommon.PacketData.PDGearDisassembleResultItem[] items)
	{
		InstantiatePopCharcPopupCtrl(false);

		m_popCharcPopupCtrl.OpenDisassembleGearResult(nMagicCnt, items);
	}

	/// <summary>
	/// The info popup is closed after the refinery call, and only when no tutorial is running.
	/// </summary>
	private void OnGoRefinery(int nDv, string sAccountHeroGearId)
	{
        GoRefinery(nDv, sAccountHeroGearId);
		
		if (m_popCharcPopupCtrl.IsTutorial == false) {
			m_popCharcPopupCtrl.CloseHeroGearInfo();
		}
	}

	/// <summary>
	/// Unlike OnGoRefinery, this closes the info popup before making the call.
	/// </summary>
	private void OnGoUltimateRefinery(int nDv, string sAccountHeroGearId)
	{
		if (m_popCharcPopupCtrl.IsTutorial == false) {
			m_popCharcPopupCtrl.CloseHeroGearInfo();
		}
        GoUltimateRefinery(nDv, sAccountHeroGearId);
	}

	/// <summary>
	/// Item handlers use, sell or split nCnt of slot nSlotNo, then close the item info popup.
	/// </summary>
	private void OnUseHeroItem(int nSlotNo, int nCnt)
	{
		UseHeroItem(nSlotNo, nCnt);
		this.m_popCharcPopupCtrl.CloseInventoryHeroItemInfo();
	}

	private void OnSellHeroItem(int nSlotNo, int nCnt)
	{
		SellHeroItem(nSlotNo, nCnt);
		this.m_popCharcPopupCtrl.CloseInventoryHeroItemInfo();
	}

	private void OnSplitHeroItem(int nSlotNo, int nCnt)
	{
		SplitHeroItem(nSlotNo, nCnt);
		this.m_popCharcPopupCtrl.CloseInventoryHeroItemInfo();
	}

	private void OnExtendSlots(int nSlotNo)
	{
		ExtendSlots(0, nSlotNo);
		this.m_popCharcPopupCtrl.CloseExtendSlot();
	}

	private void OnIdentifyGear(int nSlotNo)
	{
		IdentifyGear(nSlotNo);
		this.m_popCharcPopupCtrl.CloseHeroGearInfo();
	}

	/// <summary>
	/// Moves the add button after the inventory grows. With fewer than 100 open slots, cell
	/// InventorySlotCount (the first locked one) gets the btn_add sprite. The loop then walks down
	/// from the last open cell, hiding each ImageEquipment and destroying its first child, and
	/// stops at the cell still carrying the old btn_add sprite. For example, growing from 20 to 25
	/// slots marks slot 25 and clears cells 24 down to 20.
	/// </summary>
	public void UpdateExtendInventorySlot()
	{
		if (Config.instance.SelectedPlayCharacter.InventorySlotCount < 100)
		{
			Transform trnfSlot = m_trnfBg.Find("Display1/ImageInventory/List/Grid" + Config.instance.SelectedPlayCharacter.InventorySlotCount / 20);
			Transform slotInfo = trnfSlot.Find("InvenItem" + Config.instance.SelectedPlayCharacter.InventorySlotCount.ToString("000"));

			Image imgAdd = slotInfo.Find("ImageEquipment").GetComponent<Image>();
			imgAdd.sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "btn_add");
			imgAdd.SetNativeSize();
		}

		{
			int slotCount = Config.instance.SelectedPlayCharacter.InventorySlotCount - 1;

			for (int i = slotCount; i >= 0; i--)
			{
				Transform trnfSlot = m_trnfBg.Find("Display1/ImageInventory/List/Grid" + i / 20);
				Transform slotInfo = trnfSlot.Find("InvenItem" + i.ToString("000"));
				Transform ImageEquipment = slotInfo.Find("ImageEquipment");
				ImageEquipment.gameObject.SetActive(false);

				if (ImageEquipment.childCount > 0)
				{
					Destroy(ImageEquipment.GetChild(0).gameObject);
				}

				if (slotInfo.Find("ImageEquipment").GetComponent<Image>().sprite.name == "btn_add")
				{
					break;
				}
			}
		}

		
		this.UpdateResources();
	}

	public void DisplaySkills()
	{
		DisplaySkillList();
	}

	/*
	* @brief : 스킬 리스트 표시
	* @param1 : bool bChg:토글 여부
	*/
	void DisplaySkillList(bool bChg = true)
	{
		// Toggle items are created from the prefab only while Content is empty; later calls reuse
		// the existing children found by name.
		Transform trnfContent = m_trnfBg.Find("Display3/ImageCenterBackground/ScrollView/Viewport/Content");
		GameObject goToggleItem = null;
		if (trnfContent.childCount == 0)
		{
			goToggleItem = Config.instance.LoadBundleAsset<GameObject>("gui_popupcharacter", "ToggleSkillItem");
		}

		// Switch-off is allowed while every toggle is turned off, then disabled again below so a
		// skill stays selected.
		trnfContent.GetComponent<ToggleGroup>().allowSwitchOff = true;

		for (int i = 0; i < Config.instance.SelectedPlayCharacter.AccountHeroSkillList.Count; i++)
		{
			Transform trnfItem = trnfContent.Find("ToggleSkillItem" + i);
			if (trnfItem == null && goToggleItem != null)
			{
				trnfItem = Instantiate<GameObject>(goToggleItem).transform;
				trnfItem.SetParent(trnfContent);
				trnfItem.name = "ToggleSkillItem" + i;
				RectTransform rect = trnfItem.GetComponent<RectTransform>();
				rect.anchoredPosition3D = new Vector3(0f, 0f, 0f);
				rect.localScale = new Vector3(1f, 1f, 1f);

				Toggle toggle = trnfItem.GetComponent<Toggle>();
				toggle.group = trnfContent.GetComponent<ToggleGroup>();
				// The handler captures its own toggle, so OnValueChangedSelectSkill can read the
				// index from the toggle's name.
				toggle.onValueChanged.AddListener((value)=> { OnValueChangedSelectSkill(toggle); });
			}

			trnfItem.GetComponent<Toggle>().enabled = true;
			trnfItem.GetComponent<Toggle>().isOn = false;

			AccountHeroSkill accountHeroSkill = null;

			accountHeroSkill = Config.instance.SelectedPlayCharacter.AccountHeroSkillList[i];

			DisplayAccountHeroSkillItem(trnfItem, accountHeroSkill);
		}

		// When bChg is true, the first skill is selected; when false, the index stored in
		// m_nSelIdx is restored.
		if (bChg) {
			trnfContent.GetComponent<ToggleGroup>().allowSwitchOff = false;
			trnfContent.Find("ToggleSkillItem0").GetComponent<Toggle>().isOn = true;
        }
		else {
			trnfContent.Find("ToggleSkillItem" + m_nSelIdx).GetComponent<Toggle>().isOn = true;
        }

		UpdateTurnSkills();
	}

    /// <summary>
    /// Returns the current skill value as a percentage string: (Factor + (Level - 1) *
    /// FactorPerLevel) * 100. For the six listed ids the factors come from the abnormal state;
    /// otherwise they come from the skill itself. Factor 0.1, FactorPerLevel 0.02 and Level 3 give
    /// (0.1 + 0.04) * 100 = 14.
    /// </summary>
    public string Description(AccountHeroSkill accountHeroSkill)
    {
        switch (accountHeroSkill.HeroSkillId)
        {
            case 5:
                    case 10:
                    case 15:
                    case 102:
                    case 202:
                    case 302:
                float factor2 = (accountHeroSkill.HeroSkill.AbnormalState.Factor + ((accountHeroSkill.Level - 1) * accountHeroSkill.HeroSkill.AbnormalState.FactorPerLevel)) * 100f;
                return factor2.ToString();
            default:
                float factor = (accountHeroSkill.HeroSkill.Factor + ((accountHeroSkill.Level - 1) * accountHeroSkill.HeroSkill.FactorPerLevel)) * 100f;
                return factor.ToString();
        }
    }

    /// <summary>
    /// Returns the value one level up, using Level instead of Level - 1 in the same formula, so the
    /// example above gives 16. At MaxHeroSkillLevel it returns the string 0.
    /// </summary>
    public string NextDescription(AccountHeroSkill accountHeroSkill)
    {
        if (accountHeroSkill.Level == accountHeroSkill.MaxHeroSkillLevel)
            return "0";

        switch (accountHeroSkill.HeroSkillId)
        {
            case 5:
                    case 10:
                    case 15:
                    case 102:
                    case 202:
                    case 302:
                float factor2 = (accountHeroSkill.HeroSkill.AbnormalState.Factor + (accountHeroSkill.Level * accountHeroSkill.HeroSkill.AbnormalState.FactorPerLevel)) * 100f;
                return factor2.ToString();
            default:
                float factor = (accountHeroSkill.HeroSkill.Factor + (accountHeroSkill.Level * accountHeroSkill.HeroSkill.FactorPerLevel)) * 100f;
                return factor.ToString();
        }
    }

    /// <summary>
    /// 스킬 리스트 component 정보 변경
    /// </summary>
    private void DisplayAccountHeroSkillItem(Transform trnfItem, AccountHeroSkill accountHeroSkill)
	{
		bool bIsOpen = true;

		if (accountHeroSkill.IsOpened == false)
			bIsOpen = false;

		if(bIsOpen == true)
		{
			trnfItem.GetComponent<Toggle>().enabled = true;

			// The level text shows the level against a cap derived from Tradition, (Tradition + 1)
			// * 10; Tradition 2 gives 30.
			trnfItem.Find("TextLevel").GetComponent<Text>().text = String.Format(Config.instance.Dic["A03_TXT_414"], accountHeroSkill.Level, (Config.instance.SelectedPlayCharacter.Tradition+1)*10);
			trnfItem.Find("TextName").GetComponent<Text>().text = accountHeroSkill.HeroSkill.Name;

			// The label uses the same six skill ids that Description reads from the abnormal
			// state, split into heal, stun, poison and armor labels.
			switch (accountHeroSkill.HeroSkillId)
			{
				case 5:
					trnfItem.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_416"];	// 힐 확률
					break;
				case 10:
				case 202:
					trnfItem.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_417"];	// 스턴 확률
					break;
				case 15:
				case 102:
					trnfItem.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_418"];	// 독 지속시간
					break;
				case 302:
					trnfItem.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_441"];	// 기갑 확률
					break;
				default:
					trnfItem.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_415"];	// 추가 대미지
					break;
			}
			
			trnfItem.Find("TextValue").GetComponent<Text>().text = String.Format(Config.instance.Dic["A03_TXT_419"], Description(accountHeroSkill));

			//다음 단계의 스킬 값 갱신
			trnfItem.Find("TextNextValue").GetComponent<Text>().text = String.Format(Config.instance.Dic["A03_TXT_419"], NextDescription(accountHeroSkill));

			Image imgItem = trnfItem.Find("ImageBackground/Image").GetComponent<Image>();
			imgItem.sprite = Config.instance.LoadBundleAsset<Sprite>("gui_skills", "sk_" + accountHeroSkill.HeroSkillId.ToString("000"));

			imgItem.GetComponent<RectTransform>().sizeDelta = new Vector2(111f, 111f);

			trnfItem.Find("TextUnlockLevel").gameObject.SetActive(false);
			trnfItem.Find("TextUnlockSkillLevel").gameObject.SetActive(false);
			trnfItem.Find("ImageCheck").gameObject.SetActive(false);

			// The next-value arrow and text are hidden once the skill reaches MaxHeroSkillLevel.
			trnfItem.Find("Image").gameObject.SetActive(accountHeroSkill.Level < accountHeroSkill.MaxHeroSkillLevel);
			trnfItem.Find("TextNextValue").gameObject.SetActive(accountHeroSkill.Level < accountHeroSkill.MaxHeroSkillLevel);
		}
		else
		{
			// Locked skill: the toggle is disabled, the texts are cleared, and a lock icon is
			// shown at its own smaller size.
			trnfItem.GetComponent<Toggle>().enabled = false;

			trnfItem.Find("TextLevel").GetComponent<Text>().text = string.Empty;
			trnfItem.Find("TextName").GetComponent<Text>().text = string.Empty;
			trnfItem.Find("Text").GetComponent<Text>().text = string.Empty;
			trnfItem.Find("TextValue").GetComponent<Text>().text = string.Empty;
			trnfItem.Find("TextNextValue").GetComponent<Text>().text = string.Empty;

			Image imgItem = trnfItem.Find("ImageBackground/Image").GetComponent<Image>();
			imgItem.sprite = Config.instance.LoadBundleAsset<Sprite>("gui_skills", "ico_lock_03");

			imgItem.GetComponent<RectTransform>().sizeDelta = new Vector2(51f, 66f);

			// Usable skills show the required hero level, and ultimate skills also show the
			// required all-skill level. Unusable skills show the not-ready text instead.
			if (accountHeroSkill.HeroSkill.IsUsable == true)
			{
				trnfItem.Find("TextUnlockLevel").gameObject.SetActive(true);
				trnfItem.Find("TextUnlockLevel").GetComponent<Text>().text = String.Format(Config.instance.Dic["A03_TXT_197"], accountHeroSkill.HeroSkill.RequiredHeroLevel);	// {0} 레벨 필요

				if(accountHeroSkill.HeroSkill.IsUltimateSkill ==true)
				{
					trnfItem.Find("TextUnlockSkillLevel").gameObject.SetActive(true);
					trnfItem.Find("TextUnlockSkillLevel").GetComponent<Text>().text = String.Format(Config.instance.Dic["A03_TXT_439"], accountHeroSkill.HeroSkill.RequiredAllSkillLevel);  // 모든스킬 +{0} 필요
				}
			}
			else
			{
				trnfItem.Find("TextNotReady").gameObject.SetActive(true);
				trnfItem.Find("TextNotReady").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_440"];	// 아직 제작이 완료되지 않았습니다.
			}

			trnfItem.Find("ImageCheck").gameObject.SetActive(false);

			trnfItem.Find("Image").gameObject.SetActive(false);
		}
	}

	public void OnValueChangedSelectSkill(Toggle toggle)
	{
		// The index comes from the toggle name's suffix, so ToggleSkillItem3 gives 3, matching its
		// position in AccountHeroSkillList. Selecting stores the index and skill, shows the check
		// and displays the skill info; deselecting only hides the check.
		int nSelId = int.Parse(toggle.name.Substring("ToggleSkillItem".Length));

		if (toggle.isOn)
		{
			m_nSelIdx = nSelId;
			SelectedAccountHeroSkill = Config.instance.SelectedPlayCharacter.AccountHeroSkillList[nSelId];
			toggle.transform.Find("ImageCheck").gameObject.SetActive(true);
			DisplaySkillInfo();

			PlayButtonSound();
		}
		else
		{
			toggle.transform.Find("ImageCheck").gameObject.SetActive(false);
		}
	}
}
