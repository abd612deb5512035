using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// PvP and the battlefields, from the training popup's pages as the player uses them, against the stand-in game server.
[Collection("Town")]
public class PvpTests
{
	readonly Town m_town;
	readonly int m_nSent;

	public PvpTests(Town town)
	{
		m_town = town;
		m_nSent = town.Servers.Game.Received.Count;
	}

	static GameUI UI { get { return UnityEngine.Object.FindObjectOfType<GameUI>(); } }

	static Character Hero { get { return Config.instance.SelectedPlayCharacter; } }

	// The command went to the server during this test.
	bool Sent(string sCommand)
	{
		return m_town.Sent(sCommand, m_nSent);
	}

	static Button ButtonAt(Transform root, string sPath)
	{
		return root.Find(sPath).GetComponent<Button>();
	}

	// A main quest past the contents' required one.
	static MainQuest QuestPast(int nMainQuestId)
	{
		return Town.MainQuest(nMainQuestId + 1, false);
	}

	// The training popup's card of that name: its picture asks for the content's info, whose reply opens the enter
	// popup; the popup's button enters.
	void EnterFromTheCard(string sCard, string sInfoCommand)
	{
		Transform training = UnityEngine.Object.FindObjectOfType<PopupTrainingControl>().transform;
		Transform card = training.GetComponentsInChildren<Transform>().First(t => t.name == sCard);
		ButtonAt(card, "ImagePrev").onClick.Invoke();
		Assert.True(m_town.RunUntil(() => GameObject.Find("EnterPopup") != null, 200));
		Assert.True(Sent(sInfoCommand));
		ButtonAt(GameObject.Find("EnterPopup").transform, "Button").onClick.Invoke();
	}

	// Before the fight starts, the dungeon panel's out button leaves at once.
	static void LeaveBeforeTheStart()
	{
		ButtonAt(GameObject.Find("PanelDungeon").transform, "PanelBackground/ImageTimeBg/ButtonOut").onClick.Invoke();
	}

	// Runs a PvP content from the town with the hero past its quest, on a mount of its tier, in a guild and with its
	// FP, experience and points put back afterwards.
	void WithTheHeroAdmitted(Action play)
	{
		MainQuest quest = Hero.MainQuest;
		int nMountTier = Hero.MountTierId, nFp = Hero.Fp, nFame = Hero.FamePoint, nAchieve = Hero.AchievePoint;
		long lnExp = Hero.Experience, lnPowder = Hero.MagicPowder;
		Guild guild = Hero.Guild;
		Hero.MainQuest = QuestPast(1);
		Hero.MountTierId = 1;
		Hero.Guild = guild ?? new Guild("g9") { Name = "Knights", GuildMemberGrade = 1 };
		try
		{
			play();
		}
		finally
		{
			Hero.MainQuest = quest;
			Hero.MountTierId = nMountTier;
			Hero.Fp = nFp;
			Hero.FamePoint = nFame;
			Hero.AchievePoint = nAchieve;
			Hero.Experience = lnExp;
			Hero.MagicPowder = lnPowder;
			Hero.Guild = guild;
		}
	}

	// The hero stands in the town again: its scene is the active one and the hero's object is in it.

	// The Field of Honor page lists the matched rankers; challenging one loads the duel, the server's victory
	// pays the fame, and the result's close button leaves for the town, where the page opens again with the wait.
	[Fact]
	public void ChallengingARankerInTheFieldOfHonorWinsFameAndReturnsToTown()
	{
		int nDia = Hero.Dia;
		int nFame = Hero.FamePoint;
		long lnExp = Hero.Experience;
		int nRanking = Hero.FieldOfHonorRanking;
		try
		{
			UI.GoToFieldOfHonor();
			PopupTrainingControl training = UnityEngine.Object.FindObjectOfType<PopupTrainingControl>();
			Transform page = (Transform)typeof(PopupTrainingControl).GetField("m_trnfFieldOfHonor", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(training);
			Assert.True(m_town.RunUntil(() => page.Find("Viewport/Content/Ranker2").gameObject.activeSelf, 200));
			Assert.Equal("Rival", page.Find("Viewport/Content/Ranker2/TextName").GetComponent<Text>().text);

			// The right arrow asks for the top rankers; the battle record menu lists the server's records.
			ButtonAt(page, "ButtonRight").onClick.Invoke();
			Assert.True(m_town.RunUntil(() => page.Find("TopRanker/Ranker1/TextName").GetComponent<Text>().text == "Elder", 200));
			Assert.False(page.Find("TopRanker/Ranker2").gameObject.activeSelf);
			Assert.Equal(12, Hero.FieldOfHonorRanking);
			ButtonAt(page, "MenuBox/ButtonMenu2").onClick.Invoke();
			Transform records = GameObject.Find("PopupBattleRecord").transform.Find("Scroll View/Viewport/Content");
			Assert.True(m_town.RunUntil(() => records.childCount == 2, 200));
			Assert.True(records.GetChild(1).Find("ImageLose").gameObject.activeSelf);
			Assert.Equal("Rival", records.GetChild(1).Find("TextName").GetComponent<Text>().text);
			ButtonAt(records.parent.parent.parent, "PopupBackground/ButtonClose").onClick.Invoke();

			ButtonAt(page, "Viewport/Content/Ranker2/ButtonChallenge").onClick.Invoke();
			Assert.True(m_town.RunUntil(() => SceneManager.GetActiveScene().name == "FieldOfHonor" && FieldOfHonorController.Inst != null
				&& FieldOfHonorController.Inst.heroManager.ContainsKey(22), 600));
			Assert.True(Sent("FieldOfHonorChallenge"));

			m_town.Servers.Game.Push("FieldOfHonorVictory", "{\"exp\":" + lnExp + ",\"famePoint\":" + (nFame + 30) + ",\"level\":" + Hero.Level + "}");
			Assert.True(m_town.RunUntil(() => Hero.FamePoint == nFame + 30, 100));
			Assert.True(m_town.RunUntil(() => GameObject.Find("PanelDungeon/PanelResult/DisplayDungeonClear/ButtonClose") != null, 300));

			GameObject.Find("PanelDungeon/PanelResult/DisplayDungeonClear/ButtonClose").GetComponent<Button>().onClick.Invoke();
			Assert.True(m_town.BackInTown());
			Assert.True(Sent("FieldOfHonorExit"));
			Assert.NotNull(UnityEngine.Object.FindObjectOfType<PopupTrainingControl>());

			// The battle's wait shows on the page; its button (the data's 20 diamonds) removes it for the reply's diamonds.
			Transform time = ((Transform)typeof(PopupTrainingControl).GetField("m_trnfFieldOfHonor", BindingFlags.Instance | BindingFlags.NonPublic)
				.GetValue(UnityEngine.Object.FindObjectOfType<PopupTrainingControl>())).Find("ImageTime");
			Assert.True(m_town.RunUntil(() => time.gameObject.activeInHierarchy, 200));
			Assert.Equal("20", time.Find("Button/Text").GetComponent<Text>().text);
			ButtonAt(time, "Button").onClick.Invoke();
			Assert.True(Sent("FieldOfHonorWaitingTimeRemove"));
			Assert.True(m_town.RunUntil(() => Hero.Dia == 70 && !time.gameObject.activeSelf, 100));
		}
		finally
		{
			if (UnityEngine.Object.FindObjectOfType<PopupTrainingControl>() != null)
				UI.OnCloseTrainingPopup();
			Hero.Dia = nDia;
			Hero.FamePoint = nFame;
			Hero.FieldOfHonorRanking = nRanking;
		}
	}

	// The arena's card and enter popup fly the hero to the arena, whose scene sends its enter; the reply's hero
	// sets the FP, and leaving before the fight starts brings the hero back to town.
	[Fact]
	public void TheArenaIsEnteredFromItsCardAndLeavingReturnsToTown()
	{
		WithTheHeroAdmitted(() =>
		{
			// The mission notice checks the admission every second.
			Assert.True(m_town.RunUntil(() => Config.instance.Arena.IsEnterAdmitted, 60));
			UI.GoToArena();
			EnterFromTheCard("Arena", "ArenaInfo");
			Assert.True(m_town.RunUntil(() => ArenaController.Inst != null && Hero.Fp == 97, 600));
			Assert.Equal("Arena", SceneManager.GetActiveScene().name);
			Assert.True(Sent("ArenaEnter"));

			LeaveBeforeTheStart();
			Assert.True(m_town.BackInTown());
			Assert.True(Sent("ArenaExit"));
		});
	}

	// The tournament's card and enter popup fly the hero to the trial round, whose scene sends its enter; the
	// reply's hero sets the FP, and leaving before the fight starts brings the hero back to town.
	[Fact]
	public void TheTournamentTrialIsEnteredFromItsCardAndLeavingReturnsToTown()
	{
		WithTheHeroAdmitted(() =>
		{
			Assert.True(m_town.RunUntil(() => Config.instance.TournamentArenaTrial.IsEnterAdmitted, 60));
			UI.GoToTournamentArena();
			EnterFromTheCard("TournamentArena", "TournamentArenaTrialInfo");
			Assert.True(m_town.RunUntil(() => TournamentArenaTrialController.Inst != null && Hero.Fp == 96, 600));
			Assert.Equal("TournamentArenaTrial", SceneManager.GetActiveScene().name);
			Assert.True(Sent("TournamentArenaTrialEnter"));

			LeaveBeforeTheStart();
			Assert.True(m_town.BackInTown());
			Assert.True(Sent("TournamentArenaTrialExit"));
		});
	}

	// A trial round that ends within the cut-off shows the result's button to the final; the final's scene sends
	// its enter, the reply's hero sets the FP, and leaving before the fight starts brings the hero back to town.
	[Fact]
	public void AQualifyingTrialLeadsToTheFinalAndLeavingReturnsToTown()
	{
		WithTheHeroAdmitted(() =>
		{
			Assert.True(m_town.RunUntil(() => Config.instance.TournamentArenaTrial.IsEnterAdmitted, 60));
			UI.GoToTournamentArena();
			EnterFromTheCard("TournamentArena", "TournamentArenaTrialInfo");
			Assert.True(m_town.RunUntil(() => TournamentArenaTrialController.Inst != null && Hero.Fp == 96, 600));

			m_town.Servers.Game.Push("TournamentArenaTrialComplete", "{\"ranking\":2,\"point\":30,\"hp\":500,\"level\":" + Hero.Level + "}");
			Assert.True(m_town.RunUntil(() => GameObject.Find("PanelDungeon/PanelResult/PopupTournamentArenaResult/Button") != null, 100));
			GameObject.Find("PanelDungeon/PanelResult/PopupTournamentArenaResult/Button").GetComponent<Button>().onClick.Invoke();
			Assert.True(m_town.RunUntil(() => TournamentArenaFinalController.Inst != null && Hero.Fp == 95, 600));
			Assert.Equal("TournamentArenaFinal", SceneManager.GetActiveScene().name);
			Assert.True(Sent("TournamentArenaFinalEnter"));

			LeaveBeforeTheStart();
			Assert.True(m_town.BackInTown());
			Assert.True(Sent("TournamentArenaFinalExit"));
		});
	}

	// The battlefield page's team card and enter popup load the team battlefield, whose scene sends its enter;
	// the reply's hero sets the FP, and leaving before the fight starts brings the hero back to town.
	[Fact]
	public void TheTeamBattlefieldIsEnteredFromItsCardAndLeavingReturnsToTown()
	{
		WithTheHeroAdmitted(() =>
		{
			Assert.True(m_town.RunUntil(() => Config.instance.TeamBattlefield.IsEnterAdmitted, 60));
			UI.GoToBattleField();
			EnterFromTheCard("TeamBattleField", "TeamBattlefieldInfo");
			Assert.True(m_town.RunUntil(() => TeamBattlefieldController.Inst != null && Hero.Fp == 94, 600));
			Assert.Equal("TeamBattlefield", SceneManager.GetActiveScene().name);
			Assert.True(Sent("TeamBattlefieldEnter"));

			LeaveBeforeTheStart();
			Assert.True(m_town.BackInTown());
			Assert.True(Sent("TeamBattlefieldExit"));
		});
	}

	// The battlefield page's guild card and enter popup load the guild battlefield for a guild member, whose scene
	// sends its enter; the reply's hero sets the FP, and leaving before the fight starts brings the hero back to town.
	[Fact]
	public void TheGuildBattlefieldIsEnteredFromItsCardAndLeavingReturnsToTown()
	{
		WithTheHeroAdmitted(() =>
		{
			Assert.True(m_town.RunUntil(() => Config.instance.GuildBattlefield.IsEnterAdmitted, 60));
			UI.GoToBattleField();
			EnterFromTheCard("GuildBattleField", "GuildBattlefieldInfo");
			Assert.True(m_town.RunUntil(() => GuildBattlefieldController.Inst != null && Hero.Fp == 93, 600));
			Assert.Equal("GuildBattlefield", SceneManager.GetActiveScene().name);
			Assert.True(Sent("GuildBattlefieldEnter"));

			LeaveBeforeTheStart();
			Assert.True(m_town.BackInTown());
			Assert.True(Sent("GuildBattlefieldExit"));
		});
	}
}
