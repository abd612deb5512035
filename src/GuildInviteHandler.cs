/// <summary>
/// Processes the reply to a guild invitation request. Success decodes the invite response body and
/// hands it to the controller. Every other return code is passed unchanged to the controller's
/// shared invite failure method.
/// </summary>
public class GuildInviteHandler : PhotonOperationHandler
{

	GameUIController _controller;

	public GuildInviteHandler(GameUIController controller) : base(null)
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
		UnityEngine.Debug.Log("GuildInviteHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		if(response.ReturnCode == (short)ClientCommon.ReturnCode.Success)
		{
            

			var body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.GuildInviteResponseBody>((byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body]);
            _controller.ResponseGuildInvite(body);
		}
		else
		{		
			// This is the same method the by-name invite handler calls on failure.
			_controller.GuildInviteFail(response.ReturnCode);		
		}
		
	}
	
}
