/*
 * Handles the gear composition reply. It passes the deserialized body to ResponseComposeGear on
 * success and calls TradeExceptionMessage with 99 on a server exception; other codes are only
 * logged.
 */
using ClientCommon;
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class ComposeGearHandler : PhotonOperationHandler {

    private GameUIController _controller;

    public ComposeGearHandler(GameUIController controller) : base(null)
    {
        _controller = controller;
    }

    public override byte Code
    {
        get
        {
            return 0;
        }
    }

    public override void OnHandleResponse(OperationResponse response)
    {
        // Log lines from this handler start with the GameUIController prefix, not with the
        // handler's own name.
        Debug.Log("GameUIController::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        if (response.ReturnCode == (int)ReturnCode.Success)
        {
            ComposeGearResponseBody resBody = Body.DeserializeRaw<ComposeGearResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponseComposeGear(resBody);
        }
        else if (response.ReturnCode == (int)ReturnCode.Error_Exception)
        {
            _controller.TradeExceptionMessage(99);
        }
    }
}
