/*
 * Reports the fallen city create reply to a GameUIController instead of a view controller, so the
 * base handler gets null. On Success, the body is deserialized and passed with the return code to
 * ResponseFallenCityCreate. On any other code, that method gets a null body and the code, so it
 * must handle null.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon.PacketData;
using ClientCommon;

public class FallenCityCreateHandler : PhotonOperationHandler
{
    GameUIController _controller;

    public FallenCityCreateHandler(GameUIController controller)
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
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            ClientCommon.CommandBody.FallenCityCreateResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.FallenCityCreateResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

            _controller.ResponseFallenCityCreate(body, response.ReturnCode);
        }
        else
        {
            _controller.ResponseFallenCityCreate(null, response.ReturnCode);
        }
    }
}
