/*
 * Fills and refreshes parts of the character popup: the skill detail panel, notice marks on the
 * skill, flight and refinery tabs, buff info, the resource list, gear tier labels and mount
 * enchant requests, plus the callback delegate types the popup raises. Most methods read
 * Config.instance.SelectedPlayCharacter or the SelectedAccountHeroSkill property and write into UI
 * objects found by hierarchy path under m_trnfBg, so renaming a child in the prefab breaks the
 * matching Find. After a skill level-up, UpdateLevelUpSkill plays the effect, redraws the list,
 * recomputes the alarms through UpdateSkillAlarm (which calls TurnSkillTab and UpdateTurnSkills)
 * and then shows a toast. Buff and gear info go through m_popCharcPopupCtrl, which
 * InstantiatePopCharcPopupCtrl prepares before use.
 */
using System;
using System.Linq;
using System.Text;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public partial class PopupCharacterControl : MonoBehaviour
{
	/// <summary>
	/// Signatures for the actions this popup hands off instead of running itself: server requests,
	/// toasts, sounds and confirm dialogs.
	/// </summary>
	public delegate void AcquireConstellationDelegate(Constellation constellation, int nCycle);
	public delegate void AcquireConstellationStepDelegate(Constellation constellation);
	public delegate void AcquireOrbDelegate();
	public delegate void AcquireTraditionDelegate();
	public delegate void ArrangeInventoryDelegate(int nDv);
	public delegate void ChangeAutoDistributeDelegate(bool bAuto);
	public delegate void ChangeStatsDelegate(int nStr, int nAgl, int nStm, int nIntl);
	public delegate void ConfirmDelegate(string message, string buttonText1, string buttonText2, UnityAction unityAction1, UnityAction unityAction2);
	public delegate void CostumeEnchantDelegate(int nCostumeId);
	public delegate void CostumeEquipDelegate(int nCostumeId);
	public delegate void CostumeUnequipDelegate();
	public delegate void CostumeVisibilityChangeDelegate(bool bVisible);
	public delegate void DisassembleCostumeDelegate(int nCostumeId);
	public delegate void DisassembleCostumeTicketDelegate(int nSlotNo, int nCnt);
	/// <summary>
	/// bCheck has a default of false, so an invoke through this delegate may pass only the gear id.
	/// </summary>
	public delegate void DisassembleGearDelegate(string sAccountHeroGearId, bool bCheck = false);
	public delegate void DisplayMessageDelegate(string sMsg);
	public delegate void DisplaytoastDelegate(string sMsg, ToastType type, ToastPosition positiong);
	public delegate void EnchantMountDelegate(MountTier mount);
	public delegate void EvolveMountDelegate(MountTier mount);
	public delegate void ExtendSlotsDelegate(int nDv, int nSlotNo);
	public delegate void GoRefineryDelegate(int nDv, string sAccountHeroGearId);
	public delegate void GoResourceDelegate(int nId);
	public delegate void GoUltimateRefineryDelegate(int nDv, string sAccountHeroGearId);
	public delegate void IdentifyGearDelegate(int nSlot);
	public delegate void InitiateStatsDelegate();
	public delegate void LevelUpSkillDelegate(AccountHeroSkill accountHeroSkill);
	public delegate void OpenCostumeCollectionDelegate();
	public delegate void PlaySoundDelegate(string sSnd);
	public delegate void PutOnGearDelegate(int nSlotId, string sAccountHeroGearId);
	public delegate void SellHeroItemDelegate(int nSlotNo, int nCnt);
	public delegate void SendMountAdditionalEnchantDelegate(int nEnchantId, int nRequiredGold);
	public delegate void SendMountBreathEnchantDelegate(int nBreathId);
	public delegate void SendMountBreathEvolveDelegate(int nBreathId);
	public delegate void SplitHeroItemDelegate(int nSlotNo, int nCnt);
	public delegate void TakeOffGearDelegate(int nSlotId);
	public delegate void UpdateMenuActivationByLevelDelegate();
	public delegate void UseHeroItemDelegate(int nSlotNo, int nCnt);

	/// <summary>
	/// Writes the selected skill's current and next description, its level requirement, its gold
	/// and magic powder costs, and its mastery slider. It also enables or disables the level-up
	/// button.
	/// </summary>
	private void DisplaySkillInfo()
	{
		Transform trImgBg1 = m_trnfBg.Find("Display3/ImageInfo1/Scroll View/Viewport/Content");
		trImgBg1.Find("TextCurr").GetComponent<Text>().text = SelectedAccountHeroSkill.Description;

		Transform trImgBg2 = m_trnfBg.Find("Display3/ImageInfo2");
		// A RequiredHeroLevel of 0 takes the capped path: fixed next-level text, the game's
		// MaxHeroLevel in the level line, zero costs and a disabled level-up button.
		if( 0 == SelectedAccountHeroSkill.RequiredHeroLevel )
		{
			trImgBg1.Find("TextNext").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_236"];

			trImgBg2.Find("TextReqLvl/Text").GetComponent<Text>().text = String.Format( Config.instance.Dic["A03_TXT_201"], Config.instance.GameConfig.MaxHeroLevel );
			trImgBg2.Find("TextReqRes/ImageGold/Text").GetComponent<Text>().text = "0";
			trImgBg2.Find("TextReqRes/ImageMagic/Text").GetComponent<Text>().text = "0";

			m_trnfBg.Find("Display3/ButtonSkillLevelUp").GetComponent<Button>().interactable = false;
		}
		else
		{
			// Splits NextDescription on '=' and joins it again, swapping the colour code only in
			// the text after the last '='. For "a=b=<color#526609>" only "<color#526609>" is
			// recoloured. A string with no '=' is one segment, so the whole string gets the swap.
			string[] arrStr = SelectedAccountHeroSkill.NextDescription.Split('=');
			StringBuilder sb = new StringBuilder();
			sb.Length = 0;
			for(int i=0; i<arrStr.Length; i++)
			{
				if(i < (arrStr.Length -1))
				{
					sb.Append(arrStr[i]);
					sb.Append("=");
				}
				else
				{
					sb.Append(arrStr[i].Replace("#526609", "#80f12e"));
				}
			}

			trImgBg1.Find("TextNext").GetComponent<Text>().text = sb.ToString();

			trImgBg2.Find("TextReqLvl/Text").GetComponent<Text>().text = String.Format( Config.instance.Dic["A03_TXT_201"], SelectedAccountHeroSkill.RequiredHeroLevel );
			trImgBg2.Find("TextReqRes/ImageGold/Text").GetComponent<Text>().text = SelectedAccountHeroSkill.RequiredGold.ToString("#,##0");
			trImgBg2.Find("TextReqRes/ImageMagic/Text").GetComponent<Text>().text = SelectedAccountHeroSkill.RequiredMagicPowder.ToString("#,##0");

			m_trnfBg.Find("Display3/ButtonSkillLevelUp").GetComponent<Button>().interactable = true;
		}

		// fValue stays 0 when RequiredSkillDegree is 0. This avoids a division by zero and sends
		// the cost display below into the colouring branch.
		float fValue = 0;
		if( 0 == SelectedAccountHeroSkill.RequiredSkillDegree )
		{
			trImgBg2.Find("ImageMastery/TextMastery/Slider").GetComponent<Slider>().value = 0;
		}
		else
		{
			// The 1.0f factor makes the division floating-point. SkillDegree 30 of
			// RequiredSkillDegree 40 gives a slider value of 0.75.
			fValue = SelectedAccountHeroSkill.SkillDegree * 1.0f / SelectedAccountHeroSkill.RequiredSkillDegree;
			trImgBg2.Find("ImageMastery/TextMastery/Slider").GetComponent<Slider>().value = fValue;
		}

		// Once mastery reaches the requirement, both costs read 0, overwriting what the branches
		// above wrote.
		if(fValue >= 1)
		{
			trImgBg2.Find("TextReqRes/ImageGold/Text").GetComponent<Text>().text = "0";
			trImgBg2.Find("TextReqRes/ImageMagic/Text").GetComponent<Text>().text = "0";
		}
		else
		{
			// Otherwise each cost is written again, wrapped in a red rich-text colour tag when the
			// character holds less than the cost.
			string sReqResTxtFormat = "<color={0}>{1}</color>";
			string sHaveNotColor = "#FF0000";
			if(Config.instance.SelectedPlayCharacter.TotalGold >= SelectedAccountHeroSkill.RequiredGold)
			{
				trImgBg2.Find("TextReqRes/ImageGold/Text").GetComponent<Text>().text = SelectedAccountHeroSkill.RequiredGold.ToString("#,##0");
			}
			else
			{
				trImgBg2.Find("TextReqRes/ImageGold/Text").GetComponent<Text>().text = string.Format(sReqResTxtFormat, sHaveNotColor, SelectedAccountHeroSkill.RequiredGold.ToString("#,##0"));
			}

			if(Config.instance.SelectedPlayCharacter.MagicPowder >= SelectedAccountHeroSkill.RequiredMagicPowder)
			{
				trImgBg2.Find("TextReqRes/ImageMagic/Text").GetComponent<Text>().text = SelectedAccountHeroSkill.RequiredMagicPowder.ToString("#,##0");
			}
			else
			{
				trImgBg2.Find("TextReqRes/ImageMagic/Text").GetComponent<Text>().text = string.Format(sReqResTxtFormat, sHaveNotColor, SelectedAccountHeroSkill.RequiredMagicPowder.ToString("#,##0"));
			}
		}
	}

	/// <summary>
	/// Level-up button handler. It passes the currently selected skill to the LevelUpSkill
	/// callback.
	/// </summary>
	public void OnLevelUpSkill()
	{
		LevelUpSkill(SelectedAccountHeroSkill);
	}


	/// <summary>
	/// Shows the level-up effect on the list entry at m_nSelIdx, and does nothing if that entry's
	/// background can't be found.
	/// </summary>
	private void ShowEffectLevelUpSkill()
	{
		Transform trScrContent = m_trnfBg.Find("Display3/ImageCenterBackground/ScrollView/Viewport/Content");
		Transform trTogBg = trScrContent.Find("ToggleSkillItem" + m_nSelIdx + "/ImageBackground");
		if( null == trTogBg )
			return;

		GameObject goEffect = Config.instance.LoadBundleAsset<GameObject>("gui_popupcharacter", "fx_skillup");
		// SetParent keeps world position by default, so the anchored position is reset to zero
		// afterwards to centre the effect on the entry.
		Transform trEffect = (Instantiate(goEffect) as GameObject).transform;
		trEffect.SetParent(trTogBg);
		RectTransform rectEffect = trEffect.GetComponent<RectTransform>();
		rectEffect.anchoredPosition3D = new Vector3(0, 0, 0);

		// The coroutine is started by name with the effect transform as its argument.
		// DestroyEffect is expected to remove the instance later.
		StartCoroutine("DestroyEffect", trEffect);
	}

	/// <summary>
	/// Refresh after a successful level-up: effect, list, alarms, then a toast with the gain.
	/// </summary>
	public void UpdateLevelUpSkill()
	{
		ShowEffectLevelUpSkill();
		DisplaySkillList(false);
		UpdateSkillAlarm();

		// Description and NextDescription must return numeric strings, since float.Parse throws
		// FormatException on anything else. For values 12.5 and 15 the toast shows "2.5" from the
		// "0.##" format.
		skillValue      = Description( SelectedAccountHeroSkill );
		nextSkillValue  = NextDescription( SelectedAccountHeroSkill );
		string skill = (float.Parse(nextSkillValue) - float.Parse(skillValue)).ToString("0.##");

		// Skill ids 5, 10 and 15 use a toast that names both a character and a skill, with each id
		// paired to its own two dictionary texts.
		if(SelectedAccountHeroSkill.HeroSkillId == 5 || SelectedAccountHeroSkill.HeroSkillId == 10 || SelectedAccountHeroSkill.HeroSkillId == 15)
		{
			switch(SelectedAccountHeroSkill.HeroSkillId)
			{
			case 5:
				charName = Config.instance.Dic["A03_TXT_421"];
				skillName = Config.instance.Dic["A03_TXT_416"];
				break;

			case 10:
				charName = Config.instance.Dic["A03_TXT_422"];
				skillName = Config.instance.Dic["A03_TXT_417"];
				break;

			case 15:
				charName = Config.instance.Dic["A03_TXT_423"];
				skillName = Config.instance.Dic["A03_TXT_418"];
				break;
			}

			DisplayToast(string.Format(Config.instance.Dic["A02_TXT_153"], charName, skillName, skill), ToastType.Skill, ToastPosition.BattlePower);
		}
		else if(SelectedAccountHeroSkill.HeroSkillId == 102 || SelectedAccountHeroSkill.HeroSkillId == 202 || SelectedAccountHeroSkill.HeroSkillId == 302)
		{
			switch(SelectedAccountHeroSkill.HeroSkillId)
			{
			case 102:
				skillName = Config.instance.Dic["A03_TXT_418"];
				break;

			case 202:
				skillName = Config.instance.Dic["A03_TXT_417"];
				break;

			case 302:
				skillName = Config.instance.Dic["A03_TXT_441"];
				break;
			}
			DisplayToast(string.Format("{0}: {1} {2}%", Config.instance.Dic[SelectedAccountHeroSkill.HeroSkill.NameKey], skillName, skill), ToastType.Skill, ToastPosition.BattlePower);
		}
		else
		{
			DisplayToast(
				string.Format(Config.instance.Dic["A02_TXT_152"]
				              , SelectedAccountHeroSkill.HeroSkill.Name
				              , skill), ToastType.Skill, ToastPosition.BattlePower);
		}
	}

	/// <summary>
	/// Decides whether the skill tab mark shows and then refreshes each list item's mark. The first
	/// opened skill that can level stops the scan. With no skills, the mark is hidden.
	/// </summary>
	public void UpdateSkillAlarm()
	{
		bool bVisibleSkillAlarm = false;
		for (int i = 0; i < Config.instance.SelectedPlayCharacter.AccountHeroSkillList.Count; i++)
		{
			AccountHeroSkill accountHeroSkill = Config.instance.SelectedPlayCharacter.AccountHeroSkillList[i];
			if (accountHeroSkill.IsOpened)
			{
				// A skill counts as able to level when it is below CurrentMaxHeroSkillLevel and
				// either its mastery has reached RequiredSkillDegree or the character can pay both
				// RequiredGold and RequiredMagicPowder.
				if (accountHeroSkill.SkillDegree >= accountHeroSkill.RequiredSkillDegree)
				{
					if (accountHeroSkill.Level < accountHeroSkill.CurrentMaxHeroSkillLevel)
					{
						bVisibleSkillAlarm = true;
						break;
					}
				}
				else
				{
					if (accountHeroSkill.RequiredGold <= Config.instance.SelectedPlayCharacter.TotalGold && accountHeroSkill.RequiredMagicPowder <= Config.instance.SelectedPlayCharacter.MagicPowder && accountHeroSkill.Level < accountHeroSkill.CurrentMaxHeroSkillLevel)
					{
						bVisibleSkillAlarm = true;
						break;
					}
				}
			}
		}

		TurnSkillTab(bVisibleSkillAlarm);

		UpdateTurnSkills();
	}

	/// <summary>
	/// Sets the flight tab mark. The mark is cleared first, so every early exit leaves it hidden.
	/// </summary>
	public void UpdateFlightToggle()
	{
		GameObject goAlarm = m_trnfBg.Find("Toggles/Toggle5/ContentsNoticeMark").gameObject;
		goAlarm.SetActive(false);

		MountTier currMountTier = Config.instance.SelectedPlayCharacter.MountTier;
		if (currMountTier == null)
		{
			return;
		}

		// currTier and nextTier come from the global tier list by MountTierId and MountTierId + 1.
		// The level entries come from the character's own MountTier by MountLevel and MountLevel +
		// 1.
		MountTier    currTier       = Config.instance.MountTierList.Find(tier => tier.Tier == Config.instance.SelectedPlayCharacter.MountTierId);
		MountTier    nextTier       = Config.instance.MountTierList.Find(tier => tier.Tier == Config.instance.SelectedPlayCharacter.MountTierId + 1);
		MountTierLevel currMountTierLevel = currMountTier.MountTierLevelList.Find(level => level.Level == Config.instance.SelectedPlayCharacter.MountLevel);
		MountTierLevel nextMountTierLevel = currMountTier.MountTierLevelList.Find(level => level.Level == (Config.instance.SelectedPlayCharacter.MountLevel + 1));

		// If a next level exists, enchant materials decide the mark. Only at the last level does a
		// next tier bring in the evolution materials. For example, at level 10 with no level 11
		// defined, the evolution count is checked.
		if (currTier != null && currMountTierLevel != null)
		{
			if (nextMountTierLevel != null)
			{
				if (Config.instance.SelectedPlayCharacter.GetInventoryItemCount(currMountTier.EnchantMaterialItemId) >= currMountTier.EnchantMaterialItemCount)
				{
					goAlarm.SetActive(true);
				}
			}
			else if (nextTier != null) // check evolution
			{
				if (Config.instance.SelectedPlayCharacter.GetInventoryItemCount(currMountTier.EvolutionMaterialItemId) >= currMountTier.EvolutionMaterialItemCount)
				{
					goAlarm.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// Same test as UpdateSkillAlarm, but it also requires RequiredHeroLevel to be at most the
	/// character's TotalLevel. It updates only the tab mark, not the per-item marks.
	/// </summary>
	public void UpdateSkillTab()
	{
		bool bVisibleSkillAlarm = false;
		for (int i = 0; i < Config.instance.SelectedPlayCharacter.AccountHeroSkillList.Count; i++)
		{
			AccountHeroSkill accountHeroSkill = Config.instance.SelectedPlayCharacter.AccountHeroSkillList[i];
			if (accountHeroSkill.IsOpened && accountHeroSkill.RequiredHeroLevel <= Config.instance.SelectedPlayCharacter.TotalLevel)
			{
				if (accountHeroSkill.SkillDegree >= accountHeroSkill.RequiredSkillDegree)
				{
					if (accountHeroSkill.Level < accountHeroSkill.CurrentMaxHeroSkillLevel)
					{
						bVisibleSkillAlarm = true;
						break;
					}
				}
				else
				{
					if (accountHeroSkill.RequiredGold <= Config.instance.SelectedPlayCharacter.TotalGold && accountHeroSkill.RequiredMagicPowder <= Config.instance.SelectedPlayCharacter.MagicPowder && accountHeroSkill.Level < accountHeroSkill.CurrentMaxHeroSkillLevel)
					{
						bVisibleSkillAlarm = true;
						break;
					}
				}
			}
		}	

		TurnSkillTab(bVisibleSkillAlarm);
	}

	/// <summary>
	/// Calls SetActive only when the state differs, so repeated refreshes with the same value
	/// change nothing.
	/// </summary>
	public void TurnSkillTab(bool bVisible)
	{
		GameObject goAlarm = m_trnfBg.Find("Toggles/Toggle3/ContentsNoticeMark").gameObject;
		if (goAlarm.activeSelf != bVisible)
		{
			goAlarm.SetActive(bVisible);
		}
	}

	/// <summary>
	/// Expects a child named "ToggleSkillItem" plus the list index for every skill, in list order.
	/// A missing child makes Find return null and the SetActive call fail.
	/// </summary>
	public void UpdateTurnSkills()
	{
		Transform trScrContent = m_trnfBg.Find("Display3/ImageCenterBackground/ScrollView/Viewport/Content");

		for(int i=0; i<Config.instance.SelectedPlayCharacter.AccountHeroSkillList.Count; i++)
		{
			// This local hides the SelectedAccountHeroSkill property inside the loop, so the
			// property itself is never changed here.
			AccountHeroSkill         SelectedAccountHeroSkill     = null;
			SelectedAccountHeroSkill = Config.instance.SelectedPlayCharacter.AccountHeroSkillList[i];

			Transform trTogBg = trScrContent.Find("ToggleSkillItem" + i + "/ContentsNoticeMark");
			trTogBg.gameObject.SetActive( false );

			if( SelectedAccountHeroSkill.IsOpened )
			{
					if (SelectedAccountHeroSkill.SkillDegree >= SelectedAccountHeroSkill.RequiredSkillDegree)
					{
						if (SelectedAccountHeroSkill.Level < SelectedAccountHeroSkill.CurrentMaxHeroSkillLevel)
						{
							trTogBg.gameObject.SetActive(true);
						}
					}
					else
					{
						if (SelectedAccountHeroSkill.RequiredGold <= Config.instance.SelectedPlayCharacter.TotalGold && SelectedAccountHeroSkill.RequiredMagicPowder <= Config.instance.SelectedPlayCharacter.MagicPowder && SelectedAccountHeroSkill.Level < SelectedAccountHeroSkill.CurrentMaxHeroSkillLevel)
						{
							trTogBg.gameObject.SetActive(true);
						}
					}
			}
		}
	}

    /// <summary>
    /// Makes sure the popup controller exists and opens the buff view picked by nDv. Values 0 and 1
    /// open the second buff view with 1 and 2, 2 uses the current achievement and 3 the current
    /// fame. Other values open nothing.
    /// </summary>
    public void OnClickBuffInfo(int nDv)
	{
		InstantiatePopCharcPopupCtrl(false);
		switch (nDv)
		{
			case 0: m_popCharcPopupCtrl.OpenBuffInfo2(1); break;
			case 1: m_popCharcPopupCtrl.OpenBuffInfo2(2); break;
			case 2:
				// An id of 0 or less means no achievement or fame is set, so a message is shown
				// and any open buff info is closed.
				if (Config.instance.SelectedPlayCharacter.AchieveId > 0)
				{
                    m_popCharcPopupCtrl.OpenBuffInfo(
						Config.instance.SelectedPlayCharacter.CurrentAchieve.Title
						, Config.instance.SelectedPlayCharacter.CurrentAchieve.AchieveBuffList);

                } else
				{
					DisplayMessage(Config.instance.Dic["A03_TXT_359"]);
					if ( m_popCharcPopupCtrl != null )
						m_popCharcPopupCtrl.CloseBuffInfo();
				}
			break;
			case 3:
				if (Config.instance.SelectedPlayCharacter.FameId > 0)
				{
                    m_popCharcPopupCtrl.OpenBuffInfo(
						Config.instance.SelectedPlayCharacter.CurrentFame.Title
						, Config.instance.SelectedPlayCharacter.CurrentFame.FameBuffList);
				}
				else
				{
					DisplayMessage(Config.instance.Dic["A03_TXT_359"]);
					if ( m_popCharcPopupCtrl != null )
						m_popCharcPopupCtrl.CloseBuffInfo();
				}
			break;
		}
	}
    
	/// <summary>
	/// Prepares the popup controller and shows the gear equipped in slot 12, or closes the gear
	/// info when that slot is empty.
	/// </summary>
	public void TutorialInstantiatePopCharcPopupCtrl(bool IsTuto)
	{
        EquippedHeroGear equippedHeroGearPendant = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(a => a.SlotId == 12);// pendent slot 12
		InstantiatePopCharcPopupCtrl(IsTuto);
			if (equippedHeroGearPendant != null)
			{
				m_popCharcPopupCtrl.OpenEquippedHeroGearInfo(equippedHeroGearPendant);
			} else
			{
				if ( m_popCharcPopupCtrl != null )
					m_popCharcPopupCtrl.CloseHeroGearInfo();
			}
	}

	public void TutorialSelectConstellation()
	{
		DisplayConstellationInfo();
	}

	/// <summary>
	/// Takes the resource id from the parent of the clicked object. A name like "ResourceItem:03"
	/// gives 3. A parent name without ':' throws an IndexOutOfRangeException.
	/// </summary>
	private void OnGoResource()
	{
		int nId = int.Parse(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform.parent.name.Split(':')[1]);
		GoResource(nId);
    }

	/// <summary>
	/// Writes ten fixed resource rows, ResourceItem:00 through ResourceItem:09, with thousands
	/// separators. The row names must keep the "Name:NN" form that OnGoResource parses.
	/// </summary>
	private void DisplayResources()
	{
		Transform trScrView = m_trnfBg.Find("Display7/ImageBackground/Scroll View/Viewport/Content");
		
		trScrView.Find("ResourceItem:00/ImageItemBg/Text").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.Gold.ToString("#,##0");
		trScrView.Find("ResourceItem:01/ImageItemBg/Text").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.OwnGold.ToString("#,##0");
		trScrView.Find("ResourceItem:02/ImageItemBg/Text").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.Dia.ToString("#,##0");
		trScrView.Find("ResourceItem:03/ImageItemBg/Text").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.OwnDia.ToString("#,##0");
		trScrView.Find("ResourceItem:04/ImageItemBg/Text").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.MagicPowder.ToString("#,##0");
		trScrView.Find("ResourceItem:05/ImageItemBg/Text").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.AchievePoint.ToString("#,##0");
		trScrView.Find("ResourceItem:06/ImageItemBg/Text").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.FamePoint.ToString("#,##0");
		trScrView.Find("ResourceItem:07/ImageItemBg/Text").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.StarEssense.ToString("#,##0");
		trScrView.Find("ResourceItem:08/ImageItemBg/Text").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.Heart.ToString("#,##0");
		trScrView.Find("ResourceItem:09/ImageItemBg/Text").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.BeadPowder.ToString("#,##0");
	}

	/// <summary>
	/// Passes the refresh on only when the popup controller has been created.
	/// </summary>
	public void UpdateHeroGearInfo()
	{
		if (m_popCharcPopupCtrl != null)
        {
            m_popCharcPopupCtrl.UpdateHeroGearInfo();
        }

	}

	/// <summary>
	/// Formats seconds through a localized template as zero-padded hours, minutes and seconds.
	/// 3725.9 floors to 3725, giving 01, 02 and 05. Negative input clamps to 00, 00, 00, and hours
	/// are not wrapped, so 100 hours gives "100".
	/// </summary>
	private string FormatTime(float fSec)
	{
		int nSec = Mathf.FloorToInt(fSec);
		if (nSec < 0)
		{
			nSec = 0;
		}

		int nHour = nSec / 3600;
		int nremain = nSec % 3600;
		int nMin = nremain / 60;
		int nremainSec = nremain % 60;

		return string.Format(Config.instance.Dic["A03_TXT_403"], nHour.ToString("00"), nMin.ToString("00"), nremainSec.ToString("00"));
	}

	/// <summary>
	/// Requests the ticket disassembly, then closes the item info. m_popCharcPopupCtrl must already
	/// exist here.
	/// </summary>
	private void OnDisassembleCostumeTicket(int nSlotNo, int nCnt)
	{
		DisassembleCostumeTicket(nSlotNo, nCnt);
		m_popCharcPopupCtrl.CloseInventoryHeroItemInfo();
	}

	

	/// <summary>
	/// Mirrors m_character's enchant set option check onto the enchant button's notice mark.
	/// </summary>
	private void CheckEnchantSetOptionNotification()
	{
		GameObject goRefineryAlarm = m_trnfBg.Find("Display1/ImageCenterBackground/Inventory/BottomButtons/ButtonEnchant/ContentsNoticeMark").gameObject;
		if (goRefineryAlarm == null)
		{
			return;
		}

		if (m_character.CheckEnchantSetOptionNotification() == true)
		{
			goRefineryAlarm.SetActive(true);
		} else
		{
			goRefineryAlarm.SetActive(false);
		}
	}

	/// <summary>
	/// Mirrors m_character's grade set option check onto the rare button's notice mark.
	/// </summary>
	private void CheckRareSetOptionNotification()
	{
		GameObject goRefineryAlarm = m_trnfBg.Find("Display1/ImageCenterBackground/Inventory/BottomButtons/ButtonRare/ContentsNoticeMark").gameObject;
		if (goRefineryAlarm == null)
		{
			return;
		}

		if (m_character.CheckGradeSetOptionNotification() == true)
		{
			goRefineryAlarm.SetActive(true);
		}
		else
		{
			goRefineryAlarm.SetActive(false);
		}
	}

	/// <summary>
	/// Labels gear with its tier in white text with a dark outline. Gear missing from GearList, or
	/// ultimate gear, gets an empty label and keeps its current active state.
	/// </summary>
	private void SetTierTextColor(Transform trText, HeroGear heroGear)
	{
		if (trText == null)
			return;

		Gear gear = Config.instance.GearList.Find(id => id.GearId == heroGear.GearId);
		if( null == gear || gear.IsUltimateGear )
        {
            trText.GetComponent<Text>().text = string.Empty;
            return;
        }
			
		Text text = trText.GetComponent<Text>();
		text.text = string.Format( Config.instance.Dic["A03_TXT_437"], heroGear.Tier );
		text.color = new Color32(255, 255, 255, 255);

		// The outline is added only once. Its colour, offset and alpha use are reapplied on every
		// call, so an existing Outline is restyled as well.
		Outline shadow = trText.GetComponent<Outline>();
		if (shadow == null)
		{
			shadow = trText.gameObject.AddComponent<Outline>();
			shadow.effectColor = new Color32(44, 40, 37, 255);
			shadow.effectDistance = new Vector2(1f, -1f);
			shadow.useGraphicAlpha = true;
		}
		shadow.effectColor = new Color32(44, 40, 37, 255);
		shadow.effectDistance = new Vector2(1f, -1f);
		shadow.useGraphicAlpha = true;

		trText.gameObject.SetActive(true);
	}

	/// <summary>
	/// Refreshes the breath view by running the toggle handler for the toggle named "ToggleBreath:"
	/// plus the id.
	/// </summary>
	public void UpdateMountBreathEnchant(int nBreathId)
	{
		OnValueChangedToggleBreath(this.m_trPopupReinforcementBreath.Find("BackgroundList/Viewport/Content/ToggleBreath:" + nBreathId).GetComponent<Toggle>());
	}

	/// <summary>
	/// Uses the same toggle refresh as the enchant update.
	/// </summary>
	public void UpdateMountBreathEvolve(int nBreathId)
	{
		OnValueChangedToggleBreath(this.m_trPopupReinforcementBreath.Find("BackgroundList/Viewport/Content/ToggleBreath:" + nBreathId).GetComponent<Toggle>());
	}

	/// <summary>
	/// Sends an additional-enchant request only when the character holds enough of the next entry's
	/// enchant item. When short, it opens the get-way popup for the two item ids mapped here to
	/// ShortageItem values; any other short item just returns.
	/// </summary>
	private void SendMountAdditionalEnchant(int nEnchantId)
	{
        MountAdditionalEnchant currMountAdditionalEnchant = Config.instance.MountAdditionalEnchantList.Find(id => id.EnchantId == nEnchantId);
		MountAdditionalEnchantEntry nextMountAdditionalEnchantEntry = currMountAdditionalEnchant.GetNextMountAdditionalEnchantEntry();
		if (nextMountAdditionalEnchantEntry != null && Config.instance.SelectedPlayCharacter.GetInventoryItemCount(nextMountAdditionalEnchantEntry.EnchantItemId) < nextMountAdditionalEnchantEntry.EnchantItemCount)
		{
			if (nextMountAdditionalEnchantEntry.EnchantItemId == 63001)
			{
				m_gameUI.OpenGetWayPopup(ShortageItem.MagicParchment, this.m_trnfBg.parent);
			} 
			else if (nextMountAdditionalEnchantEntry.EnchantItemId == 63002)
			{
				m_gameUI.OpenGetWayPopup(ShortageItem.WindStone, this.m_trnfBg.parent);
			}
			return;
		}

		// The gold sent is the next entry's RequiredGold, not the current one's.
		SendMountAdditionalEnchantEvent(nEnchantId, nextMountAdditionalEnchantEntry.RequiredGold);
	}

	/// <summary>
	/// Rebuilds the additional enchant popup for the given enchant id so it shows the new state.
	/// </summary>
	public void UpdateMountAdditionalEnchant(int nEnchantId)
	{
		InitPopupAdditionalEnchant(nEnchantId);
	}
}
