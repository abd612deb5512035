/// <summary>
/// Handles the reply to a GUILD_DUNGEON_INFO request. This handler writes no log line.
/// </summary>
public class GuildDungeonInfoHandler : PhotonOperationHandler
{

	GameUIController _controller;

	public GuildDungeonInfoHandler(GameUIController controller) : base(null)
	{
		_controller = controller;
	}

	public override byte Code {
		get {
			return (byte)ClientCommon.CommandCode.GUILD_DUNGEON_INFO;
		}
	}

	public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
	{
		
			if(response.ReturnCode == (short)UnityEngine.RappelzRemastered.PacketError.NONE)
			{
            

				var body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.GuildDungeonInfoResponseBody>((byte[])response.Parameters[(byte)ClientCommon.ParameterCode.BODY]);
	            _controller.ResponseGuildDungeonInfo(body, (UnityEngine.RappelzRemastered.PacketError)response.ReturnCode);
			}
			else
			{
				// A failure still calls the controller, with a null body and the failure code, so
				// the controller must accept a null body.
				_controller.ResponseGuildDungeonInfo(null, (UnityEngine.RappelzRemastered.PacketError)response.ReturnCode);
			}
		
	}
	
}
