/// <summary>
/// Handles the reply to a GUILD_EXIT request.
/// </summary>
public class GuildExitHandler : PhotonOperationHandler
{

	GameUIController _controller;

	public GuildExitHandler(GameUIController controller) : base(null)
	{
		_controller = controller;
	}

	public override byte Code {
		get {
			return (byte)ClientCommon.CommandCode.GUILD_EXIT;
		}
	}

	public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
	{
		UnityEngine.Debug.Log("GuildExitHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		if(response.ReturnCode == (short)UnityEngine.RappelzRemastered.PacketError.NONE)
		{
            

			var body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.GuildExitResponseBody>((byte[])response.Parameters[(byte)ClientCommon.ParameterCode.BODY]);
            _controller.ResponseGuildExit(body);
		}
		else
		{
			// Only GUILD_NOT_JOIN triggers the guild exception path. Any other failure is logged
			// and dropped.
			switch(response.ReturnCode)
			{
				case (short)UnityEngine.RappelzRemastered.PacketError.GUILD_NOT_JOIN :
				{
					_controller.GuildException();
					break;
				}

			}			
		}
		
	}
	
}
