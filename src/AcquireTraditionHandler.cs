/*
 * Decodes the Body parameter of every operation response, then acts on the return code. Success
 * passes the AcquireTraditionResponseBody to GameUIController.ResponseAcquireTradition, and 101
 * shows a centered toast with the Config.instance.Dic text keyed A22_TXT_039 through the
 * controller's view. Other codes are only logged.
 */
using ClientCommon;

using ExitGames.Client.Photon;

public class AcquireTraditionHandler : PhotonOperationHandler 
{
    GameUIController _controller;
   
    public AcquireTraditionHandler(GameUIController controller)
       : base(null)
    {
        this._controller = controller;
    }

    public override byte Code
    {
        get { return 0; }
    }

    public override void OnHandleResponse(OperationResponse response)
    {
        UnityEngine.Debug.Log("AcquireTraditionHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        ClientCommon.CommandBody.AcquireTraditionResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.AcquireTraditionResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            this._controller.ResponseAcquireTradition(body);
        }
        else if (response.ReturnCode == 101)
        {
            this._controller._view.DisplayToastMessage( Config.instance.Dic[ "A22_TXT_039" ], 0, ToastPosition.Center );
        }
    }
}
