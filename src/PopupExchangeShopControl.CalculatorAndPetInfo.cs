/*
 * Builds and drives the exchange shop's secondary popups: the gold sale popup, a numeric keypad
 * shared by quantity and price entry, a simple alert, and a pet detail sheet. Each popup is
 * instantiated from the "gui_exchangeshop" bundle on first use, renamed so later transform.Find
 * path lookups resolve, and then only shown or hidden afterwards, with a m_bCreate* flag recording
 * that it exists. Keypad input accumulates digits in one Text label; on OK the digits are parsed
 * into m_nQuantity or m_nPrice, checked against m_productType, and written back into either the
 * PopupProduct or the PopupGoldSell labels. Button listeners are attached when a popup opens and
 * removed when it closes, so open and close calls must be paired.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public partial class PopupExchangeShopControl : MonoBehaviour
{
	/// <summary>
	/// 사용자가 가지고 있는 현재 골드의 수와 가격을 정해준 뒤 골드 판매 팝업을 연다.
	/// </summary>
	private void OpenGoldProductPopup(long lUnownGold, long lPrice)
	{
		// The popup and its localized strings are built only on first use; later calls reuse the
		// hidden instance.
		if (!m_bCreateGoldSellPopup)
		{
			CreateGoldSellPopup();
			InitGoldSellString();
		}

		// Every lookup below is a hierarchy path, so these child names must match the prefab
		// exactly or Find returns null and the following GetComponent throws.
		Transform popupBG = transform.Find("PopupGoldSell/PopupBackground");
		popupBG.Find("TextTitle").GetComponent<Text>().text = Config.instance.Dic["A24_TXT_044"];
		// The custom format groups thousands and keeps at least one digit, e.g. 1234567 becomes
		// "1,234,567" and 0 becomes "0".
		popupBG.Find("QuantitySection/TextValue").GetComponent<Text>().text = lUnownGold.ToString("#,###,##0");
		// The max and price-input buttons are hidden because here both quantity and price are
		// fixed by the caller.
		popupBG.Find("QuantitySection/ButtonMax").gameObject.SetActive(false);
		SoundClear(popupBG.Find("QuantitySection/TextValue"));
		popupBG.Find("PriceSection/TextValue").GetComponent<Text>().text = lPrice.ToString("#,###,##0");
		popupBG.Find("PriceSection/ButtonPriceInput").gameObject.SetActive(false);
		SoundClear(popupBG.Find("PriceSection/TextValue"));
		// Hiding every action button must come before BringUpCancelButton, otherwise the cancel
		// button it shows would be switched off and lose its listener again.
		HideAllButton(popupBG);
		BringUpCancelButton(popupBG, ProductType.Gold);
		popupBG.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
		// Listeners are cleared first so that reopening the popup does not stack a second close
		// handler.
		popupBG.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(CloseGoldProductPopup);
		popupBG.parent.gameObject.SetActive(true);
	}

	private void CloseGoldProductPopup()
	{
		Transform popupBG = transform.Find("PopupGoldSell/PopupBackground");
		// Deactivating the parent hides the whole PopupGoldSell object, not only its background.
		popupBG.parent.gameObject.SetActive(false);
	}

	/// <summary>
	/// 수량 조절 팝업과 가격 조정 팝업에서 사용되는 계산기 팝업을 생성한다.
	/// </summary>
	private void CreateCalculatorPopup()
	{
		// Creates the keypad popup shared by quantity and price entry and stretches it over this
		// control.
		RectTransform calculatorPopup = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_exchangeshop", "PopupCalculator")).GetComponent<RectTransform>();
		// Instantiate appends "(Clone)" to the name, so renaming is what lets the
		// "PopupCalculator/..." paths used elsewhere find it.
		calculatorPopup.name = "PopupCalculator";
		calculatorPopup.SetParent(transform);
		// Zero offsets and unit scale make the popup fill its new parent no matter where the
		// prefab was authored.
		calculatorPopup.anchoredPosition3D = Vector3.zero;
		calculatorPopup.localScale = Vector3.one;
		calculatorPopup.offsetMin = Vector2.zero;
		calculatorPopup.offsetMax = Vector2.zero;

		// The Open methods check this flag to decide whether to create the popup or reuse it.
		m_bCreateCalculatorPopup = true;
	}

	/// <summary>
	/// 계산기 팝업에 들어갈 문자열들을 지역화 해준다.
	/// </summary>
	private void InitCalculatorPopupString()
	{
		// Called once right after creation; the digit keys and OK key read their captions from the
		// localization dictionary.
		Transform numberList = transform.Find("PopupCalculator/PopupBackground/NumberList");

		numberList.Find("Button1/Text").GetComponent<Text>().text = Config.instance.Dic["A24_BTN_046"];
		numberList.Find("Button2/Text").GetComponent<Text>().text = Config.instance.Dic["A24_BTN_047"];
		numberList.Find("Button3/Text").GetComponent<Text>().text = Config.instance.Dic["A24_BTN_048"];
		numberList.Find("Button4/Text").GetComponent<Text>().text = Config.instance.Dic["A24_BTN_049"];
		numberList.Find("Button5/Text").GetComponent<Text>().text = Config.instance.Dic["A24_BTN_050"];
		numberList.Find("Button6/Text").GetComponent<Text>().text = Config.instance.Dic["A24_BTN_051"];
		numberList.Find("Button7/Text").GetComponent<Text>().text = Config.instance.Dic["A24_BTN_052"];
		numberList.Find("Button8/Text").GetComponent<Text>().text = Config.instance.Dic["A24_BTN_053"];
		numberList.Find("Button9/Text").GetComponent<Text>().text = Config.instance.Dic["A24_BTN_054"];
		numberList.Find("Button0/Text").GetComponent<Text>().text = Config.instance.Dic["A24_BTN_055"];
		numberList.Find("ButtonOk/Text").GetComponent<Text>().text = Config.instance.Dic["A24_BTN_056"];
	}

	/// <summary>
	/// 계산기 팝업을 생성하고 PopupProduct에서 이 팝업이 들어갈 수 있도록 팝업의 서브 팝업들을 조절한다.
	/// </summary>
	private void OpenQuantityPopup()
	{
		// Quantity and price entry share the same popup and label, and only the title and the OK
		// handler differ.
		if (!m_bCreateCalculatorPopup)
		{
			CreateCalculatorPopup();
			InitCalculatorPopupString();
		}

		Text textQuantity = transform.Find("PopupCalculator/PopupBackground/ImageQuantity/Text").GetComponent<Text>();
		Transform popupBG = transform.Find("PopupCalculator/PopupBackground");
		Transform numberList = popupBG.Find("NumberList");

		popupBG.Find("TextTitle").GetComponent<Text>().text = Config.instance.Dic["A24_TXT_026"];

		// The entry starts from 0, which InputNumber treats as empty, so the first digit replaces
		// it.
		m_nQuantity = 0;
		textQuantity.text = m_nQuantity.ToString();

		// Keys Button0 to Button9 are bound here; tmpIndex gives each lambda its own copy of the
		// digit instead of the shared loop variable.
		for (int i = 0; i <= 9; i++)
		{
			int tmpIndex = i;
			numberList.Find("Button" + tmpIndex).GetComponent<Button>().onClick.AddListener(delegate
			{
				InputNumber(textQuantity, tmpIndex);
			});

			InsertSoundEvent(numberList.Find("Button" + tmpIndex), 1);
		}

		numberList.Find("ButtonDel").GetComponent<Button>().onClick.AddListener(delegate
		{
			InputDelete(textQuantity);
		});

		// OK parses the label into m_nQuantity, clamps it, and closes the keypad.
		numberList.Find("ButtonOk").GetComponent<Button>().onClick.AddListener(delegate
		{
			InputQuantityOK(textQuantity);
		});

		// Listeners are added without clearing, so each open relies on CloseQuantityPopup having
		// removed the ones from the previous open.
		transform.Find("PopupCalculator/PopupBackground/ButtonClose").GetComponent<Button>().onClick.AddListener(delegate
		{
			CloseQuantityPopup();
		});

		InsertSoundEvent(numberList.Find("ButtonDel"), 1);
		InsertSoundEvent(numberList.Find("ButtonOk"), 1);
		InsertSoundEvent(transform.Find("PopupCalculator/PopupBackground/ButtonClose"), 1);
		// Moving to the last sibling draws the keypad above the product popup it was opened from.
		popupBG.parent.SetAsLastSibling();
		popupBG.parent.gameObject.SetActive(true);
	}

	/// <summary>
	/// Undoes everything OpenQuantityPopup attached, so the same buttons can be rebound by the
	/// price popup.
	/// </summary>
	private void CloseQuantityPopup()
	{
		Text textQuantity = transform.Find("PopupCalculator/PopupBackground/ImageQuantity/Text").GetComponent<Text>();
		Transform numberList = transform.Find("PopupCalculator/PopupBackground/NumberList");
		
		for (int i = 0; i <= 9; i++)
		{
			numberList.Find("Button" + i).GetComponent<Button>().onClick.RemoveAllListeners();
		}

		numberList.Find("ButtonDel").GetComponent<Button>().onClick.RemoveAllListeners();
		numberList.Find("ButtonOk").GetComponent<Button>().onClick.RemoveAllListeners();
		transform.Find("PopupCalculator/PopupBackground/ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();

		// Clearing the label leaves no stale digits visible the next time the keypad appears.
		textQuantity.text = string.Empty;
		transform.Find("PopupCalculator").gameObject.SetActive(false);
	}

	/// <summary>
	/// Works like OpenQuantityPopup on the same keypad objects, but uses the price title and routes
	/// OK to InputPriceOK.
	/// </summary>
	private void OpenPricePopup()
	{
		if (!m_bCreateCalculatorPopup)
		{
			CreateCalculatorPopup();
			InitCalculatorPopupString();
		}

		// Price is typed into the same ImageQuantity label the quantity entry uses.
		Text textPrice = transform.Find("PopupCalculator/PopupBackground/ImageQuantity/Text").GetComponent<Text>();
		Transform popupBG = transform.Find("PopupCalculator/PopupBackground");
		Transform numberList = popupBG.Find("NumberList");

		popupBG.Find("TextTitle").GetComponent<Text>().text = Config.instance.Dic["A24_TXT_037"];

		// The price resets to 0 on every open, so earlier entries are not carried over.
		m_nPrice = 0;
		textPrice.text = m_nPrice.ToString();

		for (int i = 0; i <= 9; i++)
		{
			int tmpIndex = i;
			numberList.Find("Button" + tmpIndex).GetComponent<Button>().onClick.AddListener(delegate
			{
				InputNumber(textPrice, tmpIndex);
			});

			InsertSoundEvent(numberList.Find("Button" + tmpIndex), 1);
		}

		numberList.Find("ButtonDel").GetComponent<Button>().onClick.AddListener(delegate
		{
			InputDelete(textPrice);
		});

		numberList.Find("ButtonOk").GetComponent<Button>().onClick.AddListener(delegate
		{
			InputPriceOK(textPrice);
		});

		transform.Find("PopupCalculator/PopupBackground/ButtonClose").GetComponent<Button>().onClick.AddListener(delegate
		{
			ClosePricePopup();
		});

		InsertSoundEvent(numberList.Find("ButtonDel"), 1);
		InsertSoundEvent(numberList.Find("ButtonOk"), 1);
		InsertSoundEvent(transform.Find("PopupCalculator/PopupBackground/ButtonClose"), 1);
		popupBG.parent.SetAsLastSibling();
		popupBG.parent.gameObject.SetActive(true);
	}

	/// <summary>
	/// Removes the price bindings and hides the shared keypad, mirroring CloseQuantityPopup.
	/// </summary>
	private void ClosePricePopup()
	{
		Text textPrice = transform.Find("PopupCalculator/PopupBackground/ImageQuantity/Text").GetComponent<Text>();
		Transform numberList = transform.Find("PopupCalculator/PopupBackground/NumberList");

		for (int i = 0; i <= 9; i++)
		{
			numberList.Find("Button" + i).GetComponent<Button>().onClick.RemoveAllListeners();
		}

		numberList.Find("ButtonDel").GetComponent<Button>().onClick.RemoveAllListeners();
		numberList.Find("ButtonOk").GetComponent<Button>().onClick.RemoveAllListeners();
		transform.Find("PopupCalculator/PopupBackground/ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();

		textPrice.text = string.Empty;
		transform.Find("PopupCalculator").gameObject.SetActive(false);
	}

	/// <summary>
	/// 입력 시 날라가는 파라미터는 입력을 받으려는 텍스트 필드와 입력을 받으려는 번호
	/// </summary>
	private void InputNumber(Text textField, int nNumber)
	{
		// A label reading "0" counts as empty: the pressed digit replaces it, so pressing 0 there
		// leaves "0" and no leading zeros build up.
		if (textField.text == "0")
		{
			textField.text = nNumber.ToString();
		}
		else if (textField.text.Length < m_nLimit)
		{
			textField.text += nNumber;
		}
		else
		{
			// Once the limit is reached the next key press resets the entry to "0"; e.g. with
			// m_nLimit 3, "527" plus any digit becomes "0".
			textField.text = "0";
		}
	}

	/// <summary>
	/// 삭제 버튼을 눌렀을 때 한칸씩 지워지게 함
	/// </summary>
	private void InputDelete(Text textField)
	{
		// Deleting from "0" keeps "0", so the label is never blank.
		if (textField.text == "0")
		{
			textField.text = "0";
		}
		else
		{
			// Drops the last character, e.g. "527" becomes "52".
			textField.text = textField.text.Remove(textField.text.Length - 1);

			// Removing the only digit would leave an empty string that int.Parse in the OK
			// handlers cannot read, so it falls back to "0".
			if (textField.text.Length < 1)
			{
				textField.text = "0";
			}
		}
	}

	/// <summary>
	/// 수량 조절의 팝업일 때 사용하는 메서드
	/// </summary>
	private void InputQuantityOK(Text textField)
	{
		// The label holds only digits and is never empty, because InputNumber and InputDelete are
		// its only editors while the keypad is open.
		m_nQuantity = int.Parse(textField.text);

		switch (m_productType)
		{
			case ProductType.Gear:
			case ProductType.Item:
			case ProductType.Undefined:
				{
					// Inventory-based products are limited to the number of entries in m_invenSlot
					// and to at least 1; e.g. with 4 slots, 10 becomes 4 and 0 becomes 1.
					if (m_nQuantity > m_invenSlot.Count)
					{
						m_nQuantity = m_invenSlot.Count;
					}
					else if (m_nQuantity <= 0)
					{
						// An entry of 0 is raised to 1, even when the slot count itself is 0.
						m_nQuantity = 1;
					}
				}
				break;

			case ProductType.Gold:
				{
					// Gold is limited to the selected character's current gold, cast down to int.
					if (m_nQuantity > Config.instance.SelectedPlayCharacter.Gold)
					{
						m_nQuantity = (int)Config.instance.SelectedPlayCharacter.Gold;
					}
					else if (m_nQuantity <= 0)
					{
						m_nQuantity = 1;
					}
				}
				break;

			case ProductType.Pet:
				{
					// Pets are always handled one at a time, so any typed amount becomes 1.
					m_nQuantity = 1;
				}
				break;
		}

		// The clamped value is shown before the keypad closes and its listeners are removed.
		AdaptQuantityToProduct();
		CloseQuantityPopup();
	}

	/// <summary>
	/// 가격 조절의 팝업일 때 사용하는 메서드
	/// </summary>
	private void InputPriceOK(Text textField)
	{
		// Price has no range check here; the parsed value goes straight to the display.
		m_nPrice = int.Parse(textField.text);

		AdaptPriceToProduct();
		ClosePricePopup();
	}

	/// <summary>
	/// 수량 입력 버튼을 이용하여 입력한 수량에 대한 유효성 검사를 통과한 이후
	/// Product에 관련된 수량 정보를 변경하는 메서드
	/// </summary>
	private void AdaptQuantityToProduct()
	{
		// The product type decides which popup's label shows the quantity: PopupProduct for items,
		// gear, pets and undefined types, and PopupGoldSell for gold.
		switch (m_productType)
		{
			case ProductType.Gear:
			case ProductType.Item:
			case ProductType.Undefined:
			case ProductType.Pet:
				{
					transform.Find("PopupProduct/PopupBackground/QuantitySection/ButtonValue/TextQuantity")
					.GetComponent<Text>().text = m_nQuantity.ToString("#,###,##0");
				}
				break;

			case ProductType.Gold:
				{
					transform.Find("PopupGoldSell/PopupBackground/QuantitySection/TextValue")
					.GetComponent<Text>().text = m_nQuantity.ToString("#,###,##0");
				}
				break;
		}
	}

	/// <summary>
	/// 가격 조정 버튼을 이용하여 조정한 최종 가격을 팝업에 표시하는 메서드
	/// </summary>
	private void AdaptPriceToProduct()
	{
		// Uses the same split as AdaptQuantityToProduct, writing the price with the same thousands
		// format.
		switch (m_productType)
		{
			case ProductType.Gear:
			case ProductType.Item:
			case ProductType.Undefined:
			case ProductType.Pet:
				{
					transform.Find("PopupProduct/PopupBackground/PriceSection/TextValue")
					.GetComponent<Text>().text = m_nPrice.ToString("#,###,##0");
				}
				break;

			case ProductType.Gold:
				{
					transform.Find("PopupGoldSell/PopupBackground/PriceSection/TextValue")
					.GetComponent<Text>().text = m_nPrice.ToString("#,###,##0");
				}
				break;
		}
	}

	/// <summary>
	/// 뒤인 가격 조절 버튼 누를때 사용하는 알림 팝업 생성
	/// </summary>
	private void CreateAlertPopup()
	{
		// Creates the alert popup once and fills its parent the same way as the keypad; the rename
		// keeps "PopupAlert/..." lookups working.
		RectTransform alertPopup = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_exchangeshop", "PopupAlert")).GetComponent<RectTransform>();
		alertPopup.name = "PopupAlert";
		alertPopup.SetParent(transform);
		alertPopup.anchoredPosition3D = Vector3.zero;
		alertPopup.localScale = Vector3.one;
		alertPopup.offsetMin = Vector2.zero;
		alertPopup.offsetMax = Vector2.zero;

		m_bCreateAlertPopup = true;
	}

	/// <summary>
	/// 팝업에 들어갈 문자열들을 지역화 해준다.
	/// </summary>
	private void InitAlertString()
	{
		// Fills the title, message and apply caption, which stay fixed for every later open.
		Transform popupBG = transform.Find("PopupAlert/PopupBackground");
		popupBG.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A24_NAME_002"];
		popupBG.Find("Display/Text").GetComponent<Text>().text = Config.instance.Dic["A24_TXT_015"];
		popupBG.Find("ButtonApply/Text").GetComponent<Text>().text = Config.instance.Dic["A24_BTN_040"];
	}

	/// <summary>
	/// 알림 팝업을 오픈한다
	/// </summary>
	private void OpenAlertPopup()
	{
		// Creates the alert on first use, then resets both button handlers before showing it.
		if (!m_bCreateAlertPopup)
		{
			CreateAlertPopup();
			InitAlertString();
		}

		Transform popupBG = transform.Find("PopupAlert/PopupBackground");
		popupBG.Find("ButtonApply").GetComponent<Button>().onClick.RemoveAllListeners();
		popupBG.Find("ButtonApply").GetComponent<Button>().onClick.AddListener(ApplyAlertPopup);
		popupBG.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
		popupBG.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(CloseAlertPopup);
		popupBG.parent.gameObject.SetActive(true);
	}

	/// <summary>
	/// 알림 팝업을 닫는 메서드
	/// </summary>
	private void CloseAlertPopup()
	{
		Transform popupBG = transform.Find("PopupAlert/PopupBackground");
		popupBG.parent.gameObject.SetActive(false);
	}

	/// <summary>
	/// 알림 팝업의 확인 버튼을 누르면 해당 팝업을 닫는뎅
	/// </summary>
	private void ApplyAlertPopup()
	{
		// Confirming has no further effect; it hides the alert just like the close button.
		CloseAlertPopup();
	}

	/// <summary>
	/// 범용 펫 설명 팝업을 생성한다.
	/// </summary>
	private void CreatePeyInfoPopup()
	{
		// Builds the pet detail sheet; unlike the other Create methods it leaves setting its
		// creation flag to OpenPetInfoPopup.
		RectTransform rectTransTmp = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_exchangeshop", "PopupPetInfo")).GetComponent<RectTransform>();
		rectTransTmp.name = "PopupPetInfo";
		rectTransTmp.SetParent(transform);
		rectTransTmp.anchoredPosition3D = Vector3.zero;
		rectTransTmp.localScale = Vector3.one;
		rectTransTmp.offsetMin = Vector2.zero;
		rectTransTmp.offsetMax = Vector2.zero;
	}

	/// <summary>
	/// 팝업에 들어갈 문자열들을 지역화 해준다.
	/// </summary>
	private void InitPetInfoPopup()
	{
		// Sets the fixed captions and the close handler, which is why it runs only once, together
		// with creation.
		Transform transfBasicOption = transform.Find("PopupPetInfo/BasicOption");
		Transform transfAdditionalOption = transform.Find("PopupPetInfo/AdditionalOption");

		transfBasicOption.Find("Sections/PetSection/TextBP").GetComponent<Text>().text = Config.instance.Dic["A31_TXT_020"];
		transfBasicOption.Find("Sections/QualificationSection/TextQualification").GetComponent<Text>().text = Config.instance.Dic["A31_TXT_022"];
		transfBasicOption.Find("Sections/QualificationSection/TextJob").GetComponent<Text>().text = Config.instance.Dic["A31_TXT_023"];
		transfBasicOption.Find("Sections/QualificationSection/TextLevel").GetComponent<Text>().text = Config.instance.Dic["A31_TXT_024"];
		transfBasicOption.Find("Sections/QualificationSection/TextJob/TextValue").GetComponent<Text>().text = Config.instance.Dic["A31_TXT_025"];
		transfBasicOption.Find("Sections/OptionSection/TextOption").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"];
		transfBasicOption.Find("Sections/ButtonSection/ButtonPurchase/Text").GetComponent<Text>().text = Config.instance.Dic["A24_BTN_036"];
		transfBasicOption.Find("Sections/ButtonSection/ButtonRegister/Text").GetComponent<Text>().text = Config.instance.Dic["A24_BTN_041"];

		transfAdditionalOption.Find("RaritySection/TextQualification").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_109"];

		transfBasicOption.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
		transfBasicOption.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(ClosePetInfoPopup);

		InsertSoundEvent(transfBasicOption.Find("ButtonClose"), 1);
	}

	/// <summary>
	/// 범용 팝업 정보를 세팅한뒤 팝업창을 오픈해줌
	/// </summary>
	private void OpenPetInfoPopup(HeroPet heroPet)
	{
		// The flag is set here, right after creation and localization, so both happen on the first
		// open only.
		if (!m_bCreatePetInfo)
		{
			CreatePeyInfoPopup();
			InitPetInfoPopup();
			m_bCreatePetInfo = true;
		}

		Transform transfBasicOption = transform.Find("PopupPetInfo/BasicOption");
		Transform transfAdditionalOption = transform.Find("PopupPetInfo/AdditionalOption");

		// One dictionary is reused for the basic stats and then the additional options; it is
		// cleared before each set.
		Dictionary<Attribute, float>				mapAttribute = new Dictionary<Attribute, float>();
		Dictionary<Attribute, float>.Enumerator		mapAttrIter;
		int											nIndex = 0;

		// Title
		transfBasicOption.Find("TextName").GetComponent<Text>().text = heroPet.Pet.Name;
		// Grade color and frame sprite both use PhaseId + 1, e.g. PhaseId 2 gives grade 3 and the
		// sprite "grd_03".
		transfBasicOption.Find("TextName").GetComponent<Text>().color = ColorUtility.GetGradeColor32(heroPet.Pet.PhaseId + 1);

		// Pet
		transfBasicOption.Find("Sections/PetSection/Slot/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + (heroPet.Pet.PhaseId + 1).ToString("D2"));
		transfBasicOption.Find("Sections/PetSection/Slot/ImagePet").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_pet", "img_pet_" + heroPet.PetId);
		transfBasicOption.Find("Sections/PetSection/Slot/ImagePet").gameObject.SetActive(true);
		transfBasicOption.Find("Sections/PetSection/Slot/TextLevel").GetComponent<Text>().text = string.Format(Config.instance.Dic["A31_TXT_014"], heroPet.Level);
		transfBasicOption.Find("Sections/PetSection/TextBP/TextValue").GetComponent<Text>().text = heroPet.BattlePower.ToString("#,###,##0");
		transfBasicOption.Find("Sections/PetSection/TextGrade").GetComponent<Text>().text = heroPet.Pet.TypeName;

		transfBasicOption.Find("Sections/QualificationSection/TextLevel/TextValue").GetComponent<Text>().text = heroPet.Pet.RequiredHeroLevel.ToString();
		// The required level shows GetColor32(1) when the character's TotalLevel meets it and
		// GetColor32(8) when it does not.
		transfBasicOption.Find("Sections/QualificationSection/TextLevel/TextValue").GetComponent<Text>().color = (heroPet.Pet.RequiredHeroLevel <= Config.instance.SelectedPlayCharacter.TotalLevel) ? ColorUtility.GetColor32(1) : ColorUtility.GetColor32(8);

		// Basic stat
		nIndex = 0;
		mapAttribute.Clear();
		mapAttribute.Add(Attribute.PhysicalOffense, heroPet.PetLevel.PhysicalOffense);

		mapAttribute.Add(Attribute.MagicalOffense, heroPet.PetLevel.MagicalOffense);

		mapAttribute.Add(Attribute.PhysicalDefense, heroPet.PetLevel.PhysicalDefense);

		mapAttribute.Add(Attribute.MagicalDefense, heroPet.PetLevel.MagicalDefense);

		mapAttribute.Add(Attribute.Accuracy, heroPet.PetLevel.Accuracy);

		mapAttribute.Add(Attribute.MaxHp, heroPet.PetLevel.MaxHp);

		mapAttribute.Add(Attribute.Dodge, heroPet.PetLevel.Dodge);

		mapAttribute.Add(Attribute.AddDamage, heroPet.PetLevel.AddDamage);

		mapAttribute.Add(Attribute.HpPerHit, heroPet.PetLevel.HpPerHit);

		// HpAmp is divided by 100 before display, e.g. a stored 250 is shown as 2.5 through the
		// A03_TXT_203 format string.
		mapAttribute.Add(Attribute.HpAmp, (float)heroPet.PetLevel.HpAmp / 100f);

		mapAttribute.Add(Attribute.MoveSpeed, heroPet.PetLevel.MoveSpeed);

		Transform optionSection = transfBasicOption.Find("Sections/OptionSection");

		mapAttrIter = mapAttribute.GetEnumerator();
		// The slot count is the number of TextOption children, e.g. 8 children under OptionSection
		// give slots TextOption0 to TextOption5.
		int nBasicOptionSectionCount = (optionSection.childCount - 2);	// Title 1개와 공백 1개

		while (mapAttrIter.MoveNext())
		{
			KeyValuePair<Attribute, float> iter = mapAttrIter.Current;
			// The slot about to be filled is switched off first, so it stays hidden if this stat
			// turns out to be zero and the next stat reuses the slot.
			if (nIndex < nBasicOptionSectionCount)
				optionSection.Find("TextOption" + nIndex).gameObject.SetActive(false);

			// UI가 부족시 버리자...
			if (nIndex >= nBasicOptionSectionCount)
				break;

			// Only positive values take a slot; zero or negative stats are skipped and nIndex does
			// not advance, so shown rows stay packed from TextOption0.
			if (iter.Value > 0f)
			{
				// Percentage stats go through the localized format, while the others use the
				// thousands format, which rounds fractions, e.g. 1234.6 shows as "1,235".
				if (iter.Key == Attribute.HpAmp)
					optionSection.Find("TextOption" + nIndex + "/TextValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_203"], iter.Value.ToString());
				else
					optionSection.Find("TextOption" + nIndex + "/TextValue").GetComponent<Text>().text = iter.Value.ToString("#,###,##0");

				optionSection.Find("TextOption" + nIndex).GetComponent<Text>().text = Config.instance.GetAttrName((int)iter.Key);
				optionSection.Find("TextOption" + nIndex).gameObject.SetActive(true);
				nIndex++;
			}
		}

		// 사용되지 않는 차일들을 꺼줌
		if (nIndex < nBasicOptionSectionCount)
		{
			// Slots after the last filled one are hidden, so values from a previously shown pet do
			// not remain.
			for (int i = nIndex; i < nBasicOptionSectionCount; ++i)
			{
				optionSection.Find("TextOption" + i).gameObject.SetActive(false);
			}
		}

		// Additional option
		nIndex = 0;
		// The additional options are listed in the same packed way, in the RaritySection slots.
		mapAttribute.Clear();
		mapAttribute.Add(Attribute.DamageReflex, heroPet.OptDamageReflex);

		mapAttribute.Add(Attribute.HpPerHit, heroPet.OptHpPerHit);

		mapAttribute.Add(Attribute.DamageReduction, heroPet.OptDamageReduction);

		// All five amplification options are stored times 100 and scaled down here, like the basic
		// HpAmp.
		mapAttribute.Add(Attribute.HpAmp, (float)heroPet.OptHpAmp / 100f);

		mapAttribute.Add(Attribute.Dodge, heroPet.OptDodge);

		mapAttribute.Add(Attribute.AddDamage, heroPet.OptAddDamage);

		mapAttribute.Add(Attribute.Critical, heroPet.OptCritical);

		mapAttribute.Add(Attribute.MaxHp, heroPet.OptMaxHp);

		mapAttribute.Add(Attribute.Accuracy, heroPet.OptAccuracy);

		mapAttribute.Add(Attribute.PhysicalOffenseAmp, (float)heroPet.OptPhysicalOffenseAmp / 100f);

		mapAttribute.Add(Attribute.MagicalOffenseAmp, (float)heroPet.OptMagicalOffenseAmp / 100f);

		mapAttribute.Add(Attribute.PhysicalDefenseAmp, (float)heroPet.OptPhysicalDefenseAmp / 100f);

		mapAttribute.Add(Attribute.MagicalDefenseAmp, (float)heroPet.OptMagicalDefenseAmp / 100f);

		Transform transfOptionSection = transfAdditionalOption.Find("RaritySection");

		mapAttrIter = mapAttribute.GetEnumerator();
		// The RaritySection slot count comes from its own child count, again excluding two
		// non-option children.
		nBasicOptionSectionCount = (transfOptionSection.childCount - 2);	// Title 1개와 공백 1개

		while (mapAttrIter.MoveNext())
		{
			KeyValuePair<Attribute, float> iter = mapAttrIter.Current;
			if (nIndex < nBasicOptionSectionCount)
				transfOptionSection.Find("TextOption" + nIndex).gameObject.SetActive(false);

			// UI가 부족시 버리자...
			if (nIndex >= nBasicOptionSectionCount)
				break;

			if (iter.Value > 0f)
			{
				// Every amplification key uses the percentage format; the others use the thousands
				// format.
				if (iter.Key == Attribute.HpAmp ||
					iter.Key == Attribute.PhysicalOffenseAmp ||
					iter.Key == Attribute.MagicalOffenseAmp ||
					iter.Key == Attribute.PhysicalDefenseAmp ||
					iter.Key == Attribute.MagicalDefenseAmp)
					transfOptionSection.Find("TextOption" + nIndex + "/TextValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_203"], iter.Value.ToString());
				else
					transfOptionSection.Find("TextOption" + nIndex + "/TextValue").GetComponent<Text>().text = iter.Value.ToString("#,###,##0");

				transfOptionSection.Find("TextOption" + nIndex).GetComponent<Text>().text = Config.instance.GetAttrName((int)iter.Key);
				transfOptionSection.Find("TextOption" + nIndex).gameObject.SetActive(true);
				nIndex++;
			}
		}

		// 사용되지 않는 차일들을 꺼줌
		if (nIndex < nBasicOptionSectionCount)
		{
			for (int i = nIndex; i < nBasicOptionSectionCount; ++i)
			{
				transfOptionSection.Find("TextOption" + i).gameObject.SetActive(false);
			}
		}

		// The sheet is shown only after both sections are filled.
		transform.Find("PopupPetInfo").gameObject.SetActive(true);
	}

	/// <summary>
	/// 범용 팝업을 꺼줌
	/// </summary>
	private void ClosePetInfoPopup()
	{
		transform.Find("PopupPetInfo").gameObject.SetActive(false);
	}

	/// <summary>
	/// Every child of ButtonSection must carry a Button, because GetComponent is used without a
	/// null check.
	/// </summary>
	private void HideAllButton(Transform trnf)
	{
		Transform buttonSection = trnf.Find("ButtonSection");

		// Each button loses its listeners as well as its visibility, so callers rebind only the
		// buttons they show again.
		for (int i = 0; i < buttonSection.childCount; i++)
		{
			buttonSection.GetChild(i).GetComponent<Button>().onClick.RemoveAllListeners();
			buttonSection.GetChild(i).gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// 파라미터로 들어온 객체를 생성한 이후 생성인자로 들어온 객체의 자식으로 설정하고 fillParent 상태로 변경한다.
	/// </summary>
	private RectTransform CreateObject(GameObject createObject, Transform trnfParent)
	{
		// Unlike the Create methods, this keeps the clone's default name and also resets rotation,
		// so callers find the result through the returned RectTransform.
		GameObject	clonedObject = Instantiate(createObject);
		RectTransform	rectTrans = clonedObject.GetComponent<RectTransform>();

		// Parenting happens first so the zeroed offsets and position are measured against the new
		// parent.
		rectTrans.SetParent(trnfParent);
		rectTrans.anchoredPosition3D = Vector3.zero;
		rectTrans.offsetMin = Vector2.zero;
		rectTrans.offsetMax = Vector2.zero;
		rectTrans.localScale = Vector3.one;
		rectTrans.localRotation = Quaternion.Euler(Vector3.zero);

		return rectTrans;
	}
}
