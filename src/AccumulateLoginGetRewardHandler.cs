/*
 * Calls GameUIController.ResponseAccumulateLoginGetReward for every response, passing the raw
 * return code alongside the body. The body is the decoded AccumulateLoginGetRewardResponseBody on
 * Success and null otherwise, so the controller itself decides how each failure code is shown.
 */
using ClientCommon;

using ExitGames.Client.Photon;

public class AccumulateLoginGetRewardHandler : PhotonOperationHandler 
{
    GameUIController _controller;
   
    public AccumulateLoginGetRewardHandler(GameUIController controller)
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
        UnityEngine.Debug.Log("accumulateLoginGetReward::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            ClientCommon.CommandBody.AccumulateLoginGetRewardResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.AccumulateLoginGetRewardResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            this._controller.ResponseAccumulateLoginGetReward(body, response.ReturnCode);
        }
        else
        {
            // No Body parameter is read on failure, and the return code is the only information
            // handed on.
            this._controller.ResponseAccumulateLoginGetReward(null, response.ReturnCode);
        }
    }
}
