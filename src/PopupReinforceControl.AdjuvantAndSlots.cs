/*
 * Builds the refinery popup's list of enchant helper items and previews what a chosen helper item
 * or gear material does to the selected gear, then fills gear, rune, item and resource slots for
 * display. OpenAdjuvantInsertPopup fills a toggle list, and its apply button passes the chosen
 * item id to ApplyAdjuvantInsert. ApplyAdjuvantInsert then updates the top-center slot and either
 * the ultimate-gear preview or the bonus-rate text. ApplyGearMaterial and ApplyAdjuvantInsert
 * share m_gearMaterial and m_selectedGear; each preview reads the battle point before and after
 * SetGearVariationUltimateNormalEnchant and hands that call's result back to
 * RestoreGearUltimateNormalEnchant. The remaining helpers map colour type codes to rich-text tags,
 * hex strings or Color32 values and attach a pointer-down sound to a slot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
/// <summary>
/// Popups the refinery.
/// </summary>
public partial class PopupReinforceControl : MonoBehaviour
{
    #region instant popup

    void OpenAdjuvantInsertPopup()
    {
        // An earlier instance is destroyed first, so at most one popup exists and the field points
        // at the live one.
        if (m_trPopupAdjuvantInsert != null)
        {
            Destroy(m_trPopupAdjuvantInsert.gameObject);
            m_trPopupAdjuvantInsert = null;
        }

        // SetParent keeps the world position, so the anchored position, scale and rotation are
        // reset right after parenting, with a z offset of -50.
        m_trPopupAdjuvantInsert = Instantiate<GameObject>(Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "PopupSelectAdjuvant")).transform;
        m_trPopupAdjuvantInsert.SetParent(transform);
        RectTransform rtm = m_trPopupAdjuvantInsert.GetComponent<RectTransform>();
        rtm.anchoredPosition3D = new Vector3(0, 0, -50);
        rtm.localScale = new Vector3(1, 1, 1);
        rtm.localEulerAngles = new Vector3(0, 0, 0);

        m_trPopupAdjuvantInsert.Find("PopupBackground/ButtonApply/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_018"];

		string sDescString;
		List<Item> item;
		// Ultimate gear lists items whose type matches the recipe's sub-material type and uses its
		// own description format; other gear lists items of type 55 with a different format.
		if(m_selectedGear.Gear.IsUltimateGear)
		{
			item = Config.instance.ItemList.FindAll(type => type.ItemType == Config.instance.GearUltimateNormalEnchantRecipe.SubMaterialItemType);
			sDescString = Config.instance.Dic["A05_TXT_252"];
		}
		else
		{
			item = Config.instance.ItemList.FindAll(type => type.ItemType == 55);
			sDescString = Config.instance.Dic["A05_TXT_232"];
		}
		// Sorting by ItemId ascending gives the rows a fixed order, e.g. ids 3, 1, 2 are listed as
		// 1, 2, 3.
		item.Sort (
			(id1, id2) => id1.ItemId.CompareTo(id2.ItemId)
		);

        // Captured by both the toggle listeners and the apply closure; it stays 0 until a toggle
        // turns on, and turning a toggle off does not reset it, so the apply button checks the
        // toggles' isOn state separately.
        int nAssistantItemId = 0;
        for (int i = 0; i < item.Count; i++)
        {
            int nItemId = item[i].ItemId;
            int nLeftCount = Config.instance.SelectedPlayCharacter.GetInventoryItemCount(nItemId);

            // Items the character holds none of are skipped, so the list can end up empty even
            // when matching items exist.
            if (nLeftCount <= 0)
                continue;
            Transform trnfItem = Instantiate<GameObject>(Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "Adjuvant")).transform;
            RectTransform rtmItem = trnfItem.GetComponent<RectTransform>();
            trnfItem.SetParent(m_trPopupAdjuvantInsert.Find("PopupBackground/Scroll View/Viewport/Content"));
            rtmItem.anchoredPosition3D = new Vector3(0, 0, 0);
            rtmItem.localScale = new Vector3(1, 1, 1);
            rtmItem.localEulerAngles = new Vector3(0, 0, 0);

            trnfItem.Find("Background/ImageFrame/TextName").GetComponent<Text>().text = item[i].Name;
            // Value1 is scaled by 0.0001 before formatting, e.g. a Value1 of 500 is passed to the
            // format as 0.05.
            trnfItem.Find("Background/TextDesc").GetComponent<Text>().text = string.Format(sDescString, item[i].Value1 * 0.0001);

            // The grade is zero-padded to two digits, e.g. grade 3 loads "grd_03".
            trnfItem.Find("IconBackground/ImageFrame").GetComponent<Image>().sprite =
        		Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + item[i].Grade.ToString("00"));
            trnfItem.Find("IconBackground/ImageIcon").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + item[i].ItemId.ToString());
            trnfItem.Find("IconBackground/TextValue").GetComponent<Text>().text = nLeftCount.ToString();

            trnfItem.Find("Toggle/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_231"];

            Toggle toggle = trnfItem.Find("Toggle").GetComponent<Toggle>();
            // All rows share the content's ToggleGroup, so turning one row on turns the previously
            // selected row off.
            toggle.group = trnfItem.parent.GetComponent<ToggleGroup>();
            toggle.onValueChanged.RemoveAllListeners();
            toggle.onValueChanged.AddListener(
                delegate(bool value)
                {
                    if (value)
                    {
                        // nItemId is declared inside the loop body, so each listener keeps its own
                        // row's id rather than the last one.
                        nAssistantItemId = nItemId;
                    }
                }
            );
        }

        // Checked after the loop, so the empty message shows only when no matching item was held;
        // its text also depends on whether the gear is ultimate.
        if (m_trPopupAdjuvantInsert.Find("PopupBackground/Scroll View/Viewport/Content").childCount <= 0)
        {
			if (m_selectedGear.Gear.IsUltimateGear) {
				m_trPopupAdjuvantInsert.Find ("PopupBackground/TextEmpty").GetComponent<Text> ().text = Config.instance.Dic ["A05_TXT_256"];
			} else {
				m_trPopupAdjuvantInsert.Find ("PopupBackground/TextEmpty").GetComponent<Text> ().text = Config.instance.Dic ["A05_TXT_233"];
			}
            m_trPopupAdjuvantInsert.Find("PopupBackground/TextEmpty").gameObject.SetActive(true);
        }
        else
        {
            m_trPopupAdjuvantInsert.Find("PopupBackground/TextEmpty").gameObject.SetActive(false);
        }

        Button buttonApply = m_trPopupAdjuvantInsert.Find("PopupBackground/ButtonApply").GetComponent<Button>();
        buttonApply.onClick.RemoveAllListeners();
        buttonApply.onClick.AddListener(
            delegate
            {
                // Validation runs at click time against the rows themselves: with no rows, or no
                // row switched on, a toast is shown and the popup stays open.
                Transform trnfContent = m_trPopupAdjuvantInsert.Find("PopupBackground/Scroll View/Viewport/Content");
                if (trnfContent.childCount <= 0)
                {
                    ToastingEvent.Invoke(Config.instance.Dic["A05_TXT_234"], 1, ToastPosition.Center);
                    return;
                }
                else
                {
                    // The loop breaks at the first row that is on; reaching the last index without
                    // one counts as no selection. With three rows and only the second on, it
                    // breaks at index 1; with none on, it toasts at index 2.
                    for (int index = 0; index < trnfContent.childCount; index++)
                    {
                        if (trnfContent.GetChild(index).Find("Toggle").GetComponent<Toggle>().isOn == true)
                            break;
                        if (index == trnfContent.childCount - 1)
                        {
                            ToastingEvent.Invoke(Config.instance.Dic["A05_TXT_234"], 1, ToastPosition.Center);
                            return;
                        }
                    }
                }
                // The popup is closed only after a valid selection has been applied.
                ApplyAdjuvantInsert(nAssistantItemId);
                DestroyPopupAdjuvantInsert();
            }
        );

        Button buttonClose = m_trPopupAdjuvantInsert.Find("PopupBackground/ButtonClose").GetComponent<Button>();
        buttonClose.onClick.RemoveAllListeners();
        // Closing destroys the popup without calling ApplyAdjuvantInsert, so the previous
        // selection stays in effect.
        buttonClose.onClick.AddListener(DestroyPopupAdjuvantInsert);
    }

    /// <summary>
    /// Clearing the field as well as destroying the object lets later calls treat the popup as
    /// closed; a second call does nothing because of the null check.
    /// </summary>
    void DestroyPopupAdjuvantInsert()
    {
        if (m_trPopupAdjuvantInsert != null)
        {
            Destroy(m_trPopupAdjuvantInsert.gameObject);
            m_trPopupAdjuvantInsert = null;
        }
    }
    #endregion

    #region apply

    void ApplyGearMaterial(HeroGear heroGear = null)
    {
        // Stored first because ApplyAdjuvantInsert reads m_gearMaterial to decide whether the
        // ultimate preview can be shown; passing null clears the material and restores the empty
        // slot.
        m_gearMaterial = heroGear;
        AssembleResourceSlot(m_trnfDisplay[0].Find("ImageMidBg/Resource/ResourcesSlot/MaterialSlots/SlotGearMaterial"), heroGear);

		// 강화 부재료 value
		if (heroGear == null) {
			// With no material, the rate and battle-point texts are hidden and the slot's arrow
			// prompt is shown.
			m_trnfDisplay [0].Find ("SlotTopRight/TextEnchantRate").gameObject.SetActive (false);
			m_trnfDisplay [0].Find ("TextUpBP").gameObject.SetActive (false);
			m_trnfDisplay [0].Find ("ImageMidBg/Resource/ResourcesSlot/MaterialSlots/SlotGearMaterial/ImageArrow").gameObject.SetActive (true);
		} else {
			// The battle point is read before and after the variation call, and the shown gain is
			// their difference, e.g. 1200 before and 1350 after gives 150; the rate text is also
			// read between the variation call and the restore call.
			int nPrevBp = m_selectedGear.BattlePoint;

			List<GearUltimateNormalEnchantResult> prevData = SetGearVariationUltimateNormalEnchant ();

			int nCurrBp = m_selectedGear.BattlePoint;
			m_trnfDisplay[0].Find("TextUpBP").GetComponent<Text>().text = string.Format (Config.instance.Dic["A05_TXT_033"], nCurrBp - nPrevBp);
			m_trnfDisplay[0].Find("TextUpBP").gameObject.SetActive(true);
			m_trnfDisplay[0].Find("SlotTopRight/TextEnchantRate").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_249"], m_selectedGear.GetUltimateNormalEnchantRate());
			m_trnfDisplay[0].Find("SlotTopRight/TextEnchantRate").gameObject.SetActive(true);

			m_trnfDisplay [0].Find ("ImageMidBg/Resource/ResourcesSlot/MaterialSlots/SlotGearMaterial/ImageArrow").gameObject.SetActive (false);

			// The list returned by the variation call is passed back here; this must stay after
			// every read that depends on the variation.
			RestoreGearUltimateNormalEnchant (prevData);
		}
    }

    // 조각 보조 아이템을 적용시키는 함수
    void ApplyAdjuvantInsert(int nAssistantItemId = 0)
    {
        // Stores the id and refreshes the top-center slot: 0 or less shows the default
        // placeholder, a positive id shows the item's owned count, frame and icon.
        m_nAssistantItemId = nAssistantItemId;
        // 보조 아이템이 적용되지 않았다면
        if (nAssistantItemId <= 0)
        {
            Transform trnf = transform.Find("LeftDisplay/Display0/SlotTopCenter");
            trnf.Find("TextValue").gameObject.SetActive(false);
            trnf.Find("ImageFrame").GetComponent<Image>().sprite =
                Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + "01");
            trnf.Find("ImageItem").gameObject.SetActive(false);
            trnf.Find("ImageArrow").gameObject.SetActive(false);
            trnf.Find("ImageDefault").gameObject.SetActive(true);
        }
        else // 보조 아이템 적용했다면
        {
            Transform trnf = transform.Find("LeftDisplay/Display0/SlotTopCenter");
            trnf.Find("TextValue").gameObject.SetActive(true);
            trnf.Find("TextValue").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.GetInventoryItemCount(nAssistantItemId).ToString();
            trnf.Find("ImageFrame").GetComponent<Image>().sprite =
                Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + Config.instance.ItemList.Find(a => a.ItemId == nAssistantItemId).Grade.ToString("D2"));
            trnf.Find("ImageItem").gameObject.SetActive(true);
            trnf.Find("ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + nAssistantItemId.ToString());
            trnf.Find("ImageArrow").gameObject.SetActive(false);
            trnf.Find("ImageDefault").gameObject.SetActive(false);

			// For ultimate gear the rate and battle-point preview is recomputed only when a gear
			// material is already chosen; without one, only the slot changes.
			if (m_selectedGear.Gear.IsUltimateGear) {
				if (m_gearMaterial != null) {
					int nPrevBp = m_selectedGear.BattlePoint;

					//check the current success rate in spot
					List<GearUltimateNormalEnchantResult> prevData = SetGearVariationUltimateNormalEnchant ();

					int nCurrBp = m_selectedGear.BattlePoint;

					m_trnfDisplay[0].Find("SlotTopRight/TextEnchantRate").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_249"], m_selectedGear.GetUltimateNormalEnchantRate());
					m_trnfDisplay[0].Find("SlotTopRight/TextEnchantRate").gameObject.SetActive(true);

					m_trnfDisplay[0].Find("TextUpBP").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_033"], nCurrBp - nPrevBp);
					m_trnfDisplay[0].Find("TextUpBP").gameObject.SetActive(true);

					RestoreGearUltimateNormalEnchant (prevData);
				}
			} else {
				// Bonus percentages are summed after truncating each to int, e.g. a VIP rate of
				// 250 gives 2 and a Value1 of 500 gives 5, total 7; a Value1 of 150 adds only 1.
				int nPlusRate = 0;
				if (Config.instance.SelectedPlayCharacter.VIPLevel > 0)
	            {
	                nPlusRate += (int)(Config.instance.SelectedPlayCharacter.GetMyVIPLevel().AdditionalEnchantSuccessRate * 0.01);
	            }
		        if (nAssistantItemId != 0)
		        {
		        	nPlusRate += (int)(Config.instance.ItemList.Find(a => a.ItemId == nAssistantItemId).Value1 * 0.01);
		        }
	            // The text is the base probability followed by the bonus wrapped in colour type 6
	            // by CoverColorToString.
	            m_trnfDisplay[0].Find("ImageBotRightBg/TextValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_006"], m_nSuccessProbablity.ToString()) + CoverColorToString(6, string.Format( Config.instance.Dic["A05_TXT_013"], nPlusRate));
			}
            // Each call with a positive id appends a new EnchantResource built from the id and its
            // owned and unowned counts.
            m_enchantResourceList.Add(new EnchantResource(nAssistantItemId, CatchOwnedResourceCount(nAssistantItemId), CatchUnownedResourceCount(nAssistantItemId), 1));
        }
    }
    #endregion

    /// <summary>
    /// Fills a gear slot: icon by gear id, frame by two-digit grade, awakening text shown only
    /// above level 0, grade effect image only when GetIsBlessed is true, lock image when Owned,
    /// then the tier text colour.
    /// </summary>
    void AssembleGearSlot(Transform trnf, HeroGear gear)
    {
        trnf.Find("ImageItem").GetComponent<Image>().sprite =
            Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + gear.GearId.ToString());
        trnf.Find("ImageItem").gameObject.SetActive(true);
        trnf.Find("ImageFrame").GetComponent<Image>().sprite =
            Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + gear.Grade.ToString("D2"));
        trnf.Find("TextValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A02_TXT_131"], gear.EnchantAwakeningLevel);
        if (gear.EnchantAwakeningLevel > 0)
        {
            trnf.Find("TextValue").gameObject.SetActive(true);
        }
        else
        {
            trnf.Find("TextValue").gameObject.SetActive(false);
        }
        if(GetIsBlessed(gear))
        {
            trnf.Find("ImageEffect").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "opt_" + gear.Grade.ToString("D2"));
            trnf.Find("ImageEffect").gameObject.SetActive(true);
        }
        else
        {
            trnf.Find("ImageEffect").gameObject.SetActive(false);
        }

        if (gear.Owned)
            trnf.Find("ImageLock").gameObject.SetActive(true);
        else
            trnf.Find("ImageLock").gameObject.SetActive(false);

        SetTierTextColor(trnf.Find("TextTier"), gear);
    }

    /// <summary>
    /// Same steps as AssembleGearSlot, applied to a rune slot.
    /// </summary>
    void AssembleRuneSlot(Transform trnf, HeroGear gear)
    {
        trnf.Find("ImageItem").GetComponent<Image>().sprite =
            Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + gear.GearId.ToString());
        trnf.Find("ImageItem").gameObject.SetActive(true);
        trnf.Find("ImageFrame").GetComponent<Image>().sprite =
            Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + gear.Grade.ToString("D2"));
        trnf.Find("TextValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A02_TXT_131"], gear.EnchantAwakeningLevel);
        if (gear.EnchantAwakeningLevel > 0)
        {
            trnf.Find("TextValue").gameObject.SetActive(true);
        }
        else
        {
            trnf.Find("TextValue").gameObject.SetActive(false);
        }
        if (GetIsBlessed(gear))
        {
            trnf.Find("ImageEffect").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "opt_" + gear.Grade.ToString("D2"));
            trnf.Find("ImageEffect").gameObject.SetActive(true);
        }
        else
        {
            trnf.Find("ImageEffect").gameObject.SetActive(false);
        }
        if (gear.Owned)
            trnf.Find("ImageLock").gameObject.SetActive(true);
        else
            trnf.Find("ImageLock").gameObject.SetActive(false);

        SetTierTextColor(trnf.Find("TextTier"), gear);
    }

    void AssembleElementGearSlot(Transform trnf, HeroGear gear)
    {
        // Shows the attribute enchant level instead of the awakening level; the text stays visible
        // at level 0 and hides only for negative levels.
        trnf.Find("ImageItem").GetComponent<Image>().sprite =
            Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + gear.GearId.ToString());
        trnf.Find("ImageItem").gameObject.SetActive(true);
        trnf.Find("ImageFrame").GetComponent<Image>().sprite =
            Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + gear.Grade.ToString("D2"));
        trnf.Find("TextValue").GetComponent<Text>().text = gear.AttrEnchantLevel.ToString();
        if (gear.AttrEnchantLevel >= 0)
        {
            // The element icon name uses the last two decimal digits of the material item id, e.g.
            // 12345 gives "elem_45".
            trnf.Find("TextValue/ImageElement").GetComponent<Image>().sprite =
                Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "elem_" + gear.attrEnchantMaterialItemId % 100);
            trnf.Find("TextValue").gameObject.SetActive(true);
        }
        else
        {
            trnf.Find("TextValue").gameObject.SetActive(false);
        }
        if (GetIsBlessed(gear))
        {
            trnf.Find("ImageEffect").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "opt_" + gear.Grade.ToString("D2"));
            trnf.Find("ImageEffect").gameObject.SetActive(true);
        }
        else
        {
            trnf.Find("ImageEffect").gameObject.SetActive(false);
        }
        if (gear.Owned)
            trnf.Find("ImageLock").gameObject.SetActive(true);
        else
            trnf.Find("ImageLock").gameObject.SetActive(false);

        SetTierTextColor(trnf.Find("TextTier"), gear);
    }

    // 보유 장비 목록으로 보여지는 슬롯의 구성을 짜는 함수
    void AssembleGearTab(Transform trnf, HeroGear gear)
    {
        // Fills a row of the owned-gear list with the name and, when the gear has one, its
        // attribute element and level.
        trnf.Find("TextName").GetComponent<Text>().text = gear.ItemName;

		// Integer division groups gear types by hundreds, e.g. 305 gives 3 and takes the element
		// branch, while 401 gives 4 and always shows the no-element text.
		if(gear.GearType / 100 <= 3)
		{
			if (gear.AttrEnchantLevel > 0)
	        {
	            // Writes ElementalId onto the gear object itself before the icon is loaded with
	            // it, using the same last-two-digits rule as the slot icon.
	            gear.ElementalId = gear.attrEnchantMaterialItemId % 100;
	            
	            trnf.Find("TextNoElement").gameObject.SetActive(false);
	            trnf.Find("ImageElement").gameObject.SetActive(true);
	            trnf.Find("TextElement").gameObject.SetActive(true);
				trnf.Find("ImageElement").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "elem_" + gear.ElementalId);
	            trnf.Find("TextElement").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_041"], gear.ElementalName, gear.AttrEnchantLevel);
	        }
	        else
	        {
	            trnf.Find("TextNoElement").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_177"];
	            trnf.Find("TextNoElement").gameObject.SetActive(true);
	            trnf.Find("ImageElement").gameObject.SetActive(false);
	            trnf.Find("TextElement").gameObject.SetActive(false);
	        }
		}
		else
		{
			trnf.Find("TextNoElement").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_177"];
			trnf.Find("TextNoElement").gameObject.SetActive(true);
			trnf.Find("ImageElement").gameObject.SetActive(false);
			trnf.Find("TextElement").gameObject.SetActive(false);
		}
    }

    // 보유 아이템 목록으로 보여지는 슬롯의 구성을 짜는 함수
    void AssembleItemSlot(Transform trnf, HeroItem item)
    {
        // Item slots set only the icon and lock; frame, text and effect children are left
        // unchanged.
        trnf.Find("ImageItem").GetComponent<Image>().sprite =
            Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + item.ItemId.ToString());
        trnf.Find("ImageItem").gameObject.SetActive(true);

        if (item.Owned)
            trnf.Find("ImageLock").gameObject.SetActive(true);
        else
            trnf.Find("ImageLock").gameObject.SetActive(false);
    }

    void AssembleResourceSlot(Transform trnf, EnchantResource resource)
    {
        // A resource that is not required hides its slot, and nothing else on it is updated.
        trnf.gameObject.SetActive(resource.IsRequire);

        if (!resource.IsRequire)
            return;

        trnf.Find("ImageItem").GetComponent<Image>().sprite =
            Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + resource.ItemId);
        trnf.Find("TextName").GetComponent<Text>().text = resource.ItemName;
        // The count text uses colour type 1 when there is enough of the resource and type 8 when
        // there is not.
        if (resource.IsEnough)
        {
            trnf.Find("TextCount").GetComponent<Text>().color = GetColor32(1);
        }
        else
        {
            trnf.Find("TextCount").GetComponent<Text>().color = GetColor32(8);
        }
        trnf.Find("TextCount").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_101"], resource.ItemCount, resource.RequireItemCount);

        trnf.GetComponent<Button>().onClick.RemoveAllListeners();
        trnf.GetComponent<Button>().onClick.AddListener(
            delegate
            {
                // The item is looked up when the slot is clicked, not when it is built; List.Find
                // yields null when no item matches.
                OpenItemPopup(Config.instance.ItemList.Find(item => item.ItemId == resource.ItemId));
            }
        );

        // Replaces the slot's pointer-down triggers with the button sound.
        InsertSoundEvent(trnf, 1);
    }

    void AssembleResourceSlot(Transform trSlot, HeroGear heroGear)
    {
        // A null gear turns the slot into an empty placeholder with a grade 01 frame and prompt
        // text, and clicking it opens the gear material popup.
        if (heroGear == null)
        {
            trSlot.Find("ImageEffect").gameObject.SetActive(false);
            trSlot.Find("ImageFrame").GetComponent<Image>().sprite =
                Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + "01");
            trSlot.Find("ImageItem").gameObject.SetActive(false);
            trSlot.Find("TextTier").gameObject.SetActive(false);
            trSlot.Find("TextValue").gameObject.SetActive(false);
            trSlot.Find("ImageLock").gameObject.SetActive(false);
			trSlot.Find("TextName").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_251"];
            trSlot.Find("TextName").gameObject.SetActive(true);
            trSlot.Find("ImageArrow").gameObject.SetActive(true);
            trSlot.gameObject.SetActive(true);

            trSlot.GetComponent<Button>().onClick.RemoveAllListeners();
            trSlot.GetComponent<Button>().onClick.AddListener(OpenPopupGearMaterialInsert);
        }
        else
        {
            // A chosen gear is drawn with the regular gear slot layout, then its name and the
            // arrow are shown.
            AssembleGearSlot(trSlot, heroGear);
            trSlot.Find("TextName").GetComponent<Text>().text = heroGear.Name;
            trSlot.Find("TextName").gameObject.SetActive(true);
            trSlot.Find("ImageArrow").gameObject.SetActive(true);
            trSlot.gameObject.SetActive(true);
        }
    }

    string CoverColorToString(int nColorType, string sContents)
    {
        // Wraps the text in a rich-text colour tag for types 1, 4, 6 and 8, e.g. type 8 and "x"
        // give "<color=#FF0000FF>x</color>"; any other type returns an empty string and the
        // contents are dropped.
        string color = string.Empty;

        switch (nColorType)
        {
            case 1:
                color = "<color=#FFFFFFFF>" + sContents + "</color>";
                break;
            case 4:
                color = "<color=#DBA771FF>" + sContents + "</color>";
                break;
            case 6:
                color = "<color=#74E521FF>" + sContents + "</color>";
                break;
            case 8:
                color = "<color=#FF0000FF>" + sContents + "</color>";
                break;
            default:
                break;
        }

        return color;
    }

    string GetHaxColor(int nColorType)
    {
        // Returns the same hex values as CoverColorToString without the '#'; type 1 and unknown
        // types return an empty string.
        string color = string.Empty;

        switch (nColorType)
        {
            case 1:
                break;
            case 4:
                color = "DBA771FF";
                break;
            case 6:
                color = "74E521FF";
                break;
            case 8:
                color = "FF0000FF";
                break;
            default:
                break;
        }

        return color;
    }

    Color32 GetColor32(int nColorType)
    {
        // Unknown types fall back to this initial value, the same one type 1 returns.
        Color32 color = new Color32(255, 255, 255, 255);
        switch (nColorType)
        {
            case 1:
                color = new Color32(255, 255, 255, 255);
                break;
            case 4:
                color = new Color32(219, 167, 113, 255);
                break;
            case 5:
                color = new Color32(255, 213, 44, 255);
                break;
            case 6:
                color = new Color32(116, 229, 33, 255);
                break;
            case 7:
                color = new Color32(252, 41, 255, 255);
                break;
            case 8:
                color = new Color32(255, 0, 0, 255);
                break;
            case 9:
                color = new Color32(16, 213, 255, 255);
                break;
            case 10:
                color = new Color32(255, 114, 0, 255);
                break;
			case 17:
				color = new Color32(255, 100, 184, 255);
				break;
            default:
                break;
        }

        return color;
    }

    void InsertSoundEvent(Transform trnf, int nType)
    {
        // Reuses the slot's EventTrigger or adds one when it has none.
        EventTrigger trigger = trnf.GetComponent<EventTrigger>();
        if (trigger == null)
        {
            trigger = trnf.gameObject.AddComponent<EventTrigger>();
        }
        EventTrigger.Entry en = new EventTrigger.Entry();
        en.callback.RemoveAllListeners();
        en.eventID = EventTriggerType.PointerDown;

        // Types other than 1 and 2 leave the entry with no listener, so no sound plays.
        switch (nType)
        {
            case 1:     // 버튼
                en.callback.AddListener(this.PlayButtonSound);
                break;
            case 2:     // 토글
                en.callback.AddListener(this.PlayToggleSound);
                break;
        }

        // Existing triggers are cleared before the new entry is added, so repeated calls leave
        // exactly one pointer-down entry instead of stacking sounds.
        trnf.GetComponent<EventTrigger>().triggers.Clear();
        trnf.GetComponent<EventTrigger>().triggers.Add(en);
    }

    void PlayButtonSound(BaseEventData data)
    {
        // Runs on pointer down, before the button's click, which fires on release.
        PlaySound.Invoke("BTN");
    }
    void PlayToggleSound(BaseEventData data)
    {
        PlaySound.Invoke("CHK");
    }
}
