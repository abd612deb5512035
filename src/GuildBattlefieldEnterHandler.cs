/// <summary>
/// Handles the reply to a GUILD_BATTLEFIELD_ENTER request.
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
			return (byte)ClientCommon.CommandCode.GUILD_BATTLEFIELD_ENTER;
		}
	}

	public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
	{
		UnityEngine.Debug.Log("GuildBattlefieldEnterHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		if(response.ReturnCode == (short)UnityEngine.RappelzRemastered.PacketError.NONE)
		{
            

			var body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.GuildBattlefieldEnterResponseBody>((byte[])response.Parameters[(byte)ClientCommon.ParameterCode.BODY]);
            _controller.ResponseGuildBattlefieldEnter(body);
            // This runs after the controller has taken the body. With the auto-battle base setting
            // on, the selected character is flagged as teleporting.
            if(Config.instance.GameConfig.AutoBattleBaseSetting)
            {
				Config.instance.SelectedPlayCharacter.IsTeleport = true;
            }
		}
		else
		{
			// Every failure returns to the previous scene before the switch runs. The cases below
			// only break and add nothing to it.
			_controller.MovePrevScene();
			switch(response.ReturnCode)
			{
				case (short)UnityEngine.RappelzRemastered.PacketError.NOT_EXIST_MAP :
				case (short)UnityEngine.RappelzRemastered.PacketError.OBTAIN_LIMIT_OVER :
				{
					break;
				}
				case (short)UnityEngine.RappelzRemastered.PacketError.GUILD_CANT_THIS_MAP_SERVICE_PERIOD :
				{
					break;
				}
				case (short)UnityEngine.RappelzRemastered.PacketError.GAME_IN_COMMERCE :
				{
					break;
				}

			}			
		}
		
	}
	
}
