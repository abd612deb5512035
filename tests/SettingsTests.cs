using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// Settings, help and support, from the town's menus against the stand-ins.
[Collection("Town")]
public class SettingsTests
{
	readonly Town m_town;

	public SettingsTests(Town town)
	{
		m_town = town;
	}

	static GameUI UI
	{
		get { return GameObject.Find("GameUI").GetComponent<GameUI>(); }
	}

	static Transform OpenConfig(int nMenu)
	{
		Town.PressHud("PanelMenuBottom/Grid/ButtonMenuGameSetting/Menu");
		Transform bg = GameObject.Find("PanelPopupConfig").transform.Find("PopupBackground");
		bg.Find("MenuList/Menu" + nMenu).GetComponent<Toggle>().isOn = true;
		return bg.Find("Display" + nMenu);
	}

	// A deny option and the push alarms, changed in the settings popup, go to the server and onto the hero.
	[Fact]
	public void DenyAndPushOptionsChangedInTheSettingsAreSavedOnTheServerAndTheHero()
	{
		Transform deny = OpenConfig(2);
		Assert.False(deny.parent.Find("MenuList/Menu0").GetComponent<Toggle>().isOn);
		deny.Find("Toggles/Toggle1").GetComponent<Toggle>().isOn = true;
		Assert.True(m_town.RunUntil(() => Config.instance.SelectedPlayCharacter.WhisperRefused, 100));
		Assert.Contains("GamePreferencesSetting", m_town.Servers.Game.Received);

		Transform bg = deny.parent;
		bg.Find("MenuList/Menu3").GetComponent<Toggle>().isOn = true;
		bg.Find("Display3/Toggle").GetComponent<Toggle>().isOn = false;
		bg.Find("Display3/Toggle").GetComponent<Toggle>().isOn = true;
		Assert.True(m_town.RunUntil(() => Config.instance.SelectedPlayCharacter.PushEnabled && Config.instance.SelectedPlayCharacter.ReceiveMailPushEnabled, 100));
		Assert.Contains("AccountPreferencesSetting", m_town.Servers.Game.Received);

		bg.Find("ButtonClose").GetComponent<Button>().onClick.Invoke();
	}

	// The homepage link of the settings popup closes it and opens the homepage in a web view.
	[Fact]
	public void TheHomepageLinkOpensTheHomepageInAWebView()
	{
		Transform account = OpenConfig(0);
		account.Find("Links/ButtonHompage").GetComponent<Button>().onClick.Invoke();

		string sHomepage = Config.instance.SystemSettingList["homepage"];
		Assert.Contains(Object.FindObjectsOfType<UniWebView>(), w => w.url == sHomepage);
		Assert.True(m_town.RunUntil(() => GameObject.Find("PanelPopupConfig") == null, 10));
		GameObject.Find("PanelPopupWebview").transform.Find("PopupBackground/ButtonClose").GetComponent<Button>().onClick.Invoke();
		Assert.True(m_town.RunUntil(() => GameObject.Find("PanelPopupWebview") == null, 10));
	}

	// The achievements button asks the platform to show the achievements.
	[Fact]
	public void TheAchievementsButtonShowsThePlatformAchievements()
	{
		UI.ShowAchievement();
		Assert.True(m_town.RunUntil(() => m_town.Servers.Native.Received.Contains("ShowAchievement"), 10));
	}

	// The settings popup's quit button tells the platform that the player logs out, and quits. The quit is
	// only the engine's flag, which the start's frame loop obeys; the tests' shared run goes on.
	[Fact]
	public void TheQuitButtonLogsOutAndQuits()
	{
		Transform account = OpenConfig(0);
		int nTracked = m_town.Servers.Native.Received.FindAll(a => a == "SendTracking").Count;
		Assert.False(EngineHost.QuitRequested);

		account.Find("RightPanel/Buttons/Button3").GetComponent<Button>().onClick.Invoke();

		Assert.True(EngineHost.QuitRequested);
		Assert.True(m_town.RunUntil(() => m_town.Servers.Native.Received.FindAll(a => a == "SendTracking").Count > nTracked, 10));
		account.parent.Find("ButtonClose").GetComponent<Button>().onClick.Invoke();
	}

	// A shortage (here too little magic powder for the skill level-up on the character popup's skill tab)
	// opens the get-way guide with its ways; a locked way is told in a toast, an open way leads to its screen (the bag,
	// to disassemble) and closes the guide.
	[Fact]
	public void TheGetWayGuideListsItsWaysAndLeadsToAnOpenOne()
	{
		Character hero = Config.instance.SelectedPlayCharacter;
		AccountHeroSkill skill = hero.AccountHeroSkillList[0];
		int nLevel = skill.Level, nDegree = skill.SkillDegree, nHeroLevel = skill.RequiredHeroLevel, nGold = skill.RequiredGold, nPowder = skill.RequiredMagicPowder, nRequiredDegree = skill.RequiredSkillDegree;
		long lnPowder = hero.MagicPowder;
		// The next level costs 10 powder (its degree not reached yet); the hero has none.
		skill.Update(nLevel, 0, nHeroLevel, 0, 10, 1);
		hero.MagicPowder = 0;
		Town.PressHud("PanelMenuBottom/Grid/ButtonMenuCharacter/Menu");
		m_town.RunUntil(() => false, 3);
		Transform bg = GameObject.Find("PanelPopupCharacter").transform.Find("PopupBackground");
		bg.Find("Toggles/Toggle3").GetComponent<Toggle>().isOn = true;
		m_town.RunUntil(() => false, 3);
		bg.Find("Display3/ButtonSkillLevelUp").GetComponent<Button>().onClick.Invoke();
		skill.Update(nLevel, nDegree, nHeroLevel, nGold, nPowder, nRequiredDegree);
		hero.MagicPowder = lnPowder;
		Transform ways = GameObject.Find("PanelPopupGetWay").transform.Find("PopupBackground/ScrollRect/Viewport/Content");
		Assert.Equal(new[] { Config.instance.Dic["A26_BTN_004"], Config.instance.Dic["A26_BTN_006"] },
			ways.Cast<Transform>().Where(a => a.gameObject.activeSelf).Select(a => a.Find("Text").GetComponent<Text>().text));

		ways.GetChild(1).GetComponent<Button>().onClick.Invoke();
		string sLocked = string.Format(Config.instance.Dic["A02_TXT_097"], "Menu 22");
		Assert.True(m_town.RunUntil(() => Town.ToastShown(sLocked), 100));
		Assert.NotNull(GameObject.Find("PanelPopupGetWay"));

		ways.GetChild(0).GetComponent<Button>().onClick.Invoke();
		Assert.True(m_town.RunUntil(() => GameObject.Find("PanelPopupGetWay") == null, 10));
		Transform character = GameObject.Find("PanelPopupCharacter").transform;
		character.Find("PopupBackground/ButtonClose").GetComponent<Button>().onClick.Invoke();
		Assert.True(m_town.RunUntil(() => GameObject.Find("PanelPopupCharacter") == null, 10));
	}

	// The HUD's warning buttons (the tap selects the button, whose last digit OpenWarningPopup reads) lead to their
	// screens: 1 the character popup, 2 the potion market, 3 the bag, 5 the rewards, 6 (a hero at the advancement level)
	// the advance quests.
	[Fact]
	public void TheWarningButtonsOpenTheirScreens()
	{
		string[] popups = { null, "PanelPopupCharacter", "PanelPopupVarietyShop", "PanelPopupCharacter", null, "PanelPopupReward", "PanelPopupAdvanceQuest" };
		Character hero = Config.instance.SelectedPlayCharacter;
		int nLevel = hero.Level;
		hero.Level = Config.instance.GameConfig.HeroAdvanceActivationLevel;
		try
		{
			foreach (int i in new[] { 1, 2, 3, 5, 6 })
			{
				string sButton = "PanelWarning/Warnings/ButtonWarning" + i;
				UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(GameObject.Find("Canvas").transform.Find(sButton).gameObject);
				Town.PressHud(sButton);
				Assert.True(m_town.RunUntil(() => GameObject.Find(popups[i]) != null, 100), popups[i]);
				GameObject.Find(popups[i]).transform.Find("PopupBackground/ButtonClose").GetComponent<Button>().onClick.Invoke();
				Assert.True(m_town.RunUntil(() => GameObject.Find(popups[i]) == null, 10));
			}
		}
		finally
		{
			hero.Level = nLevel;
		}
	}
}
