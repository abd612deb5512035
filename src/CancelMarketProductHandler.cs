/*
 * Handles the reply to withdrawing a market listing, in the same pattern as the market purchase
 * handler. Success passes the body to ResponseCancelMarketProduct, Error_NotFoundProduct calls
 * NotFoundProduct, and Error_Exception calls TradeExceptionMessage with 99. Other codes are only
 * logged.
 */
using ClientCommon;
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class CancelMarketProductHandler : PhotonOperationHandler
{

    private GameUIController _controller;

    public CancelMarketProductHandler(GameUIController controller) : base(null)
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
        Debug.Log("CancelMarketProductHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        if (response.ReturnCode == (int)ReturnCode.Success)
        {
            CancelMarketProductResponseBody resBody = Body.DeserializeRaw<CancelMarketProductResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponseCancelMarketProduct(resBody);
        }
        else if (response.ReturnCode == (int)ReturnCode.Error_NotFoundProduct)
        {
            _controller.NotFoundProduct();
        }
        else if (response.ReturnCode == (int)ReturnCode.Error_Exception)
        {
            _controller.TradeExceptionMessage(99);
        }
    }
}
