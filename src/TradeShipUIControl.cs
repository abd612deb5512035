/*
 * Drives the HUD and result popups for a trade ship dungeon run, handing widget creation, timers
 * and popups to a sibling DungeonUI component. Awake caches transforms, sets fixed labels and
 * wires the buff button; AdaptDisplay then builds the info rows and shows either a zeroed clock or
 * a countdown to the next scheduled opening. DungeonStart switches to combat mode, resets score
 * and step and starts the limit timer, after which kill, score and step updates rewrite the info
 * rows. Clear or fail events stop coroutines, set the finished flag and build a result popup with
 * its own deadline, while the public Action fields carry exit, abandon and reward requests out.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ClientCommon;

public class TradeShipUIControl : MonoBehaviour, IDungeonUI, IDungeonStart, IDungeonScore, IDungeonKilledMonster, IDungeonStep, IDungeonAbandon, ICheckTrainingReward, iDungeonExit
{
	/// <summary>
	/// Sibling component fetched in Awake; every row, popup, toast and timer coroutine here is
	/// created through it.
	/// </summary>
	private DungeonUI m_dungeonUI;
	private Transform m_trnfResult;
	private Transform m_trnfTime;
	private Transform m_trnfBuff;
	private Transform m_trnfInfo;
	
	private Transform m_trnfMonsterCount;
	private Transform m_trnfStep;
	private Transform m_trnfScore;
	/// <summary>
	/// Running total of score deltas since AdaptToCombatTime reset it through
	/// UpdateDungeonScore(0).
	/// </summary>
	private int m_nScore;
	/// <summary>
	/// Kill and removed-object counters are reset only when UpdateDungeonStep resolves a known
	/// step.
	/// </summary>
	private int m_nKilledMonster;
	private int m_nRemovedObject;
	
	/// <summary>
	/// Set by the clear and fail handlers and read by the combat ButtonOut listener to choose
	/// between a direct exit and an abandon confirmation.
	/// </summary>
	private bool m_bIsFinish;

	/// <summary>
	/// The start and end times are reused: first as the opening countdown target, then as the
	/// combat limit, then as the result popup deadline.
	/// </summary>
	private DateTime m_startTime;
	private DateTime m_endTime;
	/// <summary>
	/// Null until a step id is found in TradeShipStepList, and set back to null whenever a lookup
	/// fails.
	/// </summary>
	private TradeShipStep m_tradeShipStep;

    /// <summary>
    /// True only when the main quest id is exactly one past the required id, e.g. required 120 and
    /// current 121; AdaptDisplay then skips the schedule countdown.
    /// </summary>
    private bool m_bQuestTraining { get { if (Config.instance.SelectedPlayCharacter.MainQuestId == Config.instance.TradeShip.RequiredMainQuestId + 1) return true; else return false; } }

    private const int k_nEntranceTime1 = 15;
    private const int k_nEntranceTime2 = 45;

    /// <summary>
    /// Exit and abandon are bound in LoadControllerEvent; the reward action receives the chosen
    /// experience option index 0, 1 or 2.
    /// </summary>
    public Action TradeShipExitEvent;
    public Action TradeShipAbandonEvent;
    public Action<int> TradeShipRewardEvent;

	/// <summary>
	/// The order matters: InitString and InitButton read the transforms that InitTransform caches.
	/// </summary>
	void Awake()
	{
		m_dungeonUI = this.GetComponent<DungeonUI>();

		InitTransform();
		InitString();
		InitButton();
	}

	void InitTransform()
	{
		m_trnfResult = this.transform.Find("PanelResult");
		// The time, buff and info panels all sit under PanelBackground, so hiding that panel in
		// CheckTrainingReward hides every one of them.
		Transform trnfBg = this.transform.Find("PanelBackground");
		m_trnfTime = trnfBg.Find("ImageTimeBg");
		m_trnfBuff = trnfBg.Find("ButtonBuff");
		m_trnfInfo = trnfBg.Find("ImageInfoBg");
	}

	void InitString()
	{
		m_trnfTime.Find("ButtonOut/Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_001"];
		m_trnfBuff.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_002"];
	}

	void InitButton()
	{
		// Clearing before adding keeps a single open-buff handler on the button.
		m_trnfBuff.GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfBuff.GetComponent<Button>().onClick.AddListener(() =>
		{
			m_dungeonUI.OpenBuffPopup();
		});
	}
	
	/// <summary>
	/// Prepares the pre-combat display: the info panel and buff button stay hidden until
	/// AdaptToCombatTime shows them.
	/// </summary>
	public void AdaptDisplay()
	{
		m_trnfInfo.gameObject.SetActive(false);
        m_trnfInfo.Find("TitleTextList/TextTitle").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_049"];

        // All three rows are cloned from the same TextInfo0 template under ImageBg and differ only
        // in the labels set below.
        m_trnfMonsterCount = m_dungeonUI.CreateTextInfo(m_dungeonUI.GetInDungeonObject("TextInfo0"), m_trnfInfo.Find("ImageBg"));
        m_trnfStep = m_dungeonUI.CreateTextInfo(m_dungeonUI.GetInDungeonObject("TextInfo0"), m_trnfInfo.Find("ImageBg"));
        m_trnfScore = m_dungeonUI.CreateTextInfo(m_dungeonUI.GetInDungeonObject("TextInfo0"), m_trnfInfo.Find("ImageBg"));

        m_trnfMonsterCount.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_052"];
        m_trnfStep.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_110"];
        m_trnfScore.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_054"];

		m_nScore = 0;
		m_nKilledMonster = 0;

		// During the waiting phase ButtonOut abandons at once; AdaptToCombatTime later replaces
		// this handler.
		m_trnfTime.Find("ButtonOut").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfTime.Find("ButtonOut").GetComponent<Button>().onClick.AddListener(() =>
        {
            TradeShipAbandonEvent();
        });

		m_trnfBuff.gameObject.SetActive(false);

        // In the quest training case the clock reads 00:00 and no countdown coroutine is started.
        if (m_bQuestTraining)
            this.transform.Find("PanelBackground/ImageTimeBg/ImageClock/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_039"], "00", "00");
        else
            CalculateTradeShipWatiningDuration();
	}

	/// <summary>
	/// Input of the wrong type is logged and ignored, leaving the HUD untouched.
	/// </summary>
	public void DisplayDungeonClear(object eventBody)
	{		
		ClientCommon.ServerEventBody.SEBTradeShipClearEventBody eventBodyClear;
		if (eventBody is ClientCommon.ServerEventBody.SEBTradeShipClearEventBody)
			eventBodyClear = (ClientCommon.ServerEventBody.SEBTradeShipClearEventBody)eventBody;
		else
		{
			print("EventBody is not TradeShip Clear EventBody");
			return;
		}
		
		(InGameController.Inst.ControlledView as InGame).PlayBGM("BGM_A_DungeonClear", false);
		
		m_dungeonUI.InitResultDisplay();
		
		// Stops the combat limit coroutine before the result deadline coroutine is started below.
		StopAllCoroutines();
		m_bIsFinish = true;
		m_dungeonUI.CreateObject(m_trnfResult, "DisplayTrainingWin");

		Transform trnfTrainingWin = m_trnfResult.Find("DisplayTrainingWin/PopupBackground");
		trnfTrainingWin.Find("ImageBackground/ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_044"];
		trnfTrainingWin.Find("ImageBackground/Texts/TextList0/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_064"];
		trnfTrainingWin.Find("ImageBackground/Texts/TextList0/Value").GetComponent<Text>().text = eventBodyClear.point.ToString("n0");
		trnfTrainingWin.Find("ImageBackground/Texts/TextList1/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_065"];
		trnfTrainingWin.Find("ImageBackground/Texts/TextList1/Value").GetComponent<Text>().text = eventBodyClear.rewardOwnGold.ToString("n0");
		trnfTrainingWin.Find("ImageBackground/Texts/TextList2/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_066"];
		trnfTrainingWin.Find("ImageBackground/Texts/TextList2/Value").GetComponent<Text>().text = eventBodyClear.rewardExp.ToString("n0");
		trnfTrainingWin.Find("ImageBackground/RewardBackground/ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_070"];

		// The random reward item is always shown; the destroyer reward is added only for a nonzero
		// item id.
		m_dungeonUI.CreateTrainingItemReward(Config.instance.ItemList.Find(a => a.ItemId == eventBodyClear.randomRewardItemId), eventBodyClear.randomRewardItemCount);
		if (eventBodyClear.destroyerRewardItemId != 0)
			m_dungeonUI.CreateTrainingItemReward(Config.instance.ItemList.Find(a => a.ItemId == eventBodyClear.destroyerRewardItemId), eventBodyClear.destroyerRewardItemCount);

		trnfTrainingWin.Find("ImageBackground/Toggles/Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_067"];
		trnfTrainingWin.Find("ImageBackground/Toggles/Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_068"];
		trnfTrainingWin.Find("ImageBackground/Toggles/Toggle2/Label").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_069"];
		trnfTrainingWin.Find("ImageBackground/ImageTextBg/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_071"];
		trnfTrainingWin.Find("ImageBackground/Button/Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_009"];

		// A local captured by the toggle and button lambdas; it starts at 0 to match the default
		// A28_TXT_071 text set above.
		int m_nExpRewardIndex = 0;

		trnfTrainingWin.Find("ImageBackground/Toggles/Toggle0").GetComponent<Toggle>().onValueChanged.AddListener((value) =>
		{
			if (value) 
			{
				trnfTrainingWin.Find("ImageBackground/ImageTextBg/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_071"];
				m_nExpRewardIndex = 0;
			}
		});
		trnfTrainingWin.Find("ImageBackground/Toggles/Toggle1").GetComponent<Toggle>().onValueChanged.AddListener((value) =>
		{
			if (value) 
			{
				trnfTrainingWin.Find("ImageBackground/ImageTextBg/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_072"], Config.instance.TradeShip.Exp2xUnOwnDia);
				m_nExpRewardIndex = 1;
			}
		});
		trnfTrainingWin.Find("ImageBackground/Toggles/Toggle2").GetComponent<Toggle>().onValueChanged.AddListener((value) =>
		{
			if (value) 
			{
				trnfTrainingWin.Find("ImageBackground/ImageTextBg/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_073"], Config.instance.TradeShip.Exp3xUnOwnDia);
				m_nExpRewardIndex = 2;
			}
		});

		// Options 1 and 2 are sent only if the character holds enough dia, e.g. a cost of 50 with
		// 30 dia shows a toast and sends nothing.
		trnfTrainingWin.Find("ImageBackground/Button").GetComponent<Button>().onClick.AddListener(() =>
		{
			if (m_nExpRewardIndex == 1 && Config.instance.TradeShip.Exp2xUnOwnDia > Config.instance.SelectedPlayCharacter.Dia)
			{
				m_dungeonUI.ToastingEventTrigger(Config.instance.Dic["A10_TXT_158"], 0, ToastPosition.Center);
			}
			else if (m_nExpRewardIndex == 2 && Config.instance.TradeShip.Exp3xUnOwnDia > Config.instance.SelectedPlayCharacter.Dia)
			{
				m_dungeonUI.ToastingEventTrigger(Config.instance.Dic["A10_TXT_158"], 0, ToastPosition.Center);
			}
			else
			{
				TradeShipRewardEvent(m_nExpRewardIndex);
			}			
		});

		// The player has RewardDuration seconds of server time to choose before
		// ITrainingResultTimeLimit is handed the exit action.
		m_startTime = Config.instance.GameConfig.GetCurrentServerTime();
		m_endTime = m_startTime.AddSeconds(Config.instance.TradeShip.RewardDuration);
		StartCoroutine(m_dungeonUI.ITrainingResultTimeLimit(m_endTime, TradeShipExitEvent, -3));
	}

	/// <summary>
	/// Mirrors the clear handler, but there is no option choice: the button always sends index 0
	/// and also destroys the result popup.
	/// </summary>
	public void DisplayDungeonFail(object eventBody)
	{
		ClientCommon.ServerEventBody.SEBTradeShipFailEventBody eventBodyFail;
		if (eventBody is ClientCommon.ServerEventBody.SEBTradeShipFailEventBody)
			eventBodyFail = (ClientCommon.ServerEventBody.SEBTradeShipFailEventBody)eventBody;
		else
		{
			print("EventBody is not TradeShip Fail EventBody");
			return;
		}
		
		(InGameController.Inst.ControlledView as InGame).PlayBGM("BGM_A_DungeonFail", false);
		
		m_dungeonUI.InitResultDisplay();
		
		StopAllCoroutines();
		m_bIsFinish = true;
		m_dungeonUI.CreateObject(m_trnfResult, "DisplayTrainingLose");

		Transform trnfTrainingLose = m_trnfResult.Find("DisplayTrainingLose/PopupBackground");		
		trnfTrainingLose.Find("ImageBackground/ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_046"];
		trnfTrainingLose.Find("ImageBackground/Texts/TextList0/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_064"];
		trnfTrainingLose.Find("ImageBackground/Texts/TextList0/Value").GetComponent<Text>().text = eventBodyFail.point.ToString("n0");
		trnfTrainingLose.Find("ImageBackground/Texts/TextList1/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_065"];
		trnfTrainingLose.Find("ImageBackground/Texts/TextList1/Value").GetComponent<Text>().text = eventBodyFail.rewardOwnGold.ToString("n0");
		trnfTrainingLose.Find("ImageBackground/Texts/TextList2/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_066"];
		trnfTrainingLose.Find("ImageBackground/Texts/TextList2/Value").GetComponent<Text>().text = eventBodyFail.rewardExp.ToString("n0");
		trnfTrainingLose.Find("ImageBackground/Button/Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_009"];

		trnfTrainingLose.Find("ImageBackground/Button").GetComponent<Button>().onClick.AddListener(() =>
		{
			TradeShipRewardEvent(0);
		});
		trnfTrainingLose.Find("ImageBackground/Button").GetComponent<Button>().onClick.AddListener(m_dungeonUI.DestroyResultPopup);


		m_startTime = Config.instance.GameConfig.GetCurrentServerTime();
		// The fail popup gets a sixth of the clear deadline, e.g. RewardDuration 60 gives 10
		// seconds.
		m_endTime = m_startTime.AddSeconds(Config.instance.TradeShip.RewardDuration / 6);
		StartCoroutine(m_dungeonUI.ITrainingResultTimeLimit(m_endTime, TradeShipExitEvent, -3));
	}

	public void UpdateDungeonAbandon(object responseBody)
	{
	}

	/// <summary>
	/// Must run before any exit or abandon action is invoked, since these are the only
	/// subscriptions shown.
	/// </summary>
	public void LoadControllerEvent()
	{
		TradeShipExitEvent += TradeShipController.Inst.SendTradeshipExit;
		TradeShipAbandonEvent += TradeShipController.Inst.SendTradeShipAbandon;
	}

	public void DungeonStart()
	{
		// Stops the waiting countdown coroutines started from AdaptDisplay before the combat timer
		// replaces them.
		StopAllCoroutines();
		AdaptToCombatTime();
	}

	/// <summary>
	/// Type 0 counts monster kills, type 1 counts removed objects, and any other value changes
	/// nothing.
	/// </summary>
	public void UpdateKilledMonster(int nMonsterType)
	{
		switch(nMonsterType)
		{
		case 0:
			// The prefix increment updates the counter and shows the new value in one step. The
			// step's RequiredMonsterCount is the target. The target is 0 if no step has been
			// resolved yet.
			m_trnfMonsterCount.Find("Value").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_057"], ++m_nKilledMonster, m_tradeShipStep != null ? m_tradeShipStep.RequiredMonsterCount : 0);
			break;
		case 1:
			// Removed objects are always shown against a fixed target of 1.
			m_trnfStep.Find("Value").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_057"], ++m_nRemovedObject, 1);
			break;
		}
	}

	/// <summary>
	/// Passing 0 only refreshes the displayed total, as AdaptToCombatTime does.
	/// </summary>
	public void UpdateDungeonScore(int scorevalue)
	{
		m_nScore += scorevalue;
		m_trnfScore.Find("Value").GetComponent<Text>().text = m_nScore.ToString("n0");
	}

	/// <summary>
	/// Resolves the step by id and rewrites the monster and step rows for it.
	/// </summary>
	public void UpdateDungeonStep(int nStepId, string sObjectName = "")
	{
		m_tradeShipStep = Config.instance.TradeShip.TradeShipStepList.Find(a => a.StepId == nStepId);
		
		// For Task Display, not a monster
		if (sObjectName.Length > 0)
		{
			m_trnfStep.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_110"], sObjectName);
			m_trnfStep.Find("Value").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_057"], 1, 1);
		}
		
		// For a known step, the monster row is visible only when it requires monsters, and the
		// step row only when an object name was given. For an unknown id, both rows read 0 of 0
		// and keep their visibility, and the counters are not reset.
		if (m_tradeShipStep != null)
		{
			m_nKilledMonster = 0;
			m_nRemovedObject = 0;
			
			if (m_tradeShipStep.RequiredMonsterCount > 0)
			{
				m_trnfMonsterCount.gameObject.SetActive(true);
				m_trnfMonsterCount.Find("Value").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_057"], 0, m_tradeShipStep.RequiredMonsterCount);
			}
			else
			{
				m_trnfMonsterCount.gameObject.SetActive(false);
			}
			
			if (sObjectName.Length > 0)
			{
				m_trnfStep.gameObject.SetActive(true);
				m_trnfStep.Find("Value").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_057"], 0, 1);
			}
			else
			{
				m_trnfStep.gameObject.SetActive(false);
			}
			
		}
		else
		{
			m_trnfMonsterCount.Find("Value").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_057"], 0, 0);
			m_trnfStep.Find("Value").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_057"], 0, 0);
		}
	}

	public void AbandonDungeon()
	{
		TradeShipAbandonEvent();
	}

	/// <summary>
	/// Picks the schedule whose OpenTime, in seconds after midnight, passed most recently today and
	/// less than 43200 seconds (12 hours) ago. For example, at 14:00 (50400 s), openings at 36000
	/// and 46800 are 14400 and 3600 seconds past, so 46800 wins. If no entry qualifies, the first
	/// entry is kept.
	/// </summary>
	void CalculateTradeShipWatiningDuration()
	{
		DateTime systemTime = Config.instance.GameConfig.GetCurrentServerTime();
		OpenSchedule openSchedule = Config.instance.TradeShip.OpenScheduleList[0];
		double minElapsed = 43200f;
		
		for (int i = 0; i < Config.instance.TradeShip.OpenScheduleList.Count; i++)
		{
			double elapsed = ((systemTime.TimeOfDay - TimeSpan.FromSeconds(Config.instance.TradeShip.OpenScheduleList[i].OpenTime)).TotalSeconds);

			if (0 <= elapsed && elapsed < minElapsed)
			{
				minElapsed = elapsed;
				openSchedule = Config.instance.TradeShip.OpenScheduleList[i];
			}
		}
		// Midnight of the server date, so the end time becomes that day plus OpenTime plus
		// StartDelayTime.
		DateTime currDate = new DateTime(systemTime.Year, systemTime.Month, systemTime.Day);
		m_endTime = currDate.Add(TimeSpan.FromSeconds(openSchedule.OpenTime + Config.instance.TradeShip.StartDelayTime));
		
		StartCoroutine(m_dungeonUI.DisplayWaitingMessage(m_endTime));
		Debug.Log("TradeShip StartDelayTime : " + m_endTime);
		StartCoroutine(m_dungeonUI.ITimeLimit(m_endTime, 0, false));
	}
	
	/// <summary>
	/// Switches the HUD into combat mode. ButtonOut now exits directly once the run is finished and
	/// otherwise asks for confirmation before abandoning.
	/// </summary>
	void AdaptToCombatTime()
	{
		m_trnfInfo.gameObject.SetActive(true);

		m_trnfTime.Find("ButtonOut").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfTime.Find("ButtonOut").GetComponent<Button>().onClick.AddListener(() =>
		{
			if (m_bIsFinish)
			{
				TradeShipExitEvent();
			}
			else
			{
				m_dungeonUI.OpenAlertPopup(Config.instance.Dic["A28_TXT_086"], TradeShipAbandonEvent);
			}
		});
		
		m_trnfBuff.gameObject.SetActive(true);
		
		// Resets the score display and looks up step 0, which fills the rows or shows 0 of 0 when
		// there is no such step.
		UpdateDungeonScore(0);
		UpdateDungeonStep(0, string.Empty);
		
		m_startTime = Config.instance.GameConfig.GetCurrentServerTime();
		m_endTime = m_startTime.AddSeconds(Config.instance.TradeShip.LimitTime);	

		// Only the Minutes and Seconds components are shown, so hours are dropped: a LimitTime of
		// 3900 seconds displays as 05:00.
		double sec = (m_endTime - Config.instance.GameConfig.GetCurrentServerTime()).TotalSeconds;
		m_trnfTime.Find("ImageClock/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_039"], TimeSpan.FromSeconds(sec).Minutes.ToString("00"), TimeSpan.FromSeconds(sec).Seconds.ToString("00"));
		
		StartCoroutine(m_dungeonUI.ITimeLimit(m_endTime, 0, true));
	}

	/// <summary>
	/// Hides the whole HUD and subscribes popup teardown to the controller's event. Stopping
	/// coroutines cancels the result deadline, so it no longer triggers the exit action.
	/// </summary>
	public void CheckTrainingReward()
	{
		this.transform.Find("PanelBackground").gameObject.SetActive(false);
		TradeShipController.Inst.DestroyResultPopupEvent += m_dungeonUI.DestroyResultPopup;
		TradeShipController.Inst.DestroyResultPopupEvent += m_dungeonUI.CloseSelf;
		StopAllCoroutines();
	}
    /// <summary>
    /// Raises the abandon action rather than the exit action.
    /// </summary>
    public void DungeonExit()
    {
        TradeShipAbandonEvent();
    }
}
