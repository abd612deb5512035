/*
 * Drives the pick (gacha) result box and the shop tabs of a shop popup. It fills a ten-card result
 * box from the pick warehouse list and wires its buttons to the one- and ten-pick handlers. It
 * routes clicks on inventory or pick-warehouse slots to info panels or slot extension, and shows
 * the display that matches the selected toggle. Pick and arrange requests share the _isReceive
 * gate: each such handler returns at once while it is false and clears it when it sends.
 * SetReceive and the UpdateArrange methods set it back, so these handlers send one request at a
 * time. Requests leave through _gameUI calls or the public events below.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

public partial class PopupGachaShopControl : MonoBehaviour {

	/// <summary>
	/// Of these events, OnArrangeInventory raises ArrangeInventory with 5, the pick buttons raise
	/// OnPlaySound with "BTN", and SendPickTenPet raises OnSendPickTenPet once its checks pass.
	/// </summary>
	public event ArrangeInventoryDelegate ArrangeInventory;
	public event ExtendSlotsDelegate ExtendSlots;
	public event PlaySoundDelegate OnPlaySound;
	public event SendPickMethodDelegate OnSendPickPet;
	public event SendSlotNumDelegate OnSendPickPetWarehouseWithdraw;
	public event SendVoidDelegate OnSendArrangePetInventory;
	public event SendVoidDelegate OnSendArrangePickPetWarehouse;
	public event SendVoidDelegate OnSendPickTenPet;

	/// <summary>
	/// Backing store for ExchangedTime; nothing else in this code reads or writes it.
	/// </summary>
	private System.DateTime _exchangedTime;

	/// <summary>
	/// Rebuilds the ten-card box for a repeated pick. Card i is "ImageItems10/item{i}": it is reset
	/// with its face hidden, then filled by the entry type. Type 1 takes its gear from
	/// _pickProductList at _indexGear, and type 2 builds an item from the warehouse entry itself.
	/// After the cards, it sets prices and listeners on both pick buttons and starts the box shake
	/// and effect.
	/// </summary>
	private void UpdatePickTenProduct_Repeat()
	{
		DisplayPopupItemBox();
		for (int i = 0; i < _pickWarehouseList.Length; i++) {
			Transform panelItem = _panelItemBox.Find("ImageItems10/item" + i);
			ResetSlot(panelItem.Find("Item"), false);
			// The face starts hidden; the card's own click listener set below runs TurnOverCard to
			// reveal it.
			panelItem.Find("Item").gameObject.SetActive(false);
			panelItem.Find("Item/ImageEquipment").gameObject.SetActive(true);
			if (_pickWarehouseList [i].pickWarehouseItemType == 1) {
				// _indexGear is not reset here and advances only on type-1 entries. For entry
				// types 1, 2, 1, the cards read gears at _indexGear and _indexGear + 1, so the
				// gear list must follow the order of the type-1 entries.
				HeroGear accountHeroGearEx = SetHeroGear(_pickProductList [_indexGear]);
				panelItem.GetComponent<Button>().onClick.RemoveAllListeners();
				// panelItem and accountHeroGearEx are declared inside the loop, so each listener
				// captures its own card and gear. Grade 4 and above is passed as the unique flag.
				panelItem.GetComponent<Button>().onClick.AddListener(delegate {
					StartCoroutine(TurnOverCard(panelItem, accountHeroGearEx.Grade >= 4));
				});
				// Only grade exactly 4 gets the "frm_gachacard_03" frame and the Effect object;
				// every other grade gets "frm_gachacard_01" with Effect hidden.
				panelItem.GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_shop", (accountHeroGearEx.Grade == 4) ? "frm_gachacard_03" : "frm_gachacard_01");
				panelItem.Find("Effect").gameObject.SetActive(accountHeroGearEx.Grade == 4);
				// The ImageEquipment listener is cleared too, so a reused card opens only this gear.
				panelItem.Find("Item/ImageEquipment").GetComponent<Button>().onClick.RemoveAllListeners();
				panelItem.Find("Item/ImageEquipment").GetComponent<Button>().onClick.AddListener(delegate {
					OpenGachaHeroGearInfo(accountHeroGearEx);
				});
				// Clears Text and Text1 to Text3 so a reused card keeps no label from its previous
				// gear.
				for (int j = 0; j < 4; j++) {
					if (j == 0) {
						panelItem.Find("Item/Text").GetComponent<Text>().text = null;
					} else {
						panelItem.Find("Item/Text" + j).GetComponent<Text>().text = null;
					}
				}
				// The gear name is split on single spaces. Word 0 is written only to Text3, and
				// only for blessed gear, followed by a closing color tag. Later words go to Text2
				// and Text1, each wrapped in the gear's color. For "A B C D", Text2 gets B and
				// Text1 gets C. With fewer than 3 or more than 6 words, Text1 and Text2 stay
				// empty.
				string[] gearNameWords = accountHeroGearEx.ItemName.Split(new char[]{' '});
				const string format = "<color=#{0}>{1}</color>";
				if (accountHeroGearEx.IsBlessed) {
					panelItem.Find("Item/Text3").GetComponent<Text>().text = gearNameWords [0] + "</color>";
				}
				switch (gearNameWords.Length) {
				case 3:
					panelItem.Find("Item/Text2").GetComponent<Text>().text = string.Format(format, accountHeroGearEx.ItemColor, gearNameWords [1]);
					break;
				case 4:
					panelItem.Find("Item/Text2").GetComponent<Text>().text = string.Format(format, accountHeroGearEx.ItemColor, gearNameWords [1]);
					panelItem.Find("Item/Text1").GetComponent<Text>().text = string.Format(format, accountHeroGearEx.ItemColor, gearNameWords [2]);
					break;
				case 5:
					panelItem.Find("Item/Text2").GetComponent<Text>().text = string.Format(format, accountHeroGearEx.ItemColor, gearNameWords [1]);
					panelItem.Find("Item/Text1").GetComponent<Text>().text = string.Format(format, accountHeroGearEx.ItemColor, gearNameWords [2]) + " " + string.Format(format, accountHeroGearEx.ItemColor, gearNameWords [3]);
					break;
				case 6:
					panelItem.Find("Item/Text2").GetComponent<Text>().text = string.Format(format, accountHeroGearEx.ItemColor, gearNameWords [1]) + " " + string.Format(format, accountHeroGearEx.ItemColor, gearNameWords [2]);
					panelItem.Find("Item/Text1").GetComponent<Text>().text = string.Format(format, accountHeroGearEx.ItemColor, gearNameWords [3]) + " " + string.Format(format, accountHeroGearEx.ItemColor, gearNameWords [4]);
					break;
				}
				// The option badge appears when the five bless stats sum above zero. Its sprite is
				// named by the grade in two digits, for example grade 4 gives "opt_04".
				if (accountHeroGearEx.BlessAgility + accountHeroGearEx.BlessIntelligence + accountHeroGearEx.BlessStamina + accountHeroGearEx.BlessStrength + accountHeroGearEx.BlessCritical > 0) {
					panelItem.Find("Item/ImageOption").gameObject.SetActive(true);
					panelItem.Find("Item/ImageOption").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "opt_" + accountHeroGearEx.Grade.ToString("00"));
				} else {
					panelItem.Find("Item/ImageOption").gameObject.SetActive(false);
				}
				DisplayHeroGearImage(panelItem.Find("Item"), accountHeroGearEx, true);
				_indexGear++;
			} else if (_pickWarehouseList [i].pickWarehouseItemType == 2) {
				for (int j = 0; j < 4; j++) {
					if (j == 0) {
						_panelItemBox.Find("ImageItem/Item/Text").GetComponent<Text>().text = null;
					} else {
						_panelItemBox.Find("ImageItem/Item/Text" + j).GetComponent<Text>().text = null;
					}
				}
				// The item is built from the entry's id and owned flag. The count is copied into a
				// local so the info listener shows this entry's count.
				HeroItem heroItem = SetHeroItem(_pickWarehouseList [i].cm_itemId, _pickWarehouseList [i].cm_owned);
				int itemCount = _pickWarehouseList [i].cm_count;
				panelItem.GetComponent<Button>().onClick.RemoveAllListeners();
				panelItem.GetComponent<Button>().onClick.AddListener(delegate {
					StartCoroutine(TurnOverCard(panelItem, false));
				});
				// Item cards are never treated as unique: Effect stays hidden and TurnOverCard
				// gets false.
				panelItem.Find("Effect").gameObject.SetActive(false);
				panelItem.Find("Item/ImageEquipment").GetComponent<Button>().onClick.RemoveAllListeners();
				panelItem.Find("Item/ImageEquipment").GetComponent<Button>().onClick.AddListener(delegate {
					OpenGachaHeroItemInfo(heroItem, itemCount);
				});
				panelItem.Find("Item/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + _pickWarehouseList [i].cm_itemId);
				// Item names of up to 3 words go whole on Text2. Names of 4 or 5 words are split:
				// "a b c d e" puts "a b c" on Text3 and "d e" on Text2. Names of more than 5 words
				// place no text.
				string[] itemNameWords = heroItem.Item.Name.Split(new char[]{' '});
				switch (itemNameWords.Length) {
				case 1:
					panelItem.Find("Item/Text2").GetComponent<Text>().text = itemNameWords [0];
					break;
				case 2:
					panelItem.Find("Item/Text2").GetComponent<Text>().text = itemNameWords [0] + " " + itemNameWords [1];
					break;
				case 3:
					panelItem.Find("Item/Text2").GetComponent<Text>().text = itemNameWords [0] + " " + itemNameWords [1] + " " + itemNameWords [2];
					break;
				case 4:
					panelItem.Find("Item/Text3").GetComponent<Text>().text = itemNameWords [0] + " " + itemNameWords [1];
					panelItem.Find("Item/Text2").GetComponent<Text>().text = itemNameWords [2] + " " + itemNameWords [3];
					break;
				case 5:
					panelItem.Find("Item/Text3").GetComponent<Text>().text = itemNameWords [0] + " " + itemNameWords [1] + " " + itemNameWords [2];
					panelItem.Find("Item/Text2").GetComponent<Text>().text = itemNameWords [3] + " " + itemNameWords [4];
					break;
				}
				// The count label is shown only when the count is above zero.
				if (_pickWarehouseList [i].cm_count > 0) {
					panelItem.Find("Item/TextCount").gameObject.SetActive(true);
					panelItem.Find("Item/TextCount").GetComponent<Text>().text = _pickWarehouseList [i].cm_count.ToString();
				}
				// ImageBelong mirrors the entry's owned flag both ways, so a reused card drops a
				// stale marker.
				if (_pickWarehouseList [i].cm_owned) {
					panelItem.Find("Item/ImageBelong").gameObject.SetActive(true);
				} else {
					panelItem.Find("Item/ImageBelong").gameObject.SetActive(false);
				}
			}
		}
		// Categories 7 and 8 show the gear pick prices and every other category shows the general
		// prices. "#,##0" adds group separators, so 2700 shows as 2,700 in cultures that use
		// commas.
		if( (m_nGachaCategoryIndex == 7) || (m_nGachaCategoryIndex == 8) )
		{
			_panelItemBox.Find("Buttons/Button10/ImageDia/Text").GetComponent<Text>().text = Config.instance.GameConfig.PickGear10xUnOwnDia.ToString("#,##0");
			_panelItemBox.Find("Buttons/Button1/ImageDia/Text").GetComponent<Text>().text = Config.instance.GameConfig.PickGear1xUnOwnDia.ToString("#,##0");
		}
		else
		{
			_panelItemBox.Find("Buttons/Button10/ImageDia/Text").GetComponent<Text>().text = Config.instance.GameConfig.Pick10xUnOwnDia.ToString("#,##0");
			_panelItemBox.Find("Buttons/Button1/ImageDia/Text").GetComponent<Text>().text = Config.instance.GameConfig.Pick1xUnOwnDia.ToString("#,##0");
		}

		// Listeners are removed first so repeated refreshes don't stack handlers. Each button then
		// runs its pick handler before the click sound.
		_panelItemBox.Find("Buttons/Button10").GetComponent<Button>().onClick.RemoveAllListeners();
		_panelItemBox.Find("Buttons/Button10").GetComponent<Button>().onClick.AddListener(delegate {
			OnPick10xItem();
		});
		_panelItemBox.Find("Buttons/Button10").GetComponent<Button>().onClick.AddListener(delegate {
			OnPlaySound("BTN");
		});
		_panelItemBox.Find("Buttons/Button1").GetComponent<Button>().onClick.RemoveAllListeners();
		_panelItemBox.Find("Buttons/Button1").GetComponent<Button>().onClick.AddListener(delegate {
			OnPick1xItem();
		});
		_panelItemBox.Find("Buttons/Button1").GetComponent<Button>().onClick.AddListener(delegate {
			OnPlaySound("BTN");
		});
		StartCoroutine(ShakitBox());
		DisplayPopupItemBoxEffect();
	}

	/// <summary>
	/// Fires whatever listeners the "ImageItem" button holds at the moment. The tutorial step runs
	/// at most once per _isTutorial flag, which TurnOverCardFromOut sets.
	/// </summary>
	public void CardInvoker()
	{
		Button button = _panelItemBox.Find("ImageItem").GetComponent<Button>();
		button.onClick.Invoke();
		if (_isTutorial) {
			_gameUI.UpdateGachaTutorial();
			_isTutorial = false;
		}
	}

	/// <summary>
	/// The clicked object's last three characters are the slot number. For example "InvenItem042"
	/// gives 42, matching the "000" names built in UpdateExtendInventorySlot. int.Parse throws if
	/// those characters are not digits.
	/// </summary>
	public void ClickInventorySlot(bool isInventory)
	{
		string slotName = EventSystem.current.currentSelectedGameObject.name;
		int nInventorySlot = int.Parse(slotName.Substring(slotName.Length - 3));
		InventorySlot slot;
		if (isInventory) {
			slot = _character.GetInventorySlot(nInventorySlot);
		} else {
			// Pick-warehouse slots are matched by SlotNo rather than by position; Find yields null
			// when no slot matches.
			slot = _character.PickProductList.Find((InventorySlot match) => match.SlotNo == nInventorySlot);
		}
		if (slot != null) {
			// The found slot and its count are kept in fields for the info panels and withdraw
			// handlers that follow.
			_countItem = slot.Count;
			_selectedInventorySlot = slot;
		}
		if (slot == null) {
			// A missing inventory slot at or beyond InventorySlotCount is a locked slot, so the
			// extend dialog opens, creating the character popup controller first if needed. A
			// missing pick-warehouse slot does nothing.
			if (nInventorySlot >= _character.InventorySlotCount && isInventory) {
				if (_popupCharacterCtrl == null) {
					OnCreatePopupCharacterPopup();
				}
				_popupCharacterCtrl.OpenExtendSlot(nInventorySlot);
			}
		} else if (!_isItemWithdrawAuto) {
			if (isInventory) {
				if (slot.SlotItemType == 1) {
					OpenInventoryHeroGearInfo(slot, true);
				} else {
					OpenInventoryHeroItemInfo(slot, true);
				}
			} else if (slot.SlotItemType == 1) {
				OpenInventoryHeroGearInfo(slot, false);
			} else {
				OpenInventoryHeroItemInfo(slot, false);
			}
		} else if (!isInventory) {
			OnPutItemInventory();
		} else if (slot.SlotItemType == 1) {
			OpenInventoryHeroGearInfo(slot, true);
		} else {
			OpenInventoryHeroItemInfo(slot, true);
		}
	}

	public void CloseEquipmentInfo()
	{
		if (_panelEquipmentInfo != null) {
			_panelEquipmentInfo.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Assumes _popupCharacterCtrl already exists; ClickInventorySlot creates it on the extend
	/// path.
	/// </summary>
	public void CloseExtendSlot()
	{
		_popupCharacterCtrl.CloseExtendSlot();
	}

	/// <summary>
	/// Unity's Destroy is deferred to the end of the frame, so the box can still be found later in
	/// the same frame.
	/// </summary>
	public void ClosePopupItemBox()
	{
		if (_gachaEffect != null) {
			Destroy(_gachaEffect);
		}
		if (_panelItemBox != null) {
			Destroy(_panelItemBox.gameObject);
		}
	}
	
	public void CreateOpenCardEffect(Transform parent)
	{
		Transform trnfEffect = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_shop", "Gacha_EffectCardOpen")).transform;
		trnfEffect.SetParent(parent);
		trnfEffect.localPosition = Vector3.forward;
		// Places the effect one unit forward of the parent's local origin, scaled uniformly by
		// 410.
		trnfEffect.localScale = 410.0f * Vector3.one;
	}
	
	public void DisplayMenuPage(int num)
	{
		Transform trnfToggles = _panelBackground.Find("Toggles");
		// Selects "Toggle{num}"; setting isOn to a new value raises the toggle's onValueChanged,
		// which runs whatever handlers are attached.
		trnfToggles.Find("Toggle" + num).GetComponent<Toggle>().isOn = true;
	}
	
	/// <summary>
	/// Fills the static labels of the equipment info panel from the Config.instance.Dic text table.
	/// It needs _panelEquipmentInfo and all the named children to exist.
	/// </summary>
	public void InitGearString()
	{
		Transform trnfEquipmentOptions = _panelEquipmentInfo.Find("EquipmentInfo/ImageEquipmentOptions");
		Transform transform2 = _panelEquipmentInfo.Find("EquipmentInfo/ImageEquipmentInfo");
		Transform transform3 = _panelEquipmentInfo.Find("EquipmentInfo/ImageItemInfo");
		Transform transform4 = _panelEquipmentInfo.Find("EquipmentInfo/ImageQuestItemInfo");
		transform2.Find("Item/TextBattlePower").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_181"];
		transform2.Find("TextOptionCnd").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_279"];
		transform2.Find("TextOption").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"];
		trnfEquipmentOptions.Find("Scroll View/Viewport/Content/TextOptionRare/TextNo").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_178"];
		trnfEquipmentOptions.Find("Scroll View/Viewport/Content/TextOptionAttr/TextNo").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_179"];
		Transform transform5 = _panelEquipmentInfo.Find("EquipmentInfo/ImageUndefinedItem");
		transform5.Find("TextDescription").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_184"];
		transform5.Find("Item/TextBattlePower").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_181"];
		transform5.Find("Item/TextBattlePower/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_182"];
		_panelEquipmentInfo.Find("EquipmentInfo/ImageEquipmentInfo/TextDisassemble").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_053"];
		_panelEquipmentInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextSellPrice").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_188"];
		_panelEquipmentInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextCount").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_193"];
	}
	
	public void OnArrangeInventory()
	{
		// The gate stays closed until SetReceive or an UpdateArrange method reopens it.
		if (!_isReceive) {
			return;
		}
		_isReceive = false;
		ArrangeInventory(5);
	}
	
	public void OnArrangeWarehouse()
	{
		if (!_isReceive) {
			return;
		}
		_isReceive = false;
		_gameUI.SendArrangePickWarehouse();
	}
	
	/// <summary>
	/// Checks run in a fixed order: the gate, then diamonds against the category's one-pick price,
	/// then warehouse space. Only then does it close the box, show the FakeBackground blocker, run
	/// CheckPickFree and send. The failure paths leave _isReceive set, so the player can try again.
	/// </summary>
	public void OnPick1xItem()
	{
		if (!_isReceive) {
			return;
		}

		if( (m_nGachaCategoryIndex == 7) || (m_nGachaCategoryIndex == 8) )
		{
			// On a diamond shortage it hides the blocker and closes the box. It then opens the
			// get-way popup, whose callback closes the whole gacha market.
			if (Config.instance.SelectedPlayCharacter.Dia < Config.instance.GameConfig.PickGear1xUnOwnDia) {
				Config.instance.SendTrackEvent("Abandon Shop", null);
				_panelBackground.parent.Find("FakeBackground").gameObject.SetActive(false);
				ClosePopupItemBox();
				_gameUI.OpenGetWayPopup(ShortageItem.Dia, delegate {
					_gameUI.CloseGachaMarketPopup();
				});
				return;
			}
		}
		else
		{
			if (Config.instance.SelectedPlayCharacter.Dia < Config.instance.GameConfig.Pick1xUnOwnDia) {
				Config.instance.SendTrackEvent("Abandon Shop", null);
				_panelBackground.parent.Find("FakeBackground").gameObject.SetActive(false);
				ClosePopupItemBox();
				_gameUI.OpenGetWayPopup(ShortageItem.Dia, delegate {
					_gameUI.CloseGachaMarketPopup();
				});
				return;
			}
		}

		// The warehouse is full once the product count reaches PickWarehouseSlotCount; for
		// example, 100 products in 100 slots shows the toast.
		if (_character.PickProductList.Count >= Config.instance.GameConfig.PickWarehouseSlotCount) {
			_gameUI.DisplayToastMessage(Config.instance.Dic["A21_TXT_061"], 0, ToastPosition.Center);
			return;
		}
		ClosePopupItemBox();
		_panelBackground.parent.Find("FakeBackground").gameObject.SetActive(true);
		CheckPickFree();
		_gameUI.SendPickProduct(_pickMethodItem, m_nGachaCategoryIndex);
		// Marks the pending result as a single pick; SendPickTenPet sets this flag false.
		_isPick1x = true;
		_isReceive = false;
	}
	
	/// <summary>
	/// Stops the player's auto play and swaps Display0's get-item button for the pick buttons.
	/// Button10 always shows the general ten-pick price here, whatever the category. Both buttons
	/// are rewired the same way as in the result box.
	/// </summary>
	public void OnPickItem()
	{
		InGameController.Inst.FindPlayer().playerControl.StopAuto(false);
		_panelBackground.Find("Displays/Display0/ButtonGetItem").gameObject.SetActive(false);
		_panelBackground.Find("Displays/Display0/Buttons").gameObject.SetActive(true);
		_panelBackground.Find("Displays/Display0/TextTimer").gameObject.SetActive(false);
		_panelBackground.Find("Displays/Display0/Buttons/Button10/ImageDia/Text").GetComponent<Text>().text = Config.instance.GameConfig.Pick10xUnOwnDia.ToString("#,##0");
		_panelBackground.Find("Displays/Display0/Buttons/Button1").GetComponent<Button>().onClick.RemoveAllListeners();
		_panelBackground.Find("Displays/Display0/Buttons/Button1").GetComponent<Button>().onClick.AddListener(delegate {
			OnPick1xItem();
		});
		_panelBackground.Find("Displays/Display0/Buttons/Button1").GetComponent<Button>().onClick.AddListener(delegate {
			OnPlaySound("BTN");
		});
		_panelBackground.Find("Displays/Display0/Buttons/Button10").GetComponent<Button>().onClick.RemoveAllListeners();
		_panelBackground.Find("Displays/Display0/Buttons/Button10").GetComponent<Button>().onClick.AddListener(delegate {
			OnPick10xItem();
		});
		_panelBackground.Find("Displays/Display0/Buttons/Button10").GetComponent<Button>().onClick.AddListener(delegate {
			OnPlaySound("BTN");
		});
	}
	
	public void OnShopDisplay1ToggleValueChange(Toggle toggle)
	{
		int num = 0;
		Text component = toggle.transform.Find("Label").GetComponent<Text>();
		// The index is the last character of the toggle name, so "Toggle2" gives 2; only
		// single-digit indexes parse as intended.
		num = int.Parse(toggle.name.Substring(toggle.name.Length - 1));
		if (toggle.isOn) {
			// 픽포인트 교환 탭이 열리면 교환 수량(과 교환 기간)을 먼저 받는다.
			_gameUI.SendPickPointExchangeProductBuyCountList();
			// Exactly one of DisplayBottom0 to DisplayBottom3 stays active. The selected one also
			// gets its content coroutine and a sound event, and the toggle is stored as
			// _selectedToggle. Turning a toggle off changes nothing.
			for (int i = 0; i < 4; i++) {
				if (i == num) {
					_panelBackground.Find("Displays/Display2/DisplayBottom" + i).gameObject.SetActive(true);
					StartCoroutine(CreateDisplay2Bottom(i));
					_selectedToggle = toggle;
					InsertSoundEvent(toggle.GetComponent<Transform>(), 1);
				} else {
					_panelBackground.Find("Displays/Display2/DisplayBottom" + i).gameObject.SetActive(false);
				}
			}
		}
	}
	
	public void OnShopLeftToggleValueChange(Toggle toggle)
	{
		Text text = null;
		int num = 0;
		int num2 = -1;
		int requiredMainQuestId = -1;
		try {
			text = toggle.transform.Find("Label").GetComponent<Text>();
			num = int.Parse(toggle.name.Substring(toggle.name.Length - 1));
			// num2 limits the loop to Display0 to Display2. If the try block fails, it stays -1
			// and the loop runs no times.
			num2 = 3;
			requiredMainQuestId = Config.instance.MenuActivationList.Find((MenuActivation match) => match.Title == Config.instance.Dic["TITLEOPEN_NAME_0035"]).RequiredMainQuestId;
		} catch {
			_gameUI.DisplayToastMessage(":: ERROR 1 ::", 1, ToastPosition.Center);
		}
		if (toggle.isOn) {
			// The selected label turns larger (32) and dark brown; the unselected label returns to
			// 30 in a light tan.
			text.fontSize = 32;
			text.resizeTextMaxSize = 32;
			text.color = new Color32(109, 60, 30, 255);
			for (int i = 0; i < num2; i++) {
				if (i == num) {
					// A display is created the first time its tab opens and only toggled on later
					// visits; displays not yet created are skipped when hiding.
					if (_panelBackground.Find("Displays/Display" + i) != null) {
						_panelBackground.Find("Displays/Display" + i).gameObject.SetActive(true);
					} else {
						CreateDisplay(i);
					}
					InsertSoundEvent(toggle.GetComponent<Transform>(), 1);
				} else if (_panelBackground.Find("Displays/Display" + i) != null) {
					_panelBackground.Find("Displays/Display" + i).gameObject.SetActive(false);
				}
			}
		} else {
			text.fontSize = 30;
			text.resizeTextMaxSize = 30;
			text.color = new Color32(219, 167, 113, 255);
		}
		Button component = _panelBackground.Find("ButtonClose").GetComponent<Button>();
		component.onClick.RemoveAllListeners();
		// Only on tab 2, and only while m_bOpenGuildPointPopup is false, does closing also open
		// the pet popup. Listeners are cleared first so only one close action stays.
		if (num == 2 && !_gameUI.m_bOpenGuildPointPopup) {
			component.onClick.AddListener(delegate {
				_gameUI.OnCloseGachaMarketPopup();
				_gameUI.OpenPetPopup();
			});
		} else {
			component.onClick.AddListener(delegate {
				_gameUI.OnCloseGachaMarketPopup();
			});
		}
	}
	
	public void SendPickTenPet()
	{
		if (!_isReceive) {
			return;
		}
		// Uses the pet ten-pick price regardless of category, with the same shortage path as
		// OnPick1xItem.
		if (Config.instance.SelectedPlayCharacter.Dia < Config.instance.GameConfig.PickPet10xUnOwnDia) {
			Config.instance.SendTrackEvent("Abandon Shop", null);
			_panelBackground.parent.Find("FakeBackground").gameObject.SetActive(false);
			ClosePopupItemBox();
			_gameUI.OpenGetWayPopup(ShortageItem.Dia, delegate {
				_gameUI.CloseGachaMarketPopup();
			});
			return;
		}
		// Requires room for all ten results. With 95 of 100 slots used, 95 + 10 = 105 exceeds 100,
		// so the toast shows and nothing is sent.
		if (_character.PickPetWarehouseSlotList.Count + 10 > Config.instance.GameConfig.PickPetWarehouseSlotCount) {
			_gameUI.DisplayToastMessage(Config.instance.Dic["A21_TXT_061"], 0, ToastPosition.Center);
			return;
		}
		ClosePopupItemBox();
		CheckPickPetFree();
		_panelBackground.parent.Find("FakeBackground").gameObject.SetActive(true);
		_isReceive = false;
		_isPick1x = false;
		OnSendPickTenPet();
	}

	public System.DateTime ExchangedTime {
		get {
			return this._exchangedTime;
		}
		set {
			this._exchangedTime = value;
		}
	}
	
	/// <summary>
	/// Returns the count of the pick product whose SlotNo is 0. Find returns null when no such
	/// product exists, so a slot 0 must be present.
	/// </summary>
	public int GetSelectedInventorySlotCount()
	{
		return _character.PickProductList.Find((InventorySlot product) => product.SlotNo == 0).Count;
	}
	public void SetReceive()
	{
		// Reopens the gate that the pick and arrange handlers close.
		_isReceive = true;
	}

	public void TurnOverCardFromOut(Transform trnfCard, bool bUnique)
	{
		// The flag makes CardInvoker advance the tutorial once before the given card is turned
		// over.
		_isTutorial = true;
		CardInvoker();
		StartCoroutine(TurnOverCard(trnfCard, bUnique));
	}

	public void UpdateArrangePetInventory()
	{
		// Reopens the gate before redrawing every pet inventory slot after an arrange.
		_isReceive = true;
		UpdatePetInventorySlotAll();
	}
	
	public void UpdateArrangePickPetWarehouse()
	{
		_isReceive = true;
		UpdatePetWarehouseSlotAll();
	}
	
	public void UpdateExtendInventorySlot()
	{
		// Slots are laid out 20 to a grid: slot i sits in "Grid{i / 20}" as "InvenItem{i:000}". At
		// a count of 45, the first locked slot is 45 in Grid2.
		int num = (Config.instance.SelectedPlayCharacter.InventorySlotCount - 1) / 20;
		// At 100 slots or more, no slot gets the add marker.
		if (Config.instance.SelectedPlayCharacter.InventorySlotCount < 100) {
			Transform trnfGrid = _panelBackground.Find("Displays/Display1/ImageRightBg/ImageInventory/List/Grid" + Config.instance.SelectedPlayCharacter.InventorySlotCount / 20);
			Transform transform2 = trnfGrid.Find("InvenItem" + Config.instance.SelectedPlayCharacter.InventorySlotCount.ToString("000"));
			Image component = transform2.Find("ImageEquipment").GetComponent<Image>();
			component.sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "btn_add");
			component.SetNativeSize();
		}
		int num2 = Config.instance.SelectedPlayCharacter.InventorySlotCount - 1;
		// Walks down from the last unlocked slot, hiding each icon and destroying its first child.
		// It stops at the slot that still has the "btn_add" sprite, the old marker. Growing from
		// 40 to 45 slots clears slots 44 to 40, then stops at 40. With no marker, it walks down to
		// slot 0.
		for (int i = num2; i >= 0; i--) {
			Transform transform3 = _panelBackground.Find("Displays/Display1/ImageRightBg/ImageInventory/List/Grid" + i / 20);
			Transform transform4 = transform3.Find("InvenItem" + i.ToString("000"));
			Transform transform5 = transform4.Find("ImageEquipment");
			transform5.gameObject.SetActive(false);
			if (transform5.childCount > 0) {
				Destroy(transform5.GetChild(0).gameObject);
			}
			if (transform4.Find("ImageEquipment").GetComponent<Image>().sprite.name == "btn_add") {
				break;
			}
		}
		InitUserProperty();
	}

}
