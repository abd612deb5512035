/// <summary>
/// Handles the reply to a GUILD_DONATION_WATER_OF_LIFE request. Its failure handling matches the
/// gold donation handler.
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
			return (byte)ClientCommon.CommandCode.GUILD_DONATION_WATER_OF_LIFE;
		}
	}

	public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
	{
		UnityEngine.Debug.Log("GuildDonationWaterOfLifeHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		if(response.ReturnCode == (short)UnityEngine.RappelzRemastered.PacketError.NONE)
		{
            

			var body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.GuildDonationWaterOfLifeResponseBody>((byte[])response.Parameters[(byte)ClientCommon.ParameterCode.BODY]);
            _controller.ResponseGuildDonationWaterOfLife(body);
		}
		else
		{
			switch(response.ReturnCode)
			{
				case (short)UnityEngine.RappelzRemastered.PacketError.GUILD_NOT_JOIN :
				{
					_controller.GuildException();
					break;
				}
				// NOT_FILLED_DONATION shows the same centred "A22_TXT_039" toast as the gold
				// donation, so changing that text affects both handlers.
				case (short)UnityEngine.RappelzRemastered.PacketError.NOT_FILLED_DONATION :
				{
					_controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"]
											, 0, ToastPosition.Center);
					break;
				}

			}			
		}
		
	}
	
}
