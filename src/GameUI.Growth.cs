/*
 * Runs the growth-side popups of the game screen (character, assignment, growth, achievement) and
 * the upgrade requests made from them. Each popup opens the same way: a prefab from an asset
 * bundle is stretched under the canvas, its close button and PopupClear are wired, and a code is
 * put in m_nPopup. Closing undoes that wiring, destroys the panel, turns the main camera back on
 * and unloads unused assets. The On… upgrade handlers check the selected character's resources in
 * Config.instance and either show a shortage message or send a request through _controller. The
 * matching Update… methods then apply the reply to the HUD and the open popup.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using LitJson;

public partial class GameUI : MonoBehaviour
{
	/// <summary>
	/// Detaches every handler from the character control before destroying it, so no event it
	/// raises later reaches this GameUI. Unlike the other close methods, it restores the camera
	/// with ToggleMainCameraTemp and leaves m_nPopup unchanged.
	/// </summary>
	public void CloseCharacterPopup()
	{
		PopupClear -= CloseCharacterPopup;
		m_popCharcCtrl.CostumeEnchant -= OnCostumeEnchant;
		m_popCharcCtrl.CostumeEquip -= OnCostumeEquip;
		m_popCharcCtrl.CostumeUnequip -= OnCostumeUnequip;
		m_popCharcCtrl.CostumeVisibilityChange -= OnCostumeVisibilityChange;
		m_popCharcCtrl.DisassembleCostumeTicket -= OnDisassembleCostumeTicket;
		m_popCharcCtrl.DisassembleCostume -= OnDisassembleCostume;
		m_popCharcCtrl.GoResource -= OnGoResource;
		m_popCharcCtrl.DisplayToast -= DisplayToastMessage;
		m_popCharcCtrl.DisplayMessage -= OnDisplayMessage;
		m_popCharcCtrl.PlaySound -= PlaySound;
		m_popCharcCtrl.AcquireConstellationStep -= OnAcquireConstellationStepHandler;
		m_popCharcCtrl.AcquireConstellation -= OnAcquireConstellationHandler;
		m_popCharcCtrl.EnchantMount -= OnEnchantMountHandler;
		m_popCharcCtrl.EvolveMount -= OnEvolveMountHandler;
		
		m_popCharcCtrl.AcquireOrb -= OnAcquireMarble;
		m_popCharcCtrl.IdentifyGear -= OnIdentifyGear;
		m_popCharcCtrl.AcquireTradition -= OnAcquireTradition;
		m_popCharcCtrl.LevelUpSkill -= OnLevelUpSkill;
		m_popCharcCtrl.ArrangeInventory -= OnArrangeInventory;
		m_popCharcCtrl.ExtendSlots -= OnExtendSlots;
		m_popCharcCtrl.UseHeroItem -= OnUseHeroItem;
		m_popCharcCtrl.SellHeroItem -= OnSellHeroItem;
		m_popCharcCtrl.SplitHeroItem -= OnSplitHeroItem;
		m_popCharcCtrl.PutOnGear -= OnPutOnGear;
		m_popCharcCtrl.TakeOffGear -= OnTakeOffGear;
		m_popCharcCtrl.DisassembleGear -= OnDisassembleGear;
		m_popCharcCtrl.GoRefinery -= OnGoRefinery;
		m_popCharcCtrl.GoUltimateRefinery -= OnGoUltimateRefinery;
		m_popCharcCtrl.ChangeStats -= ChangeStats;
		m_popCharcCtrl.InitiateStats -= InitiateStats;
		m_popCharcCtrl.ChangeAutoDistribute -= SendChangeAutoDistribute;
		m_popCharcCtrl.Confirm -= Confirm;
		m_popCharcCtrl.UpdateMenuActivationByLevelEvent -= UpdateMenuActivationByLevel;
		m_popCharcCtrl.OpenCostumeCollectionEvent -= OpenCostumeCollectionPopupFromPetPopup;
        m_popCharcCtrl.SendMountBreathEnchantEvent -= SendMountBreathEnchant;
        m_popCharcCtrl.SendMountBreathEvolveEvent -= SendMountBreathEvolve;
        m_popCharcCtrl.SendMountAdditionalEnchantEvent -= SendMountAdditionalEnchant;

        // Unparenting takes the panel out of the canvas hierarchy at once, because Destroy only
        // takes effect at the end of the frame.
        m_popCharcCtrl.transform.SetParent (null);
		Destroy (m_popCharcCtrl.transform.gameObject);
		// Clearing the field lets the open methods' null check allow a new instance. Any later
		// call that uses m_popCharcCtrl without a null check fails.
		m_popCharcCtrl = null;
		ToggleMainCameraTemp (true);
		UnloadUnusedAssets ();
	}
	
	public void SelectCharacterMenu(int nDv)
	{
		m_popCharcCtrl.SelectLeftMenu (nDv);
	}
	
	private void OpenCostumeCollectionPopupFromPetPopup()
	{
		// The character popup is closed before the collection popup opens, so the two are not both
		// on the canvas.
		OnCloseCharacterPopup ();
		OpenCollectionPopup (2);
	}
	
	/// <summary>
	/// Opening again while the panel exists does nothing, though the log line above the guard still
	/// prints.
	/// </summary>
	public void OpenAssignmentPopup()
	{
		Debug.Log ("OpenAssignmentPopup");

		if (m_popAssignmentCtrl != null)
			return;

		ToggleMainCamera (false);

		GameObject objItem = GameObject.Instantiate (Config.instance.LoadBundleAsset<GameObject> ("gui_assignment", "PanelPopupAssignment"));
		RectTransform rectMy = objItem.GetComponent<RectTransform> ();
		rectMy.name = "PanelPopupAssignment";
		rectMy.SetParent (m_trnfCanvas);
		rectMy.anchoredPosition3D = new Vector3 (0, 0, 0);
		// Zero offsets stretch the panel to fill the canvas on every edge.
		rectMy.offsetMax = new Vector2 (0, 0);
		rectMy.offsetMin = new Vector2 (0, 0);
		rectMy.localScale = new Vector3 (1, 1, 1);
		rectMy.localEulerAngles = new Vector3 (0, 0, 0);
		SetBackground (rectMy);

		m_popAssignmentCtrl = rectMy.GetComponent<PopupAssignmentControl> ();
        Button btn = rectMy.transform.Find("PopupBackground/ButtonClose").GetComponent<Button>();
        // Clearing any listeners the prefab carries leaves exactly two, which run in order: click
        // sound, then close.
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(PlayButtonSound);
        btn.onClick.AddListener (OnCloseAssignmentPopup);
		// PopupClear lets a global clear close this panel. CloseAssignmentPopup unsubscribes it
		// again, so each open adds one subscription and each close removes one.
		PopupClear += CloseAssignmentPopup;
		// m_nPopup records which popup is open. Only the close-button path below resets it to 0.
		m_nPopup = 1700;
	}
	
	/// <summary>
	/// Close-button path. It resets m_nPopup, unlike the bare CloseAssignmentPopup that PopupClear
	/// invokes.
	/// </summary>
	public void OnCloseAssignmentPopup()
	{		
		m_nPopup = 0;
		CloseAssignmentPopup ();
	}
	
	/// <summary>
	/// Requires m_popAssignmentCtrl to be set. Calling it a second time would dereference null.
	/// </summary>
	public void CloseAssignmentPopup()
	{
		PopupClear -= CloseAssignmentPopup;

		m_popAssignmentCtrl.transform.SetParent (null);
		Destroy (m_popAssignmentCtrl.transform.gameObject);
		m_popAssignmentCtrl = null;

		ToggleMainCamera (true);
		
		// The assignment button and set are refreshed after the panel is gone, so they reflect any
		// changes made inside it.
		UpdateAssignmentButton ();
		UpdateAssignSet (false);
		UnloadUnusedAssets ();
	}

	public void SendLastTaskRewardGoldAccomplished(int[] nEntryId)
	{
		_controller.SendLastTaskRewardGoldAccomplished (nEntryId);
	}

	public void SendLastTaskRewardDiaAccomplished(int[] nEntryId)
	{
		_controller.SendLastTaskRewardDiaAccomplished (nEntryId);
	}

	/// <summary>
	/// Uses m_popAssignmentCtrl with no null check, so it only works while the assignment popup is
	/// open.
	/// </summary>
	public void UpdateLastTaskRewardAccomplished()
	{
		m_popAssignmentCtrl.UpdatePastAssignment ();
	}

	/// <summary>
	/// Each GoTo method opens a popup and then selects a page index on its control. The index
	/// depends on that control's own page order.
	/// </summary>
	public void GotoInfiniteTop(){

		OpenTrainingPopup ();
		m_popTrainingCtrl.DisplayMenuPage (5);
    }

	public void GoToDailyQuest(){

		OpenQuestPopup (1);
	}

	public void GoToSupressQuest(){

		OpenQuestPopup (2);
	}

    public void GoToStoryDungeon(){
        
		OpenDungeonPopup ();
		m_popDungeonCtrl.DisplayMenuPage (0);
	}

	public void GotoPartyDungeon(){

		OpenDungeonPopup ();
		m_popDungeonCtrl.DisplayMenuPage (2);

    }

	public void GoToDailyDungeon(){

		OpenDungeonPopup ();
		m_popDungeonCtrl.DisplayMenuPage (1);
	}

	public void GoToCursedDock(){

		OpenDungeonPopup ();
		m_popDungeonCtrl.DisplayMenuPage (2);
	}

	public void GoToSpecificTraining()
	{
		OpenTrainingPopup ();
		m_popTrainingCtrl.DisplayMenuPage (2);
	}

	public void GoToActualTraining()
	{
		OpenTrainingPopup ();
		m_popTrainingCtrl.DisplayMenuPage (1);
	}

	public void GoToFieldOfHonor(){
		
		OpenTrainingPopup ();
		m_popTrainingCtrl.DisplayMenuPage (4);
	}

	public void GoToArena()
	{
		OpenTrainingPopup ();
		m_popTrainingCtrl.DisplayMenuPage (2);
	}

	public void GoToTournamentArena()
	{
		OpenTrainingPopup ();
		m_popTrainingCtrl.DisplayMenuPage (2);
	}

	public void GoToBattleField()
	{
		OpenTrainingPopup ();
		m_popTrainingCtrl.DisplayMenuPage (7);
	}

	public void GoToSecretChamber()
	{
		OpenDungeonPopup ();
		m_popDungeonCtrl.DisplayMenuPage (2);
	}

	public void GoToFallenCity()
	{
		OpenDungeonPopup ();
		m_popDungeonCtrl.DisplayMenuPage (2);
	}

	public void GoToGouthanMine()
	{
		OpenTrainingPopup ();
		m_popTrainingCtrl.DisplayMenuPage (3);
	}

	public void GoToLastTaskReward()
	{
		// If the popup is already open, OpenAssignmentPopup returns early and only the page switch
		// below happens.
		OpenAssignmentPopup ();
		m_popAssignmentCtrl.DisplayMenuPage (1);
	}

	/// <summary>
	/// Same open pattern as the assignment popup. Here the control's PlaySound event is also routed
	/// to this GameUI, and the guard comes before the log line.
	/// </summary>
	public void OpenGrowthPopup()
	{
		if (m_popGrowthCtrl != null)
			return;

		Debug.Log ("OpenGrowthPopup");

		ToggleMainCamera (false);

		GameObject objItem = GameObject.Instantiate (Config.instance.LoadBundleAsset<GameObject>("gui_growth", "PanelPopupGrowth"));
		RectTransform rectMy = objItem.transform.GetComponent<RectTransform> ();
		rectMy.name = "PanelPopupGrowth";
		rectMy.SetParent (m_trnfCanvas);
		rectMy.anchoredPosition3D = new Vector3 (0, 0, 0);
		rectMy.offsetMax = new Vector2 (0, 0);
		rectMy.offsetMin = new Vector2 (0, 0);
		rectMy.localScale = new Vector3 (1, 1, 1);
		rectMy.localEulerAngles = new Vector3 (0, 0, 0);
		SetBackground (rectMy);

		m_popGrowthCtrl = rectMy.GetComponent<PopupGrowthControl> ();
		m_popGrowthCtrl.PlaySound += PlaySound;
		Button btn = rectMy.transform.Find("PopupBackground/ButtonClose").GetComponent<Button>();
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(PlayButtonSound);
        btn.onClick.AddListener (OnCloseGrowthPopup);
		PopupClear += CloseGrowthPopup;
		// Popup code for the growth panel. OnCloseGrowthPopup resets it.
		m_nPopup = 1600;

	}

	public void OnCloseGrowthPopup()
	{		
		m_nPopup = 0;
		CloseGrowthPopup ();
	}
	
	/// <summary>
	/// Parameterless overload that matches PopupClear's handler shape. It always turns the main
	/// camera back on.
	/// </summary>
	public void CloseGrowthPopup()
	{
		CloseGrowthPopup (true);
	}
	
	/// <summary>
	/// With bCamAct false the main camera stays off, so a caller can swap in another view without
	/// the camera flickering on in between.
	/// </summary>
	public void CloseGrowthPopup(bool bCamAct)
	{
		PopupClear -= CloseGrowthPopup;
		m_popGrowthCtrl.PlaySound -= PlaySound;

		// The close button's listeners are cleared before destruction, so a late click cannot call
		// into a closed popup.
		m_popGrowthCtrl.transform.Find ("PopupBackground/ButtonClose").GetComponent<Button> ().onClick.RemoveAllListeners ();
		m_popGrowthCtrl.transform.SetParent (null);
		Destroy (m_popGrowthCtrl.gameObject);
		m_popGrowthCtrl = null;

		if (bCamAct) {
			ToggleMainCamera (true);	
		}

		UnloadUnusedAssets ();
	}
	
    /// <summary>
    /// Checks are done in a fixed order, and the first one that fails stops the request: already at
    /// the final tradition, then level, then gold, then magic powder.
    /// </summary>
    private void OnAcquireTradition()
	{
		Tradition tradition = Config.instance.TraditionList.Find (a => a.TraditionId == Config.instance.SelectedPlayCharacter.Tradition);
		// "Final" means the current id is at least the id of the list's last entry. In that case
		// the method returns silently.
		if (tradition.TraditionId >= Config.instance.TraditionList[Config.instance.TraditionList.Count - 1].TraditionId) 
        { 
            return; 
        }

		// Each step needs TotalLevel of at least (current id + 1) × 100. Example: id 4 needs level
		// 500, so level 499 gets the toast.
		if ((tradition.TraditionId + 1) * 100 > Config.instance.SelectedPlayCharacter.TotalLevel) {
			DisplayToastMessage (Config.instance.Dic ["A03_TXT_233"], 0, ToastPosition.Center);
			return;
		}

		if (tradition.RequiredGold > Config.instance.SelectedPlayCharacter.TotalGold) {
			Debug.Log ("골드부족");		
			OpenGetWayPopup (ShortageItem.TotalGold, OnCloseCharacterPopup);
			return;
		}
		
		if (tradition.RequiredMagicPowder > Config.instance.SelectedPlayCharacter.MagicPowder) {
            Debug.Log ("마법가루부족");
			OpenGetWayPopup (ShortageItem.MagicPowder, OnCloseCharacterPopup);
			return;
		}

		// Battle power is saved only after every check passes, immediately before the request goes
		// out.
		SaveCurrentBattlePower ();
		_controller.SendAcquireTradition ();
	}

	/// <summary>
	/// Applies a tradition reply. The main-screen stats and the character popup are refreshed
	/// first, and the player HUD only if a PlayerControl exists in the scene.
	/// </summary>
	public void UpdateAcquireTradition()
	{
		DisplayBattlePower ();
		SetBattlePower ();
		SetLevel ();
		SetHP ();
		SetFP ();

		OnUpdateMainQuest ();
		SetVIPLevel ();

		// Uses m_popCharcCtrl with no null check, so the character popup must still be open.
		m_popCharcCtrl.UpdateAcquireTradition ();

		
		Character character = Config.instance.SelectedPlayCharacter;

		PlayerControl player = FindObjectOfType<PlayerControl>();
		if (player==null)
			return;

		UpdatePlayerHUD();
		return;
	}

	/// <summary>
	/// A skill already at max level is ignored silently. A skill below its required hero level
	/// shows a toast.
	/// </summary>
	private void OnLevelUpSkill(AccountHeroSkill accountHeroSkill)
	{
		if (accountHeroSkill.Level >= accountHeroSkill.MaxHeroSkillLevel)
		{
			return;
		}

		if (accountHeroSkill.RequiredHeroLevel > Config.instance.SelectedPlayCharacter.TotalLevel)
		{
			DisplayToastMessage(Config.instance.Dic["A03_TXT_234"], 0, ToastPosition.Center);
			return;
		}
		// Gold and magic powder are checked only while SkillDegree is below RequiredSkillDegree.
		// Otherwise the request goes out with no cost check here.
		if (accountHeroSkill.SkillDegree < accountHeroSkill.RequiredSkillDegree)
		{
			if (accountHeroSkill.RequiredGold > Config.instance.SelectedPlayCharacter.TotalGold)
			{
				Debug.Log("골드부족");		
				OpenGetWayPopup(ShortageItem.TotalGold, OnCloseCharacterPopup);
				return;
			}

			if (accountHeroSkill.RequiredMagicPowder > Config.instance.SelectedPlayCharacter.MagicPowder)
			{
				Debug.Log("마법가루부족");
				OpenGetWayPopup(ShortageItem.MagicPowder, OnCloseCharacterPopup);
				return;
			}
		}

		_controller.SendLevelUpSkill(accountHeroSkill.HeroSkillId);
	}

	/// <summary>
	/// The character popup is refreshed only if it is open. The other refreshes always run, and
	/// m_menuActivationCtrl must be set.
	/// </summary>
	public void UpdateLevelUpSkill(AccountHeroSkill accountHeroSkill)
	{
		if (m_popCharcCtrl != null)
		{
			m_popCharcCtrl.UpdateLevelUpSkill();
		}
		UpdateCharacterButton();
		UpdateSkillPopup();

		m_menuActivationCtrl.UpdateMenuActivationBySkillLevel(accountHeroSkill);
	}

	/// <summary>
	/// If owned material is below the required count, the popup's toggle is turned off and the
	/// request is skipped. A shortage popup opens only for the two material ids listed; any other
	/// id just returns.
	/// </summary>
	public void OnEnchantMountHandler(MountTier mount)
	{
		int ownCount = Config.instance.SelectedPlayCharacter.GetItemCount(mount.EnchantMaterialItemId);
        int requiredCount = mount.EnchantMaterialItemCount;
        
        if (ownCount < requiredCount)
        {
            m_popCharcCtrl.OffToggle();

			if (mount.EnchantMaterialItemId == 27001){ 
				OpenGetWayPopup(ShortageItem.Crystal, OnCloseCharacterPopup);
			}
			else if (mount.EnchantMaterialItemId == 27002){
				OpenGetWayPopup(ShortageItem.ShiningCrystal, OnCloseCharacterPopup);
			}

			return;
            
        }

		// Battle power is saved only when the material count is enough, immediately before the
		// request.
		SaveCurrentBattlePower();
		_controller.SendEnchantMount();
	}

	/// <summary>
	/// Same flow as enchanting, using the evolution material and its own two listed ids.
	/// </summary>
	public void OnEvolveMountHandler(MountTier mount)
	{
        int ownCount = Config.instance.SelectedPlayCharacter.GetItemCount(mount.EvolutionMaterialItemId);
        int requiredCount = mount.EvolutionMaterialItemCount;
        if (ownCount < requiredCount)
        {
            m_popCharcCtrl.OffToggle();

            if (mount.EvolutionMaterialItemId == 27002)
            {
                OpenGetWayPopup(ShortageItem.ShiningCrystal, OnCloseCharacterPopup);
            }

            else if (mount.EvolutionMaterialItemId == 27003)
            {
                OpenGetWayPopup(ShortageItem.BrilliantCrystal, OnCloseCharacterPopup);
            }

            return;

        }

        SaveCurrentBattlePower();
		_controller.SendEvolveMount();
	}

	/// <summary>
	/// The toast shows the jackpot experience when isJackpot is set, and the normal enchant
	/// experience otherwise. Both values are read from the current MountTier, after the reply has
	/// been applied.
	/// </summary>
	public void UpdateEnchantMount(bool isLevelUp, bool isJackpot)
	{
		if (m_tutorialCtrl != null)
			m_tutorialCtrl.UpdateEnchantMount ();

        m_popCharcCtrl.UpdateEnchantMount(isJackpot);

		if (isJackpot)
		{
			DisplayToastMessage(string.Format(Config.instance.Dic["A03_TXT_368"], Config.instance.SelectedPlayCharacter.MountTier.EnchantJackpotExp), 0, ToastPosition.Center);	
		}
		else
		{
			DisplayToastMessage(string.Format(Config.instance.Dic["A02_TXT_131"], Config.instance.SelectedPlayCharacter.MountTier.EnchantExp), 0, ToastPosition.Center);	
		}

		// The battle power display only runs when the level rises, but the stored battle power and
		// HP are refreshed every time.
		if (isLevelUp == true)
			DisplayBattlePower ();
		
		SetBattlePower ();
		SetHP ();
	}

	public void UpdateEvolveMount(bool isTierUp, bool isJackpot)
	{
        m_popCharcCtrl.UpdateEvolveMount(isJackpot);

		if (isTierUp == true)
			DisplayBattlePower ();

		// The player object is looked up by name, so a missing or renamed "Player" object breaks
		// the broom refresh that uses the new MountTierId.
		UnityEngine.GameObject playerObj = GameObject.Find("Player");

		SwitchEquipment equipment = playerObj.GetComponent<SwitchEquipment>();
		equipment.SetBroom(false, Config.instance.SelectedPlayCharacter.MountTierId);

		SetBattlePower ();
		SetHP ();
	}

	/// <summary>
	/// Finds the entry for nStep and then its next entry. If there is no next entry, nothing
	/// happens.
	/// </summary>
	public void OnAcquireConstellationHandler(Constellation constellation, int nStep)
	{
		ConstellationStepEntry nextStepEntry = constellation.ConstellationStepList.Find(a => a.Step == nStep).GetNextConstellationStepEntry();
		if(nextStepEntry != null){
			// Gold is checked against OwnGold + Gold combined. Outside Town and Region the
			// shortage shows as a toast, because the get-way popup is used only in those two
			// locations.
			if(nextStepEntry.RequiredGold > Config.instance.SelectedPlayCharacter.OwnGold + Config.instance.SelectedPlayCharacter.Gold){
				if (InGameController.Inst.Location != PlayerLocation.Town && InGameController.Inst.Location != PlayerLocation.Region){
					DisplayToastMessage(Config.instance.Dic["A28_TXT_143"], 0, ToastPosition.Center);
				}else{
					OpenGetWayPopup(ShortageItem.OwnGold, OnCloseCharacterPopup);
				}
				return;
			}

			// If the combined total covers the cost but OwnGold alone does not, a confirm dialog
			// sends the request. Example: cost 1000, OwnGold 600, Gold 500 → total 1100 passes,
			// 1000 > 600 → confirm. The star essence check and SaveCurrentBattlePower below run
			// only when OwnGold alone covers the cost.
			if (nextStepEntry.RequiredGold > Config.instance.SelectedPlayCharacter.OwnGold){
				Confirm(Config.instance.Dic["A03_TXT_435"], Config.instance.Dic["A03_BTN_011"], Config.instance.Dic["A03_BTN_012"], 
				                 () => 
				                        {
				                            _controller.SendAcquireConstellation(constellation.ConstellationId, nextStepEntry.Step, nextStepEntry.Cycle, nextStepEntry.EntryId);
				                        });
				return;
			}

			if (nextStepEntry.StarEssense > Config.instance.SelectedPlayCharacter.StarEssense){
				OpenGetWayPopup(ShortageItem.StarEssense, OnCloseCharacterPopup);
				return;
			}

			SaveCurrentBattlePower ();
			_controller.SendAcquireConstellation(constellation.ConstellationId, nextStepEntry.Step, nextStepEntry.Cycle, nextStepEntry.EntryId);
		}
	}

	/// <summary>
	/// If there is no next step, the method returns silently. Dia is checked the same way as gold
	/// in the handler above: first against Dia + OwnDia, then against OwnDia alone.
	/// </summary>
	public void OnAcquireConstellationStepHandler(Constellation constellation)
	{
		ConstellationStep nextStep = constellation.GetNextStep();
		if(nextStep == null){
			return;
		}

		if (nextStep.RequiredUnOwnDia > Config.instance.SelectedPlayCharacter.Dia + Config.instance.SelectedPlayCharacter.OwnDia){
			if (InGameController.Inst.Location != PlayerLocation.Town && InGameController.Inst.Location != PlayerLocation.Region){
				DisplayToastMessage(Config.instance.Dic["A28_TXT_143"], 0, ToastPosition.Center);
			}else{
				OpenGetWayPopup(ShortageItem.Dia, OnCloseCharacterPopup);
			}
			return;
		}

		// 비유료 다이아가 부족할 경우, 경고창을 띄운다.
		// 유료다이아는 확인 창이 없이 넘어간다.
		if (nextStep.RequiredUnOwnDia > Config.instance.SelectedPlayCharacter.OwnDia){
			Confirm(Config.instance.Dic["A03_TXT_424"], Config.instance.Dic["A03_BTN_011"], Config.instance.Dic["A03_BTN_012"],
			                 () => 
			                        {
			                            _controller.SendAcquireConstellationStep(constellation.ConstellationId, nextStep.Step);
			                        });	
		}else{
			_controller.SendAcquireConstellationStep(constellation.ConstellationId, nextStep.Step);
		}
	}

	/// <summary>
	/// The popup and tutorial are updated whatever the outcome. Battle power and HP are refreshed
	/// only on success; a failure shows a toast instead.
	/// </summary>
	public void UpdateAcquireConstellation(bool bSuccess)
	{
		m_popCharcCtrl.UpdateAcquireConstellation ();

		if (m_tutorialCtrl != null)
			m_tutorialCtrl.UpdateAcquireConstellation ();

		if (bSuccess == true) {
			DisplayBattlePower ();
			SetBattlePower ();
			SetHP ();
		}
		else
		{
			DisplayToastMessage(Config.instance.Dic["A03_TXT_351"], 0, ToastPosition.Center);
		}
	}

	public void UpdateAcquireConstellationStep(int nStep)
	{
		if (m_popCharcCtrl != null)
		{
			m_popCharcCtrl.UpdateAcquireConstellationStep(nStep);
		}
	}

	public void ShowBottomMenu(bool bVisible)
	{
		m_trnfPanelMenuBottom.gameObject.SetActive (bVisible);
	}


	/// <summary>위업 이벤트</summary>
	public void OpenAchievePopup(int nDv = 0)
	{
		if (m_popAchieveCtrl != null)
			return;

		ToggleMainCamera (false);

		GameObject objItem = GameObject.Instantiate (Config.instance.LoadBundleAsset<GameObject>("gui_achievement", "PanelPopupAchieve"));
		RectTransform rectMy = objItem.transform.GetComponent<RectTransform> ();
		rectMy.name = "PanelPopupAchieve";
		rectMy.SetParent (m_trnfCanvas);
		rectMy.anchoredPosition3D = new Vector3 (0, 0, 0);
		rectMy.offsetMax = new Vector2 (0, 0);
		rectMy.offsetMin = new Vector2 (0, 0);
		rectMy.localScale = new Vector3 (1, 1, 1);
		rectMy.localEulerAngles = new Vector3 (0, 0, 0);
		SetBackground (rectMy);

		m_popAchieveCtrl = rectMy.GetComponent<PopupAchieveControl> ();
		// The Acquire event from this control is routed to SendAcquireAchieve. CloseAchievePopup
		// removes that link again.
		m_popAchieveCtrl.SendAcquireAchieveEvent += SendAcquireAchieve;
        Button btn = rectMy.transform.Find("PopupBackground/ButtonClose").GetComponent<Button>();
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(PlayButtonSound);
        btn.onClick.AddListener (OnCloseAchievePopup);
		PopupClear += CloseAchievePopup;

		if(nDv > 0)
		{
			m_popAchieveCtrl.DisplayMenuPage(nDv);
		}
		
		m_nPopup = 200 + nDv;

	}

	public void OnCloseAchievePopup()
	{
		m_nPopup = 0;
		CloseAchievePopup ();
	}
	
	public void CloseAchievePopup()
	{
		PopupClear -= CloseAchievePopup;
		m_popAchieveCtrl.SendAcquireAchieveEvent -= SendAcquireAchieve;

		m_popAchieveCtrl.transform.SetParent (null);
		Destroy (m_popAchieveCtrl.transform.gameObject);
		m_popAchieveCtrl = null;
		
		ToggleMainCamera (true);
		UnloadUnusedAssets ();
	}

	/// <summary>
	/// Shows a short-lived gain banner above centre and two reward toasts, and may unlock a
	/// platform achievement. The banner is destroyed after 2 seconds.
	/// </summary>
	public void OpenAchieveResPopup(AccountHeroAchieveEntry subAch)
	{
		GameObject objItem = GameObject.Instantiate (Config.instance.LoadBundleAsset<GameObject>("gui_game", "GainMsg"));
		RectTransform rectMy = objItem.GetComponent<RectTransform> ();
		rectMy.SetParent (m_trnfCanvas);
		rectMy.anchoredPosition3D = new Vector3 (0, 204, 0);
		rectMy.localScale = new Vector3 (1, 1, 1);
		rectMy.localEulerAngles = new Vector3 (0, 0, 0);
		
		Image imgMy = rectMy.Find ("Image").GetComponent<Image> ();
		// The sprite name pads the master id to at least two digits: 7 → "img_ach_07", 12 →
		// "img_ach_12", 123 → "img_ach_123".
		imgMy.sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_achievement", "img_ach_" + subAch.AchieveMasterId.ToString ("00"));

		Text text = rectMy.Find ("List/TextTitle").GetComponent<Text> ();
		text.text = Config.instance.Dic ["A13_TXT_048"];
		
		text = rectMy.Find ("List/Text").GetComponent<Text> ();
		text.text = subAch.Title;

		// "n0" formats with group separators and no decimals, for example 1500 → "1,500" under an
		// English culture.
		DisplayToastMessage(string.Format (Config.instance.Dic ["A13_TXT_046"], subAch.OwnDia.ToString ("n0")), 1, ToastPosition.Center);
		DisplayToastMessage(string.Format (Config.instance.Dic ["A13_TXT_047"], subAch.AchievePoint.ToString ("n0")), 1, ToastPosition.Center);

		// Platform achievement unlocks are only sent in the Calraro service mode, and only for the
		// title keys listed. Other keys unlock nothing.
		if (Config.instance.ServiceMode == EnServiceMode.Calraro) {
			switch (subAch.TitleKey) {
			case "ACHTITLE_NAME_0002":
				_controller.AchievementUnlock (AchievementUnlockNACommand.kAchievementId_FirstFriend);
				break;
			case "ACHTITLE_NAME_0005":
				_controller.AchievementUnlock (AchievementUnlockNACommand.kAchievementId_FirstQuest);
				break;
			case "ACHTITLE_NAME_0014":
				_controller.AchievementUnlock (AchievementUnlockNACommand.kAchievementId_MasterTradition);
				break;
			case "ACHTITLE_NAME_0039":
				_controller.AchievementUnlock (AchievementUnlockNACommand.kAchievementId_Millonaire);
				break;
			case "ACHTITLE_NAME_0048":
				_controller.AchievementUnlock (AchievementUnlockNACommand.kAchievementId_BloodWarrior);
				break;
			case "ACHTITLE_NAME_0117":
				_controller.AchievementUnlock (AchievementUnlockNACommand.kAchievementId_BeginnerGladiator);
				break;
			}
		}

		Destroy (objItem, 2f);
	}

	public void SendAcquireAchieve()
	{
		SaveCurrentBattlePower ();
		_controller.SendAcquireAchieve ();
	}

	/// <summary>
	/// The battle power display and store are skipped while _controller.ChapterComplete is true. HP
	/// and FP are always refreshed, and the HUD only while the achievement popup is open.
	/// </summary>
	public void UpdateAcquireAchieve()
	{
		if (_controller.ChapterComplete == false) {
			DisplayBattlePower();	
			SetBattlePower ();
		}

		SetHP ();
		SetFP ();

		if (m_popAchieveCtrl != null)
		{
			m_popAchieveCtrl.UpdateAcquireAchieve();
			UpdatePlayerHUD();
		}

		// Acquirable-achievement notices and buffs are refreshed last, after the reply has updated
		// the character's stats.
		NoticeAcquirableAchieve();
		UpdateBuffs ();
	}

	public void SendAchieveTrophyEnchant()
	{
		_controller.SendAchieveTrophyEnchant ();
	}
	
}
