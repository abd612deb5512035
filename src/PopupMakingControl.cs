/*
 * Drives a crafting popup in a Unity refinery screen. This part of the partial class holds the
 * shared selection and cost state and builds the UI. Awake starts a coroutine that loads the
 * display prefabs and the refinery item prefab from the "gui_refinery" bundle, one per frame. The
 * Init methods fill labels from Config.instance.Dic and attach listeners. Those listeners read
 * fields such as m_selectedItem, m_selectedGear and m_nResourceId1 only when clicked, so other
 * code must set these fields first. The listeners then raise this class's events so outside
 * handlers do the real work.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public partial class PopupMakingControl : MonoBehaviour
{
	//보석 조합
	public event SendCreateJewelDelegate SendCreateJewelEvent;
	//빛의 오리할콘 조합
	public event SendCreateShiningOrichalcumDelegate SendCreateShiningOrichalcumEvent;
	//가공석 조합
	public event SendCreateMarbleDelegate SendCreateMarbleEvent;

	public event CreateInfoPopupDelegate CreateInfoPopupEvent;

	public event CreateAlertPopupDelegate CreateAlertPopupEvent;

	public event CreateSelectWeaponRuneDelegate CreateSelectWeaponRuneEvent;

	public event CreateSelectArmorRuneDelegate CreateSelectArmorRuneEvent;

	public event OpenGetWayDelegate OpenGetWayEvent;

	public event ToastingDelegate ToastingEvent;

	public event PlaySoundDelegate PlaySound;

	public event UpdateBattlePowerDelegate UpdateBattlePowerEvent;

	public event ShortCutRefineryDelegate ShortCutRefineryEvent;

	public event ShortCutRefineryDetailDelegate ShortCutRefineryDetailEvent;

	public event SetPopupPageDelegate SetPopupPageEvent;

	public event GoUltimateRefineryDelegate GoUltimateRefinery;

	/// <summary>
	/// Set in InitTransform to the grandparent of this popup's transform.
	/// </summary>
	private Transform m_trnfRefinery;
	/// <summary>
	/// Both arrays are sized with a literal 4, which must stay equal to k_nDisplayCount.
	/// LoadResource fills m_objDisplay one slot per frame, so an entry is null until its frame has
	/// run.
	/// </summary>
	private GameObject[] m_objDisplay = new GameObject[4];
	private Transform[] m_trnfDisplay = new Transform[4];
	/// <summary>
	/// Starts at -1, outside the 0 to 3 range of display slots.
	/// </summary>
	private int m_nDisplayIndex = -1;

	//장비 조합
	//장비 종류별 장비 리스트
	private List<HeroGear> m_invenGearList = new List<HeroGear>();
	//내가 착용중인 장비 리스트
	//조합시에는 본인 세팅의 장착중인 장비를 이용.
	private List<HeroGear> m_equippedGearList = new List<HeroGear>();
	/// <summary>
	/// Gear list currently in use, kept apart from the inventory list and the equipped list.
	/// </summary>
	private List<HeroGear> m_nowGearList = new List<HeroGear>();
	private HeroGear m_selectedGear;
	private HeroGear m_previewGear;
	/// <summary>
	/// Both apply buttons clear this list at the start of every click, so alert codes from an
	/// earlier click never carry over.
	/// </summary>
	private List<int> m_nAlertCodeList = new List<int>();

	//보석 조합
	private Item m_selectedItem;
	private int m_nSelectedItemIndex;
	/// <summary>
	/// Starts at -1, outside the socket indices 0 to 5 that InitMountRune labels.
	/// </summary>
	private int m_nSelectedSocketNo = -1;
	private List<Item> m_jewelList = new List<Item>();

	/// <summary>
	/// Each cost is tracked as a required, owned and unowned trio for two resources and for wealth.
	/// Wealth values are long, while resource counts are int.
	/// </summary>
	private int m_nRequireResourceCount1, m_nRequireResourceCount2;
	private long m_nRequireWealth;
	private int m_nOwnResourceCount1, m_nOwnResourceCount2;
	private long m_nOwnWealth;
	private int m_nUnownResourceCount1, m_nUnownResourceCount2;
	private long m_nUnownWealth;
	/// <summary>
	/// The mount apply button treats m_nResourceId1 == 0 as no resource chosen and stops with a
	/// toast.
	/// </summary>
	private int m_nResourceId1, m_nResourceId2;
	private int m_nCurBattlePoint;

	/// <summary>
	/// Bounds the prefab loop in LoadResource. The loop loads assets "MakingDisplay0" to
	/// "MakingDisplay3".
	/// </summary>
	private const int k_nDisplayCount = 4;		//화면 표시 항목의 수
	private bool m_bFindGear = false;
	private bool m_bFindItem = false;
	private RectTransform m_trnfSelectMark;
	private GameObject m_objRefineryItem;
	private Transform m_trnfRightDisplay;
	private RectTransform m_trnfNowBoard;
	private int m_nInventoryIndex;
	private bool m_bIsDirect = false;
	private Toggle m_toggleUseOwned;
	private bool m_bUseOwned = false;
	private bool m_bShortageResource1;
	private bool m_bShortageResource2;
	private bool m_bShortageWealth;
	private int m_nAlertCode = 0;
	/// <summary>
	/// Holds the transform of the "TextOpt" prefab asset from the "gui_equipments" bundle. It is
	/// not a scene instance.
	/// </summary>
	private Transform m_trnfTextOpt = null;
	private HeroGear m_SelectGear = null;

	/* 마법석 조합 관련 블라 블라 */
	private int m_nRuneMakeMinCost;
	private int m_nSelectedRuneId;
	private int m_nSelectedRuneType;
	private int m_nSelectedRuneGrade;

	/// <summary>
	/// Prefabs are loaded over several frames rather than all at once here, so nothing in Awake can
	/// rely on m_objDisplay or m_objRefineryItem being set.
	/// </summary>
	private void Awake()
	{
		StartCoroutine(LoadResource());
	}

	/* 마법석 조합 관련 블라 블라 끝 */

	/* --------------------------
	* 초기화. 
	* ------------------------*/
	#region INIT

	private void InitTransform()
	{
		// Needs at least two ancestors above this object. Without them, parent.parent throws.
		m_trnfRefinery = transform.parent.parent;
		m_trnfRightDisplay = transform.Find("RightDisplay");
		// RightDisplay must contain a child named ImageSelect that has a RectTransform, or
		// GetComponent returns null and later use of the mark fails.
		m_trnfSelectMark = m_trnfRightDisplay.Find("ImageSelect").GetComponent<RectTransform>();
		m_trnfTextOpt = Config.instance.LoadBundleAsset<GameObject>("gui_equipments", "TextOpt").transform;
	}

	/// <summary>
	/// Labels the four left toggles and then hides Toggle0 to Toggle2. Only Toggle3 is left
	/// visible, though all four still get listeners in InitToggle.
	/// </summary>
	private void InitString()
	{
		Transform trnfToggles = transform.Find("Toggles");
		trnfToggles.Find("Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_034"];
		trnfToggles.Find("Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_035"];
		trnfToggles.Find("Toggle2/Label").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_036"];
		trnfToggles.Find("Toggle3/Label").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_068"];

		//초월 레벨과 수동 선택 토글은 잠정 폐쇄

		trnfToggles.Find("Toggle0").gameObject.SetActive(false);
		trnfToggles.Find("Toggle1").gameObject.SetActive(false);
		trnfToggles.Find("Toggle2").gameObject.SetActive(false);
	}

	private void InitToggle()
	{
		Transform trnfToggles = transform.Find("Toggles");
		// Each lambda passes a literal index, so the handlers get 0 to 3 fixed at setup. A shared
		// loop variable is not used, so late binding cannot change the index.
		trnfToggles.Find("Toggle0").GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool value)
		{
			if (value)
				OnChangeLeftToggleValue(0);
			else
				OffChangeLeftToggleValue(0);
		});
		trnfToggles.Find("Toggle1").GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool value)
		{
			if (value)
				OnChangeLeftToggleValue(1);
			else
				OffChangeLeftToggleValue(1);
		});
		trnfToggles.Find("Toggle2").GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool value)
		{
			if (value == true)
				OnChangeLeftToggleValue(2);
			else
				OffChangeLeftToggleValue(2);
		});
		trnfToggles.Find("Toggle3").GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool value)
		{
			if (value)
				OnChangeLeftToggleValue(3);
			else
				OffChangeLeftToggleValue(3);
		});

		// Toggles get sound type 1. The "use owned" toggles in the displays get type 2.
		InsertSoundEvent(trnfToggles.Find("Toggle0"), 1);
		InsertSoundEvent(trnfToggles.Find("Toggle1"), 1);
		InsertSoundEvent(trnfToggles.Find("Toggle2"), 1);
		InsertSoundEvent(trnfToggles.Find("Toggle3"), 1);
	}

	/// <summary>
	/// Labels five shortcut buttons and binds each one to a fixed code passed to
	/// ShortCutRefineryEvent. Button0 to Button4 send 11, 12, 13, 21 and 31.
	/// </summary>
	private void InitButton()
	{
		Transform trnfToggles = transform.Find("Toggles");
		trnfToggles.Find("Button0/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_005"];
		trnfToggles.Find("Button1/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_006"];
		trnfToggles.Find("Button2/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_072"];
		trnfToggles.Find("Button3/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_020"];
		trnfToggles.Find("Button4/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_026"];

		trnfToggles.Find("Button0").GetComponent<Button>().onClick.AddListener(delegate
		{
			// The event is invoked directly, so a handler must be subscribed before any shortcut
			// button is clicked.
			ShortCutRefineryEvent(11);
		});
		trnfToggles.Find("Button1").GetComponent<Button>().onClick.AddListener(delegate
		{
			ShortCutRefineryEvent(12);
		});
		trnfToggles.Find("Button2").GetComponent<Button>().onClick.AddListener(delegate
		{
			ShortCutRefineryEvent(13);
		});
		trnfToggles.Find("Button3").GetComponent<Button>().onClick.AddListener(delegate
		{
			ShortCutRefineryEvent(21);
		});
		trnfToggles.Find("Button4").GetComponent<Button>().onClick.AddListener(delegate
		{
			ShortCutRefineryEvent(31);
		});
	}

	/// <summary>
	/// Spreads bundle loads over frames. The first yield skips the frame Awake ran in. Then frames
	/// 1 to 4 load MakingDisplay0 to MakingDisplay3, and frame 5 loads RefineryItem, once the loop
	/// exits after its last yield.
	/// </summary>
	private IEnumerator LoadResource()
	{
		yield return null;

		for (int i = 0; i < k_nDisplayCount; i++)
		{
			m_objDisplay[i] = Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "MakingDisplay" + i);
			yield return null;
		}
		
		m_objRefineryItem = Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "RefineryItem");
	}

	/* -------------------
	 * 장비 조합 초기화
	 * ----------------*/
	private void InitCreating()
	{
		#region STRING

		// Sets up Display0 for item crafting and the MakingList tabs on the right. Most listeners
		// here are cleared with RemoveAllListeners before being added, so calling this method
		// again replaces them rather than stacking duplicates.
		Transform trnfDisplay0 = transform.Find("LeftDisplay/Display0");
		trnfDisplay0.Find("SlotTopCenter/ImageTextFrame/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_096"];
		trnfDisplay0.Find("ImageMidBg/TextDescription").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_097"];
		trnfDisplay0.Find("ImageMidBg/Resource/SlotLeft/TextName").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_103"];
		trnfDisplay0.Find("ImageMidBg/Resource/SlotRight/TextName").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_104"];
		trnfDisplay0.Find("ImageMidBg/Resource/ToggleCenter/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_181"];
		trnfDisplay0.Find("ImageBotLeftBg/TextGold").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_098"];
		trnfDisplay0.Find("ImageBotRightBg/TextSuccess").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_099"];
		trnfDisplay0.Find("ButtonApply/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_037"];

		Transform trnfRight = transform.Find("RightDisplay");
		Transform trnfMakingList = trnfRight.Find("MakingList");
		trnfMakingList.Find("Slots/Slot0/Tab/TextName").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_038"];
		trnfMakingList.Find("Slots/Slot1/Tab/TextName").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_039"];
		trnfMakingList.Find("Slots/Slot2/Tab/TextName").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_040"];
		trnfMakingList.Find("Slots/Slot3/Tab/TextName").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_041"];
		trnfMakingList.Find("Slots/Slot4/Tab/TextName").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_042"];

		#endregion

		#region EVENT

		Transform trnfCreateSelect = trnfDisplay0.Find("SlotTopCenter");
		trnfCreateSelect.GetComponent<Button>().onClick.RemoveAllListeners();
		trnfCreateSelect.GetComponent<Button>().onClick.AddListener(delegate
		{
			// Clicking the top slot while nothing is selected does nothing.
			if (m_selectedItem != null)
			{
				OpenItemPopup(m_selectedItem);
			}
		});
		InsertSoundEvent(trnfCreateSelect, 1);

		// This resource slot only gets a click sound here. No click action is attached to it in
		// this method.
		Transform trnfResourceSelect = trnfDisplay0.Find("ImageMidBg/Resource/SlotCenter");
		InsertSoundEvent(trnfResourceSelect, 1);

		Transform trnfToggleUseOwned = trnfDisplay0.Find("ImageMidBg/Resource/ToggleCenter");
		trnfToggleUseOwned.GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
		// The "use owned" toggle switches between UseOwnedItem and NotUseOwnedItem, which are
		// implemented in another part of the class.
		trnfToggleUseOwned.GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool value)
		{
			if (value)
				UseOwnedItem();
			else
				NotUseOwnedItem();
		});
		InsertSoundEvent(trnfToggleUseOwned, 2);

		Transform trnfApply = trnfDisplay0.Find("ButtonApply");
		trnfApply.GetComponent<Button>().onClick.RemoveAllListeners();
		trnfApply.GetComponent<Button>().onClick.AddListener(delegate
		{
			// With no item selected, a toast shows A05_TXT_187 and the click ends before any alert
			// or resource check.
			if (m_selectedItem == null)
			{
				ToastingEvent(Config.instance.Dic["A05_TXT_187"], 0, ToastPosition.Center);
				return;
			}

			// The order matters: clear old codes, set the base alert code, then run the three
			// checks. ManageEventSending runs last, so it sees the results of every check.
			m_nAlertCodeList.Clear();
			SetAlertCode();

			CheckEnoughResource(1);
			CheckEnoughResource(2);
			CheckEnoughResource(3);

			ManageEventSending();
		});
		InsertSoundEvent(trnfApply, 1);

		#region 재료 AUTO 조합

		// Each of the five tabs opens the item popup for a fixed ItemId: 9001, 9002, 9003, 9004
		// and 12001. List.Find returns null when Config.instance.ItemList has no match, and that
		// null is passed on to OpenItemPopup.
		Transform trnfAutoX = trnfMakingList.Find("Slots/Slot0/Slot");
		trnfAutoX.GetComponent<Button>().onClick.RemoveAllListeners();
		trnfAutoX.GetComponent<Button>().onClick.AddListener(delegate{
			OpenItemPopup(Config.instance.ItemList.Find(item =>
				item.ItemId == 9001));											//X 오토 조합 재료
			PlaySound("BTN");
		});

		Transform trnfAutoY = trnfMakingList.Find("Slots/Slot1/Slot");
		trnfAutoY.GetComponent<Button>().onClick.RemoveAllListeners();
		trnfAutoY.GetComponent<Button>().onClick.AddListener(delegate{
			OpenItemPopup(Config.instance.ItemList.Find(item =>
				item.ItemId == 9002));											//Y 오토 조합 재료
			PlaySound("BTN");
		});

		Transform trnfAutoZ = trnfMakingList.Find("Slots/Slot2/Slot");
		trnfAutoZ.GetComponent<Button>().onClick.RemoveAllListeners();
		trnfAutoZ.GetComponent<Button>().onClick.AddListener(delegate{
			OpenItemPopup(Config.instance.ItemList.Find(item =>
				item.ItemId == 9003));											//Z 오토 조합 재료
			PlaySound("BTN");
		});

		Transform trnfAutoPlusX = trnfMakingList.Find("Slots/Slot3/Slot");
		trnfAutoPlusX.GetComponent<Button>().onClick.RemoveAllListeners();
		trnfAutoPlusX.GetComponent<Button>().onClick.AddListener(delegate{
			OpenItemPopup(Config.instance.ItemList.Find(item =>
				item.ItemId == 9004));											//X+ 오토 조합 재료
			PlaySound("BTN");
		});

		Transform trnfBlue = trnfMakingList.Find("Slots/Slot4/Slot");
		trnfBlue.GetComponent<Button>().onClick.RemoveAllListeners();
		trnfBlue.GetComponent<Button>().onClick.AddListener(delegate{
			OpenItemPopup(Config.instance.ItemList.Find(item =>
				item.ItemId == 12001));											//푸른 수정
			PlaySound("BTN");
		});

		#endregion

		// GetChild uses sibling order, so Slot0 to Slot4 must be the first five children of Slots,
		// in that order, for index i to match the tab set up above.
		for (int i = 0; i < 5; i++)
		{
			ActivateRefineryItem(trnfMakingList.Find("Slots").GetChild(i), i);
		}

		#endregion

		// This right-side toggle forwards index 2 to the inventory handlers. The mount display
		// uses indices 0 and 1 from Toggles1.
		trnfRight.Find("Toggles0/Toggle2").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
		trnfRight.Find("Toggles0/Toggle2").GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool value)
		{
			if (value)
				OnChangeInventoryToggleValue(2);
			else
				OffChangeInventoryToggleValue(2);
		});
	}

	/* ----------------------
	 * END 장비 조합 초기화
	 * --------------------*/


	/* -----------------------
	 * 보석 조합 초기화	
	 * ----------------------*/
	private void InitMountRune()
	{
		#region STRING
		// Sets up Display1 for mounting jewels into gear sockets. All six socket labels use the
		// same string, A05_TXT_110.
		Transform trnfDisplay1 = transform.Find("LeftDisplay/Display1");
		trnfDisplay1.Find("SlotTopCenter/ImageTextFrame/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_105"];
		trnfDisplay1.Find("ImageMidBg/TextDescription").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_106"];
		trnfDisplay1.Find("ImageMidBg/Resource/Sockets/Socket0/TextName").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_110"];
		trnfDisplay1.Find("ImageMidBg/Resource/Sockets/Socket1/TextName").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_110"];
		trnfDisplay1.Find("ImageMidBg/Resource/Sockets/Socket2/TextName").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_110"];
		trnfDisplay1.Find("ImageMidBg/Resource/Sockets/Socket3/TextName").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_110"];
		trnfDisplay1.Find("ImageMidBg/Resource/Sockets/Socket4/TextName").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_110"];
		trnfDisplay1.Find("ImageMidBg/Resource/Sockets/Socket5/TextName").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_110"];
		trnfDisplay1.Find("ImageMidBg/Resource/SlotRight/TextName").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_113"];
		trnfDisplay1.Find("ImageMidBg/Resource/ToggleRight/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_183"];
		trnfDisplay1.Find("ImageBotLeftBg/TextGold").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_107"];
		trnfDisplay1.Find("ImageBotRightBg/TextSuccess").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_108"];
		trnfDisplay1.Find("ButtonApply/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_043"];

		Transform trnfRight = transform.Find("RightDisplay");
		trnfRight.Find("Toggles1/Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_044"];
		trnfRight.Find("Toggles1/Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_045"];
		#endregion

		#region EVENT

		Transform trnfMountSelect = trnfDisplay1.Find("SlotTopCenter");
		trnfMountSelect.GetComponent<Button>().onClick.AddListener(delegate
		{
			if (m_selectedGear != null)
			{
				// The selected gear is copied into m_previewGear before the gear popup opens, so
				// the popup and any later code read the preview field.
				m_previewGear = m_selectedGear;
				OpenGearPopup(m_previewGear, true);
			}
		});
		InsertSoundEvent(trnfMountSelect, 1);

		Transform trnfApply = trnfDisplay1.Find("ButtonApply");
		trnfApply.GetComponent<Button>().onClick.RemoveAllListeners();
		trnfApply.GetComponent<Button>().onClick.AddListener(delegate
		{
			// Two guards run in order, each with its own toast: missing gear first, then a missing
			// resource. Both return before the alert list is touched.
			if (m_selectedGear == null)
			{
				ToastingEvent(Config.instance.Dic["A05_TXT_176"], 0, ToastPosition.Center);
				return;
			}
			if (m_nResourceId1 == 0)
			{
				ToastingEvent(Config.instance.Dic["A05_TXT_186"], 0, ToastPosition.Center);
				return;
			}

			// The same sequence as the crafting apply button: reset the alerts, run the three
			// resource checks, then send.
			m_nAlertCodeList.Clear();
			SetAlertCode();

			CheckEnoughResource(1);
			CheckEnoughResource(2);
			CheckEnoughResource(3);

			ManageEventSending();
		});
		InsertSoundEvent(trnfApply, 1);

		Transform trnfRightResource = trnfDisplay1.Find("ImageMidBg/Resource/SlotRight");
		InsertSoundEvent(trnfRightResource, 1);

		Transform trnfToggleResource = trnfDisplay1.Find("ImageMidBg/Resource/ToggleRight");
		trnfToggleResource.GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
		trnfToggleResource.GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool value)
		{
			if (value)
				UseOwnedItem();
			else
				NotUseOwnedItem();
		});
		InsertSoundEvent(trnfToggleResource, 2);

		InsertSoundEvent(trnfRight.Find("Toggles1/Toggle0"), 1);
		InsertSoundEvent(trnfRight.Find("Toggles1/Toggle1"), 1);

		// The two inventory toggles in Toggles1 forward indices 0 and 1 to the same handlers used
		// by Toggles0/Toggle2.
		trnfRight.Find("Toggles1/Toggle0").GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool value)
		{
			if (value)
				OnChangeInventoryToggleValue(0);
			else
				OffChangeInventoryToggleValue(0);
		});
		trnfRight.Find("Toggles1/Toggle1").GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool value)
		{
			if (value)
				OnChangeInventoryToggleValue(1);
			else
				OffChangeInventoryToggleValue(1);
		});

		#endregion
	}
	/* -----------------------
	 * END 보석 조합 초기화	
	 * ----------------------*/
	#endregion
}
