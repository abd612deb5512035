using ClientCommon;
using ExitGames.Client.Photon;
using UnityEngine;

/// <summary>
/// Handles the reply to a money buff use. Only code 0 reaches the controller.
/// </summary>
public class MoneyBuffUseHandler : PhotonOperationHandler
{
	private GameUIController _controller;

	public override byte Code
	{
		get
		{
			return 0;
		}
	}

	public MoneyBuffUseHandler(GameUIController controller)
		: base(null)
	{
		_controller = controller;
	}

	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("MoneyBuffUseHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// The body is decoded before the return-code check, so parameter key 2 is read on every
		// reply.
		ClientCommon.CommandBody.MoneyBuffUseResponseBody moneyBuffUseResponseBody = Body.DeserializeRaw<ClientCommon.CommandBody.MoneyBuffUseResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
		if (response.ReturnCode == 0)
		{
			_controller.ResponseMoneyBuffUse(moneyBuffUseResponseBody);
		}
	}
}
