/// <summary>
/// Processes the reply to a change of the guild's auto-join setting. Success decodes the body and
/// passes it to the controller. GuildNotJoin sends the controller to its general guild exception
/// method. Other failure codes lead to no further call.
/// </summary>
public class GuildChangeAutoJoinHandler : PhotonOperationHandler
{

	GameUIController _controller;

	public GuildChangeAutoJoinHandler(GameUIController controller) : base(null)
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
		UnityEngine.Debug.Log("GuildChangeAutoJoinHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		if(response.ReturnCode == (short)ClientCommon.ReturnCode.Success)
		{
            

			var body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.GuildChangeAutoJoinResponseBody>((byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body]);
            _controller.ResponseGuildChangeAutoJoin(body);
		}
		else
		{
			switch(response.ReturnCode)
			{
				case (short)ClientCommon.ReturnCode.GuildNotJoin :
				{
					// The disband, disband-cancel, donation, exit and info handlers make this same
					// GuildException call for GuildNotJoin.
					_controller.GuildException();
					break;
				}

			}			
		}
		
	}
	
}
