/*
 * Handles the server's response to a logout operation by logging the return code and debug message
 * and, on success, telling the in-game controller that the hero has logged out.
 */
using ExitGames.Client.Photon;
using UnityEngine;
using ClientCommon;
using ClientCommon.CommandBody;

public class LogOutHandler : PhotonOperationHandler
{
    /// <summary>
    /// This holds a typed reference to the same controller given to the base class, so no cast is
    /// needed when responding.
    /// </summary>
    private InGameController _controller;

    public LogOutHandler(InGameController controller) :
        base(controller)
    { 
        _controller = controller;
    }

    public override byte Code
    {
        get { return 0; }
    }

    public override void OnHandleResponse(OperationResponse response)
    {
        Debug.Log("LoginHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        // Only ReturnCode.Success leads to ReceiveHeroLogout, and no response body is read. Every
        // other code is only logged.
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            _controller.ReceiveHeroLogout();
        }
        else
        { 
        
        }
    }
}
