/// <summary>
/// Processes the reply to a guild creation request. Success decodes the creation response body and
/// hands it to the controller. Any other return code goes unchanged to the controller's creation
/// failure method.
/// </summary>
public class GuildCreateHandler : PhotonOperationHandler
{

	GameUIController _controller;

	public GuildCreateHandler(GameUIController controller) : base(null)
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
		UnityEngine.Debug.Log("GuildCreateHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		if(response.ReturnCode == (short)ClientCommon.ReturnCode.Success)
		{
            

			var body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.GuildCreateResponseBody>((byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body]);
            _controller.ResponseGuildCreate(body);
		}
		else
		{
			// Every non-Success code reaches this call, so the controller receives the full range
			// of failure codes.
			_controller.GuildCreateFail(response.ReturnCode);		
		}
		
	}
	
}
