/// <summary>
/// Processes the reply to a guild battlefield entry request. On Success it decodes the body, hands
/// it to the controller, and then sets the teleport flag on the selected play character when the
/// auto-battle base setting is on. On any other return code it sends the controller back to the
/// previous scene.
/// </summary>
public class GuildBattlefieldEnterHandler : PhotonOperationHandler
{

	GameUIController _controller;

	public GuildBattlefieldEnterHandler(GameUIController controller) : base(null)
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
		UnityEngine.Debug.Log("GuildBattlefieldEnterHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		if(response.ReturnCode == (short)ClientCommon.ReturnCode.Success)
		{
            

			var body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.GuildBattlefieldEnterResponseBody>((byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body]);
            _controller.ResponseGuildBattlefieldEnter(body);
            // This check runs only after a successful entry, so a failed entry never changes the
            // teleport flag.
            if(Config.instance.GameConfig.AutoBattleBaseSetting)
            {
				Config.instance.SelectedPlayCharacter.IsTeleport = true;
            }
		}
		else
		{
			// Called before the switch, so every failure code returns to the previous scene,
			// whether or not it is listed below.
			_controller.MovePrevScene();
			switch(response.ReturnCode)
			{
				case (short)ClientCommon.ReturnCode.NotExistMap :
				case (short)ClientCommon.ReturnCode.ObtainLimitOver :
				{
					break;
				}
				case (short)ClientCommon.ReturnCode.GuildCantThisMapServicePeriod :
				{
					break;
				}
				case (short)ClientCommon.ReturnCode.GameInCommerce :
				{
					break;
				}

			}			
		}
		
	}
	
}
