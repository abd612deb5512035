/*
 * Fills one row of a market trade log from a PDMarketProductLogItem, and builds and labels the
 * shared info popup. AssembleProductLog branches on the product type to set the row's icon, frame,
 * name, name color and badges. It then fills the buyer, date, payment icon and price, which every
 * type shares, and finally shows the row's sections. CreateInfoPopup instantiates the popup under
 * this object and sets m_bCreateInfoPopup. The two Init…PopupString methods look up children under
 * "PopupInfo", so they need that popup created first; otherwise Find returns null and the chained
 * Find throws.
 */
using System;
using ClientCommon;
using ClientCommon.PacketData;
using UnityEngine;
using UnityEngine.UI;

public partial class PopupExchangeShopControl : MonoBehaviour
{
	/// <summary>
	/// Sets the row's name to the product id as text, then writes every visible field of the row
	/// from the one log entry.
	/// </summary>
	private void AssembleProductLog(Transform trnfLog, PDMarketProductLogItem marketProductLog)
	{
		trnfLog.name = marketProductLog.productId.ToString();
		// Product types 1 to 4 each set the item area; any other value leaves it as it was and
		// goes straight to the shared fields below.
		switch (marketProductLog.productType)
		{
		case 1:
			{
				// Gear icons are looked up by "eqmt_" plus the gear id in the equipment bundle.
				trnfLog.Find("ImageItemBg/ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + marketProductLog.eq_GearId);
				trnfLog.Find("ImageItemBg/ImageItem").gameObject.SetActive(true);
				// Only identified gear shows its real grade frame; unidentified gear gets the
				// lowest frame plus the dim and identified overlays.
				if (marketProductLog.identified)
				{
					// Grade is padded to two digits, so grade 3 loads "grd_03".
					trnfLog.Find("ImageItemBg/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + marketProductLog.eq_GearGrade.ToString("D2"));
					trnfLog.Find("TextName").GetComponent<Text>().color = GetColor32FromGrade(marketProductLog.eq_GearGrade);
					if (marketProductLog.blessed)
					{
						// Enchant and awakening levels are added into one suffix: enchant 5 with
						// awakening 2 shows "+7", and a sum of 0 drops the suffix.
						if (marketProductLog.eq_GearEnchantLevel + marketProductLog.eq_GearAwakeningLevel > 0)
						{
							// Blessed gear puts the A24_TXT_050 text before the gear name.
							trnfLog.Find("TextName").GetComponent<Text>().text = string.Format("{0} {1} +{2}", Config.instance.Dic["A24_TXT_050"], Config.instance.GearList.Find((Gear gear) => gear.GearId == marketProductLog.eq_GearId).Name, marketProductLog.eq_GearEnchantLevel + marketProductLog.eq_GearAwakeningLevel);
						}
						else
						{
							trnfLog.Find("TextName").GetComponent<Text>().text = string.Format("{0} {1}", Config.instance.Dic["A24_TXT_050"], Config.instance.GearList.Find((Gear gear) => gear.GearId == marketProductLog.eq_GearId).Name);
						}
						// Blessed gear also shows a grade-matched "opt_" overlay, which the
						// non-blessed path hides.
						trnfLog.Find("ImageItemBg/ImageEffect").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "opt_" + marketProductLog.eq_GearGrade.ToString("D2"));
						trnfLog.Find("ImageItemBg/ImageEffect").gameObject.SetActive(true);
					}
					else
					{
						if (marketProductLog.eq_GearEnchantLevel + marketProductLog.eq_GearAwakeningLevel > 0)
						{
							trnfLog.Find("TextName").GetComponent<Text>().text = string.Format("{0} +{1}", Config.instance.GearList.Find((Gear gear) => gear.GearId == marketProductLog.eq_GearId).Name, marketProductLog.eq_GearEnchantLevel + marketProductLog.eq_GearAwakeningLevel);
						}
						else
						{
							trnfLog.Find("TextName").GetComponent<Text>().text = Config.instance.GearList.Find((Gear gear) => gear.GearId == marketProductLog.eq_GearId).Name;
						}
						trnfLog.Find("ImageItemBg/ImageEffect").gameObject.SetActive(false);
					}
					trnfLog.Find("ImageItemBg/ImageDim").gameObject.SetActive(false);
					trnfLog.Find("ImageItemBg/ImageIdentified").gameObject.SetActive(false);
					// TextCount is handed to SetTierTextColor with the gear record rather than
					// hidden as in the other branches.
					SetTierTextColor(trnfLog.Find("ImageItemBg/TextCount"), Config.instance.GearList.Find((Gear gear) => gear.GearId == marketProductLog.eq_GearId));
					trnfLog.Find("ImageItemBg/TextLevel").gameObject.SetActive(false);
				}
				else
				{
					// The frame is fixed at "grd_01" here, while the name color still follows the
					// real grade.
					trnfLog.Find("ImageItemBg/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
					// The gear name goes into the {0} slot of the A03_TXT_273 format string.
					trnfLog.Find("TextName").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_273"], Config.instance.GearList.Find((Gear gear) => gear.GearId == marketProductLog.eq_GearId).Name);
					trnfLog.Find("TextName").GetComponent<Text>().color = GetColor32FromGrade(marketProductLog.eq_GearGrade);
					trnfLog.Find("ImageItemBg/ImageDim").gameObject.SetActive(true);
					trnfLog.Find("ImageItemBg/ImageIdentified").gameObject.SetActive(true);
					trnfLog.Find("ImageItemBg/ImageEffect").gameObject.SetActive(false);
					trnfLog.Find("ImageItemBg/TextCount").gameObject.SetActive(false);
					trnfLog.Find("ImageItemBg/TextLevel").gameObject.SetActive(false);
				}
				break;
			}
		case 2:
			{
				// Consumables are looked up by id so the frame and name can come from the item
				// record.
				Item item = Config.instance.ItemList.Find((Item a) => a.ItemId == marketProductLog.cm_ItemId);
				if (item == null)
				{
					// Returning here also skips the buyer, date and price below, so the row keeps
					// whatever those fields held before.
					UnityEngine.Debug.Log("item is null");
					return;
				}
				trnfLog.Find("ImageItemBg/ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + marketProductLog.cm_ItemId);
				trnfLog.Find("ImageItemBg/ImageItem").gameObject.SetActive(true);
				trnfLog.Find("ImageItemBg/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + item.Grade.ToString("D2"));
				// Only this type shows a stack count.
				trnfLog.Find("ImageItemBg/TextCount").GetComponent<Text>().text = marketProductLog.cm_Count.ToString();
				trnfLog.Find("ImageItemBg/TextCount").gameObject.SetActive(true);
				trnfLog.Find("TextName").GetComponent<Text>().text = item.Name;
				// The name color is fixed at grade 1, while the frame above uses the item's own
				// grade.
				trnfLog.Find("TextName").GetComponent<Text>().color = GetColor32FromGrade(1);
				trnfLog.Find("ImageItemBg/ImageDim").gameObject.SetActive(false);
				trnfLog.Find("ImageItemBg/ImageIdentified").gameObject.SetActive(false);
				trnfLog.Find("ImageItemBg/ImageEffect").gameObject.SetActive(false);
				trnfLog.Find("ImageItemBg/TextLevel").gameObject.SetActive(false);
				break;
			}
		case 3:
			{
				// Type 3 always uses the same item icon and lowest frame, whatever the amount.
				trnfLog.Find("ImageItemBg/ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_25001");
				trnfLog.Find("ImageItemBg/ImageItem").gameObject.SetActive(true);
				trnfLog.Find("ImageItemBg/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
				// The gold amount is grouped with commas: 1234567 shows as "1,234,567", and 0
				// shows as "0".
				trnfLog.Find("TextName").GetComponent<Text>().text = string.Format(Config.instance.Dic["A24_TXT_048"], marketProductLog.unOwnGold.ToString("#,###,##0"));
				trnfLog.Find("TextName").GetComponent<Text>().color = GetColor32FromGrade(1);
				trnfLog.Find("ImageItemBg/ImageDim").gameObject.SetActive(false);
				trnfLog.Find("ImageItemBg/ImageIdentified").gameObject.SetActive(false);
				trnfLog.Find("ImageItemBg/ImageEffect").gameObject.SetActive(false);
				trnfLog.Find("ImageItemBg/TextCount").gameObject.SetActive(false);
				trnfLog.Find("ImageItemBg/TextLevel").gameObject.SetActive(false);
				break;
			}
		case 4:
			{
				trnfLog.Find("ImageItemBg/ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_pet", "img_pet_" + marketProductLog.petId);
				trnfLog.Find("ImageItemBg/ImageItem").gameObject.SetActive(true);
				// Pet grade is shifted up by one for the frame and color, so petGrade 0 loads
				// "grd_01" and color grade 1.
				trnfLog.Find("ImageItemBg/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + (marketProductLog.petGrade + 1).ToString("D2"));
				// Only this type shows a level, formatted through A31_TXT_014.
				trnfLog.Find("ImageItemBg/TextLevel").GetComponent<Text>().text = string.Format(Config.instance.Dic["A31_TXT_014"], marketProductLog.petLevel);
				trnfLog.Find("ImageItemBg/TextLevel").gameObject.SetActive(true);
				trnfLog.Find("TextName").GetComponent<Text>().text = Config.instance.PetList.Find((Pet a) => a.PetId == marketProductLog.petId).Name;
				trnfLog.Find("TextName").GetComponent<Text>().color = GetColor32FromGrade(marketProductLog.petGrade + 1);
				trnfLog.Find("ImageItemBg/ImageDim").gameObject.SetActive(false);
				trnfLog.Find("ImageItemBg/ImageIdentified").gameObject.SetActive(false);
				trnfLog.Find("ImageItemBg/ImageEffect").gameObject.SetActive(false);
				trnfLog.Find("ImageItemBg/TextCount").gameObject.SetActive(false);
				break;
			}
		}
		// The buyer name goes through the RTL converter with numbers kept as they are.
		trnfLog.Find("TextBuyer").GetComponent<Text>().text = RTLService.RTL.Convert(marketProductLog.name, RTLService.RTL.NumberFormat.Keep, false);
		// DateTimeOffset.Parse throws FormatException on an unparsable regTime; .DateTime keeps
		// the clock time of the parsed offset, and ToString formats it with the current culture.
		trnfLog.Find("TextDate").GetComponent<Text>().text = DateTimeOffset.Parse(marketProductLog.regTime).DateTime.ToString();
		// Payment type 1 loads "ico_dia_01" and 2 loads "ico_gold_01"; other values keep the
		// current sprite.
		switch (marketProductLog.paymentMoneyType)
		{
		case 1:
			trnfLog.Find("ImagePriceBg/ImageWealth").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_exchangeshop", "ico_dia_01");
			break;
		case 2:
			trnfLog.Find("ImagePriceBg/ImageWealth").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_exchangeshop", "ico_gold_01");
			break;
		}
		// logType picks price color 6 or 8 from GetColor32; other values keep the current color.
		switch (marketProductLog.logType)
		{
		case 1:
			trnfLog.Find("ImagePriceBg/TextTotal").GetComponent<Text>().color = GetColor32(6);
			break;
		case 2:
			trnfLog.Find("ImagePriceBg/TextTotal").GetComponent<Text>().color = GetColor32(8);
			break;
		}
		// The price uses the same comma grouping as the gold name above.
		trnfLog.Find("ImagePriceBg/TextTotal").GetComponent<Text>().text = marketProductLog.price.ToString("#,###,##0");
		// The item area, name and price are switched on only after all content is set.
		trnfLog.Find("ImageItemBg").gameObject.SetActive(true);
		trnfLog.Find("TextName").gameObject.SetActive(true);
		trnfLog.Find("ImagePriceBg").gameObject.SetActive(true);
	}
	/// <summary>
	/// Builds the info popup from its prefab and stretches it over this object.
	/// </summary>
	private void CreateInfoPopup()
	{
		RectTransform component = UnityEngine.Object.Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_exchangeshop", "PopupInfo")).GetComponent<RectTransform>();
		// Instantiate names the clone "PopupInfo(Clone)", so the rename is what lets the
		// "PopupInfo/..." paths in the Init methods find it.
		component.name = "PopupInfo";
		// Parenting keeps the world position by default, so position and scale are reset
		// afterwards.
		component.SetParent(base.transform);
		component.anchoredPosition3D = Vector3.zero;
		component.localScale = Vector3.one;
		// Zero offsets put the popup's edges exactly on its anchors.
		component.offsetMin = Vector2.zero;
		component.offsetMax = Vector2.zero;
		// Records that the popup now exists.
		m_bCreateInfoPopup = true;
	}
	/// <summary>
	/// Writes the localized fixed labels of the gear info and gear options panels.
	/// </summary>
	private void InitGearPopupString()
	{
		Transform transform = base.transform.Find("PopupInfo/ImageEquipmentInfo");
		Transform transform2 = transform.Find("Sections");
		transform2.Find("ItemSection/TextBattlePower").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_050"];
		transform2.Find("QualificationSection/TextQualification").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_279"];
		transform2.Find("QualificationSection/TextJob").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_057"];
		transform2.Find("QualificationSection/TextLvl").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_058"];
		transform2.Find("OptionSection/TextOption").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"];
		// The same variable is pointed at the options scroll content, then set back to the info
		// panel for the buttons.
		transform = base.transform.Find("PopupInfo/ImageEquipmentOptions/Scroll View/Viewport/Content");
		transform.Find("TextOptionChange").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_076"];
		transform.Find("TextOptionRare").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_109"];
		transform.Find("TextOptionRare/TextNo").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_178"];
		transform.Find("TextOptionElement/TextNo").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_179"];
		transform.Find("TextOptionBless").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_173"];
		transform = base.transform.Find("PopupInfo/ImageEquipmentInfo");
		transform.Find("ButtonSection/ButtonPurchase/Text").GetComponent<Text>().text = Config.instance.Dic["A24_BTN_036"];
		transform.Find("ButtonSection/ButtonRegister/Text").GetComponent<Text>().text = Config.instance.Dic["A24_BTN_041"];
	}
	/// <summary>
	/// Writes the localized fixed labels of the item info panel, section by section, through one
	/// reused transform variable.
	/// </summary>
	private void InitItemPopupString()
	{
		Transform trnfItemInfo = base.transform.Find("PopupInfo/ImageItemInfo");
		Transform transform2 = trnfItemInfo.Find("ItemSection");
		transform2.Find("TextJob").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_185"];
		transform2.Find("TextJob/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_213"];
		transform2.Find("TextLvl").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_186"];
		transform2 = trnfItemInfo.Find("PriceSection");
		transform2.Find("TextSellPrice").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_188"];
		transform2 = trnfItemInfo.Find("QuantitySection");
		transform2.Find("TextQuantity").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_193"];
		transform2 = trnfItemInfo.Find("ButtonSection");
		transform2.Find("ButtonPurchase/Text").GetComponent<Text>().text = Config.instance.Dic["A24_BTN_037"];
		transform2.Find("ButtonRegister/Text").GetComponent<Text>().text = Config.instance.Dic["A24_BTN_043"];
	}
}
