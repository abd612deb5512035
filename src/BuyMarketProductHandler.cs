/*
 * Handles the reply to buying a market listing. Success passes the body to
 * ResponseBuyMarketProduct. A product that is not on sale or not found calls NotFoundProduct, and
 * a server exception calls TradeExceptionMessage with 99. Any other code is only logged.
 */
using ClientCommon;
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class BuyMarketProductHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public BuyMarketProductHandler(GameUIController controller) : base(null)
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
        Debug.Log("BuyMarketProductHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        if(response.ReturnCode == (int)ReturnCode.Success)
        {
            BuyMarketProductResponseBody resBody = Body.DeserializeRaw<BuyMarketProductResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponseBuyMarketProduct(resBody);
        }
        else if(response.ReturnCode == (int)ReturnCode.Error_NotSaledProduct ||
            response.ReturnCode == (int)ReturnCode.Error_NotFoundProduct)
        {
            _controller.NotFoundProduct();
        }
        else if(response.ReturnCode == (int)ReturnCode.Error_Exception)
        {
            // The value 99 is passed as it stands; the cancel and gear-compose handlers make the
            // same call.
            _controller.TradeExceptionMessage(99);
        }
    }
}
