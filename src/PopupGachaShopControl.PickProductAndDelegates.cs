public partial class PopupGachaShopControl : UnityEngine.MonoBehaviour {
	#region 픽업 장비



	public void UpdatePickProduct(ClientCommon.CommandBody.PickProductResponseBody product) {
		_isReceive = true;

		DisplayPopupItemBox();
		ResetSlot(_panelItemBox.Find("ImageItem/Item"), false);
		((UnityEngine.Component)_panelItemBox.Find("ButtonOpen")).gameObject.SetActive(false);
		((UnityEngine.Component)_panelItemBox.Find("ImageItem/Item")).gameObject.SetActive(false);
		((UnityEngine.Component)_panelItemBox.Find("ImageItem/Item/ImageEquipment")).gameObject.SetActive(true);
		// Categories 9 and 10 swap the paid buttons for Free and Coupon buttons. Both send
		// SendPickGacha for the current category, with a count of 1 for Free and 10 for Coupon.
		// The coupon label formats the character's count of item 21001. Listeners are cleared
		// before being added, so repeated picks do not stack duplicate sends.
		if (m_nGachaCategoryIndex == 9 || m_nGachaCategoryIndex == 10) {
			((UnityEngine.Component)_panelItemBox.Find("Buttons/Button1")).gameObject.SetActive(false);
			((UnityEngine.Component)_panelItemBox.Find("Buttons/Button10")).gameObject.SetActive(false);
			((UnityEngine.Component)_panelItemBox.Find("Buttons/ButtonFree")).gameObject.SetActive(true);
			((UnityEngine.Component)_panelItemBox.Find("Buttons/ButtonCoupon")).gameObject.SetActive(true);
			((UnityEngine.Component)_panelItemBox.Find("Buttons/ButtonFree/Text")).GetComponent<UnityEngine.UI.Text>().text = Config.instance.Dic["A21_BTN_103"];
			((UnityEngine.Component)_panelItemBox.Find("Buttons/ButtonCoupon/Text")).GetComponent<UnityEngine.UI.Text>().text = Config.instance.Dic["A21_TXT_081"];
			((UnityEngine.Component)_panelItemBox.Find("Buttons/ButtonCoupon/ImageCoupon/Icon")).GetComponent<UnityEngine.UI.Image>().sprite = Config.instance.LoadBundleAsset<UnityEngine.Sprite>("gui_shop", "ico_itemgacha_01");
			((UnityEngine.Component)_panelItemBox.Find("Buttons/ButtonCoupon/ImageCoupon/Text")).GetComponent<UnityEngine.UI.Text>().text = System.String.Format(Config.instance.Dic["A21_TXT_086"], Config.instance.SelectedPlayCharacter.GetItemCount(21001).ToString());
			((UnityEngine.Events.UnityEventBase)((UnityEngine.Component)_panelItemBox.Find("Buttons/ButtonFree")).GetComponent<UnityEngine.UI.Button>().onClick).RemoveAllListeners();
			((UnityEngine.Events.UnityEvent)((UnityEngine.Component)_panelItemBox.Find("Buttons/ButtonFree")).GetComponent<UnityEngine.UI.Button>().onClick).AddListener(() => OnPlaySound("BTN"));
			((UnityEngine.Events.UnityEvent)((UnityEngine.Component)_panelItemBox.Find("Buttons/ButtonFree")).GetComponent<UnityEngine.UI.Button>().onClick).AddListener(() => _gameUI.SendPickGacha(m_nGachaCategoryIndex, 1));
			((UnityEngine.Events.UnityEventBase)((UnityEngine.Component)_panelItemBox.Find("Buttons/ButtonCoupon")).GetComponent<UnityEngine.UI.Button>().onClick).RemoveAllListeners();
			((UnityEngine.Events.UnityEvent)((UnityEngine.Component)_panelItemBox.Find("Buttons/ButtonCoupon")).GetComponent<UnityEngine.UI.Button>().onClick).AddListener(() => OnPlaySound("BTN"));
			((UnityEngine.Events.UnityEvent)((UnityEngine.Component)_panelItemBox.Find("Buttons/ButtonCoupon")).GetComponent<UnityEngine.UI.Button>().onClick).AddListener(() => _gameUI.SendPickGacha(m_nGachaCategoryIndex, 10));
		}
		else {
			((UnityEngine.Component)_panelItemBox.Find("Buttons/Button1")).gameObject.SetActive(true);
			((UnityEngine.Component)_panelItemBox.Find("Buttons/Button10")).gameObject.SetActive(true);
			((UnityEngine.Component)_panelItemBox.Find("Buttons/ButtonCoupon")).gameObject.SetActive(false);
			((UnityEngine.Component)_panelItemBox.Find("Buttons/ButtonFree")).gameObject.SetActive(false);
			// Categories 7 and 8 read the PickGear prices and every other category reads the plain
			// Pick prices. The "#,##0" format groups thousands, so 12000 shows as "12,000" in an
			// English culture.
			if (m_nGachaCategoryIndex == 7 || m_nGachaCategoryIndex == 8) {
				((UnityEngine.Component)_panelItemBox.Find("Buttons/Button10/ImageDia/Text")).GetComponent<UnityEngine.UI.Text>().text = Config.instance.GameConfig.PickGear10xUnOwnDia.ToString("#,##0");
				((UnityEngine.Component)_panelItemBox.Find("Buttons/Button1/ImageDia/Text")).GetComponent<UnityEngine.UI.Text>().text = Config.instance.GameConfig.PickGear1xUnOwnDia.ToString("#,##0");
			}
			else {
				((UnityEngine.Component)_panelItemBox.Find("Buttons/Button10/ImageDia/Text")).GetComponent<UnityEngine.UI.Text>().text = Config.instance.GameConfig.Pick10xUnOwnDia.ToString("#,##0");
				((UnityEngine.Component)_panelItemBox.Find("Buttons/Button1/ImageDia/Text")).GetComponent<UnityEngine.UI.Text>().text = Config.instance.GameConfig.Pick1xUnOwnDia.ToString("#,##0");
			}

			((UnityEngine.Events.UnityEventBase)((UnityEngine.Component)_panelItemBox.Find("Buttons/Button10")).GetComponent<UnityEngine.UI.Button>().onClick).RemoveAllListeners();
			((UnityEngine.Events.UnityEvent)((UnityEngine.Component)_panelItemBox.Find("Buttons/Button10")).GetComponent<UnityEngine.UI.Button>().onClick).AddListener(() => OnPick10xItem());
			((UnityEngine.Events.UnityEvent)((UnityEngine.Component)_panelItemBox.Find("Buttons/Button10")).GetComponent<UnityEngine.UI.Button>().onClick).AddListener(() => OnPlaySound("BTN"));
			((UnityEngine.Events.UnityEventBase)((UnityEngine.Component)_panelItemBox.Find("Buttons/Button1")).GetComponent<UnityEngine.UI.Button>().onClick).RemoveAllListeners();
			((UnityEngine.Events.UnityEvent)((UnityEngine.Component)_panelItemBox.Find("Buttons/Button1")).GetComponent<UnityEngine.UI.Button>().onClick).AddListener(() => OnPick1xItem());
			((UnityEngine.Events.UnityEvent)((UnityEngine.Component)_panelItemBox.Find("Buttons/Button1")).GetComponent<UnityEngine.UI.Button>().onClick).AddListener(() => OnPlaySound("BTN"));
		}

		// The warehouse slot type picks the card content: 1 builds a gear card from addedGear and
		// 2 builds an item card from the slot's id, owned flag and count. Any other value leaves
		// the card unfilled, but the shake, effect and refresh steps after this block still run.
		if (product.addedPickWarehouseSlot.pickWarehouseItemType == 1) {
			// Grade 4 gets the frm_gachacard_03 frame and the Effect object, and any other grade
			// gets frm_gachacard_01 with the effect off. The flip flag passed to TurnOverCard is
			// grade >= 4, so a grade 5 gear flips with the flag set but keeps the plain frame.
			HeroGear gear = SetHeroGear(product.addedGear);
			((UnityEngine.Events.UnityEventBase)((UnityEngine.Component)_panelItemBox.Find("ImageItem")).GetComponent<UnityEngine.UI.Button>().onClick).RemoveAllListeners();
			((UnityEngine.Component)_panelItemBox.Find("ImageItem")).GetComponent<UnityEngine.UI.Image>().sprite = Config.instance.LoadBundleAsset<UnityEngine.Sprite>("gui_shop", (gear.Grade == 4) ? "frm_gachacard_03" : "frm_gachacard_01");
			((UnityEngine.Events.UnityEvent)((UnityEngine.Component)_panelItemBox.Find("ImageItem")).GetComponent<UnityEngine.UI.Button>().onClick).AddListener(() => base.StartCoroutine(TurnOverCard(_panelItemBox.Find("ImageItem"), gear.Grade >= 4)));
			((UnityEngine.Component)_panelItemBox.Find("ImageItem/Effect")).gameObject.SetActive(gear.Grade == 4);
			((UnityEngine.Events.UnityEvent)((UnityEngine.Component)_panelItemBox.Find("ImageItem/Item/ImageEquipment")).GetComponent<UnityEngine.UI.Button>().onClick).AddListener(() => OpenGachaHeroGearInfo(gear));
			// Clears all four name labels first: index 0 maps to "Text" and 1 to 3 map to "Text1"
			// to "Text3". Labels a name does not fill therefore stay empty instead of showing the
			// previous pick.
			for (int i = 0; i < 4; i++) {
				if (i == 0) {
					((UnityEngine.Component)_panelItemBox.Find("ImageItem/Item/Text")).GetComponent<UnityEngine.UI.Text>().text = null;
				} else {
					((UnityEngine.Component)_panelItemBox.Find("ImageItem/Item/Text" + i)).GetComponent<UnityEngine.UI.Text>().text = null;
				}
			}

			// The gear name is split on single spaces, and its words are spread over Text2 and
			// Text1 by word count.
			string[] itemNameArray = gear.ItemName.Split(' ');
			// Unity rich-text wrapper, so a colour such as "ff0000" with the word "Blade" gives
			// "<color=#ff0000>Blade</color>".
			string format = "<color=#{0}>{1}</color>";
			// Only a blessed gear writes word 0 into Text3, followed by a closing colour tag and
			// without an opening one.
			if (gear.IsBlessed) {
				((UnityEngine.Component)_panelItemBox.Find("ImageItem/Item/Text3")).GetComponent<UnityEngine.UI.Text>().text = itemNameArray[0] + "</color>";
			}

			// Word 0 is never wrapped in colour. With 4 words "A B C D", Text2 gets B and Text1
			// gets C, and D is not shown. Names of 1, 2 or more than 6 words match no case, so
			// Text1 and Text2 stay cleared.
			switch (itemNameArray.Length) {
				case 3:
					((UnityEngine.Component)_panelItemBox.Find("ImageItem/Item/Text2")).GetComponent<UnityEngine.UI.Text>().text = System.String.Format(format, gear.ItemColor, itemNameArray[1]);
					break;
				case 4:
					((UnityEngine.Component)_panelItemBox.Find("ImageItem/Item/Text2")).GetComponent<UnityEngine.UI.Text>().text = System.String.Format(format, gear.ItemColor, itemNameArray[1]);
					((UnityEngine.Component)_panelItemBox.Find("ImageItem/Item/Text1")).GetComponent<UnityEngine.UI.Text>().text = System.String.Format(format, gear.ItemColor, itemNameArray[2]);
					break;
				case 5:
					((UnityEngine.Component)_panelItemBox.Find("ImageItem/Item/Text2")).GetComponent<UnityEngine.UI.Text>().text = System.String.Format(format, gear.ItemColor, itemNameArray[1]);
					((UnityEngine.Component)_panelItemBox.Find("ImageItem/Item/Text1")).GetComponent<UnityEngine.UI.Text>().text = System.String.Format(format, gear.ItemColor, itemNameArray[2]) + " " + System.String.Format(format, gear.ItemColor, itemNameArray[3]);
					break;
				case 6:
					((UnityEngine.Component)_panelItemBox.Find("ImageItem/Item/Text2")).GetComponent<UnityEngine.UI.Text>().text = System.String.Format(format, gear.ItemColor, itemNameArray[1]) + " " + System.String.Format(format, gear.ItemColor, itemNameArray[2]);
					((UnityEngine.Component)_panelItemBox.Find("ImageItem/Item/Text1")).GetComponent<UnityEngine.UI.Text>().text = System.String.Format(format, gear.ItemColor, itemNameArray[3]) + " " + System.String.Format(format, gear.ItemColor, itemNameArray[4]);
					break;
			}

			// The option badge appears when the five bless stats sum above zero. Its sprite name
			// is the grade padded to two digits, so grade 4 loads "opt_04".
			if (gear.BlessAgility + gear.BlessIntelligence + gear.BlessStamina + gear.BlessStrength + gear.BlessCritical > 0) {
				((UnityEngine.Component)_panelItemBox.Find("ImageItem/Item/ImageOption")).gameObject.SetActive(true);
				((UnityEngine.Component)_panelItemBox.Find("ImageItem/Item/ImageOption")).GetComponent<UnityEngine.UI.Image>().sprite = Config.instance.LoadBundleAsset<UnityEngine.Sprite>("gui_equipments", "opt_" + gear.Grade.ToString("00"));
			} else {
				((UnityEngine.Component)_panelItemBox.Find("ImageItem/Item/ImageOption")).gameObject.SetActive(false);
			}

			DisplayHeroGearImage(_panelItemBox.Find("ImageItem/Item"), gear, true);
		} else if (product.addedPickWarehouseSlot.pickWarehouseItemType == 2) {
			// Same four-label clear as the gear branch, run before the item's name is written.
			for (int i = 0; i < 4; i++) {
				if (i == 0) {
					((UnityEngine.Component)_panelItemBox.Find("ImageItem/Item/Text")).GetComponent<UnityEngine.UI.Text>().text = null;
				} else {
					((UnityEngine.Component)_panelItemBox.Find("ImageItem/Item/Text" + i)).GetComponent<UnityEngine.UI.Text>().text = null;
				}
			}

			// The item path builds a HeroItem from the slot's id and owned flag. Its icon sprite
			// is "item_" plus the id, so id 501 loads "item_501". The card never shows the special
			// effect and always flips with a false flag.
			HeroItem item = SetHeroItem(product.addedPickWarehouseSlot.cm_itemId, product.addedPickWarehouseSlot.cm_owned);
			((UnityEngine.Events.UnityEventBase)((UnityEngine.Component)_panelItemBox.Find("ImageItem")).GetComponent<UnityEngine.UI.Button>().onClick).RemoveAllListeners();
			((UnityEngine.Events.UnityEvent)((UnityEngine.Component)_panelItemBox.Find("ImageItem")).GetComponent<UnityEngine.UI.Button>().onClick).AddListener(() => base.StartCoroutine(TurnOverCard(_panelItemBox.Find("ImageItem"), false)));
			((UnityEngine.Component)_panelItemBox.Find("ImageItem/Effect")).gameObject.SetActive(false);
			((UnityEngine.Events.UnityEvent)((UnityEngine.Component)_panelItemBox.Find("ImageItem/Item/ImageEquipment")).GetComponent<UnityEngine.UI.Button>().onClick).AddListener(() => OpenGachaHeroItemInfo(item, product.addedPickWarehouseSlot.cm_count));
			((UnityEngine.Component)_panelItemBox.Find("ImageItem/Item/ImageEquipment")).GetComponent<UnityEngine.UI.Image>().sprite = Config.instance.LoadBundleAsset<UnityEngine.Sprite>("gui_items", "item_" + product.addedPickWarehouseSlot.cm_itemId);
			string[] positionArray = item.Item.Name.Split(' ');
			// Item names go into Text2 for up to 3 words. Longer names split across Text3 and
			// Text2, so "A B C D" gives Text3 "A B" and Text2 "C D", and 5 words give Text3 "A B
			// C" and Text2 "D E". Names of more than 5 words leave both labels empty.
			switch (positionArray.Length) {
				case 1:
					((UnityEngine.Component)_panelItemBox.Find("ImageItem/Item/Text2")).GetComponent<UnityEngine.UI.Text>().text = positionArray[0];
					break;
				case 2:
					((UnityEngine.Component)_panelItemBox.Find("ImageItem/Item/Text2")).GetComponent<UnityEngine.UI.Text>().text = positionArray[0] + " " + positionArray[1];
					break;
				case 3:
					((UnityEngine.Component)_panelItemBox.Find("ImageItem/Item/Text2")).GetComponent<UnityEngine.UI.Text>().text = positionArray[0] + " " + positionArray[1] + " " + positionArray[2];
					break;
				case 4:
					((UnityEngine.Component)_panelItemBox.Find("ImageItem/Item/Text3")).GetComponent<UnityEngine.UI.Text>().text = positionArray[0] + " " + positionArray[1];
					((UnityEngine.Component)_panelItemBox.Find("ImageItem/Item/Text2")).GetComponent<UnityEngine.UI.Text>().text = positionArray[2] + " " + positionArray[3];
					break;
				case 5:
					((UnityEngine.Component)_panelItemBox.Find("ImageItem/Item/Text3")).GetComponent<UnityEngine.UI.Text>().text = positionArray[0] + " " + positionArray[1] + " " + positionArray[2];
					((UnityEngine.Component)_panelItemBox.Find("ImageItem/Item/Text2")).GetComponent<UnityEngine.UI.Text>().text = positionArray[3] + " " + positionArray[4];
					break;
			}

			// The count label is only activated and set when the count is positive; this branch
			// never deactivates it.
			if (product.addedPickWarehouseSlot.cm_count > 0) {
				((UnityEngine.Component)_panelItemBox.Find("ImageItem/Item/TextCount")).gameObject.SetActive(true);
				((UnityEngine.Component)_panelItemBox.Find("ImageItem/Item/TextCount")).GetComponent<UnityEngine.UI.Text>().text = product.addedPickWarehouseSlot.cm_count.ToString();
			}

			if (product.addedPickWarehouseSlot.cm_owned) {
				((UnityEngine.Component)_panelItemBox.Find("ImageItem/Item/ImageBelong")).gameObject.SetActive(true);
			} else {
				((UnityEngine.Component)_panelItemBox.Find("ImageItem/Item/ImageBelong")).gameObject.SetActive(false);
			}
		}

		// The shake coroutine and the box effect start only after the card is fully built.
		base.StartCoroutine(ShakitBox());
		DisplayPopupItemBoxEffect();
		// Warehouse slots are refreshed only while the Display1 panel exists under the background.
		if (_panelBackground.Find("Displays/Display1") != null) {
			UpdateWarehouseSlotAll();
		}

		InitUserProperty();
		// The inventory is refreshed only for pick method 3 and only while Display1 exists. The
		// user properties are re-read before this step.
		if (_pickMethodItem == 3 && _panelBackground.Find("Displays/Display1") != null) {
			UpdateInventorySlotAll();
		}

		// Free-pick availability is checked last, after the currencies have been refreshed.
		CheckPickFree();
	}

	/// <summary>
	/// Stores the ten pets from the response and resets the shared index before
	/// UpdatePickTenPet_Repeat runs, so that call works on this response rather than a previous
	/// one. Pet warehouse and inventory slots refresh only while Display2 exists.
	/// </summary>
	public void UpdatePickTenPet(ClientCommon.CommandBody.PickTenPetResponseBody responseBody) {
		_index = 0;
		_isReceive = true;
		_pickPetList = responseBody.addedPets;
		UpdatePickTenPet_Repeat();
		InitUserProperty();
		CheckPickPetFree();
		if (_panelBackground.Find("Displays/Display2") != null) {
			UpdatePetWarehouseSlotAll();
			UpdatePetInventorySlotAll();
		}
	}

	/// <summary>
	/// Resets both shared indices and stores the gear list and the warehouse slot list before
	/// UpdatePickTenProduct_Repeat runs. Unlike the single pick, it refreshes only the warehouse,
	/// guarded by Display1, and never the inventory.
	/// </summary>
	public void UpdatePickTenProduct(ClientCommon.CommandBody.PickTenProductResponseBody product) {
		_indexGear = 0;
		_index = 0;
		_isReceive = true;
		_pickProductList = product.addedGears;
		_pickWarehouseList = product.addedPickWarehouseSlots;
		UpdatePickTenProduct_Repeat();

		if (_panelBackground.Find("Displays/Display1") != null) {
			UpdateWarehouseSlotAll();
		}

		InitUserProperty();
		CheckPickFree();
	}

	#endregion

	#region 장비 창고

	/// <summary>
	/// Writes four gold labels: warehouse gold, character gold, warehouse owned gold and character
	/// owned gold. Each uses the "#,##0" grouping, so 1234567 shows as "1,234,567".
	/// </summary>
	public void UpdateUserGold() {
		((UnityEngine.Component)_panelBackground.Find("Warehouse/ImageGold/Text")).GetComponent<UnityEngine.UI.Text>().text = _character.WarehouseGold.ToString("#,##0");
		((UnityEngine.Component)_panelBackground.Find("Inventory/ImageGold/Text")).GetComponent<UnityEngine.UI.Text>().text = _character.Gold.ToString("#,##0");
		((UnityEngine.Component)_panelBackground.Find("Warehouse/ImageBelongGold/Text")).GetComponent<UnityEngine.UI.Text>().text = _character.WarehouseOwnGold.ToString("#,##0");
		((UnityEngine.Component)_panelBackground.Find("Inventory/ImageBelongGold/Text")).GetComponent<UnityEngine.UI.Text>().text = _character.OwnGold.ToString("#,##0");
	}

	/// <summary>
	/// Slots are laid out 20 per grid, so slot 45 maps to Grid2 and the child "WarehouseItem045".
	/// </summary>
	public void UpdateWarehouseSlot(int nSlotNo) {
		_isReceive = true;
		UnityEngine.Transform content = _panelBackground.Find("Displays/Display1/ImageLeftBg/ImageWarehouse/List/Grid" + nSlotNo / 20);
		// A grid with no children is skipped, so slots whose rows have not been built are left
		// alone.
		if (content.childCount > 0) {
			UnityEngine.Transform trItem = content.Find("WarehouseItem" + nSlotNo.ToString("000"));

			// The slot is cleared whether or not a product is found. An empty slot stays blank,
			// and a filled one is redrawn from a clean state.
			InventorySlot warehouseProduct = _character.PickProductList.Find(a => a.SlotNo == nSlotNo);
			if (warehouseProduct == null) {
				ResetSlot(trItem, false);
			} else {
				ResetSlot(trItem, false);
				// Slot item type 1 is drawn as hero gear, and every other type is drawn as a hero
				// item.
				if (warehouseProduct.SlotItemType == 1) {
					DisplayInventoryHeroGear(trItem, warehouseProduct);
				} else {
					DisplayInventoryHeroItem(trItem, warehouseProduct);
				}
			}
		}
	}

	/// <summary>
	/// Redraws every slot from 0 up to PickWarehouseSlotCount - 1 one by one, so the count must not
	/// exceed the number of slots built into the grids.
	/// </summary>
	public void UpdateWarehouseSlotAll() {
		_isReceive = true;
		for (int i = 0; i < Config.instance.GameConfig.PickWarehouseSlotCount; i++) {
			UpdateWarehouseSlot(i);
		}
	}

	/// <summary>
	/// Receives the inventory sort type to arrange.
	/// </summary>
	public delegate void ArrangeInventoryDelegate(int sortInventoryType);

	/// <summary>
	/// 슬롯 확장시 사용
	/// </summary>
	public delegate void ExtendSlotsDelegate(int sortInventoryType, int slotCount);

	/// <summary>
	/// 인벤토리 펫 정보 팝업 표시 유형
	/// </summary>
	private enum PetInfoType {
		/// <summary>
		/// 영입할 펫
		/// </summary>
		Gacha = 0,

		/// <summary>
		/// 영입된 펫(획득한 펫)의 보관함
		/// </summary>
		Warehouse = 1,

		/// <summary>
		/// 출진한 펫
		/// </summary>
		Inventory = 2,
	}

	#endregion

	#region 사운드

	/// <summary>
	/// Receives the name of the sound to play.
	/// </summary>
	public delegate void PlaySoundDelegate(string soundName);

	#endregion

	#region GachaShop

	/// <summary>
	/// Carries a pick method together with the category id it applies to.
	/// </summary>
	public delegate void SendPickMethodDelegate(int pickMethod, int categoryId);

	/// <summary>
	/// Carries a single slot index.
	/// </summary>
	public delegate void SendSlotNumDelegate(int slotIndex);

	public delegate void SendVoidDelegate();

	/// <summary>
	/// Writes a tier label for a gear. It returns at once for a null transform, and it blanks the
	/// label when the gear id is missing from GearList or belongs to an ultimate gear.
	/// </summary>
	private void SetTierTextColor(UnityEngine.Transform trText, HeroGear heroGear) {
		if (trText == null) {
			return;
		}

		Gear resultGear = Config.instance.GearList.Find(id => id.GearId == heroGear.GearId);

		if (resultGear == null || resultGear.IsUltimateGear) {
			trText.GetComponent<UnityEngine.UI.Text>().text = string.Empty;
			return;
		}

		UnityEngine.UI.Text text = trText.GetComponent<UnityEngine.UI.Text>();
		// The tier is formatted into the localized template, and the text is forced to opaque
		// white.
		text.text = string.Format(Config.instance.Dic["A03_TXT_437"], heroGear.Tier);
		text.color = new UnityEngine.Color32(255, 255, 255, 255);
		// An Outline is added only if the label has none. Both branches then set the same dark
		// colour, a one-pixel offset right and down, and alpha that follows the text.
		UnityEngine.UI.Outline outline = trText.GetComponent<UnityEngine.UI.Outline>();
		if (outline == null) {
			outline = trText.gameObject.AddComponent<UnityEngine.UI.Outline>();
			outline.effectColor = new UnityEngine.Color32(44, 40, 37, 255);
			outline.effectDistance = new UnityEngine.Vector2(1, -1);
			outline.useGraphicAlpha = true;
		} else {
			outline.effectColor = new UnityEngine.Color32(44, 40, 37, 255);
			outline.effectDistance = new UnityEngine.Vector2(1, -1);
			outline.useGraphicAlpha = true;
		}

		// The label is activated only on the path that writes a tier, so a blanked label keeps its
		// current active state.
		trText.gameObject.SetActive(true);
	}

	#endregion
}
