/*
 * Builds and refreshes the slot grids and the ten-card result box of the gacha shop popup. Item
 * inventory and warehouse pages are instantiated lazily, 20 slots per page, the first time each
 * page is requested. Pet inventory and pet warehouse slots are instead refreshed in place on
 * children that already exist. A slot number maps to its page by integer division by 20 and to its
 * GameObject by a name with a three-digit, zero-padded number, so the name lookups in
 * CheckFreeExtendSlot and the pet refresh methods depend on the names given when pages are built.
 * The two repeat methods lay out the cards after a ten-pull, wire each card to a flip coroutine
 * and rebind the buy buttons for another pull.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using ClientCommon;

public partial class PopupGachaShopControl : MonoBehaviour {
		/// <summary>
		/// Requests withdrawal of one pet from the pick warehouse. _isReceive gates the request so
		/// only one is outstanding: a click while it is false returns at once. A slot number with
		/// no matching entry in PickPetWarehouseSlotList sends nothing and leaves the flag
		/// untouched.
		/// </summary>
		private void SendPickPetWarehouseWithdraw(int slotNum) {
			if (_isReceive == false)
				return;

			PetInventorySlot item = Config.instance.SelectedPlayCharacter.PickPetWarehouseSlotList.Find(match => match.SlotNo == slotNum);
			if (item == null)
				return;

			// The flag is cleared before the event is invoked, so a second withdraw attempt made
			// during or after the handler returns early until something sets the flag back to
			// true.
			_isReceive = false;
			OnSendPickPetWarehouseWithdraw.Invoke(slotNum);
			CloseEquipmentInfo();
		}


		/// <summary>
		/// Builds inventory page nPage once. _isInitPagesItemInventory records which pages already
		/// exist, so a repeat call for the same page does nothing and keeps the slots built
		/// earlier. nPage must be a valid index into that array, and a child named "Grid" plus
		/// nPage must exist under the list.
		/// </summary>
		private void SetInventoryPage(int nPage) {
            if (_isInitPagesItemInventory[nPage] == false) {
                Transform invenParent = _panelBackground.Find("Displays/Display1/ImageRightBg/ImageInventory/List");
                Transform gridParent = invenParent.Find("Grid" + nPage);
                for (int itemIndex = 0; itemIndex < 20; itemIndex++) {
                    // Page n holds slots n*20 through n*20+19, so page 2 holds slots 40 to 59.
                    int nSlotNo = nPage * 20 + itemIndex;
                    Transform item = Instantiate(_prefabInventorySlot, gridParent.position, Quaternion.identity).transform;
                    {
                        RectTransform rt = item.GetComponent<RectTransform>();
						// The name encodes the slot number in three digits, so slot 7 becomes
						// InvenItem007. CheckFreeExtendSlot finds the slot to mark by this same
						// pattern.
						rt.name = "InvenItem" + nSlotNo.ToString("000");
                        // Once the slot is parented to the grid, its local position, offsets,
                        // scale and rotation are reset so that every slot starts from the same
                        // local layout.
                        rt.SetParent(gridParent);
                        rt.anchoredPosition3D = new Vector3(0f, 0f, 0f);
                        rt.offsetMax = new Vector2(0f, 1f);
                        rt.offsetMin = new Vector2(0f, 1f);
                        rt.localScale = new Vector3(1f, 1f, 1f);
                        rt.localEulerAngles = new Vector3(0f, 0f, 0f);
                    }
    				// Runtime listeners are cleared before the click handler is added. The true
    				// argument marks the inventory side, and the warehouse builder passes false.
    				item.GetComponent<Button>().onClick.RemoveAllListeners();
                    item.GetComponent<Button>().onClick.AddListener(delegate () {
	                    ClickInventorySlot(true);
                    });

                    // Slots at or beyond the unlocked count show an icon and are never matched
                    // against inventory contents. The slot equal to the count shows the add
                    // button, and later slots show a lock. With 45 unlocked slots, slot 45 shows
                    // btn_add and slots 46 to 59 show ico_lock.
                    if (nSlotNo >= _character.InventorySlotCount) {
						if (nSlotNo == _character.InventorySlotCount) {
							item.Find("ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "btn_add");
						} else {
							item.Find("ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "ico_lock");
						}
						item.Find("ImageEquipment").GetComponent<Image>().SetNativeSize();
						item.Find("ImageEquipment").gameObject.SetActive(true);
						continue;
					}

					// An unlocked slot with no matching entry stays as the blank prefab. So does
					// an entry whose type is neither Equipment nor Item.
					InventorySlot slot = _character.InventoryList.Find(a => a.SlotNo == nSlotNo);
                    if (slot == null)
						continue;

					if (slot.SlotItemType == (int)SlotItemType.Equipment) {
						DisplayInventoryHeroGear(item, slot);
					} else if (slot.SlotItemType == (int)SlotItemType.Item) {
						DisplayInventoryHeroItem(item, slot);
					}
    			}
                // The page is marked as built only after all 20 slots have been created.
                _isInitPagesItemInventory[nPage] = true;
            }
		}


		/// <summary>
		/// Mirrors SetInventoryPage for the warehouse, reading PickProductList, building into the
		/// left panel and naming slots "WarehouseItem". There is no locked range here, so each of
		/// the 20 slots on a page is looked up against the list.
		/// </summary>
		private void SetWarehousePage(int nPage)
        {
			if (_isInitPagesItemWarehouse[nPage] == false)
			{
			    Transform invenParent = _panelBackground.Find("Displays/Display1/ImageLeftBg/ImageWarehouse/List");
			    Transform gridParent = invenParent.Find("Grid" + nPage);
			    for (int itemIndex = 0; itemIndex < 20; itemIndex++)
			    {
					int nSlotNo = nPage * 20 + itemIndex;
					Transform item = Instantiate(_prefabInventorySlot, gridParent.position, Quaternion.identity).transform;
			        {
			            RectTransform rt = item.GetComponent<RectTransform>();
						rt.name = "WarehouseItem" + nSlotNo.ToString("000");
			            rt.SetParent(gridParent);
			            rt.anchoredPosition3D = new Vector3(0f, 0f, 0f);
			            rt.offsetMax = new Vector2(0f, 1f);
			            rt.offsetMin = new Vector2(0f, 1f);
			            rt.localScale = new Vector3(1f, 1f, 1f);
			            rt.localEulerAngles = new Vector3(0f, 0f, 0f);
			        }
			        item.GetComponent<Button>().onClick.RemoveAllListeners();
			        item.GetComponent<Button>().onClick.AddListener(delegate ()
			        {
			            ClickInventorySlot(false);
			        });

					InventorySlot slot = _character.PickProductList.Find(a => a.SlotNo == nSlotNo);
					if (slot == null)
						continue;
					
					if (slot.SlotItemType == (int)SlotItemType.Equipment)
					{
						DisplayInventoryHeroGear(item, slot);
					}
					else if (slot.SlotItemType == (int)SlotItemType.Item)
					{
						DisplayInventoryHeroItem(item, slot);
					}
				}
				_isInitPagesItemWarehouse[nPage] = true;
        	}
		}


		/// <summary>
		/// Calls UpdateFreePick once per frame with no exit condition. It runs until the coroutine
		/// is stopped or its GameObject is deactivated or destroyed.
		/// </summary>
		private IEnumerator FreePickCheck() {
			while (true) {
            	UpdateFreePick();
				yield return null;
			}
        }


		/// <summary>
		/// Shows or hides a notice mark on the next slot to be unlocked, which is the slot whose
		/// number equals the current count. It returns early once the count reaches
		/// InventorySlotMaxCount. Elapsed time is the stored login duration plus the real time
		/// passed since the stored snapshot. For example, a stored value of 100 with a snapshot at
		/// 50 s and a current time of 80 s gives 130.
		/// </summary>
		private void CheckFreeExtendSlot() {
			if (Config.instance.SelectedPlayCharacter.InventorySlotCount == Config.instance.GameConfig.InventorySlotMaxCount)
				return;

	        Transform displayCostume = _panelBackground.Find("Displays/Display1");
			if (displayCostume == null)
				return;

			int loginDueration = (int) (Config.instance.SelectedPlayCharacter.InventoryExtendLoginDuration + (Time.realtimeSinceStartup - Config.instance.SelectedPlayCharacter.RealtimeSinceStartup));
			int requiredTime = 0;
			int nRemainSec = 0;
			int nPriceExtendSlotMaxCount = 0;

			// prev is the recipe for the current count. Except at a count of 50, where prev's
			// values are used directly, the cost of the next step is prev minus the recipe for
			// count minus 1. With prev at 600 s and 30 dia and the other recipe at 300 s and 20
			// dia, requiredTime is 300 and the price is 10.
			InventorySlotExtendRecipe prev = Config.instance.InventorySlotExtendRecipeList.Find(a => a.SlotNo == (Config.instance.SelectedPlayCharacter.InventorySlotCount));
			if (Config.instance.SelectedPlayCharacter.InventorySlotCount == 50) {
				requiredTime = prev.RequiredTime;
				nPriceExtendSlotMaxCount = prev.UnOwnDia;
			}
			else {
				InventorySlotExtendRecipe next = Config.instance.InventorySlotExtendRecipeList.Find(a => a.SlotNo == (Config.instance.SelectedPlayCharacter.InventorySlotCount-1));
				requiredTime = prev.RequiredTime - next.RequiredTime;
				nPriceExtendSlotMaxCount = prev.UnOwnDia - next.UnOwnDia;
			}

			// Integer division happens before the multiplication. With requiredTime 300 and price
			// 10, unit is 300 / 10 * 5 = 150.
			int unit = (requiredTime / nPriceExtendSlotMaxCount) * 5;
			int dueration = requiredTime - loginDueration;

			int leftHour = 0;
			int leftMinute = 0;
			int leftSecond = 0;

			// A positive remaining duration is split into hours, minutes and seconds. For example,
			// 3725 splits into 1 h, 2 min and 5 s.
			if (dueration > 0)
			{
				leftHour = dueration / 3600;
				leftSecond = dueration % 3600;
				leftMinute = leftSecond / 60;
				leftSecond = leftSecond % 60;

				// The remaining duration is rounded up to whole units and multiplied by 5. With a
				// duration of 200 and a unit of 150, ceil(1.33) = 2, which gives 10. Only a
				// duration of zero or less yields 0.
				nRemainSec = (int)Mathf.Ceil((dueration * 1f) / unit) * 5;
			}
			else
			{
				nRemainSec = 0;
			}

			// The page is found by integer division, so a count of 45 looks in Grid2 for
			// InvenItem045. If that page has not been built by SetInventoryPage, the lookups fail
			// and nothing changes.
			int page = Config.instance.SelectedPlayCharacter.InventorySlotCount / 20;

			Transform pageColumn = displayCostume.Find("ImageRightBg/ImageInventory/List/Grid" + page);
			if (pageColumn != null)
			{
				Transform item = pageColumn.Find("InvenItem" + Config.instance.SelectedPlayCharacter.InventorySlotCount.ToString("000"));
				if (item != null)
				{
					Transform image = item.Find("ImageEquipment");
					// When nothing remains, one NoticeMark is added under ImageEquipment. The
					// childCount check keeps repeated calls from stacking marks. Otherwise, an
					// existing first child is destroyed.
					if (nRemainSec == 0)
					{
						if (image.childCount == 0)
						{
							Transform transfromPrefabNoticeMark = Config.instance.LoadBundleAsset<GameObject>("gui_popupcharacter", "NoticeMark").transform;
							Transform transforemParentNoticeMark = Instantiate(transfromPrefabNoticeMark, image.position, Quaternion.identity);
							RectTransform rtNoticeMark = transforemParentNoticeMark.GetComponent<RectTransform>();
							rtNoticeMark.SetParent(image);
							rtNoticeMark.anchoredPosition3D = new Vector3(0f, 0f, 0f);
							rtNoticeMark.localScale = new Vector3(1f, 1f, 1f);
							rtNoticeMark.localEulerAngles = new Vector3(0f, 0f, 0f);
						}
					}
                else
                {
						if (image.childCount > 0)
							Destroy(image.GetChild(0).gameObject);
					}

				}

			}

		}

		/// <summary>
		/// Refreshes one existing pet inventory slot in Display2. The page is slot / 20, and the
		/// method does nothing if that page has no children yet. It resets the slot, sets the
		/// grd_01 frame and rebinds the click to show the pet looked up for that slot number, which
		/// can be null for an empty slot.
		/// </summary>
		private void UpdatePetInventorySlot(int nSlotNo)
        {
            Transform parentContent = _panelBackground.Find("Displays/Display2/ImageInventory/Viewport/Content/Page" + (nSlotNo / 20)); ;
            if (parentContent.childCount > 0) 
            {
                Transform slotItem = parentContent.Find("InvenItem" + nSlotNo.ToString("000"));
                // The lambda captures this lookup result, so a click shows the slot as it was at
                // refresh time. Any change to the list needs another refresh to be reflected.
                PetInventorySlot inventory = _character.PetInventorySlotList.Find(match => match.SlotNo == nSlotNo);

                Button btn = slotItem.GetComponent<Button>();
                slotItem.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
                ResetSlot(slotItem, true);
                btn.onClick.RemoveAllListeners();
                btn.onClick.AddListener(delegate ()
                {
                    DisplayHeroPet(inventory, PetInfoType.Inventory);
                });

                if (inventory != null)
                {
                    DisplayHeroPetImage(slotItem, inventory);
                    slotItem.Find("Soulbound").gameObject.SetActive(inventory.HeroPet.Owned);
                    // The lock image is switched on when the pet's required hero level exceeds the
                    // character's TotalLevel. This code only ever switches it on, never off.
                    if (inventory.HeroPet.Pet.RequiredHeroLevel > Config.instance.SelectedPlayCharacter.TotalLevel)
                    {
                        slotItem.Find("ImageLock").gameObject.SetActive(true);
                    }
                }
            }
        }

		/// <summary>
		/// Refreshes every pet inventory slot from 0 up to PetInventorySlotCount minus 1.
		/// </summary>
		private void UpdatePetInventorySlotAll()
        {
            for(int slotIndex = 0; slotIndex < Config.instance.GameConfig.PetInventorySlotCount; slotIndex++)
            {
                UpdatePetInventorySlot(slotIndex);
            }
        }


		/// <summary>
		/// Mirrors UpdatePetInventorySlot for the pick pet warehouse, using "WarehouseItem" names
		/// and PickPetWarehouseSlotList.
		/// </summary>
		private void UpdatePetWarehouseSlot(int slotNum)
        {
            Transform parentContent = _panelBackground.Find("Displays/Display2/ImageWarehouse/Viewport/Content/Page" + (slotNum / 20)); ;
            if (parentContent.childCount > 0) 
            {
                Transform slotItem = parentContent.Find("WarehouseItem" + slotNum.ToString("000"));
                PetInventorySlot inventory = _character.PickPetWarehouseSlotList.Find(match => match.SlotNo == slotNum);

                Button btn = slotItem.GetComponent<Button>();
                slotItem.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
                ResetSlot(slotItem, true);
                btn.onClick.RemoveAllListeners();
                btn.onClick.AddListener(delegate ()
                {
                    // _isPetWithdrawAuto is read when the slot is clicked, not when it is
                    // refreshed. Toggling it changes the behaviour of every slot without a
                    // refresh: one tap either withdraws at once or opens the pet info.
                    if (_isPetWithdrawAuto == true)
                    { 
                        SendPickPetWarehouseWithdraw(slotNum);
                    }
                    else
                    { 
                        DisplayHeroPet(inventory, PetInfoType.Warehouse);
                    }
                });

                if (inventory != null)
                {
                    DisplayHeroPetImage(slotItem, inventory);
                    slotItem.Find("Soulbound").gameObject.SetActive(inventory.HeroPet.Owned);
                    if (inventory.HeroPet.Pet.RequiredHeroLevel > Config.instance.SelectedPlayCharacter.TotalLevel)
                    {
                        slotItem.Find("ImageLock").gameObject.SetActive(true);
                    }
                }
            }
		}


		/// <summary>
		/// Refreshes every warehouse slot from 0 up to PickPetWarehouseSlotCount minus 1.
		/// </summary>
		private void UpdatePetWarehouseSlotAll() 
        {
            for (int slotIndex = 0; slotIndex < Config.instance.GameConfig.PickPetWarehouseSlotCount; slotIndex++)
            {
                UpdatePetWarehouseSlot(slotIndex);
            }
		}


		/// <summary>
		/// Lays out one card per entry in _pickPetList, using children named item0, item1 and so
		/// on. Each card starts face down with its Item hidden. A phase 3 pet gets the rare card
		/// frame, the Effect object and the rare flag passed to TurnOverCard.
		/// </summary>
		private void UpdatePickTenPet_Repeat()
        {
            DisplayPopupItemBox();
            for (int index = 0; index < _pickPetList.Length; index++)
            {
                HeroPet pet = CreateHeroPet(_pickPetList[index]);
                // This slot object lives only in the click closure. It lets the face-up card open
                // pet info with PetInfoType.Gacha, carrying the pick warehouse slot number.
                PetInventorySlot inventory = new PetInventorySlot(_pickPetList[index].pickWarehouseSlotNo, pet);

                Transform imageButton = _panelItemBox.Find("ImageItems10/item" + index);

                ResetSlot(imageButton.Find("Item"), false);
                imageButton.GetComponent<Button>().onClick.RemoveAllListeners();
                imageButton.GetComponent<Button>().onClick.AddListener(delegate () {
                    StartCoroutine(TurnOverCard(imageButton, (pet.Pet.PhaseId == 3) ? true : false));
                });

                imageButton.GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_shop", (pet.Pet.PhaseId == 3)  ? "frm_gachacard_03" : "frm_gachacard_01");
                imageButton.Find("Effect").gameObject.SetActive((pet.Pet.PhaseId == 3) ? true : false);

                imageButton.Find("Item").gameObject.SetActive(false);
                imageButton.Find("Item/ImageEquipment").gameObject.SetActive(true);
                imageButton.Find("Item/ImageEquipment").GetComponent<Button>().onClick.RemoveAllListeners();
                imageButton.Find("Item/ImageEquipment").GetComponent<Button>().onClick.AddListener(delegate () {
                    DisplayHeroPet(inventory, PetInfoType.Gacha);
                });

                imageButton.Find("Item/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_pet", "img_pet_" + _pickPetList[index].petId);
                // The frame index is PhaseId + 1 in two digits, so phase 3 uses grd_04.
                imageButton.Find("Item/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + (pet.Pet.PhaseId + 1).ToString("D2"));
                imageButton.Find("Item/Text").GetComponent<Text>().color = GetGradeColor32(pet.Pet.PhaseId);
                imageButton.Find("Item/Text").GetComponent<Text>().text = pet.Pet.Name;
                // ImageBelong is set both on and off because the same card objects are reused
                // across pulls.
                if (_pickPetList[index].owned == true)
                {
                    imageButton.Find("Item/ImageBelong").gameObject.SetActive(true);
                }
                else
                {
                    imageButton.Find("Item/ImageBelong").gameObject.SetActive(false);
                }
            }

            // Each buy button is cleared and then given two listeners, which run in the order
            // added: the send, then the button sound. Price labels come from the GameConfig
            // diamond costs.
            _panelItemBox.Find("Buttons/Button10/ImageDia/Text").GetComponent<Text>().text = Config.instance.GameConfig.PickPet10xUnOwnDia.ToString("#,##0");
            _panelItemBox.Find("Buttons/Button10").GetComponent<Button>().onClick.RemoveAllListeners();
            _panelItemBox.Find("Buttons/Button10").GetComponent<Button>().onClick.AddListener(delegate () {
                SendPickTenPet();
            });
            _panelItemBox.Find("Buttons/Button10").GetComponent<Button>().onClick.AddListener(delegate () {
                OnPlaySound.Invoke("BTN");
            });

            _panelItemBox.Find("Buttons/Button1/ImageDia/Text").GetComponent<Text>().text = Config.instance.GameConfig.PickPet1xUnOwnDia.ToString("#,##0");
            _panelItemBox.Find("Buttons/Button1").GetComponent<Button>().onClick.RemoveAllListeners();
            _panelItemBox.Find("Buttons/Button1").GetComponent<Button>().onClick.AddListener(delegate () {
                SendPickPet();
            });
            _panelItemBox.Find("Buttons/Button1").GetComponent<Button>().onClick.AddListener(delegate () {
                OnPlaySound.Invoke("BTN");
            });

            // The box shake coroutine is started before the box effect is displayed.
            StartCoroutine(ShakitBox());


            DisplayPopupItemBoxEffect();
		}
        
        
        /// <summary>
        /// Does the same layout for a ten-pull of items, reading _pickWarehouseList. The rare card
        /// frame and Effect appear only for Grade exactly 4, while TurnOverCard receives the rare
        /// flag for Grade 4 or above. The count is captured per card so the item info shows the
        /// quantity won.
        /// </summary>
        private void UpdatePickTenCostume_Repeat()
        {
            DisplayPopupItemBox();
            for (int index = 0; index < _pickWarehouseList.Length; index++)
            {
                Transform panelItem = _panelItemBox.Find("ImageItems10/item" + index);

                ResetSlot(panelItem.Find("Item"), false);
                panelItem.Find("Item").gameObject.SetActive(false);
                panelItem.Find("Item/ImageEquipment").gameObject.SetActive(true);

                HeroItem heroItem = SetHeroItem(_pickWarehouseList[index].cm_itemId, _pickWarehouseList[index].cm_owned);
                int itemCount = _pickWarehouseList[index].cm_count;
                panelItem.GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_shop", (heroItem.Item.Grade == 4) ? "frm_gachacard_03" : "frm_gachacard_01");
                panelItem.GetComponent<Button>().onClick.RemoveAllListeners();
                panelItem.GetComponent<Button>().onClick.AddListener(delegate () {
                    StartCoroutine(TurnOverCard(panelItem, (heroItem.Item.Grade >= 4) ? true : false));
                });

                panelItem.Find("Effect").gameObject.SetActive((heroItem.Item.Grade == 4) ? true : false);
                panelItem.Find("Item/ImageEquipment").GetComponent<Button>().onClick.RemoveAllListeners();
                panelItem.Find("Item/ImageEquipment").GetComponent<Button>().onClick.AddListener(delegate ()
                {
                    OpenGachaHeroItemInfo(heroItem, itemCount);
                });

                // Item frames use the grade number directly, so grade 4 uses grd_04. Pet frames
                // use PhaseId + 1 instead.
                panelItem.Find("Item/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + heroItem.Item.Grade.ToString("00"));
                panelItem.Find("Item/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + _pickWarehouseList[index].cm_itemId);
                panelItem.Find("Item/Text").GetComponent<Text>().text = heroItem.Item.Name;
                // TextCount is switched on only for a positive count, and this method never
                // switches it off.
                if (_pickWarehouseList[index].cm_count > 0)
                {
                    panelItem.Find("Item/TextCount").gameObject.SetActive(true);
                    panelItem.Find("Item/TextCount").GetComponent<Text>().text = _pickWarehouseList[index].cm_count.ToString();
                }
                // ImageBelong reflects cm_owned and is set both ways, because the same card
                // objects are reused across pulls.
                if (_pickWarehouseList[index].cm_owned == true)
                {
                    panelItem.Find("Item/ImageBelong").gameObject.SetActive(true);
                }
                else
                {
                    panelItem.Find("Item/ImageBelong").gameObject.SetActive(false);
                }
            }

            // The costume buy buttons are wired like the pet ones: they are cleared, then given
            // the pick call followed by the sound. Their prices come from the costume diamond
            // costs.
            _panelItemBox.Find("Buttons/Button10/ImageDia/Text").GetComponent<Text>().text = Config.instance.GameConfig.PickCostume10xUnOwnDia.ToString("#,##0");
            _panelItemBox.Find("Buttons/Button10").GetComponent<Button>().onClick.RemoveAllListeners();
            _panelItemBox.Find("Buttons/Button10").GetComponent<Button>().onClick.AddListener(delegate () {
                OnPick10xCostume();
            });
            _panelItemBox.Find("Buttons/Button10").GetComponent<Button>().onClick.AddListener(delegate () {
                OnPlaySound.Invoke("BTN");
            });

            _panelItemBox.Find("Buttons/Button1/ImageDia/Text").GetComponent<Text>().text = Config.instance.GameConfig.PickCostume1xUnOwnDia.ToString("#,##0");
            _panelItemBox.Find("Buttons/Button1").GetComponent<Button>().onClick.RemoveAllListeners();
            _panelItemBox.Find("Buttons/Button1").GetComponent<Button>().onClick.AddListener(delegate () {
                OnPick1xCostume();
            });
            _panelItemBox.Find("Buttons/Button1").GetComponent<Button>().onClick.AddListener(delegate () {
                OnPlaySound.Invoke("BTN");
            });

            StartCoroutine(ShakitBox());

            DisplayPopupItemBoxEffect();
        }
}
