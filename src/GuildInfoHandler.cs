/// <summary>
/// Processes the reply to a request for the player's own guild information. Success decodes the
/// body and hands it to the controller. GuildNotJoin routes to the controller's general guild
/// exception method. Other failure codes trigger nothing.
/// </summary>
public class GuildInfoHandler : PhotonOperationHandler
{

	GameUIController _controller;

	public GuildInfoHandler(GameUIController controller) : base(null)
	{
		_controller = controller;
	}

	public override byte Code {
		get {
			return 0;
		}
	}

	public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
	{
		UnityEngine.Debug.Log("GuildInfoHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		if(response.ReturnCode == (short)ClientCommon.ReturnCode.Success)
		{
            

			var body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.GuildInfoResponseBody>((byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body]);
            _controller.ResponseGuildInfo(body);
		}
		else
		{
			switch(response.ReturnCode)
			{
				case (short)ClientCommon.ReturnCode.GuildNotJoin :
				{
					// This handler, like the exit and donation handlers, reacts only to this one
					// failure code.
					_controller.GuildException();
					break;
				}

			}			
		}
		
	}
	
}
