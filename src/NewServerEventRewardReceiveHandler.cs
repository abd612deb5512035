/*
 * Handles the server's reply to a new-server event reward receive request. It logs the return code
 * and debug message, turns the body parameter into the response body type, and passes it to the UI
 * controller.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

public class NewServerEventRewardReceiveHandler : PhotonOperationHandler
{
	GameUIController _controller;
	
	public NewServerEventRewardReceiveHandler(GameUIController controller) : base(null)
	{
		_controller = controller;
	}

	public override byte Code {
		get {
			return 0;
		}
	}

	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("NewServerEventRewardReceive::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        // The body parameter is cast straight to a byte array and deserialized with no check for a
        // missing key.
        ClientCommon.CommandBody.NewServerEventRewardReceiveResponseBody responseBody = Body.DeserializeRaw<ClientCommon.CommandBody.NewServerEventRewardReceiveResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
		_controller.ResponseNewServerEventRewardReceive(responseBody);
	}
}
