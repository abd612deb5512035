/// <summary>
/// Processes the reply to a guild donation information request. Success decodes the body and hands
/// it to the controller. GuildNotJoin routes to the controller's general guild exception method.
/// Any other failure code leads to no call.
/// </summary>
public class GuildDonationInfoHandler : PhotonOperationHandler
{

	GameUIController _controller;

	public GuildDonationInfoHandler(GameUIController controller) : base(null)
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
		UnityEngine.Debug.Log("GuildDonationInfoHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		if(response.ReturnCode == (short)ClientCommon.ReturnCode.Success)
		{
            

			// The Body parameter is read only when the return code is Success.
			var body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.GuildDonationInfoResponseBody>((byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body]);
            _controller.ResponseGuildDonationInfo(body);
		}
		else
		{
			switch(response.ReturnCode)
			{
				case (short)ClientCommon.ReturnCode.GuildNotJoin :
				{
					// The controller's own GuildException method handles this case; nothing is
					// decoded on this path.
					_controller.GuildException();
					break;
				}

			}			
		}
		
	}
	
}
