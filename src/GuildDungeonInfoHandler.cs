/// <summary>
/// Forwards every guild dungeon info reply to the controller together with its return code. A
/// Success reply carries the decoded body and any other reply carries null. Unlike most handlers
/// here, nothing is logged.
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
			return 0;
		}
	}

	public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
	{
		
			if(response.ReturnCode == (short)ClientCommon.ReturnCode.Success)
			{
            

				var body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.GuildDungeonInfoResponseBody>((byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body]);
	            _controller.ResponseGuildDungeonInfo(body, response.ReturnCode);
			}
			else
			{
				// The controller receives null whenever the code is not Success, so it must tell
				// the cases apart by the return code it is given.
				_controller.ResponseGuildDungeonInfo(null, response.ReturnCode);
			}
		
	}
	
}
