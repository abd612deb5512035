/// <summary>
/// Processes the reply to a guild gold donation made without owned gold. Success decodes the body
/// and passes it to the controller. GuildNotJoin goes to the general guild exception method.
/// NotFilledDonation shows a centered toast through the controller's view.
/// </summary>
public class GuildDonationUnOwnGoldHandler : PhotonOperationHandler
{

	GameUIController _controller;

	public GuildDonationUnOwnGoldHandler(GameUIController controller) : base(null)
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
		UnityEngine.Debug.Log("GuildDonationUnOwnGoldHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		if(response.ReturnCode == (short)ClientCommon.ReturnCode.Success)
		{
            

			var body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.GuildDonationUnOwnGoldResponseBody>((byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body]);
            _controller.ResponseGuildDonationUnOwnGold(body);
		}
		else
		{
			switch(response.ReturnCode)
			{
				case (short)ClientCommon.ReturnCode.GuildNotJoin :
				{
					_controller.GuildException();
					break;
				}
				case (short)ClientCommon.ReturnCode.NotFilledDonation :
				{
					// The toast text is looked up by key in Config.instance.Dic. The view is
					// reached directly through the controller's _view field rather than through a
					// controller method.
					_controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"]
											, 0, ToastPosition.Center);
					break;
				}

			}			
		}
		
	}
	
}
