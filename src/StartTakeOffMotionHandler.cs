/*
 * Handles the reply to a take-off-motion request by logging it and, on a Success code, telling the
 * controller through ReceiveStartTakeOffMotion.
 */
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class StartTakeOffMotionHandler : PhotonOperationHandler
{
	private InGameController _controller;
	public StartTakeOffMotionHandler(InGameController controller) : base(controller)
	{
		_controller = controller;
	}
	
	public override byte Code
	{
		get { return 0;}
	}

	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("StartTakeOffMotionHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		if (response.ReturnCode == (short)ClientCommon.ReturnCode.Success )
		{
			// The Body parameter must be a byte array, or the cast throws before the controller is
			// notified.
			StartTakeOffMotionResponseBody responseBody = ClientCommon.Body.DeserializeRaw<StartTakeOffMotionResponseBody>((byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body]);

			_controller.ReceiveStartTakeOffMotion();
		}
		else
		{
		}
	}
}
