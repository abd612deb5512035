/*
 * Opens and closes several popups, restores a remembered popup from a numeric code, and runs the
 * stat and gear change flow. Popups are opened only when their control field is null; that field
 * holds the live control until the matching Close method destroys the object and clears it.
 * Opening a popup also subscribes its Close method to PopupClear, so clearing all popups shuts it
 * too. Each stat or gear request first snapshots battle power with SaveCurrentBattlePower and then
 * sends through _controller. The matching Update method calls DisplayBattlePower to toast the
 * difference, then refreshes the HUD values and the character popup.
 */
using System;
using ClientCommon.PacketData;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public partial class GameUI : MonoBehaviour
{
	/// <summary>
	/// Only one dungeon talk popup can exist at a time, because a non-null m_popDungeonTalkCtrl
	/// makes this return at once. The prefab is loaded from the "popup" bundle, placed under
	/// m_trnfCanvas, reset to zero position, rotation and offsets with unit scale, and then given
	/// the scripts to start the talk.
	/// </summary>
	public void OpenDungeonTalkPopup(TalkScriptElement[] scripts)
	{
		if (this.m_popDungeonTalkCtrl != null)
		{
			return;
		}
		Transform trnfDungeonTalk = UnityEngine.Object.Instantiate<GameObject>(Config.instance.LoadBundleAsset<GameObject>("popup", "PanelPopupDungeonTalk")).transform;
		if (trnfDungeonTalk == null)
		{
			Debug.Log("OpenDungeonTalkPopup::trnfDungeonTalk is null.");
		}
		trnfDungeonTalk.SetParent(this.m_trnfCanvas);
		trnfDungeonTalk.transform.position = Vector3.zero;
		trnfDungeonTalk.transform.localScale = Vector3.one;
		RectTransform rectTransform = trnfDungeonTalk.GetComponent<RectTransform>();
		rectTransform.name = "PanelPopupNpcTalk";
		rectTransform.SetParent(this.m_trnfCanvas);
		rectTransform.anchoredPosition3D = new Vector3(0f, 0f, 0f);
		rectTransform.offsetMax = new Vector3(0f, 0f);
		// With both offsets at zero, the rect's edges sit exactly on its anchors.
		rectTransform.offsetMin = new Vector2(0f, 0f);
		rectTransform.localScale = new Vector3(1f, 1f, 1f);
		rectTransform.localEulerAngles = new Vector3(0f, 0f, 0f);
		this.m_popDungeonTalkCtrl = trnfDungeonTalk.GetComponent<PopupDungeonTalkControl>();
		this.m_popDungeonTalkCtrl.StartTalk(scripts);
		Button buttonNext = trnfDungeonTalk.transform.Find("PopupBackground/ButtonNext").GetComponent<Button>();
		// RemoveAllListeners clears only listeners added from script, not those set on the prefab,
		// so the click sound is attached once per popup instance.
		buttonNext.onClick.RemoveAllListeners();
		buttonNext.onClick.AddListener(new UnityAction(this.PlayButtonSound));
		this.PopupClear += this.CloseDungeonTalkPopup;
		// Movement stays blocked until CloseDungeonTalkPopup sets IsMovable back to true.
		this.IsMovable = false;
	}

	/// <summary>
	/// Reverses the open steps, then starts the dungeon tutorial and, when AutoBattleBaseSetting is
	/// on, sets IsTeleport on the selected character. It dereferences m_popDungeonTalkCtrl without
	/// a check, so call it only while the popup is open.
	/// </summary>
	public void CloseDungeonTalkPopup()
	{
		this.IsMovable = true;
		this.PopupClear -= this.CloseDungeonTalkPopup;
		// Destroy takes effect at the end of the frame, so the object is detached first to leave
		// the canvas at once.
		this.m_popDungeonTalkCtrl.transform.SetParent(null);
		UnityEngine.Object.Destroy(this.m_popDungeonTalkCtrl.gameObject);
		// Clearing the field is what lets OpenDungeonTalkPopup open the popup again.
		this.m_popDungeonTalkCtrl = null;
		this.UnloadUnusedAssets(false);
		this.m_DungeonUI.StartTutorial();
		if (Config.instance.GameConfig.AutoBattleBaseSetting)
		{
			Config.instance.SelectedPlayCharacter.IsTeleport = true;
		}
	}

	/// <summary>
	/// Works like the dungeon talk popup, but it parents under m_trnfCanvas2, blocks movement
	/// before building the popup, and forwards the control's PlaySound event to this class.
	/// </summary>
	public void OpenQuestRewardPopup(string npcName)
	{
		if (this.m_popQuestRewardCtrl != null)
		{
			return;
		}
		Debug.Log("OpenQuestRewardPopup");
		this.IsMovable = false;
		GameObject trnfCharacterReward = UnityEngine.Object.Instantiate<GameObject>(Config.instance.LoadBundleAsset<GameObject>("popup", "PanelPopupQuestReward"));
		RectTransform rectTransform = trnfCharacterReward.transform.GetComponent<RectTransform>();
		rectTransform.name = "PanelPopupQuestReward";
		rectTransform.SetParent(this.m_trnfCanvas2);
		rectTransform.anchoredPosition3D = new Vector3(0f, 0f, 0f);
		rectTransform.offsetMax = new Vector3(0f, 0f);
		rectTransform.offsetMin = new Vector2(0f, 0f);
		rectTransform.localScale = new Vector3(1f, 1f, 1f);
		rectTransform.localEulerAngles = new Vector3(0f, 0f, 0f);
		this.m_popQuestRewardCtrl = rectTransform.GetComponent<PopupQuestRewardControl>();
		this.m_popQuestRewardCtrl.PlaySound += this.PlaySound;
		Button button = trnfCharacterReward.transform.Find("PopupBackground/ButtonGetReward").GetComponent<Button>();
		button.onClick.RemoveAllListeners();
		button.onClick.AddListener(new UnityAction(this.PlayButtonSound));
		this.m_popQuestRewardCtrl.SetNpcName(npcName);
		this.PopupClear += this.CloseQuestRewardPopup;
		// When a get-way popup is open and CheckPopupControl reports DailyQuest, that popup is
		// closed as this one opens.
		if (this.m_popGetWayCtrl != null && this.CheckPopupControl(GetWay.DailyQuest))
		{
			this.m_popGetWayCtrl.CloseCallPopup();
		}
	}

	/// <summary>
	/// Removes the PlaySound handler before destroying the control. Unlike CloseQuestEqmtInfoPopup
	/// it has no null guard.
	/// </summary>
	public void CloseQuestRewardPopup()
	{
		this.IsMovable = true;
		this.PopupClear -= this.CloseQuestRewardPopup;
		this.m_popQuestRewardCtrl.PlaySound -= this.PlaySound;
		this.m_popQuestRewardCtrl.transform.SetParent(null);
		UnityEngine.Object.Destroy(this.m_popQuestRewardCtrl.gameObject);
		this.m_popQuestRewardCtrl = null;
		this.UnloadUnusedAssets(false);
	}

	/// <summary>
	/// m_nPopup stores which popup to reopen. The value divided by 100 picks the popup family, and
	/// num, the last two digits, picks the tab or sub-entry. For example, 1203 calls
	/// OpenTrainingPopup(3), and 1911 calls ShortCutRefinery(11, string.Empty). Zero, negative or
	/// unlisted codes open nothing.
	/// </summary>
	public void RecoveryPopup()
	{
		if (this.m_nPopup <= 0)
		{
			return;
		}
		// Because this takes the remainder modulo 100, 2711 gives 11 and 1502 gives 2.
		int num = this.m_nPopup % 100;
		switch (this.m_nPopup)
		{
		case 100:
		case 101:
		case 103:
		case 104:
		case 105:
		case 106:
			this.OpenCharacterPopup(num);
			break;
		case 200:
		case 201:
			this.OpenAchievePopup(num);
			break;
		case 300:
			this.OpenHonorPopup();
			break;
		case 400:
		case 401:
			this.OpenFriendsPopup();
			break;
		case 500:
		case 501:
		case 502:
		case 503:
		case 504:
			this.OpenRankingPopup();
			break;
		case 600:
			this.OpenIllustedPopup();
			break;
		case 610:
			this.OpenExchangeEssencePopup();
			break;
		case 700:
		case 701:
		case 702:
		case 703:
		case 704:
		case 708:
		case 709:
			this.OpenLuxuryMarketPopup(num);
			break;
		case 800:
		case 801:
		case 802:
			this.OpenQuestPopup(num);
			break;
		case 900:
		case 901:
			this.OpenPetPopup();
			break;
		case 1000:
			this.OpenGameSettingPopup();
			break;
		case 1100:
		case 1101:
		case 1102:
			this.OpenDungeonPopup(num);
			break;
		case 1200:
		case 1201:
		case 1202:
		case 1203:
		case 1204:
		case 1205:
			this.OpenTrainingPopup(num);
			break;
		case 1300:
		case 1301:
		case 1302:
			this.OpenExchangeShopPopup();
			break;
		case 1400:
		case 1401:
		case 1402:
			this.OpenGachaMarketPopup(num);
			break;
		case 1502:
		case 1503:
		case 1504:
		case 1505:
		case 1506:
			this.OpenRewardsPopup(num);
			break;
		case 1600:
		case 1601:
			this.OpenGrowthPopup();
			break;
		case 1700:
		case 1701:
			this.OpenAssignmentPopup();
			break;
		case 1800:
		case 1801:
			this.OpenDailyExchangeShopPopup(num);
			break;
		case 1900:
			this.OpenRefineryPopup();
			break;
		case 1911:
		case 1912:
		case 1913:
		case 1921:
		case 1922:
		case 1931:
		case 1932:
		case 1941:
		case 1942:
		case 1943:
		case 1944:
			this.ShortCutRefinery(num, string.Empty);
			break;
		case 2100:
		case 2101:
			// Codes 2100 and 2101 send a limited-product request instead of calling an Open
			// method.
			this.SendVarietyMarketLimitedProduct(-1);
			break;
		case 2200:
			this.OpenGuildPopup();
			break;
		case 2300:
		case 2310:
		case 2320:
		case 2330:
		case 2340:
			this.ShortCutGuild(num);
			break;
		case 2500:
			this.OpenChatPopup();
			break;
		case 2700:
			this.OpenUltimateRefineryPopup();
			break;
		case 2721:
		case 2722:
		case 2723:
		case 2731:
		case 2732:
		case 2711:
			this.ShortCutUltimateRefinery(num, string.Empty);
			break;
		}
	}

	/// <summary>
	/// Shows gear details when gearIns is given, pet details when only petIns is given, and
	/// otherwise the item id and count. Gear takes precedence if both are given.
	/// </summary>
	public void OpenQuestEqmtInfoPopup(int itemId, int itemCount, GearInstance gearIns, PetInstance petIns = null)
	{
		if(this.m_popQuestEqmtInfoCtrl != null)
		{
			return;
		}
		GameObject trnfQuestInfo = UnityEngine.Object.Instantiate<GameObject>(Config.instance.LoadBundleAsset<GameObject>("popup", "PanelPopupQuestEquipment"));
		RectTransform rectTransform = trnfQuestInfo.transform.GetComponent<RectTransform>();
		rectTransform.name = "PanelPopupQuestEquipment";
		rectTransform.SetParent(this.m_trnfCanvas2);
		rectTransform.anchoredPosition3D = new Vector3(0f, 0f, 0f);
		rectTransform.offsetMax = new Vector3(0f, 0f);
		rectTransform.offsetMin = new Vector2(0f, 0f);
		rectTransform.localScale = new Vector3(1f, 1f, 1f);
		rectTransform.localEulerAngles = new Vector3(0f, 0f, 0f);
		this.m_popQuestEqmtInfoCtrl = rectTransform.GetComponent<PopupQuestEqmtControl>();
		if(gearIns != null)
		{
			this.m_popQuestEqmtInfoCtrl.DisplayHeroGearInfo(itemId, gearIns);
		}
		else if(petIns != null)
		{
			this.m_popQuestEqmtInfoCtrl.DIsplayHeroPetInfo(itemId, petIns);
		}
		else
		{
			this.m_popQuestEqmtInfoCtrl.DisplayHeroItemInfo(itemId, itemCount);
		}
		// The prefab holds three layouts, so each layout's close button gets the click sound and
		// the close handler.
		Button btnEqmt = trnfQuestInfo.transform.Find("EquipmentInfo/ImageEquipmentInfo/ButtonClose").GetComponent<Button>();
		btnEqmt.onClick.RemoveAllListeners();
		btnEqmt.onClick.AddListener(new UnityAction(this.PlayButtonSound));
		btnEqmt.onClick.AddListener(new UnityAction(this.CloseQuestEqmtInfoPopup));
		Button btnItem = trnfQuestInfo.transform.Find("EquipmentInfo/ImageItemInfo/ButtonClose").GetComponent<Button>();
		btnItem.onClick.RemoveAllListeners();
		btnItem.onClick.AddListener(new UnityAction(this.PlayButtonSound));
		btnItem.onClick.AddListener(new UnityAction(this.CloseQuestEqmtInfoPopup));
		Button btnPet = trnfQuestInfo.transform.Find("PopupPetInfo/BasicOption/ButtonClose").GetComponent<Button>();
		btnPet.onClick.RemoveAllListeners();
		btnPet.onClick.AddListener(new UnityAction(this.PlayButtonSound));
		btnPet.onClick.AddListener(new UnityAction(this.CloseQuestEqmtInfoPopup));
		this.PopupClear += this.CloseQuestEqmtInfoPopup;
	}

	/// <summary>
	/// Calling this when the popup is already closed is harmless: removing a handler that was not
	/// added leaves the event unchanged, and the null check skips the destroy.
	/// </summary>
	public void CloseQuestEqmtInfoPopup()
	{
		this.PopupClear -= this.CloseQuestEqmtInfoPopup;
		if(this.m_popQuestEqmtInfoCtrl != null)
		{
			this.m_popQuestEqmtInfoCtrl.transform.SetParent(null);
			UnityEngine.Object.Destroy(this.m_popQuestEqmtInfoCtrl.gameObject);
			this.m_popQuestEqmtInfoCtrl = null;
			this.UnloadUnusedAssets(false);
		}
	}

	/// <summary>
	/// Stores the baseline that DisplayBattlePower subtracts from the newly computed battle power.
	/// </summary>
	public void SaveCurrentBattlePower()
	{
		this.m_nOldBattlePower = Config.instance.SelectedPlayCharacter.BattlePower;
	}

	/// <summary>
	/// Recomputes battle power and toasts the signed change. For example, old 1500 and new 1620
	/// shows "120", and a drop to 1470 shows "-30". A zero change shows nothing. Afterwards the
	/// baseline moves to the new value, so a repeated call with no change stays silent.
	/// </summary>
	public void DisplayBattlePower()
	{
		Config.instance.SelectedPlayCharacter.UpdateBattlePower();
		int nDiff = Config.instance.SelectedPlayCharacter.BattlePower - this.m_nOldBattlePower;
		if (nDiff == 0)
		{
			return;
		}
		this.DisplayToastMessage(nDiff.ToString(), 5, ToastPosition.BattlePower);
		this.SaveCurrentBattlePower();
	}

	/// <summary>
	/// Every request method snapshots battle power before sending, so the later Update call
	/// measures only the change caused by this request.
	/// </summary>
	private void SendChangeAutoDistribute(bool bAuto)
	{
		this.SaveCurrentBattlePower();
		this._controller.SendSetStatAutoDistribution(bAuto);
	}

	/// <summary>
	/// Toasts the change before SetBattlePower and the HP and FP refresh. It calls m_popCharcCtrl
	/// without a null check.
	/// </summary>
	public void UpdateStatAutoDistribution()
	{
		this.DisplayBattlePower();
		this.SetBattlePower();
		this.SetHP();
		this.SetFP();
		this.m_popCharcCtrl.UpdateStatAutoDistribution();
	}

	/// <summary>
	/// If the character's tradition resets stats for a StatPointResetUnOwnDia cost greater than the
	/// character's Dia, this opens the dia get-way popup with OnCloseCharacterPopup as callback and
	/// sends nothing. A cost equal to Dia passes.
	/// </summary>
	private void InitiateStats()
	{
		Tradition tradition = Config.instance.TraditionList.Find((Tradition a) => a.TraditionId == Config.instance.SelectedPlayCharacter.Tradition);
		if (tradition.StatPointResetUnOwnDia > Config.instance.SelectedPlayCharacter.Dia)
		{
			this.OpenGetWayPopup(ShortageItem.Dia, new UnityAction(this.OnCloseCharacterPopup));
			return;
		}
		this.SaveCurrentBattlePower();
		this._controller.SendInitStat();
	}

	/// <summary>
	/// Refreshes hero skills before the battle power toast and the HUD values, then the character
	/// popup.
	/// </summary>
	public void UpdateStats()
	{
		this.UpdateHeroSkills();
		this.DisplayBattlePower();
		this.SetBattlePower();
		this.SetHP();
		this.SetFP();
		this.m_popCharcCtrl.UpdateStats();
	}

	private void ChangeStats(int nStrength, int nAgility, int nStemian, int nIntelligence)
	{
		this.SaveCurrentBattlePower();
		this._controller.SendSetStat(nStrength, nAgility, nStemian, nIntelligence);
	}

	private void OnPutOnGear(int nSlotId, string sAccountHeroGearId)
	{
		this.SaveCurrentBattlePower();
		Debug.Log("OnPutOnGear:" + nSlotId + ":" + sAccountHeroGearId);
		this._controller.SendEquipGear(nSlotId, sAccountHeroGearId);
	}

	/// <summary>
	/// Recomputes the set buff, passing DisplayToastMessage as callback, then refreshes battle
	/// power, skills and HUD. When the character popup is open, it updates that popup's slots and
	/// opens the gear popup once if m_bEqmtQst is set, then clears the flag. When the popup is
	/// closed, it redresses the player model slot directly and opens the gear popup. Either way the
	/// player hero's move speed is refreshed last.
	/// </summary>
	public void UpdateEquipGear(int nEquipSlotId, bool bRemoveShield, int nRemoveSlotNo, int[] nAddSlots)
	{
		Config.instance.SelectedPlayCharacter.UpdateSetBuff(DisplayToastMessage, false);
		this.DisplayBattlePower();
		this.SetBattlePower();
		this.UpdateHeroSkills();
		this.UpdateSkillPopup();
		this.SetHP();
		this.SetFP();
		if (this.m_popCharcCtrl != null)
		{
			this.m_popCharcCtrl.UpdateEquipGear(nEquipSlotId, bRemoveShield, nRemoveSlotNo, nAddSlots);
			this.m_popCharcCtrl.UpdateCurrentDiaplay();
			if (this.m_bEqmtQst)
			{
				this.OpenGearPopup();
				this.m_bEqmtQst = false;
			}
		}
		else
		{
			this.UpdatePlayerGears(nEquipSlotId, bRemoveShield, nRemoveSlotNo, nAddSlots);
			this.OpenGearPopup();
		}
		((Component)InGameController.Inst.FindHero(InGameController.Inst.PlayerId)).GetComponent<PlayerControl>().RefreshMoveSpeed();
	}

	/// <summary>
	/// Slot 7 is also redrawn when bRemoveShield is true.
	/// </summary>
	public void UpdatePlayerGears(int nEquipSlotId, bool bRemoveShield, int nRemoveSlotNo, int[] nAddSlots)
	{
		this.UpdatePlayerGear(nEquipSlotId);
		if (bRemoveShield)
		{
			this.UpdatePlayerGear(7);
		}
	}

	/// <summary>
	/// Finds the scene object named "Player" and redraws one slot. An empty slot is drawn with gear
	/// id 0 and enchant level 0, and an equipped slot with its gear id and enchant level.
	/// </summary>
	public void UpdatePlayerGear(int nSlotId)
	{
		GameObject go = GameObject.Find("Player");
		SwitchEquipment m_switchEquipment = null;
		m_switchEquipment = go.GetComponent<SwitchEquipment>();
		EquippedHeroGear gear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find((EquippedHeroGear a) => a.SlotId == nSlotId);
		if (gear == null)
		{
			m_switchEquipment.ChangeEquipment(nSlotId, 0, 0);
		}
		else
		{
			m_switchEquipment.ChangeEquipment(nSlotId, gear.HeroGear.GearId, gear.HeroGear.EnchantLevel);
		}
	}

	/// <summary>
	/// Rebuilds the whole player model. It first applies the mount state, then dresses a costume
	/// only when CostumeId is above 0 and CostumeVisible is true. Otherwise it initialises the base
	/// character, removes any costume and applies every equipped slot in list order.
	/// </summary>
	public void UpdatePlayerAllGear()
	{
		GameObject go = GameObject.Find("Player");
		SwitchEquipment m_switchEquipment = null;
		m_switchEquipment = go.GetComponent<SwitchEquipment>();
		m_switchEquipment.SetBroom(false, Config.instance.SelectedPlayCharacter.MountTierId);
		if (Config.instance.SelectedPlayCharacter.CostumeId > 0 && Config.instance.SelectedPlayCharacter.CostumeVisible)
		{
			m_switchEquipment.SetCharacterIdx(Config.instance.SelectedPlayCharacter.CharacterId);
			m_switchEquipment.SetCostume(Config.instance.SelectedPlayCharacter.CostumeId, Config.instance.SelectedPlayCharacter.EquippedHeroGearList);
		}
		else
		{
			m_switchEquipment.Init(Config.instance.SelectedPlayCharacter.CharacterId, Config.instance.SelectedPlayCharacter.EquippedHeroGearList);
			m_switchEquipment.RemoveCostume();
			foreach (EquippedHeroGear gear in Config.instance.SelectedPlayCharacter.EquippedHeroGearList)
			{
				m_switchEquipment.ChangeEquipment(gear.SlotId, gear.HeroGear.GearId, gear.HeroGear.EnchantLevel);
			}
		}
	}

	private void OnTakeOffGear(int nSlotId)
	{
		this.SaveCurrentBattlePower();
		Debug.Log("OnTakeOffGear:" + nSlotId);
		this._controller.SendUnequipGear(nSlotId);
	}

	/// <summary>
	/// Unlike UpdateEquipGear, this assumes the character popup is open.
	/// </summary>
	public void UpdateUnequipGear(int nEquipSlotId, int nSlotNo)
	{
		Config.instance.SelectedPlayCharacter.UpdateSetBuff(DisplayToastMessage, false);
		this.UpdateHeroSkills();
		this.DisplayBattlePower();
		this.SetBattlePower();
		this.SetHP();
		this.SetFP();
		this.m_popCharcCtrl.UpdateUnequipGear(nEquipSlotId, nSlotNo);
		this.m_popCharcCtrl.UpdateCurrentDiaplay();
		((Component)InGameController.Inst.FindHero(InGameController.Inst.PlayerId)).GetComponent<PlayerControl>().RefreshMoveSpeed();
	}

	/// <summary>
	/// When bCheck is true, the popup's DisassembleCheck value is copied into this class's
	/// DisassembleCheck before the request is sent.
	/// </summary>
	private void OnDisassembleGear(string sAccountHeroGearId, bool bCheck)
	{
		Debug.Log("OnDisassembleGear:" + sAccountHeroGearId);
		if (bCheck)
		{
			this.DisassembleCheck = this.m_popCharcCtrl.DisassembleCheck;
		}
		this._controller.SendDisassembleGear(sAccountHeroGearId);
	}

	/// <summary>
	/// The result is ignored when the character popup is closed. Otherwise the disassemble view is
	/// closed before the result view opens.
	/// </summary>
	public void OpenDisassembleGearResult(int nMagicCnt, PDGearDisassembleResultItem[] items)
	{
		if (this.m_popCharcCtrl == null)
		{
			return;
		}
		this.m_popCharcCtrl.CloseDisassemble();
		this.m_popCharcCtrl.OpenDisassembleGearResult(nMagicCnt, items);
	}

	public void UpdateInventorySlot(int nSlotNo)
	{
		if (this.m_popCharcCtrl != null)
		{
			this.m_popCharcCtrl.UpdateInventorySlot(nSlotNo);
		}
	}

	/// <summary>
	/// The tens digit of nDv picks the menu that must be activated. For example, nDv 23 gives 2 and
	/// menu 17, 41 gives menu 19, and 5 or 55 fall to menu 6. Equipped gear whose EquippedSlotId is
	/// 12 skips the refinery and sends an enchant directly. Otherwise, if the menu is locked, a
	/// toast is shown; if it is unlocked, the character popup closes and the refinery opens at nDv.
	/// </summary>
	private void OnGoRefinery(int nDv, string sAccountHeroGearId)
	{
		int nMenuId = 0;
		switch (nDv / 10)
		{
		case 1:
			nMenuId = 6;
			break;
		case 2:
			nMenuId = 17;
			break;
		case 3:
			nMenuId = 18;
			break;
		case 4:
			nMenuId = 19;
			break;
		default:
			nMenuId = 6;
			break;
		}
		if (Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find((EquippedHeroGear gear) => gear.HeroGear.AccountHeroGearId == sAccountHeroGearId) != null && Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find((EquippedHeroGear gear) => gear.HeroGear.AccountHeroGearId == sAccountHeroGearId).HeroGear.EquippedSlotId == 12)
		{
			this.SendEnchantGear(sAccountHeroGearId, true, false, 0);
			return;
		}
		if (!this.IsMenuActivated(nMenuId))
		{
			this.DisplayToastMessage(Config.instance.Dic["A03_TXT_280"], 0, ToastPosition.Center);
			return;
		}
		this.OnCloseCharacterPopup();
		this.OpenRefineryPopup();
		this.ShortCutRefinery(nDv, sAccountHeroGearId);
	}

	/// <summary>
	/// Advanced characters only; others get a toast. Any open character, warehouse or refinery
	/// popup is closed before the ultimate refinery opens at nDv.
	/// </summary>
	private void OnGoUltimateRefinery(int nDv, string sAccountHeroGearId)
	{
		if(!Config.instance.SelectedPlayCharacter.IsAdvanced)
		{
			this.DisplayToastMessage(Config.instance.Dic["A03_TXT_485"], 0, ToastPosition.Center);
			return;
		}
		if(this.m_popCharcCtrl != null)
		{
			this.OnCloseCharacterPopup();
		}
		if(this.m_popWarehouseCtrl != null)
		{
			this.CloseWarehousePopup();
		}
		if(this.m_popRefineryCtrl != null)
		{
			this.OnCloseRefineryPopup();
		}
		this.OpenUltimateRefineryPopup();
		this.ShortCutUltimateRefinery(nDv, sAccountHeroGearId);
	}

	/// <summary>
	/// Items 18001 to 18004 map to Strength, Agility, Intelligence and Stamina. The result is the
	/// room left below the tradition's MarbleStatLimit divided by 2, the same two points per marble
	/// that IsUsedMarble assumes. For example, limit 100 and Strength 91 give 9 / 2 = 4. Unknown
	/// items give 0.
	/// </summary>
	private int GetAvailableUsedMarbleCount(int nItemId)
	{
		Tradition tradition = Config.instance.TraditionList.Find((Tradition a) => a.TraditionId == Config.instance.SelectedPlayCharacter.Tradition);
		int nAvailableCnt = 0;
		switch (nItemId)
		{
		case 18001:
			nAvailableCnt = tradition.MarbleStatLimit - Config.instance.SelectedPlayCharacter.Strength;
			break;
		case 18002:
			nAvailableCnt = tradition.MarbleStatLimit - Config.instance.SelectedPlayCharacter.Agility;
			break;
		case 18003:
			nAvailableCnt = tradition.MarbleStatLimit - Config.instance.SelectedPlayCharacter.Intelligence;
			break;
		case 18004:
			nAvailableCnt = tradition.MarbleStatLimit - Config.instance.SelectedPlayCharacter.Stamina;
			break;
		default:
			nAvailableCnt = 0;
			break;
		}
		return nAvailableCnt / 2;
	}

	/// <summary>
	/// Returns true only if adding nCnt * 2 keeps the stat at or below MarbleStatLimit. For
	/// example, with limit 100 and Strength 96, nCnt 2 reaches exactly 100 and passes, while nCnt 3
	/// reaches 102 and fails. Unknown item ids return false.
	/// </summary>
	private bool IsUsedMarble(int nItemId, int nCnt)
	{
		Tradition tradition = Config.instance.TraditionList.Find((Tradition a) => a.TraditionId == Config.instance.SelectedPlayCharacter.Tradition);
		int nMaxCnt = nCnt * 2;
		switch (nItemId)
		{
		case 18001:
			if (Config.instance.SelectedPlayCharacter.Strength + nMaxCnt > tradition.MarbleStatLimit)
			{
				return false;
			}
			break;
		case 18002:
			if (Config.instance.SelectedPlayCharacter.Agility + nMaxCnt > tradition.MarbleStatLimit)
			{
				return false;
			}
			break;
		case 18003:
			if (Config.instance.SelectedPlayCharacter.Intelligence + nMaxCnt > tradition.MarbleStatLimit)
			{
				return false;
			}
			break;
		case 18004:
			if (Config.instance.SelectedPlayCharacter.Stamina + nMaxCnt > tradition.MarbleStatLimit)
			{
				return false;
			}
			break;
		default:
			return false;
		}
		return true;
	}
}
