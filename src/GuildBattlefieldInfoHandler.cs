/// <summary>
/// Handles the reply to a GUILD_BATTLEFIELD_INFO request.
/// </summary>
public class GuildBattlefieldInfoHandler : PhotonOperationHandler
{

	GameUIController _controller;

	public GuildBattlefieldInfoHandler(GameUIController controller) : base(null)
	{
		_controller = controller;
	}

	public override byte Code {
		get {
			return (byte)ClientCommon.CommandCode.GUILD_BATTLEFIELD_INFO;
		}
	}

	public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
	{
		UnityEngine.Debug.Log("GuildBattlefieldInfoHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// Only success is decoded and forwarded. Any failure code is logged and the interface
		// receives nothing.
		if(response.ReturnCode == (short)UnityEngine.RappelzRemastered.PacketError.NONE)
		{
            

			var body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.GuildBattlefieldInfoResponseBody>((byte[])response.Parameters[(byte)ClientCommon.ParameterCode.BODY]);
            _controller.ResponseGuildBattlefieldInfo(body);
		}
		else
		{			
		}
		
	}
	
}
