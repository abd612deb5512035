/*
 * Runs the intro screen's startup and login chain as a series of asynchronous commands, each
 * started with Run and continued from its Finished handler, which casts the sender back to its
 * command type. Each handler checks the command's isOK first and then the response's isOK. On
 * failure it either shows a quitting alert or calls _view.ReTry, and on success it calls the next
 * step. One chain goes from the network check through native init, native client info and the
 * version gate. Another goes from system settings through language, client texts, version and
 * maintenance gates, and the IP check. The login path downloads images, logs into the selected
 * game server, loads game data and selects or creates a character. Steps share state through
 * Config.instance, PlayerPrefs keys and controller fields such as SelectedServer and
 * m_currentUser.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public partial class IntroController : ViewController
{
    /// <summary>
    /// Serialization binder for the cached text and game-data files; it rejects every type the
    /// formatter asks it to resolve. Only payloads that need no type lookup, such as the single
    /// string these cache files hold, can be read back.
    /// </summary>
    private sealed class StringOnlyBinder : System.Runtime.Serialization.SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Throwing here aborts the whole Deserialize call, so the surrounding step fails
            // rather than building an unexpected object.
            throw new System.Runtime.Serialization.SerializationException("Unexpected type in cached data: " + typeName);
        }
    }

    /// <summary>
    /// Records the error code in m_nEmbeddedErrorCode and then shows the built-in error screen. In
    /// UNITY_ONLY mode this happens at once with the fixed pair "ar"/"en". Otherwise it waits for
    /// the native layer's system-language reply. Callers use code 10 for no network or an init
    /// error, and 11 for a result of 101 from the version gate.
    /// </summary>
    private void SetEmbeddedErrorMessage(int nEmbeddedErrorCode)
	{
        m_nEmbeddedErrorCode = nEmbeddedErrorCode;

        if (Config.instance.ConnectMode == EnConnectMode.UNITY_ONLY)
        {
            ShowEmbeddedError("ar", "en");
        }
        else
        {
            // The screen is shown only from the Finished handler, so in native modes it appears
            // after this method has returned.
            SystemLanguageNACommand command = new SystemLanguageNACommand();
            command.Finished += new EventHandler(SetEmbeddedErrorMessage_Finished);
            command.Run();
        }
		
	}

    private void SetEmbeddedErrorMessage_Finished(object sender, EventArgs e)
    {
        SystemLanguageNACommand command = (SystemLanguageNACommand)sender;
        if (!command.isOK)
        {
            Util.LogError(command.Trace());
            // Failing to learn the system language quits the app, since the error screen cannot be
            // localised without it.
            _view.Alert("SystemLanguageNACommand Error", "Close", Application.Quit);
            return;
        }

        SystemLanguageNAResponse response = (SystemLanguageNAResponse)command.response;
        if (!response.isOK)
        {
            Util.LogError(command.Trace());
            _view.Alert("SystemLanguageNAResponse Error", "Close", Application.Quit);
            return;
        }

        // Passes the native layer's language and its Values to the same ShowEmbeddedError used by
        // the UNITY_ONLY branch.
        ShowEmbeddedError(response.SystemLanguage, response.Values);
    }

	/// <summary>
	/// Entry point of startup, with three routes. UNITY_ONLY goes straight to the version gate.
	/// Calraro mode or iOS runs native SDK initialization first and then GetNativeInfo. Every other
	/// setup calls GetNativeInfo directly.
	/// </summary>
	public void InitStart()
	{
		// Without any reachability the chain stops here with embedded error 10, and no command is
		// sent.
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
            SetEmbeddedErrorMessage(10);
			return;
		}

        if (Config.instance.ConnectMode == EnConnectMode.UNITY_ONLY)
        {
            // Platform id 1 and the versions already held in Config stand in for what
            // GetNativeInfo would otherwise supply.
            SendRenriTixVersionGateServerCommand(1, Config.instance.VersionName, Config.instance.VersionCode);
        }
        else if (Config.instance.ServiceMode == EnServiceMode.Calraro || Config.instance.PlatformID == EnPlatformID.IOS)
        {
            InitializationNACommand command = new InitializationNACommand();
            command.Finished += new EventHandler(InitializationNACommand_Finish);

            // A language the user picked earlier is handed to native init; on first launch the
            // command's own default is kept.
            if (PlayerPrefs.HasKey("Language"))
            {
                command.Language = PlayerPrefs.GetString("Language");
            }
            
            command.Run();
        }
        else
        {
            GetNativeInfo();           
        }
	}

	/// <summary>
	/// Finished handler for native init. On success it marks the view's SDK as initialized and
	/// moves on to native client info.
	/// </summary>
	public void InitializationNACommand_Finish(object sender, EventArgs e)
    {
		InitializationNACommand command = (InitializationNACommand)sender;
		if (!command.isOK)
		{
			Util.LogError(command.Trace());
            _view.Alert("InitializationNACommand Error", "Close", Application.Quit);
			return;
		}

		InitializationNAResponse response = (InitializationNAResponse)command.response;
		if (!response.isOK)
		{
            Debug.Log(response.errorMessage);
            // A substring test, so any error text containing "-4" anywhere is shown as the
            // embedded no-network error (code 10) instead of a quitting alert.
            if (response.errorMessage.Contains("-4"))
            {
                SetEmbeddedErrorMessage(10);
                return;
            }

            _view.Alert("InitializationNAResponse Error" + "\n" + response.errorMessage, "Close", Application.Quit);

			return;
		}
		// The flag is set before GetNativeInfo, so later steps can rely on the SDK being up.
		_view.SDKInitialized = true;
		GetNativeInfo();
	}

    /// <summary>
    /// Starts the settings-to-language part of the chain. In the code shown it is reached from
    /// AccessAuthority and AccessAuthorityRetry.
    /// </summary>
    public void GetSystemSettings()
    {
        Debug.Log("[IntroController] GetSystemSettings() \n\n 1. Settings \n 2. Finished -> GetSupportedLanguage() \n");
        SystemSettingsASCommand command = new SystemSettingsASCommand();
        command.Finished += new EventHandler(SystemSettingsASCommand_Finish);
        command.Run();
    }

    private void SystemSettingsASCommand_Finish(object sender, EventArgs e)
    {
        SystemSettingsASCommand command = (SystemSettingsASCommand)sender;
        if (!command.isOK)
        {
            Util.LogError(command.Trace());
            _view.Alert("SystemSettingsASCommand Error", "Close", Application.Quit);
            return;
        }

        SystemSettingsASResponse response = (SystemSettingsASResponse)command.response;
        if (!response.isOK)
        {
            Util.LogError(response.Trace());
            _view.Alert("SystemSettingsASResponse Error", "Close", Application.Quit);
            return;
        }

        // The view's initialization hooks run only after settings have loaded, since the condition
        // reads Config, and before the language step.
        if (Config.instance.UseRaygunSDK())
        {
            _view.InitRaygun4Unity();
        }
        _view.InitTapjoy();

        // Settings are loaded first because GetClientTexts later reads
        // Config.instance.SystemSettingList.
        GetSupportedLanguage();
    }
    
    public void GetSupportedLanguage()
    {
        Debug.Log("[IntroController] GetSupportedLanguage() \n\n 1. Set LanguageId \n 2. Finished -> GetClientTexts() \n");
        SupportedLanguageASCommand command = new SupportedLanguageASCommand();
        command.Finished += new EventHandler(SupprotedLanguageASCommand_Finish);
        command.Run();
    }

    public void SupprotedLanguageASCommand_Finish(object sender, EventArgs e)
    {
        SupportedLanguageASCommand command = (SupportedLanguageASCommand)sender;
        if (!command.isOK)
        {
            Util.LogError(command.Trace());
            _view.Alert("SupportedLanguageASCommand Error", "Close", Application.Quit);
            return;
        }

        SupportedLanguageASResponse response = (SupportedLanguageASResponse)command.response;
        if (!response.isOK)
        {
            Util.LogError(response.Trace());
            _view.Alert("SupportedLanguageASResponse Error", "Close", Application.Quit);
            return;
        }

        // On first launch no "Language" key exists, so the view's language picker is shown and the
        // chain pauses here. Otherwise client texts load directly.
        if (!PlayerPrefs.HasKey("Language"))
        {
            _view.SelectLanguage();
        }
		else
		{
			GetClientTexts();
		}
    }

    /// <summary>
    /// Loads the localized client strings into Config.instance.Dic, either from the cached file or
    /// by download, and then runs the version and maintenance gates.
    /// </summary>
    public void GetClientTexts()
    {
        Debug.Log("[IntroController] GetClientTexts() \n\n 1. ClientText Load \n 2. Finished -> GetServerList() \n");
        string sClientText = PlayerPrefs.GetString("ClientText");
        // Downloads when any one of three things holds: no version is stored, the stored version
        // differs from the server's clientTextVersion, or the cache file is missing. For example,
        // stored "3" with a server value of "4" downloads even if the file exists.
        if (String.IsNullOrEmpty(sClientText) || sClientText.CompareTo(Config.instance.SystemSettingList["clientTextVersion"]) != 0 || !System.IO.File.Exists(Config.instance.FN_CLIENT_TEXTS))
        {
            // The progress coroutine is started on the view, since the view runs coroutines. The
            // download result arrives later in ClientTextsASCommand_Finished.
            _view.StartCoroutine(_view.ShowProgressWhileDownloadingClientText());

            ClientTextsASCommand command = new ClientTextsASCommand();
            command.languageId = Config.instance.LanguageId;
            command.Finished += new EventHandler(ClientTextsASCommand_Finished);
            command.Run();
        }
        else
        {
            // If the dictionary is already filled in this session, the file is not read again and
            // the code goes straight to the gates.
            if (Config.instance.Dic.Count == 0)
            {
                WebCommon.WPDClientTexts data = null;

                using (System.IO.FileStream f = System.IO.File.OpenRead(Config.instance.FN_CLIENT_TEXTS))
                {
                    System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                    formatter.Binder = new StringOnlyBinder();
                    // The file stores one serialized string, which is cast with 'as' and then
                    // decoded by DeserializeFromBase64String into the text list.
                    String fileData = formatter.Deserialize(f) as String;

                    f.Close();
                    f.Dispose();

                    data = new WebCommon.WPDClientTexts();
                    data.DeserializeFromBase64String(fileData);
                }

                // The dictionary is cleared before filling so that it holds only entries from this
                // file.
                Config.instance.Dic.Clear();

                if (data != null)
                {
                    // For Arabic, each value goes through the RTL converter with Arabic number
                    // formatting before storage. Names are trimmed in both branches, so lookups
                    // must use trimmed keys.
                    if (Config.instance.Language == "ar")
                    {
                        for (int i = 0; i < data.clientTexts.Length; i++)
                        {
                            Config.instance.Dic.Add(data.clientTexts[i].name.Trim(), RTLService.RTL.Convert(data.clientTexts[i].value.Trim(), RTLService.RTL.NumberFormat.Arabic, false));
                        }
                    }
                    else
                    {
                        for (int i = 0; i < data.clientTexts.Length; i++)
                        {
                            Config.instance.Dic.Add(data.clientTexts[i].name.Trim(), data.clientTexts[i].value.Trim());
                        }
                    }
                }

            }

            // The && short-circuits: if the version check fails, maintenance is not checked. At
            // most one alert appears, and IpCheck runs only when both pass.
            if (CheckVersion() && CheckMaintenance())
            {
                IpCheck();
            }
        }
    }

    /// <summary>
    /// Sends the IP check. It is reached only after client texts are loaded, which is why its
    /// handler can read Config.instance.Dic for button labels.
    /// </summary>
    private void IpCheck()
    {
        IpCheckASCommand command = new IpCheckASCommand();
        command.Finished += new EventHandler(IpCheckASCommand_Finished);
        command.Run();
    }

    private void IpCheckASCommand_Finished(object sender, EventArgs e)
    {
        IpCheckASCommand command = (IpCheckASCommand)sender;
        if (!command.isOK)
        {
            Util.LogError(command.Trace());
            _view.Alert("IpCheckASResponse Error", Config.instance.Dic["A01_BTN_019"], Application.Quit);
            return;
        }

        IpCheckASResponse response = (IpCheckASResponse)command.response;
        if (!response.isOK)
        {
            Util.LogError(response.Trace());
            _view.Alert("IpCheckASResponse Error", Config.instance.Dic["A01_BTN_019"], Application.Quit);
            return;
        }

        // When access is enabled the chain continues with GetServerList(0). Otherwise it shows a
        // text from Dic and quits on the button.
        if (response.Enabled)
        {
            GetServerList(0);
        }
        else
        {
            _view.Alert(Config.instance.Dic["A01_TXT_090"], Config.instance.Dic["A01_BTN_019"], Application.Quit);
            return;
        }
    }

    /// <summary>
    /// Sends the IP info request. Its handler decides between the first-run explanation popup and
    /// the direct permission request.
    /// </summary>
    private void IpInfo()
    {
        IpInfoASCommand command = new IpInfoASCommand();
        command.Finished += new EventHandler(IpInfoASCommand_Finished);
        command.Run();
    }

    private void IpInfoASCommand_Finished(object sender, EventArgs e)
    {
        IpInfoASCommand command = (IpInfoASCommand)sender;
        if (!command.isOK)
        {
            Util.LogError(command.Trace());
            _view.Alert("IpInfoASCommand Error", Config.instance.Dic["A01_BTN_019"], Application.Quit);
            return;
        }

        IpInfoASResponse response = (IpInfoASResponse)command.response;
        if (!response.isOK)
        {
            Util.LogError(response.Trace());
            _view.Alert("IpInfoASResponse Error", Config.instance.Dic["A01_BTN_019"], Application.Quit);
            return;
        }

		// "FirstPlay" is missing only on the first launch. The flag is written and saved straight
		// away, so every later launch takes the retry path even if the popup is closed early.
		if (!PlayerPrefs.HasKey("FirstPlay"))
        {
            OpenAccessAuthorityExplainPopup();
            PlayerPrefs.SetInt("FirstPlay", 1);
            PlayerPrefs.Save();
		}
		else
		{
            AccessAuthorityRetry();
        }
    }

    void OpenAccessAuthorityExplainPopup()
    {
        _view.AccessAuthority_OpenPopup();
    }

    /// <summary>
    /// The permission command is started without a Finished handler, and GetSystemSettings begins
    /// at once without waiting for it to finish.
    /// </summary>
    public void AccessAuthority()
    {
        AccessAuthorityNACommand command = new AccessAuthorityNACommand();
        command.Run();

        GetSystemSettings();
    }

    /// <summary>
    /// Finished handler for the client-text download. It stores the server's clientTextVersion only
    /// after success, so the next GetClientTexts takes the cached branch if the file exists.
    /// </summary>
    private void ClientTextsASCommand_Finished(object sender, EventArgs e)
    {
        ClientTextsASCommand command = (ClientTextsASCommand)sender;
        if (!command.isOK)
        {
            Util.LogError(command.Trace());
            _view.Alert("ClientTextsASCommand Error", "Close", Application.Quit);
            return;
        }

        ClientTextsASResponse response = (ClientTextsASResponse)command.response;
        if (!response.isOK)
        {
            Util.LogError(response.Trace());
            _view.Alert("ClientTextsASResponse Error", "Close", Application.Quit);
            return;
        }

        PlayerPrefs.SetString("ClientText", Config.instance.SystemSettingList["clientTextVersion"]);
        PlayerPrefs.Save();

        // Applies the same version and maintenance gates as the cached branch of GetClientTexts.
        if (CheckVersion() && CheckMaintenance())
        {
            IpCheck();
        }
    }

    /// <summary>
    /// Same as AccessAuthority but sends the retry variant. It is used on launches after the first.
    /// </summary>
    public void AccessAuthorityRetry()
    {
        AccessAuthorityRetryNACommand command = new AccessAuthorityRetryNACommand();
        command.Run();

        GetSystemSettings();
    }

    /// <summary>
    /// Free Charge SDK 설정 정보 얻기
    /// </summary>
    public void GetFreeChargeSdkList()
    {
        // Failures in this step go to _view.ReTry with the error text rather than quitting.
        // Success moves on to GetImageResourcesList.
        FreeChargesASCommand command = new FreeChargesASCommand();
        command.Finished += new EventHandler(FreeChargesASCommand_Finished);
        command.LanguageId = Config.instance.LanguageId;
        command.Run();
    }

    private void FreeChargesASCommand_Finished(object sender, EventArgs e)
    {
        FreeChargesASCommand command = (FreeChargesASCommand)sender;
        if (!command.isOK)
        {
            Util.LogError(command.Trace());
            _view.ReTry(command.error.Message);
            return;
        }

        FreeChargesASResponse response = (FreeChargesASResponse)command.response;
        if (!response.isOK)
        {
            Util.LogError(response.Trace());
            _view.ReTry(response.errorMessage);
            return;
        }

        GetImageResourcesList();
    }


    /// <summary>
    /// Asks the native layer for auth server details and copies them into Config before handing
    /// control back to the view.
    /// </summary>
    public void GetAuthServerInfo()
    {
        AuthServerInfoNACommand command = new AuthServerInfoNACommand();
        command.Finished += new EventHandler(AuthServerInfoNACommand_Finished);
        command.Run();
    }
	
	public void AuthServerInfoNACommand_Finished(object sender, EventArgs e)
	{
		AuthServerInfoNACommand command = (AuthServerInfoNACommand)sender;
		if (!command.isOK)
		{
			Util.LogError(command.Trace());
			_view.Alert("AuthServerInfoNACommand Error", "Close", Application.Quit);
			return;
		}

		AuthServerInfoNAResponse response = (AuthServerInfoNAResponse)command.response;
		if (!response.isOK)
		{
			Util.LogError(response.Trace());
			_view.Alert("AuthServerInfoNAResponse Error", "Close", Application.Quit);
			return;
		}

		// Integer codes from the response are cast straight to enums. The service code goes
		// through ConvertServiceCode, and AssetBundlePath is stored as AssetBundleVersion.
		Config.instance.PlatformID					= (EnPlatformID)response.PlatformId;
		Config.instance.ServiceCode					= Config.instance.ConvertServiceCode(response.ServiceCode);
		Config.instance.ServiceMode					= (EnServiceMode)response.ServiceMode;
		Config.instance.GateServerApiUrl			= response.GateServerApiUrl;
        Config.instance.AssetBundleVersion          = response.AssetBundlePath;
        Config.instance.MarketMoneyTypeServerSetting = response.Exchange;
        Config.instance.MarketMoneyType             = response.MoneyType;

		_view.AfterGetAuthServerInfo();
    }

	/// <summary>
	/// Native Client의 정보를 획득한다
	/// </summary>
	public void GetNativeInfo()
	{
		NativeClientInfoNACommand command = new NativeClientInfoNACommand();
		command.Finished += new EventHandler(NativeClientInfoNACommand_Finished);
		command.Run();
	}

	/// <summary>
	/// Finished handler for native client info. It stores the app version and build number and then
	/// sends them to the version gate.
	/// </summary>
	private void NativeClientInfoNACommand_Finished(object sender, EventArgs e)
	{
		NativeClientInfoNACommand command = (NativeClientInfoNACommand)sender;
		if (!command.isOK)
		{
			String errorMessage = String.Empty;

			// The alert shows the error's own message when one exists and falls back to the
			// command trace otherwise. Both cases quit on close.
			if (command.error == null)
			{
				errorMessage = "NativeClientInfoNACommand Error\n" + command.Trace();
			}
			else
			{ 
				errorMessage = "NativeClientInfoNACommand Error\n" + command.error.Message;
			}
			Util.LogError(command.Trace());
			_view.Alert(errorMessage, "Close", Application.Quit);
			return;
		}

		NativeClientInfoNAResponse response = (NativeClientInfoNAResponse)command.response;
		if (!response.isOK)
		{
			Util.LogError(response.Trace());
			_view.Alert("NativeClientInfoNAResponse Error", "Close", Application.Quit);
			return;
		}

		Config.instance.VersionName		= response.VersionName;
		Config.instance.VersionCode		= response.BuildNo;
        // Passes Config's PlatformID as an int, unlike the UNITY_ONLY path, which passes 1.
        SendRenriTixVersionGateServerCommand((int)Config.instance.PlatformID, response.VersionName, response.BuildNo);
    }


    /// <summary>
    /// Copies any saved language into Config before building the version-gate request, then sends
    /// the platform, version name and build number.
    /// </summary>
    private void SendRenriTixVersionGateServerCommand(int nPlatformId, String sVersionName, int nBuildNo)
    {
        if (PlayerPrefs.HasKey("Language"))
        {
            Config.instance.Language = PlayerPrefs.GetString("Language");
        }

        RenriTixVersionGateServerCommand command = new RenriTixVersionGateServerCommand();
        command.PlatformId	= nPlatformId;
        command.VersionName	= sVersionName;
        command.BuildNo	= nBuildNo;
        command.Finished += new EventHandler(RenriTixVersionGateServerCommand_Finished);
        command.Run();
    }

    private void RenriTixVersionGateServerCommand_Finished(object sender, EventArgs e)
    {
        RenriTixVersionGateServerCommand command = (RenriTixVersionGateServerCommand)sender;
        if (!command.isOK)
        {
            Util.LogError(command.Trace());
            _view.Alert("RenriTixVersionGateServerCommand Error", "Close", Application.Quit);
            return;
        }

        RenriTixVersionGateServerResponse response = (RenriTixVersionGateServerResponse)command.response;
        if (!response.isOK)
        {
            // Result 101 is handled on its own: it shows embedded error 11 and keeps the
            // response's DownloadUrl in m_sDownLoadUrl. Any other failure logs and quits.
            if (response.result == 101)
            {
                SetEmbeddedErrorMessage(11);
                m_sDownLoadUrl = response.DownloadUrl;
            }
            else
            {
                Util.LogError(response.Trace());
                _view.Alert("RenriTixVersionGateServerResponse Error", "Close", Application.Quit);
            }
            return;
        }

        // On success the gate's ServerUrl becomes the auth server base URL, and the chain
        // continues with GetTrackingLocations.
        Config.instance.AuthServerApiUrl = response.ServerUrl;
        GetTrackingLocations();
    }

    /// <summary>
    /// Compares the server's clientVersion with Config.instance.Version as exact strings. For
    /// example, "1.2.0" against "1.2.1" fails, shows an alert whose button runs _view.GoUpdateURL,
    /// and returns false.
    /// </summary>
    private bool CheckVersion()
    {
        if (Config.instance.SystemSettingList["clientVersion"] != Config.instance.Version)
        {
            _view.Alert(Config.instance.Dic["A01_TXT_041"], Config.instance.Dic["A01_BTN_017"], _view.GoUpdateURL);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Only the exact value "Y" counts as maintenance; any other value passes. In maintenance the
    /// alert button opens NoticeUrl and the chain does not continue.
    /// </summary>
    private bool CheckMaintenance()
    {
        if (Config.instance.SystemSettingList["isMaintenance"] == "Y")
        {
            _view.Alert(Config.instance.Dic["A01_TXT_040"], Config.instance.Dic["A01_BTN_033"], delegate() {
                    Application.OpenURL(Config.instance.NoticeUrl);
                });			
			return false;
        }
		
		return true;
    }

    /// <summary>
    /// Fetches the notice list and, on success, stores it in NoticeList and opens the intro view.
    /// </summary>
    public void GetNoticeList()
    {
        NoticesASCommand command = new NoticesASCommand();
        command.Finished += new EventHandler(NoticesASCommand_Finished);
        command.Run();
    }

    private void NoticesASCommand_Finished(object sender, EventArgs e)
    {
        NoticesASCommand command = (NoticesASCommand)sender;
        // On failure only result 2 shows a quitting alert. Any other result is logged and the
        // method returns, so the intro view is not opened.
        if (!command.isAllOK)
        {
            Util.LogError(command.Trace());
            switch (command.result)
            {
                case 2:
                    _view.Alert(Config.instance.Dic["A01_TXT_080"], Config.instance.Dic["A01_BTN_019"], Application.Quit);
                    break;
                default:
                    break;
            }
            return;
        }

        NoticesASResponse response = (NoticesASResponse)command.response;
        NoticeList = response.NoticeList;
        _view.OpenIntro();
    }

    /// <summary>
    /// AssetBundle 리스트 로드
    /// </summary>
    public void GetGameAssetBundleList()
    {
        Debug.Log("[IntroController] GetGameAssetBundleList() \n\n 1. BundleList Load \n 2. Finished -> _view.Loding_Open(true); \n ");
        GameAssetBundlesASCommand command = new GameAssetBundlesASCommand();
        command.Finished += new EventHandler(GameAssetBundlesASCommand_Finished);
        command.Run();
    }

    private void GameAssetBundlesASCommand_Finished(object sender, EventArgs e)
    {
        GameAssetBundlesASCommand command = (GameAssetBundlesASCommand)sender;
        if (!command.isOK)
        {
            Util.LogError(command.Trace());
            _view.ReTry(command.error.Message);
            return;
        }

        GameAssetBundlesASResponse response = (GameAssetBundlesASResponse)command.response;
        if (!response.isOK)
        {
            Util.LogError(response.Trace());
            _view.ReTry(response.errorMessage);
            return;
        }

        Config.instance.VersionList = response.AssetBundleList;

        // The grade screen is shown only on ONESTORE when MarketMoneyTypeServerSetting is false.
        // Every other combination opens loading directly.
        if (!Config.instance.MarketMoneyTypeServerSetting && Config.instance.PlatformID == EnPlatformID.ONESTORE)
        {
            _view.StartCoroutine(_view.ShowUseGradeScreen());
        }
        else
        {
            _view.Loding_Open(true);
        }
    }

    /// <summary>
    /// 사용자가 선택한 서버 지정
    /// </summary>
    /// <param name="nVirtualServerId">서버 인덱스</param>
    public void SelectServer(int nVirtualServerId)
    {
        Debug.Log("SelectServer ");
        // The selected server's ids, name, time zone and open time are copied into Config for
        // later steps.
        SelectedServer = ServerList.Find(delegate (Server a) { return a.VirtualGameServerId == nVirtualServerId; });
        Config.instance.SelectedVirtualServerId = SelectedServer.VirtualGameServerId;
        Config.instance.SelectedServerId        = SelectedServer.GameServerId;
        Config.instance.SelectedServerName      = SelectedServer.ServerName;
        Config.instance.SelectedServerTimeZone  = SelectedServer.TimeZone;
		Config.instance.SelectedServerOpenTime	= SelectedServer.OpenTime;

        GameServerGroup group = GameServerGroupList.Find(delegate(GameServerGroup a){ return a.GroupId == SelectedServer.GroupId;});
        GameServerRegion region = GameServerRegionList.Find(delegate(GameServerRegion a) { return a.RegionId == group.RegionId; });

        // The service code follows the group of the selected server, replacing the value set from
        // the auth server info.
        Config.instance.ServiceCode = Config.instance.ConvertServiceCode(group.ServiceCode);
        Config.instance.SelectedServerGroupName = group.Name;
        Config.instance.SelectedServerRegionName = region.Name;

        // With a logged-in user, the choice is recorded as the user's last server and
        // IsNoSelectServer is cleared. Without one, only Config and the view are updated.
        if (m_currentUser != null)
        {
            m_currentUser.LastVirtualGameServer = Config.instance.SelectedVirtualServerId;
			IsNoSelectServer = false;
        }

		_view.Server_SetServerText(SelectedServer, true);
    }

    public Server GetSelectedServer()
    {
        return SelectedServer;
    }

    /// <summary>
    /// 선택한 게임서버로 접속
    /// </summary>
    public void GameServerLogin()
    {
        Debug.Log("GameServerLogin");
        PhotonEngine.Instance.ServerAddress = SelectedServer.ProxyServerIp + ":" + SelectedServer.ProxyServerPort;

        LoginGSCommand command = new LoginGSCommand();
        command.Finished            += new EventHandler(LoginGSCommand_Finished);
        command.UserAccessToken     = m_currentUser.accessToken;
        command.VirtualGameServerId = SelectedServer.VirtualGameServerId;
        command.Run();
    }

    /// <summary>
    /// 선택한 게임서버로 접속
    /// </summary>
    public void GameServerLogin(bool isReConnect)
    {
        PhotonEngine.Instance.ServerAddress = SelectedServer.ProxyServerIp + ":" + SelectedServer.ProxyServerPort;

        PhotonEngine.Instance.Initialize();
        _view.GameServerLogin();
    }

    /// <summary>
    /// 이미지 리소스 리스트 획득
    /// </summary>
    public void GetImageResourcesList()
    {
        Debug.Log("GetImageResourcesList");

        Config.instance.GameServerApiUrl = SelectedServer.ApiUrl;
        ImageResourcesASCommand command = new ImageResourcesASCommand();
        command.Finished += new EventHandler(ImageResourcesGSCommand_Finished);
        command.LanguageId = Config.instance.LanguageId;
        command.Run();
    }

    private void ImageResourcesGSCommand_Finished(object sender, EventArgs e)
    {
        ImageResourcesASCommand command = (ImageResourcesASCommand)sender;
        if (!command.isOK)
        {
            Util.LogError(command.Trace());
            _view.ReTry(command.error.Message);
            return;
        }

        ImageResourcesASResponse response = (ImageResourcesASResponse)command.response;

        if (!response.isOK)
        {
            Util.LogError(response.Trace());
            _view.ReTry(response.errorMessage);
            return;
        }

        // Checking continues only when Config.instance.ImageResourceList is non-null. If it is
        // null, the chain stops here and no game-server login starts.
        if (Config.instance.ImageResourceList != null)
        {
            CheckImageResources();
        }
    }

    /// <summary>
    /// Builds DownloadList from the image resources. An image is queued when no "ImageId"+id
    /// version is stored, when its local file is missing, or when the stored version differs. For
    /// example, id 7 stored at version 2 with server version 3 is queued even though its file
    /// exists.
    /// </summary>
    private void CheckImageResources()
    {
        DownloadList = new List<ImageResource>();
        for (int i = 0; i < Config.instance.ImageResourceList.Count; ++i)
        {
            ImageResource data = Config.instance.ImageResourceList[i];

            // Takes the URL tail from the last "/" onward, slash included; for example,
            // ".../a/b.png" gives "/b.png".
            string path = data.ImageUrl.Substring(data.ImageUrl.LastIndexOf("/"));
            string fileName = Application.persistentDataPath + "/images/" + Config.instance.Language + "/" + path;
            if (PlayerPrefs.HasKey("ImageId" + data.ImageId))
            {
                if (System.IO.File.Exists(fileName))
                {
                    int nVer = PlayerPrefs.GetInt("ImageId" + data.ImageId);
                    if (nVer != data.Version)
                    {
                        DownloadList.Add(data);
                    }
                }
                else
                {
                    DownloadList.Add(data);
                }
            }
            else
            {
                DownloadList.Add(data);
            }
        }

        // A non-empty list shows progress and starts the sequential download loop. An empty list
        // goes straight to login.
        if ((DownloadList != null) && (DownloadList.Count > 0))
        {
            _view.ShowImageDownloadProgress(DownloadList.Count);
            DownloadImage();
        }
        else
        {
            DownloadFinished();
        }
    }

    /// <summary>
    /// Downloads only the head of DownloadList. DownloadSuccess removes that head and calls this
    /// method again, so images download one at a time until the list is empty, after which
    /// DownloadFinished runs.
    /// </summary>
    private void DownloadImage()
    {
        CsTestImageDownload download = ((Component)_view).gameObject.GetComponent<CsTestImageDownload>();
        // A new subscription is added for every download. DownloadSuccess removes it again, so at
        // most one handler is attached at a time.
        download.SuccessEvent += new CsTestImageDownload.SuccessDelegate(DownloadSuccess);

        if (DownloadList.Count > 0)
        {
            ImageResource data = DownloadList[0];

            string path = data.ImageUrl.Substring(data.ImageUrl.LastIndexOf("/"));
            // The local path is relative (under "/images/<language>"), unlike the absolute path
            // CheckImageResources uses for its existence test.
            string localPath = "/images/" + Config.instance.Language + path;

            CsDownloadState result = download.StartDownload(data.ImageUrl, localPath);
        }
        else
        {
            DownloadFinished();
        }
    }

    /// <summary>
    /// Success callback for one image. It unsubscribes itself, records the finished image's
    /// version, drops it from the queue, updates progress and starts the next download.
    /// </summary>
    private void DownloadSuccess()
    {
        CsTestImageDownload download = ((Component)_view).gameObject.GetComponent<CsTestImageDownload>();
        download.SuccessEvent -= new CsTestImageDownload.SuccessDelegate(DownloadSuccess);

        if (DownloadList.Count > 0)
        {
            // The version is stored only after a successful download, so an interrupted run queues
            // the image again on the next check.
            PlayerPrefs.SetInt("ImageId" + DownloadList[0].ImageId, DownloadList[0].Version);
            PlayerPrefs.Save();

            DownloadList.RemoveAt(0);
        }

        // Unused assets are freed and a collection forced between images, before the next download
        // starts.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        _view.UpdateImageDownloadProgress(DownloadList.Count);
        DownloadImage();
    }

    /// <summary>
    /// End of the image step: the chain continues with the game-server login.
    /// </summary>
    private void DownloadFinished()
    {
        GameServerLogin();
    }

    /// <summary>
    /// GAME 서버로 로그인
    /// </summary>
    private void LoginGSCommand_Finished(object sender, EventArgs e)
    {
        LoginGSCommand command = (LoginGSCommand)sender;
        if (!command.isOK)
        {
            Util.LogError(command.Trace());
            _view.ReTry(command.error.Message);
            return;
        }

        LoginGSResponse response = (LoginGSResponse)command.response;

        if (response.result == 0)
        {
            // The flag is cleared on success before anything else, so it only affects a failure
            // reply.
            m_bCharacterSelect = false;
            if (response.IsMaintenance)
            {
                _view.Alert(Config.instance.Dic["A01_TXT_043"], Config.instance.Dic["A01_BTN_016"], _view.TryServerConn);
            }
            else
            {
                // Last character id, login content and server time are kept for character
                // selection and later steps.
                m_nLastAccountId    = response.LastCharacterAccountId;
                m_jLoingData        = response.content;
                m_sServerTime       = response.ServerTime;

                String sMetaData = PlayerPrefs.GetString("GameMetaData");
                // Same cache rule as client texts: download when the stored "GameMetaData" version
                // is missing or differs from MetaDataVersion, or when the data file is absent.
                if (String.IsNullOrEmpty(sMetaData) || sMetaData.CompareTo(Config.instance.GameEnvSetting.MetaDataVersion.ToString()) != 0 || !System.IO.File.Exists(Config.instance.FN_GAME_DATA))
                {
                    GameDataGSCommand gameDataCommand = new GameDataGSCommand();
                    gameDataCommand.Finished        += new EventHandler(GameDataGSCommand_Finished);
                    gameDataCommand.GameAccessToken = Config.instance.AccessToken;
                    gameDataCommand.Run();

                    // Progress starts after the request is sent. Parsing for the download path
                    // happens in GameDataGSCommand_Finished.
                    _view.StartCoroutine(_view.ShowProgress());
                }
                else
                {
                    using (System.IO.FileStream f = System.IO.File.OpenRead(Config.instance.FN_GAME_DATA))
                    {
                        System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                        formatter.Binder = new StringOnlyBinder();
                        // Same format as the client-text cache: one string, decoded from Base64
                        // into the game data object.
                        String fileData = formatter.Deserialize(f) as String;

                        f.Close();
                        f.Dispose();

                        WebCommon.WPDGameDatas data = new WebCommon.WPDGameDatas();
                        data.DeserializeFromBase64String(fileData);

                        Debug.Log(Application.persistentDataPath + "/GameData.json 파일이 로드되었습니다.");

                        ParseGameData(data);
                    }

                    // Order matters: game data is parsed inside the using block, then character
                    // data, and only then are characters displayed.
                    ParseCharacterData();
                    DoAfterGameServerLogin();
                }
            }
        }
        else
        {
            Config.instance.SendTrackEvent("login_fail", null);
            Debug.Log("LoginGSCommand Error : " + response.result);
            string sError = string.Empty;

            switch (response.result)
            {
                case 1:
					// 인증은 통과했지만 가입되지 않은 사용자인 경우에 발생함
                    sError = Config.instance.Dic["A01_TXT_054"];
                    break;
                case 101:
					// IP 지역차단
                    sError = Config.instance.Dic["A01_TXT_055"];
                    break;
                case 102:
					// 비정상적인 사용자
                    sError = Config.instance.Dic["A01_TXT_056"];
                    break;
            }

            // The alert's button action depends on the character-select flag: StartLoadScene when
            // it is set, TryServerConn otherwise. The flag is reset afterwards.
            if (m_bCharacterSelect)
            {
                _view.Alert(sError, Config.instance.Dic["A01_BTN_016"], _view.StartLoadScene);
            }
            else
            {
                _view.Alert(sError, Config.instance.Dic["A01_BTN_016"], _view.TryServerConn);
            }
            m_bCharacterSelect = false;
            _view.SimpleLoading_Close();
        }
    }

    private void DoAfterGameServerLogin()
    {
        DisplayCharacter();
    }

    /// <summary>
    /// 게임 로그인 성공 후 계정에 생성된 캐릭터 정보를 표시하거나, 계정에 캐릭터가 존재하지 않을 경우 캐릭터 생성창 표시
    /// </summary>
    private IEnumerator StartLoadEquipments()
    {
        Debug.Log("StartLoadEquipments.... : " + Config.instance.GearList.Count);
        for (int i = 0; i < Config.instance.GearList.Count; i++)
        {
            Gear gear = Config.instance.GearList[i];
            if (gear.CharacterId == 0)
                continue;

            gear.LoadGearObject();

            yield return new WaitForSeconds(0.01f);
        }

        DisplayCharacter();
    }

    /// <summary>
    /// 메인화면으로 이동
    /// </summary>
    public void DisplayCharacter()
    {
        Debug.Log("DisplayCharacter...");
        PhotonEngine.Instance.Initialize();
        if (Config.instance.CharacterList.Count == 0)
        {
            // Scans ServerList for the entry with the selected virtual id; only that entry's
            // HeroCreateEnabled matters.
            for(int i=0; i<ServerList.Count; ++i)
            {
                if(!ServerList[i].HeroCreateEnabled && SelectedServer.VirtualGameServerId == ServerList[i].VirtualGameServerId)
                {
                    _view.Alert(Config.instance.Dic["A01_TXT_095"], Config.instance.Dic["A04_BTN_016"], _view.OpenServerListPopup);
                    return;
                }                
            }

            _view.GameServerLogin();
        }
        else
        {
			Character selected = Config.instance.CharacterList.Find(delegate(Character a) { return a.CharacterAccountId == m_nLastAccountId; });
			if (selected == null)
				Config.instance.SelectedPlayCharacter = Config.instance.CharacterList[0];
			else
				Config.instance.SelectedPlayCharacter = selected;

            _view.GameServerLogin();
        }        
    }
	
	/// <summary>
	/// Sends a hero-creation request with the chosen character id, face id and name, using Config's
	/// access token.
	/// </summary>
	public void	CreateCharacter(int nCharcId, int nFaceId, string sNm)
	{
		Debug.Log("CreateCharacter : " + nCharcId + ":" + nFaceId + ":" + sNm);
		
		CreateAccountHeroGSCommand command = new CreateAccountHeroGSCommand();
		command.Finished += new EventHandler(CreateAccountHeroGSCommand_Finished);
		command.GameAccessToken = Config.instance.AccessToken;
		command.CharacterId = nCharcId;
		command.FaceId = nFaceId;
		command.Name = sNm;
		command.Run();
	}
	
	private void CreateAccountHeroGSCommand_Finished(object sender, EventArgs e)
	{
		CreateAccountHeroGSCommand command = (CreateAccountHeroGSCommand)sender;
		// Transport failure is judged by command.result being non-zero rather than isOK. Such
		// failures go to ReTry.
		if (command.result != 0)
		{
			Util.LogError(command.Trace());
			_view.ReTry(command.error.Message);
			return;
		}

		CreateAccountHeroGSResponse response = (CreateAccountHeroGSResponse)command.response;
		Debug.Log(response.Trace());

		// Result 0 adds the new character, selects it and stamps both realtime fields with the
		// current Time.realtimeSinceStartup. Every other result, including 102 and 103, is passed
		// to CharacterCreate_Create_Failed with its code.
		switch (response.result)
		{
			case 0:
				Config.instance.CharacterList.Add(response.Character);
				Config.instance.SelectedPlayCharacter = response.Character;

                Config.instance.SelectedPlayCharacter.RealtimeSinceStartup = Time.realtimeSinceStartup;
                Config.instance.SelectedPlayCharacter.WarehouseRealtimeSinceStartup = Time.realtimeSinceStartup;

                _view.CharacterCreate_Create_Succese();
				break;
			case 102:
				_view.CharacterCreate_Create_Failed(response.result);
				break;
			case 103:
				_view.CharacterCreate_Create_Failed(response.result);
				break;
			default:
				_view.CharacterCreate_Create_Failed(response.result);
				break;
		}
	}
}
