/*
 * Builds, fills and hides the exchange shop's info popups: the gear popup's cleanup, an item info
 * panel shared by items and gold bundles, the unknown-gear popup, and the product registration
 * popup's setup. Each popup is a prefab created lazily under this component and guarded by an
 * m_bCreate flag. Its Init string method must run right after creation because every lookup goes
 * by child path. Open methods write text and sprites, then activate the popup. The register
 * properties split m_nQuantity into gold or item count according to m_productType.
 */
using UnityEngine;
using UnityEngine.UI;

#region Popup Exchange Shop

public partial class PopupExchangeShopControl : MonoBehaviour
{
	/// <summary>
	/// Clears the rows generated into both option lists, resets the scroll, and hides the popup
	/// with both equipment panels. Destroy is deferred until the end of the frame, so childCount
	/// stays fixed and indexing by i never skips a child while the loop runs.
	/// </summary>
	void CloseGearPopup()
	{
		Transform trnfPopupInfo = transform.Find("PopupInfo");
		Transform trnfTextOptChange = trnfPopupInfo.Find("ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionChange");
		for (int i = 0; i < trnfTextOptChange.childCount; ++i)
			Destroy(trnfTextOptChange.GetChild(i).gameObject);

		Transform trnfTextOptRare = trnfPopupInfo.Find("ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionRare");
		for (int i = 0; i < trnfTextOptRare.childCount; ++i)
		{
			// Button and TextNo belong to the authored layout rather than to the generated rows,
			// so they are kept for the next fill.
			if (trnfTextOptRare.GetChild(i).name=="Button" || trnfTextOptRare.GetChild(i).name=="TextNo")
			{
				continue;
			}
			Destroy(trnfTextOptRare.GetChild(i).gameObject);
		}

		// In a ScrollRect, 1.0 is the top, so the next opening starts at the first option instead
		// of the last scroll position.
		trnfPopupInfo.Find("ImageEquipmentOptions/Scroll View").GetComponent<ScrollRect>().verticalNormalizedPosition = 1.0f;
		
		// Both panels are deactivated as well as their parent, so an Open method that activates
		// only one panel does not reveal a stale one beside it.
		trnfPopupInfo.gameObject.SetActive(false);
		trnfPopupInfo.Find("ImageEquipmentOptions").gameObject.SetActive(false);
		trnfPopupInfo.Find("ImageEquipmentInfo").gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows ItemInfo for one item stack; nCount is written as-is into the quantity field.
	/// </summary>
	void OpenItemPopup(Item item, int nCount)
	{
		// The first open creates the shared PopupInfo and fills the fixed strings of both the gear
		// and the item panels.
		if (!m_bCreateInfoPopup)
		{
			CreateInfoPopup();
			InitGearPopupString();
			InitItemPopupString();
		}

		Transform trnfPopupInfo = transform.Find("PopupInfo/ImageItemInfo");
		trnfPopupInfo.Find("TextName").GetComponent<Text>().text = item.Name;

		Transform trnfTop = trnfPopupInfo.Find("ItemSection");
		// For this type, integer division followed by multiplication drops the remainder, so every
		// ItemId in the same block of k_nRowsPerPage ids loads one shared sprite.
		if (item.ItemType == 22)
		{
			trnfTop.Find("Item/ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + (item.ItemId / k_nRowsPerPage * k_nRowsPerPage));
		}
		else
		{
			trnfTop.Find("Item/ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + item.ItemId);
		}
		// D2 pads the grade to two digits, so grade 3 loads "grd_03".
		trnfTop.Find("Item/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + item.Grade.ToString("D2"));
		trnfTop.Find("Item/ImageItem").gameObject.SetActive(true);
		trnfTop.Find("Item/ImageBelong").gameObject.SetActive(false);

		// CsRequiredHeroLevel is nullable, and a null requirement takes the normal colour. Only a
		// level above the selected character's TotalLevel gets colour 8.
		if (item.CsRequiredHeroLevel != null && item.CsRequiredHeroLevel > Config.instance.SelectedPlayCharacter.TotalLevel)
		{
			trnfTop.Find("TextLvl").GetComponent<Text>().color = GetColor32(8);
			trnfTop.Find("TextLvl/Text").GetComponent<Text>().color = GetColor32(8);
		}
		else
		{
			trnfTop.Find("TextLvl").GetComponent<Text>().color = GetColor32(1);
			trnfTop.Find("TextLvl/Text").GetComponent<Text>().color = GetColor32(1);
		}
		// For a null requirement, Nullable.ToString yields an empty string, so the template is
		// filled with nothing rather than throwing.
		trnfTop.Find("TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_187"], item.CsRequiredHeroLevel.ToString());
		trnfTop.Find("TextType").GetComponent<Text>().text = item.ItemTypeName;

		trnfTop = trnfPopupInfo.Find("DescriptionSection");
		trnfTop.Find("TextDescription").GetComponent<Text>().text = item.Description;
        trnfTop = trnfPopupInfo.Find("PriceSection");
        // This pattern groups thousands and keeps one digit for zero: 1234567 gives "1,234,567"
        // and 0 gives "0", with separators taken from the current culture.
        trnfTop.Find("TextSellPrice/Text").GetComponent<Text>().text = item.SellingPrice.ToString("#,###,##0");
        trnfTop = trnfPopupInfo.Find("QuantitySection");
		trnfTop.Find("TextQuantity/Text").GetComponent<Text>().text = nCount.ToString();

		transform.Find("PopupInfo").gameObject.SetActive(true);
		trnfPopupInfo.gameObject.SetActive(true);

		// The close button outlives each opening, so runtime listeners are cleared first. Without
		// this, every open would add another CloseItemPopup handler.
		trnfPopupInfo.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
		trnfPopupInfo.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() =>
		{
			CloseItemPopup();
		});
		InsertSoundEvent(trnfPopupInfo.Find("ButtonClose"), 1);
	}
	
	/// <summary>
	/// Reuses the item panel for a gold bundle. lUnownGold fills both the name template and the
	/// quantity, lPrice fills the price, and the level line is fixed at 0 in the normal colour.
	/// </summary>
	void OpenGoldItemPopup(long lUnownGold, long lPrice)
	{
		if (!m_bCreateInfoPopup)
		{
			CreateInfoPopup();
			InitGearPopupString();
			InitItemPopupString();
		}

		Transform trnfPopupInfo = transform.Find("PopupInfo/ImageItemInfo");
		trnfPopupInfo.Find("TextName").GetComponent<Text>().text = string.Format(Config.instance.Dic["A24_TXT_048"], lUnownGold);
        
        Transform trnfTop = trnfPopupInfo.Find("ItemSection");
		trnfTop.Find("Item/ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_exchangeshop", "item_25001");
		trnfTop.Find("Item/ImageItem").gameObject.SetActive(true);
		trnfTop.Find("Item/ImageBelong").gameObject.SetActive(false);
		trnfTop.Find("TextLvl").GetComponent<Text>().color = GetColor32(1);
		trnfTop.Find("TextLvl/Text").GetComponent<Text>().color = GetColor32(1);
		trnfTop.Find("TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_187"], 0);
		trnfTop.Find("TextType").GetComponent<Text>().text = Config.instance.Dic["A24_TXT_051"];

		trnfTop = trnfPopupInfo.Find("DescriptionSection");
		trnfTop.Find("TextDescription").GetComponent<Text>().text = Config.instance.Dic["A24_TXT_052"];
        trnfTop = trnfPopupInfo.Find("PriceSection");
        trnfTop.Find("TextSellPrice/Text").GetComponent<Text>().text = lPrice.ToString("#,###,##0");
		// Gold bundles are paid in diamonds. OpenItemPopup leaves the icon alone; its callers set it
		// for the item's payment with SettingPriceSection right after.
		trnfTop.Find("TextSellPrice/Text/Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_exchangeshop", "ico_dia_01");
		trnfTop = trnfPopupInfo.Find("QuantitySection");
		trnfTop.Find("TextQuantity/Text").GetComponent<Text>().text = lUnownGold.ToString("#,###,##0");

		transform.Find("PopupInfo").gameObject.SetActive(true);
		trnfPopupInfo.gameObject.SetActive(true);

		trnfPopupInfo.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
		trnfPopupInfo.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() =>
		{
			CloseItemPopup();
		});
		InsertSoundEvent(trnfPopupInfo.Find("ButtonClose"), 1);
	}

	/// <summary>
	/// Only deactivates the popup; the panel keeps its texts and sprites until the next Open method
	/// overwrites them.
	/// </summary>
	void CloseItemPopup()
	{
		Transform trnfPopupInfo = transform.Find("PopupInfo");
		trnfPopupInfo.gameObject.SetActive(false);
		trnfPopupInfo.Find("ImageItemInfo").gameObject.SetActive(false);
	}

	/// <summary>
	/// Fills an existing option row: the attribute name goes on the row and the formatted value on
	/// its child "Text". The value is passed as an absolute number, so a sign never comes from the
	/// value itself.
	/// </summary>
	void AssembleInfoOpt(Transform trnfOpt, int nAttributeId, float nOptValue)
	{
		trnfOpt.GetComponent<Text>().text = Config.instance.GetAttrName(nAttributeId);
		trnfOpt.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
	}
	
	/// <summary>
	/// The sign of nOptValue chooses between the two templates: for example, -5 uses A03_TXT_210
	/// with 5. A zero value leaves the child text as it was.
	/// </summary>
	void AssembleInfoOpt(Transform trnfOpt, int nAttributeId, float nOptValue, int nColor)
	{
		trnfOpt.GetComponent<Text>().text = CoverColorToString(nColor, Config.instance.GetAttrName(nAttributeId));
		if (nOptValue > 0)
		{
			trnfOpt.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_209"], GetHaxColor(nColor), Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
		}
		else if (nOptValue < 0)
		{
			trnfOpt.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_210"], GetHaxColor(nColor), Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
		}
	}

	/// <summary>
	/// Clones m_trnfTextOpt as a new row under trnfParent and names it after the attribute. Two
	/// options with the same attribute id therefore give same-named siblings, and a path Find
	/// returns the first of them.
	/// </summary>
	void CreateInfoOpt(Transform trnfParent, int nAttributeId, float nOptValue)
	{
		Transform trnfTextOpt = Instantiate(m_trnfTextOpt, trnfParent.position, Quaternion.identity);
		RectTransform rc = trnfTextOpt.GetComponent<RectTransform>();
		// SetParent keeps world position by default, so the position, offsets, scale and rotation
		// are reset afterwards to lay the clone out in the parent's space.
		rc.SetParent(trnfParent);
		rc.name = "TextOpt" + nAttributeId;
		rc.anchoredPosition3D = new Vector3(0, 0, 0);
		rc.offsetMax = new Vector2(0.0f, 1.0f);
		rc.offsetMin = new Vector2(0.0f, 1.0f);
		rc.localScale = new Vector3(1f, 1f, 1f);
		rc.localEulerAngles = new Vector3(0, 0, 0);

		trnfTextOpt.GetComponent<Text>().text = Config.instance.GetAttrName(nAttributeId);
		trnfTextOpt.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
	}
	
	/// <summary>
	/// Same layout as the plain overload, but with a coloured name and a template chosen by sign. A
	/// zero value keeps the prefab's default child text.
	/// </summary>
	void CreateInfoOpt(Transform trnfParent, int nAttributeId, float nOptValue, int nColor)
	{
		Transform trnfTextOpt = Instantiate(m_trnfTextOpt, trnfParent.position, Quaternion.identity);
		RectTransform rc = trnfTextOpt.GetComponent<RectTransform>();
		rc.SetParent(trnfParent);
		rc.name = "TextOpt" + nAttributeId;
		rc.anchoredPosition3D = new Vector3(0, 0, 0);
		rc.offsetMax = new Vector2(0.0f, 1.0f);
		rc.offsetMin = new Vector2(0.0f, 1.0f);
		rc.localScale = new Vector3(1f, 1f, 1f);
		rc.localEulerAngles = new Vector3(0, 0, 0);

		trnfTextOpt.GetComponent<Text>().text = CoverColorToString(nColor, Config.instance.GetAttrName(nAttributeId));
		if (nOptValue > 0)
		{
			trnfTextOpt.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_209"], GetHaxColor(nColor), Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
		}
		else if (nOptValue < 0)
		{
			trnfTextOpt.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_210"], GetHaxColor(nColor), Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
		}
	}
	
	/// <summary>
	/// The flag makes repeated calls do nothing after the first. Zero offsets stretch the popup
	/// over this component's rect, and the Vector3 values convert to Vector2 by dropping z.
	/// </summary>
	void CreateUndefinedPopup()
	{
		if (m_bCreateUndefinedPopup)
			return;

		Transform trnfPopup = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_exchangeshop", "PopupUndefined")).transform;
		trnfPopup.SetParent(transform);
		trnfPopup.name = "PopupUndefined";
		trnfPopup.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
		trnfPopup.GetComponent<RectTransform>().localScale = Vector3.one;
		trnfPopup.GetComponent<RectTransform>().offsetMin = Vector3.zero;
		trnfPopup.GetComponent<RectTransform>().offsetMax = Vector3.zero;

		m_bCreateUndefinedPopup = true;
	}
	
	/// <summary>
	/// Must run after CreateUndefinedPopup because it finds children by path. The close handler is
	/// wired once here, not on every open.
	/// </summary>
	void InitUndefinedPopupString()
	{
		Transform trnfPopup = transform.Find("PopupUndefined/PopupBackground");
		trnfPopup.Find("ItemSection/TextBattlePower").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_181"];
		trnfPopup.Find("ItemSection/TextBattlePower/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_182"];

		trnfPopup.Find("TextDescription").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_184"];

		trnfPopup.Find("ButtonSection/ButtonRegister/Text").GetComponent<Text>().text = Config.instance.Dic["A24_BTN_045"];
		trnfPopup.Find("ButtonSection/ButtonPurchase/Text").GetComponent<Text>().text = Config.instance.Dic["A24_BTN_036"];
		trnfPopup.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
		trnfPopup.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() =>
		{
			CloseUndefinedPopup();
		});
	}

	//상품 계약의 미지의 무기 정보창
	void OpenUndefinedPopup(HeroGear heroGear)
	{
		// The first open creates the popup and writes its fixed labels before the per-gear fields
		// below are filled.
		if (!m_bCreateUndefinedPopup)
		{
			CreateUndefinedPopup();
			InitUndefinedPopupString();
		}

		Transform trnfPopup = transform.Find("PopupUndefined/PopupBackground");
		trnfPopup.Find("TextName").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_273"], heroGear.ItemName);

		Transform trnfTop = trnfPopup.Find("ItemSection");
		trnfTop.Find("Item/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + heroGear.GearId);
		trnfTop.Find("Item/ImageEquipment").gameObject.SetActive(true);
		
		// The ownership mark is shown only when Owned is true; both branches set it, so it never
		// carries over from the previous gear.
		if (heroGear.Owned == true)
		{
			trnfTop.Find("Item/ImageBelong").gameObject.SetActive(true);
		}
		else
		{
			trnfTop.Find("Item/ImageBelong").gameObject.SetActive(false);
		}

		// The lookup scans GearList linearly. If no gear matches, TextTier keeps whatever text it
		// last held.
		Gear gear = Config.instance.GearList.Find(id=>id.GearId == heroGear.GearId);
		if (gear != null)
		{
			if (gear.IsUltimateGear == true)
			{
				// Ultimate gear shows its grade name in place of a tier number.
				trnfTop.Find("TextTier").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_447"], heroGear.GradeName);
			}
			else
			{
				trnfTop.Find("TextTier").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_183"], heroGear.Tier);
			}
		}
		

		// Integer division groups gear types by hundreds: 105 gives 1 and shows the hand and
		// weapon rows, while 201 gives 2 and hides them.
		if (heroGear.GearType / 100 == 1)
		{
			trnfTop.Find("TextHand").GetComponent<Text>().text = heroGear.TwoHand ? Config.instance.Dic["A03_TXT_206"] : Config.instance.Dic["A03_TXT_205"];
			trnfTop.Find("TextWeapon").GetComponent<Text>().text = heroGear.GearTypeName;
			trnfTop.Find("TextHand").gameObject.SetActive(true);
			trnfTop.Find("TextWeapon").gameObject.SetActive(true);
			trnfTop.Find("Image").gameObject.SetActive(true);
		}
		else
		{
			trnfTop.Find("TextHand").gameObject.SetActive(false);
			trnfTop.Find("TextWeapon").gameObject.SetActive(false);
			trnfTop.Find("Image").gameObject.SetActive(false);
		}
		// The parent of PopupBackground is the PopupUndefined root, which is the object
		// CloseUndefinedPopup deactivates.
		trnfPopup.parent.gameObject.SetActive(true);
	}

	void CloseUndefinedPopup()
	{
		Transform trnfPopupInfo = transform.Find("PopupUndefined");
		trnfPopupInfo.gameObject.SetActive(false);
	}

	#endregion

	#region Popup Product

	/// <summary>
	/// Gold maps to 1 and Pet to 3. Gear, Item, Undefined and any enum value not listed map to 2.
	/// </summary>
	int m_nRegisterProductType
	{
		get
		{
			switch (m_productType)
			{
				case ProductType.Gear:
				case ProductType.Item:
				case ProductType.Undefined:
				return 2;
				case ProductType.Gold:
				return 1;
				case ProductType.Pet:
				return 3;
			}
			return 2;
		}
	}

	/// <summary>
	/// Only a gold listing registers m_nQuantity as gold; the listed non-gold types send 0. A value
	/// not listed in the switch falls back to m_nQuantity.
	/// </summary>
	int m_nRegisterGold
	{
		get
		{
			switch (m_productType)
			{
				case ProductType.Gear:
				case ProductType.Item:
				case ProductType.Undefined:
				case ProductType.Pet:
				return 0;
				case ProductType.Gold:
				return m_nQuantity;
			}
			return m_nQuantity;
		}
	}

	/// <summary>
	/// Mirrors m_nRegisterGold: m_nQuantity goes to the item count for every listed non-gold type
	/// and 0 for Gold. An unlisted value gets m_nQuantity here and in m_nRegisterGold alike.
	/// </summary>
	int m_nRegisterItemCount
	{
		get
		{
			switch (m_productType)
			{
				case ProductType.Gear:
				case ProductType.Item:
				case ProductType.Undefined:
				case ProductType.Pet:
				return m_nQuantity;
				case ProductType.Gold:
				return 0;
			}
			return m_nQuantity;
		}
	}
	
	/// <summary>
	/// Unlike CreateUndefinedPopup, this method has no internal guard. It sets
	/// m_bCreateProductPopup for callers to check, so calling it twice would create a second
	/// PopupProduct.
	/// </summary>
	void CreateProductPopup()
	{
		GameObject goPopup = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_exchangeshop", "PopupProduct"));
		RectTransform rc = goPopup.GetComponent<RectTransform>();
		rc.name = "PopupProduct";
		rc.SetParent(transform);
		rc.anchoredPosition3D = Vector3.zero;
		rc.localScale = Vector3.one;
		rc.offsetMin = Vector2.zero;
		rc.offsetMax = Vector2.zero;
		// The currency toggles' authored places, before a single-currency listing moves one.
		m_vToggleDiaOrigin = rc.Find("PopupBackground/WealthSection/ToggleDia").GetComponent<RectTransform>().anchoredPosition3D;
		m_vToggleGoldOrigin = rc.Find("PopupBackground/WealthSection/ToggleGold").GetComponent<RectTransform>().anchoredPosition3D;
		m_bCreateProductPopup = true;
	}

	/// <summary>
	/// Writes the fixed labels of the product popup. It must follow CreateProductPopup, because
	/// every child is found by path under PopupProduct.
	/// </summary>
	void InitProductString()
	{
		Transform trnfTop = transform.Find("PopupProduct/PopupBackground");

		trnfTop.Find("ItemSection/TextJob").GetComponent<Text>().text = Config.instance.Dic["A24_TXT_017"];
		trnfTop.Find("ItemSection/TextLvl").GetComponent<Text>().text = Config.instance.Dic["A24_TXT_018"];

		trnfTop.Find("QuantitySection/TextTitle").GetComponent<Text>().text = Config.instance.Dic["A24_TXT_020"];
		trnfTop.Find("QuantitySection/TextQuantity").GetComponent<Text>().text = Config.instance.Dic["A24_TXT_021"];
		trnfTop.Find("QuantitySection/ButtonMax/Text").GetComponent<Text>().text = Config.instance.Dic["A24_BTN_044"];

		trnfTop.Find("WealthSection/TextTitle").GetComponent<Text>().text = Config.instance.Dic["A24_TXT_022"];
		trnfTop.Find("WealthSection/ToggleGold/ImageGold/TextGold").GetComponent<Text>().text = Config.instance.Dic["A24_TXT_023"];
		trnfTop.Find("WealthSection/ToggleDia/ImageDia/TextDia").GetComponent<Text>().text = Config.instance.Dic["A24_TXT_024"];

		trnfTop.Find("PriceSection/TextPrice").GetComponent<Text>().text = Config.instance.Dic["A24_TXT_025"];
		trnfTop.Find("PriceSection/ButtonInput/Text").GetComponent<Text>().text = Config.instance.Dic["A24_BTN_064"];

		trnfTop.Find("ButtonSection/ButtonRegister/Text").GetComponent<Text>().text = Config.instance.Dic["A24_BTN_045"];
		trnfTop.Find("ButtonSection/ButtonCancel/Text").GetComponent<Text>().text = Config.instance.Dic["A24_BTN_057"];
	}

	#endregion
}
