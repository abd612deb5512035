/*
 * Forwards the lucky bag event info reply to ResponseLuckybagEventInfo: the decoded body on a zero
 * return code, and null on any other. The controller is called once per reply either way.
 */
using ClientCommon;
using ExitGames.Client.Photon;
using UnityEngine;

public class LuckybagEventInfoHandler : PhotonOperationHandler
{
	private GameUIController _controller;

	public override byte Code
	{
		get
		{
			return 0;
		}
	}

	public LuckybagEventInfoHandler(GameUIController controller)
		: base(null)
	{
		_controller = controller;
	}

	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("LuckybagEventInfoHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		if (response.ReturnCode == 0)
		{
			ClientCommon.CommandBody.LuckyBagEventInfoResponseBody luckybagEventInfoResponse = Body.DeserializeRaw<ClientCommon.CommandBody.LuckyBagEventInfoResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ResponseLuckybagEventInfo(luckybagEventInfoResponse);
		}
		else
		{
			// Unlike most handlers here, every failure still reaches the controller, so
			// ResponseLuckybagEventInfo has to accept null.
			_controller.ResponseLuckybagEventInfo(null);
		}
	}
}
