/*
 * Relays the reply to a reward claim from the Photon server to
 * GameUIController.ResponseDailyActiveGetReward. The controller gets the decoded body with return
 * code 0, or null with any other return code.
 */
using ClientCommon.CommandBody;
using ClientCommon;
using ExitGames.Client.Photon;
using UnityEngine;

public class DailyActiveGetRewardHandler : PhotonOperationHandler
{
	private GameUIController _controller;

	public override byte Code
	{
		get
		{
			return 0;
		}
	}

	public DailyActiveGetRewardHandler(GameUIController controller)
		: base(null)
	{
		_controller = controller;
	}

	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("heroLevelGetReward::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// Parameter 2 is decoded only on success, as a failure reply may carry no body.
		DailyActiveGetRewardResponseBody dailyActiveGetRewardResponseBody = response.ReturnCode == 0 ? Body.DeserializeRaw<DailyActiveGetRewardResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]) : default(DailyActiveGetRewardResponseBody);
		// On a nonzero code the default value computed above is not passed on; the controller
		// receives null.
		if (response.ReturnCode == 0)
		{
			_controller.ResponseDailyActiveGetReward(dailyActiveGetRewardResponseBody, response.ReturnCode);
		}
		else
		{
			_controller.ResponseDailyActiveGetReward(null, response.ReturnCode);
		}
	}
}
