/*
 * Routes server replies for item and pet draws, warehouse withdrawals and in-app purchases into
 * the gacha, charge and pet popups, and shows toasts picked by response code. It also opens and
 * tears down the player detail popup, and runs two queued suggestion panels, for marbles and for
 * gear, that share m_trnfPanelGame2 and count down five steps before acting. It maps the current
 * popup id to a refinery shortcut and keeps the target HP and target player panels in sync. Most
 * Send methods only forward to _controller, and the matching Update method takes the reply.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public partial class GameUI : MonoBehaviour {

	/// <summary>
	/// Code 0 hands the product to the gacha popup, and 101 and 102 each show their own toast. Any
	/// other code shows nothing, but the notice, tutorial and reward steps below still run.
	/// </summary>
	public void UpdatePickProduct( ClientCommon.CommandBody.PickProductResponseBody product, int responseCode = -1 ) {
		if( 0 == responseCode ) {
			m_popGachaShopCtrl.GetComponent<PopupGachaShopControl>().UpdatePickProduct( product );
		} else if( 101 == responseCode ) {
			DisplayToastMessage( Config.instance.Dic["A21_TXT_061"], 0 );
		} else if( 102 == responseCode )	{
			DisplayToastMessage( Config.instance.Dic["A22_TXT_039"], 0 );
		}

		// The free-draw notice is restarted only while the current free pick duration is below
		// PickFreeInterval. Stopping it by name first keeps at most one name-started copy running.
		if( Config.instance.SelectedPlayCharacter.CurrentFreeItemPickDuration < Config.instance.GameConfig.PickFreeInterval ) {
			StopCoroutine( "NoticeFreeGacha" );
			StartCoroutine( "NoticeFreeGacha" );
		}

		if( m_tutorialCtrl != null ) {
			bool bSpecialEvent = false;
			// For example, slot type 1 with grade 5 sets the flag, grade 3 does not, and slot type
			// 2 never does.
			if( product.addedPickWarehouseSlot.pickWarehouseItemType == 1 && product.addedGear.grade >= 4 ) {// 실버 이상.
				bSpecialEvent = true;
			}
			// The flag is set before UpdatePickProduct so the tutorial sees it on this call.
			m_tutorialCtrl.UniqueProduct = bSpecialEvent;
			m_tutorialCtrl.UpdatePickProduct();
		}

		CheckRewardNotice();
	}


	public void SendPickTenProduct( int categoryId ) {
		InGameController.Inst.FindPlayer().GetComponent<PlayerControl>().StopAuto( false );
		_controller.SendPickTenProduct(categoryId);
	}
	/// <summary>
	/// Unlike the single draw, only code 101 has a toast here, and 102 passes silently.
	/// </summary>
	public void UpdatePickTenProduct( ClientCommon.CommandBody.PickTenProductResponseBody product, int responseCode = -1 ) {
		if( 0 == responseCode ) {
			m_popGachaShopCtrl.GetComponent<PopupGachaShopControl>().UpdatePickTenProduct( product );
		} else if( 101 == responseCode ) {
			DisplayToastMessage( Config.instance.Dic["A21_TXT_061"], 0 );
		}

		CheckRewardNotice();
	}


	public void SendArrangePickWarehouse() {
		_controller.SendArrangePickWarehouse();
	}
	public void SendPickWarehouseWithdrawItem( int itemCount, int nSlotNo ) {
		_controller.SendPickWarehouseWithdrawItem( itemCount, nSlotNo );
	}
	public void UpdatePickWarehouseWithdrawItem( int responseCode = -1 ) 
	{
		// SetReceive runs before the code is checked, so the popup gets it on success and failure
		// alike.
		if( m_popGachaShopCtrl != null ) {
			m_popGachaShopCtrl.SetReceive();
		}

		if( 101 == responseCode ) 
		{
			DisplayToastMessage(Config.instance.Dic["A21_TXT_009"], 0);
		}
		else if( 102 == responseCode ) 
		{
			DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], 0);
		}
	}


	public void UpdatePickWarehouseSlot( int nSlotNo ) 
	{
		m_popGachaShopCtrl.GetComponent<PopupGachaShopControl>().UpdateWarehouseSlot( nSlotNo );
	}


	public void UpdatePickWarehouseInvenSlot( int nSlotNo ) 
	{
		m_popGachaShopCtrl.GetComponent<PopupGachaShopControl>().UpdateInventorySlot( nSlotNo );
	}

	public void UpdatePickWarehouseSlotAll() 
	{
		m_popGachaShopCtrl.GetComponent<PopupGachaShopControl>().UpdateWarehouseSlotAll();
	}

	//  In App Billing
	public void SendPurchaseProductBegin( int productId, int nInAppProductId, int productType = 1 ) 
	{
		// On iOS the request goes out from any location. On other platforms it is sent only from
		// Town or Region, and anywhere else a toast is shown and nothing is sent.
		if( Config.instance.PlatformID == EnPlatformID.IOS )
		{
			_controller.SendPurchaseProductBegin(productId, nInAppProductId, productType);
		}
		else 
		{
			// 마을 혹은 지역이 아니라면.
			if( Config.instance.SelectedPlayCharacter.InDungeonInfo.Location != PlayerLocation.Town &&
				Config.instance.SelectedPlayCharacter.InDungeonInfo.Location != PlayerLocation.Region )
			{
				// 결제가 불가능 합니다.
				DisplayToastMessage(Config.instance.Dic["A28_TXT_145"], 0);
			}
			else
			{
				_controller.SendPurchaseProductBegin(productId, nInAppProductId, productType);
			}
		}
	}
	/// <summary>
	/// The begin reply is chained straight into the completion request using its logId, with no
	/// user step between.
	/// </summary>
	public void UpdatePurchaseProductBegin( ClientCommon.CommandBody.PurchaseProductBeginResponseBody product ) 
	{
		SendPurchaseProductComplete( product.logId );
	}

	/// <summary>
	/// Closing and then reopening rebuilds the special event popup. It is passed as the dismiss
	/// callback of the purchase alerts below.
	/// </summary>
	void UpdateSpecialEventPopup()
	{

		CloseSpecialEventPopup();
		OpenSpecialEventPopup();
	}

	/// <summary>
	/// Return codes 1 and 101 show different alerts. While m_nPopup is 2620, dismissing the alert
	/// calls OnClosePackagePopup, and otherwise it rebuilds the special event popup. Other codes do
	/// nothing.
	/// </summary>
	public void UpdatePurchaseProductBegin( int nReturnCode ) 
	{	
		switch (nReturnCode) 
		{
			case 1:
				{
					// 패키지 구입 성공 시 닫기 버튼을 누르도록 유도함.
					if(m_nPopup == 2620)
					{
						Alert( Config.instance.Dic["A35_TXT_067"], Config.instance.Dic["A03_BTN_011"], OnClosePackagePopup );
					}
					else
					{
						Alert( Config.instance.Dic["A35_TXT_067"], Config.instance.Dic["A03_BTN_011"], UpdateSpecialEventPopup );
					}
				}
				break;
			case 101:
				{
					if(m_nPopup == 2620)
					{
						Alert( Config.instance.Dic["A35_TXT_068"], Config.instance.Dic["A03_BTN_011"], OnClosePackagePopup );
					}
					else
					{
						Alert( Config.instance.Dic["A35_TXT_068"], Config.instance.Dic["A03_BTN_011"], UpdateSpecialEventPopup );
					}
				}
				break;
		}	
	}
	public void SendPurchaseProductComplete( System.Guid purchasedId ) 
	{
		// Guid.ToString() uses the default "D" form: 32 hex digits in hyphen-separated groups.
		_controller.SendPurchaseProductComplete( purchasedId.ToString() );
	}
	public void UpdatePurchaseProductComplete( int productId ) 
	{
		// The charge popup is updated first, then the reward notice, and SetVIPLevel runs last.
		m_popChargeDiaCtrl.UpdatePurchaseProductComplete( productId );
		CheckRewardNotice();

		//VIP 포인트가 추가되었다면 레벨업 했는지도 확인 하여야 한다.
		SetVIPLevel();
	}
		
	public void SendArrangePetInventory() {
		_controller.SendArrangePetInventory();
	}
	/// <summary>
	/// Each of the three popups is refreshed only if it is currently open.
	/// </summary>
	public void UpdateArrangePetInventory() {
		if( m_popGachaShopCtrl != null ) {
			m_popGachaShopCtrl.UpdateArrangePetInventory();
		}
		if( m_popPetCtrl != null ) {
			m_popPetCtrl.UpdateArrangePetInventory();
		}
		if( m_popExchangeShopCtrl != null ) {
			m_popExchangeShopCtrl.UpdateInventorySlotAll();
		}
	}


	public void SendArrangePickPetWarehouse() {
		_controller.SendArrangePickPetWarehouse();
	}
	public void UpdateArrangePickPetWarehouse() {
		m_popGachaShopCtrl.UpdateArrangePickPetWarehouse();
	}

	public void SendPickPet( int pickMethod, int categoryId ) {
		// 자동 사냥 중지.
		InGameController.Inst.FindPlayer().GetComponent<PlayerControl>().StopAuto( false );
		_controller.SendPickPet(pickMethod, categoryId);
	}
	/// <summary>
	/// Unlike UpdatePickProduct, this restarts the free-draw notice every time, with no interval
	/// check.
	/// </summary>
	public void UpdatePickPet( ClientCommon.CommandBody.PickPetResponseBody responseBody ) {
		m_popGachaShopCtrl.UpdatePickPet( responseBody );
		CheckRewardNotice();
		StopCoroutine("NoticeFreeGacha");
		StartCoroutine("NoticeFreeGacha");
	}


	public void SendPickPetWarehouseWithdraw( int slotNum ) {
		// The request is refused when one more pet would exceed PetInventorySlotCount. With a
		// limit of 20, a count of 20 gives 21 > 20 and is refused, while 19 gives 20 and is sent.
		if(Config.instance.SelectedPlayCharacter.PetInventorySlotList.Count + 1 > Config.instance.GameConfig.PetInventorySlotCount)
		{
			DisplayToastMessage(Config.instance.Dic["A31_TXT_065"], 0);
			// SetReceive still runs on refusal, before returning without a request.
			SetReceive();
			return;
		}

		_controller.SendPickPetWarehouseWithdraw( slotNum );
	}
	public void UpdatePickPetWarehouseWithdraw( bool isSucceeded ) {
		m_popGachaShopCtrl.UpdatePickPetWarehouseWithdraw( isSucceeded );
	}

	public void SendPickTenPet() {
		// 자동 사냥 중지.
		InGameController.Inst.FindPlayer().GetComponent<PlayerControl>().StopAuto( false );
		_controller.SendPickTenPet();
	}
	public void UpdatePickTenPet( ClientCommon.CommandBody.PickTenPetResponseBody responseBody ) {
		m_popGachaShopCtrl.GetComponent<PopupGachaShopControl>().UpdatePickTenPet( responseBody );
		CheckRewardNotice();
	}


	/// <summary>
	/// The statue popup is closed even when the detail popup is already open and the method returns
	/// early. An open chat popup is closed, and m_bRecoveryChatPopup records that CloseDetailPopup
	/// must reopen it.
	/// </summary>
	public void OpenDetailPopup( AccountHero accountHero,
								 int		nVIP,
								 int		nBattlePower,
								 HeroGear[] heroGearArray,
								 int		nFriendType,
								 int		nFriendCount,
								 int		nBlockCount,
								 int		nEnemyCount )
	{
		if( m_popStatueCtrl != null ) {
			CloseStatuePopup();
		}

		if( m_popDetailCtrl != null )
			return;

		if( m_popChatCtrl != null ) {
			OnCloseChatPopup();
			m_bRecoveryChatPopup = true;
		}

		Debug.Log("OpenDetailPopup");

		// The prefab is loaded from the "gui_detail" bundle and a new instance is created for each
		// open.
		GameObject objPopup = (GameObject)Instantiate( Config.instance.LoadBundleAsset<GameObject>("gui_detail", "PanelPopupDetail") );

		RectTransform rectPopup = objPopup.transform.GetComponent<RectTransform>();
		rectPopup.name					= "PanelPopupDetail";
		// Zero offsets make the rect's edges sit exactly on its anchors under the canvas, and the
		// scale and rotation are reset to identity.
		rectPopup.SetParent( m_trnfCanvas );
		rectPopup.anchoredPosition3D	= new Vector3( 0.0f, 0.0f, 0.0f );
		rectPopup.offsetMax				= new Vector2( 0.0f, 0.0f );
		rectPopup.offsetMin				= new Vector2( 0.0f, 0.0f );
		rectPopup.localScale			= new Vector3( 1.0f, 1.0f, 1.0f );
		rectPopup.localEulerAngles		= new Vector3( 0.0f, 0.0f, 0.0f );
		m_popDetailCtrl					= rectPopup.GetComponent<PopupDetailControl>();
		// Every handler added here is removed in CloseDetailPopup. The two lists must stay
		// matched.
		m_popDetailCtrl.SendFriendAddEvent		+= SendFriendAdd;
		m_popDetailCtrl.SendPartyInviteEvent	+= SendPartyInvite;
		m_popDetailCtrl.GoWhisperEvent			+= GoWhisper;
		m_popDetailCtrl.OpenPlayerTradingEvent	+= OpenPlayerTrading;
		m_popDetailCtrl.ToastingEvent			+= DisplayToastMessage;
		m_popDetailCtrl.PlaySound				+= PlaySound;

		// The selected hero is kept for OpenPlayerCharacterInfo, which reads the same field.
		m_selectedAccountHero = accountHero;

		m_popDetailCtrl.SettingInfo( accountHero,
									 nVIP,
									 nBattlePower,
									 heroGearArray,
									 nFriendType,
									 nFriendCount,
									 nBlockCount,
									 nEnemyCount );

		Button btnClose = rectPopup.transform.Find("PopupBackground/ButtonClose").GetComponent<Button>();
		// RemoveAllListeners clears only runtime-added listeners. The listeners then fire in the
		// order added, so the button sound plays before the close.
		btnClose.onClick.RemoveAllListeners();
		btnClose.onClick.AddListener(PlayButtonSound);
		btnClose.onClick.AddListener( CloseDetailPopup );


		//팝업이 종료 되는 시점에 파라미터로 넘어온 메소드를 실행 할 수 있는 델리게이트에 다시 -처리를 해줌. 안해줄 시 메모리 풀 발생.
		PopupClear += CloseDetailPopup;
	}
	public void CloseDetailPopup() {
		// Teardown order is: leave PopupClear, detach the events, unparent, destroy, then null the
		// field. Nulling it lets OpenDetailPopup's guard allow the next open.
		PopupClear -= CloseDetailPopup;

		m_popDetailCtrl.SendFriendAddEvent		-= SendFriendAdd;
		m_popDetailCtrl.SendPartyInviteEvent	-= SendPartyInvite;
		m_popDetailCtrl.GoWhisperEvent			-= GoWhisper;
		m_popDetailCtrl.OpenPlayerTradingEvent	-= OpenPlayerTrading;
		m_popDetailCtrl.ToastingEvent			-= DisplayToastMessage;
		m_popDetailCtrl.PlaySound				-= PlaySound;

		// Destroy is deferred to the end of the frame, so unparenting takes the popup off the
		// canvas at once.
		m_popDetailCtrl.transform.SetParent( null );
		Destroy( m_popDetailCtrl.transform.gameObject );
		m_popDetailCtrl = null;

		UnloadUnusedAssets();
		if( m_popRankingCtrl != null ) {
			m_popRankingCtrl.RevivalRankingCamera();
		}

		// The chat popup is reopened only if OpenDetailPopup closed it, and the flag is cleared
		// first.
		if( m_bRecoveryChatPopup ) {
			m_bRecoveryChatPopup = false;
			OpenChatPopup();
		}
	}


	public void InquiryCharacter( int nAccountHeroId ) {
		// Asking about your own character shows a toast, and no request is sent.
		if( nAccountHeroId == Config.instance.SelectedPlayCharacter.CharacterAccountId ) {
			DisplayToastMessage(Config.instance.Dic["A22_TXT_038"], 0);
			return;
		}

		_controller.SendAccountHeroInfo( nAccountHeroId );
	}
	/// <summary>
	/// Like CloseDetailPopup, this brings back the ranking camera if the ranking popup is open.
	/// </summary>
	public void NotFoundCharacter() {
		DisplayToastMessage(Config.instance.Dic["A22_TXT_033"], 0);
		if( m_popRankingCtrl != null ) {
			m_popRankingCtrl.RevivalRankingCamera();
		}
	}
	public void NotFoundGear() {
		DisplayToastMessage(Config.instance.Dic["A04_TXT_021"], 0);
	}
	/// <summary>
	/// Appends to the gear queue that OpenGearPopup takes from the front.
	/// </summary>
	public void AddInventoryGear( InventorySlot slot ) {
		_controller.GearInventorySlotList.Add( slot );
	}


	public void OpenMarblePopup() {
		
		//마블이 이미지가 활성화 되어 있다면 리턴
		if( m_trnfPanelGame2.Find("ImageMarble").gameObject.activeSelf ){ return; }


		InventorySlot slot = null;
		// With an empty queue and m_bQuest set, main quest completion is updated instead.
		if( MarbleInventorySlotList.Count > 0 ) {
			slot = _controller.MarbleInventorySlotList[0];
			HeroItem heroItem		= slot.SlotItem as HeroItem;
			Transform trnfMarble	= m_trnfPanelGame2.Find("ImageMarble");
			trnfMarble.Find("TextTit").GetComponent<Text>().text			= Config.instance.Dic["A03_TXT_348"];
			trnfMarble.Find("TextName").GetComponent<Text>().text			= heroItem.Item.Name;
			trnfMarble.Find("ImageBg/Image").GetComponent<Image>().sprite	= Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_"+heroItem.Item.ItemId);
			trnfMarble.Find("ImageBg/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_"+heroItem.Item.Grade.ToString("00"));
			trnfMarble.Find("ImageBg/Soulbound").gameObject.SetActive( heroItem.Owned );
			trnfMarble.gameObject.SetActive( true );
			m_trnfPanelGame2.gameObject.SetActive( true );

			// 하나씩 사용하는 타이머 시작.
			m_coroutineMarble = StartCloseMarblePopup( slot );
			StartCoroutine( m_coroutineMarble );
		} else {
			if( m_bQuest ) {
				UpdateCompleteMainQuest();
			}
		}
	}
	/// <summary>
	/// There are five waits between "5" and "0". The panel is then hidden so the activeSelf guard
	/// in OpenMarblePopup passes, the head is dropped unused, and the next marble is shown.
	/// </summary>
	private IEnumerator StartCloseMarblePopup( InventorySlot slot ) {
		Text txtSec = m_trnfPanelGame2.Find("ImageMarble/Sec").GetComponent<Text>();
		txtSec.text = "5";
		yield return delay;
		txtSec.text = "4";
		yield return delay;
		txtSec.text = "3";
		yield return delay;
		txtSec.text = "2";
		yield return delay;
		txtSec.text = "1";
		yield return delay;
		txtSec.text = "0";

		m_trnfPanelGame2.Find("ImageMarble").gameObject.SetActive( false );
		m_trnfPanelGame2.gameObject.SetActive( false );

		MarbleInventorySlotList.RemoveAt( 0 );

		OpenMarblePopup();
	}
	public void OnUseOneMarbleHandler() {
		// Stopping the countdown first keeps it from also removing the same head.
		StopCoroutine( m_coroutineMarble );
		m_coroutineMarble = null;

		if( MarbleInventorySlotList.Count > 0 ) {
			InventorySlot slot	= MarbleInventorySlotList[0];
			HeroItem heroItem	= slot.SlotItem as HeroItem;
			// A use count of 0 uses the whole stack, so a stack of 3 uses 3. A positive count uses
			// that many. A negative count uses nothing, but the head is still removed.
			int nUseCount = GetItemUseCountType( heroItem.Item.ItemType );
			if( nUseCount == 0 ) {
				OnUseHeroItem( slot.SlotNo, slot.Count );
			} else if( nUseCount > 0 ) {
				OnUseHeroItem( slot.SlotNo, nUseCount );
			}

			MarbleInventorySlotList.RemoveAt(0);
		}

		m_trnfPanelGame2.Find("ImageMarble").gameObject.SetActive( false );
		m_trnfPanelGame2.gameObject.SetActive( false );

		OpenMarblePopup();
	}


	/// <summary>
	/// Each skipped head is removed and the method calls itself on the next one, once per skipped
	/// item, until a head qualifies or the queue is empty.
	/// </summary>
	public void OpenGearPopup() {
		if( m_trnfPanelGame2.Find("ImageEqmpt").gameObject.activeSelf ){ return; }

		InventorySlot slot = null;
		if( _controller.GearInventorySlotList.Count > 0 ) {
			slot = _controller.GearInventorySlotList[0];
			HeroGear heroGear = slot.SlotItem as HeroGear;

			// 활을 착용하고 있으면서 화살 장비가 같이 올라왔을 때.
			if (heroGear.EquippedSlotId == 7)
			{
				EquippedHeroGear rightHandGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(a=>a.SlotId == 6);
				if (rightHandGear != null && rightHandGear.HeroGear.TwoHand == true)
				{
					_controller.GearInventorySlotList.RemoveAt(0);
					OpenGearPopup();
					return;
				}
			}

			// Two-handed slot 6 gear is dropped whenever slot 7 holds equipment.
			if (heroGear.EquippedSlotId == 6 && heroGear.TwoHand == true)
			{
				EquippedHeroGear rightArrowGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(a=>a.SlotId == 7);
				if (rightArrowGear != null)
				{
					_controller.GearInventorySlotList.RemoveAt(0);
					OpenGearPopup();
					return; 
				}
			}

			// Slot 6 gear is dropped when its two-hand flag differs from the equipped slot 6 gear.
			// A two-hander against an equipped one-hander is dropped, while a matching flag
			// passes.
			if (heroGear.EquippedSlotId == 6)
			{
				EquippedHeroGear rightHandGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(a=>a.SlotId == 6);
				if (rightHandGear != null)
				{
					if ((heroGear.TwoHand == true && rightHandGear.HeroGear.TwoHand == false) || (heroGear.TwoHand == false && rightHandGear.HeroGear.TwoHand == true))
					{
						_controller.GearInventorySlotList.RemoveAt(0);
						OpenGearPopup();
						return; 
					}
				}
			}

			// The panel is shown only when the expected battle power beats the current value and
			// the gear is wearable. Otherwise the head is dropped and the next one is checked.
			int nExpectBpPoint = Config.instance.SelectedPlayCharacter.GetExpectBattlePower( heroGear );
			// 전투력이 상승할 때만...
			if( ( nExpectBpPoint > Config.instance.SelectedPlayCharacter.BattlePower ) 
				&& Config.instance.SelectedPlayCharacter.IsWearable(heroGear) ) { //착용레벨 & 직업레벨 확인
				Transform trnfGear = m_trnfPanelGame2.Find("ImageEqmpt");
				trnfGear.Find("BattlePower/Text1").GetComponent<Text>().text	= heroGear.BattlePoint.ToString();
				// Shows the gain. For example, an expected 1200 against a current 1000 shows
				// "200".
				trnfGear.Find("BattlePower/Text3").GetComponent<Text>().text	= ( nExpectBpPoint - Config.instance.SelectedPlayCharacter.BattlePower ).ToString();
				trnfGear.Find("TextName").GetComponent<Text>().text				= heroGear.ItemName;
				trnfGear.Find("ImageBg/Image").GetComponent<Image>().sprite		= Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_"+heroGear.GearId);
				// The grade is zero-padded to two digits, so grade 3 loads "grd_03".
				trnfGear.Find("ImageBg/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_"+heroGear.Grade.ToString("00"));
				trnfGear.Find("ImageBg/Soulbound").gameObject.SetActive( heroGear.Owned );
				trnfGear.gameObject.SetActive(true);
				m_trnfPanelGame2.gameObject.SetActive(true);

				if( heroGear != null && GetIsBlessed( heroGear ) ) {
					trnfGear.Find("ImageBg/ImageEffect").gameObject.SetActive(true);
					trnfGear.Find("ImageBg/ImageEffect").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments",
																							   "opt_" + heroGear.Grade.ToString("00"));
				} else {
					trnfGear.Find("ImageBg/ImageEffect").gameObject.SetActive(false);
				}

				// The countdown is kept so EquipCurrentGear can stop it.
				m_coroutine = StartCloseGearPopup( slot );
				StartCoroutine( m_coroutine );
			} else {
				_controller.GearInventorySlotList.RemoveAt(0);
				OpenGearPopup();
			}
		} else {
			if( m_bQuest ) {
				UpdateCompleteMainQuest();
			}
		}
	}

	/// <summary>
	/// Blessed means the sum of the five bless stats is positive. For example, 0+0+2+0+0 = 2 gives
	/// true.
	/// </summary>
	private bool GetIsBlessed( HeroGear heroGear ) {
		if( ( heroGear.BlessAgility
				+ heroGear.BlessIntelligence
				+ heroGear.BlessStrength
				+ heroGear.BlessStamina
				+ heroGear.BlessCritical ) > 0 ) {
			return true;
		}
		return false;
	}

	private IEnumerator StartCloseGearPopup( InventorySlot slot ) {
		Text txtSec = m_trnfPanelGame2.Find("ImageEqmpt/Sec").GetComponent<Text>();
		txtSec.text = "5";
		yield return delay;
		txtSec.text = "4";
		yield return delay;
		txtSec.text = "3";
		yield return delay;
		txtSec.text = "2";
		yield return delay;
		txtSec.text = "1";
		yield return delay;
		txtSec.text = "0";

		// Paired slots 2 and 4 may shift to their neighbours 3 and 5. If the main slot is filled
		// and the neighbour is empty, the gear goes to the neighbour. If both are filled, it goes
		// to the neighbour when the main has more BattlePoint: main 500 and other 300 sends it to
		// slot+1. An empty main slot keeps the id.
		int nSlotId = ( ( slot.SlotItem as HeroGear ).EquippedSlotId );

		// 쌍장갑(무기)일 때,
		if( nSlotId == 2 || nSlotId == 4 ) {
			HeroGear mainHeroGear  = Config.instance.SelectedPlayCharacter.GetEquippedHeroGear( nSlotId );
			HeroGear otherHeroGear = Config.instance.SelectedPlayCharacter.GetEquippedHeroGear( nSlotId + 1 );
			if( mainHeroGear != null ) {
				if( otherHeroGear == null ) {
					++nSlotId;
				} else {
					if( mainHeroGear.BattlePoint > otherHeroGear.BattlePoint ) {
						++nSlotId;
					}
				}
			}
		}

		// Gear is equipped automatically only into an empty target slot. Otherwise the panel is
		// hidden, the head dropped, and the next gear shown.
		if( Config.instance.SelectedPlayCharacter.GetEquippedHeroGear( nSlotId ) == null ) {
			HeroGear newHeroGear = slot.SlotItem as HeroGear;
			DisplayToastMessage( string.Format(Config.instance.Dic["A02_TXT_084"], newHeroGear.ItemName ), 0);

			// EquipCurrentGear removes the head itself, so it is not removed here.
			EquipCurrentGear();
		} else {
			
			m_trnfPanelGame2.Find("ImageEqmpt").gameObject.SetActive( false );
			m_trnfPanelGame2.gameObject.SetActive( false );

			_controller.GearInventorySlotList.RemoveAt( 0 );

			OpenGearPopup();
		}
	}
	public void EquipCurrentGear() {
		Debug.Log("EquipCurrentGear : " + _controller.GearInventorySlotList.Count );

		// Stops the countdown so it cannot also act on this head.
		StopCoroutine( m_coroutine );
		m_coroutine = null;

		// The head is read before it is removed, and the gear equipped is always the current front
		// of the queue.
		HeroGear heroGear = _controller.GearInventorySlotList[0].SlotItem as HeroGear;
		_controller.GearInventorySlotList.RemoveAt(0);

		int nSlotId = heroGear.EquippedSlotId;

		// 쌍장갑(무기)일 때,
		if( nSlotId == 2 || nSlotId == 4 ) {
			HeroGear mainHeroGear  = Config.instance.SelectedPlayCharacter.GetEquippedHeroGear( nSlotId );
			HeroGear otherHeroGear = Config.instance.SelectedPlayCharacter.GetEquippedHeroGear( nSlotId + 1 );
			if( mainHeroGear != null ) {
				if( otherHeroGear == null ) {
					++nSlotId;
				} else {
					if( mainHeroGear.BattlePoint > otherHeroGear.BattlePoint ) {
						++nSlotId;
					}
				}
			}
		}

		// 장비 착용.
		SaveCurrentBattlePower();
		
		m_bEqmtQst = true;

		_controller.SendEquipGear( nSlotId, heroGear.AccountHeroGearId );

		// Only the panel is hidden here. The next queued gear is not opened by this method.
		m_trnfPanelGame2.Find("ImageEqmpt").gameObject.SetActive( false );
		m_trnfPanelGame2.gameObject.SetActive( false );
	}

	public void OnRefineryRefresh()
	{
		// Each popup id maps to a shortcut tab: 1900 and 1911 both give refinery 11, 2700 and 2711
		// give ultimate 11, and so on. Ids not listed do nothing.
		switch( m_nPopup ) {
			case 1911:
			case 1900:
				{	
					OnCloseRefineryPopup();
					ShortCutRefinery(11);
					break;
				}
			case 1912:
				{				
					OnCloseRefineryPopup();
					ShortCutRefinery(12);
					break;
				}
			case 1913:
				{
					OnCloseRefineryPopup();
					ShortCutRefinery(13);
					break;
				}
			case 1931:
				{
					OnCloseRefineryPopup();
					ShortCutRefinery(31);
					break;
				}		
			case 1932:
				{
					OnCloseRefineryPopup();
					ShortCutRefinery(32);
					break;
				}
			case 1933:
				{
					OnCloseRefineryPopup();
					ShortCutRefinery(33);
					break;
				}
			case 1921:
				{					
					OnCloseRefineryPopup();
					ShortCutRefinery(21);
					break;
				}

			case 2700:
			case 2711:
				{	
					OnCloseUltimateRefineryPopup();
					ShortCutUltimateRefinery(11);
					break;
				}

			case 2722:
				{	
					OnCloseUltimateRefineryPopup();
					ShortCutUltimateRefinery(22);
					break;
				}

			case 2723:
				{	
					OnCloseUltimateRefineryPopup();
					ShortCutUltimateRefinery(23);
					break;
				}
		}		

	}


	public void UpdateTargetHp( int nAccountId, long lnInstanceId, int nLvl, int nCurHp, int nMaxHp ) {
		bool bCheckInstanceId = false;
		if( m_trnfPanelGame.Find("Target").gameObject.activeSelf ) {
			if( nAccountId > 0 ) {
				// A player target is stored as its negated account id, so account 42 matches -42,
				// while monsters match by instance id. Updates for any other target are ignored.
				if( m_lnTargetMonsterInstanceId == ( nAccountId * (-1) ) ) {
					bCheckInstanceId = true;
				}
			} else {
				if( m_lnTargetMonsterInstanceId == lnInstanceId ) {
					bCheckInstanceId = true;
				}
			}

			if( bCheckInstanceId ) {
				m_trnfPanelGame.Find("Target/TextLevel").GetComponent<Text>().text	= nLvl.ToString();
				Slider sliderHp = m_trnfPanelGame.Find("Target/Slider").GetComponent<Slider>();
				// Float division gives the fill ratio. For example, 250/1000 gives 0.25.
				sliderHp.value								= (float)nCurHp / (float)nMaxHp;
				// The panel closes once HP reaches 0 or below.
				if( nCurHp <= 0 ) {
					CloseTargetInfo();
				}
			}
		}
	}
	/// <summary>
	/// There is no id check here. The panel updates whenever it is visible.
	/// </summary>
	public void UpdateTargetPlayerHp( int nLvl, int nCurHp, int nMaxHp ) {
		if( m_trnfPanelGame.Find("TargetPlayer").gameObject.activeSelf ) {
			m_trnfPanelGame.Find("TargetPlayer/TextLevel").GetComponent<Text>().text = nLvl.ToString();
			Slider sliderHp = m_trnfPanelGame.Find("TargetPlayer/SliderHp").GetComponent<Slider>();
			sliderHp.value								= (float)nCurHp / (float)nMaxHp;
		}
	}
	public void OpenTargetInfo( int nAccountId, long nMonsterInstanceId, string sName, int nLvl, int nMaxHp, int nCurHp ) {
		// Uses the same negated-account encoding that UpdateTargetHp compares against.
		if( nAccountId > 0 ) {
			m_lnTargetMonsterInstanceId = (-1) * nAccountId;
		} else {
			m_lnTargetMonsterInstanceId = nMonsterInstanceId;
		}
		
		m_trnfPanelGame.Find("Target").gameObject.SetActive(true);

		if( nAccountId > 0 )
		{
			// Only player names pass through the RTL conversion with Arabic number format. Monster
			// names are shown as given.
			sName = RTLService.RTL.Convert( sName, RTLService.RTL.NumberFormat.Arabic );
		}

		m_trnfPanelGame.Find("Target/TextName").GetComponent<Text>().text	= sName;
		m_trnfPanelGame.Find("Target/TextLevel").GetComponent<Text>().text	= nLvl.ToString();
		Slider sliderHp = m_trnfPanelGame.Find("Target/Slider").GetComponent<Slider>();
		sliderHp.value														= (float)nCurHp / (float)nMaxHp;
	}
	public void CloseTargetInfo() {
		// Clearing the stored id stops later HP updates from refreshing this panel.
		m_lnTargetMonsterInstanceId = 0;
		m_trnfPanelGame.Find("Target").gameObject.SetActive(false);
	}
	public void OpenTargetPlayerInfo( AccountHero accountHero ) {
		m_selectedAccountHero = accountHero;

		Transform trnfTargetPlayer = m_trnfPanelGame.Find("TargetPlayer");

		Transform trnfTargetPlayerMenu = trnfTargetPlayer.Find("ImageMenu");
		// The menu starts collapsed for each newly shown target.
		trnfTargetPlayerMenu.gameObject.SetActive( false );

		trnfTargetPlayer.Find("TextName").GetComponent<Text>().text							= RTLService.RTL.Convert( accountHero.Name, RTLService.RTL.NumberFormat.Arabic );
		// Both ids are padded to two digits. For example, parent hero 3 with face 1 loads
		// "img_job_03_01".
		trnfTargetPlayer.Find("ImageFaceBg/ImageFace").GetComponent<Image>().sprite			= Config.instance.LoadBundleAsset<Sprite>("gui_game", 
																			"img_job_" + Config.instance.GetParentHeroId( accountHero.HeroId ).ToString("00") + "_" + accountHero.FaceId.ToString("00") );
		trnfTargetPlayer.Find("TextLevel").GetComponent<Text>().text						= accountHero.TotalLevel.ToString();
		Slider sliderHp = trnfTargetPlayer.Find("SliderHp").GetComponent<Slider>();
		sliderHp.value														= (float)accountHero.Hp / (float)accountHero.MaxHp;
		Slider sliderMp = trnfTargetPlayer.Find("SliderMp").GetComponent<Slider>();
		sliderMp.value														= (float)accountHero.Mp / (float)accountHero.MaxMp;

		trnfTargetPlayer.gameObject.SetActive(true);

		Toggle tggTargetPlayerMenu = m_trnfPanelMenuRightTop.Find("Toggle").GetComponent<Toggle>();
		// The right-top toggle is switched off and the buff panel is hidden together with its
		// flag, so the target panel opens alone.
		tggTargetPlayerMenu.isOn = false;

		// 혹시 열려 있을지 모르니 닫아줌.
		m_trnfPanelBuff.gameObject.SetActive( false );
		m_bOpenBuff = false;
	}
	public void CloseTargetPlayerInfo() {
		m_trnfPanelGame.Find("TargetPlayer").gameObject.SetActive(false);
		CloseTargetPlayerMenu();
	}
	public void OpenTargetPlayerMenu() {
		m_trnfPanelGame.Find("TargetPlayer/ImageMenu").gameObject.SetActive( true );
	}
	public void CloseTargetPlayerMenu() {
		m_trnfPanelGame.Find("TargetPlayer/ImageMenu").gameObject.SetActive( false );
	}
	public void OpenPlayerCharacterInfo() {
		// Requests the hero stored by OpenTargetPlayerInfo or OpenDetailPopup, then collapses the
		// menu.
		_controller.SendAccountHeroInfo( m_selectedAccountHero.AccountHeroId );
		CloseTargetPlayerMenu();
	}

}
