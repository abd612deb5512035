using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The rankings, from the ranking popup as the player uses it, against the stand-in game server.
[Collection("Town")]
public class RankingTests
{
	readonly Town m_town;
	readonly int m_nReceived;

	public RankingTests(Town town)
	{
		m_town = town;
		lock (town.Servers.Game.Received)
			m_nReceived = town.Servers.Game.Received.Count;
	}

	static GameUI UI { get { return Object.FindObjectOfType<GameUI>(); } }

	static Character Hero { get { return Config.instance.SelectedPlayCharacter; } }

	// The game server received the command during this test.
	bool Sent(string sCommand)
	{
		return m_town.Sent(sCommand, m_nReceived, 200);
	}

	// The ranking popup opens on the battle-power board with the server's rankers; each other board by its own
	// tab, and battle power again, turns the previous tab off and lists that board's rankers and values from the server.
	// The player picks the second ranker and cheers: the cheer goes to that ranker, the hero counts it and a toast shows
	// its experience.
	[Fact]
	public void TheRankingBoardsListTheServersRankersAndTheHeroCheersOne()
	{
		Town.PressHud("PanelMenuBottom/Grid/ButtonMenuRanking/Menu");
		Transform bg = GameObject.Find("PanelPopupRanking").transform.Find("PopupBackground");
		Transform cards = bg.Find("Section0/ScrollView/Viewport/Content");
		try
		{
			Assert.True(Sent("BattlePowerRankings"));
			Assert.True(m_town.RunUntil(() => cards.Find("RankingCard1/TextName").GetComponent<Text>().text == "Page", 100));
			Assert.Equal("Elder", cards.Find("RankingCard0/TextName").GetComponent<Text>().text);

			string[][] boards = { new[] { "LevelRankings", "Sage", "45", "Elder" }, new[] { "GoldRankings", "Miser", "50000", "Page" },
				new[] { "FieldOfHonorRankings", "Champion", "950", "Elder" }, new[] { "AbyssTowerRankings", "Climber", "12", "Elder" },
				new[] { "BattlePowerRankings", "Elder", "900", "Page" } };
			for (int i = 0; i < boards.Length; i++)
			{
				string[] board = boards[i];
				int nFrom = m_town.Servers.Game.Received.Count;
				bg.Find("Toggles/Toggle" + (i + 1) % boards.Length).GetComponent<Toggle>().OnPointerClick(null);
				Assert.False(bg.Find("Toggles/Toggle" + i).GetComponent<Toggle>().isOn);
				Assert.True(m_town.Sent(board[0], nFrom), board[0]);
				Assert.True(m_town.RunUntil(() => cards.Find("RankingCard0/TextName").GetComponent<Text>().text == board[1], 100), board[0]);
				Assert.Equal(board[2], cards.Find("RankingCard0/TextValue").GetComponent<Text>().text);
				Assert.Equal(board[3], cards.Find("RankingCard1/TextName").GetComponent<Text>().text);
			}

			cards.Find("RankingCard1").GetComponent<Button>().onClick.Invoke();
			bg.Find("ButtonCheer").GetComponent<Button>().onClick.Invoke();
			Assert.True(Sent("SendCheer"));
			Assert.True(m_town.RunUntil(() => Hero.CheerAccountHeroList.Contains(9), 200));
			string sToast = string.Format(Config.instance.Dic["A12_TXT_036"], "1");
			Assert.True(m_town.RunUntil(() => Town.ToastShown(sToast), 100));
		}
		finally
		{
			bg.Find("ButtonClose").GetComponent<Button>().onClick.Invoke();
		}
	}
}
