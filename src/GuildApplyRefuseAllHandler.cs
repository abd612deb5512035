/*
 * Handles the reply to refusing all guild applications. Only a Success reply is decoded, as a
 * GuildApplyRefuseAllResponseBody, and passed to ResponseGuildApplyRefuseAll on the
 * GameUIController.
 */
using UnityEngine;
using ClientCommon;

public class GuildApplyRefuseAllHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public GuildApplyRefuseAllHandler(GameUIController controller) : base()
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
        Debug.Log("GuildApplyRefuseAllHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // Failure codes fall into the empty branch below, leaving the controller uncalled and
        // logged only.
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            ClientCommon.CommandBody.GuildApplyRefuseAllResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.GuildApplyRefuseAllResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponseGuildApplyRefuseAll(body);
        }
        else
        {
			
        }
    }
}
