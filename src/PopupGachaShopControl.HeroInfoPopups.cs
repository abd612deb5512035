/*
 * Runs the gacha shop popup's page switching, draw buttons, item info popups and slot resets. Page
 * handlers tick the matching toggle, record the page and build the page after it. Draw handlers
 * check the diamond balance and free warehouse space, then show FakeBackground and send the
 * request. The shared _isReceive flag lets one request through at a time: a send clears it and
 * blocks later sends until something sets it true again, and _isPick1x records whether the last
 * draw was single or tenfold. The info popups switch between panels under _panelEquipmentInfo and
 * rebind each close and withdraw button to CloseEquipmentInfo and OnPutItemInventory.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class PopupGachaShopControl : MonoBehaviour
{
	/// <summary>
	/// Switching to a new page ticks Toggle{nPage}, stores the page and builds the next page so it
	/// is ready ahead of time. The cap is fixed rather than computed: nPage 2 builds page 3, and
	/// nPage 4 builds nothing. Asking for the current page does nothing.
	/// </summary>
	private void OnInventoryPageChange(int nPage)
	{
		if (_pageItemInventory != nPage)
		{
			_panelBackground.Find(string.Concat("Displays/Display1/ImageRightBg/Pages/Toggle", nPage)).GetComponent<Toggle>().isOn = true;
			_pageItemInventory = nPage;
			if (nPage < 4)
			{
				SetInventoryPage(nPage + 1);
			}
		}
	}

	/// <summary>
	/// The page count is the pet slot count over 20, rounded up. With 45 slots that is ceil(2.25) =
	/// 3 pages, indexed 0 to 2, so nPage 1 builds page 2 and nPage 2 builds nothing.
	/// </summary>
	private void OnPetInventoryPageChange(int nPage)
	{
		if (_pagePetInventory != nPage)
		{
			_panelBackground.Find(string.Concat("Displays/Display2/ImageInventory/Pages/Toggle", nPage)).GetComponent<Toggle>().isOn = true;
			_pagePetInventory = nPage;
			// The float division is needed, since integer division would round down and drop the
			// last partial page.
			int pageCount = Mathf.CeilToInt((float)Config.instance.GameConfig.PetInventorySlotCount / 20f);
			if (nPage < pageCount - 1)
			{
				CreatePetInventoryPage(nPage + 1);
			}
		}
	}

	/// <summary>
	/// Same scheme as the pet inventory, but sized from PickPetWarehouseSlotCount at 20 slots per
	/// page.
	/// </summary>
	private void OnPetWarehousePageChange(int nPage)
	{
		if (_pagePetWarehouse != nPage)
		{
			_panelBackground.Find(string.Concat("Displays/Display2/ImageWarehouse/Pages/Toggle", nPage)).GetComponent<Toggle>().isOn = true;
			_pagePetWarehouse = nPage;
			int pageCount = Mathf.CeilToInt((float)Config.instance.GameConfig.PickPetWarehouseSlotCount / 20f);
			if (nPage < pageCount - 1)
			{
				CreatePetWarehousePage(nPage + 1);
			}
		}
	}

	/// <summary>
	/// A tenfold item draw. Categories 7 and 8 are priced with PickGear10xUnOwnDia and every other
	/// category with Pick10xUnOwnDia. When diamonds are short, the event is tracked, the overlay
	/// and item box close, and the get-way popup opens with a callback that closes the gacha
	/// market.
	/// </summary>
	private void OnPick10xItem()
	{
		if (!_isReceive)
		{
			return;
		}
		if (m_nGachaCategoryIndex == 7 || m_nGachaCategoryIndex == 8)
		{
			if (Config.instance.SelectedPlayCharacter.Dia < Config.instance.GameConfig.PickGear10xUnOwnDia)
			{
				Config.instance.SendTrackEvent("Abandon Shop", null);
				_panelBackground.parent.Find("FakeBackground").gameObject.SetActive(false);
				ClosePopupItemBox();
				_gameUI.OpenGetWayPopup(ShortageItem.Dia, _gameUI.CloseGachaMarketPopup);
				return;
			}
		}
		else if (Config.instance.SelectedPlayCharacter.Dia < Config.instance.GameConfig.Pick10xUnOwnDia)
		{
			Config.instance.SendTrackEvent("Abandon Shop", null);
			_panelBackground.parent.Find("FakeBackground").gameObject.SetActive(false);
			ClosePopupItemBox();
			_gameUI.OpenGetWayPopup(ShortageItem.Dia, _gameUI.CloseGachaMarketPopup);
			return;
		}
		// The warehouse must hold all ten results. With 95 products in 100 slots, 95 + 10 = 105 >
		// 100, so the toast is shown and nothing is sent.
		if (_character.PickProductList.Count + 10 > Config.instance.GameConfig.PickWarehouseSlotCount)
		{
			_gameUI.DisplayToastMessage(Config.instance.Dic["A21_TXT_061"], 0, ToastPosition.Center);
			return;
		}
		// The item box closes before the overlay shows. _isReceive is then cleared so repeated
		// taps cannot send a second request.
		ClosePopupItemBox();
		_panelBackground.parent.Find("FakeBackground").gameObject.SetActive(true);
		_gameUI.SendPickTenProduct(m_nGachaCategoryIndex);
		_isPick1x = false;
		_isReceive = false;
	}

	/// <summary>
	/// Withdraws the selected warehouse slot into the inventory. _isReceive is cleared only for the
	/// moment, and every path past the guard sets it back to true, so this handler never leaves
	/// sends blocked.
	/// </summary>
	private void OnPutItemInventory()
	{
		if (!_isReceive)
		{
			return;
		}
		_isReceive = false;
		// While a move is already pending, the handler returns early and the info popup stays
		// open.
		if (_isMoveItem)
		{
			_isReceive = true;
			return;
		}
		// Only slot type 1 needs a free inventory slot; other types skip the capacity check.
		// Either way, the info popup closes after the toast or the send.
		if (_selectedInventorySlot.SlotItemType == 1 && _character.InventoryList.Count >= _character.InventorySlotCount)
		{
			_isReceive = true;
			_gameUI.DisplayToastMessage(Config.instance.Dic["A21_TXT_009"], 0, ToastPosition.Center);
		}
		else
		{
			_isReceive = true;
			// _isMoveItem is set after sending and stops further withdrawals until it is cleared
			// elsewhere.
			_gameUI.SendPickWarehouseWithdrawItem(_selectedInventorySlot.Count, _selectedInventorySlot.SlotNo);
			_isMoveItem = true;
		}
		CloseEquipmentInfo();
	}

	/// <summary>
	/// Refreshes the exchange list under Display2/DisplayBottom{bottomNum}. Products are filtered
	/// by Division equal to bottomNum + 1, so bottomNum 0 shows division 1.
	/// </summary>
	private void OnRefreshDisplay1Items(int bottomNum)
	{
		Transform content = _panelBackground.Find(string.Concat("Displays/Display2/DisplayBottom", bottomNum, "/Scroll View/Viewport/Content"));
		List<PickPointExchangeProduct> list = Config.instance.PickPointExchangeProductList.FindAll((PickPointExchangeProduct a) => a.Division == bottomNum + 1);
		// The i-th filtered product is paired with the i-th child slot but found by its
		// "item{ProductId}" name. This needs the list to hold at least as many entries as the
		// content has children.
		for (int i = 0; i < content.childCount; i++)
		{
			// When points are short, the lock image is shown and the button disabled. Otherwise
			// the lock image is hidden and the button enabled.
			if (list[i].PickPoint > _character.PickPoint)
			{
				content.Find(string.Concat("item", list[i].ProductId, "/ButtonGetItem/Image")).gameObject.SetActive(true);
				content.Find(string.Concat("item", list[i].ProductId, "/ButtonGetItem")).GetComponent<Button>().interactable = false;
			}
			else
			{
				content.Find(string.Concat("item", list[i].ProductId, "/ButtonGetItem/Image")).gameObject.SetActive(false);
				content.Find(string.Concat("item", list[i].ProductId, "/ButtonGetItem")).GetComponent<Button>().interactable = true;
			}
			// The label shows exchanges left. A limit of 5 with 2 used formats the count as 3.
			content.Find(string.Concat("item", list[i].ProductId, "/ButtonGetItem/ImagePossibleCnt/Text")).GetComponent<Text>().text = string.Format(Config.instance.Dic["A21_TXT_055"], list[i].LimitCount - list[i].ExchangedCount);
		}
	}

	/// <summary>
	/// Same scheme for the item warehouse: with 100 warehouse slots, ceil(100 / 20) = 5 pages, so
	/// nPage 3 builds page 4 and nPage 4 builds none.
	/// </summary>
	private void OnWarehousePageChange(int nPage)
	{
		if (_pageItemWarehouse != nPage)
		{
			_panelBackground.Find(string.Concat("Displays/Display1/ImageLeftBg/Pages/Toggle", nPage)).GetComponent<Toggle>().isOn = true;
			_pageItemWarehouse = nPage;
			int pageCount = (int)Mathf.Ceil((float)Config.instance.GameConfig.PickWarehouseSlotCount / 20f);
			if (nPage < pageCount - 1)
			{
				SetWarehousePage(nPage + 1);
			}
		}
	}

	/// <summary>
	/// Opens the info popup for gear held in a slot. isInven is true for inventory slots, and false
	/// for warehouse slots, which show a withdraw button. Identified gear goes to the full
	/// equipment panels through DisplayHeroGear. Unidentified gear gets the simpler undefined-item
	/// panel filled in here.
	/// </summary>
	private void OpenInventoryHeroGearInfo(InventorySlot inven, bool isInven)
	{
		DisplayPopupEquipmentInfo();
		HeroGear slotItem = inven.SlotItem as HeroGear;
		Transform imageEquipmentOptions = this._panelEquipmentInfo.Find("EquipmentInfo/ImageEquipmentOptions");
		Transform imageEquipmentInfo = this._panelEquipmentInfo.Find("EquipmentInfo/ImageEquipmentInfo");
		Transform imageItemInfo = this._panelEquipmentInfo.Find("EquipmentInfo/ImageItemInfo");
		Transform imageQuestItemInfo = this._panelEquipmentInfo.Find("EquipmentInfo/ImageQuestItemInfo");
		Transform imageUndefinedItem = this._panelEquipmentInfo.Find("EquipmentInfo/ImageUndefinedItem");
		// The gear strings are reset before either branch fills the panels.
		InitGearString();
		if (slotItem.Identified)
		{
			imageEquipmentOptions.gameObject.SetActive(true);
			imageEquipmentInfo.gameObject.SetActive(true);
			imageItemInfo.gameObject.SetActive(false);
			imageQuestItemInfo.gameObject.SetActive(false);
			imageUndefinedItem.gameObject.SetActive(false);
			// The withdraw button is shown only when the gear sits in the warehouse, because it
			// moves gear into the inventory.
			if (!isInven)
			{
				imageEquipmentInfo.Find("Buttons/ButtonOut").gameObject.SetActive(true);
			}
			else
			{
				imageEquipmentInfo.Find("Buttons/ButtonOut").gameObject.SetActive(false);
			}
			Button buttonClose = imageEquipmentInfo.Find("ButtonClose").GetComponent<Button>();
			// Listeners are removed before one is added, so opening the popup again does not stack
			// a handler each time.
			buttonClose.onClick.RemoveAllListeners();
			buttonClose.onClick.AddListener(new UnityAction(this.CloseEquipmentInfo));
			Button buttonOut = imageEquipmentInfo.Find("Buttons/ButtonOut").GetComponent<Button>();
			buttonOut.onClick.RemoveAllListeners();
			buttonOut.onClick.AddListener(new UnityAction(this.OnPutItemInventory));
			this.DisplayHeroGear(slotItem, true);
		}
		else
		{
			Transform undefinedItem = this._panelEquipmentInfo.Find("EquipmentInfo/ImageUndefinedItem");
			undefinedItem.gameObject.SetActive(true);
			imageEquipmentOptions.gameObject.SetActive(false);
			imageEquipmentInfo.gameObject.SetActive(false);
			imageItemInfo.gameObject.SetActive(false);
			imageQuestItemInfo.gameObject.SetActive(false);
			// The unidentified card shows the item name in the A03_TXT_273 format, the gear sprite
			// named "eqmt_{GearId}", and the grd_01 frame.
			undefinedItem.Find("ItemName").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_273"], slotItem.ItemName);
			Transform item = undefinedItem.Find("Item");
			item.Find("ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", string.Concat("eqmt_", slotItem.GearId));
			if (slotItem.Owned)
			{
				item.Find("ImageBelong").gameObject.SetActive(true);
			}
			else
			{
				item.Find("ImageBelong").gameObject.SetActive(false);
			}
			item.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
			// If no config gear matches GearId, the tier text keeps whatever an earlier popup
			// wrote. Ultimate gear shows its grade name instead of a tier number.
			Gear gear = Config.instance.GearList.Find((Gear id) => id.GearId == slotItem.GearId);
			if (gear != null)
			{
				if (!gear.IsUltimateGear)
				{
					item.Find("TextTier").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_183"], slotItem.Tier);
				}
				else
				{
					item.Find("TextTier").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_447"], slotItem.GradeName);
				}
			}
			// Gear types below 200 show the hand and weapon labels, chosen by TwoHand. Higher
			// types hide all three.
			if (slotItem.GearType < 200)
			{
				item.Find("TextHand").gameObject.SetActive(true);
				item.Find("Image").gameObject.SetActive(true);
				item.Find("TextWeapon").gameObject.SetActive(true);
				if (slotItem.TwoHand)
				{
					item.Find("TextHand").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_206"];
				}
				else
				{
					item.Find("TextHand").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_205"];
				}
				item.Find("TextWeapon").GetComponent<Text>().text = slotItem.GearTypeName;
			}
			else
			{
				item.Find("TextHand").gameObject.SetActive(false);
				item.Find("Image").gameObject.SetActive(false);
				item.Find("TextWeapon").gameObject.SetActive(false);
			}
			Transform closeButton = undefinedItem.Find("ButtonClose");
			closeButton.GetComponent<Button>().onClick.RemoveAllListeners();
			closeButton.GetComponent<Button>().onClick.AddListener(new UnityAction(this.CloseEquipmentInfo));
		}
	}

	/// <summary>
	/// Opens the info popup for a non-gear item in a slot. Item type 14 uses the quest item panel
	/// and every other type uses the general item panel. Both close buttons are rebound whichever
	/// panel is shown.
	/// </summary>
	private void OpenInventoryHeroItemInfo(InventorySlot inven, bool isInven)
	{
		Transform itemCloseButton;
		Transform questCloseButton;
		Transform buttonOut;
		DisplayPopupEquipmentInfo();
		HeroItem slotItem = inven.SlotItem as HeroItem;
		Transform imageEquipmentOptions = this._panelEquipmentInfo.Find("EquipmentInfo/ImageEquipmentOptions");
		Transform imageEquipmentInfo = this._panelEquipmentInfo.Find("EquipmentInfo/ImageEquipmentInfo");
		Transform imageItemInfo = this._panelEquipmentInfo.Find("EquipmentInfo/ImageItemInfo");
		Transform imageQuestItemInfo = this._panelEquipmentInfo.Find("EquipmentInfo/ImageQuestItemInfo");
		Transform imageUndefinedItem = this._panelEquipmentInfo.Find("EquipmentInfo/ImageUndefinedItem");
		if (slotItem.Item.ItemType == 14)
		{
			imageEquipmentOptions.gameObject.SetActive(false);
			imageEquipmentInfo.gameObject.SetActive(false);
			imageItemInfo.gameObject.SetActive(false);
			imageQuestItemInfo.gameObject.SetActive(true);
			imageUndefinedItem.gameObject.SetActive(false);
			this.DisplayQuestHeroItemInfo(slotItem, inven.Count, slotItem.Owned);
		}
		else
		{
			imageEquipmentOptions.gameObject.SetActive(false);
			imageEquipmentInfo.gameObject.SetActive(false);
			imageItemInfo.gameObject.SetActive(true);
			imageQuestItemInfo.gameObject.SetActive(false);
			imageUndefinedItem.gameObject.SetActive(false);
			// The deposit button is always hidden here, and the withdraw button shows only for
			// warehouse slots (isInven false).
			imageItemInfo.Find("Buttons/ButtonIn").gameObject.SetActive(false);
			if (!isInven)
			{
				imageItemInfo.Find("Buttons/ButtonOut").gameObject.SetActive(true);
			}
			else
			{
				imageItemInfo.Find("Buttons/ButtonOut").gameObject.SetActive(false);
			}
			this.DisplayHeroItem(slotItem, inven.Count, slotItem.Owned);
		}
		// The count line and the 662 height are applied to the item panel even when the quest
		// panel is the one shown.
		imageItemInfo.Find("SellDiv/TextCount").gameObject.SetActive(false);
		imageItemInfo.GetComponent<LayoutElement>().preferredHeight = 662f;
		itemCloseButton = imageItemInfo.Find("ButtonClose");
		questCloseButton = imageQuestItemInfo.Find("ButtonClose");
		itemCloseButton.GetComponent<Button>().onClick.RemoveAllListeners();
		questCloseButton.GetComponent<Button>().onClick.RemoveAllListeners();
		itemCloseButton.GetComponent<Button>().onClick.AddListener(new UnityAction(this.CloseEquipmentInfo));
		questCloseButton.GetComponent<Button>().onClick.AddListener(new UnityAction(this.CloseEquipmentInfo));
		buttonOut = imageItemInfo.Find("Buttons/ButtonOut");
		buttonOut.GetComponent<Button>().onClick.RemoveAllListeners();
		buttonOut.GetComponent<Button>().onClick.AddListener(new UnityAction(this.OnPutItemInventory));
	}

	/// <summary>
	/// Shows gear from a gacha result. Unlike the slot version, the identified branch hides both
	/// the deposit and withdraw buttons, since the gear sits in no slot yet. Unidentified gear gets
	/// the same undefined card, built from heroGear.
	/// </summary>
	private void OpenGachaHeroGearInfo(HeroGear heroGear)
	{
		Transform buttonIn;
		Transform buttonOut;
		Transform closeButton;
		Transform outButton;
		Transform undefinedButton;
		DisplayPopupEquipmentInfo();
		Transform imageEquipmentOptions = this._panelEquipmentInfo.Find("EquipmentInfo/ImageEquipmentOptions");
		Transform imageEquipmentInfo = this._panelEquipmentInfo.Find("EquipmentInfo/ImageEquipmentInfo");
		Transform imageItemInfo = this._panelEquipmentInfo.Find("EquipmentInfo/ImageItemInfo");
		Transform imageQuestItemInfo = this._panelEquipmentInfo.Find("EquipmentInfo/ImageQuestItemInfo");
		Transform imageUndefinedItem = this._panelEquipmentInfo.Find("EquipmentInfo/ImageUndefinedItem");
		this.InitGearString();
		if (heroGear.Identified)
		{
			imageEquipmentOptions.gameObject.SetActive(true);
			imageEquipmentInfo.gameObject.SetActive(true);
			imageItemInfo.gameObject.SetActive(false);
			imageQuestItemInfo.gameObject.SetActive(false);
			imageUndefinedItem.gameObject.SetActive(false);
			// The withdraw button is hidden, but its listener is still rebound below.
			buttonIn = imageEquipmentInfo.Find("Buttons/ButtonIn");
			buttonOut = imageEquipmentInfo.Find("Buttons/ButtonOut");
			buttonIn.gameObject.SetActive(false);
			buttonOut.gameObject.SetActive(false);
			closeButton = imageEquipmentInfo.Find("ButtonClose");
			closeButton.GetComponent<Button>().onClick.RemoveAllListeners();
			closeButton.GetComponent<Button>().onClick.AddListener(new UnityAction(this.CloseEquipmentInfo));
			outButton = imageEquipmentInfo.Find("Buttons/ButtonOut");
			outButton.GetComponent<Button>().onClick.RemoveAllListeners();
			outButton.GetComponent<Button>().onClick.AddListener(new UnityAction(this.OnPutItemInventory));
			this.DisplayHeroGear(heroGear, true);
		}
		else
		{
			Transform undefinedItem = this._panelEquipmentInfo.Find("EquipmentInfo/ImageUndefinedItem");
			undefinedItem.gameObject.SetActive(true);
			imageEquipmentOptions.gameObject.SetActive(false);
			imageEquipmentInfo.gameObject.SetActive(false);
			imageItemInfo.gameObject.SetActive(false);
			imageQuestItemInfo.gameObject.SetActive(false);
			undefinedItem.Find("ItemName").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_273"], heroGear.ItemName);
			Transform item = undefinedItem.Find("Item");
			item.Find("ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", string.Concat("eqmt_", heroGear.GearId));
			if (heroGear.Owned)
			{
				item.Find("ImageBelong").gameObject.SetActive(true);
			}
			else
			{
				item.Find("ImageBelong").gameObject.SetActive(false);
			}
			item.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
			Gear gear = Config.instance.GearList.Find((Gear id) => id.GearId == heroGear.GearId);
			if (gear != null)
			{
				if (!gear.IsUltimateGear)
				{
					item.Find("TextTier").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_183"], heroGear.Tier);
				}
				else
				{
					item.Find("TextTier").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_447"], heroGear.GradeName);
				}
			}
			if (heroGear.GearType < 200)
			{
				item.Find("TextHand").gameObject.SetActive(true);
				item.Find("Image").gameObject.SetActive(true);
				item.Find("TextWeapon").gameObject.SetActive(true);
				if (heroGear.TwoHand)
				{
					item.Find("TextHand").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_206"];
				}
				else
				{
					item.Find("TextHand").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_205"];
				}
				item.Find("TextWeapon").GetComponent<Text>().text = heroGear.GearTypeName;
			}
			else
			{
				item.Find("TextHand").gameObject.SetActive(false);
				item.Find("Image").gameObject.SetActive(false);
				item.Find("TextWeapon").gameObject.SetActive(false);
			}
			// The local is reused: first for the undefined panel's close button, then for its
			// withdraw button.
			undefinedButton = undefinedItem.Find("ButtonClose");
			undefinedButton.GetComponent<Button>().onClick.RemoveAllListeners();
			undefinedButton.GetComponent<Button>().onClick.AddListener(new UnityAction(this.CloseEquipmentInfo));
			undefinedButton = undefinedItem.Find("Buttons/ButtonOut");
			undefinedButton.GetComponent<Button>().onClick.RemoveAllListeners();
			undefinedButton.GetComponent<Button>().onClick.AddListener(new UnityAction(this.OnPutItemInventory));
		}
	}

	/// <summary>
	/// Shows an item from a gacha result, with nCount as the number received. Item type 14 uses the
	/// quest panel and all others use the item panel, with both the deposit and withdraw buttons
	/// hidden.
	/// </summary>
	private void OpenGachaHeroItemInfo(HeroItem item, int nCount)
	{
		Transform buttonIn;
		Transform buttonOut;
		DisplayPopupEquipmentInfo();
		HeroItem heroItem = item;
		Transform imageEquipmentOptions = this._panelEquipmentInfo.Find("EquipmentInfo/ImageEquipmentOptions");
		Transform imageEquipmentInfo = this._panelEquipmentInfo.Find("EquipmentInfo/ImageEquipmentInfo");
		Transform imageItemInfo = this._panelEquipmentInfo.Find("EquipmentInfo/ImageItemInfo");
		Transform imageQuestItemInfo = this._panelEquipmentInfo.Find("EquipmentInfo/ImageQuestItemInfo");
		Transform imageUndefinedItem = this._panelEquipmentInfo.Find("EquipmentInfo/ImageUndefinedItem");
		if (heroItem.Item.ItemType == 14)
		{
			imageEquipmentOptions.gameObject.SetActive(false);
			imageEquipmentInfo.gameObject.SetActive(false);
			imageItemInfo.gameObject.SetActive(false);
			imageQuestItemInfo.gameObject.SetActive(true);
			imageUndefinedItem.gameObject.SetActive(false);
			this.DisplayQuestHeroItemInfo(heroItem, nCount, heroItem.Owned);
		}
		else
		{
			imageEquipmentOptions.gameObject.SetActive(false);
			imageEquipmentInfo.gameObject.SetActive(false);
			imageItemInfo.gameObject.SetActive(true);
			imageQuestItemInfo.gameObject.SetActive(false);
			imageUndefinedItem.gameObject.SetActive(false);
			buttonIn = imageItemInfo.Find("Buttons/ButtonIn");
			buttonOut = imageItemInfo.Find("Buttons/ButtonOut");
			buttonIn.gameObject.SetActive(false);
			buttonOut.gameObject.SetActive(false);
			this.DisplayHeroItem(heroItem, nCount, heroItem.Owned);
		}
		// A count above 1 shows the count line and makes the panel taller to fit it: nCount 3
		// gives 720, while 0 or 1 gives 662 with the count line hidden.
		if (nCount <= 1)
		{
			imageItemInfo.Find("SellDiv/TextCount").gameObject.SetActive(false);
			imageItemInfo.GetComponent<LayoutElement>().preferredHeight = 662f;
		}
		else
		{
			imageItemInfo.Find("SellDiv/TextCount").gameObject.SetActive(true);
			imageItemInfo.GetComponent<LayoutElement>().preferredHeight = 720f;
		}
		Button buttonClose = imageItemInfo.Find("ButtonClose").GetComponent<Button>();
		Button questButtonClose = imageQuestItemInfo.Find("ButtonClose").GetComponent<Button>();
		buttonClose.onClick.RemoveAllListeners();
		questButtonClose.onClick.RemoveAllListeners();
		buttonClose.onClick.AddListener(new UnityAction(this.CloseEquipmentInfo));
		questButtonClose.onClick.AddListener(new UnityAction(this.CloseEquipmentInfo));
		Button button = imageItemInfo.Find("Buttons/ButtonOut").GetComponent<Button>();
		button.onClick.RemoveAllListeners();
		button.onClick.AddListener(new UnityAction(this.OnPutItemInventory));
	}

	/// <summary>
	/// The event data is ignored; the parameter only gives this method the shape of an
	/// event-trigger callback. It plays the "BTN" sound key through OnPlaySound.
	/// </summary>
	private void PlayButtonSound(BaseEventData data)
	{
		this.OnPlaySound.Invoke("BTN");
	}

	/// <summary>
	/// Same as the button sound but plays the "CHK" key for toggles.
	/// </summary>
	private void PlayToggleSound(BaseEventData data)
	{
		this.OnPlaySound.Invoke("CHK");
	}

	/// <summary>
	/// Clears a slot's overlays before it is reused. Pet slots hide five children and return
	/// without touching any frame. Item slots hide their markers and counts and reset the frame
	/// sprite to grd_01.
	/// </summary>
	private void ResetSlot(Transform trnfSlot, bool isPet = false)
	{
		if (isPet)
		{
			trnfSlot.Find("ImageDim").gameObject.SetActive(false);
			trnfSlot.Find("ImageLock").gameObject.SetActive(false);
			trnfSlot.Find("ImagePet").gameObject.SetActive(false);
			trnfSlot.Find("Soulbound").gameObject.SetActive(false);
			trnfSlot.Find("TextLevel").gameObject.SetActive(false);
			return;
		}
		trnfSlot.Find("ImageOption").gameObject.SetActive(false);
		trnfSlot.Find("ImageEquipment").gameObject.SetActive(false);
		trnfSlot.Find("ImageBelong").gameObject.SetActive(false);
		trnfSlot.Find("UpDown").gameObject.SetActive(false);
		trnfSlot.Find("ImageItemLock").gameObject.SetActive(false);
		trnfSlot.Find("TextCount").gameObject.SetActive(false);
		trnfSlot.Find("ImageItemDis").gameObject.SetActive(false);
		// The inner Image is hidden as well as its parent, so it stays off when ImageItemDis is
		// shown again.
		trnfSlot.Find("ImageItemDis/Image").gameObject.SetActive(false);
		trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
	}

	/// <summary>
	/// Asks for the pet inventory to be sorted. _isReceive is cleared before
	/// OnSendArrangePetInventory fires, so further sends wait until the flag is restored.
	/// </summary>
	private void SendArrangePetInventory()
	{
		if (!_isReceive)
		{
			return;
		}
		_isReceive = false;
		this.OnSendArrangePetInventory.Invoke();
	}

	/// <summary>
	/// Same guard-then-invoke pattern for sorting the pet warehouse.
	/// </summary>
	private void SendArrangePickPetWarehouse()
	{
		if (!_isReceive)
		{
			return;
		}
		_isReceive = false;
		this.OnSendArrangePickPetWarehouse.Invoke();
	}

	/// <summary>
	/// A single costume draw. When diamonds are short, the get-way popup opens only in Region or
	/// Town; anywhere else a toast is shown instead.
	/// </summary>
	private void OnPick1xCostume()
	{
		if (!_isReceive)
		{
			return;
		}
		if (Config.instance.SelectedPlayCharacter.Dia < Config.instance.GameConfig.PickCostume1xUnOwnDia)
		{
			_panelBackground.parent.Find("FakeBackground").gameObject.SetActive(false);
			ClosePopupItemBox();
			Config.instance.SendTrackEvent("Abandon Shop", null);
			if (InGameController.Inst.Location == PlayerLocation.Region || InGameController.Inst.Location == PlayerLocation.Town)
			{
				_gameUI.OpenGetWayPopup(ShortageItem.Dia, _gameUI.CloseGachaMarketPopup);
				return;
			}
			else
			{
				_gameUI.DisplayToastMessage(Config.instance.Dic["A28_TXT_139"], 0, ToastPosition.Center);
				return;
			}
		}
		// At least one free warehouse slot is needed: 100 slots holding 100 products leaves 0, so
		// the draw is refused.
		if (Config.instance.GameConfig.PickWarehouseSlotCount - _character.PickProductList.Count < 1)
		{
			_gameUI.DisplayToastMessage(Config.instance.Dic["A21_TXT_061"], 0, ToastPosition.Center);
			return;
		}
		ClosePopupItemBox();
		_panelBackground.parent.Find("FakeBackground").gameObject.SetActive(true);
		_gameUI.SendPickCostume();
		_isPick1x = true;
		_isReceive = false;
	}

	/// <summary>
	/// A tenfold costume draw, with the same diamond handling as the single draw but priced with
	/// PickCostume10xUnOwnDia.
	/// </summary>
	private void OnPick10xCostume()
	{
		if (!_isReceive)
		{
			return;
		}
		if (Config.instance.SelectedPlayCharacter.Dia < Config.instance.GameConfig.PickCostume10xUnOwnDia)
		{
			_panelBackground.parent.Find("FakeBackground").gameObject.SetActive(false);
			ClosePopupItemBox();
			Config.instance.SendTrackEvent("Abandon Shop", null);
			if (InGameController.Inst.Location == PlayerLocation.Region || InGameController.Inst.Location == PlayerLocation.Town)
			{
				_gameUI.OpenGetWayPopup(ShortageItem.Dia, _gameUI.CloseGachaMarketPopup);
				return;
			}
			else
			{
				_gameUI.DisplayToastMessage(Config.instance.Dic["A28_TXT_139"], 0, ToastPosition.Center);
				return;
			}
		}
		// Ten free slots are needed: 100 slots holding 92 products leaves 8, which is under 10, so
		// the draw is refused.
		if (Config.instance.GameConfig.PickWarehouseSlotCount - _character.PickProductList.Count < 10)
		{
			_gameUI.DisplayToastMessage(Config.instance.Dic["A21_TXT_061"], 0, ToastPosition.Center);
			return;
		}
		ClosePopupItemBox();
		_panelBackground.parent.Find("FakeBackground").gameObject.SetActive(true);
		_gameUI.SendPickTenCostume();
		_isPick1x = false;
		_isReceive = false;
	}

	/// <summary>
	/// A single pet draw priced with PickPet1xUnOwnDia. It is refused when the pet warehouse list
	/// already fills PickPetWarehouseSlotCount. CheckPickPetFree runs after the item box closes and
	/// before the overlay shows.
	/// </summary>
	private void SendPickPet()
	{
		if (!_isReceive)
		{
			return;
		}
		if (Config.instance.SelectedPlayCharacter.Dia < Config.instance.GameConfig.PickPet1xUnOwnDia)
		{
			_panelBackground.parent.Find("FakeBackground").gameObject.SetActive(false);
			ClosePopupItemBox();
			Config.instance.SendTrackEvent("Abandon Shop", null);
			_gameUI.OpenGetWayPopup(ShortageItem.Dia, _gameUI.CloseGachaMarketPopup);
			return;
		}
		if (_character.PickPetWarehouseSlotList.Count >= Config.instance.GameConfig.PickPetWarehouseSlotCount)
		{
			_gameUI.DisplayToastMessage(Config.instance.Dic["A21_TXT_061"], 0, ToastPosition.Center);
			return;
		}
		ClosePopupItemBox();
		CheckPickPetFree();
		_panelBackground.parent.Find("FakeBackground").gameObject.SetActive(true);
		_isPick1x = true;
		_isReceive = false;
		// The request fires last, after the flags are set, passing a count of 1 and the current
		// gacha category.
		this.OnSendPickPet.Invoke(1, this.m_nGachaCategoryIndex);
	}
}
