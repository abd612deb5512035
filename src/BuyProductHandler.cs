/*
 * Handles a shop purchase reply. Success passes the deserialized body to ResponseBuyProduct, and
 * an ended voucher shows a toast. Every other failure calls ResponseBuyProduct with a null body
 * and the return code.
 */
using ClientCommon;
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class BuyProductHandler : PhotonOperationHandler
{

    private GameUIController _controller;

    public BuyProductHandler(GameUIController controller) : base(null)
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
        Debug.Log("BuyProduct::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        if (response.ReturnCode == (int)ReturnCode.Success)
        {
            BuyProductResponseBody resBody = Body.DeserializeRaw<BuyProductResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponseBuyProduct(resBody, response.ReturnCode);
        }
        else if (response.ReturnCode == (int)ReturnCode.Error_VoucherIsEnded)
        {
            _controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], 0, ToastPosition.Center);
        }
        else
        {
            _controller.ResponseBuyProduct(null, response.ReturnCode);
        }
    }
}
