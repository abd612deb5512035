/// <summary>
/// Popup pet control.
/// </summary>
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class PopupPetControl : MonoBehaviour {
    /// <summary>
    /// Assemble the equipped pet slot.
    /// </summary>
    /// <param name="trnfSlot">TRNF slot.</param>
    /// <param name="nSlotId">N slot identifier.</param>
    /// <param name="heroPet">Hero pet.</param>
    private void AssembleEquippedPetSlot( Transform trnfSlot, int nSlotId, HeroPet heroPet = null )
    {
        // With a pet, the slot shows its frame, portrait, level text, delete button and owned
        // mark. With null, the slot is drawn as empty, either locked or open, depending on how
        // many equip slots the selected character has.
        if (heroPet != null)
        {
            // The frame sprite name comes from the pet's phase plus one, padded to two digits.
            // PhaseId 0 gives grd_01 and PhaseId 2 gives grd_03, so phase 0 uses the same frame as
            // empty slots.
            trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + (heroPet.Pet.PhaseId + 1).ToString("D2"));
            // PetId is padded to at least two digits, so PetId 7 loads img_pet_07 while PetId 123
            // loads img_pet_123.
            trnfSlot.Find("ImagePet").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_pet", "img_pet_" + heroPet.PetId.ToString("D2"));
            trnfSlot.Find("ImagePet").gameObject.SetActive(true);
            // The localized entry is a format string whose placeholder receives the pet's level.
            trnfSlot.Find("TextLevel").GetComponent<Text>().text = string.Format(Config.instance.Dic["A31_TXT_014"], heroPet.Level);
            trnfSlot.Find("TextLevel").gameObject.SetActive(true);
            trnfSlot.Find("ButtonDelete").gameObject.SetActive(true);
            // ImageOwn follows the pet's Owned flag, so it is hidden for a pet that is not owned.
            trnfSlot.Find("ImageOwn").gameObject.SetActive(heroPet.Owned);
        }
        else
        {
			// nSlotId is compared with the character's unlocked equip slot count. With 2 unlocked
			// slots, slot 3 takes the locked branch and slot 2 takes the open-slot branch.
			int slotCount = Config.instance.SelectedPlayCharacter.PetEquipSlotCount;
			Transform slotImg = trnfSlot.Find ("ImagePet");

            // Equal values count as unlocked, so only ids strictly above the count show the add
            // button.
            if ( slotCount < nSlotId )
            {
				// A locked slot shows the add sprite at its native size. The tradition check below
				// looks up the TraditionList entry whose PetEquipSlotCount equals nSlotId; if no
				// entry matches, Find yields null and reading TraditionId throws.
				slotImg.GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_equipments", "btn_add");
				slotImg.GetComponent<Image> ().SetNativeSize ();

				// 각성 가능여부.
				if ( Config.instance.TraditionList.Find( a => a.PetEquipSlotCount == nSlotId ).TraditionId <= Config.instance.SelectedPlayCharacter.Tradition)
				{
					// NoticeMark 띄우기.
					Transform trnfObj = Config.instance.LoadBundleAsset<GameObject>("gui_pet", "NoticeMark").transform;
					// The mark is created at the image's world position and then parented.
					// SetParent keeps world position by default, so the next lines reset anchored
					// position, scale and rotation to center the mark on the image at its own
					// size.
					Transform obj = (Transform)Instantiate(trnfObj, slotImg.position, Quaternion.identity);
					RectTransform objRect = obj.GetComponent<RectTransform>();

					objRect.SetParent (slotImg);
					objRect.anchoredPosition3D = new Vector3 (0, 0, 0);
					objRect.localScale = new Vector3 (1, 1, 1);
					objRect.localEulerAngles = new Vector3 (0, 0, 0);
				}
            }
            else
            {
				// An unlocked but empty slot shows the empty-slot sprite instead of the add
				// button.
				slotImg.GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_pet", "img_noeqm_15");
				// Any notice mark left by an earlier locked rendering is the image's first child.
				// Destroy removes that one child at the end of the frame.
				slotImg.GetComponent<Image> ().SetNativeSize();

				// NoticeMark 지우기.
				if (slotImg.childCount > 0)
					Destroy (slotImg.GetChild (0).gameObject);
            }
            // Both empty-slot cases share this tail: the default frame is set, the image is shown,
            // and the level text, delete button and owned mark are hidden.
            trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
			slotImg.gameObject.SetActive(true);
            trnfSlot.Find("TextLevel").gameObject.SetActive(false);
            trnfSlot.Find("ButtonDelete").gameObject.SetActive(false);
            trnfSlot.Find("ImageOwn").gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Assemble the disassemble pet slot.
    /// </summary>
    /// <param name="trnfSlot">TRNF slot.</param>
    /// <param name="heroPet">Hero pet.</param>
    private void AssembleDisassemblePetSlot( Transform trnfSlot, HeroPet heroPet = null )
    {
        // Same layout as the equipped slot but without a delete button. An empty slot here hides
        // the portrait instead of showing a placeholder.
        if (heroPet != null)
        {
            // Frame and portrait names follow the same rules as the equipped slot, e.g. PhaseId 1
            // gives grd_02 and PetId 5 gives img_pet_05.
            trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + (heroPet.Pet.PhaseId + 1).ToString("D2"));
            trnfSlot.Find("ImagePet").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_pet", "img_pet_" + heroPet.PetId.ToString("D2"));
            trnfSlot.Find("ImagePet").gameObject.SetActive(true);
            trnfSlot.Find("TextLevel").GetComponent<Text>().text = string.Format(Config.instance.Dic["A31_TXT_014"], heroPet.Level);
            trnfSlot.Find("TextLevel").gameObject.SetActive(true);
            trnfSlot.Find("ImageOwn").gameObject.SetActive(heroPet.Owned);
        }
        else
        {
            trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
            trnfSlot.Find("ImagePet").gameObject.SetActive(false);
            trnfSlot.Find("TextLevel").gameObject.SetActive(false);
            trnfSlot.Find("ImageOwn").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Searchs the inventory index.
    /// </summary>
    /// <returns>The inventory index.</returns>
    private int SearchInventoryIndex()
    {
        // The index is taken from the name of the currently selected UI object, so the clicked
        // objects must be named with plain integers such as "12", which yields 12. A non-numeric
        // name makes int.Parse throw FormatException.
        int ret = int.Parse(EventSystem.current.currentSelectedGameObject.name);
        return ret;
    }

    /// <summary>
    /// Get the grade Color32.
    /// </summary>
    /// <param name="nGrade"></param>
    /// <returns></returns>
    private Color32 GetGradeColor32( int nGrade )
    {
        // Starts as opaque white, so any grade outside 1 to 4 falls back to it. Callers pass
        // PhaseId plus one, so phase 0 maps to grade 1.
        Color32 color = new Color32(255, 255, 255, 255);
        switch (nGrade)
        {
            case 1:
                color = new Color32(255, 255, 255, 255);
                break;
            case 2:
                color = new Color32(116, 229, 33, 255);
                break;
            case 3:
                color = new Color32(16, 213, 255, 255);
                break;
            case 4:
                color = new Color32(252, 41, 255, 255);
                break;
        }
        return color;
    }

    /// <summary>
    /// Covers the color to string.
    /// </summary>
    /// <returns>The color to string.</returns>
    /// <param name="nColorType">Color type.</param>
    /// <param name="sContents">Contents.</param>
    private string CoverColorToString(int nColorType, string sContents)
    {
        // Wraps the text in a rich-text color tag chosen by type. Any type without a case returns
        // an empty string, so the contents are dropped rather than shown uncolored.
        string sRet = string.Empty;
        switch (nColorType)
        {
            case 1:
                sRet = "<color=#FFFFFFFF>" + sContents + "</color>";
                break;
            case 4:
                sRet = "<color=#DBA771FF>" + sContents + "</color>";
                break;
            case 5:
                sRet = "<color=#FFD52CFF>" + sContents + "</color>";
                break;
            case 6:
                sRet = "<color=#74E521FF>" + sContents + "</color>";
                break;
            case 8:
                sRet = "<color=#FF0000FF>" + sContents + "</color>";
                break;
            case 9:
                sRet = "<color=#10D5FFFF>" + sContents + "</color>";
                break;
            case 10:
                sRet = "<color=#FF7200FF>" + sContents + "</color>";
                break;
            case 17:
                sRet = "<color=#FF64B8FF>" + sContents + "</color>";
                break;
        }
        return sRet;
    }

    /// <summary>
    /// Levels up effect.
    /// </summary>
    private void LevelUpEffect()
    {
        // The effect prefab is fetched and cloned on each call. The clone removes itself after one
        // second through the delayed Destroy at the end.
        objSuccessEffect = GetPetObject("SuccessEffect");
        RectTransform success = Instantiate(objSuccessEffect).GetComponent<RectTransform>();
        PlaySound("SUCCESS");

        // The clone is first placed under m_trnfEquip for display 0 or m_trnfBeadEquip for display
        // 1. For any other index it gets no parent here.
        switch (m_nDisplayIndex)
        {
            case 0: success.SetParent(m_trnfEquip); break;
            case 1: success.SetParent(m_trnfBeadEquip); break;
        }

        // Zeroing the anchored position while under the panel puts the effect at that panel's
        // anchor point. The later SetParent to m_trnfCanvas2 keeps that world position, and only
        // the z of the anchored position is then reset to 0.
        success.anchoredPosition3D = Vector3.zero;
        success.localScale = Vector3.one;
        success.SetParent(m_trnfCanvas2);
        success.anchoredPosition3D = new Vector3(success.anchoredPosition3D.x, success.anchoredPosition3D.y, 0f);
        Destroy(success.gameObject, 1f);
    }

    private bool IsEquippablePet(HeroPet heroPet)
    {
        // Equal levels pass: a pet needing level 30 is equippable at total level 30 but not at 29.
        bool equippable = (heroPet.Pet.RequiredHeroLevel <= Config.instance.SelectedPlayCharacter.TotalLevel);
        return equippable;
    }

    /// <summary>
    /// Opens the pet inventory.
    /// </summary>
    public void OpenPetInventory()
    {
        // Invoking onClick runs the ButtonBuff listeners directly, as if the button were clicked,
        // without any pointer event.
        m_trnfEquip.Find("Menu/ButtonBuff").GetComponent<Button>().onClick.Invoke();
    }

    /// <summary>
    /// Inits the model.
    /// </summary>
    private void InitModel()
    {
        // Must run before DisplayModel, RevivalModelCamera or SleepModelCamera, which use the box
        // and camera cached here. Clearing the last model means the first DisplayModel has nothing
        // to destroy.
        m_trnfModelBox = m_trnfDisplay[0].Find("ModelBox");
        m_modelCamera = m_trnfModelBox.Find("Camera").GetComponent<Camera>();
        m_trnfLastSelectedModel = null;
    }
    
    /// <summary>
    /// Revivals the model camera.
    /// </summary>
    public void RevivalModelCamera()
    {
        m_modelCamera.gameObject.SetActive(true);
    }
    /// <summary>
    /// Sleeps the model camera.
    /// </summary>
    private void SleepModelCamera()
    {
        m_modelCamera.gameObject.SetActive(false);
    }
    /// <summary>
    /// Displays the model.
    /// </summary>
    private void DisplayModel(int nPetId)
    {
        // Waking the camera here means a model shown while the camera slept becomes visible again.
        RevivalModelCamera();
        m_trnfModelBox.gameObject.SetActive(true);
        // The prefab name pads the id to four digits, so pet 12 loads Pet_0012.
        Transform trnfObj = Config.instance.LoadBundleAsset<GameObject>("pets", "Pet_" + nPetId.ToString("0000")).transform;
        // The NavMeshAgent is disabled on the loaded prefab itself before cloning, so the clone
        // starts with the agent already off.
        trnfObj.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;

        Transform obj = (Transform)Instantiate(trnfObj, Vector3.zero, Quaternion.identity);
        int nPhaseId = Config.instance.PetList.Find(p => p.PetId == nPetId).PetPhase.PhaseId;

        // Camera transform, viewport rect, orthographic size and culling mask are reset on every
        // call, so each model is framed the same way. The mask limits the camera to the layers set
        // in it.
        m_modelCamera.transform.localPosition = new Vector3(0f, 0f, 0f);
        m_modelCamera.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        m_modelCamera.rect = new Rect(0.1f, 0.1f, 1.45f, 1.0f);
        m_modelCamera.orthographicSize = 2.0f;
        m_modelCamera.cullingMask = 131072;

        // DestroyImmediate removes the previous model at once rather than at the end of the frame,
        // so only the new model sits under the box when it is parented.
        if (m_trnfLastSelectedModel != null)
            DestroyImmediate(m_trnfLastSelectedModel.gameObject);

        // Local pose and scale are applied after parenting, so they are relative to the model box.
        // ViewScale from the pet's PetList entry scales the model uniformly.
        obj.transform.SetParent(m_trnfModelBox);
        obj.localEulerAngles = new Vector3(0f, 217f, 0f);
        obj.localPosition = new Vector3(-1.37f, -1.29f, 10f);
        obj.localScale = Vector3.one * Config.instance.PetList.Find(p => p.PetId == nPetId).ViewScale;

        // Kept so the next DisplayModel call can destroy this model.
        m_trnfLastSelectedModel = obj;
    }

    private void InsertSoundEvent ( Transform trnf, int nType )
    {
        // Reuses an existing EventTrigger or adds one, so a transform never ends up with two.
        EventTrigger eventTrigger = trnf.GetComponent<EventTrigger>() != null ? trnf.GetComponent<EventTrigger>() : trnf.gameObject.AddComponent<EventTrigger>();

        // A fresh PointerClick entry; RemoveAllListeners has nothing to remove on it.
        EventTrigger.Entry trigerEventComponet = new EventTrigger.Entry();

        trigerEventComponet.callback.RemoveAllListeners();
        trigerEventComponet.eventID = EventTriggerType.PointerClick;

        // Type 1 attaches the button sound and type 2 the toggle sound. Any other type leaves the
        // entry with no listener, yet it still replaces earlier triggers.
        switch (nType)
        {
            case 1:
                trigerEventComponet.callback.AddListener(PlayButtonSound);
                break;
            case 2:
                trigerEventComponet.callback.AddListener(PlayToggleSound);
                break;
        }

        // Clearing first drops every earlier entry, so repeated calls on the same object leave
        // exactly one click entry instead of stacking sounds.
        eventTrigger.triggers.Clear();
        eventTrigger.triggers.Add(trigerEventComponet);
    }
    
    //공용버튼사운드
    private void PlayButtonSound(BaseEventData data)
    {
        // PlaySound is invoked only when it has been assigned.
        if (PlaySound != null)
        {
            PlaySound("BTN");
        }
    }

    //공용토글사운드
    private void PlayToggleSound(BaseEventData data)
    {
        PlaySound("CHK");
    }

    private void SoundClear(Transform trnf)
    {
        EventTrigger.Entry trigerEventComponet = new EventTrigger.Entry();

        trigerEventComponet.callback.RemoveAllListeners();
        trigerEventComponet.eventID = EventTriggerType.PointerClick;
        // Expects an EventTrigger already on the transform, as InsertSoundEvent leaves one;
        // otherwise GetComponent returns null and this line throws. Clearing the list removes the
        // click sound entry.
        trnf.GetComponent<EventTrigger>().triggers.Clear();
    }

    /// <summary>
    /// Raises the setting scroll snap event.
    /// </summary>
    /// <param name="nPage">N page.</param>
    private void OnSettingScrollSnap(int nPage)
    {
        // The guard skips work when the snapped page is already current. Setting isOn fires the
        // toggle's value-changed listeners; page 2 selects Inventory/Toggles/Toggle2.
        if (m_nNowPage != nPage)
        {
            m_trnfInventory.Find("Inventory/Toggles/Toggle" + nPage).GetComponent<Toggle>().isOn = true;
            m_nNowPage = nPage;
        }
    }

    /// <summary>
    /// Raises the setting scroll snap event.
    /// </summary>
    /// <param name="nPage">N page.</param>
    private void OnSettingBeadScrollSnap(int nPage)
    {
        // Same as OnSettingScrollSnap but for the bead inventory, tracked by its own
        // m_nBeadNowPage.
        if (m_nBeadNowPage != nPage)
        {
            m_trnfBeadInventory.Find("Inventory/Toggles/Toggle" + nPage).GetComponent<Toggle>().isOn = true;
            m_nBeadNowPage = nPage;
        }
    }

    /// <summary>
    /// Creates the pet info popup.
    /// </summary>
    private void CreatePetInfoPopup()
    {
		// The popup prefab is cloned and renamed so that transform.Find("PopupPetInfo") in the
		// other methods can locate it.
		RectTransform obj = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_pet", "PopupPetInfo")).GetComponent<RectTransform>();
		
		// Parenting below places the clone as the last child; OpenPetInfoPopup sets sibling index
		// 1 again on each open.
		obj.GetComponent<RectTransform> ().SetSiblingIndex (1);
		obj.name = "PopupPetInfo";
		obj.SetParent (transform);
		obj.anchoredPosition3D = Vector3.zero;
		obj.localScale = Vector3.one;
		// With zero offsets the rect matches its anchors inside this control.
		obj.offsetMin = Vector2.zero;
		obj.offsetMax = Vector2.zero;
    }

    /// <summary>
    /// Inits the pet info popup.
    /// </summary>
    private void InitPetInfoPopup()
    {
        // Runs once after CreatePetInfoPopup and fills the fixed labels from the localized
        // dictionary. Per-pet values are written by OpenPetInfoPopup.
        Transform trnfBasicOption = transform.Find("PopupPetInfo/BasicOption");
        Transform trnfAdditionalOption = transform.Find("PopupPetInfo/AdditionalOption");

        trnfBasicOption.Find("Sections/PetSection/TextBP").GetComponent<Text>().text = Config.instance.Dic["A31_TXT_020"];
        trnfBasicOption.Find("Sections/QualificationSection/TextQualification").GetComponent<Text>().text = Config.instance.Dic["A31_TXT_022"];
        trnfBasicOption.Find("Sections/QualificationSection/TextJob").GetComponent<Text>().text = Config.instance.Dic["A31_TXT_023"];
        trnfBasicOption.Find("Sections/QualificationSection/TextLevel").GetComponent<Text>().text = Config.instance.Dic["A31_TXT_024"];
        trnfBasicOption.Find("Sections/QualificationSection/TextJob/TextValue").GetComponent<Text>().text = Config.instance.Dic["A31_TXT_025"];
        trnfBasicOption.Find("Sections/OptionSection/TextOption").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"];
        trnfBasicOption.Find("Sections/PriceSection/TextPrice").GetComponent<Text>().text = Config.instance.Dic["A31_TXT_027"];
        trnfBasicOption.Find("Sections/ButtonSection/ButtonDisassemble/Text").GetComponent<Text>().text = Config.instance.Dic["A31_BTN_015"];
        trnfBasicOption.Find("Sections/ButtonSection/ButtonDiaDisassemble/Text").GetComponent<Text>().text = Config.instance.Dic["A31_BTN_030"];
        trnfBasicOption.Find("Sections/ButtonSection/ButtonEquip/Text").GetComponent<Text>().text = Config.instance.Dic["A31_BTN_016"];
        trnfAdditionalOption.Find("RaritySection/TextQualification").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_109"];

        // Listeners are removed before the close handler is added, so the button never holds more
        // than one.
        trnfBasicOption.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfBasicOption.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() => ClosePetInfoPopup());

        InsertSoundEvent(trnfBasicOption.Find("ButtonClose"), 1);
        
    }
    /// <summary>
    /// Opens the pet info popup.
    /// </summary>
    /// <param name="heroPet">Hero pet.</param>
    /// <param name="isEquipped">If set to <c>true</c> the pet is equipped.</param>
    private void OpenPetInfoPopup(HeroPet heroPet, bool isEquipped, int nEquippedPetSlotId = 9)
    {
        // The popup is created and labeled on first open only. m_bCreatePetInfo must stay in step
        // with whether the PopupPetInfo child exists.
        if (m_bCreatePetInfo == false)
        {
            CreatePetInfoPopup();
            InitPetInfoPopup();
            m_bCreatePetInfo = true;
        }

        Transform trnfBasicOption = transform.Find("PopupPetInfo/BasicOption");
        Transform trnfAdditionalOption = transform.Find("PopupPetInfo/AdditionalOption");
        // Sibling index 1 is applied on every open, placing the popup second among this control's
        // children.
        transform.Find("PopupPetInfo").GetComponent<RectTransform>().SetSiblingIndex(1);
        Dictionary<Attribute, float> dicOptions = new Dictionary<Attribute, float>();

        trnfBasicOption.Find("TextName").GetComponent<Text>().text = heroPet.Pet.Name;
        // The grade color uses PhaseId plus one, matching the frame sprite number below.
        trnfBasicOption.Find("TextName").GetComponent<Text>().color = GetGradeColor32(heroPet.Pet.PhaseId + 1);
        trnfBasicOption.Find("Sections/PetSection/Slot/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + (heroPet.Pet.PhaseId + 1).ToString("D2"));
        trnfBasicOption.Find("Sections/PetSection/Slot/ImagePet").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_pet", "img_pet_" + heroPet.PetId);
        trnfBasicOption.Find("Sections/PetSection/Slot/ImagePet").gameObject.SetActive(true);
        trnfBasicOption.Find("Sections/PetSection/Slot/TextLevel").GetComponent<Text>().text = string.Format(Config.instance.Dic["A31_TXT_014"], heroPet.Level);

        // The format inserts thousands separators and shows zero as 0, so 1234567 becomes
        // "1,234,567".
        trnfBasicOption.Find("Sections/PetSection/TextBP/TextValue").GetComponent<Text>().text = heroPet.BattlePower.ToString("#,###,##0");
        trnfBasicOption.Find("Sections/PetSection/TextGrade").GetComponent<Text>().text = heroPet.Pet.TypeName;
        trnfBasicOption.Find("Sections/QualificationSection/TextLevel/TextValue").GetComponent<Text>().text = heroPet.Pet.RequiredHeroLevel.ToString();
        // The required level is colored by IsEquippablePet: one color when the character's total
        // level meets it, another when it does not.
        trnfBasicOption.Find("Sections/QualificationSection/TextLevel/TextValue").GetComponent<Text>().color = IsEquippablePet(heroPet) ? ColorUtility.GetColor32(1) : ColorUtility.GetColor32(8);

        // Basic option rows come from the pet's current level stats. The dictionary fixes which
        // attributes are considered.
        int nOption = 0;
        dicOptions.Clear();
        dicOptions.Add(Attribute.PhysicalOffense, (float)heroPet.PetLevel.PhysicalOffense);
        dicOptions.Add(Attribute.MagicalOffense, (float)heroPet.PetLevel.MagicalOffense);
        dicOptions.Add(Attribute.PhysicalDefense, (float)heroPet.PetLevel.PhysicalDefense);
        dicOptions.Add(Attribute.MagicalDefense, (float)heroPet.PetLevel.MagicalDefense);
        dicOptions.Add(Attribute.Accuracy, (float)heroPet.PetLevel.Accuracy);
        dicOptions.Add(Attribute.MaxHp, (float)heroPet.PetLevel.MaxHp);
        dicOptions.Add(Attribute.Dodge, (float)heroPet.PetLevel.Dodge);
        dicOptions.Add(Attribute.AddDamage, (float)heroPet.PetLevel.AddDamage);
        dicOptions.Add(Attribute.HpPerHit, (float)heroPet.PetLevel.HpPerHit);
        dicOptions.Add(Attribute.HpAmp, (float)heroPet.PetLevel.HpAmp);
        dicOptions.Add(Attribute.MoveSpeed, heroPet.PetLevel.MoveSpeed);

        Transform trnfOption = trnfBasicOption.Find("Sections/OptionSection");

        var enumerator = dicOptions.GetEnumerator();
        // All children but two are taken as rows named TextOption0 onward, so 7 children give 5
        // rows.
        int nOptionCount = trnfOption.childCount - 2;
        
        while (enumerator.MoveNext())
        {
            KeyValuePair<Attribute, float> i = enumerator.Current;

            // Each row is hidden before the bound check; once every row is used, no row is
            // looked up.
            if (nOption < nOptionCount) trnfOption.Find("TextOption" + nOption).gameObject.SetActive(false);
            
            if (nOption >= nOptionCount)
            {
                break;
            }

            // Only positive values use a row, so zero stats leave no gap. If only PhysicalOffense
            // and MaxHp are positive, they fill rows 0 and 1.
            if (i.Value > 0)
            {
                // The value text and the attribute name both come from Config, keyed by the
                // attribute's integer value.
                trnfOption.Find("TextOption" + nOption + "/TextValue").GetComponent<Text>().text = Config.instance.FormatAttributeValue((int)i.Key, i.Value);
                trnfOption.Find("TextOption" + nOption).GetComponent<Text>().text = Config.instance.GetAttrName((int)i.Key);
                trnfOption.Find("TextOption" + nOption).gameObject.SetActive(true);
                nOption++;
            }
        }

        // Rows after the last filled one are hidden, so stats from a pet shown earlier do not
        // linger. With 2 filled rows out of 5, rows 2 to 4 are hidden.
        if (nOption < nOptionCount)
        {
            for (int i = nOption; i < nOptionCount; i++)
            {
                trnfOption.Find("TextOption" + i).gameObject.SetActive(false);
            }
        }

        // The disassemble price uses the same separator format as battle power.
        trnfBasicOption.Find("Sections/PriceSection/TextPrice/TextValue").GetComponent<Text>().text = heroPet.PetLevel.DisassembleHeart.ToString("#,###,##0");
        // Listeners are replaced on every open because the popup is reused. Without the removal, a
        // click would also act on pets shown earlier.
        trnfBasicOption.Find("Sections/ButtonSection/ButtonDisassemble").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfBasicOption.Find("Sections/ButtonSection/ButtonDisassemble").GetComponent<Button>().onClick.AddListener(() =>
        {
            // The lambda captures this heroPet and finds its inventory entry by reference to get
            // the slot number. If no entry holds this exact HeroPet, Find returns null and the
            // click throws.
            m_nDisassemblePetList.Add(m_petInventoryList.Find(pi => pi.HeroPet == heroPet).SlotNo);
            SendDisassemblePet();
        });

        trnfBasicOption.Find("Sections/ButtonSection/ButtonDiaDisassemble").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfBasicOption.Find("Sections/ButtonSection/ButtonDiaDisassemble").GetComponent<Button>().onClick.AddListener(() =>
        {
            // Uses the same slot lookup, but hands the pet to DirectOpenPopDiaDisassemble instead
            // of calling SendDisassemblePet.
            m_nDisassemblePetList.Add(m_petInventoryList.Find(pi => pi.HeroPet == heroPet).SlotNo);
            DirectOpenPopDiaDisassemble(heroPet);
        });

        trnfBasicOption.Find("Sections/ButtonSection/ButtonEquip").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfBasicOption.Find("Sections/ButtonSection/ButtonEquip").GetComponent<Button>().onClick.AddListener(() =>
        {
            SendEquipPet();
        });

        // An equipped pet shows none of the three action buttons; otherwise all three are shown.
        trnfBasicOption.Find("Sections/ButtonSection/ButtonDisassemble").gameObject.SetActive(!isEquipped);
        trnfBasicOption.Find("Sections/ButtonSection/ButtonDiaDisassemble").gameObject.SetActive(!isEquipped);
        trnfBasicOption.Find("Sections/ButtonSection/ButtonEquip").gameObject.SetActive(!isEquipped); ;

        // Only these two buttons get the click sound here, and InsertSoundEvent replaces any
        // earlier trigger list on them.
        InsertSoundEvent(trnfBasicOption.Find("Sections/ButtonSection/ButtonDisassemble"), 1);
        InsertSoundEvent(trnfBasicOption.Find("Sections/ButtonSection/ButtonEquip"), 1);

        // The counter restarts for the additional options. These come from the pet's Opt values
        // and fill RaritySection by the same rules as the basic rows.
        nOption = 0;
        dicOptions.Clear();
        dicOptions.Add(Attribute.DamageReflex, (float)heroPet.OptDamageReflex);
        dicOptions.Add(Attribute.HpPerHit, (float)heroPet.OptHpPerHit);
        dicOptions.Add(Attribute.DamageReduction, (float)heroPet.OptDamageReduction);
        dicOptions.Add(Attribute.HpAmp, (float)heroPet.OptHpAmp);
        dicOptions.Add(Attribute.Dodge, (float)heroPet.OptDodge);
        dicOptions.Add(Attribute.AddDamage, (float)heroPet.OptAddDamage);
        dicOptions.Add(Attribute.Critical, (float)heroPet.OptCritical);
        dicOptions.Add(Attribute.MaxHp, (float)heroPet.OptMaxHp);
        dicOptions.Add(Attribute.Accuracy, (float)heroPet.OptAccuracy);
        dicOptions.Add(Attribute.PhysicalOffenseAmp, (float)heroPet.OptPhysicalOffenseAmp);
        dicOptions.Add(Attribute.MagicalOffenseAmp, (float)heroPet.OptMagicalOffenseAmp);
        dicOptions.Add(Attribute.PhysicalDefenseAmp, (float)heroPet.OptPhysicalDefenseAmp);
        dicOptions.Add(Attribute.MagicalDefenseAmp, (float)heroPet.OptMagicalDefenseAmp);

        Transform trnfOption2 = trnfAdditionalOption.Find("RaritySection");

        var enumerator_2 = dicOptions.GetEnumerator();
        // RaritySection also holds two children that are not rows, so its row count is its child
        // count minus two.
        int nOptionCount_2 = trnfOption2.childCount - 2;
        
        while (enumerator_2.MoveNext())
        {
            KeyValuePair<Attribute, float> i = enumerator_2.Current;

            if (nOption < nOptionCount_2) trnfOption2.Find("TextOption" + nOption).gameObject.SetActive(false);

            if (nOption >= nOptionCount_2)
            {
                break;
            }

            if (i.Value > 0)
            {
                trnfOption2.Find("TextOption" + nOption + "/TextValue").GetComponent<Text>().text = Config.instance.FormatAttributeValue((int)i.Key, i.Value);
                trnfOption2.Find("TextOption" + nOption).GetComponent<Text>().text = Config.instance.GetAttrName((int)i.Key);
                trnfOption2.Find("TextOption" + nOption).gameObject.SetActive(true);
                nOption++;
            }
        }

        if (nOption < nOptionCount_2)
        {
            for (int i = nOption; i < nOptionCount_2; i++)
            {
                trnfOption2.Find("TextOption" + i).gameObject.SetActive(false);
            }
        }
        
        // The model camera sleeps while the popup is shown, and ClosePetInfoPopup wakes it again,
        // so the two calls must stay paired.
        SleepModelCamera();
        transform.Find("PopupPetInfo").gameObject.SetActive(true);
    }

    /// <summary>
    /// Closes the pet info popup.
    /// </summary>
    private void ClosePetInfoPopup()
    {
        // Reverses OpenPetInfoPopup: the camera is turned back on, and the popup is hidden but
        // kept for reuse.
        RevivalModelCamera();
        transform.Find("PopupPetInfo").gameObject.SetActive(false);
    }

    /// <summary>
    /// Create bead info popup
    /// </summary>
    private void CreateBeadInfoPopup()
    {
        // Built like the pet info popup: cloned, named so it can be found by path, parented to
        // this control and fitted to its anchors, with no sibling index set here.
        RectTransform obj = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_pet", "PopupBeadInfo")).GetComponent<RectTransform>();

        obj.name = "PopupBeadInfo";
        obj.SetParent(transform);
        obj.anchoredPosition3D = Vector3.zero;
        obj.localScale = Vector3.one;
        obj.offsetMin = Vector2.zero;
        obj.offsetMax = Vector2.zero;

    }
}
