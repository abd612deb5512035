/// <summary>
/// Processes the reply to a guild battlefield exit request. On Success the Body parameter is
/// decoded into the exit response type and given to the controller. Failure codes lead to no
/// controller call.
/// </summary>
public class GuildBattlefieldExitHandler : PhotonOperationHandler
{

	GameUIController _controller;

	public GuildBattlefieldExitHandler(GameUIController controller) : base(null)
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
		UnityEngine.Debug.Log("GuildBattlefieldExitHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		if(response.ReturnCode == (short)ClientCommon.ReturnCode.Success)
		{
            

			// Decoding happens only in the Success branch, so a failed reply's parameters are
			// never cast.
			var body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.GuildBattlefieldExitResponseBody>((byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body]);
            _controller.ResponseGuildBattlefieldExit(body);
		}
		else
		{
			switch(response.ReturnCode)
			{
				case (short)ClientCommon.ReturnCode.NotExistMap :
				{
					break;
				}

			}			
		}
		
	}
	
}
