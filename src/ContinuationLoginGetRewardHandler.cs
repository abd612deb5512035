/*
 * Relays the reply to a continuation-login reward claim to
 * GameUIController.ResponseContinuationLoginGetReward. It logs the return code and debug message.
 * The controller then gets the decoded body when the code is 0, or null with the code otherwise.
 */
using ClientCommon.CommandBody;
using ClientCommon;
using ExitGames.Client.Photon;
using UnityEngine;

public class ContinuationLoginGetRewardHandler : PhotonOperationHandler
{
	private GameUIController _controller;

	public override byte Code
	{
		get
		{
			return 0;
		}
	}

	public ContinuationLoginGetRewardHandler(GameUIController controller)
		: base(null)
	{
		_controller = controller;
	}

	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("continuationLoginGetReward::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// The body parameter is read and decoded before the return code is checked. On a nonzero
		// code the decoded body is dropped.
		ContinuationLoginGetRewardResponseBody continuationLoginGetRewardResponseBody = Body.DeserializeRaw<ContinuationLoginGetRewardResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
		if (response.ReturnCode == 0)
		{
			_controller.ResponseContinuationLoginGetReward(continuationLoginGetRewardResponseBody, response.ReturnCode);
		}
		else
		{
			_controller.ResponseContinuationLoginGetReward(null, response.ReturnCode);
		}
	}
}
