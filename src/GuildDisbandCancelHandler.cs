/// <summary>
/// Processes the reply to a request to cancel a guild disband. Success decodes the body and passes
/// it to the controller's cancellation method. GuildNotJoin routes to the general guild exception
/// method. Other failure codes lead to no call.
/// </summary>
public class GuildDisbandCancelHandler : PhotonOperationHandler
{

	GameUIController _controller;

	public GuildDisbandCancelHandler(GameUIController controller) : base(null)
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
		UnityEngine.Debug.Log("GuildDisbandCancelHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		if(response.ReturnCode == (short)ClientCommon.ReturnCode.Success)
		{
            

			var body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.GuildDisbandCancelResponseBody>((byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body]);
            // The controller method called here is ResponseGuildDisbandCancellation, which is a
            // different method from the event handler's ResponseGuildDisbandCancelEvent.
            _controller.ResponseGuildDisbandCancellation(body);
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
