/*
 * Runs the player-to-player trade UI. Its parts are a popup for the side that sent a request, a
 * popup with accept and decline for the side that received one, a two-column deal window beside a
 * paged inventory, a detail popup for gear and items, and a numeric gold keypad. Each part is
 * instantiated from an asset bundle on first display and only re-shown afterwards. Trade actions
 * leave through _gameUI Send* calls. The lock flags, the confirm flag and the two deal-slot arrays
 * change only when the public Update* methods or OnTargetLockDeal are called. Inventory pages of
 * 20 slots are built lazily, and a one-second Update tick refreshes the timed free slot extension
 * mark. Sound, arranging and slot extension go out through the three events, which need
 * subscribers before any button is pressed.
 */
using RTLService;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;


/// <summary>
/// Component on the trade root. Every popup it builds is parented under its transform, except the
/// character popup, which goes under Canvas2.
/// </summary>
public class PopupDealControl : MonoBehaviour 
{
	/// <summary>
	/// Signature of the ArrangeInventory event. OnArrangeInventory always raises it with 4.
	/// </summary>
	public delegate void	ArrangeInventoryDelegate (int nDv);
	/// <summary>
	/// Signature of the ExtendInvenSlots event. OnExtendInvenSlots raises it with 3 and the slot
	/// number chosen in the character popup.
	/// </summary>
	public delegate void    ExtendInvenSlotsDelegate (int nDv, int nCnt);
	/// <summary>
	/// Signature of the PlaySound event. Every button wired here raises it with "BTN", and the
	/// character popup's own PlaySound is forwarded through it.
	/// </summary>
	public delegate void	PlaySoundDelegate (string sSnd);

	/// <summary>
	/// Character taken from Config.instance.SelectedPlayCharacter in Awake, used for gold, level,
	/// inventory list and equipped-gear lookups. Several methods read
	/// Config.instance.SelectedPlayCharacter directly instead.
	/// </summary>
	private Character				m_character = null;
	/// <summary>
	/// Created on the first click on an empty slot past the slot count (see ClickInventorySlot) and
	/// reused afterwards.
	/// </summary>
	private PopupCharacterPopupControl m_popCharcPopupCtrl = null;

	/// <summary>
	/// Receives every outgoing trade action (the Send* calls), the close handlers and the toast
	/// messages.
	/// </summary>
	private GameUI					_gameUI = null;

	/// <summary>
	/// Popup roots. Awake picks up children that already exist under this transform by these names.
	/// Otherwise they stay null until the matching Display or OnCreate method instantiates them
	/// from the gui_deal bundle.
	/// </summary>
	private Transform				m_trnfRequested = null;
	private Transform				m_trnfRequest = null;
	private Transform				m_trnfInven = null;
	private Transform				m_trnfEqmtInfo = null;
	private Transform				m_trnfGoldInput = null;

	/// <summary>
	/// Slot prefab cloned for both trade columns and for every inventory page. m_trnfOptPref is the
	/// prefab cloned for each stat row that MakeTextOptRare adds.
	/// </summary>
	private Transform				m_trnfInvenPref = null;
	private Transform				m_trnfOptPref = null;

	/// <summary>
	/// One flag per inventory page of 20 slots, so five pages cover slots 0 to 99. A page's flag is
	/// set before any of its slots are created, so each page is built at most once.
	/// </summary>
	private bool[]					m_arrInventoryPage = new bool[5];
	/// <summary>
	/// Last page reported by the scroll snap. It starts at 0 because page 0 is built first.
	/// </summary>
	private int						m_nInvntoryPage = 0;

	/// <summary>
	/// Seconds left on the request countdown. It is loaded from TradeRequestDuration in Awake and
	/// decremented once per second by StartTimer.
	/// </summary>
	private int						m_nTime = 0;

	/// <summary>
	/// Paging scroll view of the right-hand inventory. Its onPageChange drives lazy page building
	/// and is unsubscribed in OnDestroy.
	/// </summary>
	private UnityEngine.UI.Extensions.ScrollSnap	m_InventoryScrollSnap = null;

	/// <summary>
	/// Slot last clicked in any list, set by ClickInventorySlot. OnPutItemInventory,
	/// OnPutItemDealInven, both steppers and DisplayHeroItem read it, so a slot must have been
	/// clicked before any of them runs.
	/// </summary>
	private InventorySlot			SelectedInventorySlot = null;
	
	/// <summary>
	/// Lock flags for the other side and for this side. OnDeal refuses to go on only while both are
	/// false.
	/// </summary>
	private bool					m_bIsTargetLock = false;
	private bool					m_bIsMineLock = false;
	/// <summary>
	/// True while this side's confirmation stands. While set, ClickInventorySlot does not open the
	/// slot extension popup.
	/// </summary>
	private bool					m_bIsConfirm = false;

	/// <summary>
	/// Contents of the two deal columns by zero-based index, written only by
	/// UpdateDealMyInventorySlot and UpdateDealTargetInventorySlot. A null entry is an empty slot.
	/// </summary>
	private InventorySlot[]			m_arrMyInvenSlot;
	private InventorySlot[]			m_arrTargetInvenSlot;

	/// <summary>
	/// Quantity that OnPutItemDealInven registers. It is the clicked slot's Count for gear; for
	/// items DisplayHeroItem resets it to 1 and the steppers move it.
	/// </summary>
	private int						m_nItemCount = 0;
	/// <summary>
	/// Gold this side offered, taken from the keypad on Ok after clamping to the character's gold.
	/// </summary>
	private long					m_nUserGold = 0;
	private long					m_nTargetGold = 0;
	/// <summary>
	/// Digits typed on the gold keypad, kept as text. It is never longer than 9 characters and is
	/// "0" rather than empty.
	/// </summary>
	private string					m_sInputGoldValues = null;
	/// <summary>
	/// Name shown in the request popup and in the deal window's other-side title. Both read it only
	/// when they are first built, so it must be set before that.
	/// </summary>
	private	string					m_selectedPlayerName = null;
	/// <summary>
	/// Name shown in the received-request popup, read only when that popup is first built.
	/// </summary>
	private	string					m_sTargetPlayerName = null;

	/// <summary>
	/// Time.time of the last extension check. Update compares against it so CheckFreeExtendSlot
	/// runs about once per second.
	/// </summary>
	private float                   m_fTime = 0f;

	/// <summary>
	/// These events are invoked without a null check. Each needs a subscriber before the button
	/// that raises it is pressed, or the call throws NullReferenceException.
	/// </summary>
	public event ArrangeInventoryDelegate ArrangeInventory;
	public event PlaySoundDelegate PlaySound;
	public event ExtendInvenSlotsDelegate ExtendInvenSlots;

	/// <summary>
	/// Caches scene and config lookups. TradeSlotCount sizes the deal arrays and
	/// TradeRequestDuration sets the countdown here, so each is read once per instance.
	/// </summary>
	private void Awake()
	{
		// Needs a scene object named GameUI that carries a GameUI component; every button handler
		// below goes through it.
		_gameUI = GameObject.Find("GameUI").GetComponent<GameUI>();

		m_trnfRequested = this.transform.Find ("PopupDealRequested");
		m_trnfRequest = this.transform.Find ("PopupDealRequest");
		m_trnfInven = this.transform.Find ("PopupDealInventory");
		m_trnfEqmtInfo = this.transform.Find ("PopupEquipmentInfo");
		m_trnfGoldInput = this.transform.Find ("PopupGoldInput");
		
		m_nTime = Config.instance.GameConfig.TradeRequestDuration;
		
		// Both deal arrays use TradeSlotCount, the same count OnCreateInven uses when it names the
		// item000-style children. A child's three-digit suffix is therefore a valid index into
		// these arrays.
		m_arrMyInvenSlot = new InventorySlot[Config.instance.GameConfig.TradeSlotCount];
		m_arrTargetInvenSlot = new InventorySlot[Config.instance.GameConfig.TradeSlotCount];

		m_character = Config.instance.SelectedPlayCharacter;

		// Both prefabs are loaded once here and cloned by every slot builder and option row
		// builder.
		m_trnfInvenPref	= Config.instance.LoadBundleAsset<GameObject>("gui_deal", "InvenItem").transform;
		m_trnfOptPref = Config.instance.LoadBundleAsset<GameObject>("gui_equipments", "TextOpt").transform;
	    m_nUserGold = 0;
		m_nTargetGold = 0;
	}

	/// <summary>
	/// Stores the name for the request popup and for the deal window's other-side title; see
	/// m_selectedPlayerName.
	/// </summary>
	public void SelectedPlayerName(string sName)
	{
		m_selectedPlayerName = sName;
	}

	/// <summary>
	/// Stores the name for the received-request popup.
	/// </summary>
	public void OtherPlayerName(string sName)
	{
		m_sTargetPlayerName = sName;
	}

	/// <summary>
	/// Builds the popup for the side that sent a request. Close and Cancel both call
	/// ClosePlayerTrading and then raise the sound. The timer label shows m_nTime as it is now, and
	/// StartTimer keeps it current.
	/// </summary>
	private void OnCreateRequest()
	{
		// Renaming drops Unity's "(Clone)" suffix, so the instance carries the exact child name
		// that Awake looks up.
		m_trnfRequest = (Instantiate (Config.instance.LoadBundleAsset<GameObject> ("gui_deal", "PopupDealRequest").transform) as Transform);
		m_trnfRequest.SetParent (this.transform);
		m_trnfRequest.name = "PopupDealRequest";

		// SetParent keeps the world transform by default. Zeroing the anchored position and
		// resetting the scale centres the popup at its natural size.
		RectTransform rectTrnf = m_trnfRequest.GetComponent<RectTransform>();
		rectTrnf.anchoredPosition3D = Vector3.zero;
		rectTrnf.localScale = Vector3.one;

		// RemoveAllListeners clears only listeners added from script. The two added afterwards run
		// in order: the close call first, then the sound.
		m_trnfRequest.Find ("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners ();
		m_trnfRequest.Find ("ButtonClose").GetComponent<Button>().onClick.AddListener (_gameUI.ClosePlayerTrading);
        m_trnfRequest.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() =>
        {
            OnPlaySound("BTN");
        });

		m_trnfRequest.Find ("ButtonCancel").GetComponent<Button>().onClick.RemoveAllListeners ();
		m_trnfRequest.Find ("ButtonCancel").GetComponent<Button>().onClick.AddListener (_gameUI.ClosePlayerTrading);
		m_trnfRequest.Find("ButtonCancel").GetComponent<Button>().onClick.AddListener(() =>
        {
            OnPlaySound("BTN");
        });

		m_trnfRequest.Find ("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A22_NAME_003"];
		// The message is the A22_TXT_012 pattern filled with the converted name, then a newline,
		// then A22_TXT_013.
		m_trnfRequest.Find ("ImageInnerBackground/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A22_TXT_012"],
							RTL.Convert(m_selectedPlayerName, (RTL.NumberFormat)3, false)) + "\n" + Config.instance.Dic ["A22_TXT_013"];
		m_trnfRequest.Find ("ImageInnerBackground/ImageTimer/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A22_TXT_011"], m_nTime);
		m_trnfRequest.Find ("ButtonCancel/Text").GetComponent<Text> ().text = Config.instance.Dic["A22_BTN_013"];
	}


	/// <summary>
	/// Builds the popup for the side that received a request. Ok sends SendTradeAccept, Cancel and
	/// Close call ClosePlayerTrading, and each then raises the sound.
	/// </summary>
	private void OnCreateRequested()
	{
		m_trnfRequested = (Instantiate (Config.instance.LoadBundleAsset<GameObject>("gui_deal", "PopupDealRequested").transform) as Transform);
	    m_trnfRequested.SetParent (this.transform);
		m_trnfRequested.name = "PopupDealRequested";

		RectTransform rectTrnf = m_trnfRequested.GetComponent<RectTransform>();
		rectTrnf.anchoredPosition3D = Vector3.zero;
		rectTrnf.localScale = Vector3.one;

		m_trnfRequested.Find("ButtonOk").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfRequested.Find("ButtonOk").GetComponent<Button>().onClick.AddListener (_gameUI.SendTradeAccept);
		m_trnfRequested.Find("ButtonOk").GetComponent<Button>().onClick.AddListener(() =>
        {
            OnPlaySound("BTN");
        });

        m_trnfRequested.Find("ButtonCancel").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfRequested.Find("ButtonCancel").GetComponent<Button>().onClick.AddListener (_gameUI.ClosePlayerTrading);
        m_trnfRequested.Find("ButtonCancel").GetComponent<Button>().onClick.AddListener(() =>
        {
            OnPlaySound("BTN");
        });

		m_trnfRequested.Find ("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners ();
        m_trnfRequested.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(_gameUI.ClosePlayerTrading);
		m_trnfRequested.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() =>
        {
            OnPlaySound("BTN");
        });

		m_trnfRequested.Find ("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A22_NAME_003"];
		m_trnfRequested.Find ("ButtonOk/Text").GetComponent<Text>().text = Config.instance.Dic["A22_BTN_011"];
		m_trnfRequested.Find ("ButtonCancel/Text").GetComponent<Text>().text = Config.instance.Dic["A22_BTN_012"];
		// Uses m_sTargetPlayerName, which OtherPlayerName must have set before this runs.
		m_trnfRequested.Find ("ImageInnerBackground/Text").GetComponent<Text> ().text = string.Format(Config.instance.Dic ["A22_TXT_009"], RTL.Convert(m_sTargetPlayerName, (RTL.NumberFormat)3, false)) + "\n" +
		                                    Config.instance.Dic["A22_TXT_010"];

		m_trnfRequested.Find ("ImageInnerBackground/ImageTimer/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic["A22_TXT_011"], m_nTime);
	}

	/// <summary>
	/// Builds the deal window. It creates TradeSlotCount empty slots in each trade column, wires
	/// every button, sets the labels and zeroed gold readouts, starts inventory pages 0 to 2, and
	/// fills the character's gold and dia totals.
	/// </summary>
	private void OnCreateInven()
	{
		m_trnfInven = (Instantiate (Config.instance.LoadBundleAsset<GameObject>("gui_deal", "PopupDealInventory").transform) as Transform);
		m_trnfInven.SetParent (this.transform);
		m_trnfInven.name = "PopupDealInventory";

		RectTransform rectTrnf = m_trnfInven.GetComponent<RectTransform>();
		rectTrnf.anchoredPosition3D = Vector3.zero;
		rectTrnf.localScale = Vector3.one;

		// Each pass adds one slot to this side's column and one to the other side's. Both are
		// named "item" plus a three-digit index, for example item007 for i = 7, which
		// ClickInventorySlot parses back into the array index.
		for(int i=0; i<Config.instance.GameConfig.TradeSlotCount; ++i)
		{
			Transform trnfMyItemList = m_trnfInven.Find ("ImageLeft/ImageMyInven/ImageItemList");
			Transform trnfSlot = Instantiate (m_trnfInvenPref);
			trnfSlot.SetParent (trnfMyItemList);
			trnfSlot.name = "item" + i.ToString ("000");
			
			RectTransform rectTrnfSlot = trnfSlot.GetComponent<RectTransform> ();
			rectTrnfSlot.anchoredPosition3D = Vector3.zero;
			rectTrnfSlot.localScale = Vector3.one;

			trnfSlot.GetComponent<Button> ().onClick.RemoveAllListeners ();
			// isInventory false with isTargetInven false lets the detail popup offer Out for this
			// side's slots. The other column passes isTargetInven true, which hides the buttons.
			trnfSlot.GetComponent<Button> ().onClick.AddListener (() => { ClickInventorySlot(false, false); });
			trnfSlot.GetComponent<Button> ().onClick.AddListener(() =>
        	{
            	OnPlaySound("BTN");
        	});

			Transform trnfTargetItemList = m_trnfInven.Find ("ImageLeft/ImageTargetInven/ImageItemList");
			Transform trnfSlot1 = Instantiate (m_trnfInvenPref);
			trnfSlot1.SetParent (trnfTargetItemList);
			trnfSlot1.name = "item" + i.ToString ("000");
			
			RectTransform rectTrnfSlot1 = trnfSlot1.GetComponent<RectTransform> ();
			rectTrnfSlot1.anchoredPosition3D = Vector3.zero;
			rectTrnfSlot1.localScale = Vector3.one;
			
			trnfSlot1.GetComponent<Button> ().onClick.RemoveAllListeners ();
			trnfSlot1.GetComponent<Button> ().onClick.AddListener (() => { ClickInventorySlot(false, true); });
			trnfSlot1.GetComponent<Button> ().onClick.AddListener(() =>
			                                                      {
			    OnPlaySound("BTN");
			});
		}

		// Close goes through OnCancelButton to SendTradeCancel; nothing in this method hides the
		// window itself.
		m_trnfInven.Find ("ButtonClose").GetComponent<Button> ().onClick.RemoveAllListeners ();
		m_trnfInven.Find ("ButtonClose").GetComponent<Button> ().onClick.AddListener (OnCancelButton);
		m_trnfInven.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() =>
        {
            OnPlaySound("BTN");
        });

		m_trnfInven.Find ("ImageLeft/ImageBottom/ButtonLock").GetComponent<Button> ().onClick.RemoveAllListeners ();
		m_trnfInven.Find ("ImageLeft/ImageBottom/ButtonLock").GetComponent<Button> ().onClick.AddListener (OnLockDeal);
		m_trnfInven.Find("ImageLeft/ImageBottom/ButtonLock").GetComponent<Button>().onClick.AddListener(() =>
        {
            OnPlaySound("BTN");
        });

		m_trnfInven.Find ("ImageLeft/ImageBottom/ButtonDeal").GetComponent<Button> ().onClick.RemoveAllListeners ();
		m_trnfInven.Find ("ImageLeft/ImageBottom/ButtonDeal").GetComponent<Button> ().onClick.AddListener (OnDeal);
		m_trnfInven.Find("ImageLeft/ImageBottom/ButtonDeal").GetComponent<Button>().onClick.AddListener(() =>
        {
            OnPlaySound("BTN");
        });

		m_trnfInven.Find ("ImageLeft/ImageBottom/ButtonDealCancel").GetComponent<Button> ().onClick.RemoveAllListeners ();
		m_trnfInven.Find ("ImageLeft/ImageBottom/ButtonDealCancel").GetComponent<Button> ().onClick.AddListener (OnDealCancel);
		m_trnfInven.Find("ImageLeft/ImageBottom/ButtonDealCancel").GetComponent<Button>().onClick.AddListener(() =>
        {
            OnPlaySound("BTN");
        });

		// Tapping this side's gold readout opens the keypad.
		m_trnfInven.Find ("ImageLeft/ImageMyInven/ImageGold").GetComponent<Button> ().onClick.RemoveAllListeners ();
		m_trnfInven.Find ("ImageLeft/ImageMyInven/ImageGold").GetComponent<Button> ().onClick.AddListener (DisplayGoldInput);
		m_trnfInven.Find("ImageLeft/ImageMyInven/ImageGold").GetComponent<Button>().onClick.AddListener(() =>
        {
            OnPlaySound("BTN");
        });

		m_trnfInven.Find ("ImageRight/ButtonArrange").GetComponent<Button> ().onClick.RemoveAllListeners ();
		m_trnfInven.Find ("ImageRight/ButtonArrange").GetComponent<Button> ().onClick.AddListener (OnArrangeInventory);
		m_trnfInven.Find("ImageRight/ButtonArrange").GetComponent<Button>().onClick.AddListener(() =>
        {
            OnPlaySound("BTN");
        });

		m_trnfInven.Find ("ImageTitle/Text").GetComponent<Text> ().text = Config.instance.Dic ["A22_NAME_004"];
		m_trnfInven.Find ("ImageLeft/ImageBottom/ButtonLock/Text").GetComponent<Text> ().text = Config.instance.Dic ["A22_BTN_014"];
		m_trnfInven.Find ("ImageLeft/ImageBottom/ButtonDeal/Text").GetComponent<Text> ().text = Config.instance.Dic ["A22_BTN_015"];
		m_trnfInven.Find ("ImageLeft/ImageBottom/ButtonDealCancel/Text").GetComponent<Text> ().text = Config.instance.Dic ["A22_BTN_031"];
		m_trnfInven.Find ("ImageRight/ButtonArrange/Text").GetComponent<Text> ().text = Config.instance.Dic ["A22_BTN_017"];

		// Both gold readouts start at 0. UpdateInputGold and UpdateOtherInputGold overwrite them
		// later.
		m_trnfInven.Find ("ImageLeft/ImageTargetInven/ImageGold/Text").GetComponent<Text>().text = "0";
		m_trnfInven.Find ("ImageLeft/ImageTargetInven/ImageTitle/Text").GetComponent<Text> ().text = RTL.Convert(m_selectedPlayerName, (RTL.NumberFormat)3, false);
		m_trnfInven.Find ("ImageLeft/ImageMyInven/ImageTitle/Text").GetComponent<Text> ().text = RTL.Convert(Config.instance.SelectedPlayCharacter.Name, (RTL.NumberFormat)3, false);
		m_trnfInven.Find ("ImageLeft/ImageMyInven/ImageGold/Text").GetComponent<Text> ().text = "0";

		// The scroll snap is found only once this window is built. That is why OnDestroy checks
		// m_trnfInven before unsubscribing.
		m_InventoryScrollSnap = m_trnfInven.Find ("ImageRight/ImageInventory").GetComponent<UnityEngine.UI.Extensions.ScrollSnap> ();
		m_InventoryScrollSnap.onPageChange += OnInventoryPageChange;

		// Page 0 is filled in this frame. Pages 1 and 2 fill side by side over later frames
		// through StartInventoryPage, one slot each per frame. Each page's flag is set first, so a
		// page change that reaches them meanwhile does not build them twice.
		SetInventoryPage (0);
		StartCoroutine (StartInventoryPage (1));
		StartCoroutine (StartInventoryPage (2));

		// Must follow the lookups above, because InitUserProperty writes into this window's gold
		// and dia labels.
		InitUserProperty ();
	}

	/// <summary>
	/// Builds the detail popup with its gear, item, quest-item and unidentified panels. In
	/// registers the selected slot through OnPutItemDealInven, Out withdraws it through
	/// OnPutItemInventory, and Close hides the popup. OpenInventoryHeroGearInfo and
	/// OpenInventoryHeroItemInfo later decide which panel and which buttons show.
	/// </summary>
	private void OnCreateEquipmentInfo()
	{
		m_trnfEqmtInfo = (Instantiate (Config.instance.LoadBundleAsset<GameObject> ("gui_deal", "PopupEquipmentInfo").transform) as Transform);
		m_trnfEqmtInfo.SetParent (this.transform);
		m_trnfEqmtInfo.name = "PopupEquipmentInfo";

		RectTransform rectTrnf = m_trnfEqmtInfo.GetComponent<RectTransform>();
		rectTrnf.anchoredPosition3D = Vector3.zero;
		rectTrnf.localScale = Vector3.one;
		rectTrnf.offsetMax = Vector3.zero;
		rectTrnf.offsetMin = Vector3.zero;

		// The stepper counts through RepeatButton.OnRepeatClick and plays the sound through the
		// plain Button.onClick. Both stepper buttons are then deactivated below.
		m_trnfEqmtInfo.Find ("EquipmentInfo/ImageItemInfo/SellDiv/TextCount/Stepper/ButtonMinus").GetComponent<RepeatButton>().OnRepeatClick.RemoveAllListeners();
		m_trnfEqmtInfo.Find ("EquipmentInfo/ImageItemInfo/SellDiv/TextCount/Stepper/ButtonMinus").GetComponent<RepeatButton>().OnRepeatClick.AddListener(StepperMinus);
		m_trnfEqmtInfo.Find ("EquipmentInfo/ImageItemInfo/SellDiv/TextCount/Stepper/ButtonMinus").GetComponent<Button>().onClick.AddListener(() =>
        {
            OnPlaySound("BTN");
        });

		m_trnfEqmtInfo.Find ("EquipmentInfo/ImageItemInfo/SellDiv/TextCount/Stepper/ButtonPlus").GetComponent<RepeatButton>().OnRepeatClick.RemoveAllListeners();
		m_trnfEqmtInfo.Find ("EquipmentInfo/ImageItemInfo/SellDiv/TextCount/Stepper/ButtonPlus").GetComponent<RepeatButton>().OnRepeatClick.AddListener(StepperPlus);
		m_trnfEqmtInfo.Find ("EquipmentInfo/ImageItemInfo/SellDiv/TextCount/Stepper/ButtonPlus").GetComponent<Button>().onClick.AddListener(() =>
        {
            OnPlaySound("BTN");
        });

		m_trnfEqmtInfo.Find ("EquipmentInfo/ImageItemInfo/SellDiv/TextCount/Stepper/ButtonMinus").gameObject.SetActive(false);
		m_trnfEqmtInfo.Find ("EquipmentInfo/ImageItemInfo/SellDiv/TextCount/Stepper/ButtonPlus").gameObject.SetActive(false);

		Transform trnfGears = m_trnfEqmtInfo.Find ("EquipmentInfo/ImageEquipmentInfo");

		trnfGears.Find ("ButtonClose").GetComponent<Button> ().onClick.RemoveAllListeners ();
		trnfGears.Find ("ButtonClose").GetComponent<Button> ().onClick.AddListener (CloseEquipmentInfo);
		trnfGears.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() =>
        {
            OnPlaySound("BTN");
        });

		trnfGears.Find ("Buttons/ButtonIn").GetComponent<Button> ().onClick.RemoveAllListeners ();
		trnfGears.Find ("Buttons/ButtonIn").GetComponent<Button> ().onClick.AddListener (OnPutItemDealInven);
		trnfGears.Find("Buttons/ButtonIn").GetComponent<Button>().onClick.AddListener(() =>
        {
            OnPlaySound("BTN");
        });

		trnfGears.Find ("Buttons/ButtonOut").GetComponent<Button> ().onClick.RemoveAllListeners ();
		trnfGears.Find ("Buttons/ButtonOut").GetComponent<Button> ().onClick.AddListener (OnPutItemInventory);
		trnfGears.Find ("Buttons/ButtonOut").GetComponent<Button> ().onClick.AddListener (() =>
        {
            OnPlaySound("BTN");
        });

		// The item panel and the unidentified panel get the same In, Out and Close wiring as the
		// gear panel; the quest-item panel gets only Close.
		Transform trnfItem = m_trnfEqmtInfo.Find ("EquipmentInfo/ImageItemInfo");
		Transform trnfQItem = m_trnfEqmtInfo.Find ("EquipmentInfo/ImageQuestItemInfo");

		trnfItem.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
		trnfItem.Find("Buttons/ButtonIn").GetComponent<Button>().onClick.RemoveAllListeners();

		trnfQItem.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners(); 

		trnfItem.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(CloseEquipmentInfo);
		trnfItem.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() =>
		                                                                        {
		    OnPlaySound("BTN");
		});

		trnfItem.Find("Buttons/ButtonIn").GetComponent<Button>().onClick.AddListener(OnPutItemDealInven);
		trnfItem.Find("Buttons/ButtonIn").GetComponent<Button>().onClick.AddListener(() =>
		                                                                             {
		    OnPlaySound("BTN");
		});

		trnfQItem.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(CloseEquipmentInfo);
		trnfQItem.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() =>
		                                                                         {
		    OnPlaySound("BTN");
		});

		trnfItem.Find("Buttons/ButtonOut").GetComponent<Button>().onClick.RemoveAllListeners();
		trnfItem.Find("Buttons/ButtonOut").GetComponent<Button>().onClick.AddListener(OnPutItemInventory);
		trnfItem.Find("Buttons/ButtonOut").GetComponent<Button>().onClick.AddListener(() =>
		                                                                              {
		    OnPlaySound("BTN");
		});

		Transform trnfUndef = m_trnfEqmtInfo.Find ("EquipmentInfo/ImageUndefinedItem");
		trnfUndef.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
		trnfUndef.Find("Buttons/ButtonIn").GetComponent<Button>().onClick.RemoveAllListeners();

		trnfUndef.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(CloseEquipmentInfo);
		trnfUndef.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() =>
		                                                                         {
		    OnPlaySound("BTN");
		});

		trnfUndef.Find("Buttons/ButtonIn").GetComponent<Button>().onClick.AddListener(OnPutItemDealInven);
		trnfUndef.Find("Buttons/ButtonIn").GetComponent<Button>().onClick.AddListener(() =>
		                                                                              {
		    OnPlaySound("BTN");
		});

		trnfUndef.Find("Buttons/ButtonOut").GetComponent<Button>().onClick.RemoveAllListeners();
		trnfUndef.Find("Buttons/ButtonOut").GetComponent<Button>().onClick.AddListener(OnPutItemInventory);
		trnfUndef.Find("Buttons/ButtonOut").GetComponent<Button>().onClick.AddListener(() =>
		                                                                               {
		    OnPlaySound("BTN");
		});

		m_trnfEqmtInfo.Find ("EquipmentInfo/ImageEquipmentInfo/Buttons/ButtonIn/Text").GetComponent<Text> ().text = Config.instance.Dic ["A22_BTN_018"];
		m_trnfEqmtInfo.Find ("EquipmentInfo/ImageEquipmentInfo/Buttons/ButtonOut/Text").GetComponent<Text> ().text = Config.instance.Dic ["A22_BTN_019"];
		m_trnfEqmtInfo.Find ("EquipmentInfo/ImageItemInfo/Buttons/ButtonIn/Text").GetComponent<Text> ().text = Config.instance.Dic ["A22_BTN_018"];
		m_trnfEqmtInfo.Find ("EquipmentInfo/ImageItemInfo/Buttons/ButtonOut/Text").GetComponent<Text> ().text = Config.instance.Dic ["A22_BTN_019"];
		m_trnfEqmtInfo.Find ("EquipmentInfo/ImageItemInfo/SellDiv/TextCount").GetComponent<Text> ().text = Config.instance.Dic ["A06_TXT_003"];
	
		// Sets the fixed captions once. Per-item values are filled each time a slot is opened.
		InitGearString ();
	}

	/// <summary>
	/// Builds the keypad popup. Digit buttons are found as Button0 to Button9 because InputGold
	/// reads the digit back from the clicked button's name.
	/// </summary>
	private void OnCreateGoldInput()
	{
		m_trnfGoldInput = (Instantiate (Config.instance.LoadBundleAsset<GameObject> ("gui_deal", "PopupGoldInput").transform) as Transform);
		m_trnfGoldInput.SetParent (this.transform);
		m_trnfGoldInput.name = "PopupGoldInput";

		RectTransform rectTrnf = m_trnfGoldInput.GetComponent<RectTransform>();
		rectTrnf.anchoredPosition3D = Vector3.zero;
		rectTrnf.localScale = Vector3.one;
		rectTrnf.offsetMax = Vector3.zero;
		rectTrnf.offsetMin = Vector3.zero;

		m_trnfGoldInput.Find ("PopupBackground/ImageTitle/Text").GetComponent<Text> ().text = Config.instance.Dic ["A22_TXT_015"];
		// The buffer is reset before the label is written, so the first display shows 0.
		m_sInputGoldValues = "0";
		m_trnfGoldInput.Find ("PopupBackground/ImageGoldQuantity/Text").GetComponent<Text> ().text = m_sInputGoldValues;

		m_trnfGoldInput.Find ("PopupBackground/ButtonClose").GetComponent<Button> ().onClick.RemoveAllListeners ();
		m_trnfGoldInput.Find ("PopupBackground/ButtonClose").GetComponent<Button> ().onClick.AddListener (CloseGoldInput);
		m_trnfGoldInput.Find("PopupBackground/ButtonClose").GetComponent<Button>().onClick.AddListener(() =>
        {
            OnPlaySound("BTN");
        });
		
		m_trnfGoldInput.Find ("PopupBackground/ImageDialNumberPlate/DialNumberList/Button1/Text").GetComponent<Text> ().text = Config.instance.Dic ["A06_BTN_008"];
		m_trnfGoldInput.Find ("PopupBackground/ImageDialNumberPlate/DialNumberList/Button2/Text").GetComponent<Text> ().text = Config.instance.Dic ["A06_BTN_009"];
		m_trnfGoldInput.Find ("PopupBackground/ImageDialNumberPlate/DialNumberList/Button3/Text").GetComponent<Text> ().text = Config.instance.Dic ["A06_BTN_010"];
		m_trnfGoldInput.Find ("PopupBackground/ImageDialNumberPlate/DialNumberList/Button4/Text").GetComponent<Text> ().text = Config.instance.Dic ["A06_BTN_011"];
		m_trnfGoldInput.Find ("PopupBackground/ImageDialNumberPlate/DialNumberList/Button5/Text").GetComponent<Text> ().text = Config.instance.Dic ["A06_BTN_012"];
		m_trnfGoldInput.Find ("PopupBackground/ImageDialNumberPlate/DialNumberList/Button6/Text").GetComponent<Text> ().text = Config.instance.Dic ["A06_BTN_013"];
		m_trnfGoldInput.Find ("PopupBackground/ImageDialNumberPlate/DialNumberList/Button7/Text").GetComponent<Text> ().text = Config.instance.Dic ["A06_BTN_014"];
		m_trnfGoldInput.Find ("PopupBackground/ImageDialNumberPlate/DialNumberList/Button8/Text").GetComponent<Text> ().text = Config.instance.Dic ["A06_BTN_015"];
		m_trnfGoldInput.Find ("PopupBackground/ImageDialNumberPlate/DialNumberList/Button9/Text").GetComponent<Text> ().text = Config.instance.Dic ["A06_BTN_016"];
		m_trnfGoldInput.Find ("PopupBackground/ImageDialNumberPlate/DialNumberList/Button0/Text").GetComponent<Text> ().text = Config.instance.Dic ["A06_BTN_017"];
		m_trnfGoldInput.Find ("PopupBackground/ImageDialNumberPlate/DialNumberList/ButtonOk/Text").GetComponent<Text> ().text = Config.instance.Dic ["A06_BTN_018"];

		// button is declared inside the loop, so each lambda captures its own Transform and passes
		// the right digit to InputGold.
		for(int i=0; i<10; ++i)
		{
			Transform button = m_trnfGoldInput.Find ("PopupBackground/ImageDialNumberPlate/DialNumberList/Button" + i);
			button.GetComponent<Button> ().onClick.RemoveAllListeners ();
			button.GetComponent<Button> ().onClick.AddListener (() => { InputGold(button); });
			button.GetComponent<Button> ().onClick.AddListener(() =>
			                                                   {
			    OnPlaySound("BTN");
			});
		}

		// Ok and Del also go through InputGold, where their names reduce to "Ok" and "Del".
		Transform btnOk = m_trnfGoldInput.Find ("PopupBackground/ImageDialNumberPlate/DialNumberList/ButtonOk");
		btnOk.GetComponent<Button> ().onClick.RemoveAllListeners ();
		btnOk.GetComponent<Button> ().onClick.AddListener (() => { InputGold(btnOk); });
		btnOk.GetComponent<Button> ().onClick.AddListener (() =>
        {
            OnPlaySound("BTN");
        });

		Transform btnDel = m_trnfGoldInput.Find ("PopupBackground/ImageDialNumberPlate/DialNumberList/ButtonDel");
		btnDel.GetComponent<Button> ().onClick.RemoveAllListeners ();
		btnDel.GetComponent<Button> ().onClick.AddListener (() => { InputGold(btnDel); });
		btnDel.GetComponent<Button> ().onClick.AddListener (() =>
        {
            OnPlaySound("BTN");
        });
	}

	/// <summary>
	/// Creates the shared character popup under the scene object named Canvas2, stretched over it.
	/// Its slot extension and sound events are forwarded into this class.
	/// </summary>
	private void OnCreateCharacterPopup()
	{
		GameObject popup = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_popupcharacter", "PanelPopupCharacterPopup")) as GameObject;
		RectTransform rect = popup.transform.GetComponent<RectTransform>();
		rect.name 											= "PanelPopupCharacterPopup";
		rect.SetParent(GameObject.Find("Canvas2").transform);
		rect.anchoredPosition3D = new Vector3( 0f,  0f,  0f);
		rect.offsetMax = new Vector2(0f, 0f);
		rect.offsetMin = new Vector2(0f, 0f);
		rect.localScale = new Vector3( 1f,  1f,  1f);
		rect.localEulerAngles	= new Vector3( 0f,  0f,  0f);
		
		// OnExtendInvenSlots uses m_popCharcPopupCtrl again to close the popup, so this field must
		// stay set while the subscription lives.
		m_popCharcPopupCtrl = rect.GetComponent<PopupCharacterPopupControl>();
		m_popCharcPopupCtrl.ExtendSlots += OnExtendInvenSlots;
		m_popCharcPopupCtrl.PlaySound += OnPlaySound;
	}

	/// <summary>
	/// Limits CheckFreeExtendSlot to one run per elapsed second of Time.time. m_fTime starts at 0,
	/// so the first run happens once Time.time passes 1.
	/// </summary>
	private void Update()
	{
		if( m_fTime + 1 < Time.time )
		{
			CheckFreeExtendSlot();
			m_fTime = Time.time;
		}		
	}

	/// <summary>
	/// Keeps a notice mark on the first locked inventory slot in step with the timed free
	/// extension. When the remaining time for the next slot reaches zero the mark is added;
	/// otherwise any mark there is removed. It returns early at the slot cap or before the deal
	/// window exists.
	/// </summary>
	private void CheckFreeExtendSlot()
	{
		if( Config.instance.SelectedPlayCharacter.InventorySlotCount == Config.instance.GameConfig.InventorySlotMaxCount )
		{
			return;
		}
		
		if( m_trnfInven == null )
		{
			return;
		}
		
		// Elapsed seconds are the duration stored on the character plus the real time passed since
		// the character's recorded realtimeSinceStartup snapshot, truncated to int.
		int nElapsedTime = (int)( Config.instance.SelectedPlayCharacter.InventoryExtendLoginDuration + ( Time.realtimeSinceStartup - Config.instance.SelectedPlayCharacter.RealtimeSinceStartup ) );
		
		int TotalNeedTime = 0;
		int RemainTime = 0;
		int TotalDia = 0;
		// Recipe for the next slot, matched by SlotNo equal to the current slot count. A recipe
		// must exist for every count below the cap.
		InventorySlotExtendRecipe RecipeData = Config.instance.InventorySlotExtendRecipeList.Find( ( InventorySlotExtendRecipe a ) => { return a.SlotNo == Config.instance.SelectedPlayCharacter.InventorySlotCount; } );
		
		// At 50 slots the recipe's own time and dia are used. At any other count the step is the
		// difference from the previous slot's recipe; for example, RequiredTime 1200 at slot 50
		// and 1800 at slot 51 gives 600 seconds for slot 51.
		if( Config.instance.SelectedPlayCharacter.InventorySlotCount == 50 )
		{
			TotalNeedTime = RecipeData.RequiredTime;
			TotalDia = RecipeData.UnOwnDia;
		}
		else
		{
			InventorySlotExtendRecipe Prev_RecipeData = Config.instance.InventorySlotExtendRecipeList.Find( ( InventorySlotExtendRecipe a ) => { return a.SlotNo == Config.instance.SelectedPlayCharacter.InventorySlotCount-1; } );
			TotalNeedTime = RecipeData.RequiredTime - Prev_RecipeData.RequiredTime;
			TotalDia = RecipeData.UnOwnDia - Prev_RecipeData.UnOwnDia;
		}
		
		// gold is the number of seconds one step of 5 dia covers, computed with integer division.
		// For example, 600 seconds and 10 dia give 600 / 10 * 5 = 300.
		int gold = TotalNeedTime / TotalDia * 5;
		
		// Seconds still to wait for the free extension. It is zero or negative once the elapsed
		// time has caught up.
		RemainTime = TotalNeedTime - nElapsedTime;


		int hour = 0;
		int minute = 0;
		int second = 0;
	
		if( RemainTime > 0 )
		{
			hour = RemainTime / 3600;
			minute = RemainTime % 3600;
			second = minute % 60;
			minute = minute / 60;
			
			// Dia still needed, rounded up to whole steps of 5. For example, 500 seconds left at
			// 300 seconds per step gives ceil(1.67) = 2 steps, so 10 dia.
			TotalDia = ( (int)Mathf.Ceil(RemainTime * 1f / gold) )* 5;
		}
		else
		{
			// Time has run out, so no dia is needed and the mark below is added.
			TotalDia = 0;
		}

		
		// The first locked slot's index equals the slot count, so its page is count / 20 and its
		// name uses the count; 47 slots gives Grid2 and InvenItem047. If that slot has not been
		// built yet, the lookups find nothing and nothing changes.
		Transform trnfGrid = m_trnfInven.Find("ImageRight/ImageInventory/List/Grid" + Config.instance.SelectedPlayCharacter.InventorySlotCount/20);
		
		if (trnfGrid != null) {
			
			Transform trnfSlot = trnfGrid.Find ("InvenItem" + Config.instance.SelectedPlayCharacter.InventorySlotCount.ToString("000"));
			
			if (trnfSlot != null) {
				
				Transform trnfContents = trnfSlot.Find ("ImageEquipment");
				
				if( TotalDia == 0 )
				{
					// The childCount check stops later ticks from adding a second mark.
					if (trnfContents.childCount == 0) 
					{
						Transform trnfNewSign = Config.instance.LoadBundleAsset<GameObject>("gui_popupcharacter", "NoticeMark").transform;
						Transform trnfContent = (Instantiate (trnfNewSign, trnfContents.transform.position, Quaternion.identity) as Transform);
						
						RectTransform rectTrnfContent = trnfContent.GetComponent<RectTransform>();
						rectTrnfContent.SetParent(trnfContents);
						rectTrnfContent.anchoredPosition3D = new Vector3( 0f,  0f,  0f);
						rectTrnfContent.localScale = new Vector3( 1f,  1f,  1f);
						rectTrnfContent.localEulerAngles	= new Vector3( 0f,  0f,  0f);
					}
				}
				else
				{
					// While dia is still needed, any mark left on that slot (its first child) is
					// removed.
					if( trnfContents.childCount > 0 )
					{
						Destroy( trnfContents.GetChild(0).gameObject );
					}
				}
			}
		}
	}

	private void InitString()
	{

	}

	/// <summary>
	/// Writes the character's gold and dia totals into the right-hand labels and this side's
	/// offered gold into the left one. It runs when the window is built and after a slot extension.
	/// </summary>
	private void InitUserProperty()
	{
		// 전체 골드
		m_trnfInven.Find ("ImageRight/ImageGold/Text").GetComponent<Text> ().text = m_character.Gold.ToString ("#,##0");
		// 보유 골드
		m_trnfInven.Find ("ImageRight/ImageBelongGold/Text").GetComponent<Text> ().text = m_character.OwnGold.ToString ("#,##0");
		// 전체 다이아
		m_trnfInven.Find ("ImageRight/ImageDia/Text").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.Dia.ToString("#,##0");
		// 보유 다이아
		m_trnfInven.Find ("ImageRight/ImageBelongDia/Text").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.OwnDia.ToString("#,##0");
		// Shows m_nUserGold, the last amount accepted from the keypad.
		m_trnfInven.Find ("ImageLeft/ImageMyInven/ImageGold/Text").GetComponent<Text> ().text = m_nUserGold.ToString ("#,##0");
	}

	/// <summary>
	/// Sets the fixed captions of the detail popup's panels from the dictionary.
	/// </summary>
	private void InitGearString()
	{
		Transform trnfGearOpt = m_trnfEqmtInfo.Find ("EquipmentInfo/ImageEquipmentOptions");
		Transform trnfGearInfo = m_trnfEqmtInfo.Find ("EquipmentInfo/ImageEquipmentInfo");
		Transform trnfItemInfo = m_trnfEqmtInfo.Find ("EquipmentInfo/ImageItemInfo");
		Transform trnfQuestItemInfo = m_trnfEqmtInfo.Find ("EquipmentInfo/ImageQuestItemInfo");
		Transform trnfUndefInfo = m_trnfEqmtInfo.Find ("EquipmentInfo/ImageUndefinedItem");


		trnfGearInfo.Find ("Item/TextBattlePower").GetComponent<Text> ().text = Config.instance.Dic ["A03_TXT_181"];
		trnfGearInfo.Find ("TextOption").GetComponent<Text> ().text = Config.instance.Dic ["A03_TXT_056"];
		trnfGearInfo.Find ("TextDisassemble").GetComponent<Text> ().text = Config.instance.Dic ["A03_TXT_053"];
		trnfItemInfo.Find ("SellDiv/TextSellPrice").GetComponent<Text> ().text = Config.instance.Dic ["A03_TXT_188"];
		trnfGearOpt.Find ("Scroll View/Viewport/Content/TextOptionRare/TextNo").GetComponent<Text> ().text = Config.instance.Dic ["A03_TXT_178"];
		trnfGearOpt.Find ("Scroll View/Viewport/Content/TextOptionAttr/TextNo").GetComponent<Text> ().text = Config.instance.Dic ["A03_TXT_179"];
		trnfUndefInfo.Find("TextDescription").GetComponent<Text> ().text = Config.instance.Dic ["A03_TXT_184"];
		trnfUndefInfo.Find("Item/TextBattlePower").GetComponent<Text> ().text = Config.instance.Dic ["A03_TXT_181"];
		trnfUndefInfo.Find("Item/TextBattlePower/Text").GetComponent<Text> ().text = Config.instance.Dic ["A03_TXT_182"];
	}


	/// <summary>
	/// Only the inventory window subscribes to the scroll snap, so the unsubscribe is skipped if
	/// that window was never built.
	/// </summary>
	private void OnDestroy()
	{
		if( m_trnfInven != null )
		{
			m_InventoryScrollSnap.onPageChange -= OnInventoryPageChange;
		}
	}

	private void OnAcceptButton()
	{
		_gameUI.SendTradeAccept ();
	}

	/// <summary>
	/// Bound to the deal window's Close button.
	/// </summary>
	private void OnCancelButton()
	{
		_gameUI.SendTradeCancel();
	}

	/// <summary>
	/// Creates the detail popup on first use and otherwise re-shows it. Callers then choose which
	/// panel is visible.
	/// </summary>
	public void DisplayEquipmentPopup()
	{
		if (m_trnfEqmtInfo == null)
		{
			OnCreateEquipmentInfo();
			m_trnfEqmtInfo.gameObject.SetActive(true);
		}
		else
		{
			m_trnfEqmtInfo.gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// Shows the deal window, hides both request popups and stops the request countdown.
	/// StopCoroutine with a string stops only coroutines started with the same string, which is how
	/// DisplayRequested and DisplayRequest start it.
	/// </summary>
	public void DisplayDealWindow ()
	{
		if (m_trnfInven == null)
		{
			OnCreateInven ();
			if( m_trnfRequest != null )
				m_trnfRequest.gameObject.SetActive (false);
			if( m_trnfRequested != null )
				m_trnfRequested.gameObject.SetActive (false);
		}
		else
		{
			m_trnfInven.gameObject.SetActive (true);
			if( m_trnfRequest != null )
				m_trnfRequest.gameObject.SetActive (false);
			if( m_trnfRequested != null )
				m_trnfRequested.gameObject.SetActive (false);
		}

		StopCoroutine ("StartTimer");
	}

	/// <summary>
	/// Shows the received-request popup and starts the countdown by name, so DisplayDealWindow can
	/// stop it by that name.
	/// </summary>
	public void DisplayRequested()
	{
		if (m_trnfRequested == null) 
		{
			OnCreateRequested ();
		} 
		else
		{
			m_trnfRequested.gameObject.SetActive (true);
		}

		StartCoroutine ("StartTimer");
	}

	/// <summary>
	/// Works like DisplayRequested, but for the popup on the side that sent the request.
	/// </summary>
	public void DisplayRequest()
	{
		if (m_trnfRequest == null) 
		{
			OnCreateRequest ();
		} 
		else
		{
			m_trnfRequest.gameObject.SetActive (true);
		}

		StartCoroutine ("StartTimer");
	}

	/// <summary>
	/// Opens the keypad with the digit buffer cleared to "0".
	/// </summary>
	private void DisplayGoldInput()
	{
		m_sInputGoldValues = "0";

		if (m_trnfGoldInput == null) 
		{
			OnCreateGoldInput();
		} 
		else
		{
			m_trnfGoldInput.gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// Handles every keypad button. The key is the button name without "Button": a digit appends,
	/// Del drops the last digit, and Ok commits. In every case the label is refreshed from the
	/// buffer at the end.
	/// </summary>
	private void InputGold(Transform button)
	{
		string sValue = button.name.Replace ("Button", string.Empty);

		if (sValue == "Del") 
		{
			// Deleting from "0" keeps "0". Deleting the only remaining digit leaves an empty
			// string, which becomes "0" below; for example, "12" becomes "1" and then "0".
			if(m_sInputGoldValues.Length > 0 && m_sInputGoldValues != "0")
			{
				m_sInputGoldValues = m_sInputGoldValues.Remove( m_sInputGoldValues.Length-1 );
			}

			if( m_sInputGoldValues == string.Empty )
			{
				m_sInputGoldValues = "0";
			}
		}
		else if ( sValue == "Ok")
		{
		    // The buffer holds at most 9 digits (999,999,999), which int.Parse accepts.
		    m_nUserGold = int.Parse(m_sInputGoldValues);

			// The offer is capped at the character's gold: typing 5000 with 3200 gold sends 3200.
			if( m_nUserGold > m_character.Gold )
			{
				m_nUserGold = m_character.Gold;
			}
			// Sends the amount. The on-screen offer changes only when UpdateInputGold is called.
			OnInputGold( m_nUserGold );
            m_trnfGoldInput.gameObject.SetActive(false);
		}
		else
		{			
			// A lone "0" is dropped so the first digit replaces it instead of following it.
			if( m_sInputGoldValues == "0" )
			{
				m_sInputGoldValues = string.Empty;
			}
			
			int nNumber = int.Parse(sValue);

			// Up to 9 digits are kept. A tenth digit shows the A21_TXT_007 toast and resets the
			// buffer to "0"; the 9 digits are not kept.
			if( m_sInputGoldValues.Length < 9 )
			{
				m_sInputGoldValues += nNumber.ToString();
			}
			else
			{
				_gameUI.DisplayToastMessage(Config.instance.Dic ["A21_TXT_007"], 0, ToastPosition.Center);
				m_sInputGoldValues = "0";
			}
		}
		
		m_trnfGoldInput.Find ("PopupBackground/ImageGoldQuantity/Text").GetComponent<Text> ().text = m_sInputGoldValues;
	}

	private void CloseGoldInput()
	{
		m_trnfGoldInput.gameObject.SetActive (false);
	}

	private void OnInputGold(long gold)
	{
		_gameUI.SendTradeRegisterGold (gold);
	}

	/// <summary>
	/// Shows gold as this side's offer and the character's gold minus it on the right. For example,
	/// 3,200 offered from 10,000 shows 6,800.
	/// </summary>
	public void UpdateInputGold( long gold )
	{
		m_trnfInven.Find ("ImageLeft/ImageMyInven/ImageGold/Text").GetComponent<Text> ().text = gold.ToString ("#,##0");
		m_trnfInven.Find ("ImageRight/ImageGold/Text").GetComponent<Text> ().text = (Config.instance.SelectedPlayCharacter.Gold - gold).ToString ("#,##0");
	}

	/// <summary>
	/// Shows the other side's offer in its column.
	/// </summary>
	public void UpdateOtherInputGold( long gold )
	{
		m_trnfInven.Find ("ImageLeft/ImageTargetInven/ImageGold/Text").GetComponent<Text> ().text = gold.ToString ("#,##0");
	}

	/// <summary>
	/// Called by the scroll snap when the visible page changes. It ticks that page's toggle and
	/// builds the next two pages in this frame, ahead of the user.
	/// </summary>
	private void OnInventoryPageChange(int nPage) 
	{
		if (m_nInvntoryPage != nPage) 
		{		
			m_trnfInven.Find ("ImageRight/Pages/Toggle" + nPage).GetComponent<Toggle>().isOn = true;

			m_nInvntoryPage = nPage;

			// nPage < 3 keeps nPage + 2 within the five entries of m_arrInventoryPage, so the
			// highest index built is 4.
			if(nPage < 3)
			{
				SetInventoryPage(nPage+1);
				SetInventoryPage(nPage+2);
			}
		}	
	}

	/// <summary>
	/// Builds one page of 20 slots at once; slot numbers are page * 20 + i, so page 2 holds 40 to
	/// 59. Slots at or past the slot count show the add icon on the first of them and a lock on the
	/// rest. Lower slots show their content from InventoryList or stay empty.
	/// </summary>
	private void SetInventoryPage(int nPage)
	{
		if( m_arrInventoryPage[nPage] == false )
		{
			m_arrInventoryPage[nPage] = true;

			Transform trnfList = m_trnfInven.Find ("ImageRight/ImageInventory/List");
			Transform trnfGrid = trnfList.Find ("Grid" + nPage);

			for(int i=0; i<20; ++i)
			{
				int nSlotNo = nPage*20 + i;
			
				// Slots are named "InvenItem" plus the three-digit number. ClickInventorySlot,
				// UpdateInventorySlot, CheckFreeExtendSlot and UpdateExtendInvenSlot all rely on
				// that name.
				Transform trnfSlot =  Instantiate (m_trnfInvenPref, trnfGrid.position, Quaternion.identity) as Transform;
				RectTransform rectTrnfSlot = trnfSlot.GetComponent<RectTransform>();
				rectTrnfSlot.name = "InvenItem" + nSlotNo.ToString("000");
				rectTrnfSlot.SetParent(trnfGrid);
				rectTrnfSlot.anchoredPosition3D = new Vector3( 0f,  0f,  0f);
				rectTrnfSlot.offsetMax = new Vector2(0f, 1f);
				rectTrnfSlot.offsetMin = new Vector2(0f, 1f);
				rectTrnfSlot.localScale = new Vector3( 1f,  1f,  1f);
				rectTrnfSlot.localEulerAngles	= new Vector3( 0f,  0f,  0f);			

  				Button button = trnfSlot.GetComponent<Button>();
            	button.onClick.RemoveAllListeners();
            	button.onClick.AddListener(() => { ClickInventorySlot(true); });
                button.onClick.AddListener(() =>
                {
                    OnPlaySound("BTN");
                });
			
				// For example, with 45 slots, slot 45 gets btn_add and slots 46 onward get
				// ico_lock.
				if( nSlotNo >= m_character.InventorySlotCount )
				{
					if( nSlotNo == m_character.InventorySlotCount )
					{
						trnfSlot.Find ("ImageEquipment").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "btn_add"); 
					}
					else
					{
						trnfSlot.Find ("ImageEquipment").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "ico_lock");
					}
					
					trnfSlot.Find ("ImageEquipment").GetComponent<Image> ().SetNativeSize ();
					trnfSlot.Find ("ImageEquipment").gameObject.SetActive (true);
				}
				else
				{
					InventorySlot invenSlot = m_character.InventoryList.Find (( InventorySlot a ) => { return a.SlotNo == nSlotNo; } );

					if(invenSlot != null)
					{
						// SlotItemType 1 is drawn as HeroGear and 2 as HeroItem. Any other type
						// leaves the slot as the prefab left it.
						if( invenSlot.SlotItemType == 1 )
						{
							DisplayInventoryHeroGear( trnfSlot, invenSlot );
						}
						else if( invenSlot.SlotItemType == 2 )
						{
							DisplayInventoryItem ( trnfSlot, invenSlot );
						}
					}
				}
            }
		}
	}

	/// <summary>
	/// Coroutine twin of SetInventoryPage. It yields one frame after creating each slot, spreading
	/// the page's 20 instantiations over 20 frames.
	/// </summary>
	private IEnumerator StartInventoryPage(int nPage)
	{
		if( m_arrInventoryPage[nPage] == false )
		{
			// The flag is set before the first yield, so SetInventoryPage for the same page
			// returns at once even while this is still running.
			m_arrInventoryPage[nPage] = true;
			
			Transform trnfList = m_trnfInven.Find ("ImageRight/ImageInventory/List");
			Transform trnfGrid = trnfList.Find ("Grid" + nPage);
			
			for(int i=0; i<20; ++i)
			{
				int nSlotNo = nPage*20 + i;
				
				Transform trnfSlot =  Instantiate (m_trnfInvenPref, trnfGrid.position, Quaternion.identity) as Transform;
				RectTransform rectTrnfSlot = trnfSlot.GetComponent<RectTransform>();
				rectTrnfSlot.name = "InvenItem" + nSlotNo.ToString("000");
				rectTrnfSlot.SetParent(trnfGrid);
				rectTrnfSlot.anchoredPosition3D = new Vector3( 0f,  0f,  0f);
				rectTrnfSlot.offsetMax = new Vector2(0f, 1f);
				rectTrnfSlot.offsetMin = new Vector2(0f, 1f);
				rectTrnfSlot.localScale = new Vector3( 1f,  1f,  1f);
				rectTrnfSlot.localEulerAngles	= new Vector3( 0f,  0f,  0f);			
				
				// Until the next frame the new slot has no click listeners and no content.
				yield return null;

				Button button = trnfSlot.GetComponent<Button>();
				button.onClick.RemoveAllListeners();
				button.onClick.AddListener(() => { ClickInventorySlot(true); });
			    button.onClick.AddListener(() =>
				{
			    	OnPlaySound("BTN");
				});
				
				if( nSlotNo >= m_character.InventorySlotCount )
				{
					if( nSlotNo == m_character.InventorySlotCount )
					{
						trnfSlot.Find ("ImageEquipment").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "btn_add"); 
					}
					else
					{
						trnfSlot.Find ("ImageEquipment").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "ico_lock");
					}
					
					trnfSlot.Find ("ImageEquipment").GetComponent<Image> ().SetNativeSize ();
					trnfSlot.Find ("ImageEquipment").gameObject.SetActive (true);
				}
				else
				{
					InventorySlot invenSlot = m_character.InventoryList.Find (( InventorySlot a ) => { return a.SlotNo == nSlotNo; } );
					
					if( invenSlot != null )
					{
						if( invenSlot.SlotItemType == 1 )
						{
							DisplayInventoryHeroGear( trnfSlot, invenSlot );
						}
						else if( invenSlot.SlotItemType == 2 )
						{
							DisplayInventoryItem ( trnfSlot, invenSlot );
						}
					}
				}
			}
		}	
	}

	/// <summary>
	/// Draws a gear slot and dims it when the gear is flagged Owned.
	/// </summary>
	private void DisplayInventoryHeroGear( Transform trnfSlot, InventorySlot inventorySlot )
	{
		HeroGear	heroGear = inventorySlot.SlotItem as HeroGear;
		DisplayHeroGearImage (trnfSlot, heroGear);
		
		if (heroGear.Owned)
		{
			trnfSlot.Find("ImageItemDim").gameObject.SetActive(true);
		}
		else
		{
			trnfSlot.Find("ImageItemDim").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Draws an item slot. The dim is on for Owned items or when isRegistered is passed, and
	/// ClickInventorySlot later reads that dim to decide how the item details open.
	/// </summary>
	private void DisplayInventoryItem( Transform trnfSlot, InventorySlot inventorySlot, bool isRegistered = false )
	{
		HeroItem heroItem = inventorySlot.SlotItem as HeroItem;
		DisplayHeroItemImage (trnfSlot, heroItem, inventorySlot.Count);
		
		if (heroItem.Owned)
		{
			trnfSlot.Find("ImageItemDim").gameObject.SetActive(true);
		}
		else
		{
			if (isRegistered)
			{
				trnfSlot.Find("ImageItemDim").gameObject.SetActive(true);
			}
			else
			{
				trnfSlot.Find("ImageItemDim").gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Sets an item slot's lock, ownership mark, count, icon and frame.
	/// </summary>
	private void DisplayHeroItemImage( Transform trnfSlot, HeroItem heroItem, int nCnt )
	{
		// The level lock is set only for item types 1 and 2. For other types ImageItemLock keeps
		// its prior state, which ResetSlot clears first on the update paths.
		if ( heroItem.Item.ItemType == 1 || heroItem.Item.ItemType == 2 )
		{
			if ( heroItem.Item.CsRequiredHeroLevel <= m_character.TotalLevel )
			{
				trnfSlot.Find("ImageItemLock").gameObject.SetActive( false );
			}
			else
			{
				trnfSlot.Find("ImageItemLock").gameObject.SetActive( true );
			}
		}
		
		if ( heroItem.Owned )
		{
			trnfSlot.Find("ImageBelong").gameObject.SetActive(true);
		}
		else
		{
			trnfSlot.Find("ImageBelong").gameObject.SetActive(false);
		}
		
		trnfSlot.Find("TextCount").gameObject.SetActive(true);
		trnfSlot.Find("TextCount").GetComponent<Text>().text = nCnt.ToString(); 
		
		trnfSlot.Find ("ImageEquipment").gameObject.SetActive (true);

		// Type 22 shares one icon per group of ten ids and takes its frame from the last digit:
		// ItemId 12345 uses item_12340 and grd_05. Other items use item_<ItemId> with frame
		// grd_01.
		if (heroItem.Item.ItemType == 22)
		{
			trnfSlot.Find ("ImageEquipment").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + ((int)(heroItem.ItemId/10)*10)) as Sprite;
			trnfSlot.Find ("ImageFrame").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + (heroItem.ItemId % 10).ToString("00")) as Sprite;
		}
		else
		{
			trnfSlot.Find ("ImageEquipment").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + heroItem.ItemId) as Sprite;
			trnfSlot.Find ("ImageFrame").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + "01") as Sprite;
		}
	}

	/// <summary>
	/// Draws a gear slot. Identified gear gets its option badge, awakening value, ownership mark,
	/// battle-power arrow (when bBattlePoint is true), wear lock and grade frame. Unidentified gear
	/// gets its plain icon, frame grd_01 and the ImageItemDis overlay.
	/// </summary>
	private void DisplayHeroGearImage( Transform trnfSlot, HeroGear heroGear, bool bBattlePoint = true )
	{
		if( heroGear.Identified )
		{
			// The option badge shows when the five bless stats sum above 0. Its sprite uses the
			// gear's grade as opt_NN, so grade 3 gives opt_03.
			if ( heroGear.BlessAgility + heroGear.BlessIntelligence + heroGear.BlessStamina + 
			    heroGear.BlessStrength + heroGear.BlessCritical > 0 )
			{
				trnfSlot.Find ("ImageOption").gameObject.SetActive (true);
				trnfSlot.Find ("ImageOption").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "opt_" + heroGear.Grade.ToString("00")) as Sprite;
			} 
			else
			{
				trnfSlot.Find ("ImageOption").gameObject.SetActive (false);
			}
			
			trnfSlot.Find ("ImageEquipment").gameObject.SetActive (true);
			trnfSlot.Find ("ImageEquipment").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + heroGear.GearId) as Sprite;

			// Value and ImageItemDis are looked up with a null check, so this also works on slot
			// hierarchies that lack them.
			if (trnfSlot.Find ("Value") != null)
			{
				trnfSlot.Find ("Value").gameObject.SetActive(heroGear.EnchantAwakeningLevel == 0 ? false : true);
				trnfSlot.Find ("Value").GetComponent<Text>().text = string.Format(Config.instance.Dic ["A02_TXT_131"], heroGear.EnchantAwakeningLevel); 
			}
			
			if( heroGear.Owned )
			{
				trnfSlot.Find("ImageBelong").gameObject.SetActive(true);
			}
			else
			{
				trnfSlot.Find("ImageBelong").gameObject.SetActive(false);
			}
			
			if (bBattlePoint)
			{
				// Both branches below run the same comparison; the CharacterId != 0 branch first
				// hides the arrow when CheckCharacterType is false.
				if( heroGear.CharacterId != 0 )
				{
					if (heroGear.CheckCharacterType == false)
					{
						trnfSlot.Find("UpDown").gameObject.SetActive(false);
					}
					else
					{
						int nEqipSlotId = heroGear.EquippedSlotId;
						HeroGear equippedHeroGear = m_character.GetEquippedHeroGear (nEqipSlotId);
						HeroGear equippedHeroGear1 = null;
						
						// For equip slot 2 or 4 the partner slot (3 or 5) is also read. If the
						// first slot is filled and the partner is empty, or the first has the
						// higher BattlePoint, the partner replaces it; with an empty partner that
						// leaves null and the Up arrow shows.
						if( nEqipSlotId == 2 || nEqipSlotId == 4 ) 
						{
							equippedHeroGear1 = m_character.GetEquippedHeroGear (nEqipSlotId + 1);
							
							if( equippedHeroGear != null ) 
							{
								if( equippedHeroGear1 == null || equippedHeroGear.BattlePoint > equippedHeroGear1.BattlePoint )
								{
									equippedHeroGear = equippedHeroGear1; 
								}
							}
						}

						// With no gear to compare against, Up shows unless EquippedSlotId is 7.
						// Otherwise GetExpectBattlePower is compared with the current BattlePower:
						// higher shows Up, lower shows Down, and equal hides the arrow.
						if (equippedHeroGear == null && heroGear.EquippedSlotId != 7)
						{
							trnfSlot.Find ("UpDown").gameObject.SetActive (true);
							trnfSlot.Find ("UpDown/ImageUp").gameObject.SetActive (true);
							trnfSlot.Find ("UpDown/ImageDown").gameObject.SetActive (false);
						}
						else
						{						
							int nBP = Config.instance.SelectedPlayCharacter.GetExpectBattlePower( heroGear );
							
							if( nBP > Config.instance.SelectedPlayCharacter.BattlePower )
							{
								trnfSlot.Find ("UpDown").gameObject.SetActive (true);
								trnfSlot.Find ("UpDown/ImageUp").gameObject.SetActive (true);
								trnfSlot.Find ("UpDown/ImageDown").gameObject.SetActive (false);
							}
							else if ( nBP < Config.instance.SelectedPlayCharacter.BattlePower )
							{
								trnfSlot.Find ("UpDown").gameObject.SetActive (true);
								trnfSlot.Find ("UpDown/ImageUp").gameObject.SetActive (false);
								trnfSlot.Find ("UpDown/ImageDown").gameObject.SetActive (true);
							}
							else
							{
								trnfSlot.Find ("UpDown").gameObject.SetActive (false);
							}
						}
					}
				}
				else	// nCharacterId == 0
				{
					int nEqipSlotId = heroGear.EquippedSlotId;
					HeroGear equippedHeroGear = m_character.GetEquippedHeroGear (nEqipSlotId);
					HeroGear equippedHeroGear1 = null;

					if( nEqipSlotId == 2 || nEqipSlotId == 4 ) 
					{
						equippedHeroGear1 = m_character.GetEquippedHeroGear (nEqipSlotId + 1);
						
						if( equippedHeroGear != null ) 
						{
							if( equippedHeroGear1 == null || equippedHeroGear.BattlePoint > equippedHeroGear1.BattlePoint )
							{
								equippedHeroGear = equippedHeroGear1; 
							}
						}
					}

					if (equippedHeroGear == null && heroGear.EquippedSlotId != 7)
					{
						trnfSlot.Find ("UpDown").gameObject.SetActive (true);
						trnfSlot.Find ("UpDown/ImageUp").gameObject.SetActive (true);
						trnfSlot.Find ("UpDown/ImageDown").gameObject.SetActive (false);
					}
					else
					{						
						int nBP = Config.instance.SelectedPlayCharacter.GetExpectBattlePower( heroGear );
						
						if( nBP > Config.instance.SelectedPlayCharacter.BattlePower )
						{
							trnfSlot.Find ("UpDown").gameObject.SetActive (true);
							trnfSlot.Find ("UpDown/ImageUp").gameObject.SetActive (true);
							trnfSlot.Find ("UpDown/ImageDown").gameObject.SetActive (false);
						}
						else if ( nBP < Config.instance.SelectedPlayCharacter.BattlePower )
						{
							trnfSlot.Find ("UpDown").gameObject.SetActive (true);
							trnfSlot.Find ("UpDown/ImageUp").gameObject.SetActive (false);
							trnfSlot.Find ("UpDown/ImageDown").gameObject.SetActive (true);
						}
						else
						{
							trnfSlot.Find ("UpDown").gameObject.SetActive (false);
						}
					}
				}
			}
			else
			{
				trnfSlot.Find ("UpDown").gameObject.SetActive (false);
			}
			
			
			// The lock shows when IsWearable is false for the selected character.
			if (Config.instance.SelectedPlayCharacter.IsWearable (heroGear))
			{
				trnfSlot.Find ("ImageItemLock").gameObject.SetActive (false);
			}
			else
			{
				trnfSlot.Find ("ImageItemLock").gameObject.SetActive (true);
			}
			
			trnfSlot.Find ("TextCount").gameObject.SetActive (false);
			trnfSlot.Find ("ImageFrame").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + heroGear.Grade.ToString("00")) as Sprite;
			
			if (trnfSlot.Find ("ImageItemDis") != null) 
			{
				trnfSlot.Find ("ImageItemDis").gameObject.SetActive (false);
			}
		}
		else
		{	
			// Unidentified gear gets no badge, arrow, lock or count. The ImageItemDis image shows
			// with empty text.
			trnfSlot.Find ("ImageOption").gameObject.SetActive (false);
			trnfSlot.Find ("ImageEquipment").gameObject.SetActive (true);
			trnfSlot.Find ("ImageEquipment").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + heroGear.GearId) as Sprite;
			
			if( heroGear.Owned )
			{
				trnfSlot.Find("ImageBelong").gameObject.SetActive(true);
			}
			else
			{
				trnfSlot.Find("ImageBelong").gameObject.SetActive(false);
			}
			
			trnfSlot.Find ("UpDown").gameObject.SetActive (false);
			trnfSlot.Find ("ImageItemLock").gameObject.SetActive (false);
			trnfSlot.Find ("TextCount").gameObject.SetActive (false);
			trnfSlot.Find ("ImageFrame").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + "01") as Sprite;
			trnfSlot.Find ("ImageItemDis").gameObject.SetActive (true);
			trnfSlot.Find ("ImageItemDis/Image").gameObject.SetActive (true);
			trnfSlot.Find ("ImageItemDis/Text").GetComponent<Text>().text = string.Empty;
		}
	}
	
	/// <summary>
	/// Fills the quest-item panel: name, type, icon item_&lt;ItemId&gt;, ownership mark, count and
	/// description.
	/// </summary>
	private void DisplayQuestHeroItemInfo( HeroItem heroItem, int nCount, bool bOwn )
	{
		Transform trnfItemInfo = m_trnfEqmtInfo.Find ("EquipmentInfo/ImageQuestItemInfo");
		Item item = heroItem.Item;
		
		trnfItemInfo.Find ("ItemName").GetComponent<Text> ().text = item.Name;
		
		Transform trnfItem = trnfItemInfo.Find("Item");
		trnfItem.Find ("TextType").GetComponent<Text> ().text = item.ItemTypeName;
		trnfItem.Find ("ImageEquipment").gameObject.SetActive(true);
		trnfItem.Find ("ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + heroItem.ItemId) as Sprite;
			
		if (bOwn) {
			trnfItem.Find ("ImageBelong").gameObject.SetActive (true);
		} else {
			trnfItem.Find ("ImageBelong").gameObject.SetActive (false);
		}
		trnfItem.Find ("TextCount").GetComponent<Text>().text = nCount.ToString();

		trnfItemInfo.Find ("TextDescription").GetComponent<Text> ().text = item.Description;

	}

	/// <summary>
	/// Entry point for every slot button. The slot number is the last three characters of the
	/// clicked object's name, so InvenItem045 gives 45 and item002 gives 2. isInventory selects the
	/// character's inventory; otherwise isTargetInven selects which deal array is indexed.
	/// </summary>
	public void ClickInventorySlot( bool isInventory, bool isTargetInven = false)
	{
		// The clicked button is read from the EventSystem's current selection, so this works only
		// when a UI click selected the slot.
		GameObject	objInventorySlot = EventSystem.current.currentSelectedGameObject;
		int nSlotNo = int.Parse (objInventorySlot.name.Substring (objInventorySlot.name.Length - 3));

 		InventorySlot invenSlot;
		if (isInventory)
			invenSlot = m_character.GetInventorySlot (nSlotNo);
		else if( isTargetInven == false )
			invenSlot = m_arrMyInvenSlot[nSlotNo];
		else
			invenSlot = m_arrTargetInvenSlot[nSlotNo];

		// The slot is remembered for the put actions and the steppers. Clicking an empty slot
		// keeps the previous selection.
		if (invenSlot != null) 
		{
			m_nItemCount = invenSlot.Count;
			SelectedInventorySlot = invenSlot;
		}

		if (invenSlot == null)
		{
			// An empty slot at or past the slot count opens the extension popup for that slot,
			// unless this side has confirmed; the popup is created on first use.
			if( nSlotNo >= m_character.InventorySlotCount && !m_bIsConfirm)
			{
				if( m_popCharcPopupCtrl != null )
				{
					m_popCharcPopupCtrl.OpenExtendSlot(nSlotNo);
				}
				else
				{
					OnCreateCharacterPopup();
					m_popCharcPopupCtrl.OpenExtendSlot(nSlotNo);
				}
			}
		}
		else if (invenSlot.SlotItemType == 1) {

			OpenInventoryHeroGearInfo (invenSlot, isInventory, isTargetInven);
		} else if (false == objInventorySlot.transform.Find ("ImageItemDim").gameObject.activeSelf) 
		{
			// Items whose dim is off open normally. A dimmed item, owned or already registered,
			// opens with isRegistered true, which hides In and Out for the inventory case.
			OpenInventoryHeroItemInfo (invenSlot, isInventory, isTargetInven);
		} 
		else
		{
			OpenInventoryHeroItemInfo (invenSlot, isInventory, isTargetInven, true);
		}
	}

	/// <summary>
	/// Shows gear details. Every panel is hidden first. Identified gear then shows the options and
	/// info panels, and unidentified gear shows the undefined panel. The In and Out buttons depend
	/// on where the slot was clicked.
	/// </summary>
	private void OpenInventoryHeroGearInfo (InventorySlot inven, bool isInventory, bool isTargetInven = false)
	{
		DisplayEquipmentPopup ();

		HeroGear heroGear = inven.SlotItem as HeroGear;
		Transform trnfGearOpt = m_trnfEqmtInfo.Find ("EquipmentInfo/ImageEquipmentOptions");
		Transform trnfGearInfo = m_trnfEqmtInfo.Find ("EquipmentInfo/ImageEquipmentInfo");
		Transform trnfItemInfo = m_trnfEqmtInfo.Find ("EquipmentInfo/ImageItemInfo");
		Transform trnfQuestItemInfo = m_trnfEqmtInfo.Find ("EquipmentInfo/ImageQuestItemInfo");
		Transform trnfUndefInfo = m_trnfEqmtInfo.Find ("EquipmentInfo/ImageUndefinedItem");

		trnfGearOpt.gameObject.SetActive (false);
		trnfGearInfo.gameObject.SetActive (false);
		trnfItemInfo.gameObject.SetActive (false);
		trnfQuestItemInfo.gameObject.SetActive (false);
		trnfUndefInfo.gameObject.SetActive (false);

		if (heroGear.Identified) {
			trnfGearOpt.gameObject.SetActive (true);
			trnfGearInfo.gameObject.SetActive (true);

			// Owned gear never gets buttons. Other gear gets them except in the other side's
			// column: In from the inventory, Out from this side's deal column.
			if( false == heroGear.Owned)
			{
				if( false == isTargetInven )
				{
					trnfGearInfo.Find ( "Buttons" ).gameObject.SetActive( true );
				}
				else
				{
					trnfGearInfo.Find ( "Buttons" ).gameObject.SetActive( false );				
				}

				if(isInventory)
				{
					trnfGearInfo.Find ("Buttons/ButtonIn").gameObject.SetActive (true);
					trnfGearInfo.Find ("Buttons/ButtonOut").gameObject.SetActive (false);
				}
				else
				{
					trnfGearInfo.Find ("Buttons/ButtonIn").gameObject.SetActive (false);
					trnfGearInfo.Find ("Buttons/ButtonOut").gameObject.SetActive (true);
				}
			} else
			{
				trnfGearInfo.Find ( "Buttons" ).gameObject.SetActive( false );
			}

			
			// Fills both gear panels. bInven true also enables the comparison against equipped
			// gear.
			DisplayHeroGear ( heroGear, true);
		} else {
			trnfUndefInfo.gameObject.SetActive (true);
			Transform trnfUndefInfo1 = m_trnfEqmtInfo.Find ("EquipmentInfo/ImageUndefinedItem");
			trnfUndefInfo1.gameObject.SetActive (true);
			m_trnfEqmtInfo.gameObject.SetActive (true);
			
			trnfGearOpt.gameObject.SetActive (false);
			trnfGearInfo.gameObject.SetActive (false);
			trnfItemInfo.gameObject.SetActive (false);
			trnfQuestItemInfo.gameObject.SetActive (false);
			
			Debug.Log(isTargetInven);
			// Unidentified gear follows the same button rule, but without the Owned check.
			if( isTargetInven == false )
			{
				trnfUndefInfo.Find ( "Buttons" ).gameObject.SetActive( true );
			}	
			else
			{
				trnfUndefInfo.Find ( "Buttons" ).gameObject.SetActive( false );
			}

			if (isInventory) {
				trnfUndefInfo.Find ("Buttons/ButtonIn").gameObject.SetActive (true);
				trnfUndefInfo.Find ("Buttons/ButtonOut").gameObject.SetActive (false);
			} else {
				trnfUndefInfo.Find ("Buttons/ButtonIn").gameObject.SetActive (false);
				trnfUndefInfo.Find ("Buttons/ButtonOut").gameObject.SetActive (true);
			}
			
			trnfUndefInfo1.Find ("ItemName").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_273"], heroGear.ItemName);
							
			Transform trnfItem = trnfUndefInfo1.Find ("Item");
			trnfItem.Find ("ImageEquipment").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + heroGear.GearId) as Sprite;
			
			
			if( heroGear.Owned )
			{
				trnfItem.Find("ImageBelong").gameObject.SetActive(true);
			}
			else
			{
				trnfItem.Find("ImageBelong").gameObject.SetActive(false);
			}
			trnfItem.Find ("ImageFrame").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + "01") as Sprite;

			// The tier uses A03_TXT_447 with the grade name for ultimate gear and A03_TXT_183 with
			// the tier otherwise. With no matching Gear entry the label keeps its old text.
			Gear gearTemp = Config.instance.GearList.Find( id => id.GearId == heroGear.GearId );
			if( gearTemp != null )
			{
				if( gearTemp.IsUltimateGear )
				{
					trnfItem.Find("TextTier").GetComponent<Text>().text = string.Format( Config.instance.Dic [ "A03_TXT_447" ], heroGear.GradeName );
				}
				else
				{
					trnfItem.Find ("TextTier").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_183"], heroGear.Tier);
				}
			}
			
			// GearType below 200 shows the hand and weapon-type rows, with the hand text chosen by
			// TwoHand; other types hide all three.
			if( heroGear.GearType < 200 )
			{
				trnfItem.Find ("TextHand").gameObject.SetActive(true);
				trnfItem.Find ("Image").gameObject.SetActive(true);
				trnfItem.Find ("TextWeapon").gameObject.SetActive(true);
				
				if (heroGear.TwoHand) {
					trnfItem.Find ("TextHand").GetComponent<Text> ().text = Config.instance.Dic ["A03_TXT_206"];
				} else {
					trnfItem.Find ("TextHand").GetComponent<Text> ().text = Config.instance.Dic ["A03_TXT_205"];
				}
				
				trnfItem.Find ("TextWeapon").GetComponent<Text> ().text = heroGear.GearTypeName;
			}
			else
			{
				trnfItem.Find ("TextHand").gameObject.SetActive(false);
				trnfItem.Find ("Image").gameObject.SetActive(false);
				trnfItem.Find ("TextWeapon").gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Shows item details. Item type 14 uses the quest panel. Every other type uses the item panel,
	/// with In/Out buttons and the count row chosen by ownership, where the slot was clicked, and
	/// isRegistered.
	/// </summary>
	private void OpenInventoryHeroItemInfo(InventorySlot inven, bool isInventory, bool isTargetInven = false, bool isRegistered = false )
	{
		DisplayEquipmentPopup ();
		 
		HeroItem heroItem = inven.SlotItem as HeroItem;
		Transform trnfGearOpt = m_trnfEqmtInfo.Find ("EquipmentInfo/ImageEquipmentOptions");
		Transform trnfGearInfo = m_trnfEqmtInfo.Find ("EquipmentInfo/ImageEquipmentInfo");
		Transform trnfItemInfo = m_trnfEqmtInfo.Find ("EquipmentInfo/ImageItemInfo");
		Transform trnfQuestItemInfo = m_trnfEqmtInfo.Find ("EquipmentInfo/ImageQuestItemInfo");
		Transform trnfUndefInfo = m_trnfEqmtInfo.Find ("EquipmentInfo/ImageUndefinedItem");

 		if (heroItem.Item.ItemType == 14 ) 
		{
			trnfGearOpt.gameObject.SetActive (false);
			trnfGearInfo.gameObject.SetActive (false);
			trnfItemInfo.gameObject.SetActive (false);
			trnfQuestItemInfo.gameObject.SetActive (true);
			trnfUndefInfo.gameObject.SetActive (false); 
 
			DisplayQuestHeroItemInfo(heroItem, inven.Count, heroItem.Owned);
		}
		else 
		{
			trnfGearOpt.gameObject.SetActive (false);
			trnfGearInfo.gameObject.SetActive (false);
			trnfItemInfo.gameObject.SetActive (true);
			trnfQuestItemInfo.gameObject.SetActive (false);
			trnfUndefInfo.gameObject.SetActive (false);
			
 
			// For items not owned: from the inventory, In shows unless the slot is registered;
			// from the other side's column, no buttons show; from this side's column, Out shows.
			if( heroItem.Owned == false )
			{
				if( isInventory == true )
				{
					if( isRegistered )
					{
						trnfItemInfo.Find ("Buttons/ButtonIn").gameObject.SetActive (false);
						trnfItemInfo.Find ("Buttons/ButtonOut").gameObject.SetActive (false);
					}
					else
					{
						trnfItemInfo.Find ("Buttons/ButtonIn").gameObject.SetActive (true);
						trnfItemInfo.Find ("Buttons/ButtonOut").gameObject.SetActive (false);
					}
				}
				else if( isTargetInven == true )
				{
					trnfItemInfo.Find ("Buttons/ButtonIn").gameObject.SetActive (false);
					trnfItemInfo.Find ("Buttons/ButtonOut").gameObject.SetActive (false);
				}
				else
				{	
					trnfItemInfo.Find ("Buttons/ButtonIn").gameObject.SetActive (false);
					trnfItemInfo.Find ("Buttons/ButtonOut").gameObject.SetActive (true);
				}
				
				// The count row shows only for an unregistered inventory stack of more than one.
				// The panel height follows: 720 with the count row, 662 without it, and 582 for a
				// registered stack or an owned item.
				if (inven.Count > 1 && isInventory == true )
				{
					if( isRegistered )
					{
						trnfItemInfo.Find ("SellDiv/TextCount") .gameObject.SetActive (false);
						trnfItemInfo.GetComponent<LayoutElement>().preferredHeight = 582;
					}
					else
					{
						trnfItemInfo.Find ("SellDiv/TextCount") .gameObject.SetActive (true);
						trnfItemInfo.GetComponent<LayoutElement>().preferredHeight = 720;
					}
				}
				else
				{
					trnfItemInfo.Find ("SellDiv/TextCount") .gameObject.SetActive (false);
					trnfItemInfo.GetComponent<LayoutElement>().preferredHeight = 662;
				}
			}
			else
			{
				trnfItemInfo.Find ("SellDiv/TextCount") .gameObject.SetActive (false);
				trnfItemInfo.Find ("Buttons/ButtonIn").gameObject.SetActive (false);
				trnfItemInfo.Find ("Buttons/ButtonOut").gameObject.SetActive (false);
				trnfItemInfo.GetComponent<LayoutElement>().preferredHeight = 582;
			}
			
			// DisplayHeroItem also resets m_nItemCount to 1.
			DisplayHeroItem (heroItem, inven.Count, heroItem.Owned);
		}
	}

	/// <summary>
	/// Lock, deal and deal-cancel only send requests. UpdateLockDeal, UpdateOnDeal and
	/// UpdateOnDealCancel apply the outcome.
	/// </summary>
	private void OnLockDeal()
	{
		_gameUI.SendTradeLock ();
	}

	/// <summary>
	/// Marks this side as locked, shows the lock mark and disables the lock button; nothing in this
	/// class enables it again.
	/// </summary>
	public void UpdateLockDeal()
	{
		m_bIsMineLock = true;
		m_trnfInven.Find ("ImageLeft/ImageBottom/ButtonLock/Image").gameObject.SetActive (true);
		m_trnfInven.Find ("ImageLeft/ImageBottom/ButtonLock").GetComponent<Button> ().interactable = false;
		m_trnfInven.Find ("ImageLeft/ImageMyInven/ImageLock").gameObject.SetActive (true);
	}

	/// <summary>
	/// Marks the other side as locked and shows its lock mark.
	/// </summary>
	public void OnTargetLockDeal()
	{
		m_bIsTargetLock = true;
		m_trnfInven.Find ("ImageLeft/ImageTargetInven/ImageLock").gameObject.SetActive (true);
	}

	/// <summary>
	/// Sends the confirmation only when at least one side is locked and the character has room for
	/// everything the other side offers.
	/// </summary>
	private void OnDeal()
	{	
		if( m_bIsMineLock == false && m_bIsTargetLock == false )
		{
			_gameUI.DisplayToastMessage(Config.instance.Dic ["A22_TXT_016"], 0, ToastPosition.Center);
		}
		else
		{
			// Counts the non-null entries in the other side's column and compares them with the
			// free slots (slot count minus InventoryList.Count). For example, 40 slots with 38
			// used and 3 offered gives 3 > 2, so the A22_TXT_019 toast shows instead of
			// SendTradeConfirm.
			int nTotalItem = 0;
			for( int i=0; i<m_arrTargetInvenSlot.Length; ++i )
			{
				if( m_arrTargetInvenSlot[i] != null )
				{
					++nTotalItem;
				}
			}
			
			if( nTotalItem > Config.instance.SelectedPlayCharacter.InventorySlotCount - Config.instance.SelectedPlayCharacter.InventoryList.Count )
			{
				_gameUI.DisplayToastMessage(Config.instance.Dic ["A22_TXT_019"], 0, ToastPosition.Center);
			}
			else
			{
				_gameUI.SendTradeConfirm();
			}
		}
	}
	
	/// <summary>
	/// Records the confirmation and swaps Deal for DealCancel; UpdateOnDealCancel reverses both.
	/// </summary>
	public void UpdateOnDeal()
	{
		m_bIsConfirm = true;

		m_trnfInven.Find ("ImageLeft/ImageBottom/ButtonDealCancel").gameObject.SetActive (true);
		m_trnfInven.Find ("ImageLeft/ImageBottom/ButtonDeal").gameObject.SetActive (false);
	}

	private void OnDealCancel()
	{
		_gameUI.SendTradeConfirmCancel();
	}

	public void UpdateOnDealCancel()
	{
		m_bIsConfirm = false;

		m_trnfInven.Find ("ImageLeft/ImageBottom/ButtonDealCancel").gameObject.SetActive (false);
		m_trnfInven.Find ("ImageLeft/ImageBottom/ButtonDeal").gameObject.SetActive (true);
	}

	/// <summary>
	/// Hides the detail popup. The put actions call it after sending.
	/// </summary>
	private void CloseEquipmentInfo()
	{
		m_trnfEqmtInfo.gameObject.SetActive (false);
	}

	/// <summary>
	/// Fills the gear info and options panels for one gear. This covers name, battle power, tier,
	/// awakening, hand and type, and slot image, then job and level rows, base stats, and the
	/// difference from equipped gear (bInven only). After that come rare options, attribute
	/// enchant, runes, bless, and the ultimate and gem rows.
	/// </summary>
	private void DisplayHeroGear( HeroGear heroGear, bool bInven)
	{
		Transform trnfGearInfo = m_trnfEqmtInfo.Find ("EquipmentInfo/ImageEquipmentInfo");
		trnfGearInfo.Find ("ItemName").GetComponent<Text> ().text = heroGear.ItemName;		
		trnfGearInfo.Find ("Item/TextBattlePower/Text").GetComponent<Text> ().text = heroGear.BattlePoint.ToString ("#,##0");
		
		// Ultimate gear formats the tier with A03_TXT_448 and the grade name, other gear with
		// A03_TXT_051 and the tier. With no Gear entry the label keeps its old text.
		Gear nGear = Config.instance.GearList.Find (id => id.GearId == heroGear.GearId);
		if (nGear != null) 
		{
			if( nGear.IsUltimateGear )
			{
				trnfGearInfo.Find ("Item/TextTier").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_448"], heroGear.ItemColor, heroGear.GradeName);
			}
			else
			{
				trnfGearInfo.Find ("Item/TextTier").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_051"], heroGear.ItemColor, heroGear.Tier, heroGear.GradeName);
			}
		}

		if (heroGear.EnchantAwakeningLevel > 0) 
		{
			trnfGearInfo.Find ("Item/TextValue").gameObject.SetActive(true);
			trnfGearInfo.Find ("Item/TextValue").GetComponent<Text> ().text = string.Format(Config.instance.Dic ["A02_TXT_131"], heroGear.EnchantAwakeningLevel);
		}
		else
		{
			trnfGearInfo.Find ("Item/TextValue").gameObject.SetActive(false);
		}
		
		if( heroGear.GearType < 200 )
		{
			trnfGearInfo.Find ("Item/TextHand").gameObject.SetActive(true);
			trnfGearInfo.Find ("Item/Image").gameObject.SetActive(true);
			trnfGearInfo.Find ("Item/TextWeapon").gameObject.SetActive(true);
			
			if (heroGear.TwoHand) {
				trnfGearInfo.Find ("Item/TextHand").GetComponent<Text> ().text = Config.instance.Dic ["A03_TXT_206"];
			} else {
				trnfGearInfo.Find ("Item/TextHand").GetComponent<Text> ().text = Config.instance.Dic ["A03_TXT_205"];
			}
		}
		else
		{
			trnfGearInfo.Find ("Item/TextHand").gameObject.SetActive(false);
			trnfGearInfo.Find ("Item/Image").gameObject.SetActive(false);
			trnfGearInfo.Find ("Item/TextWeapon").gameObject.SetActive(false);
		}
		
		// The slot image gets the battle-power arrow only in the inventory case.
		if (bInven)
		{
			DisplayHeroGearImage(trnfGearInfo.Find ("Item"), heroGear);
		}
		else
		{
			DisplayHeroGearImage(trnfGearInfo.Find ("Item"), heroGear, false);
		}
		
		
		string sColor = "FF0000";
		Transform trnfOptions = trnfGearInfo.Find ("TextOption");
		// The job and level rows are wrapped in A03_TXT_211 with sColor when the character does
		// not meet them; otherwise the plain captions are used.
		if ( heroGear.CheckCharacterType )
		{
			trnfOptions.Find ("TextJob").GetComponent<Text> ().text = Config.instance.Dic ["A03_TXT_057"];
			trnfOptions.Find ("TextJob/Text").GetComponent<Text> ().text = heroGear.CharacterName;
		}
		else
		{
			trnfOptions.Find ("TextJob").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_211"], sColor, Config.instance.Dic ["A03_TXT_057"]);
			trnfOptions.Find ("TextJob/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_211"], sColor, heroGear.CharacterName);
		}
		
		if( heroGear.RequiredHeroLevel <= m_character.TotalLevel )
		{
			trnfOptions.Find ("TextLvl").GetComponent<Text> ().text = Config.instance.Dic ["A03_TXT_058"];
			trnfOptions.Find ("TextLvl/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_059"], heroGear.RequiredHeroLevel);
		}
		else
		{
			trnfOptions.Find ("TextLvl").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_211"], sColor, Config.instance.Dic ["A03_TXT_058"]);
			trnfOptions.Find ("TextLvl/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_211"], sColor, string.Format (Config.instance.Dic ["A03_TXT_059"], heroGear.RequiredHeroLevel));
		}


		// The first three TextOpt rows are hidden. Each positive base stat then fills the next row
		// in a fixed order from TextOpt1, so the shown rows leave no gaps.
		for( int i=0; i<3; ++i )
		{
			trnfOptions.Find ("TextOpt" + (i+1) ).gameObject.SetActive (false);
		}

		// index is the next free row number; each shown stat advances it by one.
		int index = 1;
		if (heroGear.Strength > 0) 
		{
			trnfOptions.Find ("TextOpt" + index).gameObject.SetActive (true);
			trnfOptions.Find ("TextOpt" + index).GetComponent<Text>().text = Config.instance.GetAttrName(1);
			trnfOptions.Find ("TextOpt" + index + "/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_207"], Config.instance.FormatAttributeValue(1,heroGear.Strength));
			++index;
		}
		
		if (heroGear.Agility > 0) 
		{
			trnfOptions.Find ("TextOpt" + index).gameObject.SetActive (true);
			trnfOptions.Find ("TextOpt" + index).GetComponent<Text>().text = Config.instance.GetAttrName(2);
			trnfOptions.Find ("TextOpt" + index + "/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_207"],Config.instance.FormatAttributeValue(2,heroGear.Agility));
			++index;
		}
		
		if (heroGear.Stamina > 0) 
		{
			trnfOptions.Find ("TextOpt" + index).gameObject.SetActive (true);
			trnfOptions.Find ("TextOpt" + index).GetComponent<Text>().text = Config.instance.GetAttrName(4);
			trnfOptions.Find ("TextOpt" + index + "/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_207"], Config.instance.FormatAttributeValue(4,heroGear.Stamina));
			++index;
		}
		
		if (heroGear.Intelligence > 0) 
		{
			trnfOptions.Find ("TextOpt" + index).gameObject.SetActive (true);
			trnfOptions.Find ("TextOpt" + index).GetComponent<Text>().text = Config.instance.GetAttrName(3);
			trnfOptions.Find ("TextOpt" + index + "/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_207"], Config.instance.FormatAttributeValue(3,heroGear.Intelligence));
			++index;
		}
		
		if (heroGear.MaxHp > 0) 
		{
			trnfOptions.Find ("TextOpt" + index).gameObject.SetActive (true);
			trnfOptions.Find ("TextOpt" + index).GetComponent<Text>().text = Config.instance.GetAttrName(5);
			trnfOptions.Find ("TextOpt" + index + "/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_207"], Config.instance.FormatAttributeValue(5,heroGear.MaxHp));
			++index;
		}
		
		if (heroGear.MaxMp > 0) 
		{
			trnfOptions.Find ("TextOpt" + index).gameObject.SetActive (true);
			trnfOptions.Find ("TextOpt" + index).GetComponent<Text>().text = Config.instance.GetAttrName(6);
			trnfOptions.Find ("TextOpt" + index + "/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_207"], Config.instance.FormatAttributeValue(6,heroGear.MaxMp));
			++index;
		}
		
		if (heroGear.PhysicalOffense > 0) 
		{
			trnfOptions.Find ("TextOpt" + index).gameObject.SetActive (true);
			trnfOptions.Find ("TextOpt" + index).GetComponent<Text>().text = Config.instance.GetAttrName(7);
			trnfOptions.Find ("TextOpt" + index + "/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_207"], Config.instance.FormatAttributeValue(7,heroGear.PhysicalOffense));
			++index;
		}
		if (heroGear.MagicalOffense > 0) 
		{
			trnfOptions.Find ("TextOpt" + index).gameObject.SetActive (true);
			trnfOptions.Find ("TextOpt" + index).GetComponent<Text>().text = Config.instance.GetAttrName(8);
			trnfOptions.Find ("TextOpt" + index + "/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_207"], Config.instance.FormatAttributeValue(8,heroGear.MagicalOffense));
			++index;
		}
		
		if (heroGear.PhysicalDefense > 0) 
		{
			trnfOptions.Find ("TextOpt" + index).gameObject.SetActive (true);
			trnfOptions.Find ("TextOpt" + index).GetComponent<Text>().text = Config.instance.GetAttrName(9);
			trnfOptions.Find ("TextOpt" + index + "/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_207"], Config.instance.FormatAttributeValue(9,heroGear.PhysicalDefense));
			++index;
		}
		
		if (heroGear.MagicalDefense > 0) 
		{
			trnfOptions.Find ("TextOpt" + index).gameObject.SetActive (true);
			trnfOptions.Find ("TextOpt" + index).GetComponent<Text>().text = Config.instance.GetAttrName(10);
			trnfOptions.Find ("TextOpt" + index + "/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_207"], Config.instance.FormatAttributeValue(10,heroGear.MagicalDefense));
			++index;
		}
		
		if (heroGear.Accuracy > 0) 
		{
			trnfOptions.Find ("TextOpt" + index).gameObject.SetActive (true);
			trnfOptions.Find ("TextOpt" + index).GetComponent<Text>().text = Config.instance.GetAttrName(11);
			trnfOptions.Find ("TextOpt" + index + "/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_207"], Config.instance.FormatAttributeValue(11,heroGear.Accuracy));
			++index;
		}
		
		if (heroGear.Dodge > 0) 
		{
			trnfOptions.Find ("TextOpt" + index).gameObject.SetActive (true);
			trnfOptions.Find ("TextOpt" + index).GetComponent<Text>().text = Config.instance.GetAttrName(12);
			trnfOptions.Find ("TextOpt" + index + "/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_207"], Config.instance.FormatAttributeValue(12,heroGear.Dodge));
			++index;
		}
		
		if (heroGear.Critical > 0) 
		{
			trnfOptions.Find ("TextOpt" + index).gameObject.SetActive (true);
			trnfOptions.Find ("TextOpt" + index).GetComponent<Text>().text = Config.instance.GetAttrName(13);
			trnfOptions.Find ("TextOpt" + index + "/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_207"], Config.instance.FormatAttributeValue(13,heroGear.Critical));
			++index;
		}
		
		if (heroGear.Block > 0) 
		{
			trnfOptions.Find ("TextOpt" + index).gameObject.SetActive (true);
			trnfOptions.Find ("TextOpt" + index).GetComponent<Text>().text = Config.instance.GetAttrName(14);
			trnfOptions.Find ("TextOpt" + index + "/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_207"], Config.instance.FormatAttributeValue(14,heroGear.Block));
			++index;
		}
		
		if (heroGear.AttackSpeed > 0.0) 
		{
			Debug.Log( heroGear.AttackSpeed );
			trnfOptions.Find ("TextOpt" + index).gameObject.SetActive (true);
			trnfOptions.Find ("TextOpt" + index).GetComponent<Text>().text = Config.instance.GetAttrName(15);
			trnfOptions.Find ("TextOpt" + index + "/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_207"], Config.instance.FormatAttributeValue(15,heroGear.AttackSpeed));
			++index;
		}
			
		if (heroGear.MoveSpeed > 0.0) 
		{
			trnfOptions.Find ("TextOpt" + index).gameObject.SetActive (true);
			trnfOptions.Find ("TextOpt" + index).GetComponent<Text>().text = Config.instance.GetAttrName(16);
			trnfOptions.Find ("TextOpt" + index + "/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_207"], Config.instance.FormatAttributeValue(16,heroGear.MoveSpeed));
			++index;
		}
		
		if (heroGear.PhysicalOffenseAmp > 0) 
		{
			trnfOptions.Find ("TextOpt" + index).gameObject.SetActive (true);
			trnfOptions.Find ("TextOpt" + index).GetComponent<Text>().text = Config.instance.GetAttrName(17);
			trnfOptions.Find ("TextOpt" + index + "/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_207"], Config.instance.FormatAttributeValue(17,heroGear.PhysicalOffenseAmp));
			++index;
		}
			
		if (heroGear.MagicalOffenseAmp > 0) 
		{
			trnfOptions.Find ("TextOpt" + index).gameObject.SetActive (true);
			trnfOptions.Find ("TextOpt" + index).GetComponent<Text>().text = Config.instance.GetAttrName(18);
			trnfOptions.Find ("TextOpt" + index + "/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_207"], Config.instance.FormatAttributeValue(18,heroGear.MagicalOffenseAmp));
			++index;
		}

		if (heroGear.PhysicalDefenseAmp > 0) 
		{
			trnfOptions.Find ("TextOpt" + index).gameObject.SetActive (true);
			trnfOptions.Find ("TextOpt" + index).GetComponent<Text>().text = Config.instance.GetAttrName(29);
			trnfOptions.Find ("TextOpt" + index + "/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_207"], Config.instance.FormatAttributeValue(29,heroGear.PhysicalDefenseAmp));
			++index;
		}
		
		if (heroGear.MagicalDefenseAmp > 0) 
		{
			trnfOptions.Find ("TextOpt" + index).gameObject.SetActive (true);
			trnfOptions.Find ("TextOpt" + index).GetComponent<Text>().text = Config.instance.GetAttrName(30);
			trnfOptions.Find ("TextOpt" + index + "/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_207"], Config.instance.FormatAttributeValue(30,heroGear.MagicalDefenseAmp));
			++index;
		}
			
		if (heroGear.HpAmp > 0) 
		{
			trnfOptions.Find ("TextOpt" + index).gameObject.SetActive (true);
			trnfOptions.Find ("TextOpt" + index).GetComponent<Text>().text = Config.instance.GetAttrName(19);
			trnfOptions.Find ("TextOpt" + index + "/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_207"], Config.instance.FormatAttributeValue(19,heroGear.HpAmp));
			++index;
		}

		// For ultimate gear, A03_TXT_496 filled with GetUltimateNormalEnchantRate is appended to
		// the options caption.
		if( heroGear.Gear.IsUltimateGear )
		{
			m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentInfo/TextOption").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"] + " " + string.Format( Config.instance.Dic[ "A03_TXT_496" ], heroGear.GetUltimateNormalEnchantRate() );
		}else
		{
			m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentInfo/TextOption").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"];
		}
		trnfGearInfo.Find ("TextDisassemble/Text").GetComponent<Text> ().text = heroGear.MagicPowderCount.ToString ("#,##0");
		
		// The comparison rows are rebuilt from scratch. DestroyImmediate removes the first child
		// childCount times, and each removal shifts the next child to index 0.
		Transform trnfOption = m_trnfEqmtInfo.Find ("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionChange");
		trnfOption.GetComponent<Text> ().text = Config.instance.Dic ["A03_TXT_076"];
		int childs = trnfOption.childCount;
		for (int i = childs; i > 0; i--)
		{	
			GameObject.DestroyImmediate(trnfOption.GetChild(0).gameObject);
		}
		
		// The comparison runs only in the inventory case.
		if( bInven ) 
		{
			trnfOption.gameObject.SetActive (true);
			int nEquipSlotId = heroGear.EquippedSlotId;
			HeroGear equippedHeroGear = m_character.GetEquippedHeroGear (nEquipSlotId);
			HeroGear equippedHeroGear1 = null;
			
			// For equip slot 2 or 4 the partner slot is used only when the first slot is empty,
			// unlike the arrow rule in DisplayHeroGearImage.
			if( nEquipSlotId == 2 || nEquipSlotId == 4 ) {
				equippedHeroGear1 = m_character.GetEquippedHeroGear (nEquipSlotId + 1);
				if (equippedHeroGear == null && equippedHeroGear1 != null) {
					equippedHeroGear = equippedHeroGear1;
				}
			}

			// With no equipped gear to compare against, the comparison block and its separator are
			// hidden.
			if( equippedHeroGear == null )
			{
				trnfOption.gameObject.SetActive (false);
				m_trnfEqmtInfo.Find ("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/ImageSplit1").gameObject.SetActive (false);
			}
			else
			{
				trnfOption.gameObject.SetActive (true);
				m_trnfEqmtInfo.Find ("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/ImageSplit1").gameObject.SetActive (true);
				string sColor1 = "74E521";
				string sColor2 = "FF0000";
				
				// Each stat adds a row only when the difference is non-zero. MakeTextOptRare then
				// uses sColor1 and the gain pattern for positive values, and sColor2 with the
				// absolute value for negative ones.
				float tmp = heroGear.TotalStrength - equippedHeroGear.TotalStrength;
				if (tmp != 0)
				{
					MakeTextOptRare (trnfOption, 1, tmp, sColor1, sColor2);
				}
				
				tmp = heroGear.TotalAgility - equippedHeroGear.TotalAgility;
				if (tmp != 0)
				{
					MakeTextOptRare (trnfOption, 2, tmp, sColor1, sColor2);
				}
				
				tmp = heroGear.TotalIntelligence - equippedHeroGear.TotalIntelligence;
				if (tmp != 0)
				{
					MakeTextOptRare (trnfOption, 3, tmp, sColor1, sColor2);
				}
				
				tmp = heroGear.TotalStamina - equippedHeroGear.TotalStamina;
				if (tmp != 0)
				{
					MakeTextOptRare (trnfOption, 4, tmp, sColor1, sColor2);
				}
				
				tmp = heroGear.TotalMaxHp - equippedHeroGear.TotalMaxHp;
				if (tmp != 0)
				{
					MakeTextOptRare (trnfOption, 5, tmp, sColor1, sColor2);
				}
				
				tmp = heroGear.TotalMaxMp - equippedHeroGear.TotalMaxMp;
				if (tmp != 0)
				{
					MakeTextOptRare (trnfOption, 6, tmp, sColor1, sColor2);
				}

				tmp = heroGear.TotalPhysicalOffense - equippedHeroGear.TotalPhysicalOffense;
				if (tmp != 0)
				{
					MakeTextOptRare (trnfOption, 7, tmp, sColor1, sColor2);
				}

				tmp = heroGear.TotalMagicalOffense - equippedHeroGear.TotalMagicalOffense;
				if (tmp != 0)
				{
					MakeTextOptRare (trnfOption, 8, tmp, sColor1, sColor2);
				}

				tmp = heroGear.TotalPhysicalDefense - equippedHeroGear.TotalPhysicalDefense;
				if (tmp != 0)
				{
					MakeTextOptRare (trnfOption, 9, tmp, sColor1, sColor2);
				}

				tmp = heroGear.TotalMagicalDefense - equippedHeroGear.TotalMagicalDefense;
				if (tmp != 0)
				{
					MakeTextOptRare (trnfOption, 10, tmp, sColor1, sColor2);
				}
				tmp = heroGear.TotalAccuracy - equippedHeroGear.TotalAccuracy;
				if (tmp != 0)
				{
					MakeTextOptRare (trnfOption, 11, tmp, sColor1, sColor2);
				}
				tmp = heroGear.TotalDodge - equippedHeroGear.TotalDodge;
				if (tmp != 0)
				{
					MakeTextOptRare (trnfOption, 12, tmp, sColor1, sColor2);
				}
				tmp = heroGear.TotalCritical - equippedHeroGear.TotalCritical;
				if (tmp != 0)
				{
					MakeTextOptRare (trnfOption, 13, tmp, sColor1, sColor2);
				}

				tmp = heroGear.TotalBlock - equippedHeroGear.TotalBlock;
				if (tmp != 0)
				{
					MakeTextOptRare (trnfOption, 14, tmp, sColor1, sColor2);
				}

				tmp = heroGear.TotalAttackSpeed - equippedHeroGear.TotalAttackSpeed;
				if (tmp != 0)
				{
					MakeTextOptRare (trnfOption, 15, tmp, sColor1, sColor2);
				}	
				tmp = heroGear.TotalMoveSpeed - equippedHeroGear.TotalMoveSpeed;
				if (tmp != 0)
				{
					MakeTextOptRare (trnfOption, 16, tmp, sColor1, sColor2);
				}			

				// Amp differences are scaled by 10000 before formatting, so 0.0125 - 0.01 gives
				// 25. The rare option rows below pass the amp values unscaled.
				tmp = (heroGear.TotalPhysicalOffenseAmp - equippedHeroGear.TotalPhysicalOffenseAmp) * 10000.0f;
				if (tmp != 0)
				{
					MakeTextOptRare (trnfOption, 17, tmp, sColor1, sColor2);
				}		
				tmp = (heroGear.TotalMagicalOffenseAmp - equippedHeroGear.TotalMagicalOffenseAmp) * 10000.0f;
				if (tmp != 0)
				{
					MakeTextOptRare (trnfOption, 18, tmp, sColor1, sColor2);
				}	
				tmp = (heroGear.TotalHpAmp - equippedHeroGear.TotalHpAmp) * 10000.0f;
				if (tmp != 0)
				{
					MakeTextOptRare (trnfOption, 19, tmp, sColor1, sColor2);
				}	
				
				tmp = (heroGear.TotalMpAmp - equippedHeroGear.TotalMpAmp) * 10000.0f;
				if (tmp != 0)
				{
					MakeTextOptRare (trnfOption, 20, tmp, sColor1, sColor2);
				}	
				// Per-second, per-hit, damage and all-stat differences are passed unscaled.
				tmp = (heroGear.TotalHpPerSecond - equippedHeroGear.TotalHpPerSecond);
				if (tmp != 0)
				{
					MakeTextOptRare (trnfOption, 21, tmp, sColor1, sColor2);
				}	
				tmp = (heroGear.TotalMpPerSecond - equippedHeroGear.TotalMpPerSecond);
				if (tmp != 0)
				{
					MakeTextOptRare (trnfOption, 22, tmp, sColor1, sColor2);
				}	
				tmp = (heroGear.TotalHpPerHit - equippedHeroGear.TotalHpPerHit);
				if (tmp != 0)
				{
					MakeTextOptRare (trnfOption, 23, tmp, sColor1, sColor2);
				}	
				tmp = (heroGear.TotalMpPerHit - equippedHeroGear.TotalMpPerHit);
				if (tmp != 0)
				{
					MakeTextOptRare (trnfOption, 24, tmp, sColor1, sColor2);
				}	
				tmp = (heroGear.TotalAddDamage - equippedHeroGear.TotalAddDamage);
				if (tmp != 0)
				{
					MakeTextOptRare (trnfOption, 25, tmp, sColor1, sColor2);
				}	
				tmp = (heroGear.TotalDamageReduction - equippedHeroGear.TotalDamageReduction);
				if (tmp != 0)
				{
					MakeTextOptRare (trnfOption, 26, tmp, sColor1, sColor2);
				}	
				tmp = (heroGear.TotalOptDamageReflex - equippedHeroGear.TotalOptDamageReflex);
				if (tmp != 0)
				{
					MakeTextOptRare (trnfOption, 27, tmp, sColor1, sColor2);
				}	
				tmp = (heroGear.TotalAllStat - equippedHeroGear.TotalAllStat);
				if (tmp != 0)
				{
					MakeTextOptRare (trnfOption, 28, tmp, sColor1, sColor2);
				}
				tmp = (heroGear.TotalPhysicalDefenseAmp - equippedHeroGear.TotalPhysicalDefenseAmp) * 10000.0f;
				if (tmp != 0)
				{
					MakeTextOptRare (trnfOption, 29, tmp, sColor1, sColor2);
				}
				tmp = (heroGear.TotalMagicalDefenseAmp - equippedHeroGear.TotalMagicalDefenseAmp) * 10000.0f;
				if (tmp != 0)
				{
					MakeTextOptRare (trnfOption, 30, tmp, sColor1, sColor2);
				}
			}
		}
	
		// Rare option rows are removed from the last child down to index 1, keeping the first
		// child.
		Transform trnfOptionRare = m_trnfEqmtInfo.Find ("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionRare");
		trnfOptionRare.GetComponent<Text> ().text = Config.instance.Dic ["A03_TXT_109"];
		int cnt = trnfOptionRare.childCount;
		for (int i = cnt - 1; i > 0; i--)
		{
			Transform trnfOpt = trnfOptionRare.GetChild(i);
			GameObject.DestroyImmediate(trnfOpt.gameObject);
		}
		
		trnfOptionRare.Find ("TextNo").gameObject.SetActive (false);
		
		// Each positive rare option adds a row in the same colour, whatever its sign.
		if (heroGear.OptStrength > 0) 
		{
			MakeTextOptRare(trnfOptionRare, 1, heroGear.OptStrength, "FFFFFF", "FFFFFF");
		}
		
		if (heroGear.OptAgility > 0) 
		{
			MakeTextOptRare(trnfOptionRare, 2, heroGear.OptAgility, "FFFFFF", "FFFFFF");
		}
		
		if (heroGear.OptIntelligence > 0) 
		{
			MakeTextOptRare(trnfOptionRare, 3, heroGear.OptIntelligence, "FFFFFF", "FFFFFF");
		}
		
		if (heroGear.OptStamina > 0) 
		{
			MakeTextOptRare(trnfOptionRare, 4, heroGear.OptStamina, "FFFFFF", "FFFFFF");
		}
		
		if (heroGear.OptMaxHp > 0) 
		{
			MakeTextOptRare(trnfOptionRare, 5, heroGear.OptMaxHp, "FFFFFF", "FFFFFF");
		}
		
		if (heroGear.OptMaxMp > 0) 
		{
			MakeTextOptRare(trnfOptionRare, 6, heroGear.OptMaxMp, "FFFFFF", "FFFFFF");
		}
		
		if (heroGear.OptPhysicalOffense > 0) 
		{
			MakeTextOptRare(trnfOptionRare, 7, heroGear.OptPhysicalOffense, "FFFFFF", "FFFFFF");
		}
		
		if (heroGear.OptMagicalOffense > 0) 
		{
			MakeTextOptRare(trnfOptionRare, 8, heroGear.OptMagicalOffense, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptPhysicalDefense > 0) 
		{
			MakeTextOptRare(trnfOptionRare, 9, heroGear.OptPhysicalDefense, "FFFFFF", "FFFFFF");
		}
		
		if (heroGear.OptMagicalDefense > 0) 
		{
			MakeTextOptRare(trnfOptionRare, 10, heroGear.OptMagicalDefense, "FFFFFF", "FFFFFF");
		}
		
		if (heroGear.OptAccuracy > 0) 
		{
			MakeTextOptRare(trnfOptionRare, 11, heroGear.OptAccuracy, "FFFFFF", "FFFFFF");
		}
		
		if (heroGear.OptDodge > 0) 
		{
			MakeTextOptRare(trnfOptionRare, 12, heroGear.OptDodge, "FFFFFF", "FFFFFF");
		}
		
		if (heroGear.OptCritical > 0) 
		{
			MakeTextOptRare(trnfOptionRare, 13, heroGear.OptCritical, "FFFFFF", "FFFFFF");
		}
		
		if (heroGear.OptBlock > 0) 
		{
			MakeTextOptRare(trnfOptionRare, 14, heroGear.OptBlock, "FFFFFF", "FFFFFF");
		}
		
		if (heroGear.OptAttackSpeed > 0.0) 
		{
			MakeTextOptRare(trnfOptionRare, 15, heroGear.OptAttackSpeed, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptMoveSpeed > 0.0) 
		{
			MakeTextOptRare(trnfOptionRare, 16, heroGear.OptMoveSpeed, "FFFFFF", "FFFFFF");
		}
		
		if (heroGear.OptPhysicalOffenseAmp > 0) 
		{
			MakeTextOptRare(trnfOptionRare, 17, heroGear.OptPhysicalOffenseAmp, "FFFFFF", "FFFFFF");
		}
		
		if (heroGear.OptMagicalOffenseAmp > 0) 
		{
			MakeTextOptRare(trnfOptionRare, 18, heroGear.OptMagicalOffenseAmp, "FFFFFF", "FFFFFF");
		}
		
		if (heroGear.OptHpAmp > 0) 
		{
			MakeTextOptRare(trnfOptionRare, 19, heroGear.OptHpAmp, "FFFFFF", "FFFFFF");
		}

		if( heroGear.OptMpAmp > 0 )
		{
			MakeTextOptRare( trnfOptionRare, 20, heroGear.OptMpAmp, "FFFFFF", "FFFFFF" );
		}

		if( heroGear.OptHpPerSecond > 0 )
		{
			MakeTextOptRare( trnfOptionRare, 21, heroGear.OptHpPerSecond, "FFFFFF", "FFFFFF" );
		}
		if( heroGear.OptMpPerSecond > 0 )
		{
			MakeTextOptRare( trnfOptionRare, 22, heroGear.OptMpPerSecond, "FFFFFF", "FFFFFF" );
		}
		if( heroGear.OptHpPerHit > 0 )
		{
			MakeTextOptRare( trnfOptionRare, 23, heroGear.OptHpPerHit, "FFFFFF", "FFFFFF" );
		}
		if( heroGear.OptMpPerHit > 0 )
		{
			MakeTextOptRare( trnfOptionRare, 24, heroGear.OptMpPerHit, "FFFFFF", "FFFFFF" );
		}
		if( heroGear.OptAddDamage > 0 )
		{
			MakeTextOptRare( trnfOptionRare, 25, heroGear.OptAddDamage, "FFFFFF", "FFFFFF" );
		}
		if( heroGear.OptDamageReduction > 0 )
		{
			MakeTextOptRare( trnfOptionRare, 26, heroGear.OptDamageReduction, "FFFFFF", "FFFFFF" );
		}
		if( heroGear.OptDamageReflex > 0 )
		{
			MakeTextOptRare( trnfOptionRare, 27, heroGear.OptDamageReflex, "FFFFFF", "FFFFFF" );
		}
		if( heroGear.OptAllStat > 0 )
		{
			MakeTextOptRare( trnfOptionRare, 28, heroGear.OptAllStat, "FFFFFF", "FFFFFF" );
		}
		if (heroGear.OptPhysicalDefenseAmp > 0) 
		{
			MakeTextOptRare(trnfOptionRare, 29, heroGear.OptPhysicalDefenseAmp, "FFFFFF", "FFFFFF");
		}
		
		if (heroGear.OptMagicalDefenseAmp > 0) 
		{
			MakeTextOptRare(trnfOptionRare, 30, heroGear.OptMagicalDefenseAmp, "FFFFFF", "FFFFFF");
		}

		// Rows are added after TextNo, so fewer than 2 children means no rare option row, and the
		// "none" label is shown.
		if (trnfOptionRare.childCount < 2) 
		{
			trnfOptionRare.Find ("TextNo").gameObject.SetActive (true);
		}

		Transform trnfOptionContent = m_trnfEqmtInfo.Find ("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content");
		Transform trnfOptionAttr = trnfOptionContent.Find ("TextOptionAttr");

		// Attribute enchant shows the level over the grade's MaxGearAttrEnchantLevel, for example
		// 3 of 10, and at most two attribute rows. At level 0, TextNo shows instead of the rows.
		if (heroGear.attrEnchantEnabled) 
		{
			int nMaxElem = Config.instance.GradeList.Find (a => a.GradeId == heroGear.Grade).MaxGearAttrEnchantLevel;
			string sElem = string.Format (Config.instance.Dic ["A03_TXT_138"], heroGear.AttrEnchantLevel, nMaxElem);
			trnfOptionAttr.GetComponent<Text> ().text = sElem;
			trnfOptionAttr.gameObject.SetActive (true);
			trnfOptionContent.Find ("ImageSplit2").gameObject.SetActive(true);

			if (heroGear.AttrEnchantLevel == 0) {
				trnfOptionAttr.Find ("TextNo").gameObject.SetActive (true);
				for (int counti = 0; counti < 2; counti++)
				{
					trnfOptionAttr.Find ("TextAttr" + counti).gameObject.SetActive (false);
				}
			}
			else 
			{
				trnfOptionAttr.Find ("TextNo").gameObject.SetActive (false);
				List<GearAttrEnchantLevelAttr> enchantAttrList = heroGear.GetGearAttrEnchantLevelAttrList ();
				
				for (int counti = 0; counti < 2; counti++) {
					if (counti < enchantAttrList.Count) 
					{
						Transform trnfOptDam = trnfOptionAttr.Find ("TextAttr" + counti);
						trnfOptDam.gameObject.SetActive (true);
						trnfOptDam.GetComponent<Text> ().text = Config.instance.GetAttrName (enchantAttrList [counti].AttrId);
						// The element icon is "elem_" plus the last two digits of the gear type's
						// enchant material id; 300415 gives elem_15.
						trnfOptDam.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "elem_" + Config.instance.GearTypeList.Find(a => a.GearTypeId == heroGear.GearType).AttrEnchantMaterialItemId % 100) as Sprite;
						trnfOptDam.Find("Text").GetComponent<Text>().text = string.Format (Config.instance.Dic ["A03_TXT_207"], Config.instance.FormatAttributeValue (enchantAttrList [counti].AttrId, enchantAttrList [counti].Value));
					} else 
					{
						trnfOptionAttr.Find ("TextAttr" + counti).gameObject.SetActive (false);
					}
				}
			}
		} else 
		{
			trnfOptionAttr.gameObject.SetActive (false);
			trnfOptionContent.Find ("ImageSplit2").gameObject.SetActive (false);
		}


		Transform trnfOptionPiercing = trnfOptionContent.Find ("TextOptionPiercing");
		
		Grade InfoGrade = Config.instance.GradeList.Find (a => a.GradeId == heroGear.Grade);
		
		// Runes show only when both the gear and its grade allow rune enchant. Rows TextP0 up to
		// the number of runes for this gear type are filled, and the rows after them are hidden.
		if (heroGear.RuneEnchantEnabled && InfoGrade.RuneEnchantEnabled) 
		{
			trnfOptionPiercing.gameObject.SetActive (true);
			trnfOptionContent.Find("ImageSplit3").gameObject.SetActive(true);
			trnfOptionPiercing.GetComponent<Text> ().text = Config.instance.Dic ["A03_TXT_401"];
			
			List<GearTypeRune> listRune = Config.instance.GearTypeRuneList.FindAll( a => a.GearType == heroGear.GearType );
			
			trnfOptionContent.Find("ImageSplit3").gameObject.SetActive(true);
			trnfOptionPiercing.gameObject.SetActive(true);
		
			// Starts at listRune.Count and stops at the first missing TextP row, so with 2 runes
			// it hides TextP2, TextP3 and so on.
			for( int i=listRune.Count; trnfOptionPiercing.Find("TextP" + i) != null; ++i )
			{
				trnfOptionPiercing.Find("TextP" + i).gameObject.SetActive(false);
			}
			for( int i=0; i<listRune.Count; ++i )
			{
				Transform trnfPiercing = trnfOptionPiercing.Find("TextP" + i);
				trnfPiercing.gameObject.SetActive(true);
				
				// A rune the gear already has shows its own attribute and value. A rune it lacks
				// shows the rune's attribute with value 0.
				HeroGearRune heroGearRune = heroGear.HeroGearRuneList.Find( a => a.RuneId == listRune[i].RuneId );
				
				if( heroGearRune != null )
				{
					trnfPiercing.GetComponent<Text>().text = Config.instance.GetAttrName( heroGearRune.AttrId );

					GearRune gearRuneSelected = Config.instance.GearRuneList.Find( a => a.RuneId == heroGearRune.RuneId );
					trnfPiercing.Find( "Image" ).GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "socket_" + gearRuneSelected.MaterialItemId % 100);
					trnfPiercing.Find( "Text" ).GetComponent<Text>().text = Config.instance.FormatAttributeValue( heroGearRune.AttrId, heroGearRune.Value );
					
					// 세팅 값으로 max 설정
					GearRuneEnchantSetting setting = Config.instance.GearRuneEnchantSettingList.Find(a => a.GearId == heroGear.GearId && a.Grade == heroGear.Grade && a.RuneId == heroGearRune.RuneId);
					
					// The max text uses A03_TXT_398 with the setting's MaxValue. A missing
					// setting, or a MaxValue of 0 or less, shows A05_TXT_236 instead.
					if( setting != null )
					{
						trnfPiercing.Find("TextMax").GetComponent<Text>().text = string.Format( Config.instance.Dic[ "A03_TXT_398" ], Config.instance.FormatAttributeValue( heroGearRune.AttrId, setting.MaxValue ) );
					
						if( setting.MaxValue <= 0 )
						{
							trnfPiercing.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic[ "A05_TXT_236" ];
						}
					}
					else 
					{
						trnfPiercing.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic[ "A05_TXT_236" ];
					}
				}
				else 
				{
					GearRune gearRune = Config.instance.GearRuneList.Find( a => a.RuneId == listRune[i].RuneId );				
					trnfPiercing.GetComponent<Text>().text = Config.instance.GetAttrName( gearRune.AttrId );
					
					trnfPiercing.Find( "Image" ).GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "socket_" + gearRune.MaterialItemId % 100);
					trnfPiercing.Find( "Text" ).GetComponent<Text>().text = "0";
					
					// update max
					GearRuneEnchantSetting setting = Config.instance.GearRuneEnchantSettingList.Find(a => a.GearId == heroGear.GearId && a.Grade == heroGear.Grade && a.RuneId == listRune[i].RuneId);
					
					if( setting != null )
					{
						trnfPiercing.Find("TextMax").GetComponent<Text>().text = string.Format( Config.instance.Dic[ "A03_TXT_398" ], Config.instance.FormatAttributeValue( gearRune.AttrId, setting.MaxValue ) );
						
						if( setting.MaxValue <= 0 )
						{
							trnfPiercing.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic[ "A05_TXT_236" ];
						}
					}
					else 
					{
						trnfPiercing.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic[ "A05_TXT_236" ];
					}
				}
			}
		} 
		else 
		{
			trnfOptionPiercing.gameObject.SetActive (false);
			trnfOptionContent.Find("ImageSplit3").gameObject.SetActive(false);
		}
		
		Transform trnfOptionBless = m_trnfEqmtInfo.Find ("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionBless");
		trnfOptionBless.GetComponent<Text> ().text = Config.instance.Dic ["A03_TXT_173"];
		// The bless row hides when the five bless stats sum to 0. Otherwise only the first
		// positive one shows, checked in the order strength, agility, stamina, intelligence,
		// critical.
		if ( (heroGear.BlessAgility + heroGear.BlessIntelligence + heroGear.BlessStamina + heroGear.BlessStrength + heroGear.BlessCritical) == 0)
		{
			trnfOptionBless.gameObject.SetActive (false);
			m_trnfEqmtInfo.Find ("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/ImageSplit4").gameObject.SetActive (false);
		} 
		else
		{
			trnfOptionBless.gameObject.SetActive (true);
			m_trnfEqmtInfo.Find ("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/ImageSplit4").gameObject.SetActive (true);
			if (heroGear.BlessStrength > 0) 
			{
				trnfOptionBless.Find ("TextBless").GetComponent<Text> ().text = Config.instance.GetAttrName(1);
				trnfOptionBless.Find ("TextBless/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_207"], Config.instance.FormatAttributeValue(1,heroGear.BlessStrength));
			} 
			else if (heroGear.BlessAgility > 0) 
			{
				trnfOptionBless.Find ("TextBless").GetComponent<Text> ().text = Config.instance.GetAttrName(2);
				trnfOptionBless.Find ("TextBless/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_207"], Config.instance.FormatAttributeValue(2,heroGear.BlessAgility));
			}
			else if (heroGear.BlessStamina > 0) 
			{
				trnfOptionBless.Find ("TextBless").GetComponent<Text> ().text = Config.instance.GetAttrName(4);
				trnfOptionBless.Find ("TextBless/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_207"], Config.instance.FormatAttributeValue(4,heroGear.BlessStamina));
			}
			else if (heroGear.BlessIntelligence > 0) 
			{
				trnfOptionBless.Find ("TextBless").GetComponent<Text> ().text = Config.instance.GetAttrName(3);
				trnfOptionBless.Find ("TextBless/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_207"], Config.instance.FormatAttributeValue(3,heroGear.BlessIntelligence));
			}
			else if (heroGear.BlessCritical > 0) 
			{
				trnfOptionBless.Find ("TextBless").GetComponent<Text> ().text = Config.instance.GetAttrName(13);
				trnfOptionBless.Find ("TextBless/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_207"], Config.instance.FormatAttributeValue(13,heroGear.BlessCritical));
			}
		}
		
		trnfGearInfo.Find ("Item/TextWeapon").GetComponent<Text> ().text = heroGear.GearTypeName;
		Transform trnfOptionUltimate = trnfOptionContent.Find("TextOptionUltimate");
		// Ultimate rows come from the UltimateAwakeLevelAttrList entries of Type 4 for this gear
		// at its current awakening level, sorted below by ascending AttrId.
		List<UltimateAwakeLevelAttr> uAttr = Config.instance.UltimateAwakeLevelAttrList.FindAll( level => level.GearId == heroGear.GearId && level.AwakeLevel == heroGear.AwakeningLevel && level.Type == 4);
		
		if( heroGear.Gear.IsUltimateGear == false || uAttr == null || uAttr.Count == 0 )
		{
			trnfOptionUltimate.gameObject.SetActive(false);
			trnfOptionContent.Find("ImageSplit5").gameObject.SetActive(false);
		}
		else
		{
			trnfOptionUltimate.gameObject.SetActive(true);
			trnfOptionContent.Find("ImageSplit5").gameObject.SetActive(true);
			
			trnfOptionUltimate.Find( "Button" ).gameObject.SetActive( false );
			
			// The title is prefixed with A03_TXT_449 and the awakening level only above level 0.
			if( heroGear.AwakeningLevel > 0 )
			{
				trnfOptionUltimate.GetComponent<Text>().text = string.Format(Config.instance.Dic[ "A03_TXT_449" ], heroGear.AwakeningLevel) + Config.instance.Dic[ "A03_TXT_450" ];
			}else
			{
				trnfOptionUltimate.GetComponent<Text>().text = Config.instance.Dic[ "A03_TXT_450" ];
			}
			
			uAttr.Sort(delegate(UltimateAwakeLevelAttr a, UltimateAwakeLevelAttr b)
			{
				if(a.AttrId > b.AttrId) return 1;
				else if(a.AttrId < b.AttrId) return -1;
				return 0;
			});
			
			// All children are hidden first. The first uAttr.Count children are then filled with
			// the name, the current value from GetUltimateOption and the max.
			for( int i=0; i<trnfOptionUltimate.childCount; ++i )
			{
				trnfOptionUltimate.GetChild( i ).gameObject.SetActive( false );
			}
			
			for( int i=0; i<uAttr.Count; ++i )
			{
				Transform trnf = trnfOptionUltimate.GetChild( i );
				if( trnf == null ) continue;
				
				trnf.gameObject.SetActive( true );
				trnf.GetComponent<Text>().text = Config.instance.GetAttrName( uAttr[i].AttrId );
				trnf.Find("Text").GetComponent<Text>().text = Config.instance.GetAttrName( uAttr[i].AttrId );
				trnf.Find("Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue( uAttr[i].AttrId, heroGear.GetUltimateOption(uAttr[i].AttrId) );
				trnf.Find("TextMax").GetComponent<Text>().text = string.Format( Config.instance.Dic[ "A03_TXT_398" ], Config.instance.FormatAttributeValue( uAttr[i].AttrId, uAttr[i].AttrMaxValue ) );
			}
		}
		
		Transform trnfOptionGem = trnfOptionContent.Find("TextOptionGem");
		// Gem rows work the same way, using Type 5 entries and GetGemOption and filling TextP0,
		// TextP1 and so on by index.
		uAttr = Config.instance.UltimateAwakeLevelAttrList.FindAll( level => level.GearId == heroGear.GearId && level.AwakeLevel == heroGear.AwakeningLevel && level.Type == 5);
		
		if( heroGear.Gear.IsUltimateGear == false || uAttr == null || uAttr.Count == 0 )
		{
			trnfOptionGem.gameObject.SetActive(false);
			trnfOptionContent.Find("ImageSplit6").gameObject.SetActive(false);
		}
		else
		{
			trnfOptionGem.gameObject.SetActive(true);
			trnfOptionContent.Find("ImageSplit6").gameObject.SetActive(true);
			
			trnfOptionGem.Find( "Button" ).gameObject.SetActive( false );
			
			if( heroGear.AwakeningLevel > 0 )
			{
				trnfOptionGem.GetComponent<Text>().text = string.Format(Config.instance.Dic[ "A03_TXT_449" ], heroGear.AwakeningLevel) + Config.instance.Dic[ "A03_TXT_451" ];
			}else
			{
				trnfOptionGem.GetComponent<Text>().text = Config.instance.Dic[ "A03_TXT_451" ];
			}
			
			uAttr.Sort(delegate(UltimateAwakeLevelAttr a, UltimateAwakeLevelAttr b)
			{
				if(a.AttrId > b.AttrId) return 1;
				else if(a.AttrId < b.AttrId) return -1;
				return 0;
			});
			
			for( int i=0; i<uAttr.Count; ++i )
			{
				Transform trnf = trnfOptionGem.Find( "TextP" + i );
				trnf.GetComponent<Text>().text = Config.instance.GetAttrName( uAttr[i].AttrId );
				trnf.Find("Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue( uAttr[i].AttrId, heroGear.GetGemOption(uAttr[i].AttrId) );
				trnf.Find("TextMax").GetComponent<Text>().text = string.Format( Config.instance.Dic[ "A03_TXT_398" ], Config.instance.FormatAttributeValue( uAttr[i].AttrId, uAttr[i].AttrMaxValue ) );
			}
		}
	}
	
	/// <summary>
	/// Fills the item panel: icon and frame (type 22 as in DisplayHeroItemImage), job captions,
	/// level requirement, ownership mark, count, type, description, selling price and the stepper.
	/// </summary>
	private void DisplayHeroItem( HeroItem heroItem, int nCount, bool bOwn )
	{
		// Starts the registration quantity at 1, overriding the Count that ClickInventorySlot
		// stored.
		m_nItemCount = 1;

		Transform trnfItemInfo = m_trnfEqmtInfo.Find ("EquipmentInfo/ImageItemInfo");
		trnfItemInfo.Find ("ItemName").GetComponent<Text> ().text = heroItem.Item.Name;
		
		if (heroItem.Item.ItemType == 22) {
			trnfItemInfo.Find ("Item/ImageEquipment").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + ((int)(heroItem.ItemId/10)*10)) as Sprite;
			trnfItemInfo.Find ("Item/ImageFrame").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + (heroItem.ItemId % 10).ToString("00")) as Sprite;
		} else {
			trnfItemInfo.Find ("Item/ImageEquipment").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + heroItem.Item.ItemId) as Sprite;
			trnfItemInfo.Find ("Item/ImageFrame").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + "01") as Sprite;
		}
		
		trnfItemInfo.Find ("Item/TextJob").GetComponent<Text> ().text = Config.instance.Dic ["A03_TXT_185"];
		trnfItemInfo.Find ("Item/TextJob/Text").GetComponent<Text> ().text = Config.instance.Dic ["A03_TXT_213"];
		
		// When the required level exceeds the character's TotalLevel, the lock shows and both
		// level labels are wrapped in A03_TXT_211 with sColor.
		if (heroItem.Item.CsRequiredHeroLevel != null && heroItem.Item.CsRequiredHeroLevel > m_character.TotalLevel) 
		{
			string sColor = "FF0000";
			trnfItemInfo.Find ("Item/ImageItemLock").gameObject.SetActive (true);
			trnfItemInfo.Find ("Item/TextLvl").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_211"], sColor, Config.instance.Dic ["A03_TXT_186"]);
			trnfItemInfo.Find ("Item/TextLvl/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_211"], sColor, string.Format (Config.instance.Dic ["A03_TXT_059"], heroItem.Item.CsRequiredHeroLevel));
		} 
		else 
		{
			trnfItemInfo.Find ("Item/ImageItemLock").gameObject.SetActive (false);
			trnfItemInfo.Find ("Item/TextLvl").GetComponent<Text> ().text = Config.instance.Dic ["A03_TXT_186"];
			trnfItemInfo.Find ("Item/TextLvl/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_059"], heroItem.Item.CsRequiredHeroLevel);
		}
		
		if (bOwn)
		{
			trnfItemInfo.Find ("Item/ImageBelong").gameObject.SetActive (true);
		} 
		else
		{
			trnfItemInfo.Find ("Item/ImageBelong").gameObject.SetActive (false);
		}
		
		// The count comes from SelectedInventorySlot, not from nCount.
		if (SelectedInventorySlot.Count > 0) 
		{
			trnfItemInfo.Find ("Item/TextCount").gameObject.SetActive (true);
			trnfItemInfo.Find ("Item/TextCount").GetComponent<Text> ().text = SelectedInventorySlot.Count.ToString();
		} 
		else
		{
			trnfItemInfo.Find ("Item/TextCount").gameObject.SetActive (false);
		}
		
		trnfItemInfo.Find ("Item/TextType").GetComponent<Text> ().text = heroItem.Item.ItemTypeName;
		trnfItemInfo.Find ("TextDescription").GetComponent<Text> ().text = heroItem.Item.Description;
		trnfItemInfo.Find ("SellDiv/TextSellPrice/Text").GetComponent<Text> ().text = heroItem.Item.SellingPrice.ToString ("#,##0");
		
		// Only the plain onClick listeners are cleared here, which removes the sound added in
		// OnCreateEquipmentInfo. The RepeatButton handlers that change the count stay.
		Button stepperPlusButton = trnfItemInfo.Find ("SellDiv/TextCount/Stepper/ButtonPlus").GetComponent<Button> ();
		stepperPlusButton.onClick.RemoveAllListeners ();
		
		Button stepperMinusButton = trnfItemInfo.Find ("SellDiv/TextCount/Stepper/ButtonMinus").GetComponent<Button> ();
		stepperMinusButton.onClick.RemoveAllListeners ();

		// The stepper label starts at m_nItemCount, which is 1 here; StepperPlus and StepperMinus
		// parse it back.
		trnfItemInfo.Find ("SellDiv/TextCount/Stepper/Text").GetComponent<Text> ().alignment = TextAnchor.MiddleCenter;
		trnfItemInfo.Find ("SellDiv/TextCount/Stepper/Text").GetComponent<Text> ().text = m_nItemCount.ToString ();
	}
	

	/// <summary>
	/// Withdraws the selected slot from this side's column by its SlotNo, then closes the details.
	/// </summary>
	private void OnPutItemInventory()
	{
		_gameUI.SendTradeDeleteInventory( SelectedInventorySlot.SlotNo );
		CloseEquipmentInfo ();
	}

	/// <summary>
	/// Registers m_nItemCount units of the selected slot, then closes the details.
	/// </summary>
	private void OnPutItemDealInven()
	{
		_gameUI.SendTradeRegisterInventory( m_nItemCount, SelectedInventorySlot.SlotNo);
		CloseEquipmentInfo ();
	}

	/// <summary>
	/// Handler for the character popup's ExtendSlots event.
	/// </summary>
	private void OnExtendInvenSlots( int nSlotNo)
	{
		ExtendInvenSlots (3, nSlotNo);
		m_popCharcPopupCtrl.CloseExtendSlot();
	}

	/// <summary>
	/// Refreshes the grid after the slot count grew. Below 100 slots the new first locked slot gets
	/// the add icon. Slots are then cleared downward from the last usable one until the old add
	/// slot is reached, and the totals are redrawn.
	/// </summary>
	public void UpdateExtendInvenSlot()
	{
		int nGridId = (Config.instance.SelectedPlayCharacter.InventorySlotCount-1) / 20;

		// At 100 slots there is no slot past the last one, so no add icon is placed.
		if (Config.instance.SelectedPlayCharacter.InventorySlotCount < 100) 
		{
			Transform trnfGrid = m_trnfInven.Find ("ImageRight/ImageInventory/List/Grid" + Config.instance.SelectedPlayCharacter.InventorySlotCount/20);
			Transform trnfSlot = trnfGrid.Find ("InvenItem" + Config.instance.SelectedPlayCharacter.InventorySlotCount.ToString("000"));
			
			Image img = trnfSlot.Find ("ImageEquipment").GetComponent<Image> ();
			img.sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "btn_add");
			img.SetNativeSize ();
		}
		
		int nSlotCount = Config.instance.SelectedPlayCharacter.InventorySlotCount - 1;
		
		// For example, growing from 40 to 41 slots: slot 41 gets btn_add, then i = 40 hides its
		// icon and removes its notice mark. The loop stops there because slot 40's sprite is still
		// btn_add.
		for (int i = nSlotCount; i >= 0; i--) 
		{
			Transform trnfGrid = m_trnfInven.Find ("ImageRight/ImageInventory/List/Grid" + i/20);
			Transform trnfSlot = trnfGrid.Find ("InvenItem" + i.ToString("000"));		
			Transform trnfContent = trnfSlot.Find ("ImageEquipment");			
			trnfContent.gameObject.SetActive(false);
			
			if (trnfContent.childCount > 0)
			{
				Destroy(trnfContent.GetChild(0).gameObject);
			}			
			
			// The sprite name is checked after the slot is hidden, so the loop ends on the old add
			// slot and leaves it empty.
			if(trnfSlot.Find ("ImageEquipment").GetComponent<Image> ().sprite.name == "btn_add")
				break;
		}

		InitUserProperty ();
	}

	/// <summary>
	/// Raises ArrangeInventory with 4.
	/// </summary>
	public void OnArrangeInventory()
	{
		ArrangeInventory(4);
	}
	
	/// <summary>
	/// Redraws every usable slot; only slots on pages already built change.
	/// </summary>
	public void UpdateInventorySlotAll()
	{
		for( int i=0; i<m_character.InventorySlotCount; ++i )
		{
			UpdateInventorySlot(i);
		}
	}
	
	/// <summary>
	/// Redraws one inventory slot from InventoryList after ResetSlot; isRegistered dims an item
	/// slot. If the page for nSlotNo / 20 is not built, its grid has no children and nothing
	/// changes.
	/// </summary>
	public void UpdateInventorySlot( int nSlotNo, bool isRegistered = false )
	{
		Transform trnfGrid = m_trnfInven.Find ("ImageRight/ImageInventory/List/Grid" + nSlotNo/20);
		
		if( trnfGrid.childCount > 0 )
		{
			Transform trnfSlot = trnfGrid.Find ("InvenItem" + nSlotNo.ToString("000"));
	
			InventorySlot invenSlot = m_character.InventoryList.Find (( InventorySlot a ) => { return a.SlotNo == nSlotNo; } );
			
			if (invenSlot == null) 
			{
				ResetSlot(trnfSlot);
			}
			else 
			{
				ResetSlot(trnfSlot);
				
				if( invenSlot.SlotItemType == 1 )
				{
					DisplayInventoryHeroGear( trnfSlot, invenSlot );
				}
				else
				{
					DisplayInventoryItem ( trnfSlot, invenSlot, isRegistered);
				}
			}
		}
	}

	/// <summary>
	/// Puts invenSlot into this side's deal column. nSlotNo counts from 1, so 1 updates array index
	/// 0 and child item000. A null invenSlot empties the slot.
	/// </summary>
	public void UpdateDealMyInventorySlot(InventorySlot invenSlot, int nSlotNo)
	{
		Transform trnfGrid = m_trnfInven.Find ("ImageLeft/ImageMyInven/ImageItemList");
		
		if( trnfGrid.childCount > 0 )
		{
			Transform trnfSlot = trnfGrid.Find ("item" + (nSlotNo-1).ToString("000"));

			m_arrMyInvenSlot[nSlotNo-1] = invenSlot;

			if (invenSlot == null) 
			{
				ResetSlot(trnfSlot);
			}
			else 
			{
				ResetSlot(trnfSlot);
				
				if( invenSlot.SlotItemType == 1 )
				{
					DisplayInventoryHeroGear( trnfSlot, invenSlot );
				}
				else
				{
					DisplayInventoryItem ( trnfSlot, invenSlot, false);
				}
			}
		}
	}

	/// <summary>
	/// Works like UpdateDealMyInventorySlot for the other side's column; OnDeal counts these
	/// entries.
	/// </summary>
	public void UpdateDealTargetInventorySlot(InventorySlot invenSlot, int nSlotNo)
	{
		Transform trnfGrid = m_trnfInven.Find ("ImageLeft/ImageTargetInven/ImageItemList");
		
		if( trnfGrid.childCount > 0 )
		{
			Transform trnfSlot = trnfGrid.Find ("item" + (nSlotNo-1).ToString("000"));
			
			m_arrTargetInvenSlot[nSlotNo-1] = invenSlot;

			if (invenSlot == null) 
			{
				ResetSlot(trnfSlot);
			}
			else 
			{
				ResetSlot(trnfSlot);
				
				if( invenSlot.SlotItemType == 1 )
				{
					DisplayInventoryHeroGear( trnfSlot, invenSlot );
				}
				else
				{
					DisplayInventoryItem ( trnfSlot, invenSlot, false);
				}
			}
		}
	}

	/// <summary>
	/// Clears every overlay, count and badge of a slot and sets frame grd_01. Unlike the
	/// null-checked draw in DisplayHeroGearImage, this needs the slot to have a Value child.
	/// </summary>
	private void ResetSlot( Transform trnfSlot )
	{
		trnfSlot.Find ("ImageOption").gameObject.SetActive (false);
		trnfSlot.Find ("ImageEquipment").gameObject.SetActive (false);
		trnfSlot.Find ("ImageBelong").gameObject.SetActive (false);
		trnfSlot.Find ("UpDown").gameObject.SetActive (false);
		trnfSlot.Find ("Value").gameObject.SetActive (false);
		trnfSlot.Find ("ImageItemLock").gameObject.SetActive (false);
		trnfSlot.Find ("TextCount").gameObject.SetActive (false);
		trnfSlot.Find ("ImageFrame").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + "01") as Sprite;
		trnfSlot.Find ("ImageItemDis").gameObject.SetActive (false);
	}


	
	/// <summary>
	/// Raises the stepper quantity by one, up to the selected slot's Count, and stores it in
	/// m_nItemCount. With 3 owned, 2 becomes 3 and 3 stays 3.
	/// </summary>
	public void StepperPlus() 
	{
		Text txtCount = m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextCount/Stepper/Text").GetComponent<Text> ();
		
		HeroItem heroItem = SelectedInventorySlot.SlotItem as HeroItem;
		int nOwnCnt = SelectedInventorySlot.Count;
		int nCnt = int.Parse (txtCount.text);
		
		if (nCnt < nOwnCnt) 
		{
			nCnt = nCnt + 1;
			txtCount.text = nCnt.ToString ();
		}

		m_nItemCount = nCnt;
	}
	
	/// <summary>
	/// Lowers the quantity by one, but not below 1, and stores it.
	/// </summary>
	public void StepperMinus() 
	{
		Text txtCount = m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextCount/Stepper/Text").GetComponent<Text> ();
		
		HeroItem heroItem = SelectedInventorySlot.SlotItem as HeroItem;
		int nOwnCnt = SelectedInventorySlot.Count;
		int nCnt = int.Parse (txtCount.text);
		
		if (nCnt > 1) {
			nCnt = nCnt - 1;
			txtCount.text = nCnt.ToString ();
		}
		
		m_nItemCount = nCnt;
	}

	/// <summary>
	/// Adds one stat row under trnfParant. Non-negative values use sColor1 with A03_TXT_209;
	/// negative ones use sColor2 with A03_TXT_210 and the absolute value, so -12 is passed as 12
	/// and the pattern carries the sign.
	/// </summary>
	private void MakeTextOptRare(Transform trnfParant, int attrid, float nValue, string sColor1 = "FFFFFF", string sColor2 = "FFFFFF")
	{
		Transform trnfOptionRare = Instantiate (m_trnfOptPref, trnfParant.position, Quaternion.identity) as Transform;
		RectTransform rectOption = trnfOptionRare.GetComponent<RectTransform>();
		rectOption.SetParent(trnfParant);
		rectOption.anchoredPosition3D = new Vector3( 0f,  0f,  0f);
		rectOption.offsetMax = new Vector2(0f, 1f);
		rectOption.offsetMin = new Vector2(0f, 1f);
		rectOption.localScale = new Vector3( 1f,  1f,  1f);
		rectOption.localEulerAngles	= new Vector3( 0f,  0f,  0f);

		if (nValue >= 0) 
		{
			trnfOptionRare.GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_211"], sColor1, Config.instance.GetAttrName(attrid));
			trnfOptionRare.Find("Text").GetComponent<Text>().text = string.Format (Config.instance.Dic ["A03_TXT_209"], sColor1, Config.instance.FormatAttributeValue(attrid,nValue));
		} 
		else 
		{
			trnfOptionRare.GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_211"], sColor2, Config.instance.GetAttrName(attrid));
			trnfOptionRare.Find("Text").GetComponent<Text>().text = string.Format (Config.instance.Dic ["A03_TXT_210"], sColor2, Config.instance.FormatAttributeValue(attrid,Mathf.Abs(nValue)));
		}
	}

	/// <summary>
	/// Forwards to the PlaySound event; with no subscriber this throws.
	/// </summary>
	public void OnPlaySound( string sSnd )
	{
	    PlaySound(sSnd);
	}
	
	/// <summary>
	/// Counts down once per second until DisplayDealWindow stops it or the object is disabled. The
	/// label on the request popup is updated if that popup exists; otherwise the received-request
	/// popup's label is.
	/// </summary>
	private IEnumerator StartTimer()
	{
		// One WaitForSeconds instance is reused for every tick.
		WaitForSeconds delay = new WaitForSeconds (1);

		while (true) 
		{
			yield return delay;
			--m_nTime;
		
			if( m_trnfRequest != null )
				m_trnfRequest.Find ("ImageInnerBackground/ImageTimer/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic["A22_TXT_011"], m_nTime);
			else if( m_trnfRequested != null )
				m_trnfRequested.Find ("ImageInnerBackground/ImageTimer/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic["A22_TXT_011"], m_nTime);
		}
	}
}
