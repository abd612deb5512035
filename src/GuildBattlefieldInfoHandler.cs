/// <summary>
/// Processes the reply to a guild battlefield information request. A Success reply is decoded from
/// its Body parameter into the info response type and handed to the controller. Other return codes
/// are only logged.
/// </summary>
public class GuildBattlefieldInfoHandler : PhotonOperationHandler
{

	GameUIController _controller;

	public GuildBattlefieldInfoHandler(GameUIController controller) : base(null)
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
		// Every reply is logged with its return code and debug message before any branching.
		UnityEngine.Debug.Log("GuildBattlefieldInfoHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		if(response.ReturnCode == (short)ClientCommon.ReturnCode.Success)
		{
            

			var body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.GuildBattlefieldInfoResponseBody>((byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body]);
            _controller.ResponseGuildBattlefieldInfo(body);
		}
		else
		{			
		}
		
	}
	
}
