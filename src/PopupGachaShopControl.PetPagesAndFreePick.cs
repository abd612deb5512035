/*
 * Builds and refreshes the gacha shop's slot grids and free-pick countdowns. Display0 gets an item
 * grid, Display1 a pet preview list and Display2 paged pet inventory and warehouse grids. Each
 * slot is a bundle prefab parented under a path in _panelBackground, then given sprites and click
 * listeners from Config.instance lists or _character slot lists. Inventory and warehouse pages are
 * built lazily, once each, as tracked by per-page flags. Countdowns subtract the elapsed duration
 * from the configured interval and show hours, minutes and seconds. At zero, the Display methods
 * clear their timer flags and hand off to CheckPickFree or CheckPickPetFree.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

using LitJson;

using TapjoyUnity;

public partial class PopupGachaShopControl : MonoBehaviour
{
    /// <summary>
    /// 뽑기 아이템 표시 슬롯에 표시.
    /// </summary>
	private void CreateDisplay0Items()
	{
		Transform slots = _panelBackground.Find("Displays/Display0/ItemList");

		// Slots are built only while ItemList is empty, so calling this again does not duplicate
		// them.
		if (slots.childCount == 0)
		{
			for (int i = 0; i < Config.instance.PickAvailableProductList.Count; ++i)
			{
				// The loop index is used only as a sort key, so slot k is the product whose SortNo
				// is k + 1 and slots appear in SortNo order whatever the list order.
				PickAvailableProduct slotData = Config.instance.PickAvailableProductList.Find(match => match.SortNo == i + 1);

				GameObject resource = Config.instance.LoadBundleAsset<GameObject>("gui_equipments", "InvenItem");
				Transform slot = UnityEngine.Object.Instantiate(resource.transform) as Transform;
				slot.name = "item" + slotData.ItemId;
				slot.SetParent(slots);

				RectTransform rt = slot.GetComponent<RectTransform>();
				// SetParent(Transform) keeps the world position, so local position and scale are
				// reset afterwards to sit the slot in the grid's layout.
				rt.anchoredPosition3D = Vector3.zero;
				rt.localScale = new Vector3(1f, 1f, 1f);

				ResetSlot(slot, false);

				slot.Find("ImageEquipment").gameObject.SetActive(true);

				// Type 1 is hero gear; every other Type value takes the hero item branch.
				if (slotData.Type == 1)	// hero gear
				{
					DisplayHeroGearImage(slot, slotData.HeroGear, false);

					// Existing listeners on the prefab button are cleared before the gear info and
					// sound handlers are attached.
					slot.GetComponent<Button>().onClick.RemoveAllListeners();
					// slotData is declared inside the loop, so each lambda keeps its own product
					// rather than the last one.
					slot.GetComponent<Button>().onClick.AddListener(() => { OpenGachaHeroGearInfo(slotData.HeroGear); });
					slot.GetComponent<Button>().onClick.AddListener(() => { OnPlaySound("BTN"); });

					Sprite sp = Config.instance.LoadBundleAsset<Sprite> ("gui_equipments", "eqmt_" + slotData.HeroGear.GearId);
					slot.Find("ImageEquipment").GetComponent<Image> ().sprite = sp;

					// The lock overlay appears when the gear reports it cannot be equipped.
					slot.Find("ImageItemLock").gameObject.SetActive(!slotData.HeroGear.GetGearEquipable());
				}
				else	// hero item
				{
					HeroItem heroItem = SetHeroItem(slotData.ItemId, false);
					slot.GetComponent<Button>().onClick.AddListener(() => { OpenGachaHeroItemInfo(heroItem, 0); });
					slot.GetComponent<Button>().onClick.AddListener(() => { OnPlaySound("BTN"); });

					Sprite sp = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + slotData.ItemId);
					slot.Find("ImageEquipment").GetComponent<Image>().sprite = sp;
				}
			}
		}
	}


	/// <summary>
	/// 펫 뽑기 아이템.
	/// </summary>
	private void CreateGachaPetList()
	{
		Transform slots = _panelBackground.Find("Displays/Display1/ItemList");

		GameObject resource = Config.instance.LoadBundleAsset<GameObject>("gui_shop", "GachaPetSlot");

		RectTransform rt = null;
		for (int i = 0; i < Config.instance.PickPetAvailableProductList.Count; ++i)
		{
			// Each available product is matched to its Pet by PetId.
			Pet pet = Config.instance.PetList.Find(match => match.PetId == Config.instance.PickPetAvailableProductList[i].PetId);

			GameObject slot = Instantiate(resource);
			rt = slot.GetComponent<RectTransform>();
			rt.SetParent(slots);
			rt.anchoredPosition3D = Vector3.zero;
			rt.localScale = Vector3.one;

			// The frame sprite is named from PhaseId + 1 in two digits, so PhaseId 2 loads
			// "grd_03".
			slot.transform.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + (pet.PhaseId + 1).ToString("D2"));
			slot.transform.Find("ImagePet").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_pet", "img_pet_" + pet.PetId);
			slot.transform.Find("ImagePet").gameObject.SetActive(true);

			// Clicking creates or reuses the shared pet info popup and fills it for this pet. It
			// then rewires the close button and hides the disassemble and equip buttons, so the
			// popup offers only viewing and closing from this list.
			slot.GetComponent<Button>().onClick.AddListener(() => 
				{
					CreatePopupPetInfo();

					InitPetString(pet);

					Transform baseInfo = _panelPetInfo.Find("BasicOption");
					// The popup is shared between all slots, so the old close handlers are removed
					// first; otherwise each click would stack another handler.
					baseInfo.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
					baseInfo.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() => 
						{ 
							if (_panelPetInfo != null)
							{
								_panelPetInfo.gameObject.SetActive(false);
							}
						}
					);

					baseInfo.Find("Sections/ButtonSection/ButtonDisassemble").gameObject.SetActive(false);
					baseInfo.Find("Sections/ButtonSection/ButtonEquip").gameObject.SetActive(false);
				}
			);
		}
	}

	/// <param name="nPage">1페이지당(탭당) 20 갯수.</param>
	private void CreatePetInventoryPage(int nPage)
	{
		// Each page is built once; later calls for the same page return at once.
		if (_isInitPagesPetInventory[nPage]) return;

		Transform content = _panelBackground.Find("Displays/Display2/ImageInventory/Viewport/Content");
		Transform page = content.Find("Page" + nPage);
		for (int j = 0; j < 20; ++j)
		{
			// Slot numbers run across pages, so page 2, column 5 gives 45 and the name
			// "InvenItem045".
			int slotNum = nPage * 20 + j;
			// inventory is null for an empty slot number, and the click handler then passes null
			// to DisplayHeroPet.
			PetInventorySlot inventory = _character.PetInventorySlotList.Find(match => match.SlotNo == slotNum);

			Transform slot = Instantiate(_prefabPetSlot, page.position, Quaternion.identity).transform;	// 슬롯 생성.
			RectTransform rt = slot.GetComponent<RectTransform>();
			rt.name = "InvenItem" + (slotNum).ToString("000");
			rt.SetParent(page);
			rt.anchoredPosition3D = new Vector3(0, 0, 0);
			// Both offsets are set to the same (0, 1), which pins the rect to its anchors with no
			// stretch.
			rt.offsetMax = new Vector2(0, 1);
			rt.offsetMin = new Vector2(0, 1);
			rt.localScale = new Vector3(1, 1, 1);
			rt.localEulerAngles = new Vector3(0, 0, 0);

			slot.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");

			Button slotButton = slot.GetComponent<Button>();
			slotButton.onClick.RemoveAllListeners();
			slotButton.onClick.AddListener(() => { DisplayHeroPet(inventory, PetInfoType.Inventory); });

			ResetSlot(slot, true);

			if (inventory != null)
			{
				DisplayHeroPetImage(slot, inventory);

				// The Soulbound marker follows the pet's Owned flag.
				slot.Find("Soulbound").gameObject.SetActive(inventory.HeroPet.Owned);

				// A pet that needs a higher hero level than the selected character's TotalLevel is
				// shown locked: a requirement of 30 against level 25 turns on ImageLock.
				if (inventory.HeroPet.Pet.RequiredHeroLevel > Config.instance.SelectedPlayCharacter.TotalLevel)
				{
					slot.Find("ImageLock").gameObject.SetActive(true);
				}
			}
		}

		_isInitPagesPetInventory[nPage] = true;
	}

	/// <param name="nPage">1페이지당(탭당) 20 갯수.</param>
	private void CreatePetWarehousePage(int nPage)
	{
		// Uses the same once-per-page guard as the inventory grid, with its own flag array.
		if (_isInitPagesPetWarehouse[nPage]) return;

		Transform content = _panelBackground.Find("Displays/Display2/ImageWarehouse/Viewport/Content");
		Transform page = content.Find("Page" + nPage);
		for (int j = 0; j < 20; ++j)
		{
			int slotNum = nPage * 20 + j;
			// Slots come from the warehouse list instead of the inventory list, and are numbered
			// in the same way across pages.
			PetInventorySlot inventory = _character.PickPetWarehouseSlotList.Find(match => match.SlotNo == slotNum);

			Transform slot = Instantiate(_prefabPetSlot, page.position, Quaternion.identity).transform;	// 슬롯 생성.
			RectTransform rt = slot.GetComponent<RectTransform>();
			rt.name = "WarehouseItem" + (slotNum).ToString("000");
			rt.SetParent(page);
			rt.anchoredPosition3D = new Vector3(0, 0, 0);
			rt.offsetMax = new Vector2(0, 1);
			rt.offsetMin = new Vector2(0, 1);
			rt.localScale = new Vector3(1, 1, 1);
			rt.localEulerAngles = new Vector3(0, 0, 0);

			slot.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");

			Button slotButton = slot.GetComponent<Button>();
			slotButton.onClick.RemoveAllListeners();
			// With auto-withdraw on, a click sends a withdraw request for this slot number
			// straight away instead of opening the pet info. slotNum is captured per iteration, so
			// each button withdraws its own slot.
			slotButton.onClick.AddListener(() => { if (_isPetWithdrawAuto == true) { SendPickPetWarehouseWithdraw(slotNum); } else { DisplayHeroPet(inventory, PetInfoType.Warehouse); } });

			ResetSlot(slot, true);

			if (inventory != null)
			{
				DisplayHeroPetImage(slot, inventory);

				slot.Find("Soulbound").gameObject.SetActive(inventory.HeroPet.Owned);

				if (inventory.HeroPet.Pet.RequiredHeroLevel > Config.instance.SelectedPlayCharacter.TotalLevel)
				{
					slot.Find("ImageLock").gameObject.SetActive(true);
				}
			}
		}

		_isInitPagesPetWarehouse[nPage] = true;
	}

	private void CreatePopupPetInfo()
	{
		// The popup is instantiated on first use under Canvas2 and kept in _panelPetInfo; later
		// calls only reactivate it.
		if (_panelPetInfo == null)
		{
			_panelPetInfo = UnityEngine.Object.Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_shop", "PopupPetInfo").transform) as Transform;
			_panelPetInfo.name = "PopupPetInfo";
			
			RectTransform rtInfo = _panelPetInfo.GetComponent<RectTransform>();
			rtInfo.SetParent(GameObject.Find("Canvas2").transform);
			rtInfo.anchoredPosition3D = new Vector3(1f, 1f, 1f);
			rtInfo.offsetMax = new Vector2(0f, 0f);
			rtInfo.offsetMin = new Vector2(0f, 0f);
			rtInfo.localScale = new Vector3(1f, 1f, 1f);
			rtInfo.localEulerAngles = new Vector3(0f, 0f, 0f);

		}

		_panelPetInfo.gameObject.SetActive(true);
		// Moving it to the last sibling draws it above the other children of Canvas2.
		_panelPetInfo.SetAsLastSibling();
	}

	private void DisplayFreePickReq()
	{
		int div = _character.CurrentFreeItemPickDuration;
		// With an interval of 3600 seconds and 1000 elapsed, 2600 seconds remain.
		int remainTime = Config.instance.GameConfig.PickFreeInterval - _character.CurrentFreeItemPickDuration;

		int h = 0;
		int m = 0;
		int s = 0;

		// Once time has run out, the timer flag is cleared and control passes to CheckPickFree
		// instead of drawing a countdown.
		if (remainTime <= 0)
		{	
			_isDisplayItemTimer = false;
			CheckPickFree();
		}
		else
		{
			// The seconds are split into hours, minutes and seconds: 3725 gives h = 1 with 125
			// left over, then m = 2 and s = 5, shown as "01", "02", "05".
			h = remainTime / 3600;
			int devH = remainTime % 3600;
			m = devH / 60;
			devH = devH % 60;
			s = devH;

			_panelBackground.Find("Displays/Display0/TextTimer").GetComponent<Text>().text = string.Format(Config.instance.Dic["A21_TXT_050"], h.ToString("00"), m.ToString("00"), s.ToString("00"));
		}
	}

	private void UpdateFreePick()
	{
		// Nothing is updated unless Display0 exists and is active.
		if (_panelBackground.Find("Displays/Display0") == null || 
			!_panelBackground.Find("Displays/Display0").gameObject.activeSelf)
		{
			return;
		}

		int div;
		int remainTime;

		int h = 0;
		int m = 0;
		int s = 0;


		// When the free item pick is ready, the state text shows the free label in green and the
		// item9 NoticeMark is shown. Otherwise it shows a red countdown and hides the mark.
		if (m_textItemFreeState != null)
		{
			div = _character.CurrentFreeItemPickDuration;
			remainTime = Config.instance.GameConfig.PickFreeInterval - _character.CurrentFreeItemPickDuration;

			if (remainTime <= 0)
			{	
				m_textItemFreeState.text = Config.instance.Dic["A21_TXT_079"];	// 무료
				m_textItemFreeState.color = new Color32(116, 229, 33, 255);
				_panelBackground.Find("Displays/Display0/Scroll View/Viewport/Content/item9/ButtonPick/NoticeMark").gameObject.SetActive(true);
			}
			else
			{
				h = remainTime / 3600;
				int devH = remainTime % 3600;
				m = devH / 60;
				devH = devH % 60;
				s = devH;

				m_textItemFreeState.text = string.Format(Config.instance.Dic["A21_TXT_050"], h.ToString("00"), m.ToString("00"), s.ToString("00"));
				m_textItemFreeState.color = new Color32(255, 0, 0, 255);
				_panelBackground.Find("Displays/Display0/Scroll View/Viewport/Content/item9/ButtonPick/NoticeMark").gameObject.SetActive(false);
			}

			// Pop-up (Display0 item detail)
			if (m_trPopupGachaDetail != null &&
				m_nGachaCategoryIndex == 9)
			{
				if (remainTime <= 0)
				{	
					m_trPopupGachaDetail.Find("BackgroundLeft/ImageState/Text").GetComponent<Text>().text = Config.instance.Dic["A21_TXT_079"];	// 무료
					m_trPopupGachaDetail.Find("BackgroundLeft/ImageState/Text").GetComponent<Text>().color = new Color32(116, 229, 33, 255);
				}
				else
				{
					m_trPopupGachaDetail.Find("BackgroundLeft/ImageState/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A21_TXT_050"], h.ToString("00"), m.ToString("00"), s.ToString("00"));
					m_trPopupGachaDetail.Find("BackgroundLeft/ImageState/Text").GetComponent<Text>().color = new Color32(116, 229, 33, 255);
				}
			}
		}


		// The pet block uses the pet interval and duration and drives the item10 NoticeMark, in
		// the same way as the item block.
		if (m_textPetFreeState != null)
		{
			div = _character.CurrentFreePetPickDuration;
			remainTime = Config.instance.GameConfig.PickPetFreeInterval - _character.CurrentFreePetPickDuration;

			if (remainTime <= 0)
			{	
				m_textPetFreeState.text = Config.instance.Dic["A21_TXT_079"];	// 무료
				m_textPetFreeState.color = new Color32(116, 229, 33, 255);
				_panelBackground.Find("Displays/Display0/Scroll View/Viewport/Content/item10/ButtonPick/NoticeMark").gameObject.SetActive(true);
			}
			else
			{
				h = remainTime / 3600;
				int devH = remainTime % 3600;
				m = devH / 60;
				devH = devH % 60;
				s = devH;

				m_textPetFreeState.text = string.Format(Config.instance.Dic["A21_TXT_050"], h.ToString("00"), m.ToString("00"), s.ToString("00"));
				m_textPetFreeState.color = new Color32(255, 0, 0, 255);
				_panelBackground.Find("Displays/Display0/Scroll View/Viewport/Content/item10/ButtonPick/NoticeMark").gameObject.SetActive(false);
			}

			// Pop-up (Display0 pet detail)
			if (m_trPopupGachaDetail != null &&
				m_nGachaCategoryIndex == 10)
			{
				if (remainTime <= 0)
				{	
					m_trPopupGachaDetail.Find("BackgroundLeft/ImageState/Text").GetComponent<Text>().text = Config.instance.Dic["A21_TXT_079"];	// 무료
					m_trPopupGachaDetail.Find("BackgroundLeft/ImageState/Text").GetComponent<Text>().color = new Color32(116, 229, 33, 255);
				}
				else
				{
					m_trPopupGachaDetail.Find("BackgroundLeft/ImageState/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A21_TXT_050"], h.ToString("00"), m.ToString("00"), s.ToString("00"));
					m_trPopupGachaDetail.Find("BackgroundLeft/ImageState/Text").GetComponent<Text>().color = new Color32(116, 229, 33, 255);
				}
			}
		}
	}

	private void DisplayFreePetPickReq()
	{
		int h = 0;
		int m = 0;
		int s = 0;

		// A pet interval of 600 seconds with 650 elapsed gives -50, which counts as free.
		int remainTime = Config.instance.GameConfig.PickPetFreeInterval - _character.CurrentFreePetPickDuration;

		if (remainTime <= 0)
		{
			_isDisplayPetTimer = false;
			CheckPickPetFree();
		}
		else
		{
			h = remainTime / 3600;
			int devH = remainTime % 3600;
			m = devH / 60;
			devH = devH % 60;
			s = devH;

			// The timer text is written only when Display1 exists.
			if (_panelBackground.Find("Displays/Display1") != null)
			{
				_panelBackground.Find("Displays/Display1/TextTimer").GetComponent<Text>().text = string.Format(Config.instance.Dic["A21_TXT_050"], h.ToString("00"), m.ToString("00"), s.ToString("00"));
			}
		}
	}
}
