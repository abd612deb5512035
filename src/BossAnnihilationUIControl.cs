/*
 * Drives the in-dungeon HUD for the boss annihilation mode. It finds its panels once in Awake,
 * then switches between a waiting layout and a combat layout based on the server-reported
 * remaining time, restarting the DungeonUI countdown coroutine whenever the phase changes. During
 * combat, outside callers push boss HP and hero and party damage rankings into six reusable text
 * rows built at startup. Clear and fail events replace the HUD with a result popup and start exit
 * countdowns, and every exit path goes through BossAnnihilationExitEvent, which
 * LoadControllerEvent wires to the controller. Timers run as coroutines on this component, so each
 * phase change stops them all before starting new ones.
 */
using UnityEngine;
using UnityEngine.UI;
using RTLService;
using System;
using System.Collections.Generic;
using ClientCommon;
using ClientCommon.PacketData;
using ClientCommon.ServerEventBody;

public class BossAnnihilationUIControl : MonoBehaviour, IDungeonUI, IDungeonStart, IDungeonAbandon, iDungeonExit
{
	private DungeonUI m_dungeonUI;
	private Transform m_trnfResult;
	private Transform m_trnfTime;
	private Transform m_trnfBuff;
	private Transform m_trnfInfo;
	/// <summary>
	/// Six rows are created in Awake: 0 to 2 hold the top three heroes, 3 the player's own hero
	/// rank, 4 the party rank and 5 the gap to a neighbouring party, and rows 4 and 5 use only
	/// their title text.
	/// </summary>
	private List<Text> m_textInfoList = new List<Text>();
	private bool m_bIsFinish;
	private DateTime m_startTime;
	private DateTime m_endTime;
	/// <summary>
	/// Invoked directly by the out button, the fail popup, the fail countdown, abandon and exit, so
	/// LoadControllerEvent needs to have subscribed a handler before any of these run; each further
	/// call to LoadControllerEvent adds the handler again.
	/// </summary>
	public Action BossAnnihilationExitEvent;

	// Quest Training
	private bool m_bQuestTraining { get { return (Config.instance.SelectedPlayCharacter.MainQuestId == Config.instance.BossAnnihilation.RequiredMainQuestId + 1) && !Config.instance.SelectedPlayCharacter.MainQuest.ObjectiveCompleted; } }

	public delegate void UpdateBossAnnihilationRankingDelegate(int currentHp);
	/// <summary>
	/// AdaptToCombatTime raises this without a null check, passing the stored boss HP truncated to
	/// int, so a subscriber is needed before the combat layout is shown.
	/// </summary>
	public event UpdateBossAnnihilationRankingDelegate UpdateBossAnnihilationRankingEvent;

	/// <summary>
	/// Order matters: InitTransform caches the panels whose children InitString, InitButton and
	/// InitTextInfoList look up, and InitTextInfoList also needs m_dungeonUI.
	/// </summary>
	private void Awake()
	{
		m_dungeonUI = GetComponent<DungeonUI>();
		InitTransform();
		InitString();
		InitButton();
		InitTextInfoList();
	}

	private void InitTransform()
	{
		m_trnfResult = transform.Find("PanelResult").transform;
		var trnfBackground = transform.Find("PanelBackground").transform;
		m_trnfTime = trnfBackground.Find("ImageTimeBg").transform;
		m_trnfBuff = trnfBackground.Find("ButtonBuff").transform;
		m_trnfInfo = trnfBackground.Find("ImageInfoBg").transform;
	}

	private void InitString()
	{
		m_trnfTime.Find("ButtonOut/Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_001"];
		m_trnfBuff.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_002"];
	}

	private void InitButton()
	{
		// Clearing first keeps a repeated call from stacking a second buff-popup handler.
		m_trnfBuff.GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfBuff.GetComponent<Button>().onClick.AddListener(() =>
		{
			m_dungeonUI.OpenBuffPopup();
		});
	}

	private void InitTextInfoList()
	{
		for (int i = 0; i < 6; ++i)
		{
			var textInfo = m_dungeonUI.CreateTextInfo(m_dungeonUI.GetInDungeonObject("TextInfo0"), m_trnfInfo.Find("ImageBg").transform.transform);
			var text = textInfo.Find("Value").GetComponent<Text>();
			text.text = string.Empty;
			m_textInfoList.Add(text);
		}

		// Party rows show only their title line, so their value child is hidden.
		m_textInfoList[4].transform.parent.Find("Value").gameObject.SetActive(false);
		m_textInfoList[5].transform.parent.Find("Value").gameObject.SetActive(false);
	}

	public void AdaptDisplay()
	{
		// In the quest-training case the clock is frozen at 00:00 and no countdown starts;
		// otherwise the phase and timer come from the server's remaining time.
		if (m_bQuestTraining)
		{
			transform.Find("PanelBackground/ImageTimeBg/ImageClock/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_039"], "00", "00");
		}
		else
		{
			CalculateBossAnnihilationWaitingDuration();
		}
	}

	public void DisplayDungeonClear(object eventBody)
	{
		var ebody = eventBody as SEBBossAnnihilationClearEventBody;
		if (ebody == null)
		{
			print("EventBody is not BossAnnihilation Clear EventBody");
			return;
		}

		((InGame)InGameController.Inst.ControlledView).PlayBGM("BGM_A_DungeonClear");

		m_dungeonUI.InitResultDisplay();

		// Coroutines started with StartCoroutine here, including the DungeonUI countdowns, run on
		// this component, so the running phase timer stops before the result timers begin.
		StopAllCoroutines();

		m_bIsFinish = true;

		m_dungeonUI.CreateObject(m_trnfResult, "DisplayBossWin");
		var popup = m_trnfResult.Find("DisplayBossWin/PopupBackground").transform;
		popup.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_021"];
		popup.Find("Button/Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_009"];

		// The score slot shows the rank carried by the clear event.
		m_dungeonUI.CreateRewardText(DungeonUI.RewardType.SCORE, ebody.rank, popup.Find("RewardList").transform);
		m_dungeonUI.CreateRewardText(DungeonUI.RewardType.FAME, ebody.rewardFamePoint, popup.Find("RewardList").transform);
		m_dungeonUI.CreateRewardText(DungeonUI.RewardType.OWNGOLD, ebody.rewardOwnGold, popup.Find("RewardList").transform);

		popup.Find("ItemList").gameObject.SetActive(true);
		// Only equipment and item rewards get an entry, and any other reward type is skipped;
		// equipment is shown by its gear id as a string, items by id and count.
		for (int i = 0; i < ebody.rewards.Length; ++i)
		{
			var reward = ebody.rewards[i];
			if (reward.type == (int)RewardType.EQUIPMENT)
			{
				var gearReward = (PDGearReward)reward;
				m_dungeonUI.CreateItemReward(gearReward.accountHeroGearId.ToString());
			}
			else if (reward.type == (int)RewardType.ITEM)
			{
				var itemReward = (PDItemReward)reward;
				m_dungeonUI.CreateItemReward(itemReward.itemId, itemReward.count);
			}
		}

		popup.Find("Button").GetComponent<Button>().onClick.AddListener(() =>
		{
			m_dungeonUI.DestroyResultPopup();
		});

		// Two timers run side by side: the reward window of RewardDuration seconds and a fixed
		// 30-second boss exit countdown.
		m_startTime = Config.instance.GameConfig.GetCurrentServerTime();
		m_endTime = m_startTime.AddSeconds(Config.instance.BossAnnihilation.RewardDuration);
		StartCoroutine(m_dungeonUI.ITimeLimit(m_endTime, -3));

		// 이곳에서 나갈 수 있도록 만들어 주자.
		var waitBossExitSec = 30;
		DateTime currentEndTime = Config.instance.GameConfig.GetCurrentServerTime().AddSeconds(waitBossExitSec);
		StartCoroutine(m_dungeonUI.ITimeBossExitCount(currentEndTime));

		ClearBossAnnihilationTrainingHP();
	}

	public void DisplayDungeonFail(object eventBody)
	{
		var ebody = eventBody as SEBBossAnnihilationFailEventBody;
		if (ebody == null)
		{
			print("EventBody is not BossAnnihilation Fail EventBody");
			return;
		}

		((InGame)InGameController.Inst.ControlledView).PlayBGM("BGM_A_DungeonFail");

		m_dungeonUI.InitResultDisplay();

		StopAllCoroutines();

		m_bIsFinish = true;

		m_dungeonUI.CreateObject(m_trnfResult, "DisplayDungeonLose");
		var popup = m_trnfResult.Find("DisplayDungeonLose/PopupBackground").transform;
		popup.Find("TextTitle").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_040"];
		popup.Find("Button/Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_005"];
		// Listeners are cleared first, and this button leaves the dungeon, whereas the clear
		// popup's button only closes the popup.
		popup.Find("Button").GetComponent<Button>().onClick.RemoveAllListeners();
		popup.Find("Button").GetComponent<Button>().onClick.AddListener(() =>
		{
			BossAnnihilationExitEvent();
		});

		m_dungeonUI.CreateRewardText(DungeonUI.RewardType.FAME, ebody.rewardFamePoint, popup.Find("RewardList").transform);
		m_dungeonUI.CreateRewardText(DungeonUI.RewardType.OWNGOLD, ebody.rewardOwnGold, popup.Find("RewardList").transform);

		// The exit countdown lasts a sixth of the reward duration, for example 60 seconds gives
		// 10, and the exit delegate is handed to the countdown to invoke when it ends.
		var exitLimitSec = Config.instance.BossAnnihilation.RewardDuration / 6;
		var endTime = Config.instance.GameConfig.GetCurrentServerTime().AddSeconds(exitLimitSec);
		StartCoroutine(m_dungeonUI.ITimeDungeonLoseExitCount(endTime, BossAnnihilationExitEvent));
	}

	public void UpdateDungeonAbandon(object responseBody)
	{
	}

	public void LoadControllerEvent()
	{
		BossAnnihilationExitEvent += new Action(BossAnnihilationController.Inst.SendBossAnnihilationExit);
	}

	public void DungeonStart()
	{
		// Entering combat, the countdown runs to the end of the whole remaining window rather than
		// to a combat start.
		m_endTime = Config.instance.GameConfig.GetCurrentServerTime() + TimeSpan.FromSeconds(Config.instance.BossAnnihilation.RemainingTimeToNext);
		AdaptToCombatTime();
		StopAllCoroutines();
		StartCoroutine(m_dungeonUI.ITimeLimit(m_endTime, 0, true));
	}

	// 전투 중 hp 갱신
	public void UpdateBossAnnihilationTrainingHP(float currentHp)
	{
		// The HP is stored on the controller even when the panel is hidden or HP is zero, and only
		// the label update is skipped; the label shows the floored percentage, so 4550 of 10000 is
		// 45.5 and shows 45.
		BossAnnihilationController.Inst.BossHp = currentHp;
		if (m_trnfInfo.gameObject.activeSelf && currentHp > 0)
			m_trnfInfo.Find("TitleTextList/TextValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_060"], Mathf.Floor(currentHp / BossAnnihilationController.Inst.BossMaxHp * 100));
	}

	// 랭킹 갱신
	public void UpdateBossAnnihiliationTrainingRanking(List<GameUI.HeroDamageRanking> HeroDamageRankingList)
	{
		if (m_trnfInfo.gameObject.activeSelf)
		{
			if (InGameController.Inst.FindMonster(BossAnnihilationController.Inst.BossMonsterId) != null)
			{
				// 캐릭터 랭킹
				int HeroRankingLength = Mathf.Clamp(HeroDamageRankingList.Count, 0, 3);
				// Arabic names go through RTL.Convert with English digits before formatting;
				// otherwise this branch matches the one below.
				if (Config.instance.Language == "ar")
				{
					for (int nIndex = 0; nIndex < 3; ++nIndex)
					{
						if (nIndex < HeroRankingLength)
						{
							m_textInfoList[nIndex].transform.parent.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_106"], nIndex + 1, RTL.Convert(HeroDamageRankingList[nIndex].HeroName, RTL.NumberFormat.English, false));
							// The share is the hero's damage over the boss monster's own MaxHP,
							// rounded up: 1234 of 10000 is 12.34 and shows 13.
							m_textInfoList[nIndex].text = string.Format(Config.instance.Dic["A28_TXT_060"], Mathf.Ceil((float)HeroDamageRankingList[nIndex].Damage / (float)InGameController.Inst.FindMonster(BossAnnihilationController.Inst.BossMonsterId).MobData.MaxHP * 100));
						}
						else
						{
							m_textInfoList[nIndex].transform.parent.Find("Text").GetComponent<Text>().text = string.Empty;
							m_textInfoList[nIndex].text = string.Empty;
						}
					}
				}
				else
				{
					for (int nIndex = 0; nIndex < 3; ++nIndex)
					{
						if (nIndex < HeroRankingLength)
						{
							m_textInfoList[nIndex].transform.parent.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_106"], nIndex + 1, HeroDamageRankingList[nIndex].HeroName);
							m_textInfoList[nIndex].text = string.Format(Config.instance.Dic["A28_TXT_060"], Mathf.Ceil((float)HeroDamageRankingList[nIndex].Damage / (float)InGameController.Inst.FindMonster(BossAnnihilationController.Inst.BossMonsterId).MobData.MaxHP * 100));
						}
						else
						{
							m_textInfoList[nIndex].transform.parent.Find("Text").GetComponent<Text>().text = string.Empty;
							m_textInfoList[nIndex].text = string.Empty;
						}
					}
				}

				// myIndex is a 1-based rank; only the first 50 entries are searched, so a hero
				// ranked lower, or absent, gets the unranked text.
				int myIndex = 0;
				int rankingLength = Mathf.Clamp(HeroDamageRankingList.Count, 0, 50);
				for (int nIndex = 0; nIndex < rankingLength; ++nIndex)
				{
					if (HeroDamageRankingList[nIndex].AccountHeroId == Config.instance.SelectedPlayCharacter.CharacterAccountId)
					{
						myIndex = nIndex + 1;
						break;
					}
				}
				if (myIndex > 0)
				{
					m_textInfoList[3].transform.parent.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A10_TXT_187"], myIndex);
				}
				else
				{
					m_textInfoList[3].transform.parent.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A10_TXT_188"]);
				}
			}
		}
	}	
	
	public void UpdateBossAnnihiliationTrainingPartyRanking(List<GameUI.PartyDamageRanking> PartyDamageRankingList)
	{
		// Without a party or a list, both party rows are blanked and nothing else is drawn.
		if (Config.instance.SelectedPlayCharacter.MyParty == null || PartyDamageRankingList == null)
		{
			m_textInfoList[4].transform.parent.Find("Text").GetComponent<Text>().text = string.Empty;
			m_textInfoList[5].transform.parent.Find("Text").GetComponent<Text>().text = string.Empty;
			return;
		}

		if (m_trnfInfo.gameObject.activeSelf && InGameController.Inst.FindMonster(BossAnnihilationController.Inst.BossMonsterId) != null)
		{
			// 파티 랭킹
			for (int nIndex = 0; nIndex < PartyDamageRankingList.Count; ++nIndex)
			{
				// The own party is matched by instance id; if it is not in the list, both rows
				// keep their previous text.
				if (PartyDamageRankingList[nIndex].PartyInstanceId == Config.instance.SelectedPlayCharacter.MyParty.InstanceId)
				{
					m_textInfoList[4].transform.parent.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A10_TXT_200"], nIndex + 1);
					// The leading party compares against second place, shown as "-" when no second
					// party exists; any other party compares against the party one place above,
					// whose 1-based rank is nIndex, with the damage difference taken as a share of
					// BossMaxHp and truncated.
					if (nIndex == 0)
					{
						if (PartyDamageRankingList.Count < 2)
						{
							m_textInfoList[5].transform.parent.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A10_TXT_201"], 2, "-");
						}
						else
						{
							int gap = (int)(PartyDamageRankingList[nIndex].Damage - PartyDamageRankingList[nIndex + 1].Damage);
							m_textInfoList[5].transform.parent.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A10_TXT_201"], 2, (int)(gap / BossAnnihilationController.Inst.BossMaxHp * 100));
						}
					}
					else
					{
						int gap = (int)(PartyDamageRankingList[nIndex - 1].Damage - PartyDamageRankingList[nIndex].Damage);
						m_textInfoList[5].transform.parent.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A10_TXT_201"], nIndex, (int)(gap / BossAnnihilationController.Inst.BossMaxHp * 100));
					}
					break;
				}
			}
		}
	}

	//전투 끝났을 경우 HP UI & Damage Ranking Update
	public void ClearBossAnnihilationTrainingHP()
	{
		if (InGameController.Inst.FindMonster(BossAnnihilationController.Inst.BossMonsterId) != null)
		{
			// The monster's HP is zeroed only if the boss is still found in the scene.
			InGameController.Inst.FindMonster(BossAnnihilationController.Inst.BossMonsterId).MobData.Hp = 0;
		}

		Config.instance.BossAnnihilation.SetFinished(true);
		// Passing the maximum HP means the stored boss HP becomes BossMaxHp and the label, when
		// the panel is active, reads 100 percent.
		UpdateBossAnnihilationTrainingHP(BossAnnihilationController.Inst.BossMaxHp);
	}

	public void AbandonDungeon()
	{
		BossAnnihilationExitEvent();
	}

	private void CalculateBossAnnihilationWaitingDuration()
	{
		// If more than LimitTime seconds remain, the mode is still waiting and the countdown
		// targets combat start: with 900 seconds remaining and LimitTime 600 the clock counts 300
		// seconds in the waiting layout, while with 400 remaining it counts 400 in the combat
		// layout.
		m_endTime = Config.instance.GameConfig.GetCurrentServerTime() + TimeSpan.FromSeconds(Config.instance.BossAnnihilation.RemainingTimeToNext);
		if (Config.instance.GameConfig.GetCurrentServerTime() < m_endTime - TimeSpan.FromSeconds(Config.instance.BossAnnihilation.LimitTime))
		{
			m_endTime -= TimeSpan.FromSeconds(Config.instance.BossAnnihilation.LimitTime);
			AdaptToWaitTime();
		}
		else
		{
			AdaptToCombatTime();
		}
		// Stops any earlier countdown so only one timer drives the clock.
		StopAllCoroutines();
		StartCoroutine(m_dungeonUI.ITimeLimit(m_endTime));
	}

	private void AdaptToWaitTime()
	{
		// The info panel and buff button are hidden, but their texts are still reset to the boss
		// title and 100 percent for when combat shows them.
		m_trnfInfo.gameObject.SetActive(false);
		m_trnfInfo.Find("TitleTextList/BossTitle").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_059"];
		m_trnfInfo.Find("TitleTextList/TextValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_060"], 100);
		m_trnfTime.Find("ButtonOut").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfTime.Find("ButtonOut").GetComponent<Button>().onClick.AddListener(() =>
		{
			BossAnnihilationExitEvent();
		});
		m_trnfBuff.gameObject.SetActive(false);
	}

	private void AdaptToCombatTime()
	{
		m_trnfInfo.gameObject.SetActive(true);
		m_trnfInfo.Find("TitleTextList/BossTitle").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_059"];
		m_trnfInfo.Find("TitleTextList/TextValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_060"], 100);
		UpdateBossAnnihilationRankingEvent((int)BossAnnihilationController.Inst.BossHp);
		m_trnfTime.Find("ButtonOut").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfTime.Find("ButtonOut").GetComponent<Button>().onClick.AddListener(() =>
		{
			BossAnnihilationExitEvent();
		});
		m_trnfBuff.gameObject.SetActive(true);
	}

	public void DungeonExit()
	{
		BossAnnihilationExitEvent();
	}
}
