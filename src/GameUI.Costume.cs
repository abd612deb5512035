/*
 * Validates and forwards player requests for essence exchange, assignments, gear and costume
 * enchanting, and costume equip, visibility and disassembly, and fills the panel shown on death.
 * Most features come as Send/Update pairs. A Send method checks
 * Config.instance.SelectedPlayCharacter where needed, shows a toast or confirm dialog on failure,
 * and otherwise passes the request to _controller. The matching Update method only refreshes the
 * open popups or the player's gear display. The dead-tip methods write into the Left (current) and
 * Right (recommended) slots under m_trnfPanelDead, and the entry's EntryId decides which images
 * and texts are set.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public partial class GameUI : MonoBehaviour
{
	#region EssenceExchange

	public void SendEssenceExchangeSubmit (EssenceExchangeRound essenceExchangeRound)
	{
		// Sends at most once: the first entry whose item count is above zero and that is not yet
		// Received triggers the submit and returns. For example, with entries (count 0, not
		// received) and (count 2, received), nothing qualifies, so the toast runs instead.
		for (int i = 0; i < essenceExchangeRound.EssenceExchangeRoundEntryList.Count; ++i) {
			if (0 < Config.instance.SelectedPlayCharacter.GetItemCount(essenceExchangeRound.EssenceExchangeRoundEntryList[i].EssenceItemId) 
				&& !essenceExchangeRound.EssenceExchangeRoundEntryList[i].Received) {
				_controller.SendEssenceExchangeSubmit (essenceExchangeRound);
				return;
			}
		}

		DisplayToastMessage (Config.instance.Dic ["A19_TXT_058"], 0, ToastPosition.Center);
	}

	public void UpdateEssenceExchangeSubmit ()
	{
		// The marble popup opens first when any marble slots exist; the essence exchange popup is
		// then told the stage finished and redraws its detail either way.
		if (MarbleInventorySlotList.Count > 0) {
			OpenMarblePopup ();
		}

		m_popExchangeEssenceCtrl.ToastStageFinish ();
		m_popExchangeEssenceCtrl.UpdateDetail ();
	}

	public void SendEssenceExchangeRoundRewardReceive (int nContinentId, int nRound)
	{
		// Looks up the continent by id and takes its current round, not the round passed as
		// nRound, to check whether the reward can be claimed.
		EssenceExchangeRound essenceExchangeRound = Config.instance.ContinentList.Find ((Continent a) => {
			return a.ContinentId == nContinentId;
		}).GetCurrentEssenceExchangeRound ();

		// Every entry in the round must be Received; a single unreceived entry shows the toast and
		// stops the request.
		for (int i = 0; i < essenceExchangeRound.EssenceExchangeRoundEntryList.Count; ++i) {
			if (!essenceExchangeRound.EssenceExchangeRoundEntryList[i].Received) {
				DisplayToastMessage (Config.instance.Dic ["A19_TXT_057"], 0, ToastPosition.Center);
				return;
			}
		}

		_controller.SendEssenceExchangeRoundRewardReceive (nContinentId, nRound);
	}

	public void UpdateEssenceExchangeRoundRewardReceive ()
	{
		m_popExchangeEssenceCtrl.UpdateDetail ();
	}

	#endregion EssenceExchange




	#region Assignment

	public void SendLastTaskInfo ()
	{
		_controller.SendLastTaskInfo ();
	}

	public void UpdateLastTaskInfo ()
	{
		// Refreshes the assignment button and assign set, then the assignment popup only when it
		// exists.
		UpdateAssignmentButton ();
		UpdateAssignSet (false);

		if (m_popAssignmentCtrl != null) {
			m_popAssignmentCtrl.UpdateDisplay1 ();
		}
	}

	#endregion Assignment




	#region Enchant

	public void SendGearAttributeEnchant (string sAccountHeroGearId, bool bOwnFirstUse)
	{
		_controller.SendGearAttributeEnchant (sAccountHeroGearId, bOwnFirstUse);
	}

	public void UpdateGearAttributeEnchant ()
	{
		m_popRefineryCtrl.UpdateGearAttributeEnchant ();
	}

	public void SendGearRuneEnchant (string sAccountHeroGearId, int nRuneId, bool bOwnFirstUse)
	{
		_controller.SendGearRuneEnchant (sAccountHeroGearId, nRuneId, bOwnFirstUse);
	}

	public void UpdateGearRuneEnchant (bool bSuccess)
	{
		m_popRefineryCtrl.UpdateGearRuneEnchant (bSuccess);
	}

	#endregion Enchant




	#region Costume

	public void OpenCostumePopup ()
	{
		// Costumes are shown as page 2 of the character popup.
		OpenCharacterPopup (2);
	}

	private void OnCostumeEnchant (int nCostumeId)
	{
		// The costume must already be owned by the selected character; an unknown id does nothing.
		HeroCostume heroCostume = Config.instance.SelectedPlayCharacter.HeroCostumeList.Find ((HeroCostume c) => {
			return c.CostumeId == nCostumeId;
		});

		if (heroCostume == null) {
			return;
		}

		// Only the exact maximum level is rejected here.
		if (heroCostume.Level == heroCostume.Costume.GetMaxLevel ()) {
			DisplayToastMessage (Config.instance.Dic ["A37_TXT_016"], 0, ToastPosition.Center);
			return;
		}

		// Material needed for the next level comes from level + 1's CostumeLevel. It is compared
		// against the material count returned without the second argument.
		CostumeLevel costumeLevel = heroCostume.GetCostumeLevel (heroCostume.Level + 1);
		int nNormalCount = Config.instance.SelectedPlayCharacter.GetItemCount (heroCostume.Costume.CostumeType.MaterialItemId);
		int nNeedCount = costumeLevel.MaterialItemCount;
		if (nNormalCount < nNeedCount) {
			DisplayToastMessage (Config.instance.Dic ["A37_TXT_017"], 0, ToastPosition.Center);
			return;
		}

		// A second count, with the second argument true, decides the path. For example, need 5,
		// first count 7 and this count 3: the confirm dialog appears and the enchant is sent only
		// if accepted. With this count at 5 or more, it is sent straight away.
		int nBindCount = Config.instance.SelectedPlayCharacter.GetItemCount (heroCostume.Costume.CostumeType.MaterialItemId, true);

		if (nBindCount < nNeedCount) {
			Confirm (Config.instance.Dic ["A37_TXT_021"], Config.instance.Dic ["A37_BTN_006"], Config.instance.Dic ["A37_BTN_007"], () => {
				SendCostumeEnchant (nCostumeId);
			}, null);
		} else {
			SendCostumeEnchant (nCostumeId);
		}
	}

	private void SendCostumeEnchant (int nCostumeId)
	{
		_controller.SendCostumeEnchant (nCostumeId);
	}

	public void UpdateCostumeEnchant ()
	{
		// The character popup may not be open, so its refresh is guarded; the same check recurs in
		// the other Update methods.
		if (m_popCharcCtrl != null) {
			m_popCharcCtrl.UpdateCostumeEnchant ();
		}
	}

	private void OnCostumeEquip (int nCostumeId)
	{
		SendCostumeEquip (nCostumeId);
	}

	private void SendCostumeEquip (int nCostumeId)
	{
		_controller.SendCostumeEquip (nCostumeId);
	}

	public void UpdateCostumeEquip ()
	{
		if (m_popCharcCtrl != null) {
			// Clears the popup's selected costume before redrawing it, then refreshes the player's
			// displayed gear.
			m_popCharcCtrl.ResetSelectedCostumeId ();
			m_popCharcCtrl.DisplayCostume ();
		}

		UpdatePlayerAllGear ();
	}

	private void OnCostumeUnequip ()
	{
		// Refreshes the gear display right after sending, and UpdateCostumeUnequip refreshes it
		// again.
		SendCostumeUnequip ();
		UpdatePlayerAllGear ();
	}

	private void SendCostumeUnequip ()
	{
		_controller.CostumeUnequip ();
	}

	public void UpdateCostumeUnequip ()
	{
		if (m_popCharcCtrl != null) {
			m_popCharcCtrl.DisplayCostume ();
		}

		UpdatePlayerAllGear ();
	}

	private void OnCostumeVisibilityChange (bool bVisible)
	{
		SendCostumeVisibilityChange (bVisible);
	}

	private void SendCostumeVisibilityChange (bool bVisible)
	{
		_controller.SendCostumeVisibilityChange (bVisible);
	}

	public void UpdateCostumeVisibilityChange ()
	{
		// Only the player's gear display changes; no popup is refreshed.
		UpdatePlayerAllGear ();
	}

	public void OnDisassembleCostumeTicket(int nSlotNo, int nCnt)
	{
		SendCostumeTicketDisassemble (nSlotNo, nCnt);
	}

	public void SendCostumeTicketDisassemble (int nSlotNo, int nCnt)
	{
		_controller.SendCostumeTicketDisassemble (nSlotNo, nCnt);
	}

	public void UpdateCostumeTicketDisassemble ()
	{
		if (m_popCharcCtrl != null) {
			m_popCharcCtrl.UpdateInventorySlotAll ();
		}
	}

	public void SendUseCostumeCollectionDesignationTicket()
	{
		// Reads m_nTempSlotNo, so that field must hold the intended slot before this is called.
		_controller.SendUseCostumeCollectionDesignationTicket (m_nTempSlotNo);
	}

	private void OnDisassembleCostume (int nCostumeId)
	{
		// The costume currently worn cannot be disassembled.
		if (Config.instance.SelectedPlayCharacter.CostumeId == nCostumeId) {
			DisplayToastMessage (Config.instance.Dic ["A37_TXT_019"], 0, ToastPosition.Center);
			return;
		}

		HeroCostume heroCostume = Config.instance.SelectedPlayCharacter.HeroCostumeList.Find ((HeroCostume a) => {
			return a.CostumeId == nCostumeId;
		});

		if (heroCostume != null) {
			// Stored before the dialog because SendCostumeDisassemble takes no argument and reads
			// m_nCostumeId when the confirm callback runs. A later call here would overwrite it
			// before an earlier dialog is accepted.
			m_nCostumeId = nCostumeId;
			CostumeLevel costumeLevel = heroCostume.GetCostumeLevel (heroCostume.Level);
			// The confirm text is formatted with DisassembleItemCount at the costume's current
			// level, not the next one.
			Confirm (string.Format (Config.instance.Dic ["A37_TXT_020"], costumeLevel.DisassembleItemCount), Config.instance.Dic ["A37_BTN_006"], Config.instance.Dic ["A37_BTN_007"], SendCostumeDisassemble, null);
		}
	}

	public void SendCostumeDisassemble ()
	{
		_controller.SendCostumeDisassemble (m_nCostumeId);
	}

	public void UpdateCostumeDisassemble ()
	{
		if (m_popCharcCtrl != null) {
			m_popCharcCtrl.ResetSelectedCostumeId ();
			m_popCharcCtrl.DisplayCostume ();
		}
	}

	#endregion Costume




	#region DeadTip

	private void DisplayDeadTip ()
	{
		// Both entries are cleared so that stale data from a previous death is not shown.
		// TotalLevel then selects the path: with HeroHighLevelMinLevel 50, level 49 takes the
		// low-level entry and 50 takes the high-level one.
		m_DeadTipLowLevelEntry = null;
		m_DeadTipHighLevelEntry = null;
		if (Config.instance.SelectedPlayCharacter.TotalLevel < Config.instance.GameConfig.HeroHighLevelMinLevel) {
			DisplayDeadTipLowLevelEntry ();
		} else {
			DisplayDeadTipHightLevelEntry ();
		}
	}

	private void ToggleDeadTipHighLevelSlot (bool bUseItem)
	{
		Transform trnfLeftSlot = m_trnfPanelDead.Find ("Image2/Tip/HighLv/Left");
		Transform trnfRightSlot = m_trnfPanelDead.Find ("Image2/Tip/HighLv/Right");

		// Item and Icon are mutually exclusive in each slot; true shows the item views and false
		// shows the icon views.
		trnfLeftSlot.Find ("Item").gameObject.SetActive (bUseItem);
		trnfLeftSlot.Find ("Icon").gameObject.SetActive (!bUseItem);

		trnfRightSlot.Find ("Item").gameObject.SetActive (bUseItem);
		trnfRightSlot.Find ("Icon").gameObject.SetActive (!bUseItem);
	}

	private void SetDeadTipHighLevelIcon (Sprite sprite, DeadTipHighLevelEntry entry, string sCurrent, string sRecommand)
	{
		Transform trnfLeftSlot = m_trnfPanelDead.Find ("Image2/Tip/HighLv/Left");
		Transform trnfRightSlot = m_trnfPanelDead.Find ("Image2/Tip/HighLv/Right");

		// Both slots share one sprite. Text0 holds the entry's names and Text1 holds the supplied
		// current and recommended strings.
		trnfLeftSlot.Find ("Icon").GetComponent<Image> ().sprite = sprite;
		trnfRightSlot.Find ("Icon").GetComponent<Image> ().sprite = sprite;

		trnfLeftSlot.Find ("Text0").GetComponent<Text> ().text = entry.CurrentName;
		trnfRightSlot.Find ("Text0").GetComponent<Text> ().text = entry.RecommendName;

		trnfLeftSlot.Find ("Text1").GetComponent<Text> ().text = sCurrent;
		trnfRightSlot.Find ("Text1").GetComponent<Text> ().text = sRecommand;
	}

	private void SetDeadTipHighLevelItem (DeadTipHighLevelEntry entry, EquippedHeroGear equippedHeroGear, Gear recommandGear, int nValue = 0)
	{
		Transform trnfLeftSlot = m_trnfPanelDead.Find ("Image2/Tip/HighLv/Left");
		Transform trnfRightSlot = m_trnfPanelDead.Find ("Image2/Tip/HighLv/Right");

		// For entries 10, 11 and 12, Text1 is written by the second switch below, so the first
		// switch leaves Text1 untouched for them in the default branch.
		bool bSlotUseable = entry.EntryId == 10 || entry.EntryId == 11 || entry.EntryId == 12;

		trnfLeftSlot.Find ("Text0").GetComponent<Text> ().text = entry.CurrentName;
		trnfRightSlot.Find ("Text0").GetComponent<Text> ().text = entry.RecommendName;
	
		switch (entry.EntryId) {
		case 14:
			// The tier is zero-padded to two digits, so tier 3 loads "mount_03". The right slot
			// uses nValue the same way.
			trnfLeftSlot.Find ("Item/Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_equipments", "mount_" + Config.instance.SelectedPlayCharacter.MountTier.Tier.ToString ("D2"));
			trnfLeftSlot.Find ("Item/Frame").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_equipments", "grd_01");

			trnfLeftSlot.Find ("Text1").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A02_TXT_159"], Config.instance.SelectedPlayCharacter.MountTier.Tier);

			trnfRightSlot.Find ("Item/Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_equipments", "mount_" + nValue.ToString ("D2"));
			trnfRightSlot.Find ("Item/Frame").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_equipments", "grd_01");

			trnfRightSlot.Find ("Text1").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A02_TXT_159"], nValue);
			
			break;
		case 15:
			HeroPet equippedPet = null;
			// Any pet level beats -2, so the first equipped pet is always taken if the list is
			// non-empty. Strict > keeps the earliest pet on ties, so the left slot shows the
			// highest-level equipped pet.
			int nPetMaxLevel = -2;
			for (int i = 0; i < Config.instance.SelectedPlayCharacter.EquippedPetList.Count; ++i) {
				if (Config.instance.SelectedPlayCharacter.EquippedPetList [i].HeroPet.Level > nPetMaxLevel) {
					nPetMaxLevel = Config.instance.SelectedPlayCharacter.EquippedPetList [i].HeroPet.Level;
					equippedPet = Config.instance.SelectedPlayCharacter.EquippedPetList [i].HeroPet;
				}
			}

			// With no equipped pet, the left slot gets a placeholder and empty text, and the right
			// slot a fixed pet image with nValue as its level text.
			if (equippedPet == null) {
				trnfLeftSlot.Find ("Item/Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_pet", "img_noeqm_15");
				trnfLeftSlot.Find ("Item/Frame").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_equipments", "grd_01");
				trnfLeftSlot.Find ("Text1").GetComponent<Text> ().text = string.Empty;

				trnfRightSlot.Find ("Item/Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_pet", "img_pet_3004");
				trnfRightSlot.Find ("Item/Frame").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_equipments", "grd_04");
				trnfRightSlot.Find ("Text1").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A02_TXT_161"], nValue);
			} else {
				trnfLeftSlot.Find ("Item/Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_pet", "img_pet_" + equippedPet.PetId);
				// The frame index is PhaseId + 1 padded to two digits; PhaseId 2 loads "grd_03".
				trnfLeftSlot.Find ("Item/Frame").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_equipments", "grd_" + (equippedPet.Pet.PhaseId + 1).ToString ("D2"));
				trnfLeftSlot.Find ("Text1").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A02_TXT_161"], nPetMaxLevel);

				// The recommended side reuses the same pet's image and frame and changes only the
				// level text to nValue.
				trnfRightSlot.Find ("Item/Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_pet", "img_pet_" + equippedPet.PetId);
				trnfRightSlot.Find ("Item/Frame").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_equipments", "grd_" + (equippedPet.Pet.PhaseId + 1).ToString ("D2"));
				trnfRightSlot.Find ("Text1").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A02_TXT_161"], nValue);
			}
			break;
		default:
			// When nothing is equipped, the placeholder image depends on the recommended gear's
			// type. Types below 200 share "img_noeqm_0", while 201, for example, loads
			// "img_noeqm_201". This branch dereferences recommandGear, so it must be supplied for
			// these entries.
			if (equippedHeroGear == null) {
				if (recommandGear.GearType < 200) {
					trnfLeftSlot.Find ("Item/Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_equipments", "img_noeqm_0");
				} else {
					trnfLeftSlot.Find ("Item/Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_equipments", "img_noeqm_" + recommandGear.GearType);
				}

				trnfLeftSlot.Find ("Item/Frame").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_equipments", "grd_01");
				if (!bSlotUseable) {
					trnfLeftSlot.Find ("Text1").GetComponent<Text> ().text = string.Empty;
				}
			} else {
				trnfLeftSlot.Find ("Item/Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_equipments", "eqmt_" + equippedHeroGear.HeroGear.GearId);
				// The frame uses the equipped gear's Grade padded to two digits. The recommended
				// side below always uses the "grd_04" frame.
				trnfLeftSlot.Find ("Item/Frame").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_equipments", "grd_" + equippedHeroGear.HeroGear.Grade.ToString ("D2"));
			
				if (!bSlotUseable) {
					trnfLeftSlot.Find ("Text1").GetComponent<Text> ().text = equippedHeroGear.HeroGear.ItemName;
				}
			}

			trnfRightSlot.Find ("Item/Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_equipments", "eqmt_" + recommandGear.GearId);
			trnfRightSlot.Find ("Item/Frame").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_equipments", "grd_04");
			if (!bSlotUseable) {
				trnfRightSlot.Find ("Text1").GetComponent<Text> ().text = recommandGear.Name;
			}
			break;
		}

		// The second pass sets the small Item/Text label. For entries 10 to 12, it also overwrites
		// Text1 with an enchant-level line; all other entries get empty labels.
		switch (entry.EntryId) {
		case 10:
		case 11:
		case 12:
			// Without equipped gear, the left side shows no enchant level. The right side always
			// shows nValue, for example 7 in both the label and the formatted line.
			if (equippedHeroGear == null) {
				trnfLeftSlot.Find ("Item/Text").GetComponent<Text> ().text = string.Empty;
				trnfLeftSlot.Find ("Text1").GetComponent<Text> ().text = string.Empty;
			} else {
				trnfLeftSlot.Find ("Item/Text").GetComponent<Text> ().text = equippedHeroGear.HeroGear.EnchantLevel.ToString ();
				trnfLeftSlot.Find ("Text1").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A02_TXT_160"], equippedHeroGear.HeroGear.EnchantLevel);
			}
			trnfRightSlot.Find ("Item/Text").GetComponent<Text> ().text = nValue.ToString ();
			trnfRightSlot.Find ("Text1").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A02_TXT_160"], nValue);
			break;
		default:
			trnfLeftSlot.Find ("Item/Text").GetComponent<Text> ().text = string.Empty;
			trnfRightSlot.Find ("Item/Text").GetComponent<Text> ().text = string.Empty;
			break;
		}
	}

	#endregion DeadTip

}
