/*
 * Passes the ArenaUnOwnDiaPraise response body to the game UI controller when the return code is
 * 0.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

public class ArenaUnOwnDiaPraiseHandler : PhotonOperationHandler
{
    GameUIController _controller;

    public ArenaUnOwnDiaPraiseHandler(GameUIController controller)
        : base(null)
    {
        _controller = controller;
    }

    public override byte Code { get { return 0; } }

    public override void OnHandleResponse(OperationResponse response)
    {
        Debug.Log("ArenaUnOwnDiaPraiseHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        // if response code == Success
        ClientCommon.CommandBody.ArenaUnOwnDiaPraiseResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.ArenaUnOwnDiaPraiseResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

        if (response.ReturnCode == 0)
        {
            _controller.ResponseArenaUnOwnDiaPraise(body);
        }
    }
}
