/*
 * Handles the response to the guild dungeon exit command. On success it decodes the exit body and
 * calls HandleGuildDungeonExit with the target continent and the hp that the server reports.
 */
using ClientCommon;
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class GuildDungeonExitHandler : PhotonOperationHandler
{
    private GuildDungeonController _controller;

    public GuildDungeonExitHandler(GuildDungeonController controller)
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
        UnityEngine.Debug.Log("GuildDungeonExitHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        // A failure code produces only the log line above: the player stays in the dungeon and no
        // scene load starts.
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            byte[] responseBody = (byte[])response.Parameters[(byte)ParameterCode.Body];
            if (responseBody != null)
            {
                GuildDungeonExitResponseBody body =
                    Body.DeserializeRaw<GuildDungeonExitResponseBody>(responseBody);
                
                _controller.HandleGuildDungeonExit(body.continentId, body.hp);
            }
		}
	}
}
