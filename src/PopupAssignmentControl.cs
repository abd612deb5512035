/*
 * Runs a two-tab assignment popup. The Today tab lists how many entries each content still has,
 * with reward icons and a shortcut button. The Past tab lists earlier assignments that can be
 * settled by paying gold or Dia. Awake caches transforms, takes the task lists from Config, wires
 * the tab toggles and turns the first tab on; that toggle's listener builds pages on first use
 * through InstantiateMenu from prefabs in the gui_assignment bundle. Choosing the Past tab only
 * sends m_GameUI.SendLastTaskInfo, and UpdateDisplay1 then builds or refreshes that page. Checking
 * past rows reruns GetTotalRewardFee, which rebuilds both cost totals, the reward totals and
 * selectedEntryId. The purchase buttons then go through OpenMsgPopup and CheckMyWealth to GameUI,
 * and UpdatePastAssignment afterwards removes rows whose reward was received.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;

/// <summary>
/// A MonoBehaviour on the popup root. It expects the children PopupBackground (holding Toggles,
/// TextDia and TextGold) and SmallPopup, plus a scene object named GameUI that carries a GameUI
/// component.
/// </summary>
public class PopupAssignmentControl : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake to Config.instance.TaskEntryList itself, so this is the same list object
	/// as the config's, not a copy; every Today row, count and move type is looked up in it by
	/// EntryId.
	/// </summary>
	private List<TaskEntry> TodayAssList = new List<TaskEntry> ();
	/// <summary>
	/// Built in Awake with FindAll, a new list holding only entries whose IsLastTask is true; all
	/// Past-tab lookups by EntryId go through it.
	/// </summary>
	private List<TaskEntry> PastAssList = new List<TaskEntry> ();

	/// <summary>
	/// PopupBackground; both pages are instantiated under it, and the Past page is later found
	/// again at the path Display1 below it.
	/// </summary>
	private Transform		m_trnfBg;

	private Transform		m_trnfToggle;

	/// <summary>
	/// Root of the Today page, named Display0; it stays null until the Today tab is first opened,
	/// and that null is what tells the toggle handler to instantiate the page.
	/// </summary>
	private Transform		m_trnfTodayAss;
	/// <summary>
	/// Root of the Past page, named Display1; null until the first Past build, which is the test
	/// UpdateDisplay1 uses to choose between a full instantiation and a refresh.
	/// </summary>
	private Transform		m_trnfPastAss;

	/// <summary>
	/// PopupBackground inside the lazily created PopupMessage object; its parent is what gets shown
	/// and hidden.
	/// </summary>
	private Transform		m_trnfMsgPopup;
	private Transform		m_trnfAlarmPopup;

	/// <summary>
	/// Contents transforms of the gold and Dia total panels. Each holds a List whose children are
	/// reward slots named by RewardType, plus the caption and cost texts.
	/// </summary>
	private Transform		m_trnfGoldRewardSV;
	private Transform		m_trnfDiaRewardSV;

	/// <summary>
	/// The containers for the row objects. Rows are named by EntryId so handlers can parse the name
	/// back into an id.
	/// </summary>
	private Transform		m_TodayAssParent;
	private Transform		m_PastAssParent;

	private Transform		m_GoldRewardParent;
	private Transform		m_DiaRewardParent;

	private GameUI			m_GameUI;

	/// <summary>
	/// Navigation targets for the shortcut buttons. The integer values of Illustrate (17) and
	/// EssenceExchange (18) are also used as the names of their Today rows.
	/// </summary>
	private enum MoveType
	{
		ExpDungeon = 0,

		DailyQuest,

		AnkouTomb,
		TradeShip,
		SuppresionQuest,

		GoldDungeon,
		CursedDock,
		BubbleDungeon,
		SaintTreeDungeon,

		StoryDungeon,
		BossDungeon,
		ActualTraining,
		Arena,
		SecretChamber,

		FallenCity,

		FieldOfHonor,
		GouthanMine,

		Illustrate,
		EssenceExchange,
		BattleField,
		TournamentArena
	}

	/// <summary>
	/// Chooses which total panel a reward slot belongs to and which accumulation rate
	/// AddValueToExistRewardPrefab applies.
	/// </summary>
	private enum ParentType
	{
		GOLD = 0,
		DIA
	};

	/// <summary>
	/// Chooses which payment path the message popup's confirm button and CheckMyWealth take.
	/// </summary>
	private enum PopupType
	{
		GOLD = 0,
		DIA
	}

	/// <summary>
	/// Integer values line up with the RewardDiv codes and slot Type codes used below: 1 exp, 2
	/// Dia, 3 gold, 6 achievement, 7 fame, 8 bead, 11 essence, 12 magic powder. The names, through
	/// ToString, are the slot names in the total lists, and the integers are the names of the
	/// drop-down items.
	/// </summary>
	private enum RewardType
	{
		ALL = 0, 

		EXP, 

		DIA, 
		GOLD, 

		MATERIAL, 
		EQUIPMENT, 

		ACHIEVEMENT, 
		FAME, 
		BEAD, 

		ORICALCUM,
		ORB, 
		ESSENCE, 
		MAGICPOWDER 
	}

	public delegate void SendAchieveAssignmentDelegate ();
	public event SendAchieveAssignmentDelegate SendAchieveAssignmentEvent;

	/// <summary>
	/// Selected tab: -1 before any tab is chosen, 0 for Today, 1 for Past. Starting at -1 makes the
	/// first toggle event always count as a change.
	/// </summary>
	private int m_nMenu;
	/// <summary>
	/// Integer of the RewardType currently used to filter Today rows. It starts at 0 (ALL), so
	/// picking ALL first is ignored as no change.
	/// </summary>
	private int m_nDropDownIdx;

	/// <summary>
	/// Summed in GetTotalRewardFee over the checked past rows and compared against the character's
	/// wealth in CheckMyWealth.
	/// </summary>
	private int m_nCostOfGold;
	private int m_nCostofDia;

	/// <summary>
	/// Running totals of one reward panel. GetTotalRewardFee zeroes them before the gold pass, then
	/// again before the Dia pass, so at any time they hold the sums of only one panel.
	/// </summary>
	private long m_nExpRewards;
	private long m_nGoldRewards;
	private long m_nDiaRewards;
	private long m_nFameRewards;
	private long m_nAChieveRewards;
	private long m_nBeadPowder;
	private long m_nStarEssence;
	private long m_nMagicPowder;

	/// <summary>
	/// Entry ids of checked past rows. It is rebuilt on every GetTotalRewardFee and sent as an
	/// array on purchase; UpdatePastAssignment removes ids whose rows it destroys.
	/// </summary>
	private List<int> selectedEntryId = new List<int> ();

	/// <summary>
	/// Set when the gold alarm popup is opened, so the next CheckMyWealth(GOLD) call skips the
	/// first owned-gold check. CloseAlarmPopup clears it again.
	/// </summary>
	private bool m_bUseUnOwnGold;

	private System.DateTime	m_nCurTime;

	/// <summary>
	/// Countdown labels of the two timed rows. They are assigned in InstantiateMenu just before the
	/// matching coroutine starts, and each coroutine writes to its label every tick.
	/// </summary>
	private Text			m_txtAnkouTombTime;
	private Text			m_txtTradeShipTime;

	/// <summary>
	/// Text colours for a countdown: the first when entry is admitted, the second otherwise.
	/// </summary>
	private readonly Color32 k_EnterableColor = new Color32 (116, 229, 33, 255);
	private readonly Color32 k_NotEnterableColor = new Color32 (255, 0, 0, 255);

	/// <summary>
	/// One cached WaitForSeconds shared by both countdown coroutines, so no new wait object is
	/// allocated each second.
	/// </summary>
	private readonly WaitForSeconds delay = new WaitForSeconds(1.0f);

	/// <summary>
	/// The order matters. The last-task info is requested and the lists are taken before any page
	/// is built. InitParameter sets m_nMenu to -1 before InitButton adds the listeners. Turning
	/// Toggle0 on last then fires OnValueChangedMenuToggle(0), which builds the Today page.
	/// </summary>
	void Awake()
	{
		m_trnfBg = transform.Find ("PopupBackground");

		m_trnfToggle = m_trnfBg.Find ("Toggles");

		m_GameUI = GameObject.Find ("GameUI").GetComponent<GameUI> ();
		// Asks GameUI for the last-task data before this popup reads Config.instance.TaskEntryList
		// below.
		m_GameUI.SendLastTaskInfo ();

		this.TodayAssList = Config.instance.TaskEntryList;
		this.PastAssList = Config.instance.TaskEntryList.FindAll (a => a.IsLastTask == true);

		InitParameter ();
		InitString ();
		InitButton ();

		UpdateMyWealth ();

		// Setting isOn invokes the onValueChanged listener only when the value actually changes,
		// so this line opens the Today page only if Toggle0 starts off in the prefab.
		m_trnfToggle.Find ("Toggle0").GetComponent<Toggle> ().isOn = true;
	}

	/// <summary>
	/// Sets the notice marks on both tabs once Awake has cached m_trnfToggle and m_GameUI, which
	/// the two update methods read.
	/// </summary>
	void Start()
	{
		UpdateTodayTab();
		UpdatePastTab();
	}

	private void InitString()
	{
		m_trnfBg.Find ("ImageTitle/Text").GetComponent<Text> ().text = Config.instance.Dic ["A25_NAME_002"];

		m_trnfToggle.Find ("Toggle0/Label").GetComponent<Text> ().text = Config.instance.Dic ["A25_BTN_029"];
		m_trnfToggle.Find ("Toggle1/Label").GetComponent<Text> ().text = Config.instance.Dic ["A25_BTN_030"];
	}

	/// <summary>
	/// Resets the tab index to -1, the filter to ALL, both costs and all accumulators, and the
	/// gold-alarm flag.
	/// </summary>
	private void InitParameter()
	{
		m_nMenu = -1;
		m_nDropDownIdx = 0;

		m_nCostOfGold = 0;
		m_nCostofDia = 0;

		m_nExpRewards = 0;
		m_nGoldRewards = 0;
		m_nDiaRewards = 0;
		m_nFameRewards = 0;
		m_nAChieveRewards = 0;
		m_nBeadPowder = 0;
		m_nStarEssence = 0;
		m_nMagicPowder = 0;

		m_bUseUnOwnGold = false;
	}

	/// <summary>
	/// Each tab reacts only when its toggle turns on; turning a toggle off (as a toggle group does
	/// to the other tab) is ignored.
	/// </summary>
	private void InitButton()
	{
		m_trnfToggle.Find ("Toggle0").GetComponent<Toggle> ().onValueChanged.AddListener (delegate(bool value)
		{
			if(value)
				OnValueChangedMenuToggle(0);
		});

		m_trnfToggle.Find ("Toggle1").GetComponent<Toggle> ().onValueChanged.AddListener (delegate(bool value)
		{
			if(value)
				OnValueChangedMenuToggle(1);
		});
	}

	/// <summary>
	/// Refreshes one Today row once per second while that row's GameObject is active. Hiding the
	/// row, for example through the reward filter, ends the loop, and no shown code starts it
	/// again.
	/// </summary>
	private IEnumerator UpdateAnkouTomb(Transform obj)
	{
		while(obj.gameObject.activeSelf)
		{
			System.DateTime CurTime = Config.instance.GameConfig.GetCurrentServerTime();

			AnkouTomb mission = Config.instance.AnkouTomb;

			// Colour and button state both follow IsEnterAdmitted, so the shortcut can only be
			// pressed while entry is admitted.
			m_txtAnkouTombTime.color = mission.IsEnterAdmitted ? k_EnterableColor : k_NotEnterableColor;
			obj.Find ("setButtonTime/Button").GetComponent<Button> ().interactable = mission.IsEnterAdmitted;

			// RemainingTimeToNext is read as seconds. Hours, Minutes and Seconds are zero-padded
			// to two digits and placed into a dictionary format string; for example, 3725 gives
			// 01, 02 and 05. Hours drops whole days, so 90000 gives 01, 00 and 00.
			System.TimeSpan AnkouTombTime = System.TimeSpan.FromSeconds(mission.RemainingTimeToNext);
			m_txtAnkouTombTime.text = string.Format(Config.instance.Dic ["A10_TXT_020"], AnkouTombTime.Hours.ToString("00"), AnkouTombTime.Minutes.ToString("00"), AnkouTombTime.Seconds.ToString("00"));

			yield return delay;
		}
	}

	/// <summary>
	/// Same per-second loop as UpdateAnkouTomb, but it reads Config.instance.TradeShip and writes
	/// m_txtTradeShipTime.
	/// </summary>
	private IEnumerator UpdateTradeShip(Transform obj)
	{
		while(obj.gameObject.activeSelf)
		{
			System.DateTime CurTime = Config.instance.GameConfig.GetCurrentServerTime();

			TradeShip mission = Config.instance.TradeShip;

			m_txtTradeShipTime.color = mission.IsEnterAdmitted ? k_EnterableColor : k_NotEnterableColor;
			obj.Find ("setButtonTime/Button").GetComponent<Button> ().interactable = mission.IsEnterAdmitted;

			System.TimeSpan TradeShipTime = System.TimeSpan.FromSeconds(mission.RemainingTimeToNext);
			m_txtTradeShipTime.text = string.Format(Config.instance.Dic ["A10_TXT_020"], TradeShipTime.Hours.ToString("00"), TradeShipTime.Minutes.ToString("00"), TradeShipTime.Seconds.ToString("00"));

			yield return delay;
		}
	}

	/// <summary>
	/// Builds the page for m_nMenu from a bundle prefab, sets its layout and fills it. Case 0 fills
	/// the Today list and starts the countdowns. Case 1 fills the Past list and computes the
	/// totals.
	/// </summary>
	private void InstantiateMenu()
	{
		RectTransform trnfObj = null;

		// Any value other than 0 or 1 builds nothing.
		switch(m_nMenu)
		{
		case 0:
			{
				m_trnfTodayAss = Instantiate (Config.instance.LoadBundleAsset<GameObject> ("gui_assignment", "Display0")).transform;
				trnfObj = m_trnfTodayAss.GetComponent<RectTransform> ();
				trnfObj.SetParent (m_trnfBg);
				trnfObj.name = "Display0";
				trnfObj.anchoredPosition3D = new Vector3 (132.85f, 42.5f, 0);
				trnfObj.localScale = new Vector3 (1f, 1f, 1f);
				trnfObj.localEulerAngles = new Vector3 (0f, 0f, 0f);

				InitTodayAssignment ();

				m_trnfTodayAss.Find ("Scrollbar").GetComponent<Scrollbar> ().value = 1;

				// The page was just instantiated, so rows are added only when its list starts
				// empty.
				if (m_TodayAssParent.childCount == 0) 
				{
					if (TodayAssList.Count > 0)
					{
						m_trnfTodayAss.Find ("Text").gameObject.SetActive (false);

						for (int i = 0; i < TodayAssList.Count; ++i)
						{
							// Each entry is routed by LastTaskRewardType: tradition and
							// main-chapter entries read per-character reward tables, and any other
							// value goes to the item-list path. Each of the three builders adds no
							// row when the entry count is zero.
							if (TodayAssList [i].LastTaskRewardType == (int)Config.LastTaskType.TRADITION)
							{
								this.InstantiateTodayTraditionAssignment (TodayAssList [i]);
							}
							else if (TodayAssList [i].LastTaskRewardType == (int)Config.LastTaskType.MAINCHAPTER)
							{
								this.InstantiateTodayMainChapterAssignment (TodayAssList [i]);
							}
							else
							{
								this.InstantiateTodayNormalAssignment (TodayAssList [i].EntryId);
							}

							// The two timed contents are matched by exact name string rather than
							// by id. The countdown starts only when entries remain.
							if (TodayAssList [i].Name == "안쿠의 무덤")
							{
								// The row is found by the name i + 1, so it is found only when
								// that entry's EntryId equals its list position plus one.
								Transform selecteObj = gameObject.GetComponent<Transform>().Find("PopupBackground/Display0/Scroll View/List/" + (i + 1));
								int enterCnt = SetTodayAssignmentCount (TodayAssList [i].EntryId);

								if(enterCnt != 0)
								{
									m_txtAnkouTombTime = selecteObj.Find ("setButtonTime/timeText").GetComponent<Text> ();
									StartCoroutine (UpdateAnkouTomb (selecteObj));
								}
							}

							if (TodayAssList [i].Name == "산체르코 호")
							{
								Transform selecteObj = gameObject.GetComponent<Transform>().Find("PopupBackground/Display0/Scroll View/List/" + (i + 1));
								int enterCnt = SetTodayAssignmentCount (TodayAssList [i].EntryId);

								if(enterCnt != 0)
								{
									m_txtTradeShipTime = selecteObj.Find ("setButtonTime/timeText").GetComponent<Text> ();
									StartCoroutine (UpdateTradeShip (selecteObj));
								}
							}
						}
					}

					// The two extra shortcut rows are appended after the task rows, and only when
					// their menu is activated.
					if (m_GameUI.IsMenuActivated (36))
						this.InstantiateIllustAndEssenceExchange (MoveType.Illustrate);

					if (m_GameUI.IsMenuActivated (51))
						this.InstantiateIllustAndEssenceExchange (MoveType.EssenceExchange);
				}
			}
			break;

		case 1:
			{
				m_trnfPastAss = Instantiate (Config.instance.LoadBundleAsset<GameObject> ("gui_assignment", "Display1")).transform;
				trnfObj = m_trnfPastAss.GetComponent<RectTransform> ();
				trnfObj.SetParent (m_trnfBg);
				trnfObj.name = "Display1";
				trnfObj.anchoredPosition3D = new Vector3 (0, 0, 0);
				trnfObj.offsetMin = new Vector2 (0, 0);
				trnfObj.offsetMax = new Vector2 (0, 0);
				trnfObj.localScale = new Vector3 (1f, 1f, 1f);
				trnfObj.localEulerAngles = new Vector3 (0f, 0f, 0f);

				InitPastAssignment ();

				m_trnfPastAss.Find ("Display0/Scrollbar").GetComponent<Scrollbar> ().value = 0;

				// Unlike the Today case, every Past entry type other than tradition and main
				// chapter is skipped. The empty-state text is shown only if no row was built.
				if (m_PastAssParent.childCount == 0) 
				{
					m_trnfPastAss.Find ("Display0/Text").gameObject.SetActive (false);

					for (int i = 0; i < PastAssList.Count; ++i)
					{
						if (PastAssList [i].LastTaskRewardType == (int)Config.LastTaskType.TRADITION)
						{
							this.InstantiatePastTraditionAssignment (PastAssList [i]);
						}
						else if (PastAssList [i].LastTaskRewardType == (int)Config.LastTaskType.MAINCHAPTER)
						{
							this.InstantiatePastMainChapterAssignment (PastAssList [i].EntryId);
						}
					}

					if (m_trnfPastAss.Find ("Display0/Scroll View/List").childCount == 0)
					{
						m_trnfPastAss.Find ("Display0/Text").gameObject.SetActive (true);
						m_trnfPastAss.Find ("Display0/Text").GetComponent<Text> ().text = Config.instance.Dic ["A25_TXT_037"];
					}
				}

				// Both total panels are rebuilt by GetTotalRewardFee, which at this point finds no
				// checked row and leaves both costs at zero.
				m_trnfPastAss.Find ("Display1/Scrollbar").GetComponent<Scrollbar> ().value = 1f;
				m_trnfPastAss.Find ("Display2/Scrollbar").GetComponent<Scrollbar> ().value = 1f;

				GetTotalRewardFee ();
			}
			break;
		}
	}
	#region 오늘의 업무
	/// <summary>
	/// Caches the row container, sets the empty and drop-down captions, wires the drop-down button
	/// to toggle the Template, and fills the Template with one item per RewardType.
	/// </summary>
	private void InitTodayAssignment()
	{
		m_TodayAssParent = m_trnfTodayAss.Find ("Scroll View/List");

		m_trnfTodayAss.Find ("Text").GetComponent<Text> ().text = Config.instance.Dic ["A25_TXT_025"];
		m_trnfTodayAss.Find ("DropMenu/Label").GetComponent<Text> ().text = Config.instance.Dic ["A25_BTN_016"];

		m_trnfTodayAss.Find ("DropMenu").GetComponent<Button> ().onClick.AddListener (delegate
		{
			ActiveDropMenuContent();
		});

		this.InitTemplate ();
	}

	/// <summary>
	/// Builds one Today row for a tradition entry. The reward is the entry of
	/// TaskTraditionRewardList whose Tradition matches the selected character. Up to three reward
	/// slots are added, one per nonzero RewardDiv, in the order Div1, Div2, Div3.
	/// </summary>
	private void InstantiateTodayTraditionAssignment(TaskEntry assignment)
	{
		TaskTraditionReward reward = assignment.TaskTraditionRewardList.Find (a => a.Tradition == Config.instance.SelectedPlayCharacter.Tradition);

		MoveType moveType = MoveType.ExpDungeon;
		int		 entryCount = 0;

		entryCount = SetTodayAssignmentCount (assignment.EntryId);
		moveType = SetTodayAssignmentMoveType (assignment.EntryId);

		// No row appears for content with no entries left. Counts are clamped at zero, so this
		// test catches every exhausted case.
		if(entryCount <= 0)
			return;

		GameObject obj = Instantiate (Config.instance.LoadBundleAsset<GameObject> ("gui_assignment", "Assignment_Today"));
		RectTransform trnfObj = obj.GetComponent<RectTransform> ();
		trnfObj.SetParent (m_TodayAssParent);
		trnfObj.name = assignment.EntryId.ToString();
		trnfObj.anchoredPosition3D = new Vector3(0, 0, 0);
		trnfObj.localScale = new Vector3(1f, 1f, 1f);
		trnfObj.localEulerAngles = new Vector3(0f, 0f, 0f);

		trnfObj.Find ("ImageTitle/Text").GetComponent<Text> ().text = assignment.Name;
		trnfObj.Find ("setButtonTime/Button/Text").GetComponent<Text> ().text = Config.instance.Dic ["A25_BTN_015"];

		trnfObj.Find ("Image/Text0").GetComponent<Text> ().text = Config.instance.Dic ["A25_TXT_010"];
		trnfObj.Find ("Image/Text1").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A25_TXT_011"], entryCount);

		// moveType is captured per row, so each button keeps its own target. The popup is closed
		// before navigating.
		trnfObj.Find ("setButtonTime/Button").GetComponent<Button> ().onClick.AddListener (delegate
		{
			m_GameUI.CloseAssignmentPopup();
			this.MoveImmediately(moveType);
		});

		// Each RewardDiv value is the slot Type code, for example 3 for gold; 0 means no slot.
		if (assignment.RewardDiv1 != 0)
			this.InstantiateTodayTraditionAssRewardSlot (assignment.RewardDiv1, reward, trnfObj.Find ("List"), assignment.TaskRewardItemList);
		if (assignment.RewardDiv2 != 0)
			this.InstantiateTodayTraditionAssRewardSlot (assignment.RewardDiv2, reward, trnfObj.Find ("List"), assignment.TaskRewardItemList);
		if (assignment.RewardDiv3 != 0)
			this.InstantiateTodayTraditionAssRewardSlot (assignment.RewardDiv3, reward, trnfObj.Find ("List"), assignment.TaskRewardItemList);
	}

	/// <summary>
	/// Same row layout as the tradition builder, but the reward row is picked by chapter. It uses
	/// the character's current MainQuest chapter when one exists, and otherwise
	/// LastCompletedMainChapterId.
	/// </summary>
	private void InstantiateTodayMainChapterAssignment(TaskEntry assignment)
	{
		TaskMainChapterReward reward = null;

		if (Config.instance.SelectedPlayCharacter.MainQuest != null)
			reward = assignment.TaskMainChapterRewardList.Find (a => a.MainChapterId == Config.instance.SelectedPlayCharacter.MainQuest.ChapterId);
		else
			reward = assignment.TaskMainChapterRewardList.Find (a => a.MainChapterId == Config.instance.SelectedPlayCharacter.LastCompletedMainChapterId);

		MoveType moveType = MoveType.ExpDungeon;
		int		 entryCount = 0;

		entryCount = SetTodayAssignmentCount (assignment.EntryId);
		moveType = SetTodayAssignmentMoveType (assignment.EntryId);

		if (entryCount <= 0)
			return;

		GameObject obj = Instantiate (Config.instance.LoadBundleAsset<GameObject> ("gui_assignment", "Assignment_Today"));
		RectTransform trnfObj = obj.GetComponent<RectTransform> ();
		trnfObj.SetParent (m_TodayAssParent);
		trnfObj.name = assignment.EntryId.ToString();
		trnfObj.anchoredPosition3D = new Vector3(0, 0, 0);
		trnfObj.localScale = new Vector3(1f, 1f, 1f);
		trnfObj.localEulerAngles = new Vector3(0f, 0f, 0f);

		trnfObj.Find ("ImageTitle/Text").GetComponent<Text> ().text = assignment.Name;
		trnfObj.Find ("setButtonTime/Button/Text").GetComponent<Text> ().text = Config.instance.Dic ["A25_BTN_015"];

		// Entry 14 uses a different pair of captions around its count; every other entry uses the
		// common pair.
		if (assignment.EntryId == 14)
		{
			trnfObj.Find ("Image/Text0").GetComponent<Text> ().text = Config.instance.Dic ["A25_TXT_038"];
			trnfObj.Find ("Image/Text1").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A25_TXT_039"], entryCount);
		}
		else
		{
			trnfObj.Find ("Image/Text0").GetComponent<Text> ().text = Config.instance.Dic ["A25_TXT_010"];
			trnfObj.Find ("Image/Text1").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A25_TXT_011"], entryCount);
		}

		trnfObj.Find ("setButtonTime/Button").GetComponent<Button> ().onClick.AddListener (delegate
		{
			m_GameUI.CloseAssignmentPopup();
			this.MoveImmediately(moveType);
		});

		// Only Type codes 1 to 3 fill in a value in InstantiateTodayMainChapterAssRewardSlot;
		// other codes leave the icon path empty.
		if (assignment.RewardDiv1 != 0)
			this.InstantiateTodayMainChapterAssRewardSlot (assignment.RewardDiv1, reward, trnfObj.Find ("List"));
		if (assignment.RewardDiv2 != 0)
			this.InstantiateTodayMainChapterAssRewardSlot (assignment.RewardDiv2, reward, trnfObj.Find ("List"));
		if (assignment.RewardDiv3 != 0)
			this.InstantiateTodayMainChapterAssRewardSlot (assignment.RewardDiv3, reward, trnfObj.Find ("List"));
	}

	/// <summary>
	/// Builds a row for an entry whose rewards come from TaskRewardItemList. It looks the entry up
	/// again by id in TodayAssList.
	/// </summary>
	private void InstantiateTodayNormalAssignment(int AssId)
	{
		TaskEntry assignment = TodayAssList.Find (a => a.EntryId == AssId);

		List<TaskRewardItem> list = assignment.TaskRewardItemList;

		MoveType moveType = this.SetTodayAssignmentMoveType (AssId);
		int entryCount = SetTodayAssignmentCount (AssId);

		// Tested with == 0 here, which matches the <= 0 tests elsewhere because
		// SetTodayAssignmentCount never returns a negative value.
		if (entryCount == 0)
			return;

		GameObject obj = Instantiate (Config.instance.LoadBundleAsset<GameObject> ("gui_assignment", "Assignment_Today"));
		RectTransform trnfObj = obj.GetComponent<RectTransform> ();
		trnfObj.SetParent (m_TodayAssParent);
		trnfObj.name = assignment.EntryId.ToString ();
		trnfObj.anchoredPosition3D = new Vector3 (0, 0, 0);
		trnfObj.localScale = new Vector3 (1f, 1f, 1f);
		trnfObj.localEulerAngles = new Vector3 (0f, 0f, 0f);

		trnfObj.Find ("ImageTitle/Text").GetComponent<Text> ().text = assignment.Name;
		trnfObj.Find ("setButtonTime/Button/Text").GetComponent<Text> ().text = Config.instance.Dic ["A25_BTN_015"];

		trnfObj.Find ("Image/Text0").GetComponent<Text> ().text = Config.instance.Dic ["A25_TXT_010"];
		trnfObj.Find ("Image/Text1").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A25_TXT_011"], entryCount);

		trnfObj.Find ("setButtonTime/Button").GetComponent<Button> ().onClick.AddListener (delegate
		{
			m_GameUI.CloseAssignmentPopup ();
			this.MoveImmediately (moveType);
		});

		// One slot is created per item and per nonzero RewardDiv. For example, 2 items and two
		// nonzero divs give 4 slots, and the Type code has no effect on them.
		for (int i = 0; i < list.Count; i++)
		{
			if (assignment.RewardDiv1 != 0)
				this.InstantiateTodayNormalAssRewardSlot (assignment.RewardDiv1, list [i], trnfObj.Find ("List"));
			if (assignment.RewardDiv2 != 0)
				this.InstantiateTodayNormalAssRewardSlot (assignment.RewardDiv2, list [i], trnfObj.Find ("List"));
			if (assignment.RewardDiv3 != 0)
				this.InstantiateTodayNormalAssRewardSlot (assignment.RewardDiv3, list [i], trnfObj.Find ("List"));
		}
	}

	//해당 컨텐츠 입장까지 남은 횟수
	private int SetTodayAssignmentCount(int EntryId)
	{
		// The id must exist in TodayAssList, because the switch reads the found entry's EntryId.
		// Each case returns 0 while its menu is not activated; otherwise it returns the allowance
		// minus today's plays. Ids without a case also return 0.
		TaskEntry assignment = TodayAssList.Find (a => a.EntryId == EntryId);

		int nCnt = 0;

		switch (assignment.EntryId)
		{
		case 1:
			{
				if (!m_GameUI.IsMenuActivated (24))
					nCnt = 0;
				else
					nCnt = Config.instance.ExpDungeonList [0].EnterCount - Config.instance.ExpDungeonList [0].PlayCount;
			}
			break;

		// Rounds left come from the current round number. For example, with DailyQuestRoundCount
		// 10 and CurrentRound.No 4, three rounds are done and 7 remain. A missing quest or round
		// gives 0.
		case 2:
			{
				if (Config.instance.SelectedPlayCharacter.DailyQuest == null)
					nCnt = 0;
				else if (Config.instance.SelectedPlayCharacter.DailyQuest.CurrentRound == null || !m_GameUI.IsMenuActivated (15))
					nCnt = 0;
				else
					nCnt = Config.instance.GameConfig.DailyQuestRoundCount - (Config.instance.SelectedPlayCharacter.DailyQuest.CurrentRound.No - 1);
			}
			break;

		case 3:
			{
				if (!m_GameUI.IsMenuActivated (13))
					nCnt = 0;
				else
				{
					int addTombCount = 0;

					// VIP characters get extra tomb entries added to the allowance. For example,
					// EnterCount 2, an extra 1 and PlayCount 1 give 2.
					if (Config.instance.SelectedPlayCharacter.VIPLevel > 0)
						addTombCount = Config.instance.SelectedPlayCharacter.GetMyVIPLevel ().AdditionalTombEnterCount;
					
					nCnt = Config.instance.AnkouTomb.EnterCount + addTombCount - Config.instance.AnkouTomb.PlayCount;
				}
			}
			break;

		case 4:
			{
				if (!m_GameUI.IsMenuActivated (14))
					nCnt = 0;
				else
				{
					int addTradeShipCount = 0;

					if (Config.instance.SelectedPlayCharacter.VIPLevel > 0)
						addTradeShipCount = Config.instance.SelectedPlayCharacter.GetMyVIPLevel ().AdditionalTradeShipEnterCount;
					
					nCnt = Config.instance.TradeShip.EnterCount + addTradeShipCount - Config.instance.TradeShip.PlayCount;
				}
			}
			break;

		case 5:
			{
				if (Config.instance.SelectedPlayCharacter.SuppressionQuest == null)
					nCnt = 0;
				else if (Config.instance.SelectedPlayCharacter.SuppressionQuest.CurrentRound == null || !m_GameUI.IsMenuActivated (16))
					nCnt = 0;
				else
					nCnt = Config.instance.GameConfig.SuppressionQuestRoundCount - (Config.instance.SelectedPlayCharacter.SuppressionQuest.CurrentRound.No - 1);
			}
			break;

		case 6:
			{
				if (!m_GameUI.IsMenuActivated (25))
					nCnt = 0;
				else
					nCnt = Config.instance.GoldDungeonList [0].EnterCount - Config.instance.GoldDungeonList [0].PlayCount;
			}
			break;

		case 7:
			{
				if (!m_GameUI.IsMenuActivated (26))
					nCnt = 0;
				else
					nCnt = Config.instance.CursedDock.EnterCount - Config.instance.CursedDock.PlayCount;
			}
			break;

		case 8:
			{
				if (!m_GameUI.IsMenuActivated (27))
					nCnt = 0;
				else
					nCnt = 0;
			}
			break;

		case 9:
			{
				if (!m_GameUI.IsMenuActivated (28))
					nCnt = 0;
				else
					nCnt = 0;
			}
			break;
			
		// Ids 10 to 12 share one calculation over every story dungeon in every continent.
		case 10:
		case 11:
		case 12:
			{
				if (!m_GameUI.IsMenuActivated (1))
					nCnt = 0;
				else
				{
					StoryDungeon storyDungeon = null;

					int			 nStoryCnt = 0;
					int			 nStoryPlayCnt = 0;

					for (int i = 0; i < Config.instance.ContinentList.Count; ++i)
					{
						for (int j = 0; j < Config.instance.ContinentList [i].StoryDungeonList.Count; ++j)
						{
							storyDungeon = Config.instance.ContinentList [i].StoryDungeonList [j];

							// A dungeon counts only when its RequiredMainQuestId is strictly below
							// the character's MainQuestId. Each counted dungeon adds 3 entries,
							// and its plays are capped at 3.
							if (storyDungeon.RequiredMainQuestId < Config.instance.SelectedPlayCharacter.MainQuestId)
							{
								nStoryCnt += 3;
								nStoryPlayCnt += storyDungeon.PlayCount < 3 ? storyDungeon.PlayCount : 3;
							}
						}

						// Set after each continent from the running sums, so the final value
						// covers all continents. For example, two counted dungeons with 1 and 5
						// plays give 6 − (1 + 3) = 2.
						nCnt = nStoryCnt - nStoryPlayCnt;
					}
				}
			}
			break;

		case 13:
			{
				if (!m_GameUI.IsMenuActivated (20))
					nCnt = 0;
				else
					nCnt = Config.instance.BossAnnihilation.MaxPlayCount - Config.instance.BossAnnihilation.PlayCount;
			}
			break;

		case 14:
			{
				// The count is RemainTime divided by 60 and truncated, so 150 gives 2 and 59 gives
				// 0, which hides the row.
				if (!m_GameUI.IsMenuActivated (23))
					nCnt = 0;
				else
					nCnt = (int)(Config.instance.ActualTraining.RemainTime / 60f);
			}
			break;

		case 15:
			{
				if (!m_GameUI.IsMenuActivated (21))
					nCnt = 0;
				else
					nCnt = Config.instance.Arena.MaxPlayCount - Config.instance.Arena.PlayCount;
			}
			break;

		case 16:
			{
				if (!m_GameUI.IsMenuActivated (45))
					nCnt = 0;
				else
					nCnt = Config.instance.SecretChamber.EnterCount - Config.instance.SecretChamber.PlayCount;
			}
			break;

		case 17:
			{
				if (!m_GameUI.IsMenuActivated (44))
					nCnt = 0;
				else
					nCnt = Config.instance.FallenCity.EnterCount - Config.instance.FallenCity.PlayCount;
			}
			break;

		case 18:
			{
				if (!m_GameUI.IsMenuActivated (8))
					nCnt = 0;
				else
				{
					int vipFOHCount = 0;

					if (Config.instance.SelectedPlayCharacter.VIPLevel > 0)
						vipFOHCount = Config.instance.SelectedPlayCharacter.GetMyVIPLevel ().FieldOfHonorBuyLimitCount;
					
					// Free challenges plus the VIP buy limit, minus both free and VIP plays. For
					// example, 5 + 2 − 5 − 1 gives 1.
					nCnt = Config.instance.FOH.FreeChallengeCount + vipFOHCount - Config.instance.FOH.FreePlayCount - Config.instance.FOH.VipPlayCount;
				}
			}
			break;

		// The mining count is returned directly from GameConfig, with nothing subtracted.
		case 19:
			{
				if (!m_GameUI.IsMenuActivated (22))
					nCnt = 0;
				else
					nCnt = Config.instance.GameConfig.GouthanMineMiningCount;
			}
			break;

		case 20:
			{
				if (!m_GameUI.IsMenuActivated (21))
					nCnt = 0;
				else
					nCnt = Config.instance.TeamBattlefield.MaxPlayCount - Config.instance.TeamBattlefield.PlayCount;
			}
			break;

		case 21:
			{
				if (!m_GameUI.IsMenuActivated (21))
					nCnt = 0;
				else
				{
					// A character with no guild gets the full MaxPlayCount; the Past-tab
					// counterpart returns 0 in that case.
					if (Config.instance.SelectedPlayCharacter.Guild == null)
						nCnt = Config.instance.GuildBattlefield.MaxPlayCount;
					else
						nCnt = Config.instance.GuildBattlefield.MaxPlayCount - Config.instance.GuildBattlefield.PlayCount;
				}
			}
			break;

		case 22:
			{
				if (!m_GameUI.IsMenuActivated (53))
					nCnt = 0;
				else
					nCnt = Config.instance.TournamentArenaTrial.MaxPlayCount - Config.instance.TournamentArenaTrial.PlayCount;
			}
			break;
		}

		// The clamp keeps overspent allowances from producing negative counts in the row text or
		// tests.
		if (nCnt < 0)
			nCnt = 0;

		return nCnt;
	}

	/// <summary>
	/// Maps an entry id to the shortcut destination. Every case falls back to ExpDungeon when its
	/// condition fails, so such a button opens the daily dungeon.
	/// </summary>
	private MoveType SetTodayAssignmentMoveType(int EntryId)
	{
		TaskEntry assignment = TodayAssList.Find (a => a.EntryId == EntryId);

		MoveType moveType = MoveType.ExpDungeon;

		switch (assignment.EntryId)
		{
		case 1:
			{
				if (m_GameUI.IsMenuActivated (24))
					moveType = MoveType.ExpDungeon;
			}
			break;

		case 2:
			{
				if (Config.instance.SelectedPlayCharacter.DailyQuest != null)
				{
					// Either a current round or an activated menu is enough here, whereas the
					// count uses a stricter test.
					if (Config.instance.SelectedPlayCharacter.DailyQuest.CurrentRound != null || m_GameUI.IsMenuActivated (15))
						moveType = MoveType.DailyQuest;
				}
			}
			break;

		case 3:
			{
				if (m_GameUI.IsMenuActivated (13))
					moveType = MoveType.AnkouTomb;
			}
			break;

		case 4:
			{
				if (m_GameUI.IsMenuActivated (14))
					moveType = MoveType.TradeShip;
			}
			break;

		case 5:
			{
				if (Config.instance.SelectedPlayCharacter.SuppressionQuest != null)
				{
					if (Config.instance.SelectedPlayCharacter.SuppressionQuest.CurrentRound != null || m_GameUI.IsMenuActivated (16))
						moveType = MoveType.SuppresionQuest;
				}
			}
			break;

		case 6:
			{
				if (m_GameUI.IsMenuActivated (25))
					moveType = MoveType.GoldDungeon;
			}
			break;

		case 7:
			{
				if (m_GameUI.IsMenuActivated (26))
					moveType = MoveType.CursedDock;
			}
			break;

		case 8:
			{
				if (m_GameUI.IsMenuActivated (27))
					moveType = MoveType.BubbleDungeon;
			}
			break;

		case 9:
			{
				if(!m_GameUI.IsMenuActivated(28))
					moveType = MoveType.SaintTreeDungeon;
			}
			break;

		// The three story ids share the single StoryDungeon destination.
		case 10:
		case 11:
		case 12:
			{
				if (m_GameUI.IsMenuActivated (1))
					moveType = MoveType.StoryDungeon;
			}
			break;

		case 13:
			{
				if (m_GameUI.IsMenuActivated (20))
					moveType = MoveType.BossDungeon;
			}
			break;

		case 14:
			{
				if (m_GameUI.IsMenuActivated (23))
					moveType = MoveType.ActualTraining;
			}
			break;

		case 15:
			{
				if (m_GameUI.IsMenuActivated (21))
					moveType = MoveType.Arena;
			}
			break;

		case 16:
			{
				if (m_GameUI.IsMenuActivated (45))
					moveType = MoveType.SecretChamber;
			}
			break;

		case 17:
			{
				if (m_GameUI.IsMenuActivated (44))
					moveType = MoveType.FallenCity;
			}
			break;

		case 18:
			{
				if (m_GameUI.IsMenuActivated (8))
					moveType = MoveType.FieldOfHonor;
			}
			break;

		case 19:
			{
				if (m_GameUI.IsMenuActivated (22))
					moveType = MoveType.GouthanMine;
			}
			break;

		// Team and guild battlefields share the BattleField destination and the menu check.
		case 20:
		case 21:
			{
				if (m_GameUI.IsMenuActivated (21))
					moveType = MoveType.BattleField;
			}
			break;

		case 22:
			{
				if (m_GameUI.IsMenuActivated (53))
					moveType = MoveType.TournamentArena;
			}
			break;
		}

		return moveType;
	}

	/// <summary>
	/// Builds a shortcut-only row for the Illustrate or EssenceExchange popup, with a title and
	/// button but no count text or reward slots.
	/// </summary>
	private void InstantiateIllustAndEssenceExchange(MoveType moveType)
	{
		GameObject obj = Instantiate (Config.instance.LoadBundleAsset<GameObject> ("gui_assignment", "Assignment_Today"));
		RectTransform trnfObj = obj.GetComponent<RectTransform> ();

		if (moveType == MoveType.Illustrate)
			trnfObj.Find ("ImageTitle/Text").GetComponent<Text> ().text = Config.instance.Dic ["A19_NAME_001"];
		else if (moveType == MoveType.EssenceExchange)
			trnfObj.Find ("ImageTitle/Text").GetComponent<Text> ().text = Config.instance.Dic ["A19_NAME_002"];

		trnfObj.SetParent (m_TodayAssParent);
		// Named by the MoveType integer, so these rows are named 17 and 18.
		trnfObj.name = ((int)moveType).ToString ();
		trnfObj.anchoredPosition3D = new Vector3 (0, 0, 0);
		trnfObj.localScale = new Vector3 (1f, 1f, 1f);
		trnfObj.localEulerAngles = new Vector3 (0f, 0f, 0f);

		trnfObj.Find ("setButtonTime/Button/Text").GetComponent<Text> ().text = Config.instance.Dic ["A25_BTN_015"];

		trnfObj.Find ("setButtonTime/Button").GetComponent<Button> ().onClick.AddListener (delegate
		{
			m_GameUI.CloseAssignmentPopup ();
			this.MoveImmediately (moveType);
		});
	}
	#endregion
	#region 지난 업무
	/// <summary>
	/// Caches the Past page's containers and wires both purchase buttons. Each button shows a toast
	/// instead of opening the popup when its total list has no slots or no row is checked.
	/// </summary>
	private void InitPastAssignment()
	{
		m_trnfGoldRewardSV = m_trnfPastAss.Find ("Display1/Scroll View/Contents");
		m_trnfDiaRewardSV = m_trnfPastAss.Find ("Display2/Scroll View/Contents");

		m_PastAssParent = m_trnfPastAss.Find ("Display0/Scroll View/List");

		m_GoldRewardParent = m_trnfGoldRewardSV.Find ("List");
		m_DiaRewardParent = m_trnfDiaRewardSV.Find ("List");

		m_trnfPastAss.Find ("Buttons/Button0/Text").GetComponent<Text> ().text = Config.instance.Dic ["A25_BTN_022"];
		m_trnfPastAss.Find ("Buttons/Button1/Text").GetComponent<Text> ().text = Config.instance.Dic ["A25_BTN_023"];

		m_trnfGoldRewardSV.Find ("Image/Text").GetComponent<Text> ().text = Config.instance.Dic ["A25_TXT_023"];
		m_trnfDiaRewardSV.Find ("Image/Text").GetComponent<Text> ().text = Config.instance.Dic ["A25_TXT_024"];

		m_trnfPastAss.Find ("Buttons/Button0").GetComponent<Button> ().onClick.AddListener (delegate
		{
			if (m_trnfGoldRewardSV.Find ("List").childCount == 0 || selectedEntryId.Count == 0)
				m_GameUI.DisplayToastMessage (Config.instance.Dic ["A25_TXT_026"],0 , ToastPosition.Center);
			else
				OpenMsgPopup(PopupType.GOLD);
		});

		m_trnfPastAss.Find ("Buttons/Button1").GetComponent<Button> ().onClick.AddListener (delegate
		{
			if (m_trnfDiaRewardSV.Find ("List").childCount == 0 || selectedEntryId.Count == 0)
				m_GameUI.DisplayToastMessage (Config.instance.Dic ["A25_TXT_026"],0 , ToastPosition.Center);
			else
				OpenMsgPopup(PopupType.DIA);
		});
	}

	/// <summary>
	/// Runs once, when the message popup is first created. Close and cancel are wired here; the
	/// confirm button gets its listener on each open, because it depends on the popup type.
	/// </summary>
	private void InitMessagePopup()
	{
		m_trnfMsgPopup.Find ("ImageTitle/Text").GetComponent<Text> ().text = Config.instance.Dic ["A25_NAME_003"];

		m_trnfMsgPopup.Find ("Buttons/Button0/Text").GetComponent<Text> ().text = Config.instance.Dic ["A25_BTN_027"];
		m_trnfMsgPopup.Find ("Buttons/Button1/Text").GetComponent<Text> ().text = Config.instance.Dic ["A25_BTN_028"];

		m_trnfMsgPopup.Find ("ButtonClose").GetComponent<Button> ().onClick.AddListener (delegate
		{
			this.CloseMsgPopup();
		});

		m_trnfMsgPopup.Find ("Buttons/Button1").GetComponent<Button> ().onClick.AddListener (delegate
		{
			this.CloseMsgPopup();
		});
	}

	/// <summary>
	/// Runs once, when the alarm popup is first created. Confirm calls CheckMyWealth(GOLD) again,
	/// which now passes the first check because m_bUseUnOwnGold is set. Cancel and close reset that
	/// flag through CloseAlarmPopup.
	/// </summary>
	private void InitAlarmPopup()
	{
		m_trnfAlarmPopup.Find ("ImageTitle/Text").GetComponent<Text> ().text = Config.instance.Dic ["A25_NAME_003"];
		m_trnfAlarmPopup.Find ("ImageBg/Text").GetComponent<Text> ().text = Config.instance.Dic ["A25_TXT_027"];

		m_trnfAlarmPopup.Find ("Buttons/Button0/Text").GetComponent<Text> ().text = Config.instance.Dic ["A25_BTN_027"];
		m_trnfAlarmPopup.Find ("Buttons/Button1/Text").GetComponent<Text> ().text = Config.instance.Dic ["A25_BTN_028"];

		m_trnfAlarmPopup.Find ("ButtonClose").GetComponent<Button> ().onClick.AddListener (delegate
		{
			this.CloseAlarmPopup();
		});

		m_trnfAlarmPopup.Find ("Buttons/Button0").GetComponent<Button> ().onClick.AddListener (delegate
		{
			CheckMyWealth(PopupType.GOLD);
		});
		m_trnfAlarmPopup.Find ("Buttons/Button1").GetComponent<Button> ().onClick.AddListener (delegate
		{
			this.CloseAlarmPopup();
		});
	}

	/// <summary>
	/// Adds one drop-down item per filter, each named by its RewardType integer. The ALL caption is
	/// wrapped in a colour tag.
	/// </summary>
	private void InitTemplate()
	{
		this.InstantiateDropDownMenu (RewardType.ALL, "<color=#FFD52CFF>" + Config.instance.Dic ["A25_BTN_016"] + "</color>");
		this.InstantiateDropDownMenu (RewardType.EXP, Config.instance.Dic ["A25_BTN_017"]);
		this.InstantiateDropDownMenu (RewardType.DIA, Config.instance.Dic ["A25_BTN_019"]);
		this.InstantiateDropDownMenu (RewardType.GOLD, Config.instance.Dic ["A25_BTN_018"]);
		this.InstantiateDropDownMenu (RewardType.MATERIAL, Config.instance.Dic ["A25_BTN_020"]);
		this.InstantiateDropDownMenu (RewardType.EQUIPMENT, Config.instance.Dic ["A25_BTN_021"]);
		this.InstantiateDropDownMenu (RewardType.ACHIEVEMENT, Config.instance.Dic ["A25_BTN_031"]);
		this.InstantiateDropDownMenu (RewardType.FAME, Config.instance.Dic ["A25_BTN_032"]);
		this.InstantiateDropDownMenu (RewardType.BEAD, Config.instance.Dic ["A25_BTN_034"]);
		this.InstantiateDropDownMenu (RewardType.ORICALCUM, Config.instance.Dic ["A25_BTN_037"]);
		this.InstantiateDropDownMenu (RewardType.ORB, Config.instance.Dic ["A25_BTN_035"]);
		this.InstantiateDropDownMenu (RewardType.ESSENCE, Config.instance.Dic ["A25_BTN_036"]);
		this.InstantiateDropDownMenu (RewardType.MAGICPOWDER, Config.instance.Dic ["A25_BTN_039"]);
	}

	/// <summary>
	/// Flips the Template's visibility, so one call opens the drop-down and the next closes it.
	/// </summary>
	private void ActiveDropMenuContent()
	{
		m_trnfTodayAss.Find ("Template").gameObject.SetActive (!m_trnfTodayAss.Find ("Template").gameObject.activeSelf);
	}

	/// <summary>
	/// Creates the message popup on first use under SmallPopup and reuses it afterwards. Each open
	/// fills it from the chosen total panel: caption, label, cost icon, cost text and a cloned copy
	/// of that panel's reward List.
	/// </summary>
	private void OpenMsgPopup(PopupType type)
	{
		if (m_trnfMsgPopup == null)
		{
			GameObject obj = Instantiate (Config.instance.LoadBundleAsset<GameObject> ("gui_assignment", "PopupMessage"));

			m_trnfMsgPopup = obj.transform.Find ("PopupBackground");

			RectTransform trnfObj = m_trnfMsgPopup.parent.GetComponent<RectTransform>();
			trnfObj.name = "PopupMessage";
			trnfObj.SetParent (transform.Find ("SmallPopup"));

			trnfObj.anchoredPosition3D = new Vector3 (0, 0, 0);
			trnfObj.offsetMin = new Vector2 (0, 0);
			trnfObj.offsetMax = new Vector2 (0, 0);
			trnfObj.localScale = new Vector3 (1f, 1f, 1f);
			trnfObj.localEulerAngles = new Vector3 (0f, 0f, 0f);

			InitMessagePopup ();
		}
		else
			m_trnfMsgPopup.parent.gameObject.SetActive (true);

		Transform ImageBgSV = m_trnfMsgPopup.Find ("ImageBg/Scroll View/Contents");
		switch (type)
		{
		case PopupType.GOLD:
			{
				// A new listener is added on every open; CloseMsgPopup removes it, so only one
				// payment handler is attached at a time.
				m_trnfMsgPopup.Find ("Buttons/Button0").GetComponent<Button> ().onClick.AddListener (delegate
				{
					CheckMyWealth(PopupType.GOLD);
				});

				ImageBgSV.Find ("Text").GetComponent<Text> ().text = m_trnfGoldRewardSV.Find ("ImageTitle/Text").GetComponent<Text> ().text;
				ImageBgSV.Find ("Image/Text").GetComponent<Text> ().text = m_trnfGoldRewardSV.Find ("Image/Text").GetComponent<Text> ().text;
				ImageBgSV.Find ("Image/Image/Image").GetComponent<Image> ().sprite = m_trnfGoldRewardSV.Find ("Image/Image/Image").GetComponent<Image> ().sprite;
				ImageBgSV.Find ("Image/Image/Text").GetComponent<Text> ().text = m_trnfGoldRewardSV.Find ("Image/Image/Text").GetComponent<Text> ().text;

				// The clone's parent is set before it is renamed to List, so Instantiate's default
				// name does not stay on it.
				RectTransform trnfObj = Instantiate(m_trnfGoldRewardSV.Find ("List").GetComponent<RectTransform> ());
				trnfObj.SetParent(ImageBgSV);
				// Putting the clone last keeps it after the caption and cost objects inside
				// Contents.
				trnfObj.SetAsLastSibling();
				trnfObj.name = "List";
				trnfObj.anchoredPosition3D = new Vector3 (0, 0, 0);
				trnfObj.localScale = new Vector3 (1f, 1f, 1f);
				trnfObj.localEulerAngles = new Vector3 (0f, 0f, 0f);
			}
			break;

		case PopupType.DIA:
			{
				m_trnfMsgPopup.Find ("Buttons/Button0").GetComponent<Button> ().onClick.AddListener (delegate
				{
					CheckMyWealth(PopupType.DIA);
				});

				ImageBgSV.Find ("Text").GetComponent<Text> ().text = m_trnfDiaRewardSV.Find ("ImageTitle/Text").GetComponent<Text> ().text;
				ImageBgSV.Find ("Image/Text").GetComponent<Text> ().text = m_trnfDiaRewardSV.Find ("Image/Text").GetComponent<Text> ().text;
				ImageBgSV.Find ("Image/Image/Image").GetComponent<Image> ().sprite = m_trnfDiaRewardSV.Find ("Image/Image/Image").GetComponent<Image> ().sprite;
				ImageBgSV.Find ("Image/Image/Text").GetComponent<Text> ().text = m_trnfDiaRewardSV.Find ("Image/Image/Text").GetComponent<Text> ().text;

				RectTransform trnfObj = Instantiate(m_trnfDiaRewardSV.Find ("List").GetComponent<RectTransform> ());
				trnfObj.SetParent(ImageBgSV);
				trnfObj.SetAsLastSibling();
				trnfObj.name = "List";
				trnfObj.anchoredPosition3D = new Vector3 (0, 0, 0);
				trnfObj.localScale = new Vector3 (1f, 1f, 1f);
				trnfObj.localEulerAngles = new Vector3 (0f, 0f, 0f);
			}
			break;
		}
	}

	/// <summary>
	/// Resets the scroll and removes the confirm listener so the next open starts clean. It then
	/// destroys the cloned List; Destroy takes effect at the end of the frame. The popup is hidden
	/// rather than destroyed.
	/// </summary>
	private void CloseMsgPopup()
	{
		m_trnfMsgPopup.Find ("ImageBg").Find ("Scrollbar").GetComponent<Scrollbar> ().value = 1;
		m_trnfMsgPopup.Find ("Buttons/Button0").GetComponent<Button> ().onClick.RemoveAllListeners ();

		Destroy (m_trnfMsgPopup.Find ("ImageBg/Scroll View/Contents").Find ("List").gameObject);
		m_trnfMsgPopup.parent.gameObject.SetActive (false);
	}

	/// <summary>
	/// Lazily creates the alarm popup under SmallPopup, or shows it again if it already exists.
	/// </summary>
	private void OpenAlarmPopup()
	{
		if (m_trnfAlarmPopup == null)
		{
			GameObject obj = Instantiate (Config.instance.LoadBundleAsset<GameObject> ("gui_assignment", "PopupAlarm"));
			m_trnfAlarmPopup = obj.transform.Find ("PopupBackground");

			RectTransform trnfObj = m_trnfAlarmPopup.parent.GetComponent<RectTransform>();
			trnfObj.name = "PopupAlarm";
			trnfObj.SetParent (transform.Find ("SmallPopup"));

			trnfObj.anchoredPosition3D = new Vector3 (0, 0, 0);
			trnfObj.offsetMin = new Vector2 (0, 0);
			trnfObj.offsetMax = new Vector2 (0, 0);
			trnfObj.localScale = new Vector3 (1f, 1f, 1f);
			trnfObj.localEulerAngles = new Vector3 (0f, 0f, 0f);

			InitAlarmPopup ();
		}
		else
			m_trnfAlarmPopup.parent.gameObject.SetActive (true);
	}

	/// <summary>
	/// Hides the alarm if it exists. Clearing m_bUseUnOwnGold makes the next gold purchase run the
	/// owned-gold check again.
	/// </summary>
	private void CloseAlarmPopup()
	{
		if(m_trnfAlarmPopup != null)
			m_trnfAlarmPopup.parent.gameObject.SetActive (false);

		m_bUseUnOwnGold = false;
	}

	/// <summary>
	/// Writes the character's Dia and owned gold to the header using the n0 format, which groups
	/// thousands: 12345 is shown as 12,345.
	/// </summary>
	private void UpdateMyWealth()
	{
		m_trnfBg.Find ("TextDia/Text").GetComponent<Text> ().text = Config.instance.SelectedPlayCharacter.Dia.ToString ("n0");
		m_trnfBg.Find ("TextGold/Text").GetComponent<Text> ().text = Config.instance.SelectedPlayCharacter.OwnGold.ToString ("n0");
	}

	/// <summary>
	/// Public refresh for the Past page after rewards are received. It removes rows whose entry now
	/// has ReceivedEntryId &gt; 0, then updates wealth, closes both popups, recomputes totals and
	/// the notice mark, and shows the empty text if nothing is left.
	/// </summary>
	public void UpdatePastAssignment()
	{
		Transform parent = m_trnfBg.Find ("Display1/Display0/Scroll View/List");
		int cnt = parent.childCount;

		// At least one row must exist, because the last child's name gives the highest id to scan.
		// Rows are added in PastAssList order, and ids above that name are not visited.
		int lastIdx = int.Parse (parent.GetChild (cnt - 1).name);
		// Rows are found by name, from 0 up to and including the last id; ids that have no row are
		// skipped.
		for (int i = 0; i <= lastIdx; ++i)
		{
			if (parent.Find (i.ToString ()) != null)
			{
				int entryId = int.Parse (parent.Find (i.ToString ()).name);
				TaskEntry assignment = PastAssList.Find (a => a.EntryId == entryId);

				if (assignment.ReceivedEntryId > 0)
				{
					// DestroyImmediate removes the row at once, so the childCount reads in
					// GetTotalRewardFee and the empty test below already see it gone.
					DestroyImmediate (parent.Find (i.ToString ()).gameObject);
					selectedEntryId.Remove (entryId);
				}
			}
		}

		this.UpdateMyWealth ();
		this.CloseMsgPopup ();
		this.CloseAlarmPopup ();

		// Recomputing after the removals drops the destroyed rows from both totals and from
		// selectedEntryId.
		this.GetTotalRewardFee ();
		this.UpdatePastTab ();

		if (m_PastAssParent.childCount == 0)
		{
			m_trnfPastAss.Find ("Display0/Text").gameObject.SetActive (true);
			m_trnfPastAss.Find ("Display0/Text").GetComponent<Text> ().text = Config.instance.Dic ["A25_TXT_037"];
		}
	}

	/// <summary>
	/// Despite the name, nothing is destroyed. Each known total slot is hidden when its accumulator
	/// is zero and shown otherwise. Slots persist between recalculations, so a slot that got no
	/// value in this pass would otherwise keep showing its old sum.
	/// </summary>
	private void DestroyAllRewardSlot(Transform ParentObj)
	{
		if (ParentObj.Find (RewardType.EXP.ToString ()) != null && m_nExpRewards == 0)
		{
			ParentObj.Find (RewardType.EXP.ToString ()).gameObject.SetActive (false);
		}
		else if(ParentObj.Find (RewardType.EXP.ToString ()) != null)
			ParentObj.Find (RewardType.EXP.ToString ()).gameObject.SetActive (true);

		if (ParentObj.Find (RewardType.GOLD.ToString ()) != null && m_nGoldRewards == 0)
		{
			ParentObj.Find (RewardType.GOLD.ToString ()).gameObject.SetActive (false);
		}
		else if(ParentObj.Find (RewardType.GOLD.ToString ()) != null)
			ParentObj.Find (RewardType.GOLD.ToString ()).gameObject.SetActive (true);

		if (ParentObj.Find (RewardType.DIA.ToString ()) != null && m_nDiaRewards == 0)
		{
			ParentObj.Find (RewardType.DIA.ToString ()).gameObject.SetActive (false);
		}
		else if(ParentObj.Find (RewardType.DIA.ToString ()) != null)
			ParentObj.Find (RewardType.DIA.ToString ()).gameObject.SetActive (true);

		if (ParentObj.Find (RewardType.FAME.ToString ()) != null && m_nFameRewards == 0)
		{
			ParentObj.Find (RewardType.FAME.ToString ()).gameObject.SetActive (false);
		}
		else if(ParentObj.Find (RewardType.FAME.ToString ()) != null)
			ParentObj.Find (RewardType.FAME.ToString ()).gameObject.SetActive (true);

		if (ParentObj.Find (RewardType.ACHIEVEMENT.ToString ()) != null && m_nAChieveRewards == 0)
		{
			ParentObj.Find (RewardType.ACHIEVEMENT.ToString ()).gameObject.SetActive (false);
		}
		else if(ParentObj.Find (RewardType.ACHIEVEMENT.ToString ()) != null)
			ParentObj.Find (RewardType.ACHIEVEMENT.ToString ()).gameObject.SetActive (true);

		if (ParentObj.Find (RewardType.BEAD.ToString ()) != null && m_nBeadPowder == 0)
		{
			ParentObj.Find (RewardType.BEAD.ToString ()).gameObject.SetActive (false);
		}
		else if(ParentObj.Find (RewardType.BEAD.ToString ()) != null)
			ParentObj.Find (RewardType.BEAD.ToString ()).gameObject.SetActive (true);

		if (ParentObj.Find (RewardType.ESSENCE.ToString ()) != null && m_nStarEssence == 0)
		{
			ParentObj.Find (RewardType.ESSENCE.ToString ()).gameObject.SetActive (false);
		}
		else if(ParentObj.Find (RewardType.ESSENCE.ToString ()) != null)
			ParentObj.Find (RewardType.ESSENCE.ToString ()).gameObject.SetActive (true);

		if (ParentObj.Find (RewardType.MAGICPOWDER.ToString ()) != null && m_nMagicPowder == 0)
		{
			ParentObj.Find (RewardType.MAGICPOWDER.ToString ()).gameObject.SetActive (false);
		}
		else if(ParentObj.Find (RewardType.MAGICPOWDER.ToString ()) != null)
			ParentObj.Find (RewardType.MAGICPOWDER.ToString ()).gameObject.SetActive (true);
	}

	/// <summary>
	/// Two passes over the checked past rows, one per panel. Each pass adds the row's per-count
	/// cost times the row's count to that panel's cost. For each positive reward it either creates
	/// a named slot or adds to the existing one. The gold pass also collects the selected ids and
	/// counts the checked rows.
	/// </summary>
	private void GetTotalRewardFee()
	{
		int nCnt = 0;
		int nSelAssId = 0;

		m_nCostOfGold = 0;
		m_nCostofDia = 0;

		// Selection is rebuilt from the toggles every time, so ids of unchecked rows drop out.
		selectedEntryId.Clear ();

		m_nExpRewards = 0;
		m_nGoldRewards = 0;
		m_nDiaRewards = 0;
		m_nFameRewards = 0;
		m_nAChieveRewards = 0;
		m_nBeadPowder = 0;
		m_nStarEssence = 0;
		m_nMagicPowder = 0;

		// Slot lookup by name depends on InstantiateTotalRewardSlot naming each slot after its
		// RewardType.
		Transform goldListObj = m_trnfGoldRewardSV.Find ("List");

		for (int i = 0; i < m_PastAssParent.childCount; ++i)
		{
			if (m_PastAssParent.GetChild (i).GetComponent<Toggle> ().isOn)
			{
				nSelAssId = int.Parse (m_PastAssParent.GetChild (i).name);

				TaskEntry assignment = PastAssList.Find (a => a.EntryId == nSelAssId);

				// A row can carry both a tradition reward and a chapter reward; each one found is
				// added, and a missing one is skipped.
				TaskTraditionReward traditionReward= assignment.TaskTraditionRewardList.Find (a => a.Tradition == Config.instance.SelectedPlayCharacter.Tradition);

				TaskMainChapterReward mainChapterReward = null;
				if (Config.instance.SelectedPlayCharacter.MainQuest != null)
					mainChapterReward = assignment.TaskMainChapterRewardList.Find (a => a.MainChapterId == Config.instance.SelectedPlayCharacter.MainQuest.ChapterId);
				else
					mainChapterReward = assignment.TaskMainChapterRewardList.Find (a => a.MainChapterId == Config.instance.SelectedPlayCharacter.LastCompletedMainChapterId);

				if (traditionReward != null)
				{
					// Gold cost is TotalGoldPerCount times the remaining count. For example, 200
					// per count and a count of 3 adds 600.
					m_nCostOfGold += traditionReward.TotalGoldPerCount * this.SetPastAssignmentCount (nSelAssId);

					if (traditionReward.OwnGold > 0)
					{
						// On first sight the slot is created with the full value, and
						// AddValueToExistRewardPrefab inside it books 75%. Later rows add 75% of
						// their value to the same slot. For example, two rows with 1000 each show
						// 750, then 1,500.
						if (goldListObj.Find (RewardType.GOLD.ToString ()) == null)
							this.InstantiateTotalRewardSlot (RewardType.GOLD, traditionReward.OwnGold * this.SetPastAssignmentCount (nSelAssId), ParentType.GOLD);
						else
							goldListObj.Find (RewardType.GOLD.ToString ()).transform.Find ("Text").GetComponent<Text> ().text = this.AddValueToExistRewardPrefab (RewardType.GOLD, traditionReward.OwnGold * this.SetPastAssignmentCount (nSelAssId), ParentType.GOLD).ToString ("n0");
					}

					if (traditionReward.AchievePoint > 0)
					{
						if (goldListObj.Find (RewardType.ACHIEVEMENT.ToString ()) == null)
							this.InstantiateTotalRewardSlot (RewardType.ACHIEVEMENT, traditionReward.AchievePoint * this.SetPastAssignmentCount (nSelAssId), ParentType.GOLD);
						else
							goldListObj.Find (RewardType.ACHIEVEMENT.ToString ()).transform.Find ("Text").GetComponent<Text> ().text = this.AddValueToExistRewardPrefab (RewardType.ACHIEVEMENT, traditionReward.AchievePoint * this.SetPastAssignmentCount (nSelAssId), ParentType.GOLD).ToString ("n0");
					}

					if (traditionReward.FamePoint > 0)
					{
						if (goldListObj.Find (RewardType.FAME.ToString ()) == null)
							this.InstantiateTotalRewardSlot (RewardType.FAME, traditionReward.FamePoint * this.SetPastAssignmentCount (nSelAssId), ParentType.GOLD);
						else
							goldListObj.Find (RewardType.FAME.ToString ()).transform.Find ("Text").GetComponent<Text> ().text = this.AddValueToExistRewardPrefab (RewardType.FAME, traditionReward.FamePoint * this.SetPastAssignmentCount (nSelAssId), ParentType.GOLD).ToString ("n0");
					}

					if (traditionReward.Exp > 0)
					{
						if (goldListObj.Find (RewardType.EXP.ToString ()) == null)
							this.InstantiateTotalRewardSlot (RewardType.EXP, traditionReward.Exp * this.SetPastAssignmentCount (nSelAssId), ParentType.GOLD);
						else
							goldListObj.Find (RewardType.EXP.ToString ()).transform.Find ("Text").GetComponent<Text> ().text = this.AddValueToExistRewardPrefab (RewardType.EXP, (long)traditionReward.Exp * (long)this.SetPastAssignmentCount (nSelAssId), ParentType.GOLD).ToString ("n0");
					}

					if (traditionReward.BeadPowder > 0)
					{
						if (goldListObj.Find (RewardType.BEAD.ToString ()) == null)
							this.InstantiateTotalRewardSlot (RewardType.BEAD, traditionReward.BeadPowder * this.SetPastAssignmentCount (nSelAssId), ParentType.GOLD);
						else
							goldListObj.Find (RewardType.BEAD.ToString ()).transform.Find ("Text").GetComponent<Text> ().text = this.AddValueToExistRewardPrefab (RewardType.BEAD, traditionReward.BeadPowder * this.SetPastAssignmentCount (nSelAssId), ParentType.GOLD).ToString ("n0");
					}

					if (traditionReward.StarEssence > 0)
					{
						if (goldListObj.Find (RewardType.ESSENCE.ToString ()) == null)
							this.InstantiateTotalRewardSlot (RewardType.ESSENCE, traditionReward.StarEssence * this.SetPastAssignmentCount (nSelAssId), ParentType.GOLD);
						else
							goldListObj.Find (RewardType.ESSENCE.ToString ()).transform.Find ("Text").GetComponent<Text> ().text = this.AddValueToExistRewardPrefab (RewardType.ESSENCE, traditionReward.StarEssence * this.SetPastAssignmentCount (nSelAssId), ParentType.GOLD).ToString ("n0");
					}

					if (traditionReward.MagicPowder > 0)
					{
						if (goldListObj.Find (RewardType.MAGICPOWDER.ToString ()) == null)
							this.InstantiateTotalRewardSlot (RewardType.MAGICPOWDER, traditionReward.MagicPowder * this.SetPastAssignmentCount (nSelAssId), ParentType.GOLD);
						else
							goldListObj.Find (RewardType.MAGICPOWDER.ToString ()).transform.Find ("Text").GetComponent<Text> ().text = this.AddValueToExistRewardPrefab (RewardType.MAGICPOWDER, traditionReward.MagicPowder * this.SetPastAssignmentCount (nSelAssId), ParentType.GOLD).ToString ("n0");
					}
				}

				if (mainChapterReward != null)
				{
					m_nCostOfGold += mainChapterReward.TotalGoldPerCount * this.SetPastAssignmentCount (nSelAssId);

					if (mainChapterReward.OwnGold > 0)
					{
						if (goldListObj.Find (RewardType.GOLD.ToString ()) == null)
							this.InstantiateTotalRewardSlot (RewardType.GOLD, mainChapterReward.OwnGold * this.SetPastAssignmentCount (nSelAssId), ParentType.GOLD);
						else
							goldListObj.Find (RewardType.GOLD.ToString ()).transform.Find ("Text").GetComponent<Text> ().text = this.AddValueToExistRewardPrefab (RewardType.GOLD, mainChapterReward.OwnGold * this.SetPastAssignmentCount (nSelAssId), ParentType.GOLD).ToString ("n0");
					}

					if (mainChapterReward.OwnDia > 0)
					{
						if (goldListObj.Find (RewardType.DIA.ToString ()) == null)
							this.InstantiateTotalRewardSlot (RewardType.DIA, mainChapterReward.OwnDia * this.SetPastAssignmentCount (nSelAssId), ParentType.GOLD);
						else
							goldListObj.Find (RewardType.DIA.ToString ()).transform.Find ("Text").GetComponent<Text> ().text = this.AddValueToExistRewardPrefab (RewardType.DIA, mainChapterReward.OwnDia * this.SetPastAssignmentCount (nSelAssId), ParentType.GOLD).ToString ("n0");
					}

					if (mainChapterReward.Exp > 0)
					{
						if (goldListObj.Find (RewardType.EXP.ToString ()) == null)
							this.InstantiateTotalRewardSlot (RewardType.EXP, mainChapterReward.Exp * this.SetPastAssignmentCount (nSelAssId), ParentType.GOLD);
						else
							goldListObj.Find (RewardType.EXP.ToString ()).transform.Find ("Text").GetComponent<Text> ().text = this.AddValueToExistRewardPrefab (RewardType.EXP, mainChapterReward.Exp * this.SetPastAssignmentCount (nSelAssId), ParentType.GOLD).ToString ("n0");
					}
				}

				nCnt++;
				selectedEntryId.Add (nSelAssId);
			}
		}
		// Hides any gold-panel slot that got nothing in this pass. It must run before the
		// accumulators are zeroed for the Dia pass.
		this.DestroyAllRewardSlot (goldListObj);

		// Accumulators restart at zero so the Dia pass does not include the gold-pass sums.
		m_nExpRewards = 0;
		m_nGoldRewards = 0;
		m_nDiaRewards = 0;
		m_nFameRewards = 0;
		m_nAChieveRewards = 0;
		m_nBeadPowder = 0;
		m_nStarEssence = 0;
		m_nMagicPowder = 0;

		// The second pass repeats the same walk for the Dia panel. Values are booked at full rate,
		// and UnOwnDiaPerCount feeds the Dia cost.
		Transform DiaListObj = m_trnfDiaRewardSV.Find ("List");
		for (int i = 0; i < m_PastAssParent.childCount; ++i)
		{
			if (m_PastAssParent.GetChild (i).GetComponent<Toggle> ().isOn)
			{
				nSelAssId = int.Parse (m_PastAssParent.GetChild (i).name);

				TaskEntry assignment = PastAssList.Find (a => a.EntryId == nSelAssId);

				TaskTraditionReward traditionReward = assignment.TaskTraditionRewardList.Find (a => a.Tradition == Config.instance.SelectedPlayCharacter.Tradition);

				TaskMainChapterReward mainChapterReward = null;
				if (Config.instance.SelectedPlayCharacter.MainQuest != null)
					mainChapterReward = assignment.TaskMainChapterRewardList.Find (a => a.MainChapterId == Config.instance.SelectedPlayCharacter.MainQuest.ChapterId);
				else
					mainChapterReward = assignment.TaskMainChapterRewardList.Find (a => a.MainChapterId == Config.instance.SelectedPlayCharacter.LastCompletedMainChapterId);
				
				if (traditionReward != null)
				{
					// For example, 5 Dia per count with a count of 3 adds 15 to the Dia cost.
					m_nCostofDia += traditionReward.UnOwnDiaPerCount * this.SetPastAssignmentCount (nSelAssId);

					if (traditionReward.OwnGold > 0)
					{
						if (DiaListObj.Find (RewardType.GOLD.ToString ()) == null)
							this.InstantiateTotalRewardSlot (RewardType.GOLD, traditionReward.OwnGold * this.SetPastAssignmentCount (nSelAssId), ParentType.DIA);
						else
							DiaListObj.Find (RewardType.GOLD.ToString ()).transform.Find ("Text").GetComponent<Text> ().text = this.AddValueToExistRewardPrefab (RewardType.GOLD, traditionReward.OwnGold * this.SetPastAssignmentCount (nSelAssId), ParentType.DIA).ToString ("n0");
					}

					if (traditionReward.AchievePoint > 0)
					{
						if (DiaListObj.Find (RewardType.ACHIEVEMENT.ToString ()) == null)
							this.InstantiateTotalRewardSlot (RewardType.ACHIEVEMENT, traditionReward.AchievePoint * this.SetPastAssignmentCount (nSelAssId), ParentType.DIA);
						else
							DiaListObj.Find (RewardType.ACHIEVEMENT.ToString ()).transform.Find ("Text").GetComponent<Text> ().text = this.AddValueToExistRewardPrefab (RewardType.ACHIEVEMENT, traditionReward.AchievePoint * this.SetPastAssignmentCount (nSelAssId), ParentType.DIA).ToString ("n0");
					}

					if (traditionReward.FamePoint > 0)
					{
						if (DiaListObj.Find (RewardType.FAME.ToString ()) == null)
							this.InstantiateTotalRewardSlot (RewardType.FAME, traditionReward.FamePoint * this.SetPastAssignmentCount (nSelAssId), ParentType.DIA);
						else
							DiaListObj.Find (RewardType.FAME.ToString ()).transform.Find ("Text").GetComponent<Text> ().text = this.AddValueToExistRewardPrefab (RewardType.FAME, traditionReward.FamePoint * this.SetPastAssignmentCount (nSelAssId), ParentType.DIA).ToString ("n0");
					}

					if (traditionReward.Exp > 0)
					{
						if (DiaListObj.Find (RewardType.EXP.ToString ()) == null)
							this.InstantiateTotalRewardSlot (RewardType.EXP, traditionReward.Exp * this.SetPastAssignmentCount (nSelAssId), ParentType.DIA);
						else
							DiaListObj.Find (RewardType.EXP.ToString ()).transform.Find ("Text").GetComponent<Text> ().text = this.AddValueToExistRewardPrefab (RewardType.EXP, (long)traditionReward.Exp * (long)this.SetPastAssignmentCount (nSelAssId), ParentType.DIA).ToString ("n0");
					}

					if (traditionReward.BeadPowder > 0)
					{
						if (DiaListObj.Find (RewardType.BEAD.ToString ()) == null)
							this.InstantiateTotalRewardSlot (RewardType.BEAD, traditionReward.BeadPowder * this.SetPastAssignmentCount (nSelAssId), ParentType.DIA);
						else
							DiaListObj.Find (RewardType.BEAD.ToString ()).transform.Find ("Text").GetComponent<Text> ().text = this.AddValueToExistRewardPrefab (RewardType.BEAD, traditionReward.BeadPowder * this.SetPastAssignmentCount (nSelAssId), ParentType.DIA).ToString ("n0");
					}

					if (traditionReward.StarEssence > 0)
					{
						if (DiaListObj.Find (RewardType.ESSENCE.ToString ()) == null)
							this.InstantiateTotalRewardSlot (RewardType.ESSENCE, traditionReward.StarEssence * this.SetPastAssignmentCount (nSelAssId), ParentType.DIA);
						else
							DiaListObj.Find (RewardType.ESSENCE.ToString ()).transform.Find ("Text").GetComponent<Text> ().text = this.AddValueToExistRewardPrefab (RewardType.ESSENCE, traditionReward.StarEssence * this.SetPastAssignmentCount (nSelAssId), ParentType.DIA).ToString ("n0");
					}

					if (traditionReward.MagicPowder > 0)
					{
						if (DiaListObj.Find (RewardType.MAGICPOWDER.ToString ()) == null)
							this.InstantiateTotalRewardSlot (RewardType.MAGICPOWDER, traditionReward.MagicPowder * this.SetPastAssignmentCount (nSelAssId), ParentType.DIA);
						else
							DiaListObj.Find (RewardType.MAGICPOWDER.ToString ()).transform.Find ("Text").GetComponent<Text> ().text = this.AddValueToExistRewardPrefab (RewardType.MAGICPOWDER, traditionReward.MagicPowder * this.SetPastAssignmentCount (nSelAssId), ParentType.DIA).ToString ("n0");
					}
				}

				if (mainChapterReward != null)
				{
					m_nCostofDia += mainChapterReward.UnOwnDiaPerCount * this.SetPastAssignmentCount (nSelAssId);

					if (mainChapterReward.OwnGold > 0)
					{
						if (DiaListObj.Find (RewardType.GOLD.ToString ()) == null)
							this.InstantiateTotalRewardSlot (RewardType.GOLD, mainChapterReward.OwnGold * this.SetPastAssignmentCount (nSelAssId), ParentType.DIA);
						else
							DiaListObj.Find (RewardType.GOLD.ToString ()).transform.Find ("Text").GetComponent<Text> ().text = this.AddValueToExistRewardPrefab (RewardType.GOLD, mainChapterReward.OwnGold * this.SetPastAssignmentCount (nSelAssId), ParentType.DIA).ToString ("n0");
					}

					if (mainChapterReward.OwnDia > 0)
					{
						if (DiaListObj.Find (RewardType.DIA.ToString ()) == null)
							this.InstantiateTotalRewardSlot (RewardType.DIA, mainChapterReward.OwnDia * this.SetPastAssignmentCount (nSelAssId), ParentType.DIA);
						else
							DiaListObj.Find (RewardType.DIA.ToString ()).transform.Find ("Text").GetComponent<Text> ().text = this.AddValueToExistRewardPrefab (RewardType.DIA, mainChapterReward.OwnDia * this.SetPastAssignmentCount (nSelAssId), ParentType.DIA).ToString ("n0");
					}

					if (mainChapterReward.Exp > 0)
					{
						if (DiaListObj.Find (RewardType.EXP.ToString ()) == null)
							this.InstantiateTotalRewardSlot (RewardType.EXP, mainChapterReward.Exp * this.SetPastAssignmentCount (nSelAssId), ParentType.DIA);
						else
							DiaListObj.Find (RewardType.EXP.ToString ()).transform.Find ("Text").GetComponent<Text> ().text = this.AddValueToExistRewardPrefab (RewardType.EXP, mainChapterReward.Exp * this.SetPastAssignmentCount (nSelAssId), ParentType.DIA).ToString ("n0");
					}
				}
			}
		}
		this.DestroyAllRewardSlot (DiaListObj);

		// nCnt counts only the checked rows, so one pair of captions is shown when every row is
		// checked and another pair otherwise.
		if (nCnt >= m_PastAssParent.childCount)
		{
			m_trnfGoldRewardSV.Find ("ImageTitle/Text").GetComponent<Text> ().text = Config.instance.Dic ["A25_TXT_017"];
			m_trnfDiaRewardSV.Find ("ImageTitle/Text").GetComponent<Text> ().text = Config.instance.Dic ["A25_TXT_018"];
		}	
		else
		{
			m_trnfGoldRewardSV.Find ("ImageTitle/Text").GetComponent<Text> ().text = Config.instance.Dic ["A25_TXT_013"];
			m_trnfDiaRewardSV.Find ("ImageTitle/Text").GetComponent<Text> ().text = Config.instance.Dic ["A25_TXT_014"];
		}

		// Both cost labels use n0 formatting and show 0 when nothing is checked.
		m_trnfGoldRewardSV.Find ("Image/Image/Text").GetComponent<Text> ().text = m_nCostOfGold.ToString ("n0");
		m_trnfDiaRewardSV.Find ("Image/Image/Text").GetComponent<Text> ().text = m_nCostofDia.ToString ("n0");
	}

	/// <summary>
	/// Adds value to the accumulator for the type and returns the new total for the slot text. The
	/// Dia panel adds the full value; the gold panel adds 75%, truncated, so 1001 adds 750. A type
	/// without a case adds nothing and returns 0.
	/// </summary>
	private long AddValueToExistRewardPrefab(RewardType type, long value, ParentType pType)
	{
		long res = 0;

		if (pType == ParentType.DIA)
		{
			switch (type)
			{
			case RewardType.EXP:
				m_nExpRewards += value;
				res = m_nExpRewards;
				break;

			case RewardType.GOLD:
				m_nGoldRewards += value;
				res = m_nGoldRewards;
				break;

			case RewardType.DIA:
				m_nDiaRewards += value;
				res = m_nDiaRewards;
				break;

			case RewardType.FAME:
				m_nFameRewards += value;
				res = m_nFameRewards;
				break;

			case RewardType.ACHIEVEMENT:
				m_nAChieveRewards += value;
				res = m_nAChieveRewards;
				break;

			case RewardType.BEAD:
				m_nBeadPowder += value;
				res = m_nBeadPowder;
				break;

			case RewardType.ESSENCE:
				m_nStarEssence += value;
				res = m_nStarEssence;
				break;

			case RewardType.MAGICPOWDER:
				m_nMagicPowder += value;
				res = m_nMagicPowder;
				break;
			}
		}
		else if(pType == ParentType.GOLD)
		{
			switch (type)
			{
			case RewardType.EXP:
				// The multiplication is done in float before the cast to long, so very large
				// values lose precision before truncation.
				m_nExpRewards += (long)(value * 0.75f);
				res = m_nExpRewards;
				break;

			case RewardType.GOLD:
				m_nGoldRewards += (long)(value * 0.75f);
				res = m_nGoldRewards;
				break;

			case RewardType.DIA:
				m_nDiaRewards += (long)(value * 0.75f);
				res = m_nDiaRewards;
				break;

			case RewardType.FAME:
				m_nFameRewards += (long)(value * 0.75f);
				res = m_nFameRewards;
				break;

			case RewardType.ACHIEVEMENT:
				m_nAChieveRewards += (long)(value * 0.75f);
				res = m_nAChieveRewards;
				break;

			case RewardType.BEAD:
				m_nBeadPowder += (long)(value * 0.75f);
				res = m_nBeadPowder;
				break;

			case RewardType.ESSENCE:
				m_nStarEssence += (long)(value * 0.75f);
				res = m_nStarEssence;
				break;

			case RewardType.MAGICPOWDER:
				m_nMagicPowder += (long)(value * 0.75f);
				res = m_nMagicPowder;
				break;
			}
		}
		return res;
	}

	/// <summary>
	/// Builds one checkable Past row for a tradition entry. Each reward slot shows the tradition
	/// value for a single count, not multiplied by the row's count.
	/// </summary>
	private void InstantiatePastTraditionAssignment(TaskEntry assignment)
	{
		TaskTraditionReward reward = assignment.TaskTraditionRewardList.Find (a => a.Tradition == Config.instance.SelectedPlayCharacter.Tradition);

		int entryCount = 0;
		entryCount = SetPastAssignmentCount (assignment.EntryId);

		// A zero count, for example an entry opened today or one already received, gives no row.
		if (entryCount == 0)
			return;

		GameObject obj = Instantiate (Config.instance.LoadBundleAsset<GameObject> ("gui_assignment", "Assignment_Past"));
		RectTransform trnfObj = obj.GetComponent<RectTransform> ();
		trnfObj.SetParent (m_PastAssParent);
		trnfObj.name = assignment.EntryId.ToString();
		trnfObj.anchoredPosition3D = new Vector3(0, 0, 0);
		trnfObj.localScale = new Vector3(1f, 1f, 1f);
		trnfObj.localEulerAngles = new Vector3(0f, 0f, 0f);

		// Any toggle change redraws the check mark and recomputes both totals.
		trnfObj.GetComponent<Toggle> ().onValueChanged.AddListener (delegate(bool value)
		{
			OnValueChangedPastAssignment (trnfObj.GetComponent<Toggle> ());
		});

		trnfObj.Find("ImageBg/ImageTitle/Text").GetComponent<Text>().text = assignment.Name;
		trnfObj.Find ("ImageBg/TextList/Text0").GetComponent<Text> ().text = Config.instance.Dic ["A25_TXT_012"];
		trnfObj.Find ("ImageBg/TextList/Text1").GetComponent<Text> ().text = entryCount.ToString();

		// The slot Type codes match the RewardType integers, so each slot gets the same icon and
		// size as the matching total slot.
		if (reward.Exp > 0)
			this.InstantiatePastAssRewardSlot (1, reward.Exp, trnfObj.Find ("ImageBg/RewardList"));
		if (reward.OwnGold > 0)
			this.InstantiatePastAssRewardSlot (3, reward.OwnGold, trnfObj.Find ("ImageBg/RewardList"));
		if (reward.AchievePoint > 0)
			this.InstantiatePastAssRewardSlot (6, reward.AchievePoint, trnfObj.Find ("ImageBg/RewardList"));
		if (reward.FamePoint > 0)
			this.InstantiatePastAssRewardSlot (7, reward.FamePoint, trnfObj.Find ("ImageBg/RewardList"));
		if (reward.BeadPowder > 0)
			this.InstantiatePastAssRewardSlot (8, reward.BeadPowder, trnfObj.Find ("ImageBg/RewardList"));

		if (reward.OwnDia > 0)
			this.InstantiatePastAssRewardSlot (2, reward.OwnDia, trnfObj.Find ("ImageBg/RewardList"));

		if (reward.StarEssence > 0)
			this.InstantiatePastAssRewardSlot (11, reward.StarEssence, trnfObj.Find ("ImageBg/RewardList"));
		if (reward.MagicPowder > 0)
			this.InstantiatePastAssRewardSlot (12, reward.MagicPowder, trnfObj.Find ("ImageBg/RewardList"));
	}

	/// <summary>
	/// Past row for a main-chapter entry. The reward is chosen by the current chapter or, when
	/// MainQuest is null, by LastCompletedMainChapterId; only exp, Dia and gold slots are shown.
	/// </summary>
	private void InstantiatePastMainChapterAssignment(int AssId)
	{
		TaskEntry assignment = PastAssList.Find (a => a.EntryId == AssId);

		TaskMainChapterReward reward = null;
		if (Config.instance.SelectedPlayCharacter.MainQuest != null)
			reward = assignment.TaskMainChapterRewardList.Find (a => a.MainChapterId == Config.instance.SelectedPlayCharacter.MainQuest.ChapterId);
		else
			reward = assignment.TaskMainChapterRewardList.Find (a => a.MainChapterId == Config.instance.SelectedPlayCharacter.LastCompletedMainChapterId);

		int entryCount = 0;
		entryCount = SetPastAssignmentCount (AssId);

		if (entryCount == 0)
			return;

		GameObject obj = Instantiate (Config.instance.LoadBundleAsset<GameObject> ("gui_assignment", "Assignment_Past"));
		RectTransform trnfObj = obj.GetComponent<RectTransform> ();
		trnfObj.SetParent (m_PastAssParent);
		trnfObj.name = AssId.ToString();
		trnfObj.anchoredPosition3D = new Vector3(0, 0, 0);
		trnfObj.localScale = new Vector3(1f, 1f, 1f);
		trnfObj.localEulerAngles = new Vector3(0f, 0f, 0f);

		trnfObj.GetComponent<Toggle> ().onValueChanged.AddListener (delegate(bool value)
		{
			OnValueChangedPastAssignment (trnfObj.GetComponent<Toggle> ());
		});

		trnfObj.Find("ImageBg/ImageTitle/Text").GetComponent<Text>().text = assignment.Name;
		trnfObj.Find ("ImageBg/TextList/Text0").GetComponent<Text> ().text = Config.instance.Dic ["A25_TXT_012"];
		trnfObj.Find ("ImageBg/TextList/Text1").GetComponent<Text> ().text = entryCount.ToString();

		if (reward.Exp > 0)
			this.InstantiatePastAssRewardSlot (1, reward.Exp, trnfObj.Find ("ImageBg/RewardList"));
		if (reward.OwnDia > 0)
			this.InstantiatePastAssRewardSlot (2, reward.OwnDia, trnfObj.Find ("ImageBg/RewardList"));
		if (reward.OwnGold > 0)
			this.InstantiatePastAssRewardSlot (3, reward.OwnGold, trnfObj.Find ("ImageBg/RewardList"));
	}

	/// <summary>
	/// Builds a checkable Past row with only its title and count, and no reward slots.
	/// </summary>
	private void InstantiatePastNormalAssignment(int AssId)
	{
		TaskEntry assignment = PastAssList.Find (a => a.EntryId == AssId);

		List<TaskRewardItem> list = assignment.TaskRewardItemList;

		int entryCount = 0;
		entryCount = SetPastAssignmentCount (AssId);

		if (entryCount == 0)
			return;

		GameObject obj = Instantiate (Config.instance.LoadBundleAsset<GameObject> ("gui_assignment", "Assignment_Past"));
		RectTransform trnfObj = obj.GetComponent<RectTransform> ();
		trnfObj.SetParent (m_PastAssParent);
		trnfObj.name = AssId.ToString();
		trnfObj.anchoredPosition3D = new Vector3(0, 0, 0);
		trnfObj.localScale = new Vector3(1f, 1f, 1f);
		trnfObj.localEulerAngles = new Vector3(0f, 0f, 0f);

		trnfObj.GetComponent<Toggle> ().onValueChanged.AddListener (delegate(bool value)
		{
			OnValueChangedPastAssignment (trnfObj.GetComponent<Toggle> ());
		});

		trnfObj.Find("ImageBg/ImageTitle/Text").GetComponent<Text>().text = assignment.Name;
		trnfObj.Find ("ImageBg/TextList/Text0").GetComponent<Text> ().text = Config.instance.Dic ["A25_TXT_012"];
		trnfObj.Find ("ImageBg/TextList/Text1").GetComponent<Text> ().text = entryCount.ToString();
	}

	//지난 업무에 넣기 전 보상 지급의 기준이 되는 (입장+완료)횟수
	private int SetPastAssignmentCount(int EntryId)
	{
		// The id must exist in PastAssList. Each case returns the allowance minus plays on the
		// last date, and 0 when the menu is inactive or the reward was already received. Ids 8 to
		// 12 have no case and return 0.
		TaskEntry assignment = PastAssList.Find (a => a.EntryId == EntryId);

		int nCnt = 0;

		// Only the date part is compared, so any time on the same server day counts as today.
		System.DateTime curServerTime = Config.instance.GameConfig.GetCurrentServerTime ().Date;

		// Entries with no open date, or opened on the current server day, have nothing to settle
		// yet.
		if (assignment.OpenDate.HasValue == false || curServerTime == assignment.OpenDate.Value.Date)
			return 0;

		switch (assignment.EntryId)
		{
		case 1:
			{
				if (!m_GameUI.IsMenuActivated (24))
					nCnt = 0;
				else
				{
					if (assignment.ReceivedEntryId == 0)
						nCnt = Config.instance.ExpDungeonList [0].EnterCount - Config.instance.ExpDungeonList [0].PlayCountOfLastDate;
					else
						nCnt = 0;
				}
			}
			break;

		case 2:
			{
				if (!m_GameUI.IsMenuActivated (15))
					nCnt = 0;
				else
				{
					// With no quest record for the last date, all rounds count as missed. A record
					// without a current round gives 0. Otherwise rounds minus (No − 1), so 10
					// rounds and round 4 give 7.
					if (assignment.ReceivedEntryId == 0)
					{
						if (Config.instance.SelectedPlayCharacter.DailyQuestOfLastDate == null)
							nCnt = Config.instance.GameConfig.DailyQuestRoundCount;
						else if (Config.instance.SelectedPlayCharacter.DailyQuestOfLastDate.CurrentRound == null)
							nCnt = 0;
						else
							nCnt = Config.instance.GameConfig.DailyQuestRoundCount - (Config.instance.SelectedPlayCharacter.DailyQuestOfLastDate.CurrentRound.No - 1);
					}
					else
						nCnt = 0;
				}
			}
			break;

		case 3:
			{
				if (!m_GameUI.IsMenuActivated (13))
					nCnt = 0;
				else
				{
					if (assignment.ReceivedEntryId == 0)
						nCnt = Config.instance.AnkouTomb.EnterCount - Config.instance.AnkouTomb.PlayCountOfLastDate;
					else
						nCnt = 0;
				}
			}
			break;

		case 4:
			{
				if (!m_GameUI.IsMenuActivated (14))
					nCnt = 0;
				else
				{
					if (assignment.ReceivedEntryId == 0)
						nCnt = Config.instance.TradeShip.EnterCount - Config.instance.TradeShip.PlayCountOfLastDate;
					else
						nCnt = 0;
				}
			}
			break;

		case 5:
			{
				if (!m_GameUI.IsMenuActivated (16))
					nCnt = 0;
				else
				{
					if (assignment.ReceivedEntryId == 0)
					{
						if (Config.instance.SelectedPlayCharacter.SuppressionQuestOfLastDate == null)
							nCnt = Config.instance.GameConfig.SuppressionQuestRoundCount;
						else if (Config.instance.SelectedPlayCharacter.SuppressionQuestOfLastDate.CurrentRound == null)
							nCnt = 0;
						else
							nCnt = Config.instance.GameConfig.SuppressionQuestRoundCount - (Config.instance.SelectedPlayCharacter.SuppressionQuestOfLastDate.CurrentRound.No - 1);
					}
					else
						nCnt = 0;
				}
			}
			break;

		case 6:
			{
				if (!m_GameUI.IsMenuActivated (25))
					nCnt = 0;
				else
				{
					if (assignment.ReceivedEntryId == 0)
						nCnt = Config.instance.GoldDungeonList [0].EnterCount - Config.instance.GoldDungeonList [0].PlayCountOfLastDate;
					else
						nCnt = 0;
				}
			}
			break;

		case 7:
			{
				if (!m_GameUI.IsMenuActivated (26))
					nCnt = 0;
				else
				{
					if (assignment.ReceivedEntryId == 0)
						nCnt = Config.instance.CursedDock.EnterCount - Config.instance.CursedDock.PlayCountOfLastDate;
					else
						nCnt = 0;
				}
			}
			break;

		case 13:
			{
				if (!m_GameUI.IsMenuActivated (20))
					nCnt = 0;
				else
				{
					if (assignment.ReceivedEntryId == 0)
						nCnt = Config.instance.BossAnnihilation.MaxPlayCount - Config.instance.BossAnnihilation.PlayCountOfLastDate;
					else
						nCnt = 0;
				}
			}
			break;

		case 14:
			{
				if (!m_GameUI.IsMenuActivated (23))
					nCnt = 0;
				else
				{
					if (assignment.ReceivedEntryId == 0)
					{
						// The count is 1 only when no turn was played on the last date and the
						// remaining time still equals the full available time; any use leaves it
						// at 0.
						if (Config.instance.ActualTraining.ActualTrainingTurnOfLastDate == 0 && Config.instance.ActualTraining.RemainingTimeOfLastDate == Config.instance.ActualTraining.AvailableTime) 
							nCnt = 1;
					}
					else
						nCnt = 0;
				}
			}
			break;

		case 15:
			{
				if (!m_GameUI.IsMenuActivated (21))
					nCnt = 0;
				else
				{
					if (assignment.ReceivedEntryId == 0)
						nCnt = Config.instance.Arena.MaxPlayCount - Config.instance.Arena.PlayCountOfLastDate; 
					else
						nCnt = 0;
				}
			}
			break;

		case 16:
			{
				if (!m_GameUI.IsMenuActivated (45))
					nCnt = 0;
				else
				{
					if (assignment.ReceivedEntryId == 0)
						nCnt = Config.instance.SecretChamber.EnterCount - Config.instance.SecretChamber.PlayCountOfLastDate; 
					else
						nCnt = 0;
				}
			}
			break;

		case 17:
			{
				if (!m_GameUI.IsMenuActivated (44))
					nCnt = 0;
				else
				{
					if (assignment.ReceivedEntryId == 0)
						nCnt = Config.instance.FallenCity.EnterCount - Config.instance.FallenCity.PlayCountOfLastDate; 
					else
						nCnt = 0;
				}
			}
			break;

		case 18:
			{
				if (!m_GameUI.IsMenuActivated (8))
					nCnt = 0;
				else
				{
					if (assignment.ReceivedEntryId == 0)
						nCnt = Config.instance.FOH.FreeChallengeCount - Config.instance.FOH.FreePlayCountOfLastDate;
					else
						nCnt = 0;
				}
			}
			break;

		case 19:
			{
				if (!m_GameUI.IsMenuActivated (22))
					nCnt = 0;
				else
				{
					if(assignment.ReceivedEntryId == 0)
						nCnt = Config.instance.GouthanMine.MiningCount - Config.instance.GouthanMine.MiningCountOfLastDate;
					else
						nCnt = 0;
				}
			}
			break;

		case 20:
			{
				if (!m_GameUI.IsMenuActivated (21))
					nCnt = 0;
				else
				{
					if (assignment.ReceivedEntryId == 0)
						nCnt = Config.instance.TeamBattlefield.MaxPlayCount - Config.instance.TeamBattlefield.PlayCountOfLastDate;
					else
						nCnt = 0;
				}
			}
			break;

		case 21:
			{
				if (!m_GameUI.IsMenuActivated (21))
					nCnt = 0;
				else
				{
					// Without a guild this returns 0, unlike the Today count, which shows the full
					// allowance.
					if (Config.instance.SelectedPlayCharacter.Guild == null)
						nCnt = 0;
					else if (assignment.ReceivedEntryId == 0)
						nCnt = Config.instance.GuildBattlefield.MaxPlayCount - Config.instance.GuildBattlefield.PlayCountOfLastDate;
					else
						nCnt = 0;
				}
			}
			break;

		case 22:
			{
				if (!m_GameUI.IsMenuActivated (53))
					nCnt = 0;
				else
				{
					if (assignment.ReceivedEntryId == 0)
						nCnt = Config.instance.TournamentArenaTrial.MaxPlayCount - Config.instance.TournamentArenaTrial.PlayCountOfLastDate;
					else
						nCnt = 0;
				}
			}
			break;
		}

		// Clamped so that plays above the allowance never produce a negative count.
		if (nCnt < 0)
			nCnt = 0;

		return nCnt;
 	}
	#endregion

	#region 오늘의 업무 지난 업무 공용 보상 프리팹 생성
	/// <summary>
	/// Builds one reward slot for a Today tradition row. Type picks the icon name, the RewardType
	/// used for sizing and the value shown. Codes 9 and 10 read item counts from list; an unknown
	/// code leaves the icon path empty.
	/// </summary>
	private void InstantiateTodayTraditionAssRewardSlot(int Type, TaskTraditionReward reward, Transform parentobj, List<TaskRewardItem> list)
	{
		GameObject obj = Instantiate (Config.instance.LoadBundleAsset<GameObject> ("gui_assignment", "Reward_Today"));
		RectTransform trnfObj = obj.GetComponent<RectTransform> ();
		trnfObj.SetParent (parentobj);
		trnfObj.name = "Reward";
		trnfObj.anchoredPosition3D = new Vector3(0f, 0f, 0f);
		trnfObj.localScale = new Vector3(1f, 1f, 1f);
		trnfObj.localEulerAngles = new Vector3(0f, 0f, 0f);

		string imgPath = string.Empty;
		RewardType rType = RewardType.ALL;

		switch (Type)
		{
		case 1:
			imgPath = "ico_exp_01";
			rType = RewardType.EXP;

			trnfObj.Find ("Text").GetComponent<Text> ().text = reward.Exp.ToString ("n0");
			break;

		case 2:
			imgPath = "ico_dia_02";
			rType = RewardType.DIA;

			trnfObj.Find ("Text").GetComponent<Text> ().text = reward.OwnDia.ToString ("n0");
			break;

		case 3:
			imgPath = "ico_gold_02";
			rType = RewardType.GOLD;

			trnfObj.Find ("Text").GetComponent<Text> ().text = reward.OwnGold.ToString ("n0");
			break;

		case 4:
			imgPath = "item_10001";
			rType = RewardType.MATERIAL;

			// Material always shows a count of 1, whatever the reward data holds.
			trnfObj.Find ("Text").GetComponent<Text> ().text = 1.ToString ("n0");
			break;

		case 6:
			imgPath = "ico_menu_02";
			rType = RewardType.ACHIEVEMENT;

			trnfObj.Find ("Text").GetComponent<Text> ().text = reward.AchievePoint.ToString ("n0");
			break;

		case 7:
			imgPath = "ico_menu_03";
			rType = RewardType.FAME;

			trnfObj.Find ("Text").GetComponent<Text> ().text = reward.FamePoint.ToString ("n0");
			break;

		case 8:
			imgPath = "item_40001";
			rType = RewardType.BEAD;

			trnfObj.Find ("Text").GetComponent<Text> ().text = reward.BeadPowder.ToString ("n0");
			break;

		case 9:
			imgPath = "item_10001";
			rType = RewardType.ORICALCUM;

			// Find returns null when the list has no item with this id, and Count is read from
			// that result.
			trnfObj.Find ("Text").GetComponent<Text> ().text = list.Find (a => a.ItemId == 10001).Count.ToString("n0");
			break;

		case 10:
			imgPath = "item_17001";
			rType = RewardType.ORB;

			trnfObj.Find ("Text").GetComponent<Text> ().text = list.Find (a => a.ItemId == 17001).Count.ToString("n0");
			break;

		case 11:
			imgPath = "item_30001";
			rType = RewardType.ESSENCE;

			trnfObj.Find ("Text").GetComponent<Text> ().text = reward.StarEssence.ToString ("n0");
			break;

		case 12:
			imgPath = "item_20016";
			rType = RewardType.MAGICPOWDER;

			trnfObj.Find ("Text").GetComponent<Text> ().text = reward.MagicPowder.ToString ("n0");
			break;
		}

		trnfObj.Find ("Logo").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_assignment", imgPath);
		this.SetImageSizeAndPos (trnfObj.Find("Logo").GetComponent<RectTransform>(), rType);
	}

	/// <summary>
	/// Main-chapter variant of the Today slot, covering only codes 1 to 3.
	/// </summary>
	private void InstantiateTodayMainChapterAssRewardSlot(int Type, TaskMainChapterReward reward, Transform parentobj)
	{
		GameObject obj = Instantiate (Config.instance.LoadBundleAsset<GameObject> ("gui_assignment", "Reward_Today"));
		RectTransform trnfObj = obj.GetComponent<RectTransform> ();
		trnfObj.SetParent (parentobj);
		trnfObj.name = "Reward";
		trnfObj.anchoredPosition3D = new Vector3(0f, 0f, 0f);
		trnfObj.localScale = new Vector3(1f, 1f, 1f);
		trnfObj.localEulerAngles = new Vector3(0f, 0f, 0f);

		string imgPath = string.Empty;
		RewardType rType = RewardType.ALL;

		switch (Type)
		{
		case 1:
			imgPath = "ico_exp_01";
			rType = RewardType.EXP;

			trnfObj.Find ("Text").GetComponent<Text> ().text = reward.Exp.ToString("n0");
			break;

		case 2:
			imgPath = "ico_dia_02";
			rType = RewardType.DIA;

			trnfObj.Find ("Text").GetComponent<Text> ().text = reward.OwnDia.ToString("n0");
			break;

		case 3:
			imgPath = "ico_gold_02";
			rType = RewardType.GOLD;

			trnfObj.Find ("Text").GetComponent<Text> ().text = reward.OwnGold.ToString("n0");
			break;
		}

		trnfObj.Find ("Logo").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_assignment", imgPath);
		this.SetImageSizeAndPos (trnfObj.Find("Logo").GetComponent<RectTransform>(), rType);
	}

	/// <summary>
	/// The Type argument isn't read: every slot uses the item's icon from the gui_items bundle,
	/// EQUIPMENT sizing and the item's own count.
	/// </summary>
	private void InstantiateTodayNormalAssRewardSlot(int Type, TaskRewardItem reward, Transform parentobj)
	{
		GameObject obj = Instantiate (Config.instance.LoadBundleAsset<GameObject> ("gui_assignment", "Reward_Today"));
		RectTransform trnfObj = obj.GetComponent<RectTransform> ();
		trnfObj.SetParent (parentobj);
		trnfObj.name = "Reward";
		trnfObj.anchoredPosition3D = new Vector3(0f, 0f, 0f);
		trnfObj.localScale = new Vector3(1f, 1f, 1f);
		trnfObj.localEulerAngles = new Vector3(0f, 0f, 0f);

		RewardType rType = RewardType.EQUIPMENT;

		trnfObj.Find ("Logo").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_items", "item_" + reward.ItemId);
		this.SetImageSizeAndPos (trnfObj.Find("Logo").GetComponent<RectTransform>(), rType);

		trnfObj.Find ("Text").GetComponent<Text> ().text = reward.Count.ToString ("n0");
	}

	/// <summary>
	/// Builds a Past reward slot with the given count. Passing true to SetImageSizeAndPos shifts
	/// the essence icon to its Past-row offset.
	/// </summary>
	private void InstantiatePastAssRewardSlot(int Type, int nCount, Transform parentobj)
	{
		GameObject obj = Instantiate (Config.instance.LoadBundleAsset<GameObject> ("gui_assignment", "Reward_Past"));
		RectTransform trnfObj = obj.GetComponent<RectTransform> ();
		trnfObj.SetParent (parentobj);
		trnfObj.name = "Reward";
		trnfObj.anchoredPosition3D = new Vector3(0f, 0f, 0f);
		trnfObj.localScale = new Vector3(1f, 1f, 1f);
		trnfObj.localEulerAngles = new Vector3(0f, 0f, 0f);

		RewardType rType = RewardType.ALL;
		string imgPath = string.Empty;
		switch (Type)
		{
		case 1:
			imgPath = "ico_exp_01";
			rType = RewardType.EXP;
			break;

		case 2:
			imgPath = "ico_dia_02";
			rType = RewardType.DIA;
			break;

		case 3:
			imgPath = "ico_gold_02";
			rType = RewardType.GOLD;
			break;

		case 6:
			imgPath = "ico_menu_02";
			rType = RewardType.ACHIEVEMENT;
			break;

		case 7:
			imgPath = "ico_menu_03";
			rType = RewardType.FAME;
			break;

		case 8:
			imgPath = "item_40001";
			rType = RewardType.BEAD;
			break;

		case 11:
			imgPath = "item_30001";
			rType = RewardType.ESSENCE;
			break;

		case 12:
			imgPath = "item_20016";
			rType = RewardType.MAGICPOWDER;
			break;
		}

		trnfObj.Find ("Logo").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_assignment", imgPath);
		trnfObj.Find ("Text").GetComponent<Text> ().text = nCount.ToString("n0");
		this.SetImageSizeAndPos (trnfObj.Find("Logo").GetComponent<RectTransform>(), rType, true);
	}
	#endregion
	#region 지난 업무 하단의 총합 보상 프리팹 생성
	/// <summary>
	/// Creates a total slot in the gold or Dia list, named by type so later passes find it. Its
	/// text comes from AddValueToExistRewardPrefab, so the first value also enters the accumulator,
	/// at 75% in the gold panel.
	/// </summary>
	private void InstantiateTotalRewardSlot(RewardType type, int value, ParentType pType)
	{
		GameObject obj = Instantiate (Config.instance.LoadBundleAsset<GameObject> ("gui_assignment", "Reward"));
		RectTransform trnfObj = obj.GetComponent<RectTransform> ();

		if (pType == ParentType.GOLD)
			trnfObj.SetParent (m_trnfGoldRewardSV.Find ("List"));
		else if(pType == ParentType.DIA)
			trnfObj.SetParent (m_trnfDiaRewardSV.Find ("List"));
		 
		trnfObj.name = type.ToString ();

		trnfObj.anchoredPosition3D = new Vector3 (0, 0, 0);
		trnfObj.localScale = new Vector3 (1f, 1f, 1f);
		trnfObj.localEulerAngles = new Vector3 (0f, 0f, 0f);

		trnfObj.Find ("Logo").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_assignment", this.GetImageOfRewardType (type));
		SetImageSizeAndPosInTotalPanel (trnfObj.Find("Logo").GetComponent<RectTransform>(), type);

		// A ParentType outside GOLD and DIA leaves the slot without a parent and without text.
		if (pType == ParentType.GOLD)
			trnfObj.Find ("Text").GetComponent<Text> ().text = this.AddValueToExistRewardPrefab (type, value, ParentType.GOLD).ToString ("n0");
		else if(pType == ParentType.DIA)
			trnfObj.Find ("Text").GetComponent<Text> ().text = this.AddValueToExistRewardPrefab (type, value, ParentType.DIA).ToString ("n0");
	}
	#endregion
	#region 드롭다운 메뉴 생성
	/// <summary>
	/// Adds one drop-down item under Template/Content, named by the RewardType integer.
	/// OnValueChangedDropDown parses that name back into the filter.
	/// </summary>
	private void InstantiateDropDownMenu(RewardType type, string text)
	{
		GameObject obj = Instantiate (Config.instance.LoadBundleAsset<GameObject> ("gui_assignment", "Item0"));
		RectTransform trnfObj = obj.GetComponent<RectTransform> ();
		trnfObj.SetParent (m_trnfTodayAss.Find ("Template/Content"));
		trnfObj.name = ((int)type).ToString ();
		trnfObj.anchoredPosition3D = new Vector3 (0, 0, 0);
		trnfObj.localScale = new Vector3 (1f, 1f, 1f);
		trnfObj.localEulerAngles = new Vector3 (0f, 0f, 0f);

		trnfObj.Find ("Text").GetComponent<Text> ().text = text;

		// The listener runs on both on and off changes; OnValueChangedDropDown ignores any value
		// equal to the current filter.
		trnfObj.GetComponent<Toggle> ().onValueChanged.AddListener (delegate(bool value)
		{
			OnValueChangedDropDown (trnfObj.GetComponent<Toggle>());
		});
	}
	#endregion

	#region 버튼 바로 이동
	/// <summary>
	/// Sends each target to a GameUI navigation call, and several targets share one screen. The exp
	/// and gold dungeons open the daily dungeon; the tomb, trade ship and boss dungeon open
	/// specific training; three dungeons open the cursed dock.
	/// </summary>
	private void MoveImmediately(MoveType type)
	{
		switch (type)
		{
		case MoveType.ExpDungeon:
			m_GameUI.GoToDailyDungeon ();
			break;

		case MoveType.DailyQuest:
			m_GameUI.GoToDailyQuest ();
			break;

		case MoveType.AnkouTomb:
			m_GameUI.GoToSpecificTraining ();
			break;

		case MoveType.TradeShip:
			m_GameUI.GoToSpecificTraining ();
			break;

		case MoveType.SuppresionQuest:
			m_GameUI.GoToSupressQuest ();
			break;

		case MoveType.GoldDungeon:
			m_GameUI.GoToDailyDungeon ();
			break;

		case MoveType.CursedDock:
			m_GameUI.GoToCursedDock ();
			break;

		case MoveType.BubbleDungeon:
			m_GameUI.GoToCursedDock ();
			break;

		case MoveType.SaintTreeDungeon:
			m_GameUI.GoToCursedDock ();
			break;

		case MoveType.StoryDungeon:
			m_GameUI.GoToStoryDungeon ();
			break;

		case MoveType.BossDungeon:
			m_GameUI.GoToSpecificTraining ();
			break;

		case MoveType.ActualTraining:
			m_GameUI.GoToActualTraining();
			break;

		case MoveType.Arena:
			m_GameUI.GoToArena ();
			break;

		case MoveType.SecretChamber:
			m_GameUI.GoToSecretChamber ();
			break;

		case MoveType.FallenCity:
			m_GameUI.GoToFallenCity ();
			break;

		case MoveType.FieldOfHonor:
			m_GameUI.GoToFieldOfHonor ();
			break;

		case MoveType.GouthanMine:
			m_GameUI.GoToGouthanMine ();
			break;

		case MoveType.Illustrate:
			m_GameUI.OpenIllustedPopup();
			break;

		case MoveType.EssenceExchange:
			m_GameUI.OpenExchangeEssencePopup();
			break;

		// The battlefield target opens the training popup with the argument 7.
		case MoveType.BattleField:
			m_GameUI.OpenTrainingPopup (7);
			break;

		case MoveType.TournamentArena:
			m_GameUI.GoToTournamentArena ();
			break;
		}
	}
	#endregion
	#region 이미지 변경
	/// <summary>
	/// Shows all Today rows for ALL. Otherwise it shows only rows whose entry has the chosen code
	/// in one of its three RewardDiv fields, then resets the scrollbar.
	/// </summary>
	private void SortByRewardType(RewardType type)
	{
		int nIdx = 0;

		if (type == RewardType.ALL)
		{
			for (int i = 0; i < m_TodayAssParent.childCount; ++i)
				m_TodayAssParent.GetChild (i).gameObject.SetActive (true);
		}
		else
		{
			// Achievement and fame share code 6. For example, choosing FAME (7) shows rows with a
			// RewardDiv of 6, and a div of 7 does not match.
			if (type == RewardType.ACHIEVEMENT || type == RewardType.FAME)
				nIdx = 6;
			else
				nIdx = (int)type;

			for (int k = 0; k < m_TodayAssParent.childCount; ++k)
			{
				// Each row's name is parsed as an EntryId and looked up in TodayAssList. The
				// Illustrate and EssenceExchange rows, named 17 and 18, resolve to the entries
				// with those ids.
				TaskEntry assignment = TodayAssList.Find (a => a.EntryId == int.Parse (m_TodayAssParent.GetChild (k).name));

				if (assignment.RewardDiv1 == nIdx || assignment.RewardDiv2 == nIdx || assignment.RewardDiv3 == nIdx)
					m_TodayAssParent.GetChild (k).gameObject.SetActive (true);
				else
					m_TodayAssParent.GetChild (k).gameObject.SetActive (false);
			}
		}

		m_trnfTodayAss.Find ("Scrollbar").GetComponent<Scrollbar> ().value = 1;
	}

	/// <summary>
	/// Returns the total-panel icon name for a type. EQUIPMENT, MATERIAL, ORICALCUM, ORB and ALL
	/// return null.
	/// </summary>
	private string GetImageOfRewardType(RewardType type)
	{
		string strPath = null;

		switch (type)
		{
		case RewardType.EXP:
			strPath = "ico_exp_01";
			break;

		case RewardType.GOLD:
			strPath = "ico_gold_02";
			break;

		case RewardType.DIA:
			strPath = "ico_dia_02";
			break;

		case RewardType.FAME:
			strPath = "ico_menu_03";
			break;

		case RewardType.ACHIEVEMENT:
			strPath = "ico_menu_02";
			break;

		case RewardType.EQUIPMENT:
			break;

		case RewardType.MATERIAL:
			break;

		case RewardType.BEAD:
			strPath = "item_40001";
			break;

		case RewardType.ORICALCUM:
			break;

		case RewardType.ORB:
			break;

		case RewardType.ESSENCE:
			strPath = "item_30001";
			break;

		case RewardType.MAGICPOWDER:
			strPath = "item_20016";
			break;

		default:
			break;
		}

		return strPath;
	}

	/// <summary>
	/// Fixed icon offset and size for each reward type in Today and Past slots. Types without a
	/// case, such as ALL, keep the prefab's layout.
	/// </summary>
	private void SetImageSizeAndPos(RectTransform rtransform, RewardType type, bool bPast = false)
	{
		switch (type)
		{
		case RewardType.EXP:
			rtransform.anchoredPosition3D = new Vector3 (8f, 0f);
			rtransform.sizeDelta = new Vector2 (85, 72);
			break;

		case RewardType.GOLD:
			rtransform.anchoredPosition3D = new Vector3 (10f, 0f);
			rtransform.sizeDelta = new Vector2 (65, 62);
			break;

		case RewardType.DIA:
			rtransform.anchoredPosition3D = new Vector3 (10f, 0f);
			rtransform.sizeDelta = new Vector2 (79, 64);
			break;

		case RewardType.FAME:
			rtransform.anchoredPosition3D = new Vector3 (13f, 5f);
			rtransform.sizeDelta = new Vector2 (85, 72);
			break;

		case RewardType.ACHIEVEMENT:
			rtransform.anchoredPosition3D = new Vector3 (13f, 0f);
			rtransform.sizeDelta = new Vector2 (85, 72);
			break;

		case RewardType.EQUIPMENT:
			rtransform.anchoredPosition3D = new Vector3 (14f, 0f);
			rtransform.sizeDelta = new Vector2 (107, 108);
			break;

		case RewardType.MATERIAL:
		case RewardType.ORICALCUM:
		case RewardType.ORB:
			rtransform.anchoredPosition3D = new Vector3 (14f, 0f);
			rtransform.sizeDelta = new Vector2 (107, 108);
			break;

		// Essence is the only type whose offset depends on bPast: 2 in Past rows and 14 in Today
		// rows, with the same size in both.
		case RewardType.ESSENCE:
			if(bPast == true)
				rtransform.anchoredPosition3D = new Vector3 (2f, 0f);
			else
				rtransform.anchoredPosition3D = new Vector3 (14f, 0f);
			rtransform.sizeDelta = new Vector2 (107, 108);
			break;

		case RewardType.BEAD:
			rtransform.anchoredPosition3D = new Vector3 (14f, 0f);
			rtransform.sizeDelta = new Vector2 (85, 72);
			break;

		case RewardType.MAGICPOWDER:
			rtransform.anchoredPosition3D = new Vector3 (0f, 0f);
			rtransform.sizeDelta = new Vector2 (107, 108);
			break;

		default:
			break;
		}
	}

	/// <summary>
	/// Icon layout for the total panels, which use negative x offsets. BEAD and types without a
	/// case keep the prefab's layout.
	/// </summary>
	private void SetImageSizeAndPosInTotalPanel(RectTransform rtransform, RewardType type)
	{
		switch (type)
		{
		case RewardType.EXP:
			rtransform.anchoredPosition3D = new Vector3 (-16f, 0f);
			rtransform.sizeDelta = new Vector2 (85, 72);
			break;

		case RewardType.GOLD:
			rtransform.anchoredPosition3D = new Vector3 (-4.5f, 0f);
			rtransform.sizeDelta = new Vector2 (65, 62);
			break;

		case RewardType.DIA:
			rtransform.anchoredPosition3D = new Vector3 (-13f, 0f);
			rtransform.sizeDelta = new Vector2 (79, 64);
			break;

		case RewardType.FAME:
			rtransform.anchoredPosition3D = new Vector3 (-9f, 2f);
			rtransform.sizeDelta = new Vector2 (70, 79);
			break;

		case RewardType.ACHIEVEMENT:
			rtransform.anchoredPosition3D = new Vector3 (-9f, 0);
			rtransform.sizeDelta = new Vector2 (85, 72);
			break;

		case RewardType.BEAD:
			break;

		case RewardType.ESSENCE:
			rtransform.anchoredPosition3D = new Vector3 (-26f, 0f);
			rtransform.sizeDelta = new Vector2 (107, 108);
			break;

		case RewardType.MAGICPOWDER:
			rtransform.anchoredPosition3D = new Vector3 (-26f, 0f);
			rtransform.sizeDelta = new Vector2 (107, 108);
			break;

		default:
			break;
		}
	}
	#endregion
	#region 구매
	/// <summary>
	/// Gold runs in two steps. If owned gold alone is short and the alarm has not been shown, it
	/// sets the flag and opens the alarm. Next, if owned gold plus Gold together are still short,
	/// it opens the get-way popup. Otherwise it sends the selection. For example, with 500 owned,
	/// 800 Gold and a cost of 1000, the first click opens the alarm and confirming sends the
	/// selection.
	/// </summary>
	private void CheckMyWealth(PopupType type)
	{
		switch(type)
		{
		case PopupType.GOLD:
		{
			if(Config.instance.SelectedPlayCharacter.OwnGold < m_nCostOfGold && m_bUseUnOwnGold == false)
			{
				// The flag lets the alarm's confirm button reach the combined check on its second
				// call.
				m_bUseUnOwnGold = true;
				OpenAlarmPopup();
			}
			else if(Config.instance.SelectedPlayCharacter.OwnGold + Config.instance.SelectedPlayCharacter.Gold < m_nCostOfGold)
				m_GameUI.OpenGetWayPopup(ShortageItem.OwnGold, m_GameUI.CloseAssignmentPopup);
			else	
				SendLastTaskRewardGoldAccomplished(selectedEntryId.ToArray());
		}
		break;

		case PopupType.DIA:
		{
			// Dia has no alarm step: a shortfall opens the get-way popup, and otherwise the
			// selection is sent.
			if(Config.instance.SelectedPlayCharacter.Dia < m_nCostofDia)
				m_GameUI.OpenGetWayPopup(ShortageItem.Dia, m_GameUI.CloseAssignmentPopup);
			else
				SendLastTaskRewardDiaAccomplished(selectedEntryId.ToArray());
		}
		break;
		}
	}

	/// <summary>
	/// The thin wrappers pass the selected ids to GameUI, which performs the request.
	/// </summary>
	private void SendLastTaskRewardGoldAccomplished(int[] arrEntryId)
	{
		m_GameUI.SendLastTaskRewardGoldAccomplished (arrEntryId);
	}

	private void SendLastTaskRewardDiaAccomplished(int[] arrEntryId)
	{
		m_GameUI.SendLastTaskRewardDiaAccomplished (arrEntryId);
	}
	#endregion
	#region 토글 선택상태 변화
	/// <summary>
	/// Public entry point that builds or refreshes the Past page. It returns at once while the
	/// Today tab is selected, so it only acts after the Past tab was chosen.
	/// </summary>
	public void UpdateDisplay1()
	{
		if (m_nMenu == 0)
			return;

		m_trnfToggle.Find ("Toggle0/Label").GetComponent<Text> ().text = "<color=#DBA771FF>" + Config.instance.Dic ["A25_BTN_029"] + "</color>";
		m_trnfToggle.Find ("Toggle1/Label").GetComponent<Text> ().text = "<color=#6D3C1EFF>" + Config.instance.Dic ["A25_BTN_030"] + "</color>";

		if (m_trnfTodayAss != null)
			m_trnfTodayAss.gameObject.SetActive (false);

		// The first call instantiates the whole page. Later calls reuse it, rebuild the rows only
		// if the list is empty, reset the scrollbars and recompute the totals.
		if (m_trnfPastAss == null)
			InstantiateMenu ();
		else 
		{
			m_trnfPastAss.gameObject.SetActive (true);
			m_trnfPastAss.Find ("Display0/Scrollbar").GetComponent<Scrollbar> ().value = 0;

			if (m_PastAssParent.childCount == 0)
			{
				m_trnfPastAss.Find ("Display0/Text").gameObject.SetActive (false);

				for (int i = 0; i < PastAssList.Count; ++i)
				{
					if (PastAssList [i].LastTaskRewardType == (int)Config.LastTaskType.TRADITION)
					{
						this.InstantiatePastTraditionAssignment (PastAssList [i]);
					}
					else if (PastAssList [i].LastTaskRewardType == (int)Config.LastTaskType.MAINCHAPTER)
					{
						this.InstantiatePastMainChapterAssignment (PastAssList [i].EntryId);
					}
				}

				if (m_trnfPastAss.Find ("Display0/Scroll View/List").childCount == 0)
				{
					m_trnfPastAss.Find ("Display0/Text").gameObject.SetActive (true);
					m_trnfPastAss.Find ("Display0/Text").GetComponent<Text> ().text = Config.instance.Dic ["A25_TXT_037"];
				}
			}

			m_trnfPastAss.Find ("Display1/Scrollbar").GetComponent<Scrollbar> ().value = 1f;
			m_trnfPastAss.Find ("Display2/Scrollbar").GetComponent<Scrollbar> ().value = 1f;

			GetTotalRewardFee ();
		}

		// The Past notice mark is refreshed on every path that gets past the Today check.
		this.UpdatePastTab ();
	}
	#endregion
	#region RewardType 선택 시 하단 라벨 변화
	/// <summary>
	/// Acts only on a real tab change. Today swaps the label colours, hides the Past page and
	/// builds or shows the Today page. Past only sends SendLastTaskInfo, and UpdateDisplay1 builds
	/// that page.
	/// </summary>
	private void OnValueChangedMenuToggle(int toggleIdx)
	{
		if (m_nMenu != toggleIdx) 
		{
			m_nMenu = toggleIdx;

			switch (m_nMenu) 
			{
			case 0:
				m_trnfToggle.Find ("Toggle0/Label").GetComponent<Text> ().text = "<color=#6D3C1EFF>" + Config.instance.Dic ["A25_BTN_029"] + "</color>";
				m_trnfToggle.Find ("Toggle1/Label").GetComponent<Text> ().text = "<color=#DBA771FF>" + Config.instance.Dic ["A25_BTN_030"] + "</color>";

				if (m_trnfPastAss != null)
					m_trnfPastAss.gameObject.SetActive (false);

				if (m_trnfTodayAss == null) InstantiateMenu ();
				else 
				{
					m_trnfTodayAss.gameObject.SetActive (true);
					m_trnfTodayAss.Find ("Scrollbar").GetComponent<Scrollbar> ().value = 1f;

					// Rows are rebuilt only when the list is empty and there are entries. This
					// path does not start the two countdown coroutines.
					if (m_TodayAssParent.childCount == 0 && TodayAssList.Count > 0) 
					{
						m_trnfTodayAss.Find ("Text").gameObject.SetActive (false);

						UnityEngine.Debug.Log ("TodayAssList.Count : " + TodayAssList.Count);
						for (int i = 0; i < TodayAssList.Count; ++i)
						{
							if (TodayAssList [i].LastTaskRewardType == (int)Config.LastTaskType.TRADITION)
							{
								this.InstantiateTodayTraditionAssignment (TodayAssList [i]);
							}
							else if (TodayAssList [i].LastTaskRewardType == (int)Config.LastTaskType.MAINCHAPTER)
							{
								this.InstantiateTodayMainChapterAssignment (TodayAssList [i]);
							}
							else
							{
								this.InstantiateTodayNormalAssignment (TodayAssList [i].EntryId);
							}
						}
							

						if (m_trnfTodayAss.Find ("Scroll View/List").childCount == 0)
						{
							m_trnfTodayAss.Find ("Text").gameObject.SetActive (true);
							m_trnfTodayAss.Find ("Text").GetComponent<Text> ().text = Config.instance.Dic ["A25_TXT_025"];
						}
					}

				}
				break;

			// m_nMenu is already 1 here, which lets UpdateDisplay1 pass its Today check.
			case 1:
				m_GameUI.SendLastTaskInfo ();
				break;
			}
		}
	}

	/// <summary>
	/// The toggle's name is its RewardType integer; for example, the gold item is named 3.
	/// </summary>
	private void OnValueChangedDropDown(UnityEngine.UI.Toggle toggle)
	{
		int nDropDownIdx = int.Parse (toggle.name);

		if (m_nDropDownIdx != nDropDownIdx)
		{
			m_nDropDownIdx = nDropDownIdx;
			m_trnfTodayAss.Find ("DropMenu/Label").GetComponent<Text> ().text = toggle.transform.Find ("Text").GetComponent<Text> ().text;
			m_trnfTodayAss.Find ("DropMenu/Label").GetComponent<Text> ().color = toggle.transform.Find ("Text").GetComponent<Text> ().color;

			// Closes the drop-down and applies the filter; both happen only when the selection
			// changes.
			ActiveDropMenuContent();
			SortByRewardType((RewardType)m_nDropDownIdx);
		}
	}

	/// <summary>
	/// Mirrors the toggle state on its Checkmark child, then recomputes both totals and the
	/// selection.
	/// </summary>
	private void OnValueChangedPastAssignment(Toggle toggle)
	{
		toggle.transform.Find ("Checkmark").gameObject.SetActive (toggle.isOn);
		GetTotalRewardFee ();
	}
	#endregion

	#region NoticeMark
	/// <summary>
	/// Shows the Today notice mark when GameUI reports a positive count for any task entry; the
	/// scan stops at the first one.
	/// </summary>
	public void UpdateTodayTab()
	{
		bool bRes = false;

		for (int i = 0; i < Config.instance.TaskEntryList.Count; ++i) 
		{
			int nAssignmentCnt = m_GameUI.GetAssignmentCount (Config.instance.TaskEntryList [i]);

			if (nAssignmentCnt > 0) 
			{
				bRes = true;
				break;
			}
		}

		TurnTodayTab (bRes);
	}

	/// <summary>
	/// Changes the mark only when it differs from the requested state.
	/// </summary>
	private void TurnTodayTab(bool bVisible)
	{
		GameObject objNM = m_trnfToggle.Find ("Toggle0/ContentsNoticeMark").gameObject;

		if (objNM.activeSelf != bVisible)
			objNM.SetActive (bVisible);
	}

	/// <summary>
	/// Same scan as UpdateTodayTab, limited to entries flagged IsLastTask and using
	/// GetPastAssignmentCount.
	/// </summary>
	public void UpdatePastTab()
	{
		bool bRes = false;

		UnityEngine.Debug.Log ("Count : " + Config.instance.TaskEntryList.Count);

		for (int i = 0; i < Config.instance.TaskEntryList.Count; ++i) 
		{
			if (Config.instance.TaskEntryList [i].IsLastTask == true)
			{
				int nAssignmentCnt = m_GameUI.GetPastAssignmentCount (Config.instance.TaskEntryList [i]);
			
				if (nAssignmentCnt > 0) 
				{
					UnityEngine.Debug.Log ("nCnt : " + nAssignmentCnt);
					bRes = true;
					break;
				}
			}
		}

		TurnPastTab (bRes);
	}

	/// <summary>
	/// Changes the Past mark only when it differs from the requested state.
	/// </summary>
	private void TurnPastTab(bool bVisible)
	{
		GameObject objNM = m_trnfToggle.Find ("Toggle1/ContentsNoticeMark").gameObject;

		if (objNM.activeSelf != bVisible)
			objNM.SetActive (bVisible);
	}
	#endregion

	/// <summary>
	/// Turning ToggleN on fires its listener, so for example 1 switches to the Past tab and sends
	/// the info request. A tab that is already on fires nothing.
	/// </summary>
	public void DisplayMenuPage(int num)
	{
		m_trnfToggle.Find ("Toggle" + num).GetComponent<Toggle> ().isOn = true;
	}
}
