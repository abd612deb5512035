/*
 * Handles the server's reply to an arena abandon request. Every reply is logged. Only a successful
 * one has its Body parameter deserialized as an ArenaAbandonResponseBody and passed to
 * ArenaController.ReceiveArenaAbandon.
 */
using UnityEngine;

public class ArenaAbandonHandler : PhotonOperationHandler
{
	public ArenaAbandonHandler(ArenaController controller) : base(controller)
	{ }

	public override byte Code { get { return 0; } }
	public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
	{
        Debug.Log("ArenaAbandonHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		
		// A failed reply stops after the log line, so the controller is not called for it.
		if (response.ReturnCode == (short)ClientCommon.ReturnCode.Success)
		{
			var controller = this.Controller as ArenaController;
            var body =
				ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.ArenaAbandonResponseBody>(
					(byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body]);

			controller.ReceiveArenaAbandon(body);
		}
	}
}
