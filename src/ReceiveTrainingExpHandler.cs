/*
 * Handles replies for receiving training experience at the normal, 2x and 4x rates. On return code
 * 0 each one passes its decoded body to the matching GameUIController method. On any other code
 * the body variable keeps its default, which is null for a class type or a zeroed value for a
 * struct, and is never passed on. Only the 2x handler reacts to a failure, by showing a toast for
 * 0x65.
 */
using ClientCommon;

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
        // Decoded only on success, as an error reply may carry no body.
        ClientCommon.CommandBody.ReceiveTrainingExp2xResponseBody body = response.ReturnCode == 0 ? Body.DeserializeRaw<ClientCommon.CommandBody.ReceiveTrainingExp2xResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]) : default(ClientCommon.CommandBody.ReceiveTrainingExp2xResponseBody);
        // This tests the same condition as the decode above, so body in this branch is always the
        // decoded value, never the default.
        if (response.ReturnCode == 0)
        {
            _controller.ResponseReceiveTraining2x(body);
        }
        else if (response.ReturnCode == 0x65)
        {
            // 0x65 shows a toast, and other failure codes end after the log line.
            _controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], 0, ToastPosition.Center);
        }
    }
}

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
        // Decoded only on success here too, as a failed reply may carry no key 2.
        ClientCommon.CommandBody.ReceiveTrainingExp4xResponseBody body = response.ReturnCode == 0 ? Body.DeserializeRaw<ClientCommon.CommandBody.ReceiveTrainingExp4xResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]) : default(ClientCommon.CommandBody.ReceiveTrainingExp4xResponseBody);
        // There is no failure branch, so a non-zero code ends after the log line.
        if (response.ReturnCode == 0)
        {
            _controller.ResponseReceiveTraining4x(body);
        }
    }
}

/// <summary>
/// Handles receiving normal training experience; only success is acted on.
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
        // This uses the same conditional decode as the 2x and 4x handlers, leaving body at its
        // default when ReturnCode is not 0.
        ClientCommon.CommandBody.ReceiveTrainingExpResponseBody body = response.ReturnCode == 0 ? Body.DeserializeRaw<ClientCommon.CommandBody.ReceiveTrainingExpResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]) : default(ClientCommon.CommandBody.ReceiveTrainingExpResponseBody);
        if (response.ReturnCode == 0)
        {
            _controller.ResponseReceiveTraining(body);
        }
    }
}
