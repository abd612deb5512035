/// <summary>
/// Processes the reply to a request to leave the guild. Success decodes the exit response body and
/// hands it to the controller. GuildNotJoin sends the controller to its general guild exception
/// method. Other failure codes lead to no call.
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
			return 0;
		}
	}

	public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
	{
		UnityEngine.Debug.Log("GuildExitHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		if(response.ReturnCode == (short)ClientCommon.ReturnCode.Success)
		{
            

			// Decoding happens only on Success, so a failed reply's Body parameter is never cast.
			var body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.GuildExitResponseBody>((byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body]);
            _controller.ResponseGuildExit(body);
		}
		else
		{
			switch(response.ReturnCode)
			{
				case (short)ClientCommon.ReturnCode.GuildNotJoin :
				{
					_controller.GuildException();
					break;
				}

			}			
		}
		
	}
	
}
