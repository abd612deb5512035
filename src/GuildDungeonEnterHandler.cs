/*
 * Handles the server's reply to the guild dungeon enter command. A success that carries a body
 * feeds GuildDungeonEnterResponseBody to the controller; any other return code sends the player
 * back to the previous scene.
 */
using ClientCommon;
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;

public class GuildDungeonEnterHandler : PhotonOperationHandler
{
	private GuildDungeonController _controller;
	
	public GuildDungeonEnterHandler(GuildDungeonController controller)
		: base(controller)
	{
		_controller = controller;
	}
	
	public override byte Code
	{
		get { return 0; }
	}
	
	public override void OnHandleResponse(OperationResponse response)
	{
        UnityEngine.Debug.Log("GuildDungeonEnterHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

		if (response.ReturnCode == (short)ReturnCode.Success)
		{
            byte[] responseBody = (byte[])response.Parameters[(byte)ParameterCode.Body];
            // A successful reply without body bytes falls through and does nothing: the player
            // neither enters nor leaves.
            if (responseBody != null)
            {
                GuildDungeonEnterResponseBody body =
                    Body.DeserializeRaw<GuildDungeonEnterResponseBody>(responseBody);

                _controller.ReceiveGuildDungeonEnter(body);
            }
		}
		else
		{
			_controller.MovePrevScene();
		}
	}
}
