/*
 * Drives the arena dungeon HUD: it builds the score, ranking and timer widgets, runs the waiting
 * countdown and then the combat timer, and reacts to kills, member updates and the victory, defeat
 * or abandon results. Awake must run before AdaptDisplay, which must run before DungeonStart,
 * because the later steps use the transforms and the score row created by the earlier ones. The
 * shared m_bIsFinish flag decides whether leaving sends an exit or asks to abandon.
 * LoadControllerEvent must wire ArenaExitEvent and ArenaAbandonEvent before either is invoked,
 * since both are called without a null check.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ClientCommon.CommandBody;
using ClientCommon.ServerEventBody;
using DG.Tweening;
using System;
using System.Collections.Generic;

public class ArenaUIControl : MonoBehaviour, IDungeonUI, IDungeonStart, IDungeonKillCount, IDungeonStateChange, ICheckTrainingReward, IArenaMember, iDungeonExit 
{
	/// <summary>
	/// True only when the selected character's main quest id is exactly one past the arena's
	/// required main quest id.
	/// </summary>
	private bool m_bQuestTraining
	{
		get
		{
			if (Config.instance.SelectedPlayCharacter.MainQuestId == Config.instance.Arena.RequiredMainQuestId + 1)
			{
				return true;
			}
			return false;
		}
	}

	private DungeonUI m_dungeonUI;

	private Transform m_trnfResult;
	private Transform m_trnfTime;
	private Transform m_trnfBuff;
	private Transform m_trnfInfo;

    /// <summary>
    /// Holds the five value Texts of the ranking rows, in rank order. UpdateArenaMember indexes it
    /// by list position.
    /// </summary>
    private List<Text> m_textInfoList = new List<Text>();
	private Text m_txtRemainPlayer;
	private Transform m_trnfScore;

	private int m_nRemainPlayer;
	private int m_nScore;
	private int m_nKillCount;

    private int m_nMyAccountHeroId;
    private ArenaMember m_myData;
    private DateTime m_startTime;
	private DateTime m_endTime;

    /// <summary>
    /// Starts true, so before DungeonStart the leave button and DungeonExit send a plain exit
    /// rather than an abandon.
    /// </summary>
    private bool m_bIsFinish = true;

    
	#region IDungeonUI methods
	/// <summary>
	/// The init steps run in this order because InitString and InitButton use the transforms that
	/// InitTransform finds, and InitTextInfoList needs m_dungeonUI.
	/// </summary>
	void Awake()
	{
		m_dungeonUI = transform.GetComponent<DungeonUI>();

        m_nMyAccountHeroId = Config.instance.SelectedPlayCharacter.CharacterAccountId;

        InitTransform();
        InitString();
        InitButton();
        InitTextInfoList();
	}

	private void InitTransform()
	{
		m_trnfResult = transform.Find("PanelResult");

		Transform trnfBackground = transform.Find("PanelBackground");
		m_trnfTime = trnfBackground.Find("ImageTimeBg");
		m_trnfBuff = trnfBackground.Find("ButtonBuff");
		m_trnfInfo = trnfBackground.Find("ImageInfoBg");
	}

	private void InitString()
	{
        m_trnfTime.Find("ButtonOut/Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_001"];
        m_trnfBuff.transform.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_002"];
	}

	private void InitButton()
	{
		m_trnfBuff.GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfBuff.GetComponent<Button>().onClick.AddListener(() =>
		{
            m_dungeonUI.OpenBuffPopup();
		});
	}

    /// <summary>
    /// Creates exactly five empty ranking rows under the info panel's ImageBg. UpdateArenaMember
    /// fills at most five for this reason.
    /// </summary>
    private void InitTextInfoList()
    {
        for (int i = 0; i < 5; i++)
        {
            Transform trnfTextInfo = m_dungeonUI.CreateTextInfo(m_dungeonUI.GetInDungeonObject("TextInfo0"), m_trnfInfo.Find("ImageBg"));
            Text txtTextInfo = trnfTextInfo.Find("Value").GetComponent<Text>();
            txtTextInfo.text = string.Empty;
            txtTextInfo.color = ColorUtility.GetColor32(1);
            this.m_textInfoList.Add(txtTextInfo);

        }
    }
    #endregion

    #region IDungeonStart methods
	/// <summary>
	/// Prepares the pre-combat state. The info panel stays hidden until AdaptToCombatTime shows it,
	/// and the score row and counters are reset here.
	/// </summary>
	public void AdaptDisplay()
	{
        m_trnfInfo.gameObject.SetActive(false);

        m_trnfInfo.Find("TitleTextList/TextTitle").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_062"] + " :";
        this.m_txtRemainPlayer = m_trnfInfo.Find("TitleTextList/TextValue").GetComponent<Text>();

		m_trnfScore = m_dungeonUI.CreateTextInfo(m_dungeonUI.GetInDungeonObject("TextInfo0"), m_trnfInfo.Find("ImageBg"));
        m_trnfScore.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_054"];
        this.m_nRemainPlayer = 0;
		this.m_nScore = 0;
		this.m_nKillCount = 0;
		
		m_trnfTime.Find("ButtonOut").GetComponent<Button>().onClick.RemoveAllListeners();
		// Once the match is over the button exits directly. During a match it shows a confirmation
		// popup whose callback is the abandon delegate.
		m_trnfTime.Find("ButtonOut").GetComponent<Button>().onClick.AddListener(() =>
		{
            if (m_bIsFinish)
            {
                ArenaExitEvent();
            }
            else
            {
                m_dungeonUI.OpenAlertPopup(Config.instance.Dic["A28_TXT_086"], ArenaAbandonEvent);
            }
		});

        m_trnfBuff.gameObject.SetActive(false);

		// Starts the waiting countdown toward the combat start.
		CalculateArenaWaitingDuration();
	}

	/// <summary>
	/// Takes the final score from the server's victory body, not from the local kill count.
	/// </summary>
	public void DisplayDungeonClear(object eventBody)
	{
		SEBArenaVictoryEventBody victory;
		if (eventBody is SEBArenaVictoryEventBody)
		{
			victory = (SEBArenaVictoryEventBody)eventBody;
		}
		else
		{
			print("EventBody is not Arena Clear EventBody");
			return;
		}

        m_nScore = victory.point;
		m_trnfScore.Find("Value").GetComponent<Text>().text = m_nScore.ToString("n0");

		((InGame)InGameController.Inst.ControlledView).PlayBGM("BGM_A_DungeonClear", false);

		// Unsubscribing stops late kill events from overwriting the final score, and
		// StopAllCoroutines below ends the timers started by this component.
		InGameController.Inst.OnPlayerKillUser -= UpdateDungeonKillCount;
		m_dungeonUI.InitResultDisplay();
		StopAllCoroutines();

        this.m_bIsFinish = true;

		m_dungeonUI.OpenArenaResultPopup(
            victory.point,
            victory.rewardExp,
            victory.rewardAchievePoint);

		Transform trnfBackground = m_trnfResult.Find("PopupArenaResult/PopupBackground");
		// The apply button on the result popup sends the exit request.
		trnfBackground.Find("ButtonApply").GetComponent<Button>().onClick.AddListener(() =>
		{
			ArenaExitEvent();
        });
    }

	/// <summary>
	/// Works the same way as DisplayDungeonClear, but uses the defeat body and the fail BGM.
	/// </summary>
	public void DisplayDungeonFail(object eventBody)
	{
		SEBArenaDefeatEventBody defeated;
		if (eventBody is SEBArenaDefeatEventBody)
		{
			defeated = (SEBArenaDefeatEventBody)eventBody;
		}
		else
		{
			print("EventBody is not Arena Fail ResponseBody");
			return;
		}

        m_nScore = defeated.point;
        m_trnfScore.Find("Value").GetComponent<Text>().text = m_nScore.ToString("n0");

        ((InGame)InGameController.Inst.ControlledView).PlayBGM("BGM_A_DungeonFail", false);
        
		InGameController.Inst.OnPlayerKillUser -= UpdateDungeonKillCount;
		m_dungeonUI.InitResultDisplay();
		StopAllCoroutines();

        this.m_bIsFinish = true;

        m_dungeonUI.OpenArenaResultPopup(
            defeated.point,
            defeated.rewardExp,
            defeated.rewardAchievePoint);

		Transform trnfBackground = m_trnfResult.Find("PopupArenaResult/PopupBackground");
		trnfBackground.Find("ButtonApply").GetComponent<Button>().onClick.AddListener(() =>
		{
			ArenaExitEvent();
        });
    }

	/// <summary>
	/// Opens the result popup with the abandon response's point and rewards. Unlike clear and fail,
	/// it neither updates the score text nor wires the apply button.
	/// </summary>
	public void UpdateDungeonAbandon(object responseBody)
	{
		ArenaAbandonResponseBody abandon;
		if (responseBody is ArenaAbandonResponseBody)
		{
			abandon = (ArenaAbandonResponseBody)responseBody;
		}
		else
		{
			print("EventBody is not Arena Fail ResponseBody");
			return;
		}
		Debug.Log("아레나 이벤트 삭제");
		InGameController.Inst.OnPlayerKillUser -= UpdateDungeonKillCount;
		m_dungeonUI.InitResultDisplay();
		StopAllCoroutines();

        this.m_bIsFinish = true;

        m_dungeonUI.OpenArenaResultPopup(
            abandon.point,
            abandon.rewardExp,
            abandon.rewardAchievePoint);
    }

	#endregion

	#region ILoadControllerDelegate methods
	/// <summary>
	/// Hooks the exit and abandon delegates to the arena controller's senders. Each call adds
	/// another subscription.
	/// </summary>
	public void LoadControllerEvent()
	{
		ArenaExitEvent += ArenaController.Inst.SendArenaExit;
		ArenaAbandonEvent += ArenaController.Inst.SendArenaAbandon;
	}
    #endregion

    #region IDungeonStart methods
    /// <summary>
    /// Switches to the combat phase. After this, leaving asks to abandon.
    /// </summary>
    public void DungeonStart()
	{
        this.AdaptToCombatTime();
        this.m_bIsFinish = false;
    }
    #endregion

    #region IDungeonkillCount methods
    /// <summary>
    /// The score is always recomputed from the local kill count. For example, with PointPerKill 10,
    /// the third kill gives 30, shown as "30".
    /// </summary>
    public void UpdateDungeonKillCount()
	{
		m_nKillCount++;
		m_nScore = m_nKillCount * Config.instance.Arena.PointPerKill;

		m_trnfScore.Find("Value").GetComponent<Text>().text = m_nScore.ToString("n0");
	}
	#endregion

	#region IDungeonStateChange methods
	/// <summary>
	/// nState is shown as the remaining-player count.
	/// </summary>
	public void UpdateDungeonState(int nState)
	{
		m_txtRemainPlayer.text = nState.ToString();
	}
	#endregion

	#region ICheckTrainingReward methods
	public void CheckTrainingReward()
	{
		transform.Find("PanelBackground").gameObject.SetActive(false);

		// Replaces the apply button's DestroyResultPopup listener with CloseSelf, so confirming
		// closes the dungeon UI.
		m_trnfResult.Find("PopupArenaResult/PopupBackground/ButtonApply").GetComponent<Button>().onClick.RemoveListener(m_dungeonUI.DestroyResultPopup);
		m_trnfResult.Find("PopupArenaResult/PopupBackground/ButtonApply").GetComponent<Button>().onClick.AddListener(m_dungeonUI.CloseSelf);

		StopAllCoroutines();
        // Moves the result panel under the scene object named Canvas, so hiding PanelBackground
        // above does not affect it.
        m_trnfResult.SetParent(GameObject.Find("Canvas").transform);
	}
	#endregion

    #region Inner methods
    /// <summary>
    /// Finds the schedule that opened most recently today, and counts down to its open time plus
    /// StartDelayTime.
    /// </summary>
    private void CalculateArenaWaitingDuration()
	{
        DateTime currentTime = Config.instance.GameConfig.GetCurrentServerTime();
        OpenSchedule openSchedule = Config.instance.Arena.OpenScheduleList[0];
        // Only schedules opened less than 43200 seconds (12 hours) ago count. If none qualifies,
        // the first schedule is kept.
        double shortestTime = 43200d;

        for (int i = 0; i < Config.instance.Arena.OpenScheduleList.Count; i++ )
        {
            // Seconds elapsed since this schedule's open time. For example, at 14:10 with OpenTime
            // 50400 (14:00) this is 600. Negative values mean the schedule has not opened yet.
            double _todaysTime = (currentTime.TimeOfDay - TimeSpan.FromSeconds(Config.instance.Arena.OpenScheduleList[i].OpenTime)).TotalSeconds;
            if (_todaysTime >= 0 && _todaysTime < shortestTime)
            {
                shortestTime = _todaysTime;
                openSchedule = Config.instance.Arena.OpenScheduleList[i];
            }
        }

        // OpenTime is treated as seconds after midnight of the current server day.
        DateTime todayStartTime = new DateTime(currentTime.Year, currentTime.Month, currentTime.Day);
        m_endTime = todayStartTime.Add(TimeSpan.FromSeconds(openSchedule.OpenTime + Config.instance.Arena.StartDelayTime));

        StartCoroutine(m_dungeonUI.DisplayWaitingMessage(m_endTime));
        print("Arena StartDelayTime : " + m_endTime);
        StartCoroutine(m_dungeonUI.ITimeLimit(m_endTime, 0, false));
        StartCoroutine(m_dungeonUI.ICountDown(m_endTime));
    }

	/// <summary>
	/// Starts the combat timer at the current server time plus LimitTime, and subscribes to kills
	/// so the score updates live.
	/// </summary>
	private void AdaptToCombatTime()
	{
		InGameController.Inst.OnPlayerKillUser += UpdateDungeonKillCount;

            m_trnfInfo.gameObject.SetActive(true);
        m_trnfScore.Find("Value").GetComponent<Text>().text = "0";
        m_trnfBuff.gameObject.SetActive(false);
        m_startTime = Config.instance.GameConfig.GetCurrentServerTime();
        m_endTime = m_startTime.AddSeconds(Config.instance.Arena.LimitTime);
        double dRemainedTime = (m_endTime - Config.instance.GameConfig.GetCurrentServerTime()).TotalSeconds;
        // Shows the starting time as minutes and seconds. For example, with LimitTime 300 it shows
        // "05" and "00". Minutes wraps past an hour, so 3900 seconds would show 05.
        m_trnfTime.Find("ImageClock/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_039"], TimeSpan.FromSeconds(dRemainedTime).Minutes.ToString("00"), TimeSpan.FromSeconds(dRemainedTime).Seconds.ToString("00"));
        StartCoroutine(m_dungeonUI.ITimeLimit(m_endTime, -1, true));
	}

    public void UpdateArenaMember(List<ArenaMember> arenaMemberList)
    {
        // Caps the count at the five rows made in InitTextInfoList. A list of 7 members fills rows
        // 0 to 4.
        int nMaxMemberCount = Mathf.Clamp(arenaMemberList.Count, 0, 5);

        // Is null when the local hero is not in the list.
        this.m_myData = arenaMemberList.Find(a => a.AccountHeroId == this.m_nMyAccountHeroId);
        // For Arabic, names pass through RTLService before display. Both branches otherwise fill
        // the same row texts.
        if (Config.instance.Language == "ar")
        {
            for (int i = 0; i < nMaxMemberCount; i++)
            {
                // Members with zero or negative points are skipped, so their rows keep whatever
                // text they had before.
                if (arenaMemberList[i].Point <= 0)
                {
                    continue;
                }

                this.m_textInfoList[i].transform.parent.Find("Text").GetComponent<Text>().text =
                    string.Format(
                        Config.instance.Dic["A28_TXT_106"],
                        i + 1,
                        RTLService.RTL.Convert(arenaMemberList[i].Name));

                this.m_textInfoList[i].text =
                    string.Format(
                        Config.instance.Dic["A28_TXT_149"],
                        arenaMemberList[i].Point);
            }
        }
        else
        {
            for (int i = 0; i < nMaxMemberCount; i++)
            {
                if (arenaMemberList[i].Point <= 0)
                {
                    continue;
                }

                this.m_textInfoList[i].transform.parent.Find("Text").GetComponent<Text>().text =
                    string.Format(
                        Config.instance.Dic["A28_TXT_106"],
                        i + 1,
                        arenaMemberList[i].Name);

                this.m_textInfoList[i].text =
                    string.Format(
                        Config.instance.Dic["A28_TXT_149"],
                        arenaMemberList[i].Point);
            }
        }
    }
    #endregion

    #region iDungeonExit methods
    /// <summary>
    /// Same choice as the leave button: exit when finished, abandon otherwise.
    /// </summary>
    public void DungeonExit()
    {
        if (m_bIsFinish)
        {
            ArenaExitEvent();
        }
        else
        {
            this.ArenaAbandonEvent();
        }
    }

    public Action ArenaExitEvent;
    public Action ArenaAbandonEvent;
    #endregion
}
