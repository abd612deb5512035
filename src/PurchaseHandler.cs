/*
 * Relays the replies of the product purchase begin, cancel, complete and fail operations, and of
 * the purchase product list, to the shared GameUIController. The begin, cancel, complete and fail
 * handlers call their controller method on every reply. On return code 0 they pass the decoded
 * ParameterCode.Body. Otherwise they pass null, except begin, which passes the raw return code
 * through a separate overload. The list handler calls the controller only on success.
 */
using ClientCommon;

public class PurchaseProductBeginHandler : PhotonOperationHandler
{
    private GameUIController _controller;
    public PurchaseProductBeginHandler(GameUIController controller) : base(null)
    {
        this._controller = controller;
    }
    public override byte Code
    {
        get
        {
            return 0;
        }
    }
    public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        UnityEngine.Debug.Log("PurchaseProductBegin::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        if (response.ReturnCode == 0)
        {
            ClientCommon.CommandBody.PurchaseProductBeginResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.PurchaseProductBeginResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            // ReceivePurchaseProductBegin is called through two overloads, one taking the decoded
            // body and one the non-zero return code. The controller can therefore tell begin
            // failures apart by code, which the cancel, complete and fail handlers do not pass on.
            _controller.ReceivePurchaseProductBegin(body);
        }
        else
        {
            _controller.ReceivePurchaseProductBegin(response.ReturnCode);
        }
    }
}

public class PurchaseProductCancelHandler : PhotonOperationHandler
{
    private GameUIController _controller;
    public PurchaseProductCancelHandler(GameUIController controller) : base(null)
    {
        this._controller = controller;
    }
    public override byte Code
    {
        get
        {
            return 0;
        }
    }
    public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        UnityEngine.Debug.Log("purchaseProductCancel::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        if (response.ReturnCode == 0)
        {
            ClientCommon.CommandBody.PurchaseProductCancelResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.PurchaseProductCancelResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ReceivePurchaseProductCancel(body);
        }
        else
        {
            // On failure the controller gets null and no return code, so every failure code looks
            // the same to it.
            _controller.ReceivePurchaseProductCancel(null);
        }
    }
}

public class PurchaseProductCompleteHandler : PhotonOperationHandler
{
    private GameUIController _controller;
    public PurchaseProductCompleteHandler(GameUIController controller) : base(null)
    {
        this._controller = controller;
    }
    public override byte Code
    {
        get
        {
            return 0;
        }
    }
    public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        UnityEngine.Debug.Log("purchaseProductComplete::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        if (response.ReturnCode == 0)
        {
            ClientCommon.CommandBody.PurchaseProductCompleteResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.PurchaseProductCompleteResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ReceivePurchaseProductComplete(body);
        }
        else
        {
            // As with cancel, a null argument is the controller's only sign that the reply failed.
            _controller.ReceivePurchaseProductComplete(null);
        }
    }
}

public class PurchaseProductFailHandler : PhotonOperationHandler
{
    private GameUIController _controller;
    public PurchaseProductFailHandler(GameUIController controller) : base(null)
    {
        this._controller = controller;
    }
    public override byte Code
    {
        get
        {
            return 0;
        }
    }
    public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        UnityEngine.Debug.Log("purchaseProductCancel::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        if (response.ReturnCode == 0)
        {
            ClientCommon.CommandBody.PurchaseProductFailResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.PurchaseProductFailResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ReceivePurchaseProductFail(body);
        }
        else
        {
            // Fail follows the same rule, with null standing for any non-zero return code.
            _controller.ReceivePurchaseProductFail(null);
        }
    }
}

public class PurchaseProductListHandler : PhotonOperationHandler
{
    private GameUIController _controller;
    public PurchaseProductListHandler(GameUIController controller) : base(null)
    {
        this._controller = controller;
    }
    public override byte Code
    {
        get
        {
            return 0;
        }
    }
    public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        UnityEngine.Debug.Log("PurchaseProductListHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        // Failures are only logged, and the controller is not called.
        if (response.ReturnCode == 0)
        {
            ClientCommon.CommandBody.PurchaseProductListResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.PurchaseProductListResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponsePurchaseProductList(body);
        }
    }
}
