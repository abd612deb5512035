/*
 * Handles the GameUI's resource shortcut buttons and its reward, training, service relocation and
 * service transfer popups, plus the checks for entering flying dungeons and battlefields. Each
 * popup opens the same way: it instantiates a prefab under m_trnfCanvas, stretches it to fill the
 * canvas, and stores its controller in a field that blocks a second open. It then wires the close
 * button, subscribes its Close method to PopupClear and sets m_nPopup to a code. Closing
 * unsubscribes from PopupClear, destroys the panel and turns the main camera back on. Reward
 * claims are split into Send* methods, which check locally and then forward to _controller, and
 * Update* methods, which refresh the popup controller and its notice.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

using UnityObject = UnityEngine.Object;

//--------------------------------------------------------------------------------------------------------------//
public partial class GameUI : MonoBehaviour
{
	#region MenuRightTop Event

	//--------------------------------------------------------------------------------------------------------------//
	private void OnGoResource(int nId)
	{
		// Shared by the gated cases (4, 7, 8 and 9); each one looks up a different ActivationNo in
		// MenuActivationList.
		MenuActivation menuActivation = null;
		// Any nId not listed does nothing. In every gated case, OnCloseCharacterPopup runs only
		// after the check passes, so a refused request leaves the character popup open.
		switch (nId)
		{
			case 1:
				int remoteVIPLevel = GetRemoteWarehouseEnabledVIPLevel();
				// Refused when the character's VIPLevel is below the required level. For example,
				// required 5 and character 3 shows the toast with 5 filled in.
				if (remoteVIPLevel > Config.instance.SelectedPlayCharacter.VIPLevel)
				{
					DisplayToastMessage(string.Format(Config.instance.Dic["A23_TXT_068"], remoteVIPLevel),
											   0, ToastPosition.Center);
					return;
				}

				OnCloseCharacterPopup();
				SendVarietyMarketLimitedProduct(-1);

				break;
			case 2:
				OnCloseCharacterPopup();
				OpenGachaMarketPopup();
				break;
			case 3:
				OnCloseCharacterPopup();
				OpenLuxuryMarketPopup(1);
				break;
			case 4:
				menuActivation = Config.instance.MenuActivationList.Find(a => a.ActivationNo == 5);
				// A missing activation entry is treated as locked. The ?. below then passes null
				// to string.Format, which formats it as empty text.
				if (menuActivation == null || menuActivation.IsMenuActivated == false)
				{
					DisplayToastMessage(string.Format(Config.instance.Dic["A03_TXT_388"], menuActivation?.RequiredMainQuestId),
											   0, ToastPosition.Center);
					return;
				}
				OnCloseCharacterPopup();
				OpenDailyExchangeShopPopup(1);
				break;
			case 5:
				OnCloseCharacterPopup();
				OpenAchievePopup(0);
				break;
			case 6:
				OnCloseCharacterPopup();
				OpenHonorPopup();
				break;
			case 7:
				menuActivation = Config.instance.MenuActivationList.Find(a => a.ActivationNo == 34);
				if (menuActivation == null || menuActivation.IsMenuActivated == false)
				{
					DisplayToastMessage(string.Format(Config.instance.Dic["A03_TXT_388"], menuActivation?.RequiredMainQuestId),
											   0, ToastPosition.Center);
					return;
				}

				OnCloseCharacterPopup();
				OpenCharacterPopup(6);
				break;
			case 8:
				menuActivation = Config.instance.MenuActivationList.Find(a => a.ActivationNo == 35);
				if (menuActivation == null || menuActivation.IsMenuActivated == false)
				{
					DisplayToastMessage(string.Format(Config.instance.Dic["A03_TXT_388"], menuActivation?.RequiredMainQuestId),
											   0, ToastPosition.Center);
					return;
				}

				OnCloseCharacterPopup();
				OpenPetPopup();
				break;
			case 9:
				menuActivation = Config.instance.MenuActivationList.Find(a => a.ActivationNo == 43);
				if (menuActivation == null || menuActivation.IsMenuActivated == false)
				{
					DisplayToastMessage(string.Format(Config.instance.Dic["A03_TXT_388"], menuActivation?.RequiredMainQuestId),
											   0, ToastPosition.Center);
					return;
				}

				OnCloseCharacterPopup();
				OpenPetPopup(1);
				break;
		}
	}
	//--------------------------------------------------------------------------------------------------------------//
	public void OpenSystemSubMemu()
	{
		// Toggles the sub menu by flipping its current active state.
		if (m_trnfPanelMenuRightTop.Find("ImageSubMenu").gameObject.activeSelf == true)
		{
			m_trnfPanelMenuRightTop.Find("ImageSubMenu").gameObject.SetActive(false);
		}
		else
		{
			m_trnfPanelMenuRightTop.Find("ImageSubMenu").gameObject.SetActive(true);
		}
	}
	//--------------------------------------------------------------------------------------------------------------//
	public void ShowRightTopMenu(bool bVisible)
	{
		m_trnfPanelMenuRightTop.gameObject.SetActive(bVisible);
	}
	#endregion

	#region Popup Event
	public void OpenStorePopup() { OpenLuxuryMarketPopup(); }
	public void CloseStorePopup() { CloseMarketPopup(); }
	//--------------------------------------------------------------------------------------------------------------//
	public void OpenRewardsPopup()
	{
		// The JP service code opens the popup on toggle index 2, and every other service opens it
		// on index 0.
		if (Config.instance.ServiceCode == EnServiceCode.JP)
			OpenRewardsPopup(2);
		else
			OpenRewardsPopup(0);
	}
	//--------------------------------------------------------------------------------------------------------------//
	public void OpenRewardsPopup(int nType)
	{
		// A live controller means the popup is already open, so a second call returns without
		// doing anything.
		if (m_popRewardCtrl != null) { return; }

		SetLoading(true, true);

		Debug.Log("OpenRewardsPopup");

		ToggleMainCamera(false);
		// The bundle asset is instantiated once into m_objPopRwd and kept as a template. Each
		// later open clones that template, so the bundle is not loaded again.
		if (m_objPopRwd == null)
		{
			m_objPopRwd = UnityObject.Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_reward", "PanelPopupReward"));
		}

		GameObject obj = UnityObject.Instantiate(m_objPopRwd);
		RectTransform rectTransform = obj.transform.GetComponent<RectTransform>();

		rectTransform.name = "PanelPopupReward";
		rectTransform.SetParent(m_trnfCanvas);
		rectTransform.anchoredPosition3D = new Vector3(0, 0, 0);
		rectTransform.offsetMax = new Vector2(0, 0);
		rectTransform.offsetMin = new Vector2(0, 0);
		rectTransform.localScale = new Vector3(1, 1, 1);
		rectTransform.localEulerAngles = new Vector3(0, 0, 0);
		SetBackground(rectTransform);

		m_popRewardCtrl = rectTransform.GetComponent<PopupRewardControl>();
		m_popRewardCtrl.PlaySound += PlaySound;

		var btnClose = rectTransform.transform.Find("PopupBackground/ButtonClose").GetComponent<Button>();
		// RemoveAllListeners clears only listeners added at runtime. The sound listener is added
		// before the close listener, so the click sound plays first.
		btnClose.onClick.RemoveAllListeners();
		btnClose.onClick.AddListener(PlayButtonSound);
		btnClose.onClick.AddListener(OnCloseRewardPopup);

		// Lets a general PopupClear broadcast close this popup without going through
		// OnCloseRewardPopup, which leaves m_nPopup as it is.
		PopupClear += CloseRewardPopup;

		m_popRewardCtrl.SetToggleIndex(nType);
		// Popup code is 1500 plus the tab index; for example, nType 4 gives 1504.
		m_nPopup = 1500 + nType;
		_controller.SendPurchaseProductList();
	}
	//--------------------------------------------------------------------------------------------------------------//
	public void OnCloseRewardPopup()
	{
		// Resets the popup code before closing. The PopupClear path calls CloseRewardPopup
		// directly and skips this reset.
		m_nPopup = 0;
		CloseRewardPopup();
	}
	//--------------------------------------------------------------------------------------------------------------//
	public void CloseRewardPopup()
	{
		// Removing a handler during a PopupClear invocation is allowed, because a multicast
		// delegate invokes a snapshot of its list.
		PopupClear -= CloseRewardPopup;

		if (m_popRewardCtrl != null)
		{
			m_popRewardCtrl.PlaySound -= PlaySound;
			// The field is not set to null here. Unity's overloaded equality makes a destroyed
			// component compare equal to null once destruction finishes at the end of the frame,
			// and after that the guard in OpenRewardsPopup lets the popup open again.
			Destroy(m_popRewardCtrl.gameObject);
		}

		ToggleMainCamera(true);

		UnloadUnusedAssets(false);
	}
	//--------------------------------------------------------------------------------------------------------------//
	public void OpenContinuationPopup()
	{
		// Clamps the consecutive-login count to 7; for example, 10 becomes 7 and 3 stays 3.
		int nConLoginCount = Config.instance.SelectedPlayCharacter.ConLoginCount >= 7 ? 7 : Config.instance.SelectedPlayCharacter.ConLoginCount;
		// Opens tab 4 only when no entry for that login count has a positive ReceivedRewardNo.
		if (Config.instance.ContinuationLoginRewardItemList.FindAll(a => a.LoginCount == nConLoginCount && a.ReceivedRewardNo > 0).Count == 0)
			OpenRewardsPopup(4);
	}
	//--------------------------------------------------------------------------------------------------------------//
	public void OpenDailyActiveResPopup(DailyActiveEntry subActive)
	{
		GameObject obj = UnityObject.Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_game", "GainMsg"));
		RectTransform rectTransform = obj.GetComponent<RectTransform>();
		rectTransform.SetParent(m_trnfCanvas);
		// Places the gain message 204 units above the anchor instead of stretching it to fill the
		// canvas like the popups.
		rectTransform.anchoredPosition3D = new Vector3(0, 204, 0);
		rectTransform.localScale = new Vector3(1, 1, 1);
		rectTransform.localEulerAngles = new Vector3(0, 0, 0);

		rectTransform.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_reward", "ico_reward_01");
		rectTransform.Find("List/TextTitle").GetComponent<Text>().text = Config.instance.Dic["A20_TXT_033"];

		// For ObjectType 1 the value is integer-divided by 60 before formatting, so 150 shows as
		// 2. Other types show ObjectCount unchanged.
		if (subActive.ObjectType == 1)
		{
			rectTransform.Find("List/Text").GetComponent<Text>().text = string.Format(subActive.Name, subActive.ObjectValue / 60);
		}
		else
		{
			rectTransform.Find("List/Text").GetComponent<Text>().text = string.Format(subActive.Name, subActive.ObjectCount);
		}
		// Unity destroys the message 2 seconds after it is created, so no field keeps a reference
		// to it.
		UnityObject.Destroy(obj, 2);
	}
	//--------------------------------------------------------------------------------------------------------------//
	public void SendDailyActiveGetReward(int nRewardNum)
	{
		_controller.SendDailyActiveGetReward(nRewardNum);
	}
	//--------------------------------------------------------------------------------------------------------------//
	public void UpdateDailyActiveGetReward()
	{
		// m_popRewardCtrl is used without a null check here, so this must run only while the
		// reward popup exists.
		m_popRewardCtrl.UpdateDailyActiveGetReward();
		NoticeActiveReward();

		// A non-empty MarbleInventorySlotList opens the marble popup after the reward refresh.
		if (MarbleInventorySlotList.Count > 0) { OpenMarblePopup(); }
	}
	//--------------------------------------------------------------------------------------------------------------//
	public void SendAccumulateLoginGetReward(int nLoginCount)
	{
		_controller.SendAccumulateLoginGetReward(nLoginCount);
	}
	//--------------------------------------------------------------------------------------------------------------//
	public void UpdateAccumulateLoginGetReward()
	{
		m_popRewardCtrl.UpdateAccumulateLoginGetReward();
		NoticeLoginReward();

		if (MarbleInventorySlotList.Count > 0) { OpenMarblePopup(); }
	}
	//--------------------------------------------------------------------------------------------------------------//
	public void SendContinuationLoginGetReward()
	{
		// Needs one free inventory slot per day of the clamped login count. For example, 50 slots
		// with 46 items gives 4 free; a count of 5 then shows the toast and sends nothing.
		int nConLoginCount = Config.instance.SelectedPlayCharacter.ConLoginCount >= 7 ? 7 : Config.instance.SelectedPlayCharacter.ConLoginCount;
		int nRestingInvenCount = Config.instance.SelectedPlayCharacter.InventorySlotCount - Config.instance.SelectedPlayCharacter.InventoryList.Count;

		if (nRestingInvenCount < nConLoginCount)
		{
			DisplayToastMessage(Config.instance.Dic["A20_TXT_081"], 0, ToastPosition.Center);
			return;
		}

		_controller.SendContinuationLoginGetReward();
	}
	//--------------------------------------------------------------------------------------------------------------//
	public void UpdateContinuationLoginGetReward(int[] rewardNos)
	{
		m_popRewardCtrl.UpdateContinuationLoginGetReward(rewardNos);
		NoticeLoginReward();
	}
	//--------------------------------------------------------------------------------------------------------------//
	public void SendHeroLevelGetReward(int nRewardNum)
	{
		_controller.SendHeroLevelGetReward(nRewardNum);
	}
	//--------------------------------------------------------------------------------------------------------------//
	public void UpdateHeroLevelGetReward()
	{
		if (m_popRewardCtrl != null) { m_popRewardCtrl.UpdateHeroLevelGetReward(); }
		NoticeLevelReward();

		if (MarbleInventorySlotList.Count > 0) { OpenMarblePopup(); }
	}
	//--------------------------------------------------------------------------------------------------------------//
	public void SendDailyAccessGetReward(int accessTime)
	{
		int nRewardCount = 0;
		List<int> AccessTimeList = new List<int>();
		int nAccessTime = 0;

		// Collects access times by comparing each entry only with the one before it. Duplicates
		// merge only when they are adjacent, and an AccessTime equal to the starting 0 is never
		// added. Example: 30,30,60,120 becomes 30,60,120.
		for (int i = 0; i < Config.instance.DailyAccessRewardList.Count; ++i)
		{
			if (nAccessTime != Config.instance.DailyAccessRewardList[i].AccessTime)
			{
				nAccessTime = Config.instance.DailyAccessRewardList[i].AccessTime;
				AccessTimeList.Add(nAccessTime);
			}
		}

		for (int i = 0; i < AccessTimeList.Count; ++i)
		{
			// Find runs synchronously, so the lambda reads the current value of i. Each time with
			// no entry having a positive ReceivedRewardNo counts as one pending reward.
			var Reward = Config.instance.DailyAccessRewardList.Find(a => a.AccessTime == AccessTimeList[i] && a.ReceivedRewardNo > 0);
			{
				if (Reward == null)
				{
					nRewardCount++;
				}
			}
		}

		int nRestingInvenCount = Config.instance.SelectedPlayCharacter.InventorySlotCount - Config.instance.SelectedPlayCharacter.InventoryList.Count;

		// Example: with 30 already received and 60 and 120 pending, two free slots are needed. If
		// only one slot is free, the toast shows and no request is sent.
		if (nRestingInvenCount < nRewardCount)
		{
			DisplayToastMessage(Config.instance.Dic["A20_TXT_081"], 0, ToastPosition.Center);
			return;
		}

		_controller.SendDailyAccessGetReard(accessTime);
	}
	//--------------------------------------------------------------------------------------------------------------//
	public void UpdateDailyAccessGetReward(int[] rewardNos)
	{
		// Unlike the daily-active path, this checks for a null controller, so the notice still
		// updates when the popup is closed.
		if (m_popRewardCtrl != null) { m_popRewardCtrl.UpdateDailyAccessGetReward(rewardNos); }
		NoticeDailyAccessReward();
	}
	//--------------------------------------------------------------------------------------------------------------//
	public void FinishedRullet()
	{
		if (MarbleInventorySlotList.Count > 0) { OpenMarblePopup(); }
	}
	//--------------------------------------------------------------------------------------------------------------//
	public void OpenTrainingPopup()
	{
		if (m_popTrainingCtrl != null) { return; }

		// Calls SendGetTime before the panel is built, ahead of any training handler.
		SendGetTime();

		ToggleMainCamera(false);

		Debug.Log("OpenTrainingPopup");

		// Clones m_objPopTrn directly; this file gives it no bundle fallback like the one used for
		// the reward template.
		GameObject obj = UnityObject.Instantiate(m_objPopTrn);
		RectTransform rectTransform = obj.transform.GetComponent<RectTransform>();

		rectTransform.name = "PanelPopupTraining";
		rectTransform.SetParent(m_trnfCanvas);
		rectTransform.anchoredPosition3D = new Vector3(0, 0, 0);
		rectTransform.offsetMax = new Vector2(0, 0);
		rectTransform.offsetMin = new Vector2(0, 0);
		rectTransform.localScale = new Vector3(1, 1, 1);
		rectTransform.localEulerAngles = new Vector3(0, 0, 0);
		SetBackground(rectTransform);

		m_popTrainingCtrl = rectTransform.GetComponent<PopupTrainingControl>();
		m_popTrainingCtrl.StartTrainingEvent += SendStartTraining;
		m_popTrainingCtrl.EndTrainingEvent += SendEndTraining;
		m_popTrainingCtrl.ReceiveTrainingEvent += SendReceiveTraining;
		m_popTrainingCtrl.ReceiveTraining2xEvent += SendReceiveTraining2x;
		m_popTrainingCtrl.ReceiveTraining4xEvent += SendReceiveTraining4x;
		m_popTrainingCtrl.AnkouTombInfoEvent += SendAnkouTombInfo;
		// The dungeon codes passed to EnterFlightDungeon match its checks: 1 is AnkouTomb, 2 is
		// TradeShip, 3 is BossAnnihilation, 4 is Arena and 5 is TournamentArenaTrial. The lambdas
		// are anonymous and cannot be unsubscribed by name, but they live on the popup's own
		// events and are destroyed with it.
		m_popTrainingCtrl.AnkouTombEnterEvent += () =>
		{
			EnterFlightDungeon(1);
		};
		m_popTrainingCtrl.BossAnnihilationInfoEvent += SendBossAnnihilationInfo;
		m_popTrainingCtrl.BossAnnihilationEnterEvent += () =>
		{
			EnterFlightDungeon(3);
		};
		m_popTrainingCtrl.TradeShipInfoEvent += SendTradeShipInfo;
		m_popTrainingCtrl.TradeShipEnterEvent += () =>
		{
			EnterFlightDungeon(2);
		};
		m_popTrainingCtrl.ArenaInfoEvent += SendArenaInfo;
		m_popTrainingCtrl.ArenaEnterEvent += () =>
		{
			EnterFlightDungeon(4);
		};
		m_popTrainingCtrl.TournamentArenaTrialInfoEvent += SendTournamentArenaInfo;
		m_popTrainingCtrl.TournamentArenaTrialEnterEvent += () =>
		{
			EnterFlightDungeon(5);
		};
		m_popTrainingCtrl.FieldOfHonorMatchingRankerListEvent += SendFieldOfHonorMatchingRankerList;
		m_popTrainingCtrl.FieldOfHonorTopRankerListEvent += SendFieldOfHonorTopRankerList;
		m_popTrainingCtrl.FieldOfHonorChallengeEvent += SendFieldOfHonorChallenge;
		m_popTrainingCtrl.FieldOfHonorBattleRecordListEvent += SendFieldOfHonorBattleRecordList;
		m_popTrainingCtrl.FieldOfHonorWaitingTimeRemoveEvent += SendFieldOfHonorWaitingTimeRemove;
		m_popTrainingCtrl.FieldOfhonorRankingRewardReceiveEvent += SendFieldOfHonorRankingRewardReceive;
		m_popTrainingCtrl.AbyssTowerInfoEvent += SendAbyssTowerInfo;
		m_popTrainingCtrl.AbyssTowerEnterEvent += SendAbyssTowerEnter;
		m_popTrainingCtrl.AbyssTowerSweepEvent += SendAbyssTowerSweep;
		m_popTrainingCtrl.ActualTrainingEnterEvent += SendActualTrainingEnter;
		m_popTrainingCtrl.TeamBattleFieldInfoEvent += SendTeamBattlefieldInfo;
		// Battlefield codes follow the order of the switch in EnterBattleField: 1 loads the team
		// battlefield scene and 2 loads the guild battlefield scene.
		m_popTrainingCtrl.TeamBattleFieldEnterEvent += () =>
		{
			EnterBattleField(1);
		};
		m_popTrainingCtrl.GuildBattleFieldInfoEvent += SendGuildBattlefieldInfo;
		m_popTrainingCtrl.GuildBattleFieldEnterEvent += () =>
		{
			EnterBattleField(2);
		};

		m_popTrainingCtrl.GoRanking += GoFieldOfHonorRanking;
		m_popTrainingCtrl.GoHonor += GoHonor;
		m_popTrainingCtrl.PlaySound += PlaySound;
		m_popTrainingCtrl.ToastingEvent += DisplayToastMessage;

		// Unlike the handlers above, these two attach the popup's methods to GameUI's own events.
		// GameUI therefore holds references to the popup controller for as long as they stay
		// subscribed.
		OnMissionNoticeUpdated += m_popTrainingCtrl.UpdateMissionNotice;
		OnBattleFieldNoticeUpdated += m_popTrainingCtrl.UpdateBattleFieldNotice;

		var btnClose = rectTransform.transform.Find("PopupBackground/ButtonClose").GetComponent<Button>();
		btnClose.onClick.RemoveAllListeners();
		btnClose.onClick.AddListener(PlayButtonSound);
		btnClose.onClick.AddListener(OnCloseTrainingPopup);

		PopupClear += CloseTrainingPopup;

		// Runs after OnMissionNoticeUpdated and OnBattleFieldNoticeUpdated are wired, so the new
		// popup can receive the current notice state.
		UpdateTrainingNotice();

		m_nPopup = 1200;
	}
	//--------------------------------------------------------------------------------------------------------------//
	public void OpenServiceRelocationPopup()
	{
		// The relocation popup is loaded from the bundle on every open; unlike the reward popup,
		// it keeps no cached template.
		if (m_popServiceRelocationCtrl != null) { return; }

		ToggleMainCamera(false);

		GameObject obj = UnityObject.Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_system", "PanelPopupServiceRelocation"));
		RectTransform rectTransform = obj.transform.GetComponent<RectTransform>();

		rectTransform.name = "PanelPopupServiceRelocation";
		rectTransform.SetParent(m_trnfCanvas);
		rectTransform.anchoredPosition3D = new Vector3(0, 0, 0);
		rectTransform.offsetMax = new Vector2(0, 0);
		rectTransform.offsetMin = new Vector2(0, 0);
		rectTransform.localScale = new Vector3(1, 1, 1);
		rectTransform.localEulerAngles = new Vector3(0, 0, 0);
		SetBackground(rectTransform);

		m_popServiceRelocationCtrl = rectTransform.GetComponent<PopupServiceRelocation>();

		var btnClose = rectTransform.transform.Find("PopupBackground/ButtonClose").GetComponent<Button>();
		btnClose.onClick.RemoveAllListeners();
		btnClose.onClick.AddListener(PlayButtonSound);
		btnClose.onClick.AddListener(OnCloseServiceRelocationPopup);

		PopupClear += CloseServiceRelocationPopup;

		// Relocation uses code 3000 and transfer uses 3100; closing through the button resets the
		// code to 0.
		m_nPopup = 3000;
	}
	//--------------------------------------------------------------------------------------------------------------//
	public void OnCloseServiceRelocationPopup()
	{
		m_nPopup = 0;
		CloseServiceRelocationPopup();
	}
	//--------------------------------------------------------------------------------------------------------------//
	public void CloseServiceRelocationPopup()
	{
		PopupClear -= CloseServiceRelocationPopup;

		// Destroy takes effect only at the end of the frame. Detaching the panel from the canvas
		// first removes it from the hierarchy straight away.
		m_popServiceRelocationCtrl.transform.SetParent(null);
		// The controller is dereferenced without a check, so this must run only while the popup is
		// open.
		Destroy(m_popServiceRelocationCtrl.transform.gameObject);

		// Clearing the field lets the guard in OpenServiceRelocationPopup open the popup again.
		m_popServiceRelocationCtrl = null;

		ToggleMainCamera(true);
	}
	//--------------------------------------------------------------------------------------------------------------//
	public void OpenServiceTransferPopup()
	{
		if (m_popServiceTransferCtrl != null) { return; }

		ToggleMainCamera(false);

		GameObject obj = UnityObject.Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_system", "PanelPopupServiceTransfer"));
		RectTransform rectTransform = obj.transform.GetComponent<RectTransform>();

		// This popup also gets the name "PanelPopupServiceRelocation", so a lookup by that name
		// can match either panel.
		rectTransform.name = "PanelPopupServiceRelocation";
		rectTransform.SetParent(m_trnfCanvas);
		rectTransform.anchoredPosition3D = new Vector3(0, 0, 0);
		rectTransform.offsetMax = new Vector2(0, 0);
		rectTransform.offsetMin = new Vector2(0, 0);
		rectTransform.localScale = new Vector3(1, 1, 1);
		rectTransform.localEulerAngles = new Vector3(0, 0, 0);
		SetBackground(rectTransform);

		m_popServiceTransferCtrl = rectTransform.GetComponent<PopupServiceTransfer>();

		var btnClose = rectTransform.transform.Find("PopupBackground/ButtonClose").GetComponent<Button>();
		btnClose.onClick.RemoveAllListeners();
		btnClose.onClick.AddListener(PlayButtonSound);
		btnClose.onClick.AddListener(OnCloseServiceTransferPopup);

		PopupClear += CloseServiceTransferPopup;

		m_nPopup = 3100;
	}
	//--------------------------------------------------------------------------------------------------------------//
	public void OnCloseServiceTransferPopup()
	{
		m_nPopup = 0;
		CloseServiceTransferPopup();
	}
	//--------------------------------------------------------------------------------------------------------------//
	public void CloseServiceTransferPopup()
	{
		PopupClear -= CloseServiceTransferPopup;

		m_popServiceTransferCtrl.transform.SetParent(null);
		Destroy(m_popServiceTransferCtrl.transform.gameObject);

		// Clearing the field lets the guard in OpenServiceTransferPopup open the popup again.
		m_popServiceTransferCtrl = null;

		ToggleMainCamera(true);
	}
	#endregion

	//--------------------------------------------------------------------------------------------------------------//
	private void EnterFlightDungeon(int nDv)
	{
		// Checks run in order and the first failure returns. If the character is riding in a
		// Region, it is dismounted and the training popup is closed without entering, so entering
		// takes a second request.
		if (InGameController.Inst.Location == PlayerLocation.Region && Config.instance.SelectedPlayCharacter.IsRiding)
		{
			UnRidePet();
			// CloseTrainingPopup is used here rather than OnCloseTrainingPopup, so m_nPopup is not
			// reset and UpdateAssignSet is not called.
			if (m_popTrainingCtrl != null) { CloseTrainingPopup(); }

			return;
		}
		else if (Config.instance.SelectedPlayCharacter.MountTier == null)
		{
			DisplayToastMessage(Config.instance.Dic["A02_TXT_106"], 0, ToastPosition.Center);

			return;
		}
		else if (nDv == 1 && Config.instance.SelectedPlayCharacter.MountTierId < Config.instance.AnkouTomb.RequiredMountTier)
		{
			DisplayToastMessage(Config.instance.Dic["A02_TXT_137"], 0, ToastPosition.Center);

			return;
		}
		else if (nDv == 2 && Config.instance.SelectedPlayCharacter.MountTierId < Config.instance.TradeShip.RequiredMountTier)
		{
			DisplayToastMessage(Config.instance.Dic["A02_TXT_137"], 0, ToastPosition.Center);

			return;
		}
		else if (nDv == 3 && Config.instance.SelectedPlayCharacter.MountTierId < Config.instance.BossAnnihilation.RequiredMountTier)
		{
			DisplayToastMessage(Config.instance.Dic["A02_TXT_137"], 0, ToastPosition.Center);

			return;
		}
		else if (nDv == 4 && Config.instance.SelectedPlayCharacter.MountTierId < Config.instance.Arena.RequiredMountTier)
		{
			DisplayToastMessage(Config.instance.Dic["A02_TXT_137"], 0, ToastPosition.Center);

			return;
		}
		else if (nDv == 5 && Config.instance.SelectedPlayCharacter.MountTierId < Config.instance.TournamentArenaTrial.RequiredMountTier)
		{
			DisplayToastMessage(Config.instance.Dic["A02_TXT_137"], 0, ToastPosition.Center);

			return;
		}

		// The chosen dungeon code is stored on the character before the forced move.
		Config.instance.SelectedPlayCharacter.SelectedFlyDungeon = nDv;

		InGameController.Inst.FindPlayer().playerControl.ForceMoveToFlyDungeon(nDv);

		// The popup is closed only after the move has started; closing through
		// OnCloseTrainingPopup also resets m_nPopup and calls UpdateAssignSet.
		if (m_popTrainingCtrl != null) { OnCloseTrainingPopup(); }
	}
	//--------------------------------------------------------------------------------------------------------------//
	private void EnterBattleField(int nDv)
	{
		Debug.Log("EnterBattleField(" + nDv + ")");

		// Applies the same riding and mount checks as EnterFlightDungeon, in the same order.
		if (InGameController.Inst.Location == PlayerLocation.Region && Config.instance.SelectedPlayCharacter.IsRiding)
		{
			UnRidePet();
			if (m_popTrainingCtrl != null) { CloseTrainingPopup(); }

			return;
		}
		else if (Config.instance.SelectedPlayCharacter.MountTier == null)
		{
			DisplayToastMessage(Config.instance.Dic["A02_TXT_106"], 0, ToastPosition.Center);

			return;
		}

		switch (nDv)
		{
			case 1:
				if (Config.instance.SelectedPlayCharacter.MountTierId < Config.instance.TeamBattlefield.RequiredMountTier)
				{
					DisplayToastMessage(Config.instance.Dic["A02_TXT_137"], 0, ToastPosition.Center);

					return;
				}

				// The training popup is closed before the scene-load coroutine starts, and only
				// once the tier check has passed.
				if (m_popTrainingCtrl != null) { OnCloseTrainingPopup(); }
				StartCoroutine(LoadScene(Config.instance.TeamBattlefield.SceneName));

				break;
			case 2:
				if (Config.instance.SelectedPlayCharacter.MountTierId < Config.instance.GuildBattlefield.RequiredMountTier)
				{
					DisplayToastMessage(Config.instance.Dic["A02_TXT_137"], 0, ToastPosition.Center);

					return;
				}

				if (m_popTrainingCtrl != null) { OnCloseTrainingPopup(); }
				StartCoroutine(LoadScene(Config.instance.GuildBattlefield.SceneName));

				break;
			// Codes 3 and above pass the riding and mount checks but then do nothing.
			case 3:

				break;
			default:

				break;
		}
	}
	//--------------------------------------------------------------------------------------------------------------//
	public void OnCloseTrainingPopup()
	{
		// Unlike the PopupClear path, which calls CloseTrainingPopup directly, this also resets
		// the popup code and calls UpdateAssignSet(false).
		m_nPopup = 0;
		CloseTrainingPopup();
		UpdateAssignSet(false);
	}
}
