/*
 * Calls GameUIController.ReceiveAccumulateChargeRewardReceive once per response, with the decoded
 * body on Success and with null otherwise. Before the null call, return code 101 shows a centered
 * toast from the Config.instance.Dic entry A22_TXT_039 and 102 shows the one keyed A34_TXT_023,
 * while other failure codes show no toast.
 */
using ClientCommon;

using ExitGames.Client.Photon;

public class AccumulateChargeRewardReceiveHandler : PhotonOperationHandler 
{
    GameUIController _controller;
   
    public AccumulateChargeRewardReceiveHandler(GameUIController controller)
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
        UnityEngine.Debug.Log("AccumulateChargeRewardReceiveHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            ClientCommon.CommandBody.AccumulateChargeRewardReceiveResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.AccumulateChargeRewardReceiveResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            this._controller.ReceiveAccumulateChargeRewardReceive(body);
        }
        else
        {
            if(response.ReturnCode == 101)
                this._controller._view.DisplayToastMessage( Config.instance.Dic[ "A22_TXT_039" ], 0, ToastPosition.Center );
            else if(response.ReturnCode == 102)
                this._controller._view.DisplayToastMessage( Config.instance.Dic[ "A34_TXT_023" ], 0, ToastPosition.Center );
            
            // ReceiveAccumulateChargeRewardReceive must accept null, since that is how every
            // failure reaches the controller.
            this._controller.ReceiveAccumulateChargeRewardReceive(null);
        }
    }
}
