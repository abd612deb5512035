/*
 * Runs a two-page refinery popup. On the first page the user registers inventory item stacks for
 * gem-piece extraction and sees the piece totals; on the second the user picks a gem recipe, sees
 * its piece and gold cost, and asks to create it. EntryAction wires the left toggles. Switching a
 * toggle builds that page's display prefab on first use and reuses it afterwards. Selection, the
 * required, owned-flag and non-owned-flag counters, and the shortage flags are shared fields that
 * InitDisplay, ActivateTabEvent and the selection handlers reset and refill; the apply path then
 * reads them in a fixed order: alert codes, shortage flags, ManageEventSending. Requests, popups,
 * sounds and toasts go out through events that are invoked without null checks, so the owner must
 * subscribe them before any button is used.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.UI.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;

public class PopupUltimateMakingControl : MonoBehaviour
{
	/// <summary>
	/// Refinery root two parents up. PopupAlert and PopupInfo are found under it by relative path,
	/// so InitTransform must run before any popup opens.
	/// </summary>
	private Transform m_trnfRefinery;

	/// <summary>
	/// Inventory slot prefab transform, loaded in Awake and cloned for every slot of the extraction
	/// inventory grids.
	/// </summary>
	private Transform m_trInvenPref;

	/// <summary>
	/// Character captured in Awake. The grid builders read slot counts and slot contents from it,
	/// while most other methods read Config.instance.SelectedPlayCharacter directly.
	/// </summary>
	private Character m_character;

	/// <summary>
	/// Distinct gem-piece items produced by extraction recipes, sorted by ascending item id.
	/// Extraction toggle i filters by the piece at index i.
	/// </summary>
	private List<Item> m_listGemPiece;
	/// <summary>
	/// Inventory stacks registered for extraction, in click order. ChangeSlot and the piece toggles
	/// cap it at 10 entries, and UpdateExtractList mirrors it into the ten JamList slots.
	/// </summary>
	private List<InventorySlot> m_listRegistItemList;

	private const int m_nGemType = 8;

	// Control
	private ScrollSnap m_invenstoryScrollSnap;

	/// <summary>
	/// Page the extraction scroll snap last reported. OnInventoryPageChange compares against it, so
	/// a repeated notification for the same page does nothing.
	/// </summary>
	private int m_nInvntoryPage = 0;

	/// <summary>
	/// One flag per grid page, set as soon as a page starts building, so the coroutine and the
	/// page-change builder never fill the same page twice. Five pages of 20 slots cover slot
	/// numbers 0 to 99. UpdateGemExtract clears the flags to force every page to be refreshed.
	/// </summary>
	[SerializeField]
	private bool[] m_arrInventoryPage = new bool[5];

	/// <summary>
	/// Written by each extraction toggle's listener just before OnValueChangeGemToggle runs; that
	/// handler reads it to pick which piece's recipes to match.
	/// </summary>
	private int m_nToggleIndex = -1;

	/// <summary>
	/// Index of the selected making-list tab, or -1. The off branch of
	/// OnValueChangedMakingListToggle clears the selection only when the tab turning off matches
	/// this index.
	/// </summary>
	private int m_nSelectedToggleIndex = -1;

	// Display
	private List<Item> m_listGem;
	private int m_nSelectedSocketNo = -1;

	/// <summary>
	/// Gear picked from a gear row or from the popup's apply button. InitDisplay keeps it when
	/// m_bIsDirect is set, so a shortcut's preselection survives the page switch.
	/// </summary>
	private HeroGear m_selectedGear = null;
	private HeroGear m_previewGear = null;

	/// <summary>
	/// Gem chosen in the making list. The apply button checks it for null first; ActivateCreating,
	/// SendCreateGem, CheckSurplusSlot and UpdateCreateGem dereference it directly, so they need a
	/// selection to exist.
	/// </summary>
	private Item m_selectedItem = null;

	// Common Logic
	private List<Item> m_jewelList = new List<Item>();

	/// <summary>
	/// Row index of the current selection. ActivateTabEvent uses it as a child index into
	/// m_trnfNowBoard to place the selection mark.
	/// </summary>
	private int m_nSelectedItemIndex = -1;

	/// <summary>
	/// Cost model shared by display and apply logic: the required amount, the owned-flag stock and
	/// the non-owned-flag stock, for up to two resources plus gold. InitDisplay and
	/// ActivateTabEvent zero these values, the selection handlers refill them, and SetAlertCode,
	/// CheckEnoughResource and CheckSurplusSlot compare them.
	/// </summary>
	private int m_nRequireResourceCount1 = 0;
	private int m_nRequireResourceCount2 = 0;
	private long m_nRequireWealth = 0;

	private int m_nOwnResourceCount1 = 0;
	private int m_nOwnResourceCount2 = 0;
	private long m_nOwnWealth = 0;

	private int m_nUnownResourceCount1 = 0;
	private int m_nUnownResourceCount2 = 0;
	private long m_nUnownWealth = 0;

	/// <summary>
	/// Item ids of the required resources. ManageEventSending passes them to CallGetWay when a
	/// piece shortage is flagged.
	/// </summary>
	private int m_nResourceId1 = 0;
	private int m_nResourceId2 = 0;
	private int m_nCurBattlePoint = 0;

	private const int k_nDisplayCount = 2;

	/// <summary>
	/// Display prefabs for indices 0 and 1. LoadResource fills them one per frame, and
	/// ChangeDisplay loads any that are still null synchronously.
	/// </summary>
	private UnityEngine.GameObject[] m_objDisplay = new UnityEngine.GameObject[2];

	/// <summary>
	/// Instantiated display per index, null until first shown. ChangeDisplay uses the null check to
	/// choose between first-time setup and plain reactivation.
	/// </summary>
	private Transform[] m_trnfDisplay = new Transform[2];

	/// <summary>
	/// Active display index, -1 until a left toggle first turns on. Index 0 runs the extraction
	/// setup and index 1 the creation setup.
	/// </summary>
	private int m_nDisplayIndex = -1;

	private Transform m_trLeftDisplay;
	private Transform m_trnfRightDisplay;

	/// <summary>
	/// Guards that let FindGear and FindItem build their lists and rows once.
	/// </summary>
	private bool m_bFindGear;
	private bool m_bFindItem;

	/// <summary>
	/// Rebuilt with Clear and Add, never replaced. m_nowGearList can alias one of them, so in-place
	/// clearing keeps that alias pointing at current data.
	/// </summary>
	private List<HeroGear> m_invenGearList = new List<HeroGear>();
	private List<HeroGear> m_equippedGearList = new List<HeroGear>();

	// Right Display
	private RectTransform m_trnfSelectMark;

	/// <summary>
	/// Alias of the gear list for the active right-side tab. Gear row handlers index it at click
	/// time.
	/// </summary>
	private List<HeroGear> m_nowGearList = new List<HeroGear>();

	/// <summary>
	/// Board whose children are the rows of the active right-side tab. ActivateTabEvent parents the
	/// selection mark under one of its rows.
	/// </summary>
	private RectTransform m_trnfNowBoard;

	/// <summary>
	/// Right-side tab index as used by OnChangeInventoryToggleValue and ActivateInventory: 0
	/// equipped, 1 inventory, 2 and 3 the making lists.
	/// </summary>
	private int m_nInventoryIndex;

	/// <summary>
	/// Set by the shortcut methods so InitDisplay keeps the preselected gear and does not reset the
	/// use-owned toggle. OnChangeLeftToggleValue clears it on entry.
	/// </summary>
	private bool m_bIsDirect;

	/// <summary>
	/// Row prefab for the gear and item lists. It is loaded at the end of LoadResource, or on
	/// demand by CreateGearList and CreateGear.
	/// </summary>
	private GameObject m_objRefineryItem;

	/// <summary>
	/// Use-owned toggle of the current display. InitDisplay re-points it at the display's
	/// ToggleCenter or ToggleRight; a listener on ToggleCenter keeps m_bUseOwned in step.
	/// </summary>
	private Toggle m_toggleUseOwned;
	/// <summary>
	/// Whether creation may draw on owned-flag stock. It is sent with the create events and read by
	/// SetAlertCode and CheckSurplusSlot.
	/// </summary>
	private bool m_bUseOwned;

	/// <summary>
	/// Shortage flags written by CheckEnoughResource. ManageEventSending acts on the first one set,
	/// in resource 1, resource 2, gold order, and sends nothing.
	/// </summary>
	private bool m_bShortageResource1;
	private bool m_bShortageResource2;
	private bool m_bShortageWealth;

	// Alert Popup
	private int m_nAlertCode;
	/// <summary>
	/// Queue of pending alert codes. ManageEventSending shows the head, OnApplyAlert removes it and
	/// resumes, and the apply button clears the queue before recomputing.
	/// </summary>
	private List<int> m_nAlertCodeList = new List<int>();

	/// <summary>
	/// Option row prefab that CreateInfoOpt clones for the gear popup's change and option lists.
	/// </summary>
	private Transform m_trnfTextOpt;

	public delegate void SendCreateGemDelegate(int nItemId, bool bUseOwn);
	/// <summary>
	/// Raised with the selected gem id and m_bUseOwned, once the shortage, alert and free-slot
	/// checks have all passed.
	/// </summary>
	public event SendCreateGemDelegate SendCreateGemEvent;

	public delegate void SendGemExtractDelegate(List<InventorySlot> list);
	/// <summary>
	/// Raised with the registration field itself rather than a copy; UpdateGemExtract clears that
	/// same list.
	/// </summary>
	public event SendGemExtractDelegate SendGemExtractEvent;

	public delegate void SendCreateShiningOrichalcumDelegate(bool bUseOwn);
	public event SendCreateShiningOrichalcumDelegate SendCreateShiningOrichalcumEvent;

	public delegate void SendCreateMarbleDelegate(bool bUseOwn);
	public event SendCreateMarbleDelegate SendCreateMarbleEvent;

	public delegate void CreateInfoPopupDelegate();
	/// <summary>
	/// Raised before an info popup is filled. The code then finds PopupInfo under m_trnfRefinery by
	/// path.
	/// </summary>
	public event CreateInfoPopupDelegate CreateInfoPopupEvent;

	public delegate void CreateAlertPopupDelegate();
	/// <summary>
	/// Raised by OpenAlert before it looks up PopupAlert under m_trnfRefinery and fills it.
	/// </summary>
	public event CreateAlertPopupDelegate CreateAlertPopupEvent;

	public delegate void CreateSelectWeaponRuneDelegate();
	public event CreateSelectWeaponRuneDelegate CreateSelectWeaponRuneEvent;

	public delegate void CreateSelectArmorRuneDelegate();
	public event CreateSelectArmorRuneDelegate CreateSelectArmorRuneEvent;

	public delegate void OpenGetWayDelegate(ShortageItem shortage, Transform trnfCallPopup);
	/// <summary>
	/// Opens the acquisition flow for one shortage kind; the refinery root is passed as the calling
	/// popup.
	/// </summary>
	public event OpenGetWayDelegate OpenGetWayEvent;

	public delegate void ToastingDelegate(string Msg, int type, ToastPosition position);
	public event ToastingDelegate ToastingEvent;

	public delegate void PlaySoundDelegate(string sSnd);
	public event PlaySoundDelegate PlaySound;

	public delegate void UpdateBattlePowerDelegate();
	public event UpdateBattlePowerDelegate UpdateBattlePowerEvent;

	/// <summary>
	/// Receives fixed combination indices from the four left buttons.
	/// </summary>
	public delegate void ShortCutRefineryDelegate(int nCombinationIndex);
	public event ShortCutRefineryDelegate ShortCutRefineryEvent;

	/// <summary>
	/// Receives a combination index plus the gear's account id from the gear popup's option and
	/// attribute shortcuts.
	/// </summary>
	public delegate void ShortCutRefineryDetailDelegate(int nCombinationIndex, string sAccountHeroGearId);
	public event ShortCutRefineryDetailDelegate ShortCutRefineryDetailEvent;

	public delegate void SetPopupPageDelegate(int nPg);
	/// <summary>
	/// Reports a page number when an already created display is shown again. First-time creation
	/// does not raise it.
	/// </summary>
	public event SetPopupPageDelegate SetPopupPageEvent;

	/// <summary>
	/// Starts the staggered prefab loading, caches the selected character, and loads the slot
	/// prefab synchronously; the extraction grid clones that prefab as soon as display 0 is built.
	/// </summary>
	void Awake()
	{
		StartCoroutine(LoadResource());
		m_character = Config.instance.SelectedPlayCharacter;
		m_trInvenPref = Config.instance.LoadBundleAsset<GameObject>("gui_equipments", "InvenItem").transform;
	}

	void InitTransform()
	{
		// Two parents up is the object holding PopupAlert and PopupInfo, which the popup methods
		// find by relative path.
		m_trnfRefinery = transform.parent.parent;
		m_trnfRightDisplay = transform.Find("RightDisplay");
		// All right-side panels start hidden. The creation page later turns the panel and
		// MakingList back on.
		for (int i = 0; i < m_trnfRightDisplay.childCount; i++)
		{
			m_trnfRightDisplay.GetChild(i).gameObject.SetActive(false);
		}
		// The selection mark starts under RightDisplay; ActivateTabEvent re-parents it onto
		// whichever row is selected.
		m_trnfSelectMark = m_trnfRightDisplay.Find("ImageSelect").GetComponent<RectTransform>();
		m_trnfTextOpt = Config.instance.LoadBundleAsset<GameObject>("gui_equipments", "TextOpt").transform;
	}

	void InitString()
	{
		Transform trnf = transform.Find("Toggles");
		trnf.Find("Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_457"];
		trnf.Find("Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_458"];
	}

	void InitToggle()
	{
		Transform trnf = transform.Find("Toggles");
		// On and off are routed separately. Turning a toggle on switches the display, while
		// turning it off only restores the label style.
		trnf.Find("Toggle0").GetComponent<Toggle>().onValueChanged.AddListener((bool value) =>
		{
			if (value)
			{
				OnChangeLeftToggleValue(0);
			}
			else
			{
				OffChangeLeftToggleValue(0);
			}
		});
		trnf.Find("Toggle1").GetComponent<Toggle>().onValueChanged.AddListener((bool value) =>
		{
			if (value)
			{
				OnChangeLeftToggleValue(1);
			}
			else
			{
				OffChangeLeftToggleValue(1);
			}
		});
		
		// Click sounds go through an EventTrigger, and InsertSoundEvent replaces any triggers
		// already present on the toggle.
		InsertSoundEvent(trnf.Find("Toggle0"), 1);
		InsertSoundEvent(trnf.Find("Toggle1"), 1);
	}

	void InitButton()
	{
		Transform trnf = transform.Find("Toggles");
		trnf.Find("Button0/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_453"];
		trnf.Find("Button1/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_454"];
		trnf.Find("Button2/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_455"];
		trnf.Find("Button3/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_456"];
		// The buttons send fixed indices 11, 21, 22 and 23 to ShortCutRefineryEvent, with no null
		// check on the event.
		trnf.Find("Button0").GetComponent<Button>().onClick.AddListener(() =>
		{
			ShortCutRefineryEvent(11);
		});
		trnf.Find("Button1").GetComponent<Button>().onClick.AddListener(() =>
		{
			ShortCutRefineryEvent(21);
		});
		trnf.Find("Button2").GetComponent<Button>().onClick.AddListener(() =>
		{
			ShortCutRefineryEvent(22);
		});
		trnf.Find("Button3").GetComponent<Button>().onClick.AddListener(() =>
		{
			ShortCutRefineryEvent(23);
		});
	}

	private IEnumerator LoadResource()
	{
		// Waiting one frame, then yielding after each display prefab, spreads the bundle loads
		// over successive frames. ChangeDisplay and CreateGearList load synchronously if they need
		// a prefab before this finishes.
		yield return null;

		for (int i = 0; i < k_nDisplayCount; i++)
		{
			m_objDisplay[i] = Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "UltimateMakingDisplay" + i);
			yield return null;
		}

		m_objRefineryItem = Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "RefineryItem");
	}

	#region ExtractGem
	void InitExtractGem()
	{
		// Registration starts empty whenever the extraction page is first built.
		m_listRegistItemList = new List<InventorySlot>();

		// Several recipes can name the same piece. The Find check keeps one entry per piece, and
		// after sorting, toggle order follows ascending piece id.
		m_listGemPiece = new List<Item>();
		for (int i = 0; i < Config.instance.UltimateGemExtractRecipeList.Count; i++)
		{
			if (m_listGemPiece.Find(a => a.ItemId == Config.instance.UltimateGemExtractRecipeList[i].UltimateGemPieceId) == null)
			{
				m_listGemPiece.Add(Config.instance.ItemList.Find(a => a.ItemId == Config.instance.UltimateGemExtractRecipeList[i].UltimateGemPieceId));
			}
		}
		// Ascending by ItemId; equal ids compare as 0.
		m_listGemPiece.Sort((a, b) =>
		{
			if (a.ItemId > b.ItemId)
			{
				return 1;
			}
			else if (a.ItemId < b.ItemId)
			{
				return -1;
			}

			return 0;

		});

		// Page 0 of the grid is filled by a coroutine that yields every fifth newly created slot
		// and then chains on to page 1.
		StartCoroutine(StartSetInventoryPage(0));

		Transform trnf = transform.Find("Display0");
		Transform trnfJamList = trnf.Find("ImageCenterBackground/JamList");
		// The ten JamList slots are created only while the list is empty, so re-entering keeps the
		// existing slots and their listeners.
		if (trnfJamList.childCount <= 0)
		{
			GameObject objInvenItem = Config.instance.LoadBundleAsset<GameObject>("gui_equipments", "InvenItem");

			// Ten slots match the registration cap. Clicking slot i unregisters the i-th
			// registered stack; clicking a slot past the list's end does nothing, because
			// ChangeSlot returns on that index.
			for (int i = 0; i < 10; i++)
			{
				Transform trnfSlot = GameObject.Instantiate(objInvenItem).transform;
				trnfSlot.name = ("Slot" + i).ToString();
				trnfSlot.SetParent(trnfJamList);
				RectTransform rectTrnfSlot = trnfSlot.GetComponent<RectTransform>();
				rectTrnfSlot.anchoredPosition3D = new Vector3(0, 0, 0);
				rectTrnfSlot.localScale = new Vector3(1, 1, 1);

				// Copying the loop variable gives each listener its own index instead of the final
				// loop value.
				int index = i;
				trnfSlot.GetComponent<Button>().onClick.RemoveAllListeners();
				trnfSlot.GetComponent<Button>().onClick.AddListener(() =>
				{
					ChangeSlot(false, index);
				});
			}
		}
		
		Transform trnfToggleList = trnf.Find("ImageCenterBackground/ToggleList");
		trnfToggleList.Find("Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_244"];
		trnfToggleList.Find("Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_245"];
		trnfToggleList.Find("Toggle2/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_246"];
		trnfToggleList.Find("Toggle3/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_247"];
		trnfToggleList.Find("Toggle4/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_248"];
		// Each extraction toggle stores its index before the shared handler reads m_nToggleIndex.
		// RemoveAllListeners stops repeated setup from stacking handlers.
		for (int i = 0; i < trnfToggleList.childCount; i++)
		{
			Transform trnfToggle = trnfToggleList.GetChild(i);

			int index = i;
			trnfToggle.GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
			trnfToggle.GetComponent<Toggle>().onValueChanged.AddListener((bool isOn) =>
			{
				m_nToggleIndex = index;
				OnValueChangeGemToggle(isOn);
			});
		}

		Transform trnfResult = trnf.Find("ImageCenterBackground/Result");
		trnfResult.Find("ImageTop/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_111"];

		// With nothing registered, this writes zero into every result count.
		UpdateExtractResult();

		trnfResult = trnf.Find("ImageCenterBackground/ButtonExtraction");
		trnfResult.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_110"];

		trnfResult.GetComponent<Button>().onClick.RemoveAllListeners();
		trnfResult.GetComponent<Button>().onClick.AddListener(SendGemExtract);

		Transform trnfInven = trnf.Find("Inventory");
		// The format "###,###,##0" groups thousands and keeps a single zero: 1234567 shows as
		// 1,234,567 and 0 shows as 0.
		trnfInven.Find("ImageGold/Text").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.Gold.ToString("###,###,##0");
		trnfInven.Find("ImageBelongGold/Text").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.OwnGold.ToString("###,###,##0");
		trnfInven.Find("ImageDia/Text").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.Dia.ToString("###,###,##0");
		trnfInven.Find("ImageBelongDia/Text").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.OwnDia.ToString("###,###,##0");

		m_invenstoryScrollSnap = trnf.Find("ImageInventory").GetComponent<ScrollSnap>();
		// Page changes trigger look-ahead building of the following pages. InitExtractGem runs
		// only when display 0 is first instantiated, so this handler is attached once.
		m_invenstoryScrollSnap.onPageChange += OnInventoryPageChange;

		trnf.Find("Pages/Toggle" + m_nInvntoryPage).GetComponent<Toggle>().isOn = true;
	}

	/// <summary>
	/// Rebuilds the piece totals from the registered stacks. It runs after every registration
	/// change and when the page is reset.
	/// </summary>
	void UpdateExtractResult()
	{
		// Totals are indexed by the piece id's last digit minus one. For example, a stack of 7
		// whose recipe yields a piece id ending in 3 adds 7 to slot 2. The five slots only hold
		// last digits 1 to 5.
		int[] arrResult = new int[5];
		for (int i = 0; i < m_listRegistItemList.Count; i++)
		{
			// Registered stacks are item stacks, so SlotItem is cast to HeroItem. A stack without
			// an extraction recipe contributes nothing.
			var recipe = Config.instance.UltimateGemExtractRecipeList.Find(gem => gem.ItemId == (m_listRegistItemList[i].SlotItem as HeroItem).ItemId);
			if (recipe == null)
			{
				continue;
			}
			arrResult[(recipe.UltimateGemPieceId % 10) - 1] += m_listRegistItemList[i].Count;
		}

		Transform trnf = transform.Find("Display0/ImageCenterBackground/Result/ResultList");
		// ResultList child i shows total i, so ResultList may have at most five children.
		for (int i = 0; i < trnf.childCount; i++)
		{
			Transform trnfSub = trnf.GetChild(i);
			trnfSub.Find("Text").GetComponent<Text>().text = arrResult[i].ToString("###,###,##0");
		}
	}
	#endregion

	#region CreatingGem
	/// <summary>
	/// Builds the gem list once and labels display 1. It shows the making list, wires the product
	/// slot, the resource slot and the apply button, binds each making-list tab to the gem at the
	/// same index, and finally blanks the preview through InitGemDisplay.
	/// </summary>
	private void InitGemCreating()
	{
		// The gem list is built on the first call only; later calls reuse the cached list.
		if (m_listGem == null || m_listGem.Count <= 0)
		{
			m_listGem = new List<Item>();
			for (int i = 0; i < Config.instance.UltimateGemCreateRecipeList.Count; i++)
			{
				Item item = Config.instance.ItemList.Find(a => a.ItemId == Config.instance.UltimateGemCreateRecipeList[i].ItemId);
				// Duplicates are dropped by reference, so recipes that point at the same gem item
				// add it only once.
				if (m_listGem.Find(a => a == item) == null)
				{
					m_listGem.Add(item);
				}
			}
			m_listGem.Sort((a, b) =>
			{
				if (a.ItemId > b.ItemId)
				{
					return 1;
				}
				else if (a.ItemId < b.ItemId)
				{
					return -1;
				}

				return 0;

			});
		}

		Transform trnf = transform.Find("LeftDisplay/Display1");
		trnf.Find("SlotTopCenter/ImageTextFrame/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_196"];
		trnf.Find("ImageBotLeftBg/TextGold").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_197"];
		trnf.Find("ImageBotRightBg/TextSuccess").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_198"];
		trnf.Find("ImageMidBg/Resource/ToggleCenter/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_178"];
		trnf.Find("ButtonApply/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_112"];

		Transform trnfR = transform.Find("RightDisplay");
		trnfR.gameObject.SetActive(true);
		Transform trnfList = trnfR.Find("MakingList");
		trnfList.gameObject.SetActive(true);

		trnf.Find("SlotTopCenter").GetComponent<Button>().onClick.RemoveAllListeners();
		trnf.Find("SlotTopCenter").GetComponent<Button>().onClick.AddListener(() =>
		{
			// The product slot opens the gem's info popup only when a gem is selected.
			if (m_selectedItem != null)
			{
				OpenItemPopup(m_selectedItem);
			}
		});
		InsertSoundEvent(trnf.Find("SlotTopCenter"), 1);

		trnf.Find("ImageMidBg/Resource/SlotCenter").GetComponent<Button>().onClick.RemoveAllListeners();
		trnf.Find("ImageMidBg/Resource/SlotCenter").GetComponent<Button>().onClick.AddListener(() =>
		{
			if (m_selectedItem != null)
			{
				// Shows the piece item that the selected gem's create recipe consumes.
				OpenItemPopup(Config.instance.ItemList.Find(item =>
				{
					return item.ItemId == Config.instance.UltimateGemCreateRecipeList.Find(gem => gem.ItemId == m_selectedItem.ItemId).UltimateGemPieceId;

				}));
			}
		});
		InsertSoundEvent(trnf.Find("ImageMidBg/Resource/SlotCenter"), 2);

		trnf.Find("ButtonApply").GetComponent<Button>().onClick.RemoveAllListeners();
		trnf.Find("ButtonApply").GetComponent<Button>().onClick.AddListener(() =>
		{
			//Apply Create
			if (m_selectedItem == null)
			{
				ToastingEvent(Config.instance.Dic["A05_TXT_187"], 0, ToastPosition.Center);
				return;
			}

			// Apply order: first queue the alert from the owned/non-owned split, then set the
			// piece and gold shortage flags, then ManageEventSending, which handles shortages
			// before alerts.
			m_nAlertCodeList.Clear();

			SetAlertCode();
			CheckEnoughResource(1);
			CheckEnoughResource(3);
			ManageEventSending();
		});
		InsertSoundEvent(trnf.Find("ButtonApply"), 1);

		// Slot child i is bound to m_listGem[i], so there must be at least as many gems as
		// making-list slots.
		Transform trnfListSlots = trnfList.Find("Slots");
		for (int i = 0; i < trnfListSlots.childCount; i++)
		{
			int index = i;
			Transform trnfSlot = trnfListSlots.GetChild(i);
			trnfSlot.Find("Tab/TextName").GetComponent<Text>().text = m_listGem[i].Name;
			trnfSlot.Find("Slot/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + m_listGem[i].Grade.ToString("D2"));
			trnfSlot.Find("Slot/ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + m_listGem[i].ItemId.ToString("0000"));

			trnfSlot.Find("Tab").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
			// Turning a tab on selects its gem. Turning a tab off clears the preview only if that
			// tab is the recorded selection.
			trnfSlot.Find("Tab").GetComponent<Toggle>().onValueChanged.AddListener((isOn) => {

				OnValueChangedMakingListToggle(isOn, index);
			});
		}

		InitGemDisplay();
	}

	/// <summary>
	/// Selecting a gem fills display 1 from the gem's create recipe: product and piece icons, the
	/// piece count against the requirement, the gold cost and the success rate, with cost texts
	/// coloured by affordability. Deselecting blanks the same widgets.
	/// </summary>
	private void OnValueChangedMakingListToggle(bool isOn, int nIndex)
	{
		if (isOn)
		{
			//Jewel Ready
			m_nOwnWealth = Config.instance.SelectedPlayCharacter.OwnGold;
			m_nUnownWealth = Config.instance.SelectedPlayCharacter.Gold;

			// If the old tab's off event arrives after this, its index no longer matches and
			// nothing is cleared. If it arrives first, it clears the preview and this branch
			// refills it.
			m_nSelectedToggleIndex = nIndex;

			m_selectedItem = m_listGem[nIndex];

			Transform trnfSelected = m_trnfDisplay[m_nDisplayIndex];
			trnfSelected.Find("SlotTopCenter/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + m_selectedItem.Grade.ToString("D2"));
			trnfSelected.Find("SlotTopCenter/ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + m_selectedItem.ItemId.ToString("0000"));

			// Assumes every listed gem has a create recipe and a piece item. The piece stock is
			// split by the owned flag for the later checks.
			UltimateGemCreateRecipe recipe = Config.instance.UltimateGemCreateRecipeList.Find(gem => gem.ItemId == m_selectedItem.ItemId);
			Item resource1 = Config.instance.ItemList.Find(piece => piece.ItemId == recipe.UltimateGemPieceId);
			m_nRequireWealth = recipe.RequiredGold;

			m_nOwnResourceCount1 = CatchOwnedResourceCount(recipe.UltimateGemPieceId);
			m_nUnownResourceCount1 = CatchUnownedResourceCount(recipe.UltimateGemPieceId);

			m_nRequireResourceCount1 = recipe.RequiredCount;
			m_nResourceId1 = recipe.UltimateGemPieceId;

			trnfSelected.Find("ImageMidBg/Resource/SlotCenter/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + resource1.Grade.ToString("D2"));
			trnfSelected.Find("ImageMidBg/Resource/SlotCenter/ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + resource1.ItemId.ToString("0000"));
			trnfSelected.Find("ImageMidBg/Resource/SlotCenter/TextName").GetComponent<Text>().text = resource1.Name;
			// Shows the character's total inventory count of the piece against RequiredCount. The
			// colour comes from the owned plus non-owned sum: red when the sum is short, white
			// otherwise.
			trnfSelected.Find("ImageMidBg/Resource/SlotCenter/TextCount").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_184"],
				Config.instance.SelectedPlayCharacter.GetInventoryItemCount(resource1.ItemId),
				m_nRequireResourceCount1);

			ChangeTextColorTroughCompare(m_nOwnResourceCount1 + m_nUnownResourceCount1, m_nRequireResourceCount1, trnfSelected.Find("ImageMidBg/Resource/SlotCenter/TextCount").GetComponent<Text>());

			trnfSelected.Find("ImageBotLeftBg/TextValue").GetComponent<Text>().text = m_nRequireWealth.ToString("###,###,##0");
			// The recipe rate is scaled by 0.01 before formatting, so a SuccessRate of 5000
			// displays as 50.
			trnfSelected.Find("ImageBotRightBg/TextValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_006"], (recipe.SuccessRate * 0.01f).ToString());

			// Gold turns red when owned gold plus gold is below the cost. For example, 300 + 500
			// is red against 1000 and white against 800.
			ChangeTextColorTroughCompare(m_nOwnWealth + m_nUnownWealth, m_nRequireWealth, trnfSelected.Find("ImageBotLeftBg/TextValue").GetComponent<Text>());

			trnfSelected.Find("ImageMidBg/Resource/SlotCenter/ImageFrame").gameObject.SetActive(true);
			trnfSelected.Find("ImageMidBg/Resource/SlotCenter/ImageItem").gameObject.SetActive(true);
			trnfSelected.Find("ImageMidBg/Resource/SlotCenter/TextCount").gameObject.SetActive(true);
			trnfSelected.Find("ImageMidBg/Resource/SlotCenter/TextName").gameObject.SetActive(true);

			trnfSelected.Find("SlotTopCenter/ImageArrow").gameObject.SetActive(false);
			trnfSelected.Find("SlotTopCenter/ImageFrame").gameObject.SetActive(true);
			trnfSelected.Find("SlotTopCenter/ImageItem").gameObject.SetActive(true);
		}
		else if (m_nSelectedToggleIndex == nIndex)
		{
			// Reached only for the recorded tab. It resets the selection and hides the piece and
			// product images.
			m_selectedItem = null;
			m_nSelectedToggleIndex = -1;

			Transform trnfSelected = m_trnfDisplay[m_nDisplayIndex];
			trnfSelected.Find("SlotTopCenter/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");

			trnfSelected.Find("ImageBotLeftBg/TextValue").GetComponent<Text>().text = string.Empty;
			trnfSelected.Find("ImageBotRightBg/TextValue").GetComponent<Text>().text = string.Empty;

			trnfSelected.Find("ImageMidBg/Resource/SlotCenter/ImageItem").gameObject.SetActive(false);
			trnfSelected.Find("ImageMidBg/Resource/SlotCenter/TextCount").GetComponent<Text>().text = string.Empty;
			trnfSelected.Find("ImageMidBg/Resource/SlotCenter/TextName").GetComponent<Text>().text = string.Empty;

			trnfSelected.Find("SlotTopCenter/ImageArrow").gameObject.SetActive(true);
			trnfSelected.Find("SlotTopCenter/ImageItem").gameObject.SetActive(false);
		}
	}
	#endregion

	/// <summary>
	/// Public entry point. The transform lookups run first because later steps use
	/// m_trnfRightDisplay and the selection mark. Turning Toggle0 on then raises
	/// OnChangeLeftToggleValue(0), but only if Toggle0 was off, since a Toggle raises
	/// onValueChanged only when its value changes.
	/// </summary>
	public void EntryAction(bool bEnchantable = false)
	{
		InitTransform();
		InitString();
		InitToggle();
		InitButton();
		m_nInventoryIndex = 0;
		transform.Find("Toggles/Toggle0").GetComponent<Toggle>().isOn = true;
		
		transform.Find("Toggles/Button0/ContentsNoticeMark").gameObject.SetActive(false);
	}

	/// <summary>
	/// Switches the left page. It hides any open alert found by scene path, restyles the label,
	/// creates or reshows the display, resets its widgets, and sets up the right panel for that
	/// page.
	/// </summary>
	void OnChangeLeftToggleValue(int nDisplayIndex)
	{
		GameObject objAlert = GameObject.Find("PanelPopupUltimateRefinery/PopupAlert");
		if (objAlert != null)
		{
			objAlert.SetActive(false);
		}

		m_bIsDirect = false;

		// Display
		Toggle toggleInv = transform.Find("Toggles/Toggle" + nDisplayIndex).GetComponent<Toggle>();
		ChangeToggleLabel(toggleInv);

		// Must be assigned before ChangeDisplay and InitDisplay, because ChangeDisplay reads this
		// field rather than its argument.
		m_nDisplayIndex = nDisplayIndex;
		ChangeDisplay(nDisplayIndex);
		InitDisplay(m_trnfDisplay[nDisplayIndex]);

		// Page 0 has no right panel. Page 1 shows the making list and blanks the creation preview.
		switch (nDisplayIndex)
		{
			case 0:
				if (!m_bIsDirect)
				{
					m_nInventoryIndex = 0;
				}
				m_trnfRightDisplay.gameObject.SetActive(false);
				break;
			case 1:
				m_trnfRightDisplay.gameObject.SetActive(true);
				m_trnfRightDisplay.Find("MakingList").gameObject.SetActive(true);
				InitGemDisplay();
				break;
		}
	}

	void OffChangeLeftToggleValue(int nDisplayIndex)
	{
		Toggle toggleInv = transform.Find("Toggles/Toggle" + nDisplayIndex).GetComponent<Toggle>();
		ChangeToggleLabel(toggleInv);
	}

	/// <summary>
	/// Styles a left-toggle label by state. Setting resizeTextMaxSize equal to the font size keeps
	/// best-fit text from growing past the chosen size.
	/// </summary>
	void ChangeToggleLabel(Toggle toggle)
	{
		Text txtLabel = toggle.transform.Find("Label").GetComponent<Text>();

		if (toggle.isOn)
		{
			txtLabel.fontSize = 33;
			txtLabel.resizeTextMaxSize = 33;
			txtLabel.color = new Color32(109, 60, 30, 255);
			txtLabel.GetComponent<Outline>().enabled = true;
		}
		else
		{
			txtLabel.fontSize = 30;
			txtLabel.resizeTextMaxSize = 30;
			txtLabel.color = new Color32(219, 167, 113, 255);
			txtLabel.GetComponent<Outline>().enabled = false;
		}
	}

	/// <summary>
	/// Hides every created display, then either instantiates the one at m_nDisplayIndex for the
	/// first time or reactivates it.
	/// </summary>
	void ChangeDisplay(int nDisplayIndex)
	{
		for (int i = 0; i < m_trnfDisplay.Length; i++)
		{
			if (m_trnfDisplay[i] != null)
			{
				m_trnfDisplay[i].gameObject.SetActive(false);
			}
		}

		// First visit: the instance is named "Display0" or "Display1" so that later path lookups
		// such as "Display0/Pages" and "LeftDisplay/Display1" can find it.
		if (m_trnfDisplay[m_nDisplayIndex] == null)
		{
			if (m_objDisplay[m_nDisplayIndex] == null)
			{
				m_objDisplay[m_nDisplayIndex] = Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "UltimateMakingDisplay" + m_nDisplayIndex);
			}

			m_trnfDisplay[m_nDisplayIndex] = GameObject.Instantiate(m_objDisplay[m_nDisplayIndex]).transform;
			m_trnfDisplay[m_nDisplayIndex].name = "Display" + m_nDisplayIndex;

			switch (m_nDisplayIndex)
			{
				case 0:
					{
						m_trnfDisplay[m_nDisplayIndex].SetParent(transform);
						m_trnfDisplay[m_nDisplayIndex].GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 0f, 0f);
						m_trnfDisplay[m_nDisplayIndex].GetComponent<RectTransform>().localScale = Vector3.one;
						InitExtractGem();
						break;
					}
				case 1:
					{
						m_trnfDisplay[m_nDisplayIndex].SetParent(transform.Find("LeftDisplay"));
						// Display 1 is placed under LeftDisplay at a fixed offset of (-450, -21).
						m_trnfDisplay[m_nDisplayIndex].GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-450f, -21f, 0f);
						m_trnfDisplay[m_nDisplayIndex].GetComponent<RectTransform>().localScale = Vector3.one;
						InitGemCreating();
						break;
					}
			}
		}
		else
		{
			// Revisit: the page number is reported, and the extraction page also clears its
			// registration and refreshes its grids.
			m_trnfDisplay[m_nDisplayIndex].gameObject.SetActive(true);

			switch (m_nDisplayIndex)
			{
				case 0:
					SetPopupPageEvent(2731);
					UpdateGemExtract();
					break;
				case 1:
					SetPopupPageEvent(2732);
					break;
				default:
					break;
			}
		}
	}

	/// <summary>
	/// Resets the cost counters and the selection, hides the selection mark, and returns each
	/// optional widget group to its empty state. Each group is checked with Find first, so a
	/// display without that group is skipped.
	/// </summary>
	void InitDisplay(Transform trnf)
	{
		m_nRequireResourceCount1 = 0;
		m_nRequireResourceCount2 = 0;
		m_nRequireWealth = 0;

		m_nOwnResourceCount1 = 0;
		m_nOwnResourceCount2 = 0;
		m_nOwnWealth = 0;

		m_nUnownResourceCount1 = 0;
		m_nUnownResourceCount2 = 0;
		m_nUnownWealth = 0;

		// During a shortcut, the preselected gear and its row index are kept.
		if (!m_bIsDirect)
		{
			m_selectedGear = null;
			m_nSelectedItemIndex = -1;
		}
		m_selectedItem = null;
		m_previewGear = null;
		m_nSelectedSocketNo = -1;

		m_trnfSelectMark.gameObject.SetActive(false);

		if (trnf.Find("SlotTopCenter") != null)
		{
			//Init Base
			Transform trnfBase = trnf.Find("SlotTopCenter");
			trnfBase.Find("TextValue").gameObject.SetActive(false);
			trnfBase.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
			trnfBase.Find("ImageItem").gameObject.SetActive(false);
			trnfBase.Find("ImageEffect").gameObject.SetActive(false);
			trnfBase.Find("ImageArrow").gameObject.SetActive(true);
			trnfBase.Find("ImageLock").gameObject.SetActive(false);

			if (trnfBase.Find("TextMain") != null)
			{
				trnfBase.Find("TextMain").gameObject.SetActive(true);
			}

			if (trnfBase.Find("ButtonDelete") != null)
			{
				trnfBase.Find("ButtonDelete").gameObject.SetActive(false);
			}
		}

		if (trnf.Find("ImageMidBg") != null)
		{
			//Init Mid
			trnf.Find("ImageMidBg/TextDescription").gameObject.SetActive(true);
			// Display 1 keeps its Resource panel visible; any other display hides it.
			if (m_nDisplayIndex != 1)
			{
				if (trnf.Find("ImageMidBg/Resource") != null)
				{
					trnf.Find("ImageMidBg/Resource").gameObject.SetActive(false);
				}
			}
			// Outside a shortcut, the previously cached use-owned toggle is switched off before
			// the field is re-pointed.
			if (!m_bIsDirect)
			{
				if (m_toggleUseOwned != null)
				{
					m_toggleUseOwned.isOn = false;
				}
			}
			if (trnf.Find("ImageMidBg/Resource/ToggleCenter") != null)
			{
				m_toggleUseOwned = trnf.Find("ImageMidBg/Resource/ToggleCenter").GetComponent<Toggle>();
				m_toggleUseOwned.onValueChanged.RemoveAllListeners();
				m_toggleUseOwned.onValueChanged.AddListener(isOn =>
				{
					m_bUseOwned = isOn;
				});

				// Setting isOn to true fires nothing when the toggle is already on, so the
				// listener is also invoked explicitly; this guarantees m_bUseOwned becomes true.
				if (!m_bIsDirect)
				{
					m_toggleUseOwned.isOn = true;
					m_toggleUseOwned.onValueChanged.Invoke(true);
				}
			}
			if (trnf.Find("ImageMidBg/Resource/ToggleRight") != null)
			{
				m_toggleUseOwned = trnf.Find("ImageMidBg/Resource/ToggleRight").GetComponent<Toggle>();
				if (!m_bIsDirect)
				{
					m_toggleUseOwned.isOn = true;
					m_toggleUseOwned.onValueChanged.Invoke(true);
				}
			}

			// Socket toggles are hidden and set off, with their off handlers run.
			if (trnf.Find("ImageMidBg/Sockets") != null)
			{
				trnf.Find("ImageMidBg/Sockets").gameObject.SetActive(false);
				SetAllToggleOff(trnf.Find("ImageMidBg/Sockets/Toggles"));
			}
		}

		// The cost and rate texts reset to "0".
		if (trnf.Find("ImageBotLeftBg") != null)
		{
			//Init Bot
			trnf.Find("ImageBotLeftBg/TextValue").GetComponent<Text>().text = "0";
		}

		if (trnf.Find("ImageBotRightBg") != null)
		{
			trnf.Find("ImageBotRightBg/TextValue").GetComponent<Text>().text = "0";
		}
	}

	/// <summary>
	/// Turns every child toggle off and makes sure its off handler runs. A toggle that is on fires
	/// through the isOn setter; one that is already off gets an explicit Invoke(false).
	/// </summary>
	private void SetAllToggleOff(Transform trnfToggleGroup)
	{
		for (int i = 0; i < trnfToggleGroup.childCount; i++)
		{
			int index = i;
			if (trnfToggleGroup.GetChild(index).GetComponent<Toggle>().isOn)
			{
				trnfToggleGroup.GetChild(index).GetComponent<Toggle>().isOn = false;
			}
			else
			{
				trnfToggleGroup.GetChild(index).GetComponent<Toggle>().onValueChanged.Invoke(false);
			}
		}
	}

	/// <summary>
	/// Builds the equipped list and the identified inventory gear list, plus their rows, only on
	/// the first call. RefreshGear rebuilds them afterwards.
	/// </summary>
	void FindGear()
	{
		if (m_bFindGear)
		{
			return;
		}

		m_equippedGearList.Clear();
		for (int i = 0; i < Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Count; i++)
		{
			m_equippedGearList.Add(Config.instance.SelectedPlayCharacter.EquippedHeroGearList[i].HeroGear);
		}

		m_invenGearList.Clear();
		for (int i = 0; i < Config.instance.SelectedPlayCharacter.InventoryList.Count; i++)
		{
			// Inventory slots of type 1 hold gear; only identified gear goes into this list.
			if (Config.instance.SelectedPlayCharacter.InventoryList[i].SlotItemType == 1 && (Config.instance.SelectedPlayCharacter.InventoryList[i].SlotItem as HeroGear).Identified)
			{
				m_invenGearList.Add(Config.instance.SelectedPlayCharacter.InventoryList[i].SlotItem as HeroGear);
			}
		}

		SortGearList(m_equippedGearList);
		SortGearList(m_invenGearList);

		// Rows are created after sorting, so row i shows list entry i. This is what
		// DraftActiveRefineryGear's index handlers rely on.
		CreateGearList(m_equippedGearList, m_trnfRightDisplay.Find("Equipped/Mask/Board"));
		CreateGearList(m_invenGearList, m_trnfRightDisplay.Find("Inventory/Mask/Board"));

		m_bFindGear = true;
	}

	/// <summary>
	/// Orders gear by ascending GearType, then by descending composite score, then by descending
	/// GearId. The score is tier×100000 + grade×10000 + awakening×100 + elemental level. For
	/// example, tier 3, grade 2, awakening 5, elemental 7 scores 320507 and sorts ahead of tier 3,
	/// grade 1, awakening 9, elemental 0, which scores 310900.
	/// </summary>
	void SortGearList(List<HeroGear> gearList)
	{
		gearList.Sort((gear1, gear2) =>
		{
			if (gear1.GearType < gear2.GearType)
			{
				return -1;
			}
			else if (gear1.GearType == gear2.GearType)
			{
				uint nGradeValue1 = 0;
				uint nGradeValue2 = 0;

				nGradeValue1 += (uint)(gear1.Tier * 100000);
				nGradeValue1 += (uint)(gear1.Grade * 10000);
				nGradeValue1 += (uint)(gear1.EnchantAwakeningLevel * 100);
				nGradeValue1 += (uint)gear1.ElementalLevel;

				nGradeValue2 += (uint)(gear2.Tier * 100000);
				nGradeValue2 += (uint)(gear2.Grade * 10000);
				nGradeValue2 += (uint)(gear2.EnchantAwakeningLevel * 100);
				nGradeValue2 += (uint)gear2.ElementalLevel;

				// Returning -1 for the higher score puts that gear first.
				if (nGradeValue1 < nGradeValue2)
				{
					return 1;
				}
				else if (nGradeValue1 == nGradeValue2)
				{
					if (gear1.GearId < gear2.GearId)
					{
						return 1;
					}
					else if (gear1.GearId == gear2.GearId)
					{
						return 0;
					}
					else
					{
						return -1;
					}
				}
				else
				{
					return -1;
				}
			}
			else
			{
				return 1;
			}

		});
	}

	/// <summary>
	/// Appends one row per gear under the parent and fills its icon slot and name tab. Existing
	/// rows are left in place, which is why FindGear runs only once.
	/// </summary>
	void CreateGearList(List<HeroGear> gearList, Transform trnfParent)
	{
		if (m_objRefineryItem == null)
		{
			m_objRefineryItem = Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "RefineryItem");
		}

		for (int i = 0; i < gearList.Count; i++)
		{
			GameObject objRefineryGear = GameObject.Instantiate(m_objRefineryItem);
			RectTransform rectTrnf = objRefineryGear.GetComponent<RectTransform>();
			rectTrnf.SetParent(trnfParent);
			rectTrnf.anchoredPosition3D = Vector3.zero;
			rectTrnf.offsetMin = Vector2.zero;
			rectTrnf.offsetMax = Vector2.zero;
			rectTrnf.localScale = Vector3.one;
			rectTrnf.localRotation = Quaternion.Euler(Vector3.zero);

			AssembleGearSlot(objRefineryGear.transform.Find("Slot"), gearList[i]);
			AssembleGearTab(objRefineryGear.transform.Find("Tab"), gearList[i]);
		}
	}

	/// <summary>
	/// Appends one blank row. SetParent makes it the last child, so the caller can reach it with
	/// GetChild at the next index.
	/// </summary>
	void CreateGear(Transform trnfParent)
	{
		if (m_objRefineryItem == null)
		{
			m_objRefineryItem = Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "RefineryItem");
		}

		GameObject objRefineryGear = GameObject.Instantiate(m_objRefineryItem);
		RectTransform rectTrnf = objRefineryGear.GetComponent<RectTransform>();
		rectTrnf.SetParent(trnfParent);
		rectTrnf.anchoredPosition3D = Vector3.zero;
		rectTrnf.offsetMin = Vector2.zero;
		rectTrnf.offsetMax = Vector2.zero;
		rectTrnf.localScale = Vector3.one;
		rectTrnf.localRotation = Quaternion.Euler(Vector3.zero);
	}

	/// <summary>
	/// Rebuilds both gear lists from the character and reuses the existing rows: rows past the list
	/// length are hidden, and missing rows are created. Unlike FindGear, inventory gear is listed
	/// whether or not it is identified.
	/// </summary>
	void RefreshGear()
	{
		m_equippedGearList.Clear();
		for (int i = 0; i < Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Count; i++)
		{
			m_equippedGearList.Add(Config.instance.SelectedPlayCharacter.EquippedHeroGearList[i].HeroGear);
		}

		m_invenGearList.Clear();
		for (int i = 0; i < Config.instance.SelectedPlayCharacter.InventoryList.Count; i++)
		{
			if (Config.instance.SelectedPlayCharacter.InventoryList[i].SlotItemType == 1)
			{
				m_invenGearList.Add(Config.instance.SelectedPlayCharacter.InventoryList[i].SlotItem as HeroGear);
			}
		}

		SortGearList(m_equippedGearList);
		SortGearList(m_invenGearList);

		Transform trnfPreEquipped = m_trnfRightDisplay.Find("Equipped/Mask/Board");
		for (int i = 0; i < trnfPreEquipped.childCount; i++)
		{
			if (i < m_equippedGearList.Count)
			{
				AssembleGearSlot(trnfPreEquipped.GetChild(i).Find("Slot"), m_equippedGearList[i]);
				AssembleGearTab(trnfPreEquipped.GetChild(i).Find("Tab"), m_equippedGearList[i]);
			}
			else
			{
				trnfPreEquipped.GetChild(i).gameObject.SetActive(false);
			}
		}

		if (trnfPreEquipped.childCount < m_equippedGearList.Count)
		{
			// For example, with 3 existing rows and 5 equipped gear, rows 3 and 4 are created and
			// filled.
			for (int i = trnfPreEquipped.childCount; i < m_equippedGearList.Count; i++)
			{
				CreateGear(trnfPreEquipped);
				AssembleGearSlot(trnfPreEquipped.GetChild(i).Find("Slot"), m_equippedGearList[i]);
				AssembleGearTab(trnfPreEquipped.GetChild(i).Find("Tab"), m_equippedGearList[i]);
			}
		}

		Transform trnfPreInventory = m_trnfRightDisplay.Find("Inventory/Mask/Board");
		for (int i = 0; i < trnfPreInventory.childCount; i++)
		{
			if (i < m_invenGearList.Count)
			{
				AssembleGearSlot(trnfPreInventory.GetChild(i).Find("Slot"), m_invenGearList[i]);
				AssembleGearTab(trnfPreInventory.GetChild(i).Find("Tab"), m_invenGearList[i]);
			}
			else
			{
				trnfPreInventory.GetChild(i).gameObject.SetActive(false);
			}
		}

		if (trnfPreInventory.childCount < m_invenGearList.Count)
		{
			for (int i = trnfPreInventory.childCount; i < m_invenGearList.Count; i++)
			{
				CreateGear(trnfPreInventory);
				AssembleGearSlot(trnfPreInventory.GetChild(i).Find("Slot"), m_invenGearList[i]);
				AssembleGearTab(trnfPreInventory.GetChild(i).Find("Tab"), m_invenGearList[i]);
			}
		}
	}

	/// <summary>
	/// Shows a gear row and wires it: the icon opens the gear popup, and the tab selects the gear.
	/// Both handlers read m_nowGearList[nListIndex] at click time, so they follow whichever list is
	/// current.
	/// </summary>
	void DraftActiveRefineryGear(Transform trnfGear, int nListIndex)
	{
		Debug.Log(trnfGear.name);

		m_trnfSelectMark.gameObject.SetActive(false);
		trnfGear.gameObject.SetActive(true);

		//gear slot
		trnfGear.Find("Slot").GetComponent<Button>().onClick.RemoveAllListeners();
		trnfGear.Find("Slot").GetComponent<Button>().onClick.AddListener(() =>
		{
			m_nSelectedItemIndex = nListIndex;

			OpenGearPopup(m_nowGearList[nListIndex], false);

			PlaySound("BTN");
		});

		//gear tab
		trnfGear.Find("Tab").GetComponent<Button>().onClick.RemoveAllListeners();
		trnfGear.Find("Tab").GetComponent<Button>().onClick.AddListener(() =>
		{
			m_selectedGear = m_nowGearList[nListIndex];
			m_nSelectedItemIndex = nListIndex;

			ActivateTabEvent();
			
			PlaySound("BTN");
		});
	}

	/// <summary>
	/// Fills the jewel list with six fixed item ids on the first call only. An id missing from
	/// ItemList adds a null entry, because List.Find returns null when nothing matches.
	/// </summary>
	void FindItem()
	{
		if (m_bFindItem)
		{
			return;
		}

		m_jewelList.Clear();
		m_jewelList.Add(Config.instance.ItemList.Find(item => item.ItemId == 9001));
		m_jewelList.Add(Config.instance.ItemList.Find(item => item.ItemId == 9002));
		m_jewelList.Add(Config.instance.ItemList.Find(item => item.ItemId == 9003));
		m_jewelList.Add(Config.instance.ItemList.Find(item => item.ItemId == 9004));
		m_jewelList.Add(Config.instance.ItemList.Find(item => item.ItemId == 12001));
		m_jewelList.Add(Config.instance.ItemList.Find(item => item.ItemId == 28001));

		m_bFindItem = true;
	}

	#region RefineryItem
	/// <summary>
	/// The tab selects the jewel list entry at the same index as the row, so the selection mark and
	/// the selected item stay aligned.
	/// </summary>
	void ActivateRefineryItem(Transform trnfItem, int nListIndex)
	{
		//activate tab
		trnfItem.Find("Tab").GetComponent<Button>().onClick.RemoveAllListeners();
		trnfItem.Find("Tab").GetComponent<Button>().onClick.AddListener(() =>
		{
			m_selectedItem = m_jewelList[nListIndex];
			m_nSelectedItemIndex = nListIndex;

			ActivateTabEvent();

			PlaySound("BTN");
		});
	}

	/// <summary>
	/// This overload looks the item up by id at click time instead of using a list index.
	/// </summary>
	void ActivateRefineryItem(Transform trnfItem, int nListIndex, int itemId)
	{
		//activate tab
		trnfItem.Find("Tab").GetComponent<Button>().onClick.RemoveAllListeners();
		trnfItem.Find("Tab").GetComponent<Button>().onClick.AddListener(() =>
		{
			m_selectedItem = Config.instance.ItemList.Find(item =>
			{
				return item.ItemId == itemId;
			});
			m_nSelectedItemIndex = nListIndex;

			ActivateTabEvent();

			PlaySound("BTN");
		});
	}
	#endregion

	/// <summary>
	/// Switches the right-panel tab. It restyles the label under Toggles{display}, records the tab,
	/// and points m_nowGearList and m_trnfNowBoard at that tab's list and board. Tab 3 also clicks
	/// its first slot's tab so a selection exists at once.
	/// </summary>
	public void OnChangeInventoryToggleValue(int nInventory)
	{
		Toggle toggleInv = m_trnfRightDisplay.Find("Toggles" + m_nDisplayIndex + "/Toggle" + nInventory).GetComponent<Toggle>();
		ChangeInventoryToggleLabel(toggleInv);

		m_nInventoryIndex = nInventory;

		switch (nInventory)
		{
			case 0:
				m_nowGearList = m_equippedGearList;
				m_trnfNowBoard = m_trnfRightDisplay.Find("Equipped/Mask/Board").GetComponent<RectTransform>();
				break;
			case 1:
				m_nowGearList = m_invenGearList;
				m_trnfNowBoard = m_trnfRightDisplay.Find("Inventory/Mask/Board").GetComponent<RectTransform>();
				break;
			case 2:
				m_trnfNowBoard = m_trnfRightDisplay.Find("MakingList/Slots").GetComponent<RectTransform>();
				break;
			case 3:
				m_trnfNowBoard = m_trnfRightDisplay.Find("MarbleMakingList/Slots").GetComponent<RectTransform>();
				m_trnfNowBoard.Find("Slot0/Tab").GetComponent<Button>().onClick.Invoke();
				break;
		}
	}

	public void OffChangeInventoryToggleValue(int nInventory)
	{
		Toggle toggleInv = m_trnfRightDisplay.Find("Toggles" + m_nDisplayIndex + "/Toggle" + nInventory).GetComponent<Toggle>();
		ChangeInventoryToggleLabel(toggleInv);
	}

	/// <summary>
	/// Label colour and outline follow the toggle state; unlike the left toggles, the font size is
	/// not changed.
	/// </summary>
	public void ChangeInventoryToggleLabel(Toggle toggle)
	{
		Text txtLabel = toggle.transform.Find("Label").GetComponent<Text>();

		if (toggle.isOn)
		{
			txtLabel.color = new Color32(109, 60, 30, 255);
			txtLabel.GetComponent<Outline>().enabled = true;
		}
		else
		{
			txtLabel.color = new Color32(247, 215, 146, 255);
			txtLabel.GetComponent<Outline>().enabled = false;
		}
	}

	/// <summary>
	/// For each display index above 0, shows that tab bar, turns every tab off, then turns
	/// m_nInventoryIndex back on so its on handler fires even if it was on before. Display 0's tab
	/// bar is hidden.
	/// </summary>
	void ActivateInventory()
	{
		for (int i = 0; i < m_trnfDisplay.Length; i++)
		{
			if (i > 0)
			{
				SetAllToggleOff(m_trnfRightDisplay.Find("Toggles" + i));

				m_trnfRightDisplay.Find("Toggles" + i + "/Toggle" + m_nInventoryIndex).GetComponent<Toggle>().isOn = true;
				m_trnfRightDisplay.Find("Toggles" + i).gameObject.SetActive(true);
			}
			else
			{
				m_trnfRightDisplay.Find("Toggles" + i).gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Common reaction to a row selection. It moves the mark onto the selected row's tab, 6 units
	/// right, zeroes every counter, shortage flag and resource id, then recomputes for display 1.
	/// The public Update* methods call it again to recompute from current character data.
	/// </summary>
	void ActivateTabEvent()
	{
		m_trnfSelectMark.SetParent(m_trnfNowBoard.GetChild(m_nSelectedItemIndex).Find("Tab"));
		m_trnfSelectMark.anchoredPosition3D = Vector3.right * 6;
		m_trnfSelectMark.localScale = Vector3.one;

		if (!m_trnfSelectMark.gameObject.activeSelf)
		{
			m_trnfSelectMark.gameObject.SetActive(true);
		}

		// Zeroing first means a value the active display does not fill reads as 0 against 0, which
		// CheckEnoughResource treats as enough.
		m_nRequireResourceCount1 = 0;
		m_nRequireResourceCount2 = 0;
		m_nRequireWealth = 0;

		m_nOwnResourceCount1 = 0;
		m_nOwnResourceCount2 = 0;
		m_nOwnWealth = 0;

		m_nUnownResourceCount1 = 0;
		m_nUnownResourceCount2 = 0;
		m_nUnownWealth = 0;

		m_bShortageResource1 = false;
		m_bShortageResource2 = false;
		m_bShortageWealth = false;

		m_nResourceId1 = 0;
		m_nResourceId2 = 0;

		switch (m_nDisplayIndex)
		{
			case 1:
				ActivateCreating();
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Fills the current display. Gold cost and piece counts come from the selected gem's recipe,
	/// and the success rate is fixed at 100.
	/// </summary>
	void ActivateCreating()
	{
		// The rate shown is this local value, while OnValueChangedMakingListToggle formats the
		// recipe's SuccessRate.
		int nSuccessRate = 100;

		// Both gold pools are re-read so the cost colour reflects the current balance.
		m_nOwnWealth = Config.instance.SelectedPlayCharacter.OwnGold;
		m_nUnownWealth = Config.instance.SelectedPlayCharacter.Gold;

		UltimateGemCreateRecipe recipe = Config.instance.UltimateGemCreateRecipeList.Find(gem => gem.ItemId == m_selectedItem.ItemId);
		m_nRequireWealth = recipe.RequiredGold;
		m_nRequireResourceCount1 = recipe.RequiredCount;
		m_nResourceId1 = recipe.UltimateGemPieceId;
		// The piece stock is split by the owned flag; SetAlertCode and CheckEnoughResource compare
		// these values against RequiredCount.
		m_nOwnResourceCount1 = CatchOwnedResourceCount(recipe.UltimateGemPieceId);
		m_nUnownResourceCount1 = CatchUnownedResourceCount(recipe.UltimateGemPieceId);

		//set top center
		Transform trnf = m_trnfDisplay[m_nDisplayIndex].Find("SlotTopCenter");
		trnf.Find("ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + m_selectedItem.ItemId);
		trnf.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + Config.instance.ItemList.Find(a => a.ItemId == m_selectedItem.ItemId).Grade.ToString("D2"));
		trnf.Find("ImageItem").gameObject.SetActive(true);
		trnf.Find("ImageArrow").gameObject.SetActive(false);

		//set mid center
		trnf = m_trnfDisplay[m_nDisplayIndex].Find("ImageMidBg");
		trnf.Find("TextDescription").gameObject.SetActive(false);
		trnf.Find("Resource").gameObject.SetActive(true);

		trnf = m_trnfDisplay[m_nDisplayIndex].Find("ImageMidBg/Resource");

		//set wealth 
		trnf = m_trnfDisplay[m_nDisplayIndex].Find("ImageBotLeftBg");
		trnf.Find("TextValue").GetComponent<Text>().text = m_nRequireWealth.ToString("###,###,##0");
		ChangeTextColorTroughCompare(m_nOwnWealth + m_nUnownWealth, m_nRequireWealth, trnf.Find("TextValue").GetComponent<Text>());

		trnf = m_trnfDisplay[m_nDisplayIndex].Find("ImageBotRightBg");
		trnf.Find("TextValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_133"], (nSuccessRate).ToString());
	}

	void UseOwnedItem()
	{
		//Apply Owned Item
		m_bUseOwned = true;
	}

	void NotUseOwnedItem()
	{
		//Not Apply Owned Item
		m_bUseOwned = false;
	}

	/// <summary>
	/// Queues alert code 1 only when use-owned is on and some requirement can be met only by mixing
	/// pools, meaning the combined stock exceeds the requirement while the owned-flag part alone is
	/// below it. Owned 3, non-owned 5, required 6 queues the alert; owned 7 does not, and neither
	/// does a combined stock of exactly 6. All three checks share one code, so at most one entry is
	/// queued.
	/// </summary>
	private void SetAlertCode()
	{
		m_nAlertCodeList.Clear();

		long nValue1 = 0;
		int nCode = 0;
		if (m_bUseOwned)
		{
			nValue1 = m_nOwnResourceCount1 + m_nUnownResourceCount1;
			if (nValue1 > m_nRequireResourceCount1 && m_nRequireResourceCount1 > m_nOwnResourceCount1)
			{
				nCode = 1;
				Debug.Log("Shortage Own Resource1");
			}

			nValue1 = 0;

			nValue1 = m_nOwnResourceCount2 + m_nUnownResourceCount2;
			if (nValue1 > m_nRequireResourceCount2 && m_nRequireResourceCount2 > m_nOwnResourceCount2)
			{
				nCode = 1;
				Debug.Log("Shortage Own Resource2");
			}

			nValue1 = 0;

			nValue1 = m_nOwnWealth + m_nUnownWealth;
			if (nValue1 > m_nRequireWealth && m_nRequireWealth > m_nOwnWealth)
			{
				nCode = 1;
				Debug.Log("Shortage Own Wealth");
			}

			if (nCode != 0)
			{
				m_nAlertCodeList.Add(nCode);
			}
		}
	}

	/// <summary>
	/// Sets or clears one shortage flag by comparing the combined stock with the requirement: type
	/// 1 is the first piece, type 2 the second piece, type 3 gold. Any other type compares 0 with 0
	/// and changes no flag.
	/// </summary>
	private void CheckEnoughResource(int nResourceType)
	{
		long nValue1 = 0;
		long nValue2 = 0;

		switch (nResourceType)
		{
			case 1:
				nValue1 = m_nOwnResourceCount1 + m_nUnownResourceCount1;
				nValue2 = m_nRequireResourceCount1;
				break;

			case 2:
				nValue1 = m_nOwnResourceCount2 + m_nUnownResourceCount2;
				nValue2 = m_nRequireResourceCount2;
				break;

			case 3:
				nValue1 = m_nOwnWealth + m_nUnownWealth;
				nValue2 = m_nRequireWealth;
				break;
		}

		if (nValue1 < nValue2)
		{
			switch (nResourceType)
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
			switch (nResourceType)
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

	/// <summary>
	/// Asks the owner for the alert popup, writes the message for codes 1 to 3, rewires its three
	/// buttons and shows it. Apply resumes the send flow; close and cancel only hide the popup, and
	/// the queue stays until the next apply press clears it.
	/// </summary>
	private void OpenAlert(int nAlertCode)
	{
		CreateAlertPopupEvent();

		Transform trnf = m_trnfRefinery.Find("PopupAlert/PopupBackground");
		switch (nAlertCode)
		{
			case 1:
				trnf.Find("ImageBoard/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_058"];
				break;

			case 2:
				trnf.Find("ImageBoard/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_059"];
				break;

			case 3:
				trnf.Find("ImageBoard/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_060"];
				break;
		}

		trnf.Find("ButtonApply").GetComponent<Button>().onClick.RemoveAllListeners();
		trnf.Find("ButtonApply").GetComponent<Button>().onClick.AddListener(() =>
		{
			OnApplyAlert();
		});

		trnf.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
		trnf.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() =>
		{
			OnCloseAlert();
		});

		trnf.Find("ButtonCancel").GetComponent<Button>().onClick.RemoveAllListeners();
		trnf.Find("ButtonCancel").GetComponent<Button>().onClick.AddListener(() =>
		{
			OnCancelAlert();
		});

		InsertSoundEvent(trnf.Find("ButtonApply"), 1);
		InsertSoundEvent(trnf.Find("ButtonClose"), 1);
		InsertSoundEvent(trnf.Find("ButtonCancel"), 1);

		trnf.parent.gameObject.SetActive(true);
	}

	/// <summary>
	/// Drops the alert just shown and re-enters ManageEventSending, which shows the next queued
	/// alert or sends once the queue is empty.
	/// </summary>
	void OnApplyAlert()
	{
		Transform trnf = m_trnfRefinery.Find("PopupAlert/PopupBackground");
		trnf.parent.gameObject.SetActive(false);

		m_nAlertCodeList.RemoveAt(0);
		ManageEventSending();
	}

	void OnCancelAlert()
	{
		Transform trnf = m_trnfRefinery.Find("PopupAlert/PopupBackground");
		trnf.parent.gameObject.SetActive(false);
	}

	void OnCloseAlert()
	{
		Transform trnf = m_trnfRefinery.Find("PopupAlert/PopupBackground");
		trnf.parent.gameObject.SetActive(false);
	}

	/// <summary>
	/// Fills the gear info popup. The right side gets identity, requirements and base stats. The
	/// left side gets the stat change against the gear equipped in the same slot, options,
	/// attribute enchant, runes and bless. Action buttons are wired unless bPreview is set. Rows
	/// created for the left lists are destroyed by CloseGearPopup.
	/// </summary>
	void OpenGearPopup(HeroGear heroGear, bool bPreview)
	{
		CreateInfoPopupEvent();

		//left (option)
		Transform trnfLeft = m_trnfRefinery.Find("PopupInfo/ImageEquipmentOptions/Scroll View/Viewport/Content");

		//right (info)
		Transform trnfRightDisplay = m_trnfRefinery.Find("PopupInfo/ImageEquipmentInfo");

		// nCnt and dicOpt are reused by several sections, and each section resets them before use.
		int nCnt = 1;
		Dictionary<Attribute, float> dicOpt = new Dictionary<Attribute, float>();

		trnfRightDisplay.Find("ItemName").GetComponent<Text>().text = heroGear.ItemName;
		trnfRightDisplay.Find("ItemName").GetComponent<Text>().text = heroGear.ItemName;

		//section1
		Transform trnf = trnfRightDisplay.Find("Sections/ItemSection");
		trnf.Find("Item/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + heroGear.Grade.ToString("D2"));
		trnf.Find("Item/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + heroGear.GearId.ToString());
		// The option overlay is shown only for blessed gear.
		if (GetIsBlessed(heroGear))
		{
			trnf.Find("Item/ImageOption").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "opt_" + heroGear.Grade.ToString("D2"));
			trnf.Find("Item/ImageOption").gameObject.SetActive(true);
		}
		else
		{
			trnf.Find("Item/ImageOption").gameObject.SetActive(false);
		}
		trnf.Find("Item/ImageEquipment").gameObject.SetActive(true);
		trnf.Find("Item/ImageBelong").gameObject.SetActive(heroGear.Owned);

		trnf.Find("TextBattlePower/Text").GetComponent<Text>().text = heroGear.BattlePoint.ToString();

		Gear gear = Config.instance.GearList.Find(id => id.GearId == heroGear.GearId);
		if (gear != null)
		{
			// Ultimate gear omits the tier from its tier line.
			if (gear.IsUltimateGear)
			{
				trnf.Find("TextTier").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_448"], heroGear.ItemColor, heroGear.GradeName);
			}
			else
			{
				trnf.Find("TextTier").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_051"], heroGear.ItemColor, heroGear.Tier, heroGear.GradeName);
			}
		}
		// Gear types in the 100s, such as 105 (105 / 100 == 1), also get the hand line and the
		// gear type name.
		if (heroGear.GearType / 100 == 1)
		{
			trnf.Find("TextHand").GetComponent<Text>().text = (heroGear.TwoHand) ? Config.instance.Dic["A03_TXT_206"] : Config.instance.Dic["A03_TXT_205"];
			trnf.Find("TextWeapon").GetComponent<Text>().text = heroGear.GearTypeName;
			trnf.Find("TextHand").gameObject.SetActive(true);
			trnf.Find("TextWeapon").gameObject.SetActive(true);
			trnf.Find("Image").gameObject.SetActive(true);
		}
		else
		{
			trnf.Find("TextHand").gameObject.SetActive(false);
			trnf.Find("TextWeapon").gameObject.SetActive(false);
			trnf.Find("Image").gameObject.SetActive(false);
		}

		//section2
		trnf = trnfRightDisplay.Find("Sections/QualificationSection");
		// Text is drawn in colour 8 (red) when the character type does not match, and in colour 1
		// (white) when it does.
		if (heroGear.CheckCharacterType)
		{
			trnf.Find("TextJob").GetComponent<Text>().color = GetColor32(1);
			trnf.Find("TextJob/Text").GetComponent<Text>().color = GetColor32(1);
		}
		else
		{
			trnf.Find("TextJob").GetComponent<Text>().color = GetColor32(8);
			trnf.Find("TextJob/Text").GetComponent<Text>().color = GetColor32(8);
		}
		trnf.Find("TextJob/Text").GetComponent<Text>().text = heroGear.CharacterName;

		if (heroGear.RequiredHeroLevel> Config.instance.SelectedPlayCharacter.TotalLevel)
		{
			trnf.Find("TextLvl").GetComponent<Text>().color = GetColor32(8);
			trnf.Find("TextLvl/Text").GetComponent<Text>().color = GetColor32(8);
		}
		else
		{
			trnf.Find("TextLvl").GetComponent<Text>().color = GetColor32(1);
			trnf.Find("TextLvl/Text").GetComponent<Text>().color = GetColor32(1);
		}
		trnf.Find("TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_187"], heroGear.RequiredHeroLevel.ToString());

		// Up to two stat requirements are shown, filled in strength, agility, intelligence,
		// stamina order into TextStat1 and then TextStat2. The hex colour is red when the
		// character's stat is below the requirement.
		nCnt = 0;
		trnf.Find("TextStat1").gameObject.SetActive(false);
		trnf.Find("TextStat2").gameObject.SetActive(false);
		if (heroGear.RequiredStrength > 0)
		{
			string color = "FFFFFF";
			if (heroGear.RequiredStrength > Config.instance.SelectedPlayCharacter.CharacterStrength)
			{
				color = "FF0000";
			}
			if (nCnt == 0)
			{
				trnf.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], color, Config.instance.GetAttrName(1));
				trnf.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], color, heroGear.RequiredStrength);
				trnf.Find("TextStat1").gameObject.SetActive(true);
			}
			else
			{
				trnf.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], color, Config.instance.GetAttrName(1));
				trnf.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], color, heroGear.RequiredStrength);
				trnf.Find("TextStat2").gameObject.SetActive(true);
			}
			nCnt++;
		}
		if (heroGear.RequiredAgility > 0)
		{
			string color = "FFFFFF";
			if (heroGear.RequiredAgility > Config.instance.SelectedPlayCharacter.CharacterAgility)
			{
				color = "FF0000";
			}
			if (nCnt == 0)
			{
				trnf.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], color, Config.instance.GetAttrName(2));
				trnf.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], color, heroGear.RequiredAgility);
				trnf.Find("TextStat1").gameObject.SetActive(true);
			}
			else
			{
				trnf.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], color, Config.instance.GetAttrName(2));
				trnf.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], color, heroGear.RequiredAgility);
				trnf.Find("TextStat2").gameObject.SetActive(true);
			}
			nCnt++;
		}
		if (heroGear.RequiredIntelligence > 0)
		{
			string color = "FFFFFF";
			if (heroGear.RequiredIntelligence > Config.instance.SelectedPlayCharacter.CharacterIntelligence)
			{
				color = "FF0000";
			}
			if (nCnt == 0)
			{
				trnf.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], color, Config.instance.GetAttrName(3));
				trnf.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], color, heroGear.RequiredIntelligence);
				trnf.Find("TextStat1").gameObject.SetActive(true);
			}
			else
			{
				trnf.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], color, Config.instance.GetAttrName(3));
				trnf.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], color, heroGear.RequiredIntelligence);
				trnf.Find("TextStat2").gameObject.SetActive(true);
			}
			nCnt++;
		}
		if (heroGear.RequiredStamina > 0)
		{
			string color = "FFFFFF";
			if (heroGear.RequiredStamina > Config.instance.SelectedPlayCharacter.CharacterStamina)
			{
				color = "FF0000";
			}
			if (nCnt == 0)
			{
				trnf.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], color, Config.instance.GetAttrName(4));
				trnf.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], color, heroGear.RequiredStamina);
				trnf.Find("TextStat1").gameObject.SetActive(true);
			}
			else
			{
				trnf.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], color, Config.instance.GetAttrName(4));
				trnf.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], color, heroGear.RequiredStamina);
				trnf.Find("TextStat2").gameObject.SetActive(true);
			}
		}

		//section3
		trnf = trnfRightDisplay.Find("Sections/OptionSection");
		// Base stats: positive values fill TextOpt1 to TextOpt3 in the dictionary's enumeration
		// order, and the loop stops once three are shown.
		nCnt = 1;
		dicOpt.Clear();
		dicOpt.Add(Attribute.Strength, heroGear.Strength);
		dicOpt.Add(Attribute.Agility, heroGear.Agility);
		dicOpt.Add(Attribute.Intelligence, heroGear.Intelligence);
		dicOpt.Add(Attribute.Stamina, heroGear.Stamina);
		dicOpt.Add(Attribute.MaxHp, heroGear.MaxHp);
		dicOpt.Add(Attribute.MaxMp, heroGear.MaxMp);
		dicOpt.Add(Attribute.PhysicalOffense, heroGear.PhysicalOffense);
		dicOpt.Add(Attribute.MagicalOffense, heroGear.MagicalOffense);
		dicOpt.Add(Attribute.PhysicalDefense, heroGear.PhysicalDefense);
		dicOpt.Add(Attribute.MagicalDefense, heroGear.MagicalDefense);
		dicOpt.Add(Attribute.Accuracy, heroGear.Accuracy);
		dicOpt.Add(Attribute.Dodge, heroGear.Dodge);
		dicOpt.Add(Attribute.Critical, heroGear.Critical);
		dicOpt.Add(Attribute.Block, heroGear.Block);
		dicOpt.Add(Attribute.AttackSpeed, heroGear.AttackSpeed);
		dicOpt.Add(Attribute.MoveSpeed, heroGear.MoveSpeed);
		dicOpt.Add(Attribute.PhysicalOffenseAmp, heroGear.PhysicalOffenseAmp);
		dicOpt.Add(Attribute.MagicalOffenseAmp, heroGear.MagicalOffenseAmp);
		dicOpt.Add(Attribute.PhysicalDefenseAmp, heroGear.PhysicalDefenseAmp);
		dicOpt.Add(Attribute.MagicalDefenseAmp, heroGear.MagicalDefenseAmp);
		dicOpt.Add(Attribute.HpAmp, heroGear.HpAmp);
		for (int i = 1; i < 4; i++)
		{
			trnf.Find("TextOpt" + i).gameObject.SetActive(false);
		}

		foreach (KeyValuePair<Attribute, float> pair in dicOpt)
		{
			if (pair.Value > 0)
			{
				AssembleInfoOpt(trnf.Find("TextOpt" + nCnt), (int) pair.Key, pair.Value);
				trnf.Find("TextOpt" + nCnt).gameObject.SetActive(true);
				nCnt++;
				if (nCnt >= 4)
				{
					break;
				}
			}
		}

		if (heroGear.Gear.IsUltimateGear)
		{
			trnf.Find("TextOption").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"] + " " + string.Format(Config.instance.Dic["A03_TXT_496"], heroGear.GetUltimateNormalEnchantRate());
		}
		else
		{
			trnf.Find("TextOption").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"];
		}

		//section4
		trnf = trnfRightDisplay.Find("Sections/DisassembleSection");
		trnf.Find("TextDisassemble/Text").GetComponent<Text>().text = heroGear.MagicPowderCount.ToString("#,###,##0");

		#region RightDisplayInfo
		HeroGear compareGear = null;
		if (Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(eg => eg.SlotId == heroGear.EquippedSlotId) != null)
		{
			compareGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(eg => eg.SlotId == heroGear.EquippedSlotId).HeroGear;
		}

		// Differences against the gear equipped in the same slot. Amplification differences are
		// multiplied by 10000 before formatting, so 0.015 becomes 150. Positive rows use colour 6,
		// negative rows colour 8, and zero differences add no row.
		if (compareGear != null)
		{
			//Check Option Changes
			dicOpt.Clear();
			dicOpt.Add(Attribute.Strength, heroGear.TotalStrength - compareGear.TotalStrength);
			dicOpt.Add(Attribute.Agility, heroGear.TotalAgility - compareGear.TotalAgility);
			dicOpt.Add(Attribute.Intelligence, heroGear.TotalIntelligence - compareGear.TotalIntelligence);
			dicOpt.Add(Attribute.Stamina, heroGear.TotalStamina - compareGear.TotalStamina);
			dicOpt.Add(Attribute.MaxHp, heroGear.TotalMaxHp - compareGear.TotalMaxHp);
			dicOpt.Add(Attribute.MaxMp, heroGear.TotalMaxMp - compareGear.TotalMaxMp);
			dicOpt.Add(Attribute.PhysicalOffense, heroGear.TotalPhysicalOffense - compareGear.TotalPhysicalOffense);
			dicOpt.Add(Attribute.MagicalOffense, heroGear.TotalMagicalOffense - compareGear.TotalMagicalOffense);
			dicOpt.Add(Attribute.PhysicalDefense, heroGear.TotalPhysicalDefense - compareGear.TotalPhysicalDefense);
			dicOpt.Add(Attribute.MagicalDefense, heroGear.TotalMagicalDefense - compareGear.TotalMagicalDefense);
			dicOpt.Add(Attribute.Accuracy, heroGear.TotalAccuracy - compareGear.TotalAccuracy);
			dicOpt.Add(Attribute.Dodge, heroGear.TotalDodge - compareGear.TotalDodge);
			dicOpt.Add(Attribute.Critical, heroGear.TotalCritical - compareGear.TotalCritical);
			dicOpt.Add(Attribute.Block, heroGear.TotalBlock - compareGear.TotalBlock);
			dicOpt.Add(Attribute.AttackSpeed, heroGear.TotalAttackSpeed - compareGear.TotalAttackSpeed);
			dicOpt.Add(Attribute.MoveSpeed, heroGear.TotalMoveSpeed - compareGear.TotalMoveSpeed);
			dicOpt.Add(Attribute.PhysicalOffenseAmp, (heroGear.TotalPhysicalOffenseAmp - compareGear.TotalPhysicalOffenseAmp) * 10000f);
			dicOpt.Add(Attribute.MagicalOffenseAmp, (heroGear.TotalMagicalOffenseAmp - compareGear.TotalMagicalOffenseAmp) * 10000f);
			dicOpt.Add(Attribute.HpAmp, (heroGear.TotalHpAmp - compareGear.TotalHpAmp) * 10000f);
			dicOpt.Add(Attribute.MpAmp, (heroGear.TotalMpAmp - compareGear.TotalMpAmp) * 10000f);
			dicOpt.Add(Attribute.HpPerSecond, heroGear.TotalHpPerSecond - compareGear.TotalHpPerSecond);
			dicOpt.Add(Attribute.MpPerSecond, heroGear.TotalMpPerSecond - compareGear.TotalMpPerSecond);
			dicOpt.Add(Attribute.HpPerHit, heroGear.TotalHpPerHit - compareGear.TotalHpPerHit);
			dicOpt.Add(Attribute.MpPerHit, heroGear.TotalMpPerHit - compareGear.TotalMpPerHit);
			dicOpt.Add(Attribute.AddDamage, heroGear.TotalAddDamage - compareGear.TotalAddDamage);
			dicOpt.Add(Attribute.DamageReduction, heroGear.TotalDamageReduction - compareGear.TotalDamageReduction);
			dicOpt.Add(Attribute.DamageReflex, heroGear.TotalOptDamageReflex - compareGear.TotalOptDamageReflex);
			dicOpt.Add(Attribute.AllStat, heroGear.TotalAllStat - compareGear.TotalAllStat);

			foreach (KeyValuePair<Attribute, float> pair in dicOpt)
			{
				if (pair.Value > 0)
				{
					CreateInfoOpt(trnfLeft.Find("TextOptionChange"), (int)pair.Key, pair.Value, 6);
				}
				else if (pair.Value < 0)
				{
					CreateInfoOpt(trnfLeft.Find("TextOptionChange"), (int)pair.Key, pair.Value, 8);
				}
			}

			trnfLeft.Find("TextOptionChange").gameObject.SetActive(true);
			trnfLeft.Find("ImageSplit1").gameObject.SetActive(true);
		}
		else
		{
			trnfLeft.Find("TextOptionChange").gameObject.SetActive(false);
			trnfLeft.Find("ImageSplit1").gameObject.SetActive(false);
		}
		#endregion

		#region OptionSection
		// Normal options only apply above grade 1. Each positive value adds a row under
		// TextOptionRare, and TextNo shows when no row was added.
		if (heroGear.Grade > 1)
		{
			//Normal
			nCnt = 0;
			dicOpt.Clear();
			dicOpt.Add(Attribute.Strength, heroGear.OptStrength);
			dicOpt.Add(Attribute.Agility, heroGear.OptAgility);
			dicOpt.Add(Attribute.Intelligence, heroGear.OptIntelligence);
			dicOpt.Add(Attribute.Stamina, heroGear.OptStamina);
			dicOpt.Add(Attribute.MaxHp, heroGear.OptMaxHp);
			dicOpt.Add(Attribute.MaxMp, heroGear.OptMaxMp);
			dicOpt.Add(Attribute.PhysicalOffense, heroGear.OptPhysicalOffense);
			dicOpt.Add(Attribute.MagicalOffense, heroGear.OptMagicalOffense);
			dicOpt.Add(Attribute.PhysicalDefense, heroGear.OptPhysicalDefense);
			dicOpt.Add(Attribute.MagicalDefense, heroGear.OptMagicalDefense);
			dicOpt.Add(Attribute.Accuracy, heroGear.OptAccuracy);
			dicOpt.Add(Attribute.Dodge, heroGear.OptDodge);
			dicOpt.Add(Attribute.Critical, heroGear.OptCritical);
			dicOpt.Add(Attribute.Block, heroGear.OptBlock);
			dicOpt.Add(Attribute.AttackSpeed, heroGear.OptAttackSpeed);
			dicOpt.Add(Attribute.MoveSpeed, heroGear.OptMoveSpeed);
			dicOpt.Add(Attribute.PhysicalOffenseAmp, heroGear.OptPhysicalOffenseAmp);
			dicOpt.Add(Attribute.MagicalOffenseAmp, heroGear.OptMagicalOffenseAmp);
			dicOpt.Add(Attribute.HpAmp, heroGear.OptHpAmp);
			dicOpt.Add(Attribute.MpAmp, heroGear.OptMpAmp);
			dicOpt.Add(Attribute.HpPerSecond, heroGear.OptHpPerSecond);
			dicOpt.Add(Attribute.MpPerSecond, heroGear.OptMpPerSecond);
			dicOpt.Add(Attribute.HpPerHit, heroGear.OptHpPerHit);
			dicOpt.Add(Attribute.MpPerHit, heroGear.OptMpPerHit);
			dicOpt.Add(Attribute.AddDamage, heroGear.OptAddDamage);
			dicOpt.Add(Attribute.DamageReduction, heroGear.OptDamageReduction);
			dicOpt.Add(Attribute.DamageReflex, heroGear.OptDamageReflex);
			dicOpt.Add(Attribute.AllStat, heroGear.OptAllStat);

			foreach (KeyValuePair<Attribute, float> pair in dicOpt)
			{
				if (pair.Value > 0)
				{
					CreateInfoOpt(trnfLeft.Find("TextOptionRare"), (int)pair.Key, pair.Value);
					nCnt++;
				}
			}
			if (nCnt > 0)
			{
				trnfLeft.Find("TextOptionRare/TextNo").gameObject.SetActive(false);
			}
			else
			{
				trnfLeft.Find("TextOptionRare/TextNo").gameObject.SetActive(true);
			}
		}
		else
		{
			trnfLeft.Find("TextOptionRare/TextNo").gameObject.SetActive(true);
		}

		//Attribute
		Transform trnfAttrOp = trnfLeft.Find("TextOptionAttr");
		// Shows the attribute enchant level out of the grade's maximum, with at most two attribute
		// rows; level 0 shows TextNo instead.
		if (heroGear.attrEnchantEnabled)
		{
			int nMaxLevel = Config.instance.GradeList.Find(a => a.GradeId == heroGear.Grade).MaxGearAttrEnchantLevel;
			trnfAttrOp.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_138"], heroGear.AttrEnchantLevel, nMaxLevel);
			trnfAttrOp.Find("TextNo/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_179"];
			trnfAttrOp.gameObject.SetActive(true);
			trnfLeft.Find("ImageSplit2").gameObject.SetActive(true);
			if (heroGear.AttrEnchantLevel == 0)
			{
				trnfAttrOp.Find("TextNo").gameObject.SetActive(true);
				for (int i = 0; i < 2; i++)
				{
					trnfAttrOp.Find("TextAttr" + i).gameObject.SetActive(false);
				}
			}
			else
			{
				trnfAttrOp.Find("TextNo").gameObject.SetActive(false);

				System.Collections.Generic.List<GearAttrEnchantLevelAttr> listAttr = heroGear.GetGearAttrEnchantLevelAttrList();

				for (int i = 0; i < 2; i++)
				{
					if (i < listAttr.Count)
					{
						Transform trnfTextAttr = trnfAttrOp.Find("TextAttr" + i);
						trnfTextAttr.gameObject.SetActive(true);
						trnfTextAttr.GetComponent<Text>().text = Config.instance.GetAttrName(listAttr[i].AttrId);
						trnfTextAttr.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "elem_" + Config.instance.GearTypeList.Find(a => a.GearTypeId == heroGear.GearType).AttrEnchantMaterialItemId % 100);
						trnfTextAttr.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(listAttr[i].AttrId, listAttr[i].Value));
					}
					else
					{
						trnfAttrOp.Find("TextAttr" + i).gameObject.SetActive(false);
					}
				}
			}
		}
		else
		{
			trnfAttrOp.gameObject.SetActive(false);
			trnfLeft.Find("ImageSplit2").gameObject.SetActive(false);
		}

		//Piercing
		Transform trnfPieceOp = trnfLeft.Find("TextOptionPiercing");
		Grade gradeData = Config.instance.GradeList.Find(a => a.GradeId == heroGear.Grade);
		// Runes show only when both the gear and its grade allow rune enchant. There is one
		// TextP{i} row per rune defined for the gear type, so the popup needs at least that many
		// rows.
		if (heroGear.RuneEnchantEnabled && gradeData.RuneEnchantEnabled)
		{
			trnfPieceOp.gameObject.SetActive(true);
			trnfLeft.Find("ImageSplit3").gameObject.SetActive(true);
			trnfPieceOp.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_401"];

			List<GearTypeRune> listRune = Config.instance.GearTypeRuneList.FindAll(a => a.GearType == heroGear.GearType);

			trnfLeft.Find("ImageSplit3").gameObject.SetActive(true);
			trnfPieceOp.gameObject.SetActive(true);
			for(int i = 0; i < listRune.Count; i++)
			{
				Transform trnfTextP = trnfPieceOp.Find("TextP" + i);
				trnfTextP.gameObject.SetActive(true);
				HeroGearRune heroGearRune = heroGear.HeroGearRuneList.Find(a => a.RuneId == listRune[i].RuneId);
				// An installed rune shows its attribute and value. An empty rune type shows the
				// rune's own attribute with value 0.
				if (heroGearRune != null)
				{
					trnfTextP.GetComponent<Text>().text = Config.instance.GetAttrName(heroGearRune.AttrId);
					GearRune gearRune = Config.instance.GearRuneList.Find(a => a.RuneId == heroGearRune.RuneId);

					trnfTextP.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "socket_" + gearRune.MaterialItemId % 100);
					trnfTextP.Find("Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(heroGearRune.AttrId, heroGearRune.Value);

					GearRuneEnchantSetting gearRuneEnchantSetting = Config.instance.GearRuneEnchantSettingList.Find(a => a.GearId == heroGear.GearId && a.Grade == heroGear.Grade && a.RuneId == heroGearRune.RuneId);
					// The max text falls back to a fixed string when no enchant setting matches,
					// or when the setting's max is 0 or below.
					if (gearRuneEnchantSetting != null)
					{
						trnfTextP.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(heroGearRune.AttrId, gearRuneEnchantSetting.MaxValue));

						if (gearRuneEnchantSetting.MaxValue <= 0f) {
							trnfTextP.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
						}
					}
					else
					{
						trnfTextP.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
					}
				}
				else
				{
					GearRune gearRune = Config.instance.GearRuneList.Find(a => a.RuneId == listRune[i].RuneId);
					trnfTextP.GetComponent<Text>().text = Config.instance.GetAttrName(gearRune.AttrId);

					trnfTextP.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "socket_" + gearRune.MaterialItemId % 100);
					trnfTextP.Find("Text").GetComponent<Text>().text = "0";

					GearRuneEnchantSetting gearRuneEnchantSetting = Config.instance.GearRuneEnchantSettingList.Find(a => a.GearId == heroGear.GearId && a.Grade == heroGear.Grade && a.RuneId == listRune[i].RuneId);
					if (gearRuneEnchantSetting != null)
					{
						trnfTextP.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(gearRune.AttrId, gearRuneEnchantSetting.MaxValue));

						if (gearRuneEnchantSetting.MaxValue <= 0f) {
							trnfTextP.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
						}
					}
					else
					{
						trnfTextP.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
					}
				}
			}
		}
		else
		{
			trnfPieceOp.gameObject.SetActive(false);
			trnfLeft.Find("ImageSplit3").gameObject.SetActive(false);
		}

		//Bless
		dicOpt.Clear();
		dicOpt.Add(Attribute.Strength, heroGear.BlessStrength);
		dicOpt.Add(Attribute.Agility, heroGear.BlessAgility);
		dicOpt.Add(Attribute.Intelligence, heroGear.BlessIntelligence);
		dicOpt.Add(Attribute.Stamina, heroGear.BlessStamina);
		dicOpt.Add(Attribute.Critical, heroGear.BlessCritical);
		// Every positive bless value writes the same TextBless row, so the last positive one in
		// Strength, Agility, Intelligence, Stamina, Critical order is what remains.
		if (GetIsBlessed(heroGear))
		{
			foreach (KeyValuePair<Attribute, float> pair in dicOpt)
			{
				if (pair.Value > 0)
				{
					AssembleInfoOpt(trnfLeft.Find("TextOptionBless/TextBless"), (int)pair.Key, pair.Value);
				}
			}
			trnfLeft.Find("TextOptionBless").gameObject.SetActive(true);
			trnfLeft.Find("ImageSplit4").gameObject.SetActive(true);
		}
		else
		{
			trnfLeft.Find("TextOptionBless").gameObject.SetActive(false);
			trnfLeft.Find("ImageSplit4").gameObject.SetActive(false);
		}
		#endregion

		#region Button Set
		// Preview mode hides every action button. Otherwise each button is rewired for this gear.
		if (!bPreview)
		{ 
			trnfRightDisplay.Find("Buttons/ButtonApply").GetComponent<Button>().onClick.RemoveAllListeners();
			trnfRightDisplay.Find("Buttons/ButtonApply").GetComponent<Button>().onClick.AddListener(() =>
			{
				// Apply selects this gear, recomputes the cost state and closes the popup.
				m_selectedGear = heroGear;

				ActivateTabEvent();

				CloseGearPopup(m_trnfRefinery.Find("PopupInfo"));
			});
			InsertSoundEvent(trnfRightDisplay.Find("Buttons/ButtonApply"), 1);

			trnfRightDisplay.Find("Buttons/ButtonApply").gameObject.SetActive(true);

			// Below grade 5, the option button jumps to combination 22 for this gear.
			if (heroGear.Grade < 5)
			{
				trnfLeft.Find("TextOptionRare/Button").GetComponent<Button>().onClick.RemoveAllListeners();
				trnfLeft.Find("TextOptionRare/Button").GetComponent<Button>().onClick.AddListener(() =>
				{
					CloseGearPopup(m_trnfRefinery.Find("PopupInfo"));
					ShortCutRefineryDetailEvent(22, heroGear.AccountHeroGearId);
				});
				InsertSoundEvent(trnfLeft.Find("TextOptionRare/Button"), 1);
				trnfLeft.Find("TextOptionRare/Button").gameObject.SetActive(true);
			}
			else
			{
				trnfLeft.Find("TextOptionRare/Button").gameObject.SetActive(false);
			}

			// While the attribute enchant level is below its maximum, the attribute button jumps
			// to combination 12.
			if (heroGear.AttrEnchantLevel < heroGear.MaxGearAttrEnchantLevel)
			{
				trnfLeft.Find("TextOptionAttr/Button").GetComponent<Button>().onClick.RemoveAllListeners();
				trnfLeft.Find("TextOptionAttr/Button").GetComponent<Button>().onClick.AddListener(() =>
				{
					CloseGearPopup(m_trnfRefinery.Find("PopupInfo"));
					ShortCutRefineryDetailEvent(12, heroGear.AccountHeroGearId);
				});
				InsertSoundEvent(trnfLeft.Find("TextOptionAttr/Button"), 1);
				trnfLeft.Find("TextOptionAttr/Button").gameObject.SetActive(true);
			}
			else
			{
				trnfLeft.Find("TextOptionAttr/Button").gameObject.SetActive(false);
			}

			if (heroGear.RuneEnchantEnabled && gradeData.RuneEnchantEnabled)
			{
				trnfLeft.Find("TextOptionPiercing/Button").GetComponent<Button>().onClick.RemoveAllListeners();
				trnfLeft.Find("TextOptionPiercing/Button").GetComponent<Button>().onClick.AddListener(() =>
				{
					// Selects the gear, switches the left page through ShortCutMountRune(true),
					// recomputes and closes.
					m_selectedGear = heroGear;
					ShortCutMountRune(true);
					ActivateTabEvent();
					CloseGearPopup(m_trnfRefinery.Find("PopupInfo"));
				});
				InsertSoundEvent(trnfLeft.Find("TextOptionPiercing/Button"), 1);
				trnfLeft.Find("TextOptionPiercing/Button").gameObject.SetActive(true);
			}
			else
			{
				trnfLeft.Find("TextOptionPiercing/Button").gameObject.SetActive(false);
			}
		}
		else
		{
			trnfRightDisplay.Find("Buttons/ButtonApply").gameObject.SetActive(false);
			trnfLeft.Find("TextOptionRare/Button").gameObject.SetActive(false);
			trnfLeft.Find("TextOptionAttr/Button").gameObject.SetActive(false);
			trnfLeft.Find("TextOptionPiercing/Button").gameObject.SetActive(false);
		}

		m_trnfRefinery.Find("PopupInfo").gameObject.SetActive(true);
		m_trnfRefinery.Find("PopupInfo/ImageEquipmentOptions").gameObject.SetActive(true);
		m_trnfRefinery.Find("PopupInfo/ImageEquipmentInfo").gameObject.SetActive(true);

		trnfRightDisplay.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
		trnfRightDisplay.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() =>
		{
			CloseGearPopup(trnfRightDisplay.parent);
		});
		InsertSoundEvent(trnfRightDisplay.Find("ButtonClose"), 1);
		#endregion
	}

	/// <summary>
	/// Removes the rows created for the change list and the normal-option list, keeping the fixed
	/// Button and TextNo children; then scrolls to the top and hides the popup. Destroy is deferred
	/// to the end of the frame, so childCount stays stable while the loop runs.
	/// </summary>
	void CloseGearPopup(Transform trnf)
	{
		Transform trnfL = trnf.Find("ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionChange");
		for (int i = 0; i < trnfL.childCount; i++)
		{
			GameObject.Destroy(trnfL.GetChild(i).gameObject);
		}
		trnfL = trnf.Find("ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionRare");
		for (int i = 0; i < trnfL.childCount; i++)
		{
			if (trnfL.GetChild(i).name == "Button" || trnfL.GetChild(i).name == "TextNo")
			{
				continue;
			}
			GameObject.Destroy(trnfL.GetChild(i).gameObject);
		}
		trnf.Find("ImageEquipmentOptions/Scroll View").GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;

		trnf.gameObject.SetActive(false);
		trnf.Find("ImageEquipmentOptions").gameObject.SetActive(false);
		trnf.Find("ImageEquipmentInfo").gameObject.SetActive(false);
	}

	/// <summary>
	/// Writes an attribute name and its absolute value into an existing row.
	/// </summary>
	private void AssembleInfoOpt(Transform trnfOpt, int nAttributeId, float nOptValue)
	{
		trnfOpt.GetComponent<Text>().text = Config.instance.GetAttrName(nAttributeId);

		trnfOpt.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
	}

	/// <summary>
	/// Coloured variant: the value template is chosen by sign, and a zero value leaves the value
	/// text unchanged.
	/// </summary>
	private void AssembleInfoOpt(Transform trnfOpt, int nAttributeId, float nOptValue, int nColor)
	{
		trnfOpt.GetComponent<Text>().text = CoverColorToString(nColor, Config.instance.GetAttrName(nAttributeId));
		if (nOptValue > 0)
		{
			trnfOpt.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_209"], GetHaxColor(nColor), Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
		}
		else if (nOptValue < 0)
		{
			trnfOpt.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_210"], GetHaxColor(nColor), Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
		}
	}

	/// <summary>
	/// Clones the option prefab under the parent, names it "TextOpt" plus the attribute id, and
	/// resets offsets, scale and rotation so the layout places it.
	/// </summary>
	private void CreateInfoOpt(Transform trnfParent, int nAttributeId, float nOptValue)
	{
		Transform trnfOpt = GameObject.Instantiate(m_trnfTextOpt, trnfParent.position, Quaternion.identity);
		RectTransform rectTrnfOpt = trnfOpt.GetComponent<RectTransform>();
		rectTrnfOpt.SetParent(trnfParent);
		rectTrnfOpt.name = "TextOpt" + nAttributeId;
		rectTrnfOpt.anchoredPosition3D = new Vector3(0, 0, 0);
		rectTrnfOpt.offsetMax = new Vector2(0, 1);
		rectTrnfOpt.offsetMin = new Vector2(0, 1);
		rectTrnfOpt.localScale = new Vector3(1, 1, 1);
		rectTrnfOpt.localEulerAngles = new Vector3(0, 0, 0);

		trnfOpt.GetComponent<Text>().text = Config.instance.GetAttrName(nAttributeId);

		trnfOpt.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
	}

	private void CreateInfoOpt(Transform trnfParent, int nAttributeId, float nOptValue, int nColor)
	{
		Transform trnfOpt = GameObject.Instantiate(m_trnfTextOpt, trnfParent.position, Quaternion.identity);
		RectTransform rectTrnfOpt = trnfOpt.GetComponent<RectTransform>();
		rectTrnfOpt.SetParent(trnfParent);
		rectTrnfOpt.name = "TextOpt" + nAttributeId;
		rectTrnfOpt.anchoredPosition3D = new Vector3(0, 0, 0);
		rectTrnfOpt.offsetMax = new Vector2(0, 1);
		rectTrnfOpt.offsetMin = new Vector2(0, 1);
		rectTrnfOpt.localScale = new Vector3(1, 1, 1);
		rectTrnfOpt.localEulerAngles = new Vector3(0, 0, 0);

		trnfOpt.GetComponent<Text>().text = CoverColorToString(nColor, Config.instance.GetAttrName(nAttributeId));
		if (nOptValue > 0)
		{
			trnfOpt.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_209"], GetHaxColor(nColor), Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
		}
		else if (nOptValue < 0)
		{
			trnfOpt.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_210"], GetHaxColor(nColor), Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
		}
	}

	/// <summary>
	/// Fills and shows the item info popup. The level text is red when the item's required level
	/// exceeds the character's total level, and the close button hides the popup root.
	/// </summary>
	void OpenItemPopup(Item item)
	{
		CreateInfoPopupEvent();

		Transform trnfItemInfo = m_trnfRefinery.Find("PopupInfo/ImageItemInfo");

		trnfItemInfo.Find("ItemName").GetComponent<Text>().text = item.Name;

		trnfItemInfo.Find("Item/ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + item.ItemId);
		Debug.Log(item.Grade);
		trnfItemInfo.Find("Item/ImageItem").gameObject.SetActive(true);
		trnfItemInfo.Find("Item/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + item.Grade.ToString("D2"));
		trnfItemInfo.Find("Item/ImageBelong").gameObject.SetActive(false);

		trnfItemInfo.Find("Item/TextType").GetComponent<Text>().text = item.ItemTypeName;
		if (item.CsRequiredHeroLevel > Config.instance.SelectedPlayCharacter.TotalLevel)
		{
			trnfItemInfo.Find("Item/TextLvl").GetComponent<Text>().color = GetColor32(8);
			trnfItemInfo.Find("Item/TextLvl/Text").GetComponent<Text>().color = GetColor32(8);
		}
		else
		{
			trnfItemInfo.Find("Item/TextLvl").GetComponent<Text>().color = GetColor32(1);
			trnfItemInfo.Find("Item/TextLvl/Text").GetComponent<Text>().color = GetColor32(1);
		}
		trnfItemInfo.Find("Item/TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_187"], item.CsRequiredHeroLevel.ToString());

		trnfItemInfo.Find("TextDescription").GetComponent<Text>().text = item.Description;

		trnfItemInfo.Find("SellDiv/TextSellPrice/Text").GetComponent<Text>().text = item.SellingPrice.ToString("#,###,##0");

		m_trnfRefinery.Find("PopupInfo").gameObject.SetActive(true);
		trnfItemInfo.gameObject.SetActive(true);

		trnfItemInfo.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
		trnfItemInfo.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() =>
		{
			CloseItemPopup(trnfItemInfo.parent);
		});
		InsertSoundEvent(trnfItemInfo.Find("ButtonClose"), 1);
	}

	void CloseItemPopup(Transform trnfItem)
	{
		trnfItem.gameObject.SetActive(false);
		trnfItem.Find("ImageItemInfo").gameObject.SetActive(false);
	}

	/// <summary>
	/// Maps an id to a shortage kind for the get-way flow. Ids 0 and 1 are the gold cases
	/// ManageEventSending uses; any id not listed does nothing.
	/// </summary>
	void CallGetWay(int nItemId)
	{
		switch (nItemId)
		{
			case 0:
				OpenGetWayEvent(ShortageItem.TotalGold, m_trnfRefinery);
				break;

			case 1:
				OpenGetWayEvent(ShortageItem.Dia, m_trnfRefinery);
				break;

			case 4001:
			case 4002:
			case 4003:
			case 4004:
			case 4005:
				OpenGetWayEvent(ShortageItem.MagicPowder, m_trnfRefinery);
				break;

			case 5001:
			case 5002:
			case 5003:
			case 5004:
			case 5005:
				OpenGetWayEvent(ShortageItem.MagicPowder, m_trnfRefinery);
				break;

			//jewel pieces
			case 8051:
			case 8052:
			case 8053:
			case 8054:
			case 8055:
				OpenGetWayEvent(ShortageItem.GemPeice, m_trnfRefinery);
				break;

			//jewels
			case 8071:
			case 8072:
			case 8073:
			case 8074:
			case 8075:
				OpenGetWayEvent(ShortageItem.Gem, m_trnfRefinery);
				break;

			case 10001:
				OpenGetWayEvent(ShortageItem.Orichalcum, m_trnfRefinery);
				break;

			//moonstone
			case 11001:
				OpenGetWayEvent(ShortageItem.MoonStone, m_trnfRefinery);
				break;

			case 17001:
				OpenGetWayEvent(ShortageItem.MarblePiece, m_trnfRefinery);
				break;

			case 17002:
				OpenGetWayEvent(ShortageItem.DoubtPiece, m_trnfRefinery);
				break;
		}
	}

	void SelectRemovingRune(int nSocketNo)
	{
		m_nSelectedSocketNo = nSocketNo;
	}

	/// <summary>
	/// Returns 0 when the gear is equipped and 1 when it is inventory gear, which matches the
	/// right-panel tab indices; an unknown id also returns 0. With bSelection set, the found gear
	/// becomes the selection.
	/// </summary>
	int CheckContain(string sAccountHeroGearId, bool bSelection)
	{
		for (int i = 0; i < Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Count; i++)
		{
			HeroGear heroGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList[i].HeroGear;
			if (heroGear.AccountHeroGearId == sAccountHeroGearId)
			{
				if (bSelection)
				{
					m_selectedGear = heroGear;
				}
				return 0;
			}
		}

		for (int i = 0; i < Config.instance.SelectedPlayCharacter.InventoryList.Count; i++)
		{
			if (Config.instance.SelectedPlayCharacter.InventoryList[i].SlotItemType == 1)
			{
				HeroGear heroGear = Config.instance.SelectedPlayCharacter.InventoryList[i].SlotItem as HeroGear;
				if (heroGear.AccountHeroGearId == sAccountHeroGearId)
				{
					if (bSelection)
					{
						m_selectedGear = heroGear;
					}
					return 1;
				}
			}
		}

		return 0;
	}

	/// <summary>
	/// Sums the counts of item slots (type 2) with this id whose owned flag is set. For example,
	/// stacks of 99 and 12 give 111. CatchUnownedResourceCount is the same with the flag clear.
	/// </summary>
	int CatchOwnedResourceCount(int nItemID)
	{
		List<InventorySlot> invenItemList = Config.instance.SelectedPlayCharacter.InventoryList;
		int nCount = 0;

		for (int i = 0; i < invenItemList.Count; i++)
		{
			if (invenItemList[i].SlotItemType == 2)
			{
				HeroItem invenItem = (HeroItem)invenItemList[i].SlotItem;
				if (invenItem.Item.ItemId == nItemID && invenItem.Owned)
				{
					nCount += invenItemList[i].Count;
				}
			}
		}
		return nCount;
	}

	int CatchUnownedResourceCount(int nItemID)
	{
		List<InventorySlot> invenItemList = Config.instance.SelectedPlayCharacter.InventoryList;
		int nCount = 0;

		for (int i = 0; i < invenItemList.Count; i++)
		{
			if (invenItemList[i].SlotItemType == 2)
			{
				HeroItem invenItem = (HeroItem)invenItemList[i].SlotItem;
				if (invenItem.Item.ItemId == nItemID && !invenItem.Owned)
				{
					nCount += invenItemList[i].Count;
				}
			}
		}
		return nCount;
	}

	/// <summary>
	/// Returns true whenever the inventory has a free slot. With no free slot, it picks the pool
	/// creation would draw from and returns true only if the selected product's stock in that pool
	/// is not a multiple of 99: 40 gives true, while 0 or 99 gives false.
	/// </summary>
	private bool CheckSurplusSlot(int nResourceType)
	{
		int nCnt = Config.instance.SelectedPlayCharacter.InventorySlotCount - Config.instance.SelectedPlayCharacter.InventoryList.Count;

		int nResourceId = 0;
		int nResourceReq = 0;
		int nResourceOwn = 0;
		bool bUseOwn = m_bUseOwned;
		switch (nResourceType)
		{
			case 1:
				nResourceId = m_nResourceId1;
				nResourceOwn = CatchOwnedResourceCount(m_nResourceId1) + CatchUnownedResourceCount(m_nResourceId1);
				nResourceReq = m_nRequireResourceCount1;
				break;

			case 2:
				nResourceId = m_nResourceId2;
				nResourceOwn = CatchOwnedResourceCount(m_nResourceId2) + CatchUnownedResourceCount(m_nResourceId2);
				nResourceReq = m_nRequireResourceCount2;
				break;

			default:
				nResourceId = m_nResourceId1;
				nResourceOwn = CatchOwnedResourceCount(m_nResourceId1) + CatchUnownedResourceCount(m_nResourceId1);
				nResourceReq = m_nRequireResourceCount1;
				break;
		}

		if (nCnt <= 0)
		{
			// Use-owned on: the owned pool is chosen when owned pieces or owned gold exist.
			if (m_bUseOwned)
			{
				if (CatchOwnedResourceCount(nResourceId) > 0 ||
					Config.instance.SelectedPlayCharacter.OwnGold > 0)
				{
					bUseOwn = true;
				}
				else
				{
					bUseOwn = false;
				}
			}
			else
			{
				// Use-owned off: the non-owned pool is chosen when non-owned pieces and gold cover
				// the costs; otherwise the owned pool is chosen.
				if (CatchUnownedResourceCount(nResourceId) >= nResourceReq &&
					Config.instance.SelectedPlayCharacter.Gold >= m_nRequireWealth)
				{
					bUseOwn = false;
				}
				else
				{
					bUseOwn = true;
				}
			}

			if (bUseOwn)
			{
				if (CatchOwnedResourceCount(m_selectedItem.ItemId) % 99 != 0)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			else
			{
				if (CatchUnownedResourceCount(m_selectedItem.ItemId) % 99 != 0)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}
		else
		{
			return true;
		}
	}

	private bool GetIsBlessed(HeroGear heroGear)
	{
		// True when the five bless stats sum to more than zero.
		if (heroGear.BlessAgility + heroGear.BlessIntelligence + heroGear.BlessStrength + heroGear.BlessStamina + heroGear.BlessCritical > 0)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Red (colour 8) when origin is below target; white when origin is equal or above.
	/// </summary>
	private void ChangeTextColorTroughCompare(long origin, long target, Text text)
	{
		if (origin < target)
		{
			text.color = GetColor32(8);
		}
		else
		{
			text.color = GetColor32(1);
		}
	}

	/// <summary>
	/// Fills a gear icon slot. Awakening text shows only above level 0, the bless overlay only for
	/// blessed gear, and the lock only for owned gear.
	/// </summary>
	void AssembleGearSlot(Transform trnf, HeroGear gear)
	{
		trnf.Find("ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + gear.GearId.ToString());
		trnf.Find("ImageItem").gameObject.SetActive(true);
		trnf.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + gear.Grade.ToString("D2"));
		trnf.Find("TextValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A02_TXT_131"], gear.EnchantAwakeningLevel);
		if (gear.EnchantAwakeningLevel > 0)
		{
			trnf.Find("TextValue").gameObject.SetActive(true);
		}
		else
		{
			trnf.Find("TextValue").gameObject.SetActive(false);
		}
		if (GetIsBlessed(gear))
		{
			trnf.Find("ImageEffect").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "opt_" + gear.Grade.ToString("D2"));
			trnf.Find("ImageEffect").gameObject.SetActive(true);
		}
		else
		{
			trnf.Find("ImageEffect").gameObject.SetActive(false);
		}
		if (gear.Owned)
		{
			trnf.Find("ImageLock").gameObject.SetActive(true);
		}
		else
		{
			trnf.Find("ImageLock").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Element variant: the element level and icon show only when ElementalId is non-zero.
	/// </summary>
	void AssembleElementGearSlot(Transform trnf, HeroGear gear)
	{
		trnf.Find("ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + gear.GearId.ToString());
		trnf.Find("ImageItem").gameObject.SetActive(true);
		trnf.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + gear.Grade.ToString("D2"));
		trnf.Find("TextValue").GetComponent<Text>().text = gear.ElementalLevel.ToString();
		if (gear.ElementalId != 0)
		{
			trnf.Find("TextValue/ImageElement").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "elem_" + gear.ElementalId);
			trnf.Find("TextValue").gameObject.SetActive(true);
		}
		else
		{
			trnf.Find("TextValue").gameObject.SetActive(false);
		}
		if (GetIsBlessed(gear))
		{
			trnf.Find("ImageEffect").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "opt_" + gear.Grade.ToString("D2"));
			trnf.Find("ImageEffect").gameObject.SetActive(true);
		}
		if (gear.Owned)
		{
			trnf.Find("ImageLock").gameObject.SetActive(true);
		}
		else
		{
			trnf.Find("ImageLock").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Only gear types in the 100s with an elemental level above 0 show the element icon and text;
	/// all other gear shows the no-element label.
	/// </summary>
	void AssembleGearTab(Transform trnf, HeroGear gear)
	{
		trnf.Find("TextName").GetComponent<Text>().text = gear.ItemName;
		if (gear.GearType / 100 == 1)
		{
			if (gear.ElementalLevel > 0)
			{
				trnf.Find("TextNoElement").gameObject.SetActive(false);
				trnf.Find("ImageElement").gameObject.SetActive(true);
				trnf.Find("TextElement").gameObject.SetActive(true);
				trnf.Find("ImageElement").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "elem_" + gear.ElementalId);
				trnf.Find("TextElement").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_041"], gear.ElementalName, gear.ElementalLevel);
			}
			else
			{
				trnf.Find("TextNoElement").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_177"];
				trnf.Find("TextNoElement").gameObject.SetActive(true);
				trnf.Find("ImageElement").gameObject.SetActive(false);
				trnf.Find("TextElement").gameObject.SetActive(false);
			}
		}
		else
		{
			trnf.Find("TextNoElement").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_177"];
			trnf.Find("TextNoElement").gameObject.SetActive(true);
			trnf.Find("ImageElement").gameObject.SetActive(false);
			trnf.Find("TextElement").gameObject.SetActive(false);
		}
	}

	void AssembleItemSlot(Transform trnf, HeroItem item)
	{
		trnf.Find("ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + item.ItemId.ToString());
		trnf.Find("ImageItem").gameObject.SetActive(true);
		if (item.Owned)
		{
			trnf.Find("ImageLock").gameObject.SetActive(true);
		}
		else
		{
			trnf.Find("ImageLock").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Fills a resource slot with its count coloured red when short. Clearing listeners before
	/// adding the popup handler keeps repeated fills from stacking handlers.
	/// </summary>
	void AssembleResourceSlot(Transform trnf, int nResourceCount, int nRequireCount, string sName, int nItemId)
	{
		trnf.Find("ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + nItemId);
		trnf.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + Config.instance.ItemList.Find(a => a.ItemId == nItemId).Grade.ToString("D2"));
		trnf.Find("TextName").GetComponent<Text>().text = sName;
		if (nResourceCount < nRequireCount)
		{
			trnf.Find("TextCount").GetComponent<Text>().color = GetColor32(8);
		}
		else
		{
			trnf.Find("TextCount").GetComponent<Text>().color = GetColor32(1);
		}
		trnf.Find("TextCount").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_101"], nResourceCount, nRequireCount);
		trnf.GetComponent<Button>().onClick.RemoveAllListeners();
		trnf.GetComponent<Button>().onClick.AddListener(() =>
		{
				OpenItemPopup(Config.instance.ItemList.Find(item =>
				{
					return item.ItemId == nItemId;
				}));
		});

		trnf.gameObject.SetActive(true);
	}

	/// <summary>
	/// Returns an item slot to its empty look.
	/// </summary>
	private void DisassembleItemSlot(Transform trnf)
	{
		trnf.Find("ImageItem").gameObject.SetActive(false);
		trnf.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
		trnf.Find("TextValue").gameObject.SetActive(false);
		trnf.Find("ImageEffect").gameObject.SetActive(false);
		trnf.Find("ImageLock").gameObject.SetActive(false);
	}

	/// <summary>
	/// Wraps text in a rich-text colour tag for types 1, 4, 6 and 8. Any other type returns an
	/// empty string, which drops the text.
	/// </summary>
	private string CoverColorToString(int nColorType, string sContents)
	{
		string sOut = string.Empty;
		switch (nColorType)
		{
			case 1:
				sOut = "<color=#FFFFFFFF>" + sContents + "</color>";
				break;
			case 4:
				sOut = "<color=#DBA771FF>" + sContents + "</color>";
				break;
			case 6:
				sOut = "<color=#74E521FF>" + sContents + "</color>";
				break;
			case 8:
				sOut = "<color=#FF0000FF>" + sContents + "</color>";
				break;
		}
		return sOut;
	}

	/// <summary>
	/// Bare RRGGBBAA hex for types 4, 6 and 8, for the templates that embed a colour; any other
	/// type gives an empty string.
	/// </summary>
	private string GetHaxColor(int nColorType)
	{
		string sOut = string.Empty;
		switch (nColorType)
		{
			case 4:
				sOut = "DBA771FF";
				break;
			case 6:
				sOut = "74E521FF";
				break;
			case 8:
				sOut = "FF0000FF";
				break;
		}
		return sOut;
	}

	/// <summary>
	/// Unmapped types fall back to white.
	/// </summary>
	private Color32 GetColor32(int nColorType)
	{
		Color32 color = new Color32(255, 255, 255, 255);
		switch (nColorType)
		{
			case 1:
				color = new Color32(255, 255, 255, 255); //흰
				break;
			case 4:
				color = new Color32(219, 167, 113, 255); //주
				break;
			case 5:
				color = new Color32(255, 213, 44, 255);
				break;
			case 6:
				color = new Color32(116, 229, 33, 255); //녹
				break;
			case 7:
				color = new Color32(252, 41, 255, 255);
				break;
			case 8:
				color = new Color32(255, 0, 0, 255); //적
				break;
			case 9:
				color = new Color32(16, 213, 255, 255);
				break;
			case 10:
				color = new Color32(255, 114, 0, 255);
				break;
			case 17:
				color = new Color32(255, 100, 184, 255);
				break;
		}
		return color;
	}

	/// <summary>
	/// Replaces every trigger on the object's EventTrigger with a single PointerClick entry, so
	/// repeated setup never stacks sounds. Type 1 plays "BTN", type 2 plays "CHK", and any other
	/// type registers a click with no sound. The object must carry an EventTrigger.
	/// </summary>
	private void InsertSoundEvent(Transform trnf, int nType)
	{
		EventTrigger.Entry entry = new EventTrigger.Entry();
		entry.callback.RemoveAllListeners();
		entry.eventID = EventTriggerType.PointerClick;
		switch (nType)
		{
			case 1:
				entry.callback.AddListener(PlayButtonSound);
				break;
			case 2:
				entry.callback.AddListener(PlayToggleSound);
				break;
		}
		trnf.GetComponent<EventTrigger>().triggers.Clear();
		trnf.GetComponent<EventTrigger>().triggers.Add(entry);
	}

	private void PlayButtonSound(BaseEventData data)
	{
		PlaySound("BTN");
	}

	private void PlayToggleSound(BaseEventData data)
	{
		PlaySound("CHK");
	}

	/// <summary>
	/// Preselects gear by account id and brings up display 1 on the matching tab. If display 1 is
	/// already on that tab, the handler is called directly, because setting isOn on a toggle that
	/// is already on fires nothing. Otherwise flipping a toggle runs the handlers.
	/// </summary>
	public void ShortCutMountRune(string sAccountHeroGearId)
	{
		int num = CheckContain(sAccountHeroGearId, true);

		m_bIsDirect = true;

		if (m_nDisplayIndex == 1)
		{
			if (m_nInventoryIndex == num)
			{
				OnChangeInventoryToggleValue(m_nInventoryIndex);
			}
			else
			{
				m_nInventoryIndex = num;

				m_trnfRightDisplay.Find("Toggles1/Toggle" + num).GetComponent<Toggle>().isOn = true;
			}
		}
		else
		{
			m_nInventoryIndex = num;
			transform.Find("Toggles/Toggle1").GetComponent<Toggle>().isOn = true;
		}
	}

	/// <summary>
	/// Sets the shortcut flag and turns left Toggle1 on.
	/// </summary>
	public void ShortCutMountRune(bool isDirect)
	{
		m_bIsDirect = isDirect;
		transform.Find("Toggles/Toggle1").GetComponent<Toggle>().isOn = true;
	}

	public void ShortCutMarble()
	{
		transform.Find("Toggles/Toggle3").GetComponent<Toggle>().isOn = true;
	}

	/// <summary>
	/// Decides the outcome of an apply press in priority order: a piece or gold shortage opens the
	/// get-way flow, a pending alert opens the alert popup, and otherwise display 1 sends the
	/// create request.
	/// </summary>
	private void ManageEventSending()
	{
		if (m_bShortageResource1 || m_bShortageResource2 || m_bShortageWealth)
		{
			if (m_bShortageResource1)
			{
				CallGetWay(m_nResourceId1);
				return;
			}
			else if (m_bShortageResource2)
			{
				CallGetWay(m_nResourceId2);
				return;
			}
			else if (m_bShortageWealth)
			{
				// A gold shortage uses get-way id 1 when m_nDisplayIndex is 2, and id 0 otherwise.
				if (m_nDisplayIndex == 2)
				{
					CallGetWay(1);
				}
				else
				{
					CallGetWay(0);
				}
				return;
			}
		}

		// Only the head code is shown; a head code outside 1 to 3 falls through to sending.
		if (m_nAlertCodeList.Count > 0)
		{
			if(m_nAlertCodeList[0] == 1)
			{
				OpenAlert(1);
				return;
			}
			else if(m_nAlertCodeList[0] == 2)
			{
				OpenAlert(2);
				return;
			}
			else if (m_nAlertCodeList[0] == 3)
			{
				OpenAlert(3);
				return;
			}
		}
		else
		{
			// The send methods send only while m_nAlertCode is 0, and it is reset here once the
			// queue is empty.
			m_nAlertCode = 0;
		}

		switch (m_nDisplayIndex)
		{
			case 1:
				//보석 생성
				SendCreateGem();
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Sends when no alert is pending and CheckSurplusSlot(1) allows it; otherwise it shows a
	/// toast.
	/// </summary>
	void SendCreateGem()
	{
		if (m_nAlertCode == 0)
		{
			if (CheckSurplusSlot(1))
			{
				SendCreateGemEvent(m_selectedItem.ItemId, m_bUseOwned);
			}
			else
			{
				ToastingEvent(Config.instance.Dic["A05_TXT_193"], 0, ToastPosition.Center);
			}
		}
		else
		{
			Debug.Log("Create Jewel Error");
		}
	}

	void SendCreateShiningOrichalcum()
	{
		if (m_nAlertCode == 0)
		{
			// Either resource's slot check is enough to send.
			if (CheckSurplusSlot(1) || CheckSurplusSlot(2))
			{
				SendCreateShiningOrichalcumEvent(m_bUseOwned);
			}
			else
			{
				ToastingEvent(Config.instance.Dic["A05_TXT_193"], 0, ToastPosition.Center);
			}
		}
		else
		{
			Debug.Log("Create Shining Orichalcum Error");
		}
	}

	void SendMountRune()
	{

	}

	void SendRemoveRune()
	{

	}

	void SendCreateMarble()
	{
		if (m_nAlertCode == 0)
		{
			if (CheckSurplusSlot(1))
			{
				SendCreateMarbleEvent(m_bUseOwned);
			}
			else
			{
				ToastingEvent(Config.instance.Dic["A05_TXT_193"], 0, ToastPosition.Center);
			}
		}
		else
		{
			Debug.Log("Create Marble Error");
		}
	}

	/// <summary>
	/// These recompute the selection's cost state from current character data through
	/// ActivateTabEvent.
	/// </summary>
	public void UpdateCreateJewel()
	{
		ActivateTabEvent();
	}

	public void UpdateCreateShiningOrichalcum()
	{
		ActivateTabEvent();
	}

	public void UpdateCreateMarble()
	{
		ActivateTabEvent();
	}

	/// <summary>
	/// On a new page, syncs the page indicator and builds ahead. From page 2, pages 3 and 4 are
	/// built; from pages 3 and 4 nothing is built. Pages already flagged are skipped.
	/// </summary>
	private void OnInventoryPageChange(int nPage)
	{
		if (m_nInvntoryPage != nPage)
		{
			transform.Find("Display0/Pages/Toggle" + nPage).GetComponent<Toggle>().isOn = true;
			m_nInvntoryPage = nPage;

			if (nPage < 3)
			{
				SetInventoryPage(nPage + 1);
				SetInventoryPage(nPage + 2);
			}
		}
	}

	/// <summary>
	/// Builds a page's 20 slots in one frame. Slot numbers are page×20+i: page 2, i 5 gives 45,
	/// named InvenItem045. Slots at or above InventorySlotCount show a lock icon. Gear and items
	/// are drawn, and empty unlocked slots keep the cloned look.
	/// </summary>
	private void SetInventoryPage(int nPage)
	{
		if (!m_arrInventoryPage[nPage])
		{
			m_arrInventoryPage[nPage] = true;

			Transform trnfList = transform.Find("Display0/ImageInventory/List");
			Transform trnfGrid = trnfList.Find("Grid" + nPage);

			for (int i = 0; i < 20; i++)
			{
				int nSlotNo = nPage * 20 + i;
				Transform trnfSlot = GameObject.Instantiate(m_trInvenPref, trnfGrid.position, Quaternion.identity);
				RectTransform rectTrnfSlot = trnfSlot.GetComponent<RectTransform>();
				rectTrnfSlot.name = "InvenItem" + nSlotNo.ToString("000");
				rectTrnfSlot.SetParent(trnfGrid);
				rectTrnfSlot.anchoredPosition3D = new Vector3(0, 0, 0);
				rectTrnfSlot.offsetMax = new Vector2(0, 1);
				rectTrnfSlot.offsetMin = new Vector2(0, 1);
				rectTrnfSlot.localScale = new Vector3(1, 1, 1);
				rectTrnfSlot.localEulerAngles = new Vector3(0, 0, 0);

				Button button = trnfSlot.GetComponent<Button>();
				button.onClick.RemoveAllListeners();
				button.onClick.AddListener(() => ChangeSlot(true, nSlotNo));
				button.onClick.AddListener(() => { OnPlaySound("BTN"); });

				if (nSlotNo >= m_character.InventorySlotCount)
				{
					trnfSlot.Find("ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "ico_lock");
					trnfSlot.Find("ImageEquipment").GetComponent<Image>().SetNativeSize();
					trnfSlot.Find("ImageEquipment").gameObject.SetActive(true);
				}
				else
				{
					InventorySlot item = m_character.InventoryList.Find(a => a.SlotNo == nSlotNo);
					if (item != null)
					{
						if(item.SlotItemType == 1)
						{
							DisplayInventoryHeroGear(trnfSlot, item);
						}
						else if(item.SlotItemType == 2)
						{
							DisplayInventoryItem(trnfSlot, item);
						}
						
					}
				}
			}
		}
	}

	/// <summary>
	/// Coroutine version of the page builder. It reuses slots found by name, creates missing ones,
	/// refreshes every slot's content including blanking empty ones, then chains to the next page
	/// up to page 4. The page is flagged before work starts, so the page-change builder skips it.
	/// </summary>
	private IEnumerator StartSetInventoryPage(int nPage)
	{
		if (!m_arrInventoryPage[nPage])
		{
			m_arrInventoryPage[nPage] = true;

			Transform trnfList = transform.Find("Display0/ImageInventory/List");
			Transform trnfGrid = trnfList.Find("Grid" + nPage);

			for (int i = 0; i < 20; i++)
			{
				int nSlotNo = nPage * 20 + i;
				Transform trnfSlot = trnfGrid.Find("InvenItem" + nSlotNo.ToString("000"));
				if (trnfSlot == null)
				{
					trnfSlot = GameObject.Instantiate(m_trInvenPref, trnfGrid.position, Quaternion.identity);
					RectTransform rectTrnfSlot = trnfSlot.GetComponent<RectTransform>();
					rectTrnfSlot.name = "InvenItem" + nSlotNo.ToString("000");
					rectTrnfSlot.SetParent(trnfGrid);
					rectTrnfSlot.anchoredPosition3D = new Vector3(0, 0, 0);
					rectTrnfSlot.offsetMax = new Vector2(0, 1);
					rectTrnfSlot.offsetMin = new Vector2(0, 1);
					rectTrnfSlot.localScale = new Vector3(1, 1, 1);
					rectTrnfSlot.localEulerAngles = new Vector3(0, 0, 0);

					// The yield comes after the 5th, 10th, 15th and 20th new slots, and only when
					// slots are being created, so a refresh of existing slots runs within a single
					// frame.
					if ((i + 1) % 5 == 0)
						yield return null;

					Button button = trnfSlot.GetComponent<Button>();
					button.onClick.RemoveAllListeners();
					button.onClick.AddListener(() => ChangeSlot(true, nSlotNo));
					button.onClick.AddListener(() => OnPlaySound("BTN"));
				}
				
				if (nSlotNo >= m_character.InventorySlotCount)
				{
					trnfSlot.Find("ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "ico_lock");
					trnfSlot.Find("ImageEquipment").GetComponent<Image>().SetNativeSize();
					trnfSlot.Find("ImageEquipment").gameObject.SetActive(true);
				}
				else
				{
					InventorySlot item = m_character.InventoryList.Find(a => a.SlotNo == nSlotNo);
					if (item != null)
					{
						if (item.SlotItemType == 1)
						{
							DisplayInventoryHeroGear(trnfSlot, item);
						}
						else if (item.SlotItemType == 2)
						{
							DisplayInventoryItem(trnfSlot, item);
						}

					}
					else
					{
						DisplayHeroItemImage(trnfSlot, null, 0);
					}
				}
			}

			if (nPage == 0)
			{
				StartCoroutine(StartSetInventoryPage(1));
			}
			else if (nPage == 1)
			{
				StartCoroutine(StartSetInventoryPage(2));
			}
			else if (nPage == 2)
			{
				StartCoroutine(StartSetInventoryPage(3));
			}
			else if (nPage == 3)
			{
				StartCoroutine(StartSetInventoryPage(4));
			}
		}
	}

	private void DisplayInventoryHeroGear(Transform trnfSlot, InventorySlot inventorySlot)
	{
		HeroGear heroGear = inventorySlot.SlotItem as HeroGear;
		DisplayHeroGearImage(trnfSlot, heroGear);
	}
	
	private void DisplayInventoryItem(Transform trnfSlot, InventorySlot inventorySlot)
	{
		HeroItem heroItem = inventorySlot.SlotItem as HeroItem;
		DisplayHeroItemImage(trnfSlot, heroItem, inventorySlot.Count);
	}

	/// <summary>
	/// A null item blanks the slot. The lock overlay marks items without an extraction recipe, the
	/// same items ChangeSlot rejects. Item type 22 takes its icon from the id rounded down to tens
	/// and its frame from the last digit: 1234 gives item_1230 and grd_04.
	/// </summary>
	private void DisplayHeroItemImage(Transform trnfSlot, HeroItem heroItem, int nCnt)
	{
		if (heroItem == null)
		{
			trnfSlot.Find("ImageItemDis").gameObject.SetActive(false);
			trnfSlot.Find("ImageItemLock").gameObject.SetActive(false);
			trnfSlot.Find("ImageBelong").gameObject.SetActive(false);
			trnfSlot.Find("TextCount").gameObject.SetActive(false);
			trnfSlot.Find("ImageEquipment").gameObject.SetActive(false);
			trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
		}
		else
		{
			trnfSlot.Find("ImageItemDis").gameObject.SetActive(false);
			trnfSlot.Find("ImageItemLock").gameObject.SetActive(Config.instance.UltimateGemExtractRecipeList.Find(recipe => recipe.ItemId == heroItem.ItemId) == null);
			if (heroItem.Owned)
			{
				trnfSlot.Find("ImageBelong").gameObject.SetActive(true);
			}
			else
			{
				trnfSlot.Find("ImageBelong").gameObject.SetActive(false);
			}
			trnfSlot.Find("TextCount").gameObject.SetActive(true);
			trnfSlot.Find("TextCount").GetComponent<Text>().text = nCnt.ToString();
			trnfSlot.Find("ImageEquipment").gameObject.SetActive(true);
			if (heroItem.Item.ItemType == 22)
			{
				trnfSlot.Find("ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + ((heroItem.ItemId / 10) * 10));
				trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + ((heroItem.ItemId % 10).ToString("00")));
			}
			else
			{
				trnfSlot.Find("ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + heroItem.ItemId);
				trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + heroItem.Item.Grade.ToString("00"));
			}
		}
	}

	/// <summary>
	/// Gear always shows the lock overlay, matching ChangeSlot's refusal of gear slots. Identified
	/// gear gets the bless, awakening, owned, battle-power arrow and tier marks. Unidentified gear
	/// shows its icon with a grade-01 frame and no arrow.
	/// </summary>
	private void DisplayHeroGearImage(Transform trnfSlot, HeroGear heroGear, bool bBattlePoint = true)
	{
		trnfSlot.Find("ImageItemDis").gameObject.SetActive(false);
		trnfSlot.Find("ImageItemLock").gameObject.SetActive(true);
		if (heroGear.Identified)
		{
			if (heroGear.BlessAgility + heroGear.BlessIntelligence + heroGear.BlessStamina + heroGear.BlessStrength + heroGear.BlessCritical > 0)
			{
				trnfSlot.Find("ImageOption").gameObject.SetActive(true);
				trnfSlot.Find("ImageOption").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "opt_" + heroGear.Grade.ToString("00"));
			}
			else
			{
				trnfSlot.Find("ImageOption").gameObject.SetActive(false);
			}
			trnfSlot.Find("ImageEquipment").gameObject.SetActive(true);
			trnfSlot.Find("ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + heroGear.GearId);
			if (trnfSlot.Find("Value") != null)
			{
				trnfSlot.Find("Value").gameObject.SetActive(heroGear.EnchantAwakeningLevel == 0 ? false : true);
				trnfSlot.Find("Value").GetComponent<Text>().text = string.Format(Config.instance.Dic["A02_TXT_131"], heroGear.EnchantAwakeningLevel);
			}
			if (heroGear.Owned)
			{
				trnfSlot.Find("ImageBelong").gameObject.SetActive(true);
			}
			else
			{
				trnfSlot.Find("ImageBelong").gameObject.SetActive(false);
			}
			if (bBattlePoint)
			{
				// Gear tied to another character type, meaning a non-zero CharacterId that fails
				// CheckCharacterType, gets no arrow.
				if (heroGear.CharacterId != 0 && !heroGear.CheckCharacterType)
				{
					trnfSlot.Find("UpDown").gameObject.SetActive(false);
				}
				else
				{
					int nId = heroGear.EquippedSlotId;
					HeroGear compareGear = m_character.GetEquippedHeroGear(nId);
					HeroGear compareGear1 = null;
					// Slots 2 and 4 pair with the next slot, and the comparison uses the weaker
					// piece of the pair by battle point. If the partner slot is empty, the
					// comparison gear becomes null.
					if (nId == 2 || nId == 4)
					{
						compareGear1 = m_character.GetEquippedHeroGear(nId + 1);
						if (compareGear != null)
						{
							if (compareGear1 == null || compareGear.BattlePoint > compareGear1.BattlePoint)
							{
								compareGear = compareGear1;
							}
						}
					}
					// With nothing to compare, and outside slot 7, the up arrow shows. Otherwise
					// the expected battle power is compared with the current one: 12000 against
					// 11500 shows up, 11000 shows down, and an equal value hides the arrow.
					if (compareGear == null && heroGear.EquippedSlotId != 7)
					{
						trnfSlot.Find("UpDown").gameObject.SetActive(true);
						trnfSlot.Find("UpDown/ImageUp").gameObject.SetActive(true);
						trnfSlot.Find("UpDown/ImageDown").gameObject.SetActive(false);
					}
					else
					{
						int nExpectBattlePower = Config.instance.SelectedPlayCharacter.GetExpectBattlePower(heroGear);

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

			SetTierTextColor(trnfSlot.Find("TextCount"), heroGear);
			trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + heroGear.Grade.ToString("00"));
		}
		else
		{
			trnfSlot.Find("ImageOption").gameObject.SetActive(false);
			trnfSlot.Find("ImageEquipment").gameObject.SetActive(true);
			trnfSlot.Find("ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + heroGear.GearId);
			if (heroGear.Owned)
			{
				trnfSlot.Find("ImageBelong").gameObject.SetActive(true);
			}
			else
			{
				trnfSlot.Find("ImageBelong").gameObject.SetActive(false);
			}
			trnfSlot.Find("UpDown").gameObject.SetActive(false);
			SetTierTextColor(trnfSlot.Find("TextCount"), heroGear);
			trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
		}
	}

	/// <summary>
	/// Set Text Color by Tier Difference and show Tier Text
	/// </summary>
	private void SetTierTextColor(Transform trText, HeroGear heroGear)
	{
		if (trText == null)
			return;

		Gear gear = Config.instance.GearList.Find(id => id.GearId == heroGear.GearId);

		// Ultimate gear, or gear id not found in GearList, gets empty tier text.
		if (gear == null || gear.IsUltimateGear)
		{
			trText.GetComponent<Text>().text = string.Empty;
			return;
		}

		Text _txt = trText.GetComponent<Text>();
		_txt.text = string.Format(Config.instance.Dic["A03_TXT_437"], heroGear.Tier);
		_txt.color = new Color32(255, 255, 255, 255);

		Outline _outline = trText.GetComponent<Outline>();
		if (_outline == null)
		{
			_outline = trText.gameObject.AddComponent<Outline>();
			_outline.effectColor = new Color32(44, 40, 37, 255);
			_outline.effectDistance = new Vector2(1, -1);
			_outline.useGraphicAlpha = true;
		}

		//텍스트가 바뀌면 그림자처리가 되지 않았기 때문에, 추가로 Active상태를 변경하기전에 그림자효과를 재지정하도록함.
		_outline.effectColor = new Color32(44, 40, 37, 255);
		_outline.effectDistance = new Vector2(1, -1);
		_outline.useGraphicAlpha = true;

		trText.gameObject.SetActive(true);
	}

	public void OnPlaySound(string sSnd)
	{
		PlaySound(sSnd);
	}

	/// <summary>
	/// Registers or unregisters every stack matching the recipes of the piece at m_nToggleIndex.
	/// Registration goes through ChangeSlot, so the slot overlays, the JamList and the totals
	/// update as it runs.
	/// </summary>
	private void OnValueChangeGemToggle(bool isOn)
	{
		int nId = m_listGemPiece[m_nToggleIndex].ItemId;
		List<UltimateGemExtractRecipe> recipeList = Config.instance.UltimateGemExtractRecipeList.FindAll(recipe => recipe.UltimateGemPieceId == nId);

		if (isOn)
		{
			// Walks InventoryList by list position, bounded by the slot count and the list length,
			// and stops at 10 registrations. ChangeSlot receives each stack's SlotNo because it
			// looks slots up by number.
			for(int i = 0; i < Config.instance.SelectedPlayCharacter.InventorySlotCount; i++)
			{
				if(m_listRegistItemList.Count >= 10)
				{
					break;
				}

				if(i >= Config.instance.SelectedPlayCharacter.InventoryList.Count)
				{
					break;
				}

				InventorySlot inven = Config.instance.SelectedPlayCharacter.InventoryList[i];
				if (inven == null)
				{
					continue;
				}
				if (m_listRegistItemList.Find(a => a == inven) != null)
				{
					continue;
				}
				if (inven.SlotItemType == 1)
				{
					continue;
				}
				UltimateGemExtractRecipe item = recipeList.Find(a => a.ItemId == inven.SlotItemId);
				if (item == null)
				{
					continue;
				}

				ChangeSlot(true, inven.SlotNo);
			}
		}
		else
		{
			// Removing shifts later entries down, so i advances only on a skip. For example, [A
			// match, B skip, C match]: remove A gives [B, C]; B is skipped and i becomes 1; remove
			// C gives [B]; the loop ends.
			for (int i = 0; i < m_listRegistItemList.Count; )
			{
				if(m_listRegistItemList.Count <= 0)
				{
					break;
				}
				InventorySlot inven = m_listRegistItemList[i];
				UltimateGemExtractRecipe item = recipeList.Find(a => a.ItemId == inven.SlotItemId);
				if (item == null)
				{
					i++;
					continue;
				}

				ChangeSlot(false, i);
			}
		}
	}

	/// <summary>
	/// Toggles a stack's registration. isInventory means nIndex is an inventory slot number that
	/// must hold a non-gear stack with an extraction recipe; otherwise nIndex is a position in the
	/// registration list. Membership is checked by reference, then the slot overlay, JamList and
	/// totals are refreshed.
	/// </summary>
	private void ChangeSlot(bool isInventory, int nIndex)
	{
		InventorySlot inventorySlot = null;
		if (isInventory)
		{
			inventorySlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(slot => slot.SlotNo == nIndex);
			if (inventorySlot == null)
			{
				return;
			}
			if (inventorySlot.SlotItemType == 1)
			{
				return;
			}
			if (Config.instance.UltimateGemExtractRecipeList.Find(recipe => recipe.ItemId == inventorySlot.SlotItemId) == null)
			{
				return;
			}
			// At 10 entries, inventory clicks return here, even on an already registered stack;
			// unregistering then goes through the JamList slots.
			if (m_listRegistItemList.Count >= 10)
			{
				return;
			}
		}
		else
		{
			if(m_listRegistItemList.Count <= nIndex)
			{
				return;
			}
			inventorySlot = m_listRegistItemList[nIndex];
		}

		bool isChecked = m_listRegistItemList.Find(item => item == inventorySlot) != null;
		if (isChecked)
		{
			m_listRegistItemList.Remove(inventorySlot);
		}
		else
		{
			m_listRegistItemList.Add(inventorySlot);
		}

		UpdateSlot(!isChecked, inventorySlot);
		UpdateExtractResult();
	}

	/// <summary>
	/// The grid path comes from the slot number: 45 resolves to Grid2/InvenItem045. The dim overlay
	/// shows while the stack is registered.
	/// </summary>
	private void UpdateSlot(bool isChecked, InventorySlot slot)
	{
		Transform trnfSlot = transform.Find("Display0/ImageInventory/List" + "/Grid" + (slot.SlotNo / 20) + "/InvenItem" + slot.SlotNo.ToString("000"));

		trnfSlot.Find("ImageItemDis").gameObject.SetActive(isChecked);
		trnfSlot.Find("ImageItemDis/ImageDis").gameObject.SetActive(isChecked);
		UpdateExtractList();
	}

	/// <summary>
	/// Blanks all JamList slots, then fills Slot0 onward from the registration list in order.
	/// </summary>
	private void UpdateExtractList()
	{
		Transform trnf = transform.Find("Display0/ImageCenterBackground/JamList");
		for (int i = 0; i < trnf.childCount; i++)
		{
			Transform trnfSlot = trnf.GetChild(i);
			trnfSlot.Find("ImageEquipment").gameObject.SetActive(false);
			trnfSlot.Find("TextCount").gameObject.SetActive(false);
			trnfSlot.Find("ImageBelong").gameObject.SetActive(false);
			trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
		}

		for (int i = 0; i < m_listRegistItemList.Count; i++)
		{
			Transform trnfSlot = transform.Find("Display0/ImageCenterBackground/JamList/Slot" + i);
			InventorySlot slot = m_listRegistItemList[i];
			HeroItem heroItem = slot.SlotItem as HeroItem;
			trnfSlot.Find("ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + heroItem.ItemId.ToString("0000"));
			trnfSlot.Find("TextCount").GetComponent<Text>().text = (slot.Count).ToString();
			trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + heroItem.Item.Grade.ToString("D2"));
			trnfSlot.Find("ImageBelong").gameObject.SetActive(heroItem.Owned);
			trnfSlot.Find("ImageEquipment").gameObject.SetActive(true);
			trnfSlot.Find("TextCount").gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// An empty registration shows a toast; otherwise the list is handed to the extraction event.
	/// </summary>
	public void SendGemExtract()
	{
		if (m_listRegistItemList == null || m_listRegistItemList.Count <= 0)
		{
			ToastingEvent(Config.instance.Dic["A05_TXT_187"], 0, ToastPosition.Center);
			return;
		}
		SendGemExtractEvent(m_listRegistItemList);
	}

	/// <summary>
	/// Resets the page after a change. It clears registration, unflags every page, blanks the
	/// JamList, turns the piece toggles off, and zeroes the totals. The coroutine then redraws
	/// every grid slot, which also hides the registered-stack overlays.
	/// </summary>
	public void UpdateGemExtract()
	{
		m_listRegistItemList.Clear();
		for (int i = 0; i < m_arrInventoryPage.Length; i++)
		{
			m_arrInventoryPage[i] = false;
		}
		UpdateExtractList();

		Transform trnf = transform.Find("Display0/ImageCenterBackground/ToggleList");
		for (int i = 0; i < trnf.childCount; i++)
		{
			trnf.GetChild(i).GetComponent<Toggle>().isOn = false;
		}

		UpdateExtractResult();
		StartCoroutine(StartSetInventoryPage(0));
	}

	/// <summary>
	/// Blanks the display at m_nDisplayIndex, which is expected to use the creation layout, and
	/// turns every making-list tab off. A tab that was on fires its off handler and clears the
	/// selection.
	/// </summary>
	public void InitGemDisplay()
	{
		Transform trnf = m_trnfDisplay[m_nDisplayIndex];
		trnf.Find("SlotTopCenter/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
		trnf.Find("SlotTopCenter/ImageItem").gameObject.SetActive(false);
		trnf.Find("SlotTopCenter/ImageArrow").gameObject.SetActive(true);

		trnf.Find("ImageMidBg/Resource").gameObject.SetActive(true);
		trnf.Find("ImageMidBg/Resource/SlotCenter/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
		trnf.Find("ImageMidBg/Resource/SlotCenter/ImageItem").gameObject.SetActive(false);
		trnf.Find("ImageMidBg/Resource/SlotCenter/TextCount").GetComponent<Text>().text = string.Empty;
		trnf.Find("ImageMidBg/Resource/SlotCenter/TextName").GetComponent<Text>().text = string.Empty;


		trnf.Find("ImageBotLeftBg/TextValue").GetComponent<Text>().text = string.Empty;
		trnf.Find("ImageBotRightBg/TextValue").GetComponent<Text>().text = string.Empty;

		Transform trnfList = transform.Find("RightDisplay/MakingList/Slots");
		for (int i = 0; i < trnfList.childCount; i++)
		{
			trnfList.GetChild(i).Find("Tab").GetComponent<Toggle>().isOn = false;
		}
	}

	/// <summary>
	/// Refreshes piece and gold stock for the selected gem. It reuses m_nRequireResourceCount1 and
	/// m_nRequireWealth from the last selection rather than re-reading the recipe.
	/// </summary>
	public void UpdateCreateGem()
	{
		m_nOwnWealth = Config.instance.SelectedPlayCharacter.OwnGold;
		m_nUnownWealth = Config.instance.SelectedPlayCharacter.Gold;

		UltimateGemCreateRecipe recipe = Config.instance.UltimateGemCreateRecipeList.Find(gem => gem.ItemId == m_selectedItem.ItemId);
		Item resource1 = Config.instance.ItemList.Find(piece => piece.ItemId == recipe.UltimateGemPieceId);

		m_nOwnResourceCount1 = CatchOwnedResourceCount(recipe.UltimateGemPieceId);
		m_nUnownResourceCount1 = CatchUnownedResourceCount(recipe.UltimateGemPieceId);
		m_trnfDisplay[m_nDisplayIndex].Find("ImageMidBg/Resource/SlotCenter/TextCount").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_184"],
				Config.instance.SelectedPlayCharacter.GetInventoryItemCount(resource1.ItemId),
				m_nRequireResourceCount1);

		ChangeTextColorTroughCompare(m_nOwnResourceCount1 + m_nUnownResourceCount1, m_nRequireResourceCount1, m_trnfDisplay[m_nDisplayIndex].Find("ImageMidBg/Resource/SlotCenter/TextCount").GetComponent<Text>());

		m_trnfDisplay[m_nDisplayIndex].Find("ImageBotLeftBg/TextValue").GetComponent<Text>().text = m_nRequireWealth.ToString("###,###,##0");

		ChangeTextColorTroughCompare(m_nOwnWealth + m_nUnownWealth, m_nRequireWealth, m_trnfDisplay[m_nDisplayIndex].Find("ImageBotLeftBg/TextValue").GetComponent<Text>());
	}
}
