/*
 * Routes server replies for the Pick operations on costumes, pets, products, point-exchange buys
 * and warehouse withdrawals to the shared GameUIController. Every handler decodes the
 * ParameterCode.Body bytes only when the return code is 0. The handlers differ on failure. Some
 * show a toast through the controller's _view, with text looked up by key in Config.instance.Dic,
 * and some pass null and the return code to the controller so it can react itself. Some do both
 * and some do neither. PickPetWarehouseWithdrawHandler is the only one that writes no log line.
 */
using ClientCommon;

public class PickCostumeHandler : PhotonOperationHandler
{
    private GameUIController _controller;
    public PickCostumeHandler(GameUIController controller) : base(null)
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
        UnityEngine.Debug.Log("PickCostumeHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        if (response.ReturnCode == 0)
        {
            ClientCommon.CommandBody.PickCostumeResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.PickCostumeResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            // The success call passes only the body, with no return code, unlike the pet and
            // product pick handlers.
            _controller.ResponsePickCostume(body);
        }
        else if (response.ReturnCode == 0x65)
        {
            // 0x65 and 0x66 each show a different toast at the centre of the screen. Codes other
            // than 0, 0x65 and 0x66 produce no toast and no controller call.
            _controller._view.DisplayToastMessage(Config.instance.Dic["A21_TXT_061"], 0, ToastPosition.Center);
        }
        else if (response.ReturnCode == 0x66)
        {
            _controller._view.DisplayToastMessage(Config.instance.Dic["A28_TXT_139"], 0, ToastPosition.Center);
        }
    }
}

public class PickPetHandler : PhotonOperationHandler
{
    private GameUIController _controller;
    public PickPetHandler(GameUIController controller) : base(null)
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
        UnityEngine.Debug.Log("PickPetHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        if (response.ReturnCode == 0)
        {
            ClientCommon.CommandBody.PickPetResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.PickPetResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            // The code passed here is always 0. Failures other than 0x66 reach the same method
            // with a null body, so the null body and the non-zero code are what mark a failure to
            // ResponsePickPet.
            _controller.ResponsePickPet(body, response.ReturnCode);
        }
        else if (response.ReturnCode == 0x66)
        {
            // 0x66 is handled here with a toast and does not reach ResponsePickPet, while every
            // other failure code does.
            _controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], 0, ToastPosition.Center);
        }
        else
        {
            _controller.ResponsePickPet(null, response.ReturnCode);
        }
    }
}

public class PickPetWarehouseWithdrawHandler : PhotonOperationHandler
{
    private GameUIController _controller;
    public PickPetWarehouseWithdrawHandler(GameUIController controller) : base(null)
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
        // This uses the same success and failure split as PickPetHandler, but with no special
        // code: every non-zero reply reaches the controller with a null body and its code.
        if (response.ReturnCode == 0)
        {
            ClientCommon.CommandBody.PickPetWarehouseWithdrawResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.PickPetWarehouseWithdrawResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponsePickPetWarehouseWithdraw(body, response.ReturnCode);
        }
        else
        {
            _controller.ResponsePickPetWarehouseWithdraw(null, response.ReturnCode);
        }
    }
}

public class PickPointExchangeProductBuyCountListHandler : PhotonOperationHandler
{
    private GameUIController _controller;
    public PickPointExchangeProductBuyCountListHandler(GameUIController controller) : base(null)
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
        UnityEngine.Debug.Log("PickPointExchangeProductBuyCountList::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        // A failed reply gets no controller call and no toast.
        if (response.ReturnCode == 0)
        {
            ClientCommon.CommandBody.PickPointExchangeProductBuyCountListResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.PickPointExchangeProductBuyCountListResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponsePickPointExchangeProductBuyCountList(body);
        }
    }
}

public class PickPointExchangeProductBuyHandler : PhotonOperationHandler
{
    private GameUIController _controller;
    public PickPointExchangeProductBuyHandler(GameUIController controller) : base(null)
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
        UnityEngine.Debug.Log("pickPointExchangeProductBuy::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        if (response.ReturnCode == 0)
        {
            ClientCommon.CommandBody.PickPointExchangeProductBuyResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.PickPointExchangeProductBuyResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            // Success passes -1 rather than the return code 0. ResponsePickPointExchangeProductBuy
            // therefore sees -1 for success and the raw code for any failure except 0x67, for
            // example 0x65 arrives as 101 with a null body.
            _controller.ResponsePickPointExchangeProductBuy(body, -1);
        }
        else if (response.ReturnCode == 0x67)
        {
            // 0x67 shows the same toast key that PickPetHandler uses for 0x66, and the controller
            // is not called.
            _controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], 0, ToastPosition.Center);
        }
        else
        {
            _controller.ResponsePickPointExchangeProductBuy(null, response.ReturnCode);
        }
    }
}

public class PickProductHandler : PhotonOperationHandler
{
    private GameUIController _controller;
    public PickProductHandler(GameUIController controller) : base(null)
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
        UnityEngine.Debug.Log("pickProductBuy::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        if (response.ReturnCode == 0)
        {
            ClientCommon.CommandBody.PickProductResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.PickProductResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            // Success passes the code 0 itself, in contrast to the point-exchange buy's -1.
            _controller.ResponsePickProduct(body, response.ReturnCode);
        }
        else if (response.ReturnCode == 0x66)
        {
            // 0x66 is answered with a toast only, and every other failure reaches
            // ResponsePickProduct with a null body.
            _controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], 0, ToastPosition.Center);
        }
        else
        {
            _controller.ResponsePickProduct(null, response.ReturnCode);
        }
    }
}

public class PickTenCostumeHandler : PhotonOperationHandler
{
    private GameUIController _controller;
    public PickTenCostumeHandler(GameUIController controller) : base(null)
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
        UnityEngine.Debug.Log("PickTenCostumeHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        // This uses the same mapping as PickCostumeHandler: success forwards the body alone, 0x65
        // and 0x66 each show their own toast, and any other non-zero code ends after the log.
        if (response.ReturnCode == 0)
        {
            ClientCommon.CommandBody.PickTenCostumeResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.PickTenCostumeResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponsePickTenCostume(body);
        }
        else if (response.ReturnCode == 0x65)
        {
            _controller._view.DisplayToastMessage(Config.instance.Dic["A21_TXT_061"], 0, ToastPosition.Center);
        }
        else if (response.ReturnCode == 0x66)
        {
            _controller._view.DisplayToastMessage(Config.instance.Dic["A28_TXT_139"], 0, ToastPosition.Center);
        }
    }
}

public class PickTenPetHandler : PhotonOperationHandler
{
    private GameUIController _controller;
    public PickTenPetHandler(GameUIController controller) : base(null)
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
        UnityEngine.Debug.Log("PickTenPetHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        if (response.ReturnCode == 0)
        {
            ClientCommon.CommandBody.PickTenPetResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.PickTenPetResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            // No code gets a toast here; the controller receives every reply, with a null body
            // whenever ReturnCode is not 0.
            _controller.ResponsePickTenPet(body, response.ReturnCode);
        }
        else
        {
            _controller.ResponsePickTenPet(null, response.ReturnCode);
        }
    }
}

public class PickTenProductHandler : PhotonOperationHandler
{
    private GameUIController _controller;
    public PickTenProductHandler(GameUIController controller) : base(null)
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
        UnityEngine.Debug.Log("pickTenProductBuy::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        if (response.ReturnCode == 0)
        {
            ClientCommon.CommandBody.PickTenProductResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.PickTenProductResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            // Unlike PickProductHandler, 0x66 gets no toast here; it goes to the controller with
            // null like any other failure.
            _controller.ResponsePickTenProduct(body, response.ReturnCode);
        }
        else
        {
            _controller.ResponsePickTenProduct(null, response.ReturnCode);
        }
    }
}

public class PickWarehouseWithdrawItemHandler : PhotonOperationHandler
{
    private GameUIController _controller;
    public PickWarehouseWithdrawItemHandler(GameUIController controller) : base(null)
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
        UnityEngine.Debug.Log("pickWarehouseWithdrawItem::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        if (response.ReturnCode == 0)
        {
            ClientCommon.CommandBody.PickWarehouseWithdrawItemResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.PickWarehouseWithdrawItemResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponsePickWarehouseWithdrawItem(body, response.ReturnCode);
        }
        else if (response.ReturnCode == 0x66)
        {
            _controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], 0, ToastPosition.Center);
            // 0x66 is the one case in this file that both shows a toast and notifies the
            // controller, so ResponsePickWarehouseWithdrawItem is called with null for every
            // failure, this one included.
            _controller.ResponsePickWarehouseWithdrawItem(null, response.ReturnCode);
        }
        else
        {
            _controller.ResponsePickWarehouseWithdrawItem(null, response.ReturnCode);
        }
    }
}
