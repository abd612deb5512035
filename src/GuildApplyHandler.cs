/*
 * Handles the reply to applying to a guild. Success decodes a GuildApplyResponseBody for
 * ResponseGuildApply on the GameUIController, and any other return code is passed to
 * GuildApplyFail.
 */
using UnityEngine;
using ClientCommon;

public class GuildApplyHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public GuildApplyHandler(GameUIController controller) : base()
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
        Debug.Log("GuildApplyHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            ClientCommon.CommandBody.GuildApplyResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.GuildApplyResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponseGuildApply(body);
        }
		else
		{
			// Every non-success code reaches the controller here, so its meaning is decided there.
			_controller.GuildApplyFail(response.ReturnCode);
		}
    }
}
