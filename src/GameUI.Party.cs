/*
 * Runs the party-related and HUD parts of the game UI, so it connects popups, the dungeon HUD and
 * the character panel to `_controller`. Send* methods only pass a player request on to
 * `_controller`. The matching Update* and Event* methods refresh whichever popup is open and
 * always refresh the party member count on the character panel. The party and VIP popups are built
 * from asset bundles when they open. Each one subscribes its events on open, adds its close method
 * to `PopupClear`, and removes all of this again on close. The dungeon result panel is moved out
 * of the dungeon HUD, so later lookups search both places.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using ClientCommon;
using ClientCommon.PacketData;
using ClientCommon.ServerEventBody;
using DG.Tweening;

public partial class GameUI : MonoBehaviour
{
	// Check the training result panel and wire up its buttons.
	public void CheckTrainingReward()
	{

		// Reads `m_DungeonUI.transform`, so the dungeon HUD must already be open. If the HUD has
		// no `PanelResult` child, nothing is wired.
		if(m_DungeonUI.transform.Find("PanelResult") != null)
		{
			Transform resultPanel = m_DungeonUI.transform.Find("PanelResult");

			// 팝업 레이어 올림
			if(resultPanel.gameObject.activeSelf)
			{
				// Moving the panel to `canvas` takes it out of the dungeon HUD, which
				// `OpenDungeonPanel` places as first sibling and so draws beneath the rest. After
				// the move a second call no longer finds the panel under `m_DungeonUI`, so the
				// wiring runs once per panel. This move is also why the close methods and the
				// arena button search under `canvas`.
				resultPanel.SetParent(canvas.transform);

				// 트레이닝 모드
				if(InGameController.Inst.Location == PlayerLocation.AnkouTomb || InGameController.Inst.Location == PlayerLocation.TradeShip)
				{
					// These paths must exist in the result prefab. If one is missing, `Find`
					// returns null and the `GetComponent` call that follows throws.
					Transform toggle = resultPanel.Find("DisplayTrainingWin/PopupBackground/ImageBackground/Toggles");
					Button btn = resultPanel.Find("DisplayTrainingWin/PopupBackground/ImageBackground/Button").GetComponent<Button>();
					Text textDesc = resultPanel.Find("DisplayTrainingWin/PopupBackground/ImageBackground/ImageTextBg/Text").GetComponent<Text>();

					// The toggle handlers below write `nExpType` and the button handler reads it,
					// since all of them capture the same local. It starts at 0, so pressing the
					// button without touching a toggle claims type 0.
					int nExpType = 0;
					int nExp2xCost = 0;
					int nExp3xCost = 0;

					// The costs set here only feed the description text. The chosen sender reads
					// the costs from `Config` again when it checks the player's `Dia`.
					Action<int> receiveAction = null;

					switch(InGameController.Inst.Location)
					{
						case PlayerLocation.AnkouTomb :
							nExp2xCost = Config.instance.AnkouTomb.Exp2xUnOwnDia;
							nExp3xCost = Config.instance.AnkouTomb.Exp3xUnOwnDia;
							receiveAction = SendAnkouTombReceiveAdditionalReward;
						break;
						case PlayerLocation.TradeShip :
							nExp2xCost = Config.instance.TradeShip.Exp2xUnOwnDia;
							nExp3xCost = Config.instance.TradeShip.Exp3xUnOwnDia;
							receiveAction = SendTradeShipReceiveAdditionalReward;
						break;
						default :
						break;
					}

					// Clearing the listeners first stops handlers from stacking if the same
					// toggles are wired again.
					toggle.Find("Toggle0").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
					toggle.Find("Toggle1").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
					toggle.Find("Toggle2").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();

					// Only the call with `value` true acts. The false call from a toggle being
					// switched off is ignored, so the last toggle turned on decides `nExpType`.
					toggle.Find("Toggle0").GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool value) {
						if(value)
						{
							textDesc.text = Config.instance.Dic["A28_TXT_071"];
							nExpType = 0;
						}
					});

					toggle.Find("Toggle1").GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool value) {
						if(value)
						{
							// The configured cost is put into the localized text. For example,
							// with a cost of 100 the `{0}` slot shows 100.
							textDesc.text = string.Format(Config.instance.Dic["A28_TXT_072"], nExp2xCost);
							nExpType = 1;
						}
					});

					toggle.Find("Toggle2").GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool value) {
						if(value)
						{
							textDesc.text = string.Format(Config.instance.Dic["A28_TXT_073"], nExp3xCost);
							nExpType = 2;
						}
					});

					// The button sends whichever type is selected when it is clicked, not the type
					// selected when the listener was added.
					btn.onClick.RemoveAllListeners();
					
					btn.onClick.AddListener(()=>{
						receiveAction(nExpType);
					});
				}

				// 아레나 모드일때
				if(InGameController.Inst.Location == PlayerLocation.Arena)
				{
					// The arena apply button destroys the result panel by looking it up under
					// `canvas`, where it was moved just above.
					Button btn = resultPanel.Find("PopupArenaResult/PopupBackground/ButtonApply").GetComponent<Button>();

					btn.onClick.RemoveAllListeners();
					btn.onClick.AddListener(() => {
						Destroy(canvas.transform.Find("PanelResult").gameObject);
					});
				}
			}
		}
	}

	/// <summary>
	/// Types 1 and 2 require the character's `Dia` to be at least `Exp2xUnOwnDia` or
	/// `Exp3xUnOwnDia`. If it is lower, a toast appears, the panel stays open and nothing is sent.
	/// For example, `Dia` 50 against a cost of 100 gives only the toast. Any other type, 0
	/// included, closes the panel locally and sends no request. The method is also subscribed to
	/// the dungeon HUD's `AnkouTombReceiveAdditionalRewardEvent`.
	/// </summary>
	public void SendAnkouTombReceiveAdditionalReward(int nExpType)
	{
		Debug.Log("Special Training ExpType : "+nExpType);

		switch(nExpType)
		{
			case 1 :
			if(Config.instance.SelectedPlayCharacter.Dia < Config.instance.AnkouTomb.Exp2xUnOwnDia)
			{
				DisplayToastMessage(Config.instance.Dic["A10_TXT_158"], 0, ToastPosition.Center);
				return;
			}
			break;
			case 2 :
			if(Config.instance.SelectedPlayCharacter.Dia < Config.instance.AnkouTomb.Exp3xUnOwnDia)
			{
				DisplayToastMessage(Config.instance.Dic["A10_TXT_158"], 0, ToastPosition.Center);
				return;
			}
			break;
			default :
			// The default branch returns, so the server request below is reached only when type 1
			// or 2 passes its cost check.
			UpdateAnkouTombReceiveAdditionalReward();
			return;
		}

		_controller.SendAnkouTombReceiveAdditionalReward(nExpType);
	}

	/// <summary>
	/// Removes the result panel from wherever it is: under the dungeon HUD if it is still there,
	/// otherwise under `canvas`, where `CheckTrainingReward` moves it.
	/// </summary>
	public void UpdateAnkouTombReceiveAdditionalReward()
	{
		if(m_DungeonUI != null && m_DungeonUI.transform.Find("PanelResult") != null)
			Destroy(m_DungeonUI.transform.Find("PanelResult").gameObject);
		else
			Destroy(canvas.transform.Find("PanelResult").gameObject);
	}

	/// <summary>
	/// Makes the same choice as the tomb version, but checks the `TradeShip` costs and sends the
	/// trade-ship request.
	/// </summary>
	public void SendTradeShipReceiveAdditionalReward(int nExpType)
	{
		switch(nExpType)
		{
			case 1 :
			if(Config.instance.SelectedPlayCharacter.Dia < Config.instance.TradeShip.Exp2xUnOwnDia)
			{
				DisplayToastMessage(Config.instance.Dic["A10_TXT_158"], 0, ToastPosition.Center);
				return;
			}
			break;
			case 2 :
			if(Config.instance.SelectedPlayCharacter.Dia < Config.instance.TradeShip.Exp3xUnOwnDia)
			{
				DisplayToastMessage(Config.instance.Dic["A10_TXT_158"], 0, ToastPosition.Center);
				return;
			}
			break;
			default :
			UpdateTradeShipReceiveAdditionalReward();
			return;
		}
		_controller.SendTradeShipReceiveAdditionalReward(nExpType);
	}

	public void UpdateTradeShipReceiveAdditionalReward()
	{
		if(m_DungeonUI != null && m_DungeonUI.transform.Find("PanelResult") != null)
			Destroy(m_DungeonUI.transform.Find("PanelResult").gameObject);
		else
			Destroy(canvas.transform.Find("PanelResult").gameObject);
	}

	public void UpdateRemainDungeonTime(float remainTime, int turn, DateTime date)
	{
		m_DungeonUI.UpdateRemainDungeonTime(remainTime, turn, date);
	}

	/// <summary>
	/// Only one party popup can exist. If one is already open the call returns, and
	/// `ClosePartyPopup` sets the field back to null.
	/// </summary>
	public void OpenPartyPopup()
	{
		if (m_popPartyCtrl != null)
			return;

		Debug.Log("OpenPartyPopup");

		GameObject objPartyPopup = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_party", "PanelPopupParty"));
		RectTransform rtfPartyPopup = objPartyPopup.transform.GetComponent<RectTransform>();
		rtfPartyPopup.name = "PanelPopupParty";
		rtfPartyPopup.SetParent(m_trnfCanvas);
		// Zero offsets put the rect's edges exactly on its anchors, with no position, scale or
		// rotation left over from the prefab.
		rtfPartyPopup.anchoredPosition3D = new Vector3(0.0f, 0.0f, 0.0f);
		rtfPartyPopup.offsetMax = new Vector2(0.0f, 0.0f);
		rtfPartyPopup.offsetMin = new Vector2(0.0f, 0.0f);
		rtfPartyPopup.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		rtfPartyPopup.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);

		// The popup raises events and these handlers carry them on to `_controller` or to shared
		// UI helpers such as toasts, sound, friends, whisper and character inquiry.
		m_popPartyCtrl = rtfPartyPopup.GetComponent<PopupPartyControl>();
		m_popPartyCtrl.SendPartyCreateEvent += SendPartyCreate;
		m_popPartyCtrl.SendPartyExitEvent += SendPartyExit;
		m_popPartyCtrl.SendMyPartyEvent += SendMyParty;

		m_popPartyCtrl.SendPartyApplyEvent += SendPartyApply;
		m_popPartyCtrl.SendPartyAcceptEvent += SendPartyAccept;
		m_popPartyCtrl.SendPartyRejectEvent += SendPartyReject;
		m_popPartyCtrl.SendPartyBanishEvent += SendPartyBanish;
		m_popPartyCtrl.SendPartyChangeMasterEvent += SendPartyChangeMaster;
		m_popPartyCtrl.SendPartySettingChangeEvent += SendPartySettingsChange;
		m_popPartyCtrl.SendPartyInviteEvent += SendPartyInvite;
		m_popPartyCtrl.SendPartyInvitationAcceptEvent += SendPartyInvitationAccept;

		m_popPartyCtrl.SendPartyApplicationListEvent += SendPartyApplicationList;
		m_popPartyCtrl.SendPartySurroundingPartyListEvent += SendPartySurroundingPartyList;
		m_popPartyCtrl.SendPartySurroundingUserListEvent += SendPartySurroundingUserList;

		m_popPartyCtrl.GamePreferencesSettingEvent += OnGamePreferencesSetting;

		m_popPartyCtrl.SetPartyInvitationNotice += SetPartyInvitationNotice;

		m_popPartyCtrl.ToastingEvent += DisplayToastMessage;

		m_popPartyCtrl.SendFriendAddEvent += SendFriendAdd;
		m_popPartyCtrl.GoWhisperEvent += GoWhisper;
		m_popPartyCtrl.InquiryHeroEvent += InquiryCharacter;

		m_popPartyCtrl.PlaySound += PlaySound;

		Button btnClose = rtfPartyPopup.transform.Find("PopupBackground/ButtonClose").GetComponent<Button>();
		btnClose.onClick.RemoveAllListeners();
		btnClose.onClick.AddListener(ClosePartyPopup);

		// Registering with `PopupClear` lets a global clear close this popup. `ClosePartyPopup`
		// removes itself from `PopupClear` again.
		PopupClear += ClosePartyPopup;

		// `EntryAction` is called only after every subscription above, so events the popup raises
		// while entering already have handlers.
		m_popPartyCtrl.EntryAction();

		// Opening passes false here. The server event handlers below pass true only when this
		// popup is closed.
		NoticePartyTransition(false);
	}

	/// <summary>
	/// Unsubscribes exactly the set `OpenPartyPopup` added, so a new event wired there needs a
	/// matching removal here.
	/// </summary>
	public void ClosePartyPopup()
	{
		PopupClear -= ClosePartyPopup;

		m_popPartyCtrl.SendPartyCreateEvent -= SendPartyCreate;
		m_popPartyCtrl.SendPartyExitEvent -= SendPartyExit;
		m_popPartyCtrl.SendMyPartyEvent -= SendMyParty;

		m_popPartyCtrl.SendPartyApplyEvent -= SendPartyApply;
		m_popPartyCtrl.SendPartyAcceptEvent -= SendPartyAccept;
		m_popPartyCtrl.SendPartyRejectEvent -= SendPartyReject;
		m_popPartyCtrl.SendPartyBanishEvent -= SendPartyBanish;
		m_popPartyCtrl.SendPartyChangeMasterEvent -= SendPartyChangeMaster;
		m_popPartyCtrl.SendPartySettingChangeEvent -= SendPartySettingsChange;
		m_popPartyCtrl.SendPartyInviteEvent -= SendPartyInvite;
		m_popPartyCtrl.SendPartyInvitationAcceptEvent -= SendPartyInvitationAccept;

		m_popPartyCtrl.SendPartyApplicationListEvent -= SendPartyApplicationList;
		m_popPartyCtrl.SendPartySurroundingPartyListEvent -= SendPartySurroundingPartyList;
		m_popPartyCtrl.SendPartySurroundingUserListEvent -= SendPartySurroundingUserList;

		m_popPartyCtrl.GamePreferencesSettingEvent -= OnGamePreferencesSetting;

		m_popPartyCtrl.SetPartyInvitationNotice -= SetPartyInvitationNotice;

		m_popPartyCtrl.ToastingEvent -= DisplayToastMessage;

		m_popPartyCtrl.SendFriendAddEvent -= SendFriendAdd;
		m_popPartyCtrl.GoWhisperEvent -= GoWhisper;
		m_popPartyCtrl.InquiryHeroEvent -= InquiryCharacter;

		m_popPartyCtrl.PlaySound -= PlaySound;

        // `Destroy` takes effect at the end of the frame, so detaching first removes the popup
        // from the canvas hierarchy at once.
        m_popPartyCtrl.transform.SetParent(null);
        Destroy(m_popPartyCtrl.gameObject);
		// A null `m_popPartyCtrl` is how the Update and Event handlers below tell that the popup
		// is closed.
		m_popPartyCtrl = null;

        UnloadUnusedAssets(false);
    }

	/// <summary>
	/// Like every Send* method here, this passes the request on to `_controller` and changes no UI
	/// itself.
	/// </summary>
	public void SendPartyCreate()
	{
		_controller.SendPartyCreate();
	}

	/// <summary>
	/// Calls the popup without a null check, so the popup must be open.
	/// </summary>
	public void UpdatePartyCreate()
	{
		m_popPartyCtrl.UpdatePartyCreate();

		SetPartyMemberCount();
	}

	public void SendPartyExit()
	{
		_controller.SendPartyExit();
	}

	public void UpdatePartyExit()
	{
		m_popPartyCtrl.UpdatePartyExit();

		SetPartyMemberCount();

		// Leaving a party clears the boss annihilation training party ranking by passing null, but
		// only while a dungeon HUD exists.
		if(m_DungeonUI != null)
		{
			m_DungeonUI.UpdateBossAnnihiliationTrainingPartyRanking(null);
		}
	}

	public void SendMyParty()
	{
		_controller.SendMyParty();
	}

	public void UpdateMyParty()
	{
		// This result can be handled with the popup closed, and the member count on the character
		// panel is refreshed either way.
		if (m_popPartyCtrl != null)
			m_popPartyCtrl.UpdateMyParty();

		SetPartyMemberCount();
	}

	public void SendPartySettingsChange(bool bAutoAccept, int nDistributeType)
	{
		_controller.SendPartySettingsChange(bAutoAccept, nDistributeType);
	}

	public void UpdatePartySettingsChange()
	{
		m_popPartyCtrl.UpdatePartySettingChange();
	}

	public void SendPartyBanish(int nMemberId)
	{
		_controller.SendPartyBanish(nMemberId);
	}

	public void UpdatePartyBanish()
	{
		m_popPartyCtrl.UpdatePartyBanish();
	}

	public void SendPartyChangeMaster(int nMemberId)
	{
		_controller.SendPartyChangeMaster(nMemberId);
	}

	public void UpdatePartyChangeMaster()
	{
		m_popPartyCtrl.UpdatePartyChangeMaster();
	}

	public void SendPartyApply(long lInstanceId)
	{
		_controller.SendPartyApply(lInstanceId);
	}

	/// <summary>
	/// `bAccepted` is passed through unchanged to the popup before the count refreshes.
	/// </summary>
	public void UpdatePartyApply(bool bAccepted)
	{
		m_popPartyCtrl.UpdatePartyApply(bAccepted);

		SetPartyMemberCount();
	}

	public void SendPartyAccept(long lAppId)
	{
		_controller.SendPartyAccept(lAppId);
	}

	public void UpdatePartyAccept()
	{
		m_popPartyCtrl.UpdatePartyAccept();
	}

	public void SendPartyReject(long lAppId)
	{
		_controller.SendPartyReject(lAppId);
	}

	public void UpdatePartyReject()
	{
		m_popPartyCtrl.UpdatePartyReject();
	}

	public void SendPartyApplicationList()
	{
		_controller.SendPartyApplicationList();
	}

	public void UpdatePartyApplicationList(PDPartyApplication[] partyApplications)
	{
		if (m_popPartyCtrl != null)
			m_popPartyCtrl.UpdatePartyApplicationList(partyApplications);
	}

	public void SendPartyInvite(int nAccountHeroId)
	{
		_controller.SendPartyInvite(nAccountHeroId);
	}

	public void UpdatePartyInvite()
	{
		if(m_popPartyCtrl != null)
		{
		}

		// Invite results refresh the detail popup, `m_popDetailCtrl`, when it is open.
		if(m_popDetailCtrl != null)
		{
			m_popDetailCtrl.UpdatePartyInvite();
		}

		SetPartyMemberCount();
	}

	/// <summary>
	/// Clears the pending invitation stored on the character before the request goes out.
	/// `SendPartyInvitationReject` does the same.
	/// </summary>
	public void SendPartyInvitationAccept(long lPartyInstanceId)
	{
		Config.instance.SelectedPlayCharacter.PartyInvitationMasterId = 0;
		Config.instance.SelectedPlayCharacter.PartyInvitationMasterName = string.Empty;
		Config.instance.SelectedPlayCharacter.PartyInvitationInstanceId = 0;

		_controller.SendPartyInvitationAccept(lPartyInstanceId);
	}

	public void SendPartyInvitationReject(long lPartyInstanceId)
	{

		Config.instance.SelectedPlayCharacter.PartyInvitationMasterId = 0;
		Config.instance.SelectedPlayCharacter.PartyInvitationMasterName = string.Empty;
		Config.instance.SelectedPlayCharacter.PartyInvitationInstanceId = 0;
		_controller.SendPartyInvitationReject(lPartyInstanceId);
	}

	public void UpdatePartyInvitationAccept()
	{
		// `bNoticeNew` stays true only when the party popup is closed. This lets
		// `NoticePartyTransition` mark activity the player has not seen, while an open popup is
		// simply refreshed. The same pattern is used in the event handlers below.
		bool bNoticeNew = true;
		if(m_popPartyCtrl != null)
		{
			m_popPartyCtrl.UpdatePartyInvitationAccept();
			bNoticeNew = false;
		}

		SetPartyMemberCount();
		NoticePartyTransition(bNoticeNew);

		DisplayToastMessage(Config.instance.Dic["A17_TXT_075"], 0, ToastPosition.Center);
	}

	public void UpdatePartyInvitationReject()
	{
		// Closes the modal panel that is currently shown before the rejection toast appears.
		ModalPanel.Instance().ClosePanel();

		DisplayToastMessage(Config.instance.Dic["A17_TXT_078"], 0, ToastPosition.Center);
	}

	public void SendPartySurroundingPartyList()
	{
		_controller.SendPartySurroundingPartyList();
	}

	public void UpdatePartySurroundingPartyList(PDPartyInstance[] partyInstances)
	{
		// There is no null check here, unlike the surrounding user list, so the popup must be
		// open.
		m_popPartyCtrl.UpdatePartySurroundingPartyList(partyInstances);
	}

	public void SendPartySurroundingUserList()
	{
		_controller.SendPartySurroundingUserList();
	}

	public void UpdatePartySurroundingUserList(PDAccountHeroSimple[] users)
	{
		if (m_popPartyCtrl != null)
			m_popPartyCtrl.UpdatePartySurroundingUserList(users);
	}

	public void EventPartyMemberEnter()
	{
		bool bNoticeNew = true;
		if(m_popPartyCtrl != null)
		{
			m_popPartyCtrl.EventPartyMemberEnter();
			bNoticeNew = false;
		}

		SetPartyMemberCount();
		NoticePartyTransition(bNoticeNew);
	}

	public void EventPartyMemberExit()
	{
		bool bNoticeNew = true;
		if(m_popPartyCtrl != null)
		{
			m_popPartyCtrl.EventPartyMemberExit();
			bNoticeNew = false;
		}

		SetPartyMemberCount();
		NoticePartyTransition(bNoticeNew);
	}

	public void EventPartyMasterChanged()
	{
		if (m_popPartyCtrl != null)
			m_popPartyCtrl.EventPartyMasterChanged();
	}

	public void EventPartyApplicationAccepted()
	{
		bool bNoticeNew = true;
		if (m_popPartyCtrl != null)
		{
			m_popPartyCtrl.EventPartyApplicationAccepted();
			bNoticeNew = false;
		}

		SetPartyMemberCount();
		NoticePartyTransition(bNoticeNew);
	}

	public void EventPartyApplicationReceived()
	{
		bool bNoticeNew = true;
		if (m_popPartyCtrl != null)
		{
			m_popPartyCtrl.EventPartyApplicationReceived();
			bNoticeNew = false;
		}

		// The notice is raised only when the character is the party leader, that is when
		// `LeaderId` equals `CharacterAccountId`. `MyParty` must be non-null here, though the
		// popup refresh above happens either way.
		if (Config.instance.SelectedPlayCharacter.MyParty.LeaderId == Config.instance.SelectedPlayCharacter.CharacterAccountId)
			NoticePartyTransition(bNoticeNew);
	}

	public void EventPartyMemberBanished()
	{
		if (m_popPartyCtrl != null)
			m_popPartyCtrl.EventPartyMemberBanished();

		SetPartyMemberCount();
		// A banishment always passes false, whether or not the popup is open.
		NoticePartyTransition(false);
	}

	public void EventPartySettingsChange()
	{
		if (m_popPartyCtrl != null)
			m_popPartyCtrl.EventPartySettingChange();
	}

	public void EventPartyInvite(SEBPartyInviteEventBody partyInviteEventBody)
	{
		// When the `PartyInvitationPopupDisplayed` preference is on, three localized lines are
		// shown in an alert with a 10-second countdown. The accept and reject callbacks capture
		// the party instance id from the event body. When it is off, an open popup is refreshed,
		// or otherwise only the notice is raised.
		if(Config.instance.GameConfig.PartyInvitationPopupDisplayed)
		{
			AlertPopupWithCountdown( string.Format(Config.instance.Dic["A17_TXT_050"], partyInviteEventBody.masterName) + "\n"
				+ Config.instance.Dic["A17_TXT_051"] + "\n"
				+ Config.instance.Dic["A17_TXT_077"] , () => { SendPartyInvitationAccept(partyInviteEventBody.partyInstanceId); }, () => { SendPartyInvitationReject(partyInviteEventBody.partyInstanceId); }, 10f );
		}
		else
		{
			if(m_popPartyCtrl != null)
				m_popPartyCtrl.EventPartyInvite();
			else
				NoticePartyTransition(true);
		}
	}

	public void SetPartyInvitationNotice(bool bNotice)
	{
		// Also subscribed as the party popup's `SetPartyInvitationNotice` handler, so the popup
		// can switch the mark on the party button.
		m_trnfPanelCharacterInfo.Find("ButtonParty/ContentsNoticeMark").gameObject.SetActive(bNotice);
	}

	public void OpenVIPPopup(int type = -1)
	{
		Debug.Log("OpenVIPPopup");

		// Unlike the party popup, an open VIP popup is closed and rebuilt rather than kept.
		if (m_popVipCtrl != null)
			CloseVipPopup();

		// The main camera stays off while the VIP popup is open, and `CloseVipPopup` turns it back
		// on.
		ToggleMainCamera (false);

		GameObject objVipPopup = Instantiate (Config.instance.LoadBundleAsset<GameObject> ("gui_vip", "PanelPopupVip"));
		RectTransform rtfVipPopup = objVipPopup.transform.GetComponent<RectTransform> ();
		rtfVipPopup.name = "PanelPopupVip";
		rtfVipPopup.SetParent (m_trnfCanvas);
		rtfVipPopup.anchoredPosition3D = new Vector3 (0.0f, 0.0f, 0.0f);
		rtfVipPopup.offsetMax = new Vector2 (0.0f, 0.0f);
		rtfVipPopup.offsetMin = new Vector2 (0.0f, 0.0f);
		rtfVipPopup.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
		rtfVipPopup.localEulerAngles = new Vector3 (0.0f, 0.0f, 0.0f);
		SetBackground (rtfVipPopup);

		m_popVipCtrl = rtfVipPopup.GetComponent<PopupVipControl> ();

		m_popVipCtrl.PlaySound += PlaySound;
		m_popVipCtrl.DisplayPrivilege ();

		Button btnClose = rtfVipPopup.transform.Find("PopupBackground/ButtonClose").GetComponent<Button>();
		btnClose.onClick.RemoveAllListeners();
		// Listeners run in the order added, so the button sound plays before the popup is
		// destroyed.
		btnClose.onClick.AddListener(PlayButtonSound);
		btnClose.onClick.AddListener(CloseVipPopup);

		PopupClear += CloseVipPopup;
	}

	/// <summary>
	/// Undoes `OpenVIPPopup`: it leaves `PopupClear`, drops the sound subscription, detaches and
	/// destroys the popup, and turns the main camera back on.
	/// </summary>
	public void CloseVipPopup()
	{
		PopupClear -= CloseVipPopup;

		m_popVipCtrl.PlaySound -= PlaySound;

		m_popVipCtrl.transform.SetParent(null);
		Destroy(m_popVipCtrl.gameObject);

		ToggleMainCamera (true);

		UnloadUnusedAssets(false);
	}

	public void SendAcquireVipLevelReward(int nSelectedVip)
	{
		_controller.SendAcquireVipLevelReward(nSelectedVip);
	}

	public void UpdateAcquireVipLevelReward()
	{
		// Calls the VIP popup without a null check, so the popup must be open.
		m_popVipCtrl.UpdateAcquireVipReward();

		// After the reward is processed, the marble popup opens if `MarbleInventorySlotList` holds
		// any entries.
		if(MarbleInventorySlotList.Count > 0)
			OpenMarblePopup();
	}

	public void ShowPvpModeButton(bool bVisible)
	{
		m_trnfPanelCharacterInfo.Find("ButtonPvp").gameObject.SetActive(bVisible);
	}

	public void TogglePvpModePopup()
	{
		// The panel's own active state decides between open and close, so repeated calls
		// alternate.
		if (!m_trnfPanelPvpMode.gameObject.activeSelf)
			OpenPvpModePopup();
		else
			ClosePvpModePopup();
	}

	public void OpenPvpModePopup()
	{
		m_trnfPanelPvpMode.gameObject.SetActive(true);

		// Each open also sends a guild member list request.
		SendGuildRequestGuildMemberList();

		// Marks the selected entry among modes 0 to 4. For example, `PvpModeId` 2 turns on only
		// `PvpMode2/Selected`. An id outside 0 to 4 marks none.
		for (int nPvpMode = 0; nPvpMode < 5; nPvpMode++)
		{
			m_trnfPanelPvpMode.Find(string.Format("PvpModeList/PvpMode{0}/Selected", nPvpMode)).gameObject.SetActive(nPvpMode == Config.instance.SelectedPlayCharacter.PvpModeId);
		}
	}

	public void ClosePvpModePopup()
	{
		m_trnfPanelPvpMode.gameObject.SetActive(false);
	}

	public void ChangePvpMode(int nPvpModeId)
	{
		// The mode goes to `InGameController` every time. It is saved under `FieldPvpModeId` in
		// `PlayerPrefs` and sent to the server only when it differs from the character's
		// `PvpModeId` as read after that call.
		InGameController.Inst.SetFieldPvpMode(nPvpModeId);
		if (nPvpModeId != Config.instance.SelectedPlayCharacter.PvpModeId)
		{
			PlayerPrefs.SetInt("FieldPvpModeId", nPvpModeId);
			_controller.SendSetPvpMode(nPvpModeId);
		}

		ClosePvpModePopup();
	}

	public void UpdatePvpModeButton()
	{
		Transform trnfPvpButton = m_trnfPanelCharacterInfo.Find("ButtonPvp");

		// `GetChild(0)` requires the button to hold at least one child. `Destroy` is deferred, so
		// the old child stays until the end of the frame.
		Destroy(trnfPvpButton.GetChild(0).gameObject);

		// Copies the `PvpButton` template of the character's current mode from the mode list, so
		// the panel must contain one for every mode id that can occur.
		RectTransform rtfPvpButton = Instantiate(m_trnfPanelPvpMode.Find(string.Format("PvpModeList/PvpMode{0}/PvpButton{0}", Config.instance.SelectedPlayCharacter.PvpModeId))).GetComponent<RectTransform>();
		rtfPvpButton.SetParent(trnfPvpButton);
		rtfPvpButton.localPosition = Vector3.zero;
		rtfPvpButton.localScale = Vector3.one;
		rtfPvpButton.anchorMin = Vector2.one * 0.5f;
		rtfPvpButton.anchorMax = Vector2.one * 0.5f;
		rtfPvpButton.anchoredPosition3D = Vector3.zero;

		Button btnPvpSelect = rtfPvpButton.GetComponent<Button>();
		btnPvpSelect.image.SetNativeSize();
		// A new `ButtonClickedEvent` drops the copied template's listeners, including ones set in
		// the inspector, which `RemoveAllListeners` would leave in place. The button then only
		// toggles the mode panel.
		btnPvpSelect.onClick = new Button.ButtonClickedEvent();
		btnPvpSelect.onClick.AddListener(TogglePvpModePopup);
	}

	public void SetVisibleMainQuestArrow(bool bVisible)
	{
		m_trnfPanelQuest.Find("ArrowMainQuest").gameObject.SetActive(bVisible);
	}

	public void OnUpdateMainQuest()
	{
		SetQuest1();
	}

	public void ShowQuestInfo(bool bVisible)
	{
		m_trnfPanelQuest.gameObject.SetActive(bVisible);
	}

	#region Dungeon panel
	/// <summary>
	/// 던전 HUD(DungeonUI)를 캔버스에 만들고 이벤트를 연결한 뒤 장소에 맞는 화면을 연다.
	/// 보상/랭킹 이벤트는 화면을 열 때 바로 묶이므로 먼저 연결한다.
	/// </summary>
	public void OpenDungeonPanel(PlayerLocation location)
	{
		// Only one dungeon HUD exists at a time, so any earlier one is destroyed first.
		if (m_DungeonUI != null)
			CloseDungeonPanel();

		GameObject objPanel = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_indungeon", "PanelDungeon"));
		RectTransform rtrnfPanel = objPanel.GetComponent<RectTransform>();
		rtrnfPanel.name = "PanelDungeon";
		rtrnfPanel.SetParent(m_trnfCanvas);
		rtrnfPanel.anchoredPosition3D = Vector3.zero;
		rtrnfPanel.offsetMax = Vector2.zero;
		rtrnfPanel.offsetMin = Vector2.zero;
		rtrnfPanel.localScale = Vector3.one;
		rtrnfPanel.localEulerAngles = Vector3.zero;
		// Later siblings draw on top, so as first sibling the HUD renders beneath every other
		// canvas child.
		rtrnfPanel.SetAsFirstSibling();

		m_DungeonUI = objPanel.GetComponent<DungeonUI>();
		// The component is added when the prefab lacks one, so `m_DungeonUI` is never null after
		// this point.
		if (m_DungeonUI == null)
			m_DungeonUI = objPanel.AddComponent<DungeonUI>();

		m_DungeonUI.ClosePopupEvent += ClearPopup;
		m_DungeonUI.SwitchUICameraEvent += SwitchUICamera1;
		m_DungeonUI.SetAutoToggleEvent += SetAutoToggle;
		m_DungeonUI.SetAutoToggleArrowEvent += ShowAutoPlayerArrow;
		// These lambdas read `IsMovable` and `IsSceneChanging` each time the HUD asks, so it
		// always sees the current values.
		m_DungeonUI.GetIsMovableEvent += () => IsMovable;
		m_DungeonUI.GetChangingSceneEvent += () => IsSceneChanging;
		m_DungeonUI.UpdateBossAnnihilationRankingEvent += UpdateBossAnnihilationRanking;
		m_DungeonUI.AnkouTombReceiveAdditionalRewardEvent += SendAnkouTombReceiveAdditionalReward;
		m_DungeonUI.TradeShipReceiveAdditionalRewardEvent += SendTradeShipReceiveAdditionalReward;
		// The abyss tower challenge goes to `AbyssTowerController` rather than through
		// `_controller`.
		m_DungeonUI.AbyssTowerChallengeEvent += () => AbyssTowerController.Inst.SendAbyssTowerChallenge();
		m_DungeonUI.SendMoneyBuffUseEvent += SendMoneyBuffUse;
		m_DungeonUI.PlaySound += PlaySound;
		m_DungeonUI.ToastingEvent += DisplayToastMessage;
		m_DungeonUI.CloseSelfEvent += CloseDungeonPanel;
		m_DungeonUI.OpenTournamentArenaTrialResultPopupEvent += OpenTournamentArenaTrialResultPopup;
		m_DungeonUI.OpenTournamentArenaFinalResultPopupEvent += OpenTournamentArenaFinalResultPopup;
		// The result events lead back into the HUD's own open methods, passing false as the first
		// argument and copying fields out of the result.
		m_DungeonUI.OpenTeamBattleFieldResultEvent += result => m_DungeonUI.OpenTeamBattleFieldResult(false, result.WonTeamName, result.RewardExp, result.Point, result.RewardAchievePoint, result.MyRanking, result.MagicPowder);
		m_DungeonUI.OpenBattleFieldResultEvent += result => m_DungeonUI.OpenBattleFieldResult(false, result.WonTeamName, result.RewardExp, result.Point, result.RewardHonorPoint, result.MyRanking, result.MagicPowder, true);

		m_DungeonUI.OpenDungeonPanel(location);
	}

	/// <summary>
	/// Does nothing when no HUD is open. It is also the HUD's `CloseSelfEvent` handler. A result
	/// panel already moved to the canvas is not a child any more, so it is not destroyed with the
	/// HUD.
	/// </summary>
	public void CloseDungeonPanel()
	{
		if (m_DungeonUI == null)
			return;

		m_DungeonUI.transform.SetParent(null);
		Destroy(m_DungeonUI.gameObject);
		m_DungeonUI = null;
	}

	/// <summary>
	/// This method and the other dungeon forwarders in this region call `m_DungeonUI` without a
	/// null check, so they need an open HUD.
	/// </summary>
	public void DisplayDungeonClear(object eventBody, bool isWait = false, float fWaitTime = 0.0f)
	{
		m_DungeonUI.DisplayDungeonClear(eventBody, isWait, fWaitTime);
	}

	public void DisplayDungeonFail(object eventBody, bool isWait = false, float fWaitTime = 0.0f)
	{
		m_DungeonUI.DisplayDungeonFail(eventBody, isWait, fWaitTime);
	}

	public void UpdateDungeonAbandon(object responseBody)
	{
		m_DungeonUI.UpdateDungeonAbandon(responseBody);
	}

	public void DungeonStart()
	{
		m_DungeonUI.DungeonStart();
	}

	public void BattlefieldBattleStart()
	{
		m_DungeonUI.BattlefieldBattleStart();
	}

	public void UpdateDungeonState(int nState)
	{
		m_DungeonUI.UpdateDungeonState(nState);
	}

	public void UpdateDungeonMonsterCount(int nMonsterCount)
	{
		m_DungeonUI.UpdateDungeonMonsterCount(nMonsterCount);
	}

	public void UpdateDungeonWaveCount(int nWaveCount)
	{
		m_DungeonUI.UpdateDungeonWaveCount(nWaveCount);
	}

	public void UpdateDungeonScore(int nScore)
	{
		m_DungeonUI.UpdateDungeonScore(nScore);
	}

	public void UpdateDungeonStep(int nStepId, string sObjectName = "")
	{
		m_DungeonUI.UpdateDungeonStep(nStepId, sObjectName);
	}

	public void UpdateDungeonNPCHP(int nHP)
	{
		m_DungeonUI.UpdateDungeonNPCHP(nHP);
	}

	public void UpdateKilledMonster(int nMonsterType)
	{
		m_DungeonUI.UpdateKilledMonster(nMonsterType);
	}

	public void UpdateDungeonDamage(int nDamage)
	{
		m_DungeonUI.UpdateDungeonDamage(nDamage);
	}

	public void DisplayDungeonBossAppears(Transform boss, CameraControl cameraControl, string sDungeonName, string sBossName, bool bAuto)
	{
		// The coroutine runs on `GameUI`, so it is stopped with `GameUI` and is not stopped by
		// destroying the HUD.
		StartCoroutine(m_DungeonUI.DisplayDungeonBossAppears(boss, cameraControl, sDungeonName, sBossName, bAuto));
	}

	public void DisplayGouthanMineMiningProgress(float fProgress)
	{
		m_DungeonUI.DisplayGouthanMineMiningProgress(fProgress);
	}

	public void ClearGouthanMineMiningProgress()
	{
		m_DungeonUI.ClearGouthanMineMiningProgress();
	}

	public void UpdateGouthanMineMiningCount()
	{
		m_DungeonUI.UpdateGouthanMineMiningCount();
	}
	#endregion

	#region Character info
	public void InitializeCharacterInfo()
	{
		_controller.InitializeCharacterInfo();
	}

	public void SetHP()
	{
		Character character = Config.instance.SelectedPlayCharacter;
		Slider slider = m_trnfPanelCharacterInfo.Find("SliderHp").GetComponent<Slider>();
		// The float cast keeps the fraction. For example, `HpBar` 350 and `TotalMaxHp` 1000 give
		// 0.35 and the text "350/1000". A maximum of 0 gives an empty bar instead of a division by
		// zero.
		slider.value = (character.TotalMaxHp > 0) ? (float)character.HpBar / character.TotalMaxHp : 0f;
		m_trnfPanelCharacterInfo.Find("SliderHp/TextValue").GetComponent<Text>().text = character.HpBar + "/" + character.TotalMaxHp;
	}

	public void SetFP()
	{
		Character character = Config.instance.SelectedPlayCharacter;
		Slider slider = m_trnfPanelCharacterInfo.Find("SliderMp").GetComponent<Slider>();
		// Uses the same zero guard as the HP bar, for example `Fp` 40 of 80 gives 0.5.
		slider.value = (character.MaxFp > 0) ? (float)character.Fp / character.MaxFp : 0f;
		m_trnfPanelCharacterInfo.Find("SliderMp/TextValue").GetComponent<Text>().text = character.Fp + "/" + character.MaxFp;
	}

	public void SetExperience()
	{
		Character character = Config.instance.SelectedPlayCharacter;
		// Finds the level row that matches both the level and the tradition (the row's field is
		// spelled `Trandition`). With no match the required experience is 0 and the bar is empty.
		// For example, `Experience` 1200 with 4800 required gives 0.25.
		CharacterLevel characterLevel = Config.instance.CharacterLevelList.Find(a => a.Level == character.Level && a.Trandition == character.Tradition);
		int nRequiredExp = (characterLevel != null) ? characterLevel.RequiredLevelUpExp : 0;
		m_trnfPanelCharacterInfo.Find("SliderExp").GetComponent<Slider>().value = (nRequiredExp > 0) ? (float)character.Experience / nRequiredExp : 0f;
	}

	public void SetLevel()
	{
		m_trnfPanelCharacterInfo.Find("TextLevel").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.TotalLevel.ToString();
	}

	public void SetVIPLevel()
	{
		m_trnfPanelCharacterInfo.Find("ImageVip/Text").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.VIPLevel.ToString();
	}

	public void SetCharacterName()
	{
		m_trnfPanelCharacterInfo.Find("TextName").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.Name;
	}

	public void SetCharacterImage()
	{
		// `D2` pads the id to two digits, so id 7 loads `img_face_07`.
		m_trnfPanelCharacterInfo.Find("ImageCharacter").GetComponent<Image>().sprite
			= Config.instance.LoadBundleAsset<Sprite>("gui_game", "img_face_" + Config.instance.SelectedPlayCharacter.ParentHeroId.ToString("D2"));
	}

	public void SetBattlePower()
	{
		// `#,##0` groups thousands with the current culture's separator, and 0 shows as "0".
		m_trnfPanelCharacterInfo.Find("TextBattlePower").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.BattlePower.ToString("#,##0");
	}

	public void SetPartyMemberCount()
	{
		Party party = Config.instance.SelectedPlayCharacter.MyParty;
		// With no party the count text is empty rather than 0.
		m_trnfPanelCharacterInfo.Find("ButtonParty/TextCount").GetComponent<Text>().text = (party != null) ? party.PartyMemberList.Count.ToString() : string.Empty;
	}

	public void SetBuff(int nBuffCount)
	{
		Transform trnfButtonBuff = m_trnfPanelCharacterInfo.Find("ButtonBuff");
		// The buff button is hidden when the count is 0 or less, but its text is still updated.
		trnfButtonBuff.gameObject.SetActive(nBuffCount > 0);
		trnfButtonBuff.Find("Text").GetComponent<Text>().text = nBuffCount.ToString();
	}

	public void CloseBuffPopup()
	{
		m_trnfPanelBuff.gameObject.SetActive(false);
		// Clears `m_bOpenBuff` along with hiding the panel, so the flag and the panel's visibility
		// stay in step.
		m_bOpenBuff = false;
	}
	#endregion
}
