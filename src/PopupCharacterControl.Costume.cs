/*
 * Drives the character popup's tabbed panels: the mount auto-enchant toggle, the four stat
 * steppers, switching of the left-menu tabs, and the costume list with its detail panel. A
 * left-menu toggle picks a tab index from its name. The tab's "Display" panel is reused if it
 * already exists, otherwise it is built by a coroutine, and then DisplayCharacterContents fills
 * it. For costumes, m_nSelectedCostumeId is reset to the equipped costume whenever a tab is shown.
 * The list rebuild encodes each costume id in its row's name, and the equip and enchant-effect
 * code read it back from there. OnDestroy unsubscribes the handlers wired to the child popup
 * controller and the steppers.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public partial class PopupCharacterControl : MonoBehaviour
{
	#region PROPERTIES
	void OnClickAutoButton(bool isOn, Button btnEnch, Toggle toggle)
	{
		// The button texts switch to the tier-up set when the mount has no level entry for the
		// next level and its tier is below 24. For example, MountLevel 10 with entries only for
		// levels 1 to 10 means no level-11 entry exists, so it is a tier-up.
		bool isTierUp = m_mountSelected.MountTierLevelList.Find(match => match.Level == Config.instance.SelectedPlayCharacter.MountLevel + 1) == null  &&
			m_mountSelected.Tier < 24;

		string yesBtnMent = isTierUp ? Config.instance.Dic["A03_BTN_098"] : Config.instance.Dic["A03_BTN_095"];

		string noBtnMent = isTierUp ? Config.instance.Dic["A03_BTN_097"] : Config.instance.Dic["A03_BTN_094"];
		string confirmMent = isTierUp ? Config.instance.Dic["A03_TXT_367"] : Config.instance.Dic["A03_TXT_366"];

		// Records the toggle state as soon as the toggle changes, before the confirm dialog is
		// answered.
		_isAuto = isOn;
		if (isOn == true)
		{
			m_trnfBg.Find("Display5/ImageEnchant/ButtonAutoEnchant/Text").GetComponent<Text>().text = yesBtnMent;
			m_trnfBg.Find("Display5/ImageEnchant/ButtonAutoEnchant/Text").GetComponent<Outline>().effectColor = new Color32(88, 15, 13, 255);
			// While auto mode is on, the manual enchant button is locked so the repeating clicks
			// are the only source of enchants.
			m_trnfBg.Find("Display5/ImageEnchant/ButtonEnchant").GetComponent<Button> ().interactable = false;

			// The first callback starts the repeat loop on confirm, and the second unchecks the
			// toggle when the dialog is declined.
			Confirm.Invoke(confirmMent, Config.instance.Dic["A03_BTN_011"], Config.instance.Dic["A03_BTN_012"],
				() =>
				{
					// The coroutine is started by its string name so that the
					// StopCoroutine("AutoButton_Repeat") call below can stop it by the same name.
					StartCoroutine("AutoButton_Repeat", btnEnch);
				},
				() =>
				{
					toggle.isOn = false;
				});
		}
		else
		{
			m_trnfBg.Find("Display5/ImageEnchant/ButtonAutoEnchant/Text").GetComponent<Text>().text = noBtnMent;
			m_trnfBg.Find("Display5/ImageEnchant/ButtonAutoEnchant/Text").GetComponent<Outline>().effectColor = new Color32(40, 65, 15, 255);
			m_trnfBg.Find("Display5/ImageEnchant/ButtonEnchant").GetComponent<Button> ().interactable = true;
			StopCoroutine("AutoButton_Repeat");
		}
	}

	/// <summary>
	/// Presses the enchant button every half second and compares the mount's tier and level before
	/// and after each press. It stops by turning the toggle off when the level changed and landed
	/// on 10 (for example 9 to 10), or when the tier id changed. A press that leaves the level at
	/// 10 unchanged keeps the loop running.
	/// </summary>
	private IEnumerator AutoButton_Repeat(Button button)
	{
		// One WaitForSeconds instance is reused for every iteration instead of allocating a new
		// one per loop.
		WaitForSeconds delay = new WaitForSeconds(0.5f);

		while (true)
		{
			int beforeTier = Config.instance.SelectedPlayCharacter.MountTierId;
			int beforeLevel = Config.instance.SelectedPlayCharacter.MountLevel;
			button.onClick.Invoke();
			yield return delay;
			int afterTier = Config.instance.SelectedPlayCharacter.MountTierId;
			int afterLevel = Config.instance.SelectedPlayCharacter.MountLevel;

			// If the met conditions, off the toggle!
			if ((beforeLevel != afterLevel && afterLevel == 10) || beforeTier != afterTier)
			{
				OffToggle();
				yield break;
			}
		}
	}


	public void OnEvolveMountHandler()
	{
		// Takes the maximum tier from the last entry, so MountTierList must be non-empty and
		// ordered with the highest tier last.
		int maxTier = Config.instance.MountTierList[Config.instance.MountTierList.Count - 1].Tier;
		if (Config.instance.SelectedPlayCharacter.MountTierId == maxTier)
		{
			DisplayMessage(Config.instance.Dic["A03_TXT_361"]);
			// Turning the toggle off here also ends auto-enchanting once the top tier is reached.
			OffToggle();
			return;
		}

		PlaySound("BTN");
		EvolveMount.Invoke(m_mountSelected);
	}

	public void OffToggle()
	{
		m_trnfBg.Find("Display5/ImageEnchant/ButtonAutoEnchant").GetComponent<Toggle>().isOn = false;
	}

	/// <summary>
	/// trnf must already carry an EventTrigger component. This appends a PointerClick entry that
	/// plays the button sound, on top of any existing triggers.
	/// </summary>
	public void AddSoundEvent(Transform trnf)
	{
		EventTrigger eventTrigger = trnf.GetComponent<EventTrigger>();
		EventTrigger.Entry entry = new EventTrigger.Entry();
		entry.eventID = EventTriggerType.PointerClick;
		entry.callback.AddListener((eventData) => { PlayButtonSound(); });
		eventTrigger.triggers.Add(entry);

	}



	#endregion PROPERTIES

	#region UNITY_CALLBACK
	private void Start()
	{
		UpdateSkillTab();
		UpdateFlightToggle();
	}

	private void OnDestroy()
	{
		// Every handler subscribed to the child popup controller is detached before its GameObject
		// is destroyed, so no events reach this destroyed component.
		if(null != m_popCharcPopupCtrl)
		{
			m_popCharcPopupCtrl.PlaySound -= OnPlaySound;
			m_popCharcPopupCtrl.IdentifyGear -= OnIdentifyGear;
			m_popCharcPopupCtrl.ExtendSlots -= OnExtendSlots;
			m_popCharcPopupCtrl.UseHeroItem -= OnUseHeroItem;
			m_popCharcPopupCtrl.SellHeroItem -= OnSellHeroItem;
			m_popCharcPopupCtrl.SplitHeroItem -= OnSplitHeroItem;
			m_popCharcPopupCtrl.PutOnGear -= OnPutOnGear;
			m_popCharcPopupCtrl.TakeOffGear -= OnTakeOffGear;
			m_popCharcPopupCtrl.DisassembleGear -= OnDisassembleGear;
			m_popCharcPopupCtrl.GoRefinery -= OnGoRefinery;
			m_popCharcPopupCtrl.GoUltimateRefinery -= OnGoUltimateRefinery;
			m_popCharcPopupCtrl.ChangeStats -= OnChangeStat;
			m_popCharcPopupCtrl.InitiateStats -= OnInitStats;
			m_popCharcPopupCtrl.DisassembleCostumeTicket -= OnDisassembleCostumeTicket;
			Destroy(m_popCharcPopupCtrl.transform.gameObject);
			m_popCharcPopupCtrl = null;
		}

		if (null != m_scrollSnap)
		{
			m_scrollSnap.onPageChange -= OnInventoryPageChange;
		}

		if (null != m_stepperCtrls[0])
		{
			// Assumes exactly four stepper controls, one per stat.
			for (int i = 0; i < 4; i++)
			{
				m_stepperCtrls[i].AddValue -= OnAddValue;
				m_stepperCtrls[i].SubtractValue -= OnSubstractValue;
				m_stepperCtrls[i].SetValue -= OnSetValue;
				m_stepperCtrls[i].GetRemainStatEvent -= GetRemainStat;
			}
			m_stepperCtrls.Initialize();
		}
	}
	#endregion UNITY_CALLBACK



	//====================STAT=========================

	public void OnAcquireOrb()
	{
		AcquireOrb();
	}


	/// <summary>
	/// 사운드 플레이 이벤트 처리
	/// </summary>
	public void OnPlaySound(string sSnd)
	{
		if (null != PlaySound)
		{
			PlaySound(sSnd);
		}
	}

	/// <summary>
	/// 버튼 사운드 플레이
	/// </summary>
	public void PlayButtonSound()
	{
		PlaySound("BTN");
	}


	/// <summary>
	/// 스테퍼 이벤트 처리 - 스텟 추가
	/// </summary>
	public void OnAddValue(string sNm)
	{
		// A point can only be added while unassigned points remain.
		if (m_nRemainStat <= 0)
			return;

		// Maps the stepper's image name to its index: Strength 0, Agility 1, Stemina 2,
		// Intelligence 3.
		switch (sNm)
		{
			case "ImageStrength":
				m_stepperCtrls[0].Value++;
				break;
			case "ImageAgility":
				m_stepperCtrls[1].Value++;
				break;
			case "ImageStemina":
				m_stepperCtrls[2].Value++;
				break;
			case "ImageIntelligence":
				m_stepperCtrls[3].Value++;
				break;
		}

		m_nRemainStat--;
		UpdateRemainStat();
		// Remaining equals StatPoint minus one only right after the first point is placed. For
		// example, with 5 points the first add leaves 4 and disables the init button.
		if (m_nRemainStat == (m_character.StatPoint - 1))
		{
			SetStatInitButton(false);
		}
	}

	/// <summary>
	/// 스테퍼 이벤트 처리 - 스텟 차감
	/// </summary>
	public void OnSubstractValue(string sNm)
	{
		// A point can only be taken back while at least one is assigned, so remaining never
		// exceeds StatPoint.
		if (m_nRemainStat >= m_character.StatPoint)
			return;

		switch (sNm)
		{
			case "ImageStrength":
				m_stepperCtrls[0].Value--;
				break;
			case "ImageAgility":
				m_stepperCtrls[1].Value--;
				break;
			case "ImageStemina":
				m_stepperCtrls[2].Value--;
				break;
			case "ImageIntelligence":
				m_stepperCtrls[3].Value--;
				break;
		}

		m_nRemainStat++;
		UpdateRemainStat();
		// Once every point is unassigned again, the init button is re-enabled.
		if (m_nRemainStat == m_character.StatPoint)
		{
			SetStatInitButton(true);
		}
	}

	public int GetRemainStat()
	{
		return m_nRemainStat;
	}

	/// <summary>
	/// 스테퍼 일괄 갱신 처리
	/// </summary>
	public void OnSetValue(string sNm, int value)
	{
		// Accepts a typed value only while the remaining count is within 0 to StatPoint.
		if (m_nRemainStat < 0 || m_nRemainStat > m_character.StatPoint)
			return;

		switch (sNm)
		{
			case "ImageStrength":
				// A stepper may hold at most its current value plus the unassigned points. For
				// example, with 3 remaining and 2 already here, a typed 8 clamps to 5.
				m_stepperCtrls[0].Value = Mathf.Clamp(value, 0, m_nRemainStat + m_stepperCtrls[0].Value);
				break;
			case "ImageAgility":
				m_stepperCtrls[1].Value = Mathf.Clamp(value, 0, m_nRemainStat + m_stepperCtrls[1].Value);
				break;
			case "ImageStemina":
				m_stepperCtrls[2].Value = Mathf.Clamp(value, 0, m_nRemainStat + m_stepperCtrls[2].Value);
				break;
			case "ImageIntelligence":
				m_stepperCtrls[3].Value = Mathf.Clamp(value, 0, m_nRemainStat + m_stepperCtrls[3].Value);
				break;
		}

		// The remaining count is recomputed from scratch as StatPoint minus the sum of all
		// steppers, rather than adjusted by a delta.
		m_nRemainStat = m_character.StatPoint;
		for (int i = 0; i < m_stepperCtrls.Length; i++)
		{
			m_nRemainStat -= m_stepperCtrls[i].Value;
		}

		UpdateRemainStat();
		SetStatInitButton(m_nRemainStat == m_character.StatPoint);
	}

	public void UpdateRemainStat()
	{
		// The "#,##0" format adds thousands separators, so 1234 shows as "1,234".
		m_trnfBg.Find("Display0/DisplayStat/ImageBackground/ImageRemainStat/TextStat").GetComponent<Text>().text = m_nRemainStat.ToString("#,##0");
	}

	//====================INTERFACE=========================
	public void OnValueChangedLeftLeftMenu(Toggle toggle)
	{
		int iDv = 0;
		Text textLabel = toggle.transform.Find("Label").GetComponent<Text>();

		// The tab index is the last character of the toggle name, so only single-digit indexes 0
		// to 9 can be parsed.
		iDv = int.Parse(toggle.name.Substring(toggle.name.Length - 1));

		if (true == toggle.isOn)
		{
			m_nDv = iDv;
			m_bAutoEnchantBreath = false;
			textLabel.fontSize = 32;
			textLabel.color = new Color32(109, 60, 30, 255);

			// A display created earlier is reactivated and refreshed. Otherwise it is built
			// asynchronously, and that coroutine refreshes it when done.
			if (null != m_trnfBg.Find("Display" + iDv))
			{
				m_trnfBg.Find("Display" + iDv).gameObject.SetActive(true);

				DisplayCharacterContents(iDv);
			}
			else
			{
				StartCoroutine(StartCreateDisplay(iDv));
			}
		}
		else
		{
			textLabel.fontSize = 30;
			textLabel.color = new Color32(219, 167, 113, 255);

			// Tabs 0, 2 and 4 show the character model, so leaving them hides it. Tab 1 also
			// closes the disassemble view, and tab 5 hides the mount model and stops auto-enchant.
			if (iDv == 0 || iDv == 2 || iDv == 4)
			{
				m_trnfMdl.GetChild(0).gameObject.SetActive(false);
			}
			else if (iDv == 1)
			{
				CloseDisassemble();
				m_trnfMdl.GetChild(0).gameObject.SetActive(false);
			}
			else if (iDv == 5)
			{
				m_trnfMnt.GetChild(0).gameObject.SetActive(false);
				OffToggle();
			}

			if (null != m_trnfBg.Find("Display" + iDv))
			{
				m_trnfBg.Find("Display" + iDv).gameObject.SetActive(false);
			}
		}
	}

	private IEnumerator StartCreateDisplay(int i)
	{
		GameObject obj;
		// Only displays 0 and 1 can come from the GUI pool. Every other display, and 0 or 1 when
		// not pooled, is loaded from the bundle.
		if (i == 1 || i == 0)
		{
			if (Config.instance.GuiPoolList.ContainsKey("popChDisp" + i))
			{
				obj = Instantiate<GameObject>(Config.instance.GuiPoolList["popChDisp" + i]);
			}
			else
			{
				obj = Instantiate<GameObject>(Config.instance.LoadBundleAsset<GameObject>("gui_popupcharacter", "Display" + i));
			}
		}
		else
		{
			obj = Instantiate<GameObject>(Config.instance.LoadBundleAsset<GameObject>("gui_popupcharacter", "Display" + i));
		}

		RectTransform trnfDisp = obj.transform.GetComponent<RectTransform>();
		trnfDisp.name = "Display" + i;
		// The panel is parented under the background and its position, size, scale and rotation
		// are reset so it sits at a known layout.
		trnfDisp.SetParent(m_trnfBg);
		trnfDisp.anchoredPosition3D = new Vector3(0.0f, 0.0f, 0.0f);
		trnfDisp.sizeDelta = new Vector2(100.0f, 100.0f);
		trnfDisp.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		trnfDisp.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);

		InitStringDisplay(i);
		yield return new WaitForSeconds(0.01f);
		// After a short wait the panel becomes the first sibling, so it draws behind the
		// background's other children.
		obj.transform.SetAsFirstSibling();
		DisplayCharacterContents(i);
	}

	private void DisplayCharacterContents(int i)
	{
		// Each tab switch resets the costume selection to the currently equipped costume.
		m_nSelectedCostumeId = Config.instance.SelectedPlayCharacter.CostumeId;
		// m_bInvenOpened is cleared here and set again only when the inventory tab (1) is shown.
		m_bInvenOpened = false;
		switch (i)
		{
			case 0:
				DisplayStatCharacter();
				break;
			case 1:
				DisplayInventory();
				m_bInvenOpened = true;
				break;
			case 2:
				DisplayCostume();
				break;
			case 3:
				DisplaySkills();
				UpdateSkillAlarm();
				break;
			case 4:
				DisplayTradition();
				break;
			case 5:
				DisplayFlight();
				break;
			case 6:
				DisplayConstellation();
				break;
			case 7:
				DisplayResources();
				break;
		}
	}

	public void ResetSelectedCostumeId()
	{
		m_nSelectedCostumeId = Config.instance.SelectedPlayCharacter.CostumeId;
	}

	public void DisplayCostume()
	{
		CloseCostumeHelpPopup();
		// With no costume selected, the model is hidden and the detail panel is cleared. Otherwise
		// the details come from the list rebuild, which switches on the selected row's toggle and
		// fires OnValueChangedCostume for it.
		if (m_nSelectedCostumeId <= 0)
		{
			m_trnfMdl.GetChild(0).gameObject.SetActive(false);
			DisplayCostumeInfo();
		}
		DisplayCostumeList();

	}

	private void DisplayCostumeInfo()
	{
		var trnfBg = m_trnfBg.Find("Display2/ImageBackground");
		var trnfOpt = trnfBg.Find("ImageCostumeOption/Scroll View/Viewport/Content");
		// All ten option rows are hidden first, so rows beyond the current attribute count stay
		// hidden.
		for (int i = 0; i < 10; i++)
		{
			trnfOpt.Find("Option" + i).gameObject.SetActive(false);
		}
		var trnfEnch = trnfBg.Find("ImageCostumeEnchant");

		if (m_nSelectedCostumeId > 0)
		{
			HeroCostume costume = Config.instance.SelectedPlayCharacter.HeroCostumeList.Find(c => c.CostumeId == m_nSelectedCostumeId);
			if (null != costume)
			{
				CostumeLevel cl = costume.GetCostumeLevel(costume.Level);
				// nextCl is null at the costume's top level, and that null drives every "next
				// level" branch below.
				CostumeLevel nextCl = costume.GetCostumeLevel(costume.Level + 1);

				for (int i = 0; i < cl.CostumeLevelAttrList.Count; i++)
				{
					CostumeLevelAttr attr = cl.CostumeLevelAttrList[i];

					Transform trnfAttr = trnfOpt.Find("Option" + i);

					trnfAttr.Find("TextName").GetComponent<Text>().text = Config.instance.GetAttrName(attr.AttrId);
					trnfAttr.Find("TextValue").GetComponent<Text>().text =Config.instance.FormatAttributeValue(attr.AttrId, attr.Value);

					if (null != nextCl)
					{
						trnfAttr.Find("Image").gameObject.SetActive(true);
						// Shows the gain rather than the next total. For example, 100 now and 120
						// at the next level displays the formatted 20.
						trnfAttr.Find("TextNextValue").GetComponent<Text>().text = Config.instance.FormatAttributeValue(attr.AttrId, nextCl.GetAttributeValue(attr.AttrId) - attr.Value);
					}
					else
					{
						trnfAttr.Find("Image").gameObject.SetActive(false);
						trnfAttr.Find("TextNextValue").GetComponent<Text>().text = string.Empty;
					}

					trnfAttr.gameObject.SetActive(true);
				}

				trnfOpt.Find("TextDes").GetComponent<Text>().text = costume.Costume.Description;

				trnfEnch.Find("ReinforceItem/ImageEquipment").gameObject.SetActive(true);
				if (null != nextCl)
				{
					trnfEnch.Find("ReinforceItem/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + costume.Costume.CostumeType.MaterialItemId);
					trnfEnch.Find("ReinforceItem/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + costume.Costume.CostumeType.Item.Grade.ToString("00"));

					int itemCnt = Config.instance.SelectedPlayCharacter.GetItemCount(costume.Costume.CostumeType.MaterialItemId);
					string txt = "<color={0}>{1}</color>";
					string color = "#FFFFFF";
					// The material count is drawn in red when the owned amount is below what the
					// next level needs.
					if (itemCnt < nextCl.MaterialItemCount)
					{
						color = "#FF0000";
					}
					trnfEnch.Find("ReinforceItem/TextCount").GetComponent<Text>().text = string.Format(txt, color, string.Format(Config.instance.Dic["A37_TXT_015"], Config.instance.SelectedPlayCharacter.GetItemCount(costume.Costume.CostumeType.MaterialItemId), nextCl.MaterialItemCount));
				}
				else
				{
					trnfEnch.Find("ReinforceItem/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + costume.Costume.CostumeType.MaterialItemId);
					trnfEnch.Find("ReinforceItem/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + costume.Costume.CostumeType.Item.Grade.ToString("00"));
					trnfEnch.Find("ReinforceItem/TextCount").GetComponent<Text>().text = string.Empty;
				}

				trnfEnch.Find("CostumeItem/ImageEquipment").gameObject.SetActive(true);
				trnfEnch.Find("CostumeItem/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "costume_" + costume.CostumeId);

				trnfEnch.Find("CostumeItem/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + costume.Costume.CostumeType.Grade.ToString("00"));

				trnfEnch.Find("ButtonEnchant").GetComponent<Button>().interactable = true;
				trnfEnch.Find("ButtonDisassemble").GetComponent<Button>().interactable = true;
			}
		}
		else
		{
			trnfOpt.Find("TextDes").GetComponent<Text>().text = string.Empty;

			trnfEnch.Find("ReinforceItem/ImageEquipment").gameObject.SetActive(false);
			trnfEnch.Find("ReinforceItem/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
			trnfEnch.Find("ReinforceItem/TextCount").GetComponent<Text>().text = string.Empty;

			trnfEnch.Find("CostumeItem/ImageEquipment").gameObject.SetActive(false);
			trnfEnch.Find("CostumeItem/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");

			trnfBg.Find("Buttons/ButtonHide").gameObject.SetActive(false);
			trnfBg.Find("Buttons/ButtonShow").gameObject.SetActive(false);

			trnfEnch.Find("ButtonEnchant").GetComponent<Button>().interactable = false;
			trnfEnch.Find("ButtonDisassemble").GetComponent<Button>().interactable = false;
		}
	}

	private void DisplayCostumeList()
	{
		var trnfList = m_trnfBg.Find("Display2/ImageBackground/ImageCostumeList/Scroll View/Viewport/Content");
		int iCnt = trnfList.childCount;
		// Switch-off is allowed during the rebuild so every toggle can be reset to off without the
		// group forcing one back on. It is disabled again at the end.
		trnfList.GetComponent<ToggleGroup>().allowSwitchOff = true;
		for (int i = 0; i < iCnt; i++)
		{
			// Each existing row is first renamed to the bare marker name. Rows reused below get an
			// id suffix, so any row still bearing the marker afterwards is surplus.
			trnfList.GetChild(i).name = "ToggleCostume";
		}

		for (int i = 0; i < Config.instance.SelectedPlayCharacter.HeroCostumeList.Count; i++)
		{
			RectTransform rtrnf = null;
			Toggle tgl = null;
			HeroCostume costume = Config.instance.SelectedPlayCharacter.HeroCostumeList[i];
			// Existing rows are reused in order, and new rows are instantiated from the prefab
			// only when there are more costumes than rows.
			if (i < iCnt)
			{
				rtrnf = trnfList.GetChild(i).GetComponent<RectTransform>();
				// The "ToggleCostume:<id>" name is how the equip button and the enchant effect
				// find this costume again.
				rtrnf.name = "ToggleCostume:" + costume.CostumeId;

				tgl = rtrnf.GetComponent<Toggle>();
				tgl.onValueChanged.RemoveAllListeners();
				tgl.isOn = false;
			}
			else
			{
				Transform trnfTemp = Instantiate<Transform>(m_trnfTogglepref, trnfList.position, Quaternion.identity);
				rtrnf = trnfTemp.GetComponent<RectTransform>();
				rtrnf.name = "ToggleCostume:" + costume.CostumeId;
				rtrnf.SetParent(trnfList);
				rtrnf.anchoredPosition3D = new Vector3(0.0f, 0.0f, 0.0f);
				rtrnf.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				rtrnf.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);

				tgl = rtrnf.GetComponent<Toggle>();
				tgl.onValueChanged.RemoveAllListeners();
				tgl.isOn = false;
				tgl.group = trnfList.GetComponent<ToggleGroup>();
			}

			var trnfEquip = rtrnf.Find("Background/CostumeItem/ImageEquipment");
			trnfEquip.GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "costume_" + costume.CostumeId);
			trnfEquip.gameObject.SetActive(true);

			var trnfGrade = rtrnf.Find("Background/CostumeItem/ImageFrame");
			trnfGrade.GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + costume.Costume.CostumeType.Grade.ToString("00"));
			if (costume.Level == 0)
			{
				rtrnf.Find("Label").GetComponent<Text>().text = costume.Costume.Name;
			}
			else
			{
				rtrnf.Find("Label").GetComponent<Text>().text = costume.Costume.Name + " " + string.Format(Config.instance.Dic["A37_TXT_004"], costume.Level);
			}

			var trnfCheck = rtrnf.Find("Background/ImagCheck");
			trnfCheck.gameObject.SetActive(false);


			Button btn = rtrnf.Find("Background/Button").GetComponent<Button>();
			btn.onClick.RemoveAllListeners();
			btn.onClick.AddListener(() => OnClickButtonEquipCostume(btn));
			// The listener is attached before isOn is set below, so selecting the current costume
			// fires OnValueChangedCostume for it.
			tgl.onValueChanged.AddListener((bool value) => OnValueChangedCostume(tgl));
			if (costume.CostumeId == m_nSelectedCostumeId)
			{
				tgl.isOn = true;
			}
			if (costume.CostumeId == Config.instance.SelectedPlayCharacter.CostumeId)
				btn.transform.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A37_BTN_002"];
			else
				btn.transform.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A37_TXT_024"];

			if (costume.CostumeId == Config.instance.SelectedPlayCharacter.CostumeId)
				tgl.transform.Find("Background/ImagCheck").gameObject.SetActive(true);
			else
				tgl.transform.Find("Background/ImagCheck").gameObject.SetActive(false);
		}

		// Destroy is deferred until the end of the frame, so the child indexes stay stable while
		// this loop walks them.
		for (int i = 0; i < iCnt; i++)
		{
			if (trnfList.GetChild(i).name == "ToggleCostume")
			{
				Destroy(trnfList.GetChild(i).gameObject);
			}
		}

		trnfList.GetComponent<ToggleGroup>().allowSwitchOff = false;
	}


	private void OnClickButtonEquipCostume(Button button)
	{
		// The button sits two levels under its row, whose name is "ToggleCostume:<id>", so the id
		// is the text after the colon.
		int id = int.Parse(button.transform.parent.parent.name.Split(':')[1]);
		// Clicking the equipped costume unequips it, and clicking any other costume equips that
		// one.
		if (Config.instance.SelectedPlayCharacter.CostumeId == id)
		{
			CostumeUnequip.Invoke();
		}
		else
		{
			CostumeEquip.Invoke(id);
		}
	}

	private void OnDisassembleCostume()
	{
		Debug.Log(EventSystem.current.currentSelectedGameObject.transform.parent.parent.name);
		// The equipped costume cannot be disassembled; a toast is shown instead.
		if (Config.instance.SelectedPlayCharacter.CostumeId == m_nSelectedCostumeId)
		{
			DisplayToast.Invoke(Config.instance.Dic["A37_TXT_026"], ToastType.Normal, ToastPosition.Center);
			return;
		}
		DisassembleCostume.Invoke(m_nSelectedCostumeId);
	}

	private void OnEnchantCostume()
	{
		Debug.Log("OnEnchantCostume");
		CostumeEnchant.Invoke(m_nSelectedCostumeId);
	}

	public void UpdateCostumeEnchant()
	{
		// 잠시 이펙트 표시
		ShowCostumeEnchantEffect();

		// 강화 정보 표시
		DisplayCostume();
	}

	/// <summary>
	/// Finds the selected costume's row by its encoded name and does nothing if that row is absent.
	/// Otherwise it parents the effect under the row's costume item at the centre and hands it to
	/// the DestroyEffect coroutine.
	/// </summary>
	private void ShowCostumeEnchantEffect()
	{
		var trnfList = m_trnfBg.Find("Display2/ImageBackground/ImageCostumeList/Scroll View/Viewport/Content");
		var trnfCstm = trnfList.Find("ToggleCostume:" + m_nSelectedCostumeId + "/Background/CostumeItem");
		if (null == trnfCstm)
		{
			return;
		}

		GameObject goEffect = Config.instance.LoadBundleAsset<GameObject>("gui_popupcharacter", "fx_costumeup01");

		Transform trnfEffect = Instantiate<GameObject>(goEffect).transform;
		trnfEffect.SetParent(trnfCstm);

		RectTransform rtrnf = trnfEffect.GetComponent<RectTransform>();
		rtrnf.anchoredPosition3D = new Vector3(0.0f, 0.0f, 0.0f);

		StartCoroutine("DestroyEffect", trnfEffect);
	}
}
