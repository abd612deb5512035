/*
 * Handles the server's reply to the complete-landing operation. It logs the return code and debug
 * message, and only on success deserializes the Body parameter into a CompleteLandingResponseBody
 * for ReceiveCompleteLanding.
 */
using ClientCommon;
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class CompleteLandingHandler : PhotonOperationHandler
{
	/// <summary>
	/// Typed controller kept from the constructor, so replies reach it without the as-cast the
	/// event handlers use. It is not null-checked before use.
	/// </summary>
	InGameController _controller;
	public CompleteLandingHandler(InGameController controller) : base(controller)
	{
		_controller = controller;
	}

	public override byte Code
	{
		get
		{
			return 0;
		}
	}


	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("CompleteLandingHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// Any non-success code stops after the log line, so the controller hears nothing about
		// failed landings.
		if (response.ReturnCode == (short)ReturnCode.Success)
		{
			CompleteLandingResponseBody body = Body.DeserializeRaw<CompleteLandingResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

			_controller.ReceiveCompleteLanding(body);
		}
	}
}
