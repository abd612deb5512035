/*
 * Fills the shop's item-detail popup for an exchange product and wires up the pet and costume
 * gacha displays. DisplayShopItemInfo picks a panel by product type: type 1 looks up a gear and
 * fills the undefined-item panel, and type 2 looks up an item and fills the item-info panel.
 * InitPetGacha and InitCostumeGacha clear and re-add every button listener, so calling them again
 * does not stack handlers. Their "get item" handlers swap the single button for the 1x/10x buttons
 * with diamond prices. InitPetOptions shows one text row per positive option, building missing
 * rows from a bundle prefab.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
public partial class PopupGachaShopControl : MonoBehaviour
{
	private void DisplayShopItemInfo(PickPointExchangeProduct product)
	{
		Debug.Log("DisplayQuestHeroItemInfo");
		DisplayPopupEquipmentInfo();
		// Each close button is cleared before CloseEquipmentInfo is added, so reopening the popup
		// leaves exactly one close handler per button.
		_panelEquipmentInfo.Find("EquipmentInfo/ImageUndefinedItem/ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
		_panelEquipmentInfo.Find("EquipmentInfo/ImageUndefinedItem/ButtonClose").GetComponent<Button>().onClick.AddListener(CloseEquipmentInfo);
		_panelEquipmentInfo.Find("EquipmentInfo/ImageItemInfo/ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
		_panelEquipmentInfo.Find("EquipmentInfo/ImageItemInfo/ButtonClose").GetComponent<Button>().onClick.AddListener(CloseEquipmentInfo);
		if (product.Type == 1)
		{
			// List.Find returns null when no gear has this id; the lookup is linear over the whole
			// config list.
			Gear gear = Config.instance.GearList.Find((Gear a) => a.GearId == product.GearId);
			// Only ImageUndefinedItem stays visible for gear products, and its valuation button is
			// hidden.
			_panelEquipmentInfo.Find("EquipmentInfo/ImageEquipmentOptions").gameObject.SetActive(false);
			_panelEquipmentInfo.Find("EquipmentInfo/ImageEquipmentInfo").gameObject.SetActive(false);
			_panelEquipmentInfo.Find("EquipmentInfo/ImageItemInfo").gameObject.SetActive(false);
			_panelEquipmentInfo.Find("EquipmentInfo/ImageUndefinedItem").gameObject.SetActive(true);
			_panelEquipmentInfo.Find("EquipmentInfo/ImageUndefinedItem/ButtonValuation").gameObject.SetActive(false);
			Transform trnfUndefinedItem = _panelEquipmentInfo.Find("EquipmentInfo/ImageUndefinedItem");
			trnfUndefinedItem.Find("ItemName").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_273"], gear.Name);
			Transform trnfItem = trnfUndefinedItem.Find("Item");
			// The icon key is built from the id, e.g. GearId 1203 loads "eqmt_1203"; the frame is
			// always the grd_01 sprite for gear.
			trnfItem.Find("ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + gear.GearId);
			trnfItem.Find("ImageBelong").gameObject.SetActive(true);
			trnfItem.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
			if (gear != null)
			{
				if (gear.IsUltimateGear)
				{
					// Ultimate gear shows the name of the grade whose id is 5 instead of the
					// numeric tier.
					Grade ultimateGrade = Config.instance.GradeList.Find((Grade id) => id.GradeId == 5);
					trnfItem.Find("TextTier").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_447"], ultimateGrade.Name);
				}
				else
				{
					trnfItem.Find("TextTier").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_183"], gear.Tier);
				}
			}
			// Gear types below 200 show the hand row and the type name, e.g. 150 shows them while
			// 200 and above hides all three objects.
			if (gear.GearType < 200)
			{
				trnfItem.Find("TextHand").gameObject.SetActive(true);
				trnfItem.Find("Image").gameObject.SetActive(true);
				trnfItem.Find("TextWeapon").gameObject.SetActive(true);
				if (gear.TwoHand)
				{
					trnfItem.Find("TextHand").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_206"];
				}
				else
				{
					trnfItem.Find("TextHand").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_205"];
				}
				trnfItem.Find("TextWeapon").GetComponent<Text>().text = gear.GearTypeName;
			}
			else
			{
				trnfItem.Find("TextHand").gameObject.SetActive(false);
				trnfItem.Find("Image").gameObject.SetActive(false);
				trnfItem.Find("TextWeapon").gameObject.SetActive(false);
			}
		}
		else if (product.Type == 2)
		{
			_panelEquipmentInfo.Find("EquipmentInfo/ImageEquipmentOptions").gameObject.SetActive(false);
			_panelEquipmentInfo.Find("EquipmentInfo/ImageEquipmentInfo").gameObject.SetActive(false);
			_panelEquipmentInfo.Find("EquipmentInfo/ImageItemInfo").gameObject.SetActive(true);
			_panelEquipmentInfo.Find("EquipmentInfo/ImageUndefinedItem").gameObject.SetActive(false);
			_panelEquipmentInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv").gameObject.SetActive(false);
			// Item products get a fixed 520 preferred height, with the buy button and sell section
			// hidden.
			_panelEquipmentInfo.Find("EquipmentInfo/ImageItemInfo").GetComponent<LayoutElement>().preferredHeight = 520f;
			_panelEquipmentInfo.Find("EquipmentInfo/ImageItemInfo/Buttons/ButtonBuy").gameObject.SetActive(false);
			Transform trnfItemInfo = _panelEquipmentInfo.Find("EquipmentInfo/ImageItemInfo");
			Item item = Config.instance.ItemList.Find((Item a) => a.ItemId == product.ItemId);
			trnfItemInfo.Find("ItemName").GetComponent<Text>().text = item.Name;
			trnfItemInfo.Find("Item/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + item.ItemId);
			// The frame sprite comes from the grade padded to two digits, e.g. Grade 3 loads
			// "grd_03".
			trnfItemInfo.Find("Item/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + item.Grade.ToString("D2"));
			// A count label appears only for positive counts; zero or negative hides it.
			if (product.ItemCount > 0)
			{
				trnfItemInfo.Find("Item/TextCount").gameObject.SetActive(true);
				trnfItemInfo.Find("Item/TextCount").GetComponent<Text>().text = product.ItemCount.ToString();
			}
			else
			{
				trnfItemInfo.Find("Item/TextCount").gameObject.SetActive(false);
			}
			trnfItemInfo.Find("Item/TextJob").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_185"];
			trnfItemInfo.Find("Item/TextJob/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_213"];
			trnfItemInfo.Find("Item/TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A02_TXT_028"], item.CsRequiredHeroLevel);
			trnfItemInfo.Find("SellDiv/TextCount/Stepper/Text").GetComponent<Text>().text = "1";
			int? csRequiredHeroLevel = item.CsRequiredHeroLevel;
			// The red variant is used only when a required level exists and the character's
			// TotalLevel is below it, e.g. required 30 with TotalLevel 25 wraps both labels in the
			// colour template with "FF0000"; a missing requirement falls to the plain branch.
			if (csRequiredHeroLevel.HasValue && _character.TotalLevel < csRequiredHeroLevel.GetValueOrDefault())
			{
				string colorCode = "FF0000";
				trnfItemInfo.Find("Item/TextLvl").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], colorCode, Config.instance.Dic["A03_TXT_186"]);
				trnfItemInfo.Find("Item/TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], colorCode, string.Format(Config.instance.Dic["A03_TXT_059"], item.CsRequiredHeroLevel));
			}
			else
			{
				trnfItemInfo.Find("Item/TextLvl").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_186"];
				trnfItemInfo.Find("Item/TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_059"], item.CsRequiredHeroLevel);
			}
			// The description is set through the panel path rather than trnfItemInfo, but both
			// point at the same ImageItemInfo object.
			_panelEquipmentInfo.Find("EquipmentInfo/ImageItemInfo/TextDescription").GetComponent<Text>().text = item.Description;
			trnfItemInfo.Find("Item/TextType").GetComponent<Text>().text = item.ItemTypeName;
			trnfItemInfo.Find("SellDiv").gameObject.SetActive(false);
			trnfItemInfo.Find("Item/ImageBelong").gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Stops the player's auto mode, replaces the get-item button with the pick buttons, hides the
	/// timer, and shows the 10x diamond price with thousands separators, e.g. 3000 becomes "3,000";
	/// the 1x price label is not touched here.
	/// </summary>
	private void GetPetButtonEvent()
	{
		Transform trnfDisplay1 = _panelBackground.Find("Displays/Display1");
		InGameController.Inst.FindPlayer().playerControl.StopAuto(false);
		trnfDisplay1.Find("ButtonGetItem").gameObject.SetActive(false);
		trnfDisplay1.Find("Buttons").gameObject.SetActive(true);
		trnfDisplay1.Find("TextTimer").gameObject.SetActive(false);
		trnfDisplay1.Find("Buttons/Button10/ImageDia/Text").GetComponent<Text>().text = Config.instance.GameConfig.PickPet10xUnOwnDia.ToString("#,##0");
	}

	/// <summary>
	/// Same swap as the pet display but on Display5, and it writes both the 10x and the 1x costume
	/// prices.
	/// </summary>
	private void GetCostumeButtonEvent()
	{
		Transform trnfDisplay5 = _panelBackground.Find("Displays/Display5");
		InGameController.Inst.FindPlayer().playerControl.StopAuto(false);
		trnfDisplay5.Find("ButtonGetItem").gameObject.SetActive(false);
		trnfDisplay5.Find("Buttons").gameObject.SetActive(true);
		trnfDisplay5.Find("TextTimer").gameObject.SetActive(false);
		trnfDisplay5.Find("Buttons/Button10/ImageDia/Text").GetComponent<Text>().text = Config.instance.GameConfig.PickCostume10xUnOwnDia.ToString("#,##0");
		trnfDisplay5.Find("Buttons/Button1/ImageDia/Text").GetComponent<Text>().text = Config.instance.GameConfig.PickCostume1xUnOwnDia.ToString("#,##0");
	}

	/// <summary>
	/// Sets the costume display's button captions from the dictionary and binds the get-item, 1x
	/// and 10x buttons to their costume handlers.
	/// </summary>
	private void InitCostumeGacha()
	{
		Transform trnfDisplay5 = _panelBackground.Find("Displays/Display5");
		trnfDisplay5.Find("ButtonGetItem/Text").GetComponent<Text>().text = Config.instance.Dic["A21_BTN_069"];
		trnfDisplay5.Find("Buttons/Button10/Text").GetComponent<Text>().text = Config.instance.Dic["A21_BTN_072"];
		trnfDisplay5.Find("Buttons/Button1/Text").GetComponent<Text>().text = Config.instance.Dic["A21_BTN_071"];
		trnfDisplay5.Find("ButtonGetItem").GetComponent<Button>().onClick.RemoveAllListeners();
		trnfDisplay5.Find("ButtonGetItem").GetComponent<Button>().onClick.AddListener(GetCostumeButtonEvent);
		// The sound delegate is added after the action listener, so on each click the action runs
		// before the sound.
		trnfDisplay5.Find("ButtonGetItem").GetComponent<Button>().onClick.AddListener(delegate
		{
			OnPlaySound.Invoke("BTN");
		});
		trnfDisplay5.Find("Buttons/Button1").GetComponent<Button>().onClick.RemoveAllListeners();
		trnfDisplay5.Find("Buttons/Button1").GetComponent<Button>().onClick.AddListener(OnPick1xCostume);
		trnfDisplay5.Find("Buttons/Button1").GetComponent<Button>().onClick.AddListener(delegate
		{
			OnPlaySound.Invoke("BTN");
		});
		trnfDisplay5.Find("Buttons/Button10").GetComponent<Button>().onClick.RemoveAllListeners();
		trnfDisplay5.Find("Buttons/Button10").GetComponent<Button>().onClick.AddListener(OnPick10xCostume);
		trnfDisplay5.Find("Buttons/Button10").GetComponent<Button>().onClick.AddListener(delegate
		{
			OnPlaySound.Invoke("BTN");
		});
	}

	/// <summary>
	/// Same wiring as the costume display on Display1 with the pet pick handlers, then refreshes
	/// the free-pick state and builds the pet list.
	/// </summary>
	private void InitPetGacha()
	{
		Transform trnfDisplay1 = _panelBackground.Find("Displays/Display1");
		trnfDisplay1.Find("ButtonGetItem/Text").GetComponent<Text>().text = Config.instance.Dic["A21_BTN_069"];
		trnfDisplay1.Find("Buttons/Button10/Text").GetComponent<Text>().text = Config.instance.Dic["A21_BTN_072"];
		trnfDisplay1.Find("Buttons/Button1/Text").GetComponent<Text>().text = Config.instance.Dic["A21_BTN_071"];
		trnfDisplay1.Find("ButtonGetItem").GetComponent<Button>().onClick.RemoveAllListeners();
		trnfDisplay1.Find("ButtonGetItem").GetComponent<Button>().onClick.AddListener(GetPetButtonEvent);
		trnfDisplay1.Find("ButtonGetItem").GetComponent<Button>().onClick.AddListener(delegate
		{
			OnPlaySound.Invoke("BTN");
		});
		trnfDisplay1.Find("Buttons/Button1").GetComponent<Button>().onClick.RemoveAllListeners();
		trnfDisplay1.Find("Buttons/Button1").GetComponent<Button>().onClick.AddListener(SendPickPet);
		trnfDisplay1.Find("Buttons/Button1").GetComponent<Button>().onClick.AddListener(delegate
		{
			OnPlaySound.Invoke("BTN");
		});
		trnfDisplay1.Find("Buttons/Button10").GetComponent<Button>().onClick.RemoveAllListeners();
		trnfDisplay1.Find("Buttons/Button10").GetComponent<Button>().onClick.AddListener(SendPickTenPet);
		trnfDisplay1.Find("Buttons/Button10").GetComponent<Button>().onClick.AddListener(delegate
		{
			OnPlaySound.Invoke("BTN");
		});
		// The free-pick check runs before the list is built, in that order, each time the display
		// is initialised.
		CheckPickPetFree();
		CreateGachaPetList();
	}

	/// <summary>
	/// attributes and options are parallel arrays; options is indexed by every attribute position,
	/// so it must be at least as long as attributes.
	/// </summary>
	private void InitPetOptions(Attribute[] attributes, float[] options, Transform parent)
	{
		// Hides rows TextOption0 up to childCount minus three, leaving the last two children out
		// of the count, e.g. six children hide TextOption0 to TextOption3.
		for (int i = 0; i < parent.childCount - 2; i++)
		{
			parent.Find("TextOption" + i).gameObject.SetActive(false);
		}
		for (int i = 0; i < attributes.Length; i++)
		{
			// Options of zero or less are skipped, so their rows stay hidden from the loop above.
			if (options[i] > 0f)
			{
				Transform trnfOption = parent.Find("TextOption" + i);
				string text = string.Empty;
				if (trnfOption == null)
				{
					// A missing row is created from the TextOpt prefab and named TextOption plus
					// its index, so later calls find and reuse it.
					GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(Config.instance.LoadBundleAsset<GameObject>("gui_equipments", "TextOpt"));
					// Index 1 is the first RectTransform below the prefab root, because
					// GetComponentsInChildren lists the root's own component first.
					RectTransform rectTransform = gameObject.GetComponentsInChildren<RectTransform>()[1];
					gameObject.transform.parent = parent;
					gameObject.GetComponent<LayoutElement>().preferredWidth = 220f;
					gameObject.GetComponent<LayoutElement>().preferredHeight = 40f;
					gameObject.GetComponent<RectTransform>().pivot = Vector2.up;
					gameObject.gameObject.layer = LayerMask.NameToLayer("UI");
					gameObject.name = "TextOption" + i;
					gameObject.transform.localPosition = Vector3.zero;
					gameObject.transform.localScale = Vector3.one;
					// The child is anchored at the parent's right-middle, pushed 20 units right,
					// and sized 275 by 50.
					rectTransform.anchorMax = (rectTransform.anchorMin = Vector2.right + 0.5f * Vector2.up);
					rectTransform.anchoredPosition = 20f * Vector2.right;
					rectTransform.gameObject.layer = LayerMask.NameToLayer("UI");
					rectTransform.sizeDelta = 50f * Vector2.up + 275f * Vector2.right;
					trnfOption = gameObject.transform;
				}
				// The five Amp attributes show the value divided by 100 through a dictionary
				// template, e.g. 1250 becomes "12.5"; others use grouped integers, e.g. 12345
				// becomes "12,345" with fractions rounded.
				if (attributes[i] == Attribute.HpAmp || attributes[i] == Attribute.MagicalDefenseAmp || attributes[i] == Attribute.MagicalOffenseAmp || attributes[i] == Attribute.PhysicalDefenseAmp || attributes[i] == Attribute.PhysicalOffenseAmp)
				{
					text = string.Format(Config.instance.Dic["A03_TXT_203"], (options[i] / 100f).ToString());
				}
				else
				{
					text = options[i].ToString("#,###,##0");
				}
				// The row's own Text gets the attribute name looked up by the enum's integer
				// value, and the second Text in the hierarchy gets the value.
				trnfOption.GetComponent<Text>().text = Config.instance.GetAttrName(System.Convert.ToInt32(attributes[i]));
				trnfOption.GetComponentsInChildren<Text>()[1].text = text;
				trnfOption.gameObject.SetActive(true);
			}
		}
	}
}
