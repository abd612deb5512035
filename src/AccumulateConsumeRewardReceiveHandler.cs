/*
 * Reports every response to GameUIController.ReceiveAccumulateConsumeRewardReceive. Success passes
 * the decoded AccumulateConsumeRewardReceiveResponseBody and any other code passes null. For
 * failures, code 101 first shows a centered toast with the A22_TXT_039 text from
 * Config.instance.Dic, code 102 shows A34_TXT_023, and other codes go straight to the null call.
 */
using ClientCommon;

using ExitGames.Client.Photon;

public class AccumulateConsumeRewardReceiveHandler : PhotonOperationHandler 
{
    GameUIController _controller;
   
    public AccumulateConsumeRewardReceiveHandler(GameUIController controller)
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
        UnityEngine.Debug.Log("AccumulateConsumeRewardReceiveHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            ClientCommon.CommandBody.AccumulateConsumeRewardReceiveResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.AccumulateConsumeRewardReceiveResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            this._controller.ReceiveAccumulateConsumeRewardReceive(body);
        }
        else
        {
            // The toast is shown before the controller call, so the controller's null handling
            // runs after the message is already on screen.
            if(response.ReturnCode == 101)
                this._controller._view.DisplayToastMessage( Config.instance.Dic[ "A22_TXT_039" ], 0, ToastPosition.Center );
            else if(response.ReturnCode == 102)
                this._controller._view.DisplayToastMessage( Config.instance.Dic[ "A34_TXT_023" ], 0, ToastPosition.Center );
            
            this._controller.ReceiveAccumulateConsumeRewardReceive(null);
        }
    }
}
