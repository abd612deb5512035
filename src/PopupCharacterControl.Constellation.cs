/*
 * Drives the constellation page of the character popup, plus the costume toggle, the costume help
 * panel and particle-effect cleanup. DisplayConstellation resets the Display6 page, shows the
 * summary attributes and sets up one button per constellation. A click goes through
 * DisplayConstellationInfo, which stores the chosen constellation in m_constellation and calls
 * UpdateConstellationInfo to build the constellation graphic and step toggles. Selecting an
 * activated step toggle stores m_nConstellationStep, which UpdateConstellationStar and
 * UpdateBuffInfo read. For that reason m_constellation must be set before any step, star or buff
 * method runs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using LitJson;
using DG.Tweening;

public partial class PopupCharacterControl : MonoBehaviour
{
	/// <summary>
	/// Coroutine that waits for a spawned effect's particles to finish and then destroys the
	/// effect's GameObject.
	/// </summary>
	private IEnumerator DestroyEffect(Transform trEffect)
    {
		// The particle systems are collected once, so systems added under the effect after this
		// call are not waited on.
		ParticleSystem[] particles = trEffect.GetComponentsInChildren<ParticleSystem>();

		// WaitUntil re-runs this predicate each frame. The predicate returns true only when no
		// collected system is both playing and on an active GameObject; with no particle systems
		// it is true at the first check.
		yield return new WaitUntil(()=> {
			bool bIsAlive = true;
			foreach(ParticleSystem particle in particles)
            {
				// A system whose own GameObject is inactive does not hold the wait, even if
				// isPlaying is still true.
				if(particle.isPlaying && particle.gameObject.activeSelf)
                {
					bIsAlive = false;
				}
			}
			return bIsAlive;
		});

		Destroy(trEffect.gameObject);
	}

	/// <summary>
	/// Handles a costume toggle; only the switch to on does anything, so the off event from the
	/// previously selected toggle is ignored.
	/// </summary>
	private void OnValueChangedCostume (Toggle toggle)
	{
		Debug.Log ("OnValueChangedCostume : " + toggle.name + ":" + toggle.isOn);
		if (toggle.isOn)
		{
			// The costume id is the part of the toggle name after the first colon, e.g.
			// "Costume:1203" gives 1203; a name without a colon or with a non-numeric id throws.
			m_nSelectedCostumeId = int.Parse(toggle.name.Split(':')[1]);
			StartCoroutine(StartDisplayCharacterModel(-0.1f, 20.5f, -0.35f));

			DisplayCostumeInfo ();
		}
	}

	private void OnShowCostumeCollection()
    {
		/* [Message Pattern - Send] Act to parent popup */		
		OpenCostumeCollectionEvent.Invoke();
	}

	/// <summary>
	/// Fills the help panel's title, description and five lines from the localized dictionary each
	/// time it opens, then shows the panel.
	/// </summary>
	private void OpenCostumeHelpPopup()
    {
		Transform trnfContent = m_trnfBg.Find("Display2/ImageBackground/ImageCostumeHelp");

		trnfContent.Find("TextTit").GetComponent<Text>().text = Config.instance.Dic["A37_TXT_007"];
		trnfContent.Find("TextDes").GetComponent<Text>().text = Config.instance.Dic["A37_TXT_008"];
		trnfContent.Find("TextIntro").GetComponent<Text>().text = Config.instance.Dic["A37_TXT_009"];

		trnfContent.Find("Text1").GetComponent<Text>().text = Config.instance.Dic["A37_TXT_010"];
		trnfContent.Find("Text2").GetComponent<Text>().text = Config.instance.Dic["A37_TXT_011"];
		trnfContent.Find("Text3").GetComponent<Text>().text = Config.instance.Dic["A37_TXT_012"];
		trnfContent.Find("Text4").GetComponent<Text>().text = Config.instance.Dic["A37_TXT_013"];
		trnfContent.Find("Text5").GetComponent<Text>().text = Config.instance.Dic["A37_TXT_014"];

		Button btnClose = trnfContent.Find("ImageClose").GetComponent<Button>();
		// Clearing listeners first keeps repeated opens from stacking several close handlers on
		// the same button.
		btnClose.onClick.RemoveAllListeners();
		btnClose.onClick.AddListener(CloseCostumeHelpPopup);

		trnfContent.gameObject.SetActive(true);
	}

	/// <summary>
	/// Only hides the panel; its texts stay set until the next open rewrites them.
	/// </summary>
	private void CloseCostumeHelpPopup()
    {
		Transform trnfContent = m_trnfBg.Find("Display2/ImageBackground/ImageCostumeHelp");
		trnfContent.gameObject.SetActive(false);
	}

	/// <summary>
	/// Resets the constellation page to its overview, showing star essence, the character's total
	/// constellation buffs and the list of constellation buttons.
	/// </summary>
	public void DisplayConstellation()
	{
		Debug.Log("DisplayConstellation");

		Transform trnfContent = m_trnfBg.Find("Display6/ImageCenterBackground");
		Transform trnfConstel = trnfContent.Find("Constel");

		// Removes the instantiated constellation graphic and step toggles. UpdateConstellationInfo
		// builds them again only when these children are missing, so the next selection gets fresh
		// ones.
		Transform old = trnfConstel.Find("Constel");
		if (old != null)
		{
			Destroy(old.gameObject);
		}

		Transform oldSteps = trnfConstel.Find("Steps");
		if (oldSteps != null)
		{
			Destroy(oldSteps.gameObject);
		}

		// Switches from the detail view back to the overview.
		trnfContent.Find("ImageMain").gameObject.SetActive(true);
		trnfContent.Find("Constel").gameObject.SetActive(false);
		DisplayStarEssence();

		// 특성 
		Transform trnfAttrs = trnfContent.Find("ImageMain/ImageAttrs");
		// The seven rows show attribute ids 7 to 12 and then 5, in the same order UpdateBuffInfo
		// uses for the detail view.
		trnfAttrs.Find("TextAttr0").GetComponent<Text>().text = Config.instance.GetAttrName(7);
		trnfAttrs.Find("TextAttr0/Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(7, Config.instance.SelectedPlayCharacter.GetConstellationBuff(7));
		trnfAttrs.Find("TextAttr1").GetComponent<Text>().text = Config.instance.GetAttrName(8);
		trnfAttrs.Find("TextAttr1/Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(8, Config.instance.SelectedPlayCharacter.GetConstellationBuff(8));
		trnfAttrs.Find("TextAttr2").GetComponent<Text>().text = Config.instance.GetAttrName(9);
		trnfAttrs.Find("TextAttr2/Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(9, Config.instance.SelectedPlayCharacter.GetConstellationBuff(9));
		trnfAttrs.Find("TextAttr3").GetComponent<Text>().text = Config.instance.GetAttrName(10);
		trnfAttrs.Find("TextAttr3/Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(10, Config.instance.SelectedPlayCharacter.GetConstellationBuff(10));
		trnfAttrs.Find("TextAttr4").GetComponent<Text>().text = Config.instance.GetAttrName(11);
		trnfAttrs.Find("TextAttr4/Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(11, Config.instance.SelectedPlayCharacter.GetConstellationBuff(11));
		trnfAttrs.Find("TextAttr5").GetComponent<Text>().text = Config.instance.GetAttrName(12);
		trnfAttrs.Find("TextAttr5/Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(12, Config.instance.SelectedPlayCharacter.GetConstellationBuff(12));
		trnfAttrs.Find("TextAttr6").GetComponent<Text>().text = Config.instance.GetAttrName(5);
		trnfAttrs.Find("TextAttr6/Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(5, Config.instance.SelectedPlayCharacter.GetConstellationBuff(5));

		// List
		Transform trnfConstels = trnfContent.Find("ImageMain/Constels");

		// Each constellation finds its button by a two-digit id, e.g. id 3 gives
		// "ButtonConstel03"; a constellation without a matching button throws here.
		for (int i = 0; i < Config.instance.ConstellationList.Count; i++)
		{
			string strConstelId = Config.instance.ConstellationList[i].ConstellationId.ToString("00");

			Transform trnfBtn = trnfConstels.Find("ButtonConstel" + strConstelId);
			Button btnConstel = trnfBtn.GetComponent<Button>();

			// Listeners are reset so that calling this method again does not add duplicate click
			// handlers.
			btnConstel.onClick.RemoveAllListeners();
			btnConstel.onClick.AddListener(PlayButtonSound);
			// DisplayConstellationInfo takes no argument and finds out which constellation was
			// clicked from the selected button's name.
			btnConstel.onClick.AddListener(DisplayConstellationInfo);

			// A constellation is unlocked once TotalLevel reaches RequiredHeroLevel, e.g. level 50
			// against a requirement of 50 counts as unlocked. Locked buttons get the dim sprite,
			// white text and are not clickable.
			if(Config.instance.SelectedPlayCharacter.TotalLevel >= Config.instance.ConstellationList[i].RequiredHeroLevel)
            {
				btnConstel.interactable = true;
				trnfBtn.GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_popupcharacter", "btn_constell_" + strConstelId);

				trnfBtn.Find("Text").GetComponent<Text>().text = Config.instance.ConstellationList[i].Name;
				Gradient gradient = trnfBtn.Find("Text").GetComponent<Gradient>();
				gradient.StartColor = new Color32(255, 252, 5, 255);
				gradient.EndColor = new Color32(255, 174, 0, 255);

				trnfBtn.Find("Text2").gameObject.SetActive(false);
				trnfBtn.Find("TextStep").gameObject.SetActive(false);
			}
			else
            {
				btnConstel.interactable = false;
				trnfBtn.GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_popupcharacter", "btn_constelldim_" + strConstelId);

				trnfBtn.Find("Text").GetComponent<Text>().text = Config.instance.ConstellationList[i].Name;
				Gradient gradient = trnfBtn.Find("Text").GetComponent<Gradient>();
				gradient.StartColor = new Color32(255, 255, 255, 255);
				gradient.EndColor = new Color32(255, 255, 255, 255);

				trnfBtn.Find("Text2").gameObject.SetActive(false);
				trnfBtn.Find("TextStep").gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Shows the character's star essence with thousands separators, e.g. 1234567 as "1,234,567"
	/// and 0 as "0".
	/// </summary>
	private void DisplayStarEssence()
    {
		Transform trnfContent = m_trnfBg.Find("Display6/ImageCenterBackground");
		trnfContent.Find("ImageInter/Text").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.StarEssense.ToString("#,##0");
	}

	private void DisplayConstellationInfo()
	{
		// Reads the constellation id from the last two characters of the selected object's name,
		// e.g. "ButtonConstel07" gives 7. This relies on the clicked button being EventSystem's
		// current selection.
		int nConstelId = int.Parse(EventSystem.current.currentSelectedGameObject.name.Substring(EventSystem.current.currentSelectedGameObject.name.Length - 2));
		// List.Find returns null when no constellation has this id, and the level check below
		// would then throw.
		m_constellation = Config.instance.ConstellationList.Find((Constellation a) => { return a.ConstellationId == nConstelId; });

		// The level is checked again here, and the player gets a message with the required level
		// instead of the detail view.
		if(Config.instance.SelectedPlayCharacter.TotalLevel < m_constellation.RequiredHeroLevel)
        {
			DisplayMessage(string.Format(Config.instance.Dic["A03_TXT_397"], m_constellation.RequiredHeroLevel));
			return;
		}
		
		UpdateConstellationInfo();
	}

	/// <summary>
	/// Rewrites the title, state text, cycle text and marker images of every step toggle from each
	/// step's activation state.
	/// </summary>
	void UpdateConstellationToggles()
    {
		Transform trnfConstel = m_trnfBg.Find("Display6/ImageCenterBackground/Constel");
		RectTransform rtrToggles = trnfConstel.Find("Steps").GetComponent<RectTransform>();

		for(int i = 0; i < m_constellation.ConstellationStepList.Count; i++)
        {
			// Steps are looked up by Step == i + 1, so step numbers must run from 1 to the list
			// count; a gap makes step null and the next line throw.
			ConstellationStep step = m_constellation.ConstellationStepList.Find((ConstellationStep a) => { return a.Step == (i+1); });

			Transform trStep = rtrToggles.Find("Step" + step.Step);
			Transform trTitleText = trStep.Find("Title/Text");
			Transform trStateText = trStep.Find("State/Text");

			trTitleText.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_BTN_105"], i + 1);

			bool bIsActivated = step.IsActivated;
			bool bCanActivate = step.CanActivate;

			// The title image shows only for a step that is neither activated nor activatable. The
			// state image shows only for a step that can be activated but is not yet activated.
			trStep.Find("Title/Image").gameObject.SetActive(!bIsActivated && !bCanActivate);
            trStep.Find("State/Image").gameObject.SetActive(!bIsActivated && bCanActivate);
			trStep.Find("ContentsNoticeMark").gameObject.SetActive(false);

			// For an activated step, the cycle text shows MaxCycle, and the state depends on the
			// highest entry reached in that cycle. A MaxEntryId of 0 means no entry is reached
			// yet.
			if(bIsActivated)
            {
				Transform trTextCycle = trStep.Find("TextCycle");
				trTextCycle.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_425"], step.MaxCycle);
				ConstellationCycle cycle = step.ConstellationCycleList.Find((ConstellationCycle a) => { return a.Cycle == step.MaxCycle; });

				if (step.MaxEntryId == 0)
                {
					trStateText.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_430"];
				}
				else
                {
					ConstellationStepEntry entry = cycle.ConstellationStepEntryList.Find((ConstellationStepEntry a) => { return a.EntryId == step.MaxEntryId; });

					if (entry.Activated)
					{
						// An activated entry 12 marks a finished cycle. On cycle 3 the cycle text
						// is also replaced, so MaxCycle 3 with entry 12 activated shows texts 427
						// and 432.
						if(entry.EntryId == 12)
                        {
							if (entry.Cycle == 3)
							{
								trTextCycle.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_427"];
								trStateText.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_432"];
							}
							else
							{
								trStateText.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_432"];
							}
						}
                        else
                        {
							trStateText.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_430"];
						}
						
					}
					else
					{
						trStateText.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_430"];
					}
				}
            }
            else
            {
                // An activatable step shows its cost from RequiredUnOwnDia and turns on the notice
                // mark.
                if (bCanActivate)
                {
					Transform trTextCycle = trStep.Find("TextCycle");
					trTextCycle.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_428"];
					trStateText.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_429"], step.RequiredUnOwnDia);
					trStep.Find("ContentsNoticeMark").gameObject.SetActive(true);
				}
                else
                {
					Transform trTextCycle = trStep.Find("TextCycle");
					// i here is this step's number minus one, so step 3 formats its text with 2
					// and 1.
					trTextCycle.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_426"], i, 1);
					trStateText.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_431"];
				}
				
			}
		}
	}

	/// <summary>
	/// Fills the detail attribute panel for step m_nConstellationStep. Text1 holds the step's
	/// current buff value and Text2 the increase.
	/// </summary>
	public void UpdateBuffInfo()
    {
		Transform trnfConstel = m_trnfBg.Find("Display6/ImageCenterBackground/Constel");
		ConstellationStep step = m_constellation.ConstellationStepList.Find((ConstellationStep a) => { return a.Step == m_nConstellationStep; });

		// The increase column is hidden only when the step is at cycle 3, entry 12. In every other
		// state all seven rows show the increase image and Text2.
		bool bIsCycle = true;
		if (step.MaxCycle == 3 && step.MaxEntryId == 12)
			bIsCycle = false;
		
		for (int i = 0; i < 7; i++)
		{
			trnfConstel.Find("ImageAttrs/TextAttr" + i + "/Image").gameObject.SetActive(bIsCycle);
			trnfConstel.Find("ImageAttrs/TextAttr" + i + "/Text2").gameObject.SetActive(bIsCycle);
		}

		trnfConstel.Find("ImageAttrs/ImageTit/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_NAME_013"], m_constellation.Name);

		trnfConstel.Find("ImageAttrs/TextAttr0").GetComponent<Text>().text = Config.instance.GetAttrName(7);
		trnfConstel.Find("ImageAttrs/TextAttr0/Text1").GetComponent<Text>().text = Config.instance.FormatAttributeValue(7, step.GetBuffAttrValue(7));
		trnfConstel.Find("ImageAttrs/TextAttr0/Text2").GetComponent<Text>().text = Config.instance.FormatAttributeValue(7, step.GetIncreaseBuffAttrValue(7));

		trnfConstel.Find("ImageAttrs/TextAttr1").GetComponent<Text>().text = Config.instance.GetAttrName(8);
		trnfConstel.Find("ImageAttrs/TextAttr1/Text1").GetComponent<Text>().text = Config.instance.FormatAttributeValue(8, step.GetBuffAttrValue(8));
		trnfConstel.Find("ImageAttrs/TextAttr1/Text2").GetComponent<Text>().text = Config.instance.FormatAttributeValue(8, step.GetIncreaseBuffAttrValue(8));

		trnfConstel.Find("ImageAttrs/TextAttr2").GetComponent<Text>().text = Config.instance.GetAttrName(9);
		trnfConstel.Find("ImageAttrs/TextAttr2/Text1").GetComponent<Text>().text = Config.instance.FormatAttributeValue(9, step.GetBuffAttrValue(9));
		trnfConstel.Find("ImageAttrs/TextAttr2/Text2").GetComponent<Text>().text = Config.instance.FormatAttributeValue(9, step.GetIncreaseBuffAttrValue(9));

		trnfConstel.Find("ImageAttrs/TextAttr3").GetComponent<Text>().text = Config.instance.GetAttrName(10);
		trnfConstel.Find("ImageAttrs/TextAttr3/Text1").GetComponent<Text>().text = Config.instance.FormatAttributeValue(10, step.GetBuffAttrValue(10));
		trnfConstel.Find("ImageAttrs/TextAttr3/Text2").GetComponent<Text>().text = Config.instance.FormatAttributeValue(10, step.GetIncreaseBuffAttrValue(10));

		trnfConstel.Find("ImageAttrs/TextAttr4").GetComponent<Text>().text = Config.instance.GetAttrName(11);
		trnfConstel.Find("ImageAttrs/TextAttr4/Text1").GetComponent<Text>().text = Config.instance.FormatAttributeValue(11, step.GetBuffAttrValue(11));
		trnfConstel.Find("ImageAttrs/TextAttr4/Text2").GetComponent<Text>().text = Config.instance.FormatAttributeValue(11, step.GetIncreaseBuffAttrValue(11));

		trnfConstel.Find("ImageAttrs/TextAttr5").GetComponent<Text>().text = Config.instance.GetAttrName(12);
		trnfConstel.Find("ImageAttrs/TextAttr5/Text1").GetComponent<Text>().text = Config.instance.FormatAttributeValue(12, step.GetBuffAttrValue(12));
		trnfConstel.Find("ImageAttrs/TextAttr5/Text2").GetComponent<Text>().text = Config.instance.FormatAttributeValue(12, step.GetIncreaseBuffAttrValue(12));

		trnfConstel.Find("ImageAttrs/TextAttr6").GetComponent<Text>().text = Config.instance.GetAttrName(5);
		trnfConstel.Find("ImageAttrs/TextAttr6/Text1").GetComponent<Text>().text = Config.instance.FormatAttributeValue(5, step.GetBuffAttrValue(5));
		trnfConstel.Find("ImageAttrs/TextAttr6/Text2").GetComponent<Text>().text = Config.instance.FormatAttributeValue(5, step.GetIncreaseBuffAttrValue(5));
	}

	/// <summary>
	/// Draws the stars of the current step's MaxCycle. A star's sprite reflects the cycle it has
	/// reached, and unreached stars show the previous cycle's sprite or stay hidden.
	/// </summary>
	private void UpdateConstellationStar()
    {
		ConstellationStep step = m_constellation.ConstellationStepList.Find((ConstellationStep a) => { return a.Step == m_nConstellationStep; });
		ConstellationCycle cycle = step.ConstellationCycleList.Find((ConstellationCycle a) => { return a.Cycle == step.MaxCycle; });

		
		Transform trnfConstel = m_trnfBg.Find("Display6/ImageCenterBackground/Constel");

		List<Sprite> listSprite = new List<Sprite>();
        // Loads the cycle 1 to 3 sprites, "ico_interene_01" to "03", indexed by Cycle - 1, so an
        // entry cycle outside 1 to 3 would index out of range.
        for (int i = 0; i < 3; i++)
        {
			listSprite.Add(Config.instance.LoadBundleAsset<Sprite>("gui_popupcharacter", "ico_interene_" + (i + 1).ToString("D2")));
		}

		for (int i = 0; i < cycle.ConstellationStepEntryList.Count; i++)
        {
			ConstellationStepEntry entry = cycle.ConstellationStepEntryList[i];
			// Star objects are numbered from zero, so entry 1 maps to "Star0".
			Transform trnfStar = trnfConstel.Find("Constel/Star" + (entry.EntryId-1));
			
			// This compares the entry's list position with MaxEntryId, so the list is expected in
			// entry order. For example, MaxCycle 2 and MaxEntryId 5 show positions 0 to 4 with
			// sprite 02 and the rest with sprite 01.
			if (i < step.MaxEntryId)
            {
				trnfStar.GetComponent<Image>().sprite = listSprite[entry.Cycle-1];
				trnfStar.gameObject.SetActive(true);
			}
            else
            {
                if(entry.Cycle > 1)
                {
					trnfStar.GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_popupcharacter", "ico_interene_" + (entry.Cycle - 1).ToString("D2"));
					trnfStar.gameObject.SetActive(true);
				}
                else
                {
					// On cycle 1 an unreached star has no earlier cycle to show, so it is hidden.
					trnfStar.gameObject.SetActive(false);
				}
				
			}
		}
	}


	/// <summary>
	/// Switches the page to the detail view of m_constellation and creates the constellation
	/// graphic and step toggles only if they are missing.
	/// </summary>
	private void UpdateConstellationInfo()
    {
		Transform trnfContent = m_trnfBg.Find("Display6/ImageCenterBackground");
		Transform trnfConstel = trnfContent.Find("Constel");

		trnfContent.Find("ImageMain").gameObject.SetActive(false);
		trnfConstel.gameObject.SetActive(true);
		
		// 별자리가 변경되었다.
		if (trnfConstel.Find("Constel") == null)
		{
			RectTransform rtfConstel = null;
			// The prefab is named "Constel" plus the two-digit id. It is renamed to "Constel" so
			// the Find checks here and in DisplayConstellation can locate it.
			GameObject constel = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_popupcharacter", "Constel" + m_constellation.ConstellationId.ToString("00")));
			rtfConstel = constel.transform.GetComponent<RectTransform>();

			rtfConstel.name = "Constel";
			rtfConstel.SetParent(trnfConstel);
			rtfConstel.localScale = new Vector3(1f, 1f, 1f);
			rtfConstel.localEulerAngles = new Vector3(0f, 0f, 0f);
			// Per-constellation offsets place each graphic; constellation 6 is also rotated. Ids
			// not listed here use (0, 50).
			switch (m_constellation.ConstellationId)
			{
				case 2:
					rtfConstel.anchoredPosition3D = new Vector3(20f, 50f, 0f);
					break;
				case 6:
					rtfConstel.anchoredPosition3D = new Vector3(29f, 15f, 0f);
					rtfConstel.localEulerAngles = new Vector3(0f, 0f, 323f);
					break;
				case 7:
					rtfConstel.anchoredPosition3D = new Vector3(30f, 50f, 0f);
					break;
				case 8:
					rtfConstel.anchoredPosition3D = new Vector3(59f, 15f, 0f);
					break;
				case 10:
					rtfConstel.anchoredPosition3D = new Vector3(53f, 20f, 0f);
					break;
				case 11:
					rtfConstel.anchoredPosition3D = new Vector3(42f, 39f, 0f);
					break;
				default:
					rtfConstel.anchoredPosition3D = new Vector3(0f, 50f, 0f);
					break;
			}
		}

		trnfConstel.Find("ImageConstel").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_popupcharacter", "btn_constell_" + m_constellation.ConstellationId.ToString("00"));
		trnfConstel.Find("ImageConstel/TextNm").GetComponent<Text>().text = m_constellation.Name;
		
		// Toggle Group	
		if(trnfConstel.Find("Steps") == null)
        {
			// On a first build, InitStepToggle creates the toggles. Setting Step1 on runs its
			// listener when the value changes, and for an activated step that listener sets
			// m_nConstellationStep and draws the stars and buffs.
			InitStepToggle(trnfConstel.Find("ImageConstel/Text Lvl").GetComponent<Text>());

			Transform trnfStep1 = trnfConstel.Find("Steps/Step1");
			trnfStep1.GetComponent<Toggle>().isOn = true;
		}
        else
        {
			// When the toggles already exist, the step label and stars are refreshed for the step
			// already stored in m_nConstellationStep.
			trnfConstel.Find("ImageConstel/Text Lvl").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_296"], m_nConstellationStep);
			UpdateConstellationStar();
		}

		// Runs on both paths, so the step labels always match the current activation state.
		UpdateConstellationToggles();
	}

	/// <summary>
	/// Instantiates the step toggle prefab under the Constel node and wires each toggle. textStep
	/// is the level label that the listeners update when the selected step changes.
	/// </summary>
	public void InitStepToggle(Text textStep)
	{
		Transform trnfContent = m_trnfBg.Find("Display6/ImageCenterBackground");
		Transform trnfConstel = trnfContent.Find("Constel");

		trnfConstel.Find("ImageConstel/TextNm").GetComponent<Text>().text = m_constellation.Name;

		RectTransform rtrToggles = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_popupcharacter", "Steps")).GetComponent<RectTransform>();
		rtrToggles.name = "Steps";
		rtrToggles.SetParent(trnfConstel);
		rtrToggles.anchoredPosition3D = new Vector3(0f, 110f, 0f);
		rtrToggles.localEulerAngles = new Vector3(0f, 0f, 0f);
		rtrToggles.localScale = new Vector3(1f, 1f, 1f);
		
		for (int i = 0; i < m_constellation.ConstellationStepList.Count; i++)
		{
			// step is declared inside the loop, so each listener's closure keeps its own step.
			ConstellationStep step = m_constellation.ConstellationStepList.Find((ConstellationStep a) => { return a.Step == (i+1); });

			Transform trnfStep = rtrToggles.Find("Step" + step.Step);
			Transform trTitleText = trnfStep.Find("Title/Text");
			Transform trStateText = trnfStep.Find("State/Text");
			Transform trTextCycle = trnfStep.Find("TextCycle");

			Toggle toggle = trnfStep.GetComponent<Toggle>();
			toggle.onValueChanged.RemoveAllListeners();
			toggle.onValueChanged.AddListener ((bool value) =>
			{
				if (value)
				{
					// Turning on a step that is not activated never selects it. An activatable
					// step first opens a purchase confirmation, and then the toggle for
					// m_nConstellationStep is turned back on so the displayed step stays the same.
					if (!step.IsActivated)
					{
						if(step.CanActivate)
                        {
							Confirm(string.Format(Config.instance.Dic["A03_TXT_434"], step.RequiredUnOwnDia), Config.instance.Dic["A03_BTN_011"], Config.instance.Dic["A03_BTN_012"], OnAcquireConstellationStepHandler, null);
						}

						rtrToggles.Find("Step" + m_nConstellationStep).GetComponent<Toggle>().isOn = true;
						return;
					}

					trTitleText.GetComponent<Text>().color = new Color32(109, 60, 30, 255);
					trTextCycle.GetComponent<Text>().color = new Color32(109, 60, 30, 255);
					trStateText.GetComponent<Text>().color = new Color32(109, 60, 30, 255);
					// m_nConstellationStep has to be set before the calls below, because
					// UpdateConstellationStar and UpdateBuffInfo look up the step by this field.
					m_nConstellationStep = step.Step;

					textStep.text = string.Format(Config.instance.Dic["A03_TXT_296"], m_nConstellationStep);
					UpdateConstellationStar();

					UpdateActivationTerms();
					UpdateBuffInfo();
				}
                else
                {
 					// A toggle switched off goes back to the lighter text color; only the selected
 					// step uses the dark brown color.
 					trTitleText.GetComponent<Text>().color = new Color32(219, 167, 113, 255);
					trTextCycle.GetComponent<Text>().color = new Color32(219, 167, 113, 255);
					trStateText.GetComponent<Text>().color = new Color32(219, 167, 113, 255);
				}
			});
		}
	}

}
