/// <summary>
/// Processes the reply to refusing a single guild invitation. A Success reply is decoded from its
/// Body parameter and handed to the controller. Any other return code is only logged.
/// </summary>
public class GuildInviteRefuseHandler : PhotonOperationHandler
{

	GameUIController _controller;

	public GuildInviteRefuseHandler(GameUIController controller) : base(null)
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
		UnityEngine.Debug.Log("GuildInviteRefuseHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		if(response.ReturnCode == (short)ClientCommon.ReturnCode.Success)
		{
            

			// The Body parameter is read only inside the Success branch.
			var body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.GuildInviteRefuseResponseBody>((byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body]);
            _controller.ResponseGuildInviteRefuse(body);
		}
		else
		{			
		}
		
	}
	
}
