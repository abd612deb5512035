/// <summary>
/// Processes the reply to refusing all guild invitations at once. A Success reply is decoded from
/// its Body parameter and passed to the controller. Other return codes are only logged.
/// </summary>
public class GuildInviteRefuseAllHandler : PhotonOperationHandler
{

	GameUIController _controller;

	public GuildInviteRefuseAllHandler(GameUIController controller) : base(null)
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
		UnityEngine.Debug.Log("GuildInviteRefuseAllHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		if(response.ReturnCode == (short)ClientCommon.ReturnCode.Success)
		{
            

			// The body is decoded only on Success, so a failed reply is never deserialized.
			var body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.GuildInviteRefuseAllResponseBody>((byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body]);
            _controller.ResponseGuildInviteRefuseAll(body);
		}
		else
		{			
		}
		
	}
	
}
