/*
 * Drives two mount upgrade screens: the breath reinforcement popup and the additional enchant
 * popups. Selecting a breath toggle fills in the breath header, the attribute rows, the enchant or
 * evolution material slot and the reinforce buttons. An additional enchant popup is built on first
 * use, then refreshed each time it opens with a rate gauge, attribute rows and a material and gold
 * cost. Both screens reuse the children of a scroll content as attribute rows, cloning the
 * "BreathOption" bundle prefab when more rows are needed. State shared across calls lives in
 * m_nSelectedBreathId, m_bAutoEnchantBreath and the two cached popup transforms.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using System;

public partial class PopupCharacterControl : MonoBehaviour 
{
	/// <summary>
	/// Runs for both on and off changes of a breath toggle. When on, it restyles the toggle and
	/// rebuilds every section of the reinforcement panel for that breath. When off, it only
	/// restores the unselected label style and icon.
	/// </summary>
	void OnValueChangedToggleBreath(Toggle toggle)
	{
		Transform trLabel = toggle.transform.Find("Label");

		// The toggle name must hold the breath id after a colon, for example "ToggleBreath:3"
		// gives 3. This matches the names SetTogglePopupReinforcementBreath looks up. A name
		// without a colon would make the [1] index throw.
		int nBreathId = int.Parse(toggle.name.Split(":"[0])[1]);

		if (toggle.isOn)
		{
			PlayButtonSound();
			SwitchPopupJMountBreathBuff (false);

			MountBreath currentBreath = Config.instance.MountBreathList.Find((id) => id.BreathId == nBreathId);
			// m_nSelectedBreathId still holds the previous selection at this point, because it is
			// only updated below. Auto-enchant therefore stops when the user picks a different
			// breath or when this breath has reached its last level.
			if(m_nSelectedBreathId != nBreathId || currentBreath.IsLastLevel)
			{
				m_bAutoEnchantBreath = false;
			}

			// If the mount tier is too low, a toast is shown and the previous breath's toggle is
			// switched back on. The method returns before m_nSelectedBreathId is changed, so the
			// earlier selection stays current.
			if(currentBreath.RequiredMountTier > Config.instance.SelectedPlayCharacter.MountTierId)
			{
				DisplayToast(Config.instance.Dic["A30_TXT_012"], ToastType.Normal, ToastPosition.Center);

				SetTogglePopupReinforcementBreath(m_nSelectedBreathId);

				return;
			}

			m_nSelectedBreathId = nBreathId;

			trLabel.GetComponent<Text>().color = new Color32(109, 60, 30, 255);
			trLabel.GetComponent<Outline> ().enabled = true;
			// The selected icon takes the two-digit id plus "_2", for example id 3 gives
			// "ico_breath_03_2". The off branch loads the "_1" variant.
			toggle.transform.Find ("ImageIcon").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_popupcharacter", "ico_breath_" + currentBreath.BreathId.ToString ("00") + "_2");

			Transform trBackgroundBreath = m_trPopupReinforcementBreath.Find ("BackgroundBreath");
			trBackgroundBreath.Find("ImageTitle/TextTier").GetComponent<Text>().text = string.Format(Config.instance.Dic["A30_TXT_002"], currentBreath.CurrentTier, currentBreath.CurrentLevel);
			trBackgroundBreath.Find("ImageTitle/TextName").GetComponent<Text>().text = currentBreath.Name;
			trBackgroundBreath.Find ("ImageBreath").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_popupcharacter", "img_breath_"+currentBreath.BreathId.ToString ("00"));
			trBackgroundBreath.Find ("ImageBreath").GetComponent<Image> ().SetNativeSize ();

			Transform trBackgroundOption = m_trPopupReinforcementBreath.Find ("BackgroundOption");
			Transform trBackgroundContent = trBackgroundOption.Find ("Viewport/Content");

			// Every row is hidden first. If the new list is shorter than the last one shown, the
			// leftover rows then stay hidden, and the loops below only reactivate the rows they
			// fill.
			for (int i = 0; i < trBackgroundContent.childCount; ++i) {
				trBackgroundContent.GetChild (i).gameObject.SetActive (false);
			}

			MountBreathTierLevel currentTierLevel = currentBreath.GetCurrentMountBreathLevel ();
			// A null current level means the breath has not been enchanted yet. In that case the
			// first level's values are shown as gains over a base of "0".
			if (currentTierLevel == null) {
				
				currentTierLevel = currentBreath.GetNextMountBreathLevel();
				GameObject Origin = Config.instance.LoadBundleAsset<GameObject> ("gui_popupcharacter", "BreathOption");
				// The level's attribute list is sorted in place by ascending AttrId. This gives
				// row i the same attribute on every refresh.
				currentTierLevel.MountBreathTierLevelAttrList.Sort ((a,b) => {
					if (a.AttrId > b.AttrId)
						return 1;
					else if (a.AttrId < b.AttrId)
						return -1;
					return 0;
				});
				for (int i = 0; i < currentTierLevel.MountBreathTierLevelAttrList.Count; ++i) {
					MountBreathTierLevelAttr option = currentTierLevel.MountBreathTierLevelAttrList [i];
					Transform trOption;
					// Existing row i is reused when present. Otherwise a prefab clone is parented
					// to the content, and its position and scale are reset because SetParent keeps
					// the clone's world transform by default.
					if (i < trBackgroundContent.childCount)
						trOption = trBackgroundContent.GetChild (i);
					else {
						trOption = Instantiate (Origin).transform;
						trOption.SetParent (trBackgroundContent);
						RectTransform rtOption = trOption.GetComponent<RectTransform> ();
						rtOption.anchoredPosition3D = Vector3.zero;
						rtOption.localScale = Vector3.one;
					}

					trOption.Find ("TextName").GetComponent<Text> ().text = option.AttrName;
					trOption.Find ("Image/TextValue").GetComponent<Text> ().text = "0";
					trOption.Find ("Image/TextUpValue").GetComponent<Text> ().text = Config.instance.FormatAttributeValue(option.AttrId, option.Value);

					// The up arrow only appears for a positive gain. A zero or negative value
					// shows the text without the arrow.
					if (option.Value > 0)
						trOption.Find ("Image/ImageUpArrow").gameObject.SetActive (true);
					else
						trOption.Find ("Image/ImageUpArrow").gameObject.SetActive (false);
					trOption.Find ("Image/TextUpValue").gameObject.SetActive (true);
					trOption.gameObject.SetActive (true);
				}
			} else {
				GameObject Origin = Config.instance.LoadBundleAsset<GameObject> ("gui_popupcharacter", "BreathOption");
				currentTierLevel.MountBreathTierLevelAttrList.Sort ((a,b) => {
					if (a.AttrId > b.AttrId)
						return 1;
					else if (a.AttrId < b.AttrId)
						return -1;
					return 0;
				});
				for (int i = 0; i < currentTierLevel.MountBreathTierLevelAttrList.Count; ++i) {
					MountBreathTierLevelAttr option = currentTierLevel.MountBreathTierLevelAttrList [i];
					Transform trOption;
					if (i < trBackgroundContent.childCount)
						trOption = trBackgroundContent.GetChild (i);
					else {
						trOption = Instantiate (Origin).transform;
						trOption.SetParent (trBackgroundContent);
						RectTransform rtOption = trOption.GetComponent<RectTransform> ();
						rtOption.anchoredPosition3D = Vector3.zero;
						rtOption.localScale = Vector3.one;
					}

					trOption.Find ("TextName").GetComponent<Text> ().text = option.AttrName;
					trOption.Find ("Image/TextValue").GetComponent<Text> ().text = Config.instance.FormatAttributeValue(option.AttrId, option.Value);

					// The gain is the next level's value for the same AttrId minus the current
					// one. For example, 120 now and 150 next passes 30 to FormatAttributeValue and
					// shows the arrow. With no next level, both the arrow and the gain text are
					// hidden.
					MountBreathTierLevel nextTierLevel = currentBreath.GetNextMountBreathLevel ();
					if (nextTierLevel != null) {
						trOption.Find ("Image/TextUpValue").GetComponent<Text> ().text = Config.instance.FormatAttributeValue (option.AttrId, nextTierLevel.GetOptionValue (option.AttrId) - option.Value);
						if (nextTierLevel.GetOptionValue (option.AttrId) - option.Value > 0)
							trOption.Find ("Image/ImageUpArrow").gameObject.SetActive (true);
						else
							trOption.Find ("Image/ImageUpArrow").gameObject.SetActive (false);
						trOption.Find ("Image/TextUpValue").gameObject.SetActive (true);
					} else {
						trOption.Find ("Image/ImageUpArrow").gameObject.SetActive (false);
						trOption.Find ("Image/TextUpValue").gameObject.SetActive (false);
					}
					trOption.gameObject.SetActive (true);
				}

			}
			MountBreathTier mountBreathTierLevelFromCurrentTier = null;
			// A breath with any tier and level progress takes its material cost from the current
			// tier. A breath with no progress takes it from the next tier. If neither exists, the
			// material panel and buttons below are left as they were.
			if (currentBreath.CurrentTier > 0 && currentBreath.CurrentLevel > 0) {
				mountBreathTierLevelFromCurrentTier = currentBreath.GetCurrentMountBreathTier ();
			} else {
				mountBreathTierLevelFromCurrentTier = currentBreath.GetNextMountBreathTier ();
			}
			Transform trBackgroundMaterial = m_trPopupReinforcementBreath.Find ("BackgroundMaterial");
			Transform trSlotMaterial = trBackgroundMaterial.Find ("PanelMaterial/SlotMaterial");
			bool bIsLastLevel = currentBreath.IsLastLevel;
			bool bIsLastTier = currentBreath.IsLastTier;
			if (mountBreathTierLevelFromCurrentTier != null) {
				// A breath at the last level of the last tier has nothing left to spend. The slot
				// shows an empty default frame, and the item name is cleared.
				if (bIsLastLevel && bIsLastTier) {
					trSlotMaterial.Find ("ImageItem").gameObject.SetActive (false);
					trSlotMaterial.Find ("TextCount").gameObject.SetActive (false);
					trSlotMaterial.Find ("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_equipments", "grd_01");
					trBackgroundMaterial.Find ("PanelMaterial/TextName").GetComponent<Text>().text = string.Empty;
				} else {
					trSlotMaterial.Find ("ImageItem").gameObject.SetActive (true);
					trSlotMaterial.Find ("TextCount").gameObject.SetActive (true);
					Item itemForEnchant;

					// The last level of a tier that is not the final one calls for that tier's
					// evolution item. Every other case uses the tier's enchant item and count.
					if(bIsLastLevel && currentBreath.CurrentTier > 0 && currentBreath.CurrentLevel > 0)
					{
						MountBreathTier evolutionInfo = currentBreath.GetCurrentMountBreathTier();
						itemForEnchant  = Config.instance.ItemList.Find ((id) => id.ItemId == evolutionInfo.EvolutionItemId);
						trSlotMaterial.Find ("ImageItem").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_items", "item_" + itemForEnchant.ItemId);
						// The frame sprite takes the item grade padded to two digits, for example
						// grade 3 gives "grd_03".
						trSlotMaterial.Find ("ImageFrame").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_equipments", "grd_" + itemForEnchant.Grade.ToString ("D2"));
						int nEnchantCount = Config.instance.SelectedPlayCharacter.GetInventoryItemCount (itemForEnchant.ItemId);
						trSlotMaterial.Find ("TextCount").GetComponent<Text> ().text = string.Format (Config.instance.Dic["A37_TXT_015"], nEnchantCount, evolutionInfo.EvolutionItemCount);
						trBackgroundMaterial.Find ("PanelMaterial/TextName").GetComponent<Text> ().text = itemForEnchant.Name;

						// The count turns red when the player owns fewer items than needed, for
						// example 4 of 5. It is white at 5 of 5 or more.
						if(nEnchantCount < evolutionInfo.EvolutionItemCount)
							trSlotMaterial.Find ("TextCount").GetComponent<Text> ().color = new Color32(255, 0, 0, 255);
						else
							trSlotMaterial.Find ("TextCount").GetComponent<Text> ().color = new Color32(255, 255, 255, 255);
					}
					else
					{
						itemForEnchant = Config.instance.ItemList.Find((id) => id.ItemId == mountBreathTierLevelFromCurrentTier.EnchantItemId);
						trSlotMaterial.Find ("ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_items", "item_"+itemForEnchant.ItemId);
						trSlotMaterial.Find ("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_equipments", "grd_"+itemForEnchant.Grade.ToString("D2"));
						int nEnchantCount = Config.instance.SelectedPlayCharacter.GetInventoryItemCount (itemForEnchant.ItemId);
						trSlotMaterial.Find ("TextCount").GetComponent<Text> ().text = string.Format(Config.instance.Dic["A37_TXT_015"], nEnchantCount, mountBreathTierLevelFromCurrentTier.EnchantItemCount);
						trBackgroundMaterial.Find ("PanelMaterial/TextName").GetComponent<Text>().text = itemForEnchant.Name;
						if(nEnchantCount < mountBreathTierLevelFromCurrentTier.EnchantItemCount)
							trSlotMaterial.Find ("TextCount").GetComponent<Text> ().color = new Color32(255, 0, 0, 255);
						else
							trSlotMaterial.Find ("TextCount").GetComponent<Text> ().color = new Color32(255, 255, 255, 255);
					}
				}

				Transform trButtonAutoReinforce = trBackgroundMaterial.Find ("PanelMaterial/ButtonAutoReinforce");
				Transform trButtonCancelAutoReinforce = trBackgroundMaterial.Find ("PanelMaterial/ButtonCancelAutoReinforce");
				Transform trButtonReinforce = trBackgroundMaterial.Find("PanelMaterial/ButtonReinforce");

				// This receives the auto flag, which may have just been cleared above. It runs
				// before the interactable states are set, so the lines below decide the final
				// enabled state of the auto buttons.
				SetAutoButtonMountBreath(m_bAutoEnchantBreath);

				// The same condition as the material choice puts the button into evolve mode. The
				// auto buttons are always disabled in this mode, and the manual button is enabled
				// only while a further tier exists.
				if(bIsLastLevel && currentBreath.CurrentTier > 0 && currentBreath.CurrentLevel > 0)
				{
					trButtonReinforce.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_096"];
					if(bIsLastTier)
					{
						trButtonAutoReinforce.GetComponent<Button>().interactable = false;
						trButtonCancelAutoReinforce.GetComponent<Button>().interactable = false;
						trButtonReinforce.GetComponent<Button>().interactable = false;
					}
					else
					{
						trButtonAutoReinforce.GetComponent<Button>().interactable = false;
						trButtonCancelAutoReinforce.GetComponent<Button>().interactable = false;
						trButtonReinforce.GetComponent<Button>().interactable = true;
						// Listeners are cleared before one is added. Without this, each
						// reselection would stack another evolve request onto the same button.
						trButtonReinforce.GetComponent<Button>().onClick.RemoveAllListeners();
						trButtonReinforce.GetComponent<Button>().onClick.AddListener(() => { PlayButtonSound();SendMountBreathEvolve(); });
					}


				}
				else
				{
					trButtonReinforce.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_037"];
					trButtonAutoReinforce.GetComponent<Button>().interactable = true;
					trButtonCancelAutoReinforce.GetComponent<Button>().interactable = true;
					trButtonReinforce.GetComponent<Button>().interactable = true;
					trButtonReinforce.GetComponent<Button>().onClick.RemoveAllListeners();
					// In normal mode all three buttons are enabled, and the manual button sends a
					// single enchant request.
					trButtonReinforce.GetComponent<Button>().onClick.AddListener(() => { PlayButtonSound(); SendMountBreathEnchant();});
				}

			}
		}
		else
		{
			trLabel.GetComponent<Text>().color = new Color32(219, 167, 113, 255);
			trLabel.GetComponent<Outline> ().enabled = false;
			toggle.transform.Find ("ImageIcon").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_popupcharacter", "ico_breath_"+nBreathId.ToString ("00")+"_1");	

		}
	}

	/// <summary>
	/// Turning the named toggle on raises its value-changed event. This is how the panel gets
	/// refreshed for that breath, and breath 1 is the default.
	/// </summary>
	void SetTogglePopupReinforcementBreath(int nToggleIndex = 1)
	{
		m_trPopupReinforcementBreath.Find ("BackgroundList/Viewport/Content/ToggleBreath:" + nToggleIndex).GetComponent<Toggle> ().isOn = true;
	}
	/// <summary>
	/// nType picks both the enchant record and the popup: 1 selects the witch popup, and any other
	/// value selects the wind popup. The config list must contain an entry whose EnchantId equals
	/// nType.
	/// </summary>
	void OpenPopupAdditionalEnchant(int nType)
	{
		if(Config.instance.SelectedPlayCharacter.MountTierId < Config.instance.MountAdditionalEnchantList.Find((id) => id.EnchantId == nType).RequiredMountTier)
		{
			DisplayToast(Config.instance.Dic["A30_TXT_012"], ToastType.Normal, ToastPosition.Center);
			return;
		}
		// The tier overview is hidden while the popup is open. The popup's back button, wired in
		// CreatePopupAdditionalEnchant, shows it again.
		SwitchDisplay5MountTier (false);
		Transform trPopup = nType == 1 ? m_trPopupSpellOfTheWitch : m_trPopupBlessingOfTheWind;
		// The popup is built only on the first open, because creation stores the new transform in
		// the cached field. InitPopupAdditionalEnchant runs after this and reads that field, so it
		// must not be called first.
		if (trPopup == null)
			CreatePopupAdditionalEnchant (nType);
		else
			trPopup.gameObject.SetActive (true);

		InitPopupAdditionalEnchant (nType);
	}

	/// <summary>
	/// Refreshes every changing part of an already built popup: the rate gauge, the attribute rows
	/// and the material and gold cost. The fixed texts and listeners are set once in
	/// CreatePopupAdditionalEnchant.
	/// </summary>
	void InitPopupAdditionalEnchant(int nType)
	{
		Transform trPopup = nType == 1 ? m_trPopupSpellOfTheWitch : m_trPopupBlessingOfTheWind;
		Transform trBackground = trPopup.Find ("BackgroundReinforcementRate");

		MountAdditionalEnchant additionalEnchant = Config.instance.MountAdditionalEnchantList.Find ((id) => id.EnchantId == nType);

		MountAdditionalEnchantEntry currentAddtitionalEnchantInfo = additionalEnchant.GetCurrentMountAdditionalEnchantEntry();
		MountAdditionalEnchantEntry nextAdditionalEnchantInfo = additionalEnchant.GetNextMountAdditionalEnchantEntry();

		// The percentage is truncated to an int. The mask height is the gauge height times percent
		// / 100, so a 200-tall gauge at 37 percent becomes a 74-tall mask that shows only that
		// part of the gauge.
		int nPercent = (int)additionalEnchant.GetPercentage();
		Vector2 gaugeSize = trBackground.Find ("ImageFrame/Mask/ImageGauge").GetComponent<RectTransform> ().sizeDelta;
		trBackground.Find ("ImageFrame/Mask").GetComponent<RectTransform> ().sizeDelta = new Vector2 (gaugeSize.x, (float)(gaugeSize.y * nPercent * 0.01));

		trBackground.Find ("TextReinforcementRate").GetComponent<Text>().text = string.Format(Config.instance.Dic["A30_TXT_005"], nPercent);
		// Reinforcement stays clickable until the last entry is reached.
		trBackground.Find ("ButtonReinforcement").GetComponent<Button> ().interactable = !additionalEnchant.IsLastEntry;

		trBackground = trPopup.Find ("BackgroundOption");

		Transform trContent = trBackground.Find ("ScrollView/Viewport/Content");
		GameObject originOption = Config.instance.LoadBundleAsset<GameObject>("gui_popupcharacter", "BreathOption");

		for(int i  = 0; i < trContent.childCount; ++i)
		{
			trContent.GetChild (i).gameObject.SetActive (false);
		}

		// With no current entry, the next entry's values are shown as gains over "0". Otherwise
		// the current values are shown with the difference to the next entry, the same way as the
		// breath rows.
		if (currentAddtitionalEnchantInfo == null) {
			nextAdditionalEnchantInfo.MountAdditionalEnchantEntryAttrList.Sort ((a, b) => {
				if (a.AttrId > b.AttrId)
					return 1;
				else if (a.AttrId < b.AttrId)
					return -1;
				return 0;
			});
			for (int i = 0; i < nextAdditionalEnchantInfo.MountAdditionalEnchantEntryAttrList.Count; ++i) {
				
				MountAdditionalEnchantEntryAttr option = nextAdditionalEnchantInfo.MountAdditionalEnchantEntryAttrList [i];

				Transform trOption;

				if (i < trContent.childCount)
					trOption = trContent.GetChild (i);
				else {
					// Clones are reset to zero position and unit scale after parenting, because
					// SetParent keeps their world transform.
					trOption = Instantiate (originOption).transform;
					trOption.SetParent (trContent);
					RectTransform rtOption = trOption.GetComponent<RectTransform>();
					rtOption.anchoredPosition3D = Vector3.zero;
					rtOption.localScale = Vector3.one;
				}

				trOption.Find("TextName").GetComponent<Text>().text = option.AttrName;
				trOption.Find("Image/TextValue").GetComponent<Text>().text = "0";
				trOption.Find("Image/TextUpValue").GetComponent<Text>().text = Config.instance.FormatAttributeValue(option.AttrId, option.Value);
				if(option.Value > 0)
					trOption.Find ("Image/ImageUpArrow").gameObject.SetActive (true);
				else
					trOption.Find ("Image/ImageUpArrow").gameObject.SetActive (false);
				trOption.Find ("Image/TextUpValue").gameObject.SetActive (true);
				trOption.gameObject.SetActive (true);
			}
		} else {
			currentAddtitionalEnchantInfo.MountAdditionalEnchantEntryAttrList.Sort ((a, b) => {
				if (a.AttrId > b.AttrId)
					return 1;
				else if (a.AttrId < b.AttrId)
					return -1;
				return 0;
			});
			for (int i = 0; i < currentAddtitionalEnchantInfo.MountAdditionalEnchantEntryAttrList.Count; ++i) {
				
				MountAdditionalEnchantEntryAttr option = currentAddtitionalEnchantInfo.MountAdditionalEnchantEntryAttrList [i];

				Transform trOption;
				if (i < trContent.childCount)
					trOption = trContent.GetChild (i);
				else {
					trOption = Instantiate (originOption).transform;
					trOption.SetParent (trContent);
					RectTransform rtOption = trOption.GetComponent<RectTransform>();
					rtOption.anchoredPosition3D = Vector3.zero;
					rtOption.localScale = Vector3.one;
				}

				trOption.Find("TextName").GetComponent<Text>().text = option.AttrName;
				trOption.Find("Image/TextValue").GetComponent<Text>().text = Config.instance.FormatAttributeValue(option.AttrId, option.Value);

				if (nextAdditionalEnchantInfo != null) {
					// The gain is the next entry's value for this AttrId minus the current value.
					// It and the arrow are hidden when there is no next entry.
					trOption.Find ("Image/TextUpValue").GetComponent<Text> ().text = Config.instance.FormatAttributeValue (option.AttrId, nextAdditionalEnchantInfo.GetOptionValue (option.AttrId) - option.Value);

					if(nextAdditionalEnchantInfo.GetOptionValue (option.AttrId) - option.Value > 0)
						trOption.Find ("Image/ImageUpArrow").gameObject.SetActive (true);
					else
						trOption.Find ("Image/ImageUpArrow").gameObject.SetActive (false);
					trOption.Find ("Image/TextUpValue").gameObject.SetActive (true);
				} else {
					trOption.Find ("Image/ImageUpArrow").gameObject.SetActive (false);
					trOption.Find ("Image/TextUpValue").gameObject.SetActive (false);
				}
				trOption.gameObject.SetActive (true);
			}
		}



		trBackground = trPopup.Find ("BackgroundMaterial");
		Transform trMaterial = trBackground.Find ("ImageMaterialBackground/SlotMaterial");
		// At the last entry there is no further cost. The slot falls back to the "grd_01" frame,
		// and the count, name, item image and gold text are cleared.
		if (additionalEnchant.IsLastEntry)
		{
			trMaterial.Find ("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_equipments", "grd_01");
			trMaterial.Find ("TextCount").GetComponent<Text>().text = string.Empty;
			trBackground.Find ("ImageMaterialBackground/TextName").GetComponent<Text>().text = string.Empty;
			trMaterial.Find ("ImageItem").gameObject.SetActive (false);
			trBackground.Find ("ImageGoldBg/TextGold").GetComponent<Text>().text = string.Empty;
		}
		else
		{
			// The cost shown is the next entry's material and gold, because that is what the next
			// reinforcement will consume.
			Item nextEnchantItem = Config.instance.ItemList.Find((id) => id.ItemId == nextAdditionalEnchantInfo.EnchantItemId);
			int nEnchantCount = Config.instance.SelectedPlayCharacter.GetInventoryItemCount (nextEnchantItem.ItemId);
			trMaterial.Find ("ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_items", "item_"+nextEnchantItem.ItemId);
			trMaterial.Find ("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_equipments", "grd_"+nextEnchantItem.Grade.ToString("D2"));
			trMaterial.Find ("TextCount").GetComponent<Text>().text = string.Format(Config.instance.Dic["A37_TXT_015"], nEnchantCount, nextAdditionalEnchantInfo.EnchantItemCount);
			if(nEnchantCount < nextAdditionalEnchantInfo.EnchantItemCount)
				trMaterial.Find ("TextCount").GetComponent<Text>().color = new Color32(255, 0, 0, 255);
			else
				trMaterial.Find ("TextCount").GetComponent<Text>().color = new Color32(255, 255, 255, 255);

			trBackground.Find ("ImageMaterialBackground/TextName").GetComponent<Text>().text = nextEnchantItem.Name;
			trMaterial.Find ("ImageItem").gameObject.SetActive (true);
			// The "###,###,##0" format groups digits and keeps one zero. For example 1234567 gives
			// "1,234,567" in a culture that uses commas, and 0 gives "0".
			trBackground.Find ("ImageGoldBg/TextGold").GetComponent<Text>().text = nextAdditionalEnchantInfo.RequiredGold.ToString ("###,###,##0");
			// Gold shows red when the character's total is below the required amount, and white
			// otherwise.
			if(Config.instance.SelectedPlayCharacter.TotalGold < nextAdditionalEnchantInfo.RequiredGold)
				trBackground.Find ("ImageGoldBg/TextGold").GetComponent<Text>().color = new Color32(255, 0, 0, 255);
			else
				trBackground.Find ("ImageGoldBg/TextGold").GetComponent<Text>().color = new Color32(255, 255, 255, 255);
		}
	
	}

	void CreatePopupAdditionalEnchant(int nType)
	{
		// The assignment inside the conditional stores the new popup in the matching field.
		// OpenPopupAdditionalEnchant and InitPopupAdditionalEnchant read that field on later
		// calls.
		Transform trPopup = nType == 1 ? 
			m_trPopupSpellOfTheWitch = CreatePopupReinforcementFlight(1) : m_trPopupBlessingOfTheWind = CreatePopupReinforcementFlight(1);


		Transform trBackground = trPopup.Find ("BackgroundReinforcementRate");
		Button btnBack = trBackground.Find ("ButtonBack").GetComponent<Button> ();
		btnBack.onClick.RemoveAllListeners ();
		// The back button only restores the tier overview.
		btnBack.onClick.AddListener (() => {
			SwitchDisplay5MountTier(true);
		});

		trBackground.Find ("ImageTitle/TextTitle").GetComponent<Text> ().text = nType == 1 ? 
			Config.instance.Dic["A30_TXT_003"] : Config.instance.Dic["A30_TXT_004"];
		trBackground.Find ("ImageFrame/Mask/ImageGauge").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_popupcharacter", 
			nType == 1 ? "img_witchgauge" : "img_windgauge");

		trBackground.Find ("ButtonReinforcement/TextReinforcement").GetComponent<Text>().text = Config.instance.Dic["A30_TXT_006"];
		trBackground.Find ("ButtonReinforcement").GetComponent<Button>().onClick.RemoveAllListeners ();
		// The lambda captures nType, so each of the two popups sends a request for its own enchant
		// type.
		trBackground.Find ("ButtonReinforcement").GetComponent<Button>().onClick.AddListener (() => {
			SendMountAdditionalEnchant (nType);
		});

		// Only static titles are set here. The attribute rows and costs are filled in by
		// InitPopupAdditionalEnchant.
		trBackground = trPopup.Find ("BackgroundOption");
		trBackground.Find ("ImageTitle/TextTitle").GetComponent<Text>().text = Config.instance.Dic["A30_TXT_007"];

		trBackground = trPopup.Find ("BackgroundMaterial");
		trBackground.Find ("ImageTitle/TextTitle").GetComponent<Text>().text = Config.instance.Dic["A30_TXT_008"];
		trBackground.Find ("TextRequiredGold").GetComponent<Text>().text = Config.instance.Dic["A30_TXT_009"];
	}

	/// <summary>
	/// Passes the toggle's new on/off state straight to CostumeVisibilityChange.
	/// </summary>
	void OnValueChangedShowCostume(Toggle toggle)
	{
		CostumeVisibilityChange (toggle.isOn);
	}

	/// <summary>
	/// Plays the "BTN" sound, then enchants whichever mount is currently held in m_mountSelected.
	/// </summary>
	public void OnEnchantMountHandler()
	{
		PlaySound ("BTN");
		EnchantMount (m_mountSelected);

	}
}
