/*
 * Handles the reply to a take-off request. Success passes the decoded body to ReceiveStartTakeOff.
 * Any failure calls ReceiveStartTakeOffFail, and an InvalidAction code first shows a normal toast
 * at the top of the game UI.
 */
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class StartTakeOffHandler : PhotonOperationHandler
{
	private InGameController _controller;
	public StartTakeOffHandler(InGameController controller) : base(controller)
	{
		_controller = controller;
	}
	
	public override byte Code
	{
		get { return 0;}
	}

	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("StartTakeOffHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		if (response.ReturnCode == (short)ClientCommon.ReturnCode.Success )
		{
			StartTakeOffResponseBody responseBody = ClientCommon.Body.DeserializeRaw<StartTakeOffResponseBody>((byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body]);
			_controller.ReceiveStartTakeOff(responseBody);
		}
		else
		{
			// The toast text is looked up by key in the Config dictionary. Other failure codes
			// show no toast but still reach the fail callback.
			if (response.ReturnCode == (short)ClientCommon.ReturnCode.InvalidAction)
			{
				// 이미 비행중입니다.
				(_controller.ControlledView as InGame).gameUI.DisplayToastMessage(Config.instance.Dic["A02_TXT_098"],ToastType.Normal,ToastPosition.Top);
			}
			_controller.ReceiveStartTakeOffFail();
		}
	}
}
