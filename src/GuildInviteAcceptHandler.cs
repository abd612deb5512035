/// <summary>
/// Processes the reply to accepting a guild invitation. Success decodes the accept response body
/// and gives it to the controller. Any other return code is passed unchanged to the controller's
/// invite-accept failure method.
/// </summary>
public class GuildInviteAcceptHandler : PhotonOperationHandler
{

	GameUIController _controller;

	public GuildInviteAcceptHandler(GameUIController controller) : base(null)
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
		UnityEngine.Debug.Log("GuildInviteAcceptHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		if(response.ReturnCode == (short)ClientCommon.ReturnCode.Success)
		{
            

			var body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.GuildInviteAcceptResponseBody>((byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body]);
            _controller.ResponseGuildInviteAccept(body);
		}
		else
		{
			// Every non-Success code, with no filtering, reaches this call.
			_controller.GuildInviteAcceptFail(response.ReturnCode);		
		}
		
	}
	
}
