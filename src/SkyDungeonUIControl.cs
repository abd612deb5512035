/*
 * Drives the sky dungeon's in-game screen on top of a shared DungeonUI component, which supplies
 * the popups, countdown coroutines and reward cards. LoadControllerEvent runs first and caches the
 * panel transforms and buttons. AdaptDisplay then loads the current dungeon's settings and starts
 * the waiting countdown, and DungeonStart switches to the combat time limit. Server events arrive
 * as untyped bodies. The clear handler builds a win popup with four reward cards and a timed pick
 * button. The fail handler shows a lose popup with an automatic exit countdown, and both result
 * handlers stop this component's coroutines before starting their own timers.
 */
using ClientCommon;
using ClientCommon.ServerEventBody;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SkyDungeonUIControl : MonoBehaviour, IDungeonUI, IDungeonStateChange, IDungeonAbandon, IDungeonStart, IDungeonMonsterCount, iDungeonExit
{
	/// <summary>
	/// Shared DungeonUI on the same GameObject. Every popup, timer coroutine and reward-card call
	/// goes through it, so LoadControllerEvent must fetch it before any other method here runs.
	/// </summary>
	private DungeonUI m_dungeonUI;
	private Transform m_trnfResult;

	private Transform m_trnfTime;
	private Transform m_trnfBuff;
	private Transform m_trnfInfo;
	private Transform m_trnfDungeonInfo;
	private Transform m_trnfRemainMonsterInfo;

	/// <summary>
	/// Settings row for the character's current sky dungeon, assigned by AdaptDisplay.
	/// StartDelayTime, LimitTime and RewardDuration are read from it later, so DungeonStart and
	/// DisplayDungeonFail depend on AdaptDisplay having run.
	/// </summary>
	private SkyDungeon m_SkyDungeon;
	/// <summary>
	/// Start and end of whichever timer is current. The waiting countdown, the combat limit and the
	/// reward-selection limit overwrite these in turn.
	/// </summary>
	private DateTime m_startTime;
	private DateTime m_endTime;
	/// <summary>
	/// Handle of the reward pick timer, kept so a paid reshuffle can stop the running timer before
	/// starting a fresh one.
	/// </summary>
	private Coroutine _rewardCoroutine;
	
	/// <summary>
	/// Order matters here: InitString and InitButton read the transforms that InitTransform finds.
	/// </summary>
	public void LoadControllerEvent()
	{
		m_dungeonUI = GetComponent<DungeonUI>();

		InitTransform();
		InitString();
		InitButton();
	}

	private void InitTransform()
	{
		// PanelResult is a direct child of this object, while the time, buff and info panels sit
		// under PanelBackground.
		m_trnfResult	= transform.Find("PanelResult");
		var trnf = transform.Find("PanelBackground");

		m_trnfTime = trnf.Find("ImageTimeBg");
		m_trnfBuff = trnf.Find("ButtonBuff");
		m_trnfInfo = trnf.Find("ImageInfoBg");
	}

	private void InitString()
	{
		Text textExit = m_trnfTime.Find("ButtonOut/Text").GetComponent<Text>();
		textExit.text = Config.instance.Dic["A28_BTN_001"];

		Text textBuff = m_trnfBuff.Find("Text").GetComponent<Text>();
		textBuff.text = Config.instance.Dic["A28_BTN_002"];
	}

	private void InitButton()
	{
		// Listeners are cleared first so that calling this again does not stack duplicate
		// OpenBuffPopup handlers.
		m_trnfBuff.GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfBuff.GetComponent<Button>().onClick.AddListener(() => m_dungeonUI.OpenBuffPopup());
	}

	public void AdaptDisplay()
	{
		// Find returns null when no dungeon matches the character's SkyDungeonId, and the
		// StartDelayTime read at the end of this method needs a match.
		m_SkyDungeon = Config.instance.SkyDungeonList.Find(a => a.DungeonId == Config.instance.SelectedPlayCharacter.SkyDungeonId);

		m_trnfInfo.Find("TitleTextList/TextTitle").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_049"];

		// Both rows are cloned from the same TextInfo0 template into the info background. The
		// first shows the dungeon state text. The second shows the remaining monster count and
		// stays hidden until play begins.
		m_trnfDungeonInfo = m_dungeonUI.CreateTextInfo(m_dungeonUI.GetInDungeonObject("TextInfo0"), m_trnfInfo.Find("ImageBg"));
		m_trnfRemainMonsterInfo = m_dungeonUI.CreateTextInfo(m_dungeonUI.GetInDungeonObject("TextInfo0"), m_trnfInfo.Find("ImageBg"));

		Text text = m_trnfDungeonInfo.Find("Text").GetComponent<Text>();
		text.text = Config.instance.Dic["A28_TXT_018"];
		m_trnfDungeonInfo.Find("Value").gameObject.SetActive(false);
		m_trnfRemainMonsterInfo.gameObject.SetActive(false);


		// Before a result arrives, the exit button asks for confirmation and then sends an abandon
		// request. Both result handlers later rebind it to a plain exit.
		m_trnfTime.Find("ButtonOut").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfTime.Find("ButtonOut").GetComponent<Button>().onClick.AddListener(() => m_dungeonUI.OpenAlertPopup(Config.instance.Dic["A28_TXT_086"], SkyDungeonController.Inst.SendSkyDungeonAbandon));

		m_trnfBuff.gameObject.SetActive(true);

		// Starts the pre-start countdown, so it must run after m_SkyDungeon is assigned above.
		CalculateSkyDungeonWaitingDuration();
	}

	/// <summary>
	/// Resolves the pick entries into items, rebinds the exit button and fills the win popup with
	/// clear time, rewards and grade. It then wires the pick button and the four card toggles, and
	/// starts the win animation and the reward timer.
	/// </summary>
	public void DisplayDungeonClear(object eventBody) // Server To Client
	{
		SEBSkyDungeonClearEventBody clearEventBody;
		// A body of any other type is logged and ignored, which leaves the current display
		// untouched.
		if (eventBody is SEBSkyDungeonClearEventBody)
			clearEventBody = (SEBSkyDungeonClearEventBody)eventBody;
		else
		{
			UnityEngine.Debug.Log("EventBody is not DungeonClear EventBody");
			return;
		}

		Debug.Log("Gold : " + clearEventBody.rewardOwnGold);

		List<System.Object> items = new List<System.Object>();

		// Seconds the player has to pick reward cards. The same span is reused when a reshuffle
		// restarts the timer.
		int nRewardLimitTime = 30;

		// The pick-button lambda captures this local and reassigns it on each reshuffle before
		// restarting the timer.
		DateTime RewardEndTime = Config.instance.GameConfig.GetCurrentServerTime().AddSeconds(nRewardLimitTime);

		// An entry that resolves to no item is kept as null, so items stays aligned with
		// pickEntries by index.
		for (int pickIndex = 0; pickIndex < clearEventBody.pickEntries.Length; pickIndex++)
		{
			object item = null;
			// Gear entries build a HeroGear from the server's gear data. All other entries are
			// looked up by ItemId in the item table, which gives null when no item matches.
			if (clearEventBody.pickEntries[pickIndex].type == ValuableType.vtINVENITEM_GEAR)
			{
				item = new HeroGear(clearEventBody.pickEntries[pickIndex].rewardGear);
			}
			else
			{
				Item tmp = Config.instance.ItemList.Find(match => match.ItemId == clearEventBody.pickEntries[pickIndex].itemId);
				item = tmp;
			}

			items.Add(item);
		}

		((InGame)InGameController.Inst.ControlledView).PlayBGM("BGM_A_DungeonClear");


		m_dungeonUI.InitResultDisplay();
		// Stops the waiting, combat and any other coroutines started on this component, so their
		// timers do not keep running under the result popup.
		StopAllCoroutines();
		m_trnfTime.Find("ButtonOut").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfTime.Find("ButtonOut").GetComponent<Button>().onClick.AddListener(() => SkyDungeonController.Inst.SendDungeonExit());
		m_dungeonUI.CreateObject(m_trnfResult, "NewDisplayDungeonWin");

		Transform trnfDungeonWin = m_trnfResult.Find("NewDisplayDungeonWin/PopupBackground");

		trnfDungeonWin.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_021"];
		trnfDungeonWin.Find("ClearInfo/ClearTime/Text0").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_022"];
		// playTime is in seconds and is shown as zero-padded minutes and seconds; for example, 125
		// gives 02 and 05.
		trnfDungeonWin.Find("ClearInfo/ClearTime/Text1").GetComponent<Text>().text = 
			string.Format(Config.instance.Dic["A28_TXT_101"], TimeSpan.FromSeconds(clearEventBody.playTime).Minutes.ToString("00"), TimeSpan.FromSeconds(clearEventBody.playTime).Seconds.ToString("00"));

		trnfDungeonWin.Find("ClearInfo/ImageResBg/Toggles/Toggle2").gameObject.SetActive(true);
		// Toggle2 shows the rune piece reward. Its sprite name is built from the item id, so id 7
		// loads item_7 from gui_items.
		trnfDungeonWin.Find("ClearInfo/ImageResBg/Toggles/Toggle2/Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + clearEventBody.rewardRunePiece.itemId);

		trnfDungeonWin.Find("ClearInfo/ImageResBg/Toggles/Toggle0/TextTitle").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_025"];
		trnfDungeonWin.Find("ClearInfo/ImageResBg/Toggles/Toggle1/TextTitle").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_026"];

		// The rune piece id must match an item in the table, because Name is read from the Find
		// result directly.
		trnfDungeonWin.Find("ClearInfo/ImageResBg/Toggles/Toggle2/TextTitleValue").GetComponent<Text>().text =
			string.Format(Config.instance.Dic["A28_TXT_168"], Config.instance.ItemList.Find(a => a.ItemId == clearEventBody.rewardRunePiece.itemId).Name, clearEventBody.rewardRunePiece.count);

		// The n0 format adds group separators and no decimals, so 12345 shows as 12,345 in a
		// culture that uses commas.
		trnfDungeonWin.Find("ClearInfo/ImageResBg/Toggles/Toggle0/TextValue").GetComponent<Text>().text = clearEventBody.rewardExp.ToString("n0");
		trnfDungeonWin.Find("ClearInfo/ImageResBg/Toggles/Toggle1/TextValue").GetComponent<Text>().text = clearEventBody.rewardOwnGold.ToString("n0");

		trnfDungeonWin.Find("Random/Text1").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_035"];

		trnfDungeonWin.Find("TimeLeft/Text0").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_034"];

		trnfDungeonWin.Find("ButtonPick/Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_012"];
		// Shows the diamond cost of the next pick, indexed by how many picks have been made so
		// far.
		trnfDungeonWin.Find("ButtonPick/TextBox/Text").GetComponent<Text>().text = m_dungeonUI.needPickDia[m_dungeonUI.PickCount].ToString();
		trnfDungeonWin.Find("ButtonPick").GetComponent<Button>().interactable = false;
		trnfDungeonWin.Find("ButtonPick").GetComponent<Button>().onClick.RemoveAllListeners();
		trnfDungeonWin.Find("ButtonPick").GetComponent<Button>().onClick.AddListener(() =>
		{
			if (m_dungeonUI.PickCount <= 0)  // 처음 선택
			{
				// The character's diamonds are checked against the cost for the current pick
				// count. Too few shows a toast and changes nothing.
				if (Config.instance.SelectedPlayCharacter.Dia < m_dungeonUI.needPickDia[m_dungeonUI.PickCount])
				{
					m_dungeonUI.ToastingEventTrigger(Config.instance.Dic["A28_TXT_139"], 0, ToastPosition.Center);
					return;
				}

				// The first paid pick disables the button and reveals every card at once.
				var buttonPick = trnfDungeonWin.Find("ButtonPick");
				if (buttonPick != null)
				{
					var pickButton = buttonPick.GetComponent<Button>();
					if (pickButton != null)
					{
						pickButton.interactable = false;
						m_dungeonUI.OpenRewardCardAll(items, DungeonType.SkyDungeon);
					}
				}
			}
			else if (m_dungeonUI.PickCount < 4)  // 보상 변경
			{
				if (Config.instance.SelectedPlayCharacter.Dia < m_dungeonUI.needPickDia[m_dungeonUI.PickCount])
				{
					m_dungeonUI.ToastingEventTrigger(Config.instance.Dic["A28_TXT_139"], 0, ToastPosition.Center);
					return;
				}

				trnfDungeonWin.Find("ButtonPick").GetComponent<Button>().interactable = false;
				StartCoroutine(m_dungeonUI.ShuffleCards());

				// The old reward timer is stopped before a new deadline, 30 seconds from the
				// current server time, is started, so only one reward countdown runs.
				if (_rewardCoroutine != null)
					StopCoroutine(_rewardCoroutine);

				RewardEndTime = Config.instance.GameConfig.GetCurrentServerTime().AddSeconds(nRewardLimitTime);
				_rewardCoroutine = StartCoroutine(m_dungeonUI.ITimeDungeonReward(RewardEndTime));
			}
			else
			{
				// Reached when PickCount is 4 or more. No further reshuffles happen; only a toast
				// is shown.
				m_dungeonUI.ToastingEventTrigger(Config.instance.Dic["A28_TXT_140"], 0, ToastPosition.Center);
			}
		});
		trnfDungeonWin.Find("Button/Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_007"];
		// Confirm closes the result popup and starts a reward-selection limit of
		// StoryDungeonRewardDuration seconds from now, then opens the marble popup.
		trnfDungeonWin.Find("Button").GetComponent<Button>().onClick.AddListener(() =>
		{
			m_dungeonUI.DestroyResultPopup();
			m_startTime = Config.instance.GameConfig.GetCurrentServerTime();
			m_endTime = (m_startTime).AddSeconds(Config.instance.GameConfig.StoryDungeonRewardDuration);

			StartCoroutine(m_dungeonUI.ITimeLimit(m_endTime, ExitCountType.ec_SelectReward));

			((InGame)InGameController.Inst.ControlledView).gameUI.OpenMarblePopup();
		});

		// clearGrade is appended to ico_evaluation_0, so grade 3 loads ico_evaluation_03.
		trnfDungeonWin.Find("ImageRank").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_indungeon", "ico_evaluation_0" + clearEventBody.clearGrade);

		// The popup has four card slots, Toggle0 to Toggle3, filled from the first four pick
		// entries.
		for (int dropCard = 0; dropCard < 4; dropCard++)
		{
			Transform trnfCard = trnfDungeonWin.Find("Toggles/Toggle" + dropCard + "/Toggle/ImageItem");

			if (clearEventBody.pickEntries[dropCard].type == ValuableType.vtINVENITEM_GEAR)
			{
				// Reads items by slot index, as items holds one entry per pick entry.
				var gear = items[dropCard] as HeroGear;
				trnfCard.GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + gear.GearId);
				trnfCard.Find("Text").GetComponent<Text>().text = gear.ItemName;
				trnfCard.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + gear.Grade.ToString("00"));
				m_dungeonUI.AssembleItem(trnfCard, gear);
			}
			else
			{
				Item itemTemp = Config.instance.ItemList.Find(a => a.ItemId == clearEventBody.pickEntries[dropCard].itemId);
				trnfCard.GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + clearEventBody.pickEntries[dropCard].itemId);
				// An unknown item id still gets its icon but keeps the slot's default name and
				// frame.
				if (itemTemp != null)
				{
					trnfCard.Find("Text").GetComponent<Text>().text = itemTemp.Name;
					trnfCard.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + itemTemp.Grade.ToString("00"));
				}
				m_dungeonUI.OffImageItemOption(trnfCard);
			}

			// Copies the loop variable so each toggle's handler opens its own slot index rather
			// than the final loop value.
			int nIndex = dropCard;
			trnfDungeonWin.Find("Toggles/Toggle" + dropCard + "/Toggle").GetComponent<Toggle>().onValueChanged.AddListener((bool value) =>
			{
				// Only a toggle turning on opens a card. While a card is already open, a toast is
				// shown instead.
				if (!value)
					return;

				if (m_dungeonUI.m_bIsCardOpen == false)
					m_dungeonUI.OpenRewardCard(nIndex, items, DungeonType.SkyDungeon);
				else
					m_dungeonUI.ToastingEventTrigger(Config.instance.Dic["A28_TXT_099"], 0, ToastPosition.Center);
			});
		}
		StartCoroutine(m_dungeonUI.DisplayDungeonWinAnim());
		// The first reward timer's handle is kept so the pick button can replace it.
		_rewardCoroutine = StartCoroutine(m_dungeonUI.ITimeDungeonReward(RewardEndTime));
	}

	/// <summary>
	/// Rebinds the exit button, shows the lose popup with zero EXP and gold rewards, and starts an
	/// exit countdown that is handed SendDungeonExit.
	/// </summary>
	public void DisplayDungeonFail(object eventBody) // Server To Client
	{
		SEBSkyDungeonFailEventBody skyDungeonFailBody;

		if (eventBody is SEBSkyDungeonFailEventBody)
			skyDungeonFailBody = (SEBSkyDungeonFailEventBody)eventBody;
		else
		{
			UnityEngine.Debug.Log("EventBody is not DungeonFail EventBody");
			return;
		}

		((InGame)InGameController.Inst.ControlledView).PlayBGM("BGM_A_DungeonFail");


		m_dungeonUI.InitResultDisplay();
		StopAllCoroutines();
		m_trnfTime.Find("ButtonOut").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfTime.Find("ButtonOut").GetComponent<Button>().onClick.AddListener(() => SkyDungeonController.Inst.SendDungeonExit());
		m_dungeonUI.CreateObject(m_trnfResult, "DisplayDungeonLose");

		Transform trnfDungeonLose = m_trnfResult.Find("DisplayDungeonLose/PopupBackground");
		trnfDungeonLose.Find("TextTitle").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_079"];
		trnfDungeonLose.Find("Button/Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_005"];
		trnfDungeonLose.Find("Button").GetComponent<Button>().onClick.RemoveAllListeners();
		trnfDungeonLose.Find("Button").GetComponent<Button>().onClick.AddListener(() => SkyDungeonController.Inst.SendDungeonExit());

		m_dungeonUI.CreateRewardText(DungeonUI.RewardType.EXP, 0, m_trnfResult.Find("DisplayDungeonLose/PopupBackground/RewardList"));
		m_dungeonUI.CreateRewardText(DungeonUI.RewardType.OWNGOLD, 0, m_trnfResult.Find("DisplayDungeonLose/PopupBackground/RewardList"));

		// The lose screen waits a sixth of RewardDuration, using integer division; for example, 60
		// and 65 both give 10 seconds.
		int nTime = m_SkyDungeon.RewardDuration / 6;
		DateTime endTime = Config.instance.GameConfig.GetCurrentServerTime().AddSeconds(nTime);
		
		StartCoroutine(m_dungeonUI.ITimeDungeonLoseExitCount(endTime, SkyDungeonController.Inst.SendDungeonExit));
	}

	public void UpdateDungeonAbandon(object responseBody) // Server To Client
	{

	}

	// 던전 상태 변경
	public void UpdateDungeonState(int nState)
	{
		// Updates the state label and the monster-count row by state code. Any other code leaves
		// both unchanged.
		switch (nState)
		{
		case 1:     // Play
			m_trnfDungeonInfo.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_018"];
			m_trnfRemainMonsterInfo.gameObject.SetActive(true);
			break;

		case 2:     // Clear
			m_trnfDungeonInfo.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_019"];
			m_trnfRemainMonsterInfo.gameObject.SetActive(false);
			break;

		case 3:     // Failure
			m_trnfDungeonInfo.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_020"];
			m_trnfRemainMonsterInfo.gameObject.SetActive(false);
			break;
		}
	}

	public void AbandonDungeon()
	{
		SkyDungeonController.Inst.SendSkyDungeonAbandon();
	}

	public void DungeonStart()
	{
		// Starts the combat time limit and shows the monster-count row that AdaptDisplay hid.
		AdaptToCombatTime();
		m_trnfRemainMonsterInfo.gameObject.SetActive(true);
	}

	public void UpdateDungeonMonsterCount(int nMonsterCount)
	{
		m_trnfRemainMonsterInfo.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_166"], nMonsterCount);
	}

	private void CalculateSkyDungeonWaitingDuration() // 하늘 던전 대기 시간 계산
	{
		// Both coroutines share one end time, StartDelayTime seconds after the current server
		// time: one drives the countdown display and the other the time limit.
		m_startTime = Config.instance.GameConfig.GetCurrentServerTime();
		m_endTime = (m_startTime).AddSeconds(m_SkyDungeon.StartDelayTime);

		StartCoroutine(m_dungeonUI.ICountDown(m_endTime));
		StartCoroutine(m_dungeonUI.ITimeLimit(m_endTime, ExitCountType.ec_Skill_RemainCount));
	}

	private void AdaptToCombatTime()
	{
		// The clock text is set immediately from the remaining seconds, so a LimitTime of 300
		// shows 05:00 or just under.
		m_startTime = Config.instance.GameConfig.GetCurrentServerTime();
		m_endTime = m_startTime.AddSeconds(m_SkyDungeon.LimitTime);

		double nRemainTime = (m_endTime - Config.instance.GameConfig.GetCurrentServerTime()).TotalSeconds;
		m_trnfTime.Find("ImageClock/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_039"], TimeSpan.FromSeconds(nRemainTime).Minutes.ToString("00"), TimeSpan.FromSeconds(nRemainTime).Seconds.ToString("00"));

		StartCoroutine(m_dungeonUI.ITimeLimit(m_endTime, ExitCountType.ec_DungeonExit, true));
	}

	/// <summary>
	/// Sends the same abandon request as AbandonDungeon, with no confirmation popup.
	/// </summary>
	public void DungeonExit() {		//던전 포기
		SkyDungeonController.Inst.SendSkyDungeonAbandon();
	}
}
