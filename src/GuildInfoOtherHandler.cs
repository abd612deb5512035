/// <summary>
/// Processes the reply to a request for another guild's information. Success decodes the body and
/// hands it to the controller. GuildNotJoin routes to a separate target exception method instead of
/// the general one the own-guild handler uses.
/// </summary>
public class GuildInfoOtherHandler : PhotonOperationHandler
{

	GameUIController _controller;

	public GuildInfoOtherHandler(GameUIController controller) : base(null)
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
		UnityEngine.Debug.Log("GuildInfoOtherHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		if(response.ReturnCode == (short)ClientCommon.ReturnCode.Success)
		{
            

			var body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.GuildInfoOtherResponseBody>((byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body]);
            _controller.ResponseGuildInfoOther(body);
		}
		else
		{
			switch(response.ReturnCode)
			{
				case (short)ClientCommon.ReturnCode.GuildNotJoin :
				{
					// Uses GuildTargetException, not GuildException, so this failure is handled
					// separately from the player's own guild membership errors.
					_controller.GuildTargetException();
					break;
				}

			}			
		}
		
	}
	
}
