/*
 * Decodes a successful market product logs reply and passes it to
 * GameUIController.ResponseMarketProductLogs. Failure codes are only logged.
 */
using ClientCommon;
using ExitGames.Client.Photon;
using UnityEngine;

public class MarketProductLogsHandler : PhotonOperationHandler
{
	private GameUIController _controller;

	public override byte Code
	{
		get
		{
			return 0;
		}
	}

	public MarketProductLogsHandler(GameUIController controller)
		: base(null)
	{
		_controller = controller;
	}

	public override void OnHandleResponse(OperationResponse response)
	{
		// Log lines for this reply carry the GameUIController prefix, not this handler's name.
		Debug.Log("GameUIController::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		if (response.ReturnCode == 0)
		{
			ClientCommon.CommandBody.MarketProductLogsResponseBody marketProductLogsResponseBody = Body.DeserializeRaw<ClientCommon.CommandBody.MarketProductLogsResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ResponseMarketProductLogs(marketProductLogsResponseBody);
		}
	}
}
