/*
 * Passes the fallen city enter reply to a GameUIController; the base handler gets no controller. A
 * successful reply is deserialized and handed with its return code to ResponseFallenCityEnter. A
 * failed one is logged, and InGameController.Inst is asked to send the command that returns to the
 * previous place; the GameUIController is not called.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon.PacketData;
using ClientCommon;

public class FallenCityEnterHandler : PhotonOperationHandler
{
    GameUIController _controller;

    public FallenCityEnterHandler(GameUIController controller)
        : base(null)
    {
        _controller = controller;
    }

    public override byte Code
    {
        get { return 0; }
    }

    public override void OnHandleResponse(OperationResponse response)
    {
        Debug.Log("FallenCityEnterHandler : " + response.ReturnCode + " : " + response.DebugMessage);
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            ClientCommon.CommandBody.FallenCityEnterResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.FallenCityEnterResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

            _controller.ResponseFallenCityEnter(body, response.ReturnCode);
        }
        else
        {
            InGameController.Inst.SendEnterPrevPlaceCommand();
        }
    }
}
