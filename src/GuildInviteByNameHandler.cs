/// <summary>
/// Processes the reply to a guild invitation sent by character name. Success decodes the body and
/// passes it to the controller. Any other return code goes to the same invite failure method that
/// the plain invite handler uses.
/// </summary>
public class GuildInviteByNameHandler : PhotonOperationHandler
{

	GameUIController _controller;

	public GuildInviteByNameHandler(GameUIController controller) : base(null)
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
		UnityEngine.Debug.Log("GuildInviteByNameHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		if(response.ReturnCode == (short)ClientCommon.ReturnCode.Success)
		{
            

			var body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.GuildInviteByNameResponseBody>((byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body]);
            _controller.ResponseGuildInviteByName(body);
		}
		else
		{
			// GuildInviteHandler also calls GuildInviteFail, so both invite paths share one
			// failure route.
			_controller.GuildInviteFail(response.ReturnCode);
									
		}
		
	}
	
}
