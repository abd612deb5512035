/*
 * Drives the gear reinforcement popup, from checking enchant costs to sending the request and
 * refreshing the view after the server replies. ManageEventSending checks, in order, each required
 * material, the protection scroll, wealth and pending alert codes. The first shortage goes to
 * CallGetWay and an alert code opens an alert. Otherwise it calls the Send method that matches
 * m_nDisplayIndex: 0 for normal or ultimate enchant, 1 for elemental, 2 for rune. The Update
 * methods handle the reply: they change m_selectedGear, refresh battle power and gear, then keep
 * the selection or clear it, and rebuild the view. SetGearVariationUltimateNormalEnchant writes
 * preview values onto m_selectedGear, so its returned list must go back through
 * RestoreGearUltimateNormalEnchant to undo them.
 */
using System;
using System.Collections.Generic;
using ClientCommon.PacketData;
using UnityEngine;
using UnityEngine.UI;

public partial class PopupReinforceControl : MonoBehaviour
{
	/// <summary>
	/// Tally of one enchant material. ItemCount adds the two held counts and compares the sum with
	/// the requirement. For example, own 3, unown 2 and require 6 give ItemCount 5, IsRequire true
	/// and IsEnough false, so ManageEventSending sends that ItemId to CallGetWay.
	/// </summary>
	private struct EnchantResource
	{
		public int ItemId;

		public int OwnItemCount;

		public int UnOwnItemCount;

		public int RequireItemCount;

		public EnchantResource(int itemId, int ownItemCount, int unOwnItemCount, int requireItemCount)
		{
			ItemId = itemId;
			OwnItemCount = ownItemCount;
			UnOwnItemCount = unOwnItemCount;
			RequireItemCount = requireItemCount;
		}

		public int ItemCount => OwnItemCount + UnOwnItemCount;

		/// <summary>
		/// A requirement of 0 marks the material as not needed, and ManageEventSending skips such
		/// entries whatever their counts.
		/// </summary>
		public bool IsRequire => RequireItemCount > 0;

		public bool IsEnough => ItemCount >= RequireItemCount;

		public string ItemName
		{
			get
			{
				// ItemId is copied to a local because a lambda inside a struct cannot capture this
				// or its instance members.
				int nItemId = ItemId;
				return Config.instance.ItemList.Find((Item i) => i.ItemId == nItemId).Name;
			}
		}
	}

	/// <summary>
	/// Callback types through which the popup reaches outside itself: building popups, playing
	/// sounds, sending enchant requests and showing toasts.
	/// </summary>
	public delegate void CreateAlertPopupDelegate();

	public delegate void CreateInfoPopupDelegate();

	public delegate void CreateSelectElementPopupDelegate();

	public delegate void GoUltimateRefineryDelegate(int nDv, string sAccountHeroGearId);

	public delegate bool IsMenuActivate(int nActivationNo);

	public delegate void OpenGetWayDelegate(ShortageItem shortage, Transform trnfCallPopup);

	public delegate void PlaySoundDelegate(string sSnd);

	/// <summary>
	/// SendEnchantGear passes m_bUseScroll as bUseProtection and the assistant item id as
	/// nAssistantItemId.
	/// </summary>
	public delegate void SendEnchantGearDelegate(string sAccountHeroGearID, bool bUseOwn, bool bUseProtection, int nAssistantItemId);

	public delegate void SendEnchantGearElementalDelegate(string sAccountHeroGearID, bool bUseOwn);

	public delegate void SendEnchantRuneDelegate(string sAccountHeroGearID, int nRuneID, bool bUseProtection);

	/// <summary>
	/// The ultimate-gear enchant names a target gear, a material gear and a sub-material item id
	/// instead of a protection flag.
	/// </summary>
	public delegate void SendUltimateGearNormalEnchantDelegate(string sTargetGearId, string sMaterialGearId, int nSubMaterialItemId, bool bUseOwn);

	public delegate void SetPopupPageDelegate(int nPg);

	public delegate void ShortCutRefineryDelegate(int nCombinationIndex);

	public delegate void ShortCutRefineryDetailDelegate(int nCombinationIndex, string sAccountHeroGearId);

	/// <summary>
	/// type and position have defaults, so callers may pass only the message.
	/// </summary>
	public delegate void ToastingDelegate(string Msg, int type = 1, ToastPosition position = ToastPosition.Center);

	public delegate void UpdateBattlePowerDelegate();

	/// <summary>
	/// trnf is the PopupInfo root, the parent that OpenGearPopup's close button hands in. Generated
	/// option rows are destroyed before the panels are hidden so the next opening starts empty.
	/// </summary>
	private void CloseGearPopup(Transform trnf)
	{
		Transform transform = trnf.Find("ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionChange");
		// Destroy is deferred until the end of the frame, so walking the children by index while
		// childCount stays the same reaches every child.
		for (int i = 0; i < transform.childCount; i++)
		{
			UnityEngine.Object.Destroy(transform.GetChild(i).gameObject);
		}
		transform = trnf.Find("ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionRare");
		for (int i = 0; i < transform.childCount; i++)
		{
			// The "Button" and "TextNo" children of the rare-option list are fixed parts of the
			// layout and survive the cleanup.
			if (!(transform.GetChild(i).name == "Button") && !(transform.GetChild(i).name == "TextNo"))
			{
				UnityEngine.Object.Destroy(transform.GetChild(i).gameObject, 0f);
			}
		}
		// A normalized vertical position of 1 scrolls back to the top for the next opening.
		trnf.Find("ImageEquipmentOptions/Scroll View").GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;
		trnf.gameObject.SetActive(value: false);
		trnf.Find("ImageEquipmentOptions").gameObject.SetActive(value: false);
		trnf.Find("ImageEquipmentInfo").gameObject.SetActive(value: false);
	}

	/// <summary>
	/// Fills an existing option row. The value shown is the absolute value, so a value of -5
	/// appears as 5 through the A03_TXT_207 format.
	/// </summary>
	private void AssembleInfoOpt(Transform trnfOpt, int nAttributeId, float nOptValue)
	{
		trnfOpt.GetComponent<Text>().text = Config.instance.GetAttrName(nAttributeId);
		trnfOpt.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
	}

	/// <summary>
	/// Colored variant: the sign of the value picks the format, A03_TXT_209 for positive and
	/// A03_TXT_210 for negative. A value of exactly 0 leaves the value text as it was.
	/// </summary>
	private void AssembleInfoOpt(Transform trnfOpt, int nAttributeId, float nOptValue, int nColor)
	{
		trnfOpt.GetComponent<Text>().text = CoverColorToString(nColor, Config.instance.GetAttrName(nAttributeId));
		if (nOptValue > 0f)
		{
			trnfOpt.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_209"], GetHaxColor(nColor), Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
		}
		else if (nOptValue < 0f)
		{
			trnfOpt.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_210"], GetHaxColor(nColor), Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
		}
	}

	/// <summary>
	/// Clones the m_trnfTextOpt template under trnfParent and names it "TextOpt" plus the attribute
	/// id. Two rows for the same attribute therefore share a name.
	/// </summary>
	private void CreateInfoOpt(Transform trnfParent, int nAttributeId, float nOptValue)
	{
		Transform transform = UnityEngine.Object.Instantiate(m_trnfTextOpt, trnfParent.position, Quaternion.identity);
		RectTransform component = transform.GetComponent<RectTransform>();
		component.SetParent(trnfParent);
		component.name = "TextOpt" + nAttributeId;
		// SetParent keeps the world transform, so position, offsets, scale and rotation are reset
		// afterwards to let the parent's layout place the row.
		component.anchoredPosition3D = new Vector3(0f, 0f, 0f);
		component.offsetMax = new Vector2(0f, 1f);
		component.offsetMin = new Vector2(0f, 1f);
		component.localScale = new Vector3(1f, 1f, 1f);
		component.localEulerAngles = new Vector3(0f, 0f, 0f);
		transform.GetComponent<Text>().text = Config.instance.GetAttrName(nAttributeId);
		transform.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
	}

	private void CreateInfoOpt(Transform trnfParent, int nAttributeId, float nOptValue, int nColor)
	{
		Transform transform = UnityEngine.Object.Instantiate(m_trnfTextOpt, trnfParent.position, Quaternion.identity);
		RectTransform component = transform.GetComponent<RectTransform>();
		component.SetParent(trnfParent);
		component.name = "TextOpt" + nAttributeId;
		component.anchoredPosition3D = new Vector3(0f, 0f, 0f);
		component.offsetMax = new Vector2(0f, 1f);
		component.offsetMin = new Vector2(0f, 1f);
		component.localScale = new Vector3(1f, 1f, 1f);
		component.localEulerAngles = new Vector3(0f, 0f, 0f);
		// The name is tinted by nColor. The value text follows the same sign rule as the colored
		// AssembleInfoOpt, and a value of 0 leaves the template's text.
		transform.GetComponent<Text>().text = CoverColorToString(nColor, Config.instance.GetAttrName(nAttributeId));
		if (nOptValue > 0f)
		{
			transform.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_209"], GetHaxColor(nColor), Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
		}
		else if (nOptValue < 0f)
		{
			transform.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_210"], GetHaxColor(nColor), Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
		}
	}

	private void SetTierTextColor(Transform trText, HeroGear heroGear)
	{
		// A null target does nothing.
		if (!(trText == null))
		{
			Gear gear = Config.instance.GearList.Find((Gear id) => id.GearId == heroGear.GearId);
			// Ultimate gear, or a GearId with no Gear entry, gets blank tier text instead of a
			// tier.
			if (gear == null || gear.IsUltimateGear)
			{
				trText.GetComponent<Text>().text = string.Empty;
				return;
			}
			Text component = trText.GetComponent<Text>();
			component.text = string.Format(Config.instance.Dic["A03_TXT_437"], heroGear.Tier);
			component.color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
			Outline outline = trText.GetComponent<Outline>();
			// A new Outline is added only when none exists. The settings below are then applied in
			// both cases, so an existing outline ends up with the same look.
			if (outline == null)
			{
				outline = trText.gameObject.AddComponent<Outline>();
				outline.effectColor = new Color32(44, 40, 37, byte.MaxValue);
				outline.effectDistance = new Vector2(1f, -1f);
				outline.useGraphicAlpha = true;
			}
			outline.effectColor = new Color32(44, 40, 37, byte.MaxValue);
			outline.effectDistance = new Vector2(1f, -1f);
			outline.useGraphicAlpha = true;
			trText.gameObject.SetActive(value: true);
		}
	}

	private void OpenItemPopup(Item item)
	{
		// The info popup callback runs first, before the item panel is filled and shown.
		CreateInfoPopupEvent();
		Transform trnfItemInfo = m_trnfRefinery.Find("PopupInfo/ImageItemInfo");
		trnfItemInfo.Find("ItemName").GetComponent<Text>().text = item.Name;
		trnfItemInfo.Find("Item/ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + item.ItemId);
		trnfItemInfo.Find("Item/ImageItem").gameObject.SetActive(value: true);
		trnfItemInfo.Find("Item/ImageBelong").gameObject.SetActive(value: false);
		trnfItemInfo.Find("Item/TextType").GetComponent<Text>().text = item.ItemTypeName;
		int? csRequiredHeroLevel = item.CsRequiredHeroLevel;
		// Level text turns color 8 when the required level is above the character's TotalLevel,
		// otherwise color 1. A missing required level counts as met.
		if (csRequiredHeroLevel.HasValue && csRequiredHeroLevel.GetValueOrDefault() > Config.instance.SelectedPlayCharacter.TotalLevel)
		{
			trnfItemInfo.Find("Item/TextLvl").GetComponent<Text>().color = GetColor32(8);
			trnfItemInfo.Find("Item/TextLvl/Text").GetComponent<Text>().color = GetColor32(8);
		}
		else
		{
			trnfItemInfo.Find("Item/TextLvl").GetComponent<Text>().color = GetColor32(1);
			trnfItemInfo.Find("Item/TextLvl/Text").GetComponent<Text>().color = GetColor32(1);
		}
		trnfItemInfo.Find("Item/TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_187"], item.CsRequiredHeroLevel);
		trnfItemInfo.Find("TextDescription").GetComponent<Text>().text = item.Description;
		// The "#,###,##0" pattern groups digits and always prints at least one, so 1234567 shows
		// as "1,234,567" and 0 shows as "0".
		trnfItemInfo.Find("SellDiv/TextSellPrice/Text").GetComponent<Text>().text = item.SellingPrice.ToString("#,###,##0");
		m_trnfRefinery.Find("PopupInfo").gameObject.SetActive(value: true);
		trnfItemInfo.gameObject.SetActive(value: true);
		// Old listeners are removed first so that reopening the popup does not stack close
		// handlers.
		trnfItemInfo.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
		trnfItemInfo.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(delegate
		{
			// Passes the PopupInfo parent, so CloseItemPopup hides both the root and the item
			// panel.
			CloseItemPopup(trnfItemInfo.parent);
		});
		InsertSoundEvent(trnfItemInfo.Find("ButtonClose"), 1);
	}

	private void CloseItemPopup(Transform trnfItem)
	{
		trnfItem.gameObject.SetActive(value: false);
		trnfItem.Find("ImageItemInfo").gameObject.SetActive(value: false);
	}

	private void ManageEventSending()
	{
		// With no gear selected, pressing enchant does nothing.
		if (m_selectedGear == null)
		{
			return;
		}
		// The first required material that is short stops the flow and opens its get-way for that
		// ItemId.
		for (int i = 0; i < m_enchantResourceList.Count; i++)
		{
			if (m_enchantResourceList[i].IsRequire && !m_enchantResourceList[i].IsEnough)
			{
				CallGetWay(m_enchantResourceList[i].ItemId);
				return;
			}
		}
		// The protection scroll is checked only on the normal enchant view (index 0) and only when
		// the scroll option is on.
		if (m_nDisplayIndex != 1 && m_nDisplayIndex != 2 && m_bUseScroll && m_requireProtectionScroll.IsRequire && !m_requireProtectionScroll.IsEnough)
		{
			CallGetWay(m_requireProtectionScroll.ItemId);
		}
		else if (m_nRequireWealth > m_nOwnWealth + m_nUnownWealth)
		{
			// Not enough wealth uses get-way id 0.
			CallGetWay(0);
		}
		else
		{
			if (m_nAlertCodeList.Count > 0)
			{
				// Only the first alert code decides. Codes 1 to 3 open their alert and stop. Any
				// other first code falls through with m_nAlertCode unchanged, so the Send method
				// logs an error instead of sending.
				if (m_nAlertCodeList[0] == 1)
				{
					OpenAlert(1);
					return;
				}
				if (m_nAlertCodeList[0] == 2)
				{
					OpenAlert(2);
					return;
				}
				if (m_nAlertCodeList[0] == 3)
				{
					OpenAlert(3);
					return;
				}
			}
			else
			{
				// With no alerts pending, m_nAlertCode is cleared, which the Send methods need
				// before they will send.
				m_nAlertCode = 0;
			}
			// When the active inventory toggle is not the one that holds the selected gear, that
			// toggle is switched on so the view follows the gear before sending.
			if (m_nInventoryIndex != CheckContain(m_selectedGear.AccountHeroGearId, false))
			{
				m_trnfRightDisplay.Find("Toggles" + m_nDisplayIndex + "/Toggle" + CheckContain(m_selectedGear.AccountHeroGearId, false)).GetComponent<Toggle>().isOn = true;
			}
			// A display index outside 0 to 2 sends nothing.
			switch (m_nDisplayIndex)
			{
			case 0:
				SendEnchantGear();
				break;
			case 1:
				SendEnchantGearElemental();
				break;
			case 2:
				SendGearRuneEnchant();
				break;
			}
		}
	}

	private void SendGearRuneEnchant()
	{
		if (m_nAlertCode == 0)
		{
			// Stores the battle point from before the request in m_nCurBattlePoint.
			m_nCurBattlePoint = m_selectedGear.BattlePoint;
			SendEnchantRuneEvent(m_selectedGear.AccountHeroGearId, m_selectedRune, m_bUseOwned);
		}
		else
		{
			Debug.Log("EnchantRune Error");
		}
	}

	private void SendEnchantGear()
	{
		if (m_nAlertCode == 0)
		{
			m_nCurBattlePoint = m_selectedGear.BattlePoint;
			// Ultimate gear is enchanted with m_gearMaterial as the material gear. Other gear
			// sends the scroll flag and the assistant item.
			if (m_selectedGear.Gear.IsUltimateGear)
			{
				SendUltimateGearNormalEnchantEvent(m_selectedGear.AccountHeroGearId, m_gearMaterial.AccountHeroGearId, m_nAssistantItemId, m_bUseOwned);
			}
			else
			{
				SendEnchantGearEvent(m_selectedGear.AccountHeroGearId, m_bUseOwned, m_bUseScroll, m_nAssistantItemId);
			}
		}
		else
		{
			Debug.Log("EnchantGear Error");
		}
	}

	private void SendEnchantGearElemental()
	{
		if (m_nAlertCode == 0)
		{
			m_nCurBattlePoint = m_selectedGear.BattlePoint;
			if (m_selectedGear.attrEnchantMaterialItemId != 0)
			{
				SendEnchantGearElementalEvent(m_selectedGear.AccountHeroGearId, m_bUseOwned);
			}
			else
			{
				SendEnchantGearElementalEvent(m_selectedGear.AccountHeroGearId, m_bUseOwned);
			}
		}
		else
		{
			Debug.Log("EnchantGear Elemental Error");
		}
	}

	private void SendChangeGearElemental()
	{
	}

	public void UpdateEnchantGear(int nEnchantLevel, bool bOwned, bool bIsSuccess)
	{
		// The old level is read and the equipped check runs before the new values overwrite
		// m_selectedGear.
		int enchantLevel = m_selectedGear.EnchantLevel;
		bool flag = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find((EquippedHeroGear gear) => gear.HeroGear.AccountHeroGearId == m_selectedGear.AccountHeroGearId) != null;
		m_selectedGear.EnchantLevel = nEnchantLevel;
		m_selectedGear.Owned = bOwned;
		// The player model's equipment material is updated only for equipped gear whose enchant
		// level actually changed.
		if (flag && enchantLevel != nEnchantLevel)
		{
			InGameController.Inst.FindPlayer().GetComponent<SwitchEquipment>().SetEquipmentMaterial(m_selectedGear.EquippedSlotId, m_selectedGear.EnchantLevel);
		}
		UpdateBattlePowerEvent();
		RefreshGear();
		// Gear that can still be enchanted stays selected (m_bIsDirect). Otherwise the selection
		// and its index are cleared before the view is rebuilt.
		if (m_selectedGear.IsEnchantable)
		{
			m_bIsDirect = true;
		}
		else
		{
			m_bIsDirect = false;
			m_selectedGear = null;
			m_nSelectedItemIndex = -1;
		}
		OnChangeLeftToggleValue(m_nDisplayIndex, false);
		// Removes the resource entry whose ItemId matches the assistant item, after the view has
		// been rebuilt.
		m_enchantResourceList.Remove(m_enchantResourceList.Find((EnchantResource a) => a.ItemId == m_nAssistantItemId));
	}

	public void UpdateUltimateGearNormalEnchant(PDAccountHeroGearEx accountHeroGear)
	{
		bool flag = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find((EquippedHeroGear gear) => gear.HeroGear.AccountHeroGearId == m_selectedGear.AccountHeroGearId) != null;
		// The whole gear state is replaced from the server data, then the same keep-or-clear rule
		// as UpdateEnchantGear applies.
		m_selectedGear.UpdateHeroGear(accountHeroGear);
		UpdateBattlePowerEvent();
		RefreshGear();
		if (!m_selectedGear.IsEnchantable)
		{
			m_bIsDirect = false;
			m_selectedGear = null;
			m_nSelectedItemIndex = -1;
		}
		else
		{
			m_bIsDirect = true;
		}
		OnChangeLeftToggleValue(m_nDisplayIndex, false);
		m_enchantResourceList.Remove(m_enchantResourceList.Find((EnchantResource a) => a.ItemId == m_nAssistantItemId));
	}

	public void UpdateGearAttributeEnchant()
	{
		HeroGear heroGear = null;
		// Reads the current attribute enchant level from the inventory entry (slot type 1) that
		// has the same AccountHeroGearId. If there is none, it uses the equipped list.
		InventorySlot inventorySlot = Config.instance.SelectedPlayCharacter.InventoryList.Find((InventorySlot a) => a.SlotItemType == 1 && ((HeroGear)a.SlotItem).AccountHeroGearId == m_selectedGear.AccountHeroGearId);
		if (inventorySlot != null)
		{
			heroGear = (inventorySlot.SlotItem as HeroGear);
		}
		else
		{
			EquippedHeroGear equippedHeroGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find((EquippedHeroGear a) => a.HeroGear.AccountHeroGearId == m_selectedGear.AccountHeroGearId);
			heroGear = equippedHeroGear.HeroGear;
		}
		UpdateBattlePowerEvent();
		RefreshGear();
		// The selection is kept while AttrEnchantLevel is below MaxGearAttrEnchantLevel. At the
		// cap it is cleared.
		if (heroGear.AttrEnchantLevel < heroGear.MaxGearAttrEnchantLevel)
		{
			m_bIsDirect = true;
		}
		else
		{
			m_bIsDirect = false;
			m_selectedGear = null;
			heroGear = null;
			m_nSelectedItemIndex = -1;
		}
		OnChangeLeftToggleValue(m_nDisplayIndex, false);
	}

	public void UpdateGearRuneEnchant()
	{
		HeroGear heroGear = null;
		// Finds the gear's current state in the same way as UpdateGearRuneEnchant's attribute
		// counterpart: inventory first, then equipped.
		InventorySlot inventorySlot = Config.instance.SelectedPlayCharacter.InventoryList.Find((InventorySlot a) => a.SlotItemType == 1 && ((HeroGear)a.SlotItem).AccountHeroGearId == m_selectedGear.AccountHeroGearId);
		if (inventorySlot != null)
		{
			heroGear = (inventorySlot.SlotItem as HeroGear);
		}
		else
		{
			EquippedHeroGear equippedHeroGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find((EquippedHeroGear a) => a.HeroGear.AccountHeroGearId == m_selectedGear.AccountHeroGearId);
			heroGear = equippedHeroGear.HeroGear;
		}
		UpdateBattlePowerEvent();
		RefreshGear();
		bool flag = false;
		List<GearTypeRune> list = new List<GearTypeRune>();
		list.Clear();
		// Each rune valid for the gear type is checked against the enchant setting for this gear
		// and grade. Runes without a setting are skipped.
		list = Config.instance.GearTypeRuneList.FindAll((GearTypeRune a) => a.GearType == heroGear.GearType);
		for (int i = 0; i < list.Count; i++)
		{
			// The loop index is copied so each lambda reads this iteration's value.
			int index = i;
			GearRuneEnchantSetting gearRuneEnchantSetting = Config.instance.GearRuneEnchantSettingList.Find((GearRuneEnchantSetting a) => a.GearId == heroGear.GearId && a.Grade == heroGear.Grade && a.RuneId == list[index].RuneId);
			if (gearRuneEnchantSetting == null)
			{
				continue;
			}
			if (heroGear.HeroGearRuneList.Find((HeroGearRune a) => a.RuneId == list[index].RuneId) != null)
			{
				// An existing rune below MaxValue can still grow. For example, a value of 7 with
				// MaxValue 10 keeps the selection, while a value of 10 does not.
				if (heroGear.HeroGearRuneList.Find((HeroGearRune a) => a.RuneId == list[index].RuneId).Value < gearRuneEnchantSetting.MaxValue)
				{
					flag = true;
					break;
				}
			}
			else if (0f < gearRuneEnchantSetting.MaxValue)
			{
				flag = true;
				break;
			}
		}
		if (flag)
		{
			m_bIsDirect = true;
		}
		else
		{
			// No rune can grow, so the gear, rune choice, item index and runeSelecNum are all
			// reset.
			m_bIsDirect = false;
			m_selectedGear = null;
			m_selectedRune = -1;
			heroGear = null;
			m_nSelectedItemIndex = -1;
			runeSelecNum = 0;
		}
		OnChangeLeftToggleValue(m_nDisplayIndex, false);
	}

	public void UpdateChangeGearElemental(int nElementalId)
	{
		m_selectedGear.ElementalId = nElementalId;
		UpdateBattlePowerEvent();
		RefreshGear();
		m_bIsDirect = true;
		// This reply rebuilds the current inventory toggle rather than the left toggle, and the
		// selection is always kept.
		OnChangeInventoryToggleValue(m_nInventoryIndex);
	}

	public void OnGoUltimateRefinery(int nDv)
	{
		// Uses m_SelectGear, the gear last shown by OpenGearPopup, not m_selectedGear.
		GoUltimateRefinery(nDv, m_SelectGear.AccountHeroGearId);
	}

	public List<GearUltimateNormalEnchantResult> SetGearVariationUltimateNormalEnchant()
	{
		// Gains come from every result row whose MaterialGearId matches the material gear's
		// GearId.
		List<GearUltimateNormalEnchantResult> list = Config.instance.GearUltimateNormalEnchantResultList.FindAll((GearUltimateNormalEnchantResult a) => a.MaterialGearId == m_gearMaterial.GearId);
		List<GearUltimateNormalEnchantResult> gainList = new List<GearUltimateNormalEnchantResult>();
		Item item = Config.instance.ItemList.Find((Item id) => id.ItemId == m_nAssistantItemId);
		if (m_nAssistantItemId != 0 && item != null)
		{
			for (int i = 0; i < list.Count; i++)
			{
				// An assistant item scales each gain by Value1 × 0.0001. For example, Value1 15000
				// turns a gain of 20 into 30.
				gainList.Add(new GearUltimateNormalEnchantResult(list[i].MaterialGearId, list[i].AttrId, list[i].Type, list[i].Value * ((float)item.Value1 * 0.0001f)));
			}
		}
		else
		{
			for (int j = 0; j < list.Count; j++)
			{
				gainList.Add(new GearUltimateNormalEnchantResult(list[j].MaterialGearId, list[j].AttrId, list[j].Type, list[j].Value));
			}
		}
		List<GearUltimateNormalEnchantResult> restoreList = new List<GearUltimateNormalEnchantResult>();
		foreach (GearUltimateNormalEnchantResult item2 in gainList)
		{
			// The option value is saved before it is changed, so the returned list holds the
			// values from before the preview.
			restoreList.Add(new GearUltimateNormalEnchantResult(item2.MaterialGearId, item2.AttrId, item2.Type, m_selectedGear.GetOption((Attribute)item2.AttrId, item2.Type)));
			if (item2.Type == 1)
			{
				GearAttr gearAttr = Config.instance.GearAttrList.Find((GearAttr a) => a.GearId == m_selectedGear.GearId && a.Type == item2.Type && a.AttrId == item2.AttrId);
				// Type 1 options are capped by GearAttr's UltimateNormalEnchantMaxValue. For
				// example, a current value of 40, a gain of 30 and a cap of 60 give 60.
				m_selectedGear.SetOption((Attribute)item2.AttrId, item2.Type, Math.Min(m_selectedGear.GetOption((Attribute)item2.AttrId, item2.Type) + item2.Value, (float)gearAttr.UltimateNormalEnchantMaxValue));
			}
			else
			{
				// Other types take their cap from GearOptionAttr, matched by gear, grade and
				// attribute.
				GearOptionAttr gearOptionAttr = Config.instance.GearOptionAttrList.Find((GearOptionAttr a) => a.GearId == m_selectedGear.GearId && a.Grade == m_selectedGear.Grade && a.AttrId == item2.AttrId);
				m_selectedGear.SetOption((Attribute)item2.AttrId, item2.Type, Math.Min(m_selectedGear.GetOption((Attribute)item2.AttrId, item2.Type) + item2.Value, (float)gearOptionAttr.UltimateNormalEnchantMaxValue));
			}
		}
		return restoreList;
	}

	public void RestoreGearUltimateNormalEnchant(List<GearUltimateNormalEnchantResult> ListRestore)
	{
		// Writes back each saved value from SetGearVariationUltimateNormalEnchant, undoing the
		// preview on m_selectedGear.
		foreach (GearUltimateNormalEnchantResult item in ListRestore)
		{
			m_selectedGear.SetOption((Attribute)item.AttrId, item.Type, item.Value);
		}
	}

	/// <summary>
	/// 장비 정보 팝업 (보조 재료로 고를 장비 미리보기): 이름, 등급 틀, 아이콘, 티어, 전투력, 귀속 표시.
	/// </summary>
	private void OpenGearPopup(HeroGear heroGear, bool bPreview)
	{
		CreateInfoPopupEvent();
		// Stored so that OnGoUltimateRefinery acts on the gear shown here.
		m_SelectGear = heroGear;

		Transform trnfRightDisplay = m_trnfRefinery.Find("PopupInfo/ImageEquipmentInfo");
		trnfRightDisplay.Find("ItemName").GetComponent<Text>().text = heroGear.ItemName;

		Transform trnfSection = trnfRightDisplay.Find("Sections/ItemSection");
		// Frame sprites use the grade padded to two digits, so grade 3 loads "grd_03".
		trnfSection.Find("Item/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + heroGear.Grade.ToString("D2"));
		trnfSection.Find("Item/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + heroGear.GearId);
		trnfSection.Find("Item/ImageEquipment").gameObject.SetActive(true);
		SetTierTextColor(trnfSection.Find("Item/TextCount"), heroGear);
		// The option sprite is loaded only for blessed gear. Its visibility below is set in both
		// cases, so unblessed gear hides it.
		if (GetIsBlessed(heroGear))
			trnfSection.Find("Item/ImageOption").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "opt_" + heroGear.Grade.ToString("D2"));
		trnfSection.Find("Item/ImageOption").gameObject.SetActive(GetIsBlessed(heroGear));
		// The belong marker shows when the gear is Owned.
		trnfSection.Find("Item/ImageBelong").gameObject.SetActive(heroGear.Owned);
		trnfSection.Find("TextBattlePower/Text").GetComponent<Text>().text = heroGear.BattlePoint.ToString();

		// 미리보기에서는 장비에 작용하는 버튼을 숨긴다.
		trnfRightDisplay.Find("Buttons/ButtonApply").gameObject.SetActive(!bPreview);

		// Opens the root and both gear panels. CloseGearPopup hides the same three.
		m_trnfRefinery.Find("PopupInfo").gameObject.SetActive(true);
		m_trnfRefinery.Find("PopupInfo/ImageEquipmentOptions").gameObject.SetActive(true);
		m_trnfRefinery.Find("PopupInfo/ImageEquipmentInfo").gameObject.SetActive(true);

		trnfRightDisplay.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
		// Listeners are replaced so that repeated openings close once. The handler gets the
		// PopupInfo parent, which CloseGearPopup expects.
		trnfRightDisplay.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() => CloseGearPopup(trnfRightDisplay.parent));
		InsertSoundEvent(trnfRightDisplay.Find("ButtonClose"), 1);
	}
}
