using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 87-90: the party dungeons of the dungeon popup's party page, against the stand-in game server. The runs in the
// dungeons' scenes are not these tests' part.
[Collection("Town")]
public class PartyDungeonTests
{
	readonly Town m_town;

	public PartyDungeonTests(Town town)
	{
		m_town = town;
	}

	static GameUI UI { get { return Object.FindObjectOfType<GameUI>(); } }

	static Character Hero { get { return Config.instance.SelectedPlayCharacter; } }

	static T Field<T>(object obj, string sName)
	{
		return (T)obj.GetType().GetField(sName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(obj);
	}

	// Jobs 87 and 89: of the Fallen City's two parties the first is full (4 of the dungeon's 4); joining takes the second,
	// and the hero stands in its group of three.
	[Fact]
	public void JoiningAFallenCityGroupTakesThePartyWithRoom()
	{
		MountTier mountTier = new MountTier(Hero.MountTierId, "", "A01_TXT_083", 0, 0, 0, 0, 0, 0, 0, 0, 0, false);
		if (Hero.MountTier == null)
			Config.instance.MountTierList.Add(mountTier);
		PlayerLocation location = Hero.InDungeonInfo.Location;
		UI.OpenDungeonPopup();
		PopupDungeonControl popup = Field<PopupDungeonControl>(UI, "m_popDungeonCtrl");
		try
		{
			popup.DisplayMenuPage(2);
			m_town.RunUntil(() => false, 3);
			Field<Transform>(popup, "m_ParentPartyDungeon").Find("FallenCity").GetComponent<Toggle>().isOn = true;
			List<DungeonParty> list = Config.instance.FallenCity.DungeonPartyList;
			Assert.True(m_town.RunUntil(() => list.Count == 2, 100));
			Assert.Equal(new[] { 4, 4 }, list.ConvertAll(a => a.MemberMaxCount));

			Field<Transform>(popup, "m_trnfPartyDungeon").Find("Party/Buttons/Button0").GetComponent<Button>().onClick.Invoke();

			Assert.Equal(32, Hero.InDungeonInfo.PartyInstanceId);
			Assert.True(m_town.RunUntil(() => Hero.InDungeonInfo.Location == PlayerLocation.PartyDungeon, 100));
			Assert.Contains("FallenCityEnter", m_town.Servers.Game.Received);
			Assert.Equal(new[] { 6, 7, 1 }, list[1].MemberList.ConvertAll(a => a.accountHeroId));
			Assert.Equal("Room", list[1].MasterName);
		}
		finally
		{
			Hero.InDungeonInfo.PartyInstanceId = 0;
			Hero.InDungeonInfo.Location = location;
			UI.OnCloseDungeonPopup();
			Config.instance.MountTierList.Remove(mountTier);
		}
	}
}
