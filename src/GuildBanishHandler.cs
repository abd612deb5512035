using UnityEngine;
using ClientCommon;

/// <summary>
/// Expels a member from the guild.
/// </summary>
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
            return (byte)OperationCode.GuildBanish;
        }
    }

    public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        Debug.Log("GuildBanishHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            CommandBody.GuildBanishResponseBody body = Body.DeserializeRaw<CommandBody.GuildBanishResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponseGuildBanish(body);
        }
		else if (response.ReturnCode == 101)
		{
			_controller.GuildTargetCharacterException();
		}
    }
}
