/*
 * Handles the server's reply to the enter-town operation by copying the hero's login state into
 * the shared Config.instance, mostly onto SelectedPlayCharacter and the per-content and per-event
 * objects. When the reply carries a body and a controller is set, the body is deserialized as a
 * HeroLoginResponseBody and its fields are applied in one long pass. Remaining times from the
 * server become absolute deadlines by adding Time.realtimeSinceStartup. Reward flags are first
 * cleared and then set from the id lists in the body. Midway, the heroes, monsters and drop
 * objects go to the controller through ReceiveEnterPlayer; after that the game UI is refreshed,
 * login popups and tracking calls run, and the scene change ends.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using ClientCommon;
using ClientCommon.CommandBody;

/// <summary>
/// Answers operation code 0. Every UI call goes through the controller's ControlledView cast to
/// InGame, and the statue calls cast the controller to TownController.
/// </summary>
public class EnterTownHandler : PhotonOperationHandler
{
	/// <summary>
	/// Set once by the constructor. When it is null, OnHandleResponse logs the response and changes
	/// nothing.
	/// </summary>
	private InGameController _controller;

	/// <summary>
	/// Passes null to the base constructor and keeps only the controller.
	/// </summary>
	public EnterTownHandler(InGameController controller)
		: base(null)
	{
		_controller = controller;
	}

	/// <summary>
	/// Fixed operation code 0 for this handler.
	/// </summary>
	public override byte Code
	{
		get { return 0; }
	}

	/// <summary>
	/// Applies the whole login state in a single pass, so order matters where later steps read
	/// earlier ones. The trophy promotion checks read the lists built just before them. The new
	/// server event check reads MyAccountHero, which is assigned before ReceiveEnterPlayer. The
	/// popup conditions read ConLoginCount and VIPLevel, which are set earlier in this method.
	/// </summary>
	public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
	{
		// Logs the return code and debug message for every response before the body check, so
		// failed replies still show up in the log.
		Debug.Log("EnterTownHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

		// Only the presence of a body is tested; ReturnCode itself is never checked before the
		// state is overwritten.
		if (response.Parameters[(byte)ParameterCode.Body] != null)
		{
			if (_controller != null)
			{
				// The raw bytes of the body parameter are deserialized straight into the login
				// body type.
				HeroLoginResponseBody heroLoginResponseBody =
					Body.DeserializeRaw<HeroLoginResponseBody>((byte[]) response.Parameters[(byte)ParameterCode.Body]);

				((InGame)_controller.ControlledView).gameUI.ClearToastQueue(ToastPosition.Center);

				// Currency, VIP and PvP values are overwritten from the body, with no merge
				// against what the client held before.
				Config.instance.SelectedPlayCharacter.VIPLevel = heroLoginResponseBody.vipLevel;
				Config.instance.SelectedPlayCharacter.Dia = heroLoginResponseBody.dia;
				Config.instance.SelectedPlayCharacter.TotalPurchasedDia =
					heroLoginResponseBody.totalPurchasedDia;
				Config.instance.SelectedPlayCharacter.VIPPoint = heroLoginResponseBody.vipPoint;
				Config.instance.SelectedPlayCharacter.PvpModeId = heroLoginResponseBody.pvpModeId;

				// Saves the PvP mode id under the FieldPvpModeId key so it persists across
				// sessions, before the PvP mode button is refreshed.
				PlayerPrefs.SetInt("FieldPvpModeId", heroLoginResponseBody.pvpModeId);

				Config.instance.SelectedPlayCharacter.PkPoint = heroLoginResponseBody.pkPoint;

				((InGame)_controller.ControlledView).gameUI.UpdatePvpModeButton();

				Config.instance.SelectedPlayCharacter.SmallPotionPrefered =
					heroLoginResponseBody.smallPotionPrefered;
				// Only continents that have at least one story dungeon receive counts, and each of
				// them gets the whole storyDungeonPlayCounts array to pick from.
				for (int i = 0; i < Config.instance.ContinentList.Count; i++)
				{
					if (Config.instance.ContinentList[i].StoryDungeonList.Count > 0)
					{
						Config.instance.ContinentList[i].SetStoryDungeonCount(
							heroLoginResponseBody.storyDungeonPlayCounts);
					}
				}
				// The field of honor object is replaced with a fresh instance on every login.
				Config.instance.FieldOfHonor = new EXFieldOFHonor();

				// Exp dungeon counts go only to the first entry of ExpDungeonList; the gold
				// dungeon below uses its first entry the same way.
				Config.instance.ExpDungeonList[0].SetExpDungeonCount(heroLoginResponseBody.expDungeonPlayCount);

				Debug.Log("expDungeonPlayCountOfLastDate : " + heroLoginResponseBody.expDungeonPlayCountOfLastDate);
				Config.instance.ExpDungeonList[0].PlayCountOfLastDate = heroLoginResponseBody.expDungeonPlayCountOfLastDate;

				Config.instance.GoldDungeonList[0].SetGoldDungeonPlayCount(
					heroLoginResponseBody.goldDungeonPlayCount);

				Debug.Log("goldDungeonPlayCountOfLastDate : " + heroLoginResponseBody.goldDungeonPlayCountOfLastDate);
				Config.instance.GoldDungeonList[0].PlayCountOfLastDate =
					heroLoginResponseBody.goldDungeonPlayCountOfLastDate;

				// StartTrainingTime records the realtime clock at the moment of login, next to the
				// TrainingTime value sent by the server.
				Config.instance.SelectedPlayCharacter.TrainingTime = heroLoginResponseBody.trainingTime;
				Config.instance.SelectedPlayCharacter.StartTrainingTime = Time.realtimeSinceStartup;

				Config.instance.CursedDock.SetCursedDockPlayCount(heroLoginResponseBody.cursedDockPlayCount);
				Debug.Log("cursedDockPlayCountOfLastDate : " + heroLoginResponseBody.cursedDockPlayCountOfLastDate);
				Config.instance.CursedDock.PlayCountOfLastDate = heroLoginResponseBody.cursedDockPlayCountOfLastDate;

				Config.instance.AnkouTomb.SetAnkouTombPlayCount(
					heroLoginResponseBody.ankouTombPlayCount);
				Config.instance.AnkouTomb.PlayCountOfLastDate =
					heroLoginResponseBody.ankouTombPlayCountOfLastDate;

				Config.instance.TradeShip.SetTradeShipPlayCount(
					heroLoginResponseBody.tradeShipPlayCount);
				Config.instance.TradeShip.PlayCountOfLastDate =
					heroLoginResponseBody.tradeShipPlayCountOfLastDate;

				Config.instance.FallenCity.SetPlayCount(
					heroLoginResponseBody.fallenCityPlayCount);
				Config.instance.FallenCity.PlayCountOfLastDate =
					heroLoginResponseBody.fallenCityPlayCountOfLastDate;

				// Boss annihilation sets PlayCount as a property rather than through a setter
				// method like the dungeons above it.
				Config.instance.BossAnnihilation.PlayCount =
					heroLoginResponseBody.bossAnnihilationPlayCount;
				Config.instance.BossAnnihilation.PlayCountOfLastDate =
					heroLoginResponseBody.bossAnnihilationPlayCountOfLastDate;
				// SetOpened takes the enterable flag. When the event is not enterable, the open
				// schedule decides whether it is marked finished.
				Config.instance.BossAnnihilation.SetOpened(heroLoginResponseBody.isBossAnnihilationEnterable);

				if (heroLoginResponseBody.isBossAnnihilationEnterable)
				{
					Config.instance.BossAnnihilation.SetFinished(false);
				}
				else
				{
					// Seconds since midnight of the server time, rounded down; e.g. 13:05:30 gives
					// 46800 + 300 + 30 = 47130.
					int currentSec = Mathf.FloorToInt((float)Config.instance.GameConfig.GetCurrentServerTime().TimeOfDay.TotalSeconds);

					List<OpenSchedule> items = Config.instance.BossAnnihilation.OpenScheduleList;
					for (int i = 0; i < items.Count; i++)
					{
						// A schedule is running when currentSec lies strictly between OpenTime and
						// OpenTime + StartDelayTime + LimitTime - 1. E.g. OpenTime 43200, delay 60
						// and limit 600 give the window 43201 to 43858. The first match marks the
						// event finished and stops the search. Outside every window SetFinished is
						// never called, so the flag keeps its earlier value.
						if (currentSec > items[i].OpenTime && currentSec < items[i].OpenTime +
							Config.instance.BossAnnihilation.StartDelayTime +
							Config.instance.BossAnnihilation.LimitTime - 1)
						{
							Config.instance.BossAnnihilation.SetFinished(true);
							break;
						}
					}
				}

				// Arena and tournament trial counts are plain assignments for today and for the
				// last date.
				Config.instance.Arena.PlayCount = heroLoginResponseBody.arenaPlayCount;
				Config.instance.Arena.PlayCountOfLastDate =
					heroLoginResponseBody.arenaPlayCountOfLastDate;
				Config.instance.TournamentArenaTrial.PlayCount =
					heroLoginResponseBody.tournamentArenaPlayCount;
				Config.instance.TournamentArenaTrial.PlayCountOfLastDate =
					heroLoginResponseBody.tournamentArenaPlayCountOfLastDate;

				Config.instance.SecretChamber.SetPlayCount(
					heroLoginResponseBody.secretChamberPlayCount);
				Config.instance.SecretChamber.PlayCountOfLastDate =
					heroLoginResponseBody.secretChamberPlayCountOfLastDate;

				// The free count goes through a setter, while its last-date value and the VIP
				// count are applied separately.
				Config.instance.FOH.SetFreePlayCount(heroLoginResponseBody.fieldOfHonorFreePlayCount);
				Config.instance.FOH.FreePlayCountOfLastDate =
					heroLoginResponseBody.fieldOfHonorFreePlayCountOfLastDate;
				Config.instance.FOH.SetVipPlayCount(heroLoginResponseBody.fieldOfHonorVipPlayCount);
				Config.instance.SelectedPlayCharacter.BestFieldOfHonorSuccessiveVictories =
					heroLoginResponseBody.fieldOfHonorBestSuccessiveVictories;
				// A ranking of 0 is stored as 1001 and any other value is kept, so 0 becomes 1001
				// while 57 stays 57.
				Config.instance.SelectedPlayCharacter.FieldOfHonorRanking =
					heroLoginResponseBody.fieldOfHonorRanking == 0 ? 1001 : heroLoginResponseBody.fieldOfHonorRanking;
				Config.instance.SelectedPlayCharacter.SetFieldOfHonorRewardRemainTime(
					heroLoginResponseBody.fieldOfHonorRankingRewardRemainingTime);
				Config.instance.SelectedPlayCharacter.SetFieldOfHonorWaitingTime(
					heroLoginResponseBody.fieldOfHonorWaitingRemainingTime);

				Config.instance.SelectedPlayCharacter.AbyssTowerFloor = heroLoginResponseBody.abyssTowerFloor;
				Config.instance.SelectedPlayCharacter.AbyssTowerSweepCount =
					heroLoginResponseBody.abyssTowerSweepCount;

				// Only the date part of the body's date is kept for actual training; the time of
				// day is dropped.
				Config.instance.ActualTraining.Date = heroLoginResponseBody.date.Date;
				Config.instance.ActualTraining.SetRemainTime(
					heroLoginResponseBody.actualTrainingRemainingTime);
				Config.instance.ActualTraining.RemainingTimeOfLastDate =
					heroLoginResponseBody.actualTrainingRemainingTimeOfLastDate;
				Config.instance.ActualTraining.ActualTrainingTurn =
					heroLoginResponseBody.actualTrainingTurn;
				Config.instance.ActualTraining.ActualTrainingTurnOfLastDate =
					heroLoginResponseBody.actualTrainingTurnOfLastDate;

				// LoginTime receives the day's accumulated play time from the body, not a clock
				// reading.
				Config.instance.SelectedPlayCharacter.LoginTime = heroLoginResponseBody.dailyAccumulatePlayTime;

				// Stores the remaining mining count: the configured MiningCount minus the count
				// the body reports, e.g. 10 - 3 = 7. The result goes on GameConfig, while the
				// last-date count goes on GouthanMine.
				Config.instance.GameConfig.GouthanMineMiningCount = Config.instance.GouthanMine.MiningCount -
					heroLoginResponseBody.gouthanMineMiningCount;
				Config.instance.GouthanMine.MiningCountOfLastDate =
					heroLoginResponseBody.gouthanMineMiningCountOfLastDate;

				// The revival count is passed together with the body's date.
				Config.instance.SelectedPlayCharacter.SetRevivalCount(heroLoginResponseBody.date,
					heroLoginResponseBody.revivalCount);

				// Only the item pick receives an elapsed time from the body; the pet pick setter
				// is called without arguments.
				Config.instance.SelectedPlayCharacter.SetFreeItemPickDuration(heroLoginResponseBody.freeItemPickElapsedTime);
				Config.instance.SelectedPlayCharacter.SetFreePetPickDuration();

				Config.instance.SelectedPlayCharacter.Fp = heroLoginResponseBody.fp;
				((InGame)_controller.ControlledView).gameUI.SetFP();

				Config.instance.SelectedPlayCharacter.Date = heroLoginResponseBody.date;
				Config.instance.SelectedPlayCharacter.PatternId = heroLoginResponseBody.patternId;
				// Remaining seconds become a deadline on the realtime clock, e.g. 120 seconds left
				// at a realtime of 300 gives 420. FP auto recovery below is anchored the same way.
				Config.instance.SelectedPlayCharacter.PatternEndTime = heroLoginResponseBody.patternRemainingTime
					+ Time.realtimeSinceStartup;

				Config.instance.SelectedPlayCharacter.FpAutoRecoveryRemainintTime =
					heroLoginResponseBody.fpAutoRecoveryRemainingTime + Time.realtimeSinceStartup;

				((InGame)_controller.ControlledView).gameUI.SetHpPotionSlot(heroLoginResponseBody.automaticHpPotionId,
					heroLoginResponseBody.manualHpPotionId);

				// The costume list is emptied and rebuilt from the body, so repeated logins don't
				// duplicate entries. costumes is read with no null check, unlike advanceQuest
				// below.
				Config.instance.SelectedPlayCharacter.HeroCostumeList.Clear();
				for (int i = 0; i < heroLoginResponseBody.costumes.Length; i++)
				{
					Config.instance.SelectedPlayCharacter.HeroCostumeList.Add(
						new HeroCostume(heroLoginResponseBody.costumes[i].id, heroLoginResponseBody.costumes[i].level));
				}
				Config.instance.SelectedPlayCharacter.CostumeId = heroLoginResponseBody.costumeId;
				Config.instance.SelectedPlayCharacter.CostumeVisible = heroLoginResponseBody.costumeVisible;
				Config.instance.SelectedPlayCharacter.CostumeCollectionActivated =
					heroLoginResponseBody.costumeCollectionActivated;
				Config.instance.SelectedPlayCharacter.CostumeCollectionId =
					heroLoginResponseBody.costumeCollectionId;

				// Only quests already in HeroAdvanceQuestList are updated and unknown ids are
				// skipped. The body's targetCount is stored as ClearCount.
				if (heroLoginResponseBody.advanceQuest != null)
				{
					for (int i = 0; i < heroLoginResponseBody.advanceQuest.Length; i++)
					{
						HeroAdvanceQuest obj = Config.instance.HeroAdvanceQuestList.Find(a => a.AdvanceQuestId == heroLoginResponseBody.advanceQuest[i].advanceQuestId);
						if(obj != null)
						{
							obj.Status = heroLoginResponseBody.advanceQuest[i].status;
							obj.ClearCount = heroLoginResponseBody.advanceQuest[i].targetCount;
						}
					}
				}

				// CompleteAdvanceQuest ends up true only when every quest has CLEAR status; the
				// first quest that isn't clear sets it false and stops the loop. With an empty
				// list the flag keeps its previous value.
				for (int i = 0; i < Config.instance.HeroAdvanceQuestList.Count; i++)
				{
					if (Config.instance.HeroAdvanceQuestList[i].Status != (int)AdvanceQuestState.CLEAR)
					{
						Config.instance.SelectedPlayCharacter.CompleteAdvanceQuest = false;
						break;
					}
					else
					{
						Config.instance.SelectedPlayCharacter.CompleteAdvanceQuest = true;
					}
				}

				// Pet collections named in the body are activated. None are deactivated here, so
				// flags set before this call stay set.
				for (int i = 0; i < heroLoginResponseBody.petCollections.Length; i++)
				{
					PetCollection obj = Config.instance.PetCollectionList.Find(p => p.PetCollectionId ==
						heroLoginResponseBody.petCollections[i].id);
					if (obj != null)
					{
						obj.IsActivate = true;
					}
				}

				// Both trophy lists are replaced with new empty lists on each login, so entries
				// from an earlier login never carry over.
				Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy = new List<ActivateAchieveTrophy>();
				Config.instance.SelectedPlayCharacter.ActivateFameTrophy = new List<ActivateFameTrophy>();

				// Overwritten on every iteration; they only carry the current trophy's switch
				// count and entry count.
				int achieveTrophySwitchCount = 0;
				int achieveTrophySwitchEntryCount = 0;

				for (int i = 0; i < heroLoginResponseBody.achieveTrophies.Length; i++)
				{
					Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy.Add(
						new ActivateAchieveTrophy(heroLoginResponseBody.achieveTrophies[i].trophyId,
						heroLoginResponseBody.achieveTrophies[i].trophySwitchId,
						heroLoginResponseBody.achieveTrophies[i].trophySwitchEntryId));

					// The trophy and its switch are looked up by id and then used directly, so
					// every trophyId and trophySwitchId in achieveTrophies has to exist in
					// AchieveTrophyList and its TrophySwitchList.
					AchieveTrophy achieveTrophy = Config.instance.AchieveTrophyList.Find(a => a.TrophyId ==
						heroLoginResponseBody.achieveTrophies[i].trophyId);

					AchieveTrophySwitch achieveTrophySwitch = achieveTrophy.TrophySwitchList.Find(a =>
						a.SwitchId == heroLoginResponseBody.achieveTrophies[i].trophySwitchId);

					achieveTrophySwitchCount = achieveTrophy.TrophySwitchList.Count;
					achieveTrophySwitchEntryCount = achieveTrophySwitch.SwitchEntryList.Count;

					// A trophy counts as complete when it sits on its last switch (switch id equal
					// to the switch count) and that switch's last entry (entry id equal to the
					// entry count). If several qualify, the last one in the array wins.
					if (achieveTrophySwitchCount == heroLoginResponseBody.achieveTrophies[i].trophySwitchId &&
						achieveTrophySwitchEntryCount == heroLoginResponseBody.achieveTrophies[i].trophySwitchEntryId)
					{
						Config.instance.SelectedPlayCharacter.CompleteAchieveTrophyId =
							heroLoginResponseBody.achieveTrophies[i].trophyId;
					}

					// Switch ids act as list positions counting from 1. When the current switch's
					// entries are all done, switches 0 to id-1 become active, so a finished switch
					// 3 activates indexes 0, 1 and 2. Otherwise only the earlier switches do:
					// switch 3 in progress activates 0 and 1, and switch 1 in progress activates
					// none.
					if (achieveTrophySwitchEntryCount == heroLoginResponseBody.achieveTrophies[i].trophySwitchEntryId)
					{
						for (int j = 0; j < heroLoginResponseBody.achieveTrophies[i].trophySwitchId; j++)
						{
							achieveTrophy.TrophySwitchList[j].IsActive = true;
						}
					}
					else if (heroLoginResponseBody.achieveTrophies[i].trophySwitchId >= 2)
					{
						for (int j = 0; j < heroLoginResponseBody.achieveTrophies[i].trophySwitchId - 1; j++)
						{
							achieveTrophy.TrophySwitchList[j].IsActive = true;
						}
					}
				}

				// Promotion is checked only when at least one trophy is active and not all of them
				// are, and only the last active entry is considered.
				if (Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy.Count >= 1 &&
					Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy.Count < Config.instance.AchieveTrophyList.Count)
				{
					ActivateAchieveTrophy activateAchieveTrophy =
						Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy[Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy.Count - 1];

					AchieveTrophy achieveTrophy = Config.instance.AchieveTrophyList.Find(a =>
						a.TrophyId == activateAchieveTrophy.AchieveTrophyId);

					// The next trophy is the one whose id is the current id plus 1.
					AchieveTrophy nextAchieveTrophy = Config.instance.AchieveTrophyList.Find(a =>
						a.TrophyId == activateAchieveTrophy.AchieveTrophyId + 1);

					AchieveTrophySwitch achieveTrophySwitch = achieveTrophy.TrophySwitchList.Find(a =>
						a.SwitchId == activateAchieveTrophy.AchieveTrophySwitchId);

					// Switch 6 with its last entry done, and AchieveId at least the next trophy's
					// RequiredAchieveId, adds the next trophy at switch 1, entry 0. E.g. a last
					// entry of (4, 6, 5) on a switch with 5 entries, with enough AchieveId,
					// appends (5, 1, 0).
					if (activateAchieveTrophy.AchieveTrophySwitchId == 6 && activateAchieveTrophy.AchieveTrophySwitchEntryId ==
						achieveTrophySwitch.SwitchEntryList.Count && Config.instance.SelectedPlayCharacter.AchieveId >=
						nextAchieveTrophy.RequiredAchieveId)
					{
						Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy.Add(
							new ActivateAchieveTrophy(activateAchieveTrophy.AchieveTrophyId + 1, 1, 0));
					}
				}

				// Fame trophies repeat the achieve trophy rules exactly, using FameTrophyList in
				// place of AchieveTrophyList.
				int fameTrophySwitchCount = 0;
				int fameTrophySwitchEntryCount = 0;

				for (int i = 0; i < heroLoginResponseBody.fameTrophies.Length; i++)
				{
					Config.instance.SelectedPlayCharacter.ActivateFameTrophy.Add(
						new ActivateFameTrophy(heroLoginResponseBody.fameTrophies[i].trophyId,
						heroLoginResponseBody.fameTrophies[i].trophySwitchId,
						heroLoginResponseBody.fameTrophies[i].trophySwitchEntryId));

					FameTrophy fameTrophy = Config.instance.FameTrophyList.Find(a =>
						a.TrophyId == heroLoginResponseBody.fameTrophies[i].trophyId);

					FameTrophySwitch fameTrophySwitch = fameTrophy.TrophySwitchList.Find(a =>
						a.SwitchId == heroLoginResponseBody.fameTrophies[i].trophySwitchId);

					fameTrophySwitchCount = fameTrophy.TrophySwitchList.Count;
					fameTrophySwitchEntryCount = fameTrophySwitch.SwitchEntryList.Count;

					if (fameTrophySwitchCount == heroLoginResponseBody.fameTrophies[i].trophySwitchId &&
						fameTrophySwitchEntryCount == heroLoginResponseBody.fameTrophies[i].trophySwitchEntryId)
					{
						Config.instance.SelectedPlayCharacter.CompleteFameTrophyId =
							heroLoginResponseBody.fameTrophies[i].trophyId;
					}

					if (fameTrophySwitchEntryCount == heroLoginResponseBody.fameTrophies[i].trophySwitchEntryId)
					{
						for (int j = 0; j < heroLoginResponseBody.fameTrophies[i].trophySwitchId; j++)
						{
							fameTrophy.TrophySwitchList[j].IsActive = true;
						}
					}
					else if (heroLoginResponseBody.fameTrophies[i].trophySwitchId >= 2)
					{
						for (int j = 0; j < heroLoginResponseBody.fameTrophies[i].trophySwitchId - 1; j++)
						{
							fameTrophy.TrophySwitchList[j].IsActive = true;
						}
					}
				}

				// Same promotion rule as for achieve trophies, gated by FameId against the next
				// trophy's RequiredFameId.
				if (Config.instance.SelectedPlayCharacter.ActivateFameTrophy.Count >= 1 &&
					Config.instance.SelectedPlayCharacter.ActivateFameTrophy.Count < Config.instance.FameTrophyList.Count)
				{
					ActivateFameTrophy activateFameTrophy =
						Config.instance.SelectedPlayCharacter.ActivateFameTrophy[Config.instance.SelectedPlayCharacter.ActivateFameTrophy.Count - 1];

					FameTrophy fameTrophy = Config.instance.FameTrophyList.Find(a =>
						a.TrophyId == activateFameTrophy.FameTrophyId);

					FameTrophy nextFameTrophy = Config.instance.FameTrophyList.Find(a =>
						a.TrophyId == activateFameTrophy.FameTrophyId + 1);

					FameTrophySwitch fameTrophySwitch = fameTrophy.TrophySwitchList.Find(a =>
						a.SwitchId == activateFameTrophy.FameTrophySwitchId);

					if (activateFameTrophy.FameTrophySwitchId == 6 && activateFameTrophy.FameTrophySwitchEntryId ==
						fameTrophySwitch.SwitchEntryList.Count && Config.instance.SelectedPlayCharacter.FameId >=
						nextFameTrophy.RequiredFameId)
					{
						Config.instance.SelectedPlayCharacter.ActivateFameTrophy.Add(
							new ActivateFameTrophy(activateFameTrophy.FameTrophyId + 1, 1, 0));
					}
				}

				// A null daily quest clears the hero's quest. Otherwise a new quest is built, and
				// its current round is built only when the body has one, else it is set to null.
				if (heroLoginResponseBody.dailyQuest == null)
				{
					Config.instance.SelectedPlayCharacter.DailyQuest = null;
				}
				else
				{
					Config.instance.SelectedPlayCharacter.DailyQuest =
							new DailyQuest(heroLoginResponseBody.dailyQuest.chapterId,
							heroLoginResponseBody.dailyQuest.completed,
							heroLoginResponseBody.dailyQuest.rewardId, heroLoginResponseBody.dailyQuest.rewardItemGroupId);

					if (heroLoginResponseBody.dailyQuest.currentRound == null)
					{
						Config.instance.SelectedPlayCharacter.DailyQuest.CurrentRound = null;
					}
					else
					{
						Config.instance.SelectedPlayCharacter.DailyQuest.CurrentRound =
							new DailyQuestRound(heroLoginResponseBody.dailyQuest.currentRound.no,
								heroLoginResponseBody.dailyQuest.currentRound.monsterId,
								heroLoginResponseBody.dailyQuest.currentRound.monsterCount,
								heroLoginResponseBody.dailyQuest.currentRound.monsterKillCount,
								heroLoginResponseBody.dailyQuest.currentRound.rewardId, heroLoginResponseBody.dailyQuest.currentRound.rewardItemGroupId,
								heroLoginResponseBody.dailyQuest.currentRound.starGrade, heroLoginResponseBody.dailyQuest.currentRound.isStarGradeUp);

					}
				}

				// The last-date daily quest follows the same null handling as the current one.
				if (heroLoginResponseBody.dailyQuestOfLastDate == null)
				{
					Config.instance.SelectedPlayCharacter.DailyQuestOfLastDate = null;
				}
				else
				{
					Config.instance.SelectedPlayCharacter.DailyQuestOfLastDate =
							new DailyQuest(heroLoginResponseBody.dailyQuestOfLastDate.chapterId,
							heroLoginResponseBody.dailyQuestOfLastDate.completed,
							heroLoginResponseBody.dailyQuestOfLastDate.rewardId, heroLoginResponseBody.dailyQuestOfLastDate.rewardItemGroupId);

					if (heroLoginResponseBody.dailyQuestOfLastDate.currentRound == null)
					{
						Config.instance.SelectedPlayCharacter.DailyQuestOfLastDate.CurrentRound = null;
					}
					else
					{
						Config.instance.SelectedPlayCharacter.DailyQuestOfLastDate.CurrentRound =
							new DailyQuestRound(heroLoginResponseBody.dailyQuestOfLastDate.currentRound.no,
								heroLoginResponseBody.dailyQuestOfLastDate.currentRound.monsterId,
								heroLoginResponseBody.dailyQuestOfLastDate.currentRound.monsterCount,
								heroLoginResponseBody.dailyQuestOfLastDate.currentRound.monsterKillCount,
								heroLoginResponseBody.dailyQuestOfLastDate.currentRound.rewardId, heroLoginResponseBody.dailyQuestOfLastDate.currentRound.rewardItemGroupId,
								heroLoginResponseBody.dailyQuestOfLastDate.currentRound.starGrade, heroLoginResponseBody.dailyQuestOfLastDate.currentRound.isStarGradeUp);

					}
				}

				// Suppression quests use the same null handling. Their rounds carry five fields,
				// with no reward item group or star grade.
				if (heroLoginResponseBody.suppressionQuest == null)
				{
					Config.instance.SelectedPlayCharacter.SuppressionQuest = null;
				}
				else
				{
					Config.instance.SelectedPlayCharacter.SuppressionQuest =
							new SuppressionQuest(heroLoginResponseBody.suppressionQuest.chapterId,
							heroLoginResponseBody.suppressionQuest.completed);

					if (heroLoginResponseBody.suppressionQuest.currentRound == null)
					{
						Config.instance.SelectedPlayCharacter.SuppressionQuest.CurrentRound = null;
					}
					else
					{
						Config.instance.SelectedPlayCharacter.SuppressionQuest.CurrentRound =
							new SuppressionQuestRound(heroLoginResponseBody.suppressionQuest.currentRound.no,
								heroLoginResponseBody.suppressionQuest.currentRound.monsterId,
								heroLoginResponseBody.suppressionQuest.currentRound.monsterCount,
								heroLoginResponseBody.suppressionQuest.currentRound.monsterKillCount,
								heroLoginResponseBody.suppressionQuest.currentRound.rewardId);
					}
				}

				// The last-date suppression quest mirrors the current one.
				if (heroLoginResponseBody.suppressionQuestOfLastDate == null)
				{
					Config.instance.SelectedPlayCharacter.SuppressionQuestOfLastDate = null;
				}
				else
				{
					Config.instance.SelectedPlayCharacter.SuppressionQuestOfLastDate =
							new SuppressionQuest(heroLoginResponseBody.suppressionQuestOfLastDate.chapterId,
							heroLoginResponseBody.suppressionQuestOfLastDate.completed);

					if (heroLoginResponseBody.suppressionQuestOfLastDate.currentRound == null)
					{
						Config.instance.SelectedPlayCharacter.SuppressionQuestOfLastDate.CurrentRound = null;
					}
					else
					{
						Config.instance.SelectedPlayCharacter.SuppressionQuestOfLastDate.CurrentRound =
							new SuppressionQuestRound(heroLoginResponseBody.suppressionQuestOfLastDate.currentRound.no,
								heroLoginResponseBody.suppressionQuestOfLastDate.currentRound.monsterId,
								heroLoginResponseBody.suppressionQuestOfLastDate.currentRound.monsterCount,
								heroLoginResponseBody.suppressionQuestOfLastDate.currentRound.monsterKillCount,
								heroLoginResponseBody.suppressionQuestOfLastDate.currentRound.rewardId);
					}
				}

				Config.instance.SelectedPlayCharacter.ConLoginCount = heroLoginResponseBody.continuationLoginCount;
				Config.instance.SelectedPlayCharacter.AccLoginCount = heroLoginResponseBody.accumulateLoginCount;

				// cheerAccountHeroes may be null and is then skipped. Entries are appended to the
				// existing list, which is not cleared first.
				if (heroLoginResponseBody.cheerAccountHeroes != null)
				{
					for (int i = 0; i < heroLoginResponseBody.cheerAccountHeroes.Length; i++)
					{
						Config.instance.SelectedPlayCharacter.CheerAccountHeroList.Add(heroLoginResponseBody.cheerAccountHeroes[i]);
					}
				}

				// Each elixir's item Value1 picks its slot counting from 1, so Value1 3 updates
				// ElixirList[2]. The end time is the current realtime plus the remaining seconds.
				for (int i = 0; i < heroLoginResponseBody.elixirBuffs.Length; i++)
				{
					Item obj = Config.instance.ItemList.Find(a => a.ItemId ==
						heroLoginResponseBody.elixirBuffs[i].itemId);

					Config.instance.SelectedPlayCharacter.ElixirList[obj.Value1 - 1].SetEndTime(
						Time.realtimeSinceStartup + heroLoginResponseBody.elixirBuffs[i].remainingTime);
				}

				// The login start time comes from the server time held by GameConfig, not from the
				// device clock.
				Config.instance.SelectedPlayCharacter.StartCharacterLoginTime =
					Config.instance.GameConfig.GetCurrentServerTime();

				Config.instance.SelectedPlayCharacter.IsGM = heroLoginResponseBody.isGM;

				Config.instance.SelectedPlayCharacter.ArenaWinnerId = heroLoginResponseBody.arenaWinnerId;
				Config.instance.SelectedPlayCharacter.TournamentArenaWinnerId =
					heroLoginResponseBody.tournamentArenaWinnerId;

				// MyAccountHero must be assigned here because the new server event check near the
				// end reads its AccountHeroId.
				Config.instance.SelectedPlayCharacter.MyAccountHero = new AccountHero(heroLoginResponseBody.myAccountHero);

				// Passes the player, the other heroes, the monsters and the drop objects to the
				// controller.
				_controller.ReceiveEnterPlayer(heroLoginResponseBody.myAccountHero,
					heroLoginResponseBody.accountHeroes,
					heroLoginResponseBody.monsters,
					heroLoginResponseBody.dropObjects);

				// Winner buffs get a deadline only when time remains; at 0 or below, their end
				// times are left as they were.
				if (heroLoginResponseBody.arenaWinnerBuffRemainingTime > 0)
				{
					for (int i = 0; i < Config.instance.Arena.ArenaWinnerBuffList.Count; i++)
					{
						Config.instance.Arena.ArenaWinnerBuffList[i].SetEndTime(
							heroLoginResponseBody.arenaWinnerBuffRemainingTime + Time.realtimeSinceStartup);
					}
				}

				if (heroLoginResponseBody.tournamentArenaWinnerBuffRemainingTime > 0)
				{
					for (int i = 0; i < Config.instance.TournamentArenaFinal.TournamentArenaWinnerBuffList.Count; i++)
					{
						Config.instance.TournamentArenaFinal.TournamentArenaWinnerBuffList[i].SetEndTime(
							heroLoginResponseBody.tournamentArenaWinnerBuffRemainingTime + Time.realtimeSinceStartup);
					}
				}

				// Only the first world buff whose heroId equals ParentHeroId is applied, with 100
				// as the second argument; any later matches are ignored.
				for (int i = 0; i < heroLoginResponseBody.worldBuffs.Length; i++)
				{
					if (heroLoginResponseBody.worldBuffs[i].heroId == Config.instance.SelectedPlayCharacter.ParentHeroId)
					{
						Config.instance.SelectedPlayCharacter.WorldBuff.SetValue(
							heroLoginResponseBody.worldBuffs[i].rate, 100);
						break;
					}
				}

				// Each use count is stamped with today's server date with the time cut to
				// midnight, so CurDate holds only the day.
				if (heroLoginResponseBody.itemTypeUseCounts != null)
				{
					Debug.Log(heroLoginResponseBody.itemTypeUseCounts.Length);
					for (int i = 0; i < heroLoginResponseBody.itemTypeUseCounts.Length; i++)
					{
						ClientCommon.PacketData.PDAccountHeroItemTypeUseCount itemTypeUseCount =
							heroLoginResponseBody.itemTypeUseCounts[i];
						ItemType obj = Config.instance.ItemTypeList.Find(a =>
							a.ItemTypeId == itemTypeUseCount.itemType);

						DateTime curDate = Config.instance.GameConfig.GetCurrentServerTime();
						obj.CurDate = new DateTime(curDate.Year, curDate.Month, curDate.Day);
						obj.UseCount = itemTypeUseCount.count;
					}
				}

				// The arena statue is built through the controller cast to TownController, and
				// only when the body has one.
				if (heroLoginResponseBody.arenaStatue != null)
				{
					(_controller as TownController).CreateArenaStatue(heroLoginResponseBody.arenaStatue);
				}

				Config.instance.SelectedPlayCharacter.PossiblePraise = heroLoginResponseBody.possiblePraise;

				// Enemy ids are appended to the existing list, which is not cleared first.
				for (int i = 0; i < heroLoginResponseBody.enemyIds.Length; i++)
				{
					Config.instance.SelectedPlayCharacter.EnemyIdList.Add(heroLoginResponseBody.enemyIds[i]);
				}

				Config.instance.SelectedPlayCharacter.Heart = heroLoginResponseBody.heart;
				Config.instance.SelectedPlayCharacter.BeadMakeStepId = heroLoginResponseBody.beadMakeStepId;

				// Each guild buff passes its id, level and remaining time to the hero in a single
				// call.
				for (int i = 0; i < heroLoginResponseBody.guildBuffs.Length; i++)
				{
					Config.instance.SelectedPlayCharacter.SetGuildBuff(heroLoginResponseBody.guildBuffs[i].buffId,
						heroLoginResponseBody.guildBuffs[i].level, heroLoginResponseBody.guildBuffs[i].remainingTime);
				}

				Config.instance.SelectedPlayCharacter.GuildAutoJoinRefused = heroLoginResponseBody.guildAutoJoinRefused;

				// A guild is created only when guildId is present, using the id's string form, and
				// the player's HUD is then refreshed through InGameController.Inst. Without a
				// guildId the existing Guild is left untouched.
				if (heroLoginResponseBody.guildId != null)
				{
					Config.instance.SelectedPlayCharacter.Guild = new Guild(heroLoginResponseBody.guildId.ToString());
					Config.instance.SelectedPlayCharacter.Guild.Name = heroLoginResponseBody.guildName;
					Config.instance.SelectedPlayCharacter.Guild.GuildPoint = heroLoginResponseBody.guildPoint;
					Config.instance.SelectedPlayCharacter.Guild.GuildMemberGrade = heroLoginResponseBody.guildMemberGrade;

					InGameController.Inst.FindPlayer().UpdateHud();
				}

				Config.instance.SelectedPlayCharacter.MountTierId = heroLoginResponseBody.mountTier;
				Config.instance.SelectedPlayCharacter.MountTierExp = heroLoginResponseBody.mountTierExp;
				Config.instance.SelectedPlayCharacter.MountLevel = heroLoginResponseBody.mountLevel;
				Config.instance.SelectedPlayCharacter.MountLevelExp = heroLoginResponseBody.mountLevelExp;

				// Each event block runs only when the event is configured. Reset is called before
				// the body's logs are applied, and entries whose ids aren't found are skipped.
				if (Config.instance.LevelUpMasterEvent != null)
				{
					Config.instance.LevelUpMasterEvent.Reset();
					for (int i = 0; i < heroLoginResponseBody.levelUpMasterEventEntryRewardLogs.Length; i++)
					{
						LevelUpMasterEventEntry levelUpMasterEventEntry = Config.instance.LevelUpMasterEvent.LevelUpMasterEventEntryList
							.Find(a => a.EntryId == heroLoginResponseBody.levelUpMasterEventEntryRewardLogs[i]);
						if (levelUpMasterEventEntry != null)
						{
							levelUpMasterEventEntry.IsRewarded = true;
						}
					}
				}

				// A ranking of 0 or below updates no rank row. Otherwise the matching row gets the
				// reward-received flag. The charge and consume master events below follow the same
				// pattern.
				if (Config.instance.BossSlayerEvent != null)
				{
					Config.instance.BossSlayerEvent.Reset();
					Config.instance.BossSlayerEvent.MyRanking = heroLoginResponseBody.bossSlayerEventRanking;
					if (heroLoginResponseBody.bossSlayerEventRanking > 0)
					{
						BossSlayerEventRanking bossSlayerEventRanking = Config.instance.BossSlayerEvent.BossSlayerEventRankingList
							.Find(a => a.Ranking == heroLoginResponseBody.bossSlayerEventRanking);
						if (bossSlayerEventRanking != null)
						{
							bossSlayerEventRanking.IsRewarded = heroLoginResponseBody.bossSlayerEventRewardReceived;
						}
					}
				}

				if (Config.instance.ChargeMasterEvent != null)
				{
					Config.instance.ChargeMasterEvent.Reset();
					Config.instance.ChargeMasterEvent.MyRanking = heroLoginResponseBody.chargeMasterEventRanking;
					if (heroLoginResponseBody.chargeMasterEventRanking > 0)
					{
						ChargeMasterEventRanking chargeMasterEventRanking = Config.instance.ChargeMasterEvent.ChargeMasterEventRankingList
							.Find(a => a.Ranking == heroLoginResponseBody.chargeMasterEventRanking);
						if (chargeMasterEventRanking != null)
						{
							chargeMasterEventRanking.IsRewarded = heroLoginResponseBody.chargeMasterEventRewardReceived;
						}
					}
				}

				if (Config.instance.ConsumeMasterEvent != null)
				{
					Config.instance.ConsumeMasterEvent.Reset();
					Config.instance.ConsumeMasterEvent.MyRanking = heroLoginResponseBody.consumeMasterEventRanking;
					if (heroLoginResponseBody.consumeMasterEventRanking > 0)
					{
						ConsumeMasterEventRanking consumeMasterEventRanking = Config.instance.ConsumeMasterEvent.ConsumeMasterEventRankingList
							.Find(a => a.Ranking == heroLoginResponseBody.consumeMasterEventRanking);
						if (consumeMasterEventRanking != null)
						{
							consumeMasterEventRanking.IsRewarded = heroLoginResponseBody.consumeMasterEventRewardReceived;
						}
					}
				}

				// The cashback entry is chosen by the body's entry id; if none matches, only Reset
				// has taken effect.
				if (Config.instance.SuperCashbackEvent != null)
				{
					Config.instance.SuperCashbackEvent.Reset();
					SuperCashbackEventEntry superCashbackEventEntry = Config.instance.SuperCashbackEvent.SuperCashbackEventEntryList
						.Find(a => a.EntryId == heroLoginResponseBody.superCashbackEventEntryId);
					if (superCashbackEventEntry != null)
					{
						superCashbackEventEntry.MyRanking = heroLoginResponseBody.superCashbackEventRanking;
						superCashbackEventEntry.CashbackBonusUnOwnDia = heroLoginResponseBody.superCashbackEventCashbackBonusUnOwnDia;
						superCashbackEventEntry.IsRewarded = heroLoginResponseBody.superCashbackEventRewardReceived;
					}
				}

				Config.instance.SelectedPlayCharacter.TotalConsumedDia = heroLoginResponseBody.totalConsumedDia;
				Config.instance.SelectedPlayCharacter.ContinuationChargeDayCount = heroLoginResponseBody.continuationChargeDayCount;
				// A present last charge time is cut to its date, while null stays null.
				if(heroLoginResponseBody.lastChargeTime == null)
				{
					Config.instance.SelectedPlayCharacter.LastChargeTime = null;
				}
				else
				{
					Config.instance.SelectedPlayCharacter.LastChargeTime = heroLoginResponseBody.lastChargeTime.Value.Date;
				}
				Config.instance.SelectedPlayCharacter.DailyAccumulateChargeDia = heroLoginResponseBody.dailyAccumulateChargeDia;

				// Clear-then-set: every accumulate charge entry is marked unrewarded, then the ids
				// received are marked rewarded and unknown ids are skipped. Consume, daily and
				// continuation charge entries repeat this below.
				for (int i = 0; i < Config.instance.AccumulateChargeEntryList.Count; i++)
				{
					Config.instance.AccumulateChargeEntryList[i].IsRewarded = false;
				}

				for(int i = 0; i < heroLoginResponseBody.accumulateChargeRewardReceiveEntryIds.Length; i++)
				{
					AccumulateChargeEntry accumulateChargeEntry = Config.instance.AccumulateChargeEntryList.Find(a =>
						a.EntryId == heroLoginResponseBody.accumulateChargeRewardReceiveEntryIds[i]);
					if(accumulateChargeEntry != null)
					{
						accumulateChargeEntry.IsRewarded = true;
					}
				}

				for (int i = 0; i < Config.instance.AccumulateConsumeEntryList.Count; i++)
				{
					Config.instance.AccumulateConsumeEntryList[i].IsRewarded = false;
				}

				for (int i = 0; i < heroLoginResponseBody.accumulateConsumeRewardReceiveEntryIds.Length; i++)
				{
					AccumulateConsumeEntry accumulateConsumeEntry = Config.instance.AccumulateConsumeEntryList.Find(a =>
						a.EntryId == heroLoginResponseBody.accumulateConsumeRewardReceiveEntryIds[i]);
					if (accumulateConsumeEntry != null)
					{
						accumulateConsumeEntry.IsRewarded = true;
					}
				}

				for (int i = 0; i < Config.instance.DailyChargeEntryList.Count; i++)
				{
					Config.instance.DailyChargeEntryList[i].IsRewarded = false;
				}

				for (int i = 0; i < heroLoginResponseBody.dailyChargeRewardReceiveEntryIds.Length; i++)
				{
					DailyChargeEntry dailyChargeEntry = Config.instance.DailyChargeEntryList.Find(a =>
						a.EntryId == heroLoginResponseBody.dailyChargeRewardReceiveEntryIds[i]);
					if (dailyChargeEntry != null)
					{
						dailyChargeEntry.IsRewarded = true;
					}
				}

				for (int i = 0; i < Config.instance.ContinuationChargeEntryList.Count; i++)
				{
					Config.instance.ContinuationChargeEntryList[i].IsRewarded = false;
				}

				for (int i = 0; i < heroLoginResponseBody.continuationChargeRewardReceiveList.Length; i++)
				{
					ContinuationChargeEntry continuationChargeEntry = Config.instance.ContinuationChargeEntryList.Find(a =>
						a.EntryId == heroLoginResponseBody.continuationChargeRewardReceiveList[i]);
					if (continuationChargeEntry != null)
					{
						continuationChargeEntry.IsRewarded = true;
					}
				}

				// The full moon buff is applied only for an id above 0; otherwise nothing is
				// changed.
				if(heroLoginResponseBody.fullMoonBuffId > 0)
				{
					Config.instance.SelectedPlayCharacter.SetFullMonBuff(heroLoginResponseBody.fullMoonBuffId, heroLoginResponseBody.fullMoonBuffRemainingTime);
				}

				// Unlike the ranking events, no Reset is called here, so entries are only ever set
				// to rewarded.
				if (Config.instance.DungeonKingEvent != null)
				{
					Config.instance.DungeonKingEvent.DungeonKingEventClearCount = heroLoginResponseBody.dungeonKingEventClearCount;
					for (int i = 0; i < heroLoginResponseBody.dungeonKingEventEntryLogs.Length; i++)
					{
						DungeonKingEventEntry dungeonKingEventEntry = Config.instance.DungeonKingEvent.DungeonKingEventEntryList.Find(a => a.EntryId == heroLoginResponseBody.dungeonKingEventEntryLogs[i]);
						if (dungeonKingEventEntry != null)
						{
							dungeonKingEventEntry.IsRewarded = true;
						}
					}
				}

				if (Config.instance.LevelUpPackageEvent != null)
				{
					// The package remaining time becomes a realtime deadline. Packages 2 and 3
					// below repeat this with their own logs.
					Config.instance.LevelUpPackageEvent.LevelUpPackageRemainingTime = heroLoginResponseBody.levelUpPackageRemainingTime + Time.realtimeSinceStartup;
					for (int i = 0; i < heroLoginResponseBody.levelUpPackageEventEntryLogs.Length; i++)
					{
						LevelUpPackageEventEntry levelUpPackageEventEntry = Config.instance.LevelUpPackageEvent.LevelUpPackageEventEntryList.Find(a => a.EntryId == heroLoginResponseBody.levelUpPackageEventEntryLogs[i]);
						if (levelUpPackageEventEntry != null)
						{
							levelUpPackageEventEntry.IsRewarded = true;
						}
					}
				}

				if (Config.instance.LevelUpPackageEvent2 != null)
				{
					Config.instance.LevelUpPackageEvent2.LevelUpPackage2RemainingTime = heroLoginResponseBody.levelUpPackage2RemainingTime + Time.realtimeSinceStartup;
					for (int i = 0; i < heroLoginResponseBody.levelUpPackageEvent2EntryLogs.Length; i++)
					{
						LevelUpPackageEvent2Entry levelUpPackageEvent2Entry = Config.instance.LevelUpPackageEvent2.LevelUpPackageEvent2EntryList.Find(a => a.EntryId == heroLoginResponseBody.levelUpPackageEvent2EntryLogs[i]);
						if (levelUpPackageEvent2Entry != null)
						{
							levelUpPackageEvent2Entry.IsRewarded = true;
						}
					}
				}

				if (Config.instance.LevelUpPackageEvent3 != null)
				{
					Config.instance.LevelUpPackageEvent3.LevelUpPackage3RemainingTime = heroLoginResponseBody.levelUpPackage3RemainingTime + Time.realtimeSinceStartup;
					for (int i = 0; i < heroLoginResponseBody.levelUpPackageEvent3EntryLogs.Length; i++)
					{
						LevelUpPackageEvent3Entry levelUpPackageEvent3Entry = Config.instance.LevelUpPackageEvent3.LevelUpPackageEvent3EntryList.Find(a => a.EntryId == heroLoginResponseBody.levelUpPackageEvent3EntryLogs[i]);
						if (levelUpPackageEvent3Entry != null)
						{
							levelUpPackageEvent3Entry.IsRewarded = true;
						}
					}
				}

				// Reset runs whenever the event exists, even when the body has no start date for
				// it.
				if (Config.instance.Day30RewardEvent != null)
				{
					Config.instance.Day30RewardEvent.Reset();
				}

				if (Config.instance.Day30RewardEvent != null && heroLoginResponseBody.day30StartDate != null)
				{
					Config.instance.Day30RewardEvent.StartDate = heroLoginResponseBody.day30StartDate;
					Config.instance.Day30RewardEvent.EndDate = heroLoginResponseBody.day30EndDate;
					// diffDay counts days from the start inclusively, with the start date as day
					// 1, and day is the 30-day cycle index. E.g. 45 days after the start: diffDay
					// 46 and cycle (46-1)/30 = 1. A received day 37 gives (37-1)/30 = 1, the same
					// cycle, and (36 % 30) + 1 = 7, so the day-7 reward is marked. Received days
					// from other cycles are skipped.
					int diffDay = (int)((Config.instance.GameConfig.GetCurrentServerTime().Date - Config.instance.Day30RewardEvent.StartDate.Value.Date).TotalDays + 1);
					int day = (diffDay - 1) / 30;
					for (int i = 0; i < heroLoginResponseBody.day30RewardReceiveDays.Length; i++)
					{
						if ((heroLoginResponseBody.day30RewardReceiveDays[i] - 1) / 30 == day)
						{
							int nMod = (heroLoginResponseBody.day30RewardReceiveDays[i] - 1) % 30;
							nMod++;
							Day30Reward day30Reward = Config.instance.Day30RewardEvent.Day30RewardList.Find(a => a.Day == nMod);
							if (day30Reward != null)
							{
								day30Reward.IsRewarded = true;
							}
						}
					}
				}

				// The dia rewards use the same cycle arithmetic and run whenever day30DiaStartDate
				// is present, with no Reset beforehand.
				if (heroLoginResponseBody.day30DiaStartDate != null)
				{
					Config.instance.Day30DiaRewardEvent.StartDate = heroLoginResponseBody.day30DiaStartDate;
					Config.instance.Day30DiaRewardEvent.EndDate = heroLoginResponseBody.day30DiaEndDate;
					int diffDay = (int)((Config.instance.GameConfig.GetCurrentServerTime().Date - Config.instance.Day30DiaRewardEvent.StartDate.Value.Date).TotalDays + 1);
					int day = (diffDay - 1) / 30;
					for (int i = 0; i < heroLoginResponseBody.day30DiaRewardReceiveDays.Length; i++)
					{
						if ((heroLoginResponseBody.day30DiaRewardReceiveDays[i] - 1) / 30 == day)
						{
							int nMod = (heroLoginResponseBody.day30DiaRewardReceiveDays[i] - 1) % 30;
							nMod++;
							Day30DiaReward day30DiaReward = Config.instance.Day30DiaRewardEvent.Day30DiaRewardList.Find(a => a.Day == nMod);
							if (day30DiaReward != null)
							{
								day30DiaReward.IsRewarded = true;
							}
						}
					}
				}

				if (Config.instance.FirstChargeEvent != null)
				{
					Config.instance.FirstChargeEvent.FirstChargeEventAccomplished = heroLoginResponseBody.firstChargeEventAccomplished;
					Config.instance.FirstChargeEvent.FirstChargeEventRewardReceived = heroLoginResponseBody.firstChargeEventRewardReceived;
				}

				// Every continent's essence exchange rounds are cleared first, then only the
				// continents in the body are refilled. Continent, round and entries are looked up
				// and used directly, so their ids must exist.
				for (int i = 0; i < Config.instance.ContinentList.Count; i++)
				{
					Config.instance.ContinentList[i].ClearEssenceExchangeRoundList();
				}
				for (int i = 0; i < heroLoginResponseBody.essenceExchangeContinents.Length; i++)
				{
					Continent continent = Config.instance.ContinentList.Find(id => id.ContinentId == heroLoginResponseBody.essenceExchangeContinents[i].continentId);
					// Turn remaining time is stored as a realtime deadline.
					continent.EssenceExchangeTurnRemainingTime = heroLoginResponseBody.essenceExchangeContinents[i].turnRemainingTime + Time.realtimeSinceStartup;
					continent.EssenceExchangeTurn = heroLoginResponseBody.essenceExchangeContinents[i].turn;

					EssenceExchangeRound essenceExchangeRound = continent.EssenceExchangeRoundList.Find(a => a.Round == heroLoginResponseBody.essenceExchangeContinents[i].round.no);
					essenceExchangeRound.IsCurrent = true;
					essenceExchangeRound.Received = heroLoginResponseBody.essenceExchangeContinents[i].round.received;
					for (int j = 0; j < heroLoginResponseBody.essenceExchangeContinents[i].round.entries.Length; j++)
					{
						EssenceExchangeRoundEntry essenceExchangeRoundEntry = essenceExchangeRound.EssenceExchangeRoundEntryList.Find(id => id.MonsterCharacterId == heroLoginResponseBody.essenceExchangeContinents[i].round.entries[j].monsterCharacterId);
						essenceExchangeRoundEntry.Received = heroLoginResponseBody.essenceExchangeContinents[i].round.entries[j].received;
						essenceExchangeRoundEntry.UseEssenceCount = heroLoginResponseBody.essenceExchangeContinents[i].round.entries[j].useEssenceCount;
					}
				}

				// Boss spawn flags are only set to true here; continents missing from the list
				// keep their earlier value.
				for (int i = 0; i < heroLoginResponseBody.spawnedContinentBossMonsters.Length; i++)
				{
					Continent obj = Config.instance.ContinentList.Find(a => a.ContinentId == 
						heroLoginResponseBody.spawnedContinentBossMonsters[i]);
					if(obj != null)
					{
						obj.IsSpawned = true;
					}
				}

				((InGame)_controller.ControlledView).gameUI.UpdateTrainingNotice();

				Config.instance.TeamBattlefield.PlayCount = heroLoginResponseBody.teamBattlefieldPlayCount;
				Config.instance.TeamBattlefield.PlayCountOfLastDate = heroLoginResponseBody.teamBattlefieldPlayCountOfLastDate;
				Config.instance.GuildBattlefield.PlayCount = heroLoginResponseBody.guildBattlefieldPlayCount;
				Config.instance.GuildBattlefield.PlayCountOfLastDate = heroLoginResponseBody.guildBattlefieldPlayCountOfLastDate;

				// The guild battlefield buff is either given a deadline or cleared explicitly,
				// unlike the arena buffs above, which stay untouched at 0.
				if(heroLoginResponseBody.guildBattlefieldWinnerBuffRemainingTime > 0)
				{
					Config.instance.GuildBattlefield.SetBuff(heroLoginResponseBody.guildBattlefieldWinnerBuffRemainingTime + Time.realtimeSinceStartup);
				}
				else
				{
					Config.instance.GuildBattlefield.ClearBuff();
				}

				if (heroLoginResponseBody.guildBattlefieldStatue != null)
				{
					(_controller as TownController).CreateGuildBattlefieldStatue(heroLoginResponseBody.guildBattlefieldStatue);
				}

				Config.instance.SelectedPlayCharacter.PossibleGuildBattlefieldStatuePraise = heroLoginResponseBody.possibleGuildBattlefieldPraise;

				// Creates three placements with the suffixes 1, 2 and 3.
				for (int i = 1; i <= 3; i++)
				{
					Config.instance.CreatePlacement("Enter World" + i);
				}

				// These two flags later decide whether the link receive call near the end runs.
				Config.instance.SelectedPlayCharacter.IsSharingEventReceiver = heroLoginResponseBody.isSharingEventReceiver;
				Config.instance.SelectedPlayCharacter.IsSharingEventRewarded = heroLoginResponseBody.isSharingEventRewarded;

				((InGame)_controller.ControlledView).gameUI.UpdateRidePetButton(false);

				((InGame)_controller.ControlledView).gameUI.ReConnAutoTryCount = 0;
				((InGame)_controller.ControlledView).gameUI.ReConnTryCount = 0;

				// The party is dropped on entering town, and the member count display is refreshed
				// right after.
				Config.instance.SelectedPlayCharacter.MyParty = null;
				((InGame)_controller.ControlledView).gameUI.SetPartyMemberCount();

				((InGame)_controller.ControlledView).gameUI.UpdateBuffs();

				// The review popup needs all four: no PlayerPrefs key for this account id, at
				// least 2 consecutive logins, a total level of at least ReviewTargetLevel, and a Y
				// in the ReviewEventYn setting.
				if(!PlayerPrefs.HasKey(Config.instance.SelectedPlayCharacter.CharacterAccountId.ToString()) &&
					Config.instance.SelectedPlayCharacter.ConLoginCount >= 2 && Config.instance.SelectedPlayCharacter.TotalLevel >= Config.instance.GameConfig.ReviewTargetLevel &&
					Config.instance.SystemSettingList["ReviewEventYn"] == "Y")
				{
					((InGame)_controller.ControlledView).gameUI.OpenAppraisalPopup();
				}

				// MainQuestId above 1 opens the continuation popup. The package popup also needs
				// either the total level or the VIP level to reach its threshold.
				if(Config.instance.SelectedPlayCharacter.MainQuestId > 1)
				{
					((InGame)_controller.ControlledView).gameUI.OpenContinuationPopup();
					if(Config.instance.SelectedPlayCharacter.TotalLevel >= Config.instance.GameConfig.SpecialPackagePopupHeroLevel ||
						Config.instance.SelectedPlayCharacter.VIPLevel >= Config.instance.GameConfig.SpecialPackagePopupVipLevel)
					{
						((InGame)_controller.ControlledView).gameUI.OpenPackagePopup();
					}
				}

				// Runs only when sharing events exist and the hero is neither a receiver nor
				// rewarded yet.
				if(Config.instance.SharingEventList.Count > 0 && !Config.instance.SelectedPlayCharacter.IsSharingEventReceiver &&
					!Config.instance.SelectedPlayCharacter.IsSharingEventRewarded)
				{
					((InGame)_controller.ControlledView).gameUI.FirebaseDynamicLinkReceive();
				}

				// Buy counts are rebuilt from scratch on each login, before the purchase retry
				// runs.
				Config.instance.PurchaseProductBuyCountList = new List<PurchaseProductBuyCount>();
				for(int i = 0; i < heroLoginResponseBody.purchaseProductBuyCounts.Length; i++)
				{
					Config.instance.PurchaseProductBuyCountList.Add(new PurchaseProductBuyCount(
						heroLoginResponseBody.purchaseProductBuyCounts[i].productId,
						heroLoginResponseBody.purchaseProductBuyCounts[i].eventCount,
						heroLoginResponseBody.purchaseProductBuyCounts[i].count));
				}

				((InGame)_controller.ControlledView).gameUI.RetryPurchase();

				// Last task info is sent only while the stage leveling menu is activated.
				if(((InGame)_controller.ControlledView).gameUI.IsMenuActivated((int)MenuType.STAGE_LEVELING_UP))
				{
					((InGame)_controller.ControlledView).gameUI.SendLastTaskInfo();
				}

				((InGame)_controller.ControlledView).gameUI.SendGetTime();

				((InGame)_controller.ControlledView).gameUI.UpdateCharacterButton();

				// The first-purchase event is sent only when the body flags it, while the world
				// entry event and the level tracking call are sent on every login.
				if(heroLoginResponseBody.isFirstPurchase)
				{
					Config.instance.SendTrackEvent("first_InAppPurchase");
				}

				Config.instance.SendTrackEvent("Enter_World1");

				Config.instance.SendTapjoyTracking("Lv1", false);

				// Only breaths and enchants already in the local lists are updated; unknown ids
				// are skipped.
				for(int i = 0; i < heroLoginResponseBody.mountBreaths.Length; i++)
				{
					MountBreath mountBreath = Config.instance.MountBreathList.Find(id => id.BreathId == heroLoginResponseBody.mountBreaths[i].breathId);
					if(mountBreath != null)
					{
						mountBreath.CurrentTier = heroLoginResponseBody.mountBreaths[i].tier;
						mountBreath.CurrentLevel = heroLoginResponseBody.mountBreaths[i].level;
					}
				}

				for (int i = 0; i < heroLoginResponseBody.mountAdditionalEnchants.Length; i++)
				{
					MountAdditionalEnchant mountAdditionalEnchant = Config.instance.MountAdditionalEnchantList.Find(id => id.EnchantId ==
						heroLoginResponseBody.mountAdditionalEnchants[i].enchantId);
					if (mountAdditionalEnchant != null)
					{
						mountAdditionalEnchant.CurrentEntry = heroLoginResponseBody.mountAdditionalEnchants[i].entryId;
					}
				}

				// The new server event is rebuilt from the body each login, and the checks below
				// read only this new instance.
				Config.instance.NewServerEvent = new NewServerEvent(heroLoginResponseBody.userVipLevel, heroLoginResponseBody.newServerEventStartDate,
					heroLoginResponseBody.newServerEventEndDate, heroLoginResponseBody.activateAccountHeroId,
					heroLoginResponseBody.activateVipLevel, heroLoginResponseBody.newServerEventRewardReceiveDays);

				// The activation limit is the server open time plus
				// NewServerEventActivationAvailableDay days, compared by date only. E.g. opening
				// on day D with 7 gives D+7, and dates up to and including it count.
				DateTime ServerOpenTime = Convert.ToDateTime(Config.instance.SelectedServerOpenTime);
				DateTime ActivateAvailableDate = ServerOpenTime.AddDays(Config.instance.GameConfig.NewServerEventActivationAvailableDay);
				// True only when no hero has activated the event (id 0), today falls on or before
				// the activation limit, and no start date exists yet.
				bool sendActivate = Config.instance.NewServerEvent.ActivateAccountHeroId == 0 && Config.instance.GameConfig.GetCurrentServerTime().Date.CompareTo(ActivateAvailableDate.Date) <= 0 && !Config.instance.NewServerEvent.NewServerEventStartDate.HasValue ? true : false;
				// Either the event is not yet activated, the VIP level meets the minimum and today
				// is within the activation limit, or this hero is the one that activated it and
				// today is on or before the end date.
				bool available = Config.instance.NewServerEvent.ActivateVipLevel >= Config.instance.GameConfig.NewServerEventMinimumVipLevel && Config.instance.NewServerEvent.ActivateAccountHeroId == 0 && Config.instance.GameConfig.GetCurrentServerTime().Date.CompareTo(ActivateAvailableDate.Date) <= 0 ? true :
					(Config.instance.NewServerEvent.ActivateAccountHeroId == Config.instance.SelectedPlayCharacter.MyAccountHero.AccountHeroId && Config.instance.GameConfig.GetCurrentServerTime().Date.CompareTo(Config.instance.NewServerEvent.NewServerEventEndDate) <= 0);

				if (sendActivate)
				{
					((InGame)_controller.ControlledView).gameUI.SendActivateNewServerEvent();
				}

				((InGame)_controller.ControlledView).gameUI.SetVisibleNewServerEventButton(available);

				// The rewardable mark appears only once the event has a start date.
				if (available)
				{
					if (Config.instance.NewServerEvent.NewServerEventStartDate.HasValue)
					{
						((InGame)_controller.ControlledView).gameUI.SetVisibleNewServerEventRewardable();
					}
				}

				// Trophy enchant totals come from the body just before the achieve notice and
				// battle power displays are refreshed.
				Config.instance.SelectedPlayCharacter.TotalEnchantCountAchieveTrophy = heroLoginResponseBody.achieveTrophyEnchantCount;
				Config.instance.SelectedPlayCharacter.TotalEnchantCountFameTrophy = heroLoginResponseBody.fameTrophyEnchantCount;

				((InGame)_controller.ControlledView).gameUI.NoticeAcquirableAchieve();
				((InGame)_controller.ControlledView).gameUI.DisplayBattlePower();
				((InGame)_controller.ControlledView).gameUI.SetBattlePower();
				((InGame)_controller.ControlledView).gameUI.SetHP();

				((InGame)_controller.ControlledView).gameUI.OpenBannerPopup();

				// The login placement is always shown. When UseHelpShift returns true, the
				// attendance event help is shown and ShowNotice is set.
				Config.instance.ShowTapjoyPlacement(Config.instance.PlacementGameLogin);
				if(Config.instance.UseHelpShift())
				{
					Config.instance.ShowHelpShift((int)HelpShiftType.AttendanceEvent);
					Config.instance.ShowNotice = true;
				}
				// Entering the town ends here: the loading screen closes, as the dungeon controllers close theirs.
				((InGame)_controller.ControlledView).gameUI.EndSceneChange();
			}
		}
	}
}
