/*
 * Handles the game server's response to operation code 0 for the intro scene. A Success return
 * code passes control to IntroController.ResponseLoginHandler, and any other code disconnects
 * through PhotonEngine.
 */
using ClientCommon;
using ExitGames.Client.Photon;
using UnityEngine;

/// <summary>
/// 인트로 씬에서 게임서버 로그인(Login) 응답을 처리한다. 실패하면 연결을 끊는다.
/// </summary>
public class LoginHandler : PhotonOperationHandler
{
    private IntroController _controller;

    public LoginHandler(IntroController controller)
        : base(controller)
    {
        _controller = controller;
    }

    public override byte Code
    {
        get { return 0; }
    }

    public override void OnHandleResponse(OperationResponse response)
    {
        // Every response is logged with its return code and debug message before the branch,
        // including successful ones.
        Debug.Log("LoginHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            _controller.ResponseLoginHandler();
        }
        else
        {
            PhotonEngine.Instance.Disconnect();
        }
    }
}
