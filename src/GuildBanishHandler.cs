/*
 * Handles the reply to banishing a guild member. Success decodes a GuildBanishResponseBody for
 * ResponseGuildBanish on the GameUIController, code 101 calls GuildTargetCharacterException, and
 * other codes are only logged.
 */
using UnityEngine;
using ClientCommon;

public class GuildBanishHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public GuildBanishHandler(GameUIController controller) : base()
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
        Debug.Log("GuildBanishHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            ClientCommon.CommandBody.GuildBanishResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.GuildBanishResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponseGuildBanish(body);
        }
		else if (response.ReturnCode == 101)
		{
			// Code 101 is the only failure the controller hears about, and it arrives without a
			// decoded Body.
			_controller.GuildTargetCharacterException();
		}
    }
}
