using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Jobs 92-98: PvP and the battlefields, from the training popup's pages as the player uses them, against the stand-in game server.
[Collection("Town")]
public class PvpTests
{
	readonly Town m_town;

	public PvpTests(Town town)
	{
		m_town = town;
	}

	static GameUI UI { get { return Object.FindObjectOfType<GameUI>(); } }

	static Character Hero { get { return Config.instance.SelectedPlayCharacter; } }

	static Button ButtonAt(Transform root, string sPath)
	{
		return root.Find(sPath).GetComponent<Button>();
	}

	// The hero stands in the town again: its scene is the active one and the hero's object is in it.
	bool BackInTown()
	{
		return m_town.RunUntil(() => SceneManager.GetActiveScene().name == "Town" && !UI.IsSceneChanging
			&& InGameController.Inst is TownController && GameObject.Find("Player") != null, 600);
	}

	// Job 95: the Field of Honor page lists the matched rankers; challenging one loads the duel, the server's victory
	// pays the fame, and the result's close button leaves for the town, where the page opens again.
	[Fact]
	public void ChallengingARankerInTheFieldOfHonorWinsFameAndReturnsToTown()
	{
		int nDia = Hero.Dia;
		int nFame = Hero.FamePoint;
		long lnExp = Hero.Experience;
		try
		{
			UI.GoToFieldOfHonor();
			PopupTrainingControl training = Object.FindObjectOfType<PopupTrainingControl>();
			Transform page = (Transform)typeof(PopupTrainingControl).GetField("m_trnfFieldOfHonor", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(training);
			Assert.True(m_town.RunUntil(() => page.Find("Viewport/Content/Ranker2").gameObject.activeSelf, 200));
			Assert.Equal("Rival", page.Find("Viewport/Content/Ranker2/TextName").GetComponent<Text>().text);

			ButtonAt(page, "Viewport/Content/Ranker2/ButtonChallenge").onClick.Invoke();
			Assert.True(m_town.RunUntil(() => SceneManager.GetActiveScene().name == "FieldOfHonor" && FieldOfHonorController.Inst != null
				&& FieldOfHonorController.Inst.heroManager.ContainsKey(22), 600));
			Assert.Contains("FieldOfHonorChallenge", m_town.Servers.Game.Received);

			m_town.Servers.Game.Push("FieldOfHonorVictory", "{\"exp\":" + lnExp + ",\"famePoint\":" + (nFame + 30) + ",\"level\":" + Hero.Level + "}");
			Assert.True(m_town.RunUntil(() => Hero.FamePoint == nFame + 30, 100));
			Assert.True(m_town.RunUntil(() => GameObject.Find("PanelDungeon/PanelResult/DisplayDungeonClear/ButtonClose") != null, 300));

			GameObject.Find("PanelDungeon/PanelResult/DisplayDungeonClear/ButtonClose").GetComponent<Button>().onClick.Invoke();
			Assert.True(BackInTown());
			Assert.Contains("FieldOfHonorExit", m_town.Servers.Game.Received);
			Assert.NotNull(Object.FindObjectOfType<PopupTrainingControl>());
		}
		finally
		{
			if (Object.FindObjectOfType<PopupTrainingControl>() != null)
				UI.OnCloseTrainingPopup();
			Hero.Dia = nDia;
			Hero.FamePoint = nFame;
		}
	}
}
