/*
 * Passes the consume master event info reply to ReceiveConsumeMasterEventInfo when the return code
 * is success; other return codes are only logged. Works the same way as the charge master event
 * info handler.
 */
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.UI;

public class ConsumeMasterEventInfoHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public ConsumeMasterEventInfoHandler(GameUIController controller) : base(null)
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
        Debug.Log("ConsumeMasterEventInfoHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        if (response.ReturnCode == (int)ClientCommon.ReturnCode.Success)
        {
            // Fully qualified names are needed because only ClientCommon.CommandBody is imported.
            ConsumeMasterEventInfoResponseBody resBody = ClientCommon.Body.DeserializeRaw<ConsumeMasterEventInfoResponseBody>((byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body]);
            _controller.ReceiveConsumeMasterEventInfo(resBody);
        }
    }
}
