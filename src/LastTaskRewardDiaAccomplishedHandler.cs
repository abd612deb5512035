/*
 * Handles a last task dia reward reply. Every reply is logged. A successful one is deserialized
 * into a LastTaskRewardDiaAccomplishedResponseBody and passed to
 * ResponseLastTaskRewardDiaAccomplished.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon.CommandBody;
using ClientCommon;

public class LastTaskRewardDiaAccomplishedHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public LastTaskRewardDiaAccomplishedHandler (GameUIController controller) : base (null)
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
        Debug.Log ("LastTaskRewardDiaAccomplishedComplete::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // There is no branch for failure codes, so they produce only the log line above.
        if (response.ReturnCode == (int)ReturnCode.Success) {
            LastTaskRewardDiaAccomplishedResponseBody response_body
                = Body.DeserializeRaw<LastTaskRewardDiaAccomplishedResponseBody> (
                    (byte[])response.Parameters [(byte)ParameterCode.Body]);

            this._controller.ResponseLastTaskRewardDiaAccomplished (response_body);
        } 
    }   
}
