/*
 * Runs the intro screen's start-up, sign-in and server-selection flow. GetServerList(0) fills the
 * region, group and server lists. A login is then started from a stored credential, a new guest
 * account, or a Google or Facebook account, and each path ends in Login. Every step is an
 * asynchronous command: the Finished handler casts the sender back, checks the command and then
 * its response, and starts the next step. OnLoginASCommand_Finished reads the lists filled by the
 * server-list response, so that response must arrive first. The login handler then picks a server,
 * writes the choice into Config, saves credentials to PlayerPrefs and sends the view to the lobby
 * or character select.
 */
using System;
using System.Collections.Generic;

using RTLService;
using LitJson;
using UnityEngine;
using UnityEngine.UI;


public partial class IntroController : ViewController
{
    /// <summary>
    /// Credential of the last successful login, loaded from and saved to the
    /// UserCredentialId/UserCredentialSecret PlayerPrefs keys. While it is non-null,
    /// AuthenticateUser logs in directly instead of opening the login view.
    /// </summary>
    private UserCredential m_userCredential;
    /// <summary>
    /// Credential kept only for guest logins (user type 1), so the guest button reuses an existing
    /// guest account instead of creating a new one.
    /// </summary>
    private UserCredential m_guestUserCredential;
    /// <summary>
    /// Stays null until a login completes. The default login branch uses that null to start the
    /// asset bundle list only once, and OpenGameStart does nothing while it is null.
    /// </summary>
    private User m_currentUser;

    /// <summary>
    /// Label set by SetUserType after each login; a type code it does not know keeps the previous
    /// label.
    /// </summary>
    private string m_userType = "Guest";

    public Intro _view;

    public CsHttpDownload m_csHttpDownload;
    private int m_nLastAccountId;
    private JsonData m_jLoingData;

    /// <summary>
    /// Set to true when the login response carries no last-used server, meaning a server was chosen
    /// for the account rather than remembered.
    /// </summary>
    public bool IsNoSelectServer = false;
    public bool m_bCharacterSelect;
    private string m_sDownLoadUrl;
    private string m_sServerTime;
    /// <summary>
    /// ShowEmbeddedError reacts only to 10 (unstable network, then quit) and 11 (update required,
    /// then open m_sDownLoadUrl); the starting -1 and any other value show nothing.
    /// </summary>
    private int m_nEmbeddedErrorCode = -1;

    /// <summary>
    /// Registers this controller's operation and event handlers, keeps the view as Intro, and reads
    /// stored credentials. IsFirstVisit is set to true before the two loads because either load
    /// turns it off when it finds a stored pair.
    /// </summary>
    public IntroController(View controlledView, byte subOperationCode = 1) : base(controlledView, subOperationCode)
    {
        // Handlers are keyed by operation code (3 login, 4 hero change, 5 account hero info); Add
        // throws if a code is registered twice.
        OperationHandlers.Add(3, new LoginHandler(this));// Login
        OperationHandlers.Add(4, new ChangeHeroHandler(this));// ChangeHero
        OperationHandlers.Add(5, new MyAccountHeroInfoHandler(this));// Get MyAccountHeroInfo
        AddEventSubCodeHandler((short)ClientCommon.EventSubCode.UserLoginDuplicated, new LoginDuplicatedEventHandler(this));

        _view = (Intro)controlledView;
        NoticeList = new List<string>();

        this.IsFirstVisit = true;
        LoadUserCredential();
        LoadGuestUserCredential();
    }

    /// <summary>
    /// Filled only by the stateData 0 server-list response; login looks up a group's region here
    /// and reads its Name, so each group's RegionId is expected to be present.
    /// </summary>
    public List<GameServerRegion> GameServerRegionList
    {
        get;
        private set;
    }

    /// <summary>
    /// Replaced by the stateData 0 response; the login handler then writes each group's last-used
    /// virtual server id into its LastVirtualGameServerId.
    /// </summary>
    public List<GameServerGroup> GameServerGroupList
    {
        get;
        private set;
    }

    /// <summary>
    /// Replaced by the stateData 0 response and merged by stateData 1. Login and OpenGameStart fall
    /// back to its last element, so it must be non-empty when they do.
    /// </summary>
    public List<Server> ServerList
    {
        get;
        private set;
    }

    /// <summary>
    /// Taken as-is from the login response.
    /// </summary>
    public List<int> UserGameServerList
    {
        get;
        private set;
    }

    /// <summary>
    /// Chosen in the login handler or OpenGameStart; its name, time zone, id and open time are
    /// copied into Config each time it changes.
    /// </summary>
    public Server SelectedServer
    {
        get;
        private set;
    }

    private List<ImageResource> DownloadList
    {
        get;
        set;
    }

    public List<string> NoticeList
    {
        get;
        private set;
    }

    /// <summary>
    /// True only when neither a normal nor a guest credential pair was found in PlayerPrefs; passed
    /// to the view's Init once servers are loaded.
    /// </summary>
    public bool IsFirstVisit
    {
        get;
        set;
    }

    /// <summary>
    /// First step of the start-up chain; the result arrives in GetTrackingLocations_Finished.
    /// </summary>
    public void GetTrackingLocations()
    {
        TrackingLocationsASCommand trackingLocationsASCommand = new TrackingLocationsASCommand();
        trackingLocationsASCommand.Finished += new EventHandler(GetTrackingLocations_Finished);
        trackingLocationsASCommand.Run();
    }

    /// <summary>
    /// 사용자 위치 조회 응답 처리
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void GetTrackingLocations_Finished(object sender, EventArgs e)
    {
        // A failure at either level (the command, then its response) logs the trace and offers a
        // retry, so the chain stops until the view retries.
        TrackingLocationsASCommand trackingLocationsASCommand = (TrackingLocationsASCommand)sender;

        if (!trackingLocationsASCommand.isOK)
        {
            Util.LogError(trackingLocationsASCommand.Trace());

            _view.ReTry("GetTrackingLocations_Finished Error");

            return;
        }

        TrackingLocationsASResponse trackingLocationsASResponse = (TrackingLocationsASResponse)trackingLocationsASCommand.response;

        if (!trackingLocationsASResponse.isOK)
        {
            Util.LogError(trackingLocationsASResponse.Trace());

            _view.ReTry("GetTrackingLocations_Finished Error");

            return;
        }

        // Sent only after both checks pass, so a failed attempt is not tracked as an application
        // start.
        Config.instance.SendTrackEvent("application_start", null);

        // The next step depends on platform: iOS reads system settings, every other platform goes
        // through IpInfo.
        if (Config.instance.PlatformID == EnPlatformID.IOS)
        {
            GetSystemSettings();
        }
        else
        {
            IpInfo();
        }
    }
        
    /// <summary>
    /// Unity's GetString returns an empty string for a missing key, so the credential is built only
    /// when both id and secret were stored and non-empty; otherwise the field becomes null.
    /// </summary>
    private void LoadUserCredential()
    {
        string sUserId = PlayerPrefs.GetString("UserCredentialId");
        string sUserSecret = PlayerPrefs.GetString("UserCredentialSecret");

        UserCredential userCredential = null;

        if (!String.IsNullOrEmpty(sUserId) && !String.IsNullOrEmpty(sUserSecret))
        {
            userCredential = new UserCredential(sUserId, sUserSecret);
            this.IsFirstVisit = false;
        }

        m_userCredential = userCredential;
    }

    /// <summary>
    /// Same rule as LoadUserCredential, on the guest keys; either load finding a pair clears
    /// IsFirstVisit.
    /// </summary>
    private void LoadGuestUserCredential()
    {
        string sUserId = PlayerPrefs.GetString("GuestUserCredentialId");
        string sUserSecret = PlayerPrefs.GetString("GuestUserCredentialSecret");

        UserCredential userCredential = null;

        if (!String.IsNullOrEmpty(sUserId) && !String.IsNullOrEmpty(sUserSecret))
        {
            userCredential = new UserCredential(sUserId, sUserSecret);
            this.IsFirstVisit = false;
        }

        m_guestUserCredential = userCredential;
    }

    /// <summary>
    /// In the Calraro service mode the whole choice is handed to that button handler. In other
    /// modes, with no stored credential the login view opens and the user picks a method; with one,
    /// Login runs at once with it.
    /// </summary>
    public void AuthenticateUser()
    {
        if (Config.instance.ServiceMode == EnServiceMode.Calraro)
        {
            Debug.Log("[IntroController] AuthenticateUser() " +
                "\n\n 1. CalraroLoginButton_OnClicked() \n");

            CalraroLoginButton_OnClicked();
        }
        else
        {
            Debug.Log("[IntroController] AuthenticateUser() " +
                "\n\n 1. m_userCredential == null ?  _view.Login_Open() : Login(m_userCredential.userId, m_userCredential.userSecret) \n");

            if (m_userCredential == null)
            {
                _view.Login_Open();
                return;
            }
            Login(m_userCredential.userId, m_userCredential.userSecret);
        }
    }

    private void OnInitError(string sErrorMessage)
    {
        Debug.Log("OnInitError " + sErrorMessage);
    }

    /// <summary>
    /// Google sign-in is two commands: LoginWithGoogleNACommand yields a googleUserId, then
    /// CreateGoogleUserASCommand turns it into a game userId and secret for Login.
    /// </summary>
    public void GoogleLoginButton_OnClicked()
    {
        Debug.Log("GoogleLogin");

        LoginWithGoogleNACommand loginWithGoogleNACommand = new LoginWithGoogleNACommand();
        loginWithGoogleNACommand.Finished += new EventHandler(OnLoginWithGoogleNACommand_Finished);
        loginWithGoogleNACommand.Run();
    }

    private void OnLoginWithGoogleNACommand_Finished(object sender, EventArgs e)
    {
        Debug.Log("GoogleLoginNA");

        LoginWithGoogleNACommand loginWithGoogleNACommand = (LoginWithGoogleNACommand)sender;

        // Both the command and its response are checked; either failure sends the "login_fail"
        // event and shows the retry text.
        if (!loginWithGoogleNACommand.isOK)
        {
            Util.LogError(loginWithGoogleNACommand.TraceError());

            _view.ReTry(Config.instance.Dic["A01_TXT_091"]);
            Config.instance.SendTrackEvent("login_fail", null);

            return;
        }

        LoginWithGoogleNAResponse loginWithGoogleNAResponse = (LoginWithGoogleNAResponse)loginWithGoogleNACommand.response;

        if (!loginWithGoogleNAResponse.isOK)
        {
            _view.ReTry(Config.instance.Dic["A01_TXT_091"]);
            Config.instance.SendTrackEvent("login_fail", null);

            return;
        }

        // Google/CreateGoogleUserASCommand 호출
        CreateGoogleUserASCommand createGoogleUserASCommand = new CreateGoogleUserASCommand();
        // Only the googleUserId from the first response is carried into the account-creation
        // request.
        createGoogleUserASCommand.Finished += new EventHandler(OnCreateGoogleUserASCommand_Finished);
        createGoogleUserASCommand.googleUserId = loginWithGoogleNAResponse.googleUserId;
        createGoogleUserASCommand.Run();
    }

    /// <summary>
    /// 구글 계정으로 사용자 생성 응답 처리 메소드
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public void OnCreateGoogleUserASCommand_Finished(object sender, EventArgs e)
    {
        Debug.Log("OnCreateGoogleUserASCommand_Finished");
        Util.Log("OnCreateGoogleUserASCommand_Finished");

        CreateGoogleUserASCommand createGoogleUserASCommand = (CreateGoogleUserASCommand)sender;

        // Here a single isAllOK check stands in for the separate command and response checks used
        // elsewhere.
        if (!createGoogleUserASCommand.isAllOK)
        {
            Util.LogError(createGoogleUserASCommand.Trace());

            _view.ReTry(Config.instance.Dic["A01_TXT_091"]);
            Config.instance.SendTrackEvent("login_fail", null);

            return;
        }

        CreateGoogleUserASResponse createGoogleUserASResponse = (CreateGoogleUserASResponse)createGoogleUserASCommand.response;

        // The login view closes and an alert is shown before Login starts, so the login result
        // arrives while the alert is open.
        _view.Login_Close();
        _view.Alert(Config.instance.Dic["A01_TXT_088"], Config.instance.Dic["A03_BTN_011"], null);

        Login(createGoogleUserASResponse.userId, createGoogleUserASResponse.userSecret);
    }

    /// <summary>
    /// Same two-step shape as the Google path, using a Facebook app id and user id instead of a
    /// Google id.
    /// </summary>
    public void FacebookLoginButton_OnClicked()
    {
        LoginWithFacebookNACommand loginWithFacebookNACommand = new LoginWithFacebookNACommand();
        loginWithFacebookNACommand.Finished += new EventHandler(OnLoginWithFacebookNACommand_Finished);
        loginWithFacebookNACommand.Run();
    }

    private void OnLoginWithFacebookNACommand_Finished(object sender, EventArgs e)
    {
        LoginWithFacebookNACommand loginWithFacebookNACommand = (LoginWithFacebookNACommand)sender;

        if (!loginWithFacebookNACommand.isOK)
        {
            Util.LogError(loginWithFacebookNACommand.TraceError());

            _view.ReTry(Config.instance.Dic["A01_TXT_091"]);
            Config.instance.SendTrackEvent("login_fail", null);

            return;
        }

        LoginWithFacebookNAResponse loginWithFacebookNAResponse = (LoginWithFacebookNAResponse)loginWithFacebookNACommand.response;

        if (!loginWithFacebookNAResponse.isOK)
        {
            Config.instance.SendTrackEvent("login_fail", null);

            _view.ReTry(Config.instance.Dic["A01_TXT_091"]);

            return;
        }

        // Both ids are logged before they are forwarded to CreateFacebookUserASCommand.
        Util.Log("facebookAppId = " + loginWithFacebookNAResponse.facebookAppId + ", facebookUserId = " + loginWithFacebookNAResponse.facebookUserId);

        // Facebook/CreateFacebookUserASCommand 호출
        CreateFacebookUserASCommand createFacebookUserASCommand = new CreateFacebookUserASCommand();
        createFacebookUserASCommand.Finished += new EventHandler(OnCreateFacebookUserASCommand_Finished);
        createFacebookUserASCommand.facebookAppId = loginWithFacebookNAResponse.facebookAppId;
        createFacebookUserASCommand.facebookUserId = loginWithFacebookNAResponse.facebookUserId;
        createFacebookUserASCommand.Run();
    }

    /// <summary>
    /// 페이스북 계정으로 사용자 생성 응답 처리 메소드
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnCreateFacebookUserASCommand_Finished(object sender, EventArgs e)
    {
        // On success this mirrors the Google handler: close the login view, show the alert, then
        // call Login with the returned userId and secret.
        Util.Log("OnCreateFacebookUserASCommand_Finished");

        CreateFacebookUserASCommand createFacebookUserASCommand = (CreateFacebookUserASCommand)sender;

        if (!createFacebookUserASCommand.isOK)
        {
            Util.LogError(createFacebookUserASCommand.Trace());

            _view.ReTry(createFacebookUserASCommand.error.Message);
            Config.instance.SendTrackEvent("login_fail", null);

            _view.ReTry(Config.instance.Dic["A01_TXT_091"]);

            return;
        }

        CreateFacebookUserASResponse createFacebookUserASResponse = (CreateFacebookUserASResponse)createFacebookUserASCommand.response;

        _view.Login_Close();
        _view.Alert(Config.instance.Dic["A01_TXT_088"], Config.instance.Dic["A03_BTN_011"], null);

        Login(createFacebookUserASResponse.userId, createFacebookUserASResponse.userSecret);
    }

    /// <summary>
    /// Every sign-in path ends here; the result is handled in OnLoginASCommand_Finished.
    /// </summary>
    private void Login(string sUserId, string sUserSecret)
    {
        Debug.Log("[IntroController] Login(string sUserId, string sUserSecret, languageId) " +
            "\n\n 1. sUserId : " + sUserId +
            "\n 2. Finished -> _view.Server_DisplayList() " +
            "\n 3. GetGameAssetBundleList() or Next Operation \n");

        System.DateTimeOffset now = System.DateTimeOffset.Now;

        LoginASCommand loginASCommand = new LoginASCommand();
        loginASCommand.Finished += new EventHandler(OnLoginASCommand_Finished);
        loginASCommand.userId = sUserId;
        loginASCommand.userSecret = sUserSecret;
        loginASCommand.languageId = Config.instance.LanguageId;
        // The device clock is sent with its UTC offset, for example a local time followed by
        // "+09:00", so the server can tell the device's time zone.
        loginASCommand.timeZone = now.ToString("yyyy-MM-dd HH:mm:ss zzz"); // 기기 timezone 추가

        loginASCommand.Run();
    }

    /// <summary>
    /// Precondition: GameServerGroupList and ServerList must already be set by the stateData 0
    /// server-list response, since the loop and the server lookups below read them without null
    /// checks.
    /// </summary>
    private void OnLoginASCommand_Finished(object sender, EventArgs e)
    {
        LoginASCommand loginASCommand = (LoginASCommand)sender;

        if (!loginASCommand.isOK)
        {
            Util.LogError(loginASCommand.Trace());

            _view.ReTry("LoginASCommand Error : " + loginASCommand.error.Message);
            Config.instance.SendTrackEvent("login_fail", null);

            return;
        }

        LoginASResponse loginASResponse = (LoginASResponse)loginASCommand.response;

        if (!loginASResponse.isOK)
        {
            Util.LogError(loginASResponse.Trace());

            _view.ReTry("LoginASResponse Error : " + loginASResponse.errorMessage);
            Config.instance.SendTrackEvent("login_fail", null);

            return;
        }

        Debug.Log("=============================================================");
        Config.instance.SendTrackEvent("login_complete", null);

        // A response userId or userSecret overrides the one that was sent; when the server returns
        // null, the value from the request is kept.
        User user = new User();

        user.userType = loginASResponse.userType;
        if (loginASResponse.userId == null) user.userId = loginASCommand.userId;
        else user.userId = loginASResponse.userId;
        if (loginASResponse.userSecret == null) user.userSecret = loginASCommand.userSecret;
        else user.userSecret = loginASResponse.userSecret;

        user.accessToken = loginASResponse.accessToken;

        // The new user becomes Config.instance.CurrentUser before any server is chosen, so the
        // access token is available right away.
        Config.instance.CurrentUser = user;

        this.UserGameServerList = loginASResponse.UserGameServerList;
        // The service-transfer control shows only for non-guest users (type other than 1) whose
        // service was not relocated and whose "serviceRelocationConfirmBtnYn" system setting is
        // "Y".
        _view.SetVisibleServiceTransfer(user.userType != 1 && !loginASResponse.serviceRelocated && Config.instance.SystemSettingList["serviceRelocationConfirmBtnYn"] == "Y" ? true : false);

		// Copies the per-group last server ids from the response; groups with no entry keep their
		// current LastVirtualGameServerId.
		for  (int i = 0; i < GameServerGroupList.Count; i++)
		{
			if (loginASResponse.UserGameServerLasts.ContainsKey(GameServerGroupList[i].GroupId))
			{
				GameServerGroupList[i].LastVirtualGameServerId = loginASResponse.UserGameServerLasts[GameServerGroupList[i].GroupId];
			}
		}

        // A positive lastVirtualGameServer means the account has played before, so that server is
        // reselected; zero or less goes to the else branch, which picks a default.
        if (loginASResponse.lastVirtualGameServer > 0)
        {
            user.LastVirtualGameServer = loginASResponse.lastVirtualGameServer;
            Config.instance.SelectedVirtualServerId = user.LastVirtualGameServer;

			// Lookup is by VirtualGameServerId. Example: ids [101, 102, 103] with a last id of 105
			// finds nothing, so the fallback below selects 103.
			this.SelectedServer = ServerList.Find(a => a.VirtualGameServerId == user.LastVirtualGameServer);

			// When the remembered server is no longer listed, the last list entry is used and the
			// FirstLogin key is removed, because the stored choice no longer matches any server.
			if (this.SelectedServer == null)
			{
				this.SelectedServer = ServerList[ServerList.Count - 1];

				// 이전에 접속한 선택한 서버정보가 서버 리스트에 없을 경우 의미 없는 정보이므로 지워줌
				if (PlayerPrefs.HasKey("FirstLogin"))
				{
					PlayerPrefs.DeleteKey("FirstLogin");
					PlayerPrefs.Save();
				}
			}

            // The group lookup uses the chosen server's GroupId; when no group matches, the group
            // and region names in Config keep their previous values.
            GameServerGroup gameServerGroup = this.GameServerGroupList.Find(a => a.GroupId == this.SelectedServer.GroupId);

            Config.instance.SelectedServerName = this.SelectedServer.ServerName;
            Config.instance.SelectedServerTimeZone = this.SelectedServer.TimeZone;
            Config.instance.SelectedServerId = this.SelectedServer.GameServerId;
            Config.instance.SelectedServerOpenTime = this.SelectedServer.OpenTime;
            // The group's LastVirtualGameServerId is set to the chosen server, which overrides
            // what the loop above copied in.
            if (gameServerGroup != null)
            {
                GameServerRegion gameServerRegion = this.GameServerRegionList.Find(a => a.RegionId == gameServerGroup.RegionId);

                Config.instance.SelectedServerGroupName = gameServerGroup.Name;

                gameServerGroup.LastVirtualGameServerId = this.SelectedServer.VirtualGameServerId;

				Config.instance.SelectedServerRegionName = gameServerRegion.Name;
            }
        }
        else
        {
            // 최근 접속한 기록이 없는 계정
            if (ServerList.Count > 0)
            {
                // The first server with Recommendable true wins; with none, the last server in the
                // list is used, the same fallback as the path above.
                this.SelectedServer = ServerList.Find(a => a.Recommendable == true);

                if (this.SelectedServer == null)
                    this.SelectedServer = ServerList[ServerList.Count - 1];
               
                user.LastVirtualGameServer = this.SelectedServer.VirtualGameServerId;
                Config.instance.SelectedVirtualServerId = user.LastVirtualGameServer;

                Config.instance.SelectedServerName = this.SelectedServer.ServerName;
                Config.instance.SelectedServerTimeZone = this.SelectedServer.TimeZone;
                Config.instance.SelectedServerId = this.SelectedServer.GameServerId;
                Config.instance.SelectedServerOpenTime = this.SelectedServer.OpenTime;
            }

            // gameServerGroup stays null when ServerList was empty, so the group and region names
            // are then left untouched.
            GameServerGroup gameServerGroup = null;

            if (this.SelectedServer != null)
            {
                gameServerGroup = this.GameServerGroupList.Find(a => a.GroupId == this.SelectedServer.GroupId);
            }

            if (gameServerGroup != null)
            {
                GameServerRegion gameServerRegion = this.GameServerRegionList.Find(a => a.RegionId == gameServerGroup.RegionId);

                Config.instance.SelectedServerGroupName = gameServerGroup.Name;
                Config.instance.SelectedServerRegionName = gameServerRegion.Name;
            }

			// FirstLogin is removed for accounts without a last server, just as when a remembered
			// server has disappeared.
			if (PlayerPrefs.HasKey("FirstLogin"))
			{
				PlayerPrefs.DeleteKey("FirstLogin");
				PlayerPrefs.Save();
			}

            IsNoSelectServer = true;
        }


        // 로그인 계정 정보 등록
        SetUserCredential(user.userId, user.userSecret);
        // Every login overwrites the normal credential; guest logins (type 1) are also stored as
        // the guest credential so the guest button can reuse them.
        if (user.userType == 1)
        {
            SetGuestUserCredential(user.userId, user.userSecret);
        }

        // The label is set after credentials are saved; unknown type codes keep the previous
        // label.
        this.SetUserType(user);

        // The branches below are chosen by one-shot flags in Config, and each flag is reset once
        // it is used, so a later login goes through the default branch.
        _view.CloseBackground();
        // 로그아웃 시
        if (Config.instance.isTransform_Logout)
        {
            // Coming back from logout: the intro's logo, agreement and loading views are disposed
            // and the main lobby opens directly with the new user.
            this.UnloadUnusedAssets();
            System.GC.Collect();

            Config.instance.isTransform_Logout = false;
            this.m_currentUser = user;
            _view.Logo_Dispose();
            _view.Agreement_Dispose();
            _view.Loading_Dispose();
            _view.MainLobby_Open();
        }
        else if (Config.instance.isTransform_CharacterSelect)                                       // 캐릭터 선택창으로
        {
            // Coming back to character select: the view is flagged and the game start runs again
            // without the logo step.
            this.UnloadUnusedAssets();
            System.GC.Collect();

            Config.instance.isTransform_CharacterSelect = false;

            this.m_currentUser = user;
            _view.isTransform_CharacterSelect = true;
            this.m_bCharacterSelect = true;


            _view.Agreement_Dispose();
            _view.Loading_Dispose();
            _view.MainLobby_GameStart();
        }
        else
        {
            // Only the first login of this controller requests the asset bundle list; later logins
            // just replace the current user.
            if (this.m_currentUser == null) this.GetGameAssetBundleList();
            this.m_currentUser = user;
        }
    }

    private void UnloadUnusedAssets(bool bForceUnloadInAndroid = false)
    {

        if (bForceUnloadInAndroid)
        {
            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// Known type codes are 1 Guest, 101 Facebook, 102 Google and 201 Calraro. Any other code leaves
    /// m_userType at its previous value, which starts as "Guest".
    /// </summary>
    private void SetUserType(User user)
    {
        if (user.userType == 1)
        {
            this.m_userType = "Guest";
        }
        else if (user.userType == 101)
        {
            this.m_userType = "Facebook";
        }
        else if (user.userType == 102)
        {
            this.m_userType = "Google";
        }
        else if (user.userType == 201)
        {
            this.m_userType = "Calraro";
        }
    }

    /// <summary>
    /// An empty id or secret gives a null credential, which SaveUserCredential then writes as null
    /// values for both keys.
    /// </summary>
    private void SetUserCredential(string sUserId, string sUserSecret)
    {
        UserCredential userCredential = null;

        if (!String.IsNullOrEmpty(sUserId) && !String.IsNullOrEmpty(sUserSecret))
        {
            userCredential = new UserCredential(sUserId, sUserSecret);
        }

        m_userCredential = userCredential;

        SaveUserCredential();
    }

    /// <summary>
    /// Writes both keys and calls Save at once, so the credential is on disk even if the app is
    /// stopped before the next save.
    /// </summary>
    private void SaveUserCredential()
    {
        string sUserId = null;
        string sUserSecret = null;

        if (m_userCredential != null)
        {
            sUserId = m_userCredential.userId;
            sUserSecret = m_userCredential.userSecret;
        }

        PlayerPrefs.SetString("UserCredentialId", sUserId);
        PlayerPrefs.SetString("UserCredentialSecret", sUserSecret);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Same null rule as SetUserCredential, applied to the guest credential and its keys.
    /// </summary>
    private void SetGuestUserCredential(string sUserId, string sUserSecret)
    {
        UserCredential userCredential = null;

        if (!String.IsNullOrEmpty(sUserId) && !String.IsNullOrEmpty(sUserSecret))
        {
            userCredential = new UserCredential(sUserId, sUserSecret);
        }

        m_guestUserCredential = userCredential;

        SaveGuestUserCredential();
    }

    /// <summary>
    /// Stores the guest credential under the GuestUserCredential keys and saves at once.
    /// </summary>
    private void SaveGuestUserCredential()
    {
        string sUserId = null;
        string sUserSecret = null;

        if (m_userCredential != null)
        {
            sUserId = m_guestUserCredential.userId;
            sUserSecret = m_guestUserCredential.userSecret;
        }

        PlayerPrefs.SetString("GuestUserCredentialId", sUserId);
        PlayerPrefs.SetString("GuestUserCredentialSecret", sUserSecret);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// A stored guest credential is reused directly; only without one is a new guest account
    /// created on the server.
    /// </summary>
    public void GuestLoginButton_OnClicked()
    {
        Debug.Log("GuestLoginButton_OnClicked");

        if (m_guestUserCredential != null)
        {
            Login(m_guestUserCredential.userId, m_guestUserCredential.userSecret);
            return;
        }

        CreateGuestUserASCommand createGuestUserASCommand = new CreateGuestUserASCommand();
        createGuestUserASCommand.Finished += new EventHandler(OnCreateGuestUserASCommand_Finished);
        createGuestUserASCommand.Run();
    }

    /// <summary>
    /// On failure only the trace is logged; the login view stays open and no retry is shown.
    /// </summary>
    private void OnCreateGuestUserASCommand_Finished(object sender, EventArgs e)
    {
        CreateGuestUserASCommand createGuestUserASCommand = (CreateGuestUserASCommand)sender;

        if (!createGuestUserASCommand.isAllOK)
        {
            Util.LogError(createGuestUserASCommand.Trace());

            return;
        }

        CreateGuestUserASResponse createGuestUserASResponse = (CreateGuestUserASResponse)createGuestUserASCommand.response;

        _view.Login_Close();

        Login(createGuestUserASResponse.userId, createGuestUserASResponse.userSecret);
    }

    /// <summary>
    /// Opens the main lobby for the current user, choosing a server first when the user has none
    /// recorded.
    /// </summary>
    public void OpenGameStart()
    {
        Debug.Log("[IntroController] OpenGameStart() " +
            "\n\n 1. LastConnected Server Read -> _view.MainLobby_Open( EnterServer or Server ) \n ");

        if (m_currentUser != null)
        {
			// A LastVirtualGameServer of 0 means no server is set yet. Example: with virtual ids
			// [101, 102, 103], 103 is stored on the user and in Config, and that server is opened.
			if (m_currentUser.LastVirtualGameServer == 0)
			{
				Debug.Log("SelectedServer 44444444444444");

				Config gameConfig = Config.instance;
				int virtualGameServerId = ServerList[ServerList.Count - 1].VirtualGameServerId;
				m_currentUser.LastVirtualGameServer = virtualGameServerId;

				gameConfig.SelectedVirtualServerId = virtualGameServerId;

				SelectedServer = ServerList[ServerList.Count - 1];

				Config.instance.SelectedServerName = SelectedServer.ServerName;
				Config.instance.SelectedServerTimeZone = SelectedServer.TimeZone;
				Config.instance.SelectedServerId = SelectedServer.GameServerId;
				Config.instance.SelectedServerOpenTime = SelectedServer.OpenTime;

				// The lobby opens before the group and region names below are copied into Config.
				_view.MainLobby_Open(SelectedServer);

				GameServerGroup gameServerGroup = null;

				if (SelectedServer != null)
				{
					gameServerGroup = GameServerGroupList.Find(a => a.GroupId == SelectedServer.GroupId);
				}

				if (gameServerGroup != null)
				{
					GameServerRegion gameServerRegion = GameServerRegionList.Find(a => a.RegionId == gameServerGroup.RegionId);

					Config.instance.SelectedServerGroupName = gameServerGroup.Name;
					Config.instance.SelectedServerRegionName = gameServerRegion.Name;
				}
			}
			else
			{
				// The server selected during login is reused as-is.
				_view.MainLobby_Open(SelectedServer);
			}
        }
    }

    /// <summary>
    /// nDv picks what the response does: 0 loads all lists and starts the view, 1 merges servers
    /// into the current list and opens the server popup, 2 does nothing.
    /// </summary>
    public void GetServerList(int nDv)
    {
        // With no network the request is not sent; the alert's button quits the application.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            _view.Alert(Config.instance.Dic["A01_TXT_080"], Config.instance.Dic["A01_BTN_019"], () =>
            {
                Application.Quit();
            });

            return;
        }

        Debug.Log("[IntroController] GetServerList(int nDv) " +
            "\n\n 1. nDv : " + nDv +
            "\n 2. Finished -> _view.Init() \n");

        // 게임 서버 목록 요청
        GameServersASCommand gameServersASCommand = new GameServersASCommand();
        gameServersASCommand.Finished += new EventHandler(GameServersASCommand_Finished);
        // nDv travels with the command as stateData and is read back in the Finished handler to
        // choose the branch.
        gameServersASCommand.stateData = nDv;
        gameServersASCommand.Run();
    }

	/**
	 * 응답 처리 함수
	 */
	private void GameServersASCommand_Finished(object sender, EventArgs e)
	{
		// Any failure of the command or its response shows an alert whose button quits, since the
		// intro cannot go on without a server list.
		GameServersASCommand gameServersASCommand = (GameServersASCommand)sender;

		if (!gameServersASCommand.isOK)
		{
			Util.LogError(gameServersASCommand.Trace());
			_view.Alert("GameServersASCommand Error", Config.instance.Dic["A01_BTN_016"], () =>
			{
				Application.Quit();
			});

			return;
		}

		GameServersASResponse gameServersASResponse = (GameServersASResponse)gameServersASCommand.response;

		if (!gameServersASResponse.isOK)
		{
			Util.LogError(gameServersASResponse.Trace());
			_view.Alert("GameServersASResponse Error", Config.instance.Dic["A01_BTN_016"], () =>
			{
				Application.Quit();
			});
			return;
		}

		// The full load replaces all three lists; the view's Init runs only when at least one
		// server came back, otherwise the screen does not advance.
		if ((int)gameServersASCommand.stateData == 0)
		{
			this.GameServerRegionList = gameServersASResponse.ServerRegionList;
			GameServerGroupList = gameServersASResponse.ServerGroupList;

			// 서버 리스트 정보가 정상적으로 들어 왔다면 FirstLoad 정보 저장
			if (GameServerGroupList != null && !PlayerPrefs.HasKey("FirstLogin"))
			{
				// FirstLogin is written as 1 once a group list has arrived, and only when the key
				// is absent, so an existing value is not overwritten.
				PlayerPrefs.SetInt("FirstLogin", 1);
				PlayerPrefs.Save();
			}

			ServerList = gameServersASResponse.ServerList;

			if (ServerList.Count > 0)
			{
				Config.instance.SendTrackEvent("Complete_SplashScreen", null);
				_view.Init(this.IsFirstVisit);
			}
		}
		else if ((int)gameServersASCommand.stateData == 1)
		{
			// Merge by VirtualGameServerId: given existing [101] and response [101, 102], 101 is
			// updated in place through Update and 102 is appended, so entries are never removed.
			List<Server> serverList = gameServersASResponse.ServerList;

			for (int i = 0; i < serverList.Count; i++)
			{
				Server server = ServerList.Find(a => a.VirtualGameServerId == serverList[i].VirtualGameServerId);

				if (server == null)
				{
					ServerList.Add(serverList[i]);

					continue;
				}

				server.Update(serverList[i]);
			}

			// The popup opens after the merge, so it shows the updated list.
			_view.Server_OpenPopup();
		}
		else if ((int)gameServersASCommand.stateData == 2)
		{
		}
	}

    /// <summary>
    /// 네트워크 오류메시지 이너링크로 처리
    /// </summary>
    /// <param name="sLanguage"></param>
    private void ShowEmbeddedError(string sLanguage, string sValues = "en")
    {
        // For "zh" the second argument picks the Chinese variant through
        // ConvertToServerLanguageChiness; any other code goes through ConvertToServerLanguage.
        EnServerLanguage serverLanauge;

        if (sLanguage == "zh")
        {
            serverLanauge = Config.instance.ConvertToServerLanguageChiness(sValues);
        }
        else
        {
            serverLanauge = Config.instance.ConvertToServerLanguage(sLanguage);
        }

        // Code 10 shows a localized message about an unstable network; closing it quits the
        // application.
        if (m_nEmbeddedErrorCode == 10)
        {
            // 일반 에러
            string sMessage;
            string sOkText;

            switch (serverLanauge)
            {
                case EnServerLanguage.Korean:
                    sMessage = "네트워크 상태가 불안정합니다.\n네트워크를 확인하신 후 다시 시도해주세요.";
                    sOkText = "닫기";
                    break;
                case EnServerLanguage.German:
                    sMessage = "Die Netzwerk Verbindung is instabil.\nBitte überprüfe dein Netzwerk und versuche es erneut.";
                    sOkText = "Schließen";
                    break;
                case EnServerLanguage.French:
                    sMessage = "Votre connexion réseau est instable.\nVérifiez votre connexion et réessayez";
                    sOkText = "Fermer";
                    break;
                case EnServerLanguage.ChineseTraditional:
                    sMessage = "網路狀態不穩定，\n請於網路確認完畢後再試一次。";
                    sOkText = "關閉";
                    break;
                case EnServerLanguage.Japanese:
                    sMessage = "通信エラーにより接続出来ません。\n電波の良い場所で再度お試しください。";
                    sOkText = "Close";
                    break;
                case EnServerLanguage.Arabic:
                    // Arabic lines go through RTL.Convert one at a time, with English digits, and
                    // are then joined by newlines so each line is shaped for right-to-left
                    // display.
                    sMessage = RTL.Convert("اتصال هاتفك بشبكة الإنترنت غير مستقر.", RTL.NumberFormat.English, false)
                        + "\n"
                        + RTL.Convert("لرجاء التأكد من استقرار الاتصال و", RTL.NumberFormat.English, false)
                        + "\n"
                        + RTL.Convert("المحاولة من جديد.", RTL.NumberFormat.English, false);
                    sOkText = RTL.Convert("إغلاق", RTL.NumberFormat.English, false);
                    break;
                // English, Thai and any language without its own case share the English text.
                case EnServerLanguage.English:
                case EnServerLanguage.Thai:
                default:
                    sMessage = "The network status is unstable.\nPlease check your network and try again.";
                    sOkText = "Close";
                    break;
            }

            _view.Alert(sMessage, sOkText, () =>
            {
                Application.Quit();
            });
        }
        else if (m_nEmbeddedErrorCode == 11)
        {
            // 버젼 체크
            string sMessage;
            string sOkText;

            // Code 11 asks for an update in the chosen language; same language rule as above.
            switch (serverLanauge)
            {
                case EnServerLanguage.Korean:
                    sMessage = "게임 버전 업데이트 후 다시 실행해주세요.\n'확인'버튼을 누르시면 업데이트 링크로 이동합니다.";
                    sOkText = "확인";
                    break;
                case EnServerLanguage.German:
                    sMessage = "Bitte aktualisiere die Spielversion and versuche es erneut.\nKlicke \"OK\" um zur Update-Seite zu gelangen.";
                    sOkText = "OK";
                    break;
                case EnServerLanguage.French:
                    sMessage = "Veuillez mettre à jour Galmerel Legacy et réessayez.";
                    sOkText = "OK";
                    break;
                case EnServerLanguage.ChineseTraditional:
                    sMessage = "請於遊戲版本更新後再執行一次，\n點擊「確認」按鈕後，將移動至更新連結。";
                    sOkText = "確認";
                    break;
                case EnServerLanguage.Japanese:
                    sMessage = "アプリの最新バージョンが公開されています。\nアップデートをお願いします。";
                    sOkText = "OK";
                    break;
                case EnServerLanguage.Arabic:
                    sMessage = RTL.Convert("الرجاء تحديث نسخة اللعبة لديك ثم المحاولة من جديد", RTL.NumberFormat.English, false)
                        + "\n"
                        + RTL.Convert("أضغط 'موافق' للانتقال إلى صفحة التحديث", RTL.NumberFormat.English, false);
                    sOkText = RTL.Convert("موافق", RTL.NumberFormat.English, false);
                    break;
                case EnServerLanguage.English:
                case EnServerLanguage.Thai:
                default:
                    sMessage = "Please update the Game Version and try again.\nClick the 'OK' button to go to the update page.";
                    sOkText = "OK";
                    break;
            }

            // The button opens m_sDownLoadUrl, so that field must be set before code 11 is shown.
            _view.Alert(sMessage, sOkText, () =>
            {
                Application.OpenURL(m_sDownLoadUrl);
            });
        }
    }
}
