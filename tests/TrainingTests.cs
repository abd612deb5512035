using System.Collections.Generic;
using ClientCommon;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The training popup's idle training, sweeps and rankings, from the town's training and dungeon menus.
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

	// The game server received the command during this test.
	bool Sent(string sCommand)
	{
		return m_town.Sent(sCommand, m_nReceived);
	}

	[Fact]
	public void IdleTrainingIsClaimedOnceEachAtOneTwoAndFourTimes()
	{
		int nVipLevel = Hero.VIPLevel;
		Hero.OwnGold = 1000;
		Hero.SetDia(50);
		Town.PressHud("PanelMenuLeftTop/Grid/ButtonMenuTraining");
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

	[Fact]
	public void SweepingAClearedStoryDungeonCountsThePlayAndPays()
	{
		StoryDungeon den = Config.instance.ContinentList.Find(a => a.ContinentId == 2).StoryDungeonList.Find(a => a.StoryDungeonId == 1);
		int nPlayCount = den.PlayCount;
		long lnCleared = Hero.Difficulty1DungeonClearCount;
		UI.GoToStoryDungeon();
		try
		{
			// The hills' tab, then the cellar's card opens it, whose last-played difficulty (normal) was cleared in
			// 100 s, under the 120 s that sweeping asks for.
			m_town.RunUntil(() => false, 3);
			GameObject.Find("Cont2").GetComponent<Toggle>().OnPointerClick(null);
			GameObject.Find("Card1").transform.Find("ImagePrev").GetComponent<Button>().onClick.Invoke();
			Transform story = GameObject.Find("PopupStory").transform;
			Assert.True(m_town.RunUntil(() => story.Find("Display1/ImageLine1/Text/Text0").GetComponent<Text>().text == Hero.Name, 100));
			Assert.True(story.Find("Buttons/Button0").GetComponent<Button>().interactable);
			story.Find("Buttons/Button0").GetComponent<Button>().onClick.Invoke();
			Assert.True(Sent("StoryDungeonSweep"));
			Assert.True(m_town.RunUntil(() => den.PlayCount == nPlayCount + 1, 100));
			Assert.Equal(lnCleared + 1, Hero.Difficulty1DungeonClearCount);
			Assert.Equal(90, Hero.Experience);
		}
		finally
		{
			UI.OnCloseDungeonPopup();
			den.SetStoryDungeonPlayCount(nPlayCount);
		}
	}

	[Fact]
	public void TheAbyssTowerIsSweptOnceADay()
	{
		int nFloor = Hero.AbyssTowerFloor, nSweeps = Hero.AbyssTowerSweepCount;
		Hero.AbyssTowerFloor = 3;
		Hero.AbyssTowerSweepCount = 0;
		Hero.OwnGold = 1000;
		Hero.InventoryList.RemoveAll(a => a.SlotNo == 86 || a.SlotNo == 87);
		UI.GotoInfiniteTop();
		Transform popup = GameObject.Find("PanelPopupTraining").transform;
		Transform sweep = popup.Find("PopupBackground/Display5/ButtonClear");
		try
		{
			// The sweep button asks first; its OK sweeps the three floors cleared.
			sweep.GetComponent<Button>().onClick.Invoke();
			popup.Find("Popup/PopupAlert/PopupBackground/ButtonOk").GetComponent<Button>().onClick.Invoke();
			Assert.True(Sent("AbyssTowerSweep"));
			Assert.True(m_town.RunUntil(() => Hero.AbyssTowerSweepCount == 1, 100));
			Assert.Equal(1250, Hero.OwnGold);
			Assert.Equal(12, Hero.StarEssense);
			Assert.Equal(5, Hero.GetInventorySlot(87).Count);
			Assert.False(sweep.GetComponent<Button>().interactable);

			// A second sweep the same day is refused at once, without asking.
			sweep.GetComponent<Button>().onClick.Invoke();
			Assert.False(popup.Find("Popup/PopupAlert").gameObject.activeSelf);
		}
		finally
		{
			UI.CloseTrainingPopup();
			Hero.AbyssTowerFloor = nFloor;
			Hero.AbyssTowerSweepCount = nSweeps;
			Hero.InventoryList.RemoveAll(a => a.SlotNo == 86 || a.SlotNo == 87);
		}
	}

	[Fact]
	public void TheFieldOfHonorRankingRewardIsTakenFromItsPopup()
	{
		int nLevel = Hero.Level;
		Hero.Level = 1;
		Hero.InventoryList.RemoveAll(a => a.SlotNo == 84 || a.SlotNo == 85);
		UI.GoToFieldOfHonor();
		Transform popup = GameObject.Find("PanelPopupTraining").transform;
		try
		{
			// The page's ranking-reward menu opens the reward popup; its receive button takes the reward.
			popup.Find("PopupBackground/Display4/ImageBg/MenuBox/ButtonMenu3").GetComponent<Button>().onClick.Invoke();
			Transform receive = popup.Find("Popup/PopupRankingReward/PopupBackground/ButtonReceive");
			receive.GetComponent<Button>().onClick.Invoke();
			Assert.True(Sent("FieldOfHonorRankingRewardReceive"));
			Assert.True(m_town.RunUntil(() => Hero.Experience == 45, 100));
			Assert.Equal(3, Hero.GetInventorySlot(84).Count);
			Assert.Equal(18002, Hero.GetInventorySlot(85).SlotItemId);
			Assert.False(receive.GetComponent<Button>().interactable);
		}
		finally
		{
			UI.CloseTrainingPopup();
			Hero.Level = nLevel;
			Hero.InventoryList.RemoveAll(a => a.SlotNo == 84 || a.SlotNo == 85);
		}
	}

	// The game server's failure reply to the command, with no body, reaches the town's handler as the Photon engine
	// hands it over; the toast of that failure then shows (none if the failure is only ignored).
	void FailWithoutBody(ClientCommandName name, short nReturnCode, string sToastKey)
	{
		string sToast = sToastKey == null ? null : Config.instance.Dic[sToastKey];
		if (sToast != null)
			Assert.True(m_town.RunUntil(() => !Town.ToastShown(sToast), 200));
		PhotonEngine.Instance.OnOperationResponse(new OperationResponse { OperationCode = (byte)OperationCode.GenericCommand, ReturnCode = nReturnCode,
			Parameters = new Dictionary<byte, object> { { (byte)ParameterCode.OperationSubCode, (short)name } } });
		if (sToast != null)
			Assert.True(m_town.RunUntil(() => Town.ToastShown(sToast), 100));
	}

	// Failed replies carry no body: each handler reads the return code before a body, so it shows its failure
	// toast, or tells the controller (the daily activity reward), or ignores the failure.
	[Fact]
	public void FailedRepliesWithoutABodyShowTheirToastOrAreIgnored()
	{
		FailWithoutBody(ClientCommandName.ReceiveTrainingExp2x, 0x65, "A22_TXT_039");
		FailWithoutBody(ClientCommandName.ReceiveTrainingExp4x, 0x65, null);
		FailWithoutBody(ClientCommandName.ReceiveTrainingExp, 0x65, null);
		FailWithoutBody(ClientCommandName.StartTraining, 101, null);
		FailWithoutBody(ClientCommandName.LevelUpSkill, 101, "A22_TXT_039");
		FailWithoutBody(ClientCommandName.MailReceive, 101, "A22_TXT_039");
		FailWithoutBody(ClientCommandName.GearRuneEnchant, 101, "A22_TXT_039");
		FailWithoutBody(ClientCommandName.DailyActiveGetReward, 101, "A21_TXT_031");
		FailWithoutBody(ClientCommandName.MoneyBuffUse, 101, null);
	}
}
