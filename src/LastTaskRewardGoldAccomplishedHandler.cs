/*
 * Handles a last task gold reward reply. Success deserializes a
 * LastTaskRewardGoldAccomplishedResponseBody for ResponseLastTaskRewardGoldAccomplished. Return
 * code 102 shows a centered toast. Other codes only log.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon.CommandBody;
using ClientCommon;

public class LastTaskRewardGoldAccomplishedHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public LastTaskRewardGoldAccomplishedHandler (GameUIController controller) : base (null)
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

    public override void OnHandleResponse (OperationResponse response)
    {
        Debug.Log ("LastTaskRewardGoldAccomplishedComplete::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        if (response.ReturnCode == (int)ReturnCode.Success) {
            LastTaskRewardGoldAccomplishedResponseBody response_body
                = Body.DeserializeRaw<LastTaskRewardGoldAccomplishedResponseBody> (
                    (byte[])response.Parameters [(byte)ParameterCode.Body]);

            this._controller.ResponseLastTaskRewardGoldAccomplished (response_body);
        } else if(response.ReturnCode == 102){
            // Shows the Config.instance.Dic entry for this key as a centered toast, without
            // reading the body.
            this._controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], 0, ToastPosition.Center);
        }
    }   
}
