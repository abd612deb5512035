/*
 * Decodes a successful market product reply and passes it to
 * GameUIController.ResponseMarketProduct. Non-zero codes get only the log line.
 */
using ClientCommon;
using ExitGames.Client.Photon;
using UnityEngine;

public class MarketProductHandler : PhotonOperationHandler
{
	private GameUIController _controller;

	public override byte Code
	{
		get
		{
			return 0;
		}
	}

	public MarketProductHandler(GameUIController controller)
		: base(null)
	{
		_controller = controller;
	}

	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("MarketProductHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// The body is read only on success, so a failure reply's parameters are never cast.
		if (response.ReturnCode == 0)
		{
			ClientCommon.CommandBody.MarketProductResponseBody marketProductResponseBody = Body.DeserializeRaw<ClientCommon.CommandBody.MarketProductResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ResponseMarketProduct(marketProductResponseBody);
		}
	}
}
