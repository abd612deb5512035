/*
 * Runs the refinery popups (gear enchant, awakening, compose, inheritance, jewel, orichalcum and
 * marble creation) and three market popups: the remote exchange shop, the diamond shop and the
 * variety shop. Send methods pass the popup's request straight to _controller, and Update methods
 * hand each server result back to whichever popup controller field is set. An open method
 * instantiates a bundle prefab under m_trnfCanvas, wires its close button and events, registers
 * its close method on PopupClear and records m_nPopup. The matching close method undoes that
 * wiring, destroys the object and clears the field. The On-close variants also reset m_nPopup to
 * 0; a PopupClear-driven close does not.
 */
using UnityEngine;
using UnityEngine.UI;
using ClientCommon;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using ClientCommon.PacketData;
using DG.Tweening;

/// <summary>
/// 마을 UI 클래스
/// </summary>
public partial class GameUI : MonoBehaviour
{
	#region 강화석 조합
	public void CloseRefineryPopup()
	{
		// Unregistering first means a later PopupClear broadcast will not call this method again
		// for an already destroyed popup.
		PopupClear -= new SceneChangeDelegate(CloseRefineryPopup);

		// Lets the popup clear its own state while its GameObject still exists.
		m_popRefineryCtrl.DestroyRefinery();
		m_popRefineryCtrl.SetPopupPageEvent -= new PopupRefineryControl.SetPopupPageDelegate(SetPopupPage);
		m_popRefineryCtrl.SendEnchantGearEvent -= new PopupRefineryControl.SendEnchantGearDelegate(SendEnchantGear);
		m_popRefineryCtrl.SendEnchantGearElementalEvent -= new PopupRefineryControl.SendEnchantGearElementalDelegate(SendGearAttributeEnchant);
		m_popRefineryCtrl.SendComposeGearEvent -= new PopupRefineryControl.SendComposeGearDelegate(SendComposeGear);
		m_popRefineryCtrl.SendInheritGearEnchantLevelEvent -= new PopupRefineryControl.SendInheritGearEnchantLevelDelegate(SendInheritGearEnchantLevel);
		m_popRefineryCtrl.SendInheritGearAttrEnchantLevelEvent -= new PopupRefineryControl.SendInheritGearAttrEnchantLevelDelegate(SendInheritGearAttrEnchantLevel);
		m_popRefineryCtrl.SendInheritGearRuneEvent -= new PopupRefineryControl.SendInheritGearRuneDelegate(SendInheritGearRune);
		m_popRefineryCtrl.SendCreateJewelEvent -= new PopupRefineryControl.SendCreateJewelDelegate(SendCreateJewel);
		m_popRefineryCtrl.SendCreateShiningOrichalcumEvent -= new PopupRefineryControl.SendCreateShiningOrichalcumDelegate(SendCreateShiningOrichalcum);
		m_popRefineryCtrl.SendCreateMarbleEvent -= new PopupRefineryControl.SendCreateMarbleDelegate(SendCreateMarble);
		m_popRefineryCtrl.IsMenuActivateEvent -= new PopupRefineryControl.IsMenuActivate(IsMenuActivated);
		m_popRefineryCtrl.ToggleMainCameraEvent -= new PopupRefineryControl.ToggleMainCameraDelegate(ToggleMainCamera);
		m_popRefineryCtrl.PlaySound -= new PopupRefineryControl.PlaySoundDelegate(PlaySound);
		m_popRefineryCtrl.ToastingEvent -= new PopupRefineryControl.ToastingDelegate(DisplayToastMessage);
		m_popRefineryCtrl.OpenGetWayEvent -= new PopupRefineryControl.OpenGetWayDelegate(OpenGetWayPopup);

		// Three handlers hang on this one event, and each -= removes only one matching entry, so
		// all three removals are needed.
		m_popRefineryCtrl.UpdateBattlePowerEvent -= new PopupRefineryControl.UpdateBattlePowerDelegate(DisplayBattlePower);
		m_popRefineryCtrl.UpdateBattlePowerEvent -= new PopupRefineryControl.UpdateBattlePowerDelegate(SetBattlePower);
		m_popRefineryCtrl.UpdateBattlePowerEvent -= new PopupRefineryControl.UpdateBattlePowerDelegate(SetHP);

		m_popRefineryCtrl.SendEnchantRuneEvent -= new PopupRefineryControl.SendEnchantRuneDelegate(SendGearRuneEnchant);
		m_popRefineryCtrl.GoUltimateRefinery -= new PopupRefineryControl.GoUltimateRefineryDelegate(OnGoUltimateRefinery);

		// Unity's Destroy only takes effect at the end of the frame, so unparenting takes the
		// panel out of the canvas hierarchy at once.
		m_popRefineryCtrl.transform.SetParent(null);
		Destroy(m_popRefineryCtrl.transform.gameObject);
		// Clearing the field immediately lets checks against m_popRefineryCtrl see the popup as
		// gone in this same frame, before Destroy has run.
		m_popRefineryCtrl = null;
		ToggleMainCamera(true);

		// Runs after the instance is released, so the assets it used are no longer referenced by
		// it.
		UnloadUnusedAssets(false);
	}

	public void SendEnchantGear(string sAccountGearId, bool bOwnFristUse, bool bIsProtection, int nAssistantItemId)
	{
		// The server's answer comes back through UpdateEnchantGear.
		_controller.SendEnchantGear(sAccountGearId, bOwnFristUse, bIsProtection, nAssistantItemId);
	}

	public void SendUltimateGearNormalEnchant(string sTargetGearId, string sMaterialGearId, int nSubMaterialItemId, bool bUseOwn)
	{
		// The result returns through UpdateUltimateGearNormalEnchant.
		_controller.SendUltimateGearNoramlEnchant(sTargetGearId, sMaterialGearId, nSubMaterialItemId, bUseOwn);
	}

	/// <summary>
	/// Server result for a normal enchant. The popup and tutorial are null-checked, so a result
	/// that arrives after either has closed is simply not forwarded to it. The delayed notice still
	/// runs either way.
	/// </summary>
	public void UpdateEnchantGear(int nEnchantLevel, bool bOwned, bool bIsSuccess)
	{
		if (m_popRefineryCtrl != null)
		{
			m_popRefineryCtrl.UpdateEnchantGear(nEnchantLevel, bOwned, bIsSuccess);
		}

		if (m_tutorialCtrl != null)
		{
			// 튜토리얼 강화 처리
			m_tutorialCtrl.UpdateEnchantGear();
		}

		// 환상 강화석 조합 시 사운드 방지를 위해 코루틴 호출 딜레이
		if (enchantGearCoroutine != null)
		{
			// Stop-then-start keeps at most one pending NoticeEnchantGear. If three results arrive
			// in a burst, the first two coroutines are stopped and only the one started for the
			// third completes.
			StopCoroutine(enchantGearCoroutine);
		}
		enchantGearCoroutine = StartCoroutine(NoticeEnchantGear());
	}

	/// <summary>
	/// Shares enchantGearCoroutine with UpdateEnchantGear, so a normal enchant result and an
	/// ultimate enchant result also cancel each other's pending notice.
	/// </summary>
	public void UpdateUltimateGearNormalEnchant(PDAccountHeroGearEx accountHeroGear)
	{
		if (m_popRefineryCtrl != null)
		{
			m_popRefineryCtrl.UpdateUltimateGearNormalEnchant(accountHeroGear);
		}

		// 환상 강화석 조합 시 사운드 방지를 위해 코루틴 호출 딜레이
		if (enchantGearCoroutine != null)
		{
			StopCoroutine(enchantGearCoroutine);
		}
		enchantGearCoroutine = StartCoroutine(NoticeEnchantGear());
	}
	#region 각성
	public void SendUltimateAwakeGear(string sAccountGearId, bool bOwnFristUse, int nAssistantItemId)
	{
		// The result reaches only the ultimate refinery popup, through UpdateUltimateAwakeGear.
		_controller.SendUltimateAwakeGear(sAccountGearId, bOwnFristUse, nAssistantItemId);
	}

	public void UpdateUltimateAwakeGear(int nAwakeningLevel, bool bOwned, bool bIsSuccess)
	{
		// If the ultimate popup is closed, the awakening result is dropped.
		if (m_popUltimateRefineryCtrl != null)
		{
			m_popUltimateRefineryCtrl.UpdateUltimateAwakeGear(nAwakeningLevel, bOwned, bIsSuccess);
		}
	}
	#endregion

	public void SendComposeGear(string sMainGearId, string sSubGearId1, string sSubGearId2, bool bOwnFirstUse, int assistantItemId)
	{
		// The result is handled by UpdateComposeGear.
		_controller.SendComposeGear(sMainGearId, sSubGearId1, sSubGearId2, bOwnFirstUse, assistantItemId);
	}

	public void SendUltimateComposeGear(string sMainGearId, string sSubGearId1, string sSubGearId2, bool bOwnFirstUse, int assistantItemId, bool isProtectionUse)
	{
		// The result is handled by UpdateUltimateComposeGear.
		_controller.SendUltimateComposeGear(sMainGearId, sSubGearId1, sSubGearId2, bOwnFirstUse, assistantItemId, isProtectionUse);		
	}

	public void UpdateComposeGear(int nGearId, bool bOwned, PDAccountHeroGearAttribute[] pdAccountHeroGearAttribute)
	{
		// Not null-checked, unlike UpdateEnchantGear, so the refinery popup must still be open
		// when this result arrives.
		m_popRefineryCtrl.UpdateComposeGear(nGearId, bOwned, pdAccountHeroGearAttribute);

		if (m_tutorialCtrl != null)
		{
			// 튜토리얼 조합 처리
			m_tutorialCtrl.UpdateComposeGear();
		}
	}

	public void UpdateUltimateComposeGear(int nGearId, int nGrade, int nAwakeLevel, bool bOwned, PDAccountHeroGearAttribute[] pdAccountHeroGearAttribute, bool bIsSuccess)
	{
		// Likewise, the ultimate refinery popup must be open here.
		m_popUltimateRefineryCtrl.UpdateUltimateComposeGear(nGearId, nGrade, nAwakeLevel, bOwned, pdAccountHeroGearAttribute, bIsSuccess);
	}

	public void SendInheritGearEnchantLevel(string sExtractionGearId, string sInheritGearId, bool bOwned, bool bUseDia)
	{
		// The reply comes back through UpdateInheritGearEnchantLevel.
		_controller.SendInheritGearEnchantLevel(sExtractionGearId, sInheritGearId, bOwned, bUseDia);
	}

	/// <summary>
	/// Routing depends only on m_popRefineryCtrl. When it is null, the ultimate popup must be
	/// non-null or the call throws. When both popups are open, the normal refinery receives the
	/// result.
	/// </summary>
	public void UpdateInheritGearEnchantLevel(int nExtractionEnchantLevel, int nExtractionAwakeningLevel, int nInheritEnchantLevel, int nInheritAwakeningLevel, bool bOwned, bool bSuccess = true)
	{
		// 궁극 제련의 전승 화면에서 보낸 명령이면 그 화면으로
		if (m_popRefineryCtrl == null)
			m_popUltimateRefineryCtrl.UpdateInheritGearEnchantLevel(nExtractionEnchantLevel, nExtractionAwakeningLevel, nInheritEnchantLevel, nInheritAwakeningLevel, bOwned, bSuccess);
		else
			m_popRefineryCtrl.UpdateInheritGearEnchantLevel(nExtractionEnchantLevel, nExtractionAwakeningLevel, nInheritEnchantLevel, nInheritAwakeningLevel, bOwned, bSuccess);
	}

	/// <summary>
	/// The reply comes back through UpdateInheritGearAttrEnchantLevel.
	/// </summary>
	public void SendInheritGearAttrEnchantLevel(string sExtractionGearId, string sInheritGearId, bool bOwned, bool bUseDia)
	{
		_controller.SendInheritGearAttrEnchantLevel(sExtractionGearId, sInheritGearId, bOwned, bUseDia);
	}

	/// <summary>
	/// Uses the same routing rule as UpdateInheritGearEnchantLevel: the normal refinery first,
	/// otherwise the ultimate popup.
	/// </summary>
	public void UpdateInheritGearAttrEnchantLevel(int nExtractionGearAttrEnchantLevel, int nInheritGearAttrEnchantLevel, bool bOwned, bool bSuccess = true)
	{
		// 궁극 제련의 전승 화면에서 보낸 명령이면 그 화면으로
		if (m_popRefineryCtrl == null)
			m_popUltimateRefineryCtrl.UpdateInheritGearAttrEnchantLevel(nExtractionGearAttrEnchantLevel, nInheritGearAttrEnchantLevel, bOwned, bSuccess);
		else
			m_popRefineryCtrl.UpdateInheritGearAttrEnchantLevel(nExtractionGearAttrEnchantLevel, nInheritGearAttrEnchantLevel, bOwned, bSuccess);
	}

	/// <summary>
	/// The reply comes back through UpdateInheritGearRune.
	/// </summary>
	public void SendInheritGearRune(string sExtractionGearId, string sInheritGearId, bool bOwned, bool bUseDia)
	{
		_controller.SendInheritGearRune(sExtractionGearId, sInheritGearId, bOwned, bUseDia);
	}

	/// <summary>
	/// Uses the same routing rule; the rune arrays are passed through untouched.
	/// </summary>
	public void UpdateInheritGearRune(PDAccountHeroGearRune[] extractionGearRunes, PDAccountHeroGearRune[] inheritGearRunes, bool inheritGearOwned, bool bSuccess = true)
	{
		// 궁극 제련의 전승 화면에서 보낸 명령이면 그 화면으로
		if (m_popRefineryCtrl == null)
			m_popUltimateRefineryCtrl.UpdateInheritGearRune(extractionGearRunes, inheritGearRunes, inheritGearOwned, bSuccess);
		else
			m_popRefineryCtrl.UpdateInheritGearRune(extractionGearRunes, inheritGearRunes, inheritGearOwned, bSuccess);
	}

	public void SendCreateJewel(int nItemId, bool bOwned)
	{
		// The reply comes back through UpdateCreateJewel, which assumes the refinery popup is
		// open.
		_controller.SendCreateJewel(nItemId, bOwned);
	}

	public void UpdateCreateJewel()
	{
		m_popRefineryCtrl.UpdateCreateJewel();
	}

	public void SendCreateShiningOrichalcum(bool bOwned)
	{
		// The reply comes back through UpdateCreateShiningOrichalcum.
		_controller.SendCreateShiningOrichalcume(bOwned);
	}

	public void UpdateCreateShiningOrichalcum()
	{
		m_popRefineryCtrl.UpdateCreateShiningOrichalcum();
	}

	/// <summary>
	/// The reply comes back through UpdateCreateMarble.
	/// </summary>
	public void SendCreateMarble(bool bUseOwn)
	{
		_controller.SendCreateMarble(bUseOwn);
	}

	public void UpdateCreateMarble(bool bIsSuccess) {
		// The refinery popup must be open.
		m_popRefineryCtrl.UpdateCreateMarble(bIsSuccess);

		// The marble popup opens only when MarbleInventorySlotList holds at least one entry; with
		// a count of 0 nothing further opens.
		if (MarbleInventorySlotList.Count > 0) {
			OpenMarblePopup();
		}
    }

	/// <summary>
	/// Relies on OpenRefineryPopup leaving m_popRefineryCtrl set by the time it returns.
	/// accountHeroGearId must not be null because .Length is read. The default empty string selects
	/// the overload that takes no gear.
	/// </summary>
	public void ShortCutRefinery(int nCombinationIndex, string accountHeroGearId="")
	{
		// If m_popRefineryCtrl is still null after this call, the shortcut lines below throw.
		OpenRefineryPopup();

		if (accountHeroGearId.Length == 0) {
			m_popRefineryCtrl.ShortCutRefinery(nCombinationIndex);
        } else {
			m_popRefineryCtrl.ShortCutRefinery(nCombinationIndex, accountHeroGearId);
		}
	}

	/// <summary>
	/// Follows the same pattern as ShortCutRefinery, but for the ultimate refinery popup.
	/// </summary>
	public void ShortCutUltimateRefinery(int nCombinationIndex, string accountHeroGearId="")
	{
		OpenUltimateRefineryPopup();

		if (accountHeroGearId.Length == 0) {
			m_popUltimateRefineryCtrl.ShortCutUltimateRefinery(nCombinationIndex);
		} else {
			m_popUltimateRefineryCtrl.ShortCutUltimateRefinery(nCombinationIndex, accountHeroGearId);
		}
	}
	#endregion

	#region 원격 거래소

	/* 원격 거래소를 연다.  */
	public void OpenExchangeShopPopup()
	{
		// The town redirect is offered only when all three conditions hold: the player is outside
		// town, the exchange tutorial flag is set, and TotalLevel is below
		// RemoteMarketAvailableLevel. For example, level 30 against a requirement of 40 in a field
		// shows the confirm dialog, while the same player in town gets the shop.
		if ( (InGameController.Inst.Location != PlayerLocation.Town) && m_bIsFinishedExchangeShopTutorial && (Config.instance.SelectedPlayCharacter.TotalLevel < Config.instance.GameConfig.RemoteMarketAvailableLevel) ) {
			Confirm(string.Format(Config.instance.Dic["A02_TXT_151"], Config.instance.GameConfig.RemoteMarketAvailableLevel), Config.instance.Dic["A02_BTN_074"], Config.instance.Dic["A02_BTN_075"], TeleportTownDelay);

		} else { 
			// Guards against reopening: a second call while the shop exists returns without
			// building another instance.
			if (m_popExchangeShopCtrl != null)
			{
				return;
			}

			// The main camera is switched off while the shop is shown; CloseExchangeShopPopup
			// switches it back on.
			ToggleMainCamera(false);

			Debug.Log("OpenExchangePopup");
			GameObject goContent = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_exchangeshop", "PanelPopupExchangeShop"));
			RectTransform rtGoContent = goContent.transform.GetComponent<RectTransform>();
			rtGoContent.name = "PanelPopupExchangeShop";
			// SetParent keeps the world position by default, which can change local values. The
			// resets that follow restore zero position, rotation and unit scale.
			rtGoContent.SetParent(m_trnfCanvas);
			rtGoContent.anchoredPosition3D = new Vector3(0f, 0f, 0f);
			// Zero offsets place the panel's edges exactly on its anchors.
			rtGoContent.offsetMax = new Vector2(0f, 0f);
			rtGoContent.offsetMin = new Vector2(0f, 0f);
			rtGoContent.localScale = new Vector3(1f, 1f, 1f);
			rtGoContent.localEulerAngles = new Vector3(0f, 0f, 0f);

			m_popExchangeShopCtrl = rtGoContent.GetComponent<PopupExchangeShopControl>();
			Button btnClose = rtGoContent.Find("PopupBackground/ButtonClose").GetComponent<Button>();
			// RemoveAllListeners clears only script-added listeners. The sound is added before the
			// close handler, and listeners run in the order added.
			btnClose.onClick.RemoveAllListeners();
			btnClose.onClick.AddListener(PlayButtonSound);
			btnClose.onClick.AddListener(OnCloseExchangeShopPopup);

			// Each subscription here has a matching removal in CloseExchangeShopPopup, so the two
			// lists should be changed together.
			m_popExchangeShopCtrl.SendSearchMarketProductsEvent += new PopupExchangeShopControl.SendSearchMarketProductsDelegate(SendSearchMarketProducts);
			m_popExchangeShopCtrl.SendAddMarketProductEvent += new PopupExchangeShopControl.SendAddMarketProductDelegate(SendAddMarketProduct);
			m_popExchangeShopCtrl.SendGearDetailMarketProductEvent += new PopupExchangeShopControl.SendGearDetailMarketProductDelegate(SendGearDetailMarketProduct);
			m_popExchangeShopCtrl.SendPetDetailMarketProductEvent += new PopupExchangeShopControl.SendPetDetailMarketProductDelegate(SendPetDetailMarketProduct);
			m_popExchangeShopCtrl.SendBuyMarketProductEvent += new PopupExchangeShopControl.SendBuyMarketProductDelegate(SendBuyMarketProduct);
			m_popExchangeShopCtrl.SendMarketProductsEvent += new PopupExchangeShopControl.SendMarketProductsDelegate(SendMarketProducts);
			m_popExchangeShopCtrl.SendMarketProductEvent += new PopupExchangeShopControl.SendMarketProductDelegate(SendMarketProduct);
			m_popExchangeShopCtrl.SendCancelMarketProductEvent += new PopupExchangeShopControl.SendCancelMarketProductDelegate(SendCancelMarketProduct);
			m_popExchangeShopCtrl.SendReceivedMarketProductEvent += new PopupExchangeShopControl.SendReceivedMarketProductDelegate(SendReceivedMarketProduct);
			m_popExchangeShopCtrl.SendMarketProductLogsEvent += new PopupExchangeShopControl.SendMarketProductLogsDelegate(SendMarketProductLogs);
			m_popExchangeShopCtrl.SendArrangeInventoryEvent += new PopupExchangeShopControl.SendArrangeInventoryDelegate(OnArrangeInventory);
			m_popExchangeShopCtrl.SendArrangePetInventoryEvent += new PopupExchangeShopControl.SendArrangePetInventoryDelegate(SendArrangePetInventory);
			m_popExchangeShopCtrl.PlaySound += new PopupExchangeShopControl.PlaySoundDelegate(PlaySound);
			m_popExchangeShopCtrl.ToastingEvent += new PopupExchangeShopControl.ToastingDelegate(DisplayToastMessage);
			m_popExchangeShopCtrl.OpenGetWayEvent += new PopupExchangeShopControl.OpenGetWayDelegate(OpenGetWayPopup);
			
			// Lets a PopupClear broadcast close the shop; CloseExchangeShopPopup removes this
			// registration again.
			PopupClear += new SceneChangeDelegate(CloseExchangeShopPopup);
			
			// Called after all events are wired, so any event the popup raises on entry already
			// has a handler.
			m_popExchangeShopCtrl.EntryAction();
			m_nPopup = (int)Popup.ExchangeShop;
		}
	}

	public void TeleportTownDelay()
	{
		// Used as the confirm callback. The player's auto mode is stopped before the town trip
		// starts.
		InGameController.Inst.FindPlayer().GetComponent<PlayerControl>().StopAuto(false);
		// Invoke looks up the method by name, so renaming TeleportTown would break this call
		// without any compile error.
		Invoke("TeleportTown", 1.0f);
	}

	public void TeleportTownDelay(bool bShowVarietyMarket)
	{
		InGameController.Inst.FindPlayer().GetComponent<PlayerControl>().StopAuto(bShowVarietyMarket);
		// Behaves like the parameterless overload, but passes the flag on to StopAuto.
		Invoke("TeleportTown", 1.0f);
	}

	private void TeleportTown()
	{
		// Town is the continent with id 0. If ContinentList has no such entry, Find returns null
		// and the position reads below throw.
		int nTownContinentId = 0;
		Continent teleportContinent = Config.instance.ContinentList.Find(delegate(Continent match) {
			return match.ContinentId == nTownContinentId;
		});

		VIPLevel vipLevel = Config.instance.SelectedPlayCharacter.GetMyVIPLevel();
		// Characters with no VIP level, or a VIP level without TeleportEnabled, walk to the town
		// start point by auto-move. Everyone else teleports there with the character's stored
		// rotation.
		if ((vipLevel == null) || (!vipLevel.TeleportEnabled))
		{
			InGameController.Inst.FindPlayer().playerControl.AutoMoveTarget(nTownContinentId, new Vector3(teleportContinent.StartXPosition, teleportContinent.StartYPosition, teleportContinent.StartZPosition), 3.0f, false);
		}
		else
		{
			Teleport(nTownContinentId, new Vector3(teleportContinent.StartXPosition, teleportContinent.StartYPosition, teleportContinent.StartZPosition), Config.instance.SelectedPlayCharacter.TeleportRotationY);
		}
	}

	public void OnCloseExchangeShopPopup() {
		// This close path clears m_nPopup; the PopupClear path calls CloseExchangeShopPopup
		// directly and leaves it unchanged.
		m_nPopup = 0;
		CloseExchangeShopPopup();
	}

	public void CloseExchangeShopPopup()
	{
		// Mirrors OpenExchangeShopPopup: it unregisters, removes every event handler, detaches and
		// destroys the panel, clears the field and restores the camera. m_popExchangeShopCtrl must
		// be set.
		PopupClear -= new SceneChangeDelegate(CloseExchangeShopPopup);

		m_popExchangeShopCtrl.SendSearchMarketProductsEvent -= new PopupExchangeShopControl.SendSearchMarketProductsDelegate(SendSearchMarketProducts);
		m_popExchangeShopCtrl.SendAddMarketProductEvent -= new PopupExchangeShopControl.SendAddMarketProductDelegate(SendAddMarketProduct);
		m_popExchangeShopCtrl.SendGearDetailMarketProductEvent -= new PopupExchangeShopControl.SendGearDetailMarketProductDelegate(SendGearDetailMarketProduct);
		m_popExchangeShopCtrl.SendPetDetailMarketProductEvent -= new PopupExchangeShopControl.SendPetDetailMarketProductDelegate(SendPetDetailMarketProduct);
		m_popExchangeShopCtrl.SendBuyMarketProductEvent -= new PopupExchangeShopControl.SendBuyMarketProductDelegate(SendBuyMarketProduct);
		m_popExchangeShopCtrl.SendMarketProductsEvent -= new PopupExchangeShopControl.SendMarketProductsDelegate(SendMarketProducts);
		m_popExchangeShopCtrl.SendMarketProductEvent -= new PopupExchangeShopControl.SendMarketProductDelegate(SendMarketProduct);
		m_popExchangeShopCtrl.SendCancelMarketProductEvent -= new PopupExchangeShopControl.SendCancelMarketProductDelegate(SendCancelMarketProduct);
		m_popExchangeShopCtrl.SendReceivedMarketProductEvent -= new PopupExchangeShopControl.SendReceivedMarketProductDelegate(SendReceivedMarketProduct);
		m_popExchangeShopCtrl.SendMarketProductLogsEvent -= new PopupExchangeShopControl.SendMarketProductLogsDelegate(SendMarketProductLogs);
		m_popExchangeShopCtrl.SendArrangeInventoryEvent -= new PopupExchangeShopControl.SendArrangeInventoryDelegate(OnArrangeInventory);
		m_popExchangeShopCtrl.SendArrangePetInventoryEvent -= new PopupExchangeShopControl.SendArrangePetInventoryDelegate(SendArrangePetInventory);
		m_popExchangeShopCtrl.PlaySound -= new PopupExchangeShopControl.PlaySoundDelegate(PlaySound);
		m_popExchangeShopCtrl.ToastingEvent -= new PopupExchangeShopControl.ToastingDelegate(DisplayToastMessage);
		m_popExchangeShopCtrl.OpenGetWayEvent -= new PopupExchangeShopControl.OpenGetWayDelegate(OpenGetWayPopup);

		m_popExchangeShopCtrl.transform.SetParent(null);
		Destroy(m_popExchangeShopCtrl.transform.gameObject);
		m_popExchangeShopCtrl = null;
		ToggleMainCamera(true);

		UnloadUnusedAssets(false);
	}

	public void SendSearchMarketProducts(bool bNameAsc, bool bPriceAsc, bool bTierAsc, bool bPerPriceAsc, int nCategoryId1, int nCategoryId2, int nCategoryId3, int nPage, int nPaymentType, int nRowsPerPage, int nSearchGrade, string sSearchWord)
	{
		// All search and sort parameters are forwarded unchanged; the results arrive in
		// UpdateSearchMarketProducts.
		_controller.SendSearchMarketProducts(bNameAsc, bPriceAsc, bTierAsc, bPerPriceAsc, nCategoryId1, nCategoryId2, nCategoryId3, nPage, nPaymentType, nRowsPerPage, nSearchGrade, sSearchWord);
	}

	public void UpdateSearchMarketProducts(PDSearchMarketProductItem[] searchMarketProducts, int nTotalCount, int nPage)
	{
		// Most exchange Update methods assume the shop is still open and do not check the field.
		m_popExchangeShopCtrl.UpdateSearchMarketProducts(searchMarketProducts, nTotalCount, nPage);
	}

	public void SendGearDetailMarketProduct(string productId)
	{
		_controller.SendGearDetailMarketProduct(productId);
	}

	public void UpdateGearDetailMarketProduct(HeroGear heroGear)
	{
		m_popExchangeShopCtrl.UpdateGearDetailMarketProduct(heroGear);
	}

	public void SendPetDetailMarketProduct(string productId)
	{
		_controller.SendPetDetailMarketProduct(productId);
	}

	public void UpdatePetDetailMarketProduct(HeroPet heroPet)
	{
		m_popExchangeShopCtrl.UpdatePetDetailMarketProduct(heroPet);
	}

	public void SendBuyMarketProduct(string productId)
	{
		// Purchase is gated on level. With a MarketPurchaseLimitLevel of 20, a level 19 character
		// gets a toast showing 20 and no request is sent, while level 20 proceeds.
		if (Config.instance.SelectedPlayCharacter.TotalLevel < Config.instance.GameConfig.MarketPurchaseLimitLevel)
		{
			DisplayToastMessage(string.Format(Config.instance.Dic["A24_TXT_065"], Config.instance.GameConfig.MarketPurchaseLimitLevel), 0, ToastPosition.Center);
			return;
		}
		else
		{
			_controller.SendBuyMarketProduct(productId);
		}
	}

	public void UpdateBuyMarketProduct()
	{
		// After a purchase, the marble popup opens when marble slots are present.
		m_popExchangeShopCtrl.UpdateBuyMarketProduct();

		if (MarbleInventorySlotList.Count > 0) {
			OpenMarblePopup();
		}
	}

	public void NotFoundProduct()
	{
		// Handles a product the server could not find: a toast is shown and the shop is asked to
		// search again, so its list reflects current stock.
		DisplayToastMessage(Config.instance.Dic["A24_TXT_011"], 0, ToastPosition.Center);

		// 구매 실패시 목록 다시 불러오기
		m_popExchangeShopCtrl.SendSearchMarketProducts();
		return;
	}

	public void SendAddMarketProduct(int nCount, int nInvenSlotNo, int nPaymentType, long lPrice, int nType, int nUnownGold)
	{
		// Listing an item is gated by MarketRegistLimitLevel in the same way as buying.
		if (Config.instance.SelectedPlayCharacter.TotalLevel < Config.instance.GameConfig.MarketRegistLimitLevel)
		{
			DisplayToastMessage(string.Format(Config.instance.Dic["A24_TXT_064"], Config.instance.GameConfig.MarketRegistLimitLevel), 0, ToastPosition.Center);
			return;
		}
		else
		{
			_controller.SendAddMarketProduct(nCount, nInvenSlotNo, nPaymentType, lPrice, nType, nUnownGold);
		}
	}

	public void UpdateAddMarketProduct()
	{
		m_popExchangeShopCtrl.UpdateAddMarketProduct();
	}

	public void SendMarketProducts()
	{
		_controller.SendMarketProducts();
	}

	/// <summary>
	/// This is the only exchange result that null-checks the shop, so it can run with the shop
	/// closed. The sold scan always runs, and marketProducts must not be null.
	/// </summary>
	public void UpdateMarketProducts(PDMarketProductItem[] marketProducts)
	{
		bool soldOut = false;
		if (m_popExchangeShopCtrl != null)
		{
			m_popExchangeShopCtrl.UpdateMarketProducts(marketProducts);
		}
		// Stops at the first SALESED item. For statuses [listed, SALESED, listed] the loop breaks
		// at index 1 with soldOut true; an empty array leaves it false.
		for (int i = 0; i < marketProducts.Length; i++) {
			if (marketProducts[i].status == (int)MarketProductItemStatusType.SALESED) {
				soldOut = true;
				break;
			}
		}
		NoticeProductSold(soldOut);
	}

	public void SendMarketProduct(string productId)
	{
		_controller.SendMarketProduct(productId);
	}

	public void UpdateMarketProduct(PDMarketProductItem marketProduct)
	{
		m_popExchangeShopCtrl.UpdateMarketProduct(marketProduct);
	}

	public void SendCancelMarketProduct(string productId)
	{
		_controller.SendCancelMarketProduct(productId);
	}

	public void UpdateCancelMarketProduct()
	{
		m_popExchangeShopCtrl.UpdateCancelMarketProduct();
	}

	public void SendReceivedMarketProduct(string productId)
	{
		_controller.SendReceivedMarketProduct(productId);
	}

	public void UpdateReceivedMarketProduct()
	{
		m_popExchangeShopCtrl.UpdateReceivedMarketProduct();
	}

	public void SendMarketProductLogs()
	{
		_controller.SendMarketProductLogs();
	}

	public void UpdateMarketProductLogs(PDMarketProductLogItem[] marketProductLogs)
	{
		m_popExchangeShopCtrl.UpdateMarketProductLogs(marketProductLogs);
	}
	#endregion

	#region 다이아 상점

	/// <summary>
	/// The diamond shop uses the same guard and layout as the exchange shop. It wires only
	/// PlaySound and does not toggle the main camera.
	/// </summary>
	public void OpenMarketPopup()
	{
		if (m_popShopCtrl != null)
		{
			return;
		}

		Debug.Log("OpenMarketPopup");
		GameObject goContent = Instantiate(Config.instance.LoadBundleAsset<GameObject>("popup", "PanelPopupShop"));
		RectTransform rtGoContent = goContent.transform.GetComponent<RectTransform>();
		rtGoContent.name = "PanelPopupShop";
		rtGoContent.SetParent(m_trnfCanvas);
		rtGoContent.anchoredPosition3D = new Vector3(0f, 0f, 0f);
		rtGoContent.offsetMax = new Vector2(0f, 0f);
		rtGoContent.offsetMin = new Vector2(0f, 0f);
		rtGoContent.localScale = new Vector3(1f, 1f, 1f);
		rtGoContent.localEulerAngles = new Vector3(0f, 0f, 0f);

		m_popShopCtrl = rtGoContent.GetComponent<PopupShopControl>();
		Button btnClose = rtGoContent.Find("PopupBackground/ButtonClose").GetComponent<Button>();
		btnClose.onClick.RemoveAllListeners();
		btnClose.onClick.AddListener(PlayButtonSound);
		btnClose.onClick.AddListener(OnCloseMarketPopup);
		m_popShopCtrl.PlaySound += new PopupShopControl.PlaySoundDelegate(PlaySound);

		PopupClear += new SceneChangeDelegate(CloseMarketPopup);
		
		m_nPopup = (int)Popup.Shop;
    }

	public void OnCloseMarketPopup() {
		m_nPopup = 0;

		CloseMarketPopup();
    }

	/// <summary>
	/// The main camera is not restored here, matching OpenMarketPopup, which never turned it off.
	/// </summary>
	public void CloseMarketPopup()
	{
		m_popShopCtrl.PlaySound -= new PopupShopControl.PlaySoundDelegate(PlaySound);
		PopupClear -= new SceneChangeDelegate(CloseMarketPopup);

		m_popShopCtrl.transform.SetParent(null);
		Destroy(m_popShopCtrl.transform.gameObject);
		m_popShopCtrl = null;

		UnloadUnusedAssets(false);
	}
	#endregion

	#region 다양한 거래소
	/// <summary>
	/// Does not build the popup itself. If none is open, it shows loading and requests limited
	/// product master info for the FASHION category.
	/// </summary>
	public void SendVarietyMarketLimitedProduct(int toggleNum = -1)
	{
		if (m_popVarietyShopCtrl != null)
		{
			return;
		}

		SetLoading(true, true);
		SendLimitedProductMasterInfo((int)VarietyShopCategoryId.FASHION);
	}

	/// <summary>
	/// Unlike the diamond shop, this popup turns the main camera off and calls SetBackground on the
	/// new panel before its controller is looked up.
	/// </summary>
	private void OpenVarietyMarketPopup()
	{
		if (m_popVarietyShopCtrl != null)
		{
			return;
		}

		Debug.Log("OpenVarietyMarketPopup");

		ToggleMainCamera(false);

		GameObject goContent = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_shop", "PanelPopupVarietyShop"));
		RectTransform rtGoContent = goContent.transform.GetComponent<RectTransform>();
		rtGoContent.name = "PanelPopupVarietyShop";
		rtGoContent.SetParent(m_trnfCanvas);
		rtGoContent.anchoredPosition3D = new Vector3(0f, 0f, 0f);
		rtGoContent.offsetMax = new Vector2(0f, 0f);
		rtGoContent.offsetMin = new Vector2(0f, 0f);
		rtGoContent.localScale = new Vector3(1f, 1f, 1f);
		rtGoContent.localEulerAngles = new Vector3(0f, 0f, 0f);

		SetBackground(rtGoContent);
		
		m_popVarietyShopCtrl = rtGoContent.GetComponent<PopupVarietyShopControl>();
		Button btnClose = rtGoContent.Find("PopupBackground/ButtonClose").GetComponent<Button>();
		btnClose.onClick.RemoveAllListeners();
		btnClose.onClick.AddListener(PlayButtonSound);
		btnClose.onClick.AddListener(OnCloseVarietyMarketPopup);
		m_popVarietyShopCtrl.PlaySound += new PopupVarietyShopControl.PlaySoundDelegate(PlaySound);
		PopupClear += new SceneChangeDelegate(CloseVarietyMarketPopup);
		
		m_nPopup = (int)Popup.ShopVariety;
	}

	public void OnCloseVarietyMarketPopup() {
		m_nPopup = 0;

		CloseVarietyMarketPopup();
    }

	/// <summary>
	/// Mirrors OpenVarietyMarketPopup, including turning the main camera back on;
	/// m_popVarietyShopCtrl must be set.
	/// </summary>
	public void CloseVarietyMarketPopup()
	{
		PopupClear -= new SceneChangeDelegate(CloseVarietyMarketPopup);
		m_popVarietyShopCtrl.PlaySound -= new PopupVarietyShopControl.PlaySoundDelegate(PlaySound);
		m_popVarietyShopCtrl.transform.SetParent(null);
		Destroy(m_popVarietyShopCtrl.transform.gameObject);
		m_popVarietyShopCtrl = null;

		ToggleMainCamera(true);

		UnloadUnusedAssets(false);
	}
	#endregion
}
