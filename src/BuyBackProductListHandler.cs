/*
 * Passes the buy-back product list reply to GameUIController.ResponseBuyBackProductList together
 * with its return code, so the controller handles both success and failure.
 */
using ClientCommon;
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class BuyBackProductListHandler : PhotonOperationHandler
{

    private GameUIController _controller;

    public BuyBackProductListHandler(GameUIController controller) : base(null)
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
        Debug.Log("BuyBackProductListHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        // The body is deserialized before the return code is looked at. Every reply, failed ones
        // included, must therefore carry a Body parameter holding a byte array, or the cast
        // throws.
        BuybackProductListResponseBody resBody = Body.DeserializeRaw<BuybackProductListResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
        _controller.ResponseBuyBackProductList(resBody, response.ReturnCode);
    }
}
