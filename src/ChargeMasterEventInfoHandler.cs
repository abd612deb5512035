/*
 * Passes the charge master event info reply to GameUIController.ReceiveChargeMasterEventInfo when
 * the return code is success. Failed replies are only logged.
 */
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.UI;

public class ChargeMasterEventInfoHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public ChargeMasterEventInfoHandler(GameUIController controller) : base(null)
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
        Debug.Log("ChargeMasterEventInfoHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        // ReturnCode, Body and ParameterCode are fully qualified with ClientCommon because this
        // file imports only ClientCommon.CommandBody.
        if (response.ReturnCode == (int)ClientCommon.ReturnCode.Success)
        {
            ChargeMasterEventInfoResponseBody resBody = ClientCommon.Body.DeserializeRaw<ChargeMasterEventInfoResponseBody>((byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body]);
            _controller.ReceiveChargeMasterEventInfo(resBody);
        }
    }
}
