/*
 * Drives the exchange shop popup: the purchase list, its paging and payment filter, and the setup
 * and refresh of the selling tab. The payment toggles and page buttons change m_nPaymentType or
 * m_nPage and then call SendSearchMarketProducts. Result rows under the scroll content are reused
 * by UpdatePurchaseProduct, which calls CreatePurchaseProduct only when it runs out of rows; both
 * fill a row through AssemblePurchaseProduct, and a click on a row sets m_sPurchaseProductNumber
 * from SearchProductNumber() before SendDetailMarketProduct. InitSell wires the selling tab, and
 * UpdateSellingProduct hands its first data to the CreateSellBoard coroutine until
 * m_bCreateSellBoard is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using ClientCommon;
using DG.Tweening;

public partial class PopupExchangeShopControl : MonoBehaviour
{
	/// <summary>
	/// Keeps at least one payment toggle on. nIndex 2 maps to payment type 1, which the icon switch
	/// below shows as diamond; nIndex 1 maps to type 2, shown as gold. If both toggles are off, the
	/// diamond or gold toggle is turned back on and no search is sent. Otherwise a search is sent;
	/// any other nIndex leaves m_nPaymentType unchanged.
	/// </summary>
	void PreventAllOffWealth(int nIndex)
	{
		Toggle toggleGold = m_trnfDisplay[0].Find("ImageGoldBg/Toggle").GetComponent<Toggle>();
		Toggle toggleDiamond = m_trnfDisplay[0].Find("ImageDiaBg/Toggle").GetComponent<Toggle>();

		if(!toggleGold.isOn && !toggleDiamond.isOn)
		{
			if(nIndex == 2)
			{
				m_nPaymentType = 1;
				toggleDiamond.isOn = true;
			}
			else if(nIndex == 1)
			{
				m_nPaymentType = 2;
				toggleGold.isOn = true;
			}
		}
		else
		{
			if(nIndex == 2)
			{
				m_nPaymentType = 1;
			}
			else if(nIndex == 1)
			{
				m_nPaymentType = 2;
			}

			SendSearchMarketProducts();
		}
	}

	/// <summary>
	/// Page numbers run from 1 to m_nMaxPage. The label is rewritten before the request goes out.
	/// On the first page only a toast is shown and nothing is sent.
	/// </summary>
	void GoToPreviousPage()
	{
		if(m_nPage > 1)
		{
			--m_nPage;
			m_trnfDisplay[0].Find("ImagePageBg/TextPage").GetComponent<Text>().text = string.Format(Config.instance.Dic["A24_TXT_005"], m_nPage, m_nMaxPage);
			SendSearchMarketProducts();
		}
		else
		{
			ToastingEvent(Config.instance.Dic["A24_TXT_006"], 1, ToastPosition.Center);
		}
	}

	/// <summary>
	/// Mirrors GoToPreviousPage. For example, with m_nPage 3 and m_nMaxPage 3, a toast is shown
	/// instead of moving to page 4.
	/// </summary>
	void GoToNextPage()
	{
		if(m_nPage < m_nMaxPage)
		{
			++m_nPage;
			m_trnfDisplay[0].Find("ImagePageBg/TextPage").GetComponent<Text>().text = string.Format(Config.instance.Dic["A24_TXT_005"], m_nPage, m_nMaxPage);
			SendSearchMarketProducts();
		}
		else
		{
			ToastingEvent(Config.instance.Dic["A24_TXT_007"], 1, ToastPosition.Center);
		}
	}

	/// <summary>
	/// Resets the category menus to their first entries. When the first depth-1 category is not on,
	/// this method only turns it on. When it is already on, the menu is closed and the depth-3 menu
	/// is opened with its first category selected; that step is skipped if m_nCategoryDepth is
	/// already 3.
	/// </summary>
	void SetDefaultPurchaseDisplay()
	{
		Toggle category1MajorToggle = m_trnfCategory1.Find("Category0").GetComponent<Toggle>();

		if(m_nCategoryDepth != 1)
		{
			CategoryMenuSwitch(1);
		}

		if(category1MajorToggle.isOn)
		{
			CloseCategoryMenu();

			Toggle category3MajorToggle = m_trnfCategory3.Find("Category0").GetComponent<Toggle>();

			if(m_nCategoryDepth != 3)
			{
				CategoryMenuSwitch(3);

				if(category3MajorToggle.isOn)
				{
					CloseCategoryMenu();
				}
				else
				{
					category3MajorToggle.isOn = true;
				}
			}
		}
		else
		{
			category1MajorToggle.isOn = true;
		}
	}

	/// <summary>
	/// Instantiates a new row from m_objPurchaseProduct under the list content. The click handler
	/// does not capture this product; it reads SearchProductNumber() at click time.
	/// </summary>
	void CreatePurchaseProduct(ClientCommon.PacketData.PDSearchMarketProductItem searchMarketProducts)
	{
		Transform trnfContent = m_trnfDisplay[0].Find("ScrollView/Viewport/Content");
		RectTransform rectPurchaseProduct = CreateObject(m_objPurchaseProduct, trnfContent);
		AssemblePurchaseProduct(rectPurchaseProduct.transform, searchMarketProducts);
		// Clears existing listeners so the row keeps exactly one click handler.
		rectPurchaseProduct.GetComponent<Button>().onClick.RemoveAllListeners();
		rectPurchaseProduct.GetComponent<Button>().onClick.AddListener(() => {
			m_sPurchaseProductNumber = SearchProductNumber();
			SendDetailMarketProduct();
			PlaySound("BTN");
		});
	}

	/// <summary>
	/// Reuses existing rows in order and creates rows only for the excess. With 3 rows and 5
	/// products, rows 0–2 are refilled and shown, and 2 rows are created. With 5 rows and 2
	/// products, rows 2–4 are hidden. With an empty array, every row is hidden.
	/// </summary>
	void UpdatePurchaseProduct(ClientCommon.PacketData.PDSearchMarketProductItem[] searchMarketProducts)
	{
		Transform trnfContent = m_trnfDisplay[0].Find("ScrollView/Viewport/Content");

		for(int pos = 0; pos < searchMarketProducts.Length; ++pos)
		{
			if(trnfContent.childCount > pos)
			{
				AssemblePurchaseProduct(trnfContent.GetChild(pos), searchMarketProducts[pos]);
				// Clears old listeners so a reused row keeps only one handler.
				trnfContent.GetChild(pos).GetComponent<Button>().onClick.RemoveAllListeners();
				trnfContent.GetChild(pos).GetComponent<Button>().onClick.AddListener(() => {
					m_sPurchaseProductNumber = SearchProductNumber();
					SendDetailMarketProduct();
					PlaySound("BTN");
				});
				// Re-enables the row, since an earlier, shorter result may have hidden it.
				trnfContent.GetChild(pos).gameObject.SetActive(true);
			}
			else
			{
				CreatePurchaseProduct(searchMarketProducts[pos]);
			}
		}

		if(searchMarketProducts.Length < trnfContent.childCount)
		{
			for(int pos = searchMarketProducts.Length; pos < trnfContent.childCount; ++pos)
			{
				// Hidden rows are kept rather than destroyed, so a later, longer result can reuse
				// them.
				trnfContent.GetChild(pos).gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Fills one row from a search record according to its type: 1 is gear, 2 is an item, 3 is
	/// gold, 4 is a pet. Rows are reused across types, so each case sets the visibility of the
	/// child objects it relies on explicitly. Unhandled type values leave the row's previous
	/// contents in place.
	/// </summary>
	void AssemblePurchaseProduct(Transform trnfProduct, ClientCommon.PacketData.PDSearchMarketProductItem searchMarketProduct)
	{
		// The row's GameObject name holds the product id.
		trnfProduct.name = searchMarketProduct.productId.ToString();

		switch(searchMarketProduct.type)
		{
		case 1:
			// GearList.Find returns null for an unknown gearId, so the gearId must exist in
			// GearList for .Name to work.
			string gearName = Config.instance.GearList.Find(a => a.GearId == searchMarketProduct.gearId).Name;
			trnfProduct.Find("ImageItemBg/ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + searchMarketProduct.gearId);
			trnfProduct.Find("ImageItemBg/ImageItem").gameObject.SetActive(true);

			if(searchMarketProduct.identified)
			{
				// The grade is padded to two digits, so grade 3 loads "grd_03".
				trnfProduct.Find("ImageItemBg/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + searchMarketProduct.grade.ToString("D2"));
				trnfProduct.Find("Name/TextName").GetComponent<Text>().color = GetColor32FromGrade(searchMarketProduct.grade);

				if(true == searchMarketProduct.blessed)
				{
					// Enchant and awakening levels are shown as one sum. For example, 2 and 1 give
					// "+3", and a sum of 0 omits the suffix.
					if((searchMarketProduct.enchantLevel + searchMarketProduct.awakeningLevel) > 0)
					{
						string text = "{0} {1} +{2}";
						// Blessed gear gets the A24_TXT_050 prefix and an effect overlay that
						// matches its grade.
						trnfProduct.Find("Name/TextName").GetComponent<Text>().text = string.Format(text, Config.instance.Dic["A24_TXT_050"], gearName, searchMarketProduct.enchantLevel + searchMarketProduct.awakeningLevel, searchMarketProduct.battlePower);
					}
					else
					{
						string text = "{0} {1}";
						trnfProduct.Find("Name/TextName").GetComponent<Text>().text = string.Format(text, Config.instance.Dic["A24_TXT_050"], gearName, searchMarketProduct.battlePower);
					}
						
					trnfProduct.Find("ImageItemBg/ImageEffect").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "opt_" + searchMarketProduct.grade.ToString("D2"));
					trnfProduct.Find("ImageItemBg/ImageEffect").gameObject.SetActive(true);
				}
				else
				{
					if((searchMarketProduct.enchantLevel + searchMarketProduct.awakeningLevel) > 0)
					{
						string text = "{0} +{1}";
						trnfProduct.Find("Name/TextName").GetComponent<Text>().text = string.Format(text, gearName, searchMarketProduct.enchantLevel + searchMarketProduct.awakeningLevel, searchMarketProduct.battlePower);
					}
					else
					{
						string text = "{0}";
						trnfProduct.Find("Name/TextName").GetComponent<Text>().text = string.Format(text, gearName, searchMarketProduct.battlePower);
					}
						
					trnfProduct.Find("ImageItemBg/ImageEffect").gameObject.SetActive(false);
				}

				// The lock frame is shown when GetGearEquipable reports that the gear cannot be
				// equipped, taking equipRequirementIgnored into account.
				trnfProduct.Find("ImageItemBg/ImageLockFrame").gameObject.SetActive(!GetGearEquipable(searchMarketProduct.gearId, searchMarketProduct.equipRequirementIgnored));
				trnfProduct.Find("Name/TextPower").GetComponent<Text>().text = string.Format(Config.instance.Dic["A24_TXT_059"], searchMarketProduct.battlePower);
				trnfProduct.Find("Name/TextPower").gameObject.SetActive(true);
				trnfProduct.Find("ImageItemBg/ImageDim").gameObject.SetActive(false);
				trnfProduct.Find("ImageItemBg/ImageIdentified").gameObject.SetActive(false);
				SetTierTextColor(trnfProduct.Find("ImageItemBg/TextCount"), Config.instance.GearList.Find(gear => gear.GearId == searchMarketProduct.gearId));
				trnfProduct.Find("ImageItemBg/TextLevel").gameObject.SetActive(false);
			}
			else
			{
				// Unidentified gear uses the grade-01 frame, wraps its name in A03_TXT_273, hides
				// the power text and shows the dim and identify overlays.
				trnfProduct.Find("ImageItemBg/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
				trnfProduct.Find("Name/TextName").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_273"], gearName);
				trnfProduct.Find("Name/TextName").GetComponent<Text>().color = GetColor32FromGrade(searchMarketProduct.grade);
				trnfProduct.Find("Name/TextPower").gameObject.SetActive(false);
				trnfProduct.Find("ImageItemBg/ImageDim").gameObject.SetActive(true);
				trnfProduct.Find("ImageItemBg/ImageIdentified").gameObject.SetActive(true);
				trnfProduct.Find("ImageItemBg/ImageEffect").gameObject.SetActive(false);
				trnfProduct.Find("ImageItemBg/TextCount").gameObject.SetActive(false);
				trnfProduct.Find("ImageItemBg/ImageLockFrame").gameObject.SetActive(false);
				trnfProduct.Find("ImageItemBg/TextLevel").gameObject.SetActive(false);
			}
				
			// Identified and unidentified gear alike show the tier from GearList.
			trnfProduct.Find("TextTier").GetComponent<Text>().text = Config.instance.GearList.Find(gear => gear.GearId == searchMarketProduct.gearId).Tier.ToString();
			break;

		case 2:
			// ItemList.Find returns null for an unknown ItemId, so the id must be present before
			// Grade and Name are read.
			Item item = Config.instance.ItemList.Find(a => a.ItemId == searchMarketProduct.ItemId);
			trnfProduct.Find("ImageItemBg/ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + searchMarketProduct.ItemId);
			trnfProduct.Find("ImageItemBg/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + item.Grade.ToString("D2"));
			trnfProduct.Find("ImageItemBg/ImageItem").gameObject.SetActive(true);
			// The stack count is shown only for items.
			trnfProduct.Find("ImageItemBg/TextCount").GetComponent<Text>().text = searchMarketProduct.Count.ToString();
			trnfProduct.Find("ImageItemBg/TextCount").gameObject.SetActive(true);
			trnfProduct.Find("Name/TextName").GetComponent<Text>().text = item.Name;
			trnfProduct.Find("Name/TextName").GetComponent<Text>().color = GetColor32FromGrade(1);
			trnfProduct.Find("Name/TextPower").gameObject.SetActive(false);
			trnfProduct.Find("TextTier").GetComponent<Text>().text = "1";
			trnfProduct.Find("ImageItemBg/ImageDim").gameObject.SetActive(false);
			trnfProduct.Find("ImageItemBg/ImageIdentified").gameObject.SetActive(false);
			trnfProduct.Find("ImageItemBg/ImageEffect").gameObject.SetActive(false);
			trnfProduct.Find("ImageItemBg/ImageLockFrame").gameObject.SetActive(false);
			trnfProduct.Find("ImageItemBg/TextLevel").gameObject.SetActive(false);
			break;

		case 3:
			// Gold is displayed with a fixed sprite and the grade-01 frame.
			trnfProduct.Find("ImageItemBg/ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_exchangeshop", "item_25001");
			trnfProduct.Find("ImageItemBg/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
			trnfProduct.Find("ImageItemBg/ImageItem").gameObject.SetActive(true);
			// The format "#,###,##0" renders 1234567 as "1,234,567" and 0 as "0".
			trnfProduct.Find("Name/TextName").GetComponent<Text>().text = string.Format(Config.instance.Dic["A24_TXT_048"], searchMarketProduct.unOwnGold.ToString("#,###,##0"));
			trnfProduct.Find("Name/TextName").GetComponent<Text>().color = GetColor32FromGrade(1);
			trnfProduct.Find("Name/TextPower").gameObject.SetActive(false);
			trnfProduct.Find("TextTier").GetComponent<Text>().text = "1";
			trnfProduct.Find("ImageItemBg/ImageDim").gameObject.SetActive(false);
			trnfProduct.Find("ImageItemBg/ImageIdentified").gameObject.SetActive(false);
			trnfProduct.Find("ImageItemBg/ImageEffect").gameObject.SetActive(false);
			trnfProduct.Find("ImageItemBg/TextCount").gameObject.SetActive(false);
			trnfProduct.Find("ImageItemBg/ImageLockFrame").gameObject.SetActive(false);
			trnfProduct.Find("ImageItemBg/TextLevel").gameObject.SetActive(false);
			break;

		case 4:
			Pet pet = Config.instance.PetList.Find(p => p.PetId == searchMarketProduct.petId);
			trnfProduct.Find("ImageItemBg/ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_pet", "img_pet_" + searchMarketProduct.petId);
			trnfProduct.Find("ImageItemBg/ImageItem").gameObject.SetActive(true);
			// petGrade is offset by one for the frame and the name color, so petGrade 0 uses
			// "grd_01" and grade color 1.
			trnfProduct.Find("ImageItemBg/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + (searchMarketProduct.petGrade+1).ToString("D2"));
			trnfProduct.Find("ImageItemBg/TextLevel").GetComponent<Text>().text = string.Format(Config.instance.Dic["A31_TXT_014"], searchMarketProduct.petLevel);
			trnfProduct.Find("ImageItemBg/TextLevel").gameObject.SetActive(true);
			// The lock is shown when the pet's RequiredHeroLevel is above the selected character's
			// TotalLevel.
			trnfProduct.Find("ImageItemBg/ImageLockFrame").gameObject.SetActive((pet.RequiredHeroLevel > Config.instance.SelectedPlayCharacter.TotalLevel));
			trnfProduct.Find("Name/TextName").GetComponent<Text>().text = pet.Name;
			trnfProduct.Find("Name/TextName").GetComponent<Text>().color = GetColor32FromGrade(searchMarketProduct.petGrade+1);
			trnfProduct.Find("Name/TextPower").GetComponent<Text>().text = string.Format(Config.instance.Dic["A24_TXT_059"], searchMarketProduct.petBattlePower);
			trnfProduct.Find("Name/TextPower").gameObject.SetActive(true);
			trnfProduct.Find("TextTier").GetComponent<Text>().text = "1";
			trnfProduct.Find("ImageItemBg/ImageDim").gameObject.SetActive(false);
			trnfProduct.Find("ImageItemBg/ImageIdentified").gameObject.SetActive(false);
			trnfProduct.Find("ImageItemBg/ImageEffect").gameObject.SetActive(false);
			trnfProduct.Find("ImageItemBg/TextCount").gameObject.SetActive(false);
			break;
		}
			 
		// Type 1 shows the diamond icon and type 2 shows the gold icon. Any other value keeps the
		// sprite a reused row already had.
		switch(searchMarketProduct.paymentMoneyType)
		{
		case 1:
			trnfProduct.Find("ImagePriceBg/ImageWealth").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_exchangeshop", "ico_dia_01");
			break;
		case 2:
			trnfProduct.Find("ImagePriceBg/ImageWealth").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_exchangeshop", "ico_gold_01");
			break;
		}

		// The total price and the unit price use the same thousands-separated format.
		trnfProduct.Find("ImagePriceBg/TextTotal").GetComponent<Text>().text = searchMarketProduct.price.ToString("#,###,##0");
		trnfProduct.Find("ImagePriceBg/TextTotal/TextEach").GetComponent<Text>().text = string.Format(Config.instance.Dic["A24_TXT_049"], searchMarketProduct.unitPrice.ToString("#,###,##0"));
	}

	/// <summary>
	/// Returns the slot number of the selected inventory slot. Gear and Item read m_invenSlot and
	/// Pet reads m_petInvenSlot. The result is -1 when that slot is null or for any other product
	/// type.
	/// </summary>
	int m_nSlotNo
	{
		get
		{
			switch(m_productType)
			{
			case ProductType.Gear:
			case ProductType.Item:
				return m_invenSlot == null? -1 : m_invenSlot.SlotNo;
			case ProductType.Pet:
				return m_petInvenSlot == null? -1 : m_petInvenSlot.SlotNo;
			default:
				return -1;
			}
		}
	}

	/// <summary>
	/// Returns a display name for the product being registered. Gear and Undefined cast the slot
	/// item to HeroGear and Item casts it to HeroItem, so m_invenSlot must hold the matching type.
	/// Gold uses a fixed text, and Pet falls through to an empty string.
	/// </summary>
	string m_sRegisterProductName
	{
		get
		{
			switch(m_productType)
			{
			case ProductType.Gear:
				return ((HeroGear)m_invenSlot.SlotItem).ItemName;
			case ProductType.Item:
				return ((HeroItem)m_invenSlot.SlotItem).Item.Name;
			case ProductType.Gold:
				return Config.instance.Dic["A24_TXT_051"];
			case ProductType.Undefined:
				return ((HeroGear)m_invenSlot.SlotItem).ItemName;
			default:
				return string.Empty;
			}
		}
	}

	/// <summary>
	/// Prepares the selling tab. It loads the row and slot prefabs, localizes the labels, binds the
	/// buttons and the inventory dropdown, and starts the CreateInventory coroutine.
	/// </summary>
	void InitSell()
	{
		m_objSellingProduct = Config.instance.LoadBundleAsset<GameObject>("gui_exchangeshop", "SellingProduct");
		m_objInventorySlot = Config.instance.LoadBundleAsset<GameObject>("gui_exchangeshop", "ExchangeShopItem");

		m_trnfDisplay[1].Find("ButtonGoldSelling/Text").GetComponent<Text>().text = Config.instance.Dic["A24_BTN_038"];
		m_trnfDisplay[1].Find("ButtonArrange/Text").GetComponent<Text>().text = Config.instance.Dic["A24_BTN_039"];
		// The fee rate is scaled by 0.01 before formatting, so a MarketFeeRate of 500 is passed as
		// 5.
		m_trnfDisplay[1].Find("TextCommission").GetComponent<Text>().text = string.Format(Config.instance.Dic["A24_TXT_060"], Config.instance.GameConfig.MarketFeeRate * 0.01f);
		m_trnfDisplay[1].Find("Inventory/ImageTopBg/Dropdown/Viewport/Content/Item/Text").GetComponent<Text>().text = Config.instance.Dic["A24_BTN_066"];
		m_trnfDisplay[1].Find("Inventory/ImageTopBg/Dropdown/Viewport/Content/Pet/Text").GetComponent<Text>().text = Config.instance.Dic["A24_BTN_067"];
		m_trnfDisplay[1].Find("Inventory/ImageTopBg/Dropdown/ButtonCategory/TextIndex").GetComponent<Text>().text = Config.instance.Dic["A24_TXT_062"];

		m_trnfDisplay[1].Find("ButtonGoldSelling").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfDisplay[1].Find("ButtonGoldSelling").GetComponent<Button>().onClick.AddListener(OpenGoldSellPopup);

		m_trnfDisplay[1].Find("ButtonArrange").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfDisplay[1].Find("ButtonArrange").GetComponent<Button>().onClick.AddListener(SendArrangeInventory);

		m_trnfDisplay[1].Find("Inventory/ImageTopBg/Dropdown/ButtonCategory").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfDisplay[1].Find("Inventory/ImageTopBg/Dropdown/ButtonCategory").GetComponent<Button>().onClick.AddListener(SwitchDropdown);
				
		InsertSoundEvent(m_trnfDisplay[1].Find("ButtonGoldSelling"), 1);
		InsertSoundEvent(m_trnfDisplay[1].Find("ButtonArrange"), 1);
		InsertSoundEvent(m_trnfDisplay[1].Find("Inventory/ImageTopBg/Dropdown/ButtonCategory"), 1);

		Transform trnfDropdownContent = m_trnfDisplay[1].Find("Inventory/ImageTopBg/Dropdown/Viewport/Content");
		for(int i = 0; i < trnfDropdownContent.childCount; ++i)
		{
			// The loop index is copied so that each lambda captures its own child index instead of
			// the final loop value.
			int nIndex = i;
			trnfDropdownContent.GetChild(i).GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
			trnfDropdownContent.GetChild(i).GetComponent<Toggle>().onValueChanged.AddListener((bool value) => {
				if(value)
				{
					m_trnfDisplay[1].Find("Inventory/ImageTopBg/Dropdown/ButtonCategory/Text").GetComponent<Text>().text = trnfDropdownContent.GetChild(nIndex).Find("Text").GetComponent<Text>().text;
					SwitchDropdown();
					// The dropdown child's index becomes the selling inventory type, so the order
					// of these children determines which inventory UpdateInventory shows.
					m_nSellingInventoryType = nIndex;
					UpdateInventory();
					InsertSoundEvent(trnfDropdownContent.GetChild(nIndex), 1);
				}
			});
		}

		m_scrollSnap = m_trnfDisplay[1].Find("Inventory").GetComponent<ScrollSnap>();
		m_scrollSnap.onPageChange += OnSettingScrollSnap;

		// The pet entry appears only when MarketPetSaleable is set, and the costume entry is
		// always hidden.
		m_trnfDisplay[1].Find("Inventory/ImageTopBg/Dropdown/Viewport/Content/Pet").gameObject.SetActive(Config.instance.GameConfig.MarketPetSaleable);
		m_trnfDisplay[1].Find("Inventory/ImageTopBg/Dropdown/Viewport/Content/Costume").gameObject.SetActive(false);

		StartCoroutine(CreateInventory());

		// When MarketMoneyTypeServerSetting is true, the server-provided MarketMoneyType decides;
		// otherwise GameConfig does. In diamond-only mode the gold selling button is hidden and
		// the arrange button is moved to (-216, -10, 0).
		if (Config.instance.MarketMoneyTypeServerSetting && Config.instance.MarketMoneyType == (int)MarketMoneyType.Diamond)
		{
			m_trnfDisplay[1].Find("ButtonGoldSelling").gameObject.SetActive (false);
			m_trnfDisplay[1].Find("ButtonArrange").GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-216, -10, 0);
		}
		else if (!Config.instance.MarketMoneyTypeServerSetting && Config.instance.GameConfig.MarketMoneyType == (int)MarketMoneyType.Diamond)
		{
			m_trnfDisplay[1].Find("ButtonGoldSelling").gameObject.SetActive (false);
			m_trnfDisplay[1].Find("ButtonArrange").GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-216, -10, 0);
		}

	}

	/// <summary>
	/// The first call starts CreateSellBoard with its data and returns. Later calls made while
	/// m_coroutineSelling is set and the board is still unbuilt are ignored. Once
	/// m_bCreateSellBoard is true, the existing board slots are refilled.
	/// </summary>
	void UpdateSellingProduct(ClientCommon.PacketData.PDMarketProductItem[] marketProducts)
	{
		if(!m_bCreateSellBoard)
		{
			if(m_coroutineSelling == null && !m_bCreateSellBoard)
			{
				m_coroutineSelling = StartCoroutine(CreateSellBoard(marketProducts));
			}
			return;
		}

		Transform trnfContent = m_trnfDisplay[1].Find("SellBoard/Viewport/Content");

		// Walks all k_nSellingProductMaxCount slots, so the content must have at least that many
		// children. Slots beyond the data are reset by RollBackSellingProduct.
		for(int pos = 0; pos < k_nSellingProductMaxCount; ++pos)
		{
			if(pos < marketProducts.Length)
			{
				AssembleSellingProduct(trnfContent.GetChild(pos), marketProducts[pos]);
				trnfContent.GetChild(pos).GetComponent<Button>().onClick.RemoveAllListeners();
				// As with the purchase rows, the handler reads SearchProductNumber() at click time
				// rather than capturing the product.
				trnfContent.GetChild(pos).GetComponent<Button>().onClick.AddListener(() => {
					m_sSellingProductNumber = SearchProductNumber();
					SendMarketProduct();
					PlaySound("BTN");
				});
			}
			else
			{
				RollBackSellingProduct(trnfContent.GetChild(pos));
			}
				
			// Every slot, filled or reset, gets the localized A24_TXT_014 text in TextWait.
			trnfContent.GetChild(pos).Find("TextWait").GetComponent<Text>().text = Config.instance.Dic["A24_TXT_014"];
		}
	}
}
