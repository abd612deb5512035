/*
 * Handles the reply to refusing one guild application. A Success reply's Body parameter is decoded
 * as a GuildApplyRefuseResponseBody and passed to ResponseGuildApplyRefuse on the
 * GameUIController.
 */
using UnityEngine;
using ClientCommon;

public class GuildApplyRefuseHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public GuildApplyRefuseHandler(GameUIController controller) : base()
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

    public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        Debug.Log("GuildApplyRefuseHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // Any other code reaches the empty branch below, so nothing but the log line records it.
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            ClientCommon.CommandBody.GuildApplyRefuseResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.GuildApplyRefuseResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponseGuildApplyRefuse(body);
        }
        else
        {
			
        }
    }
}
