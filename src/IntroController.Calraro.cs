/*
 * Wraps the native-side commands of the intro screen: login, account linking, exit popup, server
 * list, logging, server health check, friend visibility and game server info. Each action builds a
 * command, subscribes a Finished handler and calls Run. The handler casts sender back, checks the
 * command's isOK, then the response's isOK. Login chains two steps: a native login whose user id
 * and private key feed a server-side user creation, whose user id and secret go to Login. Failures
 * are logged or shown through _view.ReTry, and most login failures also send a login_fail tracking
 * event.
 */
using UnityEngine;
using System;


public partial class IntroController : ViewController
{
    public void CalraroLoginButton_OnClicked()
    {
        Debug.Log("CalraroLogin");
		LoginWithCalraroNACommand command = new LoginWithCalraroNACommand();
        command.Finished += OnLoginWithCalraroNACommand_Finished;
        command.Run();
    }

    private void OnLoginWithCalraroNACommand_Finished(object sender, EventArgs e)
    {
        Debug.Log("CalraroLoginNA");
        LoginWithCalraroNACommand command = sender as LoginWithCalraroNACommand;

        // Two failure levels are checked: command isOK covers the call itself and response isOK
        // the reported result; both abort the chain and track login_fail.
        if (!command.isOK)
        {
            Util.LogError(command.Trace());
            Config.instance.SendTrackEvent("login_fail");
            return;
        }

        LoginWithCalraroNAResponse response = command.response as LoginWithCalraroNAResponse;

        if (!response.isOK)
        {
            _view.ReTry(response.errorMessage);
            Config.instance.SendTrackEvent("login_fail");
            return;
        }

        // Second step: the native login's user id and private key are passed to the server-side
        // user creation.
        CreateCalraroUserASCommand ascommand = new CreateCalraroUserASCommand();
        ascommand.Finished += OnCreateCalraroUserASCommand_Finished;
        ascommand.calraroUserId = response.calraroUserId;
        ascommand.calraroPrivateKey = response.calraroPrivateKey;
        ascommand.Run();
    }

    //[Native] Server Command - Calraro
    public void OnCreateCalraroUserASCommand_Finished(object sender, EventArgs e)
    {
        Debug.Log("OnCreateCalraroUserASCommand_Finished");
        Util.Log("OnCreateCalraroUserASCommand_Finished");

        CreateCalraroUserASCommand command = sender as CreateCalraroUserASCommand;

        if (!command.isOK)
        {
            Util.LogError(command.Trace());
            _view.ReTry(command.error.Message);
            Config.instance.SendTrackEvent("login_fail");
            return;
        }

        CreateCalraroUserASResponse response = command.response as CreateCalraroUserASResponse;

        // This failure path logs and retries but, unlike the other login failures, sends no
        // tracking event.
        if (!response.isOK)
        {
            Util.LogError(response.Trace());
            _view.ReTry(response.errorMessage);
            return;
        }

        // The created user's id and secret start the game login.
        Login(response.userId, response.userSecret);
    }

    public void OpenIntro()
    {
        Debug.Log("OpenIntro");
        OpenIntroNACommand command = new OpenIntroNACommand();
        command.Finished += OnOpenIntroNACommand_Finished;
        command.Run();
    }

    private void OnOpenIntroNACommand_Finished(object sender, EventArgs e)
    {
        Debug.Log("OpenIntroNA");
        OpenIntroNACommand command = sender as OpenIntroNACommand;

        // Command failures are only logged; the user gets no retry prompt here.
        if (!command.isOK)
        {
            Util.LogError(command.Trace());
            return;
        }

        OpenIntroNAResponse response = command.response as OpenIntroNAResponse;
        if (!response.isOK)
        {
            _view.ReTry(response.errorMessage);
            return;
        }
    }

    public void Linking()
    {
        Debug.Log("Linking");
        LinkingNACommand command = new LinkingNACommand();
        command.Finished += OnLinkingNACommand_Finished;
        command.Run();
    }

    private void OnLinkingNACommand_Finished(object sender, EventArgs e)
    {
        Debug.Log("LinkingNA");
        LinkingNACommand command = sender as LinkingNACommand;

        if (!command.isOK)
        {
            return;
        }

        LinkingNAResponse response = command.response as LinkingNAResponse;
        if (!response.isOK)
        {
            // Result 101 restarts the whole login through CalraroLoginButton_OnClicked instead of
            // showing a retry prompt.
            if(response.result == 101) //로그인이 유효하지 않습니다….#error:expired
            {
                CalraroLoginButton_OnClicked();
            }
            else
            {
                _view.ReTry(response.errorMessage);
            }
            
            return;
        }
    }

    public void ExitPopup()
    {
        Debug.Log("ExitPopupSample");
        ExitPopupNACommand command = new ExitPopupNACommand();
        command.Finished += OnExitPopupNACommand_Finished;
        command.Run();
    }

    private void OnExitPopupNACommand_Finished(object sender, EventArgs e)
    {
        Debug.Log("ExitPopup");
        ExitPopupNACommand command = sender as ExitPopupNACommand;

        if (!command.isOK)
        {
            return;
        }

        ExitPopupNAResponse response = command.response as ExitPopupNAResponse;
        if (!response.isOK)
        {
            return;
        }

		// The application quits only when both command and response report success; any failure
		// returns and keeps it running.
		Application.Quit();
	}

    public void UpdateCalraroServerList()
    {
        Debug.Log("[Native] GetServerList");
        ServerListNACommand command = new ServerListNACommand();
        // Runs without a Finished handler, so its result is not handled here; SendLogging below
        // works the same way.
        command.Run();
    }

    public void SendLogging(string sMessage )
    {
        LoggingNACommand command = new LoggingNACommand();
        command.content = sMessage;
        command.Run();
    }

    /// <summary>
    /// OnHealthCheckServerNACommand_Finished handles the result, closing loading and showing the
    /// retry prompt when the server reports a failure.
    /// </summary>
    public void HealthCheckServer()
    {
        Debug.Log("HealthCheckServer");
        HealthCheckServerNACommand command = new HealthCheckServerNACommand();
        command.Finished += OnHealthCheckServerNACommand_Finished;
        // The health check targets the currently selected game server.
        command.serverId = SelectedServer.GameServerId;
        command.Run();
    }

    private void OnHealthCheckServerNACommand_Finished(object sender, EventArgs e)
    {
        Debug.Log("HealthCheckServerNA");
        HealthCheckServerNACommand command = sender as HealthCheckServerNACommand;

        if (!command.isOK)
        {
            return;
        }

        HealthCheckServerNAResponse response = command.response as HealthCheckServerNAResponse;
        if (!response.isOK)
        {
            _view.SimpleLoading_Close();
            _view.ReTry(response.errorMessage);
            return;
        }
    }


    // Get Game Server Info
    private void GetGameServerInfo()
    {
        GameServerInfoASCommand command = new GameServerInfoASCommand();
        command.Finished += OnGameServerInfoASCommand_Finished;
        command.stateData = (object)0;
        command.Run();
    }

    private void OnGameServerInfoASCommand_Finished(object sender, EventArgs e)
    {
        GameServerInfoASCommand command = sender as GameServerInfoASCommand;

        if (!command.isOK)
        {
            return;
        }

        GameServerInfoASResponse response = command.response as GameServerInfoASResponse;

        // On success the returned server info is stored in SelectedServer before GameServerLogin
        // is called; failures return without any message.
        if (response.isOK)
        {
            SelectedServer = response.ServerInfo;
            Debug.Log("OnGameServerInfoASCommand_Finished");
            GameServerLogin();
        }
    }

    public void IsVisibleFriend()
    {
        Debug.Log("IsVisibleFriend");
        IsVisibleFriendNACommand command = new IsVisibleFriendNACommand();
        command.Finished += OnIsVisibleFriendNACommand_Finished;
        command.Run();
    }

    private void OnIsVisibleFriendNACommand_Finished(object sender, EventArgs e)
    {
        Debug.Log("IsVisibleFriendNA");
        IsVisibleFriendNACommand command = sender as IsVisibleFriendNACommand;

        if (!command.isOK)
        {
            return;
        }

        IsVisibleFriendNAResponse response = command.response as IsVisibleFriendNAResponse;
        if (!response.isOK)
        {
            return;
        }

        // The friend visibility flag is written to config only when both checks pass; otherwise
        // the previous value stays.
        Config.instance.IsVisibleFriend = response.isVisibleFriend;
    }
}
