using ClientCommon;
using ClientCommon.ServerEventBody;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 암흑의 묘약 UI 제어
/// </summary>
public class AnkouTombUIControl : MonoBehaviour, IDungeonUI, IDungeonStart, IDungeonWaveCount, IDungeonScore, 
	IDungeonAbandon, ICheckTrainingReward, iDungeonExit
{
	/// <summary>
	/// 던전 UI 관리 스크립트
	/// </summary>
	private DungeonUI m_dungeonUI = null;

	/// <summary>
	/// 게임 결과 트랜스폼
	/// </summary>
	private Transform m_trnfResult = null;

	/// <summary>
	/// 남은 시간 트랜스폼
	/// </summary>
	private Transform m_trnfTime = null;

	/// <summary>
	/// 버프 트랜스폼
	/// </summary>
	private Transform m_trnfBuff = null;

	/// <summary>
	/// 정보 블럭 트랜스폼(웨이브, 점수)
	/// </summary>
	private Transform m_trnfInfo = null;

	/// <summary>
	/// 웨이브 카운트를 표시할 트랜스 폼
	/// </summary>
	private Transform m_trnfWaveCount = null;

	/// <summary>
	/// 점수를 표시할 트랜스폼
	/// </summary>
	private Transform m_trnfScore = null;

	/// <summary>
	/// 점수를 받아둘 정수
	/// </summary>
	private int m_nScore = 0;
	
	const int k_nEntranceTime1 = 0;
	const int k_nEntranceTime2 = 30;

	/// <summary>
	/// 게임이 끝났는지 체킹하는 플래그
	/// </summary>
	private bool m_bIsFinish = false;

	/// <summary>
	/// 시작 시간
	/// </summary>
	private System.DateTime m_startTime;

	/// <summary>
	/// 끝내는 시간
	/// </summary>
	private System.DateTime m_endTime;

	/// <summary>
	/// 암흑의 묘약 나가기 이벤트
	/// </summary>
	public Action AnkouTombExitEvent = null;

	/// <summary>
	/// 암흑의 묘약 포기 이벤트
	/// </summary>
	public Action AnkouTombAbandonEvent = null;

	/// <summary>
	/// 보상 받기 이벤트
	/// </summary>
	public Action<int> AnkouTombRewardEvent = null;

	/// <summary>
	/// 마법서 훈련과정이 진행중인지 체크
	/// </summary>
	private bool m_bQuestTraining
	{
		get
		{
			// True only when the character's main quest is exactly one past the required quest. In
			// that case AdaptDisplay shows a 00:00 clock and runs no waiting countdown.
			if (Config.instance.SelectedPlayCharacter.MainQuestId == Config.instance.AnkouTomb.RequiredMainQuestId + 1)
				return true;

			return false;
		}
	}


	//////////////////////////////////////////////////////////////////////////////////
	// Setting Function

	/// <summary>
	/// 암흑의 묘약 UI 초기화
	/// </summary>
	private void Awake()
	{
		// DungeonUI must be on the same GameObject, because every other method uses it.
		m_dungeonUI = transform.GetComponent<DungeonUI>();

		InitTransform();
		InitString();
		InitButton();
	}

	/// <summary>
	/// 트랜스폼 초기화
	/// </summary>
	private void InitTransform()
	{
		m_trnfResult = transform.Find("PanelResult");

		// These child names must match the prefab hierarchy, or Find returns null and the
		// InitString and InitButton calls that follow will fail.
		Transform trnfBg = transform.Find("PanelBackground");
		m_trnfTime = trnfBg.Find("ImageTimeBg");
		m_trnfBuff = trnfBg.Find("ButtonBuff");
		m_trnfInfo = trnfBg.Find("ImageInfoBg");
	}

	/// <summary>
	/// 스트링 초기화
	/// </summary>
	private void InitString()
	{
		//남은 시간 나가기 버튼
		m_trnfTime.Find("ButtonOut/Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_001"];

		//버프 버튼
		m_trnfBuff.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_002"];
	}

	/// <summary>
	/// 버튼 초기화
	/// </summary>
	private void InitButton()
	{
		//버프 버튼 기능 연결
		m_trnfBuff.GetComponent<Button>().onClick.RemoveAllListeners();
		// RemoveAllListeners above keeps repeated setup from stacking buff popup handlers.
		m_trnfBuff.GetComponent<Button>().onClick.AddListener
			(
				() =>
				{
					m_dungeonUI.OpenBuffPopup();
				}
			);
	}

	/// <summary>
	/// 페이지를 그려주는 함수
	/// </summary>
	public void AdaptDisplay()
	{
		//정보판의 우상단의 웨이브, 점수 비활성화
		m_trnfInfo.gameObject.SetActive(false);

		//정보판의 타이틀 바꿔주기
		m_trnfInfo.Find("TitleTextList/TextTitle").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_049"];

		//정보판에 웨이브, 점수 생성
		m_trnfWaveCount = m_dungeonUI.CreateTextInfo(m_dungeonUI.GetInDungeonObject("TextInfo0"), m_trnfInfo.Find("ImageBg"));
		// Both rows are built from the same TextInfo0 template, and only their label text tells
		// them apart.
		m_trnfScore = m_dungeonUI.CreateTextInfo(m_dungeonUI.GetInDungeonObject("TextInfo0"), m_trnfInfo.Find("ImageBg"));
		m_trnfWaveCount.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_031"];
		m_trnfScore.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_054"];

		//변수들 초기화
		m_nScore = 0;

		//아웃버튼 누르면 암흑의 묘약에서 나가는 페이지 띄우기
		m_trnfTime.Find("ButtonOut").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfTime.Find("ButtonOut").GetComponent<Button>().onClick.AddListener
			(
				() =>
				{
					AnkouTombAbandonEvent();
				}
			);

		//버프 버튼 비활성화
		m_trnfBuff.gameObject.SetActive(false);

		// During the training quest, no schedule countdown runs and the clock is fixed at 00:00.
		if (m_bQuestTraining)
			transform.Find("PanelBackground/ImageTimeBg/ImageClock/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_039"], "00", "00");
		else
			CalculateAnkouTombWaitingDuration();

		//기다림 대접 메세지 띄우기
		StartCoroutine(m_dungeonUI.DisplayWaitingMessage(Config.instance.Dic["A10_TXT_189"], 5));
	}

	/// <summary>
	/// 클리어 팝업 띄우기
	/// </summary>
	/// <param name="eventBody">EventBody</param>
	public void DisplayDungeonClear(object eventBody)
	{
		// Any other body type is logged and ignored, which leaves the game unfinished and the
		// coroutines running.
		SEBAnkouTombClearEventBody clearEventBody = null;
		if (eventBody is SEBAnkouTombClearEventBody)
			clearEventBody = (SEBAnkouTombClearEventBody)eventBody;
		else
		{
			print("EventBody is not AnkouTomb Clear EventBody");
			return;
		}

		((InGame)InGameController.Inst.ControlledView).PlayBGM("BGM_A_DungeonClear", false);

		//현재 떠있는 팝업들 제거
		m_dungeonUI.InitResultDisplay();

		//모든 코루틴 종료
		StopAllCoroutines();

		//게임이 종료,
		m_bIsFinish = true;

		//클리어 팝업 생성
		m_dungeonUI.CreateObject(m_trnfResult, "DisplayTrainingWin");
		// This lookup only works after CreateObject above has added DisplayTrainingWin under
		// m_trnfResult.
		Transform trnfTrainingWin = m_trnfResult.Find("DisplayTrainingWin/PopupBackground");

		//타이틀
		trnfTrainingWin.Find("ImageBackground/ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_045"];

		//점수
		trnfTrainingWin.Find("ImageBackground/Texts/TextList0/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_064"];
		// "n0" prints the value with group separators and no decimals.
		trnfTrainingWin.Find("ImageBackground/Texts/TextList0/Value").GetComponent<Text>().text = clearEventBody.point.ToString("n0");

		//다이아
		trnfTrainingWin.Find("ImageBackground/Texts/TextList1/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_065"];
		trnfTrainingWin.Find("ImageBackground/Texts/TextList1/Value").GetComponent<Text>().text = clearEventBody.rewardOwnGold.ToString("n0");

		//경험치
		trnfTrainingWin.Find("ImageBackground/Texts/TextList2/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_066"];
		trnfTrainingWin.Find("ImageBackground/Texts/TextList2/Value").GetComponent<Text>().text = clearEventBody.rewardExp.ToString("n0");

		//추가 아이템
		trnfTrainingWin.Find("ImageBackground/RewardBackground/ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_070"];
		// List.Find returns null when no item matches randomRewardItemId.
		m_dungeonUI.CreateTrainingItemReward(Config.instance.ItemList.Find(a => a.ItemId == clearEventBody.randomRewardItemId),
			clearEventBody.randomRewardItemCount);

		//경험치 20% 보너스 텍스트
		trnfTrainingWin.Find("ImageBackground/Toggles/Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_067"];

		//경험치 100%획득(6 다이아)텍스트
		trnfTrainingWin.Find("ImageBackground/Toggles/Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_068"];

		//경험치 200%획득(12 다이아)텍스트
		trnfTrainingWin.Find("ImageBackground/Toggles/Toggle2/Label").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_069"];

		//선택한 보상에 대한 설명
		trnfTrainingWin.Find("ImageBackground/ImageTextBg/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_071"];

		//경험치 받기 버튼 텍스트
		trnfTrainingWin.Find("ImageBackground/Button/Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_009"];

		//확인 버튼 누를 경우, 선택한 보상 인덱스로 보상 이벤트 호출
		int m_nExpRewardIndex = 0;
		trnfTrainingWin.Find("ImageBackground/Toggles/Toggle0").GetComponent<Toggle>().onValueChanged.AddListener
			(
				(value) =>
				{
					if (value)
					{
						trnfTrainingWin.Find("ImageBackground/ImageTextBg/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_071"];
						m_nExpRewardIndex = 0;
					}
				}
			);
		trnfTrainingWin.Find("ImageBackground/Toggles/Toggle1").GetComponent<Toggle>().onValueChanged.AddListener
			(
				(value) =>
				{
					if (value)
					{
						trnfTrainingWin.Find("ImageBackground/ImageTextBg/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_072"], Config.instance.AnkouTomb.Exp2xUnOwnDia);
						m_nExpRewardIndex = 1;
					}
				}
			);
		trnfTrainingWin.Find("ImageBackground/Toggles/Toggle2").GetComponent<Toggle>().onValueChanged.AddListener
			(
				(value) =>
				{
					if (value)
					{
						trnfTrainingWin.Find("ImageBackground/ImageTextBg/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_073"], Config.instance.AnkouTomb.Exp3xUnOwnDia);
						m_nExpRewardIndex = 2;
					}
				}
			);
		trnfTrainingWin.Find("ImageBackground/Button").GetComponent<Button>().onClick.AddListener
			(
				() =>
				{
					// Each paid option checks the character's Dia against its cost before raising
					// the event. If the Dia is short, a toast is shown and the reward event is not
					// raised.
					if (m_nExpRewardIndex == 1)
					{
						if (Config.instance.AnkouTomb.Exp2xUnOwnDia > Config.instance.SelectedPlayCharacter.Dia)
						{
							m_dungeonUI.ToastingEventTrigger(Config.instance.Dic["A10_TXT_158"], 0, ToastPosition.Center);
							return;
						}
						else
							AnkouTombRewardEvent(m_nExpRewardIndex);
					}
					else if (m_nExpRewardIndex == 2)
					{
						if (Config.instance.AnkouTomb.Exp3xUnOwnDia > Config.instance.SelectedPlayCharacter.Dia)
						{
							m_dungeonUI.ToastingEventTrigger(Config.instance.Dic["A10_TXT_158"], 0, ToastPosition.Center);
							return;
						}
						else
							AnkouTombRewardEvent(m_nExpRewardIndex);
					}
					else
					{
						AnkouTombRewardEvent(m_nExpRewardIndex);
					}
				}
			);
		m_dungeonUI.OffAutoPlayToggleArrow();

		// The reward choice window lasts RewardDuration seconds from now. When it ends, the
		// coroutine is handed the exit event.
		m_startTime = Config.instance.GameConfig.GetCurrentServerTime();
		m_endTime = m_startTime.AddSeconds(Config.instance.AnkouTomb.RewardDuration);
		StartCoroutine(m_dungeonUI.ITrainingResultTimeLimit(m_endTime, AnkouTombExitEvent, -3));
	}

	/// <summary>
	/// 실패 팝업 띄우기
	/// </summary>
	/// <param name="eventBody">EventBody</param>
	public void DisplayDungeonFail(object eventBody)
    {
		SEBAnkouTombFailEventBody failEventBody = null;
		if (eventBody is SEBAnkouTombFailEventBody)
			failEventBody = (SEBAnkouTombFailEventBody)eventBody;
		else
		{
			print("EventBody is not AnkouTomb Fail EventBody");
			return;
		}

		((InGame)InGameController.Inst.ControlledView).PlayBGM("BGM_A_DungeonFail", false);

		//현재 떠있는 팝업들 제거
		m_dungeonUI.InitResultDisplay();

		//모든 코루틴 종료
		StopAllCoroutines();

		//게임이 종료,
		m_bIsFinish = true;

		//실패 팝업 생성
		m_dungeonUI.CreateObject(m_trnfResult, "DisplayTrainingLose");
		Transform trnfTrainingLose = m_trnfResult.Find("DisplayTrainingLose/PopupBackground");

		//타이틀
		trnfTrainingLose.Find("ImageBackground/ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_047"];

		//점수
		trnfTrainingLose.Find("ImageBackground/Texts/TextList0/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_064"];
		trnfTrainingLose.Find("ImageBackground/Texts/TextList0/Value").GetComponent<Text>().text = failEventBody.point.ToString("n0");

		//다이아
		trnfTrainingLose.Find("ImageBackground/Texts/TextList1/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_065"];
		trnfTrainingLose.Find("ImageBackground/Texts/TextList1/Value").GetComponent<Text>().text = failEventBody.rewardOwnGold.ToString("n0");

		//경험치
		trnfTrainingLose.Find("ImageBackground/Texts/TextList2/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_066"];
		trnfTrainingLose.Find("ImageBackground/Texts/TextList2/Value").GetComponent<Text>().text = failEventBody.rewardExp.ToString("n0");

		//경험치 받기 버튼 텍스트
		trnfTrainingLose.Find("ImageBackground/Button/Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_009"];

		//확인 버튼 누를 경우, 기본 보상 받고 팝업 제거
		trnfTrainingLose.Find("ImageBackground/Button").GetComponent<Button>().onClick.AddListener
			(
				() =>
				{
					// Listeners run in the order they were added, so the reward event fires before
					// the popup is destroyed below.
					AnkouTombRewardEvent(0);
				}
			);
		trnfTrainingLose.Find("ImageBackground/Button").GetComponent<Button>().onClick.AddListener
			(
				() =>
				{
					m_dungeonUI.DestroyResultPopup();
				}
			);

		m_dungeonUI.OffAutoPlayToggleArrow();

		m_startTime = Config.instance.GameConfig.GetCurrentServerTime();
		// The fail screen gets one sixth of the clear screen's window. For example, a
		// RewardDuration of 60 gives 10 seconds here.
		m_endTime = m_startTime.AddSeconds(Config.instance.AnkouTomb.RewardDuration / 6);
		StartCoroutine(m_dungeonUI.ITrainingResultTimeLimit(m_endTime, AnkouTombExitEvent, 0));
	}

    /// <summary>
    /// 던전 포기 처리(IDungeonAbandon)
    /// </summary>
    /// <param name="responseBody">응답</param>
    public void UpdateDungeonAbandon(object responseBody)
    {
    }

	//////////////////////////////////////////////////////////////////////////////////
	// MVCS Controller Event

	/// <summary>
	/// 암흑의 묘약 제어 이벤트등록
	/// </summary>
	public void LoadControllerEvent()
	{
		// These use +=, so each call adds another subscription and a later invoke sends the
		// request once per call.
		AnkouTombExitEvent += AnkouTombController.Inst.SendAnkouTombExit;
		AnkouTombAbandonEvent += AnkouTombController.Inst.SendAnkouTombAbandon;
	}

	/// <summary>
	/// 점수를 받아옴
	/// </summary>
	/// <param name="nScore">받아온 점수</param>
	public void UpdateDungeonScore(int nScore)
	{
		// The score is kept as a running total. Passing 0 only redraws the current total, and
		// AdaptDisplay is what resets it to 0.
		m_nScore += nScore;
		m_trnfScore.Find("Value").GetComponent<Text>().text = m_nScore.ToString("n0");
	}

	/// <summary>
	/// 웨이브 카운트 표시 갱신
	/// </summary>
	/// <param name="nWaveCount">받아온 웨이브 카운트</param>
	public void UpdateDungeonWaveCount(int nWaveCount)
	{
		m_trnfWaveCount.Find("Value").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_057"], nWaveCount, Config.instance.AnkouTomb.WaveCount);
	}

	/// <summary>
	/// 던전 시작
	/// </summary>
	public void DungeonStart()
	{
		// Stops the waiting countdown started in AdaptDisplay so that it does not run alongside
		// the combat timer started next.
		StopAllCoroutines();
		AdaptToCombatTime();
	}

	/// <summary>
	/// 던전 포기
	/// </summary>
	public void AbandonDungeon()
	{
		AnkouTombAbandonEvent();
	}

	/// <summary>
	/// 훈련 보상 확인
	/// </summary>
	public void CheckTrainingReward()
	{
		// Hides the in-game HUD while the reward result is being handled.
		transform.Find("PanelBackground").gameObject.SetActive(false);
		// After the reward is confirmed, the controller's destroy event both removes the result
		// popup and closes this UI.
		AnkouTombController.Inst.DestroyResultPopupEvent += m_dungeonUI.DestroyResultPopup;
		AnkouTombController.Inst.DestroyResultPopupEvent += m_dungeonUI.CloseSelf;
		StopAllCoroutines();
	}

	/// <summary>
	/// 다음 이벤트 시간 확인 후 시간 지정
	/// </summary>
	private void CalculateAnkouTombWaitingDuration()
	{
		//현재 시간 저장
		System.DateTime curTime = Config.instance.GameConfig.GetCurrentServerTime();

		//조건 확인 후 시간 지정
		OpenSchedule tempSchedule = Config.instance.AnkouTomb.OpenScheduleList[0];
		// Picks the schedule whose open time passed most recently today, within the last 12 hours
		// (43200 seconds). If none qualifies, the first entry is kept. Example: at 14:00 with
		// openings at 10:00 and 13:00, the gaps are 14400 and 3600 seconds, so 13:00 is chosen.
		double fDayGap = 43200d;
		for (int i = 0; i < Config.instance.AnkouTomb.OpenScheduleList.Count; ++i)
		{
			// A negative value means this opening has not come yet today, so the check below skips
			// it.
			double fTemp = (curTime.TimeOfDay - TimeSpan.FromSeconds(Config.instance.AnkouTomb.OpenScheduleList[i].OpenTime)).TotalSeconds;
			if (fTemp >= 0 && fTemp < fDayGap)
			{
				fDayGap = fTemp;
				tempSchedule = Config.instance.AnkouTomb.OpenScheduleList[i];
			}
		}

		// Midnight of the current server day. Open times are seconds from this point, so the start
		// delay is added on top of it.
		System.DateTime zeroTime = new System.DateTime(curTime.Year, curTime.Month, curTime.Day);

		//대기시간 시작
		m_endTime = zeroTime.Add(TimeSpan.FromSeconds(tempSchedule.OpenTime + Config.instance.AnkouTomb.StartDelayTime));
		Debug.Log("AnkouTomb StartDelayTime : " + m_endTime);
		StartCoroutine(m_dungeonUI.ITimeLimit(m_endTime, 0, false));
	}

	/// <summary>
	/// 본격 던전 시간 진행으로 돌입
	/// </summary>
	private void AdaptToCombatTime()
	{
		//정보판을 표시해줄 수 있게 함
		m_trnfInfo.gameObject.SetActive(true);

		//나가기 버튼 새로 설정
		m_trnfTime.Find("ButtonOut").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfTime.Find("ButtonOut").GetComponent<Button>().onClick.AddListener
			(
				() =>
				{
					// m_bIsFinish is set only by the clear and fail screens. Before that, the out
					// button asks for confirmation and abandons; after it, the button exits
					// directly.
					if (m_bIsFinish)
					{
						AnkouTombExitEvent();
					}
					else
					{
						m_dungeonUI.OpenAlertPopup(Config.instance.Dic["A28_TXT_086"], AnkouTombAbandonEvent);
					}
				}
			);

		//버프 상점 버튼을 표시해줄 수 있게 함
		m_trnfBuff.gameObject.SetActive(true);

		//점수 0으로 초기화
		UpdateDungeonScore(0);
		//라운드 0으로 초기화
		UpdateDungeonWaveCount(0);

		//내용 바꿔주기
		m_startTime = Config.instance.GameConfig.GetCurrentServerTime();
		// The combat countdown starts from the server time at the moment DungeonStart is handled,
		// not from the schedule.
		m_endTime = m_startTime.AddSeconds(Config.instance.AnkouTomb.LimitTime);

		//남은 시간 갱신
		double dTotalSeconds = (m_endTime - Config.instance.GameConfig.GetCurrentServerTime()).TotalSeconds;
		// The clock text is filled in right away, because the coroutine started below updates it
		// only later.
		m_trnfTime.Find("ImageClock/Text").GetComponent<Text>().text
				= string.Format(Config.instance.Dic["A28_TXT_039"],
				System.TimeSpan.FromSeconds(dTotalSeconds).Minutes.ToString("00"),
				System.TimeSpan.FromSeconds(dTotalSeconds).Seconds.ToString("00"));

		StartCoroutine(m_dungeonUI.ITimeLimit(m_endTime, -1, true));
	}

	/// <summary>
	/// 던전 나가기
	/// </summary>
	public void DungeonExit()
	{
		AnkouTombAbandonEvent();
	}
}
