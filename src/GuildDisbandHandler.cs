/// <summary>
/// Processes the reply to a guild disband request. Success decodes the disband response body and
/// hands it to the controller. GuildNotJoin sends the controller to its general guild exception
/// method. Other failure codes trigger nothing further.
/// </summary>
public class GuildDisbandHandler : PhotonOperationHandler
{

	GameUIController _controller;

	public GuildDisbandHandler(GameUIController controller) : base(null)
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
		UnityEngine.Debug.Log("GuildDisbandHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		if(response.ReturnCode == (short)ClientCommon.ReturnCode.Success)
		{
            

			var body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.GuildDisbandResponseBody>((byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body]);
            _controller.ResponseGuildDisband(body);
		}
		else
		{
			switch(response.ReturnCode)
			{
				case (short)ClientCommon.ReturnCode.GuildNotJoin :
				{
					// This is the only failure code in this handler that reaches the controller.
					_controller.GuildException();
					break;
				}

			}			
		}
		
	}
	
}
