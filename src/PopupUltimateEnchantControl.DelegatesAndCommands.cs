/*
 * Part of the ultimate-enchant popup. It declares the callback signatures the popup uses to reach
 * other game systems. It also builds and tears down the gear-option and item-info panels.
 * ManageEventSending checks currency and pending alerts before sending a compose or transcend
 * request. UpdateUltimateComposeGear and UpdateTranscendGear apply the resulting gear state and
 * then redraw through RefreshGear and OnChangeLeftToggleValue. These methods share the selected
 * gear, the display index and the alert state with the other parts of the class.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public partial class PopupUltimateEnchantControl : MonoBehaviour
{
	/// <summary>
	/// Signature for sending a compose request: the main gear id, two sub gear ids, an owned-gear
	/// flag, an assistant item id and whether a protection item is used.
	/// </summary>
	public delegate void SendUltimateComposeGearDelegate (string sMainGearId, string sSubGearId1, string sSubGearId2, bool bUseOwn, int assistantItemId, bool isProtectionUse);

	public delegate void SetPopupPageDelegate (int nPg);

	public delegate void ShortCutRefineryDelegate(int nCombinationIndex);

	public delegate void ShortCutRefineryDetailDelegate(int nCombinationIndex, string sAccountHeroGearId);

	public delegate void OpenGetWayDelegate(ShortageItem shortage, Transform trnfCallPopup);

	public delegate void UpdateBattlePowerDelegate();

	public delegate void CreateInfoPopupDelegate();

	public delegate void CreateAlertPopupDelegate();

	public delegate void PlaySoundDelegate(string sSnd);

	public delegate void ToastingDelegate(string Msg, int type, ToastPosition position);

	public delegate void GoUltimateRefineryDelegate(int nDv, string sAccountHeroGearId);
	
	public delegate bool IsMenuActivate(int nActivationNo);

	/// <summary>
	/// Empties and hides a gear popup so the next opening starts from a blank option list scrolled
	/// to the top.
	/// </summary>
	private void CloseGearPopup(Transform trnf)
	{
		Transform trnfScrollContent = trnf.Find("ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionChange");
		// Unity's Destroy is deferred until the end of the frame, so childCount stays fixed during
		// this loop and indexing by i reaches every child.
		for (int i = 0; i < trnfScrollContent.childCount; i++)
		{
			Destroy(trnfScrollContent.GetChild(i).gameObject);
		}
		trnfScrollContent = trnf.Find("ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionRare");
		for (int i = 0; i < trnfScrollContent.childCount; i++)
		{
			// In the rare-option list, the children named "Button" and "TextNo" are part of the
			// layout and are kept, while every other row is removed.
			if (trnfScrollContent.GetChild(i).name.Equals("Button") ||trnfScrollContent.GetChild(i).name.Equals("TextNo"))
			{
				continue;
			}

			Destroy(trnfScrollContent.GetChild(i).gameObject);
		}

		// A vertical normalized position of 1 scrolls the view back to its top.
		trnf.Find("ImageEquipmentOptions/Scroll View").GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
		trnf.gameObject.SetActive(false);
		trnf.Find("ImageEquipmentOptions").gameObject.SetActive(false);
		trnf.Find("ImageEquipmentInfo").gameObject.SetActive(false);
	}

	/// <summary>
	/// Fills an existing option row with the attribute name and its value; the value is passed
	/// through Mathf.Abs, so a negative option shows its magnitude.
	/// </summary>
	private void AssembleInfoOpt(Transform trnfOpt, int nAttributeId, float nOptValue)
	{
		trnfOpt.GetComponent<Text>().text = Config.instance.GetAttrName(nAttributeId);
		trnfOpt.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));

	}

	/// <summary>
	/// Colored variant: the sign of nOptValue chooses between two format strings, since only the
	/// magnitude is passed in. A value of exactly 0 matches neither branch and leaves the value
	/// text as it was.
	/// </summary>
	private void AssembleInfoOpt(Transform trnfOpt, int nAttributeId, float nOptValue, int nColor)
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
	/// Same text as the matching AssembleInfoOpt overload, but on a new row cloned from
	/// m_trnfTextOpt under trnfParent and named "TextOpt" plus the attribute id, e.g. "TextOpt12".
	/// </summary>
	private void CreateInfoOpt(Transform trnfParent, int nAttributeId, float nOptValue)
	{
		Transform trnf = Instantiate(m_trnfTextOpt, trnfParent.position, Quaternion.identity);
		RectTransform rect = trnf.GetComponent<RectTransform>();
		rect.SetParent(trnfParent);
		rect.name = "TextOpt" + nAttributeId;
		// SetParent keeps the world position by default, so the local position, offsets, scale and
		// rotation are reset afterward to fit the row into the parent layout.
		rect.anchoredPosition3D = new Vector3(0, 0, 0);
		rect.offsetMax = new Vector2(0, 1);
		rect.offsetMin = new Vector2(0, 1);
		rect.localScale = new Vector3(1, 1, 1);
		rect.localEulerAngles = new Vector3(0, 0, 0);

		trnf.GetComponent<Text>().text = Config.instance.GetAttrName(nAttributeId);
		trnf.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
	}

	private void CreateInfoOpt(Transform trnfParent, int nAttributeId, float nOptValue, int nColor)
	{
		Transform trnf = Instantiate(m_trnfTextOpt, trnfParent.position, Quaternion.identity);
		RectTransform rect = trnf.GetComponent<RectTransform>();
		rect.SetParent(trnfParent);
		rect.name = "TextOpt" + nAttributeId;
		rect.anchoredPosition3D = new Vector3(0, 0, 0);
		rect.offsetMax = new Vector2(0, 1);
		rect.offsetMin = new Vector2(0, 1);
		rect.localScale = new Vector3(1, 1, 1);
		rect.localEulerAngles = new Vector3(0, 0, 0);

		trnf.GetComponent<Text>().text = CoverColorToString(nColor, Config.instance.GetAttrName(nAttributeId));
		if (nOptValue > 0)
		{ trnf.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_209"], GetHaxColor(nColor), Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue))); }
		else if (nOptValue < 0)
		{
			trnf.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_210"], GetHaxColor(nColor), Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
		}
	}

	void OpenItemPopup(Item item)
	{
		// Invoked before the panel is filled so the hook can run before the info popup is shown.
		CreateInfoPopupEvent();
		Transform trnfItemInfo = m_trnfRefinery.Find("PopupInfo/ImageItemInfo");
		trnfItemInfo.Find("ItemName").GetComponent<Text>().text = item.Name;
		trnfItemInfo.Find("Item/ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + item.ItemId);
		trnfItemInfo.Find("Item/ImageItem").gameObject.SetActive(true);
		trnfItemInfo.Find("Item/ImageBelong").gameObject.SetActive(false);
		trnfItemInfo.Find("Item/TextType").GetComponent<Text>().text = item.ItemTypeName;

		// The required-level label uses color index 8 when the character's total level is below
		// the item's requirement, and index 1 otherwise; a null requirement always takes index 1.
		if (item.CsRequiredHeroLevel != null && item.CsRequiredHeroLevel > Config.instance.SelectedPlayCharacter.TotalLevel)
		{
			trnfItemInfo.Find("Item/TextLvl").GetComponent<Text>().color = GetColor32(8);
			trnfItemInfo.Find("Item/TextLvl/Text").GetComponent<Text>().color = GetColor32(8);
		}
		else
		{
			trnfItemInfo.Find("Item/TextLvl").GetComponent<Text>().color = GetColor32(1);
			trnfItemInfo.Find("Item/TextLvl/Text").GetComponent<Text>().color = GetColor32(1);
		}
		// On a null requirement, the nullable's ToString yields an empty string, so the
		// placeholder is filled with nothing.
		trnfItemInfo.Find("Item/TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_187"], item.CsRequiredHeroLevel.ToString());

		trnfItemInfo.Find("TextDescription").GetComponent<Text>().text = item.Description;
		// With "#,###,##0", 1234567 becomes "1,234,567", and 0 still prints as "0".
		trnfItemInfo.Find("SellDiv/TextSellPrice/Text").GetComponent<Text>().text = item.SellingPrice.ToString("#,###,##0");

		m_trnfRefinery.Find("PopupInfo").gameObject.SetActive(true);
		trnfItemInfo.gameObject.SetActive(true);

		// Old listeners are cleared first so that reopening the popup doesn't stack one close
		// handler per opening.
		trnfItemInfo.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
		trnfItemInfo.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() =>
		{
			// Closes the parent PopupInfo object, which hides the overlay as well as the item
			// panel.
			CloseItemPopup(trnfItemInfo.parent);
		});
		InsertSoundEvent(trnfItemInfo.Find("ButtonClose"), 1);
	}

	void CloseItemPopup(Transform trnfItem)
	{
		trnfItem.gameObject.SetActive(false);
		trnfItem.Find("ImageItemInfo").gameObject.SetActive(false);
	}

	/// <summary>
	/// Runs the checks in order: currency first, then pending alerts, then inventory toggle sync,
	/// and only then sends the request for the current display.
	/// </summary>
	void ManageEventSending()
	{
		// When the required amount exceeds the character's MagicPowder, the acquisition path is
		// opened instead and nothing is sent.
		if (m_nRequireWealth > Config.instance.SelectedPlayCharacter.MagicPowder)
		{
			CallGetWay(2);
			return;
		}

		// Only the first pending alert code is checked; codes 1 to 3 open their alert and stop.
		// Any other code falls through with m_nAlertCode left unchanged.
		if (m_nAlertCodeList.Count > 0)
		{
			if (m_nAlertCodeList[0] == 1)
			{
				OpenAlert(1);
				return;
			}
			else if (m_nAlertCodeList[0] == 2)
			{
				OpenAlert(2);
				return;
			}
			else if (m_nAlertCodeList[0] == 3)
			{
				OpenAlert(3);
				return;
			}
		}
		else
		{
			m_nAlertCode = 0;
		}

		// If the selected gear now sits at a different inventory index, that slot's toggle is
		// switched on so the right-hand list matches the selection; this can fire the toggle's
		// change handlers.
		if (m_nInventoryIndex != CheckContain(m_selectedGear.AccountHeroGearId, false))
		{
			m_trnfRightDisplay.Find("Toggles" + m_nDisplayIndex + "/Toggle" + CheckContain(m_selectedGear.AccountHeroGearId, false)).GetComponent<Toggle>().isOn = true;
		}

		// Display 0 is compose and display 1 is transcend; any other index sends nothing.
		switch (m_nDisplayIndex)
		{
			case 0:
				SendUltimateComposeGear();
				break;
			case 1:
				SendTranscendGear();
				break;
		}
	}

	void SendUltimateComposeGear()
	{
		m_bUseOwned = true;
		// The compose confirmation opens only when m_nAlertCode is 0, which ManageEventSending
		// sets when the alert list is empty.
		if (m_nAlertCode == 0)
		{
			OpenAlertUltimateCompose();
		}
		else
		{
			Debug.Log("Compose Gear Error");
		}
	}

    void SendTranscendGear()
    {
	}

	/// <summary>
	/// Applies a compose result. On success, the selected gear takes the new id, grade and
	/// awakening level, its enchant level is reset to 0, and the temporary gear references are
	/// cleared. On failure, the current main and sub gears are kept in the temporary fields.
	/// </summary>
	public void UpdateUltimateComposeGear(int nGearId, int nGrade, int nAwakeLevel, bool bOwned, ClientCommon.PacketData.PDAccountHeroGearAttribute[] pdAccountHeroGearAttribute, bool bIsSuccess)
	{
		Transform trnfDisplay = transform.Find("LeftDisplay/Display0");
		if (bIsSuccess)
		{
			ReSetUpdateGearAttr();
			m_selectedGear.GearId = nGearId;
			m_selectedGear.Owned = bOwned;
			m_selectedGear.Grade = nGrade;
			m_selectedGear.EnchantLevel = 0;
			m_selectedGear.AwakeningLevel = nAwakeLevel;

			if ( pdAccountHeroGearAttribute != null )
			{
				for ( int i = 0; i < pdAccountHeroGearAttribute.Length; i++ )
				{
					// Each returned attribute is applied in turn by id, type and value.
					UpdateSelectedGearAttribute(pdAccountHeroGearAttribute[i].id, pdAccountHeroGearAttribute[i].type, pdAccountHeroGearAttribute[i].value);
				}

			}

			UpdateBattlePowerEvent();

			// Moving the selection mark back under the right display detaches it from any slot
			// that the refresh below may rebuild.
			m_trnfSelectMark.SetParent(m_trnfRightDisplay);
			tempHeroGear = null;
			tempSubGear1 = null;
			tempSubGear2 = null;
		}
		else
		{
			tempHeroGear = m_selectedGear;
			tempSubGear1 = m_subGear1;
			tempSubGear2 = m_subGear2;
		}

		RefreshGear();
		Transform trnfSlotBlessed = trnfDisplay.Find("SlotBlessed");
		// Every blessed-slot toggle is switched off after either outcome, so no earlier choice
		// carries over.
		for (int i = 0; i < trnfSlotBlessed.childCount; i++)
		{
			trnfSlotBlessed.GetChild(i).GetComponent<Toggle>().isOn = false;
		}

		OnChangeLeftToggleValue(m_nDisplayIndex);

		if (bIsSuccess)
		{
			UltimateGearComposeProtectionRecipe ultimateGearComposeProtectionRecipe = null;
			// Takes the first recipe in list order whose FailRate is at most 10000.
			for (int i = 0; i < Config.instance.UltimateGearComposeProtectionRecipeList.Count; i++)
			{
				if (10000 >= Config.instance.UltimateGearComposeProtectionRecipeList[i].FailRate)
				{
					ultimateGearComposeProtectionRecipe = Config.instance.UltimateGearComposeProtectionRecipeList[i];
					break;
				}
			}
			isAvailableProtectionItem = true;

			m_trnfDisplay[m_nDisplayIndex].Find("SlotComposeProtectionItem/Label").GetComponent<Text>().color = new Color32(255, 255, 255, 255);
			// The protection-item label is reset to white and shows the character's count of that
			// recipe's protection item, with 0 as the second argument.
			m_trnfDisplay[m_nDisplayIndex].Find("SlotComposeProtectionItem/Label").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_500"], Config.instance.SelectedPlayCharacter.GetItemCount(ultimateGearComposeProtectionRecipe.ProtectionItemId), 0);

		}
	}

	/// <summary>
	/// Grade and ownership are written whether or not the transcend succeeded; the attributes only
	/// on success.
	/// </summary>
	public void UpdateTranscendGear(int nGrade, bool bOwned, bool bIsSuccess, ClientCommon.PacketData.PDAccountHeroGearAttribute[] pdAccountHeroGearAttribute)
	{
		Debug.Log("Transcend Success");
		m_selectedGear.Grade = nGrade;
		m_selectedGear.Owned = bOwned;
		if (bIsSuccess)
		{
			if (pdAccountHeroGearAttribute != null)
			{
				for (int i = 0; i < pdAccountHeroGearAttribute.Length; i++)
				{
					UpdateSelectedGearAttribute(pdAccountHeroGearAttribute[i].id, pdAccountHeroGearAttribute[i].type, pdAccountHeroGearAttribute[i].value);
				}
			}

			// A toast appears only when the gear is equipped and its battle point differs from
			// m_nCurBattlePoint. For example, 1500 against 1200 shows "300", and a drop shows a
			// negative number. Toast type 2 is used on success and 3 on failure.
			if ((Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find((gear) => gear.HeroGear.AccountHeroGearId == m_selectedGear.AccountHeroGearId) != null)
				&& (m_selectedGear.BattlePoint - m_nCurBattlePoint != 0))
			{
				ToastingEvent(string.Format(Config.instance.Dic["A05_TXT_007"], (m_selectedGear.BattlePoint - m_nCurBattlePoint).ToString("#,##0")), 2, ToastPosition.Bottom);
			}
		}
		else
		{
			if ((Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find((gear) => gear.HeroGear.AccountHeroGearId == m_selectedGear.AccountHeroGearId) != null)
				&& (m_selectedGear.BattlePoint - m_nCurBattlePoint != 0))
			{
				ToastingEvent(string.Format(Config.instance.Dic["A05_TXT_007"], (m_selectedGear.BattlePoint - m_nCurBattlePoint).ToString("#,##0")), 3, ToastPosition.Bottom);
			}
		}

		UpdateBattlePowerEvent();

		RefreshGear();

		// Below grade 5 the gear stays selected for another step. From grade 5 on, the selection
		// is cleared and the index set to -1 before the display is redrawn.
		if (m_selectedGear.Grade < 5)
		{
			m_bIsDirect = true;
		}
		else
		{
			m_bIsDirect = false;
			m_selectedGear = null;
			m_nSelectedItemIndex = -1;
		}

		OnChangeLeftToggleValue(m_nDisplayIndex);
	}
	
	
	/// <summary>
	/// Shows the gear's tier text. Gears not found in GearList and ultimate gears get empty text
	/// instead.
	/// </summary>
	void SetTierTextColor(Transform trText, HeroGear heroGear)
	{
		if(trText == null)
			return;
		
		
		Gear gear = Config.instance.GearList.Find((id) => id.GearId == heroGear.GearId);
		if(gear == null || gear.IsUltimateGear)
		{
			trText.GetComponent<Text>().text = string.Empty;
			return;
		}
		Text text = trText.GetComponent<Text>();
		text.text = string.Format(Config.instance.Dic["A03_TXT_437"], heroGear.Tier);
		text.color = new Color32(255, 255, 255, 255);
		
		// An Outline is added only if absent. The same color, distance and alpha setting are then
		// applied in both cases, so an existing outline takes on this look as well.
		Outline outline  = trText.GetComponent<Outline>();
		if(outline == null)
		{
			outline = trText.gameObject.AddComponent<Outline>();
			outline.effectColor = new Color32(44, 40, 37, 255);
			outline.effectDistance  = new Vector2(1, -1);
			outline.useGraphicAlpha = true;
		}
		
		outline.effectColor = new Color32(44, 40, 37, 255);
		outline.effectDistance  = new Vector2(1, -1);
		outline.useGraphicAlpha = true;
		trText.gameObject.SetActive(true);				
	}
	
	
	/// <summary>
	/// Forwards nDv together with the account gear id of m_SelectGear to the GoUltimateRefinery
	/// callback.
	/// </summary>
	public void OnGoUltimateRefinery(int nDv)
	{
		GoUltimateRefinery(nDv, m_SelectGear.AccountHeroGearId);
	}
}
