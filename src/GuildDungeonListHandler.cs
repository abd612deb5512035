/// <summary>
/// Forwards every guild dungeon list reply to the controller with its return code. A Success reply
/// carries the decoded list body and any other reply carries null. No log line is written.
/// </summary>
public class GuildDungeonListHandler : PhotonOperationHandler
{

	GameUIController _controller;

	public GuildDungeonListHandler(GameUIController controller) : base(null)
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
        

			var body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.GuildDungeonListResponseBody>((byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body]);
            _controller.ResponseGuildDungeonList(body, response.ReturnCode);
		}
		else
		{
			// On failure the controller gets a null body, so any use of it must first check the
			// accompanying return code.
			_controller.ResponseGuildDungeonList(null, response.ReturnCode);
		}
		
	}
	
}
