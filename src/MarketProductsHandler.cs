/*
 * Decodes a successful market products reply and passes it to
 * GameUIController.ResponseMarketProducts. Non-zero codes get only the log line.
 */
using ClientCommon;
using ExitGames.Client.Photon;
using UnityEngine;

public class MarketProductsHandler : PhotonOperationHandler
{
	private GameUIController _controller;

	public override byte Code
	{
		get
		{
			return 0;
		}
	}

	public MarketProductsHandler(GameUIController controller)
		: base(null)
	{
		_controller = controller;
	}

	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("MarketProductsHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// The body is read only here, so failure replies are never cast.
		if (response.ReturnCode == 0)
		{
			ClientCommon.CommandBody.MarketProductsResponseBody marketProductsResponseBody = Body.DeserializeRaw<ClientCommon.CommandBody.MarketProductsResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ResponseMarketProducts(marketProductsResponseBody);
		}
	}
}
