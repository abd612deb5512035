/*******************************************************************
* EXPDungeonUIControl
*                                         
* 경험치던전의 UI 컨트롤 클래스
* 경험치던전에 관련된 UI를 구성한다.             
*******************************************************************/
using System;
using System.Collections.Generic;
using UnityEngine;
using ClientCommon.ServerEventBody;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

/// <summary>
/// Drives the EXP dungeon screen on top of a sibling DungeonUI component, which supplies the
/// popups, countdown coroutines, result helpers and reward cards used here. Awake caches child
/// transforms, sets button labels and wires the buff button; AdaptDisplay then builds the wave and
/// monster counters, the exit button and the clock, and DungeonStart starts the limit timer once. A
/// clear or fail event stops every coroutine on this component, sets m_bIsFinish and builds a
/// result panel under PanelResult; that flag then decides whether leaving raises the exit or the
/// abandon action. Both public actions are filled by LoadControllerEvent; invoking one before it
/// has run throws, because the delegate is still null.
/// </summary>
public class EXPDungeonUIControl : MonoBehaviour, IDungeonUI, IDungeonMonsterCount, IDungeonWaveCount, IDungeonStart, IDungeonAbandon, iDungeonExit
{
	/// <summary>
	/// Sibling component on the same GameObject; every popup, timer coroutine and reward-card
	/// action is delegated to it.
	/// </summary>
	private DungeonUI m_dungeonUI;

	private Transform m_trnfResult;
	private Transform m_trnfTime;
	private Transform m_trnfBuff;
	private Transform m_trnfInfo;
	/// <summary>
	/// Created by AdaptDisplay and null until then, so the two Update methods only work after
	/// AdaptDisplay has run.
	/// </summary>
	private Transform m_trnfWaveCount;
	private Transform m_trnfMonsterCount;

	/// <summary>
	/// Set by AdaptDisplay and cleared by DungeonStart, so the limit timer and the hiding of the
	/// count panel happen once per display.
	/// </summary>
	private bool m_bFirstWave;
	/// <summary>
	/// Set when a clear or fail result arrives; the exit button and DungeonExit read it to choose
	/// between exit and abandon.
	/// </summary>
	private bool m_bIsFinish;
	/// <summary>
	/// Server-time window; reused first for the limit timer and later, after a clear, for the
	/// RewardDuration window.
	/// </summary>
	private DateTime m_startTime;
	private DateTime m_endTime;

	public Action EXPDungeonExitEvent;
	public Action EXPDungeonAbandonEvent;

	/// <summary>
	/// Handle of the running reward countdown, kept so a repick can stop the old countdown before
	/// starting a new one.
	/// </summary>
	private Coroutine _rewardCoroutine;
	#region UnityMethod

	/// <summary>
	/// The order matters: InitString and InitButton use the transforms that InitTransform finds.
	/// </summary>
	private void Awake()
	{
		m_dungeonUI = transform.GetComponent<DungeonUI>();

		InitTransform();
		InitString();
		InitButton();
	}

	#endregion

	private void InitTransform()
	{
		m_trnfResult = transform.Find("PanelResult");

		// Only needed to reach its children, so it is not kept in a field.
		Transform trnfBackgound = transform.Find("PanelBackground");

		m_trnfTime = trnfBackgound.Find("ImageTimeBg");
		m_trnfBuff = trnfBackgound.Find("ButtonBuff");
		m_trnfInfo = trnfBackgound.Find("ImageInfoBg");
	}

	private void InitString()
	{
		m_trnfTime.Find("ButtonOut/Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_001"];
		m_trnfBuff.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_002"];
	}

	private void InitButton()
	{
		// Clearing the listeners first leaves exactly one click handler attached.
		m_trnfBuff.GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfBuff.GetComponent<Button>().onClick.AddListener(() =>
		{
			m_dungeonUI.OpenBuffPopup();
		}
		);
	}

	#region IDungeonUI

	/// <summary>
	/// 화면을 초기화한다.
	/// </summary>
	public void AdaptDisplay()
	{
		m_trnfInfo.Find("TitleTextList/TextTitle").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_049"];

		// Both rows are cloned from the same "TextInfo0" template into ImageBg; they differ only
		// in the labels set below.
		m_trnfWaveCount = m_dungeonUI.CreateTextInfo(m_dungeonUI.GetInDungeonObject("TextInfo0"), m_trnfInfo.Find("ImageBg"));
		m_trnfMonsterCount = m_dungeonUI.CreateTextInfo(m_dungeonUI.GetInDungeonObject("TextInfo0"), m_trnfInfo.Find("ImageBg"));

		m_trnfWaveCount.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_027"];
		m_trnfMonsterCount.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_004"];

		m_bFirstWave = true;

		m_trnfTime.Find("ButtonOut").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfTime.Find("ButtonOut").GetComponent<Button>().onClick.AddListener(() =>
		{
			// Before a result exists, leaving asks for confirmation and raises abandon only
			// through the alert popup; afterwards it exits directly.
			if (m_bIsFinish)
			{
				EXPDungeonExitEvent.Invoke();
			}
			else
			{
				m_dungeonUI.OpenAlertPopup(Config.instance.Dic["A28_TXT_086"], EXPDungeonAbandonEvent);
			}
		}
		);

		m_trnfBuff.gameObject.SetActive(true);
		// Starts both counters at zero; the wave row shows zero against the configured WaveCount.
		UpdateDungeonWaveCount(0);
		UpdateDungeonMonsterCount(0);

		m_startTime = Config.instance.GameConfig.GetCurrentServerTime();
		m_endTime = m_startTime.AddSeconds(Config.instance.ExpDungeonList[0].LimitTime);

		// Minutes and Seconds are TimeSpan components, so a LimitTime of 90 seconds shows "01" and
		// "30".
		double RemainTime = (m_endTime - Config.instance.GameConfig.GetCurrentServerTime()).TotalSeconds;

		m_trnfTime.Find("ImageClock/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_039"], TimeSpan.FromSeconds(RemainTime).Minutes.ToString("00"), TimeSpan.FromSeconds(RemainTime).Seconds.ToString("00"));

		// Runs on this component, so the StopAllCoroutines call in either result handler also ends
		// this countdown.
		StartCoroutine(m_dungeonUI.ICountDown(Config.instance.ExpDungeonList[0].StartDelayTime));

	}


	/// <summary>
	/// 던전 보상창을 출력한다.	
	/// </summary>
	/// <param name="eventBody"> clear시 서버에서 날라오는 이벤트바디이다.</param>
	public void DisplayDungeonClear(object eventBody)
	{
		// A body of any other type is only logged, and the screen is left unchanged.
		SEBExpDungeonClearEventBody clearEventBody;

		if (eventBody is SEBExpDungeonClearEventBody)
		{
			clearEventBody = (SEBExpDungeonClearEventBody)eventBody;
		}
		else
		{
			print("EventBody is Not EXP DungeonClear EventBody");
			return;
		}

		var items = new List<object>();
		// The player gets 30 seconds to pick; the pick handler below captures RewardEndTime and
		// resets it on every repick.
		int nRewardLimitTime = 30;
		DateTime RewardEndTime = Config.instance.GameConfig.GetCurrentServerTime().AddSeconds(nRewardLimitTime);
		// 아이템 리스트를 초기화한다.
		for (int index = 0; index < clearEventBody.pickEntries.Length; index++)
		{
			object item;
			// Entries of type 1 become HeroGear built from rewardGear; every other type is
			// resolved by itemId in ItemList.
			if (clearEventBody.pickEntries[index].type == 1)      
			{
				item = new HeroGear(clearEventBody.pickEntries[index].rewardGear);
			}
			else                
			{
				var recvItem = Config.instance.ItemList.Find(match => match.ItemId == clearEventBody.pickEntries[index].itemId); 
				item = recvItem;   
			}
			// An item id missing from ItemList gives null, which is kept so that items stays
			// aligned with pickEntries by index.
			items.Add(item); 
		}

		((InGame)InGameController.Inst.ControlledView).PlayBGM("BGM_A_DungeonClear", false);
		// StopAllCoroutines ends the limit timer and the start countdown; the win animation and
		// reward countdown are started afterwards, so they survive it.
		m_dungeonUI.InitResultDisplay();
		StopAllCoroutines();
		m_bIsFinish = true;

		m_dungeonUI.CreateObject(m_trnfResult, "NewDisplayDungeonWin");
		var trnfDungeonWinBackGround = m_trnfResult.Find("NewDisplayDungeonWin/PopupBackground");


		trnfDungeonWinBackGround.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_021"];
		trnfDungeonWinBackGround.Find("ClearInfo/ClearTime/Text0").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_022"];
		// playTime is in seconds, so 125 gives "02" and "05".
		trnfDungeonWinBackGround.Find("ClearInfo/ClearTime/Text1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_101"], TimeSpan.FromSeconds(clearEventBody.playTime).Minutes.ToString("00"), TimeSpan.FromSeconds(clearEventBody.playTime).Seconds.ToString("00"));
		trnfDungeonWinBackGround.Find("ClearInfo/ImageResBg/Toggles/Toggle0/TextTitle").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_025"];
		trnfDungeonWinBackGround.Find("ClearInfo/ImageResBg/Toggles/Toggle1/TextTitle").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_026"];
		// The "n0" format adds culture-specific group separators and no decimals.
		trnfDungeonWinBackGround.Find("ClearInfo/ImageResBg/Toggles/Toggle0/TextValue").GetComponent<Text>().text = clearEventBody.rewardExp.ToString("n0");
		// Hiding Toggle1 leaves the EXP row as the only reward line.
		trnfDungeonWinBackGround.Find("ClearInfo/ImageResBg/Toggles/Toggle1").gameObject.SetActive(false);

		trnfDungeonWinBackGround.Find("Random/Text1").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_035"];
		trnfDungeonWinBackGround.Find("TimeLeft/Text0").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_034"];
		// The grade id is appended to the name, so grade 2 loads "ico_evaluation_02".
		trnfDungeonWinBackGround.Find("ImageRank").GetComponent<Image>().sprite = 
			Config.instance.LoadBundleAsset<Sprite>("gui_indungeon", "ico_evaluation_0" + clearEventBody.clearGradeId);

		trnfDungeonWinBackGround.Find("ButtonPick/Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_012"];
		// The cost shown is needPickDia at the current PickCount.
		trnfDungeonWinBackGround.Find("ButtonPick/TextBox/Text").GetComponent<Text>().text = m_dungeonUI.needPickDia[m_dungeonUI.PickCount].ToString();
		trnfDungeonWinBackGround.Find("ButtonPick").GetComponent<Button>().interactable = false;


		trnfDungeonWinBackGround.Find("ButtonPick").GetComponent<Button>().onClick.RemoveAllListeners();
		trnfDungeonWinBackGround.Find("ButtonPick").GetComponent<Button>().onClick.AddListener(() =>
		{
			// With a PickCount of zero, the first pick checks Dia against the cost and then
			// reveals all cards. At 4 or more picks it refuses. From 1 to 3 it reshuffles and
			// restarts the reward timer.
			if (m_dungeonUI.PickCount <= 0)
			{
				if (Config.instance.SelectedPlayCharacter.Dia < m_dungeonUI.needPickDia[m_dungeonUI.PickCount])
				{
					m_dungeonUI.ToastingEventTrigger(Config.instance.Dic["A28_TXT_139"], 0, ToastPosition.Center);
					return;
				}

				// Looked up again, and each step null-checked, before the button is disabled and
				// all cards are opened.
				Transform trnfButtonPick = trnfDungeonWinBackGround.Find("ButtonPick");
				if (trnfButtonPick != null)
				{
					Button btnButtonPick = trnfButtonPick.GetComponent<Button>();
					if (btnButtonPick != null)
					{
						btnButtonPick.interactable = false;
						m_dungeonUI.OpenRewardCardAll(items, DungeonType.ExpDungeon);
					}
				}
			}
			else
			{
				if (m_dungeonUI.PickCount >= 4)
				{
					m_dungeonUI.ToastingEventTrigger(Config.instance.Dic["A28_TXT_140"], 0, ToastPosition.Center);
					return;
				}

				if (Config.instance.SelectedPlayCharacter.Dia < m_dungeonUI.needPickDia[m_dungeonUI.PickCount])
				{
					m_dungeonUI.ToastingEventTrigger(Config.instance.Dic["A28_TXT_139"], 0, ToastPosition.Center);
					return;
				}

				trnfDungeonWinBackGround.Find("ButtonPick").GetComponent<Button>().interactable = false;
				StartCoroutine(m_dungeonUI.ShuffleCards());
				// Stopping the previous countdown keeps exactly one reward timer running.
				if (_rewardCoroutine != null)
				{
					StopCoroutine(_rewardCoroutine);
				}
				// Gives a fresh 30 seconds measured from this click.
				RewardEndTime = Config.instance.GameConfig.GetCurrentServerTime().AddSeconds(nRewardLimitTime);
				_rewardCoroutine = StartCoroutine(m_dungeonUI.ITimeDungeonReward(RewardEndTime));
			}
		});

		trnfDungeonWinBackGround.Find("Button/Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_007"];
		// Closes the result, opens a new window of RewardDuration seconds for ITimeLimit, then
		// opens the marble popup.
		trnfDungeonWinBackGround.Find("Button").GetComponent<Button>().onClick.AddListener(() =>
		{
			m_dungeonUI.DestroyResultPopup();
			m_startTime = Config.instance.GameConfig.GetCurrentServerTime();
			m_endTime = m_startTime.AddSeconds(Config.instance.ExpDungeonList[0].RewardDuration);

			StartCoroutine(m_dungeonUI.ITimeLimit(m_endTime, -3, false));

			((InGame)(InGameController.Inst.ControlledView)).gameUI.OpenMarblePopup();
		}
		);


		// Assumes at least four pick entries; items lines up with pickEntries by index, holding
		// null for an entry whose item lookup failed.
		for (int i = 0; i < 4; ++i)
		{
			var trnfItemStone = trnfDungeonWinBackGround.Find("Toggles/Toggle" + i + "/Toggle/ImageItem");

			if (clearEventBody.pickEntries[i].type == 1)
			{
				// The cast holds because items[i] was built as HeroGear for every type 1 entry.
				HeroGear gear = items[i] as HeroGear;

				// Sprite names come from the ids: GearId 1203 loads "eqmt_1203", and Grade 3 loads
				// frame "grd_03".
				trnfItemStone.GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + gear.GearId);
				trnfItemStone.Find("Text").GetComponent<Text>().text = gear.ItemName;
				trnfItemStone.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + gear.Grade.ToString("00"));
				m_dungeonUI.AssembleItem(trnfItemStone, gear);
			}
			else
			{
				// The icon is set from itemId even when the lookup fails; the name and frame are
				// set only when the item is found.
				var recvItem = Config.instance.ItemList.Find(a => a.ItemId == clearEventBody.pickEntries[i].itemId);
				trnfItemStone.GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + clearEventBody.pickEntries[i].itemId);
				if (recvItem != null)
				{
					trnfItemStone.Find("Text").GetComponent<Text>().text = recvItem.Name;
					trnfItemStone.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + recvItem.Grade.ToString("00"));
				}
				m_dungeonUI.OffImageItemOption(trnfItemStone);
			}

			// C# shares one loop variable across every iteration of a for loop, so without this
			// copy each handler would see 4.
			int nIndex = i;

			//중복 클릭 조정
			trnfDungeonWinBackGround.Find("Toggles/Toggle" + i + "/Toggle").GetComponent<Toggle>().onValueChanged.AddListener((value) =>
			{
				// Reacts only to a toggle turning on; while a card is open, a second open is
				// refused with a toast.
				if (value)
				{
					if (!m_dungeonUI.m_bIsCardOpen)
						m_dungeonUI.OpenRewardCard(nIndex, items, DungeonType.ExpDungeon);
					else
						m_dungeonUI.ToastingEventTrigger(Config.instance.Dic["A28_TXT_099"], 0, ToastPosition.Center);
				}
			});
		}

		StartCoroutine(m_dungeonUI.DisplayDungeonWinAnim());
		_rewardCoroutine = StartCoroutine(m_dungeonUI.ITimeDungeonReward(RewardEndTime));

		ExpDungeon curDungeon = Config.instance.ExpDungeonList[0];
		// Shows PlayCount against EnterCount: at 2 of 3 the text is white and retry is enabled,
		// and at 3 of 3 it is red, dimmed and disabled.
		string PlayStr = string.Format(Config.instance.Dic["A28_TXT_171"], curDungeon.PlayCount, curDungeon.EnterCount);
		if (curDungeon.PlayCount < curDungeon.EnterCount)
		{
			PlayStr = "<color=#FFFFFFFF>" + PlayStr + "</color>";
			m_trnfInfo.Find("ImageBg/ButtonNext2").GetComponent<Button>().onClick.RemoveAllListeners();
			m_trnfInfo.Find("ImageBg/ButtonNext2").GetComponent<Button>().onClick.AddListener(() =>
			{
				ExpDungeonController.Inst.retryDungeon();
			}
			);

			m_trnfInfo.Find("ImageBg/ButtonNext2").GetComponent<Button>().enabled = true;
			m_trnfInfo.Find("ImageBg/Dim").gameObject.SetActive(false);
			m_trnfInfo.Find("ImageBg/ButtonNext2/ImageOutArrow").gameObject.SetActive(true);
		}
		else
		{
			PlayStr = "<color=#FF0000FF>" + PlayStr + "</color>";
			// Only the Button component is disabled, so the object stays visible under the Dim
			// overlay.
			m_trnfInfo.Find("ImageBg/ButtonNext2").GetComponent<Button>().enabled = false;
			m_trnfInfo.Find("ImageBg/Dim").gameObject.SetActive(true);
			m_trnfInfo.Find("ImageBg/ButtonNext2/ImageOutArrow").gameObject.SetActive(false);
		}
		m_trnfInfo.Find("ImageBg/ButtonNext2/Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_011"];
		m_trnfInfo.Find("ImageBg/ButtonNext2").gameObject.SetActive(true);
		// The wave row is reused to show the play-count line, and its value and the monster row
		// are hidden.
		m_trnfWaveCount.Find("Value").gameObject.SetActive(false);
		m_trnfMonsterCount.gameObject.SetActive(false);
		m_trnfWaveCount.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_170"] + PlayStr;
	}

	// EXP 던전 패배패널
	public void DisplayDungeonFail(object eventBody)
	{
		SEBExpDungeonFailEventBody failEventBody;

		if (eventBody is SEBExpDungeonFailEventBody)
		{
			failEventBody = (SEBExpDungeonFailEventBody)eventBody;
		}
		else
		{
			print("EventBody is Not EXP DungeonFail EventBody");
			return;
		}

		((InGame)(InGameController.Inst.ControlledView)).PlayBGM("BGM_A_DungeonFail", false);
		// Same reset sequence as a clear, so any timers started before the loss are stopped here.
		m_dungeonUI.InitResultDisplay();
		StopAllCoroutines();
		m_bIsFinish = true;

		m_dungeonUI.CreateObject(m_trnfResult, "DisplayDungeonLose");

		var trnfDungeonLoseBackGround = m_trnfResult.Find("DisplayDungeonLose/PopupBackground");

		trnfDungeonLoseBackGround.Find("TextTitle").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_011"];
		trnfDungeonLoseBackGround.Find("Button/Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_005"];
		trnfDungeonLoseBackGround.Find("Button").GetComponent<Button>().onClick.RemoveAllListeners();
		trnfDungeonLoseBackGround.Find("Button").GetComponent<Button>().onClick.AddListener(() =>
		{
			EXPDungeonExitEvent.Invoke();
		}
		);

		// The lose panel lists only the EXP earned.
		m_dungeonUI.CreateRewardText(DungeonUI.RewardType.EXP, failEventBody.rewardExp, trnfDungeonLoseBackGround.Find("RewardList"));

		// Auto-exit waits a sixth of RewardDuration using integer division: 180 gives 30 seconds,
		// and 100 gives 16.
		int nRemainTime = Config.instance.ExpDungeonList[0].RewardDuration / 6;

		DateTime endTime = Config.instance.GameConfig.GetCurrentServerTime().AddSeconds(nRemainTime);

		// The countdown receives the exit action and is started after StopAllCoroutines, so it
		// keeps running.
		StartCoroutine(m_dungeonUI.ITimeDungeonLoseExitCount(endTime, EXPDungeonExitEvent));

	}

	/// <summary>
	/// 던전을 포기한다.
	/// </summary>
	public void UpdateDungeonAbandon(object responseBody)
	{
		// 사용하지 않아도 된다.
	}

	#endregion
	#region IDungeonStart
	public void DungeonStart()
	{
		// The lookup runs even when the guard below returns at once.
		Transform trnfWaveCount = transform.Find("PanelBackground/ImageCountBg");

		if (m_bFirstWave == false)
			return;

		// Starting at 1 keeps child 0 of ImageCountBg active and hides every other child.
		for (int i = 1; i < trnfWaveCount.childCount; i++)
		{
			trnfWaveCount.GetChild(i).gameObject.SetActive(false);
		}

		m_startTime = Config.instance.GameConfig.GetCurrentServerTime();
		m_endTime = m_startTime.AddSeconds(Config.instance.ExpDungeonList[0].LimitTime);

		StartCoroutine(m_dungeonUI.ITimeLimit(m_endTime, 0, true));

		m_bFirstWave = false;
	}

	/// <summary>
	/// Each call adds another subscription, so calling it twice sends each request twice.
	/// </summary>
	public void LoadControllerEvent()
	{
		EXPDungeonExitEvent += ExpDungeonController.Inst.SendExpDungeonExitEvent;
		EXPDungeonAbandonEvent += ExpDungeonController.Inst.SendExpDungeonAbandonEvent;
	}
	#endregion

	/// <summary>
	/// 던전의 Wave Count 을 업데이트 한다.
	/// </summary>
	/// <param name="nWaveCount">갱신할 Wave Count</param>
	public void UpdateDungeonWaveCount(int nWaveCount)
	{
		// Shows the current wave against the configured total, for example 3 and 10.
		m_trnfWaveCount.Find("Value").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_028"], nWaveCount, Config.instance.ExpDungeonList[0].WaveCount);
	}

	/// <summary>
	/// 던전의 Monster Count 을 업데이트한다.
	/// </summary>
	/// <param name="nMonsterCount">갱신할 Monster Count</param>
	public void UpdateDungeonMonsterCount(int nMonsterCount)
	{
		// Only the current count is shown; no total is passed.
		m_trnfMonsterCount.Find("Value").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_030"], nMonsterCount);
	}

	/// <summary>
	/// 던전을 포기한다.
	/// </summary>
	public void AbandonDungeon()
	{
		// Raises abandon directly, without the confirmation popup that the exit button shows.
		EXPDungeonAbandonEvent.Invoke();
	}

	/// <summary>
	/// Makes the same exit-or-abandon choice as the exit button, but with no confirmation before an
	/// abandon.
	/// </summary>
	public void DungeonExit()
	{
		if (m_bIsFinish)
		{
			EXPDungeonExitEvent.Invoke();
		}
		else
		{
			EXPDungeonAbandonEvent.Invoke();
		}
	}
}
