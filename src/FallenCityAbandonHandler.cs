/*
 * Forwards a successful fallen city abandon reply to the FallenCityController, which updates the
 * hero, shows the abandon result and loads the next scene. The return code and debug message are
 * logged first. On any code other than Success, handling stops there.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

public class FallenCityAbandonHandler : PhotonOperationHandler
{
    private FallenCityController _controller;

    public FallenCityAbandonHandler(FallenCityController controller)
        : base(controller)
    {
        this._controller = controller;
    }

    public override byte Code
    {
        get { return 0; }
    }

    public override void OnHandleResponse(OperationResponse response)
    {
        Debug.Log("FallenCityAbandonHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        if (response.ReturnCode == (short)ReturnCode.Success) //정상인 경우만 처리 한다.
        {
            ClientCommon.CommandBody.FallenCityAbandonResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.FallenCityAbandonResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

            _controller.ReceiveFallenCityAbandonCommand(body);
        }
    }
}
