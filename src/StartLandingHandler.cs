/*
 * Handles the reply to a start-landing request. On success, the Body parameter is decoded and
 * handed to ReceiveStartLanding.
 */
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class StartLandingHandler : PhotonOperationHandler
{
	private InGameController _controller;
	public StartLandingHandler(InGameController controller) : base(controller)
	{
		_controller = controller;
	}
	
	public override byte Code
	{
		get { return 0;}
	}

	public override void OnHandleResponse(OperationResponse response)
	{
		// Every reply is logged with its return code and debug message, whether it succeeded or
		// not.
		Debug.Log("StartLandingHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// Only a Success code reaches the controller, and the body is read only in that case.
		if (response.ReturnCode == (short)ClientCommon.ReturnCode.Success )
		{
			StartLandingResponseBody responseBody = ClientCommon.Body.DeserializeRaw<StartLandingResponseBody>((byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body]);
			_controller.ReceiveStartLanding(responseBody);
		}
		else
		{
		}
	}
}
