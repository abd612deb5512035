using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public partial class PopupGachaShopControl : MonoBehaviour {

	/// <summary>
	/// Builds display number nDisplayNum from the bundled prefab "NewGacha_Display" plus that
	/// number and places it under Displays. It then fills the display by number: 0 lists the
	/// categories of store entry 3 as pick entries, 1 wires the warehouse and inventory scroll
	/// pages and their buttons, and 2 hands off to InitPetWarehouse. Any other number gets only the
	/// bare prefab.
	/// </summary>
	void CreateDisplay(int nDisplayNum) {
		Transform displays = _panelBackground.Find ("Displays");
		Transform toggles = _panelBackground.Find ("Toggles");
		Transform pickDisplayTr = Instantiate<Transform>(Config.instance.LoadBundleAsset<GameObject>("gui_shop", "NewGacha_Display"+nDisplayNum).transform);
		pickDisplayTr.SetParent (displays);
		// Renaming drops the "(Clone)" suffix that Instantiate adds. Case 1's Find calls on
		// "Displays/Display1/..." paths depend on this exact name.
		pickDisplayTr.name = "Display"+nDisplayNum;
		RectTransform rcToggle = pickDisplayTr.GetComponent<RectTransform> ();
		// SetParent keeps world position by default, so the local offset and scale are reset here.
		// This makes the display sit on its parent's anchor at unit scale.
		rcToggle.anchoredPosition3D = Vector3.zero;
		rcToggle.localScale = new Vector3 (1f, 1f, 1f);
		switch (nDisplayNum) {
		case 0:
			// Each category of this single store entry yields at most one pick entry, in list
			// order.
			Store storeInfo = Config.instance.StoreList [3];
			GameObject goGachaBox = Config.instance.LoadBundleAsset<GameObject> ("gui_shop", "ItemGacha");
			for (int i = 0; i < storeInfo.StoreCategoryList.Count; i++) {
				int nItemIndex = storeInfo.StoreCategoryList [i].CategoryId;
				// Categories 3, 4 and 5 never get an entry. Categories 2 and 10 appear only when
				// the activation entry numbered 35 reports IsMenuActivated as true.
				if (nItemIndex == 3 || nItemIndex == 4 || nItemIndex == 5) {
					continue;
				} else if(nItemIndex == 2 || nItemIndex == 10) {
					if(Config.instance.MenuActivationList.Find(menu => menu.ActivationNo == 35).IsMenuActivated == false) {
						continue;
					}
				}
				// Every entry is the same ItemGacha prefab. The switch below swaps the icon and
				// sets whether ButtonNotice and TextState are shown.
				Transform itemTr = Instantiate (goGachaBox).transform;
				// Entries go into the scroll content and are named by category, so category 7
				// becomes "item7".
				itemTr.SetParent (pickDisplayTr.Find("Scroll View/Viewport/Content"));
				itemTr.name = "item"+nItemIndex;
				switch (nItemIndex) {
				case 1:
					itemTr.Find ("Icon").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_shop", "img_gacha_01");
					itemTr.Find ("TextState").gameObject.SetActive (false);
					// The notice button is shown only when the matching system setting string is
					// non-empty. The URL is read again inside the click delegate, so it opens
					// whatever the setting holds at click time.
					if (Config.instance.SystemSettingList ["pickItemNoticeUrl"].Length > 0) {
						itemTr.Find ("ButtonNotice").gameObject.SetActive (true);
						Button noticeButton = itemTr.Find ("ButtonNotice").GetComponent<Button> ();
						// RemoveAllListeners clears only listeners added from script, so handlers
						// do not stack on a reused button. Persistent listeners set in the editor
						// stay in place.
						noticeButton.onClick.RemoveAllListeners ();
						noticeButton.onClick.AddListener (delegate() {
							_gameUI.OpenWebView(Config.instance.SystemSettingList ["pickItemNoticeUrl"]);
						});
					} else {
						itemTr.Find ("ButtonNotice").gameObject.SetActive (false);
					}
					break;
				case 2:
					itemTr.Find ("Icon").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_shop", "img_gacha_02");
					itemTr.Find ("TextState").gameObject.SetActive (false);
					if (Config.instance.SystemSettingList ["pickPetNoticeUrl"].Length > 0) {
						itemTr.Find ("ButtonNotice").gameObject.SetActive (true);
						Button noticeButton = itemTr.Find ("ButtonNotice").GetComponent<Button> ();
						noticeButton.onClick.RemoveAllListeners ();
						noticeButton.onClick.AddListener (delegate() {
							_gameUI.OpenWebView(Config.instance.SystemSettingList ["pickPetNoticeUrl"]);
						});
					} else {
						itemTr.Find ("ButtonNotice").gameObject.SetActive (false);
					}
					break;
				case 6:
					itemTr.Find ("Icon").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_shop", "img_gacha_05");
					itemTr.Find ("TextState").gameObject.SetActive (false);
					if (Config.instance.SystemSettingList ["pickCostumeNoticeUrl"].Length > 0) {
						itemTr.Find ("ButtonNotice").gameObject.SetActive (true);
						Button noticeButton = itemTr.Find ("ButtonNotice").GetComponent<Button> ();
						noticeButton.onClick.RemoveAllListeners ();
						noticeButton.onClick.AddListener (delegate() {
							_gameUI.OpenWebView(Config.instance.SystemSettingList ["pickCostumeNoticeUrl"]);
						});
					} else {
						itemTr.Find ("ButtonNotice").gameObject.SetActive (false);
					}
					break;
				case 7:
					itemTr.Find ("Icon").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_shop", "img_gacha_04");
					itemTr.Find ("TextState").gameObject.SetActive (false);
					if (Config.instance.SystemSettingList ["pickGearNoticeUrl"].Length > 0) {
						itemTr.Find ("ButtonNotice").gameObject.SetActive (true);
						Button noticeButton = itemTr.Find ("ButtonNotice").GetComponent<Button> ();
						noticeButton.onClick.RemoveAllListeners ();
						noticeButton.onClick.AddListener (delegate() {
							_gameUI.OpenWebView(Config.instance.SystemSettingList ["pickGearNoticeUrl"]);
						});
					} else {
						itemTr.Find ("ButtonNotice").gameObject.SetActive (false);
					}
					break;
				case 8:
					itemTr.Find ("Icon").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_shop", "img_gacha_03");
					// Category 8 has no notice button and no state text.
					itemTr.Find ("ButtonNotice").gameObject.SetActive (false);
					itemTr.Find ("TextState").gameObject.SetActive (false);
					break;
				case 9:
					itemTr.Find ("Icon").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_shop", "img_gacha_01");
					itemTr.Find ("ButtonNotice").gameObject.SetActive (false);
					// Categories 9 and 10 show TextState and keep its Text component in a field.
					// Item entries store it in m_textItemFreeState and pet entries in
					// m_textPetFreeState, so the free-pick state can be written later without
					// another Find.
					itemTr.Find ("TextState").gameObject.SetActive (true);
					m_textItemFreeState = itemTr.Find ("TextState").GetComponent<Text> ();
					break;
				case 10:
					itemTr.Find ("Icon").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_shop", "img_gacha_02");
					itemTr.Find ("ButtonNotice").gameObject.SetActive (false);
					itemTr.Find ("TextState").gameObject.SetActive (true);
					m_textPetFreeState = itemTr.Find ("TextState").GetComponent<Text> ();
					break;
				}
				// The title is taken straight from the category Name. The description is looked up
				// in the Dic table through DescriptionKey, and the fixed button labels come from
				// Dic keys too.
				itemTr.Find ("ImageTitle/Text").GetComponent<Text> ().text = storeInfo.StoreCategoryList [i].Name;
				itemTr.Find ("TextDesc").GetComponent<Text> ().text = Config.instance.Dic[storeInfo.StoreCategoryList[i].DescriptionKey];
				itemTr.Find ("ButtonNotice/Text").GetComponent<Text> ().text = Config.instance.Dic ["A21_BTN_102"];
				itemTr.Find ("ButtonPick/Text").GetComponent<Text> ().text = Config.instance.Dic ["A21_BTN_069"];
				Button btnPick = itemTr.Find ("ButtonPick").GetComponent<Button> ();
				btnPick.onClick.RemoveAllListeners ();
				// nItemIndex is declared inside the loop body, so each delegate captures its own
				// copy. Clicking "item7" therefore opens the detail for 7, not for the last
				// category in the loop.
				btnPick.onClick.AddListener (delegate() {
					OpenGachaDetail(nItemIndex);
				});
				// A FreePickCheck coroutine is started on this MonoBehaviour for each entry
				// created.
				StartCoroutine(FreePickCheck());
			}
			break;
		case 1: // 창고
			// On first use the key is missing and is stored as 1, so auto insertion starts on. Any
			// stored value other than 1 selects AutoInsertOff.
			if (!PlayerPrefs.HasKey ("UserPickWarehouseAuto"))
				PlayerPrefs.SetInt ("UserPickWarehouseAuto", 1);
            if (PlayerPrefs.GetInt("UserPickWarehouseAuto") == 1)
                AutoInsertOn();
            else
                AutoInsertOff();
			// Both ScrollSnap lookups go through the renamed "Display1" path, so this case relies
			// on the rename above.
			_snapInventory = _panelBackground.Find ("Displays/Display1/ImageRightBg/ImageInventory").GetComponent<UnityEngine.UI.Extensions.ScrollSnap>();
			_snapWarehouse = _panelBackground.Find ("Displays/Display1/ImageLeftBg/ImageWarehouse").GetComponent<UnityEngine.UI.Extensions.ScrollSnap>();
			// Warehouse pages are created and the user's property is set up before the page-change
			// handlers are attached. After that, pages 0 and 1 of each view are filled explicitly.
			OnCreateWarehousePages ();
			InitUserProperty ();
			_snapInventory.onPageChange += this.OnInventoryPageChange;
			_snapWarehouse.onPageChange += this.OnWarehousePageChange;
			SetInventoryPage (0);
			SetInventoryPage (1);
			SetWarehousePage (0);
			SetWarehousePage (1);
			// Each Arrange button gets its arrange handler and then the button sound. UnityEvent
			// runs listeners in the order added, so arranging runs before the sound plays.
			_panelBackground.Find ("Displays/Display1/ImageLeftBg/ButtonArrange").GetComponent<Button> ().onClick.RemoveAllListeners ();
			_panelBackground.Find ("Displays/Display1/ImageLeftBg/ButtonArrange").GetComponent<Button> ().onClick.AddListener (OnArrangeWarehouse);
			_panelBackground.Find ("Displays/Display1/ImageLeftBg/ButtonArrange").GetComponent<Button> ().onClick.AddListener (delegate () {
				OnPlaySound("BTN");
			});
			_panelBackground.Find ("Displays/Display1/ImageRightBg/ButtonArrange").GetComponent<Button> ().onClick.RemoveAllListeners ();
			_panelBackground.Find ("Displays/Display1/ImageRightBg/ButtonArrange").GetComponent<Button> ().onClick.AddListener (OnArrangeInventory);
			_panelBackground.Find ("Displays/Display1/ImageRightBg/ButtonArrange").GetComponent<Button> ().onClick.AddListener (delegate () {
				OnPlaySound("BTN");
			});
            _panelBackground.Find("Displays/Display1/ImageLeftBg/ButtonAuto").GetComponent<Button>().onClick.RemoveAllListeners();
            // ButtonAuto's click calls AutoInsertOff and ButtonManual's click calls AutoInsertOn,
            // so each button switches to the other mode.
            _panelBackground.Find("Displays/Display1/ImageLeftBg/ButtonAuto").GetComponent<Button>().onClick.AddListener(AutoInsertOff);
            _panelBackground.Find("Displays/Display1/ImageLeftBg/ButtonAuto").GetComponent<Button>().onClick.AddListener(delegate () {
                OnPlaySound("BTN");
            });
            _panelBackground.Find("Displays/Display1/ImageLeftBg/ButtonManual").GetComponent<Button>().onClick.RemoveAllListeners();
            _panelBackground.Find("Displays/Display1/ImageLeftBg/ButtonManual").GetComponent<Button>().onClick.AddListener(AutoInsertOn);
            _panelBackground.Find("Displays/Display1/ImageLeftBg/ButtonManual").GetComponent<Button>().onClick.AddListener(delegate () {
                OnPlaySound("BTN");
            });
            // All labels come from Dic, and both Arrange buttons share the same key.
            _panelBackground.Find ("Displays/Display1/ImageLeftBg/ButtonAuto/Text").GetComponent<Text>().text = Config.instance.Dic ["A21_BTN_078"];
			_panelBackground.Find ("Displays/Display1/ImageLeftBg/ButtonManual/Text").GetComponent<Text>().text = Config.instance.Dic ["A21_BTN_079"];
			_panelBackground.Find ("Displays/Display1/ImageLeftBg/ButtonArrange/Text").GetComponent<Text>().text = Config.instance.Dic ["A21_BTN_080"];
			_panelBackground.Find ("Displays/Display1/ImageRightBg/ButtonArrange/Text").GetComponent<Text>().text = Config.instance.Dic ["A21_BTN_080"];
			break;

        case 2: // 펫창고
            // Pet warehouse setup lives entirely in InitPetWarehouse.
            InitPetWarehouse();
            break;
		}
	}

	/// <summary>
	/// Opens the detail popup for one gacha category, and only one popup exists at a time. While
	/// m_trPopupGachaDetail is non-null, any call returns at once. Every close or pick handler
	/// below destroys the popup and resets the field to null, which allows the next open.
	/// </summary>
	void OpenGachaDetail(int nItemIndex) {
		if (m_trPopupGachaDetail != null) {
			return;
		}

		// The category id is kept in a field because the title and contents lookups and the pick
		// delegates read it from there.
		m_nGachaCategoryIndex = nItemIndex;

		// The popup is parented to this control, then sized to 1920 by 1080, anchored at zero and
		// given unit scale.
		m_trPopupGachaDetail = Instantiate<Transform> (Config.instance.LoadBundleAsset<GameObject> ("gui_shop", "PopupGachaDetail").transform);
		m_trPopupGachaDetail.name = "PopupGachaDetail";
		m_trPopupGachaDetail.SetParent (this.transform);
		RectTransform rcPopupDetail = m_trPopupGachaDetail.GetComponent<RectTransform> ();
		rcPopupDetail.sizeDelta = new Vector2 (1920f, 1080f);
		rcPopupDetail.anchoredPosition3D = new Vector3 (0f, 0f, 0f);
		rcPopupDetail.localScale = new Vector3 (1f, 1f, 1f);

		// From here on the field points to the "Background" child, not the instantiated root. That
		// is why the handlers destroy parent.gameObject, which removes the whole popup.
		m_trPopupGachaDetail = m_trPopupGachaDetail.Find ("Background");
		// The title is looked up by CategoryId in store entry 3, the same list CreateDisplay built
		// entries from.
		m_trPopupGachaDetail.Find ("ImageTitle/Text").GetComponent<Text> ().text = Config.instance.StoreList [3].StoreCategoryList.Find(id => id.CategoryId == m_nGachaCategoryIndex).Name;
		// For paid categories the switch sets the icon and the 1x and 10x prices from GameConfig.
		// Categories 9 and 10 set only the icon and turn ImageState on.
		switch(nItemIndex) {
		case 1:
			m_trPopupGachaDetail.Find ("BackgroundLeft/Icon").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_shop", "img_gacha_01");
			m_trPopupGachaDetail.Find ("BackgroundLeft/ImageState").gameObject.SetActive (false);
			m_trPopupGachaDetail.Find ("Button1/ImageDia/Text").GetComponent<Text>().text = Config.instance.GameConfig.Pick1xUnOwnDia.ToString();
			m_trPopupGachaDetail.Find ("Button10/ImageDia/Text").GetComponent<Text>().text = Config.instance.GameConfig.Pick10xUnOwnDia.ToString();
			break;
		case 2:
			m_trPopupGachaDetail.Find ("BackgroundLeft/Icon").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_shop", "img_gacha_02");
			m_trPopupGachaDetail.Find ("BackgroundLeft/ImageState").gameObject.SetActive (false);
			m_trPopupGachaDetail.Find ("Button1/ImageDia/Text").GetComponent<Text>().text = Config.instance.GameConfig.PickPet1xUnOwnDia.ToString();
			m_trPopupGachaDetail.Find ("Button10/ImageDia/Text").GetComponent<Text>().text = Config.instance.GameConfig.PickPet10xUnOwnDia.ToString();
			break;
		case 6:
			m_trPopupGachaDetail.Find ("BackgroundLeft/Icon").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_shop", "img_gacha_05");
			m_trPopupGachaDetail.Find ("BackgroundLeft/ImageState").gameObject.SetActive (false);
			m_trPopupGachaDetail.Find ("Button1/ImageDia/Text").GetComponent<Text>().text = Config.instance.GameConfig.PickCostume1xUnOwnDia.ToString();
			m_trPopupGachaDetail.Find ("Button10/ImageDia/Text").GetComponent<Text>().text = Config.instance.GameConfig.PickCostume10xUnOwnDia.ToString();
			break;
		case 7:
			m_trPopupGachaDetail.Find ("BackgroundLeft/Icon").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_shop", "img_gacha_04");
			m_trPopupGachaDetail.Find ("BackgroundLeft/ImageState").gameObject.SetActive (false);
			m_trPopupGachaDetail.Find ("Button1/ImageDia/Text").GetComponent<Text>().text = Config.instance.GameConfig.PickGear1xUnOwnDia.ToString();
			m_trPopupGachaDetail.Find ("Button10/ImageDia/Text").GetComponent<Text>().text = Config.instance.GameConfig.PickGear10xUnOwnDia.ToString();
			break;
		case 8:
			m_trPopupGachaDetail.Find ("BackgroundLeft/Icon").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_shop", "img_gacha_03");
			m_trPopupGachaDetail.Find ("BackgroundLeft/ImageState").gameObject.SetActive (false);
			m_trPopupGachaDetail.Find ("Button1/ImageDia/Text").GetComponent<Text>().text = Config.instance.GameConfig.PickGear1xUnOwnDia.ToString();
			m_trPopupGachaDetail.Find ("Button10/ImageDia/Text").GetComponent<Text>().text = Config.instance.GameConfig.PickGear10xUnOwnDia.ToString();
			break;
		case 9:
			m_trPopupGachaDetail.Find ("BackgroundLeft/Icon").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_shop", "img_gacha_01");
			m_trPopupGachaDetail.Find ("BackgroundLeft/ImageState").gameObject.SetActive (true);
			break;
		case 10:
			m_trPopupGachaDetail.Find ("BackgroundLeft/Icon").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_shop", "img_gacha_02");
			m_trPopupGachaDetail.Find ("BackgroundLeft/ImageState").gameObject.SetActive (true);
			break;
		}
		// For categories 9 and 10, Button1's notice mark is switched on when the configured
		// interval minus the character's current duration is zero or less. For example, an
		// interval of 600 with a duration of 600 gives 0, so the mark shows. A duration of 450
		// gives 150, and the mark is left as the prefab has it.
		if (nItemIndex == 9 || nItemIndex == 10) {
			if (nItemIndex == 9 &&  Config.instance.GameConfig.PickFreeInterval - _character.CurrentFreeItemPickDuration <= 0) {
				m_trPopupGachaDetail.Find ("Button1/ContentsNoticeMark").gameObject.SetActive (true);
			} else if (nItemIndex == 10 && Config.instance.GameConfig.PickPetFreeInterval - _character.CurrentFreePetPickDuration <= 0) {
				m_trPopupGachaDetail.Find ("Button1/ContentsNoticeMark").gameObject.SetActive (true);
			}
			// Free categories hide both price badges and show the coupon badge on Button10.
			// Zeroing the text positions centers the labels once the badges are gone.
			m_trPopupGachaDetail.Find ("Button1/ImageDia").gameObject.SetActive (false);
			m_trPopupGachaDetail.Find ("Button10/ImageDia").gameObject.SetActive (false);
			m_trPopupGachaDetail.Find ("Button10/ImageCoupon").gameObject.SetActive (true);
			m_trPopupGachaDetail.Find ("Button1/Text").GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 0f, 0f);
			m_trPopupGachaDetail.Find ("Button10/Text").GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 0f, 0f);
			m_trPopupGachaDetail.Find ("Button1/Text").GetComponent<Text>().text = Config.instance.Dic ["A21_BTN_103"];
			m_trPopupGachaDetail.Find ("Button10/Text").GetComponent<Text>().text = Config.instance.Dic ["A21_TXT_081"];
			if(nItemIndex == 9) {
				m_trPopupGachaDetail.Find ("Button10/ImageCoupon/Icon").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_shop", "ico_itemgacha_01");
				// The coupon text fills the Dic format A21_TXT_086 with the selected character's
				// count of item 21001 for category 9, or 33001 for category 10.
				m_trPopupGachaDetail.Find ("Button10/ImageCoupon/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic ["A21_TXT_086"], Config.instance.SelectedPlayCharacter.GetItemCount(21001).ToString());
			} else {
				m_trPopupGachaDetail.Find ("Button10/ImageCoupon/Icon").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_shop", "ico_petgacha_01");
				m_trPopupGachaDetail.Find ("Button10/ImageCoupon/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic ["A21_TXT_086"], Config.instance.SelectedPlayCharacter.GetItemCount(33001).ToString());
			}
		} else {
			// Paid categories explicitly hide the notice mark and the coupon badge and show both
			// price badges, whatever the prefab had.
			m_trPopupGachaDetail.Find ("Button1/ContentsNoticeMark").gameObject.SetActive (false);
			m_trPopupGachaDetail.Find ("Button1/ImageDia").gameObject.SetActive (true);
			m_trPopupGachaDetail.Find ("Button10/ImageDia").gameObject.SetActive (true);
			m_trPopupGachaDetail.Find ("Button10/ImageCoupon").gameObject.SetActive (false);
			m_trPopupGachaDetail.Find ("Button1/Text").GetComponent<Text>().text = Config.instance.Dic ["A21_TXT_084"];
			m_trPopupGachaDetail.Find ("Button10/Text").GetComponent<Text>().text = Config.instance.Dic ["A21_TXT_085"];
		}

		// The body text is the Dic entry named by the category's ContentsKey.
		m_trPopupGachaDetail.Find ("BackgroundRight/ViewPort/Content").GetComponent<Text> ().text = Config.instance.Dic [Config.instance.StoreList [3].StoreCategoryList.Find (id => id.CategoryId == m_nGachaCategoryIndex).ContentsKey];

		Button btnClose = m_trPopupGachaDetail.Find ("ButtonClose").GetComponent<Button> ();
		btnClose.onClick.RemoveAllListeners ();
		// Closing destroys the popup root and clears the field, so OpenGachaDetail can open again.
		btnClose.onClick.AddListener (delegate() {
			Destroy (m_trPopupGachaDetail.parent.gameObject);
			m_trPopupGachaDetail = null;
		});

		Button btnPick1 = m_trPopupGachaDetail.Find ("Button1").GetComponent<Button> ();
		Button btnPick10 = m_trPopupGachaDetail.Find ("Button10").GetComponent<Button> ();
		btnPick1.onClick.RemoveAllListeners ();
		btnPick10.onClick.RemoveAllListeners ();

		// Each pick handler sends the request through _gameUI with a count of 1 or 10, using the
		// category id stored in the field. It then closes the popup the same way the close button
		// does.
		btnPick1.onClick.AddListener (delegate() {
			_gameUI.SendPickGacha(m_nGachaCategoryIndex, 1);
			Destroy (m_trPopupGachaDetail.parent.gameObject);
			m_trPopupGachaDetail = null;
		});

		btnPick10.onClick.AddListener (delegate() {
			_gameUI.SendPickGacha(m_nGachaCategoryIndex, 10);
			Destroy (m_trPopupGachaDetail.parent.gameObject);
			m_trPopupGachaDetail = null;
		});
	}

	/// <summary>
	/// Fills Display5's ItemList with one InvenItem slot per pick-available costume. This runs only
	/// while the list has no children, so later calls leave the existing slots untouched.
	/// </summary>
	void CreateDisplay5Costums() {
		Transform displayCostumeTr = _panelBackground.Find ("Displays/Display5/ItemList");
		if (displayCostumeTr.childCount == 0) {
			for (int i = 0; i < Config.instance.PickAvailableCostumeList.Count; i++) {
				// Each slot takes the entry whose SortNo is i+1, so slots follow SortNo 1 through
				// Count whatever the list order. For a list of 3, that means SortNo 1, 2 and 3.
				PickAvailableCostume pickAvailableCostumeInfo = Config.instance.PickAvailableCostumeList.Find(a=>a.SortNo == i+1);
				Transform item = Instantiate<Transform> (Config.instance.LoadBundleAsset<GameObject> ("gui_equipments", "InvenItem").transform);
				item.name = "item" + pickAvailableCostumeInfo.ItemId;
				item.SetParent (displayCostumeTr);
				RectTransform rtItem = item.GetComponent<RectTransform> ();
				rtItem.anchoredPosition3D = Vector3.zero;
				rtItem.localScale = new Vector3 (1f, 1f, 1f);
				// The slot is cleared by ResetSlot before its equipment image is enabled. The
				// HeroItem from SetHeroItem is captured per iteration, and the click handler
				// passes it to OpenGachaHeroItemInfo.
				ResetSlot (item, false);
				item.Find ("ImageEquipment").gameObject.SetActive (true);
				HeroItem heroItemInfo = SetHeroItem (pickAvailableCostumeInfo.ItemId, false);
				item.GetComponent<Button>().onClick.AddListener(delegate () {
					OpenGachaHeroItemInfo(heroItemInfo, 0);
				});
				item.GetComponent<Button>().onClick.AddListener(delegate () {
					OnPlaySound("BTN");
				});

				// The icon sprite is named "item_" plus the ItemId and loaded from the gui_items
				// bundle.
				item.Find ("ImageEquipment").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_items", "item_" + pickAvailableCostumeInfo.ItemId);
				Item itemInfo = Config.instance.ItemList.Find (a => a.ItemId == pickAvailableCostumeInfo.ItemId);
				// The frame sprite is chosen by grade padded to two digits, so grade 3 gives
				// "grd_03" and grade 12 gives "grd_12".
				item.Find ("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + itemInfo.Grade.ToString("D2"));
			}
		}
	}
}
