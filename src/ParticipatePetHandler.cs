/*
 * Handles the reply to a pet participation request: a successful reply is deserialized into
 * ParticipatePetResponseBody and forwarded to GameUIController, while failures are logged and
 * dropped.
 */
using ClientCommon;
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;
using LitJson;

public class ParticipatePetHandler : PhotonOperationHandler
{
    private GameUIController _controller;
    public ParticipatePetHandler(GameUIController controller)
        : base(null)
    {
        _controller = controller;
    }
    public override byte Code { get { return 0; } }

    public override void OnHandleResponse(OperationResponse response)
    {
        Debug.Log("ParticipatePetHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            // Deserialization happens only on Success, so failed replies need not carry a body.
            var res = Body.DeserializeRaw<ParticipatePetResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponseParticipatePet(res);
        }
    }
}
