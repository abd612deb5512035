/*
 * Handles the server's reply to a buy-back purchase. On success the body is deserialized and
 * handed to GameUIController.ResponseBuyBackProductBuy. Four known failure codes each show a
 * centred toast whose text comes from the Config dictionary. Any other return code is only logged
 * and gets no UI feedback.
 */
using ClientCommon;
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class BuyBackProductBuyHandler : PhotonOperationHandler
{

    /// <summary>
    /// Controller given at construction; every branch reaches the UI through it, either directly or
    /// through its _view.
    /// </summary>
    private GameUIController _controller;

    public BuyBackProductBuyHandler(GameUIController controller) : base(null)
    {
        _controller = controller;
    }

    public override byte Code
    {
        get
        {
            // Operation code read by the PhotonOperationHandler base; every handler in these files
            // returns 0 here.
            return 0;
        }
    }

    public override void OnHandleResponse(OperationResponse response)
    {
        Debug.Log("BuyBackProductBuyHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        if (response.ReturnCode == (int)ReturnCode.Success)
        {
            // The Body parameter is cast to byte[] and read only on success, so failed replies
            // need not carry a body.
            BuybackProductBuyResponseBody resBody = Body.DeserializeRaw<BuybackProductBuyResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponseBuyBackProductBuy(resBody);
        }
        else if (response.ReturnCode == (int)ReturnCode.Error_NotFoundProduct)
        {
            _controller._view.DisplayToastMessage(Config.instance.Dic["A19_TXT_060"], 0, ToastPosition.Center);
        }
        else if (response.ReturnCode == (int)ReturnCode.Error_InsufficientAmount)
        {
            // This and the next two failure codes use the same dictionary key, so the user sees
            // one toast for all three.
            _controller._view.DisplayToastMessage(Config.instance.Dic["A28_TXT_143"], 0, ToastPosition.Center);
        }
        else if (response.ReturnCode == (int)ReturnCode.Error_CanNotPurchasing_SellingItemIsNone)
        {
            _controller._view.DisplayToastMessage(Config.instance.Dic["A28_TXT_143"], 0, ToastPosition.Center);
        }
        else if (response.ReturnCode == (int)ReturnCode.Error_LotteryRetryCountWasOccurred)
        {
            _controller._view.DisplayToastMessage(Config.instance.Dic["A28_TXT_143"], 0, ToastPosition.Center);
        }
    }
}
