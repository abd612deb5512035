/*
 * Fills the marble-crafting panel and decides which confirmation alerts to show before crafting.
 * ActivateMarbleCreating reads the recipe and the character's gold, caches the required, owned and
 * unowned counts in fields, and fills the panel at display slot 3. SetAlertCode and
 * CheckEnoughResource later read those cached fields. UseOwnedItem and NotUseOwnedItem set the
 * flag that SetAlertCode branches on. OpenAlert shows one code's text in the shared alert popup,
 * and only its apply button removes the front code from m_nAlertCodeList and moves on.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class PopupMakingControl : MonoBehaviour
{
	void ActivateMarbleCreating()
	{
		int nResource1 = 0;
		int nResource2 = 0;
		int nSoulMarbleProb = 0;

		// The two gold amounts are kept apart, OwnGold as owned wealth and Gold as unowned wealth,
		// because the alert checks test each part on its own as well as their sum.
		m_nOwnWealth = Config.instance.SelectedPlayCharacter.OwnGold;
		m_nUnownWealth = Config.instance.SelectedPlayCharacter.Gold;

		Transform trnfSlot = m_trnfDisplay[3].Find("SlotTopCenter");
		trnfSlot.Find("ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + m_selectedItem.ItemId);
		trnfSlot.Find("ImageItem").gameObject.SetActive(true);
		trnfSlot.Find("ImageArrow").gameObject.SetActive(false);

		trnfSlot = m_trnfDisplay[3].Find("ImageMidBg");
		trnfSlot.Find("TextDescription").gameObject.SetActive(false);
		trnfSlot.Find("Resource").gameObject.SetActive(true);

		trnfSlot = m_trnfDisplay[3].Find("ImageMidBg/Resource");

		MarbleRecipe recipe = Config.instance.MarbleRecipe;
		m_nResourceId1 = recipe.MarblePieceId;
		m_nResourceId2 = recipe.QuestionPieceId;

		m_nRequireWealth = recipe.RequiredGold;
		m_nRequireResourceCount1 = recipe.MarblePieceCount;

		// Owned and unowned counts are cached separately for SetAlertCode, while the slot itself
		// only shows their sum.
		m_nOwnResourceCount1 = CatchOwnedResourceCount(m_nResourceId1);
		m_nUnownResourceCount1 = CatchUnownedResourceCount(m_nResourceId1);
		nResource1 = m_nOwnResourceCount1 + m_nUnownResourceCount1;

		// The piece id must exist in ItemList, because the lookup result is used directly for its
		// Name.
		AssembleResourceSlot(trnfSlot.Find("SlotLeft"), nResource1, m_nRequireResourceCount1, (Config.instance.ItemList.Find(item => item.ItemId == m_nResourceId1)).Name, m_nResourceId1);

		m_nRequireResourceCount2 = recipe.QuestionPieceCount;

		m_nOwnResourceCount2 = CatchOwnedResourceCount(m_nResourceId2);
		m_nUnownResourceCount2 = CatchUnownedResourceCount(m_nResourceId2);
		nResource2 = m_nOwnResourceCount2 + m_nUnownResourceCount2;

		AssembleResourceSlot(trnfSlot.Find("SlotRight"), nResource2, m_nRequireResourceCount2, (Config.instance.ItemList.Find(item => item.ItemId == m_nResourceId2)).Name, m_nResourceId2);

		// The frame effect is lit only when both piece totals meet the recipe; gold is not part of
		// this test and only recolours the cost text below.
		if (nResource1 >= m_nRequireResourceCount1 && nResource2 >= m_nRequireResourceCount2)
		{
			trnfSlot = m_trnfDisplay[3].Find("SlotTopCenter");

			trnfSlot.Find("ImageFrame/fx_sloteffect01_1").gameObject.SetActive(true);
		}
		else
		{
			trnfSlot = m_trnfDisplay[3].Find("SlotTopCenter");

			trnfSlot.Find ("ImageFrame/fx_sloteffect01_1").gameObject.SetActive(false);
		}
		
		nSoulMarbleProb = recipe.SuccessRate;
		
		trnfSlot = m_trnfDisplay[3].Find("ImageBotLeftBg");
		// With this format, 1234567 shows as 1,234,567, and 0 still shows as 0 because of the
		// final 0 placeholder.
		trnfSlot.Find ("TextValue").GetComponent<Text>().text = m_nRequireWealth.ToString("###,###,##0");
		ChangeTextColorTroughCompare (m_nOwnWealth + m_nUnownWealth, m_nRequireWealth, trnfSlot.Find("TextValue").GetComponent<Text> ());
		
		trnfSlot = m_trnfDisplay[3].Find("ImageBotRightBg");
		// Integer division drops the remainder, so a SuccessRate of 7550 displays as 75.
		trnfSlot.Find ("TextValue").GetComponent<Text>().text = string.Format (Config.instance.Dic["A05_TXT_133"], (nSoulMarbleProb/100).ToString());
	}

	void UseOwnedItem()
	{
		m_bUseOwned = true;
	}
	
	void NotUseOwnedItem()
	{
		m_bUseOwned = false;
	}

	/// <summary>
	/// Rebuilds m_nAlertCodeList from scratch, adding at most one code 1 and then at most one code
	/// 2, so the list ends up as empty, [1], [2] or [1, 2].
	/// </summary>
	void SetAlertCode()
	{
		m_nAlertCodeList.Clear();

		long nOwn = 0;
		int	 nAlert = 0;

		if (m_bUseOwned == true)
		{
			nOwn = (m_nOwnResourceCount1 + m_nUnownResourceCount1);
			// Code 1 fires when owned plus unowned exceeds the need but the owned part alone falls
			// short, e.g. need 5, owned 2, unowned 4 gives 6 > 5 and 5 > 2. Because the total test
			// is strict, a total exactly equal to the need adds no alert.
			if(nOwn > m_nRequireResourceCount1 && m_nRequireResourceCount1 > m_nOwnResourceCount1)
			{
				nAlert = 1;
				Debug.Log ("Shortage Own Resource1");
			}

			nOwn = 0;
			nOwn = (m_nOwnResourceCount2 + m_nUnownResourceCount2);
			if(nOwn > m_nRequireResourceCount2 && m_nRequireResourceCount2 > m_nOwnResourceCount2)
			{
				nAlert = 1;
				Debug.Log ("Shortage Own Resource2");
			}

			nOwn = 0;
			nOwn = (m_nOwnWealth + m_nUnownWealth);
			if(nOwn > m_nRequireWealth && m_nRequireWealth > m_nOwnWealth)
			{
				nAlert = 1;
				Debug.Log ("Shortage Own Wealth");
			}

			if(nAlert > 0)
			{
				m_nAlertCodeList.Add (nAlert);
			}
		}
	
		// Code 2 is considered only outside display indices 0 and 3 and only when the selected
		// gear is not owned, so the panel at index 3 that ActivateMarbleCreating fills never gets
		// code 2.
		if((m_nDisplayIndex != 0) && (m_nDisplayIndex != 3) && !m_selectedGear.Owned)
		{
			nAlert = 0;
			if(m_bUseOwned == true)
			{
				// When owned items are in use, any owned piece at all raises code 2, whatever the
				// requirements are.
				if((m_nOwnResourceCount1 + m_nOwnResourceCount2) > 0)
				{
					nAlert = 2;
				}
			}
			else
			{
				nOwn = 0;
				nOwn = (m_nOwnResourceCount1 + m_nUnownResourceCount1);
				// When owned items are not in use, the same test runs on the unowned part: the
				// total exceeds the need but the unowned part alone falls short.
				if(nOwn > m_nRequireResourceCount1 && m_nRequireResourceCount1 > m_nUnownResourceCount1)
				{
					nAlert = 2;
				}
				
				nOwn = 0;
				nOwn = (m_nOwnResourceCount2 + m_nUnownResourceCount2);
				if(nOwn > m_nRequireResourceCount2 && m_nRequireResourceCount2 > m_nUnownResourceCount2)
				{
					nAlert = 2;
				}
				
				nOwn = 0;
				nOwn = (m_nOwnWealth + m_nUnownWealth);
				if(nOwn > m_nRequireWealth && m_nRequireWealth > m_nUnownWealth)
				{
					nAlert = 2;
				}
				
			}
			if(nAlert > 0)
			{
				m_nAlertCodeList.Add (nAlert);
			}
		}
	}

	/// <summary>
	/// Sets one shortage flag from the summed counts: 1 and 2 are the recipe pieces and 3 is gold.
	/// A total equal to the need counts as enough. Any other type leaves both values at 0, so no
	/// case matches and no flag changes.
	/// </summary>
	void CheckEnoughResource(int nResourceType)
	{
		long nOwn = 0;
		long nRequire = 0;

		switch(nResourceType)
		{
		case 1:
			
			nOwn = (m_nOwnResourceCount1 + m_nUnownResourceCount1);
			nRequire = m_nRequireResourceCount1;
			
			break;
		case 2:
			
			nOwn = (m_nOwnResourceCount2 + m_nUnownResourceCount2);
			nRequire = m_nRequireResourceCount2;
			
			break;
		case 3:
			
			nOwn = (m_nOwnWealth + m_nUnownWealth);
			nRequire = m_nRequireWealth;
			
			break;
		}

		if (nOwn < nRequire)
		{
			switch(nResourceType)
			{
			case 1:
				m_bShortageResource1 = true;
				break;
			case 2:
				m_bShortageResource2 = true;
				break;
			case 3:
				m_bShortageWealth = true;
				break;
			}
		}
		else
		{
			switch(nResourceType)
			{
			case 1:
				m_bShortageResource1 = false;
				break;
			case 2:
				m_bShortageResource2 = false;
				break;
			case 3:
				m_bShortageWealth = false;
				break;
			}
		}
	}

	void OpenAlert(int nAlertCode)
	{
		CreateAlertPopupEvent.Invoke ();
		
		Transform trnfAlert = m_trnfRefinery.Find ("PopupAlert/PopupBackground");

		// A code other than 1 to 3 leaves whatever text the previous alert set.
		switch(nAlertCode)
		{
		case 1:

			trnfAlert.Find ("ImageBoard/Text").GetComponent<Text> ().text = Config.instance.Dic ["A05_TXT_058"];

			break; 

		case 2:

			trnfAlert.Find ("ImageBoard/Text").GetComponent<Text> ().text = Config.instance.Dic ["A05_TXT_059"];

			break;

		case 3:
			
			trnfAlert.Find ("ImageBoard/Text").GetComponent<Text> ().text = Config.instance.Dic ["A05_TXT_060"];
			
			break;
		}

		//=== 확인 버튼 ===//
		trnfAlert.Find ("ButtonApply").GetComponent<Button> ().onClick.RemoveAllListeners ();
		
		// Because the listeners were just cleared, each call leaves one handler per button instead
		// of stacking a new one on every open.
		trnfAlert.Find ("ButtonApply").GetComponent<Button> ().onClick.AddListener (
			() => OnApplyAlert());
		
		
		//=== 닫기 버튼 ===//
		trnfAlert.Find ("ButtonClose").GetComponent<Button> ().onClick.RemoveAllListeners ();
		
		trnfAlert.Find ("ButtonClose").GetComponent<Button> ().onClick.AddListener (
			() => OnCloseAlert());
		
		//=== 취소 버튼 ===//
		trnfAlert.Find ("ButtonCancel").GetComponent<Button> ().onClick.RemoveAllListeners ();

		trnfAlert.Find ("ButtonCancel").GetComponent<Button> ().onClick.AddListener (
			() => OnCancelAlert());

		InsertSoundEvent(trnfAlert.Find ("ButtonApply"), 	1);
		InsertSoundEvent(trnfAlert.Find ("ButtonClose"), 	1);
		InsertSoundEvent(trnfAlert.Find ("ButtonCancel"), 	1);

		// The popup root is the parent of PopupBackground, and each of the three handlers hides
		// that same parent again.
		trnfAlert.parent.gameObject.SetActive (true);		
	}

	/// <summary>
	/// Only apply advances the queue: it drops the front code, so the list must hold at least one,
	/// and then calls ManageEventSending with the shortened list.
	/// </summary>
	void OnApplyAlert()
	{
		Transform trnfAlert = m_trnfRefinery.Find ("PopupAlert/PopupBackground");

		trnfAlert.parent.gameObject.SetActive (false);
		m_nAlertCodeList.RemoveAt (0);

		ManageEventSending ();
	}

	/// <summary>
	/// Cancel and close only hide the popup and leave m_nAlertCodeList untouched, so the current
	/// code stays at the front.
	/// </summary>
	void OnCancelAlert()
	{
		Transform trnfAlert = m_trnfRefinery.Find ("PopupAlert/PopupBackground");
		
		trnfAlert.parent.gameObject.SetActive (false);
	}

	void OnCloseAlert()
	{
		Transform trnfAlert = m_trnfRefinery.Find ("PopupAlert/PopupBackground");
		
		trnfAlert.parent.gameObject.SetActive (false);
	}
}
