/// <summary>
/// Processes the reply to a guild mandate request. Success decodes the mandate response body and
/// hands it to the controller. NotExistCharacterName routes to the controller's target-character
/// exception method. Other failure codes lead to no call.
/// </summary>
public class GuildMandateHandler : PhotonOperationHandler
{

	GameUIController _controller;

	public GuildMandateHandler(GameUIController controller) : base(null)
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
		UnityEngine.Debug.Log("GuildMandateHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		if(response.ReturnCode == (short)ClientCommon.ReturnCode.Success)
		{
            

			var body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.GuildMandateResponseBody>((byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body]);
            _controller.ResponseGuildMandate(body);
		}
		else
		{
			switch(response.ReturnCode)
			{
				case (short)ClientCommon.ReturnCode.NotExistCharacterName :
				{
					// This is the only failure code in this handler that reaches the controller.
					// It uses the target-character exception method rather than either of the
					// guild exception methods.
					_controller.GuildTargetCharacterException();
					break;
				}

			}			
		}
		
	}
	
}
