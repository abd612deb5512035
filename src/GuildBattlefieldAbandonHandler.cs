/// <summary>
/// Processes the server's reply to a guild battlefield abandon request. A Success reply has its
/// Body parameter decoded into the abandon response type and handed to the controller. No other
/// return code leads to a controller call.
/// </summary>
public class GuildBattlefieldAbandonHandler : PhotonOperationHandler
{

	GameUIController _controller;

	public GuildBattlefieldAbandonHandler(GameUIController controller) : base(null)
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
		UnityEngine.Debug.Log("GuildBattlefieldAbandonHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		if(response.ReturnCode == (short)ClientCommon.ReturnCode.Success)
		{
            

			// Decoding sits inside the Success branch, so a failed reply's Body parameter is never
			// cast or deserialized.
			var body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.GuildBattlefieldAbandonResponseBody>((byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body]);
            _controller.ResponseGuildBattlefieldAbandon(body);
		}
		else
		{
			switch(response.ReturnCode)
			{
				case (short)ClientCommon.ReturnCode.NotExistMap :
				{
					break;
				}
				case (short)ClientCommon.ReturnCode.GuildNotJoin :
				{
					break;
				}
				case (short)ClientCommon.ReturnCode.GuildNotOwnDia :
				{
					break;
				}

			}			
		}
		
	}
	
}
