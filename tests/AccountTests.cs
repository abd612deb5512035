using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// From the town: select the last played hero and enter, change the server and come back, link a guest
// account, withdraw and start again as a new guest, the relocation application, the transfer finished from
// the town, the silent re-login after a lost connection and the duplicate-login kick. The account has two
// heroes, the second last played.
[Collection("Town")]
public class AccountTests
{
	readonly Town m_town;

	public AccountTests(Town town)
	{
		m_town = town;
	}

	static GameUI UI
	{
		get { return GameObject.Find("GameUI").GetComponent<GameUI>(); }
	}

	// Presses the button at that path once it shows.
	void Press(string sPath, int nFrames = 100)
	{
		Assert.True(m_town.RunUntil(() => GameObject.Find(sPath) != null, nFrames), sPath);
		Selectable selectable = GameObject.Find(sPath).GetComponent<Selectable>();
		if (selectable is Toggle)
			((Toggle)selectable).OnPointerClick(null);
		else
			((Button)selectable).OnPointerClick(null);
	}

	// From the Intro's main lobby as the player: pick the server, start, start with the last played hero; back in the town.
	void EnterTheTownFromTheLobby()
	{
		Press("Canvas/MainLobby/Server/Button", 1500);
		Assert.True(m_town.RunUntil(() => GameObject.Find("Canvas/Server/Background/ServerList/Content") != null
			&& GameObject.Find("Canvas/Server/Background/ServerList/Content").transform.childCount > 0, 300));
		GameObject.Find("Canvas/Server/Background/ServerList/Content").transform.GetChild(0).Find("Button").GetComponent<Button>().OnPointerClick(null);
		Press("Canvas/MainLobby/GameStart");
		// At character select the last played hero, the second of two, is selected; the game starts with it.
		int nWeb = m_town.Servers.Web.Received.Count;
		Assert.True(m_town.RunUntil(() => GameObject.Find("Canvas/CharacterSelect/GameStartButton") != null, 1500));
		Assert.Equal(2, Config.instance.CharacterList.Count);
		Assert.Equal(2, Config.instance.SelectedPlayCharacter.CharacterAccountId);
		Assert.Equal(1, Config.instance.SelectedIndex);
		Press("Canvas/CharacterSelect/GameStartButton");
		Assert.True(m_town.RunUntil(() => GameObject.Find("Player") != null && !UI.IsSceneChanging, 1500));
		Assert.Contains(m_town.Servers.Web.Received.Skip(nWeb), r => r.Key == "AccountHeroPacketInfo" && r.Value.Contains("\"accountHeroId\":2"));
	}

	[Fact]
	public void AGuestLinksTheAccountToGoogle()
	{
		Town.PressHud("PanelMenuBottom/Grid/ButtonMenuGameSetting/Menu");
		Press("PanelPopupConfig/PopupBackground/Display0/RightPanel/Buttons/Button0");
		Press("Login/Group/ButtonGoogle");

		Assert.True(m_town.RunUntil(() => Config.instance.CurrentUser.userType == UserType.kType_Google, 300));
		Assert.Contains(m_town.Servers.Web.Received, r => r.Key == "LinkGoogleAccount" && r.Value.Contains("\"googleUserId\":\"g-tester\""));
		Assert.Null(GameObject.Find("PanelPopupConfig"));
		Press("ModalPanel/Panel/Button1");
	}

	[Fact]
	public void ThePlayerSeesTheRelocationApplicationAndResendsTheMail()
	{
		int nInfo = m_town.Servers.Web.Received.Count(r => r.Key == "ServiceRelocationInfo");
		Town.PressHud("PanelMenuLeftTop/Grid/ButtonMenuServiceRelocation");
		Assert.True(m_town.RunUntil(() => GameObject.Find("PanelPopupServiceRelocation/PopupBackground/EmailState") != null
			&& GameObject.Find("PanelPopupServiceRelocation/PopupBackground/EmailState").GetComponent<Text>().text.StartsWith("tester@mail.test"), 300));
		Press("PanelPopupServiceRelocation/PopupBackground/ButtonMailResend");
		Press("PanelPopupServiceRelocation/CheckEmailAddressPanel/Popup/ButtonOk");

		Assert.True(m_town.RunUntil(() => m_town.Servers.Web.Received.Count(r => r.Key == "ServiceRelocationInfo") == nInfo + 2, 300));
		Assert.Contains(m_town.Servers.Web.Received, r => r.Key == "ServiceRelocationEmailResend");
		Press("PanelPopupServiceRelocation/PopupBackground/ButtonClose");
	}

	// The transfer popup over the town, with the address verified: finishing the transfer takes the client back
	// to the login.
	[Fact]
	public void ThePlayerFinishesTheTransferInTheTownAndIsSentBackToTheLobby()
	{
		// The transfer popup takes the relocation popup's name: a closed one is gone first.
		Assert.True(m_town.RunUntil(() => GameObject.Find("PanelPopupServiceRelocation") == null, 10));
		UI.OpenServiceTransferPopup();
		Assert.True(m_town.RunUntil(() => GameObject.Find("PanelPopupServiceRelocation/PopupBackground/EmailState") != null
			&& GameObject.Find("PanelPopupServiceRelocation/PopupBackground/EmailState").GetComponent<Text>().text.StartsWith("tester@mail.test"), 300));
		Press("PanelPopupServiceRelocation/PopupBackground/ButtonTransfer");
		Press("PanelPopupServiceRelocation/CheckDeleteAccountPanel/Popup/ButtonOk");

		Assert.True(m_town.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 0, 300));
		Assert.Contains(m_town.Servers.Web.Received, r => r.Key == "ServiceRelocationCompletion");
		EnterTheTownFromTheLobby();
	}

	[Fact]
	public void AfterALostConnectionTheGameLogsInAgainByItselfAndReturnsToTheTown()
	{
		// The hero stands in the town: its entry has finished.
		Assert.True(m_town.RunUntil(() => !UI.IsSceneChanging, 300));
		int nSent = m_town.Servers.Game.Received.Count;
		Character before = Config.instance.SelectedPlayCharacter;
		PhotonEngine.Instance.Peer.Disconnect();

		Assert.True(m_town.RunUntil(() => m_town.Servers.Game.Received.Skip(nSent).Contains("HeroLogin") && GameObject.Find("Player") != null && !UI.IsSceneChanging
			&& UI.ReConnAutoTryCount == 0, 1500));
		Assert.Equal(new[] { "Login", "ChangeHero", "MyAccountHeroInfo", "HeroLogin" },
			m_town.Servers.Game.Received.Skip(nSent).Where(s => s != "GetTime" && s != "PingLogAdd").Take(4));
		Assert.NotSame(before, Config.instance.SelectedPlayCharacter);
		Assert.Equal("Town", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
	}

	// Back in the lobby through the server change, the last played hero is selected and enters.
	[Fact]
	public void ThePlayerChangesTheServerAndEntersTheTownAgain()
	{
		int nSent = m_town.Servers.Game.Received.Count;
		Town.PressHud("PanelMenuBottom/Grid/ButtonMenuGameSetting/Menu");
		Press("PanelPopupConfig/PopupBackground/Display0/RightPanel/Buttons/Button1");
		EnterTheTownFromTheLobby();

		Assert.Equal(new[] { "Login", "ChangeHero", "MyAccountHeroInfo", "HeroLogin" },
			m_town.Servers.Game.Received.Skip(nSent).Where(s => s != "GetTime" && s != "PingLogAdd").Take(4));
		Assert.False(Config.instance.isTransform_Logout);
		Assert.Equal("Town", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void AWithdrawnAccountIsForgottenAndThePlayerStartsAgainAsANewGuest()
	{
		int nSent = m_town.Servers.Game.Received.Count;
		int nGuests = m_town.Servers.Web.Received.Count(r => r.Key == "CreateGuestUser");
		Town.PressHud("PanelMenuBottom/Grid/ButtonMenuGameSetting/Menu");
		Press("PanelPopupConfig/PopupBackground/MenuList/Menu2");
		Press("PanelPopupConfig/PopupBackground/Display2/Button");
		Assert.True(m_town.RunUntil(() => GameObject.Find("LeavePopup/PopupBackground/ImageBg/Image") != null, 100));
		// The player types the code the popup shows.
		GameObject.Find("LeavePopup/PopupBackground/ImageBg/Image").GetComponent<InputField>().text =
			GameObject.Find("LeavePopup/PopupBackground/ImageBg/Text").GetComponent<Text>().text;
		Press("LeavePopup/PopupBackground/Buttons/Button0");

		// The app forgets the account: the next start is a first visit (intro movie, terms, login).
		Press("/IntroMovie", 1500);
		Assert.Equal(new[] { "UserWithdrawalCheck", "UserWithdraw" }, m_town.Servers.Game.Received.Skip(nSent).Where(s => s.StartsWith("UserWithdraw")));
		Assert.False(PlayerPrefs.HasKey("GuestUserCredentialId"));
		Press("Canvas/Agreement/Background/Agreement1/Toggle", 300);
		Press("Canvas/Agreement/Background/Agreement2/Toggle");
		Press("Canvas/Agreement/Background/Button");
		Press("Canvas/Login/Group/ButtonGuest", 300);
		Assert.True(m_town.RunUntil(() => m_town.Servers.Web.Received.Count(r => r.Key == "CreateGuestUser") == nGuests + 1, 300));
		EnterTheTownFromTheLobby();
	}

	[Fact]
	public void AHeroLoggedInElsewhereIsSentBackToTheLobby()
	{
		Assert.True(m_town.RunUntil(() => !UI.IsSceneChanging, 300));
		m_town.Servers.Game.Push("UserLoginDuplicated");

		Assert.True(m_town.RunUntil(() => GameObject.Find("ModalPanel/Panel/Question") != null
			&& GameObject.Find("ModalPanel/Panel/Question").GetComponent<Text>().text == Config.instance.Dic["A02_TXT_141"], 100));
		Press("ModalPanel/Panel/Button1");
		Assert.True(Config.instance.isTransform_Logout);
		EnterTheTownFromTheLobby();
	}
}
