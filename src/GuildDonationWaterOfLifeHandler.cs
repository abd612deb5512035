/// <summary>
/// Processes the reply to a guild water-of-life donation. Success decodes the body and passes it to
/// the controller. GuildNotJoin goes to the general guild exception method. NotFilledDonation shows
/// the same centered toast used by the gold donation handler.
/// </summary>
public class GuildDonationWaterOfLifeHandler : PhotonOperationHandler
{

	GameUIController _controller;

	public GuildDonationWaterOfLifeHandler(GameUIController controller) : base(null)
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
		UnityEngine.Debug.Log("GuildDonationWaterOfLifeHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		if(response.ReturnCode == (short)ClientCommon.ReturnCode.Success)
		{
            

			var body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.GuildDonationWaterOfLifeResponseBody>((byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body]);
            _controller.ResponseGuildDonationWaterOfLife(body);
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
					// The text comes from Config.instance.Dic by key and is displayed through the
					// controller's _view field, the same way as the gold donation handler.
					_controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"]
											, 0, ToastPosition.Center);
					break;
				}

			}			
		}
		
	}
	
}
