/*
 * Sends the limited-product purchase reply to GameUIController.ResponseBuyLimitedProduct on every
 * outcome, always with the raw return code. The deserialized body is passed on success and null
 * otherwise.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;

public class BuyLimitedProductHandler : PhotonOperationHandler
{

	private GameUIController _controller;

	public BuyLimitedProductHandler(GameUIController controller) : base(null)
	{
		_controller = controller;
	}

	public override byte Code
	{
		get
		{
			return 0;
		}
	}

	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("BuyLimitedProduct::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		if (response.ReturnCode == (int)ReturnCode.Success)
		{
			BuyLimitedProductResponseBody resBody = Body.DeserializeRaw<BuyLimitedProductResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);            
			_controller.ResponseBuyLimitedProduct(resBody, response.ReturnCode);
		}
		else
		{
            // On any failure the controller gets a null body, so ResponseBuyLimitedProduct has to
            // decide what to show from the return code alone.
            _controller.ResponseBuyLimitedProduct(null, response.ReturnCode);
        }
	}
}
