/*
 * Handles the server's response to an instant revival using a revival stone. After logging the
 * return code and debug message, a success result is deserialized and passed to the in-game
 * controller. A missing-item code instead shows a centred toast whose text comes from
 * Config.instance.Dic.
 */
using ExitGames.Client.Photon;
using UnityEngine;
using ClientCommon;
using ClientCommon.CommandBody;

public class RevivalStoneInstantRevivalHandler : PhotonOperationHandler
{
    /// <summary>
    /// This keeps a typed reference to the controller passed to the base class, and it is used for
    /// both the success call and the toast path.
    /// </summary>
    private InGameController _controller;

    public RevivalStoneInstantRevivalHandler(InGameController controller) :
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
        Debug.Log("RevivalStoneInstantRevivalHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        // There are three outcomes. Success forwards the body; ReturnCode.ItemCodeLackOfExistence
        // shows a toast through the controller's ControlledView cast to InGame; any other code is
        // only logged.
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            // The result is read from the Body parameter.
            RevivalStoneInstantRevivalResponseBody parameters = Body.DeserializeRaw<RevivalStoneInstantRevivalResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

            // The controller gets the deserialized response body, not the raw response.
            _controller.ReceiveRevivalStoneInstantRevival(parameters);
        }
        else if (response.ReturnCode == (short)ReturnCode.ItemCodeLackOfExistence)
        {
            (_controller.ControlledView as InGame).gameUI.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], 0, ToastPosition.Center);
        }
        else
        { 
        
        }
    }
}
