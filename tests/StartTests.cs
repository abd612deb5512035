using UnityEngine;
using Xunit;

// From the app's start through the Intro screens (permission, language, terms, guest login, server
// pick, game-server login, a new hero) to the town, as the start (example/) runs it, against the stand-ins.
[Collection("Town")]
public class StartTests
{
	readonly Town m_town;

	public StartTests(Town town)
	{
		m_town = town;
	}

	[Fact]
	public void ANewPlayerReachesTheTownWithAGuestAccountAndANewHero()
	{
		Assert.True(Player.InTown);
		Assert.Contains(m_town.Servers.Web.Received, r => r.Key == "CreateGuestUser");
		Assert.Contains(m_town.Servers.Web.Received, r => r.Key == "CreateAccountHero" && r.Value.Contains("\"name\":\"Tester\""));
		Assert.Equal(new[] { "Login", "ChangeHero", "MyAccountHeroInfo", "HeroLogin" }, m_town.Servers.Game.Received.GetRange(0, 4));
		// No script threw on the way: the new-hero screen put each class's showcase gear (weapon 6, shield 7, armour 8-11)
		// on its own slot's model, lit by the model's SwitchEquipment.
		Assert.Empty(EngineHost.Exceptions.GetRange(0, m_town.BootExceptions));
	}
}
