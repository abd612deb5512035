/*
 * Runs the mount breath reinforcement popup inside the Display5 panel. Opening checks the
 * character's mount tier, hides the mount-tier view, and builds the popup on first use, with one
 * toggle per breath and buttons for the additional buff list and auto reinforce. Auto reinforce is
 * a coroutine that sends an enchant request every second while m_bAutoEnchantBreath stays true.
 * The enchant and evolve senders, the back button and the cancel button can all clear that flag.
 * The popup transform, the auto flag and m_nSelectedBreathId are shared by every method here.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class PopupCharacterControl : MonoBehaviour
{
	/// <summary>
	/// Turns the mount-tier elements and the mount camera on or off. All three sub-popups are
	/// hidden whatever bOpen is, so a caller that wants to show one must activate it after this
	/// call.
	/// </summary>
	private void SwitchDisplay5MountTier(bool bOpen)
	{
		m_trnfBg.Find("Display5/ImageCenterBackground").gameObject.SetActive(bOpen);
		m_trnfBg.Find("Display5/ImageEnchant").gameObject.SetActive(bOpen);
		m_trnfBg.Find("Display5/ImageCondition").gameObject.SetActive(bOpen);

		ActivationMountCamera(bOpen);

		if (m_trPopupReinforcementBreath != null)
			m_trPopupReinforcementBreath.gameObject.SetActive(false);
		if (m_trPopupSpellOfTheWitch != null)
			m_trPopupSpellOfTheWitch.gameObject.SetActive(false);
		if (m_trPopupBlessingOfTheWind != null)
			m_trPopupBlessingOfTheWind.gameObject.SetActive(false);
	}

	// 강화 팝업 만들기
	private Transform CreatePopupReinforcementFlight(int nIndex)
	{
		// An index of 0 loads the breath background; any other value loads the flight assist
		// background.
		GameObject goPopup;
		if (nIndex == 0)
			goPopup = Config.instance.LoadBundleAsset<GameObject>("gui_popupcharacter", "BackgroundReinforcementBreath");
		else
			goPopup = Config.instance.LoadBundleAsset<GameObject>("gui_popupcharacter", "BackgroundFlightAssist");
		
		Transform trPopup = GameObject.Instantiate(goPopup).transform;
		// SetParent keeps the world transform by default, so the anchored position and scale are
		// reset on the next lines.
		trPopup.SetParent(m_trnfBg.Find("Display5"));
        RectTransform rtPopup = trPopup.GetComponent<RectTransform>();
		rtPopup.anchoredPosition3D = Vector3.zero;
		rtPopup.localScale = Vector3.one;

		return trPopup;
	}

	// 강화 팝업(비룡)
	private void OpenPopupReinforcementBreath()
	{
		// Finds the lowest RequiredMountTier over all breaths. For example, tiers 3 and 5 give 3,
		// and a character at mount tier 2 gets the toast. An empty list leaves int.MaxValue, which
		// always shows the toast.
		int nUnlockMountTier = int.MaxValue;
		for (int i = 0; i < Config.instance.MountBreathList.Count; i++)
		{
			if (nUnlockMountTier > Config.instance.MountBreathList[i].RequiredMountTier)
				nUnlockMountTier = Config.instance.MountBreathList[i].RequiredMountTier;
		}

		if (nUnlockMountTier > Config.instance.SelectedPlayCharacter.MountTierId)
		{
			DisplayToast(Config.instance.Dic["A30_TXT_012"], ToastType.Normal, ToastPosition.Center);
			return;
		}

		// Clearing the flag ends any running auto loop at its next check.
		m_bAutoEnchantBreath = false;

		// This also hides the reinforcement popup, which is why the else branch reactivates it.
		SwitchDisplay5MountTier(false);

		if (m_trPopupReinforcementBreath == null)
			CreatePopupReinforcementBreath();
		else
			m_trPopupReinforcementBreath.gameObject.SetActive(true);
		// The value 1 is the BreathId that the creation loop looks up for its first toggle.
		SetTogglePopupReinforcementBreath(1);
	}

	private void CreatePopupReinforcementBreath()
	{
		m_trPopupReinforcementBreath = CreatePopupReinforcementFlight(0);

		Button btnBack = m_trPopupReinforcementBreath.Find("BackgroundList/ButtonBack").GetComponent<Button>();
        btnBack.onClick.RemoveAllListeners();
		// Going back restores the mount-tier view and stops auto reinforcement.
		btnBack.onClick.AddListener(() =>
		{
			SwitchDisplay5MountTier(true);
			m_bAutoEnchantBreath = false;
		});

		GameObject goToggle = Config.instance.LoadBundleAsset<GameObject>("gui_popupcharacter", "ToggleBreath");
		// The group is set on the loaded prefab before cloning, so every instantiated toggle joins
		// the same ToggleGroup.
		goToggle.GetComponent<Toggle>().group = m_trPopupReinforcementBreath.Find("BackgroundList/Viewport/Content").GetComponent<ToggleGroup>();
		for (int i = 0; i < Config.instance.MountBreathList.Count; i++)
		{
            Transform trToggle = Instantiate(goToggle).transform;

			int index = i;
			// Toggles are ordered by BreathId rather than by list order, so ids must run from 1 to
			// Count. A missing id leaves mountBreath null here.
			MountBreath mountBreath = Config.instance.MountBreathList.Find(id => id.BreathId == index + 1);
			trToggle.name = "ToggleBreath:" + mountBreath.BreathId;
            trToggle.SetParent(m_trPopupReinforcementBreath.Find("BackgroundList/Viewport/Content"));
            RectTransform rect = trToggle.GetComponent<RectTransform>();
            rect.anchoredPosition3D = Vector3.zero;
            rect.localScale = Vector3.one;
            
			// BreathId 3, for example, loads the sprite "ico_breath_03_1".
			trToggle.Find("ImageIcon").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_popupcharacter", string.Format("ico_breath_{0}_{1}", mountBreath.BreathId.ToString("00"), 1));
			trToggle.Find("Label").GetComponent<Text>().text = mountBreath.Name;

			Toggle toggle = trToggle.GetComponent<Toggle>();
			toggle.onValueChanged.RemoveAllListeners();
			// The per-iteration toggle is captured, so the handler gets the toggle that changed
			// rather than the bool.
			toggle.onValueChanged.AddListener((bool isOn) => OnValueChangedToggleBreath(toggle));
		}

		m_trPopupReinforcementBreath.Find("BackgroundBreath/ButtonAdditionalBuff/Text").GetComponent<Text>().text = Config.instance.Dic["A13_TXT_055"];
		Button btnAdditionalBuff = m_trPopupReinforcementBreath.Find("BackgroundBreath/ButtonAdditionalBuff").GetComponent<Button>();
        btnAdditionalBuff.onClick.RemoveAllListeners();
		btnAdditionalBuff.onClick.AddListener(() =>
		{
			SwitchPopupJMountBreathBuff(true);
			PlayButtonSound();
		});

		Transform trPopupAdditionalBuff = m_trPopupReinforcementBreath.Find("BackgroundAdditionalBuff");
		Button btnClose = trPopupAdditionalBuff.Find("ButtonClose").GetComponent<Button>();
        btnClose.onClick.RemoveAllListeners();
		btnClose.onClick.AddListener(() =>
		{
			SwitchPopupJMountBreathBuff(false);
			PlayButtonSound();
		});
		trPopupAdditionalBuff.Find("ListTitle/TextTitle").GetComponent<Text>().text = Config.instance.Dic["A13_TXT_055"];
		trPopupAdditionalBuff.Find("ListOption/TextTitleCurrent").GetComponent<Text>().text = Config.instance.Dic["A13_TXT_056"];

		m_trPopupReinforcementBreath.Find("BackgroundMaterial/PanelMaterial/ImageTitle/TextTitle").GetComponent<Text>().text = Config.instance.Dic["A30_TXT_008"];
		m_trPopupReinforcementBreath.Find("BackgroundMaterial/PanelMaterial/ButtonAutoReinforce/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_094"];
		m_trPopupReinforcementBreath.Find("BackgroundMaterial/PanelMaterial/ButtonCancelAutoReinforce/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_095"];
		Button btnAutoReinforce = m_trPopupReinforcementBreath.Find("BackgroundMaterial/PanelMaterial/ButtonAutoReinforce").GetComponent<Button>();
        btnAutoReinforce.onClick.RemoveAllListeners();
		btnAutoReinforce.onClick.AddListener(OnClickButtonAutoReinforce);
		btnAutoReinforce = m_trPopupReinforcementBreath.Find("BackgroundMaterial/PanelMaterial/ButtonCancelAutoReinforce").GetComponent<Button>();
        btnAutoReinforce.onClick.RemoveAllListeners();
		btnAutoReinforce.onClick.AddListener(OnClickButtonCancelAutoReinforce);
	}

	/// <summary>
	/// The coroutine starts only if the dialog is confirmed. It is started by name, so it can be
	/// stopped by that name as well.
	/// </summary>
	private void OnClickButtonAutoReinforce()
	{
		PlayButtonSound();

		Confirm(Config.instance.Dic["A30_TXT_011"], Config.instance.Dic["A03_BTN_011"], Config.instance.Dic["A03_BTN_012"], () =>
		{
			SetAutoButtonMountBreath(true);
			StartCoroutine("AutoReinforceMountBreath");
		}, null);
	}

	private void SetAutoButtonMountBreath(bool bIsAuto)
	{
		// Each button is looked up and null-checked on its own. Auto mode hides the auto button,
		// shows the cancel button and disables manual reinforce.
		if (m_trPopupReinforcementBreath.Find("BackgroundMaterial/PanelMaterial/ButtonAutoReinforce") != null)
			m_trPopupReinforcementBreath.Find("BackgroundMaterial/PanelMaterial/ButtonAutoReinforce").gameObject.SetActive(!bIsAuto);
		if (m_trPopupReinforcementBreath.Find("BackgroundMaterial/PanelMaterial/ButtonCancelAutoReinforce") != null)
			m_trPopupReinforcementBreath.Find("BackgroundMaterial/PanelMaterial/ButtonCancelAutoReinforce").gameObject.SetActive(bIsAuto);
		if (m_trPopupReinforcementBreath.Find("BackgroundMaterial/PanelMaterial/ButtonReinforce")!= null)
			m_trPopupReinforcementBreath.Find("BackgroundMaterial/PanelMaterial/ButtonReinforce").GetComponent<Button>().interactable = !bIsAuto;

	}

	/// <summary>
	/// The breath is looked up once, and its IsLastTier and IsLastLevel are re-read after each
	/// one-second wait. If no breath matches, the loop never runs but the flag stays true.
	/// </summary>
	private IEnumerator AutoReinforceMountBreath()
	{
		m_bAutoEnchantBreath = true;
		MountBreath mountBreath = Config.instance.MountBreathList.Find(id => id.BreathId == m_nSelectedBreathId);

		// One WaitForSeconds instance is reused for every pass.
		WaitForSeconds delay = new WaitForSeconds(1.0f);
		if (mountBreath != null)
		{
			while (m_bAutoEnchantBreath)
			{
				SendMountBreathEnchant();
				yield return delay;
				if (mountBreath.IsLastTier == true || mountBreath.IsLastLevel == true)
				{
					SetAutoButtonMountBreath(false);
					m_bAutoEnchantBreath = false;
					break;
				}
			}
		}
	}


	/// <summary>
	/// Closes the buff list first. It then returns early while an enchant command is still in
	/// ListSendedCommands, so the one-second loop cannot stack requests.
	/// </summary>
	void SendMountBreathEnchant()
	{
		SwitchPopupJMountBreathBuff(false);

		if (Config.instance.ListSendedCommands.Contains((short)ClientCommon.ClientCommandName.MountBreathEnchant))
			return;

		MountBreath breath = Config.instance.MountBreathList.Find(id => id.BreathId == m_nSelectedBreathId);
		if (breath != null)
		{
			// At the last level nothing is sent, and auto mode ends.
			if (breath.IsLastLevel == true)
			{
				SetAutoButtonMountBreath(false);
				m_bAutoEnchantBreath = false;
				return;
			}

			MountBreathTier nextTier;
			// The current tier's costs apply only when both tier and level are above zero. A
			// breath still at tier 0 or level 0 uses the next tier's costs.
			if (breath.CurrentTier > 0 && breath.CurrentLevel > 0)
				nextTier = breath.GetCurrentMountBreathTier();
			else
				nextTier = breath.GetNextMountBreathTier();

			if (nextTier != null)
			{
				// 아이템 갯수가 필요한 갯수를 만족하지 못했을때
				if (nextTier.EnchantItemCount > Config.instance.SelectedPlayCharacter.GetInventoryItemCount(nextTier.EnchantItemId))
				{
					SetAutoButtonMountBreath(false);
					m_bAutoEnchantBreath = false;

					m_gameUI.OpenGetWayPopup(ShortageItem.Crystal, m_trnfBg.parent);
					return;
				}

				SendMountBreathEnchantEvent(m_nSelectedBreathId);
			}
		}
	}

	/// <summary>
	/// Mirrors the enchant sender, but uses the current tier's evolution item and the
	/// ShiningCrystal shortage. At the last tier it returns without touching auto mode.
	/// </summary>
	void SendMountBreathEvolve()
	{
		SwitchPopupJMountBreathBuff(false);

		if (Config.instance.ListSendedCommands.Contains((short)ClientCommon.ClientCommandName.MountBreathEvolve))
			return;

		MountBreath breath = Config.instance.MountBreathList.Find(id => id.BreathId == m_nSelectedBreathId);
		if (breath != null)
		{
			if (breath.IsLastTier == true)
				return;
			
			MountBreathTier currTier = breath.GetCurrentMountBreathTier();
			if (currTier != null)
			{
				// 아이템 갯수가 필요한 갯수를 만족하지 못했을때
				if (currTier.EvolutionItemCount > Config.instance.SelectedPlayCharacter.GetInventoryItemCount(currTier.EvolutionItemId))
				{
					SetAutoButtonMountBreath(false);
					m_bAutoEnchantBreath = false;

					m_gameUI.OpenGetWayPopup(ShortageItem.ShiningCrystal, m_trnfBg.parent);
					return;
				}

				SendMountBreathEvolveEvent(m_nSelectedBreathId);
			}
		}
	}

	private void OnClickButtonCancelAutoReinforce()
	{
		PlayButtonSound();

		// The coroutine notices this after its current wait and exits without sending again.
		m_bAutoEnchantBreath = false;
		SetAutoButtonMountBreath(false);
	}

	/// <summary>
	/// Shows or hides the additional buff list. When opening, it hides every row, then reactivates
	/// rows and moves each to the end in turn. This rebuilds the order: current title, current
	/// buffs, line, next title, next buffs.
	/// </summary>
	private void SwitchPopupJMountBreathBuff(bool bOpen)
	{
		m_trPopupReinforcementBreath.Find("BackgroundAdditionalBuff").gameObject.SetActive(bOpen);
		if (bOpen)
		{
			MountBreathEnchantSet mountBreathEnchantSet = Config.instance.SelectedPlayCharacter.GetCurrentMountBreathEnchantSet();
			Transform trList = m_trPopupReinforcementBreath.Find("BackgroundAdditionalBuff/ListOption");
			for (int i = 0; i < trList.childCount; i++)
				trList.GetChild(i).gameObject.SetActive(false);
			trList.Find("TextTitleCurrent").gameObject.SetActive(true);
			trList.Find("TextTitleCurrent").SetAsLastSibling();
			if (mountBreathEnchantSet != null)
			{
				for (int i = 0; i < mountBreathEnchantSet.MountBreathEnchantSetBuffList.Count; i++)
				{
					MountBreathEnchantSetBuff buff = mountBreathEnchantSet.MountBreathEnchantSetBuffList[i];
					// Rows are reused by name and created from the prefab only when missing. Rows
					// beyond the current buff count stay hidden.
					Transform trOption = trList.Find("TextCurrentAdditionalOption" + i);
					if (trOption == null)
					{
						trOption = GameObject.Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_popupcharacter", "TextAdditionalOption")).transform;
						trOption.SetParent(trList);
						trOption.name = "TextCurrentAdditionalOption" + i;
						RectTransform rtOption = trOption.GetComponent<RectTransform>();
						rtOption.anchoredPosition3D = Vector3.zero;
						rtOption.localScale = Vector3.one;
					}
					else
					{
						trOption.gameObject.SetActive(true);
					}

					// Each row shows the attribute name from AttrList and the value formatted for
					// that attribute.
					trOption.GetComponent<Text>().text = string.Format(Config.instance.Dic["A13_TXT_058"], Config.instance.AttrList.Find(id => id.AttrId == buff.AttrId).Name, Config.instance.FormatAttributeValue(buff.AttrId, buff.Value));
					trOption.SetAsLastSibling();
				}
			}
			trList.Find("ImageLine").gameObject.SetActive(true);
			trList.Find("ImageLine").SetAsLastSibling();
			trList.Find("TextTitleNext").gameObject.SetActive(true);
			trList.Find("TextTitleNext").SetAsLastSibling();
			MountBreathEnchantSet nextMountBreathEnchantSet = GetNextMountBreathEnchantSet();
			if (nextMountBreathEnchantSet != null)
			{
				// The next-set title is filled with that set's BreathCount and Tier.
				trList.Find("TextTitleNext").GetComponent<Text>().text = string.Format(Config.instance.Dic["A30_TXT_010"], nextMountBreathEnchantSet.BreathCount, nextMountBreathEnchantSet.Tier);
				for (int i = 0; i < nextMountBreathEnchantSet.MountBreathEnchantSetBuffList.Count; i++)
				{
					MountBreathEnchantSetBuff buff = nextMountBreathEnchantSet.MountBreathEnchantSetBuffList[i];
					Transform trOption = trList.Find("TextNextAdditionalOption" + i);
					if (trOption == null)
					{
						trOption = GameObject.Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_popupcharacter", "TextAdditionalOption")).transform;
						trOption.SetParent(trList);
						trOption.name = "TextNextAdditionalOption" + i;
						RectTransform rtOption = trOption.GetComponent<RectTransform>();
						rtOption.anchoredPosition3D = Vector3.zero;
						rtOption.localScale = Vector3.one;
					}
					else
					{
						trOption.gameObject.SetActive(true);
					}

					trOption.GetComponent<Text>().text = string.Format(Config.instance.Dic["A13_TXT_058"], Config.instance.AttrList.Find(id => id.AttrId == buff.AttrId).Name, Config.instance.FormatAttributeValue(buff.AttrId, buff.Value));
					trOption.SetAsLastSibling();
				}
			}
			else
			{
				// With no further set, the next title is blanked and no next rows are shown.
				trList.Find("TextTitleNext").GetComponent<Text>().text = string.Empty;
			}
		}
	}

	/// <summary>
	/// Returns the enchant set whose id is one above the character's current set, so id 4 gives set
	/// 5. With no current set it returns set 1. Past the last id it returns null.
	/// </summary>
	private MountBreathEnchantSet GetNextMountBreathEnchantSet()
	{
		MountBreathEnchantSet currentMountBreathEnchantSet = Config.instance.SelectedPlayCharacter.GetCurrentMountBreathEnchantSet();

		if (currentMountBreathEnchantSet != null)
		{
			return Config.instance.MountBreathEnchantSetList.Find(id => id.MountBreathEnchantSetId == currentMountBreathEnchantSet.MountBreathEnchantSetId + 1);
		}
		else
		{
			return Config.instance.MountBreathEnchantSetList.Find(id => id.MountBreathEnchantSetId == 1);
		}
	}
}
