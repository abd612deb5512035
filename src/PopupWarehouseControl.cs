/*
 * Drives a warehouse popup that shows the selected character's inventory, 20 slots per page,
 * beside its warehouse, 24 slots per page. It moves items and gold between the two through GameUI
 * requests and offers timed or paid slot extension. Awake builds the first pages with coroutines,
 * and later pages are built when the scroll snaps turn, with per-page flags so no grid is built
 * twice. A slot click reads the slot number from the button's name, then moves the item at once
 * (auto insert), opens a lazily created detail popup, or opens an extension popup for a locked
 * slot. A move request sets a busy flag that blocks clicks until UpdateInventorySlot or
 * UpdateErrorSlot clears it, and the Update*Slot methods redraw single slots from the character's
 * lists. Update checks once a second whether the next extendable slot's wait has run out, and
 * refreshes the extension cost every frame while that popup is open.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.EventSystems;

/// <summary>
/// MonoBehaviour on the popup root. Nearly every lookup below is a fixed Find path under this
/// transform or under one of the popups it creates, so renaming a child in a prefab silently breaks
/// the matching lookup with a null reference at the point of use.
/// </summary>
public class PopupWarehouseControl : MonoBehaviour
{
	/// <summary>
	/// Looked up by object name in Awake. Every deposit, withdraw, arrange and toast request made
	/// by this class goes through this GameUI instance.
	/// </summary>
	private	GameUI		_gameUI;

	/// <summary>
	/// Main panel that holds both slot grids, the page toggles, the currency counters and the
	/// arrange and auto-insert buttons; most Find paths in this class start from here.
	/// </summary>
	private	Transform	m_trnfBg;
	/// <summary>
	/// These popup roots are looked up as children in Awake and may be null there. Each is
	/// instantiated from the "gui_warehouse" bundle the first time its Display or Open method finds
	/// it null, and is then kept and only shown or hidden.
	/// </summary>
	private	Transform	m_trnfGdmBg;
	private	Transform	m_trnfGdInput;
	private	Transform	m_trnfEqmtInfo;
	private	Transform	m_trnfExtSlot;
	private	Transform	m_trnfToast;

	/// <summary>
	/// Row prefab that MakeTextOptRare clones for every comparison line and rare-option line in the
	/// gear detail popup.
	/// </summary>
	private	Transform	m_trnfOptPref;
	
	/// <summary>
	/// Character popup created on demand in ClickInventorySlot when a locked inventory slot is
	/// clicked; inventory slot extension is delegated to it, and its ExtendSlots event is routed
	/// back to OnExtendInvenSlots.
	/// </summary>
	private	PopupCharacterPopupControl	m_popCharcPopupCtrl;

	/// <summary>
	/// Slot prefab shared by both grids; the only difference between inventory and warehouse slots
	/// is the name prefix and the click handler wired on each clone.
	/// </summary>
	private	Transform	m_trnfInvenPref;
		
	/// <summary>
	/// Paging components for the two grids; their onPageChange events drive on-demand page building
	/// in OnInventoryPageChange and OnWarehousePageChange.
	/// </summary>
	private	ScrollSnap	m_InventoryScrollSnap;
	private	ScrollSnap	m_WarehouseScrollSnap;

	/// <summary>
	/// One flag per inventory page, five pages of 20, which matches the 100-slot bound in
	/// UpdateExtendWarehouseInvenSlot. A flag is set before its page is built, so the coroutine and
	/// SetInventoryPage never build the same grid twice.
	/// </summary>
	private	bool[]	m_arrInventoryPage	= new bool[5];
	/// <summary>
	/// One flag per warehouse page, five pages of 24, which matches the 120-slot bound in
	/// UpdateExtendWarehouseSlot.
	/// </summary>
	private	bool[]	m_arrWarehousePage	= new bool[5];

	/// <summary>
	/// Last clicked slot that held something. The put methods, the steppers and DisplayHeroItem
	/// read it; clicking an empty slot leaves the previous value in place.
	/// </summary>
	private	InventorySlot SelectedInventorySlot;

	/// <summary>
	/// Page indices currently shown by the two scroll snaps; both start at 0, which Awake uses to
	/// switch on the first toggle of each page bar.
	/// </summary>
	private	int			m_nInvntoryPage;
	private	int			m_nWarehousePage;
	
	/// <summary>
	/// When true, clicking a filled slot sends it to the other side at once instead of opening the
	/// detail popup. Awake loads it from PlayerPrefs and OnDestroy writes it back.
	/// </summary>
	private	bool		m_bAutoInsert;

	/// <summary>
	/// True from the start of inventory page 1 until page 2 finishes, so the inventory cannot be
	/// arranged while its later pages are still being built.
	/// </summary>
	private	bool		m_isInvenCreating;
	/// <summary>
	/// Set true when a warehouse page coroutine starts and false when that coroutine ends;
	/// OnArrangeWarehouse refuses to run while it is set.
	/// </summary>
	private	bool		m_isWarehouseCreating;

	/// <summary>
	/// Busy flag set after a deposit or withdraw request is sent. While it is set,
	/// ClickInventorySlot ignores every click; UpdateInventorySlot and UpdateErrorSlot clear it.
	/// </summary>
	private bool m_bIsMoveItem;
	
	/// <summary>
	/// Digits typed on the gold keypad, kept as a string of at most nine characters and never left
	/// empty; OnStoreGold and OnPullGold parse it.
	/// </summary>
	private	string		m_sInputGoldValues;
	
	/// <summary>
	/// Quantity sent with an item move. A click sets it to the whole stack, DisplayHeroItem resets
	/// it to 1 when the detail popup opens, and the steppers move it between 1 and the stack size.
	/// </summary>
	private	int			m_nItemCount;

	/// <summary>
	/// Taken from Config.instance.SelectedPlayCharacter in Awake. Other methods read that Config
	/// property directly, so both refer to the same object only while the selection is unchanged.
	/// </summary>
	public	Character	m_character;
	
	public	delegate	void	ArrangeInventoryDelegate(int nDv);
	/// <summary>
	/// Raised by OnArrangeInventory with the value 2 so the owner can rearrange the inventory; the
	/// warehouse is arranged through GameUI instead.
	/// </summary>
	public event ArrangeInventoryDelegate ArrangeInventory;

	public	delegate	void	ExtendSlotsDelegate(int nCnt);
	/// <summary>
	/// Raised by OnExtendWarehouseSlots with the clicked warehouse slot number.
	/// </summary>
	public event ExtendSlotsDelegate ExtendSlots;

	public	delegate	void	ExtendInvenSlotsDelegate(int nDv, int nCnt);
	/// <summary>
	/// Raised by OnExtendInvenSlots with 1 as the first argument and the clicked inventory slot
	/// number as the second.
	/// </summary>
	public event ExtendInvenSlotsDelegate ExtendInvenSlots;

	public	delegate	void	PlaySoundDelegate(string sSnd);
	/// <summary>
	/// Every sound in this class goes through OnPlaySound into this event; "BTN" is used for button
	/// presses and "PUT" for item moves.
	/// </summary>
	public event PlaySoundDelegate PlaySound;

	/// <summary>
	/// Time.time of the last extension-slot check; Update compares against it to run the checks
	/// about once a second.
	/// </summary>
	private	float		m_fTime;

	/// <summary>
	/// Number of warehouse slots the open extension popup would add, shown in its TextExtSlot
	/// field.
	/// </summary>
	private	int			m_nExtCnt;
	/// <summary>
	/// Warehouse slot number that opened the extension popup; DisplayExtendsReq prices up to this
	/// slot and ButtonExtend passes it on.
	/// </summary>
	private	int			m_nSlotNo;
	
	/// <summary>
	/// True while the warehouse extension popup is open, so Update recomputes its countdown and
	/// cost every frame.
	/// </summary>
	private	bool		bTimer = false;

	/// <summary>
	/// Order matters here: m_trnfBg must be found before AutoInsertOn or AutoInsertOff touch its
	/// buttons, and the page coroutines must be started before the toggles are set and the counters
	/// written.
	/// </summary>
	private void Awake()
	{
		// The popup cannot work without a GameUI object in the scene; a missing one fails here on
		// GetComponent.
		_gameUI					= GameObject.Find("GameUI").GetComponent<GameUI>();

		m_trnfBg				= this.transform.Find("PopupBackground");
		m_trnfGdmBg				= this.transform.Find("PopupGoldManagement");
		m_trnfGdInput			= this.transform.Find("PopupGoldInput");
		m_trnfEqmtInfo			= this.transform.Find("PopupEquipmentInfo");
		m_trnfExtSlot			= this.transform.Find("PopupExtendSlot");
		m_trnfToast				= this.transform.Find("DisplayToast");
		// Both prefabs come from the "gui_equipments" bundle; only their transforms are kept
		// because Instantiate is later called on a Transform and cast back.
		m_trnfOptPref			= Config.instance.LoadBundleAsset<GameObject>("gui_equipments", "TextOpt").transform;
		m_trnfInvenPref			= Config.instance.LoadBundleAsset<GameObject>("gui_equipments", "InvenItem").transform;

		m_character					= Config.instance.SelectedPlayCharacter;

		// First run defaults to auto insert on, so a new player moves items with one click until
		// the setting is turned off.
		if (!PlayerPrefs.HasKey("UserWarehouseAuto"))	PlayerPrefs.SetInt("UserWarehouseAuto", 1);

		if (PlayerPrefs.GetInt("UserWarehouseAuto") == 1)
		{
			AutoInsertOn();
		}
		else
		{
			AutoInsertOff();
		}
	
		// StartCoroutine runs synchronously up to the first yield, so the first five inventory
		// slots of page 0 exist before Awake continues; the coroutine then chains pages 1 and 2
		// itself.
		StartCoroutine(StartSetInventoryPage(0));
		
		// Same for the warehouse, whose first yield comes after six slots; page 1 is chained once
		// page 0 finishes.
		StartCoroutine(StartSetWarehousePage(0));
		
		m_InventoryScrollSnap		= m_trnfBg.Find("ImageInventory").GetComponent<ScrollSnap>();
		
		// Page changes from swiping build the next pages on demand. OnDestroy removes only this
		// inventory handler.
		m_InventoryScrollSnap.onPageChange += OnInventoryPageChange;

		// Switches on the toggle for page 0 so the page indicator matches the starting scroll
		// position.
		m_trnfBg.Find("Inventory/Pages/Toggle"		+ m_nInvntoryPage).GetComponent<Toggle>().isOn	= true;
		
		m_WarehouseScrollSnap	= m_trnfBg.Find("ImageWarehouse").GetComponent<ScrollSnap>();

		m_WarehouseScrollSnap.onPageChange += OnWarehousePageChange;

		m_trnfBg.Find("Warehouse/Pages/Toggle"		+ m_nWarehousePage).GetComponent<Toggle>().isOn	= true;
		
		// Only fills the gold and dia counters; the slot contents are drawn by the page builders.
		DisplayInventoryItemList();

		DisplayWarehouseItemList();
		
		InitString();
	}

	/// <summary>
	/// Runs every frame: the extension popup cost, if open, and a once-per-second check that marks
	/// ready extension slots.
	/// </summary>
	private void Update()
	{
		if (bTimer) DisplayExtendsReq();

		// Throttle: with m_fTime at 10.0 the checks next run on the first frame after Time.time
		// passes 11.0, then m_fTime moves to that frame's time.
		if (m_fTime + 1.0f < Time.time)
		{
			CheckFreeWarehouseExtendSlot();
			CheckFreeInventoryExtendSlot();
			
			m_fTime = Time.time;
		}
	}

	/// <summary>
	/// Decides whether the next inventory slot can be extended without paying dia. It computes the
	/// time left for the next slot and, when nothing is left to pay, puts a NoticeMark image on
	/// that slot; otherwise it removes the mark.
	/// </summary>
	private void CheckFreeInventoryExtendSlot()
	{
		// Nothing to extend once the count equals the configured maximum.
		if (Config.instance.SelectedPlayCharacter.InventorySlotCount == Config.instance.GameConfig.InventorySlotMaxCount) return;

		// Seconds accumulated toward the next extension: the stored duration plus the real time
		// elapsed since the stored realtime snapshot. A stored 1000 with 250 s elapsed gives 1250.
		int 	nLoginDurationTime	= (int)(Config.instance.SelectedPlayCharacter.InventoryExtendLoginDuration + (Time.realtimeSinceStartup - Config.instance.SelectedPlayCharacter.RealtimeSinceStartup));
		
		int		nExtReqTime			= 0;
		int		nExtReqDia			= 0;
			
		int		nRstTime			= 0;

		int		nRstHour			= 0;
		int		nRstMin				= 0;
		int		nRstSec				= 0;
		
		int		nDia				= 0;

		// Recipe row for the current slot count. Its RequiredTime and UnOwnDia are treated as
		// running totals, so the cost of one step is the difference from the previous row.
		InventorySlotExtendRecipe	invenSlotExtRecipeDone	= Config.instance.InventorySlotExtendRecipeList.Find(a => (a.SlotNo == Config.instance.SelectedPlayCharacter.InventorySlotCount));

		// At a count of 50 the row's own values are used with no previous row subtracted.
		if (Config.instance.SelectedPlayCharacter.InventorySlotCount == 50)
		{
			nExtReqTime = invenSlotExtRecipeDone.RequiredTime;
			nExtReqDia	= invenSlotExtRecipeDone.UnOwnDia;
		}
		else
		{
			// Any other count subtracts the row for count - 1; e.g. RequiredTime 7200 minus 3600
			// leaves a 3600 s step.
			InventorySlotExtendRecipe		invenSlotExtRecipePrev	= Config.instance.InventorySlotExtendRecipeList.Find(a => (a.SlotNo == Config.instance.SelectedPlayCharacter.InventorySlotCount - 1));
		
			nExtReqTime 	= invenSlotExtRecipeDone.RequiredTime - invenSlotExtRecipePrev.RequiredTime;
			nExtReqDia		= invenSlotExtRecipeDone.UnOwnDia - invenSlotExtRecipePrev.UnOwnDia;
		}

		// Seconds of waiting that one 5-dia chunk buys. With a 3600 s step costing 10 dia: 3600 /
		// 10 = 360, times 5 = 1800.
		int		nOneDayDia	= (nExtReqTime / nExtReqDia) * 5; 
		
		// Positive while waiting is still required; zero or negative once the accumulated time
		// covers the step.
		nRstTime			= nExtReqTime - nLoginDurationTime;

		nRstHour			= 0;
		nRstMin				= 0;
		nRstSec				= 0;

		if (nRstTime > 0)
		{
			nRstHour	= nRstTime / 3600;
			nRstMin		= nRstTime % 3600;
			nRstSec		= nRstMin / 60;
			nRstMin		= nRstMin % 60;

			// Dia still owed, rounded up to whole 5-dia chunks. With 2500 s left and 1800 s per
			// chunk: ceil(2500 / 1800) = 2, times 5 = 10.
			nDia		= (int)(Mathf.Ceil(((nRstTime * 1.0f) / (nOneDayDia))) * 5);
		}
		else
		{
			nDia		= 0;
		}
		
		// The next slot's number equals the current count, so count / 20 picks its page; a count
		// of 45 looks in Grid2 for "InvenItem045". A page that is not built yet gives null and
		// nothing is marked.
		Transform				trnfGrid				= m_trnfBg.Find("ImageInventory/List/Grid" + Config.instance.SelectedPlayCharacter.InventorySlotCount/20);
		if (trnfGrid != null)
		{
			Transform				trnfSlot				= trnfGrid.Find("InvenItem" + Config.instance.SelectedPlayCharacter.InventorySlotCount.ToString("000"));
			if (trnfSlot != null)
			{
				Transform				trnfItem				= trnfSlot.Find("ImageEquipment");
				
				// No dia owed: add one NoticeMark under the slot image unless a child is already
				// there, so repeated checks do not stack marks.
				if (nDia == 0)
				{
					if (trnfItem.childCount == 0)
					{
						Transform				trnfClone				= Config.instance.LoadBundleAsset<GameObject>("gui_popupcharacter", "NoticeMark").transform;

						Transform				trnfNoticeSlot		= (Transform)Instantiate(trnfClone, trnfItem.position, Quaternion.identity);
						RectTransform			rectTrnfNoticeSlot	= trnfNoticeSlot.GetComponent<RectTransform>();
	
						rectTrnfNoticeSlot.SetParent(trnfItem);
						// Reset position, scale and rotation after parenting so the mark sits
						// centred on the slot image regardless of the prefab's saved transform.
						rectTrnfNoticeSlot.anchoredPosition3D		= new Vector3(0,0,0);
						rectTrnfNoticeSlot.localScale				= new Vector3(1.0f, 1.0f, 1.0f);
						rectTrnfNoticeSlot.localEulerAngles			= new Vector3(0,0,0);
					}
				}
				else
				{
					// Still waiting: drop a mark left from an earlier check.
					if (trnfItem.childCount > 0)	Destroy(trnfItem.GetChild(0).gameObject);
				}
			}
			
		}
		
	}

	/// <summary>
	/// Warehouse counterpart of CheckFreeInventoryExtendSlot with 24 slots per page and 60 as the
	/// count that uses a recipe row without subtracting a previous one. It reads the duration and
	/// realtime snapshot kept for the warehouse.
	/// </summary>
	private void CheckFreeWarehouseExtendSlot()
	{
		if (Config.instance.SelectedPlayCharacter.WarehouseSlotCount == Config.instance.GameConfig.WarehouseSlotMaxCount) return; 
		
		// Warehouse-specific accumulated time, computed the same way as for the inventory.
		int 	nLoginDurationTime	= (int)(m_character.WarehouseExtendLoginDuration + (Time.realtimeSinceStartup - m_character.WarehouseRealtimeSinceStartup));
		
		int		nExtReqTime			= 0;
		int		nExtReqDia			= 0;
			
		int		nRstTime			= 0;

		int		nRstHour			= 0;
		int		nRstMin				= 0;
		int		nRstSec				= 0;
		
		int		nDia				= 0;

		WarehouseSlotExtendRecipe	warehouseSlotExtRecipeDone	= Config.instance.WarehouseSlotExtendRecipeList.Find(a => (a.SlotNo == m_character.WarehouseSlotCount));

		// At 60 the row's totals are used as the step cost.
		if (m_character.WarehouseSlotCount == 60)
		{
			nExtReqTime = warehouseSlotExtRecipeDone.RequiredTime;
			nExtReqDia	= warehouseSlotExtRecipeDone.UnOwnDia;
		}
		else
		{
			WarehouseSlotExtendRecipe		warehouseSlotExtRecipePrev	= Config.instance.WarehouseSlotExtendRecipeList.Find(a => (a.SlotNo == Config.instance.SelectedPlayCharacter.WarehouseSlotCount - 1));
		
			nExtReqTime 	= warehouseSlotExtRecipeDone.RequiredTime - warehouseSlotExtRecipePrev.RequiredTime;
			nExtReqDia		= warehouseSlotExtRecipeDone.UnOwnDia - warehouseSlotExtRecipePrev.UnOwnDia;
		}
		
		// Same chunk arithmetic as the inventory check: step seconds divided by step dia, times 5.
		int		nOneDayDia	= (nExtReqTime / nExtReqDia) * 5; 
		
		nRstTime			= nExtReqTime - nLoginDurationTime;

		nRstHour			= 0;
		nRstMin				= 0;
		nRstSec				= 0;

		if (nRstTime > 0)
		{
			nRstHour	= nRstTime / 3600;
			nRstMin		= nRstTime % 3600;
			nRstSec		= nRstMin / 60;
			nRstMin		= nRstMin % 60;

			nDia		= (int)(Mathf.Ceil(((nRstTime * 1.0f) / (nOneDayDia))) * 5);
		}
		else
		{
			nDia		= 0;
		}
		

		// A count of 60 looks in Grid2 (60 / 24 = 2) for "WarehouseItem060".
		Transform				trnfGrid				= m_trnfBg.Find("ImageWarehouse/List/Grid" + Config.instance.SelectedPlayCharacter.WarehouseSlotCount/24);
		if (trnfGrid != null)
		{
			Transform				trnfSlot				= trnfGrid.Find("WarehouseItem" + Config.instance.SelectedPlayCharacter.WarehouseSlotCount.ToString("000"));
			if (trnfSlot != null)
			{
				Transform				trnfItem				= trnfSlot.Find("ImageEquipment");
				
				if (nDia == 0)
				{
					if (trnfItem.childCount == 0)
					{
						Transform				trnfClone				= Config.instance.LoadBundleAsset<GameObject>("gui_popupcharacter", "NoticeMark").transform;

						Transform				trnfNoticeSlot		= (Transform)Instantiate(trnfClone, trnfItem.position, Quaternion.identity);
						RectTransform			rectTrnfNoticeSlot	= trnfNoticeSlot.GetComponent<RectTransform>();
	
						rectTrnfNoticeSlot.SetParent(trnfItem);
						rectTrnfNoticeSlot.anchoredPosition3D		= new Vector3(0,0,0);
						rectTrnfNoticeSlot.localScale				= new Vector3(1.0f, 1.0f, 1.0f);
						rectTrnfNoticeSlot.localEulerAngles			= new Vector3(0,0,0);
					}
				}
				else
				{
					if (trnfItem.childCount > 0)	Destroy(trnfItem.GetChild(0).gameObject);
				}
			}
			
		}
		
	}

	/// <summary>
	/// Fills the main panel's fixed labels from the localization dictionary; each key must exist in
	/// Config.instance.Dic or the indexer fails.
	/// </summary>
	private void InitString()
	{
		m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text										= Config.instance.Dic["A06_NAME_001"];
		m_trnfBg.Find("Warehouse/ButtonGoldManagement/Text").GetComponent<Text>().text					= Config.instance.Dic["A06_BTN_001"];
		m_trnfBg.Find("Warehouse/ButtonAutoInsert/InsertOn/Text").GetComponent<Text>().text				= Config.instance.Dic["A06_BTN_002"];
		m_trnfBg.Find("Warehouse/ButtonAutoInsert/InsertOff/Text").GetComponent<Text>().text			= Config.instance.Dic["A06_BTN_005"];
		m_trnfBg.Find("Warehouse/ButtonArrange/Text").GetComponent<Text>().text							= Config.instance.Dic["A06_BTN_003"];
		m_trnfBg.Find("Inventory/ButtonArrange/Text").GetComponent<Text>().text							= Config.instance.Dic["A06_BTN_004"];
		
		// Start the gold entry at "0" so parsing never sees an empty string.
		m_sInputGoldValues = "0";
	}

	/// <summary>
	/// Tears down the character popup this class created and stores the auto-insert choice for the
	/// next opening.
	/// </summary>
	void OnDestroy()
	{
		m_InventoryScrollSnap.onPageChange -= OnInventoryPageChange;

		// The character popup is parented to this object but is destroyed explicitly, and its
		// handler is unsubscribed; the reference is then cleared.
		if (m_popCharcPopupCtrl != null)
		{
			Destroy(m_popCharcPopupCtrl.gameObject);
			m_popCharcPopupCtrl.ExtendSlots -= OnExtendInvenSlots;
		}
		m_popCharcPopupCtrl 		= null;
		
		// Saves the choice as 1 or 0 under the same key Awake reads.
		if (m_bAutoInsert)
		{
			PlayerPrefs.SetInt("UserWarehouseAuto", 1);
		}
		else
		{
			PlayerPrefs.SetInt("UserWarehouseAuto", 0);
		}
	}
	
	/// <summary>
	/// Instantiates the character popup under this object, stretched to fill it, and hooks its
	/// extension and sound events back into this class.
	/// </summary>
	private void OnCreatePopupCharacterPopup()
	{
		GameObject pPrefab 			= Instantiate(Config.instance.LoadBundleAsset<GameObject>("popupcharacter", "PanelPopupCharacterPopup"));
		RectTransform rectTrans		= pPrefab.transform.GetComponent<RectTransform>();

		rectTrans.name				= "PanelPopupCharacterPopup";
		rectTrans.SetParent(this.transform);
		rectTrans.anchoredPosition3D	= new Vector3(0.0f, 0.0f, 0.0f);
		// Zero offsets on both corners make the popup fill its parent's rect exactly.
		rectTrans.offsetMax				= new Vector2(0, 0);
		rectTrans.offsetMin				= new Vector2(0, 0);	
		rectTrans.localScale			= new Vector3(1, 1, 1);
		rectTrans.localEulerAngles		= new Vector3(0, 0, 0);
		
		
		m_popCharcPopupCtrl 	= rectTrans.GetComponent<PopupCharacterPopupControl>();
		// Its slot extension requests return through OnExtendInvenSlots, which raises
		// ExtendInvenSlots.
		m_popCharcPopupCtrl.ExtendSlots += OnExtendInvenSlots;
		m_popCharcPopupCtrl.PlaySound	+= OnPlaySound;
	}
	
	/// <summary>
	/// Builds the gold management popup on first use; DisplayGoldManagement only calls this while
	/// m_trnfGdmBg is null.
	/// </summary>
	private void OnCreatePopupGoldManagementPopup()
	{
		m_trnfGdmBg					= Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_warehouse", "PopupGoldManagement")).transform;
		RectTransform	rectTrans	= m_trnfGdmBg.transform.GetComponent<RectTransform>();
		
		rectTrans.name				= "PopupGoldManagement";
		rectTrans.SetParent(this.transform);
		rectTrans.anchoredPosition3D= new Vector3(0.0f, 0.0f, 0.0f);
		rectTrans.offsetMax			= new Vector2(0, 0);
		rectTrans.offsetMin			= new Vector2(0, 0);
		rectTrans.localScale		= new Vector3(1, 1, 1);
		rectTrans.localEulerAngles	= new Vector3(0, 0, 0);
		
		// Listeners are cleared before adding so each button has exactly one store or withdraw
		// handler plus one sound.
		m_trnfGdmBg.Find("PopupBackground/ButtonStorage").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfGdmBg.Find("PopupBackground/ButtonStorage").GetComponent<Button>().onClick.AddListener(delegate(){OnStoreGold();});
		m_trnfGdmBg.Find("PopupBackground/ButtonStorage").GetComponent<Button>().onClick.AddListener(delegate(){OnPlaySound("BTN");});

		m_trnfGdmBg.Find("PopupBackground/ButtonGetBack").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfGdmBg.Find("PopupBackground/ButtonGetBack").GetComponent<Button>().onClick.AddListener(delegate(){OnPullGold();});
		m_trnfGdmBg.Find("PopupBackground/ButtonGetBack").GetComponent<Button>().onClick.AddListener(delegate(){OnPlaySound("BTN");});

		// Labels for the title, the two balance toggles, the quantity row and the two action
		// buttons.
		m_trnfGdmBg.Find("PopupBackground/ImageTitle/Text").GetComponent<Text>().text						= Config.instance.Dic["A06_NAME_002"];
		m_trnfGdmBg.Find("PopupBackground/ImageGoldManagement/Toggles/ToggleGold/ImageGold/Text").GetComponent<Text>().text			= Config.instance.Dic["A06_TXT_001"];
		m_trnfGdmBg.Find("PopupBackground/ImageGoldManagement/Toggles/ToggleBelongGold/ImageGold/Text").GetComponent<Text>().text	= Config.instance.Dic["A06_TXT_002"];
		m_trnfGdmBg.Find("PopupBackground/GoldQuantity").GetComponent<Text>().text															= Config.instance.Dic["A06_TXT_003"];
		m_trnfGdmBg.Find("PopupBackground/ButtonStorage/Text").GetComponent<Text>().text													= Config.instance.Dic["A06_BTN_006"];
		m_trnfGdmBg.Find("PopupBackground/ButtonGetBack/Text").GetComponent<Text>().text													= Config.instance.Dic["A06_BTN_007"];
	}

	/// <summary>
	/// Builds the item and gear detail popup once and wires the close, in, out and stepper controls
	/// on all of its panels. ClickInventorySlot calls it the first time a detail view is needed.
	/// </summary>
	private void OnCreateEquipmentPopup()
	{
		m_trnfEqmtInfo				= Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_warehouse", "PopupEquipmentInfo")).transform;
		RectTransform	rectTrans	= m_trnfEqmtInfo.transform.GetComponent<RectTransform>();
		
		rectTrans.name				= "PopupEquipmentInfo";
		rectTrans.SetParent(this.transform);
		rectTrans.anchoredPosition3D= new Vector3(0.0f, 0.0f, 0.0f);
		rectTrans.offsetMax			= new Vector2(0, 0);
		rectTrans.offsetMin			= new Vector2(0, 0);
		rectTrans.localScale		= new Vector3(1, 1, 1);
		rectTrans.localEulerAngles	= new Vector3(0, 0, 0);
		
		// ImageItemInfo is the panel for stackable items; its In and Out buttons are rewired again
		// on every open in OpenInventoryHeroItemInfo.
		m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/ButtonClose").GetComponent<Button>().onClick.AddListener(delegate(){CloseEquipmentInfo();});

		m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/Buttons/ButtonIn").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/Buttons/ButtonIn").GetComponent<Button>().onClick.AddListener(delegate(){OnPutItemWarehouse();});
		m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/Buttons/ButtonOut").GetComponent<Button>().onClick.AddListener(delegate(){OnPutItemInventory();});

		// The stepper uses RepeatButton.OnRepeatClick, so holding the button keeps changing the
		// quantity; DisplayHeroItem clears only Button.onClick, which is a separate event.
		m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextCount/Stepper/ButtonMinus").GetComponent<RepeatButton>().OnRepeatClick.RemoveAllListeners();
		m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextCount/Stepper/ButtonMinus").GetComponent<RepeatButton>().OnRepeatClick.AddListener(delegate(){StepperMinus();});
		m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextCount/Stepper/ButtonMinus").GetComponent<RepeatButton>().OnRepeatClick.AddListener(delegate(){OnPlaySound("BTN");});
		m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextCount/Stepper/ButtonPlus").GetComponent<RepeatButton>().OnRepeatClick.RemoveAllListeners();
		m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextCount/Stepper/ButtonPlus").GetComponent<RepeatButton>().OnRepeatClick.AddListener(delegate(){StepperPlus();});
		m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextCount/Stepper/ButtonPlus").GetComponent<RepeatButton>().OnRepeatClick.AddListener(delegate(){OnPlaySound("BTN");});
		
		// ImageEquipmentInfo is the identified-gear panel; its buttons move gear the same way as
		// the item panel's.
		m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentInfo/ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentInfo/ButtonClose").GetComponent<Button>().onClick.AddListener(delegate(){CloseEquipmentInfo();});

		m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentInfo/Buttons/ButtonIn").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentInfo/Buttons/ButtonIn").GetComponent<Button>().onClick.AddListener(delegate(){OnPutItemWarehouse();});
		m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentInfo/Buttons/ButtonOut").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentInfo/Buttons/ButtonOut").GetComponent<Button>().onClick.AddListener(delegate(){OnPutItemInventory();});
		

		// ImageUndefinedItem is shown for gear that is not identified.
		m_trnfEqmtInfo.Find("EquipmentInfo/ImageUndefinedItem/ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfEqmtInfo.Find("EquipmentInfo/ImageUndefinedItem/ButtonClose").GetComponent<Button>().onClick.AddListener(delegate(){CloseEquipmentInfo();});
		m_trnfEqmtInfo.Find("EquipmentInfo/ImageUndefinedItem/ButtonClose").GetComponent<Button>().onClick.AddListener(delegate(){OnPlaySound("BTN");});

		m_trnfEqmtInfo.Find("EquipmentInfo/ImageUndefinedItem/Buttons/ButtonIn").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfEqmtInfo.Find("EquipmentInfo/ImageUndefinedItem/Buttons/ButtonIn").GetComponent<Button>().onClick.AddListener(delegate(){OnPutItemWarehouse();});
		m_trnfEqmtInfo.Find("EquipmentInfo/ImageUndefinedItem/Buttons/ButtonIn").GetComponent<Button>().onClick.AddListener(delegate(){OnPlaySound("BTN");});
		m_trnfEqmtInfo.Find("EquipmentInfo/ImageUndefinedItem/Buttons/ButtonOut").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfEqmtInfo.Find("EquipmentInfo/ImageUndefinedItem/Buttons/ButtonOut").GetComponent<Button>().onClick.AddListener(delegate(){OnPutItemInventory();});
		m_trnfEqmtInfo.Find("EquipmentInfo/ImageUndefinedItem/Buttons/ButtonOut").GetComponent<Button>().onClick.AddListener(delegate(){OnPlaySound("BTN");});
		
		m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentInfo/TextDisassemble").GetComponent<Text>().text			= Config.instance.Dic["A03_TXT_053"];
		m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentInfo/TextOptionCnd").GetComponent<Text>().text				= Config.instance.Dic["A03_TXT_279"];
		m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextSellPrice").GetComponent<Text>().text			= Config.instance.Dic["A03_TXT_188"];
		m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextCount").GetComponent<Text>().text				= Config.instance.Dic["A03_TXT_193"];
		m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentInfo/Buttons/ButtonIn/Text").GetComponent<Text>().text		= Config.instance.Dic["A06_BTN_022"];
		m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentInfo/Buttons/ButtonOut/Text").GetComponent<Text>().text		= Config.instance.Dic["A06_BTN_023"];
		m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/Buttons/ButtonIn/Text").GetComponent<Text>().text				= Config.instance.Dic["A06_BTN_022"];
		m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/Buttons/ButtonOut/Text").GetComponent<Text>().text				= Config.instance.Dic["A06_BTN_023"];
		
	}
	
	/// <summary>
	/// Builds the numeric keypad popup and wires every key to InputGold, which tells the keys apart
	/// by object name.
	/// </summary>
	private void OnCreateGoldInputPopup()
	{
		m_trnfGdInput				= Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_warehouse", "PopupGoldInput")).transform;
		RectTransform				rectTrans			= m_trnfGdInput.transform.GetComponent<RectTransform>();
		
		rectTrans.name				= "PopupGoldInput";
		rectTrans.SetParent(this.transform);
		rectTrans.anchoredPosition3D= new Vector3(0.0f, 0.0f, 0.0f);
		rectTrans.offsetMax			= new Vector2(0, 0);
		rectTrans.offsetMin			= new Vector2(0, 0);
		rectTrans.localScale		= new Vector3(1, 1, 1);
		rectTrans.localEulerAngles	= new Vector3(0, 0, 0);
		
		m_trnfGdInput.Find("PopupBackground/ImageTitle/Text").GetComponent<Text>().text												= Config.instance.Dic["A06_NAME_003"];
		m_trnfGdInput.Find("PopupBackground/ImageDialNumberPlate/DialNumberList/Button1/Text").GetComponent<Text>().text	= Config.instance.Dic["A06_BTN_008"];
		m_trnfGdInput.Find("PopupBackground/ImageDialNumberPlate/DialNumberList/Button2/Text").GetComponent<Text>().text	= Config.instance.Dic["A06_BTN_009"];
		m_trnfGdInput.Find("PopupBackground/ImageDialNumberPlate/DialNumberList/Button3/Text").GetComponent<Text>().text	= Config.instance.Dic["A06_BTN_010"];
		m_trnfGdInput.Find("PopupBackground/ImageDialNumberPlate/DialNumberList/Button4/Text").GetComponent<Text>().text	= Config.instance.Dic["A06_BTN_011"];
		m_trnfGdInput.Find("PopupBackground/ImageDialNumberPlate/DialNumberList/Button5/Text").GetComponent<Text>().text	= Config.instance.Dic["A06_BTN_012"];
		m_trnfGdInput.Find("PopupBackground/ImageDialNumberPlate/DialNumberList/Button6/Text").GetComponent<Text>().text	= Config.instance.Dic["A06_BTN_013"];
		m_trnfGdInput.Find("PopupBackground/ImageDialNumberPlate/DialNumberList/Button7/Text").GetComponent<Text>().text	= Config.instance.Dic["A06_BTN_014"];
		m_trnfGdInput.Find("PopupBackground/ImageDialNumberPlate/DialNumberList/Button8/Text").GetComponent<Text>().text	= Config.instance.Dic["A06_BTN_015"];
		m_trnfGdInput.Find("PopupBackground/ImageDialNumberPlate/DialNumberList/Button9/Text").GetComponent<Text>().text	= Config.instance.Dic["A06_BTN_016"];
		m_trnfGdInput.Find("PopupBackground/ImageDialNumberPlate/DialNumberList/Button0/Text").GetComponent<Text>().text	= Config.instance.Dic["A06_BTN_017"];
		m_trnfGdInput.Find("PopupBackground/ImageDialNumberPlate/DialNumberList/ButtonOk/Text").GetComponent<Text>().text	= Config.instance.Dic["A06_BTN_018"];		
		
		// trnfButton is declared inside the loop body, so each lambda captures its own button
		// rather than a single shared variable.
		for(int i = 0; i < 10; i++)
		{
			var trnfButton	= m_trnfGdInput.Find("PopupBackground/ImageDialNumberPlate/DialNumberList/Button"+i);
			trnfButton.GetComponent<Button>().onClick.RemoveAllListeners();
			trnfButton.GetComponent<Button>().onClick.AddListener(delegate(){InputGold(trnfButton);});
		}
		
		m_trnfGdInput.Find("PopupBackground/ImageDialNumberPlate/DialNumberList/ButtonOk").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfGdInput.Find("PopupBackground/ImageDialNumberPlate/DialNumberList/ButtonDel").GetComponent<Button>().onClick.RemoveAllListeners();
		// Ok and Del go to the same InputGold handler; it tells them apart by the text left after
		// removing "Button" from the name.
		m_trnfGdInput.Find("PopupBackground/ImageDialNumberPlate/DialNumberList/ButtonOk").GetComponent<Button>().onClick.AddListener(delegate(){InputGold(m_trnfGdInput.Find("PopupBackground/ImageDialNumberPlate/DialNumberList/ButtonOk"));});
		m_trnfGdInput.Find("PopupBackground/ImageDialNumberPlate/DialNumberList/ButtonDel").GetComponent<Button>().onClick.AddListener(delegate(){InputGold(m_trnfGdInput.Find("PopupBackground/ImageDialNumberPlate/DialNumberList/ButtonDel"));});
	}
	
	/// <summary>
	/// Builds the warehouse extension popup; its buttons are rewired in OpenExtendSlot because the
	/// handler captures the clicked slot number.
	/// </summary>
	private void OnCreateWarehouseExtendPopup()
	{
		m_trnfExtSlot				= Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_warehouse", "PopupExtendSlot")).transform;
		RectTransform				rectTrans			= m_trnfExtSlot.transform.GetComponent<RectTransform>();
		
		rectTrans.name				= "PopupExtendSlot";
		rectTrans.SetParent(this.transform);
		rectTrans.anchoredPosition3D= new Vector3(0.0f, 0.0f, 0.0f);
		rectTrans.offsetMax			= new Vector2(0, 0);
		rectTrans.offsetMin			= new Vector2(0, 0);
		rectTrans.localScale		= new Vector3(1, 1, 1);
		rectTrans.localEulerAngles	= new Vector3(0, 0, 0);
		
		m_trnfExtSlot.Find("PopupBackground/ImageBackground/TextExtSlot").GetComponent<Text>().text					= Config.instance.Dic["A03_TXT_031"];
		m_trnfExtSlot.Find("PopupBackground/ImageBackground/TextDia").GetComponent<Text>().text						= Config.instance.Dic["A03_TXT_032"];
		m_trnfExtSlot.Find("PopupBackground/ImageBackground/TextTime").GetComponent<Text>().text					= Config.instance.Dic["A03_TXT_033"];
		m_trnfExtSlot.Find("PopupBackground/ButtonExtend/Text").GetComponent<Text>().text							= Config.instance.Dic["A03_BTN_028"];
		m_trnfExtSlot.Find("PopupBackground/ButtonCancel/Text").GetComponent<Text>().text							= Config.instance.Dic["A03_BTN_029"];
	}
	
	/// <summary>
	/// Builds the two pages after the one scrolled to. Landing on page 1 builds pages 2 and 3, page
	/// 2 builds 3 and 4; page 3 and later build nothing because 4 is the last index the flag array
	/// has.
	/// </summary>
	private void OnInventoryPageChange(int nPage)
	{
		// Repeated events for the page already shown are ignored, so the toggle and page builders
		// run once per change.
		if (m_nInvntoryPage != nPage)
		{
			m_trnfBg.Find("Inventory/Pages/Toggle"		+ nPage).GetComponent<Toggle>().isOn		= true;
			m_nInvntoryPage												= nPage;
			
			if (nPage < 3)
			{
				SetInventoryPage(nPage + 1);
				SetInventoryPage(nPage + 2);
			}
		}
	}
	
	/// <summary>
	/// Warehouse pages 0 and 1 come from the startup coroutines, so only pages 1 to 3 build one
	/// page ahead, up to index 4.
	/// </summary>
	private void OnWarehousePageChange(int nPage)
	{
		if (m_nWarehousePage != nPage)
		{
			m_trnfBg.Find("Warehouse/Pages/Toggle"		+ nPage).GetComponent<Toggle>().isOn		= true;
			m_nWarehousePage											= nPage;
			
			if( nPage<4 && nPage >0 )	SetWarehousePage(nPage + 1);
        }
	}
	
	/// <summary>
	/// Coroutine that builds one inventory page of 20 slots, yielding every five slots to spread
	/// the work over frames, then starts the next page's coroutine until page 2 is done.
	/// </summary>
	private IEnumerator StartSetInventoryPage(int nPage)
	{
		// Already built, by this chain or by SetInventoryPage after a swipe: nothing to do and no
		// further page is chained.
		if (!m_arrInventoryPage[nPage])
		{
			if (nPage == 1)	m_isInvenCreating	= true;
			
			m_arrInventoryPage[nPage]	= true;
			
			Transform				trnfList				= m_trnfBg.Find("ImageInventory/List");
            Transform				trnfGrid				= trnfList.Find("Grid" + nPage);
                        
			for (int i = 0; i < 20; i++)
            {
				// Global slot number; on page 2 the slots are 40 to 59.
				int nSlotNo				= nPage * 20 + i;
				
				Transform				trnfSlot			= (Transform)Instantiate(m_trnfInvenPref, trnfGrid.position, Quaternion.identity);
				RectTransform			rectTrnfSlot		= trnfSlot.GetComponent<RectTransform>();
				
				// The three-digit suffix is how ClickInventorySlot and UpdateInventorySlot find a
				// slot again, so it must stay in this "InvenItem" + "000" form.
				rectTrnfSlot.name							= "InvenItem" + nSlotNo.ToString("000");
				rectTrnfSlot.SetParent(trnfGrid);
				rectTrnfSlot.anchoredPosition3D				= new Vector3(0,0,0);
				rectTrnfSlot.offsetMax						= new Vector2(0,1);
				rectTrnfSlot.offsetMin						= new Vector2(0,1);
				rectTrnfSlot.localScale						= new Vector3(1.0f, 1.0f, 1.0f);
				rectTrnfSlot.localEulerAngles				= new Vector3(0,0,0);

				// Yields after slots 4, 9, 14 and 19 of each page. The yield comes before the
				// click handler is added, so a slot can appear for a frame before it responds.
				if ((i + 1) % 5 == 0)																						yield return null;

				Button			button			= trnfSlot.GetComponent<Button>();
				button.onClick.RemoveAllListeners();
				button.onClick.AddListener(delegate(){ClickInventorySlot(true);});
				button.onClick.AddListener(delegate(){OnPlaySound("BTN");});

				// Slots at or beyond the owned count are locked. The first one shows the add
				// button, the rest a lock icon; with 50 owned, slot 50 shows "btn_add" and 51 on
				// show "ico_lock".
				if (nSlotNo >= m_character.InventorySlotCount)
				{
					if (nSlotNo == m_character.InventorySlotCount)
					{
						trnfSlot.Find("ImageEquipment").GetComponent<Image>().sprite	= Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "btn_add");
					}
					else
					{
						trnfSlot.Find("ImageEquipment").GetComponent<Image>().sprite	= Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "ico_lock");
					}
					
					trnfSlot.Find("ImageEquipment").GetComponent<Image>().SetNativeSize();
					
					trnfSlot.Find("ImageEquipment").gameObject.SetActive(true);
				}
				else
				{
					// Owned slots draw whatever the inventory list holds for that number; an empty
					// owned slot keeps the prefab's blank look.
					InventorySlot	inventorySlot	= m_character.InventoryList.Find(a => (a.SlotNo == nSlotNo));

					if (inventorySlot != null)
					{
						// SlotItemType 1 is drawn as HeroGear and 2 as HeroItem; any other value
						// leaves the slot blank.
						if (inventorySlot.SlotItemType == 1)	DisplayInventoryHeroGear(trnfSlot, inventorySlot);
						if (inventorySlot.SlotItemType == 2)	DisplayInventoryItem(trnfSlot, inventorySlot);
					}
				}
            }

			// Page 2 is the last page in the startup chain, so arranging becomes possible again
			// once it finishes.
			if (nPage == 2)	m_isInvenCreating	= false;
			
			// Chains 0 to 1 and 1 to 2; pages 3 and 4 are built only by OnInventoryPageChange.
			if (nPage == 0)
			{
				StartCoroutine(StartSetInventoryPage(1));
			}
			else if (nPage == 1)
			{
				StartCoroutine(StartSetInventoryPage(2));
			}
		}
	}

	/// <summary>
	/// Warehouse coroutine: builds one page of 24 slots with a yield every six, then chains page 1
	/// after page 0.
	/// </summary>
	private IEnumerator StartSetWarehousePage(int nPage)
	{
		// Raised even when the page is already built; it is cleared again when this coroutine
		// ends.
		m_isWarehouseCreating					= true;
		if (!m_arrWarehousePage[nPage])
		{
			m_arrWarehousePage[nPage]			= true;
			
			Transform				trnfList				= m_trnfBg.Find("ImageWarehouse/List");
            Transform				trnfGrid				= trnfList.Find("Grid" + nPage);
                        
			for (int i = 0; i < 24; i++)
            {
				int nSlotNo				= nPage * 24 + i;
				
				Transform				trnfSlot			= (Transform)Instantiate(m_trnfInvenPref, trnfGrid.position, Quaternion.identity);
				RectTransform			rectTrnfSlot		= trnfSlot.GetComponent<RectTransform>();
	
				rectTrnfSlot.name							= "WarehouseItem" + nSlotNo.ToString("000");
				rectTrnfSlot.SetParent(trnfGrid);
				rectTrnfSlot.anchoredPosition3D				= new Vector3(0,0,0);
				rectTrnfSlot.offsetMax						= new Vector2(0,1);
				rectTrnfSlot.offsetMin						= new Vector2(0,1);
				rectTrnfSlot.localScale						= new Vector3(1.0f, 1.0f, 1.0f);
				rectTrnfSlot.localEulerAngles				= new Vector3(0,0,0);

				// Yields after slots 5, 11, 17 and 23 of the page.
				if ((i + 1) % 6 == 0)																						yield return null;

				Button			button			= trnfSlot.GetComponent<Button>();
				button.onClick.RemoveAllListeners();
				button.onClick.AddListener(delegate(){ClickInventorySlot(false);});
				button.onClick.AddListener(delegate(){OnPlaySound("BTN");});
					
				// Same locked-slot rule as the inventory, against WarehouseSlotCount.
				if (nSlotNo >= m_character.WarehouseSlotCount)
				{
					if (nSlotNo == m_character.WarehouseSlotCount)
					{
						trnfSlot.Find("ImageEquipment").GetComponent<Image>().sprite	= Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "btn_add");
					}
					else
					{
						trnfSlot.Find("ImageEquipment").GetComponent<Image>().sprite	= Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "ico_lock");
					}
					
					trnfSlot.Find("ImageEquipment").GetComponent<Image>().SetNativeSize();
					
					trnfSlot.Find("ImageEquipment").gameObject.SetActive(true);
				}
				else
				{
					InventorySlot	inventorySlot	= m_character.WarehouseList.Find(a => (a.SlotNo == nSlotNo));

					if (inventorySlot != null)
					{
						if (inventorySlot.SlotItemType == 1)	DisplayWarehouseHeroGear(trnfSlot, inventorySlot);
						if (inventorySlot.SlotItemType == 2)	DisplayWarehouseItem(trnfSlot, inventorySlot);
					}
				}
            }
            
			// Only page 0 chains; the later pages wait for OnWarehousePageChange.
			if (nPage == 0)	StartCoroutine(StartSetWarehousePage(1));
         }
		 
		m_isWarehouseCreating					= false;
    }
	
	/// <summary>
	/// Synchronous page builder used when swiping; it produces the same slots as
	/// StartSetInventoryPage but in a single frame and without chaining.
	/// </summary>
	private void SetInventoryPage(int nPage)
	{
		if (!m_arrInventoryPage[nPage])
		{
			m_arrInventoryPage[nPage]	= true;
			
			Transform				trnfList				= m_trnfBg.Find("ImageInventory/List");
            Transform				trnfGrid				= trnfList.Find("Grid" + nPage);
                        
			for (int i = 0; i < 20; i++)
            {
				int nSlotNo				= nPage * 20 + i;
				
				Transform				trnfSlot			= (Transform)Instantiate(m_trnfInvenPref, trnfGrid.position, Quaternion.identity);
				RectTransform			rectTrnfSlot		= trnfSlot.GetComponent<RectTransform>();
				
				rectTrnfSlot.name							= "InvenItem" + nSlotNo.ToString("000");
				rectTrnfSlot.SetParent(trnfGrid);
				rectTrnfSlot.anchoredPosition3D				= new Vector3(0,0,0);
				rectTrnfSlot.offsetMax						= new Vector2(0,1);
				rectTrnfSlot.offsetMin						= new Vector2(0,1);
				rectTrnfSlot.localScale						= new Vector3(1.0f, 1.0f, 1.0f);
				rectTrnfSlot.localEulerAngles				= new Vector3(0,0,0);

				Button			button			= trnfSlot.GetComponent<Button>();
				button.onClick.RemoveAllListeners();
				button.onClick.AddListener(delegate(){ClickInventorySlot(true);});
				button.onClick.AddListener(delegate(){OnPlaySound("BTN");});

				if (nSlotNo >= m_character.InventorySlotCount)
				{
					if (nSlotNo == m_character.InventorySlotCount)
					{
						trnfSlot.Find("ImageEquipment").GetComponent<Image>().sprite	= Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "btn_add");
					}
					else
					{
						trnfSlot.Find("ImageEquipment").GetComponent<Image>().sprite	= Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "ico_lock");
					}
					
					trnfSlot.Find("ImageEquipment").GetComponent<Image>().SetNativeSize();
					
					trnfSlot.Find("ImageEquipment").gameObject.SetActive(true);
				}
				else
				{
					InventorySlot	inventorySlot	= m_character.InventoryList.Find(a => (a.SlotNo == nSlotNo));

					if (inventorySlot != null)
					{
						if (inventorySlot.SlotItemType == 1)	DisplayInventoryHeroGear(trnfSlot, inventorySlot);
						if (inventorySlot.SlotItemType == 2)	DisplayInventoryItem(trnfSlot, inventorySlot);
					}
				}
            }
		}
	}
	
	/// <summary>
	/// Synchronous warehouse page builder for swipes, with the same 24-slot layout as the
	/// coroutine.
	/// </summary>
	private void SetWarehousePage(int nPage)
	{
		if (!m_arrWarehousePage[nPage])
		{
			m_arrWarehousePage[nPage]	= true;

			
			Transform				trnfList				= m_trnfBg.Find("ImageWarehouse/List");
            Transform				trnfGrid				= trnfList.Find("Grid" + nPage);
                        
			for (int i = 0; i < 24; i++)
            {
				int nSlotNo				= nPage * 24 + i;
				
				Transform				trnfSlot			= (Transform)Instantiate(m_trnfInvenPref, trnfGrid.position, Quaternion.identity);
				RectTransform			rectTrnfSlot		= trnfSlot.GetComponent<RectTransform>();
	
				rectTrnfSlot.name							= "WarehouseItem" + nSlotNo.ToString("000");
				rectTrnfSlot.SetParent(trnfGrid);
				rectTrnfSlot.anchoredPosition3D				= new Vector3(0,0,0);
				rectTrnfSlot.offsetMax						= new Vector2(0,1);
				rectTrnfSlot.offsetMin						= new Vector2(0,1);
				rectTrnfSlot.localScale						= new Vector3(1.0f, 1.0f, 1.0f);
				rectTrnfSlot.localEulerAngles				= new Vector3(0,0,0);

				Button			button			= trnfSlot.GetComponent<Button>();
				button.onClick.RemoveAllListeners();
				button.onClick.AddListener(delegate(){ClickInventorySlot(false);});
				button.onClick.AddListener(delegate(){OnPlaySound("BTN");});
					
				if (nSlotNo >= m_character.WarehouseSlotCount)
				{
					if (nSlotNo == m_character.WarehouseSlotCount)
					{
						trnfSlot.Find("ImageEquipment").GetComponent<Image>().sprite	= Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "btn_add");
					}
					else
					{
						trnfSlot.Find("ImageEquipment").GetComponent<Image>().sprite	= Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "ico_lock");
					}
					
					trnfSlot.Find("ImageEquipment").GetComponent<Image>().SetNativeSize();
					
					trnfSlot.Find("ImageEquipment").gameObject.SetActive(true);
				}
				else
				{
					InventorySlot	inventorySlot	= m_character.WarehouseList.Find(a => (a.SlotNo == nSlotNo));

					if (inventorySlot != null)
					{
						if (inventorySlot.SlotItemType == 1)	DisplayWarehouseHeroGear(trnfSlot, inventorySlot);
						if (inventorySlot.SlotItemType == 2)	DisplayWarehouseItem(trnfSlot, inventorySlot);
					}
				}
            }
         }
     }
	
	/// <summary>
	/// Both sides draw their slots through the same helpers; these four wrappers only cast SlotItem
	/// to the matching type.
	/// </summary>
	private	void DisplayInventoryHeroGear(Transform trnfSlot, InventorySlot inventorySlot)
	{
		HeroGear		heroGear			= inventorySlot.SlotItem as HeroGear;
		
		DisplayHeroGearImage(trnfSlot, heroGear);
	}
	
	private	void DisplayInventoryItem(Transform trnfSlot, InventorySlot inventorySlot)
	{
		HeroItem		heroItem			= inventorySlot.SlotItem as HeroItem;

		DisplayHeroItemImage(trnfSlot, heroItem, inventorySlot.Count);
	}

	private	void DisplayWarehouseHeroGear(Transform trnfSlot, InventorySlot inventorySlot)
	{
		HeroGear		heroGear			= inventorySlot.SlotItem as HeroGear;
		
		DisplayHeroGearImage(trnfSlot, heroGear);
	}
	
	private	void DisplayWarehouseItem(Transform trnfSlot, InventorySlot inventorySlot)
	{
		HeroItem		heroItem			= inventorySlot.SlotItem as HeroItem;

		DisplayHeroItemImage(trnfSlot, heroItem, inventorySlot.Count);
	}
	
	/// <summary>
	/// Writes only the four inventory currency counters: gold, owned gold, dia and owned dia,
	/// formatted with thousands separators such as 12,345.
	/// </summary>
	public void DisplayInventoryItemList()
	{
		m_trnfBg.Find("Inventory/ImageGold/Text").GetComponent<Text>().text			= m_character.Gold.ToString("#,##0");
		m_trnfBg.Find("Inventory/ImageBelongGold/Text").GetComponent<Text>().text		= m_character.OwnGold.ToString("#,##0");
		
		m_trnfBg.Find("Inventory/ImageDia/Text").GetComponent<Text>().text				= Config.instance.SelectedPlayCharacter.Dia.ToString("#,##0");
		m_trnfBg.Find("Inventory/ImageBelongDia/Text").GetComponent<Text>().text		= Config.instance.SelectedPlayCharacter.OwnDia.ToString("#,##0");
	}
	
	/// <summary>
	/// Writes only the two warehouse gold counters; the warehouse shows no dia.
	/// </summary>
	public void DisplayWarehouseItemList()
	{
		m_trnfBg.Find("Warehouse/ImageGold/Text").GetComponent<Text>().text				= m_character.WarehouseGold.ToString("#,##0");
		m_trnfBg.Find("Warehouse/ImageBelongGold/Text").GetComponent<Text>().text		= m_character.WarehouseOwnGold.ToString("#,##0");
	}
	
	/// <summary>
	/// Draws a stackable item into a grid slot: lock, owned mark, count, icon and grade frame.
	/// </summary>
	private	void DisplayHeroItemImage(Transform trnfSlot, HeroItem heroItem, int nCnt)
	{
		// Only item types 1 and 2 get the level lock; other types keep whatever lock state the
		// slot already had.
		if (heroItem.Item.ItemType == 1 || heroItem.Item.ItemType == 2)
		{
			if (heroItem.Item.CsRequiredHeroLevel <= m_character.TotalLevel)
			{
				trnfSlot.Find("ImageItemLock").gameObject.SetActive(false);
			}
			else
			{
				trnfSlot.Find("ImageItemLock").gameObject.SetActive(true);
			}
		}
		
		if(heroItem.Owned)	trnfSlot.Find("ImageBelong").gameObject.SetActive(true);
		else				trnfSlot.Find("ImageBelong").gameObject.SetActive(false);
		
		trnfSlot.Find("TextCount").gameObject.SetActive(true);
		trnfSlot.Find("TextCount").GetComponent<Text>().text								= nCnt.ToString();
		
		trnfSlot.Find("ImageEquipment").gameObject.SetActive(true);
		
		// Type 22 derives both pictures from the id: ItemId 12345 loads icon "item_12340" (id
		// rounded down to tens) and frame "grd_05" (last digit).
		if (heroItem.Item.ItemType == 22)
		{
			trnfSlot.Find("ImageEquipment").GetComponent<Image>().sprite					= Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + heroItem.ItemId / 10 * 10);
			trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite						= Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + (heroItem.ItemId % 10).ToString("00"));
		}
		else
		{
			// Other items use their own id for the icon and their item grade, padded to two
			// digits, for the frame.
			trnfSlot.Find("ImageEquipment").GetComponent<Image>().sprite					= Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + heroItem.ItemId);
			trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite						= Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + heroItem.Item.Grade.ToString("00"));
		}
	}
	
	/// <summary>
	/// Draws a gear into a slot. Identified gear gets option mark, awakening value, owned mark, an
	/// up or down arrow comparing battle power, wearability lock, tier text and grade frame;
	/// unidentified gear gets a plain frame and the ImageItemDis overlay.
	/// </summary>
	private	void DisplayHeroGearImage(Transform trnfSlot, HeroGear heroGear, bool bBattlePoint = true)
	{
		if (heroGear.Identified)
		{
			// Any nonzero bless stat shows the option badge in the gear's grade style.
			if (heroGear.BlessAgility + heroGear.BlessIntelligence + heroGear.BlessStamina + heroGear.BlessStrength + heroGear.BlessCritical > 0)
			{
				trnfSlot.Find("ImageOption").gameObject.SetActive(true);
				trnfSlot.Find("ImageOption").GetComponent<Image>().sprite					= Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "opt_" + heroGear.Grade.ToString("00"));
			}
			else
			{
				trnfSlot.Find("ImageOption").gameObject.SetActive(false);
			}
		
			trnfSlot.Find("ImageEquipment").gameObject.SetActive(true);
			trnfSlot.Find("ImageEquipment").GetComponent<Image>().sprite					= Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + heroGear.GearId);

			// Only slots that have a "Value" child show the awakening level; the text is always
			// written but hidden at level 0.
			if (trnfSlot.Find("Value") != null)
			{
				trnfSlot.Find("Value").gameObject.SetActive(heroGear.EnchantAwakeningLevel != 0);
				trnfSlot.Find("Value").GetComponent<Text>().text							= string.Format(Config.instance.Dic["A02_TXT_131"], heroGear.EnchantAwakeningLevel);
			}

			if (heroGear.Owned)	trnfSlot.Find("ImageBelong").gameObject.SetActive(true);
			else				trnfSlot.Find("ImageBelong").gameObject.SetActive(false);
		
			if (bBattlePoint)
			{
				// Gear bound to a character id whose character type check fails gets no comparison
				// arrow.
				if (heroGear.CharacterId != 0 && !heroGear.CheckCharacterType)
				{
					trnfSlot.Find("UpDown").gameObject.SetActive(false);
				}
				else
				{
					int				nSlotId			= heroGear.EquippedSlotId;
				
					HeroGear		equippedGear	= m_character.GetEquippedHeroGear(nSlotId);
					HeroGear		equippedGear2		= null;
					
					// Slots 2 and 4 pair with 3 and 5. If the paired slot is empty the comparison
					// target becomes null; otherwise it is whichever of the two has the lower
					// BattlePoint.
					if (nSlotId == 2 || nSlotId == 4)
					{
						equippedGear2	= m_character.GetEquippedHeroGear(nSlotId+1);
						
						if (equippedGear != null)
						{
							if (equippedGear2 == null || equippedGear.BattlePoint > equippedGear2.BattlePoint)			equippedGear	= equippedGear2;
						}
					}
		
					// Nothing to compare against and not slot 7: always an up arrow.
					if (equippedGear == null && heroGear.EquippedSlotId != 7)
					{
						trnfSlot.Find("UpDown").gameObject.SetActive(true);
						trnfSlot.Find("UpDown/ImageUp").gameObject.SetActive(true);
						trnfSlot.Find("UpDown/ImageDown").gameObject.SetActive(false);
					}
					else
					{
						// Otherwise the arrow follows the character's expected battle power with
						// this gear against its current battle power; equal values hide it.
						int				nExpectBattlePower	= Config.instance.SelectedPlayCharacter.GetExpectBattlePower(heroGear);
						
						if (nExpectBattlePower > Config.instance.SelectedPlayCharacter.BattlePower)
						{
							trnfSlot.Find("UpDown").gameObject.SetActive(true);
							trnfSlot.Find("UpDown/ImageUp").gameObject.SetActive(true);
							trnfSlot.Find("UpDown/ImageDown").gameObject.SetActive(false);
						}
						else if (nExpectBattlePower < Config.instance.SelectedPlayCharacter.BattlePower)
						{
							trnfSlot.Find("UpDown").gameObject.SetActive(true);
							trnfSlot.Find("UpDown/ImageUp").gameObject.SetActive(false);
							trnfSlot.Find("UpDown/ImageDown").gameObject.SetActive(true);
						}
						else
						{
							trnfSlot.Find("UpDown").gameObject.SetActive(false);
						}
					}
				}
			}
			else
			{
				trnfSlot.Find("UpDown").gameObject.SetActive(false);
			}
			// Lock overlay when the character cannot wear this gear.
			if (Config.instance.SelectedPlayCharacter.IsWearable(heroGear))
			{
				trnfSlot.Find("ImageItemLock").gameObject.SetActive(false);
			}
			else
			{
				trnfSlot.Find("ImageItemLock").gameObject.SetActive(true);
			}

			SetTierTextColor(trnfSlot.Find("TextCount"), heroGear);
			trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite						= Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + heroGear.Grade.ToString("00"));
			
			// Clears the unidentified overlay in slots that have one, since slots are reused
			// between redraws.
			if (trnfSlot.Find("ImageItemDis") != null)	trnfSlot.Find("ImageItemDis").gameObject.SetActive(false);
		}
		else
		{
			// Unidentified gear: no option badge, arrow or lock, and a fixed "grd_01" frame
			// whatever its grade.
			trnfSlot.Find("ImageOption").gameObject.SetActive(false);
		
			trnfSlot.Find("ImageEquipment").gameObject.SetActive(true);
			trnfSlot.Find("ImageEquipment").GetComponent<Image>().sprite					= Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + heroGear.GearId);
			
			if(heroGear.Owned)	trnfSlot.Find("ImageBelong").gameObject.SetActive(true);
			else				trnfSlot.Find("ImageBelong").gameObject.SetActive(false);
			
			trnfSlot.Find("UpDown").gameObject.SetActive(false);

			trnfSlot.Find("ImageItemLock").gameObject.SetActive(false);
			
			SetTierTextColor(trnfSlot.Find("TextCount"), heroGear);
			trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite						= Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
			trnfSlot.Find("ImageItemDis").gameObject.SetActive(true);
			trnfSlot.Find("ImageItemDis/Image").gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Fills the ImageQuestItemInfo panel, used for item type 14, with name, type, icon, owned
	/// mark, count and description.
	/// </summary>
	private void DisplayQuestHeroItemInfo(HeroItem heroItem, int nCount, bool bOwn)
	{		
		Transform				trnfHeroItemInfo			= m_trnfEqmtInfo.Find("EquipmentInfo/ImageQuestItemInfo");

		Item					item						= heroItem.Item;
		
		trnfHeroItemInfo.Find("ItemName").GetComponent<Text>().text									= item.Name;

		Transform				trnfHeroItem				= trnfHeroItemInfo.Find("Item");
		
		trnfHeroItem.Find("TextType").GetComponent<Text>().text										= item.ItemTypeName;

		trnfHeroItem.Find("ImageEquipment").gameObject.SetActive(true);
		trnfHeroItem.Find("ImageEquipment").GetComponent<Image>().sprite							= Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + heroItem.ItemId);

		if (bOwn)		trnfHeroItem.Find("ImageBelong").gameObject.SetActive(true);
		else			trnfHeroItem.Find("ImageBelong").gameObject.SetActive(false);

		trnfHeroItem.Find("TextCount").GetComponent<Text>().text									= nCount.ToString();
		trnfHeroItemInfo.Find("TextDescription").GetComponent<Text>().text							= item.Description;
	}

	/// <summary>
	/// Handles every slot click. It finds the slot's data, remembers it, then opens extension for a
	/// locked slot, moves the item when auto insert is on, or opens the detail popup.
	/// </summary>
	public void ClickInventorySlot(bool isInventory)
	{
		// Ignored while a move request is still pending, so one slot cannot be sent twice.
		if (m_bIsMoveItem) return;

		// The slot number is the last three characters of the clicked object's name;
		// "WarehouseItem047" gives 47. This relies on the "000" naming used when the pages were
		// built.
		int 			nInventorySlot		= int.Parse(EventSystem.current.currentSelectedGameObject.name.Substring(EventSystem.current.currentSelectedGameObject.name.Length - 3));
		
		InventorySlot	inventorySlot;

		if (isInventory)
		{
			// The inventory side asks the character for the slot while the warehouse side searches
			// its list; both give null for an empty slot.
			inventorySlot	= m_character.GetInventorySlot(nInventorySlot);
		}
		else
		{
			inventorySlot	= m_character.WarehouseList.Find(a => (a.SlotNo == nInventorySlot));
		}

		if (inventorySlot != null)
		{
			// The whole stack is the default quantity, which is what auto insert sends; the detail
			// popup later lowers it to 1.
			m_nItemCount		= inventorySlot.Count;
			SelectedInventorySlot = inventorySlot;
		}

		if (inventorySlot == null)
		{
			if (isInventory)
			{
				// Locked inventory slots go to the character popup, created on first use, which
				// handles inventory extension.
				if (nInventorySlot >= m_character.InventorySlotCount)
				{
					if (m_popCharcPopupCtrl == null)	OnCreatePopupCharacterPopup();
					
					m_popCharcPopupCtrl.OpenExtendSlot(nInventorySlot);
				}
			}
			else
			{
				if (nInventorySlot >= m_character.WarehouseSlotCount)
				{
					// Locked warehouse slots open this class's own extension popup. Empty owned
					// slots on either side do nothing.
					OpenExtendSlot(nInventorySlot);
				}
			}
		}
		else
		{
			if (!m_bAutoInsert)
			{
				// The detail popup is created only the first time it is needed.
				if(m_trnfEqmtInfo == null)		OnCreateEquipmentPopup();
				
				if (inventorySlot.SlotItemType == 1)
				{
					OpenInventoryHeroGearInfo(inventorySlot, isInventory);
				}
				else
				{
					OpenInventoryHeroItemInfo(inventorySlot, isInventory);
				}
			}
			else
			{
				// Auto insert sends the item to the opposite side straight away.
				if (isInventory)	OnPutItemWarehouse();
				else				OnPutItemInventory();
			}
		}
	}
	
	/// <summary>
	/// Writes the fixed labels of the gear panels; it is called on every gear open, before the
	/// panel contents are filled.
	/// </summary>
	public void InitGearString()
	{
		Transform				trnfEquipmentOption			= m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions");
		Transform				trnfEquipmentInfo			= m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentInfo");
		Transform				trnfItemInfo				= m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo");
		Transform				trnfHeroItemInfo			= m_trnfEqmtInfo.Find("EquipmentInfo/ImageQuestItemInfo");
		
		trnfEquipmentInfo.Find("Item/TextBattlePower").GetComponent<Text>().text					= Config.instance.Dic["A03_TXT_181"];
		trnfEquipmentInfo.Find("TextOption").GetComponent<Text>().text								= Config.instance.Dic["A03_TXT_056"];
		trnfEquipmentOption.Find("Scroll View/Viewport/Content/TextOptionRare/TextNo").GetComponent<Text>().text		= Config.instance.Dic["A03_TXT_178"];
		trnfEquipmentOption.Find("Scroll View/Viewport/Content/TextOptionAttr/TextNo").GetComponent<Text>().text		= Config.instance.Dic["A03_TXT_179"];

		Transform				trnfNotDefinedGearInfo					= m_trnfEqmtInfo.Find("EquipmentInfo/ImageUndefinedItem");

		trnfNotDefinedGearInfo.Find("TextDescription").GetComponent<Text>().text					= Config.instance.Dic["A03_TXT_184"];
		trnfNotDefinedGearInfo.Find("Item/TextBattlePower").GetComponent<Text>().text				= Config.instance.Dic["A03_TXT_181"];
		trnfNotDefinedGearInfo.Find("Item/TextBattlePower/Text").GetComponent<Text>().text			= Config.instance.Dic["A03_TXT_182"];
	}
	
	/// <summary>
	/// Sends the selected slot to the warehouse. Gear needs a free warehouse slot, and item type 14
	/// cannot be deposited; the request goes through GameUI and the busy flag is raised.
	/// </summary>
	private void OnPutItemWarehouse()
	{
		OnPlaySound("PUT");

		//
		//	창고에 놓기.
		//
		if (!m_bAutoInsert)
		{
			// The detail popup is open only when auto insert is off, so it is hidden only then.
			m_trnfEqmtInfo.gameObject.SetActive(false);
		}
			
		if(SelectedInventorySlot.SlotItemType == 1)
		{

			// The warehouse counts as full when it lists as many entries as it has slots.
			if(Config.instance.SelectedPlayCharacter.WarehouseList.Count == Config.instance.SelectedPlayCharacter.WarehouseSlotCount)
			{
				DisplayToast(Config.instance.Dic["A06_TXT_014"]);
			}
			else
			{
				// 영웅 장비 창고로 옮기기.
				_gameUI.SendWarehouseDepositItem(SelectedInventorySlot.Count, SelectedInventorySlot.SlotNo);
				m_bIsMoveItem = true;
			}


		}
		else
		{
			HeroItem heroItem	= SelectedInventorySlot.SlotItem as HeroItem;
			// Type 14 items, the ones shown in the quest item panel, are refused with a toast.
			if (heroItem.Item.ItemType != 14)
			{
				// 영웅 장비가 아닌 경우.
				_gameUI.SendWarehouseDepositItem(m_nItemCount, SelectedInventorySlot.SlotNo);
				m_bIsMoveItem = true;
			}
			else
			{
				DisplayToast(Config.instance.Dic["A06_TXT_016"]);
			}
		}
	}
	/// <summary>
	/// Withdraws the selected slot from the warehouse. Gear needs a free inventory slot; items are
	/// sent without a capacity check and with the chosen quantity.
	/// </summary>
	private void OnPutItemInventory()
	{
		OnPlaySound("PUT");

		//
		//	창고에서 빼기
		//
		if (!m_bAutoInsert)
		{
			m_trnfEqmtInfo.gameObject.SetActive(false);
		}

		if(SelectedInventorySlot.SlotItemType == 1)
		{
			// The inventory counts as full when it lists as many entries as it has slots.
			if(Config.instance.SelectedPlayCharacter.InventoryList.Count == Config.instance.SelectedPlayCharacter.InventorySlotCount)
			{
				DisplayToast(Config.instance.Dic["A06_TXT_015"]);
			}
			else
			{
				_gameUI.SendWarehouseWithdrawItem(SelectedInventorySlot.Count, SelectedInventorySlot.SlotNo);
				m_bIsMoveItem = true;
			}

		}
		else
		{

			_gameUI.SendWarehouseWithdrawItem(m_nItemCount, SelectedInventorySlot.SlotNo);
			m_bIsMoveItem = true;
		}
	}
	
	/// <summary>
	/// Opens the detail popup for gear. Identified gear uses the equipment and options panels and
	/// DisplayHeroGear; unidentified gear fills the undefined panel here with name, icon, tier,
	/// hand and weapon type.
	/// </summary>
	private void OpenInventoryHeroGearInfo(InventorySlot inven, bool isInventory)
	{
		HeroGear				heroGear					= inven.SlotItem as HeroGear;
		
		Transform				trnfEquipmentOption			= m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions");
		Transform				trnfEquipmentInfo			= m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentInfo");
		Transform				trnfItemInfo				= m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo");
		Transform				trnfHeroItemInfo			= m_trnfEqmtInfo.Find("EquipmentInfo/ImageQuestItemInfo");


		Transform				trnfNotDefinedGearInfo		= m_trnfEqmtInfo.Find("EquipmentInfo/ImageUndefinedItem");

		InitGearString();
		if (heroGear.Identified)
		{
			m_trnfEqmtInfo.gameObject.SetActive(true);
			trnfEquipmentOption.gameObject.SetActive(true);
			trnfEquipmentInfo.gameObject.SetActive(true);
			trnfItemInfo.gameObject.SetActive(false);
			trnfHeroItemInfo.gameObject.SetActive(false);
			trnfNotDefinedGearInfo.gameObject.SetActive(false);
			
			// In from the inventory side, Out from the warehouse side; only the matching button is
			// shown.
			if (isInventory)
			{
				trnfEquipmentInfo.Find("Buttons/ButtonIn").gameObject.SetActive(true);
				trnfEquipmentInfo.Find("Buttons/ButtonOut").gameObject.SetActive(false);
			}
			else
			{
				trnfEquipmentInfo.Find("Buttons/ButtonIn").gameObject.SetActive(false);
				trnfEquipmentInfo.Find("Buttons/ButtonOut").gameObject.SetActive(true);
			}
		
			// bInven is passed as true whichever side was clicked, so the comparison with equipped
			// gear is always drawn.
			DisplayHeroGear(heroGear, true);

		}
		else
		{
			Transform				trnfNotDefineGearItem		= m_trnfEqmtInfo.Find("EquipmentInfo/ImageUndefinedItem");
			trnfNotDefineGearItem.gameObject.SetActive(true);
			m_trnfEqmtInfo.gameObject.SetActive(true);
			trnfEquipmentOption.gameObject.SetActive(false);
			trnfEquipmentInfo.gameObject.SetActive(false);
			trnfItemInfo.gameObject.SetActive(false);
			trnfHeroItemInfo.gameObject.SetActive(false);
			
			// The name goes through a localized format string with the gear's name as its
			// argument.
			trnfNotDefineGearItem.Find("ItemName").GetComponent<Text>().text			= string.Format(Config.instance.Dic["A03_TXT_273"], heroGear.ItemName);

			Transform				trnfItem								= trnfNotDefinedGearInfo.Find("Item");

			trnfItem.Find("ImageEquipment").GetComponent<Image>().sprite				= Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + heroGear.GearId);
			
			SetTierTextColor(trnfItem.Find("TextCount"), heroGear);


			if(heroGear.Owned)		trnfItem.Find("ImageBelong").gameObject.SetActive(true);
			else					trnfItem.Find("ImageBelong").gameObject.SetActive(false);

			trnfItem.Find("ImageFrame").GetComponent<Image>().sprite					= Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
		
			// Tier text needs the static Gear record; if it is missing, TextTier keeps its
			// previous text.
			Gear			gear						= Config.instance.GearList.Find(id => id.GearId == heroGear.GearId);
			
			if (gear != null)
			{
				if (gear.IsUltimateGear)
				{
					trnfItem.Find("TextTier").GetComponent<Text>().text					= string.Format(Config.instance.Dic["A03_TXT_447"], heroGear.GradeName);
				}
				else
				{
					trnfItem.Find("TextTier").GetComponent<Text>().text					= string.Format(Config.instance.Dic["A03_TXT_183"], heroGear.Tier);
				}

			}

			// GearType below 200 shows the hand and weapon-type rows; higher types hide them.
			if (heroGear.GearType < 200)
			{
				trnfItem.Find("TextHand").gameObject.SetActive(true);
				trnfItem.Find("Image").gameObject.SetActive(true);
				trnfItem.Find("TextWeapon").gameObject.SetActive(true);
				
				if (heroGear.TwoHand)
				{
					trnfItem.Find("TextHand").GetComponent<Text>().text					= Config.instance.Dic["A03_TXT_206"];
				}
				else
				{
					trnfItem.Find("TextHand").GetComponent<Text>().text					= Config.instance.Dic["A03_TXT_205"];
				}

				trnfItem.Find("TextWeapon").GetComponent<Text>().text					= heroGear.GearTypeName;
			}
			else
			{
				trnfItem.Find("TextHand").gameObject.SetActive(false);
				trnfItem.Find("Image").gameObject.SetActive(false);
				trnfItem.Find("TextWeapon").gameObject.SetActive(false);
			}
			
			if (isInventory)
			{
				trnfNotDefineGearItem.Find("Buttons/ButtonIn").gameObject.SetActive(true);
				trnfNotDefineGearItem.Find("Buttons/ButtonOut").gameObject.SetActive(false);
			}
			else
			{
				trnfNotDefineGearItem.Find("Buttons/ButtonIn").gameObject.SetActive(false);
				trnfNotDefineGearItem.Find("Buttons/ButtonOut").gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Opens the detail popup for a stackable item: the quest panel for type 14, otherwise the item
	/// panel with In or Out according to side, and the count stepper only for stacks above 1.
	/// </summary>
	private void OpenInventoryHeroItemInfo(InventorySlot inven, bool isInventory)
	{
		HeroItem				heroItem					= inven.SlotItem as HeroItem;
		
		Transform				trnfEquipmentOption			= m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions");
		Transform				trnfEquipmentInfo			= m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentInfo");
		Transform				trnfItemInfo				= m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo");
		Transform				trnfHeroItemInfo			= m_trnfEqmtInfo.Find("EquipmentInfo/ImageQuestItemInfo");
		Transform				trnfNotDefinedGearInfo		= m_trnfEqmtInfo.Find("EquipmentInfo/ImageUndefinedItem");
		
		m_trnfEqmtInfo.gameObject.SetActive(true);

		if (heroItem.Item.ItemType == 14)
		{
			trnfEquipmentOption.gameObject.SetActive(false);
			trnfEquipmentInfo.gameObject.SetActive(false);
			trnfItemInfo.gameObject.SetActive(false);
			trnfHeroItemInfo.gameObject.SetActive(true);
			trnfNotDefinedGearInfo.gameObject.SetActive(false);
		
			DisplayQuestHeroItemInfo(heroItem, inven.Count, heroItem.Owned);
		}
		else
		{
			trnfEquipmentOption.gameObject.SetActive(false);
			trnfEquipmentInfo.gameObject.SetActive(false);
			trnfItemInfo.gameObject.SetActive(true);
			trnfHeroItemInfo.gameObject.SetActive(false);
			trnfNotDefinedGearInfo.gameObject.SetActive(false);
		
			if (isInventory)
			{
				trnfItemInfo.Find("Buttons/ButtonIn").gameObject.SetActive(true);
				trnfItemInfo.Find("Buttons/ButtonOut").gameObject.SetActive(false);
			}
			else
			{
				trnfItemInfo.Find("Buttons/ButtonIn").gameObject.SetActive(false);
				trnfItemInfo.Find("Buttons/ButtonOut").gameObject.SetActive(true);
			}
		
			DisplayHeroItem(heroItem, inven.Count, heroItem.Owned);
		}
		
		// Stacks of more than one show the quantity stepper, and the panel's preferred height
		// grows from 662 to 720 to make room for it.
		if (inven.Count > 1)
		{
			trnfItemInfo.Find("SellDiv/TextCount").gameObject.SetActive(true);
			
			trnfItemInfo.GetComponent<LayoutElement>().preferredHeight	= 720f;
		}
		else
		{
			trnfItemInfo.Find("SellDiv/TextCount").gameObject.SetActive(false);

			trnfItemInfo.GetComponent<LayoutElement>().preferredHeight	= 662f;
		}

		// Close and move handlers are rebuilt on every open so each button has exactly one
		// listener.
		trnfItemInfo.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
		trnfItemInfo.Find("Buttons/ButtonIn").GetComponent<Button>().onClick.RemoveAllListeners();

		trnfHeroItemInfo.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
	
		trnfItemInfo.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(delegate(){CloseEquipmentInfo();});
		trnfItemInfo.Find("Buttons/ButtonIn").GetComponent<Button>().onClick.AddListener(delegate(){OnPutItemWarehouse();});
		
		trnfHeroItemInfo.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(delegate(){CloseEquipmentInfo();});
		
		trnfItemInfo.Find("Buttons/ButtonOut").GetComponent<Button>().onClick.RemoveAllListeners();
		trnfItemInfo.Find("Buttons/ButtonOut").GetComponent<Button>().onClick.AddListener(delegate(){OnPutItemInventory();});
	}
	
	/// <summary>
	/// Plays the button sound and hides the whole detail popup, whichever panel is shown.
	/// </summary>
	private void CloseEquipmentInfo()
	{
		OnPlaySound("BTN");
		m_trnfEqmtInfo.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Fills the identified-gear panel and the options scroll list in sections: header,
	/// requirements, base stats, differences from equipped gear, rare options, attribute enchant,
	/// runes, bless, ultimate and gem options. Each section clears or hides what the previous gear
	/// left.
	/// </summary>
	private void DisplayHeroGear(HeroGear heroGear, bool bInven)
	{
		Transform			trnfEquipment			= m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentInfo");
		
		trnfEquipment.Find("ItemName").GetComponent<Text>().text			= heroGear.ItemName;
		trnfEquipment.Find("Item/TextBattlePower/Text").GetComponent<Text>().text
																			= heroGear.BattlePoint.ToString("#,##0");

		Gear			gear				= Config.instance.GearList.Find(id => id.GearId == heroGear.GearId);
		
		if (gear != null)
		{
			if (gear.IsUltimateGear)
			{
				// Ultimate gear shows its grade name with colour; other gear shows colour, tier
				// and grade name.
				trnfEquipment.Find("Item/TextTier").GetComponent<Text>().text				= string.Format(Config.instance.Dic["A03_TXT_448"], heroGear.ItemColor, heroGear.GradeName);
			}
			else
			{
				trnfEquipment.Find("Item/TextTier").GetComponent<Text>().text				= string.Format(Config.instance.Dic["A03_TXT_051"], heroGear.ItemColor, heroGear.Tier, heroGear.GradeName);
			}
		}

		if (heroGear.EnchantAwakeningLevel > 0)
		{
			trnfEquipment.Find("Item/TextValue").gameObject.SetActive(true);
			trnfEquipment.Find("Item/TextValue").GetComponent<Text>().text					= string.Format(Config.instance.Dic["A02_TXT_131"], heroGear.EnchantAwakeningLevel);
		}
		else
		{
			trnfEquipment.Find("Item/TextValue").gameObject.SetActive(false);
		}
		
		if (heroGear.GearType < 200)
		{
			trnfEquipment.Find("Item/TextHand").gameObject.SetActive(true);
			trnfEquipment.Find("Item/Image").gameObject.SetActive(true);
			trnfEquipment.Find("Item/TextWeapon").gameObject.SetActive(true);
			
			if (heroGear.TwoHand)
			{
				trnfEquipment.Find("Item/TextHand").GetComponent<Text>().text			= Config.instance.Dic["A03_TXT_206"];
			}
			else
			{
				trnfEquipment.Find("Item/TextHand").GetComponent<Text>().text			= Config.instance.Dic["A03_TXT_205"];
			}
		}
		else
		{
			trnfEquipment.Find("Item/TextHand").gameObject.SetActive(false);
			trnfEquipment.Find("Item/Image").gameObject.SetActive(false);
			trnfEquipment.Find("Item/TextWeapon").gameObject.SetActive(false);
		}

		if (bInven)
		{
			// The same slot drawer used by the grids draws the header icon; with bInven false the
			// comparison arrow is hidden.
			DisplayHeroGearImage(trnfEquipment.Find("Item"), heroGear);
		}
		else
		{
			DisplayHeroGearImage(trnfEquipment.Find("Item"), heroGear, false);
		}
		
		// Red used for any requirement the character does not meet; text is coloured through the
		// A03_TXT_211 format, which takes a colour and a value.
		string			sTmpColor			= "FF0000";
		
		Transform		trnfOptionCnd		= trnfEquipment.Find("TextOptionCnd");
		

		if (heroGear.CheckCharacterType)
		{
			trnfOptionCnd.Find("TextJob").GetComponent<Text>().text							= Config.instance.Dic["A03_TXT_057"];
			trnfOptionCnd.Find("TextJob/Text").GetComponent<Text>().text					= heroGear.CharacterName;
		}
		else
		{
			trnfOptionCnd.Find("TextJob").GetComponent<Text>().text							= string.Format(Config.instance.Dic["A03_TXT_211"], sTmpColor, Config.instance.Dic["A03_TXT_057"]);
			trnfOptionCnd.Find("TextJob/Text").GetComponent<Text>().text					= string.Format(Config.instance.Dic["A03_TXT_211"], sTmpColor, heroGear.CharacterName);
		}
		
		if (heroGear.RequiredHeroLevel <= m_character.TotalLevel)
		{
			trnfOptionCnd.Find("TextLvl").GetComponent<Text>().text							= Config.instance.Dic["A03_TXT_058"];
			trnfOptionCnd.Find("TextLvl/Text").GetComponent<Text>().text					= string.Format(Config.instance.Dic["A03_TXT_059"], heroGear.RequiredHeroLevel);
		}
		else
		{
			trnfOptionCnd.Find("TextLvl").GetComponent<Text>().text							= string.Format(Config.instance.Dic["A03_TXT_211"], sTmpColor, Config.instance.Dic["A03_TXT_058"]);
			trnfOptionCnd.Find("TextLvl/Text").GetComponent<Text>().text					= string.Format(Config.instance.Dic["A03_TXT_211"], sTmpColor, string.Format(Config.instance.Dic["A03_TXT_059"], heroGear.RequiredHeroLevel));
		}
		
		// There are only two requirement rows. The first requirement above 0 goes to TextStat1 and
		// any later one overwrites TextStat2, checked in the order strength, agility,
		// intelligence, stamina; with three requirements the last one checked stays in row 2.
		trnfOptionCnd.Find("TextStat1").gameObject.SetActive(false);
		trnfOptionCnd.Find("TextStat2").gameObject.SetActive(false);
		
		int nCnt												= 0;
		
		if (heroGear.RequiredStrength > 0)
		{
			string			sColor							= "FFFFFF";
			
			// Each requirement row turns red only when its requirement is above the character's
			// current value; otherwise it stays white.
			if (heroGear.RequiredStrength > Config.instance.SelectedPlayCharacter.CharacterStrength)	sColor	= sTmpColor;
			
			if (nCnt == 0)
			{
				trnfOptionCnd.Find("TextStat1").GetComponent<Text>().text				= string.Format(Config.instance.Dic["A03_TXT_278"], sColor, Config.instance.GetAttrName((int)GearAttrType.STRENGTH));
				trnfOptionCnd.Find("TextStat1/Text").GetComponent<Text>().text			= string.Format(Config.instance.Dic["A03_TXT_211"], sColor, heroGear.RequiredStrength);
				trnfOptionCnd.Find("TextStat1").gameObject.SetActive(true);
			}
			else
			{
				trnfOptionCnd.Find("TextStat2").GetComponent<Text>().text				= string.Format(Config.instance.Dic["A03_TXT_278"], sColor, Config.instance.GetAttrName((int)GearAttrType.STRENGTH));
				trnfOptionCnd.Find("TextStat2/Text").GetComponent<Text>().text			= string.Format(Config.instance.Dic["A03_TXT_211"], sColor, heroGear.RequiredStrength);
				trnfOptionCnd.Find("TextStat2").gameObject.SetActive(true);
			}
			
			nCnt++;
		}
		
		if (heroGear.RequiredAgility > 0)
		{
			string			sColor					= "FFFFFF";
			
			if (heroGear.RequiredAgility > Config.instance.SelectedPlayCharacter.CharacterAgility)		sColor	= sTmpColor;
			
			if (nCnt == 0)
			{
				trnfOptionCnd.Find("TextStat1").GetComponent<Text>().text			= string.Format(Config.instance.Dic["A03_TXT_278"], sColor, Config.instance.GetAttrName(2));
				trnfOptionCnd.Find("TextStat1/Text").GetComponent<Text>().text		= string.Format(Config.instance.Dic["A03_TXT_211"], sColor, heroGear.RequiredAgility);
				trnfOptionCnd.Find("TextStat1").gameObject.SetActive(true);
			}
			else
			{
				trnfOptionCnd.Find("TextStat2").GetComponent<Text>().text			= string.Format(Config.instance.Dic["A03_TXT_278"], sColor, Config.instance.GetAttrName(2));
				trnfOptionCnd.Find("TextStat2/Text").GetComponent<Text>().text		= string.Format(Config.instance.Dic["A03_TXT_211"], sColor, heroGear.RequiredAgility);
				trnfOptionCnd.Find("TextStat2").gameObject.SetActive(true);
			}
			
			nCnt++;
		}
		
		if (heroGear.RequiredIntelligence > 0)
		{
			string			sColor					= "FFFFFF";
			
			if (heroGear.RequiredIntelligence > Config.instance.SelectedPlayCharacter.CharacterIntelligence)	sColor	= sTmpColor;
			
			if (nCnt == 0)
			{
				trnfOptionCnd.Find("TextStat1").GetComponent<Text>().text			= string.Format(Config.instance.Dic["A03_TXT_278"], sColor, Config.instance.GetAttrName(3));
				trnfOptionCnd.Find("TextStat1/Text").GetComponent<Text>().text		= string.Format(Config.instance.Dic["A03_TXT_211"], sColor, heroGear.RequiredIntelligence);
				trnfOptionCnd.Find("TextStat1").gameObject.SetActive(true);
			}
			else
			{
				trnfOptionCnd.Find("TextStat2").GetComponent<Text>().text			= string.Format(Config.instance.Dic["A03_TXT_278"], sColor, Config.instance.GetAttrName(3));
				trnfOptionCnd.Find("TextStat2/Text").GetComponent<Text>().text		= string.Format(Config.instance.Dic["A03_TXT_211"], sColor, heroGear.RequiredIntelligence);
				trnfOptionCnd.Find("TextStat2").gameObject.SetActive(true);
			}
			
			nCnt++;
		}
		
		if (heroGear.RequiredStamina > 0)
		{
			string			sColor					= "FFFFFF";
			
			if (heroGear.RequiredStamina > Config.instance.SelectedPlayCharacter.CharacterStamina)			sColor	= sTmpColor;
			
			if (nCnt == 0)
			{
				trnfOptionCnd.Find("TextStat1").GetComponent<Text>().text			= string.Format(Config.instance.Dic["A03_TXT_278"], sColor, Config.instance.GetAttrName(4));
				trnfOptionCnd.Find("TextStat1/Text").GetComponent<Text>().text		= string.Format(Config.instance.Dic["A03_TXT_211"], sColor, heroGear.RequiredStamina);
				trnfOptionCnd.Find("TextStat1").gameObject.SetActive(true);
			}
			else
			{
				trnfOptionCnd.Find("TextStat2").GetComponent<Text>().text			= string.Format(Config.instance.Dic["A03_TXT_278"], sColor, Config.instance.GetAttrName(4));
				trnfOptionCnd.Find("TextStat2/Text").GetComponent<Text>().text		= string.Format(Config.instance.Dic["A03_TXT_211"], sColor, heroGear.RequiredStamina);
				trnfOptionCnd.Find("TextStat2").gameObject.SetActive(true);
			}
		}
		
		// From here trnfOptionCnd points at the TextOption block of base stats, not the
		// requirements block.
		trnfOptionCnd			= trnfEquipment.Find("TextOption");
			
		// Every TextOptN row from TextOpt1 up is hidden first so rows from a previously shown gear
		// do not remain. Rows are then filled in order from nOptCnt = 1.
		for (int i = 0; trnfOptionCnd.Find("TextOpt" + (i + 1)) != null; i++)
		{
			trnfOptionCnd.Find("TextOpt" + (i + 1)).gameObject.SetActive(false);
		}
		
		// Rows are filled from TextOpt1 in a fixed stat order, skipping stats at 0; a gear with
		// only strength and max HP fills TextOpt1 and TextOpt2.
		int nOptCnt												= 1;
		
		if (heroGear.Strength > 0)
		{
			trnfOptionCnd.Find("TextOpt" + (nOptCnt)).gameObject.SetActive(true);
			trnfOptionCnd.Find("TextOpt" + (nOptCnt)).GetComponent<Text>().text						= Config.instance.GetAttrName((int)GearAttrType.STRENGTH);
			trnfOptionCnd.Find("TextOpt" + (nOptCnt) + "/Text").GetComponent<Text>().text			= string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue((int)GearAttrType.STRENGTH, heroGear.Strength));
			nOptCnt																					+= 1;
		}
		
		if (heroGear.Agility > 0)
		{
			trnfOptionCnd.Find("TextOpt" + (nOptCnt)).gameObject.SetActive(true);
			trnfOptionCnd.Find("TextOpt" + (nOptCnt)).GetComponent<Text>().text						= Config.instance.GetAttrName(2);
			trnfOptionCnd.Find("TextOpt" + (nOptCnt) + "/Text").GetComponent<Text>().text			= string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(2, heroGear.Agility));
			nOptCnt																					+= 1;
		}
		
		if (heroGear.Stamina > 0)
		{
			trnfOptionCnd.Find("TextOpt" + (nOptCnt)).gameObject.SetActive(true);
			trnfOptionCnd.Find("TextOpt" + (nOptCnt)).GetComponent<Text>().text						= Config.instance.GetAttrName(4);
			trnfOptionCnd.Find("TextOpt" + (nOptCnt) + "/Text").GetComponent<Text>().text			= string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(4, heroGear.Stamina));
			nOptCnt																					+= 1;
		}
		
		if (heroGear.Intelligence > 0)
		{
			trnfOptionCnd.Find("TextOpt" + (nOptCnt)).gameObject.SetActive(true);
			trnfOptionCnd.Find("TextOpt" + (nOptCnt)).GetComponent<Text>().text						= Config.instance.GetAttrName(3);
			trnfOptionCnd.Find("TextOpt" + (nOptCnt) + "/Text").GetComponent<Text>().text			= string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(3, heroGear.Intelligence));
			nOptCnt																					+= 1;
		}
		
		if (heroGear.MaxHp > 0)
		{
			trnfOptionCnd.Find("TextOpt" + (nOptCnt)).gameObject.SetActive(true);
			trnfOptionCnd.Find("TextOpt" + (nOptCnt)).GetComponent<Text>().text						= Config.instance.GetAttrName((int)GearAttrType.MAX_HP);
			trnfOptionCnd.Find("TextOpt" + (nOptCnt) + "/Text").GetComponent<Text>().text			= string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue((int)GearAttrType.MAX_HP, heroGear.MaxHp));
			nOptCnt																					+= 1;
		}
		
		if (heroGear.MaxMp > 0)
		{
			trnfOptionCnd.Find("TextOpt" + (nOptCnt)).gameObject.SetActive(true);
			trnfOptionCnd.Find("TextOpt" + (nOptCnt)).GetComponent<Text>().text						= Config.instance.GetAttrName((int)GearAttrType.MAX_MP);
			trnfOptionCnd.Find("TextOpt" + (nOptCnt) + "/Text").GetComponent<Text>().text			= string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue((int)GearAttrType.MAX_MP, heroGear.MaxMp));
			nOptCnt																					+= 1;
		}
		
		if (heroGear.PhysicalOffense > 0)
		{
			trnfOptionCnd.Find("TextOpt" + (nOptCnt)).gameObject.SetActive(true);
			trnfOptionCnd.Find("TextOpt" + (nOptCnt)).GetComponent<Text>().text						= Config.instance.GetAttrName((int)GearAttrType.PHYSICAL_OFFENSE);
			trnfOptionCnd.Find("TextOpt" + (nOptCnt) + "/Text").GetComponent<Text>().text			= string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue((int)GearAttrType.PHYSICAL_OFFENSE, heroGear.PhysicalOffense));
			nOptCnt																					+= 1;
		}
		
		if (heroGear.MagicalOffense > 0)
		{
			trnfOptionCnd.Find("TextOpt" + (nOptCnt)).gameObject.SetActive(true);
			trnfOptionCnd.Find("TextOpt" + (nOptCnt)).GetComponent<Text>().text						= Config.instance.GetAttrName((int)GearAttrType.MAGICAL_OFFENSE);
			trnfOptionCnd.Find("TextOpt" + (nOptCnt) + "/Text").GetComponent<Text>().text			= string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue((int)GearAttrType.MAGICAL_OFFENSE, heroGear.MagicalOffense));
			nOptCnt																					+= 1;
		}
		
		if (heroGear.PhysicalDefense > 0)
		{
			trnfOptionCnd.Find("TextOpt" + (nOptCnt)).gameObject.SetActive(true);
			trnfOptionCnd.Find("TextOpt" + (nOptCnt)).GetComponent<Text>().text						= Config.instance.GetAttrName((int)GearAttrType.PHYSICAL_DEFENSE);
			trnfOptionCnd.Find("TextOpt" + (nOptCnt) + "/Text").GetComponent<Text>().text			= string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue((int)GearAttrType.PHYSICAL_DEFENSE, heroGear.PhysicalDefense));
			nOptCnt																					+= 1;
		}
		
		if (heroGear.MagicalDefense > 0)
		{
			trnfOptionCnd.Find("TextOpt" + (nOptCnt)).gameObject.SetActive(true);
			trnfOptionCnd.Find("TextOpt" + (nOptCnt)).GetComponent<Text>().text						= Config.instance.GetAttrName((int)GearAttrType.MAGICAL_DEFENSE);
			trnfOptionCnd.Find("TextOpt" + (nOptCnt) + "/Text").GetComponent<Text>().text			= string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue((int)GearAttrType.MAGICAL_DEFENSE, heroGear.MagicalDefense));
			nOptCnt																					+= 1;
		}
		
		if (heroGear.Accuracy > 0)
		{
			trnfOptionCnd.Find("TextOpt" + (nOptCnt)).gameObject.SetActive(true);
			trnfOptionCnd.Find("TextOpt" + (nOptCnt)).GetComponent<Text>().text						= Config.instance.GetAttrName((int)GearAttrType.ACCURACY);
			trnfOptionCnd.Find("TextOpt" + (nOptCnt) + "/Text").GetComponent<Text>().text			= string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(11, heroGear.Accuracy));
			nOptCnt																					+= 1;
		}
		
		if (heroGear.Dodge > 0)
		{
			trnfOptionCnd.Find("TextOpt" + (nOptCnt)).gameObject.SetActive(true);
			trnfOptionCnd.Find("TextOpt" + (nOptCnt)).GetComponent<Text>().text						= Config.instance.GetAttrName(12);
			trnfOptionCnd.Find("TextOpt" + (nOptCnt) + "/Text").GetComponent<Text>().text			= string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(12, heroGear.Dodge));
			nOptCnt																					+= 1;
		}
		
		if (heroGear.Critical > 0)
		{
			trnfOptionCnd.Find("TextOpt" + (nOptCnt)).gameObject.SetActive(true);
			trnfOptionCnd.Find("TextOpt" + (nOptCnt)).GetComponent<Text>().text						= Config.instance.GetAttrName((int)GearAttrType.CRITICAL);
			trnfOptionCnd.Find("TextOpt" + (nOptCnt) + "/Text").GetComponent<Text>().text			= string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(13, heroGear.Critical));
			nOptCnt																					+= 1;
		}
		
		if (heroGear.Block > 0)
		{
			trnfOptionCnd.Find("TextOpt" + (nOptCnt)).gameObject.SetActive(true);
			trnfOptionCnd.Find("TextOpt" + (nOptCnt)).GetComponent<Text>().text						= Config.instance.GetAttrName((int)GearAttrType.BLOCK);
			trnfOptionCnd.Find("TextOpt" + (nOptCnt) + "/Text").GetComponent<Text>().text			= string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(14, heroGear.Block));
			nOptCnt																					+= 1;
		}
		
		if (heroGear.AttackSpeed > 0)
		{
			Debug.Log(heroGear.AttackSpeed);
			trnfOptionCnd.Find("TextOpt" + (nOptCnt)).gameObject.SetActive(true);
			trnfOptionCnd.Find("TextOpt" + (nOptCnt)).GetComponent<Text>().text						= Config.instance.GetAttrName((int)GearAttrType.ATTACK_SPEED);
			trnfOptionCnd.Find("TextOpt" + (nOptCnt) + "/Text").GetComponent<Text>().text			= string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue((int)GearAttrType.ATTACK_SPEED, heroGear.AttackSpeed));
			nOptCnt																					+= 1;
		}
		
		if (heroGear.MoveSpeed > 0)
		{
			trnfOptionCnd.Find("TextOpt" + (nOptCnt)).gameObject.SetActive(true);
			trnfOptionCnd.Find("TextOpt" + (nOptCnt)).GetComponent<Text>().text						= Config.instance.GetAttrName((int)GearAttrType.MOVE_SPEED);
			trnfOptionCnd.Find("TextOpt" + (nOptCnt) + "/Text").GetComponent<Text>().text			= string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue((int)GearAttrType.MOVE_SPEED, heroGear.MoveSpeed));
			nOptCnt																					+= 1;
		}
		
		if (heroGear.PhysicalOffenseAmp > 0)
		{
			trnfOptionCnd.Find("TextOpt" + (nOptCnt)).gameObject.SetActive(true);
			trnfOptionCnd.Find("TextOpt" + (nOptCnt)).GetComponent<Text>().text						= Config.instance.GetAttrName((int)GearAttrType.PHYSICAL_OFFENSE_AMP);
			trnfOptionCnd.Find("TextOpt" + (nOptCnt) + "/Text").GetComponent<Text>().text			= string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue((int)GearAttrType.PHYSICAL_OFFENSE_AMP, heroGear.PhysicalOffenseAmp));
			nOptCnt																					+= 1;
		}
		
		if (heroGear.MagicalOffenseAmp > 0)
		{
			trnfOptionCnd.Find("TextOpt" + (nOptCnt)).gameObject.SetActive(true);
			trnfOptionCnd.Find("TextOpt" + (nOptCnt)).GetComponent<Text>().text						= Config.instance.GetAttrName((int)GearAttrType.MAGICAL_OFFENSE_AMP);
			trnfOptionCnd.Find("TextOpt" + (nOptCnt) + "/Text").GetComponent<Text>().text			= string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue((int)GearAttrType.MAGICAL_OFFENSE_AMP, heroGear.MagicalOffenseAmp));
			nOptCnt																					+= 1;
		}
		
		if (heroGear.PhysicalDefenseAmp > 0)
		{
			trnfOptionCnd.Find("TextOpt" + (nOptCnt)).gameObject.SetActive(true);
			trnfOptionCnd.Find("TextOpt" + (nOptCnt)).GetComponent<Text>().text						= Config.instance.GetAttrName((int)GearAttrType.PHYSICAL_DEFENSE_AMP);
			trnfOptionCnd.Find("TextOpt" + (nOptCnt) + "/Text").GetComponent<Text>().text			= string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue((int)GearAttrType.PHYSICAL_DEFENSE_AMP, heroGear.PhysicalDefenseAmp));
			nOptCnt																					+= 1;
		}
		
		if (heroGear.MagicalDefenseAmp > 0)
		{
			trnfOptionCnd.Find("TextOpt" + (nOptCnt)).gameObject.SetActive(true);
			trnfOptionCnd.Find("TextOpt" + (nOptCnt)).GetComponent<Text>().text						= Config.instance.GetAttrName((int)GearAttrType.MAGICAL_DEFENSE_AMP);
			trnfOptionCnd.Find("TextOpt" + (nOptCnt) + "/Text").GetComponent<Text>().text			= string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue((int)GearAttrType.MAGICAL_DEFENSE_AMP, heroGear.MagicalDefenseAmp));
			nOptCnt																					+= 1;
		}
		
		if (heroGear.HpAmp > 0)
		{
			trnfOptionCnd.Find("TextOpt" + (nOptCnt)).gameObject.SetActive(true);
			trnfOptionCnd.Find("TextOpt" + (nOptCnt)).GetComponent<Text>().text						= Config.instance.GetAttrName((int)GearAttrType.HP_AMP);
			trnfOptionCnd.Find("TextOpt" + (nOptCnt) + "/Text").GetComponent<Text>().text			= string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(19, heroGear.HpAmp));
			nOptCnt																					+= 1;
		}
		
		// Ultimate gear appends its normal enchant rate to the options heading.
		if (heroGear.Gear.IsUltimateGear)
		{
			trnfOptionCnd.GetComponent<Text>().text			= Config.instance.Dic["A03_TXT_056"] + " " + string.Format(Config.instance.Dic["A03_TXT_496"], heroGear.GetUltimateNormalEnchantRate());
		}
		else
		{
			trnfOptionCnd.GetComponent<Text>().text			= Config.instance.Dic["A03_TXT_056"];
		}
		// Number of magic powder the gear gives when disassembled.
		trnfEquipment.Find("TextDisassemble/Text").GetComponent<Text>().text							= heroGear.MagicPowderCount.ToString("#,##0");
		
		Transform				trnfRareOptClone	= m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionChange");

		trnfRareOptClone.GetComponent<Text>().text													= Config.instance.Dic["A03_TXT_076"];

		// DestroyImmediate takes effect at once, so GetChild(0) returns a new child on each pass;
		// with the deferred Destroy the same child would be returned every time.
		int				nCntClone			= trnfRareOptClone.childCount;
	
		for (int i = 0; i < nCntClone; i++)
		{
			DestroyImmediate(trnfRareOptClone.GetChild(0).gameObject);
		}

		if (bInven)
		{
			trnfRareOptClone.gameObject.SetActive(true);

			int				nSlotId				= heroGear.EquippedSlotId;
				
			HeroGear		equippedGear		= m_character.GetEquippedHeroGear(nSlotId);
			HeroGear		equippedGear2		= null;
					
			// Unlike the grid arrow, the comparison here uses slot 3 or 5 only when slot 2 or 4 is
			// empty.
			if (nSlotId == 2 || nSlotId == 4)
			{
				equippedGear2					= m_character.GetEquippedHeroGear(nSlotId+1);

				if (equippedGear == null && equippedGear2 != null)
				{
					equippedGear				= equippedGear2;
				}
			}
						
			// With nothing equipped in that slot, the comparison block and its divider are hidden.
			if (equippedGear == null)
			{
				trnfRareOptClone.gameObject.SetActive(false);
				m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/ImageSplit1").gameObject.SetActive(false);
			}
			else
			{
				trnfRareOptClone.gameObject.SetActive(true);
				m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/ImageSplit1").gameObject.SetActive(true);
				
				// Green for gains and red for losses, passed to MakeTextOptRare, which chooses by
				// the sign of the difference.
				string	sUp			= "74E521";
				string	sDn			= "FF0000";
				float	fTmp		= 0;
				
				// Each stat row is added only when the difference is nonzero, so identical gear
				// produces an empty comparison block.
				fTmp 				= heroGear.TotalStrength - equippedGear.TotalStrength;
	
				if (fTmp != 0)		MakeTextOptRare(trnfRareOptClone, (int)GearAttrType.STRENGTH,				fTmp, sUp, sDn);
				
				fTmp 				= heroGear.TotalAgility - equippedGear.TotalAgility;

				if (fTmp != 0)		MakeTextOptRare(trnfRareOptClone, (int)GearAttrType.AGILITY,				fTmp, sUp, sDn);
				
				fTmp				= heroGear.TotalIntelligence - equippedGear.TotalIntelligence;
				
				if (fTmp != 0)		MakeTextOptRare(trnfRareOptClone, (int)GearAttrType.INTELLIGENCE,			fTmp, sUp, sDn);
				
				fTmp				= heroGear.TotalStamina - equippedGear.TotalStamina;
				
				if (fTmp != 0)		MakeTextOptRare(trnfRareOptClone, (int)GearAttrType.STAMINA,				fTmp, sUp, sDn);
				
				fTmp				= heroGear.TotalMaxHp - equippedGear.TotalMaxHp;
				
				if (fTmp != 0)		MakeTextOptRare(trnfRareOptClone, (int)GearAttrType.MAX_HP,				fTmp, sUp, sDn);
				
				fTmp				= heroGear.TotalMaxMp - equippedGear.TotalMaxMp;
				
				if (fTmp != 0)		MakeTextOptRare(trnfRareOptClone, (int)GearAttrType.MAX_MP,				fTmp, sUp, sDn);
				
				fTmp				= heroGear.TotalPhysicalOffense - equippedGear.TotalPhysicalOffense;
				
				if (fTmp != 0)		MakeTextOptRare(trnfRareOptClone, (int)GearAttrType.PHYSICAL_OFFENSE,		fTmp, sUp, sDn);
				
				fTmp				= heroGear.TotalMagicalOffense - equippedGear.TotalMagicalOffense;
				
				if (fTmp != 0)		MakeTextOptRare(trnfRareOptClone, (int)GearAttrType.MAGICAL_OFFENSE, 		fTmp, sUp, sDn);
				
				fTmp				= heroGear.TotalPhysicalDefense - equippedGear.TotalPhysicalDefense;
				
				if (fTmp != 0)		MakeTextOptRare(trnfRareOptClone, (int)GearAttrType.PHYSICAL_DEFENSE, 	fTmp, sUp, sDn);
				
				fTmp				= heroGear.TotalMagicalDefense - equippedGear.TotalMagicalDefense;
				
				if (fTmp != 0)		MakeTextOptRare(trnfRareOptClone, (int)GearAttrType.MAGICAL_DEFENSE, 		fTmp, sUp, sDn);
				
				fTmp				= heroGear.TotalAccuracy - equippedGear.TotalAccuracy;
				
				if (fTmp != 0)		MakeTextOptRare(trnfRareOptClone, (int)GearAttrType.ACCURACY, 			fTmp, sUp, sDn);
				
				fTmp				= heroGear.TotalDodge - equippedGear.TotalDodge;
				
				if (fTmp != 0)		MakeTextOptRare(trnfRareOptClone, (int)GearAttrType.DODGE, 				fTmp, sUp, sDn);
				
				fTmp				= heroGear.TotalCritical - equippedGear.TotalCritical;
				
				if (fTmp != 0)		MakeTextOptRare(trnfRareOptClone, (int)GearAttrType.CRITICAL, 			fTmp, sUp, sDn);

				fTmp				= heroGear.TotalBlock - equippedGear.TotalBlock;
				
				if (fTmp != 0)		MakeTextOptRare(trnfRareOptClone, (int)GearAttrType.BLOCK, 				fTmp, sUp, sDn);
				
				fTmp				= heroGear.TotalAttackSpeed - equippedGear.TotalAttackSpeed;
				
				if (fTmp != 0)		MakeTextOptRare(trnfRareOptClone, (int)GearAttrType.ATTACK_SPEED, 		fTmp, sUp, sDn);
				
				fTmp				= heroGear.TotalMoveSpeed - equippedGear.TotalMoveSpeed;
				
				if (fTmp != 0)		MakeTextOptRare(trnfRareOptClone, (int)GearAttrType.MOVE_SPEED, 			fTmp, sUp, sDn);
				
				// Amplification totals are fractions and are scaled by 10000 before formatting;
				// 0.05 against 0.02 gives 0.03, passed on as 300.
				fTmp				= (heroGear.TotalPhysicalOffenseAmp - equippedGear.TotalPhysicalOffenseAmp) * 10000;
				
				if (fTmp != 0)		MakeTextOptRare(trnfRareOptClone, (int)GearAttrType.PHYSICAL_OFFENSE_AMP,	fTmp, sUp, sDn);
				
				fTmp				= (heroGear.TotalMagicalOffenseAmp - equippedGear.TotalMagicalOffenseAmp) * 10000;
				
				if (fTmp != 0)		MakeTextOptRare(trnfRareOptClone, (int)GearAttrType.MAGICAL_OFFENSE_AMP, 	fTmp, sUp, sDn);
				
				fTmp				= (heroGear.TotalHpAmp - equippedGear.TotalHpAmp) * 10000;
				
				if (fTmp != 0)		MakeTextOptRare(trnfRareOptClone, (int)GearAttrType.HP_AMP, 				fTmp, sUp, sDn);
				
				fTmp				= (heroGear.TotalMpAmp - equippedGear.TotalMpAmp) * 10000;
				
				if (fTmp != 0)		MakeTextOptRare(trnfRareOptClone, (int)GearAttrType.MP_AMP, 				fTmp, sUp, sDn);
				
				fTmp				= heroGear.TotalHpPerSecond - equippedGear.TotalHpPerSecond;
				
				if (fTmp != 0)		MakeTextOptRare(trnfRareOptClone, (int)GearAttrType.HP_PER_SECOND, 		fTmp, sUp, sDn);
				
				fTmp				= heroGear.TotalMpPerSecond - equippedGear.TotalMpPerSecond;
				
				if (fTmp != 0)		MakeTextOptRare(trnfRareOptClone, (int)GearAttrType.MP_PER_SECOND, 		fTmp, sUp, sDn);
				
				fTmp				= heroGear.TotalHpPerHit - equippedGear.TotalHpPerHit;
				
				if (fTmp != 0)		MakeTextOptRare(trnfRareOptClone, (int)GearAttrType.HP_PER_HIT, 			fTmp, sUp, sDn);
				
				fTmp				= heroGear.TotalMpPerHit - equippedGear.TotalMpPerHit;
				
				if (fTmp != 0)		MakeTextOptRare(trnfRareOptClone, (int)GearAttrType.MP_PER_HIT, 			fTmp, sUp, sDn);
				
				fTmp				= heroGear.TotalAddDamage - equippedGear.TotalAddDamage;

				if (fTmp != 0)		MakeTextOptRare(trnfRareOptClone, (int)GearAttrType.ADD_DAMAGE, 			fTmp, sUp, sDn);
				
				fTmp				= heroGear.TotalDamageReduction - equippedGear.TotalDamageReduction;

				if (fTmp != 0)		MakeTextOptRare(trnfRareOptClone, (int)GearAttrType.DAMAGE_REDUCTION, 		fTmp, sUp, sDn);
				
				fTmp				= heroGear.TotalOptDamageReflex - equippedGear.TotalOptDamageReflex;

				if (fTmp != 0)		MakeTextOptRare(trnfRareOptClone, (int)GearAttrType.DAMAGE_REFLEX, 		fTmp, sUp, sDn);
				
				fTmp				= heroGear.TotalAllStat - equippedGear.TotalAllStat;
				
				if (fTmp != 0)		MakeTextOptRare(trnfRareOptClone, (int)GearAttrType.ALL_STAT, 			fTmp, sUp, sDn);
				
				fTmp				= (heroGear.TotalPhysicalDefenseAmp - equippedGear.TotalPhysicalDefenseAmp) * 10000;

				if (fTmp != 0)		MakeTextOptRare(trnfRareOptClone, (int)GearAttrType.PHYSICAL_DEFENSE_AMP, fTmp, sUp, sDn);

				fTmp				= (heroGear.TotalMagicalDefenseAmp - equippedGear.TotalMagicalDefenseAmp) * 10000;
				
				if (fTmp != 0)		MakeTextOptRare(trnfRareOptClone, (int)GearAttrType.MAGICAL_DEFENSE_AMP, fTmp, sUp, sDn);
			}
		}
		
		Transform				trnfRareOpt			= m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionRare");

		trnfRareOpt.GetComponent<Text>().text										= Config.instance.Dic["A03_TXT_109"];
		
		// Removes every child from the last down to index 1; index 0 stays. The rows are then
		// rebuilt from this gear's rare options.
		int				nCnt3P				= trnfRareOpt.childCount;
		
		for (int i = nCnt3P - 1; i > 0; i--)
		{
			Transform					tmpTrns				= trnfRareOpt.GetChild(i);
			DestroyImmediate(tmpTrns.gameObject);
		}
		
		// The "none" text is hidden first and turned back on below only if no option row was
		// added.
		trnfRareOpt.Find("TextNo").gameObject.SetActive(false);
		
		if (heroGear.OptStrength	> 0)			MakeTextOptRare(trnfRareOpt, (int)GearAttrType.STRENGTH, 	heroGear.OptStrength);
		if (heroGear.OptAgility		> 0)			MakeTextOptRare(trnfRareOpt, (int)GearAttrType.AGILITY,		heroGear.OptAgility);
		if (heroGear.OptIntelligence> 0)			MakeTextOptRare(trnfRareOpt, (int)GearAttrType.INTELLIGENCE,heroGear.OptIntelligence);
		if (heroGear.OptStamina		> 0)			MakeTextOptRare(trnfRareOpt, (int)GearAttrType.STAMINA,		heroGear.OptStamina);
		
		if (heroGear.OptMaxHp		> 0)			MakeTextOptRare(trnfRareOpt, (int)GearAttrType.MAX_HP,		heroGear.OptMaxHp);
		if (heroGear.OptMaxMp		> 0)			MakeTextOptRare(trnfRareOpt, (int)GearAttrType.MAX_MP,		heroGear.OptMaxMp);
		
		if (heroGear.OptPhysicalOffense	> 0)		MakeTextOptRare(trnfRareOpt, (int)GearAttrType.PHYSICAL_OFFENSE,heroGear.OptPhysicalOffense);
		if (heroGear.OptMagicalOffense	> 0)		MakeTextOptRare(trnfRareOpt, (int)GearAttrType.MAGICAL_OFFENSE, heroGear.OptMagicalOffense);
		
		if (heroGear.OptPhysicalDefense	> 0)		MakeTextOptRare(trnfRareOpt, (int)GearAttrType.PHYSICAL_DEFENSE,heroGear.OptPhysicalDefense);
		if (heroGear.OptMagicalDefense	> 0)		MakeTextOptRare(trnfRareOpt, (int)GearAttrType.MAGICAL_DEFENSE, heroGear.OptMagicalDefense);
		
		if (heroGear.OptAccuracy	> 0)			MakeTextOptRare(trnfRareOpt, (int)GearAttrType.ACCURACY,	heroGear.OptAccuracy);
		if (heroGear.OptDodge		> 0)			MakeTextOptRare(trnfRareOpt, (int)GearAttrType.DODGE,		heroGear.OptDodge);
		if (heroGear.OptCritical	> 0)			MakeTextOptRare(trnfRareOpt, (int)GearAttrType.CRITICAL, 	heroGear.OptCritical);
		if (heroGear.OptBlock		> 0)			MakeTextOptRare(trnfRareOpt, (int)GearAttrType.BLOCK, 		heroGear.OptBlock);
		if (heroGear.OptAttackSpeed	> 0)			MakeTextOptRare(trnfRareOpt, (int)GearAttrType.ATTACK_SPEED,heroGear.OptAttackSpeed);
		if (heroGear.OptMoveSpeed	> 0)			MakeTextOptRare(trnfRareOpt, (int)GearAttrType.MOVE_SPEED, 	heroGear.OptMoveSpeed);
		
		if (heroGear.OptPhysicalOffenseAmp	>0)		MakeTextOptRare(trnfRareOpt, (int)GearAttrType.PHYSICAL_OFFENSE_AMP,	heroGear.OptPhysicalOffenseAmp);
		if (heroGear.OptMagicalOffenseAmp	>0)		MakeTextOptRare(trnfRareOpt, (int)GearAttrType.MAGICAL_OFFENSE_AMP, 	heroGear.OptMagicalOffenseAmp);
		if (heroGear.OptHpAmp		>0)				MakeTextOptRare(trnfRareOpt, (int)GearAttrType.HP_AMP,			heroGear.OptHpAmp);
		if (heroGear.OptMpAmp		>0)				MakeTextOptRare(trnfRareOpt, (int)GearAttrType.MP_AMP,			heroGear.OptMpAmp);
		
		if (heroGear.OptHpPerSecond	>0)				MakeTextOptRare(trnfRareOpt, (int)GearAttrType.HP_PER_SECOND,	heroGear.OptHpPerSecond);
		if (heroGear.OptMpPerSecond	>0)				MakeTextOptRare(trnfRareOpt, (int)GearAttrType.MP_PER_SECOND,	heroGear.OptMpPerSecond);
		
		if (heroGear.OptHpPerHit	>0)				MakeTextOptRare(trnfRareOpt, (int)GearAttrType.HP_PER_HIT,		heroGear.OptHpPerHit);
		if (heroGear.OptMpPerHit	>0)				MakeTextOptRare(trnfRareOpt, (int)GearAttrType.MP_PER_HIT,		heroGear.OptMpPerHit);
		
		if (heroGear.OptAddDamage	>0)				MakeTextOptRare(trnfRareOpt, (int)GearAttrType.ADD_DAMAGE,		heroGear.OptAddDamage);
		if (heroGear.OptDamageReduction	>0)			MakeTextOptRare(trnfRareOpt, (int)GearAttrType.DAMAGE_REDUCTION,heroGear.OptDamageReduction);
		if (heroGear.OptDamageReflex>0)				MakeTextOptRare(trnfRareOpt, (int)GearAttrType.DAMAGE_REFLEX,	heroGear.OptDamageReflex);
		
		if (heroGear.OptAllStat		>0)				MakeTextOptRare(trnfRareOpt, (int)GearAttrType.ALL_STAT,		heroGear.OptAllStat);
		
		if (heroGear.OptPhysicalDefenseAmp >0)		MakeTextOptRare(trnfRareOpt, (int)GearAttrType.PHYSICAL_DEFENSE_AMP,heroGear.OptPhysicalDefenseAmp);
		if (heroGear.OptMagicalDefenseAmp >0)		MakeTextOptRare(trnfRareOpt, (int)GearAttrType.MAGICAL_DEFENSE_AMP, heroGear.OptMagicalDefenseAmp);
		

		// The "none" text shows while the container holds fewer than 2 children in total, counting
		// "TextNo".
		if (trnfRareOpt.childCount < 2)				trnfRareOpt.Find("TextNo").gameObject.SetActive(true);

		Transform				trnfRandomOpt			= m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content");
		Transform				trnfRandomAttr			= trnfRandomOpt.Find("TextOptionAttr");

		// Attribute-enchant block: heading with current and maximum level, then up to two
		// attribute rows.
		if (heroGear.attrEnchantEnabled)
		{
			// The maximum level comes from the grade table row matching this gear's grade.
			int			nMaxAttrEnchantLevel			= Config.instance.GradeList.Find(a => (a.GradeId == heroGear.Grade)).MaxGearAttrEnchantLevel;
			
			trnfRandomAttr.GetComponent<Text>().text	= string.Format(Config.instance.Dic["A03_TXT_138"], heroGear.AttrEnchantLevel, nMaxAttrEnchantLevel);
			trnfRandomAttr.gameObject.SetActive(true);
			trnfRandomOpt.Find("ImageSplit2").gameObject.SetActive(true);
			
			// Level 0 shows only the "none" text and hides both attribute rows.
			if (heroGear.AttrEnchantLevel == 0)
			{
				trnfRandomAttr.Find("TextNo").gameObject.SetActive(true);

				for (int i = 0; i < 2; i++)
				{
					trnfRandomAttr.Find("TextAttr" + i).gameObject.SetActive(false);
				}
			}
			else
			{
				trnfRandomAttr.Find("TextNo").gameObject.SetActive(false);

				List<GearAttrEnchantLevelAttr>		listEnchantAttr		= heroGear.GetGearAttrEnchantLevelAttrList();

				// Two fixed rows, TextAttr0 and TextAttr1; entries beyond the second are not shown
				// and unused rows are hidden.
				for (int i = 0; i < 2; i++)
				{
					
					if (i < listEnchantAttr.Count)
					{
						trnfRandomAttr.Find("TextAttr" + i).gameObject.SetActive(true);
						trnfRandomAttr.Find("TextAttr" + i).GetComponent<Text>().text
																					= Config.instance.GetAttrName(listEnchantAttr[i].AttrId);

						// The icon name is "elem_" plus the gear type's enchant material item id
						// modulo 100, e.g. 3407 gives "elem_7".
						trnfRandomAttr.Find("TextAttr" + i +"/Image").GetComponent<Image>().sprite
						    														= Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "elem_" +
						    						Config.instance.GearTypeList.Find(a => (a.GearTypeId == heroGear.GearType)).AttrEnchantMaterialItemId % 100);
						trnfRandomAttr.Find("TextAttr" + i +"/Text").GetComponent<Text>().text
						    			= string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(listEnchantAttr[i].AttrId, listEnchantAttr[i].Value));
					}
					else
					{
						trnfRandomAttr.Find("TextAttr" + i).gameObject.SetActive(false);
					}
				}
			}
		}
		else
		{
			trnfRandomAttr.gameObject.SetActive(false);
			trnfRandomOpt.Find("ImageSplit2").gameObject.SetActive(false);
		}
		
		Transform				trnfRuneOpt				= trnfRandomOpt.Find("TextOptionPiercing");
		Grade					grade					= Config.instance.GradeList.Find(a => (a.GradeId == heroGear.Grade));
		
		// Runes show only when both the gear and its grade allow rune enchanting.
		if (heroGear.RuneEnchantEnabled && grade.RuneEnchantEnabled)
		{
			trnfRuneOpt.gameObject.SetActive(true);
			trnfRandomOpt.Find("ImageSplit3").gameObject.SetActive(true);
			
			trnfRuneOpt.GetComponent<Text>().text			= Config.instance.Dic["A03_TXT_401"];
			
			// The gear type decides how many sockets exist; rows TextP0 upward map to this list in
			// order.
			List<GearTypeRune>	listRune			= Config.instance.GearTypeRuneList.FindAll(a => (a.GearType == heroGear.GearType));
				
			trnfRandomOpt.Find("ImageSplit3").gameObject.SetActive(true);
			trnfRuneOpt.gameObject.SetActive(true);
			
			// Hides TextP rows from index listRune.Count upward, left over from a gear with more
			// sockets; with 2 runes, TextP2 onward are hidden.
			for (int i = listRune.Count; trnfRuneOpt.Find("TextP" + i) != null; i++)
			{
				trnfRuneOpt.Find("TextP" + i).gameObject.SetActive(false);
			}
			for (int i = 0; i < listRune.Count; i++)
			{
				Transform				trnfRuneClone			= trnfRuneOpt.Find("TextP" + i);
				trnfRuneClone.gameObject.SetActive(true);

				// A socket the gear has filled shows its value; an empty socket shows "0" with the
				// rune's attribute.
				HeroGearRune			heroGearRune			= heroGear.HeroGearRuneList.Find(a => a.RuneId == listRune[i].RuneId);

				if (heroGearRune != null)
				{
					trnfRuneClone.GetComponent<Text>().text		
																= Config.instance.GetAttrName(heroGearRune.AttrId);
					GearRune		gearRune					= Config.instance.GearRuneList.Find(a => (a.RuneId == heroGearRune.RuneId));
					trnfRuneClone.Find("Image").GetComponent<Image>().sprite
																= Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "socket_" + gearRune.MaterialItemId % 100);
					trnfRuneClone.Find("Text").GetComponent<Text>().text
																= Config.instance.FormatAttributeValue(heroGearRune.AttrId, heroGearRune.Value);
					
					// The maximum comes from the setting matching gear, grade and rune; no setting
					// or a maximum of 0 or below shows A05_TXT_236 instead.
					GearRuneEnchantSetting		gearRuneEnchantSetting	= Config.instance.GearRuneEnchantSettingList.Find(a => a.GearId == heroGear.GearId && a.Grade == heroGear.Grade
					                                                                                                      && a.RuneId == heroGearRune.RuneId);

					if (gearRuneEnchantSetting != null)
					{
						trnfRuneClone.Find("TextMax").GetComponent<Text>().text
								= string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(heroGearRune.AttrId, gearRuneEnchantSetting.MaxValue));

						if (gearRuneEnchantSetting.MaxValue <= 0)
						{
							trnfRuneClone.Find("TextMax").GetComponent<Text>().text
								= Config.instance.Dic["A05_TXT_236"];
						}
					}
					else
					{
						trnfRuneClone.Find("TextMax").GetComponent<Text>().text
								= Config.instance.Dic["A05_TXT_236"];
					}
				}
				else
				{
					GearRune		gearRune					= Config.instance.GearRuneList.Find(a => (a.RuneId == listRune[i].RuneId));
					trnfRuneClone.GetComponent<Text>().text
																= Config.instance.GetAttrName(gearRune.AttrId);
					trnfRuneClone.Find("Image").GetComponent<Image>().sprite
																= Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "socket_" + gearRune.MaterialItemId % 100);
					trnfRuneClone.Find("Text").GetComponent<Text>().text	= "0";
					
					GearRuneEnchantSetting		gearRuneEnchantSetting	= Config.instance.GearRuneEnchantSettingList.Find(a => a.GearId == heroGear.GearId && a.Grade == heroGear.Grade
					                                                                                                      && a.RuneId == listRune[i].RuneId);

					if (gearRuneEnchantSetting != null)
					{
						trnfRuneClone.Find("TextMax").GetComponent<Text>().text
								= string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(gearRune.AttrId, gearRuneEnchantSetting.MaxValue));

						if (gearRuneEnchantSetting.MaxValue <= 0)
						{
							trnfRuneClone.Find("TextMax").GetComponent<Text>().text
								= Config.instance.Dic["A05_TXT_236"];
						}
					}
					else
					{
						trnfRuneClone.Find("TextMax").GetComponent<Text>().text
								= Config.instance.Dic["A05_TXT_236"];
					}
				}
			
			}
		}
		else
		{
			trnfRuneOpt.gameObject.SetActive(false);
			trnfRandomOpt.Find("ImageSplit3").gameObject.SetActive(false);
		}

		Transform				trnfBlessOpt			= m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionBless");

		trnfBlessOpt.GetComponent<Text>().text				= Config.instance.Dic["A03_TXT_173"];
		
		// With no bless stat the bless block and its divider are hidden.
		if (heroGear.BlessAgility + heroGear.BlessIntelligence + heroGear.BlessStamina + heroGear.BlessStrength + heroGear.BlessCritical == 0)
		{
			trnfBlessOpt.gameObject.SetActive(false);
			m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/ImageSplit4").gameObject.SetActive(false);
		}
		else
		{
			trnfBlessOpt.gameObject.SetActive(true);
			m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/ImageSplit4").gameObject.SetActive(true);
			
			// Only one bless line exists: the first nonzero stat in the order strength, agility,
			// stamina, intelligence, critical is shown.
			if (heroGear.BlessStrength > 0)
			{
				trnfBlessOpt.Find("TextBless").GetComponent<Text>().text					= Config.instance.GetAttrName((int)GearAttrType.STRENGTH);
				trnfBlessOpt.Find("TextBless/Text").GetComponent<Text>().text				= string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue((int)GearAttrType.STRENGTH, heroGear.BlessStrength));
			}
			else if (heroGear.BlessAgility > 0)
			{
				trnfBlessOpt.Find("TextBless").GetComponent<Text>().text					= Config.instance.GetAttrName(2);
				trnfBlessOpt.Find("TextBless/Text").GetComponent<Text>().text				= string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(2, heroGear.BlessAgility));
			}
			else if (heroGear.BlessStamina > 0)
			{
				trnfBlessOpt.Find("TextBless").GetComponent<Text>().text					= Config.instance.GetAttrName(4);
				trnfBlessOpt.Find("TextBless/Text").GetComponent<Text>().text				= string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(4, heroGear.BlessStamina));
			}
			else if (heroGear.BlessIntelligence > 0)
			{
				trnfBlessOpt.Find("TextBless").GetComponent<Text>().text					= Config.instance.GetAttrName(3);
				trnfBlessOpt.Find("TextBless/Text").GetComponent<Text>().text				= string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(3, heroGear.BlessIntelligence));
			}
			else if (heroGear.BlessCritical > 0)
			{
				trnfBlessOpt.Find("TextBless").GetComponent<Text>().text					= Config.instance.GetAttrName((int)GearAttrType.CRITICAL);
				trnfBlessOpt.Find("TextBless/Text").GetComponent<Text>().text				= string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(13, heroGear.BlessCritical));
			}
		}
		
		Transform		trnfOption							= m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionUltimate");
		// Ultimate options are the type 4 rows for this gear at its current awakening level.
		List<UltimateAwakeLevelAttr>	listAttr			= Config.instance.UltimateAwakeLevelAttrList.FindAll(level => (level.GearId == heroGear.GearId && level.AwakeLevel == heroGear.AwakeningLevel && level.Type == 4));
		
		if (heroGear.Gear.IsUltimateGear == false
		    || listAttr == null || listAttr.Count == 0)
		{
			trnfOption.gameObject.SetActive(false);
			m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/ImageSplit5").gameObject.SetActive(false);
		}
		else
		{
			trnfOption.gameObject.SetActive(true);
			m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/ImageSplit5").gameObject.SetActive(true);
			
			trnfOption.Find("Button").gameObject.SetActive(false);
			
			if (heroGear.AwakeningLevel > 0)
			{
				// The heading shows the awakening level prefix only above 0.
				trnfOption.GetComponent<Text>().text		= string.Format(Config.instance.Dic["A03_TXT_449"], heroGear.AwakeningLevel) + Config.instance.Dic["A03_TXT_450"];
			}
			else
			{
				trnfOption.GetComponent<Text>().text							= Config.instance.Dic["A03_TXT_450"];
			}

			
			// Rows are sorted by AttrId ascending so the order is the same every time.
			listAttr.Sort(delegate(UltimateAwakeLevelAttr a, UltimateAwakeLevelAttr b)
			{
				if (a.AttrId > b.AttrId)			return 1;
				else if (a.AttrId < b.AttrId)		return -1;
				return 0;
			});
			
			// All child rows are hidden first, then the first listAttr.Count children are filled
			// in order.
			for (int cAt = 0; cAt < trnfOption.childCount; cAt++)
			{
				trnfOption.GetChild(cAt).gameObject.SetActive(false);
			}

			for (int cnt = 0; cnt < listAttr.Count; cnt++)
			{
				Transform			trnfSlot			= trnfOption.GetChild(cnt);
				
				if (trnfSlot == null)	continue;
				
				trnfSlot.gameObject.SetActive(true);
				trnfSlot.GetComponent<Text>().text		= Config.instance.GetAttrName(listAttr[cnt].AttrId);
				trnfSlot.Find("Text").GetComponent<Text>().text
														= Config.instance.GetAttrName(listAttr[cnt].AttrId);
				// The same Text is written twice; the formatted value replaces the attribute name
				// set just before.
				trnfSlot.Find("Text").GetComponent<Text>().text
														= Config.instance.FormatAttributeValue(listAttr[cnt].AttrId,
																	heroGear.GetUltimateOption(listAttr[cnt].AttrId));
				// 최대 할 수 있는거
				trnfSlot.Find("TextMax").GetComponent<Text>().text
						= string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(listAttr[cnt].AttrId,
						                                                                                         listAttr[cnt].AttrMaxValue));
			}
		}
		
		trnfOption = m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionGem");
		// Gem options are the type 5 rows for the same gear and awakening level, drawn into TextP0
		// upward.
		listAttr = Config.instance.UltimateAwakeLevelAttrList.FindAll(level => (level.GearId == heroGear.GearId && level.AwakeLevel == heroGear.AwakeningLevel && level.Type == 5));

		if (heroGear.Gear.IsUltimateGear == false || listAttr == null || listAttr.Count == 0)
		{
			trnfOption.gameObject.SetActive(false);
			m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/ImageSplit6").gameObject.SetActive(false);
		}
		else
		{
			trnfOption.gameObject.SetActive(true);
			m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/ImageSplit6").gameObject.SetActive(true);
			trnfOption.Find("Button").gameObject.SetActive(false);

			if (heroGear.AwakeningLevel > 0)
			{
				trnfOption.GetComponent<Text>().text	= string.Format(Config.instance.Dic["A03_TXT_449"], heroGear.AwakeningLevel) + Config.instance.Dic["A03_TXT_451"];
			}
			else
			{
				trnfOption.GetComponent<Text>().text	= Config.instance.Dic["A03_TXT_451"];
			}
			
			listAttr.Sort(delegate(UltimateAwakeLevelAttr a, UltimateAwakeLevelAttr b)
			              {
				if (a.AttrId > b.AttrId)			return 1;
				else if (a.AttrId < b.AttrId)		return -1;
				return 0;
			} );
			
			for (int index = 0; index < listAttr.Count; index++)
			{
				Transform			trnfSlot				= trnfOption.Find("TextP" + index);
				trnfSlot.GetComponent<Text>().text			= Config.instance.GetAttrName(listAttr[index].AttrId);
				trnfSlot.Find("Text").GetComponent<Text>().text
															= Config.instance.FormatAttributeValue(listAttr[index].AttrId,
																heroGear.GetGemOption(listAttr[index].AttrId));

				trnfSlot.Find("TextMax").GetComponent<Text>().text
						= string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(listAttr[index].AttrId,
						                                                                                         listAttr[index].AttrMaxValue));
			}
		}
		// TextWeapon always receives the gear type name, even when the weapon rows are hidden for
		// GearType 200 and above.
		trnfEquipment.Find("Item/TextWeapon").GetComponent<Text>().text				= heroGear.GearTypeName;
	}
	
	/// <summary>
	/// Fills the stackable-item panel: name, icon and frame, job and level rows, owned mark, count,
	/// type, description, sell price and a stepper starting at 1.
	/// </summary>
	private void DisplayHeroItem(HeroItem heroItem, int nCount, bool bOwn)
	{
		// Opening the popup resets the move quantity to 1, so In or Out moves one item unless the
		// stepper is used.
		m_nItemCount			= 1;
		
		Transform				trnfItem			= m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo");
		
		trnfItem.Find("ItemName").GetComponent<Text>().text									= heroItem.Item.Name;
		
		if (heroItem.Item.ItemType == 22)
		{
			trnfItem.Find("Item/ImageEquipment").GetComponent<Image>().sprite				= Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + heroItem.ItemId / 10 * 10);
			trnfItem.Find("Item/ImageFrame").GetComponent<Image>().sprite					= Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + (heroItem.ItemId % 10).ToString("00"));
		}
		else
		{
			trnfItem.Find("Item/ImageEquipment").GetComponent<Image>().sprite				= Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + heroItem.Item.ItemId);
			// Non-type-22 items get the fixed "grd_01" frame here, while the grid slot uses the
			// item's grade.
			trnfItem.Find("Item/ImageFrame").GetComponent<Image>().sprite					= Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
		}
		
		trnfItem.Find("Item/TextJob").GetComponent<Text>().text								= Config.instance.Dic["A03_TXT_185"];
		trnfItem.Find("Item/TextJob/Text").GetComponent<Text>().text						= Config.instance.Dic["A03_TXT_213"];

		// The level row turns red with the lock only when a required level exists and is above the
		// character's total level.
		if (heroItem.Item.CsRequiredHeroLevel.HasValue && m_character.TotalLevel < heroItem.Item.CsRequiredHeroLevel.GetValueOrDefault())
		{
			string				sTmpColor												= "FF0000";
			
			trnfItem.Find("Item/ImageItemLock").gameObject.SetActive(true);
			trnfItem.Find("Item/TextLvl").GetComponent<Text>().text							= string.Format(Config.instance.Dic["A03_TXT_211"], sTmpColor, Config.instance.Dic["A03_TXT_186"]);
			trnfItem.Find("Item/TextLvl/Text").GetComponent<Text>().text					= string.Format(Config.instance.Dic["A03_TXT_211"], sTmpColor, string.Format(Config.instance.Dic["A03_TXT_059"], heroItem.Item.CsRequiredHeroLevel));
		}
		else
		{
			trnfItem.Find("Item/ImageItemLock").gameObject.SetActive(false);
			trnfItem.Find("Item/TextLvl").GetComponent<Text>().text							= Config.instance.Dic["A03_TXT_186"];
			trnfItem.Find("Item/TextLvl/Text").GetComponent<Text>().text					= string.Format(Config.instance.Dic["A03_TXT_059"], heroItem.Item.CsRequiredHeroLevel);
		}
		
		if (bOwn)		trnfItem.Find("Item/ImageBelong").gameObject.SetActive(true);
		else			trnfItem.Find("Item/ImageBelong").gameObject.SetActive(false);
		
		// The count comes from the selected slot, not from nCount.
		if (SelectedInventorySlot.Count > 0)
		{
			trnfItem.Find("Item/TextCount").gameObject.SetActive(true);
			trnfItem.Find("Item/TextCount").GetComponent<Text>().text						= SelectedInventorySlot.Count.ToString();
		}
		else
		{
			trnfItem.Find("Item/TextCount").gameObject.SetActive(false);
		}
		
		trnfItem.Find("Item/TextType").GetComponent<Text>().text							= heroItem.Item.ItemTypeName;
		trnfItem.Find("TextDescription").GetComponent<Text>().text							= heroItem.Item.Description;
		trnfItem.Find("SellDiv/TextSellPrice/Text").GetComponent<Text>().text				= heroItem.Item.SellingPrice.ToString("#,##0");

		trnfItem.Find("SellDiv/TextCount/Stepper/ButtonPlus").GetComponent<Button>().onClick.RemoveAllListeners();
		trnfItem.Find("SellDiv/TextCount/Stepper/ButtonMinus").GetComponent<Button>().onClick.RemoveAllListeners();
		
		// The stepper display and m_nItemCount both start at 1.
		trnfItem.Find("SellDiv/TextCount/Stepper/Text").GetComponent<Text>().text			= "1";
	}
	
	/// <summary>
	/// Raises the quantity by one up to the stack size and stores it in m_nItemCount. With a stack
	/// of 5 and the display at 5, the value stays 5.
	/// </summary>
	public void StepperPlus()
	{
		Text				tmpTxt			= m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextCount/Stepper/Text").GetComponent<Text>();
		HeroItem			heroItem		= SelectedInventorySlot.SlotItem as HeroItem;

		int					nTmpCnt			= SelectedInventorySlot.Count;
		int					nTmpCnt1		= int.Parse(tmpTxt.text);
		
		if(nTmpCnt1 < nTmpCnt)
		{
			nTmpCnt1++;
			
			tmpTxt.text					= nTmpCnt1.ToString();
		}
		
		m_nItemCount					= nTmpCnt1;

	}
	
	/// <summary>
	/// Lowers the quantity by one down to 1 and stores it in m_nItemCount; at 1 it stays 1.
	/// </summary>
	public void StepperMinus()
	{
		Text				tmpTxt			= m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo/SellDiv/TextCount/Stepper/Text").GetComponent<Text>();
		HeroItem			heroItem		= SelectedInventorySlot.SlotItem as HeroItem;

		int					nTmpCnt			= SelectedInventorySlot.Count;
		
		int					nTmpCnt1		= int.Parse(tmpTxt.text);
		
		if (nTmpCnt1 > 1)
		{
			nTmpCnt1--;
		

			tmpTxt.text					= nTmpCnt1.ToString();
		}
		
		m_nItemCount					= nTmpCnt1;
	}
	/// <summary>
	/// Adds one option row under trnfParant. Values of 0 or more use sColor1 and the A03_TXT_209
	/// format; negative values use sColor2, the A03_TXT_210 format and the absolute value, so -12
	/// is written as 12 in the loss colour. Both colours default to white.
	/// </summary>
	private void MakeTextOptRare(Transform trnfParant, int attrid, float nValue, string sColor1 = "FFFFFF", string sColor2 = "FFFFFF")
	{
		Transform				trnfOptClone		= (Transform)Instantiate(m_trnfOptPref, trnfParant.position, Quaternion.identity);
		RectTransform			rectTrnfOptClone	= trnfOptClone.GetComponent<RectTransform>();
		
		rectTrnfOptClone.SetParent(trnfParant);
		rectTrnfOptClone.anchoredPosition3D			= new Vector3(0,0,0);
		rectTrnfOptClone.offsetMax					= new Vector2(0,1);
		rectTrnfOptClone.offsetMin					= new Vector2(0,1);
		
		rectTrnfOptClone.localScale					= new Vector3(1,1,1);
		rectTrnfOptClone.localEulerAngles			= new Vector3(0,0,0);
		
		if (nValue >= 0)
		{
			trnfOptClone.GetComponent<Text>().text	= string.Format(Config.instance.Dic["A03_TXT_211"], sColor1, Config.instance.GetAttrName(attrid));
			trnfOptClone.Find("Text").GetComponent<Text>().text	= string.Format(Config.instance.Dic["A03_TXT_209"], sColor1, Config.instance.FormatAttributeValue(attrid, nValue));
		}
		else
		{
			trnfOptClone.GetComponent<Text>().text	= string.Format(Config.instance.Dic["A03_TXT_211"], sColor2, Config.instance.GetAttrName(attrid));
			trnfOptClone.Find("Text").GetComponent<Text>().text	= string.Format(Config.instance.Dic["A03_TXT_210"], sColor2, Config.instance.FormatAttributeValue(attrid, Mathf.Abs(nValue)));
		}
	}
	
	/// <summary>
	/// Blocked while the startup coroutines are still building inventory pages 1 and 2.
	/// </summary>
	public void OnArrangeInventory()
	{
		if (m_isInvenCreating)	return;
		
		OnPlaySound("BTN");
		ArrangeInventory(2);
	}
	
	/// <summary>
	/// Blocked while a warehouse page coroutine is running; the arrange request goes straight to
	/// GameUI.
	/// </summary>
	public void OnArrangeWarehouse()
	{
		if (m_isWarehouseCreating)	return;
		
		OnPlaySound("BTN");
		_gameUI.SendArrangeWarehouse();
	}
	
	/// <summary>
	/// Redraws every owned inventory slot, 0 to InventorySlotCount - 1; slots on pages not yet
	/// built are skipped inside UpdateInventorySlot.
	/// </summary>
	public void UpdateInventorySlotAll()
	{
		for (int i = 0; i < m_character.InventorySlotCount; i++)
		{
			UpdateInventorySlot(i);
		}
	}
	
	/// <summary>
	/// Redraws every owned warehouse slot in the same way.
	/// </summary>
	public void UpdateWarehouseSlotAll()
	{
		for (int i = 0; i < m_character.WarehouseSlotCount; i++)
		{
			UpdateWarehouseSlot(i);
		}
	}
	
	/// <summary>
	/// Redraws one inventory slot from the current list, for example after a move result. It also
	/// clears the busy flag, which re-enables slot clicks.
	/// </summary>
	public void UpdateInventorySlot(int nSlotNo)
	{
		m_bIsMoveItem = false;
		
		// The page is slot / 20; slot 47 lives in Grid2.
		Transform				trnfList				= m_trnfBg.Find("ImageInventory/List/Grid" + nSlotNo/20);

		// An empty grid means that page has not been built; it will be drawn from current data
		// when built.
		if (trnfList.childCount > 0)
		{
            Transform				trnfSlot				= trnfList.Find("InvenItem" + nSlotNo.ToString("000"));
            
            InventorySlot			inventorySlot			= m_character.InventoryList.Find
                                									(a => (a.SlotNo == nSlotNo));
            
            if (inventorySlot == null)
            {
				//	목록에서 제거
				ResetSlot(trnfSlot);
			}
			else
			{
				ResetSlot(trnfSlot);

				// Here every type other than 1 is drawn as an item.
				if (inventorySlot.SlotItemType == 1)		DisplayInventoryHeroGear(trnfSlot, inventorySlot);
				else										DisplayInventoryItem(trnfSlot, inventorySlot);
			}
		}
	}

	/// <summary>
	/// Called when a move fails, so clicks work again without any slot being redrawn.
	/// </summary>
	public void UpdateErrorSlot()
	{
		m_bIsMoveItem = false;
	}

	/// <summary>
	/// Warehouse counterpart of UpdateInventorySlot with 24 slots per page; it leaves the busy flag
	/// unchanged.
	/// </summary>
	public void UpdateWarehouseSlot(int nSlotNo)
	{
		
		// Slot 50 lives in Grid2, since 50 / 24 = 2.
		Transform				trnfList				= m_trnfBg.Find("ImageWarehouse/List/Grid" + nSlotNo/24);

		if (trnfList.childCount > 0)
		{
            Transform				trnfSlot				= trnfList.Find("WarehouseItem" + nSlotNo.ToString("000"));
            
            InventorySlot			inventorySlot			= m_character.WarehouseList.Find
                                									(a => (a.SlotNo == nSlotNo));
            
            if (inventorySlot == null)
            {
				//	목록에서 제거
				ResetSlot(trnfSlot);
			}
			else
			{
				ResetSlot(trnfSlot);
				
				if (inventorySlot.SlotItemType == 1)		DisplayWarehouseHeroGear(trnfSlot, inventorySlot);
				else										DisplayWarehouseItem(trnfSlot, inventorySlot);
			}
		}
	}
	
	/// <summary>
	/// Rewrites all four gold counters after a gold deposit or withdrawal.
	/// </summary>
	public void UpdateUserGold()
	{
		m_trnfBg.Find("Warehouse/ImageGold/Text").GetComponent<Text>().text						= m_character.WarehouseGold.ToString("#,##0");
		m_trnfBg.Find("Inventory/ImageGold/Text").GetComponent<Text>().text						= m_character.Gold.ToString("#,##0");
		
		m_trnfBg.Find("Warehouse/ImageBelongGold/Text").GetComponent<Text>().text				= m_character.WarehouseOwnGold.ToString("#,##0");
		m_trnfBg.Find("Inventory/ImageBelongGold/Text").GetComponent<Text>().text				= m_character.OwnGold.ToString("#,##0");
	}
	
	/// <summary>
	/// Clears every overlay a slot can show and restores the "grd_01" frame, so a reused slot shows
	/// nothing from its previous item.
	/// </summary>
	private void ResetSlot(Transform	trnfSlot)
	{
		trnfSlot.Find("ImageOption").gameObject.SetActive(false);
		trnfSlot.Find("ImageEquipment").gameObject.SetActive(false);
		trnfSlot.Find("ImageBelong").gameObject.SetActive(false);
		trnfSlot.Find("UpDown").gameObject.SetActive(false);
		trnfSlot.Find("ImageItemLock").gameObject.SetActive(false);
		trnfSlot.Find("TextCount").gameObject.SetActive(false);
		trnfSlot.Find("ImageItemDis").gameObject.SetActive(false);
		trnfSlot.Find("ImageItemDis/Image").gameObject.SetActive(false);
		trnfSlot.Find("Value").gameObject.SetActive(false);
		trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite					= Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
	}

	/// <summary>
	/// Opens the warehouse extension popup for a clicked locked slot and starts its per-frame
	/// refresh. The buttons are rewired each time because ButtonExtend captures this slot number.
	/// </summary>
	public void OpenExtendSlot(int nSlotNo)
	{		
		if (m_trnfExtSlot == null)	OnCreateWarehouseExtendPopup();
		
		m_trnfExtSlot.Find("PopupBackground/ButtonExtend").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfExtSlot.Find("PopupBackground/ButtonExtend").GetComponent<Button>().onClick.AddListener(delegate(){OnExtendWarehouseSlots(nSlotNo);});
		m_trnfExtSlot.Find("PopupBackground/ButtonCancel").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfExtSlot.Find("PopupBackground/ButtonCancel").GetComponent<Button>().onClick.AddListener(delegate(){CloseExtendSlot();});
		m_trnfExtSlot.Find("PopupBackground/ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfExtSlot.Find("PopupBackground/ButtonClose").GetComponent<Button>().onClick.AddListener(delegate(){CloseExtendSlot();});

		// Only slot numbers at or beyond the owned count open the popup.
		if (m_character.WarehouseSlotCount <= nSlotNo)
		{
			m_trnfExtSlot.gameObject.SetActive(true);
			
			m_nSlotNo	= nSlotNo;
			// Slots to add include every locked slot up to and including the clicked one: 60 owned
			// and slot 62 clicked gives 3.
			m_nExtCnt	= nSlotNo - m_character.WarehouseSlotCount + 1;
			
			m_trnfExtSlot.Find("PopupBackground/ImageBackground/TextExtSlot/Image/Text").GetComponent<Text>().text			= m_nExtCnt.ToString();
			
			DisplayExtendsReq();
			
			// Lets Update refresh the countdown and cost every frame until CloseExtendSlot clears
			// it.
			bTimer			= true;
		}
	}
	
	/// <summary>
	/// Receives inventory extension requests from the character popup, raises ExtendInvenSlots and
	/// closes that popup's extension view.
	/// </summary>
	private	void OnExtendInvenSlots(int nSlotNo)
	{
		ExtendInvenSlots(1, nSlotNo);
		m_popCharcPopupCtrl.CloseExtendSlot();
	}
	
	/// <summary>
	/// The value received is the clicked slot number, not a count, and ExtendSlots passes it on
	/// unchanged.
	/// </summary>
	private	void OnExtendWarehouseSlots(int nSlotCnt)
	{
		ExtendSlots(nSlotCnt);
		
		CloseExtendSlot();
	}
	
	/// <summary>
	/// Hides the popup and stops the per-frame refresh in Update.
	/// </summary>
	private void CloseExtendSlot()
	{
		m_trnfExtSlot.gameObject.SetActive(false);
		
		bTimer			= false;
	}

	/// <summary>
	/// Redraws the warehouse after an extension: the slot at the new count gets the add button, and
	/// newly owned slots are cleared walking backwards until the slot that had the add button.
	/// </summary>
	public void UpdateExtendWarehouseSlot()
	{
		
		int				nRow				= (m_character.WarehouseSlotCount - 1) / 24;
		
		// At 120 slots, all five pages, there is no next slot to show an add button.
		if (m_character.WarehouseSlotCount < 120)
		{
			Transform				trnfList				= m_trnfBg.Find("ImageWarehouse/List/Grid" + m_character.WarehouseSlotCount/24);
            Transform				trnfSlot				= trnfList.Find("WarehouseItem" + m_character.WarehouseSlotCount.ToString("000"));
                
            Image					imgItem					= trnfSlot.Find("ImageEquipment").GetComponent<Image>();

			imgItem.sprite											= Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "btn_add");
			imgItem.SetNativeSize();
		}
		
		int				nBeforeRow			= m_character.WarehouseSlotCount - 1;
		
		// Walking down from count - 1: with the count raised from 60 to 63, slots 62, 61 and 60
		// are cleared, and the loop stops after slot 60 because it held the old "btn_add" sprite.
		for (int nBfCnt = nBeforeRow; nBfCnt >= 0; nBfCnt--)
		{
			Transform				trnfList			= m_trnfBg.Find("ImageWarehouse/List/Grid" + nBfCnt/24);
            Transform				trnfSlot			= trnfList.Find("WarehouseItem" + nBfCnt.ToString("000"));
            Transform				trnfItem			= trnfSlot.Find("ImageEquipment");
            
            trnfItem.gameObject.SetActive(false);
            
			// Removes a NoticeMark left by CheckFreeWarehouseExtendSlot.
			if (trnfItem.childCount > 0)
			{
				Destroy(trnfItem.GetChild(0).gameObject);
			}
			
			// Restores the slot image size that SetNativeSize changed for the add or lock icons.
			trnfSlot.Find("ImageEquipment").GetComponent<RectTransform>().sizeDelta			= new Vector3(142f, 143f);
			
			if (trnfSlot.Find("ImageEquipment").GetComponent<Image>().sprite.name == "btn_add")
			{
				break;
			}
		}
		
		DisplayInventoryItemList();
		DisplayWarehouseItemList();
	}
	
	/// <summary>
	/// Inventory version of UpdateExtendWarehouseSlot with 20 slots per page and a 100-slot bound;
	/// it does not call SetNativeSize on the new add button.
	/// </summary>
	public void UpdateExtendWarehouseInvenSlot()
	{
		
		int				nRow				= (Config.instance.SelectedPlayCharacter.InventorySlotCount - 1) / 20;
		
		if (Config.instance.SelectedPlayCharacter.InventorySlotCount < 100)
		{
            Transform				trnfList				= m_trnfBg.Find("ImageInventory/List/Grid" + Config.instance.SelectedPlayCharacter.InventorySlotCount/20);
            Transform				trnfSlot				= trnfList.Find("InvenItem" + Config.instance.SelectedPlayCharacter.InventorySlotCount.ToString("000"));
                
            Image					imgItem					= trnfSlot.Find("ImageEquipment").GetComponent<Image>();

			imgItem.sprite											= Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "btn_add");
		}
		
		int				nBeforeRow			= Config.instance.SelectedPlayCharacter.InventorySlotCount - 1;
		
		for (int nBfCnt = nBeforeRow; nBfCnt >= 0; nBfCnt--)
		{
			Transform				trnfList			= m_trnfBg.Find("ImageInventory/List/Grid" + nBfCnt/20);
            Transform				trnfSlot			= trnfList.Find("InvenItem" + nBfCnt.ToString("000"));
            Transform				trnfItem			= trnfSlot.Find("ImageEquipment");
            
            trnfItem.gameObject.SetActive(false);
            
			if (trnfItem.childCount > 0)
			{
				Destroy(trnfItem.GetChild(0).gameObject);
			}
			
			trnfSlot.Find("ImageEquipment").GetComponent<RectTransform>().sizeDelta			= new Vector3(142f, 143f);
			
			if (trnfSlot.Find("ImageEquipment").GetComponent<Image>().sprite.name == "btn_add")
			{
				break;
			}
		}

        DisplayInventoryItemList();
        DisplayWarehouseItemList();
	}
	
	/// <summary>
	/// Refreshes the extension popup: countdown to the next free slot and the dia needed to extend
	/// up to m_nSlotNo. The step arithmetic matches CheckFreeWarehouseExtendSlot.
	/// </summary>
	private void DisplayExtendsReq()
	{
		int 	nLoginDurationTime	= (int)(m_character.WarehouseExtendLoginDuration + (Time.realtimeSinceStartup - m_character.WarehouseRealtimeSinceStartup));
		
		int		nExtReqTime			= 0;
		int		nExtReqDia			= 0;
			
		int		nRstTime			= 0;

		int		nRstHour			= 0;
		int		nRstMin				= 0;
		int		nRstSec				= 0;
		
		int		nDia				= 0;

		
		WarehouseSlotExtendRecipe	warehouseSlotExtRecipeDone	= Config.instance.WarehouseSlotExtendRecipeList.Find
																(a => (a.SlotNo == m_character.WarehouseSlotCount));


		if (m_character.WarehouseSlotCount == 60)
		{
			nExtReqTime = warehouseSlotExtRecipeDone.RequiredTime;
			nExtReqDia	= warehouseSlotExtRecipeDone.UnOwnDia;
		}
		else
		{
			WarehouseSlotExtendRecipe		warehouseSlotExtRecipePrev
																= Config.instance.WarehouseSlotExtendRecipeList.Find
																(a => (a.SlotNo == Config.instance.SelectedPlayCharacter.WarehouseSlotCount - 1));
		
			nExtReqTime 	= warehouseSlotExtRecipeDone.RequiredTime - warehouseSlotExtRecipePrev.RequiredTime;
			nExtReqDia		= warehouseSlotExtRecipeDone.UnOwnDia - warehouseSlotExtRecipePrev.UnOwnDia;
		}

		int		nOneDayDia	= (nExtReqTime / nExtReqDia) * 5; 
		
		nRstTime			= nExtReqTime - nLoginDurationTime;

		nRstHour			= 0;
		nRstMin				= 0;
		nRstSec				= 0;

		if (nRstTime > 0)
		{
			// Despite the names, nRstSec ends up holding minutes and nRstMin seconds, so the
			// format below prints hours:minutes:seconds; 3725 s gives 01:02:05.
			nRstHour	= nRstTime / 3600;
			nRstMin		= nRstTime % 3600;
			nRstSec		= nRstMin / 60;
			nRstMin		= nRstMin % 60;

			nDia		= (int)(Mathf.Ceil(((nRstTime * 1.0f) / (nOneDayDia))) * 5);
			m_trnfExtSlot.Find("PopupBackground/ImageBackground/TextTime/Image/Text").GetComponent<Text>().text	=
																						string.Format("{0}:{1}:{2}", nRstHour.ToString("00"), nRstSec.ToString("00"), nRstMin.ToString("00"));
		}
		else
		{
			nDia		= 0;
			// Once the wait is over, the time field shows the dictionary text instead of a
			// countdown.
			m_trnfExtSlot.Find("PopupBackground/ImageBackground/TextTime/Image/Text").GetComponent<Text>().text	= Config.instance.Dic["A03_TXT_269"];
		}
		
		// Extending past the next slot adds the running-total difference: UnOwnDia 40 for the
		// target row and 20 for the current count adds 20.
		if (m_nSlotNo - m_character.WarehouseSlotCount >= 1)
		{
			WarehouseSlotExtendRecipe	warehouseSlotExtRecipeTo	= Config.instance.WarehouseSlotExtendRecipeList.Find
																		(a => (a.SlotNo == m_nSlotNo));

			nDia	+= warehouseSlotExtRecipeTo.UnOwnDia - warehouseSlotExtRecipeDone.UnOwnDia;
		}
		
		m_trnfExtSlot.Find("PopupBackground/ImageBackground/TextDia/Image/Text").GetComponent<Text>().text	= nDia.ToString();
	}
	
	/// <summary>
	/// Raises PlaySound; every sound in this class goes through here.
	/// </summary>
	public void OnPlaySound(string sSnd)
	{
		PlaySound(sSnd);
	}
	
	/// <summary>
	/// Opens the gold management popup, creating it on first use, and resets the entered amount to
	/// "0".
	/// </summary>
	public void DisplayGoldManagement()
	{
		if (m_trnfGdmBg == null)					OnCreatePopupGoldManagementPopup();
		
		m_sInputGoldValues		= "0";
		m_trnfGdmBg.Find("PopupBackground/GoldQuantity/ButtonInputGoldQuantity/Text").GetComponent<Text>().text
																		= m_sInputGoldValues;
		
		m_trnfGdmBg.gameObject.SetActive(true);

		m_trnfGdmBg.Find("PopupBackground/ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfGdmBg.Find("PopupBackground/ButtonClose").GetComponent<Button>().onClick.AddListener(delegate(){CloseGoldManagement();});
		
		m_trnfGdmBg.Find("PopupBackground/GoldQuantity/ButtonInputGoldQuantity").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfGdmBg.Find("PopupBackground/GoldQuantity/ButtonInputGoldQuantity").GetComponent<Button>().onClick.AddListener(delegate(){DisplayGoldInputPopup();});
	}
	
	/// <summary>
	/// Deposits the entered amount from the balance selected by the toggles: Gold when ToggleGold
	/// is on, owned gold when ToggleBelongGold is on. An amount above the balance only shows a
	/// toast.
	/// </summary>
	public void OnStoreGold()
	{
		// Nine digits at most, so the value stays within int; 999,999,999 parses without overflow.
		long			nInputGold		= int.Parse(m_sInputGoldValues);
		
		if (m_trnfGdmBg.Find("PopupBackground/ImageGoldManagement/Toggles/ToggleGold").GetComponent<Toggle>().isOn)
		{
			if (nInputGold <= m_character.Gold)
			{
				// The second argument is true for owned gold and false for ordinary gold.
				_gameUI.SendWarehouseDepositGold(nInputGold, false);
				
				m_trnfGdmBg.gameObject.SetActive(false);

				DisplayToast(string.Format(Config.instance.Dic["A06_TXT_005"], nInputGold));
			}
			else
			{
				DisplayToast(Config.instance.Dic["A06_TXT_009"]);
			}
		}
		else if (m_trnfGdmBg.Find("PopupBackground/ImageGoldManagement/Toggles/ToggleBelongGold").GetComponent<Toggle>().isOn)
		{	
			if (nInputGold <= m_character.OwnGold)
			{
				_gameUI.SendWarehouseDepositGold(nInputGold, true);
				
				m_trnfGdmBg.gameObject.SetActive(false);

				DisplayToast(string.Format(Config.instance.Dic["A06_TXT_006"], nInputGold));
			}
			else
			{
				DisplayToast(Config.instance.Dic["A06_TXT_010"]);
			}
		}
	}
	
	/// <summary>
	/// Withdraws the entered amount against the warehouse balances, with the same toggle choice as
	/// OnStoreGold.
	/// </summary>
	public void OnPullGold()
	{
		long			nInputGold		= int.Parse(m_sInputGoldValues);
		
		if (m_trnfGdmBg.Find("PopupBackground/ImageGoldManagement/Toggles/ToggleGold").GetComponent<Toggle>().isOn)
		{
			// The amount is compared with the warehouse's gold, not the character's.
			if (nInputGold <= m_character.WarehouseGold)
			{
				_gameUI.SendWarehouseWithdrawGold(nInputGold, false);
				m_trnfGdmBg.gameObject.SetActive(false);

				DisplayToast(string.Format(Config.instance.Dic["A06_TXT_007"], nInputGold));
			}
			else
			{
				DisplayToast(Config.instance.Dic["A06_TXT_009"]);
			}
		}
		else if (m_trnfGdmBg.Find("PopupBackground/ImageGoldManagement/Toggles/ToggleBelongGold").GetComponent<Toggle>().isOn)
		{
			if (nInputGold <= m_character.WarehouseOwnGold)
			{
				_gameUI.SendWarehouseWithdrawGold(nInputGold, true);
				m_trnfGdmBg.gameObject.SetActive(false);

				DisplayToast(string.Format(Config.instance.Dic["A06_TXT_008"], nInputGold));
			}
			else
			{
				DisplayToast(Config.instance.Dic["A06_TXT_010"]);
			}
		}
	}
	
	public void CloseGoldManagement()
	{
		m_trnfGdmBg.gameObject.SetActive(false);
	}

	/// <summary>
	/// Turns on single-click moves and shows the "on" state of the auto-insert button.
	/// </summary>
	public void AutoInsertOn()
	{
		m_bAutoInsert		= true;

		m_trnfBg.Find("Warehouse/ButtonAutoInsert/InsertOn").gameObject.SetActive(true);
		m_trnfBg.Find("Warehouse/ButtonAutoInsert/InsertOff").gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Turns off single-click moves, so clicks open the detail popup instead.
	/// </summary>
	public void AutoInsertOff()
	{
		m_bAutoInsert		= false;

		m_trnfBg.Find("Warehouse/ButtonAutoInsert/InsertOn").gameObject.SetActive(false);
		m_trnfBg.Find("Warehouse/ButtonAutoInsert/InsertOff").gameObject.SetActive(true);
	}


	/// <summary>
	/// Opens the keypad, creating it on first use, and starts the entry at "0".
	/// </summary>
	public void DisplayGoldInputPopup()
	{
		if (m_trnfGdInput == null)					OnCreateGoldInputPopup();
		
		m_trnfGdInput.gameObject.SetActive(true);
		
		m_sInputGoldValues		= "0";
		m_trnfGdInput.Find("PopupBackground/ImageGoldQuantity/Text").GetComponent<Text>().text
																		= m_sInputGoldValues;
		
		m_trnfGdInput.Find("PopupBackground/ButtonClose").GetComponent<Button>().onClick.AddListener(delegate(){CloseGoldInputPopup();});
	}
	
	public void CloseGoldInputPopup()
	{
		m_trnfGdInput.gameObject.SetActive(false);
	}

	/// <summary>
	/// Handles every keypad key, telling them apart by name, and mirrors the result in the keypad
	/// display.
	/// </summary>
	public	void	InputGold(Transform	button)
	{
		// "Button7" becomes "7", "ButtonOk" becomes "Ok" and "ButtonDel" becomes "Del".
		string			sBtnName			= button.name.Replace("Button", string.Empty);
		
		if (sBtnName == "Del")
		{
			// Del removes the last digit but leaves a lone "0" alone: "73" becomes "7", then ""
			// which is turned back into "0".
			if (m_sInputGoldValues.Length > 0 && m_sInputGoldValues != "0")
			{
				m_sInputGoldValues			= m_sInputGoldValues.Remove(m_sInputGoldValues.Length - 1);
			}

			if (m_sInputGoldValues == string.Empty)				m_sInputGoldValues			= "0";
		}
		else if (sBtnName == "Ok")
		{
			// Ok copies the entry into the gold management popup and closes the keypad.
			m_trnfGdmBg.Find("PopupBackground/GoldQuantity/ButtonInputGoldQuantity/Text").GetComponent<Text>().text	= m_sInputGoldValues;
			m_trnfGdInput.gameObject.SetActive(false);
		}
		else
		{
			// A leading "0" is replaced so typing 7 gives "7", not "07".
			if (m_sInputGoldValues == "0") m_sInputGoldValues = string.Empty;

			int			nNum				= int.Parse(sBtnName);
			
			// Up to nine digits are kept; a tenth key press shows a toast and resets the entry to
			// "0".
			if (m_sInputGoldValues.Length < 9)	m_sInputGoldValues	= m_sInputGoldValues + nNum.ToString();
			else
			{
				_gameUI.DisplayToastMessage(Config.instance.Dic["A21_TXT_007"], 0, ToastPosition.Center);
				m_sInputGoldValues	= "0";
			}
		}
		
		m_trnfGdInput.Find("PopupBackground/ImageGoldQuantity/Text").GetComponent<Text>().text	= m_sInputGoldValues;
	}
	
	/// <summary>
	/// Shows a centred toast through GameUI.
	/// </summary>
	public void DisplayToast(string sText)
	{
		_gameUI.DisplayToastMessage(sText, 0, ToastPosition.Center);
	}

	/// <summary>
	/// Writes the tier label with a white fill and a dark outline, or empties it for ultimate gear
	/// or gear missing from the static list.
	/// </summary>
	private void SetTierTextColor (Transform trText, HeroGear heroGear)
	{
		if (trText == null)	return;

		Gear gear = Config.instance.GearList.Find(id => id.GearId == heroGear.GearId);

		// Ultimate gear, or gear with no static record, shows no tier number.
		if (gear == null || gear.IsUltimateGear)
		{
			trText.GetComponent<Text>().text = string.Empty;
			return;
		}

		Text tTier = trText.GetComponent<Text>();

		tTier.text			= string.Format(Config.instance.Dic["A03_TXT_437"], heroGear.Tier);
		tTier.color			= new Color32(255, 255, 255, 255);
		Outline tOutline	= trText.GetComponent<Outline>();

		// An Outline component is added only if the text has none.
		if (tOutline == null)
		{
			tOutline		= trText.gameObject.AddComponent<Outline>();

			tOutline.effectColor	= new Color32(44, 40, 37, 255);
			tOutline.effectDistance	= new Vector2 (1, -1);
			tOutline.useGraphicAlpha = true;
		}

		// The outline settings are applied on every call, so an existing Outline is brought to the
		// same look.
		tOutline.effectColor		= new Color32(44, 40, 37, 255);
		tOutline.effectDistance		= new Vector2 (1, -1);
		tOutline.useGraphicAlpha	= true;

		trText.gameObject.SetActive (true);
	}
}
