/// <summary>
/// Processes the reply to a change of the guild's auto-join refusal setting. A Success reply is
/// decoded from its Body parameter and handed to the controller. Other return codes are only
/// logged.
/// </summary>
public class GuildChangeAutoJoinRefusedHandler : PhotonOperationHandler
{

	GameUIController _controller;

	public GuildChangeAutoJoinRefusedHandler(GameUIController controller) : base(null)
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
		UnityEngine.Debug.Log("GuildChangeAutoJoinRefusedHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		if(response.ReturnCode == (short)ClientCommon.ReturnCode.Success)
		{
            

			// The body is read only on Success, so a failed reply is never deserialized.
			var body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.GuildChangeAutoJoinRefusedResponseBody>((byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body]);
            _controller.ResponseGuildChangeAutoJoinRefused(body);
		}
		else
		{			
		}
		
	}
	
}
