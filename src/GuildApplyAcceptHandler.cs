/*
 * Handles the reply to accepting a guild application. Success passes the decoded
 * GuildApplyAcceptResponseBody to ResponseGuildApplyAccept on the GameUIController, and every
 * other code goes to GuildApplyAcceptFail.
 */
using UnityEngine;
using ClientCommon;

public class GuildApplyAcceptHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public GuildApplyAcceptHandler(GameUIController controller) : base()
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
        Debug.Log("GuildApplyAcceptHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            ClientCommon.CommandBody.GuildApplyAcceptResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.GuildApplyAcceptResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponseGuildApplyAccept(body);
        }
		else
		{
			// The return code is passed as the short it arrived as, and no Body parameter is read
			// on this path.
			_controller.GuildApplyAcceptFail(response.ReturnCode);
		}
    }
}
