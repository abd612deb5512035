/*
 * Handles the arena exit reply by deserializing a successful body as ArenaExitResponseBody and
 * passing it to ArenaController.ResponseArenaExit; failures are only logged.
 */
using UnityEngine;

public class ArenaExitHandler : PhotonOperationHandler
{
	/// <summary>
	/// The controller is kept in this field while the base receives null, so the response path uses
	/// this field and not the inherited Controller.
	/// </summary>
	ArenaController _controller;
	public ArenaExitHandler(ArenaController controller) : base(null)
	{
		_controller = controller;
	}

	public override byte Code { get { return 0; } }
	public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
	{
        Debug.Log("ArenaExitHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		if (response.ReturnCode == (short)ClientCommon.ReturnCode.Success)
		{
			var body =
				ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.ArenaExitResponseBody>(
					(byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body]);

			_controller.ResponseArenaExit(body);
		}
		else
		{ }
	}
}
