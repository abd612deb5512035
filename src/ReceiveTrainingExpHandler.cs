using ClientCommon;

/// <summary>
/// Handles receiving double training experience; 0x65 shows a toast and other failures are ignored.
/// </summary>
public class ReceiveTrainingExp2xHandler : PhotonOperationHandler
{
    private GameUIController _controller;
    public ReceiveTrainingExp2xHandler(GameUIController controller) : base(null)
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
        UnityEngine.Debug.Log("ReceiveTrainingExpHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        // Decoding runs before the code check, so an error reply without a body throws before the
        // toast can show.
        ClientCommon.CommandBody.ReceiveTrainingExp2xResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.ReceiveTrainingExp2xResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
        if (response.ReturnCode == 0)
        {
            _controller.ResponseReceiveTraining2x(body);
        }
        else if (response.ReturnCode == 0x65)
        {
            _controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], 0, ToastPosition.Center);
        }
    }
}

/// <summary>
/// Handles receiving quadruple training experience; only success is acted on.
/// </summary>
public class ReceiveTrainingExp4xHandler : PhotonOperationHandler
{
    private GameUIController _controller;
    public ReceiveTrainingExp4xHandler(GameUIController controller) : base(null)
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
        UnityEngine.Debug.Log("ReceiveTrainingExpHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        // Decoding runs before the code check here too, so a failed reply missing key 2 will
        // throw.
        ClientCommon.CommandBody.ReceiveTrainingExp4xResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.ReceiveTrainingExp4xResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
        if (response.ReturnCode == 0)
        {
            _controller.ResponseReceiveTraining4x(body);
        }
    }
}

/// <summary>
/// Handles receiving normal training experience; it decodes first and acts only on success.
/// </summary>
public class ReceiveTrainingExpHandler : PhotonOperationHandler
{
    private GameUIController _controller;
    public ReceiveTrainingExpHandler(GameUIController controller) : base(null)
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
        UnityEngine.Debug.Log("ReceiveTrainingExpHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        ClientCommon.CommandBody.ReceiveTrainingExpResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.ReceiveTrainingExpResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
        if (response.ReturnCode == 0)
        {
            _controller.ResponseReceiveTraining(body);
        }
    }
}
