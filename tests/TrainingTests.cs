using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 74-96: the training popup's idle training, sweeps and rankings, from the town's training and dungeon menus.
[Collection("Town")]
public class TrainingTests
{
	readonly Town m_town;
	readonly int m_nReceived;

	public TrainingTests(Town town)
	{
		m_town = town;
		lock (town.Servers.Game.Received)
			m_nReceived = town.Servers.Game.Received.Count;
	}

	static GameUI UI { get { return Object.FindObjectOfType<GameUI>(); } }

	static Character Hero { get { return Config.instance.SelectedPlayCharacter; } }

	// The game server received the command during this test (so many times).
	bool Sent(string sCommand, int nTimes = 1)
	{
		List<string> received = m_town.Servers.Game.Received;
		return m_town.RunUntil(() => { lock (received) return received.GetRange(m_nReceived, received.Count - m_nReceived).FindAll(c => c == sCommand).Count == nTimes; }, 100);
	}

	[Fact]
	public void Job74_IdleTrainingIsClaimedOnceEachAtOneTwoAndFourTimes()
	{
		int nVipLevel = Hero.VIPLevel;
		Hero.OwnGold = 1000;
		Hero.SetDia(50);
		UI.OpenTrainingPopup();
		Transform buttons = GameObject.Find("PanelPopupTraining").transform.Find("PopupBackground/Display0/ImageBottom/Buttons");
		try
		{
			// Ten minutes trained, at one exp a minute; the page takes the time in on its next refresh (each second).
			Hero.TrainingTime = 600;
			m_town.RunUntil(() => false, 40);
			buttons.Find("Button1").GetComponent<Button>().onClick.Invoke();
			Assert.True(Sent("ReceiveTrainingExp"));
			Assert.True(m_town.RunUntil(() => Hero.Experience == 10, 100));
			Assert.Equal(0, Hero.CurrentTrainingTime);

			// Twice the exp is for VIP 2 and up: below it the button only says so.
			Hero.TrainingTime = 600;
			Hero.VIPLevel = 1;
			m_town.RunUntil(() => false, 40);
			buttons.Find("Button0").GetComponent<Button>().onClick.Invoke();
			m_town.RunUntil(() => false, 10);
			Assert.False(Sent("ReceiveTrainingExp2x"));

			Hero.VIPLevel = 5;
			buttons.Find("Button0").GetComponent<Button>().onClick.Invoke();
			Assert.True(Sent("ReceiveTrainingExp2x"));
			Assert.True(m_town.RunUntil(() => Hero.Experience == 30, 100));

			Hero.TrainingTime = 600;
			m_town.RunUntil(() => false, 40);
			buttons.Find("Button2").GetComponent<Button>().onClick.Invoke();
			Assert.True(Sent("ReceiveTrainingExp4x"));
			Assert.True(m_town.RunUntil(() => Hero.Experience == 70, 100));
			Assert.Equal(35, Hero.Dia);
		}
		finally
		{
			UI.CloseTrainingPopup();
			Hero.VIPLevel = nVipLevel;
		}
	}
}
