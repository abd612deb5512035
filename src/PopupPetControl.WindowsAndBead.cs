/*
 * Runs the pet menu's popups and its pet, disassembly and bead panels. Each popup is instantiated
 * from the "gui_pet" bundle the first time it opens, labeled once from Config.instance.Dic, then
 * refilled and shown on every later open. A user action goes through a Send* method, which checks
 * local conditions, shows a toast when one fails and otherwise raises an *Event call. The matching
 * public Update* method applies a result: it changes m_equippedPetList, m_petInventoryList or the
 * character's bead lists, then redraws. Selection fields such as m_selectedInvenBead,
 * m_selectedSocketBead, m_nUnEquipPetSlotId and m_selectedLevelUpBead carry state from a Send*
 * step to its Update* step, so they must stay unchanged in between.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public partial class PopupPetControl : MonoBehaviour {
	#region Window - Equip
	#region Window - Bead Info
	/// <summary>
	/// Sets the fixed labels of the bead info popup and wires its close button. It runs once, from
	/// OpenBeadInfoPopup, right after CreateBeadInfoPopup. Removing listeners before adding one
	/// keeps a single handler even if this ran again.
	/// </summary>
	private void InitBeadInfoPopup(){
		Transform background = transform.Find("PopupBeadInfo/PopupBackground");
		background.Find("Sections/BeadSection/TextBP").GetComponent<Text>().text = Config.instance.Dic["A31_TXT_042"];
		background.Find("Sections/DescriptionSection/TextDescription").GetComponent<Text>().text = Config.instance.Dic["A31_TXT_044"];
		background.Find("Sections/OptionSection/TextOption").GetComponent<Text>().text = Config.instance.Dic["A31_TXT_046"];
		background.Find("Sections/ButtonSection/ButtonEquip/Text").GetComponent<Text>().text = Config.instance.Dic["A31_BTN_016"];
		background.Find("Sections/ButtonSection/ButtonUnEquip/Text").GetComponent<Text>().text = Config.instance.Dic["A31_BTN_018"];
		background.Find("Sections/ButtonSection/ButtonLevelUp/Text").GetComponent<Text>().text = Config.instance.Dic["A31_BTN_019"];

		background.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
		background.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() => {
			CloseBeadInfoPopup();
		});

		// Attaches the sound hook to the close button, passing 1 like every InsertSoundEvent call
		// in this file.
		InsertSoundEvent(background.Find("ButtonClose"), 1);
	}

	/// <summary>
	/// The popup is built only while m_bCreateBeadInfo is false, and the flag is set afterwards.
	/// Every open then rewrites all bead fields and rebuilds the three button handlers, so each
	/// handler captures the heroBead passed in this time rather than one from an earlier open.
	/// </summary>
	private void OpenBeadInfoPopup(HeroBead heroBead){
		if (m_bCreateBeadInfo == false){
			CreateBeadInfoPopup();
			InitBeadInfoPopup();
			m_bCreateBeadInfo = true;
		}
		Transform background = transform.Find("PopupBeadInfo/PopupBackground");
		// The localized name format gets the level's name as {0} and the rank id as {1}.
		background.Find("TextName").GetComponent<Text>().text = string.Format(Config.instance.Dic["A31_TXT_041"], heroBead.BeadLevel.Name, heroBead.BeadRankId);
		background.Find("TextName").GetComponent<Text>().color = GetGradeColor32(heroBead.BeadLevel.Grade);
		// The frame sprite name pads the grade to two digits, so grade 3 loads "grd_03" and grade
		// 12 loads "grd_12".
		background.Find("Sections/BeadSection/Slot/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("equipments", "grd_" + heroBead.BeadLevel.Grade.ToString("D2"));
		background.Find("Sections/BeadSection/Slot/ImageBead").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_pet", "Beads_" + heroBead.BeadId);
		// The "#,###,##0" format groups thousands and keeps a single zero: 1234567 shows as
		// "1,234,567" and 0 shows as "0".
		background.Find("Sections/BeadSection/TextBP/TextValue").GetComponent<Text>().text = heroBead.BeadLevel.BattlePower.ToString("#,###,##0");
		background.Find("Sections/BeadSection/TextLevel").GetComponent<Text>().text = string.Format(Config.instance.Dic["A31_TXT_043"], heroBead.Level.ToString());
		
		background.Find("Sections/DescriptionSection/TextDescription0").GetComponent<Text>().text = string.Format(Config.instance.Dic["A31_TXT_045"], Config.instance.GetAttrName(heroBead.BeadLevel.AttrId));

		background.Find("Sections/OptionSection/TextOption0").GetComponent<Text>().text = Config.instance.GetAttrName(heroBead.BeadLevel.AttrId);
		background.Find("Sections/OptionSection/TextOption0/TextValue").GetComponent<Text>().text = Config.instance.FormatAttributeValue(heroBead.BeadLevel.AttrId, heroBead.BeadLevel.Value);

		background.Find("Sections/ButtonSection/ButtonEquip").GetComponent<Button>().onClick.RemoveAllListeners();
		background.Find("Sections/ButtonSection/ButtonEquip").GetComponent<Button>().onClick.AddListener(() => {
			SendBeadEquip();
		});

		background.Find("Sections/ButtonSection/ButtonUnEquip").GetComponent<Button>().onClick.RemoveAllListeners();
		background.Find("Sections/ButtonSection/ButtonUnEquip").GetComponent<Button>().onClick.AddListener(() => {
			SendBeadUnEquip();
		});

		background.Find("Sections/ButtonSection/ButtonLevelUp").GetComponent<Button>().onClick.RemoveAllListeners();
		// The level-up handler sets m_selectedLevelUpBead before ActivateBeadLeftDisplay(1) and
		// UpdateBeadLevelUpDisplay. The display returns early while the target is null, and
		// switching modes clears the material list, so the target starts with no materials.
		background.Find("Sections/ButtonSection/ButtonLevelUp").GetComponent<Button>().onClick.AddListener(() =>{
			m_trnfBeadInventory.Find("ToggleFabricating").GetComponent<Toggle>().isOn = true;
			m_selectedLevelUpBead = heroBead;
			ActivateBeadLeftDisplay(1);
			UpdateBeadLevelUpDisplay();
			CloseBeadInfoPopup();
		});

		InsertSoundEvent(background.Find("Sections/ButtonSection/ButtonEquip"), 1);
		InsertSoundEvent(background.Find("Sections/ButtonSection/ButtonUnEquip"), 1);
		InsertSoundEvent(background.Find("Sections/ButtonSection/ButtonLevelUp"), 1);

		// m_bIsInvenBead is set by whoever opened the popup. SelectInventoryBead sets it true,
		// which shows only Equip; a socket click sets it false, which shows only UnEquip.
		if (m_bIsInvenBead){
			background.Find("Sections/ButtonSection/ButtonEquip").gameObject.SetActive(true);
			background.Find("Sections/ButtonSection/ButtonUnEquip").gameObject.SetActive(false);
		}
		else{
			background.Find("Sections/ButtonSection/ButtonEquip").gameObject.SetActive(false);
			background.Find("Sections/ButtonSection/ButtonUnEquip").gameObject.SetActive(true);
		}
		
		// background's parent is the PopupBeadInfo object itself, so this makes the whole popup
		// visible.
		background.parent.gameObject.SetActive(true);
	}

	/// <summary>
	/// Closing only deactivates the object. The instance stays under this transform for the next
	/// open.
	/// </summary>
	private void CloseBeadInfoPopup(){
		Transform popup = transform.Find("PopupBeadInfo");
		popup.gameObject.SetActive(false);
	}
	#endregion

	#region Window - Pop-Up Alert
	/// <summary>
	/// Hides the alert object by name. CloseAlertPopup reaches the same object through its
	/// background.
	/// </summary>
	private void ClosePopIpAlert(){
		Transform popup = transform.Find("PopupAlert");
		popup.gameObject.SetActive(false);
	}
	#endregion

	#region Window - Bead Step Help
	/// <summary>
	/// The instance is renamed to "PopupBeadStepHelp" so the transform.Find calls in the methods
	/// below can locate it. Zero offsets make its rect match its anchors inside this transform.
	/// </summary>
	private void CreateBeadStepHelpPopup(){
		RectTransform createdTransform = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_pet", "PopupBeadStepHelp")).GetComponent<RectTransform>();
		createdTransform.name = "PopupBeadStepHelp";
		createdTransform.SetParent(transform);
		createdTransform.anchoredPosition3D = Vector3.zero;
		createdTransform.localScale = Vector3.one;
		createdTransform.offsetMin = Vector2.zero;
		createdTransform.offsetMax = Vector2.zero;
	}

	/// <summary>
	/// Writes the help text, one price per bead make step, the first-step summary and the close
	/// button. It runs once, right after creation.
	/// </summary>
	private void InitBeadStepHelpPopup(){
		Transform background = transform.Find("PopupBeadStepHelp/ImageGradeHelpBg");
		background.Find("TextHelp").GetComponent<Text>().text = Config.instance.Dic["A31_TXT_057"];
		
		// Each entry in BeadMakeStepList needs a child named "BeadGrade" plus its index. With
		// three steps the prefab must hold BeadGrade0, BeadGrade1 and BeadGrade2.
		for (int i = 0; i < Config.instance.BeadMakeStepList.Count; i++){
			background.Find("BeadGrade" + i + "/ImagePriceBg/Text").GetComponent<Text>().text = Config.instance.BeadMakeStepList[i].Make1xBeadPowder.ToString("#,##0");
		}

		background = transform.Find("PopupBeadStepHelp/ImageGradeBg");
		// This section always describes the first step: the grade label is formatted with 1 and
		// the price comes from index 0, so BeadMakeStepList must not be empty.
		background.Find("BeadGrade/TextGrade").GetComponent<Text>().text = string.Format(Config.instance.Dic["A31_TXT_059"], 1);
		background.Find("BeadGrade/ImagePriceBg/Text").GetComponent<Text>().text = Config.instance.BeadMakeStepList[0].Make1xBeadPowder.ToString("#,##0");
		background.Find("ButtonUpgrade/Text").GetComponent<Text>().text = Config.instance.Dic["A31_TXT_052"];
		// The diamond cost is written with plain ToString, so it has no thousands separators,
		// unlike the prices above.
		background.Find("ButtonUpgrade/ImagePriceBg/Text").GetComponent<Text>().text = Config.instance.GameConfig.BeadMakeStepChangeUnOwnDia.ToString();

		background = transform.Find("PopupBeadStepHelp/ImageUpgradeBg");
		background.Find("TextHelp").GetComponent<Text>().text = Config.instance.Dic["A31_TXT_058"];
		
		background = transform.Find("PopupBeadStepHelp/ButtonClose");
		background.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A31_BTN_023"];
		background.GetComponent<Button>().onClick.RemoveAllListeners();
		background.GetComponent<Button>().onClick.AddListener(() => {
			CloseBeadStepHelpPopup();
		});

		InsertSoundEvent(background, 1);
	}

	/// <summary>
	/// The popup is built only while m_bCreateBeadStepHelp is false. Later opens just activate the
	/// existing instance, so its texts keep the values read when it was created.
	/// </summary>
	private void OpenBeadStepHelpPopup(){
		if (m_bCreateBeadStepHelp == false){
			CreateBeadStepHelpPopup();
			InitBeadStepHelpPopup();

			m_bCreateBeadStepHelp = true;
		}
		Transform popup = transform.Find("PopupBeadStepHelp");
		popup.gameObject.SetActive(true);
	}

	private void CloseBeadStepHelpPopup(){
		Transform popup = transform.Find("PopupBeadStepHelp");
		popup.gameObject.SetActive(false);
	}
	#endregion

	#region Window - Pop-Up Common Alert
	/// <summary>
	/// Returns at once when m_bCreateAlert is already set, so only one alert instance exists.
	/// OpenAlertPopup also guards the call and sets that flag.
	/// </summary>
	private void CreateAlertPopup(){
		if (m_bCreateAlert){
			return;
		}
		Transform createdTransform = (Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_pet", "PopupAlert"))).transform;
		createdTransform.GetComponent<RectTransform>().SetSiblingIndex(2);
		createdTransform.name = "PopupAlert";
		createdTransform.SetParent(transform);
		createdTransform.GetComponent<RectTransform>().anchoredPosition3D= Vector3.zero;
		createdTransform.GetComponent<RectTransform>().localScale = Vector3.one;
		createdTransform.GetComponent<RectTransform>().offsetMin = Vector2.zero;
		createdTransform.GetComponent<RectTransform>().offsetMax = Vector2.zero;
	}

	/// <summary>
	/// Only fixed labels and sound hooks are set here. Button listeners depend on each alert's
	/// callbacks, so OpenAlertPopup sets them on every open.
	/// </summary>
	private void InitAlertPopup()
	{
		Transform background = transform.Find("PopupAlert/PopupBackground");
		background.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A31_NAME_009"];
		background.Find("ButtonApply/Text").GetComponent<Text>().text = Config.instance.Dic["A31_BTN_024"];
		background.Find("ButtonCancel/Text").GetComponent<Text>().text = Config.instance.Dic["A31_BTN_025"];

		InsertSoundEvent(background.Find("ButtonClose"), 1);
		InsertSoundEvent(background.Find("ButtonCancel"), 1);
		InsertSoundEvent(background.Find("ButtonApply"), 1);
	}

	/// <summary>
	/// callBack goes on Apply. cancelCallBack, when given, replaces CloseAlertPopup on both Close
	/// and Cancel, so the popup then hides only if that callback hides it. Apply never hides the
	/// popup by itself; callers such as UpdatePetSlotExtend, UpdateBeadSocketExtend and
	/// UpdateDisassemblePet close it once the result arrives.
	/// </summary>
	private void OpenAlertPopup(string sDisplayText, UnityEngine.Events.UnityAction callBack, UnityEngine.Events.UnityAction cancelCallBack = null){
		if (m_bCreateAlert == false){
			CreateAlertPopup();
			InitAlertPopup();
			m_bCreateAlert = true;
		}

		Transform background = transform.Find("PopupAlert/PopupBackground");
		// The sibling index is set again on every open, which keeps the alert at position 2 among
		// this transform's children. That position sets its drawing order against the other
		// popups.
		transform.Find("PopupAlert").GetComponent<RectTransform>().SetSiblingIndex(2);
		background.Find("Display/Text").GetComponent<Text>().text = sDisplayText;
		if (cancelCallBack == null){
			background.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
			background.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(CloseAlertPopup);
			
			background.Find("ButtonCancel").GetComponent<Button>().onClick.RemoveAllListeners();
			background.Find("ButtonCancel").GetComponent<Button>().onClick.AddListener(CloseAlertPopup);
		}
		else{
			background.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
			background.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(cancelCallBack);

			background.Find("ButtonCancel").GetComponent<Button>().onClick.RemoveAllListeners();
			background.Find("ButtonCancel").GetComponent<Button>().onClick.AddListener(cancelCallBack);
		}

		// Replacing Apply's listeners on every open stops the callback from an earlier alert
		// firing along with the new one.
		background.Find("ButtonApply").GetComponent<Button>().onClick.RemoveAllListeners();
		background.Find("ButtonApply").GetComponent<Button>().onClick.AddListener(callBack);
		
		background.parent.gameObject.SetActive(true);
	}

	private void CloseAlertPopup() {
		Transform background = transform.Find("PopupAlert/PopupBackground");
		background.parent.gameObject.SetActive(false);
	}
	#endregion

	#region Window - Pet Buff Popup
	/// <summary>
	/// CreateObject already parents the instance and resets its position and scale. This method
	/// renames it "PopupPetBuff" and zeroes its offsets. Once m_trnfPetBuffPopup is non-null,
	/// OpenPetBuffPopup treats the popup as created.
	/// </summary>
	private void CreatePetBuffPopup(){
		RectTransform createdTransform = null;
		m_trnfPetBuffPopup = CreateObject(transform, "PopupBuff").transform;
		createdTransform = m_trnfPetBuffPopup.GetComponent<RectTransform>();
		createdTransform.name = "PopupPetBuff";
		createdTransform.SetParent(transform);
		createdTransform.GetComponent<RectTransform>().offsetMin = Vector2.zero;
		createdTransform.GetComponent<RectTransform>().offsetMax = Vector2.zero;
		createdTransform.localScale = Vector3.one;
		createdTransform.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
	}

	/// <summary>
	/// Writes the title, description and two section headers, and wires the close button. It runs
	/// once, right after CreatePetBuffPopup.
	/// </summary>
	private void InitPetBuffPopup(){
		Transform trnfBackground = m_trnfPetBuffPopup.Find("PopupBackground");
		trnfBackground.Find("TextName").GetComponent<Text>().text = Config.instance.Dic["A31_NAME_008"];
		trnfBackground.Find("TextName/TextDesc").GetComponent<Text>().text = Config.instance.Dic["A31_TXT_069"];
		trnfBackground.Find("ScrollView/Viewport/Sections/BaseSection/TextOption").GetComponent<Text>().text = Config.instance.Dic["A31_TXT_067"];
		trnfBackground.Find("ScrollView/Viewport/Sections/RaritySection/TextOption").GetComponent<Text>().text = Config.instance.Dic["A31_TXT_068"];

		trnfBackground.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
		trnfBackground.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() => {
			ClosePetBuffPopup();
		});
	}

	/// <summary>
	/// Fills two stat sections, base and rarity, each from its own set of GetPetBuff results, then
	/// shows the popup. Stat rows are reused from earlier opens and new rows are added only when a
	/// section needs more than it has.
	/// </summary>
	private void OpenPetBuffPopup(){
		if (m_trnfPetBuffPopup == null){
			CreatePetBuffPopup();
			InitPetBuffPopup();
		}

		Transform trnfBaseStatView = m_trnfPetBuffPopup.Find("PopupBackground/ScrollView/Viewport/Sections/BaseSection/StatGroup");
		Transform trnfRarityStatView = m_trnfPetBuffPopup.Find("PopupBackground/ScrollView/Viewport/Sections/RaritySection/StatGroup");

		// Each attribute may be added to a section only once, since Dictionary.Add throws on a
		// duplicate key. HpPerHit, HpAmp, Dodge and the others appear in both sections only
		// because the dictionary is cleared in between.
		Dictionary<Attribute, float> attrList = new Dictionary<Attribute, float>();
		int nSlotCount = 0;

		List<EquippedPet> epList = Config.instance.SelectedPlayCharacter.EquippedPetList;
		
		// Base stat.
		attrList.Clear();
		nSlotCount = 0;
		// The base section asks GetPetBuff for eleven attributes, each with the second argument 0
		// or 1 as listed, and shows each value as returned.
		attrList.Add(Attribute.PhysicalOffense, Config.instance.SelectedPlayCharacter.GetPetBuff(Attribute.PhysicalOffense, 0));
		attrList.Add(Attribute.MagicalOffense, Config.instance.SelectedPlayCharacter.GetPetBuff(Attribute.MagicalOffense, 0));
		attrList.Add(Attribute.PhysicalDefense, Config.instance.SelectedPlayCharacter.GetPetBuff(Attribute.PhysicalDefense, 0));
		attrList.Add(Attribute.MagicalDefense, Config.instance.SelectedPlayCharacter.GetPetBuff(Attribute.MagicalDefense, 0));
		
		attrList.Add(Attribute.Accuracy, Config.instance.SelectedPlayCharacter.GetPetBuff(Attribute.Accuracy, 1));
		attrList.Add(Attribute.MaxHp, Config.instance.SelectedPlayCharacter.GetPetBuff(Attribute.MaxHp, 1));
		attrList.Add(Attribute.Dodge, Config.instance.SelectedPlayCharacter.GetPetBuff(Attribute.Dodge, 1));
		attrList.Add(Attribute.AddDamage, Config.instance.SelectedPlayCharacter.GetPetBuff(Attribute.AddDamage, 1));
		attrList.Add(Attribute.HpPerHit, Config.instance.SelectedPlayCharacter.GetPetBuff(Attribute.HpPerHit, 1));
		attrList.Add(Attribute.HpAmp, Config.instance.SelectedPlayCharacter.GetPetBuff(Attribute.HpAmp, 1));
		
		attrList.Add(Attribute.MoveSpeed, Config.instance.SelectedPlayCharacter.GetPetBuff(Attribute.MoveSpeed, 0));

		// Every row is hidden first, so rows left over from a longer earlier fill stay hidden.
		for (int i = 0; i < trnfBaseStatView.childCount; i++){
			trnfBaseStatView.GetChild(i).gameObject.SetActive(false);
		}
		// Row nSlotCount is reused when it exists; otherwise a new "TextBuffStat" is appended.
		// With eleven base entries and eight existing rows, rows 0–7 are refilled and three rows
		// are created.
		foreach (KeyValuePair<Attribute, float> item in attrList){
			Transform trnfStat;
			if (nSlotCount >= trnfBaseStatView.childCount){
				trnfStat = CreateObject(trnfBaseStatView, "TextBuffStat").transform;
			}
			else{
				trnfStat = trnfBaseStatView.GetChild(nSlotCount);
			}
			if (trnfStat == null){
				trnfStat = CreateObject(trnfBaseStatView, "TextBuffStat").transform;
			}
			trnfStat.GetComponent<Text>().text = Config.instance.GetAttrName((int)item.Key);
			trnfStat.Find("TextValue").GetComponent<Text>().text = Config.instance.FormatAttributeValue((int)item.Key, item.Value);
			trnfStat.gameObject.SetActive(true);

			nSlotCount++;
		}
		
		// Rarity stat.
		attrList.Clear();
		nSlotCount = 0;

		attrList.Add(Attribute.DamageReflex, Config.instance.SelectedPlayCharacter.GetPetBuff(Attribute.DamageReflex, 0));
		attrList.Add(Attribute.HpPerHit, Config.instance.SelectedPlayCharacter.GetPetBuff(Attribute.HpPerHit, 2));
		attrList.Add(Attribute.DamageReduction, Config.instance.SelectedPlayCharacter.GetPetBuff(Attribute.DamageReduction, 0));
		attrList.Add(Attribute.HpAmp, Config.instance.SelectedPlayCharacter.GetPetBuff(Attribute.HpAmp, 2));
		
		attrList.Add(Attribute.Dodge, Config.instance.SelectedPlayCharacter.GetPetBuff(Attribute.Dodge, 2));
		attrList.Add(Attribute.AddDamage, Config.instance.SelectedPlayCharacter.GetPetBuff(Attribute.AddDamage, 2));
		attrList.Add(Attribute.Critical, Config.instance.SelectedPlayCharacter.GetPetBuff(Attribute.Critical, 0));
		attrList.Add(Attribute.MaxHp, Config.instance.SelectedPlayCharacter.GetPetBuff(Attribute.MaxHp, 2));
		
		attrList.Add(Attribute.Accuracy, Config.instance.SelectedPlayCharacter.GetPetBuff(Attribute.Accuracy, 2));
		attrList.Add(Attribute.PhysicalOffenseAmp, Config.instance.SelectedPlayCharacter.GetPetBuff(Attribute.PhysicalOffenseAmp, 0));
		attrList.Add(Attribute.MagicalOffenseAmp, Config.instance.SelectedPlayCharacter.GetPetBuff(Attribute.MagicalOffenseAmp, 0));
		attrList.Add(Attribute.PhysicalDefenseAmp, Config.instance.SelectedPlayCharacter.GetPetBuff(Attribute.PhysicalDefenseAmp, 0));
		
		attrList.Add(Attribute.MagicalDefenseAmp, Config.instance.SelectedPlayCharacter.GetPetBuff(Attribute.MagicalDefenseAmp, 0));

		// Same hide-then-fill pass as the base section, with rows again reused or appended by
		// position.
		for (int i = 0; i < trnfRarityStatView.childCount; i++){
			trnfRarityStatView.GetChild(i).gameObject.SetActive(false);
		}
		foreach (KeyValuePair<Attribute, float> item in attrList){
			Transform trnfStat;
			if (nSlotCount >= trnfRarityStatView.childCount){
				trnfStat = CreateObject(trnfRarityStatView, "TextBuffStat").transform;
			}
			else{
				trnfStat = trnfRarityStatView.GetChild(nSlotCount);
			}
			trnfStat.GetComponent<Text>().text = Config.instance.GetAttrName((int)item.Key);
			trnfStat.Find("TextValue").GetComponent<Text>().text = Config.instance.FormatAttributeValue((int)item.Key, item.Value);
			trnfStat.gameObject.SetActive(true);
			
			nSlotCount++;
		}
		
		// The model camera sleeps while this popup is open, and ClosePetBuffPopup revives it. The
		// two calls pair up.
		SleepModelCamera();
		m_trnfPetBuffPopup.gameObject.SetActive(true);
	}
	private void ClosePetBuffPopup(){
		m_trnfPetBuffPopup.gameObject.SetActive(false);
		RevivalModelCamera();
	}
	#endregion

	/// <summary>
	/// Refuses with a toast when every equip slot is taken or the selected inventory pet cannot be
	/// equipped; otherwise sends the equip request. m_selectedInventoryPet must be set before this
	/// call.
	/// </summary>
	private void SendEquipPet(){
		if (m_equippedPetList.Count >= Config.instance.SelectedPlayCharacter.PetEquipSlotCount){
			ToastingEvent(Config.instance.Dic["A31_TXT_053"], 0, ToastPosition.Center);
			return;
		}
		if (!IsEquippablePet(m_selectedInventoryPet.HeroPet)){
			ToastingEvent(Config.instance.Dic["A31_TXT_070"], 0, ToastPosition.Center);
			return;
		}

		EquipPetEvent(m_selectedInventoryPet.HeroPet.AccountHeroPetId);
	}
	/// <summary>
	/// Moves m_selectedInventoryPet into equip slot nEquippedSlotId. An entry already holding that
	/// slot id is dropped from m_equippedPetList without being added to the inventory list here.
	/// </summary>
	public void UpdateEquipPet(int nEquippedSlotId){
		ClosePetInfoPopup();
		
		EquippedPet selectedEquippedPetSlot = m_equippedPetList.Find(ep => ep.SlotId == nEquippedSlotId);
		m_equippedPetList.Remove(selectedEquippedPetSlot);

		// The inventory slot's picture is cleared before the pet is taken out of
		// m_petInventoryList a few lines below.
		UpdateInventoryPetSlot(m_selectedInventoryPet.SlotNo, null);

		selectedEquippedPetSlot = new EquippedPet(nEquippedSlotId, m_selectedInventoryPet.HeroPet);
		m_equippedPetList.Add(selectedEquippedPetSlot);
		UpdateEquippedPetSlot(nEquippedSlotId, selectedEquippedPetSlot.HeroPet);
		m_petInventoryList.Remove(m_selectedInventoryPet);

		// SelectEquippedPet runs before the participation check because SendParticipatePet reads
		// m_selectedEquippedPet.SlotId.
		SelectEquippedPet(nEquippedSlotId, false);

		// When the equip list has exactly one entry afterwards, participation is requested at
		// once. That makes the only equipped pet the participating one, unless the character is
		// riding.
		if (m_equippedPetList.Count == 1){
			SendParticipatePet();
		}
	}
	
	/// <summary>
	/// Refuses with a toast when the pet in this slot is the character's activated pet, checked
	/// only while HeroPet is non-null, or when the pet inventory is already full. Passing both
	/// checks stores the slot id for UpdateUnEquipPet.
	/// </summary>
	private void SendUnEquipPet(int nEquippedPetSlotId){
		if (Config.instance.SelectedPlayCharacter.HeroPet != null){
			if (Config.instance.SelectedPlayCharacter.ActivatedAccountHeroPetId == Config.instance.SelectedPlayCharacter.EquippedPetList.Find(ep => ep.SlotId == nEquippedPetSlotId).HeroPet.AccountHeroPetId){
				ToastingEvent(Config.instance.Dic["A31_TXT_034"], 0, ToastPosition.Center);
				return;
			}
		}
		// Full means the count has reached the limit. With a limit of 30, a 30th stored pet
		// already blocks unequipping.
		if (Config.instance.SelectedPlayCharacter.PetInventorySlotList.Count >= Config.instance.GameConfig.PetInventorySlotCount)
		{
			ToastingEvent(Config.instance.Dic["A31_TXT_065"], 0, ToastPosition.Center);
			return;
		}

		m_nUnEquipPetSlotId = nEquippedPetSlotId;
		UnEquipPetEvent(nEquippedPetSlotId);
	}
	/// <summary>
	/// Moves the pet from equip slot m_nUnEquipPetSlotId into inventory slot nInventorySlotId, then
	/// picks a new selection. It picks the participating pet first, then the lowest occupied slot;
	/// with nothing equipped it clears the selection picture and buff rows.
	/// </summary>
	public void UpdateUnEquipPet(int nInventorySlotId){
		EquippedPet selectedEquippedPetSlot = m_equippedPetList.Find(ep => ep.SlotId == m_nUnEquipPetSlotId);
		PetInventorySlot newPetInventorySlot = new PetInventorySlot(nInventorySlotId, selectedEquippedPetSlot.HeroPet);

		UpdateEquippedPetSlot(m_nUnEquipPetSlotId, null);
		UpdateInventoryPetSlot(nInventorySlotId, newPetInventorySlot.HeroPet);

		m_petInventoryList.Add(newPetInventorySlot);
		m_equippedPetList.Remove(selectedEquippedPetSlot);

		m_selectedEquippedPet = null;

		if (m_participatedPet != null){
			SelectEquippedPet(m_participatedPet.SlotId, false);
		}
		else{
			if (m_equippedPetList.Count > 0){
				// Slot ids are scanned from 1 up to PetEquipSlotCount. With slots 2 and 4
				// occupied, slot 1 is skipped and slot 2 is selected.
				for (int nOrder = 1; nOrder <= Config.instance.GameConfig.PetEquipSlotCount; nOrder++){
					if (m_equippedPetList.Find(ep => ep.SlotId == nOrder) == null){ continue; }
					SelectEquippedPet(nOrder, false);
					break;
				}
			}
			else{
				m_trnfPetSelectImage.gameObject.SetActive(false);

				// With no equipped pet left, the model camera sleeps and every base and rarity row
				// in the buff panel is hidden.
				SleepModelCamera();

				Transform trnfBaseStatView = m_trnfBuff.Find("ImageBaseBg/ScrollView/Viewport/StatGroup");
				for (int i = 0; i < trnfBaseStatView.childCount; i++){
					trnfBaseStatView.GetChild(i).gameObject.SetActive(false);
				}
				Transform trnfRarityStatView = m_trnfBuff.Find("ImageRarityBg/ScrollView/Viewport/StatGroup");
				for (int i = 0; i < trnfRarityStatView.childCount; i++){
					trnfRarityStatView.GetChild(i).gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// While the character is riding, both participating and leaving participation are refused with
	/// the same toast, A31_TXT_033.
	/// </summary>
	private void SendParticipatePet(){
		if (Config.instance.SelectedPlayCharacter.IsRiding){
			ToastingEvent(Config.instance.Dic["A31_TXT_033"], 0, ToastPosition.Center);
			return;
		}
		ParticipatePetEvent(m_selectedEquippedPet.SlotId);
	}
	/// <summary>
	/// The marker on the previous participating slot is hidden first. m_participatedPet is read
	/// again after the InGameController call, and the marker goes on whichever slot it holds then.
	/// </summary>
	public void UpdateParticipatePet(){
		if (m_participatedPet != null){
			m_trnfEquip.Find("PetSlots/Slot" + m_participatedPet.SlotId + "/ImageParticipate").gameObject.SetActive(false);
		}

		InGameController.Inst.UpdatePlayerParticipatePet(m_selectedEquippedPet.HeroPet.AccountHeroPetId);

		m_trnfEquip.Find("PetSlots/Slot" + m_participatedPet.SlotId + "/ImageParticipate").gameObject.SetActive(true);
		SelectEquippedPet(m_participatedPet.SlotId, false);
	}

	private void SendUnParticipatePet(){
		if (Config.instance.SelectedPlayCharacter.IsRiding)
		{
			ToastingEvent(Config.instance.Dic["A31_TXT_033"], 0, ToastPosition.Center);
			return;
		}
		UnParticipatePetEvent();
	}
	/// <summary>
	/// Passing null to the controller clears participation. Redrawing and reselecting the slot
	/// refresh its display.
	/// </summary>
	public void UpdateUnParticipatePet(){
		InGameController.Inst.UpdatePlayerParticipatePet(null);
		UpdateEquippedPetSlot(m_selectedEquippedPet.SlotId, m_selectedEquippedPet.HeroPet);
		SelectEquippedPet(m_selectedEquippedPet.SlotId, false);
	}
	#endregion	//	Window - Equip.
	
	#region Window - Pet Inventory
	/// <summary>
	/// Ignored until m_bFinishCreatingPetSlot is set. A shallow copy of the current inventory order
	/// is kept in m_pastPetInventoryList before the arrange request goes out.
	/// </summary>
	private void SendArrangePetInventory(){
		if (m_bFinishCreatingPetSlot == false){ return; }
		
		m_pastPetInventoryList = new List<PetInventorySlot>(m_petInventoryList);
		ArrangePetInventoryEvent();
	}
	#endregion	//	Window - Pet Inventory.

	#region Display
	/// <summary>
	/// 0: 펫, 1: 구슬 탭을 연다.
	/// </summary>
	public void DisplayMenuPage(int nPage){
		// Switching a toggle on lets that toggle's own listeners open the page; for example, nPage
		// 1 turns on "Toggles/Toggle1".
		m_trnfBg.Find("Toggles/Toggle" + nPage).GetComponent<Toggle>().isOn = true;
	}

	/// <summary>
	/// Returns the prefab asset from the bundle, not an instance. Callers must Instantiate it.
	/// </summary>
	private GameObject GetPetObject(string sAssetName){
		return Config.instance.LoadBundleAsset<GameObject>("gui_pet", sAssetName);
	}

	/// <summary>
	/// Instantiates, parents and resets position and scale. Offsets are not touched, so a caller
	/// that needs the object to stretch sets them itself, as CreatePetBuffPopup does.
	/// </summary>
	private GameObject CreateObject(Transform trnfParent, string sAssetName){
		GameObject obj = Instantiate(GetPetObject(sAssetName));
		RectTransform rt = obj.GetComponent<RectTransform>();
		rt.SetParent(trnfParent);
		rt.anchoredPosition3D = Vector3.zero;
		rt.localScale = Vector3.one;
		return obj;
	}

	/// <summary>
	/// Writes the character's diamond count into the bead page's label using the same grouped
	/// format.
	/// </summary>
	private void UpdateDia(){
		m_trnfDisplay[(int)DisplayType.Bead].Find("ImageDiaBg/Text").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.Dia.ToString("#,###,##0");
	}

	/// <summary>
	/// 선택한 장착 펫의 이름과 레벨을 버프 표시에 보인다.
	/// </summary>
	private void SetPetBuffDisplay(){
		// Without a selected equipped pet the labels keep their previous text.
		if (m_selectedEquippedPet == null)
			return;
		m_trnfBuff.Find("ImageBaseBg/TextName").GetComponent<Text>().text = m_selectedEquippedPet.HeroPet.Pet.Name;
		m_trnfBuff.Find("ImageBaseBg/TextLevel").GetComponent<Text>().text = string.Format(Config.instance.Dic["A31_TXT_014"], m_selectedEquippedPet.HeroPet.Level);
	}

	private void OpenPetCollection(){
		OpenPetCollectionEvent();
	}

	private void OpenHeartGetWayPopup(){
		OpenGetWayPopupEvent(ShortageItem.Heart, transform);
	}
	#endregion

	#region Pet
	private void SendLevelUpPet(){
		if (m_selectedEquippedPet == null)
			return;
		LevelUpPetEvent(m_selectedEquippedPet.HeroPet.AccountHeroPetId);
	}

	public void UpdateLevelUpPet(int nLevel){
		UpdatePetLevel();
		m_trnfEquip.Find("TextName/ImageLevelBg/TextLevel").GetComponent<Text>().text = string.Format(Config.instance.Dic["A31_TXT_014"], nLevel);
		LevelUpEffect();
		UpdateHeart();
		SetPetBuffDisplay();
	}

	/// <summary>
	/// Opens the common alert with empty text; Apply sends the extend request for nSlotId.
	/// UpdatePetSlotExtend closes the alert when the result arrives.
	/// </summary>
	private void OnCreateExtendPopup(int nSlotId){
		OpenAlertPopup(string.Empty, () => PetSlotExtendEvent(nSlotId));
	}

	public void UpdatePetSlotExtend(){
		CloseAlertPopup();
		UpdateEquippedPetSlots();
	}

	/// <summary>
	/// The view's inventory list is rebuilt as a copy of the character's list, then every inventory
	/// slot is redrawn.
	/// </summary>
	public void UpdateArrangePetInventory(){
		m_petInventoryList = new List<PetInventorySlot>(Config.instance.SelectedPlayCharacter.PetInventorySlotList);
		UpdateInventoryPetSlots();
	}
	#endregion

	#region Pet Disassemble
	/// <summary>
	/// 분해 목록에 인벤토리 슬롯을 넣거나(이미 있으면 뺀다), 분해로 얻을 하트를 다시 센다.
	/// </summary>
	private void InsertPetDisassemble(int nSlotId){
		// A slot number not found in the inventory is ignored. A listed slot is always removed,
		// but a new one is added only below k_nDisassemblePageSlotCount. With a cap of 10 and 10
		// listed, clicking a listed pet removes it and clicking any other does nothing.
		PetInventorySlot slot = m_petInventoryList.Find(pi => pi.SlotNo == nSlotId);
		if (slot == null)
			return;

		if (m_nDisassemblePetList.Contains(nSlotId))
			m_nDisassemblePetList.Remove(nSlotId);
		else if (m_nDisassemblePetList.Count < k_nDisassemblePageSlotCount)
			m_nDisassemblePetList.Add(nSlotId);

		RefreshDisassembleTray();
	}

	/// <summary>
	/// Adds every inventory pet of phase nPhase not already listed, in m_petInventoryList order,
	/// until the cap is reached; the rest are skipped.
	/// </summary>
	private void InsertPetDisassembleToPhase(int nPhase){
		foreach (PetInventorySlot slot in m_petInventoryList){
			if (slot.HeroPet.Pet.PhaseId == nPhase && !m_nDisassemblePetList.Contains(slot.SlotNo) && m_nDisassemblePetList.Count < k_nDisassemblePageSlotCount)
				m_nDisassemblePetList.Add(slot.SlotNo);
		}
		RefreshDisassembleTray();
	}

	/// <summary>
	/// Removes listed slots whose pet has phase nPhase. Slot numbers missing from the inventory are
	/// kept, because the predicate needs a found slot.
	/// </summary>
	private void ReturnPetDisassembleToPhase(int nPhase){
		m_nDisassemblePetList.RemoveAll(nSlotNo => {
			PetInventorySlot slot = m_petInventoryList.Find(pi => pi.SlotNo == nSlotNo);
			return slot != null && slot.HeroPet.Pet.PhaseId == nPhase;
		});
		RefreshDisassembleTray();
	}

	/// <summary>
	/// Recomputes m_nDisassemblePoint from zero as the sum of the listed pets' DisassembleHeart
	/// values, filling tray children in list order; children past the list are drawn empty. With
	/// list [4, 9] and hearts 5 and 12, the point is 17, children 0 and 1 show pets and the rest
	/// are empty.
	/// </summary>
	private void RefreshDisassembleTray(){
		m_nDisassemblePoint = 0;
		for (int i = 0; i < m_trnfDisassembleInven.childCount; i++){
			HeroPet heroPet = null;
			if (i < m_nDisassemblePetList.Count){
				int nSlotNo = m_nDisassemblePetList[i];
				// Every listed slot number must exist in m_petInventoryList, since Find's result
				// is used directly. The insert methods only list slots taken from that inventory.
				heroPet = m_petInventoryList.Find(pi => pi.SlotNo == nSlotNo).HeroPet;
				m_nDisassemblePoint += heroPet.PetLevel.DisassembleHeart;
			}
			AssembleDisassemblePetSlot(m_trnfDisassembleInven.GetChild(i), heroPet);
		}

		foreach (PetInventorySlot slot in m_petInventoryList){
			// The inventory content is paged: SlotNo divided by k_nInvenPageSlotCount picks the
			// page and the remainder picks the slot. With 20 slots per page, SlotNo 45 is page 2,
			// slot 5.
			Transform trnfSlot = m_trnfInvenContent.GetChild(slot.SlotNo / k_nInvenPageSlotCount).GetChild(slot.SlotNo % k_nInvenPageSlotCount);
			trnfSlot.Find("ImageDim").gameObject.SetActive(m_nDisassemblePetList.Contains(slot.SlotNo));
		}
		UpdateHeart();
	}

	/// <summary>
	/// 다이아 분해 표시: heroPet 이 없으면 비용을 0 으로 되돌린다.
	/// </summary>
	/// <summary>
	/// 인벤토리 펫 슬롯: 분해 슬롯과 같은 모양 (분해 선택 표시는 RefreshDisassembleTray 가 켠다).
	/// </summary>
	private void AssembleInventoryPetSlot(Transform trnfSlot, HeroPet heroPet){
		AssembleDisassemblePetSlot(trnfSlot, heroPet);
		// Each freshly drawn slot starts without the dim mark until RefreshDisassembleTray sets it
		// for listed slots.
		trnfSlot.Find("ImageDim").gameObject.SetActive(false);
	}

	/// <summary>
	/// A null pet resets both diamond and heart totals to 0. Otherwise the pet's DisassembleHeart
	/// is added or subtracted: from 0, a pet worth 8 gives 8 with bAdd true and 0 again with bAdd
	/// false.
	/// </summary>
	private void DiaDisassembleSet(HeroPet heroPet, bool bAdd){
		if (heroPet == null){
			DisassembleUnOwnDia = 0;
			DisassembleUnOwnHeart = 0;
		}
		else{
			int nSign = bAdd ? 1 : -1;
			DisassembleUnOwnHeart += nSign * heroPet.PetLevel.DisassembleHeart;
		}
		m_trnfDisassemble.Find("ButtonDiaDisassemble/TextValue").GetComponent<Text>().text = DisassembleUnOwnDia.ToString("#,###,##0");
	}

	/// <summary>
	/// Sends a copy of the selection, so later changes to m_nDisassemblePetList don't alter the
	/// list passed to the event.
	/// </summary>
	private void SendDisassemblePet(){
		if (m_nDisassemblePetList.Count == 0)
			return;
		DisassemblePetEvent(new List<int>(m_nDisassemblePetList));
	}

	private void OpenPopDiaDisassemble(){
		if (m_nDisassemblePetList.Count == 0)
			return;
		// Apply sends a copy of the selection for diamond disassembly. Close and Cancel clear the
		// selection list and do not hide the alert.
		OpenAlertPopup(string.Format(Config.instance.Dic["A31_TXT_061"], DisassembleUnOwnHeart.ToString("#,###,##0")), () => DiaDisassemblePetEvent(new List<int>(m_nDisassemblePetList)), () => m_nDisassemblePetList.Clear());
	}

	/// <summary>
	/// The pet's hearts are added to DisassembleUnOwnHeart before the alert reads them. The alert
	/// opens only when the selection list is non-empty.
	/// </summary>
	private void DirectOpenPopDiaDisassemble(HeroPet heroPet){
		DiaDisassembleSet(heroPet, true);
		OpenPopDiaDisassemble();
	}

	/// <summary>
	/// 분해한 펫을 인벤토리에서 지우고 분해 목록을 비운다.
	/// </summary>
	public void UpdateDisassemblePet(){
		// RemoveAll edits the list PetInventorySlotList returns and reads m_nDisassemblePetList.
		// It therefore runs before the calls below that clear the disassembly state, and
		// m_petInventoryList is rebuilt as a copy of the trimmed list.
		List<PetInventorySlot> inventory = Config.instance.SelectedPlayCharacter.PetInventorySlotList;
		inventory.RemoveAll(pi => m_nDisassemblePetList.Contains(pi.SlotNo));
		m_petInventoryList = new List<PetInventorySlot>(inventory);

		ClosePetInfoPopup();
		CloseAlertPopup();
		ClearDisassemblePetSlots();
		DiaDisassembleSet(null, false);
		UpdateInventoryPetSlots();
		RefreshDisassembleTray();
	}

	/// <summary>
	/// Diamond disassembly takes the same refresh path as ordinary disassembly.
	/// </summary>
	public void UpdateDiaDisassemblePet(){
		UpdateDisassemblePet();
	}
	#endregion

	#region Bead
	/// <summary>
	/// Caches the bead panel transforms that the other bead methods use, so it must run before
	/// them. It then wires the panel buttons and starts in socket mode with a full redraw.
	/// </summary>
	private void InitBead(){
		Transform trnfDisplay = m_trnfDisplay[(int)DisplayType.Bead];
		m_trnfBeadLeftDisplay = trnfDisplay.Find("LeftDisplay");
		m_trnfBeadEquip = m_trnfBeadLeftDisplay.Find("BeadEquip");
		m_trnfBeadLevel = m_trnfBeadLeftDisplay.Find("BeadLevel");
		m_trnfBeadFabricating = trnfDisplay.Find("BeadFabricating");
		m_trnfBeadInventory = trnfDisplay.Find("BeadInventory");
		m_trnfBeadInventoryContent = m_trnfBeadInventory.Find("Inventory/Content");

		m_trnfBeadFabricating.Find("ButtonMakeOne").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfBeadFabricating.Find("ButtonMakeOne").GetComponent<Button>().onClick.AddListener(() => BeadMakeOneEvent());
		m_trnfBeadFabricating.Find("ButtonMakeDozen").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfBeadFabricating.Find("ButtonMakeDozen").GetComponent<Button>().onClick.AddListener(() => BeadMakeDozenEvent());
		m_trnfBeadFabricating.Find("ButtonStepChange").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfBeadFabricating.Find("ButtonStepChange").GetComponent<Button>().onClick.AddListener(() => BeadMakeStepChangeEvent());
		m_trnfBeadInventory.Find("ButtonArrange").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfBeadInventory.Find("ButtonArrange").GetComponent<Button>().onClick.AddListener(() => BeadArrangeInventoryEvent());
		m_trnfBeadLevel.Find("ButtonLevelUp").GetComponent<Button>().onClick.RemoveAllListeners();
		// The level-up button calls SendBeadEnchant directly, which reads the material list at
		// click time.
		m_trnfBeadLevel.Find("ButtonLevelUp").GetComponent<Button>().onClick.AddListener(SendBeadEnchant);

		InsertSoundEvent(m_trnfBeadFabricating.Find("ButtonMakeOne"), 1);
		InsertSoundEvent(m_trnfBeadFabricating.Find("ButtonMakeDozen"), 1);
		InsertSoundEvent(m_trnfBeadInventory.Find("ButtonArrange"), 1);

		ActivateBeadLeftDisplay(0);
		UpdateBeadDisplay();
		UpdateDia();
	}

	/// <summary>
	/// 0: 장착 소켓, 1: 레벨업(재료 선택).
	/// </summary>
	private void ActivateBeadLeftDisplay(int nIndex){
		// Only index 1 enters level-up mode; any other value shows the socket panel. Either switch
		// drops the selected materials and their total exp.
		m_bBeadLevelUpMode = nIndex == 1;
		m_trnfBeadEquip.gameObject.SetActive(!m_bBeadLevelUpMode);
		m_trnfBeadLevel.gameObject.SetActive(m_bBeadLevelUpMode);
		m_nTotalMaterialExp = 0;
		m_beadMaterialList.Clear();
	}

	/// <summary>
	/// Inventory slot numbers chosen as level-up material. ActivateBeadLeftDisplay and
	/// UpdateBeadEnchant clear it, and SendBeadEnchant sends a copy.
	/// </summary>
	private List<int> m_beadMaterialList = new List<int>();

	/// <summary>
	/// 소켓과 구슬 인벤토리를 다시 그린다. 구슬을 누르면 정보 팝업 (레벨업 중이면 재료로 넣고 뺀다).
	/// </summary>
	private void UpdateBeadDisplay(){
		Character character = Config.instance.SelectedPlayCharacter;
		for (int i = 0; i < m_trnfBeadEquip.childCount; i++){
			Transform trnfSocket = m_trnfBeadEquip.GetChild(i);
			// Socket ids are 1-based, so child 0 shows socket 1.
			int nSocketId = i + 1;
			BeadSocket socket = character.BeadSocketList.Find(bs => bs.SocketId == nSocketId);
			SetBeadSlot(trnfSocket, socket != null ? socket.HeroBead : null);
			trnfSocket.GetComponent<Button>().onClick.RemoveAllListeners();
			// An occupied socket opens the info popup in unequip mode. Only the first locked
			// socket, BeadSocketCount + 1, offers extension: with 3 open sockets, child 3 (socket
			// 4) asks to extend and sockets beyond it get no listener. The extension sends the
			// TraditionId of the first TraditionList entry whose BeadSocketCount equals that
			// socket id.
			if (socket != null && socket.HeroBead != null){
				trnfSocket.GetComponent<Button>().onClick.AddListener(() => {
					m_selectedSocketBead = socket;
					m_bIsInvenBead = false;
					OpenBeadInfoPopup(socket.HeroBead);
				});
			}
			else if (nSocketId == character.BeadSocketCount + 1)
				trnfSocket.GetComponent<Button>().onClick.AddListener(() => OpenAlertPopup(string.Empty, () => BeadSocketExtendEvent(nSocketId, Config.instance.TraditionList.Find(a => a.BeadSocketCount == nSocketId).TraditionId)));
		}

		// Every inventory slot is destroyed and rebuilt on each redraw, so check marks and click
		// bindings always start fresh.
		for (int i = m_trnfBeadInventoryContent.childCount - 1; i >= 0; i--)
			Destroy(m_trnfBeadInventoryContent.GetChild(i).gameObject);

		GameObject objSlot = GetPetObject("BeadSlot");
		foreach (BeadInventorySlot slot in character.BeadInventoryList){
			// Each click listener captures its own slot and transform.
			BeadInventorySlot invenSlot = slot;
			Transform trnfSlot = Instantiate(objSlot).transform;
			trnfSlot.SetParent(m_trnfBeadInventoryContent);
			trnfSlot.localScale = Vector3.one;
			SetBeadSlot(trnfSlot, invenSlot.HeroBead);
			trnfSlot.GetComponent<Button>().onClick.AddListener(() => SelectInventoryBead(invenSlot, trnfSlot));
		}
		// Set after a full inventory draw.
		m_bFinishCreatingBeadSlot = true;
	}

	/// <summary>
	/// A null bead hides the picture and level text and leaves the slot as an empty frame.
	/// </summary>
	private void SetBeadSlot(Transform trnfSlot, HeroBead heroBead){
		trnfSlot.Find("ImageBead").gameObject.SetActive(heroBead != null);
		trnfSlot.Find("TextLevel").gameObject.SetActive(heroBead != null);
		if (heroBead == null)
			return;
		trnfSlot.Find("ImageBead").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_pet", "Beads_" + heroBead.BeadId);
		trnfSlot.Find("TextLevel").GetComponent<Text>().text = string.Format(Config.instance.Dic["A31_TXT_043"], heroBead.Level.ToString());
	}

	/// <summary>
	/// In level-up mode a click toggles the bead as material, ignored when no target is set or the
	/// bead is the target itself. With a target at 100 exp, picking materials of 30 and 50 gives a
	/// total of 80 and a shown 180; dropping the 30 gives 150.
	/// </summary>
	private void SelectInventoryBead(BeadInventorySlot slot, Transform trnfSlot){
		if (m_bBeadLevelUpMode){
			if (m_selectedLevelUpBead == null || slot.HeroBead == m_selectedLevelUpBead)
				return;
			bool bSelected = m_beadMaterialList.Contains(slot.SlotNo);
			if (bSelected)
				m_beadMaterialList.Remove(slot.SlotNo);
			else
				m_beadMaterialList.Add(slot.SlotNo);
			trnfSlot.Find("ImageCheck").gameObject.SetActive(!bSelected);
			m_nTotalMaterialExp += (bSelected ? -1 : 1) * slot.HeroBead.Exp;
			UpdateBeadLevelUpDisplay();
			return;
		}
		// Outside level-up mode the click remembers the slot for SendBeadEquip and opens the popup
		// in equip mode.
		m_selectedInvenBead = slot;
		m_bIsInvenBead = true;
		OpenBeadInfoPopup(slot.HeroBead);
	}

	private void UpdateBeadLevelUpDisplay(){
		if (m_selectedLevelUpBead == null)
			return;
		SetBeadSlot(m_trnfBeadLevel.Find("Slot"), m_selectedLevelUpBead);
		m_trnfBeadLevel.Find("TextExp").GetComponent<Text>().text = (m_selectedLevelUpBead.Exp + m_nTotalMaterialExp).ToString("#,###,##0");
		// Level-up is enabled only with at least one material and a target level below
		// k_nBeadMaxLevel.
		m_trnfBeadLevel.Find("ButtonLevelUp").GetComponent<Button>().interactable = m_beadMaterialList.Count > 0 && m_selectedLevelUpBead.Level < k_nBeadMaxLevel;
	}

	/// <summary>
	/// Does nothing until an inventory bead has been chosen through SelectInventoryBead.
	/// </summary>
	private void SendBeadEquip(){
		if (m_selectedInvenBead != null)
			BeadEquipEvent(m_selectedInvenBead.SlotNo);
	}

	private void SendBeadUnEquip(){
		if (m_selectedSocketBead != null)
			BeadUnEquipEvent(m_selectedSocketBead.SocketId);
	}

	/// <summary>
	/// Needs both a target and at least one material, and sends a copy of the material slot
	/// numbers.
	/// </summary>
	private void SendBeadEnchant(){
		if (m_selectedLevelUpBead == null || m_beadMaterialList.Count == 0)
			return;
		BeadEnchantEvent(m_selectedLevelUpBead.AccountHeroBeadId, new List<int>(m_beadMaterialList));
	}

	/// <summary>
	/// Closes the info popup, rebuilds sockets and inventory from the character's lists, and
	/// refreshes the diamond label. The Update* methods below share it.
	/// </summary>
	private void RefreshBead(){
		CloseBeadInfoPopup();
		UpdateBeadDisplay();
		UpdateDia();
	}

	/// <summary>
	/// Moves the chosen inventory bead into a new socket entry on the character's own lists before
	/// the redraw.
	/// </summary>
	public void UpdateBeadEquip(int nSocketId){
		Config.instance.SelectedPlayCharacter.BeadInventoryList.Remove(m_selectedInvenBead);
		Config.instance.SelectedPlayCharacter.BeadSocketList.Add(new BeadSocket(nSocketId, m_selectedInvenBead.HeroBead));
		RefreshBead();
	}

	/// <summary>
	/// Reverse of UpdateBeadEquip: the socket entry is removed and the bead gets a new inventory
	/// slot numbered nSlotNo.
	/// </summary>
	public void UpdateBeadUnEquip(int nSlotNo){
		Config.instance.SelectedPlayCharacter.BeadSocketList.Remove(m_selectedSocketBead);
		Config.instance.SelectedPlayCharacter.BeadInventoryList.Add(new BeadInventorySlot(nSlotNo, m_selectedSocketBead.HeroBead));
		RefreshBead();
	}

	/// <summary>
	/// Only redraws; the inventory contents come from the character's current bead lists.
	/// </summary>
	public void UpdateBeadMakeOne(int nSlotNo){
		RefreshBead();
	}

	public void UpdateBeadMakeDozen(List<int> changedBeadInventorySlotNo){
		RefreshBead();
	}

	public void UpdateBeadArrangeInventory(){
		RefreshBead();
	}

	public void UpdateBeadMakeStepChange(){
		RefreshBead();
	}

	/// <summary>
	/// Closes the extension alert opened from the locked socket, then redraws with the new socket
	/// count.
	/// </summary>
	public void UpdateBeadSocketExtend(){
		CloseAlertPopup();
		RefreshBead();
	}

	/// <summary>
	/// 레벨업 대상 구슬의 경험치와 레벨을 갱신하고 재료 선택을 비운다.
	/// </summary>
	public void UpdateBeadEnchant(int nExp, int nLevel){
		// Writes the returned exp and level into the target bead. After the material state is
		// cleared, RefreshBead rebuilds the inventory without check marks and the level-up panel
		// shows the new exp with level-up disabled.
		if (m_selectedLevelUpBead != null){
			m_selectedLevelUpBead.SetExp(nExp);
			m_selectedLevelUpBead.SetLevel(nLevel);
		}
		m_nTotalMaterialExp = 0;
		m_beadMaterialList.Clear();
		RefreshBead();
		UpdateBeadLevelUpDisplay();
		LevelUpEffect();
	}
	#endregion
}
