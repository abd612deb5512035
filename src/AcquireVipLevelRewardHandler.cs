/*
 * Passes the decoded AcquireVipLevelRewardResponseBody to
 * GameUIController.ResponseAcquireVipLevelReward on Success. Return code 101 instead shows a
 * centered toast from the Config.instance.Dic entry A22_TXT_039, and any other code is only
 * logged. Decoding happens inside the success branch only.
 */
using ClientCommon;

using ExitGames.Client.Photon;

public class AcquireVipLevelRewardHandler : PhotonOperationHandler 
{
    GameUIController _controller;
   
    public AcquireVipLevelRewardHandler(GameUIController controller)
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
        UnityEngine.Debug.Log("acquireVipLevelReward::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            ClientCommon.CommandBody.AcquireVipLevelRewardResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.AcquireVipLevelRewardResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            this._controller.ResponseAcquireVipLevelReward(body);
        }
        else if (response.ReturnCode == 101)
        {
            this._controller._view.DisplayToastMessage( Config.instance.Dic[ "A22_TXT_039" ], 0, ToastPosition.Center );
        }
    }
}
