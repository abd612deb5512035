/*
 * Handles the money buff use reply. The body is decoded and passed to ResponseMoneyBuffUse only
 * when the return code is zero.
 */
using ClientCommon;
using ExitGames.Client.Photon;
using UnityEngine;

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
		// The body (parameter key 2) is decoded only on success, as a failure reply may carry none.
		ClientCommon.CommandBody.MoneyBuffUseResponseBody moneyBuffUseResponseBody = response.ReturnCode == 0 ? Body.DeserializeRaw<ClientCommon.CommandBody.MoneyBuffUseResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]) : default(ClientCommon.CommandBody.MoneyBuffUseResponseBody);
		// Failure codes get no toast and no controller call; the default body from the line above
		// goes unused.
		if (response.ReturnCode == 0)
		{
			_controller.ResponseMoneyBuffUse(moneyBuffUseResponseBody);
		}
	}
}
