/*
 * Handles the reply to the complete-take-off operation. It logs the return code and debug message,
 * and only on success deserializes the Body parameter into a CompleteTakeOffResponseBody for
 * ReceiveCompleteTakeOff.
 */
using ClientCommon;
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class CompleteTakeOffHandler : PhotonOperationHandler
{
	/// <summary>
	/// Typed controller stored by the constructor, so no cast is needed when a reply arrives. It is
	/// used without a null check.
	/// </summary>
	InGameController _controller;
	public CompleteTakeOffHandler(InGameController controller) : base(controller)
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
		Debug.Log("CompleteTakeOffHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// Failure codes end after logging, and no body is read or forwarded for them.
		if (response.ReturnCode == (short)ReturnCode.Success)
		{
			CompleteTakeOffResponseBody body = Body.DeserializeRaw<CompleteTakeOffResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

			_controller.ReceiveCompleteTakeOff(body);
		}
	}
}
